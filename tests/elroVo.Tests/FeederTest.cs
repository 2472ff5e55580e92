/*
 * Checks how the feed window's unread-only setting is loaded from the user's SystemSetting file,
 * with the default file as fallback. The test writes both real files and reloads them through
 * CDtUserSettings. It saves their earlier contents in the constructor and restores them in
 * Dispose.
 */
using System;
using System.IO;
using Selnevel.elroVo.Feeder;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// Feeder (063): the unread-only setting the Feeder system-setting plug-in (078) writes to the user's
    /// SystemSetting.xml is what the feed window reads through CDtUserSettings; an unreadable user file falls back to
    /// the installed DefaultSystemSetting.xml.
    /// </summary>
    public class FeederTest : IDisposable
    {
        /// <summary>
        /// Index 0 is the user's file and index 1 the default file; the test relies on this order.
        /// </summary>
        private readonly string[] m_files = { CDtSystemSettingXmlDocument.SYSTEM_SETTING_XML_PATH, CDtSystemSettingXmlDocument.SYSTEM_DEFAULT_XML_PATH };
        private readonly string[] m_before;

        public FeederTest()
        {
            // Null marks a file that did not exist, and Dispose deletes such a file instead of
            // rewriting it.
            m_before = Array.ConvertAll(m_files, f => File.Exists(f) ? File.ReadAllText(f) : null);
            foreach (string file in m_files)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
            }
        }

        public void Dispose()
        {
            for (int i = 0; i < m_files.Length; i++)
            {
                if (m_before[i] == null) File.Delete(m_files[i]); else File.WriteAllText(m_files[i], m_before[i]);
            }
        }

        private static string setting(string i_unreadOnly)
        {
            // A minimal settings document whose "UnRead Only Mode" value is the given text.
            return "<SystemSetting><Item property=\"AutoLaunch\" value=\"True\" /><Item property=\"UnRead Only Mode\" value=\"" + i_unreadOnly + "\" /></SystemSetting>";
        }

        [Fact]
        public void UnreadOnlySettingIsReadFromTheUsersFileOrElseTheDefaultFile()
        {
            File.WriteAllText(m_files[1], setting("False"));

            // A readable user file wins: True there overrides False in the default file.
            File.WriteAllText(m_files[0], setting("True"));
            CDtUserSettings.LoadSystemSettingSettingFile();
            Assert.True(CDtUserSettings.SystemSettingXmlDocument.IsUnReadOnly);

            // "yes" is not a valid boolean, so the value comes from the default file. It is true
            // while the default says True and false once the default says False.
            File.WriteAllText(m_files[0], setting("yes"));
            File.WriteAllText(m_files[1], setting("True"));
            CDtUserSettings.LoadSystemSettingSettingFile();
            Assert.True(CDtUserSettings.SystemSettingXmlDocument.IsUnReadOnly);
            File.WriteAllText(m_files[1], setting("False"));
            CDtUserSettings.LoadSystemSettingSettingFile();
            Assert.False(CDtUserSettings.SystemSettingXmlDocument.IsUnReadOnly);
        }
    }
}
