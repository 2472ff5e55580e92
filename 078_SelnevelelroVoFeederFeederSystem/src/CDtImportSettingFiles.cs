/*
 * Imports the Feeder launch and system settings from a work folder's Feeder subfolder into the
 * settings manager. ImportFeederSetting runs the launch import and then the system import. Each
 * import returns early when neither the work-folder file nor the per-user copy exists. Otherwise
 * it reads one value with CDtFeederImportExportSystemSettingData.ReadEx, converts it to a bool
 * with a default for that setting, and passes a one-entry dictionary to
 * CDtFeederSystemSettingsManager. An UnauthorizedAccessException shows a message naming the file
 * and is rethrown, other exceptions propagate unchanged, and the reader is disposed in every case.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Feeder.FeederSystemSettingsPlugin
{
    /// <summary>
    /// インポートジョブの処理を実行するクラス
    /// </summary>
    public static class CDtImportSettingFiles
    {
        /// <summary>
        /// クラスID
        /// </summary>
        private static string CLASS_ID = "33";

        #region public メソッド

        /// <summary>
        /// FEEDER設定情報のImport
        /// </summary>
        /// <param name="i_workFolderPath">ワークフォルダのパス</param>
        public static void ImportFeederSetting(string i_workFolderPath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(typeof(CDtImportSettingFiles).Name + "." + CIwLogger.GetMethodName("ImportFeederSetting"));

                // Launch settings go first; if that import throws, the system settings are not
                // imported at all.
                importLaunchSetting(i_workFolderPath);
                importSystemSetting(i_workFolderPath);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtImportSettingFiles).Name + "." + CIwLogger.GetMethodName("ImportFeederSetting"));
            }
        }

        #endregion

        #region private メソッド

        #region 起動設定インポート

        /// <summary>
        /// 起動設定のインポート
        /// </summary>
        /// <param name="i_workFolderPath">ワークフォルダのパス</param>
        private static void importLaunchSetting(string i_workFolderPath)
        {
            // MG_SSD_0003 = 「システム設定の出力を失敗しました。\nファイル名：[FileName(%1)]」で使用
            string messageId = "01";

            bool isCommonExists = false;
            bool isAvailableValue = true;
            CDtFeederImportExportSystemSettingData importSetting = null;
            // ReadEx is always given this work-folder path; the per-user existence check below
            // only decides whether to go on.
            var path = Path.Combine(i_workFolderPath, CDtDefines.FEEDER_FOLDER + "\\" + CDtDefines.LAUNCH_SETTING_FILE_NAME);
            try
            {
                CDtDefines.Logger.LogFunctionStart(typeof(CDtImportSettingFiles).Name + "." + CIwLogger.GetMethodName("importLaunchSetting"));
                
                // The import proceeds when either the work-folder file or the per-user launch file
                // exists; when both are missing, nothing is changed and no error is raised.
                bool isWorkFileExists = File.Exists(Path.Combine(i_workFolderPath, CDtDefines.FEEDER_FOLDER + "\\" + CDtDefines.LAUNCH_SETTING_FILE_NAME));
                isCommonExists = File.Exists(Path.Combine(CDtDefines.LAUNCH_SETTING_FILE_USERDATAPATH, CDtDefines.LAUNCH_SETTING_FILE_NAME));
                if (false == isWorkFileExists
                    && false == isCommonExists)
                {
                    return;
                }

                // Reads the auto-launch value and stores it under IsAutoLaunch; a missing or
                // unparsable value becomes true in createLaunchSetttingDictionary.
                importSetting = new CDtFeederImportExportSystemSettingData(DtFeederSettingFileType.LaunchSettingFileType);
                CDtFeederSystemSettingsManager.SetLaunchSettings(createLaunchSetttingDictionary(
                    importSetting.ReadEx(DtFeederSettingData.IsAutoLaunchChecked, path), ref isAvailableValue));
            }
            catch (UnauthorizedAccessException exUnAuth)
            {//UnAuthorizedAccessException
                // The code shown is FED + 33 + 01 + 001 = FED3301001, and the message names only
                // the bare file name, not the full path.
                CDtDefines.Logger.LogErrorException(exUnAuth);
                CDtShowMessageBox.ShowMessageBox("MG_SSD_0003"
                    , new string[] { CDtDefines.MODULE_ID_SYSTEM_SETTING_DIALOG + CLASS_ID + messageId + "001", CDtDefines.LAUNCH_SETTING_FILE_NAME });
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // The reader is disposed even when ReadEx or the manager call throws, and also
                // when the early return skipped its creation, thanks to the null check.
                if (null != importSetting)
                {
                    importSetting.Dispose();
                    importSetting = null;
                }
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtImportSettingFiles).Name + "." + CIwLogger.GetMethodName("importLaunchSetting"));
            }
        }

        #endregion

        #region システム設定インポート

        /// <summary>
        /// システム設定のインポート
        /// </summary>
        /// <param name="i_workFolderPath">ワークフォルダのパス</param>
        private static void importSystemSetting(string i_workFolderPath)
        {
            // MG_SSD_0003 = 「システム設定の出力を失敗しました。\nファイル名：[FileName(%1)]」で使用
            string messageId = "02";

            bool isCommonExists = false;
            bool isAvailableValue = false;
            CDtFeederImportExportSystemSettingData importSetting = null;
            var path = Path.Combine(i_workFolderPath, CDtDefines.FEEDER_FOLDER + "\\" + CDtDefines.SYSTEM_SETTING_FILE_NAME);
            try
            {
                CDtDefines.Logger.LogFunctionStart(typeof(CDtImportSettingFiles).Name + "." + CIwLogger.GetMethodName("importSystemSetting"));

                // Same existence rule as the launch import, but checked against the system setting
                // files.
                bool isWorkFileExists = File.Exists(path);
                isCommonExists = File.Exists(Path.Combine(CDtDefines.SYSTEM_SETTING_FILE_USERDATAPATH, CDtDefines.SYSTEM_SETTING_FILE_NAME));
                if (false == isWorkFileExists
                    && false == isCommonExists)
                {
                    return;
                }

                // Reads the unread-only value and stores it under IsUnReadOnly; a missing or
                // unparsable value becomes false.
                importSetting = new CDtFeederImportExportSystemSettingData(DtFeederSettingFileType.SystemSettingFileType);

                CDtFeederSystemSettingsManager.SetSystemSettings(createSystemSetttingDictionary(
                    importSetting.ReadEx(DtFeederSettingData.IsUnReadOnlyChecked, path), ref isAvailableValue));
            }
            catch (UnauthorizedAccessException exUnAuth)
            {//UnAuthorizedAccessException
                // The code shown is FED3302001, naming SystemSetting.xml.
                CDtDefines.Logger.LogErrorException(exUnAuth);
                CDtShowMessageBox.ShowMessageBox("MG_SSD_0003"
                    , new string[] { CDtDefines.MODULE_ID_SYSTEM_SETTING_DIALOG + CLASS_ID + messageId + "001", CDtDefines.SYSTEM_SETTING_FILE_NAME });
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (null != importSetting)
                {
                    importSetting.Dispose();
                    importSetting = null;
                }
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtImportSettingFiles).Name + "." + CIwLogger.GetMethodName("importSystemSetting"));
            }
        }

        #endregion

        #region プラグイン設定値

        /// <summary>
        /// システム設定辞書取得
        /// </summary>
        /// <param name="stringValue">文字列値</param>
        /// <param name="value">真偽値</param>
        /// <returns>システム設定辞書</returns>
        private static Dictionary<DtFeederSettingsKind, object> createSystemSetttingDictionary(string stringValue, ref bool value)
        {
            // Null or empty input, or text that bool.TryParse rejects, gives false; for example,
            // "True" or " true " gives true and "yes" gives false. The result is also written back
            // through the ref parameter.
            bool isParsed = false;
            if (false == string.IsNullOrEmpty(stringValue))
            {
                isParsed = bool.TryParse(stringValue, out value);
            }
            if (false == isParsed)
            {
                value = false;
            }
            return new Dictionary<DtFeederSettingsKind, object> 
            {
                {DtFeederSettingsKind.IsUnReadOnly, value}
            };
        }

        /// <summary>
        /// AutoLanunchLanunchSetting辞書取得
        /// </summary>
        /// <param name="stringValue">文字列値</param>
        /// <param name="value">真偽値</param>
        /// <returns>LanunchSetting辞書</returns>
        private static Dictionary<DtFeederSettingsKind, object> createLaunchSetttingDictionary(string stringValue, ref bool value)
        {
            // Same parsing as the system dictionary, but the fallback is true; for example, "" or
            // "abc" gives true and "False" gives false.
            bool isParsed = false;
            if (false == string.IsNullOrEmpty(stringValue))
            {
                isParsed = bool.TryParse(stringValue, out value);
            }
            if (false == isParsed)
            {
                value = true;
            }
            return new Dictionary<DtFeederSettingsKind, object> 
            {
                {DtFeederSettingsKind.IsAutoLaunch, value}
            };
        }

        #endregion
        #endregion
    }
}
