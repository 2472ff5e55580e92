/*
 * Abstract base for attributes whose payload is one signed byte. It owns a single CpcaByte and
 * returns that same object as Data. Value reads and writes the object's sbyte.
 */
using Selnevel.elroVo.CPCA.Common.Attribute;
using Selnevel.elroVo.CPCA.Common.Data;
namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// Byte型属性の基底クラス
    /// </summary>
    public abstract class CpcaAbsAttByte : CpcaAttribute
    {
        public override CpcaObject Data
        {
            get { return m_data; }
        }

        /// <summary>
        /// データを取得/設定する
        /// </summary>
        public sbyte Value
        {
            get { return m_data.Value; }
            set { m_data.Value = value; }
        }

        private CpcaByte m_data = new CpcaByte();
    }
}
