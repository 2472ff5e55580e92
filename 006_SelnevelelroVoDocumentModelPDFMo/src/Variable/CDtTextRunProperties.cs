/*
 * Supplies WPF text run properties taken from a CDtFontRenderingData. The typeface, size,
 * decorations and foreground brush come from the input, while the background, baseline alignment
 * and culture are fixed. Every property is a read-only override over a field set once in the
 * constructor. CDtTextParagraphProperties creates one as its default run properties, and
 * CDtTextSource creates a new one on every GetTextRun call.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.PDFModel.Variable
{
    /// <summary>
    /// TextRunProperties
    /// </summary>
    internal class CDtTextRunProperties : TextRunProperties
    {
        /// <summary>
        /// Typefaceを取得設定する
        /// </summary>
        private Typeface _typeface;
        public override Typeface Typeface
        {
            get { return _typeface; }
        }

        /// <summary>
        /// FontRenderingEmSizeを取得設定する
        /// </summary>
        private double _emSize;
        public override double FontRenderingEmSize
        {
            get { return _emSize; }
        }

        /// <summary>
        /// FontHintingEmSizeを取得設定する
        /// </summary>
        private double _emHintingSize;
        public override double FontHintingEmSize
        {
            get { return _emHintingSize; }
        }

        /// <summary>
        /// TextDecorationsを取得設定する
        /// </summary>
        private TextDecorationCollection _textDecorations;
        public override TextDecorationCollection TextDecorations
        {
            get { return _textDecorations; }
        }

        /// <summary>
        /// ForegroundBrushを取得設定する
        /// </summary>
        private Brush _foregroundBrush;
        public override Brush ForegroundBrush
        {
            get { return _foregroundBrush; }
        }

        /// <summary>
        /// BackgroundBrushを取得設定する
        /// </summary>
        private Brush _backgroundBrush;
        public override Brush BackgroundBrush
        {
            get { return _backgroundBrush; }
        }

        /// <summary>
        /// BaselineAlignmentを取得/設定する
        /// </summary>
        private BaselineAlignment _baselineAlignment;
        public override BaselineAlignment BaselineAlignment
        {
            get { return _baselineAlignment; }
        }

        /// <summary>
        /// CultureInfoを取得設定する
        /// </summary>
        private CultureInfo _culture;
        public override CultureInfo CultureInfo
        {
            get { return _culture; }
        }

        /// <summary>
        /// TypographyPropertiesを取得設定する
        /// </summary>
        public override TextRunTypographyProperties TypographyProperties
        {
            // Returns null, as do TextEffects and NumberSubstitution; none of the three is taken
            // from the rendering data.
            get { return null; }
        }

        /// <summary>
        /// TextEffectsを取得設定する
        /// </summary>
        public override TextEffectCollection TextEffects
        {
            get { return null; }
        }

        /// <summary>
        /// NumberSubstitutionを取得設定する
        /// </summary>
        public override NumberSubstitution NumberSubstitution
        {
            get { return null; }
        }

        /// <summary>
        /// インスタンス初期化用コンストラクタ
        /// </summary>
        /// <param name="i_newRender"></param>
        public CDtTextRunProperties(CDtFontRenderingData i_newRender)
        {
            try
            {
                // The rendering data is read without a null check, so a null i_newRender throws
                // NullReferenceException at the first field read, and the catch block logs and
                // rethrows it.
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_newRender);
                // References are stored, not copied, so the typeface, decoration collection and
                // brush are the same objects that the rendering data holds.
                _typeface = i_newRender.Typeface;
                _emSize = i_newRender.FontSize;
                // The rendering and hinting em sizes are both the font size; for example, FontSize
                // 12 gives 12 for each.
                _emHintingSize = i_newRender.FontSize;
                _textDecorations = i_newRender.TextDecorations;
                _foregroundBrush = i_newRender.TextColor;
                // The background brush is null, so no background is painted behind the run.
                _backgroundBrush = null;
                // Fixed to Baseline, so the run sits on the line's baseline with no superscript or
                // subscript shift.
                _baselineAlignment = BaselineAlignment.Baseline;
                // The UI culture is captured at construction, so a later culture change does not
                // affect an existing instance.
                _culture = CultureInfo.CurrentUICulture;
            }
            catch(Exception e)
            {
                // The exception is logged through LogErrorException and rethrown with throw; so
                // that its stack trace is kept.
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// デバッグ用文字列に変換する
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // Formats with the current culture, and properties that return null print as empty
            // text.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture,
            "Base: {0}" +
            "Typeface: {1}" +
            "FontRenderingEmSize: {2}" +
            "FontHintingEmSize: {3}" +
            "TextDecorations: {4}" +
            "ForegroundBrush: {5}" +
            "BackgroundBrush: {6}" +
            "BaselineAlignment: {7}" +
            "CultureInfo: {8}" +
            "TypographyProperties: {9}" +
            "TextEffects: {10}" +
            "NumberSubstitution: {11}",
            base.ToString(), Typeface, FontRenderingEmSize, FontHintingEmSize, TextDecorations, ForegroundBrush, BackgroundBrush, BaselineAlignment, CultureInfo, TypographyProperties, TextEffects, NumberSubstitution);
        }
    }
}
