namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System.Globalization;
    using System.Runtime.InteropServices;
    using Selnevel.iW.Wrapper.CPDFL.Common;


    /// <summary>
    /// Holds information on monolithic image conversion
    /// </summary>
    public partial class CIwMonolithicImageOption
    {
        #region Data Members

        /// <summary>
        /// Page bounds are stored as given. Nothing here checks that StartPage is not after
        /// EndPage, and a value of -1 passes through unchanged.
        /// </summary>
        private int _startPage;
        private int _endPage;
        /// <summary>
        /// The gaps are whole units of 1/72 inch, so a converted millimetre value must be made
        /// whole first. For example, 2.5 mm gives 2.5 * 72 / 25.4 = 7.086, which has to be stored
        /// as 7.
        /// </summary>
        private int _innerTolerantGap;
        private int _outerTolerantGap;
        private bool _clipCheck;
        private bool _annotsCheck;
        private bool _exceptImageCheck;

        #endregion

        #region Properties

        /// <summary>
        /// Start page of the conversion. 
        /// </summary>
        /// <remarks>
        /// The initial value is -1, which specifies that all pages should be converted.
        /// </remarks>
        public int StartPage
        {
            get { return this._startPage; }
            set { this._startPage = value; }
        }
        /// <summary>
        /// End page of the conversion.
        /// </summary>
        /// <remarks>
        /// The initial value is -1, which specifies that all pages should be converted.
        /// </remarks>
        public int EndPage
        {
            get { return this._endPage; }
            set { this._endPage = value; }
        }
        /// <summary>
        /// Inner area to determine the clip area for each of all edge coordinates
        /// </summary>
        /// <remarks>
        /// The value must be greater than zero. If you want to specify 2.5 mm, you should
        /// specify "2.5[mm] * 72[dpi]/25.4 = 7.086...". Unit: 1/72 inches
        /// </remarks>
        public int InnerTolerantGap
        {
            get { return this._innerTolerantGap; }
            set { this._innerTolerantGap = value; }
        }
        /// <summary>
        /// Clip area for each of all edge coordinates
        /// </summary>
        /// <remarks>
        /// The value must be greater than zero. If you want to specify 2.5 mm, you should
        /// specify "2.5[mm] * 72[dpi]/25.4 = 7.086...". Unit: 1/72 inches
        /// </remarks>
        public int OuterTolerantGap
        {
            get { return this._outerTolerantGap; }
            set { this._outerTolerantGap = value; }
        }
        /// <summary>
        /// Whether the image in the clipped area is checked
        /// </summary>
        public bool ClipCheck
        {
            // U1 marshals the bool as a single byte. Without it, interop uses the default
            // four-byte Win32 BOOL for this accessor.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return this._clipCheck; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { this._clipCheck = value; }
        }
        /// <summary>
        /// Whether not only the content stream but also the annotation stream is checked
        /// </summary>
        public bool AnnotsCheck
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return this._annotsCheck; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { this._annotsCheck = value; }
        }
        /// <summary>
        /// Whether the images in the content stream of the page object are not checked
        /// </summary>
        public bool ExceptImageCheck
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return this._exceptImageCheck; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { this._exceptImageCheck = value; }
        }

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_unmanaged">Unmanaged structure pointer.</param>
        public unsafe CIwMonolithicImageOption(IW_MONOLITHIC_IMAGE_OPTION* i_unmanaged)
        {
            // All fields come from the native structure, so the pointer must reference a live
            // IW_MONOLITHIC_IMAGE_OPTION for the length of this call.
            this.FromUnmanaged(i_unmanaged);
        }


        /// <summary>
        /// Override the ToString Method.
        /// </summary>
        public override string ToString()
        {
            // The numbers are formatted with the thread's current culture, so log text can differ
            // between machines. Booleans print as True or False.
            string result = string.Format(CultureInfo.CurrentCulture,
                "StartPage: {0} EndPage: {1} InnerTolerantGap: {2} OuterTolerantGap: {3} "
                + "ClipCheck: {4} AnnotsCheck: {5} ExceptImageCheck: {6}",
               this.StartPage, this.EndPage, this.InnerTolerantGap, this.OuterTolerantGap,
               this.ClipCheck, this.AnnotsCheck, this.ExceptImageCheck);

            return result;
        }
    }
}
