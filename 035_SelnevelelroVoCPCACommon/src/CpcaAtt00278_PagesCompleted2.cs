namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// 278 Pages Completed 2
    /// </summary> 
    public class CpcaAtt00278_PagesCompleted2 : CpcaAbsAttUnsignedLong
    {
        /// <summary>
        /// 0x0116 is 278, the number in the class name; keep it equal to AttributeId.
        /// </summary>
        public new const ushort ID = 0x0116;

        #region CpcaAttributeクラスのメンバ
        /// <summary>
        /// Returns the attribute ID. 
        /// </summary>
        public override ushort AttributeId {
            get { return 0x0116; }
        }
        #endregion
    }
}
