/*
 * Provides focus helpers that XAML or view code calls on the behavior. Most of them act on the
 * FocusTarget dependency property, while SetDefaultFocus uses the associated Window.
 * FocusSelectAll and Focus focus the target, FocusRadioButton focuses the checked radio button
 * among a panel's children, and SetDefaultFocus walks the visual tree of the window's content to
 * focus the first focusable element. Nothing here runs on attach; each method acts only when
 * called and does nothing when its target is missing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Binder.Editor.Behavior
{
    /// <summary>
    /// フォーカスの設定を行う Behavior です。
    /// </summary>
    public class CDtFocusBehavior : Behavior<DependencyObject>
    {
        #region Dependency properties

        /// <summary>
        /// フォーカスをセットする対象を取得・設定するためのDependencyPropertyです。
        /// </summary>
        public static readonly DependencyProperty FocusTargetProperty =
             DependencyProperty.Register("FocusTarget", typeof(FrameworkElement), typeof(CDtFocusBehavior));

        /// <summary>
        /// フォーカスをセットする対象を取得・設定します。
        /// </summary>
        public FrameworkElement FocusTarget
        {
            get
            {
                // The property has no default metadata, so an unset FocusTarget reads as null,
                // which every FocusTarget-based method treats as nothing to do.
                return (FrameworkElement)GetValue(FocusTargetProperty);
            }

            set
            {
                SetValue(FocusTargetProperty, value);
            }
        }

        #endregion

        #region Override

        /// <summary>
        /// インスタンスの情報を文字列に変換して返します。
        /// </summary>
        /// <returns>文字列。</returns>
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // This produces "Base: <base>, FocusTarget: <target>"; an unset target appends nothing
            // after the label.
            sb.Append("Base: ").Append(base.ToString());
            sb.Append(", FocusTarget: ").Append(FocusTarget);

            return sb.ToString();
        }

        #endregion

        #region Public API

        /// <summary>
        /// TextBox などにて、エラー時に値のセレクトと共にフォーカスをセットするためのメソッドです。
        /// </summary>
        public void FocusSelectAll()
        {
            if (null != FocusTarget)
            {
                // dynamic defers member lookup to run time, so the target must expose public Focus
                // and SelectAll methods, as TextBox does; otherwise the call throws a
                // RuntimeBinderException. Focus comes before SelectAll.
                dynamic tmp = FocusTarget;
                tmp.Focus();
                tmp.SelectAll();
            }
        }

        /// <summary>
        /// フォーカスを設定します。
        /// </summary>
        public void Focus()
        {
            if (null != FocusTarget)
            {
                FocusTarget.Focus();
            }
        }

        /// <summary>
        /// RadioButton の フォーカスを設定します。
        /// </summary>
        public void FocusRadioButton()
        {
            // Only direct children of a Panel are searched. The first RadioButton whose IsChecked
            // is true gets focus. If none is checked, or the target is not a Panel, focus is left
            // unchanged.
            Panel panel = FocusTarget as Panel;

            if (null != panel)
            {
                foreach (object child in panel.Children)
                {
                    RadioButton radioButton = child as RadioButton;

                    // Comparing with true handles the nullable IsChecked, so null and false are
                    // both skipped.
                    if (null != radioButton && true == radioButton.IsChecked)
                    {
                        radioButton.Focus();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Window 表示後、DataContextで指定されている項目にデフォルトFocusを設定します。
        /// </summary>
        public void SetDefaultFocus()
        {
            // This does nothing unless the behavior is attached to a Window.
            Window window = this.AssociatedObject as Window;

            if (null != window)
            {
                // The search starts from the children of the window's content, so the content
                // element itself is never chosen.
                var focus = getFocusElement(window.Content as DependencyObject) as UIElement;

                if (null != focus)
                {
                    focus.Focus();
                }
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// 対象要素からフォーカス可能な要素を取得する
        /// </summary>
        /// <param name="i_parent">要素</param>
        /// <returns>フォーカス設定が可能な要素 / フォーカスを設定できない場合は null</returns>
        private UIElement getFocusElement(DependencyObject i_parent)
        {
            // This is a depth-first search in child order. A focusable UIElement is returned at
            // once, a non-focusable Panel, ContentControl or ContentPresenter is searched
            // recursively, and any other element is skipped with its subtree. For example, a Grid
            // holding a TextBlock and then a TextBox returns the TextBox when the TextBlock is not
            // focusable.
            int count = VisualTreeHelper.GetChildrenCount(i_parent);
            for (int index = 0; index < count; index++)
            {
                var child = VisualTreeHelper.GetChild(i_parent, index);

                var elm = child as UIElement;
                UIElement focus = null;
                if (elm != null && elm.Focusable)
                {
                    focus = elm;
                }
                else if (child is Panel || child is ContentControl || child is ContentPresenter)
                {
                    focus = getFocusElement(child);
                }

                // A null result from a recursive call moves on to the next sibling rather than
                // ending the search.
                if (focus != null)
                {
                    return focus;
                }
            }

            return null;
        }

        #endregion
    }
}
