namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// 遅延タイマー管理のインターフェース
    /// </summary>
    public interface IDtDelayManager
    {
        /// <summary>
        /// 遅延タイマーを再開する
        /// </summary>
        /// <param name="i_delayType">遅延の種類</param>
        void RestartDelayTimer(DtDelayType i_delayType);

        /// <summary>
        /// 遅延タイマーを停止する
        /// </summary>
        /// <param name="i_delayType">遅延の種類</param>
        void StopDelayTimer(DtDelayType i_delayType);

        /// <summary>
        /// 遅延タイマーの間隔を設定する
        /// </summary>
        /// <param name="i_delayType">遅延の種類</param>
        /// <param name="i_interval">間隔（ミリ秒）</param>
        void SetDeleyInterval(DtDelayType i_delayType, int i_interval);
    }
}
