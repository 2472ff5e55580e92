namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Globalization;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.iW.Wrapper.CPDFL.Common;

    /// <summary>
    /// CIwPrintAreaInfo class. 
    /// </summary>
    public partial class CIwPrintAreaInfo
    {
        #region Data Members 

        private static CIwLogger s_logger = CIwLogManager.GetLogger("PCM");
        /// <summary>
        /// PageRange is a reference and may be null. In that case ToString prints it as empty text.
        /// </summary>
        private CIwPageRange _pageRange;
        private IW_DALVINIA_FIXED _x;
        private IW_DALVINIA_FIXED _y;
        /// <summary>
        /// Zoom is a fixed-point factor, so a value of 0.5 prints the page at half size.
        /// </summary>
        private IW_DALVINIA_FIXED _zoom;
        /// <summary>
        /// RotateAngle is a plain int, unlike the fixed-point position, zoom and clip values.
        /// </summary>
        private int _rotateAngle;
        /// <summary>
        /// The four clip edges are stored independently. Nothing here checks that left is less than
        /// right or that top and bottom are ordered.
        /// </summary>
        private IW_DALVINIA_FIXED _clipLeft;
        private IW_DALVINIA_FIXED _clipTop;
        private IW_DALVINIA_FIXED _clipRight;
        private IW_DALVINIA_FIXED _clipBottom;
        private IW_DALVINIA_FIXED _pageWidth;
        private IW_DALVINIA_FIXED _pageHeight;
        #endregion

        #region Property
        /// <summary>
        /// Range of page
        /// </summary>
        public CIwPageRange PageRange
        {
            get { return this._pageRange; }
            set { this._pageRange = value; }
        }

        /// <summary>
        /// X coordinate value of printing start position in a unit of point.
        /// </summary>
        public IW_DALVINIA_FIXED X
        {
            get { return this._x; }
            set { this._x = value; }
        }
        /// <summary>
        /// Y coordinate value of printing start position in a unit of point.
        /// </summary>
        public IW_DALVINIA_FIXED Y
        {
            get { return this._y; }
            set { this._y = value; }
        }
        /// <summary>
        /// Scaling coefficient. When 0.5 as this member is set, the page is printed
        ///  with the size 50%.
        /// </summary>
        public IW_DALVINIA_FIXED Zoom
        {
            get { return this._zoom; }
            set { this._zoom = value; }
        }
        /// <summary>
        /// This member specifies the rotation angle of a page.
        /// </summary>
        public int RotateAngle
        {
            get { return this._rotateAngle; }
            set { this._rotateAngle = value; }
        }

        /// <summary>
        ///  This member specifies the left side of the clipping area of a page. 
        /// </summary>
        public IW_DALVINIA_FIXED ClipLeft
        {
            get { return this._clipLeft; }
            set { this._clipLeft = value; }
        }
        /// <summary>
        ///  This member specifies the top side of the clipping area of a page. 
        /// </summary>
        public IW_DALVINIA_FIXED ClipTop
        {
            get { return this._clipTop; }
            set { this._clipTop = value; }
        }
        /// <summary>
        /// This member specifies the right side of the clipping area of a page.
        /// </summary>
        public IW_DALVINIA_FIXED ClipRight
        {
            get { return this._clipRight; }
            set { this._clipRight = value; }
        }
        /// <summary>
        /// This member specifies the bottom side of the clipping area of a page.
        /// </summary>
        public IW_DALVINIA_FIXED ClipBottom
        {
            get { return this._clipBottom; }
            set { this._clipBottom = value; }
        }

        /// <summary>
        /// This member specifies the width of a page.
        /// </summary>
        public IW_DALVINIA_FIXED PageWidth
        {
            get { return this._pageWidth; }
            set { this._pageWidth = value; }
        }
        /// <summary>
        /// This member specifies the height of a page.
        /// </summary>
        public IW_DALVINIA_FIXED PageHeight
        {
            get { return this._pageHeight; }
            set { this._pageHeight = value; }
        }

        #endregion

        /// <summary>
        /// Support constructor with unmanaged IW_PRINT_AREA_INFO.
        /// </summary>
        /// <param name="i_unmanagedPrintAreaInfo">IW_PRINT_AREA_INFO.</param>
        public unsafe CIwPrintAreaInfo(IW_PRINT_AREA_INFO* i_unmanagedPrintAreaInfo)
        {

            String method = null;

            try
            {
                method = "CIwPrintAreaInfo";
                object[] args = new object[1];
                args[0] = (IntPtr)i_unmanagedPrintAreaInfo;
                s_logger.LogFunctionStart("CIwPrintAreaInfo." + method, "Argument1 = {0}", args);

                // Every field, including PageRange, is filled from the native IW_PRINT_AREA_INFO
                // that the pointer references.
                FromUnmanaged(i_unmanagedPrintAreaInfo);
            }
            catch (CIwMarshalException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                s_logger.LogFunctionEnd("CIwPrintAreaInfo." + method);
            }
        }

        #region Override class

        /// <summary>
        /// Override the ToString Method.
        /// </summary>
        public override string ToString()
        {
            // PageRange appears through its own ToString, and the fixed values through
            // IW_DALVINIA_FIXED's formatting.
            string result = String.Format(CultureInfo.CurrentCulture, "PageRange: {0} X: {1} Y: {2} Zoom: {3} RotateAngle: {4} ClipLeft: {5} ClipTop: {6} ClipRight: {7} ClipBottom: {8} PageWidth: {9} PageHeight: {10}", this._pageRange, this._x, this._y, this._zoom, this._rotateAngle, this._clipLeft, this._clipTop, this._clipRight, this._clipBottom, this._pageWidth, this._pageHeight);

            return result;
        }

        #endregion
    }
}
