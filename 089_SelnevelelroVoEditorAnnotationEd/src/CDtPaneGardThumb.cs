/*
 * An invisible, focusable Thumb that marks its own key-down, mouse-down and context-menu-opening
 * events as handled, so ancestor elements' ordinary handlers do not receive them; DeleteEvent
 * detaches the three handlers again.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Selnevel.elroVo.Editor.Annotation.Editor
{
    internal class CDtPaneGardThumb : Thumb
    {
        public CDtPaneGardThumb()
        {
            // Opacity 0 hides the thumb while it still takes part in hit testing and keyboard
            // focus; a null FocusVisualStyle suppresses the focus rectangle.
            this.Opacity = 0;
            this.Focusable = true;
            this.FocusVisualStyle = null;
            this.KeyDown += new KeyEventHandler(this.rect_KeyDown);
            this.MouseDown += new System.Windows.Input.MouseButtonEventHandler(this.rect_MouseDown);
            this.ContextMenuOpening += new ContextMenuEventHandler(this.rect_ContextMenuOpening);
        }
        internal void DeleteEvent()
        {
            // Removing a newly created delegate works because delegates compare equal by target
            // and method, so these lines detach the handlers added in the constructor.
            this.KeyDown -= new KeyEventHandler(this.rect_KeyDown);
            this.MouseDown -= new System.Windows.Input.MouseButtonEventHandler(this.rect_MouseDown);
            this.ContextMenuOpening -= new ContextMenuEventHandler(this.rect_ContextMenuOpening);
        }

        /// <summary>
        /// コンテキストメニュー 代替イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rect_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // メニューを非表示する。
            e.Handled = true;
        }

        /// <summary>
        /// クリック 代替イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rect_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// キー押下 代替イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rect_KeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }
    }
}
