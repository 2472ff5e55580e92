namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// 2024 Pages Completed
    /// </summary> 
    public class CpcaAtt02024_PagesCompleted : CpcaAbsAttUnsignedShort
    {
        /// <summary>
        /// 0x07e8 is 2024, the number in the class name; keep it equal to AttributeId.
        /// </summary>
        public new const ushort ID = 0x07e8;

        #region CpcaAttributeクラスのメンバ
        /// <summary>
        /// Returns the attribute ID. 
        /// </summary>
        public override ushort AttributeId {
            get { return 0x07e8; }
        }
        #endregion
    }
}
