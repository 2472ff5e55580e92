/*
 * Tests the hot folder move and PDF convert executors and the common hot folder settings file.
 * Each instance gets a unique temporary root that the tests create as needed and that Dispose
 * removes. The settings reader is private, so it is called by reflection.
 */
using System;
using System.IO;
using System.Reflection;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.HotFolder.HotFolderManager;
using Selnevel.elroVo.HotFolder.Unit;
using Selnevel.elroVo.HotFolder.Unit.Move;
using Selnevel.elroVo.HotFolder.Unit.PDFConvert;
using Xunit;

namespace elroVo.Tests
{
    /// <summary>
    /// The hot folder units (152 move, 110 PDF convert) that the working folder controller (153) runs, and the hot
    /// folders' common settings that 178 reads from the installed InputBarConfigList.xml.
    /// </summary>
    public class HotFolderUnitTest : IDisposable
    {
        private readonly string m_root = Path.Combine(Path.GetTempPath(), "h178_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // Not every test creates the root, so Dispose checks that it exists before deleting
            // it.
            if (Directory.Exists(m_root))
            {
                Directory.Delete(m_root, true);
            }
        }

        [Fact]
        public void MoveTakesTheDocumentAndItsMetadataToTheDestinationFolder()
        {
            string source = Directory.CreateDirectory(Path.Combine(m_root, "in")).FullName;
            // The destination folder is not created here; the assert below shows the move creates
            // it.
            string destination = Path.Combine(m_root, "out");
            File.WriteAllText(Path.Combine(source, "doc.pdf"), "pdf");
            File.WriteAllText(Path.Combine(source, "m1.iwc"), "meta");

            CDtExecuteMetaData data = new CDtExecuteMetaData
            {
                MetaDataFilePath = Path.Combine(source, "m1.iwc"),
                SourceFilePath = Path.Combine(source, "doc.pdf"),
                DocumentRelativePath = "doc.pdf",
                DestinationType = DtDestinationTypes.SpecifiedFolder,
                DestinationFolderPath = destination,
            };

            CDtExecuteResult result = new CDtMoveExecutor().Execute(data, ExecuteTypes.AUTOMATIC);

            Assert.Equal(ResultKinds.OK, result.Result);
            Assert.Equal("pdf", File.ReadAllText(Path.Combine(destination, "doc.pdf")));
            // The move also updates MetaDataFilePath to the metadata file's new place, so later
            // steps find it there.
            Assert.Equal(Path.Combine(destination, "m1.iwc"), data.MetaDataFilePath);
            Assert.False(File.Exists(Path.Combine(source, "doc.pdf")));
            Assert.False(File.Exists(Path.Combine(source, "m1.iwc")));
        }

        [Fact]
        public void CommonSettingsGiveTheIntervalAndTheRetriesFromTheInstalledFile()
        {
            // As 178 CDtHotFolderManager.Initialize reads them (an attribute missing in the file throws there).
            object config = typeof(CDtHotFolderXMLManager).GetMethod("ReadHotFolderCommonFile", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);

            // The expected values are uint literals: Equal compares the boxed field value by type
            // too, so an int 30 would not match.
            Assert.Equal(30u, config.GetType().GetField("HotFolderTerm").GetValue(config));
            Assert.Equal(3u, config.GetType().GetField("RetryNum").GetValue(config));
        }

        [Fact]
        public void PdfConvertPassesADocumentThatIsAlreadyAPdfOnUnconverted()
        {
            // The source name ends in ".PDF" in upper case and the file is never created. The
            // executor decides from the path alone.
            CDtExecuteMetaData data = new CDtExecuteMetaData
            {
                ConvertType = DtConvertType.PdfPre,
                TargetType = DtTargetTypes.FILEPATH,
                SourceFilePath = Path.Combine(m_root, "scan.PDF"),
                DestinationType = DtDestinationTypes.CurrentFolder,
                DestinationFilePath = Path.Combine(m_root, "scan.pdf"),
            };

            CDtExecuteResult result = new CDtPDFConvertExecutor().Execute(data, ExecuteTypes.AUTOMATIC);

            Assert.Equal(ResultKinds.Skip, result.Result);
            // A skipped document has no output, so DestinationFilePath is cleared to null.
            Assert.Null(data.DestinationFilePath);
        }
    }
}
