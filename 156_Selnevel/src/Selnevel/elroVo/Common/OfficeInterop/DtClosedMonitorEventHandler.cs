namespace Selnevel.elroVo.Common.OfficeInterop
{
    /// <summary>
    /// 閉じる監視イベント: the watched file was let go of (i_exception null) or the watch failed
    /// (i_exception a CDtClosedMonitorException holding the cause).
    /// </summary>
    /// <param name="i_filePath">監視したファイルのパス</param>
    /// <param name="i_exception">監視失敗時の例外、正常時null</param>
    public delegate void DtClosedMonitorEventHandler(string i_filePath, System.Exception i_exception);
}
