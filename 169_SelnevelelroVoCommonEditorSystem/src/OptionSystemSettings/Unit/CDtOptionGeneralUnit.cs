/*
 * Drives the general page of the option system settings: it keeps the settings model passed to the
 * constructor, builds the matching panel view on the first request for it, and checks the page's
 * data before it is accepted. The model is stored on the base class as a general settings model,
 * so GetDetailPanelView and IsValidData each cast it back to the option settings model and skip
 * their work if it is another type. IsValidData rejects the settings when no file destination
 * remains available, and then shows a message.
 */
using System.Windows.Controls;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Common;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.OptionSystemSettings.Model;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.OptionSystemSettings.View;

namespace Selnevel.elroVo.Common.EditorSystemSettingsPlugin.OptionSystemSettings.Unit
{
    using CDtDefines = Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Common.CDtDefines;
    /// <summary>
    /// operation unity of general panel
    /// </summary>
    internal class CDtOptionGeneralUnit : CDtEditorSystemSettingsUnitBase
    {
        /// <summary>
        /// class name
        /// </summary>
        private const string CLASS_NAME = "CDtOptionGeneralUnit";

        /// <summary>
        /// annotation
        /// </summary>
        public const string ANNOTATION_SYSTEM_SETTINGS_PANEL_VIEW = "PanelView";

        /// <summary>
        /// system settings panel view
        /// </summary>
        private UserControl m_panelView;

        /// <summary>
        /// Gets or sets system settings panel view
        /// </summary>
        public UserControl PanelView
        {
            get
            {
                return m_panelView;
            }

            // Only this class or derived classes can replace the view; GetDetailPanelView assigns
            // it once and then reuses it.
            protected set
            {
                m_panelView = value;
            }
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="i_model">model</param>
        public CDtOptionGeneralUnit(CDtOptionSystemSettingsModel i_model)
        {
            var _methodName = CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                // Start and end logging bracket the body, and the finally block logs the end even
                // if the body throws.
                CDtDefines.LOGGER.LogFunctionStart(_methodName);

                // Kept as the base-class property; later methods cast it back and do nothing if
                // the cast fails.
                EditorSystemSettingsModel = i_model;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(_methodName);
            }
        }

        /// <summary>
        /// to string override
        /// </summary>
        /// <returns>
        /// information of this class
        /// </returns>
        public override string ToString()
        {
            // A null PanelView formats as an empty string, so this is safe to call before the view
            // exists.
            return string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                "Base: {0}, PanelView: {1}",
                base.ToString(),
                PanelView);
        }

        /// <summary>
        /// returns the panel view of this unit, creating it on first use
        /// </summary>
        /// <returns>
        /// panel view
        /// </returns>
        public override object GetDetailPanelView()
        {
            // The view is created lazily and cached, so repeated calls return the same instance
            // and keep its state.
            if (PanelView == null)
            {
                var _model = EditorSystemSettingsModel as CDtOptionSystemSettingsModel;
                // With a model of another type no view is built and null is returned; the next
                // call tries again.
                if (_model != null)
                {
                    PanelView = new CDtOptionGeneralPanelView(_model);
                }
            }

            return PanelView;
        }

        /// <summary>
        /// to judge data valid
        /// </summary>
        /// <returns>
        ///   <c>True</c> : valid<br />
        ///   <c>False</c> : invalid<br />
        /// </returns>
        public override bool IsValidData()
        {
            // Defaults to true, so a model of another type always passes validation.
            var _ret = true;

            var _methodName = CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(_methodName);

                var _optionSystemSettingsModel = EditorSystemSettingsModel as CDtOptionSystemSettingsModel;
                if (_optionSystemSettingsModel != null)
                {
                    // A destination counts only if it is visible: the library only in the standard
                    // edition, the Therefore destination only when Therefore exists, and the
                    // Windows folder always. For example, a non-standard edition with the Windows
                    // folder hidden and no Therefore makes all three clauses true, so the data is
                    // invalid.
                    if ((!_optionSystemSettingsModel.IsStandardEdition
                         || !_optionSystemSettingsModel.IsVisibleLibraryDestination)
                        && (!_optionSystemSettingsModel.IsVisibleWindowsFolderDestination)
                        && (!_optionSystemSettingsModel.IsExistTherefore
                            || !_optionSystemSettingsModel.IsVisibleThereforeDestination))
                    {
                        _ret = false;
                        CDtShowMessageBox.ShowMessageBox("MG_SSD_0030");
                    }
                }
            }
            finally
            {
                // The return value is logged here, after any message box has been shown.
                CDtDefines.LOGGER.LogFunctionEnd(_methodName, "Return = {0}", _ret);
            }

            return _ret;
        }
    }
}
