using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// A base class for attributes with character string and a code set (8bit)
    /// </summary>
    public abstract class CpcaAbsAttString8CodeSet : CpcaAbsAttStringCodeSet
    {
        /// <summary>
        /// Create a data configuration instance.
        /// </summary>
        protected override CpcaStructStringCodeSet StringCodeSet {
            get { return m_data; }
        }
        
        /// <summary>
        /// Created once per attribute. StringCodeSet hands back this field every time, so set
        /// values persist.
        /// </summary>
        CpcaString8CodeSet m_data = new CpcaString8CodeSet();
    }
}
