/*
 * Supplies the folder page of the document monitor settings, building a
 * CDtDocumentMonitorFolderPanelView once around the shared settings model. Its validation reports
 * invalid data in one case: sound notification for new arrivals is on, the default sound is off,
 * and no sound file path is set. It then shows a message, asks the panel to set focus, and returns
 * false. On successful validation or on cancel, it tells the panel to stop playing sound.
 */
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.elroVo.Library.UI;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
    /// <summary>
    /// Document Monitor Setting - Folder Panel
    /// </summary>
    class CDtDocumentMonitorFolderUnit : CDtSystemSettingsUnitBase
    {
        /// <summary>
        /// パネルビュー
        /// </summary>
        UserControl m_panelView = null;

        /// <summary>
        /// パネルビュー
        /// </summary>
        public UserControl PanelView
        {
            get { return m_panelView; }
            protected set { m_panelView = value; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_model">システム設定モデル</param>
        public CDtDocumentMonitorFolderUnit(CDtDocumentMonitorSystemSettingsModel i_model)
        {
           // The finally block writes the end log even if storing the model throws, so log entries
           // stay paired.
           try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name); //Log start
                SystemSettingsModel = i_model;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name); //Log end
            }
        }

        /// <summary>
        /// パネルビュープロパティを返します。
        /// </summary>
        /// <returns>パネルビュープロパティ</returns>
        public override Object GetDetailPanelView()
        {
            // Built once and cached. A null or foreign model leaves PanelView null, and the next
            // call tries again.
            if (PanelView == null)
            {
                CDtDocumentMonitorSystemSettingsModel model = SystemSettingsModel as CDtDocumentMonitorSystemSettingsModel;
                if (model != null)
                {
                    PanelView = new CDtDocumentMonitorFolderPanelView(model);
                }
            }

            return PanelView;
        }

        /// <summary>
        /// ビュー内のデータが正しいかチェックします。
        /// </summary>
        /// <returns>正常であればtrue、異常であればfalse</returns>
        public override Boolean IsValidData()
        {
            CDtDocumentMonitorSystemSettingsModel model = SystemSettingsModel as CDtDocumentMonitorSystemSettingsModel;
            // PanelView is still null if GetDetailPanelView was never called, so every panel call
            // below is guarded.
            CDtDocumentMonitorFolderPanelView folderPanel = PanelView as CDtDocumentMonitorFolderPanelView;

            // Worked case: sound on, default sound off and a null or empty path fails the check. A
            // non-empty path, or the default sound on, passes it. A null or foreign model skips
            // the check entirely.
            if (model != null && model.IsNotifyNewArrivalWithSound == true && model.IsUseDefaultSoundNewArrival == false &&
               string.IsNullOrEmpty(model.NewArrivalSoundFilePath) == true)
            {
                // The option text comes from CDtBrowserErrorCodeManager under key "001" and is
                // passed with message MG_SSD_0026.
                String[] msgOption = { CDtBrowserErrorCodeManager.Instance.GetProperty("001") };
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_SSD_0026", msgOption);
                if (folderPanel != null)
                {
                    folderPanel.SetButtonFocus();
                }
                // Returning here leaves any playing sound running; StopPlaySound is reached only
                // after the check passes, or from Cancel.
                return false;
            }

            // The panel is told to stop its sound once the page's data is accepted.
            if (folderPanel != null)
                folderPanel.StopPlaySound();

            return true;
        }

        /// <summary>
        /// キャンセル時の処理
        /// </summary>
        public override void Cancel()
        {
            // On cancel, only sound playback is stopped; the model keeps whatever the panel wrote
            // into it.
            CDtDocumentMonitorFolderPanelView folderPanel = PanelView as CDtDocumentMonitorFolderPanelView;
            if (folderPanel != null)
            {
                folderPanel.StopPlaySound();
            }
        }

    }
}
