namespace Selnevel.elroVo.DocumentModel.PDFModel.Variable
{
    /// <summary>
    /// 描画する図形の種類
    /// </summary>
    public enum DtDrawType
    {
        /// <summary>基底（種類未設定）</summary>
        Base,
        /// <summary>線</summary>
        Line,
        /// <summary>矩形</summary>
        Rect,
        /// <summary>文字</summary>
        Glyph,
    }
}
