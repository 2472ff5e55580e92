using System;
using System.IO;
using Selnevel.elroVo.Common.Scan.Twain;
using Selnevel.iW.Common.Library.Data;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The glossaries and message files that a program loads at its start, from its install folder's original-locale
    /// folder. WPF does not run here, so the glossary is checked where its loader (095 CDtGlossaryHelper) looks for it,
    /// and the message file is read by the scan helper's own reader (142 CDtProperties), as its start does.
    /// </summary>
    [Collection("CIwLib")]
    public class LocalizeFilesTest
    {
        [Fact]
        public void ScanHelperFindsItsGlossaryAndReadsItsMessagesInTheProgramFolder()
        {
            string programFolder = Path.GetFullPath(Path.GetDirectoryName(typeof(LocalizeFilesTest).Assembly.Location)).TrimEnd(Path.DirectorySeparatorChar);
            Assert.Equal(programFolder, CIwAppEnvironment.GetInstallPath());
            Assert.True(File.Exists(CIwAppEnvironment.GetResourcePath("gl_elrovo_common.xaml", RegistryLocaleType.OriginalLocaleString)));

            var messages = new CDtProperties();
            messages.loadMessages(CDtTwainControllerConstants.OriginalLocaleFilePath);
            CDtMessageData message = messages.GetScanMessageProperty("MG_IMP_0001");

            Assert.Equal("MG_IMP_0001", message.Message);
            Assert.Equal("OK", message.ButtonType);
            Assert.Equal("OK", message.DefaultResultValue);
        }
    }
}
