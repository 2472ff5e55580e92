/*
 * Holds a rectangle annotation whose geometry is just the X, Y, Width and Height inherited from
 * the shape base class. Resize is entered once per drag step after StartResize. The first step
 * narrows the allowed area, and each step then either resizes freely through the base class's
 * ResizeRect or, with the shift key down, keeps the width-to-height ratio the rectangle had when
 * StartResize ran. In the ratio mode, the edges opposite the dragged corner stay put.
 */
namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation
{
    using System;
    using System.Globalization;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Input;
    using Selnevel.elroVo.Editor.Annotation.DataConvert;

    internal class CDtRectViewModel : CDtAbstractShapeViewModel
    {
        /// <summary>
        /// Initializes a new instance of the CDtRectViewModel class.
        /// </summary>
        public CDtRectViewModel()
            : this(Rect.Empty, null)
        {
            // Runs after the chained constructor, which stores Rect.Empty's values as the bounds
            // and a null default cursor.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Initializes a new instance of the CDtRectViewModel class.
        /// </summary>
        /// <param name="i_rect">The bounds rect on the thumbnail.</param>
        /// <param name="i_defaultCursor">The default cursor.</param>
        public CDtRectViewModel(Rect i_rect, Cursor i_defaultCursor)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_defaultCursor);

                // Values are copied into the fields without change notifications; an empty i_rect
                // carries Rect.Empty's X, Y, Width and Height through unchanged.
                this._x = i_rect.X;
                this._y = i_rect.Y;
                this._width = i_rect.Width;
                this._height = i_rect.Height;
                this._horizontalDrawingOffset = Double.NaN;
                this._verticalDrawingOffset = Double.NaN;
                this._isMoving = false;
                this._isResizing = false;
                this._isDuplicating = false;
                this._isUnSelectReserved = false;
                this._isRenderEnabled = true;
                this.m_defaultCursor = i_defaultCursor;
                this._cursor = i_defaultCursor;
                // A zero minimum size, not Size.Empty as for polygons, is passed to ResizeRect and
                // GetResizableArea until SetMinimumSize replaces it.
                this.m_minimumSize = new Size(0, 0);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            return String.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        /// <summary>
        /// Resizes this rectangle.
        /// </summary>
        /// <param name="i_horizontalChange">The horizontal change of the control point.</param>
        /// <param name="i_verticalChange">The vertical change of the control point.</param>
        /// <param name="i_resizingHandle">The resizing handle.</param>
        /// <param name="i_resizingHandleID">The index of the control point.</param>
        /// <param name="i_isShiftKeyDown">true if a shift key is pressed; otherwise, false.</param>
        internal override void Resize(Double i_horizontalChange, Double i_verticalChange, DtResizeHandleType i_resizingHandle, Int32 i_resizingHandleID, Boolean i_isShiftKeyDown)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_horizontalChange, i_verticalChange, i_resizingHandle, i_resizingHandleID, i_isShiftKeyDown);

                if (this.IsResizable)
                {
                    // First step of a drag: the area saved by StartResize is narrowed once with
                    // GetResizableArea and reused by later steps until CompleteResize or
                    // CancelResize resets it.
                    if (!this.IsResizing)
                    {
                        this.m_resizableArea = GetResizableArea(this.m_resizableArea, this.GetMovingViewRect(), i_resizingHandle, this.m_minimumSize);
                    }

                    // IsResizing also drives UpdateCursor, which clears the cursor while resizing.
                    this.IsResizing = true;

                    // The shift key chooses between a free resize and one that keeps the starting
                    // aspect ratio.
                    if (!i_isShiftKeyDown)
                    {
                        this.Resize(i_horizontalChange, i_verticalChange, i_resizingHandle, this.m_resizableArea);
                    }
                    else
                    {
                        this.ResizeFixingAspectRatio(i_horizontalChange, i_verticalChange, i_resizingHandle, this.m_resizableArea);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Resizes this rectangle.
        /// </summary>
        /// <param name="i_horizontalChange">The horizontal change of the control point.</param>
        /// <param name="i_verticalChange">The vertical change of the control point.</param>
        /// <param name="i_resizingHandle">The resizing handle.</param>
        /// <param name="i_availableRect">The area in which this rectangle can be resized.</param>
        protected void Resize(Double i_horizontalChange, Double i_verticalChange, DtResizeHandleType i_resizingHandle, Rect i_availableRect)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_horizontalChange, i_verticalChange, i_resizingHandle, i_availableRect);

                if (!this.IsResizable)
                {
                    return;
                }

                // ResizeRect derives the new bounds from the current ones, the change, the handle,
                // the area and the minimum size; this method only applies them.
                Rect i_resizedRect = ResizeRect(new Rect(this.X, this.Y, this.Width, this.Height), i_horizontalChange, i_verticalChange, i_resizingHandle, i_availableRect, this.m_minimumSize);

                // Each of the eight handles applies the whole result; any other handle value, such
                // as None, leaves the rectangle unchanged.
                switch (i_resizingHandle)
                {
                    case DtResizeHandleType.LeftTop:
                    case DtResizeHandleType.LeftCenter:
                    case DtResizeHandleType.LeftBottom:
                    case DtResizeHandleType.TopCenter:
                    case DtResizeHandleType.BottomCenter:
                    case DtResizeHandleType.RightTop:
                    case DtResizeHandleType.RightCenter:
                    case DtResizeHandleType.RightBottom:
                        this.X = i_resizedRect.X;
                        this.Width = i_resizedRect.Width;
                        this.Y = i_resizedRect.Y;
                        this.Height = i_resizedRect.Height;
                        break;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Resizes this rectangle fixing an aspect ratio.
        /// </summary>
        /// <param name="i_horizontalChange">The horizontal change of the control point.</param>
        /// <param name="i_verticalChange">The vertical change of the control point.</param>
        /// <param name="i_resizingHandle">The resizing handle.</param>
        /// <param name="i_availableRect">The area in which this rectangle can be resized.</param>
        protected void ResizeFixingAspectRatio(Double i_horizontalChange, Double i_verticalChange, DtResizeHandleType i_resizingHandle, Rect i_availableRect)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_horizontalChange, i_verticalChange, i_resizingHandle, i_availableRect);

                if (this.IsResizable)
                {
                    // Both stay empty for edge handles, which makes the apply step below skip.
                    Rect i_resizedRect = Rect.Empty;
                    Size i_fixedSize = Size.Empty;

                    switch (i_resizingHandle)
                    {
                        case DtResizeHandleType.LeftTop:
                        case DtResizeHandleType.RightTop:
                        case DtResizeHandleType.RightBottom:
                        case DtResizeHandleType.LeftBottom:
                            // Corner handles first resize freely, then fit that size to the ratio
                            // of m_beforeWidth and m_beforeHeight, the size saved by StartResize,
                            // so the ratio comes from the start of the drag rather than from the
                            // previous step.
                            i_resizedRect = ResizeRect(new Rect(this.X, this.Y, this.Width, this.Height), i_horizontalChange, i_verticalChange, i_resizingHandle, i_availableRect, this.m_minimumSize);
                            i_fixedSize = CDtAbstractViewModel.ConvertToAspectRatioSize(i_resizedRect.Size, this.m_beforeWidth, this.m_beforeHeight, this.m_minimumSize.Width, this.m_minimumSize.Height);
                            break;
                        case DtResizeHandleType.LeftCenter:
                        case DtResizeHandleType.TopCenter:
                        case DtResizeHandleType.RightCenter:
                        case DtResizeHandleType.BottomCenter:
                            // Edge handles move one side only, so there is no ratio to keep and
                            // the free resize is applied directly.
                            this.Resize(i_horizontalChange, i_verticalChange, i_resizingHandle, i_availableRect);
                            break;
                    }

                    // An empty fixed size applies nothing, leaving the bounds from the previous
                    // step.
                    if (!i_resizedRect.IsEmpty && !i_fixedSize.IsEmpty)
                    {
                        switch (i_resizingHandle)
                        {
                            case DtResizeHandleType.LeftTop:
                                // The edges opposite the dragged corner stay fixed: X moves by the
                                // width difference so the right edge stays at the free result's
                                // right edge. Example: free X 10, width 100 and fixed width 80
                                // give X 30, with the right edge still at 110.
                                this.X = i_resizedRect.X + (i_resizedRect.Width - i_fixedSize.Width);
                                this.Width = i_fixedSize.Width;
                                // Y is shifted the same way, keeping the bottom edge.
                                this.Y = i_resizedRect.Y + (i_resizedRect.Height - i_fixedSize.Height);
                                this.Height = i_fixedSize.Height;
                                break;
                            case DtResizeHandleType.LeftBottom:
                                // Y is not set, so the top edge keeps its value from before this
                                // step while the bottom follows the fixed height.
                                this.X = i_resizedRect.X + (i_resizedRect.Width - i_fixedSize.Width);
                                this.Width = i_fixedSize.Width;
                                this.Height = i_fixedSize.Height;
                                break;
                            case DtResizeHandleType.RightTop:
                                // X is not set, keeping the left edge; Y shifts to keep the bottom
                                // edge.
                                this.Width = i_fixedSize.Width;
                                this.Y = i_resizedRect.Y + (i_resizedRect.Height - i_fixedSize.Height);
                                this.Height = i_fixedSize.Height;
                                break;
                            case DtResizeHandleType.RightBottom:
                                // Both X and Y keep their values, so the top-left corner is the
                                // anchor.
                                this.Width = i_fixedSize.Width;
                                this.Height = i_fixedSize.Height;
                                break;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
