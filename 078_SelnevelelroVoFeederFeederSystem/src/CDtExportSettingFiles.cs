/*
 * Copies the Feeder's LaunchSetting.xml and SystemSetting.xml from their user-data folders into a
 * Feeder subfolder of an export work folder. The public entry exports LaunchSetting before
 * SystemSetting. Unlike the backup, a missing source here is logged as an error and raises
 * FileNotFoundException. So a missing LaunchSetting.xml stops the export before SystemSetting.xml
 * is looked at. No exception is handled: each one is rethrown after the end-of-function log entry.
 */
using System;
using System.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.IO;

namespace Selnevel.elroVo.Feeder.FeederSystemSettingsPlugin
{
    /// <summary>
    /// CDtExportSettingFilesクラス
    /// システム内で使用されているファイルをExport処理するのを行う。
    /// ProgrameData配下からユーザーフォルダへのExport処理を行う
    /// </summary>
    public static class CDtExportSettingFiles
    {
        /// <summary>
        /// Feeder側の必要な設定ファイルをExportする処理。
        /// </summary>
        /// <param name="i_workFolderPath">Export先フォルダパス</param>
        public static void ExportFeederSetting(string i_workFolderPath)
        {
            // Logging sits in try and finally, so the end marker is written even when an export
            // throws.
            try
            {
                // *SB-STYLE-1101 (iW-DT警告対応)
                CDtDefines.Logger.LogFunctionStart("CDtExportSettingFiles." + CIwLogger.GetMethodName("ExportFeederSetting"));
                //Feeder側のLaunchSetting.xmlのExport処理。
                exportLaunchSetting(i_workFolderPath);
                //Feeder側のSystemSetting.xmlのExport処理。
                exportSystemSetting(i_workFolderPath);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // *SB-STYLE-1101 (iW-DT警告対応)
                CDtDefines.Logger.LogFunctionEnd("CDtExportSettingFiles." + CIwLogger.GetMethodName("ExportFeederSetting"));
            }
        }


        #region 内部処理

        /// <summary>
        /// Feeder側のLaunchSetting.xml（起動時に最初の時に出てくるやつ）のExport処理。
        /// </summary>
        /// <param name="i_workFolderPath">Export先のフォルダディレクトリパス</param>
        private static void exportLaunchSetting(string i_workFolderPath)
        {
            try
            {
                // *SB-STYLE-1101 (iW-DT警告対応)
                CDtDefines.Logger.LogFunctionStart("CDtExportSettingFiles." + CIwLogger.GetMethodName("exportLaunchSetting"));
                // Feeder側で使用しているLaunchSetting.xmlの格納パス。
                string launchSettingFilePath = Path.Combine(CDtDefines.LAUNCH_SETTING_FILE_USERDATAPATH, "LaunchSetting.xml");
                // Both exports write into the same Feeder folder under the work folder. A work
                // folder W gives W\Feeder\LaunchSetting.xml.
                string exportPath = Path.Combine(i_workFolderPath, "Feeder");
                string targetPath = Path.Combine(exportPath, "LaunchSetting.xml");

                // The source must exist. Otherwise this method throws instead of skipping, which
                // is the opposite of the backup class.
                if (File.Exists(launchSettingFilePath))
                {
                    //Feeder用のフォルダがない場合には作成する
                    if (!Directory.Exists(exportPath))
                    {
                        // Created only after the source is found, so a failed export adds no empty
                        // folder.
                        Directory.CreateDirectory(exportPath);
                    }

                    //Exportファイルを作成する
                    CIwFile.Copy(launchSettingFilePath, targetPath);
                }
                else
                {
                    CDtDefines.Logger.LogError("Export files did not exist. : {0}", launchSettingFilePath);
                    // The exception carries no file name or message. The missing path is recorded
                    // only in the log line above.
                    throw new FileNotFoundException();
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // *SB-STYLE-1101 (iW-DT警告対応)
                CDtDefines.Logger.LogFunctionEnd("CDtExportSettingFiles." + CIwLogger.GetMethodName("exportLaunchSetting"));
            }
        }

        /// <summary>
        /// Feeder側のSystemSetting.xmlのExport処理
        /// </summary>
        /// <param name="i_workFolderPath">Export先のフォルダディレクトリパス</param>
        private static void exportSystemSetting(string i_workFolderPath)
        {
            try
            {
                // *SB-STYLE-1101 (iW-DT警告対応)
                CDtDefines.Logger.LogFunctionStart("CDtExportSettingFiles." + CIwLogger.GetMethodName("exportSystemSetting"));

                // Feeder側で使用しているSystemSetting.xmlの格納パス。
                string systemSettingFilePath = Path.Combine(CDtDefines.SYSTEM_SETTING_FILE_USERDATAPATH, "SystemSetting.xml");
                // Same Feeder subfolder as the LaunchSetting export, so both files end up side by
                // side.
                string exportPath = Path.Combine(i_workFolderPath, "Feeder");
                string targetPath = Path.Combine(exportPath, "SystemSetting.xml");

                if (File.Exists(systemSettingFilePath))
                {
                    //Feeder用のフォルダがない場合には作成する
                    if (!Directory.Exists(exportPath))
                    {
                        Directory.CreateDirectory(exportPath);
                    }

                    //Exportファイルを作成する
                    CIwFile.Copy(systemSettingFilePath, targetPath);
                }
                else
                {
                    CDtDefines.Logger.LogError("Export files did not exist. : {0}", systemSettingFilePath);
                    // Thrown after LaunchSetting.xml has already been copied. The target folder
                    // can therefore hold a partial export when only SystemSetting.xml is missing.
                    throw new FileNotFoundException();
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // *SB-STYLE-1101 (iW-DT警告対応)
                CDtDefines.Logger.LogFunctionEnd("CDtExportSettingFiles." + CIwLogger.GetMethodName("exportSystemSetting"));
            }
        }
        #endregion
    }
}
