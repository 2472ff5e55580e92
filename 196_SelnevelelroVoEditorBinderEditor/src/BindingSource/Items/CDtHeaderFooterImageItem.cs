using Selnevel.elroVo.Binder.Common;
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Windows.Media.Imaging;
using Media = System.Windows.Media;

namespace Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items
{
    #region CDtHeaderFooterImageItem class

    /// <summary>
    /// Defines data structure of this header/footer image 
    /// </summary>
    public class CDtHeaderFooterImageItem : INotifyPropertyChanged
    {
        #region Constant variables
        /// <summary>Scale minium value property name on INotifyPropertyChanged event</summary>
        private const string PROPERTY_NAME_SCALE_MIN_VALUE = "ScaleMinValue";

        /// <summary>Scale max value property name on INotifyPropertyChanged event</summary>
        private const string PROPERTY_NAME_SCALE_MAX_VALUE = "ScaleMaxValue";

        /// <summary>Image property name on INotifyPropertyChanged event</summary>
        private const string PROPERTY_NAME_IMAGE = "Image";

        /// <summary>ImageFilePath property name on INotifyPropertyChanged event</summary>
        internal const string PROPERTY_NAME_IMAGE_FILE_PATH = "ImageFilePath";

        /// <summary>ImageScalingType property name on INotifyPropertyChanged event</summary>
        internal const string PROPERTY_NAME_IMAGE_SCALING_TYPE = "ImageScalingType";

        /// <summary>IsImageScalingTypeOriginalSize property name on INotifyPropertyChanged event</summary>
        private const string PROPERTY_NAME_IMAGE_SCALING_TYPE_ORIGINAL_SIZE = "IsImageScalingTypeOriginalSize";

        /// <summary>IsImageScalingTypeFreeSize property name on INotifyPropertyChanged event</summary>
        private const string PROPERTY_NAME_IMAGE_SCALING_TYPE_FREE_SIZE = "IsImageScalingTypeFreeSize";

        /// <summary>DrawingDataType property name on INotifyPropertyChanged event</summary>
        internal const string PROPERTY_NAME_DRAWING_DATA_TYPE = "DrawingDataType";

        /// <summary>Scale property name on INotifyPropertyChanged event</summary>
        internal const string PROPERTY_NAME_SCALE = "Scale";

        /// <summary>Visibility property name on INotifyPropertyChanged event</summary>
        private const string PROPERTY_NAME_VISIBILITY = "Visibility";

        /// <summary>IsScaleEnabled property name on INotifyPropertyChanged event</summary>
        private const string PROPERTY_NAME_IS_SCALE_ENABLED = "IsScaleEnabled";
        #endregion Constant variables

        #region Constant variables
        /// <summary>Default value of image scaling type</summary>
        public const CDtHeaderFooterPosition.DtHeaderFooterImageScalingType HEADER_FOOTER_IMAGE_DEFAULT_SCALING_TYPE = CDtHeaderFooterPosition.DtHeaderFooterImageScalingType.OriginalSize;

        /// <summary>Default value of drawing data type</summary>
        public const CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType HEADER_FOOTER_IMAGE_DEFAULT_DRAWING_DATA_TYPE = CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Image;

        /// <summary>Default value of scaling setting</summary>
        public const int HEADER_FOOTER_IMAGE_DEFAULT_SCALE = 100;

        /// <summary>Minimum value of scaling setting</summary>
        public const int HEADER_FOOTER_IMAGE_MIN_SCALE = 10;

        /// <summary>Maximum value of scaling setting</summary>
        public const int HEADER_FOOTER_IMAGE_MAX_SCALE = 200;
        #endregion Constant variables        

        #region Member variables
        /// <summary>Holds the minimum value of the scale</summary>
        private int m_scaleMinValue;

        /// <summary>Holds the maximum value of the scale</summary>
        private int m_scaleMaxValue;

        /// <summary>Holds the image</summary>
        private Media.ImageSource m_image;

        /// <summary>Holds the image file path</summary>
        private string m_imageFilePath = string.Empty;

        /// <summary>Holds the image scalling type</summary>
        private CDtHeaderFooterPosition.DtHeaderFooterImageScalingType m_imageScalingType;

        /// <summary>Holds the drawing data type</summary>
        private CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType m_drawingDataType;

        /// <summary>Holds the scale</summary>
        private int m_scale;

        /// <summary>Holds the visibility</summary>
        private System.Windows.Visibility m_visibility;

        /// <summary>The event handler to handle the INotifyPropertyChanged event</summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion Member variables

        #region Member variables
        /// <summary>Gets or sets the minimum value of the scale</summary>
        public int ScaleMinValue
        {
            get
            {
                return m_scaleMinValue;
            }
            set
            {
                if (!m_scaleMinValue.Equals(value))
                {
                    m_scaleMinValue = value;
                    OnPropertyChanged(PROPERTY_NAME_SCALE_MIN_VALUE);
                }
            }
        }

