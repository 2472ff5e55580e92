namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// スタンプブロックの配置 (BlockData/Align 要素)。PDFモデルの DtTextStampAlignment と同じ並び。<br/>
    /// The alignment of a stamp block, in the order of the PDF model's DtTextStampAlignment.
    /// </summary>
    public enum DtStampAlignType
    {
        /// <summary>未指定</summary>
        None,

        /// <summary>中央</summary>
        Center,

        /// <summary>左</summary>
        Left,

        /// <summary>右</summary>
        Right,

        /// <summary>上</summary>
        Top,

        /// <summary>下</summary>
        Bottom,
    }
}
