/*
 * Base converter that runs one conversion from start to cleanup. RunConvert rejects unsupported
 * documents, starts a writer watcher thread and, if that works, calls print. print keeps calling
 * the virtual ConvertPDF while it returns Retry, then checks the target file's attributes. On
 * failure RunConvert updates the writer environment and deletes any target file, and whenever it
 * started a watcher it then stops it. IsCompletedConversion takes a window message and decides
 * whether the writer is finished, and for the success notification it tests whether the target
 * file can be opened for writing. Dispose stops and releases a watcher that is still held.
 */
using System;
using System.Reflection;
using System.Security.Permissions;
using System.IO;
using Selnevel.elroVo.Common.OfficeInterop;

namespace Selnevel.elroVo.Writer.FileConvert
{
    /// <summary>
    /// すべてのコンバータ クラスの基になる抽象基本クラス。
    /// </summary>
    internal class CDtConverter : CDtCommonConverter
    {
        #region コンストラクタ
        /// <summary>
        /// クラスのコンストラクタです
        /// </summary>
        [EnvironmentPermissionAttribute(SecurityAction.Demand, Unrestricted = true)]
        internal CDtConverter()
            : base()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region パブリックメソッド
        /// <summary>
        /// m_disposed makes repeated calls do nothing; the watcher thread is stopped before the
        /// watcher is disposed, and the base class is disposed in both modes.
        /// </summary>
        protected override void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name
                    , "Argument1 = {0}", i_disposing);

