/*
 * Binds attribute number 11510 to the CpcaAbsAttUnsignedLong value base.
 */
namespace Selnevel.elroVo.CPCA.Common
{
    public class CpcaAtt11510_LogRecordMaxNumber : CpcaAbsAttUnsignedLong
    {
        public const ushort ID = 11510;

        public override ushort AttributeId
        {
            get { return ID; }
        }
    }
}
