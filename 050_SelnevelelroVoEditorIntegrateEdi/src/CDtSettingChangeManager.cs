using System;
using System.Security.Permissions;
using System.Reflection;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Selnevel.elroVo.Editor.Integrate.Editor.View;
using NativeMethods = Selnevel.elroVo.Browser.Common.NativeMethods;

namespace Selnevel.elroVo.Editor.Integrate.EditorProcess
{
    /// <summary>
    /// A class for reporting that the machine environment settings have changed.
    /// </summary>
    public class CDtSettingChangeManager : IDisposable
    {
        /// <summary>
        /// The constant string that the string doesn't change even if it's the character replaced by localize from the item which a report occurs.
        /// </summary>
        private const string DeviceSettingChange = "devices";

        /// <summary>
        /// The constant value that indicates when the environment setting changes.
        /// </summary>
        private const int WM_SETTINGCHANGE = 0x001a;

        /// <summary>
        ///  The constant value that indicates the specific message. The message are sent bye ChangeSetting
        /// </summary>
        private const int WM_USER = 0x0400;
        /// <summary>
        ///  The constant value that indicates the specific message of Step 1. ChangeSetting restarts at this notification and sends it.
        /// </summary>
        private const int WM_ELROVO_SETTINGCHANGE = WM_USER + 0x0001;

        /// <summary>
        /// The string that indicates this class
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtSettingChangeManager";

        /// <summary>
        /// It judges whether it's finished the disposal processing.
        /// </summary>
        private bool m_disposed = false;

        /// <summary>
        /// Manages the Windows message procedure.
        /// </summary>
        private HwndSource m_windowProcedureSource;

        /// <summary>
        /// Indicates the method of callback of window procedure.
        /// </summary>
        private HwndSourceHook m_windowProcedureHookMethod;

        /// <summary>
        /// It occurs when the machine is change.
        /// </summary>
        public event EventHandler<EventArgs> DeviceChangedEventHandler;

        /// <summary>
        /// It occurs when it logs on for windows.
        /// </summary>
        public event EventHandler<EventArgs> SessionSwitchEventHandler;

        /// <summary>
        /// It occurs when the device capabilities is changed.
        /// </summary>
        [CLSCompliant(false)]
        public event EventHandler<CDtDeviceCapabilitiesChangedEventArgs> DeviceCapabilitiesChangedEventHandler;

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtSettingChangeManager()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                this.initialize();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// dispose.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// general-purpose interface.
        /// </summary>
        /// <param name="i_disposing">dispose flag</param>
        [SecurityPermission(SecurityAction.Demand)]
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_disposing);

