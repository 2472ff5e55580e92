using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using Selnevel.elroVo.Common.SystemSettings.Common;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Model;
using Selnevel.elroVo.Configuration.SystemSettingsCommon;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// System settings (160, 183): the per-user SystemConfiguration.xml that the settings pages read
    /// and that OK in the system settings dialog saves.
    /// </summary>
    public class SystemSettingsTest : IDisposable
    {
        private readonly string m_path = CDtSystemConfiguration.SystemConfigurationFilePath;
        private readonly string m_before;
        private readonly string m_backup;
        private readonly bool m_hadBackup;

        public SystemSettingsTest()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(m_path));
            m_before = File.Exists(m_path) ? File.ReadAllText(m_path) : null;
            m_backup = Path.Combine(Path.GetDirectoryName(m_path), "SystemConfiguration_bak.xml");
            m_hadBackup = File.Exists(m_backup);
            File.WriteAllText(m_path,
                "<configuration><isExtension value=\"true\" /><AlwaysShowPrintDialog value=\"false\" /></configuration>");
        }

        public void Dispose()
        {
            if (m_before == null)
            {
                File.Delete(m_path);
            }
            else
            {
                File.WriteAllText(m_path, m_before);
            }
            if (!m_hadBackup)
            {
                File.Delete(m_backup);
            }
        }

        [Fact]
        public void TwoSettingsPagesSavingInTurnBothKeepTheirChange()
        {
            // The general pages each hold a configuration opened when the dialog came up.
            var output = new CDtSystemConfiguration();
            output.Open(false);
            var basic = new CDtSystemConfiguration();
            basic.Open(false);

            output.SetValue("AlwaysShowPrintDialog", true);
            output.Save(CDtSystemConfiguration.DtSaveType.ForceSave);
            basic.SetValue("isExtension", false);
            basic.Save(CDtSystemConfiguration.DtSaveType.ForceSave);

            var read = new CDtSystemConfiguration();
            read.Open(false);
            bool alwaysShowPrintDialog = false;
            read.GetValue("AlwaysShowPrintDialog", ref alwaysShowPrintDialog);
            bool isExtension = true;
            read.GetValue("isExtension", ref isExtension);
            Assert.True(alwaysShowPrintDialog);
            Assert.False(isExtension);
            Assert.Contains("<AlwaysShowPrintDialog value=\"true\" />", File.ReadAllText(m_path));
        }

        [Fact]
        public void ASettingTheFileDoesNotHoldIsValueNotFound()
        {
            var configuration = new CDtSystemConfiguration();
            configuration.Open(false);
            bool printingAsImage = false;

            var e = Assert.Throws<CDtSystemConfigurationException>(() => configuration.GetValue("PrintingAsImage", ref printingAsImage));

            Assert.Equal(CDtSystemConfigurationException.DtKeyErrorCode.ValueNotFound, e.ErrorCode);
        }

        [Fact]
        public void ASettingsErrorKeepsItsCodeAndKeyAcrossSerialization()
        {
            var configuration = new CDtSystemConfiguration();
            configuration.Open(false);
            bool printingAsImage = false;
            var e = Assert.Throws<CDtSystemConfigurationException>(() => configuration.GetValue("PrintingAsImage", ref printingAsImage));
            var stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, e);
            stream.Position = 0;

            var copy = (CDtSystemConfigurationException)new BinaryFormatter().Deserialize(stream);

            Assert.Equal(CDtSystemConfigurationException.DtKeyErrorCode.ValueNotFound, copy.ErrorCode);
            Assert.Equal("PrintingAsImage", copy.Key);
        }

        [Fact]
        public void AWindowColourClearedByTheBindingCanBeChosenAgain()
        {
            var model = new CDtGeneralBasicModel();
            model.SelectedBrowserWindowColor = null;

            model.SelectedBrowserWindowColor = "Blue";

            Assert.Equal("Blue", model.SelectedBrowserWindowColor);
        }

        [Fact]
        public void AFailedPropertyWriteLetsTheNextWriterIn()
        {
            // Another writer holds the same named mutex, as the editor's settings do.
            using (var otherWriter = new Mutex(false, "Selnevel.elroVo.Common.SystemSettings.Common.CDtPropertySettings.setPropertyValues"))
            {
                string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "Settings.xml");
                var values = new SortedList<string, string> { { "isExtension", "true" } };
                Assert.ThrowsAny<IOException>(() => CDtPropertySettings.SetPropertyValues(path, values, true, new CDtPropertySettingsVersionInfo(), false));

                bool entered = false;
                var thread = new Thread(() =>
                {
                    entered = otherWriter.WaitOne(2000);
                    if (entered)
                    {
                        otherWriter.ReleaseMutex();
                    }
                });
                thread.Start();
                thread.Join();

                Assert.True(entered);
            }
        }
    }
}
