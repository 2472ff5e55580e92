namespace Selnevel.elroVo.Editor.Integrate.Editor
{
    /// <summary>
    /// スキャン画像の回転
    /// </summary>
    public enum DtScanImageRotate
    {
        /// <summary>回転しない</summary>
        NoRotate,

        /// <summary>偶数番目のページを180度回転する</summary>
        Rotate,
    }
}
