using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// A base class for attributes with character string and a code set (16bit)
    /// </summary>
    public abstract class CpcaAbsAttString16CodeSet : CpcaAbsAttStringCodeSet
    {
        protected override CpcaStructStringCodeSet StringCodeSet {
            get { return m_data; }
        }
        
        /// <summary>
        /// Same as the 8-bit base, but it holds the 16-bit structure instead.
        /// </summary>
        CpcaString16CodeSet m_data = new CpcaString16CodeSet();
    }
}
