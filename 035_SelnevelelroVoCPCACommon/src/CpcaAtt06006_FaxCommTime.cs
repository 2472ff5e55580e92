namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// 6006 Real Data Fax Communication Time
    /// </summary> 
    public class CpcaAtt06006_FaxCommTime : CpcaAbsAttFaxCommTime
    {
        /// <summary>
        /// 0x1776 is 6006, the number in the class name; keep it equal to AttributeId.
        /// </summary>
        public new const ushort ID = 0x1776;

        #region CpcaAttributeクラスのメンバ
        /// <summary>
        /// Returns the attribute ID. 
        /// </summary>
        public override ushort AttributeId {
            get { return 0x1776; }
        }
        #endregion
    }
}
