namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// 4003 Normal Dial Data
    /// </summary> 
    public class CpcaAtt04003_NormalDialData : CpcaAbsAttNormalDialDataList8
    {
        /// <summary>
        /// 0x0fa3 is 4003, the number in the class name; keep it equal to AttributeId.
        /// </summary>
        public new const ushort ID = 0x0fa3;

        #region CpcaAttributeクラスのメンバ
        /// <summary>
        /// Returns the attribute ID. 
        /// </summary>
        public override ushort AttributeId {
            get { return 0x0fa3; }
        }
        #endregion
    }
}
