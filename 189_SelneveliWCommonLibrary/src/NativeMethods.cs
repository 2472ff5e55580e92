using System;
using System.Runtime.InteropServices;
using System.Text;

using Selnevel.iW.Common.Library.Debug;

namespace Selnevel.iW.Common.Library
{
    /// <summary>
    /// 共通ライブラリ(cniwlib2.dll)およびWin32 APIの呼出し部
    /// </summary>
    /// <remarks>
    /// cniwlib2.dllの文字列はUTF-16で受け渡しします。バッファのサイズはバイト数で渡し、
    /// 戻り値はNativeResultです。
    /// </remarks>
    internal static class NativeMethods
    {
        #region 定数

        /// <summary>
        /// 共通ライブラリのDLL名
        /// </summary>
        private const string IWLIB_DLL = "cniwlib2.dll";

        /// <summary>
        /// cniwlib2.dllの関数の戻り値
        /// </summary>
        internal enum NativeResult : uint
        {
            /// <summary>成功</summary>
            SUCCESS = 0,
        }

        /// <summary>
        /// Win32のシステムエラーコード
        /// </summary>
        internal enum SystemErrorCode
        {
            /// <summary>パスが見つからない</summary>
            PATH_NOT_FOUND = 3,
            /// <summary>アクセス拒否</summary>
            ACCESS_DENIED = 5,
            /// <summary>共有違反</summary>
            SHARING_VIOLATION = 32,
            /// <summary>ロック違反</summary>
            LOCK_VIOLATION = 33,
            /// <summary>ディスクフル</summary>
            HANDLE_DISK_FULL = 39,
            /// <summary>ディスクの空き容量不足</summary>
            DISK_FULL = 112,
        }

        /// <summary>
        /// ミニダンプに渡す例外情報
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal struct MiniDumpExceptionInformation
        {
            /// <summary>例外を起こしたスレッドのID</summary>
            public uint ThreadId;
            /// <summary>EXCEPTION_POINTERSへのポインタ</summary>
            public IntPtr ExceptionPointers;
            /// <summary>ポインタがダンプ対象プロセスのメモリを指す場合はtrue</summary>
            [MarshalAs(UnmanagedType.Bool)]
            public bool ClientPointers;
        }

        #endregion

        #region cniwlib2.dll 製品情報

        /// <summary>
        /// 製品情報をキー毎に取得する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint IwLib_GetProductInfo(uint key, StringBuilder buffer, ref uint size);

        /// <summary>
        /// エディション文字列を取得する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint IwLib_GetEdition(StringBuilder buffer, ref uint size);

        /// <summary>
        /// 対応プラグインバージョン(セミコロン区切り)を取得する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint IwLib_GetSupportedPluginVersions(StringBuilder buffer, ref uint size);

        /// <summary>
        /// 使用可能な画像の拡張子(カンマ区切り)を取得する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint IwLib_GetCodecExtentions(StringBuilder buffer, ref uint size);

        #endregion

        #region cniwlib2.dll フォルダ

        /// <summary>
        /// インストールフォルダを取得する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint IwLib_GetInstallPath(StringBuilder buffer, ref uint size);

        /// <summary>
        /// ローカル一時フォルダを取得する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint IwLib_GetTempPath(uint bufferSize, StringBuilder buffer, ref uint size);

        /// <summary>
        /// 共有一時フォルダを取得する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint IwLib_GetCommonTempPath(uint bufferSize, StringBuilder buffer, ref uint size);

        /// <summary>
        /// ローカルアプリケーションデータのルートフォルダを取得する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint IwLib_GetLocalAppDataPath(StringBuilder buffer, ref uint size);

        /// <summary>
        /// 共有アプリケーションデータのルートフォルダを取得する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint IwLib_GetCommonAppDataPath(StringBuilder buffer, ref uint size);

        /// <summary>
        /// 共有プラグインフォルダを取得する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint IwLib_GetCommonAppDataPluginPath(StringBuilder buffer, ref uint size);

        /// <summary>
        /// ドキュメントフォルダを取得する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint IwLib_GetMyDocumentsPath(StringBuilder buffer, ref uint size);

        #endregion

        #region cniwlib2.dll 言語

        /// <summary>
        /// インストールされている言語のロケールコードとID(カンマ区切り)を取得する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint IwLib_GetLocaleList(StringBuilder locales, StringBuilder localeIds, ref uint localesSize, ref uint localeIdsSize, ref uint count);

