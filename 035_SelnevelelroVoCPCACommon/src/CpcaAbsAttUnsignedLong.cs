/*
 * Abstract base for attributes carrying one CpcaUnsignedLong. Data returns that object and Value
 * reads or writes its uint, so both views share one stored number.
 */
using Selnevel.elroVo.CPCA.Common.Attribute;
using Selnevel.elroVo.CPCA.Common.Data;
namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// UnsignedLong型属性の基底クラス
    /// </summary>
    public abstract class CpcaAbsAttUnsignedLong : CpcaAttribute
    {
        public override CpcaObject Data
        {
            get { return m_data; }
        }

        /// <summary>
        /// データを取得/設定する
        /// </summary>
        public uint Value
        {
            get { return m_data.Value; }
            set { m_data.Value = value; }
        }

        private CpcaUnsignedLong m_data = new CpcaUnsignedLong();
    }
}
