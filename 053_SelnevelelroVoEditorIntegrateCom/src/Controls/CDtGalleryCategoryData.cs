namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Controls
{
    using System.Collections.ObjectModel;
    using System.ComponentModel;

    /// <summary>
    /// Gallery category data
    /// </summary>
    public class CDtGalleryCategoryData : CDtControlData
    {

        /// <summary>
        /// control data collection
        /// </summary>
        private ObservableCollection<GalleryItemData> _controlDataCollection;

        /// <summary>
        /// Gets controlData collection
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ObservableCollection<GalleryItemData> GalleryItemDataCollection {
            get {
                // Created on first read and never replaced, because there is no setter. Bindings
                // and XAML content therefore always share one instance. Content serialization
                // writes the items, not the collection.
                if (this._controlDataCollection == null) {
                    this._controlDataCollection = new ObservableCollection<GalleryItemData>();
                }

                return this._controlDataCollection;
            }
        } // GalleryItemDataCollection

        /// <summary>
        /// constructor
        /// </summary>
        public CDtGalleryCategoryData()
        {
        }
    }



    /// <summary>
    /// Generic form of the category. It behaves the same as the non-generic one, but holds items of
    /// any type T.
    /// </summary>
    public class CDtGalleryCategoryData<T> : CDtControlData
    {
        /// <summary>
        /// control data collection
        /// </summary>
        private ObservableCollection<T> _controlDataCollection;

        /// <summary>
        /// Gets controlData collection
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ObservableCollection<T> GalleryItemDataCollection
        {
            get
            {
                if (this._controlDataCollection == null)
                {
                    // Same lazy creation as the non-generic form. The collection is made on first
                    // read and kept for the object's life.
                    this._controlDataCollection = new ObservableCollection<T>();
                }
                
                return this._controlDataCollection;
            }
        } // GalleryItemDataCollection

        /// <summary>
        /// Gets or sets the key that tells this category from the gallery's other categories
        /// </summary>
        public string DataKey { get; set; }

        /// <summary>
        /// constructor
        /// </summary>
        public CDtGalleryCategoryData()
        {
        }
    }

}
