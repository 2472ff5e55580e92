/*
 * Uses a named mutex so that only one holder at a time, across processes, changes the system
 * default printer, and puts the original default back when disposed. The constructor gets the
 * mutex through CIwNamedMutexAccessor and waits for it unless that call just created it with
 * initial ownership. It then records the current default printer, using the usual two-call
 * GetDefaultPrinter pattern of asking for the size and then filling a buffer. SetDefaultPrinter
 * switches the default through SetDefaultPrinterMain. Dispose restores the recorded printer, then
 * releases and closes the mutex, so an instance should be constructed and disposed on the same
 * thread and kept alive for the whole job. Win32 failures surface as Win32Exception, or as
 * ArgumentException for an invalid printer name.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Text;
using System.Threading;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Common.Library.Operation
{
    /// <summary>
    /// 既定のプリンタを操作するクラスです。
    /// </summary>
    public class CIwDefaultPrinter : IDisposable
    {
        // mutex
        private static Mutex s_mutexObject;

        // ModuleId
        private const string moduleId = "IWLCommonLib";

        // Logのレベル
        private const uint logLevel = 0xFFFF;

        private static CIwLogger logger = CIwLogManager.GetLogger(moduleId);

        /// <summary>
        /// Default printer found at construction; Dispose sets it back whatever SetDefaultPrinter
        /// chose in between.
        /// </summary>
        private string m_defaultPrinter;

        /// <summary>
        /// The printer most recently set as default by this instance.
        /// </summary>
        private string m_currentPrinter;

        #region 既定のプリンタ管理
        /// <summary>
        /// 既定のプリンタを管理するクラスのインスタンスを初期化します。
        /// このコンストラクタを呼び出す前に、印刷処理を
        /// 実行するアプリケーション以外で、本クラスを使用したインスタンスが保持されていないことを保証する必要があります。
        /// （コンストラクタを使用して、インスタンスが既に保持中にさらにコンストラクタを使用すると、timeoutが発生します）
        /// </summary>
        /// <param name="millisecondsTimeout">最大待ち時間（単位は msec）</param>
        /// <exception cref="System.ArgumentException">引数がWindowsの命名規約に沿わない場合スローされます。</exception>
        /// <exception cref="System.TimeoutException">排他待ちのタイムアウトが発生した場合スローされます。</exception>
        /// <exception cref="System.Security.SecurityException">呼び出し元に、必要なアクセス許可がない場合スローされます</exception>
        /// <exception cref="System.UnauthorizedAccessException">ミューテックスオブジェクトの許可を、システムポリシーによって制限しているアプリケーションによってスローされます</exception>
        /// <exception cref="System.ComponentModel.Win32Exception">既定のプリンタの取得に失敗した場合スローされます。</exception>
        [SecurityCritical]
        public CIwDefaultPrinter(int millisecondsTimeout)
        {
            logger.LogComment(logLevel, "Constructor:Timeout={0};", millisecondsTimeout);
            string mutexName = "Mutex_elroVo_DefaultPrinter";
            bool createMutex = false;
            bool result = true;
            // The mutex lands in a static field, so it is shared by every instance in the process
            // and each constructor overwrites the handle that Dispose later releases.
            s_mutexObject = CIwNamedMutexAccessor.GetNamedMutexObject(mutexName, out createMutex);
            // createMutex is true only when the accessor created the mutex with initial ownership,
            // so this thread already owns it; on every open path, including losing a creation race
            // to another process, ownership has to be waited for.
            if (!createMutex)
            {
                logger.LogComment(logLevel, "Mutex wait for {0} msec", millisecondsTimeout);
                // WaitOne returns false if ownership is not obtained within millisecondsTimeout
                // ms, and -1 waits without limit; if an earlier owner ended without releasing, it
                // throws AbandonedMutexException instead.
                result = s_mutexObject.WaitOne(millisecondsTimeout, false);
            }

            if (result)
            {
                logger.LogComment(logLevel, "Mutex signal Get (Mutex Name={0})", mutexName);
                StringBuilder szLocalDefaultPrinter = null;

                int pcchBuffer = 0;
                // The first call passes no buffer, so the API fails and writes the required length
                // in characters into pcchBuffer; ERROR_INSUFFICIENT_BUFFER (122) is therefore the
                // expected result here, not a failure.
                NativeMethods.GetDefaultPrinter(null, ref pcchBuffer);
                // Read right after the native call, before any other call can change the thread's
                // last error.
                int lastWin32Error = Marshal.GetLastWin32Error();

                // Any other code, for example ERROR_FILE_NOT_FOUND (2), which HandlingWin32Error
                // reports as no default printer, goes to the else branch and throws.
                if (lastWin32Error == 122) // ERROR_INSUFFICIENT_BUFFER
                {
                    szLocalDefaultPrinter = new StringBuilder(pcchBuffer);
                    if (!NativeMethods.GetDefaultPrinter(szLocalDefaultPrinter, ref pcchBuffer))
                    {
                        HandlingWin32Error(Marshal.GetLastWin32Error());
                    }

                    // 現在の既定のプリンタを保持する
                    m_defaultPrinter = szLocalDefaultPrinter.ToString();
                    // Both fields start equal, so calling SetDefaultPrinter with the current
                    // default's name makes no system call.
                    m_currentPrinter = m_defaultPrinter;
                }
                else
                {
                    HandlingWin32Error(lastWin32Error);
                }
            }
            else
            {
                logger.LogError("TimeoutException:Mutex.WaitOne is Timeout(waittime={0})", millisecondsTimeout);
                // The mutex was not obtained, so nothing is recorded and no instance is produced.
                throw new TimeoutException("Mutex.WaitOne is Timeout");
            }
        }

        /// <summary>
        /// 既定のプリンタに設定します。
        /// </summary>
        /// <param name="szDefaultPrinter">既定のプリンタ名</param>
        /// <exception cref="System.ArgumentNullException">引数がnullの場合スローされます。</exception>
        /// <exception cref="System.ArgumentException">プリンタ名が不正な場合スローされます。</exception>
        /// <exception cref="System.ComponentModel.Win32Exception">既定のプリンタの設定に失敗した場合スローされます。</exception>
        public void SetDefaultPrinter(string szDefaultPrinter)
        {
            logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "szDefaultPrinter={0}", szDefaultPrinter);
            // string.Equals is ordinal and case sensitive. A name equal to the printer this
            // instance last set, or saved at construction, makes no system call.
            if (szDefaultPrinter == null)
            {
                // 引数NULLエラー
                logger.LogError("Parametor szDefaultPrinter is null.");
                // A null name is rejected before the comparison, so Equals is never called on
                // null.
                throw new ArgumentNullException("szDefaultPrinter");
                
            }
            else if (!szDefaultPrinter.Equals(m_currentPrinter))
            {
                // Runs before m_currentPrinter is updated, so if it throws, the cached name stays
                // as it was and the same name is tried again on the next call.
                SetDefaultPrinterMain(szDefaultPrinter);
                m_currentPrinter = szDefaultPrinter;
            }
            logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// ファイナライザを使用しない方法でリソースを破棄します。
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 終了処理を行います。
        /// </summary>
        /// <param name="disposing">unmanagedであるリソース解放中はfalse。managedであるリソース解放中はtrue。</param>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Null after the first Dispose, so a repeated Dispose, or Dispose on another
                // instance sharing the static mutex, skips both the restore and the release.
                if (null != s_mutexObject)
                {
                    try
                    {
                        // Restores the printer captured at construction; the finally block makes
                        // the release happen even when this throws, so other processes are not
                        // left blocked.
                        SetDefaultPrinterMain(m_defaultPrinter);
                    }
                    finally
                    {
                        // ReleaseMutex throws if the calling thread does not own the mutex, so
                        // Dispose has to run on the thread that acquired it in the constructor.
                        s_mutexObject.ReleaseMutex();
                        s_mutexObject.Close();
                        s_mutexObject = null;
                    }
                }
            }
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~CIwDefaultPrinter()
        {
            // With false, Dispose does nothing, so an instance that is only finalized neither
            // restores the printer nor releases the mutex.
            Dispose(false);
        }

        /// <summary>
        /// Win32エラーコードに応じた例外をスローします。
        /// </summary>
        /// <exception cref="System.ComponentModel.Win32Exception">buffer数が足りないなどして、既定のプリンタが取得できない場合スローます。</exception>
        private static void HandlingWin32Error(int i_lastWin32Error)
        {
            // Every branch throws, so callers never continue past this call; the message depends
            // on the code, and the Win32 code is kept in NativeErrorCode.
            switch (i_lastWin32Error)
            {
                // Only reached when the second, sized GetDefaultPrinter call still reports a short
                // buffer.
                case 122: // ERROR_INSUFFICIENT_BUFFER
                    logger.LogError("Win32 error : ERROR_INSUFFICIENT_BUFFER (ErrorCode={0})", i_lastWin32Error);
                    throw new Win32Exception(i_lastWin32Error, "Default printer is not found");

                case 2: // ERROR_FILE_NOT_FOUND
                    logger.LogError("Win32 error : ERROR_FILE_NOT_FOUND (ErrorCode={0})", i_lastWin32Error);
                    throw new Win32Exception(i_lastWin32Error, "Default printer is not found");

                case 1801: // ERROR_INVALID_PRINTER_NAME
                    logger.LogError("Win32 error : ERROR_INVALID_PRINTER_NAME (ErrorCode={0})", i_lastWin32Error);
                    throw new Win32Exception(i_lastWin32Error, "printer name is invalid");

                default:
                    logger.LogError("Win32 error : Unknown (ErrorCode={0})", i_lastWin32Error);
                    throw new Win32Exception(i_lastWin32Error, "Unknown Error");
            }
        }

        /// <summary>
        /// 指定されたプリンタを既定のプリンタに設定します。
        /// </summary>
        /// <param name="szDefaultPrinter">既定のプリンタ名</param>
        /// <exception cref="System.ArgumentException">プリンタ名が不正な場合スローされます。</exception>
        /// <exception cref="System.ComponentModel.Win32Exception">既定のプリンタの設定に失敗した場合スローされます。</exception>
        [SecurityPermissionAttribute(SecurityAction.Demand)]
        private void SetDefaultPrinterMain(string szDefaultPrinter)
        {
            logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Set printer is {0}", szDefaultPrinter);

            try
            {
                // A false return means failure; the thread's error code is then passed to
                // HandlingWin32Error, which throws.
                if (!NativeMethods.SetDefaultPrinter(szDefaultPrinter))
                {
                    // 既定のプリンタを設定できなかった場合、例外を発生させる。
                    HandlingWin32Error(Marshal.GetLastWin32Error());
                }
            }
            catch (Win32Exception ex)
            {
                // ERROR_INVALID_PRINTER_NAME (1801) becomes an ArgumentException carrying only the
                // message, so the native code is not kept for callers.
                if (ex.NativeErrorCode == 1801) // ERROR_INVALID_PRINTER_NAME
                {
                    throw new ArgumentException(ex.Message);
                }
                else
                {
                    // Other codes are rethrown unchanged, keeping their original stack.
                    throw;
                }
            }
            finally
            {
                // Logs the end on both success and failure.
                logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
    }

    /// <summary>
    /// 名前付けされたミューテックスオブジェクトにアクセスするためのクラス
    /// </summary>
    static class CIwNamedMutexAccessor
    {
        // 排他Objectを操作して初めて処理を進める場合は lockで排他制御。名前付きMutex特有処理なのでスレッド同期を行う。
        private static readonly object s_syncObject = new object();

        // MutexObject
        private static Mutex s_mutexObject;

        // アクセス権限の設定で使用
        private static System.Security.AccessControl.MutexAccessRule s_aclRightsDeny;
        /// <summary>
        /// These rules and the security object are built on first use and cached; they name the
        /// account that was current at that moment.
        /// </summary>
        private static System.Security.AccessControl.MutexAccessRule s_aclRightsAllow;
        private static System.Security.AccessControl.MutexAccessRule s_aclPermissionAllow;
        private static System.Security.AccessControl.MutexSecurity s_mutexSecurity;

        // ModuleID
        private const string moduleId = "IWLCommonLib";

        // nlog記録レベル
        private const uint logLevel = 0xFFFF;

        // Logger
        private static CIwLogger logger = CIwLogManager.GetLogger(moduleId);

        #region 名前付けされたMutex取得メソッド
        /// <summary>
        /// 指定した名前の名前付きシステム ミューテックスを開いてミューテックスオブジェクトを取得します。
        /// </summary>
        /// <param name="name">開く必要がある名前付きシステム ミューテックスの名前。</param>
        /// <param name="isMutexWasCreated">ローカルのミューテックスが作成された場合は true。それ以外は false。</param>
        /// <returns>ミューテックスオブジェクト</returns>
        public static Mutex GetNamedMutexObject(string name, out bool isMutexWasCreated)
        {
            // Opens or creates the named mutex. If creation is refused, it retries the whole
            // lookup; if opening is refused, it rewrites the mutex's access rules for the current
            // account and opens it again.
            logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Mutex Name={0}", name);

            // 排他Objectを操作して初めて処理を進める場合は lock文で排他制御。名前付きMutex取得process特有処理なので他スレッドブロッキング。
            lock (s_syncObject)
            {
                // The lock only orders threads of this process; other processes can race through
                // the open and create steps, and the retry below covers that case.
                bool mutexWasNotFound = false;
                bool mutexWasNotCreated = false;

                isMutexWasCreated = false;
                // Cleared on each call because the field is shared; whatever it holds at the end
                // is returned.
                s_mutexObject = null;
                System.Security.AccessControl.MutexAccessRule aclRule = null;

                try
                {
                    // すでに定義済みのミューテックスを開く
                    s_mutexObject = System.Threading.Mutex.OpenExisting(name);
                }
                catch (System.Threading.WaitHandleCannotBeOpenedException)
                {
                    mutexWasNotFound = true;
                }
                catch (System.UnauthorizedAccessException)
                {
                    // The mutex exists but refuses the Synchronize and Modify rights that
                    // OpenExisting(name) asks for, which is what the deny rule added at creation
                    // causes for that same account.
                    mutexWasNotCreated = true;
                }

                // Creation asks for initial ownership with the ACL from loadMutexSecurity. An
                // access-denied failure restarts the lookup through the recursive call, and the
                // lock is re-entrant, so the recursion does not block.
                if (mutexWasNotFound)
                {
                    // 1回のみ動作
                    try
                    {
                        // ミューテックスを作成する
                        s_mutexObject = new Mutex(true, name, out isMutexWasCreated, loadMutexSecurity());
                        // isMutexWasCreated comes back false if another process created the mutex
                        // first, in which case the caller has to wait.
                        logger.LogComment(logLevel, "Mutex new create={0};result={1}", name, isMutexWasCreated);
                    }
                    catch (System.UnauthorizedAccessException)
                    {
                        // 別プロセスが同様の処理をしている場合、再度処理を実行するようにする。
                        return GetNamedMutexObject(name, out isMutexWasCreated);
                    }
                }
                else if (mutexWasNotCreated)
                {
                    // ミューテックスを開こうとしてアクセス権がなかった場合
                    try
                    {
                        // ミューテックスのアクセス権を設定し直して開き直す
                        s_mutexObject = Mutex.OpenExisting(name, System.Security.AccessControl.MutexRights.ChangePermissions | System.Security.AccessControl.MutexRights.ReadPermissions);
                        // ReadPermissions and ChangePermissions from this reopen are the rights
                        // that GetAccessControl and SetAccessControl need.
                        System.Security.AccessControl.MutexSecurity mutexACL = s_mutexObject.GetAccessControl();
                        aclRule = loadAclRightsDeny();
                        // Removes the deny on Synchronize and Modify for the current account and
                        // then grants them, so that a plain OpenExisting can succeed.
                        mutexACL.RemoveAccessRule(aclRule);
                        aclRule = loadAclRightsAllow();
                        mutexACL.AddAccessRule(aclRule);
                        s_mutexObject.SetAccessControl(mutexACL);
                        logger.LogComment(logLevel, "Mutex authorize setting={0}", name);
                        // Reopened with the default rights so the returned handle can be waited on
                        // and released.
                        s_mutexObject = Mutex.OpenExisting(name);
                    }
                    catch (System.UnauthorizedAccessException ex)
                    {
                        // アクセス権が取得できない場合は作成失敗の例外をスローする。
                        logger.LogErrorException(ex);
                        // A second refusal becomes InvalidOperationException, which propagates out
                        // of the CIwDefaultPrinter constructor.
                        throw new System.InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "mutexWasNotCreated. Unable to change permissions: {0}", ex.Message));
                    }
                }
                // On both open paths isMutexWasCreated stays false, so the caller waits for
                // ownership.
                logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "isMutexWasCreated={0}", isMutexWasCreated);
                return s_mutexObject;
            }
        }

        /// <summary>
        /// アクセス許可を定義するメソッドです。
        /// このメソッド内でアクセス権のルール設定を実施します。
        /// </summary>
        private static System.Security.AccessControl.MutexSecurity loadMutexSecurity()
        {
            // Built once: the ACL denies the current account Synchronize and Modify and allows it
            // ReadPermissions and ChangePermissions, so that account can later regain access by
            // rewriting the ACL as done above.
            if (s_mutexSecurity == null)
            {
                System.Security.AccessControl.MutexAccessRule accessRule = null;

                s_mutexSecurity = new System.Security.AccessControl.MutexSecurity();

                // Denyのルール設定
                accessRule = loadAclRightsDeny();
                s_mutexSecurity.AddAccessRule(accessRule);

                // Allowのルール設定
                accessRule = loadAclPermissionAllow();
                s_mutexSecurity.AddAccessRule(accessRule);
            }

            return s_mutexSecurity;
        }

        /// <summary>
        /// アクセス権のDenyのルール設定を行うメソッドです。
        /// </summary>
        private static System.Security.AccessControl.MutexAccessRule loadAclRightsDeny()
        {
            if (s_aclRightsDeny == null)
            {
                s_aclRightsDeny = new System.Security.AccessControl.MutexAccessRule(
                                          Environment.UserDomainName + "\\" + Environment.UserName,
                                          System.Security.AccessControl.MutexRights.Synchronize | System.Security.AccessControl.MutexRights.Modify,
                                          System.Security.AccessControl.AccessControlType.Deny);
            }
            return s_aclRightsDeny;
        }

        /// <summary>
        /// アクセス権のAllowのルール設定を行うメソッドです
        /// </summary>
        private static System.Security.AccessControl.MutexAccessRule loadAclRightsAllow()
        {
            if (s_aclRightsAllow == null)
            {
                s_aclRightsAllow = new System.Security.AccessControl.MutexAccessRule(
                                           Environment.UserDomainName + "\\" + Environment.UserName,
                                           System.Security.AccessControl.MutexRights.Synchronize | System.Security.AccessControl.MutexRights.Modify,
                                           System.Security.AccessControl.AccessControlType.Allow);
            }
            return s_aclRightsAllow;
        }

        /// <summary>
        /// アクセス権のAllowのルール設定を行うメソッドです
        /// </summary>
        private static System.Security.AccessControl.MutexAccessRule loadAclPermissionAllow()
        {
            if (s_aclPermissionAllow == null)
            {
                s_aclPermissionAllow = new System.Security.AccessControl.MutexAccessRule(
                                           Environment.UserDomainName + "\\" + Environment.UserName,
                                           System.Security.AccessControl.MutexRights.ReadPermissions | System.Security.AccessControl.MutexRights.ChangePermissions,
                                           System.Security.AccessControl.AccessControlType.Allow);

            }
            return s_aclPermissionAllow;
        }

        #endregion
    }
}
