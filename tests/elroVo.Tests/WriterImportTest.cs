/*
 * Parses the three arguments the Office toolbar passes to the writer import, then checks the file
 * path, the document name with .pdf appended, and the DocumentBinder access type that
 * /importbinder selects.
 */
using System.IO;
using Selnevel.elroVo.Writer.Import.Common.Defines;
using Selnevel.elroVo.Writer.Import.Common.Utilities;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The writer import's command line (195) as the Office toolbar dialog (126) starts it: "&lt;file&gt;" "&lt;document&gt;"
    /// /importbinder.
    /// </summary>
    public class WriterImportTest
    {
        [Fact]
        public void TheOfficeToolbarsCommandLineSendsTheFileToABinderDocument()
        {
            string file = Path.Combine(Path.GetTempPath(), "writer.pdf");
            CDtCommandLineAnalyzer analyzer = new CDtCommandLineAnalyzer(new[] { file, "Quarterly report", "/importbinder" });

            Assert.Equal(file, analyzer.AditionalFilePath);
            Assert.Equal("Quarterly report", analyzer.EditDocumentName);
            // The .pdf extension is appended to the document name as given, with its space kept.
            Assert.Equal("Quarterly report.pdf", analyzer.EditDocumentNameWithExtension);
            Assert.Equal(DtExternalAccessType.DocumentBinder, analyzer.ExternalAccessType);
        }
    }
}
