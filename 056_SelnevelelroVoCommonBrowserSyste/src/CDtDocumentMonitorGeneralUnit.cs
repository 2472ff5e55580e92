/*
 * Supplies the general page of the document monitor settings. It stores the settings model at
 * construction and, on first request, builds a CDtDocumentMonitorGeneralPanelView around it,
 * returning the same instance afterwards. Validation always succeeds and cancel does nothing, so
 * changes stay in the shared model.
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
    /// Document Monitor Setting - General Panel
    /// </summary>
    class CDtDocumentMonitorGeneralUnit : CDtSystemSettingsUnitBase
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
        public CDtDocumentMonitorGeneralUnit(CDtDocumentMonitorSystemSettingsModel i_model)
        {
           // The finally block writes the end log even if storing the model throws, keeping start
           // and end entries paired.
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
            // Built once and cached. If the stored model is null or not a
            // CDtDocumentMonitorSystemSettingsModel, null is returned and the next call tries
            // again.
            if (PanelView == null)
            {
                CDtDocumentMonitorSystemSettingsModel model = SystemSettingsModel as CDtDocumentMonitorSystemSettingsModel;
                if (model != null)
                {
                    PanelView = new CDtDocumentMonitorGeneralPanelView(model);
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
            // No field on this page is checked, so this unit never reports invalid data.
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
