/*
 * Turns exceptions from the document-management layer and the system into user-facing message data
 * on result objects, and shows pending file-list warnings. SetErrorMessage sends an exception
 * through a chain of type tests (general, then DMS, then security subtypes); each branch picks a
 * message ID, an error code from CDtBrowserErrorCodeManager and a severity, and
 * CreateBrowserMessageData builds the final text. That text comes from the plugin when the
 * exception carries one. SetScenarioCommonErrorMessage uses its own flatter table of types, and
 * SetOutOfMemoryMessage sets a fixed failure and then frees memory. The caller index given to the
 * error code manager selects a stack frame, so each nested helper adds one to keep the same outer
 * caller. The overflow-message methods move onto the agent's thread, show up to three message
 * boxes and then restore keyboard focus.
 */
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Library.UI;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// Holds only constants and static methods, with no mutable fields, so every call works only on
    /// the arguments it is given.
    /// </summary>
    public static class CDtMessageDataCommon
    {
        /// <summary>
        /// Property name looked up on a CDtDMSException; when it holds a non-empty string, that
        /// string replaces the browser's own message text.
        /// </summary>
        private const string ERROR_MESSAGE_PROPERTY_KEY = "ErrorMessage";

        private delegate void ClearCacheDelegate();
        /// <summary>
        /// Matches the three-argument ShowFileListViewOverflowMessage overload, so the
        /// four-argument overload can hand that method to the agent's Invoke together with an
        /// object array of the same three values in the same order.
        /// </summary>
        private delegate void showFileListViewOverflowMessageDelegate(CDtResultData i_resultData, CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, elroVo.Browser.ViewModel.Common.CDtTreeItemViewModel i_directoryItem);

        /// <summary>
        /// Get Browser Message Data from Exception and Key and args.
        /// <para>If Exception has info of IIDMS Plugin, then Exception's info is preferred.</para>
        /// </summary>
        /// <param name="i_exception">Exception</param>
        /// <param name="i_key">Key of Message</param>
        /// <param name="args">Arguments of Message</param>
        /// <returns>CDtMessageData</returns>
        [CLSCompliant(false)]
        public static CDtMessageData CreateBrowserMessageData(Exception i_exception, string i_key, params object[] args)
        {
            // Stays null until one of the two branches below fills it, and each path through the
            // method assigns it.
            CDtMessageData result = null;

            string errorMessage = null;
            // Yields null for any other exception type and for a null i_exception, so those cases
            // always use the browser's own message for i_key.
            CDtDMSException dmsException = i_exception as CDtDMSException;

            try
            {
                // The property is read only after HasProperty confirms it, and a lookup failure is
                // only logged, so errorMessage stays null and the browser's message is used.
                if ((dmsException != null) && dmsException.HasProperty(ERROR_MESSAGE_PROPERTY_KEY))
                {
                    // The as-cast turns a non-string property value into null, and that also falls
                    // back to the browser's message.
                    errorMessage = dmsException.GetPropertyValue(ERROR_MESSAGE_PROPERTY_KEY) as string;
                }
            }
            catch (ArgumentNullException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (KeyNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }

            // Use Browser's Message.
            if (string.IsNullOrEmpty(errorMessage))
            {
                // Looks up the localized text for i_key and fills its placeholders from args, for
                // example the error code passed by the SetErrorMessage branches.
                result = CDtBrowserMessageBoxHelper.GetMessageData(i_key, args);
            }
            // Use IIDMS Plugin's Message.
            else
            {
                //<revision> V4.2.0.0 CID:#019-08
                string detailCode = CDtBrowserErrorCodeManager.GetProperty(dmsException._ReturnCode, CDtDefines.CALLER_INDEX_TWO); //_ReturnCode之間に":"区切り文字が含まれているが、i_exceptionがBrowser.Common.CLocalizeData.GetProperityに渡らないため、CDtBrowserErrorCodeManager.GetPropertyを呼ぶ
                // Only the literal "{0}" is replaced, and args are ignored on this path; for
                // example, plugin text "Save failed ({0})" with detail code D becomes "Save failed
                // (D)". dmsException is non-null here, because a non-empty errorMessage can only
                // come from it.
                errorMessage = errorMessage.Replace("{0}", detailCode);
                //</revision>

                result = new CDtMessageData();
                result.Message = errorMessage;
                // Every plugin-supplied message gets the application name as caption, the same for
                // every exception type.
                result.Caption = CDtBrowserLocalizeData.Instance.GetProperty("GL_ELROVO_BROWSER_APPNAME");
                // Button type, image and default result are fixed strings, so plugin messages
                // always appear as a single-button error box.
                result.ButtonType = "OK";
                result.ImageName = "Error";
                result.DefaultResultValue = "OK";

                // Logs the key that was overridden and the plugin text that replaced it, so a
                // message that differs from the expected ID can be traced.
                CDtDefines.Logger.LogComment(15, "It changed from default message [{0}] to IIDMS plugin's original message [{1}]. : {2}", new object[3] { i_key, errorMessage, "CDtMessageDataCommon." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("CreateBrowserMessageData") });
            }

            return result;
        }

        /// <summary>
        /// <revision>
        /// V4.1.0.0 CID:#005-62
        /// V4.1.0.0 CID:#007-05
        /// </revision>
        /// </summary>
        public static string ConvertDifferentCommonMessageId(IDtViewItemInfo i_viewItemInfo, string i_messageId)
        {
            // An empty or null i_messageId returns string.Empty, not the input.
            var wkCommonScenarioId = string.Empty;

            if (string.IsNullOrEmpty(i_messageId) == false)
            {
                wkCommonScenarioId = i_messageId;

                // Each of these casts yields null when the item is a different type, so at most
                // the matching test below succeeds.
                var wkTargetCabinet = i_viewItemInfo as CDtCabinet;
                var wkTargetFaxItemWrapper = i_viewItemInfo as CDtFaxItemWrapper;
                var wkTargetSearchItemWrapper = i_viewItemInfo as CDtSearchItemWrapper;

                // Only fax items, search results and cabinets flagged as fax libraries get the
                // remapped IDs; any other item, or a null i_viewItemInfo, returns i_messageId
                // unchanged.
                if ((wkTargetFaxItemWrapper != null) || (wkTargetSearchItemWrapper != null) || ((wkTargetCabinet != null) && (wkTargetCabinet.IsFaxLibrary)))
                {
                    // Only two IDs are remapped; every other ID passes through even for fax and
                    // search items.
                    if (i_messageId.Equals(CDtMessageId.MG_FLV_0108))
                    {
                        // ID:FHL メッセージID再取得 MG_FLV_0108 → MG_FHL_0027
                        wkCommonScenarioId = CDtMessageId.MG_FHL_0027;
                    }
                    else if (i_messageId.Equals(CDtMessageId.MG_FLV_0115))
                    {
                        // ID:FHL メッセージID再取得 MG_FLV_0115 → MG_FHL_0029
                        wkCommonScenarioId = CDtMessageId.MG_FHL_0029;
                    }
                }
            }

            // For example, MG_FLV_0115 for a search item returns MG_FHL_0029, and the same ID for
            // a plain cabinet returns MG_FLV_0115.
            return wkCommonScenarioId;
        }

        /// <summary>
        /// Mainly for SD side, EditorMDAgent.
        /// </summary>
        public static void SetErrorMessage(Exception i_exception, DtWorkerProcessType i_workerProcessType, ref CDtResultData o_resultData, IDtViewItemInfo i_viewItemInfo, params object[] args)
        {
            // KWP exception log
            CDtDefines.Logger.LogErrorException(i_exception);

            // Validate CDtResultData.
            if (o_resultData == null)
            {
                // Argument Exception returnCode = 51207
                o_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(o_resultData, "o_resultData");
            }

            // Default
            o_resultData.Result = DtResultType.Error;

            // Null for a null i_exception as well, which sends it to the system-exception branch;
            // that branch then does nothing, so the default below applies.
            CIwException cIwException = i_exception as CIwException;

            // CIwException
            if (cIwException != null)
            {
                // CALLER_INDEX_THREE is the frame depth seen from the error code lookup inside the
                // helper; the helpers add one for each further level of nesting.
                setErrorMessageCaseCIwException(cIwException, i_workerProcessType, ref o_resultData, CDtDefines.CALLER_INDEX_THREE, i_viewItemInfo, args);
            }
            // CIwException以外
            else
            {
                // Exceptions from outside the CIwException hierarchy, such as framework
                // exceptions, get only two possible messages there.
                setErrorMessageCaseSystemException(i_exception, ref o_resultData, CDtDefines.CALLER_INDEX_THREE);
            }

            // Validate CDtResultData.
            if (o_resultData == null)
            {
                // Argument Exception returnCode = 51207
                o_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(o_resultData, "o_resultData");
            }

            // Default - UnexpectedError
            if (string.IsNullOrEmpty(o_resultData.ErrorMessage))
            {
                // The generic unexpected-error message, used when no branch produced message text.
                string messageId = CDtMessageId.MG_FLV_0019;
                // The literal lower code is looked up with CALLER_INDEX_TWO, because this lookup
                // sits one frame closer to the outer caller than the lookups inside the helpers.
                string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("011", CDtDefines.CALLER_INDEX_TWO);

                // Validate CDtResultData.
                if (o_resultData == null)
                {
                    // Argument Exception returnCode = 51207
                    o_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(o_resultData, "o_resultData");
                }

                // The fallback is downgraded to Warning even though Result was set to Error above.
                o_resultData.ErrorType = DtResultErrorType.Warning;

                // Validate CDtResultData.
                if (o_resultData == null)
                {
                    // Argument Exception returnCode = 51207
                    o_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(o_resultData, "o_resultData");
                }

                // Passing i_exception still lets a plugin message on a CDtDMSException replace the
                // generic text.
                o_resultData.ErrorMessageData = CreateBrowserMessageData(i_exception, messageId, errorCode);
            }
        }

        /// <summary>
        /// Case CIwException is null.
        /// </summary>
        private static void setErrorMessageCaseSystemException(Exception i_exception, ref CDtResultData o_resultData, int i_callerIndex)
        {
            // An empty messageId after the type test means no specific case matched and the
            // generic message is chosen.
            var messageId = string.Empty;
            var errorCode = string.Empty;

            // A null exception leaves o_resultData unchanged here; SetErrorMessage's fallback then
            // fills it.
            if (i_exception != null)
            {
                // UnauthorizedException
                if (i_exception is UnauthorizedAccessException)
                {
                    // System access-denied failures reuse the same message ID as credential
                    // failures in the DMS chain.
                    messageId = CDtMessageId.MG_FLV_0010;
                    errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("031", i_callerIndex);
                    o_resultData.ErrorType = DtResultErrorType.Warning;
                }

                // Catches every system exception other than UnauthorizedAccessException.
                if (string.IsNullOrEmpty(messageId))
                {
                    messageId = CDtMessageId.MG_FLV_0019;
                    errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("021", i_callerIndex);

                    o_resultData.ErrorType = DtResultErrorType.Warning;
                }

                // Existing message text on the result is kept; only message data is written, and
                // only when ErrorMessage is empty.
                if (string.IsNullOrEmpty(o_resultData.ErrorMessage))
                {
                    o_resultData.ErrorMessageData = CreateBrowserMessageData(i_exception, messageId, errorCode);
                }
            }
        }

        /// <summary>
        /// Case CIwException is not null.
        /// </summary>
        private static void setErrorMessageCaseCIwException(CIwException i_exception, DtWorkerProcessType i_workerProcess, ref CDtResultData o_resultData, int i_callerIndex, IDtViewItemInfo i_viewItemInfo, params object[] args)
        {
            // Both stay empty unless a branch matches; setDMSExceptionMessage fills them through
            // its ref parameters.
            var messageId = string.Empty;
            var errorCode = string.Empty;

            // Returns without touching o_resultData, leaving SetErrorMessage's fallback to set the
            // message.
            if (i_exception == null)
            {
                return;
            }

            // CDtDMSException
            if (i_exception is CDtDMSException)
            {
                // One more frame lies between this nested helper and the error code lookup, so the
                // index grows by one.
                setDMSExceptionMessage(i_exception, i_workerProcess, ref o_resultData, i_callerIndex + 1, i_viewItemInfo, ref messageId, ref errorCode, args);
            }
            // CDtArgumentException
            else if (i_exception is CDtArgumentException)
            {
                // Sql
                if (CDtDefines.SQL_SCREEN == (i_workerProcess & CDtDefines.SQL_SCREEN))
                {
                    // The worker-process type is a flag set: a screen matches when its bit is set.
                    // SQL is tested first, so it wins when several screen bits are set; with none
                    // set, messageId stays empty and the generic message follows.
                    messageId = CDtMessageId.MG_FLV_0042;
                    errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, i_callerIndex);
                    o_resultData.ErrorType = DtResultErrorType.Warning;
                }
                // MD
                else if (CDtDefines.MD_SCREEN == (i_workerProcess & CDtDefines.MD_SCREEN))
                {
                    // The MD screen is the one argument case reported as Error rather than
                    // Warning.
                    messageId = CDtMessageId.MG_FLV_0020;
                    errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, i_callerIndex);
                    o_resultData.ErrorType = DtResultErrorType.Error;
                }
                // SMB
                else if (CDtDefines.SMB_SCREEN == (i_workerProcess & CDtDefines.SMB_SCREEN))
                {
                    //<revision> V4.2.0.0 CID:#023-03
                    messageId = CDtMessageId.MG_FLV_0043;
                    // Same as the SQL case except for the message ID.
                    errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, i_callerIndex);
                    o_resultData.ErrorType = DtResultErrorType.Warning;
                }
            }

            // Tested after the type dispatch, so a PDF-locked exception replaces whatever the
            // branches above set.
            CDtPdfLockedException cDtPdfLockedException = i_exception as CDtPdfLockedException;

            if (cDtPdfLockedException != null)
            {
                // The exception carries a finished result, so its message data and text are copied
                // as they are and no new message is built.
                o_resultData.ErrorType = DtResultErrorType.Error;
                o_resultData.ErrorMessageData = cDtPdfLockedException.PdfLockedResult.ErrorMessageData;
                o_resultData.ErrorMessage = cDtPdfLockedException.PdfLockedResult.ErrorMessage;
                return;
            }

            // Covers CIwException types not listed above and argument exceptions on a process with
            // no screen flag.
            if (string.IsNullOrEmpty(messageId))
            {
                messageId = CDtMessageId.MG_FLV_0019;
                errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, i_callerIndex);

                o_resultData.ErrorType = DtResultErrorType.Warning;
            }

            // Skipped when the result already holds message text, so earlier text is not replaced.
            if (string.IsNullOrEmpty(o_resultData.ErrorMessage))
            {
                o_resultData.ErrorMessageData = CreateBrowserMessageData(i_exception, messageId, errorCode);
            }
        }

        /// <summary>
        /// Case CIwException is CDtDMSException.
        /// </summary>
        private static void setDMSExceptionMessage(CIwException i_exception, DtWorkerProcessType i_workerProcess, ref CDtResultData o_resultData, int i_callerIndex, IDtViewItemInfo i_viewItemInfo, ref string o_messageId, ref string o_errorCode, params object[] args)
        {
            // CDtSecurityException
            if (i_exception is CDtSecurityException)
            {
                // Security subtypes are handled one level deeper, so the index again grows by one.
                setSecurityExceptionMessage(i_exception, i_workerProcess, ref o_resultData, i_callerIndex + 1, i_viewItemInfo, ref o_messageId, ref o_errorCode, args);
            }
            // CDtCredentialException
            else if (i_exception is CDtCredentialException)
            {
                // Checks run in order and the first matching type wins, so a subtype must be
                // tested before any type it derives from.
                o_messageId = CDtMessageId.MG_FLV_0010;
                o_errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, i_callerIndex);
                o_resultData.ErrorType = DtResultErrorType.Warning;
            }
            // CDtInvalidOperationException
            else if (i_exception is CDtInvalidOperationException)
            {
                // Invalid operations are reported as Error and credential failures as Warning.
                o_messageId = CDtMessageId.MG_FLV_0011;
                o_errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, i_callerIndex);
                o_resultData.ErrorType = DtResultErrorType.Error;
            }
            // CDtDMSArgumentException
            else if (i_exception is CDtDMSArgumentException)
            {
                // Sql
                if (CDtDefines.SQL_SCREEN == (i_workerProcess & CDtDefines.SQL_SCREEN))
                {
                    // Same screen-flag order as for CDtArgumentException: SQL, then MD, then SMB,
                    // with no ID set when no flag matches.
                    o_messageId = CDtMessageId.MG_FLV_0042;
                    o_errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, i_callerIndex);
                    o_resultData.ErrorType = DtResultErrorType.Warning;
                }
                // MD
                else if (CDtDefines.MD_SCREEN == (i_workerProcess & CDtDefines.MD_SCREEN))
                {
                    o_messageId = CDtMessageId.MG_FLV_0020;
                    o_errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, i_callerIndex);
                    o_resultData.ErrorType = DtResultErrorType.Error;
                }
                // SMB
                else if (CDtDefines.SMB_SCREEN == (i_workerProcess & CDtDefines.SMB_SCREEN))
                {
                    //<revision> V4.2.0.0 CID:#023-03
                    o_messageId = CDtMessageId.MG_FLV_0043;
                    o_errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, i_callerIndex);
                    o_resultData.ErrorType = DtResultErrorType.Warning;
                }
            }
            // CDtDMSNotFoundException
            else if (i_exception is CDtDMSNotFoundException)
            {
                // A missing DMS is always MG_FLV_0040, whatever item is being viewed.
                o_messageId = CDtMessageId.MG_FLV_0040;
                o_errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, i_callerIndex);
                o_resultData.ErrorType = DtResultErrorType.Error;
            }
            // CDtItemNotFoundException
            else if (i_exception is CDtItemNotFoundException)
            {
                // The cabinet helper chooses between the two IDs from the item being viewed, so
                // the same exception can show different text for different items.
                o_messageId = CDtCabinetHelper.GetMessageId_MG_FLV_0041_OR_MG_THR_0003(i_viewItemInfo);
                o_errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, i_callerIndex);
                o_resultData.ErrorType = DtResultErrorType.Warning;
            }
            // CDtDMSPropertyException
            else if (i_exception is CDtDMSPropertyException)
            {
                // Same ID as PropertyExceptionWarning uses for property failures.
                o_messageId = CDtMessageId.MG_FLV_0012;
                o_errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, i_callerIndex);
                o_resultData.ErrorType = DtResultErrorType.Error;
            }
            // CDtDataModifiedException
            else if (i_exception is CDtDataModifiedException)
            {
                o_messageId = CDtMessageId.MG_FLV_0065;
                o_errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, i_callerIndex);
                o_resultData.ErrorType = DtResultErrorType.Error;
            }
            // CDtDMSRequestEntityTooLargeException
            else if (i_exception is CDtDMSRequestEntityTooLargeException)
            {
                // Oversized requests are reported as Warning.
                o_messageId = CDtMessageId.MG_FLV_0091;
                o_errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, i_callerIndex);
                o_resultData.ErrorType = DtResultErrorType.Warning;
            }
            // CDtItemMaxCountOverException
            else if (i_exception is CDtItemMaxCountOverException)
            {
                o_messageId = CDtMessageId.MG_FLV_0223;
                o_errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, i_callerIndex);
                o_resultData.ErrorType = DtResultErrorType.Warning;
            }
            else if (i_exception is CDtResourceThresholdException)
            {
                // Resource threshold failures are Error here, as in SetScenarioCommonErrorMessage.
                o_messageId = CDtMessageId.MG_FLV_0230;
                o_errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, i_callerIndex);
                o_resultData.ErrorType = DtResultErrorType.Error;
            }
            else
            {
                // Catch-all for DMS exceptions with no branch of their own, including security
                // subtypes handled elsewhere only through the first branch.
                if (CDtExceptionUtility.IsNotCheckoutError(i_exception))
                {
                    // The not-checked-out case gets its own message; every other unmatched DMS
                    // exception gets the generic MG_FLV_0019.
                    o_messageId = CDtMessageId.MG_FLV_0248;
                }
                else
                {
                    o_messageId = CDtMessageId.MG_FLV_0019;
                }
                
                // The error code is always taken from the exception's own return code, for both
                // IDs.
                o_errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, i_callerIndex);
                o_resultData.ErrorType = DtResultErrorType.Warning;
            }
        }

        /// <summary>
        /// Case CIwException is CDtSecurityException.
        /// </summary>
        private static void setSecurityExceptionMessage(CIwException i_exception, DtWorkerProcessType i_workerProcess, ref CDtResultData o_resultData, int i_callerIndex, IDtViewItemInfo i_viewItemInfo, ref string o_messageId, ref string o_errorCode, params object[] args)
        {
            // CDtUnauthorizedAccessException
            if (i_exception is CDtUnauthorizedAccessException)
            {
                // Picks between the two IDs from the item being viewed, like the not-found case.
                o_messageId = CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001(i_viewItemInfo);
                o_errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, i_callerIndex);
                o_resultData.ErrorType = DtResultErrorType.Warning;
            }
            else if (i_exception is CDtAccessDeniedException)
            {
                // Exact, case-sensitive comparison of the module ID.
                if (i_exception._ModuleId == "MMC")
                {
                    // Requires exactly one argument, which fills the message's first placeholder;
                    // with no or several arguments nothing is set here and the caller falls back
                    // to the generic message.
                    if (args != null && args.Length == 1)
                    {
                        o_messageId = CDtMessageId.MG_FLV_0018;
                        o_errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, i_callerIndex);
                        o_resultData.ErrorType = DtResultErrorType.Error;
                        // The message data is built here with args[0] before the error code,
                        // unlike the other branches, which leave building to the caller.
                        o_resultData.ErrorMessageData = CreateBrowserMessageData(i_exception, o_messageId, args[0], o_errorCode);
                    }
                }

                // Runs independently of the module test, so when both hold, the same values are
                // simply computed again.
                if ((CDtDefines.SQL_SCREEN == (i_workerProcess & CDtDefines.SQL_SCREEN)) ||
                    (CDtDefines.SMB_SCREEN == (i_workerProcess & CDtDefines.SMB_SCREEN)))
                {
                    if (args != null && args.Length == 1)
                    {
                        o_messageId = CDtMessageId.MG_FLV_0018;
                        o_errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, i_callerIndex);
                        o_resultData.ErrorType = DtResultErrorType.Error;
                        o_resultData.ErrorMessageData = CreateBrowserMessageData(i_exception, o_messageId, args[0], o_errorCode);
                    }
                }
            }
            else if (i_exception is CDtOperationDeniedException)
            {
                // Other security subtypes set nothing and end with the generic message in the
                // caller.
                o_messageId = CDtMessageId.MG_FLV_0254;
                o_errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, i_callerIndex);
                o_resultData.ErrorType = DtResultErrorType.Error;
            }
        }

        #region SetOutOfMemoryMessage

        /// <summary>
        /// The processing type used when the caller gives none: the lower part "001" of the error code.
        /// </summary>
        private const int OUT_OF_MEMORY_DEFAULT_PROCESSING_TYPE = 1;

        /// <summary>
        /// Stack frame of the caller seen from CDtBrowserErrorCodeManager.GetProperty(string, int): the
        /// manager (0), setOutOfMemoryMessage (1), the public overload (2), the caller (3).
        /// </summary>
        private const int OUT_OF_MEMORY_CALLER_INDEX = 3;

        /// <summary>
        /// Sets the out-of-memory failure (MG_BSR_0006) on the result, with the error code of the calling
        /// class and processing type 1, and gives memory back.
        /// </summary>
        /// <param name="io_resultData">The result to set.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetOutOfMemoryMessage(CDtResultData io_resultData)
        {
            // All three public overloads call the private method directly, so the outer caller is
            // always exactly three frames above the lookup, as OUT_OF_MEMORY_CALLER_INDEX expects.
            setOutOfMemoryMessage(io_resultData, null, null, OUT_OF_MEMORY_DEFAULT_PROCESSING_TYPE);
        }

        /// <summary>
        /// Sets the out-of-memory failure (MG_BSR_0006) on the result, with the error code of the calling
        /// class and processing type 1, and gives memory back: the cached lists of the browser's other
        /// navigation items are dropped (the given item keeps its own).
        /// </summary>
        /// <param name="io_resultData">The result to set.</param>
        /// <param name="i_navigationTreeItem">The navigation item being processed, or null.</param>
        /// <param name="i_logicViewModel">The logic view model of the browser, or null (memory is only collected).</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetOutOfMemoryMessage(CDtResultData io_resultData, elroVo.Browser.ViewModel.Common.CDtTreeItemViewModel i_navigationTreeItem, CDtLogicViewModel i_logicViewModel)
        {
            // NoInlining on each overload keeps that frame count fixed; an inlined frame would
            // make the index point at the wrong class.
            setOutOfMemoryMessage(io_resultData, i_navigationTreeItem, i_logicViewModel, OUT_OF_MEMORY_DEFAULT_PROCESSING_TYPE);
        }

        /// <summary>
        /// Sets the out-of-memory failure (MG_BSR_0006) on the result and gives memory back: the cached
        /// lists of the browser's other navigation items are dropped (the given item keeps its own).
        /// The error code names the calling class, with the processing type as its lower part
        /// (1 gives "001").
        /// </summary>
        /// <param name="io_resultData">The result to set.</param>
        /// <param name="i_navigationTreeItem">The navigation item being processed, or null.</param>
        /// <param name="i_logicViewModel">The logic view model of the browser, or null (memory is only collected).</param>
        /// <param name="i_processingType">The step of the caller that ran out of memory.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetOutOfMemoryMessage(CDtResultData io_resultData, elroVo.Browser.ViewModel.Common.CDtTreeItemViewModel i_navigationTreeItem, CDtLogicViewModel i_logicViewModel, int i_processingType)
        {
            // i_processingType is passed on unchanged and becomes the lower part of the error
            // code.
            setOutOfMemoryMessage(io_resultData, i_navigationTreeItem, i_logicViewModel, i_processingType);
        }

        /// <summary>
        /// Common part of SetOutOfMemoryMessage().
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void setOutOfMemoryMessage(CDtResultData io_resultData, elroVo.Browser.ViewModel.Common.CDtTreeItemViewModel i_navigationTreeItem, CDtLogicViewModel i_logicViewModel, int i_processingType)
        {
            // Reassigning the parameter does not reach the caller, because the argument is passed
            // by value.
            if (io_resultData == null)
            {
                io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
            }

            // "D3" pads to at least three digits: 1 gives "001", 12 gives "012", 1234 gives
            // "1234", and -5 gives "-005".
            string lowerCode = i_processingType.ToString("D3", System.Globalization.CultureInfo.InvariantCulture);
            // Failure here, whereas SetErrorMessage uses Error as the result type.
            io_resultData.Result = DtResultType.Failure;
            io_resultData.ErrorType = DtResultErrorType.Error;
            // A null exception forces the browser's own message text for the fixed ID.
            io_resultData.ErrorMessageData = CreateBrowserMessageData(null, "MG_BSR_0006",
                CDtBrowserErrorCodeManager.Instance.GetProperty(lowerCode, OUT_OF_MEMORY_CALLER_INDEX));

            // The message is set first, so a failure while giving memory back only leaves a log line.
            try
            {
                // Without an agent the caches are not cleared, and only a garbage collection is
                // requested.
                if (i_logicViewModel != null && i_logicViewModel.Agent != null)
                {
                    // Receives the navigation item so that its own cached list is kept while the
                    // other items' lists are dropped.
                    CDtLogicViewModelUtility.Execute(i_logicViewModel, i_navigationTreeItem);
                }
                else
                {
                    CDtLogicViewModelUtility.CollectGarbageCollection();
                }
            }
            catch (Exception ex)
            {
                // Any exception is caught, because this code runs while memory is already short
                // and the result must still reach the caller.
                CDtDefines.Logger.LogErrorException(ex);
            }
        }

        #endregion

        /// <summary>
        /// IDtTreeItemViewModel.ShowFileListViewOverflowMessage for Detail Data
        /// </summary>
        private static void showMessageFromDetailData(
            CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, bool i_isFileListViewOverflowMessage, CDtResultData i_resultData, 
            bool i_isExceededLocationLengthItemMessage, CDtResultData i_exceededLocationLengthItemResultData, 
            bool i_isEmphasisMessage, CDtResultData i_emphasisResultData)
        {
            // Focus is read before the message boxes open, since a message box takes keyboard
            // focus away from the owner window.
            IInputElement wkFocusedElem = null;
            if ((i_ownerWindowInfo != null) && (i_ownerWindowInfo.OwnerWindow != null))
            {
                // Only when an owner window is known; otherwise focus is not restored afterwards.
                wkFocusedElem = FocusManager.GetFocusedElement(i_ownerWindowInfo.OwnerWindow);
            }

            // Show message.
            if (i_isFileListViewOverflowMessage)
            {
                // メッセージ出力
                CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindowInfo, i_resultData.ErrorMessageData);
            }

            // The boxes appear one after another in a fixed order: overflow, location length, then
            // emphasis.
            if (i_isExceededLocationLengthItemMessage && (i_exceededLocationLengthItemResultData != null))
            {
                // メッセージ出力
                CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindowInfo, i_exceededLocationLengthItemResultData.ErrorMessageData);
            }

            // The emphasis result is taken from the MG_FLV_0019 or MG_FLV_0123 entry, whichever
            // checkErrorFromDetailData chose.
            if (i_isEmphasisMessage && (i_emphasisResultData != null))
            {
                // メッセージ出力
                CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindowInfo, i_emphasisResultData.ErrorMessageData);
            }

            // Set Focus.
            if (wkFocusedElem != null)
            {
                // Returns focus to the element that had it before the message boxes were shown.
                wkFocusedElem.Focus();
            }
        }

        #region Common part of ShowFileListViewOverflowMessage()

        /// <summary>
        /// Common part of ShowFileListViewOverflowMessage()
        /// <para>Dispatcher需要なので、ここでは、特に他の処理はサポートしない！</para>
        /// </summary>
        public static void ShowFileListViewOverflowMessage(CDtLogicViewModel i_logicViewModel, CDtResultData i_resultData, CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, elroVo.Browser.ViewModel.Common.CDtTreeItemViewModel i_directoryItem)
        {
            // With no logic view model or no agent, nothing is shown and no error is reported.
            if (i_logicViewModel != null)
            {
                if (i_logicViewModel.Agent != null)
                {
                    // The same method name resolves to the three-argument overload, because only
                    // it matches the delegate's signature.
                    var wkDelegate = new showFileListViewOverflowMessageDelegate(ShowFileListViewOverflowMessage);
                    // The argument array must keep the delegate's order: result, owner window,
                    // directory item.
                    i_logicViewModel.Agent.Invoke(wkDelegate, new object[3] { i_resultData, i_ownerWindowInfo, i_directoryItem });
                }
            }
        }

        /// <summary>
        /// Common part of ShowFileListViewOverflowMessage()
        /// <para>Dispatcher結果後に処理を進めるので、ここでは、Mainで動くケースのみサポートする！</para>
        /// <para>
        /// Revision on 2016/05/30 for CID:#021-01
        /// </para>
        /// </summary>
        public static void ShowFileListViewOverflowMessage(CDtResultData i_resultData, CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, elroVo.Browser.ViewModel.Common.CDtTreeItemViewModel i_directoryItem)
        {
            // Each flag shows one message and stays false unless its conditions pass, so with
            // nothing pending no box appears.
            bool isFileListViewOverflowMessage = false;

            bool isExceededLocationLengthItemMessage = false;
            CDtResultData exceededLocationLengthItemResultData = null;

            bool isEmphasisMessage = false;
            CDtResultData emphasisResultData = null;

            // 選択中のアイテムでのみメッセージを表示する。
            if (i_resultData != null && (i_directoryItem == null || i_directoryItem.IsSelected))
            {
                if (DtResultType.Warning.Equals(i_resultData.Result))
                {
                    if (!string.IsNullOrEmpty(i_resultData.ErrorMessage))
                    {
                        // All three must hold, Warning result, non-empty text and ApplicationError
                        // type, for the overflow message to be shown.
                        if (DtResultErrorType.ApplicationError.Equals(i_resultData.ErrorType))
                        {
                            // 対象外のアイテムへの処理
                            isFileListViewOverflowMessage = true;
                        }
                    }
                }

                // DetailData of any other type, or null, skips the detail checks.
                Dictionary<string, CDtResultData> tempResultDataList = i_resultData.DetailData as Dictionary<string, CDtResultData>;

                if (tempResultDataList != null)
                {
                    checkErrorFromDetailData(tempResultDataList, out isExceededLocationLengthItemMessage, out exceededLocationLengthItemResultData, out isEmphasisMessage, out emphasisResultData);
                }
            }

            // Avoids reading the owner window's focus when no message will be shown.
            if (isFileListViewOverflowMessage || isExceededLocationLengthItemMessage || isEmphasisMessage)
            {
                showMessageFromDetailData(i_ownerWindowInfo, isFileListViewOverflowMessage, i_resultData, 
                    isExceededLocationLengthItemMessage, exceededLocationLengthItemResultData, 
                    isEmphasisMessage, emphasisResultData);
            }
        }

        /// <summary>
        /// Detail Data his this detail information.
        /// </summary>
        private static void checkErrorFromDetailData(Dictionary<string, CDtResultData> i_tempResultDataList, out bool i_isExceededLocationLengthItemMessage, out CDtResultData i_exceededLocationLengthItemResultData, out bool i_isEmphasisMessage, out CDtResultData i_emphasisResultData)
        {
            // Out parameters must be set before the loop, so with an empty dictionary all four
            // come back false or null.
            i_isExceededLocationLengthItemMessage = false;
            i_exceededLocationLengthItemResultData = null;

            i_isEmphasisMessage = false;
            i_emphasisResultData = null;

            foreach (KeyValuePair<string, CDtResultData> wkListItem in i_tempResultDataList)
            {
                // Keys are compared ignoring case, whatever comparer the dictionary itself uses.
                if (CDtMessageId.MG_FLV_0134.Equals(wkListItem.Key, StringComparison.OrdinalIgnoreCase))
                {
                    if (DtResultType.Warning.Equals(wkListItem.Value.Result) && !string.IsNullOrEmpty(wkListItem.Value.ErrorMessage))
                    {
                        if (DtResultErrorType.Error.Equals(wkListItem.Value.ErrorType))
                        {
                            // The entry qualifies only when its DetailData also names the same ID
                            // as its key.
                            if (CDtMessageId.MG_FLV_0134.Equals(wkListItem.Value.DetailData.ToString(), StringComparison.OrdinalIgnoreCase))
                            {
                                i_isExceededLocationLengthItemMessage = true;
                                i_exceededLocationLengthItemResultData = wkListItem.Value;
                            }
                        }
                    }
                }

                // Both MG_FLV_0019 and MG_FLV_0123 feed the single emphasis slot, so when both
                // qualify, the one enumerated later wins.
                if (CDtMessageId.MG_FLV_0019.Equals(wkListItem.Key, StringComparison.OrdinalIgnoreCase))
                {
                    if (DtResultType.Warning.Equals(wkListItem.Value.Result) && !string.IsNullOrEmpty(wkListItem.Value.ErrorMessage))
                    {
                        if (DtResultErrorType.Error.Equals(wkListItem.Value.ErrorType))
                        {
                            if (CDtMessageId.MG_FLV_0019.Equals(wkListItem.Value.DetailData.ToString(), StringComparison.OrdinalIgnoreCase))
                            {
                                i_isEmphasisMessage = true;
                                i_emphasisResultData = wkListItem.Value;
                            }
                        }
                    }
                }

                if (CDtMessageId.MG_FLV_0123.Equals(wkListItem.Key, StringComparison.OrdinalIgnoreCase))
                {
                    if (DtResultType.Warning.Equals(wkListItem.Value.Result) && !string.IsNullOrEmpty(wkListItem.Value.ErrorMessage))
                    {
                        if (DtResultErrorType.Error.Equals(wkListItem.Value.ErrorType))
                        {
                            if (CDtMessageId.MG_FLV_0123.Equals(wkListItem.Value.DetailData.ToString(), StringComparison.OrdinalIgnoreCase))
                            {
                                // Overwrites an earlier MG_FLV_0019 match found in the same loop.
                                i_isEmphasisMessage = true;
                                i_emphasisResultData = wkListItem.Value;
                            }
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Unlike SetErrorMessage, this method leaves Result unchanged except in two branches, and
        /// it never logs the exception.
        /// </summary>
        [CLSCompliant(false)]
        public static void SetScenarioCommonErrorMessage(CIwException i_exception, CDtResultData o_resultData, IDtViewItemInfo i_viewItemInfo)
        {
            // The outer caller is two frames above each lookup made directly in this method.
            const int CALLER_INDEX_TWO = 2;

            // Validate CDtResultData.
            if (o_resultData == null)
            {
                // Argument Exception returnCode = 51207
                o_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(o_resultData, "o_resultData");
            }

            string messageId = string.Empty;
            string errorCode = string.Empty;

            // A null exception leaves o_resultData unchanged.
            if (i_exception != null)
            {
                // Checked first, so a PDF-locked exception that also matches a later type still
                // uses its own prepared result.
                CDtPdfLockedException cDtPdfLockedException = i_exception as CDtPdfLockedException;

                if (cDtPdfLockedException != null)
                {
                    o_resultData.ErrorType = DtResultErrorType.Error;
                    o_resultData.ErrorMessageData = cDtPdfLockedException.PdfLockedResult.ErrorMessageData;
                    o_resultData.ErrorMessage = cDtPdfLockedException.PdfLockedResult.ErrorMessage;
                    return;
                }

                // CDtIndexFieldLengthOverException
                CDtIndexFieldLengthOverException cDtIndexFieldLengthOverException = i_exception as CDtIndexFieldLengthOverException;

                // This is one of only two branches that also set Result to Error.
                if (cDtIndexFieldLengthOverException != null)
                {
                    messageId = CDtMessageId.MG_FLV_0386;
                    errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, CALLER_INDEX_TWO);
                    o_resultData.Result = DtResultType.Error;
                    o_resultData.ErrorType = DtResultErrorType.Error;

                    var msgItemName = string.Empty;
                    // When ItemProperty is not a CDtItemProperty, the item name is empty and the
                    // message shows a blank name.
                    var wkIsNull = cDtIndexFieldLengthOverException.ItemProperty as CDtItemProperty;

                    if (wkIsNull != null)
                    {
                        msgItemName = wkIsNull.DisplayName;
                    }

                    // The item name fills the first placeholder and the error code the second.
                    o_resultData.ErrorMessageData = CreateBrowserMessageData(i_exception, messageId, msgItemName, errorCode);

                    return;
                }

                // CDtItemMaxCountOverException
                if (i_exception is CDtItemMaxCountOverException)
                {
                    // Each branch sets its own ID, code and severity and returns, so the first
                    // matching type decides the message.
                    messageId = CDtMessageId.MG_FLV_0223;
                    errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, CALLER_INDEX_TWO);
                    o_resultData.ErrorType = DtResultErrorType.Warning;
                    o_resultData.ErrorMessageData = CreateBrowserMessageData(i_exception, messageId, errorCode);
                    return;
                }

                // CDtUnauthorizedAccessException
                if (i_exception is CDtUnauthorizedAccessException)
                {
                    // The same item-based choice as in setSecurityExceptionMessage.
                    messageId = CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001(i_viewItemInfo);
                    errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, CALLER_INDEX_TWO);
                    o_resultData.ErrorType = DtResultErrorType.Warning;
                    o_resultData.ErrorMessageData = CreateBrowserMessageData(i_exception, messageId, errorCode);
                    return;
                }

                // CDtCredentialException
                if (i_exception is CDtCredentialException)
                {
                    messageId = CDtMessageId.MG_FLV_0010;
                    errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, CALLER_INDEX_TWO);
                    o_resultData.ErrorType = DtResultErrorType.Warning;
                    o_resultData.ErrorMessageData = CreateBrowserMessageData(i_exception, messageId, errorCode);
                    return;
                }

                // CDtDMSNotFoundException
                if (i_exception is CDtDMSNotFoundException)
                {
                    messageId = CDtMessageId.MG_FLV_0040;
                    errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, CALLER_INDEX_TWO);
                    o_resultData.ErrorType = DtResultErrorType.Error;
                    o_resultData.ErrorMessageData = CreateBrowserMessageData(i_exception, messageId, errorCode);
                    return;
                }

                // CDtItemNotFoundException
                if (i_exception is CDtItemNotFoundException)
                {
                    messageId = CDtCabinetHelper.GetMessageId_MG_FLV_0041_OR_MG_THR_0003(i_viewItemInfo);
                    errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, CALLER_INDEX_TWO);
                    o_resultData.ErrorType = DtResultErrorType.Warning;
                    o_resultData.ErrorMessageData = CreateBrowserMessageData(i_exception, messageId, errorCode);
                    return;
                }

                // CDtDMSPropertyException
                if (i_exception is CDtDMSPropertyException)
                {
                    messageId = CDtMessageId.MG_FLV_0012;
                    errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, CALLER_INDEX_TWO);
                    o_resultData.ErrorType = DtResultErrorType.Error;
                    o_resultData.ErrorMessageData = CreateBrowserMessageData(i_exception, messageId, errorCode);
                    return;
                }

                // CDtDataModifiedException
                if (i_exception is CDtDataModifiedException)
                {
                    messageId = CDtMessageId.MG_FLV_0065;
                    errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, CALLER_INDEX_TWO);
                    o_resultData.ErrorType = DtResultErrorType.Error;
                    o_resultData.ErrorMessageData = CreateBrowserMessageData(i_exception, messageId, errorCode);
                    return;
                }

                // CDtDMSRequestEntityTooLargeException
                if (i_exception is CDtDMSRequestEntityTooLargeException)
                {
                    messageId = CDtMessageId.MG_FLV_0091;
                    errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, CALLER_INDEX_TWO);
                    o_resultData.ErrorType = DtResultErrorType.Warning;
                    o_resultData.ErrorMessageData = CreateBrowserMessageData(i_exception, messageId, errorCode);
                    return;
                }

                // CDtItemLockedException
                if (i_exception is CDtItemLockedException)
                {
                    // Locked items also get a message ID chosen from the item being viewed.
                    messageId = CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004(i_viewItemInfo);
                    errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, CALLER_INDEX_TWO);
                    o_resultData.ErrorType = DtResultErrorType.Error;
                    o_resultData.ErrorMessageData = CreateBrowserMessageData(i_exception, messageId, errorCode);
                    return;
                }

                // ID:FT 403対応 Add.S                
                // CDtNotSupportedItemException
                if (i_exception is CDtNotSupportedItemException)
                {
                    // Unsupported items and unsupported locations have separate IDs, each reported
                    // as Error.
                    messageId = CDtMessageId.MG_FLV_0226;
                    errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, CALLER_INDEX_TWO);
                    o_resultData.ErrorType = DtResultErrorType.Error;
                    o_resultData.ErrorMessageData = CreateBrowserMessageData(i_exception, messageId, errorCode);
                    return;
                }

                // CDtNotSupportedLocationException
                if (i_exception is CDtNotSupportedLocationException)
                {
                    messageId = CDtMessageId.MG_FLV_0227;
                    errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, CALLER_INDEX_TWO);
                    o_resultData.ErrorType = DtResultErrorType.Error;
                    o_resultData.ErrorMessageData = CreateBrowserMessageData(i_exception, messageId, errorCode);
                    return;
                }
                // ID:FT 403対応 Add.E

                //ID: FT 27Awf対応
                if (i_exception is CDtResourceThresholdException)
                {
                    messageId = CDtMessageId.MG_FLV_0230;
                    errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, CALLER_INDEX_TWO);
                    o_resultData.ErrorType = DtResultErrorType.Error;
                    o_resultData.ErrorMessageData = CreateBrowserMessageData(i_exception, messageId, errorCode);
                    return;
                }

                // CDtOperationDeniedException
                if (i_exception is CDtOperationDeniedException)
                {
                    messageId = CDtMessageId.MG_FLV_0254;
                    errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, CALLER_INDEX_TWO);
                    o_resultData.ErrorType = DtResultErrorType.Error;
                    o_resultData.ErrorMessageData = CreateBrowserMessageData(i_exception, messageId, errorCode);
                    return;
                }

                // <revision> V4.1.0.0 CID:#005-23 変更：DiskFullException
                if (i_exception is CDtDiskFullException)
                {
                    messageId = CDtMessageId.MG_FLV_0166;
                    errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, CALLER_INDEX_TWO);
                    o_resultData.ErrorType = DtResultErrorType.Error;
                    o_resultData.ErrorMessageData = CreateBrowserMessageData(i_exception, messageId, errorCode);
                    return;
                }

                //<revision> V4.1.0.0 CID:#005-23 追加：LocalItemNotFoundException
                if (i_exception is CDtLocalItemNotFoundException)
                {
                    // The same THR ID series continues for the remaining local, checkout, timeout,
                    // index, pattern and search-condition failures.
                    messageId = CDtMessageId.MG_THR_0002;
                    errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, CALLER_INDEX_TWO);
                    o_resultData.ErrorType = DtResultErrorType.Error;
                    o_resultData.ErrorMessageData = CreateBrowserMessageData(i_exception, messageId, errorCode);
                    return;
                }

                //<revision> V4.1.0.0 CID:#005-23 追加：UnCheckedOutException
                if (i_exception is CDtUnCheckedOutException)
                {
                    messageId = CDtMessageId.MG_THR_0005;
                    errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, CALLER_INDEX_TWO);
                    o_resultData.ErrorType = DtResultErrorType.Error;
                    o_resultData.ErrorMessageData = CreateBrowserMessageData(i_exception, messageId, errorCode);
                    return;
                }

                //<revision> V4.1.0.0 CID:#005-23 追加：OperationTimeoutException
                if (i_exception is CDtOperationTimeoutException)
                {
                    messageId = CDtMessageId.MG_THR_0006;
                    errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, CALLER_INDEX_TWO);
                    o_resultData.ErrorType = DtResultErrorType.Error;
                    o_resultData.ErrorMessageData = CreateBrowserMessageData(i_exception, messageId, errorCode);
                    return;
                }

                //<revision> V4.1.0.0 CID:#005-23 追加：IndexNotFoundException
                if (i_exception is CDtIndexNotFoundException)
                {
                    messageId = CDtMessageId.MG_THR_0007;
                    errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, CALLER_INDEX_TWO);
                    o_resultData.ErrorType = DtResultErrorType.Error;
                    o_resultData.ErrorMessageData = CreateBrowserMessageData(i_exception, messageId, errorCode);
                    return;
                }

                //<revision> V4.1.0.0 CID:#005-23 追加：RegexMismatchException
                if (i_exception is CDtRegexMismatchException)
                {
                    messageId = CDtMessageId.MG_THR_0009;
                    errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, CALLER_INDEX_TWO);
                    o_resultData.ErrorType = DtResultErrorType.Error;
                    o_resultData.ErrorMessageData = CreateBrowserMessageData(i_exception, messageId, errorCode);
                    return;
                }

                //<revision> V4.1.0.0 CID:#005-23 追加：LoadSearchCondtionException
                if (i_exception is CDtLoadSearchCondtionException)
                {
                    messageId = CDtMessageId.MG_THR_0010;
                    errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, CALLER_INDEX_TWO);
                    o_resultData.ErrorType = DtResultErrorType.Error;
                    o_resultData.ErrorMessageData = CreateBrowserMessageData(i_exception, messageId, errorCode);
                    return;
                }

                //<revision> V4.1.0.0 CID:#005-23 追加：DuplicatedConnectionException
                if (i_exception is CDtDuplicatedConnectionException)
                {
                    // 番号割り振り T_BUGFIX ⇒ THR、MG_FLV_0038 ⇒ MG_THR_0007
                    messageId = CDtMessageId.MG_THR_0007;
                    // This branch shares MG_THR_0007 with the index-not-found branch.
                    errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, CALLER_INDEX_TWO);

                    // 「3. Error」に変更
                    o_resultData.Result = DtResultType.Error;
                    // ErrorType is left as it was; only Result is changed to Error here.
                    o_resultData.ErrorMessageData = CreateBrowserMessageData(i_exception, messageId, errorCode);
                    return;
                }

                // CDtInvalidItemNameException
                if (i_exception is CDtInvalidItemNameException)
                {
                    // The direct cast is safe because of the type test just above.
                    CDtInvalidItemNameException invalidItemNameException = (CDtInvalidItemNameException)i_exception;

                    o_resultData.ErrorType = DtResultErrorType.Error;
                    // The exception's own display data is used as it is, and ErrorMessageData may
                    // end up null if the exception carries none.
                    o_resultData.ErrorMessageData = invalidItemNameException.DisplayMessageData;

                    return;
                }

                // else
                messageId = CDtMessageId.MG_FLV_0019;
                // Any other CIwException gets the generic message as a Warning.
                errorCode = CDtBrowserErrorCodeManager.GetProperty(i_exception._ReturnCode, CALLER_INDEX_TWO);
                o_resultData.ErrorType = DtResultErrorType.Warning;
                o_resultData.ErrorMessageData = CreateBrowserMessageData(i_exception, messageId, errorCode);
            }
        }

        [CLSCompliant(false)]
        public static void PropertyExceptionWarning(int i_errorCord, Window i_owner, CDtDMSPropertyException i_ex)
        {
            // The int overload of GetProperty takes only the code and no caller index; the message
            // is built from the exception, so a plugin text on it still takes priority.
            CDtMessageData msgData = CreateBrowserMessageData(i_ex, CDtMessageId.MG_FLV_0012, CDtBrowserErrorCodeManager.Instance.GetProperty(i_errorCord));
            // メッセージボックスを表示
            CDtBrowserMessageBoxHelper.ShowMessageBox(i_owner, msgData);
        }
    }
}
