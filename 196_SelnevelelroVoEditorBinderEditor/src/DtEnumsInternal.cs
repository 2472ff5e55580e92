/*
 * Declares the editor's enums, some internal and some public: image creation results, layout
 * modes, directions, edit commands, stamp resource keys, pane and view kinds, selection triggers
 * and move or clone permissions. Two public import enums sit in a second namespace in the same
 * file, for import progress notices and background import steps. Only DtPaneKinds, DtViews and
 * DtPossibleMoveAndClone are marked Flags, and the rest are single-choice values.
 */
using System;

namespace Selnevel.elroVo.Editor.Binder.Editor
{
    /// <summary>
    /// Declared without an access modifier, so it is internal; Success is 0, so a default value of
    /// this type reads as Success.
    /// </summary>
    enum DtImageCreationResult
    {
        /// <summary>成功</summary>
        Success,

        /// <summary>キャンセル</summary>
        Cancel,

        /// <summary>失敗</summary>
        Failure,

        /// <summary>印刷結果のPDFが情報の数より少ない</summary>
        ShortageOfPage,
    }

    /// <summary>サイズ変更モード(完了情報との差分を取るための関数でのみ利用)</summary>
    internal enum DtLayoutMode
    {
        /// <summary>通常モード</summary>
        Normal,
        /// <summary>1ページ表示モード</summary>
        SinglePage,
        /// <summary>垂直スクロールモード</summary>
        Vertical
    }

    public enum DtDirection
    {
        None,
        Left,
        Right,
        Top,
        Bottom,
    }

    internal enum DtEditRoutedCommand
    {
        DeleteDocumentItems,
        Cut,
        Copy,
        InsertBlankPage,
        RotatePages,
        RenameChapter
    }

    /// <summary>
    /// スタンプリソースキー
    /// </summary>
    internal enum DtStampResourcesKey
    {
        None,
        Off,
        User,
        TextPreset,
        TextNormal,
        TextIwb,
        ImagePreset,
        ImageNormal,
        ImageIwb
    }

    /// <summary>
    /// ペインの種類
    /// </summary>
    [Flags]
    internal enum DtPaneKinds
    {
        /// <summary>
        /// Each pane has its own bit, so NavigationPane | WorkPane is 0x5. None is 0, and
        /// HasFlag(None) returns true for every value, so test for no panes by comparing with None.
        /// </summary>
        None = 0x0,
        NavigationPane = 0x1,
        PropertyPane = 0x2,
        WorkPane = 0x4
    }

    internal enum DtSelectionTrigger
    {
        /// <summary>編集操作</summary>
        Edit,

        /// <summary>原稿ツリー</summary>
        DocumentTree,

        /// <summary>原稿一覧</summary>
        OriginalDocumentList,

        /// <summary>ワークペイン</summary>
        WorkPane,

        /// <summary>他ユーザー操作</summary>
        OtherUserOperation,
    }

    public enum DtSettingsType
    {
        PluginSettings,
        SystemSettings,
    }

    /// <summary>
    /// ビューの種類
    /// </summary>
    internal enum DtViewType
    {
        /// <summary>
        /// Without a Flags attribute, values run from 0x0 to 0x9 in steps of one and are not bits:
        /// WorkPane 0x3 equals DocumentTree | OriginalDocumentList, so combining members with |
        /// yields another member, not a set.
        /// </summary>
        None = 0x0,

        DocumentTree = 0x1,

        OriginalDocumentList = 0x2,

        WorkPane = 0x3,

        PrintSettings = 0x4,

        PageSettings = 0x5,

        PrintRibbon = 0x6,

        ExtraPrintRibbon = 0x7,

        Statusbar = 0x8,

        Unknown = 0x9,
    }

    /// <summary>
    /// Unlike DtViewType, this is a bit set: DocumentTree | OriginalDocumentList is 0x3, and Other
    /// sits on bit 28, so DocumentTree | Other is 0x10000001 and masking with Other picks it out.
    /// </summary>
    [Flags]
    public enum DtViews
    {
        None = 0x0,

        DocumentTree = 0x1,

        OriginalDocumentList = 0x2,

        /// <summary>その他</summary>
        Other = 0x10000000
    }

    /// <summary>
    /// ペイントアイテム移動クローン可能範囲を表すフラグ列挙型
    /// </summary>
    [Flags]
    public enum DtPossibleMoveAndClone
    {
        /// <summary>何もできない</summary>
        None = 0x00,
        /// <summary>親の中で移動可能</summary>
        MoveInside = 0x01,
        /// <summary>親を跨いで移動可能</summary>
        MoveOutside = 0x02,
        /// <summary>親の中で複製移動可能</summary>
        CloneInside = 0x04,
        /// <summary>親を跨いで複製移動可能</summary>
        CloneOutside = 0x08,
        /// <summary>ここに放り込まれたら何でもできる</summary>
        All = MoveInside | MoveOutside | CloneInside | CloneOutside
    }
}
namespace Selnevel.elroVo.Editor.Binder.Editor.Processor.Import
{
    /// <summary>
    /// Values run from None at 0 to EndConvertPdfFile at 9 in declaration order.
    /// </summary>
    public enum DtImporterProcessNotify
    {
        /// <summary>なし</summary>
        None,
        /// <summary>1ファイルインポート処理開始</summary>
        BeginOneFileImportProcess,
        /// <summary>(PDF)ファイル解析開始</summary>
        BeginFile,
        /// <summary>(PDF)ページ追加</summary>
        AddPage,
        /// <summary>(PDF)ファイル解析終了</summary>
        EndFile,
        /// <summary>(PDF)原本ファイル追加</summary>
        AddOriginalFile,
        /// <summary>PDF挿入終了</summary>
        EndInsertPdfFile,
        /// <summary>1ファイルインポート処理終了</summary>
        EndOneFileImportProcess,
        /// <summary>インポート処理キャンセル終了</summary>
        CanceledImportProcess,
        /// <summary>PDF変換終了</summary>
        EndConvertPdfFile
    }
    /// <summary>
    /// バックグラウンドインポートの処理種
    /// </summary>
    public enum DtBackgroundImportProcess
    {
        None,
        ConvertPdf,
        GetPageSize,
        InsertPages,
        CopyOriginalFiles
    }
}
