/*
 * Abstract base for attributes carrying one CpcaUnsignedShort. Data returns that object and Value
 * reads or writes its ushort, from 0 to 65535, on the same instance.
 */
using Selnevel.elroVo.CPCA.Common.Attribute;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// UnsignedShort型属性の基底クラス
    /// </summary>
    public abstract class CpcaAbsAttUnsignedShort : CpcaAttribute
    {
        public override CpcaObject Data
        {
            get { return m_data; }
        }

        /// <summary>
        /// データを取得/設定する
        /// </summary>
        public ushort Value
        {
            get { return m_data.Value; }
            set { m_data.Value = value; }
        }

        private CpcaUnsignedShort m_data = new CpcaUnsignedShort();
    }
}