        /// <summary>Gets or sets the maxnimum value of the scale</summary>
        public int ScaleMaxValue
        {
            get
            {
                return m_scaleMaxValue;
            }
            set
            {
                if (!m_scaleMaxValue.Equals(value))
                {
                    m_scaleMaxValue = value;
                    OnPropertyChanged(PROPERTY_NAME_SCALE_MAX_VALUE);
                }
            }
        }

        /// <summary>Gets the image</summary>
        public Media.ImageSource Image
        {
            // Read-only. It is null until ImageFilePath is set to a path whose file exists, and
            // only that setter replaces it.
            get
            {
                return m_image;
            }
        }

        /// <summary>Gets or sets the image file path</summary>
        public string ImageFilePath
        {
            get
            {
                return m_imageFilePath;
            }
            set
            {
                // Ordinal, case-sensitive comparison, so the same path in different letter case
                // counts as a change and reloads the image.
                if (!m_imageFilePath.Equals(value))
                {
                    m_imageFilePath = value;
                    OnPropertyChanged(PROPERTY_NAME_IMAGE_FILE_PATH);

                    // The path is reported first. Image is notified only after m_image has been
                    // replaced, so bound views read the new bitmap. If the file does not exist,
                    // the previous image is kept but Image is still notified.
                    updatePreview();
                    OnPropertyChanged(PROPERTY_NAME_IMAGE);
                }
            }
        }

        /// <summary>Gets or sets the image scalling type</summary>
        public CDtHeaderFooterPosition.DtHeaderFooterImageScalingType ImageScalingType
        {
            get
            {
                return m_imageScalingType;
            }
            set
            {
                // The change check runs before None is replaced. So assigning None while
                // OriginalSize is set still raises all four notifications without changing the
                // value.
                if (!m_imageScalingType.Equals(value))
                {
                    // cannot sent type "None" to the model code.  replace it with "OriginalSize"
                    if (value == CDtHeaderFooterPosition.DtHeaderFooterImageScalingType.None)
                    {
                        value = CDtHeaderFooterPosition.DtHeaderFooterImageScalingType.OriginalSize;
                    }

                    m_imageScalingType = value;

                    // The two checkbox properties and IsScaleEnabled have no fields of their own;
                    // they are read from m_imageScalingType. Each must be notified here, or bound
                    // views keep stale values.
                    OnPropertyChanged(PROPERTY_NAME_IMAGE_SCALING_TYPE);

                    // the original size and free size checkboxes should be updated with this accordingly
                    OnPropertyChanged(PROPERTY_NAME_IMAGE_SCALING_TYPE_ORIGINAL_SIZE);
                    OnPropertyChanged(PROPERTY_NAME_IMAGE_SCALING_TYPE_FREE_SIZE);

                    // the scale property is enabled based on this value.  notify the problem change
                    OnPropertyChanged(PROPERTY_NAME_IS_SCALE_ENABLED);
                }
            }
        }

        /// <summary>Gets or sets the image scaling type original size</summary>
        public bool IsImageScalingTypeOriginalSize
        {
            get
            {
                return m_imageScalingType == CDtHeaderFooterPosition.DtHeaderFooterImageScalingType.OriginalSize;
            }

            set
            {
                // Only true acts; false is ignored, so the type changes only when an option is
                // checked. For example, setting this to false while FreeSize is active leaves
                // FreeSize in place.
                if (value == true)
                {
                    CDtHeaderFooterPosition.DtHeaderFooterImageScalingType newType = CDtHeaderFooterPosition.DtHeaderFooterImageScalingType.OriginalSize;

                    if (!m_imageScalingType.Equals(newType))
                    {
                        m_imageScalingType = newType;

                        OnPropertyChanged(PROPERTY_NAME_IMAGE_SCALING_TYPE);

                        // the scale property is enabled based on this value.  notify that the value is changed
                        OnPropertyChanged(PROPERTY_NAME_IS_SCALE_ENABLED);
                    }
                }
            }
        }        

        /// <summary>Gets or sets the image scaling type free size</summary>
        public bool IsImageScalingTypeFreeSize
        {
            get
            {
                return m_imageScalingType == CDtHeaderFooterPosition.DtHeaderFooterImageScalingType.Free;
            }

            set
            {
                // As with original size, only true acts; setting false leaves the current type
                // unchanged.
                if (value == true)
                {
                    CDtHeaderFooterPosition.DtHeaderFooterImageScalingType newType = CDtHeaderFooterPosition.DtHeaderFooterImageScalingType.Free;

                    if (!m_imageScalingType.Equals(newType))
                    {
                        m_imageScalingType = newType;

                        OnPropertyChanged(PROPERTY_NAME_IMAGE_SCALING_TYPE);

                        // the scale property is enabled based on this value.  notify that the value is changed
                        OnPropertyChanged(PROPERTY_NAME_IS_SCALE_ENABLED);
                    }
                }
            }
        }

