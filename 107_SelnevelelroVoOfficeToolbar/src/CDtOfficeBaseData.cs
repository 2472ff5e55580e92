/*
 * Builds the registry contents for the Word, Excel and PowerPoint toolbar add-ins as lists of
 * CDtRegistryData entries, each made of a key path, an optional value name and a value.
 * getRegListCommon assembles the COM entries for one application from that application's set of
 * GUID and name constants: AppID, CLSID with InprocServer32 and ProgID subkeys, the type library
 * and the ProgID keys. GetInstallRegistryList joins the three per-application sets and then adds
 * the callback interface keys that all three share. GetEnabledRegistryList returns the add-in
 * entries for a single app data object. Every method branches on IntPtr.Size, so a 64-bit process
 * produces extra keys, including Wow6432Node copies.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Security.Permissions;
using Microsoft.Win32;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Exception;


namespace Selnevel.elroVo.OfficeToolbar
{
    /// <summary>
    /// Base of office data
    /// </summary>
    internal class CDtOfficeBaseData : CDtAbstractOfficeData
    {
        #region Constant
        /// <summary>AppID(Word)</summary>
        internal const string APPID_WORD = "{E5DA8DDF-D142-43F2-8F77-E9C5322CD483}";
        /// <summary>CLSID(Word:64bit)</summary>
        internal const string CLSID_WORD = "{917173D8-5450-456B-BE14-E37ABFC96C09}";
        /// <summary>CLSID(Word:32bit)</summary>
        internal const string CLSID_WORD_X64 = "{864356CA-9B08-4132-96D3-00CA1BA6DB15}";
        /// <summary>TYPLIB(Word)</summary>
        internal const string TYPLIB_WORD = "{9D06F98E-6615-4057-9AA2-A539CF2EE6C3}";
        /// <summary>AppID(Excel)</summary>
        internal const string APPID_EXCEL = "{CC18116C-03AA-4105-91D0-9CE778A421ED}";
       
        /// <summary>CLSID(Excel:64bit)</summary>
        internal const string CLSID_EXCEL = "{D6763147-9B17-43BC-96F1-23FAA119887A}";
        /// <summary>CLSID(Excel:32bit)</summary>
        internal const string CLSID_EXCEL_X64 = "{7B12740D-0514-4541-985E-15F501A47E84}";
        /// <summary>TYPLIB(Excel)</summary>
        internal const string TYPLIB_EXCEL = "{1AC0B676-F8FD-4521-809D-6AAB0B0FB54E}";
        /// <summary>AppID(Ppt)</summary>
        internal const string APPID_PPT = "{41D50E77-2E0F-4D50-AC63-144D95FD89E1}";
        /// <summary>CLSID(Ppt:64bit)</summary>
        internal const string CLSID_PPT = "{46EFCB14-AD94-4F18-BA98-034EA139720A}";
        /// <summary>CLSID(Ppt:32bit)</summary>
        internal const string CLSID_PPT_X64 = "{47657147-758B-4b93-BF00-9D8E3F21EC99}";
        /// <summary>TYPLIB(Powerpoint)</summary>
        internal const string TYPLIB_PPT = "{47DE48CB-2926-410C-ACBC-A752C17E679F}";
       /// <summary>INTERFACE</summary>
       internal const string INTERFACE = "{CE895442-9981-4315-AA85-4B9A5C7739D8}";
        /// <summary>PROXYSTUBCLSID</summary>
        internal const string PROXYSTUBCLSID = "{00020424-0000-0000-C000-000000000046}";

        /// <summary>Word DLL</summary>
       internal const string DLL_WORD = "elroVo.AddIn.WordToolBar.dll";
       /// <summary>Excel DLL</summary>
       internal const string DLL_EXCEL = "elroVo.AddIn.ExcelToolBar.dll";
       /// <summary>PowerPoint DLL</summary>
       internal const string DLL_PPT = "elroVo.AddIn.PowerPointToolBar.dll";

        /// <summary>CLSID(Word base)</summary>
        internal const string CLSID_WORD_BASE = "{863F91C5-D2BB-4E62-9278-7E624479389C}";
        /// <summary>CLSID(Excel base)</summary>
        internal const string CLSID_EXCEL_BASE = "{FC1EE108-5D2E-4415-A8DD-DE3C6BBB1A4D}";
        /// <summary>CLSID(PowerPoint base)</summary>
        internal const string CLSID_PPT_BASE = "{7D8D9040-E85C-48B2-9BAC-705AF6A8E485}";
        /// <summary>INSTALL DIRECTORY</summary>
        internal const string INSTALLDIR = "[INSTALLDIR]";
        /// <summary>INSTALL DIRECTORY X86</summary>
        internal const string INSTALLDIRX86 = "[INSTALLDIR]x86\\";

        /// <summary>Word TOOLBAR</summary>
        internal const string TOOLBAR_WORD = "WordToolbar";
        /// <summary>Excel TOOLBAR</summary>
        internal const string TOOLBAR_EXCEL = "ExcelToolbar";
        /// <summary>PowerPoint TOOLBAR</summary>
        internal const string TOOLBAR_PPT = "PowerPointToolbar";

        /// <summary>IntPtrSize (4 byte)</summary>
        internal const int INTPTRSIZE_32 = 4;
        /// <summary>IntPtrSize (8 byte)</summary>
        internal const int INTPTRSIZE_64 = 8;
        #endregion

        /// <summary>
        /// Get require registory infomation of common processing.
        /// </summary>
        /// <param name="i_officeKind">office kind</param>
        /// <returns>IList&lt;CDtRegistryData&gt;</returns>
        private static IList<CDtRegistryData> getRegListCommon(DtOfficeKind i_officeKind)
        {
            // Each string starts empty. A kind outside the three cases below leaves them all
            // empty, and the method still emits every entry, with blank GUID and name segments in
            // the paths and values.
            string dll = string.Empty;
            string toolbar = string.Empty;
            string clsid = string.Empty;
            string clsid_x64 = string.Empty;
            string clsid_base = string.Empty;
            string appid = string.Empty;
            string typlib = string.Empty;
            string registryPath = null;
            // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one. Every branch below
            // compares it with INTPTRSIZE_64, so any size other than 8 takes the shorter 32-bit
            // layout.
            int intPtrSize = IntPtr.Size;
            IList<CDtRegistryData> list = new List<CDtRegistryData>();

            // Picks one consistent set of constants for the application, so every path and value
            // below refers to the same DLL, CLSIDs, AppID and type library.
            switch (i_officeKind)
            {
                case DtOfficeKind.word:
                    dll = DLL_WORD;
                    toolbar = TOOLBAR_WORD;
                    clsid = CLSID_WORD;
                    clsid_x64 = CLSID_WORD_X64;
                    clsid_base = CLSID_WORD_BASE;
                    appid = APPID_WORD;
                    typlib = TYPLIB_WORD;
                    break;
                case DtOfficeKind.excel:
                    dll = DLL_EXCEL;
                    toolbar = TOOLBAR_EXCEL;
                    clsid = CLSID_EXCEL;
                    clsid_x64 = CLSID_EXCEL_X64;
                    clsid_base = CLSID_EXCEL_BASE;
                    appid = APPID_EXCEL;
                    typlib = TYPLIB_EXCEL;
                    break;
                case DtOfficeKind.ppt:
                    dll = DLL_PPT;
                    toolbar = TOOLBAR_PPT;
                    clsid = CLSID_PPT;
                    clsid_x64 = CLSID_PPT_X64;
                    clsid_base = CLSID_PPT_BASE;
                    appid = APPID_PPT;
                    typlib = TYPLIB_PPT;
                    break;
            }

            // The AppID key is named after the DLL file and points at the AppID GUID; the second
            // key gives that GUID its name. For Word the first path is
            // Software\Classes\AppID\elroVo.AddIn.WordToolBar.dll with AppID = APPID_WORD.
            registryPath = "Software\\Classes\\AppID\\" + dll;
            list.Add(new CDtRegistryData(registryPath, "AppID", appid));
            registryPath = "Software\\Classes\\AppID\\" + appid;
            // The second AppID key is named by the GUID itself and carries the name elroVo.AddIn.
            // plus the toolbar string, for example elroVo.AddIn.WordToolbar. A null value name is
            // used throughout for key-level entries, while named values such as ThreadingModel
            // pass their name.
            list.Add(new CDtRegistryData(registryPath, null, "elroVo.AddIn." + toolbar));
            
            // A 64-bit process registers three class keys (clsid_base, clsid and clsid_x64), and a
            // 32-bit one registers only clsid_base and clsid. In this method clsid_base gets a
            // name and nothing else.
            if (intPtrSize == INTPTRSIZE_64)
            {
                registryPath = "Software\\Classes\\CLSID\\" + clsid_base;
                list.Add(new CDtRegistryData(registryPath, null, "Connect Class"));
                registryPath = "Software\\Classes\\CLSID\\" + clsid;
                list.Add(new CDtRegistryData(registryPath, null, "Connect Class"));
                registryPath = "Software\\Classes\\CLSID\\" + clsid_x64;
                list.Add(new CDtRegistryData(registryPath, null, "Connect Class"));
            }
            else
            {
                registryPath = "Software\\Classes\\CLSID\\" + clsid_base;
                list.Add(new CDtRegistryData(registryPath, null, "Connect Class"));
                registryPath = "Software\\Classes\\CLSID\\" + clsid;
                list.Add(new CDtRegistryData(registryPath, null, "Connect Class"));
            }

            // In a 64-bit process, clsid is served by the copy in the x86 subfolder and clsid_x64
            // by the copy directly in the install folder. In a 32-bit process, clsid points at the
            // install folder instead. For Excel on 64-bit: CLSID_EXCEL\InprocServer32 =
            // [INSTALLDIR]x86\elroVo.AddIn.ExcelToolBar.dll.
            if (intPtrSize == INTPTRSIZE_64)
            {
                registryPath = "Software\\Classes\\CLSID\\" + clsid + "\\InprocServer32";
                list.Add(new CDtRegistryData(registryPath, null, INSTALLDIRX86 + dll));
                list.Add(new CDtRegistryData(registryPath, "ThreadingModel", "Both"));
                registryPath = "Software\\Classes\\CLSID\\" + clsid_x64 + "\\InprocServer32";
                list.Add(new CDtRegistryData(registryPath, null, INSTALLDIR + dll));
                list.Add(new CDtRegistryData(registryPath, "ThreadingModel", "Both"));
            }
            else
            {
                registryPath = "Software\\Classes\\CLSID\\" + clsid + "\\InprocServer32";
                list.Add(new CDtRegistryData(registryPath, null, INSTALLDIR + dll));
                list.Add(new CDtRegistryData(registryPath, "ThreadingModel", "Both"));
            }

            // Each registered class gets the same four subkeys: a ProgID with the .Connect.1
            // suffix, an empty Programmable key, the TypeLib GUID, and the version-independent
            // ProgID without the suffix. Both classes therefore resolve to the same names and type
            // library.
            if (intPtrSize == INTPTRSIZE_64)
            {
                registryPath = "Software\\Classes\\CLSID\\" + clsid + "\\ProgID";
                list.Add(new CDtRegistryData(registryPath, null, 
                    "Selnevel.elroVo.AddIn." + toolbar + ".Connect.1"));
                registryPath = "Software\\Classes\\CLSID\\" + clsid + "\\Programmable";
                list.Add(new CDtRegistryData(registryPath, null, ""));
                registryPath = "Software\\Classes\\CLSID\\" + clsid + "\\TypeLib";
                list.Add(new CDtRegistryData(registryPath, null, typlib));
                registryPath = "Software\\Classes\\CLSID\\" + clsid 
                    + "\\VersionIndependentProgID";
                list.Add(new CDtRegistryData(registryPath, null, "Selnevel.elroVo.AddIn." 
                    + toolbar + ".Connect"));
                registryPath = "Software\\Classes\\CLSID\\" + clsid_x64 + "\\ProgID";
                list.Add(new CDtRegistryData(registryPath, null, 
                    "Selnevel.elroVo.AddIn." + toolbar + ".Connect.1"));
                registryPath = "Software\\Classes\\CLSID\\" + clsid_x64 + "\\Programmable";
                list.Add(new CDtRegistryData(registryPath, null, ""));
                registryPath = "Software\\Classes\\CLSID\\" + clsid_x64 + "\\TypeLib";
                list.Add(new CDtRegistryData(registryPath, null, typlib));
                registryPath = "Software\\Classes\\CLSID\\" + clsid_x64 + 
                    "\\VersionIndependentProgID";
                list.Add(new CDtRegistryData(registryPath, null, 
                    "Selnevel.elroVo.AddIn." + toolbar + ".Connect"));
            }
            else
            {
                registryPath = "Software\\Classes\\CLSID\\" + clsid + "\\ProgID";
                list.Add(new CDtRegistryData(registryPath, null, 
                    "Selnevel.elroVo.AddIn." + toolbar + ".Connect.1"));
                registryPath = "Software\\Classes\\CLSID\\" + clsid + "\\Programmable";
                list.Add(new CDtRegistryData(registryPath, null, ""));
                registryPath = "Software\\Classes\\CLSID\\" + clsid + "\\TypeLib";
                list.Add(new CDtRegistryData(registryPath, null, typlib));
                registryPath = "Software\\Classes\\CLSID\\" + clsid 
                    + "\\VersionIndependentProgID";
                list.Add(new CDtRegistryData(registryPath, null, 
                    "Selnevel.elroVo.AddIn." + toolbar + ".Connect"));
            }

            // The type library is registered as version 1.0, locale 0, with one path per platform
            // subkey. For example, Word on 64-bit writes TYPLIB_WORD\1.0\0\win32 =
            // [INSTALLDIR]x86\elroVo.AddIn.WordToolBar.dll and \win64 =
            // [INSTALLDIR]elroVo.AddIn.WordToolBar.dll. The "1.0" here must match the Version value
            // written under the interface's TypeLib key.
            registryPath = "Software\\Classes\\TypeLib\\" + typlib;
            // The TypeLib root gets an empty value. The 1.0 subkey carries the descriptive name,
            // for example "WordToolbar 1.0 Type Library".
            list.Add(new CDtRegistryData(registryPath, null, ""));
            registryPath = "Software\\Classes\\TypeLib\\" + typlib + "\\1.0";
            list.Add(new CDtRegistryData(registryPath, null, toolbar + " 1.0 Type Library"));
            if (intPtrSize == INTPTRSIZE_64)
            {
                registryPath = "Software\\Classes\\TypeLib\\" + typlib + "\\1.0\\0\\win32";
                list.Add(new CDtRegistryData(registryPath, null, INSTALLDIRX86 + dll));
                registryPath = "Software\\Classes\\TypeLib\\" + typlib + "\\1.0\\0\\win64";
                list.Add(new CDtRegistryData(registryPath, null, INSTALLDIR + dll));
            }
            else
            {
                registryPath = "Software\\Classes\\TypeLib\\" + typlib + "\\1.0\\0\\win32";
                list.Add(new CDtRegistryData(registryPath, null, INSTALLDIR + dll));
            }
            // FLAGS 0 and a HELPDIR holding the bare [INSTALLDIR] token complete the 1.0 entry.
            // That token is placed into values unexpanded, here and in every DLL path, and this
            // class does no substitution.
            registryPath = "Software\\Classes\\TypeLib\\" + typlib + "\\1.0\\FLAGS";
            list.Add(new CDtRegistryData(registryPath, null, "0"));
            registryPath = "Software\\Classes\\TypeLib\\" + typlib + "\\1.0\\HELPDIR";
            list.Add(new CDtRegistryData(registryPath, null, INSTALLDIR));

            // Both the version-independent ProgID (ending in .Connect, with CurVer naming
            // .Connect.1) and the versioned one map to clsid. clsid_x64 is never named here,
            // whatever the process size. GetEnabledRegistryList names the same .Connect\CLSID path
            // again, possibly with the other GUID.
            registryPath = "Software\\Classes\\Selnevel.elroVo.AddIn." + toolbar + ".Connect";
            list.Add(new CDtRegistryData(registryPath, null, "Connect Class"));
            registryPath = "Software\\Classes\\Selnevel.elroVo.AddIn." + toolbar + ".Connect\\CLSID";
            list.Add(new CDtRegistryData(registryPath, null, clsid));
            registryPath = "Software\\Classes\\Selnevel.elroVo.AddIn." + toolbar + ".Connect\\CurVer";
            list.Add(new CDtRegistryData(registryPath, null, 
                "Selnevel.elroVo.AddIn." + toolbar + ".Connect.1"));
            registryPath = "Software\\Classes\\Selnevel.elroVo.AddIn." + toolbar + ".Connect.1";
            list.Add(new CDtRegistryData(registryPath, null, "Connect Class"));
            registryPath = "Software\\Classes\\Selnevel.elroVo.AddIn." + toolbar + ".Connect.1\\CLSID";
            list.Add(new CDtRegistryData(registryPath, null, clsid));
            // A 64-bit process also mirrors the clsid_base and clsid class keys under Wow6432Node,
            // with the server at the x86 path. clsid_x64 gets no mirror. These eight entries
            // repeat the values written above for clsid.
            if (intPtrSize == INTPTRSIZE_64)
            {
                registryPath = "Software\\Classes\\Wow6432Node\\CLSID\\" + clsid_base;
                list.Add(new CDtRegistryData(registryPath, null, "Connect Class"));
                registryPath = "Software\\Classes\\Wow6432Node\\CLSID\\" + clsid;
                list.Add(new CDtRegistryData(registryPath, null, "Connect Class"));
                registryPath = "Software\\Classes\\Wow6432Node\\CLSID\\" + clsid 
                    + "\\InprocServer32";
                list.Add(new CDtRegistryData(registryPath, null, INSTALLDIRX86 + dll));
                list.Add(new CDtRegistryData(registryPath, "ThreadingModel", "Both"));
                registryPath = "Software\\Classes\\Wow6432Node\\CLSID\\" + clsid + "\\ProgID";
                list.Add(new CDtRegistryData(registryPath, null, 
                    "Selnevel.elroVo.AddIn." + toolbar + ".Connect.1"));
                registryPath = "Software\\Classes\\Wow6432Node\\CLSID\\" + clsid + "\\Programmable";
                list.Add(new CDtRegistryData(registryPath, null, ""));
                registryPath = "Software\\Classes\\Wow6432Node\\CLSID\\" + clsid + "\\TypeLib";
                list.Add(new CDtRegistryData(registryPath, null, typlib));
                registryPath = "Software\\Classes\\Wow6432Node\\CLSID\\" + clsid + 
                    "\\VersionIndependentProgID";
                list.Add(new CDtRegistryData(registryPath, null, 
                    "Selnevel.elroVo.AddIn." + toolbar + ".Connect"));
            }
            // Totals per application: 36 entries in a 64-bit process (2 AppID, 3 class names, 4
            // server, 8 ProgID subkeys, 6 type library, 5 ProgID, 8 Wow6432Node). A 32-bit process
            // gets 20 entries (2, 2, 2, 4, 5, 5).
            return list;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtOfficeBaseData(CDtAbstractAppData[] i_appDatas)
            : base(i_appDatas)
        {
        }

        /// <summary>
		/// The registration information of the collection was returned.
        /// </summary>
        /// <returns></returns>
        public override IList<CDtRegistryData> GetInstallRegistryList()
        {
            Write("GetInstallRegistryList(" + GetType().FullName + "):Start");
            string registryPath = null;

            int intPtrSize = IntPtr.Size;
            IList<CDtRegistryData> list = new List<CDtRegistryData>();
            
            // Entries are copied in application order: Word, Excel, then PowerPoint, each block
            // built by its own getRegListCommon call. No path is repeated across blocks, because
            // every path contains that application's own DLL, GUID or toolbar name.
            foreach (CDtRegistryData elememnt in getRegListCommon(DtOfficeKind.word))
            {
                list.Add(elememnt);
            }
            
            foreach (CDtRegistryData elememnt in getRegListCommon(DtOfficeKind.excel))
            {
                list.Add(elememnt);
            }
           
           foreach (CDtRegistryData elememnt in getRegListCommon(DtOfficeKind.ppt))
           {
               list.Add(elememnt);
           }
            
            // The callback interface keys are common to all three add-ins, so they are appended
            // once, after the three application blocks.
            registryPath = @"Software\Classes\Interface\" + INTERFACE;
            list.Add(new CDtRegistryData(registryPath, null, "IRibbonCallback"));
            // ProxyStubClsid is added only when IntPtr.Size is exactly 4, while ProxyStubClsid32
            // below is added in every case. Both name the same PROXYSTUBCLSID.
            if (intPtrSize == INTPTRSIZE_32)
            {
                registryPath = @"Software\Classes\Interface\" + INTERFACE 
                    + @"\ProxyStubClsid";
                list.Add(new CDtRegistryData(registryPath, null, PROXYSTUBCLSID));
            }
            registryPath = @"Software\Classes\Interface\" + INTERFACE 
                + @"\ProxyStubClsid32";
            list.Add(new CDtRegistryData(registryPath, null, PROXYSTUBCLSID));
            registryPath = @"Software\Classes\Interface\" + INTERFACE + @"\TypeLib";
            // Only the Version value is written under the interface's TypeLib key. No entry there
            // gives a default value naming a type library GUID.
            list.Add(new CDtRegistryData(registryPath, "Version", "1.0"));
            // A 64-bit process mirrors the interface under Wow6432Node with its name,
            // ProxyStubClsid32 and TypeLib version, but without ProxyStubClsid.
            if (intPtrSize == INTPTRSIZE_64)
            {
                registryPath = @"Software\Classes\Wow6432Node\Interface\" + INTERFACE;
                list.Add(new CDtRegistryData(registryPath, null, "IRibbonCallback"));
                registryPath = @"Software\Classes\Wow6432Node\Interface\" 
                    + INTERFACE + @"\ProxyStubClsid32";
                list.Add(new CDtRegistryData(registryPath, null, PROXYSTUBCLSID));
                registryPath = @"Software\Classes\Wow6432Node\Interface\" + INTERFACE 
                    + @"\TypeLib";
                list.Add(new CDtRegistryData(registryPath, 
                    "Version", "1.0"));
            }
            Write("GetInstallRegistryList(" + GetType().FullName + "):End");

            // Worked total: 3 × 36 + 6 = 114 entries in a 64-bit process, and 3 × 20 + 4 = 64 in a
            // 32-bit one.
            return list;
        }

        /// <summary>
        /// Get PIA of assembly version.
        /// CDtOfficeBaseData returns fixed value.
        /// </summary>
        /// <returns>PIA version</returns>
        public override string GetPiaAssmblyVersion()
        {
            // Always returns null, so callers get no PIA version from this class.
            return null;
        }
        
        /// <summary>
        /// Get "Registry Version" or "Internal Version" value of registory.
        /// CDtOfficeBaseData returns fixed value.
        /// </summary>
        /// <returns>Version value.</returns>
        public override string GetRegistryVersionValue()
        {
            // Always returns null, the same as GetPiaAssmblyVersion.
            return null;
        }

        /// <summary>
        /// Create enable add-in information for specify applicaton(document) kind.
        /// </summary>
        /// <param name="i_appData">Application(Document) data</param>
        /// <returns>Enable Registry Data.</returns>
        public override IList<CDtRegistryData> GetEnabledRegistryList(
            CDtAbstractAppData i_appData)
        {
            // Each branch below adds five entries: the .Connect ProgID name, its CLSID, and
            // Description, FriendlyName and LoadBehavior under that application's Office Addins
            // key.
            int intPtrSize = IntPtr.Size;
            IList<CDtRegistryData> list = new List<CDtRegistryData>();
            string registryPath = null;

            // GetType() is compared for exact equality, so a subclass of CDtAppWordData matches
            // none of the three branches. Because the three types differ, at most one branch runs.
            // A null i_appData throws NullReferenceException here.
            if (i_appData.GetType() == typeof(CDtAppWordData))
            {
                registryPath = "Software\\Classes\\Selnevel.elroVo.AddIn." 
                    + TOOLBAR_WORD + ".Connect";
                list.Add(new CDtRegistryData(registryPath, null, 
                    "Selnevel.elroVo.AddIn." + TOOLBAR_WORD));
                // This names the same .Connect\CLSID path that getRegListCommon sets to clsid. A
                // 32-bit process always uses CLSID_WORD. A 64-bit one uses CLSID_WORD (the class
                // whose server is the x86 copy) when s_wow64flg is true, and otherwise
                // CLSID_WORD_X64, which is served from the install folder.
                if (intPtrSize == INTPTRSIZE_64)
                {
                    if (CDtAbstractOfficeToolbar.s_wow64flg == true)
                    {
                        registryPath = "Software\\Classes\\Selnevel.elroVo.AddIn." 
                            + TOOLBAR_WORD + ".Connect\\CLSID";
                        list.Add(new CDtRegistryData(registryPath, null, CLSID_WORD));
                    }
                    else
                    {
                        registryPath = "Software\\Classes\\Selnevel.elroVo.AddIn." 
                            + TOOLBAR_WORD + ".Connect\\CLSID";
                        list.Add(new CDtRegistryData(registryPath, null, CLSID_WORD_X64));
                    }
                }
                else
                {
                    registryPath = "Software\\Classes\\Selnevel.elroVo.AddIn." 
                        + TOOLBAR_WORD + ".Connect\\CLSID";
                    list.Add(new CDtRegistryData(registryPath, null, CLSID_WORD));
                }
                // Description and FriendlyName both start with GetApplicationName(). For Word they
                // end in " Addin Toolbar for Word" and " Office Toolbar".
                registryPath = "Software\\Microsoft\\Office\\Word\\Addins\\Selnevel.elroVo.AddIn." 
                    + TOOLBAR_WORD + ".Connect";
                list.Add(new CDtRegistryData(registryPath, "Description",
                    CDtAbstractOfficeToolbar.GetApplicationName() + " Addin Toolbar for Word"));
                list.Add(new CDtRegistryData(registryPath, "FriendlyName", 
                        CDtAbstractOfficeToolbar.GetApplicationName() + " Office Toolbar"));
                // LoadBehavior is passed as the int literal 3, which Office reads as load at
                // startup.
                list.Add(new CDtRegistryData(registryPath, "LoadBehavior", 3));
            }
            // Excel follows the Word pattern, with CLSID_EXCEL or CLSID_EXCEL_X64 and the Excel
            // Addins key. The ifs are not chained with else, but the exact type check still lets
            // only one branch add entries.
            if (i_appData.GetType() == typeof(CDtAppExcelData))
            {
                registryPath = "Software\\Classes\\Selnevel.elroVo.AddIn." 
                    + TOOLBAR_EXCEL + ".Connect";
                list.Add(new CDtRegistryData(registryPath, null,
                    "Selnevel.elroVo.AddIn." + TOOLBAR_EXCEL));
                if (intPtrSize == INTPTRSIZE_64)
                {
                    if (CDtAbstractOfficeToolbar.s_wow64flg == true)
                    {
                        registryPath = "Software\\Classes\\Selnevel.elroVo.AddIn." 
                            + TOOLBAR_EXCEL + ".Connect\\CLSID";
                        list.Add(new CDtRegistryData(registryPath, null, CLSID_EXCEL));
                    }
                    else
                    {
                        registryPath = "Software\\Classes\\Selnevel.elroVo.AddIn." 
                            + TOOLBAR_EXCEL + ".Connect\\CLSID";
                        list.Add(new CDtRegistryData(registryPath, null, CLSID_EXCEL_X64));
                    }
                }
                else
                {
                    registryPath = "Software\\Classes\\Selnevel.elroVo.AddIn." 
                        + TOOLBAR_EXCEL + ".Connect\\CLSID";
                    list.Add(new CDtRegistryData(registryPath, null, CLSID_EXCEL));
                }
                registryPath = "Software\\Microsoft\\Office\\Excel\\Addins\\Selnevel.elroVo.AddIn." 
                    + TOOLBAR_EXCEL + ".Connect";
                list.Add(new CDtRegistryData(registryPath, "Description",
                    CDtAbstractOfficeToolbar.GetApplicationName() 
                    + " Addin Toolbar for Excel"));
                list.Add(new CDtRegistryData(registryPath, "FriendlyName",
                    CDtAbstractOfficeToolbar.GetApplicationName() + " Office Toolbar"));
                list.Add(new CDtRegistryData(registryPath, "LoadBehavior", 3));
            }
            // PowerPoint repeats the same selection, with CLSID_PPT or CLSID_PPT_X64 under the
            // PowerPoint Addins key.
            if (i_appData.GetType() == typeof(CDtAppPowerPointData))
            {
                registryPath = "Software\\Classes\\Selnevel.elroVo.AddIn." 
                    + TOOLBAR_PPT + ".Connect";
                list.Add(new CDtRegistryData(registryPath, null,
                    "Selnevel.elroVo.AddIn." + TOOLBAR_PPT));
                if (intPtrSize == INTPTRSIZE_64)
                {
                    if (CDtAbstractOfficeToolbar.s_wow64flg == true)
                    {
                        registryPath = "Software\\Classes\\Selnevel.elroVo.AddIn." 
                            + TOOLBAR_PPT + ".Connect\\CLSID";
                        list.Add(new CDtRegistryData(registryPath, null, CLSID_PPT));
                    }
                    else
                    {
                        registryPath = "Software\\Classes\\Selnevel.elroVo.AddIn." 
                            + TOOLBAR_PPT + ".Connect\\CLSID";
                        list.Add(new CDtRegistryData(registryPath, null, CLSID_PPT_X64));
                    }
                }
                else
                {
                    registryPath = "Software\\Classes\\Selnevel.elroVo.AddIn." 
                        + TOOLBAR_PPT + ".Connect\\CLSID";
                    list.Add(new CDtRegistryData(registryPath, null, CLSID_PPT));
                }
                registryPath = "Software\\Microsoft\\Office\\PowerPoint\\Addins\\Selnevel.elroVo.AddIn." 
                    + TOOLBAR_PPT + ".Connect";
                list.Add(new CDtRegistryData(registryPath, "Description",
                    CDtAbstractOfficeToolbar.GetApplicationName() 
                    + " Addin Toolbar for PowerPoint"));
                list.Add(new CDtRegistryData(registryPath, "FriendlyName", 
                        CDtAbstractOfficeToolbar.GetApplicationName() + " Office Toolbar"));
                list.Add(new CDtRegistryData(registryPath, "LoadBehavior", 3));
            }
            // Returns five entries for a Word, Excel or PowerPoint data object, and an empty list
            // for any other type.
            return list;
        }
    }
}
