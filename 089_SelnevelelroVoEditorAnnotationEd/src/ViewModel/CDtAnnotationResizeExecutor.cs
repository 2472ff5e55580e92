/*
 * Drives a drag-resize of a selected annotation through five routed commands: preparing, started,
 * resizing, completed and cancel. Each handler takes the command source as an adorner and uses the
 * thumb it adorns. The thumb's ID is used to find the matching selected annotation view model in
 * the shared status view model. Started switches the operating state to DragResizing, sets the
 * allowed bounds, calls StartResize and turns off vertical scrolling. Resizing forwards each drag
 * delta to the view model. Completed either commits the final geometry through a per-type helper
 * that calls AnnotationEdit, or rolls it back. Completed and Cancel both reset the operating state
 * and restore scrolling in their finally blocks.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Collections.Generic;
using System.Linq;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.DocumentModel.PDFModel;
using PDFModelCommon = Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel
{
    /// <summary>
    /// Class of the executor for resize of annotation.
    /// </summary>
    internal class CDtAnnotationResizeExecutor
        : CDtAnnotationOperatingExecutorBase
    {
        #region Fields
        /// <summary>
        /// Prefix for the names logged at the start and end of each method.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtAnnotationResizeExecutor";
        /// <summary>
        /// Given a text memo thumb, returns another thumb. It is used only when a text memo resize
        /// ends on a line or point adorner, because in that case the text thumb is not the adorned
        /// element.
        /// </summary>
        private Func<CDtAbstractAnnotationThumb, CDtAbstractAnnotationThumb> m_getTextMemoAnotherThumbDelegate;
        #endregion

        #region Constructor & Destructor
        /// <summary>
        /// Constructor of CDtAnnotationResizeExecutor.
        /// </summary>
        /// <param name="i_anntoationStatusViewModel">ViewModel of CDtAnnotationStatusViewModel.</param>
        /// <param name="i_updateOperatingStateDelegate">Delegate method of updating operating state.</param>
        /// <param name="i_executeResizePreparingDelegate">Delegate method of executing resize preparing.</param>
        /// <param name="i_canExecuteResizePreparingDelegate">Delegate method of checking for executable of resize preparing.</param>
        /// <param name="i_getTextMemoAnotherThumbDelegate">Delegate which gets another thumbnail in case of text memo annotation.</param>
        internal CDtAnnotationResizeExecutor(CDtAnnotationStatusViewModel i_anntoationStatusViewModel, Action<DtOperatingType> i_updateOperatingStateDelegate, Action<CDtAbstractThumb, object> i_executeResizePreparingDelegate, Predicate<CDtAbstractAnnotationThumb> i_canExecuteResizePreparingDelegate,
            Func<CDtAbstractAnnotationThumb, CDtAbstractAnnotationThumb> i_getTextMemoAnotherThumbDelegate)
            :base(i_anntoationStatusViewModel, i_updateOperatingStateDelegate, i_executeResizePreparingDelegate, i_canExecuteResizePreparingDelegate)
        {
            // Stored for later and invoked only from resizeTextMemoAnnotation.
            this.m_getTextMemoAnotherThumbDelegate = i_getTextMemoAnotherThumbDelegate;
        }
        #endregion

        #region Public Method
        /// <seealso cref="CDtAnnotationOperatingExecutorBase" />
        internal override CommandBinding GetCommandBinding(ICommand i_command)
        {
            // Stays null for any command not in the list below, so callers must check for null
            // before adding the binding.
            CommandBinding operatingCommand = null;

            // Only the preparing command gets a CanExecute handler. The other four bindings have
            // just an Executed handler, so whether they can run is left to WPF's default for such
            // bindings.
            if (CDtPageObjectCommands.AnnotationResizePreparingCommand.Equals(i_command))
            {
                operatingCommand = new CommandBinding(i_command, this.annotationResizePreparingCmdExecuted, this.annotationResizePreparingCanCmdExecuted);
            }
            else if (CDtPageObjectCommands.AnnotationResizeStartedCommand.Equals(i_command))
            {
                // Started, Resizing, Completed and Cancel are expected to arrive in that order
                // during one drag, with Cancel replacing Completed when the drag is aborted.
                operatingCommand = new CommandBinding(i_command, this.annotationResizeStartedCmdExecuted);
            }
            else if (CDtPageObjectCommands.AnnotationResizingCommand.Equals(i_command))
            {
                operatingCommand = new CommandBinding(i_command, this.annotationResizingCmdExecuted);
            }
            else if (CDtPageObjectCommands.AnnotationResizeCompletedCommand.Equals(i_command))
            {
                operatingCommand = new CommandBinding(i_command, this.annotationResizeCompletedCmdExecuted);
            }
            else if (CDtPageObjectCommands.AnnotationResizeCancelCommand.Equals(i_command))
            {
                operatingCommand = new CommandBinding(i_command, this.annotationResizeCancelCmdExecuted);
            }
            return operatingCommand;
        }
        #endregion

        #region Private Method
        /// <summary>
        /// Delegate of checking for executable of resize preapring command.
        /// </summary>
        /// <param name="i_sender">The source of the event.</param>
        /// <param name="io_args">A CanExecuteRoutedEventArgs that contains the event data.</param>
        private void annotationResizePreparingCanCmdExecuted(object i_sender, CanExecuteRoutedEventArgs io_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".annotationResizePreparingCanCmdExecuted", "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

                // The command source must be an adorner. The element it adorns is cast to an
                // annotation thumb, and that cast yields null for other elements.
                CDtAbstractAnnotationThumb iv = (io_args.Source as CDtAbstractAdorner).AdornedElement as CDtAbstractAnnotationThumb;
                // The base predicate decides first and may receive a null thumb.
                io_args.CanExecute = this.m_canExecutePreparingDelegate(iv);
                // This can only turn the result to true, never back to false. The effect is an OR
                // of the predicate with "thumb exists, is not moving, and shares the UI's focus
                // scope".
                if (iv != null && !iv.IsMoving
                    && this.m_annotationStatusViewModel.UI.IsSameFocusScope(iv))
                {
                    io_args.CanExecute = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".annotationResizePreparingCanCmdExecuted");
            }
        }
        /// <summary>
        /// Delegate of resize preapring command.
        /// </summary>
        /// <param name="i_sender">The source of the event.</param>
        /// <param name="io_args">An ExecutedRoutedEventArgs that contain the event data.</param>
        private void annotationResizePreparingCmdExecuted(object i_sender, ExecutedRoutedEventArgs io_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".annotationResizePreparingCmdExecuted", "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

                CDtAbstractAnnotationThumb iv = (io_args.Source as CDtAbstractAdorner).AdornedElement as CDtAbstractAnnotationThumb;
                // No null check is made here, so the preparing delegate receives the thumb,
                // possibly null, together with the raw command parameter.
                this.m_executePreparingDelegate(iv, io_args.Parameter);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".annotationResizePreparingCmdExecuted");
            }
        }

        /// <summary>
        /// Delegate of resizing start command.
        /// </summary>
        /// <param name="i_sender">The source of the event.</param>
        /// <param name="io_args">An ExecutedRoutedEventArgs that contains the event data.</param>
        private void annotationResizeStartedCmdExecuted(object i_sender, ExecutedRoutedEventArgs io_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".annotationResizeStartedCmdExecuted", "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

                // The resize is started only for a thumb that is not being moved, so a move in
                // progress blocks it.
                CDtAbstractAnnotationThumb iv = (io_args.Source as CDtAbstractAdorner).AdornedElement as CDtAbstractAnnotationThumb;
                CDtAbstractAnnotationViewModel iavm = null;
                if (iv != null && !iv.IsMoving)
                {
                    // The lookup searches only selected annotations. An unselected or unknown ID
                    // gives null, and then nothing starts.
                    iavm = this.m_annotationStatusViewModel.Selection.GetSelectedAnnotationViewModelFromID(iv.ID);
                }

                if (iavm != null)
                {
                    // Keyboard focus moves to the thumb being resized.
                    iv.Focus();

                    // Non-resizable annotations keep Rect.Empty and still reach StartResize below.
                    Rect resizableRange = Rect.Empty;
                    if (iavm.IsResizable)
                    {
                        // The operating state is switched before the bounds are computed.
                        // Completed and Cancel later reset it to None.
                        this.m_updateOperatingStateDelegate(DtOperatingType.DragResizing);
                        // The bounds are the whole page in original page units, starting at the
                        // origin. For example, a 595 by 842 page gives the Rect (0, 0, 595, 842).
                        resizableRange = new Rect(0, 0, this.m_annotationStatusViewModel.Common.OriginalPageWidth, this.m_annotationStatusViewModel.Common.OriginalPageHeight);
                        // Text and TextBox also get a separate maximum rectangle built from the
                        // zoom and page bounds. The cast with "as" assumes both types are
                        // CDtTextAnnotationViewModel.
                        if (iavm.AnnotationType == PDFModelCommon.AnnotationTypes.Text
                            || iavm.AnnotationType == PDFModelCommon.AnnotationTypes.TextBox)
                        {
                            // 付箋と原稿扉は外枠とリサイズ枠の座標が一致しないため、Resize出来る最大値を算出して、ViewModelに渡す
                            Rect displayPageRect = CDtAnnotationUIUtility.GetMaxDisplayPageRect(this.m_annotationStatusViewModel.Common.Zoom,
                                                                                                    this.m_annotationStatusViewModel.Common.OriginalPageWidth,
                                                                                                    this.m_annotationStatusViewModel.Common.OriginalPageHeight,
                                                                                                    this.m_annotationStatusViewModel.Common.CurrentPage.StickyNotePageImageBounds,
                                                                                                    this.m_annotationStatusViewModel.Common.CurrentPage.ManuscriptPageBounds);
                            (iavm as CDtTextAnnotationViewModel).SetMaxResizeRect(displayPageRect);
                        }
                    }
                    // Called whenever a selected view model was found, with the page rectangle or
                    // with Rect.Empty.
                    iavm.StartResize(resizableRange);
                }
                // Vertical scrolling is turned off even if no view model was found. Only the
                // finally blocks of Completed and Cancel turn it back on.
                this.m_annotationStatusViewModel.Common.CanVerticallyScroll = false;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".annotationResizeStartedCmdExecuted");
            }
        }

        /// <summary>
        /// Delegate of resizing command.
        /// </summary>
        /// <param name="i_sender">The source of the event.</param>
        /// <param name="io_args">An ExecutedRoutedEventArgs that contains the event data.</param>
        private void annotationResizingCmdExecuted(object i_sender, ExecutedRoutedEventArgs io_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".annotationResizingCmdExecuted", "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

                // This uses the same thumb lookup and not-moving guard as Started, so resize steps
                // during a move are ignored.
                CDtAbstractAnnotationThumb iv = (io_args.Source as CDtAbstractAdorner).AdornedElement as CDtAbstractAnnotationThumb;
                CDtAbstractAnnotationViewModel iavm = null;
                if (iv != null && !iv.IsMoving)
                {
                    iavm = this.m_annotationStatusViewModel.Selection.GetSelectedAnnotationViewModelFromID(iv.ID);
                }

                if (iavm != null)
                {
                    // The parameter carries the drag delta, the handle, the handle ID and the
                    // Shift state. It is read in every branch below without a null check.
                    CDtResizingCommandData rcd = io_args.Parameter as CDtResizingCommandData;

                    // The dispatch is by annotation type, because polygon and polyline need a
                    // handle ID to pick a vertex.
                    switch (iavm.AnnotationType)
                    {
                        // These types take the horizontal and vertical change, the handle type and
                        // whether Shift is held.
                        case PDFModelCommon.AnnotationTypes.Text:         // テキスト
                        case PDFModelCommon.AnnotationTypes.FileAttachment:           // 添付ファイル
                        case PDFModelCommon.AnnotationTypes.Line:                               // 直線
                        case PDFModelCommon.AnnotationTypes.Arrow:                          // 矢印(開始点指定)
                        case PDFModelCommon.AnnotationTypes.FreehandLine:                           // フリーハンド
                        case PDFModelCommon.AnnotationTypes.Square:                             // 四角
                        case PDFModelCommon.AnnotationTypes.Ellipse:                            // 円
                        case PDFModelCommon.AnnotationTypes.Highlight:                          // ハイライト
                        case PDFModelCommon.AnnotationTypes.Underline:                          // 下線（アンダーライン）
                        case PDFModelCommon.AnnotationTypes.Strikethrough:                          // 下線（取消線）
                        case PDFModelCommon.AnnotationTypes.Squiggly:                           // 下線（波線）
                        case PDFModelCommon.AnnotationTypes.Stamp:                              // 押印（自社開発品タスク#06285:電子印鑑対応）
                        case PDFModelCommon.AnnotationTypes.Redact:                     // 部分削除
                        case PDFModelCommon.AnnotationTypes.Ink:                  // ハイライト（フリーハンド）
                        case PDFModelCommon.AnnotationTypes.MaskRectAngle:                           // 隠し塗り
                        case PDFModelCommon.AnnotationTypes.TextBox:         // 原稿扉領域テキスト
                        case PDFModelCommon.AnnotationTypes.MaskEllipse:                       // 雲
                            iavm.ResizeAnnotation(rcd.HorizontalChange, rcd.VerticalChange, rcd.HandleType, rcd.IsShiftKeyDown);
                            break;
                        // Text memo passes the same four values as the group above, with the
                        // handle first copied into a local.
                        case PDFModelCommon.AnnotationTypes.TextMemo:                           // テキスト付箋
                            DtResizeHandleType handleType = rcd.HandleType;
                            iavm.ResizeAnnotation(rcd.HorizontalChange, rcd.VerticalChange, handleType, rcd.IsShiftKeyDown);
                            break;
                        // The handle ID selects which vertex moves. The null-conditional call
                        // skips the resize if the view model is not a polygon view model.
                        case PDFModelCommon.AnnotationTypes.Polygon:                            // ポリゴン
                            (iavm as CDtPolygonAnnotationViewModel)?.ResizeAnnotation(rcd.HorizontalChange, rcd.VerticalChange, rcd.HandleType, rcd.HandleID, rcd.IsShiftKeyDown);
                            break;
                        // Polyline also passes the handle ID, on the line view model type. The
                        // call is skipped if the cast fails.
                        case PDFModelCommon.AnnotationTypes.Polyline:                           // ポリライン
                            (iavm as CDtLineAnnotationViewModel)?.ResizeAnnotation(rcd.HorizontalChange, rcd.VerticalChange, rcd.HandleType, rcd.HandleID, rcd.IsShiftKeyDown);
                            break;
                        // Types not listed get no resize step.
                        default:
                            // リサイズ中に他のアノテーションが表示された場合、該当のケースが無い。
                            break;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".annotationResizingCmdExecuted");
            }
        }

        /// <summary>
        /// Delegate of resizing completion command.
        /// </summary>
        /// <param name="i_sender">The source of the event.</param>
        /// <param name="io_args">An ExecutedRoutedEventArgs that contains the event data.</param>
        private void annotationResizeCompletedCmdExecuted(object i_sender, ExecutedRoutedEventArgs io_args)
        {
            // The adorner and thumb are resolved before the try block so that the finally block
            // can use the thumb for the temporary signature check.
            CDtAbstractAdorner adorner = io_args.Source as CDtAbstractAdorner;
            CDtAbstractAnnotationThumb addonedThumb = adorner.AdornedElement as CDtAbstractAnnotationThumb;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".annotationResizeCompletedCmdExecuted", "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

                CDtAbstractAnnotationViewModel resizeingAvm = null;
                // Unlike Started and Resizing, the guard here is that the thumb reports
                // IsResizing.
                if (addonedThumb != null && addonedThumb.IsResizing)
                {
                    resizeingAvm = this.m_annotationStatusViewModel.Selection.GetSelectedAnnotationViewModelFromID(addonedThumb.ID);
                }

                if (resizeingAvm != null)
                {
                    // Whether the view model is resizing is captured before CompleteResize. Only
                    // when it is true does a commit to AnnotationEdit follow.
                    bool isResized = resizeingAvm.IsResizing;
                    // If the base rule CanAllowResizing rejects the new geometry, the view model
                    // is rolled back and the commit below is skipped.
                    if (isResized && !CDtAnnotationOperatingExecutorBase.CanAllowResizing(resizeingAvm))
                    {
                        resizeingAvm.CancelResize();
                        isResized = false;
                    }

                    // CompleteResize runs on every path where a view model was found, including
                    // after a rollback, so the view model always leaves its resize mode.
                    resizeingAvm.CompleteResize();

                    if (isResized)
                    {
                        // Each group of types needs a different helper. Shapes and arrows use a
                        // corner adorner handle, a straight line uses a line adorner handle,
                        // polygons and polylines send absolute point lists, and text types use a
                        // text-specific edit call.
                        switch (resizeingAvm.AnnotationType)
                        {
                            case PDFModelCommon.AnnotationTypes.Square:                         // 四角
                            case PDFModelCommon.AnnotationTypes.Ellipse:                        // 円
                            case PDFModelCommon.AnnotationTypes.Highlight:                      // ハイライト
                            case PDFModelCommon.AnnotationTypes.Underline:                      // 下線（アンダーライン）
                            case PDFModelCommon.AnnotationTypes.Strikethrough:                      // 下線（取消線）
                            case PDFModelCommon.AnnotationTypes.Squiggly:                       // 下線（波線）
                            case PDFModelCommon.AnnotationTypes.Stamp:                          // 押印（自社開発品タスク#06285:電子印鑑対応）
                            case PDFModelCommon.AnnotationTypes.Redact:                 // 部分削除
                            case PDFModelCommon.AnnotationTypes.Ink:              // ハイライト（フリーハンド）
                            case PDFModelCommon.AnnotationTypes.MaskRectAngle:                       // 隠し塗り 
                            case PDFModelCommon.AnnotationTypes.MaskEllipse:                   // 雲
                            case PDFModelCommon.AnnotationTypes.Arrow:                      // 矢印(開始点指定)
                                resizeShapeAnnotation(resizeingAvm, adorner);
                                break;
                            case PDFModelCommon.AnnotationTypes.Polygon:                        // ポリゴン
                                resizePolygonAnnotation(resizeingAvm);
                                break;
                            case PDFModelCommon.AnnotationTypes.Line:                           // 直線
                                resizeLineAnnotation(resizeingAvm, adorner);
                                break;
                            case PDFModelCommon.AnnotationTypes.Polyline:                       // ポリライン
                                resizePolylineAnnotation(resizeingAvm);
                                break;
                            case PDFModelCommon.AnnotationTypes.Text:                 // テキスト
                            case PDFModelCommon.AnnotationTypes.FileAttachment:       // 添付ファイル
                            case PDFModelCommon.AnnotationTypes.TextBox:     // 原稿扉領域テキスト
                            case PDFModelCommon.AnnotationTypes.FreehandLine:                       // フリーハンド
                                resizeTextAnnotation(addonedThumb, resizeingAvm, adorner);
                                break;
                            case PDFModelCommon.AnnotationTypes.TextMemo:                       // テキスト付箋
                                resizeTextMemoAnnotation(addonedThumb, resizeingAvm, adorner);
                                break;
                            // Types not listed are completed without any commit.
                            default:
                                //リサイズ中に他のアノテーション追加が発生した場合のみ
                                break;
                        }
                    }
                }
            }
            finally
            {
                // The finally block resets the operating state even if the commit throws.
                this.m_updateOperatingStateDelegate(DtOperatingType.None);
                // Scrolling disabled in Started is re-enabled, except for a temporary signature
                // annotation, whose scrolling is left as it is.
                if (!CDtWorkPaneAnnotationManager.IsTemporarySignatureAnnotation(addonedThumb))
                {
                    this.m_annotationStatusViewModel.Common.CanVerticallyScroll = true;
                }
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".annotationResizeCompletedCmdExecuted");
            }
        }

        /// <summary>
        /// Delegate of cancellation command.
        /// </summary>
        /// <param name="i_sender">The source of the event.</param>
        /// <param name="io_args">An ExecutedRoutedEventArgs that contains the event data.</param>
        private void annotationResizeCancelCmdExecuted(object i_sender, ExecutedRoutedEventArgs io_args)
        {
            // As in Completed, these are resolved outside the try block for the finally block's
            // signature check.
            CDtAbstractAdorner adorner = io_args.Source as CDtAbstractAdorner;
            CDtAbstractAnnotationThumb addonedThumb = adorner.AdornedElement as CDtAbstractAnnotationThumb;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".annotationResizeCancelCmdExecuted", "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

                if (addonedThumb != null)
                {
                    // No IsResizing check is made here. Any selected view model with the thumb's
                    // ID gets CancelResize.
                    CDtAbstractAnnotationViewModel resizeingAvm = this.m_annotationStatusViewModel.Selection.GetSelectedAnnotationViewModelFromID(addonedThumb.ID);
                    if (resizeingAvm != null)
                    {
                        resizeingAvm.CancelResize();
                    }
                }
            }
            finally
            {
                // The same cleanup as Completed: the operating state returns to None, and
                // scrolling is restored unless the annotation is a temporary signature.
                this.m_updateOperatingStateDelegate(DtOperatingType.None);
                if (!CDtWorkPaneAnnotationManager.IsTemporarySignatureAnnotation(addonedThumb))
                {
                    this.m_annotationStatusViewModel.Common.CanVerticallyScroll = true;
                }
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".annotationResizeCancelCmdExecuted");
            }
        }


        /// <summary>
        /// Method of resizing shape annotation.
        /// </summary>
        /// <param name="i_viewModel">ViewModel of the determined annotation.</param>
        /// <param name="i_adorner">Adorner of resize.</param>
        private void resizeShapeAnnotation(CDtAbstractAnnotationViewModel i_viewModel, CDtAbstractAdorner i_adorner)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".resizeShapeAnnotation", "Argument1 = {0} : Argument2 = {1}", i_viewModel, i_adorner);

                if (i_viewModel != null)
                {
                    // Only a corner adorner commits. With any other adorner type nothing is sent
                    // to AnnotationEdit.
                    CDtCornerAdorner cornerAdorner = i_adorner as CDtCornerAdorner;
                    if (cornerAdorner != null)
                    {
                        DtResizeHandleType resizingHandle = cornerAdorner.ResizingHandle;
                        // The final position of the dragged handle is read from the view model and
                        // sent with the handle type.
                        Point resizePosition = i_viewModel.GetResizePosition(resizingHandle);

                        this.m_annotationStatusViewModel.AnnotationEdit.ResizeAnnotation(i_viewModel, resizingHandle, resizePosition);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".resizeShapeAnnotation");
            }
        }

        /// <summary>
        /// Method of resizing line annotation.
        /// </summary>
        /// <param name="i_viewModel">ViewModel of the determined annotation.</param>
        /// <param name="i_adorner">Adorner of resize.</param>
        private void resizeLineAnnotation(CDtAbstractAnnotationViewModel i_viewModel, CDtAbstractAdorner i_adorner)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".resizeLineAnnotation", "Argument1 = {0} : Argument2 = {1}", i_viewModel, i_adorner);

                if (i_viewModel != null)
                {
                    // The line adorner supplies the dragged end point's handle. Any other adorner
                    // commits nothing.
                    CDtLineAdorner lineAdorner = i_adorner as CDtLineAdorner;
                    if (lineAdorner != null)
                    {
                        DtResizeHandleType resizingHandle = lineAdorner.ResizingHandle;
                        Point resizePosition = i_viewModel.GetResizePosition(resizingHandle);

                        this.m_annotationStatusViewModel.AnnotationEdit.ResizeAnnotation(i_viewModel, resizingHandle, resizePosition);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".resizeLineAnnotation");
            }
        }

        /// <summary>
        /// Method of resizing polygon annotation.
        /// </summary>
        /// <param name="i_viewModel">ViewModel of the determined annotation.</param>
        private void resizePolygonAnnotation(CDtAbstractAnnotationViewModel i_viewModel)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".resizePolygonAnnotation", "Argument1 = {0}", i_viewModel);

                CDtPolygonAnnotationViewModel polygonViewModel = i_viewModel as CDtPolygonAnnotationViewModel;
                if (polygonViewModel != null)
                {
                    // Vertices are stored relative to the view model's X and Y, so the offset is
                    // added to make them absolute. For example, vertex (10, 5) with X 100 and Y
                    // 200 becomes (110, 205).
                    IList<Point> points = new List<Point>(polygonViewModel.VertexPoints.Select(a => new Point(a.X + polygonViewModel.X, a.Y + polygonViewModel.Y)));
                    this.m_annotationStatusViewModel.AnnotationEdit.ResizeAnnotation(polygonViewModel, points);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".resizePolygonAnnotation");
            }
        }

        /// <summary>
        /// Method of resizing polyline annotation.
        /// </summary>
        /// <param name="i_viewModel">ViewModel of the determined annotation.</param>
        private void resizePolylineAnnotation(CDtAbstractAnnotationViewModel i_viewModel)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".resizePolylineAnnotation", "Argument1 = {0}", i_viewModel);

                CDtLineAnnotationViewModel polylineViewModel = i_viewModel as CDtLineAnnotationViewModel;
                if (polylineViewModel != null)
                {
                    // The bend points are made absolute. The start point is then inserted at index
                    // 0 and the end point appended, giving the order start, bends, end. For
                    // example, start (0, 0), bend (20, 10) and end (40, 0) at origin (100, 50)
                    // give [(100, 50), (120, 60), (140, 50)].
                    IList<Point> points = new List<Point>(polylineViewModel.RefractionPoints.Select(a => new Point(a.X + polylineViewModel.X, a.Y + polylineViewModel.Y)));
                    Point startPoint = polylineViewModel.StartLinePoint;
                    // Point is a struct, so Offset changes only this local copy and not the view
                    // model's start point.
                    startPoint.Offset(polylineViewModel.X, polylineViewModel.Y);
                    points.Insert(0, startPoint);
                    Point endPoint = polylineViewModel.EndLinePoint;
                    endPoint.Offset(polylineViewModel.X, polylineViewModel.Y);
                    points.Add(endPoint);

                    this.m_annotationStatusViewModel.AnnotationEdit.ResizeAnnotation(polylineViewModel, points);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".resizePolylineAnnotation");
            }
        }

        /// <summary>
        /// Method of resizing text annotation.
        /// </summary>
        /// <param name="i_view">View of the determined annotation.</param>
        /// <param name="i_viewModel">ViewModel of the determined annotation.</param>
        /// <param name="i_adorner">Adorner of resize.</param>
        private void resizeTextAnnotation(CDtAbstractAnnotationThumb i_view, CDtAbstractAnnotationViewModel i_viewModel, CDtAbstractAdorner i_adorner)
        {

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".resizeTextAnnotation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_view, i_viewModel, i_adorner);

                // The adorned thumb must be a text annotation thumb. Any annotation in this group
                // whose thumb is of another type commits nothing.
                if (i_viewModel != null && i_view is CDtTextAnnotationThumb)
                {
                    CDtCornerAdorner cornerAdorner = i_adorner as CDtCornerAdorner;
                    if (cornerAdorner != null)
                    {
                        DtResizeHandleType resizingHandle = cornerAdorner.ResizingHandle;
                        Point resizePosition = i_viewModel.GetResizePosition(resizingHandle);

                        // This uses the text-specific edit call rather than ResizeAnnotation, with
                        // the handle and its final position.
                        this.m_annotationStatusViewModel.AnnotationEdit.ResizeTextAnnotation(i_viewModel, resizingHandle, resizePosition);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".resizeTextAnnotation");
            }
        }

        /// <summary>
        /// Method of resizing text memo annotation.
        /// </summary>
        /// <param name="i_view">View of the determined annotation.</param>
        /// <param name="i_viewModel">ViewModel of the determined annotation.</param>
        /// <param name="i_adorner">Adorner of resize.</param>
        private void resizeTextMemoAnnotation(CDtAbstractAnnotationThumb i_view, CDtAbstractAnnotationViewModel i_viewModel, CDtAbstractAdorner i_adorner)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".resizeTextMemoAnnotation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_view, i_viewModel, i_adorner);

                // Only a text memo view model is handled. Anything else commits nothing.
                if (i_viewModel as CDtTextMemoAnnotationViewModel != null)
                {
                    CDtTextAnnotationThumb textThumb = null;

                    // None acts as a marker meaning no usable adorner was found, and it blocks the
                    // commit below.
                    DtResizeHandleType resizingHandle = DtResizeHandleType.None;
                    // With a line adorner, the handle comes from the adorner and the text thumb is
                    // fetched through the delegate, because the adorned thumb is the other
                    // element.
                    CDtLineAdorner lineAdorner = i_adorner as CDtLineAdorner;
                    if (lineAdorner != null)
                    {
                        resizingHandle = lineAdorner.ResizingHandle;
                        textThumb = this.m_getTextMemoAnotherThumbDelegate(i_view) as CDtTextAnnotationThumb;
                    }
                    else
                    {
                        // With a corner adorner, the adorned thumb itself must be the text thumb.
                        CDtCornerAdorner cornerAdorner = i_adorner as CDtCornerAdorner;
                        if (cornerAdorner != null)
                        {
                            resizingHandle = cornerAdorner.ResizingHandle;
                            textThumb = i_view as CDtTextAnnotationThumb;
                        }
                        else if (i_adorner.GetType().Equals(typeof(CDtPointAdorner)))
                        {
                            resizingHandle = DtResizeHandleType.Move;
                            textThumb = this.m_getTextMemoAnotherThumbDelegate(i_view) as CDtTextAnnotationThumb;
                        }
                    }

                    // The commit needs both a handle and a text thumb. A failed cast or an
                    // unmatched adorner leaves one of them missing, and nothing is sent.
                    if(resizingHandle != DtResizeHandleType.None && textThumb != null)
                    {
                        // The LeftTop, Move and LeftBottom positions are always sent in that
                        // order. The dragged handle's own position is passed separately.
                        List<Point> otherResizePositions = new List<Point>();
                        otherResizePositions.Add(i_viewModel.GetResizePosition(DtResizeHandleType.LeftTop));
                        otherResizePositions.Add(i_viewModel.GetResizePosition(DtResizeHandleType.Move));
                        otherResizePositions.Add(i_viewModel.GetResizePosition(DtResizeHandleType.LeftBottom));
                        Point resizePosition = i_viewModel.GetResizePosition(resizingHandle);
                        this.m_annotationStatusViewModel.AnnotationEdit.ResizeAnnotation(i_viewModel, resizingHandle, resizePosition, otherResizePositions);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".resizeTextMemoAnnotation");
            }
        }
        #endregion
    }
}
