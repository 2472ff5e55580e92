namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    /// <summary>
    /// 全画面表示の開始ページ
    /// </summary>
    public enum DtFullScreenStartType
    {
        /// <summary>最初のページから</summary>
        Beginning,

        /// <summary>現在のページから</summary>
        Current,
    }
}
