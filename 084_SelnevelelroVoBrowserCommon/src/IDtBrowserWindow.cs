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

        /// <summary>
        /// ファイルリストペインのコントロール
        /// </summary>
        System.Windows.Controls.UserControl FileListViewPaneControl { get; }
    }
}
