namespace Selnevel.elroVo.Editor.Integrate.Editor.ThreadControl
{
    /// <summary>
    /// 処理の実行開始タイミング
    /// </summary>
    public enum DtStartTiming
    {
        /// <summary>Start が呼ばれた後に開始する (優先グループ)</summary>
        Manual,

        /// <summary>登録後すぐに実行可能 (優先グループ)</summary>
        Immediate,

        /// <summary>登録後すぐに実行可能 (通常グループ: 優先グループの後)</summary>
        Arbitrary,
    }
}
