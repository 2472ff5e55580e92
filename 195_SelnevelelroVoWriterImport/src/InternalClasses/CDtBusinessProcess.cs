/*
 * Static helpers for the writer import: one checks whether the main browser mutex is held
 * elsewhere, and the others show message boxes. The first ShowMessageBox overload builds an error
 * code string from a prefix chosen by error type plus a number, and passes it with a message ID to
 * the message box helper. The second overload maps a result type to an image name and fills a
 * message data object with a resource caption and a lone OK button. It then hands that object to
 * showMessageBoxForThreadSafe, which moves the display onto the application dispatcher thread when
 * called from another thread. Every method logs its start and end.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Writer.Import.Common.Defines;
using Selnevel.elroVo.Writer.Import.Common.Utilities;

namespace Selnevel.elroVo.Writer.Import.InternalClasses
{
    public static class CDtBusinessProcess
    {
        #region InternalConst
        /// <summary>
        /// Prefix used only when the type is Error; for example, Error with code 1 gives "EWIP1".
        /// </summary>
        private const string ERROR_INITIAL = "EWIP";
        /// <summary>
        /// Prefix for any DtErrorType other than Error, so a warning with code 3 gives "WWIP3".
        /// </summary>
        private const string WARNING_INITIAL = "WWIP";
        #endregion

        /// <summary>
        /// Check the browser is activated or not
        /// </summary>
        /// <returns>true : browser is activated, false : browser is not activated</returns>
        public static bool IsDuringBrowserStartup()
        {
            // Stays false unless the mutex is found to be held, and the finally block logs this
            // value even when opening the mutex fails.
            bool isActivated = false;
            Mutex activateBrowserMutex = null;

            try
            {
                CDtLoggerUtilies.s_Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                // browser mutex
                using (activateBrowserMutex = CDtBrowserUtility.CreateMainBrowserMutex())
                {
                    try
                    {
                        // A zero timeout makes this a non-blocking probe. Gaining ownership means
                        // nobody else holds the mutex, so it is released at once and the result is
                        // false. Failing to gain it means another owner holds it.
                        if (activateBrowserMutex.WaitOne(0, false))
                        {
                            // browser activate check end
                            activateBrowserMutex.ReleaseMutex();
                            isActivated = false;
                        }
                        else
                        {
                            // The mutex is owned elsewhere, which is read as the browser being
                            // active or starting up.
                            isActivated = true;
                        }
                    }
                    catch (AbandonedMutexException)
                    {
                        // The abandoned mutex is now owned by this thread; release it before disposal.
                        activateBrowserMutex.ReleaseMutex();
                        // An abandoned mutex means its previous owner ended without releasing it,
                        // and this case is reported as activated.
                        isActivated = true;
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                // No access to the mutex is treated as not activated.
                isActivated = false;
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", isActivated);
            }

            // Exceptions other than UnauthorizedAccessException are not caught here and reach the
            // caller after the end log.
            return isActivated;
        }

        /// <summary>
        /// Show a message that file or folder is not found
        /// </summary>
        /// <param name="i_owner">owner window</param>
        public static void MessageBox_FileNotFound(Window i_owner)
        {
            // Always uses error type Error with code 1, so the code string shown is "EWIP1".
            try
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                // error message: a file or folder was not found
                ShowMessageBox(i_owner, "MG_BND_0041", DtErrorType.Error, 1);
            }
            catch (Exception exception)
            {
                CDtLoggerUtilies.s_Logger.LogErrorException(exception);
                // Rethrows after logging so the caller still sees the failure.
                throw;
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Shows the message named by a resource ID together with a code string made of a prefix
        /// and the number; the owner window is passed through unchanged.
        /// </summary>
        public static void ShowMessageBox(Window i_owner, string i_messageID, DtErrorType i_errorType, int i_errorCode)
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_messageID, i_errorType, i_errorCode);

                // The number is formatted with the current culture; for example, Warning with 12
                // gives "WWIP12".
                string errorMessage = ((i_errorType == DtErrorType.Error ? ERROR_INITIAL : WARNING_INITIAL)) + (i_errorCode.ToString(System.Globalization.CultureInfo.CurrentCulture));
                CDtMessageBoxHelper.ShowMessageBox(i_owner, false, i_messageID, errorMessage);
            }
            catch (Exception exception)
            {
                CDtLoggerUtilies.s_Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Handle message box
        /// </summary>
        /// <param name="i_type">Message type</param>
        /// <param name="i_owner">Show message box owner window</param>
        /// <param name="i_message">Message</param>
        /// <returns>Message result</returns>
        public static DtMessageResult ShowMessageBox(DtResultErrorType i_type, Window i_owner, string i_message)
        {
            // Created before the try so the finally block can log a result even if building the
            // message throws before any dialog appears.
            CDtMessageBoxResultData result = new CDtMessageBoxResultData();
            try
            {
                CDtLoggerUtilies.s_Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_type, i_owner, i_message);
                string imageName = string.Empty;

                // Enum values not listed fall to the default branch and get the error image.
                switch (i_type)
                {
                    case DtResultErrorType.Information:
                        imageName = "Information";
                        break;
                    case DtResultErrorType.Warning:
                        imageName = "Warning";
                        break;
                    case DtResultErrorType.Error:
                        imageName = "Error";
                        break;
                    default:
                        imageName = "Error";
                        break;
                }

                // Set message data
                CDtMessageData messageData = new CDtMessageData();
                messageData.Message = i_message;
                // The caption comes from application resources under the editor name key, and the
                // as cast yields null if that resource is not a string.
                messageData.Caption = System.Windows.Application.Current.FindResource(CDtCommonDefines.EditorNameGlossaryID) as string;
                // Only an OK button is offered, and OK is also the default result.
                messageData.ButtonType = "OK";
                messageData.ImageName = imageName;
                messageData.DefaultResultValue = "OK";

                // This call may run on a worker thread; the helper moves the dialog to the UI
                // thread when needed.
                result = showMessageBoxForThreadSafe(i_owner, messageData);
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result.MessageResult);
            }
            // There is no catch block, so exceptions from building or showing the dialog reach the
            // caller after the end log.
            return result.MessageResult;
        }

        /// <summary>
        /// Show message box by main thread
        /// </summary>
        /// <param name="i_owner">Show message box owner window</param>
        /// <param name="i_messageData">Message data</param>
        /// <returns>The message result of the message box</returns>
        private static CDtMessageBoxResultData showMessageBoxForThreadSafe(Window i_owner, CDtMessageData i_messageData)
        {
            // Default result kept if the dialog path throws, so the finally block always has
            // something to log.
            CDtMessageBoxResultData result = new CDtMessageBoxResultData();
            try
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_owner, i_messageData);

                //Check the caller thread that has the owner window
                if (System.Windows.Application.Current != null && !System.Windows.Application.Current.Dispatcher.CheckAccess())
                {
                    //As return value that Dispatcher.Invoke is casted to CDtMessageBoxResultData not null as long as the cast succeeds
                    return System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Func<Window, CDtMessageData, CDtMessageBoxResultData>(showMessageBoxForThreadSafe), i_owner, i_messageData) as CDtMessageBoxResultData;
                }
                else
                {
                    // Reached on the dispatcher thread, or when no Application exists, in which
                    // case the dialog is shown directly on the calling thread.
                    result = CDtMessageBoxHelper.ShowMessageBox(i_owner, i_messageData);
                }
            }
            finally
            {
                // When the call was marshalled, this logs the still-default result because the
                // early return skips the assignment. The marshalled call logs its own result on
                // the UI thread.
                CDtLoggerUtilies.s_Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
            return result;
        }

    }
}
