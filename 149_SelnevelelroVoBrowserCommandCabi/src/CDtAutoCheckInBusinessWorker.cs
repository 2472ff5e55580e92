/*
 * Runs the automatic check-in as the worker's DoWork handler and hands a CDtResultData back
 * through e.Result to the RunWorkerCompleted handlers. The owning command must call
 * SetRootItemList and set LogicViewModel and OwnerWindowInfo before the worker starts, because the
 * handler reads all three and passes the root list straight to
 * CDtAutoCheckInMain.AutoCheckinInBrowser. Exceptions are caught, logged and turned into error
 * data on the result so they do not leave the handler.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// 自動チェックインを行うBusinessWorkerクラスです。
    /// </summary>
    public class CDtAutoCheckInBusinessWorker : CDtCabinetBusinessWorkerBase
    {
       //---
        #region Field

        /// <summary>
        /// ルート項目リスト
        /// </summary>
        private Collection<IDtRootItemInfo> m_rootItemList;

        #endregion

        //---

        #region Property

        /// <summary>
        /// ルート項目リストを取得します。
        /// </summary>
        [System.CLSCompliant(false)]
        public Collection<IDtRootItemInfo> RootItemList
        {
            // Null until SetRootItemList is called. The command always calls it, with an empty
            // list when the library tab has no node collection.
            get { return this.m_rootItemList; }
        }

        #endregion

        //---

        #region Constructor
        /// <summary>
        /// CDtAutoCheckInBusinessWorkerクラスの初期化を行います。
        /// </summary>
        public CDtAutoCheckInBusinessWorker()
        {
            try
            {
                // Logs entry, then subscribes the DoWork handler so that RunWorkerAsync runs the
                // check-in body; the finally block logs exit even if the subscription throws.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                //-----
                // AutoCheckInWorker
                //-----
                this.DoWork += this.doAutoCheckInWorkEventHandler;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        //---

        #region Method

        /// <summary>
        /// ルートアイテムのリストを設定します。
        /// </summary>
        /// <param name="i_rootItemList">ルート項目のリスト</param>
        [System.CLSCompliant(false)]
        public void SetRootItemList(Collection<IDtRootItemInfo> i_rootItemList)
        {
            // Stores the reference as given, without copying it; a null list is stored as null and
            // is passed on to AutoCheckinInBrowser unchanged.
            this.m_rootItemList = i_rootItemList;
        }

        #endregion

        //---

        #region Private Method

        /// <summary>
        /// 自動チェックインを行うイベントハンドラです。
        /// </summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">DoWorkイベント引数</param>
        private void doAutoCheckInWorkEventHandler(Object sender, DoWorkEventArgs e)
        {
            // Created before the try so that the finally block always has a result to publish,
            // even when an exception is thrown before the check-in returns.
            CDtResultData resultdata = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // With no owner window the check-in is skipped, no error is raised, and the
                // default result created above is published.
                if (this.OwnerWindowInfo.OwnerWindow != null)
                {
                    // AutoCheckInMainを実行する
                    resultdata = CDtAutoCheckInMain.AutoCheckinInBrowser(this.LogicViewModel, this.RootItemList);
                }
            }

            //-----
            // IOException 発生時
            //-----
            catch (IOException ioException)
            {
                CDtDefines.Logger.LogErrorException(ioException);

                // IOException gets message MG_FLV_0045 with error code property 001. Catch clauses
                // are tried in order, so this one takes priority over the general Exception clause
                // below.
                resultdata.Result = DtResultType.Error;
                resultdata.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                     ioException
                    ,  "MG_FLV_0045"
                    ,  CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
            }

            //-----
            // 第三者よりスローされた例外。(上記些細な例外以外)
            //-----
            catch (CIwException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultdata.Result = DtResultType.Error;

                // For CIwException, building the message is left to the shared scenario helper,
                // which also receives this worker's Cabinet.
                CDtMessageDataCommon.SetScenarioCommonErrorMessage( ex, resultdata, this.Cabinet );
            }

            //-----
            // WebException 発生時
            //-----
            catch (WebException webEx)
            {
                CDtDefines.Logger.LogErrorException(webEx);
                // Result is not assigned in this clause; filling in resultdata is left entirely to
                // SetErrorMessageCaseWebExcetion.
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(webEx, resultdata);
            }

            //-----
            // その他の例外
            //-----
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                // Anything not matched above falls back to message MG_FLV_0019 with error code
                // property 011.
                resultdata.Result = DtResultType.Error;
                resultdata.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                     ex
                    ,  "MG_FLV_0019"
                    ,  CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
            }


            //-----
            // 処理結果設定
            //-----
            finally
            {
                // 結果データを設定する
                e.Result = resultdata;

                // ログ出力
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name
                                        , String.Concat("Result = {0}")
                                        , resultdata.Result);
            }
        }
        #endregion
    }
}
