/*
 * Holds the printer cache's metadata and reads and writes it as one XML file: a version, a flag
 * for whether the printer cache may be used, and the locale ID the cache was built with. The
 * constructor stores the path, sets the flag to true and reads the file. readFile finds
 * MetaDataInfo under the PrinterCacheMetaData root and passes it to DeserializeXml, which requires
 * all three elements and throws when one is missing or cannot be read. The constructor catches and
 * logs every such exception, so the caller gets an object that may be only partly filled. Save
 * writes the three properties back to the same path.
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
    internal class CDtPrinterCacheMetaData
    {
        #region 定数(フィールド)

        /// <summary> ﾛｸﾞ出力用のｸﾗｽ名 </summary>
        private const string LOG_CLASS_NAME = "CDtPrinterCacheMetaData";

        /// <summary> XMLﾌｧｲﾙから所得したﾌﾟﾘﾝﾀ情報のRootｴﾚﾒﾝﾄ名を表します。【定数】 </summary>
        private const string XML_ELEMENT_NAME_ROOT = "PrinterCacheMetaData";

        /// <summary> XMLﾌｧｲﾙから所得したﾌﾟﾘﾝﾀ情報の開始ﾀｸﾞを表します。【定数】 </summary>
        private const string XML_ELEMENT_NAME_INFO = "MetaDataInfo";

        /// <summary> XMLﾌｧｲﾙから所得したﾌﾟﾘﾝﾀ情報のﾊﾞｰｼﾞｮﾝを表します。【定数】 </summary>
        private const string XML_ELEMENT_NAME_VERSION = "Version";

        /// <summary> ﾌﾟﾘﾝﾀｷｬｯｼｭ機能の可/不可ﾌﾗｸﾞを示すXMLﾌｧｲﾙのﾀｸﾞ定義です </summary>
        private const string XML_ELEMENT_NAME_IS_ENABLE_PRINTER_CACHE = "IsEnablePrinterCache";

        /// <summary>ｷｬｯｼｭ情報作成時のﾛｹｰﾙ情報</summary>
        private const string XML_ELEMENT_NAME_LOCALE_ID = "LocaleID";

        /// <summary>
        /// Limits each lookup to direct children of MetaDataInfo.
        /// </summary>
        private const string XPATH_CHILD_FORMAT = "child::{0}";

        #endregion

        #region プロパティ

        /// <summary> ﾒｰｶｰ修正番号 </summary>
        internal Version Version { get; set; }

        /// <summary> ﾌﾟﾘﾝﾀｷｬｯｼｭ機能の可/不可ﾌﾗｸﾞ </summary>
        internal bool IsEnablePrinterCache
        {
            get;
            set;
        }

        /// <summary>キャッシュファイル作成時のロケールID</summary>
        internal string LocaleID
        {
            get;
            set;
        }

        #endregion

        #region フィールド

        /// <summary> ﾌﾟﾘﾝﾀ情報ﾌｧｲﾙﾊﾟｽ </summary>
        private string m_metaDataFilePath = string.Empty;

        #endregion

        #region コンストラクタ

        /// <summary> 
        /// ｺﾝｽﾄﾗｸﾀの使用は禁止します。 
        /// </summary>
        private CDtPrinterCacheMetaData()
            : base()
        {
        }

       
        #endregion

        #region methods

        /// <summary>
        /// The parameterless constructor is private, so every instance is created through this one
        /// and is bound to a file path.
        /// </summary>
        internal CDtPrinterCacheMetaData(string i_metaDataFile)
        {
            string function = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor");

            try
            {
                // 開始ﾛｸﾞ
                CDtDefines.LOGGER.LogFunctionStart(
                                        function,
                                        "Argument1 = {0}",
                                        i_metaDataFile
                                        );

                // The path is stored first because readFile uses it. The flag then defaults to
                // true, so it stays true when the file is missing or when reading fails before the
                // flag element is parsed.
                this.m_metaDataFilePath = i_metaDataFile;

                //プロパティ初期化
                this.IsEnablePrinterCache = true;

                //XMlファイル読込み
                this.readFile();
            }
            catch (Exception ex)
            {
                // Any failure, including a missing or malformed element, is logged here and not
                // rethrown. Properties set before the failure keep their values; for example, when
                // only the locale element is absent, Version is set and LocaleID is still null.
                CDtDefines.LOGGER.LogErrorException(ex);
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
            return CIwToStringFormatter.Format
                                                (
                                                CultureInfo.CurrentCulture,
                                                "Base", base.ToString(),
                                                XML_ELEMENT_NAME_VERSION, Version,
                                                XML_ELEMENT_NAME_IS_ENABLE_PRINTER_CACHE, IsEnablePrinterCache,
                                                XML_ELEMENT_NAME_LOCALE_ID, this.LocaleID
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

            // xPath文字列生成
            string xPath = string.Format(
                                        CultureInfo.InvariantCulture,
                                        XPATH_CHILD_FORMAT,
                                        XML_ELEMENT_NAME_VERSION
                                        );

            // 最小版数の取得
            XmlNode minVersionElement = i_element.SelectSingleNode(xPath);
            // Version is required and its text must parse as a Version. For example, "1.2.3" gives
            // major 1, minor 2 and build 3, while text such as "1" or "abc" makes the Version
            // constructor throw.
            if (minVersionElement != null)
            {
                this.Version = new Version(minVersionElement.InnerText);
            }
            else
            {
                throw new InvalidDataException("Version情報が存在しないXMLから復元しようとしました");
            }

            // This stays false unless the element exists and parses, so the single check below
            // covers both a missing element and text that cannot be parsed.
            bool isEnableCache = false;

            xPath = string.Format(
                                    CultureInfo.InvariantCulture,
                                    XPATH_CHILD_FORMAT,
                                    XML_ELEMENT_NAME_IS_ENABLE_PRINTER_CACHE
                                    );

            // ｷｬｯｼｭ可/不可ﾌﾗｸﾞの取得
            XmlNode enableCacheFlagElement = i_element.SelectSingleNode(xPath);
            bool enableFlag;
            // Boolean.TryParse accepts True or False in any letter case, which matches what Save
            // writes.
            if ((enableCacheFlagElement != null)
                && Boolean.TryParse(enableCacheFlagElement.InnerText, out enableFlag))
            {
                this.IsEnablePrinterCache = enableFlag;
                isEnableCache = true;
            }

            if (!isEnableCache)
            {
                throw new InvalidDataException("IsEnablePrinterCacheフラグが存在しないXMLから復元しようとしました");
            }

            // ローケル情報取得
            xPath = string.Format(
                                    CultureInfo.InvariantCulture,
                                    XPATH_CHILD_FORMAT,
                                    XML_ELEMENT_NAME_LOCALE_ID
                                    );
            XmlNode localeJustElementt = i_element.SelectSingleNode(xPath);
            // The locale text is taken as it is, without validation; only a missing element is
            // rejected, so an empty element gives an empty string.
            if (localeJustElementt != null)
            {
                this.LocaleID = localeJustElementt.InnerText;
            }
            else
            {
                throw new InvalidDataException("ロケール情報が存在しないXMLから復元しようとしました");
            }
        }

        /// <summary>
        /// 変更を保存します。
        /// </summary>
        internal void Save()
        {
            try
            {
                // Version must be set before this call because ToString is called on it below; it
                // is null when no file was read.
                XmlDocument doc = new XmlDocument();
                XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                XmlElement root = doc.CreateElement(XML_ELEMENT_NAME_ROOT);
                // The declaration is appended first so that it comes before the root element.
                doc.AppendChild(dec);

                XmlElement info = doc.CreateElement(XML_ELEMENT_NAME_INFO);

                XmlElement elementVersion = doc.CreateElement(XML_ELEMENT_NAME_VERSION);
                elementVersion.InnerText = this.Version.ToString();
                info.AppendChild(elementVersion);

                XmlElement elementIsEnable = doc.CreateElement(XML_ELEMENT_NAME_IS_ENABLE_PRINTER_CACHE);
                // bool.ToString writes True or False, which DeserializeXml reads back with
                // Boolean.TryParse.
                elementIsEnable.InnerText = this.IsEnablePrinterCache.ToString();
                info.AppendChild(elementIsEnable);

                XmlElement localeInfoElement = doc.CreateElement(XML_ELEMENT_NAME_LOCALE_ID);
                localeInfoElement.InnerText = this.LocaleID;
                info.AppendChild(localeInfoElement);

                root.AppendChild(info);
                // The root is attached only after MetaDataInfo is filled.
                doc.AppendChild(root);

                CIwFile.Save(doc,this.m_metaDataFilePath);
            }
            catch (CIwDiskfullException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);

                // Disk-full errors are logged and rethrown; other exceptions pass through without
                // logging.
                throw;
            }
        }

        /// <summary>
        /// ﾌﾟﾘﾝﾀｷｬｯｼｭﾌｧｲﾙを読込むみ。
        /// </summary>
        private void readFile()
        {
            // ﾌｧｲﾙが存在しない場合は処理を終える
            if (!File.Exists(m_metaDataFilePath))
            {
                // With no file, Version and LocaleID stay null and the flag keeps its default of
                // true.
                return;
            }

            // Xmlの読み込み
            XmlDocument doc = new XmlDocument();
            // The document is passed by reference, so the call may replace it; hence the null
            // check.
            CIwFile.Load(ref doc, m_metaDataFilePath);

            if (doc != null)
            {
                // Rootﾉｰﾄﾞの取得
                string xPath = string.Format("{0}/{1}", XML_ELEMENT_NAME_ROOT, XML_ELEMENT_NAME_INFO);

                // Matches only a MetaDataInfo element directly under a PrinterCacheMetaData root.
                // If it is absent, nothing is read and no exception is raised, unlike the case of
                // a missing child element.
                XmlNode infoNode = doc.SelectSingleNode(xPath);

                if (infoNode != null)
                {
                    this.DeserializeXml(infoNode);
                }
            }
        }
        #endregion
    }
}
