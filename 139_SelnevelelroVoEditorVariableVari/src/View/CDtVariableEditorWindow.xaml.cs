/*
 * Extends the editor window so that each change of its window state tells the asynchronous
 * auto-save whether the window is now minimized.
 */
using System.Windows;
using System.Windows.Interop;

using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
using System.Windows.Forms;
using Selnevel.elroVo.Common.FontManager;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using System;
using static Selnevel.elroVo.Editor.Variable.VariableEditor.Common.CDtNotFoundFileController;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.View
{
    /// <summary>
    /// Interaction logic for VariableEditorWindow.xaml
    /// </summary>
    public partial class CDtVariableEditorWindow : Window
    {
        protected override void OnStateChanged(EventArgs i_e)
        {
            base.OnStateChanged(i_e);
            // Passes true only for Minimized; Normal and Maximized both pass false.
            CDtAsyncAutoSave.ChangeSaveProcCall(WindowState == WindowState.Minimized);
        }
    }
}
