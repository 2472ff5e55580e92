using System.Xml;
using Selnevel.elroVo.CommonUI.SettingDialog;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The saved Word export settings, which hold the OCR language by its DtOCRLanguage member name.
    /// </summary>
    public class SettingDialogTest
    {
        [Fact]
        public void WordSettingsWithAnUnknownOcrLanguageNameAreRefused()
        {
            var document = new XmlDocument();
            document.LoadXml("<Items><Item property=\"Selected OCRLanguage\" value=\"Klingon\" /></Items>");

            var ex = Assert.Throws<CDtWordSettingException>(
                () => CDtWordSettingXmlUtility.ConvertToWordSettingsData(document.DocumentElement));
            Assert.IsType<System.ArgumentException>(ex.InnerException);
        }
    }
}
