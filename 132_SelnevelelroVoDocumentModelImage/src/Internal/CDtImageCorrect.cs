/*
 * Runs an image correction as a two-step session bracketed by cache events. BeginImageCorrect
 * builds a correction command over the shared page manager and hands it to the command manager. It
 * passes the returned change arguments to ChangeEventHandler and returns a nested executor that
 * wraps the same command. The caller works page by page through the executor (GetImage,
 * CorrectImage, ReplaceImage), then passes it back to EndImageCorrect, which ends the command,
 * raises a second change notification and then EndCacheEvent. Page lists that the command reports
 * during correction are forwarded to RotatedPageEventHandler.
 */
using System;
using System.Collections.Generic;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.ImageModel.Internal.Command;
using Selnevel.elroVo.DocumentModel.ImageModel.Internal.ImagePage;

namespace Selnevel.elroVo.DocumentModel.ImageModel.Internal
{
    internal class CDtImageCorrect : IDtImageCorrectIF
    {
        /// <summary>
        /// Prefix joined to each method name in the start and end log entries; the trailing dot
        /// separates class and method.
        /// </summary>
        private const String LOG_CLASS_NAME = "CDtImageCorrect.";

        /// <summary>
        /// Shared with every correction command built in BeginImageCorrect, which works on the
        /// pages it manages.
        /// </summary>
        private readonly CDtImagePageManager m_imagePageManager;
        /// <summary>
        /// Receives each correction command through executeCommand; the arguments its Do returns
        /// are what the first change notification carries.
        /// </summary>
        private readonly CDtImageCommandManager m_commandManager;

        /// <summary>
        /// Raised once when the command is executed in BeginImageCorrect and again, through the
        /// executor, when EndImageCorrect ends it.
        /// </summary>
        public event Action<CDtChangeEventArgs> ChangeEventHandler;
        /// <summary>
        /// Raised by commandRotatedPageEventHandler, which is the callback handed to each
        /// correction command.
        /// </summary>
        public event Action<IList<int>> RotatedPageEventHandler;
        public event EventHandler BeginCacheEvent;
        public event EventHandler EndCacheEvent;

