using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Common.PrintSettings;
using Xunit;

namespace elroVo.Tests
{
    /// <summary>Rules of the print settings utility that the conflict rounding (105) rests on.</summary>
    public class PrintSettingsUtilityTest
    {
        [Fact]
        public void ReversedRowColumnOrderIsRoundedOnlyForOneSidedOrBookletPrinting()
        {
            // A reversed "from upper left to the right" order becomes the plain one for a booklet.
            Assert.Equal(DtPageLayoutOrder.AcrossFromUpperLeft, CDtPrintSettingsUtility.OptimizePageLayoutOrder(DtPaperOrient.Landscape, DtPrintStyle.Booklet, DtPageLayout.RowColumn, DtPageLayoutOrder.AcrossFromUpperRight));
            // Two-sided printing keeps the reversed order (null: the caller leaves it as it is).
            Assert.Null(CDtPrintSettingsUtility.OptimizePageLayoutOrder(DtPaperOrient.Landscape, DtPrintStyle.BothSides, DtPageLayout.RowColumn, DtPageLayoutOrder.AcrossFromUpperRight));
        }
    }
}
