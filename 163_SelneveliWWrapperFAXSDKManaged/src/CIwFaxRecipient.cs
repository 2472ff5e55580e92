using System;
using System.Collections;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Wrapper.FAXSDK.Managed
{
    /// <summary>
    /// manage the structure of DT_FAXRECIPIENT
    /// </summary>
    public class CIwFaxRecipient
    {
        #region 内部変数定義
        /// <summary>sending information list</summary>
        private ArrayList m_faxRecipientList;
        #endregion

        #region internal member variable
        /// <summary>logger object</summary>
        internal static CIwLogger s_logger = CIwLogManager.GetLogger(CIwCommon.MODULE_ID_L_FAXSDK_MANAGED);
        #endregion
        /// <summary>
        /// Constructor of CIwFaxRecipient
        /// </summary>
        public CIwFaxRecipient()
        {
            try
            {
                s_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                m_faxRecipientList = new ArrayList();
            }
            finally
            {
                s_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// add information to structure memmber
        /// </summary>
        /// <param name="toName">Recipient name</param>
        /// <param name="toNumber">Recipient Telephone and IPFax number</param>
        /// <param name="toCompany">Recipient Organization name</param>
        /// <param name="toDepartment">Recipient Department name</param>
        /// <param name="toFCode">Recipient F Code</param>
        /// <param name="toFCodePassword">Recipient F Code Password</param>
        /// <param name="toISDNSubaddress">Recipient ISDN subaddress</param>
        /// <param name="toIPFAXNumber">IP-FAX type dial arrangement numbers</param>
        /// <param name="toCommunicationMode">IP-FAX(Communication mode)</param>
        /// <param name="toDialNumberType">IP-FAX(Number type)</param>
        [System.Security.SecurityCritical]
        [CLSCompliant(false)]
        public void AddFaxRecipient(
            string toName,
            string toNumber,
            string toCompany,
            string toDepartment,
            string toFCode,
            string toFCodePassword,
            string toISDNSubaddress,
            string toIPFAXNumber,
            short toCommunicationMode,
            short toDialNumberType)
        {
            DT_FAXRECIPIENT faxRecipient = new DT_FAXRECIPIENT();
            // The marshaled size of the type is stored in the entry itself and then narrowed to
            // short.
            faxRecipient.faxRecipientSize = (short)System.Runtime.InteropServices.Marshal.SizeOf(typeof(DT_FAXRECIPIENT));
            // No trimming or null check happens here. Values are stored exactly as they are passed
            // in.
            faxRecipient.toName = (toName);
            faxRecipient.toNumber = (toNumber);
            faxRecipient.toCompany = (toCompany);
            faxRecipient.toDepartment = (toDepartment);
            faxRecipient.toFCode = (toFCode);
            faxRecipient.toFCodePassword = (toFCodePassword);
            faxRecipient.toISDNSubaddress = (toISDNSubaddress);
            faxRecipient.toIPFAXNumber = (toIPFAXNumber);
            faxRecipient.toCommunicationMode = (toCommunicationMode);
            faxRecipient.toDialNumberType = (toDialNumberType);
            
            // Entries are kept in the order they are added, and duplicates are allowed. That order
            // is the order GetFaxRecipientList returns.
            m_faxRecipientList.Add(faxRecipient);
        }

        /// <summary>
        /// obtain the amount of data for transmission
        /// </summary>
        /// <returns>The number of added fax number</returns>
        public int GetFaxRecipientSum()
        {
            // The count includes duplicates and is 0 before any entry is added.
            return m_faxRecipientList.Count;
        }
        /// <summary>
        /// Fax sending confirmation
        /// </summary>
        /// <returns>Fax sending list</returns>
        internal DT_FAXRECIPIENT[] GetFaxRecipientList()
        {
            // Each call builds a new array, so an empty list gives an empty array. Resizing the
            // returned array does not change the stored list.
            DT_FAXRECIPIENT[] retList = new DT_FAXRECIPIENT[m_faxRecipientList.Count];
            m_faxRecipientList.CopyTo(retList);
            return retList;
        }
    }
}
