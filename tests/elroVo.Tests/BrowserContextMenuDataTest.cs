using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.XPath;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The browser's context menu data as its readers take it: each menu of 001 CDtContextMenuXmlDocument from the
    /// delayed start-up data (084 CDtXmlFileAccess.GetProgramData), and the send button menu that 113 CDtInputBarManager
    /// loads, both from the common application data's Browser folder, where the build puts them.
    /// WPF does not run here, so the menus are checked as the data 177 CDtMenuItemCreater and CDtInputBarViewModel walk.
    /// </summary>
    [Collection("CIwLib")]
    public class BrowserContextMenuDataTest
    {
        private static List<string> commandIds(IXPathNavigable i_menu)
        {
            var ids = new List<string>();
            foreach (XmlElement item in ((XmlNode)i_menu).SelectNodes("Item"))
            {
                ids.Add(item.GetAttribute("commandId"));
            }
            return ids;
        }

        [Fact]
        public void EveryMenuTheBrowserBuildsHasItsItemsWithCommandIdsAndCaptions()
        {
            var document = new CDtContextMenuXmlDocument();

            foreach (PropertyInfo property in typeof(CDtContextMenuXmlDocument).GetProperties())
            {
                // The menu maker takes only a ContextMenus element; its items must parse as command ids and carry a key.
                XmlElement menu = property.GetValue(document, null) as XmlElement;
                Assert.True(menu != null && menu.Name == "ContextMenus", property.Name);
                foreach (string id in commandIds(menu))
                {
                    Enum.Parse(typeof(DtCommandId), id);
                }
                foreach (XmlElement item in menu.SelectNodes("Item"))
                {
                    Assert.StartsWith("GL_", item.LastChild.Attributes[0].Value.Trim());
                }
            }

            // Saved search conditions are deleted and renamed; check-out folder files show the same commands whichever
            // of the three menus their folder's items pick.
            Assert.Equal(new[] { "CommandId_101008", "CommandId_101005" }, commandIds(document.NavigationSearchConditionXmlRootNode));
            Assert.Equal(commandIds(document.FileListViewSelectCheckoutFolderItemXmlRootNode), commandIds(document.FileListViewSelectCheckoutFolderHomeItemXmlRootNode));
            Assert.Contains("CommandId_104005", commandIds(document.FileListViewSelectCheckoutFolderHomeItemXmlRootNode));
        }

        [Fact]
        public void SendButtonMenuIsReadFromItsFileWithTheEditAndRemoveCommands()
        {
            var menu = new XmlDocument();
            Assert.False(new CDtXmlFileAccess().LoadXmlFile(ref menu, CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.SEND_CONTEXT_MENU_FILE_NAME));

            var ids = new List<DtCommandId>();
            foreach (XmlElement item in menu.DocumentElement.ChildNodes)
            {
                ids.Add((DtCommandId)Enum.Parse(typeof(DtCommandId), item.GetAttribute("commandId")));
                Assert.Equal("DynamicResource", item.FirstChild.Name);
            }
            Assert.Equal(new[] { DtCommandId.SendIcon, DtCommandId.SendIconRemove }, ids.ToArray());
        }
    }
}
