/*
 * Base for page-level edit commands on the undo/redo stack. A subclass passes a mode key and a
 * document view model to the constructor, registers its undo and redo functions through
 * InitializeUndoRedo, and overrides DoAction. Callers run the edit through Do and later call the
 * sealed UndoAction and RedoAction. Each of these turns off the view model's page property
 * notifications, stamps OldCurrentPageIndex into the result, fills in missing ChangeEventArgs from
 * LastNotifyDocumentChange, and turns notifications back on in finally, even on an exception. The
 * static helpers queue the model's undo or redo on the document model's task scheduler and return
 * a result built from the view model's last change notification.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;


namespace Selnevel.elroVo.Editor.Integrate.Editor.Command
{
    /// <summary>
    /// Undo/Redo編集コマンドPage用基底クラス
    /// </summary>
    public abstract class CDtUndoRedoEditPageCommand : CDtUndoRedoCommand
    {
        private CDtDocumentViewModel _documentViewModel;
        /// <summary>
        /// Set only by InitializeUndoRedo; UndoAction and RedoAction invoke these directly, so a
        /// subclass must register them before either is called.
        /// </summary>
        private Func<CDtUndoRedoEditResult> _undo;
        private Func<CDtUndoRedoEditResult> _redo;
        /// <summary>
        /// Set to true in the constructor and never changed afterwards; it is copied into
        /// ReturnModeUndo or ReturnModeRedo only when the result has a mode key.
        /// </summary>
        private bool m_IsReturnMode;

        /// <summary>
        /// 古い現在のページのインデックスを取得または設定します。
        /// </summary>
        public int OldCurrentPageIndex { get; set; }
        /// <summary>
        /// インスタンスを管理するビューモデルを取得する。
        /// </summary>
        protected CDtDocumentViewModel DocumentViewModel
        {
            get { return _documentViewModel; }
            set { _documentViewModel = value; }
        }
        /// <summary>
        /// モードキーを取得する。
        /// </summary>
        protected string ModeKey
        {
            get { return m_modeKey; }
            set { m_modeKey = value; }
        }
        /// <summary>
        /// Starts empty and is overwritten by the constructor argument, which may be null.
        /// </summary>
        private string m_modeKey = string.Empty;
        /// <summary>
        /// インスタンスを初期化する。
        /// </summary>
        private CDtUndoRedoEditPageCommand() { }

        /// <summary>
        /// インスタンスを初期化する。
        /// </summary>
        /// <param name="i_modeKey">モードキー</param>
        /// <param name="i_documentViewModel">インスタンスを管理するビューモデル</param>
        protected CDtUndoRedoEditPageCommand(string i_modeKey, CDtDocumentViewModel i_documentViewModel)
        {
            // Only the view model is checked; a null mode key is accepted.
            if (i_documentViewModel == null)
            {
                throw new ArgumentNullException("i_documentViewModel");
            }
            m_modeKey = i_modeKey;
            m_IsReturnMode = true;
            _documentViewModel = i_documentViewModel;
        }
        /// <summary>
        /// Undo/Redoを初期化する。
        /// </summary>
        /// <param name="i_undo">
        /// Undoを実行するメソッドを参照するデリゲート。
        /// </param>
        /// <param name="i_redo">
        /// Redoを実行するメソッドを参照するデリゲート。
        /// </param>
        protected void InitializeUndoRedo(Func<CDtUndoRedoEditResult> i_undo, Func<CDtUndoRedoEditResult> i_redo)
        {
            if (i_undo == null)
            {
                throw new ArgumentNullException("i_undo");
            }
            if (i_redo == null)
            {
                throw new ArgumentNullException("i_redo");
            }
            this._undo = i_undo;
            this._redo = i_redo;
        }

        /// <summary>
        /// 編集操作を実行する。
        /// </summary>
        /// <param name="i_parameter">引数</param>
        /// <returns>操作機能クラスの戻り値</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:MDispose オブジェクトを破棄してから、そのオブジェクトに対するすべての参照がスコープ外になるようにします", Justification="参照を返すだけのため")] 
        public CDtUndoRedoEditResult Do(Object i_parameter)
        {
            CDtUndoRedoEditResult result = null;

            try
            {
                // Suppresses page property change notifications while the edit runs; the finally
                // block restores them even if DoAction throws.
                this._documentViewModel.IsFirePropertyChangePages = false;
                // Captured before the edit so the result records the page that was current
                // beforehand; undo and redo later report this same value.
                this.OldCurrentPageIndex = this._documentViewModel.CurrentPageIndex;
                result = this.DoAction(i_parameter);
                if (result != null)
                {
                    result.OldCurrentPageIndex = this.OldCurrentPageIndex;
                    if (result.ChangeEventArgs == null)
                    {
                        // Fallback: when DoAction leaves no change data, the view model's most
                        // recent change notification is used.
                        result.ChangeEventArgs = this._documentViewModel.LastNotifyDocumentChange;
                    }
                }
            }
            finally
            {
                this._documentViewModel.IsFirePropertyChangePages = true;
            }
            return result;
        }

        /// <summary>
        /// 編集操作を実行する。
        /// </summary>
        /// <param name="i_parameter">引数</param>
        /// <returns>操作機能クラスの戻り値</returns>
        public virtual CDtUndoRedoEditResult DoAction(Object i_parameter)
        {
            // The default does nothing and returns null, and Do then skips all result adjustments
            // and returns null.
            return null;
        }

        /// <summary>
        /// 編集操作をUndoする。
        /// </summary>
        /// <returns>操作に成功した場合はNullを返す。</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:MDispose オブジェクトを破棄してから、そのオブジェクトに対するすべての参照がスコープ外になるようにします", Justification="参照を返すだけのため")] 
        public sealed override CDtUndoRedoCommandResult UndoAction()
        {
            CDtUndoRedoEditResult result = null;

            try
            {
                this._documentViewModel.IsFirePropertyChangePages = false;

                // In the subclasses here this calls UndoPage with the command's own kind.
                result = this._undo.Invoke();
                if (result != null)
                {
                    // Undo reports the page index from the original Do, not the page that is
                    // current at undo time.
                    result.OldCurrentPageIndex = this.OldCurrentPageIndex;
                    if (result.ChangeEventArgs == null)
                    {
                        result.ChangeEventArgs = this._documentViewModel.LastNotifyDocumentChange;
                    }
                    // ReturnModeUndo is only set when the result has a mode key; with a null or
                    // empty key it keeps its default.
                    if (!String.IsNullOrEmpty(result.ModeKey))
                    {
                        result.ReturnModeUndo = this.m_IsReturnMode;
                    }
                    // Only undo copies IsStopViewUpdate into the result; RedoAction does not set
                    // IsDisablePagePropertyChanged.
                    result.IsDisablePagePropertyChanged = this.IsStopViewUpdate;
                }
            }
            finally
            {
                this._documentViewModel.IsFirePropertyChangePages = true;
            }
            return result;
        }

        /// <summary>
        /// 編集操作をRedoする。
        /// </summary>
        /// <returns>操作に成功した場合はNullを返す。</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:MDispose オブジェクトを破棄してから、そのオブジェクトに対するすべての参照がスコープ外になるようにします", Justification="参照を返すだけのため")] 
        public sealed override CDtUndoRedoCommandResult RedoAction()
        {
            CDtUndoRedoEditResult result = null;
            try
            {
                this._documentViewModel.IsFirePropertyChangePages = false;

                result = this._redo.Invoke();
                if (result != null)
                {
                    result.OldCurrentPageIndex = this.OldCurrentPageIndex;
                    if (result.ChangeEventArgs == null)
                    {
                        result.ChangeEventArgs = this._documentViewModel.LastNotifyDocumentChange;
                    }
                    if (!String.IsNullOrEmpty(result.ModeKey))
                    {
                        // Same mode-key rule as in UndoAction, applied to ReturnModeRedo.
                        result.ReturnModeRedo = this.m_IsReturnMode;
                    }
                }
            }
            finally
            {
                this._documentViewModel.IsFirePropertyChangePages = true;
            }
            return result;
        }
        /// <summary>
        /// Undo処理を行う。
        /// </summary>
        /// <param name="i_modeKey">モードキー</param>
        /// <param name="i_commandKind">コマンド種別</param>
        /// <param name="i_documentViewModel">インスタンスを管理するビューモデル</param>
        /// <returns>
        /// 編集結果
        /// </returns>
        protected static CDtUndoRedoEditResult UndoPage(string i_modeKey, Enum i_commandKind, CDtDocumentViewModel i_documentViewModel)
        {
            // The out value from the model is captured by the lambda but never returned; the
            // result uses LastNotifyDocumentChange instead.
            CDtChangeResultSet changeResultSet = null;
            Action undoTaskAction = () =>
            {
                i_documentViewModel.DocumentModel.UndoPage(out changeResultSet);
            };
            // Runs the model's page-level undo through its task scheduler.
            CDtModelTaskFactory.RunNew(i_documentViewModel.DocumentModel.TaskScheduler, undoTaskAction);
            // The result is built as soon as RunNew returns, reading LastNotifyDocumentChange at
            // that moment.
            return new CDtUndoRedoEditResult(i_modeKey, i_commandKind, i_documentViewModel.LastNotifyDocumentChange);
        }
        /// <summary>
        /// Redo処理を行う。
        /// </summary>
        /// <param name="i_modeKey">モードキー</param>
        /// <param name="i_commandKind">コマンド種別</param>
        /// <param name="i_documentViewModel">インスタンスを管理するビューモデル</param>
        /// <returns>
        /// 編集結果
        /// </returns>
        protected static CDtUndoRedoEditResult RedoPage(string i_modeKey, Enum i_commandKind, CDtDocumentViewModel i_documentViewModel)
        {
            CDtChangeResultSet changeResultSet = null;
            Action redoTaskAction = () =>
            {
                i_documentViewModel.DocumentModel.RedoPage(out changeResultSet);
            };
            // Runs the model's page-level redo the same way UndoPage runs undo.
            CDtModelTaskFactory.RunNew(i_documentViewModel.DocumentModel.TaskScheduler, redoTaskAction);
            // Built right after RunNew returns, from LastNotifyDocumentChange as it stands then.
            return new CDtUndoRedoEditResult(i_modeKey, i_commandKind, i_documentViewModel.LastNotifyDocumentChange);
        }

        /// <summary>
        /// 画像ページの Undo処理を行う。
        /// </summary>
        /// <param name="i_modeKey">モードキー</param>
        /// <param name="i_commandKind">コマンド種別</param>
        /// <param name="i_documentViewModel">インスタンスを管理するビューモデル</param>
        /// <returns>
        /// 編集結果
        /// </returns>
        protected static CDtUndoRedoEditResult UndoImagePage(string i_modeKey, Enum i_commandKind, CDtDocumentViewModel i_documentViewModel)
        {
            // Unlike UndoPage, this helper checks the view model for null before use.
            if (i_documentViewModel == null)
            {
                throw new ArgumentNullException("i_documentViewModel");
            }
            Action undoTaskAction = () =>
            {
                // Undoes in the image document core, reached through the getter chain, instead of
                // calling the model's UndoPage.
                i_documentViewModel.DocumentModel.GetImageDocument().GetImageInterfaceCoreGetter().GetImageDocumentCore().Undo();
            };
            CDtModelTaskFactory.RunNew(i_documentViewModel.DocumentModel.TaskScheduler, undoTaskAction);
            return new CDtUndoRedoEditResult(i_modeKey, i_commandKind, i_documentViewModel.LastNotifyDocumentChange);
        }

        /// <summary>
        /// 画像ページの Redo処理を行う。
        /// </summary>
        /// <param name="i_modeKey">モードキー</param>
        /// <param name="i_commandKind">コマンド種別</param>
        /// <param name="i_documentViewModel">インスタンスを管理するビューモデル</param>
        /// <returns>
        /// 編集結果
        /// </returns>
        protected static CDtUndoRedoEditResult RedoImagePage(string i_modeKey, Enum i_commandKind, CDtDocumentViewModel i_documentViewModel)
        {
            if (i_documentViewModel == null)
            {
                throw new ArgumentNullException("i_documentViewModel");
            }
            Action redoTaskAction = () =>
            {
                // Redoes in the image document core, mirroring UndoImagePage.
                i_documentViewModel.DocumentModel.GetImageDocument().GetImageInterfaceCoreGetter().GetImageDocumentCore().Redo();
            };
            CDtModelTaskFactory.RunNew(i_documentViewModel.DocumentModel.TaskScheduler, redoTaskAction);
            return new CDtUndoRedoEditResult(i_modeKey, i_commandKind, i_documentViewModel.LastNotifyDocumentChange);
        }
    }
}
