namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// スタンプブロックの種別 (BlockData/BlockType 要素)。<br/>
    /// The kind of a stamp block: a text line, or the framed middle line of a date seal.
    /// </summary>
    public enum DtStampBlockType
    {
        /// <summary>未指定</summary>
        None,

        /// <summary>テキストのブロック</summary>
        TextBlock,

        /// <summary>枠で囲んだ中段のブロック</summary>
        RectangleBlock,
    }
}
