/*
 * Turns a thumbnail type into three drawing values: the edge size in pixels, a frame color and a
 * frame pen width. The public size constants give 256, 96 and 48 pixels, and the pen width goes
 * from 0.5 down to 0.25 for the smallest size. The constructor sets the values once and they are
 * read-only after that, so each instance is fixed to a single type.
 */
using System;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.Common.Thumbnail
{
    public class CDtThumbnailVisualData
    {

        #region Constans
        /// <summary>
        /// 大サイズのpixel値
        /// </summary>
        public const int BIG_SIZE = 256;

        /// <summary>
        /// 中サイズのpixel値
        /// </summary>
        public const int MIDDLE_SIZE = 96;

        /// <summary>
        /// 小サイズのpixel値
        /// </summary>
        public const int SMALL_SIZE = 48;

        /// <summary>
        /// ファイルビュー・大サイズ(256pixelサムネイル)の枠線色
        /// </summary>
        private const int BIG_FRAME_COLOR = 0;

        /// <summary>
        /// ファイルビュー・中サイズ(96pixelサムネイル)の枠線色
        /// </summary>
        private const int MIDDLE_FRAME_COLOR = 0;

        /// <summary>
        /// 小サイズ(48pixelサムネイルはGBView)の枠線色
        /// </summary>
        private const int SMALL_FRAME_COLOR = 0;

        /// <summary>
        /// ファイルビュー・大サイズサムネイル(256pixelサムネイル)にサムネイルを入れる枠線のPenWidth
        /// </summary>
        private const double BIG_PEN_WIDTH = 0.5;

        /// <summary>
        /// ファイルビュー・中サイズサムネイル(96pixelサムネイル)にサムネイルを入れる枠線のPenWidth
        /// </summary>
        private const double MIDDLE_PEN_WIDTH = 0.5;

        /// <summary>
        /// GBViewサムネイル(48pixelサムネイル)にサムネイルを入れる枠線のPenWidth
        /// </summary>
        private const double SMALL_PEN_WIDTH = 0.25;
        #endregion


        #region Members
        /// <summary>
        /// サイズ
        /// </summary>
        private int m_Size = BIG_SIZE;

        /// <summary>
        /// 枠色
        /// </summary>
        private int m_FrameColor;

        /// <summary>
        /// 枠太さ
        /// </summary>
        private double m_PenWidth = BIG_PEN_WIDTH;
        #endregion

        /// <summary>
        /// These getters are read-only and hold only the values chosen in the constructor; nothing
        /// in the class changes them later.
        /// </summary>
        public int Size { get { return m_Size; } }
        public int FrameColor { get { return m_FrameColor; } }
        public double PenWidth { get { return m_PenWidth; } }

        /// <summary>
        /// Example: eTargetPageSmallThumbnail gives Size 48, FrameColor 0 and PenWidth 0.25, and
        /// eTargetPageMiddleThumbnail gives Size 96 and PenWidth 0.5.
        /// </summary>
        public CDtThumbnailVisualData(DtPDFThumbnailType i_ThumbType)
        {
            switch (i_ThumbType)
            {
                case DtPDFThumbnailType.eTargetPageThumbnail:
                    m_Size = CDtThumbnailVisualData.BIG_SIZE;
                    m_FrameColor = CDtThumbnailVisualData.BIG_FRAME_COLOR;
                    m_PenWidth = CDtThumbnailVisualData.BIG_PEN_WIDTH;
                    break;
                case DtPDFThumbnailType.eTargetPageMiddleThumbnail:
                    m_Size = CDtThumbnailVisualData.MIDDLE_SIZE;
                    m_FrameColor = CDtThumbnailVisualData.MIDDLE_FRAME_COLOR;
                    m_PenWidth = CDtThumbnailVisualData.MIDDLE_PEN_WIDTH;
                    break;
                case DtPDFThumbnailType.eTargetPageSmallThumbnail:
                    m_Size = CDtThumbnailVisualData.SMALL_SIZE;
                    m_FrameColor = CDtThumbnailVisualData.SMALL_FRAME_COLOR;
                    m_PenWidth = CDtThumbnailVisualData.SMALL_PEN_WIDTH;
                    break;
                // Any other type changes nothing, so the field initializers stay in force: Size
                // 256 and PenWidth 0.5, the same as the big thumbnail. FrameColor stays at the int
                // default of 0, which equals all three frame color constants.
                default:
                    break;
            }
        }

        public override String ToString()
        {
            String retStr = String.Empty;
            try
            {
                StringBuilder strBuilder = new StringBuilder();
                // Current culture decides how PenWidth is printed, so 0.25 can show a comma as its
                // decimal separator on some systems.
                strBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "Size: {0}", Size);
                strBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", FrameColor: {0}", FrameColor);
                strBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", PenWidth: {0}", PenWidth);

                retStr = strBuilder.ToString();
            }
            catch (Exception)
            {
                retStr = String.Empty;
                throw;
            }

            return retStr;
        }
    }
}
