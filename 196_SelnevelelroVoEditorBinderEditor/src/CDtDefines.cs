/*
 * Assembly-wide constants for the binder editor: the module ID used for logging, mode and
 * component keys, temporary folder names, log format strings and numeric limits for scale and
 * offset input. The Logger property gives every class in the module one shared way to log through
 * the module ID. DtErrorCode lists the error and warning codes raised by binder operations as
 * explicit integer values.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.FontManager;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.Editor;

namespace Selnevel.elroVo.Editor.Binder.Editor
{
    /// <summary>
    /// Static and internal, so these values are shared inside this assembly only. The scale rate is
    /// bounded 25 to 200 with a default of 100. The arrange offset default is given in points,
    /// while its bounds are given per unit: -12 to 12 for inches and -300 to 300 for millimetres.
    /// DtErrorCode values are explicit and not contiguous, so code must not walk them as a range.
    /// UnknownError is 0, which makes it the value of default(DtErrorCode).
    /// </summary>
    internal static class CDtDefines
    {
        /// <summary>モジュールID</summary>
        public const string MODULE_ID = "BND";

        /// <summary>バインダーモードキー</summary>
        public const string BINDER_MODE_KEY = "Binder";

        /// <summary>バインドマージンの文字列に単位の文字列を使った数値をセットした際に変換する際の単位の表記：インチ</summary>
        public const string BINDING_MARGIN_LENGTH_UNIT_INCH = "inch";

        /// <summary>バインダー機能のコンポーネントID</summary>
        public const string BINDER_COMPONENT_ID = "Binder";

        /// <summary>テンポラリフォルダ名：ドラッグドロップ用</summary>
        public const string TEMPORARY_FOLDER_DRAGDROP = "DragDrop";

        /// <summary>テンポラリフォルダ名：コピーペースト用</summary>
        public const string TEMPORARY_FOLDER_COPYPASTE = "CopyPaste";

        /// <summary>テンポラリフォルダ名：原本ドキュメントのエクスポート用</summary>
        public const string TEMPORARY_FOLDER_EXPORT_ORIGINAL_DOCUMENTS = "ExportOrgDocs";

        /// <summary>プリントテンプレートリスト更新登録用処理ID</summary>
        internal const string UPDATE_PRINT_TEMPLATELIST = "UpdatePrintTemplateList";

        /// <summary>ログ出力：クラス名とメソッド名の区切り</summary>
        internal const string LOG_METHOD_NAME_SEPARATOR = ".";

        /// <summary>ログ出力：戻り値の書式</summary>
        internal const string LOG_RETURN_FORMAT = "Return = {0}";

        #region プロパティ

        /// <summary>
        /// ログファイルに出力するための変数
        /// </summary>
        public static CIwLogger Logger
        {
            // No instance is cached in this class: every access asks the log manager again.
            get
            {
                // MODULE_ID is the lookup key, so all binder classes log under the same module
                // identifier.
                return CIwLogManager.GetLogger(MODULE_ID);
            }
        }

        #endregion

        #region 定数


        /// <summary>ノーマル倍率の場合のデフォルト値</summary>
        public const int MANUSCRIPT_SCALE_RATE_DEFAULT_VALUE = 100;

        /// <summary>ノーマル倍率の場合の最小値</summary>
        public const int MANUSCRIPT_SCALE_RATE_MIN_VALUE = 25;

        /// <summary>ノーマル倍率の場合の最大値</summary>
        public const int MANUSCRIPT_SCALE_RATE_MAX_VALUE = 200;

        /// <summary>隣接重ね合わせ印刷用ずらし値の場合のデフォルト値</summary>
        public const int ARRANGE_OFFSET_DEFAULT_POINT_VALUE = 0;

        /// <summary>隣接重ね合わせ印刷用ずらし値の場合の最小値</summary>
        public const double ARRANGE_OFFSET_INCH_MIN_VALUE = -12.0;

        /// <summary>隣接重ね合わせ印刷用ずらし値の場合の最大値</summary>
        public const double ARRANGE_OFFSET_INCH_MAX_VALUE = 12.0;

        /// <summary>隣接重ね合わせ印刷用ずらし値の場合の最小値</summary>
        public const double ARRANGE_OFFSET_MM_MIN_VALUE = -300.0;

        /// <summary>隣接重ね合わせ印刷用ずらし値の場合の最大値</summary>
        public const double ARRANGE_OFFSET_MM_MAX_VALUE = 300.0;

        #endregion

        #region エラーコード定義

        /// <summary>
        /// エラーコードの定義。
        /// </summary>
        public enum DtErrorCode : int
        {
            /// <summary>不明なエラー</summary>
            UnknownError = 0,

            /// <summary>インポートエラー</summary>
            ImportError = 8,

            /// <summary>移動エラー</summary>
            MovePageError = 9,

            /// <summary>削除エラー</summary>
            DeletePageError = 10,

            /// <summary>回転エラー</summary>
            RotatePageError = 11,

            /// <summary>原本ドキュメント削除エラー</summary>
            DeleteOriginalDocumentError = 17,

            /// <summary>原本ドキュメントエクスポートエラー</summary>
            ExportOriginalDocumentError = 18,

            /// <summary>プレビュー画面上でのエラー</summary>
            PreviewError = 19,

            /// <summary>印刷設定エラー</summary>
            PrintSettingsError = 30,

            /// <summary>章作成エラー</summary>
            CreateChapterError = 32,

            /// <summary>章移動エラー</summary>
            MoveChapterError = 33,

            /// <summary>章削除エラー</summary>
            DeleteChapterError = 34,

            /// <summary>ページ分割エラー</summary>
            DividePageError = 41,

            /// <summary>テンプレートファイル新規エラー。</summary>
            CreateTemplateError = 42,

            /// <summary>テンプレートファイル読み込みエラー。</summary>
            ReadTemplateError = 43,

            /// <summary>白紙挿入エラー。</summary>
            InsertBlankPageError = 44,

            /// <summary>目次作成エラー</summary>
            CreateContentsError = 45,

            /// <summary>無効なフォントサイズエラー</summary>
            InvalidFontSizeError = 46,

            /// <summary>テンプレート名が入力されていないエラー</summary>
            TemplateNameEmptyWarning = 47,

            /// <summary>コンテンツがすべて出力できなかった場合にワーニング。</summary>
            CannotDrawAllContentsWarning = 48,

            /// <summary>VOMマージオブジェクトレイアウトエラー。</summary>
            MergeObjectLayoutError = 49,

            /// <summary>コピーエラー。</summary>
            CopyError = 50,

            /// <summary>切り取りエラー。</summary>
            CutError = 51,

            /// <summary>貼り付けエラー。</summary>
            PasteError = 52,

            /// <summary>文書移動エラー。</summary>
            MoveDocumentError = 53,

            /// <summary>文書コピーエラー。</summary>
            CopyDocumentError = 54,

            /// <summary>章コピーエラー</summary>
            CopyChapterError = 55,

            /// <summary>ページコピーエラー。</summary>
            CopyPageError = 56,

            /// <summary>ページ分割入力エラー</summary>
            ParsetOverRangeWarning = 59,

            /// <summary>バインド余白オーバーの場合に表示</summary>
            BindingMarginOverRangeWarning = 60,

            /// <summary>スタンプ名エラー</summary>
            InvalidStampName = 61,

            /// <summary>透過率エラー</summary>
            InvalidTransparencyRange = 62,

            /// <summary>スタンプ名の重複エラー</summary>
            InvalidStampNameUnique = 63,

            /// <summary>スタンプ座標範囲エラー</summary>
            InvalidStampPositionRange = 64,

            /// <summary>スタンプ角度範囲エラー</summary>
            InvalidStampAngleRange = 65,

            /// <summary>スタンプ、画像の倍率範囲エラー</summary>
            InvalidStampZoomRange = 66,

            /// <summary>スタンプの画像ファイルチェックエラー</summary>
            InvalidStampImageFile = 67,

            /// <summary>スタンプの画像ファイル規定外エラー</summary>
            InvalidStampImageFileSupprt = 68,

            /// <summary>スタンプ追加エラー</summary>
            StampCreateError = 69,

            /// <summary>スタンプ編集エラー</summary>
            StampEditError = 70,

            /// <summary>スタンプ削除エラー</summary>
            StampDeleteError = 71,

            /// <summary>スタンプ複製エラー</summary>
            StampCopyError = 72,

            /// <summary>スタンプの未選択エラー</summary>
            StampSelectedError = 73,

            /// <summary>スタンプ複製の名称文字数エラー</summary>
            StampCopyLengthError = 74,

            /// <summary>スタンプ文字エラー</summary>
            StampTextError = 76,

            /// <summary>フォントエラー</summary>
            FontNameError = 77,

            /// <summary>メニュー起動失敗エラー</summary>
            MenuOpenError = 80,

            /// <summary>章のリネームエラー</summary>
            RenameChapterError = 88,

            /// <summary>リストア不可エラー</summary>
            RestoreImpossibleError = 99,

            /// <summary>カスタムタブ情報取得エラー</summary>
            CustomTabError = 100,

            /// <summary>カスタムタブ範囲エラー</summary>
            InvalidTabWidthRange = 101,

            /// <summary>カスタムタブ名エラー</summary>
            TabNameEmptyWarning = 102,

            /// <summary>カスタムタブの形状エラー</summary>
            InvalidTabShape = 103,

            /// <summary>カスタムタブの名称重複エラー</summary>
            DuplicationTabName = 104,

            /// <summary>カスタムタブの複製エラー</summary>
            TabReplicateNameOverLengthError = 105,

            /// <summary>カスタムタブのカスタムサイズ不正エラー</summary>
            InvalidCustomTabPaperSize = 106,

            /// <summary>ヘッダー・フッター カスタム情報取得エラー</summary>
            HeaderFooterCustomSettingsError = 107,

            /// <summary>ヘッダー・フッター カスタム名エラー</summary>
            HeaderFooterCustomSettingsNameEmptyWarning = 108,

            /// <summary>ヘッダー・フッター カスタム名の重複エラー</summary>
            DuplicationHeaderFooterCustomSettingsName = 109,

            /// <summary>ヘッダー・フッター カスタムの登録数オーバーエラー</summary>
            OverHeaderFooterCustomSettingsRegisterCount = 110,

            /// <summary>ヘッダー・フッター カスタムの倍率オーバーエラー</summary>
            InvalidHeaderFooterZoomRange = 111,

            /// <summary>ヘッダー・フッター カスタムの編集画面のプレビュー表示エラー</summary>
            HeaderFooterPreviewError = 112,

            /// <summary>余白オーバーエラー</summary>
            InvalidMarginRange = 113,

            /// <summary>原寸倍率のオーバーエラー</summary>
            InvalidManuscriptScaleRateRange = 114,

            /// <summary>オフセット値のオーバーエラー</summary>
            InvalidArrangeOffsetRange = 115
        }

        #endregion
    }
}
