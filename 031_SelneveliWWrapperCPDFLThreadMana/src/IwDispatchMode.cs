namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
    /// <summary>
    /// スレッドディスパッチモード
    /// </summary>
    public enum IwDispatchMode : int
    {
        /// <summary>
        /// CPDFL専用スレッド
        /// </summary>
        OriginalThread = 0,

        /// <summary>
        /// 呼び出しスレッド
        /// </summary>
        CallThread = 1,
    }
}
