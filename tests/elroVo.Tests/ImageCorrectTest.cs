using Selnevel.elroVo.DocumentModel.ImageEdit;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The correction request of one page that the image correction hands to the processor (the
    /// processor itself reads the page through WPF imaging and the SWAT engine, neither of which runs here).
    /// </summary>
    public class ImageCorrectTest
    {
        [Fact]
        public void OrientationIsDetectedFirstOnlyWhenTheCallerTurnsTheAutomaticRotationOff()
        {
            var data = new CDtCorrectInformationData { TargetCorrect = DtCorrectMethod.Orientation | DtCorrectMethod.Despeckle };
            Assert.False(data.NeedRotateDetection());

            data.IsAutoRotateDetection = false;
            Assert.True(data.NeedRotateDetection());

            // A colour page drops only the black-and-white correction.
            data.RemoveBlackWhiteImageCorrect();
            Assert.Equal(DtCorrectMethod.Orientation, data.TargetCorrect);
            Assert.False(data.HasBlackWhiteImageCorrect());
        }
    }
}
