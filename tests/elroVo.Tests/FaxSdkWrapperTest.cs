using Selnevel.iW.Wrapper.FAXSDK.Managed;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The fax SDK wrapper (163) that cuts the cover page and recipient texts to the SDK's ANSI byte limits
    /// before a fax is sent.
    /// </summary>
    public class FaxSdkWrapperTest
    {
        private class CDtCutter : CIwCommon
        {
            public static string Cut(string i_value, int i_maxSize)
            {
                return byteCutString(i_value, i_maxSize);
            }
        }

        [Fact]
        public void ATextOverTheByteLimitKeepsTheCharactersThatFitInIt()
        {
            // 5 is the limit of the transmitter prefix number (MAX_BYTE_PREFIXNUMBER).
            Assert.Equal("ABCDE", CDtCutter.Cut("ABCDEFGH", 5));
        }
    }
}
