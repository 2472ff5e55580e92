/*
 * Defines an attached bool property IsKeyboardFocused that lets a binding move keyboard focus:
 * when its value changes to true, the change handler calls Focus on the element. The Get and Set
 * accessors follow the pattern WPF expects for attached properties, and both ignore a null object.
 */
using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.Common
{
    /// <summary>
    /// フォーカス拡張クラス
    /// </summary>
    public static class FocusExtension
    {
        /// <summary>
        /// オブジェクトのキーボードフォーカスの設定を取得する
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool GetIsKeyboardFocused(DependencyObject obj)
        {
            if (obj == null)
            {
                // A null object reads as false, the property's default.
                return false;
            }
            return (bool)obj.GetValue(IsKeyboardFocusedProperty);
        }

        /// <summary>
        /// オブジェクトのキーボードフォーカスの設定をセットする
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="value"></param>
        public static void SetIsKeyboardFocused(DependencyObject obj, bool value)
        {
            if (obj == null)
            {
                return;
            }
            obj.SetValue(IsKeyboardFocusedProperty, value);
        }
        /// <summary>
        /// IsKeyboardFocusedPropertyの変更ハンドラ
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnIsKeyboardFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The cast throws if the property is attached to a DependencyObject that is not a
            // UIElement.
            UIElement element = (UIElement)d;

            // Only a change to true focuses. WPF calls this handler only when the value actually
            // changes, so setting true again while it is already true does nothing, and the value
            // must go back to false before it can focus again.
            if ((bool)e.NewValue)
            {
                element.Focus();
            }
        }

        /// <summary>
        /// キーボードフォーカスプロパティ
        /// </summary>
        public static readonly DependencyProperty IsKeyboardFocusedProperty =
            DependencyProperty.RegisterAttached(
                "IsKeyboardFocused",
                typeof(bool),
                typeof(FocusExtension),
                new UIPropertyMetadata(false, OnIsKeyboardFocusedPropertyChanged));
    }
}
