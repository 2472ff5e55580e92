/*
 * Wraps one PDF library page object (CIwDALVINIAPage) and exposes page queries (size, media and
 * crop boxes, rotation, annotation count and annotation handles), rendering to in-memory image
 * bytes, and reading and writing of page PieceInfo entries. Most methods forward to the wrapped
 * page inside the same pattern: a library CIwAPIException goes to a base-class handler, any other
 * exception is logged and rethrown, and if the handler returns instead of throwing, the method
 * returns its initial default. Rendering keeps partial output as a warning rather than failing,
 * and the zoom overload of GetOriginalPDFData checks for cancellation before and after drawing.
 * The PieceInfo methods keep two entries in step: a binary rendering-data blob and a
 * compatible-version string, which together decide the version GetCompatibleVersion reports.
 */
namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Threading;
    using System.Windows;
    using Selnevel.iW.Common.Library.Data;
    using Selnevel.iW.Wrapper.CPDFL.Common;
    using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
    using CIwAPIException = Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException;

    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    internal partial class CDtDALVINIAPageAccess : CDtPDFError
    {
        #region フィールド

        #region 定数

        private const string EXIST_OUTSIDE_STICKYNOTE_KEY = "elroVo_Annotation_ExistOutsideStickyNote";

        /// <summary>
        /// The page object that most queries, renders and PieceInfo calls are forwarded to; it is
        /// assigned once in the constructor and returned as object by GetDALVINIAPageInstance.
        /// </summary>
        private CIwDALVINIAPage m_dalviniaPage;
        /// <summary>
        /// PieceInfo key holding the compatible-version string; both writers in this class store it
        /// as UTF-16 bytes (Encoding.Unicode), and GetCompatibleVersion compares what it reads
        /// ordinally against CDtVersionDef.CurrentCompatibleVersion.
        /// </summary>
        private const string COMPATIBLE_VERSION_KEY = "elroVo_Annotation_Compatible_Version";
        /// <summary>
        /// PieceInfo key under which the rendering-data blob is stored as raw bytes; its presence
        /// alone makes GetCompatibleVersion report the minimum version unless the stored version
        /// equals the current one.
        /// </summary>
        private const string PIECEINFO_KEY = "19727243-E9D4-4058-954E-28E7B80FEFB2";
        private const string CERTIFICATE_FILE_NAME = @"\CertificateFile.cer";

        private const Double PDF_DATA_RESOLUTIUON = 96.0d;                                                  // PDFデータ解像度
        private const Double REVISE_PASTE_PAGE_AREA = 0.00004d; // ページ画像キャプチャ枠の面積の調整倍率(開始座標値の補正分だけ広く)

        #endregion

        private Int32 _pageID = Int32.MinValue;
        /// <summary>
        /// The handle and its name are received from the caller through the constructor; this class
        /// does not create them.
        /// </summary>
        private EventWaitHandle m_drawToMemoryCancelEvent;
        private string m_drawToMemoryCancelEventName = string.Empty;
        #endregion
        private CDtDALVINIAContentsEditorAccess m_contentsEditorAccess;
        private Boolean m_isCachedExistOutsideStickyNote;
        private DtAnnotationExist m_existOutsideStickyNoteCache;

        #region プロパティ

        #region インターフェイス

        /// <summary>
        /// PageIDを指定する
        /// </summary>
        internal Int32 PageID
        {
            get { return _pageID; }
            set { _pageID = value; }
        }
        
        #endregion

        #endregion

        #region メソッド

        #region コンストラクタ・デストラクタ

        /// <summary>
        /// PDFPage情報初期化
        /// </summary>
        /// <param name="i_dalviniaPage">CNPLのFilte情報</param>
        /// <param name="i_pageID">ページID</param>
        /// <param name="i_parent">親参照</param>
        internal CDtDALVINIAPageAccess(CIwDALVINIAPage i_dalviniaPage,
                                   Int32 i_pageID,
                                   CDtPDFError i_parent, EventWaitHandle i_cancelEvent, string i_cancelEventName)
            : base(i_parent)
        {
            // Only stores the arguments; the page object is not queried here, so a problem with it
            // surfaces on the first method call rather than at construction.
            m_dalviniaPage = i_dalviniaPage;
            _pageID = i_pageID;
            this.m_drawToMemoryCancelEvent = i_cancelEvent;
            this.m_drawToMemoryCancelEventName = i_cancelEventName;
        }
        #endregion

        #region Interface

        /// <summary>
        /// AnnotationのObjectInfo数をGet
        /// </summary>
        /// <returns>AnnotationのObjectInfo数</returns>
        internal UInt32 GetAnnotationObjectNumber()
        {
            // Stays 0 if the library throws and SupportCPDFLAPIException returns instead of
            // rethrowing, so a result of 0 can mean either no annotations or a handled library
            // error.
            UInt32 iObjCount = 0;
            try
            {
                // ページ内容ストリーム配列に格納されているオブジェクト情報配列のサイズを取得する
                iObjCount = m_dalviniaPage.GetNumAnnotations();
            }
            catch (CIwAPIException e)
            {
                // PDFライブラリAPIからの例外補足時の処理
                SupportCPDFLAPIException(e);
            }
            catch (Exception e)
            {
                // Non-library exceptions are logged and rethrown with a bare throw, which keeps
                // the original stack trace; the same shape repeats in the methods below.
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            return iObjCount;
        }

        /// <summary>
        /// PDFストリーム取得
        /// </summary>
        /// <param name="i_zoom">部品ズーム</param>
        /// <param name="i_isOutputAnnotation">[true]:部品全て/[false]部品を除く</param>
        /// <param name="i_isOwnerAuthority">CNPLIInfo.bIsOwnerAuthorityに設定ju</param>
        /// <param name="o_imageWarning">Warningを上げる場合に値設定</param>
        /// <returns>PDFストリーム</returns>
        public MemoryStream GetOriginalPDFData(Double i_zoom,
                                               Boolean i_isOutputAnnotation,
                                               Boolean i_isOwnerAuthority,
                                               ref DtPdfPageImageWarning o_imageWarning)
        {
            // ※内部で呼ばれるCNPLIPage::DrawToMemoryが、描画位置をそのまま(100%で表示した時と同じ大きさ)で返してくるので
            // とりあえず渡さないようにしておきます(実際の出力サイズと違うと表示に支障をきたす)。
            CIwDrawingInfo drawingInfo = this.makeGetImageParam(i_zoom, i_isOutputAnnotation, i_isOwnerAuthority);

            // Checked before rendering so that a request already cancelled never reaches
            // DrawToMemory; the dedicated exception type lets callers tell cancellation apart from
            // library failures.
            if (this.checkCancelEvent())
            {
                throw new CDtCancelDrawToMemoryException("Cancelation before DrawToMemory.");
            }

            MemoryStream ret = this.getOriginalPDFData(drawingInfo, ref o_imageWarning);

            // Checked again after drawing: if cancellation was signalled while DrawToMemory ran,
            // the finished image is dropped and the caller gets the cancel exception instead of
            // the stream.
            if (this.checkCancelEvent())
            {
                throw new CDtCancelDrawToMemoryException("Cancelation after DrawToMemory.");
            }

            return ret;
        }

        /// <summary>
        /// i_pageDrawingInfoで指定したパラメータで画像を取得する
        /// </summary>
        /// <param name="i_pageDrawingInfo">画像生成パラメータ</param>
        /// <param name="o_imageWarning">Warningを上げる場合に値設定</param>
        /// <returns>生成した画像のMemoryStream</returns>
        public MemoryStream GetOriginalPDFData(CIwDrawingInfo i_pageDrawingInfo,
                                               ref DtPdfPageImageWarning o_imageWarning)
        {
            // Unlike the zoom overload, this path has no cancellation checks, and the caller
            // supplies a fully built CIwDrawingInfo instead of a zoom and flags.
            return this.getOriginalPDFData(i_pageDrawingInfo, ref o_imageWarning);
        }

        /// <summary>
        /// PDFストリーム取得
        /// </summary>
        /// <param name="i_pageDrawingInfo">画像生成パラメータ</param>
        /// <param name="o_imageWarning">Warningを上げる場合に値設定</param>
        /// <returns>PDFストリーム</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:スコープを失う前にオブジェクトを破棄")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private MemoryStream getOriginalPDFData(CIwDrawingInfo i_pageDrawingInfo,
                                                ref DtPdfPageImageWarning o_imageWarning)
        {
            // Remains null when the library produced no bytes, or when a CIwAPIException is
            // handled by SupportCPDFLAPIException without rethrowing.
            MemoryStream imageData     = null;

            try
            {
                // 画像取得
                Byte[] imageStream = new Byte[0];

                // imageStream starts as an empty non-null array, so a length of 0 after a failure
                // reliably means the library produced nothing.
                try
                {
                    m_dalviniaPage.DrawToMemory(i_pageDrawingInfo,
                                            null,
                                            ref imageStream);
                }
                catch (Exception e)
                {
                    // A failure that still produced bytes is downgraded: the value returned by
                    // ThrowExceptionWithoutPageImageWarning is stored in o_imageWarning and the
                    // partial image is returned. With zero bytes there is nothing to show, so the
                    // original exception goes on to the outer handlers.
                    if (imageStream != null &&
                        imageStream.Length != 0)
                    {
                        o_imageWarning = CDtPDFError.ThrowExceptionWithoutPageImageWarning(e);
                    }
                    else
                    {
                        throw;
                    }
                }

                if (imageStream != null &&
                    imageStream.Length != 0)
                {
                    // Wraps the existing array without copying it; writable false makes the stream
                    // read-only, and publiclyVisible true lets callers reach the bytes through
                    // GetBuffer.
                    imageData = new MemoryStream(imageStream,
                                                 0,
                                                 imageStream.Length,
                                                 false,
                                                 true);
                }

            }
            catch (CIwAPIException e)
            {
                // PDFライブラリAPIからの例外補足時の処理
                SupportCPDFLAPIException(e);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            // A null result means no image at all; callers have to check for it in addition to
            // reading the warning.
            return imageData;
        }

        /// <summary>
        /// オーバーレイ用のCapture画像取得
        /// </summary>
        /// <param name="i_captureArea">取得範囲</param>
        /// <param name="i_ratio">ページ表示倍率</param>
        /// <param name="i_resolution">解像度</param>
        /// <param name="i_isOutputAnnotation">部品全て表示</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:スコープを失う前にオブジェクトを破棄")]
        internal MemoryStream GetImageCapture(Rect i_captureArea, Double i_ratio, Double i_resolution, Boolean i_isOutputAnnotation)
        {
            MemoryStream imageData = null;

            // 画像取得
            Byte[] imageStream = new Byte[0];

            try
            {
                // Owner authority is always passed as true here, whereas GetOriginalPDFData lets
                // the caller choose it.
                CIwDrawingInfo info = makeGetImageParam(i_ratio, i_isOutputAnnotation, true);
                // The capture area is converted against the current page size (an extra GetSize
                // call) into a library rectangle whose four edges replace the bounds set by
                // makeGetImageParam.
                CIwDALVINIAFixedRect dalviniaRect = CDtDALVINIAAccessCommon.ConvertToCPDFLCircumRect(i_captureArea, this.GetPageSize());
                info.Left = dalviniaRect.Left;
                info.Top = dalviniaRect.Top;
                info.Right = dalviniaRect.Right;
                info.Bottom = dalviniaRect.Bottom;
                // The same resolution is converted to the library's fixed-point type and applied
                // to both axes.
                info.ResolutionX = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_resolution);
                info.ResolutionY = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_resolution);

                try
                {
                    m_dalviniaPage.DrawToMemory(info,
                                            null,
                                            ref imageStream);
                }
                catch (Exception e)
                {
                    if (imageStream != null &&
                        imageStream.Length != 0)
                    {
                        // A partial image is still returned; this method has no warning parameter,
                        // and only a zero-length result rethrows.
                        CDtPDFError.ThrowExceptionWithoutPageImageWarning(e);
                    }
                    else
                    {
                        throw;
                    }
                }

                if (imageStream != null &&
                    imageStream.Length != 0)
                {
                    // The plain constructor gives a writable stream whose buffer is not exposed
                    // through GetBuffer, unlike the stream built in getOriginalPDFData.
                    imageData = new MemoryStream(imageStream);
                }
            }
            catch (CIwAPIException e)
            {
                // PDFライブラリAPIからの例外補足時の処理
                SupportCPDFLAPIException(e);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            return imageData;
        }

        /// <summary>
        /// ページ終端Pointを取得(99.7以上の精度を保ったまま値を返す)
        /// </summary>
        /// <returns>Point</returns>
        internal Size GetPageSize()
        {
            // A default Size of 0 by 0 is returned if a library error is handled without rethrow.
            Size pageSize = new Size();

            try
            {
                IW_DALVINIA_FIXED width = 0;
                IW_DALVINIA_FIXED height = 0;
                // Width and height come back in the library's fixed-point form; this method
                // converts them with PtToDevPixel, while GetPageSizePt converts the same values
                // with FixedToDouble.
                m_dalviniaPage.GetSize(ref width, ref height);
                pageSize.Width = CIwUnitConverter.PtToDevPixel((Int32)width);
                pageSize.Height = CIwUnitConverter.PtToDevPixel((Int32)height);
            }
            catch (CIwAPIException e)
            {
                // PDFライブラリAPIからの例外補足時の処理
                SupportCPDFLAPIException(e);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            return pageSize;
        }

        /// <summary>
        /// ページ終端Pointを取得(99.7以上の精度を保ったまま値を返す)
        /// </summary>
        /// <returns>Point</returns>
        internal Size GetPageSizePt()
        {
            Size pageSize = new Size();

            try
            {
                IW_DALVINIA_FIXED width = default(IW_DALVINIA_FIXED);
                IW_DALVINIA_FIXED height = default(IW_DALVINIA_FIXED);
                m_dalviniaPage.GetSize(ref width, ref height);
                // Same GetSize values as GetPageSize, but converted only from fixed point to
                // double, with no PtToDevPixel step.
                pageSize.Width = CIwTypeConverter.FixedToDouble((Int32)width);
                pageSize.Height = CIwTypeConverter.FixedToDouble((Int32)height);
            }
            catch (CIwAPIException e)
            {
                // PDFライブラリAPIからの例外補足時の処理
                SupportCPDFLAPIException(e);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            return pageSize;
        }

        /// <summary>
        /// ページの出力範囲Rectを取得
        /// </summary>
        /// <returns>Rect</returns>
        internal Rect GetMediaBoxArea()
        {
            // Rect.Empty (positive-infinity position, negative-infinity size in WPF) is what a
            // handled library error returns, so Width and Height must not be used without a check.
            Rect rect = Rect.Empty;
            try
            {
                //boxXMin        出力の左辺から左にある非表示領域の幅[pt]。(1/65536が最小単位)
                //boxYMin        出力の下辺から下にある非表示領域の幅[pt]。(1/65536が最小単位)
                //boxXMax        出力の左辺から右にある非表示領域の幅[pt]。(1/65536が最小単位)
                //boxYMax        出力の下辺から上にある非表示領域の幅[pt]。(1/65536が最小単位)
                IW_DALVINIA_FIXED boxXMin = 0;
                IW_DALVINIA_FIXED boxYMin = 0;
                IW_DALVINIA_FIXED boxXMax = 0;
                IW_DALVINIA_FIXED boxYMax = 0;
                // MediaBox in PDF user coordinates, where Y grows upward. The Rect is built from
                // two corner points, so it is normalized even if the values came back swapped;
                // corners (0,0) and (612,792) give X 0, Y 0, Width 612, Height 792.
                m_dalviniaPage.GetBoundaryBox(IwPdfBoxType.MediaBox, IwCoordinateType.PdfUserCoordinate, ref boxXMin, ref boxYMin, ref boxXMax, ref boxYMax);
                rect = new Rect(new Point(CIwTypeConverter.FixedToDouble((Int32)boxXMin), CIwTypeConverter.FixedToDouble((Int32)boxYMin))
                              , new Point(CIwTypeConverter.FixedToDouble((Int32)boxXMax), CIwTypeConverter.FixedToDouble((Int32)boxYMax)));
            }
            catch (CIwAPIException e)
            {
                // PDFライブラリAPIからの例外補足時の処理
                SupportCPDFLAPIException(e);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            return rect;
        }

        /// <summary>
        /// ページのMediaBox情報の底辺位置取得
        /// </summary>
        /// <returns>MediaBoxの底辺位置(Fixed型)</returns>
        internal IW_DALVINIA_FIXED GetMediaBoxBottomFixed()
        {
            IW_DALVINIA_FIXED mediaBoxBottomFix = 0;

            try
            {
                IW_DALVINIA_FIXED boxLeft = 0;
                IW_DALVINIA_FIXED boxTop = 0;
                IW_DALVINIA_FIXED boxRight = 0;

                // Returns whatever the library writes into the fourth out-argument, the same slot
                // GetMediaBoxArea reads as boxYMax; the first three values are discarded.
                m_dalviniaPage.GetBoundaryBox(IwPdfBoxType.MediaBox,
                                          IwCoordinateType.PdfUserCoordinate,
                                          ref boxLeft,
                                          ref boxTop,
                                          ref boxRight,
                                          ref mediaBoxBottomFix);
            }
            catch (CIwAPIException e)
            {
                // PDFライブラリAPIからの例外補足時の処理
                SupportCPDFLAPIException(e);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            return mediaBoxBottomFix;
        }

        /// <summary>
        /// ページのMediaBox情報の左位置取得
        /// </summary>
        /// <returns>MediaBoxの左位置(Fixed型)</returns>
        internal IW_DALVINIA_FIXED GetMediaBoxLeftFixed()
        {
            IW_DALVINIA_FIXED mediaBoxLeftFixed = 0;

            try
            {
                IW_DALVINIA_FIXED boxBottom = 0;
                IW_DALVINIA_FIXED boxTop = 0;
                IW_DALVINIA_FIXED boxRight = 0;

                // Returns the first out-argument, the slot GetMediaBoxArea reads as boxXMin; the
                // other three values are discarded.
                m_dalviniaPage.GetBoundaryBox(IwPdfBoxType.MediaBox,
                                          IwCoordinateType.PdfUserCoordinate,
                                          ref mediaBoxLeftFixed,
                                          ref boxBottom,
                                          ref boxRight,
                                          ref boxTop);
            }
            catch (CIwAPIException e)
            {
                // PDFライブラリAPIからの例外補足時の処理
                SupportCPDFLAPIException(e);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            return mediaBoxLeftFixed;
        }

        /// <summary>
        /// ページの描画開始位置Pointを取得
        /// </summary>
        /// <returns>Point</returns>
        internal Rect GetCropBoxArea()
        {
            Rect rect = Rect.Empty;
            try
            {
                //boxXMin        出力の左辺から左にある非表示領域の幅[pt]。(1/65536が最小単位)
                //boxYMin        出力の下辺から下にある非表示領域の幅[pt]。(1/65536が最小単位)
                //boxXMax        出力の左辺から右にある非表示領域の幅[pt]。(1/65536が最小単位)
                //boxYMax        出力の下辺から上にある非表示領域の幅[pt]。(1/65536が最小単位)
                IW_DALVINIA_FIXED boxXMin = 0;
                IW_DALVINIA_FIXED boxYMin = 0;
                IW_DALVINIA_FIXED boxXMax = 0;
                IW_DALVINIA_FIXED boxYMax = 0;
                // The crop box is first read in PDF user coordinates with Y growing upward, then
                // flipped further down.
                m_dalviniaPage.GetBoundaryBox(IwPdfBoxType.CropBox, IwCoordinateType.PdfUserCoordinate, ref boxXMin, ref boxYMin, ref boxXMax, ref boxYMax);
                rect = new Rect(new Point(CIwTypeConverter.FixedToDouble((Int32)boxXMin), CIwTypeConverter.FixedToDouble((Int32)boxYMin))
                              , new Point(CIwTypeConverter.FixedToDouble((Int32)boxXMax), CIwTypeConverter.FixedToDouble((Int32)boxYMax)));

                // A second library query through GetMediaBoxArea; only its Height serves as the
                // flip origin, not its Y position.
                Rect mediaBoxRect = this.GetMediaBoxArea();
                double top = mediaBoxRect.Height;

                // Flips Y so it is measured down from the top of a page of media-box height.
                // Example: media box 612 by 792, crop box from (10,20) to (600,780): Bottom 780
                // becomes Y 12 and Top 20 becomes 772, giving a Rect at (10,12) sized 590 by 760.
                rect = new Rect(
                    new Point(rect.Left, top - rect.Bottom),
                    new Point(rect.Right, top - rect.Top));
            }
            catch (CIwAPIException e)
            {
                // PDFライブラリAPIからの例外補足時の処理
                SupportCPDFLAPIException(e);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            return rect;
        }

        /// <summary>
        /// ページの描画開始位置取得(fixidによる座標)
        /// </summary>
        /// <returns>Point</returns>
        internal System.Drawing.Rectangle GetCropBoxFixed()
        {
            // Starts as System.Drawing.Rectangle.Empty, all zeros, which is also what a handled
            // library error returns.
            System.Drawing.Rectangle rect = System.Drawing.Rectangle.Empty;
            try
            {
                //boxXMin       出力の左辺から左にある非表示領域の幅[pt]。(1/65536が最小単位)
                //boxYMin       出力の下辺から下にある非表示領域の幅[pt]。(1/65536が最小単位)
                //boxXMax       出力の左辺から右にある非表示領域の幅[pt]。(1/65536が最小単位)
                //boxYMax       出力の下辺から上にある非表示領域の幅[pt]。(1/65536が最小単位)
                IW_DALVINIA_FIXED mediaBoxXMin;
                IW_DALVINIA_FIXED mediaBoxYMin = 0;
                IW_DALVINIA_FIXED mediaBoxXMax;
                IW_DALVINIA_FIXED mediaBoxYMax = 0;
                IW_DALVINIA_FIXED cropBoxXMin = 0;
                IW_DALVINIA_FIXED cropBoxYMin = 0;
                IW_DALVINIA_FIXED cropBoxXMax = 0;
                IW_DALVINIA_FIXED cropBoxYMax = 0;
                // The first call reads the MediaBox. Only mediaBoxYMax is used later, because its
                // X values land in the crop variables and are overwritten by the second call,
                // which reads the CropBox.
                m_dalviniaPage.GetBoundaryBox(IwPdfBoxType.MediaBox, IwCoordinateType.PdfUserCoordinate, ref cropBoxXMin, ref mediaBoxYMin, ref cropBoxXMax, ref mediaBoxYMax);
                m_dalviniaPage.GetBoundaryBox(IwPdfBoxType.CropBox, IwCoordinateType.PdfUserCoordinate, ref cropBoxXMin, ref cropBoxYMin, ref cropBoxXMax, ref cropBoxYMax);

                // Rectangle in raw fixed-point units with Y measured down from the media-box top.
                // Example: mediaBoxYMax 800, crop X 10 to 600 and crop Y 20 to 780 give X 10, Y
                // 20, Width 590, Height 760.
                rect = new System.Drawing.Rectangle((Int32)cropBoxXMin                // X
                                   , (Int32)mediaBoxYMax - (Int32)cropBoxYMax    // Y
                                   , (Int32)cropBoxXMax - (Int32)cropBoxXMin    // Width
                                   , (Int32)cropBoxYMax - (Int32)cropBoxYMin);    // Height
            }
            catch (CIwAPIException e)
            {
                // PDFライブラリAPIからの例外補足時の処理
                SupportCPDFLAPIException(e);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            return rect;
        }

        /// <summary>
        /// ページの回転角を取得する
        /// </summary>
        /// <returns>Integer型</returns>
        internal Int32 GetRotatePage()
        {
            Int32 iRotate = 0;
            try
            {
                // The library value is returned unchanged; no normalization into a 0 to 359 range
                // happens here.
                iRotate = m_dalviniaPage.GetRotate();
            }
            catch (CIwAPIException e)
            {
                // PDFライブラリAPIからの例外補足時の処理
                SupportCPDFLAPIException(e);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            return iRotate;
        }

        /// <summary>
        /// ページのPieceInfoに格納されている互換バージョンを取得する
        /// </summary>
        /// <returns>互換バージョン文字列</returns>
        internal String GetCompatibleVersion()
        {
            String retVersion = String.Empty;
            try
            {
                CIwDALVINIAPieceInfo dalviniaPageInfo = m_dalviniaPage.GetPieceInfo();
                CDtDALVINIAPieceInfoAccess dtPagePieceInfo = new CDtDALVINIAPieceInfoAccess(dalviniaPageInfo, this);
                // With no PieceInfo on the page, the result stays String.Empty.
                if (dalviniaPageInfo != null)
                {
                    bool useVersion100 = true;
                    // If the version key holds exactly CurrentCompatibleVersion, that string is
                    // returned. If the key is absent or holds another value, that value (or empty)
                    // is returned, unless the rendering-data key also exists, in which case
                    // CompatibileMinVersion replaces it.
                    if (dtPagePieceInfo.IsKeyExists(COMPATIBLE_VERSION_KEY))
                    {
                        // バージョンの文字列を取得する
                        retVersion = dtPagePieceInfo.GetPieceInfoData(COMPATIBLE_VERSION_KEY);
                        // i_version型に変換する
                        if (String.CompareOrdinal(CDtVersionDef.CurrentCompatibleVersion, retVersion) == 0)
                        {
                            useVersion100 = false;
                        }
                    }
                    
                    // Ver 1.01以降かつ描画データ付き注釈がPieceInfoに残ってる場合はVer 1.0のPDFを返すようにする。
                    if (useVersion100 && dtPagePieceInfo.IsKeyExists(PIECEINFO_KEY))
                    {
                        retVersion = CDtVersionDef.CompatibileMinVersion;
                    }
                }
            }
            catch (CIwAPIException e)
            {
                // On a library error, the exception and a list of library error codes go to
                // ThrowExceptionSpecificCPDFLError with DtThrowErrorType.Except; if that call
                // returns, whatever retVersion holds at that point is returned.
                List<IwErrorCode> specificErrorCodeList = new List<IwErrorCode>();
                specificErrorCodeList.Add(IwErrorCode.DalviniaErrorNoValue);
                specificErrorCodeList.Add(IwErrorCode.DalviniaErrorNoValue);

                CDtPDFError.ThrowExceptionSpecificCPDFLError(e, specificErrorCodeList.ToArray(), DtThrowErrorType.Except);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            return retVersion;
        }

        /// <summary>
        /// PieceInfoに格納されている、相違点注釈の本体を取得する
        /// </summary>
        /// <returns>byte配列のaddRenderingData</returns>
        internal Byte[] GetAddRenderingDataFromPieceInfo()
        {
            Byte[] ret = null;
            try
            {
                CIwDALVINIAPieceInfo dalviniaPageInfo = m_dalviniaPage.GetPieceInfo();
                // No PieceInfo and no rendering-data key both yield null, so the result alone does
                // not tell the two cases apart.
                if (dalviniaPageInfo != null)
                {
                    CDtDALVINIAPieceInfoAccess dtPagePieceInfo = new CDtDALVINIAPieceInfoAccess(dalviniaPageInfo, this);
                    if (dtPagePieceInfo.IsKeyExists(PIECEINFO_KEY))
                    {
                        // 文字列を取得する
                        ret = dtPagePieceInfo.GetPieceInfoDataByte(PIECEINFO_KEY);
                    }
                    else
                    {
                        // 未使用状態
                        ret = null;
                    }
                }
            }
            catch (CIwAPIException e)
            {
                List<IwErrorCode> specificErrorCodeList = new List<IwErrorCode>();
                specificErrorCodeList.Add(IwErrorCode.DalviniaErrorNoValue);
                specificErrorCodeList.Add(IwErrorCode.DalviniaErrorNoValue);

                CDtPDFError.ThrowExceptionSpecificCPDFLError(e, specificErrorCodeList.ToArray(), DtThrowErrorType.Except);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            return ret;
        }

        /// <summary>
        /// PieceInfoが相違点注釈情報であるか調査
        /// </summary>
        /// <returns>相違点注釈情報か否か</returns>
        internal Boolean IsPieceInfoAnnotationExists()
        {
            Boolean isExists = false;
            try
            {
                CIwDALVINIAPieceInfo dalviniaPageInfo = m_dalviniaPage.GetPieceInfo();

                if (dalviniaPageInfo != null)
                {
                    // Only the presence of the rendering-data key is checked; the blob is neither
                    // read nor validated.
                    CDtDALVINIAPieceInfoAccess dtPieceInfo = new CDtDALVINIAPieceInfoAccess(dalviniaPageInfo, this);
                    // 相違点注釈の本体が書かれているかを調べる
                    isExists = dtPieceInfo.IsKeyExists(PIECEINFO_KEY);
                }
            }
            catch (CIwAPIException e)
            {
                // PDFライブラリAPIからの例外補足時の処理
                SupportCPDFLAPIException(e);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            return isExists;
        }
        
        /// <summary>
        /// 相違点注釈本体をPieceInfoに追加する
        /// </summary>
        /// <param name="setdata">PieceInfoに書き込むデータ</param>
        internal void SetAddRenderingDataToPieceInfo(Byte[] setdata)
        {
            try
            {
                // Null and empty arrays both take the delete branch, so passing an empty blob
                // removes the stored one instead of storing zero bytes.
                if (setdata != null && 0 < setdata.Length)
                {
                    // The data is written first, then the version. In both branches the version
                    // key ends up holding CurrentCompatibleVersion, which keeps
                    // GetCompatibleVersion from reporting the minimum version for this page.
                    m_dalviniaPage.CreatePieceInfo(PIECEINFO_KEY, setdata);
                    // 描画データ付き注釈がPieceInfoにある場合は念のため、PieceInfoのバージョンを書き込んでおく。
                    Byte[] version = System.Text.Encoding.Unicode.GetBytes(CDtVersionDef.CurrentCompatibleVersion);
                    m_dalviniaPage.CreatePieceInfo(COMPATIBLE_VERSION_KEY, version);
                }
                else
                {
                    // 削除
                    DeletePagePieceInfo(null);

                    // 描画データ付き注釈がPieceInfoにない場合はPieceInfoのバージョンを書き込んでおく。
                    Byte[] version = System.Text.Encoding.Unicode.GetBytes(CDtVersionDef.CurrentCompatibleVersion);
                    // The version is written even after deletion, so a page that once held the
                    // blob carries the current version afterwards.
                    m_dalviniaPage.CreatePieceInfo(COMPATIBLE_VERSION_KEY, version);
                }
            }
            catch (CIwAPIException e)
            {
                // PDFライブラリAPIからの例外補足時の処理
                SupportCPDFLAPIException(e);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// 相違点注釈本体をPieceInfoに追加する
        /// </summary>
        /// <param name="i_compatibleVersion">PieceInfoに書き込むデータ</param>
        internal void SetPageCompatibleVersion(String i_compatibleVersion)
        {
            try
            {
                bool isWriteVersion  = false;

                // GetCompatibleVersion may report CompatibileMinVersion instead of the stored
                // value when the rendering-data key exists, so the comparison is made against that
                // reported value.
                String compatibleVersion = GetCompatibleVersion();
                // isWriteVersion becomes true only when the reported version is non-empty and
                // equals the requested one, and in that case nothing is written. An empty or
                // different reported version leads to CreatePieceInfo with the requested string.
                if (!string.IsNullOrEmpty(compatibleVersion) && compatibleVersion.Equals(i_compatibleVersion))
                {
                    isWriteVersion = true;
                }

                if (!isWriteVersion)
                {
                    // 描画データ付き注釈がPieceInfoにない場合はPieceInfoのバージョンを書き込んでおく。
                    this.CreatePieceInfo(COMPATIBLE_VERSION_KEY, i_compatibleVersion);
                }
            }
            catch (Exception e)
            {
                // Every exception type, library errors included, is logged and rethrown here; no
                // library-specific handler is used.
                CDtDefines.LOGGER.LogErrorException(e);

                throw;
            }
        }

        /// <summary>
        /// 指定されたページのPieceInfoを削除する
        /// </summary>
        /// <param name="i_keyName">削除するキーの名称。NULLの場合は描画データ付き相違点注釈のPieceInfoを削除する。</param>
        internal void DeletePagePieceInfo(String i_keyName)
        {
            try
            {
                CIwDALVINIAPieceInfo dalviniaPageInfo = m_dalviniaPage.GetPieceInfo();
                if (dalviniaPageInfo != null)
                {
                    CDtDALVINIAPieceInfoAccess dtPagePieceInfo = new CDtDALVINIAPieceInfoAccess(dalviniaPageInfo, this);

                    // A null or empty key name stands for the rendering-data key, which is removed
                    // only if present, so repeated calls do nothing after the first. Named keys
                    // are checked on the library PieceInfo object itself before removal, and an
                    // absent key is skipped.
                    if (String.IsNullOrEmpty(i_keyName))
                    {
                        if (dtPagePieceInfo.IsKeyExists(PIECEINFO_KEY))
                        {
                            // 指定されたkeyを削除する
                            dtPagePieceInfo.RemovePieceInfoData(PIECEINFO_KEY);
                        }
                    }
                    else
                    {
                        // Dictionaryに設定されているキーを全て削除したいため、該当キー名のデータの有無に関わらず削除を行う
                        if (dalviniaPageInfo.IsKeyExist(i_keyName))
                        {
                            // PieceInfoを削除する
                            dtPagePieceInfo.RemovePieceInfoData(i_keyName);
                        }
                    }

                }
            }
            catch (CIwAPIException e)
            {
                List<IwErrorCode> specificErrorCodeList = new List<IwErrorCode>();
                specificErrorCodeList.Add(IwErrorCode.DalviniaErrorNoValue);
                specificErrorCodeList.Add(IwErrorCode.DalviniaErrorNoValue);

                CDtPDFError.ThrowExceptionSpecificCPDFLError(e, specificErrorCodeList.ToArray(), DtThrowErrorType.Except);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// ページの回転角を設定する
        /// </summary>
        /// <param name="iRotate">0,90,180,270,360(上下左右いずれかを指定)</param>
        internal void SetRotatePage(Int32 iRotate)
        {
            // SetRotate is called only when the requested angle differs from the current one. The
            // value is passed through unchecked, so 360 and a current 0 count as different and
            // trigger a write.
            try
            {
                // PDFファイルの表示状態(回転角)を取得し、i_pRotateに設定された値と比較する
                if (m_dalviniaPage.GetRotate() != iRotate)
                {
                    // PDFライブラリの仕様では、描画の回転角は、変更したページのみが保持対象となる。
                    // i_rotateFlg = trueとすれば、親のページから値を引き継ぐ。
                    // 可能性の話だが、変更しようというページの回転角を一旦元に戻す必要が無いのであれば、単に角度を設定しなおせば良い。
                    // このようなページがもし無いなら、StdLib側が一旦描画角回転を元に戻してから実行する制御は废止できる。
                    m_dalviniaPage.SetRotate(iRotate, true);
                }
            }
            catch (CIwAPIException e)
            {
                // PDFライブラリAPIからの例外補足時の処理
                SupportCPDFLAPIException(e);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// アノテーション情報ハンドル取得
        /// </summary>
        /// <param name="i_annotationIndex">アノテーションインデックス</param>
        /// <returns>CDtDALVINIAAnnotationAccess</returns>
        internal CDtDALVINIAAnnotationAccess LoadAnnotationIndex(UInt32 i_annotationIndex)
        {
            // Stays null if the library error is handled without rethrow, so callers must check
            // the returned accessor.
            CDtDALVINIAAnnotationAccess annotationAccess = null;
            try
            {
                // Looks the annotation up by position. Each call runs GetPageSize again, and the
                // new accessor receives that Size as a value along with this object as its parent.
                annotationAccess = new CDtDALVINIAAnnotationAccess(m_dalviniaPage.GetAnnotation(i_annotationIndex),
                                                                this.PageID,
                                                                this.GetPageSize(),
                                                                this);
            }
            catch (CIwAPIException e)
            {
                // PDFライブラリAPIからの例外補足時の処理
                SupportCPDFLAPIException(e);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            return annotationAccess;
        }

        /// <summary>
        /// アノテーション情報ハンドル取得
        /// </summary>
        /// <param name="i_annotationID">アノテーションID</param>
        /// <returns>CDtDALVINIAAnnotationAccess</returns>
        internal CDtDALVINIAAnnotationAccess LoadAnnotation(UInt32 i_annotationID)
        {
            CDtDALVINIAAnnotationAccess annotationAccess = null;
            try
            {
                // Same as LoadAnnotationIndex, but the library resolves the annotation by its ID
                // instead of its position.
                annotationAccess = new CDtDALVINIAAnnotationAccess(m_dalviniaPage.GetAnnotationByID(i_annotationID),
                                                                this.PageID,
                                                                this.GetPageSize(),
                                                                this);
            }
            catch (CIwAPIException e)
            {
                // PDFライブラリAPIからの例外補足時の処理
                SupportCPDFLAPIException(e);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            return annotationAccess;
        }
       #endregion
        /// <summary>
        /// The wrapped page is returned typed as object, so callers have to cast it back to
        /// CIwDALVINIAPage.
        /// </summary>
        internal object GetDALVINIAPageInstance()
        {
            return this.m_dalviniaPage;
        }

        /// <summary>
        /// デジタル署名の描画データを持っているか
        /// </summary>
        /// <returns>結果</returns>
        internal bool HasSignatureData()
        {
            bool ret = false;

            // Walks every signature-type AcroField ID of the page and stops at the first whose
            // state is anything other than Valid_NOSIGNATURE. A page without signature fields
            // returns false, and because there is no try/catch, library errors reach the caller
            // unchanged.
            foreach (int id in this.getAcroFieldObjectIDTable(IwAcroFieldType.AcroFieldSignature))
            {
                if (this.GetAcroFieldAcccess(id).GetSignatureFieldAccess().GetSignatureValidState() != SignatureValidState.Valid_NOSIGNATURE)
                {
                    ret = true;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// 指定されたデジタル署名情報リストから署名の描画があるかを取得する
        /// </summary>
        /// <param name="i_signatureIDList">デジタル署名情報リスト</param>
        /// <returns>大元のCPDFLee例外(IW_API_EXCEPTION_INVALID_OBJECT)を持たない例外が発生時falseを返す</returns>
        internal bool IsValidSignatureList(IList<int> i_signatureIDList)
        {
            // An empty list passes as true; the first ID that fails either check sets false and
            // stops the loop.
            bool ret = true;

            try
            {
                // The null check sits inside the try, but only CIwAPIException is caught, so the
                // ArgumentNullException still reaches the caller.
                if (i_signatureIDList == null)
                {
                    throw new ArgumentNullException("i_signatureIDList");
                }

                // デジタル署名情報リストのIDを元に、描画があるかをチェックする
                foreach (int signatureID in i_signatureIDList)
                {
                    //IDから、DALVINIAAcroFieldインスタンスを取得している際にエラーが発生したら描画なしということにする
                    CIwDALVINIAAcroField acroField = m_dalviniaPage.GetAcroField(signatureID);
                    
                    // A null field, or a field with no signature part, ends the check with false.
                    if (acroField == null) {
                        ret = false;
                        break;
                    }

                    //IDが取得できても、実際にデジタル署名のフィールドでなければ描画はないと言うことにする
                    if (acroField.GetSignatureField() == null)
                    {
                        ret = false;
                        break;
                    }
                }
            }
            catch (CIwAPIException ex)
            {
                // PDFライブラリAPIからの例外補足時の処理
                if (ex.InnerException != null)
                {
                    // インナー例外がCIwAPIExceptionのみで、処理する。インナー例外がそれ以外の場合は、やりようがない。情報足りないので
                    Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException innerException = ex.InnerException as Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException;
                    // Two exception types share one name here: the caught one is the ThreadManaged
                    // CIwAPIException from the alias at the top, while the inner one is tested as
                    // the Common type. Only an inner DalviniaErrorEditObjectInvalidType maps to
                    // false; any other code, inner type or missing inner exception is rethrown.
                    if (innerException != null)
                    {
                        if (innerException.ErrorCode == IwErrorCode.DalviniaErrorEditObjectInvalidType)
                        {
                            ret = false;
                        }
                        else
                        {
                            throw;
                        }
                    }
                    else
                    {
                        throw;
                    }
                }
                else
                {
                    // インナー例外を持ってない以上、判別しようがない
                    throw;
                }
            }

            // Still true here only when every listed ID resolved to a field with a signature part,
            // or when the list was empty.
            return ret;
        }
        #endregion
    }
}
