using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.FaxCooperationSystemSettingsPlugin;
using Selnevel.elroVo.Configuration.SystemSettingsCommon;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// FAX cooperation settings (070): the settings import/export tool carries the per-user FAXConfiguration.xml from
    /// one PC to another through the plug-in's exporter and importer (internal classes, reached as the plug-in reaches
    /// them; the plug-in itself holds WPF types that Mono cannot load).
    /// </summary>
    public class FaxCooperationSettingsTest : IDisposable
    {
        private readonly string m_path = CDtSystemConfiguration.FaxConfigurationFilePath;
        private readonly string m_before;
        private readonly string m_work = Path.Combine(Path.GetTempPath(), "k4fax" + Guid.NewGuid().ToString("N"));

        public FaxCooperationSettingsTest()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(m_path));
            m_before = File.Exists(m_path) ? File.ReadAllText(m_path) : null;
        }

        public void Dispose()
        {
            if (m_before == null) File.Delete(m_path); else File.WriteAllText(m_path, m_before);
            if (Directory.Exists(m_work)) Directory.Delete(m_work, true);
        }

        [Fact]
        public void ExportedSettingsComeBackOnImport()
        {
            Assembly asm = typeof(CDtFaxCooperationSystemSettingManager).Assembly;
            Type exp = asm.GetType("Selnevel.elroVo.Common.FaxCooperationSystemSettingsPlugin.CDtFaxCooperationSystemSettingExporter");
            Type imp = asm.GetType("Selnevel.elroVo.Common.FaxCooperationSystemSettingsPlugin.CDtFaxCooperationSystemSettingImporter");
            File.WriteAllText(m_path, "<FAXConfiguration><SelectedSplitCharacter value=\"_\" /></FAXConfiguration>");
            Directory.CreateDirectory(m_work);
            var r1 = (CDtResultData)exp.GetMethod("Export", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { m_work });
            Assert.Equal(DtResultType.Success, r1.Result);
            File.WriteAllText(m_path, "<FAXConfiguration><SelectedSplitCharacter value=\"+\" /></FAXConfiguration>");
            var r2 = (CDtResultData)imp.GetMethod("Import").Invoke(Activator.CreateInstance(imp, true), new object[] { m_work });
            Assert.Equal(DtResultType.Success, r2.Result);
            CDtFaxCooperationSystemSettingManager.Refresh(false);
            Assert.Equal("_", CDtFaxCooperationSystemSettingManager.SelectedSplitCharacter);
        }

        /// <summary>
        /// A user who never saved fax settings gets the installed defaults (DefaultFAXConfiguration.xml), read as the fax
        /// send dialog's CDtFaxCooperationManager (129) reads them: its send key list has no fall-back of its own.
        /// </summary>
        [Fact]
        public void WithoutUserSettingsTheInstalledDefaultsAreRead()
        {
            File.Delete(m_path);
            CDtSystemConfiguration configuration = new CDtSystemConfiguration();
            configuration.Open(false, CDtSystemConfiguration.DtConfigurationType.FAXConfiguration);
            IList<string> keys = new List<string>();
            configuration.GetValueFAX<string, IList<string>>("FAXSendKeyList", ref keys);
            Assert.Equal(new[] { "registName", "faxNumber" }, keys);
        }
    }
}
