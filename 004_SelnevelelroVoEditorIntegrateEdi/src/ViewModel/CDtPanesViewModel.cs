using System;

using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.View;

using System.Windows;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// Owns the ribbon, navigation, property and status bar view models created in the constructor,
    /// and disposes them. The work panes are only dropped.
    /// </summary>
    internal class CDtPanesViewModel : CDtViewModelBase, IDisposable
    {
        #region Constructor
        CDtCommonStatusViewModel m_CommonStatusViewModel;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="editorParameter">Editor parameter. </param>
        internal CDtPanesViewModel(CDtEditorParameter editorParameter, GetRibbonApplicationMenuItemListHandler getRibbonApplicationMenuItemHandler)
        {
            // Kept so ManuscriptWorkPane can be created on demand. That getter fails if this is
            // null.
            this.m_CommonStatusViewModel = editorParameter.CommonStatusViewModel;

            this._ribbonViewModel = new CDtRibbonViewModel(editorParameter, getRibbonApplicationMenuItemHandler);
            this._navigationViewModel = new CDtNavigationViewModel(editorParameter);
            this._propertyPaneViewModel = new CDtPropertyPaneViewModel(editorParameter);
            this._statusBarViewModel = new CDtStatusBarViewModel(editorParameter);
        }
        #endregion

        #region IDisposable
        /// <summary>
        /// Releases all resources used by this View Model.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Releases all resources used by this View Model.
        /// </summary>
        /// <param name="disposing">
        /// Indicates whether this method was called from IDisposable.Dispose().
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Dispose this as you would in a typical Dispose() method...
            if (disposing)
            {
                // Dispose StatusBarViewModel
                if (this._statusBarViewModel != null)
                {
                    // This View Model doesn't throw any exceptions during dispose.
                    this._statusBarViewModel.Dispose();
                    // The StatusBarViewModel setter notifies on null, so bindings see the pane
                    // cleared.
                    this.StatusBarViewModel = null;
                }

                // Dispose RibbonViewModel
                if (this._ribbonViewModel != null)
                {
                    // This View Model doesn't throw any exceptions during dispose.
                    this._ribbonViewModel.Dispose();
                    this.RibbonViewModel = null;
                }

                // Dispose NavigationViewModel
                if (this._navigationViewModel != null)
                {
                    // This View Model doesn't throw any exceptions during dispose.
                    this._navigationViewModel.Dispose();
                    // The NavigationViewModel setter skips notification for null, so clearing it
                    // here raises no PropertyChanged.
                    this.NavigationViewModel = null;
                }

                // Dispose PropertyPaneViewModel
                if (this._propertyPaneViewModel != null)
                {
                    // This View Model doesn't throw any exceptions during dispose.
                    this._propertyPaneViewModel.Dispose();
                    // The PropertyPaneViewModel setter also skips notification for null.
                    this.PropertyPaneViewModel = null;
                }

                // Dispose WorkPane
                if (this._workPane != null)
                {
                    // Written straight to the field, so WorkPane raises no PropertyChanged.
                    this._workPane = null;
                }

                // Dispose ManuscriptWorkPane
                if (this._manuscriptWorkPane != null)
                {
                    // After this, reading ManuscriptWorkPane builds a new pane, because the getter
                    // creates one whenever the field is null.
                    this._manuscriptWorkPane = null;
                }
            }
        }

        #region ViewModels for Panes
        /// <summary>
        /// PropertyChanged event in using the data binding.
        /// </summary>
        private FrameworkElement _workPane;

        /// <summary>
        /// PropertyChanged event in using the data binding.
        /// </summary>
        public FrameworkElement WorkPane
        {
            get
            {
                return this._workPane;
            }
            set
            {
                if (this._workPane != value)
                {
                    this._workPane = value;
                    NotifyPropertyChanged("WorkPane");
                }
            }
        }

        private CDtManuscriptWorkPane _manuscriptWorkPane = null;
        internal CDtManuscriptWorkPane ManuscriptWorkPane
        {
            get
            {
                // Created on first read from the common status view model's manuscript work pane
                // view model.
                if (this._manuscriptWorkPane == null)
                {
                    this._manuscriptWorkPane = new CDtManuscriptWorkPane(m_CommonStatusViewModel, this.m_CommonStatusViewModel.ManuscriptWorkPaneViewModel);
                    this._manuscriptWorkPane.WorkPaneCommonBaseViewModel = this.m_CommonStatusViewModel.ManuscriptWorkPaneViewModel;
                }
                return this._manuscriptWorkPane;
            }
            private set
            {
                this._manuscriptWorkPane = value;
            }
        }

        /// <summary>
        /// PropertyChanged event in using the data binding.
        /// </summary>
        private CDtRibbonViewModel _ribbonViewModel;

        /// <summary>
        /// PropertyChanged event in using the data binding.
        /// </summary>
        public CDtRibbonViewModel RibbonViewModel
        {
            get
            {
                return this._ribbonViewModel;
            }
            set
            {
                // The object casts force a reference comparison, whatever operators the type
                // defines.
                if ((object)this._ribbonViewModel != (object)value)
                {
                    this._ribbonViewModel = value;
                    NotifyPropertyChanged("RibbonViewModel");
                }
            }
        }

        /// <summary>
        /// PropertyChanged event in using the data binding.
        /// </summary>
        private CDtNavigationViewModel _navigationViewModel;

        /// <summary>
        /// PropertyChanged event in using the data binding.
        /// </summary>
        public CDtNavigationViewModel NavigationViewModel
        {
            get
            {
                return this._navigationViewModel;
            }
            set
            {
                if ((object)this._navigationViewModel != (object)value)
                {
                    this._navigationViewModel = value;
                    // Assigning null updates the field but is not announced to bindings.
                    if (null != this._navigationViewModel)
                    {
                        NotifyPropertyChanged("NavigationViewModel");
                    }
                }
            }
        }

        /// <summary>
        /// PropertyChanged event in using the data binding.
        /// </summary>
        /// <seealso cref="CDtPropertyPaneViewModel" />
        private CDtPropertyPaneViewModel _propertyPaneViewModel;

        /// <summary>
        /// PropertyChanged event in using the data binding.
        /// </summary>
        public CDtPropertyPaneViewModel PropertyPaneViewModel
        {
            get { return this._propertyPaneViewModel; }
            set
            {
                if ((object)this._propertyPaneViewModel != (object)value)
                {
                    this._propertyPaneViewModel = value;
                    if (null != this._propertyPaneViewModel)
                    {
                        NotifyPropertyChanged("PropertyPaneViewModel");
                    }
                }
            }
        }

        /// <summary>
        /// PropertyChanged event in using the data binding.
        /// </summary>
        private CDtStatusBarViewModel _statusBarViewModel;

        /// <summary>
        /// PropertyChanged event in using the data binding.
        /// </summary>
        public CDtStatusBarViewModel StatusBarViewModel
        {
            get { return _statusBarViewModel; }
            set
            {
                if ((object)this._statusBarViewModel != (object)value)
                {
                    this._statusBarViewModel = value;
                    NotifyPropertyChanged("StatusBarViewModel");
                }
            }
        }
        #endregion
    }
}
