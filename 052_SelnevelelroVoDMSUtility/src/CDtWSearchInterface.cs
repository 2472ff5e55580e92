/*
 * Declares managed views of Windows Search COM interfaces and thin wrapper classes around them.
 * CDtSearchManagerClass creates the search manager out of process with CoCreateInstance and wraps
 * the pointer as IDtComIfSearchManager. From there, GetCatalog, GetCrawlScopeManager,
 * EnumerateScopeRules and Next each wrap the next COM object in the chain. Interface methods are
 * runtime-implemented, so each call is forwarded to the underlying COM object. Scope rule flags
 * are exposed as integers 0 or 1 rather than bool.
 */
using System;
using Selnevel.elroVo.DMS;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.DMS.Utility
{
    /// <summary>
    /// Dual interface, so its methods can be reached through the vtable or through IDispatch.
    /// </summary>
    [ComVisible(true)]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FOleAutomation)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDtComIfSearchManager
    {
        /// <summary>
        /// The catalog comes back as an untyped object; CDtSearchManagerClass.GetCatalog casts and
        /// wraps it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void GetCatalog([MarshalAs(UnmanagedType.BStr), In] string catalogName, [MarshalAs(UnmanagedType.Interface), Out] out object catalog);
        /// <summary>
        /// Returns the major and minor parts separately; the wrapper keeps only the major one.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void GetIndexerVersion([Out] out uint majorVersion, [Out] out uint minorVersion);

    }

    [ComVisible(true)]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FOleAutomation)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDtComIfSearchCatalogManager
    {

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void GetCrawlScopeManager([MarshalAs(UnmanagedType.Interface), Out] out object crawlScopeManager);
    }

    [ComVisible(true)]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FOleAutomation)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDtComIfSearchCrawlScopeManager
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void EnumerateScopeRules([MarshalAs(UnmanagedType.Interface), Out] out object enumSearchScopeRules);

        /// <summary>
        /// The flag is marshalled as a VARIANT_BOOL and surfaces as a bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void IncludedInCrawlScope([MarshalAs(UnmanagedType.BStr), In] string pszURL, [MarshalAs(UnmanagedType.VariantBool)] out bool fIncluded);
    }

    /// <summary>
    /// CDtSearchManagerClass
    /// </summary>
    public class CDtSearchManagerClass
    {
        private const uint CLSCTX_INPROC_SERVER = 1u;
        private const uint CLSCTX_INPROC_HANDLER = 2u;
        /// <summary>
        /// The manager is requested only from a local server, meaning a separate process.
        /// </summary>
        private const uint CLSCTX_LOCAL_SERVER = 4u;
        private const uint CLSCTX_INPROC = 3u;

        /// <summary>
        /// Set once by the constructor and used by every method of this class.
        /// </summary>
        private IDtComIfSearchManager searchManager;

        public CDtSearchManagerClass()
        {
            // Class and interface identifiers passed to CoCreateInstance.
            Guid classId = new Guid("7d096c5f-ac08-4f1f-beb7-5c22c517ce39");
            Guid interfaceId = new Guid("AB310581-AC80-11D1-8DF3-00C04FB6EF69");
            IntPtr outer = IntPtr.Zero;
            uint context = CLSCTX_LOCAL_SERVER;
            IntPtr unknown;

            NativeMethods.CoCreateInstance(classId, outer, context, interfaceId, out unknown);

            // The managed interface type is looked up by name in this class's own namespace.
            // Renaming or moving IDtComIfSearchManager would make this lookup find no type.
            Type interfaceType = Type.GetType(GetType().Namespace + ".IDtComIfSearchManager");
            // Wraps the raw pointer in a runtime-callable wrapper that exposes that interface.
            object instance = Marshal.GetTypedObjectForIUnknown(unknown, interfaceType);
            searchManager = (IDtComIfSearchManager)instance;
        }

        public CDtSearchCatalogManager GetCatalog(string catalogName)
        {
            object catalog = null;
            searchManager.GetCatalog(catalogName, out catalog);
            // The cast makes the runtime query the COM object for the catalog interface. An object
            // without that interface raises InvalidCastException.
            return new CDtSearchCatalogManager((IDtComIfSearchCatalogManager)catalog);
        }

        public uint GetIndexerVersion()
        {
            uint majorVersion = 0;
            uint minorVersion = 0;
            searchManager.GetIndexerVersion(out majorVersion, out minorVersion);
            // The minor version is discarded, so an indexer reporting 4.1 yields 4.
            return majorVersion;
        }
    }

    /// <summary>
    /// CDtSearchCatalogManager
    /// </summary>
    public class CDtSearchCatalogManager
    {
        private IDtComIfSearchCatalogManager searchCatalogManager;

        public CDtSearchCatalogManager(IDtComIfSearchCatalogManager catalogManager)
        {
            searchCatalogManager = catalogManager;
        }

        public CDtSearchCrawlScopeManager GetCrawlScopeManager()
        {
            object crawlScopeManager = null;
            searchCatalogManager.GetCrawlScopeManager(out crawlScopeManager);
            // Same pattern as GetCatalog: the untyped out object is cast to the crawl scope
            // interface and wrapped.
            return new CDtSearchCrawlScopeManager((IDtComIfSearchCrawlScopeManager)crawlScopeManager);
        }
    }

    /// <summary>
    /// CDtSearchCrawlScopeManager
    /// </summary>
    public class CDtSearchCrawlScopeManager
    {
        private IDtComIfSearchCrawlScopeManager searchCrawlScopeManager;

        public CDtSearchCrawlScopeManager(IDtComIfSearchCrawlScopeManager crawlScopeManager)
        {
            searchCrawlScopeManager = crawlScopeManager;
        }

        public CDtEnumSearchScopeRules EnumerateScopeRules()
        {
            object enumScopeRules = null;
            searchCrawlScopeManager.EnumerateScopeRules(out enumScopeRules);
            return new CDtEnumSearchScopeRules((IDtComIfEnumSearchScopeRules)enumScopeRules);
        }

        /// <summary>
        /// The initial false only satisfies definite assignment; the COM call's flag is returned.
        /// </summary>
        public bool IncludedInCrawlScope(string pszURL)
        {
            bool included = false;
            searchCrawlScopeManager.IncludedInCrawlScope(pszURL, out included);
            return included;
        }
    }

    /// <summary>
    /// A C# struct defaults to sequential layout, so the private fields keep their declaration
    /// order. Each field is exposed through a matching property.
    /// </summary>
    public struct _PROPVARIANT
    {
        _MIDL m_midl;
        ushort m_vt;
        byte m_wReserved1;
        byte m_wReserved2;
        uint m_wReserved3;

        public _MIDL midl
        {
            set { m_midl = value; }
            get { return m_midl; }
        }

        public ushort vt
        {
            set { m_vt = value; }
            get { return m_vt; }
        }


        public byte wReserved1
        {
            set { m_wReserved1 = value; }
            get { return m_wReserved1; }
        }

        public byte wReserved2
        {
            set { m_wReserved2 = value; }
            get { return m_wReserved2; }
        }

        public uint wReserved3
        {
            set { m_wReserved3 = value; }
            get { return m_wReserved3; }
        }

        public override bool Equals(object obj)
        {
            if (!(obj is _PROPVARIANT))
            {
                return false;
            }

            // ValueType.Equals compares the two values field by field.
            return base.Equals(obj);
        }

        public static bool operator ==(_PROPVARIANT obj1, _PROPVARIANT obj2)
        {
            // Both operators go through Equals, so two values are equal only when every field
            // matches.
            return obj1.Equals(obj2);
        }

        public static bool operator !=(_PROPVARIANT obj1, _PROPVARIANT obj2)
        {
            return !(obj1.Equals(obj2));
        }

        public override int GetHashCode()
        {
            // Uses ValueType.GetHashCode, keeping hashing consistent with the field-wise Equals.
            return base.GetHashCode();
        }

    }


    [ComVisible(true)]
    [TypeLibType(TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FNonExtensible)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDtComIfEnumSearchScopeRules
    {

        /// <summary>
        /// On an IUnknown-based interface, calls are dispatched by vtable slot order, so the
        /// position of this method matters, not its name. Only one object comes back through ppelt,
        /// whatever celt is.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void NextTo(
            [In] uint celt,
            [MarshalAs(UnmanagedType.IUnknown), Out] out object ppelt,
            ref uint pceltFetched);

    }

    /// <summary>
    /// CDtEnumSearchScopeRules
    /// </summary>
    public class CDtEnumSearchScopeRules
    {
        private IDtComIfEnumSearchScopeRules enumSearchScopeRules;

        public CDtEnumSearchScopeRules(IDtComIfEnumSearchScopeRules enumScopeRules)
        {
            enumSearchScopeRules = enumScopeRules;
        }

        /// <summary>
        /// celt is forwarded as given, but at most one rule is wrapped. A null result from the
        /// enumerator gives a null pprgelt rather than an empty wrapper.
        /// </summary>
        public void Next([In] uint celt, out CDtSearchScopeRule pprgelt, ref uint pceltFetched)
        {
            object ppeltTmp = null;

            enumSearchScopeRules.NextTo(celt, out ppeltTmp, ref pceltFetched);

            if (ppeltTmp == null)
            {
                pprgelt = null;
                return;
            }

            // The cast queries the returned object for the scope rule interface.
            pprgelt = new CDtSearchScopeRule((IDtComIfSearchScopeRule)ppeltTmp);
        }
    }

    [ComVisible(true)]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FHidden)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDtComIfSearchScopeRule
    {
        /// <summary>
        /// The DispIds serve the dispatch side of the dual interface; on the vtable side, only the
        /// declaration order matters.
        /// </summary>
        [DispId(11), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void get_IsDefault([Out] out bool isDefault);

        [DispId(10), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void get_PatternOrURL([MarshalAs(UnmanagedType.BStr), Out] out string patternOrURL);

        [DispId(0), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void get_IsIncluded([Out] out bool isIncluded);
    }

    /// <summary>
    /// CDtSearchScopeRule
    /// </summary>
    public class CDtSearchScopeRule
    {
        /// <summary>
        /// Left null by the parameterless constructor, and reading any property then throws
        /// NullReferenceException.
        /// </summary>
        private IDtComIfSearchScopeRule searchScopeRule;


        public CDtSearchScopeRule()
        {
        }

        public CDtSearchScopeRule(IDtComIfSearchScopeRule scopeRule)
        {
            searchScopeRule = scopeRule;
        }

        /// <summary>
        /// Converts the COM flag to 1 for true and 0 for false; IsIncluded does the same.
        /// </summary>
        public int IsDefault
        {
            get
            {
                bool searchScopeRuleTmp;
                searchScopeRule.get_IsDefault(out searchScopeRuleTmp);

                if (!searchScopeRuleTmp)
                {
                    return 0;
                }

                return 1;
            }
        }

        public string PatternOrURL
        {
            get
            {
                string patternOrURL;
                searchScopeRule.get_PatternOrURL(out patternOrURL);
                return patternOrURL;
            }
        }

        public int IsIncluded
        {
            get
            {
                bool searchScopeRuleTmp;
                searchScopeRule.get_IsIncluded(out searchScopeRuleTmp);

                if (!searchScopeRuleTmp)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }

        }
    }
}
