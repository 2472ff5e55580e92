using System;
using System.Collections.Generic;
using System.Reflection;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Prepress;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>The binder's prepress (197): laying the document's pages out onto the printed sheets.</summary>
    public class BinderPrepressTest
    {
        [Fact]
        public void BackCoverBlankLayoutOfSheetsWithoutLaidOutPagesMovesNoPage()
        {
            // One sheet whose two pages hold no laid-out page, with the last page always printed on its own.
            var prepress = (CDtPrepress)Activator.CreateInstance(typeof(CDtPrepress), true);
            prepress.AddPage((CDtLayoutedPage)Activator.CreateInstance(typeof(CDtLayoutedPage), true));
            prepress.AddPage((CDtLayoutedPage)Activator.CreateInstance(typeof(CDtLayoutedPage), true));
            Assembly core = typeof(CDtPrepress).Assembly;
            object settings = Activator.CreateInstance(core.GetType("Selnevel.elroVo.Binder.Prepress.CDtPrepressCreatorSettings"));
            settings.GetType().GetProperty("PrintFirstPage").SetValue(settings, DtPrintFirstPage.FollowPageOrder);
            settings.GetType().GetProperty("PrintLastPage").SetValue(settings, DtPrintLastPage.AlwaysLastPage);
            MethodInfo layoutLastPage = core.GetType("Selnevel.elroVo.Binder.Prepress.CDtFirstPageLastPageLayouter")
                .GetMethod("LayoutLastPage", BindingFlags.Static | BindingFlags.NonPublic);

            var moved = (CDtPrepressPosition)layoutLastPage.Invoke(null, new object[] { null, settings, null, null, new List<CDtPrepress> { prepress }, null });

            Assert.True(moved.IsInvalid);
        }

        [Fact]
        public void PagesImposedOnATwoCellSheetWithoutLayoutOrderGoToTheirOwnCells()
        {
            // A sheet of two cells side by side whose page layout order is None.
            Assembly core = typeof(CDtLayoutedPage).Assembly;
            object properties = Activator.CreateInstance(core.GetType("Selnevel.elroVo.Binder.Prepress.CDtLayoutedPageProperties"));
            properties.GetType().GetProperty("Width").SetValue(properties, 2000);
            properties.GetType().GetProperty("Height").SetValue(properties, 1000);
            properties.GetType().GetProperty("DivisionX").SetValue(properties, 2);
            properties.GetType().GetProperty("DivisionY").SetValue(properties, 1);
            properties.GetType().GetProperty("LayoutOrder").SetValue(properties, DtPageLayoutOrder.None);
            properties.GetType().GetProperty("LayoutArea").SetValue(properties, new System.Drawing.Rectangle(0, 0, 2000, 1000));
            properties.GetType().GetProperty("ClipArea").SetValue(properties, new System.Drawing.Rectangle(0, 0, 2000, 1000));
            var page = (CDtLayoutedPage)Activator.CreateInstance(typeof(CDtLayoutedPage), BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { properties }, null);
            object imposition = Activator.CreateInstance(core.GetType("Selnevel.elroVo.Binder.Prepress.CDtLayoutImposition"));
            MethodInfo imposePage = typeof(CDtLayoutedPage).GetMethod("ImposePage", BindingFlags.Instance | BindingFlags.NonPublic);

            imposePage.Invoke(page, new object[] { new CDtTreePosition(0, 0), 1, 1u, new System.Drawing.Size(1000, 1000), imposition, 1.0 });
            imposePage.Invoke(page, new object[] { new CDtTreePosition(0, 1), 2, 2u, new System.Drawing.Size(1000, 1000), imposition, 1.0 });

            Assert.Equal(0, page.LayoutList[0].X);
            Assert.Equal(1000, page.LayoutList[1].X);
        }
    }
}
