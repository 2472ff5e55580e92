/*
 * Opens the recipient-list dialog for one fax item in two stages on a BackgroundWorker. In the
 * DoWork stage, prepareRecipientListOpen fetches the item's recipients from the cabinet and wraps
 * each one into m_faxItemWrapperRecipientList. In the RunWorkerCompleted stage, openRecipientList
 * runs only if that result is Success; it builds the modal CDtRecipientListDialog from the fax
 * wrapper, the filled list and a grid view, then saves the column info. The two stages pass a
 * CDtResultData through DoWorkEventArgs.Result, and the completed handler shows a message box for
 * an error from either stage. The list is filled by the first stage and read by the second, so the
 * order between them matters.
 */
namespace Selnevel.elroVo.Browser.Command.Output
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Reflection;
    using Selnevel.iW.Common.Exception;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.Command;
    using Selnevel.elroVo.Browser.Dialog;
    using Selnevel.elroVo.Browser.ViewModel.Common;
    using Selnevel.elroVo.Browser.ViewModel.Logic;
    using Selnevel.elroVo.Common.Data;
    using Selnevel.elroVo.DMS.Exception;

    /// <summary>
    /// Define the Fax recipientList open command class.
    /// </summary>
    public class CDtFaxRecipientListOpenCommand : CDtCommandBase
    {
        #region インスタンス変数定義

        /// <summary> FAXアイテム保持アイテム </summary>
        private CDtFaxItemWrapper m_faxItemWrapper;

        /// <summary> 送信先リスト </summary>
        private IList<IDtViewItemInfo> m_faxItemWrapperRecipientList;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// Initializes a new instance of the CDtFaxRecipientListOpenCommand class.
        /// </summary>
        /// <param name="i_logicViewModel">The logic view model.</param>
        /// <param name="i_commandParameter">The command parameter.</param>
        /// <param name="i_navigationTreeItem">The navigation tree item.</param>
        /// <param name="i_viewItemInfo">View Item Information</param>
        public CDtFaxRecipientListOpenCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_navigationTreeItem, IDtViewItemInfo i_viewItemInfo)
            : base(i_logicViewModel, i_commandParameter, i_navigationTreeItem)
        {
            // The as cast gives null when the view item is not a CDtFaxItemWrapper.
            // prepareRecipientListOpen then reports error code 002 instead of calling the cabinet.
            this.m_faxItemWrapper = i_viewItemInfo as CDtFaxItemWrapper;

            // The list starts empty and is appended to by prepareRecipientListOpen. It is not
            // cleared in between, so each run of the command adds to it.
            this.m_faxItemWrapperRecipientList = new List<IDtViewItemInfo>();
        }

        #endregion

        #region パブリックメソッド

        /// <summary> Execute Method </summary>
        public override void Execute()
        {
            // The completed handler is attached before the work handler and before RunWorkerAsync,
            // so it is in place when the work ends. Execute returns as soon as the worker has
            // started.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // This performance log is closed in openRecipientList just before the dialog is
                // shown. It measures the fetch and dialog construction, not the time the dialog
                // stays open.
                CDtDefines.Logger.LogPerformanceStart("FaxRecipientListOpenCommand", null);

                ((BackgroundWorker)this.Worker).RunWorkerCompleted += this.WorkerRunWorkerCompletedEventHandler;

                ((BackgroundWorker)this.Worker).DoWork += this.DoFaxRecipientListOpenWorkEventHandler;

                ((BackgroundWorker)this.Worker).RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// Worker thread to execute selected command.
        /// </summary>
        /// <param name="sender">BackgroundWorker</param>
        /// <param name="e">DoWork event argument.</param>
        protected void DoFaxRecipientListOpenWorkEventHandler(object sender, DoWorkEventArgs e)
        {
            // The result is created before the try block so that the catch blocks have an object
            // to fill.
            var resultData = new CDtResultData();

            // Whichever path this block takes, the finally block stores resultData in e.Result, so
            // the completed handler receives a CDtResultData for failures as well as successes.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // Check argument
                if (e == null)
                {
                    e = CDtBrowserUtility.ValidateArgument<DoWorkEventArgs>(e, "e");
                }

                // The result from the preparation step replaces the default one, including any
                // error it reports without throwing.
                resultData = this.prepareRecipientListOpen();
            }
            catch (CDtItemNotFoundException itemNotFoundException)
            {
                CDtDefines.Logger.LogErrorException(itemNotFoundException);
                // Error (not Retry) marks the failure as final. The message id is chosen from the
                // wrapper by the cabinet helper.
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                        itemNotFoundException,
                        CDtCabinetHelper.GetMessageId_MG_FLV_0041_OR_MG_THR_0003(this.m_faxItemWrapper),
                        CDtBrowserErrorCodeManager.Instance.GetProperty(itemNotFoundException._ReturnCode));
            }
            catch (Exception exception)
            {
                // Any other exception becomes the generic MG_FLV_0019 error with code 001.
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                        exception,
                        "MG_FLV_0019",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
            }
            finally
            {
                // Cancel判定のために結果情報をEventArgsにセットする
                e.Result = resultData;

                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// Execute worker thread completed.
        /// </summary>
        /// <param name="sender">BackgroundWorker.</param>
        /// <param name="e">Run Complete work event argument.</param>
        protected void WorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // Check argument
                if (e == null)
                {
                    e = CDtBrowserUtility.ValidateArgument<RunWorkerCompletedEventArgs>(e, "e");
                }

                // Get result data
                var resultData = e.Result as CDtResultData;

                // Check result.
                if (DtResultType.Success.Equals(resultData.Result))
                {
                    // Only on Success does the dialog open, and its result replaces the earlier
                    // one so that its errors reach the check below.
                    resultData = this.openRecipientList();
                }

                // Error.
                if (DtResultType.Error.Equals(resultData.Result))
                {
                    // Errors from either stage end up here. A Cancel or any other non-error result
                    // shows nothing.
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        #endregion

        #region プライベートメソッド

        /// <summary>
        /// 送信先ダイアログ表示準備
        /// </summary>
        /// <returns>処理結果情報</returns>
        private CDtResultData prepareRecipientListOpen()
        {
            var resultData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // With no fax wrapper, the method returns error code 002 before touching the
                // cabinet.
                if (this.m_faxItemWrapper == null)
                {
                    // Get Error MessageData
                    resultData.Result = DtResultType.Error;
                    resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                            "MG_FLV_0019",
                            CDtBrowserErrorCodeManager.Instance.GetProperty("002"));
                    return resultData;
                }

                //// Get recipient list.
                IList<CDtItem> recipientList = this.Cabinet.GetRecipientList(this.m_faxItemWrapper.FaxItem);

                // A null or empty recipient list is treated as an error with code 003, so the
                // dialog never opens empty.
                if ((recipientList == null) || (recipientList.Count <= 0))
                {
                    // Get Error MessageData
                    resultData.Result = DtResultType.Error;
                    resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                            "MG_FLV_0019",
                            CDtBrowserErrorCodeManager.Instance.GetProperty("003"));
                    return resultData;
                }

                //// Create wrapper class
                foreach (CDtFaxItem item in recipientList)
                {
                    if (item != null)
                    {
                        CDtFaxItemWrapper wrapper = CDtFaxItemWrapper.CreateInstance(item);
                        this.m_faxItemWrapperRecipientList.Add(wrapper);
                    }
                }

                //// Get the recipient list dialog XML document information.
                CDtRecipientListDialogXmlDocument xmlDocument = CDtUserSettings.RecipientListDialogXmlDocument;

                // A missing dialog XML document is passed through ValidateArgument, and its return
                // value replaces the local variable.
                if (xmlDocument == null)
                {
                    xmlDocument = CDtBrowserUtility.ValidateArgument<CDtRecipientListDialogXmlDocument>(xmlDocument, "xmlDocument");
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }

            return resultData;
        }

        /// <summary>
        /// 送信先ダイアログ表示
        /// </summary>
        /// <returns>処理結果情報</returns>
        private CDtResultData openRecipientList()
        {
            var resultData = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // The grid view comes from the plug-in data manager's grid view manager, so if
                // either one is missing the method returns error code 004.
                if ((this.LogicViewModel.CabinetPlugInDataManager == null) || (this.LogicViewModel.CabinetPlugInDataManager.CabinetGridViewManager == null))
                {
                    // Get Error MessageData
                    resultData.Result = DtResultType.Error;
                    resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                                                                                "MG_FLV_0019",
                                                                                                CDtBrowserErrorCodeManager.Instance.GetProperty("004"));
                    return resultData;
                }

                // This positional array holds the fax wrapper, the recipient wrappers and a
                // RecipientList grid view for the currently selected navigation node.
                var data = new object[] { this.m_faxItemWrapper, this.m_faxItemWrapperRecipientList, this.LogicViewModel.CabinetPlugInDataManager.CabinetGridViewManager.GetGridView(this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode, this.LogicViewModel, DtGridViewType.RecipientList) };
                var changeFolderDialog = new CDtRecipientListDialog(new CDtDialogData(this.OwnerWindowInfo.OwnerWindow, string.Empty, null, data));

                CDtDefines.Logger.LogPerformanceEnd("FaxRecipientListOpenCommand", null);

                // ShowDialog blocks until the user closes the dialog. SaveColumnInfo runs only
                // after that, so it records column changes made while the dialog was open.
                changeFolderDialog.ShowDialog();

                CDtLogicViewModelUtility.SaveColumnInfo(this.LogicViewModel);
            }
            // Exception.
            catch (Exception exception)
            {
                // Any exception while building or showing the dialog becomes error code 005, and
                // the column info is not saved.
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                                                                            "MG_FLV_0019",
                                                                                            CDtBrowserErrorCodeManager.Instance.GetProperty("005"));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }

            return resultData;
        }

        #endregion
    }
}
