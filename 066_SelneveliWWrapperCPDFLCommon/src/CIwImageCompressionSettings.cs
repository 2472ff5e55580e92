namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Selnevel.iW.Common.Library.Log;

    /// <summary>
    /// Class that shows the settings of image compression.
    /// </summary>
    public partial class CIwImageCompressionSettings
    {
        /// <summary>
        /// The state list of image compression of the color image.
        /// </summary>
        private CIwImageCompressionStateColor _imageCompressionStateColor;

        /// <summary>
        /// The state list of image compression of the grayscale image.
        /// </summary>
        private CIwImageCompressionStateGray _imageCompressionStateGray;

        /// <summary>
        /// The state list of image compression of the monochrome image.
        /// </summary>
        private CIwImageCompressionStateMono _imageCompressionStateMono;

        /// <summary>
        /// Color mode.
        /// </summary>
        private IwColorModeFlag _eColorModeFlag;

        /// <summary>
        /// Logger instance.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("PCM");

        /// <summary>
        /// Initializes a new instance of the CIwImageCompressionSettings class.
        /// </summary>
        /// <param name="i_unmanagedSrttings">Unmanaged object</param>
        public unsafe CIwImageCompressionSettings(IW_IMAGE_COMPRESSION_SETTINGS* i_unmanagedSrttings)
        {
            // The constant gives the start and end log entries the same
            // "CIwImageCompressionSettings" key.
            const string THIS_FUNCTION_NAME = "CIwImageCompressionSettings";

            try
            {
                // The native address is logged before any field is read, so a failed read still
                // leaves a start entry.
                s_logger.LogFunctionStart(
                    "CIwImageCompressionSettings." + THIS_FUNCTION_NAME,
                    "Argument1 = {0}",
                    new IntPtr(i_unmanagedSrttings));

                // The color, gray and mono states and the color mode are all filled from the
                // native structure. A throw here aborts construction.
                this.FromUnmanaged(i_unmanagedSrttings);
            }
            catch (CIwMarshalException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                // Exceptions are rethrown without wrapping, so callers see the original type.
                throw e;
            }
            finally
            {
                // This runs in finally, so the end entry is logged even when FromUnmanaged throws.
                s_logger.LogFunctionEnd(
                    "CIwImageCompressionSettings." + THIS_FUNCTION_NAME);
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
            // Each state is formatted by its own ToString, so this text nests all three
            // compression states. A null state prints as empty.
            string toString = string.Format(
                CultureInfo.CurrentCulture,
                "ImageCompressionStateColor: {0} " +
                "ImageCompressionStateGray: {1} " +
                "ImageCompressionStateMono: {2} " +
                "ColorModeFlag: {3}",
                this._imageCompressionStateColor,
                this._imageCompressionStateGray,
                this._imageCompressionStateMono,
                this._eColorModeFlag);

            return toString;
        }

        /// <summary>
        /// Gets or sets a value Image compression state list of color image.
        /// </summary>
        public CIwImageCompressionStateColor ImageCompressionStateColor
        {
            get
            {
                // The stored value is returned directly, so a caller gets exactly what was filled
                // from native or last set.
                return this._imageCompressionStateColor;
            }

            set
            {
                // The state is replaced as given, and null is accepted.
                this._imageCompressionStateColor = value;
            }
        }

        /// <summary>
        /// Gets or sets a value Image compression state list of grayscale image.
        /// </summary>
        public CIwImageCompressionStateGray ImageCompressionStateGray
        {
            get
            {
                return this._imageCompressionStateGray;
            }

            set
            {
                this._imageCompressionStateGray = value;
            }
        }

        /// <summary>
        /// Gets or sets a value Image compression state list of monochrome image.
        /// </summary>
        public CIwImageCompressionStateMono ImageCompressionStateMono
        {
            get
            {
                return this._imageCompressionStateMono;
            }

            set
            {
                this._imageCompressionStateMono = value;
            }
        }

        /// <summary>
        /// Gets or sets value color mode.
        /// </summary>
        public IwColorModeFlag ColorModeFlag
        {
            get
            {
                return this._eColorModeFlag;
            }

            set
            {
                // The color mode is stored unchecked. Values outside the defined flags are kept.
                this._eColorModeFlag = value;
            }
        }
    }
}
