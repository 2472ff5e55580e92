/*
 * Turns a favorite annotation's view model into a standalone WPF element used as its preview,
 * choosing how to build it from the view model's AnnotationType. Shapes, lines, polygons,
 * polylines and ink become an Image over a DrawingImage that CDtAnnotationDrawer builds with a pen
 * taken from the annotation settings. Image and stamp kinds use CDtAnnotationDrawer's element
 * builders directly. Text, text box and text memo kinds place a thumb control in a Canvas or Grid,
 * show it briefly in an off-screen window so it gets a live visual tree, then close the window and
 * detach the content before the element is returned. TerminateTextAnnotationThumb walks nested
 * panels and calls Terminate on every text thumb it finds, and the entry method uses it when
 * building fails.
 */
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    using Image = System.Windows.Controls.Image;
    /// <summary>
    /// お気に入りパネル用のシェイプ要素を生成クラスです。
    /// </summary>
    internal static class CDtFavoriteUIElementCreator
    {
        #region クラス内定数

        /// <summary>
        /// クラス名
        /// </summary>
        private const string CLASS_NAME = "CDtFavoriteUIElementCreator";
        #endregion // クラス内定数

        /// <summary>
        /// Returns null for any AnnotationType not listed in the switch, since there is no default
        /// case. An exception from a builder is logged and rethrown after any text thumbs inside an
        /// element that was already assigned are terminated.
        /// </summary>
        internal static UIElement CreateFavoriteAnnotationElement(CDtAbstractAnnotationViewModel i_favoriteAnnotationViewModel)
        {
            // Stays null until a case stores its result, so the catch block only walks an element
            // that was actually assigned.
            UIElement ret_annotationElement = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtFavoriteUIElementCreatorCreateFavoriteAnnotationElement", "Argument1 = {0}", i_favoriteAnnotationViewModel);

                // All four casts are done up front with "as", so each is null unless the view
                // model has that runtime type. The helpers use the result without a null check, so
                // AnnotationType must agree with the view model's class.
                CDtShapeAnnotationViewModel shapeAnnotationViewModel = i_favoriteAnnotationViewModel as CDtShapeAnnotationViewModel;
                CDtLineAnnotationViewModel lineAnnotationViewModel = i_favoriteAnnotationViewModel as CDtLineAnnotationViewModel;
                CDtTextStampAnnotationViewModel textStampAnnotationViewModel = i_favoriteAnnotationViewModel as CDtTextStampAnnotationViewModel;
                CDtInkAnnotationViewModel inkAnnotationViewModel = i_favoriteAnnotationViewModel as CDtInkAnnotationViewModel;

                switch (i_favoriteAnnotationViewModel.AnnotationType)
                {
                    // 矩形アノテーション
                    case AnnotationTypes.RectAngle:
                    // Rectangle, marker and mask rectangle share one rectangle drawing built from
                    // the shape settings.
                    case AnnotationTypes.Marker:
                    case AnnotationTypes.MaskRectAngle:

                        ret_annotationElement = createFavoriteRectAngleAnnotationElement(shapeAnnotationViewModel);

                        break;

                    // 丸アノテーション
                    case AnnotationTypes.MaskEllipse:
                    // Both ellipse kinds share one builder; the mask variant is not treated
                    // differently here.
                    case AnnotationTypes.Ellipse:

                        ret_annotationElement = createFavoriteEllipseAnnotationElement(shapeAnnotationViewModel);
                        break;

                    // 直線アノテーション
                    case AnnotationTypes.Line:

                        // Only the plain line kind comes here; polylines use their own builder
                        // further down.
                        ret_annotationElement = createFavoriteLineAnnotationElement(lineAnnotationViewModel);
                        break;

                    // 画像アノテーション
                    case AnnotationTypes.Image:
                    case AnnotationTypes.ImageStamp:

                        // The rotated bounding size and the unrotated Width and Height are both
                        // passed, together with RotateRatio and Opacity, so the drawer receives
                        // both sizes.
                        CDtImageAnnotationViewModel imageAnnotationViewModel = i_favoriteAnnotationViewModel as CDtImageAnnotationViewModel;
                        System.Windows.Size rotatedSize = imageAnnotationViewModel.GetRotatedSize();

                        ret_annotationElement = CDtAnnotationDrawer.GetImageAnnotationUIElement(
                                                    imageAnnotationViewModel.GetImageSource(),
                                                    rotatedSize.Width,
                                                    rotatedSize.Height,
                                                    imageAnnotationViewModel.Width,
                                                    imageAnnotationViewModel.Height,
                                                    imageAnnotationViewModel.RotateRatio,
                                                    imageAnnotationViewModel.Opacity);
                        break;
                    // TextAnnotation
                    case AnnotationTypes.Text:
                        // Plain text annotations get a thumb-based preview rather than a drawing.
                        ret_annotationElement = createFavoriteTextAnnotationElement(i_favoriteAnnotationViewModel);
                        break;

                    // テキストボックスアノテーション
                    case AnnotationTypes.StickyNoteL:
                    case AnnotationTypes.TextBox:
                    case AnnotationTypes.StickyNoteM:

                        // Both sticky note sizes and the text box share the text box builder,
                        // which switches on the line type.
                        ret_annotationElement = createFavoriteTextBoxAnnotationElement(i_favoriteAnnotationViewModel);
                        break;

                    // テキストスタンプ注釈
                    case AnnotationTypes.HorizontalTextStampV410:
                        // The drawer's result is cast to Grid, so it must return a Grid here.
                        // Sizing is always SpecifiedOuterSize for the horizontal stamp.
                        Grid textAnnoGrid = CDtAnnotationDrawer.GetTextStampAnnotationUIElement(
                            CDtAnnotationDrawerUtility.CreateTextStampAnnotationDrawArgs(textStampAnnotationViewModel, DtTextStampSizings.SpecifiedOuterSize)) as Grid;
                        // LayoutTransform rather than RenderTransform is used, so the panel that
                        // hosts the preview lays it out using the rotated bounds.
                        textAnnoGrid.LayoutTransform = new RotateTransform(textStampAnnotationViewModel.RotateRatio);

                        ret_annotationElement = textAnnoGrid;
                        break;

                    // 縦書きスタンプ注釈
                    case AnnotationTypes.VerticalTextStampV410:

                        // Drawing info is cast without a check, so the view model must return a
                        // CDtTextStampAnnotationDrawingInfo.
                        CDtTextStampAnnotationDrawingInfo drawingInfo
                            = textStampAnnotationViewModel.GetAnnotationDrawingInfo() as CDtTextStampAnnotationDrawingInfo;

                        // Fixed sizing is the default. It switches to outer sizing only when both
                        // box dimensions are non-zero; for example, BoxWidth 120 and BoxHeight 0
                        // keeps SpecifiedFixedSize.
                        DtTextStampSizings stampSizings = DtTextStampSizings.SpecifiedFixedSize;
                        if (drawingInfo.BoxWidth != 0d && drawingInfo.BoxHeight != 0d)
                        {
                            stampSizings = DtTextStampSizings.SpecifiedOuterSize;
                        }

                        // The chosen sizing is stored on drawingInfo before the draw arguments are
                        // created from it, so the arguments see the new value.
                        drawingInfo.StampSizings = stampSizings;
                        ret_annotationElement = CDtAnnotationDrawer.GetVerticalTextStampAnnotationUIElement(
                            CDtAnnotationDrawerUtility.CreateVerticalTextStampAnnotationDrawArgs(drawingInfo, true, true));
                        break;

                    // 従来型スタンプ注釈
                    case AnnotationTypes.DateStamp:
                        // Only the first entry of BlockSettingList is used: its text, font color,
                        // text property and line spacing. The list must hold at least one entry,
                        // or the indexer throws. The two zero values are passed as fixed
                        // arguments.
                        CDtStampAnnotationViewModel stampAnnotationViewModel = i_favoriteAnnotationViewModel as CDtStampAnnotationViewModel;
                        CDtStampAnnotationSettings stampAnnotationSettings = stampAnnotationViewModel.GetAnnotationSettings(false) as CDtStampAnnotationSettings;

                        Grid grid = CDtAnnotationDrawer.GetStampAnnotationUIElement(
                            stampAnnotationSettings.BlockSettingList[0].Text,
                            stampAnnotationSettings.BlockSettingList[0].TextProperty.FontColor,
                            stampAnnotationViewModel.Opacity,
                            stampAnnotationSettings.BlockSettingList[0].TextProperty,
                            0d,
                            0d,
                            stampAnnotationSettings.BlockSettingList[0].LineSpacing) as Grid;
                        // Rotation is applied as a LayoutTransform, the same way as for the
                        // horizontal text stamp.
                        grid.LayoutTransform = new RotateTransform(stampAnnotationViewModel.RotateRatio);
                        ret_annotationElement = grid;
                        break;

                    // メモアノテーション
                    case AnnotationTypes.TextMemo:
                        // The cast result may be null; the text memo builder then returns null
                        // without building anything.
                        ret_annotationElement = createFavoriteTextMemoAnnotationElement(i_favoriteAnnotationViewModel as CDtTextMemoAnnotationViewModel);
                        break;

                    // ポリゴンアノテーション
                    case AnnotationTypes.Polygon:
                        // The base view model is passed as is, and the polygon builder does its
                        // own cast.
                        ret_annotationElement = createFavoritePolygonElement(i_favoriteAnnotationViewModel);
                        break;

                    // ポリラインアノテーション
                    case AnnotationTypes.Polyline:
                        // Polylines reuse the line view model cast made above.
                        ret_annotationElement = createFavoritePolylineElement(lineAnnotationViewModel);
                        break;

                    // インク注釈
                    case AnnotationTypes.Ink:
                        // The ink builder returns an Image even when there are no strokes.
                        ret_annotationElement = createFavoriteInkElement(inkAnnotationViewModel);
                        break;
                }

            }
            catch (Exception ex)
            {
                // Terminates text thumbs in the partly returned element before the exception
                // leaves the method.
                if (ret_annotationElement != null)
                {
                    TerminateTextAnnotationThumb(ret_annotationElement);
                }
                CDtDefines.LOGGER.LogErrorException(ex);
                // A bare throw keeps the original stack trace.
                throw;
            }
            finally
            {
                // Runs on both success and failure, so every start log gets a matching end log.
                CDtDefines.LOGGER.LogFunctionEnd("CDtFavoriteUIElementCreatorCreateFavoriteAnnotationElement", "Return = {0}", ret_annotationElement);
            }


            return ret_annotationElement;
        }

        /// <summary>
        /// Does nothing when the target is not a Panel. Otherwise each child that is a
        /// CDtTextAnnotationThumb is terminated, each child Panel is searched recursively, and all
        /// other children are skipped.
        /// </summary>
        internal static void TerminateTextAnnotationThumb(UIElement io_target)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtFavoriteUIElementCreator.TerminateTextAnnotationThumb", "Argument1 = {0}", io_target);

                Panel panel = io_target as Panel;
                if (panel != null)
                {
                    foreach (UIElement item in panel.Children)
                    {
                        // A thumb that is found is terminated but not searched further.
                        CDtTextAnnotationThumb textAnno = item as CDtTextAnnotationThumb;
                        if (textAnno != null)
                        {
                            textAnno.Terminate();
                        }
                        else
                        {
                            Panel ipanel = item as Panel;
                            if (ipanel != null)
                            {
                                TerminateTextAnnotationThumb(ipanel);
                            }
                        }
                    }
                }
            }
            finally
            {
                // Logs the same target as its result, since the method changes the thumbs in place
                // and returns nothing.
                CDtDefines.LOGGER.LogFunctionEnd("CDtFavoriteUIElementCreator.TerminateTextAnnotationThumb", "Result1 = {0}", io_target);
            }
        }

        /// <summary>
        /// 丸アノテーションのお気に入り要素を生成します。
        /// </summary>
        /// <param name="shapeAnnotationViewModel">丸アノテーションのビューモデル</param>
        /// <returns>丸アノテーションのお気に入り要素</returns>
        private static UIElement createFavoriteEllipseAnnotationElement(CDtShapeAnnotationViewModel shapeAnnotationViewModel)
        {
            // ビューモデルの取得
            CDtShapeAnnotationViewModel rect_anno_vm = shapeAnnotationViewModel;
            // The "as" cast is not checked, so the view model must return
            // CDtShapeAnnotationSettings.
            CDtShapeAnnotationSettings Settings = rect_anno_vm.GetAnnotationSettings(false) as CDtShapeAnnotationSettings;
            // 描画元の作成
            DrawingImage imageSource
                = new DrawingImage(
                    CDtAnnotationDrawer.GetEllipseAnnotationDrawing(
                        CDtAnnotationDrawer.GetLinePen(
                            Settings.ShapeSettings.LineColor,
                            Settings.ShapeSettings.LineThickness,
                            Settings.ShapeSettings.LinePattern),
                        Settings.ShapeSettings.CloudBezierPoints,
                        Settings.ShapeSettings.FillColor,
                        new Rect(0, 0, rect_anno_vm.Width, rect_anno_vm.Height), null));
            // 丸アノテーションお気に入り要素を生成
            Image ellipseAnnotation = new Image()
            {
                Source = imageSource,
                Opacity = rect_anno_vm.Opacity
            };
            // Opacity is set on the Image rather than baked into the drawing, and the drawing
            // rectangle starts at 0,0 with the view model's Width and Height, so page position
            // plays no part.
            return ellipseAnnotation;
        }

        /// <summary>
        /// 矩形アノテーションのお気に入り要素を生成します。
        /// </summary>
        /// <param name="shapeAnnotationViewModel">矩形アノテーションのビューモデル</param>
        /// <returns>矩形アノテーションのお気に入り要素</returns>
        private static UIElement createFavoriteRectAngleAnnotationElement(CDtShapeAnnotationViewModel shapeAnnotationViewModel)
        {
            // ビューモデルの取得
            CDtShapeAnnotationViewModel rect_anno_vm = shapeAnnotationViewModel;
            // Same steps as the ellipse builder, with a rectangle drawing; the cloud Bezier points
            // are passed so cloud borders are drawn as well.
            CDtShapeAnnotationSettings Settings = rect_anno_vm.GetAnnotationSettings(false) as CDtShapeAnnotationSettings;
            // 描画元の作成
            DrawingImage imageSource
                = new DrawingImage(
                    CDtAnnotationDrawer.GetRectangleAnnotationDrawing(
                        CDtAnnotationDrawer.GetLinePen(
                            Settings.ShapeSettings.LineColor,
                            Settings.ShapeSettings.LineThickness,
                            Settings.ShapeSettings.LinePattern),
                        Settings.ShapeSettings.CloudBezierPoints,
                        Settings.ShapeSettings.FillColor,
                        new Rect(0, 0, rect_anno_vm.Width, rect_anno_vm.Height), null));
            // 矩形アノテーションお気に入り要素を生成
            Image ellipseAnnotation = new Image()
            {
                Source = imageSource,
                Opacity = rect_anno_vm.Opacity
            };
            // The local variable is named for an ellipse but holds the rectangle preview.
            return ellipseAnnotation;
        }

        /// <summary>
        /// 直線アノテーションのお気に入り要素を生成します。
        /// </summary>
        /// <param name="lineAnnotationViewModel">直線アノテーションのビューモデル</param>
        /// <returns>直線アノテーションのお気に入り要素</returns>
        private static UIElement createFavoriteLineAnnotationElement(CDtLineAnnotationViewModel lineAnnotationViewModel)
        {
            // ビューモデルの取得
            CDtLineAnnotationViewModel line_anno_vm = lineAnnotationViewModel;
            // The settings must be CDtLineAnnotationSettings, since the cast result is used
            // without a check.
            CDtLineAnnotationSettings Settings = line_anno_vm.GetAnnotationSettings(false) as CDtLineAnnotationSettings;
            // ペンの作成
            Pen linePen = CDtAnnotationDrawer.GetLinePen(
                Settings.ShapeSettings.LineColor,
                Settings.ShapeSettings.LineThickness,
                Settings.ShapeSettings.LinePattern); // 通常時
            // The selected-state pen uses the same color and thickness but an empty pattern in
            // place of LinePattern.
            Pen selectedLinePen = CDtAnnotationDrawer.GetLinePen(
                Settings.ShapeSettings.LineColor,
                Settings.ShapeSettings.LineThickness,
                new DoubleCollection()); // 選択時
            // 描画元の作成
            DrawingImage imageSource
                = new DrawingImage(
                    CDtAnnotationDrawer.GetLineAnnotationDrawing(
                        linePen,
                        selectedLinePen,
                        Settings.ShapeSettings.FillColor,
                        line_anno_vm.StartLinePoint,
                        line_anno_vm.StartLineType,
                        line_anno_vm.StartLinePointSettings,
                        line_anno_vm.EndLinePoint,
                        line_anno_vm.EndLineType,
                        line_anno_vm.EndLinePointSettings));
            // お気に入りアノテーションの生成
            Image lineAnnotation = new Image()
            {
                Source = imageSource,
                Opacity = line_anno_vm.Opacity
            };
            // Start and end points, their line-end types and their settings all come from the view
            // model, while the colors come from the settings.
            return lineAnnotation;
        }

        /// <summary>
        /// Builds the preview from a new CDtTextAnnotationViewModel created from the drawing info,
        /// so the thumb's DataContext and size-change handler point to that new instance and not to
        /// the caller's view model. Returns null when the argument is not a text annotation view
        /// model.
        /// </summary>
        private static UIElement createFavoriteTextAnnotationElement(CDtAbstractViewModel i_annotationViewModel)
        {
            UIElement ret_element = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtFavoriteUIElementCreatorcreateFavoriteTextAnnotationElement", "Argument1 = {0}", i_annotationViewModel);

                CDtTextAnnotationViewModel textAnnoVM = i_annotationViewModel as CDtTextAnnotationViewModel;
                if (textAnnoVM != null)
                {
                    // The drawing info cast is not checked and goes straight into the constructor.
                    CDtTextAnnotationViewModel textAnnoViewModel = new CDtTextAnnotationViewModel(textAnnoVM.GetAnnotationDrawingInfo() as CDtTextAnnotationDrawingInfo);

                    CDtTextAnnotationThumb textThunm = null;
                    Window window = null;

                    try
                    {
                        // The thumb is created with a null argument and set up by hand before it
                        // is hosted.
                        textThunm = new CDtTextAnnotationThumb(null);
                        textThunm.DataContext = textAnnoViewModel;
                        // Size-change requests from the thumb are routed to the new view model's
                        // ChangeAnnotationSize while the thumb is live.
                        textThunm.ThumbSizeChangeRequest += new EventHandler<Selnevel.elroVo.Editor.Annotation.Editor.Controls.CDtThumbSizeChangeRequestEventArgs>(textAnnoViewModel.ChangeAnnotationSize);

                        // FindResource throws when the key is missing; the "as" cast gives null if
                        // the resource is not a Style.
                        textThunm.Style = Application.Current.FindResource("TextAnnotationThumbBindingStyle") as Style;

                        // The thumb renders its text but cannot take edit focus in the preview.
                        textThunm.IsRenderText = true;
                        textThunm.IsEditFocusable = false;

                        Canvas annotationDrawingCanvas = new Canvas()
                        {
                            Children = { textThunm }
                        };

                        // Showing the canvas in an off-screen window gives the thumb a live visual
                        // tree before the steps below run. The window is closed in the finally
                        // block.
                        window = correctTextAnnotationPagePadding(annotationDrawingCanvas);
                        // Setting IsResizing to true and then false runs the thumb's handling of
                        // that change in both directions while it is hosted in the shown window.
                        textThunm.IsResizing = true;
                        textThunm.IsResizing = false;
                        // Moves the thumb 10 units left and up inside the canvas. The canvas is
                        // then given the original width and height, so that band at the top-left
                        // lies outside it.
                        Canvas.SetLeft(textThunm, -10);
                        Canvas.SetTop(textThunm, -10);

                        // A Canvas does not size itself to its children, so its size must be set
                        // explicitly for the preview to take up space.
                        annotationDrawingCanvas.Width = textAnnoViewModel.OriginalWidth;
                        annotationDrawingCanvas.Height = textAnnoViewModel.OriginalHeight;
                        annotationDrawingCanvas.Opacity = textAnnoViewModel.Opacity;
                        ret_element = annotationDrawingCanvas;
                    }
                    catch (Exception)
                    {
                        // Only rethrows, so the cleanup in the finally block runs first.
                        throw;
                    }
                    finally
                    {
                        // The window is closed and its content cleared on both paths. After that
                        // the thumb is terminated even on success, while it stays a child of the
                        // returned canvas.
                        if (window != null)
                        {
                            closeWindow(ref window);
                        }

                        if (textThunm != null)
                        {
                            textThunm.Terminate();
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFavoriteUIElementCreatorcreateFavoriteTextAnnotationElement", "Return = {0}", ret_element);
            }

            // Null when the argument was not a CDtTextAnnotationViewModel.
            return ret_element;

        }

        /// <summary>
        /// Uses one of two layouts. A normal border hosts the thumb on a Canvas; a cloud border
        /// layers the thumb over a rectangle drawing inside a Grid. Returns null when the argument
        /// is not a text annotation view model.
        /// </summary>
        private static UIElement createFavoriteTextBoxAnnotationElement(CDtAbstractViewModel i_annotationViewModel)
        {
            UIElement ret_element = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtFavoriteUIElementCreatorcreateFavoriteTextBoxAnnotationElement", "Argument1 = {0}", i_annotationViewModel);

                CDtTextAnnotationViewModel textAnnoVM = i_annotationViewModel as CDtTextAnnotationViewModel;
                if (textAnnoVM != null)
                {
                    // Settings are read from the caller's view model, while the thumb binds to the
                    // new copy made next.
                    CDtAbstractAnnotationSettings settings = textAnnoVM.GetAnnotationSettings(false);


                    CDtTextAnnotationViewModel textAnnoViewModel = new CDtTextAnnotationViewModel(textAnnoVM.GetAnnotationDrawingInfo() as CDtTextAnnotationDrawingInfo);

                    // The line thickness is converted from points to pixels so it can offset the
                    // thumb in pixel units.
                    CDtPointToPixelConverter ptop_converter = new CDtPointToPixelConverter();
                    double lineThickness = (double)ptop_converter.Convert(settings.ShapeSettings.LineThickness, typeof(double), null, System.Globalization.CultureInfo.CurrentCulture);

                    CDtTextBoxAnnotationThumb textBoxThunm = null;
                    Window window = null;

                    try
                    {
                        textBoxThunm = new CDtTextBoxAnnotationThumb(null);
                        textBoxThunm.DataContext = textAnnoViewModel;

                        textBoxThunm.Style = Application.Current.FindResource("TextBoxAnnotationThumbBindingStyle") as Style;

                        textBoxThunm.IsRenderText = true;
                        textBoxThunm.IsEditFocusable = false;

                        // Every line type except Cloud and LargeCloud takes the canvas layout.
                        if (settings.ShapeSettings.LineType != LineTypes.Cloud && settings.ShapeSettings.LineType != LineTypes.LargeCloud)
                        {
                            Canvas annotationDrawingCanvas = new Canvas();
                            annotationDrawingCanvas.Children.Add(textBoxThunm);

                            window = correctTextAnnotationPagePadding(annotationDrawingCanvas);
                            // Offsets the thumb by -10 plus half the pixel line thickness; for
                            // example, a thickness of 4 gives -8 on both axes.
                            Canvas.SetLeft(textBoxThunm, -10 + lineThickness / 2);
                            Canvas.SetTop(textBoxThunm, -10 + lineThickness / 2);
                            // At exactly 90 or 270 degrees, width and height are swapped. For
                            // example, an original 200 by 50 becomes a 50 by 200 canvas. Any other
                            // angle keeps the original orientation.
                            if (textAnnoViewModel.RotateAngle == 90 || textAnnoViewModel.RotateAngle == 270)
                            {
                                annotationDrawingCanvas.Width = textAnnoViewModel.OriginalHeight;
                                annotationDrawingCanvas.Height = textAnnoViewModel.OriginalWidth;
                            }
                            else
                            {
                                annotationDrawingCanvas.Width = textAnnoViewModel.OriginalWidth;
                                annotationDrawingCanvas.Height = textAnnoViewModel.OriginalHeight;
                            }

                            annotationDrawingCanvas.Opacity = textAnnoViewModel.Opacity;
                            ret_element = annotationDrawingCanvas;
                        }
                        else
                        {
                            // Line and fill on the copied view model become transparent, while the
                            // rectangle drawing below still takes its colors from the settings of
                            // the original view model.
                            textAnnoViewModel.LineColor = Brushes.Transparent;
                            textAnnoViewModel.FillColor = Brushes.Transparent;
                            // The drawing uses Width and Height rather than the Original sizes
                            // used in the canvas layout.
                            DrawingImage imageSource
                                = new DrawingImage(
                                    CDtAnnotationDrawer.GetRectangleAnnotationDrawing(
                                        CDtAnnotationDrawer.GetLinePen(
                                            settings.ShapeSettings.LineColor,
                                            settings.ShapeSettings.LineThickness,
                                            settings.ShapeSettings.LinePattern),
                                        settings.ShapeSettings.CloudBezierPoints,
                                        settings.ShapeSettings.FillColor,
                                        new Rect(0, 0, textAnnoViewModel.Width, textAnnoViewModel.Height), null));

                            Image image = new Image();
                            image.Source = imageSource;
                            image.Opacity = textAnnoViewModel.Opacity;
                            // The image and the thumb share the Grid's single cell, both centered,
                            // so the thumb sits on top of the cloud outline.
                            image.VerticalAlignment = VerticalAlignment.Center;
                            image.HorizontalAlignment = HorizontalAlignment.Center;

                            Grid annotationDrawingGrid = new Grid()
                            {
                                Children = { image }
                            };

                            textBoxThunm.VerticalAlignment = VerticalAlignment.Center;
                            textBoxThunm.HorizontalAlignment = HorizontalAlignment.Center;
                            annotationDrawingGrid.Children.Add(textBoxThunm);

                            // The window is shown only after both children are in the Grid, so
                            // they are hosted together.
                            window = correctTextAnnotationPagePadding(annotationDrawingGrid);

                            // Opacity is set on both the image and the Grid, and WPF multiplies
                            // them; for example, 0.5 on each renders the image at 0.25.
                            annotationDrawingGrid.Opacity = textAnnoViewModel.Opacity;
                            ret_element = annotationDrawingGrid;
                        }
                    }
                    catch (Exception)
                    {
                        // Only rethrows, so the cleanup in the finally block still runs.
                        throw;
                    }
                    finally
                    {
                        // Closing the window also clears its content, which lets the returned
                        // element be placed in another parent.
                        if (window != null)
                        {
                            closeWindow(ref window);
                        }

                        if (textBoxThunm != null)
                        {
                            // The thumb is terminated here on both success and failure.
                            textBoxThunm.Terminate();
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFavoriteUIElementCreatorcreateFavoriteTextBoxAnnotationElement", "Return = {0}", ret_element);
            }

            return ret_element;
        }

        /// <summary>
        /// テキストメモ注釈のお気に入り要素を作成します。
        /// </summary>
        /// <param name="i_annotationViewModel">テキストメモ注釈のビューモデル</param>
        /// <returns>テキストメモ注釈のお気に入り要素</returns>
        private static UIElement createFavoriteTextMemoAnnotationElement(CDtAbstractAnnotationViewModel i_annotationViewModel)
        {
            // Stays null when the argument is not a CDtTextMemoAnnotationViewModel.
            UIElement ret_element = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtFavoriteUIElementCreatorcreateFavoriteTextMemoAnnotationElement", "Argument1 = {0}", i_annotationViewModel);

                CDtTextMemoAnnotationViewModel commentViewModel = i_annotationViewModel as CDtTextMemoAnnotationViewModel;

                if (commentViewModel != null)
                {
                    // The settings cast is not checked; the settings supply the pens, the fill
                    // color and the line type.
                    CDtTextMemoAnnotationSettings Settings = commentViewModel.GetAnnotationSettings(false) as CDtTextMemoAnnotationSettings;

                    // The text box builder changes colors on this new view model in the cloud
                    // case, so the caller's view model keeps its own colors.
                    CDtTextMemoAnnotationViewModel textMemoViewModel = new CDtTextMemoAnnotationViewModel(commentViewModel.GetAnnotationDrawingInfo() as CDtTextMemoAnnotationDrawingInfo);

                    // Filled through the out parameter with the text box's position and size
                    // relative to the annotation's X and Y.
                    Rect textBoxRect = Rect.Empty;

                    FrameworkElement textBoxElement = createFavoriteTextMemoAnnotationsTextBoxElement(
                        textMemoViewModel, Settings, out textBoxRect);

                    // The normal-state pen takes its dash pattern from the settings.
                    Pen linePen = CDtAnnotationDrawer.GetLinePen(
                        Settings.ShapeSettings.LineColor,
                        Settings.ShapeSettings.LineThickness,
                        Settings.ShapeSettings.LinePattern); // 通常時

                    // The selected-state pen keeps the color and thickness but uses an empty
                    // pattern.
                    Pen selectedLinePen = CDtAnnotationDrawer.GetLinePen(
                        Settings.ShapeSettings.LineColor,
                        Settings.ShapeSettings.LineThickness,
                        new DoubleCollection()); // 選択時

                    // Gives the text box position relative to the line origin, and the rectangle
                    // built next is the text box in line coordinates. For example, TextX 150,
                    // LineX 100, TextY 80 and LineY 60 give (50, 20), and with TextWidth 120 and
                    // TextHeight 40 the rectangle runs from (50, 20) to (170, 60).
                    Point lineRefractionPoint = new Point(
                        textMemoViewModel.TextX - textMemoViewModel.LineX,
                        textMemoViewModel.TextY - textMemoViewModel.LineY);
                    Rect lineTextBoxRect = new Rect(lineRefractionPoint, new Point(lineRefractionPoint.X + textMemoViewModel.TextWidth, lineRefractionPoint.Y + textMemoViewModel.TextHeight));

                    // Uses the first refraction point, or a new CDtPointData when the list is
                    // empty.
                    CDtPointData lineSecondPoint = textMemoViewModel.RefractionPoints.FirstOrDefault() ?? new CDtPointData();

                    Drawing lineDrawingGroup = CDtAnnotationDrawer.GetTextMemoLineAnnotationDrawing(
                        linePen,
                        selectedLinePen,
                        Settings.ShapeSettings.FillColor,
                        textMemoViewModel.StartLinePoint,
                        textMemoViewModel.StartLineType,
                        textMemoViewModel.StartLinePointSettings,
                        new Point(lineSecondPoint.X, lineSecondPoint.Y),
                        textMemoViewModel.EndLinePoint,
                        lineTextBoxRect);

                    // A DrawingImage shows its drawing from the top-left of Drawing.Bounds, which
                    // is why that offset is added back in the lines below.
                    DrawingImage imageSource = new DrawingImage(lineDrawingGroup);

                    Image lineImage = new Image();
                    lineImage.Source = imageSource;

                    // Gives the line image's position relative to the annotation origin, including
                    // the bounds offset. For example, LineX 100, X 90 and Bounds.X -5 give 5.
                    double lineDefX = textMemoViewModel.LineX - textMemoViewModel.X + lineDrawingGroup.Bounds.X;
                    double lineDefY = textMemoViewModel.LineY - textMemoViewModel.Y + lineDrawingGroup.Bounds.Y;
                    double textDefX;
                    double textDefY;
                    // Set only for cloud borders, where the text position comes from the builder's
                    // drawing bounds rather than from TextX and TextY.
                    bool isMarginSetting = false;
                    if (Settings.ShapeSettings.LineType == LineTypes.Cloud || Settings.ShapeSettings.LineType == LineTypes.LargeCloud)
                    {
                        textDefX = textBoxRect.X;
                        textDefY = textBoxRect.Y;
                        isMarginSetting = true;
                    }
                    else
                    {
                        textDefX = textMemoViewModel.TextX - textMemoViewModel.X;
                        textDefY = textMemoViewModel.TextY - textMemoViewModel.Y;
                    }

                    // When the line starts left of the text and also left of 0, both the line and
                    // the text move right by that amount. For example, lineDefX -12 moves both by
                    // 12, so the line starts at 0. Otherwise only a cloud text box with a negative
                    // X is moved.
                    if (lineDefX < textDefX)
                    {
                        if (lineDefX < 0)
                        {
                            double marginValue = Math.Abs(lineDefX);
                            textBoxRect.X = textBoxRect.X + marginValue;
                            lineDefX = lineDefX + marginValue;
                        }
                    }
                    else
                    {
                        if (isMarginSetting && textBoxRect.X < 0)
                        {
                            double marginValue = Math.Abs(textBoxRect.X);
                            textBoxRect.X = textBoxRect.X + marginValue;
                            lineDefX = lineDefX + marginValue;
                        }
                    }

                    // Applies the same rule as the horizontal shift on the Y axis, so nothing that
                    // is moved keeps a negative top.
                    if (lineDefY < textDefY)
                    {
                        if (lineDefY < 0)
                        {
                            double marginValue = Math.Abs(lineDefY);
                            textBoxRect.Y = textBoxRect.Y + marginValue;
                            lineDefY = lineDefY + marginValue;
                        }
                    }
                    else
                    {
                        if (isMarginSetting && textBoxRect.Y < 0)
                        {
                            double marginValue = Math.Abs(textBoxRect.Y);
                            textBoxRect.Y = textBoxRect.Y + marginValue;
                            lineDefY = lineDefY + marginValue;
                        }
                    }

                    // The line image is added first.
                    Canvas annotationDrawingCanvas = new Canvas()
                    {
                        Children = { lineImage }
                    };

                    Canvas.SetLeft(lineImage, lineDefX);
                    Canvas.SetTop(lineImage, lineDefY);

                    // The text element is added after the line, so it is drawn above it in the
                    // canvas.
                    annotationDrawingCanvas.Children.Add(textBoxElement);
                    Canvas.SetLeft(textBoxElement, textBoxRect.X);
                    Canvas.SetTop(textBoxElement, textBoxRect.Y);

                    // Takes the union of the text box rectangle and the line drawing rectangle,
                    // both in canvas coordinates after the shifts.
                    Rect canvasLineRect = new Rect(textBoxRect.X, textBoxRect.Y, textBoxRect.Width, textBoxRect.Height);
                    Rect canvasTextRect = new Rect(lineDefX, lineDefY, lineDrawingGroup.Bounds.Width, lineDrawingGroup.Bounds.Height);
                    Rect canvasRect = Rect.Union(canvasLineRect, canvasTextRect);

                    // Using Right and Bottom makes the canvas reach from 0 to the furthest edge;
                    // for example, a union from X 12 to X 200 gives a width of 200.
                    annotationDrawingCanvas.Width = canvasRect.Right;
                    annotationDrawingCanvas.Height = canvasRect.Bottom;
                    annotationDrawingCanvas.Opacity = textMemoViewModel.Opacity;
                    ret_element = annotationDrawingCanvas;

                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFavoriteUIElementCreatorcreateFavoriteTextMemoAnnotationElement", "Return = {0}", ret_element);
            }

            // Null when the argument was not a text memo view model.
            return ret_element;
        }

        /// <summary>
        /// ポリゴンアノテーションのお気に入り要素を生成します。
        /// </summary>
        /// <param name="i_favoriteAnnotationViewModel">ポリゴンのビューモデル</param>
        /// <returns>ポリゴンのお気に入り要素</returns>
        private static UIElement createFavoritePolygonElement(CDtAbstractAnnotationViewModel i_favoriteAnnotationViewModel)
        {
            // The "as" cast is not checked, so the argument must be a polygon view model.
            CDtPolygonAnnotationViewModel favoriteVm
                = i_favoriteAnnotationViewModel as CDtPolygonAnnotationViewModel;

            // The settings must be CDtShapeAnnotationSettings; they supply the pen, the cloud
            // points and the fill.
            CDtShapeAnnotationSettings settings
                = favoriteVm.GetAnnotationSettings(false) as CDtShapeAnnotationSettings;

            Pen linePen = CDtAnnotationDrawer.GetLinePen(
                settings.ShapeSettings.LineColor,
                settings.ShapeSettings.LineThickness,
                settings.ShapeSettings.LinePattern);

            // Each vertex is copied into a WPF Point in the same order, which defines the outline.
            PointCollection points = new PointCollection(
                favoriteVm.VertexPoints.Select(vertex => new Point(vertex.X, vertex.Y)));

            DrawingImage imageSource
                = new DrawingImage(
                    CDtAnnotationDrawer.GetPolygonAnnotationDrawing(
                        linePen,
                        settings.ShapeSettings.CloudBezierPoints,
                        settings.ShapeSettings.FillColor,
                        points,
                        null,
                        true,
                        // closed and with mitered joins, as CDtPolygonAnnotationViewModel draws it
                        true
                        ));

            // お気に入りアノテーションの生成
            Image polygonAnnotation = new Image()
            {
                Source = imageSource,
                Opacity = favoriteVm.Opacity
            };

            // Opacity goes on the Image, as for the other drawing-based previews.
            return polygonAnnotation;
        }

        /// <summary>
        /// ポリラインアノテーションのお気に入り要素を生成します。
        /// </summary>
        /// <param name="i_lineAnnotationViewModel">ポリラインのビューモデル</param>
        /// <returns>ポリラインのお気に入り要素</returns>
        private static UIElement createFavoritePolylineElement(CDtLineAnnotationViewModel i_lineAnnotationViewModel)
        {
            // ビューモデルの取得
            CDtLineAnnotationViewModel line_anno_vm = i_lineAnnotationViewModel;
            // The settings cast is not checked, so they must be CDtLineAnnotationSettings.
            CDtLineAnnotationSettings Settings = line_anno_vm.GetAnnotationSettings(false) as CDtLineAnnotationSettings;
            // ペンの作成
            Pen linePen = CDtAnnotationDrawer.GetLinePen(
                Settings.ShapeSettings.LineColor,
                Settings.ShapeSettings.LineThickness,
                Settings.ShapeSettings.LinePattern); // 通常時
            // The selected pen keeps the color and thickness, with an empty pattern.
            Pen selectedLinePen = CDtAnnotationDrawer.GetLinePen(
                Settings.ShapeSettings.LineColor,
                Settings.ShapeSettings.LineThickness,
                new DoubleCollection()); // 選択時

            // Points run from the start point, through each refraction point in order, to the end
            // point; one refraction point gives three points.
            PointCollection points = new PointCollection();
            points.Add(line_anno_vm.StartLinePoint);
            foreach (CDtPointData item in line_anno_vm.RefractionPoints)
            {
                points.Add(new Point(item.X, item.Y));
            }
            points.Add(line_anno_vm.EndLinePoint);

            // 描画元の作成
            DrawingImage imageSource
                = new DrawingImage(
                    CDtAnnotationDrawer.GetPolylineAnnotationDrawing(
                        linePen,
                        selectedLinePen,
                        Settings.ShapeSettings.FillColor,
                        points,
                        line_anno_vm.StartLineType,
                        line_anno_vm.StartLinePointSettings,
                        line_anno_vm.EndLineType,
                        line_anno_vm.EndLinePointSettings,
                        false));

            // お気に入りアノテーションの生成
            Image lineAnnotation = new Image()
            {
                Source = imageSource,
                Opacity = line_anno_vm.Opacity
            };

            // Opacity is taken from the view model and set on the Image.
            return lineAnnotation;
        }

        /// <summary>
        /// インク注釈を作成します。
        /// </summary>
        /// <param name="i_inkAnnotationViewModel">インク注釈のビューモデル</param>
        /// <returns>インク注釈のお気に入り要素</returns>
        private static UIElement createFavoriteInkElement(CDtInkAnnotationViewModel i_inkAnnotationViewModel)
        {
            // 設定の取得
            CDtShapeAnnotationSettings Settings
                = i_inkAnnotationViewModel.GetAnnotationSettings(false) as CDtShapeAnnotationSettings;
            // ペンの作成
            Pen linePen = CDtAnnotationDrawer.GetLinePen(
                Settings.ShapeSettings.LineColor,
                Settings.ShapeSettings.LineThickness,
                Settings.ShapeSettings.LinePattern); // 通常時

            //入力点の設定
            IList<PointCollection> inkPointsList = new List<PointCollection>();
            // Each stroke's InkPoints become their own PointCollection, so the list keeps one
            // entry per stroke in stroke order.
            foreach (CDtInkStroke ite_inkStroke in i_inkAnnotationViewModel.InkStrokes)
            {
                PointCollection inkPoints = new PointCollection(ite_inkStroke.InkPoints);
                inkPointsList.Add(inkPoints);
            }

            // おきにいりアノテーションの生成
            Image inkAnnotation = new Image();

            //入力点がある場合、図形の生成
            if (0 < inkPointsList.Count)
            {
                // Passed to the drawer as its highlighter argument.
                bool highlighter = false;
                // The first stroke alone decides whether the whole ink is drawn from Bezier points.
                if (i_inkAnnotationViewModel.InkStrokes[0].InkType == InkTypes.Bezier)
                {
                    highlighter = true;
                }

                // The two trailing null arguments are passed unchanged to the ink drawer.
                DrawingImage imageSource
                    = new DrawingImage(
                        CDtAnnotationDrawer.GetInkAnnotationDrawing(
                            linePen,
                            inkPointsList,
                            highlighter,
                            null,
                            null));

                inkAnnotation.Source = imageSource;
                inkAnnotation.Opacity = i_inkAnnotationViewModel.Opacity;
            }

            // With no strokes, this returns an Image without a Source or opacity rather than null.
            return inkAnnotation;
        }

        /// <summary>
        /// メモ注釈のテキストボックス要素を取得します。
        /// </summary>
        /// <param name="i_commentViewModel">注釈情報</param>
        /// <param name="i_commentSettings">注釈設定情報</param>
        /// <param name="o_textBoxRect">矩形情報</param>
        /// <returns>作成された要素</returns>
        private static FrameworkElement createFavoriteTextMemoAnnotationsTextBoxElement(CDtTextMemoAnnotationViewModel i_commentViewModel, CDtTextMemoAnnotationSettings i_commentSettings, out Rect o_textBoxRect)
        {
            // The out rectangle stays Rect.Empty if building fails before its final assignment.
            FrameworkElement ret_element = null;
            o_textBoxRect = Rect.Empty;
            Window commentWindow = null;
            CDtTextBoxAnnotationThumb textBoxThunm = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtFavoriteUIElementCreator.createFavoriteTextMemoAnnotationsTextBoxElement", "Argument1 = {0} : Argument2 = {1}", i_commentViewModel, i_commentSettings);
                // The thumb binds directly to the view model passed in, which the text memo
                // builder created as a copy.
                textBoxThunm = new CDtTextBoxAnnotationThumb(null);
                textBoxThunm.DataContext = i_commentViewModel;

                textBoxThunm.Style = Application.Current.FindResource("TextMemoTextBoxAnnotationThumbBindingStyle") as Style;

                textBoxThunm.IsRenderText = true;
                textBoxThunm.IsEditFocusable = false;

                // The pixel thickness decides how much margin is placed around the text box.
                CDtPointToPixelConverter ptop_converter = new CDtPointToPixelConverter();
                double lineThickness = (double)ptop_converter.Convert(i_commentSettings.ShapeSettings.LineThickness, typeof(double), null, System.Globalization.CultureInfo.CurrentCulture);
                double marginValue = 0;
                // The margin is 10 minus the thickness when the thickness is below 10, otherwise
                // 0. For example, a thickness of 4 gives 6, and 12 gives 0.
                if (lineThickness < 10)
                {
                    marginValue = 10 - lineThickness;
                }

                // The rectangle starts the margin further left and up and is the margin wider and
                // taller. For example, TextX 150, X 100 and margin 6 give 44, and OriginalWidth
                // 200 gives 206.
                double defTextX = i_commentViewModel.TextX - i_commentViewModel.X - marginValue;
                double defTextY = i_commentViewModel.TextY - i_commentViewModel.Y - marginValue;
                double defTextWidth = i_commentViewModel.OriginalWidth + marginValue;
                double defTextHeight = i_commentViewModel.OriginalHeight + marginValue;
                // In the cloud case the thumb's own line and fill are cleared, and a cloud
                // rectangle drawn from the settings is placed behind it.
                if (i_commentSettings.ShapeSettings.LineType == LineTypes.Cloud || i_commentSettings.ShapeSettings.LineType == LineTypes.LargeCloud)
                {
                    i_commentViewModel.LineColor = Brushes.Transparent;
                    i_commentViewModel.FillColor = Brushes.Transparent;
                    DrawingImage imageSource
                        = new DrawingImage(
                            CDtAnnotationDrawer.GetRectangleAnnotationDrawing(
                                CDtAnnotationDrawer.GetLinePen(
                                    i_commentSettings.ShapeSettings.LineColor,
                                    i_commentSettings.ShapeSettings.LineThickness,
                                    i_commentSettings.ShapeSettings.LinePattern),
                                i_commentSettings.ShapeSettings.CloudBezierPoints,
                                i_commentSettings.ShapeSettings.FillColor,
                                new Rect(0, 0, i_commentViewModel.Width, i_commentViewModel.Height), null));

                    Image image = new Image();
                    image.Source = imageSource;
                    image.Opacity = i_commentViewModel.Opacity;
                    image.VerticalAlignment = VerticalAlignment.Center;
                    image.HorizontalAlignment = HorizontalAlignment.Center;

                    Grid annotationDrawingGrid = new Grid()
                    {
                        Children = { image }
                    };

                    textBoxThunm.VerticalAlignment = VerticalAlignment.Center;
                    textBoxThunm.HorizontalAlignment = HorizontalAlignment.Center;
                    annotationDrawingGrid.Children.Add(textBoxThunm);

                    // For clouds, the text rectangle is replaced by the drawing's bounds relative
                    // to X and Y and by the image source size, so the margin values above are not
                    // used.
                    defTextX = imageSource.Drawing.Bounds.X - i_commentViewModel.X;
                    defTextY = imageSource.Drawing.Bounds.Y - i_commentViewModel.Y;
                    defTextWidth = image.Source.Width;
                    defTextHeight = image.Source.Height;

                    ret_element = annotationDrawingGrid;
                }
                else
                {
                    // In the non-cloud case the thumb itself is the element returned.
                    ret_element = textBoxThunm;

                    // A remainder of 90 matches 90 and 270, which swap width and height; for
                    // example, 270 % 180 is 90. A negative angle such as -90 gives -90 and is not
                    // swapped.
                    if (i_commentViewModel.RotateAngle % 180 == 90)
                    {
                        double temp = defTextWidth;
                        defTextWidth = defTextHeight;
                        defTextHeight = temp;
                    }
                }

                // The element is hosted in the off-screen window before the rectangle is stored,
                // and the window is closed in the finally block.
                commentWindow = correctTextAnnotationPagePadding(ret_element);
                o_textBoxRect = new Rect(defTextX, defTextY, defTextWidth, defTextHeight);
            }
            catch (Exception)
            {
                // The thumb is terminated only on failure; on success the caller receives it still
                // live.
                if (textBoxThunm != null)
                {
                    textBoxThunm.Terminate();
                }
                throw;
            }
            finally
            {
                if (commentWindow != null)
                {
                    // The window is closed and its content cleared on both paths, so the returned
                    // element has no window parent.
                    closeWindow(ref commentWindow);
                }
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFavoriteUIElementCreator.createFavoriteTextMemoAnnotationsTextBoxElement", "Return = {0} : Result1 = {1}", ret_element, o_textBoxRect);
            }

            return ret_element;
        }

        /// <summary>
        /// Creates a borderless window at -1000, -1000 that sizes to its content, is not activated
        /// and has no taskbar entry. It sets the element as its content and shows it. The caller
        /// must later pass the window to closeWindow.
        /// </summary>
        private static Window correctTextAnnotationPagePadding(UIElement i_uielement)
        {
            Window ret_window = new Window()
            {
                Content = i_uielement,
                Width = 0,
                Height = 0,
                Left = -1000,
                Top = -1000,
                WindowStyle = WindowStyle.None,
                SizeToContent = SizeToContent.WidthAndHeight,
                ShowActivated = false,
                ShowInTaskbar = false
            };
            // Show is called before the window is returned, so the element is already hosted when
            // the caller continues.
            ret_window.Show();

            return ret_window;
        }

        /// <summary>
        /// Closes the window and clears its Content so the element loses its window parent and can
        /// be added to another panel. The ref variable is then set to null, which clears the
        /// caller's reference as well.
        /// </summary>
        private static void closeWindow(ref Window io_window)
        {
            io_window.Close();
            io_window.Content = null;
            io_window = null;
        }
    }
}
