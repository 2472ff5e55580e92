/*
 * Holds font data in two shapes: an XML-serializable form, whose font name carries a Uid attribute
 * plus text content, and a WPF-ready form for creating text, whose getters supply defaults for a
 * missing name or brush.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Layout.UI.ViewModel
{
    public class LE_FontSettings
    {
        [XmlElement(ElementName = "Name", Type = typeof(LE_FontName))]
        public LE_FontName Name { get; set; }

        [XmlElement(ElementName = "Size", Type = typeof(double))]
        public double Size { get; set; }

        [XmlElement(ElementName = "Bold", Type = typeof(bool))]
        public bool IsBold { get; set; }

        [XmlElement(ElementName = "Italic", Type = typeof(bool))]
        public bool IsItalic { get; set; }

        [XmlElement(ElementName = "Color", Type = typeof(string))]
        public string Color { get; set; }

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to rebuild the object when reading.
        /// </summary>
        public LE_FontSettings() {}

        public LE_FontSettings(double size, bool isBold, bool isItalic, string color)
        {
            Size = size;
            IsBold = isBold;
            IsItalic = isItalic;
            Color = color;
        }
    }

    public class LE_FontSettingForCreateText
    {
        private string fontName;

        /// <summary>
        /// Returns Arial when no name is stored and caches it; the setter ignores null or empty
        /// values, so a name is never cleared.
        /// </summary>
        public string FontName
        {
            get {
                if (String.IsNullOrEmpty(fontName))
                {
                    fontName = "Arial";

                }

                return fontName;
            }
            set {
                if (!String.IsNullOrEmpty(value))
                {
                    fontName = value;
                }
            }
        }

        public double FontSize { get; set; }

        public Boolean IsBold { get; set; }

        public Boolean IsItalic { get; set; }

        private SolidColorBrush color;
        /// <summary>
        /// Lazily creates a black brush on first read if none was set; null assignments are
        /// ignored, so the brush can never be cleared.
        /// </summary>
        public SolidColorBrush Color { 
            get {
                if (color == null)
                {
                    color = new SolidColorBrush(Colors.Black);
                }
                return color;
            }
            set {
                if (value != null)
                {
                    color = value;
                }
            } 
        }

        public LE_FontSettingForCreateText() { }

        /// <summary>
        /// Because assignments go through the property setters, passing a null or empty name or a
        /// null brush keeps the defaults of Arial and black.
        /// </summary>
        public LE_FontSettingForCreateText(string name, double size, bool isBold, bool isItalic, SolidColorBrush color)
        {
            FontName = name;
            FontSize = size;
            IsBold = isBold;
            IsItalic = isItalic;
            Color = color;
        }
    }

    public class LE_FontName
    {
        private const string XMLSCHEMA = "http://schemas.microsoft.com/winfx/2006/xaml";

        /// <summary>
        /// Serialized as an XML attribute in the namespace held by the constant, while Font becomes
        /// the element's text content.
        /// </summary>
        [XmlAttribute("Uid", Namespace = XMLSCHEMA)]
        public string Uid { get; set; }

        [XmlText]
        public string Font { get; set; }

        public LE_FontName(string font, string id)
        {
            Font = font;
            Uid = id;
            Uid.ToString();
        }

        public LE_FontName() { }
    }
}
