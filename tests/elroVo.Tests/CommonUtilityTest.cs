using System;
using System.IO;
using System.Xml;
using Selnevel.elroVo.Common.PrinterCacheManager;
using Selnevel.elroVo.Common.Utility;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// Name restrictions of a library, file access rights for import, and the printer cache's driver type file.
    /// </summary>
    public class CommonUtilityTest : IDisposable
    {
        /// <summary>A library's restrictions: folder names up to 20, file names up to 12 without '*',
        /// version comments up to 5 with a line break counted as one "_".</summary>
        private const string RESTRICT_XML =
            "<restrict><rule_list>" +
            "<folder><name><length.max>20</length.max></name></folder>" +
            "<document>" +
            "<name><length.max>12</length.max><character.check action=\"reject\"><format type=\"part\">*</format></character.check></name>" +
            "<version.comment><length.max>5</length.max><character.check><format type=\"code\">_</format></character.check></version.comment>" +
            "</document>" +
            "</rule_list></restrict>";

        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "h6-" + Guid.NewGuid().ToString("N"));

        public CommonUtilityTest()
        {
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            Directory.Delete(m_folder, true);
        }

        [Fact]
        public void StoringAFileChecksItsNameAgainstTheLibraryRestrictions()
        {
            var restrict = new CDtRestrictData(RESTRICT_XML);

            restrict.FileNameCheck(Path.Combine(m_folder, "plan.pdf"));
            var tooLong = Assert.Throws<CDtTextMaxLengthOverException>(() => restrict.FileNameCheck(Path.Combine(m_folder, "quarterly-plan.pdf")));
            Assert.Equal(12, tooLong.FileNameMaxLength);
            Assert.Equal(20, tooLong.FolderNameMaxLength);
            Assert.Throws<CDtInvalidPartStringException>(() => restrict.FileNameCheck(Path.Combine(m_folder, "a*b.pdf")));
        }

        [Fact]
        public void VersionCommentLengthCountsALineBreakAsItsCodeString()
        {
            var restrict = new CDtRestrictData(RESTRICT_XML);

            restrict.DocumentVersionCommentCheck("ab\r\ncd");
            var ex = Assert.Throws<CDtTextMaxLengthOverException>(() => restrict.DocumentVersionCommentCheck("abc\ndef"));
            Assert.Equal(5, ex.VersionCommentMaxLength);
        }

        [Fact]
        public void FileWhoseNameTheRestrictionsRejectHasOnlyTheAttributesRight()
        {
            var restricts = new XmlDocument();
            restricts.LoadXml("<restrict><fileName><format type=\"pre\">~$</format></fileName></restrict>");
            string report = Path.Combine(m_folder, "report.docx");
            string lockFile = Path.Combine(m_folder, "~$report.docx");
            File.WriteAllText(report, "x");
            File.WriteAllText(lockFile, "x");

            Assert.Equal(AttributesFile.InAttribute | AttributesFile.StoreOrient | AttributesFile.OutAttribute | AttributesFile.Attributes,
                CDtFileAccessRights.GetFileAccessRights(report, restricts));
            Assert.Equal(AttributesFile.Attributes, CDtFileAccessRights.GetFileAccessRights(lockFile, restricts));
        }

        [Fact]
        public void SavedDriverTypeFileReadsBack()
        {
            string path = Path.Combine(m_folder, "DriverType.xml");
            var saved = new CDtDriverTypeFile(path);
            Assert.Null(saved.DriverType);
            saved.PrinterName = "Office Printer";
            saved.PrinterDirectoryName = "Printer001";
            saved.DriverName = "PCL6 Driver";
            saved.DriverType = "PCL6";
            saved.Save();

            var read = new CDtDriverTypeFile(path);

            Assert.Equal("Office Printer", read.PrinterName);
            Assert.Equal("Printer001", read.PrinterDirectoryName);
            Assert.Equal("PCL6 Driver", read.DriverName);
            Assert.Equal("PCL6", read.DriverType);
        }
    }
}
