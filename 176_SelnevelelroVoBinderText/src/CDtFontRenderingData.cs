/*
 * Carries the five text rendering settings that getTextLins in CDtTextFormatter fills once per
 * call and hands to CDtTextParagraphProperties. That class reads the alignment and wraps the whole
 * object into its default run properties. The parameterless constructor always throws, so the
 * five-argument constructor is the only working way to build one. The properties can still be
 * reassigned afterwards, and no value is validated.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;

namespace Selnevel.elroVo.Binder.Text
{
    /// <summary>
    /// テキストレンダリング設定
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Dt", Justification = "~CDt")]
    internal class CDtFontRenderingData
    {
        /// <summary>
        /// フォントサイズ
        /// </summary>
        public double FontSize
        {
            // getTextLins passes a size already converted from points to device pixels, so on that
            // path this value is in device pixels, not points.
            get { return _fontSize; }
            set { _fontSize = value; }
        }
        private double _fontSize;

        /// <summary>
        /// テキストの配置
        /// </summary>
        public TextAlignment TextAlignment
        {
            // Read once when a CDtTextParagraphProperties is constructed; changing it later does
            // not reach paragraph objects already built.
            get { return _alignment; }
            set { _alignment = value; }
        }
        private TextAlignment _alignment;

        /// <summary>
        /// テキストの装飾
        /// </summary>
        public TextDecorationCollection TextDecorations
        {
            // getTextLins supplies a new empty collection, so no decoration comes from that path.
            get { return _textDecorations; }
            set { _textDecorations = value; }
        }
        private TextDecorationCollection _textDecorations;

        /// <summary>
        /// 文字色
        /// </summary>
        public Brush TextColor
        {
            // getTextLins builds a SolidColorBrush from the ARGB channels of the font settings'
            // color.
            get { return _textColor; }
            set { _textColor = value; }
        }
        private Brush _textColor;

        /// <summary>
        /// フォント特性
        /// </summary>
        [CLSCompliant(false)]
        public Typeface Typeface
        {
            // May be the "Global User Interface" fallback when getTextLins could not resolve the
            // requested font.
            get { return _typeface; }
            set { _typeface = value; }
        }
        private Typeface _typeface;

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        internal CDtFontRenderingData()
        {
            // Logs and throws InvalidOperationException on every call; the catch logs the same
            // exception again and rethrows it, and the finally block still logs the function end.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
                InvalidOperationException exDefaultConstructor = new InvalidOperationException("デフォルトコンストラクタは使えません");
                CDtDefines.LOGGER.LogError("{0}", exDefaultConstructor.Message);
                throw exDefaultConstructor;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 設定パラメータを指定したコンストラクタ
        /// </summary>
        /// <param name="i_fontSize">フォントサイズ</param>
        /// <param name="i_alignment">テキストの配置</param>
        /// <param name="i_decorations">テキストの装飾</param>
        /// <param name="i_textColor">文字色</param>
        /// <param name="i_typeFace">フォント特性</param>
        [CLSCompliant(false)]
        public CDtFontRenderingData(double i_fontSize, TextAlignment i_alignment, TextDecorationCollection i_decorations, System.Windows.Media.Brush i_textColor, Typeface i_typeFace)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_fontSize, i_alignment, i_decorations, i_textColor, i_typeFace);
                //引数を内部変数にセット

                _fontSize = i_fontSize;
                // Stores the arguments as given, without null checks; reference-type values such
                // as the decoration collection, brush and typeface are shared with the caller
                // rather than copied.
                _alignment = i_alignment;
                _textDecorations = i_decorations;
                _textColor = i_textColor;
                _typeface = i_typeFace;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 文字列型に変換
        /// </summary>
        /// <returns>文字列型</returns>
        public override string ToString()
        {
            // The first field is the result of object.ToString, the type name, followed by each
            // setting formatted with the current culture.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0} FontSize:{1} TextAlignment:{2} TextDecorations:{3} TextColor:{4} Typeface:{5}", base.ToString(), this.FontSize, this.TextAlignment, this.TextDecorations, this.TextColor, this.Typeface);
        }
    }
}
