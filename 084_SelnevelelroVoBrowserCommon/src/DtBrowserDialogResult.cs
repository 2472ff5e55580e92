namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ブラウザダイアログの応答結果 (<see cref="IDtBrowserDialog.ShowBrowserDialog(bool)"/>)。
    /// </summary>
    public enum DtBrowserDialogResult
    {
        /// <summary>
        /// 結果なし
        /// </summary>
        None,

        /// <summary>
        /// OK
        /// </summary>
        OK,

        /// <summary>
        /// キャンセル
        /// </summary>
        Cancel,
    }
}
