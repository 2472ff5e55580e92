using System;

namespace Selnevel.elroVo.Editor.Integrate.Editor
{
    /// <summary>
    /// 編集モードで使用できない機能 (組み合わせ可: 編集モードの DisableFunction)
    /// </summary>
    [Flags]
    public enum DtFunction
    {
        /// <summary>なし</summary>
        None = 0x00,

        /// <summary>ページ編集</summary>
        PageEdit = 0x01,

        /// <summary>ページのコピー・貼り付け</summary>
        PageCopyPaste = 0x02,

        /// <summary>元に戻す・やり直し</summary>
        UndoRedo = 0x04,

        /// <summary>印刷</summary>
        Print = 0x08,

        /// <summary>注釈の非表示</summary>
        UnDisplayAnnotation = 0x10,

        /// <summary>レイアウト済み印刷の通知</summary>
        IsNotifyLayoutedPrint = 0x20,
    }
}
