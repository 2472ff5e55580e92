/*
 * Bundles the WPF values needed to lay out a run of text into one object: em size, alignment,
 * decorations, brush and typeface. Instances can only come from the five-argument constructor,
 * because the parameterless one always throws. CDtTextParagraphProperties reads TextAlignment for
 * the paragraph and passes the whole object to CDtTextRunProperties, which takes the other four
 * values. CDtTextSource keeps one of these objects and builds new run properties from it on every
 * GetTextRun call.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.PDFModel.Variable
{
    /// <summary>
    /// 型の描画情報クラス
    /// </summary>
    public class CDtFontRenderingData
    {
        /// <summary>
        /// フォントのサイズ
        /// </summary>
        private double _fontSize;

        /// <summary>
        /// テキストの整列位置
        /// </summary>
        private TextAlignment _alignment;

        /// <summary>
        /// テキストの装飾
        /// </summary>
        private TextDecorationCollection _textDecorations;

        /// <summary>
        /// テキストの色
        /// </summary>
        private Brush _textColor;

        /// <summary>
        /// TypeFace
        /// </summary>
        private Typeface _typeface;

        /// <summary>
        /// FontSizeを取得設定する
        /// </summary>
        public double FontSize
        {
            // CDtTextRunProperties copies this value into both FontRenderingEmSize and
            // FontHintingEmSize.
            get { return _fontSize; }
            set { _fontSize = value; }
        }

        /// <summary>
        /// TextAlignmentを取得設定する
        /// </summary>
        public TextAlignment TextAlignment
        {
            // This is the only value that reaches CDtTextParagraphProperties.TextAlignment; the
            // other properties go to the run properties.
            get { return _alignment; }
            set { _alignment = value; }
        }

        /// <summary>
        /// TextDecorationsを取得設定する
        /// </summary>
        public TextDecorationCollection TextDecorations
        {
            get { return _textDecorations; }
            set { _textDecorations = value; }
        }

        /// <summary>
        /// TextColorを取得設定する
        /// </summary>
        public Brush TextColor
        {
            // This becomes ForegroundBrush of each run, and the brush object is shared by
            // reference, not copied.
            get { return _textColor; }
            set { _textColor = value; }
        }

        /// <summary>
        /// Typefaceを取得設定する
        /// </summary>
        public Typeface Typeface
        {
            get { return _typeface; }
            set { _typeface = value; }
        }

        /// <summary>
        /// コンストラクタ(使用禁止)
        /// </summary>
        public CDtFontRenderingData()
        {
            // Always throws InvalidOperationException after recording its message through
            // LogError, so no instance is ever created this way; the finally block still runs
            // LogFunctionEnd before the exception leaves.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
                InvalidOperationException e = new InvalidOperationException("デフォルトコンストラクタは使えません");
                CDtDefines.LOGGER.LogError("{0}", e.Message);
                throw e;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// インスタンス初期化用コンストラクタ
        /// </summary>
        /// <param name="i_fontSize">フォントのサイズ</param>
        /// <param name="i_alignment">テキストの整列位置</param>
        /// <param name="i_decorations">テキストの装飾</param>
        /// <param name="i_textColor">テキストの色</param>
        /// <param name="i_typeFace">TypeFace</param>
        public CDtFontRenderingData
        (
            double i_fontSize,
            TextAlignment i_alignment,
            TextDecorationCollection i_decorations,
            Brush i_textColor,
            Typeface i_typeFace
        )
        {
            try
            {
                // The arguments are only stored, with no null or range checks, so a null brush,
                // typeface or decoration collection is kept as is and later passed on to the run
                // properties.
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_fontSize, i_alignment, i_decorations, i_textColor, i_typeFace);
                _fontSize = i_fontSize;
                _alignment = i_alignment;
                _textDecorations = i_decorations;
                _textColor = i_textColor;
                _typeface = i_typeFace;
            }
            catch (Exception e)
            {
                // Any exception is handed to LogErrorException and rethrown with throw; so that
                // its original stack trace is kept.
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
            // Formats with the current culture, so FontSize prints with the local decimal
            // separator, e.g. 10.5 or 10,5.
            return string.Format(CultureInfo.CurrentCulture,
                "Base: {0} FontSize:{1} TextAlignment:{2} TextDecorations:{3} TextColor:{4} Typeface:{5}",
                base.ToString(), FontSize, TextAlignment, TextDecorations, TextColor, Typeface);
        }
    }
}
