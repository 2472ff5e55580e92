using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.PrintTemplate;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The display keys of a print template's settings, looked up through CDtAlternativeResourceManager.
    /// </summary>
    public class BinderPrintTemplateResourceTest
    {
        [Fact]
        public void PageLayoutKey_UserAndPresetTemplate_GiveOrderKeyOrPresetKey()
        {
            var manager = new CDtAlternativeResourceManager();

            Assert.Equal("TEMPLATE_SETTINGS_PAGE_LAYOUT_TWOUP_ORDER_LEFT_TO_RIGHT",
                manager.GetResourceKey(DtPageLayout.TwoUp, DtPaperOrient.Landscape, DtPageLayoutOrder.LeftToRight, false));
            Assert.Equal("TEMPLATE_SETTINGS_PRESAET_PAGE_LAYOUT_TWOUP",
                manager.GetResourceKey(DtPageLayout.TwoUp, DtPaperOrient.Landscape, DtPageLayoutOrder.LeftToRight, true));
        }

        [Fact]
        public void PageLayoutKey_SixUpRowsNeedAnOrientation_AutoFindsNone()
        {
            var manager = new CDtAlternativeResourceManager();

            Assert.Equal(string.Empty,
                manager.GetResourceKey(DtPageLayout.SixUp, DtPaperOrient.Auto, DtPageLayoutOrder.DownFromUpperLeft, false));
            Assert.Equal("TEMPLATE_SETTINGS_PAGE_LAYOUT_SIXUP_ORDER_DOWNFROMUPPERLEFT",
                manager.GetResourceKey(DtPageLayout.SixUp, DtPaperOrient.Portrait, DtPageLayoutOrder.DownFromUpperLeft, false));
        }
    }
}
