/*
 * Carries the outcome of generating one preview image to event handlers: the page index and
 * resulting image, flags saying whether the work was canceled or failed, the exception if there
 * was one, the preview item data used, and whether the attempt is a retry. All members are plain
 * settable values with no checks, so the code that raises the event fills in whichever ones apply
 * after construction.
 */
using System;
using System.Globalization;
using System.Windows.Media;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer {
    /// <summary>Event arguments to provide a preview image generation completion event part</summary>
    public class CDtCreateImageCompletedEventArgs : EventArgs {
        #region Field

        /// <summary>
        /// The backing fields default to null, 0 and false, and the parameterless constructor
        /// leaves them that way.
        /// </summary>
        private ImageSource _image;
        private int _pageIndex;
        /// <summary>
        /// IsCanceled and IsFailed are independent flags; nothing here stops both from being true,
        /// or both false.
        /// </summary>
        private bool _isCanceled;
        private bool _isFailed;
        private Exception _exception;
        #endregion

        #region constructor

        /// <summary>constructor</summary>
        public CDtCreateImageCompletedEventArgs() {
        }

        /// <summary>Parameter constructor</summary>
        /// <param name="i_pageIndex">Page index</param>
        /// <param name="i_image">image</param>
        public CDtCreateImageCompletedEventArgs( int i_pageIndex, ImageSource i_image ) {
            try {
                // Only the page index is written to the log; the image is stored but not logged.
                CDtDefines.Logger.LogFunctionStart( GetType().Name + "." + CIwLogger.GetMethodName( ".ctor" ), "Argument1 = {0}", i_pageIndex );

                _pageIndex = i_pageIndex;
                _image = i_image;
            } finally {
                CDtDefines.Logger.LogFunctionEnd( GetType().Name + "." + CIwLogger.GetMethodName( ".ctor" ) );
            }
        }

        /// <summary>Convert to string</summary>
        /// <returns>Converted string </returns>
        public override string ToString() {
            // Every property is included, including the auto-properties PreviewItemData and
            // IsRetrying, so a logged instance shows the full outcome. Null members format as
            // empty text.
            return string.Format( CultureInfo.CurrentCulture, "Base: {0} Image: {1} PageIndex: {2} IsCanceled: {3} IsFailed: {4} Exception: {5} PreviewItemData : {6} IsRetrying : {7}", base.ToString(), _image, _pageIndex, _isCanceled, _isFailed, _exception, this.PreviewItemData, this.IsRetrying );
        }

        #endregion

        #region Property

        /// <summary>Image</summary>
        public ImageSource Image {
            get {
                return _image;
            }
            set {
                _image = value;
            }
        }

        /// <summary>Page number</summary>
        public int PageIndex {
            get {
                return _pageIndex;
            }
            set {
                _pageIndex = value;
            }
        }

        /// <summary>true: The operation was canceled</summary>
        public bool IsCanceled {
            get {
                return _isCanceled;
            }
            set {
                _isCanceled = value;
            }
        }

        /// <summary>trueThe operation failed</summary>
        public bool IsFailed {
            get {
                return _isFailed;
            }
            set {
                _isFailed = value;
            }
        }

        /// <summary>Exception</summary>
        public Exception Exception {
            get {
                return _exception;
            }
            set {
                _exception = value;
            }
        }

        /// <summary>Preview information</summary>
        public CDtPreviewItemData PreviewItemData { get; set; }

        /// <summary>
        /// Is Retrying
        /// </summary>
        public Boolean IsRetrying { get; set; }
        #endregion
    }
}
