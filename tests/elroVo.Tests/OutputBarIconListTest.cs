using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.CommonUI.Controls.Ribbon.Dialog;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The output bar's basic list as 113 CDtOutputBarManager loads it (084 CDtXmlFileAccess, from the common application
    /// data's localized Browser folder, where the installer puts the output's Browser folder): one OutputButton for each
    /// output-bar plug-in of the plug-in list (084 CDtXmlFileAccess.GetProgramData, as the plug-in manager reads it), since an
    /// icon of a function without one is never added, and menu items that 113 CDtOutputBarMenuManager can parse. The default
    /// work icons (DefaultWorkIconList.xml, same manager) are kept only for a work-icon id that the default ribbon layout
    /// (DefaultCustomizeTabList.xml, read by 122 CDtRibbonCustomizeXmlDocument) lists as a dynamic control, and are built
    /// only by a function of the basic list.
    /// </summary>
    [Collection("CIwLib")]
    public class OutputBarIconListTest
    {
        [Fact]
        public void EveryOutputBarPlugInHasItsBasicNodeWithParsableMenuItems()
        {
            var list = new XmlDocument();
            Assert.False(new CDtXmlFileAccess().LoadXmlFile(ref list, CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.OUTPUT_BAR_LIST_XML_FILE_NAME));
            Assert.Equal("OutputButtons", list.DocumentElement.Name);

            var functionNames = new List<string>();
            foreach (XmlElement button in list.DocumentElement.SelectNodes("OutputButton"))
            {
                functionNames.Add(button.GetAttribute("functionName"));
                foreach (XmlElement item in button.SelectNodes("IconMenuList/Item|OutputBarMenuList/Item"))
                {
                    Assert.True(Enum.IsDefined(typeof(DtCommandId), item.GetAttribute("commandId")), item.GetAttribute("commandId"));
                    Assert.Equal("DynamicResource", item.FirstChild.Name);
                    Assert.StartsWith("GL_", item.FirstChild.Attributes[0].Value.Trim());
                }
            }

            var outputBarPlugIns = new List<string>();
            foreach (XmlElement plugIn in ((XmlNode)CDtXmlFileAccess.GetProgramData("PlugInDataSet.xml")).ChildNodes)
            {
                if ((plugIn.Name == "OutputBar" || plugIn.Name == "OuterOutputBar") && !outputBarPlugIns.Contains(plugIn.GetAttribute("PlugInName")))
                {
                    outputBarPlugIns.Add(plugIn.GetAttribute("PlugInName"));
                }
            }
            Assert.NotEmpty(outputBarPlugIns);
            Assert.Equal(outputBarPlugIns, functionNames);

            var workIcons = new XmlDocument();
            Assert.False(new CDtXmlFileAccess().LoadXmlFile(ref workIcons, CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "DefaultWorkIconList.xml"));
            CDtRibbonCustomizeRibbonInfo ribbon = CDtRibbonCustomizeXmlDocument.LoadRibbonCustomizeRibbonInfo(Path.Combine(CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH, "DefaultCustomizeTabList.xml"), false);
            Assert.Equal(
                ribbon.Tabs.SelectMany(tab => tab.Groups).SelectMany(group => group.Controls).Where(control => control.IsDynamic).Select(control => control.ID),
                workIcons.DocumentElement.SelectNodes("OutputButton").Cast<XmlElement>()
                    .Where(button => functionNames.Contains(button.GetAttribute("functionName")) && CDtOutputBarCheckCommon.IsWorkIcon(button.SelectSingleNode("ID")?.InnerText))
                    .Select(button => button.SelectSingleNode("ID").InnerText));
        }
    }
}
