namespace Selnevel.elroVo.Binder.PrintTemplate
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Xml;

    using Selnevel.iW.Common.Library.Data;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.DocumentModel.Common;

    using ImagingMedia = System.Windows.Media.Imaging;

    /// <summary>
    /// A icon class relating to print template.
    /// </summary>
    public class CDtPrintTemplateIcon : IDtXmlSerializable
    {
        // The version.
        private const string VERSION = "1.0";

        // The version element name of XML.
        private const string XML_ELEMENTNAME_VERSION = "Version";

        // The file name element name of XML.
        private const string XML_ELEMENTNAME_FILENAME = "FileName";

        // The image element name of XML.
        private const string XML_ELEMENTNAME_IMAGE = "Image";

        #region Property

        private string _fileName;

        /// <summary>
        /// Gets or sets the icon file name.
        /// </summary>
        /// <value>The name of the icon file.</value>
        public string FileName
        {
            get
            {
                return _fileName;
            }

            set
            {
                // A null or empty value is ignored, so the file name and the current Image both
                // stay as they were.
                if (!(string.IsNullOrEmpty(value)))
                {
                    // The file name is stored before the file is opened. If the read below throws,
                    // FileName already holds the new value while Image still holds the previous
                    // one.
                    _fileName = value;

                    // read icon image
                    string iconPath = string.Format(
                        CultureInfo.InvariantCulture,
                        "{0}\\{1}",
                        CIwAppEnvironment.GetCommonAppDataPath(CDtDefines.COMPONENT_ID, LocaleType.Neutral),
                        value);
                    // FileMode.Open throws if the file is missing, and the exception leaves the
                    // setter and the constructor.
                    var fileStream = new FileStream(iconPath, FileMode.Open, FileAccess.Read);

                    // set stream to image
                    var image = new ImagingMedia.BitmapImage();
                    image.BeginInit();
                    // The stream stays attached as StreamSource because SerializeXml reads the
                    // image bytes back from it later.
                    image.StreamSource = fileStream;
                    image.EndInit();

                    // lock object.
                    image.Freeze();

                    // Image is replaced only after decoding and Freeze succeed. A frozen image can
                    // be used from other threads.
                    this.Image = image;
                }
            }
        }
        #endregion

        /// <summary>
        /// Gets or sets the image.
        /// </summary>
        /// <value>The image.</value>
        public ImagingMedia.BitmapImage Image { get; set; }

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPrintTemplateIcon" /> class.
        /// </summary>
        public CDtPrintTemplateIcon()
        {
            try
            {
            }
            finally
            {
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPrintTemplateIcon" /> class.
        /// </summary>
        /// <param name="i_fileName">Name of the i_file.</param>
        /// <exception cref="ArgumentNullException">If "i_fileName" is empty. </exception>
        public CDtPrintTemplateIcon(string i_fileName)
        {
            try
            {
                // check argument
                if (string.IsNullOrEmpty(i_fileName))
                {
                    // Null and empty names both raise ArgumentNullException, which is logged
                    // before it is thrown.
                    var e = new ArgumentNullException("i_fileName");

                    CDtDefines.LOGGER.LogError(e.Message);

                    throw e;
                }

                // set file name
                this.FileName = i_fileName;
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
            // The elements are written in the order Version, FileName, Image, as fragments without
            // an enclosing root.
            string xml = string.Empty;

            try
            {
                #region serialize for version infomation

                // Add Version to XML document
                xml += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_VERSION, VERSION);

                #endregion

                #region serialize for file name

                // Add FileName to XML document
                xml += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_FILENAME, this.FileName);

                #endregion

                #region serialize for image

                // Add Image to XML document
                var stream = this.Image != null ? this.Image.StreamSource : null;
                // Without an image stream the optional Image element is omitted. A StreamSource
                // must report a Length and accept seeking.
                if (stream != null)
                {
                    var buffer = new byte[stream.Length];
                    // Decoding may have moved the stream position, so it is rewound before the bytes
                    // are copied.
                    stream.Position = 0;
                    // The checked cast throws OverflowException for a stream longer than int.MaxValue
                    // bytes.
                    stream.Read(buffer, 0, checked((int)stream.Length));
                    xml += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_IMAGE, buffer);
                }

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
                // Without a Version element nothing is loaded, even if FileName and Image are
                // present.
                if (xml != null)
                {
                    // check version
                    var loadVersion = new Version((string)xml);
                    var checkVersion = new Version(VERSION);
                    // Any version with major number 1 or lower is accepted, so "1.5" and "0.9"
                    // both load. "2.0" is skipped silently and the current values stay. A
                    // malformed version string makes the Version constructor throw.
                    if (loadVersion.Major <= checkVersion.Major)
                    {
                        #region deserialize for file name

                        // [Optional] get XML for file name
                        xml = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_FILENAME);
                        if (xml != null)
                        {
                            // The field is set directly so the setter does not read the icon from
                            // disk. The image comes from the embedded bytes below.
                            this._fileName = xml as string;
                        }

                        #endregion

                        #region deserialize for image

                        // [Optional] get XML for image
                        xml = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_IMAGE);
                        if (xml != null)
                        {
                            var buffer = (byte[])xml;
                            // The MemoryStream is kept as StreamSource so a later SerializeXml can
                            // read the same bytes back.
                            var stream = new MemoryStream(buffer) { Position = 0 };
                            var image = new ImagingMedia.BitmapImage();
                            image.BeginInit();
                            image.StreamSource = stream;
                            image.EndInit();
                            image.Freeze();

                            this.Image = image;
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
            return string.Format(CultureInfo.CurrentCulture, "FileName: {0} Image: {1}", this.FileName, this.Image);
        }
        #endregion
    }
}
