using System;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// 編集コマンドの使用不可状態提供機能 (組み合わせ可)
    /// </summary>
    [Flags]
    public enum DtEditRelayCommandFunction
    {
        /// <summary>指定なし</summary>
        None = 0x0000,

        /// <summary>編集</summary>
        Edit = 0x0001,

        /// <summary>表示のみ</summary>
        DisplayOnly = 0x0002,

        /// <summary>ボタン</summary>
        Button = 0x0004,

        /// <summary>編集モード中も許可</summary>
        AllowEditingMode = 0x0008,

        /// <summary>画面更新可能な場合のみ使用可</summary>
        CanUpdateView = 0x0010,

        /// <summary>実行前に編集を確定する</summary>
        FixEditing = 0x0020,

        /// <summary>結合オブジェクト設定</summary>
        MergingObjectSetting = 0x0040,

        /// <summary>注釈編集</summary>
        EditAnnotation = 0x0080,

        /// <summary>ドキュメントが編集可能でない (使用不可)</summary>
        DocumentCastIsEditable = 0x0100,
    }
}
