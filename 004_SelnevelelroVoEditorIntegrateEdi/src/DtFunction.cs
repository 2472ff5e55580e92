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

        /// <summary>コピー</summary>
        Copy = 0x40,

        /// <summary>切り取り</summary>
        Cut = 0x80,

        /// <summary>貼り付け</summary>
        Paste = 0x100,

        /// <summary>削除</summary>
        Delete = 0x200,

        /// <summary>編集モードの切り替え</summary>
        ModeSwitch = 0x400,

        /// <summary>モードレスダイアログ</summary>
        NonModalDialog = 0x800,

        /// <summary>保存</summary>
        Save = 0x1000,

        /// <summary>構造の再解析</summary>
        ReanalyzeStructure = 0x2000,

        /// <summary>検索</summary>
        Search = 0x4000,

        /// <summary>パスワード付き文書を開く</summary>
        OpenPassword = 0x8000,
    }
}
