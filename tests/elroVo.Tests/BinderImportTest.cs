using Selnevel.elroVo.Binder.Import;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Xunit;

namespace elroVo.Tests
{
    /// <summary>Sorting the files a user imports into a binder (174), before each kind is converted.</summary>
    public class BinderImportTest
    {
        [Fact]
        public void ImportedFilesAreSortedByKindAndEachKindByPath()
        {
            var sorted = new CDtSortedImportFiles();
            sorted.Add(new DT_IMPORT_FILE(@"C:\work\b.pdf"));
            sorted.Add(new DT_IMPORT_FILE(@"C:\work\report.iwd"));
            sorted.Add(new DT_IMPORT_FILE(@"C:\work\a.PDF"));
            sorted.Add(new DT_IMPORT_FILE(@"C:\work\book.iwb"));
            sorted.Sort();

            Assert.Equal(@"C:\work\book.iwb", sorted.BinderFiles[0].FilePath);
            Assert.Equal(@"C:\work\report.iwd", sorted.IwdFiles[0].FilePath);
            Assert.Equal(new[] { @"C:\work\a.PDF", @"C:\work\b.pdf" }, new[] { sorted.PdfFiles[0].FilePath, sorted.PdfFiles[1].FilePath });
            // A new import file starts unprocessed, which the converter reads as "go on".
            Assert.Equal(DtImportResult.None, sorted.PdfFiles[0].Result);
        }

        [Fact]
        public void AMissingFileIsReportedNotFoundAndNotConverted()
        {
            var missing = new DT_IMPORT_FILE(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "h062b-missing.pdf"));
            DT_IMPORT_FILE result = CDtConverter.ConvertImportFile(missing, System.IO.Path.GetTempPath(), false, null, null, null, false, null);
            Assert.Equal(DtImportResult.ERROR_FILE_NOT_FOUND, result.Result);
            Assert.Null(result.ConvertData);
        }

        [Fact]
        public void AnExecutableIsRejectedBeforeTheRegistryIsAsked()
        {
            Assert.Equal(DtImportFileType.ExecutableFile, CDtFileUtility.CheckFileType(@"C:\work\setup.exe"));
            // GetFileType has no such test and takes it for an application file.
            Assert.Equal(DtImportFileType.ApplicationFile, CDtFileUtility.GetFileType(@"C:\work\setup.exe"));

            var sorted = new CDtSortedImportFiles();
            sorted.Add(new DT_IMPORT_FILE(@"C:\work\setup.exe"));
            Assert.Empty(sorted.NotSupportedFiles);
            Assert.All(sorted.SupportedFileTypeList, list => Assert.Empty(list));
        }
    }
}
