using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Import;
using Selnevel.elroVo.DocumentModel.Common.BatesNumber;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.iW.Wrapper.CPDFL.Common;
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

        [Fact]
        public void TwoJpegConversionsIntoOneFolderRunOneAfterTheOther()
        {
            // 062 CDtJpegCreator: the second conversion waits for the first to end before it picks names.
            Type creatorType = typeof(IDtPdfAccessor).Assembly.GetType("Selnevel.elroVo.Binder.Convert.PdfConvert.CDtJpegCreator", true);
            string path = Path.Combine(Path.GetTempPath(), "h062f-out.jpg");
            var first = new CountingPdf();
            var second = new CountingPdf();
            Task firstRun = Task.Run(() => creatorType.GetMethod("CreateFile").Invoke(Activator.CreateInstance(creatorType, true), new object[] { path, first }));
            Assert.True(first.Entered.Wait(5000));
            Task secondRun = Task.Run(() => creatorType.GetMethod("CreateFile").Invoke(Activator.CreateInstance(creatorType, true), new object[] { path, second }));

            bool secondRanAlongside = second.Entered.Wait(1000);
            first.Release.Set();
            second.Release.Set();
            Task.WaitAll(firstRun, secondRun);

            Assert.False(secondRanAlongside);
        }

        /// <summary>A PDF of no pages whose page count is held until Release is set.</summary>
        private sealed class CountingPdf : IDtPdfAccessor
        {
            public readonly ManualResetEventSlim Entered = new ManualResetEventSlim();
            public readonly ManualResetEventSlim Release = new ManualResetEventSlim();

            public int GetPageCount()
            {
                Entered.Set();
                Release.Wait(5000);
                return 0;
            }

            public MemoryStream GetPageImage(int i_pageIndex, CIwDrawingInfo i_pageDrawingInfo) { throw new NotSupportedException(); }
            public bool HasAnnotaions() { throw new NotSupportedException(); }
            public StringCollection GetAnnotationTextList() { throw new NotSupportedException(); }
            public void SetInfo(string i_infoKey, string i_infoValue) { throw new NotSupportedException(); }
            public void CreateEncryption(IwEncryptionLevel i_encryptionLevel, string i_userPassword, string i_ownerPassword, IwPermissionFlag i_permissionValue) { throw new NotSupportedException(); }
            public void Save(string i_filePath, IwSaveFlags i_saveSettings, CIwImageCompressionSettings i_imageCompressionSettings) { throw new NotSupportedException(); }
            public void ExportPDFA(string i_filePath, IwSaveFlags i_saveSettings, CIwImageCompressionSettings i_imageCompressionSettings, IwPdfAVersion i_pdfAVersion) { throw new NotSupportedException(); }
            public System.Windows.Size GetPageSizePt(int i_pageIndex) { throw new NotSupportedException(); }
            public bool IsImagePage(IList<int> i_pageIndexList) { throw new NotSupportedException(); }
            public Tuple<long, long> CreateBatesNumber(CDtBatesNumberHeaderFooterSettings i_headerFooterSettings, long i_baseStartNumber, string i_documentName) { throw new NotSupportedException(); }
            public IwColorType GetColorType(int i_pageIndex, IwControlFlags i_controlValue) { throw new NotSupportedException(); }
        }
    }
}
