/*
 * WPF view model for a category search dialog: it builds one input view model per searchable
 * property of a category, exposes relay commands that the toolbar buttons bind to, and tracks
 * whether a search or a save is running so it can set the cursor and lock the inputs. The
 * constructor fills IndexItemViewModelList with extension items in category order, then basic
 * items in DISPLAY_ORDER_LIST order, and pre-fills them from ResetSearchCondition. SearchCondition
 * reads the current inputs back into a fresh condition. Search, save and sort then hand command
 * parameters to LogicViewModel.Execute. IsSearchExecuting and IsSearchConditionSaving together
 * drive IsIndexGridEnabled, which most can-execute checks return, while the Closing and Closed
 * handlers decide the dialog Result and cancel a running search.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using Selnevel.elroVo.Common.Data;
using System.Xml.Linq;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.View;
using Selnevel.elroVo.Browser.ViewModel.Common;
using System.Threading;
using System.Windows.Controls;
using Selnevel.elroVo.Browser.Dialog;
using System.Windows.Data;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// キャビネット検索ダイアログViewModel
    /// </summary>
    public sealed class CDtCategorySearchDialogViewModel : CDtCategorySearchDialogViewModelBase, IDtCategorySearchDialogViewModel
    {
        #region 非公開クラスメンバー
        /// <summary>
        /// 検索ダイアログタイトル
        /// </summary>
        private string m_dialogTitle = string.Empty;

        /// <summary>
        /// 検索開始時点の検索条件
        /// </summary>
        private CDtCategorySearchCondition m_beforeSearchedCondition = null;

        /// <summary>
        /// キャビネット検索ダイアログソートリスト
        /// </summary>
        private static string[] DISPLAY_ORDER_LIST =
        {
                            "Selnevel.elroVo.Created",
                            "Selnevel.elroVo.Modified",
                            "Selnevel.elroVo.CheckoutDateTime",
                            "Selnevel.elroVo.CurrentVersion",
                            "Selnevel.elroVo.FileSize",
                            "Selnevel.elroVo.FileExtension",
                        };
        #endregion

        #region プロパティ

        /// <summary>
        /// ダイアログオーナーの Window を取得、設定する。
        /// </summary>
        public Window OwnerWindow { get; set; }

        /// <summary>
        /// ダイアログのタイトルを取得、設定する。
        /// </summary>
        public string DialogTitle
        {
            get
            {
                return m_dialogTitle;
            }
            set
            {
                // Raises PropertyChanged only on a real change. The constructor writes
                // m_dialogTitle directly, so the initial title raises no notification.
                if (m_dialogTitle != value)
                {
                    m_dialogTitle = value;
                    NotifyPropertyChanged("DialogTitle");
                }
            }
        }

        /// <summary>
        /// ロジックViewModelを取得する。
        /// </summary>
        public CDtLogicViewModel LogicViewModel { get; private set; }

        /// <summary>
        /// キャビネットを取得する
        /// </summary>
        public CDtCategory Category { get; private set; }

        /// <summary>
        /// 検索 Status を取得、設定する。
        /// </summary>
        private bool m_isSearchExecuting = false;
        /// <summary>
        /// 検索 Status を取得、設定する。
        /// </summary>
        public bool IsSearchExecuting
        {
            get { return m_isSearchExecuting; }
            set
            {
                // Equal values are ignored, so setting the same state twice neither touches the
                // cursor nor raises notifications.
                if (m_isSearchExecuting != value)
                {
                    m_isSearchExecuting = value;
                    // AppStarting is shown while a search runs; clearing the flag restores
                    // DefaultCursor, the override cursor captured in the constructor. The cursor
                    // follows whichever of the two busy flags changed last.
                    if (m_isSearchExecuting)
                    {
                        WindowCursor = Cursors.AppStarting;
                    }
                    else
                    {
                        WindowCursor = DefaultCursor;
                    }
                    NotifyPropertyChanged("IsSearchExecuting");
                    // IsIndexGridEnabled has no field of its own and is computed from this flag,
                    // so bindings to it must be told here or they would keep a stale enabled
                    // state.
                    NotifyPropertyChanged("IsIndexGridEnabled");
                }
            }
        }

        /// <summary>
        /// 検索条件保存中Flag
        /// </summary>
        private bool m_isSearchConditionSaving = false;
        /// <summary>
        /// 検索条件保存中Flagを取得、設定する。
        /// </summary>
        public bool IsSearchConditionSaving
        {
            get { return m_isSearchConditionSaving; }
            set
            {
                if (m_isSearchConditionSaving != value)
                {
                    m_isSearchConditionSaving = value;
                    // Saving shows the Wait cursor, unlike the AppStarting cursor used for a
                    // search; clearing the flag returns to DefaultCursor.
                    if (m_isSearchConditionSaving)
                    {
                        WindowCursor = Cursors.Wait;
                    }
                    else
                    {
                        WindowCursor = DefaultCursor;
                    }
                    NotifyPropertyChanged("IsSearchConditionSaving");
                    // Notified for the same reason as in IsSearchExecuting: the grid's enabled
                    // state is derived from both flags.
                    NotifyPropertyChanged("IsIndexGridEnabled");
                }
            }
        }

        /// <summary>
        /// IndexGridを操作できるか取得、設定する。
        /// </summary>
        public bool IsIndexGridEnabled
        {
            get
            {
                // The grid and every command whose can-execute returns this value are locked while
                // either a search or a save is in progress; only search cancel stays usable then.
                if (IsSearchExecuting || IsSearchConditionSaving)
                {
                    return false;
                }

                return true;
            }
            set
            {
                // Writing this property writes IsSearchExecuting only, so writing true starts the
                // searching state (cursor and notifications), and reading it back then gives
                // false.
                IsSearchExecuting = value;
            }
        }

        /// <summary>
        /// ウィンドウ終了Flagを取得、設定する。
        /// </summary>
        public override bool IsWindowClose
        {
            get
            {
                // Forwards to the base. It is set to true by executeClosed and read by
                // executeClosing and IsSameResetSearchCondition to tell whether the window has
                // already finished closing.
                return base.IsWindowClose;
            }
            set
            {
                base.IsWindowClose = value;
            }
        }

        /// <summary>
        /// CancellationTokenSourceを取得する。
        /// </summary>
        private CancellationTokenSource m_cancelTokenSource = null;
        /// <summary>
        /// CancellationTokenSourceを取得する。
        /// </summary>
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                // Null until the first search; each executeSearch disposes the previous source and
                // replaces it, so callers must read this property again after a new search starts.
                return m_cancelTokenSource;
            }
        }


        /// <summary>
        /// ウインドウのカーソル状態を取得、設定する。
        /// </summary>
        private Cursor m_windowCursor;
        /// <summary>
        /// ウインドウのカーソル状態を取得、設定する。
        /// </summary>
        public Cursor WindowCursor
        {
            get { return m_windowCursor; }
            set
            {
                // Setting the same cursor again raises no notification.
                if (m_windowCursor != value)
                {
                    m_windowCursor = value;
                    NotifyPropertyChanged("WindowCursor");
                }
            }
        }

        /// <summary>
        /// ウインドウの初期カーソルを取得、設定する。
        /// </summary>
        public Cursor DefaultCursor { get; private set; }

        /// <summary>
        /// 検索対象項目リストを取得する。
        /// </summary>
        public IList<CDtCategoryIndexItemViewModelBase> IndexItemViewModelList { get; private set; }

        /// <summary>
        /// 検索対象拡張項目リストを取得する。
        /// </summary>
        public IList<CDtCategoryIndexItemViewModelBase> ExtensionIndexItemViewModelList
        {
            get
            {
                // Builds a new list on every read, so changes to the returned list never reach the
                // dialog. Items keep the order of IndexItemViewModelList, and items whose
                // ItemProperty is null are skipped.
                IList<CDtCategoryIndexItemViewModelBase> extensionIndexItemViewModelList = new List<CDtCategoryIndexItemViewModelBase>();
                foreach (CDtCategoryIndexItemViewModelBase indexItemViewModel in IndexItemViewModelList)
                {
                    if (indexItemViewModel.ItemProperty != null)
                    {
                        if (indexItemViewModel.ItemProperty.ItemProprtyTypeELROVO.Equals(DtItemProprtyType.EXTENSION_ITEM_PROPERTY))
                        {
                            extensionIndexItemViewModelList.Add(indexItemViewModel);
                        }
                    }
                }
                return extensionIndexItemViewModelList;
            }
        }

        /// <summary>
        /// 検索対象基本項目リストを取得する。
        /// </summary>
        public IList<CDtCategoryIndexItemViewModelBase> BasicIndexItemViewModelList
        {
            get
            {
                // Same filtering as ExtensionIndexItemViewModelList but for basic properties; the
                // result follows DISPLAY_ORDER_LIST because the constructor adds basic items in
                // that order.
                IList<CDtCategoryIndexItemViewModelBase> basicIndexItemViewModelList = new List<CDtCategoryIndexItemViewModelBase>();
                foreach (CDtCategoryIndexItemViewModelBase indexItemViewModel in IndexItemViewModelList)
                {
                    if (indexItemViewModel.ItemProperty != null)
                    {
                        if (indexItemViewModel.ItemProperty.ItemProprtyTypeELROVO.Equals(DtItemProprtyType.BASIC_ITEM_PROPERTY))
                        {
                            basicIndexItemViewModelList.Add(indexItemViewModel);
                        }
                    }
                }
                return basicIndexItemViewModelList;
            }
        }

        /// <summary>
        /// 検索条件を取得、設定する
        /// </summary>
        [CLSCompliant(false)]        
        public CDtCategorySearchCondition SearchCondition
        {
            get
            {
                // Rebuilt from the inputs on every read. An item whose GetSearchKeywordItem
                // returns null adds nothing, so with three items of which only one is filled the
                // condition holds one property, and with no input it holds none.
                CDtCategorySearchCondition searchCondition = new CDtCategorySearchCondition();
                foreach (CDtCategoryIndexItemViewModelBase indexItemViewModel in IndexItemViewModelList)
                {
                    CDtItemProperty categoryProperty = indexItemViewModel.GetSearchKeywordItem();
                    if (categoryProperty != null)
                    {
                        searchCondition.Add(categoryProperty);
                    }
                }
                return searchCondition;
            }
            // Assignments are ignored, so the condition can only be changed through the item view
            // models.
            set
            {
                // ここでは設定しない
            }
        }

        /// <summary>
        /// 検索条件リセット用条件を取得、設定する
        /// </summary>
        [CLSCompliant(false)]
        public CDtCategorySearchCondition ResetSearchCondition { get; private set; }

        /// <summary>
        /// 直前検索条件とリセット用条件が一致しているかを確認する
        /// </summary>
        public bool IsSameResetSearchCondition
        {
            get
            {
                // m_beforeSearchedCondition is only assigned in the constructor, so when idle and
                // open this compares the condition given at construction; while searching or after
                // Closed, the live inputs are compared instead.
                CDtCategorySearchCondition searchCondition = null;
                if (!IsSearchExecuting && !IsWindowClose)
                {
                    // 以下を満たせばm_beforeSearchedConditionを使用する
                    //  1. 検索実行中でない
                    //  2. ウインドウのクローズが行われていない
                    searchCondition = m_beforeSearchedCondition;
                }
                else
                {
                    // 直前の検索条件が判別できないのでSearchCondition
                    searchCondition = SearchCondition;
                }

                // A missing condition or property list on either side never counts as equal, even
                // if both sides are empty.
                if (searchCondition == null || searchCondition.SearchItemPropertyList == null)
                {
                    return false;
                }

                if (ResetSearchCondition == null || ResetSearchCondition.SearchItemPropertyList == null)
                {
                    return false;
                }

                // SearchConditionとResetSearchConditionのSearchItemPropertyの数が違うときはfalse
                if (searchCondition.SearchItemPropertyList.Count != ResetSearchCondition.SearchItemPropertyList.Count)
                {
                    return false;
                }

                foreach (CDtItemProperty searchItem in searchCondition.SearchItemPropertyList)
                {
                    // Matching uses the string == operator, which is ordinal and case-sensitive,
                    // unlike setIndexItemViewModeValue. SingleOrDefault throws
                    // InvalidOperationException if the reset condition holds two properties with
                    // the same Item.
                    CDtItemProperty resetConditionSearchItem = ResetSearchCondition.SearchItemPropertyList.SingleOrDefault(x => x.Item == searchItem.Item);
                    if (resetConditionSearchItem == null)
                    {
                        return false;
                    }

                    // searchConditionとresetConditionの値が等しくなかったらfalse
                    if (!searchItem.Value.Equals(resetConditionSearchItem.Value))
                    {
                        return false;
                    }
                }
                // Reached only when every current property has a reset property with the same Item
                // and an equal Value.
                return true;
            }
        }

        #region コマンド

        /// <summary>
        /// [Escape] キー押下時に発生するイベントハンドラ (Window 用) を取得する。
        /// </summary>
        public ICommand EscapeKeyCommand
        {
            get
            {
                // Created on first read and cached, so the binding always gets the same command
                // instance; the same pattern is used by every command property below.
                if (this.m_escapeKeyCommand == null)
                {
                    this.m_escapeKeyCommand = new CDtRelayCommand(executEscapeKey);
                }

                return m_escapeKeyCommand;
            }
        }
        /// <summary>
        /// [Escape] キー押下時に発生するイベントハンドラ (Window 用)
        /// </summary>
        private ICommand m_escapeKeyCommand = null;

        /// <summary>
        /// [Escape] キー押下時に実行するコマンドhandlerメソッド。
        /// </summary>
        /// <param name="i_param">Command パラメータ</param>
        private void executEscapeKey(object i_param)
        {
            // Closing the owner raises the window's Closing event, so executeClosing still decides
            // whether the close may proceed and which Result is set.
            if (OwnerWindow != null)
            {
                OwnerWindow.Close();
            }
        }

        /// <summary>
        /// ContentRendered発生時に発生するイベントハンドラ (Window 用) を取得する。
        /// </summary>
        public ICommand ContentRenderedCommand
        {
            get
            {
                if (this.m_contentRenderedCommand == null)
                {
                    m_contentRenderedCommand = new CDtRelayCommand(executeContentRendered);
                }

                return m_contentRenderedCommand;
            }
        }
        /// <summary>
        /// ContentRendered発生時に発生するイベントハンドラ (Window 用) を取得する。
        /// </summary>
        private ICommand m_contentRenderedCommand = null;

        /// <summary>
        /// ContentRendered発生時に実行するコマンドhandlerメソッド。
        /// </summary>
        /// <param name="i_param">Command パラメータ</param>
        private void executeContentRendered(object i_param)
        {
            // With no extension items, focus moves from the main grid to its next focusable
            // element. This only happens when the owner is a CDtCategorySearchDialog.
            if (ExtensionIndexItemViewModelList.Count == 0)
            {
                CDtCategorySearchDialog dialog = OwnerWindow as CDtCategorySearchDialog;
                if (dialog != null)
                {
                    dialog.m_mainGrid.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
            else
            {
                // IndexItemViewModelList [0] はExtensionIndexItemViewModelList[0] (0パターンは考慮しなくても良い)
                CDtCategoryIndexItemViewModelBase firstItem = ExtensionIndexItemViewModelList[0];
                if (firstItem != null)
                {
                    // Date pickers are focused through their inner text box so typing goes
                    // straight into the date text; other controls take focus themselves.
                    CDtEditableDateTimePicker diteControl = firstItem.SearchWordInputControl as CDtEditableDateTimePicker;
                    if (diteControl != null)
                    {
                        diteControl.DateTimeTextBox.Focus();
                    }
                    else
                    {
                        firstItem.SearchWordInputControl.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Closingイベントメソッド
        /// </summary>
        private ICommand m_closingCommand = null;
        /// <summary>
        /// Closingイベントメソッドを取得する
        /// </summary>
        public ICommand ClosingCommand
        {
            get
            {
                if (this.m_closingCommand == null)
                {
                    m_closingCommand = new CDtRelayCommand(executeClosing);
                }

                return m_closingCommand;
            }
        }

        /// <summary>
        /// Closingイベントメソッド発生時に実行するコマンドHandlerメソッド
        /// </summary>
        /// <param name="i_param">パラメータ</param>
        private void executeClosing(object i_param)
        {
            // The window's Closing trigger (MVVM toolkit) hands the CancelEventArgs wrapped in
            // CDtTriggerActionCommandArgs. Only a CancelEventArgs lets this handler veto the close or
            // set Result. Any other parameter leaves the close untouched.
            CancelEventArgs closingEvent = Selnevel.elroVo.Browser.ViewModel.UI.CDtUIViewModelUtility.GetEventArgs<CancelEventArgs>(i_param);
            if (closingEvent == null)
            {
                return;
            }

            // A close during a search first requests cancellation and then restores the inputs to
            // ResetSearchCondition, so the dialog is left in its reset state.
            if (IsSearchExecuting)
            {
                // [×]ボタンから閉じる際に検索中だった場合キャンセルしてからCloseする
                executeSearchCancel(null);
                // Resetting here refills every input from ResetSearchCondition, or clears them all
                // when it is null.
                executeSearchConditionReset(null);
            }
            else if (IsSearchConditionSaving)
            {
                // 検索条件保存中だったら閉じさせない
                closingEvent.Cancel = true;
            }

            // 検索実行が正常終了した場合は設定済となっているのでスキップ
            if (!closingEvent.Cancel && !IsWindowClose)
            {
                // Only a CDtDialogBase owner carries a Result. The Cancel result is skipped when
                // the close was vetoed or IsWindowClose is already true, so a Result set before
                // the close is kept.
                CDtDialogBase dialog = OwnerWindow as CDtDialogBase;
                if (dialog != null)
                {
                    dialog.Result = DtBrowserDialogResult.Cancel;
                }
            }
        }

        /// <summary>
        /// Closedイベントメソッド
        /// </summary>
        private ICommand m_closedCommand = null;
        /// <summary>
        /// Closedイベントメソッドを取得する
        /// </summary>
        public ICommand ClosedCommand
        {
            get
            {
                if (this.m_closedCommand == null)
                {
                    m_closedCommand = new CDtRelayCommand(executeClosed);
                }

                return m_closedCommand;
            }
        }

        /// <summary>
        /// Closedイベントメソッド発生時に実行するコマンドHandlerメソッド
        /// </summary>
        /// <param name="i_param">パラメータ</param>
        private void executeClosed(object i_param)
        {
            // From here on IsSameResetSearchCondition compares the live inputs instead of the
            // condition given at construction.
            IsWindowClose = true;
        }

        /// <summary>
        /// 検索実行ボタンのCommand
        /// </summary>
        private ICommand m_searchCommand = null;
        /// <summary>
        /// 検索実行ボタンのCommandを取得する。
        /// </summary>
        public ICommand SearchCommand
        {
            get
            {
                if (m_searchCommand == null)
                {
                    m_searchCommand = new CDtRelayCommand(executeSearch, canExecuteSearch);
                }
                return m_searchCommand;
            }
        }

        /// <summary>
        /// 検索実行処理。
        /// </summary>
        private void executeSearch(object i_param)
        {
            // The flag is set first, so the wait cursor appears and every command gated by
            // IsIndexGridEnabled, including search itself, reports it cannot execute while the
            // search runs.
            IsSearchExecuting = true;
            if (m_cancelTokenSource != null)
            {
                // Disposing the previous source before replacing it means any holder of the old
                // token is working with a disposed source from here on.
                m_cancelTokenSource.Dispose();
            }
            // The new source is exposed through CancellationTokenSource, and executeSearchCancel
            // cancels whichever source is current.
            m_cancelTokenSource = new CancellationTokenSource();

            // 選択中のノードに対して検索を実行する
            CDtTreeItemViewModel node = LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
            CDtCommandParameter<CDtTreeItemViewModel> param =
                new CDtCommandParameter<CDtTreeItemViewModel>(DtCommandId.CategorySearchBrowse,
                                                              LogicViewModel.Agent.Browser.Type,
                                                              false,
                                                              node);
            // The search itself runs through the logic view model under the CategorySearchBrowse
            // command id.
            LogicViewModel.Execute(param);
        }

        /// <summary>
        /// 検索実行処理可否判定。
        /// </summary>
        /// <param name="i_param">パラメータ</param>
        /// <returns>実行可否</returns>
        private bool canExecuteSearch(object i_param)
        {
            // Returns IsIndexGridEnabled, so a search cannot start while another is running or
            // while a save is in progress.
            return IsIndexGridEnabled;
        }

        /// <summary>
        /// Serch Cancel実行コマンド
        /// </summary>
        private ICommand m_searchCancelCommand = null;
        /// <summary>
        /// Serch Cancel実行コマンドを返却する
        /// </summary>
        public ICommand SearchCancelCommand
        {
            get
            {
                if (m_searchCancelCommand == null)
                {
                    m_searchCancelCommand = new CDtRelayCommand(executeSearchCancel, canExecuteSearchCancel);
                }
                return m_searchCancelCommand;
            }
        }

        /// <summary>
        /// Serch Cancel実行時に実行するハンドラメソッド
        /// </summary>
        /// <param name="i_param">パラメータ</param>
        private void executeSearchCancel(object i_param)
        {
            // Cancellation is requested at most once per source; with no source yet, or when
            // cancellation was already requested, nothing happens.
            if (m_cancelTokenSource != null && !m_cancelTokenSource.IsCancellationRequested)
            {
                try
                {
                    // Cancel runs the callbacks registered on the token, and any of them may
                    // throw.
                    m_cancelTokenSource.Cancel();
                }
                catch (Exception e)
                {
                    // Exceptions are logged and swallowed so that a failing cancel does not stop
                    // executeClosing from continuing with the close.
                    CDtDefines.Logger.LogErrorException(e);
                }
            }
        }

        /// <summary>
        /// Serch Cancel実行可否判定
        /// </summary>
        private bool canExecuteSearchCancel(object i_param)
        {
            // Cancel is offered only while a search is running, which makes it the one command
            // that is not gated by IsIndexGridEnabled.
            return IsSearchExecuting;
        }

        /// <summary>
        /// 検索条件クリアボタンのCommand
        /// </summary>
        private ICommand m_searchConditionResetCommand = null;
        /// <summary>
        /// 検索条件リセットボタンのCommandを取得する。
        /// </summary>
        public ICommand SearchConditionResetCommand
        {
            get
            {
                if (m_searchConditionResetCommand == null)
                {
                    m_searchConditionResetCommand = new CDtRelayCommand(executeSearchConditionReset, canExecuteSearchConditionReset);
                }
                return m_searchConditionResetCommand;
            }
        }

        /// <summary>
        /// 検索条件クリア。
        /// </summary>
        /// <param name="i_param">パラメータ</param>
        private void executeSearchConditionReset(object i_param)
        {
            // Every input is cleared and then refilled from ResetSearchCondition; with a null
            // condition all inputs end up empty.
            setIndexItemViewModeValue(ResetSearchCondition);
        }

        /// <summary>
        /// 検索条件クリア実行可否判定。
        /// </summary>
        /// <param name="i_param">パラメータ</param>
        /// <returns>実行可否</returns>
        private bool canExecuteSearchConditionReset(object i_param)
        {
            return IsIndexGridEnabled;
        }

        /// <summary>
        /// 直前条件復元ボタンのCommand
        /// </summary>
        private ICommand m_lastSearchConditionChangeCommand = null;
        /// <summary>
        /// 直前条件復元ボタンのCommandを取得する。
        /// </summary>
        public ICommand LastSearchConditionChangeCommand
        {
            get
            {
                if (m_lastSearchConditionChangeCommand == null)
                {
                    m_lastSearchConditionChangeCommand = new CDtRelayCommand(executeLastSearchConditionChangeCommand, canExecuteLastSearchConditionChangeCommand);
                }
                return m_lastSearchConditionChangeCommand;
            }
        }

        /// <summary>
        /// 直前条件復元
        /// </summary>
        /// <param name="i_param">パラメータ</param>
        private void executeLastSearchConditionChangeCommand(object i_param)
        {
            // Same clear-and-fill as the reset command, but the source is the category's
            // LastSearchCondition; when that is null, all inputs are cleared.
            setIndexItemViewModeValue(Category.LastSearchCondition);
        }

        /// <summary>
        /// 直前条件復元実行可否判定
        /// </summary>
        /// <param name="i_param">パラメータ</param>
        /// <returns>実行可否</returns>
        private bool canExecuteLastSearchConditionChangeCommand(object i_param)
        {
            return IsIndexGridEnabled;
        }

        /// <summary>
        /// [検索条件クリア(キーボードドロップダウン)]に対するCommandを取得する。
        /// </summary>
        private ICommand m_searchConditionClearCommand = null;
        /// <summary>
        /// [検索条件クリア(キーボードドロップダウン)]に対するCommandを取得する。
        /// </summary>
        public ICommand SearchConditionClearCommand
        {
            get
            {
                if (this.m_searchConditionClearCommand == null)
                {
                    m_searchConditionClearCommand = new CDtRelayCommand(executeSearchConditionClear, canExecuteSearchConditionClear);
                }

                return m_searchConditionClearCommand;
            }
        }

        /// <summary>
        /// [検索条件クリア(キーボードドロップダウン)]を実行するHandler
        /// </summary>
        /// <param name="i_param">Command パラメータ</param>
        private void executeSearchConditionClear(object i_param)
        {
            // Unlike the reset command, this empties every input and ignores any reset condition.
            foreach (CDtCategoryIndexItemViewModelBase item in IndexItemViewModelList)
            {
                item.clearValue();
            }
        }

        /// <summary>
        /// [検索条件クリア(キーボードドロップダウン)]を実行することが出来るか判断するメソッド
        /// </summary>
        /// <param name="i_param">Command パラメータ</param>
        /// <returns>true:実行可能 | false:実行不可能</returns>
        private bool canExecuteSearchConditionClear(object i_param)
        {
            return IsIndexGridEnabled;
        }

        /// <summary>
        /// [挿入(キーボードドロップダウン)]に対するCommandを取得する。
        /// </summary>
        private ICommand m_insertOperationCommand = null;
        /// <summary>
        /// [挿入(キーボードドロップダウン)]に対するCommandを取得する。
        /// </summary>
        public ICommand InsertOperationCommand
        {
            get
            {
                if (this.m_insertOperationCommand == null)
                {
                    m_insertOperationCommand = new CDtRelayCommand(executeInsertOperation, canExecuteInsertOperation);
                }

                return m_insertOperationCommand;
            }
        }

        /// <summary>
        /// [挿入(キーボードドロップダウン)]を実行するHandler
        /// </summary>
        /// <param name="i_param">Command パラメータ</param>
        private void executeInsertOperation(object i_param)
        {
            // The parameter is the operator text to insert; any parameter that is not a string
            // does nothing.
            string insertStr = i_param as string;

            if (insertStr == null)
            {
                return;
            }

            foreach (CDtCategoryIndexItemViewModelBase item in IndexItemViewModelList)
            {
                // Only the item holding keyboard focus whose Value is a string receives the text,
                // and only if it exposes a text box.
                if (item.IsKeyboardFocusWithin && item.Value.GetType().Equals(typeof(string)))
                {
                    TextBox textBox = item.SearchWordInputTextBox;
                    if (textBox != null)
                    {
                        // The insert point is CaretIndex plus the selected length, so selected
                        // text is kept rather than replaced. Example: "abc" with caret 1 and no
                        // selection, inserting "OR", gives "aORbc" with the caret at 3.
                        int insertPoint = textBox.CaretIndex + textBox.SelectedText.Length;
                        string value = item.Value;
                        int insertStart = insertPoint + insertStr.Length;
                        string inserted = value.Insert(insertPoint, insertStr);
                        // Value is written before the caret is moved, so the caret is placed in
                        // the updated text.
                        item.Value = inserted;
                        textBox.CaretIndex = insertStart;

                        // Only when the control's exact type is CDtEditableComboBox, not a
                        // subclass, is its own caret set as well.
                        if (item.SearchWordInputControl.GetType().Equals(typeof(CDtEditableComboBox)))
                        {
                            (item.SearchWordInputControl as CDtEditableComboBox).SetCaretIndex(insertStart);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// [挿入(キーボードドロップダウン)]を実行することが出来るか判断するメソッド
        /// </summary>
        /// <param name="i_param">Command パラメータ</param>
        /// <returns>true:実行可能 | false:実行不可能</returns>
        private bool canExecuteInsertOperation(object i_param)
        {
            return IsIndexGridEnabled;
        }

        /// <summary>
        /// [数値比較検索(設定)]に対するCommandを取得する。
        /// </summary>
        private ICommand m_searchOptionCommand = null;
        /// <summary>
        /// [数値比較検索(設定)]に対するCommandを取得する。
        /// </summary>
        public ICommand SearchOptionCommand
        {
            get
            {
                if (this.m_searchOptionCommand == null)
                {
                    m_searchOptionCommand = new CDtRelayCommand(executeSearchOption, canExecuteSearchOption);
                }

                return m_searchOptionCommand;
            }
        }

        /// <summary>
        /// [数値比較検索(設定)]を実行するHandler
        /// </summary>
        /// <param name="i_param">Command パラメータ</param>
        private void executeSearchOption(object i_param)
        {
            CDtCategorySearchDetailDialogViewModel searchDetailDialogViewModel = null;
            CDtCategorySearchDetailDialog dialog = null;
            try
            {
                // The context menu style is passed on to the detail dialog view model.
                var menuStyle = LogicViewModel.Agent.TryFindResource("MenuStyle_ContextMenu") as Style;

                // 検索条件編集用のモデル
                // キャンセルされた場合はそのまま破棄
                // OKされた場合は基本検索項目に結果を反映させる
                IList<CDtCategoryIndexItemViewModelBase> basicIndexItemViewModelListCopy = new List<CDtCategoryIndexItemViewModelBase>();
                foreach (CDtCategoryIndexItemViewModelBase indexItemViewModel in BasicIndexItemViewModelList)
                {
                    // The detail dialog edits clones, so a cancelled dialog leaves the basic
                    // inputs untouched.
                    basicIndexItemViewModelListCopy.Add(indexItemViewModel.Clone() as CDtCategoryIndexItemViewModelBase);
                }
                // The valid operations given to the constructor are passed on to the detail dialog
                // view model.
                searchDetailDialogViewModel = new CDtCategorySearchDetailDialogViewModel(basicIndexItemViewModelListCopy, menuStyle, ValidOperations);

                dialog = new CDtCategorySearchDetailDialog(new CDtDialogData(OwnerWindow, null, null, new object[] { searchDetailDialogViewModel }));
                dialog.ShowDialog();
                // Only an OK result copies the edited values back; every other result discards the
                // clones.
                if (dialog.Result.Equals(DtBrowserDialogResult.OK))
                {
                    // SearchConditionを反映する
                    // ================================================
                    updateBasicIndexItemViewModeValue(basicIndexItemViewModelListCopy);
                    // ================================================
                }
            }
            finally
            {
                // The finally block disposes the dialog and its view model even when ShowDialog
                // throws.
                if (dialog != null)
                {
                    dialog.Dispose();
                    dialog = null;
                }

                if (searchDetailDialogViewModel != null)
                {
                    searchDetailDialogViewModel.Dispose();
                    searchDetailDialogViewModel = null;
                }
            }
        }

        /// <summary>
        /// [数値比較検索(設定)]を実行することが出来るか判断するメソッド
        /// </summary>
        /// <param name="i_param">Command パラメータ</param>
        /// <returns>true:実行可能 | false:実行不可能</returns>
        private bool canExecuteSearchOption(object i_param)
        {
            return IsIndexGridEnabled;
        }

        /// <summary>
        /// 検索条件保存ボタンのCommand
        /// </summary>
        private ICommand m_searchConditionSaveCommand = null;
        /// <summary>
        /// 検索条件保存ボタンのCommandを取得する。
        /// </summary>
        public ICommand SearchConditionSaveCommand
        {
            get
            {
                if (this.m_searchConditionSaveCommand == null)
                {
                    m_searchConditionSaveCommand = new CDtRelayCommand(executeSearchConditionSave, canExecuteSearchConditionSave);
                }

                return m_searchConditionSaveCommand;
            }
        }

        /// <summary>
        /// Captures the current inputs as a search item under the category's address and names it
        /// from the first filled input; the item and this view model go to the logic view model
        /// under StoreCategorySearchItem.
        /// </summary>
        private void executeSearchConditionSave(object i_param)
        {
            // 検索条件アイテムを作成
            CDtCategorySearchItem searchCondition = new CDtCategorySearchItem(Category.Address);

            // 検索条件属性をアイテムにセット
            foreach (CDtItemProperty itemProp in SearchCondition.SearchItemPropertyList)
            {
                // SearchCondition is rebuilt from the inputs when the loop starts; empty inputs
                // contribute nothing.
                searchCondition.SetSearchItemProperty(itemProp);
            }

            // 検索条件項目名を設定
            searchCondition.Name = getSearchConditionName();

            // 検索条件保存を実行
            object[] param = new object[] { searchCondition, this };
            CDtCommandParameter<object[]> cmdParam =
                new CDtCommandParameter<object[]>(DtCommandId.StoreCategorySearchItem, param);
            // The call receives this view model along with the search item.
            LogicViewModel.Execute(cmdParam);
        }

        /// <summary>
        /// [検索条件保存]を実行することが出来るか判断するメソッド
        /// </summary>
        /// <param name="i_param">Command パラメータ</param>
        /// <returns>true:実行可能 | false:実行不可能</returns>
        private bool canExecuteSearchConditionSave(object i_param)
        {
            // ゴミ箱編は処理を行わない
            if (!DtBrowserType.MainBrowser.Equals(LogicViewModel.Agent.Browser.Type))
            {
                // Any browser type other than MainBrowser is refused.
                return false;
            }

            // For MainBrowser the save follows the grid state, so it is refused during a search or
            // another save.
            return IsIndexGridEnabled;
        }

        /// <summary>
        /// 検索条件ソート設定ボタンのCommand
        /// </summary>
        private ICommand m_searchConditionSortCommand = null;

        /// <summary>
        /// 検索条件ソート設定ボタンのCommandを取得する。
        /// </summary>
        public ICommand SearchConditionSortCommand
        {
            get
            {
                if (this.m_searchConditionSortCommand == null)
                {
                    m_searchConditionSortCommand = new CDtRelayCommand(executeSearchConditionSort, canExecuteSearchConditionSort);
                }
                return m_searchConditionSortCommand;
            }
        }

        /// <summary>
        /// 検索条件ソート設定の実行
        /// </summary>
        /// <param name="i_param">パラメータ</param>
        private void executeSearchConditionSort(object i_param)
        {
            // Sorting works on the siblings of the focused navigation item, so without a focused
            // item or a parent with children nothing happens.
            CDtTreeItemViewModel itemViewModel = CDtCabinetGetListCommon.GetNavigationFocusedItem(LogicViewModel.Agent);
            if (itemViewModel == null)
            {
                return;
            }

            CDtTreeItemViewModel parent = itemViewModel.ParentNode;
            if (parent == null || parent.Children == null)
            {
                return;
            }

            IList<CDtCategorySearchItemWrapper> sortTargetLabelList = new List<CDtCategorySearchItemWrapper>();
            foreach (IDtTreeItem item in parent.Children)
            {
                var searchTreeModel = ((CDtTreeItemViewModel)item).ViewItem as CDtCategorySearchItemWrapper;
                if (searchTreeModel != null)
                {
                    // Saved search entries take part in sorting; SearchSpecialSetting entries and
                    // children that are not CDtCategorySearchItemWrapper are left out.
                    if (!searchTreeModel.ViewItemInfoType.Equals(DtViewItemInfoType.SearchSpecialSetting))
                    {
                        sortTargetLabelList.Add(searchTreeModel);
                    }
                }
            }

            // 表示順設定ダイアログ起動
            Binding sortItemSource = new Binding();
            // The wrappers are passed in a new ObservableCollection through a one-way Binding; the
            // list can be empty, and the call is still made.
            sortItemSource.Source = new ObservableCollection<IDtViewItemInfo>(sortTargetLabelList);
            sortItemSource.Mode = BindingMode.OneWay;
            sortItemSource.NotifyOnSourceUpdated = true;
            sortItemSource.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            object[] param = new object[] { sortItemSource, this };
            CDtCommandParameter<object[]> cmdParam =
                new CDtCommandParameter<object[]>(DtCommandId.SelectCategorySearchItemSort, param);
            // The binding and this view model go to the logic view model under
            // SelectCategorySearchItemSort.
            LogicViewModel.Execute(cmdParam);
        }

        /// <summary>
        /// 検索条件ソートが実行可能か
        /// </summary>
        /// <param name="i_param">パラメータ</param>
        /// <returns>実行可否</returns>
        private bool canExecuteSearchConditionSort(object i_param)
        {
            // Uses the same sibling rules as executeSearchConditionSort, so the button is enabled
            // only when it would have something to sort.
            CDtTreeItemViewModel itemViewModel = CDtCabinetGetListCommon.GetNavigationFocusedItem(LogicViewModel.Agent);
            if (itemViewModel == null)
            {
                return false;
            }

            CDtTreeItemViewModel parent = itemViewModel.ParentNode;
            if (parent == null || parent.Children == null)
            {
                return false;
            }

            foreach (IDtTreeItem item in parent.Children)
            {
                var searchTreeModel = ((CDtTreeItemViewModel)item).ViewItem as CDtCategorySearchItemWrapper;
                if (searchTreeModel != null)
                {
                    if (!searchTreeModel.ViewItemInfoType.Equals(DtViewItemInfoType.SearchSpecialSetting))
                    {
                        // Stops at the first sortable sibling; the grid state then decides whether
                        // sorting is allowed.
                        return IsIndexGridEnabled;
                    }
                }
            }
            // No sortable sibling was found, so sorting is refused even when the grid is enabled.
            return false;
        }
        #endregion // コマンド

        #endregion

        #region コンストラクター

        /// <summary>
        /// <para>コンストラクター</para>
        /// </summary>
        [CLSCompliant(false)]
        public CDtCategorySearchDialogViewModel(CDtLogicViewModel i_logicViewModel, string i_dialogTitle, CDtCategory i_category, CDtCategorySearchCondition i_resetSearchCondition, string[] i_validOperations, CDtCategorySearchCondition i_beforeSearchedCondition)
        {
            // The values are stored before anything else because the steps below read
            // LogicViewModel, Category and ResetSearchCondition.
            LogicViewModel = i_logicViewModel;
            m_dialogTitle = i_dialogTitle;
            Category = i_category;
            ResetSearchCondition = i_resetSearchCondition;

            // The operations are copied into a new list, so i_validOperations must not be null.
            SetValidOperations(new List<string>(i_validOperations));
            m_beforeSearchedCondition = i_beforeSearchedCondition;

            // スタイル取得
            ContextStyle = LogicViewModel.Agent.TryFindResource("MenuStyle_ContextMenu") as Style;
            // The override cursor active at construction is stored and restored whenever the busy
            // flags clear; if no override was set, this is null.
            DefaultCursor = Mouse.OverrideCursor;
            m_windowCursor = DefaultCursor;

            // ツールバー生成
            CreateToolBarItem();

            // 検索インデックス項目その他の初期設定
            // IndexItemViewModelList is created before both branches, and the basic-item loop
            // below appends to the same list.
            IndexItemViewModelList = new List<CDtCategoryIndexItemViewModelBase>();
            // 拡張項目
            if (Category.ExtensionProperties != null)
            {
                // Extension properties keep the category's order and are included when either
                // visible or searchable.
                foreach (CDtItemProperty categoryItem in Category.ExtensionProperties)
                {
                    if (categoryItem.IsVisible || categoryItem.IsSearchable)
                    {
                        CDtCategoryIndexItemViewModelBase viewModel = createCategoryIndexItemViewModel(categoryItem);
                        IndexItemViewModelList.Add(viewModel);
                    }
                }
            }
            // 基本項目
            if (Category.BasicProperties != null)
            {
                // Basic properties follow DISPLAY_ORDER_LIST, not the category's order. Listed
                // names missing from the category are skipped, and basic properties not in the
                // list get no input.
                foreach (string propertyItem in DISPLAY_ORDER_LIST)
                {
                    // SingleOrDefault throws InvalidOperationException if the category has two
                    // basic properties with the same Item.
                    CDtItemProperty categoryItem = Category.BasicProperties.SingleOrDefault(x => x.Item == propertyItem);
                    if (categoryItem == null)
                    {
                        continue;
                    }
                    if (categoryItem.IsVisible || categoryItem.IsSearchable)
                    {
                        CDtCategoryIndexItemViewModelBase viewModel = createCategoryIndexItemViewModel(categoryItem);
                        IndexItemViewModelList.Add(viewModel);
                    }
                }
            }

            // ResetSearchConditionの設定
            if (ResetSearchCondition != null)
            {
                // Pre-fills the new inputs so the dialog opens showing the reset condition.
                setIndexItemViewModeValue(ResetSearchCondition);
            }

            // 必要に応じて非表示のプロパティを検索可能な状態に戻す
            CDtCategorySearchConditionContainer.GetInstance().CheckLastSearchConditionProperty(Category);
        }

        /// <summary>
        /// <para>項目の型に応じたカテゴリ検索項目モデルビューを作成する</para>
        /// </summary>
        /// <param name="i_item">カテゴリアイテムプロパティ</param>
        /// <returns>カテゴリ検索項目モデルビュー</returns>
        private static CDtCategoryIndexItemViewModelBase createCategoryIndexItemViewModel(CDtItemProperty i_item)
        {
            // A null or unmatched Format falls through every test and gets a plain text input.
            Type itemTypeFormat = i_item.Format;
            // Text and Note are checked before the choice test, so a choice property whose
            // TextType is Text or Note is shown as a plain text field.
            if (typeof(string).Equals(itemTypeFormat)) // 文字タイプ
            {
                DtTextType textType = i_item.TextType;
                if (DtTextType.Text.Equals(textType)) // 5,0001: 通常入力
                {
                    return new CDtCategoryIndexItemTextViewModel(i_item, DtIndexType.Text);
                }
                else if (DtTextType.Note.Equals(textType)) // 5,0002: 大きい入力枠
                {
                    return new CDtCategoryIndexItemTextViewModel(i_item, DtIndexType.Note);
                }
                else if (CDtBrowserCheckUtility.IsChoiceProperty(i_item) ) // 5,0021&Restrictch: ドロップダウン
                {
                    return new CDtCategoryIndexItemChoiceViewModel(i_item, DtIndexType.Choice);
                }
                else // Unknown
                {
                    // 0001扱い
                    return new CDtCategoryIndexItemTextViewModel(i_item, DtIndexType.Text);
                }
            }
            else if (typeof(double).Equals(itemTypeFormat)) // 数値タイプ
            {
                // Numeric formats all use the text input and differ only in the index type passed
                // along.
                return new CDtCategoryIndexItemTextViewModel(i_item, DtIndexType.Double);
            }
            else if (typeof(int).Equals(itemTypeFormat)) // 整数タイプ
            {
                return new CDtCategoryIndexItemTextViewModel(i_item, DtIndexType.Int);
            }
            else if (typeof(decimal).Equals(itemTypeFormat)) // Decimalタイプ
            {
                return new CDtCategoryIndexItemTextViewModel(i_item, DtIndexType.Decimal);
            }
            else if (typeof(DateTime).Equals(itemTypeFormat)) // DateTimeタイプ
            {
                // DateOnly picks a date-only index type; otherwise the input takes date and time.
                if (i_item.DateOnly) // 5,0011&Restrictdo: 日付のみ
                {
                    return new CDtCategoryIndexItemDateTimeViewModel(i_item, DtIndexType.DateOnly);
                }
                else // 5,0011: 日時
                {
                    return new CDtCategoryIndexItemDateTimeViewModel(i_item, DtIndexType.DateTime);
                }
            }
            else if (typeof(bool).Equals(itemTypeFormat)) // Boolタイプ
            {
                return new CDtCategoryIndexItemBooleanViewModel(i_item, DtIndexType.Boolean);
            }
            else if (typeof(Color).Equals(itemTypeFormat)) // メモ色タイプ
            {
                return new CDtCategoryIndexItemMemoColorViewModel(i_item, DtIndexType.MemoColor);
            }
            else // Unknown
            {
                // 0001扱い
                return new CDtCategoryIndexItemTextViewModel(i_item, DtIndexType.Text);
            }
        }

        /// <summary>
        /// <para>渡された条件から検索条件を設定する</para>
        /// </summary>
        /// <param name="i_searchCondition">検索条件</param>
        private void setIndexItemViewModeValue(CDtCategorySearchCondition i_searchCondition)
        {
            foreach (CDtCategoryIndexItemViewModelBase categoryIndexItemViewModel in IndexItemViewModelList)
            {
                // Each input is cleared before matching, so items absent from the condition end up
                // empty rather than keeping old values.
                categoryIndexItemViewModel.clearValue();
                if (i_searchCondition != null &&
                    i_searchCondition.SearchItemPropertyList != null)
                {
                    foreach (CDtItemProperty searchItem in i_searchCondition.SearchItemPropertyList)
                    {
                        // Items match case-insensitively, so "Title" fills an input for "TITLE".
                        // Only the first match is applied, and later duplicates are ignored.
                        if (searchItem.Item.Equals(categoryIndexItemViewModel.ItemProperty.Item, StringComparison.OrdinalIgnoreCase))
                        {
                            categoryIndexItemViewModel.setItemPropertyValue(searchItem);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 基本検索項目に値を反映させる
        /// </summary>
        /// <param name="i_categoryIndexItemViewModelBase">項目モデルリスト</param>
        private void updateBasicIndexItemViewModeValue(IList<CDtCategoryIndexItemViewModelBase> i_categoryIndexItemViewModelBase)
        {
            // A null list leaves the basic inputs as they are, without clearing them.
            if (i_categoryIndexItemViewModelBase == null)
            {
                return;
            }

            foreach (CDtCategoryIndexItemViewModelBase targetCategoryIndexItemViewModel in BasicIndexItemViewModelList)
            {
                // Each basic input is cleared first, then given the search keyword of the copy
                // with the same Item, matched case-insensitively.
                targetCategoryIndexItemViewModel.clearValue();
                foreach (CDtCategoryIndexItemViewModelBase searchCategoryIndexItemViewModel in i_categoryIndexItemViewModelBase)
                {
                    if (searchCategoryIndexItemViewModel.ItemProperty.Item.Equals(targetCategoryIndexItemViewModel.ItemProperty.Item, StringComparison.OrdinalIgnoreCase))
                    {
                        CDtItemProperty searchItem = searchCategoryIndexItemViewModel.GetSearchKeywordItem();
                        targetCategoryIndexItemViewModel.setItemPropertyValue(searchItem);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// ツールバー情報トレンプレートを読み込む
        /// </summary>
        /// <returns>ツールバー情報トレンプレート</returns>
        protected override XDocument loadTemplate()
        {
            // Loads the toolbar layout embedded in this assembly. If the resource is missing,
            // GetManifestResourceStream returns null and the StreamReader constructor throws.
            using (Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Selnevel.elroVo.Browser.Dialog.Cabinet.CategorySearchDialogToolBarInfo.xml"))
            using (TextReader reader = new StreamReader(stream))
            {
                // PreserveWhitespace keeps whitespace in text nodes as written in the resource.
                return XDocument.Load(reader, LoadOptions.PreserveWhitespace);
            }
        }

        /// <summary>
        /// 対象ツールバーボタン情報をSplitButtonに変更する
        /// </summary>
        /// <param name="io_toolBarButtonInfo">ツールバーボタン情報</param>
        protected override void createToolBarSplitButton(CDtToolBarButtonInfo io_toolBarButtonInfo)
        {
            if (io_toolBarButtonInfo == null)
            {
                return;
            }

            // A new ContextMenu replaces any menu the button info already had before the child
            // items are added.
            io_toolBarButtonInfo.ContextMenu = new ContextMenu();

            // 子要素設定
            setSplitButtonMenuItemChildren(io_toolBarButtonInfo.ContextMenu, io_toolBarButtonInfo.ToolBarElement);

            // 挿入ボタンの場合、有効な演算子をメニューに追加する
            if (io_toolBarButtonInfo.Id.Equals(70))
            {
                foreach (string operation in ValidOperations)
                {
                    // StackPanel をMenuItemに設定する
                    MenuItem menuItem = new MenuItem();
                    StackPanel stackPanel = new StackPanel();
                    stackPanel.Orientation = Orientation.Horizontal;
                    TextBlock textBlockTitle = new TextBlock();
                    textBlockTitle.Text = operation;
                    textBlockTitle.VerticalAlignment = VerticalAlignment.Center;
                    stackPanel.Children.Add(textBlockTitle);
                    menuItem.Header = stackPanel;
                    io_toolBarButtonInfo.ContextMenu.Items.Add(menuItem);
                }
            }

            // コンテキストスタイルを設定
            setContextStyle(io_toolBarButtonInfo);
        }

        /// <summary>
        /// コマンドを取得する
        /// </summary>
        /// <param name="i_toolBarInfoId">ツールバー情報ID</param>
        /// <returns>選択されているコマンド</returns>
        protected override ICommand getToolBarButtonInfoCommand(int i_toolBarInfoId)
        {
            ICommand command;

            // Ids map to commands: 40 and 41 both save, 50 and 51 both reset, 52 restores the last
            // condition, and 53 clears the inputs. Unknown ids return null.
            switch (i_toolBarInfoId)
            {
                case 10: // 検索の実行
                    command = SearchCommand;
                    break;
                case 20: // 検索のキャンセル
                    command = SearchCancelCommand;
                    break;
                case 40: // 検索条件の保存
                    command = SearchConditionSaveCommand;
                    break;
                case 41: // 検索条件の保存ボタン内のスプリットメニューボタン
                    command = SearchConditionSaveCommand;
                    break;
                case 42: // 検索条件の表示順設定
                    command = SearchConditionSortCommand;
                    break;
                case 50: // 検索条件クリア
                    command = SearchConditionResetCommand;
                    break;
                case 51: // 検索条件クリア
                    command = SearchConditionResetCommand;
                    break;
                case 52: // 検索条件クリアボタン内のスプリットメニューボタン
                    command = LastSearchConditionChangeCommand;
                    break;
                case 53: // 検索項目のクリア
                    command = SearchConditionClearCommand;
                    break;
                case 70: // 挿入
                    command = InsertOperationCommand;
                    break;
                case 80: // 数値比較検索
                    command = SearchOptionCommand;
                    break;
                default:
                    command = null;
                    break;
            }

            return command;
        }

        /// <summary>
        /// <para>検索条件の検索条件保存で使用する名前を作成する</para>
        /// </summary>
        /// <returns>保存用検索条件名</returns>
        private string getSearchConditionName()
        {
            // 検索条件に入力されている一番頭の項目
            string itemValue = string.Empty;
            // Inputs are scanned in list order, extension items first and then basic items in
            // display order. The loop stops at the first filled input even when its value gives an
            // empty name.
            foreach (CDtCategoryIndexItemViewModelBase categoryIndexItemViewModel in IndexItemViewModelList)
            {
                // 検索条件が入力されているか
                if (categoryIndexItemViewModel.GetSearchKeywordItem() != null)
                {
                    var bi = categoryIndexItemViewModel as CDtCategoryIndexItemBooleanViewModel;
                    var mci = categoryIndexItemViewModel as CDtCategoryIndexItemMemoColorViewModel;
                    if (bi != null)
                    {
                        // A boolean input whose Value is null gives an empty name, which falls
                        // back to the default.
                        if (bi.Value == null)
                        {
                            break;
                        }
                        else
                        {
                            string strBool = CDtBrowserConvertUtility.ConvertBooleanStrToString(bi.Value.ToString());
                            itemValue = strBool;
                            break;
                        }
                    }
                    else if (mci != null)
                    {
                        // A memo color is named through its converted text; an empty conversion
                        // falls back to the default.
                        string strMemoColor = CDtBrowserConvertUtility.MemoColorConditionNameToMemoColorString(mci.Value.ToString());
                        if (String.IsNullOrEmpty(strMemoColor))
                        {
                            break;
                        }
                        else
                        {
                            itemValue = strMemoColor;
                            break;
                        }
                    }
                    else
                    {
                        // All other inputs use their raw Value text.
                        itemValue = categoryIndexItemViewModel.Value;
                        break;
                    }
                }
            }

            // The default name is localized text; it skips the character filtering and trimming
            // below.
            if (String.IsNullOrEmpty(itemValue))
            {
                // 1つも値が保持されていなかったらデフォルト名
                itemValue = CDtBrowserLocalizeData.Instance.GetProperty("GL_SUI_0002_0005");
            }
            else
            {
                // 抑止文字列を除外する
                Collection<string> undesirableChars = Category.RestrictData.SearchConditionNameRules?.CharCheckData?.PartCheckStringsAll;
                if (undesirableChars != null && undesirableChars.Count > 0)
                {
                    foreach (string cs in undesirableChars)
                    {
                        // Each restricted substring is removed everywhere it occurs. Example: with
                        // "/" restricted, "a/b/c" becomes "abc".
                        itemValue = itemValue.Replace(cs, string.Empty);
                    }
                }

                // 項目を取得した後に先頭の\tと空白を消去する
                // 保存で設定出来ないので取得の時点で消去 (Trim)
                itemValue = CDtBrowserConvertUtility.TrimWhiteSpaceAndTab(itemValue);
                // When IsTrushName accepts the trimmed value, the result is String.Empty; the
                // default name is only assigned in the branch above.
                if (CDtBrowserCheckUtility.IsTrushName(itemValue))
                {
                    // 値が上記文字列のみだったならば空文字にトリムされる
                    // 空文字だったらこちらに移管してデフォルト名にする
                    itemValue = String.Empty;
                }
            }
            return itemValue;
        }

        #endregion

        #region Disposeメソッド

        /// <summary>
        /// オブジェクトの破棄を行う。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The token source is disposed only on an explicit dispose; base.Dispose runs in both
            // cases.
            if (disposing)
            {
                // CancellationTokenSource Objectの解放
                if (m_cancelTokenSource != null)
                {
                    m_cancelTokenSource.Dispose();
                }
            }

            // 基底クラスの破棄
            base.Dispose(disposing);
        }

        #endregion
    }
}
