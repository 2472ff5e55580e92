using System;

namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// ページ画像取得時の警告を表す列挙型(フラグ)
    /// </summary>
    [Flags]
    public enum DtPageImageWarning
    {
        /// <summary>警告なし</summary>
        None = 0,

        /// <summary>PDFのページ画像が正常に取得できなかった</summary>
        Crash = 1,
        /// <summary>メモリ不足でページ画像の取得を中止した</summary>
        NotSufficientMemoryStop = 2,
    }
}
