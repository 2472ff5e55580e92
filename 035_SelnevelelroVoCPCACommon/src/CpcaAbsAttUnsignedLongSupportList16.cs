using Selnevel.elroVo.CPCA.Common;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// アトリビュート:SupAttListBase, 要素1バイト型32ビット, 要素長16ビット
    /// </summary>
    public abstract class CpcaAbsAttUnsignedLongSupportList16 : CpcaAbsAttUnsignedLongSupportList
    {
        /// <summary>
        /// データ参照用
        /// </summary>
        private CpcaList16 m_data = new CpcaList16(typeof(CpcaStructUnsignedLongSupport));

        /// <summary>
        /// データへの参照
        /// </summary>
        public override CpcaObject Data { get { return this.m_data; } }
    }
}
