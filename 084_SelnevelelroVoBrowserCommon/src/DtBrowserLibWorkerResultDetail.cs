namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 共通ダイアログの保存などのバックグラウンド処理の結果の詳細 (<see cref="CDtResultData.DetailData"/>)。
    /// </summary>
    public enum DtBrowserLibWorkerResultDetail
    {
        /// <summary>
        /// 保存したファイルがキャビネットに存在しない (アップロードは行われていない)
        /// </summary>
        SavefileNotExists,
    }
}
