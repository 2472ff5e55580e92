/*
 * Wraps a fax printer's DEVMODE settings for native calls that take a pointer and size.
 * CreateDevMode creates a PrintDocument for the named driver, copies its settings into a global
 * memory block and returns a locked pointer to it. GetDevModeSize reports that block's size.
 * FreeDevMode unlocks and frees the block and disposes the PrintDocument. Both methods read the
 * handle kept in m_devModeHandle, so they belong between CreateDevMode and FreeDevMode. Dispose
 * frees a block still held, including from the finalizer.
 */
using System;
using System.Security;
using System.Security.Permissions;
using System.Drawing.Printing;

namespace Selnevel.iW.Wrapper.FAXSDK.Managed
{
    /// <summary>
    /// Manage DEVICE_MODE for SetJobInfo.
    /// </summary>
    [SecurityPermission(System.Security.Permissions.SecurityAction.Demand, UnmanagedCode = true)]
    public class CIwDevModeManager : CIwCommon
    {
        #region 内部変数定義
        /// <summary>.NET printer setting class</summary>
        PrintDocument m_printDocument = null;
        /// <summary>Handle of DEVMODE_TAG</summary>
        private System.IntPtr m_devModeHandle = System.IntPtr.Zero;
        #endregion
        /// <summary>
        /// Constructor of CIwDevModeManager
        /// </summary>
        public CIwDevModeManager()
        {
            try
            {
                s_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                s_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// create to trust the value of an appointment Fax driver in the device mode
        /// </summary>
        /// <param name="devName">fax driver name</param>
        /// <returns>pointer of DEVMODE structure</returns>
        public System.IntPtr CreateDevMode(string devName)
        {
            try
            {
                s_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                m_printDocument = new PrintDocument();
                // Setting PrinterName picks the fax driver whose settings GetHdevmode copies into
                // a new global block; the caller owns that handle and must free it with
                // GlobalFree.
                m_printDocument.PrinterSettings.PrinterName = devName;
                m_devModeHandle = m_printDocument.PrinterSettings.GetHdevmode();
                // The pointer stays valid until FreeDevMode unlocks the block, so callers must
                // finish with it before then.
                return NativeMethods.GlobalLock(m_devModeHandle);
            }
            catch (Exception ex)
            {
                s_logger.LogErrorException(ex);

                // On any failure, the block and the document acquired so far are released before
                // rethrowing, so no handle is left for FreeDevMode or Dispose to release.
                if (m_devModeHandle != System.IntPtr.Zero)
                {
                    NativeMethods.GlobalFree(m_devModeHandle);
                    m_devModeHandle = System.IntPtr.Zero;
                }
                if (m_printDocument != null)
                {
                    m_printDocument.Dispose();
                }
                throw;
            }
            finally
            {
                s_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// get DevMode size
        /// </summary>
        /// <returns>DevMode size</returns>
        [CLSCompliant(false)]
        public uint GetDevModeSize()
        {
            try
            {
                s_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // Returns the byte size of the block in m_devModeHandle, going through int before
                // uint.
                return (uint)(int)NativeMethods.GlobalSize(m_devModeHandle);
            }
            finally
            {
                s_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// release the device mode
        /// </summary>
        public void FreeDevMode()
        {
            try
            {
                s_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // Unlocking balances the GlobalLock in CreateDevMode and comes before the block is
                // freed below.
                NativeMethods.GlobalUnlock(m_devModeHandle);
            }
            finally
            {
                // release the device mode
                if (System.IntPtr.Zero != m_devModeHandle)
                {
                    // Freeing in finally releases the block even if unlocking throws; zeroing the
                    // handle keeps Dispose from freeing it a second time.
                    NativeMethods.GlobalFree(m_devModeHandle);
                    m_devModeHandle = System.IntPtr.Zero;
                }
                if (m_printDocument != null)
                {
                    m_printDocument.Dispose();
                    m_printDocument = null;
                }

                s_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Dispose member variable
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // m_disposed is set only by the base Dispose at the end, so this guard skips both
            // releases on repeated calls.
            if (m_disposed == false)
            {
                // The PrintDocument is a managed object, so it is touched only on an explicit
                // Dispose, not from the finalizer.
                if (disposing)
                {
                    // release a managed resource
                    if (m_printDocument != null)
                    {
                        m_printDocument.Dispose();
                        m_printDocument = null;
                    }
                }
                // release the device mode
                if (System.IntPtr.Zero != m_devModeHandle)
                {
                    // The native block is freed on both paths, so a block never passed to
                    // FreeDevMode is still released when the finalizer runs.
                    NativeMethods.GlobalFree(m_devModeHandle);
                    m_devModeHandle = System.IntPtr.Zero;
                }
            }
            // The base call sets m_disposed.
            base.Dispose(disposing);
        }
    }
}
