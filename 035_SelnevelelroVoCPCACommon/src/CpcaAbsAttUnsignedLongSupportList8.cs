using Selnevel.elroVo.CPCA.Common;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// アトリビュート:SupAttListBase, 要素1バイト型32ビット, 要素長8ビット
    /// </summary>
    public abstract class CpcaAbsAttUnsignedLongSupportList8 : CpcaAbsAttUnsignedLongSupportList
    {
        /// <summary>
        /// データ参照用
        /// </summary>
        private CpcaList8 m_data = new CpcaList8(typeof(CpcaStructUnsignedLongSupport));

        /// <summary>
        /// データへの参照
        /// </summary>
        public override CpcaObject Data { get { return this.m_data; } }
    }
}
