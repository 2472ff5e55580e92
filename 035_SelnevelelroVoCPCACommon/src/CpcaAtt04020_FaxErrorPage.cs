namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// 4020 Fax Error Page
    /// </summary> 
    public class CpcaAtt04020_FaxErrorPage : CpcaAbsAttFaxCommErrPageList8
    {
        /// <summary>
        /// 0x0fb4 is 4020, the number in the class name; keep it equal to AttributeId.
        /// </summary>
        public new const ushort ID = 0x0fb4;

        #region CpcaAttributeクラスのメンバ
        /// <summary>
        /// Returns the attribute ID. 
        /// </summary>
        public override ushort AttributeId {
            get { return 0x0fb4; }
        }
        #endregion
    }
}
