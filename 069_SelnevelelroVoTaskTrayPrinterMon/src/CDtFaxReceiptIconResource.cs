/*
 * Holds the localized fax-receipt status caption that CDtFaxReceiptIcon reads from the
 * application's resources. The constructor writes only start and end log entries, so the caption
 * stays null until StatusNameFaxReceive is assigned.
 */
using System;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    class CDtFaxReceiptIconResource
    {
        /// <summary>
        /// Backing value for StatusNameFaxReceive. The icon reads its Length when setting the
        /// tooltip, so it must be assigned before then.
        /// </summary>
        private String m_statusNameFaxReceive;

        private const string s_moduleId = "TPM";
        private static CIwLogger s_logger = CIwLogManager.GetLogger(s_moduleId);

        ///<summary>
        ///コンストラクタ
        ///</summary>
        public CDtFaxReceiptIconResource() 
        {
            try
            {
                s_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                s_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        ///<summary>
        ///ステータス名（FAX受信）のアクセサ
        ///</summary>
        public String StatusNameFaxReceive
        {
            get
            {
                return m_statusNameFaxReceive;
            }
            set
            {
                m_statusNameFaxReceive = value;
            }
        }

    }
}
