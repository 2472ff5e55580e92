using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.BrowserSystemSettingsPlugin;
using Selnevel.elroVo.TaskTray.DocumentMonitor;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// Document monitor system settings (056): the settings import/export tool carries the per-user DocMonitorSetting.xml
    /// (an XML file, not the registry) through the plug-in's exporter and importer (internal classes, reached as the
    /// plug-in reaches them). Values are written and read back through CDtDocumentMonitorSystemSettingsManager, as the
    /// settings dialog does. The file's path comes from the task tray's CDtTaskTrayUtility (094), whose static
    /// BitmapSource field Mono cannot load, so every step of the job needs PresentationCore: these tests skip without it.
    /// </summary>
    public class DocumentMonitorSettingsTest : IDisposable
    {
        private readonly string m_path = CDtSettigInfoHandler.SettingFileName;
        private readonly string[] m_files;
        private readonly string[] m_before;
        private readonly string m_work = Path.Combine(Path.GetTempPath(), "k4docmon" + Guid.NewGuid().ToString("N"));

        public DocumentMonitorSettingsTest()
        {
            // Each save also leaves the previous file as DocMonitorSetting_bak.xml beside it (CIwFile).
            m_files = new[] { m_path, m_path.Substring(0, m_path.Length - 4) + "_bak.xml" };
            m_before = Array.ConvertAll(m_files, f => File.Exists(f) ? File.ReadAllText(f) : null);
        }

        public void Dispose()
        {
            for (int i = 0; i < m_files.Length; i++)
            {
                if (m_before[i] == null) File.Delete(m_files[i]); else File.WriteAllText(m_files[i], m_before[i]);
            }
            if (Directory.Exists(m_work)) Directory.Delete(m_work, true);
        }

        /// <summary>A fact that skips where PresentationCore cannot be loaded (Mono).</summary>
        public sealed class WpfFactAttribute : FactAttribute
        {
            public WpfFactAttribute()
            {
                if (Type.GetType("System.Windows.Media.Imaging.BitmapSource, PresentationCore, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35") == null)
                {
                    Skip = "CDtTaskTrayUtility (094), which holds the settings file path, has a WPF field; PresentationCore is missing";
                }
            }
        }

        private static void set(int i_interval, bool i_isFolderAlwaysDisplayed)
        {
            Assert.True(CDtDocumentMonitorSystemSettingsManager.SetSettings(new Dictionary<DtDocMonSettingsKind, object> {
                { DtDocMonSettingsKind.MonitorIntaval, i_interval },
                { DtDocMonSettingsKind.IsFolderAlwaysDisplayed, i_isFolderAlwaysDisplayed } }));
        }

        [WpfFact]
        public void ExportedSettingsComeBackOnImport()
        {
            Assembly asm = typeof(CDtDocumentMonitorSystemSettingsManager).Assembly;
            Type exp = asm.GetType("Selnevel.elroVo.Common.BrowserSystemSettingsPlugin.CDtDocumentMonitorSystemSettingsExporter");
            Type imp = asm.GetType("Selnevel.elroVo.Common.BrowserSystemSettingsPlugin.CDtDocumentMonitorSystemSettingsImporter");
            set(25, true);
            var r1 = (CDtResultData)exp.GetMethod("Export", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { m_work });
            Assert.Equal(DtResultType.Success, r1.Result);
            set(40, false);
            var r2 = (CDtResultData)imp.GetMethod("Import").Invoke(Activator.CreateInstance(imp, true), new object[] { m_work });
            Assert.Equal(DtResultType.Success, r2.Result);
            IDictionary<DtDocMonSettingsKind, object> settings = CDtDocumentMonitorSystemSettingsManager.GetAllSettings();
            Assert.Equal(25, settings[DtDocMonSettingsKind.MonitorIntaval]);
            Assert.Equal(true, settings[DtDocMonSettingsKind.IsFolderAlwaysDisplayed]);
        }

        [WpfFact]
        public void UnparsableValuesReadAsTheManagersDefaults()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(m_path));
            File.WriteAllText(m_path, "<CDtTaskTraySettingInfo><MonitorIntaval>abc</MonitorIntaval>"
                + "<IsFolderAlwaysDisplayed>yes</IsFolderAlwaysDisplayed></CDtTaskTraySettingInfo>");
            IDictionary<DtDocMonSettingsKind, object> settings = CDtDocumentMonitorSystemSettingsManager.GetAllSettings();
            Assert.Equal(10, settings[DtDocMonSettingsKind.MonitorIntaval]);
            Assert.Equal(true, settings[DtDocMonSettingsKind.IsFolderAlwaysDisplayed]);
        }
    }
}
