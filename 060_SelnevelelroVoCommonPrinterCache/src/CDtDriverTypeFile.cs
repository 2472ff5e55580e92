/*
 * Loads and saves one printer's driver-type record, an XML file holding a printer name, a printer
 * folder name, a driver name and a driver type. The constructor stores the path and reads the file
 * straight away. readFile finds the DriverTypeInfo element under the DriverType root and passes it
 * to DeserializeXml, which copies each child element's text into the matching property. Callers
 * then change the properties and call Save, which rebuilds the whole document from the four
 * properties and writes it back to the same path. When the file is missing, every property stays
 * null.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;

using Selnevel.iW.Common.Library.Exception;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Common.PrinterCacheManager
{
    /// <summary> ﾄﾞﾗｲﾊﾞﾀｲﾌﾟﾌｧｲﾙを操作するｸﾗｽです。 </summary>
    public class CDtDriverTypeFile
    {
        /// <summary> ﾛｸﾞ出力用のｸﾗｽ名 </summary>
        private const string LOG_CLASS_NAME = "CDtDriverTypeFile";

        /// <summary> XMLﾌｧｲﾙから所得したﾌﾟﾘﾝﾀ情報のRootｴﾚﾒﾝﾄ名を表します。【定数】 </summary>
        private const string XML_ELEMENT_NAME_ROOT = "DriverType";

        /// <summary> XMLﾌｧｲﾙから所得したﾌﾟﾘﾝﾀ情報の開始ﾀｸﾞを表します。【定数】 </summary>
        private const string XML_ELEMENT_NAME_INFO = "DriverTypeInfo";

        /// <summary> XMLﾌｧｲﾙから所得したﾌﾟﾘﾝﾀ情報のﾌﾟﾘﾝﾀ名を表します。【定数】 </summary>
        private const string XML_ELEMENT_NAME_PRINTER_NAME = "PrinterName";

        /// <summary> XMLﾌｧｲﾙから所得したﾌﾟﾘﾝﾀ情報のﾌﾟﾘﾝﾀﾌｫﾙﾀﾞ名を表します。【定数】 </summary>
        private const string XML_ELEMENT_NAME_PRINTER_DIRECTORY_NAME = "PrinterDirectoryName";

        /// <summary> XMLﾌｧｲﾙから所得したﾌﾟﾘﾝﾀ情報のﾄﾞﾗｲﾊﾞ名を表します。【定数】 </summary>
        private const string XML_ELEMENT_NAME_DRIVER_NAME = "DriverName";

        /// <summary> XMLﾌｧｲﾙから所得したﾌﾟﾘﾝﾀ情報のﾄﾞﾗｲﾊﾞﾀｲﾌﾟを表します。【定数】 </summary>
        private const string XML_ELEMENT_NAME_DRIVER_TYPE = "DriverType";

        /// <summary>
        /// Formats an XPath that selects only direct children of the node it runs on, so
        /// child::DriverType inside DriverTypeInfo is not confused with the DriverType root element
        /// of the same name.
        /// </summary>
        private const string XPATH_CHILD_FORMAT = "child::{0}";

        /// <summary> ﾌﾟﾘﾝﾀ名 </summary>
        public string PrinterName
        {
            get;
            set;
        }

        /// <summary> ﾌﾟﾘﾝﾀﾌｫﾙﾀﾞ名 </summary>
        public string PrinterDirectoryName
        {
            get;
            set;
        }

        /// <summary> ﾄﾞﾗｲﾊﾞ名 </summary>
        public string DriverName
        {
            get;
            set;
        }

        /// <summary> ﾄﾞﾗｲﾊﾞﾀｲﾌﾟ </summary>
        public string DriverType
        {
            get;
            set;
        }

        /// <summary> ﾄﾞﾗｲﾊﾞﾀｲﾌﾟﾌｧｲﾙﾊﾟｽ </summary>
        private string m_driverTypeFilePath = string.Empty;

        /// <summary> ﾃﾞﾌｫﾙﾄﾃﾞｺﾝｽﾄﾗｸﾀの使用は禁止します。 </summary>
        private CDtDriverTypeFile()
            : base()
        { }

        /// <summary>
        /// ｺﾝｽﾄﾗｸﾀです。
        /// </summary>
        /// <param name="i_driverTypeFile">ﾌﾟﾘﾝﾀ情報ﾌｧｲﾙﾊﾟｽ</param>
        public CDtDriverTypeFile(string i_driverTypeFile)
            : base()
        {
            // Builds the name used by both the start and end log entries; the finally block writes
            // the end entry even when reading the file throws.
            string function = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor");

            try
            {
                // 開始ﾛｸﾞ
                CDtDefines.LOGGER.LogFunctionStart(
                                        function,
                                        "Argument1 = {0}",
                                        i_driverTypeFile
                                        );

                // The path must be stored before readFile runs, because readFile and later Save
                // both take the file location from this field.
                m_driverTypeFilePath = i_driverTypeFile;

                // Exceptions raised while loading or parsing are not caught here, so they reach
                // the caller after the end log entry is written.
                this.readFile();
            }
            finally
            {
                // 終了ﾛｸﾞ
                CDtDefines.LOGGER.LogFunctionEnd(function);
            }
        }

        /// <summary>
        /// 文字列化します。
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // Lists each property under its XML element name, together with the base object's
            // text, formatted with the current culture.
            return CIwToStringFormatter.Format
                                                (
                                                CultureInfo.CurrentCulture,
                                                "Base", base.ToString(),
                                                XML_ELEMENT_NAME_PRINTER_NAME, PrinterName,
                                                XML_ELEMENT_NAME_PRINTER_DIRECTORY_NAME, PrinterDirectoryName,
                                                XML_ELEMENT_NAME_DRIVER_NAME, DriverName,
                                                XML_ELEMENT_NAME_DRIVER_TYPE, DriverType
                                                );
        }

        /// <summary>
        /// xmlの内容を読込みます。
        /// </summary>
        /// <param name="i_element">ｴﾚﾒﾝﾄ</param>
        public void DeserializeXml(XmlNode i_element)
        {
            if (i_element == null)
            {
                throw new ArgumentNullException("i_element", "MetaDataとして不正なNodeが指定されました");
            }

            string xPath = null;

            // The four lookups are independent: a missing child leaves its property as it was, so
            // on a fresh instance it stays null, and when a child is repeated only the first one
            // is read.
            xPath = string.Format(CultureInfo.InvariantCulture, XPATH_CHILD_FORMAT, XML_ELEMENT_NAME_PRINTER_NAME);
            XmlNode printerNameElement = i_element.SelectSingleNode(xPath);
            if (printerNameElement != null)
            {
                // InnerText joins all text under the element, so an empty element gives an empty
                // string rather than null.
                this.PrinterName = printerNameElement.InnerText;
            }

            xPath = string.Format(CultureInfo.InvariantCulture, XPATH_CHILD_FORMAT, XML_ELEMENT_NAME_PRINTER_DIRECTORY_NAME);
            XmlNode printerDirectoryNameElement = i_element.SelectSingleNode(xPath);
            if (printerDirectoryNameElement != null)
            {
                this.PrinterDirectoryName = printerDirectoryNameElement.InnerText;
            }

            xPath = string.Format(CultureInfo.InvariantCulture, XPATH_CHILD_FORMAT, XML_ELEMENT_NAME_DRIVER_NAME);
            XmlNode driverNameElement = i_element.SelectSingleNode(xPath);
            if (driverNameElement != null)
            {
                this.DriverName = driverNameElement.InnerText;
            }

            xPath = string.Format(CultureInfo.InvariantCulture, XPATH_CHILD_FORMAT, XML_ELEMENT_NAME_DRIVER_TYPE);
            XmlNode driverTypeNameElement = i_element.SelectSingleNode(xPath);
            if (driverTypeNameElement != null)
            {
                this.DriverType = driverTypeNameElement.InnerText;
            }
        }

        /// <summary>
        /// 変更を保存します。
        /// </summary>
        public void Save()
        {
            try
            {
                // The document is rebuilt from scratch on each call, so nothing else in the
                // existing file is kept.
                XmlDocument doc = new XmlDocument();
                XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                XmlElement root = doc.CreateElement(XML_ELEMENT_NAME_ROOT);
                // The declaration is appended before the root so that it is the document's first
                // node.
                doc.AppendChild(dec);

                XmlElement info = doc.CreateElement(XML_ELEMENT_NAME_INFO);

                XmlElement elementPrinterName = doc.CreateElement(XML_ELEMENT_NAME_PRINTER_NAME);
                elementPrinterName.InnerText = this.PrinterName;
                info.AppendChild(elementPrinterName);

                XmlElement elementPrinterDirectoryName = doc.CreateElement(XML_ELEMENT_NAME_PRINTER_DIRECTORY_NAME);
                elementPrinterDirectoryName.InnerText = this.PrinterDirectoryName;
                info.AppendChild(elementPrinterDirectoryName);

                XmlElement elementDriverName = doc.CreateElement(XML_ELEMENT_NAME_DRIVER_NAME);
                elementDriverName.InnerText = this.DriverName;
                info.AppendChild(elementDriverName);

                XmlElement elementDriverType = doc.CreateElement(XML_ELEMENT_NAME_DRIVER_TYPE);
                elementDriverType.InnerText = this.DriverType;
                info.AppendChild(elementDriverType);

                root.AppendChild(info);
                // The root is attached only after DriverTypeInfo and its four children are
                // complete.
                doc.AppendChild(root);

                // Writes to the same path the constructor was given.
                CIwFile.Save(doc, this.m_driverTypeFilePath);
            }
            catch (CIwDiskfullException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);

                // A full disk is logged and then rethrown unchanged, so the caller still sees the
                // failure; other exceptions pass through without logging.
                throw;
            }
        }

        /// <summary>
        /// XMLの情報を読込みます。
        /// </summary>
        private void readFile()
        {
            // ﾌｧｲﾙが存在しない場合は処理を終える
            if (!File.Exists(m_driverTypeFilePath))
            {
                // With no file, nothing is read and every property stays null.
                return;
            }

            // Xmlの読み込み
            XmlDocument doc = new XmlDocument();
            // The document is passed by reference, so the library call may replace it; the null
            // check below covers that case.
            CIwFile.Load(ref doc,m_driverTypeFilePath);

            if (doc != null)
            {
                // Rootﾉｰﾄﾞの取得
                string xPath = string.Format("{0}/{1}", XML_ELEMENT_NAME_ROOT, XML_ELEMENT_NAME_INFO);

                // The path is relative to the document node, so it matches only a DriverTypeInfo
                // element directly under a root named DriverType; any other root yields no node
                // and sets no property.
                XmlNode infoNode = doc.SelectSingleNode(xPath);

                if (infoNode != null)
                {
                    this.DeserializeXml(infoNode);
                }
            }
        }
    }
}
