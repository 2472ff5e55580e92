/*
 * Runs the editors' user-data upgrades and checks the integrated editor's page-list update. Each
 * upgrade test writes files into an old-version folder under the local app data path and calls the
 * upgrade helper with that version. It then asserts on the files the upgrade leaves in the new
 * folder. Afterwards it deletes or restores everything it touched. The page test builds a document
 * view model without running its constructor and fills only its private page collection.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Selnevel.elroVo.Common.Configuration.Upgrade;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Configuration;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.iW.Common.Library.Data;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The editors' user-data upgrades, each found and run as 193's upgrader does: the class
    /// "&lt;NameSpace&gt;.CDtComponentUpgradeImpl" of UpgradeComponents.xml in the core, called with the old version;
    /// and the integrated editor's page list as a document change updates it.
    /// </summary>
    public class EditorUpgradeTest
    {
        [Fact]
        public void BinderUpgrade_BringsTheBinderEditorSettingsOfTheOldVersionOver()
        {
            // Passing the version to GetLocalAppDataPath gives the old folder the upgrade reads
            // from. The same call without a version gives the folder the asserts read back.
            const string OLD_VERSION = "4.2";
            string oldFolder = CIwAppEnvironment.GetLocalAppDataPath("BinderEditor", LocaleType.Neutral, OLD_VERSION);
            string newFolder = CIwAppEnvironment.GetLocalAppDataPath("BinderEditor", LocaleType.Neutral);
            Directory.CreateDirectory(oldFolder);
            File.WriteAllText(Path.Combine(oldFolder, "UserBinderSettings.xml"), "<Settings><UserSettings><Zoom>1.5</Zoom></UserSettings></Settings>");
            File.WriteAllText(Path.Combine(oldFolder, "UserConfig.xml"), "<Settings><UserSettings><ZoomMode>PageAll</ZoomMode></UserSettings></Settings>");
            // Other.xml is not one of the settings files, so the assert below checks that the
            // upgrade copies only the named files, not the whole folder.
            File.WriteAllText(Path.Combine(oldFolder, "Other.xml"), "<Other/>");
            try
            {
                upgrade("Selnevel.elroVo.Editor.Binder.Upgrade", OLD_VERSION);

                // The binder settings must arrive unchanged. UserConfig.xml is only required to
                // keep its ZoomMode element, so the upgrade may rewrite the rest of that file.
                Assert.Equal("<Settings><UserSettings><Zoom>1.5</Zoom></UserSettings></Settings>", File.ReadAllText(Path.Combine(newFolder, "UserBinderSettings.xml")));
                Assert.Contains("<ZoomMode>PageAll</ZoomMode>", File.ReadAllText(Path.Combine(newFolder, "UserConfig.xml")));
                Assert.False(File.Exists(Path.Combine(newFolder, "Other.xml")));
            }
            finally
            {
                // The old folder is the test's own and goes entirely. In the shared new folder
                // only the two files the upgrade wrote are deleted.
                Directory.Delete(oldFolder, true);
                File.Delete(Path.Combine(newFolder, "UserBinderSettings.xml"));
                File.Delete(Path.Combine(newFolder, "UserConfig.xml"));
            }
        }

        [Fact]
        public void EditorUpgrade_FromVersion3_TakesTheLastCabinetFoldersFromTheOldBinderEditor()
        {
            const string OLD_VERSION = "3.5";
            string oldFolder = CIwAppEnvironment.GetLocalAppDataPath("BinderEditor", LocaleType.Neutral, OLD_VERSION);
            // The editor's own file, named as its keeper (004 CDtUserOperationKeeper) names it; a save leaves the previous
            // file beside it as UserOperation_bak.xml.
            string newFolder = CIwAppEnvironment.GetLocalAppDataPath("IntegrateEditor", LocaleType.Current);
            // These are the real files of the current user, so they are saved before the test and
            // put back after it.
            string[] newFiles = { newFolder + "\\UserOperation.xml", newFolder + "\\UserOperation_bak.xml" };
            // Snapshot of each file's text, or null where the file is absent; the finally block
            // uses it to restore or delete.
            string[] before = Array.ConvertAll(newFiles, f => File.Exists(f) ? File.ReadAllText(f) : null);
            // Removing them first means ReadUserOperation can only see what the upgrade wrote.
            Array.ForEach(newFiles, File.Delete);
            Directory.CreateDirectory(oldFolder);
            File.WriteAllText(Path.Combine(oldFolder, "UserOperation.xml"),
                "<UserOperation><LastSavedCabinetPath>C:\\saved</LastSavedCabinetPath><LastExportedCabinetPath>C:\\exported</LastExportedCabinetPath></UserOperation>");
            try
            {
                upgrade("Selnevel.elroVo.Editor.Integrate.Upgrade", OLD_VERSION);

                // The settings are read back through the keeper the editor itself uses, so the
                // test also checks the file's name and format.
                CDtUserOperation operation = CDtUserOperationKeeper.ReadUserOperation();
                Assert.Equal("C:\\saved", operation.LastSavedCabinetPath);
                Assert.Equal("C:\\exported", operation.LastExportedCabinetPath);
            }
            finally
            {
                Directory.Delete(oldFolder, true);
                for (int i = 0; i < newFiles.Length; i++)
                {
                    if (before[i] == null)
                    {
                        File.Delete(newFiles[i]);
                    }
                    else
                    {
                        File.WriteAllText(newFiles[i], before[i]);
                    }
                }
            }
        }

        [Fact]
        public void EditorPages_AMoveFollowedByADeleteAppliesBoth()
        {
            // The editor's page list of a document of five pages, without the document model (UpdatePages needs it
            // only for added or updated pages).
            const BindingFlags ANY = BindingFlags.NonPublic | BindingFlags.Instance;
            // GetUninitializedObject skips every constructor, so all fields stay default; only
            // _pages is set below.
            var document = (CDtDocumentViewModel)FormatterServices.GetUninitializedObject(typeof(CDtDocumentViewModel));
            // Five separate uninitialized page objects, so a single page can be tracked by
            // reference through the changes.
            var pages = new CDtObservableCollection<CDtPageViewModel>(new CDtPropertyChangedEventController(),
                Enumerable.Range(0, 5).Select(i => (CDtPageViewModel)FormatterServices.GetUninitializedObject(typeof(CDtPageViewModel))).ToList());
            typeof(CDtDocumentViewModel).GetField("_pages", ANY).SetValue(document, pages);
            CDtPageViewModel fourth = pages[3];

            // Moving index 0 to 1 swaps the first two pages and leaves index 3 on the fourth page.
            // The delete then removes that page: five pages become four.
            document.UpdatePages(new[]
            {
                new CDtPageChangeSettings { Kind = CDtPageChangeSettings.DtKind.Move, OldPageIndex = 0, NewPageIndex = 1 },
                new CDtPageChangeSettings { Kind = CDtPageChangeSettings.DtKind.Delete, OldPageIndex = 3, NewPageIndex = -1 },
            });

            Assert.Equal(4, document.Pages.Count);
            Assert.DoesNotContain(fourth, document.Pages);
        }

        /// <summary>
        /// Finds the component by namespace in the assembly that holds CDtUpgradeResult and calls
        /// UpgradeUserData on a new instance with the old version string. An unknown namespace
        /// makes GetType return null, and CreateInstance then fails the test.
        /// </summary>
        private static void upgrade(string i_nameSpace, string i_oldVersion)
        {
            Type upgrade = typeof(CDtUpgradeResult).Assembly.GetType(i_nameSpace + ".CDtComponentUpgradeImpl");
            object component = Activator.CreateInstance(upgrade);
            upgrade.InvokeMember("UpgradeUserData", BindingFlags.InvokeMethod, null, component, new object[] { i_oldVersion });
        }
    }
}
