/*
 * Reads and writes the user's last cabinet save path and last shared-export path as
 * UserOperation.xml in the IntegrateEditor local application data folder. CDtUserOperation is the
 * plain holder passed between callers and CDtUserOperationKeeper, and its ToString feeds the
 * keeper's log lines. When reading, a missing file gives empty paths, and a failure is logged and
 * replaced by a fresh holder rather than thrown. When writing, the whole document is rebuilt from
 * the holder each time, and any failure is logged and rethrown.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.IO;
using System.Xml;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Configuration
{
    /// <summary>
    /// ユーザ操作保持クラス
    /// </summary>
    public class CDtUserOperation
    {
        /// <summary>
        /// 前回キャビネット保存時のパス
        /// </summary>
        public string LastSavedCabinetPath { get; set; }

        /// <summary>
        /// 前回キャビネット共有出力時のパス
        /// </summary>
        public string LastExportedCabinetPath { get; set; }

        /// <summary>
        /// Both paths start as empty strings, the same value ReadUserOperation gives for a missing
        /// file or element.
        /// </summary>
        public CDtUserOperation()
        {
            LastSavedCabinetPath = string.Empty;
            LastExportedCabinetPath = string.Empty;
        }

        public override string ToString()
        {
            // The keeper's log calls use this to print the holder's contents.
            return string.Format(CultureInfo.CurrentCulture, "LastSavedCabinetPath: {0} " +
                                                        "LastExportedCabinetPath: {1}",
                                                        LastSavedCabinetPath,
                                                        LastExportedCabinetPath);
        }
    }

    /// <summary>
    /// ユーザ操作保持処理
    /// </summary>
    public static class CDtUserOperationKeeper
    {
        #region 定数
        /// <summary>
        /// 設定ファイル名
        /// </summary>
        private const string FILENAME = "UserOperation.xml";

        /// <summary>
        /// 設定ファイルのバージョン
        /// </summary>
        private const string VERSION = "1.0";
        #region UserOperation.xml
        /// <summary>
        /// 設定ファイル用DOM始点要素名
        /// </summary>
        private const string XML_ELEMENTNAME_ROOT = "UserOperation";

        /// <summary>
        /// 設定ファイル用DOM用バージョン要素名
        /// </summary>
        private const string XML_ELEMENTNAME_VERSION = "Version";

        /// <summary>
        /// 前回キャビネット保存時のパス
        /// </summary>
        private const string XML_ELEMENTNAME_LASTSAVEDCABINETPATH = "LastSavedCabinetPath";

        /// <summary>
        /// 前回キャビネット共有出力時のパス
        /// </summary>
        private const string XML_ELEMENTNAME_LASTEXPORTEDCABINETPATH = "LastExportedCabinetPath";
        #endregion
        /// <summary>
        /// ChirdXML問い合わせ用フォーマット文字列
        /// </summary>
        private const string XPATH_CHILD_FORMAT = "child::{0}";
        #endregion

        #region コンストラクタ
        /// <summary>
        /// クラススタティックコンストラクタ
        /// </summary>
        static CDtUserOperationKeeper()
        {
            // The static constructor runs once, before the keeper is first used, and only logs its
            // own start and end.
            try
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
            finally
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }
        #endregion
        #region 読み取り
        /// <summary>
        /// ユーザー設定取得ファイルから、ユーザー設定を読み取る
        /// </summary>
        /// <returns>ユーザ操作情報</returns>
        public static CDtUserOperation ReadUserOperation()
        {
            // Declared outside the try so the catch can replace it and the finally can log
            // whichever instance is returned.
            CDtUserOperation userOperation = null;

            try
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);

                // 設定ファイルのフルパスを作成
                string settingFilePath = string.Format(CultureInfo.InvariantCulture, 
                    "{0}\\{1}", 
                    CIwAppEnvironment.GetLocalAppDataPath("IntegrateEditor", LocaleType.Current), 
                    FILENAME);

                //設定インスタンス作成
                userOperation = new CDtUserOperation();

                XmlDocument xmlDoc = new System.Xml.XmlDocument();
                string lastSavedCabinetPath = "";
                string lastExportedCabinetPath = "";

                // Without the file nothing is loaded, and the holder gets the two empty strings
                // set just above.
                if (System.IO.File.Exists(settingFilePath))
                {
                    CIwFile.Load(ref xmlDoc, settingFilePath);
                    // If the file lacks a UserOperation root, getValue throws on the null root
                    // node, and the catch below returns a fresh holder with empty paths.
                    lastSavedCabinetPath = getValue(xmlDoc, XML_ELEMENTNAME_LASTSAVEDCABINETPATH);
                    lastExportedCabinetPath = getValue(xmlDoc, XML_ELEMENTNAME_LASTEXPORTEDCABINETPATH);
                }

                // 前回キャビネット保存時のパス
                userOperation.LastSavedCabinetPath = lastSavedCabinetPath;

                // 前回キャビネット共有出力時のパス
                userOperation.LastExportedCabinetPath = lastExportedCabinetPath;
            }
            catch (Exception exception)
            {
                // ログ出力
                CDtDefines.Logger.LogErrorException(exception);

                // ユーザ操作情報初期化
                userOperation = new CDtUserOperation();
            }
            finally
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", userOperation);
            }
            return userOperation;
        }

        /// <summary>
        /// DOMから値を取得する
        /// </summary>
        /// <param name="xmlDocument">設定ファイル情報</param>
        /// <param name="elementName">項目名</param>
        /// <returns>値</returns>
        private static string getValue(XmlDocument xmlDocument, string elementName)
        {
            string ret = "";
            
            // Finds the document's root element and then its direct child with the given name. A
            // missing child gives an empty string, not null.
            XmlNode rootNode = xmlDocument.SelectSingleNode(XML_ELEMENTNAME_ROOT);
            XmlNode reqNode = rootNode.SelectSingleNode(elementName);
            if (reqNode != null)
            {
                ret = reqNode.InnerText;
            }
            return ret;
        }

        /// <summary>
        /// DOMへ値を設定する
        /// </summary>
        /// <param name="xmlDocument">設定ファイル情報</param>
        /// <param name="elementName">項目名</param>
        /// <param name="value">値</param>
        private static void setValue(XmlDocument xmlDocument, string elementName, string value)
        {
            // Appends a new element under the root without looking for an existing one. Calling
            // this twice with one name gives two elements, and getValue would read only the first.
            XmlNode reqNode = xmlDocument.CreateNode(XmlNodeType.Element, elementName, null);
            XmlNode rootNode = xmlDocument.SelectSingleNode(XML_ELEMENTNAME_ROOT);
            reqNode.InnerText = value;
            rootNode.AppendChild(reqNode);
        }
        #endregion
        #region 設定ファイル出力
        /// <summary>
        /// ユーザー操作情報ファイルに、ユーザー操作情報を書き出す
        /// </summary>
        /// <param name="i_userOpeartion">ユーザ操作情報</param>
        public static void WriteUserOperation(CDtUserOperation i_userOpeartion)
        {
            try
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_userOpeartion);

                // ヌルチェック
                if (null == i_userOpeartion)
                {
                    // The null check runs before any folder or file work, so a null holder leaves
                    // the existing file untouched. The exception is logged here and again by the
                    // catch before being rethrown.
                    ArgumentNullException exception = new ArgumentNullException("i_userOpeartion");
                    CDtDefines.Logger.LogError("{0}", exception.Message);
                    throw exception;
                }

                // 設定ファイルフォルダのフルパスを作成
                string settingFolderPath = string.Format(CultureInfo.InvariantCulture, 
                    "{0}", 
                    CIwAppEnvironment.GetLocalAppDataPath("IntegrateEditor", LocaleType.Current));

                // 設定ファイルフォルダが存在しない場合は作成する
                if (!Directory.Exists(settingFolderPath))
                {
                    // The folder is created before saving so the file has a directory to be
                    // written into.
                    Directory.CreateDirectory(settingFolderPath);
                }

                // 設定ファイルのフルパスを作成
                string settingFilePath = string.Format(CultureInfo.InvariantCulture, 
                    "{0}\\{1}", 
                    CIwAppEnvironment.GetLocalAppDataPath("IntegrateEditor", LocaleType.Current), 
                    FILENAME);
                // 設定ファイルの作成
                XmlDocument xmlDoc = new XmlDocument();
                // VERSION becomes the XML declaration's version, with UTF-8 encoding. The
                // declaration is appended before the root, because XML allows it only as the first
                // node.
                XmlDeclaration xmlDecl = xmlDoc.CreateXmlDeclaration(VERSION, "UTF-8", null);
                XmlElement rootElem = xmlDoc.CreateElement(XML_ELEMENTNAME_ROOT);
                xmlDoc.AppendChild(xmlDecl);
                xmlDoc.AppendChild(rootElem);

                // Both values go under the root appended above, which setValue needs to exist.
                setValue(xmlDoc, XML_ELEMENTNAME_LASTSAVEDCABINETPATH, i_userOpeartion.LastSavedCabinetPath);
                setValue(xmlDoc, XML_ELEMENTNAME_LASTEXPORTEDCABINETPATH, i_userOpeartion.LastExportedCabinetPath);

                // The file is written from this fresh document, so elements of an older file are
                // not carried over.
                CIwFile.Save(xmlDoc, settingFilePath);

            }
            catch (Exception exception)
            {
                // ログ出力
                CDtDefines.Logger.LogErrorException(exception);
                // Unlike ReadUserOperation, failures here reach the caller after being logged.
                throw;
            }
            finally
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }
        #endregion
    }
}
