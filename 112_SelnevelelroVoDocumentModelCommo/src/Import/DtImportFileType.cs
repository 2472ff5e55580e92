namespace Selnevel.elroVo.DocumentModel.Common.Import
{
    /// <summary>
    /// 取込みファイルの種類（拡張子から判定する）
    /// </summary>
    public enum DtImportFileType
    {
        /// <summary>不明</summary>
        Unknown,

        /// <summary>バインダーファイル（.iwb）</summary>
        IWB,

        /// <summary>文書ファイル（.iwd）</summary>
        IWD,

        /// <summary>PDF ファイル</summary>
        PDF,

        /// <summary>画像ファイル</summary>
        ImageFile,

        /// <summary>.iwe ファイル</summary>
        IWE,

        /// <summary>アプリケーションファイル（印刷で変換する）</summary>
        ApplicationFile,

        /// <summary>実行ファイル・アーカイブ・メディアなど取り込めないファイル</summary>
        ExecutableFile,

        /// <summary>印刷の関連付けがなく取り込めないファイル</summary>
        NotSupportedFile,

        /// <summary>ファイルが存在しない</summary>
        NotExist,

        /// <summary>署名が付いたファイル</summary>
        SignAttached,
    }
}
