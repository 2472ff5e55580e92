using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Selnevel.elroVo.Common.Data;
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
            // A comment inside the fileName rules is skipped, not taken for a rule.
            restricts.LoadXml("<restrict><fileName><!-- Office lock files --><format type=\"pre\">~$</format></fileName></restrict>");
            string report = Path.Combine(m_folder, "report.docx");
            string lockFile = Path.Combine(m_folder, "~$report.docx");
            File.WriteAllText(report, "x");
            File.WriteAllText(lockFile, "x");

            Assert.Equal(AttributesFile.InAttribute | AttributesFile.StoreOrient | AttributesFile.OutAttribute | AttributesFile.Attributes,
                CDtFileAccessRights.GetFileAccessRights(report, restricts));
            Assert.Equal(AttributesFile.Attributes, CDtFileAccessRights.GetFileAccessRights(lockFile, restricts));
        }

        [Fact]
        public void RuleSetWithoutAnIndexSectionStillChecksTitlesAndProperties()
        {
            // RESTRICT_XML has no title limit and no index section, so there are no index rules.
            var restrict = new CDtRestrictData(RESTRICT_XML);

            restrict.DocumentTitleCheck("Quarterly report");
            restrict.ExtendPropertyCheck(new List<CDtItemProperty> { new CDtItemProperty("Customer", typeof(string), "Acme", "Customer") });
        }

        [Fact]
        public void IndexStringSpecWithLengthAndCharacterRulesRefusesATooLongValue()
        {
            var restrict = new CDtRestrictData(
                "<restrict><rule_list><index>" +
                "<index.string><length.max>5</length.max><character.check action=\"reject\"><format type=\"part\">*</format></character.check></index.string>" +
                "</index></rule_list></restrict>");
            var customer = new CDtItemProperty("Customer", typeof(string), "Acme", "Customer") { TextType = DtTextType.String };

            restrict.ExtendPropertyCheck(new List<CDtItemProperty> { customer });
            customer.Value = "Acme Corporation";
            Assert.Throws<CDtTextRangeOverException>(() => restrict.ExtendPropertyCheck(new List<CDtItemProperty> { customer }));
        }

        [Fact]
        public void AccessControlCheckLeavesAPlainTextFileAsItWas()
        {
            string iniFile = Path.Combine(m_folder, "desktop.ini");
            byte[] bytes = { (byte)'a', (byte)'b', (byte)'c', (byte)'\r', (byte)'\n' };
            File.WriteAllBytes(iniFile, bytes);

            Assert.True(CDtFileAccessRights.CanFileAccessControl(iniFile));
            Assert.Equal(bytes, File.ReadAllBytes(iniFile));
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
