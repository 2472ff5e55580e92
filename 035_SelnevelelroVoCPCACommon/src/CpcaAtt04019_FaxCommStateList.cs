namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// 4019 Fax Communication State List
    /// </summary> 
    public class CpcaAtt04019_FaxCommStateList : CpcaAbsAttFaxCommCompletedList16
    {
        /// <summary>
        /// 0x0fb3 is 4019, the number in the class name; keep it equal to AttributeId.
        /// </summary>
        public new const ushort ID = 0x0fb3;

        #region CpcaAttributeクラスのメンバ
        /// <summary>
        /// Returns the attribute ID. 
        /// </summary>
        public override ushort AttributeId {
            get { return 0x0fb3; }
        }
        #endregion
    }
}
