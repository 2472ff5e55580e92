namespace Selnevel.elroVo.Editor.Annotation.FileControl.StampXmlExtensions
{
    /// <summary>
    /// スタンプの編集状態 (作業用スタンプファイルの Stamp 要素の子要素名)。<br/>
    /// The edit marks a stamp carries in the working copy until MergeStampData folds them into the user file.
    /// </summary>
    public enum StampEdits
    {
        /// <summary>新規登録</summary>
        Registered,

        /// <summary>削除</summary>
        Removed,

        /// <summary>移動</summary>
        Moved,

        /// <summary>変更</summary>
        Modified,

        /// <summary>表示状態の変更</summary>
        Visibility,

        /// <summary>エクスポート済み (元のスタンプIDを StampId 属性に持つ)</summary>
        Exported,
    }
}
