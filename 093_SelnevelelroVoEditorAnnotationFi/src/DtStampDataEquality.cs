namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// スタンプ情報の比較結果。<br/>
    /// Which groups of two stamps' data are equal.
    /// </summary>
    [System.Flags]
    public enum DtStampDataEquality
    {
        /// <summary>一致なし</summary>
        None = 0,

        /// <summary>属性 (種別、形式、表示、文字方向) が一致</summary>
        Attributes = 1,

        /// <summary>内容 (ブロック、枠、名称、不透明度、画像、日付) が一致</summary>
        InnerData = 2,

        /// <summary>すべて一致</summary>
        All = Attributes | InnerData,
    }
}
