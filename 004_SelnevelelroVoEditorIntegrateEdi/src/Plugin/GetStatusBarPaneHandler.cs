using System.Windows;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Plugin
{
    /// <summary>
    /// ステータスバーペインのビューを取得する処理
    /// </summary>
    /// <returns>ステータスバーペインのビュー</returns>
    public delegate FrameworkElement GetStatusBarPaneHandler();
}
