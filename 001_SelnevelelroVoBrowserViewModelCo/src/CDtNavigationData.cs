/*
 * Holds the descriptive data for one navigation tab: its id, title, description, header image file
 * name and context file name. The navigation type is fixed through the protected constructor, so
 * instances come only from derived classes and NavigationType cannot be changed afterwards. The
 * remaining values are plain settable fields that raise no change notification.
 */
using System.ComponentModel;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    public class CDtNavigationData
    {
        private DtTabId m_id;
        private DtNavigationType m_tabType;
        /// <summary>
        /// Title and Description start as empty strings, while the two file names start as null
        /// until set.
        /// </summary>
        private string m_title = string.Empty;
        private string m_description = string.Empty;
        private string m_headerImageFileName;
        private string m_contextFileName;

        protected CDtNavigationData(DtNavigationType i_type)
        {
            m_tabType = i_type;
        }

        public DtTabId Id
        {
            get { return m_id; }
            set { m_id = value; }
        }
        public DtNavigationType NavigationType
        {
            get { return m_tabType; }
        }

        public string Title
        {
            get { return m_title; }
            set { m_title = value; }
        }
        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }
        public string HeaderImageFileName
        {
            get { return m_headerImageFileName; }
            set { m_headerImageFileName = value; }
        }
        public string ContextFileName
        {
            get { return m_contextFileName; }
            set { m_contextFileName = value; }
        }
    }
}
