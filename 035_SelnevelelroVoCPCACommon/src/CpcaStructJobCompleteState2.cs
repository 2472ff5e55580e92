/*
 * Renames the byte and short members of CpcaStructUbyteUshort as State and DetailedReason, and
 * both properties pass reads and writes straight through.
 */
using System;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// ジョブ完了状態（詳細添え字付き１６ビット）
    /// </summary>
    public class CpcaStructJobCompleteState2 : CpcaStructUbyteUshort
    {
        public Byte State { get { return UByte; } set { UByte = value; } }
        public UInt16 DetailedReason { get { return UShort; } set { UShort = value; } }
    }
}
