namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Globalization;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.iW.Wrapper.CPDFL.Common;

    /// <summary>
    /// Wraps CPDFLib's IW_PATH_STATE structure.
    /// </summary>
    public partial class CIwPathState
    {
        #region Datamembers

        private static CIwLogger s_logger = CIwLogManager.GetLogger("PCM");

        /// <summary>
        /// Flags and colours are held as uint but exposed as int. The unchecked cast keeps every
        /// bit, so 0x80000000 reads back as -2147483648 and 0xFFFFFFFF as -1.
        /// </summary>
        private uint _ValidStateFlag;
        /// <summary>
        /// These fixed-point values use IW_DALVINIA_FIXED, not float, and are passed through with no
        /// conversion.
        /// </summary>
        private IW_DALVINIA_FIXED _fxRotateAngle;
        private IwBlendMode _TransBlendMode;
        private IW_DALVINIA_FIXED _fxTransFill;
        private IW_DALVINIA_FIXED _fxTransStroke;
        private uint _DrawingMode;
        private uint _FillColor;
        private uint _LineColor;
        private IwLineStyle _LineStyle;
        private IW_DALVINIA_FIXED _fxLineWidth;
        private IwLineCap _LineCap;
        private IwLineJoin _LineJoin;
        #endregion

        #region Property

        /// <summary>
        /// State information validity flag. 
        /// </summary>
        public int ValidStateFlag
        {
            get
            {
                // The cast is bit-preserving in both directions, so any int written here reads
                // back unchanged.
                return (int)this._ValidStateFlag;
            }
            set
            {
                this._ValidStateFlag = (uint)value;
            }
        }

        /// <summary>
        /// Rotation angle.
        /// </summary>

        public IW_DALVINIA_FIXED RotateAngle
        {
            get { return this._fxRotateAngle; }
            set { this._fxRotateAngle = value; }
        }

        /// <summary>
        /// Enumerates the composition and blend functions supported by PDF. 
        /// </summary>
        public IwBlendMode TransBlendMode
        {
            get { return this._TransBlendMode; }
            set { this._TransBlendMode = value; }
        }

        /// <summary>
        /// Value that specifies the alpha value used for colored fill operation.
        /// </summary>
        public IW_DALVINIA_FIXED fxTransFill
        {
            get { return this._fxTransFill; }
            set { this._fxTransFill = value; }
        }

        /// <summary>
        /// Value that specifies the alpha value used for colored stroke operation.
        /// </summary>
        public IW_DALVINIA_FIXED fxTransStroke
        {
            get { return this._fxTransStroke; }
            set { this._fxTransStroke = value; }
        }

        /// <summary>
        /// Drawing option type.
        /// </summary>
        public uint DrawingMode
        {
            get { return this._DrawingMode; }
            set { this._DrawingMode = value; }
        }

        /// <summary>
        /// RGB/BGR value for fill color. The maximum value is specified by the
        /// iwBitsPerPixel member of IW_IMG_INFO.
        /// </summary>
        public int FillColor
        {
            get
            {
                // A colour with the top bit set comes back negative. For example, 0xFF000000 reads
                // as -16777216.
                return (int)this._FillColor;
            }
            set
            {
                this._FillColor = (uint)value;
            }
        }

        /// <summary>
        /// RGB/BGR value for line color. The maximum value is specified by the 
        /// iwBitsPerPixel member of IW_IMG_INFO. 
        /// </summary>
        public int LineColor
        {
            get
            {
                return (int)this._LineColor;
            }
            set
            {
                this._LineColor = (uint)value;
            }
        }

        /// <summary>
        /// Line Style.
        /// </summary>
        public IwLineStyle LineStyle
        {
            get { return this._LineStyle; }
            set { this._LineStyle = value; }
        }

        /// <summary>
        /// Value for line width. The length of a unit is determined by the current 
        /// transform. This must be greater than 0. 
        /// </summary>
        public IW_DALVINIA_FIXED LineWidth
        {
            get { return this._fxLineWidth; }
            set { this._fxLineWidth = value; }
        }

        /// <summary>
        /// Specifies the shape to be used at the ends of open subpaths when they are 
        /// stroked. LineCap is only valid if LineStyle is 'DASHED'.
        /// </summary>
        public IwLineCap LineCap
        {
            get { return this._LineCap; }
            set { this._LineCap = value; }
        }

        /// <summary>
        /// Specifies the shape to be used at the corners of paths when they are stroked.
        /// </summary>
        public IwLineJoin LineJoin
        {
            get { return this._LineJoin; }
            set { this._LineJoin = value; }
        }

        #endregion

        /// <summary>
        /// Support constructor with unmanaged IW_PATH_STATE.
        /// </summary>
        /// <param name="i_unmanagedPathState">PathState to be disassembled.</param>
        public unsafe CIwPathState(IW_PATH_STATE* i_unmanagedPathState)
        {
            string method = null;

            try
            {
                method = "CIwPathState";
                object[] args = new object[1];
                args[0] = (IntPtr)i_unmanagedPathState;
                s_logger.LogFunctionStart("CIwPathState." + method, "Argument1 = {0}", args);

                // The caller keeps ownership of the native structure; only its values are copied
                // into this object.
                this.FromUnmanaged(i_unmanagedPathState);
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
                s_logger.LogFunctionEnd("CIwPathState." + method);
            }
        }

        /// <summary>
        /// Creates a path state with the default parameters.
        /// </summary>
        public CIwPathState()
        {
            // This constructor leaves every field at its default. Flags, colours and fixed values
            // are zero and each enum holds its zero member. LineWidth therefore needs a positive
            // value before use, because its rule requires more than 0.
            string method = null;

            method = "CIwPathState";
            s_logger.LogFunctionStart("CIwPathState." + method);

            s_logger.LogFunctionEnd("CIwPathState." + method);
        }

        /// <summary>
        /// Marshals to unmanaged and then frees the calling structure.
        /// </summary>
        /// <param name="io_unmanagedPathState">Unmanaged struct to be freed.</param>
        public unsafe static void FreeUnmanaged(IW_PATH_STATE* io_unmanagedPathState)
        {
            string method = null;

            object[] args;
            try
            {
                method = "FreeUnmanaged";
                args = new object[1];
                args[0] = (IntPtr)io_unmanagedPathState;
                s_logger.LogFunctionStart("CIwPathState." + method, "Argument1 = {0}", args);
            }
            catch (CIwMarshalException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new CIwMarshalException(ex);
            }
            finally
            {
                args = new object[1];
                args[0] = (IntPtr)io_unmanagedPathState;
                s_logger.LogFunctionEnd("CIwPathState." + method, "Result1 = {0}", args);
            }
        }

        /// <summary>
        /// Override the ToString Method.
        /// </summary>
        public override string ToString()
        {
            // The raw uint fields are printed, so flags and colours appear unsigned here even
            // though the properties return them as int.
            return string.Format(CultureInfo.CurrentCulture, "ValidStateFlag: {0} RotateAngle: {1} TransBlendMode: {2} TransFill: {3} TransStroke: {4} DrawingMode: {5} FillColor: {6} LineColor: {7} LineStyle:{8} LineWidth: {9} LineCap:{10} LineJoin:{11}", this._ValidStateFlag, this._fxRotateAngle, this._TransBlendMode, this._fxTransFill, this._fxTransStroke, this._DrawingMode, this._FillColor, this._LineColor, this._LineStyle, this._fxLineWidth, this._LineCap, this._LineJoin);
        }
    }
}
