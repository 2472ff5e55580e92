namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ブラウザのウィンドウ (<see cref="CDtBrowserCheckUtility.IsWindowExceptSearchInOwnedWindows"/>)。
    /// </summary>
    public interface IDtBrowserWindow
    {
        /// <summary>
        /// ブラウザ画面の種類
        /// </summary>
        DtBrowserType Type { get; }
    }
}
