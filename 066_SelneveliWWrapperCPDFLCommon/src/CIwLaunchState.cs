namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Runtime.InteropServices;
    using Selnevel.iW.Common.Library.Log;

    /// <summary>
    /// Class that shows the state of launch.
    /// </summary>
    public partial class CIwLaunchState
    {
        /// <summary>
        /// Window Action.
        /// </summary>
        private IwWindowAction m_eWindowAction;

        /// <summary>
        /// Path of file to show.
        /// </summary>
        private string m_strFilePath;

        /// <summary>
        /// Logger instance.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("PCM");

        /// <summary>
        /// Initializes a new instance of the CIwLaunchState class.
        /// </summary>
        /// <param name="i_unmanagedLaunchState">Unmanaged object</param>
        public unsafe CIwLaunchState(IW_LAUNCH_STATE* i_unmanagedLaunchState)
        {
            // The constant gives the start and end log entries the same
            // "CIwLaunchState.CIwLaunchState" key.
            const string THIS_FUNCTION_NAME = "CIwLaunchState";

            try
            {
                s_logger.LogFunctionStart(
                    "CIwLaunchState." + THIS_FUNCTION_NAME,
                    "Argument1 = {0}",
                    new IntPtr(i_unmanagedLaunchState));

                // The window action and file path are filled from the native structure. A throw
                // here aborts construction.
                this.FromUnmanaged(i_unmanagedLaunchState);
            }
            catch (CIwMarshalException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // This runs in finally, so the end entry is written even on failure.
                s_logger.LogFunctionEnd(
                    "CIwLaunchState." + THIS_FUNCTION_NAME);
            }
        }

        /// <summary>
        /// Resrtes the memory occupied by holding the <paramref name="io_unmanagedLaunchState"/> passed above.
        /// </summary>
        /// <param name="io_unmanagedLaunchState">Unmanaged object</param>
        public static unsafe void FreeUnmanaged(IW_LAUNCH_STATE* io_unmanagedLaunchState)
        {
            const string THIS_FUNCTION_NAME = "FreeUnmanaged";

            try
            {
                s_logger.LogFunctionStart(
                    "CIwLaunchState." + THIS_FUNCTION_NAME,
                    "Argument1 = {0}",
                    new IntPtr(io_unmanagedLaunchState));

                // The path field holds a native address as an integer. It is wrapped as an IntPtr
                // so it can be released.
                IntPtr pUnmanagedFilePath = new IntPtr(io_unmanagedLaunchState->m_pszFilePath);
                // The path must have been allocated with HGlobal memory. FreeHGlobal on a zero
                // pointer does nothing.
                Marshal.FreeHGlobal(pUnmanagedFilePath);
                // Zeroing the field makes a second FreeUnmanaged call free nothing, instead of
                // releasing the same block twice.
                io_unmanagedLaunchState->m_pszFilePath = 0;
            }
            catch (CIwMarshalException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                // Other failures are wrapped, so callers only need to catch CIwMarshalException.
                CIwMarshalException exception = new CIwMarshalException(e);

                throw exception;
            }
            finally
            {
                // Only the path buffer is released. The structure itself stays with the caller,
                // and its address is logged as the result.
                s_logger.LogFunctionEnd(
                    "CIwLaunchState." + THIS_FUNCTION_NAME,
                    "Result1 = {0}",
                    new IntPtr(io_unmanagedLaunchState));
            }
        }

        /// <summary>
        /// Returns a String representation of this object.
        /// </summary>
        /// <returns>Object string representation</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1062:Validate arguments of public methods",
            MessageId = "0",
            Justification = "Confirmed processing is correct.")]
        public override string ToString()
        {
            // The labels use the native field names (eWindowAction, pszFilePath). A null path
            // prints as empty.
            string toString = string.Format(
                CultureInfo.CurrentCulture,
                "eWindowAction: {0} " +
                "pszFilePath: {1}",
                this.m_eWindowAction,
                this.m_strFilePath);

            return toString;
        }

        /// <summary>
        /// Gets or sets the window action.
        /// </summary>
        public IwWindowAction WindowAction
        {
            get
            {
                return this.m_eWindowAction;
            }

            set
            {
                this.m_eWindowAction = value;
            }
        }

        /// <summary>
        /// Gets or sets the path of file to show.
        /// </summary>
        public string FilePath
        {
            get
            {
                return this.m_strFilePath;
            }

            set
            {
                // The path is stored as given, and null is accepted.
                this.m_strFilePath = value;
            }
        }        
    }
}
