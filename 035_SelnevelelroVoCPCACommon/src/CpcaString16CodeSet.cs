using System.Collections.Generic;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// A structure that has character string and a code set
    /// </summary>
    public class CpcaString16CodeSet : CpcaStructStringCodeSet
    {
        /// <summary>
        /// The code set field comes first and the string second; the base class relies on this
        /// order.
        /// </summary>
        protected override IList<CpcaObject> Objects {
            get { return m_objects; }
        }
        
        private CpcaObject[] m_objects = new CpcaObject[] { new CpcaUnsignedShort(), new CpcaString16() };
    }
}
