/*
 * Coordinates license activation across the desktop programs through named Windows mutexes and a
 * process check. Every mutex name is the shared prefix plus a program suffix, so GetMutex,
 * IsExistMutex and GetActivationMutexCount all address the same kernel object for a given suffix.
 * GetMutex hands its Mutex back to the caller, who later passes it to CloseMutex. IsExistProcess
 * asks WMI whether the printer monitor runs under the current user.
 */
using System;
using System.Collections.Generic;
using Selnevel.iW.Common.Library.Data;
using System.Security.AccessControl;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

using System.Management; // MonitoringServiceで使っているのでこっちを使う。

namespace Selnevel.elroVo.License.LicenseManager
{
    public static class CDtLicenseManagerUtilty
    {
        #region Mutex関連

        /// <summary>
        /// ãƒŸãƒ¥ãƒ¼ãƒ†ãƒƒã‚¯ã‚¹ã®å–å¾—
        /// </summary>
        /// <param name="i_suffixMutexName">ãƒŸãƒ¥ãƒ¼ãƒ†ãƒƒã‚¯ã‚¹ãƒãƒ¼ãƒ </param>
        /// <param name="i_isWait">å¾…æ©Ÿæ™‚é–“</param>
        /// <param name="i_mutex">ãƒŸãƒ¥ãƒ¼ãƒ†ãƒƒã‚¯ã‚¹</param>
        /// <returns>ãƒ•ãƒ©ã‚°</returns>
        public static bool GetMutex(String i_suffixMutexName, DtIsWaitMutex i_isWait, out Mutex i_mutex)
        {
            // åˆæœŸåŒ–
            i_mutex = null;
            // Stays false whenever an exception is thrown before WaitOne returns, so every catch
            // except the abandoned-mutex one reports failure.
            bool result = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "suffixMutexName=[{0}], bWait=[{1}]", i_suffixMutexName, i_isWait);
                // ãƒŸãƒ¥ãƒ¼ãƒ†ãƒƒã‚¯ã‚¹å–å¾—
                String mutexName = CreateProcessMutex(i_suffixMutexName);

                // ç„¡åŠ¹ã«ãªã£ã¦ã„ã‚‹ãƒŸãƒ¥ãƒ¼ãƒ†ãƒƒã‚¯ã‚¹ã‚’æœ‰åŠ¹ã«ã™ã‚‹
                string userName = Environment.UserDomainName + @"\" + Environment.UserName;
                // Grants the current domain user Modify and Synchronize rights; this rule applies
                // only when this call creates the mutex, because an existing mutex keeps its own
                // security.
                MutexSecurity mutexSecurity = new MutexSecurity();
                MutexAccessRule mutexAccessRule = new MutexAccessRule(userName, MutexRights.Modify | MutexRights.Synchronize, AccessControlType.Allow);
                mutexSecurity.AddAccessRule(mutexAccessRule);

                bool wMutex;
                // initiallyOwned is false, so ownership comes only from the WaitOne that follows,
                // whose timeout in milliseconds is the integer value of i_isWait.
                i_mutex = new Mutex(false, mutexName, out wMutex, mutexSecurity);

                // ãƒŸãƒ¥ãƒ¼ãƒ†ãƒƒã‚¯ã‚¹å–å¾—
                result = i_mutex.WaitOne((int)i_isWait, false);

                return result;

            }

