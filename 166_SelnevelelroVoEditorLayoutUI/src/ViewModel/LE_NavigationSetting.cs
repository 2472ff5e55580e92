/*
 * Holds whether the navigation pane is shown and its length, serialized as Visibility and Length
 * elements inside the blackout and detail settings.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Selnevel.elroVo.Editor.Layout.UI.ViewModel
{
    public class LE_NavigationSetting
    {
        [XmlElement(ElementName = "Visibility", Type = typeof(bool))]

        public bool IsNavigationPaneVisible { get; set; }

        [XmlElement(ElementName = "Length", Type = typeof(double))]
        public double NavigationPaneLength { get; set; }

        public LE_NavigationSetting(bool isNavigationPaneVisible, double navigationPaneLength)
        {
            IsNavigationPaneVisible = isNavigationPaneVisible;

            NavigationPaneLength = navigationPaneLength;
        }

        /// <summary>
        /// XmlSerializer needs this parameterless constructor when reading XML.
        /// </summary>
        public LE_NavigationSetting() {}
    }
}
