/*
 * Forwards requests from this process to the browser preview process through a remote object, and
 * tests through a mutex from CDtBrowserUtility whether the browser process is already running.
 * Each forwarding method follows the same pattern. It logs the start, fetches the remote object
 * under a shared lock, and calls it only when that object is non-null. Any exception is logged
 * instead of rethrown, and the end is logged. Failures therefore never reach callers: the void
 * methods silently do nothing, and the two window queries report null or false. The remote object
 * is looked up again on every call and is not cached here.
 */
using System;
using System.Threading;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.WebBrowserPreview
{
    /// <summary>
    /// ブラウザプロセスへ.NETリモートオブジェクト経由で要求を委譲する。
    /// </summary>
    public static class CDtBrowserProcessManager
    {
        /// <summary>
        /// Serializes the remote object lookup in getBrowserRemotoObject across threads; no other
        /// member takes this lock.
        /// </summary>
        private static Object s_lockObject = new object();

        /// <summary>
        /// プロセスの多重起動をチェックする。
        /// </summary>
        /// <returns>多重起動の場合にtrueを返す。</returns>
        public static Boolean IsRunningBrowserProcess()
        {
            // Declared outside the try so the finally block can release and close whatever mutex
            // was obtained.
            Mutex mutex = null;
            // Read again in the finally block to decide whether this call owns the mutex and must
            // release it.
            Boolean isRunning = false;

            try
            {
                mutex = CDtBrowserUtility.CreateMainBrowserMutex();
                // WaitOne with a zero timeout returns at once. It gives true when this call
                // acquired the mutex, meaning nobody else holds it, and false when another owner
                // holds it, so the running flag is its negation. An abandoned mutex makes WaitOne
                // throw AbandonedMutexException, which the general catch turns into false.
                isRunning = !mutex.WaitOne(0, false);

                if (isRunning)
                {
                    CDtDefines.Logger.LogComment(15u, "BrowserProcess is Running. at {0}", "CDtBrowserProcessManager." + CIwLogger.GetMethodName());
                }

                return isRunning;
            }
            catch (UnauthorizedAccessException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // An access-denied error while creating or waiting on the mutex is logged and
                // reported as not running.
                return false;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // Any other failure is likewise reported as not running, so callers never see an
                // exception from this check.
                return false;
            }
            finally
            {
                if (mutex != null)
                {
                    // Release only when this call acquired the mutex, so the check itself does not
                    // keep holding it.
                    if (!isRunning)
                    {
                        try
                        {
                            // If creation succeeded but WaitOne threw, isRunning is still false
                            // and ReleaseMutex throws because the mutex is not owned; the empty
                            // catch absorbs that.
                            mutex.ReleaseMutex();
                        }
                        catch (Exception) { }
                    }
                    try
                    {
                        // The handle is closed in every case, and cleanup errors are swallowed so
                        // they cannot replace the value already being returned.
                        mutex.Close();
                    }
                    catch (Exception) { }
                }
            }
        }

        /// <summary>
        /// ブラウザプレビュープロセスに監視用のPingを送る。
        /// </summary>
        public static void PingBrowserProcess()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBrowserProcessManager." + CIwLogger.GetMethodName());

                IDtBrowserRemotoObjectInterface iRemotoObject = getBrowserRemotoObject();
                // Null means the lookup failed or returned nothing; the ping is then skipped
                // without any error.
                if (iRemotoObject != null)
                {
                    iRemotoObject.PingBrowserProcess();
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // Exceptions from the remote call, for example when the browser process has gone,
                // are logged and swallowed.
                return;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBrowserProcessManager." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ブラウザプレビュープロセスにメッセージを表示させる。
        /// </summary>
        /// <param name="i_libraryPath">library file path</param>
        /// <param name="i_previewWindow">メインウインドウかサーチウインドウか</param>
        /// <param name="i_messageId">メッセージ名</param>
        /// <param name="args">メッセージ内に埋め込む文字列</param>
        public static void ShowMessageBox(string i_libraryPath, DtPreviewWindow i_previewWindow, String i_messageId, params Object[] args)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBrowserProcessManager." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_libraryPath, i_previewWindow, i_messageId);

                IDtBrowserRemotoObjectInterface iRemotoObject = getBrowserRemotoObject();
                if (iRemotoObject != null)
                {
                    // The params array is handed over as is, so its values are embedded in the
                    // message identified by i_messageId.
                    iRemotoObject.ShowMessageBox(i_libraryPath, i_previewWindow, i_messageId, args);
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                return;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBrowserProcessManager." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ブラウザプレビュープロセスにメッセージを表示させる。
        /// </summary>
        /// <param name="i_displayType">表示するメッセージの種類</param>
        /// <param name="i_filePath">対象となるファイルパス</param>
        /// <param name="i_previewWindow">メインウインドウかサーチウインドウか</param>
        public static void DisplayMessage(DtDisplayMessageType i_displayType, string i_filePath, DtPreviewWindow i_previewWindow)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBrowserProcessManager." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_displayType, i_filePath, i_previewWindow);

                IDtBrowserRemotoObjectInterface iRemotoObject = getBrowserRemotoObject();
                if (iRemotoObject != null)
                {
                    // The display type, file path and target window are passed through unchanged;
                    // no checks are made here.
                    iRemotoObject.DisplayMessage(i_displayType, i_filePath, i_previewWindow);
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                return;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBrowserProcessManager." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ドラッグ状態になることをブラウザブレビュープロセスへ通知する。
        /// </summary>
        /// <param name="i_dragging">
        /// Trueならドラッグ開始が、
        /// Falseならドラッグ終了が、
        /// 通知されたことになる。
        /// </param>
        public static void SetDragging(Boolean i_dragging)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBrowserProcessManager." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_dragging);

                IDtBrowserRemotoObjectInterface iRemotoObject = getBrowserRemotoObject();
                if (iRemotoObject != null)
                {
                    // True announces the start of a drag and false its end, as described above.
                    iRemotoObject.SetDragging(i_dragging);
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                return;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBrowserProcessManager." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Handle Preview WebBrowser TabOrder.
        /// </summary>
        /// <param name="i_focusNavigationDirection">
        /// フォーカスの移動方向
        /// </param>
        /// <param name="i_previewWindow">メインウインドウかサーチウインドウか</param>
        public static void SetTabOrderToWebBrowserProcessPreview(FocusNavigationDirection i_focusNavigationDirection, DtPreviewWindow i_previewWindow)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBrowserProcessManager." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_focusNavigationDirection, i_previewWindow);

                IDtBrowserRemotoObjectInterface iRemotoObject = getBrowserRemotoObject();
                if (iRemotoObject != null)
                {
                    // The window type lets the browser process move focus in the window whose
                    // preview received the key press.
                    iRemotoObject.SetTabOrderToWebBrowserProcessPreview(i_focusNavigationDirection, i_previewWindow);
                }

            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                return;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBrowserProcessManager." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Is Main window Activate
        /// </summary>
        public static bool? IsMainWindowActive()
        {
            // Null is the value for "no remote object available" and is returned unchanged in that
            // case.
            bool? result = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBrowserProcessManager." + CIwLogger.GetMethodName());

                IDtBrowserRemotoObjectInterface iRemotoObject = getBrowserRemotoObject();
                if (iRemotoObject != null)
                {
                    result = iRemotoObject.IsMainWindowActive();
                }
                return result;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // An exception yields false while a missing remote object yields null, so callers
                // cannot tell a failed call from an inactive window.
                return false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBrowserProcessManager." + CIwLogger.GetMethodName(), "Return = {0}", result);
            }
        }

        /// <summary>
        /// Is SearchWindow Activate
        /// </summary>
        public static bool? IsSearchWindowActive()
        {
            bool? result = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBrowserProcessManager." + CIwLogger.GetMethodName());

                IDtBrowserRemotoObjectInterface iRemotoObject = getBrowserRemotoObject();
                if (iRemotoObject != null)
                {
                    result = iRemotoObject.IsSearchWindowActive();
                }
                return result;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // Same null/false convention as IsMainWindowActive.
                return false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBrowserProcessManager." + CIwLogger.GetMethodName(), "Return = {0}", result);
            }
        }

        /// <summary>
        /// ブラウザの.NETリモートオブジェクトを取得する。
        /// </summary>
        /// <returns>ブラウザプロセス用.NETリモートオブジェクト</returns>
        private static IDtBrowserRemotoObjectInterface getBrowserRemotoObject()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtBrowserProcessManager." + CIwLogger.GetMethodName());

                // Returning inside the lock releases it on exit, so the lock only covers the
                // lookup itself and not the later remote call.
                lock (s_lockObject)
                {
                    IDtBrowserRemotoObjectInterface iRemotoObject = CDtBrowserUtility.GetBrowserRemotoObject();
                    return iRemotoObject;
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // A failed lookup returns null, which every public caller treats like a missing
                // remote object.
                return null;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtBrowserProcessManager." + CIwLogger.GetMethodName());
            }
        }
    }
}
