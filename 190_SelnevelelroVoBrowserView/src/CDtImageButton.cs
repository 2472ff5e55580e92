/*
 * Adds a bindable IconSource image property to a standard Button. The class itself draws nothing;
 * showing the image is left to whatever template reads the property.
 */
namespace Selnevel.elroVo.Browser.View
{
    #region using
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    
    #endregion

    /// <summary>
    /// 画像ボタンコントローラ
    /// </summary>
    /// <example>
    /// &lt;local:CDtImageButton IconSource="Resources/button.png"/&gt;
    /// </example>
    public class CDtImageButton : Button
    {
        /// <summary>ボタンの描画</summary>
        public static readonly DependencyProperty IconSourceProperty = DependencyProperty.Register("IconSource", typeof(ImageSource), typeof(CDtImageButton));

        /// <summary>ボタンの描画</summary>
        public ImageSource IconSource
        {
            get
            {
                // The as-cast returns null both when the property is unset and when it does not
                // hold an ImageSource.
                return this.GetValue(IconSourceProperty) as ImageSource;
            }
            set
            {
                this.SetValue(IconSourceProperty, value);
            }
        }
    }
}
