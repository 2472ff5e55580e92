namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// 283 Job State 2
    /// </summary> 
    public class CpcaAtt00283_JobState2 : CpcaAbsAttJobState2
    {
        /// <summary>
        /// 0x011b is 283, the number in the class name; keep it equal to AttributeId.
        /// </summary>
        public new const ushort ID = 0x011b;

        #region CpcaAttributeクラスのメンバ
        /// <summary>
        /// Returns the attribute ID. 
        /// </summary>
        public override ushort AttributeId {
            get { return 0x011b; }
        }
        #endregion
    }
}
