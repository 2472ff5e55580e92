/*
 * Declares the COM interface for a server connection. Three Connect overloads take a client type
 * and credentials. The larger ones add node, alias and a UI flag, and the last also adds a
 * license-move flag and returns a BSTR. Connected and Disconnect cover the rest of the session.
 * Other members read license, version and the connected user, check permissions, list categories
 * or other objects with their folders, and delete, restore or erase documents and objects. Other
 * interfaces here take a TheServer argument, such as ITheQuery.ExecuteAsync and
 * ITheKeywordDictionary.LoadByTypeNo.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Therefore.API
{
  [ComImport]
  [Guid("E8C07785-65DB-4375-BFE9-8E54B39B9941")]
  [TypeIdentifier]
  public interface ITheServer
  {
    /// <summary>
    /// C# picks an overload by its parameter list, but COM dispatches by DispId (3, 4, 88), so
    /// changing an ID would call a different server method.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(3)]
    void Connect([In] TheClientType nType, [In] [MarshalAs(UnmanagedType.BStr)] string strUser, [In] [MarshalAs(UnmanagedType.BStr)] string strPwd);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(4)]
    void Connect([In] TheClientType nType, [In] [MarshalAs(UnmanagedType.BStr)] string strUser, [In] [MarshalAs(UnmanagedType.BStr)] string strPwd, [In] [MarshalAs(UnmanagedType.BStr)] string strNode, [In] [MarshalAs(UnmanagedType.BStr)] string strAlias, [In] bool bAllowUI);

    [DispId(10)]
    bool Connected { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(10)] get; }

    /// <summary>
    /// Disconnect's flag has no [In] attribute, but as a by-value bool it still only travels into
    /// the call.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(12)]
    void Disconnect(bool bSuppressException);

    /// <summary>
    /// The three BSTR out parameters are allocated by the callee, and the marshaller turns them
    /// into managed strings and frees the native copies.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(13)]
    void GetLicenseInfo([MarshalAs(UnmanagedType.BStr), Out] out string pstrProductName, [MarshalAs(UnmanagedType.BStr), Out] out string pstrLicensee, [MarshalAs(UnmanagedType.BStr), Out] out string pstrSite);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(20)]
    void DeleteDoc([In] int nDocNo);

    /// <summary>
    /// The version comes back as three separate out integers, major, minor and build.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(35)]
    void GetVersion([Out] out int pnMajor, [Out] out int pnMinor, [Out] out int pnBuild);

    [return: MarshalAs(UnmanagedType.Interface)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(73)]
    TheUser GetConnectedUser([In] bool bCreate);

    /// <summary>
    /// Permission is checked for one object, named by type, number and sub-object number, against a
    /// TheAccessMask interface, and the answer is a bool.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(75)]
    bool HasPermission([In] TheObjectType nObjType, [In] int nObjNo, [In] int nSubObjNo, [In] [MarshalAs(UnmanagedType.Interface)] TheAccessMask pAccessMask);

    /// <summary>
    /// GetCategories and GetObjects each return two lists through out interface pointers, and their
    /// nFlags argument takes GetNoFolders or GetAllFolders.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(77)]
    void GetCategories([In] [MarshalAs(UnmanagedType.Interface)] TheAccessMask pAccessMask, [In] TheGetObjectFlags nFlags, [Out] [MarshalAs(UnmanagedType.Interface)] out TheFolderItemList ppCategoryList, [Out] [MarshalAs(UnmanagedType.Interface)] out TheFolderList ppFolderList);

    /// <summary>
    /// Returns an int and also the chosen category name through a BSTR out parameter.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(79)]
    int ShowCategorySelectionDialog([In] [MarshalAs(UnmanagedType.Interface)] TheAccessMask pAccessMask, [In] int nInitialSelection, [Out] [MarshalAs(UnmanagedType.BStr)] out string pstrSelectedCategoryName);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(80)]
    void GetObjects([In] TheObjectType nType, [In] [MarshalAs(UnmanagedType.Interface)] TheAccessMask pAccessMask, [In] TheGetObjectFlags nFlags, [Out] [MarshalAs(UnmanagedType.Interface)] out TheFolderItemList ppWorkflowList, [Out] [MarshalAs(UnmanagedType.Interface)] out TheFolderList ppFolderList);

    /// <summary>
    /// The thumbnail for a document number comes back as one BSTR string.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(82)]
    string GetThumbnail([In] int nDocNo);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(83)]
    void RestoreDeletedObject([In] int nObjectID, [In] TheObjectType objectType, [In] bool restoreBelongsTo, [In] bool restoreRelated, [In] [MarshalAs(UnmanagedType.Interface)] TheIndexData ixdata);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(84)]
    void EraseObjects([In] [MarshalAs(UnmanagedType.Interface)] TheDeletedObjectList objects, [In] bool deleteFromMedia, [In] [MarshalAs(UnmanagedType.BStr)] string logFilePath);

    /// <summary>
    /// Differs from the DispId 4 overload by the extra bMoveLicense argument, and it returns a BSTR
    /// where the others return nothing.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(88)]
    string Connect([In] TheClientType nClientType, [In] [MarshalAs(UnmanagedType.BStr)] string strUser, [In] [MarshalAs(UnmanagedType.BStr)] string strPwd, [In] [MarshalAs(UnmanagedType.BStr)] string strNode, [In] [MarshalAs(UnmanagedType.BStr)] string strAlias, [In] bool bAllowUI, [In] bool bMoveLicense);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(96)]
    void SetLanguage([In] int nlcid);

    /// <summary>
    /// ClearLocalCache is scoped by a TheObjectType value, while ClearConnectionCache takes only a
    /// bLimited flag.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(97)]
    void ClearLocalCache([In] TheObjectType nType);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(101)]
    void ClearConnectionCache([In] bool bLimited);
  }
}
