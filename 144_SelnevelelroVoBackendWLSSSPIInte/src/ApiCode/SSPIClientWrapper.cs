/*
 * Assigns numeric identifiers to SSPIClientWrapper operations by ORing the class ID with a
 * function number held in bits 8 to 15. For example, Authenticate is 0x4000 | 0x200 = 0x4200.
 */
using System;

namespace Selnevel.elroVo.Backend.WLS.SSPIInterface.ApiCode
{
    class SSPIClientWrapper
    {
        private SSPIClientWrapper() { }

        //Function ID 1~255 (8bit) Range
        public static readonly uint Constructor = ClassId.SSPIClientWrapper | 0x00000100;
        public static readonly uint Authenticate = ClassId.SSPIClientWrapper | 0x00000200;
        public static readonly uint initNTLM = ClassId.SSPIClientWrapper | 0x00000300;
        public static readonly uint createClientInitNTLMSession = ClassId.SSPIClientWrapper | 0x00000400;
        public static readonly uint createClientProcNTLM = ClassId.SSPIClientWrapper | 0x00000500;
    }
}
