/*
 * Captures one PDF page's geometry for coordinate conversion: the box's left and bottom, its
 * height and the page size, all read once at construction. The two constructors fill the same
 * fields from different sources, CDtPDFManager or CDtPDFVariableIF, and the values never change
 * afterwards.
 */
using System.Drawing;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.DocumentModel.PDFModel;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.PDF
{
    /// <summary>
    /// PDFページ座標計算情報
    /// </summary>
    internal class CDtPDFPageCoordinateInfo
    {
        /// <summary>
        /// メディアボックス左位置ポイント単位
        /// </summary>
        private IW_DALVINIA_FIXED m_PdfPositionLeft;
        /// <summary>
        /// メディアボックス下位置ポイント単位
        /// </summary>
        private IW_DALVINIA_FIXED m_PdfPositionBottom;
        /// <summary>
        /// メディアボックス高さポイント単位
        /// </summary>
        private IW_DALVINIA_FIXED m_PdfMediaBoxHeight;
        /// <summary>
        /// ページサイズ
        /// </summary>
        private Size m_PageSize;
        
        /// <summary>
        /// メディアボックス左位置ポイント単位を取得する
        /// </summary>
        internal IW_DALVINIA_FIXED PdfPositionLeft
        {
            get
            {
                return m_PdfPositionLeft;
            }
        }
        /// <summary>
        /// メディアボックス下位置ポイント単位を取得する
        /// </summary>
        internal IW_DALVINIA_FIXED PdfPositionBottom
        {
            get
            {
                return m_PdfPositionBottom;
            }
        }
        /// <summary>
        /// メディアボックス高さポイント単位を取得する
        /// </summary>
        internal IW_DALVINIA_FIXED PdfMediaBoxHeight
        {
            get
            {
                return m_PdfMediaBoxHeight;
            }
        }
        /// <summary>
        /// ページサイズを取得する
        /// </summary>
        public Size PageSize
        {
            get
            {
                return m_PageSize;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="pdfManager">PDFマネージャー</param>
        /// <param name="pageNumber">ページ番号</param>
        internal CDtPDFPageCoordinateInfo(CDtPDFManager pdfManager, int pageNumber)
        {
            // Through CDtPDFManager, left and bottom come from the media box and the height from
            // the page size.
            pdfManager.GetCropBoxPosition(pageNumber, out m_PdfPositionLeft, out m_PdfPositionBottom, out m_PdfMediaBoxHeight);
            // The page size is taken as returned, with no conversion.
            m_PageSize = pdfManager.GetPageSize(pageNumber);
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="pdfVariableIF">PDF変数IF</param>
        /// <param name="pageNumber">ページ番号</param>
        internal CDtPDFPageCoordinateInfo(CDtPDFVariableIF pdfVariableIF, int pageNumber)
        {
            // The ref parameters start from the fields' default values and are overwritten by the
            // interface.
            pdfVariableIF.GetCropBoxPosition(pageNumber, ref m_PdfPositionLeft, ref m_PdfPositionBottom, ref m_PdfMediaBoxHeight);
            IW_DALVINIA_FIXED pageWidthFixed = new IW_DALVINIA_FIXED();
            IW_DALVINIA_FIXED pageHeightFixed = new IW_DALVINIA_FIXED();
            pdfVariableIF.GetPageSize(pageNumber, ref pageWidthFixed, ref pageHeightFixed);
            // Width and height are cast to int before building a System.Drawing.Size.
            m_PageSize = new Size((int)pageWidthFixed, (int)pageHeightFixed);
        }
    }
}
