/*
 * Turns annotation view models into favorite-annotation data and preview images, and turns stored
 * favorite data back into view models. CreateFavoriteAnnotationChildData hands a view model to the
 * nested builder, which copies its geometry, text and type-specific points into a
 * CDtFavoriteAnnotationChildData. For previews, layoutAnnotationElement builds one UI element per
 * view model, places it on a Canvas and unions the placed rectangles. createFavoriteLayoutCanvas
 * then shifts the children toward the origin and scales the canvas down to the requested width.
 * The canvas is rendered through an off-screen Window into a bitmap, which is either returned or
 * saved as a PNG in the favorite's data folder, and the text thumbs are terminated afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.Editor.Annotation.FileControl.Common;
using Selnevel.elroVo.Editor.Annotation.FileControl.Favorite;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    using Image = System.Windows.Controls.Image;
    /// <summary>
    /// アノテーション情報作成クラスです
    /// </summary>
    public static class CDtFavoriteAnnotationDataCreator
    {
        /// <summary>
        /// Prefix for the method names passed to the logger. The nested builder declares its own
        /// constant with the same name, which hides this one inside it.
        /// </summary>
        private const string CLASS_NAME = "CDtFavoriteAnnotationDataCreator";

        /// <summary>
        /// 指定したアノテーションがお気に入りに登録できるかを返します
        /// </summary>
        /// <param name="i_registerType">登録タイプ</param>
        /// <returns>true:登録できる</returns>
        internal static bool CanRegisterFavoriteAnnotationType(AnnotationTypes i_registerType)
        {
            // Starts as true, so only the eight types listed in the switch are refused. Any
            // AnnotationTypes value not named there is allowed.
            var ret = true;
            try
            {
                // Each internal method here writes a start entry and then an end entry in its
                // finally block. The end entry, with the current return value, is therefore logged
                // even when an exception escapes. Most private helpers use the LogLocal variants
                // instead.
                CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_registerType);
                // The listed cases fall through to one shared branch. There is no default, so
                // unlisted types leave ret untouched.
                switch (i_registerType)
                {
                    case AnnotationTypes.Unknown:           //  不正値
                    case AnnotationTypes.FileAttachment:               //  URLアノテーション
                    case AnnotationTypes.Link:              //  リンクアノテーション
                    case AnnotationTypes.Sound:          //  バーコードアノテーション
                    case AnnotationTypes.Movie:          //  日時アノテーション
                    case AnnotationTypes.Screen:         //  自動テキストアノテーション
                    case AnnotationTypes.PrintMark:     //  ヘッダーフッターアノテーション
                    case AnnotationTypes.Redact:         //  透かしアノテーション
                        ret = false;
                        break;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// お気に入りアノテーションチャイルドを作成する
        /// </summary>
        /// <param name="i_viewModel">作成対象ビューモデル</param>
        /// <param name="i_favoriteAnnotationID">お気に入りアノテーションID</param>
        /// <returns>お気に入りアノテーションチャイルド情報</returns>
        internal static CDtFavoriteAnnotationChildData CreateFavoriteAnnotationChildData(CDtAbstractAnnotationViewModel i_viewModel, string i_favoriteAnnotationID)
        {
            CDtFavoriteAnnotationChildData ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_viewModel, i_favoriteAnnotationID);
                // Adds only logging around the nested builder, which does all the work.
                ret = CDtFavoriteAnnotationChildDataBuilder.CreateFavoriteAnnotationChildData(i_viewModel, i_favoriteAnnotationID);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// ビューモデルからお気に入りアノテーションのボタンイメージファイルを作成する
        ///  ※注意 お気に入りアノテーションファイルを作成した後に呼び出すこと
        /// </summary>
        /// <param name="i_favoriteAnnotationID">お気に入りアノテーションID</param>
        /// <param name="i_sortedViewModelList">ViewModelリスト</param>
        /// <param name="i_size">イメージのサイズ</param>
        /// <returns>作成したボタンイメージファイル名(FileNameのみ)</returns>
        internal static string CreateFavoriteButtonImage(string i_favoriteAnnotationID, IList<CDtAbstractAnnotationViewModel> i_sortedViewModelList, Size i_size)
        {
            var ret = string.Empty;
            // Declared outside the try so the finally block can hand it to
            // TerminateTextAnnotationThumb. If createFavoriteLayoutCanvas throws, it is still null
            // at that point.
            Canvas favoriteLayoutCanvas = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_favoriteAnnotationID, i_sortedViewModelList);

                // The canvas is laid out, shifted and scaled to i_size first. The same canvas
                // object is then rendered and written to disk, so its Width and Height at that
                // moment decide the pixel size of the saved PNG.
                favoriteLayoutCanvas = createFavoriteLayoutCanvas(i_sortedViewModelList, i_size);
                // Returns whatever createFavoriteAnnotationGarallyImage returns: the result of
                // Path.Combine on the favorite's data folder and the button image file name.
                ret = createFavoriteAnnotationGarallyImage(favoriteLayoutCanvas, i_favoriteAnnotationID);
            }
            finally
            {
                // Runs on success and failure alike, after rendering, so the text annotation
                // thumbs created for the layout are terminated once the canvas is no longer
                // needed.
                CDtFavoriteUIElementCreator.TerminateTextAnnotationThumb(favoriteLayoutCanvas);
                CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// ビューモデルからお気に入りリボンボタンに表示するイメージを作成する
        /// </summary>
        /// <param name="i_sortedViewModelList">ViewModelリスト</param>
        /// <param name="i_imageSize">イメージのサイズ</param>
        /// <returns>作成したボタンイメージ</returns>
        internal static ImageSource CreateFavoriteImage(IList<CDtAbstractAnnotationViewModel> i_sortedViewModelList, Size i_imageSize)
        {
            ImageSource ret = null;
            Canvas favoriteCanvas = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_sortedViewModelList, i_imageSize);

                // Uses the same layout and scaling as CreateFavoriteButtonImage, but the result
                // stays in memory as a BitmapSource and nothing is written to disk.
                favoriteCanvas = createFavoriteLayoutCanvas(i_sortedViewModelList, i_imageSize);

                ret = createFrameworkElementToBitmapSource(favoriteCanvas);
            }
            finally
            {
                // RenderTargetBitmap holds a rendered snapshot, so terminating the thumbs
                // afterwards does not change the returned image.
                CDtFavoriteUIElementCreator.TerminateTextAnnotationThumb(favoriteCanvas);
                CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// アノテーションビューモデルをお気に入りの表示用にレイアウトする
        /// </summary>
        /// <param name="i_sortedViewModelList">レイアウト対象データ</param>
        /// <param name="io_favoriteLayoutCanvas">お気に入りアノテーションのレイアウト格納先</param>
        /// <returns>レイアウト結果の領域</returns>
        internal static Rect CreateFavoriteElement(IList<CDtAbstractAnnotationViewModel> i_sortedViewModelList, Canvas io_favoriteLayoutCanvas)
        {
            Rect layoutResultRect = Rect.Empty;
            var workFavoriteCanvas = io_favoriteLayoutCanvas;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_sortedViewModelList, io_favoriteLayoutCanvas);

                // Places the elements into the caller's canvas at their unshifted positions.
                // Unlike createFavoriteLayoutCanvas, no offset or scaling is applied, so the
                // returned rectangle may start away from (0,0) while the canvas is sized only to
                // its width and height.
                layoutResultRect = layoutAnnotationElement(i_sortedViewModelList, workFavoriteCanvas);
                // Example: elements spanning (40,30) to (140,90) give a rectangle with X 40, Y 30,
                // Width 100 and Height 60. The canvas becomes 100 by 60 even though the children
                // sit at Left 40 and Top 30.
                workFavoriteCanvas.Width = layoutResultRect.Width;
                workFavoriteCanvas.Height = layoutResultRect.Height;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", layoutResultRect);
            }
            return layoutResultRect;
        }

        /// <summary>
        /// Rebuilds view models from stored favorite data in three passes over one list. The
        /// favorite is converted to drawing info, each entry goes to PDF annotation info and back
        /// to drawing info, and each result becomes a view model. The output order follows the
        /// converter's list, and the returned list is a new List even when nothing is converted.
        /// </summary>
        internal static IList<CDtAbstractAnnotationViewModel> ConvertFavoriteAnnotationToAnnotationViewModel(CDtFavoriteAnnotationData i_favoriteData)
        {
            List<CDtAbstractAnnotationViewModel> ret = new List<CDtAbstractAnnotationViewModel>();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_favoriteData);
                // The second argument is an empty string. The returned list is later cleared and
                // refilled, so it must be a list that supports Clear and Add.
                IList<CDtAbstractAnnotationDrawingInfo> drawingInfo = CDtDrawingInfoConverter.ConvertFavoriteToDrawingInfo(i_favoriteData, string.Empty);

                // avoid unexpected annotation display order
                IList<CDtAbstractAnnotationInfo> abstractAnnotationInfoList = new List<CDtAbstractAnnotationInfo>();

                foreach (CDtAbstractAnnotationDrawingInfo tempDrawingInfo in drawingInfo)
                {
                    // Every entry gets the same ZIndex of 0 before conversion to PDF annotation
                    // info, so the stacking values stored in the favorite are not carried over.
                    tempDrawingInfo.ZIndex = 0;
                    abstractAnnotationInfoList.Add(CDtAnnotationInfoConverter.ConvertToPDFAnnotationInfo(tempDrawingInfo));
                }
                // The converter's list is emptied and reused as the output of the round trip. From
                // here on it holds the converted-back drawing info rather than the original
                // entries.
                drawingInfo.Clear();

                foreach (CDtAbstractAnnotationInfo pdfAnnotationInfo in abstractAnnotationInfoList)
                {
                    CDtAbstractAnnotationDrawingInfo  annotationDrawingInfo = CDtAnnotationInfoConverter.ConvertToAnnotationDrawingInfo(pdfAnnotationInfo);

                    // ShapeSettings is read for every entry without a null check, so each
                    // converted drawing info must carry shape settings.
                    if (annotationDrawingInfo.ShapeSettings.LineType == LineTypes.Cloud ||
                        annotationDrawingInfo.ShapeSettings.LineType == LineTypes.LargeCloud)
                    {
                        // For the two cloud line types, bezier points are derived from the PDF
                        // annotation info and stored on the shape settings. A null result leaves
                        // the settings as they were converted.
                        IList<System.Windows.Point> cloudPoints = CDtPdfAnnotationIF.GetCloudBezierPoints(pdfAnnotationInfo);

                        if (cloudPoints != null)
                        {
                            annotationDrawingInfo.ShapeSettings.SetCloudBezierPoints(cloudPoints);
                        }
                    }
                    drawingInfo.Add(annotationDrawingInfo);
                }

                foreach (CDtAbstractAnnotationDrawingInfo viewModelData in drawingInfo)
                {
                    // Creates one view model per drawing info and appends them in the same order,
                    // so index i of the result matches index i of the round-tripped drawing info.
                    CDtAbstractAnnotationViewModel resultViewModel = CDtAnnotationDataCreator.CreateAnnotationViewModel(viewModelData);
                    ret.Add(resultViewModel);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// 指定したアノテーションを表示したレイアウトCanvasを作成する
        /// </summary>
        /// <param name="i_sortedViewModelList">Z-Index順にソートしたViewModelリスト</param>
        /// <param name="i_size">イメージのサイズ</param>
        /// <returns>作成したCanvasを返します</returns>
        private static Canvas createFavoriteLayoutCanvas(IList<CDtAbstractAnnotationViewModel> i_sortedViewModelList, Size i_size)
        {
            // レイアウト用Canvasを作成
            Canvas favoriteLayoutCanvas = new Canvas();
            
            // The canvas is first filled and measured by layoutAnnotationElement, then shifted
            // and, if needed, scaled down. Its final Width and Height become the bitmap size used
            // later.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_sortedViewModelList, i_size);
                
                // 作成されるCanvasのサイズを算出
                var layoutResultRect = layoutAnnotationElement(i_sortedViewModelList, favoriteLayoutCanvas);

                // 左端と上端の座標がCanvasの適切な位置に表示されていないので、適切な位置になるように移動する
                foreach (UIElement child in favoriteLayoutCanvas.Children)
                {
                    // These are the positions layoutAnnotationElement set with Canvas.SetLeft and
                    // SetTop, so they are numbers and not NaN.
                    double left = Canvas.GetLeft(child);
                    double top = Canvas.GetTop(child);

                    // Every child moves by the same amount, which puts the union's top-left corner
                    // at (1,1). Example: a union X of 50 and a child Left of 70 give 70 - (50 - 1)
                    // = 21, and a child at the union's edge moves from 50 to 1.
                    left -= layoutResultRect.X - 1; //1はCanvasの表示サイズ計算で2px加算しているので、これで打ち消しておく
                    top -= layoutResultRect.Y - 1;
                    Canvas.SetLeft(child, left);
                    Canvas.SetTop(child, top);
                }

                // サイズ修正 端が切れないように 3px足す
                double width = layoutResultRect.Width + 3;
                // Example: a union of 100 by 40 gives a canvas of 103 by 43. The content then
                // spans 1 to 101 horizontally, leaving one pixel on the left and two on the right.
                double height = layoutResultRect.Height + 3;

                //レイアウト結果が指定サイズに収まっていない場合は、倍率調整を行う
                double ratio = i_size.Width / Math.Max(width, height);
                // The ratio compares i_size.Width alone with the larger side, so i_size.Height is
                // not consulted. A ratio of 1 or more leaves the canvas at its natural size, so
                // small layouts are never enlarged. Example: i_size.Width 32 and a canvas of 103
                // by 43 give 32 / 103, about 0.311, for a result of 32 by about 13.4.
                if (ratio < 1)
                {
                    // ratio調整後に1ピクセル未満になる場合は、1ピクセルまで大きくする
                    {
                        // Example: a canvas of 1000 by 3 with i_size.Width 32 gives a ratio of
                        // 0.032 and a short side of 0.096. The ratio then becomes 0.032 / 0.096,
                        // about 0.333, so the short side is exactly 1 and the long side is about
                        // 333, beyond i_size.Width.
                        double resizeWidth = width * ratio;
                        double resizeHeight = height * ratio;
                        double minResizedNumber = Math.Min(resizeWidth, resizeHeight);

                        if (minResizedNumber < 1)
                        {
                            ratio = ratio * (1 / minResizedNumber);
                        }
                    }

                    // RenderTransform scales only the rendering, not the layout, which is why
                    // Width and Height are multiplied by the same ratio below. The canvas keeps
                    // the default RenderTransformOrigin of (0,0), so scaling holds the top-left
                    // corner in place.
                    ScaleTransform scaleTransform = new ScaleTransform();

                    scaleTransform.ScaleX = ratio;
                    scaleTransform.ScaleY = ratio;
                    favoriteLayoutCanvas.RenderTransform = scaleTransform;

                    width = width * ratio;
                    height = height * ratio;
                }

                // createFrameworkElementToBitmapSource turns these two values into the bitmap's
                // pixel size, so they are set here for both the scaled and unscaled cases.
                favoriteLayoutCanvas.Width = width;
                favoriteLayoutCanvas.Height = height;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", favoriteLayoutCanvas);
            }
            return favoriteLayoutCanvas;
        }
        
        /// <summary>
        /// 指定したアノテーションのViewModelをCanvasにレイアウトする
        /// </summary>
        /// <param name="i_annotationViewModelList">アノテーションViewModelリスト</param>
        /// <param name="io_layoutCanvas">Canvas</param>
        /// <returns>レイアウトした領域を返します</returns>
        private static Rect layoutAnnotationElement(IList<CDtAbstractAnnotationViewModel> i_annotationViewModelList, Canvas io_layoutCanvas)
        {
            // Rect.Empty marks that nothing has been placed yet. The first element created sets
            // the rectangle, and later ones are unioned into it. If the list is empty or every
            // element fails, Rect.Empty is returned.
            Rect layoutResultRect = Rect.Empty;
            
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_annotationViewModelList, io_layoutCanvas);
                
                // Children are added in list order, so unless their Panel.ZIndex differs, later
                // annotations render above earlier ones.
                foreach (CDtAbstractAnnotationViewModel info in i_annotationViewModelList)
                {
                    UIElement annotationElement = CDtFavoriteUIElementCreator.CreateFavoriteAnnotationElement(info);
                    
                    //アノテーションに表示する画像の作成に失敗した場合は、アノテーションを表示しない
                    if (annotationElement != null)
                    {
                        // These view-model values stand unless a case below replaces them. Types
                        // with no case, and ellipse, highlight or rectangle annotations with other
                        // line types, keep the view model's rectangle as is.
                        var width = info.Width;
                        var height = info.Height;
                        var x = info.X;
                        var y = info.Y;

                        // Null when the element is not a Grid. Only the image, signature, stamp
                        // and rectangle cases use it, so those elements must be Grids.
                        Grid grid = annotationElement as Grid;

                        switch (info.AnnotationType)
                        {
                            // The offset here is relative: the drawing's bounds X and Y are added
                            // to the view model's position, while the size comes from the drawing
                            // image.
                            case AnnotationTypes.Line:
                                {
                                    //Thumb側のキャンバスの設定は[Width,Height,X,Y]="[NaN,NaN,0,0]"となっているので、Thumbの設定値を使用する
                                    //描画する図形の線幅分大きい所から図形が描かれるので、ここで補正を行う。
                                    var bounds = getDrawingImageBounds(annotationElement);
                                    x += bounds.X;
                                    y += bounds.Y;
                                    width = bounds.Width;
                                    height = bounds.Height;
                                }
                                break;

                            // The memo's rectangle is computed in absolute coordinates and
                            // replaces all four values.
                            case AnnotationTypes.TextMemo:
                                {
                                    //Thumb内のキャンバスサイズは[100,100]固定になっているので、Image表示の領域を作成して使用する
                                    var bounds = getAdjustedFavoriteTextMemoAnnotationRect(annotationElement, info);
                                    x = bounds.X;
                                    y = bounds.Y;
                                    width = bounds.Width;
                                    height = bounds.Height;
                                }
                                break;

                            // Only a scale is applied, and position and size stay those of the
                            // view model. The origin of (0,0) keeps the grid's top-left corner at
                            // that position while it shrinks or grows to fit.
                            case AnnotationTypes.Image:
                            case AnnotationTypes.Signature:
                            case AnnotationTypes.Stamp:
                                {
                                    Grid workGrid = grid;
                                    ScaleTransform transform = getStampScaleTransform(info, workGrid);
                                    workGrid.RenderTransformOrigin = new Point(0, 0);
                                    workGrid.RenderTransform = transform;
                                }
                                break;

                            // For the two cloud line types, the drawing image's bounds are taken
                            // as the absolute position and size. Other line types keep the view
                            // model's rectangle.
                            case AnnotationTypes.Ellipse:
                            case AnnotationTypes.Highlight:
                                // FDI_DTM00860000対応: はみ出し処理
                                if (info.LineType == LineTypes.Cloud ||
                                    info.LineType == LineTypes.LargeCloud)
                                {
                                    var bounds = getDrawingImageBounds(annotationElement);
                                    x = bounds.X;
                                    y = bounds.Y;
                                    width = bounds.Width;
                                    height = bounds.Height;
                                }
                                break;

                            // Follows the same cloud rule as the ellipse case, but the drawing
                            // image is the Grid's first child rather than the element itself.
                            case AnnotationTypes.RectAngle:
                                // FDI_DTM00860000対応: はみ出し処理
                                if (info.LineType == LineTypes.Cloud ||
                                    info.LineType == LineTypes.LargeCloud)
                                {
                                    var bounds = getDrawingImageBounds(grid.Children[0]);
                                    x = bounds.X;
                                    y = bounds.Y;
                                    width = bounds.Width;
                                    height = bounds.Height;
                                }
                                break;

                            case AnnotationTypes.Polygon:
                                {
                                    // Requires a CDtPolygonAnnotationViewModel whose settings are
                                    // CDtShapeAnnotationSettings. If either cast fails, the
                                    // line-type check below throws a NullReferenceException.
                                    CDtShapeAnnotationSettings polygonSettings = (info as CDtPolygonAnnotationViewModel).GetAnnotationSettings(false) as CDtShapeAnnotationSettings;
                                    //Thumb側のキャンバスの設定は[Width,Height,X,Y]="[NaN,NaN,0,0]"となっているので、Thumbの設定値を使用する
                                    //描画する図形の線幅分大きい所から図形が描かれるので、ここで補正を行う。
                                    var bounds = getDrawingImageBounds(annotationElement);

                                    //雲の線種の場合は画像の位置をそのまま使用する
                                    //それ以外の線種の場合は、「+= 」　です。
                                    if (polygonSettings.ShapeSettings.LineType == LineTypes.Cloud ||
                                        polygonSettings.ShapeSettings.LineType == LineTypes.LargeCloud)
                                    {
                                        x = bounds.X;
                                        y = bounds.Y;
                                    }
                                    else
                                    {
                                        x += bounds.X;
                                        y += bounds.Y;
                                    }

                                    width = bounds.Width;
                                    height = bounds.Height;
                                }
                                break;

                            // Handled exactly like a line annotation: the relative offset is added
                            // and the size comes from the drawing.
                            case AnnotationTypes.Arrow:
                                {
                                    //Thumb側のキャンバスの設定は[Width,Height,X,Y]="[NaN,NaN,0,0]"となっているので、Thumbの設定値を使用する
                                    //描画する図形の線幅分大きい所から図形が描かれるので、ここで補正を行う。
                                    var bounds = getDrawingImageBounds(annotationElement);
                                    x += bounds.X;
                                    y += bounds.Y;
                                    width = bounds.Width;
                                    height = bounds.Height;
                                }
                                break;

                            // Ink bounds are used as absolute coordinates, replacing the view
                            // model's position instead of offsetting it.
                            case AnnotationTypes.Ink:
                                {
                                    //Thumb側のキャンバスの設定は[Width,Height,X,Y]="[NaN,NaN,0,0]"となっているので、Thumbの設定値を使用する
                                    //描画する図形の線幅分大きい所から図形が描かれるので、ここで補正を行う。
                                    var bounds = getDrawingImageBounds(annotationElement);
                                    x = bounds.X;
                                    y = bounds.Y;
                                    width = bounds.Width;
                                    height = bounds.Height;
                                }
                                break;

                            // Position and size come from the text thumb's own annotation
                            // properties rather than from a drawing image.
                            case AnnotationTypes.Text:
                                {
                                    var bounds = getDrawingTextBounds(annotationElement);
                                    width = bounds.Width;
                                    height = bounds.Height;
                                    x = bounds.X;
                                    y = bounds.Y;
                                }
                                break;
                        }

                        io_layoutCanvas.Children.Add(annotationElement);

                        // createFavoriteLayoutCanvas later reads and shifts these Left and Top
                        // values.
                        Canvas.SetLeft(annotationElement, x);
                        Canvas.SetTop(annotationElement, y);

                        // Example: placing (10,10,50,20) and then (40,5,30,30) yields a union of
                        // (10,5,60,30), the smallest rectangle covering both.
                        var workRect = new Rect(x, y, width, height);
                        if (layoutResultRect.IsEmpty)
                        {
                            layoutResultRect = workRect;
                        }
                        else
                        {
                            layoutResultRect.Union(workRect);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0} : Result1 = {1}", layoutResultRect, io_layoutCanvas);
            }
            return layoutResultRect;
        }

        /// <summary>
        /// Returns a uniform scale that fits the view model's size inside the grid's Width and
        /// Height; other annotation types raise ArgumentException. Example: a view model of 200 by
        /// 100 and a grid of 400 by 400 give ratios of 0.5 and 0.25, and the smaller, 0.25, is used
        /// so both sides fit. The grid needs an explicit Width and Height for the ratios to be
        /// numbers.
        /// </summary>
        private static ScaleTransform getStampScaleTransform(CDtAbstractAnnotationViewModel i_viewModel, Grid i_stampGrid)
        {
            if ((i_viewModel.AnnotationType != AnnotationTypes.Stamp) && (i_viewModel.AnnotationType != AnnotationTypes.Signature) && (i_viewModel.AnnotationType != AnnotationTypes.Image))
            {
                throw new System.ArgumentException("ViewModelのTypeが正しくない", "i_viewModel");
            }

            double width = i_viewModel.Width;
            double height = i_viewModel.Height;
            // For images and stamps, width and height are swapped when the rotation rounds to an
            // angle not divisible by 180; signatures are never swapped. Example: 89.6 rounds to
            // 90, and 90 % 180 is 90, so they swap. 180.4 rounds to 180 and does not swap, and -90
            // gives -90 and swaps.
            if ((i_viewModel.AnnotationType != AnnotationTypes.Signature) && (System.Convert.ToInt32(System.Math.Round(i_viewModel.RotateRatio)) % 180) != 0)
            {
                width = i_viewModel.Height;
                height = i_viewModel.Width;
            }

            double widthRatio = width / i_stampGrid.Width;
            double heightRatio = height / i_stampGrid.Height;
            double ratio = heightRatio;

            if (widthRatio < heightRatio)
            {
                ratio = widthRatio;
            }

            return new ScaleTransform(ratio, ratio);
        }

        /// <summary>
        /// TextMemoアノテーションのお気に入り表示時に利用する矩形を計算する
        /// </summary>
        /// <param name="i_favoriteAnnotationElement">お気に入り表示用アノテーションオブジェクト</param>
        /// <param name="i_viewModel">ビューモデル、サイズ類の確認用</param>
        /// <returns>計算後の矩形</returns>
        private static Rect getAdjustedFavoriteTextMemoAnnotationRect(UIElement i_favoriteAnnotationElement, CDtAbstractAnnotationViewModel i_viewModel)
        {
            // Builds the memo's preview rectangle. X and Y are each the smaller of the line
            // position plus the drawing bounds' offset and the text position, and width and height
            // are taken from the memo's root canvas.
            Rect ret = Rect.Empty;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_favoriteAnnotationElement, i_viewModel);

                double width = i_viewModel.Width;
                double height = i_viewModel.Height;
                double x = i_viewModel.X;
                double y = i_viewModel.Y;

                // The element must be a Canvas whose first child is an Image holding a
                // DrawingImage. If the second child is a Grid, its first child's drawing bounds
                // give the text position; otherwise the view model's TextX and TextY are used.
                Canvas rootCanvas = i_favoriteAnnotationElement as Canvas;
                Rect bounds = getDrawingImageBounds(rootCanvas.Children[0]);
                CDtTextMemoAnnotationViewModel textMemoViewModel = i_viewModel as CDtTextMemoAnnotationViewModel;
                double favoriteTextX = textMemoViewModel.TextX;
                double favoriteTextY = textMemoViewModel.TextY;

                // FDI_DTM00900000対応: テキストの位置情報を再取得し、お気に入りテキスト、テキスト広がりの矩形を最適化する
                Grid textAreaElement = rootCanvas.Children[1] as Grid;

                if (textAreaElement != null)
                {
                    Rect favoriteTextArea = getDrawingImageBounds(textAreaElement.Children[0]);
                    favoriteTextX = favoriteTextArea.X;
                    favoriteTextY = favoriteTextArea.Y;
                }

                // Example: LineX 100 with a bounds X of -4 gives 96. Against a text X of 120, x
                // becomes 96, while a text X of 80 makes x 80. The vertical case below works the
                // same way with LineY.
                if (textMemoViewModel.LineX + bounds.X <= favoriteTextX)
                {
                    x = textMemoViewModel.LineX + bounds.X;
                }
                else
                {
                    x = favoriteTextX;
                }

                if (textMemoViewModel.LineY + bounds.Y <= favoriteTextY)
                {
                    y = textMemoViewModel.LineY + bounds.Y;
                }
                else
                {
                    y = favoriteTextY;
                }

                // Width and height are the root canvas's size, so that canvas must have an
                // explicit Width and Height.
                width = rootCanvas.Width;
                height = rootCanvas.Height;

                ret = new Rect(x, y, width, height);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// Needs an Image whose Source is a DrawingImage; any other element or source leads to a
        /// NullReferenceException. For a DrawingImage, the source's Width and Height are those of
        /// the drawing's bounds, so the result matches those bounds. X or Y can be negative when
        /// the drawing extends left of or above its origin.
        /// </summary>
        private static Rect getDrawingImageBounds(UIElement i_element)
        {
            Rect ret = Rect.Empty;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_element);

                // 得られた値の単位は、実行時の画面の座標単位になっている☆
                var image = i_element as Image;
                var drawingImage = image.Source as DrawingImage;
                ret = new Rect(drawingImage.Drawing.Bounds.X, drawingImage.Drawing.Bounds.Y, image.Source.Width, image.Source.Height);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// Needs a Canvas whose first child is a CDtTextAnnotationThumb. Unlike most helpers here,
        /// it writes no log entries.
        /// </summary>
        private static Rect getDrawingTextBounds(UIElement i_element)
        {
            Rect ret = Rect.Empty;

            var thumb = ((i_element as Canvas).Children[0]) as CDtTextAnnotationThumb;
            ret = new Rect(thumb.AnnotationX, thumb.AnnotationY, thumb.AnnotationWidth, thumb.AnnotationHeight);

            return ret;
        }

        /// <summary>
        /// FrameworkElementオブジェクトからBitmapSourceを作成する
        /// </summary>
        /// <param name="i_favoriteLayoutElement">BitmapSource作成対象FrameworkElementオブジェクト</param>
        /// <returns>作成したBitampSourceオブジェクト</returns>
        /// <remarks>Byte列で保存する場合は引数のデータをBmpBitmapEncoderで変換して使用する</remarks>
        private static BitmapSource createFrameworkElementToBitmapSource(FrameworkElement i_favoriteLayoutElement)
        {
            // Renders the element into a 96 dpi Pbgra32 bitmap, where one device-independent unit
            // is one pixel and unpainted areas stay transparent.
            BitmapSource ret = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_favoriteLayoutElement);
                // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
                // value, so a width of 32.0 and a height of 13.4 give a 32 by 13 bitmap. A Width
                // or Height of NaN makes the conversion throw.
                int width = System.Convert.ToInt32(i_favoriteLayoutElement.Width);
                int height = System.Convert.ToInt32(i_favoriteLayoutElement.Height);
                RenderTargetBitmap destBmp = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);

                // The element is hosted in a borderless, non-activated window placed off-screen at
                // (-1000,-1000) and kept out of the taskbar. SizeToContent lets the window grow
                // from zero to the content's size. Because WPF allows only one logical parent, the
                // element must not already have one.
                var tmpWindow = new Window();
                tmpWindow.Content = i_favoriteLayoutElement;
                tmpWindow.Width = 0;
                tmpWindow.Height = 0;
                tmpWindow.Left = -1000;
                tmpWindow.Top = -1000;
                tmpWindow.WindowStyle = WindowStyle.None;
                tmpWindow.SizeToContent = SizeToContent.WidthAndHeight;
                tmpWindow.ShowActivated = false;
                tmpWindow.ShowInTaskbar = false;
                tmpWindow.Show();

                // The content is cast to Canvas, so the element passed in must be a Canvas.
                Visual rootVisual = (Canvas)tmpWindow.Content;
                destBmp.Render(rootVisual);
                // The window is closed right after rendering. RenderTargetBitmap keeps the
                // captured pixels, so the returned bitmap stays usable.
                tmpWindow.Close();
                ret = destBmp;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// お気に入りアノテーションを指定レイアウト領域内に収まる大きさのイメージ作成する
        /// </summary>
        /// <param name="i_favoriteLayoutElement">お気に入りアノテーションObject</param>
        /// <param name="i_favoriteAnnotationID">作成対象アノテーションID</param>
        /// <returns>作成したイメージファイル名</returns>
        /// <remarks>お気に入りアノテーションがCanvusで作成される前提で実装</remarks>
        private static string createFavoriteAnnotationGarallyImage(FrameworkElement i_favoriteLayoutElement, string i_favoriteAnnotationID)
        {
            var ret = string.Empty;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_favoriteLayoutElement, i_favoriteAnnotationID);

                BitmapSource sourceBitmapSource = createFrameworkElementToBitmapSource(i_favoriteLayoutElement);

                // FileStream does not create folders, so the folder returned for this ID must
                // already exist.
                var folderPath = CDtFolderControl.GetFavoriteAnnotationDataPath(i_favoriteAnnotationID);

                IDtFavoriteAnnotationControl data = new CDtFavoriteAnnotationControl();
                // The file name call takes no ID; the ID only selects the folder.
                string fileName = data.GetFavoriteAnnotationButtonImageFileName();

                ret = Path.Combine(folderPath, fileName);

                // FileMode.Create overwrites an existing file of the same name, so saving a
                // favorite's button image again replaces the earlier one.
                using (var fileStream = new FileStream(ret, FileMode.Create))
                {
                    var encoder = new PngBitmapEncoder();

                    // A single PNG frame is written, which keeps the bitmap's alpha channel.
                    encoder.Frames.Add(BitmapFrame.Create(sourceBitmapSource));
                    encoder.Save(fileStream);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// お気に入りアノテーションチャイルド作成クラス
        /// </summary>
        private static class CDtFavoriteAnnotationChildDataBuilder
        {
            /// <summary>
            /// Hides the outer CLASS_NAME, so log entries from this builder carry the builder's own
            /// name.
            /// </summary>
            private const string CLASS_NAME = "CDtFavoriteAnnotationChildDataBuilder";

            /// <summary>
            /// お気に入りアノテーションチャイルドを作成する
            /// </summary>
            /// <param name="i_viewModel">作成対象ビューモデル</param>
            /// <param name="i_favoriteAnnotationID">お気に入りアノテーションID</param>
            /// <returns>お気に入りアノテーションチャイルド情報</returns>
            internal static CDtFavoriteAnnotationChildData CreateFavoriteAnnotationChildData(CDtAbstractAnnotationViewModel i_viewModel, string i_favoriteAnnotationID)
            {
                CDtFavoriteAnnotationChildData ret = null;
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_viewModel, i_favoriteAnnotationID);
                    // The settings object obtained here goes into the child data. For image types,
                    // its SourceFile is repointed below on this same object.
                    var commonSettingData = i_viewModel.GetAnnotationSettings(i_isAdjustInvlidProperty: false);
                    double annotationX = i_viewModel.X;
                    double annotationY = i_viewModel.Y;
                    double annotationWidth = i_viewModel.Width;
                    double annotationHeight = i_viewModel.Height;
                    double annotationPopupX = i_viewModel.PopupX;
                    double annotationPopupY = i_viewModel.PopupY;
                    double annotationPopupWidth = i_viewModel.PopupWidth;
                    double annotationPopupHeight = i_viewModel.PopupHeight;
                    double annotationRotationRatio = i_viewModel.RotateRatio;
                    // Fields that do not apply to the view model's type stay at 0 or null and are
                    // passed to the child data that way.
                    double textX = 0d;
                    double textY = 0d;
                    double pointA_X = 0d;
                    double pointA_Y = 0d;
                    double lineStartPoint_X = 0d;
                    double lineStartPoint_Y = 0d;
                    double refractionPoint_X = 0d;
                    double refractionPoint_Y = 0d;
                    double lineEndPoint_X = 0d;
                    double lineEndPoint_Y = 0d;
                    double textWidth = 0d;
                    double textHeight = 0d;
                    double lineWidth = 0d;
                    double lineHeight = 0d;
                    IList<CDtInkStroke> inkStrokes = null;
                    IList<CDtRichTextParagraphInfo> annotationTextParagraphs = null;
                    IList<CDtRichTextParagraphInfo> annotationDetailParagraphs = null;
                    switch (i_viewModel.AnnotationType)
                    {
                        // The casts use as, so a view model of another class gives null and the
                        // property access throws. The paragraph list is also cast with as and is
                        // null if it is not an IList of CDtRichTextParagraphInfo.
                        case AnnotationTypes.Text:
                        // The sticky notes are handled as text annotations here, so their view model must
                        // be a CDtTextAnnotationViewModel. These four types store text paragraphs
                        // but no popup paragraphs.
                        case AnnotationTypes.StickyNoteM:
                        case AnnotationTypes.TextBox:
                        case AnnotationTypes.StickyNoteL:
                            annotationTextParagraphs = (i_viewModel as CDtTextAnnotationViewModel).ParagraphList as IList<CDtRichTextParagraphInfo>;
                            break;
                        // A line keeps only its start and end points, and its text goes in as
                        // popup paragraphs.
                        case AnnotationTypes.Line:
                            var lineData = i_viewModel as CDtLineAnnotationViewModel;
                            lineStartPoint_X = lineData.StartLinePoint.X;
                            lineStartPoint_Y = lineData.StartLinePoint.Y;
                            lineEndPoint_X = lineData.EndLinePoint.X;
                            lineEndPoint_Y = lineData.EndLinePoint.Y;
                            annotationDetailParagraphs = i_viewModel.PopupParagraph as IList<CDtRichTextParagraphInfo>;
                            break;
                        // A text memo stores its text position, LineX and LineY, its start and end
                        // points, the sizes of its text and line, and both paragraph lists.
                        case AnnotationTypes.TextMemo:
                            var textMemo = i_viewModel as CDtTextMemoAnnotationViewModel;
                            textX = textMemo.TextX;
                            textY = textMemo.TextY;
                            pointA_X = textMemo.LineX;
                            pointA_Y = textMemo.LineY;
                            lineStartPoint_X = textMemo.StartLinePoint.X;
                            lineStartPoint_Y = textMemo.StartLinePoint.Y;
                            // Only the first refraction point is stored. When there is none, a new
                            // CDtPointData supplies the coordinates instead.
                            var point = textMemo.RefractionPoints.FirstOrDefault() ?? new CDtPointData();
                            refractionPoint_X = point.X;
                            refractionPoint_Y = point.Y;
                            lineEndPoint_X = textMemo.EndLinePoint.X;
                            lineEndPoint_Y = textMemo.EndLinePoint.Y;
                            textWidth = textMemo.TextWidth;
                            textHeight = textMemo.TextHeight;
                            lineWidth = textMemo.LineWidth;
                            lineHeight = textMemo.LineHeight;
                            annotationTextParagraphs = textMemo.ParagraphList as IList<CDtRichTextParagraphInfo>;
                            annotationDetailParagraphs = i_viewModel.PopupParagraph as IList<CDtRichTextParagraphInfo>;
                            break;
                        // The image file is copied into this favorite's data folder under its own
                        // file name, overwriting any file with that name, and the settings then
                        // point at the copy. Two images with the same file name from different
                        // folders therefore end up as one file.
                        case AnnotationTypes.Image:
                        case AnnotationTypes.ImageStamp:
                            var imgSettings = commonSettingData as CDtImageAnnotationSettings;
                            string newSourceFile = Path.Combine(CDtFolderControl.GetFavoriteAnnotationDataPath(i_favoriteAnnotationID),
                                Path.GetFileName(imgSettings.SourceFile));
                            File.Copy(imgSettings.SourceFile, newSourceFile, true);
                            imgSettings.SourceFile = newSourceFile;
                            annotationDetailParagraphs = i_viewModel.PopupParagraph as IList<CDtRichTextParagraphInfo>;
                            break;

                        // Every stroke is copied into a new CDtInkStroke, so the child data does
                        // not share stroke objects with the view model. Point-set strokes are
                        // converted to bezier points first, and every copy is marked Bezier.
                        case AnnotationTypes.Ink:
                            var inkModel = i_viewModel as CDtInkAnnotationViewModel;
                            inkStrokes = new List<CDtInkStroke>();

                            foreach (CDtInkStroke ink in inkModel.InkStrokes)
                            {
                                CDtInkStroke inkCopy = new CDtInkStroke();
                                IList<Point> points = ink.InkPoints;
                                if (ink.InkType == InkTypes.PointSet)
                                {
                                    points = CDtBezierCurves.PointSetToBezierCurvePoints(ink.InkPoints);
                                }
                                foreach (var inkPoint in points)
                                {
                                    inkCopy.InkPoints.Add(inkPoint);
                                }
                                inkCopy.InkType = InkTypes.Bezier; // already converted to bezier
                                inkStrokes.Add(inkCopy);
                            }

                            annotationDetailParagraphs = i_viewModel.PopupParagraph as IList<CDtRichTextParagraphInfo>;
                            break;
                        case AnnotationTypes.Polygon:
                        case AnnotationTypes.Arrow:
                        // Polygon, arrow and every other type not named above store only their
                        // popup paragraphs.
                        default:
                            annotationDetailParagraphs = i_viewModel.PopupParagraph as IList<CDtRichTextParagraphInfo>;
                            break;
                    }
                    // The constructor takes each height before its width, so keep that order when
                    // adding arguments.
                    ret = new CDtFavoriteAnnotationChildData(commonSettingData,
                                                             annotationX, annotationY, textX, textY,
                                                             pointA_X, pointA_Y, annotationPopupX, annotationPopupY,
                                                             lineStartPoint_X, lineStartPoint_Y,
                                                             refractionPoint_X, refractionPoint_Y,
                                                             lineEndPoint_X, lineEndPoint_Y,
                                                             annotationHeight, annotationWidth,
                                                             textHeight, textWidth,
                                                             lineHeight, lineWidth,
                                                             annotationPopupHeight, annotationPopupWidth, annotationRotationRatio,
                                                             annotationTextParagraphs, annotationDetailParagraphs, inkStrokes);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", ret);
                }
                return ret;
            }
        }
    }
}
