using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// A tool bar button control (normal, toggle, popup, split or menu button) that
    /// CDtToolBarButtonInitializer fills from its CDtToolBarButtonInfo.
    /// </summary>
    public interface IDtToolBarButton : IDisposable
    {
        /// <summary>
        /// Text of the button.
        /// </summary>
        TextBlock ToolBarContent { get; }

        /// <summary>
        /// Image of the button.
        /// </summary>
        Image ToolBarImageData { get; }

        /// <summary>
        /// The button that carries the command and the tool tip.
        /// </summary>
        ButtonBase ToolBarButtonBase { get; }

        /// <summary>
        /// ボタン名の表示状態
        /// </summary>
        System.Windows.Visibility ToolBarTextVisibility { get; set; }
    }
}
