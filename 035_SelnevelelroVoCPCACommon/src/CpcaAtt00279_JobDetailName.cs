namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// 279 JobDetailName
    /// </summary> 
    public class CpcaAtt00279_JobDetailName : CpcaAbsAttString8CodeSet
    {
        /// <summary>
        /// 0x0117 is 279, the number in the class name; keep it equal to AttributeId.
        /// </summary>
        public new const ushort ID = 0x0117;

        #region CpcaAttributeクラスのメンバ
        /// <summary>
        /// Returns the attribute ID. 
        /// </summary>
        public override ushort AttributeId {
            get { return 0x0117; }
        }
        #endregion
    }
}
