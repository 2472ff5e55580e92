/*
 * Supplies the execute and can-execute callbacks for the command that opens the manual, writing
 * start and end log entries around the work. Execution hands the current thread's window to
 * CDtManualHelper.Execute. Any failure is logged and turned into the MG_ITE_0027 message box with
 * a formatted error code, while the can-execute check reports true.
 */
using System;
using System.Windows;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using System.ComponentModel;
using System.Reflection;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    internal class CDtManualPortalCommand
    {
        #region Constructor
        internal CDtManualPortalCommand()
        {
            try
            {
                //Log
                CDtDefines.Logger.LogFunctionStart(
                            MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            }
            finally
            {
                //Log
                CDtDefines.Logger.LogFunctionEnd(
                            MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region Internal Method
        internal void ManualPortalCmdExeHandler(object parameter)
        {

            try
            {
                //Log
                CDtDefines.Logger.LogFunctionStart(
                            MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name
                            , "Argument1 = {0}", parameter);                
                // The current thread's window is passed to the helper, and the parameter appears
                // only in the start log entry.
                Selnevel.elroVo.Library.UI.CDtManualHelper.Execute(CDtUIUtility.GetCurrentThreadWindow());
            }
            catch (CIwException Exeption)
            {
                //Log handled exception information
                CDtDefines.Logger.LogErrorException(Exeption);
                // For the library's own exception type, the displayed code is built from the
                // exception's module id and return code.
                CDtMessageBox.ShowMessageBox(
                    CDtUIUtility.GetCurrentThreadWindow(),
                    "MG_ITE_0027",
                    CDtMessageBox.FormatErrorCode(Exeption._ModuleId, Exeption._ReturnCode)
                    );
            }
            catch (Exception TError)
            {
                //Log handled exception information
                CDtDefines.Logger.LogErrorException(TError);
                // Any other exception gets the same message with the fixed code from
                // FormatErrorCode("ITE", 90), so the two paths differ to the user only in the code
                // shown.
                CDtMessageBox.ShowMessageBox(
                    CDtUIUtility.GetCurrentThreadWindow(),
                    "MG_ITE_0027",
                    CDtMessageBox.FormatErrorCode("ITE", 90)
                    );
            }
            finally
            {
                //Log
                CDtDefines.Logger.LogFunctionEnd(
                            MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region Can Method
        internal bool ManualPortalCmdCanExeHandler(object parameter)
        {
            try
            {
                // Always true, so this callback never disables the command.
                return true;
            }
            catch (Exception e)
            {
                 CDtDefines.Logger.LogErrorException(e);
                return false;
            }
        }
        #endregion

        #region Public Methods
        public override string ToString()
        {
            // Prefixes the default object text, which is the full type name, with "Base: ".
            return String.Format(System.Globalization.CultureInfo.CurrentCulture,"Base: {0}", base.ToString());
        }
        #endregion
    }
}
