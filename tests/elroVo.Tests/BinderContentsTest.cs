using System;
using System.Collections.Generic;
using System.Reflection;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Contents;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>The binder's table of contents (145): the drawer that writes the laid-out contents onto the contents pages.</summary>
    public class BinderContentsTest
    {
        [Fact]
        public void ContentsWithFewerEntriesThanPagesAreDrawnWithoutFailing()
        {
            // One laid-out contents entry (left undrawn, as a null entry is) for a document with two contents pages.
            Assembly core = typeof(CDtContentsMaker).Assembly;
            Type entryType = core.GetType("Selnevel.elroVo.Binder.Contents.CDtDrawContents");
            Type listType = typeof(System.Collections.ObjectModel.ReadOnlyCollection<>).MakeGenericType(entryType);
            object entries = Activator.CreateInstance(listType, Array.CreateInstance(entryType, 1));
            MethodInfo draw = core.GetType("Selnevel.elroVo.Binder.Contents.CDtContentDrawer").GetMethod("DrawContents");

            using (var document = new CDtPDFModelAccessor("contents"))
            {
                Assert.True((bool)draw.Invoke(null, new object[] { document, new List<int> { 0, 1 }, entries }));
            }
        }
    }
}
