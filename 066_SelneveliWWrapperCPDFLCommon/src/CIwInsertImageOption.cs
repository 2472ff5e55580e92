namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Runtime.InteropServices;
    using Selnevel.iW.Common.Library.Log;

    /// <summary>
    /// Class that shows the options of the image inserting.
    /// </summary>
    public partial class CIwInsertImageOption
    {
        /// <summary>
        /// Page after which the image is inserted.
        /// </summary>
        private int _InsertPageAfter;

        /// <summary>
        /// File path of the image for insert.
        /// </summary>
        private string _ImageFilePath;
        
        /// <summary>
        /// Compression method of data.
        /// </summary>
        private IwFilterType _Compress;

        /// <summary>
        /// Q-factor of DCT.
        /// </summary>
        private int _DctQFactor;

        /// <summary>
        /// TURE: Out of PDF file.
        /// </summary>
        private bool _Externalize;

        /// <summary>
        /// TURE: Interpolation process.
        /// </summary>
        private bool _Interpolate;

        /// <summary>
        /// Path of ICC colour management profile.
        /// </summary>
        private string _ColorProfile;

        /// <summary>
        /// Logger instance.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("PCM");

        /// <summary>
        /// Initializes a new instance of the CIwInsertImageOption class.
        /// </summary>
        /// <param name="i_unmanagedInsertImageOption">
        /// Unmanaged object.
        /// </param>
        public unsafe CIwInsertImageOption(IW_INSERT_IMAGE_OPTION* i_unmanagedInsertImageOption)
        {
            // The constant gives the start and end log entries the same "CIwInsertImageOption"
            // key.
            const string THIS_FUNCTION_NAME = "CIwInsertImageOption";

            try
            {
                // The native address is logged before the structure is read, so a failed read
                // still leaves a start entry.
                s_logger.LogFunctionStart(
                    "CIwInsertImageOption." + THIS_FUNCTION_NAME,
                    "Argument1 = {0}",
                    new IntPtr(i_unmanagedInsertImageOption));

                // The page, paths, compression, Q-factor and the two flags are filled from the
                // native structure. A throw here aborts construction.
                this.FromUnmanaged(i_unmanagedInsertImageOption);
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
                // This runs in finally, so the end entry is logged on both success and failure.
                s_logger.LogFunctionEnd(
                    "CIwInsertImageOption." + THIS_FUNCTION_NAME);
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
            // The seven placeholders must match the argument order below. A null path or profile
            // prints as empty.
            string toString = string.Format(
                CultureInfo.CurrentCulture,
                "InsertPageAfter: {0} " +
                "ImageFilePath: {1} " +
                "Compress: {2} " +
                "DctQFactor: {3} " +
                "Externalize: {4} " +
                "Interpolate: {5} " +
                "ColorProfile: {6}",
                this._InsertPageAfter,
                this._ImageFilePath,
                this._Compress,
                this._DctQFactor,
                this._Externalize,
                this._Interpolate,
                this._ColorProfile);

            return toString;
        }

        /// <summary>
        /// Gets or sets a value Page after which the image is inserted.
        /// </summary>
        public int InsertPageAfter
        {
            get
            {
                return this._InsertPageAfter;
            }

            set
            {
                // The page number is stored unchecked. Values past the last page or below zero are
                // kept.
                this._InsertPageAfter = value;
            }
        }

        /// <summary>
        /// Gets or sets a value File path of the image for insert.
        /// </summary>
        public string ImageFilePath
        {
            get
            {
                return this._ImageFilePath;
            }

            set
            {
                // The path is not checked for existence here, and null is accepted.
                this._ImageFilePath = value;
            }
        }

        /// <summary>
        /// Gets or sets a value Compression method of data.
        /// </summary>
        public IwFilterType Compress
        {
            get
            {
                return this._Compress;
            }

            set
            {
                // Any IwFilterType value is stored, including undefined numbers.
                this._Compress = value;
            }
        }

        /// <summary>
        /// Gets or sets a value TURE: Out of PDF file.
        /// </summary>
        public bool Externalize
        {
            // U1 marshals the flag as a single byte (0 or 1), not a 4-byte BOOL.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this._Externalize;
            }

            // The setter uses the same one-byte width as the getter.
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this._Externalize = value;
            }
        }

        /// <summary>
        /// Gets or sets a value TURE: Interpolation process.
        /// </summary>
        public bool Interpolate
        {
            // The flag is marshalled as one byte, like Externalize.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this._Interpolate;
            }

            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this._Interpolate = value;
            }
        }

        /// <summary>
        /// Gets or sets a value Q-factor of DCT.
        /// </summary>
        public int DctQFactor
        {
            get
            {
                return this._DctQFactor;
            }

            set
            {
                // The Q-factor is stored unchecked. Its sign and range are left to the native
                // library.
                this._DctQFactor = value;
            }
        }

        /// <summary>
        /// Gets or sets a value Path of ICC colour management profile.
        /// </summary>
        public string ColorProfile
        {
            get
            {
                return this._ColorProfile;
            }

            set
            {
                // Null is accepted. The path is not checked for existence.
                this._ColorProfile = value;
            }
        }
    }
}
