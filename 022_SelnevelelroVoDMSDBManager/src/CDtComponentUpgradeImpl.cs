/*
 * Migrates DBManager user data from a previous version's local app data folder into the current
 * version's folder during an upgrade. UpgradeUserData checks the old version label and both folder
 * paths. It then uses fileCopy to copy each top-level .xml file not starting with "Fax" and each
 * .db file that is not already in the current folder, and maps a failed copy to an error code for
 * that kind of file. After the copies it calls upgradeDBfiles to move library settings listed in
 * the copied DBMgrLibraries.xml. One CDtUpgradeResult carries Result and ErrorCode through these
 * steps, and getResultString formats it for the log. Both folder paths are cached in fields on
 * first use, so the old path is fixed by the first oldVersion an instance resolves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;

using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Configuration.Upgrade;
using Selnevel.elroVo.DMS.DBManager.Utility;

namespace Selnevel.elroVo.DMS.DBManager
{
    using Exception = System.Exception;
    /// <summary>
    /// ユーザーデータフォルダアップグレードクラス
    /// </summary>
    public class CDtComponentUpgradeImpl : IDtComponentUpgrade
    {
        /// <summary>
        /// ロガー
        /// </summary>
        private CIwLogger m_logger = CIwLogManager.GetLogger("DMS.DBM");

        /// <summary>
        /// エラーコード
        /// </summary>
        private const string LIBRARIESXMLCOPY_ERRORCODE = "0x00000001";
        private const string DBCOPY_ERRORCODE = "0x00000002";
        private const string FAXDBCOPY_ERRORCODE = "0x00000003";
        private const string FAXLIBRARIESXMLCOPY_ERRORCODE = "0x00000004";
        /// <summary>
        /// ERRORCODE covers failures of the folder checks, folder listing or settings migration
        /// rather than a single file copy; SUCCESSCODE is the starting code, kept whenever nothing
        /// fails.
        /// </summary>
        private const string ERRORCODE = "0x99999999";
        private const string SUCCESSCODE = "0x00000000";

        /// <summary>
        /// ユーザーフォルダパス
        /// </summary>
        string m_currentVersionDBM;
        /// <summary>
        /// Cached old-version folder; once set, later calls to getOldVersionDBManagerPath ignore
        /// their oldVersion argument.
        /// </summary>
        string m_oldVersionDBM;

        /// <summary>
        /// カレントユーザーフォルダパスを取得
        /// </summary>
        /// <returns>ファイルパス</returns>
        private string getCurrentVersionDBManagerPath()
        {
            // A null from GetLocalAppDataPath leaves the field null, so the lookup is repeated on
            // the next call instead of caching a failure.
            if (m_currentVersionDBM == null)
            {
                m_currentVersionDBM = CIwAppEnvironment.GetLocalAppDataPath("DBManager", LocaleType.Neutral);
            }
            return m_currentVersionDBM;
        }

        /// <summary>
        /// アップグレードロールバック用旧ユーザーフォルダパスを取得
        /// </summary>
        /// <param name="oldVersion">バージョン</param>
        /// <returns>ファイルパス</returns>
        private string getOldVersionDBManagerPath(string oldVersion)
        {
            // oldVersion only affects the lookup while nothing is cached yet; a second upgrade
            // with another label on the same instance reuses the first path.
            if (m_oldVersionDBM == null)
            {
                m_oldVersionDBM = CIwAppEnvironment.GetLocalAppDataPath("DBManager", LocaleType.Neutral, oldVersion);
            }
            return m_oldVersionDBM;
        }


        #region IDtComponentUpgrade メンバ

        /// <summary>
        /// ユーザーフォルダアップグレード処理
        /// </summary>   
        /// <param name="oldVersion">旧VersionLabel</param>
        /// <returns>処理結果</returns>
        public CDtUpgradeResult UpgradeUserData(string oldVersion)
        {
            // The matching end entry is written in the finally block, so every early return and
            // every propagated exception still logs the end.
            m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "oldVersion=[{0}]", oldVersion);
            try
            {
                // Starting as None with SUCCESSCODE means each early "do nothing" return reports
                // no work done rather than OK or NG.
                CDtUpgradeResult result = new CDtUpgradeResult();
                result.Result = UpgradeResultKinds.None;
                result.ErrorCode = SUCCESSCODE;

                if (string.IsNullOrEmpty(oldVersion))
                {
                    m_logger.LogComment(CIwLogger.LogLevel.Debug, "OldVersion is empty. do nothing." + getResultString(result));
                    return result;
                }

                // 旧バージョン３．１未満ならば何もしない
                if (string.Compare(oldVersion, "3.1", StringComparison.OrdinalIgnoreCase) < 0)
                {
                    // The comparison is an ordinal string compare, e.g. "3.0" sorts before "3.1"
                    // and returns here, while "3.1" and "3.2" continue.
                    m_logger.LogComment(CIwLogger.LogLevel.Debug, "OldVersion less than ver 3.1 . do nothing." + getResultString(result));
                    return result;
                }

                // An empty old path counts as nothing to migrate (None), whereas an empty current
                // path below is a failure with ERRORCODE.
                string oldVersionDBManagerPath = getOldVersionDBManagerPath(oldVersion);
                if (string.IsNullOrEmpty(oldVersionDBManagerPath))
                {
                    m_logger.LogComment(CIwLogger.LogLevel.Debug, "OldVersion is empty. do nothing." + getResultString(result));
                    return result;
                }

                string currentVersionDBManagerPath = getCurrentVersionDBManagerPath();
                if (string.IsNullOrEmpty(currentVersionDBManagerPath))
                {
                    result.Result = UpgradeResultKinds.NG;
                    result.ErrorCode = ERRORCODE;
                    m_logger.LogComment(CIwLogger.LogLevel.Debug, "currentVersionDBManagerPath is empty. do nothing." + getResultString(result));
                    return result;
                }

                // A missing old folder is not an error: the result stays None with SUCCESSCODE.
                if (Directory.Exists(oldVersionDBManagerPath) == false)
                {
                    m_logger.LogComment(CIwLogger.LogLevel.Debug, "OldVersion directory is not exist." + getResultString(result));
                    return result;
                }

                try
                {
                    // Only files directly in the old folder are listed; subfolders are not copied.
                    string[] files = Directory.GetFiles(oldVersionDBManagerPath);
                    if (files.Length == 0)
                    {
                        m_logger.LogComment(CIwLogger.LogLevel.Debug, "file not found." + getResultString(result));
                        return result;
                    }

                    // The current folder is created before the loop so each copy target has a
                    // parent directory.
                    if (!Directory.Exists(currentVersionDBManagerPath))
                    {
                        Directory.CreateDirectory(currentVersionDBManagerPath);
                    }

                    foreach (string fileName in files)
                    {
                        string newFileName = Path.GetFileName(fileName);
                        // Case-insensitive filter: "DBMgrLibraries.xml" and "Fax.db" are copied,
                        // "FaxLibraries.xml" is skipped, and any other extension is ignored.
                        if ((newFileName.EndsWith(".xml", StringComparison.OrdinalIgnoreCase) && (!(newFileName.StartsWith("Fax", StringComparison.OrdinalIgnoreCase)))) || (newFileName.EndsWith(".db", StringComparison.OrdinalIgnoreCase)))
                        {
                            string newVersionFileName = currentVersionDBManagerPath + "\\" + Path.GetFileName(fileName);
                            // Files already present in the current folder are never overwritten;
                            // they are skipped without changing the result.
                            if (!File.Exists(newVersionFileName))
                            {
                                // fileCopy's result replaces the running result, so after a
                                // successful copy Result is OK. If no file is copied, the result
                                // stays None with SUCCESSCODE.
                                result = fileCopy(fileName, newVersionFileName);
                                if (result.Result == UpgradeResultKinds.NG)
                                {
                                    // Error code by file: "Lib.db" gives 0x00000002, "FaxLib.db"
                                    // gives 0x00000003, an .xml name containing "Fax"
                                    // (case-sensitive) gives 0x00000004, and other .xml names give
                                    // 0x00000001.
                                    if (newFileName.EndsWith(".db", StringComparison.OrdinalIgnoreCase))
                                    {
                                        if (!(newFileName.StartsWith("Fax", StringComparison.OrdinalIgnoreCase)))
                                            result.ErrorCode = DBCOPY_ERRORCODE;
                                        else
                                            result.ErrorCode = FAXDBCOPY_ERRORCODE;
                                    }
                                    else
                                    {
                                        if(newFileName.Contains("Fax"))
                                            result.ErrorCode = FAXLIBRARIESXMLCOPY_ERRORCODE; 
                                        else
                                            result.ErrorCode = LIBRARIESXMLCOPY_ERRORCODE;
                                    }
                                    // The first failed copy ends the upgrade; files copied before
                                    // it stay in the current folder and upgradeDBfiles is not run.
                                    return result;
                                }
                            }
                        }
                    }

                    //旧バージョンユーザーフォルダのデータをアップグレードする必要がある更新を行う
                    upgradeDBfiles(result, oldVersion);

                    return result;
                }
                catch (IOException ie)
                {
                    // The four handlers map failures of listing, folder creation or settings
                    // migration to NG with ERRORCODE; any other exception type propagates to the
                    // caller after the end is logged.
                    result.Result = UpgradeResultKinds.NG;
                    result.ErrorCode = ERRORCODE;
                    m_logger.LogComment(CIwLogger.LogLevel.Debug, "Error occured. [" + oldVersionDBManagerPath + "] to [" + currentVersionDBManagerPath + "]." + getResultString(result));
                    m_logger.LogErrorException(ie);
                    return result;
                }
                catch (UnauthorizedAccessException ae)
                {
                    result.Result = UpgradeResultKinds.NG;
                    result.ErrorCode = ERRORCODE;
                    m_logger.LogComment(CIwLogger.LogLevel.Debug, "Error occured. [" + oldVersionDBManagerPath + "] to [" + currentVersionDBManagerPath + "]." + getResultString(result));
                    m_logger.LogErrorException(ae);
                    return result;
                }
                catch (ArgumentException ae)
                {
                    result.Result = UpgradeResultKinds.NG;
                    result.ErrorCode = ERRORCODE;
                    m_logger.LogComment(CIwLogger.LogLevel.Debug, "Error occured. [" + oldVersionDBManagerPath + "] to [" + currentVersionDBManagerPath + "]." + getResultString(result));
                    m_logger.LogErrorException(ae);
                    return result;
                }
                catch (NotSupportedException nse)
                {
                    result.Result = UpgradeResultKinds.NG;
                    result.ErrorCode = ERRORCODE;
                    m_logger.LogComment(CIwLogger.LogLevel.Debug, "Error occured. [" + oldVersionDBManagerPath + "] to [" + currentVersionDBManagerPath + "]." + getResultString(result));
                    m_logger.LogErrorException(nse);
                    return result;
                }
            }
            finally
            {
                m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "oldVersion=[{0}]", oldVersion);
            }
        }

        /// <summary>
        /// アップグレード処理、xmlファイルコピー処理
        /// </summary>
        /// <param name="oldFileFullPath">旧ファイルパス</param>
        /// <param name="newFileFullPath">新ファイルパス</param>
        /// <returns>処理結果</returns>
        private CDtUpgradeResult fileCopy(string oldFileFullPath, string newFileFullPath)
        {
            // ErrorCode is not set here; on NG the caller assigns the code for the kind of file.
            CDtUpgradeResult result = new CDtUpgradeResult();
            result.Result = UpgradeResultKinds.None;
            try
            {
                // The target's parent folder is ensured here too, so fileCopy does not depend on
                // the caller having created it.
                if (!Directory.Exists(Path.GetDirectoryName(newFileFullPath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(newFileFullPath));
                }

                CIwFile.Copy(oldFileFullPath, newFileFullPath);

                result.Result = UpgradeResultKinds.OK;
                m_logger.LogComment(CIwLogger.LogLevel.Debug, "done.");
                return result;
            }
            catch (XmlException xe)
            {
                // Each caught exception type yields NG; exceptions of other types are not caught
                // and reach UpgradeUserData's own handlers.
                result.Result = UpgradeResultKinds.NG;
                m_logger.LogComment(CIwLogger.LogLevel.Debug, "Error occured. [" + oldFileFullPath + "] to [" + newFileFullPath + "].");
                m_logger.LogErrorException(xe);
                return result;
            }
            catch (ArgumentException ae)
            {
                result.Result = UpgradeResultKinds.NG;
                m_logger.LogComment(CIwLogger.LogLevel.Debug, "Error occured. [" + oldFileFullPath + "] to [" + newFileFullPath + "].");
                m_logger.LogErrorException(ae);
                return result;
            }
            catch (IOException ie)
            {
                result.Result = UpgradeResultKinds.NG;
                m_logger.LogComment(CIwLogger.LogLevel.Debug, "Error occured. [" + oldFileFullPath + "] to [" + newFileFullPath + "].");
                m_logger.LogErrorException(ie);
                return result;
            }
            catch (NotSupportedException nse)
            {
                result.Result = UpgradeResultKinds.NG;
                m_logger.LogComment(CIwLogger.LogLevel.Debug, "Error occured. [" + oldFileFullPath + "] to [" + newFileFullPath + "].");
                m_logger.LogErrorException(nse);
                return result;
            }
            catch (UnauthorizedAccessException unae)
            {
                result.Result = UpgradeResultKinds.NG;
                m_logger.LogComment(CIwLogger.LogLevel.Debug, "Error occured. copy [" + oldFileFullPath + "] to [" + newFileFullPath + "].");
                m_logger.LogErrorException(unae);
                return result;
            }
        }

        /// <summary>
        /// CDtUpgradeResultのstring表現を取得
        /// </summary>
        /// <param name="result">CDtUpgradeResult</param>
        /// <returns>string表現</returns>
        private static string getResultString(CDtUpgradeResult result)
        {
            // Example output: "[CDtUpgradeResult =(.Result=None)(.ErrorCode=0x00000000)]", or
            // "[CDtUpgradeResult =null]" for a null result.
            StringBuilder text = new StringBuilder("[CDtUpgradeResult =");
            if (result == null)
            {
                text.Append("null");
            }
            else
            {
                text.Append("(.Result=").Append(result.Result).Append(")");
                text.Append("(.ErrorCode=").Append(result.ErrorCode).Append(")");
            }
            return text.Append("]").ToString();
        }
        #endregion



        /// <summary>
        /// ユーザフォルダ下のXMLファイルのアップグレードを行う
        /// </summary>
        /// <param name="io_result">CDtUpgradeResult</param>
        /// <param name="i_oldVersion">旧バージョンLabel</param>
        private void upgradeDBfiles(CDtUpgradeResult io_result, String i_oldVersion)
        {
            // io_result is the caller's own object, so the NG set in the catch below is what
            // UpgradeUserData returns; an already failed or null result skips the migration.
            if (io_result == null || io_result.Result.Equals(UpgradeResultKinds.NG))
                return;

            string currentVersionDBManagerPath = getCurrentVersionDBManagerPath();

            // Reads the copy in the current folder, i.e. the file just carried over from the old
            // version.
            string path = currentVersionDBManagerPath + Path.DirectorySeparatorChar + "DBMgrLibraries.xml";

            // With no library list there is nothing to migrate and io_result is left unchanged.
            if (!File.Exists(path))
                return;

            MemoryStream stream = null;
            XmlTextReader reader = null;
            string i_protocol = string.Empty;
            string i_strLibPath = string.Empty;
            try {
                XmlDocument document = new XmlDocument();
                // The document is saved into a memory stream and rewound to position 0 so the
                // XmlTextReader reads it from the start; without the Seek the reader would begin
                // at the end of the stream.
                CIwFile.Load(ref document, path, false);

                stream = new MemoryStream();

                document.Save(stream);
                stream.Seek(0, SeekOrigin.Begin);

                reader = new XmlTextReader(stream);
                // Moves to the first Library element; if there is none, the reader reaches the
                // end, LocalName no longer matches and the loop does not run.
                reader.ReadToDescendant("Library");
                // number is not changed inside the loop, so every entry passes 1 to Library and
                // CreateProtocolHandler.
                int number = 1;
                // The loop runs while the reader stands on a Library element; ReadToFollowing at
                // the bottom moves to the next one anywhere later in the document and ends the
                // loop when none is left.
                while (reader.LocalName.Equals("Library", StringComparison.OrdinalIgnoreCase))
                {
                    string strProtocolStatus = reader.GetAttribute("Type");

                    // SMB entries build their settings and protocol handler through the factory
                    // for their type; this branch saves nothing itself.
                    if ("SMB".Equals(strProtocolStatus, StringComparison.OrdinalIgnoreCase))
                    {
                        i_strLibPath = reader.GetAttribute("Path");
                        i_protocol = reader.GetAttribute("Key");
                        CDtDbmLibrarySettings settings = CDtDbmSettings.Load().Library(i_protocol, i_strLibPath, strProtocolStatus, number);
                        CDtLibraryTypeFactory factory = CDtLibraryTypeFactoryLoader.Load(strProtocolStatus);
                        factory.SetSettings(settings);
                        CDtDBManagerProtocolHandler hander = factory.CreateProtocolHandler(i_protocol, strProtocolStatus, number);                    
                    }
                    else if ("Fax".Equals(strProtocolStatus, StringComparison.OrdinalIgnoreCase))
                    {
                        // Fax entries are moved from the general settings store to the fax store:
                        // the three DB file size values always come from the old entry.
                        i_strLibPath = reader.GetAttribute("Path");
                        i_protocol = reader.GetAttribute("Key");
                        CDtDbmLibrarySettings oldSettings = CDtDbmSettings.Load().Library(i_protocol, i_strLibPath, strProtocolStatus, number);
                        CDtDbmLibrarySettings settings = CDtDbmSettings.LoadForFax().Library(i_protocol, i_strLibPath, strProtocolStatus, number);
                        settings.SetAdd("DbFileSizeLimit", oldSettings["DbFileSizeLimit"]);
                        settings.SetAdd("DbFileSizeLimitDeleteRatio", oldSettings["DbFileSizeLimitDeleteRatio"]);
                        settings.SetAdd("DbFileSizeRefreshRatio", oldSettings["DbFileSizeRefreshRatio"]);

                        // Coming from 3.1 or 3.2, PoolingInterval and UseWatcher take the fax
                        // store's defaults; from other versions the old entry's values are kept.
                        // i_oldVersion is non-null here because the caller returns earlier on an
                        // empty label.
                        if (i_oldVersion.Equals("3.1", StringComparison.OrdinalIgnoreCase) ||  i_oldVersion.Equals("3.2", StringComparison.OrdinalIgnoreCase))
                        {
                            // Invariant culture keeps the stored number independent of the user's
                            // locale.
                            settings.SetAdd("PoolingInterval", settings.Default.PoolingInterval.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            settings.SetAdd("UseWatcher", settings.Default.UseWatcher.ToString());
                        }
                        else
                        {
                            settings.SetAdd("PoolingInterval", oldSettings["PoolingInterval"]);
                            settings.SetAdd("UseWatcher", oldSettings["UseWatcher"]);
                        }

                        // The new entry is saved before the old one is removed, so a failure in
                        // between leaves the entry in both stores rather than in neither.
                        settings.Save();
                        oldSettings.Remove();
                        oldSettings.Save();
                    }
                    reader.ReadToFollowing("Library");
                }
            }
            catch (DirectoryNotFoundException)
            {
                // A vanished folder or file is only logged; io_result keeps its current value.
                m_logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "not found DBMgrLibraries file. '{0}'", (path == null) ? "null" : Path.GetFileName(path));
            }
            catch (FileNotFoundException)
            {
                m_logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "not found DBMgrLibraries file. '{0}'", (path == null) ? "null" : Path.GetFileName(path));
            }
            catch (Exception)
            {
                // Any other failure marks the whole upgrade NG and logs the Path and Key of the
                // last library read. Entries saved before the failure remain migrated.
                io_result.Result = UpgradeResultKinds.NG;
                io_result.ErrorCode = ERRORCODE;
                m_logger.LogError("Failed to upgrade DB file. Path:'{0}' Key:'{1}'", i_strLibPath, i_protocol);
            }
            finally
            {
                // XmlTextReader.Close also closes the stream it was built on, so stream is nulled
                // to skip a second dispose.
                if (reader != null)
                {
                    reader.Close();
                    stream = null;
                }
                // Reached with a live stream only when the reader was never created, e.g. when
                // saving the document failed.
                if (stream != null)
                    stream.Dispose();
            }
        }
    }
}