        /// <summary>
        /// 言語パックのインストールフォルダを取得する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint IwLib_GetLangPackInstallPath(StringBuilder buffer, ref uint size);

        /// <summary>
        /// 選択言語(格納言語)のインストールフォルダを取得する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint IwLib_GetSelectedLanguageInstallPath(StringBuilder buffer, ref uint size, [MarshalAs(UnmanagedType.Bool)] bool isForce);

        /// <summary>
        /// 選択言語を設定する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint IwLib_SetSelectedLanguage(StringBuilder locale, StringBuilder localeId, StringBuilder installPath);

        /// <summary>
        /// 次回起動時に使う選択言語を設定する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint IwLib_SetTempSelectedLanguage(StringBuilder locale, StringBuilder localeId, StringBuilder installPath);

        /// <summary>
        /// 選択言語の登録を削除する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint IwLib_DeleteRegistrySelectedLanguage();

        #endregion

        #region cniwlib2.dll マニュアル

        /// <summary>
        /// 対応マニュアルバージョンを取得する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint IwLib_GetSupportedManualVersion(StringBuilder buffer, ref uint size);

        /// <summary>
        /// マニュアルバージョンを取得する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint IwLib_GetManualVersion(StringBuilder buffer, ref uint size);

        /// <summary>
        /// マニュアルの言語を取得する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint IwLib_GetManualLanguage(StringBuilder buffer, ref uint size);

        /// <summary>
        /// マニュアルのインストールフォルダを取得する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint IwLib_GetManualInstallPath(StringBuilder buffer, ref uint size);

        /// <summary>
        /// 指定言語のマニュアルのインストールフォルダを取得する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint IwLib_GetLanguageManualInstallPath(StringBuilder buffer, ref uint size, StringBuilder localeId);

        /// <summary>
        /// 指定言語のマニュアルバージョンを取得する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint IwLib_GetLanguageManualVersion(StringBuilder buffer, ref uint size, StringBuilder localeId);

        #endregion

        #region Win32

        /// <summary>
        /// 既定のプリンタ名を取得する
        /// </summary>
        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "GetDefaultPrinterW")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool GetDefaultPrinter(StringBuilder pszBuffer, ref int pcchBuffer);

        /// <summary>
        /// 既定のプリンタを設定する
        /// </summary>
        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "SetDefaultPrinterW")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool SetDefaultPrinter(string pszPrinter);

        /// <summary>
        /// 文字列をロケール(LCID)に従って変換する
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "LCMapStringW")]
        internal static extern int LCMapString(int locale, uint mapFlags, string srcStr, int srcLength, IntPtr destStr, int destLength);

        /// <summary>
        /// 文字列をロケール名に従って変換する
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern int LCMapStringEx(string localeName, uint mapFlags, string srcStr, int srcLength, IntPtr destStr, int destLength,
            IntPtr versionInformation, IntPtr reserved, IntPtr sortHandle);

        /// <summary>
        /// 呼出し元スレッドのIDを取得する
        /// </summary>
        [DllImport("kernel32.dll")]
        internal static extern uint GetCurrentThreadId();

        /// <summary>
        /// プロセスのエラーモードを設定する
        /// </summary>
        [DllImport("kernel32.dll")]
        internal static extern ErrorWindow.ErrorModes SetErrorMode(ErrorWindow.ErrorModes uMode);

        /// <summary>
        /// ミニダンプを書き出す(例外情報なし)
        /// </summary>
        [DllImport("dbghelp.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool MiniDumpWriteDump(IntPtr hProcess, uint processId, SafeHandle hFile, uint dumpType,
            IntPtr exceptionParam, IntPtr userStreamParam, IntPtr callbackParam);

        /// <summary>
        /// ミニダンプを書き出す(例外情報あり)
        /// </summary>
        [DllImport("dbghelp.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool MiniDumpWriteDump(IntPtr hProcess, uint processId, SafeHandle hFile, uint dumpType,
            ref MiniDumpExceptionInformation exceptionParam, IntPtr userStreamParam, IntPtr callbackParam);

        #endregion
    }

    /// <summary>
    /// cniwlib2.dllの戻り値の定数
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// 成功
        /// </summary>
        internal const uint FERR_OK = (uint)NativeMethods.NativeResult.SUCCESS;
    }
}
