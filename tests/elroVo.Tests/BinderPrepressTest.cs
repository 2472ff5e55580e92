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
    }
}
