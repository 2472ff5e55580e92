/*
 * Binds attribute ID 0x2CFD to the unsigned short list with a 16-bit length.
 */
using System;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// その他機
    /// </summary>
    public class CpcaAtt11517_LogRecordFieldSupportedByAcquireRecords2 : CpcaAbsAttUnsignedShortList16
    {
        public new const UInt16 ID = 0x2CFD;

        /// <summary>
        /// 対象属性の属性IDを定義する
        /// </summary>
        public override UInt16 AttributeId
        {
            // Returns the same number as the ID constant; the two should stay equal.
            get { return 0x2CFD; }
        }
    }
}
