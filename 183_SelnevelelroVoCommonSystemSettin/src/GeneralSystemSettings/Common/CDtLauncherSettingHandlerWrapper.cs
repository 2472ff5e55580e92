/*
 * Reads and writes the setting that starts the task tray launcher automatically through
 * CDtLauncherSettingHandler, turning failures into a logged error plus a message box. The read
 * uses only the MainBrowser application ID. The write applies one flag to both the MainBrowser and
 * the integrated editor IDs.
 */
namespace Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common
{
    using CDtDefines = Selnevel.elroVo.Common.SystemSettings.Common.CDtDefines;
    using System;
    using Selnevel.elroVo.TaskTray.Utility;
    using Selnevel.elroVo.Common.SystemSettings.Common;

    /// <summary>
    /// CDtLauncherSettingHandlerのラップクラス。
    /// </summary>
    public static class CDtLauncherSettingHandlerWrapper
    {
        /// <summary>
        /// クラス識別番号
        /// </summary>
        private const string CLASS_IDENTIFIER_NUMBER = "32";

        /// <summary>
        /// ApplicationNameIdentifier for MainBrowser.exe
        /// </summary>
        internal const string MAINBROWSER_APPLICATION_NAME_ID = "elroVo.Browser.MainBrowser.exe";

        /// <summary>
        /// ApplicationNameIdentifier for elroVo.Editor.Integrate.EditorProcess.exe
        /// </summary>
        private const string INTEGRATE_EDITOR_APPLICATION_NAME_ID = "elroVo.Editor.Integrate.EditorProcess.exe";

        /// <summary>
        /// タスクトレイ自動起動の設定内容を取得する
        /// </summary>
        /// <returns> true:有効 / false:無効</returns>
        public static bool GetAutoLaunch()
        {
            bool status = false;

            try
            {
                CDtLauncherSettingHandler lancherSettings = new CDtLauncherSettingHandler();
                // The handler also receives setLauncherSettingErrorMessage as its error callback,
                // so the same message box appears whether the handler reports the problem itself
                // or throws.
                status = lancherSettings.GetAutoLaunch(MAINBROWSER_APPLICATION_NAME_ID, new ShowErrorMsgDelegate(setLauncherSettingErrorMessage));
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                setLauncherSettingErrorMessage();
            }

            // After an exception, status keeps its initial false, so callers see auto launch as
            // off.
            return status;
        }

        /// <summary>
        /// タスクトレイ自動起動設定取得エラーのメッセージ
        /// </summary>
        private static void setLauncherSettingErrorMessage()
        {
            // 16.9.14 MG_SSD_0005 
            CDtShowMessageBox.ShowMessageBox("MG_SSD_0005", "SSG32001");
        }

        /// <summary>
        /// タスクトレイ自動起動の設定
        /// </summary>
        /// <param name="i_isImageWareDesktopStandby">true:有効 / false:無効</param>
        public static void SetAutoLaunch(bool i_isImageWareDesktopStandby)
        {
            try
            {
                CDtLauncherSettingHandler lancherSettings = new CDtLauncherSettingHandler();
                lancherSettings.SetAutoLaunch(MAINBROWSER_APPLICATION_NAME_ID, i_isImageWareDesktopStandby);
                // Both IDs get the same value. If the first call throws, the second is not made
                // and the editor entry keeps its previous setting.
                lancherSettings.SetAutoLaunch(INTEGRATE_EDITOR_APPLICATION_NAME_ID, i_isImageWareDesktopStandby);
            }
            catch (Exception e)
            {
                // The exception is not rethrown; the caller learns of the failure only through the
                // message box.
                CDtDefines.Logger.LogErrorException(e);
                
                // 16.9.14 MG_SSD_0008 
                CDtShowMessageBox.ShowMessageBox("MG_SSD_0008", "SSG32011");
            }
        }
    }
}
