using System.Windows;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Plugin
{
    /// <summary>
    /// ナビゲーションタブのビューを取得する処理
    /// </summary>
    /// <returns>ナビゲーションタブのビュー</returns>
    public delegate FrameworkElement GetNavigationTabHandler();
}
