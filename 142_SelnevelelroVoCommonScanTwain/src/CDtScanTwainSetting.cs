/*
 * Lets the user choose a TWAIN data source through a dialog owned by a hidden, zero-sized WPF
 * window. A constructor records the driver name and an optional parent window handle, then builds
 * that window. SelectDriver gives the window a native handle, loads the library methods, and opens
 * the data source manager with that handle. It returns the result of SettingSelect. Its finally
 * block closes the window and releases the TWAIN and library objects, whether the selection
 * succeeds or throws.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Interop;
using Selnevel.iW.Common.Library.Log;


namespace Selnevel.elroVo.Common.Scan.Twain
{
    /// <summary>
    /// Class for Twain setting.
    /// </summary>
    public class CDtScanTwainSetting
    {
        /// <summary>
        /// Twain main class instance.
        /// </summary>
        CDtTwain m_twainInstance;

        /// <summary>
        /// Hold parent window pointer.
        /// </summary>
        private int m_parentWindowPnt = 0;

        /// <summary>
        /// Twain library class instance.
        /// </summary>
        private CDtLibraryMethods m_libraryMethods;

        /// <summary>
        /// Dummy window.
        /// </summary>
        private Window m_dummyWindow;

        /// <summary>
        /// Logger.
        /// </summary>
        CIwLogger m_logger = CIwLogManager.GetLogger("MST");

        /// <summary>
        /// Twain data source manager driver name.
        /// </summary>
        private string m_twainDriverName = string.Empty;

        /// <summary>
        /// CDtScanTwainSetting constructor. Create the dummy owner window.
        /// </summary>
        /// <param name="i_scanDriverName">Twain driver name.</param>
        /// <param name="i_parentWindowPnt">Parent window pointer.</param>
        public CDtScanTwainSetting(string i_scanDriverName, int i_parentWindowPnt)
        { 
            try
            {
                m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // The parent handle is kept as an int, and 0 means the dummy window gets no owner.
                m_parentWindowPnt = i_parentWindowPnt;
                m_twainDriverName = i_scanDriverName;

                // Create dummy window for Twain dialog owner window.
                m_dummyWindow = new Window();
	
	            m_dummyWindow.Title  = "Select Source";
                m_dummyWindow.WindowStyle = WindowStyle.None;
                m_dummyWindow.Height = 0;
                m_dummyWindow.Width = 0;
                m_dummyWindow.ResizeMode = ResizeMode.NoResize; 
            }
            finally
            {
                m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
        /// <summary>
        /// Works like the public constructor, but also places the hidden window at the Top and Left
        /// taken from the owner info.
        /// </summary>
        internal CDtScanTwainSetting(string i_scanDriverName, int i_parentWindowPnt,
                                     DT_SCAN_SETTING_OWNER_INFO i_ownerInfo)
        {
            try
            {
                m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                m_parentWindowPnt = i_parentWindowPnt;
                m_twainDriverName = i_scanDriverName;

                // Create dummy window for Twain dialog owner window.
                m_dummyWindow = new Window();

                m_dummyWindow.Title = "Select Source";
                m_dummyWindow.WindowStyle = WindowStyle.None;
                m_dummyWindow.Height = 0;
                m_dummyWindow.Width = 0;
                m_dummyWindow.Top = i_ownerInfo.Top;
                m_dummyWindow.Left = i_ownerInfo.Left;
                m_dummyWindow.ResizeMode = ResizeMode.NoResize; 
            }
            finally
            {
                m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

       /// <summary>
       /// Select Twain driver.
       /// </summary>
        public string  SelectDriver()
        {

            try
            {
                m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);


                // Handle stays IntPtr.Zero until the window's native source exists, so this helper
                // is read only after the window has been shown.
                WindowInteropHelper dummyWindow_handle = new WindowInteropHelper(m_dummyWindow);
                // The owner is set only for a nonzero handle, and it must be set before Show for
                // the native window to be created with that owner.
                if (m_parentWindowPnt != 0)
                {
                    dummyWindow_handle.Owner = new IntPtr(m_parentWindowPnt);
                }

                // Show creates the native window and Activate brings it to the foreground. Hide
                // then makes it invisible while its handle stays valid for OpenDataSourceManager.
                m_dummyWindow.Show();
                m_dummyWindow.Activate();
                m_dummyWindow.Hide();

                // The library methods are loaded before CDtTwain is built, because the TWAIN
                // instance receives them in its constructor.
                m_libraryMethods = new CDtLibraryMethods();
                m_libraryMethods.LoadLibraryMethods();

                m_twainInstance = new CDtTwain(m_twainDriverName, m_libraryMethods);
                m_twainInstance.OpenDataSourceManager(dummyWindow_handle.Handle);
                return m_twainInstance.SettingSelect();
            }
            finally
            {
                // This runs after the return value is computed or after an exception. The null
                // checks cover failures that happen before the TWAIN or library objects exist.
                m_dummyWindow.Close();

                if (m_twainInstance != null)
                {
                    m_twainInstance.CloseDataSourceManager();
                    // Clearing the field drops the closed manager so no stale instance remains.
                    m_twainInstance = null;
                }

                // Free loading library
                if (m_libraryMethods != null)
                {
                    // The library handle is freed only after the data source manager has been
                    // closed above.
                    m_libraryMethods.FreeLibraryHandle();
                    m_libraryMethods = null;
                }

                m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

    }   // End of class
}
