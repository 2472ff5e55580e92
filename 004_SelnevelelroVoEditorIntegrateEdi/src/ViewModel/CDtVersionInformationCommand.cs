/*
 * Backs the version information command. The execute handler opens the version information dialog
 * modally, owned by the current thread's window. The can-execute handler always returns true, so
 * the command is never disabled. The constructor only logs its entry and exit.
 */
#region System Library

using System;
using System.Globalization;
using System.Reflection;

#endregion

#region Project Library

using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Dialog;

#endregion

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// Version Information Command.
    /// </summary>
    class CDtVersionInformationCommand
    {
        /// <summary>
        /// Construct object CDtVersionInformationCommand.
        /// </summary>
        internal CDtVersionInformationCommand()
        {
            try
            {
                // Inside a constructor GetCurrentMethod().Name is ".ctor", so the logged name
                // reads CDtVersionInformationCommand..ctor.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// The command action of version info.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        internal void VersionInfoCmdExeHandler(object parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);

                CDtVersionInformationDialog dlg = new Integrate.Editor.Dialog.CDtVersionInformationDialog();
                dlg.Owner = CDtUIUtility.GetCurrentThreadWindow();
                // ShowDialog blocks until the dialog is closed, so this handler returns only after
                // the user dismisses it.
                dlg.ShowDialog();
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // The exception is logged and then rethrown unchanged, so the caller of the
                // command still sees it; the finally block logs the end in both cases.
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Indicates whether the command can execute.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        /// <returns>Whether the command can execute.</returns>
        internal bool VersionInfoCmdCanExeHandler(object parameter)
        {
            return true;
        }

        #region Overrides of Base

        /// <summary>
        /// Provides some useful information about the CDtVersionInformationCommand object.
        /// </summary>
        /// <returns>Information about CDtVersionInformationCommand object.</returns>
        public override string ToString()
        {
            // The class declares no base type, so base.ToString() is Object.ToString and yields
            // the full type name, giving "Base:
            // Selnevel.elroVo.Editor.Integrate.Editor.ViewModel.CDtVersionInformationCommand".
            return String.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        #endregion
    }
}
