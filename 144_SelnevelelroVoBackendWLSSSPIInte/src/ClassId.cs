/*
 * Holds class identifier values that are ORed into per-function identifiers.
 */
using System;

namespace Selnevel.elroVo.Backend.WLS.SSPIInterface
{
    class ClassId
    {
        private ClassId() { }

        //Class ID 16 (14bit) Range
        public static readonly uint SSPIClientWrapper = 0x00004000; //16384
    }
}
