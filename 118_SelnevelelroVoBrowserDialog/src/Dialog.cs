/*
 * Collects types shared by the browser dialogs: Win32 imports for loading a module, reading a
 * string resource from it by numeric id, and freeing it, plus the enums and delegates passed
 * between dialogs and their callers. The imports imply an order of calls: the handle from
 * LoadLibrary is what LoadString reads from, and it is released with FreeLibrary once the strings
 * are read. LoadString fills a caller-supplied StringBuilder up to the given length and returns 0
 * on failure. The enums number wizard pages, carry setting results and name index, favorite and
 * printer-dialog kinds. The delegates let a dialog ask for folder checks, exports, closing, list
 * operations and a remaining monitor-target count without knowing who implements them.
 */
using System;
using System.Text;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>ネイティブ API の定義</summary>
    internal static partial class NativeMethods
    {
        /// <summary>指定したモジュールファイルをロードして、指定したプロセスのアドレス空間にマップします。関連付けられたモジュールでプロセスによって現在使用されるメモリと等しいかそれ以上の値を、呼び出し側プロセスの最小ワーキングセットから引いた値が、64KB を超える場合、アドレス空間にマップされるのではなく、ロードされます。</summary>
        /// <param name="lpFileName">モジュールファイルの名前。</param>
        /// <returns>戻り値は、モジュールのインスタンスへのハンドルです。</returns>
        [System.Runtime.InteropServices.DllImport("kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true)]
        internal static extern IntPtr LoadLibrary(string lpFileName);

        /// <summary>指定したモジュールをメモリ内でアンマップします。モジュールが該当する DLL の場合、DLL に対して DLL_PROCESS_DETACH の通知が行われます。</summary>
        /// <param name="hInst">消去するインスタンスへのハンドル。</param>
        /// <returns>関数が成功すると 0 以外の値を返します。</returns>
        [System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError = true)]
        internal static extern int FreeLibrary(IntPtr hInst);

        /// <summary>指定されたインスタンスに関連付けられている、文字列リソースを読み込みます。</summary>
        /// <param name="hInstance">文字列リソースが格納されているモジュールのインスタンス ハンドルです。</param>
        /// <param name="id">読み込むリソースの識別子です。</param>
        /// <param name="buf">読み込んだ文字列のコピー先バッファです。</param>
        /// <param name="buflen">文字列のコピー先バッファのサイズです。</param>
        /// <returns>関数が成功すると、バッファに書き込まれた 文字列の長さが返されます。失敗すると、0 が返ります。NULL 文字は含まれません。</returns>
        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true)]
        internal static extern uint LoadString(IntPtr hInstance, uint id, System.Text.StringBuilder buf, int buflen);
    }

    /// <summary>フォルダーチェックデリゲート</summary>
    /// <param name="i_folderPath">フォルダーパス</param>
    /// <param name="i_logicViewModel">論理モデルビュー</param>
    /// <returns>登録設定ダイアログ表示結果</returns>
    public delegate DtSBSettingResult FolderCheckDelegate(string i_folderPath, CDtLogicViewModel i_logicViewModel);

    /// <summary>保存先選択ページ種類</summary>
    public enum DtCreateButtonPageIndex
    {
        /// <summary>
        /// Values count from 0 in declaration order, StartPage 0 to EndPage 5, so reordering the
        /// members changes which page any stored or cast index refers to.
        /// </summary>
        StartPage,
        SetDestinationFolderPage,
        SetDevicePage,
        SetDeviceInformationPage,
        SetSourceFolderPage,
        EndPage,
    }
    /// <summary>情報登録ページ種類</summary>
    public enum DtUpdateButtonPageIndex
    {
        /// <summary>
        /// This enum has no start page and no device page, so shared page names get different
        /// numbers than in DtCreateButtonPageIndex. SetDestinationFolderPage is 0 here but 1 there,
        /// and EndPage is 3 here but 5 there, so casting one enum to the other by value lands on
        /// the wrong page.
        /// </summary>
        SetDestinationFolderPage,
        SetDeviceInformationPage,
        SetSourceFolderPage,
        EndPage,
    }

    /// <summary>登録設定ダイアログの表示結果</summary>
    public enum DtSBSettingResult
    {
        /// <summary>成功</summary>
        Success,
        /// <summary>既存エラー</summary>
        ExistsError,
        /// <summary>その他のエラー</summary>
        AnotherError,
        /// <summary>接続エラー</summary>
        ConnectedError,
        /// <summary>未アップロードエラー</summary>
        NotUploadError,
        /// <summary>非対応のライブラリエラー</summary>
        NotSupportedLibraryError,

    }

    /// <summary>お気に入り登録種類</summary>
    public enum DtSearchFavoriteType
    {
        /// <summary>
        /// None is 0, so a DtSearchFavoriteType left unassigned is None rather than Add or Update.
        /// </summary>
        None,  // 不明
        Add,   // 登録
        Update // 更新
    }
    
    // インデックス種類
    public enum DtIndexType
    {
        /// <summary>
        /// None is 0 and is therefore the default of an unassigned DtIndexType.
        /// </summary>
        None,                       // インデックスなし
        Text,                       // テキスト型
        Note,                       // ノート型
        Choice,                      // 選択型
        Double,                    // 小数型
        DateTime,                 // 日時型
        DateOnly,                 // 日付型
        Boolean,                    // ブール型
        MemoColor,         // メモ色型
        /// <summary>
        /// Int is 9 and Decimal is 10, placed after MemoColor rather than beside Double (4), so the
        /// numeric kinds do not form one contiguous range of values.
        /// </summary>
        Int,                          // 整数型
        Decimal,                    // 固定小数型
    };

    //プリンター選択ダイアログ種類
    public enum DtPrinterSelectDialogType
    {
        /// <summary>
        /// None is 0 and is the default. FaxOnly is 1.
        /// </summary>
        None,
        FaxOnly,
    };

    /// <summary>自動実行設定ファイル出力呼び出しデリゲート</summary>
    public delegate void ExportAutoExecutionFolderListDelegate();

    /// <summary>自動実行フォルダー一覧ダイアログを閉じるデリゲート</summary>
    public delegate void CloseAutoExecutionFoldertListDialogDelegate();

    //自動実行フォルダー一覧の操作のデリゲート
    public delegate void DoAutoExecutionFolderListButtonDelegate(CDtAutoExecutionFolderListDialog.DtAutoExecutionFolderListButtonType i_buttonType, string i_libraryPath, string i_folderPath, DtAutoExecutionType i_autoExecutionType, CDtAutoExecutionPrintSettings i_printSettings, CDtAutoExecutionConvertPdfSettings i_convertPdfSettings);

    /// <summary>監視対象一覧を設定するデリゲート</summary>
    public delegate void UpdataCloseMonitorTargetListDelegate();

    //監視対象一覧の操作のデリゲート
    public delegate void DoMonitorTargetListButtonDelegate(CDtMonitorTargetListDialogData i_monitorTargetSelectData, CDtMonitorTargetListDialog.DtMonitorTargetListButtonType i_buttonType, string i_commonDialogSelectLibraryPath, string i_commonDialogSelectCabinetPath, IDtViewItemInfo i_commonDialogSelectViewItemInfo);

    /// <summary>監視対象ファイル出力のデリゲート</summary>
    public delegate void ExportMonitorTargetListDelegate();

    /// <summary>監視対象設定数取得のデリゲート</summary>
    public delegate int GetRemainMonitorTargetCountDelegate();
}
