namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// フォルダカラー設定の失敗の詳細 (<see cref="Selnevel.elroVo.Browser.Common.CDtResultData.DetailData"/>)。
    /// </summary>
    public enum DtColorResultType
    {
        /// <summary>
        /// エラー (メッセージを表示する)
        /// </summary>
        Error,

        /// <summary>
        /// 対象がカラーを持たない (メッセージを表示しない)
        /// </summary>
        TargetNotHavingColor,
    }
}
