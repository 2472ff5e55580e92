using System;
using System.Linq;


namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    using Selnevel.iW.Common.Library;
    using Selnevel.iW.Wrapper.CPDFL.Managed;
    using Selnevel.iW.Wrapper.CPDFL.Common;

    /// <summary>
    /// Provides a method to start/stop using iW CPDFL and convert number expression methods between Fixed point format and floating point format.
    /// <para>No instance is created from this class.</para></summary>
    public sealed partial class CIwDALVINIAExportAPI
    {
        /// <summary>
        /// Function table of the engine module loaded by LoadCPDFLibrary; all entries zero while none is loaded.
        /// </summary>
        private static IW_CPDFL_EXPORT_API m_dalviniaFunction;

        /// <summary>
        /// A static constructor runs once, before the first use of any static member of this class.
        /// The function table therefore exists and is zeroed before any method reads it.
        /// </summary>
        static CIwDALVINIAExportAPI()
        {
            // The table is created before initDalviniaFunctions runs, because that method writes into
            // it.
            m_dalviniaFunction = new IW_CPDFL_EXPORT_API();
            initDalviniaFunctions();
        }

        #region Methods

        #region Management methods
        /// <summary>
        /// Loads iW CPDFL to memory.
        /// <para>No error check is performed.</para></summary>
        /// <returns><see cref="System.IntPtr">IntPtr</see> value<para>The handle of the module containing functions required to use iW CPDFL.</para></returns>
        /// <exception cref="System.OutOfMemoryException"><see cref="System.OutOfMemoryException">OutOfMemoryException</see></exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwTerminationException"> <see cref="CIwTerminationException"> CIwTerminationException</see>
        ///     <para>Could not recognize the cause of the error and terminated abnormally.</para>
        /// </exception>
        /// <exception cref="System.ArgumentException"><see cref="System.ArgumentException">ArgumentException</see></exception>        
        /// <exception cref="System.InvalidOperationException">
        /// <see cref="http://msdn.microsoft.com/en-us/library/system.invalidoperationexception.aspx">InvalidOperationException</see>
        ///     <para>Calling this function when the method FreeCPDFLibrary has not been called after calling the method LoadCPDFLibrary once is not allowed.</para>
        /// </exception>
        public static IntPtr LoadCPDFLibrary()
        {
            // This passes null to the one-argument overload, and that overload decides what null
            // selects.
            return LoadCPDFLibrary(null);
        }

        /// <summary>Unloads iW CPDFL from memory.</summary>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwTerminationException"> <see cref="CIwTerminationException"> CIwTerminationException</see>
        ///     <para>Could not recognize the cause of the error and terminated abnormally.</para>
        /// </exception>
        /// <exception cref="System.ArgumentException"><see cref="System.ArgumentException">ArgumentException</see></exception>
        public unsafe static void FreeCPDFLibrary(IntPtr i_DllHandle)
        {
            Exception exception = null;
            // A zero handle is rejected with ArgumentException before FreeLibrary is called.
            if (i_DllHandle == IntPtr.Zero)
            {
                throw new ArgumentException();
            }

            UInt32 win32ErrorCode;
            Int32 resultCode = 0;
            // We use P/Invoke for Win32 API.
            resultCode = (Int32)Module1.FreeLibrary((HINSTANCE__*)i_DllHandle.ToPointer());
            // Check return value
            if (resultCode == 0 /* False */)
            {
                // GetLastError is read straight after the failed call, before any other call can
                // overwrite the thread's last error code.
                unsafe {win32ErrorCode = (UInt32)Module1.GetLastError();}
                exception = null;
                // Only codes that the utility classes as out of memory become
                // OutOfMemoryException. Every other code is wrapped in CIwTerminationException
                // with the raw Win32 code kept.
                bool hasFoundKnownError = CIwWin32ApiUtility.IsOutOfMemoryError(win32ErrorCode);
                if (hasFoundKnownError == true)
                {
                    exception = new OutOfMemoryException();
                }
                else
                {
                    exception = new CIwTerminationException(win32ErrorCode);
                }
                throw exception;
            }
            // The table is cleared with the module, so LoadCPDFLibrary may load it again.
            initDalviniaFunctions();
        }

        /// <summary>
        /// Loads iW CPDFL to memory from the given module path (null: the engine module by its own name) and takes
        /// the addresses of its exports.
        /// </summary>
        /// <param name="i_libraryPath">Path of the engine module; null for the default.</param>
        /// <returns>The handle of the loaded module.</returns>
        /// <exception cref="System.OutOfMemoryException">Not enough memory to load the module.</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwTerminationException">The module or one of its exports could not be loaded.</exception>
        /// <exception cref="System.InvalidOperationException">The module is loaded already (FreeCPDFLibrary was not called).</exception>
        public unsafe static IntPtr LoadCPDFLibrary(string i_libraryPath)
        {
            if (m_dalviniaFunction.createDocument != IntPtr.Zero)
            {
                throw new InvalidOperationException();
            }
            HINSTANCE__* module = Module1.LoadLibraryW(i_libraryPath ?? Module1.ENGINE_MODULE_NAME);
            if (module == null)
            {
                throwWin32Error(Module1.GetLastError());
            }
            try
            {
                m_dalviniaFunction.dalviniaPDFLInit = getProcAddress(module, "DalviniaPDFLInit");
                m_dalviniaFunction.dalviniaPDFLTerm = getProcAddress(module, "DalviniaPDFLTerm");
                m_dalviniaFunction.createDocument = getProcAddress(module, "CreateDocument");
                m_dalviniaFunction.deleteDocument = getProcAddress(module, "DeleteDocument");
                m_dalviniaFunction.checkSupportImage = getProcAddress(module, "CheckSupportImage");
            }
            catch (Exception)
            {
                Module1.FreeLibrary(module);
                initDalviniaFunctions();
                throw;
            }
            return (IntPtr)module;
        }

        /// <summary>
        /// Creates a document: for IntPtr.Zero a new CIwDALVINIADocument that loads the engine itself; for the
        /// handle LoadCPDFLibrary returned, a document with an engine document made through that module.
        /// </summary>
        /// <param name="i_DllHandle">IntPtr.Zero, or the module handle from LoadCPDFLibrary.</param>
        /// <returns>The document.</returns>
        /// <exception cref="System.InvalidOperationException">A handle is given but no module is loaded.</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">The engine failed to make the document.</exception>
        public static CIwDALVINIADocument CreateDALVINIADocument(IntPtr i_DllHandle)
        {
            if (i_DllHandle == IntPtr.Zero)
            {
                return new CIwDALVINIADocument();
            }
            if (m_dalviniaFunction.createDocument == IntPtr.Zero)
            {
                throw new InvalidOperationException();
            }
            PFN_CREATE_DOCUMENT createDocument = (PFN_CREATE_DOCUMENT)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(
                m_dalviniaFunction.createDocument, typeof(PFN_CREATE_DOCUMENT));
            IntPtr document;
            uint detailedErrorCode;
            ushort errorCode = createDocument(out document, out detailedErrorCode);
            if (errorCode != 0)
            {
                throw new CIwAPIException((IwErrorCode)errorCode, detailedErrorCode);
            }
            return new CIwDALVINIADocument(document);
        }

        private static unsafe IntPtr getProcAddress(HINSTANCE__* i_module, string i_procName)
        {
            IntPtr function = Module1.GetProcAddress(i_module, i_procName);
            if (function == IntPtr.Zero)
            {
                throwWin32Error(Module1.GetLastError());
            }
            return function;
        }

        private static void throwWin32Error(UInt32 i_win32ErrorCode)
        {
            if (CIwWin32ApiUtility.IsOutOfMemoryError(i_win32ErrorCode))
            {
                throw new OutOfMemoryException();
            }
            throw new CIwTerminationException(i_win32ErrorCode);
        }

        /// <summary>
        /// Creates DALVINIA API internal object.
        /// <para>Creates a new DALVINIA API internal object if the parameter<paramref name="IwDLLHandle">IwDLLHandle</paramref> is a <see cref="System.IntPtr.IntPtr(System.Int32)">IntPtr.Zero</see>.</para>
        /// </summary>
        /// <returns>
        /// <para><see cref="CIwDALVINIADocument">CIwDALVINIADocument</see></para>
        /// <para>The object created by the processing in this method.</para>
        /// </returns>
        /// <exception cref="System.OutOfMemoryException"><see cref="System.OutOfMemoryException">OutOfMemoryException</see></exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">
        /// <see cref="CIwAPIException">CIwAPIException</see>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.Parameter">IwErrorCode.Parameter</see> and a logic error has been detected.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.AlreadyRegistered">IwErrorCode.AlreadyRegistered</see> and trying to use the processing which can not be used after once used.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.UnexpectedCaseHandling">IwErrorCode.UnexpectedCaseHandling</see> and processing has failed because an error occurred.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.Memory">IwErrorCode.Memory</see> and there is insufficient memory.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.LicenseFail">IwErrorCode.LicenseFail</see> and an error has occurred while processing license code.</see></para>
        /// </exception>
        /// <exception cref="System.ArgumentException"><see cref="System.ArgumentException">ArgumentException</see></exception>
        /// <exception cref="System.ArgumentNullException">
        /// <see cref="http://msdn.microsoft.com/en-us/library/system.argumentnullexception.aspx">ArgumentNullException</see>
        ///     <para>Specify a value other than <see cref="IntPtr.Zero(System.IntPtr.IntPtr(System.Int32))">IntPtr.Zero</see> to the parameter 'DalviniaDLLHandle'.</para>
        /// </exception>
        /// <exception cref="System.InvalidOperationException">
        /// <see cref="http://msdn.microsoft.com/en-us/library/system.invalidoperationexception.aspx">InvalidOperationException</see>
        ///     <para>Calling this function when the method FreeCPDFLibrary has not been called after calling the method LoadCPDFLibrary once is not allowed.</para>
        /// </exception>
        public static CIwDALVINIADocument CreateDALVINIADocument()
        {
            // This passes IntPtr.Zero as the handle; per the summary, that case creates a new
            // internal object.
            return CreateDALVINIADocument(IntPtr.Zero);
        }
        #endregion API
        #endregion Methods
        #region Constructor

        #region Common
        private static unsafe void initDalviniaFunctions()
        {
            // Every entry of the function table starts at zero. A new entry added to
            // IW_CPDFL_EXPORT_API should get its own line here so it also starts at zero.
            m_dalviniaFunction.dalviniaPDFLInit = (IntPtr)0;
            m_dalviniaFunction.dalviniaPDFLTerm = (IntPtr)0;
            m_dalviniaFunction.createDocument = (IntPtr)0;
            m_dalviniaFunction.deleteDocument = (IntPtr)0;
            m_dalviniaFunction.doubleToDALVINIAFixed = (IntPtr)0;
            m_dalviniaFunction.dalviniaFixedToDouble = (IntPtr)0;
            m_dalviniaFunction.floatToDALVINIAFixed = (IntPtr)0;
            m_dalviniaFunction.dalviniaFixedToFloat = (IntPtr)0;
            m_dalviniaFunction.dalviniaFixedRoundToInt16 = (IntPtr)0;
            m_dalviniaFunction.dalviniaFixedRoundToInt32 = (IntPtr)0;
            m_dalviniaFunction.dalviniaFixedTruncToInt16 = (IntPtr)0;
            m_dalviniaFunction.dalviniaFixedTruncToInt32 = (IntPtr)0;
            m_dalviniaFunction.dalviniaInt16ToFixed = (IntPtr)0;
            m_dalviniaFunction.dalviniaUInt16ToFixed = (IntPtr)0;
            m_dalviniaFunction.dalviniaInt32ToFixed = (IntPtr)0;
            m_dalviniaFunction.checkSupportImage = (IntPtr)0;
        }
        #endregion 
        #endregion 
    }
}
