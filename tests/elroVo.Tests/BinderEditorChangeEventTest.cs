using System.Collections.Generic;
using System.Reflection;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The binder editor's change event (196 CDtBinderChangeEventArgs), from which the document tree and work pane
    /// decide how much of the view to rebuild.
    /// </summary>
    public class BinderEditorChangeEventTest
    {
        [Fact]
        public void CompositionChangeOfChapterOnly_PageCompositionAlsoChanged_IsFalse()
        {
            // A chapter insert that comes with a page composition change is not "chapter only", so the
            // document tree (196 CDtDocumentTreeUpdateNeedsAnalyzer) rebuilds the whole document.
            var args = new CDtBinderChangeEventArgs();
            args.ChangedSettingFlags = CDtBinderChangeEventArgs.DtChangedSettingFlags.ChapterCompositon
                | CDtBinderChangeEventArgs.DtChangedSettingFlags.PageCompositon;
            args.ChapterSettingsList = new List<CDtChapterChangeSettings> { new CDtChapterChangeSettings { Kind = CDtChapterChangeSettings.DtKind.Add } };
            MethodInfo chapterOnly = typeof(CDtBinderChangeEventArgs).GetMethod("IsCompositionChangeOfChapterOnly", BindingFlags.Instance | BindingFlags.NonPublic);

            Assert.False((bool)chapterOnly.Invoke(args, new object[] { CDtChapterChangeSettings.DtKind.Add }));

            args.ChangedSettingFlags = CDtBinderChangeEventArgs.DtChangedSettingFlags.ChapterCompositon;
            Assert.True((bool)chapterOnly.Invoke(args, new object[] { CDtChapterChangeSettings.DtKind.Add }));
        }
    }
}
