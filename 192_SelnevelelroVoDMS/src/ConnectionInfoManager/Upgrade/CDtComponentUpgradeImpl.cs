/*
 * Moves the connection-info component's user data from an older version's local app-data DMS
 * folder into the current one. UpgradeUserData is the entry point and picks a path based on the
 * old version string. Versions that sort before "3.0" load the old account XML into the DB file.
 * Later versions copy ConnectorSettings.xml and DBFile.dat separately. Every file operation goes
 * through ExcecIOMethod, which turns the I/O and XML exceptions it lists into an NG result
 * carrying ERRORCODE. Both folder paths are resolved on first use and cached in fields for the
 * life of the instance.
 */
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Configuration.Upgrade;
using System;
using System.Reflection;
using System.IO;
using System.Text;
using System.Xml;
using Selnevel.elroVo.DMS;

namespace Selnevel.elroVo.DMS.ConnectionInfoManager.Upgrade
{
    /// <summary>
    /// 接続情報管理コンポーネントのユーザーデータ移行を実装するクラス
    /// </summary>
    public class CDtComponentUpgradeImpl : IDtComponentUpgrade
    {
        //****************************************************************
        // メンバ定数
        //****************************************************************
        /// <summary>エラーコード(エラー時のコード)</summary>
        private const string ERRORCODE = "0x0A000000";

        /// <summary>エラーコード(成功時のコード)</summary>
        private const string SUCCESSCODE = "0x00000000";

        //****************************************************************
        // メンバ変数
        //****************************************************************
        /// <summary>現行のLocalAppDataパス</summary>
        private string m_currentVersion;

        /// <summary>旧バージョンのLocalAppDataパス</summary>
        private string m_oldVersion;

        /// <summary>ログオブジェクト</summary>
        private CIwLogger m_logger = CIwLogManager.GetLogger("Upg.CIManager");

        /// <summary>
        ///  現行のLocalAppDataパスを返す
        ///  格納しているパスがnullの場合は、LocalAppDataフォルダのパスを取得して格納する
        /// </summary>
        /// <returns>現行のLocalAppDataパス</returns>
        private string getCurrentVersionDMSPath()
        {
            // The path is resolved only on the first call; later calls return the cached string.
            if (null == m_currentVersion)
            {
                m_currentVersion = CIwAppEnvironment.GetLocalAppDataPath("DMS", LocaleType.Neutral);
            }
            return m_currentVersion;
        }

        /// <summary>
        /// 旧バージョンのLocalAppDataパスを返す。
        /// </summary>
        /// <param name="oldVersion">旧バージョン</param>
        /// <returns>旧バージョンのLocalAppDataパス</returns>
        private string getOldVersionDMSPath(string oldVersion)
        {
            // Once m_oldVersion is set, the oldVersion argument is no longer read, so every later
            // call returns the path resolved for the first version passed to this instance.
            if (null == m_oldVersion)
            {
                m_oldVersion = CIwAppEnvironment.GetLocalAppDataPath("DMS", LocaleType.Neutral, oldVersion);
            }
            return m_oldVersion;
        }



        /// <summary>
        /// ユーザーデータのアップグレード処理を実施する。
        /// </summary>
        /// <param name="oldVersion">旧バージョン</param>
        /// <returns>アップグレードの処理結果</returns>
        public CDtUpgradeResult UpgradeUserData(String oldVersion)
        {
            // The finally block pairs this start entry with an end entry on every exit, including
            // early returns and exceptions that ExcecIOMethod does not catch.
            m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "oldVersion=[{0}]", oldVersion);

