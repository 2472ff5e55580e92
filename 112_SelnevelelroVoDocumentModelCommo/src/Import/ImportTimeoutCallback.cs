namespace Selnevel.elroVo.DocumentModel.Common.Import
{
    /// <summary>
    /// 取込み時のファイル変換がタイムアウトしたときに呼ばれるコールバック。
    /// 呼ばれた側は io_eventArgs にタイムアウト後の処理を設定して返す。
    /// </summary>
    /// <param name="io_eventArgs">タイムアウトイベントデータ</param>
    public delegate void ImportTimeoutCallback(CDtTimeoutEventArgs io_eventArgs);
}
