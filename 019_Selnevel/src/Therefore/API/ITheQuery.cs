/*
 * Declares a COM interface for a query. Callers describe it through Category, Conditions,
 * SelectFields, MaxRows and RowBlockSize, and ExecuteAsync, given a TheServer, returns a
 * TheQueryResult. LoadGlobalQuery fills the query from a stored query number on a server.
 * ReleaseQuery takes a server and a query ID, which a caller can read from QueryID.
 * GetValidOperators returns a read-only string list for an integer language argument.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Therefore.API
{
  /// <summary>
  /// DefaultMember("ToString") together with DispId 0 on ToString makes the BSTR text the object's
  /// default value for late-bound callers.
  /// </summary>
  [ComImport]
  [Guid("403BE49A-1582-4751-A8E5-7C7FF4545617")]
  [DefaultMember("ToString")]
  [TypeIdentifier]
  public interface ITheQuery
  {
    [return: MarshalAs(UnmanagedType.BStr)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0)]
    string ToString();

    /// <summary>
    /// Category, Conditions and SelectFields marshal as COM interface pointers both ways, and each
    /// accessor repeats its property's dispatch ID.
    /// </summary>
    [DispId(1)]
    TheCategory Category { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1)] get; [param: In] [param: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1)] set; }

    [DispId(2)]
    TheConditionList Conditions { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(2)] get; [param: In] [param: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(2)] set; }

    [DispId(4)]
    TheFieldList SelectFields { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(4)] get; [param: In] [param: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(4)] set; }

    [DispId(6)]
    int MaxRows { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(6)] get; [param: In] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(6)] set; }

    [DispId(7)]
    int RowBlockSize { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(7)] get; [param: In] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(7)] set; }

    [return: MarshalAs(UnmanagedType.Interface)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(16)]
    TheQueryResult ExecuteAsync([In] [MarshalAs(UnmanagedType.Interface)] TheServer pServer);

    [DispId(20)]
    int QueryID { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(20)] get; }

    /// <summary>
    /// The query ID is passed as an argument, not read from the object, so the server and ID given
    /// here decide which query is released.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(22)]
    void ReleaseQuery([In] [MarshalAs(UnmanagedType.Interface)] TheServer pServer, [In] int nQueryID);

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(24)]
    void LoadGlobalQuery([In] int nQueryNo, [In] [MarshalAs(UnmanagedType.Interface)] TheServer pServer);

    /// <summary>
    /// The result comes back as an ITheReadOnlyStringList interface pointer, not as a managed
    /// array.
    /// </summary>
    [return: MarshalAs(UnmanagedType.Interface)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(28)]
    ITheReadOnlyStringList GetValidOperators([In] int nlcid);
  }
}
