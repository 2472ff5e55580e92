namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// スタンプの枠形状 (ShapeData/Box 要素)。PDFモデルの StampBoxTypes と同じ並び。<br/>
    /// The frame of a stamp, in the order of the PDF model's StampBoxTypes; Text is the group kind the
    /// upgrade writes for the 3.x stamps it converts.
    /// </summary>
    public enum StampBoxes
    {
        /// <summary>枠なし</summary>
        None,

        /// <summary>丸</summary>
        Round,

        /// <summary>四角</summary>
        Square,

        /// <summary>楕円</summary>
        Oval,

        /// <summary>角丸四角</summary>
        RoundSquare,

        /// <summary>テキスト (3.x のグループ種別)</summary>
        Text,
    }
}
