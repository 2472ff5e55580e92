/*
 * Drives the folder browse dialog for setup by turning each button, window event and key binding
 * into a DtCommandId handed to CommandPublisher. The constructor builds the navigation view model
 * and a logic view model whose UI agent is tied to the window, loads command and input bindings
 * from XML, and only then issues FDLG_INITIALIZE. OK first needs ExecuteRename to succeed, then
 * sends the selected node's address with a completion callback that, on Success, runs
 * RequestClosingCommand with OK to raise CloseView. Cancel raises CloseView with Cancel directly,
 * and window closing can be vetoed through FDLG_CLOSING.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Input;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.ViewModel.UI;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;

namespace Selnevel.elroVo.Browser.BrowserLib
{
    /// <summary>
    /// フォルダ参照ダイアログ(セットアップ)のビューモデルです。
    /// </summary>
    public class CDtFolderBrowserDialogViewModel : CDtWindowViewModelBase
    {
        #region *** メンバ変数定義 ***

        /// <summary>
        /// Starts as FolderBrowserDialog, but the constructor overwrites it with the browser type
        /// passed in, and Type reports that value.
        /// </summary>
        private DtBrowserType m_type = DtBrowserType.FolderBrowserDialog;

        private CDtNavigationViewModel m_navigationViewModel = null;
        private CDtFileListViewModel m_fileListViewModel = null;
        private Collection<string> m_directPaths = null;
        /// <summary>
        /// Backing value for SelectedRootDirectoryPath; it is replaced by the selected node's root
        /// address whenever that property is read while a node is selected.
        /// </summary>
        private string m_selectedRootDirectoryPath = string.Empty;
        /// <summary>
        /// Created on the first read of CrawlExcludeFolderListItems and emptied again on dispose.
        /// </summary>
        private ObservableCollection<CDtCrawlExcludeFolderData> m_crawlExcludeFolderListItems;
        private CDtDBManagerCrawlScopeSettingDialogData m_DBManagerCrawlScopeSettingDialogData = null;

        #region *** Command ***

        /// <summary>
        /// Each command field below is created on the first read of its property, and the same
        /// instance is returned afterward, so every binding that reads a property shares one
        /// command.
        /// </summary>
        private ICommand m_newFolderCreateCommand = null;

        private ICommand m_okCommand = null;
        private ICommand m_cancelCommand = null;
        private ICommand m_contentRenderedCommand = null;

        private ICommand m_requestClosingCommand;
        private ICommand m_closingCommand = null;
        private ICommand m_closedCommand;

        #endregion

        #endregion

        #region *** プロパティ定義 ***

        /// <summary>
        /// [プロパティ]アプリケーションの動作状態を取得または設定します。
        /// </summary>
        public override DtApplicationStatus ApplicationStatus
        {
            // Always reports ModalDialog; the setter discards any value, so this status cannot be
            // changed from outside.
            get
            {
                return DtApplicationStatus.ModalDialog;
            }
            set
            {
                // 変更不要
            }
        }

        /// <summary>
        /// [プロパティ]ナビゲーションツリービューモデルを取得します。
        /// </summary>
        public override CDtNavigationViewModel NavigationViewModel
        {
            get
            {
                return m_navigationViewModel;
            }
        }

        /// <summary>
        /// [プロパティ]ファイルリストビューモデルを取得します。
        /// </summary>
        public override CDtFileListViewModel FileListViewModel
        {
            get
            {
                return m_fileListViewModel;
            }
        }

        /// <summary>
        /// [プロパティ]ブラウザの動作の種類を取得します。
        /// </summary>
        public override DtBrowserType Type
        {
            get
            {
                return m_type;
            }
        }

        /// <summary>
        /// [プロパティ]フォルダ参照ダイアログの初期フォルダを取得または設定します。
        /// </summary>
        public string InitialDirectory
        {
            get;
            set;
        }

        /// <summary>
        /// [プロパティ]ナビゲーションツリービューのルートディレクトリのパスを取得します。
        /// </summary>
        public string SelectedRootDirectoryPath
        {
            get
            {
                // With a node selected, the stored value is overwritten by that node's root
                // address, so a value set earlier is lost on the next read; with no selection, the
                // last value set is returned.
                if (this.Status.SelectedNavigationNode != null)
                {
                    this.m_selectedRootDirectoryPath = this.Status.SelectedNavigationNode.RootNode.ViewItem.Address;
                }
                return this.m_selectedRootDirectoryPath;
            }
            set
            {
                this.m_selectedRootDirectoryPath = value;
            }
        }

        /// <summary>
        /// [プロパティ]ダイアログ初期表示時にツリー展開するディレクトリのパスのリストを取得します。
        /// </summary>
        public Collection<string> DirectPaths
        {
            get
            {
                // Created on demand so that callers can add paths without a null check; this
                // getter never returns null.
                if (this.m_directPaths == null)
                {
                    this.m_directPaths = new Collection<string>();
                }
                return this.m_directPaths;
            }
        }

        /// <summary>
        /// [プロパティ]クロール範囲設定画面で表示する、クロール対象外のフォルダリストを取得します。
        /// </summary>
        public override ObservableCollection<CDtCrawlExcludeFolderData> CrawlExcludeFolderListItems
        {
            get
            {
                // Created on demand, so every caller and binding gets the same non-null collection
                // until Dispose empties it.
                if (this.m_crawlExcludeFolderListItems == null)
                {
                    this.m_crawlExcludeFolderListItems = new ObservableCollection<CDtCrawlExcludeFolderData>();
                }
                return this.m_crawlExcludeFolderListItems;
            }
        }

        /// <summary>
        /// [プロパティ]クロール範囲設定ダイアログのデータを取得または設定します。
        /// </summary>
        public override CDtDBManagerCrawlScopeSettingDialogData DBManagerCrawlScopeSettingDialogData
        {
            get { return m_DBManagerCrawlScopeSettingDialogData; }
            set { m_DBManagerCrawlScopeSettingDialogData = value; }
        }
        #endregion

        #region *** メソッド定義 ***

        /// <summary>
        /// [メソッド]クロール対象外のフォルダのリストを設定します。
        /// </summary>
        /// <param name="i_folderListItems">フォルダのリスト</param>
        public override void SetCrawlExcludeFolderListItems(IList<CDtCrawlExcludeFolderData> i_folderListItems)
        {
            // Clearing before copying makes the call replace the contents rather than append to
            // them; a null list just leaves the collection empty. For example, passing two folders
            // after three were shown leaves exactly those two.
            this.CrawlExcludeFolderListItems.Clear();
            if (i_folderListItems != null)
            {
                foreach (CDtCrawlExcludeFolderData folderdata in i_folderListItems)
                {
                    this.CrawlExcludeFolderListItems.Add(folderdata);
                }
            }
            // Raised once after the copy so that bindings to the property itself refresh, in
            // addition to the collection's own per-item change events.
            this.NotifyPropertyChanged("CrawlExcludeFolderListItems");
        }
        #endregion

        #region *** コンストラクタ ***
        /// <summary>
        /// [コンストラクタ]CDtFolderBrowserDialogViewModelのインスタンスを初期化します。
        /// </summary>
        /// <param name="i_window">ダイアログのウィンドウ</param>
        /// <param name="i_browserType">ブラウザの動作の種類</param>
        public CDtFolderBrowserDialogViewModel(Window i_window, DtBrowserType i_browserType)
            : base(i_browserType)
        {
            // 入力チェック
            if (i_window == null)
            {
                // Checked before any view model is built, so a null window leaves no half-built
                // state behind.
                throw new CDtCommonDialogArgumentException("i_window is null");
            }
            this.m_type = i_browserType;
            // The navigation view model receives this instance as its owner, and its close button
            // is hidden in this dialog.
            this.m_navigationViewModel = new CDtNavigationViewModel(this);
            this.m_navigationViewModel.CloseButtonVisibility = Visibility.Hidden;
            // The logic view model must exist before its Agent is assigned; the agent links it to
            // this view model and the window, and the bindings and FDLG_INITIALIZE follow only
            // after that.
            this.LogicViewModel = new CDtLogicViewModel(i_browserType);
            this.LogicViewModel.Agent = new CDtUIAgent(this, i_window);

            // バインディングの初期化
            this.initializeBinding(i_window, i_browserType);

            // 初期化処理を行います。
            this.CommandPublisher.Execute(
                DtCommandId.FDLG_INITIALIZE,
                new object[] { });
        }
        #endregion

        /// <summary>
        /// Loads command bindings from the neutral XML folder and input bindings from the localized
        /// XML folder, then attaches the input bindings to the dialog window. Both lookups use the
        /// FolderBrowserDialog set whatever i_browserType is; only FolderBrowserAndFlavorFileCheck
        /// changes the outcome, below.
        /// </summary>
        private void initializeBinding(Window i_window, DtBrowserType i_browserType)
        {
            string commandBindingListXmlFilePath = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + "CommandBindingList.xml";

            this.CommandBindings.AddRange(CDtUIViewModelUtility.GetCommandBindings(commandBindingListXmlFilePath, this, DtBrowserType.FolderBrowserDialog));

            // InputBindingの追加
            var commad_inputBindings = CDtUIViewModelUtility.GetInputBindings(CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "InputBindingList.xml", this.OwnerWindow, DtBrowserType.FolderBrowserDialog);

            // For FolderBrowserAndFlavorFileCheck, every loaded key binding is dropped and
            // replaced by one: Space with no modifiers runs the menu command registered under the
            // invariant-culture string of NAVI_BROWSER_MENU_ITEM_OPEN's numeric value.
            if (DtBrowserType.FolderBrowserAndFlavorFileCheck.Equals(i_browserType))
            {
                // フォルダを選択する機能と ファイル表示のみとする機能のバインドを同一にする
                commad_inputBindings.Clear();
                var gesture = new KeyGesture(Key.Space, ModifierKeys.None, string.Empty);
                var bind = new KeyBinding(CDtMenuItemCommandsManager.GetMenuItemCommand(((int)DtCommandId.NAVI_BROWSER_MENU_ITEM_OPEN).ToString(CultureInfo.InvariantCulture)), gesture);
                commad_inputBindings.Add(bind);
            }

            // The input bindings were looked up with OwnerWindow, but they are added to i_window,
            // the window passed to the constructor.
            i_window.InputBindings.AddRange(commad_inputBindings);
        }

        #region *** 各種ボタンコマンド ***

        /// <summary>
        /// Relay command whose execute and CanExecute both forward FDLG_NEW_FOLDER_CREATE with no
        /// arguments, so the command handler decides whether the button is enabled.
        /// </summary>
        public ICommand NewFolderCreateCommand
        {
            get
            {
                if (this.m_newFolderCreateCommand == null)
                {
                    this.m_newFolderCreateCommand =
                           new CDtRelayCommand(
                            new Action<object>(this.executeNewFolderCreate),
                            new Predicate<object>(this.canExecuteNewFolderCreate));
                }
                return this.m_newFolderCreateCommand;
            }
        }

        private void executeNewFolderCreate(object param)
        {
            this.CommandPublisher.Execute(DtCommandId.FDLG_NEW_FOLDER_CREATE, new object[] { });
        }

        private bool canExecuteNewFolderCreate(object param)
        {
            return this.CommandPublisher.CanExecute(DtCommandId.FDLG_NEW_FOLDER_CREATE, new object[] { });
        }

        /// <summary>
        /// [プロパティ]OKボタン押下時のコマンドを取得します。
        /// </summary>
        public ICommand OKCommand
        {
            get
            {
                if (this.m_okCommand == null)
                {
                    this.m_okCommand =
                           new CDtRelayCommand(
                            new Action<object>(this.executeOK),
                            new Predicate<object>(this.canExecuteOK));
                }
                return this.m_okCommand;
            }
        }
        /// <summary>
        /// [メソッド]OKボタン押下時のコマンド共通処理
        /// </summary>
        /// <param name="param">コマンドパラメータ</param>
        private void executeOK(object param)
        {
            // When ExecuteRename returns false, the OK press stops here, before any arguments are
            // built or FDLG_OK is sent.
            if (!this.CommandPublisher.ExecuteRename())
            {
                return;
            }

            CDtCommonDialogArgs args = new CDtCommonDialogArgs();
            // With no node selected, SelectedPaths stays empty and FDLG_OK still runs with that
            // empty list.
            if (this.Status.SelectedNavigationNode != null)
            {
                args.SelectedPaths.Add(this.Status.SelectedNavigationNode.ViewItem.Address);
            }

            // The callback closes the dialog with OK only if the work ends in Success; any other
            // result keeps the dialog open.
            args.RunWorkerCompletedHandeler = workerRunWorkerCompletedEventHandler;
            this.CommandPublisher.Execute(DtCommandId.FDLG_OK, new object[] { args });
        }

        private bool canExecuteOK(object param)
        {
            // The FDLG_OK handler decides whether OK is enabled, and it is asked with no arguments
            // rather than with the selected path.
            return this.CommandPublisher.CanExecute(DtCommandId.FDLG_OK, new object[] { });
        }

        /// <summary>
        /// [プロパティ]キャンセルボタン押下時のコマンドを取得します。
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                if (this.m_cancelCommand == null)
                {
                    // No CanExecute predicate is passed here, unlike the OK and new-folder
                    // commands.
                    this.m_cancelCommand =
                        new CDtRelayCommand(
                            new Action<object>(this.executeCancel));
                }
                return this.m_cancelCommand;
            }
        }

        /// <summary>
        /// [メソッド]キャンセルボタン押下時の処理
        /// </summary>
        /// <param name="param">コマンドパラメータ</param>
        private void executeCancel(object param)
        {
            // ウィンドウ表示終了のリクエストを行う
            if (this.RequestClosingCommand != null)
            {
                // Cancel does not go through CommandPublisher; it raises CloseView with the Cancel
                // result through requestClosing.
                this.RequestClosingCommand.Execute(DtBrowserDialogResult.Cancel);
            }
        }
        #endregion

        #region *** 各種コンテントコマンド ***

        /// <summary>
        /// [プロパティ]ウィンドウのロード時に遷移先を設定するコマンドを取得します。
        /// </summary>
        public ICommand ContentRenderedCommand
        {
            get
            {
                if (this.m_contentRenderedCommand == null)
                {
                    this.m_contentRenderedCommand =
                        new CDtRelayCommand(
                            new Action<object>(this.contentRenderedExecute));
                }
                return this.m_contentRenderedCommand;
            }
        }

        /// <summary>
        /// [メソッド]フォルダ参照ダイアログの表示前処理
        /// </summary>
        /// <param name="param">コマンドパラメータ</param>
        private void contentRenderedExecute(object param)
        {
            // 初期ディレクトリの取得
            this.Status.CurrentAddress = this.InitialDirectory;

            // The library data carries InitialDirectory as its only location, and its root is
            // whatever SelectedRootDirectoryPath returns, which is the selected node's root when a
            // node is selected.
            CDtLibraryFileData libraryFileData = new CDtLibraryFileData();
            libraryFileData.Locations.Add(this.InitialDirectory);
            libraryFileData.RootLocation = this.SelectedRootDirectoryPath;

            // フォルダ参照ダイアログの表示前処理
            this.CommandPublisher.Execute(
                DtCommandId.FDLG_CONTENTRENDERED,
                new object[] { libraryFileData });
        }
        #endregion

        #region *** 各種クローズコマンド ***

        /// <summary>
        /// [プロパティ]呼び出し元ウィンドウのViewModelにウィンドウ表示終了のリクエストを出すためのイベントを取得します。
        /// </summary>
        public override ICommand RequestClosingCommand
        {
            get
            {
                if (this.m_requestClosingCommand == null)
                {
                    this.m_requestClosingCommand =
                        new CDtRelayCommand(
                            new Action<object>(this.requestClosing));
                }
                return this.m_requestClosingCommand;
            }
        }

        /// <summary>
        /// [メソッド]呼び出し元ウィンドウのViewModelにウィンドウ表示終了のリクエストを出すためのイベントを呼び出す。
        /// </summary>
        /// <param name="param">DtBrowserDialogResultオブジェクト</param>
        private void requestClosing(object param)
        {
            // With no CloseView subscriber, the request does nothing and the window stays open.
            if (this.CloseView != null)
            {
                CDtCloseEventArgs e = new CDtCloseEventArgs();
                // param must be a boxed DtBrowserDialogResult; any other type makes this unboxing
                // cast throw InvalidCastException, and null makes it throw NullReferenceException.
                e.DialogResult = (DtBrowserDialogResult)param;

                this.CloseView(this, e);
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly can subscribe; it is raised by requestClosing
        /// with the chosen dialog result.
        /// </summary>
        internal event EventHandler<CDtCloseEventArgs> CloseView;

        /// <summary>
        /// [プロパティ]ClosingCommand
        /// </summary>
        public ICommand ClosingCommand
        {
            get
            {
                if (this.m_closingCommand == null)
                {
                    this.m_closingCommand =
                        new CDtRelayCommand(
                            new Action<object>(this.executeClosing));
                }
                return this.m_closingCommand;
            }
        }

        /// <summary>
        /// [メソッド]ClosingCommand処理
        /// </summary>
        /// <param name="param">コマンドパラメータ</param>
        private void executeClosing(object param)
        {
            // Closing can only be vetoed when the parameter carries a CancelEventArgs, as the
            // window's Closing trigger (MVVM toolkit) hands it, wrapped in
            // CDtTriggerActionCommandArgs. For any other parameter, a false result from
            // FDLG_CLOSING has no effect.
            CancelEventArgs e = CDtUIViewModelUtility.GetEventArgs<CancelEventArgs>(param);
            // Window Closeイベントが発生した場合の処理
            if (!this.CommandPublisher.Execute(DtCommandId.FDLG_CLOSING, new object[] { e }))
            {
                if (e != null)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// [プロパティ]ClosedCommand
        /// </summary>
        public ICommand ClosedCommand
        {
            get
            {
                if (this.m_closedCommand == null)
                {
                    this.m_closedCommand =
                        new CDtRelayCommand(
                            new Action<object>(this.executeClosed));
                }
                return this.m_closedCommand;
            }
        }
        private void executeClosed(object param)
        {
            // Unlike the other commands, this one forwards the raw command parameter unchanged to
            // FDLG_CLOSED.
            this.CommandPublisher.Execute(DtCommandId.FDLG_CLOSED, new object[] { param });
        }
        #endregion

        #region *** 共通処理 ***
        /// <summary>
        /// Completion callback for the OK work: only a Success result closes the dialog with OK,
        /// and any other result leaves it open. i_resultData must not be null, because its Result
        /// is read without a check.
        /// </summary>
        private void workerRunWorkerCompletedEventHandler(CDtResultData i_resultData)
        {
            try
            {
                // Start and end are logged in try and finally, so the end entry is written even if
                // closing throws.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_resultData);
                CDtResultData resultData = i_resultData;
                if (DtResultType.Success.Equals(resultData.Result))
                {
                    // ウィンドウ表示終了のリクエストを行う
                    this.RequestClosingCommand.Execute(DtBrowserDialogResult.OK);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Dispose(Boolean)のオーバーロードです。
        /// </summary>
        /// <param name="i_disposing">管理されたオブジェクトを解放するかどうかを示す値</param>
        protected override void Dispose(bool i_disposing)
        {
            if (i_disposing)
            {
                // 管理されたオブジェクトの解放を行います。
                if (this.m_crawlExcludeFolderListItems != null)
                {
                    // Emptying the list through SetCrawlExcludeFolderListItems also raises the
                    // property change, so bound views clear before the view model is released.
                    this.SetCrawlExcludeFolderListItems(null);
                }

                // 保持しているデータがあれば削除する
                if (this.m_DBManagerCrawlScopeSettingDialogData != null)
                {
                    // Only the reference is dropped; the dialog data itself is not disposed here.
                    this.m_DBManagerCrawlScopeSettingDialogData = null;
                }

                if (m_navigationViewModel != null)
                {
                    // The navigation view model is created in the constructor and is disposed here
                    // along with the managed state.
                    m_navigationViewModel.Dispose();
                }
            }
            // Base disposal runs last, for both true and false, after this class has released its
            // own references.
            base.Dispose(i_disposing);
        }
        #endregion
    }
}
