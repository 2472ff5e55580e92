using System;
using System.Windows;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// Defines an event handler for grab mode.
    /// </summary>
    public class CDtPreviewGrabModeEventHandler : IDisposable
    {
        #region Private members

        /// <summary>
        /// Both cursors are loaded from files on first use and released only in Dispose(true).
        /// </summary>
        private Cursor m_grabOnCursor;

        private Cursor m_grabOffCursor;

        /// <summary>
        /// The preview pane which has the preview image to be grabbed.
        /// </summary>
        private CDtPreviewPane m_previewPane;

        /// <summary>
        /// The left top position of the mouse when a drag starts, or
        /// the value CDtPreviewUtility.DEFAULT_POINT.
        /// Each coordinates of the point is not zoomed. Thus the point means
        /// a relative position compared with a mouse position when the drag starts.
        /// </summary>
        private Point m_mouseLeftDownPoint = CDtPreviewUtility.DEFAULT_POINT;

        /// <summary>
        /// Preview grab movable rect.
        /// </summary>
        private Rect m_grabMovableBounds;

        /// <summary>
        /// Flag whether this object is already disposed or not
        /// </summary>
        private bool m_disposed;

        #endregion Private members

        /// <summary>
        /// Returns grab mode cursor when the grab mode is on
        /// </summary>
        internal Cursor GrabModeOnCursor
        {
            get
            {
                // The file is read on first access. A missing or unreadable cursor file makes the
                // Cursor constructor throw here, not at construction of this handler.
                if (this.m_grabOnCursor == null)
                {
                    this.m_grabOnCursor =
                        new Cursor(
                            CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH +
                            "grab_on.cur"
                            );
                }

                return this.m_grabOnCursor;
            }
        }

        /// <summary>
        /// Returns grab mode cursor when the grab mode is off
        /// </summary>
        internal Cursor GrabModeOffCursor
        {
            get
            {
                if (this.m_grabOffCursor == null)
                {
                    this.m_grabOffCursor =
                        new Cursor(
                            CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH +
                            "grab_off.cur"
                            );
                }

                return this.m_grabOffCursor;
            }
        }

        #region Constructors/Destructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_previewPane">The preview pane which has the preview image to be grabbed</param>
        public CDtPreviewGrabModeEventHandler(CDtPreviewPane i_previewPane)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // ValidateArgument is reached only for a null pane. The end log in finally is
                // written even if that call throws.
                if (i_previewPane == null)
                {
                    i_previewPane = CDtBrowserUtility.ValidateArgument<CDtPreviewPane>(i_previewPane, "i_previewPane");
                }

                this.m_previewPane = i_previewPane;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Finalizer
        /// </summary>
        ~CDtPreviewGrabModeEventHandler()
        {
            // Passes false because the cursors are managed objects that may already be finalized.
            // Only Dispose() releases them.
            this.Dispose(false);
        }

        #endregion Constructors/Destructor

        #region Image click methods

        /// <summary>
        /// PreviewImageMouseEnterEventHandler
        /// </summary>
        /// <param name="i_sender">Sender</param>
        /// <param name="i_e">Arguments</param>
        public void PreviewImageMouseEnterEventHandler(object i_sender, MouseEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // With no preview item there is nothing to grab, so the image shows the default
                // cursor.
                if (this.m_previewPane.PreviewInfo.PreviewItem == null)
                {
                    this.m_previewPane.m_previewImage.Cursor = null;
                    return;
                }

                // An existing cursor is kept, such as the grab-on cursor set by a press.
                if (this.m_previewPane.m_previewImage.Cursor == null)
                {
                    this.m_previewPane.m_previewImage.Cursor = this.GrabModeOffCursor;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// PreviewImageMouseLeaveEventHandler
        /// </summary>
        /// <param name="i_sender">Sender</param>
        /// <param name="i_e">Arguments</param>
        public void PreviewImageMouseLeaveEventHandler(object i_sender, MouseEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                if (this.m_previewPane.PreviewInfo.PreviewItem == null)
                {
                    this.m_previewPane.m_previewImage.Cursor = null;
                    return;
                }

                // Leaving resets the drag state. An active grab ends and mouse capture is
                // released.
                this.InitDragStatus();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// PreviewImageMouseMoveEventHandler
        /// </summary>
        /// <param name="i_sender">Sender</param>
        /// <param name="i_e">Arguments</param>
        public void PreviewImageMouseMoveEventHandler(object i_sender, MouseEventArgs i_e)
        {
            if (i_e != null)
            {
                if (this.m_previewPane.PreviewInfo.PreviewItem == null)
                {
                    m_previewPane.m_previewImage.Cursor = null;
                    return;
                }

                if (this.m_previewPane.m_previewImage.Cursor == null)
                {
                    this.m_previewPane.m_previewImage.Cursor = this.GrabModeOffCursor;
                }

                // Get current mouse point
                Point position = i_e.GetPosition(this.m_previewPane.m_imageViewer);

                // If mouse is not during grab, judge to staring grabbing
                if (this.m_previewPane.IsDuringGrab == false &&
                    this.m_mouseLeftDownPoint != CDtPreviewUtility.DEFAULT_POINT)
                {
                    // The dead zone is centred on the press point. If both drag distances are 4, a
                    // press at (100, 50) gives a 4 x 4 rect from (98, 48). A move to (103, 50)
                    // leaves it and starts the grab, while small jitter does not.
                    if (new Rect(
                            // Start point
                            this.m_mouseLeftDownPoint.X - (SystemParameters.MinimumHorizontalDragDistance / 2),
                            this.m_mouseLeftDownPoint.Y - (SystemParameters.MinimumVerticalDragDistance / 2),
                            // Size
                            SystemParameters.MinimumHorizontalDragDistance,
                            SystemParameters.MinimumVerticalDragDistance)
                        .Contains(position) == false)
                    {
                        // Start grab
                        this.m_previewPane.IsDuringGrab = true;
                        // Capture keeps move events coming after the pointer leaves the image,
                        // until InitDragStatus releases it. The movable bounds are read once per
                        // grab, not on every move.
                        this.m_previewPane.m_previewImage.CaptureMouse();

                        // Calculate grab movable rect.
                        this.m_grabMovableBounds = this.m_previewPane.Controller.GetCurrentPageGrabMovableBounds();
                    }
                }

                // If mouse is during grab, start grab
                if (this.m_previewPane.IsDuringGrab)
                {
                    // Calculate horizontal and vertical scroll position.
                    double horizontalScrollPosition =
                        ((System.Windows.Controls.ScrollViewer)this.m_previewPane.m_imageViewer).HorizontalOffset + this.m_mouseLeftDownPoint.X - position.X;
                    // The offset moves opposite to the mouse. With horizontal offset 200, last X
                    // 100 and current X 110, the new offset is 190, so the content follows the
                    // pointer. The point is updated after scrolling, so each move applies only the
                    // distance since the previous move.
                    double verticalScrollPosition =
                        ((System.Windows.Controls.ScrollViewer)this.m_previewPane.m_imageViewer).VerticalOffset + this.m_mouseLeftDownPoint.Y - position.Y;

                    // Adjust if request position is out of grab movable rect.
                    if (horizontalScrollPosition < 0)
                    {
                        // Horizontal offsets are held within 0 to the bounds' Width, vertical ones
                        // within the bounds' Top to Bottom.
                        horizontalScrollPosition = 0;
                    }
                    else if (this.m_grabMovableBounds.Width < horizontalScrollPosition)
                    {
                        horizontalScrollPosition = this.m_grabMovableBounds.Width;
                    }
                    if (verticalScrollPosition < this.m_grabMovableBounds.Top)
                    {
                        verticalScrollPosition = this.m_grabMovableBounds.Top;
                    }
                    else if (this.m_grabMovableBounds.Bottom < verticalScrollPosition)
                    {
                        verticalScrollPosition = this.m_grabMovableBounds.Bottom;
                    }

                    // Both flags are set before either scroll call is made.
                    this.m_previewPane.m_innerPanel.IsVerticalOffsetChanged = true;
                    this.m_previewPane.m_innerPanel.IsHorizontalOffsetChanged = true;

                    // Update scroll position.
                    ((System.Windows.Controls.ScrollViewer)this.m_previewPane.m_imageViewer).ScrollToHorizontalOffset(horizontalScrollPosition);
                    ((System.Windows.Controls.ScrollViewer)this.m_previewPane.m_imageViewer).ScrollToVerticalOffset(verticalScrollPosition);

                    // Update position of last mouse point.
                    this.m_mouseLeftDownPoint = position;
                }
            }
        }

        /// <summary>
        /// PreviewImageMouseUpEventHandler
        /// </summary>
        /// <param name="i_sender">Sender</param>
        /// <param name="i_e">Arguments</param>
        public void PreviewImageMouseUpEventHandler(object i_sender, MouseEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                if (i_e != null)
                {
                    if (this.m_previewPane.PreviewInfo.PreviewItem == null)
                    {
                        this.m_previewPane.m_previewImage.Cursor = null;
                        return;
                    }

                    // Only a released left button ends the drag. Other button releases leave it
                    // running.
                    if (i_e.LeftButton == MouseButtonState.Released)
                    {
                        // When leftbutton is released, initialize grab status.
                        this.InitDragStatus();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// PreviewImageMouseDownEventHandler
        /// </summary>
        /// <param name="i_sender">Sender</param>
        /// <param name="i_e">Arguments</param>
        public void PreviewImageMouseDownEventHandler(object i_sender, MouseEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                if (i_e != null)
                {
                    if (this.m_previewPane.PreviewInfo.PreviewItem == null)
                    {
                        this.m_previewPane.m_previewImage.Cursor = null;
                        return;
                    }

                    // A press only records the point and shows the grab-on cursor. The grab itself
                    // starts in the move handler once the pointer leaves the dead zone. A press
                    // without the left button resets the state.
                    if (i_e.LeftButton == MouseButtonState.Pressed)
                    {
                        // Get current mouse position.
                        Point position = i_e.GetPosition(this.m_previewPane.m_imageViewer);

                        // Store current position as last mouse position.
                        this.m_mouseLeftDownPoint = position;

                        // Alter mouse shape icon for grab mode.
                        this.m_previewPane.m_previewImage.Cursor = this.GrabModeOnCursor;
                    }
                    else
                    {
                        this.InitDragStatus();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Performs initialization of the status of the mouse drag.
        /// </summary>
        public void InitDragStatus()
        {
            // If grabbing is doing, release mouse capture.
            if (this.m_previewPane.IsDuringGrab)
            {
                // Capture is released only if a grab actually started. A press without movement
                // never captured the mouse.
                this.m_previewPane.m_previewImage.ReleaseMouseCapture();
                this.m_previewPane.IsDuringGrab = false;
            }

            // Change mouse icon to grab off mode.
            this.m_previewPane.m_previewImage.Cursor = this.GrabModeOffCursor;

            // Initialize last mouse position.
            this.m_mouseLeftDownPoint = CDtPreviewUtility.DEFAULT_POINT;
        }

        #endregion Image click methods

        #region IDisposable Members

        /// <summary>
        /// Implementation of IDisposable.Dispose
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Implementation this class's Dispose method
        /// </summary>
        /// <param name="i_disposing"> The value indicates that whether managed objects also need to be disposed or not</param>
        private void Dispose(bool i_disposing)
        {
            // m_disposed makes repeated calls do nothing. The finalizer path skips the cursors.
            if (this.m_disposed == false)
            {
                if (i_disposing == true)
                {
                    if (this.m_grabOnCursor != null)
                    {
                        this.m_grabOnCursor.Dispose();
                        this.m_grabOnCursor = null;
                    }

                    if (this.m_grabOffCursor != null)
                    {
                        this.m_grabOffCursor.Dispose();
                        this.m_grabOffCursor = null;
                    }
                }

                this.m_disposed = true;
            }
        }

        #endregion IDisposable Members
    }
}
