namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Browserプロセスが IPC で公開するリモートオブジェクト (<see cref="CDtBrowserUtility.GetBrowserRemotoObject"/>)。
    /// </summary>
    public interface IDtBrowserRemotoObjectInterface
    {
        /// <summary>
        /// Browserプロセスの応答を確認します。
        /// </summary>
        /// <returns>応答できる場合 true</returns>
        bool PingBrowserProcess();
    }
}
