namespace Selnevel.elroVo.Browser.BrowserLib
{
    /// <summary>
    /// バックグラウンドワーカー モードの定義です。
    /// </summary>
    public enum DtExportBackgroundWorkerMode
    {
        /// <summary>
        /// 初期値
        /// </summary>
        None = 0,

        /// <summary>
        /// 直列でエクスポートを行う
        /// </summary>
        Serial = 1,

        /// <summary>
        /// 並列でエクスポートを行う
        /// </summary>
        Parallel = 2,

        /// <summary>
        /// 元ファイルを上書き保存
        /// </summary>
        OverwriteOriginalFile = 3,

        /// <summary>
        /// 同名ファイルは上書き保存
        /// </summary>
        OverwriteSameFileName = 4,

        /// <summary>
        /// 上書き保存しない
        /// </summary>
        NotOverwrite = 5,
    }
}
