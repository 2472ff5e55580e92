namespace Selnevel.elroVo.Editor.Integrate.Editor
{
    /// <summary>
    /// 作業ウィンドウの表示倍率の決め方 (ウィンドウ設定 ZoomMode に数値で保存される)
    /// </summary>
    public enum DtZoomModes
    {
        /// <summary>未設定</summary>
        None = 0,

        /// <summary>ページ全体 (ウィンドウ設定の初期値)</summary>
        PageAll = 1,

        /// <summary>幅に合わせる</summary>
        StandardsWidth = 2,

        /// <summary>選択した倍率</summary>
        Select = 3,

        /// <summary>入力した倍率</summary>
        CustomInputZoom = 4,
        /// <summary>等倍</summary>
        ActualSize = 5,
        /// <summary>高さに合わせる</summary>
        StandardsHeight = 6,
    }
}
