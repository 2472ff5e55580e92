using System.Windows;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Plugin
{
    /// <summary>
    /// 作業ウィンドウのビューを取得する処理
    /// </summary>
    /// <returns>作業ウィンドウのビュー</returns>
    public delegate FrameworkElement GetWorkPaneHandler();
}
