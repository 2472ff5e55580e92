/*
 * Binds attribute number 11502 to the CpcaAbsAttUnsignedByte value base.
 */
namespace Selnevel.elroVo.CPCA.Common
{
    public class CpcaAtt11502_LogType : CpcaAbsAttUnsignedByte
    {
        public const ushort ID = 11502;

        public override ushort AttributeId
        {
            get { return ID; }
        }
    }
}
