using System;
using System.Threading;
using System.Security.Permissions;
using Microsoft.Win32;
using Selnevel.iW.Wrapper.CPDFL.Common;

namespace Selnevel.elroVo.Writer.FileConvert
{
    /// <summary>
    /// ファイル変換SDK戻り値デフォルト値
    /// </summary>
    public enum DtFileConvertResult
    {
        /// <summary>
        /// 成功
        /// </summary>
        Success = 0,
        /// <summary>
        /// 失敗
        /// </summary>
        Failure = 1,
        /// <summary>
        /// 処理がキャンセルされた
        /// </summary>
        Cancel = 2,
        /// <summary>
        /// 再実行が必要
        /// </summary>
        Retry = 3,
    };

    /// <summary>
    /// シノテ本体処理状態コード外部参照用
    /// </summary>
    public enum DtProcedureStatus
    {
        /// <summary>
        /// ファイル変換SDK側の状態
        /// </summary>
        None = 0,
        /// <summary>
        /// タイムアウト
        /// </summary>
        Timeout = 1000,
    };

    /// <summary>
    /// ファイル変換SDK外部参照用
    /// </summary>
    public enum DtFileConvertStatus
    {
        /// <summary>
        /// ファイル変換SDK側の状態
        /// </summary>
        None = 0,
        /// <summary>
        /// タイムアウト
        /// </summary>
        Timeout = 1000,
    };

    /// <summary>
    /// シノテ本体用 CMFコールバック処理  Delegate定義
    /// </summary>
    /// <param name="i_status">状態通知(任意の値)</param>
    /// <param name="i_convertData">変換データ</param>
    /// <param name="i_userdata">アプリケーション設定値</param>
    internal delegate CDtFileConvertCallBackResult InternalFileConvertCallback(DtProcedureStatus i_status, CDtConvertData i_convertData, IntPtr i_userdata);

    /// <summary>
    /// ファイル変換SDK 各実行処理外部コールバック関数 Delegate定義
    /// </summary>
    /// <param name="i_status">状態通知(任意の値)</param>
    /// <param name="i_isAcceptRetry">リトライを受け付けるか</param>
    public delegate CDtFileConvertCallBackResult FileConvertCallback(DtFileConvertStatus i_status, bool i_isAcceptRetry);

    /// <summary>
    /// Win32エラーコード
    /// </summary>
    internal enum DtWin32Error
    {
        /// <summary>
        /// These members are cast to int and compared with Marshal.GetLastWin32Error, so each value
        /// must stay equal to its Win32 error code.
        /// </summary>
        ErrorSuccess = 0,
        /// <summary>
        /// This is the expected result of the size-only first call to EnumPorts and EnumPrinters.
        /// Any other error from those calls is treated as a failure.
        /// </summary>
        ErrorInsufficientBuffer = 122,
        ErrorAlreadyExists = 183,
        WaitTimeout = 258,                           //STATUS_TIMEOUT
        ErrorCantWrite = 1013
    };

    /// <summary>
    /// レジストリのルートキー
    /// </summary>
    internal enum DtRootRegistryKeys : uint
    {
        HKeyClassesRoot = 0x08000000,
        /// <summary>
        /// These values equal the predefined Win32 root-key handles HKEY_CURRENT_USER,
        /// HKEY_LOCAL_MACHINE and HKEY_USERS, so they must not be renumbered.
        /// </summary>
        HKeyCurrentUser = 0x80000001,
        HKeyLocalMachine = 0x80000002,
        HKeyUsers = 0x80000003,
    };

    /// <summary>
    /// シノテにおける対象アプリケーション
    /// </summary>
    /// <remarks></remarks>
    internal enum DtDocumentType
    {
        /// <summary>
        /// サポートしていない
        /// </summary>
        NotSupported = -1,
        /// <summary>
        /// 分からない
        /// </summary>
        Other = 0,
        /// <summary>
        /// Word
        /// </summary>
        Word = 100,
        /// <summary>
        /// Excel
        /// </summary>
        Excel = 101,
        /// <summary>
        /// PowerPoint
        /// </summary>
        PowerPoint = 102,
        /// <summary>
        /// その他アプリケーション
        /// </summary>
        Application = 1000,
    };

    /// <summary>
    /// Writerアンロックの結果を格納する
    /// </summary>
    /// <remarks></remarks>
    internal enum DtLockWriterResult
    {
        /// <summary>
        /// 成功
        /// </summary>
        Success,
        /// <summary>
        /// 失敗
        /// </summary>
        Failure,
        /// <summary>
        /// アンロック待ち処理がタイムアウトで失敗
        /// </summary>
        Timeout
    };

    /// <summary>
    /// CCDApiを使った印刷
    /// </summary>
    /// <remarks></remarks>
    internal enum DtPrintMethod
    {
        /// <summary>
        /// 印刷方式の指定無し
        /// </summary>
        None,
        /// <summary>
        /// デスクトップの印刷ダイアログを出して、既定値の場合はDesktop Document Writerを呼び出す
        /// </summary>
        Print
    };

