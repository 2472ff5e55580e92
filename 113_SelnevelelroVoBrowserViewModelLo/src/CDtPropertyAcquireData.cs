/*
 * Carries one property request or result: a root item, a target item, a selected directory item,
 * an optional plug-in object, and two delegates, one to fetch property data and one to update the
 * property pane. Equality compares only the three item references. Queue searches and removals
 * therefore match requests that point at the same items, even when their delegates or plug-in
 * object differ. The plug-in object can only be supplied through a constructor.
 */
using System;

using System.Windows;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;



namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    public class CDtPropertyAcquireData
    {
        /// <summary>
        /// RootItemInfo
        /// </summary>
        public IDtViewItemInfo RootItemInfo
        {
            get { return m_rootItemInfo; }
            set { m_rootItemInfo = value; }
        }

        /// <summary>
        /// TargetItemInfo
        /// </summary>
        public IDtViewItemInfo TargetItemInfo
        {
            get { return m_targetItemInfo; }
            set { m_targetItemInfo = value; }
        }

        /// <summary>
        /// SelectedDirectoryItem
        /// </summary>
        public CDtTreeItemViewModel SelectedDirectoryItem
        {
            get { return m_selectedDirectoryItem; }
            set { m_selectedDirectoryItem = value; }
        }

        /// <summary>
        /// GetItemPropertyDataDelegete
        /// </summary>
        public GetItemPropertyDataDelegete GetItemPropertyDataDelegete
        {
            // The manager's acquire step calls this on the worker thread with this object and the
            // view model; its result reaches the setter only if it is a CDtPropertyAcquireData.
            get { return m_getItemPropertyDataDelegete; }
            set { m_getItemPropertyDataDelegete = value; }
        }

        /// <summary>
        /// UpdatePropertyPaneDelegate
        /// </summary>
        public UpdatePropertyPaneDelegate UpdatePropertyPaneDelegate
        {
            // The manager reads this from the returned result object, not from the request, when
            // the result is delivered.
            get { return m_updatePropertyPaneDegate; }
            set { m_updatePropertyPaneDegate = value; }
        }

        /// <summary>
        /// PlugIn data
        /// </summary>
        public object PlugInDataManager
        {
            // Read-only: fixed by the constructors that take it, and null otherwise.
            get { return m_plugInDataManager; }
        }

        /// <summary>
        /// Leaves every field null; the settable properties can fill them in later, while
        /// PlugInDataManager stays null.
        /// </summary>
        public CDtPropertyAcquireData()
        {

        }

        /// <param name="i_rootItemInfo"></param>
        /// <param name="i_targetItemInfo"></param>
        /// <param name="i_selectedDirectoryItem"></param>
        public CDtPropertyAcquireData(IDtViewItemInfo i_rootItemInfo, IDtViewItemInfo i_targetItemInfo, CDtTreeItemViewModel i_selectedDirectoryItem)
        {
            this.m_rootItemInfo = i_rootItemInfo;
            this.m_targetItemInfo = i_targetItemInfo;
            this.m_selectedDirectoryItem = i_selectedDirectoryItem;

            // Without a get delegate, this request's acquire step returns null, so nothing is
            // delivered for it unless the property is set afterwards.
            this.m_getItemPropertyDataDelegete = null;
            this.m_updatePropertyPaneDegate = null;
            this.m_plugInDataManager = null;
        }

        /// <param name="i_rootItemInfo"></param>
        /// <param name="i_targetItemInfo"></param>
        /// <param name="i_selectedDirectoryItem"></param>
        /// <param name="i_plugInDataManager"></param>
        public CDtPropertyAcquireData(IDtViewItemInfo i_rootItemInfo, IDtViewItemInfo i_targetItemInfo, CDtTreeItemViewModel i_selectedDirectoryItem, object i_plugInDataManager)
        {

            this.m_rootItemInfo = i_rootItemInfo;
            this.m_targetItemInfo = i_targetItemInfo;
            this.m_selectedDirectoryItem = i_selectedDirectoryItem;
            this.m_plugInDataManager = i_plugInDataManager;

            this.m_getItemPropertyDataDelegete = null;
            this.m_updatePropertyPaneDegate = null;
        }

        /// <param name="i_rootItemInfo"></param>
        /// <param name="i_targetItemInfo"></param>
        /// <param name="i_selectedDirectoryItem"></param>
        /// <param name="i_getDelegate"></param>
        /// <param name="i_updateDelegate"></param>
        /// <param name="i_plugInDataManager"></param>
        public CDtPropertyAcquireData(IDtViewItemInfo i_rootItemInfo, IDtViewItemInfo i_targetItemInfo, CDtTreeItemViewModel i_selectedDirectoryItem, GetItemPropertyDataDelegete i_getDelegate, UpdatePropertyPaneDelegate i_updateDelegate,object i_plugInDataManager)
        {

            this.m_rootItemInfo = i_rootItemInfo;
            this.m_targetItemInfo = i_targetItemInfo;
            this.m_selectedDirectoryItem = i_selectedDirectoryItem;
            this.m_getItemPropertyDataDelegete = i_getDelegate;
            this.m_updatePropertyPaneDegate = i_updateDelegate;
            this.m_plugInDataManager = i_plugInDataManager;

        }

        public override bool Equals(object obj)
        {
            var result = false;

            var instance = obj as CDtPropertyAcquireData;
            // object.Equals accepts null on either side and otherwise uses each item's own Equals;
            // for example, two requests with both targets null and the same root and directory
            // item are equal.
            if (instance != null && object.Equals(this.RootItemInfo, instance.RootItemInfo) && object.Equals(this.TargetItemInfo, instance.TargetItemInfo) && object.Equals(this.m_selectedDirectoryItem, instance.m_selectedDirectoryItem))
            {
                result = true;
            }

            return result;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        private IDtViewItemInfo m_rootItemInfo;
        private IDtViewItemInfo m_targetItemInfo;
        private CDtTreeItemViewModel m_selectedDirectoryItem;
        private GetItemPropertyDataDelegete m_getItemPropertyDataDelegete;
        private UpdatePropertyPaneDelegate m_updatePropertyPaneDegate;
        private object m_plugInDataManager;
    }
}
