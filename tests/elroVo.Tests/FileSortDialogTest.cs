using System.Collections.Generic;
using Selnevel.elroVo.CommonUI.FileSortDialog;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The import sort dialog (091): which dropped files the binder can import, and the sorted list
    /// its callers read back.
    /// </summary>
    public class FileSortDialogTest
    {
        [Fact]
        public void DocumentsAndImagesAreImportableWhileProgramsAndArchivesAreNot()
        {
            var checker = new CDtBinderImportChecker();

            Assert.Equal(DtImportCheckResult.Importable, checker.CheckFile(@"C:\Scans\contract.pdf"));
            Assert.Equal(DtImportCheckResult.Importable, checker.CheckFile("photo.JPG"));
            Assert.Equal(DtImportCheckResult.NotSupported, checker.CheckFile("setup.exe"));
            Assert.Equal(DtImportCheckResult.NotSupported, checker.CheckFile("backup.zip"));
        }

        [Fact]
        public void ASortedListCountsItsFilesNotItsChaptersAndHandsOutLibraryItemsByLocation()
        {
            // The shape the dialog fixes a chapter in: the chapter, then its checked files.
            var chapter = new CDtImportData("Contract");
            var localFile = new CDtImportData(@"C:\Scans\contract.pdf", DtImportCheckResult.Importable);
            var libraryFile = new CDtImportData("offer.pdf", DtImportCheckResult.Importable) { Location = @"\\dms\Sales\offer.pdf" };
            chapter.Children.Add(localFile);
            chapter.Children.Add(libraryFile);
            var list = new CDtImportDataList();
            list.InnerList.Add(chapter);
            list.InnerList.Add(localFile);
            list.InnerList.Add(libraryFile);

            var values = new List<string>();
            foreach (CDtImportData item in list)
            {
                values.Add(item.Value);
            }

            Assert.Equal(2, list.FileCount);
            Assert.Equal(new[] { "Contract", @"C:\Scans\contract.pdf", @"\\dms\Sales\offer.pdf" }, values);
        }

        [Fact]
        public void ASortedListHandsOutAllItsItemsAgainWhenReadASecondTime()
        {
            // Callers read the sorted list more than once, for example to count and then to import.
            var list = new CDtImportDataList();
            list.InnerList.Add(new CDtImportData("Contract"));
            list.InnerList.Add(new CDtImportData(@"C:\Scans\contract.pdf", DtImportCheckResult.Importable));

            var first = new List<string>();
            foreach (CDtImportData item in list)
            {
                first.Add(item.Value);
            }
            var second = new List<string>();
            foreach (CDtImportData item in list)
            {
                second.Add(item.Value);
            }

            Assert.Equal(new[] { "Contract", @"C:\Scans\contract.pdf" }, first);
            Assert.Equal(first, second);
        }
    }
}
