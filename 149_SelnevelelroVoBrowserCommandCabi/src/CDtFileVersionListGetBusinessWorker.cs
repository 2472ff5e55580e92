/*
 * Fetches the version history of Item from Cabinet in a worker's DoWork handler and wraps each
 * history entry for display. The caller sets Item before running the worker, then reads
 * VersionList and CanClicked after it completes. Outcome and error message travel to the
 * completion side as a CDtResultData in e.Result, which is set in finally on every path. Each
 * failure while reading versions is mapped to its own message id, and an empty history is also
 * reported as an error. CanClicked becomes true only for a file item that is not checked out, or
 * that is checked out by the current user.
 */
namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Net;
    using System.Reflection;

    //-- elroVo Library
    using iW.Common.Exception;
    using iW.Common.Library.Log;
    //-- elroVo Client
    using elroVo.Browser.BrowserLib;
    using elroVo.Browser.Common;
    using elroVo.Browser.Dialog;
    using elroVo.Browser.ViewModel.Logic;
    using elroVo.Common.Data;
    using elroVo.Common.SystemSettings;
    using elroVo.DMS.Exception;

    public class CDtFileVersionListGetBusinessWorker : CDtCabinetBusinessWorkerBase
    {
        /// <summary>
        /// Stays null until a run gets a history back from the cabinet; after that it holds the
        /// collection from the latest run.
        /// </summary>
        private IList<CDtHistoryInfoWrapper> m_versionList;

        /// <summary>
        /// Gets or sets an original file item.
        /// </summary>
        [System.CLSCompliant(false)]
        public CDtItem Item
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a flag indicating whether this element can be clicked.
        /// </summary>
        public bool CanClicked
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a file version list.
        /// </summary>
        [System.CLSCompliant(false)]
        public IList<CDtHistoryInfoWrapper> VersionList
        {
            get
            {
                return this.m_versionList;
            }
        }

        /// <summary>
        /// Initializes an instance of the CDtFileVersionListGetBusinessWorker class.
        /// </summary>
        public CDtFileVersionListGetBusinessWorker()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // CanClicked is reset only here, so a later run on the same instance keeps a true
                // value from an earlier run.
                this.CanClicked = false;
                
                //-- Add an event handler.
                this.DoWork += new DoWorkEventHandler(this.doCabinetFileVersionListGetWorkEventHandler);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Gets a file version list.
        /// </summary>
        /// <param name="sender">A owner</param>
        /// <param name="e">A event argument.</param>
        private void doCabinetFileVersionListGetWorkEventHandler(object sender, DoWorkEventArgs e)
        {
            // Stays null only until the next statements, so the finally block can hand a result to
            // e.Result.
            CDtResultData result = null;
            
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                result = new CDtResultData();

                //-- Get version list of the file.
                IList<CDtHistoryInfo> histories = null;

                // C# rejects a catch of a derived type placed after its base type's catch, so any
                // of these exceptions that derive from CDtDMSException must stay above that catch.
                // Each catch returns through finally, so its error result is still delivered; only
                // the not-found catch also sets ErrorType.
                try
                {
                    histories = this.Cabinet.GetVersions(this.Item);
                }
                catch (CDtDMSNotFoundException de)
                {
                     CDtDefines.Logger.LogErrorException(de);
                     result.Result = DtResultType.Error;
                     result.ErrorType = DtResultErrorType.Error;
                     result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(de, "MG_FLV_0040", CDtBrowserErrorCodeManager.Instance.GetProperty(de._ReturnCode));
                     return;
                }
                catch (CDtItemNotFoundException ie)
                {
                    CDtDefines.Logger.LogErrorException(ie);
                    result.Result = DtResultType.Error;
                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ie, CDtCabinetHelper.GetMessageId_MG_FLV_0041_OR_MG_THR_0003((IDtViewItemInfo)this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ie._ReturnCode));
                    return;
                }
                catch (CDtUnauthorizedAccessException ue)
                {
                    CDtDefines.Logger.LogErrorException(ue);
                    result.Result = DtResultType.Error;
                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ue, CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001((IDtViewItemInfo)this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ue._ReturnCode));
                    return;
                }
                catch (CDtCredentialException ce)
                {
                    CDtDefines.Logger.LogErrorException(ce);
                    result.Result = DtResultType.Error;
                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ce, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty(ce._ReturnCode));
                    return;
                }
                catch (CDtResourceThresholdException dne)
                {
                    CDtDefines.Logger.LogErrorException(dne);                    
                    result.Result = DtResultType.Error;
                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(dne, "MG_FLV_0230", CDtBrowserErrorCodeManager.Instance.GetProperty(dne._ReturnCode));
                    return;
                }
                catch (CDtOperationTimeoutException de)
                {
                    CDtDefines.Logger.LogErrorException(de);                    
                    result.Result = DtResultType.Error;
                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(de, "MG_THR_0006", CDtBrowserErrorCodeManager.Instance.GetProperty(de._ReturnCode));
                    return;
                }
                catch (CDtDMSException dne)
                {
                    CDtDefines.Logger.LogErrorException(dne);
                    result.Result = DtResultType.Error;
                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(dne, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(dne._ReturnCode));
                    return;
                }
                catch (WebException we)
                {
                    CDtDefines.Logger.LogErrorException(we);
                    // The utility writes the web error's message into result.
                    CDtExceptionUtility.SetErrorMessageCaseWebExcetion(we, result);
                    return;
                }

                //-- Create history list.
                ObservableCollection<CDtHistoryInfoWrapper> versionList = new ObservableCollection<CDtHistoryInfoWrapper>();
                // A null history would throw here; the outer catch then reports it with
                // MG_FLV_0019 and code "001".
                foreach (CDtHistoryInfo hi in histories)
                {
                    CDtHistoryInfoWrapper det = new CDtHistoryInfoWrapper(hi);
                    versionList.Add(det);
                }
                // The list is stored before the emptiness check, so an empty collection is kept
                // even though the run reports an error.
                this.m_versionList = versionList;

                // An empty history is an Error with MG_FLV_0019 and code "011", and CanClicked is
                // not evaluated.
                if ((this.VersionList == null) || (this.VersionList.Count == 0))
                {
                    result.Result = DtResultType.Error;
                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
                    return;
                }

                {                
                    CDtFileItem fileItem = this.Item as CDtFileItem;

                    // When Item is not a file item, CanClicked is left unchanged, the result stays
                    // a success, and the count log line is skipped.
                    if (fileItem == null)
                    {
                        return;
                    }
                    // With no checkout user the versions are clickable. For example, a file
                    // checked out by another user fails IsMyCheckoutFile, so CanClicked stays
                    // false.
                    if (string.IsNullOrEmpty(fileItem.CheckoutUser))
                    {
                        this.CanClicked = true;
                    }
                    else
                    {
                        if (fileItem.IsMyCheckoutFile)
                        {
                            this.CanClicked = true;
                        }
                    }
                }

                CDtDefines.Logger.LogComment(15, "FileVersionListGet:ListCount={0} {1} at {2}", histories.Count, this.Item.Location, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            catch (Exception ex)
            {
                // Any other exception becomes an Error with MG_FLV_0019 and code "001".
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
            }
            finally
            {
                // Set in finally so that every return path, including the early returns from the
                // catches, delivers its result to the completion handler.
                e.Result = result;

                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", result.Result);
            }
        }
    }
}