        /// <summary>Gest whether the scale is enabled or disabled</summary>
        public bool IsScaleEnabled
        {
            // True only for FreeSize; OriginalSize and every other type disable scaling. Any code
            // that writes m_imageScalingType must also notify IsScaleEnabled.
            get
            {
                // enable if it the free size type
                return m_imageScalingType == CDtHeaderFooterPosition.DtHeaderFooterImageScalingType.Free;
            }
        }

        /// <summary>Gets or sets the drawing data type</summary>
        public CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType DrawingDataType
        {
            get
            {
                return m_drawingDataType;
            }
            set
            {
                if (!m_drawingDataType.Equals(value))
                {
                    m_drawingDataType = value;
                    OnPropertyChanged(PROPERTY_NAME_DRAWING_DATA_TYPE);
                }
            }
        }

        /// <summary>Gets or sets the scale</summary>
        public int Scale
        {
            get
            {
                return m_scale;
            }
            set
            {
                // Stored as given; this class does not hold Scale within ScaleMinValue and
                // ScaleMaxValue (10 to 200 by default).
                if (!m_scale.Equals(value))
                {
                    m_scale = value;
                    OnPropertyChanged(PROPERTY_NAME_SCALE);
                }
            }
        }

        /// <summary>Gets or sets the visibility</summary>
        public System.Windows.Visibility Visibility
        {
            get
            {
                return m_visibility;
            }
            set
            {
                if (!m_visibility.Equals(value))
                {
                    m_visibility = value;
                    OnPropertyChanged(PROPERTY_NAME_VISIBILITY);
                }
            }
        }
        #endregion Member variables

        #region Construction and deconstruction methods
        /// <summary>
        /// Generates a new instance of CDtHeaderFooterImageItem
        /// </summary>
        public CDtHeaderFooterImageItem()
        {
            // These go through the setters, so they pass the same change checks. No handler can be
            // attached yet, so the notifications raised here reach no one.
            ScaleMinValue = HEADER_FOOTER_IMAGE_MIN_SCALE;
            ScaleMaxValue = HEADER_FOOTER_IMAGE_MAX_SCALE;

            ImageScalingType = HEADER_FOOTER_IMAGE_DEFAULT_SCALING_TYPE;
            DrawingDataType = HEADER_FOOTER_IMAGE_DEFAULT_DRAWING_DATA_TYPE;
            // Scale starts at 100, inside the default range of 10 to 200.
            Scale = HEADER_FOOTER_IMAGE_DEFAULT_SCALE;
        }
        #endregion Construction and deconstruction methods

        #region Override Methods
        /// <summary>
        /// Override the standard ToString.
        /// </summary>
        /// <returns>The information in this header footer image item as string</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture,
                                 "ScaleMinValue:{0}, " +
                                 "ScaleMaxValue:{1}, " +
                                 "Image:{2}, " +
                                 "ImageFilePath:{3}, " +
                                 "ImageScalingType:{4}, " +
                                 "IsImageScalingTypeOriginalSize:{5}, " +
                                 "IsImageScalingTypeFreeSize:{6}, " +
                                 "IsScaleEnabled:{7}, " +
                                 "DrawingDataType:{8}, " +
                                 "Scale:{9}, " +
                                 "Visibility:{10}",
                                 ScaleMinValue,
                                 ScaleMaxValue,
                                 Image,
                                 ImageFilePath,
                                 ImageScalingType,
                                 IsImageScalingTypeOriginalSize,
                                 IsImageScalingTypeFreeSize,
                                 IsScaleEnabled,
                                 DrawingDataType,
                                 Scale,
                                 Visibility);
        }
        #endregion Override Methods

        #region Member methods
        /// <summary>
        /// Invoke the property changed event
        /// </summary>
        /// <param name="i_propertyName">the name of the property</param>
        protected void OnPropertyChanged(string i_propertyName)
        {
            // Does nothing when no handler is attached, as during construction.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(i_propertyName));
            }
        }

        /// <summary>
        /// Update the preview with the newly loaded image
        /// </summary>
        private void updatePreview()
        {
            // File.Exists returns false for a null, empty or invalid path instead of throwing, so
            // those paths leave m_image unchanged.
            if (File.Exists(ImageFilePath))
            {
                // Opening can still throw if the file is locked or unreadable. The exception then
                // leaves the ImageFilePath setter after the new path has been stored and notified.
                using (FileStream fileStream = new FileStream(ImageFilePath, FileMode.Open, FileAccess.Read))
                {
                    fileStream.Seek(0, SeekOrigin.Begin);
                    BitmapImage bitmap = new BitmapImage();

                    bitmap.BeginInit();
                    // OnLoad decodes the whole image during EndInit, so the bitmap stays usable
                    // after the using block closes the stream. Without it, the image would later
                    // read from a closed stream.
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.StreamSource = fileStream;
                    bitmap.EndInit();
                    m_image = bitmap;
                }
            }
        }
        #endregion Member methods
    }
    #endregion
}