            catch (UnauthorizedAccessException e)
            {

                // Also reached when the name already exists with security that denies this user;
                // i_mutex is still null then, because the constructor threw.
                CDtDefines.Logger.LogError("UnauthorizedAccessException:{0}",e.Message);
                return result;
            }
            catch (System.Threading.WaitHandleCannotBeOpenedException e)
            {
                CDtDefines.Logger.LogError("WaitHandleCannotBeOpenedException:{0}", e.Message);
                return result;
            }
            catch (System.Threading.AbandonedMutexException e)
            {
                // ãƒŸãƒ¥ãƒ¼ãƒ†ãƒƒã‚¯ã‚¹å–å¾—ã§ä¾‹å¤–ãŒèµ·ãã‚‹å ´åˆãŒã‚ã‚Šã¾ã™ã€‚
                // ã€ŒãƒŸãƒ¥ãƒ¼ãƒ†ãƒƒã‚¯ã‚¹ã®æ‰€æœ‰æ¨©å–å¾—ä¸­ã«è§£æ”¾ã•ã‚ŒãŸãƒŸãƒ¥ãƒ¼ãƒ†ãƒƒã‚¯ã‚¹ã¯ã€éŽåŽ»ã®ãƒŸãƒ¥ãƒ¼ãƒ†ãƒƒã‚¯ã‚¹ã¨ãªã‚Šã¾ã™
                // ãƒŸãƒ¥ãƒ¼ãƒ†ãƒƒã‚¯ã‚¹ã®å‰Šé™¤ãŒã§ãã¾ã›ã‚“ã€‚ã€
                // ï¼ˆÃ—ï¼‰ ã§ãã¾ã›ã‚“ â‡’ â—‹ ã™ã‚‹å¿…è¦ãŒã‚ã‚Šã¾ã›ã‚“
                // ãƒªãƒªãƒ¼ã‚¹æ™‚ã«ãƒŸãƒ¥ãƒ¼ãƒ†ãƒƒã‚¯ã‚¹ã®å‰Šé™¤ãŒã§ããªãã¦ã‚‚ã€ãƒŸãƒ¥ãƒ¼ãƒ†ãƒƒã‚¯ã‚¹ãŒç„¡åŠ¹ã«ãªã‚‹ã®ã§ TRUE ã‚’è¿”ã™å¿…è¦ãŒã‚ã‚Šã¾ã™
                // å®Ÿå®³ã¯ãªã„ã®ã§ãƒ­ã‚°ãƒ¬ãƒ™ãƒ«Infoã«è½ã¨ã—ã¦å‡çµã§ãŠã„ã¦ãŠãã¾ã™ã€‚
                CDtDefines.Logger.LogComment(Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "AbandonedMutexException:{0}", e.Message);
                // WaitOne throws this when the previous owner ended without releasing the mutex,
                // yet ownership has then passed to this thread, so true is returned; result is
                // never set, so the end log shows false.
                return true;
            }

            catch (Exception e)
            {
                // Any other failure, which may come after i_mutex was assigned, returns false and
                // leaves that Mutex in the out parameter.
                CDtDefines.Logger.LogError("Exception:{0}",e.Message);
                return result;
            }

