/*
 * Runs a background check that the path chosen in a file-open or folder-browser dialog exists in a
 * cabinet, and returns the outcome as a CDtResultData. The constructor wires the DoWork handler,
 * and the caller must set RunWorkerArgument to a five-item Collection<object> before the worker
 * starts. The handler first connects the root item if needed. It then resolves the cabinet from
 * the path and runs the file or folder existence check that fits the browser type. Each kind of
 * failure becomes an error message on one shared result object, which the finally block always
 * publishes as the DoWork result.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Net;
using System.Reflection;

using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.Library.UI;
using CDtAddressMaxLengthOverException = Selnevel.elroVo.Browser.Common.CDtAddressMaxLengthOverException;
using CDtTextMaxLengthOverException = Selnevel.elroVo.Browser.Common.CDtTextMaxLengthOverException;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// CDtCommonDialogCheckExecutableBusinessWorkerクラスです。
    /// </summary>
    public class CDtCommonDialogCheckExecutableBusinessWorker : CDtCabinetBusinessWorkerBase, IDtBrowserBackgroundWorker
    {
        /// <summary>BackgroundWorkerの結果データを設定するためのメンバ</summary>
        private CDtResultData m_resultData;

        /// <summary>
        ///  BackgroundWorkerが非同期操作時に使用するパラメータを取得または設定するメンバです。
        /// </summary>
        public object RunWorkerArgument
        {
            get;
            set;
        }

        /// <summary>
        /// ベースになるBackgroundWorkerを取得します。
        /// </summary>
        public BackgroundWorker BrowserBackgroundWorker
        {
            get
            {
                // Returning this works because the base class is itself a BackgroundWorker.
                // Callers that only know the interface can therefore subscribe to its events or
                // start it directly.
                return this;
            }
        }

        #region デフォルトコンストラクタ

        /// <summary>
        /// デフォルトコンストラクタです。
        /// </summary>
        public CDtCommonDialogCheckExecutableBusinessWorker()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // The result object is created once here. Every run writes into this same instance
                // and hands it to e.Result.
                this.m_resultData = new CDtResultData();

                // Without this subscription RunWorkerAsync would complete without doing any work
                // and with a null result.
                this.DoWork += this.doCommonDialogCheckExecutableBusinessWorker;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        #endregion デフォルトコンストラクタ

        #region privateメソッド

        /// <summary>
        /// CommonDialogCheckExecutableの処理内容です。
        /// </summary>
        /// <param name="sender">イベントの発生源であるBackgroundWorker</param>
        /// <param name="e">非同期操作に使用できるパラメータ</param>
        private void doCommonDialogCheckExecutableBusinessWorker(object sender, DoWorkEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // A fresh detail collection is attached at the start of each run, so detail data
                // from an earlier run is not carried into this one.
                Collection<object> resultDetailData = new Collection<object>();
                this.m_resultData.DetailData = resultDetailData;
                // The argument slots are read by position: 0 is the logic view model, 1 the root
                // item info, 2 the owner window info, 3 the path and 4 the file name. The order
                // must match the list the command builds; a wrong order gives nulls from the as
                // casts rather than an exception here.
                Collection<object> workerArguments = this.RunWorkerArgument as Collection<object>;
                this.LogicViewModel = workerArguments[0] as CDtLogicViewModel;
                IDtRootItemInfo rootItemInfo = workerArguments[1] as IDtRootItemInfo;
                CDtBrowserDialogOwnerWindowInfo ownerWindowInfo = workerArguments[2] as CDtBrowserDialogOwnerWindowInfo;
                this.OwnerWindowInfo = new CDtBrowserDialogOwnerWindowInfo(ownerWindowInfo);
                // When the passed owner info carries no window, the agent's owner window is filled
                // in instead.
                if (this.OwnerWindowInfo.OwnerWindow == null)
                {
                    this.OwnerWindowInfo.OwnerWindow = this.LogicViewModel.Agent.OwnerWindow;
                }

                string path = workerArguments[3] as string;
                string fileName = workerArguments[4] as string;

                // 接続用のオーナーウィンドウ情報を作成する
                CDtBrowserDialogOwnerWindowInfo ownerWindowInfoForConnect = new CDtBrowserDialogOwnerWindowInfo(this.LogicViewModel.Agent.OwnerWindow);

                // Connecting and looking up the cabinet use owner info built from the agent's
                // window, not the one passed in slot 2. Only an unconnected root item is
                // connected. If that fails, the result, message, error type and detail data are
                // copied from the connect result and the method returns; the finally block still
                // sets e.Result.
                if (!rootItemInfo.IsConnected)
                {
                    CDtResultData resultData = rootItemInfo.Connect(ownerWindowInfoForConnect, this.LogicViewModel);

                    if (!DtResultType.Success.Equals(resultData.Result))
                    {
                        this.m_resultData.Result = resultData.Result;
                        this.m_resultData.ErrorMessageData = resultData.ErrorMessageData;
                        this.m_resultData.ErrorType = resultData.ErrorType;
                        this.m_resultData.DetailData = resultData.DetailData;
                        return;
                    }
                }

                // パス指定で大本のキャビネットを取得する
                this.Cabinet = CDtCabinetGetListCommon.GetCabinetFromPath(path, rootItemInfo, ownerWindowInfoForConnect, this.LogicViewModel, new CDtResultData());
                // The lookup was given a throwaway CDtResultData, so failure shows only as a null
                // cabinet. That case is then reported as a generic error with message MG_FLV_0019.
                if (this.Cabinet == null)
                {
                    CDtDefines.Logger.LogComment(15u, "It failed in the acquisition of CDtCabinet. {0} at {1}", path, MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                    this.m_resultData.Result = DtResultType.Error;
                    this.m_resultData.ErrorType = DtResultErrorType.Error;
                    this.m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("042"));

                    return;
                }

                // This label is used only for the log entry below, for example "File " followed by
                // the path for an open dialog.
                string executableFileType = string.Empty;

                // ブラウザのタイプによって存在確認の対象が異なる
                if (DtBrowserType.CommonDialogOpen.Equals(this.LogicViewModel.Agent.Browser.Type))
                {
                    // The existence checks receive m_resultData and record their outcome there, so
                    // whatever they set becomes the worker's result; this method adds nothing on
                    // success.
                    CDtCabinetCommandUtility.CheckFileExist(this.LogicViewModel.Agent.Browser.Type, this.Cabinet, path, this.m_resultData);
                    executableFileType = "File " + path;
                }
                else if (CDtBrowserCheckUtility.IsFolderBrowserDialog(this.LogicViewModel.Agent.Browser.Type))
                {
                    // Folder browsers pass both the path and the file-name slot to the folder
                    // check.
                    CDtCabinetCommandUtility.CheckFolderExist(this.LogicViewModel.Agent.Browser.Type, this.Cabinet, path, fileName, this.m_resultData);
                    executableFileType = "Folder " + path;
                }
                else
                {
                    // Any other browser type throws here, and the general Exception catch below
                    // turns it into a failure result for that browser type's class id.
                    throw new NotSupportedException(this.LogicViewModel.Agent.Browser.Type.ToString() + " is not supported");
                }

                // For example, path "/A/B" on a folder browser logs
                // "CommonDialogCheckExecutable:Folder /A/B".
                CDtDefines.Logger.LogComment(15u, "CommonDialogCheckExecutable:{0} at {1}", executableFileType, MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
            catch (CDtAddressMaxLengthOverException maxLengthException)
            {
                // An over-long address becomes an application error, MG_FLV_0046, that reports the
                // address length limit.
                CDtDefines.Logger.LogErrorException(maxLengthException);

                string sendType = CDtBrowserErrorCodeManager.Instance.GetProperty("032");

                CDtMessageData messageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                                    maxLengthException, "MG_FLV_0046", maxLengthException.AddressMaxLength, sendType);

                this.m_resultData.Result = DtResultType.Error;
                this.m_resultData.ErrorType = DtResultErrorType.ApplicationError;
                this.m_resultData.ErrorMessageData = messageData;
            }
            catch (CDtInvalidItemNameException invalidNameException)
            {
                CDtDefines.Logger.LogErrorException(invalidNameException);

                string sendType = CDtBrowserErrorCodeManager.Instance.GetProperty("022");

                CDtMessageData messageData = null;

                // A name-or-extension length overflow arrives wrapped as the inner exception and
                // gets MG_FLV_0237 with all three limits. Any other invalid name uses the
                // exception's own message id together with the offending string.
                if (invalidNameException.InnerException is CDtNameOrExtensionMaxLengthOverException)
                {
                    CDtNameOrExtensionMaxLengthOverException ex = invalidNameException.InnerException as CDtNameOrExtensionMaxLengthOverException;

                    // 名前または拡張子の最大文字数を超えた場合
                    messageData = CDtMessageDataCommon.CreateBrowserMessageData(invalidNameException,
                        "MG_FLV_0237",
                        ex.FolderNameMaxLength,
                        ex.FileNameMaxLength,
                        ex.ExtensionMaxLength,
                        sendType);
                }
                else
                {
                    // 無効なアイテム名
                    messageData = CDtMessageDataCommon.CreateBrowserMessageData(invalidNameException, invalidNameException.MessageId, invalidNameException.InvalidString, sendType);
                }

                this.m_resultData.Result = DtResultType.Error;
                this.m_resultData.ErrorType = DtResultErrorType.ApplicationError;
                this.m_resultData.ErrorMessageData = messageData;
            }
            catch (CDtTextMaxLengthOverException lengthOverException)
            {
                // The text overflow message, MG_FLV_0049, carries both the folder and the file
                // name limits.
                CDtDefines.Logger.LogErrorException(lengthOverException);

                string sendType = CDtBrowserErrorCodeManager.Instance.GetProperty("012");

                CDtMessageData messageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                                    lengthOverException, "MG_FLV_0049", lengthOverException.FolderNameMaxLength, lengthOverException.FileNameMaxLength, sendType);

                this.m_resultData.Result = DtResultType.Error;
                this.m_resultData.ErrorType = DtResultErrorType.ApplicationError;
                this.m_resultData.ErrorMessageData = messageData;
            }
            catch (CIwException cabinetException)
            {
                // Choosing the message for this exception type is left to the shared scenario
                // helper, which also receives the cabinet. Cabinet is still null if the failure
                // happened before or during the lookup.
                CDtDefines.Logger.LogErrorException(cabinetException);

                this.m_resultData.Result = DtResultType.Error;

                // シナリオ共通のエラーメッセージ設定処理を行う
                CDtMessageDataCommon.SetScenarioCommonErrorMessage(cabinetException, this.m_resultData, this.Cabinet);
            }
            catch (WebException exceptionWeb)
            {
                // Web failures get their message and result from the shared web helper; Result is
                // not set here.
                CDtDefines.Logger.LogErrorException(exceptionWeb);

                // Webエラーの場合
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(exceptionWeb, this.m_resultData);
            }
            catch (Exception exception)
            {
                // The specific catches above must stay before this one. A catch of Exception
                // placed first would make them unreachable, and C# rejects that.
                CDtDefines.Logger.LogErrorException(exception);

                // その他のエラー
                string classId = CDtCabinetUtility.ConvertDtBrowserTypeToClassId(this.LogicViewModel.Agent.Browser.Type);
                CDtCabinetUtility.SetFailureResult(this.m_resultData, classId);
            }
            finally
            {
                // This runs on every exit path, including the early returns, so the completed
                // handler always receives a result object.
                e.Result = this.m_resultData;

                CDtDefines.Logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Result = {0}", this.m_resultData.Result);
            }
        }

        #endregion privateメソッド
    }
}
