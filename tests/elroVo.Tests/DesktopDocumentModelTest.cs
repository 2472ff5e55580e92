using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using Selnevel.elroVo.Binder.Conflict;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Extra.Element;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.iW.Common.Library.Data;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The document model's entry (187 CDtDesktopDocumentModel) over the binder library handler (100). Opening a PDF
    /// itself cannot run under Mono: the PDF model (006) always starts its engine in the worker-thread mode, whose
    /// thread ends through the WPF dispatcher, which Mono does not have.
    /// </summary>
    public class DesktopDocumentModelTest
    {
        [Fact]
        public void OpeningAMissingFileFailsAndLeavesTheModelClosed()
        {
            string missing = Path.Combine(Path.GetTempPath(), "DesktopDocumentModelTest_" + Guid.NewGuid().ToString("N") + ".pdf");
            using (CDtDesktopDocumentModel model = new CDtDesktopDocumentModel())
            {
                Assert.Throws<FileNotFoundException>(() => model.Open(missing, null));
                Assert.False(model.IsOpen);
            }
        }

        [Fact]
        public void ChapterHistoryAppendThatFailsRethrowsItsOwnErrorOnceTheHistoryIsRestored()
        {
            // The append of a missing list fails at once; putting the chapter's history back works.
            Type historyType = typeof(CDtDesktopDocumentModel).Assembly.GetType(
                "Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Handler.CDtPrintSettingsHandler+CDtChangeHistory");
            object history = Activator.CreateInstance(historyType);
            MethodInfo add = historyType.GetMethod("AddChapterHistory", new[] { typeof(int), typeof(IList<CDtBeforeAfterAttributeValue>) });

            var e = Assert.Throws<TargetInvocationException>(() => add.Invoke(history, new object[] { 0, null }));

            Assert.IsType<NullReferenceException>(e.InnerException);
        }

        [Fact]
        public void CustomTabImportWhoseSaveFailsRethrowsTheSaveErrorOnceTheReloadWorked()
        {
            // An empty export file is imported while a folder holds the custom tab file's name: the save
            // fails, and the reload (no file there) works.
            Type utility = typeof(CDtDesktopDocumentModel).Assembly.GetType(
                "Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Utility.CDtCustomTabUtility");
            string exported = Path.Combine(Path.GetTempPath(), "DesktopDocumentModelTest_" + Guid.NewGuid().ToString("N") + ".xml");
            string settings = Path.Combine(CIwAppEnvironment.GetLocalAppDataPath("BinderLib", LocaleType.Neutral), "CustomTabSettings.xml");
            utility.GetMethod("ExportCustomTabDataFile").Invoke(null, new object[] { exported, new List<Guid>() });
            Directory.CreateDirectory(settings);
            try
            {
                var e = Assert.Throws<TargetInvocationException>(() => utility.GetMethod("ImportCustomTabDataFile").Invoke(null, new object[] { exported }));

                // The file system's own error, not the restore-impossible one.
                Assert.IsAssignableFrom<SystemException>(e.InnerException);
            }
            finally
            {
                Directory.Delete(settings);
                File.Delete(exported);
            }
        }

        [Fact]
        public void HeaderFooterFavouritesImportWhoseSaveFailsRethrowsTheSaveErrorOnceTheReloadWorked()
        {
            // The same as the custom tabs, for the header and footer favourites.
            string exported = Path.Combine(Path.GetTempPath(), "DesktopDocumentModelTest_" + Guid.NewGuid().ToString("N"));
            string settings = Path.Combine(CIwAppEnvironment.GetLocalAppDataPath("BinderLib", LocaleType.Neutral), "HeaderFooterCustomSettings.xml");
            Directory.CreateDirectory(exported);
            CDtExtraHeaderFooterDataAccessObject.ExportHeaderFooterCutomSettings(exported, new List<Guid>());
            Directory.CreateDirectory(settings);
            try
            {
                var e = Assert.ThrowsAny<Exception>(() => CDtExtraHeaderFooterDataAccessObject.ImportHeaderFooterCustomSettings(exported));

                Assert.IsAssignableFrom<SystemException>(e);
            }
            finally
            {
                Directory.Delete(settings);
                Directory.Delete(exported, true);
            }
        }

        [Fact]
        public void AFirstChapterInsertWhosePageFailsTakesItsNewChapterBackOut()
        {
            // One chapter of one page; two pages go in as a new first chapter, and the second page's insert is refused.
            CDtDocumentCompositionEditor document = new CDtDocumentCompositionEditor();
            document.InsertNewChapter(0, "Chapter 1");
            document.InsertNewPage(new CDtCompositionPlace(0, 0));
            bool refused = false;
            document.CanEdit += e => { if (!refused && document.GetTotalPageCount() == 2) { refused = true; e.CanExecute = false; } };
            string file = Path.GetTempFileName();
            try
            {
                Type editorType = typeof(CDtDesktopDocumentModel).Assembly.GetType(
                    "Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit.CDtInsertClonePagesEditor");
                object editor = Activator.CreateInstance(editorType, BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] {
                    new CDtCompositionPlace(-1, 0), file, new List<CDtPageComposition> { new CDtPageComposition(), new CDtPageComposition() },
                    false, document, FormatterServices.GetUninitializedObject(typeof(CDtPdfPageEditIF)) }, null);

                var e = Assert.Throws<TargetInvocationException>(() => editorType.GetMethod("EditDocument", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, null));
                Assert.IsType<InvalidOperationException>(e.InnerException);
                editorType.GetMethod("RestoreException").Invoke(editor, null);

                Assert.Equal(1, document.GetChapterCount());
                Assert.Equal(1, document.GetTotalPageCount());
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void RedoingAMoveOfTwoChaptersReportsEachPageMoveOnce()
        {
            // Chapters of two pages and one page are moved behind two empty chapters: three page moves.
            CDtDocumentCompositionEditor document = new CDtDocumentCompositionEditor();
            for (int chapter = 0; chapter < 4; chapter++)
            {
                document.InsertNewChapter(chapter, "Chapter " + chapter);
            }
            document.InsertNewPage(new CDtCompositionPlace(0, 0));
            document.InsertNewPage(new CDtCompositionPlace(0, 1));
            document.InsertNewPage(new CDtCompositionPlace(1, 0));
            Type commandType = typeof(CDtDesktopDocumentModel).Assembly.GetType(
                "Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit.UndoRedo.CDtMoveChaptersUndoRedoCommand");
            object command = Activator.CreateInstance(commandType, new object[] {
                new List<int> { 0, 1 }, new List<int> { 2, 3 }, FormatterServices.GetUninitializedObject(typeof(CDtPdfPageEditIF)), document });

            CDtChangeEventArgs changes = (CDtChangeEventArgs)commandType.GetMethod("Redo").Invoke(command, null);

            Assert.Equal(3, changes.PageSettingsList.Count);
        }
    }
}
