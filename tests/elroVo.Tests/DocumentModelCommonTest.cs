/*
 * Exercises the document model's common part through small test doubles and direct construction:
 * undo/redo history, the composition editor, change notices cached or copied and merged, mapping
 * of output errors, PDF password permissions, compression presets and printer lists. Each test
 * builds its objects and checks one rule. The printer tests change static lists in
 * CDtDeviceUtility and copy a settings file, which they delete again.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;
using Xunit;

namespace elroVo.Tests
{
    /// <summary>Jobs and rules of the document model common part (112): edit history, change notification, PDF export permissions.</summary>
    public class DocumentModelCommonTest
    {
        /// <summary>An edit command that records which page it touched.</summary>
        private sealed class PageEdit : IDtEditUndoRedoCommand
        {
            private readonly int m_page;
            public PageEdit(int i_page) { m_page = i_page; }
            /// <summary>
            /// Undo reports the page as deleted and Redo as added, both at the index given at
            /// construction, so a test can tell which command ran from that index.
            /// </summary>
            public CDtChangeEventArgs Undo() { return changed(m_page, CDtPageChangeSettings.DtKind.Delete); }
            public CDtChangeEventArgs Redo() { return changed(m_page, CDtPageChangeSettings.DtKind.Add); }
            private static CDtChangeEventArgs changed(int i_page, CDtPageChangeSettings.DtKind i_kind)
            {
                return new CDtChangeEventArgs { PageSettingsList = new List<CDtPageChangeSettings> { new CDtPageChangeSettings { Kind = i_kind, NewPageIndex = i_page } } };
            }
        }

        /// <summary>
        /// Counts DeleteAllBuffer calls so a test sees whether the manager passed its clear on to a
        /// registered child.
        /// </summary>
        private sealed class ChildHistory : IDtEditUndoRedoManagerChild
        {
            public int Cleared;
            public void DeleteAllBuffer() { Cleared++; }
        }

        [Fact]
        public void UndoAndRedoWalkTheEditHistoryAndANewEditDropsTheRedoSide()
        {
            using (CDtEditUndoRedoManager manager = new CDtEditUndoRedoManager())
            {
                ChildHistory imageHistory = new ChildHistory();
                manager.AddChild(imageHistory);
                manager.AddUndoCommand(new PageEdit(1));
                manager.AddUndoCommand(new PageEdit(2));

                // Undo takes the most recent command, page 2, and Redo replays that same command.
                Assert.Equal(2, manager.Undo().PageSettingsList[0].NewPageIndex);
                Assert.True(manager.CanRedo());
                Assert.Equal(2, manager.Redo().PageSettingsList[0].NewPageIndex);

                // After page 2 is undone, a new edit for page 3 discards the redo entry, leaving
                // two commands: pages 1 and 3.
                manager.Undo();
                manager.AddUndoCommand(new PageEdit(3));
                Assert.False(manager.CanRedo());
                Assert.Equal(2, manager.BufferCount);
                Assert.Equal(3, manager.Undo().PageSettingsList[0].NewPageIndex);

                // Clearing the manager clears each child once; with nothing left, Undo throws
                // InvalidOperationException.
                manager.DeleteAllBuffer();
                Assert.False(manager.CanUndo());
                Assert.Equal(1, imageHistory.Cleared);
                Assert.Throws<System.InvalidOperationException>(() => manager.Undo());
            }
        }

        [Fact]
        public void AClearedDocumentNoLongerFindsItsFormerPages()
        {
            CDtDocumentCompositionEditor editor = new CDtDocumentCompositionEditor();
            editor.InsertNewChapter(0, "Chapter 1");
            editor.InsertNewPage(new CDtCompositionPlace(0, 0));
            editor.InsertNewPage(new CDtCompositionPlace(0, 1));
            // Place (0, 1) is the chapter's second page, index 1.
            Assert.Equal(1, editor.GetPageIndex(new CDtCompositionPlace(0, 1)));

            // After reinitialising the place is unknown, so GetPageIndex returns -1, and asking
            // for page index 0 throws because no page exists.
            editor.InitializeDocumentComposition();

            Assert.Equal(-1, editor.GetPageIndex(new CDtCompositionPlace(0, 1)));
            Assert.Throws<System.ArgumentOutOfRangeException>(() => editor.GetPositionFromPageIndex(0));
        }

        [Fact]
        public void ChangesMadeWhileCachingAreSentOnceMerged()
        {
            CDtChangeEventArgsController controller = new CDtChangeEventArgsController();
            List<CDtChangeEventArgs> sent = new List<CDtChangeEventArgs>();
            // Notifly is the controller's sink; here it collects each notice sent.
            controller.Notifly = sent.Add;

            controller.BeginCache();
            // While caching, TryNotify returns false and sends nothing; EndCache sends one merged
            // notice with the page change, the import mode and the printer flag.
            Assert.False(controller.TryNotify(new PageEdit(1).Redo()));
            Assert.False(controller.TryNotify(new CDtChangeEventArgs { ImportMode = DtImportMode.INSERT, IsChangedPrinter = true }));
            Assert.Empty(sent);
            controller.EndCache();

            CDtChangeEventArgs merged = Assert.Single(sent);
            Assert.Single(merged.PageSettingsList);
            Assert.Equal(DtImportMode.INSERT, merged.ImportMode);
            Assert.True(merged.IsChangedPrinter);
        }

        [Fact]
        public void ACopiedChangeNoticeKeepsItsPrintSettingChangesToItself()
        {
            // 196 CDtBinderStatusViewModelBase keeps a copy of each notice until it is handled.
            CDtChangeIwbEventArgs notice = new CDtChangeIwbEventArgs();
            notice.DocumentPrintSettings.ChangedAttributeList.Add(Selnevel.elroVo.Binder.Common.DtAttribute.PaperSize, CDtChangeIwbEventArgs.CDtPrintSettings.DtKind.Update);
            // The copy gets its own attribute list, so merging into the copy leaves the original
            // with one entry and the copy with two.
            CDtChangeIwbEventArgs copy = new CDtChangeIwbEventArgs(notice);

            CDtChangeIwbEventArgs later = new CDtChangeIwbEventArgs();
            later.DocumentPrintSettings.ChangedAttributeList.Add(Selnevel.elroVo.Binder.Common.DtAttribute.HeaderFooterCustomSettings, CDtChangeIwbEventArgs.CDtPrintSettings.DtKind.Add);
            copy.Merge(later);

            Assert.Single(notice.DocumentPrintSettings.ChangedAttributeList);
            Assert.Equal(2, copy.DocumentPrintSettings.ChangedAttributeList.Count);
        }

        [Fact]
        public void AnOutputFailureIsReportedAsOutOfMemoryOnlyForMemoryCauses()
        {
            // A Win32Exception with code 14 inside CIwException yields OutOfMemory and keeps
            // return code 5; code 5 yields IwExceptionError, and the PDF engine's
            // not-enough-memory error also counts as out of memory.
            CIwException win32OutOfMemory = new CIwException("export", new Win32Exception(14), "PCM", 5);
            CDtOutputEventArgs result = new CDtOutputEventArgs("MBL", win32OutOfMemory);
            Assert.Equal(DtOutputResultCode.OutOfMemory, result.Result);
            Assert.Equal(5, result.ReturnCode);

            Assert.True(CDtPdflUtilityBase.IsOutOfMemoryException(new CIwAPIException(IwErrorCode.DalviniaErrorNotEnoughMemoryToLoadPage)));
            Assert.Equal(DtOutputResultCode.IwExceptionError, new CDtOutputEventArgs("MBL", new CIwException("export", new Win32Exception(5), "PCM", 5)).Result);
        }

        [Fact]
        public void PdfPermissionsFollowTheEncryptionLevelAndCountOnlyWithAnOwnerPassword()
        {
            CDtPdfPasswordSettings settings = new CDtPdfPasswordSettings();
            // At 40 bits, without an owner password, the setting is Level40Permission.
            settings.EncryptionLevel = DtPdfEncryptionLevel.Pdf40Bit;
            settings.PrintPermission = DtPdfPrintPermission.NotAllowed;
            Assert.Equal(DtPdfPermissionSetting.Level40Permission, settings.PermissionSetting);

            // At 128 bits with an owner password, the edit and copy choices and the NotAllowed
            // print from above combine into Level128DenyPrint | Level128Edit.
            settings.EncryptionLevel = DtPdfEncryptionLevel.Pdf128Bit;
            settings.OwnerPassword = "owner";
            settings.EditPermission = DtPdfEditPermission.CommentFormFillFormSign;
            settings.ContentsCopyPermission = DtPdfContentsCopyPermission.Approve;
            Assert.Equal(DtPdfPermissionSetting.Level128DenyPrint | DtPdfPermissionSetting.Level128Edit, settings.PermissionSetting);
        }

        [Fact]
        public void TheInstalledCompressionPresetsGiveTheEngineJpegPageImages()
        {
            // File size is the PDF settings' default compression (021 CDtPdfSettingsData); 062 stores page images at the
            // color setting's quality.
            CIwImageCompressionSettings fileSize = CDtOutputSettingsUtility.ConvertCompressionSettings(CDtPdfCompressionSettings.FavorFileSize);
            CIwImageCompressionSettings imageQuality = CDtOutputSettingsUtility.ConvertCompressionSettings(CDtPdfCompressionSettings.FavorImageQuality);
            // FavorFileSize compresses colour images with the DCT filter, gives gray images a
            // lower quality than FavorImageQuality, and saves with SaveFull.
            Assert.Equal(IwFilterType.FilterDct, fileSize.ImageCompressionStateColor.FilterType);
            Assert.True(fileSize.ImageCompressionStateGray.ImageQuality < imageQuality.ImageCompressionStateGray.ImageQuality);
            Assert.True(CDtPdfCompressionSettings.FavorFileSize.SaveSettings.HasFlag(IwSaveFlags.SaveFull));
        }

        [Fact]
        public void TheInstalledPrinterInfoKeepsEachPrinterInTheList()
        {
            // The reader joins its folder and the file name with '\' (a Windows path), a name of its own under Mono.
            string folder = CIwAppEnvironment.GetCommonAppDataPath("DocumentModel", LocaleType.Neutral);
            // The reader's path appends "\\PrinterInfo.xml" to the folder; where '/' separates
            // paths that is one file name, so the real file is copied under it and deleted
            // afterwards.
            string readerPath = folder + "\\PrinterInfo.xml";
            File.Copy(Path.Combine(folder, "PrinterInfo.xml"), readerPath, true);
            try
            {
                // createInstalledPrinterInformations asks this for each printer's driver: without the printer info it
                // throws and the printer is skipped.
                Assert.False(CDtDeviceUtility.IsInvalidPrinter("Office MFP Driver"));
            }
            finally
            {
                File.Delete(readerPath);
            }
        }

        [Fact]
        public void APrinterMarkedInvalidBeforeAnyPrinterListIsReadIsKept()
        {
            // Opening a binder whose printer is invalid (092 CDtBinderFile, 187 CDtBinderPrinter) marks it before the
            // printer list has been read.
            CDtDeviceUtility.ClearInstalledPrinters();
            CDtDeviceUtility.AddInvalidPrinterFriendlyName("Old Office Printer");

            Assert.Contains("Old Office Printer", CDtDeviceUtility.InvalidPrinterFriendlyNameList);
        }
    }
}