        /// <summary>
        /// Private so an instance can only be built with both managers.
        /// </summary>
        private CDtImageCorrect()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_imagePageManager">画像ページを管理するクラスのインスタンス</param>
        /// <param name="i_commandManager">Undo/Redoを行うため履歴を管理するクラスのインスタンス</param>
        public CDtImageCorrect(CDtImagePageManager i_imagePageManager, CDtImageCommandManager i_commandManager)
        {
            try
            {
                // Neither argument is checked for null; the log records the parameter names as
                // literal text, not the instances.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}",
                    "i_imagePageManager", "i_commandManager");

                m_imagePageManager = i_imagePageManager;
                m_commandManager = i_commandManager;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + CIwLogger.GetMethodName());
            }
        }

        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// 画像補正コマンド　開始
        /// </summary>
        /// <param name="i_imageCorrectParameter">画像補正に必要なオプション情報</param>
        /// <returns>画像補正処理クラスのインスタンス</returns>
        /// <exception cref="System.ArgumentNullException">i_imageCorrectParameterがnull</exception>
        /// <exception cref="DocumentModel.Common.CDtIllegalStateException">初期化が行われていない</exception>
        /// <exception cref="DocumentModel.Common.CDtOutOfRangeException">i_pageIndexが0以下もしくは存在しないページを呼びだし</exception>
        /// <exception cref="Common.Library.Log.CIwUnExpectedException">画像補正処理に失敗</exception>
        public IDtImageCorrectExecutor BeginImageCorrect(CDtImageCorrectParameter i_imageCorrectParameter)
        {
            // Stays null until the command has gone through the command manager; the catch block
            // relies on that to decide whether to end the cache, and null is what the caller
            // receives when a swallowed failure happens before this is set.
            CDtImageCorrectExecutor executor = null;
            // Set only when BeginCacheEvent had subscribers and was raised, so the catch block
            // never ends a cache it did not begin.
            bool isBeginCache = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + CIwLogger.GetMethodName(), "Argument1 = {0}",
                    i_imageCorrectParameter);

                if (i_imageCorrectParameter == null)
                {
                    throw new ArgumentNullException("i_imageCorrectParameter");
                }

                // The command gets commandRotatedPageEventHandler as its callback, so rotation
                // reports it makes reach this object's RotatedPageEventHandler subscribers.
                CDtCorrectCommand command = new CDtCorrectCommand(m_imagePageManager, i_imageCorrectParameter, commandRotatedPageEventHandler);

                // BeginCacheEvent is raised before the command runs, so listeners are ready before
                // the first change notification. EndImageCorrect raises the matching EndCacheEvent
                // only when it ends without an exception; a failure below that leaves no executor
                // raises it in the catch.
                if (BeginCacheEvent != null)
                {
                    BeginCacheEvent(this, null);
                    isBeginCache = true;
                }

                // If the command manager throws here, no change event is raised and control
                // reaches the catch with executor still null.
                executeCommand(command);

                executor = new CDtImageCorrectExecutor(command);

                // The executor receives the delegate as it stands now; handlers added to this
                // object's event after this line are not called when the executor raises its
                // end-of-command change.
                executor.ChangeEventHandler += ChangeEventHandler;
                // Stores the command's BeginExecute result in the executor's CanInitialized
                // property, which the caller can read before processing pages.
                executor.BeginCommand();
            }
            catch (Exception exception)
            {
                // Failures that do not convert to ThrowException are swallowed. The method then
                // returns null if the executor was not yet built, or returns the executor if
                // BeginCommand failed. Without an executor EndImageCorrect cannot end the cache,
                // so the cache begun above is ended here.
                if (executor == null && isBeginCache && EndCacheEvent != null)
                {
                    EndCacheEvent(this, null);
                }
                // ConvertToCorrectResult maps the exception to a result; only ThrowException
                // rethrows, and the bare throw keeps the original stack trace.
                if (CDtCorrectCommand.ConvertToCorrectResult(exception).Result == DtCorrectImageResult.ThrowException)
                {
                    throw;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + CIwLogger.GetMethodName(), "Return = {0}", executor);
            }
            return executor;
        }

        /// <summary>
        /// 画像補正コマンド　終了
        /// </summary>
        /// <param name="i_executor">画像補正処理クラスのインスタンス</param>
        /// <returns>画像補正処理結果</returns>
        /// <exception cref="System.ArgumentNullException">i_executorがnull</exception>
        /// <exception cref="System.ArgumentException">i_executorの型が一致しない</exception>
        /// <exception cref="DocumentModel.Common.CDtIllegalStateException">初期化が行われていない</exception>
        /// <exception cref="DocumentModel.Common.CDtOutOfRangeException">i_pageIndexが0以下もしくは存在しないページを呼びだし</exception>
        /// <exception cref="Common.Library.Log.CIwUnExpectedException">画像補正処理に失敗</exception>
        /// <remarks>
        /// 本メソッドの返り値が<see cref="CDtImageCorrectResult.Result">DtCorrectImageResult.ThrowException</see>
        /// の場合は、必ず例外が発生する。
        /// </remarks>
        public CDtImageCorrectResult EndImageCorrect(IDtImageCorrectExecutor i_executor)
        {
            // Stays null until EndCommand returns, so the catch block can tell a failure before
            // the command ended from one after it.
            CDtImageCorrectResult result = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + CIwLogger.GetMethodName(), "Argument1 = {0}",
                    i_executor);

                // Only an executor produced by BeginImageCorrect of this class passes, because
                // EndCommand exists only on the private nested type.
                CDtImageCorrectExecutor executor = i_executor as CDtImageCorrectExecutor;
                if ((i_executor is CDtImageCorrectExecutor) == false)
                {
                    throw new ArgumentException("パラメータが指定されていません", "i_executor");
                }

                // EndCommand drops the executor's command, so an executor can be ended only once;
                // a second call dereferences a null command and fails.
                result = executor.EndCommand();
                // Removes the delegate that BeginImageCorrect added; the executor is not used
                // again after this point.
                executor.ChangeEventHandler -= ChangeEventHandler;

                // Raised whenever it has subscribers, whether or not BeginCacheEvent had
                // subscribers when the session began.
                if (EndCacheEvent != null)
                {
                    EndCacheEvent(this, null);
                }
            }
            catch (Exception exception)
            {
                // If EndCommand already produced a result, a later failure such as a throwing
                // EndCacheEvent subscriber is swallowed and that result is returned; otherwise the
                // exception is converted and only ThrowException is rethrown.
                if (result == null)
                {
                    result = CDtCorrectCommand.ConvertToCorrectResult(exception);
                    if (result.Result == DtCorrectImageResult.ThrowException)
                    {
                        throw;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + CIwLogger.GetMethodName(), "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// 自動傾き補正を実施したページ確認イベントを通知
        /// </summary>
        private void commandRotatedPageEventHandler(IList<int> i_obj)
        {
            // Without subscribers the reported page list is dropped.
            if (RotatedPageEventHandler != null)
            {
                RotatedPageEventHandler(i_obj);
            }
        }

        /// <summary>
        /// 編集、編集履歴作成を行う<see cref="CDtImageCommandManager">CDtImageCommandManagerクラス</see>の
        /// インスタンスに実行を依頼する
        /// </summary>
        /// <param name="i_command">実行対象のイメージ編集コマンド</param>
        private void executeCommand(CDtImageCommand i_command)
        {
            CDtChangeEventArgs args = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + CIwLogger.GetMethodName(), "Argument1 = {0}",
                    i_command);

                // The change arguments returned by Do are passed unchanged to this object's
                // subscribers.
                args = m_commandManager.Do(i_command);
                if (ChangeEventHandler != null)
                {
                    ChangeEventHandler(args);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + CIwLogger.GetMethodName());
            }
        }

        #region 内部クラス

        /// <summary>
        /// Gives the caller a narrow view of one correction command: each page call delegates to
        /// it, and BeginCommand and EndCommand bracket its execution.
        /// </summary>
        private class CDtImageCorrectExecutor : IDtImageCorrectExecutor
        {
            public event Action<CDtChangeEventArgs> ChangeEventHandler;

            /// <summary>
            /// Not readonly because EndCommand sets it to null when the session ends.
            /// </summary>
            private CDtCorrectCommand m_correctCommand;

            public CDtImageCorrectExecutor(CDtCorrectCommand i_correctCommand)
            {
                m_correctCommand = i_correctCommand;
            }

            /// <summary>
            /// 初期化状態を返す
            /// </summary>
            public DtCorrectImageResult CanInitialized { get; private set; }

            /// <summary>
            /// 元画像を取得する
            /// </summary>
            /// <param name="i_pageIndex">画像を取得するページのページインデックス</param>
            /// <returns>補正対象画像</returns>
            public CDtImageCorrectInputData GetImage(int i_pageIndex)
            {
                CDtImageCorrectInputData source = null;
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + CIwLogger.GetMethodName(), "Argument1 = {0}",
                        i_pageIndex);

                    // The page index is passed to the command without any check here.
                    source = m_correctCommand.GetImageData(i_pageIndex);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + CIwLogger.GetMethodName(), "Return = {0}", source);
                }
                return source;
            }

            /// <summary>
            /// 指定された条件に従い、画像の補正を行う
            /// </summary>
            /// <remarks>
            /// 途中で補正を中断した場合は、nullが返却される
            /// </remarks>
            public CDtImageCorrectOutputData CorrectImage(
                int i_pageIndex,
                CDtImageCorrectInputData i_sourceImageData,
                CDtImageCorrectParameter i_imageCorrectParameter)
            {
                CDtImageCorrectOutputData destData = null;
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                        i_pageIndex,
                        i_sourceImageData,
                        i_imageCorrectParameter);
                    destData = m_correctCommand.Do(i_pageIndex, i_sourceImageData);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + CIwLogger.GetMethodName(), "Return = {0}", destData);
                }

                return destData;
            }

            /// <summary>
            /// 補正実行結果の画像を編集データに反映する
            /// </summary>
            public DtCorrectImageResult ReplaceImage(int i_pageIndex, CDtImageCorrectOutputData i_image, DtImageFormat i_imageFormat, int i_rotateAngle)
            {
                DtCorrectImageResult result = DtCorrectImageResult.None;
                
                try
                {
                    // The image is logged as a fixed label rather than its content.
                    CDtDefines.LOGGER.LogFunctionStart(
                        LOG_CLASS_NAME + CIwLogger.GetMethodName(),
                        "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                        i_pageIndex, "i_image", i_imageFormat, i_rotateAngle);
                    result = m_correctCommand.ReplaceImage(i_pageIndex, i_image, i_imageFormat, i_rotateAngle);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + CIwLogger.GetMethodName(), "Return = {0}", result);
                }
                return result;
            }

            /// <summary>
            /// Undo/Redoコマンドになる編集コマンドを開始する
            /// </summary>
            internal void BeginCommand()
            {
                // Until this runs, CanInitialized holds the enum's default value.
                CanInitialized = m_correctCommand.BeginExecute();
            }

            /// <summary>
            /// Undo/Redoコマンドになる編集コマンドを終了する
            /// </summary>
            /// <returns>画像補正処理結果</returns>
            internal CDtImageCorrectResult EndCommand()
            {
                // The change arguments go to listeners before the command reference is cleared,
                // and Result is read first because the reference is gone afterwards.
                CDtChangeEventArgs args = m_correctCommand.EndExecute();
                CDtImageCorrectResult result = m_correctCommand.Result;
                if (ChangeEventHandler != null)
                {
                    ChangeEventHandler(args);
                }

                // 画像補正完了後は、画像補正コマンドを保持しない。
                m_correctCommand = null;

                return result;
            }
        }

        #endregion 内部クラス
    }
}
