namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// 319 Job Owner Domain
    /// </summary> 
    public class CpcaAtt00319_JobOwnerDomain : CpcaAbsAttString8CodeSet
    {
        /// <summary>
        /// 0x013f is 319, the number in the class name; keep it equal to AttributeId below.
        /// </summary>
        public new const ushort ID = 0x013f;

        #region CpcaAttributeクラスのメンバ
        /// <summary>
        /// Returns the attribute ID. 
        /// </summary>
        public override ushort AttributeId {
            get { return 0x013f; }
        }
        #endregion
    }
}
