/*
 * Bridges the FAX cooperation settings model to WPF bindings. Scalar properties read and write the
 * model directly and raise change notices, while three combo box lists (send key, split character,
 * serial number position) are built lazily on first read. Each list gets the manager's real
 * entries only when the saved document name rule equals the regular expression rebuilt from the
 * selected position, separator and send key, and the selected key is in the key list. Otherwise
 * the list gets one empty item and IsFaxSettings is cleared. After filling, the item whose Content
 * equals the model's stored value is selected, which writes that value back into the model. Change
 * notices raised by the model are mapped from its ID names to this class's property names, and the
 * matching item is re-selected.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using Selnevel.elroVo.Common.SystemSettings.Common;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.ViewModel;
using Selnevel.elroVo.Configuration.SystemSettingsCommon;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common;

namespace Selnevel.elroVo.Common.FaxCooperationSystemSettingsPlugin
{
    /// <summary>
    /// FAX連携 ビューモデルクラス
    /// </summary>
    class CDtFaxCooperationViewModel : ViewModelBase, IViewModelInterFace
    {
        /// <summary>
        /// DocumentNameMatchingプロパティ名
        /// </summary>
        public const string PROPERTY_NAME_IS_DOCUMENT_NAME_MATCHING = "IsDocumentNameMatching";

        /// <summary>
        /// FAX番号項目プロパティ名
        /// </summary>
        public const string PROPERTY_NAME_IS_FAX_SETTINGS = "IsFaxSettings";

        /// <summary>
        /// FAX送信キー名選択プロパティ名
        /// </summary>
        public const string PROPERTY_NAME_SELECTED_FAX_SEND_KEY_ITEM = "SelectedFaxSendKeyItem";

        /// <summary>
        /// 分割文字選択プロパティ名
        /// </summary>
        public const string PROPERTY_NAME_SELECTED_SPLIT_CHARACTER_ITEM = "SelectedSplitCharacterItem";

        /// <summary>
        /// 市外局番プロパティ名
        /// </summary>
        public const string PROPERTY_NAME_AREACODE = "AreaCode";

        /// <summary>
        /// アドレス帳種別プロパティ名
        /// </summary>
        public const string PROPERTY_NAME_TARGET_ADDRESS_BOOK = "TargetAddressBook";

        /// <summary>
        /// ファイル名に付加する印刷物の通し番号の付加位置選択プロパティ名
        /// </summary>
        public const string PROPERTY_NAME_SELECTED_DOCUMENT_NAME_POSITION_ITEM = "SelectedDocumentNamePositionItem";

        /// <summary>
        /// Backing model passed in by the caller. Every bound property reads and writes it, and its
        /// PropertyChanged event is subscribed in the constructor.
        /// </summary>
        private CDtFaxCooperationModel _faxCooperationModel = null;

        /// <summary>
        /// Built by the FaxSendKeyComboBoxItems getter. It stays null until the first read, and is
        /// reset to null if building throws, so the next read tries again.
        /// </summary>
        ObservableCollection<CDtListItemViewModel> _faxSendKeyComboBoxItems = null;

        /// <summary>
        /// Separator list, built lazily in the same way by its getter.
        /// </summary>
        ObservableCollection<CDtListItemViewModel> _splitCharacterComboBoxItems = null;

        /// <summary>
        /// Serial number position list: items with Content "1", "2" and "3", or a single empty
        /// item.
        /// </summary>
        ObservableCollection<CDtListItemViewModel> _documentNamePositionComboBoxItems = null;

        /// <summary>
        /// The selected items stay null until a list is built and an item whose Content matches the
        /// model value is found.
        /// </summary>
        CDtListItemViewModel _selectedFaxSendKeyItem = null;

        CDtListItemViewModel _selectedSplitCharacterItem = null;

        CDtListItemViewModel _selectedDocumentNamePositionItem = null;

        /// <summary>
        /// FAX連携 ビューモデルクラスのコンストラクタ
        /// </summary>
        public CDtFaxCooperationViewModel(CDtFaxCooperationModel i_model)
        {
            _faxCooperationModel = i_model;
            // Hooks the model's change notices, so edits made directly on the model reach the
            // bindings through faxCooperationModel_PropertyChanged.
            _faxCooperationModel.PropertyChanged += new PropertyChangedEventHandler(faxCooperationModel_PropertyChanged);
        }

        #region プロパティ

        /// <summary>
        /// バインド用FAX連携市外局番プロパティ
        /// </summary>
        public string AreaCode
        {
            get
            {
                return _faxCooperationModel.AreaCode;
            }
            set
            {
                // The model is written before the notice is raised, so listeners that read
                // AreaCode in response already see the new value.
                _faxCooperationModel.AreaCode = value;
                NotifyPropertyChanged(PROPERTY_NAME_AREACODE);
            }
        }

        /// <summary>
        /// バインド用アドレス帳種別プロパティ
        /// </summary>
        public int TargetAddressBook
        {
            get
            {
                return _faxCooperationModel.TargetAddressBook;
            }
            set
            {
                // Held as an int in the model, whereas the defaults keep this setting as the
                // string "0".
                _faxCooperationModel.TargetAddressBook = value;
                NotifyPropertyChanged(PROPERTY_NAME_TARGET_ADDRESS_BOOK);
            }
        }

        /// <summary>
        /// バインド用FAX連携プロパティ
        /// </summary>
        public bool IsDocumentNameMatching
        {
            get
            {
                return _faxCooperationModel.DocumentNameMatching;
            }
            set
            {
                _faxCooperationModel.DocumentNameMatching = value;
                // The FAX fields follow the matching switch only while the saved rule agrees with
                // the current selections. Otherwise IsFaxSettings keeps its previous value, which
                // is false if a list was built in that state.
                if (isFaxSettings())
                {
                    IsFaxSettings = value;
                }
                NotifyPropertyChanged(PROPERTY_NAME_IS_DOCUMENT_NAME_MATCHING);
            }
        }

        /// <summary>
        /// FAX名項目プロパティ
        /// </summary>
        public bool IsFaxSettings
        {
            get
            {
                return _faxCooperationModel.FaxSettings;
            }
            set
            {
                // Also set as a side effect of building each combo box list, either to
                // IsDocumentNameMatching or to false.
                _faxCooperationModel.FaxSettings = value;
                NotifyPropertyChanged(PROPERTY_NAME_IS_FAX_SETTINGS);
            }
        }

        /// <summary>
        /// FAX番号項目ComboBoxプロパティ
        /// </summary>
        public ObservableCollection<CDtListItemViewModel> FaxSendKeyComboBoxItems
        {
            get 
            {
                // Built only on first read. After a failed build the field is still null, so a
                // later read rebuilds it.
                if (_faxSendKeyComboBoxItems == null)
                {
                    initializeFaxSendKeyComboBoxItems();
                }

                return _faxSendKeyComboBoxItems;
            }
        }

        /// <summary>
        /// 分割文字ComboBoxプロパティ
        /// </summary>
        public ObservableCollection<CDtListItemViewModel> SplitCharacterComboBoxItems
        {
            get
            {
                // Same lazy build as the send key list.
                if (_splitCharacterComboBoxItems == null)
                {
                    initializeSplitCharacterComboBoxItems();
                }

                return _splitCharacterComboBoxItems;
            }
        }

        /// <summary>
        /// ファイル名に付加する印刷物の通し番号の付加位置ComboBoxプロパティ
        /// </summary>
        public ObservableCollection<CDtListItemViewModel> DocumentNamePositionComboBoxItems
        {
            get
            {
                // Same lazy build as the send key list.
                if (_documentNamePositionComboBoxItems == null)
                {
                    initializeDocumentNamePositionComboBoxItems();
                }

                return _documentNamePositionComboBoxItems;
            }
        }
        /// <summary>
        /// FAX番号項目選択項目プロパティ
        /// </summary>
        public CDtListItemViewModel SelectedFaxSendKeyItem
        {
            get
            {
                return _selectedFaxSendKeyItem;
            }
            set
            {
                // 前回選択値と異なる場合は、選択値変更
                if (_selectedFaxSendKeyItem == null
                    || !(_selectedFaxSendKeyItem.Equals(value)))
                {
                    _selectedFaxSendKeyItem = value;

                    // Content holds the raw key, such as "registName", while Header holds only the
                    // display label, so the model stores the key and not the label.
                    _faxCooperationModel.FaxSendKey = _selectedFaxSendKeyItem.Content as string;
                    NotifyPropertyChanged(PROPERTY_NAME_SELECTED_FAX_SEND_KEY_ITEM);
                }
            }
        }

        /// <summary>
        /// 分割文字選択項目プロパティ
        /// </summary>
        public CDtListItemViewModel SelectedSplitCharacterItem
        {
            get
            {
                return _selectedSplitCharacterItem;
            }
            set
            {
                // 前回選択値と異なる場合は、選択値変更
                if (_selectedSplitCharacterItem == null
                    || !(_selectedSplitCharacterItem.Equals(value)))
                {
                    _selectedSplitCharacterItem = value;

                    // Stores the raw separator string, such as "-" or "_", in the model.
                    _faxCooperationModel.SplitCharacter = _selectedSplitCharacterItem.Content as string;
                    NotifyPropertyChanged(PROPERTY_NAME_SELECTED_SPLIT_CHARACTER_ITEM);
                }
            }
        }

        /// <summary>
        /// 出力時の名前の先頭にページ順を表す番号の付加位置プロパティ
        /// </summary>
        public CDtListItemViewModel SelectedDocumentNamePositionItem
        {
            get
            {
                return _selectedDocumentNamePositionItem;
            }
            set
            {
                // 前回選択値と異なる場合は、選択値変更
                if (_selectedDocumentNamePositionItem == null
                    || !(_selectedDocumentNamePositionItem.Equals(value)))
                {
                    _selectedDocumentNamePositionItem = value;

                    // Stores the position code "1", "2" or "3" as a string. The item comments name
                    // these as none, head of the file name and end of the file name.
                    _faxCooperationModel.SelectedDocumentNamePosition = 
                        _selectedDocumentNamePositionItem.Content as string;
                    NotifyPropertyChanged(PROPERTY_NAME_SELECTED_DOCUMENT_NAME_POSITION_ITEM);
                }
            }
        }

        #endregion

        /// <summary>
        /// 文字列化メソッド
        /// </summary>
        /// <returns>インスタンスの文字列表現</returns>
        public override string ToString()
        {
            // Selected items are formatted through their own ToString, and a null item formats as
            // empty text.
            return string.Format(
                    CultureInfo.CurrentCulture,
                    "Base: {0}, " +
                    "IsDocumentNameMatching : {1}, " +
                    "IsFaxSettings : {2}, " +
                    "SelectedFaxSendKeyItem : {3}, " +
                    "SelectedSplitCharacterItem : {4}, " +
                    "AreaCode : {5}, " +
                    "TargetAddressBook : {6}, " +
                    "SelectedDocumentNamePositionItem : {7}",
                base.ToString(),
                IsDocumentNameMatching,
                IsFaxSettings,
                SelectedFaxSendKeyItem,
                SelectedSplitCharacterItem,
                AreaCode,
                TargetAddressBook,
                SelectedDocumentNamePositionItem);
        }

        /// <summary>
        /// 妥当性チェックメソッド
        /// </summary>
        /// <returns>妥当性</returns>
        public bool IsValid()
        {
            return true;
        }

        #region プライベートメソッド

        /// <summary>
        /// ComboBox初期化メソッド
        /// </summary>
        private void initializeFaxSendKeyComboBoxItems()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name
                );

                // The method can refill an existing list. Clearing it, rather than replacing it,
                // keeps the same collection instance bound to the ComboBox.
                if (_faxSendKeyComboBoxItems == null)
                {
                    _faxSendKeyComboBoxItems = new ObservableCollection<CDtListItemViewModel>();
                }
                else
                {
                    _faxSendKeyComboBoxItems.Clear();
                }

                if(_faxCooperationModel == null)
                {
                    _faxCooperationModel.FaxSendKey = CDtFaxCooperationSystemSettingManager.SelectedFAXSendKey;
                }
                // Real keys are offered only when isFaxSettings passes. Otherwise one empty item
                // is shown and IsFaxSettings is switched off.
                if (isFaxSettings())
                {
                    // Brings the FAX fields in line with the matching switch while the list is
                    // built.
                    IsFaxSettings = IsDocumentNameMatching;
                    //FaxSendKeyの項目を作成
                    foreach (string item in CDtFaxCooperationSystemSettingManager.FAXSendKey)
                    {
                        CDtListItemViewModel itemValue = new CDtListItemViewModel();
                        itemValue.Header = faxSendKeyName(item);
                        itemValue.Content = item;
                        _faxSendKeyComboBoxItems.Add(itemValue);
                    }
                }
                else
                {
                    //FaxSendKeyの空項目を作成
                    CDtListItemViewModel itemValue = new CDtListItemViewModel();
                    itemValue.Header = "";
                    itemValue.Content = "";
                    _faxSendKeyComboBoxItems.Add(itemValue);
                    IsFaxSettings = false;
                }    
                // Selects the item whose Content equals the stored key, which writes that key back
                // to the model and raises SelectedFaxSendKeyItem. In the empty-item case, a stored
                // empty string selects that item, and any other key leaves the selection null.
                selectFaxSendKeyComboboxItem(_faxCooperationModel.FaxSendKey);
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown. The null field makes the getter hand null
                // to the binding and rebuild on a later read.
                CDtDefines.Logger.LogErrorException(ex);
                _faxSendKeyComboBoxItems = null;
            }
            finally
            {
                // The start and end log texts come from reflection, so renaming the class or
                // method changes what is logged.
                CDtDefines.Logger.LogFunctionEnd(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name
                );
            }
        }

        /// <summary>
        /// 分割文字ComboBox初期化メソッド
        /// </summary>
        private void initializeSplitCharacterComboBoxItems()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name
                );

                if (_splitCharacterComboBoxItems == null)
                {
                    _splitCharacterComboBoxItems = new ObservableCollection<CDtListItemViewModel>();
                }
                else
                {
                    _splitCharacterComboBoxItems.Clear();
                }

                if (_faxCooperationModel == null)
                {
                    _faxCooperationModel.SplitCharacter = CDtFaxCooperationSystemSettingManager.SelectedSplitCharacter;
                }
                // Uses the same isFaxSettings gate as the send key list to decide between real
                // entries and a single empty item.
                if (isFaxSettings())
                {
                    IsFaxSettings = IsDocumentNameMatching;
                    //SplitCharacterの項目を作成
                    foreach (string item in CDtFaxCooperationSystemSettingManager.SplitCharacter)
                    {
                        CDtListItemViewModel itemValue = new CDtListItemViewModel();
                        // Labels come from splitCharacter: "-", "_" and " " map to resource texts,
                        // and any other separator is shown as the character itself.
                        itemValue.Header = splitCharacter(item);
                        itemValue.Content = item;
                        _splitCharacterComboBoxItems.Add(itemValue);
                    }
                }
                else
                {
                    //SplitCharacterの空項目を作成
                    CDtListItemViewModel itemValue = new CDtListItemViewModel();
                    itemValue.Header = "";
                    itemValue.Content = "";
                    _splitCharacterComboBoxItems.Add(itemValue);
                    IsFaxSettings = false;
                }
                // Selecting the stored separator writes it back to the model and raises
                // SelectedSplitCharacterItem. If nothing matches, the selection is left as it was.
                selectSplitCharacterComboboxItem(_faxCooperationModel.SplitCharacter);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Same recovery as the send key list: the error is logged and the next read of the
                // getter retries.
                _splitCharacterComboBoxItems = null;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name
                );
            }
        }

        /// <summary>
        /// 出力時の名前の先頭にページ順を表す番号の付加位置ComboBoxの初期化メソッドです。
        /// </summary>
        private void initializeDocumentNamePositionComboBoxItems()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name
                );

                if (_documentNamePositionComboBoxItems == null)
                {
                    _documentNamePositionComboBoxItems = new ObservableCollection<CDtListItemViewModel>();
                }
                else
                {
                    _documentNamePositionComboBoxItems.Clear();
                }

                if (_faxCooperationModel == null)
                {
                    _faxCooperationModel.SelectedDocumentNamePosition = 
                        CDtFaxCooperationSystemSettingManager.SelectedDocumentNamePosition.ToString(CultureInfo.InvariantCulture);
                }

                if (isFaxSettings())
                {
                    // Syncs the FAX fields with the matching switch, as the other two lists do.
                    IsFaxSettings = IsDocumentNameMatching;

                    // Labels come from the application resources. A missing key yields null, so
                    // that item's Header would be null.
                    System.Windows.ResourceDictionary rd = System.Windows.Application.Current.Resources;

                    //付加位置なし
                    CDtListItemViewModel itemNone = new CDtListItemViewModel();
                    itemNone.Header = rd["GL_SSD_0010_0011"] as string;
                    // The Contents "1" to "3" are the values stored in the model. "1" is also
                    // DEFAULT_SELECTED_DOCUMENT_NAME_POSITION.
                    itemNone.Content = "1";

                    //PDFファイル名の先頭
                    CDtListItemViewModel itemHead = new CDtListItemViewModel();
                    itemHead.Header = rd["GL_SSD_0010_0012"] as string;
                    itemHead.Content = "2";

                    //PDFファイル名の末尾
                    CDtListItemViewModel itemEnd = new CDtListItemViewModel();
                    itemEnd.Header = rd["GL_SSD_0010_0013"] as string;
                    itemEnd.Content = "3";

                    //リストに追加する
                    _documentNamePositionComboBoxItems.Add(itemNone);
                    // The order of insertion is the order shown in the ComboBox: none, head, end.
                    _documentNamePositionComboBoxItems.Add(itemHead);
                    _documentNamePositionComboBoxItems.Add(itemEnd);
                }
                else
                {
                    CDtListItemViewModel itemValue = new CDtListItemViewModel();
                    itemValue.Header = "";
                    itemValue.Content = "";
                    _documentNamePositionComboBoxItems.Add(itemValue);
                    IsFaxSettings = false;
                }

                //リストを何かしら選択する
                selectDocumentNamePositionComboboxItem(_faxCooperationModel.SelectedDocumentNamePosition);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // The error is logged, and the list is left null so that it is rebuilt on the next
                // read.
                _documentNamePositionComboBoxItems = null;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name
                );
            }
        }

        /// <summary>
        /// 【疎結合】FAX番号項目ComboBox項目選択
        /// </summary>
        /// <param name="i_paper">FAX番号項目</param>
        private void selectFaxSendKeyComboboxItem(string i_paper)
        {
            // FaxSendKeyのリストが存在しない場合は処理しない
            if (_faxSendKeyComboBoxItems != null)
            {
                //リスト要素をイテレート
                foreach (CDtListItemViewModel comboBoxItem in _faxSendKeyComboBoxItems)
                {
                    // Matches on Content, the stored value, not on the displayed Header. The first
                    // match wins, and assigning through the property also updates the model.
                    if (comboBoxItem.Content.Equals(i_paper))
                    {
                        SelectedFaxSendKeyItem = comboBoxItem;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 【疎結合】分割文字ComboBox項目選択
        /// </summary>
        /// <param name="i_paper">分割文字</param>
        private void selectSplitCharacterComboboxItem(string i_paper)
        {
            // SplitCharacterのリストが存在しない場合は処理しない
            if (_splitCharacterComboBoxItems != null)
            {
                //リスト要素をイテレート
                foreach (CDtListItemViewModel comboBoxItem in _splitCharacterComboBoxItems)
                {
                    // Same Content-based match, and the first matching separator wins.
                    if (comboBoxItem.Content.Equals(i_paper))
                    {
                        SelectedSplitCharacterItem = comboBoxItem;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 【疎結合】ファイルに付加する印刷物の通し番号の付加位置ComboBox項目選択
        /// </summary>
        /// <param name="i_paper">ファイルに付加する印刷物の通し番号の付加位置</param>
        private void selectDocumentNamePositionComboboxItem(string i_paper)
        {
            // リストが存在しない場合は処理しない
            if (_documentNamePositionComboBoxItems != null)
            {
                //リスト要素をイテレート
                foreach (CDtListItemViewModel comboBoxItem in _documentNamePositionComboBoxItems)
                {
                    // Compares the position code strings, so a stored "2" selects the head item.
                    if (comboBoxItem.Content.Equals(i_paper))
                    {
                        SelectedDocumentNamePositionItem = comboBoxItem;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// モデルプロパティ変更通知イベントハンドラメソッド
        /// </summary>
        /// <param name="i_sender">パネルイベント発行者モデルクラスオブジェクト</param>
        /// <param name="i_args">イベント引数</param>
        private void faxCooperationModel_PropertyChanged(object i_sender, PropertyChangedEventArgs i_args)
        {
            // The model raises ID-suffixed names, and each is translated to the view model's
            // property name. For the three lists, the matching item is then re-selected from the
            // model's current value. Unknown names are ignored.
            switch (i_args.PropertyName)
            {
                case "FaxCooperationPaperID":
                    // The notice is raised before re-selection. The selection setter raises its
                    // own notice only if the item actually changes.
                    NotifyPropertyChanged(PROPERTY_NAME_SELECTED_FAX_SEND_KEY_ITEM);
                    selectFaxSendKeyComboboxItem(_faxCooperationModel.FaxSendKey);
                    break;
                case "SelectedDocumentNamePositionID":
                    NotifyPropertyChanged(PROPERTY_NAME_SELECTED_DOCUMENT_NAME_POSITION_ITEM);
                    selectDocumentNamePositionComboboxItem(_faxCooperationModel.SelectedDocumentNamePosition);
                    break;
                case "SplitCharacterID":
                    NotifyPropertyChanged(PROPERTY_NAME_SELECTED_SPLIT_CHARACTER_ITEM);
                    selectSplitCharacterComboboxItem(_faxCooperationModel.SplitCharacter);
                    break;
                case "AreaCodeID":
                    NotifyPropertyChanged(PROPERTY_NAME_AREACODE);
                    break;
                case "TargetAddressBookID":
                    NotifyPropertyChanged(PROPERTY_NAME_TARGET_ADDRESS_BOOK);
                    break;
                case "DocumentNameMatchingID":
                    NotifyPropertyChanged(PROPERTY_NAME_IS_DOCUMENT_NAME_MATCHING);
                    break;
                case "FaxSettingsID":
                    NotifyPropertyChanged(PROPERTY_NAME_IS_FAX_SETTINGS);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 【疎結合】FaxSendKey名を変換
        /// </summary>
        /// <param name="i_FAXSendKey">FAX番号項目</param>
        private static string faxSendKeyName(string i_FAXSendKey)
        {
            // Returns a resource label for the two known keys and the key itself for anything
            // else. For example, "faxNumber" maps to the GL_SSD_0010_0016 text.
            System.Windows.ResourceDictionary rd   = System.Windows.Application.Current.Resources;
            string                            name = string.Empty;
            // 各項目を変換する。
            if (CDtFaxCooperationDefine.DEFAULT_FAX_SEND_KEY_LIST_1.Equals(i_FAXSendKey))
            {
                name = rd["GL_SSD_0010_0015"] as string;
            }
            else if (CDtFaxCooperationDefine.DEFAULT_FAX_SEND_KEY_LIST_2.Equals(i_FAXSendKey))
            {
                name = rd["GL_SSD_0010_0016"] as string;
            }
            else
            {
                name = i_FAXSendKey;
            }

            return name;
        }

        /// <summary>
        /// 【疎結合】splitCharacter名を変換
        /// </summary>
        /// <param name="i_splitCharacter">splitCharacter</param>
        private static string splitCharacter(string i_splitCharacter)
        {
            // Same mapping for separators: "-", "_" and " " get resource labels, and other strings
            // are returned unchanged.
            System.Windows.ResourceDictionary rd = System.Windows.Application.Current.Resources;
            string name = string.Empty;
            // 各項目を変換する。
            if (CDtFaxCooperationDefine.DEFAULT_SELECTED_SPLIT_CHARACTER_LIST_1.Equals(i_splitCharacter))
            {
                name = rd["GL_SSD_0010_0007"] as string;
            }
            else if (CDtFaxCooperationDefine.DEFAULT_SELECTED_SPLIT_CHARACTER_LIST_2.Equals(i_splitCharacter))
            {
                name = rd["GL_SSD_0010_0008"] as string;
            }
            else if (CDtFaxCooperationDefine.DEFAULT_SELECTED_SPLIT_CHARACTER_LIST_3.Equals(i_splitCharacter))
            {
                name = rd["GL_SSD_0010_0009"] as string;
            }
            else
            {
                name = i_splitCharacter;
            }

            return name;
        }

        /// <summary>
        /// 【疎結合】FAX連携項目が表示するかどうか
        /// </summary>
        /// <returns>true:表示する　false:表示しない</returns>
        private static bool isFaxSettings()
        {
            // Rebuilds the document name expression from the selected position, separator and key,
            // and compares it with the saved rule by exact string equality, so any difference in
            // the rule fails the check. The selected key must also be in FAXSendKey, so the list
            // built from that collection can contain the current selection.
            if (CDtRegularExpression.CreateRegularExpression(
                    CDtFaxCooperationSystemSettingManager.SelectedDocumentNamePosition,
                    CDtFaxCooperationSystemSettingManager.SelectedSplitCharacter,
                    CDtFaxCooperationSystemSettingManager.SelectedFAXSendKey
                ).Equals(CDtFaxCooperationSystemSettingManager.DocumentNameRule)
                  && CDtFaxCooperationSystemSettingManager.FAXSendKey.Contains(
                        CDtFaxCooperationSystemSettingManager.SelectedFAXSendKey
                     )
               )
            {
                return true;
            }

            return false;
        }

        #endregion          
    }
}