            finally
            {

                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result=[{0}]", result);
            }


        }

        /// <summary>
        /// ãƒŸãƒ¥ãƒ¼ãƒ†ãƒƒã‚¯ã‚¹å–å¾—
        /// </summary>
        /// <param name="i_suffixMutexName">ãƒŸãƒ¥ãƒ¼ãƒ†ãƒƒã‚¯ã‚¹ãƒãƒ¼ãƒ </param>
        /// <param name="i_mutex">Mutex</param>
        /// <returns>å–å¾—çµæžœ</returns>
        public static bool GetMutex(String i_suffixMutexName, out Mutex i_mutex)
        {
            i_mutex = null;
            bool result = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "suffixMutexName=[{0}]", i_suffixMutexName);
                // Tries to take the mutex only when no mutex of this name exists yet; otherwise it
                // returns false with i_mutex null. IsExistMutex also reports true when access is
                // denied, which likewise gives false.
                if (!IsExistMutex(i_suffixMutexName))
                {
                    result = GetMutex(i_suffixMutexName, DtIsWaitMutex.NoWait, out i_mutex);
                }
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result=[{0}]", result);
            }
        }

        /// <summary>
        /// Counts how many of the program mutexes checked for the mode currently exist, at most 2
        /// or 4 depending on the branch. A mode matching no branch throws ArgumentException, after
        /// the end log is written.
        /// </summary>
        public static int GetActivationMutexCount(DtLicenseArgument i_mode)
        {
            // åˆæœŸåŒ–
            bool isExist = false;
            int mutexCount = 0;

            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "mode=[{0}]", i_mode);
                List<String> suffixMutexs = new List<String>();

                // ãƒ¢ãƒ¼ãƒ‰ã«ã‚ˆã£ã¦ãƒã‚§ãƒƒã‚¯ã™ã‚‹ãƒŸãƒ¥ãƒ¼ãƒ†ãƒƒã‚¯ã‚¹ãŒé•ã†
                if (i_mode.HasFlag(DtLicenseArgument.LICENSEFUNC_IVL_SHOWACTIVATIONMESSAGE | DtLicenseArgument.LICENSEFUNC_IVL_SHOWACTIVATIONDLG))
                {
                    // HasFlag with a combined value is true only when both SHOWACTIVATIONMESSAGE
                    // and SHOWACTIVATIONDLG are set, and then only the Browser and Editor names
                    // are checked.
                    suffixMutexs.Add(CDtLicenseSuffixMutex.BROWSER);
                    suffixMutexs.Add(CDtLicenseSuffixMutex.EDITOR);
                }
                else if (i_mode.HasFlag(DtLicenseArgument.LICENSEFUNC_IVL_TRYACTIVATION)
                    | i_mode.HasFlag(DtLicenseArgument.LICENSEFUNC_R_NONE | DtLicenseArgument.LICENSEFUNC_R_RLEASE)
                    | i_mode.HasFlag(DtLicenseArgument.LICENSEFUNC_RM_NONE)
                    )
                {
                    // Reached for TRYACTIVATION, for R_NONE and R_RLEASE both set, or for RM_NONE;
                    // the single | evaluates all three HasFlag calls. The printer monitor's suffix
                    // is not among the names checked.
                    suffixMutexs.Add(CDtLicenseSuffixMutex.BROWSER);
                    suffixMutexs.Add(CDtLicenseSuffixMutex.EDITOR);
                    suffixMutexs.Add(CDtLicenseSuffixMutex.EDITORPRINT);
                    suffixMutexs.Add(CDtLicenseSuffixMutex.GADGET);
                }
                else
                {
                    throw new ArgumentException("Failed IsExistActivationMutex. Argment error. mode=[{0}]", i_mode.ToString());
                }


                // ãƒŸãƒ¥ãƒ¼ãƒ†ãƒƒã‚¯ã‚¹ã®å­˜åœ¨ã‚®ã‚„ãã¨é–‹ã„ã¦ãªã„ã“ã¨ã‚’ç¢ºã‹ã‚ã‚‹
                foreach (String suffixMutex in suffixMutexs)
                {
                    // Each name is tested on its own; with Browser and Gadget present and Editor
                    // and EditorPrint absent, the four-name branch gives 2.
                    isExist = IsExistMutex(suffixMutex);
                    if (isExist)
                    {
                        mutexCount++;
                    }
                }
            }
            finally
            {
                // Runs on every exit, including the ArgumentException path, and forces a full
                // garbage collection before the count is logged.
                GC.Collect();
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "mutexCount=[{0}]", mutexCount);
            }

            return mutexCount;
        }

        /// <summary>
        /// æœ‰åŠ¹åŒ–ãƒŸãƒ¥ãƒ¼ãƒ†ãƒƒã‚¯ã‚¹ãƒã‚§ãƒƒã‚¯
        /// </summary>
        /// <param name="i_suffixMutex"></param>
        /// <returns></returns>
        public static bool IsExistMutex(String i_suffixMutex)
        {

            // Reports whether a mutex with this suffix exists in any process, whether or not
            // anyone owns it; opening it takes no ownership, and the using block closes the handle
            // at once.
            bool isExist = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "suffixMutex=[{0}]", i_suffixMutex);
                String mutexName = CreateProcessMutex(i_suffixMutex);

                using (Mutex serialMutex = Mutex.OpenExisting(mutexName))
                {
                    // ãƒŸãƒ¥ãƒ¼ãƒ†ãƒƒã‚¯ã‚¹ã®ãƒã‚§ãƒƒã‚¯ã®ãŸã‚ã«ã€ãƒ˜ãƒ³ãƒ‰ãƒ«ã‚’å–å¾—ã—ã¾ã™
                    if (serialMutex != null)
                    {
                        // ãƒŸãƒ¥ãƒ¼ãƒ†ãƒƒã‚¯ã‚¹ãŒå­˜åœ¨ã™ã‚‹å ´åˆ
                        isExist = true;
                    }
                }
            }
            catch (System.Threading.WaitHandleCannotBeOpenedException e)
            {
                // ãƒŸãƒ¥ãƒ¼ãƒ†ãƒƒã‚¯ã‚¹ãŒå­˜åœ¨ã—ãªã„å ´åˆ
                CDtDefines.Logger.LogComment(Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "WaitHandleCannotBeOpenedException:{0}", e.Message);
                // No object of this name exists, the normal absent case, so it is logged as a
                // message rather than an error.
                isExist = false;
            }
            catch (UnauthorizedAccessException e)
            {
                // Mutexã®ä½œæˆæ¨©é™ãŒãªã„ã€MutexãŒå­˜åœ¨ã™ã‚‹performance counter ã‚·ã‚¹ãƒ†ãƒ ã«ã‚¢ã‚¯ã‚»ã‚¹ã§ããªã„
                CDtDefines.Logger.LogError("UnauthorizedAccessException:{0}", e.Message);
                // Access denied means the object exists but this user cannot open it, so it counts
                // as present.
                isExist = true;
            }
            catch (Exception e)
            {
                // åå‰æŒ‡å®šãƒŸãƒ¥ãƒ¼ãƒ†ãƒƒã‚¯ã‚¹ãŒæ‰€å±žã™ã‚‹ã‚»ãƒžãƒ•ã‚©å‡¦ç†ã®å®Œäº†ã‚’å¾…æ©Ÿã—ãŸã¨ãã«ã‚¨ãƒ©ãƒ¼ãŒè¿”ã£ã¦ãã‚‹

                CDtDefines.Logger.LogError("Exception:{0}",e.Message);
                isExist = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result=[{0}]", isExist);
            }

            return isExist;

        }

        /// <summary>
        /// ãƒŸãƒ¥ãƒ¼ãƒ†ãƒƒã‚¯ã‚¹ã‚’æ‰€æœ‰ã—ã¦ã„ã‚‹ãƒŸãƒ¥ãƒ¼ãƒ†ãƒƒã‚¯ã‚¹ã‚’å‰Šé™¤ã—ã¾ã™
        /// </summary>
        /// <param name="i_mutex"></param>
        public static void CloseMutex(Mutex i_mutex)
        {
            // Releases ownership and then closes the handle, each in its own try; a release by a
            // thread that does not own the mutex fails silently. A null argument only logs.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (i_mutex != null)
                {
                    try
                    {
                        // ãƒŸãƒ¥ãƒ¼ãƒ†ãƒƒã‚¯ã‚¹ã‚’é–‹æ”¾ã—ã¾ã™
                        i_mutex.ReleaseMutex();
                    }
                    catch (Exception)
                    {
                        // ReleaseãŒé€šç®—2å›žå‡ºæ¥ãªã„å ´åˆã‚‚ã‚ã‚‹ï¼ˆä¾‹å¤–ã‚’æ¡ã‚Šã¤ã¶ã—ï¼‰
                    }

                    // Close runs even after a failed release; the null assignment after it clears
                    // only this method's parameter, and the caller's variable still refers to the
                    // closed Mutex.
                    try
                    {
                        // ãƒŸãƒ¥ãƒ¼ãƒ†ãƒƒã‚¯ã‚¹ã‚’é–‰ã˜ã¾ã™
                        i_mutex.Close();
                    }
                    catch (Exception)
                    {
                        // ReleaseãŒé€šç®—2å›žå‡ºæ¥ãªã„å ´åˆã‚‚ã‚ã‚‹ï¼ˆä¾‹å¤–ã‚’æ¡ã‚Šã¤ã¶ã—ï¼‰
                    }

                    // é–‹ãã®ã¯IDisposableï¼Ÿ
                    i_mutex = null;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// æœ‰åŠ¹åŒ–ãƒ—ãƒ­ã‚»ã‚¹ãƒŸãƒ¥ãƒ¼ãƒ†ãƒƒã‚¯ã‚¹ã‚’ä½œæˆã™ã‚‹
        /// </summary>
        /// <param name="appName"></param>
        /// <returns></returns>
        public static string CreateProcessMutex(string appName)
        {
            // Plain concatenation with the shared prefix, so Browser becomes
            // Mutex_iWDesktop_Licensing_Browser; every mutex method here builds its name this way.
            return CDtDefines.PREFIX_MUTEX_NAME + appName;
        }

        /// <summary>
        /// PrinterMonitorã®ãƒ—ãƒ­ã‚»ã‚¹ãŒæ®‹ã£ã¦ã„ã‚‹å ´åˆã¯pingã‚’é€ã‚‹ +1ã™ã‚‹ãŸã‚
        /// </summary>
        /// <returns></returns>
        public static bool IsExistProcess()
        {
            // True when at least one printer monitor process runs under the same user name and
            // domain as this process; the loop checks every process instead of stopping at the
            // first match.
            bool result = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // WMIæŽ¥ç¶šå…ˆä½œæˆ
                var scope = new ManagementScope(CDtDefines.WMI_CIMV2_NAMESPACE);
                // Connects to the local CIMV2 namespace; a failure here or in the query falls to
                // the catch, which reports true.
                scope.Connect();

                // å‡¦ç†ä¸€è¦§ã®å–å¾—
                var query = new SelectQuery(CDtDefines.WMI_PROCESS_QUERY);
                using (var searcher = new ManagementObjectSearcher(scope, query))
                using (var processes = searcher.Get())
                {
                    // ãƒ—ãƒ­ã‚»ã‚¹æƒ…å ±ãƒ«ãƒ¼ãƒ—

                    foreach (ManagementObject item in processes)
                    {
                        using (item)
                        {
                            // ãƒ—ãƒ­ã‚»ã‚¹åå–å¾—
                            string processName = item.GetPropertyValue(CDtDefines.WMI_PROCESS_PROPERTY_NAME).ToString();

                            // å†ç”Ÿå¯¾è±¡ã®å ´åˆ
                            if (string.Compare(processName, CDtDefines.MONITOR_FILENAME, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                // ãƒ—ãƒ­ã‚»ã‚¹IDå–å¾—
                                string processId = item.GetPropertyValue(CDtDefines.WMI_PROCESS_PROPERTY_PROCESSID).ToString();

                                // ãƒ—ãƒ­ã‚»ã‚¹ã®ãƒ¦ãƒ¼ã‚¶ãƒ¼å–å¾—
                                object[] ret = new object[2] { null, null };
                                // GetOwner fills the argument array by position, with the user
                                // name in index 0 and the domain in index 1, which the casts below
                                // rely on.
                                item.InvokeMethod(CDtDefines.WMI_PROCESS_METHOD_GETOWNER, ret);
                                string retName = (string)ret[0];
                                string retDomain = (string)ret[1];


                                // é–¢æ•°ã‚’å‘¼ã³å‡ºã—å¾Œã«ã€ret[1]ã¨ret[0]ã«å¯¾è±¡å€¤ãŒæ ¼ç´ã•ã‚Œã¾ã™ã€‚
                                if ((string.Compare(retDomain, Environment.UserDomainName, StringComparison.OrdinalIgnoreCase) == 0)
                                && (string.Compare(retName, Environment.UserName, StringComparison.OrdinalIgnoreCase) == 0))
                                {
                                    result = true;

                                    CDtDefines.Logger.LogComment(Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.Debug,
                                        "ProcessId=[{0}],ProcessName=[{1}]", processId, processName);
                                }
                            }
                        }
                    }
                }

                return result;
            }
            catch (Exception e)
            {
                // A WMI failure counts as the monitor being present, so callers get true when the
                // check cannot be made.
                CDtDefines.Logger.LogErrorException(e);
                result = true;
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                    + MethodBase.GetCurrentMethod().Name, "result=[{0}]", result);
            }

        }
        #endregion
    }
}
