/*
 * Holds an XmlReader together with the StringReader it reads from, so that both can be released
 * with one Close call.
 */
using System.IO;
using System.Xml;

namespace Selnevel.elroVo.Feeder
{
    /// <summary>
    /// フィードリーダーデータクラス
    /// </summary>
    public class CDtReaderData
    {
        /// <summary>
        /// XmlReaderオブジェクト
        /// </summary>
        private XmlReader m_xmlReader;

        /// <summary>
        /// StringReaderオブジェクト
        /// </summary>
        private StringReader m_stringReader;

        /// <summary>
        /// XmlReader
        /// </summary>
        public XmlReader XmlReader
        {
            get { return m_xmlReader; }
            set { m_xmlReader = value; }
        }

        /// <summary>
        /// StringReader
        /// </summary>
        public StringReader StrReader
        {
            get { return m_stringReader; }
            set { m_stringReader = value; }
        }

        /// <summary>
        /// リソースを開放する
        /// </summary>
        public void Close()
        {
            // Each reader is checked for null, so Close also works on a partly built instance. The
            // string reader is closed first, then the XML reader.
            if (m_stringReader != null)
            {
                m_stringReader.Close();
            }

            if (m_xmlReader != null)
            {
                m_xmlReader.Close();
            }
        }
    }
}
