/*
 * Gives WPF's text formatter a fixed set of formatting values for one text run, taken from a
 * CDtFontRenderingData. Typeface, size, decorations and foreground brush are read once in the
 * constructor, and every other property returns a constant. CDtTextSource creates one of these for
 * each run it returns, so all runs of a text look alike.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;

namespace Selnevel.elroVo.Binder.Text
{
    /// <summary>
    /// テキストランの書式情報
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Dt", Justification = "~CDt")]
    internal class CDtTextRunProperties : TextRunProperties
    {
        /// <summary>
        /// Readonly fields hold the references taken at construction, so assigning new values to
        /// the rendering data's properties later does not change this run.
        /// </summary>
        private readonly Typeface _typeface;
        private readonly double _emSize;
        private readonly TextDecorationCollection _textDecorations;
        private readonly Brush _foregroundBrush;
        private readonly CultureInfo _culture;

        /// <summary>
        /// 書体
        /// </summary>
        public override Typeface Typeface
        {
            get { return _typeface; }
        }

        /// <summary>
        /// 描画時の文字サイズ
        /// </summary>
        public override double FontRenderingEmSize
        {
            get { return _emSize; }
        }

        /// <summary>
        /// ヒンティング時の文字サイズ(描画時と同じ)
        /// </summary>
        public override double FontHintingEmSize
        {
            // Hinting uses the same size as rendering, so glyphs are hinted at the size they are
            // drawn.
            get { return _emSize; }
        }

        /// <summary>
        /// 文字の装飾
        /// </summary>
        public override TextDecorationCollection TextDecorations
        {
            get { return _textDecorations; }
        }

        /// <summary>
        /// 文字色
        /// </summary>
        public override Brush ForegroundBrush
        {
            get { return _foregroundBrush; }
        }

        /// <summary>
        /// 背景色(背景は描画しない)
        /// </summary>
        public override Brush BackgroundBrush
        {
            // Returning null means no background is painted behind the text.
            get { return null; }
        }

        /// <summary>
        /// ベースラインの配置
        /// </summary>
        public override BaselineAlignment BaselineAlignment
        {
            get { return BaselineAlignment.Baseline; }
        }

        /// <summary>
        /// カルチャ
        /// </summary>
        public override CultureInfo CultureInfo
        {
            get { return _culture; }
        }

        /// <summary>
        /// タイポグラフィ(指定なし)
        /// </summary>
        public override TextRunTypographyProperties TypographyProperties
        {
            // These three return null, so no typography features, text effects or number
            // substitution are requested for the run.
            get { return null; }
        }

        /// <summary>
        /// テキスト効果(指定なし)
        /// </summary>
        public override TextEffectCollection TextEffects
        {
            get { return null; }
        }

        /// <summary>
        /// 数字の置換(指定なし)
        /// </summary>
        public override NumberSubstitution NumberSubstitution
        {
            get { return null; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_newRendering">レンダリング設定</param>
        public CDtTextRunProperties(CDtFontRenderingData i_newRendering)
        {
            try
            {
                // The try/catch/finally logs entry, logs and rethrows any exception, and always
                // logs exit; a null i_newRendering fails on the next line and is logged before it
                // propagates.
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_newRendering);
                _typeface = i_newRendering.Typeface;
                _emSize = i_newRendering.FontSize;
                _textDecorations = i_newRendering.TextDecorations;
                _foregroundBrush = i_newRendering.TextColor;
                // The UI culture is captured here, when the run is created, so a later change of
                // CurrentUICulture only affects runs created afterwards.
                _culture = CultureInfo.CurrentUICulture;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
    }
}
