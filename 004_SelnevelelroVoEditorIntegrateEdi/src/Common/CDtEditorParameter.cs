/*
 * Builds and owns the set of shared services for one editor window: Undo/Redo, save state,
 * utilities, background thread ordering and the common status view model. These are handed to the
 * editor's processing and to plug-in editing modes. The constructor creates them in dependency
 * order. The save manager receives the Undo/Redo manager, the status view model receives both
 * along with the utilities and startup values, and the UI utility is given the finished view
 * model. Dispose releases the disposable members and clears the save handoff handlers. Repeated
 * calls do nothing.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows;
using Selnevel.elroVo.Editor.Integrate.Editor.ThreadControl;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// エディタ (メインウィンドウ 1 つ) の共通パラメータ。メインウィンドウが生成し、統合エディタの各処理と
    /// プラグインの編集モードへ渡す: 共通ステータス、Undo/Redo・保存・スレッド実行順の管理、UI ユーティリティ。
    /// </summary>
    [CLSCompliant(false)]
    public class CDtEditorParameter : IDisposable
    {
        #region フィールド

        /// <summary>Dispose 済みかどうか</summary>
        private bool m_disposed;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// エディタの共通パラメータを生成する
        /// </summary>
        /// <param name="i_window">メインウィンドウ</param>
        /// <param name="i_documentInformation">ドキュメント情報</param>
        /// <param name="i_startupInformation">起動情報</param>
        /// <param name="i_requestCommunicationEditor">エディタ間通信の要求</param>
        /// <param name="i_requestUpdatePrintersCallback">プリンター更新の要求</param>
        /// <param name="i_printerInformation">前回終了時のプリンター情報</param>
        /// <param name="i_prepareCanEditAction">編集可能になる前の準備処理</param>
        /// <param name="i_isRibbonMinimizedFunc">リボンが最小化されているかどうか</param>
        /// <param name="i_launchedAction">起動完了時の処理</param>
        internal CDtEditorParameter(
            Window i_window,
            CDtDocumentInformation i_documentInformation,
            CDtStartupInformation i_startupInformation,
            RequestCommunicationEditor i_requestCommunicationEditor,
            RequestUpdatePrintersCallback i_requestUpdatePrintersCallback,
            CDtClosedPrinterInformation i_printerInformation,
            Action i_prepareCanEditAction,
            Func<bool> i_isRibbonMinimizedFunc,
            Action i_launchedAction)
        {
            // The try/finally pairs the start and end log entries, even when the constructor
            // throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // This is checked before the window is registered, so a missing startup
                // information leaves nothing set up. Only this argument is checked here.
                if (i_startupInformation == null)
                {
                    throw new ArgumentNullException("i_startupInformation");
                }

                // The window is registered for this UI thread first: the view models created
                // below find their owner and dispatcher through it.
                CDtUIUtility.SetWindow(i_window);

                // Created before SaveManager and the view model, both of which take this instance,
                // so all of them share one Undo/Redo history.
                this.UndoRedoManager = new CDtUndoRedoManager();
                this.SaveManager = new CDtSaveManager(this.UndoRedoManager);
                this.Utility = new CDtUtility();
                this.ThreadOrderControl = new CDtThreadOrderControl();
                this.SearchWord = i_startupInformation.SearchWord;
                // This is true only when the startup command is Import; every other command type
                // gives false.
                this.IsLaunchImport = (i_startupInformation.CommandType == DtCommandType.Import);

                // The page index, silent-launch flag and search-independent startup values are
                // passed straight from the startup information. The callbacks are passed through
                // unchanged for the view model to call later.
                this.CommonStatusViewModel = new CDtCommonStatusViewModel(
                    i_documentInformation,
                    this.UndoRedoManager,
                    this.SaveManager,
                    this.Utility,
                    i_requestCommunicationEditor,
                    i_requestUpdatePrintersCallback,
                    i_startupInformation.PageIndex,
                    i_printerInformation,
                    i_startupInformation.IsSilentLaunch,
                    i_prepareCanEditAction,
                    i_isRibbonMinimizedFunc,
                    i_launchedAction);

                // Created last because it needs the finished view model, which is handed over
                // immediately after construction.
                this.UiUtility = new CDtUIUtility();
                this.UiUtility.SetCommonStatusViewModel(this.CommonStatusViewModel);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region プロパティ

        /// <summary>共通ステータス</summary>
        public CDtCommonStatusViewModel CommonStatusViewModel { get; private set; }

        /// <summary>Undo/Redo 管理</summary>
        public CDtUndoRedoManager UndoRedoManager { get; private set; }

        /// <summary>保存 (変更状態) 管理</summary>
        public CDtSaveManager SaveManager { get; private set; }

        /// <summary>ユーティリティ (エディタID、ウィンドウごとの一時フォルダ)</summary>
        public CDtUtility Utility { get; private set; }

        /// <summary>UI ユーティリティ (編集モードの切り替えなど)</summary>
        public CDtUIUtility UiUtility { get; private set; }

        /// <summary>バックグラウンド処理の実行順管理</summary>
        public CDtThreadOrderControl ThreadOrderControl { get; private set; }

        /// <summary>起動時に検索する文字列 (ない場合は null)</summary>
        public string SearchWord { get; private set; }

        /// <summary>インポートで起動したかどうか</summary>
        public bool IsLaunchImport { get; private set; }

        /// <summary>保存処理の引き継ぎ (保存実行処理が設定する)</summary>
        public TakeOverSaveExecuteFlowEventHandler TakeOverSaveExecuteFlow { get; set; }

        /// <summary>名前を付けて保存処理の引き継ぎ (保存実行処理が設定する)</summary>
        public TakeOverSaveAsExecuteFlowEventHandler TakeOverSaveAsExecuteFlow { get; set; }

        #endregion

        #region メソッド

        /// <summary>
        /// 共通ステータスと各管理を解放する
        /// </summary>
        public void Dispose()
        {
            // This is the public entry of the dispose pattern; passing true releases the managed
            // members.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 共通ステータスと各管理を解放する
        /// </summary>
        /// <param name="i_disposing">マネージリソースを解放するかどうか</param>
        protected virtual void Dispose(bool i_disposing)
        {
            // A second Dispose returns here, so members already released are not disposed twice.
            if (this.m_disposed)
            {
                return;
            }

            if (i_disposing)
            {
                // Each member is set to null after disposal, which also lets the null checks skip
                // members that were never created.
                if (this.CommonStatusViewModel != null)
                {
                    this.CommonStatusViewModel.Dispose();
                    this.CommonStatusViewModel = null;
                }

                if (this.UiUtility != null)
                {
                    this.UiUtility.Dispose();
                    this.UiUtility = null;
                }

                if (this.ThreadOrderControl != null)
                {
                    this.ThreadOrderControl.Dispose();
                    this.ThreadOrderControl = null;
                }

                if (this.Utility != null)
                {
                    this.Utility.Dispose();
                    this.Utility = null;
                }

                // These are cleared so the window no longer holds the handlers that the save
                // processing installed.
                this.TakeOverSaveExecuteFlow = null;
                this.TakeOverSaveAsExecuteFlow = null;
            }

            // The flag is set even when i_disposing is false, so later calls are skipped either
            // way.
            this.m_disposed = true;
        }

        /// <summary>
        /// 文字列表現を返す
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            // A null SearchWord appears as empty text in the formatted string.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} SearchWord: {1} IsLaunchImport: {2}", base.ToString(), this.SearchWord, this.IsLaunchImport);
        }

        #endregion
    }
}
