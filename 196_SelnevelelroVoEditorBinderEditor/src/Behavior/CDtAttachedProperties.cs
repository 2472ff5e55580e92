using System.Windows;

namespace Selnevel.elroVo.Editor.Binder.Editor.Behavior
{
    /// <summary>
    /// 任意の要素に値を持たせる添付プロパティ
    /// </summary>
    /// <remarks>
    /// The page settings dialog binds each setting check box's TargetValue to the view model's
    /// value for that setting; the check box styles of ControlStyle.xaml read it from the element.
    /// </remarks>
    public static class CDtAttachedProperties
    {
        #region メンバ変数

        /// <summary>TargetValue添付プロパティ</summary>
        public static readonly DependencyProperty TargetValueProperty =
            DependencyProperty.RegisterAttached("TargetValue", typeof(object), typeof(CDtAttachedProperties), new FrameworkPropertyMetadata(null));

        #endregion

        #region メソッド

        /// <summary>
        /// TargetValueを取得する
        /// </summary>
        /// <param name="i_element">値を持つ要素</param>
        /// <returns>TargetValue</returns>
        public static object GetTargetValue(DependencyObject i_element)
        {
            return i_element.GetValue(TargetValueProperty);
        }

        /// <summary>
        /// TargetValueを設定する
        /// </summary>
        /// <param name="i_element">値を持つ要素</param>
        /// <param name="i_value">設定する値</param>
        public static void SetTargetValue(DependencyObject i_element, object i_value)
        {
            i_element.SetValue(TargetValueProperty, i_value);
        }

        #endregion
    }
}
