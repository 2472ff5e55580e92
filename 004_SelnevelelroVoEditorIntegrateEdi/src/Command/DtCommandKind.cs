namespace Selnevel.elroVo.Editor.Integrate.Editor.Command
{
    /// <summary>
    /// 編集コマンドの種別 (CDtUndoRedoEditResult.CommandKind)。CDtCommandViewModelUpdaterManager が種別ごとにビューモデルを更新する。
    /// </summary>
    public enum DtCommandKind
    {
        /// <summary>なし</summary>
        None,

        /// <summary>白紙ページ挿入</summary>
        BlankPageInsert,

        /// <summary>ページ削除</summary>
        PageDelete,

        /// <summary>ページ移動</summary>
        PageMove,

        /// <summary>ページ移動 (コピー)</summary>
        PageMoveCopy,

        /// <summary>ページ回転</summary>
        PageRotate,

        /// <summary>ページ貼り付け</summary>
        PastePages,

        /// <summary>ページ切り取り</summary>
        Cut,

        /// <summary>他のエディタからのページ移動</summary>
        OtherEditorMovePage,

        /// <summary>画像補正</summary>
        ImageCorrect,

        /// <summary>注釈編集</summary>
        Annotation,
    }
}
