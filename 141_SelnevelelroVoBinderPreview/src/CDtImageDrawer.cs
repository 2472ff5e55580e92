/*
 * Builds WPF preview images of a binder document's sheet, made of rendered PDF pages,
 * variable-field frames, adorners, a frame, finishing marks and fold marks. Draw checks its state
 * and calls createImage, which walks each layout through createLayoutImage. That method walks each
 * page through createPageImage and getPageImage, which render a raster through the document, and
 * then adds adorners from GetAdornerDrawing. Draw then clips the composite to the frame geometry
 * and paints frame lines, punch, staple and saddle-stitch marks, and fold marks over it, returning
 * a frozen DrawingImage. The constructor starts a background STA thread with its own Dispatcher,
 * on which variable-field frame images are built, and Dispose shuts that dispatcher down. A named
 * event opened through ImageCreateCancelEventName is polled between steps and raises
 * CDtCancelCreateImageException, while page warnings are ORed upward through ref parameters.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security;
using System.Security.AccessControl;
using System.Security.Permissions;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Preview.DrawFrame;
using Selnevel.elroVo.Common.FontManager;
using Selnevel.elroVo.Common.ImageLib;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.Editor.Variable;

namespace Selnevel.elroVo.Binder.Preview
{
    /// <summary>
    /// イメージ作成処理を実行
    /// </summary>
    public class CDtImageDrawer : IDisposable
    {
        #region アクセッサ
        /// <summary>
        /// PDF-Binderファイルを取得/設定
        /// </summary>
        public CDtBinderFile BinderFile
        {
            get
            {
                return _binderFile;
            } 

            set
            {
                // Replaces the binder file used by later Draw calls; unlike the checking
                // constructor, this setter does not test the value or its Document, so Draw's own
                // Document test is the only check on this path.
                _binderFile = value;
            } 
        }

        /// <summary>
        /// 画像スムージング設定値。デフォルト値はDtImageSmoothing.None
        /// </summary>
        public DtImageSmoothing Smooth
        {
            get
            {
                return m_smooth;
            }

            set
            {
                // Skips the assignment when the value is unchanged; either way m_smooth ends up
                // equal to value, and it is read as a bit set by createDrawingInfo on the next
                // page render.
                if (m_smooth.Equals(value) == false)
                {
                    m_smooth = value;
                }
            }
        }

        /// <summary>
        /// カラーモードでのプレビューか否かを取得/設定
        /// </summary>
        public Boolean PreviewWithColorMode { get; set; }

        /// <summary>
        /// ページ描画の解像度。デフォルトは96
        /// </summary>
        public int PageDrawingResolution { get; set;  }

        /// <summary>
        /// 画像作成を中断する際にシグナル状態となるイベント名。
        /// </summary>
        public String ImageCreateCancelEventName
        {
            get
            {
                return m_imageCreateCancelEventName;
            }

            [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
            set
            {
                m_imageCreateCancelEventName = value;
                // Opens an event that must already exist under this name, because OpenExisting
                // does not create one. Synchronize rights are enough for the non-blocking WaitOne
                // poll in throwExceptionIfCancelEventOn. The same name is also handed to the
                // renderer through createDrawingInfo.
                m_cancelEvent = EventWaitHandle.OpenExisting(value, EventWaitHandleRights.Synchronize);
            }
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// デフォルトコンストラクタです
        /// </summary>
        public CDtImageDrawer()
            : base()
        {

            try
            {
                // This constructor leaves _binderFile null, so BinderFile must be assigned before
                // Draw is called.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtImageDrawer");

                m_disposed = false;

                m_smooth = DtImageSmoothing.None;
                PreviewWithColorMode = false;
                // 96 is the WPF device-independent dots per inch; createDrawingInfo passes this
                // value to the renderer as both horizontal and vertical resolution.
                PageDrawingResolution = 96;

                // Handshake with threadStartingPoint: the event starts unsignalled and the new
                // thread sets it only after it has captured its Dispatcher, so the WaitOne below
                // guarantees m_subThreadDispatcher is non-null when the constructor returns.
                m_subThreadDispatcherSignal = new ManualResetEvent(false);
                var threadStartParameter = new ThreadStart(threadStartingPoint);
                var subThread = new Thread(threadStartParameter);
                // WPF drawing objects such as the DrawingVisual built for variable-field frames
                // require an STA thread. IsBackground keeps this pumping thread from holding the
                // process open if Dispose is never called.
                subThread.SetApartmentState(ApartmentState.STA);
                subThread.IsBackground = true;
                subThread.Start();
                m_subThreadDispatcherSignal.WaitOne();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // Logs the failure and rethrows the original exception unchanged to the caller.
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtImageDrawer");
            }

        }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="i_binderFile">CDtBinderFileクラスのインスタンス</param>
        /// <exception cref="System.ArgumentNullException">null指定はエラー</exception>
        /// <exception cref="System.InvalidOperationException">CIwDocumentを取得できない場合</exception>
        public CDtImageDrawer(CDtBinderFile i_binderFile)
        {
            try
            {
                // Logs null in place of the argument value.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtImageDrawer", "Argument1 = {0}", null);
                // A null file or a file without a Document is rejected here, before any thread is
                // started, so a failed construction leaves no dispatcher thread running.
                if (i_binderFile == null)
                {
                    ArgumentNullException argnullException = new ArgumentNullException("i_binderFile");
                    CDtDefines.LOGGER.LogError("{0}", argnullException.Message);
                    throw argnullException;
                }

                if (i_binderFile.Document == null)
                {
                    InvalidOperationException invalidOperationException = new InvalidOperationException("PDFドキュメントを設定して下さい");
                    CDtDefines.LOGGER.LogError("{0}", invalidOperationException.Message);
                    throw invalidOperationException;
                }

                m_disposed = false;

                m_smooth = DtImageSmoothing.None;
                PreviewWithColorMode = false;
                _binderFile = i_binderFile;
                PageDrawingResolution = 96;

                // Same thread handshake as the default constructor: construction blocks until the
                // STA dispatcher thread is ready to accept Invoke calls from createPageImage.
                m_subThreadDispatcherSignal = new ManualResetEvent(false);
                var threadStartParameter = new ThreadStart(threadStartingPoint);
                var subThread = new Thread(threadStartParameter);
                subThread.SetApartmentState(ApartmentState.STA);
                subThread.IsBackground = true;
                subThread.Start();
                m_subThreadDispatcherSignal.WaitOne();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtImageDrawer");
            }
        }
        #endregion

        #region メソッド
        #region 公開メソッド
        /// <summary>
        /// インスタンスが使用しているリソースを解放します。
        /// </summary>
        public void Dispose()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Dispose");
                // Runs the full managed cleanup, then stops any finalizer call, following the
                // standard dispose pattern.
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Dispose");
            }
        }

        /// <summary>
        /// インスタンスが使用しているマネージ、アンマネージ リソースを解放します。
        /// </summary>
        /// <param name="i_disposing">
        /// trueの場合、メソッドはマネージリソースとアンマネージリソースの双方を
        /// 解放するために呼び出されます。<br />
        /// falseの場合、メソッドはアンマネージリソースのみを
        /// 解放するために呼び出されます。
        /// </param>
        protected virtual void Dispose(Boolean i_disposing)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".Dispose", "Argument1 = {0}", i_disposing);
                // Only the disposing path releases anything and sets m_disposed, so a repeated
                // Dispose() call after the first does nothing.
                if (m_disposed == false)
                {
                    if (i_disposing == true)
                    {
                        if(m_subThreadDispatcher != null)
                        {
                            // BeginInvokeShutdown queues the shutdown and returns without waiting;
                            // once it runs, Dispatcher.Run in threadStartingPoint returns and the
                            // background thread ends.
                            m_subThreadDispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
                            m_subThreadDispatcher = null;
                        }
                        // Once the signal is disposed and m_disposed is true, Draw throws
                        // ObjectDisposedException before it could reach the cleared dispatcher.
                        m_subThreadDispatcherSignal.Dispose();
                        m_subThreadDispatcherSignal = null;
                        m_disposed = true;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".Dispose");
            }
        }

        /// <summary>
        /// 現在のインスタンスを表す文字列を返します。
        /// </summary>
        /// <returns>現在のインスタンスを表す文字列</returns>
        public override String ToString()
        {
            // Formats through the public properties, so the binder file and event name appear as
            // their own string forms, empty for null.
            return String.Format(CultureInfo.CurrentCulture, "Base: {0} BinderFile: {1} ImageCreateCancelEventName: {2} Smooth: {3} PreviewWithColorMode: {4} PageDrawingResolution: {5}", base.ToString(), BinderFile, ImageCreateCancelEventName, Smooth, PreviewWithColorMode, PageDrawingResolution);
        }



        /// <summary>
        /// イメージ作成を行います。
        /// </summary>
        /// <param name="i_infomation">描画情報が格納されたクラス</param>
        /// <param name="o_imageWarning">イメージ作成結果時の警告情報</param>
        /// <returns>描画情報に従ったイメージについての情報</returns>
        /// <exception cref="System.ArgumentNullException">null指定はエラー</exception>
        /// <exception cref="CDtPreviewCreationException">CIwDocumentを取得できない場合</exception>
        /// <exception cref="System.ObjectDisposedException">
        /// インスタンスが破棄された状態で呼び出された時にスローされます
        /// </exception>
        public ImageSource Draw(CDtImageInformation i_infomation, ref DtPageImageWarning o_imageWarning)
        {
            // Stays null until the very end, so the finally log reports null whenever any step
            // throws or is cancelled.
            ImageSource retImage = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + LOG_CLASS_NAME + ".Draw", "Argument1 = {0} : Argument2 = {1}", i_infomation, "o_imageWarning");
                // Checks run in order: disposed state, then the argument, then the Document. The
                // InvalidOperationException raised for a missing Document is caught below and
                // reaches the caller wrapped in CDtPreviewCreationException.
                if (m_disposed == true)
                {
                    ObjectDisposedException objException = new ObjectDisposedException(this.GetType().FullName);
                    CDtDefines.LOGGER.LogError("{0}", objException.Message);
                    throw objException;
                }

                if (i_infomation == null)
                {
                    ArgumentNullException argnullException = new ArgumentNullException("i_infomation");
                    CDtDefines.LOGGER.LogError("{0}", argnullException.Message);
                    throw argnullException;
                }

                if (_binderFile.Document == null)
                {
                    InvalidOperationException invalidOperationException = new InvalidOperationException("PDFドキュメントを設定して下さい");
                    CDtDefines.LOGGER.LogError("{0}", invalidOperationException.Message);
                    throw invalidOperationException;
                }

                ImageSource imageCreate = null;
                DtPageImageWarning imageWarning = 0;
                // Reset so that only warnings raised during this call reach the caller, whatever
                // value was passed in.
                o_imageWarning = 0;

                // Cancellation is polled between each costly stage, so a cancel set mid-way stops
                // the work at the next checkpoint with CDtCancelCreateImageException.
                throwExceptionIfCancelEventOn();

                imageCreate = createImage(i_infomation, ref imageWarning);
                // Collects the union of every page warning found while building all layouts.
                o_imageWarning |= imageWarning;

                throwExceptionIfCancelEventOn();

                // The factory picks a frame drawer for this information and scale. Its geometry
                // clips the paper and page image, and its elements are drawn as outlines
                // afterwards.
                IDtFrameDrawer frameDrawer = CDtFrameDrawerInstanceFactory.Create(i_infomation, i_infomation.Scale);
                var drawFrameElements = frameDrawer.GetDrawElement();
                var frameGeometry = frameDrawer.GetFrameGeometry();
                throwExceptionIfCancelEventOn();

                // Returns an empty list when no finishing mark applies, so the decoration loop
                // below simply draws nothing.
                var decorationDrawElement = getDrawDecorationElement(i_infomation);

                // May return null, which the fold-drawing block checks before iterating.
                var foldDrawingInformation = CDtFoldDrawer.GetFoldDrawingInformation(i_infomation);

                throwExceptionIfCancelEventOn();

                //　ページイメージ、フレームを組み合わせた一つの画像を作成
                var workingDrawingGroup = new DrawingGroup();
                DrawingContext dc = workingDrawingGroup.Open();
                // The transparent full-size rectangle fixes the drawing's bounds to start at (0,0)
                // and cover ImageSize. For an ImageSize of 800x600, the resulting DrawingImage is
                // at least 800x600 even when the page content is smaller.
                dc.DrawRectangle(Brushes.Transparent, null, new Rect(0, 0, i_infomation.ImageSize.Width, i_infomation.ImageSize.Height));
                // Everything until the Pop, namely the paper color and the page composite, is
                // confined to the frame's shape.
                dc.PushClip(frameGeometry);
                // Paper color goes under the page image, so transparent parts of the composite
                // show the paper.
                dc.DrawRectangle(new SolidColorBrush(i_infomation.PaperColor), null, new Rect(new Point(0, 0), new Size(i_infomation.ImageSize.Width, i_infomation.ImageSize.Height)));
                // The composite is placed at the origin at its own size, not stretched to
                // ImageSize.
                dc.DrawImage(imageCreate, new Rect(new Point(0, 0), new Size(imageCreate.Width, imageCreate.Height)));

                //フレーム用のレイヤに移動
                dc.Pop();
                throwExceptionIfCancelEventOn();

                //ここで、枠線描画
                foreach (DT_FRAME_DRAW_ELEMENT info in drawFrameElements)
                {
                    // Frame outlines are painted over the page content and under the finishing
                    // marks.
                    dc.DrawGeometry(info.Brush, info.Pen, info.Geometry);
                }
                throwExceptionIfCancelEventOn();

                //ここで、加工の表現を描画
                foreach (DT_FRAME_DRAW_ELEMENT info in decorationDrawElement)
                {
                    // Marks are painted in the list's order of punch, staple, then saddle stitch,
                    // so later marks cover earlier ones.
                    dc.DrawGeometry(info.Brush, info.Pen, info.Geometry);
                }

                //製本折り位置の描画
                //折り位置には線の太さを考慮したpaddingが入っているので、フレーム処理後に描画する。
                if (foldDrawingInformation != null)
                {
                    // Each fold entry may carry a frame element, an image element, both, or
                    // neither; the nullable values are tested separately and drawn frame first.
                    foreach (DT_FOLD_DRAW_ELEMENT fold in foldDrawingInformation)
                    {
                        DT_FRAME_DRAW_ELEMENT? frame = fold.FrameDrawElement;
                        if (frame != null)
                        {
                            dc.DrawGeometry(fold.FrameDrawElement.Value.Brush, fold.FrameDrawElement.Value.Pen, fold.FrameDrawElement.Value.Geometry);
                        }

                        DT_IMAGE_DRAW_ELEMENT? image = fold.ImageDrawElement;
                        if (image != null)
                        {
                            dc.DrawImage(fold.ImageDrawElement.Value.DrawImage, fold.ImageDrawElement.Value.DrawingArea);
                        }
                    }
                }

                // Close commits the recorded drawing into the group, which must happen before the
                // DrawingImage is built from it.
                dc.Close();
                throwExceptionIfCancelEventOn();

                var DrawingImage = new DrawingImage(workingDrawingGroup);
                retImage = DrawingImage;
                throwExceptionIfCancelEventOn();

                //画像をメンバに持たなくなったので、凍結しても大丈夫かと。
                retImage.Freeze();

                // Every cancellation checkpoint has passed by this point, so the caller receives a
                // complete image.
                return retImage;
            }
            catch (ObjectDisposedException objEx)
            {
                CDtDefines.LOGGER.LogErrorException(objEx);
                throw;
            }
            catch (CDtCancelCreateImageException)
            {
                // Cancellation passes through unlogged and unwrapped, so callers can tell a cancel
                // apart from a failure.
                throw;
            }
            catch (CIwException iwException)
            {
                CDtDefines.LOGGER.LogErrorException(iwException);
                // Errors from the wrapper library are logged and rethrown as
                // CDtPreviewCreationException with the original as the inner exception.
                throw new CDtPreviewCreationException("プレビューイメージの作成に失敗しました", iwException);
            }
            catch (InvalidOperationException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // Includes the missing-Document case raised above, which the caller therefore sees
                // as CDtPreviewCreationException.
                throw new CDtPreviewCreationException("プレビューイメージの作成に失敗しました", ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // Every other exception, such as the OutOfMemoryException produced in
                // getPageImage, is logged and rethrown unchanged.
                throw;
            }
            finally
            {
                // Logs the return value and the final warning flags whether the method succeeded
                // or threw.
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + LOG_CLASS_NAME + ".Draw", "Return = {0} : Result1 = {1}", retImage, o_imageWarning);
            }
        }

        /// <summary>
        /// 可変枠矩形のイメージを作成
        ///
        /// 指定したページに配置されている可変項目の一覧から、指定した可変項目IDに該当する
        /// 可変枠のをイメージを作成する。<br/>
        /// 該当する可変枠のイメージが存在しない場合は、nullを返す。
        /// </summary>
        /// <param name="i_variableManager">可変VDPのインスタンス</param>
        /// <param name="i_pageIndex">作成対象のページIndex</param>
        /// <param name="i_zoom">プレビュー倍率</param>
        /// <param name="i_width">矩形のサイズ(幅)※ピクセル単位で指定</param>
        /// <param name="i_height">矩形のサイズ(高さ)※ピクセル単位で指定</param>
        /// <param name="i_variableFeildIDList">可変VDP項目IDの一覧</param>
        /// <returns>指定したページ上にあり、指定した可変項目IDのうち、先に見つかったものの枠の画像</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">不正値が指定された場合</exception>
        public static ImageSource CreateVariableRectangleImage(CDtVDPManager i_variableManager, int i_pageIndex, double i_zoom, double i_width, double i_height, Collection<string> i_variableFeildIDList)
        {
            ImageSource imageSource = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CreateVariableRectangleImage",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}",
                    i_variableManager, i_pageIndex, i_zoom, i_width, i_height, i_variableFeildIDList);

                // Negative values are rejected while zero is accepted. A zero width or height
                // yields an empty clip, so nothing from the frames is visible in the result.
                if (i_pageIndex < 0)
                {
                    throw new ArgumentOutOfRangeException("i_pageIndex");
                }

                if (i_zoom < 0)
                {
                    throw new ArgumentOutOfRangeException("i_zoom");
                }

                if (i_width < 0)
                {
                    throw new ArgumentOutOfRangeException("i_width");
                }

                if (i_height < 0)
                {
                    throw new ArgumentOutOfRangeException("i_height");
                }

                // A null manager, a null list or an empty list returns null with no error, which
                // createPageImage stores as having no variable image.
                if (i_variableManager != null && i_variableFeildIDList != null && i_variableFeildIDList.Count > 0)
                {
                    // The manager draws the frames of the listed fields found on this page at the
                    // given zoom.
                    DrawingVisual frameVisual = i_variableManager.GetFieldsFrameImage(i_variableFeildIDList, i_pageIndex, i_zoom);

                    // Null or empty drawing bounds mean no listed field has a frame on this page,
                    // and the method returns null.
                    if (frameVisual.Drawing != null && !frameVisual.Drawing.Bounds.Equals(Rect.Empty))
                    {
                        // The rectangle is in pixels at the origin. For 200x300, the transparent
                        // fill fixes the image to 200x300, and the clip cuts off any frame part
                        // lying outside it.
                        Rect imageSourceRect = new Rect(0, 0, i_width, i_height);

                        DrawingGroup returnDrawingGroup = new DrawingGroup();
                        DrawingContext groupContext = returnDrawingGroup.Open();
                        groupContext.DrawRectangle(Brushes.Transparent, null, imageSourceRect);
                        groupContext.PushClip(new RectangleGeometry(imageSourceRect));
                        groupContext.DrawDrawing(frameVisual.Drawing);
                        groupContext.Pop();
                        groupContext.Close();

                        DrawingImage returnDrawingImage = new DrawingImage(returnDrawingGroup);
                        // The image is frozen because createPageImage builds it on the dispatcher
                        // thread and then uses it on the calling thread.
                        returnDrawingImage.Freeze();
                        imageSource = returnDrawingImage;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CreateVariableRectangleImage", "Return = {0}", imageSource);
            }

            return imageSource;
        }
        #endregion

        #region 内部メソッド
        /// <summary>
        /// アドーナー画像を描画する
        /// </summary>
        /// <param name="i_adorner">アドーナー</param>
        /// <returns>アドーナー画像</returns>
        internal static Drawing GetAdornerDrawing(CDtAdorner i_adorner)
        {
            var returnDrawing = new DrawingGroup();
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtImageDrawer.GetAdornerDrawing", "Argument1 = {0}", i_adorner);
                using (var dc = returnDrawing.Open()) {
                    // 矩形の中心を軸に回転させる
                    dc.PushTransform(new RotateTransform(i_adorner.Angle, i_adorner.DrawingArea.X + i_adorner.DrawingArea.Width / 2, i_adorner.DrawingArea.Y + i_adorner.DrawingArea.Height / 2));

                    foreach (CDtAdornerItem item in i_adorner.AdornerItems) {
                        // Item areas are relative to the adorner's area. An item at (5,5) inside
                        // an area at (10,20) is drawn at (15,25).
                        Rect itemArea = new Rect(item.ItemArea.X + i_adorner.DrawingArea.X, item.ItemArea.Y + i_adorner.DrawingArea.Y, item.ItemArea.Width, item.ItemArea.Height);

                        // アドナー項目単位で透過度を適用させる
                        dc.PushOpacity(item.Opacity);

                        switch (item.Kind) {
                        case DtAdornerItemKind.Text:
                            CDtAdornerItemText text = item as CDtAdornerItemText;
                            if (text != null) {
                                var color = new SolidColorBrush(Color.FromArgb(text.FontSettings.Color.A, text.FontSettings.Color.R, text.FontSettings.Color.G, text.FontSettings.Color.B));

                                FlowDirection textFlowDirection;
                                // Text direction follows the current UI culture rather than the
                                // text content.
                                if (CultureInfo.CurrentCulture.TextInfo.IsRightToLeft) {
                                    textFlowDirection = FlowDirection.RightToLeft;
                                } else {
                                    textFlowDirection = FlowDirection.LeftToRight;
                                }

                                Typeface typeface;
                                // Bold and italic are read as separate bits of the style flags and
                                // passed to the font manager to pick a typeface.
                                bool isBold = (text.FontSettings.Style & DtFontStyle.Bold) == DtFontStyle.Bold;
                                bool isItalic = (text.FontSettings.Style & DtFontStyle.Italic) == DtFontStyle.Italic;
                                typeface = CDtFontManager.GetTypeface(text.FontSettings.Font, isItalic, isBold, DtFontMatchingListAction.NoInitialize);

                                // FormattedTextの高さはBaselineを表すので、ベースラインの差分だけ上記にずらして文字のみのサイズにする
                                // ※通常PgUpオブジェクトはベースラインから描く
                                var ft = new FormattedText(text.Text, CultureInfo.CurrentCulture, textFlowDirection, typeface, text.FontSettings.Size, color);
                                // Moves the text so the item's baseline and the formatted text's
                                // baseline match. With an item baseline of 12 and a measured
                                // baseline of 10, the area's Y moves down by 2.
                                if(text.Baseline != ft.Baseline) {
                                    var diff = text.Baseline - ft.Baseline;
                                    itemArea.Y += diff;
                                }

                                try {
                                    // FontにFont情報がある場合、FontからGeometryの作成を行うので、気をつけないと重い
                                    var geom = ft.BuildGeometry(itemArea.Location);
                                    // Empty geometry, for example from empty or blank text, is
                                    // skipped.
                                    if (geom.IsEmpty() == false) {
                                        dc.DrawGeometry(color, null, geom);
                                    }
                                } catch (FileNotFoundException ex) {
                                    // A missing font file is logged and only this text item is
                                    // left out; any other exception ends the whole adorner
                                    // drawing.
                                    CDtDefines.LOGGER.LogErrorException(ex);
                                }
                            }
                            break;
                        case DtAdornerItemKind.Circle:
                            CDtAdornerItemCircle circle = item as CDtAdornerItemCircle;
                            if (circle != null) {
                                var color = new SolidColorBrush(Color.FromArgb(circle.LineColor.A, circle.LineColor.R, circle.LineColor.G, circle.LineColor.B));
                                var pen = new Pen(color, circle.LineWidth);

                                // 文字か線画の座標は左上になるので、中心座標にしてから左上の座標にする
                                var center = new Point((itemArea.X + itemArea.Width / 2), (itemArea.Y + itemArea.Height / 2));
                                // Radii come from half the item size less half the pen width, so
                                // the stroke stays inside the area. With a width of 40 and a pen
                                // of 4, the X radius is 20 - 2 = 18, and the stroke spans 16 to 20
                                // from the center.
                                var width = circle.ItemArea.Width / 2 - pen.Thickness / 2;
                                var height = circle.ItemArea.Height / 2 - pen.Thickness / 2;
                                dc.DrawEllipse(null, pen, center, width, height);
                            }
                            break;
                        case DtAdornerItemKind.Rectangle:
                            CDtAdornerItemRectangle rect = item as CDtAdornerItemRectangle;
                            if (rect != null) {
                                var color = new SolidColorBrush(Color.FromArgb(rect.LineColor.A, rect.LineColor.R, rect.LineColor.G, rect.LineColor.B));
                                var pen = new Pen(color, rect.LineWidth);

                                // Shrinks the area by half the pen width on each side, so the
                                // stroke's outer edge lies on the item boundary. A 100x50 area
                                // with a pen of 4 becomes 96x46, inset by 2.
                                var rectArea = Rect.Inflate(itemArea, pen.Thickness / -2, pen.Thickness / -2);

                                dc.DrawRectangle(null, pen, rectArea);
                            }
                            break;
                        case DtAdornerItemKind.Image:
                            CDtAdornerItemImage image = item as CDtAdornerItemImage;
                            if (image != null) {
                                Rect drawArea = new Rect();
                                // With None or any unlisted mode the image fills the item's own
                                // area; FitInternal stretches it over the whole adorner area and
                                // ignores the item's position.
                                switch (image.ScalingMode) {
                                case DtAdornerItemImageScaling.None:
                                    drawArea = itemArea;
                                    break;
                                case DtAdornerItemImageScaling.FitInternal:
                                    drawArea = i_adorner.DrawingArea;
                                    break;
                                default:
                                    drawArea = itemArea;
                                    break;
                                }

                                // ストリームからImageBrushを作成し、描画する
                                var brushSource = new BitmapImage();

                                // The static lock serialises rewinding and reading the item's
                                // stream across every instance and thread. The rewind to the start
                                // lets the same stream be decoded again on each draw.
                                lock (s_lockObject) {
                                    image.AdornerStream.Seek(0, SeekOrigin.Begin);
                                    brushSource = CDtImageConvert.MemoryStream2BitmapImage(image.AdornerStream, 100);
                                }

                                // The same stretched image serves as both fill and opacity mask,
                                // so its transparent pixels stay transparent in the drawn
                                // rectangle.
                                var brush = new ImageBrush(brushSource);
                                brush.Stretch = Stretch.Fill;
                                dc.PushOpacityMask(brush);
                                dc.DrawRectangle(brush, null, drawArea);
                                dc.Pop();
                            }
                            break;
                        case DtAdornerItemKind.Line:
                            // Line items are drawn by drawAdornerLine, which keeps its own push
                            // and pop balanced.
                            drawAdornerLine(dc, i_adorner, item);
                            break;
                        case DtAdornerItemKind.None:
                        default:
                            break;
                        }
                        // Pops this item's opacity; the Pop after the loop removes the rotation
                        // pushed before it.
                        dc.Pop();
                    }
                    dc.Pop();
                }

                // The drawing is frozen when possible, so the caller can reuse it without it being
                // changed again.
                if (returnDrawing.CanFreeze) {
                    returnDrawing.Freeze();
                }
            } catch(Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtImageDrawer.GetAdornerDrawing", "Return = {0}", returnDrawing); ;
            }

            return returnDrawing;
        }
        #endregion

        #region 非公開メソッド
        /// <summary>
        /// レイアウト画像を作成
        /// </summary>
        /// <param name="i_information">描画情報</param>
        /// <param name="o_imageWarning">イメージ作成結果時の警告情報</param>
        /// <returns>レイアウト画像</returns>
        private CDtImageSet createLayoutImage(CDtLayoutInformation i_information, ref DtPageImageWarning o_imageWarning)
        {
            // The set carries two images per layout: the composed layout and an overlay of
            // variable-field frames, or null for the overlay.
            CDtImageSet retImageSet = new CDtImageSet();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtImageDrawer.createLayoutImage", "Argument1 = {0} : Argument2 = {1}", i_information, "o_imageWarning");

                if (i_information == null)
                {
                    var exNull = new ArgumentNullException("i_information");
                    CDtDefines.LOGGER.LogError("{0}", exNull.Message);
                    throw exNull;
                }

                var imageGroup = new DrawingGroup();
                DrawingContext imageDc = imageGroup.Open();
                // The layout is drawn in its own coordinates starting at (0,0); createImage later
                // places it at the layout rectangle's top-left.
                var LayoutArea = new Rect(new Point(0, 0), i_information.Rectangle.Size);
                // The side color fills the whole layout, so uncovered gaps between pages show it.
                imageDc.DrawRectangle(new SolidColorBrush(i_information.SideColor), null, LayoutArea);

                var variableGroup = (DrawingGroup)null;
                var variableDc = (DrawingContext)null;
                // A second drawing with the same background and bounds collects variable-field
                // frames, but only when the binder has a variable manager; otherwise both locals
                // stay null.
                if (_binderFile.VariableManager != null)
                {
                    variableGroup = new DrawingGroup();
                    variableDc = variableGroup.Open();
                    variableDc.DrawRectangle(new SolidColorBrush(i_information.SideColor), null, LayoutArea);
                }

                // Reset before the loop, so the result is the OR of this layout's page warnings.
                o_imageWarning = 0;
                foreach (CDtPageInformation

                        pageInformation in i_information.PageInformations)
                {
                    ImageSource pageImage = null;

                    throwExceptionIfCancelEventOn();

                    DtPageImageWarning imageWarning = 0;
                    // Each page yields its raster and, when a variable manager exists, a frame
                    // overlay; a cancel or failure in any page ends the whole layout.
                    CDtImageSet pageImageSet = createPageImage(pageInformation, ref imageWarning);
                    o_imageWarning |= imageWarning;

                    pageImage = pageImageSet.LayoutedPageImage;

                    // Pages are cropped to their VisibleArea. Each raster is drawn at its page
                    // rectangle's top-left, at the raster's own width and height.
                    var clipPaseAreaSuface = new RectangleGeometry(pageInformation.VisibleArea);
                    imageDc.PushClip(clipPaseAreaSuface);

                    imageDc.DrawImage(pageImage, new Rect(pageInformation.Rectangle.Left, pageInformation.Rectangle.Top, pageImage.Width, pageImage.Height));
                    imageDc.Pop();

                    if (_binderFile.VariableManager != null)
                    {
                        ImageSource pageVariableImage = pageImageSet.VariableImage;

                        if (pageVariableImage != null)
                        {
                            // The overlay uses the same clip and position as the page raster, so
                            // frames line up with the page.
                            variableDc.PushClip(clipPaseAreaSuface);

                            variableDc.DrawImage(pageVariableImage, new Rect(pageInformation.Rectangle.Left, pageInformation.Rectangle.Top, pageVariableImage.Width, pageVariableImage.Height));
                            variableDc.Pop();
                        }
                    }
                }

                throwExceptionIfCancelEventOn();

                var clipLayoutAreaSuface = new RectangleGeometry(LayoutArea);
                // Adorners are clipped to the layout and, inside that, to each adorner's own
                // ClippingArea; the nested clips intersect.
                imageDc.PushClip(clipLayoutAreaSuface);

                foreach (CDtAdorner adorner in i_information.AdornerInformations)
                {
                    var clipLayoutAdornerAreaSuface = new RectangleGeometry(adorner.ClippingArea);
                    var adornerDrawing = GetAdornerDrawing(adorner);

                    imageDc.PushClip(clipLayoutAdornerAreaSuface);
                    imageDc.DrawDrawing(adornerDrawing);
                    imageDc.Pop();
                }

                // Pops the layout clip so the pushes and pops are balanced before Close.
                imageDc.Pop();
                imageDc.Close();

                retImageSet.LayoutedPageImage = new DrawingImage(imageGroup);

                if (_binderFile.VariableManager != null)
                {
                    // The overlay's drawing context is closed only here, after all pages have been
                    // drawn into it.
                    variableDc.Close();
                    retImageSet.VariableImage = new DrawingImage(variableGroup);
                }
                else
                {
                    retImageSet.VariableImage = null;
                }
            }
            catch (CDtCancelCreateImageException)
            {
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtImageDrawer.createLayoutImage", "Return = {0} : Result1 = {1}", retImageSet, o_imageWarning);
            }

            return retImageSet;
        }

        /// <summary>
        /// 表示用の紙イメージを作成する。
        /// </summary>
        /// <param name="i_information">
        /// 描画情報が格納されたクラス
        /// </param>
        /// <param name="o_imageWarning">イメージ作成結果時の警告情報</param>
        /// <returns></returns>
        private ImageSource createImage(CDtImageInformation i_information, ref DtPageImageWarning o_imageWarning)
        {
            ImageSource retImage = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtImageDrawer.createImage", "Argument1 = {0} : Argument2 = {1}", i_information, "o_imageWarning");

                if (i_information == null)
                {
                    throw new ArgumentNullException("i_information");
                }

                var wkgp = new DrawingGroup();
                DrawingContext wkdc = wkgp.Open();
                // The transparent rectangle pins the composite's bounds to (0,0) and at least
                // ImageSize, as in Draw.
                wkdc.DrawRectangle(Brushes.Transparent, null, new Rect(new Point(0, 0), i_information.ImageSize));

                o_imageWarning = 0;

                // Layouts are drawn in list order, so a later layout covers an earlier one where
                // they overlap.
                foreach (CDtLayoutInformation layoutInformation in i_information.LayoutInformations)
                {
                    throwExceptionIfCancelEventOn();

                    DtPageImageWarning imageWarning = 0;
                    // Any layout's warnings are merged into the caller's flags.
                    CDtImageSet limgSet = createLayoutImage(layoutInformation, ref imageWarning);
                    o_imageWarning |= imageWarning;

                    ImageSource limg = limgSet.LayoutedPageImage;

                    // カラー表示モードと使用カラーによってレイアウト画像の作成を分岐させる
                    if(this.PreviewWithColorMode) {

                        // In color preview, a monochrome layout is shown as gray unless the image
                        // is of tab paper and the back side is being drawn.
                        bool isDifferentColorPaperBack = CDtTabPaperUtility.IsTabPaper(i_information.ImageType) && i_information.PaperSide == DtPaperSide.Back;
                        if(layoutInformation.ColorMode == DtColorMode.Monochrome && !isDifferentColorPaperBack) {

                            ImageSource grayImage;

                            var visual = new DrawingVisual();

                            using (DrawingContext vdc = visual.RenderOpen()) {
                                // Transparent areas are filled white before the gray conversion,
                                // so they come out white rather than black.
                                vdc.DrawRectangle(Brushes.White, null, new Rect(0, 0, layoutInformation.Rectangle.Width, layoutInformation.Rectangle.Height));
                                vdc.DrawImage(limg, new Rect(0, 0, limg.Width, limg.Height));
                            }

                            // モノクロ画像作成
                            var renderBitmap = new RenderTargetBitmap((int)limg.Width, (int)limg.Height, 96, 96, PixelFormats.Pbgra32);
                            renderBitmap.Render(visual);
                            // Converting to a gray pixel format gives the monochrome look, and the
                            // frozen result can be shared freely.
                            var bitmap = new FormatConvertedBitmap(renderBitmap, PixelFormats.Gray32Float, null, 0);
                            bitmap.Freeze();
                            grayImage = bitmap;

                            // 描く
                            wkdc.DrawImage(grayImage, new Rect(layoutInformation.Rectangle.TopLeft, new Size(grayImage.Width, grayImage.Height)));

                        } else {

                            // モノクロでない場合か、表紙タブ、もしくはノンプリントページは通常通り
                            wkdc.DrawImage(limg, new Rect(layoutInformation.Rectangle.TopLeft, new Size(limg.Width, limg.Height)));

                        }
                    } else {

                        // Outside color preview mode every layout is drawn as rendered, including
                        // monochrome ones.
                        wkdc.DrawImage(limg, new Rect(layoutInformation.Rectangle.TopLeft, new Size(limg.Width, limg.Height)));

                    }

                    if (_binderFile.VariableManager != null)
                    {
                        ImageSource lvarImage = limgSet.VariableImage;
                        if (lvarImage != null)
                        {
                            // The variable-frame overlay is always drawn in color over the layout
                            // and sized to the layout image, so both cover the same area.
                            wkdc.DrawImage(lvarImage, new Rect(layoutInformation.Rectangle.TopLeft, new Size(limg.Width, limg.Height)));
                        }
                    }
                }

                wkdc.Close();
                // This composite is left unfrozen; Draw embeds it in the final image and freezes
                // that.
                var drw = new DrawingImage(wkgp);

                retImage = drw;
            }
            catch (CDtCancelCreateImageException)
            {
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtImageDrawer.createImage", "Return = {0} : Result1 = {1}", retImage, o_imageWarning);
            }

            return retImage;
        }

        /// <summary>
        /// ページイメージを作成
        /// </summary>
        /// <param name="i_information">描画情報</param>
        /// <param name="o_imageWarning">イメージ作成結果時の警告情報</param>
        /// <returns>ページ画像</returns>
        private CDtImageSet createPageImage(CDtPageInformation i_information, ref DtPageImageWarning o_imageWarning)
        {
            CDtImageSet retunImages = new CDtImageSet();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtImageDrawer.createPageImage", "Argument1 = {0} : Argument2 = {1}", i_information, "o_imageWarning");

                if (i_information == null)
                {
                    throw new ArgumentNullException("i_information");
                }

                o_imageWarning = 0;

                DtPageImageWarning getPageImageWarning = 0;
                // The page raster comes first, and its warnings go to the caller.
                retunImages.LayoutedPageImage = getPageImage(i_information, ref getPageImageWarning);
                o_imageWarning |= getPageImageWarning;

                if (_binderFile.VariableManager != null)
                {
                    Exception variableException = null;

                    // The frame image is built on the STA dispatcher thread started by the
                    // constructor. Invoke is synchronous, so the image is stored before the next
                    // line runs. Draw's disposed check runs earlier, so the dispatcher is still
                    // set here.
                    m_subThreadDispatcher.Invoke(DispatcherPriority.Normal, (Action)(() =>
                    {
                        try
                        {
                            // The page's zoom is converted from the fixed-point form to a double,
                            // and the frame image is sized to the page rectangle in pixels.
                            retunImages.VariableImage = CreateVariableRectangleImage
                            (
                                _binderFile.VariableManager,
                                i_information.PageIndex,
                                CIwTypeConverter.FixedToDouble(i_information.Zoom),
                                i_information.Rectangle.Width,
                                i_information.Rectangle.Height,
                                new Collection<string>(i_information.VariableFieldIDList)
                            );
                        }
                        catch (Exception ex)
                        {
                            // Exceptions cannot cross the dispatcher call here, so they are
                            // captured in the closure and rethrown on the calling thread below.
                            variableException = ex;
                        }
                    }));

                    if (variableException != null)
                    {
                        CDtDefines.LOGGER.LogErrorException(variableException);
                        // The captured exception object is rethrown and reaches the outer catch,
                        // which logs it a second time.
                        throw variableException;
                    }
                }
                else
                {
                    // Without a variable manager there is never an overlay, and createLayoutImage
                    // skips overlay drawing entirely.
                    retunImages.VariableImage = null;
                }
            }
            catch (CDtCancelCreateImageException)
            {
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtImageDrawer.createPageImage", "Return = {0} : Result1 = {1}", retunImages, o_imageWarning);
            }

            return retunImages;
        }

        /// <summary>
        /// PDFのページイメージを取得
        /// </summary>
        /// <param name="i_information">描画情報</param>
        /// <param name="o_imageWarning">イメージ作成結果時の警告情報</param>
        /// <returns>ページ</returns>
        private ImageSource getPageImage(CDtPageInformation i_information, ref DtPageImageWarning o_imageWarning)
        {
            ImageSource retImage = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtImageDrawer.getPageImage", "Argument1 = {0} : Argument2 = {1}", i_information, "o_imageWarning");
                if (i_information == null)
                {
                    throw new ArgumentNullException("i_information");
                }

                // Resolution, zoom, smoothing, annotation and cancel settings are all prepared
                // before the render call.
                CIwDrawingInfo drawingInfo = createDrawingInfo(i_information);
                o_imageWarning = 0;

                var bmp = new BitmapImage();
                var pdfPageImageWarning = (DtPdfPageImageWarning)0;

                // The document renders the page into a stream. Because of the OnLoad cache option,
                // EndInit decodes the whole stream, so the using block can dispose it afterwards.
                using (var imageStream = _binderFile.Document.GetPageImage(i_information.PageIndex, drawingInfo, ref pdfPageImageWarning))
                {
                    bmp.BeginInit();
                    bmp.StreamSource = imageStream;
                    bmp.CacheOption = BitmapCacheOption.OnLoad;
                    bmp.EndInit();

                    if (pdfPageImageWarning != DtPdfPageImageWarning.None)
                    {
                        // Any renderer warning other than None is reduced to the single
                        // Crash flag.
                        o_imageWarning |= DtPageImageWarning.Crash;
                    }
                }

                retImage = bmp;

                // Cancellation is polled after the slowest step, the page render.
                throwExceptionIfCancelEventOn();
            }
            catch (CDtCancelCreateImageException)
            {
                throw;
            }
            catch (iW.Wrapper.CPDFL.Common.CIwAPIException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);

                // Memory exhaustion reported by the renderer is turned into OutOfMemoryException,
                // which Draw passes on unwrapped.
                if (CDtPdflUtility.IsOutOfMemoryException(ex) == true)
                {
                    throw new OutOfMemoryException("CPDFLでメモリ例外", ex);
                }

                // When the renderer reports this error code, a 1x1 white image is returned instead
                // of throwing. createLayoutImage draws it at 1x1 at the page position, so that
                // page appears empty, and the finally log shows null.
                if (ex.ErrorCode == IwErrorCode.DalviniaErrorCancelEventFailed)
                {
                    var drawGroup = new DrawingGroup();
                    DrawingContext drawContext = drawGroup.Open();
                    drawContext.DrawRectangle(Brushes.White, null, new Rect(0, 0, 1, 1));
                    drawContext.Close();

                    return new DrawingImage(drawGroup);
                }

                throw;
            }
            catch (iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException ex)
            {
                // Exceptions of the thread-managed wrapper type are logged and rethrown with no
                // translation.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtImageDrawer.getPageImage", "Return = {0} : Result1 = {1}", retImage, o_imageWarning);
            }
            return retImage;
        }

        /// <summary>
        /// ページの描画パラメータを作成
        /// </summary>
        /// <param name="i_pageInformation">描画情報</param>
        /// <returns>ページの描画パラメータ</returns>
        private CIwDrawingInfo createDrawingInfo(CDtPageInformation i_pageInformation)
        {
            CIwDrawingInfo drawingInfo = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".createDrawingInfo", "Argument1 = {0}", i_pageInformation);
                drawingInfo = new CIwDrawingInfo();

                // The integer resolution, 96 by default, is converted into the renderer's
                // fixed-point form and used for both axes.
                var resolutionFixed = CIwTypeConverter.Int32ToFixed(PageDrawingResolution);

                // 結果を取得するデバイスコンテキスト(本メソッド内で操作しないが、パラメータとして必要なため作る。)
                drawingInfo.TargetDC = IntPtr.Zero;
                // The page origin is zero and rotation is zero, so the raster starts at the page's
                // top-left without being turned.
                drawingInfo.PageLeft = 0;
                drawingInfo.PageTop = 0;
                // Zoom already uses the renderer's fixed-point form and is only cast, not
                // converted.
                drawingInfo.Zoom = (IW_DALVINIA_FIXED)i_pageInformation.Zoom;
                drawingInfo.ResolutionX = (IW_DALVINIA_FIXED)resolutionFixed;
                drawingInfo.ResolutionY = (IW_DALVINIA_FIXED)resolutionFixed;
                drawingInfo.PageRotateAngle = CIwTypeConverter.Int32ToFixed(0);
                // ColorConversion未使用も、CPDFL標準注釈描画を行うにはデフォルト値設定必須
                drawingInfo.ColorSettings = new CIwColorConversionSettings();

                //描画時の座標系のタイプ
                drawingInfo.DrawingAreaCoordinate = IwCoordinateType.ApplicationCoordinate;
                drawingInfo.CallBackInfo = new CIwCallBackFuncInfo();

                // Gives the renderer the cancel event name as well, so a render in progress can
                // react to a cancel; this is null if no name was ever set.
                drawingInfo.CancelEvent = ImageCreateCancelEventName;

                // 描画制御フラグを初期化する。
                drawingInfo.ControlFlags = IwControlFlags.DalviniaCFNone;

                // 注釈を出力しない場合は、注釈の描画を行わない。
                if (i_pageInformation.IsOutputAnnotation == false)
                {
                    drawingInfo.ControlFlags |= IwControlFlags.DalviniaCFDisableDrawAnnotation;
                }

                // スムージング
                if (((m_smooth & DtImageSmoothing.Text) == DtImageSmoothing.None) && (s_limitSmoothingTextOffZoomMin < i_pageInformation.Zoom))
                {
                    drawingInfo.ControlFlags |= IwControlFlags.DalviniaCFDisableFontSmoothing;
                }
                // Image and graphics smoothing have no zoom limit: each is disabled whenever its
                // bit is clear.
                if ((m_smooth & DtImageSmoothing.Image) == DtImageSmoothing.None)
                {
                    drawingInfo.ControlFlags |= IwControlFlags.DalviniaCFDisableImageSmoothing;
                }
                if ((m_smooth & DtImageSmoothing.Graphic) == DtImageSmoothing.None)
                {
                    drawingInfo.ControlFlags |= IwControlFlags.DalviniaCFDisableGraphicsSmoothing;
                }

            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".createDrawingInfo", "Return = {0}", drawingInfo);
            }

            return drawingInfo;
        }

        /// <summary>
        /// 加工記号描画要素を取得する
        /// </summary>
        /// <param name="i_infomation">描画情報</param>
        /// <returns>加工記号描画要素</returns>
        private static List<DT_FRAME_DRAW_ELEMENT> getDrawDecorationElement(CDtImageInformation i_infomation)
        {
            List<DT_FRAME_DRAW_ELEMENT> retList = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtImageDrawer.getDrawDecorationElement", "Argument1 = {0}", i_infomation);
                if (i_infomation == null)
                {
                    ArgumentNullException argnullException = new ArgumentNullException("i_infomation");
                    CDtDefines.LOGGER.LogError("{0}", argnullException.Message);
                    throw argnullException;
                }

                // Starts empty, so an information object with no applicable marks returns an empty
                // list, never null.
                retList = new List<DT_FRAME_DRAW_ELEMENT>();
                DtDecorations decArea = getAvailableDecoration(i_infomation);

                // Marks are appended in the order punch, staple, saddle stitch, each scaled by the
                // information's Scale.
                if ((decArea & DtDecorations.Punch) == DtDecorations.Punch)
                {
                    retList.AddRange(CDtDecorationDrawer.DrawPunch(i_infomation, i_infomation.Scale));
                }
                if ((decArea & DtDecorations.Staple) == DtDecorations.Staple)
                {
                    retList.AddRange(CDtDecorationDrawer.DrawStaple(i_infomation, i_infomation.Scale));
                }
                if ((decArea & DtDecorations.SaddleStitch) == DtDecorations.SaddleStitch)
                {
                    retList.AddRange(CDtDecorationDrawer.DrawSaddleStitch(i_infomation, i_infomation.Scale));
                }

                return retList;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtImageDrawer.getDrawDecorationElement", "Return = {0}", retList);
            }
        }

        /// <summary>
        /// 使用可能な加工記号を取得する
        /// </summary>
        /// <param name="i_information">描画情報</param>
        /// <returns>使用可能な加工記号を取得する</returns>
        private static DtDecorations getAvailableDecoration(CDtImageInformation i_information)
        {
            // Starts from None, and each mark's flag is added independently, so any combination of
            // the three can result.
            DtDecorations retDecoration = DtDecorations.None;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtImageDrawer.getAvailableDecoration", "Argument1 = {0}", i_information);
                if (i_information == null)
                {
                    ArgumentNullException argnullException = new ArgumentNullException("i_information");
                    CDtDefines.LOGGER.LogError("{0}", argnullException.Message);
                    throw argnullException;
                }

                // Punch needs the hole-punch setting to be something other than Off.
                if (!DtHolePunch.Off.Equals(i_information.PrintSettings.HolePunch))
                {
                    // Punch and staple marks are drawn only for the OneSide and
                    // BothSides print styles.
                    if (DtPrintStyle.OneSide.Equals(i_information.PrintStyle) || DtPrintStyle.BothSides.Equals(i_information.PrintStyle))
                    {
                        retDecoration = retDecoration | DtDecorations.Punch;
                    }
                }

                // Staple follows the same print-style rule as punch: only the OneSide and
                // BothSides styles.
                if (!DtStaple.Off.Equals(i_information.PrintSettings.Staple))
                {
                    if (DtPrintStyle.OneSide.Equals(i_information.PrintStyle) || DtPrintStyle.BothSides.Equals(i_information.PrintStyle))
                    {
                        retDecoration = retDecoration | DtDecorations.Staple;
                    }
                }


                if (DtBookletType.SaddleStitch.Equals(i_information.PrintSettings.BookletType))
                {
                    // Saddle-stitch marks need all three at once: a SaddleStitch booklet, the
                    // Booklet style and an open-booklet image.
                    if (DtPrintStyle.Booklet.Equals(i_information.PrintStyle) && DtImageType.BookletOpen.Equals(i_information.ImageType))
                    {
                        retDecoration = retDecoration | DtDecorations.SaddleStitch;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtImageDrawer.getAvailableDecoration", "Return = {0}", retDecoration);
            }

            return retDecoration;
        }
        #endregion

        #region その他メソッド
        /// <summary>
        /// スレッドスタートメソッド
        /// </summary>
        private void threadStartingPoint()
        {
            // Runs on the new STA thread: it captures that thread's dispatcher, releases the
            // waiting constructor, then pumps messages until Dispose queues the shutdown.
            this.m_subThreadDispatcher = Dispatcher.CurrentDispatcher;
            m_subThreadDispatcherSignal.Set();
            Dispatcher.Run();
        }

        /// <summary>
        /// キャンセルイベントが起こっていたら例外を発生させる
        /// </summary>
        private void throwExceptionIfCancelEventOn()
        {
            try {
                CDtDefines.LOGGER.LogFunctionStart("CDtImageDrawer.throwExceptionIfCancelEventOn");
                // Without an opened event, which is the case until ImageCreateCancelEventName is
                // set, this check never cancels.
                if (m_cancelEvent != null) {
                    // A zero timeout polls without blocking. On an auto-reset event a successful
                    // wait also resets it, so only one checkpoint would see that signal.
                    var retneedAbort = m_cancelEvent.WaitOne(0, false);
                    if (retneedAbort) {
                        throw new CDtCancelCreateImageException("ユーザーによりイメージ作成がキャンセルされました");
                    }
                }
            }
            catch (CDtCancelCreateImageException)
            {
                // The cancel exception leaves unlogged, while any other error from the wait is
                // logged first.
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtImageDrawer.throwExceptionIfCancelEventOn");
            }
        }

        /// <summary>
        /// アドーナー線処理を描画する
        /// </summary>
        /// <param name="i_drawingContext">描画コンテキスト</param>
        /// <param name="i_adorner">アドーナー</param>
        /// <param name="i_adornerItem">アドーナー項目</param>
        private static void drawAdornerLine(DrawingContext i_drawingContext, CDtAdorner i_adorner, CDtAdornerItem i_adornerItem)
        {
            // Items that are not line items are ignored without error.
            var lineItem = i_adornerItem as CDtAdornerItemLine;
            if (lineItem != null) {
                // 色、ペン、線の太さの作成
                var memoColor = new SolidColorBrush(Color.FromArgb(lineItem.LineColor.A, lineItem.LineColor.R, lineItem.LineColor.G, lineItem.LineColor.B));
                var pen = new Pen(memoColor, lineItem.LineThickness);

                // 点線の設定
                if (lineItem.LinePattern != null && lineItem.LinePattern.Count > 0) {
                    // WPF dash lengths are multiples of the pen thickness, and the pattern starts
                    // at offset 0.
                    var penStyle = new DashStyle(lineItem.LinePattern, 0);
                    pen.DashStyle = penStyle;
                }

                // GeometryGroup作成
                int count = lineItem.Points.Count;
                bool isClosedFigure = false;
                if (count > 2 && Point.Equals(lineItem.Points[0], lineItem.Points[count - 1])) {
                    isClosedFigure = true;
                }

                GeometryGroup geoGroup = new GeometryGroup();
                // One segment is built for each pair of neighbouring points, so zero or one point
                // gives an empty group and nothing visible.
                for (int i = 1; i < count; i++) {
                    var startIndex = i - 1;
                    var start = lineItem.Points[startIndex];
                    // Point is a value type, so the offsets move only local copies and the item's
                    // point list stays unchanged.
                    start.Offset(i_adorner.DrawingArea.X, i_adorner.DrawingArea.Y);

                    var end = lineItem.Points[i];
                    end.Offset(i_adorner.DrawingArea.X, i_adorner.DrawingArea.Y);

                    // Only inner joints are extended on an open polyline, while a closed one
                    // extends every end. With three open points, the first segment extends its end
                    // and the second extends its start.
                    bool isExtendStart = startIndex != 0 || isClosedFigure;
                    bool isExtendEnd = i < count - 1 || isClosedFigure;
                    if (isExtendStart || isExtendEnd) {
                        extendLine(lineItem.LineThickness, ref start, ref end, isExtendStart, isExtendEnd);
                    }

                    LineGeometry line = new LineGeometry(start, end);
                    geoGroup.Children.Add(line);
                }

                // Geometryの4捨5入によるジャギーが出るので、FlattenedPathGeometryを生成する
                var pathGeometry = geoGroup.GetFlattenedPathGeometry();
                var bounds = pathGeometry.GetRenderBounds(pen, 1, ToleranceType.Absolute);
                var guidelineSet = new GuidelineSet();
                // The guidelines sit at the path's pen-inclusive bounds, so the line's left and
                // top edges snap to device pixels.
                guidelineSet.GuidelinesX.Add(bounds.Left);
                guidelineSet.GuidelinesY.Add(bounds.Top);

                // 描画
                i_drawingContext.PushGuidelineSet(guidelineSet);
                i_drawingContext.DrawGeometry(memoColor, pen, pathGeometry);
                i_drawingContext.Pop();
            }
        }

        /// <summary>
        /// 線を延長させる
        /// </summary>
        /// <param name="i_lineThickness">線幅</param>
        /// <param name="io_start">線開始点</param>
        /// <param name="io_end">線終了点</param>
        /// <param name="i_isExtendStart">線開始点を延長する場合はtrue</param>
        /// <param name="i_isExtendEnd">線終了点を延長する場合はtrue</param>
        private static void extendLine(double i_lineThickness, ref Point io_start, ref Point io_end, bool i_isExtendStart, bool i_isExtendEnd)
        {
            // Zero-length segments are left untouched.
            if (Point.Equals(io_start, io_end) == false) {
                var extent = i_lineThickness / 2;
                // Comparing a difference against double.Epsilon holds only when the two
                // coordinates are exactly equal.
                Func<double, double, bool> isEquals = (left, right) => { return Math.Abs(left - right) < double.Epsilon; };

                // Only vertical and horizontal segments are lengthened, by half the line thickness
                // at each chosen end, so perpendicular neighbours overlap and fill their corner. A
                // diagonal segment is not changed.
                if (isEquals(io_start.X, io_end.X)) {
                    if (io_start.Y > io_end.Y) {
                        if (i_isExtendStart) {
                            // Each end moves away from the other. With a thickness of 4, a
                            // vertical segment from (0,10) to (0,0) becomes (0,12) to (0,-2) when
                            // both ends are extended.
                            io_start.Y = io_start.Y + extent;
                        }
                        if (i_isExtendEnd) {
                            io_end.Y = io_end.Y - extent;
                        }
                    } else {
                        if (i_isExtendStart) {
                            io_start.Y = io_start.Y - extent;
                        }
                        if (i_isExtendEnd) {
                            io_end.Y = io_end.Y + extent;
                        }
                    }
                }
                // Horizontal case: with a thickness of 4, a segment from (0,0) to (10,0) with only
                // its end extended becomes (0,0) to (12,0).
                if (isEquals(io_start.Y, io_end.Y)) {
                    if (io_start.X > io_end.X) {
                        if (i_isExtendStart) {
                            io_start.X = io_start.X + extent;
                        }
                        if (i_isExtendEnd) {
                            io_end.X = io_end.X - extent;
                        }
                    } else {
                        if (i_isExtendStart) {
                            io_start.X = io_start.X - extent;
                        }
                        if (i_isExtendEnd) {
                            io_end.X = io_end.X + extent;
                        }
                    }
                }
            }
        }
        #endregion
        #endregion

        #region フィールド
        /// <summary>
        /// クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtImageDrawer";

        /// <summary>
        /// スムージング OFFになる下限 拡大率
        /// </summary>
        private const double LIMIT_SMOOTHING_TEXT_OFF_ZOOM_MIN = 0.05;

        /// <summary>
        /// The binder whose Document supplies page rasters and whose VariableManager, when
        /// non-null, turns on the variable-frame overlays.
        /// </summary>
        private CDtBinderFile _binderFile = null;

        /// <summary>
        /// Bit set of the smoothing kinds to keep; a clear bit makes createDrawingInfo disable that
        /// smoothing in the renderer.
        /// </summary>
        private DtImageSmoothing m_smooth;

        /// <summary>
        /// Opened by the ImageCreateCancelEventName setter and polled by
        /// throwExceptionIfCancelEventOn; it stays null until a name is set.
        /// </summary>
        private EventWaitHandle m_cancelEvent;
        private String m_imageCreateCancelEventName;

        /// <summary>
        /// Dispatcher of the STA thread, set by threadStartingPoint and cleared by Dispose, with
        /// the signal used for the startup handshake.
        /// </summary>
        private Dispatcher m_subThreadDispatcher;
        private ManualResetEvent m_subThreadDispatcherSignal;

        /// <summary>
        /// Set only by Dispose(true) and checked at the start of Draw.
        /// </summary>
        private Boolean m_disposed;
        #endregion

        /// <summary>
        /// The limit is held in the renderer's fixed-point form so it compares directly with a
        /// page's fixed-point Zoom.
        /// </summary>
        private static double s_limitSmoothingTextOffZoomMin = CIwTypeConverter.DoubleToFixed(LIMIT_SMOOTHING_TEXT_OFF_ZOOM_MIN);
        /// <summary>
        /// Static, so adorner stream reads are serialised across every instance and not just within
        /// one drawer.
        /// </summary>
        private static object s_lockObject = new object();
    }
}
