using System;
using System.Globalization;
using System.Text;


namespace Selnevel.elroVo.Editor.Binder.Editor.BindingSource
{
    #region CDtToggleButtonControlData class
    /// <summary>
    /// Defines the CDtToggleButtonControlData data class for toggle button control
    /// </summary>
    public class CDtToggleButtonControlData : CDtItemsControlData
    {
        #region Member fields
        /// <summary>
        /// _isChecked
        /// </summary>
        private Boolean? _isChecked;

        /// <summary>
        /// _selectedItem
        /// </summary>
        private Enum _selectedItem;

        #endregion

        #region Construction and deconstruction methods
        /// <summary>
        /// Default constructor for this class
        /// </summary>
        /// <param name="i_itemKey">Item key property</param>
        public CDtToggleButtonControlData(DtBindingSourceKey i_itemKey)
            : base(i_itemKey)
        {
        }

        #endregion

        #region Override methods
        /// <summary>
        /// ToString method for internal data
        /// </summary>
        /// <returns>Internal data as strings</returns>
        public override string ToString()
        {
            StringBuilder output = new StringBuilder();

            output.AppendFormat(CultureInfo.CurrentCulture, "base:{0}, ", base.ToString());
            // IsChecked is three-state; a null value prints as nothing after the colon.
            output.AppendFormat(CultureInfo.CurrentCulture, "{0}:{1}, ", PROPERTY_NAME_IS_CHECKED, IsChecked);
            output.AppendFormat(CultureInfo.CurrentCulture, "{0}:{1}, ", PROPERTY_NAME_SELECTED_ITEM, SelectedItem);

            return output.ToString();
        }

        #endregion

        #region Member variables
        /// <summary>
        /// _isChecked
        /// </summary>
        public Boolean? IsChecked
        {
            get { return _isChecked; }
            set
            {
                // Compares the boxed nullable values, so null to null is no change, while null to
                // false or to true notifies.
                if (false == object.Equals(_isChecked, value))
                {
                    _isChecked = value;
                    OnPropertyChanged(PROPERTY_NAME_IS_CHECKED);
                }
            }
        }

        /// <summary>
        /// _selectedItem
        /// </summary>
        public Enum SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // There is no equality check: every assignment, even of the current value, raises
                // SelectedItem.
                _selectedItem = value;
                OnPropertyChanged(PROPERTY_NAME_SELECTED_ITEM);
            }
        }

        #endregion

        #region Property name strings
        public const string PROPERTY_NAME_IS_CHECKED = "IsChecked";   //!< IsChecked property name
        public static readonly string PROPERTY_NAME_SELECTED_ITEM = "SelectedItem";  //!< SelectedItem property name

        #endregion Property name strings
    }
    #endregion CDtToggleButtonControlData class
}
