//--------------------------------------------------
//include
//--------------------------------------------------
using System;
using System.IO;
using System.Threading;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Security;
using System.Security.Permissions;

using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Common.OfficeInterop;
using Selnevel.elroVo.Common.Utility;

namespace Selnevel.elroVo.Writer.FileConvert
{
    using Selnevel.elroVo.Writer.FileConvert;
    using System.Diagnostics.CodeAnalysis;



    /// <summary>
    /// FileConvert
    /// </summary>
    public class CDtFileConverter : IDisposable
    {
        #region public constructor/destructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtFileConverter()
        {
            CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            try
            {
                m_mutexWriter = IntPtr.Zero;
                m_disposed = false;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // Public entry point for callers and using blocks. It runs the shared cleanup with
            // i_disposing true, then tells the garbage collector not to finalize this object.
            CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            try
            {
                this.Dispose(true);
                // Runs only after Dispose(true) returns, so if cleanup throws, finalization is not
                // suppressed.
                GC.SuppressFinalize(this);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="i_disposing">Disposing</param>
        protected virtual void Dispose(Boolean i_disposing)
        {
            // Cleanup is the same whether i_disposing is true or false. The flag is logged but
            // never tested, and the only resource released is the native mutex handle.
            CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_disposing);
            try
            {
                // The m_disposed guard makes repeated Dispose calls harmless: the second and later
                // calls do nothing.
                if (!this.m_disposed)
                {
                    // If the writer lock is still held, the mutex is released and its handle
                    // closed here. Disposing without calling UnLockWriter therefore still gives
                    // the lock up.
                    if (this.m_mutexWriter != IntPtr.Zero)
                    {
                        NativeMethods.ReleaseMutex(this.m_mutexWriter);
                        NativeMethods.CloseHandle(this.m_mutexWriter);
                        // Reset after closing so that no later zero check sees a handle that is
                        // already closed.
                        this.m_mutexWriter = IntPtr.Zero;
                    }
                    // From here on, LockWriter, UnLockWriter, ConvertFile and GetWriterName throw
                    // ObjectDisposedException through verifyAccessBeforeDispose.
                    this.m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region public method

        /// <summary>
        /// LockWriter
        /// </summary>
        /// <param name="i_timeout">タイムアウト</param>
        [System.CLSCompliant(false)]
        [EnvironmentPermission(SecurityAction.Demand, Unrestricted = true)]
        public void LockWriter(uint i_timeout)
        {
            // Takes the cross-process writer lock that lockWriterFunction creates, waiting up to
            // i_timeout milliseconds. The handle is kept in m_mutexWriter until UnLockWriter or
            // Dispose releases it.
            CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_timeout);
            try
            {
                this.verifyAccessBeforeDispose();

                // A second LockWriter call on the same instance while the lock is held returns at
                // once without waiting again, so one UnLockWriter call releases it.
                if (this.m_mutexWriter == IntPtr.Zero)
                {
                    DtLockWriterResult result = DtLockWriterResult.Success;

                    // lockWriterFunction returns a non-zero handle only when its result is
                    // Success. On every other outcome it has already closed the handle and returns
                    // zero.
                    m_mutexWriter = lockWriterFunction(i_timeout, out result);

                    if (IntPtr.Zero == m_mutexWriter)
                    {
                        // A zero handle becomes an exception. Timeout becomes TimeoutException.
                        // Failure, any other value, and even Success paired with a zero handle
                        // become InvalidOperationException.
                        switch (result)
                        {
                            case DtLockWriterResult.Timeout:
                                CDtDefines.LOGGER.LogError("LockWriter load error");
                                TimeoutException timeoutex = new TimeoutException();
                                CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", timeoutex.Message, timeoutex.InnerException);
                                throw timeoutex;
                            case DtLockWriterResult.Success:
                            case DtLockWriterResult.Failure:
                            default:
                                CDtDefines.LOGGER.LogError("LockWriter Failure");
                                InvalidOperationException failureex = new InvalidOperationException();
                                CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", failureex.Message, failureex.InnerException);
                                throw failureex;
                        }
                    }
                }
            }
            catch (CDtAPIException ex)
            {
                // Both catch blocks log and rethrow with a bare throw, so the caller receives the
                // original exception and stack.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// UnLockWriter
        /// </summary>
        [EnvironmentPermission(SecurityAction.Demand, Unrestricted = true)]
        public void UnLockWriter()
        {
            // Releases the lock taken by LockWriter. Calling it while no lock is held only logs an
            // error and returns normally; it does not throw.
            CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            try
            {
                this.verifyAccessBeforeDispose();

                // This check on m_mutexWriter decides between releasing and logging.
                // unLockWriterFunction repeats the same test on its own copy of the handle.
                if (this.m_mutexWriter != IntPtr.Zero)
                {
                    unLockWriterFunction();
                }
                else
                {
                    CDtDefines.LOGGER.LogError("UnlockWriter no lock");
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// FileConvert
        /// </summary>
        /// <param name="i_timeOut">i_timeOut</param>
        /// <param name="i_isHideApplication">Hide Office Application</param>
        /// <param name="i_sourceFilePath">SourceFilePath</param>
        /// <param name="i_targetFilePath">TargetFilePath</param>
        /// <param name="i_callbackFunction">CallbackFunction</param>
        [System.CLSCompliant(false)]
        [EnvironmentPermission(SecurityAction.Demand, Unrestricted = true)]
        public void ConvertFile(
                               uint i_timeOut,
                               Boolean i_isHideApplication,
                               string i_sourceFilePath,
                               string i_targetFilePath,
                               FileConvertCallback i_callbackFunction)
        {
            // Starts as Failure, so a throw before convertFileFunction returns never leaves a
            // stale Success value behind.
            DtFileConvertResult result = DtFileConvertResult.Failure;
            CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_timeOut, i_isHideApplication, i_sourceFilePath, i_targetFilePath, i_callbackFunction);
            try
            {
                verifyAccessBeforeDispose();

                // Validation runs in a fixed order and stops at the first failure: zero timeout,
                // null or empty source, null or empty target, source length, target length, then
                // source existence. Each check throws ArgumentException naming the parameter,
                // except the missing source, which throws FileNotFoundException.
                if (i_timeOut == 0)
                {
                    ArgumentException argumentex = new ArgumentException("FileConvert Parameter i_timeout 0", "i_timeOut");
                    CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", argumentex.Message, argumentex.InnerException);
                    throw argumentex;
                }
                if (string.IsNullOrEmpty(i_sourceFilePath))
                {
                    ArgumentException argumentex = new ArgumentException("FileConvert Parameter i_sourceFilePath null or empty", "i_sourceFilePath");
                    CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", argumentex.Message, argumentex.InnerException);
                    throw argumentex;
                }
                if (string.IsNullOrEmpty(i_targetFilePath))
                {
                    ArgumentException argumentex = new ArgumentException("FileConvert Parameter i_targetFilePath null or empty", "i_targetFilePath");
                    CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", argumentex.Message, argumentex.InnerException);
                    throw argumentex; ;
                }
                // A path of 771 characters or more is rejected, while a 770-character path passes.
                // The target path gets the same limit just below.
                if (i_sourceFilePath.Length >= 771)
                {
                    ArgumentException argumentex = new ArgumentException("FileConvert Parameter i_sourceFilePath Length over", "i_sourceFilePath");
                    CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", argumentex.Message, argumentex.InnerException);
                    throw argumentex;
                }
                if (i_targetFilePath.Length >= 771)
                {
                    ArgumentException argumentex = new ArgumentException("FileConvert Parameter i_targetFilePath Length over", "i_targetFilePath");
                    CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", argumentex.Message, argumentex.InnerException);
                    throw argumentex; ;
                }

                // Only the source is checked on disk. The target path is not checked for existence
                // here.
                FileInfo sourceFileInfo = new FileInfo(i_sourceFilePath);
                if (!sourceFileInfo.Exists)
                {
                    CDtDefines.LOGGER.LogError("FileConvert Source File Not Found");
                    FileNotFoundException fileNotFoundEx = new FileNotFoundException();
                    CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", fileNotFoundEx.Message, fileNotFoundEx.InnerException);
                    throw fileNotFoundEx;
                }

                // convertData carries the paths into the converter and carries the detailed error
                // code back out. Result starts as None and is overwritten by convertFileFunction.
                CDtConvertData convertData = new CDtConvertData();
                convertData.SourceFilePath = i_sourceFilePath;
                convertData.TargetFilePath = i_targetFilePath;
                convertData.Result = DtFileConvertErrorResult.None;

                result = convertFileFunction(i_timeOut, i_isHideApplication, i_callbackFunction, convertData);

                // Success returns normally, and Cancel throws CDtAPIException with code 1. Failure
                // and any other value become an exception chosen from convertData.Result.
                switch (result)
                {
                    case DtFileConvertResult.Success:
                        break;
                    case DtFileConvertResult.Cancel:
                        // Code 1 is the value the CDtAPIException catch block compares ErrorCode
                        // against to skip logging, so a cancel is rethrown without an error log
                        // entry.
                        CDtAPIException ex = new CDtAPIException(0x00000001u);
                        throw ex;
                    case DtFileConvertResult.Failure:
                    default:
                        // Three error codes map to standard .NET exceptions. Every other code,
                        // including None, FileNotSupported and WriterNotFound, becomes a
                        // CDtAPIException carrying the numeric code.
                        switch (convertData.Result)
                        {
                            case DtFileConvertErrorResult.InvalidParameter:
                                CDtDefines.LOGGER.LogError("FileConvert Invalid Parameter");
                                ArgumentException arguementex = new ArgumentException("FileConvert Invalid Parameter");
                                CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", arguementex.Message, arguementex.InnerException);
                                throw arguementex;
                            case DtFileConvertErrorResult.FileNotFound:
                                CDtDefines.LOGGER.LogError("FileConvert File Not Found");
                                FileNotFoundException fileNotFoundEx = new FileNotFoundException("FileConvert File Not Found");
                                CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", fileNotFoundEx.Message, fileNotFoundEx.InnerException);
                                throw fileNotFoundEx;
                            case DtFileConvertErrorResult.OutOfMemory:
                                CDtDefines.LOGGER.LogError("FileConvert File Out Of Memory");
                                OutOfMemoryException outOfMemoryEx = new OutOfMemoryException("FileConvert File Out Of Memory");
                                CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", outOfMemoryEx.Message, outOfMemoryEx.InnerException);
                                throw outOfMemoryEx;
                            default:
                                CDtDefines.LOGGER.LogError("FileConvert Failure");
                                // The checked cast throws OverflowException if the enum value is
                                // negative. That exception then goes through the general catch
                                // below instead of a CDtAPIException being thrown.
                                CDtAPIException convertEx = new CDtAPIException(checked((uint)convertData.Result));
                                CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", convertEx.Message, convertEx.InnerException);
                                throw convertEx;
                        }
                }
            }
            catch (CDtAPIException ex)
            {
                // Compares against 1, the cancel code thrown above. Every other API error code is
                // logged before rethrowing.
                if (ex.ErrorCode != 0x0001)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                }
                throw;
            }
            catch (Exception ex)
            {
                // Argument, file-not-found and out-of-memory exceptions built above pass through
                // here, are logged again and are rethrown unchanged.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// GetWriterName
        /// </summary>
        /// <returns>GetWriterName</returns>
        [EnvironmentPermission(SecurityAction.Demand, Unrestricted = true)]
        public string GetWriterName()
        {
            // Returns the queue name reported by CDtWriterFinder, or an empty string when none is
            // found. convertFileFunction treats an empty name as WriterNotFound.
            string writerName = "";
            CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            try
            {
                verifyAccessBeforeDispose();

                // A new finder is created on every call, so nothing about the writer is cached
                // between conversions.
                CDtWriterFinder writerFinder = new CDtWriterFinder();

                string writerDriver = "";
                string queueName = "";
                // Only the queue-name output is used; the driver output is discarded.
                if (writerFinder.Find(out writerDriver, out queueName))
                {
                    writerName = queueName;
                }
                else
                {
                    // A lookup failure is reported through the empty return value, not an
                    // exception. Exceptions thrown by the finder itself are not caught and
                    // propagate after the end log.
                    CDtDefines.LOGGER.LogError("FindWriter Error");
                    writerName = "";
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", writerName);
            }
            return writerName;
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns>オーバーライド文字列</returns>
        public override string ToString()
        {
            // Returns the namespace-qualified type name without logging, unlike the other members.
            return this.GetType().FullName;
        }

        #endregion

        #region private static method
        /// <summary>
        /// ファイル変換用コールバック
        /// </summary>
        /// <param name="i_status">ステータス</param>
        /// <param name="i_convertData">変換用データ</param>
        /// <param name="i_userData">ユーザデータ</param>
        /// <returns>ユーザ処理結果</returns>
        private static CDtFileConvertCallBackResult convertFileCallback(DtProcedureStatus i_status, CDtConvertData i_convertData, IntPtr i_userData)
        {
            // Runs as the InternalFileConvertCallback that convertFileFunction hands to the
            // converter. It turns the user-data pointer back into the caller's FileConvertCallback
            // and forwards the status. The result stays null when the pointer, the handle target
            // or the callback is missing.
            CDtFileConvertCallBackResult result = null;
            CDtDefines.LOGGER.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_status, i_convertData, i_userData);
            try
            {
                if (i_userData != IntPtr.Zero)
                {
                    // The pointer comes from GCHandle.ToIntPtr in convertFileFunction. It is valid
                    // only until that method frees the handle after the conversion runs.
                    GCHandle handle = GCHandle.FromIntPtr(i_userData);
                    CDtCallbackInformation callbackInfo = handle.Target as CDtCallbackInformation;
                    if (callbackInfo != null)
                    {
                        if (callbackInfo.Callback != null)
                        {
                            // A direct enum cast, so DtProcedureStatus values pass to
                            // DtFileConvertStatus by number, without any mapping.
                            DtFileConvertStatus fileConvertStatus = (DtFileConvertStatus)i_status;
                            // Example: a source ending in "Mail.MSG" gives the extension ".MSG",
                            // which matches ".msg" under the case-insensitive compare and sets
                            // isMailFile to true. "Mail.msgx" gives ".msgx" and stays false.
                            string extension = Path.GetExtension(i_convertData.SourceFilePath);
                            bool isMailFile = false;
                            if (0 == string.Compare(".msg", extension, StringComparison.CurrentCultureIgnoreCase))
                            {
                                isMailFile = true;
                            }
                            // The user callback's return value, which may be null, goes back to
                            // the converter unchanged.
                            result = callbackInfo.Callback(fileConvertStatus, isMailFile);
                        }
                        else
                        {
                            // This branch is reached when ConvertFile was called without a
                            // callback. In that case convertFileFunction has also switched the
                            // timeout to infinite.
                            CDtDefines.LOGGER.LogError("convertFileCallback callbackInfo.Callback == null");
                        }
                    }
                    else
                    {
                        CDtDefines.LOGGER.LogError("convertFileCallback callbackInfo == null");
                    }
                }
                else
                {
                    CDtDefines.LOGGER.LogError("convertFileCallback i_userdata == null");
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", result);
            }
            return result;
        }
        #endregion

        #region private method
        /// <summary>
        /// lockWriterFunction
        /// </summary>
        /// <param name="i_timeout">ロックタイムアウト</param>
        /// <param name="o_result">処理結果</param>
        /// <returns>ミューテックス</returns>
        [EnvironmentPermission(SecurityAction.Demand, Unrestricted = true)]
        private IntPtr lockWriterFunction(
                                      uint i_timeout,
                                      out DtLockWriterResult o_result)
        {
            // Creates or opens the named mutex and waits to own it. It returns the owned handle on
            // Success and zero on any other outcome, with o_result telling which.
            string mutexName = "";
            // Assigned first so that every path, including an exception, leaves a defined result.
            // The finally block relies on it to decide whether to close the handle.
            o_result = DtLockWriterResult.Failure;
            IntPtr mutexHandle = IntPtr.Zero;
            CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_timeout, o_result);
            try
            {
                // The name becomes "Local\dtFCNVRT_Library". The "Local\" prefix puts it in the
                // per-session namespace of Windows named objects, so only processes in the same
                // session contend for it.
                mutexName = (DT_LOCK_MUTEX_PREFIX + DT_LOCK_MUTEXNAME);

                if (!string.IsNullOrEmpty(mutexName))
                {
                    // initialOwner is false, so creating the mutex does not take ownership;
                    // ownership comes only from the wait below. If the mutex already exists, the
                    // existing one is opened instead.
                    mutexHandle = NativeMethods.CreateMutex(IntPtr.Zero, false, mutexName);

                    if (mutexHandle != IntPtr.Zero)
                    {
                        // 183 is ERROR_ALREADY_EXISTS, meaning another creator made the mutex
                        // first. This is only logged; the wait still proceeds normally.
                        if (Marshal.GetLastWin32Error() == 183)
                        {
                            CDtDefines.LOGGER.LogError("CreateMutex ERROR_ALREADY_EXISTS mutexName={0}", mutexName);
                        }
                        // Blocks for up to i_timeout milliseconds. Win32 mutexes are owned per
                        // thread, so the lock belongs to the thread that makes this call.
                        uint result = NativeMethods.WaitForSingleObject(mutexHandle, i_timeout);

                        switch (result)
                        {
                            // 0 (WAIT_OBJECT_0) is a normal acquire. 128 (WAIT_ABANDONED) means
                            // the previous owner ended without releasing, but ownership still
                            // passes here, so both count as Success.
                            case 0:
                            case 128:
                                o_result = DtLockWriterResult.Success;
                                break;
                            // 258 is WAIT_TIMEOUT, which LockWriter turns into TimeoutException.
                            case 258:
                                o_result = DtLockWriterResult.Timeout;
                                break;
                            // Any other wait result counts as Failure, which LockWriter reports as
                            // InvalidOperationException.
                            default:
                                o_result = DtLockWriterResult.Failure;
                                break;
                        }
                    }
                    else
                    {
                        // CreateMutex returned zero. The Win32 error code is logged together with
                        // the name, and zero is returned.
                        o_result = DtLockWriterResult.Failure;
                        int error = Marshal.GetLastWin32Error();
                        CDtDefines.LOGGER.LogError("CreateMutex error={0}, mutexName={1}", error, mutexName);
                    }
                }
                else
                {
                    o_result = DtLockWriterResult.Failure;
                    CDtDefines.LOGGER.LogError("DtFcnv_LockWriter DtMakeUserMutexName Error");
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the body are swallowed and turned into Failure, so the caller
                // learns of them only through o_result.
                o_result = DtLockWriterResult.Failure;
                CDtDefines.LOGGER.LogErrorException(ex);
            }
            finally
            {
                // On every outcome except Success, any handle that was obtained is released and
                // closed here, so the returned value is zero.
                if (!DtLockWriterResult.Success.Equals(o_result))
                {
                    if (mutexHandle != IntPtr.Zero)
                    {
                        NativeMethods.ReleaseMutex(mutexHandle);
                        NativeMethods.CloseHandle(mutexHandle);
                        mutexHandle = IntPtr.Zero;
                    }
                }
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0} : Result1 = {1}", mutexName, o_result);
            }
            return mutexHandle;
        }

        /// <summary>
        /// unLockWriterFunction
        /// </summary>
        [EnvironmentPermission(SecurityAction.Demand, Unrestricted = true)]	
        private void unLockWriterFunction()
        {
            // Copies the field so that release and close act on one value. The field is cleared
            // only after both calls succeed.
            IntPtr localMutexHandle = this.m_mutexWriter;
            CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            try
            {
                // ReleaseMutex succeeds only on the thread that owns the mutex, so UnLockWriter
                // must run on the thread that called LockWriter. If it returns false, nothing is
                // logged and m_mutexWriter keeps the handle.
                if (localMutexHandle != IntPtr.Zero)
                {
                    // ミューテックスの解放
                    if (NativeMethods.ReleaseMutex(localMutexHandle))
                    {
                        // ミューテックスのクローズ
                        if (!NativeMethods.CloseHandle(localMutexHandle))
                        {
                            // Release succeeded but close failed: the lock is already given up,
                            // yet m_mutexWriter keeps the handle, and Dispose will later try to
                            // release and close it again.
                            int error = Marshal.GetLastWin32Error();
                            CDtDefines.LOGGER.LogError("UnlockWriter CloseHandle error={0}, mutex={1}", error, localMutexHandle);
                        }
                        else
                        {
                            // Clearing the field here lets a later LockWriter call create and wait
                            // on a fresh handle.
                            this.m_mutexWriter = IntPtr.Zero;
                        }
                    }
                }
                else
                {
                    // UnLockWriter checks for a zero handle before calling, so this branch is not
                    // reached from there.
                    CDtDefines.LOGGER.LogError("UnlockWriter Parametor null");
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// convertFileFunction
        /// </summary>
        /// <param name="i_timeOut">i_timeOut</param>
        /// <param name="i_isHideApplication">Hide Office Application</param>
        /// <param name="i_callbackFunction">CallbackFunction</param>
        /// <param name="io_convertData">convertData</param>
        /// <returns>Convert Function Result</returns>
        private DtFileConvertResult convertFileFunction(uint i_timeOut, Boolean i_isHideApplication, FileConvertCallback i_callbackFunction, CDtConvertData io_convertData)
        {
            // Reports through two channels: the return value, and io_convertData.Result, which
            // ConvertFile uses to choose the exception on Failure. Exceptions from the body are
            // mapped to Failure with the OutOfMemory or Other code.
            DtFileConvertResult returnResult = DtFileConvertResult.Failure;
            // Declared outside the try so the outer finally can dispose whichever converter is
            // current, including the retry converter.
            CDtConverter converter = null;
            CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_timeOut, i_isHideApplication, i_callbackFunction, io_convertData);
            try
            {
                // A single delegate to the static convertFileCallback. The caller's callback is
                // reached through the user-data handle, not captured by the delegate.
                InternalFileConvertCallback internalCallback = new InternalFileConvertCallback(CDtFileConverter.convertFileCallback);

                CDtCallbackInformation callInformation = new CDtCallbackInformation();
                callInformation.Callback = i_callbackFunction;

                // The GCHandle keeps callInformation reachable while the converter holds only its
                // IntPtr form. The inner finally frees it whether or not the conversion succeeded.
                GCHandle internalUserData = GCHandle.Alloc(callInformation);
                try
                {
                    // Also runs the disposed check and a fresh writer lookup. The resulting name
                    // is passed to the converter.
                    string writerName = GetWriterName();

                    if (!string.IsNullOrEmpty(writerName))
                    {
                        // With no callback, the timeout is replaced by CDtCommon.INFINITE. If that
                        // constant is outside the uint range, the checked cast throws and the
                        // error is reported as Other.
                        if (i_callbackFunction == null)
                        {
                            i_timeOut = checked((uint)CDtCommon.INFINITE);
                        }

                        // The document type is decided from the source path alone. Each supported
                        // type gets exactly one converter class.
                        DtDocumentType docType = CDtDocumentTypes.GetDocumentType(io_convertData.SourceFilePath);

                        switch (docType)
                        {
                            case DtDocumentType.Word:
                                converter = new CDtWordConverter();
                                break;
                            case DtDocumentType.Excel:
                                converter = new CDtExcelConverter();
                                break;
                            case DtDocumentType.PowerPoint:
                                converter = new CDtPowerPointConverter();
                                break;
                            case DtDocumentType.Application:
                                converter = new CDtApplicationConverter();
                                break;
                            // Unsupported or unknown types set an error code and leave converter
                            // null, so nothing runs and Failure is returned. ConvertFile then
                            // throws CDtAPIException with that code.
                            case DtDocumentType.NotSupported:
                                io_convertData.Result = DtFileConvertErrorResult.FileNotSupported;
                                break;
                            default:
                                io_convertData.Result = DtFileConvertErrorResult.Other;
                                break;
                        }

                        if (converter != null)
                        {
                            // The first attempt and the retry receive identical settings and the
                            // same io_convertData instance, so the retry sees whatever the first
                            // attempt wrote into it.
                            converter.SetConvertData(i_timeOut, i_isHideApplication, internalCallback, GCHandle.ToIntPtr(internalUserData), writerName, io_convertData);
                            returnResult = converter.RunConvert();

                            // Example: a Word file whose first run returns Failure with WordPrint
                            // is run again once through CDtApplicationConverter with
                            // DtPrintMethod.Print. A Failure with FileNotFound is not retried.
                            if (isRetryPDFConvert(returnResult, converter.ErrorCode))
                            {
                                // The first converter is disposed before its replacement is built.
                                // Nulling the variable keeps the outer finally from disposing it
                                // twice if the new constructor throws.
                                converter.Dispose();
                                converter = null;
                                converter = new CDtApplicationConverter(DtPrintMethod.Print);
                                converter.SetConvertData(i_timeOut, i_isHideApplication, internalCallback, GCHandle.ToIntPtr(internalUserData), writerName, io_convertData);

                                returnResult = converter.RunConvert();
                            }

                            // The last run's error code overwrites io_convertData.Result, so after
                            // a retry only the retry's code is reported.
                            io_convertData.Result = converter.ErrorCode;
                        }
                    }
                    else
                    {
                        // No writer found means nothing is converted and returnResult stays
                        // Failure. ConvertFile then throws CDtAPIException carrying the
                        // WriterNotFound code.
                        CDtCommon.LogDtFcnvConvertError(DtFileConvertErrorResult.WriterNotFound, "");
                        io_convertData.Result = DtFileConvertErrorResult.WriterNotFound;
                    }
                }
                finally
                {
                    // The IsAllocated check keeps Free from being called on a handle that is not
                    // allocated.
                    if (internalUserData.IsAllocated)
                    {
                        internalUserData.Free();
                    }
                }
            }
            catch (OutOfMemoryException ex)
            {
                // The OutOfMemory code is turned back into an OutOfMemoryException by ConvertFile,
                // with its own message.
                CDtDefines.LOGGER.LogErrorException(ex);
                io_convertData.Result = DtFileConvertErrorResult.OutOfMemory;
                returnResult = DtFileConvertResult.Failure;
            }
            catch (Exception ex)
            {
                // Any other exception, including one thrown inside a converter, is flattened to
                // Other and surfaces from ConvertFile as a CDtAPIException.
                CDtDefines.LOGGER.LogErrorException(ex);
                io_convertData.Result = DtFileConvertErrorResult.Other;
                returnResult = DtFileConvertResult.Failure;
            }
            finally
            {
                // Runs after the catch blocks, so the converter is disposed even when RunConvert
                // throws.
                if (converter != null)
                {
                    converter.Dispose();
                    converter = null;
                }
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0} : Result1 = {1}", returnResult, io_convertData);
            }
            return returnResult;
        }

        /// <summary>
        /// アクセス前の確認
        /// </summary>
        private void verifyAccessBeforeDispose()
        {
            // Called first by LockWriter, UnLockWriter, ConvertFile and GetWriterName, so use
            // after Dispose fails fast instead of touching a closed handle.
            if (m_disposed)
            {
                string name = this.GetType().FullName;
                ObjectDisposedException objectDisposedEx = new ObjectDisposedException(name);
                CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", objectDisposedEx.Message, objectDisposedEx.InnerException);
                throw objectDisposedEx;
            }
        }

        /// <summary>
        /// 印刷による再変換を行うかの判定
        /// </summary>
        /// <param name="i_convertResult">Convert Result</param>
        /// <param name="i_convertErrorResult">Convert Error Result</param>
        /// <returns>isRetryPDFConvert</returns>
        private static bool isRetryPDFConvert(DtFileConvertResult i_convertResult, DtFileConvertErrorResult i_convertErrorResult)
        {
            // Only a Failure whose code is one of the six Word, Excel or PowerPoint initialize or
            // print errors qualifies for the print-based retry.
            bool isRetry = false;
            // Example: (Failure, ExcelPrint) gives true, while (Success, ExcelPrint) and (Failure,
            // FileNotSupported) give false. A Cancel result never retries.
            if (i_convertResult == DtFileConvertResult.Failure)
            {
                switch (i_convertErrorResult)
                {
                    case DtFileConvertErrorResult.WordInitialize:
                    case DtFileConvertErrorResult.WordPrint:
                    case DtFileConvertErrorResult.ExcelInitialize:
                    case DtFileConvertErrorResult.ExcelPrint:
                    case DtFileConvertErrorResult.PowerPointInitialize:
                    case DtFileConvertErrorResult.PowerPointPrint:
                        isRetry = true;
                        break;
                    default:
                        break;
                }
            }
            return isRetry;
        }

        #endregion

        #region private fields
        /// <summary>
        /// 例外発生時の展開書式
        /// </summary>
        private const string ELROVO_EXCEPTION_FORMAT = "{0}, InnerException : {1}";

        /// <summary>
        /// writer参照ロック用ミューテックス名
        /// </summary>
        private const string DT_LOCK_MUTEXNAME = "dtFCNVRT_Library";

        /// <summary>
        /// writer参照ロック用ミューテックスプレフィックス文字列
        /// </summary>
        private const string DT_LOCK_MUTEX_PREFIX = @"Local\";

        /// <summary>
        /// ミューテックスのハンドル
        /// </summary>
        private IntPtr m_mutexWriter;

        /// <summary>
        /// 開放
        /// </summary>
        private bool m_disposed;
        #endregion
    }

    /// <summary>
    /// CallBack処理結果
    /// </summary>
    public class CDtFileConvertCallBackResult
    {
        /// <summary>
        /// タイムアウト時の処理区分が取得、設定できます。
        /// </summary>
        public DtTimeoutPostProcessing TimeoutPostProcessing { get; set; }

        /// <summary>
        /// 引き伸ばしの時間を取得、設定できます。[ミリ秒]
        /// </summary>
        [CLSCompliant(false)]
        public uint Timeout { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtFileConvertCallBackResult()
        {
            // The constructor only logs. TimeoutPostProcessing starts at its enum's zero value and
            // Timeout at 0 until the callback sets them.
            CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            try
            {
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        #region public method
        /// <summary>
        /// ToString
        /// </summary>
        /// <returns>オーバーライド文字列</returns>
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "TimeoutPostProcessing: {0} Timeout: {1}", TimeoutPostProcessing, Timeout);
        }

        /// <summary>
        /// 指定オブジェクトと比較
        /// </summary>
        /// <param name="obj">オブジェクト</param>
        /// <returns>等価判定結果</returns>
        public override bool Equals(object obj)
        {
            // Value equality on both properties; null or another type gives false. Example: two
            // separate instances that share a TimeoutPostProcessing and have Timeout 5000 are
            // equal.
            bool returnvalue = false;
            CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", obj);
            try
            {
                CDtFileConvertCallBackResult equalsObj = obj as CDtFileConvertCallBackResult;
                if (equalsObj != null)
                {
                    returnvalue = (this.TimeoutPostProcessing == equalsObj.TimeoutPostProcessing) && (this.Timeout == equalsObj.Timeout);
                }
                else
                {
                    returnvalue = false;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", returnvalue);
            }
            return returnvalue;
        }

        /// <summary>
        /// ハッシュコードを返す
        /// </summary>
        /// <returns>ハッシュコード</returns>
        public override int GetHashCode()
        {
            int returnvalue = 0;
            CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            try
            {
                // XOR of the two member hashes, so any two objects that Equals calls equal always
                // get the same hash code.
                returnvalue = this.TimeoutPostProcessing.GetHashCode() ^ this.Timeout.GetHashCode();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", returnvalue);
            }
            return returnvalue;
        }
        #endregion
    }	
}
