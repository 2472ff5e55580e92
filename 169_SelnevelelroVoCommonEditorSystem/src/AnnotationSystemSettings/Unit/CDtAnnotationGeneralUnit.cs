/*
 * Supplies the annotation settings page for the editor system settings. It wraps a
 * CDtAnnotationSystemSettingsModel passed to the base unit and builds the panel view on its first
 * request. The constructor only logs. GetDetailPanelView creates a CDtAnnotationGeneralPanelView
 * from the model once and then returns the same instance on every later call.
 */
namespace Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Unit
{
    using System.Globalization;
    using System.Reflection;
    using System.Windows.Controls;
    using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Model;
    using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.View;
    using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Common;

    /// <summary> Annotation 機能クラス	</summary>
    internal class CDtAnnotationGeneralUnit : CDtEditorSystemSettingsUnitBase
    {
        #region Member variable

        /// <summary> パネルViewの表示名 </summary>
        public const string ANNOTATION_SYSTEM_SETTINGS_PANEL_VIEW = "PanelView";

        /// <summary> Annotation パネルView </summary>
        private UserControl m_panelView;

        #endregion

        #region Property definition

        /// <summary>
        /// GeneralPanel パネルView
        /// </summary>
        public UserControl PanelView
        {
            get
            {
                return this.m_panelView;
            }

            protected set
            {
                this.m_panelView = value;
            }
        }
        #endregion

        #region Constructor／Destructor

        /// <summary>	コンストラクタ 	</summary>
        /// <param name="i_model">Model</param>
        public CDtAnnotationGeneralUnit(CDtAnnotationSystemSettingsModel i_model)
            : base(i_model)
        {
            // Logs entry with the model and exit under the name "CDtAnnotationGeneralUnit..ctor".
            // The exit entry sits in finally, so it is written even if the start log throws.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    string.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name),
                    "Result1 = {0}", 
                    i_model);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    string.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name),
                    null);
            }
        }
        #endregion

        #region Method definition

        /// <summary>
        /// デバッグに使用する文字列取得関数です。
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            return string.Format(
                CultureInfo.CurrentCulture,
                "Base: {0}, PanelView: {1}",
                base.ToString(),
                this.PanelView);
        }

        /// <summary>
        /// 右側ビュー取得
        /// </summary>
        /// <returns>共通詳細取得 パネル</returns>
        public override object GetDetailPanelView()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    string.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name));

                // The view is built lazily and reused. If the base model is not a
                // CDtAnnotationSystemSettingsModel, no view is built and null is returned, and the
                // cast is tried again on the next call.
                if (this.PanelView == null)
                {
                    var Model = this.EditorSystemSettingsModel as CDtAnnotationSystemSettingsModel;
                    if (Model != null)
                    {
                        this.PanelView = new CDtAnnotationGeneralPanelView(Model);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                   string.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name),
                   "Return = {0}",
                   this.PanelView);
            }

            // The exit log in finally records the view that is about to be returned, which is null
            // when none could be built.
            return this.PanelView;
        }
        #endregion
    }
}
