using System;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Dialog
{
    /// <summary>
    /// Bates番号のテキスト入力位置 (組み合わせ可)
    /// </summary>
    [Flags]
    public enum DtBatesNumberTextInputPosition
    {
        /// <summary>なし</summary>
        None = 0x00,

        /// <summary>左</summary>
        Left = 0x01,

        /// <summary>中央</summary>
        Center = 0x02,

        /// <summary>右</summary>
        Right = 0x04,

        /// <summary>すべて</summary>
        All = Left | Center | Right,
    }
}
