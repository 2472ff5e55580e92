using Selnevel.elroVo.CPCA.Common.Attribute;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// 20 User ID
    /// </summary> 
    public class CpcaAtt00020_UserId : CpcaAttribute
    {
        /// <summary>
        /// 0x0014 is 20, the number in the class name; keep it equal to AttributeId.
        /// </summary>
        public new const ushort ID = 0x0014;

        #region CpcaAttributeクラスのメンバ

        /// <summary>
        /// Returns the attribute ID. 
        /// </summary>
        public override ushort AttributeId {
            get { return 0x0014; }
        }
        
        /// <summary>
        /// Returns the data structure. 
        /// </summary>
        public override CpcaObject Data {
            get { return m_data; }
        }
        #endregion
        
        /// <summary>
        /// User ID. 
        /// </summary>
        public uint User {
            get { return m_data.Value; }
            set { m_data.Value = value; }
        }
        
        /// <summary>
        /// Data and User share this one instance, so a value set through User is the value encoded.
        /// Decoding also updates User.
        /// </summary>
        CpcaUnsignedLong m_data = new CpcaUnsignedLong();
    }
}
