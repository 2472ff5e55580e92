using System.Windows;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Plugin
{
    /// <summary>
    /// プロパティペインのビューを取得する処理
    /// </summary>
    /// <returns>プロパティペインのビュー</returns>
    public delegate FrameworkElement GetPropertyPaneHandler();
}
