using System.IO;
using System.Linq;
using Selnevel.elroVo.CommonUI.Controls.Ribbon.Dialog;
using Selnevel.iW.Common.Library.Data;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The editor ribbon's default layout, where 004 CDtRibbonViewModel looks for it, read through 122's reader.
    /// </summary>
    [Collection("CIwLib")]
    public class EditorRibbonDefaultsTest
    {
        [Fact]
        public void DefaultLayout_HasEachModesTabWithItsModeKeyAndGroups()
        {
            string path = Path.Combine(CIwAppEnvironment.GetCommonAppDataPath("IntegrateEditor", LocaleType.Neutral), "DefaultCustomizeTabList.xml");

            CDtRibbonCustomizeRibbonInfo info = CDtRibbonCustomizeXmlDocument.LoadRibbonCustomizeRibbonInfo(path, false);

            // The start tab of a mode is found by its mode key (004 CDtCustomizeTabManager.SetStartRibbonTabInfo).
            Assert.Equal(new[] { "Binder", "Binder", "Annotation", "Image", "", "Signature", "Detail", "BlackOut", "HFSettings", "Variable" },
                info.Tabs.Select(tab => tab.Mode).ToArray());
            CDtRibbonCustomizeTabInfo annotation = info.Tabs.Single(tab => tab.ID == "AnnotationRibbonTab");
            Assert.True(annotation.IsVisible);
            Assert.Equal("Annotation_GROUP_FAVORITE", annotation.Groups[0].ID);
            Assert.True(info.Tabs.Single(tab => tab.ID == "VariableRibbonTab").IsModal);
        }
    }
}
