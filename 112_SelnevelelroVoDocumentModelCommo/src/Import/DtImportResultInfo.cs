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
    }
}
