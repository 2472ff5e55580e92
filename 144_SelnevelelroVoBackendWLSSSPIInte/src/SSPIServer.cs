/*
 * Wraps a native NTLM server library behind a per-connection handle. init loads the library, sizes
 * the output buffer and creates the handle. authenticate is then called with each client token
 * until the native side reports completion through m_bDone. After completion, impersonate and
 * undoImpersonate act as the authenticated client, and destroy releases the handle. A separate
 * creation and expiry time pair lets callers test for staleness with IsExpired.
 */
using System;

using System.Runtime.InteropServices; // DllImport, StructLayout, ...
using System.Diagnostics; // Trace

namespace Selnevel.elroVo.Backend.WLS.SSPIInterface
{
    /// <summary>
    /// A class with sequential layout, so it is passed by reference and the native call can fill
    /// dwLower and dwUpper in place.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class SEC_HANDLE
    {
        public IntPtr dwLower;
        public IntPtr dwUpper;
    }

    public class SSPIServer
    {
        [DllImport("elroVo.Backend.WLS.SspiNtlmLib.dll", CharSet = CharSet.Auto, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.I4)]
        private static extern int ServerInitLibrary();

        [DllImport("elroVo.Backend.WLS.SspiNtlmLib.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr ServerInitHandle();

        [DllImport("elroVo.Backend.WLS.SspiNtlmLib.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern void ServerDestroyHandle(IntPtr ptrHandle);

        [DllImport("elroVo.Backend.WLS.SspiNtlmLib.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int ServerAuthenticate(
            IntPtr ptrHandle,
            [MarshalAs(UnmanagedType.Bool)]
            ref bool continueFlag,
            [MarshalAs(UnmanagedType.LPArray)]
            byte[] dataIn,
            int dataInLen,
            [MarshalAs(UnmanagedType.LPArray)]
            byte[] dataOut,
            ref int dataOutLenPtr);

        [DllImport("elroVo.Backend.WLS.SspiNtlmLib.dll", EntryPoint = "ServerGetSecurityHandle", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool GetSecurityHandle(
            IntPtr ptrHandle,
            [MarshalAs(UnmanagedType.LPStruct)]
            SEC_HANDLE secHandle);

        [DllImport("elroVo.Backend.WLS.SspiNtlmLib.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool ServerImpersonate(IntPtr ptrHandle);

        [DllImport("elroVo.Backend.WLS.SspiNtlmLib.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool ServerUndoImpersonate(IntPtr ptrHandle);

        // private
        private int m_nBuffSize;
        /// <summary>
        /// Zero until init succeeds and again after destroy.
        /// </summary>
        private IntPtr m_ptrHandle = IntPtr.Zero;
        private byte[] m_outData;
        private bool m_bDone;
        private bool m_bImpersonated;
        private DateTime m_createdAt = DateTime.MinValue;
        /// <summary>
        /// The MaxValue default keeps IsExpired false until GetLifeTime stores a real expiry.
        /// </summary>
        private DateTime m_expiredAt = DateTime.MaxValue;

        public SSPIServer()
        {
        }

        /// <summary>
        /// Only stores both times; IsExpired reads m_expiredAt.
        /// </summary>
        public void GetLifeTime(DateTime createAt, DateTime expiredAt)
        {
            m_createdAt = createAt;
            m_expiredAt = expiredAt;
        }

        public string getID()
        {
            // Returns the handle's value as a decimal string, which is "0" before init or after
            // destroy.
            return this.m_ptrHandle.ToString();
        }

        public bool init()
        {
            // The returned value is used as the output buffer size; when it is 0 or less, no
            // handle is created and init returns false.
            m_nBuffSize = ServerInitLibrary();

            if (m_nBuffSize > 0)
            {
                m_outData = new byte[m_nBuffSize];
                m_ptrHandle = ServerInitHandle();
            }

            return !m_ptrHandle.Equals(IntPtr.Zero);
        }

        public bool IsExpired()
        {
            bool result = false;
            try
            {
                // Expired when m_expiredAt is at or before the local time, so a value equal to
                // DateTime.Now counts as expired.
                if (m_expiredAt.CompareTo(DateTime.Now) <= 0)
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("IsExpired:Exception error=" + ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Passes one client token to the native handle and returns the reply bytes. It returns
        /// null both on a positive native status and once m_bDone is set, so callers use
        /// isAuthenticated to tell the two apart. A null inData throws at inData.Length.
        /// </summary>
        public byte[] authenticate(byte[] inData)
        {
            int outDataLen = 0;

            // At the end of an authentication, m_outData will be an empty string ("")...
            if (0 < ServerAuthenticate(
                m_ptrHandle,
                ref m_bDone,
                inData,
                inData.Length,
                m_outData,
                ref outDataLen))
            {
                return null;
            }

            // m_bDone is written by the native call through ref, so it can turn true during this
            // call.
            if (m_bDone)
            {
                return null;
            }

            // Copies only the outDataLen bytes the native call reported; for example, 120 bytes
            // from the shared m_outData buffer.
            byte[] outData = new byte[outDataLen];
            Array.Copy(m_outData, outData, outDataLen);
            return outData;
        }

        public bool isAuthenticated()
        {
            return m_bDone;
        }

        public void destroy()
        {
            ServerDestroyHandle(m_ptrHandle);
            m_ptrHandle = IntPtr.Zero;
            // Clears only the completion flag; m_bImpersonated is left unchanged.
            m_bDone = false;
        }

        public bool impersonate()
        {
            // Impersonation is attempted only after authentication has completed, and the result
            // is stored for undoImpersonate.
            if (m_bDone)
            {
                m_bImpersonated = ServerImpersonate(m_ptrHandle);
                return m_bImpersonated;
            }
            return false;
        }

        public bool undoImpersonate()
        {
            if (m_bDone && m_bImpersonated)
            {
                // The flag is cleared before the native call, so undoImpersonate runs at most once
                // per successful impersonate, whatever the native call returns.
                m_bImpersonated = false;
                return ServerUndoImpersonate(m_ptrHandle);
            }
            return false;
        }
    }
}
