/*
 * Code-behind for a dialog derived from CDtFunctionableDialog; its constructor only loads the
 * XAML-defined content through InitializeComponent.
 */
using Selnevel.elroVo.Editor.Binder.Editor.Behavior;
using Selnevel.elroVo.Editor.Integrate.Editor.Controls;

namespace Selnevel.elroVo.Editor.Binder.Editor.View.Dialog
{
    /// <summary>
    /// Class CDtPrintAreaSettingDialog
    /// </summary>
    public partial class CDtPrintAreaSettingDialog : CDtFunctionableDialog
    {
        public CDtPrintAreaSettingDialog()
        {
            this.InitializeComponent();
        }
    }
}
