/*
 * Declares a COM interface for a collection of TheKeyword objects that can also be enumerated.
 * LoadByTypeNo fills it from a TheServer for one type number. Entries are then read by position
 * through the indexer and Count, or looked up by numeric ID or by string through the two
 * GetKeyword overloads.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Therefore.API
{
  /// <summary>
  /// ComImport with TypeIdentifier makes the runtime treat this as equivalent to any other
  /// interface with the same GUID, and every call goes through COM.
  /// </summary>
  [ComImport]
  [Guid("640A983A-43DE-49AD-8DE7-5B2D880A504A")]
  [TypeIdentifier]
  public interface ITheKeywordDictionary : System.Collections.IEnumerable
  {
    /// <summary>
    /// DispId 0 makes the indexer the default member, so its getter and setter share that one
    /// dispatch ID.
    /// </summary>
    [DispId(0)]
    TheKeyword this[[In] int nIndex]
    {
      [return: MarshalAs(UnmanagedType.Interface)]
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0)]
      get;
      [param: In]
      [param: MarshalAs(UnmanagedType.Interface)]
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0)]
      set;
    }

    [DispId(2)]
    int Count { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(2)] get; }

    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(12)]
    void LoadByTypeNo([In] int nTypeNo, [In] [MarshalAs(UnmanagedType.Interface)] TheServer pServer);

    [return: MarshalAs(UnmanagedType.Interface)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(17)]
    TheKeyword GetKeyword([In] int nID);

    /// <summary>
    /// The two GetKeyword overloads share a name but have separate dispatch IDs, 17 and 18, and
    /// this one passes the text as a BSTR.
    /// </summary>
    [return: MarshalAs(UnmanagedType.Interface)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(18)]
    TheKeyword GetKeyword([In] [MarshalAs(UnmanagedType.BStr)] string strKeyword);
  }
}
