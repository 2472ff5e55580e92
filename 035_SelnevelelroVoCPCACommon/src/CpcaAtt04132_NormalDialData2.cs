namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// 4132 Normal Dial Data 2
    /// </summary> 
    public class CpcaAtt04132_NormalDialData2 : CpcaAbsAttNormalDialDataList16
    {
        /// <summary>
        /// 0x1024 is 4132, the number in the class name; keep it equal to AttributeId.
        /// </summary>
        public new const ushort ID = 0x1024;

        #region CpcaAttributeクラスのメンバ
        /// <summary>
        /// Returns the attribute ID. 
        /// </summary>
        public override ushort AttributeId {
            get { return 0x1024; }
        }
        #endregion
    }
}
