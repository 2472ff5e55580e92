/*
 * Extends the stamp drawing data with box geometry for text stamps: pre-edit content size, box
 * shape type, box size, padding, corner round ratio and stamp style. The box border thickness is
 * not stored but derived from the largest block font size on each read. The constructor reads the
 * round ratio from the running application's resources, so an instance can only be created where
 * that resource is available.
 */
using System;
using System.Text;
using System.Windows;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.DataConvert
{
    /// <summary>
    /// テキストスタンプアノテーション描画情報クラス
    /// </summary>
    public sealed class CDtTextStampAnnotationDrawingInfo : CDtStampAnnotationDrawingInfo
    {
        /// <summary>編集前の座標系でコンテンツの幅</summary>
        public double OriginalWidth { get; set; }

        /// <summary>編集前の座標系でコンテンツの高さ</summary>
        public double OriginalHeight { get; set; }

        /// <summary>
        /// スタンプの境界形状に効果を与えるタイプ
        /// </summary>
        public StampBoxTypes StampBoxType { get; set; }

        /// <summary>
        /// BOXの幅
        /// </summary>
        public double BoxWidth { get; set; }

        /// <summary>
        /// BOXの縦高さ
        /// </summary>
        public double BoxHeight { get; set; }

        /// <summary>
        /// EllipseまたはRectangleの境界線の太さ
        /// </summary>
        public double BoxTickness
        {
            get
            {
                // 変更時はCDtTextStampBeginData.BoxTicknessも同期して変更してください。
                double fontMaxSize = 0.0;
                // Scans every block regardless of IsUse, so unused blocks count too. Each block
                // must have a non-null TextProperty, and since the maximum starts at 0.0, negative
                // sizes have no effect.
                foreach (var info in BlockInfoList)
                {
                    fontMaxSize = Math.Max(fontMaxSize, info.TextProperty.FontSize);
                }
                // One fifteenth of the largest font size, floored at 1.0. Sizes 12 and 30 give 30
                // / 15 = 2.0, a single size 9 gives 0.6 raised to 1.0, and an empty list gives
                // 1.0.
                return Math.Max(fontMaxSize / 15.0, 1.0);
            }
        }

        /// <summary>
        /// 文字列の上下に対する余白
        /// </summary>
        public double PaddingTopBottom { get; set; }

        /// <summary>
        /// 文字列の左右に対する余白
        /// </summary>
        public double PaddingLeftRight { get; set; }

        /// <summary>
        /// ラウンド比率
        /// </summary>
        public double RoundRatio { get; set; }

        /// <summary>
        /// 表示スタンプの種類
        /// </summary>
        public DtStampStyles StampType { get; set; }

        /// <summary>
        /// このクラスの初期化を行う非公開コンストラクタです。
        /// </summary>
        private CDtTextStampAnnotationDrawingInfo()
        {
        }

        /// <summary>
        /// このクラスの初期化を行うコンストラクタです。
        /// </summary>
        /// <param name="i_annotationType">アノテーションの種類</param>
        /// <param name="i_ID">アノテーションの一意のID</param>
        [CLSCompliant(false)]
        public CDtTextStampAnnotationDrawingInfo(AnnotationTypes i_annotationType, uint i_ID)
            : base(i_annotationType, i_ID)
        {
            this.StampBoxType = StampBoxTypes.None;
            this.BoxWidth = 0;
            this.BoxHeight = 0;
            this.DatePatternCulture = null;
            this.DatePatternCalendarInfo = null;
            this.DatePatternCalendarType = null;
            this.DatePatternFormat = null;
            this.PaddingTopBottom = 0;
            this.PaddingLeftRight = 0;
            this.StampType = DtStampStyles.Text;
            // Application.Current is null outside a running WPF application, and FindResource
            // throws when the key is missing. The resource must also hold a boxed double, or the
            // cast throws InvalidCastException.
            this.RoundRatio = (double)Application.Current.FindResource("TextStampBeginData_RoundRatio");
        }

        /// <summary>
        /// 各プロパティの値をログ出力する際の文字列に変換して返す
        /// </summary>
        /// <returns>Log出力時に出力する文字列</returns>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            // Reads BoxTickness, so logging walks all blocks and needs each block's TextProperty
            // set. OriginalWidth and OriginalHeight are not written.
            builder.Append("Base:{").Append(base.ToString()).Append("}")
                .Append("; StampBoxType:").Append(StampBoxType)
                .Append("; BoxTickness:").Append(BoxTickness)
                .Append("; BoxWidth:").Append(BoxWidth)
                .Append("; BoxHeight:").Append(BoxHeight);
            builder.Append("; PaddingTopBottom:").Append(PaddingTopBottom);
            builder.Append("; PaddingLeftRight:").Append(PaddingLeftRight);
            builder.Append("; RoundRatio:").Append(RoundRatio);
            builder.Append("; StampType:").Append(StampType);

            return builder.ToString();
        }
    } // クラスの終了
}
