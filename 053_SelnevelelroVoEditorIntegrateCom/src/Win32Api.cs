/*
 * Declares Win32 constants and user32 P/Invoke entry points for popup lookup and window long
 * values, alongside small enums for save destinations, length units, and numeric message and
 * notification codes for common file dialogs and the IME. The extern methods call straight into
 * user32.dll. SetLastError = true on each lets a caller read the Win32 error with
 * Marshal.GetLastWin32Error after a failure.
 */
using System;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI
{
    /// <summary>
    /// DLL呼出クラス
    /// </summary>
    internal static class CDtWin32Api
    {
        #region 定数
        #region ライブラリ：USER32.DLL
        /// <summary>
        /// These icon flags are the MessageBox style values and can be combined by bitwise OR with
        /// other MessageBox style flags.
        /// </summary>
        public const int MB_ICONEXCLAMATION = 0x00000030;
        public const int MB_ICONHAND = 0x00000010;
        public const int MB_ICONASTERISK = 0x00000040;
        /// <summary>
        /// IDOK and IDYES are the values MessageBox returns when those buttons are chosen.
        /// </summary>
        public const int IDOK = 1;
        public const int IDYES = 6;
        /// <summary>
        /// SC_CLOSE is the system-menu Close command. MF_ENABLED is 0, so enabling means passing
        /// neither MF_GRAYED nor MF_DISABLED, while MF_GRAYED | MF_DISABLED gives 3.
        /// </summary>
        public const uint SC_CLOSE = 0xF060;
        public const uint MF_ENABLED = 0x00000000U;
        public const uint MF_GRAYED = 0x00000001U;
        public const uint MF_DISABLED = 0x00000002U;
        #endregion ライブラリ：USER32.DLL

        #region ライブラリ：SHELL32.DLL
        /// <summary>
        /// These are SHGetFileInfo flags. SHGFI_LARGEICON is 0, so a large icon is the result
        /// whenever SHGFI_SMALLICON is not set.
        /// </summary>
        private const uint SHGFI_ICON = 0x000000100;     // get icon
        private const uint SHGFI_LARGEICON = 0x000000000;    // get large icon
        private const uint SHGFI_SMALLICON = 0x000000001;    // get small icon
        private const uint SHGFI_USEFILEATTRIBUTES = 0x000000010;   // use passed dwFileAttribute
        #endregion ライブラリ：SHELL32.DLL

        #region ライブラリ：USER32.DLL(GetWindowLongPtr)
        /// <summary>
        /// GWL_STYLE is the index that reads or writes the window style. The WS_ bits are removed
        /// with AND-NOT; for example, 0x70000 &amp; ~WS_MAXIMIZEBOX gives 0x60000. User32 exports
        /// GetWindowLongPtr and SetWindowLongPtr only on 64-bit Windows, so a 32-bit process needs
        /// the GetWindowLong32 and SetWindowLong32 declarations.
        /// </summary>
        public const int GWL_STYLE = -16;
        public const int WS_MAXIMIZEBOX = 0x10000;
        public const int WS_MINIMIZEBOX = 0x20000;
        public const int WS_SIZEBOX = 0x40000;
        #endregion ライブラリ：USER32.DLL
        #endregion 定数

        #region 公開メソッド
        #region USER32
        /// <summary>
        /// 現在、指定ウィンドウに所属する可視ウィンドウ、
        /// およびメッセージボックスなどのポップアップウィンドウを特定して
        /// そのウィンドウのハンドルを取得します。
        /// <para>
        /// 取得したウィンドウのハンドルをアクティブにして
        /// ウィンドウを最前面に表示します。
        /// </para>
        /// </summary>
        /// <param name="i_windowHandle">
        /// 処理対象のウィンドウハンドル
        /// </param>
        /// <returns>
        /// ウィンドウハンドル
        /// </returns>
        [DllImport("user32.dll", EntryPoint = "GetLastActivePopup", SetLastError = true)]
        internal static extern IntPtr GetLastActivePopup(IntPtr i_windowHandle);

        /// <summary>
        /// GetWindowLongのwin32APIのラッパーメソッド(IA32)
        /// </summary>
        /// <param name="i_window">ウィンドウハンドル</param>
        /// <param name="i_index">インデックス(負の値で指定)</param>
        /// <returns>32ビット値を戻します</returns>
        [DllImport("user32.dll", EntryPoint = "GetWindowLong", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern int GetWindowLong32(IntPtr i_window, int i_index);

        /// <summary>
        /// SetWindowLongのwin32APIのラッパーメソッド(IA32)
        /// </summary>
        /// <param name="i_window">ウィンドウハンドル</param>
        /// <param name="i_index">インデックス(負の値で指定)</param>
        /// <param name="i_value">ウィンドウハンドルの新しい32ビット値を指定</param>
        /// <returns>32ビット値を戻します</returns>
        [DllImport("user32.dll", EntryPoint = "SetWindowLong", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int SetWindowLong32(IntPtr i_window, int i_index, int i_value);

        /// <summary>
        /// GetWindowLongPtr(IA64)
        /// </summary>
        /// <param name="i_window">ウィンドウハンドル</param>
        /// <param name="i_index">インデックス(負の値で指定)</param>
        /// <returns>32ビット値を戻します</returns>
        [DllImport("user32.dll", EntryPoint = "GetWindowLongPtr", CharSet = CharSet.Auto, SetLastError = true)]

        internal static extern IntPtr GetWindowLong64(IntPtr i_window, int i_index);

        /// <summary>
        /// SetWindowLongPtr(IA64)
        /// </summary>
        /// <param name="i_window">ウィンドウハンドル</param>
        /// <param name="i_index">インデックス(負の値で指定)</param>
        /// <param name="i_value">ウィンドウハンドルの新しい32ビット値を指定</param>
        /// <returns>32ビット値を戻します</returns>
        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr SetWindowLong64(IntPtr i_window, int i_index, IntPtr i_value);
        #endregion USER32
        #endregion 公開メソッド
    }

    /// <summary>
    /// None is 0, so default(DtSaveDestination) and an unset field both mean that no destination is
    /// selected.
    /// </summary>
    public enum DtSaveDestination
    {
        /// <summary>
        /// 未選択
        /// </summary>
        None,
        /// <summary>
        /// Cabinet
        /// </summary>
        Cabinet,
        /// <summary>
        /// File System
        /// </summary>
        FileSystem,
        /// <summary>
        /// Therefore(テキスト・ビュー連携用)
        /// </summary>
        Therefore,
        /// <summary>
        /// 一時フォルダ
        /// </summary>
        TempFolder,
    }

    /// <summary>
    /// None is 0, so default(DtLengthUnit) means no unit.
    /// </summary>
    public enum DtLengthUnit
    {
        /// <summary>
        /// 単位無し
        /// </summary>
        None,
        /// <summary>
        /// Inch
        /// </summary>
        Inch,
        /// <summary>
        /// mm
        /// </summary>
        Mm,
    }

    /// <summary>
    /// Enum defining the view modes of the Windows Explorer folder.
    /// </summary>
    enum DefaultViewType
    {
        // Icon format.
        Icons = 0x7029,
        // List format.
        List = 0x702B,
        // Detail format.
        Details = 0x702C,
        // Thumbnail format.
        Thumbnails = 0x702D,
        // Tile format.
        Tiles = 0x702E,
    }

    /// <summary>
    /// コモンダイアログへのメッセージ
    /// </summary>
    enum DialogChangeProperties : uint
    {
        /// <summary>
        /// CDM_FIRST is WM_USER (0x0400) plus 100, which is 0x464. Each CDM_ code adds its offset
        /// to that, so CDM_GETFILEPATH is 0x465 and CDM_SETDEFEXT is 0x46A.
        /// </summary>
        CDM_FIRST = 0x0400 + 100,
        CDM_GETSPEC = CDM_FIRST + 0x0000,
        CDM_GETFILEPATH = CDM_FIRST + 0x0001,
        CDM_GETFOLDERPATH = CDM_FIRST + 0x0002,
        CDM_GETFOLDERIDLIST = CDM_FIRST + 0x0003,
        CDM_SETCONTROLTEXT = CDM_FIRST + 0x0004,
        CDM_HIDECONTROL = CDM_FIRST + 0x0005,
        CDM_SETDEFEXT = CDM_FIRST + 0x0006,
    }

    enum ImeNotify
    {
        /// <summary>
        /// The values run from 1 to 0x0E in order. There is no zero member, so default(ImeNotify)
        /// names none of them.
        /// </summary>
        IMN_CLOSESTATUSWINDOW = 0x0001,
        IMN_OPENSTATUSWINDOW = 0x0002,
        IMN_CHANGECANDIDATE = 0x0003,
        IMN_CLOSECANDIDATE = 0x0004,
        IMN_OPENCANDIDATE = 0x0005,
        IMN_SETCONVERSIONMODE = 0x0006,
        IMN_SETSENTENCEMODE = 0x0007,
        IMN_SETOPENSTATUS = 0x0008,
        IMN_SETCANDIDATEPOS = 0x0009,
        IMN_SETCOMPOSITIONFONT = 0x000A,
        IMN_SETCOMPOSITIONWINDOW = 0x000B,
        IMN_SETSTATUSWINDOWPOS = 0x000C,
        IMN_GUIDELINE = 0x000D,
        IMN_PRIVATE = 0x000E,
    };

    enum DialogChangeStatus : uint
    {
        /// <summary>
        /// Unchecked is required because a constant -1 cast to uint would not compile. The result
        /// is 0xFFFFFFFF - 600 = 0xFFFFFDA7. Members count down from there, so CDN_INITDONE equals
        /// CDN_FIRST and CDN_INCLUDEITEM is 0xFFFFFDA0.
        /// </summary>
        CDN_FIRST = (unchecked((uint)-1) - 601 + 1),
        CDN_INITDONE = CDN_FIRST - 0x0000,
        CDN_SELCHANGE = CDN_FIRST - 0x0001,
        CDN_FOLDERCHANGE = CDN_FIRST - 0x0002,
        CDN_SHAREVIOLATION = CDN_FIRST - 0x0003,
        CDN_HELP = CDN_FIRST - 0x0004,
        CDN_FILEOK = CDN_FIRST - 0x0005,
        CDN_TYPECHANGE = CDN_FIRST - 0x0006,
        CDN_INCLUDEITEM = CDN_FIRST - 0x0007,
    };
}
