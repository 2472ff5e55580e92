namespace Selnevel.elroVo.Editor.Annotation.FileControl.ESealXmlExtensions
{
    /// <summary>
    /// 印影の編集状態 (作業用印影ファイルの ESeal 要素の子要素名)。<br/>
    /// The edit marks an e-seal carries in the working copy until MergeESealData folds them into the user file.
    /// </summary>
    public enum ESealEdits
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

        /// <summary>エクスポート済み (元の印影IDを ESealId 属性に持つ)</summary>
        Exported,
    }
}
