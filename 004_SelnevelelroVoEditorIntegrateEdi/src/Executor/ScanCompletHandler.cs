namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    /// <summary>
    /// スキャン完了時の処理
    /// </summary>
    /// <param name="i_result">スキャン実行結果</param>
    public delegate void ScanCompletHandler(DtImageScanRunResult i_result);
}
