/*
 * Holds a polygon annotation as a bounding box (X, Y, Width, Height) plus vertex points stored as
 * offsets from that box's top-left corner. The constructor derives the box from absolute points
 * and rebases them onto it. Resizing moves one vertex at a time, identified by the ID each point
 * receives from its index at construction. A resize runs StartResize, which snapshots the box and
 * the points, then repeated Resize calls during the drag, and finally CancelResize, which restores
 * both. After each vertex change the box is recomputed from all vertices and the points are
 * rebased onto it, so X and Y plus a point's offsets give its absolute position.
 */
namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Input;
    using Selnevel.elroVo.Editor.Annotation.DataConvert;
    using Selnevel.elroVo.Editor.Annotation.Editor.Common;

    internal class CDtPolygonViewModel : CDtAbstractShapeViewModel
    {
        internal const String PROPERTY_NAME_POINTS = "Points";

        /// <summary>
        /// Vertex offsets from (X, Y); the list order matches the ID given to each point and the
        /// index order used when Resize writes results back.
        /// </summary>
        private ObservableCollection<CDtPointData> _points;

        /// <summary>
        /// Copies of the vertices taken by StartResize; CancelResize copies them back by index and
        /// then sets this to null, so a second cancel leaves Points alone.
        /// </summary>
        private ObservableCollection<CDtPointData> m_beforePoints;

        /// <summary>
        /// Gets or sets vertex points.
        /// </summary>
        public ObservableCollection<CDtPointData> Points
        {
            get
            {
                return this._points;
            }

            protected set
            {
                if (!Object.Equals(this._points, value))
                {
                    this._points = value;
                    this.OnPropertyChanged(PROPERTY_NAME_POINTS);
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the CDtPolygonViewModel class.
        /// </summary>
        public CDtPolygonViewModel()
            : this(new List<Point>(), null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the CDtPolygonViewModel class.
        /// </summary>
        /// <param name="i_points">The points with which this polygon is initialized.</param>
        /// <param name="i_defaultCursor">The default cursor.</param>
        public CDtPolygonViewModel(IList<Point> i_points, Cursor i_defaultCursor)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_points, i_defaultCursor);

                // Checked before getRect, whose foreach would fail on a null list.
                if (i_points == null)
                {
                    ArgumentNullException tmp_exception = new ArgumentNullException("i_points");
                    CDtDefines.LOGGER.LogError("{0}", tmp_exception.Message);
                    throw tmp_exception;
                }

                // Example: points (10,20), (30,25), (15,40) give a box at (10,20) of 20 by 20, and
                // the loop below stores them as (0,0), (20,5), (5,20). An empty list leaves the
                // box as Rect.Empty, whose values then fill X, Y, Width and Height.
                Rect tmp_rect = getRect(i_points);
                // Fields are set directly rather than through the properties, so no change
                // notifications are raised while constructing.
                this._x = tmp_rect.X;
                this._y = tmp_rect.Y;
                this._width = tmp_rect.Width;
                this._height = tmp_rect.Height;

                this._points = new ObservableCollection<CDtPointData>();
                for (Int32 i_index = 0; i_index < i_points.Count; i_index++)
                {
                    // The index becomes the point's ID, which Resize compares against the control
                    // point index it is given.
                    CDtPointData tmp_data = new CDtPointData(i_index, i_points[i_index].X - this._x, i_points[i_index].Y - this._y);
                    this._points.Add(tmp_data);
                }

                // NaN offsets mean no drawing offset is in effect; the base class resets them to
                // NaN again after each move completes or is cancelled.
                this._horizontalDrawingOffset = Double.NaN;
                this._verticalDrawingOffset = Double.NaN;
                this._isMoving = false;
                this._isResizing = false;
                this._isDuplicating = false;
                this._isUnSelectReserved = false;
                this._isRenderEnabled = true;
                this.m_defaultCursor = i_defaultCursor;
                this._cursor = i_defaultCursor;
                // Size.Empty, unlike the zero size used for rectangles, makes Resize skip its
                // minimum-size step until SetMinimumSize sets a real size.
                this.m_minimumSize = Size.Empty;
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
            return String.Format(CultureInfo.CurrentCulture, "Base: {0} Points: {1}", base.ToString(), this.Points);
        }

        /// <summary>
        /// Starts to resize this polygon.
        /// </summary>
        /// <param name="i_resizableArea">The area in which this figure can be resized.</param>
        internal override void StartResize(Rect i_resizableArea)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_resizableArea);

                // The base call records X, Y, Width, Height and the area only when IsResizable is
                // true; the point snapshot below follows the same condition.
                base.StartResize(i_resizableArea);

                if (this.IsResizable && this.Points != null)
                {
                    // A fresh collection of Clone results is kept rather than the live items,
                    // because Resize writes new X and Y values into the live CDtPointData objects
                    // in place.
                    this.m_beforePoints = new ObservableCollection<CDtPointData>();
                    for (Int32 i_pointIndex = 0; i_pointIndex < this.Points.Count; i_pointIndex++)
                    {
                        this.m_beforePoints.Add(this.Points[i_pointIndex].Clone());
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Resizes this polygon.
        /// </summary>
        /// <param name="i_horizontalChange">The horizontal change of the control point.</param>
        /// <param name="i_verticalChange">The vertical change of the control point.</param>
        /// <param name="i_resizingHandle">The resizing handle.</param>
        /// <param name="i_resizingHandleId">The index of the control point.</param>
        /// <param name="i_isShiftKeyDown">true if a shift key is pressed; otherwise, false.</param>
        internal override void Resize(Double i_horizontalChange, Double i_verticalChange, DtResizeHandleType i_resizingHandle, Int32 i_resizingHandleId, Boolean i_isShiftKeyDown)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_horizontalChange, i_verticalChange, i_resizingHandle, i_resizingHandleId, i_isShiftKeyDown);

                if (this.IsResizable)
                {
                    // Only the first Resize call of a drag, while IsResizing is still false,
                    // narrows the area stored by StartResize with GetResizableArea; later calls
                    // reuse that result until CompleteResize or CancelResize reset it to
                    // Rect.Empty.
                    if (!this.IsResizing)
                    {
                        this.m_resizableArea = GetResizableArea(this.m_resizableArea, this.GetMovingViewRect(), i_resizingHandle, this.m_minimumSize);
                    }

                    // Setting IsResizing also clears the cursor through UpdateCursor. The shift
                    // key flag is not passed on, so polygon vertices are never constrained to an
                    // aspect ratio.
                    this.IsResizing = true;
                    Resize(i_horizontalChange, i_verticalChange, i_resizingHandle, i_resizingHandleId, m_resizableArea);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Cancels resizing this polygon.
        /// </summary>
        internal override void CancelResize()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // The base restores X, Y, Width and Height from the values StartResize saved and
                // clears IsResizing and the area; the vertices are restored next so the box and
                // the points agree again.
                base.CancelResize();

                if (this.IsResizable && this.Points != null && this.m_beforePoints != null)
                {
                    // Rendering is turned off while items are replaced one at a time, so the shape
                    // is not drawn with a mix of old and new vertices; the finally block turns it
                    // back on even if a replacement throws.
                    this.IsRenderEnabled = false;

                    // The loop runs over Points.Count and reads the snapshot at the same index,
                    // which relies on the vertex count not changing between StartResize and the
                    // cancel.
                    for (Int32 i_pointIndex = 0; i_pointIndex < this.Points.Count; i_pointIndex++)
                    {
                        // Assigning through the indexer replaces each item, so the snapshot
                        // objects themselves become the live points.
                        this.Points[i_pointIndex] = this.m_beforePoints[i_pointIndex];
                    }

                    this.m_beforePoints = null;
                }
            }
            finally
            {
                this.IsRenderEnabled = true;
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Resizes this polygon.
        /// </summary>
        /// <param name="i_horizontalChange">The horizontal change of the control point.</param>
        /// <param name="i_verticalChange">The vertical change of the control point.</param>
        /// <param name="i_resizingHandle">The resizing handle.</param>
        /// <param name="i_resizingHandleID">The index of the control point.</param>
        /// <param name="i_availableRect">The area in which this polygon can be resized.</param>
        protected void Resize(Double i_horizontalChange, Double i_verticalChange, DtResizeHandleType i_resizingHandle, Int32 i_resizingHandleID, Rect i_availableRect)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_horizontalChange, i_verticalChange, i_resizingHandle, i_resizingHandleID, i_availableRect);

                // Disabled before the guards so that the finally block's re-enable always pairs
                // with it, including on the early returns.
                this.IsRenderEnabled = false;

                if (!this.IsResizable)
                {
                    return;
                }

                // Polygons are reshaped by vertex only: any handle type other than None, such as a
                // corner handle, returns here and changes nothing.
                if (i_resizingHandle != DtResizeHandleType.None)
                {
                    return;
                }

                Rect tmp_boundsRect = Rect.Empty;
                List<Point> tmp_resizedPoints = new List<Point>();

                // Rebuilds every vertex in absolute coordinates so the new bounding box can be
                // computed; only the point whose ID equals i_resizingHandleID is moved.
                foreach (CDtPointData i_pointData in this.Points)
                {
                    Point i_resizedPoint = new Point(this.X + i_pointData.X, this.Y + i_pointData.Y);

                    if (i_pointData.ID == i_resizingHandleID)
                    {
                        i_resizedPoint.X += i_horizontalChange;
                        i_resizedPoint.Y += i_verticalChange;

                        // The moved vertex is clamped into the available area. Example: a vertex
                        // at (50,50) moved by (+80, 0) inside an area whose Right is 100 ends at
                        // (100,50).
                        if (!i_availableRect.IsEmpty)
                        {
                            i_resizedPoint.X = Math.Max(i_resizedPoint.X, i_availableRect.Left);
                            i_resizedPoint.X = Math.Min(i_resizedPoint.X, i_availableRect.Right);
                            i_resizedPoint.Y = Math.Max(i_resizedPoint.Y, i_availableRect.Top);
                            i_resizedPoint.Y = Math.Min(i_resizedPoint.Y, i_availableRect.Bottom);
                        }
                    }

                    tmp_resizedPoints.Add(i_resizedPoint);

                    // The first point seeds a zero-size box at itself; each later point widens it
                    // with Rect.Union.
                    if (tmp_boundsRect.IsEmpty)
                    {
                        tmp_boundsRect = new Rect(i_resizedPoint.X, i_resizedPoint.Y, 0, 0);
                    }
                    else
                    {
                        tmp_boundsRect = Rect.Union(tmp_boundsRect, i_resizedPoint);
                    }
                }

                // Raises a box that is too small up to m_minimumSize; this is skipped while that
                // size is still Size.Empty.
                if (!tmp_boundsRect.IsEmpty && !this.m_minimumSize.IsEmpty)
                {
                    if (tmp_boundsRect.Width < this.m_minimumSize.Width)
                    {
                        // If the old left edge lies left of the new box, the box grows leftwards
                        // and keeps its right edge. Example: minimum width 20, old X 10, new box X
                        // 15 and width 12: X becomes 7 and width 20, with the right edge still at
                        // 27. Otherwise the left edge stays and the box grows to the right.
                        if (this.X < tmp_boundsRect.X)
                        {
                            tmp_boundsRect.X -= (this.m_minimumSize.Width - tmp_boundsRect.Width);
                        }
                        tmp_boundsRect.Width = this.m_minimumSize.Width;
                    }

                    if (tmp_boundsRect.Height < this.m_minimumSize.Height)
                    {
                        // Same rule vertically: if the old top lies above the new box, the box
                        // grows upwards and keeps its bottom edge; otherwise it grows downwards.
                        if (this.Y < tmp_boundsRect.Y)
                        {
                            tmp_boundsRect.Y -= (this.m_minimumSize.Height - tmp_boundsRect.Height);
                        }
                        tmp_boundsRect.Height = this.m_minimumSize.Height;
                    }
                }

                // Rebases all vertices onto the new box corner; tmp_resizedPoints was filled in
                // Points order, so the indices match. When the minimum-size step moved the corner,
                // the offsets no longer start at zero.
                if (!tmp_boundsRect.IsEmpty)
                {
                    for (Int32 i_pointIndex = 0; i_pointIndex < tmp_resizedPoints.Count; i_pointIndex++)
                    {
                        this.Points[i_pointIndex].X = tmp_resizedPoints[i_pointIndex].X - tmp_boundsRect.X;
                        this.Points[i_pointIndex].Y = tmp_resizedPoints[i_pointIndex].Y - tmp_boundsRect.Y;
                    }
                }

                // With no points the box is still Rect.Empty, and its values are copied here as
                // well.
                this.X = tmp_boundsRect.X;
                this.Y = tmp_boundsRect.Y;
                this.Width = tmp_boundsRect.Width;
                this.Height = tmp_boundsRect.Height;
            }
            finally
            {
                this.IsRenderEnabled = true;
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Gets the bounds rect from specified points.
        /// </summary>
        /// <param name="i_points">The points.</param>
        /// <returns>The bounds rect.<br />
        /// If the boundary cannot be obtained, Rect.Empty is returned.</returns>
        private static Rect getRect(IList<Point> i_points)
        {
            // Starts as Rect.Empty, which is also what is returned for an empty list.
            Rect tmp_rect = Rect.Empty;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_points);

                foreach (Point i_point in i_points)
                {
                    if (tmp_rect.IsEmpty)
                    {
                        tmp_rect = new Rect(i_point.X, i_point.Y, 0, 0);
                    }
                    else
                    {
                        tmp_rect = Rect.Union(tmp_rect, i_point);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", tmp_rect);
            }

            return tmp_rect;
        }
    }
}
