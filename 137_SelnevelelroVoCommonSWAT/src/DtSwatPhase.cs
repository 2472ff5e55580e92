namespace Selnevel.elroVo.Common.SWAT
{
    /// <summary>
    /// 処理フェーズ
    /// </summary>
    public enum DtSwatPhase
    {
        /// <summary>
        /// 未定義
        /// </summary>
        None,

        /// <summary>
        /// ページ処理フェーズ
        /// </summary>
        PageProcess,

        /// <summary>
        /// 出力処理フェーズ
        /// </summary>
        OutputProcess
    }
}
