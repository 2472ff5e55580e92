using System;
using System.Collections.Generic;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// A structure that has fax Communication error message storage page number/error code pair
    /// </summary>
    public class CpcaStructFaxCommErrPage : CpcaStructure
    {
        /// <summary>
        /// These names are lookup keys for the accessors and must match the entries in m_names.
        /// </summary>
        public const string ERROR_PAGE = "Page";
        public const string ERROR_CODE = "Code";
        
        /// <summary>
        /// Fax Communication error message storage page number. 
        /// </summary>
        public ushort ErrorPage {
            get { return ((CpcaUnsignedShort)this[CpcaStructFaxCommErrPage.ERROR_PAGE]).Value; }
            set { ((CpcaUnsignedShort)this[CpcaStructFaxCommErrPage.ERROR_PAGE]).Value = value; }
        }

        /// <summary>
        /// Fax Communication error code. 
        /// </summary>
        public ushort ErrorCode {
            get { return ((CpcaUnsignedShort)this[CpcaStructFaxCommErrPage.ERROR_CODE]).Value; }
            set { ((CpcaUnsignedShort)this[CpcaStructFaxCommErrPage.ERROR_CODE]).Value = value; }
        }

        /// <summary>
        /// Page comes before code. This order must match m_names, which links each name to the
        /// field at the same index.
        /// </summary>
        private CpcaObject[] m_objects = new CpcaObject[]{new CpcaUnsignedShort(), new CpcaUnsignedShort()};
        /// <summary>
        /// Field list. 
        /// </summary>
        protected override IList<CpcaObject> Objects {
            get { return m_objects; }
        }

        /// <summary>
        /// Array of field names. 
        /// </summary>
        static readonly string[] m_names = new string[]{ERROR_PAGE, ERROR_CODE};
        /// <summary>
        /// Field name list. 
        /// </summary>
        protected override IList<string> Names {
            get { return m_names; }
        }
    }
}
