/*
 * Drives a ribbon customization dialog by editing a tree of tab, group and control info objects
 * (RibbonCustomizeRibbonInfo) against a flat catalogue of available ribbon control data. The
 * catalogue is filtered by the selected display mode into AllRibbonControlDataBindingList. The
 * tree selection and the catalogue selection feed the CanExecute checks of the add, delete, move,
 * rename and reset commands. Commands add catalogue items into the tree, create new tabs and
 * groups, delete, move items while stepping over modal or contextual tabs and escape IDs, reset
 * the whole tree or one tab from a deep clone of the default info, rename, and export chosen tabs
 * into a settings file. LoadedCommand has to run once after construction, because it builds the
 * binding list and the first selections; OK and Cancel close the Window given as parameter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Common.SettingImportExportLib;
using Selnevel.elroVo.Common.SettingImportExportLib.Common;
using Selnevel.elroVo.CommonUI.Controls.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using Selnevel.elroVo.CommonUI.SettingImportExport;
using Selnevel.elroVo.CommonUI.ToolBarDialog;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.CommonUI.Controls.Ribbon.Dialog
{
    /// <summary>
    /// DTRibbonCustomizeDialogViewModelクラス
    /// </summary>
    public class CDtRibbonCustomizeDialogViewModel : CDtViewModelBase, IDisposable
    {
        #region フィールド

        /// <summary>
        /// 注意テキスト
        /// </summary>
        private string _dialogTutorial = Application.Current.FindResource("GL_CUC_0001_0022") as string;

        /// <summary>
        /// モードキーディクショナリ
        /// </summary>
        private Dictionary<string, string> _modeKeyDictionary = null;

        /// <summary>
        /// メッセージキャプションID
        /// </summary>
        private string m_messageCaptionID = null;

        /// <summary>
        /// 現在選択された表示モードキー
        /// </summary>
        private string m_currentSelectedModeKey = null;

        /// <summary>
        /// リボンタブヘッダーディクショナリ
        /// </summary>
        private Dictionary<string, string> m_ribbonTabHeaderDictionary = null;

        /// <summary>
        /// 画面読込フラグ
        /// </summary>
        private bool m_isLoaded = false;

        /// <summary>
        /// 表示モードリスト選択アイテム
        /// </summary>
        private string _modeListSelectedItem = null;

        /// <summary>
        /// 表示モードリスト
        /// </summary>
        private ObservableCollection<string> _modeList = null;

        /// <summary>
        /// 現在選択されたリボンタブID
        /// </summary>
        private string m_currentSelectedRibbonTabID = null;

        /// <summary>
        /// リボン要素一覧
        /// </summary>
        private ObservableCollection<CDtRibbonControlData> _allRibbonControlDataList = null;

        /// <summary>
        /// リボン要素一覧（Binding用）
        /// </summary>
        private ObservableCollection<CDtRibbonControlData> _allRibbonControlDataBindingList = null;

        /// <summary>
        /// リボン要素一覧（Binding用）選択アイテム
        /// </summary>
        private CDtRibbonControlData _ribbonControlDataListSelectedItem = null;

        /// <summary>
        /// カスタマイズルート情報
        /// </summary>
        private CDtRibbonCustomizeRibbonInfo _ribbonTabCustomizeRootInfo = null;

        /// <summary>
        /// デフォルトルート情報
        /// </summary>
        private CDtRibbonCustomizeRibbonInfo _ribbonTabDefaultRootInfo = null;

        /// <summary>
        /// カスタマイズ情報選択アイテム
        /// </summary>
        private CDtRibbonCustomizeBaseInfo _ribbonCustomizeInfoSelectedItem = null;

        /// <summary>
        /// 起動時モードリスト
        /// </summary>
        private IList<string> m_startupMode;

        /// <summary>
        /// モードコンボボックス表示値
        /// </summary>
        private Visibility _modeVisibility;

        #region コマンド


        /// <summary>
        /// ロードコマンド
        /// </summary>
        private CDtRelayCommand _loadedCommand = null;

        /// <summary>
        /// 追加コマンド
        /// </summary>
        private CDtRelayCommand _addCommand = null;

        /// <summary>
        /// 削除コマンド
        /// </summary>
        private CDtRelayCommand _deleteCommand = null;

        /// <summary>
        /// 新しいタブ作成コマンド
        /// </summary>
        private CDtRelayCommand _addNewTabCommand = null;

        /// <summary>
        /// 新しいグループ作成コマンド
        /// </summary>
        private CDtRelayCommand _addNewGroupCommand = null;

        /// <summary>
        /// 上へ移動コマンド
        /// </summary>
        private CDtRelayCommand _tabUpCommand = null;

        /// <summary>
        /// 下へ移動コマンド
        /// </summary>
        private CDtRelayCommand _tabDownCommand = null;

        /// <summary>
        /// キャンセルコマンド
        /// </summary>
        private CDtRelayCommand _cancelCommand = null;

        /// <summary>
        /// OKコマンド
        /// </summary>
        private CDtRelayCommand _okCommand = null;

        /// <summary>
        /// チェックボックスチェックコマンド
        /// </summary>
        private CDtRelayCommand _checkBoxCheckedCommand = null;

        /// <summary>
        /// 全初期化コマンド
        /// </summary>
        private CDtRelayCommand _allResetCommand = null;

        /// <summary>
        /// 選択項目の初期化コマンド
        /// </summary>
        private CDtRelayCommand _selectedTabResetCommand = null;

        /// <summary>
        /// 名前変更コマンド
        /// </summary>
        private CDtRelayCommand _changeNameCommand = null;

        /// <summary>
        /// モードリスト変更コマンド
        /// </summary>
        private CDtRelayCommand _modeListSelectedItemChangeCommand = null;

        /// <summary>
        /// 初期化イベント
        /// </summary>
        public event EventHandler PrepareResetEvent;

        /// <summary>
        /// エクスポートコマンド
        /// </summary>
        private CDtRelayCommand _exportCommand;

        #endregion

        #endregion

        #region プロパティ

        /// <summary>
        /// Standard Edition判定プロパティ
        /// </summary>
        public bool IsStandardEdition { get; set; } = true;

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="i_messageCaptionID">メッセージキャプションID</param>
        /// <param name="i_ribbonCustomizeRibbonInfo">リボンカスタマイズ情報</param>
        /// <param name="i_allRibbonControlDataList">リボングループ及びリボン要素一覧</param>
        /// <param name="i_currentSelectedRibbonTabID">現在選択されているTabのID</param>
        /// <param name="i_modeKeyDictionary">リソースを考慮した表示モードのディクショナリ辞書表示</param>
        /// <param name="i_ribbonTabHeaderDictionary">リボンタブヘッダーの辞書</param>
        /// <param name="i_filteringModeList">フィルタリングする表示モードリスト（ブラウザー・エディターを分ける際に使用) nullの場合は考慮しない</param>
        /// <param name="i_startupMode">起動時モードリスト</param>
        /// <param name="i_currentModekey">表示モード</param>
        /// <param name="i_ribbonDefaultRibbonInfo">リボンデフォルト値</param>
        public CDtRibbonCustomizeDialogViewModel(
            string i_messageCaptionID,
            CDtRibbonCustomizeRibbonInfo i_ribbonCustomizeRibbonInfo,
            IEnumerable<CDtRibbonControlData> i_allRibbonControlDataList,
            string i_currentSelectedRibbonTabID,
            Dictionary<string, string> i_modeKeyDictionary,
            Dictionary<string, string> i_ribbonTabHeaderDictionary,
            IList<string> i_filteringModeList,
            IList<string> i_startupMode,
            string i_currentModekey,
            CDtRibbonCustomizeRibbonInfo i_ribbonDefaultRibbonInfo
            )
        {
            // The constructor stores the dictionaries and lists by reference, not as copies, so
            // Dispose later empties the caller's own instances of the mode dictionary, the tab
            // header dictionary and the startup mode list.
            this.m_messageCaptionID = i_messageCaptionID;
            this.RibbonCustomizeRibbonInfo = i_ribbonCustomizeRibbonInfo;
            this.RibbonDefaultRibbonInfo = i_ribbonDefaultRibbonInfo;
            this._modeKeyDictionary = i_modeKeyDictionary;
            this.m_ribbonTabHeaderDictionary = i_ribbonTabHeaderDictionary;
            this.m_currentSelectedRibbonTabID = i_currentSelectedRibbonTabID;
            this.m_currentSelectedModeKey = i_currentModekey;
            this.m_startupMode = i_startupMode;
            // Copies the available items into a new ObservableCollection, which throws if the
            // enumerable is null. The filtered binding list is left null here and is first built
            // when ModeListSelectedItemChangeCommand runs from loadedExecute.
            this.setAllRibbonControlDataList(new ObservableCollection<CDtRibbonControlData>(i_allRibbonControlDataList));

            // The mode combo box starts collapsed and turns visible if some entry can be used in
            // two or more modes. This flag also selects the DialogTutorial text and the export
            // kind and file name. Its setter raises no change notification, so a later change
            // would not reach bindings.
            this.ModeVisibility = Visibility.Collapsed;

            //リボン要素リスト内に複数モードが設定されているかチェック
            foreach (CDtRibbonControlData ribbonControlData in this.AllRibbonControlDataList)
            {
                // Every entry must have a non-null CanUseModeList, because Count is read without a
                // check. The loop stops at the first entry with more than one mode.
                if (1 < ribbonControlData.CanUseModeList.Count)
                {
                    this.ModeVisibility = Visibility.Visible;
                    break;
                }
            }

            // With a null filtering list, ModeList stays empty and loadedExecute leaves
            // ModeListSelectedItem null. The catalogue filter then tests each entry against a null
            // mode.
            if (null != i_filteringModeList)
            {
                this.setModeList(new ObservableCollection<string>(i_filteringModeList));
            }

            // Replaces the property initializer's value of true with the global edition flag.
            this.IsStandardEdition = CDtDefines.IsStandardEdition;
        }

        /// <summary>
        /// モードキーディクショナリ
        /// </summary>
        public Dictionary<string, string> ModeKeyDictionary
        {
            get
            {
                // Lazily creates an empty dictionary for bindings. GetModeName and deleteExecute
                // read _modeKeyDictionary directly, so they get no such fallback.
                if (null == this._modeKeyDictionary)
                {
                    this._modeKeyDictionary = new Dictionary<string, string>();
                }
                return this._modeKeyDictionary;
            }
        }

        /// <summary>
        /// 表示モードリスト選択アイテム
        /// </summary>
        public string ModeListSelectedItem
        {
            get
            {
                return this._modeListSelectedItem;
            }
            set
            {
                // Notifies only on a real change, using ordinal string comparison. Setting this
                // property does not refilter the catalogue, so ModeListSelectedItemChangeCommand
                // has to be executed afterwards, as loadedExecute does explicitly.
                if (!string.Equals(this._modeListSelectedItem, value))
                {
                    this._modeListSelectedItem = value;
                    this.NotifyPropertyChanged("ModeListSelectedItem");
                }
            }
        }

        /// <summary>
        /// モードリスト
        /// </summary>
        public ObservableCollection<string> ModeList
        {
            get
            {
                // Created lazily and empty, so Count is 0 when the constructor received no
                // filtering list.
                if (null == this._modeList)
                {
                    this._modeList = new ObservableCollection<string>();
                }
                return this._modeList;
            }
        }

        /// <summary>
        /// モードリストのセッター
        /// </summary>
        /// <param name="i_modeList">モードリスト</param>
        private void setModeList(ObservableCollection<string> i_modeList)
        {
            // Object.Equals compares collection references here, so a new collection replaces the
            // old one and raises ModeList. The constructor is the only caller.
            if (!Object.Equals(this._modeList, i_modeList))
            {
                this._modeList = i_modeList;
                this.NotifyPropertyChanged("ModeList");
            }
        }

        /// <summary>
        /// リボン要素一覧（TreeView用）
        /// </summary>
        public ObservableCollection<CDtRibbonControlData> AllRibbonControlDataList
        {
            get
            {
                // The full, unfiltered catalogue, set once in the constructor. It is the source
                // that modeListSelectedItemChangeExecute filters, and it raises no change
                // notification of its own.
                return this._allRibbonControlDataList;
            }
        }

        /// <summary>
        /// リボン要素一覧（TreeView用）のセッター
        /// </summary>
        /// <param name="i_allRibbonControlDataList">リボンコントロールデータ</param>
        private void setAllRibbonControlDataList(ObservableCollection<CDtRibbonControlData> i_allRibbonControlDataList)
        {
            // Sets the field without notifying. That is enough because the only caller is the
            // constructor, which runs before any binding reads the property.
            this._allRibbonControlDataList = i_allRibbonControlDataList;
        }

        /// <summary>
        /// リボン要素一覧（Binding用）
        /// </summary>
        public ObservableCollection<CDtRibbonControlData> AllRibbonControlDataBindingList
        {
            get
            {
                // The mode-filtered catalogue that the list control binds to. It is null until the
                // mode change command first executes.
                return this._allRibbonControlDataBindingList;
            }
        }

        /// <summary>
        /// セッター（一覧用）のセッター
        /// </summary>
        /// <param name="i_allRibbonControlDataBindingList">リボンコントロールデータ</param>
        private void setAllRibbonControlDataBindingList(ObservableCollection<CDtRibbonControlData> i_allRibbonControlDataBindingList)
        {
            // The whole collection is swapped rather than edited in place, so the notification
            // tells the view to rebind to the new instance.
            this._allRibbonControlDataBindingList = i_allRibbonControlDataBindingList;
            this.NotifyPropertyChanged("AllRibbonControlDataBindingList");
        }

        /// <summary>
        /// リボン要素一覧（Binding用）選択アイテム
        /// </summary>
        public CDtRibbonControlData RibbonControlDataListSelectedItem
        {
            get
            {
                return this._ribbonControlDataListSelectedItem;
            }
            set
            {
                // Raises the notification even when the same item is set again. addCanExecute and
                // the add helpers read this value as the catalogue item to insert.
                this._ribbonControlDataListSelectedItem = value;
                this.NotifyPropertyChanged("RibbonControlDataListSelectedItem");
            }
        }

        /// <summary>
        /// リボンカスタマイズ情報
        /// </summary>
        public CDtRibbonCustomizeRibbonInfo RibbonCustomizeRibbonInfo
        {
            get
            {
                return this._ribbonTabCustomizeRootInfo;
            }
            set
            {
                // Reference comparison decides whether a change happened. allResetExexute assigns
                // a fresh deep clone, which passes this check and makes the tree rebind to the new
                // root.
                if (!Object.Equals(this._ribbonTabCustomizeRootInfo, value))
                {
                    this._ribbonTabCustomizeRootInfo = value;
                    this.NotifyPropertyChanged("RibbonCustomizeRibbonInfo");
                }
            }
        }

        /// <summary>
        /// リボンデフォルト情報
        /// </summary>
        public CDtRibbonCustomizeRibbonInfo RibbonDefaultRibbonInfo
        {
            get
            {
                return this._ribbonTabDefaultRootInfo;
            }
            set
            {
                // The defaults are never edited in place here: allResetExexute and
                // selectedTabResetExecute only deep-clone them. A null value turns both resets
                // into no-ops, apart from the PrepareResetEvent they raise.
                this._ribbonTabDefaultRootInfo = value;
                this.NotifyPropertyChanged("RibbonDefaultRibbonInfo");
            }
        }

        /// <summary>
        /// カスタマイズ情報選択アイテム
        /// </summary>
        public CDtRibbonCustomizeBaseInfo RibbonCustomizeInfoSelectedItem
        {
            get
            {
                return this._ribbonCustomizeInfoSelectedItem;
            }
            set
            {
                // The selected tree node. Commands tell tab, group and control nodes apart by
                // as-casts to the three info classes, and then act on the node's own collection or
                // on its parent's.
                if (!Object.Equals(this._ribbonCustomizeInfoSelectedItem, value))
                {
                    this._ribbonCustomizeInfoSelectedItem = value;
                    this.NotifyPropertyChanged("RibbonCustomizeInfoSelectedItem");
                }
            }
        }

        /// <summary>
        /// 表示モードプロパティ
        /// </summary>
        public Visibility ModeVisibility
        {
            get
            {
                return this._modeVisibility;
            }
            set
            {
                this._modeVisibility = value;
            }
        }

        /// <summary>
        /// 注意テキスト
        /// </summary>
        public string DialogTutorial
        {
            get
            {
                // Switches to a second resource text once the mode combo is visible and caches it
                // in the field. The initial text is therefore shown only while the combo is
                // collapsed.
                if (Visibility.Visible == this.ModeVisibility)
                {
                    this._dialogTutorial = Application.Current.FindResource("GL_CUC_0001_0001") as string;
                }
                return this._dialogTutorial;
            }
        }

        #endregion

        #region Command

        /// <summary>
        /// 読込コマンド
        /// </summary>
        public ICommand LoadedCommand
        {
            get
            {
                // Created without a CanExecute delegate; loadedExecute itself guards against
                // running twice.
                if (null == this._loadedCommand)
                {
                    this._loadedCommand = new CDtRelayCommand(
                        this.loadedExecute);
                }
                return this._loadedCommand;
            }
        }

        /// <summary>
        /// ロード時の実行メソッド
        /// </summary>
        /// <param name="parameter">パラメーター</param>
        private void loadedExecute(Object parameter)
        {
            CDtDefines.Logger.LogFunctionStart(
                  MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                  "Argument1 = {0}",
                  parameter
            );

            // Runs the initialization once. The finally block sets m_isLoaded even when an
            // exception escapes, so a failed first load is not retried on the next Loaded event.
            if (this.m_isLoaded)
            {
                return;
            }

            try
            {
                //ModeList使用スタート
                if (0 < this.ModeList.Count)
                {
                    //表示したモードがあるかチェックし、存在している場合はそちらを表示
                    if (!string.IsNullOrEmpty(this.m_currentSelectedModeKey) && this.ModeList.Contains(m_currentSelectedModeKey))
                    {
                        // Keeps the caller's current mode when the combo offers it, otherwise
                        // falls back to the first entry. For example, with ModeList A, B a current
                        // key of B selects B, while a key of C selects A.
                        this.ModeListSelectedItem = this.m_currentSelectedModeKey;
                    }
                    else
                    {
                        this.ModeListSelectedItem = this.ModeList[0];
                    }
                }

                //リボン要素リストが初期で出力できなかったようなので明示的にコマンド実行を発火
                this.ModeListSelectedItemChangeCommand.Execute(null);
                // The filter command has just built the binding list, so it is non-null here. The
                // first catalogue entry becomes the selection, or null when the filter left
                // nothing.
                this.RibbonControlDataListSelectedItem = this.AllRibbonControlDataBindingList.FirstOrDefault();

                // Looks up the tab that was selected when the dialog opened. Every tab needs a
                // non-null ID, because Equals is called on it.
                CDtRibbonCustomizeTabInfo ribbonCustomizeTabInfo = this.RibbonCustomizeRibbonInfo.Tabs.Where(
                    ribbonTabCustomizeTabInfo => ribbonTabCustomizeTabInfo.ID.Equals(this.m_currentSelectedRibbonTabID)).FirstOrDefault();

                if ((null == ribbonCustomizeTabInfo) || (true == ribbonCustomizeTabInfo.IsModal) || (true == ribbonCustomizeTabInfo.IsContextual))
                {
                    // An unfound, modal or contextual tab falls back to the first tab, so the tree
                    // must hold at least one tab when the dialog loads.
                    ribbonCustomizeTabInfo = RibbonCustomizeRibbonInfo.Tabs[0];
                }

                // Marks that tab selected and expands it and the ribbon root so the tree view
                // shows it.
                this.selecteItemAndExpand(ribbonCustomizeTabInfo);
            }
            finally
            {
                this.m_isLoaded = true;
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 追加コマンド
        /// </summary>
        public CDtRelayCommand AddCommand
        {
            get
            {
                if (null == this._addCommand)
                {
                    // The CanExecute delegate is addCanExecute. It requires both a catalogue item
                    // and a tree node, and rejects duplicates before addExecute runs.
                    this._addCommand = new CDtRelayCommand(
                        (Object parameter) => { this.addExecute(parameter); },
                        (Object parameter) => { return this.addCanExecute(parameter); });
                }
                return this._addCommand;
            }
        }

        /// <summary>
        /// その中の追加可能な機能を追加する
        /// </summary>
        /// <param name="parameter">パラメーター</param>
        private void addExecute(Object parameter)
        {
            //パラメーターのログ出力はaddExecuteが使われるAddCommandは必ずnullが入っている
            CDtDefines.Logger.LogFunctionStart(
                  MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                  "Argument1 = {0}",
                  parameter
              );
            try
            {
                //追加できるかvalidationをかける
                CDtRibbonCustomizeControlInfo ribbonCustomizeControlInfo = this.RibbonCustomizeInfoSelectedItem as CDtRibbonCustomizeControlInfo;
                // Adding next to a control inside a non-customizable group is refused up front
                // with MG_COM_0005, before the type-specific helpers run.
                bool ischeck = true;
                if (ribbonCustomizeControlInfo != null && ribbonCustomizeControlInfo.ParentGroup.IsCustomize == false)
                {
                    CDtCommonUIMessageBoxBase.ShowMessageBox(null, this.m_messageCaptionID, "MG_COM_0005", "MG_COM_0005");
                    ischeck = false;
                }

                if (ischeck)
                {
                    bool isAdded = true;
                    // Dispatches on the catalogue item's type and relies on addCanExecute having
                    // ruled out a null item. Any other control type leaves isAdded true.
                    if (DtControlType.Control == RibbonControlDataListSelectedItem.ControlType)
                    {
                        isAdded = addControl();
                    }
                    else if (DtControlType.Group == RibbonControlDataListSelectedItem.ControlType)
                    {
                        isAdded = addGroup();
                    }

                    if (isAdded)
                    {
                        // After a successful add, the catalogue selection moves to the next row,
                        // so repeated clicks add consecutive items. For example, row 2 of 5 moves
                        // to row 3, while the last row, index 4, stays selected.
                        int selectedIndex = this.AllRibbonControlDataBindingList.IndexOf(this.RibbonControlDataListSelectedItem);
                        if (selectedIndex >= 0 && (selectedIndex < this.AllRibbonControlDataBindingList.Count - 1))
                        {
                            this.RibbonControlDataListSelectedItem = this.AllRibbonControlDataBindingList[selectedIndex + 1];
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// グループ追加
        /// </summary>
        /// <returns>追加成功可否</returns>
        private bool addGroup()
        {
            CDtDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name
                );
            try
            {
                // At most one of these three casts is non-null, and that one decides where the new
                // group is attached.
                CDtRibbonCustomizeTabInfo ribbonCustomizeTabInfo = this.RibbonCustomizeInfoSelectedItem as CDtRibbonCustomizeTabInfo;
                CDtRibbonCustomizeGroupInfo ribbonCustomizeGroupInfo = this.RibbonCustomizeInfoSelectedItem as CDtRibbonCustomizeGroupInfo;
                CDtRibbonCustomizeControlInfo ribbonCustomizeControlInfo = this.RibbonCustomizeInfoSelectedItem as CDtRibbonCustomizeControlInfo;

                if (DtControlType.Group == this.RibbonControlDataListSelectedItem.ControlType)
                {
                    // Prefers a deep clone of a built-in group with the same ID, so its controls
                    // and settings come across. Only when no built-in tab holds that ID is a fresh
                    // group built from the catalogue entry.
                    CDtRibbonCustomizeGroupInfo defaultRibbonCustomizeGroupInfo = this.getDefaultGroupInfo(this.RibbonControlDataListSelectedItem.ID);

                    if (defaultRibbonCustomizeGroupInfo == null)
                    {
                        defaultRibbonCustomizeGroupInfo = this.getSelectGroupInfo();
                    }

                    // Whatever the source, the copy takes the catalogue ID, label and label key,
                    // plus the mode of the selected tree node. It is made visible and flagged
                    // IsAddDefaultGroup, which lets deleteCanExecute remove it later even when its
                    // IsCustomize is false.
                    defaultRibbonCustomizeGroupInfo.ID = this.RibbonControlDataListSelectedItem.ID;
                    defaultRibbonCustomizeGroupInfo.Mode = this.RibbonCustomizeInfoSelectedItem.Mode;
                    defaultRibbonCustomizeGroupInfo.Label = this.RibbonControlDataListSelectedItem.Label;
                    defaultRibbonCustomizeGroupInfo.LabelResourceKey = this.RibbonControlDataListSelectedItem.LabelKey;
                    defaultRibbonCustomizeGroupInfo.IsVisible = true;
                    defaultRibbonCustomizeGroupInfo.IsAddDefaultGroup = true;

                    // With a tab selected, the group is appended to that tab. With a group or
                    // control selected, it is appended to the end of the owning tab, not placed
                    // after the selection. In each case the ancestors are expanded.
                    if (null != ribbonCustomizeTabInfo)
                    {
                        ribbonCustomizeTabInfo.IsExpanded = true;
                        ribbonCustomizeTabInfo.ParentRibbon.IsExpanded = true;
                        defaultRibbonCustomizeGroupInfo.ParentTab = ribbonCustomizeTabInfo;
                        defaultRibbonCustomizeGroupInfo.IsSelected = true;
                        ribbonCustomizeTabInfo.Groups.Add(defaultRibbonCustomizeGroupInfo);
                    }
                    else if (null != ribbonCustomizeGroupInfo)
                    {
                        ribbonCustomizeGroupInfo.IsExpanded = true;
                        ribbonCustomizeGroupInfo.ParentTab.IsExpanded = true;
                        ribbonCustomizeGroupInfo.ParentTab.ParentRibbon.IsExpanded = true;
                        defaultRibbonCustomizeGroupInfo.ParentTab = ribbonCustomizeGroupInfo.ParentTab;
                        defaultRibbonCustomizeGroupInfo.IsSelected = true;
                        ribbonCustomizeGroupInfo.ParentTab.Groups.Add(defaultRibbonCustomizeGroupInfo);
                    }
                    else if (null != ribbonCustomizeControlInfo)
                    {
                        ribbonCustomizeControlInfo.ParentGroup.IsExpanded = true;
                        ribbonCustomizeControlInfo.ParentGroup.ParentTab.IsExpanded = true;
                        ribbonCustomizeControlInfo.ParentGroup.ParentTab.ParentRibbon.IsExpanded = true;
                        defaultRibbonCustomizeGroupInfo.ParentTab = ribbonCustomizeControlInfo.ParentGroup.ParentTab;
                        defaultRibbonCustomizeGroupInfo.IsSelected = true;
                        ribbonCustomizeControlInfo.ParentGroup.ParentTab.Groups.Add(defaultRibbonCustomizeGroupInfo);
                    }
                }
                // Returns true on every path, so addExecute moves the catalogue selection on after
                // any group add that does not throw.
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 指定したグループIDのデフォルトの状態のグループ情報を返す
        /// </summary>
        /// <param name="i_groupID">デフォルトグループ情報ID</param>
        /// <returns>デフォルトグループ情報</returns>
        private CDtRibbonCustomizeGroupInfo getDefaultGroupInfo(string i_groupID)
        {
            // Searches only built-in tabs (IsCustomize false) and returns a deep clone of the
            // first group whose ID matches, so the live tree never shares that group object.
            // Returns null when no built-in tab has the ID.
            CDtRibbonCustomizeGroupInfo defaultRibbonCustomizeGroupInfo = null;

            // 一旦全てのタブを走査して同一IDを持っているかチェックする
            foreach (CDtRibbonCustomizeTabInfo eachRibbonCustomizeTabInfo in RibbonCustomizeRibbonInfo.Tabs)
            {
                if (!eachRibbonCustomizeTabInfo.IsCustomize)
                {
                    foreach (CDtRibbonCustomizeGroupInfo eachRibboncCustomizeGroupInfo in eachRibbonCustomizeTabInfo.Groups)
                    {
                        if (string.Equals(i_groupID, eachRibboncCustomizeGroupInfo.ID))
                        {
                            defaultRibbonCustomizeGroupInfo = eachRibboncCustomizeGroupInfo.DeepClone();
                            break;
                        }
                    }
                }

                // Leaves the outer tab loop as soon as the inner loop has found a match.
                if (null != defaultRibbonCustomizeGroupInfo)
                {
                    break;
                }
            }

            return defaultRibbonCustomizeGroupInfo;
        }

        /// <summary>
        /// 選択中の表示すべきグループ情報を返す
        /// </summary>
        /// <returns>グループ情報</returns>
        private CDtRibbonCustomizeGroupInfo getSelectGroupInfo()
        {
            // Builds an unattached group from the catalogue entry and its ChildList, with one
            // control info per child. addGroup fills in the group's own ID, label and mode
            // afterwards. Returns null for a non-group entry.
            CDtRibbonCustomizeGroupInfo defaultRibbonCustomizeGroupInfo = null;
            if (DtControlType.Group == this.RibbonControlDataListSelectedItem.ControlType)
            {
                defaultRibbonCustomizeGroupInfo = new CDtRibbonCustomizeGroupInfo();
                defaultRibbonCustomizeGroupInfo.ImageSource = this.RibbonControlDataListSelectedItem.ImageSource;
                foreach (CDtRibbonControlData eachRibbonControlData in this.RibbonControlDataListSelectedItem.ChildList)
                {
                    CDtRibbonCustomizeControlInfo ribbonCustomizeControlInfo = new CDtRibbonCustomizeControlInfo();
                    ribbonCustomizeControlInfo.ID = eachRibbonControlData.ID;
                    ribbonCustomizeControlInfo.Label = eachRibbonControlData.Label;
                    ribbonCustomizeControlInfo.LabelResourceKey = eachRibbonControlData.LabelKey;
                    // A child with no usable modes keeps its default Mode. Otherwise it takes the
                    // first listed mode; for example, a list of B then A gives B.
                    if (null != eachRibbonControlData.CanUseModeList && 0 < eachRibbonControlData.CanUseModeList.Count)
                    {
                        ribbonCustomizeControlInfo.Mode = eachRibbonControlData.CanUseModeList[0];
                    }
                    // Each new control points back at the new group; deleteCanExecute and the move
                    // commands reach the group through ParentGroup.
                    ribbonCustomizeControlInfo.ParentGroup = defaultRibbonCustomizeGroupInfo;
                    defaultRibbonCustomizeGroupInfo.Controls.Add(ribbonCustomizeControlInfo);
                }
            }

            return defaultRibbonCustomizeGroupInfo;
        }

        /// <summary>
        /// 一覧のアイテムを追加する
        /// </summary>
        /// <returns>追加成功可否</returns>
        private bool addControl()
        {
            CDtDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name
                );
            try
            {
                // Builds the new control info from the catalogue item but takes the mode from the
                // selected tree node, not from the combo box. When a combo selection exists,
                // addCanExecute keeps the two equal.
                bool isAdded = true;
                CDtRibbonCustomizeTabInfo ribbonCustomizeTabInfo = this.RibbonCustomizeInfoSelectedItem as CDtRibbonCustomizeTabInfo;
                CDtRibbonCustomizeGroupInfo ribbonCustomizeGroupInfo = this.RibbonCustomizeInfoSelectedItem as CDtRibbonCustomizeGroupInfo;
                CDtRibbonCustomizeControlInfo ribbonCustomizeControlInfo = this.RibbonCustomizeInfoSelectedItem as CDtRibbonCustomizeControlInfo;

                if (DtControlType.Control == this.RibbonControlDataListSelectedItem.ControlType)
                {
                    CDtRibbonCustomizeControlInfo defaultRibbonCustomizeControlInfo = new CDtRibbonCustomizeControlInfo();
                    defaultRibbonCustomizeControlInfo.ID = this.RibbonControlDataListSelectedItem.ID;
                    defaultRibbonCustomizeControlInfo.Mode = this.RibbonCustomizeInfoSelectedItem.Mode;
                    defaultRibbonCustomizeControlInfo.Label = this.RibbonControlDataListSelectedItem.Label;
                    defaultRibbonCustomizeControlInfo.ImageSource = this.RibbonControlDataListSelectedItem.ImageSource;
                    defaultRibbonCustomizeControlInfo.DynamicControl = this.RibbonControlDataListSelectedItem.DynamicControlViewModel;
                    defaultRibbonCustomizeControlInfo.LabelResourceKey = this.RibbonControlDataListSelectedItem.LabelKey;

                    if (null != ribbonCustomizeTabInfo)
                    {
                        //タブが選択されている時
                        //コントロールを追加できない
                        isAdded = false;
                    }
                    else if (null != ribbonCustomizeGroupInfo)
                    {
                        //グループが選択されている時
                        //カスタマイズグループにのみ追加できる
                        if (ribbonCustomizeGroupInfo.IsCustomize)
                        {
                            // Expands the target group so the new child is shown in the tree.
                            ribbonCustomizeGroupInfo.IsExpanded = true;
                            defaultRibbonCustomizeControlInfo.ParentGroup = ribbonCustomizeGroupInfo;
                            defaultRibbonCustomizeControlInfo.IsSelected = true;
                            ribbonCustomizeGroupInfo.Controls.Add(defaultRibbonCustomizeControlInfo);
                        }
                        else
                        {
                            isAdded = false;
                        }
                    }
                    else if (null != ribbonCustomizeControlInfo)
                    {
                        //コントロールが選択されている時
                        //後ろに追加する
                        defaultRibbonCustomizeControlInfo.ParentGroup = ribbonCustomizeControlInfo.ParentGroup;
                        // Controls.Add places the new control at the end of the group, not right
                        // after the selected one. With C0, C1, C2 and C0 selected, the result is
                        // C0, C1, C2, new.
                        defaultRibbonCustomizeControlInfo.IsSelected = true;
                        ribbonCustomizeControlInfo.ParentGroup.Controls.Add(defaultRibbonCustomizeControlInfo);
                    }

                    // A refusal shows MG_COM_0005 here and returns false, so addExecute leaves the
                    // catalogue selection where it was.
                    if (!isAdded)
                    {
                        CDtCommonUIMessageBoxBase.ShowMessageBox(null, this.m_messageCaptionID, "MG_COM_0005", "MG_COM_0005");
                    }
                }
                return isAdded;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 追加コマンドの実行可能判定メソッド
        /// </summary>
        /// <param name="parameter">パラメーター</param>
        /// <returns>実行可能判定</returns>
        private bool addCanExecute(Object parameter)
        {
            CDtRibbonCustomizeTabInfo ribbonCustomizeTabInfo = this.RibbonCustomizeInfoSelectedItem as CDtRibbonCustomizeTabInfo;
            // Disabled without a catalogue item or a tree node. The mode test that follows applies
            // only when a combo selection exists: with combo A and a tree node of mode B the
            // command is disabled, while a null combo selection skips the test.
            if (null == this.RibbonControlDataListSelectedItem)
            {
                return false;
            }
            else if (null == this.RibbonCustomizeInfoSelectedItem)
            {
                return false;
            }
            else if (null != this.ModeListSelectedItem && false == this.ModeListSelectedItem.Equals(this.RibbonCustomizeInfoSelectedItem.Mode))
            {
                return false;
            }

            //追加してはならないものは処理しない
            if (DtControlType.Control == this.RibbonControlDataListSelectedItem.ControlType)
            {
                // For a control, the target group is the selected group or the selected control's
                // parent. The add is blocked if that group already holds the same ID. A selected
                // tab yields no group here and is refused later by addControl.
                CDtRibbonCustomizeGroupInfo ribbonCustomizeGroupInfo = getRibbonCustomizeGroupInfo(this.RibbonCustomizeInfoSelectedItem);

                // 追加を実施しようとしているグループ内に追加しようとしているコントロールが存在しない場合のみ追加を許可する
                if ((null != ribbonCustomizeGroupInfo) &&
                    (0 < ribbonCustomizeGroupInfo.Controls.Where(eachRibbonCustomizeInfo => eachRibbonCustomizeInfo.ID.Equals(this.RibbonControlDataListSelectedItem.ID)).Count()))
                {
                    return false;
                }
            }
            else if (DtControlType.Group == this.RibbonControlDataListSelectedItem.ControlType)
            {
                // For a group, duplicates are checked within the target tab. When a tab is
                // selected, its first group is used only as a way to reach ParentTab.Groups, so a
                // tab with no groups skips the check.
                CDtRibbonCustomizeGroupInfo ribbonCustomizeGroupInfo = getRibbonCustomizeGroupInfo(this.RibbonCustomizeInfoSelectedItem);
                //タブが選択されている場合は先頭のグループで判定する
                if (ribbonCustomizeGroupInfo == null && ribbonCustomizeTabInfo != null && ribbonCustomizeTabInfo.Groups.Count > 0)
                {
                    ribbonCustomizeGroupInfo = ribbonCustomizeTabInfo.Groups[0];
                }
                // 追加を実施しようとしているタブ内に追加しようとしているグループが存在しない場合のみ追加を許可する
                if ((null != ribbonCustomizeGroupInfo) &&
                    (0 < ribbonCustomizeGroupInfo.ParentTab.Groups.Where(eachRibbonCustomizeInfo => eachRibbonCustomizeInfo.ID.Equals(this.RibbonControlDataListSelectedItem.ID)).Count()))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 削除コマンド
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                if (null == this._deleteCommand)
                {
                    // Deletion is gated by deleteCanExecute, which limits it to user-created items
                    // and groups added from defaults.
                    this._deleteCommand = new CDtRelayCommand(
                        (Object parameter) => { this.deleteExecute(parameter); },
                        (Object parameter) => { return this.deleteCanExecute(parameter); });
                }
                return this._deleteCommand;
            }
        }

        /// <summary>
        /// 削除コマンドの実行メソッド
        /// </summary>
        /// <param name="parameter">パラメーター</param>
        private void deleteExecute(Object parameter)
        {
            CDtDefines.Logger.LogFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                    parameter
                );
            try
            {
                // variousTabCounter fills these counters, and only the tab branch uses them. They
                // stop the user from removing the last visible tab of the current mode, of the
                // whole ribbon, or of the startup modes.
                int totalTabConuter = 0;
                int visibleModeTabCounter = 0;
                int startupModeTabCounter = 0;
                CDtRibbonCustomizeTabInfo ribbonCustomizeTabInfo = this.RibbonCustomizeInfoSelectedItem as CDtRibbonCustomizeTabInfo;
                CDtRibbonCustomizeGroupInfo ribbonCustomizeGroupInfo = this.RibbonCustomizeInfoSelectedItem as CDtRibbonCustomizeGroupInfo;
                CDtRibbonCustomizeControlInfo ribbonCustomizeControlInfo = this.RibbonCustomizeInfoSelectedItem as CDtRibbonCustomizeControlInfo;

                List<CDtRibbonCustomizeTabInfo> tabInfoList = new List<CDtRibbonCustomizeTabInfo>();

                if (null != ribbonCustomizeTabInfo)
                {
                    //各タブのカウンター計算
                    this.variousTabCounter(
                        ribbonCustomizeTabInfo.ParentRibbon,
                        ref tabInfoList,
                        ref totalTabConuter,
                        ref visibleModeTabCounter,
                        ref startupModeTabCounter
                    );
                    //表示用モードタブカウンター 1以下かつ、選択モードが同じかつ、元々表示されている場合
                    if (1 >= visibleModeTabCounter && ribbonCustomizeTabInfo.Mode.Equals(this.m_currentSelectedModeKey) && ribbonCustomizeTabInfo.IsVisible)
                    {
                        // Each guard applies only when the tab being removed is visible, so these
                        // checks never block a hidden tab. For example, with current mode A,
                        // deleting the only visible A tab shows MG_COM_0007 with the mode's
                        // display name. That requires the current mode key to be present in
                        // _modeKeyDictionary.
                        CDtCommonUIMessageBoxBase.ShowMessageBox(null, this.m_messageCaptionID, "MG_COM_0007", this._modeKeyDictionary[this.m_currentSelectedModeKey], "MG_COM_0007");
                        return;
                    }
                    //トータルのタブカウンタ 元々表示されているかつ、タブが１つしかない 1以下かつ
                    else if ((1 >= totalTabConuter) && ribbonCustomizeTabInfo.IsVisible)
                    {
                        // One or fewer visible tabs in the whole ribbon blocks the delete with
                        // MG_COM_0006.
                        CDtCommonUIMessageBoxBase.ShowMessageBox(null, this.m_messageCaptionID, "MG_COM_0006", "MG_COM_0006");
                        return;
                    }
                    //起動時モードタブカウンター 1以下かつ、元々表示されている場合
                    else if ((1 >= startupModeTabCounter) && ribbonCustomizeTabInfo.IsVisible)
                    {
                        // One or fewer visible tabs in any startup mode also blocks the delete,
                        // whatever mode the removed tab itself has.
                        CDtCommonUIMessageBoxBase.ShowMessageBox(null, this.m_messageCaptionID, "MG_COM_0006", "MG_COM_0006");
                        return;
                    }

                    //以下はタブの削除処理
                    int currentTabIndex = tabInfoList.IndexOf(ribbonCustomizeTabInfo);
                    // Neighbour selection works on the list of ordinary tabs from
                    // variousTabCounter, so modal and contextual tabs are never picked. tabCount
                    // is read before the removal.
                    int tabCount = tabInfoList.Count;
                    tabInfoList.Remove(ribbonCustomizeTabInfo);
                    // Removes the tab from the live ribbon collection; the local list only serves
                    // to pick the next selection.
                    ribbonCustomizeTabInfo.ParentRibbon.Tabs.Remove(ribbonCustomizeTabInfo);

                    //残数の選択
                    if (tabCount - 1 > currentTabIndex)
                    {
                        // With ordinary tabs T0, T1, T2, deleting T1 (index 1 of 3) selects the
                        // new item at index 1, which is T2. Deleting T2 (index 2) fails the test 3
                        // - 1 > 2, so index 1, T1, is selected.
                        tabInfoList[currentTabIndex].IsSelected = true;
                    }
                    else
                    {
                        tabInfoList[currentTabIndex - 1].IsSelected = true;
                    }

                }
                else if (null != ribbonCustomizeGroupInfo)
                {
                    //グループからのエスケープグループのチェック
                    List<CDtRibbonCustomizeGroupInfo> groupList = new List<CDtRibbonCustomizeGroupInfo>();
                    // Groups whose IDs are in the escape set are left out, so the group selected
                    // after removal is never an escape group.
                    foreach (CDtRibbonCustomizeGroupInfo eachGroup in ribbonCustomizeGroupInfo.ParentTab.Groups)
                    {
                        if (!CDtRibbonEscapeData.Instance.EscapeGroupIds.Contains(eachGroup.ID))
                        {
                            groupList.Add(eachGroup);
                        }
                    }

                    int currentGroupIndex = groupList.IndexOf(ribbonCustomizeGroupInfo);
                    groupList.Remove(ribbonCustomizeGroupInfo);
                    ribbonCustomizeGroupInfo.ParentTab.Groups.Remove(ribbonCustomizeGroupInfo);

                    // Example: groups G0, E, G1 with E escaped. Deleting G0 leaves G1 at index 0
                    // and selects it. Deleting G1 (index 1) leaves only G0, at index 0, and
                    // selects it. An empty list selects nothing.
                    if (groupList.Count > currentGroupIndex)
                    {
                        groupList[currentGroupIndex].IsSelected = true;
                    }
                    else if (0 != groupList.Count)
                    {
                        groupList[currentGroupIndex - 1].IsSelected = true;
                    }
                }
                else if (null != ribbonCustomizeControlInfo)
                {
                    //コントロールグループからのエスケープグループのチェック
                    List<CDtRibbonCustomizeControlInfo> controlList = new List<CDtRibbonCustomizeControlInfo>();
                    // Controls follow the same pattern with the escape control IDs, picking the
                    // next remaining control or else the previous one.
                    foreach (CDtRibbonCustomizeControlInfo eachControl in ribbonCustomizeControlInfo.ParentGroup.Controls)
                    {
                        if (!CDtRibbonEscapeData.Instance.EscapeControlIds.Contains(eachControl.ID))
                        {
                            controlList.Add(eachControl);
                        }
                    }

                    int currentControlIndex = controlList.IndexOf(ribbonCustomizeControlInfo);
                    controlList.Remove(ribbonCustomizeControlInfo);
                    ribbonCustomizeControlInfo.ParentGroup.Controls.Remove(ribbonCustomizeControlInfo);

                    if (controlList.Count > currentControlIndex)
                    {
                        controlList[currentControlIndex].IsSelected = true;
                    }
                    else if (0 != controlList.Count)
                    {
                        controlList[currentControlIndex - 1].IsSelected = true;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 削除コマンドの実行可能判定メソッド
        /// </summary>
        /// <param name="parameter">パラメーター</param>
        /// <returns>実行可能判定</returns>
        private bool deleteCanExecute(Object parameter)
        {
            CDtRibbonCustomizeGroupInfo ribbonCustomizeGroupInfo = this.RibbonCustomizeInfoSelectedItem as CDtRibbonCustomizeGroupInfo;
            CDtRibbonCustomizeControlInfo ribbonCustomizeControlInfo = this.RibbonCustomizeInfoSelectedItem as CDtRibbonCustomizeControlInfo;

            // Deletion is refused for a null node, a tab without IsCustomize, a control whose
            // parent group lacks IsCustomize, a group with neither IsCustomize nor
            // IsAddDefaultGroup, and any node with an empty Mode.
            if (null == this.RibbonCustomizeInfoSelectedItem)
            {
                return false;
            }
            else if ((this.RibbonCustomizeInfoSelectedItem is CDtRibbonCustomizeTabInfo) && !this.RibbonCustomizeInfoSelectedItem.IsCustomize)
            {
                return false;
            }
            else if ((null != ribbonCustomizeControlInfo) && false == ribbonCustomizeControlInfo.ParentGroup.IsCustomize)
            {
                return false;
            }
            else if (null != ribbonCustomizeGroupInfo && !ribbonCustomizeGroupInfo.IsCustomize && !ribbonCustomizeGroupInfo.IsAddDefaultGroup)
            {
                return false;
            }
            else if (string.IsNullOrEmpty(this.RibbonCustomizeInfoSelectedItem.Mode))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 各タブのカウンター計算
        /// </summary>
        /// <param name="ribbonInfo">リボン情報</param>
        /// <param name="o_customTabList">リボンタブリスト</param>
        /// <param name="o_totalTabCounter">合計タブ数カウンター</param>
        /// <param name="o_currentSelectedVisibleModeCounter">選択されたモードのタブカウンタ</param>
        /// <param name="o_startupModeTabCounter">起動時モードのタブカウンタ</param>
        private void variousTabCounter(
            CDtRibbonCustomizeRibbonInfo ribbonInfo,
            ref List<CDtRibbonCustomizeTabInfo> o_customTabList,
            ref int o_totalTabCounter,
            ref int o_currentSelectedVisibleModeCounter,
            ref int o_startupModeTabCounter
            )
        {
            // Collects ordinary tabs whatever their visibility, while the three counters count
            // visible tabs, modal and contextual ones included. For example, tabs A (visible, mode
            // X), B (hidden, X) and contextual C (visible, Y), with current mode X and startup
            // modes {Y}, give list A, B, a total of 2, a current-mode count of 1 and a startup
            // count of 1.
            foreach (CDtRibbonCustomizeTabInfo eachTabInfo in ribbonInfo.Tabs)
            {
                // Null entries are skipped. A visible tab needs a non-null Mode, and m_startupMode
                // must not be null, since both are dereferenced.
                if (null != eachTabInfo)
                {
                    if (!eachTabInfo.IsContextual && !eachTabInfo.IsModal)
                    {
                        o_customTabList.Add(eachTabInfo);
                    }

                    if (true == eachTabInfo.IsVisible)
                    {
                        o_totalTabCounter++;
                        if (true == eachTabInfo.Mode.Equals(this.m_currentSelectedModeKey))
                        {
                            o_currentSelectedVisibleModeCounter++;
                        }

                        if (true == m_startupMode.Contains(eachTabInfo.Mode))
                        {
                            o_startupModeTabCounter++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 新しいタブ作成コマンド
        /// </summary>
        public ICommand AddNewTabCommand
        {
            get
            {
                if (null == this._addNewTabCommand)
                {
                    // addNewTabCanExecute returns true unconditionally, so a tab can be created
                    // even with nothing selected.
                    this._addNewTabCommand = new CDtRelayCommand(
                        (Object parameter) => { this.addNewTabExecute(parameter); },
                        (Object parameter) => { return this.addNewTabCanExecute(parameter); });
                }
                return this._addNewTabCommand;
            }
        }

        /// <summary>
        /// 新しいタブ作成コマンドの実行メソッド
        /// </summary>
        /// <param name="parameter">パラメーター</param>
        private void addNewTabExecute(Object parameter)
        {
            this.addNewTab();
        }

        /// <summary>
        /// リボンに新しい<Tab>を追加する
        /// </summary>
        private void addNewTab()
        {
            CDtDefines.Logger.LogFunctionStart(
                  MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name
              );
            try
            {
                // The new tab gets a fresh GUID ID and the combo box's current mode. With no combo
                // selection its Mode is null, and deleteCanExecute will then refuse to delete it.
                CDtRibbonCustomizeTabInfo defaultRibbonCustomizeTabInfo =
                    getDefaultRibbonCustomizeTabInfo(this.ModeListSelectedItem, this.GetModeName(this.ModeListSelectedItem));

                // Every new tab starts with one new group of the same mode carrying the group
                // image. Group and tab are linked both ways before the tab is placed in the
                // ribbon.
                CDtRibbonCustomizeGroupInfo defaultRibbonCustomizeGroupInfo =
                    getDefaultRibbonCustomizeGroupInfo(this.ModeListSelectedItem);
                defaultRibbonCustomizeGroupInfo.ImageSource =
                    CDtImageUtility.CreateImageSource("pack://application:,,,/elroVo.CommonUI.Style;component/Image/group_common-s.png");

                defaultRibbonCustomizeGroupInfo.ParentTab = defaultRibbonCustomizeTabInfo;
                defaultRibbonCustomizeTabInfo.Groups.Add(defaultRibbonCustomizeGroupInfo);
                // ParentRibbon must point at the live root, because deletion and the move commands
                // work through ParentRibbon.Tabs.
                defaultRibbonCustomizeTabInfo.ParentRibbon = this.RibbonCustomizeRibbonInfo;

                //選択されているRibbonInfoSelectedItemがnullの場合の処理
                if (null == this.RibbonCustomizeInfoSelectedItem)
                {
                    // With nothing selected, the tab is appended after all existing tabs.
                    this.RibbonCustomizeRibbonInfo.Tabs.Add(defaultRibbonCustomizeTabInfo);
                }
                //nullでないならばelseの処理
                else
                {
                    CDtRibbonCustomizeTabInfo ribbonCustomizeTabInfo = this.RibbonCustomizeInfoSelectedItem as CDtRibbonCustomizeTabInfo;
                    CDtRibbonCustomizeGroupInfo ribbonCustomizeGroupInfo = this.RibbonCustomizeInfoSelectedItem as CDtRibbonCustomizeGroupInfo;
                    CDtRibbonCustomizeControlInfo ribbonCustomizeControlInfo = this.RibbonCustomizeInfoSelectedItem as CDtRibbonCustomizeControlInfo;
                    ObservableCollection<CDtRibbonCustomizeTabInfo> tabList = null;
                    CDtRibbonCustomizeTabInfo insertBaseTab = null;
                    tabList = this.RibbonCustomizeRibbonInfo.Tabs;

                    if (null != ribbonCustomizeTabInfo)
                    {
                        insertBaseTab = ribbonCustomizeTabInfo;
                    }
                    else if (null != ribbonCustomizeGroupInfo)
                    {
                        insertBaseTab = ribbonCustomizeGroupInfo.ParentTab;
                    }
                    else if (null != ribbonCustomizeControlInfo)
                    {
                        insertBaseTab = ribbonCustomizeControlInfo.ParentGroup.ParentTab;
                    }
                    if (null != tabList)
                    {
                        // Inserts right after the tab that owns the selection: a group selected
                        // inside the tab at index 2 puts the new tab at index 3. If that tab is
                        // not found, IndexOf gives -1 and the new tab goes to index 0.
                        int tabInsertIndex = tabList.IndexOf(insertBaseTab);
                        tabList.Insert(tabInsertIndex + 1, defaultRibbonCustomizeTabInfo);
                    }
                }
                // Selects the new group rather than the tab, which also expands the new tab and
                // the ribbon root.
                this.selecteItemAndExpand(defaultRibbonCustomizeGroupInfo);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 新しいタブ作成コマンドの実行可否メソッド
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        /// <returns>実行可否</returns>
        private bool addNewTabCanExecute(Object parameter)
        {
            return true;
        }

        /// <summary>
        /// 新しいグループ作成コマンド
        /// </summary>
        public ICommand AddNewGroupCommand
        {
            get
            {
                if (null == this._addNewGroupCommand)
                {
                    this._addNewGroupCommand = new CDtRelayCommand(
                        (Object parameter) => { this.addNewGroupExecute(parameter); },
                        (Object parameter) => { return this.addNewGroupCanExecute(parameter); });
                }
                return this._addNewGroupCommand;
            }
        }

        /// <summary>
        /// 新しいグループ作成コマンドの実行メソッド
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        private void addNewGroupExecute(Object parameter)
        {
            this.addNewGroup();
        }

        /// <summary>
        /// 新しいグループを作成するための入り口
        /// </summary>
        private void addNewGroup()
        {
            CDtDefines.Logger.LogFunctionStart(
                  MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name
              );
            try
            {
                // Does nothing without a selection. The new group takes the selected node's Mode,
                // not the combo box's, so it carries the mode of the place it is added.
                if (null != this.RibbonCustomizeInfoSelectedItem)
                {
                    CDtRibbonCustomizeTabInfo ribbonCustomizeTabInfo = this.RibbonCustomizeInfoSelectedItem as CDtRibbonCustomizeTabInfo;
                    CDtRibbonCustomizeGroupInfo ribbonCustomizeGroupInfo = getRibbonCustomizeGroupInfo(this.RibbonCustomizeInfoSelectedItem);
                    CDtRibbonCustomizeGroupInfo defaultRibbonCustomizeGroupInfo = getDefaultRibbonCustomizeGroupInfo(this.RibbonCustomizeInfoSelectedItem.Mode);
                    // Uses the same group image as addNewTab.
                    defaultRibbonCustomizeGroupInfo.ImageSource = CDtImageUtility.CreateImageSource("pack://application:,,,/elroVo.CommonUI.Style;component/Image/group_common-s.png");
                    //タブが選択されている時
                    if (null != ribbonCustomizeTabInfo)
                    {
                        // A selected tab gets the new group appended at its end.
                        defaultRibbonCustomizeGroupInfo.ParentTab = ribbonCustomizeTabInfo;
                        ribbonCustomizeTabInfo.Groups.Add(defaultRibbonCustomizeGroupInfo);
                    }

                    //グループが選択されている時
                    if (null != ribbonCustomizeGroupInfo && null != ribbonCustomizeGroupInfo.ParentTab)
                    {
                        // With a group selected, or a control whose parent group is used instead,
                        // the new group goes right after that group. A tab selection yields no
                        // group here, so only one of the two branches runs.
                        defaultRibbonCustomizeGroupInfo.ParentTab = ribbonCustomizeGroupInfo.ParentTab;
                        int ribbonCustomizeGroupInfoTagIndex = ribbonCustomizeGroupInfo.ParentTab.Groups.IndexOf(ribbonCustomizeGroupInfo);

                        // The last position is detected by comparing with the index of Last(). For
                        // groups G0, G1, G2, a selected G1 inserts at index 2, while a selected G2
                        // appends, which gives the same position as inserting at 3.
                        if (ribbonCustomizeGroupInfoTagIndex == ribbonCustomizeGroupInfo.ParentTab.Groups.IndexOf(ribbonCustomizeGroupInfo.ParentTab.Groups.Last()))
                        {
                            ribbonCustomizeGroupInfo.ParentTab.Groups.Add(defaultRibbonCustomizeGroupInfo);
                        }
                        else
                        {
                            ribbonCustomizeGroupInfo.ParentTab.Groups.Insert(ribbonCustomizeGroupInfoTagIndex + 1, defaultRibbonCustomizeGroupInfo);
                        }
                    }
                    // Selects the new group and expands its tab and the root.
                    this.selecteItemAndExpand(defaultRibbonCustomizeGroupInfo);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 新しいグループ作成コマンドの実行可否メソッド
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        /// <returns>実行可否</returns>
        private bool addNewGroupCanExecute(Object parameter)
        {
            // Needs a selected node with a non-empty Mode, which addNewGroup then copies into the
            // new group.
            if (null == this.RibbonCustomizeInfoSelectedItem)
            {
                return false;
            }
            else if (string.IsNullOrEmpty(this.RibbonCustomizeInfoSelectedItem.Mode))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Up（移動）コマンド
        /// </summary>
        public ICommand TabUpCommand
        {
            get
            {
                if (null == this._tabUpCommand)
                {
                    this._tabUpCommand = new CDtRelayCommand(
                        (Object parameter) => { this.tabUpExexute(parameter); },
                        (Object parameter) => { return this.tabUpCanExecute(parameter); });
                }
                return this._tabUpCommand;
            }
        }

        /// <summary>
        /// Up（移動）コマンドの実行メソッド
        /// </summary>
        /// <param name="parameter">パラメーター</param>
        private void tabUpExexute(Object parameter)
        {
            CDtDefines.Logger.LogFunctionStart(
                  MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                  "Argument1 = {0}",
                  parameter
              );
            try
            {
                //現在選択中のアイテムがnullでないかチェック
                if (null != this.RibbonCustomizeInfoSelectedItem)
                {
                    CDtRibbonCustomizeTabInfo ribbonCustomizeTabInfo = this.RibbonCustomizeInfoSelectedItem as CDtRibbonCustomizeTabInfo;
                    CDtRibbonCustomizeGroupInfo ribbonCustomizeGroupInfo = this.RibbonCustomizeInfoSelectedItem as CDtRibbonCustomizeGroupInfo;
                    CDtRibbonCustomizeControlInfo ribbonCustomizeControlInfo = this.RibbonCustomizeInfoSelectedItem as CDtRibbonCustomizeControlInfo;

                    if (null != ribbonCustomizeTabInfo)
                    {
                        // Searches upward for the nearest ordinary tab and moves the selected tab
                        // straight to its index, jumping modal and contextual tabs in one step.
                        // For example, T0, modal M1, selected T2 becomes T2, T0, M1 after Move(2,
                        // 0).
                        int ribbonTabSelectedItemIndex = ribbonCustomizeTabInfo.ParentRibbon.Tabs.IndexOf(ribbonCustomizeTabInfo);

                        //これでentity分移動できる
                        for (int i = 1; -1 < (ribbonTabSelectedItemIndex - i); i++)
                        {
                            CDtRibbonCustomizeTabInfo baseTabInfo = ribbonCustomizeTabInfo.ParentRibbon.Tabs[ribbonTabSelectedItemIndex - i];
                            if (!baseTabInfo.IsModal && !baseTabInfo.IsContextual)
                            {
                                ribbonCustomizeTabInfo.ParentRibbon.Tabs.Move(ribbonTabSelectedItemIndex, (ribbonTabSelectedItemIndex - i));
                                break;
                            }
                        }
                    }
                    else if (null != ribbonCustomizeGroupInfo)
                    {
                        // Groups step over escape group IDs the same way; with no eligible group
                        // above, nothing moves.
                        int ribbonGroupSelectedItemIndex = ribbonCustomizeGroupInfo.ParentTab.Groups.IndexOf(ribbonCustomizeGroupInfo);

                        for (int i = 1; -1 < (ribbonGroupSelectedItemIndex - i); i++)
                        {
                            CDtRibbonCustomizeBaseInfo baseTabInfo = ribbonCustomizeGroupInfo.ParentTab.Groups[ribbonGroupSelectedItemIndex - i];
                            if (!CDtRibbonEscapeData.Instance.EscapeGroupIds.Contains(baseTabInfo.ID))
                            {
                                ribbonCustomizeGroupInfo.ParentTab.Groups.Move(ribbonGroupSelectedItemIndex, (ribbonGroupSelectedItemIndex - i));
                                break;
                            }
                        }
                    }
                    else if (null != ribbonCustomizeControlInfo)
                    {
                        // Controls step over escape control IDs.
                        int ribbonControlSelectedItemIndex = ribbonCustomizeControlInfo.ParentGroup.Controls.IndexOf(ribbonCustomizeControlInfo);

                        for (int i = 1; -1 < (ribbonControlSelectedItemIndex - i); i++)
                        {
                            CDtRibbonCustomizeBaseInfo baseTabInfo = ribbonCustomizeControlInfo.ParentGroup.Controls[ribbonControlSelectedItemIndex - i];
                            if (!CDtRibbonEscapeData.Instance.EscapeControlIds.Contains(baseTabInfo.ID))
                            {
                                ribbonCustomizeControlInfo.ParentGroup.Controls.Move(ribbonControlSelectedItemIndex, (ribbonControlSelectedItemIndex - i));
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Up（移動）コマンドの実行判定メソッド
        /// </summary>
        /// <param name="parameter">パラメーター</param>
        /// <returns>実行判定</returns>
        private bool tabUpCanExecute(Object parameter)
        {
            // Mirrors tabUpExexute without moving anything: the command is enabled only if an
            // eligible item exists above the selection. Controls inside non-customizable groups
            // cannot be moved at all.
            if (null == this.RibbonCustomizeInfoSelectedItem)
            {
                return false;
            }

            CDtRibbonCustomizeTabInfo ribbonCustomizeTabInfo = this.RibbonCustomizeInfoSelectedItem as CDtRibbonCustomizeTabInfo;
            CDtRibbonCustomizeGroupInfo ribbonCustomizeGroupInfo = this.RibbonCustomizeInfoSelectedItem as CDtRibbonCustomizeGroupInfo;
            CDtRibbonCustomizeControlInfo ribbonCustomizeControlInfo = this.RibbonCustomizeInfoSelectedItem as CDtRibbonCustomizeControlInfo;
            //エスケープ要素でありながら選択されているコントロールをUp（移動）しようとした時処理しない
            if ((null != ribbonCustomizeControlInfo) && false == ribbonCustomizeControlInfo.ParentGroup.IsCustomize)
            {
                return false;
            }
            if (null != ribbonCustomizeTabInfo)
            {
                // A tab with no ParentRibbon is treated as immovable.
                if (null != ribbonCustomizeTabInfo.ParentRibbon)
                {
                    int ribbonControlSelectedItemIndex = ribbonCustomizeTabInfo.ParentRibbon.Tabs.IndexOf(ribbonCustomizeTabInfo);

                    for (int i = 1; -1 < (ribbonControlSelectedItemIndex - i); i++)
                    {
                        CDtRibbonCustomizeTabInfo baseTabInfo = ribbonCustomizeTabInfo.ParentRibbon.Tabs[ribbonControlSelectedItemIndex - i];
                        if (!baseTabInfo.IsModal && !baseTabInfo.IsContextual)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            else if (null != ribbonCustomizeGroupInfo)
            {
                int ribbonControlSelectedItemIndex = ribbonCustomizeGroupInfo.ParentTab.Groups.IndexOf(ribbonCustomizeGroupInfo);
                for (int i = 1; -1 < (ribbonControlSelectedItemIndex - i); i++)
                {
                    if (!CDtRibbonEscapeData.Instance.EscapeGroupIds.Contains(ribbonCustomizeGroupInfo.ParentTab.Groups[ribbonControlSelectedItemIndex - i].ID))
                    {
                        return true;
                    }
                }
                return false;
            }
            else if (null != ribbonCustomizeControlInfo)
            {
                int ribbonControlSelectedItemIndex = ribbonCustomizeControlInfo.ParentGroup.Controls.IndexOf(ribbonCustomizeControlInfo);
                for (int i = 1; -1 < (ribbonControlSelectedItemIndex - i); i++)
                {
                    if (!CDtRibbonEscapeData.Instance.EscapeControlIds.Contains(ribbonCustomizeControlInfo.ParentGroup.Controls[ribbonControlSelectedItemIndex - i].ID))
                    {
                        return true;
                    }
                }
                return false;
            }
            // A node of any other type leaves the command enabled.
            return true;
        }

        /// <summary>
        /// Down（移動）コマンド
        /// </summary>
        public ICommand TabDownCommand
        {
            get
            {
                if (null == this._tabDownCommand)
                {
                    this._tabDownCommand = new CDtRelayCommand(
                        (Object parameter) => { this.tabDownExecute(parameter); },
                        (Object parameter) => { return this.tabDownCanExecute(parameter); });
                }
                return this._tabDownCommand;
            }
        }

        /// <summary>
        /// Down（移動）コマンドの実行メソッド
        /// </summary>
        /// <param name="parameter">パラメーター</param>
        private void tabDownExecute(Object parameter)
        {
            CDtDefines.Logger.LogFunctionStart(
                MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                "Argument1 = {0}",
                parameter
            );
            try
            {
                if (null != this.RibbonCustomizeInfoSelectedItem)
                {
                    CDtRibbonCustomizeTabInfo ribbonCustomizeTabInfo = this.RibbonCustomizeInfoSelectedItem as CDtRibbonCustomizeTabInfo;
                    CDtRibbonCustomizeGroupInfo ribbonCustomizeGroupInfo = this.RibbonCustomizeInfoSelectedItem as CDtRibbonCustomizeGroupInfo;
                    CDtRibbonCustomizeControlInfo ribbonCustomizeControlInfo = this.RibbonCustomizeInfoSelectedItem as CDtRibbonCustomizeControlInfo;

                    if (null != ribbonCustomizeTabInfo)
                    {
                        // Runs the same search downward. Selected T0, contextual C1, T2 becomes
                        // C1, T2, T0 after Move(0, 2), because Move removes the item before
                        // inserting it.
                        int ribbonTabSelectedItemIndex = ribbonCustomizeTabInfo.ParentRibbon.Tabs.IndexOf(ribbonCustomizeTabInfo);

                        //これでentity分移動できる
                        for (int i = 1; (ribbonTabSelectedItemIndex + i) < (ribbonCustomizeTabInfo.ParentRibbon.Tabs.Count); i++)
                        {
                            CDtRibbonCustomizeTabInfo baseTabInfo = ribbonCustomizeTabInfo.ParentRibbon.Tabs[ribbonTabSelectedItemIndex + i];
                            if (!baseTabInfo.IsModal && !baseTabInfo.IsContextual)
                            {
                                ribbonCustomizeTabInfo.ParentRibbon.Tabs.Move(ribbonTabSelectedItemIndex, (ribbonTabSelectedItemIndex + i));
                                break;
                            }
                        }
                    }
                    else if (null != ribbonCustomizeGroupInfo)
                    {
                        // Groups step over escape group IDs, moving past them in a single Move.
                        int ribbonGroupSelectedItemIndex = ribbonCustomizeGroupInfo.ParentTab.Groups.IndexOf(ribbonCustomizeGroupInfo);

                        for (int i = 1; (ribbonGroupSelectedItemIndex + i) < (ribbonCustomizeGroupInfo.ParentTab.Groups.Count); i++)
                        {
                            CDtRibbonCustomizeBaseInfo baseTabInfo = ribbonCustomizeGroupInfo.ParentTab.Groups[ribbonGroupSelectedItemIndex + i];
                            if (!CDtRibbonEscapeData.Instance.EscapeGroupIds.Contains(baseTabInfo.ID))
                            {
                                ribbonCustomizeGroupInfo.ParentTab.Groups.Move(ribbonGroupSelectedItemIndex, (ribbonGroupSelectedItemIndex + i));
                                break;
                            }
                        }
                    }
                    else if (null != ribbonCustomizeControlInfo)
                    {
                        int ribbonControlSelectedItemIndex = ribbonCustomizeControlInfo.ParentGroup.Controls.IndexOf(ribbonCustomizeControlInfo);

                        for (int i = 1; (ribbonControlSelectedItemIndex + i) < (ribbonCustomizeControlInfo.ParentGroup.Controls.Count); i++)
                        {
                            CDtRibbonCustomizeBaseInfo baseTabInfo = ribbonCustomizeControlInfo.ParentGroup.Controls[ribbonControlSelectedItemIndex + i];
                            if (!CDtRibbonEscapeData.Instance.EscapeControlIds.Contains(baseTabInfo.ID))
                            {
                                ribbonCustomizeControlInfo.ParentGroup.Controls.Move(ribbonControlSelectedItemIndex, (ribbonControlSelectedItemIndex + i));
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Down（移動）コマンドの実行判定メソッド
        /// </summary>
        /// <param name="parameter">パラメーター</param>
        /// <returns>実行判定</returns>
        private bool tabDownCanExecute(Object parameter)
        {
            // Mirrors tabUpCanExecute, except that a tab, group or control whose parent link is
            // null falls through to the final true instead of returning false.
            if (null == this.RibbonCustomizeInfoSelectedItem)
            {
                return false;
            }

            CDtRibbonCustomizeTabInfo ribbonCustomizeTabInfo = this.RibbonCustomizeInfoSelectedItem as CDtRibbonCustomizeTabInfo;
            CDtRibbonCustomizeGroupInfo ribbonCustomizeGroupInfo = this.RibbonCustomizeInfoSelectedItem as CDtRibbonCustomizeGroupInfo;
            CDtRibbonCustomizeControlInfo ribbonCustomizeControlInfo = this.RibbonCustomizeInfoSelectedItem as CDtRibbonCustomizeControlInfo;
            //エスケープ要素でありながら選択されているコントロールをDown（移動）しようとした時処理しない
            if ((null != ribbonCustomizeControlInfo) && false == ribbonCustomizeControlInfo.ParentGroup.IsCustomize)
            {
                return false;
            }

            if (null != ribbonCustomizeTabInfo)
            {
                if (null != ribbonCustomizeTabInfo.ParentRibbon)
                {
                    int ribbonControlSelectedItemIndex = ribbonCustomizeTabInfo.ParentRibbon.Tabs.IndexOf(ribbonCustomizeTabInfo);
                    int tabCount = ribbonCustomizeTabInfo.ParentRibbon.Tabs.Count;

                    for (int i = ribbonControlSelectedItemIndex + 1; i < tabCount; i++)
                    {
                        if (!(ribbonCustomizeTabInfo.ParentRibbon.Tabs[i] as CDtRibbonCustomizeTabInfo).IsContextual
                            && !(ribbonCustomizeTabInfo.ParentRibbon.Tabs[i] as CDtRibbonCustomizeTabInfo).IsModal)
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }
            else if (null != ribbonCustomizeGroupInfo)
            {
                if (null != ribbonCustomizeGroupInfo.ParentTab)
                {
                    int ribbonControlSelectedItemIndex = ribbonCustomizeGroupInfo.ParentTab.Groups.IndexOf(ribbonCustomizeGroupInfo);
                    int groupCount = ribbonCustomizeGroupInfo.ParentTab.Groups.Count;

                    for (int i = ribbonControlSelectedItemIndex + 1; i < groupCount; i++)
                    {
                        if (!CDtRibbonEscapeData.Instance.EscapeGroupIds.Contains(ribbonCustomizeGroupInfo.ParentTab.Groups[i].ID))
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }
            else if (null != ribbonCustomizeControlInfo)
            {
                if (null != ribbonCustomizeControlInfo.ParentGroup)
                {
                    int ribbonControlSelectedItemIndex = ribbonCustomizeControlInfo.ParentGroup.Controls.IndexOf(ribbonCustomizeControlInfo);
                    int controlCount = ribbonCustomizeControlInfo.ParentGroup.Controls.Count;

                    for (int i = ribbonControlSelectedItemIndex + 1; i < controlCount; i++)
                    {
                        if (!CDtRibbonEscapeData.Instance.EscapeControlIds.Contains(ribbonCustomizeControlInfo.ParentGroup.Controls[i].ID))
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// キャンセルコマンド
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                if (null == this._cancelCommand)
                {
                    this._cancelCommand = new CDtRelayCommand(
                        (Object parameter) => { this.cancelExecute(parameter); });
                }
                return this._cancelCommand;
            }
        }

        /// <summary>
        /// キャンセルコマンドの実行メソッド
        /// </summary>
        /// <param name="parameter">パラメーター</param>
        private void cancelExecute(Object parameter)
        {
            CDtDefines.Logger.LogFunctionStart(
                  MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                  "Argument1 = {0}",
                  parameter
              );
            try
            {
                // The parameter must be the dialog Window. Setting DialogResult makes its
                // ShowDialog return false; any other parameter leaves the dialog open.
                Window window = parameter as Window;
                if (window != null)
                {
                    window.DialogResult = false;
                    window.Close();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// OKコマンド
        /// </summary>
        public ICommand OKCommand
        {
            get
            {
                if (null == this._okCommand)
                {
                    this._okCommand = new CDtRelayCommand(
                        (Object parameter) => { this.okExecute(parameter); });
                }
                return this._okCommand;
            }
        }

        /// <summary>
        ///  OKコマンドの実行メソッド
        /// </summary>
        /// <param name="parameter">パラメーター</param>
        private void okExecute(Object parameter)
        {
            CDtDefines.Logger.LogFunctionStart(
                  MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                  "Argument1 = {0}",
                  parameter
              );
            try
            {
                // OK copies nothing: the edited tree stays in RibbonCustomizeRibbonInfo, and
                // ShowDialog returns true to the opener.
                Window window = parameter as Window;
                if (window != null)
                {
                    window.DialogResult = true;
                    window.Close();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// チェックボックスチェックコマンド
        /// </summary>
        public ICommand CheckBoxCheckedCommand
        {
            get
            {
                if (null == this._checkBoxCheckedCommand)
                {
                    this._checkBoxCheckedCommand = new CDtRelayCommand(
                        (Object parameter) => { this.checkBoxCheckedExecute(parameter); });
                }
                return this._checkBoxCheckedCommand;
            }
        }

        /// <summary>
        /// チェックボックスチェックコマンドの実行メソッド
        /// </summary>
        /// <param name="parameter">パラメーター</param>
        private void checkBoxCheckedExecute(Object parameter)
        {
            CDtDefines.Logger.LogFunctionStart(
                  MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                  "Argument1 = {0}",
                  parameter
              );
            try
            {
                // The parameter must be the ContentPresenter of a tree row. Content is read
                // without a check, so any other parameter throws. Only tab rows are handled.
                ContentPresenter contentPresenter = parameter as ContentPresenter;
                CDtRibbonCustomizeTabInfo ribbonCutomizeTabInfo = contentPresenter.Content as CDtRibbonCustomizeTabInfo;

                // IsVisible is read as the new check state. When the combo offers two or more
                // modes including the current one, and unchecking would leave no visible tab of
                // that mode, the tab is set visible again and MG_COM_0007 names the mode.
                if (null != ribbonCutomizeTabInfo)
                {
                    //チェックの外し判定 選択しているモードが存在している かつ  View表示モードが1以上ある かつ コンボボックスに存在している
                    if (!string.IsNullOrEmpty(this.m_currentSelectedModeKey) && 1 < this.ModeList.Count && this.ModeList.Contains(m_currentSelectedModeKey))
                    {
                        //チェック外し時元々選択していたモードのリボンが表示状態になっていない場合はチェックを戻す
                        if (ribbonCutomizeTabInfo.ParentRibbon
                            .Tabs.Cast<CDtRibbonCustomizeTabInfo>().Where(tabInfo => tabInfo.Mode.Equals(this.m_currentSelectedModeKey) && tabInfo.IsVisible).Count() <= 0)
                        {
                            ribbonCutomizeTabInfo.IsVisible = true;
                            CDtCommonUIMessageBoxBase.ShowMessageBox(null, this.m_messageCaptionID, "MG_COM_0007", this._modeKeyDictionary[this.m_currentSelectedModeKey], "MG_COM_0007");
                        }
                    }

                    //チェック判定（コンボボックスのないタブを選択したのちにチェックを外した時）
                    if (!string.IsNullOrEmpty(ribbonCutomizeTabInfo.Mode) && ribbonCutomizeTabInfo.ParentRibbon
                            .Tabs.Cast<CDtRibbonCustomizeTabInfo>().Where(eachRibbonCustomizeTabInfo => eachRibbonCustomizeTabInfo.IsVisible && this.m_startupMode.Contains(eachRibbonCustomizeTabInfo.Mode)).Count() <= 0)
                    {
                        // Separately, unchecking a tab that has a mode is undone with MG_COM_0006
                        // when no visible tab of any startup mode would remain. For example, with
                        // startup modes {A} and a single visible A tab, that tab cannot be
                        // unchecked.
                        ribbonCutomizeTabInfo.IsVisible = true;
                        CDtCommonUIMessageBoxBase.ShowMessageBox(null, this.m_messageCaptionID, "MG_COM_0006", "MG_COM_0006");
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 全初期化コマンド
        /// </summary>
        public ICommand AllResetCommand
        {
            get
            {
                if (null == this._allResetCommand)
                {
                    this._allResetCommand = new CDtRelayCommand(
                        (Object parameter) => { this.allResetExexute(parameter); });
                }
                return this._allResetCommand;
            }
        }

        /// <summary>
        /// 全初期化コマンドの実行メソッド
        /// </summary>
        /// <param name="parameter">パラメーター</param>
        private void allResetExexute(Object parameter)
        {
            //メッセージ確認ボックス作成
            if (DtMessageResult.Yes == CDtCommonUIMessageBoxBase.ShowMessageBox(null, this.m_messageCaptionID, "MG_COM_0008"))
            {
                //初期化イベント発火
                if (null != this.PrepareResetEvent)
                {
                    // Fires only after the user answers Yes to MG_COM_0008, and before the tree is
                    // replaced, so subscribers still see the old tree.
                    this.PrepareResetEvent(this, new EventArgs());
                }

                //呼び出し元が明示的に入力しているならば
                if (null != this.RibbonDefaultRibbonInfo)
                {
                    // IsMinimized is carried over from the current ribbon onto the fresh deep
                    // clone. Assigning the clone raises RibbonCustomizeRibbonInfo, so the tree
                    // rebinds.
                    bool isMinimized = this.RibbonCustomizeRibbonInfo.IsMinimized;
                    this.RibbonCustomizeRibbonInfo = this.RibbonDefaultRibbonInfo.DeepClone();
                    this.RibbonCustomizeRibbonInfo.IsMinimized = isMinimized;

                    // Reselects the tab that was active when the dialog opened. If the defaults
                    // lack it, null is passed and selecteItemAndExpand clears the control
                    // selections instead.
                    CDtRibbonCustomizeBaseInfo ribbonCustomizeTabInfo = this.RibbonCustomizeRibbonInfo.Tabs.Where(
                        ribbonTabCustomizeTabInfo => ribbonTabCustomizeTabInfo.ID.Equals(this.m_currentSelectedRibbonTabID)).FirstOrDefault();

                    this.selecteItemAndExpand(ribbonCustomizeTabInfo);
                }
            }
        }

        /// <summary>
        /// 選択項目の初期化コマンド
        /// </summary>
        public ICommand SelectedTabResetCommand
        {
            get
            {
                if (null == this._selectedTabResetCommand)
                {
                    this._selectedTabResetCommand = new CDtRelayCommand(
                        (Object parameter) => { this.selectedTabResetExecute(parameter); },
                        (Object parameter) => { return this.selectedTabResetCanExecute(parameter); });
                }
                return this._selectedTabResetCommand;
            }
        }

        /// <summary>
        /// 選択項目の初期化コマンドの実行メソッド
        /// </summary>
        /// <param name="parameter">パラメーター</param>
        private void selectedTabResetExecute(Object parameter)
        {
            // Works on the tab that owns the selected node; selectedTabResetCanExecute ensures
            // that tab is built-in. The event is raised even when no defaults exist.
            CDtRibbonCustomizeTabInfo selectTabInfo = getRibbonCustomizeTabInfo(this.RibbonCustomizeInfoSelectedItem);

            //初期化イベント発火
            if (null != this.PrepareResetEvent)
            {
                this.PrepareResetEvent(this, new EventArgs());
            }


            if (null != this.RibbonDefaultRibbonInfo)
            {
                CDtRibbonCustomizeRibbonInfo defalutRepRibbonInfo = this.RibbonDefaultRibbonInfo.DeepClone();

                //デフォルト設定のTabを走査して現在操作中のタブIDと同ID検出
                int targetIndex = -1;

                // Finds the tab with the same ID in a full clone of the defaults; the other cloned
                // tabs are discarded.
                for (int i = 0; i < defalutRepRibbonInfo.Tabs.Count; i++)
                {
                    if (string.Equals(defalutRepRibbonInfo.Tabs[i].ID, selectTabInfo.ID))
                    {
                        targetIndex = i;
                        break;
                    }
                }

                if (-1 != targetIndex)
                {
                    // Keeps the current expanded state, and reparents the clone onto the live
                    // ribbon so later moves and deletes find it through ParentRibbon.
                    defalutRepRibbonInfo.Tabs[targetIndex].IsExpanded = selectTabInfo.IsExpanded;

                    int selectIndex = this.RibbonCustomizeRibbonInfo.Tabs.IndexOf(selectTabInfo);
                    defalutRepRibbonInfo.Tabs[targetIndex].ParentRibbon = this.RibbonCustomizeRibbonInfo;
                    // Inserting before removing keeps the position. With the tab at index 3, the
                    // clone goes in at 3, the old tab shifts to 4 and is then removed by
                    // reference, leaving the clone at 3. If the ID is not in the defaults, nothing
                    // changes.
                    this.RibbonCustomizeRibbonInfo.Tabs.Insert(selectIndex, defalutRepRibbonInfo.Tabs[targetIndex]);
                    this.RibbonCustomizeRibbonInfo.Tabs.Remove(selectTabInfo);
                }
            }
        }

        /// <summary>
        /// 選択項目の初期化の実行可否メソッド
        /// </summary>
        /// <param name="parameter">パラメーター</param>
        /// <returns>実行可能判定</returns>
        private bool selectedTabResetCanExecute(Object parameter)
        {

            // Enabled only for nodes under a built-in tab. The null test must come first, because
            // the result of getRibbonCustomizeTabInfo is dereferenced.
            if (null == this.RibbonCustomizeInfoSelectedItem || getRibbonCustomizeTabInfo(this.RibbonCustomizeInfoSelectedItem).IsCustomize)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 名前変更コマンド
        /// </summary>
        public ICommand ChangeNameCommand
        {
            get
            {
                if (null == this._changeNameCommand)
                {
                    this._changeNameCommand = new CDtRelayCommand(
                        (Object parameter) => { this.changeNameExecute(parameter); },
                        (Object parameter) => { return this.changeNameCanExecute(parameter); });
                }
                return this._changeNameCommand;
            }
        }

        /// <summary>
        /// 名前変更コマンドの実行メソッド
        /// </summary>
        /// <param name="parameter">パラメーター</param>
        private void changeNameExecute(Object parameter)
        {
            // Opens the rename dialog over the Window passed as parameter, seeded with the current
            // label. On OK, IsLabelCustomize is set, so labelUpdate leaves a renamed group or
            // control label alone.
            Window window = parameter as Window;

            CDtRenameDialog renameDialog = new CDtRenameDialog(this.RibbonCustomizeInfoSelectedItem.Label);

            bool? dialogResult = renameDialog.ShowDialog(window);

            if (true == dialogResult)
            {
                this.RibbonCustomizeInfoSelectedItem.Label = renameDialog.RenameLabel;
                this.RibbonCustomizeInfoSelectedItem.IsLabelCustomize = true;
            }
        }

        /// <summary>
        /// 名前変更コマンドの実行可否メソッド
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        /// <returns>実行可能判定</returns>
        private bool changeNameCanExecute(Object parameter)
        {
            //リボンカスタマイズ情報がnullでない
            //かつリボンカスタマイズ情報がカスタマイズ可能である
            //かつリボンカスタマイズ情報がコントロールでない
            if (null == this.RibbonCustomizeInfoSelectedItem)
            {
                // Only customizable tabs and groups can be renamed; control nodes are excluded.
                return false;
            }
            else if (false == this.RibbonCustomizeInfoSelectedItem.IsCustomize)
            {
                return false;
            }
            else if (this.RibbonCustomizeInfoSelectedItem as CDtRibbonCustomizeControlInfo is CDtRibbonCustomizeControlInfo)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// モードリスト変更コマンド
        /// </summary>
        public ICommand ModeListSelectedItemChangeCommand
        {
            get
            {
                if (null == this._modeListSelectedItemChangeCommand)
                {
                    this._modeListSelectedItemChangeCommand = new CDtRelayCommand(
                        (Object parameter) => { this.modeListSelectedItemChangeExecute(parameter); });
                }
                return this._modeListSelectedItemChangeCommand;
            }
        }

        /// <summary>
        /// モードリスト変更コマンドの実行メソッド
        /// </summary>
        /// <param name="parameter">パラメーター</param>
        private void modeListSelectedItemChangeExecute(Object parameter)
        {
            CDtDefines.Logger.LogFunctionStart(
                  MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                  "Argument1 = {0}",
                  parameter
              );
            try
            {
                if (null != this.AllRibbonControlDataList)
                {
                    // Remembers the previous catalogue selection, so it survives a refilter when
                    // the entry is still allowed.
                    CDtRibbonControlData previousSelectControlData = this.RibbonControlDataListSelectedItem;
                    IEnumerable<CDtRibbonControlData> newRibbonControlDatalist = this.AllRibbonControlDataList.Where(
                        controlData =>
                        {
                            // An entry passes when it can be used in the selected mode or has no
                            // mode restriction, carries the Customize flag, and is not an escape
                            // control or group ID. For example, an entry limited to A with the
                            // flag passes for combo A but drops out for combo B.
                            if (controlData.CanUseModeList.Contains(this.ModeListSelectedItem) || 0 == controlData.CanUseModeList.Count)
                            {
                                // Flag test by bitwise AND: any overlap with the Customize bit
                                // passes.
                                if (0 != (DtCustomizeType.Customize & controlData.CustomizeType))
                                {
                                    return !CDtRibbonEscapeData.Instance.EscapeControlIds.Contains(controlData.ID) &&
                                          !CDtRibbonEscapeData.Instance.EscapeGroupIds.Contains(controlData.ID);
                                }
                            }
                            return false;
                        });

                    // The new collection replaces the old one. A selection that is no longer
                    // listed becomes null, which disables AddCommand.
                    this.setAllRibbonControlDataBindingList(new ObservableCollection<CDtRibbonControlData>(newRibbonControlDatalist));
                    if (this.AllRibbonControlDataBindingList.Contains(previousSelectControlData))
                    {
                        this.RibbonControlDataListSelectedItem = previousSelectControlData;
                    }
                    else
                    {
                        this.RibbonControlDataListSelectedItem = null;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// エクスポートコマンド
        /// </summary>
        public ICommand ExportCommand
        {
            get
            {
                if (null == this._exportCommand)
                {
                    this._exportCommand = new CDtRelayCommand(
                        (Object parameter) => { this.exportExexute(parameter); },
                        (Object parameter) => { return this.exportCanExecute(parameter); });
                }
                return this._exportCommand;
            }
        }

        /// <summary>
        /// 実行処理
        /// </summary>
        /// <param name="parameter">parameter</param>
        private void exportExexute(Object parameter)
        {
            CDtDefines.Logger.LogFunctionStart(
                  MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                  "Argument1 = {0}",
                  parameter
              );
            // Declared outside the try so the catch can use it as the message box owner. It stays
            // null when the parameter is not a Window.
            Window window = null;
            try
            {
                window = parameter as Window;

                // エクスポート項目選択ダイアログ
                List<CDtExportSelectItem> selectList = new List<CDtExportSelectItem>();

                // 内部も一応Escapeタブ以外を表示させているため、そこも考慮して除外
                foreach (CDtRibbonCustomizeTabInfo info in this.RibbonCustomizeRibbonInfo.Tabs)
                {
                    // Offers only ordinary tabs, each with its ID and current label.
                    if (!info.IsContextual && !info.IsModal)
                    {
                        CDtExportSelectItem item = new CDtExportSelectItem();
                        item.ID = info.ID;
                        item.Name = info.Label;
                        selectList.Add(item);
                    }
                }

                // エクスポート項目選択ダイアログ
                CDtExportSelectDialog selectDlg
                    = new CDtExportSelectDialog(window, Application.Current.FindResource("GL_CUC_0004_0001") as string, Application.Current.FindResource("GL_CUC_0004_0002") as string, selectList);
                // Proceeds only on an explicit true; closing the selection dialog any other way
                // ends the export.
                bool? dialogResult = selectDlg.ShowDialog();
                if (dialogResult.HasValue && dialogResult.Value)
                {
                    // エクスポートアプリケーション種別
                    string appKind = "BrowserRibbon";
                    string filename = Application.Current.FindResource("GL_CUC_0005_0002") as string;
                    // エディターの場合追加
                    if (Visibility.Visible == this.ModeVisibility)
                    {
                        appKind = "EditorRibbon";
                        filename = Application.Current.FindResource("GL_CUC_0005_0003") as string;
                    }

                    using (System.Windows.Forms.SaveFileDialog saveDlg = new System.Windows.Forms.SaveFileDialog())
                    {
                        // The save dialog starts in the user's documents folder
                        // (SpecialFolder.Personal). Its filter is a description and a single
                        // pattern separated by a bar.
                        saveDlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                        saveDlg.Title = Application.Current.FindResource("GL_CUC_0005_0001") as string;
                        saveDlg.FileName = filename;
                        saveDlg.Filter = string.Format(
                                System.Globalization.CultureInfo.CurrentCulture,
                                "{0} | {1}",
                                Application.Current.FindResource("GL_SIE_0004_0004") as string,
                                "*.iwdtsa");

                        if (saveDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            // Order matters. Initialize must succeed first, since WorkFolderPath
                            // is read from it afterwards. The tab XML and output bar files are
                            // written into that folder, and CreateExportFile is called last. A
                            // null or non-OK result at either step ends the export without a
                            // message.
                            using (CDtSettingExport settingExport = new CDtSettingExport())
                            {
                                CDtExportResult result = null;

                                // エクスポートファイル作成
                                result = settingExport.Initialize(
                                             saveDlg.FileName,
                                             appKind,
                                             window);
                                if (null == result || DtExportResultKinds.OK != result.Result)
                                {
                                    // Returning here still disposes the export object and runs the
                                    // finally logging.
                                    return;
                                }

                                // 選択Tabのエクスポート
                                exportRibbonInfoFile(selectDlg.SelectedItems, settingExport.WorkFolderPath);

                                // 検索条件履歴情報のエクスポート
                                exportOutputBarSetting(settingExport.WorkFolderPath);

                                // エクスポートファイル作成
                                result = settingExport.CreateExportFile();
                                if (null == result || DtExportResultKinds.OK != result.Result)
                                {
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from file writes, is logged. The import/export
                // message definitions are loaded, then MG_SIE_0016 is shown with "CUC01007" as its
                // argument.
                CDtDefines.Logger.LogErrorException(ex);

                CDtMessageBoxHelper.LoadXml("ms_elrovo_import_export_tool.xml", this.m_messageCaptionID);

                CDtMessageBoxHelper.ShowMessageBox(
                    window,
                    false,
                            "MG_SIE_0016",
                            new object[] { "CUC01007" });
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// エクスポート実行可否メソッド
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        /// <returns>実行可能判定</returns>
        private bool exportCanExecute(Object parameter)
        {
            // Export is enabled only when at least one tab is neither contextual nor modal.
            bool flg = false;

            // エスケープタブ以外無きゃダメ
            foreach (CDtRibbonCustomizeTabInfo info in this.RibbonCustomizeRibbonInfo.Tabs)
            {
                if (!info.IsContextual && !info.IsModal)
                {
                    flg = true;
                    break;
                }
            }

            return flg;
        }

        #endregion

        #region Model

        /// <summary>
        /// 表示モードのモードキーからモード名を取得する
        /// </summary>
        /// <param name="i_modeKey">モードキー</param>
        /// <returns>モード名</returns>
        internal string GetModeName(string i_modeKey)
        {
            //モードキーが未設定の場合は空文字
            if (string.IsNullOrEmpty(i_modeKey))
            {
                // Null or empty keys, and keys absent from the dictionary, give an empty string.
                // For example, with A mapped to a name, A returns that name and B returns "".
                return "";
            }

            string modeValue = "";

            try
            {
                modeValue = this._modeKeyDictionary[i_modeKey];
            }
            catch (KeyNotFoundException)
            {
                modeValue = "";
            }

            return modeValue;
        }

        /// <summary>
        /// 表示モードのモード名からモードキーを取得する
        /// </summary>
        /// <param name="i_modeName">モード名</param>
        /// <returns>モードキー</returns>
        internal string GetModeKey(string i_modeName)
        {
            //モード名がNullまたは空文字列の場合は空文字列を返却
            if (string.IsNullOrEmpty(i_modeName))
            {
                return "";
            }
            // Reverse lookup by display name, returning the first key whose value matches. With no
            // match, FirstOrDefault yields a default pair, so the result is null rather than "".
            return this._modeKeyDictionary.Where(eachMode => eachMode.Value.Equals(i_modeName)).FirstOrDefault().Key;
        }

        /// <summary>
        /// リボン情報のエクスポート
        /// </summary>
        /// <param name="i_selectedItems">選択されたタブ</param>
        /// <param name="i_workFolderPath">ワークフォルダ</param>
        private void exportRibbonInfoFile(IList<CDtExportSelectItem> i_selectedItems, string i_workFolderPath)
        {
            // Deep-clones the whole root only for its ribbon-level settings, then empties Tabs and
            // refills it with the live tab objects chosen in the dialog.
            CDtRibbonCustomizeRibbonInfo selectedRibbonInfo = RibbonCustomizeRibbonInfo.DeepClone();
            selectedRibbonInfo.Tabs.Clear();

            // Tabs keep the order of the live tree, not the order of the selection, because the
            // outer loop walks the ribbon.
            foreach (CDtRibbonCustomizeTabInfo info in this.RibbonCustomizeRibbonInfo.Tabs)
            {
                foreach (CDtExportSelectItem item in i_selectedItems)
                {
                    if (item.ID.Equals(info.ID))
                    {
                        selectedRibbonInfo.Tabs.Add(info);
                        break;
                    }
                }
            }

            // Writes the ribbon under a fixed file name inside the work folder.
            CDtRibbonCustomizeXmlDocument.SaveExportRibbonTabListXmlDocument(
                i_workFolderPath + System.IO.Path.DirectorySeparatorChar + "CustomizeTabList.xml", selectedRibbonInfo);
        }

        /// <summary>
        /// 検索アイコン＆マーク名称のエクスポート
        /// </summary>
        /// <param name="i_workFolderPath">ワークフォルダ</param>
        private static void exportOutputBarSetting(string i_workFolderPath)
        {
            //検索アイコン＆マーク名称はBrowserのみ使用
            string appDataPath = CIwAppEnvironment.GetLocalAppDataPath("Browser", LocaleType.Neutral);
            // Reads from the "Browser" local app-data folder whatever the export kind. Each of the
            // four files is copied only if it exists, with its own accepted version list.
            string userOutputBarListPath, workIconListPath, mailPdfSettingPath, customGlossaryPath;

            // Concatenating the separator and then combining gives the same path as nested
            // Path.Combine calls.
            userOutputBarListPath = Path.Combine(appDataPath + Path.DirectorySeparatorChar + "OutputBar", "UserOutputBarList.xml");
            workIconListPath = Path.Combine(appDataPath + Path.DirectorySeparatorChar + "OutputBar", "WorkIconList.xml");
            mailPdfSettingPath = Path.Combine(appDataPath + Path.DirectorySeparatorChar + "OutputBar", "MailPdfSetting.xml");
            customGlossaryPath = Path.Combine(appDataPath + Path.DirectorySeparatorChar + "OutputBar", "CustomGlossary.xml");

            if (File.Exists(userOutputBarListPath))
            {
                //最新版を指定しているので変換処理をしてない
                CDtCompatibleUtility.ExportOutputBarSetting(
                    userOutputBarListPath,
                    Path.Combine(i_workFolderPath, Path.GetFileName(userOutputBarListPath)),
                    CDtCompatibleUtility.UserOutputBarListXmlVersionList);
            }

            if (File.Exists(workIconListPath))
            {
                //最新版を指定しているので変換処理をしてない
                CDtCompatibleUtility.ExportOutputBarSetting(
                    workIconListPath,
                    Path.Combine(i_workFolderPath, Path.GetFileName(workIconListPath)),
                    new Collection<string> { "1.0" });
            }

            if (File.Exists(mailPdfSettingPath))
            {
                //最新版を指定しているので変換処理をしてない
                CDtCompatibleUtility.ExportOutputBarSetting(
                    mailPdfSettingPath,
                    Path.Combine(i_workFolderPath, Path.GetFileName(mailPdfSettingPath)),
                    CDtCompatibleUtility.MailPdfSettingXmlVersionList);
            }
            if (File.Exists(customGlossaryPath))
            {
                //最新版を指定しているので変換処理をしてない
                CDtCompatibleUtility.ExportOutputBarSetting(
                    customGlossaryPath,
                    Path.Combine(i_workFolderPath, Path.GetFileName(customGlossaryPath)),
                    new Collection<string> { "1.0" });
            }
        }
        #endregion

        #region Method

        /// <summary>
        /// リボンカスタマイズ情報クラスに格納されているリソースを更新
        /// </summary>
        /// <param name="i_ribbonTabCustomizeRibbonInfo">リボンタブカスタマイズ情報</param>
        private void labelUpdate(CDtRibbonCustomizeRibbonInfo i_ribbonTabCustomizeRibbonInfo)
        {
            // リボンタブヘッダー更新
            i_ribbonTabCustomizeRibbonInfo.Tabs.ToList().ForEach(
                tabInfo =>
                {
                    // Tab labels are refreshed from the header dictionary for matching IDs,
                    // including tabs the user renamed, since IsLabelCustomize is not checked for
                    // tabs.
                    if (m_ribbonTabHeaderDictionary.ContainsKey(tabInfo.ID))
                    {
                        tabInfo.Label = m_ribbonTabHeaderDictionary[tabInfo.ID];
                    }
                });

            // 利用できる要素一覧テーブル更新
            Dictionary<string, CDtRibbonControlData> availableRibbonControlDataDictionary = new Dictionary<string, CDtRibbonControlData>();
            // Builds an ID lookup over the full catalogue; Dictionary.Add throws if two entries
            // share an ID.
            AllRibbonControlDataList.Select(ribbonControlData => new { ID = ribbonControlData.ID, ribbonControlData = ribbonControlData }).ToList()
                .ForEach(ribbonControlDataDictionary => availableRibbonControlDataDictionary.Add(ribbonControlDataDictionary.ID, ribbonControlDataDictionary.ribbonControlData));

            // リボンカスタマイズグループ情報更新
            i_ribbonTabCustomizeRibbonInfo.Tabs.SelectMany(tabInfo => tabInfo.Groups, (tabInfo, groupInfo) => groupInfo).ToList()
                .ForEach(
                groupInfo =>
                {
                    // Groups the user has not renamed get the LabelKey of the catalogue entry with
                    // the same ID; groups with unknown IDs keep their label.
                    if (availableRibbonControlDataDictionary.ContainsKey(groupInfo.ID) && !groupInfo.IsLabelCustomize)
                    {
                        groupInfo.Label = availableRibbonControlDataDictionary[groupInfo.ID].LabelKey;
                    }
                });

            // リボンカスタマイズコントロール情報更新
            i_ribbonTabCustomizeRibbonInfo.Tabs.SelectMany(tabInfo => tabInfo.Groups, (tabInfo, groupInfo) => new { tabInfo = tabInfo, groupInfo = groupInfo }).SelectMany(a => a.groupInfo.Controls, (a, controlInfo) => controlInfo).ToList()
                .ForEach(
                controlInfo =>
                {
                    // Controls are reached by flattening every group of every tab, and follow the
                    // same rule as groups.
                    if (availableRibbonControlDataDictionary.ContainsKey(controlInfo.ID) && !controlInfo.IsLabelCustomize)
                    {
                        controlInfo.Label = availableRibbonControlDataDictionary[controlInfo.ID].LabelKey;
                    }
                });
        }

        /// <summary>
        /// デフォルトタブ情報を取得する
        /// </summary>
        /// <param name="i_modeKey">モードのキー</param>
        /// <param name="i_modeName">モードの表示名</param>
        /// <returns>デフォルトのタブ情報</returns>
        private static CDtRibbonCustomizeTabInfo getDefaultRibbonCustomizeTabInfo(string i_modeKey, string i_modeName)
        {
            //デフォルトTabInformationを作成し返す
            string newtTabLabel = string.Empty;

            // A fresh GUID ID means a new tab never clashes with existing or default IDs.
            // IsCustomize true makes it deletable and renamable, and IsLabelCustomize true
            // protects its label from labelUpdate.
            newtTabLabel = Application.Current.FindResource("GL_CUC_0001_0019") as string;

            CDtRibbonCustomizeTabInfo defaultTabInfo = new CDtRibbonCustomizeTabInfo
            {
                ID = Guid.NewGuid().ToString(),
                Label = newtTabLabel,
                IsLabelCustomize = true,
                Mode = i_modeKey,
                IsCustomize = true,
                IsVisible = true,
            };
            return defaultTabInfo;
        }

        /// <summary>
        /// デフォルトグループ情報を取得する
        /// </summary>
        /// <param name="i_modeKey">モードのキー</param>
        /// <returns>デフォルトのグループ情報</returns>
        private static CDtRibbonCustomizeGroupInfo getDefaultRibbonCustomizeGroupInfo(string i_modeKey)
        {
            // New groups follow the same pattern: a GUID ID, a resource label marked as
            // customized, the given mode, customizable and visible.
            CDtRibbonCustomizeGroupInfo defaultTabInfo = new CDtRibbonCustomizeGroupInfo
            {
                ID = Guid.NewGuid().ToString(),
                Label = Application.Current.FindResource("GL_CUC_0001_0018") as string,
                IsLabelCustomize = true,
                Mode = i_modeKey,
                IsCustomize = true,
                IsVisible = true
            };
            return defaultTabInfo;
        }

        /// <summary>
        /// カスタマイズ情報の所属しているタブ情報を返す
        /// カスタマイズ情報がコントロール情報になるまで親のタブを手繰る
        /// </summary>
        /// <param name="i_ribbonTabCustomizeInfo">リボンカスタマイズ情報</param>
        /// <returns>カスタマイズ情報の親Tab情報</returns>
        private static CDtRibbonCustomizeTabInfo getRibbonCustomizeTabInfo(CDtRibbonCustomizeBaseInfo i_ribbonTabCustomizeInfo)
        {
            // Walks up from a tab, group or control to its tab; a control needs a non-null
            // ParentGroup. Null input or any other node type gives null.
            if (null == i_ribbonTabCustomizeInfo)
            {
                return null;
            }

            CDtRibbonCustomizeTabInfo currentTab = i_ribbonTabCustomizeInfo as CDtRibbonCustomizeTabInfo;
            CDtRibbonCustomizeGroupInfo currentGroup = i_ribbonTabCustomizeInfo as CDtRibbonCustomizeGroupInfo;
            CDtRibbonCustomizeControlInfo currentControl = i_ribbonTabCustomizeInfo as CDtRibbonCustomizeControlInfo;

            if (null != currentTab as CDtRibbonCustomizeTabInfo)
            {
                return currentTab as CDtRibbonCustomizeTabInfo;
            }

            if (null != currentGroup)
            {
                return currentGroup.ParentTab;
            }

            if (null != currentControl)
            {
                return currentControl.ParentGroup.ParentTab;
            }

            return null;
        }

        /// <summary>
        /// カスタマイズ情報の所属しているグループ情報を返す
        /// カスタマイズ情報がコントロール情報になるまで親のグループを手繰る
        /// </summary>
        /// <param name="i_ribbonTabCustomizeInfo">リボンカスタマイズ情報</param>
        /// <returns>カスタマイズ情報の親Group情報</returns>
        private static CDtRibbonCustomizeGroupInfo getRibbonCustomizeGroupInfo(CDtRibbonCustomizeBaseInfo i_ribbonTabCustomizeInfo)
        {
            // Returns the node itself for a group and the parent group for a control. Tabs, null
            // input and other types give null, which is why addCanExecute handles a selected tab
            // separately.
            if (null == i_ribbonTabCustomizeInfo)
            {
                return null;
            }

            CDtRibbonCustomizeGroupInfo currentGroup = i_ribbonTabCustomizeInfo as CDtRibbonCustomizeGroupInfo;
            CDtRibbonCustomizeControlInfo currentControl = i_ribbonTabCustomizeInfo as CDtRibbonCustomizeControlInfo;

            if (null != currentGroup)
            {
                return currentGroup;
            }

            if (null != currentControl)
            {
                return currentControl.ParentGroup;
            }

            return null;
        }

        /// <summary>
        /// 新しく追加されたアイテムを選択状態にする
        /// </summary>
        /// <param name="i_baseInfo">カスタマイズ情報</param>
        private void selecteItemAndExpand(CDtRibbonCustomizeBaseInfo i_baseInfo)
        {
            // Marks the node selected and expands it and each ancestor up to the root, so the tree
            // view shows it. A group needs a ParentTab; a control needs a ParentGroup with a
            // ParentTab.
            if (null != i_baseInfo)
            {
                i_baseInfo.IsSelected = true;

                if (null != i_baseInfo)
                {
                    CDtRibbonCustomizeRibbonInfo ribbonInfo = null;
                    CDtRibbonCustomizeTabInfo tabInfo = i_baseInfo as CDtRibbonCustomizeTabInfo;
                    CDtRibbonCustomizeGroupInfo groupInfo = i_baseInfo as CDtRibbonCustomizeGroupInfo;
                    CDtRibbonCustomizeControlInfo controlInfo = i_baseInfo as CDtRibbonCustomizeControlInfo;

                    if (null != tabInfo)
                    {
                        ribbonInfo = tabInfo.ParentRibbon;
                    }
                    else if (null != groupInfo)
                    {
                        tabInfo = groupInfo.ParentTab;
                        ribbonInfo = tabInfo.ParentRibbon;
                    }
                    else if (null != controlInfo)
                    {
                        groupInfo = controlInfo.ParentGroup;
                        tabInfo = groupInfo.ParentTab;
                        ribbonInfo = tabInfo.ParentRibbon;
                    }

                    if (null != controlInfo)
                    {
                        controlInfo.IsExpanded = true;
                    }
                    if (null != groupInfo)
                    {
                        groupInfo.IsExpanded = true;
                    }
                    if (null != tabInfo)
                    {
                        tabInfo.IsExpanded = true;
                    }
                    if (null != ribbonInfo)
                    {
                        ribbonInfo.IsExpanded = true;
                    }
                }
            }
            else
            {
                //TreeViewの既存の一覧の選択状態を解除する
                foreach (CDtRibbonCustomizeTabInfo eachRibbonCustomizeTabInfo in this.RibbonCustomizeRibbonInfo.Tabs)
                {
                    // With null input, only control nodes are deselected; the IsSelected values of
                    // tabs and groups stay as they are.
                    foreach (CDtRibbonCustomizeGroupInfo eachRibbonCustomizeGroupInfo in eachRibbonCustomizeTabInfo.Groups)
                    {
                        foreach (CDtRibbonCustomizeControlInfo eachRibbonCustomizeControlInfo in eachRibbonCustomizeGroupInfo.Controls)
                        {
                            //全て未選択状態を維持
                            eachRibbonCustomizeControlInfo.IsSelected = false;
                        }
                    }
                }
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposeメソッド
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) empties the collections and drops references; finalization is then
            // suppressed.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 各フィールドのDispose処理
        /// </summary>
        /// <param name="disposing">Dispose判定</param>
        protected virtual void Dispose(bool disposing)
        {
            // The mode dictionary, the header dictionary and the startup list were stored by
            // reference in the constructor, so clearing them here also empties the caller's
            // instances. The edited root is only dereferenced, not cleared, and the default info
            // is kept.
            if (disposing)
            {
                // 選択中の表示モード
                this._modeListSelectedItem = null;

                // 選択リボン要素
                this._ribbonControlDataListSelectedItem = null;

                // 選択リボン要素カスタマイズ情報
                this._ribbonCustomizeInfoSelectedItem = null;

                // 利用可リボン要素リスト Binding用（OKを押したときにCommonのインスタンス）
                if (null != this._allRibbonControlDataBindingList)
                {
                    this._allRibbonControlDataBindingList.Clear();
                    this._allRibbonControlDataBindingList = null;
                }

                // 利用可リボン要素リストTreeVIew用
                if (null != this._allRibbonControlDataList)
                {
                    this._allRibbonControlDataList.Clear();
                    this._allRibbonControlDataList = null;
                }

                // 表示モード名一覧
                if (null != this._modeList)
                {
                    this._modeList.Clear();
                    this._modeList = null;
                }

                // 選択リボンタブ
                this.m_currentSelectedRibbonTabID = null;

                // 表示モードキーディクショナリ
                if (null != this._modeKeyDictionary)
                {
                    this._modeKeyDictionary.Clear();
                    this._modeKeyDictionary = null;
                }

                this._ribbonTabCustomizeRootInfo = null;

                if (null != this.m_ribbonTabHeaderDictionary)
                {
                    this.m_ribbonTabHeaderDictionary.Clear();
                    this.m_ribbonTabHeaderDictionary = null;
                }

                //起動時の表示モード
                if (null != this.m_startupMode)
                {
                    this.m_startupMode.Clear();
                    this.m_startupMode = null;
                }

            }
        }


        #endregion

        #region Object メンバ関数

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns>文字列表記</returns>
        public override string ToString()
        {
            // Prefixes "Base: " to the base implementation's text.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        #endregion Object メンバ関数
    }
}
