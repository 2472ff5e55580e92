namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Selnevel.iW.Common.Library.Log;

    /// <summary>
    /// Class that shows the image status.
    /// </summary>
    public partial class CIwImageState
    {
        /// <summary>
        /// Valid state flag.
        /// </summary>
        private uint _ValidStateFlag;

        /// <summary>
        /// Angle of rotation of the image.
        /// </summary>
        private IW_DALVINIA_FIXED _fxRotateAngle;

        /// <summary>
        /// Mode of blending when synthesized.
        /// </summary>
        private IwBlendMode _TransBlendMode;

        /// <summary>
        /// Permeability.
        /// </summary>
        private IW_DALVINIA_FIXED _fxTransparency;

        /// <summary>
        /// Logger instance.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("PCM");

        /// <summary>
        /// Initializes a new instance of the CIwImageState class.
        /// </summary>
        /// <param name="i_unmanagedImageState">Unmanaged object</param>
        public unsafe CIwImageState(IW_IMAGE_STATE* i_unmanagedImageState)
        {
            // The constant gives the start and end log entries the same
            // "CIwImageState.CIwImageState" key.
            const string THIS_FUNCTION_NAME = "CIwImageState";

            try
            {
                s_logger.LogFunctionStart(
                    "CIwImageState." + THIS_FUNCTION_NAME,
                    "Argument1 = {0}",
                    new IntPtr(i_unmanagedImageState));

                // Flags, angle, blend mode and transparency are filled from the native structure.
                // A throw here aborts construction.
                this.FromUnmanaged(i_unmanagedImageState);
            }
            catch (CIwMarshalException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // This runs in finally, so the end entry is written even when FromUnmanaged
                // throws.
                s_logger.LogFunctionEnd(
                    "CIwImageState." + THIS_FUNCTION_NAME);
            }
        }

        /// <summary>
        /// Initializes a new instance of the CIwImageState class.
        /// </summary>
        public CIwImageState()
        {
            // This constructor only logs. Every field keeps its default: 0 for the numbers and the
            // zero value of IwBlendMode.
            const string THIS_FUNCTION_NAME = "CIwImageState";

            s_logger.LogFunctionStart(
                "CIwImageState." + THIS_FUNCTION_NAME);

            s_logger.LogFunctionEnd(
                "CIwImageState." + THIS_FUNCTION_NAME);
        }

        /// <summary>
        /// Resrtes the memory occupied by holding the <paramref name="io_unmanagedImageState"/> passed above.
        /// </summary>
        /// <param name="io_unmanagedImageState">Unmanaged object</param>
        public static unsafe void FreeUnmanaged(IW_IMAGE_STATE* io_unmanagedImageState)
        {
            const string THIS_FUNCTION_NAME = "FreeUnmanaged";

            try
            {
                s_logger.LogFunctionStart(
                    "CIwImageState." + THIS_FUNCTION_NAME,
                    "Argument1 = {0}",
                    new IntPtr(io_unmanagedImageState));
            }
            catch (CIwMarshalException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                // Non-marshal exceptions are wrapped in CIwMarshalException, so callers of
                // FreeUnmanaged only need to catch that one type.
                CIwMarshalException exception = new CIwMarshalException(e);

                throw exception;
            }
            finally
            {
                // The same pointer is logged as the result, so the start and end entries show one
                // address.
                s_logger.LogFunctionEnd(
                    "CIwImageState." + THIS_FUNCTION_NAME,
                    "Result1 = {0}",
                    new IntPtr(io_unmanagedImageState));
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
            // The format ends with a trailing space, which appears in the logged text.
            string toString = string.Format(
                CultureInfo.CurrentCulture,
                "ValidStateFlag: {0} " +
                "fxRotateAngle: {1} " +
                "TransBlendMode: {2} " +
                "fxTransparency: {3} ",
                this._ValidStateFlag,
                this._fxRotateAngle,
                this._TransBlendMode,
                this._fxTransparency);

            return toString;
        }

        /// <summary>
        /// Gets or sets a value Valid state flag.
        /// </summary>
        public uint ValidStateFlag
        {
            get
            {
                return this._ValidStateFlag;
            }

            set
            {
                // The flag bits are stored unchecked. Unknown bits are kept.
                this._ValidStateFlag = value;
            }
        }

        /// <summary>
        /// Gets or sets a value Angle of rotation.
        /// </summary>
        public IW_DALVINIA_FIXED RotateAngle
        {
            get
            {
                return this._fxRotateAngle;
            }

            set
            {
                // The angle is stored as given, with no normalization to a 0–360 range.
                this._fxRotateAngle = value;
            }
        }

        /// <summary>
        /// Gets or sets a value Mode of blending when synthesized.
        /// </summary>
        public IwBlendMode TransBlendMode
        {
            get
            {
                return this._TransBlendMode;
            }

            set
            {
                this._TransBlendMode = value;
            }
        }

        /// <summary>
        /// Gets or sets a value Permeability.
        /// </summary>
        public IW_DALVINIA_FIXED Transparency
        {
            get
            {
                return this._fxTransparency;
            }

            set
            {
                // Transparency is stored unchecked. No range is enforced here.
                this._fxTransparency = value;
            }
        }
    }
}
