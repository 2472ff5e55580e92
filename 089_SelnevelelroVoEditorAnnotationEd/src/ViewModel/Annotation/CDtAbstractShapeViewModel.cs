namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation
{
    using System;
    using System.Globalization;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using Selnevel.elroVo.Editor.Annotation.DataConvert;
    using Selnevel.elroVo.Editor.Annotation.Editor.Common;
    using Selnevel.elroVo.Editor.Integrate.Editor.Resources;

    /// <summary>
    /// Base for shape annotations whose geometry is X, Y, Width and Height. A resize runs as
    /// StartResize, any number of Resize calls, then CompleteResize or CancelResize. The values
    /// saved at the start are what a cancel restores and what aspect-ratio resizing measures
    /// against.
    /// </summary>
    internal abstract class CDtAbstractShapeViewModel : CDtAbstractViewModel
    {
        internal const String PROPERTY_NAME_HORIZONTAL_DRAWING_OFFSET = "HorizontalDrawingOffset";

        internal const String PROPERTY_NAME_VERTICAL_DRAWING_OFFSET = "VerticalDrawingOffset";

        internal const String PROPERTY_NAME_IS_RENDER_ENABLED = "IsRenderEnabled";

        internal const String PROPERTY_NAME_ACQUIRE_GEOMETRY_COMMAND = "AcquireGeometryCommand";

        protected Double _x;

        protected Double _y;

        protected Double _width;

        protected Double _height;

        /// <summary>
        /// The drawing offsets are NaN whenever no move is in progress. The constructors set NaN,
        /// and both CompleteMove and CancelMove reset to it.
        /// </summary>
        protected Double _horizontalDrawingOffset;

        protected Double _verticalDrawingOffset;

        protected Boolean _isMoving;

        protected Boolean _isResizing;

        protected Boolean _isDuplicating;

        protected Boolean _isUnSelectReserved;

        protected Boolean _isRenderEnabled;

        protected Cursor _cursor;

        protected CDtActionCommand _acquireGeometryCommand;

        protected Cursor m_defaultCursor;

        protected Size m_minimumSize;

        /// <summary>
        /// This is the area given to StartResize. It is narrowed on the first Resize step and reset
        /// to Rect.Empty when resizing completes or is cancelled.
        /// </summary>
        protected Rect m_resizableArea;

        /// <summary>
        /// These are the width and height saved by StartResize. CancelResize restores them, and the
        /// rectangle's aspect-ratio resize takes its ratio from them.
        /// </summary>
        protected Double m_beforeWidth;

        protected Double m_beforeHeight;

        /// <summary>
        /// Gets the ID of this figure.
        /// </summary>
        public override UInt32 ID
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets the zIndex of this figure.
        /// </summary>
        public override Int32 ZIndex
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets a value X.
        /// </summary>
        public override Double X
        {
            get
            {
                return _x;
            }

            protected set
            {
                if (!Object.Equals(_x, value))
                {
                    _x = value;
                    OnPropertyChanged("X");
                }
            }
        }

        /// <summary>
        /// Gets a value Y.
        /// </summary>
        public override Double Y
        {
            get
            {
                return _y;
            }

            protected set
            {
                if (!Object.Equals(_y, value))
                {
                    _y = value;
                    OnPropertyChanged("Y");
                }
            }
        }

        /// <summary>
        /// Gets a width.
        /// </summary>
        public override Double Width
        {
            get
            {
                return _width;
            }

            protected set
            {
                if (!Object.Equals(_width, value))
                {
                    _width = value;
                    OnPropertyChanged(PROPERTY_NAME_WIDTH);
                }
            }
        }

        /// <summary>
        /// Gets a height.
        /// </summary>
        public override Double Height
        {
            get
            {
                return _height;
            }

            protected set
            {
                if (!Object.Equals(_height, value))
                {
                    _height = value;
                    OnPropertyChanged(PROPERTY_NAME_HEIGHT);
                }
            }
        }

        /// <summary>
        /// Gets a value HorizontalDrawingOffset.
        /// </summary>
        public Double HorizontalDrawingOffset
        {
            get
            {
                return _horizontalDrawingOffset;
            }

            protected set
            {
                // Object.Equals on boxed Doubles treats NaN as equal to NaN, so resetting an
                // offset that is already NaN raises no change notification.
                if (!Object.Equals(_horizontalDrawingOffset, value))
                {
                    _horizontalDrawingOffset = value;
                    OnPropertyChanged(PROPERTY_NAME_HORIZONTAL_DRAWING_OFFSET);
                }
            }
        }

        /// <summary>
        /// Gets a value VerticalDrawingOffset.
        /// </summary>
        public Double VerticalDrawingOffset
        {
            get
            {
                return _verticalDrawingOffset;
            }

            protected set
            {
                if (!Object.Equals(_verticalDrawingOffset, value))
                {
                    _verticalDrawingOffset = value;
                    OnPropertyChanged(PROPERTY_NAME_VERTICAL_DRAWING_OFFSET);
                }
            }
        }

        /// <summary>
        /// Gets a value IsMovable.
        /// </summary>
        public override Boolean IsMovable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a value IsResizable.
        /// </summary>
        public override Boolean IsResizable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets or sets a value IsDuplicating.
        /// </summary>
        public override Boolean IsDuplicating
        {
            get
            {
                return _isDuplicating;
            }

            set
            {
                if (!Object.Equals(_isDuplicating, value))
                {
                    _isDuplicating = value;
                    OnPropertyChanged(PROPERTY_NAME_IS_DUPLICATING);
                    // The cursor depends on this flag, so it is recomputed after the change is
                    // raised. UpdateCursor decides which state wins.
                    UpdateCursor();
                }
            }
        }

        /// <summary>
        ///  Gets a value IsMoving.
        /// </summary>
        public override Boolean IsMoving
        {
            get
            {
                return _isMoving;
            }

            protected set
            {
                if (!Object.Equals(_isMoving, value))
                {
                    _isMoving = value;
                    OnPropertyChanged(PROPERTY_NAME_IS_MOVING);
                    UpdateCursor();
                }
            }
        }

        /// <summary>
        /// Gets a value IsResizing.
        /// </summary>
        public override Boolean IsResizing
        {
            get
            {
                return _isResizing;
            }

            protected set
            {
                if (!Object.Equals(_isResizing, value))
                {
                    _isResizing = value;
                    OnPropertyChanged(PROPERTY_NAME_IS_RESIZING);
                    UpdateCursor();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value IsUnSelectReserved.
        /// </summary>
        public override Boolean IsUnSelectReserved
        {
            get
            {
                return _isUnSelectReserved;
            }

            set
            {
                if (!Object.Equals(_isUnSelectReserved, value))
                {
                    _isUnSelectReserved = value;
                    OnPropertyChanged(PROPERTY_NAME_IS_UN_SELECT_RESERVED);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value IsRenderEnabled.<br />
        /// because a figure should be not shown on the screen when control points are moved. 
        /// </summary>
        public virtual Boolean IsRenderEnabled
        {
            get
            {
                return _isRenderEnabled;
            }

            protected set
            {
                if (!Object.Equals(_isRenderEnabled, value))
                {
                    _isRenderEnabled = value;
                    OnPropertyChanged(PROPERTY_NAME_IS_RENDER_ENABLED);
                }
            }
        }

        /// <summary>
        /// Gets the cursor.
        /// </summary>
        public override Cursor Cursor
        {
            get
            {
                return _cursor;
            }

            protected set
            {
                if (!Object.Equals(_cursor, value))
                {
                    _cursor = value;
                    OnPropertyChanged(PROPERTY_NAME_CURSOR);
                }
            }
        }

        /// <summary>
        /// Gets or sets the command that obtains the geometry slice from the bound drawing canvas.
        /// </summary>
        public CDtActionCommand AcquireGeometryCommand
        {
            get
            {
                return _acquireGeometryCommand;
            }

            set
            {
                if (!Object.Equals(_acquireGeometryCommand, value))
                {
                    _acquireGeometryCommand = value;
                    OnPropertyChanged(PROPERTY_NAME_ACQUIRE_GEOMETRY_COMMAND);
                }
            }
        }

        /// <summary>
        /// Gets a value CanCopy.
        /// </summary>
        internal override Boolean CanCopy
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value CanChangeZIndex.
        /// </summary>
        internal override Boolean CanChangeZindex
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value CanRemove.
        /// </summary>
        internal override Boolean CanRemove
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a value CanGroup.
        /// </summary>
        internal override Boolean CanGroup
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value CanGroupCancel.
        /// </summary>
        internal override Boolean CanGroupCancel
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            return String.Format(CultureInfo.CurrentCulture, "Base: {0} HorizontalDrawingOffset: {1} VerticalDrawingOffset: {2} IsRenderEnabled: {3} AcquireGeometryCommand: {4}", base.ToString(), this.HorizontalDrawingOffset, this.VerticalDrawingOffset, this.IsRenderEnabled, this.AcquireGeometryCommand);
        }

        /// <summary>
        /// Sets a minimum size.
        /// </summary>
        /// <param name="i_minimumWidth">The minimum width.</param>
        /// <param name="i_minimumHeight">The minimum height.</param>
        internal virtual void SetMinimumSize(Double i_minimumWidth, Double i_minimumHeight)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_minimumWidth, i_minimumHeight);

                // Only negative values throw; zero is accepted for either dimension.
                if (i_minimumWidth < 0)
                {
                    ArgumentOutOfRangeException tmp_exception = new ArgumentOutOfRangeException("i_minimumWidth");
                    s_logger.LogError("{0}", tmp_exception.Message);
                    throw tmp_exception;
                }

                if (i_minimumHeight < 0)
                {
                    ArgumentOutOfRangeException tmp_exception = new ArgumentOutOfRangeException("i_minimumHeight");
                    s_logger.LogError("{0}", tmp_exception.Message);
                    throw tmp_exception;
                }

                // The current size grows to the new minimum while X and Y stay, so the shape
                // extends right and down. For example, a 20 x 10 minimum applied to a 15 x 30
                // shape gives 20 x 30.
                this.m_minimumSize = new Size(i_minimumWidth, i_minimumHeight);
                this.Width = Math.Max(this.m_minimumSize.Width, this.Width);
                this.Height = Math.Max(this.m_minimumSize.Height, this.Height);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Gets a geometry from the drawing canvas.
        /// </summary>
        /// <returns>A geometry slice/<br />
        /// If nothing has been drawn on the drawing canvas, null will be returned.</returns>
        internal Geometry GetGeometry()
        {
            Geometry tmp_geometry = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Null is returned when there is no command, when it cannot execute now, or when
                // its result is not a Geometry.
                if (this.AcquireGeometryCommand != null && this.AcquireGeometryCommand.CanExecute(null))
                {
                    tmp_geometry = this.AcquireGeometryCommand.ExecuteWithResult(null) as Geometry;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", tmp_geometry);
            }

            return tmp_geometry;
        }

        /// <summary>
        /// Moves a figure to specified value.
        /// </summary>
        /// <param name="i_horizontalChange">The horizontal change.</param>
        /// <param name="i_verticalChange">The vertical change.</param>
        /// <param name="i_updatesDrawingOffset">true if drawing offset updates; otherwise, false.<br />
        /// If a slice on the drawing canvas moves with a figure to which this slice attached, true must be specified.</param>
        internal virtual void Move(Double i_horizontalChange, Double i_verticalChange, Boolean i_updatesDrawingOffset)
        {
            // The offset must be taken after base.Move has updated X and Y, and it is measured
            // against the saved m_beforeX and m_beforeY. For example, a saved X of 100 and a
            // current X of 130 give a HorizontalDrawingOffset of -30.
            base.Move(i_horizontalChange, i_verticalChange);

            if (i_updatesDrawingOffset)
            {
                this.HorizontalDrawingOffset = this.m_beforeX - this.X;
                this.VerticalDrawingOffset = this.m_beforeY - this.Y;
            }
        }

        /// <summary>
        /// Cancels the movement.
        /// </summary>
        internal override void CancelMove()
        {
            try
            {
                base.CancelMove();
            }
            finally
            {
                this.HorizontalDrawingOffset = Double.NaN;
                this.VerticalDrawingOffset = Double.NaN;
            }
        }

        /// <summary>
        /// Moves a figure to the calculated location.
        /// </summary>
        /// <returns>Data about the movement.</returns>
        internal override CDtMoveChangeData CompleteMove()
        {
            CDtMoveChangeData tmp_data = null;

            try
            {
                tmp_data = base.CompleteMove();
            }
            finally
            {
                this.HorizontalDrawingOffset = Double.NaN;
                this.VerticalDrawingOffset = Double.NaN;
            }

            return tmp_data;
        }

        /// <summary>
        /// Starts to resize a figure.
        /// </summary>
        /// <param name="i_resizableArea">The area in which this figure can be resized.</param>
        internal virtual void StartResize(Rect i_resizableArea)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_resizableArea);

                // Nothing is saved when IsResizable is false, and CancelResize then has nothing to
                // restore. X and Y go into m_beforeX and m_beforeY, the same fields Move measures
                // its drawing offset against.
                if (this.IsResizable)
                {
                    this.m_beforeX = this.X;
                    this.m_beforeY = this.Y;
                    this.m_beforeWidth = this.Width;
                    this.m_beforeHeight = this.Height;
                    this.m_resizableArea = i_resizableArea;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Completes to resize a figure.
        /// </summary>
        internal virtual void CompleteResize()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                if (this.IsResizable)
                {
                    // Leaving the resizing state also recomputes the cursor through the IsResizing
                    // setter.
                    this.IsResizing = false;
                }
            }
            finally
            {
                // The area is cleared on every exit. Subclasses rebuild it from this field on the
                // first Resize step, while IsResizing is still false.
                this.m_resizableArea = Rect.Empty;
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Cancels resizing.
        /// </summary>
        internal virtual void CancelResize()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                if (this.IsResizable)
                {
                    this.X = this.m_beforeX;
                    this.Y = this.m_beforeY;
                    this.Width = this.m_beforeWidth;
                    this.Height = this.m_beforeHeight;
                }

                // This sits outside the IsResizable check so the resizing state, and with it the
                // cursor, is always cleared.
                this.IsResizing = false;
            }
            finally
            {
                this.m_resizableArea = Rect.Empty;
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Resizes a figure.
        /// </summary>
        /// <param name="i_horizontalChange">The horizontal change of the control point.</param>
        /// <param name="i_verticalChange">The vertical change of the control point.</param>
        /// <param name="i_resizingHandle">The resizing handle.</param>
        /// <param name="i_resizingHandleID">The index of the control point.</param>
        /// <param name="i_isShiftKeyDown">true if a shift key is pressed; otherwise, false.</param>
        internal abstract void Resize(Double i_horizontalChange, Double i_verticalChange, DtResizeHandleType i_resizingHandle, Int32 i_resizingHandleID, Boolean i_isShiftKeyDown);

        /// <summary>
        /// Updates a cursor.
        /// </summary>
        protected virtual void UpdateCursor()
        {
            // The order sets priority: resizing beats duplicating, which beats moving. While
            // resizing, null is set instead of a cursor. With no flag set, the cursor given to the
            // constructor returns.
            if (this.IsResizing)
            {
                this.Cursor = null;
            }
            else if (this.IsDuplicating)
            {
                this.Cursor = CDtBitmapUriSources.COPY_MOVE_CURSOR;
            }
            else if (this.IsMoving)
            {
                this.Cursor = Cursors.SizeAll;
            }
            else
            {
                this.Cursor = this.m_defaultCursor;
            }
        }
    }
}
