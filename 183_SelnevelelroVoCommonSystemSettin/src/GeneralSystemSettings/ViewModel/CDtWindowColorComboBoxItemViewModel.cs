using System.Globalization;
using Selnevel.elroVo.Common.SystemSettings.Common;

namespace Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.ViewModel
{
    /// <summary>
    /// Window Color combo box item ViewModel.
    /// </summary>
    public class CDtWindowColorComboBoxItemViewModel : ViewModelBase
    {
        /// <summary>
        /// The property name of the header.
        /// </summary>
        public const string PROPERTY_NAME_HEADER = "Header";

        /// <summary>
        /// The property name of the content.
        /// </summary>
        public const string PROPERTY_NAME_CONTENT = "Content";

        /// <summary>
        /// The property name of the color.
        /// </summary>
        public const string PROPERTY_NAME_COLOR = "Color";

        /// <summary>
        /// the display item header.
        /// </summary>
        private string _header;

        /// <summary>
        /// the content item header.
        /// </summary>
        private object _content;

        /// <summary>
        /// the color.
        /// </summary>
        private object _color;

        #region Public Property
        /// <summary>
        /// Gets or sets the display item header.
        /// </summary>
        public string Header
        {
            get
            {
                return this._header;
            }

            set
            {
                // The first assignment always notifies because the field starts null. Header is
                // display text only.
                if ((null == this._header) || (!this._header.Equals(value)))
                {
                    this._header = value;
                    this.NotifyPropertyChanged(PROPERTY_NAME_HEADER);
                }
            }
        }

        /// <summary>
        /// Gets or sets the content item header.
        /// </summary>
        public object Content
        {
            get
            {
                return this._content;
            }

            set
            {
                // Compared with object.Equals. Strings match by text, while other types follow
                // their own Equals.
                if ((null == this._content) || (!this._content.Equals(value)))
                {
                    this._content = value;
                    this.NotifyPropertyChanged(PROPERTY_NAME_CONTENT);
                }
            }
        }

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        public object Color
        {
            get
            {
                return this._color;
            }

            set
            {
                // In the shown code Color holds a SolidColorBrush. Brushes compare by reference,
                // so assigning the same cached brush again raises nothing.
                if ((null == this._color) || (!this._color.Equals(value)))
                {
                    this._color = value;
                    this.NotifyPropertyChanged(PROPERTY_NAME_COLOR);
                }
            }
        }
        #endregion

        /// <summary>
        /// Format ToString method
        /// </summary>
        /// <returns>Return format string</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}, Header : {1}, Content : {2}, Color : {3}", base.ToString(), this.Header, this.Content, this.Color);
        }
    }
}
