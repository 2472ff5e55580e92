using System;

namespace Selnevel.elroVo.DocumentModel.Common.BatesNumber
{
    /// <summary>
    /// BatesNumber付加PDFファイル作成結果。複数の結果を組み合わせるためフラグとして定義します。
    /// </summary>
    [Flags]
    public enum DtBatesNumberCreationResult
    {
        /// <summary>未処理</summary>
        None = 0,

        /// <summary>成功</summary>
        SUCCESS = 1,

        /// <summary>中断</summary>
        CANCELED = 2,

        /// <summary>いずれかのファイルでエラー</summary>
        ERROR = 4,

        /// <summary>成功。オープン中の文書も更新された(編集キャッシュあり)</summary>
        SUCCESS_WITH_EDIT_CACHE = 8,
    }
}
