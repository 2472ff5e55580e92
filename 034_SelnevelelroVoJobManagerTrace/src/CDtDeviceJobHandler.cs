/*
 * Queries a device with CPCA requests sent over UDP for its active fax-send or print jobs, and
 * turns each job into a job info object. An instance holds the device address. GetActivePrintJob
 * and GetActiveJobFaxSend first list job handles with a ListObjects2 request. For each handle they
 * then fetch a fixed attribute set through CDtCpcaUtility.OperationGet2, and createJobInfo maps it
 * onto a CDtPrintJobInfo or a CDtFaxSendJobInfo. Fax jobs also get their communication state list,
 * read page by page with GetListElement continuation. A ref flag is cleared when the device
 * answers the listing with a not-supported status. Other non-success statuses raise
 * InvalidOperationException.
 */
namespace Selnevel.elroVo.JobManager.Trace
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using Selnevel.iW.Common.Exception;
    using Selnevel.iW.Common.Library.Data;
    using Selnevel.iW.Common.Library.IO;
    using Selnevel.elroVo.CPCA.Common;
    using Selnevel.elroVo.CPCA.Common.Attribute;
    using Selnevel.elroVo.CPCA.Common.Packet;
    using Selnevel.elroVo.Common.Data;
    using System.Reflection;
    using System.Text;
    using System.Threading;
    using System.Net.Sockets;
    using System.Net;
    
    /// <summary>
    /// デバイスジョブハンドラ。
    /// </summary>
    internal class CDtDeviceJobHandler
    {
        #region 変数
        /// <summary>
        /// IPアドレス
        /// </summary>
        private IPAddress m_ipAddress;
        #endregion
        
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_ipAddress">接続先IPAddress</param>
        public CDtDeviceJobHandler(IPAddress i_ipAddress)
        {
            // The stored address is the target for every request made by the instance methods. The
            // static methods take the address as a parameter instead.
            CDtTracerConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_ipAddress=[{0}]", i_ipAddress);
            m_ipAddress = i_ipAddress;
            CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        #region Public メソッド
        /// <summary>
        /// アクティブジョブ ハンドル一覧を取得。
        /// </summary>
        /// <param name="i_jobType">DtJobType i_jobType</param>
        /// <param name="i_ipAddress">ジョブの対象デバイスIP</param>
        /// <param name="i_isSupport">ジョブトレースをサポートの有無</param>
        /// <returns>List<uint></returns>
        public static List<uint> GetActiveJobHandles(DtJobType i_jobType, IPAddress i_ipAddress, ref bool i_isSupport)
        {
            // This logging wrapper only adds entry and exit traces. i_isSupport is never set to
            // true anywhere in this class, only cleared to false, so callers must set it to true
            // beforehand. It is logged in finally, so its value is traced even when an exception
            // escapes.
            try
            {
                CDtTracerConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_jobType=[{0}], i_ipAddress=[{1}]", i_jobType.ToString(), i_ipAddress.ToString());
                return getActiveJobHandles(i_jobType, i_ipAddress, ref i_isSupport);
            }
            finally
            {
                CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_isSupport=[{0}]", i_isSupport.ToString());
            }
        }

        /// <summary>
        /// アクティブFax送信ジョブ一覧を取得。
        /// </summary>
        /// <param name="i_unicode">String型属性のコード型指定がUnicodeの場合true。</param>
        /// <param name="i_isSupport">ジョブトレースをサポートの有無</param>
        /// <returns>List<FaxJobInfo></returns>
        public IList<CDtJobInfoBase> GetActiveJobFaxSend(bool i_unicode, ref bool i_isSupport)
        {
            string methodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            try
            {
                CDtTracerConstants.Logger.LogFunctionStart(methodName);
                IList<CDtJobInfoBase> jobInfoList = new List<CDtJobInfoBase>();
                // A null or empty handle list leads to an empty result list, so this method
                // returns an empty list rather than null. Exceptions from the handle listing or
                // from the per-job fetch propagate after the exit log.
                List<uint> handleList = GetActiveJobHandles(DtJobType.Fax, m_ipAddress, ref i_isSupport);
                if (handleList != null && handleList.Count > 0)
                {
                    foreach (uint jobHandle in handleList)
                    {
                        // A null result means OperationGet2 returned no attributes for that
                        // handle. Such a job is skipped, so the output can be shorter than the
                        // handle list.
                        CDtFaxSendJobInfo jobInfo = CDtDeviceJobHandler.GetFaxSendJobInfo(jobHandle, m_ipAddress, i_unicode);
                        if (jobInfo != null)
                        {
                            CDtTracerConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "{0}::: ::: jobInfo=[{1}]", methodName, jobInfo.ToFullString());
                            jobInfoList.Add(jobInfo);
                        }
                    }
                }

                return jobInfoList;
            }
            finally
            {
                CDtTracerConstants.Logger.LogFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// ジョブ情報を取得。
        /// </summary>
        /// <param name="i_jobHandle">ジョブのハンドル</param>
        /// <param name="i_ipAddress">ジョブの対象デバイスIP</param>
        /// <param name="i_unicode">CShortStringの文字コードパラメータ：true:Unicode false:ASCII</param>
        /// <returns>FaxSendJobInfo</returns>
        public static CDtFaxSendJobInfo GetFaxSendJobInfo(uint i_jobHandle, IPAddress i_ipAddress, bool i_unicode)
        {
            CDtTracerConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "i_jobHandle=[{0}]", i_jobHandle.ToString(CultureInfo.InvariantCulture));
            // Only the keys are used to build the attribute request, in enumeration order.
            // BillingCode is requested only for fax jobs, so only fax entries get a TrackingID.
            IDictionary<UInt16, bool> requiredAttributes = new Dictionary<UInt16, bool>
                {
                    { 305, false },    // BillingCode
                    { 6, false },      // JobOwner
                    { 9, false },      // JobSubmissionTimeOnClient
                    { 280, false },    // ClientJobId
                    { 4, false },      // JobName
                    { 240, false },    // JobStartExecutionMode
                    { 283, false },    // JobState2
                    { 197, false }     // JobIdNumberOnClient
                };

            // The "as" cast returns null when getActiveJobtInfo found no attributes. For Fax it
            // builds a CDtFaxSendJobInfo, so the cast otherwise succeeds.
            return getActiveJobtInfo(DtJobType.Fax, i_jobHandle, requiredAttributes, i_ipAddress, i_unicode) as CDtFaxSendJobInfo;
        }

        /// <summary>
        /// アクティブ印刷ジョブ一覧を取得。
        /// </summary>
        /// <param name="i_unicode">String型属性のコード型指定がUnicodeの場合true。</param>
        /// <param name="i_isSupport">ジョブトレースをサポートの有無</param>
        /// <returns>IList<CDtJobInfoBase></returns>
        public IList<CDtJobInfoBase> GetActivePrintJob(bool i_unicode, ref bool i_isSupport)
        {
            string methodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            try
            {
                CDtTracerConstants.Logger.LogFunctionStart(methodName);
                IList<CDtJobInfoBase> jobInfoList = new List<CDtJobInfoBase>();
                List<uint> handleList = GetActiveJobHandles(DtJobType.Print, m_ipAddress, ref i_isSupport);
                if (handleList != null && handleList.Count > 0)
                {
                    foreach (uint jobHandle in handleList)
                    {
                        CDtPrintJobInfo jobInfo = CDtDeviceJobHandler.GetPrintJobInfo(jobHandle, m_ipAddress, i_unicode);
                        if (jobInfo != null)
                        {
                            CDtTracerConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "{0}::: ::: jobInfo=[{1}]", methodName, jobInfo.ToFullString());
                            jobInfoList.Add(jobInfo);
                        }
                    }
                }

                return jobInfoList;
            }
            finally
            {
                CDtTracerConstants.Logger.LogFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// ジョブ情報を取得。
        /// </summary>
        /// <param name="i_jobHandle">ジョブのハンドル</param>
        /// <param name="i_ipAddress">ジョブの対象デバイスIP</param>
        /// <param name="i_unicode">CShortStringの文字コードパラメータ：true:Unicode false:ASCII</param>
        /// <returns>CDtPrintJobInfo</returns>
        public static CDtPrintJobInfo GetPrintJobInfo(uint i_jobHandle, IPAddress i_ipAddress, bool i_unicode)
        {
            CDtTracerConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "i_jobHandle=[{0}]", i_jobHandle.ToString(CultureInfo.InvariantCulture));
            // This is the same set as the fax request minus BillingCode, so case 305 in
            // createJobInfo never runs for print jobs and TrackingID keeps its default.
            IDictionary<UInt16, bool> requiredAttributes = new Dictionary<UInt16, bool>
                {
                    { 6, false },      // JobOwner
                    { 9, false },      // JobSubmissionTimeOnClient
                    { 280, false },    // ClientJobId
                    { 4, false },      // JobName
                    { 240, false },    // JobStartExecutionMode
                    { 283, false },    // JobState2
                    { 197, false },    // JobIdNumberOnClient
                };

            return getActiveJobtInfo(DtJobType.Print, i_jobHandle, requiredAttributes, i_ipAddress, i_unicode) as CDtPrintJobInfo;
        }

        /// <summary>
        /// 実行モードを取得。
        /// </summary>
        /// <param name="value">バイトデータ</param>
        /// <returns>JobStartExcutionMode</returns>
        public static DtExecutionMode GetExecutionMode(byte value)
        {
            // The result stays None unless the NONE-mask test passes. After that, each later check
            // overwrites the previous one, so precedence is Fax flag, then FormInspection flag,
            // then job store bits, then Print. For example, a value carrying both JOB_STORE and
            // FaxReceived bits yields Fax.
            DtExecutionMode stExMode = DtExecutionMode.None;
            // The same byte is read both as a mode and as a flag set, because the checks below
            // test bits from both enums against it.
            Selnevel.elroVo.CPCA.Common.CpcaID.JobExecutionMode mode = (Selnevel.elroVo.CPCA.Common.CpcaID.JobExecutionMode)value;
            Selnevel.elroVo.CPCA.Common.CpcaID.JobExecutionFlag flag = (Selnevel.elroVo.CPCA.Common.CpcaID.JobExecutionFlag)value;
            if ((int)Selnevel.elroVo.CPCA.Common.CpcaID.JobExecutionMode.NONE == ((int)mode & (int)Selnevel.elroVo.CPCA.Common.CpcaID.JobExecutionMode.NONE))
            {
                stExMode = DtExecutionMode.Print;

                if ((int)Selnevel.elroVo.CPCA.Common.CpcaID.JobExecutionMode.WITH_JOB_STORE == ((int)mode & (int)Selnevel.elroVo.CPCA.Common.CpcaID.JobExecutionMode.WITH_JOB_STORE) ||
                    (int)Selnevel.elroVo.CPCA.Common.CpcaID.JobExecutionMode.JOB_STORE == ((int)mode & (int)Selnevel.elroVo.CPCA.Common.CpcaID.JobExecutionMode.JOB_STORE))
                {
                    stExMode = DtExecutionMode.Store;
                }

                if ((int)Selnevel.elroVo.CPCA.Common.CpcaID.JobExecutionFlag.FormInspection == ((int)flag & (int)Selnevel.elroVo.CPCA.Common.CpcaID.JobExecutionFlag.FormInspection))
                {
                    stExMode = DtExecutionMode.Form;
                }

                if ((int)Selnevel.elroVo.CPCA.Common.CpcaID.JobExecutionFlag.FaxReceived == ((int)flag & (int)Selnevel.elroVo.CPCA.Common.CpcaID.JobExecutionFlag.FaxReceived))
                {
                    stExMode = DtExecutionMode.Fax;
                }
            }

            return stExMode;
        }
        #endregion

        #region Private メソッド
        /// <summary>
        /// アクティブハンドル一覧を取得(UDP)。
        /// </summary>
        /// <param name="i_jobType">DtJobType i_jobType</param>
        /// <param name="i_ipAddress">ジョブの対象デバイスIP</param>
        /// <param name="i_isSupport">ジョブトレースをサポートの有無</param>
        /// <returns>List<uint></returns>
        private static List<uint> getActiveJobHandles(DtJobType i_jobType, IPAddress i_ipAddress, ref bool i_isSupport)
        {
            List<uint> handles = null;

            try
            {
                CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The class, state filter and handle filter values differ only by job type. Any
                // other job type returns null here, before any network traffic, and leaves
                // i_isSupport unchanged.
                CpcaListObjects2 listObject2 = new CpcaListObjects2();
                if (DtJobType.Fax == i_jobType)
                {
                    listObject2.ClassId = 203;
                    listObject2.StateFilter = 22;
                    listObject2.HandleFilter = 503;
                }
                else if (DtJobType.Print == i_jobType)
                {
                    listObject2.ClassId = 201;
                    listObject2.StateFilter = 22;
                    listObject2.HandleFilter = 501;
                }
                else
                {
                    return handles;
                }

                CpcaListObjects2 response = null;
                try
                {
                    response = (CpcaListObjects2)listObject2.GetUdpResponse(CpcaIdTypeMap.OperationMap, i_ipAddress);
                }
                catch (SocketException ex)
                {
                    CDtTracerConstants.Logger.LogErrorException(ex);
                    // Only a timeout gets one retry, after 500 ms. An exception from the retry is
                    // not caught here and reaches the caller. Other socket errors are logged and rethrown.
                    if (ex.SocketErrorCode == SocketError.TimedOut)
                    {
                        CDtTracerConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "GetUdpResponse retry start. ex=[{0}]", ex.Message);
                        Thread.Sleep(500);
                        response = (CpcaListObjects2)listObject2.GetUdpResponse(CpcaIdTypeMap.OperationMap, i_ipAddress);
                    }
                    else
                    {
                        throw;
                    }
                }

                // Status 1 is the success path. A successful response with zero handles still
                // returns null rather than an empty list.
                if (1 == response.StatusCode)
                {
                    if (response.ObjectHandleCount > 0)
                    {
                        handles = response.ToObjectHandleList();
                    }
                }
                else
                {
                    CDtTracerConstants.Logger.LogError("listObject2 failed. StatusCode=[{0}].", response.StatusCode.ToString(CultureInfo.InvariantCulture));

                    // These three statuses are logged and treated as "job trace not supported".
                    // The method clears the ref flag and returns null without throwing.
                    if (response.StatusCode == 7 ||
                        response.StatusCode == 8 ||
                        response.StatusCode == 13)
                    {
                        i_isSupport = false;
                        CDtTracerConstants.Logger.LogError("********** Not Support. **********");
                    }
                    else
                    {
                        // Any other non-success status aborts the listing. The finally block still
                        // logs, with a null count.
                        throw new InvalidOperationException(string.Format(
                                                                        CultureInfo.InvariantCulture,
                                                                        "CpcaListObjects2 failed. StatusCode=[{0}]",
                                                                        response.StatusCode.ToString(CultureInfo.InvariantCulture)));
                    }
                }
            }
            finally
            {
                // count stays null when no handles were produced, so the exit log shows an empty
                // value in that case.
                string count = null;
                if (handles != null)
                {
                    count = handles.Count.ToString(CultureInfo.InvariantCulture);
                }
                CDtTracerConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Actve job handle count=[{0}]", count);
            }
            
            return handles;
        }

        /// <summary>
        /// ジョブ通信情報を取得(UDP)。
        /// </summary>
        /// <param name="i_objectHandle">Fax送信ジョブのObjectHandle</param>
        /// <param name="i_faxCommInfoList">Fax送信ジョブ通信リスト</param>
        /// <param name="i_prevGetListElement">Continuation用情報</param>
        /// <param name="i_isContinue">継続処理判定</param>
        /// <param name="i_ipAddress">ジョブの対象デバイスIP</param>
        /// <param name="i_unicode">CShortStringの文字コードパラメータ：true:Unicode false:ASCII</param>
        private static void getFaxCommStateList(uint i_objectHandle, List<CDtFaxCommInfo> i_faxCommInfoList, CpcaGetListElement i_prevGetListElement, bool i_isContinue, IPAddress i_ipAddress, bool i_unicode)
        {
            CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // GetListElementコマンド作成
            CpcaGetListElement getListElement = new CpcaGetListElement();

            // The optional parameter is sent only when Unicode is requested. Without it the
            // request carries no code-type option.
            if (i_unicode)
            {
                getListElement.OptionalParameterType = 4; // コード型のオプションパラメータ型
                getListElement.OptionalParameter = BitConverter.GetBytes((ushort)1010); // オプションパラメータ
            }

            getListElement.AttributeId = 4019;
            getListElement.AttributeMap = CpcaIdTypeMap.AttributeMap;
            getListElement.ObjectHandle = i_objectHandle;   // ジョブハンドル
            // A separation size of 0 is sent on every page request, first and continued alike.
            getListElement.SeparationSize = 0;

            // 継続の場合パラメータ設定
            if (i_isContinue)
            {
                // A continued request reuses the ContinuationId from the previous page's response
                // with mode 3. A first request uses id 0 with mode 1.
                getListElement.ContinuationId = i_prevGetListElement.ContinuationId;
                getListElement.ContinuationMode = 3;
            }
            else
            {
                getListElement.ContinuationId = 0;
                getListElement.ContinuationMode = 1;
            }

            // GetListElementコマンド送受信
            CpcaPacket resInfo = getListElement.GetUdpResponse(CpcaIdTypeMap.OperationMap, i_ipAddress);
            // The status is read from resInfo directly, so it is checked even when the response is
            // not a CpcaGetListElement. In that case no entries are added.
            CpcaGetListElement getListRes = resInfo as CpcaGetListElement;
            // Status 1 is handled as the last page: its entries are appended and no further
            // request is made.
            if (1 == resInfo.StatusCode)
            {
                // 成功の場合レスポンス取得
                if (getListRes != null)
                {
                    // An attribute of another type gives null here, and that page then adds no
                    // entries.
                    CpcaAtt04019_FaxCommStateList faxCommStateList = getListRes.Attribute as CpcaAtt04019_FaxCommStateList;
                    if (faxCommStateList != null)
                    {
                        for (int count = 0; count < faxCommStateList.Count; count++)
                        {
                            CpcaStructFaxCommCompleted commResult = faxCommStateList[count];
                            CDtFaxCommInfo faxCommInfo = new CDtFaxCommInfo();
                            // DialData stays null when the entry has no DialNormal part. The
                            // DialSpeed value is only logged, not stored.
                            faxCommInfo.DialData = commResult.DialNormal != null ? commResult.DialNormal.DialData : null;

                            faxCommInfo.CommState = convertCommState(commResult.Result);
                            CDtTracerConstants.Logger.LogComment(
                                CDtTracerConstants.DEBUG_LEVEL_2,
                                "faxCommInfo.DialData=[{0}], faxCommInfo.CommState=[{1}], commResult.DialSpeed=[{2}]",
                                faxCommInfo.DialData,
                                faxCommInfo.CommState.ToString(),
                                commResult.DialSpeed.ToString(CultureInfo.InvariantCulture));

                            i_faxCommInfoList.Add(faxCommInfo);
                        }
                    }
                }
            }
            else if (29 == resInfo.StatusCode)
            {
                // 継続が必要な場合再トライ
                if (getListRes != null)
                {
                    // Status 29 means another page follows. This page's entries are appended
                    // first, then the method recurses with this response as the previous element,
                    // so the next request carries its ContinuationId. Entries accumulate in the
                    // caller's list in the order the device returns them, and the recursion depth
                    // equals the number of extra pages.
                    CpcaAtt04019_FaxCommStateList faxCommStateList = getListRes.Attribute as CpcaAtt04019_FaxCommStateList;
                    if (faxCommStateList != null)
                    {
                        for (int count = 0; count < faxCommStateList.Count; count++)
                        {
                            CpcaStructFaxCommCompleted commResult = faxCommStateList[count];
                            CDtFaxCommInfo faxCommInfo = new CDtFaxCommInfo();
                            faxCommInfo.DialData = commResult.DialNormal != null ? commResult.DialNormal.DialData : null;

                            faxCommInfo.CommState = convertCommState(commResult.Result);
                            CDtTracerConstants.Logger.LogComment(
                                CDtTracerConstants.DEBUG_LEVEL_2,
                                "faxCommInfo.DialData=[{0}], faxCommInfo.CommState=[{1}], commResult.DialSpeed=[{2}]",
                                faxCommInfo.DialData,
                                faxCommInfo.CommState.ToString(),
                                commResult.DialSpeed.ToString(CultureInfo.InvariantCulture));

                            i_faxCommInfoList.Add(faxCommInfo);
                        }
                    }
                }

                // 別線情報も再取得
                getFaxCommStateList(i_objectHandle, i_faxCommInfoList, getListRes, true, i_ipAddress, i_unicode);
            }
            else if (8 == resInfo.StatusCode)
            {
                // Status 8 is only logged. The list keeps any entries gathered from earlier pages,
                // and no exception is raised.
                CDtTracerConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "GetListElement failed. StatusCode=[{0}]", resInfo.StatusCode.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                // Any other status throws, and the message includes the job handle. The entries
                // already added from earlier pages stay in the caller's list, but the exception
                // propagates through getActiveJobtInfo to the public callers.
                throw new InvalidOperationException(string.Format(
                                                                CultureInfo.InvariantCulture,
                                                                "GetListElement failed. StatusCode=[{0}]. ({1})",
                                                                resInfo.StatusCode.ToString(CultureInfo.InvariantCulture),
                                                                i_objectHandle.ToString(CultureInfo.InvariantCulture)));
            }

            CDtTracerConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// アクティブハンドルからジョブ情報を取得。
        /// </summary>
        /// <param name="i_jobType">DtJobType i_jobType</param>
        /// <param name="i_jobHandle">ジョブのハンドル</param>
        /// <param name="i_requiredAttributes">ジョブ属性リスト</param>
        /// <param name="i_ipAddress">ジョブの対象デバイスIP</param>
        /// <param name="i_unicode">CShortStringの文字コードパラメータ：true:Unicode false:ASCII</param>
        /// <returns>CDtPrintJobInfo</returns>
        private static CDtJobInfoBase getActiveJobtInfo(DtJobType i_jobType, uint i_jobHandle, IDictionary<UInt16, bool> i_requiredAttributes, System.Net.IPAddress i_ipAddress, bool i_unicode)
        {
            try
            {
                CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // The attribute ids are copied into a list because OperationGet2 takes a list of
                // ids, not the dictionary.
                IList<ushort> attributeIdList = new List<UInt16>();
                foreach (UInt16 id in i_requiredAttributes.Keys)
                {
                    attributeIdList.Add(id);
                }

                IDictionary<UInt16, CpcaAttribute> attributes = CDtCpcaUtility.OperationGet2(
                                                                            i_jobHandle,
                                                                            attributeIdList,
                                                                            i_unicode,
                                                                            i_ipAddress,
                                                                            true,
                                                                            true);
                // A null or empty attribute result returns null for either job type. An unknown
                // job type also falls through to null.
                if (attributes != null && attributes.Count > 0)
                {
                    if (DtJobType.Print == i_jobType)
                    {
                        CDtPrintJobInfo printJobInfo = new CDtPrintJobInfo();
                        printJobInfo.JobHandle = i_jobHandle;

                        // createJobInfo fills and returns the same instance it was given, so the
                        // cast only restores the derived type.
                        printJobInfo = createJobInfo(attributes, i_requiredAttributes, printJobInfo) as CDtPrintJobInfo;

                        return printJobInfo;
                    }
                    else if (DtJobType.Fax == i_jobType)
                    {
                        CDtFaxSendJobInfo faxSendJobInfo = new CDtFaxSendJobInfo();
                        faxSendJobInfo.JobHandle = i_jobHandle;

                        faxSendJobInfo = createJobInfo(attributes, i_requiredAttributes, faxSendJobInfo) as CDtFaxSendJobInfo;

                        List<CDtFaxCommInfo> faxCommInfoList = new List<CDtFaxCommInfo>();
                        // The communication list always starts a fresh read, with no previous
                        // element and no continuation. An exception from it discards the partly
                        // built fax job info.
                        getFaxCommStateList(i_jobHandle, faxCommInfoList, null, false, i_ipAddress, i_unicode);
                        faxSendJobInfo.SetFaxCommStateList(faxCommInfoList);

                        return faxSendJobInfo;
                    }
                }

                return null;
            }
            finally
            {
                CDtTracerConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ジョブ情報を作成。
        /// </summary>
        /// <param name="i_dict">属性辞書</param>
        /// <param name="i_requiredAttributes">ジョブ属性リスト</param>
        /// <param name="i_jobInfo">生成前CDtJobInfoBase</param>
        /// <returns>生成後CDtJobInfoBase</returns>
        private static CDtJobInfoBase createJobInfo(IDictionary<UInt16, CpcaAttribute> i_dict, IDictionary<UInt16, bool> i_requiredAttributes, CDtJobInfoBase i_jobInfo)
        {
            // A null job info or attribute dictionary skips the mapping, and the argument is
            // returned unchanged.
            if (i_jobInfo != null && i_dict != null)
            {
                foreach (UInt16 key in i_requiredAttributes.Keys)
                {
                    try
                    {
                        // Ids that were requested but not returned are logged as errors and
                        // skipped. The matching field keeps its default value.
                        if (!i_dict.ContainsKey(key))
                        {
                            CDtTracerConstants.Logger.LogError("Not contain attributeID=[{0}]", key.ToString(CultureInfo.InvariantCulture));
                            continue;
                        }

                        switch (key)
                        {
                            case 6:
                                {
                                    // Each case does a direct cast. A value of another attribute
                                    // type under the same id would throw InvalidCastException,
                                    // which the KeyNotFoundException handler below does not catch.
                                    CpcaAtt00006_JobOwner jobOwnerAttribute = (CpcaAtt00006_JobOwner)i_dict[key];

                                    if (jobOwnerAttribute != null)
                                    {
                                        i_jobInfo.JobOwner = jobOwnerAttribute.Text;
                                    }
                                    else
                                    {
                                        if (i_requiredAttributes[key])
                                        {
                                            /** 何もしない **/
                                        }
                                    }

                                    break;
                                }

                            case 9:
                                {
                                    CpcaAtt00009_JobSubmissionTimeOnClient attribute = (CpcaAtt00009_JobSubmissionTimeOnClient)i_dict[key];

                                    if (attribute != null)
                                    {
                                        try
                                        {
                                            // Reading DateTime may throw
                                            // InvalidOperationException. It is caught here, so
                                            // JobSubmittedTime stays unset and the loop goes on to
                                            // the next attribute.
                                            i_jobInfo.JobSubmittedTime = attribute.DateTime;
                                        }
                                        catch (InvalidOperationException ex)
                                        {
                                            CDtTracerConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "get JobSubmissionTimeOnClient.DateTime failed. ex=[{0}]", ex.Message);
                                        }
                                    }
                                    else
                                    {
                                        if (i_requiredAttributes[key])
                                        {
                                            /** 何もしない **/
                                        }
                                    }

                                    break;
                                }

                            case 280:
                                {
                                    CpcaAtt00280_ClientJobId clientJobIdAttribute = (CpcaAtt00280_ClientJobId)i_dict[key];
                                    if (clientJobIdAttribute != null && clientJobIdAttribute.JobInfo != null)
                                    {
                                        try
                                        {
                                            // The ClientJobId payload is split by byte offset:
                                            // 8–15 hold the job id as ASCII hex, 16–31 the print
                                            // client, and 32–47 the machine name. Bytes 0–7 and
                                            // from 48 on are ignored. A shorter payload leaves
                                            // trailing zeros, which TrimEnd('\0') removes.
                                            byte[] byteWindowsJobID = new byte[8];
                                            byte[] bytePrintClient = new byte[16];
                                            byte[] byteMachineName = new byte[16];

                                            for (int count = 0; count < clientJobIdAttribute.JobInfo.Length; count++)
                                            {
                                                if (count >= 8 &&
                                                    count < 16)
                                                {
                                                    byteWindowsJobID[count - 8] = clientJobIdAttribute.JobInfo[count];
                                                }

                                                if (count >= 16 &&
                                                    count < 32)
                                                {
                                                    bytePrintClient[count - 16] = clientJobIdAttribute.JobInfo[count];
                                                }

                                                if (count >= 32 &&
                                                    count < 48)
                                                {
                                                    byteMachineName[count - 32] = clientJobIdAttribute.JobInfo[count];
                                                }
                                            }

                                            string windowsJobIDString = Encoding.ASCII.GetString(byteWindowsJobID).TrimEnd('\0');
                                            // Example: bytes 8–15 holding "1A4" followed by five
                                            // NUL bytes trim to "1A4", which parses as hex to 420.
                                            // A parse failure is caught below. Because
                                            // WindowsJobID is parsed first, a failure also leaves
                                            // PrintClient and MachineName unset.
                                            i_jobInfo.WindowsJobID = Int32.Parse(windowsJobIDString, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                                            i_jobInfo.PrintClient = Encoding.ASCII.GetString(bytePrintClient).TrimEnd('\0');
                                            i_jobInfo.MachineName = Encoding.ASCII.GetString(byteMachineName).TrimEnd('\0');
                                        }
                                        catch (Exception ex)
                                        {
                                            CDtTracerConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "get ClientJobId failed. ex=[{0}]", ex.Message);
                                        }
                                    }
                                    else
                                    {
                                        if (i_requiredAttributes[key])
                                        {
                                            /** 何もしない **/
                                        }
                                    }

                                    break;
                                }

                            case 4:
                                {
                                    CpcaAtt00004_JobName jobNameAttribute = (CpcaAtt00004_JobName)i_dict[key];

                                    if (jobNameAttribute != null)
                                    {
                                        i_jobInfo.JobName = jobNameAttribute.Text;
                                    }
                                    else
                                    {
                                        if (i_requiredAttributes[key])
                                        {
                                            /** 何もしない **/
                                        }
                                    }

                                    break;
                                }

                            case 240:
                                {
                                    CpcaAtt00240_JobStartExecutionMode attribute = (CpcaAtt00240_JobStartExecutionMode)i_dict[key];

                                    if (attribute != null)
                                    {
                                        // The raw byte is mapped through GetExecutionMode, so the
                                        // precedence rules there decide the stored mode.
                                        i_jobInfo.ExecutionMode = CDtDeviceJobHandler.GetExecutionMode(attribute.Value);
                                    }
                                    else
                                    {
                                        if (i_requiredAttributes[key])
                                        {
                                            /** 何もしない **/
                                        }
                                    }

                                    break;
                                }

                            case 283:
                                {
                                    CpcaAtt00283_JobState2 jobState2Attribute = (CpcaAtt00283_JobState2)i_dict[key];

                                    if (jobState2Attribute != null)
                                    {
                                        CDtTracerConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "jobState2.State=[{0}]", jobState2Attribute.State.ToString(CultureInfo.InvariantCulture));
                                        
                                        // States 9 and 20 map to Completed and 10 maps to Pause.
                                        // Every other state counts as Executing, and state 3
                                        // additionally sets IsHeld. IsHeld is only ever set to
                                        // true here, never cleared.
                                        if (jobState2Attribute.State == 9 ||
                                            jobState2Attribute.State == 20)
                                        {
                                            i_jobInfo.JobState = DtJobState.Completed;
                                        }
                                        else if (jobState2Attribute.State == 10)
                                        {
                                            i_jobInfo.JobState = DtJobState.Pause;
                                        }
                                        else
                                        {
                                            i_jobInfo.JobState = DtJobState.Executing;
                                            if (jobState2Attribute.State == 3)
                                            {
                                                i_jobInfo.IsHeld = true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (i_requiredAttributes[key])
                                        {
                                            /** 何もしない **/
                                        }
                                    }

                                    break;
                                }

                            case 305:
                                {
                                    CpcaAtt00305_BillingCode billingCodeAttribute = (CpcaAtt00305_BillingCode)i_dict[key];

                                    if (billingCodeAttribute != null)
                                    {
                                        // Only the tier-1 name is taken. When no tier-1 entry
                                        // exists, TrackingID becomes an empty string and a debug
                                        // line is logged.
                                        i_jobInfo.TrackingID = convertBillingCodeName(billingCodeAttribute, 1);
                                        if (string.IsNullOrEmpty(i_jobInfo.TrackingID))
                                        {
                                            CDtTracerConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "jobInfo.TrackingID is not set");
                                        }
                                    }
                                    else
                                    {
                                        if (i_requiredAttributes[key])
                                        {
                                            /** 何もしない **/
                                        }
                                    }

                                    break;
                                }

                            case 197:
                                {
                                    CpcaAtt00197_JobIdNumberOnClient attribute = (CpcaAtt00197_JobIdNumberOnClient)i_dict[key];

                                    if (attribute != null)
                                    {
                                        // The attribute's Value is copied as-is into
                                        // JobIDNumberOnClient.
                                        i_jobInfo.JobIDNumberOnClient = attribute.Value;
                                    }
                                    else
                                    {
                                        if (i_requiredAttributes[key])
                                        {
                                            /** 何もしない **/
                                        }
                                    }

                                    break;
                                }

                            default:
                                break;
                        }
                    }
                    catch (KeyNotFoundException ex)
                    {
                        // The handler sits inside the loop, so a missing key affects only its own
                        // attribute, and the remaining ids are still mapped.
                        CDtTracerConstants.Logger.LogErrorException(ex);
                    }
                }
            }

            return i_jobInfo;
        }

        /// <summary>
        /// 課金コード名称を取得。
        /// </summary>
        /// <param name="i_attribute">CpcaAbsAttBillingCode</param>
        /// <param name="i_tier">課金コード階層</param>
        /// <returns>課金コード名称</returns>
        private static string convertBillingCodeName(CpcaAbsAttBillingCode i_attribute, UInt16 i_tier)
        {
            // Starts as an empty string, so a null attribute or a missing tier yields "" rather
            // than null.
            string name = string.Empty;

            if (i_attribute != null)
            {
                for (int count = 0; count < i_attribute.Count; count++)
                {
                    // The loop does not stop at the first match, so the last entry with the
                    // requested tier wins. For example, entries (tier 1 "A"), (tier 2 "B"), (tier
                    // 1 "C") return "C" for tier 1.
                    if (i_attribute[count].Tier == i_tier)
                    {
                        CDtTracerConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "billingCodeName=[{0}]", i_attribute[count].Name);
                        name = i_attribute[count].Name;
                    }
                }
            }

            return name;
        }
        
        /// <summary>
        /// 通信結果を取得。
        /// </summary>
        /// <param name="i_state">jobStatus</param>
        /// <returns>通信結果</returns>
        private static DtFaxCommState convertCommState(UInt16 i_state)
        {
            DtFaxCommState faxCommState = DtFaxCommState.None;
            // Only results 1 to 4 have a mapping. Any other value, including 0, leaves None.
            switch (i_state)
            {
                case 1:
                    faxCommState = DtFaxCommState.NormalEnd;
                    break;
                case 2:
                    faxCommState = DtFaxCommState.ErrorEnd;
                    break;
                case 3:
                    faxCommState = DtFaxCommState.Executing;
                    break;
                case 4:
                    faxCommState = DtFaxCommState.Wait;
                    break;
                default:
                    break;
            }

            return faxCommState;
        }
        #endregion
    }
}
