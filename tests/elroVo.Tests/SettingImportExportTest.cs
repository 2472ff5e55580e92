/*
 * Exports a hand-written output bar list and reads the export back by settings version, then runs
 * the working-folder rewrite that an import performs. exportOutputBarList writes a three-button
 * list to a per-test temporary folder and exports it for the given versions. functionNames turns a
 * section into its button names in order, so each version compares as one string. The rewrite test
 * reaches the replace-setting manager and its info class by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using Selnevel.elroVo.Common.Configuration.Import;
using Selnevel.elroVo.Common.SettingImportExportLib.Common;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// Settings export/import (121): the output bar list is exported with one section per settings
    /// version, and an import reads the section of its own version.
    /// </summary>
    public class SettingImportExportTest : IDisposable
    {
        /// <summary>
        /// Created in the constructor and deleted in Dispose, so each test gets an empty folder of
        /// its own.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "SettingImportExportTest_" + Guid.NewGuid().ToString("N"));

        public SettingImportExportTest()
        {
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            Directory.Delete(m_folder, true);
        }

        private string exportOutputBarList(IList<string> i_versionList)
        {
            string userListPath = Path.Combine(m_folder, "UserOutputBarList.xml");
            // Print has no child elements, EditProperty holds preset properties and ActionFolder
            // holds an action type; the tests show which buttons each version keeps.
            File.WriteAllText(userListPath,
                "<OutputBar>" +
                "<OutputButton functionName=\"Print\" />" +
                "<OutputButton functionName=\"EditProperty\"><PresetProperties><Property /></PresetProperties></OutputButton>" +
                "<OutputButton functionName=\"ActionFolder\"><ActionType>Rename</ActionType></OutputButton>" +
                "</OutputBar>");
            string exportedPath = Path.Combine(m_folder, "Exported.xml");
            CDtCompatibleUtility.ExportOutputBarSetting(userListPath, exportedPath, i_versionList);
            return exportedPath;
        }

        private static string functionNames(XmlNode i_outputBar)
        {
            List<string> names = new List<string>();
            foreach (XmlElement button in i_outputBar.SelectNodes("OutputButton"))
            {
                names.Add(button.GetAttribute("functionName"));
            }
            return string.Join(",", names);
        }

        [Fact]
        public void ExportedOutputBarListImportsWithTheButtonsEachVersionKnows()
        {
            XmlDocument exported = new XmlDocument();
            exported.Load(exportOutputBarList(CDtCompatibleUtility.UserOutputBarListXmlVersionList));

            // Version 4.0 keeps all three buttons, 3.0 drops ActionFolder and 1.0 keeps only
            // Print, so each section holds just the buttons its version knows.
            Assert.Equal("Print,EditProperty,ActionFolder", functionNames((XmlNode)CDtCompatibleUtility.GetImportSourceRootNode(exported, "4.0")));
            Assert.Equal("Print,EditProperty", functionNames((XmlNode)CDtCompatibleUtility.GetImportSourceRootNode(exported, "3.0")));
            Assert.Equal("Print", functionNames((XmlNode)CDtCompatibleUtility.GetImportSourceRootNode(exported, "1.0")));
        }

        [Fact]
        public void ImportFallsBackToTheNewestOlderSectionTheFileHolds()
        {
            XmlDocument exported = new XmlDocument();
            exported.Load(exportOutputBarList(new List<string> { "1.0", "3.0" }));

            // The version goes in as the current one and comes back as the version of the section
            // actually used.
            string version = CDtCompatibleUtility.USER_OUTPUTBAR_LIST_XML_VERSION_NOW;
            XmlNode outputBar = (XmlNode)CDtCompatibleUtility.GetImportSourceRootNode(exported, CDtCompatibleUtility.UserOutputBarListXmlVersionList, ref version);

            // The file holds only 1.0 and 3.0, so with the current version missing, the newest
            // older section, 3.0, is chosen over 1.0.
            Assert.Equal("3.0", version);
            Assert.Equal("Print,EditProperty", functionNames(outputBar));
        }

        [Fact]
        public void ImportTurnsTheSpecialFolderTokenOfAWorkingFolderBackIntoItsPath()
        {
            string listPath = Path.Combine(m_folder, "WorkingFolderHFList.xml");
            // The attribute is written with entity escapes, so its parsed value is the token
            // <\Personal>\Scan, with the platform's separator wherever a backslash appears here.
            File.WriteAllText(listPath, "<WorkingFolderHFList><UniFlowHF sourcePath=\"&lt;" + Path.DirectorySeparatorChar + "Personal&gt;" + Path.DirectorySeparatorChar + "Scan\" destPath=\"\" /></WorkingFolderHFList>");
            Type managerType = typeof(CDtCompatibleUtility).Assembly.GetType("Selnevel.elroVo.Common.SettingImportExportLib.Common.CDtReplaceSettingManager");
            object info = Activator.CreateInstance(typeof(CDtCompatibleUtility).Assembly.GetType("Selnevel.elroVo.Common.SettingImportExportLib.Common.CDtReplaceSettingInfo"),
                "WorkingFolderHFList.xml", "UniFlowHF", DtReplaceKind.Others);
            object manager = managerType.GetProperty("Instance").GetValue(null);

            // The file is rewritten in place, then read back from the same path.
            managerType.GetMethod("ReWriteSettingFile").Invoke(manager, new object[] { listPath, m_folder, info, true, DtImportMode.None });

            XmlDocument imported = new XmlDocument();
            imported.Load(listPath);
            // The token becomes this machine's Personal special folder, joined with Scan.
            Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Scan"),
                ((XmlElement)imported.DocumentElement.FirstChild).GetAttribute("sourcePath"));
        }
    }
}
