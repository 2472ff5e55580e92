/*
 * Holds the status view model shown in the status bar and raises a property change when it is
 * replaced, so bound views read the new instance.
 */
using System.Reflection;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel
{
    public class CDtStatusBarViewModel : CDtViewModelBase
    {
        private CDtVariableStatusViewModel m_VariableStatusViewModel = null;

        public CDtVariableStatusViewModel VariableStatusViewModel
        {
            get { return m_VariableStatusViewModel; }
            set { m_VariableStatusViewModel = value; NotifyPropertyChanged( "VariableStatusViewModel" ); }
        }

        public CDtStatusBarViewModel( CDtVariableStatusViewModel i_VariableStatusViewModel )
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart( MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_VariableStatusViewModel );

                // Assigned to the field directly, so no change notification is raised during
                // construction; the log entries wrap the assignment even if it throws.
                m_VariableStatusViewModel = i_VariableStatusViewModel;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd( MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name );
            }
        }
    }
}
