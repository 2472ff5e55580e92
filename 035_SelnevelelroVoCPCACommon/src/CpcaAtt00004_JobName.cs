namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// 4 Job Name
    /// </summary> 
    public class CpcaAtt00004_JobName : CpcaAbsAttString8CodeSet
    {
        /// <summary>
        /// 0x0004 is 4; keep this equal to AttributeId below.
        /// </summary>
        public new const ushort ID = 0x0004;

        #region CpcaAttributeクラスのメンバ
        /// <summary>
        /// Returns the attribute ID. 
        /// </summary>
        public override ushort AttributeId {
            get { return 0x0004; }
        }
        #endregion
    }
}
