/*
 * Represents one navigation tab: it keeps the tab data, loads the header image from the data's
 * file name and creates the child view model that matches the data's navigation type. Tree data
 * gets a CDtNavigationTreeViewModel and List data gets a CDtNavigationListViewModel; for any other
 * type both children stay null, so bindings to them must allow null. Disposing the tab disposes
 * the tree view model, empties the root nodes of tree data and drops the header image reference.
 */
using System;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using System.Windows.Media;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    public class CDtNavigationTabItemViewModel : CDtUIViewModelBase, IDisposable
    {
        #region private メンバ変数

        private CDtNavigationData m_tabData = null;
        private ImageSource m_headerImage = null;
        private CDtNavigationTreeViewModel m_navigationTreeViewModel = null;
        private CDtNavigationListViewModel m_navigationListViewModel = null;

        #endregion

        public CDtNavigationTabItemViewModel(IDtBrowserInnerViewModel i_ownerViewModel, CDtNavigationData i_tabData)
            : base(i_ownerViewModel)
        {
            // Start and end of construction are logged in try/finally, so the end entry is written
            // even when the null check throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(".ctor"), null, null);
                if (i_tabData == null)
                {
                    throw new ArgumentNullException("i_tabData", "Argument i_tabData is null.");
                }

                m_tabData = i_tabData;
                // Goes through the private HeaderImage setter, so the change notification is
                // raised as well.
                HeaderImage = CDtBrowserImageUtility.CreateImageSource(m_tabData.HeaderImageFileName);

                // At most one of the two child view models is created; the other field stays null.
                if (DtNavigationType.Tree.Equals(i_tabData.NavigationType))
                {
                    m_navigationTreeViewModel = new CDtNavigationTreeViewModel(i_ownerViewModel);
                }
                else if (DtNavigationType.List.Equals(i_tabData.NavigationType))
                {
                    m_navigationListViewModel = new CDtNavigationListViewModel(i_ownerViewModel);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(".ctor"), null, null);
            }
        }

        public CDtNavigationData TabData
        {
            get 
            {
                return m_tabData;
            }
        }

        public ImageSource HeaderImage
        {
            get
            {
                return m_headerImage;
            }
            private set
            {
                m_headerImage = value;
                this.NotifyPropertyChanged("HeaderImage");
            }
        }

        public CDtNavigationTreeViewModel NavigationTreeViewModel
        {
            get
            {
                return m_navigationTreeViewModel;
            }
        }

        public CDtNavigationListViewModel NavigationListViewModel
        {
            get
            {
                return m_navigationListViewModel;
            }
        }

        #region IDisposable メンバー

        /// <summary>
        /// オブジェクトへの参照を解除する。
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// オブジェクトへの参照を解除する。
        /// </summary>
        /// <param name="disposing">破棄した場合<c>true</c>。それ以外は<c>false</c></param>
        internal void Dispose(Boolean disposing)
        {
            // Only the disposing path releases anything; the public Dispose always passes true.
            if (disposing)
            {
                if (m_navigationTreeViewModel != null)
                {
                    m_navigationTreeViewModel.Dispose();
                }

                // RootNodes is cleared in place on the tab data object passed to the constructor,
                // so any other holder of that same CDtNavigationTreeData sees an empty collection
                // afterwards.
                if (m_tabData != null &&
                    m_tabData is CDtNavigationTreeData &&
                    ((CDtNavigationTreeData)m_tabData).RootNodes != null)
                {
                    ((CDtNavigationTreeData)m_tabData).RootNodes.Clear();
                }

                if (m_headerImage != null)
                {
                    // The field is cleared directly rather than through HeaderImage, so no change
                    // notification is raised.
                    m_headerImage = null;
                }
            }
        }

        #endregion

    }
}
