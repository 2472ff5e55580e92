/*
 * Stores the window and column sizes of a history view as an XML file under the local
 * application-data TaskTray folder, and reads them back. ReadSetting calls readUISetting, which
 * loads the file and maps each child of the root element to a double property by element name.
 * SaveUISettingInfo builds the same layout through convertToXmlDocument and writes it with
 * CDtXMLDocAccessor. Values pass through invariant-culture text in both directions, and
 * stringToDouble turns unreadable text into NaN. Read failures fall back to a default
 * CDtTaskTrayUISettingInfo. Save failures of the three caught types are only logged, so callers
 * get no signal for them.
 */
using System;
using System.IO;
using System.Xml;
using Selnevel.elroVo.TaskTray.Utility;
using Selnevel.iW.Common.Library.IO;
using System.Globalization;

namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    ///     UI設定の取得及び保存を行なうクラス.
    /// </summary>
    public static class CDtUISettingHandler
    {
        #region プロパティ
        private const string UI_SETTING_FILE_NAME   = "PrinterMonitorUISetting.xml";                                                                // UI設定ファイル名

        /// <summary>
        /// Computed once during type initialization. It ends with a backslash so the file name can
        /// be appended directly.
        /// </summary>
        private static readonly string   SETTING_FILE_DIRECTORYPATH = iW.Common.Library.Data.CIwAppEnvironment.GetLocalAppDataPath("TaskTray",
                                                                      iW.Common.Library.Data.LocaleType.Neutral) + "\\";                   // 設定ファイル格納ディレクトリパス
        /// <summary>
        /// Static initializers run in textual order, so this has to stay below
        /// SETTING_FILE_DIRECTORYPATH. If it were moved above, the directory would still be null
        /// and the path would be the bare file name, resolved against the current directory.
        /// </summary>
        private static string   UI_SETTING_FILE_PATH    = SETTING_FILE_DIRECTORYPATH + UI_SETTING_FILE_NAME;
        private const string s_moduleId = "TPM";
        private static iW.Common.Library.Log.CIwLogger s_logger = iW.Common.Library.Log.CIwLogManager.GetLogger(s_moduleId);                                         // ロガー
        #endregion

        #region メソッド
        /// <summary>
        ///     UI設定を読み込みます.
        /// </summary>
        /// <returns>
        ///     UI設定.
        ///     UI設定が存在しない場合は、各プロパティは初期値とする。
        /// </returns>
        public static CDtTaskTrayUISettingInfo ReadSetting()
        {
            // This default instance is what gets returned whenever reading fails in one of the
            // handled ways.
            CDtTaskTrayUISettingInfo settingInfo = new CDtTaskTrayUISettingInfo();
            try
            {
                s_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                try
                {
                    // Replaces the defaults only when readUISetting returns normally.
                    settingInfo = readUISetting();
                }
                catch (System.IO.DirectoryNotFoundException dirNotFoundEx)
                {
                    s_logger.LogErrorException(dirNotFoundEx);
                    // A missing folder or file is the expected case before the first save. It is
                    // logged and the defaults are returned.
                    return settingInfo;
                }
                catch (System.IO.FileNotFoundException fileNotFoundEx)
                {
                    s_logger.LogErrorException(fileNotFoundEx);
                    return settingInfo;
                }
            }
            catch (CDtBaseXmlLoadException baseXmlLoadException)
            {
                // readUISetting wraps every other failure in this type, so both the wrapper and
                // its original cause are logged. settingInfo still holds the defaults because the
                // assignment above never completed.
                s_logger.LogErrorException(baseXmlLoadException);
                s_logger.LogErrorException(baseXmlLoadException.InnerException);
            }
            finally
            {
                s_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            return settingInfo;
        }

        /// <summary>
        ///     UI設定を保存します.
        /// </summary>
        /// <param name="i_settingInfo">
        ///     UI設定
        /// </param>
        public static void SaveUISettingInfo( CDtTaskTrayUISettingInfo i_settingInfo )
        {
            try
            {
                s_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // A null argument writes nothing and leaves any existing file as it is. The
                // finally still logs the exit.
                if (i_settingInfo == null) return;


                // The folder is created on the first save, which is why ReadSetting can meet
                // DirectoryNotFoundException before any save has happened.
                DirectoryInfo directoryInfo = new DirectoryInfo(SETTING_FILE_DIRECTORYPATH);
                if (!directoryInfo.Exists)
                {
                    directoryInfo.Create();
                }
                // Conversion failures arrive as CDtBaseXmlLoadException and are caught below, so
                // nothing is written when conversion fails.
                XmlDocument saveXmlDocument = convertToXmlDocument(i_settingInfo);
                CDtXMLDocAccessor CDtXMLDocAccess = new CDtXMLDocAccessor();
                CDtXMLDocAccess.XMLSave(UI_SETTING_FILE_PATH, saveXmlDocument);
            }
            catch (IOException ioEx)
            {
                // IOException, SecurityException and CDtBaseXmlLoadException are only logged, and
                // the caller cannot tell that the save failed. UnauthorizedAccessException is not
                // an IOException, so it is not caught here.
                s_logger.LogErrorException(ioEx);
            }
            catch (System.Security.SecurityException secEx)
            {
                s_logger.LogErrorException(secEx);
            }
            catch (CDtBaseXmlLoadException cdtEx)
            {
                s_logger.LogErrorException(cdtEx);
            }
            finally
            {
                s_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region プライベートメソッド
        /// <summary>
        ///     文字列をdouble型に変換します.
        /// </summary>
        /// <param name="i_string">
        ///     文字列
        /// </param>
        /// <returns>
        ///     変換後のdouble値
        /// </returns>
        private static double stringToDouble(string i_string)
        {
            // Matches the text that double.NaN.ToString(CultureInfo.InvariantCulture) writes in
            // convertToXmlDocument, so a NaN size survives a save and reload.
            if (i_string == "NaN")
            {
                return double.NaN;
            }

            double doubleValue;
            // The invariant culture keeps the dot as the decimal separator whatever the user's
            // locale. For example, "412.5" parses to 412.5, while "412,5" fails because
            // NumberStyles.Float allows no group separators.
            if (double.TryParse(i_string, NumberStyles.Float, CultureInfo.InvariantCulture, out doubleValue))
            {
                return doubleValue;
            }
            // Empty or malformed text yields NaN instead of an exception.
            return double.NaN;
        }

        /// <summary>
        ///     UI設定を読み込みます.
        /// </summary>
        /// <returns>
        ///     UI設定
        /// </returns>
        private static CDtTaskTrayUISettingInfo readUISetting()
        {
            try
            {
                s_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                
                XmlDocument xmlDocument = new XmlDocument();
                // The catches below rethrow DirectoryNotFoundException and FileNotFoundException
                // unchanged and wrap everything else. This lets ReadSetting tell a missing file
                // from a broken one.
                CIwFile.Load(ref xmlDocument, UI_SETTING_FILE_PATH);

                CDtTaskTrayUISettingInfo retSettingInfo = new CDtTaskTrayUISettingInfo();
                // The foreach casts each child of the root to XmlElement, so a non-element child
                // such as a comment fails that cast and ends up wrapped as a load error. The
                // root's own name is not checked.
                foreach (XmlElement element in xmlDocument.DocumentElement)
                {
                    // Matching is by exact, case-sensitive element name, and element order does
                    // not matter. Unknown names are ignored, and absent ones keep the defaults of
                    // the new instance. Each name here has to match the one written in
                    // convertToXmlDocument, including HiistoryFaxSendColumnPrinterWidth, or that
                    // value is dropped on reload.
                    if (element.Name == "HistoryWindowWidth") retSettingInfo.HistoryWindowWidth = stringToDouble(element.InnerText);
                    else if (element.Name == "HistoryWindowHeight") retSettingInfo.HistoryWindowHeight = stringToDouble(element.InnerText);
                    else if (element.Name == "HistoryPrintColumnIconWidth") retSettingInfo.HistoryPrintColumnIconWidth = stringToDouble(element.InnerText);
                    else if (element.Name == "HistoryPrintColumnStatusWidth") retSettingInfo.HistoryPrintColumnStatusWidth = stringToDouble(element.InnerText);
                    else if (element.Name == "HistoryPrintColumnDocumentWidth") retSettingInfo.HistoryPrintColumnDocumentWidth = stringToDouble(element.InnerText);
                    else if (element.Name == "HistoryPrintColumnPrinterWidth") retSettingInfo.HistoryPrintColumnPrinterWidth = stringToDouble(element.InnerText);
                    else if (element.Name == "HistoryPrintColumnTimeWidth") retSettingInfo.HistoryPrintColumnTimeWidth = stringToDouble(element.InnerText);
                    else if (element.Name == "HistoryFaxSendColumnIconWidth") retSettingInfo.HistoryFaxSendColumnIconWidth = stringToDouble(element.InnerText);
                    else if (element.Name == "HistoryFaxSendColumnStatusWidth") retSettingInfo.HistoryFaxSendColumnStatusWidth = stringToDouble(element.InnerText);
                    else if (element.Name == "HistoryFaxSendColumnDocumentWidth") retSettingInfo.HistoryFaxSendColumnDocumentWidth = stringToDouble(element.InnerText);
                    else if (element.Name == "HistoryFaxSendColumnDialWidth") retSettingInfo.HistoryFaxSendColumnDialWidth = stringToDouble(element.InnerText);
                    else if (element.Name == "HiistoryFaxSendColumnPrinterWidth") retSettingInfo.HiistoryFaxSendColumnPrinterWidth = stringToDouble(element.InnerText);
                    else if (element.Name == "HistoryFaxSendColumnTimeWidth") retSettingInfo.HistoryFaxSendColumnTimeWidth = stringToDouble(element.InnerText);
                    else if (element.Name == "HistoryFaxSendColumnDestinationNameWidth") retSettingInfo.HistoryFaxSendColumnDestinationNameWidth = stringToDouble(element.InnerText);
                    else if (element.Name == "HistoryFaxSendColumnCompanyNameWidth") retSettingInfo.HistoryFaxSendColumnCompanyNameWidth = stringToDouble(element.InnerText);
                    else if (element.Name == "HistoryFaxSendColumnDepartmentNameWidth") retSettingInfo.HistoryFaxSendColumnDepartmentNameWidth = stringToDouble(element.InnerText);
                    else if (element.Name == "HistoryFaxReceiveColumnIconWidth") retSettingInfo.HistoryFaxReceiveColumnIconWidth = stringToDouble(element.InnerText);
                    else if (element.Name == "HistoryFaxReceiveColumnPrinterWidth") retSettingInfo.HistoryFaxReceiveColumnPrinterWidth = stringToDouble(element.InnerText);
                    else if (element.Name == "HistoryFaxReceiveColumnTimeWidth") retSettingInfo.HistoryFaxReceiveColumnTimeWidth = stringToDouble(element.InnerText);
                }
                return retSettingInfo;
            }
            catch (DirectoryNotFoundException dirEx)
            {
                s_logger.LogErrorException(dirEx);
                // Rethrown unwrapped so that ReadSetting can treat a missing folder or file as the
                // case where nothing was saved yet.
                throw;
            }
            catch (FileNotFoundException fileEx)
            {
                s_logger.LogErrorException(fileEx);
                throw;
            }
            catch (Exception e)
            {
                s_logger.LogErrorException(e);
                // Everything else, including a failed XmlElement cast above, is wrapped with code
                // 200, so ReadSetting handles it as a single load-error type.
                throw new CDtBaseXmlLoadException("XMLReadException", e, 200);
            }
            finally
            {
                s_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        ///     UI設定をXMLドキュメントに変換します.
        /// </summary>
        /// <param name="i_settingInfo">
        ///     UI設定
        /// </param>
        /// <returns>
        ///     XMLドキュメント
        /// </returns>
        private static XmlDocument convertToXmlDocument( CDtTaskTrayUISettingInfo i_settingInfo )
        {
            try
            {
                s_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                XmlDocument xmlDocument = new XmlDocument();
                // The declaration names UTF-8. How the bytes are actually written is left to
                // CDtXMLDocAccessor.XMLSave.
                XmlDeclaration xmlDeclaration = xmlDocument.CreateXmlDeclaration("1.0", "utf-8", null);
                xmlDocument.AppendChild(xmlDeclaration);

                // The root element is named after the settings type. readUISetting reads its
                // children but never checks this name.
                XmlElement xmlElement = xmlDocument.CreateElement("CDtTaskTrayUISettingInfo");

                XmlElement childElement;

                // Every size is written with the invariant culture. A width of 640.5 is stored as
                // "640.5" even under a locale that uses a comma, and NaN is stored as "NaN". All
                // 19 children follow this pattern, and adding a property needs a matching branch
                // in readUISetting.
                childElement = xmlDocument.CreateElement("HistoryWindowWidth");
                childElement.InnerText = i_settingInfo.HistoryWindowWidth.ToString(CultureInfo.InvariantCulture);
                xmlElement.AppendChild(childElement);

                childElement = xmlDocument.CreateElement("HistoryWindowHeight");
                childElement.InnerText = i_settingInfo.HistoryWindowHeight.ToString(CultureInfo.InvariantCulture);
                xmlElement.AppendChild(childElement);

                childElement = xmlDocument.CreateElement("HistoryPrintColumnIconWidth");
                childElement.InnerText = i_settingInfo.HistoryPrintColumnIconWidth.ToString(CultureInfo.InvariantCulture);
                xmlElement.AppendChild(childElement);

                childElement = xmlDocument.CreateElement("HistoryPrintColumnStatusWidth");
                childElement.InnerText = i_settingInfo.HistoryPrintColumnStatusWidth.ToString(CultureInfo.InvariantCulture);
                xmlElement.AppendChild(childElement);

                childElement = xmlDocument.CreateElement("HistoryPrintColumnDocumentWidth");
                childElement.InnerText = i_settingInfo.HistoryPrintColumnDocumentWidth.ToString(CultureInfo.InvariantCulture);
                xmlElement.AppendChild(childElement);

                childElement = xmlDocument.CreateElement("HistoryPrintColumnPrinterWidth");
                childElement.InnerText = i_settingInfo.HistoryPrintColumnPrinterWidth.ToString(CultureInfo.InvariantCulture);
                xmlElement.AppendChild(childElement);

                childElement = xmlDocument.CreateElement("HistoryPrintColumnTimeWidth");
                childElement.InnerText = i_settingInfo.HistoryPrintColumnTimeWidth.ToString(CultureInfo.InvariantCulture);
                xmlElement.AppendChild(childElement);

                childElement = xmlDocument.CreateElement("HistoryFaxSendColumnIconWidth");
                childElement.InnerText = i_settingInfo.HistoryFaxSendColumnIconWidth.ToString(CultureInfo.InvariantCulture);
                xmlElement.AppendChild(childElement);

                childElement = xmlDocument.CreateElement("HistoryFaxSendColumnStatusWidth");
                childElement.InnerText = i_settingInfo.HistoryFaxSendColumnStatusWidth.ToString(CultureInfo.InvariantCulture);
                xmlElement.AppendChild(childElement);

                childElement = xmlDocument.CreateElement("HistoryFaxSendColumnDocumentWidth");
                childElement.InnerText = i_settingInfo.HistoryFaxSendColumnDocumentWidth.ToString(CultureInfo.InvariantCulture);
                xmlElement.AppendChild(childElement);

                childElement = xmlDocument.CreateElement("HistoryFaxSendColumnDialWidth");
                childElement.InnerText = i_settingInfo.HistoryFaxSendColumnDialWidth.ToString(CultureInfo.InvariantCulture);
                xmlElement.AppendChild(childElement);

                // This element name must stay spelled exactly as readUISetting expects it, or the
                // value is not read back.
                childElement = xmlDocument.CreateElement("HiistoryFaxSendColumnPrinterWidth");
                childElement.InnerText = i_settingInfo.HiistoryFaxSendColumnPrinterWidth.ToString(CultureInfo.InvariantCulture);
                xmlElement.AppendChild(childElement);

                childElement = xmlDocument.CreateElement("HistoryFaxSendColumnTimeWidth");
                childElement.InnerText = i_settingInfo.HistoryFaxSendColumnTimeWidth.ToString(CultureInfo.InvariantCulture);
                xmlElement.AppendChild(childElement);

                childElement = xmlDocument.CreateElement("HistoryFaxSendColumnDestinationNameWidth");
                childElement.InnerText = i_settingInfo.HistoryFaxSendColumnDestinationNameWidth.ToString(CultureInfo.InvariantCulture);
                xmlElement.AppendChild(childElement);

                childElement = xmlDocument.CreateElement("HistoryFaxSendColumnCompanyNameWidth");
                childElement.InnerText = i_settingInfo.HistoryFaxSendColumnCompanyNameWidth.ToString(CultureInfo.InvariantCulture);
                xmlElement.AppendChild(childElement);

                childElement = xmlDocument.CreateElement("HistoryFaxSendColumnDepartmentNameWidth");
                childElement.InnerText = i_settingInfo.HistoryFaxSendColumnDepartmentNameWidth.ToString(CultureInfo.InvariantCulture);
                xmlElement.AppendChild(childElement);

                childElement = xmlDocument.CreateElement("HistoryFaxReceiveColumnIconWidth");
                childElement.InnerText = i_settingInfo.HistoryFaxReceiveColumnIconWidth.ToString(CultureInfo.InvariantCulture);
                xmlElement.AppendChild(childElement);

                childElement = xmlDocument.CreateElement("HistoryFaxReceiveColumnPrinterWidth");
                childElement.InnerText = i_settingInfo.HistoryFaxReceiveColumnPrinterWidth.ToString(CultureInfo.InvariantCulture);
                xmlElement.AppendChild(childElement);

                childElement = xmlDocument.CreateElement("HistoryFaxReceiveColumnTimeWidth");
                childElement.InnerText = i_settingInfo.HistoryFaxReceiveColumnTimeWidth.ToString(CultureInfo.InvariantCulture);
                xmlElement.AppendChild(childElement);

                // The root is attached only after all its children are added, so the document
                // holds the declaration followed by one root element.
                xmlDocument.AppendChild(xmlElement);
                return xmlDocument;
            }
            catch (Exception e)
            {
                s_logger.LogErrorException(e);
                // Wrapped with code 200 like read errors. SaveUISettingInfo catches this type and
                // logs it without writing a file.
                throw new CDtBaseXmlLoadException("XMLWriteException", e, 200);
            }
            finally
            {
                s_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
