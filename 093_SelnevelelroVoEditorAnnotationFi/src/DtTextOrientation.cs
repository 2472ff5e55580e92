namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// スタンプの文字方向 (TextOrientation 要素)。<br/>
    /// The text direction of a text stamp; None when the stamp has none.
    /// </summary>
    public enum DtTextOrientation
    {
        /// <summary>指定なし</summary>
        None,

        /// <summary>横書き</summary>
        Horizontal,

        /// <summary>縦書き</summary>
        Vertical,
    }
}
