/*
 * Helpers for the settings import/export feature. XML settings files are loaded and saved through
 * CDtXmlFileAccess, and failures are logged and reported through the caller's CDtResultData
 * instead of being thrown. Backup copies a settings file aside and Rollback restores it, so Backup
 * must run before any change for Rollback to have something to copy back. LoadSIELibXml loads the
 * tool's message definitions, titled with the browser application name from resources.
 */
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.Common.SettingImportExportLib;
using Selnevel.elroVo.Library.UI;
using System;
using System.IO;
using System.Windows;
using System.Xml;
using System.Xml.XPath;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 設定インポートエクスポート機能において使用されるCDtBrowserFileAccessのcoreのクラスです。
    /// </summary>
    public static class CDtSettingImportExportUtility
    {
        #region [LoadXml関数]
        /// <summary>
        /// XmlDocumentで設定ファイルを取得する
        /// </summary>
        /// <param name="o_resultData">処理結果</param>
        /// <param name="i_loadXmlPath">設定ファイルパス</param>
        /// <returns></returns>
        public static IXPathNavigable LoadXml(ref CDtResultData o_resultData, string i_loadXmlPath)
        {
            // The result object must be supplied because it receives the failure state and message
            // when loading fails.
            if(o_resultData == null) { throw new ArgumentNullException("o_resultData"); }

            XmlDocument m_xdoc = new XmlDocument();
            try
            {
                CDtXmlFileAccess.Load(ref m_xdoc, i_loadXmlPath);
                return m_xdoc;
            }
            catch(Exception ex)
            {
                // Any load failure is logged, marks the result as Failure with a message naming
                // the file, and makes the method return null, so callers must check for null.
                CDtDefines.Logger.LogErrorException(ex);
                o_resultData.Result = DtResultType.Failure;
                o_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SSD_0003", CDtBrowserErrorCodeManager.Instance.GetProperty("001"), Path.GetFileName(i_loadXmlPath));
            }
            return null;
        }
        #endregion

        #region [SaveXml関数]
        /// <summary>
        /// XmlDocumentで設定ファイルを保存する
        /// </summary>
        /// <param name="o_resultData">処理結果</param>
        /// <param name="i_sourceXml">保存するファイルデータ</param>
        /// <param name="i_saveXmlPath">保存先のパス</param>
        /// <returns></returns>
        public static Boolean SaveXml(ref CDtResultData o_resultData, IXPathNavigable i_sourceXml, string i_saveXmlPath)
        {
            if(o_resultData == null) { throw new ArgumentNullException("o_resultData"); }
            // Only an XmlDocument is accepted; null or any other IXPathNavigable implementation
            // throws ArgumentNullException.
            var m_xmlDoc = i_sourceXml as XmlDocument;
            if(m_xmlDoc == null) { throw new ArgumentNullException("i_sourceXml"); }

            try
            {
                CDtXmlFileAccess.Save(m_xmlDoc, i_saveXmlPath);
                return true;
            }
            catch(OutOfMemoryException ex)
            {
                // Out-of-memory is caught ahead of the general handler so it gets its own message.
                CDtDefines.Logger.LogErrorException(ex);
                o_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SSD_0012", CDtBrowserErrorCodeManager.Instance.GetProperty("010"));
            }
            catch(IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                o_resultData.Result = DtResultType.Failure;
                // I/O errors split into a disk-full message and a general message that names the
                // target file.
                if(CDtExceptionUtility.IsDiskFullError(ex) == true)
                {
                    o_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SSD_0012", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
                }
                else
                {
                    o_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SSD_0003", CDtBrowserErrorCodeManager.Instance.GetProperty("012"), Path.GetFileName(i_saveXmlPath));
                }
            }
            catch(Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                o_resultData.Result = DtResultType.Failure;
                o_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SSD_0008", CDtBrowserErrorCodeManager.Instance.GetProperty("013"));
            }
            return false;
        }
        #endregion

        #region [バックアップ関数]
        /// <summary>
        /// バックアップ
        /// </summary>
        /// <param name="i_sourcePath">IWBrowserフォルダのパス</param>
        /// <param name="i_backupPath">TVL2IWBrowserフォルダパス</param>
        public static void Backup(String i_sourcePath, String i_backupPath)
        {
            // The backup folder is created first so the copy does not fail on a missing directory.
            var m_folderPath = Path.GetDirectoryName(i_backupPath);
            if(!Directory.Exists(m_folderPath))
            {
                Directory.CreateDirectory(m_folderPath);
            }

            // A missing source is skipped without error, and an existing backup file is
            // overwritten.
            if(File.Exists(i_sourcePath))
            {
                CIwFile.Copy(i_sourcePath, i_backupPath, true);
            }
        }
        #endregion

        #region [ロールバック関数]
        /// <summary>
        /// ロールバック
        /// </summary>
        /// <param name="i_backupPath">TVL2IWBrowserフォルダパス</param>
        /// <param name="i_targetPath">IWBrowserフォルダのパス</param>
        public static void Rollback(String i_backupPath, String i_targetPath)
        {
            // The target is deleted before restoring, so if no backup exists the target ends up
            // absent rather than left as it was.
            if(File.Exists(i_targetPath))
            {
                CIwFile.Delete(i_targetPath);
            }

            if(File.Exists(i_backupPath))
            {
                CIwFile.Copy(i_backupPath, i_targetPath, true);
            }
        }
        #endregion

        #region [LoadSIELibXml]
        /// <summary>
        /// 本I/F起動メッセージ表示のXMLを読み込む
        /// </summary>
        public static void LoadSIELibXml()
        {
            // FindResource throws if the key is missing, and a non-string resource leaves the
            // title null.
            var m_title = Application.Current.FindResource("GL_ELROVO_BROWSER_APPNAME") as string;
            CDtMessageBoxHelper.LoadXml("ms_elrovo_import_export_tool.xml", m_title);
        }
        #endregion
    }
}
