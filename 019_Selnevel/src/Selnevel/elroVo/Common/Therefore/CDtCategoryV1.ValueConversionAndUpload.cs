/*
 * Holds protected helpers that sit between the library's item properties and the Therefore COM
 * API. They convert property values in both directions, strip field numbers from canonical names,
 * and upload files as new or updated documents. They also build a locale-specific query operator
 * map, set the server language, check export rights and translate COMException into
 * CDtThereforeException. Shared state is the static locale fields of CDtCategory, the per-instance
 * operands cache, fieldTable and m_categoryID. Most methods log entry and exit, and their COM
 * catches first try ConvertToCDtThereforeException and then fall back to a fixed ErrorKind.
 */
using Selnevel.elroVo.Common.Data;
using Selnevel.iW.Common.Library.Log;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Therefore.API;

namespace Selnevel.elroVo.Common.Therefore {
    /// <summary>
    /// Bf[^vWNXiK\bg1jΰ΅­µ·B
    /// </summary>
    internal partial class CDtCategoryV1 : CDtCategory {

        #region protectedΦ

        /// <summary>
        /// NGρlAbY½΅ά·B
        /// </summary>
        /// <param name="serverObj"></param>
        /// <param name="queryID"></param>
        protected static void ReleaseFullTextSearch(object serverObj, int queryID)
        {
            // A new logger instance is created here because the method is static and cannot reach
            // the instance debugLogger.
            CDtThereforeLogger sLogger = new CDtThereforeLogger();
            sLogger.MethodEnter(MethodBase.GetCurrentMethod().Name);


            // The cast sits outside the try, so a serverObj that is not a TheServer fails with an
            // InvalidCastException that is neither logged nor wrapped by the catch below.
            TheServer svr = (TheServer)(serverObj);

            TheFullTextQuery result = null;

            CDtThereforeException ctEx = null;
            try
            {
                // A fresh full-text query COM object is created from its class ID only to call
                // ReleaseQuery; queryID identifies the query on the server, so nothing from the
                // query that produced it has to be kept.
                Type type = Type.GetTypeFromCLSID(new Guid("{239f8426-f2f7-4b80-8188-5a78510366d3}"));
                result = (TheFullTextQuery)(Activator.CreateInstance(type));
                result.ReleaseQuery(svr, queryID);
            }
            catch (COMException ex)
            {
                sLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]",
                                                   ex.ErrorCode.ToString("x8", CultureInfo.InvariantCulture),
                                                   ex.ErrorCode,
                                                   ex.Message);
                sLogger.Error(ex);
                // ConvertToCDtThereforeException can return null when neither mapping recognises
                // the code; the fallback keeps the thrown type a CDtThereforeException, with the
                // COM exception as inner exception.
                ctEx = ConvertToCDtThereforeException(ex);
                if (ctEx == null)
                {
                    ctEx = new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, ex.Message, ex);
                }
                throw (ctEx);
            }
            finally
            {
                sLogger.MethodLeave(MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// l_ΕµΔ’loOfufXLXPΘolOfufXLXPΦΟ·B
        /// </summary>
        /// <param name="prop">Zbg</param>
        /// <returns></returns>
        protected virtual object ConvertValueForTherefore(CDtItemProperty prop)
        {

            string methodName = MethodBase.GetCurrentMethod().Name;
            this.debugLogger.MethodEnter(methodName);
            try
            {
                // The result starts as the value itself, so a null value, and any value whose
                // Format and runtime type match none of the three branches, is passed through
                // unchanged.
                object result = prop.Value;
                if (prop.Value != null)
                {
                    // Color
                    if ((prop.Format == typeof(Color)) && (prop.Value.GetType().Equals(typeof(Color))))
                    {
                        // Color Ή@lf[^ϊ
                        Color wkColor = (Color)prop.Value;

                        // gp#XXXXXXXXEvPΖΘ30»Μ[h("ff"```"00")Άle
                        if (!wkColor.IsEmpty)
                        {
                            // Produces #AARRGGBB in uppercase hex; for example alpha 255, red 16,
                            // green 32, blue 48 gives "#FF102030". An empty Color skips this and
                            // is returned as the Color object.
                            result = string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", wkColor.A, wkColor.R, wkColor.G, wkColor.B);
                        }
                    }
                    // long^Ι΅Δ―IntΘ΅‘l
                    else if ((prop.Format == typeof(long)) && (prop.Value.GetType().Equals(typeof(long))))
                    {
                        // The conversion goes through invariant text, so a long outside the int
                        // range makes int.Parse throw an OverflowException, which the catch below
                        // turns into INVALID_PARAMETER; 42 becomes int 42, while 3000000000 fails.
                        result = int.Parse(((long)prop.Value).ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                    }
                    else if ((prop.Format == typeof(DateTime)) && (prop.Value.GetType().Equals(typeof(DateTime))))
                    {
                        // OMT Server Q ULpATεΝtOmbgk
                        result = CDtThereforeUtil.ConvertUtcToLocal((DateTime)prop.Value);
                    }
                }
                // DateTime values leave through ConvertUtcToLocal here, while
                // ConvertValueForCDtItemPropertyFormat applies ToUniversalTime on the way back, so
                // the two methods convert in opposite directions.
                return result;
            }
            catch (System.Exception ex)
            {
                debugLogger.Error(ex, "convert error.");
                // Any failure, including the overflow above, is reported as INVALID_PARAMETER with
                // the original exception kept as inner exception.
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, ex.Message, ex);
            }
            finally
            {
                this.debugLogger.MethodLeave(methodName);
            }
        }


        /// <summary>
        /// l_ΕµΔ’loΟAZbgΦaZbglΟ·B
        /// </summary>
        /// <param name="valueObj">l</param>
        /// <param name="prop">Zbg</param>
        protected virtual void ConvertValueForCDtItemPropertyFormat(object valueObj, CDtItemProperty prop)
        {

            string methodName = MethodBase.GetCurrentMethod().Name;
            this.debugLogger.MethodEnter(methodName);
            try
            {
                // A null value is rejected rather than stored; the CDtThereforeException catch
                // below logs it and rethrows it as it is.
                if (valueObj == null)
                {
                    throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, "valueObj is null.");
                }

                // Color
                if ((prop.Format == typeof(Color)) && (valueObj.GetType().Equals(typeof(String))))
                {
                    // Color text is converted only when non-empty; an empty string leaves
                    // prop.Value untouched instead of clearing it.
                    String wkString = valueObj.ToString();
                    if (!string.IsNullOrEmpty(wkString))
                    {
                        // fbZ[ctH[}bgflaΕllΟ·
                        prop.Value = CDtThereforeUtil.ConvertToColor(wkString);
                    }
                }
                // long^ΘΜία΅’Ιs
                else if ((prop.Format == typeof(long)) && (valueObj.GetType().Equals(typeof(int))))
                {
                    int intValue = (int)valueObj;
                    // Widening through invariant text cannot overflow because every int fits in a
                    // long; for example int 42 becomes long 42.
                    long sintValue = long.Parse(intValue.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                    prop.Value = sintValue;
                }
                // bool^
                else if ((prop.Format == typeof(bool)) && (valueObj.GetType().Equals(typeof(int))))
                {
                    // intl1l1ΉAintl0lΉΙ½l0
                    int intValue = (int)valueObj;
                    // Only 1 and 0 are mapped; any other int, such as 2, leaves prop.Value as it
                    // was.
                    if (intValue == 1)
                    {
                        prop.Value = true;
                    }
                    else if (intValue == 0)
                    {
                        prop.Value = false;
                    }
                }
                // DateTime^Θιͺn
                else if ((prop.Format == typeof(DateTime)) && (valueObj.GetType().Equals(typeof(DateTime))))
                {
                    // ToUniversalTime leaves a value whose Kind is Utc unchanged and shifts Local
                    // or Unspecified values by the machine's offset before storing.
                    DateTime DT_value = (DateTime)valueObj;
                    //Therefore΅Μ½l[J^Cͺ«Γ^Cͺi[o―Φ»ιΦC³ΜlΦΟ·BΗ«΅ώ΅½B
                    prop.Value = DT_value.ToUniversalTime();
                }
                else if (prop.Format != valueObj.GetType())
                {
                    // This branch must follow the specific ones, because an int for a long or bool
                    // Format also differs in type and would otherwise be nulled here; any other
                    // mismatch, such as a string for an int Format, clears the value.
                    prop.Value = null;
                }
                else
                {
                    //i[Μ^
                    prop.Value = Convert.ChangeType(valueObj, prop.Format, CultureInfo.InvariantCulture);
                }
            }
            catch (CDtThereforeException ex)
            {
                // Exceptions already of the library type, including the null check above, pass
                // through without being wrapped a second time.
                debugLogger.Error(ex);
                throw;
            }
            catch (System.Exception ex)
            {
                debugLogger.Error(ex, "convert error.");
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, ex.Message, ex);
            }
            finally
            {
                this.debugLogger.MethodLeave(methodName);
            }
        }


        /// <summary>
        /// bύXTI|Νλ«
        /// </summary>
        /// <param name="categoryObj">άέης½ύWyΰt[hΚO``Xz</param>
        /// <param name="fieldObj">``XzΘ«έ½ύWyΰt[hΚO</param>
        /// <returns>TheTabInfoI|ΜΤΐNXBK½TERROR</returns>
        protected static object GetTheTabInfo(object categoryObj, object fieldObj)
        {
            // The method is static, so it logs through its own logger instance.
            CDtThereforeLogger sLogger = new CDtThereforeLogger();
            sLogger.MethodEnter(MethodBase.GetCurrentMethod().Name);


            // The result is returned typed as object; null means the field is not shown on a tab
            // or that no tab of the parent matches.
            TheTabInfo result = null;

            CDtThereforeException ctEx;
            try
            {
                TheCategoryField field = (TheCategoryField)fieldObj;

                // bύXTI|Νl
                int wkTabNo = field.ShowInTabNo;
                // A ShowInTabNo of 0 counts as not on a tab and returns null without touching the
                // category.
                if (wkTabNo != 0)
                {
                    TheCategory category = (TheCategory)categoryObj;
                    int parentFieldNo = field.ParentFieldNo;
                    // The tabs belong to the parent field, looked up on the category by
                    // ParentFieldNo; if that lookup returns null, reading Tabs throws and the
                    // generic catch reports UNKNOWN_ERROR.
                    TheCategoryField parentField = category.GetFieldByFieldNo(parentFieldNo);
                    if (parentField.Tabs != null)
                    {
                        // wkTabNoΙCeBuvύXTI|ΜvVΫ[v
                        foreach (TheTabInfo ti in parentField.Tabs)
                        {
                            // The first tab with the matching number wins; for example ShowInTabNo
                            // 2 with parent tabs numbered 1, 2, 2 returns the first tab numbered
                            // 2.
                            if (ti.TabNo == wkTabNo)
                            {
                                result = ti;
                                break;
                            }
                        }
                    }
                }
                return result;
            }
            catch (COMException ex)
            {
                sLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]",
                                                   ex.ErrorCode.ToString("x8", CultureInfo.InvariantCulture),
                                                   ex.ErrorCode,
                                                   ex.Message);
                sLogger.Error(ex);
                ctEx = ConvertToCDtThereforeException(ex);
                if (ctEx == null)
                {
                    ctEx = new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, ex.Message, ex);
                }
                throw (ctEx);
            }
            catch (Exception ex)
            {
                sLogger.Error(ex, "illegale error.");
                // Non-COM failures, such as a failed cast of categoryObj or fieldObj, become
                // UNKNOWN_ERROR.
                throw (new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex));
            }
            finally
            {
                sLogger.MethodLeave(MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// ³ΜΦΟ·B
        /// </summary>
        /// <param name="canonicalName">³</param>
        /// <returns>ΟκΜnbVe[ub</returns>
        /// <remarks>^[Ξ±CATEGORIESIϊέ½ύWΝΚ­Δ©ηs·YΜ½Ώξͺnbv³Ιί½ιkΙΑµΔKΛ±Ζ΅Δ’Ξ±κ½Jen[E^OΜβͺ»SΓ½Ϋ·B
        /// </remarks>
        protected string GetColNameForCanonicalName(string canonicalName)
        {

            string methodName = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(methodName);


            // Names missing from fieldTable, and names listed in extensionCanonicalNameList, are
            // returned unchanged.
            string resultStr = canonicalName;
            try
            {
                //bZ[We[uΙ¬έιͺA€΅g’
                if (this.fieldTable.ContainsKey(canonicalName) && !extensionCanonicalNameList.Contains(canonicalName))
                {
                    int fieldNo = this.fieldTable[canonicalName];
                    string numStr = fieldNo.ToString(CultureInfo.InvariantCulture);
                    // The field number's text is removed at its last occurrence, so the same
                    // digits earlier in the name survive: "F1Name1" with field number 1 gives
                    // "F1Name", and "Amount12" with 12 gives "Amount". If the digits are absent,
                    // LastIndexOf gives -1, Remove throws and the caller sees UNKNOWN_ERROR.
                    resultStr = canonicalName.Remove(canonicalName.LastIndexOf(numStr, StringComparison.OrdinalIgnoreCase), numStr.Length);
                }
                return resultStr;
            }
            catch (System.Exception ex)
            {
                debugLogger.Error(ex, "illegale error.");
                throw (new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex));
            }
            finally
            {
                debugLogger.MethodLeave(methodName);
            }
        }


        /// <summary>
        /// 2i oGhLCoΦΜAbv[hf
        /// </summary>
        /// <param name="serverObj">TheServerIuWFNg</param>
        /// <param name="filePath">T[oΦΜAbv[hΞΫt@C</param>
        /// <param name="destDocNo">Μ\bgζόuIhLgnoόuIf}[NVbgνόuIVbgνοdsΜAbv[hάνF-1f0f{}ocNo</param>
        /// <param name="indexData">AbvhΨΏΜbViTheIndeDataj</param>
        /// <param name="comment">AbvhΖCȺ°Ϋbg</param>
        /// <returns>quIhÏgnoR~Nv[νΧ½nocNo^Iocμ¬½ά½Όvlo</returns>
        /// <remarks>ρlova[WΜsΊγλ«Ιscί½BbN\bgΕΝΚ­Ih½oΕΝidocNoΕ³Oµ­µcXί½BIWioGhLCoΜACfbNXθ`ΜξAbv[hj</remarks>
        protected int UploadDocument(object serverObj, string filePath, int destDocNo, object indexData, string comment)
        {

            this.debugLogger.MethodEnter(MethodBase.GetCurrentMethod().Name, new Dictionary<string, object> { { "filePath", filePath }, { "destDocNo", destDocNo }, { "comment", comment } });


            // result stays 0 unless Archive returns. The path check below runs outside the try, so
            // its exceptions reach the caller without the error mapping further down, and no
            // document has been created yet.
            int result = 0;
            // t@C±έΜ`FbN
            CDtThereforeUtil.ValidateFilePath(filePath);

            // AbvhΩΜε^`FbN
            if ((indexData != null) && (!(indexData is TheIndexData)))
            {
                // A null indexData selects one of the load or category-only paths below; any
                // non-null object other than TheIndexData is rejected before a document is
                // created.
                this.debugLogger.Error(null, "indexData is illegal.");
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, "indexData is illegal.");
            }


            TheServer svr = (TheServer)serverObj;
            string wkComment = CDtThereforeUtil.ReplaceNullWithEmptyString(comment);
            TheDocument newDoc = null;

            string errorMsg = string.Empty;


            CDtThereforeException ctEx = null;
            try
            {
                //TheDocumentIuWFNgΜacμ¬
                Type type = Type.GetTypeFromCLSID(new Guid("{59a25a1e-c779-4af5-b876-edcb29958356}"));
                // The document is created empty from its class ID and given the file as its stream
                // before any index data is set. After the index data is prepared, Archive receives
                // destDocNo, and its return value becomes result.
                newDoc = (TheDocument)(Activator.CreateInstance(type));
                newDoc.Create(ref errorMsg);
                newDoc.AddStream(filePath, string.Empty, 0);

                //Ν½εcXάΕl[^vΩbvh
                if (indexData == null)
                {
                    //s½Ό[ταιcXήΊTheIndexDataπέθ΅Δ­ehLΜbvhpΪ
                    if (destDocNo != 0)
                    {
                        try
                        {
                            // When the caller supplies no index data and destDocNo is nonzero, the
                            // existing document's index data is loaded for this category, so the
                            // archived version carries that document's stored index values.
                            newDoc.IndexData.Load(destDocNo, this.m_categoryID, svr);
                        }
                        catch (COMException comEx)
                        {
                            //BNAE gz`FbNsioΕ­ουh[E[C·j
                            this.debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]",
                                                               comEx.ErrorCode.ToString("x8", CultureInfo.InvariantCulture),
                                                               comEx.ErrorCode,
                                                               comEx.Message);
                            debugLogger.Error(comEx);
                            // A load failure that the general mapping does not recognise is
                            // reported as DOC_NOT_FOUND rather than THEREFORE_API_ERROR.
                            ctEx = ConvertToCDtThereforeException(comEx);
                            if (ctEx == null)
                            {
                                ctEx = new CDtThereforeException(CDtThereforeException.ErrorKind.DOC_NOT_FOUND, comEx.Message, comEx);
                            }
                            throw (ctEx);
                        }
                    }
                    else
                    {
                        //edocNo0Ε½έάΉρGN[s[πs
                        newDoc.IndexData.SetCategory(this.m_categoryID, svr);
                    }
                }
                else
                {
                    // With caller-supplied index data, the category is set first and
                    // CopyUserIndexData then fills the new document's index data. With destDocNo 0
                    // and no index data, only the category is set.
                    newDoc.IndexData.SetCategory(this.m_categoryID, svr);
                    CopyUserIndexData(svr, this.m_categoryID, indexData, newDoc.IndexData);
                }
                //1΅JeSinInttBrδ\½ΑΜάάoΕ―BKΏςΘiΚp³ΜΤφΘ·ΕATasq^ΞνΟ½ιJen[E^Oͺζ°·ιB
                result = newDoc.Archive(svr, destDocNo, wkComment, false, false);

            }
            catch (CDtThereforeException)
            {
                // CDtThereforeExceptions thrown inside the try, such as DOC_NOT_FOUND from the
                // load step, are rethrown untouched. Without this clause, the generic catch below
                // would rewrap them as UNKNOWN_ERROR.
                throw;
            }
            catch (COMException ex)
            {
                this.debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]",
                                                    ex.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), ex.ErrorCode, ex.Message);
                // The default kind is refined only for error code 0xC0000001 with a nonzero
                // destDocNo.
                CDtThereforeException.ErrorKind kindErrorKind = CDtThereforeException.ErrorKind.THEREFORE_API_ERROR;
                if ((destDocNo != 0) && (ex.ErrorCode == unchecked((int)0xC0000001)))
                {
                    // docNoͺ0ζόuIzΕG[R[hͺ0xC0000001 general error,corresponds with exception SE_EXCEPTION_INVALID_HANDLE
                    string lockedUserName = null;
                    // IsMyCheckOutDocument decides how that error is reported. If the current user
                    // holds the checkout, the kind stays THEREFORE_API_ERROR. Otherwise an empty
                    // locked user name gives DOC_NOT_CHECKEDOUT and a non-empty one gives
                    // DOC_CHECKEDOUT_ANOTHER_USER.
                    if (!IsMyCheckOutDocument(destDocNo, out lockedUserName, svr))
                    {
                        // st@CcΕκ»κΜΤ
                        if (string.IsNullOrEmpty(lockedUserName))
                        {
                            kindErrorKind = CDtThereforeException.ErrorKind.DOC_NOT_CHECKEDOUT;
                        }
                        else
                        {
                            kindErrorKind = CDtThereforeException.ErrorKind.DOC_CHECKEDOUT_ANOTHER_USER;
                        }
                    }
                }
                this.debugLogger.Error(ex);
                ctEx = null;
                // siDCκΜΤlG[tgplA
                if (kindErrorKind != CDtThereforeException.ErrorKind.THEREFORE_API_ERROR)
                {
                    // A refined kind takes precedence over the general mapping.
                    ctEx = new CDtThereforeException(kindErrorKind, ex.Message, ex);
                }
                // v_j[ΜΦΟ΅sηΘ’½ήΜ±μ
                if (ctEx == null)
                {
                    // Otherwise the general mapping is tried, with THEREFORE_API_ERROR as the
                    // final fallback.
                    ctEx = ConvertToCDtThereforeException(ex);
                    if (ctEx == null)
                    {
                        ctEx = new CDtThereforeException(kindErrorKind, ex.Message, ex);
                    }
                }
                throw (ctEx);
            }
            catch (System.Exception ex)
            {
                this.debugLogger.Error(ex, ex.Message);
                throw (new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex));
            }
            finally
            {
                // DocumentDispose is called on every exit, even when newDoc is still null because
                // creation failed, and the logged result is then 0.
                DocumentDispose(newDoc, true);
                this.debugLogger.MethodLeave(MethodBase.GetCurrentMethod().Name, new Dictionary<string, object> { { "result", result } });
            }
            return result;
        }




        /// <summary>
        /// ΰLΜΆΕ^[ΖClAg½ΏItyf~[TheQuery.GetValidOperators
        /// </summary>
        protected Dictionary<OperatorsType, string> GetValidOperatorMap()
        {

            string methodName = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(methodName);


            try
            {
                // The map is built once per instance and cached in operands, so later calls return
                // the same dictionary with the strings for the s_localeID in effect at the first
                // call.
                if (this.operands == null)
                {
                    this.operands = new Dictionary<OperatorsType, string>();
                    Type type = Type.GetTypeFromCLSID(new Guid("{1c0e5d09-f833-48e7-b405-47b584dbe045}"));
                    TheQuery theQuery = (TheQuery)(Activator.CreateInstance(type));

                    // Operator texts are requested for the locale that SetLanguage stores in
                    // s_localeID, and null or empty entries are dropped before they are paired.
                    var validOperators = theQuery.GetValidOperators(CDtCategory.s_localeID).OfType<string>().Where(row => !string.IsNullOrEmpty(row)).ToArray();
                    this.debugLogger.Debug("GetValidOperators=" + validOperators);

                    int i = 0;
                    // Texts are paired with OperatorsType by position, in the order Enum.GetValues
                    // returns (ascending underlying value). The nth non-empty text becomes the nth
                    // enum member's operator, so the server's list must follow that same order.
                    foreach (OperatorsType operatorType in Enum.GetValues(typeof(OperatorsType)))
                    {
                        this.operands.Add(operatorType, validOperators[i]);
                        i++;
                    }
                }
                return this.operands;
            }
            catch (System.Exception ex)
            {
                this.debugLogger.Error(ex, ex.Message);
                // Any failure while building the map, including COM errors, surfaces as
                // UNKNOWN_ERROR.
                throw (new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex));
            }
            finally
            {
                this.debugLogger.MethodLeave(methodName);
            }
        }


        /// <summary>
        /// Converts a date search value of a basic field into a range condition.
        /// </summary>
        /// <param name="fieldNo">Field number</param>
        /// <param name="searchValue">Search value</param>
        /// <returns>Converted search value</returns>
        protected string ConvertSearchValueForBasicField(int fieldNo, string searchValue)
        {

            string methodName = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(methodName);


            // Values for other fields and text that does not parse as a date come back unchanged,
            // null included.
            string resultStr = searchValue;
            try
            {
                // Only these three field numbers are turned into range conditions.
                if ((fieldNo == 5) || (fieldNo == 3) || (fieldNo == 8))
                {
                    DateTime wkDate = DateTime.MinValue;
                    // TryParse uses the current culture, so what counts as a date depends on the
                    // thread's culture settings.
                    if (DateTime.TryParse(searchValue, out wkDate))
                    {
                        Dictionary<OperatorsType, string> operatorMap = GetValidOperatorMap();
                        // A date text D becomes D, then the TO operator text, then D again, a
                        // range from D to D. The original text is kept rather than a reformatted
                        // date.
                        resultStr = string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", searchValue, operatorMap[OperatorsType.TO], searchValue);
                    }
                }
                return resultStr;
            }
            catch (CDtThereforeException)
            {
                // Errors from GetValidOperatorMap are already CDtThereforeExceptions and pass
                // through unwrapped.
                throw;
            }
            catch (System.Exception ex)
            {
                debugLogger.Error(null, "illegale error.");
                debugLogger.Error(ex, ex.Message);
                throw (new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex));
            }
            finally
            {
                debugLogger.MethodLeave(methodName);
            }
        }


        /// <summary>
        /// ErTheServerI^qiOJj ΅΅O
        /// </summary>
        protected static void SetLanguage(object svrObj)
        {
            CDtThereforeLogger sLogger = new CDtThereforeLogger();
            string methodName = MethodBase.GetCurrentMethod().Name;
            sLogger.MethodEnter(methodName);


            try
            {
                TheServer svr = (TheServer)svrObj;

                // The locale ID is computed only on the first call in the process and kept in
                // CDtCategory's static fields. Every call still applies it to the given server,
                // and GetValidOperatorMap reads the same value.
                if (!CDtCategory.s_isSetLocaleID)
                {
                    CDtCategory.s_localeID = CDtThereforeUtil.GetCurrentLocaleID();
                    CDtCategory.s_isSetLocaleID = true;
                }
                // SetLanguage
                svr.SetLanguage(CDtCategory.s_localeID);
                sLogger.Debug("TheServer.SetLanguage[{0}]", CDtCategory.s_localeID);
            }
            catch (CDtThereforeException)
            {
                throw;
            }
            catch (COMException ex)
            {
                sLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]",
                                                   ex.ErrorCode.ToString("x8", CultureInfo.InvariantCulture),
                                                   ex.ErrorCode,
                                                   ex.Message);
                CDtThereforeException ctEx = ConvertToCDtThereforeException(ex);
                // COM errors are translated by the shared mapping, with THEREFORE_API_ERROR when
                // it returns null.
                throw (ctEx != null) ? ctEx : new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, ex.Message, ex);
            }
            catch (Exception ex)
            {
                sLogger.Error(ex);
                // Other failures become UNKNOWN_ERROR without the original message or inner
                // exception, which are only logged just above.
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR);
            }
            finally
            {
                sLogger.MethodLeave(methodName);
            }
        }

        /// <summary>
        /// |bgv
        /// </summary>
        protected void CheckExportPermissionForDoc(object server, int docNumber)
        {

            string methodName = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(methodName);

            // This try has only a finally, so a failed cast or a COM error from HasPermission
            // reaches the caller as it is, not as a CDtThereforeException.
            try
            {

                TheServer svr = (TheServer)server;
                // The permission constants object is created from its class ID only to read the
                // DocumentExport value passed to HasPermission.
                ThePermissionConstants PermConst = (ThePermissionConstants)(Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("{41a27dfa-2112-4283-84aa-783b53d65a24}"))));
                // GNXY[ιν[ΰjAbv[h
                if (!HasPermission(svr, 2, docNumber, 0, PermConst.DocumentExport))
                {
                    debugLogger.Error(null, "not right to export a document. docNo=[{0}]", docNumber);
                    // A missing export right is reported as ACCESS_DENIED, with the document
                    // number in the message.
                    throw new CDtThereforeException(
                        CDtThereforeException.ErrorKind.ACCESS_DENIED,
                        string.Format(CultureInfo.InvariantCulture, "not right to export a document. docNo=[{0}]", docNumber));
                }
            }
            finally
            {
                debugLogger.MethodLeave(methodName);
            }
        }


        /// <summary>
        /// tH_Ν
        /// </summary>
        protected static CDtThereforeException ConvertToCDtThereforeException(COMException comEx)
        {
            CDtThereforeLogger sLogger = new CDtThereforeLogger();
            string methodName = MethodBase.GetCurrentMethod().Name;
            sLogger.MethodEnter(methodName);

            try
            {
                // The _Should mapping is tried first and _Must only when it returns null. The
                // result can still be null, which is why every caller in this file supplies its
                // own fallback kind.
                CDtThereforeException result = CDtThereforeUtil.ConvertToCDtThereforeException_Should(comEx);
                if (result == null)
                {
                    result = CDtThereforeUtil.ConvertToCDtThereforeException_Must(comEx);
                }
                return result;
            }
            finally
            {
                sLogger.MethodLeave(methodName);
            }
        }


        #endregion
    }
}
