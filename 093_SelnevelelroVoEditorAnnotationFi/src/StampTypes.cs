namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// スタンプ形式 (StampType 要素)。<br/>
    /// The form of a stamp, written as its StampType element.
    /// </summary>
    public enum StampTypes
    {
        /// <summary>テキストスタンプ</summary>
        TextStamp,

        /// <summary>イメージスタンプ</summary>
        ImageStamp,

        /// <summary>日付スタンプ</summary>
        DateStamp,

        /// <summary>データ印 (横書き)</summary>
        DateSealStamp,

        /// <summary>氏名印 (縦書き)</summary>
        NameSealStamp,
    }
}
