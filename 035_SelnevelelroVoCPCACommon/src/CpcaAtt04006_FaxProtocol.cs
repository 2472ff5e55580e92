namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// 4006 Fax Protocol
    /// </summary> 
    public class CpcaAtt04006_FaxProtocol : CpcaAbsAttUnsignedByte
    {
        /// <summary>
        /// 0x0fa6 is 4006, the number in the class name; keep it equal to AttributeId.
        /// </summary>
        public new const ushort ID = 0x0fa6;

        #region CpcaAttributeクラスのメンバ
        /// <summary>
        /// Returns the attribute ID. 
        /// </summary>
        public override ushort AttributeId {
            get { return 0x0fa6; }
        }
        #endregion
    }
}
