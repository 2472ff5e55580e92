/*
 * Defines the XML root for detail settings, pairing font settings with a navigation-pane setting;
 * XmlSerializer writes each one as its own named child element.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Selnevel.elroVo.Editor.Layout.UI.ViewModel
{
    [XmlRootAttribute("Selnevel.elroVo.Editor.Layout.UI.Detail")]
    public class LE_DetailSettings
    {
        [XmlElement(ElementName = "FontSettings", Type = typeof(LE_FontSettings))]

        public LE_FontSettings FontSettings { get; set; }

        [XmlElement(ElementName = "NavigationSetting", Type = typeof(LE_NavigationSetting))]

        public LE_NavigationSetting navigationSetting { get; set; }
    }
}
