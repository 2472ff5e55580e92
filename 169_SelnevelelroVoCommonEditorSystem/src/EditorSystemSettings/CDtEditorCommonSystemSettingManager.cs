/*
 * Keeps the editor-wide settings in four static properties and saves them to an XML file under the
 * local application data folder. Open and Reload parse that file into the properties. Save first
 * changes the properties from a dictionary and then rewrites the whole file from all four values;
 * CreateDefaultSettingsFile builds an edition-dependent dictionary and hands it to Save.
 * ExportSystemSetting and ImportSystemSetting copy a settings file out or in and turn failures
 * into result codes. ExistsSaveDestinationSettings reports whether the file holds at least one
 * usable destination item. Until a read or a save, the properties keep their initializer defaults.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Common;

namespace Selnevel.elroVo.Common.EditorSystemSettingsPlugin.EditorSystemSettings
{
    using CDtDefines = Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Common.CDtDefines;
    /// <summary>
    /// All state is static, so every caller in the process shares the same four values and the same
    /// file path.
    /// </summary>
    public static class CDtEditorCommonSystemSettingManager
    {
        /// <summary>
        /// 本クラスの名称
        /// </summary>
        private const string CLASS_NAME = "CDtEditorCommonSystemSettingManager";

        /// <summary>
        /// 編集Editor共通システム設定ファイルのパス
        /// </summary>
        private static readonly string XML_EDITOR_SETTINGS_FILEPATH =
            CIwAppEnvironment.GetLocalAppDataPath("IntegrateEditor") +
            Path.DirectorySeparatorChar +
            "EditorSettings.xml";

        /// <summary>
        /// ドキュメントのノード名
        /// </summary>
        private const string ELEMENT_DOCUMENT = "configuration";

        /// <summary>
        /// 保存先表示設定のノード名
        /// </summary>
        private const string XML_NODE_VISIBLE_DESTINATION = "VisibleSaveDestination";

        /// <summary>
        /// 保存先表示設定アイテムのノード名
        /// </summary>
        private const string XML_NODE_ITEM = "Item";

        /// <summary>
        /// 保存先設定アイテムのプロパティ名
        /// </summary>
        private const string XML_ATTRIBUTE_PROPERTY = "property";

        /// <summary>
        /// 保存先設定アイテムの値
        /// </summary>
        private const string XML_ATTRIBUTE_VALUE = "value";

        /// <summary>
        /// Libraryのノード名
        /// </summary>
        private const string XML_NODE_LIBRARY = "Library";

        /// <summary>
        /// WindowsFolderのノード名
        /// </summary>
        private const string XML_NODE_WINDOWSFOLDER = "WindowsFolder";

        /// <summary>
        /// Thereforeノード名
        /// </summary>
        private const string XML_NODE_THEREFORE = "Therefore";

		/// <summary>
        /// IWBスコープ以外の情報を含むPDFに対するメッセージを表示しない設定ノード名
        /// </summary>
        private const string XML_NODE_IGNORE_MSG_PDF_HAS_INFO_OF_ONLYIWBSCOPE =
            "IgnoreMsgPdfHasInfoOfOnlyIwbScope";

        #region プロパティ

        /// <summary>
        /// 設定ファイルパス
        /// </summary>
        public static string SettingPath
        {
            get
            {
                // The path is built once in the static initializer, so this returns the same
                // string for the life of the process.
                return XML_EDITOR_SETTINGS_FILEPATH;
            }
        }

        /// <summary>
        /// Libraryを表示状態か判定
        /// </summary>
        public static bool IsVisibleLibraryDestination { get; private set; } = true;

        /// <summary>
        /// WindowsFolderを表示状態か判定
        /// </summary>
        public static bool IsVisibleWindowsFolderDestination { get; private set; } = true;

        /// <summary>
        /// Thereforeを表示状態か判定
        /// </summary>
        public static bool IsVisibleThereforeDestination { get; private set; } = false;

        /// <summary>
        /// IWBスコープ以外の情報を含むPDFに対するメッセージを表示しない設定かどうか
        /// </summary>
        public static bool IsIgnoreMsgPdfHasInfoOfOnlyIwbScope{ get; private set; } = false;

        #endregion

        /// <summary>
        /// 編集Editor共通システム設定を読込み
        /// </summary>
        public static void Open()
        {
            // The name is computed once so that the start and end log entries carry the same
            // label.
            string METHOD_NAME = CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(METHOD_NAME);

                // readEditorSettingsFile catches and logs its own exceptions, so Open never fails
                // on a missing or malformed file. Any setting the file lacks keeps its current
                // value.
                readEditorSettingsFile();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(METHOD_NAME);
            }
        }

        /// <summary>
        /// 編集Editor共通システム設定を読込み
        /// </summary>
        public static void Reload()
        {
            string METHOD_NAME = CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(METHOD_NAME);

                // Does the same work as Open. Values that are missing from the file are not reset
                // to their defaults, so the last value read or saved stays in effect.
                readEditorSettingsFile();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(METHOD_NAME);
            }
        }

        /// <summary>
        /// デフォルト(インストール後の状態)になるようにシステム設定ファイルを作成する
        /// </summary>
        public static void CreateDefaultSettingsFile()
        {
            string METHOD_NAME = CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(METHOD_NAME);

                // IsIgnoreMsgPdfHasInfoOfOnlyIwbScope is left out of the dictionary, so Save keeps
                // its current value and still writes it to the file.
                var settings = new Dictionary<DtEditorCommonSystemSettingsKind, bool>();
                settings.Add(DtEditorCommonSystemSettingsKind.IsVisibleWindowsFolderDestination, true);

                // 標準版か確認
                if (Selnevel.elroVo.Common.SystemSettings.Common.CDtDefines.IsStandardEdition)
                {
                    // Standard edition example: Library=True, WindowsFolder=True, Therefore=False.
                    // Other editions get Library=False, WindowsFolder=True, Therefore=True.
                    settings.Add(DtEditorCommonSystemSettingsKind.IsVisibleLibraryDestination, true);
                    settings.Add(DtEditorCommonSystemSettingsKind.IsVisibleThereforeDestination, false);
                }
                else
                {
                    settings.Add(DtEditorCommonSystemSettingsKind.IsVisibleLibraryDestination, false);
                    settings.Add(DtEditorCommonSystemSettingsKind.IsVisibleThereforeDestination, true);
                }

                // Save updates the properties and then rewrites the file from them.
                Save(settings);
            }
            catch(Exception ex)
            {
                // Failures are only logged, so the caller cannot tell whether the default file was
                // written.
                CDtDefines.LOGGER.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(METHOD_NAME);
            }
        }

        /// <summary>
        /// 編集Editor共通システム設定を読込み
        /// </summary>
        private static void readEditorSettingsFile()
        {
            try
            {
                //編集Editor共通システム設定が存在するか
                if (File.Exists(XML_EDITOR_SETTINGS_FILEPATH))
                {
                    var xmlDocument = new XmlDocument();
                    // Only runs when the file exists. If the file is absent, every property keeps
                    // its current value.
                    CIwFile.Load(ref xmlDocument, XML_EDITOR_SETTINGS_FILEPATH, false);

                    // If the root element is missing, rootNode is null and the next lookup throws.
                    // The catch below handles this, and nothing else is read.
                    XmlNode rootNode = xmlDocument[ELEMENT_DOCUMENT];

                    //保存先表示設定ノード取得ノード取得
                    XmlNode xmlNode = rootNode[XML_NODE_VISIBLE_DESTINATION];

                    if (xmlNode != null)
                    {
                        // Each child is read through its attributes. A child that is not an
                        // element, or that lacks the property or value attribute, makes a lookup
                        // throw. That ends the whole read, and items already applied stay applied.
                        foreach (XmlNode itemNode in xmlNode.ChildNodes)
                        {
                            Boolean value = false;
                            XmlNode property = itemNode.Attributes.GetNamedItem(XML_ATTRIBUTE_PROPERTY);
                            XmlNode valueNode = itemNode.Attributes.GetNamedItem(XML_ATTRIBUTE_VALUE);

                            //設定値(true/false以外なら処理を飛ばす)
                            if (!Boolean.TryParse(valueNode.Value, out value))
                            {
                                continue;
                            }

                            // A property name that is not recognised is ignored. If the same name
                            // appears twice, the later item wins.
                            switch (property.Value)
                            {
                                case XML_NODE_LIBRARY:
                                    IsVisibleLibraryDestination = value;
                                    break;

                                case XML_NODE_WINDOWSFOLDER:
                                    IsVisibleWindowsFolderDestination = value;
                                    break;

                                case XML_NODE_THEREFORE:
                                    IsVisibleThereforeDestination = value;
                                    break;
                            }
                        }
                    }

					//*****************************************************************
                    //PDFに情報追加時に、
                    //IWBスコープ以外の情報を含むPDFに対するメッセージを表示しない設定を取得
                    //*****************************************************************
					XmlNode ignoreMsgNode = rootNode[XML_NODE_IGNORE_MSG_PDF_HAS_INFO_OF_ONLYIWBSCOPE];

                    // This element is optional. When it is absent, the flag keeps its current
                    // value.
                    if(ignoreMsgNode != null)
                    {
                        XmlAttribute ignoreMsgValue = ignoreMsgNode.Attributes[XML_ATTRIBUTE_VALUE];

                        if(ignoreMsgValue != null)
                        {
                            // Unlike the items above, a value that is not true/false here throws
                            // FormatException instead of being skipped. For example, value="1" is
                            // logged by the catch below, and the flag is left unchanged.
                            IsIgnoreMsgPdfHasInfoOfOnlyIwbScope = Convert.ToBoolean(ignoreMsgValue.Value, CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            catch (Exception exception)//本メソッドが失敗しても、継続可能は特定不能(SDD4.4-32参照)
            {
                // The exception is logged and swallowed, so callers get no signal that reading
                // failed.
                CDtDefines.LOGGER.LogErrorException(exception);
            }
        }

        /// <summary>
        /// 編集Editor共通システム設定をファイルに保存
        /// </summary>
        /// <param name="i_settings">設定</param>
        public static void Save(IDictionary<DtEditorCommonSystemSettingsKind, bool> i_settings)
        {
            string METHOD_NAME = CLASS_NAME + "." + CIwLogger.GetMethodName();

            try
            {
                // A null dictionary writes nothing and changes nothing. The finally block still
                // logs the function end, even though no start entry was logged.
                if (i_settings == null)
                {
                    CDtDefines.LOGGER.LogWarning("i_settings is null");
                    return;
                }

                // Logs the arguments as pairs, for example
                // "IsVisibleLibraryDestination=True,IsVisibleThereforeDestination=False".
                CDtDefines.LOGGER.LogFunctionStart(METHOD_NAME, "Argument1 = {0}", string.Join(",", i_settings.Select(x => x.Key.ToString() + "=" + x.Value.ToString())));

                // Only the keys that are present change their property. save writes all four
                // properties anyway, so absent keys are saved with their current values.
                foreach (var key in i_settings.Keys)
                {
                    switch (key)
                    {
						case DtEditorCommonSystemSettingsKind.IsIgnoreMsgPdfHasInfoOfOnlyIwbScope:
                            IsIgnoreMsgPdfHasInfoOfOnlyIwbScope = i_settings[key];
                            break;

                        case DtEditorCommonSystemSettingsKind.IsVisibleLibraryDestination:
                            IsVisibleLibraryDestination = i_settings[key];
                            break;

                        case DtEditorCommonSystemSettingsKind.IsVisibleWindowsFolderDestination:
                            IsVisibleWindowsFolderDestination = i_settings[key];
                            break;

                        case DtEditorCommonSystemSettingsKind.IsVisibleThereforeDestination:
                            IsVisibleThereforeDestination = i_settings[key];
                            break;

                        default:
                            // An unknown kind is logged, and the loop goes on with the remaining
                            // keys.
                            CDtDefines.LOGGER.LogError("Unexpected DtEditorCommonSystemSettingsKind");
                            break;
                    }
                }

                // There is no catch in Save, so an exception from save reaches the caller after
                // the properties have already changed. The in-memory values and the file can then
                // differ.
                save();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(METHOD_NAME);
            }
        }

        /// <summary>
        /// 編集Editor共通システム設定をファイルに保存
        /// </summary>
        private static void save()
        {
            //編集Editor共通システム設定保存
            var xmlDocument = new XmlDocument();

            // xml宣言
            XmlDeclaration xmlDec = xmlDocument.CreateXmlDeclaration("1.0", "UTF-8", null);

            // ルートノードElement
            XmlElement presetsElement = xmlDocument.CreateElement(ELEMENT_DOCUMENT);

            // The declaration is appended before the root element so that it comes first in the
            // written file.
            xmlDocument.AppendChild(xmlDec);
            xmlDocument.AppendChild(presetsElement);

            // Finds the root element that was just appended, which is the same node as
            // presetsElement.
            XmlNode rootNode = xmlDocument.SelectSingleNode(ELEMENT_DOCUMENT);

			//保存先XML作成
            setSaveDestinationXml(xmlDocument, rootNode);

            //情報追加時に、IWBスコープ以外の情報を含むPDFに対するメッセージを表示しない設定を作成
			setIgnoreMsgPdfHasInfoOfOnlyIwbScopeXml(xmlDocument, rootNode);

            //保存
            CIwFile.Save(xmlDocument, XML_EDITOR_SETTINGS_FILEPATH);
        }

        /// <summary>
        /// 保存先表示設定の作成
        /// </summary>
        /// <param name="xmlDocument">XMLドキュメント</param>
        /// <param name="rootNode">rootノード</param>
        private static void setSaveDestinationXml(XmlDocument xmlDocument, XmlNode rootNode)
        {
            //保存先表示設定ノード作成
            XmlNode xmlNode = xmlDocument.CreateNode(XmlNodeType.Element,
                                                    XML_NODE_VISIBLE_DESTINATION,
                                                    null);

            // Items are always written in the order Library, WindowsFolder, Therefore. The readers
            // match items by the property attribute, not by position.
            setSaveDestinationItem(xmlDocument, xmlNode, XML_NODE_LIBRARY, IsVisibleLibraryDestination);
            setSaveDestinationItem(xmlDocument, xmlNode, XML_NODE_WINDOWSFOLDER, IsVisibleWindowsFolderDestination);
            setSaveDestinationItem(xmlDocument, xmlNode, XML_NODE_THEREFORE, IsVisibleThereforeDestination);
            // The container is attached to the root only after all three items have been added to
            // it.
            rootNode.AppendChild(xmlNode);
        }

        /// <summary>
        /// 保存先表示設定アイテムの作成
        /// </summary>
        /// <param name="xmlDocument">XMLドキュメント</param>
        /// <param name="rootNode">ノード</param>
        /// <param name="property">アイテムのプロパティ名</param>
        /// <param name="value">アイテムの値</param>
        private static void setSaveDestinationItem(XmlDocument xmlDocument,
                                                            XmlNode rootNode,
                                                            string property,
                                                            bool value)
        {
            //保存先表示設定ノード作成
            XmlElement XmlItemNode = xmlDocument.CreateElement(XML_NODE_ITEM);
            XmlItemNode.SetAttribute(XML_ATTRIBUTE_PROPERTY, property);
            // bool.ToString yields "True" or "False". Both Boolean.TryParse and Convert.ToBoolean
            // in the readers accept these values.
            XmlItemNode.SetAttribute(XML_ATTRIBUTE_VALUE, value.ToString());
            rootNode.AppendChild(XmlItemNode);
        }

        /// <summary>
        /// IWBスコープ以外の情報を含むPDFに対するメッセージを表示しない設定を作成
        /// </summary>
        /// <param name="xmlDocument">XMLドキュメント</param>
        /// <param name="rootNode">ノード</param>
        private static void setIgnoreMsgPdfHasInfoOfOnlyIwbScopeXml(
            XmlDocument xmlDocument, 
            XmlNode rootNode)
        {
            //ノード作成
            XmlElement xe = xmlDocument.CreateElement(
                XML_NODE_IGNORE_MSG_PDF_HAS_INFO_OF_ONLYIWBSCOPE);

            //IWBスコープ以外の情報を含むPDFに対するメッセージを表示しない設定
            xe.SetAttribute(XML_ATTRIBUTE_VALUE, IsIgnoreMsgPdfHasInfoOfOnlyIwbScope.ToString());
			// Writes a single element whose value attribute is "True" or "False", which matches
			// what readEditorSettingsFile expects.
			rootNode.AppendChild(xe);
            
        }

        /// <summary>
        /// システム設定引継ぎ情報(SettingsInheritance)出力
        /// </summary>
        /// <returns>処理結果区分</returns>
        public static DtImportExportResultCode ExportSystemSetting(string i_filePath)
        {
            // Starts as Success and is replaced only when one of the catch blocks runs.
            DtImportExportResultCode returnDtImportExportResultCode = DtImportExportResultCode.Success;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_filePath);

                // The source path is built with the neutral-locale overload plus a literal
                // backslash, not from XML_EDITOR_SETTINGS_FILEPATH.
                string srcFilePath = CIwAppEnvironment.GetLocalAppDataPath(
                    "IntegrateEditor",
                    LocaleType.Neutral) + "\\EditorSettings.xml";

                try
                {
                    // Access denial maps to SettingFileAccessError. Any other exception, including
                    // one thrown while building the path, reaches the outer catch and maps to
                    // UnknownError.
                    CIwFile.Copy(srcFilePath, i_filePath);
                }
                catch (UnauthorizedAccessException ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    returnDtImportExportResultCode = DtImportExportResultCode.SettingFileAccessError;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                returnDtImportExportResultCode = DtImportExportResultCode.UnknownError;
            }
            finally
            {
                // Logs the result code that is about to be returned.
                CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", returnDtImportExportResultCode);
            }

            return returnDtImportExportResultCode;
        }

        /// <summary>
        /// システム設定引継ぎ情報(SettingsInheritance)読込み
        /// </summary>
        /// <param name="i_filePath">システム設定引継ぎ情報ファイルパス</param>
        /// <returns>処理結果区分</returns>
        public static DtImportExportResultCode ImportSystemSetting(string i_filePath)
        {
            DtImportExportResultCode returnDtImportExportResultCode = DtImportExportResultCode.Success;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_filePath);

                // The destination path is built the same way as the export source path.
                string destFilePath = CIwAppEnvironment.GetLocalAppDataPath(
                    "IntegrateEditor",
                    LocaleType.Neutral) + "\\EditorSettings.xml";

                try
                {
                    // Only the file is replaced. The static properties are not re-read here, so
                    // Reload or Open must be called for the imported values to take effect.
                    CIwFile.Copy(i_filePath, destFilePath, true, true);
                }
                catch (UnauthorizedAccessException ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    returnDtImportExportResultCode = DtImportExportResultCode.SettingFileAccessError;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                returnDtImportExportResultCode = DtImportExportResultCode.UnknownError;
            }
            finally
            {
                // Unlike ExportSystemSetting, the end entry carries no return value.
                CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName(), null);
            }

            return returnDtImportExportResultCode;
        }

        /// <summary>
        /// 編集Editor共通システム設定を読込み
        /// </summary>
        /// <returns>保存先表示設定が存在しているかどうか</returns>
        public static bool ExistsSaveDestinationSettings()
        {
            // Stays false when the file is missing, has no destination container, has no usable
            // item, or fails to load.
            bool returnValue = false;
            try
            {
                //編集Editor共通システム設定が存在するか
                if (File.Exists(XML_EDITOR_SETTINGS_FILEPATH))
                {
                    var xmlDocument = new XmlDocument();
                    CIwFile.Load(ref xmlDocument, XML_EDITOR_SETTINGS_FILEPATH, false);

                    XmlNode rootNode = xmlDocument[ELEMENT_DOCUMENT];

                    //保存先表示設定ノード取得ノード取得
                    XmlNode xmlNode = rootNode[XML_NODE_VISIBLE_DESTINATION];

                    if (xmlNode != null)
                    {
                        // Walks the items the same way readEditorSettingsFile does, but stops at
                        // the first item that has a parseable value and a known property name. For
                        // example, a file whose only item is property="Library" value="yes"
                        // returns false.
                        foreach (XmlNode itemNode in xmlNode.ChildNodes)
                        {
                            Boolean value = false;
                            XmlNode property = itemNode.Attributes.GetNamedItem(XML_ATTRIBUTE_PROPERTY);
                            XmlNode valueNode = itemNode.Attributes.GetNamedItem(XML_ATTRIBUTE_VALUE);

                            //設定値(true/false以外なら処理を飛ばす)
                            if (!Boolean.TryParse(valueNode.Value, out value))
                            {
                                continue;
                            }

                            if(property.Value.Equals(XML_NODE_LIBRARY) ||
                                property.Value.Equals(XML_NODE_WINDOWSFOLDER) ||
                                property.Value.Equals(XML_NODE_THEREFORE))
                            {
                                returnValue = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception exception)//本メソッドが失敗しても、継続可能は特定不能(SDD4.4-32参照)
            {
                // Any failure, including a missing root or a missing attribute, is logged, and the
                // method returns false.
                CDtDefines.LOGGER.LogErrorException(exception);
            }

            // The file is only inspected here. None of the static properties is changed.
            return returnValue;
        }
    }
}
