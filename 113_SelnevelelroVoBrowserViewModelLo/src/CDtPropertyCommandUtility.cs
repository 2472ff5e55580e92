/*
 * Checks a value edited in a property pane, then writes back through callbacks the caller supplies
 * either the accepted value or the restored old one. CheckAndRefrectPropertyValue looks up the
 * property and its edited and old values by id. It picks a branch from the property's Format (text
 * and numbers, choice lists, or bool and DateTime), hands the values to PropertyCheck, which
 * defers to the supplied IDtPropertyDataCheckerInterface, and logs the outcome. An Error result
 * shows the checker's message and calls EditCancel, a Cancel result writes the old value back, and
 * Success writes the converted new value. The pane's IsShownMessageWithCheck flag is shared state:
 * it is set whenever a message is shown and is passed through the checker by reference.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Configuration.SystemSettingsCommon;
using Selnevel.elroVo.Library.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
	public static class CDtPropertyCommandUtility
	{
		/// <summary>
		/// Runs the same check with i_isCancelSameValue fixed to true; the flag is passed on
		/// unchanged to the checker.
		/// </summary>
		[CLSCompliant(false)]
		public static bool CheckAndRefrectPropertyValue(string i_propertyId, Action<string, object> i_updateItemPropertyAction, Action<string> i_resetItemPropertyAction, IDtPropertyDataCheckerInterface i_propertyDataChecker, Window i_ownerWindow, CDtPropertyPaneData io_propertyPaneData)
		{
			return CDtPropertyCommandUtility.CheckAndRefrectPropertyValue(i_propertyId, i_updateItemPropertyAction, i_resetItemPropertyAction, i_propertyDataChecker, i_ownerWindow, true, io_propertyPaneData);
		}
		/// <summary>
		/// Returns false when the edit is refused, when the pane, the update action or the property
		/// is missing, or when the Format is not handled. Returns true once a value has been passed
		/// to the update action.
		/// </summary>
		[CLSCompliant(false)]
		public static bool CheckAndRefrectPropertyValue(string i_propertyId, Action<string, object> i_updateItemPropertyAction, Action<string> i_resetItemPropertyAction, IDtPropertyDataCheckerInterface i_propertyDataChecker, Window i_ownerWindow, bool i_isCancelSameValue, CDtPropertyPaneData io_propertyPaneData)
		{
			CDtResultData cDtResultData = null;
			if (io_propertyPaneData == null)
			{
				return false;
			}
			if (i_updateItemPropertyAction == null)
			{
				return false;
			}
			CDtItemProperty itemProperty = io_propertyPaneData.GetItemProperty(i_propertyId);
			if (itemProperty == null)
			{
				return false;
			}
			// Both dictionaries are read by indexer with the same id, so each is expected to hold
			// an entry for this property.
			object editValue = io_propertyPaneData.ItemPropertyEditValueDictionary[i_propertyId];
			object oldValue = io_propertyPaneData.PropertyOldDataDictionary[i_propertyId];
			// editText is null when the edit value is not a string, for example a boxed bool or
			// DateTime; those formats use editValue further down instead.
			string editText = editValue as string;
			// Text-edited formats: strings without choice items, double, int, decimal, and
			// extension properties whose PropertyType is CCabDecimal.
			if ((typeof(string).Equals(itemProperty.Format) && (itemProperty.ChoiceItems == null || itemProperty.ChoiceItems.Count == 0)) || typeof(double).Equals(itemProperty.Format) || typeof(int).Equals(itemProperty.Format) || typeof(decimal).Equals(itemProperty.Format) || (typeof(CDtItemExtensionProperty).Equals(itemProperty.Format) && itemProperty.Value is CDtItemExtensionProperty && (itemProperty.Value as CDtItemExtensionProperty).PropertyType == DtExtensionPropertyType.CCabDecimal))
			{
				string extension = "";
				bool isLeafNameUnchanged = false;
				// Only the basic file leaf name property gets the checkout guard and the extension
				// handling below.
				if ("Selnevel.elroVo.FileLeafName".Equals(itemProperty.Item) && DtItemProprtyType.BASIC_ITEM_PROPERTY.Equals(itemProperty.ItemProprtyTypeELROVO))
				{
					IList<IDtViewItemInfo> propertyDisplayViewItemInfoList = io_propertyPaneData.PropertyDisplayViewItemInfoList;
					// The guard applies only when exactly one item is shown and the name was
					// changed; oldValue.Equals needs a non-null old value here.
					if (propertyDisplayViewItemInfoList != null && propertyDisplayViewItemInfoList.Count == 1 && !oldValue.Equals(editText))
					{
						CDtFileItemWrapper cDtFileItemWrapper = propertyDisplayViewItemInfoList[0] as CDtFileItemWrapper;
						// A rename is refused when the file is checked out by the current user and
						// its checkout folder still exists. Message MG_FLV_0339 is shown with an
						// error code from the error code manager, the edit is reset, and false is
						// returned before any check runs.
						if (cDtFileItemWrapper != null && cDtFileItemWrapper.FileItem.IsMyCheckoutFile && CDtAutoCheckInUtility.IsExistCheckoutFolder(cDtFileItemWrapper.Address))
						{
							io_propertyPaneData.IsShownMessageWithCheck = true;
							CDtMessageData cDtMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0339", new object[]
							{
								CDtBrowserErrorCodeManager.Instance.GetProperty("011")
							});
							CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, cDtMessageData);
							CDtPropertyCommandUtility.EditCancel(i_propertyId, i_resetItemPropertyAction);
							return false;
						}
					}
					// isExtension defaults to true. When the setting is false, the extension is
					// kept in extension and appended to both the new and old values before checking.
					// For example, "report" edited from "memo" on "memo.pdf" is checked as
					// "report.pdf" against "memo.pdf".
					bool isExtension = true;
					try
					{
						// GetValue overwrites isExtension from the system configuration. A
						// configuration or argument exception here or below is caught, logged and
						// swallowed, and the check then runs with whatever extension had been
						// found by that point, possibly none.
						CDtUserSettings.SystemConfigurationXmlDocument.GetValue<string, bool>("isExtension", ref isExtension);
						if (!isExtension && propertyDisplayViewItemInfoList != null && propertyDisplayViewItemInfoList.Count == 1)
						{
							string fileLeafName = CDtBrowserConvertUtility.ParseToString(propertyDisplayViewItemInfoList[0].FileLeafName);
							if (!string.IsNullOrEmpty(fileLeafName))
							{
								extension = Path.GetExtension(fileLeafName);
								// An unchanged name only sets isLeafNameUnchanged, so NoChangeCancel writes the
								// old value back as is. A changed name is trimmed and pushed to
								// the pane before the check.
								if (!oldValue.Equals(editText))
								{
									editText = CDtBrowserConvertUtility.TrimWhiteSpace(editText);
									i_updateItemPropertyAction(i_propertyId, editText);
								}
								else
								{
									isLeafNameUnchanged = true;
								}
							}
						}
					}
					catch (CDtSystemConfigurationException ex)
					{
						CDtDefines.Logger.LogErrorException(ex);
					}
					catch (ArgumentException ex2)
					{
						CDtDefines.Logger.LogErrorException(ex2);
					}
				}
				else if (typeof(string).Equals(itemProperty.Format))
				{
					// Other text properties: input that is empty or holds only whitespace and
					// newlines becomes null, and anything else goes through
					// ConvertPropertyValueToObject for this id.
					editText = ((!CDtBrowserCheckUtility.IsEmptyTrimWhiteSpaceAndNewLine(editText)) ? (CDtBrowserConvertUtility.ConvertPropertyValueToObject(i_propertyId, itemProperty.Format, editText) as string) : null);
				}
				// Concatenation turns both operands into strings before the check. A null edit or
				// old value adds nothing but the extension, and a numeric old value such as 2.5
				// becomes its current-culture text, so the checker compares text in this branch.
				cDtResultData = CDtPropertyCommandUtility.PropertyCheck(editText + extension, oldValue + extension, itemProperty, i_propertyDataChecker, i_ownerWindow, i_isCancelSameValue, io_propertyPaneData);
				try
				{
					// An ArgumentOutOfRangeException raised while logging is swallowed so that
					// logging cannot stop the edit.
					CDtDefines.Logger.LogComment(1u, "propertyCheck ID:{0}, Format:{1}, oldValue:{2}, textBox.Text:{3}, Result={4} at {5}", new object[]
					{
						i_propertyId,
						(itemProperty != null && itemProperty.Format != null) ? itemProperty.Format.ToString() : string.Empty,
						(oldValue != null) ? oldValue.ToString() : "null",
						editText,
						(cDtResultData != null) ? cDtResultData.Result : DtResultType.None,
						"CDtPropertyCommandUtility." + CIwLogger.GetMethodName("CheckAndRefrectPropertyValue")
					});
				}
				catch (ArgumentOutOfRangeException)
				{
				}
				// PropertyCheck always returns an instance, so Result can be read without a null
				// check. On Error the flag is set before the message is shown, then the field is
				// reset and false is returned.
				if (DtResultType.Error.Equals(cDtResultData.Result))
				{
					io_propertyPaneData.IsShownMessageWithCheck = true;
					CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, cDtResultData.ErrorMessageData);
					CDtPropertyCommandUtility.EditCancel(i_propertyId, i_resetItemPropertyAction);
					return false;
				}
				if (DtResultType.Cancel.Equals(cDtResultData.Result))
				{
					// Cancel puts the old value back. An unchanged leaf name is written as the old
					// string itself. Otherwise the old value is turned into display text according
					// to its runtime type, and a null old value leaves type null and goes to the
					// generic conversion.
					if (isLeafNameUnchanged)
					{
						editText = (oldValue as string);
						i_updateItemPropertyAction(i_propertyId, editText);
					}
					else
					{
						Type type = null;
						if (oldValue != null)
						{
							type = oldValue.GetType();
						}
						if (typeof(double).Equals(type))
						{
							editText = CDtPropertyCommandUtility.convertDoubleValueToString(i_propertyId, type, oldValue);
						}
						else if (typeof(int).Equals(type))
						{
							editText = CDtPropertyCommandUtility.convertInt32ValueToString(i_propertyId, type, oldValue);
						}
						else if (typeof(decimal).Equals(type))
						{
							editText = CDtPropertyCommandUtility.convertDecimalValueToString(i_propertyId, type, oldValue);
						}
						else
						{
							editText = (CDtBrowserConvertUtility.ConvertPropertyValueToObject(i_propertyId, type, oldValue) as string);
						}
						i_updateItemPropertyAction(i_propertyId, editText);
					}
					return true;
				}
				// Accepted numbers are parsed, formatted with ParseToString and parsed again, so
				// the stored value matches its displayed form. When the conversion yields no
				// value, null is written.
				if (itemProperty.Format.Equals(typeof(double)))
				{
					double? doubleValue = (double?)CDtBrowserConvertUtility.ConvertPropertyValueToObject(i_propertyId, typeof(double), editText);
					if (doubleValue.HasValue)
					{
						string valueText = CDtBrowserConvertUtility.ParseToString(doubleValue.Value);
						doubleValue = (double?)CDtBrowserConvertUtility.ConvertPropertyValueToObject(i_propertyId, typeof(double), valueText);
					}
					i_updateItemPropertyAction(i_propertyId, doubleValue);
					return true;
				}
				// Same parse, format and parse round trip for int, and below for decimal.
				if (itemProperty.Format.Equals(typeof(int)))
				{
					int? intValue = (int?)CDtBrowserConvertUtility.ConvertPropertyValueToObject(i_propertyId, typeof(int), editText);
					if (intValue.HasValue)
					{
						string valueText = CDtBrowserConvertUtility.ParseToString(intValue.Value);
						intValue = (int?)CDtBrowserConvertUtility.ConvertPropertyValueToObject(i_propertyId, typeof(int), valueText);
					}
					i_updateItemPropertyAction(i_propertyId, intValue);
					return true;
				}
				if (itemProperty.Format.Equals(typeof(decimal)))
				{
					decimal? decimalValue = (decimal?)CDtBrowserConvertUtility.ConvertPropertyValueToObject(i_propertyId, typeof(decimal), editText);
					if (decimalValue.HasValue)
					{
						string valueText = CDtBrowserConvertUtility.ParseToString(decimalValue.Value);
						decimalValue = (decimal?)CDtBrowserConvertUtility.ConvertPropertyValueToObject(i_propertyId, typeof(decimal), valueText);
					}
					i_updateItemPropertyAction(i_propertyId, decimalValue);
					return true;
				}
				// For a CCabDecimal extension property the converted text is written first. The
				// extension property object itself is then passed to the update action in every
				// case, so it is the last value written.
				if (itemProperty.Format.Equals(typeof(CDtItemExtensionProperty)))
				{
					CDtItemExtensionProperty cDtItemExtensionProperty = itemProperty.Value as CDtItemExtensionProperty;
					if (cDtItemExtensionProperty != null && cDtItemExtensionProperty.PropertyType == DtExtensionPropertyType.CCabDecimal)
					{
						editText = (CDtBrowserConvertUtility.ConvertPropertyValueToObject(i_propertyId, typeof(CDtItemExtensionProperty), editText) as string);
						i_updateItemPropertyAction(i_propertyId, editText);
					}
					else if (cDtItemExtensionProperty != null && cDtItemExtensionProperty.PropertyType == DtExtensionPropertyType.CCabChoice)
					{
						editText = (CDtBrowserConvertUtility.ConvertPropertyValueToObject(i_propertyId, typeof(CDtItemExtensionProperty), editText) as string);
						i_updateItemPropertyAction(i_propertyId, editText);
					}
					i_updateItemPropertyAction(i_propertyId, cDtItemExtensionProperty);
					return true;
				}
				// Plain strings are written as prepared above: trimmed for a changed leaf name,
				// converted or null for other text.
				i_updateItemPropertyAction(i_propertyId, editText);
				return true;
			}
			else if (itemProperty.Format.Equals(typeof(string)) && itemProperty.ChoiceItems != null && itemProperty.ChoiceItems.Count > 0 || (typeof(CDtItemExtensionProperty).Equals(itemProperty.Format) && itemProperty.Value is CDtItemExtensionProperty && (itemProperty.Value as CDtItemExtensionProperty).PropertyType == DtExtensionPropertyType.CCabChoice))
			{
				// Choice-list values are checked as entered, with no trimming and no extension,
				// and the old value is passed unconverted.
				cDtResultData = CDtPropertyCommandUtility.PropertyCheck(editText, oldValue, itemProperty, i_propertyDataChecker, i_ownerWindow, i_isCancelSameValue, io_propertyPaneData);
				try
				{
					CDtDefines.Logger.LogComment(1u, "propertyCheck ID:{0}, Format:{1}, oldValue:{2}, comboBox.Text:{3}, Result={4} at {5}", new object[]
					{
						i_propertyId,
						(itemProperty != null && itemProperty.Format != null) ? itemProperty.Format.ToString() : string.Empty,
						(oldValue != null) ? oldValue.ToString() : "null",
						editText,
						(cDtResultData != null) ? cDtResultData.Result : DtResultType.None,
						"CDtPropertyCommandUtility." + CIwLogger.GetMethodName("CheckAndRefrectPropertyValue")
					});
				}
				catch (ArgumentOutOfRangeException)
				{
				}
				if (DtResultType.Error.Equals(cDtResultData.Result))
				{
					io_propertyPaneData.IsShownMessageWithCheck = true;
					CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, cDtResultData.ErrorMessageData);
					CDtPropertyCommandUtility.EditCancel(i_propertyId, i_resetItemPropertyAction);
					return false;
				}
				if (DtResultType.Cancel.Equals(cDtResultData.Result))
				{
					// Cancel restores the old value as a string through the same conversion used
					// for display.
					editText = (CDtBrowserConvertUtility.ConvertPropertyValueToObject(i_propertyId, typeof(string), oldValue) as string);
					i_updateItemPropertyAction(i_propertyId, editText);
					return true;
				}
				i_updateItemPropertyAction(i_propertyId, editText);
				return true;
			}
			else
			{
				// bool values are written without any check. Any other format except DateTime that
				// reaches here is refused with a reset and false.
				if (typeof(bool).Equals(itemProperty.Format))
				{
					i_updateItemPropertyAction(i_propertyId, editValue);
					return true;
				}
				if (!typeof(DateTime).Equals(itemProperty.Format))
				{
					CDtPropertyCommandUtility.EditCancel(i_propertyId, i_resetItemPropertyAction);
					return false;
				}
				// DateTime is checked with the raw edit value object rather than with text.
				cDtResultData = CDtPropertyCommandUtility.PropertyCheck(editValue, oldValue, itemProperty, i_propertyDataChecker, i_ownerWindow, i_isCancelSameValue, io_propertyPaneData);
				try
				{
					CDtDefines.Logger.LogComment(1u, "propertyCheck ID:{0}, Format:{1}, oldValue:{2}, dateTimePicker.Value:{3}, Result={4} at {5}", new object[]
					{
						i_propertyId,
						(itemProperty != null && itemProperty.Format != null) ? itemProperty.Format.ToString() : string.Empty,
						(oldValue != null) ? oldValue.ToString() : "null",
						(editValue != null) ? editValue.ToString() : "null",
						(cDtResultData != null) ? cDtResultData.Result : DtResultType.None,
						"CDtPropertyCommandUtility." + CIwLogger.GetMethodName("CheckAndRefrectPropertyValue")
					});
				}
				catch (ArgumentOutOfRangeException)
				{
				}
				if (DtResultType.Error.Equals(cDtResultData.Result))
				{
					io_propertyPaneData.IsShownMessageWithCheck = true;
					CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, cDtResultData.ErrorMessageData);
					CDtPropertyCommandUtility.EditCancel(i_propertyId, i_resetItemPropertyAction);
					return false;
				}
				if (DtResultType.Cancel.Equals(cDtResultData.Result))
				{
					// Cancel writes the old value back as a nullable DateTime; success converts
					// and writes the edited value the same way.
					DateTime? dateTime = (DateTime?)CDtBrowserConvertUtility.ConvertPropertyValueToObject(i_propertyId, typeof(DateTime), oldValue);
					i_updateItemPropertyAction(i_propertyId, dateTime);
					return true;
				}
				DateTime? editDateTime = (DateTime?)CDtBrowserConvertUtility.ConvertPropertyValueToObject(i_propertyId, typeof(DateTime), editValue);
				i_updateItemPropertyAction(i_propertyId, editDateTime);
				return true;
			}
		}
		/// <summary>
		/// Converts the old value using its own runtime type, formats it with ParseToString, and
		/// returns null when the conversion yields no value. The two helpers below do the same for
		/// int and decimal.
		/// </summary>
		private static string convertDoubleValueToString(string i_propertyId, Type i_type, object i_oldValue)
		{
			double? num = (double?)CDtBrowserConvertUtility.ConvertPropertyValueToObject(i_propertyId, i_type, i_oldValue);
			if (num.HasValue)
			{
				return CDtBrowserConvertUtility.ParseToString(num.Value);
			}
			return null;
		}
		private static string convertInt32ValueToString(string i_propertyId, Type i_type, object i_oldValue)
		{
			int? num = (int?)CDtBrowserConvertUtility.ConvertPropertyValueToObject(i_propertyId, i_type, i_oldValue);
			if (num.HasValue)
			{
				return CDtBrowserConvertUtility.ParseToString(num.Value);
			}
			return null;
		}
		private static string convertDecimalValueToString(string i_propertyId, Type i_type, object i_oldValue)
		{
			decimal? num = (decimal?)CDtBrowserConvertUtility.ConvertPropertyValueToObject(i_propertyId, i_type, i_oldValue);
			if (num.HasValue)
			{
				return CDtBrowserConvertUtility.ParseToString(num.Value);
			}
			return null;
		}
		/// <summary>
		/// A null reset action makes this a no-op; restoring the pane field is left to the action.
		/// </summary>
		public static void EditCancel(string i_propertyId, Action<string> i_resetItemPropertyAction)
		{
			if (i_resetItemPropertyAction != null)
			{
				i_resetItemPropertyAction(i_propertyId);
			}
		}
		[CLSCompliant(false)]
		public static CDtResultData PropertyCheck(object i_value, object i_oldValue, CDtItemProperty i_itemProperty, IDtPropertyDataCheckerInterface i_propertyDataChecker, Window i_ownerWindow, bool i_isCancelSameValue, CDtPropertyPaneData io_propertyPaneData)
		{
			// Starts from Success, so every value passes when there is no checker or no pane. The
			// first displayed item is given to the checker as the file item, or null when none is
			// shown. The pane flag is copied into a local, passed by ref and copied back, so the
			// checker can record that it showed a message.
			CDtResultData cDtResultData = new CDtResultData(DtResultType.Success);
			if (i_propertyDataChecker != null && io_propertyPaneData != null)
			{
				bool isShownMessageWithCheck = io_propertyPaneData.IsShownMessageWithCheck;
				IDtViewItemInfo fileItem = null;
				if (io_propertyPaneData.PropertyDisplayViewItemInfoList != null && io_propertyPaneData.PropertyDisplayViewItemInfoList.Count > 0)
				{
					fileItem = io_propertyPaneData.PropertyDisplayViewItemInfoList[0];
				}
				cDtResultData = i_propertyDataChecker.CheckProperty(i_value, i_oldValue, i_itemProperty, i_ownerWindow, fileItem, i_isCancelSameValue, ref isShownMessageWithCheck);
				io_propertyPaneData.IsShownMessageWithCheck = isShownMessageWithCheck;
			}
			return cDtResultData;
		}
	}
}
