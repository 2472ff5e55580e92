namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// <see cref="CDtCategoryImporter"/> の実行モード。プロパティ入力ダイアログとチェックインコメントダイアログを表示するかを決めます。
    /// </summary>
    public enum DtCategoryImporterMode
    {
        /// <summary>
        /// 指定なし (チェックインコメントダイアログを表示しない)
        /// </summary>
        None,

        /// <summary>
        /// インポート (カテゴリの既定値でプロパティ入力ダイアログを初期化し、入力内容を以降のファイルに使い続ける)
        /// </summary>
        Import,

        /// <summary>
        /// アップロード (プロパティ入力ダイアログを表示しない)
        /// </summary>
        Upload,

        /// <summary>
        /// ダイアログを表示しないアップロード (プロパティ入力・チェックインコメントのどちらも表示しない)
        /// </summary>
        UploadHiddenDialog,

        /// <summary>
        /// 内部複写 (ダイアログを表示しない)
        /// </summary>
        InnerCopy,

        /// <summary>
        /// 拡張属性の移動・複写 (必須プロパティが足りない場合にプロパティ入力ダイアログを表示する)
        /// </summary>
        ExtensionMoveCopy,

        /// <summary>
        /// 外部からの移動・複写 (必須プロパティが足りない場合にプロパティ入力ダイアログを表示する)
        /// </summary>
        OuterMoveCopy,

        /// <summary>
        /// PDF 操作 (必須プロパティが足りない場合にプロパティ入力ダイアログを表示する)
        /// </summary>
        PdfHandleShowDialog,

        /// <summary>
        /// 文書変換 (プロパティ入力ダイアログを表示しない)
        /// </summary>
        ConvertDocument,

        /// <summary>
        /// 複数文書の変換 (プロパティ入力・チェックインコメントのどちらも表示しない)
        /// </summary>
        ConvertMultipleDocuments,
    }
}
