namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using Selnevel.iW.Common.Library.Log;

    /// <summary>
    /// Class that shows the end point setting
    /// </summary>
    public partial class CIwEndPointSetting
    {
        /// <summary>
        /// Determines whether it reflects the line style.
        /// </summary>
        private bool m_bReflectLineStyle;

        /// <summary>
        /// Determines whether it draws an inner line of the 
        /// arrow unit.
        /// </summary>
        private bool m_bArrowUnitDrawInnerLine;

        /// <summary>
        /// Represents the length of the arrow unit.
        /// </summary>
        private IW_DALVINIA_FIXED m_fxArrowUnitLength;

        /// <summary>
        /// Represents the offset of the arrow unit.
        /// </summary>
        private IW_DALVINIA_FIXED m_fxArrowUnitOffset;       

        /// <summary>
        /// Represents the R-arrow unit length.
        /// </summary>
        private IW_DALVINIA_FIXED m_fxRArrowUnitLength;

        /// <summary>
        /// Represents the R-arrow unit offset.
        /// </summary>
        private IW_DALVINIA_FIXED m_fxRArrowUnitOffset;

        /// <summary>
        /// Determines whether it draws an inner line of the 
        /// circle unit.
        /// </summary>
        private bool m_bCircleUnitDrawInnerLine;

        /// <summary>
        /// Represents the radius of the circle unit.
        /// </summary>
        private IW_DALVINIA_FIXED m_fxCircleUnitRadius;
   
        /// <summary>
        /// Determines whether it draws an inner line of the 
        /// square unit.
        /// </summary>
        private bool m_bSquareUnitDrawInnerLine;

        /// <summary>
        /// Represents the length of the square unit.
        /// </summary>
        private IW_DALVINIA_FIXED m_fxSquareUnitLength;

        /// <summary>
        /// Determines whether it draws an inner line of the 
        /// diamond unit.
        /// </summary>
        private bool m_bDiamondUnitDrawInnerLine;

        /// <summary>
        /// Represents the length of the diamond unit.
        /// </summary>
        private IW_DALVINIA_FIXED m_fxDiamondUnitLength;

        /// <summary>
        /// Represents the length of the butt unit.
        /// </summary>
        private IW_DALVINIA_FIXED m_fxButtUnitLength;

        /// <summary>
        /// Represents the length of the slash unit.
        /// </summary>
        private IW_DALVINIA_FIXED m_fxSlashUnitLength;

        /// <summary>
        /// Logger instance.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("PCM");

        /// <summary>
        /// Initializes a new instance of the CIwEndPointSetting class.
        /// </summary>
        /// <param name="i_unmanagedEndPointSetting">
        /// Unmanaged object.
        /// </param>
        public unsafe CIwEndPointSetting(IW_END_POINT_SETTING* i_unmanagedEndPointSetting)
        {
            // The constant gives the start and end log entries the same
            // "CIwEndPointSetting.CIwEndPointSetting" key, so they can be paired in the log.
            const string THIS_FUNCTION_NAME = "CIwEndPointSetting";

            try
            {
                // The native pointer is logged as an IntPtr, which records its address. This runs
                // before the structure is read, so a failed read still leaves a start entry.
                s_logger.LogFunctionStart(
                    "CIwEndPointSetting." + THIS_FUNCTION_NAME,
                    "Argument1 = {0}",
                    new IntPtr(i_unmanagedEndPointSetting));

                // Every field is filled from the native structure here. If this throws,
                // construction fails and the caller never receives a half-filled object.
                this.FromUnmanaged(i_unmanagedEndPointSetting);
            }
            catch (CIwMarshalException e)
            {
                // Marshal errors are rethrown as they are. Callers that catch CIwMarshalException
                // still see that type.
                throw e;
            }
            catch (Exception e)
            {
                // Other exceptions are rethrown without wrapping, so callers get the original
                // exception type.
                throw e;
            }
            finally
            {
                // This runs in finally, so every start entry gets a matching end entry, even when
                // FromUnmanaged throws.
                s_logger.LogFunctionEnd(
                    "CIwEndPointSetting." + THIS_FUNCTION_NAME);
            }
        }

        /// <summary>
        /// Returns a String representation of this object.
        /// </summary>
        /// <returns>Object string representation</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1062:Validate arguments of public methods",
            MessageId = "0",
            Justification = "Confirmed processing is correct.")]
        public override string ToString()
        {
            // The fourteen placeholders must stay in the same order as the arguments below. A
            // placeholder index with no argument makes string.Format throw FormatException.
            // Current culture is used, so the text can differ between machines and is meant for
            // logs, not parsing.
            string toString = string.Format(
                CultureInfo.CurrentCulture,
                "bReflectLineStyle: {0} " +
                "bArrowUnitDrawInnerLine: {1} " +
                "fxArrowUnitLength: {2} " +
                "fxArrowUnitOffset: {3} " +
                "fxRArrowUnitLength: {4} " +
                "fxRArrowUnitOffset: {5} " +
                "bCircleUnitDrawInnerLine: {6} " +
                "fxCircleUnitRadius: {7} " +
                "bSquareUnitDrawInnerLine: {8} " +
                "fxSquareUnitLength: {9} " +
                "bDiamondUnitDrawInnerLine: {10} " +
                "fxDiamondUnitLength: {11} " +
                "fxButtUnitLength: {12} " +
                "fxSlashUnitLength: {13}",
                this.m_bReflectLineStyle,
                this.m_bArrowUnitDrawInnerLine,
                this.m_fxArrowUnitLength,
                this.m_fxArrowUnitOffset,
                this.m_fxRArrowUnitLength,
                this.m_fxRArrowUnitOffset,
                this.m_bCircleUnitDrawInnerLine,
                this.m_fxCircleUnitRadius,
                this.m_bSquareUnitDrawInnerLine,
                this.m_fxSquareUnitLength,
                this.m_bDiamondUnitDrawInnerLine,
                this.m_fxDiamondUnitLength,
                this.m_fxButtUnitLength,
                this.m_fxSlashUnitLength);

            return toString;
        }

        /// <summary>
        /// Gets or sets a value indicating whether it reflects
        /// the line style.
        /// </summary>
        public bool ReflectLineStyle
        {
            // U1 marshals the bool as a single byte (0 or 1) instead of the 4-byte Win32 BOOL. The
            // native side must read it as one byte.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.m_bReflectLineStyle;
            }

            // Incoming values are marshalled as one byte, matching the getter, so both directions
            // use the same width.
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.m_bReflectLineStyle = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it draws
        /// an inner line of the arrow unit.
        /// </summary>
        public bool ArrowUnitDrawInnerLine
        {
            // Same one-byte marshalling as ReflectLineStyle. Keep the getter and setter attributes
            // in step.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.m_bArrowUnitDrawInnerLine;
            }

            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.m_bArrowUnitDrawInnerLine = value;
            }
        }

        /// <summary>
        /// Gets or sets the length of the arrow unit.
        /// </summary>
        public IW_DALVINIA_FIXED ArrowUnitLength
        {
            get
            {
                return this.m_fxArrowUnitLength;
            }

            set
            {
                // No range check is done here. Zero or negative lengths are stored exactly as
                // given.
                this.m_fxArrowUnitLength = value;
            }
        }

        /// <summary>
        /// Gets or sets the offset of the arrow unit.
        /// </summary>
        public IW_DALVINIA_FIXED ArrowUnitOffset
        {
            get
            {
                return this.m_fxArrowUnitOffset;
            }

            set
            {
                // The offset is stored without a check. Its sign and size are left to the native
                // library.
                this.m_fxArrowUnitOffset = value;
            }
        }

        /// <summary>
        /// Gets or sets the R-arrow unit length.
        /// </summary>
        public IW_DALVINIA_FIXED RArrowUnitLength
        {
            get
            {
                return this.m_fxRArrowUnitLength;
            }

            set
            {
                this.m_fxRArrowUnitLength = value;
            }
        }

        /// <summary>
        /// Gets or sets the R-arrow unit offset.
        /// </summary>
        public IW_DALVINIA_FIXED RArrowUnitOffset
        {
            get
            {
                return this.m_fxRArrowUnitOffset;
            }

            set
            {
                this.m_fxRArrowUnitOffset = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it 
        /// draws an inner line of the circle unit.
        /// </summary>
        public bool CircleUnitDrawInnerLine
        {
            // The bool is marshalled as one byte, like the other inner-line flags in this class.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.m_bCircleUnitDrawInnerLine;
            }

            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.m_bCircleUnitDrawInnerLine = value;
            }
        }

        /// <summary>
        /// Gets or sets the radius of the circle unit.
        /// </summary>
        public IW_DALVINIA_FIXED CircleUnitRadius
        {
            get
            {
                return this.m_fxCircleUnitRadius;
            }

            set
            {
                // A zero or negative radius is accepted and stored unchanged.
                this.m_fxCircleUnitRadius = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it 
        /// draws an inner line of the square unit.
        /// </summary>
        public bool SquareUnitDrawInnerLine
        {
            // The bool is marshalled as one byte, like the other inner-line flags.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.m_bSquareUnitDrawInnerLine;
            }

            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.m_bSquareUnitDrawInnerLine = value;
            }
        }

        /// <summary>
        /// Gets or sets the length of the square unit.
        /// </summary>
        public IW_DALVINIA_FIXED SquareUnitLength
        {
            get
            {
                return this.m_fxSquareUnitLength;
            }

            set
            {
                this.m_fxSquareUnitLength = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it 
        /// draws an inner line of the diamond unit.
        /// </summary>
        public bool DiamondUnitDrawInnerLine
        {
            // The bool is marshalled as one byte, like the other inner-line flags.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.m_bDiamondUnitDrawInnerLine;
            }

            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.m_bDiamondUnitDrawInnerLine = value;
            }
        }

        /// <summary>
        /// Gets or sets the length of the diamond unit.
        /// </summary>
        public IW_DALVINIA_FIXED DiamondUnitLength
        {
            get
            {
                return this.m_fxDiamondUnitLength;
            }

            set
            {
                this.m_fxDiamondUnitLength = value;
            }
        }

        /// <summary>
        /// Gets or sets the length of the butt unit.
        /// </summary>
        public IW_DALVINIA_FIXED ButtUnitLength
        {
            get
            {
                return this.m_fxButtUnitLength;
            }

            set
            {
                // Butt and slash lengths are stored unchecked, like the other unit lengths.
                this.m_fxButtUnitLength = value;
            }
        }

        /// <summary>
        /// Gets or sets the length of the slash unit.
        /// </summary>
        public IW_DALVINIA_FIXED SlashUnitLength
        {
            get
            {
                return this.m_fxSlashUnitLength;
            }

            set
            {
                this.m_fxSlashUnitLength = value;
            }
        }
   }
}
