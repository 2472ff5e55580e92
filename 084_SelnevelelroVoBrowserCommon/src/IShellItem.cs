using System;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// シェルアイテム (Windows の IShellItem)。CDtPrinterUtility がドロップされたデバイスの表示名を取得するのに使う。
    /// COM の呼び出し順を保つため、GetDisplayName より前のメソッドも宣言する。
    /// </summary>
    [ComImport]
    [Guid("43826d1e-e718-42ee-bc55-a1e261c37bfe")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IShellItem
    {
        /// <summary>
        /// ハンドラをバインドする (IShellItem::BindToHandler)。
        /// </summary>
        [PreserveSig]
        int BindToHandler(IntPtr pbc, [MarshalAs(UnmanagedType.LPStruct)] Guid bhid, [MarshalAs(UnmanagedType.LPStruct)] Guid riid, out IntPtr ppv);

        /// <summary>
        /// 親のシェルアイテムを取得する (IShellItem::GetParent)。
        /// </summary>
        [PreserveSig]
        int GetParent(out IShellItem ppsi);

        /// <summary>
        /// 表示名を取得する (IShellItem::GetDisplayName)。ppszNameはCoTaskMemで確保される。
        /// </summary>
        [PreserveSig]
        int GetDisplayName(uint sigdnName, out IntPtr ppszName);
    }
}
