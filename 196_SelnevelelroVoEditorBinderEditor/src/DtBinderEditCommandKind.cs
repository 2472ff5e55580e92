namespace Selnevel.elroVo.Editor.Binder.Editor
{
    /// <summary>
    /// バインダーで実行した編集操作の種別
    /// (CDtBinderUndoRedoEditResult が Integrate の DtCommandKind と相互に変換し、
    ///  再選択・変更通知の解析で分岐に使う)
    /// </summary>
    public enum DtBinderEditCommandKind
    {
        /// <summary>編集操作なし（Integrate の種別に対応が無い場合も含む）</summary>
        None = 0,

        /// <summary>白紙ページの挿入</summary>
        InsertBlankPage,

        /// <summary>削除</summary>
        Delete,

        /// <summary>切り取り</summary>
        Cut,

        /// <summary>貼り付け</summary>
        Paste,

        /// <summary>ページの回転</summary>
        Rotate,

        /// <summary>画像補正</summary>
        ImageCorrect,

        /// <summary>ドラッグ＆ドロップによる移動</summary>
        MoveDragDrop,

        /// <summary>ドラッグ＆ドロップによる複製</summary>
        CopyDragDrop,

        /// <summary>ページの分割</summary>
        Divide,

        /// <summary>章の分割</summary>
        DivideChapter,

        /// <summary>新規章の作成</summary>
        CreateNewChapter,

        /// <summary>章名の変更</summary>
        RenameChapter,

        /// <summary>目次の更新</summary>
        UpdateContents,

        /// <summary>オブジェクトレイアウトの統合</summary>
        MergeObjectLayout,
    }
}
