using System;
using System.Security;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog.CommonFileDialog
{
    // Custom event args to fire events for when
    // the folder or filename is changed by the 
    // end user.
    public class PathChangedEventArgs : EventArgs
    {
        // the new changed filename/folder
        internal string Filepath { get; set; }
    }

    public class FilterChangedEventArgs : EventArgs
    {
        // zero-based index
        internal int Index { get; set; }
    }


    //
    // This is a generic window wrapper class that can be used
    // to wrap native (HWND) handles so that the can be consumed
    // by managed code that expects the IWin32Window interface
    //
    public class WindowWrapper : System.Windows.Forms.IWin32Window
    {
        private IntPtr _hwnd;
        /// <summary>
        /// Constructor that takes a raw handle
        /// </summary>
        /// <param name="handle"></param>
        public WindowWrapper(IntPtr handle)
        {
            _hwnd = handle;
        }

        #region IWin32Window Members

        /// <summary>
        /// Get the raw handle
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                return _hwnd;
            }
        }

        #endregion
    }

    public sealed class SafeWindowHandle : Microsoft.Win32.SafeHandles.SafeHandleZeroOrMinusOneIsInvalid
    {

        // Behavior when creating a window handle.
        private const uint WS_VISIBLE = 0x10000000;

        /// <summary>
        /// Interop marshaling needs a parameterless constructor to create this type as a P/Invoke
        /// return value.
        /// </summary>
        private SafeWindowHandle() : base(true)
        {
        }

        private SafeWindowHandle(IntPtr handle, bool ownsHandle) : base(ownsHandle)
        {
            // Set the handle.
            base.SetHandle(handle);
        }

        // Create a dummy window for seting as owner window.
        // HWND_MESSAGE = -3
        // must be a nagative number - see 
        // http://blogs.msdn.com/b/oldnewthing/archive/2010/08/12/10048646.aspx
        private static readonly IntPtr HWND_MESSAGE = new IntPtr(-3);
        // NULL parameters
        private static readonly IntPtr NULL = IntPtr.Zero;

        /// <summary>
        /// The caller owns the returned handle, and disposing it destroys the window. When window
        /// is null, no NativeWindow is attached to the handle.
        /// </summary>
        public static SafeWindowHandle CreateWindowHandle(NativeWindow window)
        {
            //Create a dummy window for seting as owner window.
            IntPtr hwnd = NativeMethods.CreateWindowEx(0, "Message", null, WS_VISIBLE, 0, 0, 0, 0, HWND_MESSAGE, NULL, NULL, NULL);

            // CreateWindowEx returns zero on failure. The IsWindow check also rejects a nonzero
            // handle that does not name a live window.
            if (hwnd == NULL || !NativeMethods.IsWindow(hwnd))
            {
                throw new InvalidOperationException("Erro Create dummy window");
            }

            // The handle is wrapped before AssignHandle, so if AssignHandle throws, the window is
            // still destroyed when this wrapper is finalized.
            SafeWindowHandle swh = new SafeWindowHandle(hwnd, true);

            if (window != null)
            {
                window.AssignHandle(hwnd);
            }

            return swh;
        }

        public static SafeWindowHandle InvalidHandle
        {
            // Zero counts as invalid for this base class, so disposing this instance never calls
            // DestroyWindow.
            get { return new SafeWindowHandle(IntPtr.Zero, true); }
        }

        protected override bool ReleaseHandle()
        {
            if (this.IsInvalid)
            {
                return false; // or true for indempotent
            }

            //release window handle
            bool returnValue = NativeMethods.DestroyWindow(handle);

            //clear handle
            if (returnValue)
            {
                // Setting the handle to zero makes IsInvalid true, so a repeated release returns
                // early instead of destroying the window twice.
                SetHandle(IntPtr.Zero);
            }

            return returnValue;
        }
    }
}
