/*
 * Abstract base for attributes carrying one CpcaLong. Data hands out that object and Value reads
 * or writes its int, so both views share the same stored number.
 */
using Selnevel.elroVo.CPCA.Common.Attribute;
using Selnevel.elroVo.CPCA.Common.Data;
namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// Long型属性の基底クラス
    /// </summary>
    public abstract class CpcaAbsAttLong : CpcaAttribute
    {
        public override CpcaObject Data
        {
            get { return m_data; }
        }

        /// <summary>
        /// データを取得/設定する
        /// </summary>
        public int Value
        {
            get { return m_data.Value; }
            set { m_data.Value = value; }
        }

        private CpcaLong m_data = new CpcaLong();
    }
}
