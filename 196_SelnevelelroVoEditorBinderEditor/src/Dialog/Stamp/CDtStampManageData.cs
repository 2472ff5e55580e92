using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Selnevel.elroVo.Binder.Common;
using System.Windows.Media.Imaging;
using System.Collections.ObjectModel;
using Selnevel.elroVo.Editor.Binder.Editor.View;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.Stamp
{
    /// <summary>
    /// Contains the data members for Stamp Manage Dialog
    /// </summary>
    public class CDtStampManageData : INotifyPropertyChanged
    {
        /// <summary>
        /// name of Selected Item property
        /// </summary>
        public static readonly string PROPERTY_NAME_SELECTED_ITEM = "SelectedItem";

        /// <summary>
        /// Name of PreviewImage
        /// </summary>
        public static readonly string PROPERTY_NAME_PREVIEW_IMAGE = "PreviewImage";

        /// <summary>
        /// Name of Preview Stamp Image
        /// </summary>
        public static readonly string PROPERTY_NAME_PREVIEW_STAMP_IMAGE = "PreviewStampImage";

        /// <summary>
        /// Name of Image Scale Value
        /// </summary>
        public static readonly string PROPERTY_NAME_IMAGE_SCALE_VALUE = "ImageScaleValue";

        /// <summary>
        /// Name of Stamp Left Value
        /// </summary>
        public static readonly string PROPERTY_NAME_STAMPLEFT_VALUE = "StampLeftValue";

        /// <summary>
        /// Name of Stamp Top Value
        /// </summary>
        public static readonly string PROPERTY_NAME_STAMPTOP_VALUE = "StampTopValue";

        /// <summary>
        /// Scale value of the preview image 
        /// </summary>
        private double _imageScaleValue = 0;
        
        /// <summary>
        /// Stamp left margin dimension
        /// </summary>
        private int _stampLeftValue = 0;
        
        /// <summary>
        /// Stamp top margin dimension
        /// </summary>
        private int _stampTopValue = 0;

        /// <summary>
        /// Preview Image Source
        /// </summary>
        private ImageSource _previewImage;
        
        /// <summary>
        /// Preview StampImage Source
        /// </summary>
        private ImageSource _previewStampImage = null;

        /// <summary>
        /// Selected Stamp Item
        /// </summary>
        private CDtStampItemData _selectedStamp = new CDtStampItemData();
        
        /// <summary>
        /// Event for property changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets and sets stamp data list
        /// </summary>
        public IList<CDtStampData> StampData
        {
            get;
            set;
        }

        /// <summary>
        /// Name of the stamp
        /// </summary>
        public string StampName
        {
            get;
            // Only code in this assembly can set the name, while outside code can only read it.
            internal set;
        }

        /// <summary>
        /// Icon of the stamp
        /// </summary>
        public BitmapImage Icon
        {
            get;
            internal set;
        }

        /// <summary>
        /// List of stamp items
        /// </summary>
        public ObservableCollection<CDtStampItemData> StampList
        {
            get;
            set;
        }


        /// <summary>
        /// Scale value of the preview image 
        /// </summary>
        public double ImageScaleValue
        {
            get
            {
                return _imageScaleValue;
            }
            set
            {
                // Boxed doubles compare with Double.Equals, where NaN equals NaN, so a repeated
                // NaN raises no second notification.
                if (!object.Equals(_imageScaleValue, value))
                {
                    _imageScaleValue = value;
                    OnPropertyChanged(PROPERTY_NAME_IMAGE_SCALE_VALUE);
                }
            }
        }

        /// <summary>
        /// Stamp left margin dimension
        /// </summary>
        public int StampLeftValue
        {
            get
            {
                return _stampLeftValue;
            }

            set
            {
                if (!object.Equals(_stampLeftValue, value))
                {
                    _stampLeftValue = value;
                    OnPropertyChanged(PROPERTY_NAME_STAMPLEFT_VALUE);
                }
            }
        }

        /// <summary>
        /// Stamp top margin dimension
        /// </summary>
        public int StampTopValue
        {
            get
            {
                return _stampTopValue;
            }

            set
            {
                if (!object.Equals(_stampTopValue, value))
                {
                    _stampTopValue = value;
                    OnPropertyChanged(PROPERTY_NAME_STAMPTOP_VALUE);
                }
            }
        }

        /// <summary>
        /// Gets and sets Selected stamp
        /// </summary>

        public CDtStampItemData SelectedItem
        {
            // Starts as a new empty CDtStampItemData rather than null, so readers get an item even
            // before one is selected.
            get
            {
                return _selectedStamp;
            }
            set
            {
                // object.Equals defers to CDtStampItemData.Equals, so assigning an item equal to
                // the current one raises no notification.
                if (!object.Equals(_selectedStamp, value))
                {
                    _selectedStamp = value;
                    OnPropertyChanged(PROPERTY_NAME_SELECTED_ITEM);
                }
            }
        }

        /// <summary>
        /// PreviewImage Source
        /// </summary>
        public ImageSource PreviewImage
        {
            get
            {
                return _previewImage;
            }
            set
            {
                if (!object.Equals(_previewImage, value))
                {
                    _previewImage = value;
                    OnPropertyChanged(PROPERTY_NAME_PREVIEW_IMAGE);
                }
            }
        }

        /// <summary>
        /// PreviewStampImage Source
        /// </summary>
        public ImageSource PreviewStampImage
        {
            get
            {
                return _previewStampImage;
            }
            set
            {
                if (!object.Equals(_previewStampImage, value))
                {
                    _previewStampImage = value;
                    OnPropertyChanged(PROPERTY_NAME_PREVIEW_STAMP_IMAGE);
                }
            }
        }

        /// <summary>
        /// Constructor for CDtStampManageData class
        /// </summary>
        public CDtStampManageData()
        {
            try
            {
                // Created empty so bindings and callers get a collection from the start. Adding or
                // removing items notifies observers, but replacing StampList does not, since it is
                // a plain auto-property.
                StampList = new ObservableCollection<CDtStampItemData>();
            }
            catch (Exception exp)
            {
                // Logged and rethrown so that construction never returns a half-built instance.
                CDtDefines.Logger.LogErrorException(exp);
                throw;
            }
        }

        /// <summary>
        /// Represents the System.Object.ToString() method override.
        /// </summary>
        public override string ToString()
        {
            // Reports only StampData, StampName and Icon. The list, selection and preview values
            // are not included.
            return string.Format(CultureInfo.CurrentCulture, " StampData:{0}, StampName:{1}, Icon:{2}", StampData, StampName, Icon);
        }

        #region Protected Methods
        /// <summary>
        /// Send Property changed event notification
        /// </summary>
        /// <param name="i_info">Name of property</param>
        protected void OnPropertyChanged(string i_info)
        {
            if (this.PropertyChanged != null)
            {
                // Raised only when a listener is attached, and the name passed must match the
                // property name exactly for bindings to refresh.
                this.PropertyChanged(this, new PropertyChangedEventArgs(i_info));
            }
        }
        #endregion  Protected Methods
    }
}
