using System;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Wrapper.FAXSDK.Managed
{
    /// <summary>
    /// class of job infomation
    /// </summary>
    public class CIwFaxJobInfo
    {
        #region internal member variable
        /// <summary>logger object</summary>
        internal static CIwLogger s_logger = CIwLogManager.GetLogger(CIwCommon.MODULE_ID_L_FAXSDK_MANAGED);
        #endregion
        /// <summary>
        /// Constructor of CIwFaxJobInfo
        /// </summary>
        public CIwFaxJobInfo()
        {
            try
            {
                s_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // A mask of 0 means no DT_FAXJOBINFO member is marked as effective until the
                // caller sets the flags.
                this.FaxJobInfoMask = 0;
                this.TransMode = 0;
                // A value of 0 equals CDM_FAX_COVERPAGE_OFF, so a new job has the cover page
                // disabled.
                this.CoverPageMode = 0;
                this.BroadcastSpec = 0;
                this.TotalAddress = 0;
                // The prefix starts as an empty string rather than null. The other numeric fields
                // default to 0.
                this.PrefixNumber = "";
                this.LineSecection = 0;
            }
            finally
            {
                s_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Effective FAG of DT_FAXJOBINFO structure member
        /// </summary>
        [CLSCompliant(false)]
        public UInt32 FaxJobInfoMask { get; set; }
        /// <summary>
        /// Transmitter Send / receive mode
        /// </summary>
        public short TransMode { get; set; }
        /// <summary>
        /// Existence of cover page
        /// </summary>
        public short CoverPageMode { get; set; }
        /// <summary>
        /// The broadcast designation
        /// </summary>
        public short BroadcastSpec { get; set; }
        /// <summary>
        /// Number of recipients
        /// </summary>
        public short TotalAddress { get; set; }
        /// <summary>
        /// Transmitter Prefix telephone number
        /// </summary>
        public string PrefixNumber { get; set; }
        /// <summary>
        /// Line selection designation
        /// </summary>
        public short LineSecection { get; set; }
    }
}
