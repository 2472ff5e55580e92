/*
 * Checks three parts of the print template settings: the option object's save and open through its
 * fixed file in the local app data folder, the XML serializer's null results for a missing file or
 * element, and the newline-insensitive comparison of attribute values. The save test writes the
 * real per-user file, so it deletes that file afterwards whatever the assertions do.
 */
using System.Collections.Generic;
using System.IO;
using Selnevel.elroVo.Binder.Common.PrintSettings;
using Selnevel.elroVo.Binder.PrintTemplate;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.iW.Common.Library.Data;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The print template option (the folders searched for preset templates), saved and read back through
    /// CDtPrintTemplateOption and CDtXmlSerializer.
    /// </summary>
    public class PrintTemplateTest
    {
        [Fact]
        public void Option_SavedAndOpenedAgain_KeepsThePresetSearchFolders()
        {
            // The path is built here only so the finally block can delete the file that Save
            // wrote.
            string path = CIwAppEnvironment.GetLocalAppDataPath("PrintTemplate", LocaleType.Neutral) + "\\" + CDtPrintTemplateOption.FILENAME;
            var option = new CDtPrintTemplateOption();
            option.PresetSearchFolders.Add(@"C:\Templates\Preset");
            // A UNC path with angle brackets and an ampersand checks that characters needing XML
            // escaping come back unchanged.
            option.PresetSearchFolders.Add(@"\\server\share\<templates> & more");
            try
            {
                CDtPrintTemplateOption.Save(option);

                CDtPrintTemplateOption read = CDtPrintTemplateOption.Open();

                Assert.Equal(option.PresetSearchFolders, read.PresetSearchFolders);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void Serializer_MissingFileOrElement_GivesNull()
        {
            Assert.Null(CDtXmlSerializer.Open(Path.Combine(Path.GetTempPath(), "no-such-template-option.xml"), false));

            var document = new System.Xml.XmlDocument();
            document.LoadXml("<Root>" + CDtXmlSerializer.ToXml("Order", new List<string> { "a.xml" }) + "</Root>");
            Assert.Null(CDtXmlSerializer.ToObject(document.DocumentElement, "History"));
            Assert.Equal(new List<string> { "a.xml" }, CDtXmlSerializer.ToObject(document.DocumentElement, "Order"));
        }

        [Fact]
        public void AttributeValueEquals_IgnoresNewLineDifferences()
        {
            Assert.True(CDtPrintSettingsUtility.AttributeValueEquals("line1\r\nline2", "line1\nline2"));
            // Only different line-ending forms count as equal; replacing the newline with a space
            // gives a different value.
            Assert.False(CDtPrintSettingsUtility.AttributeValueEquals("line1\nline2", "line1 line2"));
        }
    }
}
