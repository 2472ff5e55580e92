/*
 * Restores the Feeder launch and system setting files from a backup folder. RollBackFeederSetting
 * first deletes the per-user copies of LaunchSetting.xml and SystemSetting.xml. It then copies
 * each file found under the backup folder's Feeder subfolder back to those per-user paths,
 * creating parent folders as needed. A backup file that is missing is skipped, so its per-user
 * copy stays deleted. An UnauthorizedAccessException shows a message naming the affected path and
 * is rethrown, and other exceptions propagate unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.IO;

namespace Selnevel.elroVo.Feeder.FeederSystemSettingsPlugin
{

    /// <summary>
    /// Feeder系ロールバックを行うクラス
    /// </summary>

    public static class CDtRollBackSettingFiles
    {
        /// <summary>
        /// クラスID
        /// </summary>
        private static string CLASS_ID = "34";
        
        #region privateフィールド

        // 再削除時のリトライ回数
        private const int MAX_DELETE_RETRY_COUNT = 10;

        // 再削除時のWait時間
        private const int RETRY_WAIT_TIME = 100;

        // ロールバックで対象削除するファイルの一覧
        private static readonly List<string> s_deleteFilePathList = new List<string>()
        {            
            CDtDefines.LAUNCH_SETTING_FILE_USERDATAPATH + CDtDefines.LAUNCH_SETTING_FILE_NAME,
            CDtDefines.SYSTEM_SETTING_FILE_USERDATAPATH + CDtDefines.SYSTEM_SETTING_FILE_NAME
        };

        // ロールバックでコピー対象となるファイル一覧<表示名、パス>
        private static readonly Dictionary<string, string> s_rollBackFileDic = new Dictionary<string, string>()
            {
                {CDtDefines.LAUNCH_SETTING_FILE_NAME, 
                    CDtDefines.LAUNCH_SETTING_FILE_USERDATAPATH + CDtDefines.LAUNCH_SETTING_FILE_NAME},
                {CDtDefines.SYSTEM_SETTING_FILE_NAME, 
                    CDtDefines.SYSTEM_SETTING_FILE_USERDATAPATH + CDtDefines.SYSTEM_SETTING_FILE_NAME}
            };

        #endregion


        #region public メソッド

        /// <summary>
        /// FEEDER設定情報のRollBack
        /// </summary>
        /// <param name="i_backUpFolderPath">バックアップ格納フォルダパス</param>
        public static void RollBackFeederSetting(string i_backUpFolderPath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(typeof(CDtRollBackSettingFiles).Name + "." + CIwLogger.GetMethodName("RollBackFeederSetting"));

                // Deletion runs first; if it throws, no copy is attempted and the per-user files
                // may be left partly deleted.
                deleteFeederSettingFiles();

                // ファイルのコピー
                rollBackFeederSettingFiles(i_backUpFolderPath);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtRollBackSettingFiles).Name + "." + CIwLogger.GetMethodName("RollBackFeederSetting"));
            }
        }

        #endregion


        #region private メソッド

        /// <summary>
        /// 指定フォルダパスのファイルを全てRollBack先にコピー
        /// </summary>
        /// <param name="i_backUpFolderPath">バックアップ格納フォルダパス</param>
        private static void rollBackFeederSettingFiles(string i_backUpFolderPath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(typeof(CDtRollBackSettingFiles).Name + "." + CIwLogger.GetMethodName("rollBackFeederSettingFiles"));

                // Keys are bare file names used to build the source path <backup>\Feeder\<name>;
                // values are full per-user destination paths. For example, LaunchSetting.xml is
                // copied into the TaskTray local application data folder and SystemSetting.xml
                // into the Feeder one.
                foreach (var item in s_rollBackFileDic.Keys)
                {
                    string rollBackDestination = null;
                    // The lookup always finds a value because the loop iterates the dictionary's
                    // own keys.
                    s_rollBackFileDic.TryGetValue(item, out rollBackDestination);
                    copyFile(Path.Combine(i_backUpFolderPath, CDtDefines.FEEDER_FOLDER + "\\" + item), rollBackDestination);
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtRollBackSettingFiles).Name + "." + CIwLogger.GetMethodName("rollBackFeederSettingFiles"));
            }
        }

        /// <summary>
        /// Feeder系全ファイルの削除を行う
        /// </summary>
        private static void deleteFeederSettingFiles()
        {
            // MG_SSD_0003 = 「システム設定の出力を失敗しました。\nファイル名：[FileName(%1)]」で使用
            string messageId = "01";

            // targetPath is assigned inside the Delete call's argument, so the catch can name the
            // file whose deletion failed; it stays null if the failure comes before the loop.
            string targetPath = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(typeof(CDtRollBackSettingFiles).Name + "." + CIwLogger.GetMethodName("deleteFeederSettingFiles"));

                foreach (string path in s_deleteFilePathList)
                {
                    CIwFile.Delete(targetPath = path);
                }
            }
            catch (UnauthorizedAccessException exUnAuth)
            {//UnAuthorizedAccessException
                CDtDefines.Logger.LogErrorException(exUnAuth);
                // The code shown is FED + 34 + 01 + 001 = FED3401001, with the full per-user path
                // of the file that could not be deleted.
                CDtShowMessageBox.ShowMessageBox("MG_SSD_0003"
                     , new string[] { CDtDefines.MODULE_ID_SYSTEM_SETTING_DIALOG + CLASS_ID + messageId + "001", targetPath });
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtRollBackSettingFiles).Name + "." + CIwLogger.GetMethodName("deleteFeederSettingFiles"));
            }
        }

        /// <summary>
        /// ファイルコピー
        /// </summary>
        /// <param name="i_srcFilePath">コピー元ファイルのパス</param>
        /// <param name="i_destFilePath">コピー先ファイルのパス</param>
        private static void copyFile(string i_srcFilePath, string i_destFilePath)
        {
            string messageId = "02";
            try
            {
                CDtDefines.Logger.LogFunctionStart(typeof(CDtRollBackSettingFiles).Name + "." + CIwLogger.GetMethodName("copyFile"));

                // A source file that is absent is skipped silently; no message is shown and
                // nothing is recreated.
                if (File.Exists(i_srcFilePath))
                {
                    // The destination folder is created when missing, because the per-user folder
                    // may not exist on this machine.
                    string parentFolder = System.IO.Directory.GetParent(i_destFilePath).FullName;
                    if (!System.IO.Directory.Exists(parentFolder))
                    {
                        System.IO.Directory.CreateDirectory(parentFolder);
                    }
                    CIwFile.Copy(i_srcFilePath, i_destFilePath);
                }
            }
            catch (UnauthorizedAccessException exUnAuth)
            {//UnAuthorizedAccessException
                CDtDefines.Logger.LogErrorException(exUnAuth);
                // The code shown is FED3402001, naming the destination path rather than the backup
                // source.
                CDtShowMessageBox.ShowMessageBox("MG_SSD_0003"
                    , new string[] { CDtDefines.MODULE_ID_SYSTEM_SETTING_DIALOG + CLASS_ID + messageId + "001", i_destFilePath });
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtRollBackSettingFiles).Name + "." + CIwLogger.GetMethodName("copyFile"));
            }
        }

        #endregion
    }
}
