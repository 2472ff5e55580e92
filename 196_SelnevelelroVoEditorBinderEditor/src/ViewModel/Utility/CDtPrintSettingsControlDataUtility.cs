/*
 * Helps view models move print settings values between model attributes and ribbon control data.
 * An instance wraps two tables supplied by the caller, both keyed by binding source key: one gives
 * the attribute and the other gives the control data. The lookup methods chain these tables,
 * mapping an attribute back to a key by linear search and then the key to control data.
 * GetAlternativeItem then copies that control's current selection. The static methods refresh and
 * select items in basic item controls by ID, set toggle state from attribute values, turn boolean
 * attribute values into bool, and unpack selection-changed command parameters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls.Ribbon;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Editor.Binder.Editor.Behavior;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility
{
    internal class CDtPrintSettingsControlDataUtility
    {
        #region const
        private const string LOG_CLASS_NAME = "CDtPrintSettingsControlDataUtility";
        #endregion

        #region private member
        /// <summary>
        /// Maps each binding source key to its attribute; the constructor stores the caller's
        /// dictionary itself, so later changes the caller makes to it are seen here.
        /// </summary>
        private IDictionary<DtBindingSourceKey, DtAttribute> _tableOfBindingSourceKeyAndAttributeID;
        /// <summary>
        /// Maps binding source keys to control data; read by TryConvertControlDataFromItemKey.
        /// </summary>
        private IDictionary<DtBindingSourceKey, CDtItemsControlData> _tableOfBindingSourceKeyAndControlData;
        #endregion

        #region public member

        public IDictionary<DtBindingSourceKey, DtAttribute> TableOfBindingSourceKeyAndAttributeID
        {
            get
            {
                return _tableOfBindingSourceKeyAndAttributeID;
            }
        }

        public IDictionary<DtBindingSourceKey, CDtItemsControlData> TableOfBindingSourceKeyAndControlData
        {
            get
            {
                return _tableOfBindingSourceKeyAndControlData;
            }
        }
        #endregion

        #region constractor

        /// <summary>
        /// Keeps outside code from creating an instance without the two tables.
        /// </summary>
        private CDtPrintSettingsControlDataUtility()
        {
        }

        /// <summary>
        /// Neither table is checked here; both must be non-null before the instance lookup methods
        /// are called. The logger end call sits in finally so it runs even if logging the start
        /// throws.
        /// </summary>
        public CDtPrintSettingsControlDataUtility(IDictionary<DtBindingSourceKey, DtAttribute> i_attributeTable, IDictionary<DtBindingSourceKey, CDtItemsControlData> i_controlDataTable)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPrintSettingsControlDataUtility.CDtPrintSettingsControlDataUtility", "Argument1 = {0} : Argument2 = {1}", i_attributeTable, i_controlDataTable);

                _tableOfBindingSourceKeyAndAttributeID = i_attributeTable;
                _tableOfBindingSourceKeyAndControlData = i_controlDataTable;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPrintSettingsControlDataUtility.CDtPrintSettingsControlDataUtility", null);
            }
        }
        #endregion

        #region public static method

        /// <summary>
        /// Replaces the control's items while keeping the selection where possible. The selected
        /// item's ID is saved, SetItems runs, and then the new item with the same ID is
        /// coerce-selected. Example: selected ID 3 and new items with IDs 1, 3 and 5 gives the new
        /// item 3 selected. If no new item has that ID, this method selects nothing and the state
        /// left by SetItems stands. i_control must be non-null.
        /// </summary>
        public static void UpdatePrintSettingsBasicItems(CDtPrintSettingsBasicItemsControlData i_control, IList<IDtAlternativeItem> i_items)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPrintSettingsControlDataUtility.UpdatePrintSettingsBasicItems", "Argument1 = {0} : Argument2 = {1}", i_control, i_items);

                #region コントロールの現在の選択内容を退避する
                int? selectedID = null;
                if (i_control.SelectedItem != null)
                {
                    selectedID = i_control.SelectedItem.ID;
                }
                #endregion

                i_control.SetItems(i_items);

                #region コントロールに選択状態を復帰する
                if (selectedID.HasValue)
                {
                    selectPrintSettingsBasicItem(i_control, selectedID.Value, true);
                }
                #endregion

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPrintSettingsControlDataUtility.UpdatePrintSettingsBasicItems", null);
            }
        }

        /// <summary>
        /// Selects the first item whose ID equals the value through the SelectedItem setter; with
        /// no match the selection is left unchanged.
        /// </summary>
        public static void SelectPrintSettingsBasicItem(CDtPrintSettingsBasicItemsControlData i_control, int i_selectTargetValue)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPrintSettingsControlDataUtility.SelectPrintSettingsBasicItem", "Argument1 = {0} : Argument2 = {1}", i_control, i_selectTargetValue);

                selectPrintSettingsBasicItem(i_control, i_selectTargetValue, false);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPrintSettingsControlDataUtility.SelectPrintSettingsBasicItem", null);
            }
        }

        /// <summary>
        /// Uses the same search as SelectPrintSettingsBasicItem, but applies the match through the
        /// control's CoerceSelectItem.
        /// </summary>
        public static void CoerceSelectPrintSettingsBasicItem(CDtPrintSettingsBasicItemsControlData i_control, int i_selectTargetValue)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPrintSettingsControlDataUtility.CoerceSelectPrintSettingsBasicItem", "Argument1 = {0} : Argument2 = {1}", i_control, i_selectTargetValue);

                selectPrintSettingsBasicItem(i_control, i_selectTargetValue, true);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPrintSettingsControlDataUtility.CoerceSelectPrintSettingsBasicItem", null);
            }
        }

        /// <summary>
        /// Delegates to CheckEnumerationToggleButton only when the attribute's value type can be
        /// found; otherwise the toggle is left untouched.
        /// </summary>
        public static void CheckPrintSettingsToggleButton(CDtToggleButtonControlData i_toggleControlData, DtAttribute i_attribute, object i_value)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPrintSettingsControlDataUtility.CheckPrintSettingsToggleButton", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_toggleControlData, i_attribute, i_value);

                Type valueType = null;
                if (CDtAttributeInformation.TryGetAttributeValueType(i_attribute, out valueType))
                {
                    CheckEnumerationToggleButton(i_toggleControlData, valueType, i_value);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPrintSettingsControlDataUtility.CheckPrintSettingsToggleButton", null);
            }
        }

        /// <summary>
        /// Turns the value into an enum and selects it on the toggle. The toggle is unchecked when
        /// no enum can be produced: a null value, a null type, or a non-enum type other than bool.
        /// </summary>
        public static void CheckEnumerationToggleButton(CDtToggleButtonControlData i_toggleControlData, Type i_valueType, object i_value)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPrintSettingsControlDataUtility.CheckEnumerationToggleButton", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_toggleControlData, i_valueType, i_value);

                Enum selectValue = null;

                if ((i_value != null) && (i_valueType != null))
                {
                    if (i_valueType.IsEnum)
                    {
                        // A bool headed for an enum type is first turned into 1 or 0, so
                        // Enum.Parse receives "1" or "0" and yields the enum value with that
                        // number. Example: true becomes 1, then "1", then the member whose value
                        // is 1.
                        if (i_value.GetType().Equals(typeof(bool)))
                        {
                            i_value = Convert.ToInt32(i_value, CultureInfo.InvariantCulture);
                        }
                        // Parsing ignores case; a string that is neither a member name nor a
                        // number makes Enum.Parse throw ArgumentException, which propagates.
                        selectValue = (Enum)Enum.Parse(i_valueType, (string)(i_value.ToString()), true);
                    }
                    else if (i_valueType.IsValueType)
                    {
                        // For the bool type the value is mapped to DtAttributeValueOfBoolean;
                        // i_value must then be a bool, or the cast throws InvalidCastException.
                        if (i_valueType.Equals(typeof(bool)))
                        {
                            selectValue = (Enum)convertToAttributeValueOfBoolean((bool)i_value);
                        }
                    }
                }

                // Only the failure path sets IsChecked here; on success the checked state is
                // whatever the SelectedItem setter leaves.
                if (selectValue != null)
                {
                    i_toggleControlData.SelectedItem = selectValue;
                }
                else
                {
                    i_toggleControlData.IsChecked = false;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPrintSettingsControlDataUtility.CheckEnumerationToggleButton", null);
            }
        }

        /// <summary>
        /// Checks the toggle exactly when the value equals the check-on value and unchecks it
        /// otherwise. Example: value 2 with check-on 2 checks the toggle; value 0 with check-on 2
        /// unchecks it.
        /// </summary>
        public static void CheckToggleButton(CDtToggleButtonControlData i_toggleData, int i_value, int i_checkOnValue)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPrintSettingsControlDataUtility.CheckToggleButton", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_toggleData, i_value, i_checkOnValue);

                if (i_value == i_checkOnValue)
                {
                    i_toggleData.IsChecked = true;
                }
                else
                {
                    i_toggleData.IsChecked = false;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPrintSettingsControlDataUtility.CheckToggleButton", null);
            }
        }
        /// <summary>
        /// Returns the value unchanged unless it is a DtAttributeValueOfBoolean, which becomes a
        /// bool; i_attribute is never read. The type test is exact, so only a boxed
        /// DtAttributeValueOfBoolean is converted.
        /// </summary>
        public static object ConvertPrintSettingsValueTypeToModel(DtAttribute? i_attribute, object i_value)
        {
            object model = null;

            model = i_value;
            if (typeof(DtAttributeValueOfBoolean) == model.GetType())
            {
                model = convertToBoolean((DtAttributeValueOfBoolean)model);
            }
            return model;
        }

        /// <summary>
        /// Returns null when the parameter is not a selection-changed parameter or when its
        /// CommandParameter is not a basic item.
        /// </summary>
        public static CDtPrintSettingsBasicItemData GetPrintSettingsSelectionCommandParameter(object i_parameter)
        {
            CDtPrintSettingsBasicItemData commandParameter = null;

            CDtPrintSettingsSelectionChangedParameter selectionChangedParameter = i_parameter as CDtPrintSettingsSelectionChangedParameter;
            if (selectionChangedParameter != null)
            {
                commandParameter = selectionChangedParameter.CommandParameter as CDtPrintSettingsBasicItemData;
            }

            return commandParameter;
        }

        /// <summary>
        /// Returns null when the parameter is not a selection-changed parameter.
        /// </summary>
        public static FrameworkElement GetPrintSettingsSelectionAssociateObject(object i_parameter)
        {
            FrameworkElement associateObject = null;

            CDtPrintSettingsSelectionChangedParameter selectionChangedParameter = i_parameter as CDtPrintSettingsSelectionChangedParameter;
            if (selectionChangedParameter != null)
            {
                associateObject = selectionChangedParameter.AssociatedObject;
            }

            return associateObject;
        }

        public static bool IsRibbonMenuItem(FrameworkElement i_control)
        {
            return i_control is RibbonMenuItem;
        }
        #endregion

        #region public method
        /// <summary>
        /// Returns the attribute mapped to the key, or null when the key is absent.
        /// </summary>
        public Nullable<DtAttribute> TryConvertAttributeIDFromItemKey(DtBindingSourceKey i_itemKey)
        {
            Nullable<DtAttribute> attribute = null;

            IDictionary<DtBindingSourceKey, DtAttribute> attributeTable = TableOfBindingSourceKeyAndAttributeID;

            if (attributeTable.ContainsKey(i_itemKey))
            {
                attribute = attributeTable[i_itemKey];
            }

            return attribute;
        }

        /// <summary>
        /// Reverse lookup by linear scan over the attribute table. If several keys map to the same
        /// attribute, the first in the dictionary's enumeration order wins. Returns null when there
        /// is no match.
        /// </summary>
        public Nullable<DtBindingSourceKey> TryConvertItemKeyFromAttributeID(DtAttribute i_attribute)
        {
            Nullable<DtBindingSourceKey> itemKey = null;
            foreach (KeyValuePair<DtBindingSourceKey, DtAttribute> kvp in TableOfBindingSourceKeyAndAttributeID)
            {
                if (kvp.Value.Equals(i_attribute))
                {
                    itemKey = kvp.Key;
                    break;
                }
            }

            return itemKey;
        }

        /// <summary>
        /// Chains the two tables, going from attribute to key and then from key to control data;
        /// returns null if either step finds nothing.
        /// </summary>
        public CDtItemsControlData TryConvertControlDataFromAttributeID(DtAttribute i_attribute)
        {
            CDtItemsControlData itemsControlData = null;

            Nullable<DtBindingSourceKey> itemKey = this.TryConvertItemKeyFromAttributeID(i_attribute);
            if (itemKey.HasValue)
            {
                itemsControlData = this.TryConvertControlDataFromItemKey(itemKey.Value);
            }

            return itemsControlData;
        }

        /// <summary>
        /// Returns null when the key has no entry in the control data table.
        /// </summary>
        public CDtItemsControlData TryConvertControlDataFromItemKey(DtBindingSourceKey i_itemKey)
        {
            CDtItemsControlData itemsControlData = null;

            if (TableOfBindingSourceKeyAndControlData.TryGetValue(i_itemKey, out itemsControlData) == false)
            {
                itemsControlData = null;
            }

            return itemsControlData;
        }

        /// <summary>
        /// Returns null when the attribute has no control data, the control is not a basic items
        /// control or no item is selected. Otherwise it copies the currently selected item. An
        /// icon that is not a BitmapImage is copied as null.
        /// </summary>
        public IDtAlternativeItem GetAlternativeItem(DtAttribute i_attribute)
        {
            IDtAlternativeItem alternativeItem = null;

            CDtPrintSettingsBasicItemsControlData itemsControlData = this.TryConvertControlDataFromAttributeID(i_attribute) as CDtPrintSettingsBasicItemsControlData;
            if ((itemsControlData != null) && (itemsControlData.SelectedItem != null))
            {
                CDtPrintSettingsBasicItemData selectedItem = itemsControlData.SelectedItem;

                alternativeItem = new CDtStandardAlternativeItem();
                alternativeItem.ID = selectedItem.ID;
                alternativeItem.Name = selectedItem.Name;
                alternativeItem.ShortName = selectedItem.ShortName;
                alternativeItem.LongName = selectedItem.LongName;
                alternativeItem.IsNameFromDevice = selectedItem.IsNameFromDevice;
                alternativeItem.IconSource = selectedItem.IconSource as System.Windows.Media.Imaging.BitmapImage;
                alternativeItem.IconSource16 = selectedItem.IconSource16 as System.Windows.Media.Imaging.BitmapImage;
                alternativeItem.IconSource32 = selectedItem.IconSource32 as System.Windows.Media.Imaging.BitmapImage;
            }

            return alternativeItem;
        }

        #endregion

        #region private static method

        /// <summary>
        /// Only the first item with a matching ID is selected, because the loop stops there. Items
        /// are enumerated as CDtPrintSettingsBasicItemData, so an element of another type throws
        /// InvalidCastException.
        /// </summary>
        private static void selectPrintSettingsBasicItem(CDtPrintSettingsBasicItemsControlData i_control, int i_selectTargetValue, bool i_coerceSelect)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsControlDataUtility.selectPrintSettingsBasicItem", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", new object[] { i_control, i_selectTargetValue, i_coerceSelect });

                foreach (CDtPrintSettingsBasicItemData item in i_control.Items)
                {
                    if (item.ID == i_selectTargetValue)
                    {
                        if (i_coerceSelect == false)
                        {
                            i_control.SelectedItem = item;
                        }
                        else
                        {
                            i_control.CoerceSelectItem(item);
                        }

                        break;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintSettingsControlDataUtility.selectPrintSettingsBasicItem", null);
            }
        }

        private static DtAttributeValueOfBoolean convertToAttributeValueOfBoolean(bool i_value)
        {
            DtAttributeValueOfBoolean result = DtAttributeValueOfBoolean.False;

            if (i_value == true)
            {
                result = DtAttributeValueOfBoolean.True;
            }
            else
            {
                result = DtAttributeValueOfBoolean.False;
            }

            return result;
        }

        /// <summary>
        /// Any DtAttributeValueOfBoolean other than True or False yields false.
        /// </summary>
        private static bool convertToBoolean(DtAttributeValueOfBoolean i_value)
        {
            bool result = false;

            if (DtAttributeValueOfBoolean.True.Equals(i_value))
            {
                result = true;
            }
            else if (DtAttributeValueOfBoolean.False.Equals(i_value))
            {
                result = false;
            }

            return result;
        }

        #endregion

    }
}
