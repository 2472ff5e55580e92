/*
 * Drives the client side of an NTLM exchange through SSPI calls made by P/Invoke. The
 * three-argument constructor first reads the NTLM package limits into SPI and then acquires an
 * outbound credential handle, for either an explicit identity or the caller's own logon.
 * Authenticate is then called once for each round. The first call creates the security context
 * with no input token. Each later call feeds the peer's token into that context and returns the
 * next token. All of this state lives in m_NtlmData: the credential handle, the context handle,
 * the expiry and the m_haveContext flag. FreeCredHndAndDeleteCtxtHndCall releases both handles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Reflection;

namespace Selnevel.elroVo.Backend.WLS.SSPIInterface
{
    public class SSPIClientWrapper
    {
        /// <summary>
        /// Package name passed to both QuerySecurityPackageInfo and AcquireCredentialsHandle, so
        /// the limits read and the credentials acquired belong to the same package.
        /// </summary>
        private static readonly string AUTHTYPE_NTLM = "NTLM";
        /// <summary>
        /// Asks for client-side credentials, the kind InitializeSecurityContext needs to produce
        /// tokens.
        /// </summary>
        private static readonly int SECPKG_CRED_OUTBOUND = 2;
        /// <summary>
        /// Makes HeapAlloc return zero-filled blocks, so any SecBuffer field not written explicitly
        /// starts at zero.
        /// </summary>
        private static readonly int HEAP_ZERO_MEMORY = 0x00000008;
        private static readonly int SECBUFFER_TOKEN = 2;

        /// <summary>
        /// Only createClientInitNTLMSession and FreeCredHndAndDeleteCtxtHndCall test for exact
        /// equality with this value. createClientProcNTLM accepts any non-negative status, because
        /// SSPI returns positive informational codes when more rounds are needed.
        /// </summary>
        private static readonly int RESULT_OK = 0;

        

        /// <summary>
        /// Returns a pointer to a SecPkgInfo block that SSPI allocates, and the caller must release
        /// it with FreeContextBuffer.
        /// </summary>
        [DllImport("secur32", EntryPoint = "QuerySecurityPackageInfoW", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = false, PreserveSig = true, CallingConvention = CallingConvention.StdCall, BestFitMapping = true, ThrowOnUnmappableChar = false)]
        private static extern int QuerySecurityPackageInfo(
            string PackageName,
            out IntPtr pPackageInfo);

        [DllImport("secur32", EntryPoint = "FreeContextBuffer", SetLastError = false, ExactSpelling = false, PreserveSig = true, CallingConvention = CallingConvention.StdCall, BestFitMapping=true, ThrowOnUnmappableChar=false)] 
        private static extern int FreeContextBuffer(IntPtr ByValpvContextBuffer);

        /// <summary>
        /// Fills phCredential and ptsExpiry. Principal, logon ID and key-function arguments are
        /// always passed as null here.
        /// </summary>
        [DllImport("secur32", EntryPoint = "AcquireCredentialsHandleW", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = false, PreserveSig = true, CallingConvention = CallingConvention.StdCall, BestFitMapping = true, ThrowOnUnmappableChar = false)] 
        private static extern int AcquireCredentialsHandle(
            IntPtr pszPrincipal,
    string pszPackage,
    int fCredentialUse,
    IntPtr pvLogonId,
    IntPtr pAuthdata,
    IntPtr pGetKeyFn,
    IntPtr pvGetKeyArgument,
    ref NtlmData.CredHandle phCredential,
    ref NtlmData.TimeStamp  ptsExpiry);

        /// <summary>
        /// Used once a context exists: the context handle and the input descriptor are passed by
        /// reference so SSPI can read the previous state and the peer's token.
        /// </summary>
        [DllImport("secur32", EntryPoint = "InitializeSecurityContextW", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = false, PreserveSig = true, CallingConvention = CallingConvention.StdCall, BestFitMapping = true, ThrowOnUnmappableChar = false)] 
        private static extern int InitializeSecurityContext(
            ref NtlmData.CredHandle phCredential,
            ref NtlmData.SecHandle phContext,
            IntPtr pszTargetName,
            int fContextReq,
            int Reserved1,
            int TargetDataRep,
            ref SecBufferDesc pInput,
            int Reserved2,
            ref NtlmData.SecHandle phNewContext,
            ref SecBufferDesc pOutput,
            ref int pfContextAttr,
            ref NtlmData.TimeStamp ptsExpiry);

        /// <summary>
        /// Same entry point, but phContext and pInput are raw pointers, so the first round can pass
        /// null for both and have SSPI create a new context.
        /// </summary>
        [DllImport("secur32", EntryPoint = "InitializeSecurityContextW", CharSet = CharSet.Unicode, SetLastError = false, ExactSpelling = false, PreserveSig = true, CallingConvention = CallingConvention.StdCall, BestFitMapping = true, ThrowOnUnmappableChar = false)] 
        private static extern int InitializeSecurityContext2(
    ref NtlmData.CredHandle phCredential,
    IntPtr phContext,
    IntPtr pszTargetName,
    int fContextReq,
    int Reserved1,
    int TargetDataRep,
    IntPtr pInput,
    int Reserved2,
    ref NtlmData.SecHandle phNewContext,
            ref SecBufferDesc pOutput,
            ref int pfContextAttr,
            ref NtlmData.TimeStamp ptsExpiry);

        [DllImport("secur32", EntryPoint = "FreeCredentialsHandle", SetLastError = false, ExactSpelling = false, PreserveSig = true, CallingConvention = CallingConvention.StdCall, BestFitMapping = true, ThrowOnUnmappableChar = false)] 
        private static extern int FreeCredentialsHandle(ref NtlmData.CredHandle phContext);

        [DllImport("secur32", EntryPoint = "DeleteSecurityContext", SetLastError = false, ExactSpelling = false, PreserveSig = true, CallingConvention = CallingConvention.StdCall, BestFitMapping = true, ThrowOnUnmappableChar = false)] 
        private static extern int DeleteSecurityContext(ref NtlmData.SecHandle phContext);

        /// <summary>
        /// GetProcessHeap, HeapAlloc and HeapFree supply the unmanaged memory for token and
        /// descriptor buffers, which are released in the callers' finally blocks.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetProcessHeap", SetLastError = false, ExactSpelling = false, PreserveSig = true, CallingConvention = CallingConvention.StdCall, BestFitMapping = true, ThrowOnUnmappableChar = false)] 
        private static extern IntPtr GetProcessHeap();

        [DllImport("kernel32", EntryPoint = "HeapAlloc", SetLastError = false, ExactSpelling = false, PreserveSig = true, CallingConvention = CallingConvention.StdCall, BestFitMapping = true, ThrowOnUnmappableChar = false)] 
        private static extern IntPtr HeapAlloc(IntPtr hHeap, int dwFlags, int dwBytes);

        [DllImport("kernel32", EntryPoint = "HeapFree", SetLastError = false, ExactSpelling = false, PreserveSig = true, CallingConvention = CallingConvention.StdCall, BestFitMapping = true, ThrowOnUnmappableChar = false)] 
        private static extern IntPtr HeapFree(IntPtr hHeap, int dwFlags, IntPtr lpMem);

        /// <summary>
        /// Four RtlMoveMemory overloads that differ only in marshalling: struct out, struct in,
        /// managed byte array in, and raw pointer to raw pointer.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "RtlMoveMemory", SetLastError = false, CallingConvention = CallingConvention.Winapi)]
        private static extern void CopyMemory(out SecPkgInfo Destination, IntPtr Source, int Length);
        [DllImport("kernel32", EntryPoint = "RtlMoveMemory", SetLastError = false, CallingConvention = CallingConvention.Winapi)]
        private static extern void CopyMemory(IntPtr Destination, ref SecBuffer Source, int Length);     
        [DllImport("kernel32", EntryPoint = "RtlMoveMemory", SetLastError = false, CallingConvention = CallingConvention.Winapi)]
        private static extern void CopyMemory(IntPtr Destination, byte[] Source, int Length);
        [DllImport("kernel32", EntryPoint = "RtlMoveMemory", SetLastError = false, CallingConvention = CallingConvention.Winapi)]
        private static extern void CopyMemory(IntPtr Destination, IntPtr Source, int Length);

        /// <summary>
        /// Per-session state shared by createClientInitNTLMSession, createClientProcNTLM and
        /// FreeCredHndAndDeleteCtxtHndCall.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)] 
        private struct NtlmData
        {
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
            public struct CredHandle //8 bytes
            {
                public IntPtr dwLower;
                public IntPtr dwUpper;
            }

            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
            public struct SecHandle //8 bytes
            {
                public IntPtr dwLower;
                public IntPtr dwUpper;
            }

            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
            public struct TimeStamp //8 bytes
            { 
                public Int32 LowPart;
                public Int32 HighPart;
            }

            /// <summary>
            /// Set by AcquireCredentialsHandle, and zeroed on failure or after release.
            /// </summary>
            public CredHandle m_credHandle;
            /// <summary>
            /// Written by InitializeSecurityContext, which uses it as both the input and the output
            /// context from the second round on.
            /// </summary>
            public SecHandle m_secHandle;
            /// <summary>
            /// Expiry written by both AcquireCredentialsHandle and InitializeSecurityContext; each
            /// call overwrites it.
            /// </summary>
            public TimeStamp m_useBefore;
            /// <summary>
            /// False until the first InitializeSecurityContext call returns a non-negative status.
            /// It chooses between the first-round and later-round overloads.
            /// </summary>
            public bool m_haveContext;
        }

        /// <summary>
        /// Identity for explicit credentials. Each length is the string's Length, a count of UTF-16
        /// characters without the terminating null, and it matches Flags = 2.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]  
        private struct SEC_WINNT_AUTH_IDENTITY
        {
            public IntPtr User;
            public Int32 UserLength;
            public IntPtr Domain;
            public Int32 DomainLength;
            public IntPtr Password;
            public Int32 PasswordLength;
            public Int32 Flags;
        }

        /// <summary>
        /// One buffer: its byte size, its type and a pointer to its data. On output, SSPI
        /// overwrites cbBuffer with the number of bytes written.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]  
        private struct SecBuffer //12 bytes
        { 
            public Int32 cbBuffer;
            public Int32 BufferType;
            public IntPtr pvBuffer;
        }

        /// <summary>
        /// Describes an array of cBuffers SecBuffer entries at pBuffers. Both descriptors built
        /// here use version 0 and exactly one buffer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]  
        private struct SecBufferDesc //16 bytes
        { 
            public Int32 ulVersion;
            public Int32 cBuffers;
            public IntPtr pBuffers;
        }

        /// <summary>
        /// Only the numeric fields are kept in SPI. Name and Comment point into the SSPI block,
        /// which initNTLM frees.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]  
        private struct SecPkgInfo //24 bytes
        {
            public Int32 fCapabilities;
            public Int16 wVersion;
            public Int16 wRPCID;
            public Int32 cbMaxToken;
            public IntPtr Name;
            public IntPtr Comment;
        }

        //private
        private SecPkgInfo SPI;
        /// <summary>
        /// Passed by ref into the helper methods, so their writes land directly in this instance's
        /// state.
        /// </summary>
        private NtlmData m_NtlmData;

        /// <summary>
        /// Leaves SPI and m_NtlmData at their zero defaults; no package query or credential
        /// acquisition happens.
        /// </summary>
        public SSPIClientWrapper()
        {

        }

        /// <summary>
        /// The order matters: initNTLM sets SPI.cbMaxToken, which Authenticate and
        /// createClientProcNTLM use for buffer sizes. A failed package query throws from initNTLM,
        /// and a failed credential acquisition throws here.
        /// </summary>
        public SSPIClientWrapper(string i_user, string i_pwd, string i_domain)
        {
            initNTLM();
            // m_NtlmData is passed by ref so the acquired credential handle and expiry are stored
            // in this instance.
            bool result = createClientInitNTLMSession(i_user, i_pwd, i_domain, ref m_NtlmData);
            traceNtlmData(nameof(SSPIClientWrapper) + "()");

            if (!result)
            {
                throw new InvalidOperationException(
                    this.GetType().Name + "."
                    + MethodInfo.GetCurrentMethod().Name
                    + "AcquireCredentialsHandle Failed.");
            }
        }

        /// <summary>
        /// Queries the NTLM package and keeps its capabilities, version, RPC ID and maximum token
        /// size in SPI. It either throws or returns true.
        /// </summary>
        private bool initNTLM() 
        {
            // 서버에 설치된 보안 패키지의 정보를 되돌려 줌
            IntPtr pPkgInfo = IntPtr.Zero;
            try
            {
                SPI = new SecPkgInfo();
                if (QuerySecurityPackageInfo(AUTHTYPE_NTLM, out pPkgInfo) != RESULT_OK)
                {
                    throw new InvalidOperationException(
                        this.GetType().Name + "."
                        + MethodInfo.GetCurrentMethod().Name
                        + "QuerySecurityPackageInfo Failed.");
                }

                SecPkgInfo InitializationPkgInfo;
                // Copies Marshal.SizeOf(SPI) bytes from the SSPI-owned block into a managed
                // struct, so the block can be freed straight after.
                CopyMemory(
                    out InitializationPkgInfo,
                    pPkgInfo,
                    Marshal.SizeOf(SPI));

                // Field-by-field copy; the Name and Comment pointers stay zero in SPI because they
                // would point into the block freed below.
                SPI.cbMaxToken = InitializationPkgInfo.cbMaxToken;
                SPI.fCapabilities = InitializationPkgInfo.fCapabilities;
                SPI.wRPCID = InitializationPkgInfo.wRPCID;
                SPI.wVersion = InitializationPkgInfo.wVersion;
            }
            finally
            {
                // Runs whether or not the query threw, so the SSPI block is released in every case
                // where a pointer came back.
                if (pPkgInfo != IntPtr.Zero)
                {
                    FreeContextBuffer(pPkgInfo);
                    pPkgInfo = IntPtr.Zero;
                }
            }

            return true;
        }

        /// <summary>
        /// Builds an identity from the three strings and acquires an outbound NTLM credential
        /// handle into ntlmData. It returns true only when SSPI reports 0. On failure it zeroes the
        /// handle, and it frees all unmanaged strings in every case.
        /// </summary>
        private bool createClientInitNTLMSession(
            string user,
            string pwd,
            string domain,
            ref NtlmData ntlmData)
        {
            bool result = false;

            SEC_WINNT_AUTH_IDENTITY SWAI = new SEC_WINNT_AUTH_IDENTITY();

            try
            {
                // A null argument becomes an empty unmanaged string with length 0, so each pointer
                // is non-zero and the finally block can free all three uniformly.
                if (domain != null)
                {
                    SWAI.Domain = Marshal.StringToCoTaskMemUni(domain);
                    SWAI.DomainLength = domain.Length;
                }
                else
                {
                    SWAI.Domain = Marshal.StringToCoTaskMemUni(string.Empty);
                    SWAI.DomainLength = 0;
                }

                if (user != null)
                {
                    SWAI.User = Marshal.StringToCoTaskMemUni(user);
                    SWAI.UserLength = user.Length;
                }
                else
                {
                    SWAI.User = Marshal.StringToCoTaskMemUni(string.Empty);
                    SWAI.UserLength = 0;
                }
                if (pwd != null)
                {
                    SWAI.Password = Marshal.StringToCoTaskMemUni(pwd);
                    SWAI.PasswordLength = pwd.Length;
                }
                else
                {
                    SWAI.Password = Marshal.StringToCoTaskMemUni(string.Empty);
                    SWAI.PasswordLength = 0;
                }

                SWAI.Flags = 0x2;       // #define SEC_WINNT_AUTH_IDENTITY_ANSI   0x1
                                        // #define SEC_WINNT_AUTH_IDENTITY_UNICODE   0x2

                int retVal = -1;

                // An empty user name, whether null or "", passes null auth data, so SSPI uses the
                // calling thread's own logon and ignores domain and password. Example: user "",
                // pwd "abc" gives the current credentials.
                if (SWAI.UserLength == 0)
                {
                    retVal = AcquireCredentialsHandle(
                        IntPtr.Zero,
                        AUTHTYPE_NTLM,
                        SECPKG_CRED_OUTBOUND,
                        IntPtr.Zero,
                        IntPtr.Zero,
                        IntPtr.Zero,
                        IntPtr.Zero,
                        ref ntlmData.m_credHandle,
                        ref ntlmData.m_useBefore);
                }
                else
                {
                    // The identity struct is copied into unmanaged memory because
                    // AcquireCredentialsHandle takes it as a pointer. The block is freed in the
                    // inner finally whether or not the call succeeds.
                    IntPtr userIdenIntPtr = Marshal.AllocHGlobal(Marshal.SizeOf(SWAI));

                    try
                    {
                        Marshal.StructureToPtr(SWAI, userIdenIntPtr, false);
                        retVal = AcquireCredentialsHandle(
                            IntPtr.Zero,
                            AUTHTYPE_NTLM,
                            SECPKG_CRED_OUTBOUND,
                            IntPtr.Zero,
                            userIdenIntPtr,
                            IntPtr.Zero,
                            IntPtr.Zero,
                            ref ntlmData.m_credHandle,
                            ref ntlmData.m_useBefore);
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(userIdenIntPtr);
                    }
                }

                // This returns early on success; the outer finally still runs and frees the
                // strings.
                if (retVal == RESULT_OK)
                {
                    result = true;
                    return result;
                }

                // Zeroing the handle on failure makes FreeCredHndAndDeleteCtxtHndCall skip
                // releasing it.
                ntlmData.m_credHandle.dwLower = IntPtr.Zero;
                ntlmData.m_credHandle.dwUpper = IntPtr.Zero;
            }
            finally
            {
                // The three strings were each allocated with StringToCoTaskMemUni, so they are
                // freed with FreeCoTaskMem.
                if (SWAI.Domain != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(SWAI.Domain);
                    SWAI.Domain = IntPtr.Zero;
                }

                if (SWAI.User != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(SWAI.User);
                    SWAI.User = IntPtr.Zero;
                }

                if (SWAI.Password != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(SWAI.Password);
                    SWAI.Password = IntPtr.Zero;
                }
            }
            return result;
        }

        /// <summary>
        /// Has an empty body, so the calls to it do nothing.
        /// </summary>
        private void traceNtlmData(string i_message)
        {
        }

        /// <summary>
        /// Releases the credential handle and then the context handle, each only if both of its
        /// parts are non-zero. The result reflects the status of the last release that ran, and it
        /// is true when neither handle was set.
        /// </summary>
        public bool FreeCredHndAndDeleteCtxtHndCall()
        {
            int result = 0;

            // A handle counts as live only when both dwLower and dwUpper are non-zero; it is
            // zeroed after release so a second call does nothing.
            if (m_NtlmData.m_credHandle.dwLower != IntPtr.Zero && m_NtlmData.m_credHandle.dwUpper != IntPtr.Zero)
            {
                result = FreeCredentialsHandle(ref m_NtlmData.m_credHandle);
                
                // Resets the m_credHandle members to zero.
                // (Any resource values should be Freeed before zeroing out these values.)
                m_NtlmData.m_credHandle.dwLower = IntPtr.Zero;
                m_NtlmData.m_credHandle.dwUpper = IntPtr.Zero;
            }

            if (m_NtlmData.m_secHandle.dwLower != IntPtr.Zero && m_NtlmData.m_secHandle.dwUpper != IntPtr.Zero)
            {
                result = DeleteSecurityContext(ref m_NtlmData.m_secHandle);
                
                // Resets the m_secHandle members to zero.
                // (Any resource values should be Freeed before zeroing out these values.)
                m_NtlmData.m_secHandle.dwLower = IntPtr.Zero;
                m_NtlmData.m_secHandle.dwUpper = IntPtr.Zero;
            }

            traceNtlmData(nameof(FreeCredHndAndDeleteCtxtHndCall) + "()");

            // When both releases ran, only DeleteSecurityContext's status decides the return
            // value.
            if (result != RESULT_OK)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs one round of the exchange and returns the token to send to the peer. The first call
        /// ignores i_inBuff because no context exists yet. Later calls must pass the peer's token.
        /// It throws when no output token was produced.
        /// </summary>
        public byte[] Authenticate(byte[] i_inBuff)
        {
            byte[] outBuff = null;
            // Scratch buffer of at least 2048 bytes and at least the package maximum token size
            // that receives the output token before it is copied into a managed array.
            IntPtr intBuff = HeapAlloc(GetProcessHeap(), HEAP_ZERO_MEMORY, Math.Max(2048, SPI.cbMaxToken));

            try
            {
                // A null input is passed on as size 0.
                int inBuffSize = 0;
                int outBuffSize = 0;

                if (i_inBuff != null)
                {
                    inBuffSize = i_inBuff.Length;
                }

                // The status code is discarded; success is judged only by outBuffSize, which
                // createClientProcNTLM sets only on a non-negative status.
                createClientProcNTLM(
                    i_inBuff,
                    inBuffSize,
                    intBuff,
                    ref outBuffSize,
                    ref m_NtlmData);

                traceNtlmData(nameof(Authenticate) + "()");

                // outBuffSize stays 0 when the step returned an error or produced an empty
                // token.
                if (outBuffSize > 0)
                {
                    // Copies exactly outBuffSize bytes; for example, a 40-byte token gives a
                    // 40-byte array.
                    outBuff = new byte[outBuffSize];
                    Marshal.Copy(intBuff, outBuff, 0, outBuffSize);
                }
                else
                {
                    throw new InvalidOperationException(
                        this.GetType().Name + "."
                        + MethodInfo.GetCurrentMethod().Name
                        + "InitializeSecurityContext Failed.");
                }
            }
            finally
            {
                // Frees the scratch buffer even when the method throws.
                HeapFree(GetProcessHeap(), 0, intBuff);
                intBuff = IntPtr.Zero;
            }

            return outBuff;
        }

        /// <summary>
        /// Builds the buffer descriptors in process-heap memory and calls
        /// InitializeSecurityContext. On any non-negative status, it copies the output
        /// token into outBuff and sets outBuffSize. Returns the raw SSPI status.
        /// </summary>
        private int createClientProcNTLM(
            byte[] inBuff,
            int inBuffSize,
            IntPtr outBuff,
            ref int outBuffSize,
            ref NtlmData ntlmData)
        {
            // Only assigned by one of the two InitializeSecurityContext branches, and the result
            // is returned to the caller unchanged.
            int retVal;

            // All four structs start zeroed, so the finally block can tell which unmanaged blocks
            // were actually allocated by checking for non-zero pointers.
            SecBufferDesc inSecBufferDesc = new SecBufferDesc();
            SecBuffer inSecBuffer = new SecBuffer();
            SecBufferDesc outSecBufferDesc = new SecBufferDesc();
            SecBuffer outSecBuffer = new SecBuffer();

            try
            {
                

                int pfContextAttr = 0;
                outSecBufferDesc.ulVersion = 0;
                outSecBufferDesc.cBuffers = 1; //한 번에 하나의 매개변수 처리

                // The descriptor must point to an unmanaged SecBuffer array, so one
                // SecBuffer-sized block is allocated for it.
                outSecBufferDesc.pBuffers = HeapAlloc(
                    GetProcessHeap(),
                    HEAP_ZERO_MEMORY,
                    Marshal.SizeOf(outSecBuffer));

                // Offers SSPI a buffer of the package's maximum token size. SSPI replaces cbBuffer
                // with the number of bytes it actually wrote.
                outSecBuffer.cbBuffer = SPI.cbMaxToken;
                outSecBuffer.BufferType = SECBUFFER_TOKEN;

                outSecBuffer.pvBuffer = HeapAlloc(
                    GetProcessHeap(),
                    HEAP_ZERO_MEMORY,
                    SPI.cbMaxToken);

                // Copies the managed SecBuffer into the unmanaged array. Later changes by SSPI
                // appear only there, which is why the result is read back from pBuffers below.
                CopyMemory(
                    outSecBufferDesc.pBuffers,
                    ref outSecBuffer,
                    Marshal.SizeOf(outSecBuffer));

                // Once a context exists, the peer's token is wrapped as an input SECBUFFER_TOKEN
                // and the existing context handle is continued.
                if (ntlmData.m_haveContext)
                {
                    inSecBufferDesc.ulVersion = 0;
                    inSecBufferDesc.cBuffers = 1; //한 번에 하나의 매개변수 처리
                   
                    inSecBufferDesc.pBuffers = HeapAlloc(                     
                        GetProcessHeap(),
                        HEAP_ZERO_MEMORY,
                        Marshal.SizeOf(inSecBuffer));

                    inSecBuffer.cbBuffer = inBuffSize;
                    inSecBuffer.BufferType = SECBUFFER_TOKEN;

                    inSecBuffer.pvBuffer = HeapAlloc(
                        GetProcessHeap(),
                        HEAP_ZERO_MEMORY,
                        inBuffSize);

                    // Copies the caller's inBuffSize bytes into unmanaged memory for SSPI to read.
                    CopyMemory(
                        inSecBuffer.pvBuffer,
                        inBuff,
                        inBuffSize);

                    CopyMemory(
                        inSecBufferDesc.pBuffers,
                        ref inSecBuffer,
                        Marshal.SizeOf(inSecBuffer));

                    // m_secHandle is passed as both the current and the new context, so the
                    // context is updated in place. The target name is null and the request flags
                    // are 0.
                    retVal = InitializeSecurityContext(
                        ref ntlmData.m_credHandle,
                        ref ntlmData.m_secHandle,
                        IntPtr.Zero,
                        0,
                        0,
                        16,
                        ref inSecBufferDesc,
                        0,
                        ref ntlmData.m_secHandle,
                        ref outSecBufferDesc,
                        ref pfContextAttr,
                        ref ntlmData.m_useBefore);
                }
                else
                {
                    // First round: the null context and null input make SSPI start a new context
                    // and write its handle into m_secHandle.
                    retVal = InitializeSecurityContext2(
                        ref ntlmData.m_credHandle,
                        IntPtr.Zero,
                        IntPtr.Zero,
                        0,
                        0,
                        16,
                        IntPtr.Zero,
                        0,
                        ref ntlmData.m_secHandle,
                        ref outSecBufferDesc,
                        ref pfContextAttr,
                        ref ntlmData.m_useBefore);
                }

                // Non-negative covers both completion and "continue needed". On a negative status,
                // outBuffSize and m_haveContext stay unchanged and nothing is copied.
                if (retVal >= 0)
                {
                    ntlmData.m_haveContext = true;
                    // Reads the SecBuffer back from unmanaged memory, because SSPI updated
                    // cbBuffer there and not in the local outSecBuffer.
                    SecBuffer outBuffer = (SecBuffer)Marshal.PtrToStructure(
                        outSecBufferDesc.pBuffers,
                        typeof(SecBuffer));

                    outBuffSize = outBuffer.cbBuffer;
                    // Copies cbBuffer bytes into the caller's scratch buffer, which Authenticate
                    // sized to at least cbMaxToken.
                    CopyMemory(
                        outBuff,
                        outBuffer.pvBuffer,
                        outBuffer.cbBuffer);
                }
            }
            finally
            {
                // Frees every heap block allocated above, including on exceptions. Blocks not
                // reached remain zero and are skipped.
                if (outSecBuffer.pvBuffer != IntPtr.Zero)
                {
                    HeapFree(GetProcessHeap(), 0, outSecBuffer.pvBuffer);
                    outSecBuffer.pvBuffer = IntPtr.Zero;
                }

                if (outSecBufferDesc.pBuffers != IntPtr.Zero)
                {
                    HeapFree(GetProcessHeap(), 0, outSecBufferDesc.pBuffers);
                    outSecBufferDesc.pBuffers = IntPtr.Zero;
                }

                if (inSecBuffer.pvBuffer != IntPtr.Zero)
                {
                    HeapFree(GetProcessHeap(), 0, inSecBuffer.pvBuffer);
                    inSecBuffer.pvBuffer = IntPtr.Zero;
                }

                if (inSecBufferDesc.pBuffers != IntPtr.Zero)
                {
                    HeapFree(GetProcessHeap(), 0, inSecBufferDesc.pBuffers);
                    inSecBufferDesc.pBuffers = IntPtr.Zero;
                }
            }
            return retVal;
        }
    }
}
