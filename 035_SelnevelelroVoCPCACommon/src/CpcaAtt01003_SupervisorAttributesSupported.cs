using System;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// サポート属性
    /// </summary>
    /// <remarks>
    /// 機器が、どの属性をサポートするかをAttributeIDを基に通知する。
    /// </remarks>
    public class CpcaAtt01003_SupervisorAttributesSupported : CpcaAbsAttUnsignedShortSupportList16
    {
        /// <summary>
        /// AttributeIDのプロパティ
        /// </summary>
        public new const UInt16 ID = 0x03EB;

        /// <summary>
        /// AttributeIDの参照プロパティ
        /// </summary>
        public override UInt16 AttributeId
        {
            // 0x03EB is 1003, as in the class name. The ID constant above holds the same value, so
            // change both together.
            get { return 0x03EB; }
        }
    }
}
