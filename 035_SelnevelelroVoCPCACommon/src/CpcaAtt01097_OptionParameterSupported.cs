/*
 * Binds attribute ID 0x0449 to the byte-ID support list with a 16-bit length.
 */
using System;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// その他機
    /// </summary>
    public class CpcaAtt01097_OptionParameterSupported : CpcaAbsAttUnsignedByteSupportList16
    {
        public new const UInt16 ID = 0x00000449;

        /// <summary>
        /// 対象属性の属性IDを定義する
        /// </summary>
        public override UInt16 AttributeId
        {
            // Returns the same number as the ID constant; the two should stay equal.
            get { return 0x00000449; }
        }
    }
}
