namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Controls {
    using System;
    using System.Windows;
    using System.ComponentModel;
    using System.Windows.Controls;
    using System.Collections.ObjectModel;
    using editor = Selnevel.elroVo.Editor;

    /// <summary>
    /// Gallery Data
    /// </summary>
    public class CDtGalleryData : CDtControlData {

        /// <summary>
        /// control data collection
        /// </summary>
        private ObservableCollection<CDtGalleryCategoryData> _controlDataCollection;

        /// <summary>
        /// selected item
        /// </summary>
        private GalleryItemData _selectedItem;

        /// <summary>
        /// can use filter
        /// </summary>
        private bool _canUserFilter;

        /// <summary>
        /// Gets controlData collection
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ObservableCollection<CDtGalleryCategoryData> CategoryDataCollection {
            get {
                if (this._controlDataCollection == null) {
                    // Created on first read and never replaced, because there is no setter. Views
                    // bound to this collection never lose it.
                    this._controlDataCollection = new ObservableCollection<CDtGalleryCategoryData>();
                }

                return this._controlDataCollection;
            }
        } // CategoryDataCollection

        /// <summary>
        /// Gets or sets selected Item data;
        /// </summary>
        public GalleryItemData SelectedItem {
            get {
                return this._selectedItem;
            }
            set {
                // A notice is raised only when a different item is assigned. Setting null clears
                // the selection and notifies once.
                if (this._selectedItem != value) {
                    this._selectedItem = value;
                    this.NotifyPropertyChanged("SelectedItem");
                }
            }
        } // SelectedItem;

        /// <summary>
        /// Gets or sets can user filter
        /// </summary>
        public bool CanUserFilter{
            get{
                return this._canUserFilter;
            }
            set {
                if ( this._canUserFilter != value ) {
                    this._canUserFilter = value;
                    // A notice is raised only on an actual change from true to false or back.
                    NotifyPropertyChanged("CanUserFilter");
                }
            }
        }

        /// <summary>
        /// constructor
        /// </summary>
        public CDtGalleryData() {
        }
    }

	/// <summary>
	/// Generic form of the gallery. T may be a value type, so SelectedItem compares with
	/// object.Equals; != does not compile for an unconstrained T.
	/// </summary>
	public class CDtGalleryData<T> : CDtControlData {

        /// <summary>
        /// control data collection
        /// </summary>
		private ObservableCollection<CDtGalleryCategoryData<T>> _controlDataCollection;

        /// <summary>
        /// selected item
        /// </summary>
        private T _selectedItem;

        /// <summary>
        /// can use filter
        /// </summary>
        private bool _canUserFilter;

        /// <summary>
        /// Gets controlData collection
        /// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ObservableCollection<CDtGalleryCategoryData<T>> CategoryDataCollection {
            get {
                if (this._controlDataCollection == null) {
					// Created on first read and kept for the object's life, as in the non-generic
					// form.
					this._controlDataCollection = new ObservableCollection<CDtGalleryCategoryData<T>>();
                }

                return this._controlDataCollection;
            }
        } // CategoryDataCollection

        /// <summary>
        /// Gets or sets selected Item data;
        /// </summary>
		public T SelectedItem {
            get {
                return this._selectedItem;
            }
            set {
                // SelectedItem starts as default(T). A value equal to the current one under T's
                // Equals raises no notice, and null on either side is handled.
                if ( false == object.Equals(value, _selectedItem ) ) {
                    this._selectedItem = value;
                    this.NotifyPropertyChanged("SelectedItem");
                }
            }
        } // SelectedItem;

        /// <summary>
        /// Gets or sets can user filter
        /// </summary>
        public bool CanUserFilter{
            get{
                return this._canUserFilter;
            }
            set {
                // A notice is raised only when the flag actually changes.
                if ( this._canUserFilter != value ) {
                    this._canUserFilter = value;
                    NotifyPropertyChanged( "CanUserFilter" );
                }
            }
        }

        /// <summary>
        /// constructor
        /// </summary>
        public CDtGalleryData() {
        }
    }
}
