namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// 9 Job Submission Time On Client
    /// </summary> 
    public class CpcaAtt00009_JobSubmissionTimeOnClient : CpcaAbsAttDateTime
    {
        /// <summary>
        /// 0x0009 is 9, the number in the class name; keep it equal to AttributeId.
        /// </summary>
        public new const ushort ID = 0x0009;

        #region CpcaAttributeクラスのメンバ
        /// <summary>
        /// Returns the attribute ID. 
        /// </summary>
        public override ushort AttributeId {
            get { return 0x0009; }
        }
        #endregion
    }
}
