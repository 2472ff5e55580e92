/*
 * View model for one input icon that wraps the XML node passed to its constructor. Its display
 * name raises change notification for binding, and its list of context infos is created lazily.
 * For command logging it supplies a hash of the display name rather than the name itself.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.XPath;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    public class CDtInputIconViewModel : CDtViewModelBase , IDtCommandArgs
    {
        private string m_displayName = string.Empty;
        private IXPathNavigable m_xmlElement;
        private IList<CDtIconContextInfo> m_contextInfoList;


        public CDtInputIconViewModel(IXPathNavigable i_xmlElement)
        {
            m_xmlElement = i_xmlElement;
        }

        public string DisplayName
        {
            get { return m_displayName; }
            set
            {
                m_displayName = value;
                NotifyPropertyChanged("DisplayName");
            }
        }

        /// <summary>
        /// Unlike DisplayName, replacing the node raises no property-change notification.
        /// </summary>
        public IXPathNavigable XmlElement
        {
            get { return m_xmlElement; }
            set { m_xmlElement = value; }
        }
        /// <summary>
        /// Creates an empty Collection on first access, so the getter never returns null; there is
        /// no setter, so callers fill the returned list in place.
        /// </summary>
        public IList<CDtIconContextInfo> ContextInfoList
        {
            get {
                if (m_contextInfoList == null)
                {
                    m_contextInfoList = new Collection<CDtIconContextInfo>();
                }
                return m_contextInfoList;
            }
        }

        /// <summary>
        /// Returns CIwLogger.GetHashString of DisplayName, so the command log receives a hash of
        /// the name.
        /// </summary>
        public string ToCommandLogString()
        {
            return (CIwLogger.GetHashString(this.DisplayName));
        }

    }
}
