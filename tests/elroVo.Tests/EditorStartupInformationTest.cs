using System.IO;
using System.Reflection;
using Selnevel.elroVo.Editor.Integrate.Common;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The editor's start: its command line parsed into what the editor is to do (168 CDtStartupInformation).
    /// </summary>
    public class EditorStartupInformationTest
    {
        [Fact]
        public void ParseCommandLine_PdfWithPdfOpen_OpensInAnnotationModeReadOnly()
        {
            CDtStartupInformation info = CDtStartupInformation.ParseCommandLine(new[] { "C:\\doc\\a.PDF", "/pdfopen", "/r" });

            Assert.Equal(DtCommandType.Open, info.CommandType);
            Assert.Equal(DtLaunchType.EditorLaunch, info.LaunchType);
            Assert.Equal("C:\\doc\\a.PDF", info.OpenFilePath);
            Assert.Empty(info.ImportFilePathList);
            Assert.Equal("Annotation", info.StartModeKey);
            Assert.True(info.ReadOnly);
        }

        [Fact]
        public void ParseCommandLine_PrintToWithTemplate_MayIgnoreLicenceResultButPrintWithoutTemplateMayNot()
        {
            CDtStartupInformation withTemplate = CDtStartupInformation.ParseCommandLine(new[] { "/pt", "a.iwb", "P1", "/template", "T1" });
            CDtStartupInformation plain = CDtStartupInformation.ParseCommandLine(new[] { "/pt", "a.iwb", "P1" });

            Assert.Equal(DtCommandType.PrintTo, withTemplate.CommandType);
            Assert.Equal(DtLaunchType.Output, withTemplate.LaunchType);
            Assert.True(withTemplate.CanIgnoreLicenceCertificationResult);
            Assert.False(plain.CanIgnoreLicenceCertificationResult);
        }

        [Fact]
        public void ParseCommandLine_PrintOfUnsupportedFile_IsUnknownWithNoLaunch()
        {
            CDtStartupInformation info = CDtStartupInformation.ParseCommandLine(new[] { "/p", "a.txt", "/printer", "P2" });

            Assert.Equal(DtCommandType.Unknown, info.CommandType);
            Assert.Equal(DtLaunchType.None, info.LaunchType);
            Assert.Null(info.PrinterName);
        }

        [Fact]
        public void CanNotAccessTemporary_TempFolderCannotBeCreated_ReportsWriteIO()
        {
            // 168 CDtEAnalysis checks at the start that the editor's temporary folder can be used; a file where
            // that folder is to be made keeps it from being created.
            MethodBase caller = MethodBase.GetCurrentMethod();
            string folder = CDtUtility.GetLocalTempPath(caller.Name);
            Directory.CreateDirectory(Path.GetDirectoryName(folder));
            File.WriteAllText(folder, string.Empty);
            try
            {
                Assert.Equal(AccessTempErrorModesCommon.WriteIO, CDtEAnalysis.CanNotAccessTemporary(caller));
            }
            finally
            {
                // A reported error makes CanNotAccessTemporary delete the whole temporary root, this file with it.
                if (File.Exists(folder))
                {
                    File.Delete(folder);
                }
            }
        }
    }
}
