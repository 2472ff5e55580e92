using System;
using System.Collections.Generic;
using System.Reflection;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Binder.Editor;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The binder editor's change event (196 CDtBinderChangeEventArgs), from which the document tree and work pane
    /// decide how much of the view to rebuild, and the print setting choices the editor shows.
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

        [Fact]
        public void ChapterPageLayoutChoiceOfAChapterInOneSidedPosterPrintingHasItsOrientationAdjusted()
        {
            // The chapter's page layout choices (196 CDtAlternativeResourceConvertor) take the orientation that
            // one-sided poster printing gives them, so their names and icons are looked up for that orientation.
            Assembly core = typeof(CDtBinderChangeEventArgs).Assembly;
            Type convertor = core.GetType("Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent.Facade.Utility.CDtAlternativeResourceConvertor");
            object settings = Activator.CreateInstance(convertor.GetNestedType("CDtOptimizeSettingsArgs", BindingFlags.NonPublic));
            settings.GetType().GetProperty("Target").SetValue(settings, DtItemType.Chapter);
            settings.GetType().GetProperty("PrintMode").SetValue(settings, DtPrintMode.ApplicationMode);
            settings.GetType().GetProperty("PrintStyle").SetValue(settings, DtPrintStyle.OneSide);
            object condition = Activator.CreateInstance(core.GetType("Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent.Facade.Utility.CDtAlternativeResourceConvertCondition"));
            condition.GetType().GetProperty("PaperOrient").SetValue(condition, DtPaperOrient.Auto);
            var arguments = new object[] { DtAlternativeKind.ChapterPageLayout, (int)DtPageLayout.OneUp, settings, condition };

            convertor.GetMethod("optimizePrintSettings", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, arguments);

            Assert.Equal(DtPaperOrient.Portrait, condition.GetType().GetProperty("PaperOrient").GetValue(arguments[3]));
        }
    }
}
