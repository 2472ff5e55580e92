using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selnevel.elroVo.Feeder;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// Feeder (063): the feed window's layout file (FeederWindow.xml) and the unread-only setting the Feeder
    /// system-setting plug-in (078) writes to SystemSetting.xml.
    /// </summary>
    public class FeederTest : IDisposable
    {
        private const string WINDOW_XML =
            "<FeederWindow Width=\"400\" Height=\"300\" Top=\"10\" Left=\"20\">" +
            "<PaneStatus><Selnevel.elroVo.Feeder.DescriptionPane Height=\"120\" /></PaneStatus>" +
            "<ColumnStatus sortTargetColumn=\"Selnevel.elroVo.Feeder.Date\" isAscSort=\"False\">" +
            "<Selnevel.elroVo.Feeder.Level Width=\"30\" /><Selnevel.elroVo.Feeder.Status Width=\"60\" />" +
            "<Selnevel.elroVo.Feeder.Date Width=\"120\" /><Selnevel.elroVo.Feeder.Tilte Width=\"200\" />" +
            "</ColumnStatus></FeederWindow>";

        private readonly string m_work = Path.Combine(Path.GetTempPath(), "k4feeder" + Guid.NewGuid().ToString("N"));

        public FeederTest()
        {
            Directory.CreateDirectory(m_work);
        }

        public void Dispose()
        {
            if (Directory.Exists(m_work)) Directory.Delete(m_work, true);
        }

        private string write(string i_name, string i_text)
        {
            string path = Path.Combine(m_work, i_name);
            File.WriteAllText(path, i_text);
            return path;
        }

        /// <summary>Job: the feed window comes back where the user left it, with the columns as the user left them.</summary>
        [Fact]
        public void WindowLayoutSavedOnCloseIsLoadedOnNextStart()
        {
            var doc = new CDtFeederWindowXmlDocument();
            doc.SetInitialNodeData(write("FeederWindowDefault.xml", WINDOW_XML), false);
            doc.WindowLeft = 50.5;
            doc.DescriptionHeight = 80;
            var columns = doc.ColumnXmlInfos.Where(c => c.ColumnName != CDtFeederConstants.NAME_STATUS_COLUMN).ToList();
            columns.Last().Width = 250;
            doc.SetColumnXmlInfos(columns);
            doc.SortTargetColumn = CDtFeederConstants.NAME_TITLE_COLUMN;
            doc.IsAscSort = true;
            doc.SavePropertyDataToXmlNodes();
            string userPath = Path.Combine(m_work, "user", "FeederWindow.xml");
            doc.SaveWindowXmlDocument(userPath);

            var next = new CDtFeederWindowXmlDocument();
            next.SetInitialNodeData(userPath, true);
            Assert.Equal(50.5, next.WindowLeft);
            Assert.Equal(400, next.WindowWidth);
            Assert.Equal(80, next.DescriptionHeight);
            Assert.Equal(CDtFeederConstants.NAME_TITLE_COLUMN, next.SortTargetColumn);
            Assert.True(next.IsAscSort);
            Assert.Equal(new[] { CDtFeederConstants.NAME_LEVEL_COLUMN, CDtFeederConstants.NAME_DATE_COLUMN, CDtFeederConstants.NAME_TITLE_COLUMN },
                         next.ColumnXmlInfos.Select(c => c.ColumnName));
            Assert.Equal(250, next.TitleWidth);
            Assert.Equal(0, next.StatusWidth);
        }

        [Fact]
        public void WindowLayoutFileWithoutColumnStatusIsRejected()
        {
            var doc = new CDtFeederWindowXmlDocument();
            string path = write("Broken.xml", "<FeederWindow Width=\"400\" Height=\"300\" Top=\"10\" Left=\"20\">" +
                "<PaneStatus><Selnevel.elroVo.Feeder.DescriptionPane Height=\"120\" /></PaneStatus></FeederWindow>");
            Assert.Throws<CDtFeederWindowXmlException>(() => doc.SetInitialNodeData(path, false));
        }

        /// <summary>Job: "unread only", set in the Feeder system settings, is what the feed window reads.</summary>
        [Fact]
        public void UnreadOnlySettingIsReadFromThePluginsFile()
        {
            var doc = new CDtSystemSettingXmlDocument(new object());
            doc.SetInitialNodeData(write("SystemSetting.xml",
                "<SystemSetting><Item property=\"AutoLaunch\" value=\"True\" /><Item property=\"UnRead Only Mode\" value=\"True\" /></SystemSetting>"));
            Assert.True(doc.IsUnReadOnly);
        }

        /// <summary>The error the feeder's user settings rely on to fall back to DefaultSystemSetting.xml.</summary>
        [Fact]
        public void UnreadableSettingValueIsASystemSettingError()
        {
            var doc = new CDtSystemSettingXmlDocument(new object());
            string path = write("SystemSetting.xml", "<SystemSetting><Item property=\"UnRead Only Mode\" value=\"yes\" /></SystemSetting>");
            Assert.Throws<CDtFeederSystemSettingException>(() => doc.SetInitialNodeData(path));
        }

        [Fact]
        public void ItemsSortByTheChosenColumnInTheChosenDirection()
        {
            var older = new CDtFeedItemViewModel { Title = "b", DateTime = new DateTime(2026, 1, 1) };
            var newer = new CDtFeedItemViewModel { Title = "a", DateTime = new DateTime(2026, 2, 1) };
            var comparer = new CDtFeedItemComparer();
            comparer.SetSortKey(CDtFeederConstants.NAME_DATE_COLUMN);
            comparer.SetAscSort(false);
            Assert.True(comparer.Compare(newer, older) < 0);
            comparer.SetSortKey(CDtFeederConstants.NAME_TITLE_COLUMN);
            comparer.SetAscSort(true);
            Assert.True(comparer.Compare(newer, older) < 0);
        }
    }
}
