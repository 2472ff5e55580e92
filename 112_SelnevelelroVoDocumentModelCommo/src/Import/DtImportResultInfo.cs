using System;

namespace Selnevel.elroVo.DocumentModel.Common.Import
{
    /// <summary>
    /// 取込み全体の結果情報。複数の情報を組み合わせるためフラグとして定義します。
    /// </summary>
    [Flags]
    public enum DtImportResultInfo
    {
        /// <summary>情報なし</summary>
        NONE = 0,

        /// <summary>取り込めなかったファイルがある</summary>
        Fail = 0x01,

        /// <summary>パスワードが必要なファイルがあった</summary>
        NeedPassword = 0x02,

        /// <summary>形式を変換して取り込んだ</summary>
        Convert = 0x04,

        /// <summary>取り込みの上限を超えた</summary>
        LimitOver = 0x08,

        /// <summary>取り込みがキャンセルされた</summary>
        Cancelled = 0x10,

        /// <summary>外部で開かれているファイルを飛ばした</summary>
        SKIP_EXTERNAL_OPENED_FILES = 0x20,

        /// <summary>ページ種別エラーのファイルを飛ばした</summary>
        SKIP_PAGETYPE_ERROR_FILES = 0x40,

        /// <summary>対応していないバージョンのファイルがあった</summary>
        Version = 0x80,

        /// <summary>注釈データに異常があった</summary>
        AnnotationResultError = 0x100,

        /// <summary>署名付きPDFの警告付きで取り込んだファイルがある (MG_ITE_0100)</summary>
        HasTooLargeImage = 0x200,

        /// <summary>サポート外バージョンのIWDを取り込んだ (MG_ITE_0101)</summary>
        HasTooLargeImageWidth = 0x400,

        /// <summary>サポート外バージョンの注釈データを取り込んだ (MG_ITE_0102)</summary>
        HasTooLargeImageHeight = 0x800,
    }
}
