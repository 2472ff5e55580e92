using System;

namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// PDFファイル種別のチェック結果を表す列挙型(フラグ)
    /// </summary>
    [Flags]
    public enum DtPdfFileTypeCheckResult
    {
        /// <summary>暗号化・認証のいずれもない</summary>
        NotPdf = 0,

        /// <summary>暗号化されている</summary>
        Encryption = 1,

        /// <summary>認証（証明）付きである</summary>
        Certification = 2,
    }
}
