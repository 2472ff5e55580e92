/*
 * Returns page-level alternative candidates for three print attributes. It combines the page and
 * document print settings into one set and hands that set to a two-argument overload of the same
 * name. Each public method merges first, laying the page settings over a clone of the document
 * settings, so any attribute the page settings list wins. Entry and exit are logged, and the exit
 * log sits in a finally block so it is written even when merging or the overload throws. The
 * constructor passes the machine defaults and the candidate XML file name to the base class.
 */
using System.Collections.Generic;
using System.Globalization;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Binder.Conflict
{
    class CDtAttributeAlternativePage : CDtAttributeAlternativeBase
    {
        /// <summary>
        /// 代替候補定義XMLのファイル名
        /// </summary>
        private const string ALTERNATIVE_XML_FILENAME = "AlternativePage.xml";

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtAttributeAlternativePage" /> class.
        /// </summary>
        /// <param name="i_defaultSettings">マシンの仕様最大値を設定するパラメータ</param>
        public CDtAttributeAlternativePage(CDtDefaultSettings i_defaultSettings)
            : base(i_defaultSettings, ALTERNATIVE_XML_FILENAME)
        {
        }

        /// <summary>
        /// 代替候補取得処理
        /// </summary>
        /// <param name="i_device">デバイス</param>
        /// <param name="i_documentPrintSettings">印刷設定属性（UI設定属性）</param>
        /// <param name="i_pagePrintSettings">印刷設定属性（UI設定属性）</param>
        /// <returns>代替候補</returns>
        public IList<CDtAlternativeItem> GetColorModeAlternative(
            CDtDevice i_device,
            IDtPrintSettings i_documentPrintSettings,
            IDtPrintSettings i_pagePrintSettings)
        {
            // Starts as null, unlike the other two methods, which start with an empty list. So the
            // exit log shows null if merging or the overload throws before the assignment.
            IList<CDtAlternativeItem> returnValue = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAttributeAlternativePage.GetColorModeAlternative ", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", "CDtDevice", "IDtPrintSettings", "IDtPrintSettings");

                // Page settings are the source and document settings the target:
                // MergePrintSettings clones the document settings and writes every page attribute
                // over them. A null document setting throws ArgumentNullException, while a null
                // page setting yields only the clone of the document settings.
                IDtPrintSettings printSettings = CDtConflictUtility.MergePrintSettings(i_pagePrintSettings, i_documentPrintSettings);
                // Calls the overload taking the device and the merged settings; the candidates
                // come only from that call.
                returnValue = this.GetColorModeAlternative(i_device, printSettings);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAttributeAlternativePage.GetColorModeAlternative ", "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// 代替候補取得処理
        /// </summary>
        /// <param name="i_device">デバイス</param>
        /// <param name="i_documentPrintSettings">印刷設定属性（UI設定属性）</param>
        /// <param name="i_pagePrintSettings">印刷設定属性（UI設定属性）</param>
        /// <returns>代替候補</returns>
        public IList<CDtAlternativeItem> GetPaperSourceAlternative(
                CDtDevice i_device,
                IDtPrintSettings i_documentPrintSettings,
                IDtPrintSettings i_pagePrintSettings)
        {
            // The empty list is only what the exit log shows when an exception stops the method
            // early; a normal run replaces it with the overload's result.
            IList<CDtAlternativeItem> returnValue = new List<CDtAlternativeItem>();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAttributeAlternativePage.GetPaperSourceAlternative ", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", "CDtDevice", "IDtPrintSettings", "IDtPrintSettings");

                IDtPrintSettings printSettings = CDtConflictUtility.MergePrintSettings(i_pagePrintSettings, i_documentPrintSettings);
                returnValue = this.GetPaperSourceAlternative(i_device, printSettings);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAttributeAlternativePage.GetPaperSourceAlternative ", "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// 代替候補取得処理
        /// </summary>
        /// <param name="i_device">デバイス</param>
        /// <param name="i_documentPrintSettings">印刷設定属性（UI設定属性）</param>
        /// <param name="i_pagePrintSettings">印刷設定属性（UI設定属性）</param>
        /// <returns>代替候補</returns>
        public IList<CDtAlternativeItem> GetManuscriptArrageAlternative(
                CDtDevice i_device,
                IDtPrintSettings i_documentPrintSettings,
                IDtPrintSettings i_pagePrintSettings)
        {
            IList<CDtAlternativeItem> returnValue = new List<CDtAlternativeItem>();
            try
            {
                // The logged method name is built through CIwLogger.GetMethodName here, while the
                // other two methods pass a literal name with a trailing space.
                CDtDefines.LOGGER.LogFunctionStart("CDtAttributeAlternativePage." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("GetManuscriptArrageAlternative"), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", "CDtDevice", "IDtPrintSettings", "IDtPrintSettings");

                IDtPrintSettings printSettings = CDtConflictUtility.MergePrintSettings(i_pagePrintSettings, i_documentPrintSettings);
                returnValue = this.GetManuscriptArrageAlternative(i_device, printSettings);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAttributeAlternativePage." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("GetManuscriptArrageAlternative"), "Return = {0}", returnValue);
            }
            return returnValue;
        }

        #region Overrides

        /// <summary>
        /// このインスタンスを表す文字列を返します。
        /// </summary>
        /// <returns>このインスタンスを表す文字列。</returns>
        public override string ToString()
        {
            // Adds only a prefix to the base class text, since this class declares no fields of
            // its own.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        #endregion
    }
}
