using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Utility;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The Browser's shipped default data read through its own readers: the names Windows refuses (WindowsNameRestrict in
    /// BrowserCommon.xml, 084 CDtXmlFileAccess.GetProgramData) as 084 CDtBrowserCheckUtility.CheckItemName checks an
    /// item's new name with them (its message translation, which needs WPF, left out).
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
    }
}
