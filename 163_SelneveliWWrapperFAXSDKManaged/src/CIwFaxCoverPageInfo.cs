using System;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Wrapper.FAXSDK.Managed
{
    /// <summary>
    /// Class of bundle cover page info
    /// </summary>
    public class CIwFaxCoverPageInfo
    {
        #region internal member variable
        /// <summary>logger object</summary>
        internal static CIwLogger s_logger = CIwLogManager.GetLogger(CIwCommon.MODULE_ID_L_FAXSDK_MANAGED);
        #endregion
        /// <summary>
        /// Constructor of CIwFaxCoverPageInfo
        /// </summary>
        public CIwFaxCoverPageInfo()
        {
            try
            {
                s_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // A mask of 0 means no DT_FAXBASIC member is marked as effective until the caller
                // sets the flags.
                this.FaxDescriptionMask = 0;
                // The text fields start as empty strings rather than null, so a property reads as
                // null only if the caller explicitly sets it to null.
                this.FromName = "";
                this.FromNumber = "";
                this.FromCompany = "";
                this.FromDepartment = "";
                this.Notice = "";
                this.Comment = "";
                this.TemplateName = "";
                this.FromNumberEx = "";
            }
            finally
            {
                s_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Effective Flags of DT_FAXBASIC structure member
        /// </summary>
        [CLSCompliant(false)]
        public UInt32 FaxDescriptionMask { get; set; }
        /// <summary>
        /// Transmitter name
        /// </summary>
        public string FromName { get; set; }
        /// <summary>
        /// Transmitter Telephone and IPFax number
        /// </summary>
        public string FromNumber { get; set; }
        /// <summary>
        /// Transmitter Organization name
        /// </summary>
        public string FromCompany { get; set; }
        /// <summary>
        /// Transmitter Department name
        /// </summary>
        public string FromDepartment { get; set; }
        /// <summary>
        /// Note Text
        /// </summary>
        public string Notice { get; set; }
        /// <summary>
        /// Comment
        /// </summary>
        public string Comment { get; set; }
        /// <summary>
        /// Cover Sheet Name
        /// </summary>
        public string TemplateName { get; set; }
        /// <summary>
        /// Transmitter ISDN subaddress
        /// </summary>
        public string FromNumberEx { get; set; }
    }
}
