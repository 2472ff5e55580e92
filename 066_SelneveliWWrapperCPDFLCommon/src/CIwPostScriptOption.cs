namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.iW.Wrapper.CPDFL.Common;
    
    /// <summary>
    /// CIwPostScriptOption class. 
    /// </summary>
    public partial class CIwPostScriptOption
    {
        #region Data Members 

        private static CIwLogger s_logger = CIwLogManager.GetLogger("PCM");
        /// <summary>
        /// Flag sets are kept as uint and cast to their flag enums. The cast keeps every bit, so
        /// combined flags round-trip even when no single member matches.
        /// </summary>
        private uint _ControlFlags;
        private IwPrintWhat _PrintWhat;
        private int _Level;
        /// <summary>
        /// The strings may be null. String.Format prints a null argument as empty text in ToString.
        /// </summary>
        private string _OutputFilePath;
        private IwPSOutputType _OutputType;
        private uint _WhichMarks;
        private IwPSPrintMarkStyle _PrintMarkStyle;
        /// <summary>
        /// The print-mark line width is fixed-point, the same type the path state uses for its
        /// widths.
        /// </summary>
        private IW_DALVINIA_FIXED _LineWidth;
        private string _ProofProfile;
        private bool _InkBlack;
        private bool _PaperWhite;
        private IwPSPrintFlip _MirrorPrint;
        #endregion

        #region Property
        /// <summary>
        /// Control flags.
        /// </summary>
        public IwPSControlFlags ControlFlags
        {
            get
            {
                // Bits with no enum member are still returned, because the cast does not filter
                // them.
                return (IwPSControlFlags)this._ControlFlags;
            }
            set
            {
                this._ControlFlags = (uint)value;
            }
        }

        /// <summary>
        /// Target of the print.
        /// </summary>
        public IwPrintWhat PrintWhat
        {
            get { return this._PrintWhat; }
            set { this._PrintWhat = value; }
        }

        /// <summary>
        /// LanguageLevel of the output file.
        /// </summary>
        public int Level
        {
            get { return this._Level; }
            set { this._Level = value; }
        }

        /// <summary>
        /// Path for an output file.
        /// </summary>
        public string OutputFilePath
        {
            get { return this._OutputFilePath; }
            set { this._OutputFilePath = value; }
        }

        /// <summary>
        /// PostScript Type of the output file.
        /// </summary>
        public IwPSOutputType OutputType
        {
            get { return this._OutputType; }
            set { this._OutputType = value; }
        }

        /// <summary>
        /// Kind of print mark to be printed on each page.
        /// </summary>
        public IwPSPageMark WhichMarks
        {
            get
            {
                return (IwPSPageMark)this._WhichMarks;
            }
            set
            {
                this._WhichMarks = (uint)value;
            }
        }

        /// <summary>
        /// Style of print mark.
        /// </summary>
        public IwPSPrintMarkStyle PrintMarkStyle
        {
            get { return this._PrintMarkStyle; }
            set { this._PrintMarkStyle = value; }
        }

        /// <summary>
        /// Line width of print mark.
        /// </summary>
        public IW_DALVINIA_FIXED LineWidth
        {
            get { return this._LineWidth; }
            set { this._LineWidth = value; }
        }

        /// <summary>
        /// Profile to be used for proofing.
        /// </summary>
        public string ProofProfile
        {
            get { return this._ProofProfile; }
            set { this._ProofProfile = value; }
        }

        /// <summary>
        /// If ControlFlags has kIwPS_INK_BLACK and this is true, PostScript 
        /// function will not be used.
        /// </summary>
        public bool InkBlack
        {
            // U1 marshals the bool as one byte rather than the four-byte BOOL used by default.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return this._InkBlack; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { this._InkBlack = value; }
        }

        /// <summary>
        /// If ControlFlags has kIwPS_PAPER_WHITE and this is true, PostScript 
        /// function will not be used.
        /// </summary>
        public bool PaperWhite
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return this._PaperWhite; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { this._PaperWhite = value; }
        }

        /// <summary>
        /// Mirror printing.
        /// </summary>
        public IwPSPrintFlip MirrorPrint
        {
            get { return this._MirrorPrint; }
            set { this._MirrorPrint = value; }
        }

        #endregion

        /// <summary>
        /// Support constructor with unmanaged IW_POST_SCRIPT_OPTION.
        /// </summary>
        /// <param name="i_unmanagedPostScriptOption">IW_POST_SCRIPT_OPTION.</param>
        public unsafe CIwPostScriptOption(IW_POST_SCRIPT_OPTION* i_unmanagedPostScriptOption)
        {

            String method = null;

            try
            {
                method = "CIwPostScriptOption";
                object[] args = new object[1];
                args[0] = (IntPtr)i_unmanagedPostScriptOption;
                s_logger.LogFunctionStart("CIwPostScriptOption." + method, "Argument1 = {0}", args);

                // The structure's values, including its strings, are copied into managed fields
                // here. The caller keeps the native memory.
                FromUnmanaged(i_unmanagedPostScriptOption);
            }
            catch (CIwMarshalException)
            {
                // Marshal exceptions keep their type so callers can tell conversion failures
                // apart.
                throw;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                s_logger.LogFunctionEnd("CIwPostScriptOption." + method);
            }
        }

        /// <summary>
        /// Override the ToString Method.
        /// </summary>
        public override string ToString()
        {
            // ControlFlags and WhichMarks are logged from their uint fields, so they appear as
            // numbers and not as flag names.
            string result = String.Format(CultureInfo.CurrentCulture, "ControlFlags: {0} PrintWhat: {1} Level: {2} OutputFilePath: {3} OutputType: {4} WhichMarks: {5} PrintMarkStyle: {6} LineWidth: {7} ProofProfile: {8} InkBlack: {9} PaperWhite: {10} MirrorPrint: {11}", this._ControlFlags, this._PrintWhat, this._Level, this._OutputFilePath, this._OutputType, this._WhichMarks, this._PrintMarkStyle, this._LineWidth, this._ProofProfile, this._InkBlack, this._PaperWhite, this._MirrorPrint);

            return result;
        }
    }
}
