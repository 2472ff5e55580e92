using System;
using System.IO;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Common.PrintSettings;
using Selnevel.iW.Common.Library.Data;
using Xunit;

namespace elroVo.Tests
{
    /// <summary>
    /// The binder's custom settings file (058 CDtCustomSettings, read through CDtXmlSerializer.Read) and the
    /// alternative kind / attribute conversion of the print settings utility.
    /// </summary>
    public class BinderCustomSettingsTest
    {
        [Fact]
        public void CustomSettings_WizardPrinterNamed_StartsCdctForThatPrinter()
        {
            string folder = CIwAppEnvironment.GetLocalAppDataPath("BinderLib", LocaleType.Neutral);
            string path = folder + "\\CustomSettings.xml";
            Directory.CreateDirectory(folder);
            File.WriteAllText(path,
                "<Settings><DeviceSettings version=\"1.1\"><DEVMODEInitialize><Mode>Iwpm</Mode>" +
                "<FriendlyName>Office MFP</FriendlyName></DEVMODEInitialize></DeviceSettings></Settings>");
            try
            {
                var settings = new CDtCustomSettings();

                Assert.Equal(DtCdctMode.Iwpm, settings.CdctMode);
                Assert.Equal(DtCdctObjectPrinter.SpecifiedPrinter, settings.CdctObjectPrinter);
                Assert.Equal(new[] { "Office MFP" }, settings.CdctFriendlyNameList);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void AlternativeKind_OnlyLibraryKindsConvertToAnAttribute()
        {
            Assert.True(CDtPrintSettingsUtility.CanCanvertToAttributeIDFromAlternativeKind(DtAlternativeKind.HolePunch));
            Assert.Equal(DtAttribute.HolePunch, CDtPrintSettingsUtility.ConvertToAttributeIDFromAlternativeKind(DtAlternativeKind.HolePunch));
            Assert.Equal(DtAlternativeKind.HolePunch, CDtPrintSettingsUtility.ConvertToAlternativeKindFromAttributeID(DtAttribute.HolePunch));

            Assert.False(CDtPrintSettingsUtility.CanCanvertToAttributeIDFromAlternativeKind(DtAlternativeKind.Font));
            Assert.Throws<ArgumentException>(() => CDtPrintSettingsUtility.ConvertToAttributeIDFromAlternativeKind(DtAlternativeKind.Font));
        }
    }
}
