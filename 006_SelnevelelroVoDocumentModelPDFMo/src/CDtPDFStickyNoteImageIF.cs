/*
 * Finds sticky-note and sound annotations that straddle a page edge of the PDF wrapped by
 * CDtAccessPDF, meaning they intersect the page but are not inside it, and turns them into preview
 * data. There are three kinds of result: the page rendered on an enlarged canvas that includes the
 * overhanging notes, the same layout without an image, or one transparent-background image per
 * note. The analyze methods fill three shared fields: the overhanging annotations, the page
 * rectangle, and the union of page and notes, all in device pixels. Each public method that reads
 * these fields clears them in its finally block, so they only hold values during a single call.
 * Rendering happens in a temporary work document started on the source document's CPDFL thread,
 * and that page is released and deleted afterward. Each sticky-note method first asks the wrapped
 * PDF whether sticky-note image operations are possible, and returns false, null or an empty
 * result when they are not.
 */
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.elroVo.Common.ImageLib;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    /// <summary>
    /// CDtPDFStickyNoteImageIF クラスは、付箋ありのプレビュー画像を取得するクラスです。
    /// </summary>
    public partial class CDtPDFStickyNoteImageIF : IDisposable
    {
        #region #### 定数 ####
        /// <summary>
        /// Class name prefixed to each method name in the start, end and error log entries.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPDFStickyNoteImageIF";
        /// <summary>
        /// Built from 0x00FFFFFF, so alpha is zero and R, G and B are all 255. It is the first fill
        /// of the capture background and the background kept for annotations that are not free
        /// text.
        /// </summary>
        private readonly Color DEFAULT_PAGE_BACKGROUNDCOLOR = Color.FromArgb(0xffffff);
        /// <summary>
        /// Dots per inch handed to both the full-page renderer and the per-annotation capture.
        /// </summary>
        private const double IMAGE_RESOLUTION = 96.0;
        #endregion

        #region #### クラス情報 ####
        #region ==== コンストラクタ ====
        /// <summary>
        /// Private, so instances can only be made with a PDF; the public constructor chains to it.
        /// </summary>
        private CDtPDFStickyNoteImageIF() { }

        /// <summary>
        /// Stores the PDF to be queried. The methods below call into it without a null check, so
        /// the caller must pass a live instance.
        /// </summary>
        public CDtPDFStickyNoteImageIF(CDtAccessPDF i_orignalPdf) : this()
        {
            string MethodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();

            try
            {
                /* ログ出力 */
                CDtDefines.LOGGER.LogFunctionStart(MethodName);

                this.m_orignalPdf = i_orignalPdf;
            }
            finally
            {
                /* - 戻り値ログ出力 */
                CDtDefines.LOGGER.LogFunctionEnd(MethodName);
            }
        }
        #endregion
        #endregion

        #region #### フィールド ####
        /// <summary>
        /// Source of page sizes, annotation lists and cached existence flags. Its document instance
        /// also supplies the thread on which work documents are started.
        /// </summary>
        private CDtAccessPDF m_orignalPdf;
        /// <summary>
        /// Guards Dispose(bool) so that a second call does nothing.
        /// </summary>
        private bool m_disposed;
        /// <summary>
        /// Annotations kept by the last analyze call. It is null until the first analyze call,
        /// which is why the finally blocks clear it with the null-conditional operator.
        /// </summary>
        private List<CDtAbstractAnnotationInfo> m_outsideAnnotationInfoList;
        /// <summary>
        /// Union of the page rectangle and every overhanging annotation rectangle. X or Y become
        /// negative when a note sticks out to the left or top, and the methods shift by that amount
        /// so the canvas origin sits at zero.
        /// </summary>
        private Rect m_pixelOutsideBounds;
        /// <summary>
        /// Page rectangle in device pixels with origin (0,0), derived from the page size in points.
        /// </summary>
        private Rect m_pixelPageBounds;
        #endregion

        #region #### メソッド ####
        #region ==== IDisposable メンバ ====

        /// <summary>
        /// デストラクタを使用せずにクラスの未使用リソースを解放します。
        /// </summary>
        public void Dispose()
        {
            // Suppressing finalization after the disposal step follows the standard IDisposable
            // pattern, so a subclass can override Dispose(bool).
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only records that disposal happened. Each temporary work document is already disposed by
        /// the using block in the method that creates it.
        /// </summary>
        protected virtual void Dispose(bool i_disposing)
        {
            if (!m_disposed)
            {
                m_disposed = true;
            }
        }
        #endregion

        #region ==== アクセラレータ  ====
        /// <summary>
        /// Defers to the base implementation unchanged.
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }
        #endregion

        #region ==== publicメソッド   ====

        /// <summary>
        /// 指定されたインデックスのページを取得し、画像外付箋プレビュー画像作成が可能か判定します。
        /// </summary>
        /// <param name="i_pageIndex">ページを特定するためのインデックス。</param>
        /// <returns>画像外付箋プレビュー画像作成が可能な場合は true, それ以外の場合は false。</returns>
        public bool IsPossibleOutsideStickyNotePagePreview(int i_pageIndex)
        {
            // When the PDF reports that image operations are not possible, answers false without
            // touching page data.
            if (!m_orignalPdf.IsStickyNoteImageOperationPossible())
            {
                return false;
            }

            // Reads the PDF's cached per-page result instead of analyzing annotations. Any value
            // other than Exist, not only a definite absence, gives false.
            if (m_orignalPdf.GetExistOutsideStickyNoteCache(i_pageIndex) != DtAnnotationExist.Exist)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 指定されたインデックスのページを取得し、画像外付箋が存在するか判定します。
        /// </summary>
        /// <param name="i_pageIndex">ページを特定するためのインデックス。</param>
        /// <returns>画像外付箋が存在する場合は true, それ以外の場合は false。</returns>
        public bool ExistOutsideStickyNote(int i_pageIndex)
        {
            if (!m_orignalPdf.IsStickyNoteImageOperationPossible())
            {
                return false;
            }

            // Delegates the page check to the PDF object. IsPossibleOutsideStickyNotePagePreview
            // instead relies on the cached result.
            return m_orignalPdf.ExistOutsideStickyNote(i_pageIndex);
        }

        /// <summary>
        /// PDFに画像外付箋が存在するか判定します。
        /// </summary>
        /// <returns>画像外付箋が存在する場合は true, それ以外の場合は false。</returns>
        public bool ExistOutsideStickyNoteInDocument()
        {
            // Starts false, so a document with zero pages, or a PDF that refuses image operations,
            // answers false.
            bool exist = false;
            if (m_orignalPdf.IsStickyNoteImageOperationPossible())
            {
                int pageCount = m_orignalPdf.GetPageCount();
                // Scans pages in order and breaks at the first hit. The number of calls therefore
                // depends on where the first page with an outside note sits.
                for (int i = 0; i < pageCount; i++)
                {
                    exist = ExistOutsideStickyNote(i);
                    if (exist)
                    {
                        break;
                    }
                }
            }

            return exist;
        }

        /// <summary>
        /// 指定されたページの画像外付箋付きプレビュー画像を取得します。
        /// </summary>
        /// <param name="i_getPageImageArgs">ページ情報と表示倍率と最大サイズの情報。</param>
        /// <returns>画像外付箋付きプレビュー画像データ。</returns>
        public CDtStickyNotePagePreviewImageData GetStickyNotePageImage(CDtGetPageImageArgs i_getPageImageArgs)
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();

            // Stays null when operations are not possible or no note crosses the page edge, so
            // callers get null rather than an empty object in those cases.
            CDtStickyNotePagePreviewImageData ret = null;
            try
            {
                /* ログ出力 */
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0}", i_getPageImageArgs);

                /* 引数チェック */
                if (i_getPageImageArgs == null)
                {
                    // Thrown inside the try, so the catch below logs it before rethrowing.
                    throw new ArgumentNullException(nameof(i_getPageImageArgs));
                }

                /* 画像外付箋操作が可能かチェック */
                if (m_orignalPdf.IsStickyNoteImageOperationPossible())
                {
                    /* 画像外付箋解析 */
                    int pageIndex = i_getPageImageArgs.PageIndex;
                    // The zoom drives both the renderer scale and the size cap applied by
                    // resizeMediaBox.
                    double zoom = i_getPageImageArgs.Zoom;
                    // Fills the shared fields for this page. Everything below reads them, and the
                    // finally block resets them whatever happens.
                    analyzeOutsideStickyNote(pageIndex);
                    if (0 < m_outsideAnnotationInfoList.Count)
                    {
                        // Created only when at least one note crosses the page edge.
                        ret = new CDtStickyNotePagePreviewImageData();

                        /* 画像外付箋ページのイメージ取得 */
                        DtPdfPageImageWarning imageWarning = DtPdfPageImageWarning.None;
                        BitmapImage bitmap = null;
                        Rect resizeRect = Rect.Empty;
                        // The using block disposes the work document after the finally below has
                        // released and deleted its page.
                        using (CDtDALVINIADocumentAccess workdocument = createWorkDocument())
                        {
                            CDtDALVINIAPageAccess workpage = null;
                            try
                            {
                                // Copies the source page into the empty work document, so the
                                // MediaBox change that follows is made on the copy.
                                workpage = createCopyWorkPage(workdocument, pageIndex);
                                // Widens the copy's MediaBox to cover the union, or its trimmed
                                // part, and returns that rectangle in page pixels for the layout
                                // below.
                                resizeRect = resizeMediaBox(workpage, zoom);

                                var drawInfo = new CIwDrawingInfo();
                                // Same resolution in both directions, converted to the library's
                                // fixed-point type like the zoom.
                                var resolution = toFixed(IMAGE_RESOLUTION);
                                drawInfo.ControlFlags = 0;
                                drawInfo.PageLeft = (IW_DALVINIA_FIXED)int.MaxValue;
                                drawInfo.PageTop = (IW_DALVINIA_FIXED)int.MaxValue;
                                drawInfo.Right = (IW_DALVINIA_FIXED)int.MaxValue;
                                drawInfo.Bottom = (IW_DALVINIA_FIXED)int.MaxValue;
                                drawInfo.Zoom = toFixed(zoom);
                                drawInfo.ResolutionX = resolution;
                                drawInfo.ResolutionY = resolution;
                                drawInfo.DrawingAreaCoordinate = IwCoordinateType.PdfUserCoordinate;
                                drawInfo.CallBackInfo = null;
                                drawInfo.CancelEvent = null;
                                drawInfo.ColorSettings = null;
                                drawInfo.PageRotateAngle = 0;
                                drawInfo.AllowContentCopyingRestriction = false;
                                // Renders the copied page with the widened MediaBox into a stream.
                                // Warning flags from the renderer are collected in imageWarning.
                                using (MemoryStream workImageMemoryStream = workpage.GetOriginalPDFData(drawInfo, ref imageWarning))
                                {
                                    // When the renderer reports uncreatable data, the bitmap stays
                                    // null. The layout is still filled in and flagged below.
                                    if (!imageWarning.HasFlag(DtPdfPageImageWarning.UncreatableData))
                                    {
                                        // Rewinds before decoding, because decoding reads from the
                                        // current stream position.
                                        workImageMemoryStream.Seek(0, SeekOrigin.Begin);
                                        bitmap = CDtImageConvert.MemoryStream2BitmapImage(workImageMemoryStream, 100);
                                        // Freezing makes the WPF image read-only and usable from
                                        // threads other than the one that created it.
                                        bitmap.Freeze();
                                    }
                                }
                            }
                            finally
                            {
                                // Runs even if copying or rendering throws. deleteWorkPage does
                                // nothing when workpage is still null.
                                deleteWorkPage(workdocument, workpage);
                            }
                        }

                        /* 外付箋ページ情報 */
                        var offsetX = (m_pixelOutsideBounds.X < 0) ? Math.Abs(m_pixelOutsideBounds.X) : 0;
                        var offsetY = (m_pixelOutsideBounds.Y < 0) ? Math.Abs(m_pixelOutsideBounds.Y) : 0;
                        // Same shift for the rectangle actually rendered. It differs from the
                        // union only when trimMaxSize cut the left or top.
                        var resizeOffsetX = (resizeRect.X < 0) ? Math.Abs(resizeRect.X) : 0;
                        var resizeOffsetY = (resizeRect.Y < 0) ? Math.Abs(resizeRect.Y) : 0;
                        Rect pageBounds = m_pixelPageBounds;
                        pageBounds.Offset(offsetX, offsetY);
                        {
                            ret.Scale = zoom;
                            ret.Image = bitmap;
                            ret.StickyNotePageSize = m_pixelOutsideBounds.Size;
                            // Places the rendered image inside the union-sized canvas. Untrimmed,
                            // both offsets match and the image sits at (0,0). With a union X of
                            // -200 trimmed to -150, the image sits at X 50 (200 minus 150).
                            ret.StickyNotePageImageBounds = new Rect(new System.Windows.Point(offsetX - resizeOffsetX, offsetY - resizeOffsetY), resizeRect.Size);
                            ret.OriginalPageBounds = pageBounds;
                            ret.OutsideStickyNoteBoundsList.Clear();
                            foreach (var info in m_outsideAnnotationInfoList)
                            {
                                var scaleBounds = info.ExternalRect;
                                // Clips each note to the rendered area. A note trimmed away
                                // completely becomes empty and is skipped, while a partly trimmed
                                // note keeps only its visible part.
                                scaleBounds.Intersect(resizeRect);
                                if (scaleBounds.IsEmpty)
                                {
                                    continue;
                                }
                                // Uses the union offsets, so the note lines up with the shifted
                                // page rectangle.
                                scaleBounds.Offset(offsetX, offsetY);
                                ret.OutsideStickyNoteBoundsList.Add(scaleBounds);
                            }

                            // Any renderer warning, including uncreatable data, reaches callers as
                            // the single Crash flag.
                            if (imageWarning != DtPdfPageImageWarning.None)
                            {
                                ret.ImageWaring |= DtPageImageWarning.Crash;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs and rethrows with the original stack. The finally block still resets the
                // shared state.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                /* - 戻り値ログ出力 */
                m_outsideAnnotationInfoList?.Clear();
                // Together with the list clear above, resets the shared fields on every exit, so a
                // later call never sees this call's annotations.
                m_pixelOutsideBounds = Rect.Empty;
                m_pixelPageBounds = Rect.Empty;

                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// Returns the canvas layout for a page at scale 1 without rendering: canvas size, shifted
        /// page rectangle and shifted note rectangles. Unlike GetStickyNotePageImage, it never
        /// returns null and never trims, and it sets ExistOutsideStickyNote so callers can tell an
        /// empty result apart.
        /// </summary>
        public CDtStickyNotePagePreviewImageData GetStickyNotePageData(int i_pageIndex)
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            CDtStickyNotePagePreviewImageData ret = new CDtStickyNotePagePreviewImageData() ;
            try
            {
                /* ログ出力 */
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0}", i_pageIndex);
                if (m_orignalPdf.IsStickyNoteImageOperationPossible())
                {
                    // The PDF's own check decides whether analysis runs. If it says true but no
                    // annotation passes the analysis filter, the bounds list stays empty.
                    ret.ExistOutsideStickyNote = ExistOutsideStickyNote(i_pageIndex);
                    if(ret.ExistOutsideStickyNote)
                    {
                        analyzeOutsideStickyNote(i_pageIndex);

                        /* 外付箋ページ情報 */
                        ret.Scale = 1.0;
                        // Same shift rule as the rendered preview: the left or top overhang of the
                        // union becomes the canvas origin.
                        var offsetX = (m_pixelOutsideBounds.X < 0) ? Math.Abs(m_pixelOutsideBounds.X) : 0;
                        var offsetY = (m_pixelOutsideBounds.Y < 0) ? Math.Abs(m_pixelOutsideBounds.Y) : 0;
                        Rect pageBounds = m_pixelPageBounds;
                        pageBounds.Offset(offsetX, offsetY);
                        {
                            ret.StickyNotePageSize = m_pixelOutsideBounds.Size;
                            ret.OriginalPageBounds = pageBounds;
                            ret.OutsideStickyNoteBoundsList.Clear();
                            foreach (var info in m_outsideAnnotationInfoList)
                            {
                                // Full rectangle, unclipped, because this method applies no size
                                // cap.
                                var offsetBounds = info.ExternalRect;
                                offsetBounds.Offset(offsetX, offsetY);
                                ret.OutsideStickyNoteBoundsList.Add(offsetBounds);
                            }
                        }
                    }
                }
                else
                {
                    // Explicit false when the PDF refuses image operations, so the result object
                    // is always meaningful.
                    ret.ExistOutsideStickyNote = false;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                /* - 戻り値ログ出力 */
                m_outsideAnnotationInfoList?.Clear();
                // Resets the shared fields as the other builders do, including after an exception.
                m_pixelOutsideBounds = Rect.Empty;
                m_pixelPageBounds = Rect.Empty;

                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// 指定されたインデックスのページを取得し、画像外付箋の情報リストを取得します。
        /// </summary>
        /// <param name="i_pageIndex">ページを特定するためのインデックス。</param>
        /// <param name="i_imageScale">取得する画像の倍率。</param>
        /// <returns>画像外付箋のアノテーション画像と情報リスト。</returns>
        public IList<CDtStickyNoteImageData> GetOutsideStickyNoteImageInPage(int i_pageIndex, double i_imageScale)
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            // Returned empty, never null, when nothing qualifies.
            List<CDtStickyNoteImageData> ret = new List<CDtStickyNoteImageData>();
            try
            {
                /* ログ出力 */
                CDtDefines.LOGGER.LogFunctionStart(methodName,
                    "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_imageScale);

                /* 画像外付箋操作が可能かチェック */
                if (m_orignalPdf.IsStickyNoteImageOperationPossible())
                {
                    /* 画像外付箋解析 */
                    analyzeOutsideStickyNoteCaseExist(i_pageIndex);
                    // analyzeOutsideStickyNoteCaseExist leaves the list empty when the PDF reports
                    // no outside note on this page. The method then skips creating a work document
                    // and returns the empty list.
                    if (0 < m_outsideAnnotationInfoList.Count)
                    {
                        using (CDtDALVINIADocumentAccess workdocument = createWorkDocument())
                        {
                            CDtDALVINIAPageAccess workpage = null;
                            try
                            {
                                // Horizontal placement of copied annotations uses the left
                                // overhang. Vertical placement is how far the union reaches below
                                // the page bottom: a page 800 pixels high with a note down to 850
                                // gives 50, and a note only above the page gives 0.
                                var pageOffsetX = (m_pixelOutsideBounds.X < 0) ? Math.Abs(m_pixelOutsideBounds.X) : 0;
                                var pageOffsetY = m_pixelOutsideBounds.Bottom - m_pixelPageBounds.Bottom;
                                // Offsets that move each annotation's own rectangle into
                                // blank-page coordinates for capture, using the same rule as the
                                // page preview.
                                var offsetX = (m_pixelOutsideBounds.X < 0) ? Math.Abs(m_pixelOutsideBounds.X) : 0;
                                var offsetY = (m_pixelOutsideBounds.Y < 0) ? Math.Abs(m_pixelOutsideBounds.Y) : 0;
                                // Tracks the current fill of the background rectangle, so it is
                                // repainted only when the needed color changes.
                                Color workBackgroundColor = DEFAULT_PAGE_BACKGROUNDCOLOR;

                                // Blank page the size of the union, converted to points.
                                workpage = createOutsideStickyNoteWorkPage(workdocument);
                                // Keeps the edit object of the full-page background rectangle so
                                // its fill can be changed per annotation.
                                var editObject = createBackground(workpage);
                                foreach (var info in m_outsideAnnotationInfoList)
                                {
                                    // Copies one annotation from the source page onto the blank
                                    // page at the offsets above, passing convertStickyNoteColor as
                                    // the color conversion callback. The returned info describes
                                    // the copy.
                                    var workinfo = workpage.CreateBehindStickyNoteAnnotation(m_orignalPdf, i_pageIndex, info.AnnotationID, pageOffsetX, pageOffsetY, convertStickyNoteColor);

                                    // For free text, picks a color that appears nowhere in the
                                    // copied annotation so it can be keyed out below. Other types
                                    // keep white.
                                    Color backgroundColor = getWorkPageBackgroundColor(workinfo);
                                    if (workBackgroundColor != backgroundColor)
                                    {
                                        editObject.SetFillColor((uint)backgroundColor.ToArgb());
                                        workBackgroundColor = backgroundColor;
                                    }

                                    BitmapImage tempImage = null;
                                    // Capture area is the source annotation rectangle moved into
                                    // blank-page coordinates.
                                    Rect rect = info.ExternalRect;
                                    rect.Offset(offsetX, offsetY);
                                    using (MemoryStream workImageMemoryStream = workpage.GetImageCapture(
                                        rect,
                                        i_imageScale,
                                        IMAGE_RESOLUTION,
                                        true))
                                    {
                                        workImageMemoryStream.Seek(0, SeekOrigin.Begin);
                                        Bitmap workBitmap = new Bitmap(workImageMemoryStream);
                                        // Turns every pixel of the background color transparent.
                                        // This is why that color must not occur in the annotation
                                        // itself.
                                        workBitmap.MakeTransparent(backgroundColor);
                                        using (var convertMS = new MemoryStream())
                                        {
                                            // PNG keeps the alpha channel when the bitmap is
                                            // converted into a WPF image.
                                            workBitmap.Save(convertMS, System.Drawing.Imaging.ImageFormat.Png);
                                            convertMS.Seek(0, SeekOrigin.Begin);
                                            tempImage = CDtImageConvert.MemoryStream2BitmapImage(convertMS, 100);
                                            // Frozen like the page preview, so the image can be
                                            // handed to other threads.
                                            tempImage.Freeze();
                                        }
                                    }

                                    var imageData = new CDtStickyNoteImageData();
                                    imageData.AnnotationID = info.AnnotationID;
                                    imageData.ZIndex = info.ZIndex;
                                    imageData.PageIndex = i_pageIndex;
                                    // Bounds are the annotation's rectangle in page pixels, not
                                    // the shifted capture area.
                                    imageData.AnnotationBounds = info.ExternalRect;
                                    imageData.Scale = i_imageScale;
                                    imageData.Image = tempImage;
                                    ret.Add(imageData);

                                    // Removes the copy before the next iteration, so each capture
                                    // shows exactly one annotation.
                                    workpage.RemoveAnnotation(new List<uint>() { workinfo.AnnotationID});
                                }

                            }
                            finally
                            {
                                // Runs even when a capture throws: deletes the blank page, then
                                // resets the source PDF's copied-data state.
                                deleteWorkPage(workdocument, workpage);

                                m_orignalPdf.ResetPdfCopiedDataState();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                /* - 戻り値ログ出力 */
                m_outsideAnnotationInfoList?.Clear();
                m_pixelOutsideBounds = Rect.Empty;
                m_pixelPageBounds = Rect.Empty;
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// Converts points to fixed point and then to device pixels. This lets the page rectangle
        /// be compared with the annotations' ExternalRect values.
        /// </summary>
        private static double pointToPixel(double i_convertValue)
        {
            return CIwUnitConverter.PtToDevPixel(CIwTypeConverter.DoubleToFixed(i_convertValue));
        }
        /// <summary>
        /// pixel→fixed変換
        /// </summary>
        /// <param name="i_converValue">変換するpixel</param>
        /// <returns>変換されたfixed</returns>
        private static IW_DALVINIA_FIXED pixelToFixed(double i_converValue)
        {
            // Converts device pixels to points, then round-trips through double back to the fixed
            // type expected by the page and box calls.
            return (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(CIwTypeConverter.FixedToDouble(CIwUnitConverter.DevPixelToPt(i_converValue)));
        }
        /// <summary>
        /// Plain double-to-fixed conversion with no unit change, used for zoom and resolution.
        /// </summary>
        private static IW_DALVINIA_FIXED toFixed(double i_convertValue)
        {
            return (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_convertValue);
        }

        #region 画像外付箋解析
        /// <summary>
        /// Keeps sticky-note and sound annotations whose ExternalRect intersects the page but is
        /// not contained in it. Notes fully inside or fully outside are skipped. Example: on a
        /// 600x800 page, a note at X 560 with width 80 is kept and widens the union to 640, while a
        /// note starting at X 700 is ignored.
        /// </summary>
        private void analyzeOutsideStickyNote(int i_pageIndex)
        {
            var pageInfos = m_orignalPdf.GetPageAnnotationData(i_pageIndex, DtDataExclusion.None);
            var pageSize = m_orignalPdf.GetPageSize(i_pageIndex);
            m_pixelPageBounds = new Rect(0, 0, pointToPixel(pageSize.Width), pointToPixel(pageSize.Height));

            // A fresh list on each call, so results from an earlier page never carry over.
            m_outsideAnnotationInfoList = new List<CDtAbstractAnnotationInfo>();
            // The union starts as the page itself, so the canvas always contains the whole page.
            m_pixelOutsideBounds = m_pixelPageBounds;
            foreach (CDtAbstractAnnotationInfo info in pageInfos)
            {
                if (info.AppAnnotationType == AnnotationTypes.StickyNote
                    || info.AppAnnotationType == AnnotationTypes.Sound)
                {
                    if (m_pixelPageBounds.IntersectsWith(info.ExternalRect)
                        && !m_pixelPageBounds.Contains(info.ExternalRect))
                    {
                        // Grows the union to include this note.
                        m_pixelOutsideBounds.Union(info.ExternalRect);
                        m_outsideAnnotationInfoList.Add(info);
                    }
                }
            }
        }

        /// <summary>
        /// Same filtering, but annotation data is fetched only when the PDF reports an outside note
        /// on the page. Otherwise the list stays empty, while the page and union rectangles are
        /// still set to the page.
        /// </summary>
        private void analyzeOutsideStickyNoteCaseExist(int i_pageIndex)
        {
            IList<CDtAbstractAnnotationInfo> pageInfos = new List<CDtAbstractAnnotationInfo>();
            if (m_orignalPdf.ExistOutsideStickyNote(i_pageIndex))
            {
                pageInfos = m_orignalPdf.GetPageAnnotationData(i_pageIndex, DtDataExclusion.None);
            }
            var pageSize = m_orignalPdf.GetPageSize(i_pageIndex);
            m_pixelPageBounds = new Rect(0, 0, pointToPixel(pageSize.Width), pointToPixel(pageSize.Height));

            m_outsideAnnotationInfoList = new List<CDtAbstractAnnotationInfo>();
            m_pixelOutsideBounds = m_pixelPageBounds;
            foreach (CDtAbstractAnnotationInfo info in pageInfos)
            {
                if (info.AppAnnotationType == AnnotationTypes.StickyNote
                    || info.AppAnnotationType == AnnotationTypes.Sound)
                {
                    if (m_pixelPageBounds.IntersectsWith(info.ExternalRect)
                        && !m_pixelPageBounds.Contains(info.ExternalRect))
                    {
                        m_pixelOutsideBounds.Union(info.ExternalRect);
                        m_outsideAnnotationInfoList.Add(info);
                    }
                }
            }
        }

        #endregion

        #region DALVINIA
        /// <summary>
        /// Creates an empty work document on the source document's CPDFL thread; the caller owns
        /// and disposes it.
        /// </summary>
        private CDtDALVINIADocumentAccess createWorkDocument()
        {
            var createDoc = new CDtDALVINIADocumentAccess();
            // The source document instance must be a CIwDALVINIADocument for its Thread to be
            // read.
            createDoc.StartCPDFL((m_orignalPdf.GetPDFDocumentInstance() as CIwDALVINIADocument).Thread);
            createDoc.FileCreate();

            return createDoc;
        }

        /// <summary>
        /// Returns access to the copied page as page 0. This holds because the work document starts
        /// empty and exactly one page is inserted.
        /// </summary>
        private CDtDALVINIAPageAccess createCopyWorkPage(CDtDALVINIADocumentAccess i_workDocument, int i_targetPageIndex)
        {
            var originalPdf = m_orignalPdf.GetPDFDocumentInstance() as CIwDALVINIADocument;
            var workDocument = i_workDocument.GetDALVINIADocumentInstance() as CIwDALVINIADocument;

            // The wrapped PDF maps the caller's page index to the document's page number before
            // the copy.
            int copyPageIndex = m_orignalPdf.ConvertToDocumentNumber(i_targetPageIndex);
            workDocument.InsertPages(-1, originalPdf, copyPageIndex, 1, false, IwInsertPagesMode.InsertAsIs, null, true);

            return new CDtDALVINIAPageAccess(workDocument.AcquirePage(0), 0, new CDtPDFError(), null, null);
        }

        /// <summary>
        /// Inserts a white page the size of the union, converted from pixels to points, into the
        /// empty work document and returns it as page 0.
        /// </summary>
        private CDtDALVINIAPageAccess createOutsideStickyNoteWorkPage(CDtDALVINIADocumentAccess i_documentAccess)
        {
            IW_DALVINIA_FIXED width = pixelToFixed(m_pixelOutsideBounds.Width);
            IW_DALVINIA_FIXED height = pixelToFixed(m_pixelOutsideBounds.Height);

            var document = i_documentAccess.GetDALVINIADocumentInstance() as CIwDALVINIADocument;
            document.InsertWhitePage(-1, width, height);

            return new CDtDALVINIAPageAccess(document.AcquirePage(0), 0, new CDtPDFError(), null, null);
        }

        /// <summary>
        /// Releases the page, then deletes it. Does nothing when either argument is null, as when
        /// page creation threw before assignment.
        /// </summary>
        private static void deleteWorkPage(CDtDALVINIADocumentAccess i_documentAccess, CDtDALVINIAPageAccess i_page)
        {
            if (i_documentAccess != null && i_page != null)
            {
                var document = i_documentAccess.GetDALVINIADocumentInstance() as CIwDALVINIADocument;
                var page = i_page.GetDALVINIAPageInstance() as CIwDALVINIAPage;

                // Takes the number from the page object itself and uses it for both the release
                // and the delete.
                int pageNumber = page.GetPageNumber();
                document.ReleasePage(pageNumber);
                document.DeletePages(pageNumber, pageNumber); // 念のため削除
            }
        }

        /// <summary>
        /// Draws a rectangle covering the whole page in the default background color. Its edit
        /// object is returned so the fill can be changed per annotation.
        /// </summary>
        private CDtDALVINIAEditObjectAccess createBackground(CDtDALVINIAPageAccess i_pageAccess)
        {
            var editorAccess = i_pageAccess.GetPageContentsEditorAccess();

            var page = i_pageAccess.GetDALVINIAPageInstance() as CIwDALVINIAPage;
            IW_DALVINIA_FIXED width, height;
            width = height = default(IW_DALVINIA_FIXED);
            // Reads the page's actual size, so the rectangle matches the page inserted by
            // createOutsideStickyNoteWorkPage.
            page.GetSize(ref width, ref height);

            var rect = new CIwDALVINIAFixedRect();
            rect.Left = 0;
            rect.Top = 0;
            rect.Right = width;
            rect.Bottom = height;

            // ToArgb of the default color is 0x00FFFFFF, the 24-bit white value.
            int backColor24Bit = DEFAULT_PAGE_BACKGROUNDCOLOR.ToArgb();
            return editorAccess.CreateEditRect(rect, LineTypes.Solid, 0.0, 0, backColor24Bit, 0.0, 0.0);
        }

        /// <summary>
        /// Free-text annotations collect stroke, fill and every run font color, and ask
        /// getNotIncludeDuplicateColor for a color absent from that set. Any other annotation type
        /// gets the default white.
        /// </summary>
        private Color getWorkPageBackgroundColor(CDtAbstractAnnotationInfo i_annotationInfo)
        {
            Color ret = DEFAULT_PAGE_BACKGROUNDCOLOR;
            if (i_annotationInfo is CDtFreeTextAnnotationInfo freeTextAnnotationInfo)
            {
                var colorCodeList = new List<int>();
                colorCodeList.Add(freeTextAnnotationInfo.StrokeColor24Bit);
                colorCodeList.Add(freeTextAnnotationInfo.FillColor24Bit);
                foreach (var paragraphData in freeTextAnnotationInfo.RichTextData.ParagraphDataList)
                {
                    // Runs without font settings contribute no color.
                    var runColors = paragraphData.RunDataList
                                        .Where(runData => runData.FontSettings != null)
                                        .Select(runData => runData.FontSettings.Color);
                    colorCodeList.AddRange(runColors);
                }

                ret = getNotIncludeDuplicateColor(colorCodeList.Distinct<int>().ToList());
            }

            return ret;
        }

        /// <summary>
        /// 指定された色が重複しない色を求める。
        /// </summary>
        /// <param name="i_colorCodeList">色コードリスト（D2用）</param>
        /// <returns>重複しない色（SCRSキャンパス描画用）</returns>
        public static Color getNotIncludeDuplicateColor(IList<int> i_colorCodeList)
        {
            var unusedColor = Color.FromArgb(0xFFFFFF);
            int colorCode = unusedColor.ToArgb();

            bool isSearching = true;
            var r = unusedColor.R;
            var g = unusedColor.G;
            var b = unusedColor.B;
            for (; 0 <= r && isSearching; r--)
            {
                for (; 0 <= g && isSearching; g--)
                {
                    for (; 0 <= b && isSearching; b--)
                    {
                        colorCode = (b << 16) | (g << 8) | r;
                        // Each candidate is compared against the whole list.
                        if (i_colorCodeList.Where((item) => item == colorCode).Any())
                        {
                            // 重複時は続行（重複しない色をみつけるまで続ける）
                            isSearching = true;
                            continue;
                        }

                        // 重複しない色が見つかった時点で抜ける
                        isSearching = false;
                    }
                }
            }

            // colorCode holds the last candidate tested, which is the free one once isSearching is
            // false.
            return Color.FromArgb(colorCode);
        }

        /// <summary>
        /// Colors with every channel at 250 or above pass through unchanged; others lose 10% of
        /// their HSB brightness. Example: 0xFFFF80 is (255,255,128) with hue 60, saturation about
        /// 49.8 and brightness 100. Brightness becomes 90, and ToRGB gives (229,229,115).
        /// </summary>
        private static int convertStickyNoteColor(int i_colorCode)
        {
            var rgb = Color.FromArgb(i_colorCode);
            if (rgb.R < 250 || rgb.G < 250 || rgb.B < 250) // 黄色い印象にしたいため白に近い付箋背景色は除外する
            {
                var hsb = new CDtHSBColor(rgb);
                double diff = hsb.Brightness * 0.1;
                hsb.Brightness = hsb.Brightness - diff;

                // ToRGB builds the color with alpha 0, so the returned code also has a zero alpha
                // byte.
                return hsb.ToRGB().ToArgb();
            }

            return rgb.ToArgb();
        }

        /// <summary>
        /// Shrinks each side over i_maxLength, cutting more from whichever side overhangs the page
        /// further. Because of Math.Floor, a result can stay just under one pixel above
        /// i_maxLength. Height is handled with top and bottom in the same way as width.
        /// </summary>
        private static Rect trimMaxSize(Rect i_pixelOutsideBounds, Rect i_pixelPageBounds, double i_maxLength)
        {
            Rect ret = i_pixelOutsideBounds;
            if (i_pixelOutsideBounds.Width > i_maxLength)
            {
                // 最大サイズを切る領域
                double trimWidth = Math.Floor(i_pixelOutsideBounds.Width - i_maxLength);

                // 切る領域を均等に左右分ける
                var leftPartlyTrimWidth = (i_pixelOutsideBounds.Left < i_pixelPageBounds.Left) ? i_pixelPageBounds.Left - i_pixelOutsideBounds.Left : 0; // 左側に出ている量
                var rightPartlyTrimWidth = (i_pixelPageBounds.Right < i_pixelOutsideBounds.Right) ? i_pixelOutsideBounds.Right - i_pixelPageBounds.Right : 0; // 右側に出ている量
                if (leftPartlyTrimWidth > rightPartlyTrimWidth)
                {
                    // If the difference in overhang alone exceeds the trim, the whole trim comes
                    // off the left. Otherwise the left loses that difference plus half the
                    // remaining trim, and the right loses the other half.
                    double lackPartlyLength = Math.Floor(leftPartlyTrimWidth - rightPartlyTrimWidth);
                    if (lackPartlyLength > trimWidth)
                    {
                        // 左側の足りない部分のみトリム
                        ret.X = ret.X + trimWidth;
                        ret.Width = ret.Width - trimWidth;
                    }
                    else
                    {
                        // 左側のトリム量を多くする
                        double leftMargin = trimWidth - lackPartlyLength;
                        ret.X = ret.X + lackPartlyLength + leftMargin / 2;
                        ret.Width = ret.Width - (lackPartlyLength + leftMargin);
                    }
                }
                else
                {
                    // Example: page 0..600 and union -100..900 (100 left, 300 right) with max 700.
                    // trimWidth is 300, the difference is 200 and the margin 100, so X becomes -50
                    // and the width 700, leaving 50 of overhang on each side.
                    double lackPartlyLength = Math.Floor(rightPartlyTrimWidth - leftPartlyTrimWidth);
                    if (lackPartlyLength > trimWidth)
                    {
                        // 右側の足りない部分のみトリム
                        ret.Width = ret.Width - trimWidth;
                    }
                    else
                    {
                        // 右側のトリム量を多くする
                        double rightMargin = trimWidth - lackPartlyLength;
                        ret.X = ret.X + rightMargin / 2;
                        ret.Width = ret.Width - (lackPartlyLength + rightMargin);
                    }
                }
            }

            if (i_pixelOutsideBounds.Height > i_maxLength)
            {
                // 最大サイズを切る領域
                double trimHeight = Math.Floor(i_pixelOutsideBounds.Height - i_maxLength);

                // 切る領域を均等に上下分ける
                var topPartlyTrimHeight = (i_pixelOutsideBounds.Top < i_pixelPageBounds.Top) ? i_pixelPageBounds.Top - i_pixelOutsideBounds.Top : 0; // 上側に出ている量
                var bottomPartlyTrimHeight = (i_pixelPageBounds.Bottom < i_pixelOutsideBounds.Bottom) ? i_pixelOutsideBounds.Bottom - i_pixelPageBounds.Bottom : 0; // 下側に出ている量
                if (topPartlyTrimHeight > bottomPartlyTrimHeight)
                {
                    var lackPartlyHeight = Math.Floor(topPartlyTrimHeight - bottomPartlyTrimHeight);
                    if (lackPartlyHeight > trimHeight)
                    {
                        // 上側の足りない部分のみトリム
                        ret.Y = ret.Y + trimHeight;
                        ret.Height = ret.Height - trimHeight;
                    }
                    else
                    {
                        // 上側のトリム量を多くする
                        double topMargin = trimHeight - lackPartlyHeight;
                        ret.Y = ret.Y + lackPartlyHeight + topMargin / 2;
                        ret.Height = ret.Height - (lackPartlyHeight + topMargin);
                    }
                }
                else
                {
                    var lackPartlyHeight = Math.Floor(bottomPartlyTrimHeight - topPartlyTrimHeight);
                    if (lackPartlyHeight > trimHeight)
                    {
                        // 下側の足りない部分のみトリム
                        ret.Height = ret.Height - trimHeight;
                    }
                    else
                    {
                        // 下側のトリム量を多くする
                        double bottomMargin = trimHeight - lackPartlyHeight;
                        ret.Y = ret.Y + bottomMargin / 2;
                        ret.Height = ret.Height - (lackPartlyHeight + bottomMargin);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Caps each side at min(3648/zoom, 19199) pixels, trimming the union if needed. Then it
        /// rewrites the copied page's MediaBox to cover the result and returns the rectangle used.
        /// </summary>
        private Rect resizeMediaBox(CDtDALVINIAPageAccess i_workpage, double i_zoom)
        {
            double minMarginSize = 1.0; // 黒縁が出る場合があるための余剰
            // Example: zoom 2 gives 1824, while zoom 0.1 gives 36480, so the 19199 cap wins. Zoom
            // 0 gives infinity here, which also leaves the cap.
            double minMarginZoomSize = 3648.0 * (1 / i_zoom);
            double maxPageSize = 19200.0 - minMarginSize; // 最大サイズ
            double maxLength = Math.Min(minMarginZoomSize, maxPageSize);
            Rect resizeRect = m_pixelOutsideBounds;
            if (maxLength < m_pixelOutsideBounds.Width || maxLength < m_pixelOutsideBounds.Height)
            {
                // トリムが必要な場合、トリムする領域を計算
                resizeRect = trimMaxSize(m_pixelOutsideBounds, m_pixelPageBounds, maxLength);
            }

            {
                // 既存のボックスを削除してからMediaBoxを再設定する
                i_workpage.RemoveBoundaryBox(IwPdfBoxType.TrimBox);
                i_workpage.RemoveBoundaryBox(IwPdfBoxType.ArtBox);
                i_workpage.RemoveBoundaryBox(IwPdfBoxType.BleedBox);
                i_workpage.RemoveBoundaryBox(IwPdfBoxType.CropBox);

                var delta = (resizeRect.Top < 0) ? Math.Abs(resizeRect.Top) : 0; // resizeされてない場合が存在するためTopの値で判定
                var bottomDelta = (m_pixelPageBounds.Bottom < resizeRect.Bottom) ? resizeRect.Bottom - m_pixelPageBounds.Bottom : 0;
                // Vertical shift for the box: the amount above the page top minus the amount below
                // the page bottom. Top -40 with no bottom overhang gives +40, so the top edge maps
                // to 0 and the bottom to Bottom plus 40. A 30-pixel overhang below with nothing
                // above gives -30.
                var toFixedDelta = delta - bottomDelta;

                var x = pixelToFixed(resizeRect.Left);
                var rightX = pixelToFixed(resizeRect.Right);
                var downY = pixelToFixed(resizeRect.Bottom + toFixedDelta);
                var topY = pixelToFixed(resizeRect.Top + toFixedDelta);
                IW_DALVINIA_FIXED mediaBoxLeft, mediaBoxBottom, mediaBoxRight, mediaBoxTop;
                mediaBoxLeft = mediaBoxBottom = mediaBoxRight = mediaBoxTop = 0;
                // Reads the current CropBox, after the removals, as the starting box that the
                // computed edges extend.
                i_workpage.GetBoundaryBox(IwPdfBoxType.CropBox, IwCoordinateType.PdfUserCoordinate, ref mediaBoxLeft, ref mediaBoxBottom, ref mediaBoxRight, ref mediaBoxTop);
                // Keeps whichever edge reaches further: minimum for left and top, maximum for
                // right and bottom. The new MediaBox therefore never shrinks below the box just
                // read.
                mediaBoxLeft = (IW_DALVINIA_FIXED)Math.Min((int)mediaBoxLeft, (int)x);
                mediaBoxBottom = (IW_DALVINIA_FIXED)Math.Max((int)mediaBoxBottom, (int)downY);
                mediaBoxRight = (IW_DALVINIA_FIXED)Math.Max((int)mediaBoxRight, (int)rightX);
                mediaBoxTop = (IW_DALVINIA_FIXED)Math.Min((int)mediaBoxTop, (int)topY);
                i_workpage.SetBoundaryBox(IwPdfBoxType.MediaBox, IwCoordinateType.PdfUserCoordinate, (int)mediaBoxLeft, (int)mediaBoxBottom, (int)mediaBoxRight, (int)mediaBoxTop);
            }

            // Returned in pixels before the vertical shift, matching the page coordinates used for
            // the layout.
            return resizeRect;
        }
        #endregion

        #region Color util
        /// <summary>
        /// HSB helper used by convertStickyNoteColor: the constructor converts a Color, callers
        /// adjust the properties, and ToRGB converts back.
        /// </summary>
        private class CDtHSBColor
        {
            /* - デフォルトコンストラクタ防止用 */
            private CDtHSBColor()
            {
            }

            /* - ユーザ定義コンストラクタ */
            public CDtHSBColor(Color i_color) : this()
            {
                toHSB(i_color);
            }

            ///<summary>色相（Hue）。0～360°までの値</summary>
            public double Hue { get; set; }
            ///<summary>彩度（Saturation）。0～100％（Hueで指定した色）</summary>
            public double Saturation { get; set; }
            ///<summary>輝度（Brightness）。0～100%までの値</summary>
            public double Brightness { get; set; }

            ///<summary>RGBに変換して返す</summary>
            public Color ToRGB()
            {
                //##変数初期化
                double r = 0, g = 0, b = 0;

                // red holds the largest channel value, which is brightness scaled from percent to
                // 0–255. min is the smallest channel, lowered from it by the saturation
                // percentage.
                double red = Brightness * 255 / 100;
                double min = red - (Saturation * red / 100);

                // The 60-degree sector decides which channel is largest, which is smallest and
                // which is interpolated. A hue outside 0 to below 360 matches no case and yields
                // black.
                double i = Math.Floor(Hue / 60);
                switch ((int)i)
                {
                    case 0: r = red; g = ((Hue / 60) * (red - min)) + min; b = min; break;
                    case 1: r = ((120 - Hue) / 60) * (red - min) + min; g = red; b = min; break;
                    case 2: r = min; g = red; b = ((Hue - 120) / 60) * (red - min) + min; break;
                    case 3: r = min; g = ((240 - Hue) / 60) * (red - min) + min; b = red; break;
                    case 4: r = ((Hue - 240) / 60) * (red - min) + min; g = min; b = red; break;
                    case 5: r = red; g = min; b = ((360 - Hue) / 60) * (red - min) + min; break;
                }

                // Channels are truncated by the int cast, and alpha is set to 0.
                return Color.FromArgb(0, (int)r, (int)g, (int)b);
            }

            private void toHSB(Color i_color)
            {
                //##初期化
                Hue = Saturation = Brightness = 0;

                //##RGBのパラメータを生成する
                Color targetColor = i_color;
                double r = targetColor.R;
                double g = targetColor.G;
                double b = targetColor.B;

                //##パラメータを基に色相、彩度、輝度を算出する
                //###色の最大値／最小値を取得
                var rgb = new System.Collections.Generic.List<double>();
                rgb.Add(r);
                rgb.Add(g);
                rgb.Add(b);
                // Saturation is (max-min)/max as a percent and is 0 for black, which avoids
                // division by zero. Brightness is max/255 as a percent, so (255,255,128) gives
                // 49.8 and 100.
                double max = rgb.Max(), min = rgb.Min();

                //色相（°）
                if (max.Equals(min))
                {
                    // Grey, including black and white, has no hue and gets 0.
                    Hue = 0;
                }
                else if (max.Equals(r))
                {
                    // Only this red branch can go negative, when b exceeds g. The green and blue
                    // branches start at 120 and 240 minus at most 60.
                    Hue = 60 * ((g - b) / (max - min));
                }
                else if (max.Equals(g))
                {
                    Hue = 60 * ((b - r) / (max - min)) + 120;
                }
                else if (max.Equals(b))
                {
                    Hue = 60 * ((r - g) / (max - min)) + 240;
                }

                // 負数の場合は正数に変更
                if (Hue < 0)
                {
                    // Wraps into 0–360, so a hue of -30 becomes 330.
                    Hue += 360;
                }
                // 彩度（％）
                Saturation = (0 < max) ? (max - min) / max * 100.0 : 0;

                // 輝度（％）
                Brightness = max / 255.0 * 100.0;
            }
        }
        #endregion
        #endregion

        #endregion
    }
}
