using Selnevel.elroVo.CPCA.Common;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// アトリビュート:SupAttListBase, 要素1バイト型8ビット, 要素長16ビット
    /// </summary>
    public abstract class CpcaAbsAttUnsignedByteSupportList16 : CpcaAbsAttUnsignedByteSupportList
    {
        /// <summary>
        /// データ参照用
        /// </summary>
        private CpcaList16 m_data = new CpcaList16(typeof(CpcaStructUnsignedByteSupport));

        /// <summary>
        /// データへの参照
        /// </summary>
        public override CpcaObject Data { get { return this.m_data; } }
    }
}
