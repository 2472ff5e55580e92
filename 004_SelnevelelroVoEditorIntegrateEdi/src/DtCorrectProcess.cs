namespace Selnevel.elroVo.Editor.Integrate.Editor
{
    /// <summary>
    /// 画像補正の処理
    /// </summary>
    public enum DtCorrectProcess
    {
        /// <summary>すべての補正</summary>
        All,

        /// <summary>自動回転</summary>
        AutoRotate,

        /// <summary>黒枠除去</summary>
        BlackBorder,

        /// <summary>傾き補正</summary>
        Deskew,

        /// <summary>ノイズ除去</summary>
        Depskle,
    }
}
