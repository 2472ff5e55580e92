/*
 * Persists the variable editor's pane layout and initial DB/image paths as an XML file with one
 * child element per setting under a VariableSettings root. Write rebuilds the whole document from
 * a CDtSettingData on every call, storing GridLength and bool values as invariant text. Read
 * starts from a default CDtSettingData and replaces only the items whose elements exist and parse,
 * using getValue and tryParseGridLength. Read logs any exception and returns what it has, while
 * Write logs and rethrows. Both use getFilePath, so the two always point at the same file.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Xml;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.Configuration
{
    /// <summary>
    /// バリアブルの編集モードの設定データを読み書きするクラスです。
    /// </summary>
    /// <remarks>
    /// The data is kept in VariableSettings.xml in the variable editor's local application data
    /// folder (the folder of the editor's window settings).
    /// </remarks>
    internal static class CDtSettingManager
    {
        /// <summary>
        /// 設定を保存するフォルダのアプリケーション名
        /// </summary>
        private const string APPLICATION_NAME = "VariableEditor";

        /// <summary>
        /// ファイル名
        /// </summary>
        private const string FILENAME = "VariableSettings.xml";

        /// <summary>
        /// XMLのバージョン
        /// </summary>
        private const string VERSION = "1.0";

        /// <summary>
        /// ルート要素名
        /// </summary>
        private const string XML_ELEMENTNAME_ROOT = "VariableSettings";

        /// <summary>
        /// These element names form the file format; renaming one makes Read ignore that item in
        /// files already saved and fall back to its default.
        /// </summary>
        private const string XML_NAVIGATION_PANE_WIDTH = "NavigationPaneWidth";
        private const string XML_IS_NAVIGATION_PANE_VISIBLE = "IsNavigationPaneVisible";
        private const string XML_IS_PROPERTY_PANE_VISIBLE = "IsPropertyPaneVisible";
        private const string XML_DB_PANE_HEIGHT = "DBPaneHeight";
        private const string XML_INITIAL_DB_SETTING_FILE_PATH = "InitialDBSettingFilePath";
        private const string XML_INITIAL_IMAGE_SETTING_FOLDER_PATH = "InitialImageSettingFolderPath";

        /// <summary>
        /// 設定データを読み込みます。
        /// </summary>
        /// <returns>設定データ (ファイルにない、または読めない項目は既定値のまま)</returns>
        internal static CDtSettingData Read()
        {
            // Created before the try so the catch can return the items read before a failure.
            var result = new CDtSettingData();

            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                string filePath = getFilePath();
                // A missing file, as on first start, returns the defaults without logging an
                // error.
                if (File.Exists(filePath))
                {
                    XmlDocument xmlSettingData = new XmlDocument();
                    CIwFile.Load(ref xmlSettingData, filePath);
                    // The path is relative to the document, so it matches only a document element
                    // named VariableSettings; any other root gives all defaults.
                    XmlNode rootNode = xmlSettingData.SelectSingleNode(XML_ELEMENTNAME_ROOT);
                    if (rootNode != null)
                    {
                        // Each item is read on its own, so one bad value keeps only that item at
                        // its default.
                        GridLength gridLength;
                        bool isVisible;
                        string text;
                        // "200" becomes a 200-pixel width and "Auto" becomes GridLength.Auto; an
                        // absent or unparsable element keeps the default.
                        if (tryParseGridLength(getValue(rootNode, XML_NAVIGATION_PANE_WIDTH), out gridLength))
                        {
                            result.NavigationPaneWidth = gridLength;
                        }
                        // bool.TryParse accepts "True"/"false" in any letter case and returns
                        // false for null, so a missing element keeps the default.
                        if (bool.TryParse(getValue(rootNode, XML_IS_NAVIGATION_PANE_VISIBLE), out isVisible))
                        {
                            result.IsNavigationPaneVisible = isVisible;
                        }
                        if (bool.TryParse(getValue(rootNode, XML_IS_PROPERTY_PANE_VISIBLE), out isVisible))
                        {
                            result.IsPropertyPaneVisible = isVisible;
                        }
                        if (tryParseGridLength(getValue(rootNode, XML_DB_PANE_HEIGHT), out gridLength))
                        {
                            result.DBPaneHeight = gridLength;
                        }
                        // getValue returns null only when the element is missing. An empty element
                        // gives "", which replaces the default.
                        text = getValue(rootNode, XML_INITIAL_DB_SETTING_FILE_PATH);
                        // Write stores a null path as an empty element, so a saved null reads back
                        // here as "", not null.
                        if (text != null)
                        {
                            result.InitialDBSettingFilePath = text;
                        }
                        text = getValue(rootNode, XML_INITIAL_IMAGE_SETTING_FOLDER_PATH);
                        if (text != null)
                        {
                            result.InitialImageSettingFolderPath = text;
                        }
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                // An unreadable file is logged and the defaults (with any items read so far) are
                // used.
                CDtVariableEditorDefines.Logger.LogErrorException(ex);
                // The finally block still logs the returned data after this return.
                return result;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
        }

        /// <summary>
        /// 設定データを書き込みます。
        /// </summary>
        /// <param name="i_settingData">設定データ</param>
        internal static void Write(CDtSettingData i_settingData)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_settingData);

                // The same folder that getFilePath combines with the file name.
                string localSettingPath = CIwAppEnvironment.GetLocalAppDataPath(APPLICATION_NAME);
                if (!Directory.Exists(localSettingPath))
                {
                    // CreateDirectory also creates any missing parent folders, so the save can
                    // create the file inside it.
                    Directory.CreateDirectory(localSettingPath);
                }

                XmlDocument xmlSettingData = new XmlDocument();
                // VERSION is the XML declaration's version, not a version of the settings format.
                xmlSettingData.AppendChild(xmlSettingData.CreateXmlDeclaration(VERSION, "UTF-8", null));
                XmlElement rootNode = xmlSettingData.CreateElement(XML_ELEMENTNAME_ROOT);
                xmlSettingData.AppendChild(rootNode);

                // GridLength.ToString gives invariant text ("200" or "Auto"), which
                // tryParseGridLength reads back.
                setValue(rootNode, XML_NAVIGATION_PANE_WIDTH, i_settingData.NavigationPaneWidth.ToString());
                // bool.ToString gives "True"/"False", which bool.TryParse in Read accepts.
                setValue(rootNode, XML_IS_NAVIGATION_PANE_VISIBLE, i_settingData.IsNavigationPaneVisible.ToString());
                setValue(rootNode, XML_IS_PROPERTY_PANE_VISIBLE, i_settingData.IsPropertyPaneVisible.ToString());
                setValue(rootNode, XML_DB_PANE_HEIGHT, i_settingData.DBPaneHeight.ToString());
                // A null path is written as an empty element, since InnerText needs a string.
                setValue(rootNode, XML_INITIAL_DB_SETTING_FILE_PATH, i_settingData.InitialDBSettingFilePath ?? string.Empty);
                setValue(rootNode, XML_INITIAL_IMAGE_SETTING_FOLDER_PATH, i_settingData.InitialImageSettingFolderPath ?? string.Empty);

                // The file is rebuilt from scratch, so elements Read doesn't know are not kept.
                CIwFile.Save(xmlSettingData, getFilePath());
            }
            catch (Exception ex)
            {
                CDtVariableEditorDefines.Logger.LogErrorException(ex);
                // Unlike Read, a failed save reaches the caller after logging; "throw;" keeps the
                // original stack trace.
                throw;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #region Private Method

        /// <summary>
        /// 設定ファイルのパスを取得します。
        /// </summary>
        /// <returns>設定ファイルのパス</returns>
        private static string getFilePath()
        {
            // Read and Write both call this, so they always agree on the location.
            return Path.Combine(CIwAppEnvironment.GetLocalAppDataPath(APPLICATION_NAME), FILENAME);
        }

        /// <summary>
        /// 文字列を GridLength に変換します ("Auto" または数値)。
        /// </summary>
        /// <param name="i_text">文字列</param>
        /// <param name="o_gridLength">変換結果</param>
        /// <returns>変換できた場合 true</returns>
        private static bool tryParseGridLength(string i_text, out GridLength o_gridLength)
        {
            // The out parameter must be assigned on every path; a failed parse leaves Auto, and
            // the caller ignores it when false is returned.
            o_gridLength = GridLength.Auto;
            if (i_text == null)
            {
                return false;
            }
            // Compared case-sensitively with "Auto", so "auto" falls through to the number parse
            // and fails.
            if (GridLength.Auto.ToString().Equals(i_text))
            {
                return true;
            }

            double value;
            // E.g. "200.5" gives a 200.5-pixel length. Negative, NaN and infinite values are
            // rejected here because the GridLength constructor throws ArgumentException for them.
            // A star value such as "1*" fails to parse and keeps the default.
            if (double.TryParse(i_text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) && value >= 0 && !double.IsInfinity(value))
            {
                o_gridLength = new GridLength(value);
                return true;
            }
            return false;
        }

        /// <summary>
        /// ルート要素の下の要素の値を取得します。
        /// </summary>
        /// <param name="i_rootNode">ルート要素</param>
        /// <param name="i_elementName">要素名</param>
        /// <returns>要素の値 (要素がない場合は null)</returns>
        private static string getValue(XmlNode i_rootNode, string i_elementName)
        {
            // The element name is used as an XPath child step, so with duplicate elements the
            // first one wins.
            XmlNode targetNode = i_rootNode.SelectSingleNode(i_elementName);
            // InnerText of an empty element is "", which differs from the null returned for a
            // missing one.
            return (targetNode != null) ? targetNode.InnerText : null;
        }

        /// <summary>
        /// ルート要素の下に要素を追加します。
        /// </summary>
        /// <param name="i_rootNode">ルート要素</param>
        /// <param name="i_elementName">要素名</param>
        /// <param name="i_value">値</param>
        private static void setValue(XmlNode i_rootNode, string i_elementName, string i_value)
        {
            // The element is created through the root's OwnerDocument because only nodes made by
            // the same document can be appended to it.
            XmlNode node = i_rootNode.OwnerDocument.CreateElement(i_elementName);
            node.InnerText = i_value;
            // Elements are appended, not replaced; Write calls this once per name on a fresh root,
            // so no duplicates arise.
            i_rootNode.AppendChild(node);
        }

        #endregion Private Method
    }
}
