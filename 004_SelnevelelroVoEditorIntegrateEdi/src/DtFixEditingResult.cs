using System;

namespace Selnevel.elroVo.Editor.Integrate.Editor
{
    /// <summary>
    /// 編集モードの編集確定(FixEditing)の結果 (組み合わせ可)
    /// </summary>
    [Flags]
    public enum DtFixEditingResult
    {
        /// <summary>なし (確定する編集がない)</summary>
        None = 0x00,

        /// <summary>編集を確定した (保存処理を続ける)</summary>
        Edited = 0x01,

        /// <summary>編集モード側で保存まで行った (保存処理は不要)</summary>
        Saved = 0x02,

        /// <summary>キャンセルされた</summary>
        Cancel = 0x04,
    }
}