                if (!m_disposed)
                {
                    if (i_disposing)
                    {
                        if (this.Watcher != null)
                        {
                            Watcher.TerminateThread();
                            Watcher.Dispose();
                            Watcher = null;
                        }
                    }
                    base.Dispose(i_disposing);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 変換を実行する。
        /// </summary>
        /// <returns>処理結果</returns>
        internal DtFileConvertResult RunConvert()
        {
            // Failure is returned for unsupported documents and when the watcher fails to start,
            // because print is not called in those cases.
            DtFileConvertResult result = DtFileConvertResult.Failure;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Disposeされていないかの確認
                verifyAccessBeforeDispose();

                // Only ErrorCode is set; no watcher is started, so nothing needs stopping.
                if (this.IsNotSupportDocument)
                {
                    // 変換対象外拡張子
                    ErrorCode = DtFileConvertErrorResult.FileNotSupported;
                }
                else
                {
                    // The watcher is started and initialized with this converter before print, so
                    // it is in place when the application starts printing.
                    DtFileConvertErrorResult wt = beginWriterWatchThread();

                    if (wt == DtFileConvertErrorResult.None)
                    {
                        result = print();

                        if (result == DtFileConvertResult.Failure)
                        {
                            // Called with true before any target file is removed.
                            UpdateWriterEnvironment(true);
                            // Only an existing target is deleted, so a failure before any output
                            // was written skips deletion.
                            if (File.Exists(this.TargetFilePath))
                            {
                                try
                                {
                                    File.Delete(this.TargetFilePath);
                                }
                                catch (Exception exp)
                                {
                                    CDtDefines.LOGGER.LogErrorException(exp);
                                    // Deletion errors of the listed argument, path, I/O and access
                                    // kinds are logged and ignored so Failure is still returned;
                                    // any other exception is rethrown.
                                    if (!(exp is System.ArgumentException) &&
                                         !(exp is System.ArgumentNullException) &&
                                         !(exp is System.IO.DirectoryNotFoundException) &&
                                         !(exp is System.IO.IOException) &&
                                         !(exp is System.NotSupportedException) &&
                                         !(exp is System.IO.PathTooLongException) &&
                                         !(exp is System.UnauthorizedAccessException))
                                    {
                                        throw;
                                    }
                                }
                            }
                        }
                    }

                    // Runs whenever a watcher start was attempted, even if it failed, in which
                    // case beginWriterWatchThread has already disposed it.
                    if (!TerminateWriterWatcher())
                    {
                        // Watch Thread の破棄に失敗した場合はログを採取
                        // ただし　本メソッドからは例外をスローしない
                        CDtDefines.LOGGER.LogError("Monitor Thread Stop Error");
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// PDF ファイルの作成が完了したことを判定する。
        /// </summary>
        /// <param name="i_message">Windowsメッセージ</param>
        /// <returns>変換完了の状態</returns>
        internal bool IsCompletedConversion(NativeMethods.MSG i_message)
        {
            bool isCompletedConversion = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name
                    , "Argument1 = {0}", i_message);

                // プリンタからの通知タイプ判定
                if (i_message.wParam == IntPtr.Zero)
                {
                    // PDFファイルの作成完了を待つ
                    isCompletedConversion = isCompletedPdfFileMaking();
                    // A zero wParam means the writer reports success, but completion is claimed
                    // only once the target file can be opened for appending; otherwise false is
                    // returned and IsWriterFinished is left unset.
                    if (isCompletedConversion)
                    {
                        IsWriterFinished = true;
                        // wParam is zero in this branch, so WriterReturnCode becomes 0.
                        WriterReturnCode = (int)i_message.wParam;
                        isCompletedConversion = true;
                    }
                }
                else
                {
                    // ドキュメントでのプリンタ中断
                    CDtDefines.LOGGER.LogError("Writer Aborted");

                    // Any non-zero wParam ends the conversion at once with that value as
                    // WriterReturnCode, e.g. wParam 5 gives WriterReturnCode 5.
                    IsWriterFinished = true;
                    WriterReturnCode = (int)i_message.wParam;
                    isCompletedConversion = true;
                }

            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", isCompletedConversion);
            }

            return isCompletedConversion;
        }

        /// <summary>
        /// PDF ファイルの変換を行う。
        /// </summary>
        /// <returns>処理結果</returns>
        internal virtual DtFileConvertResult ConvertPDF()
        {
            // The base implementation does nothing and returns Failure, so print's Retry loop ends
            // after one call for converters that do not override it.
            DtFileConvertResult result = DtFileConvertResult.Failure;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region プライベートメソッド
        /// <summary>
        /// プリンタ状態監視スレッドの開始処理を実行する
        /// </summary>
        /// <returns>処理結果</returns>
        [EnvironmentPermissionAttribute(SecurityAction.Demand, Unrestricted = true)]
        private DtFileConvertErrorResult beginWriterWatchThread()
        {
            // Stays None unless a step fails. OutOfMemory and Other lead to watcher cleanup, and
            // any other exception is rethrown after cleanup.
            DtFileConvertErrorResult errorResult = DtFileConvertErrorResult.None;
            CDtWriterWatcher writerWatcher = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                writerWatcher = new CDtWriterWatcher();
                if (writerWatcher != null)
                {
                    // スレッド開始
                    bool threadResult = writerWatcher.BeginThread();
                    // Order matters: the thread must start, then its message window is checked,
                    // and only then is the watcher initialized with this converter and stored in
                    // Watcher.
                    if (threadResult)
                    {
                        // ウィンドウハンドルチェック
                        threadResult = writerWatcher.CheckMessageReceiver();
                        if (threadResult)
                        {
                            // データセットアップ
                            writerWatcher.Initialize(this);
                            this.Watcher = writerWatcher;
                        }
                        else
                        {
                            errorResult = DtFileConvertErrorResult.Other;
                            CDtCommon.LogDtFcnvConvertError(errorResult, "CheckWatchWindow");
                        }
                    }
                    else
                    {
                        errorResult = DtFileConvertErrorResult.Other;
                        CDtCommon.LogDtFcnvConvertError(errorResult, "BeginThread failure");
                    }
                }

                // After a failed step the half-started watcher thread is stopped and the watcher
                // disposed.
                if (errorResult == DtFileConvertErrorResult.OutOfMemory ||
                    errorResult == DtFileConvertErrorResult.Other)
                {
                    if (writerWatcher != null)
                    {
                        writerWatcher.TerminateThread();
                        writerWatcher.Dispose();
                        this.Watcher = null;
                    }
                }
            }
            catch (OutOfMemoryException exp)
            {
                // OutOfMemoryException is turned into an OutOfMemory result instead of
                // propagating.
                CDtDefines.LOGGER.LogErrorException(exp);
                errorResult = DtFileConvertErrorResult.OutOfMemory;
                if (writerWatcher != null)
                {
                    writerWatcher.TerminateThread();
                    writerWatcher.Dispose();
                    this.Watcher = null;
                }
            }
            catch (Exception exp)
            {
                if (writerWatcher != null)
                {
                    writerWatcher.TerminateThread();
                    writerWatcher.Dispose();
                    this.Watcher = null;
                }

                CDtDefines.LOGGER.LogErrorException(exp);
                // Other exceptions are logged and rethrown after cleanup, so they propagate out of
                // RunConvert.
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", errorResult);
            }
            return errorResult;
        }

        /// <summary>
        /// Treats the target PDF as complete when it exists and can be opened for appending; an I/O
        /// error such as a sharing violation while the writer still has it open means it is not
        /// ready.
        /// </summary>
        private bool isCompletedPdfFileMaking()
        {
            bool isCompletedPdfFileMaking = false;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                string fileName = TargetFilePath;
                StreamWriter streamWriter = null;

                if (!string.IsNullOrEmpty(fileName))
                {
                    if (File.Exists(fileName))
                    {
                        try
                        {
                            // Opening in append mode does not truncate, so the check leaves an
                            // already written PDF intact, and the writer is closed without
                            // writing.
                            streamWriter = new StreamWriter(fileName, true);
                        }
                        catch (Exception exp)
                        {
                            CDtDefines.LOGGER.LogErrorException(exp);
                            // The listed open failures mean the file is not ready and give false;
                            // any other exception is rethrown.
                            if (!(exp is System.IO.PathTooLongException) &&
                                 !(exp is System.UnauthorizedAccessException) &&
                                 !(exp is System.ArgumentNullException) &&
                                 !(exp is System.ArgumentException) &&
                                 !(exp is System.IO.DirectoryNotFoundException) &&
                                 !(exp is System.IO.IOException) &&
                                 !(exp is System.Security.SecurityException))
                            {
                                throw;
                            }
                        }
                        finally
                        {
                            // streamWriter is non-null only if the open succeeded, and that alone
                            // marks the file as complete.
                            if (streamWriter != null)
                            {
                                streamWriter.Close();
                                isCompletedPdfFileMaking = true;
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", isCompletedPdfFileMaking);
            }

            return isCompletedPdfFileMaking;
        }

        /// <summary>
        /// 印刷処理を実行する
        /// </summary>
        /// <returns>処理結果</returns>
        private DtFileConvertResult print()
        {
            // Starts at Retry so ConvertPDF runs at least once; it is called again after every
            // Retry, with no limit on attempts.
            DtFileConvertResult result = DtFileConvertResult.Retry;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                while (result == DtFileConvertResult.Retry)
                {
                    result = ConvertPDF();
                }

                // Output file acuusition check
                if (result == DtFileConvertResult.Success)
                {
                    FileAttributes atribute = System.IO.File.GetAttributes(this.TargetFilePath);
                    if ((atribute & FileAttributes.Normal) != (Int32)0)
                    {
                        result = DtFileConvertResult.Failure;
                        this.ErrorCode = DtFileConvertErrorResult.Other;
                        string log = "fileAttributes=" + atribute;
                        CDtCommon.LogDtFcnvConvertError(this.ErrorCode, log);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }
        #endregion
    }
}
