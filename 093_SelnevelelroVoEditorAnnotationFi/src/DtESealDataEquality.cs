namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// 印影情報の比較結果。<br/>
    /// Which groups of two e-seals' data are equal.
    /// </summary>
    [System.Flags]
    public enum DtESealDataEquality
    {
        /// <summary>一致なし</summary>
        None = 0,

        /// <summary>属性 (種別、形式、表示) が一致</summary>
        Attributes = 1,

        /// <summary>内容 (名称、テキスト、フォント、枠、不透明度、画像、日付) が一致</summary>
        InnerData = 2,

        /// <summary>すべて一致</summary>
        All = Attributes | InnerData,
    }
}
