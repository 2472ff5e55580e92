/*
 * Abstract base for attributes carrying one CpcaShort. Data returns the object and Value reads or
 * writes its short, so both views share one stored value.
 */
using Selnevel.elroVo.CPCA.Common.Attribute;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// Short型属性の基底クラス
    /// </summary>
    public abstract class CpcaAbsAttShort : CpcaAttribute
    {
        public override CpcaObject Data
        {
            get { return m_data; }
        }

        /// <summary>
        /// データを取得/設定する
        /// </summary>
        public short Value
        {
            get { return m_data.Value; }
            set { m_data.Value = value; }
        }

        private CpcaShort m_data = new CpcaShort();
    }
}
