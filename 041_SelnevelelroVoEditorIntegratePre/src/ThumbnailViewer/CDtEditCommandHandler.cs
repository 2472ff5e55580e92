/*
 * Wires the preview window's PDF editing commands into WPF command bindings. Every binding reads
 * its enabled state from one shared CDtCanExecuteCommands instance. On execution, a binding does
 * not perform the edit: it stores the command ID as an integer on the thumbnail viewer and closes
 * the preview area's context menu. Callers first pass the window's binding collection to
 * InitializeCommands. They then use SetRootLibraryCapability and CanExecuteCommands to update the
 * shared judgement object and prompt WPF to re-query.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer
{
    /// <summary>CDtMainWindow の PDF編集コマンドのハンドラ</summary>
    /// <remarks>
    /// 実行時はコマンドIDをウィンドウに記録してコンテキストメニューを閉じるだけで、
    /// メニューが閉じたとき（<see cref="CDtPreviewPanel"/> の Closed ハンドラ）にIPCでブラウザへ送られる。
    /// 実行可否は <see cref="CDtCanExecuteCommands"/> の判定結果による。
    /// </remarks>
    public class CDtEditCommandHandler
    {
        #region メンバ変数

        /// <summary>コマンド実行可否の判定</summary>
        private readonly CDtCanExecuteCommands m_canExecuteCommands;

        #endregion

        #region コンストラクタ

        /// <summary>Constructor.</summary>
        /// <param name="i_editorPreviewManager">エディタ・プレビューマネージャ</param>
        public CDtEditCommandHandler(CDtEditorPreviewManager i_editorPreviewManager)
        {
            // One judgement object is created per handler and captured by every CanExecute lambda.
            // Later changes made through SetRootLibraryCapability or CanExecuteUpdate therefore
            // reach all bindings at once.
            m_canExecuteCommands = new CDtCanExecuteCommands(i_editorPreviewManager);
        }

        #endregion

        #region Public メソッド

        /// <summary>Initialize Commands</summary>
        /// <param name="i_commandBindingCollection">CommandBindingCollection List attached to current window</param>
        public void InitializeCommands(CommandBindingCollection i_commandBindingCollection)
        {
            // The finally block writes the end log even if creating or adding a binding throws, so
            // start and end entries stay paired.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // With a null collection nothing is bound, and the method only logs its start and
                // end.
                if (i_commandBindingCollection != null)
                {
                    // 分割
                    i_commandBindingCollection.Add(new CommandBinding(CDtMainWindow.PdfDivideCommand,
                        (sender, e) => this.executeCommand(DtCommandId.PDFPageDivide),
                        (sender, e) => e.CanExecute = m_canExecuteCommands.CanExecutePdfDivide));
                    // 抜き出し
                    i_commandBindingCollection.Add(new CommandBinding(CDtMainWindow.PdfExtractCommand,
                        (sender, e) => this.executeCommand(DtCommandId.PdfExtract),
                        (sender, e) => e.CanExecute = m_canExecuteCommands.CanExecutePdfExtract));
                    // 別ファイルへ移動（コピー）
                    i_commandBindingCollection.Add(new CommandBinding(CDtMainWindow.PdfCopyCommand,
                        (sender, e) => this.executeCommand(DtCommandId.PdfCopyDocument),
                        (sender, e) => e.CanExecute = m_canExecuteCommands.CanExecutePdfCopy));
                    // 削除
                    i_commandBindingCollection.Add(new CommandBinding(CDtMainWindow.PdfDeleteCommand,
                        (sender, e) => this.executeCommand(DtCommandId.PdfDeleteDocument),
                        (sender, e) => e.CanExecute = m_canExecuteCommands.CanExecutePdfDelete));
                    // 編集モードに移行（メニューが閉じたときに CDtBrowserProcessManager.EditStart が呼ばれる）
                    i_commandBindingCollection.Add(new CommandBinding(CDtMainWindow.PreviewEditStartCommand,
                        (sender, e) => this.executeCommand(DtCommandId.EditStart),
                        (sender, e) => e.CanExecute = m_canExecuteCommands.CanExecutePreviewEditStart));
                    // 左へ90度回転、180度回転、右へ90度回転
                    i_commandBindingCollection.Add(new CommandBinding(CDtMainWindow.PdfPagesRotateLeftCommand,
                        (sender, e) => this.executeCommand(DtCommandId.PdfRotateLeft),
                        (sender, e) => e.CanExecute = m_canExecuteCommands.CanExecutePdfPagesRotate));
                    // All three rotation bindings read the same CanExecutePdfPagesRotate flag, so
                    // they are always enabled or disabled together. Only the DtCommandId they
                    // record differs.
                    i_commandBindingCollection.Add(new CommandBinding(CDtMainWindow.PdfPagesRotate180Command,
                        (sender, e) => this.executeCommand(DtCommandId.PdfRotate180),
                        (sender, e) => e.CanExecute = m_canExecuteCommands.CanExecutePdfPagesRotate));
                    i_commandBindingCollection.Add(new CommandBinding(CDtMainWindow.PdfPagesRotateRightCommand,
                        (sender, e) => this.executeCommand(DtCommandId.PdfRotateRight),
                        (sender, e) => e.CanExecute = m_canExecuteCommands.CanExecutePdfPagesRotate));
                    // PDFページ書出し
                    i_commandBindingCollection.Add(new CommandBinding(CDtMainWindow.PdfPagesExportCommand,
                        (sender, e) => this.executeCommand(DtCommandId.ExtractPDFPages),
                        (sender, e) => e.CanExecute = m_canExecuteCommands.CanExecutePdfPagesExport));
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// アップロード可否（ルートライブラリの権限）を設定する
        /// </summary>
        /// <param name="i_canUpload">アップロード可能な場合true</param>
        public void SetRootLibraryCapability(bool i_canUpload)
        {
            // This only stores the permission. No re-evaluation happens here, so
            // CanExecuteCommands is the call that recomputes the flags and asks WPF to refresh
            // command state.
            m_canExecuteCommands.CanUpload = i_canUpload;
        }

        /// <summary>
        /// コマンド実行可否を再判定する
        /// </summary>
        public void CanExecuteCommands()
        {
            // The flags are recomputed first so that the CanExecute handlers raised by the
            // following re-query read the updated values rather than the previous ones.
            m_canExecuteCommands.CanExecuteUpdate();
            // This prompts WPF to raise CanExecute again for all bindings. Menu items and
            // shortcuts then reflect the recomputed flags without waiting for the next input
            // event.
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>Character string information conversion function.</summary>
        /// <returns>Character string in which the information of this object is represented.</returns>
        public override string ToString()
        {
            return this.GetType().FullName;
        }

        #endregion

        #region Private メソッド

        /// <summary>
        /// 実行するコマンドIDをウィンドウに記録し、コンテキストメニューを閉じる
        /// </summary>
        /// <param name="i_commandId">コマンドID</param>
        private void executeCommand(DtCommandId i_commandId)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "i_commandId={0}", i_commandId);

                // The viewer is fetched through a static accessor at execution time rather than
                // held by the handler. When it returns null, the command is ignored apart from
                // logging.
                CDtMainWindow thumbnailViewer = CDtEditorPreviewManager.GetThumbnailViewer();
                if (thumbnailViewer != null)
                {
                    // The enum is stored as its underlying integer, so the window keeps a plain
                    // int rather than a DtCommandId.
                    thumbnailViewer.ExecuteCommandId = Convert.ToInt32(i_commandId, System.Globalization.CultureInfo.CurrentCulture);

                    // メニューを閉じる（閉じたときにコマンドが送られる）
                    ContextMenu contextMenu = thumbnailViewer.PreviewPanel.PreviewArea.ContextMenu;
                    // The menu is closed only when it exists and is open. When the command is
                    // invoked with no open menu, such as through a shortcut, the ID is only
                    // recorded, and nothing in this method triggers its sending.
                    if (contextMenu != null && contextMenu.IsOpen)
                    {
                        contextMenu.IsOpen = false;
                    }
                }
            }
            finally
            {
                // The end log mirrors the start log, which also records the command ID. A null
                // viewer still yields a complete pair of entries.
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        #endregion
    }
}
