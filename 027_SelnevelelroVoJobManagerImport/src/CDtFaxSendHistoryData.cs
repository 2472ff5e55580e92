using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace Selnevel.elroVo.JobManager.Import
{
    /// <summary>Representing job information for fax-send history data file.</summary> 
    internal class CDtFaxSendHistoryData
    {
        #region Members

        private IList<CDtFaxSendHistory> m_jobHistoryList = null;

        #endregion

        #region Construction and Destruction Logic

        /// <summary> Initialize this class. </summary>
        public CDtFaxSendHistoryData()
        {
            // The list is created once here and the property hands out this same instance, so it
            // is never null and callers add to or remove from it directly.
            m_jobHistoryList = new Collection<CDtFaxSendHistory>();
        }

        #endregion

        #region Public and Internal Properties

        /// <summary> Gets job information for fax send history data file. </summary> 
        public IList<CDtFaxSendHistory> JobHistoryList
        {
            get
            {
                return m_jobHistoryList;
            }
        }

        #endregion
    }   
}
