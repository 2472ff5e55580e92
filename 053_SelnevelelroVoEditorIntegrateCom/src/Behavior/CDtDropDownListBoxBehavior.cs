/*
 * Makes a ListBox act as the open part of a drop-down: its Visibility is the open state, and
 * hiding it closes the list. Three actions close the list and copy its selection into the
 * behavior's SelectedItem, which is the committed value: Enter, a left-button release on the list,
 * or a mouse-down that reaches the owning window. Escape, or focus leaving to anything other than
 * a list item, closes the list without committing. Each time the list becomes visible,
 * SelectedItem is cleared, so committing the same item again still counts as a change for
 * bindings.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Behavior
{
    /// <summary>
    /// リストボックスのプルダウン化ビヘイビア
    /// </summary>
    public class CDtDropDownListBoxBehavior : CDtBehaviorBase<ListBox>
    {
        /// <summary>
        /// 選択中アイテム用の依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(CDtDropDownListBoxBehavior));

        /// <summary>
        /// 選択中アイテム
         /// </summary>
        public object SelectedItem
        {
            get
            {
                return base.GetValue(SelectedItemProperty);
            }
            set
            {
                base.SetValue(SelectedItemProperty, value);
            }
        }

        /// <summary>
        /// キャンセルフォーカス要素用の依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty CancelFocusElementProperty =
            DependencyProperty.Register("CancelFocusElement", typeof(UIElement), typeof(CDtDropDownListBoxBehavior));

        /// <summary>
        /// キャンセルフォーカス要素
         /// </summary>
        public UIElement CancelFocusElement
        {
            get
            {
                return (UIElement)base.GetValue(CancelFocusElementProperty);
            }
            set
            {
                base.SetValue(CancelFocusElementProperty, value);
            }
        }

        /// <summary>
        /// コントロールにアタッチしたときに呼ばれます
        /// </summary>
        /// <param name="i_element">アタッチ対象要素</param>
        protected override void AttachedOverride(ListBox i_element)
        {
            // A null element means nothing is hooked.
            if (i_element != null)
            {
                i_element.PreviewLostKeyboardFocus += this.previewLostKeyboardFocusEventHandler;
                i_element.KeyDown += this.keyDownEventHandler;
                i_element.MouseLeftButtonUp += this.mouseLeftButtonUpEventHandler;
                i_element.SelectionChanged += this.selectionChangedEventHandler;
                i_element.IsVisibleChanged += this.isVisibleChangedEventHandler;
                // The owning window is looked up at attach time. If the list is not yet in a
                // window, the window-wide mouse-down handler is never added.
                Window o_owner = Window.GetWindow(i_element);
                if (o_owner != null)
                {
                    o_owner.MouseDown += this.ownerMouseDown;
                }
            }
        }

        /// <summary>
        /// コントロールからデタッチしているときに呼ばれます
        /// </summary>
        /// <param name="i_element">デタッチ対象要素</param>
        protected override void DetachingOverride(ListBox i_element)
        {
            if (i_element != null)
            {
                i_element.PreviewLostKeyboardFocus -= this.previewLostKeyboardFocusEventHandler;
                i_element.KeyDown -= this.keyDownEventHandler;
                i_element.MouseLeftButtonUp -= this.mouseLeftButtonUpEventHandler;
                i_element.SelectionChanged -= this.selectionChangedEventHandler;
                i_element.IsVisibleChanged -= this.isVisibleChangedEventHandler;
                // Removal uses the window found at detach time, so the mouse-down handler is
                // removed only if the list is still in the window it was attached under.
                Window o_owner = Window.GetWindow(i_element);
                if (o_owner != null)
                {
                    o_owner.MouseDown -= this.ownerMouseDown;
                }
            }
        }

        /// <summary>
        /// フォーカス損失前イベントハンドラー
        /// </summary>
        /// <param name="i_sender">イベント送信者(ListBox)</param>
        /// <param name="i_e">イベント引数</param>
        private void previewLostKeyboardFocusEventHandler(object i_sender, KeyboardFocusChangedEventArgs i_e)
        {
            ListBox o_listBox = i_sender as ListBox;
            if (o_listBox != null)
            {
                // Focus moving between the list's own items keeps it open. Any other target,
                // including null, hides the list without touching SelectedItem.
                ListBoxItem o_listBoxItem = i_e.NewFocus as ListBoxItem;
                if (o_listBoxItem == null)
                {
                    o_listBox.Visibility = System.Windows.Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// キーダウンイベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベント送信者</param>
        /// <param name="i_e">引数</param>
        private void keyDownEventHandler(object i_sender, KeyEventArgs i_e)
        {
            // While the list is open, every key is marked handled first so it goes no further. The
            // Alt branch below undoes this for Alt combinations.
            if (this.AssociatedObject.Visibility == System.Windows.Visibility.Visible)
            {
                i_e.Handled = true;
            }

            if (i_e.Key == Key.Return)
            {
                // Enter commits only while the list is open; when the list is hidden it does
                // nothing.
                if (this.AssociatedObject.Visibility == System.Windows.Visibility.Visible)
                {
                    this.AssociatedObject.Visibility = System.Windows.Visibility.Hidden;
                    this.SelectedItem = this.AssociatedObject.SelectedItem;
                }
            }
            else if (i_e.Key == Key.Escape)
            {
                // Escape hides the list even if it is already hidden and leaves SelectedItem
                // unchanged.
                this.AssociatedObject.Visibility = System.Windows.Visibility.Hidden;
                if (this.CancelFocusElement != null)
                {
                    this.CancelFocusElement.Focus();
                }
            }
            else if (i_e.Key == Key.Tab)
            {
                ListBoxItem o_focuseListBoxItem = Keyboard.FocusedElement as ListBoxItem;
                int o_focusedIndex = -1;
                if (o_focuseListBoxItem != null)
                {
                    // Finds the focused index by comparing each item with the focused container's
                    // Content. If nothing matches, the loop ends on the last index.
                    foreach (object o_item in this.AssociatedObject.Items)
                    {
                        o_focusedIndex++;
                        if (o_focuseListBoxItem.Content.Equals(o_item))
                        {
                            break;
                        }
                    }
                }

                int o_nextIndex = 0;
                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                {
                    o_nextIndex = o_focusedIndex - 1;
                }
                else
                {
                    o_nextIndex = o_focusedIndex + 1;
                }

                // Example with three items: Tab from index 2 gives 3, which wraps to 0, and
                // Shift+Tab from 0 gives -1, which wraps to 2. With no item focused, the index
                // stays -1, so Tab goes to 0 and Shift+Tab gives -2, which wraps to the last item.
                if (o_nextIndex < 0)
                {
                    o_nextIndex = this.AssociatedObject.Items.Count - 1;
                }
                else if (o_nextIndex >= this.AssociatedObject.Items.Count)
                {
                    o_nextIndex = 0;
                }

                // Only keyboard focus moves here; the list's selection and SelectedItem are
                // unchanged.
                setFocusListBoxItem(this.AssociatedObject, this.AssociatedObject.Items[o_nextIndex]);
            }
            else if (Keyboard.Modifiers.HasFlag(ModifierKeys.Alt))
            {
                // Alt combinations are released again while the list is open, so they keep routing
                // to other handlers.
                if (this.AssociatedObject.Visibility == Visibility.Visible)
                {
                    // Alt併用のキー操作は処理済みにしない
                    i_e.Handled = false;
                }
            }
        }

        /// <summary>
        /// マウス左ボタン離したときのイベントハンドラー
        /// </summary>
        /// <param name="i_sender">イベント送信者(ListBox)</param>
        /// <param name="i_e">イベント引数</param>
        private void mouseLeftButtonUpEventHandler(object i_sender, MouseButtonEventArgs i_e)
        {
            if (this.AssociatedObject.Visibility == System.Windows.Visibility.Visible)
            {
                this.AssociatedObject.Visibility = System.Windows.Visibility.Hidden;
                this.SelectedItem = this.AssociatedObject.SelectedItem;
            }
        }

        /// <summary>
        /// 選択アイテム変更イベントハンドラー
        /// </summary>
        /// <param name="i_sender">イベント送信者</param>
        /// <param name="i_e">イベント引数</param>
        private void selectionChangedEventHandler(object i_sender, SelectionChangedEventArgs i_e)
        {
            // Keeps keyboard focus on the newly selected item's container. Later Tab presses start
            // from that item, and focus staying on a list item keeps the list open.
            setFocusListBoxItem(this.AssociatedObject, this.AssociatedObject.SelectedItem);
        }

        /// <summary>
        /// 親ウィンドウマウスダウンハンドラー
        /// </summary>
        /// <param name="sender">イベント送信者(Window)</param>
        /// <param name="e">イベント引数</param>
        private void ownerMouseDown(object sender, MouseButtonEventArgs e)
        {
            // A mouse-down anywhere in the window that bubbles up to it commits and closes an open
            // list.
            if (this.AssociatedObject.Visibility == System.Windows.Visibility.Visible)
            {
                this.AssociatedObject.Visibility = System.Windows.Visibility.Hidden;
                this.SelectedItem = this.AssociatedObject.SelectedItem;
            }
        }

        /// <summary>
        /// IsVisibleChanged処理
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベント引数</param>
        private void isVisibleChangedEventHandler(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool o_isVisibility = (bool)e.NewValue;
            if (o_isVisibility)
            {
                // Only opening clears SelectedItem; closing leaves it as committed.
                this.SelectedItem = null;
            }
        }

        /// <summary>
        /// リストボックスアイテムにフォーカスを設定します
        /// </summary>
        /// <param name="i_listBox">リストボックス</param>
        /// <param name="i_targetItem">対象アイテム</param>
        private static void setFocusListBoxItem(ListBox i_listBox, object i_targetItem)
        {
            if (i_targetItem != null)
            {
                foreach (object o_item in i_listBox.Items)
                {
                    DependencyObject o_dependencyObj = i_listBox.ItemContainerGenerator.ContainerFromItem(o_item);
                    // Items match by reference, not Equals. Items without a generated container
                    // (null) are skipped, so an item whose container has not been generated
                    // receives no focus.
                    if (o_dependencyObj != null && o_item == i_targetItem)
                    {
                        Keyboard.Focus(o_dependencyObj as ListBoxItem);
                        break;
                    }
                }
            }
        }
    }
}
