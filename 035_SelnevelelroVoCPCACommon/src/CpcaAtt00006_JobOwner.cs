namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// 6 Job Owner
    /// </summary> 
    public class CpcaAtt00006_JobOwner : CpcaAbsAttString8CodeSet
    {
        /// <summary>
        /// 0x0006 is 6; keep this equal to AttributeId below.
        /// </summary>
        public new const ushort ID = 0x0006;

        #region CpcaAttributeクラスのメンバ
        /// <summary>
        /// Returns the attribute ID. 
        /// </summary>
        public override ushort AttributeId {
            get { return 0x0006; }
        }
        #endregion
    }
}