            try
            {
                // The starting result is None with the success code, and it is returned unchanged
                // whenever there is nothing to migrate.
                CDtUpgradeResult res = new CDtUpgradeResult();
                res.Result = (UpgradeResultKinds)UpgradeResultKinds.None;
                res.ErrorCode = SUCCESSCODE;
                //----------------------------
                // 空文字の場合は更新対象なしとして終了
                //----------------------------
                if (string.IsNullOrEmpty(oldVersion))
                {
                    // A null or empty version means there is no prior install to migrate from.
                    m_logger.LogComment(1, "OldVersion is empty. do nothing." + getResultString(res));
                    return res;
                }

                // パスの取得
                string oldFilePath = getOldVersionDMSPath(oldVersion);
                string currentFilePath = getCurrentVersionDMSPath();


                //----------------------------
                // v3.0より前のバージョンの場合
                //----------------------------
                if (0 > String.Compare(oldVersion, "3.0", StringComparison.OrdinalIgnoreCase))
                {
                    //以前のフォルダと現行フォルダが同じならば処理を終える
                    if (0 == String.Compare(oldFilePath, currentFilePath, StringComparison.OrdinalIgnoreCase))
                    {
                        // When both versions resolve to the same folder, the old file is already
                        // the current one, so migrating would read and write the same location.
                        m_logger.LogComment(1, "OldFilePath and currentFilePath is Same. do nothing." + getResultString(res));
                        return res;
                    }

                    // DMSフォルダ配下の旧アカウントファイル
                    string oldAccountFileFullPath = oldFilePath + "\\elroVo.DMS.Security.Basics.account.xml";

                    // 旧アカウントファイルが存在しない場合
                    if (!File.Exists(oldAccountFileFullPath))
                    {
                        // Without the old account XML there is no data to convert, and the result
                        // stays None.
                        m_logger.LogComment(1, "No file(" + oldAccountFileFullPath + "). do nothing." + getResultString(res));
                        return res;
                    }

                    // DMSフォルダ配下の現行バージョンアカウントファイル
                    string newAccountFileFullPath = currentFilePath + "\\DBFile.dat";

                    // 現行バージョンファイルが存在している場合(Update処理を行わない場合)
                    if (File.Exists(newAccountFileFullPath))
                    {
                        // An existing DBFile.dat is never overwritten, so data already written by
                        // the current version wins over the old account file.
                        m_logger.LogComment(1, "Current version file(" + newAccountFileFullPath + ") already exists. do nothing." + getResultString(res));
                        return res;
                    }

                    // 旧アカウントファイルの情報をDBファイルへ移行する
                    return ExcecIOMethod(oldAccountFileFullPath, newAccountFileFullPath, "fileUpdate");

                } //----------------------------
                  // v3.0以降の場合
                  //----------------------------
                else
                {
                    // Both migrations always run, even if the first one fails, because each
                    // handles a separate file and reports its own result.
                    CDtUpgradeResult resCopyFile = upgradeConnectorSetting(oldFilePath, currentFilePath);
                    CDtUpgradeResult resUpdateFile = upgradeDBFile(oldFilePath, currentFilePath);

                    // The priority order is connector-settings NG, then DB-file NG, then OK if
                    // either step did work, otherwise None. For example, if the connector file is
                    // missing (None) and the DB copy succeeds (OK), the combined result is OK with
                    // SUCCESSCODE.
                    if (resCopyFile.Result == UpgradeResultKinds.NG)
                    {
                        res = resCopyFile;
                    }
                    else if (resUpdateFile.Result == UpgradeResultKinds.NG)
                    {
                        res = resUpdateFile;
                    }
                    else if (resCopyFile.Result == UpgradeResultKinds.OK
                        || resUpdateFile.Result == UpgradeResultKinds.OK)
                    {
                        // Only Result changes here; res still carries the SUCCESSCODE set at the
                        // start.
                        res.Result = UpgradeResultKinds.OK;
                    }

                    // When neither step returned NG or OK, res is still the initial None result.
                    return res;
                }
            }
            finally
            {
                // This runs after every return inside the try block, so each start log line has a
                // matching end line.
                m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "oldVersion=[{0}]", oldVersion);
            }
        }

        /// <summary>
        /// 旧ファイルを現行のフォルダにコピーする、
        /// もしくは、旧XMLファイルの内容をDBファイルへ移行する。
        /// </summary>
        /// <param name="oldFileFullPath">旧ファイルのフルパス</param>
        /// <param name="newFileFullPath">現行ファイルのフルパス</param>
        /// <param name="methodType">処理の種類(Ioの処理内容)</param>
        private CDtUpgradeResult ExcecIOMethod(string oldFileFullPath, string newFileFullPath, string methodType)
        {
            // On success only Result is set here, and ErrorCode is assigned only in the catch
            // blocks.
            CDtUpgradeResult resEnd = new CDtUpgradeResult();
            resEnd.Result = UpgradeResultKinds.None;

            //--------------------------------------------------------------
            // 移行処理
            //--------------------------------------------------------------
            try
            {
                // methodType is matched case-insensitively against two fixed strings. A value
                // matching neither one does no I/O and still reaches the OK result below.
                if (0 == String.Compare(methodType, "fileCopy", StringComparison.OrdinalIgnoreCase))
                {
                    fileCopy(oldFileFullPath, newFileFullPath);
                }

                if (0 == String.Compare(methodType, "fileUpdate", StringComparison.OrdinalIgnoreCase))
                {
                    fileUpdate(oldFileFullPath, newFileFullPath);
                }

                // This is reached only when the selected operation returned without throwing.
                resEnd.Result = UpgradeResultKinds.OK;
                m_logger.LogComment(1, "done." + getResultString(resEnd));
                return resEnd;
            }
            // XML parseで例外が発生
            catch (XmlException exp)
            {
                // All five catch blocks produce the same NG result and ERRORCODE. Any exception
                // type not listed here propagates to UpgradeUserData, which has no catch of its
                // own.
                resEnd.Result = UpgradeResultKinds.NG;
                resEnd.ErrorCode = ERRORCODE;
                m_logger.LogComment(1, "Error occured. [" + oldFileFullPath + "] to [" + newFileFullPath + "]." + getResultString(resEnd));
                m_logger.LogErrorException(exp);
                return resEnd;
            }
            // Argument Exception
            catch (ArgumentException exp)
            {
                resEnd.Result = UpgradeResultKinds.NG;
                resEnd.ErrorCode = ERRORCODE;
                m_logger.LogComment(1, "Error occured. [" + oldFileFullPath + "] to [" + newFileFullPath + "]." + getResultString(resEnd));
                m_logger.LogErrorException(exp);
                return resEnd;
            }
            // I/Oエラーが発生した場合
            catch (IOException exp)
            {
                resEnd.Result = UpgradeResultKinds.NG;
                resEnd.ErrorCode = ERRORCODE;
                m_logger.LogComment(1, "Error occured. [" + oldFileFullPath + "] to [" + newFileFullPath + "]." + getResultString(resEnd));
                m_logger.LogErrorException(exp);
                return resEnd;
            }
            // パスの形式がサポートされていない場合
            catch (NotSupportedException exp)
            {
                resEnd.Result = UpgradeResultKinds.NG;
                resEnd.ErrorCode = ERRORCODE;
                m_logger.LogComment(1, "Error occured. [" + oldFileFullPath + "] to [" + newFileFullPath + "]." + getResultString(resEnd));
                m_logger.LogErrorException(exp);
                return resEnd;
            }
            // アクセス権限がなく実行が不可。
            catch (UnauthorizedAccessException exp)
            {
                resEnd.Result = UpgradeResultKinds.NG;
                resEnd.ErrorCode = ERRORCODE;
                m_logger.LogComment(1, "Error occured. copy [" + oldFileFullPath + "] to [" + newFileFullPath + "]." + getResultString(resEnd));
                m_logger.LogErrorException(exp);
                return resEnd;
            }
        }

        /// <summary>
        /// Fileを更新する
        /// </summary>
        /// <param name="oldFileFullPath">旧ファイルのフルパス</param>
        /// <param name="newFileFullPath">現行ファイルのフルパス</param>
        private static void fileUpdate(string oldFileFullPath, string newFileFullPath)
        {
            // 現行のフォルダが存在しなければフォルダを作成
            if (!Directory.Exists(Path.GetDirectoryName(newFileFullPath)))
            {
                // CreateDirectory also creates any missing parent folders of the target path.
                Directory.CreateDirectory(Path.GetDirectoryName(newFileFullPath));
            }

            // Opening with FileShare.None holds an exclusive lock on the old file until the using
            // block ends. If another process has the file open, this throws IOException, which
            // ExcecIOMethod turns into an NG result.
            using (FileStream fs = new FileStream(oldFileFullPath, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                // Documentを作成してLoadする
                XmlDocument xmlDoc = new XmlDocument();
                // Keeping whitespace nodes stops the loaded document from losing its original
                // formatting before it is saved.
                xmlDoc.PreserveWhitespace = true;
                xmlDoc.Load(fs);

                // The database written here is CDtDBAccessor.DBFilePath, built from the accessor's
                // template. newFileFullPath is used in this method only to make sure its folder
                // exists.
                CDtDBAccessor accessor = new CDtDBAccessor();
                CDtFileDB db = new CDtFileDB(CDtDBAccessor.DBFilePath, accessor.dbFileTemplate);
                // Saving inside the using block keeps the old file locked until the conversion
                // finishes.
                db.Save(xmlDoc);
            }
        }

        /// <summary>
        ///　Fileをコピーする
        /// </summary>
        /// <param name="oldFileFullPath">旧ファイルのフルパス</param>
        /// <param name="newFileFullPath">現行ファイルのフルパス</param>
        private static void fileCopy(string oldFileFullPath, string newFileFullPath)
        {
            // 現行のフォルダが存在しなければフォルダを作成
            if (!Directory.Exists(Path.GetDirectoryName(newFileFullPath)))
            {
                // The target folder must exist before the copy, because the current version's
                // folder may not have been created yet.
                Directory.CreateDirectory(Path.GetDirectoryName(newFileFullPath));
            }

            // 旧ファイルを新ファイルにコピー
            CIwFile.Copy(oldFileFullPath, newFileFullPath);
        }

        /// <summary>
        /// 結果文字列を返す
        /// </summary>
        /// <param name="result">移行処理結果</param>
        /// <returns>結果文字列</returns>
        private static string getResultString(CDtUpgradeResult result)
        {
            // A typical output is "[CDtUpgradeResult =(.Result=OK)(.ErrorCode=0x00000000)]", where
            // the enum is appended by its name.
            StringBuilder builder = new StringBuilder("[CDtUpgradeResult =");
            if (null == result)
            {
                builder.Append("null");
            }
            else
            {
                builder.Append("(.Result=").Append(result.Result).Append(")");
                builder.Append("(.ErrorCode=").Append(result.ErrorCode).Append(")");
            }
            return builder.Append("]").ToString();
        }


        /// <summary>
        /// 旧バージョンのConnectionSetting情報を新バージョンに移行する
        /// </summary>
        /// <param name="i_oldVersionDMSPath">旧バージョンのパス</param>
        /// <param name="i_currentVersionDMSPath">新バージョンのパス</param>
        /// <returns>移行処理結果</returns>
        private CDtUpgradeResult upgradeConnectorSetting(string i_oldVersionDMSPath, string i_currentVersionDMSPath)
        {
            CDtUpgradeResult resEnd = new CDtUpgradeResult();
            resEnd.Result = UpgradeResultKinds.None;
            resEnd.ErrorCode = SUCCESSCODE;

            // The file name is joined to the folder with a literal backslash, so the folder path
            // is expected to have no trailing separator.
            string oldConnectionSettingFileFullPath = i_oldVersionDMSPath + "\\ConnectorSettings.xml";
            if (!File.Exists(oldConnectionSettingFileFullPath))
            {
                m_logger.LogComment(1, "No file ({0}). do nothing. {1}", oldConnectionSettingFileFullPath, getResultString(resEnd));
                return resEnd;
            }

            string newConnectionSettingFileFullPath = i_currentVersionDMSPath + "\\ConnectorSettings.xml";
            // An existing ConnectorSettings.xml in the current folder is left untouched, and the
            // result stays None.
            if (File.Exists(newConnectionSettingFileFullPath))
            {
                m_logger.LogComment(1, "Current version file({0}) already exists. do nothing. {1}", newConnectionSettingFileFullPath, getResultString(resEnd));
                return resEnd;
            }

            // Any error code and NG state come only from ExcecIOMethod; the None and SUCCESSCODE
            // set above survive only the early returns.
            resEnd = ExcecIOMethod(oldConnectionSettingFileFullPath, newConnectionSettingFileFullPath, "fileCopy");
            return resEnd;
        }

        /// <summary>
        /// 旧バージョンのDBFile情報を新バージョンに移行する。
        /// </summary>
        /// <param name="i_oldVersionDMSPath">旧バージョンのパス</param>
        /// <param name="i_currentVersionDMSPath">新バージョンのパス</param>
        /// <returns>移行処理結果</returns>
        private CDtUpgradeResult upgradeDBFile(string i_oldVersionDMSPath, string i_currentVersionDMSPath)
        {
            CDtUpgradeResult resEnd = new CDtUpgradeResult();
            resEnd.Result = UpgradeResultKinds.None;
            resEnd.ErrorCode = SUCCESSCODE;

            // DBFile.dat from version 3.0 onward is copied byte for byte, unlike the pre-3.0 path,
            // which converts account XML.
            string oldDBFileFullPath = i_oldVersionDMSPath + "\\DBFile.dat";
            if (!File.Exists(oldDBFileFullPath))
            {
                m_logger.LogComment(1, "No file(" + oldDBFileFullPath + "). do nothing." + getResultString(resEnd));
                return resEnd;
            }

            string newDBFileFullPath = i_currentVersionDMSPath + "\\DBFile.dat";
            // An existing current DBFile.dat takes priority, so the copy never replaces data the
            // current version has already written.
            if (File.Exists(newDBFileFullPath))
            {
                m_logger.LogComment(1, "Current version file(" + newDBFileFullPath + ") already exists. do nothing." + getResultString(resEnd));
                return resEnd;
            }

            // A copy failure comes back as NG, and UpgradeUserData ranks it below a
            // connector-settings NG when combining the two results.
            return ExcecIOMethod(oldDBFileFullPath, newDBFileFullPath, "fileCopy");
        }
    }

}
