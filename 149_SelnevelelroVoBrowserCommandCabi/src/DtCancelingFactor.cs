namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// キャンセルされた処理の要因 (<see cref="Selnevel.elroVo.Browser.Common.CDtResultData.DetailData"/>)。
    /// </summary>
    public enum DtCancelingFactor
    {
        /// <summary>
        /// キャンセルボタンが押された
        /// </summary>
        CancelButton,

        /// <summary>
        /// 処理対象がない
        /// </summary>
        TargetIsNothing,

        /// <summary>
        /// ファイルはアップロード済み
        /// </summary>
        HaveBeenUploadedFile,
    }
}
