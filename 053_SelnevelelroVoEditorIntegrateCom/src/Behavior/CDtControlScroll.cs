/*
 * Two attached properties turn a bound value into a one-shot scroll request on a list control.
 * Setting ScrollIntoView on a ListBox scrolls that item into view. Setting ScrollToTopIndex on a
 * ListView moves its inner ScrollViewer to that vertical offset. Each change callback acts once
 * and then writes its property back to its idle value, null or -1. Both properties bind two-way by
 * default, so that reset also flows back to the bound source and the same request can be raised
 * again later.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Behavior
{
    /// <summary>
    /// ビヘイビア：リスト系コントロールのスクロール制御
    /// </summary>
    public static class CDtControlScroll
    {
        #region 公開プロパティ
        /// <summary>
        /// 依存プロパティ：表示位置までスクロールするアイテム
        /// </summary>
        public static readonly DependencyProperty ScrollIntoViewProperty =
            DependencyProperty.RegisterAttached(
            "ScrollIntoView", typeof(object), typeof(CDtControlScroll),
            new FrameworkPropertyMetadata {
                DefaultValue = null,
                PropertyChangedCallback = new PropertyChangedCallback(scrollIntoViewChanged),
                BindsTwoWayByDefault = true,
            }
            );
        /// <summary>
        /// 表示位置までスクロールするアイテムを取得する
        /// </summary>
        /// <param name="i_obj">対象コントロール</param>
        /// <returns>アイテム</returns>
        public static object GetScrollIntoView(DependencyObject i_obj)
        {
            // A null target reads as "no pending item" instead of throwing.
            if (i_obj != null)
            {
                return i_obj.GetValue(ScrollIntoViewProperty);
            }
            return null;
        }
        /// <summary>
        /// 表示位置までスクロールするアイテムを設定する
        /// </summary>
        /// <param name="i_obj">対象コントロール</param>
        /// <param name="i_value">アイテム</param>
        public static void SetScrollIntoView(DependencyObject i_obj, object i_value)
        {
            // A null target is ignored, so no request is stored and no scroll happens.
            if (i_obj != null)
            {
                i_obj.SetValue(ScrollIntoViewProperty, i_value);
            }
        }
        #endregion

        #region 公開プロパティ
        /// <summary>
        /// 依存プロパティ：先頭に表示する行のインデックス
        /// </summary>
        public static readonly DependencyProperty ScrollToTopIndexProperty =
            DependencyProperty.RegisterAttached(
            "ScrollToTopIndex", typeof(int), typeof(CDtControlScroll),
            new FrameworkPropertyMetadata {
                DefaultValue = -1,
                PropertyChangedCallback = new PropertyChangedCallback(scrollToTopIndexChanged),
                BindsTwoWayByDefault = true,
            }
            );
        /// <summary>
        /// 先頭に表示する行のインデックスを取得する
        /// </summary>
        /// <param name="i_obj">対象コントロール</param>
        /// <returns>インデックス</returns>
        public static object GetScrollToTopIndex(DependencyObject i_obj)
        {
            if (i_obj != null)
            {
                return (int)i_obj.GetValue(ScrollToTopIndexProperty);
            }
            // -1 is the idle value and matches the registered default, so any index below 0 means
            // there is nothing to scroll.
            return -1;
        }
        /// <summary>
        /// 先頭に表示する行のインデックスを設定する
        /// </summary>
        /// <param name="i_obj">対象コントロール</param>
        /// <param name="i_value">インデックス</param>
        public static void SetScrollToTopIndex(DependencyObject i_obj, object i_value)
        {
            if (i_obj != null)
            {
                i_obj.SetValue(ScrollToTopIndexProperty, i_value);
            }
        }
        #endregion

        #region プライベートメソッド
        /// <summary>
        /// ScrollIntoViewプロパティの変更
        /// </summary>
        /// <param name="i_sender">対象コントロール</param>
        /// <param name="i_e">イベント引数</param>
        private static void scrollIntoViewChanged(DependencyObject i_sender, DependencyPropertyChangedEventArgs i_e)
        {
            ListBox o_listBox = i_sender as ListBox;
            // Only a ListBox or a type derived from it reacts. A null new value is the reset
            // written after a scroll, so it ends here without scrolling again.
            if (o_listBox != null && i_e.NewValue != null)
            {
                o_listBox.ScrollIntoView(i_e.NewValue);
                // Clearing the value makes a later request for the same item a real property
                // change. Without it, the change callback would not fire again for an identical
                // value.
                SetScrollIntoView(o_listBox, null);
            }
        }

        /// <summary>
        /// ScrollToTopIndexプロパティの変更
        /// </summary>
        /// <param name="i_sender">対象コントロール</param>
        /// <param name="i_e">イベント引数</param>
        private static void scrollToTopIndexChanged(DependencyObject i_sender, DependencyPropertyChangedEventArgs i_e)
        {
            // Only a ListView reacts; on any other control the value is stored but has no effect.
            ListView o_listView = i_sender as ListView;
            if (o_listView != null)
            {
                int o_index = (int)i_e.NewValue;
                // Example: setting 5 scrolls and then resets the property to -1. The reset
                // re-enters this callback, where -1 fails this check, so the method does nothing
                // further.
                if (-1 < o_index)
                {
                    // Visual children exist only after the template is applied. Before that the
                    // count is 0, so no scroll happens, but the request is still reset below.
                    if (0 < VisualTreeHelper.GetChildrenCount(o_listView))
                    {
                        // The code expects the template's first visual child to be a Decorator,
                        // such as a Border, whose Child is the ScrollViewer. Any other shape skips
                        // the scroll silently.
                        Decorator o_decorator = VisualTreeHelper.GetChild(o_listView, 0) as Decorator;
                        if (o_decorator != null)
                        {
                            ScrollViewer o_scrollViewer = o_decorator.Child as ScrollViewer;
                            if (o_scrollViewer != null)
                            {
                                // The index is passed unchanged as the vertical offset, so it is
                                // measured in whatever unit the ScrollViewer uses for offsets.
                                o_scrollViewer.ScrollToVerticalOffset(o_index);
                            }
                        }
                    }

                    // The reset sits outside the visual-tree checks. It runs for every index of 0
                    // or more, whether or not scrolling actually happened.
                    SetScrollToTopIndex(o_listView, -1);
                }
            }
        }
        #endregion
    }
}
