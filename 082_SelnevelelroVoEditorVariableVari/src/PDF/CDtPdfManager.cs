/*
 * Reads page geometry from a CDtPdfBasicIF for the variable library. Instance methods use the
 * interface held since construction to return a page's box left, bottom and height, its page size,
 * and the largest page side across the document. Static helpers take the interface or values as
 * arguments: a crop-box variant, an image-support check, and a rectangle conversion from points to
 * device pixels.
 */
using System;
using System.Drawing;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.Editor.Variable.Common.Exception;
using Selnevel.elroVo.Editor.Variable.VariableLib.Common;
using System.Collections.ObjectModel;
using System.Reflection;
using Selnevel.elroVo.Common.PDF;
using System.Windows;
using Size = System.Drawing.Size;
using Point = System.Windows.Point;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.PDF
{
    /// <summary>
    /// このクラスはCPDFLの機能を一部ロードするクラスです。
    /// </summary>
    /// <remarks>
    /// このクラスをうまく使うにはCPDFLの知識が必要です。
    /// わかりにくい場合は、このクラスを使わず、使用側で直接CPDFLを利用してください。
    /// </remarks>
    public static class CDtPdflUtility
    {
        /// <summary>
        /// 変数ライブラリのDoubleタイプの線種パターンからIW_LINE_STYLEの値を取得する
        /// </summary>
        /// <param name="linePattern">変数ライブラリの線種パターン</param>
        /// <returns>IW_LINE_STYLEの値</returns>
        public static IwLineStyle GetLineStyle(Collection<double> linePattern)
        {
            return default(IwLineStyle);
        }
    }

    /// <summary>
    /// PDFを操作するクラス
    /// </summary>
    internal class CDtPDFManager
    {
        private CDtPdfBasicIF m_PdfBasicIF;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="pdfBasicIF">非PDF-VariableIF</param>
        public CDtPDFManager(CDtPdfBasicIF pdfBasicIF)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);

                // A null interface is rejected here so later calls need no null checks.
                if (pdfBasicIF == null)
                {
                    //DALVINIADocument
                    throw new CDtArgumentException("i_DALVINIADocument null", "VRL", MethodBase.GetCurrentMethod());
                }
                // Holds the caller's interface object itself, so every query reflects that
                // document's current state.
                m_PdfBasicIF = pdfBasicIF;//参照変数ですが、このパターンのみ、参照変数を使用します。
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// デストラクタ
        /// </summary>
        ~CDtPDFManager()
        {
            try
            {
                // The finalizer only logs; it releases nothing.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }



        /// <summary>
        /// クロップボックスの位置と高さを取得する。
        /// </summary>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <param name="o_Left">クロップボックスのX値</param>
        /// <param name="o_Bottom">クロップボックスのY値（左下が起点）</param>
        /// <param name="o_Height">クロップボックスの高さ</param>
        internal void GetCropBoxPosition(int i_pageNumber, out IW_DALVINIA_FIXED o_Left, out IW_DALVINIA_FIXED o_Bottom, out IW_DALVINIA_FIXED o_Height)
        {
            // Left and bottom come from the media box, while the height is the page size's height
            // rather than the box's.
            Size pageSizeFixed = m_PdfBasicIF.GetPageSizeFixed(i_pageNumber);

            o_Left = m_PdfBasicIF.GetMediaBoxLeftFixed(i_pageNumber);
            o_Bottom = m_PdfBasicIF.GetMediaBoxBottomFixed(i_pageNumber);

            o_Height = (IW_DALVINIA_FIXED)pageSizeFixed.Height;
        }
        internal Size GetPageSize(int i_pageNumber)
        {
            // Returns the interface's page size as is.
            return m_PdfBasicIF.GetPageSizeFixed(i_pageNumber);
        }

        internal static void GetCropBoxPosition(int i_pageNumber, CDtPdfBasicIF i_pdfBasicIF,
            out IW_DALVINIA_FIXED o_Left, out IW_DALVINIA_FIXED o_Bottom, out IW_DALVINIA_FIXED o_Height)
        {
            // Unlike the instance method, left and bottom come from the crop box rectangle's X and
            // Y; the height is again the page size's height.
            Rectangle rect = i_pdfBasicIF.GetCropBoxFixed(i_pageNumber);
            Size pageSizeFixed = i_pdfBasicIF.GetPageSizeFixed(i_pageNumber);

            o_Left = (IW_DALVINIA_FIXED)rect.X;
            o_Bottom = (IW_DALVINIA_FIXED)rect.Y;

            o_Height = (IW_DALVINIA_FIXED)pageSizeFixed.Height;
        }

        /// <summary>
        /// 指定した画像が変数として利用可能か否か
        /// </summary>
        /// <param name="i_FilePath">ファイルパス</param>
        /// <returns>true:可能 false:不可能</returns>
        internal static bool CheckSupportImage(string i_FilePath)
        {
            // Delegates entirely to CDtPDFDocument.
            return CDtPDFDocument.CheckSupportImage(i_FilePath);
        }

        /// <summary>
        /// 最大ページサイズの縦横を取得する
        /// </summary>
        internal double GetMaxPageSizeLength()
        {
            double returnValue = 0;
            IW_DALVINIA_FIXED fixedVal = (IW_DALVINIA_FIXED)0;

            //DocumentよりPageCountを取得
            int pageCount = m_PdfBasicIF.GetPageCount();
            try
            {
                IW_DALVINIA_FIXED pageSideMaxFixed = (IW_DALVINIA_FIXED)0;

                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                IW_DALVINIA_FIXED pagesideWidthFixed = new IW_DALVINIA_FIXED();
                IW_DALVINIA_FIXED pagesideHeightFixed = new IW_DALVINIA_FIXED();

                //各ページライブループ
                for (int iPageCount = 0; iPageCount < pageCount; iPageCount++)
                {
                    Size pageSizeFixed = m_PdfBasicIF.GetPageSizeFixed(iPageCount);

                    pagesideWidthFixed = (IW_DALVINIA_FIXED)pageSizeFixed.Width;
                    pagesideHeightFixed = (IW_DALVINIA_FIXED)pageSizeFixed.Height;
                    // When width equals height, the height is taken; the value is the same.
                    if ((int)pagesideWidthFixed > (int)pagesideHeightFixed)
                    {
                        pageSideMaxFixed = pagesideWidthFixed;
                    }
                    else
                    {
                        pageSideMaxFixed = pagesideHeightFixed;
                    }
                    if ((int)pageSideMaxFixed > (int)fixedVal)
                    {
                        fixedVal = pageSideMaxFixed;
                    }
                }

                // With no pages the value stays zero; the result is converted with FixedToDouble.
                returnValue = CIwTypeConverter.FixedToDouble((int)fixedVal);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "PagesideMax: {0}", returnValue);
            }
            return returnValue;
        }
        public static Rect GetPtToDevPixel(CIwDALVINIAFixedRect i_DALVINIARect)
        {
            if (i_DALVINIARect == null)
            {
                //DALVINIARect
                throw new CDtArgumentException("i_DALVINIARect", "VRL", MethodBase.GetCurrentMethod());
            }

            // Each edge is truncated to int and converted separately before building the
            // rectangle.
            double left = CIwUnitConverter.PtToDevPixel((int)i_DALVINIARect.Left);
            double right = CIwUnitConverter.PtToDevPixel((int)i_DALVINIARect.Right);
            double top = CIwUnitConverter.PtToDevPixel((int)i_DALVINIARect.Top);
            double bottom = CIwUnitConverter.PtToDevPixel((int)i_DALVINIARect.Bottom);

            // Rect built from two points spans both, even when right is less than left or bottom
            // less than top.
            return new Rect(new Point(left, top), new Point(right, bottom));
        }
    }
}
