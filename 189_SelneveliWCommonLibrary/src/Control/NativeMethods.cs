namespace Selnevel.iW.Common.Library.Control
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ログ出力エンジン(cniwlib2.dll)の呼出し部
    /// </summary>
    /// <remarks>
    /// 文字列はUTF-16で渡します。メッセージ中の'%'は呼出し側で"%%"にしてあります。
    /// ファイル名と行番号はデバッグ出力が無効なときnullと0です。
    /// </remarks>
    internal static class NativeMethods
    {
        /// <summary>
        /// 共通ライブラリのDLL名
        /// </summary>
        private const string IWLIB_DLL = "cniwlib2.dll";

        #region 初期化・終了

        /// <summary>
        /// ログ出力エンジンを初期化し、ログ設定を読み込む
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint IwLibLogger_Initialize();

        /// <summary>
        /// バッファを書き出してログ出力エンジンを終了する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IwLibLogger_Terminate();

        /// <summary>
        /// モジュールのロガーハンドルを開く
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr IwLibLogger_Open(string moduleIdentifier);

        /// <summary>
        /// ロガーハンドルを閉じる
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IwLibLogger_Close(IntPtr handle);

        #endregion

        #region 設定

        /// <summary>
        /// ログの出力モードを取得する(0は出力しない)
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint IwLibLogger_GetLogMode();

        /// <summary>
        /// モジュールのセクションレベルを取得する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint IwLibLogger_GetSectionLevel(IntPtr handle);

        /// <summary>
        /// ソースファイル名・行番号を出力するか(1:出力する)を取得する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint IwLibLogger_GetDebugWindowOutputFlg(IntPtr handle);

        /// <summary>
        /// 設定の再読み込み要求フラグ(1:要求あり)を取得する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint IwLibLogger_GetIniReloadFlg(IntPtr handle);

        /// <summary>
        /// 設定の再読み込み要求フラグを設定する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IwLibLogger_SetIniReloadFlg(IntPtr handle, uint flag);

        #endregion

        #region 出力

        /// <summary>
        /// バッファを書き出す
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IwLibLogger_Flush(string fileName, uint line, IntPtr handle);

        /// <summary>
        /// バッファを強制的に書き出す
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IwLibLogger_ForceFlush(string fileName, uint line, IntPtr handle);

        /// <summary>
        /// エラーを出力する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IwLibLogger_Error(string fileName, uint line, IntPtr handle, string message);

        /// <summary>
        /// 警告を出力する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IwLibLogger_Warning(string fileName, uint line, IntPtr handle, string message);

        /// <summary>
        /// 例外を出力する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IwLibLogger_ExError(string fileName, uint line, IntPtr handle, string message);

        /// <summary>
        /// コメントを出力する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IwLibLogger_Comment(string fileName, uint line, IntPtr handle, uint level, string message);

        /// <summary>
        /// 情報を出力する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IwLibLogger_Information(string fileName, uint line, IntPtr handle, string message);

        /// <summary>
        /// パフォーマンス情報を出力する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IwLibLogger_Performance(string fileName, uint line, IntPtr handle, string message);

        /// <summary>
        /// 関数の開始を出力する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IwLibLogger_FunctionStart(string fileName, uint line, IntPtr handle, string methodName, string message);

        /// <summary>
        /// 関数の終了を出力する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IwLibLogger_FunctionEnd(string fileName, uint line, IntPtr handle, string methodName, uint result, string message);

        /// <summary>
        /// ローカル関数の開始を出力する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IwLibLogger_LocalFunctionStart(string fileName, uint line, IntPtr handle, string methodName, string message);

        /// <summary>
        /// ローカル関数の終了を出力する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IwLibLogger_LocalFunctionEnd(string fileName, uint line, IntPtr handle, string methodName, uint result, string message);

        /// <summary>
        /// メッセージ表示の結果を出力する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IwLibLogger_Message(IntPtr handle, uint line, string messageId, string messageResult, string message);

        /// <summary>
        /// コマンド(操作)を出力する
        /// </summary>
        [DllImport(IWLIB_DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IwLibLogger_Command(IntPtr handle, uint line, string commandId, string message);

        #endregion
    }
}
