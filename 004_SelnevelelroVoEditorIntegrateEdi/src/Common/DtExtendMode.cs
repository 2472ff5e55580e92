namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// 作業ウィンドウの操作モード
    /// </summary>
    public enum DtExtendMode
    {
        /// <summary>通常</summary>
        NormalMode,

        /// <summary>つかみ (スクロール) モード</summary>
        GrabMode,
    }
}
