/*
 * Holds the display data of one stamp block: its kind, whether it is in use, line spacing, text,
 * alignment and a text property object with the font settings. The stamp update methods write font
 * changes into TextProperty, so it must be non-null for every block placed in a stamp's block
 * list.
 */
using System.Text;
using System.Windows;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.DataConvert
{
    /// <summary>
    /// スタンプの各ブロックの表示情報
    /// </summary>
    public class CDtStampBlockDrawingInfo
    {
        /// <summary>
        /// ブロックの種別
        /// </summary>
        public DtBlockType BlockType { get; set; }

        /// <summary>
        /// 有効フラグ
        /// </summary>
        public bool? IsUse { get; set; }

        /// <summary>
        /// 行間
        /// </summary>
        public double LineSpacing { get; set; }

        /// <summary>
        /// テキスト
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// テキスト配置
        /// </summary>
        public DtTextStampAlignment TextAlignment { get; set; }

        /// <summary>
        /// テキストの見た目に関する情報
        /// </summary>
        public CDtTextPropertySettings TextProperty { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtStampBlockDrawingInfo()
        {
        }

        /// <summary>
        /// 各プロパティの値をログ出力する際の文字列に変換して返す
        /// </summary>
        /// <returns>Log出力時に出力する文字列</returns>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("BlockType : ").Append(BlockType);
            // IsUse is a nullable bool, and null appends nothing here. The stamp color and size
            // updates treat null as neither in use nor unused, so such a block keeps its color and
            // size.
            builder.Append(", IsUse : ").Append(IsUse);
            builder.Append(", LineSpacing : ").Append(LineSpacing);
            builder.Append(", Text : ").Append(Text);
            builder.Append(", TextAlignment : ").Append(TextAlignment);
            builder.Append(", TextProperty : ").Append(TextProperty);

            return builder.ToString();
        }
    } // クラスの終了
}
