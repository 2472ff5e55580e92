/*
 * Defines the XML root for blackout settings, which holds only a navigation-pane setting written
 * as a NavigationSetting element.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Selnevel.elroVo.Editor.Layout.UI.ViewModel
{
    [XmlRootAttribute("Selnevel.elroVo.Editor.Layout.UI.Blackout")]
    public class LE_BlackOutSettings
    {
        [XmlElement(ElementName = "NavigationSetting", Type = typeof(LE_NavigationSetting))]

        public LE_NavigationSetting navigationSetting { get; set; }
    }
}
