using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.View;

namespace Selnevel.elroVo.Editor.Image.Editor.ViewModel
{
    /// <summary>
    /// The view model that controls the image navigation pane.
    /// </summary>
    public class CDtImageNavigationPaneViewModel : CDtViewModelBase, IDisposable
    {
        /// <summary>
        /// This property is a collection explaining TabItem associated with the image editor.
        /// </summary>
        public ObservableCollection<TabItem> TabItems
        {
            get
            {
                return this._tabItems;
            }

            // Private, and assigned only in the constructor. The notification still reaches
            // bindings that read TabItems earlier.
            private set
            {
                this._tabItems = value;
                this.NotifyPropertyChanged("TabItems");
            }
        }

        /// <summary>
        /// The environment setting information of the editor system.
        /// </summary>
        private CDtEditorParameter m_editorParameter;

        /// <summary>
        /// Model of image thumbnail.
        /// </summary>
        private CDtImageThumbnailNavigationViewModel _imageThumbnailNavigationViewModel;

        /// <summary>
        /// Observable collection that enables you to edit collection.
        /// </summary>
        private ObservableCollection<TabItem> _tabItems;

        /// <summary>
        /// View of navigation pane
        /// </summary>
        private CDtThumbnailNavigationView _thumbnailNavigationView;

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtImageNavigationPaneViewModel"/> class.
        /// </summary>
        private CDtImageNavigationPaneViewModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtImageNavigationPaneViewModel"/> class.
        /// </summary>
        /// <param name="i_editorParameter">Editor parameter</param>
        internal CDtImageNavigationPaneViewModel(CDtEditorParameter i_editorParameter)
        {
            // Kept only to build the thumbnail view model on first access. This class does not own
            // it, and Dispose only drops the reference.
            this.m_editorParameter = i_editorParameter;

            // Initialize TabItem collection.
            this.TabItems = new ObservableCollection<TabItem>();
        }
        #endregion

        #region property
        /// <summary>
        /// Gets the view model of image thumbnail.
        /// </summary>
        internal CDtImageThumbnailNavigationViewModel ImageThumbnailNavigationViewModel
        {
            get
            {
                // Created on first access with the parameter captured at construction, then
                // cached.
                if (this._imageThumbnailNavigationViewModel == null)
                {
                    this._imageThumbnailNavigationViewModel = new CDtImageThumbnailNavigationViewModel(this.m_editorParameter);
                }

                return this._imageThumbnailNavigationViewModel;
            }
        }

        /// <summary>
        /// Gets the view of navigation pane.
        /// </summary>
        internal CDtThumbnailNavigationView ThumbnailNavigationView
        {
            get
            {
                // Created on first access and cached. No DataContext is assigned here.
                if (this._thumbnailNavigationView == null)
                {
                    this._thumbnailNavigationView = new CDtThumbnailNavigationView();
                }

                return this._thumbnailNavigationView;
            }
        }

        #endregion

        #region IDisposable.support

        /// <summary>
        /// Disposes all resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes all resources.
        /// </summary>
        /// <param name="disposing">Resource from the method of <see cref="Dispose()"/>.</param>
        protected virtual void Dispose(bool disposing)
        {
            // There is no disposed flag, but each block is null-guarded and nulls its field, so a
            // second call does nothing.
            if (disposing)
            {
                if (this._tabItems != null)
                {
                    // Each tab's DataContext is cleared first, so removed tabs no longer reference
                    // their view models through bindings.
                    foreach (TabItem tabItem in this._tabItems)
                    {
                        tabItem.DataContext = null;
                    }

                    // Clear raises a Reset to any control still bound to the collection before the
                    // field is dropped.
                    this._tabItems.Clear();

                    // Set on the field, not the property, so no TabItems change notification is
                    // raised and the getter returns null from now on.
                    this._tabItems = null;
                }

                if (this._thumbnailNavigationView != null)
                {
                    // The view is only detached from its data context, not disposed. The thumbnail
                    // view model below is the part this pane disposes.
                    this._thumbnailNavigationView.DataContext = null;

                    this._thumbnailNavigationView = null;
                }

                if (this._imageThumbnailNavigationViewModel != null)
                {
                    this._imageThumbnailNavigationViewModel.Dispose();

                    this._imageThumbnailNavigationViewModel = null;
                }

                if (this.m_editorParameter != null)
                {
                    this.m_editorParameter = null;
                }
            }
        }

        #endregion
    }
}
