namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Selnevel.iW.Common.Library.Log;

    /// <summary>
    /// Class that shows the state of image compression.
    /// </summary>
    public class CIwImageCompressionState
    {
        /// <summary>
        /// Image resolution (width per inch).
        /// </summary>
        private IW_DALVINIA_FIXED _fxResolutionX;

        /// <summary>
        /// Image resolution (height per inch).
        /// </summary>
        private IW_DALVINIA_FIXED _fxResolutionY;

        /// <summary>
        /// Minimum image resolution.
        /// </summary>
        private IW_DALVINIA_FIXED _fxMinResolution;

        /// <summary>
        /// Compression filter type.
        /// </summary>
        private IwFilterType _eFilterType;

        /// <summary>
        /// Image compression quality.
        /// </summary>
        private uint _ulImageQuality;

        /// <summary>
        /// Downsampling type.
        /// </summary>
        private IwImageSamplingStateFlag _eImageSamplingStateFlag;

        /// <summary>
        /// Logger instance.
        /// </summary>
        protected static CIwLogger s_logger = CIwLogManager.GetLogger("PCM");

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
            // The six placeholders must match the argument order below. Fixed-point and enum
            // values are formatted with their own ToString under the current culture.
            string toString = string.Format(
                CultureInfo.CurrentCulture,
                "ResolutionX: {0} " +
                "ResolutionY: {1} " +
                "MinResolution: {2} " +
                "FilterType {3} " +
                "ImageQuality: {4} " +
                "ImageSamplingStateFlag: {5}",
                this._fxResolutionX,
                this._fxResolutionY,
                this._fxMinResolution,
                this._eFilterType,
                this._ulImageQuality,
                this._eImageSamplingStateFlag);

            return toString;
        }

        /// <summary>
        /// Gets or sets a value Image resolution (width per inch).
        /// </summary>
        public IW_DALVINIA_FIXED ResolutionX
        {
            get
            {
                return this._fxResolutionX;
            }

            set
            {
                // Resolution is stored unchecked. Zero or negative values are kept as given.
                this._fxResolutionX = value;
            }
        }

        /// <summary>
        /// Gets or sets a value Image resolution (height per inch).
        /// </summary>
        public IW_DALVINIA_FIXED ResolutionY
        {
            get
            {
                return this._fxResolutionY;
            }

            set
            {
                this._fxResolutionY = value;
            }
        }

        /// <summary>
        /// Gets or sets a value Minimum image resolution.
        /// </summary>
        public IW_DALVINIA_FIXED MinResolution
        {
            get
            {
                return this._fxMinResolution;
            }

            set
            {
                // There is no check that the minimum stays at or below ResolutionX or ResolutionY.
                this._fxMinResolution = value;
            }
        }

        /// <summary>
        /// Gets or sets a value Compression filter type.
        /// </summary>
        public IwFilterType FilterType
        {
            get
            {
                return this._eFilterType;
            }

            set
            {
                // Any IwFilterType value is accepted, including numbers outside its defined
                // members.
                this._eFilterType = value;
            }
        }

        /// <summary>
        /// Gets or sets a value Image compression quality.
        /// </summary>
        public uint ImageQuality
        {
            get
            {
                return this._ulImageQuality;
            }

            set
            {
                // Being uint, the quality cannot be negative. No upper bound is enforced here.
                this._ulImageQuality = value;
            }
        }

        /// <summary>
        /// Gets or sets a value Downsampling type.
        /// </summary>
        public IwImageSamplingStateFlag ImageSamplingStateFlag
        {
            get
            {
                return this._eImageSamplingStateFlag;
            }

            set
            {
                // The flag is stored unchecked. Undefined values or combinations are not rejected.
                this._eImageSamplingStateFlag = value;
            }
        }
    }
}
