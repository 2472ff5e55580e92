/*
 * Describes one block of a text stamp: how its characters are counted, any invalid-text flags,
 * font settings, alignment, block type, line spacing and a list of text box entries. The block
 * text is not stored but is rebuilt on each read from the text box entries, one entry per line.
 * The entry list is created in the constructor and can only be filled in place.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// PDF WrapperサービスがレンダリングするTextStampのブロック情報を扱うクラス
    /// </summary>
    public class CDtPDFTextStampBlockInfo
    {
        /// <summary>
        /// 文字テキストの文字数のエンコード種別を取得/設定する
        /// </summary>
        public DtEnableCharStateType EnableCharStateType { get; set; }
        /// <summary>
        /// 文字テキストの内容が無効な状態であることを示す値を取得/設定する
        /// </summary>
        public DtInvalidTextPropertyFlags InvalidTextProperty { get; set; }
        /// <summary>
        /// 文字テキストのフォント情報を扱うオブジェクトへのアクセッサを取得する
        /// </summary>
        public CDtPDFTextBoxFontSettings TextFontSettings { get; set; }
        /// <summary>
        /// TextStampが保持するブロック単位の文字テキストの情報リストへのアクセッサを取得する
        /// </summary>
        public IList<CDtTextStampTextBoxInfo> TextBoxInfoList { get; private set; }
        /// <summary>
        /// 文字テキストを取得する
        /// </summary>
        public string Text
        {
            get
            {
                var buf = new StringBuilder();
                // idx is the last position, Count - 1, and a line break goes only between entries.
                // So "A", "B", "C" give A, newline, B, newline, C with no trailing break; a single
                // entry gives its text alone, and an empty list gives an empty string.
                for (int idx = this.TextBoxInfoList.Count - 1, i = 0; i <= idx; i++)
                {
                    CDtTextStampTextBoxInfo info = this.TextBoxInfoList[i];
                    buf.Append(info.Text);
                    if (i != idx)
                    {
                        // Environment.NewLine is the platform line ending, which is \r\n on
                        // Windows, so the length of the joined text depends on the platform.
                        buf.Append(System.Environment.NewLine);
                    }
                }
                return buf.ToString();
            }
        }
        /// <summary>
        /// Textstamp単位の水平方向テキスト位置を取得/設定する
        /// </summary>
        public DtTextStampAlignment TextStampAlignment { get; set; }
        /// <summary>
        /// Textstampが保持するブロック単位の種類(論理型)を取得/設定する
        /// </summary>
        public DtBlockType BlockType { get; set; }

        /// <summary>
        /// 行間を取得/設定する
        /// </summary>
        public int LineSpacing { get; set; }

        /// <summary>
        /// 規定値で初期化されたインスタンスを初期化する
        /// </summary>
        public CDtPDFTextStampBlockInfo()
        {
            this.EnableCharStateType = DtEnableCharStateType.None;
            this.InvalidTextProperty = DtInvalidTextPropertyFlags.None;
            // Font settings start as null, unlike the entry list, which is created here and cannot
            // be replaced from outside; a null TextFontSettings prints as empty text in ToString.
            this.TextFontSettings = null;
            this.TextBoxInfoList = new List<CDtTextStampTextBoxInfo>();
            this.TextStampAlignment = DtTextStampAlignment.None;
            this.BlockType = DtBlockType.None;
            this.LineSpacing = 0;

        }

        /// <summary>
        /// 文字テキストの各項目の名称及び値をテキスト形式で返す
        /// </summary>
        /// <returns>CDtPDFTextStampBlockInfoの文字テキスト</returns>
        public override string ToString()
        {
            var buffer = new StringBuilder();

            buffer.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            buffer.AppendFormat(CultureInfo.CurrentCulture, ", EnableCharStateType: {0}", this.EnableCharStateType);
            buffer.AppendFormat(CultureInfo.CurrentCulture, ", InvalidTextProperty: {0}", this.InvalidTextProperty);
            buffer.AppendFormat(CultureInfo.CurrentCulture, ", TextBoxInfoList: {0}", this.TextBoxInfoList);
            buffer.AppendFormat(CultureInfo.CurrentCulture, ", TextFontSettings: {0}", this.TextFontSettings);
            // Text is rebuilt from TextBoxInfoList during this call.
            buffer.AppendFormat(CultureInfo.CurrentCulture, ", Text: {0}", this.Text);
            buffer.AppendFormat(CultureInfo.CurrentCulture, ", TextStampAlignment: {0}", this.TextStampAlignment);
            buffer.AppendFormat(CultureInfo.CurrentCulture, ", BlockType: {0}", this.BlockType);
            buffer.AppendFormat(CultureInfo.CurrentCulture, ", LineSpacing: {0}", this.LineSpacing);

            return buffer.ToString();
        }
    }
}
