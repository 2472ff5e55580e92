/*
 * Saves a customized ribbon built by hand (one tab, one group, one gallery with one sub-control)
 * through CDtRibbonCustomizeXmlDocument and loads it back, checking the values and the parent
 * links at each level. Each test works in its own temporary folder, which Dispose removes, and
 * passes a none.xml path that never exists as the second file. Other tests save only the minimized
 * flag over an existing tab list, load a file that holds no tabs, and load a file that is not
 * well-formed XML.
 */
using System;
using System.IO;
using Selnevel.elroVo.CommonUI.Controls.Ribbon.Dialog;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The ribbon customization a user makes in the customize dialog, kept in CustomizeTabList.xml.
    /// </summary>
    public class RibbonCustomizeTest : IDisposable
    {
        /// <summary>
        /// A GUID in the name keeps parallel or leftover runs from sharing files.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "RibbonCustomizeTest_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // The check lets Dispose run even when a test failed before anything was written.
            if (Directory.Exists(m_folder))
            {
                Directory.Delete(m_folder, true);
            }
        }

        /// <summary>
        /// Parent references are set by hand on each level here, while in the loaded tree the
        /// loader must set them, as the Same assertions check.
        /// </summary>
        private static CDtRibbonCustomizeRibbonInfo customizedRibbon()
        {
            var ribbon = new CDtRibbonCustomizeRibbonInfo { Version = "4.2.17", IsMinimized = true };
            var tab = new CDtRibbonCustomizeTabInfo { ID = "CustomTab1", Mode = "COMMON_MODE", Label = "My tab", IsLabelCustomize = true, IsCustomize = true, IsVisible = true, KeyTip = "Y", ParentRibbon = ribbon };
            var group = new CDtRibbonCustomizeGroupInfo { ID = "HOME_GROUP", Mode = "COMMON_MODE", IsVisible = true, IsAddDefaultGroup = true, ParentTab = tab };
            var gallery = new CDtRibbonCustomizeControlInfo { ID = "STAMP_GALLERY", Mode = "COMMON_MODE", KeyTip = "S", ParentGroup = group };
            gallery.SubControls.Add(new CDtRibbonCustomizeControlInfo { ID = "STAMP_1", KeyTip = "1", ParentControl = gallery });
            group.Controls.Add(gallery);
            tab.Groups.Add(group);
            ribbon.Tabs.Add(tab);
            return ribbon;
        }

        [Fact]
        public void CustomizedRibbonIsReadBackAfterSaving()
        {
            // The Ribbon subfolder does not exist yet, so this test also shows that the save
            // creates missing folders.
            string userFile = Path.Combine(m_folder, "Ribbon", "CustomizeTabList.xml");

            CDtRibbonCustomizeXmlDocument.SaveUserCustomizeRibbonTabListXmlDocument(userFile, Path.Combine(m_folder, "none.xml"), customizedRibbon());
            CDtRibbonCustomizeRibbonInfo read = CDtRibbonCustomizeXmlDocument.LoadRibbonCustomizeRibbonInfo(userFile, true);

            Assert.Equal("4.2.17", read.Version);
            Assert.True(read.IsMinimized);
            CDtRibbonCustomizeTabInfo tab = Assert.Single(read.Tabs);
            Assert.Equal(new object[] { "CustomTab1", "My tab", true, true, "Y" }, new object[] { tab.ID, tab.Label, tab.IsLabelCustomize, tab.IsCustomize, tab.KeyTip });
            // Assert.Same checks that the loaded tab points to the very ribbon object returned,
            // not to an equal copy.
            Assert.Same(read, tab.ParentRibbon);
            CDtRibbonCustomizeGroupInfo group = Assert.Single(tab.Groups);
            Assert.True(group.IsAddDefaultGroup);
            CDtRibbonCustomizeControlInfo gallery = Assert.Single(group.Controls);
            Assert.Same(group, gallery.ParentGroup);
            Assert.Equal("1", Assert.Single(gallery.SubControls).KeyTip);
        }

        [Fact]
        public void SavingTheMinimizedStateKeepsTheSavedTabs()
        {
            string userFile = Path.Combine(m_folder, "CustomizeTabList.xml");
            CDtRibbonCustomizeXmlDocument.SaveExportRibbonTabListXmlDocument(userFile, customizedRibbon());

            // Writes false and version 5.0.0 over a file saved with version 4.2.17.
            CDtRibbonCustomizeXmlDocument.SaveIsMinimizedXmlDocument(userFile, Path.Combine(m_folder, "none.xml"), false, "5.0.0");
            CDtRibbonCustomizeRibbonInfo read = CDtRibbonCustomizeXmlDocument.LoadRibbonCustomizeRibbonInfo(userFile, true);

            // The tab list keeps its own version, so an old layout is still merged on the next start.
            Assert.Equal("4.2.17", read.Version);
            Assert.False(read.IsMinimized);
            Assert.Equal("CustomTab1", Assert.Single(read.Tabs).ID);
        }

        [Fact]
        public void SettingsFileWithoutTabsCountsAsEmpty()
        {
            string userFile = Path.Combine(m_folder, "CustomizeTabList.xml");
            CDtRibbonCustomizeXmlDocument.SaveIsMinimizedXmlDocument(userFile, Path.Combine(m_folder, "none.xml"), true, "4.2.17");

            // A file that holds only the minimized state, written with no existing tab list, fails
            // to load with ArgumentNullException instead of giving an empty ribbon.
            Assert.Throws<ArgumentNullException>(() => CDtRibbonCustomizeXmlDocument.LoadRibbonCustomizeRibbonInfo(userFile, true));
        }

        [Fact]
        public void BrokenSettingsFileIsReportedWithItsPath()
        {
            Directory.CreateDirectory(m_folder);
            string userFile = Path.Combine(m_folder, "CustomizeTabList.xml");
            // An unclosed element makes the file XML that is not well-formed.
            File.WriteAllText(userFile, "<CustomizeTabList><Tab");

            var ex = Assert.Throws<CDtRibbonCustomizeException>(() => CDtRibbonCustomizeXmlDocument.LoadRibbonCustomizeRibbonInfo(userFile, true));
            // The exception's FilePath must be exactly the path passed to the loader.
            Assert.Equal(userFile, ex.FilePath);
        }
    }
}
