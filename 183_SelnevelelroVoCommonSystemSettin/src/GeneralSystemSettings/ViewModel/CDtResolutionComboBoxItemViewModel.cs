using System;
using System.Globalization;

using Selnevel.elroVo.Common.SystemSettings.Common;

namespace Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.ViewModel
{
    /// <summary>
    /// resolution combo box item view model.
    /// </summary>
    internal class CDtResolutionComboBoxItemViewModel : ViewModelBase
    {
        /// <summary>
        /// The property name of the resolution.
        /// </summary>
        public const string RESOLUTION_COMBOBOX_RESOLUTION = "Resolution";

        /// <summary>
        /// The property name of the resolution string.
        /// </summary>
        public const string RESOLUTION_COMBOBOX_RESOLUTION_STRING = "ResolutionString";

        /// <summary>
        /// the resolution.
        /// </summary>
        private int _resolution;

        /// <summary>
        /// the resolution string displayed on combo box.
        /// </summary>
        private string _resolutionString;

        /// <summary>
        /// Gets or sets resolution.
        /// </summary>
        public int Resolution
        {
            get
            {
                return this._resolution;
            }

            set
            {
                // The field starts at 0, so assigning 0 to a new item raises no notification.
                if (!this._resolution.Equals(value))
                {
                    this._resolution = value;
                    this.NotifyPropertyChanged(RESOLUTION_COMBOBOX_RESOLUTION);
                }
            }
        }

        /// <summary>
        /// Gets or sets resolution string.
        /// </summary>
        public string ResolutionString
        {
            get
            {
                return this._resolutionString;
            }

            set
            {
                // The first assignment always notifies because the field starts null.
                if ((null == this._resolutionString) || (!this._resolutionString.Equals(value)))
                {
                    this._resolutionString = value;
                    this.NotifyPropertyChanged(RESOLUTION_COMBOBOX_RESOLUTION_STRING);
                }
            }
        }

        /// <summary>
        /// Format ToString method
        /// </summary>
        /// <returns>Return format string</returns>
        public override string ToString()
        {
            // For example, Resolution 300 appears as "Resolution : 300" after the base text. The
            // format follows the current culture.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}, Resolution : {1}, ResolutionString : {2}", base.ToString(), this.Resolution, this.ResolutionString);
        }
    }
}
