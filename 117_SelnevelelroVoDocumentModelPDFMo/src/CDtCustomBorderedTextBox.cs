/*
 * A WPF TextBox whose border is drawn by a Rectangle layered over the content, so the border can
 * be dashed and given a single double thickness. The constructor replaces the control template
 * with one parsed from the XAML string. That template binds the content host's background and
 * margin, and the rectangle's stroke, dash pattern and thickness, to this control's properties.
 * Whenever BorderThickness changes, a static callback copies it into the read-only BorderMargin,
 * which insets the content so text stays inside the stroke.
 */
using System.Security;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Markup;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// カスタムボーダー文字枠制御クラス
    /// </summary>
    public class CDtCustomBorderedTextBox :
        TextBox
    {
        #region Private/Protected Constragint
        /// <summary>
        /// デフォルトのカスタムコントロール定義情報
        /// </summary>
        private const string CUSTOM_CONTROL_TEMPLATE =
                "<ControlTemplate " +
                    "xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' " +
                    "xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' " +
                    "xmlns:PDFMC='clr-namespace:Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;assembly=elroVo.DocumentModel.PDFModelCommon' " +
                    "TargetType=\"{x:Type PDFMC:CDtCustomBorderedTextBox}\"" +
                ">" +
                    "<Grid " +
                        "SnapsToDevicePixels=\"{TemplateBinding SnapsToDevicePixels}\"" +
                    ">" +
                        "<ScrollViewer " +
                            "Name=\"PART_ContentHost\" " +
                            "Background=\"{TemplateBinding Property=Background}\" " +
                            "Margin=\"{TemplateBinding Property=BorderMargin}\"" +
                        "/>" +
                        "<Rectangle " +
                            "Name=\"PART_BorderRectangle\" " +
                            "Stroke=\"{TemplateBinding Property=BorderBrush}\" " +
                            "StrokeDashArray=\"{TemplateBinding Property=BorderPattern}\" " +
                            "StrokeThickness=\"{TemplateBinding Property=BorderThickness}\"" +
                        "/>" +
                    "</Grid>" +
                "</ControlTemplate>";
        #endregion

        /// <summary>
        /// BorderPatternプロパティ
        /// </summary>
        public static readonly DependencyProperty BorderPatternProperty =
            DependencyProperty.Register(
                "BorderPattern",
                typeof(DoubleCollection),
                typeof(CDtCustomBorderedTextBox),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// BorderThicknessプロパティ
        /// </summary>
        public static readonly DependencyProperty BorderThicknessProperty =
            DependencyProperty.Register(
                "BorderThickness",
                typeof(double),
                typeof(CDtCustomBorderedTextBox),
                new FrameworkPropertyMetadata(
                    0.0,
                    FrameworkPropertyMetadataOptions.AffectsMeasure
                    | FrameworkPropertyMetadataOptions.AffectsArrange
                    | FrameworkPropertyMetadataOptions.AffectsRender,
                    new PropertyChangedCallback(borderThicknessPropertyChangedCallback)));

        /// <summary>
        /// CustomBorderedTextBoxキー
        /// </summary>
        private static readonly DependencyPropertyKey BorderMarginKey =
            DependencyProperty.RegisterReadOnly(
                "BorderMargin",
                typeof(Thickness),
                typeof(CDtCustomBorderedTextBox),
                new FrameworkPropertyMetadata(
                    new Thickness(0),
                    FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// CustomBorderedTextBoxプロパティ
        /// </summary>
        public static readonly DependencyProperty BorderMarginProperty = BorderMarginKey.DependencyProperty;

        
        /// <summary>
        /// ボーダー線印刷時のパターンの配列
        /// </summary>
        /// <remarks>点線模様の、太さ、間隔を変えることが出来る</remarks>
        public DoubleCollection BorderPattern
        {
            // A null pattern, the registered default, leaves StrokeDashArray empty so the
            // rectangle draws a solid line; otherwise the values are dash and gap lengths in
            // multiples of the stroke thickness, as WPF defines for StrokeDashArray.
            get { return (DoubleCollection)GetValue(BorderPatternProperty); }
            set { SetValue(BorderPatternProperty, value); }
        }

        /// <summary>
        /// ボーダー線の太さ
        /// </summary>
        /// <remarks>0以上の値を指定指定</remarks>
        public double BorderThickness
        {
            // Because it is typed as double, it hides the inherited Control.BorderThickness in C#.
            // Setting it re-runs measure, arrange and render and, through the changed callback,
            // updates BorderMargin; setting the same value again raises no callback.
            get { return (double)GetValue(BorderThicknessProperty); }
            set { SetValue(BorderThicknessProperty, value); }
        }

        /// <summary>
        /// 枠線の内側にコンテンツを表示するマージン情報
        /// </summary>
        public Thickness BorderMargin
        {
            get { return (Thickness)GetValue(BorderMarginProperty); }
            // The setter is protected and goes through the private key, so outside code can only
            // read BorderMargin; in this class it is written only by the thickness callback.
            protected set { SetValue(BorderMarginKey, value); }
        }

        #region Public Method
        /// <summary>
        /// イニシャライザ
        /// </summary>
        public CDtCustomBorderedTextBox()
        {
            // The template is parsed on every construction. Its clr-namespace mapping names the
            // assembly that must contain this type, so renaming the assembly or namespace makes
            // XamlReader.Parse throw here.
            this.Template = XamlReader.Parse(CUSTOM_CONTROL_TEMPLATE) as ControlTemplate;
        }

        /// <summary>
        /// 文字列表記
        /// </summary>
        /// <returns>文字列表記</returns>
        public override string ToString()
        {
            // Each value is read through its dependency property, so the output shows effective
            // values, including defaults that were never set explicitly.
            return string.Format(
                CultureInfo.CurrentCulture,
                "Base: {0} BorderPattern: {1} BorderThickness: {2} BorderMargin: {3}",
                base.ToString(),
                BorderPattern,
                BorderThickness,
                BorderMargin);
        }
        #endregion

        #region Private Method
        /// <summary>
        /// BorderThicknessと実際に表示するマージンとを同期させるためのコールバック関数
        /// </summary>
        /// <param name="i_object">イベント元オブジェクト</param>
        /// <param name="i_eventArgs">イベント情報</param>
        private static void borderThicknessPropertyChangedCallback(
            DependencyObject i_object,
            DependencyPropertyChangedEventArgs i_eventArgs)
        {
            // The callback is static and shared by every instance, so the sender is cast back to
            // this type; for any other sender it does nothing.
            CDtCustomBorderedTextBox customBorderedTextBox = i_object as CDtCustomBorderedTextBox;
            if (customBorderedTextBox != null)
            {
                // The margin is uniform on all four sides; for example a BorderThickness of 2
                // yields BorderMargin (2,2,2,2), pulling the ScrollViewer in by the full stroke
                // width.
                customBorderedTextBox.BorderMargin = new Thickness((double)i_eventArgs.NewValue);
            }
        }
        #endregion
    }
}
