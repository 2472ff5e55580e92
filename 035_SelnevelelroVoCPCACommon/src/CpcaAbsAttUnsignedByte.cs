/*
 * Abstract base for attributes carrying one CpcaUnsignedByte. Data returns that object, and Value
 * and IsTrue both read and write through it.
 */
using Selnevel.elroVo.CPCA.Common.Attribute;
using Selnevel.elroVo.CPCA.Common.Data;
namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// UnsignedByte型属性の基底クラス
    /// </summary>
    public abstract class CpcaAbsAttUnsignedByte : CpcaAttribute
    {
        public override CpcaObject Data
        {
            get { return m_data; }
        }

        /// <summary>
        /// データを取得/設定する
        /// </summary>
        public byte Value
        {
            get { return m_data.Value; }
            set { m_data.Value = value; }
        }

        /// <summary>
        /// データの有無（通信ステータスでの使用時はオン/オフ）を取得/設定する
        /// </summary>
        public bool IsTrue
        {
            // Reads and writes the flag on the same backing object as Value; how the flag relates
            // to the stored byte is defined by CpcaUnsignedByte.
            get { return m_data.IsTrue; }
            set { m_data.IsTrue = value; }
        }

        private CpcaUnsignedByte m_data = new CpcaUnsignedByte();
    }
}
