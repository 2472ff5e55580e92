/*
 * Copies the Feeder's LaunchSetting.xml and SystemSetting.xml from their user-data folders into a
 * Feeder subfolder of a given backup folder. The public entry copies LaunchSetting first and
 * SystemSetting second, so an exception in the first copy stops the second. A missing source file
 * is only logged and skipped. An access denial shows a message box with an error code and is
 * rethrown. Any other exception propagates unchanged.
 */
using System;
using System.IO;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Feeder.FeederSystemSettingsPlugin
{
    /// <summary>
    /// CDtBackUpSettingFilesクラス
    /// システム設定のBackUp機能を行う。
    /// </summary>
    public static class CDtBackUpSettingFiles
    {
        /// <summary>クラスID</summary>
        private static string CLASS_ID = "35"; // *SB-STYLE-1109 (iW-DT確認不要)

        /// <summary>
        /// システム設定のBackUpファイルを作成します。
        /// </summary>
        /// <param name="i_backUpFolderPath">バックアップ用のフォルダのパス</param>
        public static void BackUpFeederSetting(string i_backUpFolderPath)
        {
            try
            {
                // The start and end markers are logged from try and finally, so the end marker is
                // written even when one of the copies throws.
                CDtDefines.Logger.LogFunctionStart("CDtBackUpSettingFiles." + CIwLogger.GetMethodName("BackUpFeederSetting"));

                // LaunchSettingをBackUpする
                backUpLaunchSetting(i_backUpFolderPath);

                // SystemSettingをBackUpする
                backUpSystemSetting(i_backUpFolderPath);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBackUpSettingFiles." + CIwLogger.GetMethodName("BackUpFeederSetting"));
            }
        }
        #region 内部メソッド

        /// <summary>
        /// LaunchSettingのバックアップファイルを作成します。
        /// </summary>
        /// <param name="i_backUpFolderPath">Temp退避先のバックアップ用のフォルダのパス</param>
        private static void backUpLaunchSetting(string i_backUpFolderPath)
        {
            // errorID is the middle part of the message code built in the catch block. The class
            // ID "35", then "01", then "001" give "FED3501001" for this method.
            string errorID = "01"; // *SB-STYLE-1109 (iW-DT確認不要)
            // Declared outside try so the catch block can name the destination path in the message
            // box.
            string targetPath = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBackUpSettingFiles." + CIwLogger.GetMethodName("backUpLaunchSetting"));
                // Feeder側で使用しているLaunchSetting.xmlの格納パス。
                string launchSettingFilePath = Path.Combine(CDtDefines.LAUNCH_SETTING_FILE_USERDATAPATH, "LaunchSetting.xml");
                // Both backups go into the same Feeder subfolder. A backup root X yields
                // X\Feeder\LaunchSetting.xml.
                string backUpPath = Path.Combine(i_backUpFolderPath, "Feeder");
                targetPath = Path.Combine(backUpPath, "LaunchSetting.xml");

                //既に、LaunchSettingファイルが存在した場合
                if (File.Exists(launchSettingFilePath))
                {
                    //Feeder用のフォルダがない場合には作成する
                    if (!Directory.Exists(backUpPath))
                    {
                        // The folder is created only when there is a file to copy, so a missing
                        // source leaves no empty Feeder folder behind.
                        Directory.CreateDirectory(backUpPath);
                    }
                    //Backupファイルを作成する
                    CIwFile.Copy(launchSettingFilePath, targetPath);
                }
                else
                {
                    //Backupファイルがない場合はそのまま終了する
                    CDtDefines.Logger.LogComment(CIwLogger.LogLevel.Low, "Backed up files did not exist. : {0}", launchSettingFilePath);
                }
            }
            catch (System.UnauthorizedAccessException e)
            {
                //アクセスが不正だった場合はエラーメッセージを表示
                CDtDefines.Logger.LogErrorException(e);
                // Only access denials reach the user as a dialog. The exception is still rethrown,
                // so the SystemSetting backup is skipped as well.
                CDtShowMessageBox.ShowMessageBox("MG_SSD_0003",
                    "FED" + CLASS_ID + errorID + "001",
                    targetPath);
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBackUpSettingFiles." + CIwLogger.GetMethodName("backUpLaunchSetting"));
            }
        }

        /// <summary>
        /// SystemSettingのバックアップファイルを作成します。
        /// </summary>
        /// <param name="i_backUpFolderPath">Temp退避先のバックアップ用のフォルダのパス</param>
        private static void backUpSystemSetting(string i_backUpFolderPath)
        {
            // Same code scheme as the LaunchSetting backup, which gives message code "FED3502001"
            // here.
            string errorID = "02"; // *SB-STYLE-1109 (iW-DT確認不要)
            string targetPath = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBackUpSettingFiles." + CIwLogger.GetMethodName("backUpSystemSetting"));
                // Feeder側で使用しているSystemSetting.xmlの格納パス。
                string systemSettingFilePath = Path.Combine(CDtDefines.SYSTEM_SETTING_FILE_USERDATAPATH, "SystemSetting.xml");
                string backUpPath = Path.Combine(i_backUpFolderPath, "Feeder");
                targetPath = Path.Combine(backUpPath, "SystemSetting.xml");

                //既に、SystemSettingファイルが存在した場合
                if (File.Exists(systemSettingFilePath))
                {
                    //Feeder用のフォルダがない場合には作成する
                    if (!Directory.Exists(backUpPath))
                    {
                        // Reached only when SystemSetting.xml exists. If the LaunchSetting backup
                        // already created the folder, this step is skipped.
                        Directory.CreateDirectory(backUpPath);
                    }
                    //Backupファイルを作成する
                    CIwFile.Copy(systemSettingFilePath, targetPath);
                }
                else
                {
                    //Backupファイルがない場合はそのまま終了する
                    CDtDefines.Logger.LogComment(CIwLogger.LogLevel.Low, "Backed up files did not exist. : {0}", systemSettingFilePath);
                }
            }
            catch (System.UnauthorizedAccessException e)
            {
                //アクセスが不正だった場合はエラーメッセージを表示
                CDtDefines.Logger.LogErrorException(e);
                CDtShowMessageBox.ShowMessageBox("MG_SSD_0003",
                    "FED" + CLASS_ID + errorID + "001",
                    targetPath);
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBackUpSettingFiles." + CIwLogger.GetMethodName("backUpSystemSetting"));
            }
        }

        #endregion
    }
}
