/*
 * Loads OutputBar.xml once into a lazily created single instance and answers typed lookups for
 * numbers, a flag, strings, string lists and two kinds of tables. Each public getter picks an
 * element name from its enum argument and finds it by a depth-first search under the root element,
 * which must be named OutputBar. Scalar getters fall back to a built-in default when the element
 * is missing or has no value. If loading fails, the document is left null: scalar getters then
 * return their defaults, and list and table getters return null or empty results. Every public
 * getter logs its start, and logs its end in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security;
using System.Xml;
using System.Xml.XPath;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// OutputBar情報取得クラス。
    /// </summary>
    public sealed class CDtOutputBarData
    {
        #region Singleton

        /// <summary>
        /// OutputBar情報クラスのインスタンス。
        /// </summary>
        private static CDtOutputBarData s_instance;

        /// <summary>
        /// OutputBar.xmlのXmlDocumentを取得する。
        /// </summary>
        private XmlDocument m_outputBarXml;

        /// <summary>
        /// OutputBar情報クラスの新しいインスタンスを初期化する。
        /// </summary>
        private CDtOutputBarData()
        {
            // The load runs inside the private constructor, so the file is read once, on the first
            // GetInstance call. Later edits to the file are not seen by this instance.
            initialize();
        }

        /// <summary>
        /// OutputBar情報クラスのインスタンスを取得する。
        /// </summary>
        /// <returns>OutputBar情報クラスのインスタンス。</returns>
        public static CDtOutputBarData GetInstance()
        {
            // The instance is created on first use. Every later call returns the same object, so
            // all callers share the one loaded document.
            if (s_instance == null)
            {
                s_instance = new CDtOutputBarData();
            }

            return s_instance;
        }

        #endregion

        #region OutputBar.xml定義

        /// <summary>
        /// OutputBar.xmlのOutputBar要素名。
        /// </summary>
        private const string XML_NODE_ROOT = "OutputBar";

        /// <summary>
        /// OutputBar.xmlの生成可能なアイコン数の最大数の要素名。
        /// </summary>
        private const string XML_NODE_MAX_ICON_COUNT = "MaxIconCount";

        /// <summary>
        /// OutputBar.xmlのアイコン画像ファイル格納パスの最大長の要素名。
        /// </summary>
        private const string XML_NODE_MAX_ICON_IMAGE_PATH_LENGTH = "MaxIconImagePathLength";

        /// <summary>
        /// OutputBar.xmlのアイコンのコメントの最大長の要素名。
        /// </summary>
        private const string XML_NODE_MAX_ICON_DISPLAY_LENGTH = "MaxIconDisplayLength";

        /// <summary>
        /// OutputBar.xmlの機器監視間隔の要素名。
        /// </summary>
        private const string XML_NODE_DEVICE_MONITOR_TIME = "DeviceMonitorTime";

        /// <summary>
        /// OutputBar.xmlの印刷メッセージ表示間隔の要素名。
        /// </summary>
        private const string XML_NODE_PRINT_MESSAGE_INTERVAL = "PrintMessageInterval";

        /// <summary>
        /// OutputBar.xmlのファックスメッセージ表示間隔の要素名。
        /// </summary>
        private const string XML_NODE_FAX_MESSAGE_INTERVAL = "FaxMessageInterval";

        /// <summary>
        /// OutputBar.xmlの改製編集起動時のパス（パラメータ含む）の要素名。
        /// </summary>
        private const string XML_NODE_BINDER_EDITOR = "BinderEditor";

        /// <summary>
        /// OutputBar.xmlの改製編集（印刷デバイスから編集を起動した場合）起動時のオプションの要素名。
        /// </summary>
        private const string XML_NODE_BINDER_EDITOR_PRINT = "PrintOption";

        /// <summary>
        /// OutputBar.xmlの改製編集（FAXデバイスから編集を起動した場合）起動時のオプションの要素名。
        /// </summary>
        private const string XML_NODE_BINDER_EDITOR_FAX = "FaxOption";

        /// <summary>
        /// OutputBar.xmlの改製編集（フォルダから編集を起動した場合）起動時のオプションの要素名。
        /// </summary>
        private const string XML_NODE_BINDER_EDITOR_BINDER = "BinderOption";

        /// <summary>
        /// OutputBar.xmlのファックス送信機能の要素名。
        /// </summary>
        private const string XML_NODE_FAX_SEND_DIALOG = "FaxSendDialog";

        /// <summary>
        /// OutputBar.xmlのファックス送信機能のアドレス追加チェックボックスの要素名。
        /// </summary>
        private const string XML_NODE_FAX_SEND_DIALOG_ADDRESS_ADD = "FaxSendAddressAdd";

        /// <summary>
        /// OutputBar.xmlの拡張XMLファイルパスの要素名。
        /// </summary>
        private const string XML_NODE_EXTEND_XML = "ExtendXml";

        /// <summary>
        /// XML定義ファイル(OutputBar.xml)の会社アイコン情報拡張ファイルパス要素名。
        /// </summary>
        private const string XML_NODE_ICON_EXTEND_XML = "IconList";

        /// <summary>
        /// XML定義ファイル(OutputBar.xml)の会社アイコングループ情報拡張ファイルパス要素名。
        /// </summary>
        private const string XML_NODE_DEFAULT_EXTEND_XML = "DefaultList";

        /// <summary>
        /// OutputBar.xmlのRemoteUIのURLのヘッダ部分の要素名。
        /// </summary>
        private const string XML_NODE_REMOTE_UI_HEADER = "RemoteUIHeader";

        /// <summary>
        /// OutputBar.xmlのiwbファイルの出力プロセスのパス（インストールフォルダからの相対パス）の要素名。
        /// </summary>
        private const string XML_NODE_IWB_EDITOR_OUTPUT_PROCESS_PATH = "IWBEditorOutputProcessPath";

        /// <summary>
        /// OutputBar.xmlのDesktopWriterのドライバ名（プリンタ名）の要素名。
        /// </summary>
        private const string XML_NODE_DESKTOP_WRITER_DRIVER = "Driver";

        /// <summary>
        /// OutputBar.xmlの文字コードの要素名。
        /// </summary>
        private const string XML_NODE_TRANS_TABLE = "TransTable";

        /// <summary>
        /// OutputBar.xmlの文字コードの属性名。
        /// </summary>
        private const string XML_ATTR_CODE_PAGE = "CodePage";

        /// <summary>
        /// OutputBar.xmlのCharSetの要素名。
        /// </summary>
        private const string XML_NODE_CHAR_SET = "CharSet";

        /// <summary>
        /// OutputBar.xmlのPrintProcessの起動引数リストの要素名
        /// </summary>
        private const string XML_NODE_PRINT_PROCESS_APP = "App";

        /// <summary>
        /// OutputBar.xmlの起動引数リストの属性名
        /// </summary>
        private const string XML_ATTR_EXE_NAME = "Name";

        /// <summary>
        /// OutputBar.xmlのパラメータの要素名
        /// </summary>
        private const string XML_NODE_ARGUMENT = "Argument";

        /// <summary>
        /// OutputBar.xmlのDriverForFaxLibraryの要素名。
        /// </summary>
        private const string XML_NODE_FAX_LIBRARY_DRIVER = "FaxDriver";

        /// <summary>
        /// OutputBar.xmlのドライババージョンの属性名。
        /// </summary>
        private const string XML_ATTR_MIN_VERSION = "MinVersion";

        /// <summary>
        /// OutputBar.xmlの生成可能なアイコン数の最大数のデフォルト値。
        /// </summary>
        private const string DEFAULT_MAX_ICON_COUNT = "20";

        /// <summary>
        /// OutputBar.xmlのアイコン画像ファイル格納パスの最大長のデフォルト値。
        /// </summary>
        private const string DEFAULT_MAX_ICON_IMAGE_PATH_LENGTH = "260";

        /// <summary>
        /// OutputBar.xmlのアイコンのコメントの最大長のデフォルト値。
        /// </summary>
        private const string DEFAULT_MAX_ICON_DISPLAY_LENGTH = "40";

        /// <summary>
        /// OutputBar.xmlの機器監視間隔のデフォルト値。
        /// </summary>
        private const string DEFAULT_DEVICE_MONITOR_TIME = "30";

        /// <summary>
        /// OutputBar.xmlの印刷メッセージ表示間隔のデフォルト値。
        /// </summary>
        private const string DEFAULT_PRINT_MESSAGE_INTERVAL = "60";

        /// <summary>
        /// OutputBar.xmlのファックスメッセージ表示間隔のデフォルト値。
        /// </summary>
        private const string DEFAULT_FAX_MESSAGE_INTERVAL = "60";

        /// <summary>
        /// OutputBar.xmlのRemoteUIのURLのヘッダ部分のデフォルト値。
        /// </summary>
        private const string DEFAULT_REMOTE_UI_HEADER = "http://";

        /// <summary>
        /// OutputBar.xmlのiwbファイルの出力プロセスのパスのデフォルト値。
        /// </summary>
        private const string DEFAULT_IWB_EDITOR_OUTPUT_PROCESS_PATH = "iWBEditorOutputProcess.exe";

        /// <summary>
        /// OutputBar.xmlの改製編集起動時のオプション（/pt）のデフォルト値。
        /// </summary>
        private const string DEFAULT_BINDER_EDITOR_PRINT = "/pt";

        /// <summary>
        /// OutputBar.xmlの改製編集起動時のオプション（/fax）のデフォルト値。
        /// </summary>
        private const string DEFAULT_BINDER_EDITOR_FAX = "/fax";

        /// <summary>
        /// OutputBar.xmlの改製編集起動時のオプション（/ni）のデフォルト値。
        /// </summary>
        private const string DEFAULT_BINDER_EDITOR_BINDER = "/ni";

        /// <summary>
        /// ファックス送信のアドレス追加チェックボックスの値のデフォルト値。
        /// </summary>
        private const string DEFAULT_FAX_SEND_DIALOG_ADDRESS_ADD = "True";

        #endregion

        #region 公開メソッド

        /// <summary>
        /// 引数で指定された数値データを返す。
        /// </summary>
        /// <param name="dataType">数値データタイプ。</param>
        /// <returns>数値データ。</returns>
        public int GetNumericData(DtOutputBarNumericData dataType)
        {
            // result stays null when the data type matches no branch. That case reaches the return
            // of 0 below.
            string result = null;
            try
            {
                // The start entry is written before any lookup. The matching end entry sits in
                // finally, so it is logged even when parsing throws.
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("GetNumericData"),
                    "DataType={0}", dataType);
                
                if (dataType == DtOutputBarNumericData.MaxIconCount)
                {
                    // getTargetNodeValue returns null when the document failed to load, the root
                    // is not OutputBar, the element is absent or its last child has no value, and
                    // each of these cases takes the default. For example,
                    // <MaxIconCount>25</MaxIconCount> yields 25, and a missing element yields 20.
                    result = getTargetNodeValue(XML_NODE_MAX_ICON_COUNT);

                    if (result == null)
                    {
                        result = DEFAULT_MAX_ICON_COUNT;
                    }
                }
                else if (dataType == DtOutputBarNumericData.MaxIconImagePathLength)
                {
                    result = getTargetNodeValue(XML_NODE_MAX_ICON_IMAGE_PATH_LENGTH);

                    if (result == null)
                    {
                        result = DEFAULT_MAX_ICON_IMAGE_PATH_LENGTH;
                    }
                }
                else if (dataType == DtOutputBarNumericData.MaxIconDisplayLength)
                {
                    result = getTargetNodeValue(XML_NODE_MAX_ICON_DISPLAY_LENGTH);

                    if (result == null)
                    {
                        result = DEFAULT_MAX_ICON_DISPLAY_LENGTH;
                    }
                }
                else if (dataType == DtOutputBarNumericData.DeviceMonitorTime)
                {
                    result = getTargetNodeValue(XML_NODE_DEVICE_MONITOR_TIME);

                    if (result == null)
                    {
                        result = DEFAULT_DEVICE_MONITOR_TIME;
                    }
                }
                else if (dataType == DtOutputBarNumericData.PrintMessageInterval)
                {
                    result = getTargetNodeValue(XML_NODE_PRINT_MESSAGE_INTERVAL);

                    if (result == null)
                    {
                        result = DEFAULT_PRINT_MESSAGE_INTERVAL;
                    }
                }
                else if (dataType == DtOutputBarNumericData.FaxMessageInterval)
                {
                    result = getTargetNodeValue(XML_NODE_FAX_MESSAGE_INTERVAL);

                    if (result == null)
                    {
                        result = DEFAULT_FAX_MESSAGE_INTERVAL;
                    }
                }

                // Every matched branch has already replaced null with a default, so the empty case
                // comes from an unmatched type or a node whose value is an empty string.
                if (!string.IsNullOrEmpty(result))
                {
                    // Text that is not a whole number, or is outside the int range, throws
                    // FormatException or OverflowException here. Nothing in this method catches
                    // it, so it reaches the caller after the finally logs the raw string.
                    return int.Parse(result, CultureInfo.InvariantCulture);
                }

                // 結果がnullもしくは空の場合は0を返す。
                return 0;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("GetNumericData"),
                        "Result={0}", result);
            }
        }

        /// <summary>
        /// 引数で指定されたBool値データを返す。
        /// </summary>
        /// <param name="dataType">Bool値データタイプ。</param>
        /// <returns>Bool値データ。</returns>
        public bool GetBooleanData(DtOutputBarBooleanData dataType)
        {
            string result = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("GetBooleanData"),
                    "DataType={0}", dataType);

                if (dataType == DtOutputBarBooleanData.FaxSendDialogAddressAdd)
                {
                    // The same fallback applies here: a missing element gives the default "True",
                    // which parses to true.
                    result = getTargetNodeValue(XML_NODE_FAX_SEND_DIALOG_ADDRESS_ADD);

                    if (result == null)
                    {
                        result = DEFAULT_FAX_SEND_DIALOG_ADDRESS_ADD;
                    }
                }

                if (!string.IsNullOrEmpty(result))
                {
                    // Boolean.Parse accepts True or False in any letter case, with surrounding
                    // white space. Any other text throws FormatException to the caller.
                    return Boolean.Parse(result);
                }

                // 結果がnullもしくは空の場合はfalseを返す。
                return false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("GetBooleanData"),
                        "Result={0}", result);
            }
        }

        /// <summary>
        /// 引数で指定された文字列データを返す。
        /// </summary>
        /// <param name="dataType">文字列データタイプ。</param>
        /// <returns>文字列データ。</returns>
        public string GetStringData(DtOutputBarStringData dataType)
        {
            string result = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("GetStringData"),
                    "DataType={0}", dataType);

                if (dataType == DtOutputBarStringData.BinderEditor)
                {
                    // Each string branch returns the element's value when one is present and
                    // otherwise a built-in default. For BinderEditor that default is a literal
                    // executable name rather than a named constant.
                    result = getTargetNodeValue(XML_NODE_BINDER_EDITOR);

                    if (result == null)
                    {
                        result = "elroVo.Editor.Integrate.EditorProcess.exe";
                    }
                }
                else if (dataType == DtOutputBarStringData.BinderEditorPrintOption)
                {
                    result = getTargetNodeValue(XML_NODE_BINDER_EDITOR_PRINT);

                    if (result == null)
                    {
                        result = DEFAULT_BINDER_EDITOR_PRINT;
                    }
                }
                else if (dataType == DtOutputBarStringData.BinderEditorFaxOption)
                {
                    result = getTargetNodeValue(XML_NODE_BINDER_EDITOR_FAX);

                    if (result == null)
                    {
                        result = DEFAULT_BINDER_EDITOR_FAX;
                    }
                }
                else if (dataType == DtOutputBarStringData.BinderEditorBinderOption)
                {
                    result = getTargetNodeValue(XML_NODE_BINDER_EDITOR_BINDER);

                    if (result == null)
                    {
                        result = DEFAULT_BINDER_EDITOR_BINDER;
                    }
                }
                else if (dataType == DtOutputBarStringData.RemoteUIHeader)
                {
                    result = getTargetNodeValue(XML_NODE_REMOTE_UI_HEADER);

                    if (result == null)
                    {
                        result = DEFAULT_REMOTE_UI_HEADER;
                    }
                }
                else if (dataType == DtOutputBarStringData.IWBEditorOutputProcessPath)
                {
                    result = getTargetNodeValue(XML_NODE_IWB_EDITOR_OUTPUT_PROCESS_PATH);

                    if (result == null)
                    {
                        result = DEFAULT_IWB_EDITOR_OUTPUT_PROCESS_PATH;
                    }
                }

                // The chosen value always goes through the shared TrimString helper, whether it
                // came from the file or from a default. An unmatched data type passes null to it.
                result = CDtOutputBarCommon.TrimString(result);
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("GetStringData"),
                        "Result={0}", result);
            }
        }

        /// <summary>
        /// 引数で指定された文字列データを返す。
        /// </summary>
        /// <param name="dataType">文字列データタイプ。</param>
        /// <returns>文字列データ。</returns>
        public string[] GetStringsData(DtOutputBarStringsData dataType)
        {
            // result stays null when no branch matches, and the end log then reports a count of 0.
            string[] result = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("GetStringsData"),
                    "DataType={0}", dataType);

                if (dataType == DtOutputBarStringsData.OutputBarIconExtendXmls)
                {
                    // getTargetNodeValues returns each matching element's trimmed last-child value
                    // in document order. It returns null when the root element is not OutputBar,
                    // and an empty array when the document failed to load.
                    result = getTargetNodeValues(XML_NODE_ICON_EXTEND_XML);
                }
                else if (dataType == DtOutputBarStringsData.DefaultOutputBarExtendXmls)
                {
                    result = getTargetNodeValues(XML_NODE_DEFAULT_EXTEND_XML);
                }
                else if (dataType == DtOutputBarStringsData.DesktopWriterDrivers)
                {
                    result = getTargetNodeValues(XML_NODE_DESKTOP_WRITER_DRIVER);
                }
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("GetStringsData"),
                        "ResultCount={0}", result != null ? result.Length : 0);
            }
        }

        /// <summary>
        /// 引数で指定されたテーブルデータを返す。
        /// </summary>
        /// <param name="dataType">テーブルデータタイプ。</param>
        /// <returns>テーブルデータ。</returns>
        public IDictionary<string, int> GetTableData(DtOutputBarStringIntTableData dataType)
        {
            // The dictionary is created before any lookup, so callers get an empty table, not
            // null, when the file did not load or no entry qualifies.
            IDictionary<string, int> result = new Dictionary<string, int>();
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("GetTableData"),
                    "DataType={0}", dataType);

                if (dataType == DtOutputBarStringIntTableData.AbkFileTransTable)
                {
                    IXPathNavigable[] tableData = getTargetNodes(XML_NODE_TRANS_TABLE);
                    if (tableData != null)
                    {
                        foreach (XmlNode item in tableData)
                        {
                            XmlElement element = item as XmlElement;
                            // An entry counts only when it is an element whose first child node is
                            // CharSet with non-empty text. That text becomes the key and the
                            // CodePage attribute becomes the value. For example, <TransTable
                            // CodePage="65001"><CharSet>utf-8</CharSet></TransTable> adds utf-8 →
                            // 65001.
                            if ((item.HasChildNodes && item.FirstChild.Name.Equals(XML_NODE_CHAR_SET) &&
                                 !string.IsNullOrEmpty(item.FirstChild.InnerText)) &&
                                element != null)
                            {
                                string attrCodePage = element.GetAttribute(XML_ATTR_CODE_PAGE);
                                try
                                {
                                    // GetAttribute returns an empty string when CodePage is
                                    // absent, so such entries are skipped without a log entry.
                                    if (!string.IsNullOrEmpty(attrCodePage))
                                    {
                                        // A non-numeric or out-of-range CodePage is logged by the
                                        // catches below. Only that entry is dropped, and the loop
                                        // goes on.
                                        int codePage = int.Parse(attrCodePage, CultureInfo.InvariantCulture);
                                        string charSet = item.FirstChild.InnerText;
                                        // Keys must be distinct. A repeated CharSet text makes Add
                                        // throw ArgumentException, which neither catch here
                                        // handles, so it leaves the method.
                                        result.Add(charSet, codePage);
                                    }
                                }
                                catch (FormatException e)
                                {
                                    CDtDefines.Logger.LogErrorException(e);
                                }
                                catch (OverflowException e)
                                {
                                    CDtDefines.Logger.LogErrorException(e);
                                }
                            }
                        }
                    }
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("GetTableData"),
                        "ResultCount={0}", result.Count);
            }
        }

        /// <summary>
        /// 引数で指定されたテーブルデータを返す。
        /// </summary>
        /// <param name="dataType">テーブルデータタイプ。</param>
        /// <returns>テーブルデータ。</returns>
        public IDictionary<string, string> GetTableData(DtOutputBarStringStringTableData dataType)
        {
            IDictionary<string, string> result = new Dictionary<string, string>();
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("GetTableData"),
                    "DataType={0}", dataType);

                if (dataType == DtOutputBarStringStringTableData.PrintProcessTable)
                {
                    IXPathNavigable[] tableData = getTargetNodes(XML_NODE_PRINT_PROCESS_APP);
                    if (tableData != null)
                    {
                        foreach (XmlNode item in tableData)
                        {
                            XmlElement element = item as XmlElement;
                            // Each App element must have an Argument element as its first child,
                            // with non-empty text. Its Name attribute supplies the key and the
                            // Argument text the value.
                            if ((item.HasChildNodes && item.FirstChild.Name.Equals(XML_NODE_ARGUMENT) &&
                                 !string.IsNullOrEmpty(item.FirstChild.InnerText)) &&
                                 element != null)
                            {
                                string attrExeName = element.GetAttribute(XML_ATTR_EXE_NAME);
                                try
                                {
                                    if (!string.IsNullOrEmpty(attrExeName))
                                    {
                                        // Keys are upper-cased with the invariant culture, so
                                        // Name="print.exe" and Name="PRINT.EXE" both map to
                                        // PRINT.EXE. The second of them makes Add throw
                                        // ArgumentException, which is logged, and the first one's
                                        // argument is kept.
                                        result.Add(attrExeName.ToUpperInvariant(), item.FirstChild.InnerText);
                                    }
                                }
                                catch (ArgumentException e)
                                {
                                    CDtDefines.Logger.LogErrorException(e);
                                }
                                catch (NotSupportedException e)
                                {
                                    CDtDefines.Logger.LogErrorException(e);
                                }
                            }
                        }
                    }
                }
                else if (dataType == DtOutputBarStringStringTableData.DriverForFaxLibrary)
                {
                    IXPathNavigable[] tableData = getTargetNodes(XML_NODE_FAX_LIBRARY_DRIVER);
                    if (tableData != null)
                    {
                        foreach (XmlNode item in tableData)
                        {
                            XmlElement element = item as XmlElement;
                            // The first child's name is not checked here. Any FaxDriver element
                            // whose first child has non-empty text qualifies, and that text
                            // becomes the key.
                            if ((item.HasChildNodes && !string.IsNullOrEmpty(item.FirstChild.InnerText)) && element != null)
                            {
                                string attrMinVersion = element.GetAttribute(XML_ATTR_MIN_VERSION);
                                try
                                {
                                    // An entry without a MinVersion attribute maps its driver name
                                    // to an empty string.
                                    if (attrMinVersion == null)
                                    {
                                        attrMinVersion = string.Empty;
                                    }

                                    // A repeated driver name throws ArgumentException, which is
                                    // logged. The first occurrence's MinVersion is kept.
                                    result.Add(item.FirstChild.InnerText, attrMinVersion);
                                }
                                catch (ArgumentException e)
                                {
                                    CDtDefines.Logger.LogErrorException(e);
                                }
                                catch (NotSupportedException e)
                                {
                                    CDtDefines.Logger.LogErrorException(e);
                                }
                            }
                        }
                    }
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("GetTableData"),
                    "ResultCount={0}", result.Count);
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// OutputBar.xmlを初期化する。
        /// </summary>
        private void initialize()
        {
            // A new document is created before loading because the load call receives the field by
            // ref.
            m_outputBarXml = new XmlDocument();
            try
            {
                CDtXmlFileAccess access = new CDtXmlFileAccess();
                access.LoadXmlFile(ref m_outputBarXml, CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + @"OutputBar.xml");
            }
            catch (XmlException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // On each of these load failures the error is logged and the document is set to
                // null. Every lookup checks for null, so the getters fall back to defaults or
                // empty results instead of throwing.
                m_outputBarXml = null;
            }
            catch (IOException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                m_outputBarXml = null;
            }
            catch (UnauthorizedAccessException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                m_outputBarXml = null;
            }
            catch (NotSupportedException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                m_outputBarXml = null;
            }
            catch (SecurityException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                m_outputBarXml = null;
            }
            catch (ArgumentException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                m_outputBarXml = null;
            }
        }

        /// <summary>
        /// 引数で指定されたノードにある値を返す。
        /// </summary>
        /// <param name="nodeName">値を取得するノード名。</param>
        /// <returns>取得した値。</returns>
        private string getTargetNodeValue(string nodeName)
        {
            if (m_outputBarXml != null)
            {
                // DocumentElement位置がノードでない場合は処理を終了する。
                XmlNode node = m_outputBarXml.DocumentElement;
                // The root must be named OutputBar. Otherwise no lookup is attempted and the
                // caller's default applies.
                if (node == null || !node.Name.Equals(XML_NODE_ROOT))
                {
                    return null;
                }

                // getTargetNode returns the first match in depth-first document order. If the name
                // occurs more than once, only the first occurrence is read.
                XmlNode targetNode = getTargetNode(nodeName, node) as XmlNode;
                if (targetNode != null && targetNode.HasChildNodes)
                {
                    // The last child's Value is used. For
                    // <DeviceMonitorTime>45</DeviceMonitorTime> that is the text node "45". If the
                    // last child is an element, its Value is null and the caller's default
                    // applies.
                    return targetNode.LastChild.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// 引数で指定されたノードにある値を返す。
        /// </summary>
        /// <param name="nodeName">値を取得するノード名。</param>
        /// <returns>取得した値。</returns>
        private string[] getTargetNodeValues(string nodeName)
        {
            List<string> result = new List<string>();

            if (m_outputBarXml != null)
            {
                // DocumentElement位置がノードでない場合は処理を終了する。
                XmlNode node = m_outputBarXml.DocumentElement;
                if (node == null || !node.Name.Equals(XML_NODE_ROOT))
                {
                    // A wrong root gives null here, but a document that failed to load gives an
                    // empty array further down. Callers therefore see both forms.
                    return null;
                }

                IXPathNavigable[] targetNodes = getTargetNodes(nodeName, node);
                // Each match adds its trimmed last-child value, and matches without children are
                // left out. The array can therefore be shorter than the number of matching
                // elements.
                foreach (XmlNode targetNode in targetNodes)
                {
                    if (targetNode != null && targetNode.HasChildNodes)
                    {
                        result.Add(CDtOutputBarCommon.TrimString(targetNode.LastChild.Value));
                    }
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// 指定されたノード名のノードを取得する。
        /// </summary>
        /// <param name="nodeName">ノード名。</param>
        /// <param name="targetNavi">検索のターゲットとなるNavigator。</param>
        /// <returns>指定されたノード名のノード。合致するものがなかった場合はnull。</returns>
        private IXPathNavigable getTargetNode(string nodeName, IXPathNavigable targetNavi)
        {
            // This is a pre-order depth-first search. The node itself is tested before its
            // children, and the first hit in any subtree ends the search.
            XmlNode newNode = targetNavi as XmlNode;
            if (newNode != null)
            {
                if (newNode.Name.Equals(nodeName))
                {
                    return newNode;
                }

                if (newNode.HasChildNodes)
                {
                    foreach (XmlNode item in newNode.ChildNodes)
                    {
                        XmlNode child = getTargetNode(nodeName, item) as XmlNode;
                        if (child != null)
                        {
                            return child;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 指定されたノード名の全てのノードを取得する。
        /// </summary>
        /// <param name="nodeName">ノード名。</param>
        /// <returns>指定されたノード名の全てのノード。指定されたノード名のノードがなかった場合はnull。</returns>
        private IXPathNavigable[] getTargetNodes(string nodeName)
        {
            if (m_outputBarXml != null)
            {
                // DocumentElement位置がノードでない場合は処理を終了する。
                XmlNode node = m_outputBarXml.DocumentElement;
                if (node == null || !node.Name.Equals(XML_NODE_ROOT))
                {
                    return null;
                }

                // This overload returns null for both a missing document and a wrong root, and the
                // table getters check for null before iterating.
                return getTargetNodes(nodeName, node);
            }

            return null;
        }

        /// <summary>
        /// 指定されたノード名の全てのノードを取得する。
        /// </summary>
        /// <param name="nodeName">ノード名。</param>
        /// <param name="targetNavi">検索のターゲットとなるNavigator。</param>
        /// <returns>指定されたノード名の全てのノード。</returns>
        private IXPathNavigable[] getTargetNodes(string nodeName, IXPathNavigable targetNavi)
        {
            // Every node with the name is collected in document order, including matches nested
            // inside other matches. A call on a leaf returns an empty array, never null.
            List<IXPathNavigable> result = new List<IXPathNavigable>();

            XmlNode newNode = targetNavi as XmlNode;
            if (newNode != null)
            {
                if (newNode.Name.Equals(nodeName))
                {
                    result.Add(newNode);
                }

                if (newNode.HasChildNodes)
                {
                    foreach (XmlNode item in newNode.ChildNodes)
                    {
                        IXPathNavigable[] childs = getTargetNodes(nodeName, item);
                        if (childs != null)
                        {
                            result.AddRange(childs);
                        }
                    }
                }
            }

            return result.ToArray();
        }

        #endregion
    }
}
