using System.Windows;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Controls.Common
{
    /// <summary>
    /// ItemsControl.PrepareContainerForItemOverride の呼び出しデリゲート
    /// </summary>
    /// <param name="element">コンテナ対象になる要素</param>
    /// <param name="item">コンテナに追加するアイテム</param>
    public delegate void PrepareContainerForItemOverrideDelegate(DependencyObject element, object item);
}
