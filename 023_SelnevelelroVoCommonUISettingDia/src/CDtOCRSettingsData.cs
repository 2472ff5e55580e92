/*
 * Loads the OCR language choices from an XML file under the common application data folder and
 * exposes them through a single instance created on first use. The private constructor reads the
 * file once. On a missing file, a format problem or any exception, the partly filled list is
 * cleared and IsEnabled stays false; otherwise IsEnabled becomes true. DefaultOCRLanguage takes
 * the ID stored in the application resource "GL_OCR_Default" and maps it through the loaded list.
 * The loader uses that same lookup to reject a file that does not contain the default ID. The
 * expected shape is an Area root holding an OCR node, whose DisplayLanguageItems holds Item
 * elements with ID and value attributes.
 */
namespace Selnevel.elroVo.CommonUI.SettingDialog
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Windows;
    using System.Xml;
    using Selnevel.iW.Common.Library.IO;
    using Selnevel.iW.Common.Library.Data;
    using Selnevel.elroVo.DocumentModel.Common;
    using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
    using System.Diagnostics.CodeAnalysis;

	/// <summary>
    /// OCRカスタマイズ機能用設定データ
	/// </summary>
	public sealed class CDtOCRSettingsData
    {
        /// <summary>
        /// OCRカスタマイズファイルパス
        /// </summary>
        public static readonly string DEFAULT_AREA_FUNCTION_LIST_FILEPATH = CIwAppEnvironment.GetCommonAppDataPath("Common") + Path.DirectorySeparatorChar + "AreaFunctionList.xml";

        /// <summary>
        /// XML定数：ルートドキュメント
        /// </summary>
        public const string XML_ROOT_DOCUMENT = "Area";

        /// <summary>
        /// XML定数：OCRノード
        /// </summary>
        private const string XML_NODE_OCR = "OCR";

        /// <summary>
        /// XML定数：言語リスト
        /// </summary>
        private const string XML_ELEMENT_DISPLAY_LANGUAGEITEMS = "DisplayLanguageItems";

        /// <summary>
        /// XML定数：アイテム
        /// </summary>
        private const string XML_ELEMENT_ITEM = "Item";

        /// <summary>
        /// XML定数：値
        /// </summary>
        private const string XML_ATTRIBUTE_VALUE = "value";

        /// <summary>
        /// XML定数：言語タイプ
        /// </summary>
        private const string XML_ATTRIBUTE_ID = "ID";

        /// <summary>
        /// インスタンス
        /// </summary>
        private static CDtOCRSettingsData s_instance = null;

        /// <summary>
        /// 有効・無効
        /// </summary>
        private bool m_isEnabled = false;

        /// <summary>
        /// 言語リスト
        /// </summary>
        private Dictionary<string, DtOCRLanguage> m_displayLanguageItems = new Dictionary<string, DtOCRLanguage>();

        /// <summary>
        /// Instance
        /// </summary>
        public static CDtOCRSettingsData Instance
        {
            // The first access runs the constructor and so reads the file. Every later access
            // returns that same object, so the file is not read again.
            get
            {
                if (s_instance == null)
                {
                    s_instance = new CDtOCRSettingsData();
                }
                return s_instance;
            }
        }

        /// <summary>
        /// ファイルの使用可能を取得
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return m_isEnabled;
            }
        }

        /// <summary>
        /// 言語リスト取得
        /// </summary>
        public Dictionary<string, DtOCRLanguage> DisplayLanguageItems 
        {
            get
            {
                // Returns the dictionary the loader filled, keyed by the Item ID attribute with
                // the parsed language as the value. CDtWordSettingsData also uses each key as a
                // resource key for the display name.
                return m_displayLanguageItems;
            }
        }

        /// <summary>
        /// デフォルト言語
        /// </summary>
        public DtOCRLanguage DefaultOCRLanguage
        {
            // The resource value is an ID in DisplayLanguageItems, not a language name. If the
            // resource holds an ID that the file lists, that entry's language is returned. A
            // missing resource, an empty string or an unknown ID does not produce a listed
            // language.
            get
            {
                // GL_OCR_Default = DisplayLanguageItemsの項目名
                DtOCRLanguage ret = DtOCRLanguage.None;
                try
                {
                    // TryFindResource gives null for an absent key, and the as cast turns a
                    // non-string resource into null; both skip the lookup and leave ret as None.
                    var defaultLanguageID = Application.Current.TryFindResource("GL_OCR_Default") as string;
                    if (!string.IsNullOrEmpty(defaultLanguageID))
                    {
                        // On a miss, TryGetValue overwrites ret with the enum's default value
                        // rather than leaving the None assigned above.
                        m_displayLanguageItems.TryGetValue(defaultLanguageID, out ret);
                    }
                }
                catch (ArgumentNullException ex)
                {
                    // The exception is logged and swallowed, so the getter returns whatever ret
                    // holds instead of throwing.
                    CDtDefines.Logger.LogErrorException(ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtOCRSettingsData()
        {
            // ファイルの有効性を取得
            readAreaFunctionListFile();
        }

        /// <summary>
        /// OCRカスタマイズファイルを読み込む
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void readAreaFunctionListFile()
        {
            // An empty message means success. Every failure path assigns a message before leaving,
            // and the finally block uses it to choose between clearing the list and enabling.
            string errorMessage = string.Empty;
            try
            {
                // A missing file is not treated as an exception: it reaches the else branch, logs
                // a message and leaves IsEnabled false.
                if (File.Exists(DEFAULT_AREA_FUNCTION_LIST_FILEPATH))
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    // Any exception raised while loading is caught below as a general read
                    // failure.
                    CIwFile.Load(ref xmlDocument, DEFAULT_AREA_FUNCTION_LIST_FILEPATH, false);

                    // ルート取得
                    XmlNode areaRoot = xmlDocument[XML_ROOT_DOCUMENT];
                    // The indexer returns the first child element with that name, or null if there
                    // is none.
                    if (areaRoot == null)
                    {
                        errorMessage = "XML File Format Error";
                        // A return inside the try still runs the finally block, which logs this
                        // message and clears the list.
                        return;
                    }

                    // OCR設定ノード
                    XmlNode ocrSettingsNode = areaRoot[XML_NODE_OCR];
                    if (ocrSettingsNode == null)
                    {
                        errorMessage = "OCRSettings node is not Exist";
                        return;
                    }

                    // Only children named DisplayLanguageItems are read, and other children of OCR
                    // are ignored. If several DisplayLanguageItems nodes exist, their items all go
                    // into one dictionary.
                    foreach (XmlNode node in ocrSettingsNode.ChildNodes)
                    {
                        // 言語リスト
                        if (node.Name.Equals(XML_ELEMENT_DISPLAY_LANGUAGEITEMS))
                        {
                            // Item取得
                            if (node.ChildNodes == null)
                            {
                                errorMessage = "DisplayLanguageItems node is not Exist";
                                return;
                            }
                            // Each child is taken as an item without checking its element name.
                            foreach (XmlNode item in node.ChildNodes)
                            {
                                XmlAttribute attributeValue = item.Attributes[XML_ATTRIBUTE_VALUE];
                                XmlAttribute attributeId    = item.Attributes[XML_ATTRIBUTE_ID];

                                // Loading stops at the first item missing either attribute, and
                                // the finally block discards the items already added.
                                if (attributeValue == null || attributeId == null)
                                {
                                    errorMessage = "Item Attribute is not Exist";
                                    return;
                                }
                                // Dictionary.Add throws on a duplicate ID. Enum.Parse throws on
                                // text that is neither a member name nor a number. Both end in the
                                // general catch, so one bad item disables the whole list.
                                m_displayLanguageItems.Add(Convert.ToString(attributeId.Value, CultureInfo.InvariantCulture), (DtOCRLanguage)Enum.Parse(typeof(DtOCRLanguage), attributeValue.Value));
                            }
                        }
                    }
                    
                    // 言語リストが無いまたはデフォルト設定が無い場合エラー
                    if (m_displayLanguageItems.Count <= 0 || DtOCRLanguage.None.Equals(DefaultOCRLanguage))
                    {
                        // The default lookup runs against the list just built. A file with three
                        // valid items is still rejected if the resource's default ID is not among
                        // them.
                        errorMessage = "Item Attribute is not Exist";
                        return;
                    }
                }
                else
                {
                    errorMessage = "AreaFunctionList is not Found";
                }                
            }
            catch (Exception)
            {
                // The exception's detail is dropped, and only this fixed text is logged.
                errorMessage = "Failed to readAreaFunctionListFile()";
            }
            finally
            {
                // This block runs on every exit path, including the early returns above.
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    // On failure the list is emptied, so callers do not see a partial set, and
                    // m_isEnabled keeps its initial false.
                    CDtDefines.Logger.LogError(errorMessage);
                    // リスト取得クリア
                    if (0 < m_displayLanguageItems.Count) m_displayLanguageItems.Clear();
                }
                else
                {
                    // 取得成功
                    m_isEnabled = true;
                }
            }
        }
	}
}
