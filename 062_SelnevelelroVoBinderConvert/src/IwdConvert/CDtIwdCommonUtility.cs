/*
 * Looks up an attribute by its IWD attribute ID in a list of attribute entries. It returns the
 * Value of the first entry whose Id matches, or null when the list is null or nothing matches.
 */
namespace Selnevel.elroVo.Binder.Convert.IwdConvert
{
using System;
using System.Collections.Generic;

    /// <summary>
    /// 共通情報アクセスクラス
    /// </summary>
    static internal class CDtIwdCommonUtility
    {
        /// <summary>
        /// クラス名
        /// </summary>
        private const string LOG_CLASSNAME = "CDtIwdCommonUtility.";

        /// <summary>
        /// 属性情報取得関数
        /// </summary>
        /// <param name="i_iwdAttributeId">IWD属性情報ID</param>
        /// <param name="i_attributeInformationList">属性情報リスト</param>
        /// <returns>属性値object</returns>
        public static object GetAttributeValue(CDtIwdInformation.DtIwdAttributeId i_iwdAttributeId, IList<CDtAttributeInformation> i_attributeInformationList)
        {
            object iwdAttributeValue = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtIwdCommonUtility.GetAttributeValue", "Argument1 = {0} : Argument2 = {1}", i_iwdAttributeId, i_attributeInformationList);

                if (null != i_attributeInformationList)
                {
                    // The scan is linear, so with duplicate IDs the earliest entry wins. An entry
                    // whose Value is null gives the same null result as a missing ID.
                    foreach (CDtAttributeInformation info in i_attributeInformationList)
                    {
                        if (info.Id == i_iwdAttributeId)
                        {
                            iwdAttributeValue = info.Value;
                            break;
                        }
                    }
                }
            }
            finally
            {
                // This runs in finally, so the end-of-function log is written even if the scan
                // throws.
                CDtDefines.LOGGER.LogFunctionEnd("CDtIwdCommonUtility.GetAttributeValue", "Return = {0}", iwdAttributeValue);
            }

            return iwdAttributeValue;
        }

    }
}
