/*
 * Reads whether Word and Excel OOXML output are enabled and exposes the two flags through one
 * lazily created instance. The private constructor parses the file named by
 * CDtOCRSettingsData.DEFAULT_AREA_FUNCTION_LIST_FILEPATH. It expects an Area root with OOXMLWord
 * and OOXMLExcel children, each holding an IsEnabled element. A missing file or node, or an
 * exception during the read, is logged and leaves both flags false. A successful read is still
 * forced to false for both when CDtOCRSettingsData.Instance.IsEnabled is false.
 */
using System;
using System.IO;
using System.Security.Permissions;
using System.Xml;
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;

namespace Selnevel.elroVo.CommonUI.SettingDialog
{
    /// <summary>
    /// CDtOOXMLDataクラス
    /// </summary>
    public sealed class CDtOOXMLData
    {
        #region [const]
        private const string XML_NODE_OOXML_WORD = "OOXMLWord";
        private const string XML_NODE_OOXML_EXCEL = "OOXMLExcel";
        private const string XML_NODE_ISENABLED = "IsEnabled";
        #endregion

        #region [field]
        private bool m_isEnabledWord = false;
        private bool m_isEnabledExcel = false;
        #endregion

        #region [static]
        /// <summary>
        /// Created on the first Instance read and kept in this static field, so the file is parsed
        /// only when that first instance is built.
        /// </summary>
        private static CDtOOXMLData s_instance = null;
        #endregion

        #region [property]
        /// <summary>
        /// OOXML出力設定を取得する。
        /// </summary>
        public static CDtOOXMLData Instance
        {
            get
            {
                if(s_instance == null)
                {
                    s_instance = new CDtOOXMLData();
                }
                return s_instance;
            }
        }

        /// <summary>
        /// Word形式の出力が有効であるかをを取得する。
        /// </summary>
        public bool IsEnabledWord
        {
            get
            {
                return m_isEnabledWord;
            }
        }

        /// <summary>
        /// Excel形式の出力が有効であるかを取得する。
        /// </summary>
        public bool IsEnabledExcel
        {
            get
            {
                return m_isEnabledExcel;
            }
        }
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtOOXMLData()
        {
            // エリア機能有効リストの読込み
            readAreaFunctionListFile();
        }

        /// <summary>
        /// エリア機能有効リストを読み込む
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SecurityPermissionAttribute(SecurityAction.Demand)]
        private void readAreaFunctionListFile()
        {
            string logMessage = string.Empty;
            // Each early return sets logMessage first. The finally block still runs after those
            // returns and treats a non-empty message as the failure signal.
            try
            {
                if (File.Exists(CDtOCRSettingsData.DEFAULT_AREA_FUNCTION_LIST_FILEPATH) == true)
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    CIwFile.Load(ref xmlDoc, CDtOCRSettingsData.DEFAULT_AREA_FUNCTION_LIST_FILEPATH, false);

                    XmlNode areaNode = xmlDoc[@"Area"];
                    if (null == areaNode)
                    {
                        logMessage = "XML File Format Error";
                        return;
                    }
                    XmlNode wordNode = areaNode[XML_NODE_OOXML_WORD];
                    if (null == wordNode)
                    {
                        logMessage = XML_NODE_OOXML_WORD + " node is not Exist";
                        return;
                    }
                    // Word's flag may already be true here, yet the finally block resets it if the
                    // Excel node is missing. Example: Word IsEnabled true with no OOXMLExcel node
                    // ends with both Word and Excel false.
                    m_isEnabledWord = getIsEnabled(wordNode);

                    XmlNode excelNode = areaNode[XML_NODE_OOXML_EXCEL];
                    if (null == excelNode)
                    {
                        logMessage = XML_NODE_OOXML_EXCEL + " node is not Exist";
                        return;
                    }
                    m_isEnabledExcel = getIsEnabled(excelNode);
                }
                else
                {
                    logMessage = "AreaFunctionList is not Found";
                }
            }
            catch (Exception)
            {
                // Covers load and parse failures, including the FormatException that bool.Parse in
                // getIsEnabled raises for text other than true or false.
                logMessage = "Failed to readAreaFunctionListFile()";
            }
            finally
            {
                // An empty message means the Area, OOXMLWord and OOXMLExcel nodes were all found
                // and both values parsed.
                if (logMessage.Equals(string.Empty) == false)
                {
                    CDtDefines.Logger.LogError(logMessage);
                    m_isEnabledWord = false;
                    m_isEnabledExcel = false;
                }
                else
                {
                    // 認識結果生成自体が無効の場合、OOXMLは無効とする
                    if (CDtOCRSettingsData.Instance.IsEnabled == false)
                    {
                        // Reached only after a complete read: even then, OCR being disabled turns
                        // both outputs off.
                        m_isEnabledWord = false;
                        m_isEnabledExcel = false;
                    }
                }
            }
        }

        /// <summary>
        /// 有効設定を取得する
        /// </summary>
        /// <param name="i_ooxmlNode">対象XmlNode</param>
        /// <returns>有効設定</returns>
        private static bool getIsEnabled(XmlNode i_ooxmlNode)
        {
            // 有効設定が見つからない場合、無効とする
            bool isEnabled = false;

            // Only direct children are scanned, and the first IsEnabled element wins. bool.Parse
            // accepts true or false in any letter case with surrounding white space; any other
            // text throws to the caller.
            foreach (XmlNode node in i_ooxmlNode.ChildNodes)
            {
                if (node.Name.Equals(XML_NODE_ISENABLED))
                {
                    isEnabled = bool.Parse(node.InnerText);
                    break;
                }
            }

            // A node with no IsEnabled child yields false.
            return isEnabled;
        }
    }
}
