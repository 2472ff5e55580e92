using System;
using System.Globalization;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Wrapper.CPDFL.Common
{
	/// <summary>
	/// iw_drawing_info formatted structure
	/// </summary>
	public partial class CIwDrawingInfo
	{
        /// <summary> target_dc </summary>
        private IntPtr _targetDC;
        /// <summary> control_flags </summary>
        private IwControlFlags _controlFlags;
        /// <summary> page_left </summary>
        private IW_DALVINIA_FIXED _pageLeft;
        /// <summary> page_top </summary>
        private IW_DALVINIA_FIXED _pageTop;
        /// <summary> zoom </summary>
        private IW_DALVINIA_FIXED _zoom;
        /// <summary> resolution_x </summary>
        private IW_DALVINIA_FIXED _resolutionX;
        /// <summary> resolution_y </summary>
        private IW_DALVINIA_FIXED _resolutionY;
        /// <summary> page_rotate_angle </summary>
        private int _pageRotateAngle;
        /// <summary> color_settings </summary>
        private CIwColorConversionSettings _colorSettings;
        /// <summary> left </summary>
        private IW_DALVINIA_FIXED _left;
        /// <summary> top </summary>
        private IW_DALVINIA_FIXED _top;
        /// <summary> right </summary>
        private IW_DALVINIA_FIXED _right;
        /// <summary> bottom </summary>
        private IW_DALVINIA_FIXED _bottom;
        /// <summary> drawing_area_coordinate </summary>
        private IwCoordinateType _drawingAreaCoordinate;
        /// <summary> cancel_event </summary>
        private string _cancelEvent;
        /// <summary> call_back_info </summary>
        private CIwCallBackFuncInfo _callBackInfo;
        /// <summary> allow_content_copying_restriction </summary>
        private bool _allowContentCopyingRestriction;

        /// <summary>
        /// Constructor: every value zero or null (no flags, no area, no callback); the caller sets what the
        /// drawing needs.
        /// </summary>
        public CIwDrawingInfo()
        {
            s_logger.LogFunctionStart("CIwDrawingInfo.CIwDrawingInfo");
            s_logger.LogFunctionEnd("CIwDrawingInfo.CIwDrawingInfo");
        }

		/// <summary>
		/// Construct managed version from unmanaged structure
		/// </summary>
		/// <param name="i_unmanagedDrawingInfo">Unmanaged version</param>
        unsafe public CIwDrawingInfo( IW_DRAWING_INFO* i_unmanagedDrawingInfo ) 
		{
            // The method name is used for both log entries so they pair up.
            const string p_methodName = "CIwDrawingInfo";			
			
			try
			{
				// The pointer is wrapped in an IntPtr only to log its address.
				object[]    args = new object[]{    new IntPtr( i_unmanagedDrawingInfo ) };
                // Logged before the read, so a failing read still leaves a start entry.
                s_logger.LogFunctionStart( "CIwDrawingInfo." + p_methodName, "Argument1 = {0}", args );

				// A read that throws reaches the caller, and no object is handed out.
				FromUnmanaged( i_unmanagedDrawingInfo );
			}
			catch ( CIwMarshalException e )
			{
				// Must stay before catch (Exception), which C# requires of a more specific catch.
				// Both rethrow.
				throw e;
			}
			catch ( Exception e )
			{
				throw e;
			}
			finally
			{
                // Runs on success and failure, keeping the log entries paired.
                s_logger.LogFunctionEnd( "CIwDrawingInfo." + p_methodName );
			}		
		}

		/// <summary>
        /// ToString overriden method
		/// </summary>
		/// <returns> string of all variables </returns>
		public override string ToString()
		{
			// TargetDC prints as the handle's numeric value. CancelEvent, ColorSettings and
			// CallBackInfo print as empty text when null.
			return string.Format( CultureInfo.CurrentCulture, 
                "TargetDC: {0} ControlFlags: {1} PageLeft: {2} PageTop: {3} " +
                "Zoom: {4} ResolutionX: {5} ResolutionY: {6} PageRotateAngle: {7} " +
                "ColorSettings: {8} Left: {9} Top: {10} Right: {11} Bottom: {12} " +
                "DrawingAreaCoordinate: {13} CancelEvent: {14} CallBackInfo: {15} AllowContentCopyingRestriction {16}", 
                _targetDC, _controlFlags, _pageLeft, _pageTop, 
                _zoom, _resolutionX, _resolutionY, _pageRotateAngle, 
                _colorSettings, _left, _top, _right, _bottom,
                _drawingAreaCoordinate, _cancelEvent, _callBackInfo, _allowContentCopyingRestriction );
		}

        /// <summary>
        /// target_dc property
        /// </summary>
        public IntPtr TargetDC
        {
            // Only the handle value is held. These accessors never open or release the device
            // context, so its lifetime stays with whoever created it.
            get { return _targetDC; }
            set { _targetDC = value; }
        }

        /// <summary>
        /// control_flags property
        /// </summary>
        public IwControlFlags ControlFlags
        {
            get { return _controlFlags; }
            // Stored as given, with no check against the named members.
            set { _controlFlags = value; }
        }

        /// <summary>
        /// page_left property
        /// </summary>
        public IW_DALVINIA_FIXED PageLeft
        {
            get { return _pageLeft; }
            set { _pageLeft = value; }
        }

        /// <summary>
        /// page_top property
        /// </summary>
        public IW_DALVINIA_FIXED PageTop
        {
            get { return _pageTop; }
            set { _pageTop = value; }
        }

        /// <summary>
        /// zoom property
        /// </summary>
        public IW_DALVINIA_FIXED Zoom
        {
            get { return _zoom; }
            set { _zoom = value; }
        }

        /// <summary>
        /// resolution_x property
        /// </summary>
        public IW_DALVINIA_FIXED ResolutionX
        {
            get { return _resolutionX; }
            set { _resolutionX = value; }
        }

        /// <summary>
        /// resolution_y property
        /// </summary>
        public IW_DALVINIA_FIXED ResolutionY
        {
            get { return _resolutionY; }
            set { _resolutionY = value; }
        }

        /// <summary>
        /// page_rotate_angle property
        /// </summary>
        public int PageRotateAngle
        {
            get { return _pageRotateAngle; }
            // Stored as given: the angle is not limited to a range or to multiples of any step.
            set { _pageRotateAngle = value; }
        }

        /// <summary>
        /// color_settings property
        /// </summary>
        public CIwColorConversionSettings ColorSettings
        {
            get { return _colorSettings; }
            set { _colorSettings = value; }
        }

        /// <summary>
        /// left property
        /// </summary>
        public IW_DALVINIA_FIXED Left
        {
            get { return _left; }
            // Left, Top, Right and Bottom are set independently; nothing keeps left below right or
            // top on the other side of bottom.
            set { _left = value; }
        }

        /// <summary>
        /// top property
        /// </summary>
        public IW_DALVINIA_FIXED Top
        {
            get { return _top; }
            set { _top = value; }
        }

        /// <summary>
        /// right property
        /// </summary>
        public IW_DALVINIA_FIXED Right
        {
            get { return _right; }
            set { _right = value; }
        }

        /// <summary>
        /// bottom property
        /// </summary>
        public IW_DALVINIA_FIXED Bottom
        {
            get { return _bottom; }
            set { _bottom = value; }
        }

        /// <summary>
        /// drawing_area_coordinate property
        /// </summary>
        public IwCoordinateType DrawingAreaCoordinate
        {
            get { return _drawingAreaCoordinate; }
            set { _drawingAreaCoordinate = value; }
        }

        /// <summary>
        /// cancel_event property
        /// </summary>
        public string CancelEvent
        {
            get { return _cancelEvent; }
            // Null, empty or any other string is stored as given.
            set { _cancelEvent = value; }
        }

        /// <summary>
        /// call_back_info property
        /// </summary>
        public CIwCallBackFuncInfo CallBackInfo
        {
            get { return _callBackInfo; }
            // Null is accepted and kept.
            set { _callBackInfo = value; }
        }

        /// <summary>
        /// allow_content_copying_restriction property
        /// </summary>
        public bool AllowContentCopyingRestriction 
        { 
            get { return _allowContentCopyingRestriction; }
            set { _allowContentCopyingRestriction = value; }
        }
        /// <summary>
        /// Shared "PCM" logger, set up before the first constructor call.
        /// </summary>
        private static CIwLogger s_logger =
                        CIwLogManager.GetLogger( "PCM" );
    }
}
