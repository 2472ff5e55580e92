/*
 * Each test gets its own temporary folder and points the printer monitor handler's static setting
 * path there. The converter is then run by reflection on a hand-written old file, and the result
 * is read back through the same handler the printer monitor uses. The constructor must run before
 * the test and Dispose after it, because the redirected path is static state shared with every
 * other user of CDtSettingInfoHandler.
 */
using System;
using System.IO;
using System.Reflection;
using Selnevel.elroVo.TaskTray.PrinterMonitor;
using Selnevel.elroVo.TaskTray.Upgrade;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// Printer monitor settings across an upgrade: the task tray upgrade (039) converts the older TaskTraySetting.xml
    /// into the printer monitor's PrinterMonitorSetting.xml, which the printer monitor (069) reads at start through
    /// CDtSettingInfoHandler. The conversion step is private and is called as UpgradeUserData calls it, with the file
    /// paths of a temporary folder.
    /// </summary>
    public class PrinterMonitorSettingsTest : IDisposable
    {
        /// <summary>
        /// The folder name is unique for each instance; xUnit builds a new instance for each fact,
        /// so tests never share files.
        /// </summary>
        private readonly string m_work = Path.Combine(Path.GetTempPath(), "k4prnmon" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The static path is captured before the constructor overwrites it, so Dispose can put it
        /// back.
        /// </summary>
        private readonly string m_settingFilePath = CDtSettingInfoHandler.SettingFilePath;
        private readonly string m_oldFile;
        private readonly string m_newFile;

        public PrinterMonitorSettingsTest()
        {
            Directory.CreateDirectory(m_work);
            m_oldFile = Path.Combine(m_work, "TaskTraySetting.xml");
            m_newFile = Path.Combine(m_work, "current", CDtSettingInfoHandler.SETTING_FILE_NAME);
            // Redirecting the static path makes ReadSettingInfo and SaveSettingInfo in the tests
            // work on the converted file, not the real one.
            CDtSettingInfoHandler.SettingFilePath = m_newFile;
        }

        public void Dispose()
        {
            // The path is restored before the folder is deleted, so no later reader is left
            // pointing at a removed file.
            CDtSettingInfoHandler.SettingFilePath = m_settingFilePath;
            Directory.Delete(m_work, true);
        }

        private object convert()
        {
            // The method is looked up by its exact private name; if that name changes, GetMethod
            // returns null and the Invoke below throws.
            MethodInfo method = typeof(CDtComponentUpgradeImpl).GetMethod("convertToPrinterMoniorSetting", BindingFlags.NonPublic | BindingFlags.Instance);
            // The result is turned into a string so the tests can compare it with "OK" or "None".
            return method.Invoke(new CDtComponentUpgradeImpl(), new object[] { m_oldFile, m_newFile }).ToString();
        }

        [Fact]
        public void OldTaskTraySettingsReachThePrinterMonitorAfterTheUpgrade()
        {
            File.WriteAllText(m_oldFile,
                "<CDtTaskTraySettingInfo><IsMonitorNewArrival>true</IsMonitorNewArrival>" +
                "<IsMonitorDefaultPrinter>false</IsMonitorDefaultPrinter><IsDisplayFaxAddress>true</IsDisplayFaxAddress>" +
                "<IsDisplayJobStatusIcon>false</IsDisplayJobStatusIcon><IsNotifyJobCompletion>false</IsNotifyJobCompletion>" +
                "<IsDisplayFaxRecieve>true</IsDisplayFaxRecieve></CDtTaskTraySettingInfo>");

            Assert.Equal("OK", convert());

            CDtTaskTraySettingInfo setting = new CDtSettingInfoHandler().ReadSettingInfo();
            Assert.False(setting.IsMonitorDefaultPrinter);
            Assert.True(setting.IsDisplayFaxAddress);
            Assert.NotNull(setting.PrinterMonitorInfo);
            Assert.False(setting.PrinterMonitorInfo.IsDisplayJobStatusIcon);
            Assert.False(setting.PrinterMonitorInfo.IsNotifyJobCompletion);
            Assert.True(setting.PrinterMonitorInfo.IsDisplayFaxRecieveIcon);
            // Items the old file did not have keep the printer monitor's own defaults.
            Assert.True(setting.PrinterMonitorInfo.IsDisplayJobCompletionIcon);
            Assert.False(setting.PrinterMonitorInfo.IsNotifyFaxRecieve);
        }

        [Fact]
        public void AnExistingPrinterMonitorSettingIsKeptAndAnUnreadableValueKeepsTheDefault()
        {
            File.WriteAllText(m_oldFile,
                "<CDtTaskTraySettingInfo><IsMonitorDefaultPrinter>no</IsMonitorDefaultPrinter>" +
                "<IsDisplayFaxAddress>true</IsDisplayFaxAddress></CDtTaskTraySettingInfo>");

            Assert.Equal("OK", convert());
            CDtTaskTraySettingInfo setting = new CDtSettingInfoHandler().ReadSettingInfo();
            // "no" is not a boolean value, so the setting keeps its default true instead of the
            // old file's value.
            Assert.True(setting.IsMonitorDefaultPrinter);
            Assert.True(setting.IsDisplayFaxAddress);
            // This old file has none of the job or fax items, so no printer monitor section is
            // written.
            Assert.Null(setting.PrinterMonitorInfo);

            // A second upgrade run finds the current file and leaves it as the user has it.
            setting.MonitorPrinterName = "Office Printer";
            new CDtSettingInfoHandler().SaveSettingInfo(setting);
            File.WriteAllText(m_oldFile, "<CDtTaskTraySettingInfo><IsDisplayFaxAddress>false</IsDisplayFaxAddress></CDtTaskTraySettingInfo>");
            // "None" means the current file already existed. Its values, including
            // IsDisplayFaxAddress true, win over the old file's false.
            Assert.Equal("None", convert());
            setting = new CDtSettingInfoHandler().ReadSettingInfo();
            Assert.Equal("Office Printer", setting.MonitorPrinterName);
            Assert.True(setting.IsDisplayFaxAddress);
        }
    }
}