    /// <summary>
    /// タイムアウト発生時の処理
    /// </summary>
    /// <remarks></remarks>
    public enum DtTimeoutPostProcessing
    {
        /// <summary>
        /// ここまで処理されたファイルまでの結果を使用して継続する
        /// </summary>
        Contine = 0,
        /// <summary>
        /// 変換処理を停止する
        /// </summary>
        Cancel = 1,
        /// <summary>
        /// 変換処理を残りのファイルから再開する
        /// </summary>
        Retry = 2,
    };

    /// <summary>
    /// ファイル変換SDK戻り値詳細
    /// </summary>
    /// <remarks></remarks>
    public enum DtFileConvertErrorResult
    {
        /// <summary>
        /// 処理無し
        /// </summary>
        None = 0,
        /// <summary>
        /// 処理がキャンセルされた
        /// </summary>
        Cancel = 1,
        /// <summary>
        /// パラメータが不正
        /// </summary>
        InvalidParameter = 2,
        /// <summary>
        /// ファイルが見つからない
        /// </summary>
        FileNotFound = 3,
        /// <summary>
        /// ファイルパスが最大長を超えている
        /// </summary>
        OverMaxPath = 4,
        /// <summary>
        /// レジストリアクセス拒否
        /// </summary>
        AccessDeniedRegistry = 5,
        /// <summary>
        /// ファイルアクセス拒否
        /// </summary>
        AccessDeniedFile = 6,
        /// <summary>
        /// アプリケーションが見つからない
        /// </summary>
        ApplicationNotFound = 7,
        /// <summary>
        /// ファイル形式が正しくない
        /// </summary>
        FileNotSupported = 8,
        /// <summary>
        /// メモリが足りない
        /// </summary>
        OutOfMemory = 9,
        /// <summary>
        /// ディスクフル
        /// </summary>
        DiskFull = 10,
        /// <summary>
        /// シノテ本体よりリトライ拒否されたため、リトライしない場合はコレを返す
        /// </summary>
        Retry = 11,

        /// <summary>
        /// CCDSDKがロード出来ない
        /// </summary>
        CannotLoadCCDSDK = 100,
        /// <summary>
        /// プリンタの検索に失敗
        /// </summary>
        ErrorSearchPrinter = 101,
        /// <summary>
        /// Desktop Document Writerがない
        /// </summary>
        WriterNotFound = 102,
        /// <summary>
        /// Desktop Document Writerが使用中
        /// </summary>
        BusyWriter = 103,

        /// <summary>
        /// CPDFLがロード出来ない
        /// </summary>
        CannotLoadCPDFL = 200,
        /// <summary>
        /// オブジェクト数オーバー
        /// </summary>
        ObjectOver = 201,
        /// <summary>
        /// PDFのページサイズオーバー
        /// </summary>
        PDFSizeOver = 202,

        //Word系はこれより100ずつを確保
        /// <summary>
        /// Word初期化失敗
        /// </summary>
        WordInitialize = 1300,
        /// <summary>
        /// Word印刷失敗
        /// </summary>
        WordPrint = 1301,
        /// <summary>
        /// Wordのファイルオープン失敗
        /// </summary>
        WordOpen = 1302,

        //Excel系はこれより100ずつを確保
        /// <summary>
        /// Excel初期化失敗
        /// </summary>
        ExcelInitialize = 1400,
        /// <summary>
        /// Excel印刷失敗
        /// </summary>
        ExcelPrint = 1401,
        /// <summary>
        /// 分割されたデータ結合失敗
        /// </summary>
        ExcelMerge = 1402,
        /// <summary>
        /// 印刷データなし
        /// </summary>
        ExcelNoSheetsPrintable = 1403,
        /// <summary>
        /// Excelのファイルオープン失敗
        /// </summary>
        ExcelOpen = 1404,

        //PowerPoint系はこれより100ずつを確保
        /// <summary>
        /// PowerPoint初期化失敗
        /// </summary>
        PowerPointInitialize = 1500,
        /// <summary>
        /// PowerPoint印刷失敗
        /// </summary>
        PowerPointPrint = 1501,
        /// <summary>
        /// PowerPointのファイルオープン失敗
        /// </summary>
        PowerPointOpen = 1502,

        //Application系はこれより100ずつを確保
        /// <summary>
        /// 直接印刷の印刷失敗
        /// </summary>
        ApplicationPrint = 1601,

        //Common系  2000~
        /// <summary>
        /// .NET Programming Support未インストール
        /// </summary>
        DotNetProgrammingSupportIsNotInstalled = 2000,
        /// <summary>
        /// 未サポートのアプリケーションバージョン
        /// </summary>
        NotSupportOfficeVersion = 2001,

        /// <summary>
        /// その他
        /// </summary>
        Other = 999999,
    };
}
