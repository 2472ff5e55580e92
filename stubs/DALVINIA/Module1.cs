// Stand-in for the native iW CPDFL PDF engine (DALVINIA): the loader the wrappers call (Module1: LoadLibraryW,
// GetProcAddress, FreeLibrary, GetLastError over the engine module) and the engine's export-function table.
// The "module" is this assembly; GetProcAddress hands out function pointers to the exports in CNplExports.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using DALVINIA;

/// <summary>Native module handle (HINSTANCE).</summary>
[StructLayout(LayoutKind.Sequential)]
public struct HINSTANCE__
{
    private int unused;
}

/// <summary>
/// The engine's export-function table: one function pointer per export, zero while not loaded.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct IW_CPDFL_EXPORT_API
{
    public IntPtr dalviniaPDFLInit;
    public IntPtr dalviniaPDFLTerm;
    public IntPtr createDocument;
    public IntPtr deleteDocument;
    public IntPtr doubleToDALVINIAFixed;
    public IntPtr dalviniaFixedToDouble;
    public IntPtr floatToDALVINIAFixed;
    public IntPtr dalviniaFixedToFloat;
    public IntPtr dalviniaFixedRoundToInt16;
    public IntPtr dalviniaFixedRoundToInt32;
    public IntPtr dalviniaFixedTruncToInt16;
    public IntPtr dalviniaFixedTruncToInt32;
    public IntPtr dalviniaInt16ToFixed;
    public IntPtr dalviniaUInt16ToFixed;
    public IntPtr dalviniaInt32ToFixed;
    public IntPtr checkSupportImage;
}

/// <summary>Export "DalviniaPDFLInit": starts the engine library.</summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate ushort PFN_DALVINIA_PDFL_INIT(out uint o_detailedErrorCode);

/// <summary>Export "DalviniaPDFLTerm": ends the engine library.</summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate ushort PFN_DALVINIA_PDFL_TERM(out uint o_detailedErrorCode);

/// <summary>Export "CreateDocument": makes an engine document (ICNPLDocument*).</summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate ushort PFN_CREATE_DOCUMENT(out IntPtr o_document, out uint o_detailedErrorCode);

/// <summary>Export "DeleteDocument": frees an engine document and every object it handed out.</summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate ushort PFN_DELETE_DOCUMENT(IntPtr i_document, out uint o_detailedErrorCode);

/// <summary>Export "CheckSupportImage": whether a file is an image the engine can insert as a page.</summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate ushort PFN_CHECK_SUPPORT_IMAGE([MarshalAs(UnmanagedType.LPWStr)] string i_filePath, out int o_supported, out uint o_detailedErrorCode);

/// <summary>
/// The Win32 loader calls the wrappers make for the engine module.
/// </summary>
public static unsafe class Module1
{
    /// <summary>File name of the engine module.</summary>
    public const string ENGINE_MODULE_NAME = "iWCPDFL.dll";

    private const uint ERROR_SUCCESS = 0;
    private const uint ERROR_INVALID_HANDLE = 6;
    private const uint ERROR_MOD_NOT_FOUND = 126;
    private const uint ERROR_PROC_NOT_FOUND = 127;

    private static readonly object s_lock = new object();
    private static IntPtr s_module = IntPtr.Zero;
    private static int s_loadCount;
    private static Dictionary<string, Delegate> s_exports;
    private static Dictionary<string, IntPtr> s_exportPointers;

    [ThreadStatic]
    private static uint t_lastError;

    /// <summary>Loads the engine module; null and a failure set the last error.</summary>
    public static HINSTANCE__* LoadLibraryW(string i_fileName)
    {
        if (string.IsNullOrEmpty(i_fileName) ||
            !string.Equals(Path.GetFileName(i_fileName), ENGINE_MODULE_NAME, StringComparison.OrdinalIgnoreCase))
        {
            t_lastError = ERROR_MOD_NOT_FOUND;
            return null;
        }
        lock (s_lock)
        {
            if (s_module == IntPtr.Zero)
            {
                s_module = Marshal.AllocHGlobal(sizeof(HINSTANCE__));
                s_exports = new Dictionary<string, Delegate>(StringComparer.Ordinal)
                {
                    { "DalviniaPDFLInit", new PFN_DALVINIA_PDFL_INIT(CNplExports.DalviniaPDFLInit) },
                    { "DalviniaPDFLTerm", new PFN_DALVINIA_PDFL_TERM(CNplExports.DalviniaPDFLTerm) },
                    { "CreateDocument", new PFN_CREATE_DOCUMENT(CNplExports.CreateDocument) },
                    { "DeleteDocument", new PFN_DELETE_DOCUMENT(CNplExports.DeleteDocument) },
                    { "CheckSupportImage", new PFN_CHECK_SUPPORT_IMAGE(CNplExports.CheckSupportImage) },
                };
                s_exportPointers = new Dictionary<string, IntPtr>(StringComparer.Ordinal);
                foreach (KeyValuePair<string, Delegate> export in s_exports)
                {
                    s_exportPointers.Add(export.Key, Marshal.GetFunctionPointerForDelegate(export.Value));
                }
            }
            s_loadCount++;
            t_lastError = ERROR_SUCCESS;
            return (HINSTANCE__*)s_module;
        }
    }

    /// <summary>Address of an export of the loaded module; zero, with the last error set, when there is none.</summary>
    public static IntPtr GetProcAddress(HINSTANCE__* i_module, string i_procName)
    {
        lock (s_lock)
        {
            IntPtr pointer;
            if (i_module == null || (IntPtr)i_module != s_module)
            {
                t_lastError = ERROR_INVALID_HANDLE;
                return IntPtr.Zero;
            }
            if (i_procName == null || !s_exportPointers.TryGetValue(i_procName, out pointer))
            {
                t_lastError = ERROR_PROC_NOT_FOUND;
                return IntPtr.Zero;
            }
            return pointer;
        }
    }

    /// <summary>Releases one load of the module; 0 (false), with the last error set, for a handle not loaded.</summary>
    public static int FreeLibrary(HINSTANCE__* i_module)
    {
        lock (s_lock)
        {
            if (i_module == null || (IntPtr)i_module != s_module || s_loadCount == 0)
            {
                t_lastError = ERROR_INVALID_HANDLE;
                return 0;
            }
            s_loadCount--;
            if (s_loadCount == 0)
            {
                Marshal.FreeHGlobal(s_module);
                s_module = IntPtr.Zero;
                s_exports = null;
                s_exportPointers = null;
            }
            return 1;
        }
    }

    /// <summary>Releases one load of the module given as a handle value.</summary>
    public static int FreeLibrary(IntPtr i_module)
    {
        return FreeLibrary((HINSTANCE__*)i_module.ToPointer());
    }

    /// <summary>The calling thread's last loader error.</summary>
    public static uint GetLastError()
    {
        return t_lastError;
    }
}
