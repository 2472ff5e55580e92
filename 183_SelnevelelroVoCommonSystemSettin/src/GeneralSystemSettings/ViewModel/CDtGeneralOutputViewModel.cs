/*
 * Presents the general output settings held in a CDtGeneralOutputModel to data binding. Getters
 * read from the model, and setters write to it and raise change notifications. The constructor
 * subscribes one handler to the model and to each paper item present at that moment, and the
 * handler re-raises their changes under this view model's property names. Both radio-button flags
 * are read from the single model value CustomPaperSetting. The resolution combo box items are
 * built the first time they are read, and from then on they are kept in step with the model's
 * ResolutionOfPrintingAsImage in both directions.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;

using Selnevel.elroVo.Common.PaperUtility;
using Selnevel.elroVo.Common.SystemSettings.Common;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Model;


namespace Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.ViewModel
{
    using CDtDefines = Selnevel.elroVo.Common.SystemSettings.Common.CDtDefines;
    /// <summary>
    /// CDtGeneralOutputViewModel_Class<br />
    /// [UML:Class]<br />
    /// General出力ViewModelクラス。<br />
    /// </summary>
    ///
    /// <remarks>
    /// [Class Attribute]<br />
    /// _generalOutputModel : CDtGeneralOutputModel<br />
    /// [End]<br />
    /// </remarks>
    internal class CDtGeneralOutputViewModel : ViewModelBase, IViewModelInterFace
    {


        #region define

        /// <summary>
        /// プロパティ名_全般出力_印刷出力前必ず表示
        /// </summary>
        public const string GENERAL_OUTPUT_ALWAYS_SHOW_PRINTDIALOG = "AlwaysShowPrintDialog";

        /// <summary>
        /// プロパテイ名_全般出力_秘密番号用紙チェック
        /// </summary>
        public const string GENERAL_OUTPUT_FAX_NUMBER_CONFIRM_ENABLED = "FaxNumberConfirmEnabled";

        /// <summary>
        /// プロパティ名_全般出力_カスタム用紙フィードラジオボタンチェックフラグ
        /// </summary>
        public const string GENERAL_OUTPUT_CUSTOM_PAPER_RADIOBUTTON_IS_CHECKED = "CustomPaperRadioButtonIsChecked";

        /// <summary>
        /// プロパティ名_全般出力_選択選択フィードラジオボタンチェックフラグ
        /// </summary>
        public const string GENERAL_OUTPUT_SELECTING_PAPER_RADIOBUTTON_IS_CHECKED = "SelectingPaperRadioButtonIsChecked";

        /// <summary>
        /// プロパティ名_全般出力_カスタム用紙設定
        /// </summary>
        public const string GENERAL_OUTPUT_CUSTOM_PAPER_SETTING = "CustomPaperSetting";

        /// <summary>
        /// プロパティ名_全般出力_出力用紙一覧
        /// </summary>
        public const string GENERAL_OUTPUT_OUTPUTPAPER_ITEMS = "OutputPaperItems";

        /// <summary>
        /// プロパテイ名_全般出力_利用可能な用紙サイズチェック確認
        /// </summary>
        public const string GENERAL_OUTPUT_IS_SELECTED = "IsSelected";

        /// <summary>
        /// プロパテイ名_全般出力_利用可能な用紙サイズチェック状態
        /// </summary>
        public const string GENERAL_OUTPUT_IS_SELECT_USABLE_PAPER_SIZE = "IsSelectUsablePaperSize";

        /// <summary>
        /// プロパテイ名_全般出力_画像として印刷するチェック状態
        /// </summary>
        public const string GENERAL_OUTPUT_PRINTING_AS_IMAGE_IS_CHECKED = "PrintingAsImageIsChecked";

        /// <summary>
        /// ResolutionComboBox項目紐付けプロパティ
        /// </summary>
        public const string PREPERTY_NAME_RESOLUTION_COMBOBOX_ITEMS = "ResolutionComboBoxItems";

        /// <summary>
        /// ResolutionコンボボックスのSelectedItem紐付けプロパティ
        /// </summary>
        public const string PREPERTY_NAME_SELECTED_PRINTING_AS_IMAGE_RESOLUTION = "SelectedPrintingAsImageResolution";

        #region コンボボックス解像度値

        /// <summary>
        /// 解像度_200
        /// </summary>
        private const int RESOLUTION_VALUE_200 = 200;

        /// <summary>
        /// 解像度_300
        /// </summary>
        private const int RESOLUTION_VALUE_300 = 300;

        /// <summary>
        /// 解像度_400
        /// </summary>
        private const int RESOLUTION_VALUE_400 = 400;

        /// <summary>
        /// 解像度_600
        /// </summary>
        private const int RESOLUTION_VALUE_600 = 600;
        #endregion

        #endregion


        #region variables

        /// <summary>
        /// CDtGeneralOutputModel_ClassGeneral出力モデル<br />
        /// [UML:CDtGeneralOutputModel]
        /// </summary>
        private CDtGeneralOutputModel _generalOutputModel;

        /// <summary>
        /// 利用可能な用紙サイズチェック状態
        /// </summary>
        private bool _isSelectUsablePaperSize;

        /// <summary>
        /// 解像度コンボボックス項目
        /// </summary>
        private ObservableCollection<CDtResolutionComboBoxItemViewModel> _resolutionComboBoxItems;

        /// <summary>
        /// 画像として印刷する時解像度
        /// </summary>
        private CDtResolutionComboBoxItemViewModel _selectedPrintingAsImageResolution;

        #endregion


        #region constructors

        /// <summary>
        /// CDtGeneralOutputViewModel_ClassCDtGeneralOutputViewModelコンストラクタ<br />
        /// [UML:Constructor]
        /// </summary>
        ///
        /// <param name="i_model">General出力モデル</param>
        public CDtGeneralOutputViewModel(CDtGeneralOutputModel i_model)
        {
            // The model is dereferenced on the next line, so a null argument throws a
            // NullReferenceException here.
            _generalOutputModel = i_model;
            // Without this subscription, changes made directly on the model would never reach the
            // bound view.
            _generalOutputModel.PropertyChanged += generalOutputModel_PropertyChanged;

            // 出力用紙設定の用紙チェック状態をViewModelに通知する準備
            foreach (CDtMatchingPaper i_matchingPaper in i_model.OutputPaperItems)
            {
                // Paper items share the model's handler, which acts only on the property names it
                // switches on, such as IsSelected. Only the items in the list at this point are
                // subscribed.
                i_matchingPaper.PropertyChanged += generalOutputModel_PropertyChanged;
            }
        }
        #endregion


        #region properties

        /// <summary>
        /// 印刷出力前必ず表示
        /// </summary>
        public Boolean AlwaysShowPrintDialog
        {
            // Both accessors pass straight through to the model. No value is cached in the view
            // model.
            get { return _generalOutputModel.AlwaysShowPrintDialog; }
            set
            {
                // There is no equality check, so every set raises the notification, even when the
                // value is unchanged.
                _generalOutputModel.AlwaysShowPrintDialog = value;
                this.NotifyPropertyChanged(GENERAL_OUTPUT_ALWAYS_SHOW_PRINTDIALOG);
            }
        }

        /// <summary>
        /// 秘密番号用紙チェック
        /// </summary>
        public Boolean FaxNumberConfirmEnabled
        {
            get { return _generalOutputModel.FaxNumberConfirmEnabled; }
            set
            {
                _generalOutputModel.FaxNumberConfirmEnabled = value;
                this.NotifyPropertyChanged(GENERAL_OUTPUT_FAX_NUMBER_CONFIRM_ENABLED);
            }
        }

        /// <summary>
        /// カスタム用紙フィードラジオボタンチェックフラグ
        /// </summary>
        public Boolean CustomPaperRadioButtonIsChecked
        {
            // The value is derived, not stored: it is true only while the model mode is Use.
            get { return _generalOutputModel.CustomPaperSetting == DtCustomPaperMode.Use; }
            set
            {
                // A false write is ignored, so unchecking one radio button never changes the mode.
                // Only checking a button does. No notification is raised here; the view learns of
                // the change through the CustomPaperSetting case in the model handler.
                if (value == true)
                {
                    _generalOutputModel.CustomPaperSetting = DtCustomPaperMode.Use;
                }

            }
        }

        /// <summary>
        /// 選択用紙フィードラジオボタンチェックフラグ
        /// </summary>
        public Boolean SelectingPaperRadioButtonIsChecked
        {
            // The mirror of CustomPaperRadioButtonIsChecked: it is true only for NotUse. If the
            // mode were neither Use nor NotUse, both flags would read false.
            get { return _generalOutputModel.CustomPaperSetting == DtCustomPaperMode.NotUse; }
            set
            {
                if (value == true)
                {
                    _generalOutputModel.CustomPaperSetting = DtCustomPaperMode.NotUse;
                }
            }
        }

        /// <summary>
        /// 出力用紙一覧
        /// </summary>
        public ObservableCollection<CDtMatchingPaper> OutputPaperItems
        {
            // The getter has a side effect. Each read recomputes IsSelectUsablePaperSize from the
            // item count, so an empty list turns that flag false and a list of three items turns
            // it true.
            get
            {
                // 利用可能な用紙サイズチェック状態変える.
                IsSelectUsablePaperSize = _generalOutputModel.OutputPaperItems.Count > 0;
                // Returns the model's own collection, so a view that edits it edits the model
                // directly.
                return _generalOutputModel.OutputPaperItems;
            }
            set
            {
                // The list is handed to the model's setter method. The flag is then recomputed
                // from the model's list, not from the value passed in.
                _generalOutputModel.SetOutputPaperItems(value);

                // 利用可能な用紙サイズチェック状態変える.
                IsSelectUsablePaperSize = _generalOutputModel.OutputPaperItems.Count > 0;
            }
        }

        /// <summary>
        /// 利用可能な用紙サイズチェック状態
        /// </summary>
        public Boolean IsSelectUsablePaperSize
        {
            get
            {
                return _isSelectUsablePaperSize;
            }
            set
            {
                // Notifies only on a real change. Without this check, every read of
                // OutputPaperItems, which writes this flag, would raise a notification.
                if (_isSelectUsablePaperSize.Equals(value) == false)
                {
                    _isSelectUsablePaperSize = value;
                    this.NotifyPropertyChanged(GENERAL_OUTPUT_IS_SELECT_USABLE_PAPER_SIZE);
                }
            }
        }

        /// <summary>
        /// 画像として印刷するチェック状態
        /// </summary>
        public Boolean PrintingAsImageIsChecked
        {
            get
            {
                // Reads the model's PrintingAsImage. The handler re-raises that model name as
                // PrintingAsImageIsChecked.
                return _generalOutputModel.PrintingAsImage;
            }
            set
            {
                // Skips both the model write and the notification when the value is unchanged.
                if (_generalOutputModel.PrintingAsImage.Equals(value) == false)
                {
                    _generalOutputModel.PrintingAsImage = value;
                    this.NotifyPropertyChanged(GENERAL_OUTPUT_PRINTING_AS_IMAGE_IS_CHECKED);
                }
            }
        }

        /// <summary>
        /// 画像として印刷する解像度項目
        /// </summary>
        public ObservableCollection<CDtResolutionComboBoxItemViewModel> ResolutionComboBoxItems
        {
            // The list is created on first read rather than in the constructor.
            get
            {
                // 初めて項目の値取得すると、値の初期化を実施する
                if (_resolutionComboBoxItems == null)
                {
                    // If initialisation fails, the field stays null. This read then returns null,
                    // and the next read tries again.
                    initializeResolutionComboBoxItems();
                }

                return _resolutionComboBoxItems;
            }
        }

        /// <summary>
        /// 画像として印刷する解像度
        /// </summary>
        public CDtResolutionComboBoxItemViewModel SelectedPrintingAsImageResolution
        {
            get
            {
                return _selectedPrintingAsImageResolution;
            }
            set
            {
                // A null value is ignored, so the selection can never be cleared. An item that is
                // equal to the current one is also ignored. This stops a loop: the model write
                // below makes the model report ResolutionOfPrintingAsImage, the handler selects
                // the matching item again, and that equal item is rejected here.
                if (value != null && (_selectedPrintingAsImageResolution == null || !_selectedPrintingAsImageResolution.Equals(value)))
                {
                    _selectedPrintingAsImageResolution = value;

                    // The view is notified before the model is updated, so the combo box already
                    // shows the new item when the model's own change event comes back through the
                    // handler.
                    this.NotifyPropertyChanged(PREPERTY_NAME_SELECTED_PRINTING_AS_IMAGE_RESOLUTION);

                    // 新しく解像度選択した値はモデルに設定する
                    _generalOutputModel.ResolutionOfPrintingAsImage = _selectedPrintingAsImageResolution.Resolution;
                }
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// ユーザー定義の文字列表現を返します<br />
        /// [UML:ToString]
        /// </summary>
        ///
        /// <return>ユーザー定義文字列表現</return>
        public override String ToString()
        {
            // Builds the text by reading the public getters. This has the side effects of those
            // getters: reading OutputPaperItems refreshes IsSelectUsablePaperSize before it is
            // printed, and reading ResolutionComboBoxItems may build the resolution list.
            StringBuilder _strbuilder = new StringBuilder();

            _strbuilder.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            _strbuilder.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", AlwaysShowPrintDialog: {0}", this.AlwaysShowPrintDialog);
            _strbuilder.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", CustomPaperRadioButtonIsChecked: {0}", this.CustomPaperRadioButtonIsChecked);
            _strbuilder.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", SelectingPaperRadioButtonIsChecked: {0}", this.SelectingPaperRadioButtonIsChecked);
            // The collections are formatted with their own ToString, which for
            // ObservableCollection gives the type name, not the items.
            _strbuilder.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", OutputPaperItems: {0}", this.OutputPaperItems);
            _strbuilder.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", IsSelectUsablePaperSize: {0}", this.IsSelectUsablePaperSize);
            _strbuilder.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", PrintingAsImageIsChecked: {0}", this.PrintingAsImageIsChecked);
            _strbuilder.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", ResolutionComboBoxItems: {0}", this.ResolutionComboBoxItems);
            _strbuilder.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", SelectedPrintingAsImageResolution: {0}", this.SelectedPrintingAsImageResolution);
            _strbuilder.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", FaxNumberConfirmEnabled: {0}", this.FaxNumberConfirmEnabled);
            return _strbuilder.ToString();
        }

        /// <summary>
        /// 表示の有効性を判別する<br />
        /// [UML:IsValid]
        /// </summary>
        ///
        /// <return>表示の有効性</return>
        public Boolean IsValid()
        {
            // 何もチェックしない
            return true;
        }

        /// <summary>
        /// 解像度コンボボックス項目の値を設定する
        /// </summary>
        private void initializeResolutionComboBoxItems()
        {
            // The whole build is guarded, so a failure leaves the list null instead of half
            // filled.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                if (_resolutionComboBoxItems == null)
                {
                    // The field is assigned before the items are added. A re-entrant read of
                    // ResolutionComboBoxItems during the selection below, through the model
                    // handler, therefore finds a non-null list and does not start a second build.
                    _resolutionComboBoxItems = new ObservableCollection<CDtResolutionComboBoxItemViewModel>();
                }
                else
                {
                    _resolutionComboBoxItems.Clear();
                }

                // Reads the display strings from the running WPF application's resources. If
                // Application.Current is null, the exception is caught below.
                System.Windows.ResourceDictionary resource = System.Windows.Application.Current.Resources;

                // Items are added in ascending order (200, 300, 400, 600). The fallback below
                // relies on index 0 being the 200 entry. A missing or non-string resource gives a
                // null display string because of the `as` cast.
                _resolutionComboBoxItems.Add(new CDtResolutionComboBoxItemViewModel() { Resolution = RESOLUTION_VALUE_200, ResolutionString = resource["GL_SSD_0001_0054"] as string });
                _resolutionComboBoxItems.Add(new CDtResolutionComboBoxItemViewModel() { Resolution = RESOLUTION_VALUE_300, ResolutionString = resource["GL_SSD_0001_0055"] as string });
                _resolutionComboBoxItems.Add(new CDtResolutionComboBoxItemViewModel() { Resolution = RESOLUTION_VALUE_400, ResolutionString = resource["GL_SSD_0001_0056"] as string });
                _resolutionComboBoxItems.Add(new CDtResolutionComboBoxItemViewModel() { Resolution = RESOLUTION_VALUE_600, ResolutionString = resource["GL_SSD_0001_0057"] as string });

                // Selects the item whose value equals the model's stored resolution. For example,
                // if the model holds 400, the third item is chosen.
                foreach (CDtResolutionComboBoxItemViewModel resolutionComboBoxItem in _resolutionComboBoxItems)
                {
                    if (resolutionComboBoxItem.Resolution.Equals(_generalOutputModel.ResolutionOfPrintingAsImage))
                    {
                        // This goes through the property setter. It raises the selection
                        // notification and writes the same value back to the model.
                        SelectedPrintingAsImageResolution = resolutionComboBoxItem;
                        break;
                    }
                }

                // 最初は初期値なし、デフォル200を選択.
                if (SelectedPrintingAsImageResolution == null)
                {
                    // Runs when the model value matches none of the four entries, for example 0 on
                    // first use. The 200 item is selected, and through the setter 200 is written
                    // into the model.
                    SelectedPrintingAsImageResolution = _resolutionComboBoxItems[0];
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a missing application or resource, is logged rather than
                // rethrown.
                CDtDefines.Logger.LogErrorException(ex);
                // Resetting to null makes the ResolutionComboBoxItems getter retry the build on
                // its next read.
                _resolutionComboBoxItems = null;
            }
            finally
            {
                // The end-of-function log is written on success and on failure alike.
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region event handler

        /// <summary>
        /// モデルプロパティ値更新イベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="i_args">更新プロパティ名称情報</param>
        private void generalOutputModel_PropertyChanged(object i_sender, System.ComponentModel.PropertyChangedEventArgs i_args)
        {
            // Translates model and paper item property names into this view model's names. Any
            // name not listed here is ignored.
            switch (i_args.PropertyName)
            {
                case GENERAL_OUTPUT_ALWAYS_SHOW_PRINTDIALOG:
                    {
                        // Re-raised under the same name, because the model and the view model use
                        // identical property names here.
                        this.NotifyPropertyChanged(GENERAL_OUTPUT_ALWAYS_SHOW_PRINTDIALOG);
                        break;
                    }

                case GENERAL_OUTPUT_FAX_NUMBER_CONFIRM_ENABLED:
                    {
                        // The model and the view model share this property name, so it is
                        // forwarded unchanged.
                        this.NotifyPropertyChanged(GENERAL_OUTPUT_FAX_NUMBER_CONFIRM_ENABLED);
                        break;
                    }

                case GENERAL_OUTPUT_CUSTOM_PAPER_SETTING:
                    {
                        // One model value drives both radio flags, so both must be re-read by the
                        // view.
                        this.NotifyPropertyChanged(GENERAL_OUTPUT_CUSTOM_PAPER_RADIOBUTTON_IS_CHECKED);
                        this.NotifyPropertyChanged(GENERAL_OUTPUT_SELECTING_PAPER_RADIOBUTTON_IS_CHECKED);
                        // Also makes the view re-read OutputPaperItems, and that getter recomputes
                        // IsSelectUsablePaperSize.
                        this.NotifyPropertyChanged(GENERAL_OUTPUT_OUTPUTPAPER_ITEMS);
                        break;
                    }

                case GENERAL_OUTPUT_IS_SELECTED:
                    {
                        // This change comes from a paper item subscribed in the constructor, not
                        // from the model. It is re-raised on the view model under the same name.
                        this.NotifyPropertyChanged(GENERAL_OUTPUT_IS_SELECTED);
                        break;
                    }

                // The model name differs from the view model's, so it is mapped to
                // PrintingAsImageIsChecked.
                case "PrintingAsImage":
                    {
                        this.NotifyPropertyChanged(GENERAL_OUTPUT_PRINTING_AS_IMAGE_IS_CHECKED);
                        break;
                    }

                case "ResolutionOfPrintingAsImage":
                    {
                        // No notification is raised directly. The combo box selection is moved
                        // instead, and the setter notifies only if the selected item actually
                        // changes.
                        selectComboboxItem(_generalOutputModel.ResolutionOfPrintingAsImage);
                        break;
                    }
            }
        }

        #endregion

        /// <summary>
        /// 解像度を選択
        /// </summary>
        /// <param name="i_resolution">解像度</param>
        private void selectComboboxItem(int i_resolution)
        {
            // Reading through the property builds the list first if it does not exist yet.
            foreach (CDtResolutionComboBoxItemViewModel resolutionComboBoxItem in this.ResolutionComboBoxItems)
            {
                if (resolutionComboBoxItem.Resolution.Equals(i_resolution))
                {
                    // Only the first match is used. If no item matches, nothing happens and the
                    // previous selection stays as it was.
                    this.SelectedPrintingAsImageResolution = resolutionComboBoxItem;
                    return;
                }
            }
        }
    }
}
