/*
 * Queries a networked device over UDP using CPCA packet classes: it checks protocol and log
 * support, reads attributes, and reserves or releases the device. VerifyLogSupport first confirms
 * CPCA V2 through an echo. It then lists the LOG objects, reads each one's log type, and reads the
 * supported record fields of the first acquire-records log, going through operationWrap.
 * operationWrap turns not-supported status codes, and socket failures after which echo still
 * answers, into a flag instead of an exception. The OperationGet2 overloads build Get2 requests
 * for one or many handles and attributes. IsSupportAttribute pages through a GetListElement by
 * recursion. Reserve returns the response that Unreserve later needs on the same UdpClient.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Globalization;
using Selnevel.elroVo.CPCA.Common;
using Selnevel.elroVo.CPCA.Common.Attribute;
using System.Threading;
using Selnevel.elroVo.CPCA.Common.Data;
using Selnevel.elroVo.CPCA.Common.Packet;
using System.Reflection;

namespace Selnevel.elroVo.JobManager.Trace
{
    /// <summary>
    /// Holds no fields. Each method builds its own packet objects and sends them through
    /// GetUdpResponse, addressed either by IP address or by a caller-supplied UdpClient.
    /// </summary>
    internal static class CDtCpcaUtility
    {
        /// <summary>
        /// ログサポート確認
        /// </summary>
        /// <param name="i_ipAddress">IPアドレス</param>
        public static bool? VerifyLogSupport(IPAddress i_ipAddress)
        {
            // Tri-state result. It is true when the first acquire-records log lists the job ticket
            // property changed field. It is false for every negative answer that was determined.
            // It stays null only when an exception reaches the catch block, because every path
            // through the try block sets a value and returns.
            bool? rtrn = null;

            try
            {
                CDtTracerConstants.Logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "i_ipAddress=[{0}]", i_ipAddress);

                // Echo with retry enabled, so a first SocketException is retried once. A second
                // one propagates to the catch block below and leaves the result null.
                if (operationEcho(i_ipAddress, true))
                {
                    // Lists every object of the LOG class so that their handles can be queried in
                    // the next step.
                    var listObjects2 = new CpcaListObjects2()
                    {
                        ClassId = (ushort)CpcaID.ClassId.LOG
                    };
                    // The flag has to be reset before each operationWrap call, because
                    // operationWrap only ever sets it to true and never clears it.
                    var notSupport = false;
                    var listObjects2Response = operationWrap(i_ipAddress, listObjects2, ref notSupport) as CpcaListObjects2;
                    // Set either by a not-supported status code or by a socket failure after which
                    // echo still answered; both mean the device has no usable log support.
                    if (notSupport)
                    {
                        rtrn = false;
                        return rtrn;
                    }

                    var objHandle = listObjects2Response.ToObjectHandleList();
                    // A single Get2 reads the log type attribute of every listed handle in one
                    // request, rather than one request per handle.
                    var get2Log = new CpcaGet2();
                    get2Log.AddAttributeId(CpcaAtt11502_LogType.ID);
                    foreach (CpcaID.ObjectHandle item in objHandle)
                    {
                        get2Log.AddObjectHandle((uint)item);
                    }
                    notSupport = false;
                    var get2LogResponse = operationWrap(i_ipAddress, get2Log, ref notSupport) as CpcaGet2;
                    if (notSupport)
                    {
                        rtrn = false;
                        return rtrn;
                    }

                    // Parses the response into a map from handle to a map from attribute id to
                    // attribute, which the loop below indexes.
                    var get2LogResponseDictionary = get2LogResponse.ToDictionary(CpcaIdTypeMap.AttributeMap);
                    // Walks the handles in listing order. Only the first handle whose log type is
                    // acquire-records decides the result, because every path inside that branch
                    // returns.
                    foreach (CpcaID.ObjectHandle obj in objHandle)
                    {
                        // Skips handles that are missing from the response. The cast assumes that
                        // a handle present in the response also carries the log type attribute.
                        if (get2LogResponseDictionary != null && get2LogResponseDictionary.ContainsKey((uint)obj)
                            && ((CpcaAtt11502_LogType)get2LogResponseDictionary[(uint)obj][CpcaAtt11502_LogType.ID]).Value
                            == (byte)CpcaID.UnsignedByteVal.CPCA_LOG_LOB_ACQUIRE_RECORDS)
                        {
                            // Second Get2, restricted to this one handle, reading the list of
                            // record fields it supports for acquiring records.
                            var get2Log1 = new CpcaGet2();
                            get2Log1.AddAttributeId(CpcaAtt11517_LogRecordFieldSupportedByAcquireRecords2.ID);
                            get2Log1.AddObjectHandle((uint)obj);
                            notSupport = false;
                            var get2Log1Response = operationWrap(i_ipAddress, get2Log1, ref notSupport) as CpcaGet2;
                            if (notSupport)
                            {
                                rtrn = false;
                                return rtrn;
                            }

                            var get2Log1ResponseDictionary = get2Log1Response.ToDictionary(CpcaIdTypeMap.AttributeMap);
                            var cpcaAtt11517Data = get2Log1ResponseDictionary[(uint)obj][CpcaAtt11517_LogRecordFieldSupportedByAcquireRecords2.ID]
                                as CpcaAtt11517_LogRecordFieldSupportedByAcquireRecords2;
                            // Linear scan of ushort field codes; a single match is enough to
                            // return true.
                            for (int cnt = 0; cnt < cpcaAtt11517Data.Count; cnt++)
                            {
                                if (cpcaAtt11517Data[cnt] ==
                                    (ushort)CpcaID.UnsignedShortVal.CPCA_LOG_RECORD_FIELD_JOB_TICKET_PROPERTY_CHANGED_EVENT_RECORDED)
                                {
                                    rtrn = true;
                                    return rtrn;
                                }
                            }

                            // Reached only when no field matched, so rtrn has no value yet. The
                            // answer becomes false without examining any later acquire-records
                            // handles.
                            if (!rtrn.HasValue)
                            {
                                rtrn = false;
                                return rtrn;
                            }
                        }
                    }
                    // Reached when no handle had the acquire-records log type, including when the
                    // listing returned no handles.
                    if (!rtrn.HasValue)
                    {
                        rtrn = false;
                        return rtrn;
                    }
                }
                else
                {
                    // Echo reported no V2 support, so no log operations are attempted at all.
                    CDtTracerConstants.Logger.LogComment(2, "echo returns no. not support CPCA V2");
                    rtrn = false;
                    return rtrn;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so the caller sees null rather than an
                // exception.
                CDtTracerConstants.Logger.LogComment(2, "VerifyLogSupport failed. ex=[{0}]", ex);
            }
            finally
            {
                // Logs the final value, or the text null when an exception left it unset.
                CDtTracerConstants.Logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                     "result=[{0}]", rtrn.HasValue ? rtrn.ToString() : "null");
            }
            // Reached only after the catch block, because every path in the try block returns;
            // rtrn is therefore still null here.
            return rtrn;
        }

        /// <summary>
        /// Asks CpcaEcho whether the device supports V2. With i_retry true, one SocketException
        /// triggers one more attempt, and a failure of that attempt propagates. With false, the
        /// original exception is rethrown. Other exception types are not caught here.
        /// </summary>
        private static bool operationEcho(IPAddress i_ipAddress, bool i_retry)
        {
            var result = false;
            try
            {
                result = CpcaEcho.VerifyV2Support(i_ipAddress);
            }
            catch (SocketException)
            {
                if (i_retry)
                {
                    result = CpcaEcho.VerifyV2Support(i_ipAddress);
                }
                else
                {
                    throw;
                }
            }

            return result;
        }

        /// <summary>
        /// Sends the packet and sorts the outcome into three cases. OK is logged and the response
        /// returned. A not-supported status sets o_notSupport and still returns the response. Any
        /// other status, or a null response, throws InvalidOperationException, which the
        /// SocketException catch below does not intercept. Callers must test the flag before using
        /// the response.
        /// </summary>
        private static CpcaPacket operationWrap(IPAddress i_ipAddress, CpcaPacket i_operation, ref bool o_notSupport)
        {
            CpcaPacket response = null;
            try
            {
                response = i_operation.GetUdpResponse(CpcaIdTypeMap.OperationMap, i_ipAddress);

                if (response != null)
                {
                    if ((ushort)CpcaID.StatusCode.OK == response.StatusCode)
                    {
                        CDtTracerConstants.Logger.LogComment(2, "operationWrap[{0}] success.", i_operation.OperationId);
                    }
                    else if (isNotSupportCode((CpcaID.StatusCode)response.StatusCode))
                    {
                        CDtTracerConstants.Logger.LogComment(2, "operationWrap[{0}] failed. status code=[{1}]", i_operation.OperationId, response.StatusCode);
                        o_notSupport = true;
                    }
                    else
                    {
                        var message = string.Format(CultureInfo.InvariantCulture,
                                "operationWrap[{0}] failed. status code=[{1}]", i_operation.OperationId, response.StatusCode);
                        CDtTracerConstants.Logger.LogComment(2, message);
                        throw new InvalidOperationException(message);
                    }
                }
                else
                {
                    var message = string.Format(CultureInfo.InvariantCulture,
                        "operation[{0}] failed. operation result is null.", i_operation.OperationId);
                    CDtTracerConstants.Logger.LogComment(2, message);
                    throw new InvalidOperationException(message);
                }
            }
            catch (SocketException)
            {
                // Probes with echo, without retry. For example, a Get2 for an attribute the device
                // ignores times out; echo still answers, so the flag is set and null is returned.
                // If echo itself throws, that new SocketException propagates to the caller.
                if (operationEcho(i_ipAddress, false))
                {
                    CDtTracerConstants.Logger.LogComment(2, "SocketException. but echo operation success. -> not supported.");
                    o_notSupport = true;
                }
                else
                {
                    // Echo returned false, so null is returned with the flag left unset, and the
                    // caller has to handle the null response.
                    CDtTracerConstants.Logger.LogComment(2, "unexpected. operationEcho return no.");
                }
            }

            return response;
        }

        /// <summary>
        /// Only the unavailable-attribute, unknown-attribute and unknown-object codes count as not
        /// supported. Every other code, including OK_IMPERFECT, is treated as a real failure by
        /// operationWrap.
        /// </summary>
        private static bool isNotSupportCode(CpcaID.StatusCode i_code)
        {
            switch (i_code)
            {
                case CpcaID.StatusCode.UNAVAILABLE_ATTRIBUTE:
                    return true;
                case CpcaID.StatusCode.UNKNOWN_ATTRIBUTE:
                    return true;
                case CpcaID.StatusCode.UNKNOWN_OBJECT:
                    return true;
                default:
                    break;
            }

            return false;
        }

        /// <summary>
        /// Reads one attribute of one object. It returns null when the response is null, when the
        /// status is not accepted, or when the handle and attribute pair is missing from the parsed
        /// response. OK_IMPERFECT is accepted only when i_allowImperfect is true. Exceptions from
        /// GetUdpResponse are not caught and propagate after the exit log.
        /// </summary>
        public static CpcaAttribute OperationGet2(uint i_objHandle, ushort i_attributeId, bool i_unicode, IPAddress i_ipAddress, bool i_allowImperfect)
        {
            try
            {
                CDtTracerConstants.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                            "i_objHandle=[{0}], i_attributeId=[{1}], i_unicode=[{2}], i_ipAddress=[{3}], i_allowImperfect=[{4}]",
                            i_objHandle.ToString(CultureInfo.InvariantCulture),
                            i_attributeId.ToString(CultureInfo.InvariantCulture),
                            i_unicode.ToString(), i_ipAddress.ToString(), i_allowImperfect.ToString());

                var get2 = new CpcaGet2();
                if (i_unicode)
                {
                    // Unicode is requested through a CODE_SET optional parameter. Its bytes come
                    // from BitConverter, which uses the host machine's byte order.
                    get2.OptionalType = CpcaID.OptionalParameterType.CODE_SET;
                    get2.OptionalParameter = BitConverter.GetBytes((ushort)CpcaID.OptionalParameters.CPCA_USE_UNICODE);
                }

                get2.AddObjectHandle(i_objHandle);
                get2.AddAttributeId(i_attributeId);

                // The direct cast assumes the response parses as a Get2 packet; any other packet
                // type makes the cast throw.
                var get2Response = (CpcaGet2)get2.GetUdpResponse(CpcaIdTypeMap.OperationMap, i_ipAddress);
                CpcaAttribute rtn = null;
                if (get2Response != null)
                {
                    if (((ushort)CpcaID.StatusCode.OK == get2Response.StatusCode)
                        || (i_allowImperfect && ((ushort)CpcaID.StatusCode.OK_IMPERFECT == get2Response.StatusCode)))
                    {
                        var get2ResponseList = get2Response.ToDictionary(CpcaIdTypeMap.AttributeMap);
                        // Both levels of the nested map must exist before indexing, so a partial
                        // response yields null instead of a KeyNotFoundException.
                        if (get2ResponseList != null && get2ResponseList.ContainsKey(i_objHandle)
                            && get2ResponseList[i_objHandle] != null && get2ResponseList[i_objHandle].ContainsKey(i_attributeId))
                        {
                            rtn = get2ResponseList[i_objHandle][i_attributeId];
                        }
                    }
                    else
                    {
                        // A rejected status is only logged, and the method returns null without
                        // throwing.
                        CDtTracerConstants.Logger.LogError("get2Response.StatusCode=[{0}] at [{1}]", get2Response.StatusCode.ToString(CultureInfo.InvariantCulture), i_objHandle.ToString(CultureInfo.InvariantCulture));
                    }
                }
                else
                {
                    CDtTracerConstants.Logger.LogError("get2Response is null.");
                }

                return rtn;
            }
            finally
            {
                CDtTracerConstants.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Convenience overload that passes i_throwException as false, so a rejected status yields
        /// null rather than an exception.
        /// </summary>
        public static IDictionary<ushort, CpcaAttribute> OperationGet2(uint i_objHandle, IList<ushort> i_attributes, bool i_unicode, IPAddress i_ipAddress, bool i_allowImperfect)
        {
            return OperationGet2(i_objHandle, i_attributes, i_unicode, i_ipAddress, i_allowImperfect, false);
        }

        /// <summary>
        /// Returns the inner attribute map for the handle exactly as ToDictionary produced it,
        /// without filtering it down to i_attributes. With i_throwException true, a rejected status
        /// throws InvalidOperationException; a null response is still only logged and returns null.
        /// </summary>
        public static IDictionary<ushort, CpcaAttribute> OperationGet2(uint i_objHandle, IList<ushort> i_attributes, bool i_unicode, IPAddress i_ipAddress, bool i_allowImperfect, bool i_throwException)
        {
            try
            {
                CDtTracerConstants.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                            "i_objHandle=[{0}], i_attributeId=[{1}], i_unicode=[{2}], i_ipAddress=[{3}], i_allowImperfect=[{4}]",
                            i_objHandle.ToString(CultureInfo.InvariantCulture), CDtTracerConstants.ToStringList(i_attributes),
                            i_unicode.ToString(), i_ipAddress.ToString(), i_allowImperfect.ToString());

                IDictionary<ushort, CpcaAttribute> rtn = null;

                // Null or empty input returns null before any packet is sent.
                if (i_attributes == null || i_attributes.Count == 0)
                {
                    CDtTracerConstants.Logger.LogError("i_attributes is null oe empry.");
                    return rtn;
                }

                // A null address returns null here, after the entry log has already formatted it.
                if (i_ipAddress == null)
                {
                    CDtTracerConstants.Logger.LogError("i_ipAddress is null.");
                    return rtn;
                }

                var get2 = new CpcaGet2();
                if (i_unicode)
                {
                    get2.OptionalType = CpcaID.OptionalParameterType.CODE_SET;
                    get2.OptionalParameter = BitConverter.GetBytes((ushort)CpcaID.OptionalParameters.CPCA_USE_UNICODE);
                }

                get2.AddObjectHandle(i_objHandle);
                foreach (var item in i_attributes)
                {
                    get2.AddAttributeId(item);
                }

                var get2Response = (CpcaGet2)get2.GetUdpResponse(CpcaIdTypeMap.OperationMap, i_ipAddress);
                if (get2Response != null)
                {
                    if (((ushort)CpcaID.StatusCode.OK == get2Response.StatusCode)
                        || (i_allowImperfect && ((ushort)CpcaID.StatusCode.OK_IMPERFECT == get2Response.StatusCode)))
                    {
                        var get2ResponseList = get2Response.ToDictionary(CpcaIdTypeMap.AttributeMap);
                        if (get2ResponseList != null && get2ResponseList.ContainsKey(i_objHandle))
                        {
                            rtn = get2ResponseList[i_objHandle];
                        }
                    }
                    else if (i_throwException)
                    {
                        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                            "Get2 failed. StatusCode=[{0}]. ({1})",
                            get2Response.StatusCode.ToString(CultureInfo.InvariantCulture),
                            i_objHandle.ToString(CultureInfo.InvariantCulture)));
                    }
                }
                else
                {
                    CDtTracerConstants.Logger.LogError("get2Response is null.");
                }

                return rtn;
            }
            finally
            {
                CDtTracerConstants.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Reads the same attributes from several objects in one request. The result maps each
        /// handle found in the response to its attribute map. Handles missing from the response are
        /// left out of the result rather than stored as null.
        /// </summary>
        public static IDictionary<uint, IDictionary<ushort, CpcaAttribute>> OperationGet2(IList<uint> i_objHandles, IList<ushort> i_attributes, bool i_unicode, IPAddress i_ipAddress, bool i_allowImperfect)
        {
            try
            {
                CDtTracerConstants.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                            "i_objHandle=[{0}], i_attributeId=[{1}], i_unicode=[{2}], i_ipAddress=[{3}], i_allowImperfect=[{4}]",
                            CDtTracerConstants.ToStringList(i_objHandles),
                            CDtTracerConstants.ToStringList(i_attributes),
                            i_unicode.ToString(), i_ipAddress.ToString(), i_allowImperfect.ToString());

                IDictionary<uint, IDictionary<ushort, CpcaAttribute>> rtn = null;

                if (i_objHandles == null || i_objHandles.Count == 0)
                {
                    CDtTracerConstants.Logger.LogError("i_objHandles is null oe empry.");
                    return rtn;
                }

                if (i_attributes == null || i_attributes.Count == 0)
                {
                    CDtTracerConstants.Logger.LogError("i_attributes is null oe empry.");
                    return rtn;
                }

                if (i_ipAddress == null)
                {
                    CDtTracerConstants.Logger.LogError("i_ipAddress is null.");
                    return rtn;
                }

                var get2 = new CpcaGet2();
                if (i_unicode)
                {
                    get2.OptionalType = CpcaID.OptionalParameterType.CODE_SET;
                    get2.OptionalParameter = BitConverter.GetBytes((ushort)CpcaID.OptionalParameters.CPCA_USE_UNICODE);
                }

                foreach (var item in i_objHandles)
                {
                    var handle = (CpcaID.ObjectHandle)item;
                    get2.AddObjectHandle((uint)handle);
                }

                foreach (var item in i_attributes)
                {
                    get2.AddAttributeId(item);
                }

                CpcaGet2 get2Response = null;

                // Retries once, after a 500 ms pause, but only for a socket timeout. Other socket
                // errors are logged and leave the response null. An exception from the retry
                // itself propagates.
                try
                {
                    get2Response = (CpcaGet2)get2.GetUdpResponse(CpcaIdTypeMap.OperationMap, i_ipAddress);
                }
                catch (SocketException ex)
                {
                    CDtTracerConstants.Logger.LogErrorException(ex);

                    if (ex.SocketErrorCode == SocketError.TimedOut)
                    {
                        CDtTracerConstants.Logger.LogComment(2, "GetUdpResponse retry start. ex=[{0}]", ex.Message);
                        Thread.Sleep(500);
                        get2Response = (CpcaGet2)get2.GetUdpResponse(CpcaIdTypeMap.OperationMap, i_ipAddress);
                    }
                }


                if (get2Response != null)
                {
                    if (((ushort)CpcaID.StatusCode.OK == get2Response.StatusCode)
                        || (i_allowImperfect && ((ushort)CpcaID.StatusCode.OK_IMPERFECT == get2Response.StatusCode)))
                    {
                        // A fresh dictionary is created whenever the status is accepted. If no
                        // handle is found, an empty dictionary is returned rather than null.
                        rtn = new Dictionary<uint, IDictionary<ushort, CpcaAttribute>>();
                        IDictionary<ushort, CpcaAttribute> get2ResponseListByHandle = null;

                        foreach (var item in i_objHandles)
                        {
                            var handle = (CpcaID.ObjectHandle)item;
                            // Parsed again on each iteration, and then looked up by the current
                            // handle.
                            var get2ResponseList = get2Response.ToDictionary(CpcaIdTypeMap.AttributeMap);
                            if (get2ResponseList != null && get2ResponseList.ContainsKey((uint)handle))
                            {
                                get2ResponseListByHandle = get2ResponseList[(uint)handle];
                                // Add throws ArgumentException if i_objHandles contains the same
                                // handle twice and that handle is present in the response.
                                rtn.Add((uint)handle, get2ResponseListByHandle);
                            }
                        }
                    }
                    else
                    {
                        // A rejected status is only logged, and null is returned.
                        CDtTracerConstants.Logger.LogError("get2Response.StatusCode=[{0}]", get2Response.StatusCode.ToString(CultureInfo.InvariantCulture));
                    }
                }
                else
                {
                    CDtTracerConstants.Logger.LogError("get2Response is null.");
                }

                return rtn;
            }
            finally
            {
                CDtTracerConstants.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// getListElement送信
        /// </summary>
        public static bool? IsSupportAttribute(ushort i_attributeID, CpcaGetListElement i_prevGetListElement, bool i_isContinue, IPAddress i_ipAddress)
        {
            // Returns true if any page marks the attribute as supported, false when every page was
            // read without a match, and null when this call's own page has a rejected status. A
            // rejected later page comes back null from the recursive call and is turned into false
            // below.
            bool? rtrn = null;
            try
            {
                CDtTracerConstants.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                            "i_attributeID=[{0}], i_isContinue=[{1}], i_ipAddress=[{2}]",
                            i_attributeID.ToString(CultureInfo.InvariantCulture),
                            i_isContinue.ToString(), i_ipAddress != null ? i_ipAddress.ToString() : "null");

                // The local variable shares its class's name. It requests the supported-attributes
                // list held by the fixed object handle 0x0065.
                var CpcaGetListElement = new CpcaGetListElement();
                CpcaGetListElement.AttributeId = CpcaAtt01003_SupervisorAttributesSupported.ID;
                CpcaGetListElement.AttributeMap = CpcaIdTypeMap.AttributeMap;
                CpcaGetListElement.ObjectHandle = 0x0065;
                CpcaGetListElement.SeparationSize = 0;
                // The first call starts with continuation id 0 in FIRST mode. Later calls copy the
                // id from the previous response and use NEXT mode, so i_prevGetListElement must
                // not be null when i_isContinue is true.
                if (!i_isContinue)
                {
                    CpcaGetListElement.ContinuationId = 0x0000;
                    CpcaGetListElement.ContinuationMode = (byte)CpcaID.ContinuationMode.FIRST;
                }
                else
                {
                    CpcaGetListElement.ContinuationId = i_prevGetListElement.ContinuationId;
                    CpcaGetListElement.ContinuationMode = (byte)CpcaID.ContinuationMode.NEXT;
                }

                var response = CpcaGetListElement.GetUdpResponse(CpcaIdTypeMap.OperationMap, i_ipAddress);
                if ((response.StatusCode == (byte)CpcaID.StatusCode.OK)
                    || (response.StatusCode == (byte)CpcaID.StatusCode.OK_WITH_CONTINUE))
                {
                    var cpcaGetListElementResponse = response as CpcaGetListElement;
                    if (cpcaGetListElementResponse != null)
                    {
                        var cpcaAtt01003SupervisorAttributesSupported = cpcaGetListElementResponse.Attribute as CpcaAtt01003_SupervisorAttributesSupported;
                        if (cpcaAtt01003SupervisorAttributesSupported != null)
                        {
                            var attDic = cpcaAtt01003SupervisorAttributesSupported.ToDictionary();
                            if (attDic != null && attDic.Count > 0)
                            {
                                CDtTracerConstants.Logger.LogComment(2, CDtTracerConstants.ToStringDictionary(attDic));
                                // The key must be present and its value true. A key mapped to
                                // false does not stop paging; the next page is still requested if
                                // one exists.
                                if (attDic.Keys.Contains(i_attributeID) && attDic[i_attributeID])
                                {
                                    rtrn = true;
                                    return rtrn;
                                }
                            }
                        }
                    }

                    // Each OK_WITH_CONTINUE response triggers one nested call for the next page,
                    // so the recursion depth equals the page count. Example: with three pages and
                    // the attribute on page three, calls one and two each recurse, and call three
                    // finds the match and returns true back up the chain.
                    if ((response.StatusCode == (byte)CpcaID.StatusCode.OK_WITH_CONTINUE))
                    {
                        rtrn = IsSupportAttribute(i_attributeID, cpcaGetListElementResponse, true, i_ipAddress);
                    }

                    // Covers both a final page without a match and a failed later page that
                    // returned null.
                    if (!rtrn.HasValue)
                    {
                        rtrn = false;
                    }
                }
                else
                {
                    // Only the first call's failure leaves rtrn null; no exception is raised.
                    CDtTracerConstants.Logger.LogError("GetListElement failed. StatusCode=[{0}]", response.StatusCode.ToString(CultureInfo.InvariantCulture));
                }

                return rtrn;
            }
            finally
            {
                CDtTracerConstants.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                        "isSupport=[{0}]",
                        rtrn.HasValue ? rtrn.ToString() : "null");
            }
        }

        /// <summary>
        /// オプションパラメータ サポートしてるリスト取得
        /// </summary>
        public static IDictionary<byte, bool> GetOptionParameterSupportList(IPAddress i_ipAddress)
        {
            // Stays null when the attribute is absent, is not of the expected type, holds no
            // variable-length list, or holds an empty list.
            IDictionary<byte, bool> optionParamaterList = null;
            try
            {
                CDtTracerConstants.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                            "i_ipAddress=[{0}]", i_ipAddress != null ? i_ipAddress.ToString() : "null");

                // Reuses the single-attribute OperationGet2 on handle 0x0065, without Unicode and
                // without accepting OK_IMPERFECT.
                var cpcaAtt01097 = OperationGet2(0x0065, CpcaAtt01097_OptionParameterSupported.ID, false, i_ipAddress, false) as CpcaAtt01097_OptionParameterSupported;
                if (cpcaAtt01097 != null)
                {
                    var list = cpcaAtt01097.Data as CpcaValiableLengthList;
                    if (list != null && list.Count > 0)
                    {
                        optionParamaterList = new Dictionary<byte, bool>();
                        for (int cnt = 0; cnt < list.Count; cnt++)
                        {
                            // Entries of any other type are skipped. A repeated id makes Add
                            // throw, and the exception propagates after the exit log.
                            var data = list[cnt] as CpcaStructUnsignedByteSupport;
                            if (data != null)
                            {
                                optionParamaterList.Add(data.Id, data.Support);
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtTracerConstants.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "optionParamaterList=[{0}]", CDtTracerConstants.ToStringDictionary(optionParamaterList));
            }

            return optionParamaterList;
        }

        /// <summary>
        /// リザーブ実行
        /// </summary>
        public static CpcaReserve Reserve(UdpClient i_udpClient, IPAddress i_ipAddress)
        {
            // Sends a Reserve on the caller's UdpClient; i_ipAddress is used only for the log and
            // to choose the endpoint family. An ALREADY_RESERVED reply is followed by a
            // reserve-service request, and that second reply is the one judged. Any final status
            // other than OK throws InvalidOperationException. The returned response is the input
            // that Unreserve expects.
            try
            {
                CDtTracerConstants.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "i_ipAddress=[{0}]", i_ipAddress.ToString());

                var cpcaReserve = new CpcaReserve()
                {
                    Service = CpcaReserve.ID,
                    ObjectHandle = 0x07DC,
                    EndPointFamily = AddressFamily.InterNetwork == i_ipAddress.AddressFamily ? (ushort)CpcaID.EndpointFamily.UDPIP : (ushort)CpcaID.EndpointFamily.UDP_IPV6,
                };

                var cpcaReserveResponse = cpcaReserve.GetUdpResponse(CpcaIdTypeMap.OperationMap, i_udpClient) as CpcaReserve;

                if ((ushort)CpcaID.StatusCode.CPCA_STATUS_ALREADY_RESERVED == cpcaReserveResponse.StatusCode)
                {
                    // Example: the first reply is ALREADY_RESERVED, so reserveService is sent. If
                    // it replies OK, its response is returned in place of the first one.
                    cpcaReserveResponse = reserveService(i_udpClient, i_ipAddress);
                }

                if ((ushort)CpcaID.StatusCode.OK != cpcaReserveResponse.StatusCode)
                {
                    var message = string.Format(CultureInfo.InvariantCulture,
                        "Failed to Reserve operation. StatusCode=[{0}]", cpcaReserveResponse.StatusCode.ToString(CultureInfo.InvariantCulture));
                    CDtTracerConstants.Logger.LogError(message);
                    throw new InvalidOperationException(message);
                }

                return cpcaReserveResponse;
            }
            finally
            {
                CDtTracerConstants.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Builds the same packet as Reserve, on the same object handle and endpoint family, but
        /// with Service set to the reserve-service operation id. It returns the raw reply without
        /// checking its status; Reserve performs that check.
        /// </summary>
        private static CpcaReserve reserveService(UdpClient i_udpClient, IPAddress i_ipAddress)
        {
            var cpcaReserve = new CpcaReserve()
            {
                Service = (ushort)CpcaID.OperationId.CPCA_RESERVE_SERVICE,
                ObjectHandle = 0x07DC,
                EndPointFamily = AddressFamily.InterNetwork == i_ipAddress.AddressFamily ? (ushort)CpcaID.EndpointFamily.UDPIP : (ushort)CpcaID.EndpointFamily.UDP_IPV6,
            };

            return cpcaReserve.GetUdpResponse(CpcaIdTypeMap.OperationMap, i_udpClient) as CpcaReserve;
        }

        /// <summary>
        /// リザーブ解除
        /// </summary>
        public static void Unreserve(UdpClient udpClient, CpcaReserve reserveResponse)
        {
            // Releases a reservation by copying the endpoint and family from the Reserve response
            // into an Unreserve packet sent on the same UdpClient. A null response sends nothing.
            // A status other than OK is only logged, so the method never throws because of the
            // status.
            try
            {
                CDtTracerConstants.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                if (reserveResponse != null)
                {
                    var unreserve = new CpcaUnreserve()
                    {
                        IpEndPoint = reserveResponse.IpEndPoint,
                        EndPointFamily = reserveResponse.EndPointFamily,
                    };

                    var response = unreserve.GetUdpResponse(CpcaIdTypeMap.OperationMap, udpClient) as CpcaUnreserve;
                    if ((ushort)CpcaID.StatusCode.OK != response.StatusCode)
                    {
                        CDtTracerConstants.Logger.LogError("get2Response.StatusCode=[{0}]", reserveResponse.StatusCode.ToString(CultureInfo.InvariantCulture));
                    }
                }
            }
            finally
            {
                CDtTracerConstants.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }
    }
}
