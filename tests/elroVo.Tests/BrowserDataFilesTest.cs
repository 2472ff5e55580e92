using System.IO;
using System.Xml;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Utility;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The Browser's shipped default data read through its own readers: the names Windows refuses (WindowsNameRestrict in
    /// BrowserCommon.xml, 084 CDtXmlFileAccess.GetProgramData) as 084 CDtBrowserCheckUtility.CheckItemName checks an
    /// item's new name with them (its message translation, which needs WPF, left out); and the user's send button list
    /// (InputBarList.xml) as 084 CDtHotFolderConstants.WriteInputBarListXml writes a button into it.
    /// </summary>
    [Collection("CIwLib")]
    public class BrowserDataFilesTest
    {
        [Fact]
        public void AnItemNameWithACharacterWindowsRefusesIsRejected()
        {
            var windowsNameRestrict = new CDtRestrictData(CDtAccessRightsConstants.ReadWindowsNameRestrictXml());

            windowsNameRestrict.FileNameCheck("report.pdf");
            var e = Assert.Throws<CDtInvalidPartStringException>(() => windowsNameRestrict.FileNameCheck("re:port.pdf"));
            // The message lists every character the rule refuses.
            Assert.Equal("\\ / : * ? \" < > |", e.InvalidPartString);
        }

        [Fact]
        public void ASendButtonWhoseReusedUuidIsNoLongerListedIsWrittenAsAValidButton()
        {
            // 118's wizard marks a button whose device it found in the list with the none status and that button's
            // uuid; here the list no longer holds it when 171's create worker writes the button.
            string path = CDtHotFolderConstants.INPUT_BAR_LIST_XML_FILE;
            string saved = File.Exists(path) ? File.ReadAllText(path) : null;
            try
            {
                var list = new XmlDocument();
                list.LoadXml("<InputButtons />");
                var button = new CDtSBSettingSendButtonData
                {
                    InputButtonUuid = "b1",
                    WatchStatus = CDtHotFolderConstants.NONE_WATCH_STATUS,
                    LocalFolderPath = Path.GetTempPath(),
                };

                var element = (XmlElement)CDtHotFolderConstants.WriteInputBarListXml(button, list);

                Assert.Equal("b1", element.GetAttribute("uuid"));
                Assert.Equal(CDtHotFolderConstants.VALID_WATCH_STATUS, element.GetAttribute("watchStatus"));
            }
            finally
            {
                if (saved == null)
                {
                    File.Delete(path);
                }
                else
                {
                    File.WriteAllText(path, saved);
                }
            }
        }
    }
}
