/*
 * Supplies the auto-execution page of the document monitor settings. It keeps the settings model
 * given at construction. On the first request it builds a CDtDocumentMonitorAutoExecutionPanelView
 * around that same model and caches it for later calls. Validation always reports success and
 * cancelling does nothing, so edits made through the panel stay in the shared model.
 */
using Selnevel.elroVo.Common.SystemSettings;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
    /// <summary>
    /// Document Monitor Setting - Auto Execution Panel
    /// </summary>
    class CDtDocumentMonitorAutoExecutionUnit : CDtSystemSettingsUnitBase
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
            // The setter is protected, so only this class or a derived one can replace the cached
            // panel.
            protected set { m_panelView = value; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_model">システム設定モデル</param>
        public CDtDocumentMonitorAutoExecutionUnit(CDtDocumentMonitorSystemSettingsModel i_model)
        {
           // The finally block writes the end log even if storing the model throws, so start and
           // end entries stay paired.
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
            // The view is built only once and later calls return the cached instance. If the
            // stored model is null or of another type, nothing is built and null is returned, and
            // the next call tries again.
            if (PanelView == null)
            {
                CDtDocumentMonitorSystemSettingsModel model = SystemSettingsModel as CDtDocumentMonitorSystemSettingsModel;
                if (model != null)
                {
                    PanelView = new CDtDocumentMonitorAutoExecutionPanelView(model);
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
            // Nothing on this page is checked, so this method never reports invalid data.
            return true;
        }

        /// <summary>
        /// キャンセル時の処理
        /// </summary>
        public override void Cancel()
        {
            // キャンセル時は何もしない
        }

    }
}
