/*
 * Supplies the My Tray page of the document monitor settings, building a
 * CDtDocumentMonitorMyTrayPanelView once around the shared settings model. Validation reports
 * invalid data in one case: sound notification for imports is on, the default sound is off, and no
 * import sound file path is set. It then shows a message, has the panel set focus, and returns
 * false. After a passing check or on cancel, the panel is told to stop playing sound.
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
    /// Document Monitor Setting - My Tray Panel
    /// </summary>
    class CDtDocumentMonitorMyTrayUnit : CDtSystemSettingsUnitBase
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
        public CDtDocumentMonitorMyTrayUnit(CDtDocumentMonitorSystemSettingsModel i_model)
        {
           // The finally block writes the end log even if storing the model throws.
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
                    PanelView = new CDtDocumentMonitorMyTrayPanelView(model);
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
            // PanelView is null until GetDetailPanelView has built it, so the panel calls below
            // are guarded.
            CDtDocumentMonitorMyTrayPanelView mytrayPanel = PanelView as CDtDocumentMonitorMyTrayPanelView;

            // Worked case: import sound on, default sound off and a null or empty
            // ImportSoundFilePath fails. Any non-empty path, or the default sound on, passes. A
            // null or foreign model skips the check.
            if (model != null && model.IsNotifyImportWithSound == true && model.IsUseDefaultSoundImport == false &&
               string.IsNullOrEmpty(model.ImportSoundFilePath) == true)
            {
                // The option text comes from CDtBrowserErrorCodeManager under key "011"; the
                // message code is the same one the folder page uses.
                String[] msgOption = { CDtBrowserErrorCodeManager.Instance.GetProperty("011") };
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_SSD_0026", msgOption);
                if (mytrayPanel != null)
                {
                    mytrayPanel.SetButtonFocus();
                }
                // Returning here skips StopPlaySound, which runs only after a passing check or in
                // Cancel.
                return false;
            }

            // Sound is stopped once the page's data is accepted.
            if(mytrayPanel != null)
                mytrayPanel.StopPlaySound();

            return true;
        }

        /// <summary>
        /// キャンセル時の処理
        /// </summary>
        public override void Cancel()
        {
            // On cancel, only playback is stopped; values the panel wrote stay in the model.
            CDtDocumentMonitorMyTrayPanelView mytrayPanel = PanelView as CDtDocumentMonitorMyTrayPanelView;
            if (mytrayPanel != null)
            {
                mytrayPanel.StopPlaySound();
            }
        }

    }
}
