using System;
using System.Runtime.InteropServices;
using Selnevel.elroVo.Backend.WLS.SSPIInterface;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>The security handle 144's SSPIServer hands to the native helper library.</summary>
    public class SspiInterfaceTest
    {
        [Fact]
        public void TheSecurityHandleHoldsTwoPointersOneAfterTheOther()
        {
            // The native handle is two pointer-sized values, which ServerGetSecurityHandle fills in whole.
            Assert.Equal(IntPtr.Size, Marshal.OffsetOf(typeof(SEC_HANDLE), "dwUpper").ToInt32());
            Assert.Equal(2 * IntPtr.Size, Marshal.SizeOf(typeof(SEC_HANDLE)));
        }
    }
}
