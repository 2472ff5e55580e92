/*
 * Holds the rich text of one annotation as paragraphs made of runs, together with the annotation
 * type and rectangle, a culture and lists of per-character text and optional-content information.
 * Text is not stored: every read walks ParagraphDataList and joins each paragraph's Text, which in
 * turn joins that paragraph's runs. The three lists are created in the constructor and can be
 * replaced only inside the class, so callers fill them in place.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// PDF WrapperサービスがレンダリングするRich Text情報を扱うクラス
    /// </summary>
    public class CDtPDFRichTextData
    {
        /// <summary>
        /// アノテーション種別を取得/設定する
        /// </summary>
        public AnnotationTypes AnnotationType { get; set; }
        /// <summary>
        /// アノテーション矩形を取得/設定する
        /// </summary>
        /// <remarks>PDF座標</remarks>
        public Rect AnnotationRect { get; set; }
        /// <summary>
        /// Rich Textを取得する
        /// Rich Textの構成要素であるParagraphDataListとRunDataListの文字テキスト全てを含む
        /// </summary>
        public string Text
        {
            get
            {
                var buffer = new StringBuilder();

                // Paragraph texts are joined with no separator, so paragraphs "ab" and "c" give
                // "abc"; an empty list gives an empty string.
                if (this.ParagraphDataList != null)
                {
                    foreach (CDtPDFRichTextParagraphData paragraphData in this.ParagraphDataList)
                    {
                        buffer.Append(paragraphData.Text);
                    }
                }

                return buffer.ToString();
            }
        }
        /// <summary>
        /// Rich Textの言語情報を取得/設定する
        /// </summary>
        public CultureInfo CultureInfo { get; set; }
        /// <summary>
        /// 文字テキスト部の内容が無効な状態であることを示す値を取得/設定する
        /// </summary>
        public DtInvalidTextPropertyFlags InvalidTextProperty { get; set; }
        /// <summary>
        /// PDF Wrapperサービスによって生成された文字テキスト部の情報リストへのアクセッサを取得する
        /// </summary>
        /// <remarks>文字毎に生成される文字情報である</remarks>
        public IList<CDtPDFTextInfo> PdfTextInfoList { get; private set; }
        /// <summary>
        /// PDF Wrapperサービスによって生成されたOptional Contentの情報リストへのアクセッサを取得する
        /// </summary>
        public IList<CDtTextOptionalLineInfo> OptionalLineInfoList { get; private set; }
        /// <summary>
        /// Rich Textのパラグラフ単位の情報リストへのアクセッサを取得する
        /// </summary>
        public IList<CDtPDFRichTextParagraphData> ParagraphDataList { get; private set; }

        /// <summary>
        /// 既定値で初期化されたインスタンスを初期化する
        /// </summary>
        public CDtPDFRichTextData()
        {
            this.AnnotationType = AnnotationTypes.None;
            // Rect.Empty is WPF's empty rectangle, whose IsEmpty is true and whose size is
            // negative infinity; it is not a zero-size rectangle at the origin.
            this.AnnotationRect = Rect.Empty;
            // The culture defaults to en-US, not to the current culture, whereas
            // CDtPDFTextBoxSettings starts its culture at null.
            this.CultureInfo = new CultureInfo("en-US");
            this.InvalidTextProperty = DtInvalidTextPropertyFlags.None;
            this.PdfTextInfoList = new List<CDtPDFTextInfo>();
            this.OptionalLineInfoList = new List<CDtTextOptionalLineInfo>();
            this.ParagraphDataList = new List<CDtPDFRichTextParagraphData>();
        }
        /// <summary>
        /// 文字テキストの各項目の名称及び値をテキスト形式で返す
        /// </summary>
        /// <returns>CDtPDFRichTextDataの文字テキスト</returns>
        public override string ToString()
        {
            var buffer = new StringBuilder();

            // object.ToString gives the full type name here. CultureInfo.CurrentCulture binds to
            // the type rather than to the CultureInfo property, because CurrentCulture is static.
            buffer.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            buffer.AppendFormat(CultureInfo.CurrentCulture, ", AnnotationType: {0}", this.AnnotationType);
            buffer.AppendFormat(CultureInfo.CurrentCulture, ", AnnotationRect: {0}", this.AnnotationRect);
            // Text is rebuilt from all paragraphs and runs during this call.
            buffer.AppendFormat(CultureInfo.CurrentCulture, ", Text: {0}", this.Text);
            buffer.AppendFormat(CultureInfo.CurrentCulture, ", CultureInfo: {0}", this.CultureInfo);
            buffer.AppendFormat(CultureInfo.CurrentCulture, ", InvalidTextProperty: {0}", this.InvalidTextProperty);
            buffer.AppendFormat(CultureInfo.CurrentCulture, ", PdfTextInfoList: {0}", this.PdfTextInfoList);
            buffer.AppendFormat(CultureInfo.CurrentCulture, ", OptionalLineInfoList: {0}", this.OptionalLineInfoList);
            buffer.AppendFormat(CultureInfo.CurrentCulture, ", ParagraphDataList: {0}", this.ParagraphDataList);

            return buffer.ToString();
        }
    }
}
