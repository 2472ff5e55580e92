/*
 * Wraps CDtLauncherSettingHandler to read and write the auto-launch flag for elroVo.Feeder.exe,
 * creating a new handler for each call and showing message MG_SSD_0012 on read errors.
 */
using Selnevel.elroVo.TaskTray.Utility;

namespace Selnevel.elroVo.Feeder.FeederSystemSettingsPlugin
{
    /// <summary>
    /// 起動設定ハンドラーラッパークラス
    /// </summary>
    public class CDtLauncherSettingHandlerWrapper
    {
        public const string MODULE_SHORT_ID_FEEDER = "FED";
        private readonly string FEEDER_APPLICATION_NAME_ID = "elroVo.Feeder.exe";
        private static string CLASS_ID = "27";

        public CDtLauncherSettingHandlerWrapper()
        {
        }

        /// <summary>
        /// 起動設定取得
        /// </summary>
        /// <returns>起動設定</returns>
        public bool GetAutoLaunch()
        {
            // Defaults to true, and true is returned when the handler throws. The handler is also
            // given setLauncherSettingErrorMessage so it can report its own errors.
            bool result = true;

            try
            {
                CDtLauncherSettingHandler cDtLauncherSettingHandler = new CDtLauncherSettingHandler();

                result = cDtLauncherSettingHandler.GetAutoLaunch(this.FEEDER_APPLICATION_NAME_ID, new ShowErrorMsgDelegate(setLauncherSettingErrorMessage));
            }
            catch (System.Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                setLauncherSettingErrorMessage();
            }

            return result;
        }

        /// <summary>
        /// 起動設定ハンドラーでエラーが発生した時のメッセージ表示関数
        /// </summary>          
        private void setLauncherSettingErrorMessage()
        {
            // The code shown is FED + 27 + 01001 = FED2701001.
            CDtShowMessageBox.ShowMessageBox("MG_SSD_0012", MODULE_SHORT_ID_FEEDER + CLASS_ID + "01001");
        }

        /// <summary>
        /// 起動設定書込
        /// </summary>
        /// <param name="i_isDocumentMonitorStartUp">自動起動設定値</param>
        /// <returns>処理結果(true:正常終了/false:異常終了)</returns>
        public bool SetAutoLaunch(bool i_isDocumentMonitorStartUp)
        {
            // Returns true on success; any handler exception propagates to the caller, so this
            // method never returns false.
            try
            {
                CDtLauncherSettingHandler cDtLauncherSettingHandler = new CDtLauncherSettingHandler();
                
                cDtLauncherSettingHandler.SetAutoLaunch(this.FEEDER_APPLICATION_NAME_ID, i_isDocumentMonitorStartUp);

                return true;
            }
            catch (System.Exception)
            {
                throw;
            }
        }
    }
}
