using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.Editor.Binder.Editor.BindingSource
{
    #region CDtSelectableControlData class

    /// <summary>
    /// Defines the CDtSelectableControlData data class for selectable item list control
    /// </summary>
    public class CDtSelectableControlData<T> : CDtItemsControlData
    {
        #region Member fields

        /// <summary>
        /// _selectedItem
        /// </summary>
        private T _selectedItem;

        /// <summary>
        /// _items
        /// </summary>
        private ObservableCollection<T> _items = new ObservableCollection<T>();

        #endregion Member fields

        #region Member variables

        /// <summary>
        /// _items
        /// </summary>
        public ObservableCollection<T> Items
        {
            // Items has no setter, so the same collection instance lasts for the object's
            // lifetime. Change its contents rather than replacing it.
            get { return _items; }
        }

        /// <summary>
        /// _selectedItem
        /// </summary>
        public T SelectedItem
        {
            get
            {
                return _selectedItem;
            }

            set
            {
                // This calls the static Equals below, where a null on either side counts as a
                // change. So assigning null while the selection is already null still raises
                // SelectedItem.
                if (false == Equals(_selectedItem, value))
                {
                    CoerceSelectItem(value);
                }
            }
        }

        #endregion Member variables

        #region Construction and deconstruction methods

        /// <summary>
        /// Default constructor for this class
        /// </summary>
        /// <param name="i_itemKey">Item key property</param>
        internal CDtSelectableControlData(DtBindingSourceKey i_itemKey)
            : base(i_itemKey)
        {
        }

        #endregion Construction and deconstruction methods

        #region Override methods

        /// <summary>
        /// ToString method for internal data
        /// </summary>
        /// <returns>Internal data as strings</returns>
        public override string ToString()
        {
            StringBuilder output = new StringBuilder();

            output.AppendFormat(CultureInfo.CurrentCulture, "base:{0}, ", base.ToString());
            // ObservableCollection does not override ToString, so this writes the collection's
            // type name, not its elements.
            output.AppendFormat(CultureInfo.CurrentCulture, "Items:{0}, ", Items);
            output.AppendFormat(CultureInfo.CurrentCulture, "{0}:{1}, ", PROPERTY_NAME_SELECTED_ITEM, SelectedItem);

            return output.ToString();
        }

        #endregion Override methods

        #region Member methods

        /// <summary>
        /// Check equals for this class data using selected item type
        /// </summary>
        /// <param name="i_oldObject">old item data</param>
        /// <param name="i_newObject">new item data</param>
        /// <returns>True when both items are same, otherwise false</returns>
        internal static bool Equals(T i_oldObject, T i_newObject)
        {
            // Returns false whenever either side is null, including when both are null; otherwise
            // it defers to the new item's own Equals. For a value type T the null checks never
            // match.
            bool isEqual = true;

            if (null == i_oldObject || null == i_newObject)
            {
                isEqual = false;
            }
            else
            {
                isEqual = i_newObject.Equals(i_oldObject);
            }

            return isEqual;
        }

        /// <summary>
        /// Check item bound and select this item if the item is found in this binding source list
        /// </summary>
        /// <param name="i_object">target item</param>
        internal void CoerceSelectItem(T i_object)
        {
            // Stores the value and notifies without checking that it is in Items, so an item
            // outside the list is kept as the selection.
            _selectedItem = i_object;
            OnPropertyChanged(PROPERTY_NAME_SELECTED_ITEM);
        }

        #endregion Member methods

        #region Property name strings

        /// <summary>
        /// Must match the SelectedItem property name exactly, because bindings match the
        /// notification by this string.
        /// </summary>
        internal const string PROPERTY_NAME_SELECTED_ITEM = "SelectedItem";  //!< SelectedItem property name
        #endregion Property name strings
    }
    #endregion CDtSelectableControlData class
}
