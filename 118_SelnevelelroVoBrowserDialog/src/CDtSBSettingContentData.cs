namespace Selnevel.elroVo.Browser.Dialog
{
    using Selnevel.elroVo.Browser.Common;
    using System;
    using System.ComponentModel;
    using System.Windows;

    /// <summary>
    /// Internal model of page contents.
    /// It is architected so that data of the form is retained.
    /// It is retained as data independent of the positional form as it may
    /// be possible to use it besides "Setting button".
    /// </summary>
    public class CDtSBSettingContentData : INotifyPropertyChanged
    {
        /// <summary>
        /// The text character string resources.
        /// </summary>
        private string m_inputText;

        /// <summary>
        /// Active/Inactive
        /// </summary>
        private bool m_isEnabled;

        /// <summary>
        /// Only the IsSelected setter raises a change for this field, and only when the value
        /// actually changes.
        /// </summary>
        private bool m_isSelected;

        /// <summary>Device name.</summary>
        private string m_deviceName;

        /// <summary>Device address.</summary>
        private string m_deviceAddress;

        /// <summary>Determination of Confirmation of Device information</summary>
        private bool m_isConfirmed;

        /// <summary>
        /// Device visibility information
        /// </summary>
        private Visibility m_visibility;

        /// <summary>
        /// The constructor class.
        /// By setting true for isEnabled of argument
        /// a tranformation from position form can easily be performed.
        /// isEnabled is set to Active uniformly.
        /// </summary>
        /// <param name="i_setText">Input string used in the setting.</param>
        public CDtSBSettingContentData(string i_setText)
            : this(i_setText, true)
        {
        }

        /// <summary>
        /// The constructor class.
        /// </summary>
        /// <param name="i_setText">Input string used in the setting.</param>
        /// <param name="i_setEnable">Determine enabled or disabled item. true as default</param>
        public CDtSBSettingContentData(string i_setText, bool i_setEnable)
        {
            // The field is written directly, so construction raises no PropertyChanged. The
            // IsEnabled setter never raises one either.
            this.m_inputText = i_setText;
            this.IsEnabled = i_setEnable;
        }

        /// <summary>
        /// Sets the text.
        /// </summary>
        public string TextValue
        {
            get
            {
                return this.m_inputText;
            }

            set
            {
                // Stored as given, including null and surrounding spaces. TextTrimValue writes the
                // same field.
                this.m_inputText = value;
                // Announced under the name "Text", as TextTrimValue does, and under both property
                // names that read this field.
                this.OnPropertyChanged("Text");
                this.OnPropertyChanged("TextValue");
                this.OnPropertyChanged("TextTrimValue");
            }
        }

        /// <summary>
        /// Sets the text.Trim
        /// </summary>
        public string TextTrimValue
        {
            get
            {
                // Returns the shared field as it is, so text set through TextValue comes back
                // untrimmed.
                return this.m_inputText;
            }

            set
            {
                if (value == null)
                {
                    value = CDtBrowserUtility.ValidateArgument<string>(value, "value");
                }
                // Removes leading and trailing white space. For example, "  abc " is stored as
                // "abc".
                this.m_inputText = value.Trim();
                this.OnPropertyChanged("Text");
                this.OnPropertyChanged("TextValue");
                this.OnPropertyChanged("TextTrimValue");
            }
        }

        /// <summary>
        /// Return the state to active.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return this.m_isEnabled;
            }

            set
            {
                this.m_isEnabled = value;
            }
        }

        /// <summary>
        /// Return the state of Selected.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return this.m_isSelected;
            }

            set
            {
                // Setting the same state again raises no notification.
                if (value == this.m_isSelected)
                {
                    return;
                }

                this.m_isSelected = value;
                this.OnPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Get device name of device item list.
        /// </summary>
        public string ListDeviceName
        {
            get
            {
                return this.m_deviceName;
            }

            set
            {
                this.m_deviceName = value;
            }
        }

        /// <summary>
        /// Get device address of device item list.
        /// </summary>
        public string ListDeviceAddress
        {
            get
            {
                return this.m_deviceAddress;
            }

            set
            {
                this.m_deviceAddress = value;
            }
        }

        /// <summary>
        /// Gets the display name of the device list.
        /// </summary>
        public string ListDisplayDeviceName
        {
            get
            {
                // Only trailing white space is removed. For example, "PRN01   " shows as "PRN01",
                // and a leading space is kept. Null shows as an empty string.
                if (ListDeviceName != null)
                {
                    return ListDeviceName.TrimEnd();
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the display name of the device list
        /// </summary>
        public string ListDisplayDeviceAddress
        {
            get
            {
                // Same trailing-only trim as the name, and null also shows as an empty string.
                if (ListDeviceAddress != null)
                {
                    return ListDeviceAddress.TrimEnd();
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Confirmed Device information
        /// </summary>
        public bool IsConfirmed
        {
            get
            {
                return this.m_isConfirmed;
            }

            set
            {
                this.m_isConfirmed = value;
            }
        }

        /// <summary>
        /// Device visibility information.
        /// </summary>
        public Visibility Visibility
        {
            get
            {
                return this.m_visibility;
            }

            set
            {
                this.m_visibility = value;
            }
        }

        /// <summary>
        /// Inputted information.
        /// </summary>
        /// <returns>Returns the entered text</returns>
        public string InputValue()
        {
            // Returns the same field as TextValue, untrimmed unless it was set through
            // TextTrimValue.
            return this.m_inputText;
        }

        /// <summary>
        /// Property change event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Property change event.
        /// </summary>
        /// <param name="i_propertyName">Changed property name.</param>
        public void OnPropertyChanged(string i_propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(i_propertyName));
            }
        }
    }
}
