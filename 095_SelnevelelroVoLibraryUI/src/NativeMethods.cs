using System;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.Library.UI
{
    /// <summary>
    /// このプロジェクトで使用するWin32 API / OLE32 APIの呼出し部
    /// </summary>
    internal static class NativeMethods
    {
        #region user32

        /// <summary>
        /// メッセージボックスを表示する。戻り値は押されたボタンのID(IDOK=1 ... IDNO=7)、失敗時は0。
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern int MessageBoxW(IntPtr hWnd, string lpText, string lpCaption, uint uType);

        /// <summary>
        /// ウィンドウのシステムメニューのハンドルを取得する
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern IntPtr GetSystemMenu(IntPtr hWnd, [MarshalAs(UnmanagedType.Bool)] bool bRevert);

        /// <summary>
        /// メニュー項目を有効・無効・灰色表示にする。戻り値は変更前の状態、項目が無い時は-1。
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern int EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);

        #endregion

        #region ole32

        /// <summary>
        /// HGLOBALをバックストアとするILockBytesを作成する
        /// </summary>
        [DllImport("ole32.dll", PreserveSig = false)]
        [return: MarshalAs(UnmanagedType.Interface)]
        internal static extern CDtDragDropUtility.ILockBytes CreateILockBytesOnHGlobal(IntPtr hGlobal, [MarshalAs(UnmanagedType.Bool)] bool fDeleteOnRelease);

        /// <summary>
        /// ILockBytes上に複合ファイル(IStorage)を作成する
        /// </summary>
        [DllImport("ole32.dll", PreserveSig = false)]
        [return: MarshalAs(UnmanagedType.Interface)]
        internal static extern CDtDragDropUtility.IStorage StgCreateDocfileOnILockBytes([MarshalAs(UnmanagedType.Interface)] CDtDragDropUtility.ILockBytes plkbyt, int grfMode, int reserved);

        #endregion
    }

    /// <summary>
    /// ストレージ・ストリームを作成・オープンする時のアクセスモード(STGM)
    /// </summary>
    [Flags]
    internal enum STGM
    {
        /// <summary>読み書き</summary>
        READWRITE = 0x00000002,
        /// <summary>排他共有</summary>
        SHARE_EXCLUSIVE = 0x00000010,
        /// <summary>既存のものを置き換えて作成</summary>
        CREATE = 0x00001000,
    }

    /// <summary>
    /// IStorage/IStream/ILockBytes.Stat に渡すフラグ(STATFLAG)
    /// </summary>
    internal enum STATFLAG
    {
        /// <summary>STATSTGの名前を返さない</summary>
        STATFLAG_NONAME = 1,
    }
}