                // Repeated calls are no-ops once m_disposed is set.
                if (!m_disposed)
                {
                    // SessionSwitch is a static event that holds a reference to this instance. The
                    // instance stays reachable and keeps receiving session changes until it is
                    // unsubscribed here.
                    if (i_disposing)
                    {
                        // Dispose managed resources.
                        SystemEvents.SessionSwitch -= this.sessionSwitch;
                    }

                    // Ends the management of the Windows message.
                    if (m_windowProcedureSource != null && m_windowProcedureHookMethod != null)
                    {
                        // The hook is removed before the window is disposed, so no message can
                        // reach windowProc during teardown.
                        m_windowProcedureSource.RemoveHook(m_windowProcedureHookMethod);
                        m_windowProcedureSource.Dispose();
                        m_windowProcedureSource = null;
                        // Both fields are cleared together. The null check above relies on that,
                        // so a second pass cannot remove the hook or dispose the window again.
                        m_windowProcedureHookMethod = null;
                    }
                    m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The window procedure.
        /// </summary>
        /// <param name="i_hWnd">The device context of window.</param>
        /// <param name="i_message">Message value.</param>
        /// <param name="i_wParam">additional message information</param>
        /// <param name="i_lParam">additional message information</param>
        /// <param name="o_handled">The reception completion.</param>
        /// <returns>It's always set as 0.</returns>
        private IntPtr windowProc(IntPtr i_hWnd, int i_message, IntPtr i_wParam, IntPtr i_lParam, ref bool o_handled)
        {
            try
            {
                // At a time of SetSettingChange, it's notified by the structure related to device.
                if (i_message.Equals(WM_SETTINGCHANGE))
                {
                    CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_hWnd, i_message, i_wParam, i_lParam, o_handled);

                    // Compares with device string.
                    if (i_lParam != IntPtr.Zero && Marshal.PtrToStringUni(i_lParam).Equals(DeviceSettingChange))
                    {
                        // The change is reposted to this same window as a private message rather
                        // than handled here. DeviceChangedEventHandler then runs later from the
                        // message queue, after the broadcast that delivered WM_SETTINGCHANGE has
                        // been processed.
                        NativeMethods.PostMessage(i_hWnd, WM_ELROVO_SETTINGCHANGE, i_wParam, i_lParam);
                        o_handled = true;
                    }
                }
                // The specific message. The notification that restarts at ChangeSetting is received.
                else if (i_message.Equals(WM_ELROVO_SETTINGCHANGE))
                {
                    // With no subscriber the private message is left unhandled and nothing is
                    // raised.
                    if (DeviceChangedEventHandler != null)
                    {
                        DeviceChangedEventHandler(this, new EventArgs());
                        o_handled = true;
                    }
                }
            }
            catch (OutOfMemoryException outOfMemoryException)
            {
                CDtDefines.Logger.LogErrorException(outOfMemoryException);
                // Out-of-memory is logged and rethrown. Every other exception, including one
                // thrown by an event subscriber, is logged and swallowed so it never leaves the
                // window procedure.
                throw;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0} : Result1 = {1}", IntPtr.Zero, o_handled);
            }
            // Zero is returned for every message. Whether the message counts as handled is carried
            // only by o_handled.
            return IntPtr.Zero;
        }

        /// <summary>
        /// It occurs when the machine session changes.
        /// </summary>
        /// <param name="i_sender">Sender</param>
        /// <param name="io_eventArgs">Event argument</param>
        private void sessionSwitch(object i_sender, SessionSwitchEventArgs io_eventArgs)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, io_eventArgs);

                // Only a console connect is forwarded. Locks, unlocks, logons and remote connects
                // are ignored.
                if (io_eventArgs.Reason == SessionSwitchReason.ConsoleConnect)
                {
                    if (SessionSwitchEventHandler != null)
                    {
                        // Subscribers receive the original sender and SessionSwitchEventArgs, not
                        // this manager.
                        SessionSwitchEventHandler(i_sender, io_eventArgs);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", io_eventArgs);
            }
        }

        /// <summary>
        /// The device capabilities has changed.
        /// </summary>
        /// <param name="i_printerName">Local Printer Name</param>
        public void NotifyChangedDeviceCapabilities(string i_printerName)
        {
            string funcName = LOG_CLASS_NAME + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("NotifyChangedDeviceCapabilities");

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(funcName,   // function name
                                                        "Argument1 = {0}", // parameter log 
                                                         i_printerName
                                                         );
                // Raised synchronously on the caller's thread. The printer name is passed on
                // unchecked, so it may be null or empty.
                if (DeviceCapabilitiesChangedEventHandler != null)
                {
                    CDtDeviceCapabilitiesChangedEventArgs args = new CDtDeviceCapabilitiesChangedEventArgs(i_printerName);
                    DeviceCapabilitiesChangedEventHandler(this, args);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(funcName);        // function name
            }
        }

        /// <summary>
        /// Initialize.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand)]
        private void initialize()
        {
            // Starts the management of the Windows message.
            m_windowProcedureSource = new HwndSource(0, 0, 0, 0, 0, "", IntPtr.Zero);
            // The hidden window is created with zero style, zero size and no parent, so it is an
            // invisible top-level window that can receive broadcast setting changes. The delegate
            // is kept in a field so that RemoveHook in Dispose gets the same instance. After the
            // hook is added, the constructor also subscribes to the static
            // SystemEvents.SessionSwitch.
            m_windowProcedureHookMethod = new HwndSourceHook(windowProc);
            m_windowProcedureSource.AddHook(m_windowProcedureHookMethod);

            // Notify session switching
            SystemEvents.SessionSwitch += this.sessionSwitch;
        }
    }
}
