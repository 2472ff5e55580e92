using System;

namespace Selnevel.elroVo.DMS.Utility
{
    /// <summary>
    /// アイテムフィルタのタイプ。
    /// </summary>
    [Flags]
    public enum DtItemTypeFilter
    {
        /// <summary>未定義。</summary>
        None = 0,

        /// <summary>ファイル。</summary>
        File = 0x1,

        /// <summary>フォルダ。</summary>
        Directory = 0x2
    }
}
