/*
 * Runs an image correction as an undoable edit command. DoAction hands the event arguments to a
 * nested executor. The executor starts the correction on a processing view model, shows a modal
 * processing dialog, and then blocks until the view model's completion callback has built a
 * result. DoAction turns the result code into a message box, if one is needed, and returns the
 * result to the undo/redo base class. Undo and redo are delegated to the base class's page helpers
 * with the ImageCorrect command kind. Inside the executor, Execute and notifyComplete share one
 * AutoResetEvent and one result field.
 */
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.DocumentModel.ImageModel;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.View;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.iW.Common.Library.Log;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Command
{
    public class CDtUndoRedoImageCorrectCommand : CDtUndoRedoEditPageCommand
    {
        private const string LOG_CLASS_NAME = "CDtUndoRedoImageCorrectCommand.";
        private CDtCommonStatusViewModel m_commonStatusViewModel;

        /// <summary>
        /// Being private, this constructor keeps callers from creating the command without a mode
        /// key and a status view model.
        /// </summary>
        private CDtUndoRedoImageCorrectCommand()
            : base(null, null)
        {
        }

        /// <summary>
        /// The base constructor runs before the null check below, so it receives a null document
        /// view model when the status view model is null; the ArgumentNullException is thrown
        /// afterwards.
        /// </summary>
        public CDtUndoRedoImageCorrectCommand(string i_modeKey, CDtCommonStatusViewModel i_commonStatusViewModel)
            : base(i_modeKey, i_commonStatusViewModel?.DocumentViewModel)
        {
            string funcName = LOG_CLASS_NAME + CIwLogger.GetMethodName();

            try
            {
                CDtDefines.Logger.LogFunctionStart(funcName, "Argument1 = {0} : Argument2 = {1}", i_modeKey, nameof(i_commonStatusViewModel));

                if (null == i_commonStatusViewModel)
                {
                    throw new ArgumentNullException(nameof(i_commonStatusViewModel));
                }

                m_commonStatusViewModel = i_commonStatusViewModel;

                // Registers the private undo and redo methods as the handlers the base class calls
                // for this command.
                InitializeUndoRedo(undo, redo);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(funcName);
            }
        }

        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// If the parameter is not a CDtImageCorrectEventArgs, nothing runs, no message is shown,
        /// and null is returned.
        /// </summary>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            var args = i_parameter as CDtImageCorrectEventArgs;
            CDtImageCorrectUndoRedoResult result = null;
            if (null != args)
            {
                // The using block disposes the executor as soon as Execute returns or throws.
                using (var exec = new CDtDoActionExecutor(args, m_commonStatusViewModel))
                {
                    CDtDefines.Logger.LogPerformanceStart("ImageCorrectCommand_Execute");
                    result = exec.Execute();
                    CDtDefines.Logger.LogPerformanceEnd("ImageCorrectCommand_Execute");
                }

                // 処理結果により、MessageBoxを呼び出す
                string code = string.Empty;
                // Execute only returns after notifyComplete has signalled, so by this point result
                // has been built by that callback.
                switch (result.ImageCorrectResult)
                {
                    case DtCorrectImageResult.Success:
                        break;

                    case DtCorrectImageResult.DoWithoutProblem:
                        // A run with no problem shows a message only when some pages were skipped,
                        // which is the flag set in notifyComplete.
                        if (result.IsExistSkipPage)
                        {
                            code = CDtMessageBox.FormatErrorCode("ITE", (int)DtImportErrorCodeForEditor.NotExistImageCorrectablePage);
                            CDtMessageBox.ShowMessageBox("MG_ITE_0186", code);
                        }
                        break;

                    // These three codes all show the same "all effects were off" message.
                    case DtCorrectImageResult.NotExistAnyEffect:
                    case DtCorrectImageResult.AllPageAppliedDespeckle:
                    case DtCorrectImageResult.AllPageAppliedGamma:
                        code = CDtMessageBox.FormatErrorCode("ITE", (int)DtImportErrorCodeForEditor.AllEffectsWereOff);
                        CDtMessageBox.ShowMessageBox("MG_ITE_0187", code);
                        break;

                    case DtCorrectImageResult.AllPageAppliedShadowRemoval:
                        code = CDtMessageBox.FormatErrorCode("ITE", (int)DtImportErrorCodeForEditor.AllPageAppliedShadowRemoval);
                        CDtMessageBox.ShowMessageBox("MG_ITE_0188", code);
                        break;

                    // Cancel, SwatError and any code not listed above all show the
                    // undetermined-error message.
                    case DtCorrectImageResult.Cancel:
                    case DtCorrectImageResult.SwatError:
                    default:
                        code = CDtMessageBox.FormatErrorCode("ITE", (int)DtImportErrorCodeForEditor.UndeterminedError);
                        CDtMessageBox.ShowMessageBox("MG_ITE_0028", code);
                        break;
                }
            }

            // The result is returned whatever message was shown, so the base class receives it
            // even for error codes.
            return result;
        }

        /// <summary>
        /// Restores the image pages recorded for this mode key under the ImageCorrect kind.
        /// </summary>
        private CDtUndoRedoEditResult undo()
        {
            var result = UndoImagePage(ModeKey, DtCommandKind.ImageCorrect, DocumentViewModel);

            return result;
        }

        /// <summary>
        /// Re-applies the image-page change for this mode key under the ImageCorrect kind.
        /// </summary>
        private CDtUndoRedoEditResult redo()
        {
            var result = RedoImagePage(ModeKey, DtCommandKind.ImageCorrect, DocumentViewModel);

            return result;
        }

        /// <summary>
        /// Bridges the modal dialog and the background correction: Execute waits on an event that
        /// notifyComplete sets once it has stored the result.
        /// </summary>
        private class CDtDoActionExecutor : IDisposable
        {
            private CDtImageCorrectEventArgs m_eventArgs;
            private CDtCommonStatusViewModel m_commonStatusViewModel;
            private CDtImageCorrectUndoRedoResult m_commandResult;
            private AutoResetEvent m_completeEvent;
            private bool m_disposed;

            private CDtDoActionExecutor()
            {
            }

            public CDtDoActionExecutor(CDtImageCorrectEventArgs i_args, CDtCommonStatusViewModel i_commonStatusViewModel)
            {
                m_eventArgs = i_args;
                m_commonStatusViewModel = i_commonStatusViewModel;
            }

            /// <summary>
            /// コマンド実行
            /// </summary>
            /// <returns>コマンド実行結果</returns>
            public CDtImageCorrectUndoRedoResult Execute()
            {
                CDtImageCorrectProcessingViewModel processingViewModel = null;

                try
                {
                    // The event starts unsignalled, so WaitOne blocks until notifyComplete calls
                    // Set.
                    m_completeEvent = new AutoResetEvent(false);

                    // ViewModel生成
                    processingViewModel = new CDtImageCorrectProcessingViewModel(m_commonStatusViewModel);
                    processingViewModel.Initialize();
                    // The callback is attached before RunAsync starts, so a fast completion cannot
                    // arrive before there is a handler to receive it.
                    processingViewModel.CompleteAction = notifyComplete;

                    CDtProcessingDialog dialog = new CDtProcessingDialog();
                    // Owning the dialog by the current thread's window keeps it modal over the
                    // editor.
                    dialog.Owner = CDtUIUtility.GetCurrentThreadWindow();
                    dialog.DataContext = processingViewModel;

                    // Only the correction process and the target page indexes are forwarded to the
                    // view model; the mode key stays here for building the result.
                    CDtImageCorrectRunAsyncArgs viewModelRunArgs = new CDtImageCorrectRunAsyncArgs(m_eventArgs.CorrectProcess, m_eventArgs.TargetPageIndexes);

                    // 処理実行
                    processingViewModel.RunAsync(viewModelRunArgs);

                    // ダイアログ表示
                    // バックグラウンドスレッドから通知が呼び出されて、ダイアログは自動的に閉じる
                    dialog.ShowDialog();

                    // ViewModelからの処理完了の通知を待機
                    m_completeEvent.WaitOne();
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    // A bare throw rethrows the exception with its original stack after it has
                    // been logged.
                    throw;
                }
                finally
                {
                    // Terminate runs on success and on failure alike.
                    if (null != processingViewModel)
                    {
                        processingViewModel.Terminate();
                        processingViewModel = null;
                    }

                    // Clearing the field after disposing means the later Dispose call finds null
                    // and does not dispose the event a second time.
                    if (null != m_completeEvent)
                    {
                        m_completeEvent.Dispose();
                        m_completeEvent = null;
                    }
                }

                return m_commandResult;
            }

            /// <summary>
            /// オブジェクトのメモリ解放処理
            /// </summary>
            public void Dispose()
            {
                // After the first call m_disposed is true, so repeated Dispose calls do nothing.
                Dispose(true);

                // ファイナライザ処理抑制
                //
                // ★★この文を削除しないでください★★
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// オブジェクトのメモリ解放処理
            /// </summary>
            /// <param name="i_disposeManaged">マネージドリソースの解放指示</param>
            private void Dispose(bool i_disposeManaged)
            {
                // 明示的にDisposeされていない。
                if (i_disposeManaged && false == m_disposed)
                {
                    // マネージドリソースの解放
                    if (null != m_completeEvent)
                    {
                        // This path only disposes the event when Execute did not already release
                        // it in its finally block.
                        m_completeEvent.Dispose();
                        m_completeEvent = null;
                    }

                    // 解放済
                    m_disposed = true;
                }
            }

            /// <summary>
            /// ViewModelからの処理結果の受取用メソッド
            /// </summary>
            /// <param name="i_parameter">ViewModelから返却された処理結果</param>
            private void notifyComplete(object i_parameter)
            {
                // ImageCorrect処理実行から呼び出される
                CDtImageCorrectResult result = i_parameter as CDtImageCorrectResult;

                // 処理結果オブジェクトを生成
                m_commandResult = new CDtImageCorrectUndoRedoResult(m_eventArgs.ModeKey);
                // If the parameter is not a CDtImageCorrectResult, the result object carries only
                // the mode key, and DoAction switches on its default result code.
                if (null != result)
                {
                    m_commandResult.ImageCorrectResult = result.Result;
                    // Any non-empty list marks the run as having skipped pages. For example, one
                    // non-image page among five targets sets the flag, and DoAction then shows the
                    // skip message when the code is DoWithoutProblem.
                    if ((0 < result.NonImagePageList.Count)
                        || (0 < result.ColorByMonochromaticFunctionPageList.Count)
                        || (0 < result.NonEditablePageList.Count))
                    {
                        m_commandResult.IsExistSkipPage = true;
                    }
                }

                // 通知待機を解消
                m_completeEvent.Set();
            }
        }
    }
}
