/*
 * Supplies the paragraph-level settings that WPF text formatting asks for, built once from a
 * CDtFontRenderingData. Every property is a read-only override backed by a field set in the
 * constructor, so an instance cannot change after construction. Only TextAlignment comes from the
 * input. Flow direction is fixed to left-to-right, wrapping is on, indents and line height are
 * zero, and the default run properties are a CDtTextRunProperties made from the same rendering
 * data. The parameterless constructor always throws, so a rendering object is required.
 */
using System;
using System.Windows;
using System.Windows.Media.TextFormatting;
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.PDFModel.Variable
{
    /// <summary>
    /// TextParagraphProperties
    /// </summary>
    public class CDtTextParagraphProperties : TextParagraphProperties
    {
        /// <summary>
        /// FlowDirectionを取得設定する
        /// </summary>
        private FlowDirection _flowDirection;
        public override FlowDirection FlowDirection
        {
            get { return _flowDirection; }
        }

        /// <summary>
        /// TextAlignmentを取得設定する
        /// </summary>
        private TextAlignment _textAlignment;
        public override TextAlignment TextAlignment
        {
            get { return _textAlignment; }
        }

        /// <summary>
        /// FirstLineInParagraphを取得設定する
        /// </summary>
        private bool _firstLineInParagraph;
        public override bool FirstLineInParagraph
        {
            get { return _firstLineInParagraph; }
        }

        /// <summary>
        /// AlwaysCollapsibleを取得設定する
        /// </summary>
        private bool _alwaysCollapsible;
        public override bool AlwaysCollapsible
        {
            get { return _alwaysCollapsible; }
        }

        /// <summary>
        /// DefaultTextRunPropertiesを取得設定する
        /// </summary>
        private TextRunProperties _defaultTextRunProperties;
        public override TextRunProperties DefaultTextRunProperties
        {
            get { return _defaultTextRunProperties; }
        }

        /// <summary>
        /// TextWrappingを取得設定する
        /// </summary>
        private TextWrapping _textWrap;
        public override TextWrapping TextWrapping
        {
            get { return _textWrap; }
        }

        /// <summary>
        /// LineHeightを取得設定する
        /// </summary>
        private double _lineHeight;
        public override double LineHeight
        {
            get { return _lineHeight; }
        }

        /// <summary>
        /// Indentを取得設定する
        /// </summary>
        private double _indent;
        public override double Indent
        {
            get { return _indent; }
        }

        /// <summary>
        /// TextMarkerPropertiesを取得設定する
        /// </summary>
        public override TextMarkerProperties TextMarkerProperties
        {
            // Always null, so paragraphs are formatted without a list marker.
            get { return null; }
        }

        /// <summary>
        /// ParagraphIndentを取得設定する
        /// </summary>
        private double _paragraphIndent;
        public override double ParagraphIndent
        {
            get { return _paragraphIndent; }
        }

        /// <summary>
        /// コンストラクタ(使用禁止)
        /// </summary>
        public CDtTextParagraphProperties()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
                InvalidOperationException e = new InvalidOperationException("デフォルトコンストラクタは使えません");
                CDtDefines.LOGGER.LogError("{0}", e.Message);
                // The finally block still runs LogFunctionEnd before the exception reaches the
                // caller.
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
        /// <param name="i_newRendering"></param>
        public CDtTextParagraphProperties(CDtFontRenderingData i_newRendering)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_newRendering);
                // A null argument is rejected before any field is set; it is recorded through
                // LogWarning rather than LogError and thrown as ArgumentNullException naming
                // i_newRendering.
                if (i_newRendering == null)
                {
                    ArgumentNullException e = new ArgumentNullException("i_newRendering");
                    CDtDefines.LOGGER.LogWarning("{0}", e.Message);
                    throw e;
                }
                // This is fixed regardless of the rendering data, so there is no way to request
                // right-to-left flow.
                _flowDirection = System.Windows.FlowDirection.LeftToRight;
                // The alignment is the only value taken from the input into this object itself;
                // for example, TextAlignment.Center here centres every line of the paragraph.
                _textAlignment = i_newRendering.TextAlignment;
                _firstLineInParagraph = false;
                _alwaysCollapsible = false;
                // A new CDtTextRunProperties is built from the same rendering data, so the default
                // run uses the same typeface, size, decorations and brush that CDtTextSource
                // passes for each run.
                _defaultTextRunProperties = new CDtTextRunProperties(i_newRendering);
                // Wrap lets a formatter break the text into several lines when a paragraph width
                // is given.
                _textWrap = TextWrapping.Wrap;
                // Indent and ParagraphIndent of 0 add no indentation to any line, and LineHeight
                // is also 0.
                _lineHeight = 0;
                _indent = 0;
                _paragraphIndent = 0;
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
            // Uses the current culture; DefaultTextRunProperties prints through
            // CDtTextRunProperties.ToString, and the null marker prints as empty text.
            return string.Format(CultureInfo.CurrentCulture,
                "Base: {0} FlowDirection: {1} TextAlignment: {2} FirstLineInParagraph: {3} AlwaysCollapsible: {4} DefaultTextRunProperties: {5} TextWrapping: {6} LineHeight: {7} Indent: {8} TextMarkerProperties: {9} ParagraphIndent: {10}",
                base.ToString(), FlowDirection, TextAlignment, FirstLineInParagraph, AlwaysCollapsible, DefaultTextRunProperties, TextWrapping, LineHeight, Indent, TextMarkerProperties, ParagraphIndent);
        }
    }
}
