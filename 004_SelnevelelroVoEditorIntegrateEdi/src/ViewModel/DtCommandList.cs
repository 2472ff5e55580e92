namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// 編集モードが設定するコマンドの一覧 (CommandBindingsList のキーは列挙値の名前)
    /// </summary>
    public enum DtCommandList
    {
        /// <summary>コピー</summary>
        Copy,
        /// <summary>切り取り</summary>
        Cut,
        /// <summary>削除</summary>
        Delete,
        /// <summary>すべて選択</summary>
        SelectAll,
        /// <summary>Escキー押下</summary>
        EscKeyDown,
        /// <summary>コンテキストメニューを開く</summary>
        ContextMenuOpening,
        /// <summary>コンテキストメニューを閉じる</summary>
        ContextMenuClosing,
        /// <summary>キーボードフォーカス喪失</summary>
        LostKeyboardFocus,
        /// <summary>マウスが入った</summary>
        MouseEnter,
        /// <summary>マウスが出た</summary>
        MouseLeave,
        /// <summary>マウス移動</summary>
        MouseMoveCommand,
        /// <summary>キーボードフォーカス取得前</summary>
        PreviewGotKeyboardFocus,
        /// <summary>キー押下前</summary>
        PreviewKeyDown,
        /// <summary>キー解放前</summary>
        PreviewKeyUp,
        /// <summary>マウス左ボタン押下前</summary>
        PreviewMouseLeftButtonDown,
        /// <summary>マウス左ボタン解放前</summary>
        PreviewMouseLeftButtonUp,
        /// <summary>マウス移動前</summary>
        PreviewMouseMove,
        /// <summary>マウス右ボタン押下前</summary>
        PreviewMouseRightButtonDown,
        /// <summary>マウス右ボタン解放前</summary>
        PreviewMouseRightButtonUp,
        /// <summary>マウスホイール前</summary>
        PreviewMouseWheelCommand,
        /// <summary>スクロール変更</summary>
        ScrollChanged,
        /// <summary>ページ回転</summary>
        RotatePage,
        /// <summary>画像の90度回転</summary>
        RotateImage90,
        /// <summary>コンテキストメニュー表示</summary>
        ShowContextMenu,
        /// <summary>注釈の並べ替え</summary>
        AnnotationReorder,
        /// <summary>プロパティ表示</summary>
        DisplayProperty,
        /// <summary>新規データのドロップ</summary>
        DropNewData,
        /// <summary>注釈の全表示モード切り替え</summary>
        SwitchAnnotationAllDisplayMode,
        /// <summary>注釈の削除</summary>
        DeleteAnnotationCommand,
        /// <summary>編集メニューの削除</summary>
        DeleteEditMenu,
        /// <summary>編集メニューのすべて選択</summary>
        SelectAllEditMenu,
        /// <summary>UIフィールドの削除</summary>
        DeleteUIField,
        /// <summary>すべてのフィールドを選択</summary>
        SelectAllFields,
        /// <summary>作業領域: コンテキストメニューを開く</summary>
        WorkAreaContextMenuOpening,
        /// <summary>作業領域: ドラッグが入った</summary>
        WorkAreaDragEnter,
        /// <summary>作業領域: ドラッグが出た</summary>
        WorkAreaDragLeave,
        /// <summary>作業領域: ドラッグ中</summary>
        WorkAreaDragOver,
        /// <summary>作業領域: ドロップ</summary>
        WorkAreaDrop,
        /// <summary>作業領域: キー押下</summary>
        WorkAreaKeyDown,
        /// <summary>作業領域: キーボードフォーカス喪失</summary>
        WorkAreaLostKeyboardFocus,
        /// <summary>作業領域: マウスが入った</summary>
        WorkAreaMouseEnter,
        /// <summary>作業領域: マウスが出た</summary>
        WorkAreaMouseLeave,
        /// <summary>作業領域: マウス左ボタン押下</summary>
        WorkAreaMouseLeftButtonDown,
        /// <summary>作業領域: マウス左ボタン解放</summary>
        WorkAreaMouseLeftButtonUp,
        /// <summary>作業領域: マウス移動</summary>
        WorkAreaMouseMove,
        /// <summary>作業領域: マウス右ボタン押下</summary>
        WorkAreaMouseRightButtonDown,
    }
}
