/*
 * Holds an integer X/Y position and converts it to and from XML text through CDtXmlSerializer.
 * Serialization writes an X element followed by a Y element, and deserialization reads them back
 * by the same element names.
 */
using System;
using System.Globalization;
using System.Xml;

using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// 位置
    /// </summary>
    [Serializable]
    public class CDtPoint : IDtXmlSerializable
    {
        /// <summary>
        /// XML：X
        /// </summary>
        private const string XML_ELEMENTNAME_X = "X";

        /// <summary>
        /// XML：Y
        /// </summary>
        private const string XML_ELEMENTNAME_Y = "Y";

        /// <summary>
        /// X
        /// </summary>
        public int X { get; set; }

        /// <summary>
        /// Y
        /// </summary>
        public int Y { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtPoint()
        {
        }

        /// <summary>
        /// XMLシリアライズ
        /// </summary>
        /// <returns>XML文字列</returns>
        public string SerializeXml()
        {
            // The result is the X fragment followed directly by the Y fragment. There is no
            // enclosing element, so the caller supplies the parent node that DeserializeXml later
            // receives.
            string xml = string.Empty;
            try
            {
                xml += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_X, this.X);
                xml += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_Y, this.Y);
            }
            finally
            {
            }

            return xml;
        }

        /// <summary>
        /// XMLデシリアライズ
        /// </summary>
        /// <param name="i_element">XML情報</param>
        public void DeserializeXml(XmlNode i_element)
        {
            try
            {
                // A null result is treated as a missing element, and the property keeps its
                // current value. A freshly constructed point therefore stays at 0 for any
                // coordinate absent from the XML.
                var value = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_X);
                if (value != null)
                {
                    // This is an unboxing cast, so the object must be a boxed int. Any other boxed
                    // type throws InvalidCastException.
                    this.X = (int)value;
                }

                value = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_Y);
                if (value != null)
                {
                    this.Y = (int)value;
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// ToString()
        /// </summary>
        /// <returns>ToString</returns>
        public override string ToString()
        {
            // For example, X = 3 and Y = 7 give "X: 3 Y: 7".
            return string.Format(CultureInfo.CurrentCulture, "X: {0} Y: {1}", this.X, this.Y);
        }
    }
}
