/*
 * Represents the feeder model settings child node that the plugin adds under the root unit and
 * marks as the first focus. The constructor logs its start and end and stores the shared settings
 * model in the base class. GetDetailPanelView lazily creates one CDtFeederManagePanelView bound to
 * that model and caches it in PanelView. It follows the same pattern as CDtFeederDisplayUnit.
 */
using System.Windows.Controls;
using Selnevel.elroVo.Common.SystemSettings.Plugin;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Feeder.FeederSystemSettingsPlugin
{
    /// <summary>
    /// フィーダーモデル領域の情報
    /// </summary>
    class CDtFeederManageUnit : CDtSystemSettingsUnitBase
    {
        #region メンバー変数
        /// <summary>
        /// 表示用のUserControl
        /// </summary>
        private UserControl m_panelView;

        /// <summary>
        /// 表示用のUserControl
        /// </summary>
        public UserControl PanelView
        {
            // Stays null until the first GetDetailPanelView call has a model of the feeder type.
            get { return m_panelView; }
            protected set { m_panelView = value; }
        }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public CDtFeederManageUnit(CDtFeederSystemSettingsModel i_model)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // The model is stored by reference, so this unit and the root unit work on one
                // model instance.
                this.SystemSettingsModel = i_model;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        #endregion

        #region 保護メソッド

        /// <summary>
        /// 詳細情報のUserControlを返します。
        /// </summary>
        /// <returns>詳細情報のUserControl</returns>
        public override object GetDetailPanelView()
        {
            // The panel is created only once. Repeated selections reuse it, so its bindings stay
            // attached to the same view model.
            if (this.PanelView == null)
            {
                CDtFeederSystemSettingsModel model = this.SystemSettingsModel as CDtFeederSystemSettingsModel;
                // A model of another type, or null, leaves PanelView null, and null is returned.
                if (model != null)
                {
                    this.PanelView = new CDtFeederManagePanelView(model);
                }
            }

            return this.PanelView;
        }

        #endregion
    }
}
