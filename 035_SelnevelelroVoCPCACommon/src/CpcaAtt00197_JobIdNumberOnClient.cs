namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// 197 Job ID Number On Client
    /// </summary> 
    public class CpcaAtt00197_JobIdNumberOnClient : CpcaAbsAttUnsignedLong
    {
        /// <summary>
        /// 0x00c5 is 197, the number in the class name; keep it equal to AttributeId.
        /// </summary>
        public new const ushort ID = 0x00c5;

        #region CpcaAttributeクラスのメンバ
        /// <summary>
        /// Returns the attribute ID. 
        /// </summary>
        public override ushort AttributeId {
            get { return 0x00c5; }
        }
        #endregion
    }
}
