/*
 * Binds attribute number 11512 to the CpcaAbsAttUnsignedLong value base.
 */
namespace Selnevel.elroVo.CPCA.Common
{
    public class CpcaAtt11512_LogRecordWritePointer : CpcaAbsAttUnsignedLong
    {
        public const ushort ID = 11512;

        public override ushort AttributeId
        {
            get { return ID; }
        }
    }
}
