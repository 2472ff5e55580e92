namespace Selnevel.elroVo.Binder.PrintTemplate
{
    using System;
    using System.Globalization;
    using System.Xml;

    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.DocumentModel.Common;

    /// <summary>
    /// A icon set class relating to print template.
    /// </summary>
    public class CDtPrintTemplateIconSet : IDtXmlSerializable
    {
        // The version.
        private const string VERSION = "1.0";

        // The version element name of XML.
        private const string XML_ELEMENTNAME_VERSION = "Version";

        // The ID element name of XML.
        private const string XML_ELEMENTNAME_ID = "ID";

        // The icon96 element name of XML.
        private const string XML_ELEMENTNAME_ICON96 = "Icon96";

        // The icon54 element name of XML.
        private const string XML_ELEMENTNAME_ICON54 = "Icon54";

        // The icon32 element name of XML.
        private const string XML_ELEMENTNAME_ICON32 = "Icon32";

        // The icon24 element name of XML.
        private const string XML_ELEMENTNAME_ICON24 = "Icon24";

        #region Property

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        /// <value>The ID.</value>
        public string ID { get; set; }

        /// <summary>
        /// Gets or sets the icon96.
        /// </summary>
        /// <value>The icon96.</value>
        public CDtPrintTemplateIcon Icon96 { get; set; }

        /// <summary>
        /// Gets or sets the icon54.
        /// </summary>
        /// <value>The icon54.</value>
        public CDtPrintTemplateIcon Icon54 { get; set; }

        /// <summary>
        /// Gets or sets the icon32.
        /// </summary>
        /// <value>The icon32.</value>
        public CDtPrintTemplateIcon Icon32 { get; set; }

        /// <summary>
        /// Gets or sets the icon24.
        /// </summary>
        /// <value>The icon24.</value>
        public CDtPrintTemplateIcon Icon24 { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPrintTemplateIconSet" /> class.
        /// </summary>
        public CDtPrintTemplateIconSet()
        {
            try
            {
            }
            finally
            {
            }
        }

        #endregion

        #region Public method

        /// <summary>
        /// Serializes XML.
        /// </summary>
        /// <returns>The string of XML.</returns>
        public string SerializeXml()
        {
            // The elements are written in the order Version, ID, Icon96, Icon54, Icon32, Icon24.
            // DeserializeXml looks up the same element names.
            string xml = string.Empty;

            try
            {
                #region serialize for version infomation

                // Add Version to XML document
                xml += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_VERSION, VERSION);

                #endregion

                #region serialize for ID

                // Add ID to XML document
                xml += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_ID, this.ID);

                #endregion

                #region serialize for icon for Windows7,8,8.1,10

                // Add icon96 to XML document
                xml += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_ICON96, this.Icon96);

                // Add icon54 to XML document
                xml += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_ICON54, this.Icon54);

                // Add icon32 to XML document
                xml += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_ICON32, this.Icon32);

                // Add icon24 to XML document
                xml += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_ICON24, this.Icon24);

                #endregion
            }
            finally
            {
            }

            return xml;
        }

        /// <summary>
        /// Deserializes XML.
        /// </summary>
        /// <param name="i_element">The XML node element for deserializing.</param>
        public void DeserializeXml(XmlNode i_element)
        {
            try
            {
                #region deserialize for version

                // [Optional] get XML for version
                object xml = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_VERSION);
                // Without a Version element, ID and all four icons keep their current values.
                if (xml != null)
                {
                    // check version
                    var loadVersion = new Version((string)xml);
                    var checkVersion = new Version(VERSION);
                    // Only major versions 1 or lower are read. For example, "1.3" loads, while
                    // "2.0" is ignored without an exception. A malformed version string throws.
                    if (loadVersion.Major <= checkVersion.Major)
                    {
                        #region deserialize for ID

                        // [Optional] get XML for ID
                        xml = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_ID);
                        if (xml != null)
                        {
                            // If the element does not hold a string, the as cast stores null in
                            // ID.
                            this.ID = xml as string;
                        }

                        #endregion

                        #region deserialize for icons

                        // [Optional] get XML for icon96
                        xml = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_ICON96);
                        // An absent icon element leaves the current icon unchanged. A value that
                        // is not a CDtPrintTemplateIcon clears the property to null. The same
                        // holds for each icon below.
                        if (xml != null)
                        {
                            this.Icon96 = xml as CDtPrintTemplateIcon;
                        }

                        // [Optional] get XML for icon54
                        xml = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_ICON54);
                        if (xml != null)
                        {
                            this.Icon54 = xml as CDtPrintTemplateIcon;
                        }

                        // [Optional] get XML for icon32
                        xml = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_ICON32);
                        if (xml != null)
                        {
                            this.Icon32 = xml as CDtPrintTemplateIcon;
                        }

                        // [Optional] get XML for icon24
                        xml = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_ICON24);
                        if (xml != null)
                        {
                            this.Icon24 = xml as CDtPrintTemplateIcon;
                        }

                        #endregion
                    }
                }

                #endregion
            }
            finally
            {
            }
        }
        #endregion

        #region Override Method

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // Each icon is shown through its own ToString, which gives its file name and image.
            return string.Format(
                CultureInfo.CurrentCulture,
                "ID: {0} Icon96: {1} Icon54: {2} Icon32: {3} Icon24: {4}",
                this.ID,
                this.Icon96,
                this.Icon54,
                this.Icon32,
                this.Icon24);
        }
        #endregion
    }
}
