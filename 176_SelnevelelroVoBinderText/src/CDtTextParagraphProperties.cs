/*
 * Supplies the paragraph settings that WPF's TextFormatter.FormatLine asks for while
 * CDtTextFormatter lays out text. Only the alignment and the default run properties come from the
 * CDtFontRenderingData passed in. Flow is left to right, wrapping is on, indents and line height
 * are 0, there is no marker, and no line is flagged as a paragraph's first. Fields are assigned
 * only in the constructor and exposed through read-only overrides. The parameterless constructor
 * always throws, so an instance's settings are fixed once built.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media.TextFormatting;

namespace Selnevel.elroVo.Binder.Text
{
    /// <summary>
    /// 段落の配置情報
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Dt", Justification = "~CDt")]
    internal class CDtTextParagraphProperties : TextParagraphProperties
    {
        // 段落の流れる方向はDT版では常に左->右で出力するため、定数にして持たせておくことにする。
        private FlowDirection _flowDirection;

        // 段落のテキスト配置。これは設定された内容を使っていく。
        private TextAlignment _textAlignment;

        /// <summary>
        /// 段落の指定による
        /// </summary>
        private bool _firstLineInParagraph;

        /// <summary>
        /// 必須
        /// この値は、行の最後の文字ではなく、入力ストリームの最後の文字がラインの幅に対するトレイリングスペースである場合にのみ行に影響を与えます。
        /// </summary>
        private bool _alwaysCollapsible;

        /// <summary>
        /// 文字レンダリング設定
        /// </summary>
        private TextRunProperties _defaultTextRunProperties;

        /// <summary>
        /// テキストの折り返し設定。
        /// </summary>
        private TextWrapping _textWrap;

        /// <summary>
        /// Stays 0, so the first line gets no indent.
        /// </summary>
        private double _indent;

        /// <summary>
        /// Stays 0, like the other indent.
        /// </summary>
        private double _paragraphIndent;

        /// <summary>
        /// Stays 0; AlignGlyphs applies its own spacing by multiplying each TextLine's Height
        /// instead of using this value.
        /// </summary>
        private double _lineHeight;

        /// <summary>
        /// 段落の流れる方向。常に左->右
        /// </summary>
        public override FlowDirection FlowDirection
        {
            get { return _flowDirection; }
        }

        /// <summary>
        /// i_newRenderingで指定した文字配置。行の左右の指定による
        /// </summary>
        public override TextAlignment TextAlignment
        {
            // Copied from the rendering data at construction. getTextLins maps Left, Right and
            // Center to it and defaults to Left.
            get { return _textAlignment; }
        }

        /// <summary>
        /// TextParagraphPropertiesのFirstLineInParagraphは以下の意味。
        /// valueの値は、指定されたTextLineの文字が段落の先頭に現れるかどうかを指定するブール値です。
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "value", Justification = "_ドキュメントに合わせたフィールドのため")]
        public override bool FirstLineInParagraph
        {
            // Always false, including for the line formatted from index 0.
            get { return _firstLineInParagraph; }
        }

        /// <summary>
        /// TextParagraphPropertiesのAlwaysCollapsibleは以下の意味。
        /// valueの値は、入力ストリームの最後の文字がライン幅よりも大きいトレイリングスペースを持つ場合に、行の最後の文字に関係なく、
        /// 単一のトレイリング文字を折りたたみ可能にする必要があるかどうかを示すブール値です。
        /// </summary>
        public override bool AlwaysCollapsible
        {
            // Always false, set in the constructor.
            get { return _alwaysCollapsible; }
        }

        /// <summary>
        /// TextParagraphPropertiesの
        /// DefaultTextRunPropertiesは以下の意味。
        /// ベースレベルのフォント設定。
        /// </summary>
        public override TextRunProperties DefaultTextRunProperties
        {
            // A CDtTextRunProperties built from the same rendering data that was passed to the
            // constructor.
            get { return _defaultTextRunProperties; }
        }

        /// <summary>
        /// TextParagraphPropertiesのTextWrappingは以下の意味。
        /// TextWrap値がWrapの場合、valueの値は、ラインの幅を超えたところで折り返しが発生するかどうかを指定する値です。
        /// 値WrapはTextWrap.NoWrapとして扱われます。
        /// </summary>
        public override TextWrapping TextWrapping
        {
            // Always Wrap, so FormatLine breaks lines at the width that getTextLins passes in.
            get { return _textWrap; }
        }

        /// <summary>
        /// TextParagraphPropertiesのLinHeightは以下の意味。
        /// valueの値は、以下の値がすべて0に等しい場合に、最初のラインに使用されるメインタイプフェースの単位フォントサイズの高さの割合を示すdouble値です
        /// </summary>
        public override double LineHeight
        {
            get { return _lineHeight; }
        }

        /// <summary>
        /// TextParagraphPropertiesのIndentは以下の意味。
        /// 字下げ、つまり、指定されている場合は段落の最初の行の字下げ
        /// </summary>
        public override double Indent
        {
            get { return _indent; }
        }

        /// <summary>
        /// TextParagraphPropertiesのTextMarkerProperties。
        /// 常にnullを返す。
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "_現行のAPI仕様のため")]
        public override TextMarkerProperties TextMarkerProperties
        {
            // 箇条書きは使っていない。
            get { return null; }
        }

        /// <summary>
        /// TextParagraphPropertiesのParagraphIndentは以下の意味。
        /// 字下げ。つまり、指定されていなければ、次の行の段落に追加された値。
        /// </summary>
        public override double ParagraphIndent
        {
            get { return _paragraphIndent; }
        }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        internal CDtTextParagraphProperties()
        {
            // Logs and throws InvalidOperationException on every call; the catch logs it again
            // before rethrowing, and the finally block logs the function end.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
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
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 設定パラメータを指定したコンストラクタ
        /// </summary>
        /// <param name="i_newRendering">文字レンダリング設定</param>
        [CLSCompliant(false)]
        public CDtTextParagraphProperties(CDtFontRenderingData i_newRendering)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_newRendering);
                // A null argument throws before any field is set.
                if (null == i_newRendering)
                {
                    ArgumentNullException exNullArg = new ArgumentNullException("i_newRendering");
                    CDtDefines.LOGGER.LogError("{0}", exNullArg.Message);
                    throw exNullArg;
                }

                this._flowDirection = FlowDirection.LeftToRight;
                this._textAlignment = i_newRendering.TextAlignment;
                this._firstLineInParagraph = false;
                this._alwaysCollapsible = false;
                // A new run-properties object is made for each paragraph-properties instance, and
                // getTextLins builds one instance per FormatLine call.
                this._defaultTextRunProperties = new CDtTextRunProperties(i_newRendering);
                this._textWrap = TextWrapping.Wrap;
                this._lineHeight = 0;
                this._indent = 0;
                this._paragraphIndent = 0;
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

        /// <summary>
        /// 文字列型に変換
        /// </summary>
        /// <returns>文字列型</returns>
        public override string ToString()
        {
            // TextMarkerProperties is always null, which string.Format prints as an empty field.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0} FlowDirection: {1} TextAlignment: {2} FirstLineInParagraph: {3} AlwaysCollapsible: {4} DefaultTextRunProperties: {5} TextWrapping: {6} LineHeight: {7} Indent: {8} TextMarkerProperties: {9} ParagraphIndent: {10}", base.ToString(), this.FlowDirection, this.TextAlignment, this.FirstLineInParagraph, this.AlwaysCollapsible, this.DefaultTextRunProperties, this.TextWrapping, this.LineHeight, this.Indent, this.TextMarkerProperties, this.ParagraphIndent);
        }
    }
}
