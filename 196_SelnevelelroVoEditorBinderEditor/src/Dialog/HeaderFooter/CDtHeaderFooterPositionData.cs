/*
 * Holds a preview image and, for four positions (top, left, right and center), a maximum, a
 * minimum and a current value, exposing each as a property that raises PropertyChanged so bound
 * views can refresh. Every setter compares the new value with its field, writes it only when it
 * differs, and then calls OnPropertyChanged with the matching name constant, so assigning the same
 * value again stays silent. The fields start with fixed defaults and the constructor adds nothing,
 * so a new instance is usable at once. Listeners see only changes made after they subscribe to
 * PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.HeaderFooter
{
    public class CDtHeaderFooterPositionData : INotifyPropertyChanged
    {
        #region propertyName

        /// <summary>
        /// Each constant equals the name of the property it announces, which is the string that
        /// PropertyChanged listeners such as bindings match against; renaming a property without
        /// updating its constant leaves listeners unaware of its changes.
        /// </summary>
        public static readonly string PROPERTY_NAME_PREVIEW_IMAGE = "PreviewImage";
        public static readonly string PROPERTY_NAME_TOP_MAX = "PositionTopMax";
        public static readonly string PROPERTY_NAME_TOP_MIN = "PositionTopMin";
        public static readonly string PROPERTY_NAME_TOP_VALUE = "PositionTopValue";

        public static readonly string PROPERTY_NAME_LEFT_MAX = "PositionLeftMax";
        public static readonly string PROPERTY_NAME_LEFT_MIN = "PositionLeftMin";
        public static readonly string PROPERTY_NAME_LEFT_VALUE = "PositionLeftValue";

        public static readonly string PROPERTY_NAME_RIGHT_MAX = "PositionRightMax";
        public static readonly string PROPERTY_NAME_RIGHT_MIN = "PositionRightMin";
        public static readonly string PROPERTY_NAME_RIGHT_VALUE = "PositionRightValue";

        public static readonly string PROPERTY_NAME_CENTER_MAX = "PositionCenterMax";
        public static readonly string PROPERTY_NAME_CENTER_MIN = "PositionCenterMin";
        public static readonly string PROPERTY_NAME_CENTER_VALUE = "PositionCenterValue";

        #endregion propertyName

        #region variable

        /// <summary>
        /// Null until a caller assigns an image.
        /// </summary>
        private ImageSource _previewImage = null;

        /// <summary>
        /// Top, left and right share the same defaults: a range from 0 to 30 with a current value
        /// of 7.
        /// </summary>
        private double _positionTopMax = 30.0;
        private double _positionTopMin = 0.0;
        private double _positionTopValue = 7.0;

        private double _positionLeftMax = 30.0;
        private double _positionLeftMin = 0.0;
        private double _positionLeftValue = 7.0;

        private double _positionRightMax = 30.0;
        private double _positionRightMin = 0.0;
        private double _positionRightValue = 7.0;

        /// <summary>
        /// Center alone defaults to a range around zero, -15 to 15, so its value can lie on either
        /// side; it also starts at 7, inside that range.
        /// </summary>
        private double _positionCenterMax = 15.0;
        private double _positionCenterMin = -15.0;
        private double _positionCenterValue = 7.0;

        #endregion  variable

        #region property

        /// <summary>
        /// Raised by OnPropertyChanged after a setter has stored a value that differs from the old
        /// one.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;


        public ImageSource PreviewImage
        {
            get
            {
                return _previewImage;
            }
            set
            {
                // Object.Equals returns true when both are the same reference or both are null,
                // and otherwise defers to the image's own Equals, so assigning null over null
                // raises nothing.
                if (!Object.Equals(_previewImage, value))
                {
                    _previewImage = value;
                    OnPropertyChanged(PROPERTY_NAME_PREVIEW_IMAGE);
                }
            }
        }

        //==========

        public double PositionTopMax
        {
            get
            {
                return _positionTopMax;
            }
            set
            {
                // The two doubles are boxed and compared with Double.Equals, which treats two NaN
                // values as equal, so setting NaN twice raises only once. Setting 7.0 over 7.0
                // raises nothing, while 7.0 to 8.0 stores the value and raises PositionTopMax.
                if (!Object.Equals(_positionTopMax, value))
                {
                    _positionTopMax = value;
                    OnPropertyChanged(PROPERTY_NAME_TOP_MAX);
                }
            }
        }

        public double PositionTopMin
        {
            get
            {
                return _positionTopMin;
            }
            set
            {
                if (!Object.Equals(_positionTopMin, value))
                {
                    _positionTopMin = value;
                    OnPropertyChanged(PROPERTY_NAME_TOP_MIN);
                }
            }
        }

        public double PositionTopValue
        {
            get
            {
                return _positionTopValue;
            }
            set
            {
                // Stored as given: nothing here keeps the value between PositionTopMin and
                // PositionTopMax, so 40 with a maximum of 30 is kept as 40.
                if (!Object.Equals(_positionTopValue, value))
                {
                    _positionTopValue = value;
                    OnPropertyChanged(PROPERTY_NAME_TOP_VALUE);
                }
            }
        }


        //==========

        public double PositionLeftMax
        {
            get
            {
                return _positionLeftMax;
            }
            set
            {
                if (!Object.Equals(_positionLeftMax, value))
                {
                    _positionLeftMax = value;
                    OnPropertyChanged(PROPERTY_NAME_LEFT_MAX);
                }
            }
        }

        public double PositionLeftMin
        {
            get
            {
                return _positionLeftMin;
            }
            set
            {
                if (!Object.Equals(_positionLeftMin, value))
                {
                    _positionLeftMin = value;
                    OnPropertyChanged(PROPERTY_NAME_LEFT_MIN);
                }
            }
        }

        public double PositionLeftValue
        {
            get
            {
                return _positionLeftValue;
            }
            set
            {
                // Same change test as the other setters; only a differing value reaches the field
                // and the notification.
                if (!Object.Equals(_positionLeftValue, value))
                {
                    _positionLeftValue = value;
                    OnPropertyChanged(PROPERTY_NAME_LEFT_VALUE);
                }
            }
        }


        //==========

        public double PositionRightMax
        {
            get
            {
                return _positionRightMax;
            }
            set
            {
                if (!Object.Equals(_positionRightMax, value))
                {
                    _positionRightMax = value;
                    OnPropertyChanged(PROPERTY_NAME_RIGHT_MAX);
                }
            }
        }

        public double PositionRightMin
        {
            get
            {
                return _positionRightMin;
            }
            set
            {
                if (!Object.Equals(_positionRightMin, value))
                {
                    _positionRightMin = value;
                    OnPropertyChanged(PROPERTY_NAME_RIGHT_MIN);
                }
            }
        }

        public double PositionRightValue
        {
            get
            {
                return _positionRightValue;
            }
            set
            {
                // Same change test as the other setters; only a differing value reaches the field
                // and the notification.
                if (!Object.Equals(_positionRightValue, value))
                {
                    _positionRightValue = value;
                    OnPropertyChanged(PROPERTY_NAME_RIGHT_VALUE);
                }
            }
        }


        //==========

        public double PositionCenterMax
        {
            get
            {
                return _positionCenterMax;
            }
            set
            {
                if (!Object.Equals(_positionCenterMax, value))
                {
                    _positionCenterMax = value;
                    OnPropertyChanged(PROPERTY_NAME_CENTER_MAX);
                }
            }
        }

        public double PositionCenterMin
        {
            get
            {
                return _positionCenterMin;
            }
            set
            {
                if (!Object.Equals(_positionCenterMin, value))
                {
                    _positionCenterMin = value;
                    OnPropertyChanged(PROPERTY_NAME_CENTER_MIN);
                }
            }
        }

        public double PositionCenterValue
        {
            get
            {
                return _positionCenterValue;
            }
            set
            {
                // Negative values fit here given the default minimum of -15; like the other
                // values, it is stored without being limited to its range.
                if (!Object.Equals(_positionCenterValue, value))
                {
                    _positionCenterValue = value;
                    OnPropertyChanged(PROPERTY_NAME_CENTER_VALUE);
                }
            }
        }

        #endregion property

        #region method

        /// <summary>
        /// Leaves every field at its declared default.
        /// </summary>
        public CDtHeaderFooterPositionData()
        {
        }

        /// <summary>
        /// get all information
        /// </summary>
        /// <returns>information string</returns>
        public override string ToString()
        {
            // Formats with the current culture, so decimal separators follow the user's locale
            // (7.5 may print as 7,5), and a null preview image formats as an empty string.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture,
                    "PreviewImagev{0}, PositionTopMax:{1}, PositionTopMin:{2}, PositionTopValue:{3}, PositionLeftMax:{4}, PositionLeftMin{5}, PositionLeftValue{6}, PositionRightMax{7}, PositionRightMin{8}, PositionRightValue{9}",
                    PreviewImage, PositionTopMax, PositionTopMin, PositionTopValue, PositionLeftMax, PositionLeftMin, PositionLeftValue,
                    PositionRightMax, PositionRightMin, PositionRightValue);
        }

        /// <summary>
        /// Called by each setter after its field is written, so handlers that read the property see
        /// the new value. When nobody has subscribed, the event is null and nothing is raised.
        /// </summary>
        protected void OnPropertyChanged(String i_info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(i_info));
            }
        }

        #endregion method
    }
}
