/*
 * Describes rich text as plain data in three levels: a paragraph holds an ordered list of runs,
 * each run holds a piece of text and a font settings object, and the font settings hold name,
 * size, brush and four style flags. The paragraph's Text is not stored but rebuilt from its runs
 * on each read, so editing a run's Text changes the paragraph text at once. The classes only hold
 * values; their ToString overrides build log strings.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.DataConvert
{
    /// <summary>
    /// 段落単位の設定情報を扱うクラス
    /// </summary>
    public class CDtRichTextParagraphInfo
    {
        /// <summary>ランの設定リスト情報</summary>
        private IList<CDtRichTextRunInfo> _runList;

        /// <summary>テキスト</summary>
        public string Text
        {
            get
            {
                // Concatenates the run texts in list order with no separator. For example, runs
                // "Ab" and "c" give "Abc". An empty list gives an empty string, and a run whose
                // Text is null adds nothing. Reading RunList here creates the list if none is
                // stored yet.
                StringBuilder text = new StringBuilder();
                foreach (CDtRichTextRunInfo info in this.RunList)
                {
                    text.Append(info.Text);
                }
                return text.ToString();
            }
        }

        /// <summary>テキスト配置</summary>
        public TextAlignment TextAlignment { get; set; }

        /// <summary>段落間の余白（連続する段落の始点間の距離）</summary>
        public double LineHeight { get; set; }

        /// <summary>ランの設定リスト情報</summary>
        public IList<CDtRichTextRunInfo> RunList
        {
            get
            {
                // Creates an empty list on demand, so RunList is never null to callers, even after
                // SetRunList(null) has cleared the field.
                if (this._runList == null)
                {
                    this._runList = new List<CDtRichTextRunInfo>();
                }
                return this._runList;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtRichTextParagraphInfo()
        {
        }

        /// <summary>
        /// ランの設定情報のセッター
        /// </summary>
        /// <param name="i_runList"> ランの設定情報リスト </param>
        public void SetRunList(IList<CDtRichTextRunInfo> i_runList)
        {
            // Stores the caller's list reference as is, so the paragraph and the caller share one
            // list and see each other's later changes. Passing null makes the next RunList read
            // start a new empty list.
            this._runList = i_runList;
        }

        /// <summary>
        /// 各プロパティの値をログ出力する際の文字列に変換して返す
        /// </summary>
        /// <returns>Log出力時に出力する文字列</returns>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("Text : ").Append(this.Text);
            builder.Append(", TextAlignment : ").Append(this.TextAlignment);
            builder.Append(", LineHeight : ").Append(this.LineHeight);
            // Uses the field rather than RunList so that logging does not create a list; when no
            // list exists, this appends nothing.
            builder.Append(", RunList : ").Append(this._runList);

            return builder.ToString();
        }
    }// クラス終了

    /// <summary>
    /// ランの単位の設定情報を扱うクラス
    /// </summary>
    public class CDtRichTextRunInfo
    {
        /// <summary>テキスト</summary>
        public string Text { get; set; }

        /// <summary>フォント設定の設定情報</summary>
        public CDtRichTextFontSettingsInfo FontSettings { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtRichTextRunInfo()
        {
        }

        /// <summary>
        /// 各プロパティの値をログ出力する際の文字列に変換して返す
        /// </summary>
        /// <returns>Log出力時に出力する文字列</returns>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("Text : ").Append(this.Text);
            builder.Append("FontSettings : ").Append(this.FontSettings);

            return builder.ToString();
        }
    }// クラス終了

    /// <summary>
    /// フォント設定情報を扱うクラス
    /// </summary>
    public class CDtRichTextFontSettingsInfo
    {
        /// <summary>フォント名</summary>
        public string FontName { get; set; }

        /// <summary>フォントサイズ</summary>
        public double FontSize { get; set; }

        /// <summary>フォントカラー</summary>
        public System.Windows.Media.SolidColorBrush FontColor { get; set; }

        /// <summary>フォント太字</summary>
        public bool IsBold { get; set; }

        /// <summary>フォント斜体</summary>
        public bool IsItalic { get; set; }

        /// <summary>フォント下線</summary>
        public bool IsUnderline { get; set; }

        /// <summary>フォント打消し線</summary>
        public bool IsStrikethrough { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtRichTextFontSettingsInfo()
        {
        }

        /// <summary>
        /// 各プロパティの値をログ出力する際の文字列に変換して返す
        /// </summary>
        /// <returns>Log出力時に出力する文字列</returns>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append(", FontSize : ").Append(this.FontSize);
            builder.Append(", FontColor : ").Append(this.FontColor);
            builder.Append(", IsBold : ").Append(this.IsBold);
            builder.Append(", IsItalic : ").Append(this.IsItalic);
            builder.Append(", IsUnderline : ").Append(this.IsUnderline);
            builder.Append(", IsStrikethrough : ").Append(this.IsStrikethrough);

            return builder.ToString();
        }
    }// クラス終了
}
