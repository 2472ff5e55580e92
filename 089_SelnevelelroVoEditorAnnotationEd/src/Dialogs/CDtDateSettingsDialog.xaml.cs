/*
 * Runs a modal WPF dialog for editing date settings, with a live preview. The settings are current
 * time or a fixed date and time, a calendar, AM/PM designators and a date pattern. On Loaded,
 * initializeControls fills the AM/PM, calendar and pattern combos from culture data and
 * DateFormatManager. A snapshot of Data is kept in m_initialData, and initializeData then selects
 * the entries that match Data, inserting an entry at the top when none matches. The selection,
 * picker and pattern-text handlers write the user's choices back into the shared Data object, and
 * each refresh goes through updatePreviewDateText. The OK handler checks Data against the snapshot
 * and the calendar's supported range, records the pattern in the manager's history and sets
 * DialogResult.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Manager;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs
{
	/// <summary>
	/// Display data dialog class.
	/// </summary>
	public partial class CDtDateSettingsDialog : Window
	{
		#region Const member variables

		/// <summary>
		/// Max length limit of date format
		/// </summary>
		private const int MAX_DATE_FORMAT_LENGTH = 50;

		#endregion Const member variables

		#region Member varibales

		/// <summary>
		/// Dependency property of DatePatternComboBoxText
		/// </summary>
		public static readonly DependencyProperty DatePatternComboBoxTextProperty = DependencyProperty.Register(
			"DatePatternComboBoxText",
			typeof(string),
			typeof(CDtDateSettingsDialog),
			new FrameworkPropertyMetadata(
				string.Empty,
				FrameworkPropertyMetadataOptions.AffectsArrange,
				new PropertyChangedCallback(datePatternComboBoxTextPropertyChanged)));

		/// <summary>
		/// Initial CDtDateSettingsData
		/// </summary>
		private CDtDateSettingsData m_initialData = new CDtDateSettingsData();

		#endregion Member varibales

		#region Properties

		/// <summary>
		/// Gets or sets DateFormatManager
		/// </summary>
		public CDtDateFormatManager DateFormatManager
		{
			// Must be assigned before the dialog loads: initializeControls fills the pattern list
			// only when this is non-null, and the OK handler adds a history entry only when it is
			// non-null.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets details of display data.
		/// </summary>
		public CDtDateSettingsData Data
		{
			// Created in the constructor and may be replaced by the caller before showing. Event
			// handlers mutate this object in place, and the OK handler leaves the edited values
			// here for the caller to read.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a value indicating currently displaying date format
		/// </summary>
		public string DatePatternComboBoxText
		{
			// Reads the dependency property, so it returns the value last pushed through the
			// setter or a binding, already truncated by the change callback.
			get { return GetValue(DatePatternComboBoxTextProperty) as string; }
			// Each change raises datePatternComboBoxTextPropertyChanged, which copies the text
			// into Data.DateFormat and refreshes the preview.
			set { SetValue(DatePatternComboBoxTextProperty, value); }
		}

		#endregion Properties

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the CDtDateSettingsDialog class.
		/// </summary>
		public CDtDateSettingsDialog()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null);
				// Data is created before InitializeComponent, so any handler raised while the
				// controls are being built, such as a radio Checked handler writing IsFixedTime,
				// finds an object to write into.
				this.Data = new CDtDateSettingsData();
				this.InitializeComponent();
				this.Icon = CDtUIUtility.GetIcon();
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null);
			}
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			// Lists the dialog state for log output. Data and DateFormatManager are formatted
			// through their own ToString.
			return string.Format(
				CultureInfo.CurrentCulture,
				"Base: {0}, Data: {1}, DateFormatManager: {2}, DatePatternComboBoxText: {3}",
				base.ToString(),
				this.Data,
				this.DateFormatManager,
				this.DatePatternComboBoxText);
		}

		/// <summary>
		/// Initialize controls
		/// </summary>
		private void initializeControls()
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

				{
					// Adjust the border to properly see the text and special symbol of Language dependent
					object spineer = this.datePicker.Template.FindName("Spinner", this.datePicker);
					// FindName on a control template returns null when the part is absent, so the
					// border tweak is simply skipped in that case.
					if (spineer != null)
					{
						DependencyObject parent = null;
						Border border = null;
						DependencyObject parentCandidate = spineer as DependencyObject;
						if (parentCandidate != null)
						{
							// Only the spinner's direct visual parent is examined, and its
							// thickness is zeroed only when that parent is a Border.
							parent = VisualTreeHelper.GetParent(parentCandidate);
						}

						if (parent != null)
						{
							border = parent as Border;
						}

						if (border != null)
						{
							border.BorderThickness = new Thickness(0);
						}
					}
				}

				// AM/PM candidates come from three sources: the current culture (which carries
				// user overrides), the same LCID built without overrides, and the invariant
				// culture.
				CultureInfo currentCulture = CultureInfo.CurrentCulture;
				DateTimeFormatInfo currentDateTimeFormat = currentCulture.DateTimeFormat;
				DateTimeFormatInfo defaultDateTimeFormat = CultureInfo.InvariantCulture.DateTimeFormat;

				// Culture of the same LCID without user overrides.
				CultureInfo userCultureInfo = new CultureInfo(currentCulture.LCID, false);
				DateTimeFormatInfo userDateTimeFormat = userCultureInfo.DateTimeFormat;

				// Clearing first keeps a repeated call from adding duplicate entries.
				this.AMPMCombo.Items.Clear();
				// A localized format resource that takes the AM designator as argument 0 and the
				// PM designator as argument 1. The same key is used wherever the dialog builds
				// display text for an AM/PM entry.
				string ampmDeclFormat = Application.Current.FindResource("GL_ANO_0113_0014") as string;
				string currentCultureDateTimeFormat = string.Empty;
				// The current-culture entry is always added when both designators are non-null.
				// When both are empty, its text is empty rather than formatted, so cultures
				// without designators still get a selectable entry.
				if (currentDateTimeFormat.AMDesignator != null && currentDateTimeFormat.PMDesignator != null)
				{
					if (currentDateTimeFormat.AMDesignator.Length == 0 && currentDateTimeFormat.PMDesignator.Length == 0)
					{
						currentCultureDateTimeFormat = string.Empty;
					}
					else
					{
						currentCultureDateTimeFormat = string.Format(
							CultureInfo.CurrentCulture,
							ampmDeclFormat,
							currentDateTimeFormat.AMDesignator,
							currentDateTimeFormat.PMDesignator);
					}

					ComboBoxItem item = new ComboBoxItem();
					item.Content = currentCultureDateTimeFormat;
					item.Tag = currentCulture;
					this.AMPMCombo.Items.Add(item);
				}

				string userCultureDateTimeFormat = string.Empty;
				if (userDateTimeFormat.AMDesignator != null && userDateTimeFormat.PMDesignator != null)
				{
					if (userDateTimeFormat.AMDesignator.Length == 0 && userDateTimeFormat.PMDesignator.Length == 0)
					{
						userCultureDateTimeFormat = string.Empty;
					}
					else
					{
						userCultureDateTimeFormat = string.Format(
							CultureInfo.CurrentCulture,
							ampmDeclFormat,
							userDateTimeFormat.AMDesignator,
							userDateTimeFormat.PMDesignator);
					}

					// The override-free entry is added only when its display text differs from the
					// current one. With no user overrides the texts match, and the combo keeps a
					// single entry.
					if (!string.Equals(userCultureDateTimeFormat, currentCultureDateTimeFormat))
					{
						ComboBoxItem item = new ComboBoxItem();
						item.Content = userCultureDateTimeFormat;
						item.Tag = userCultureInfo;
						this.AMPMCombo.Items.Add(item);
					}
				}

				string invariantCultureDateTimeFormat = string.Empty;
				// IsNullOrEmpty is used here, unlike the other two sources, so the invariant entry
				// is never added with empty text. It is added only when its text differs from both
				// earlier entries.
				bool amNull = string.IsNullOrEmpty(defaultDateTimeFormat.AMDesignator);
				bool pmNull = string.IsNullOrEmpty(defaultDateTimeFormat.PMDesignator);
				if (!amNull && !pmNull)
				{
					invariantCultureDateTimeFormat = string.Format(CultureInfo.CurrentCulture, ampmDeclFormat, defaultDateTimeFormat.AMDesignator, defaultDateTimeFormat.PMDesignator);
					if (!string.Equals(invariantCultureDateTimeFormat, userCultureDateTimeFormat) &&
						!string.Equals(invariantCultureDateTimeFormat, currentCultureDateTimeFormat))
					{
						ComboBoxItem item = new ComboBoxItem();
						item.Content = invariantCultureDateTimeFormat;
						item.Tag = CultureInfo.InvariantCulture;
						this.AMPMCombo.Items.Add(item);
					}
				}

				this.CalenderCombo.Items.Clear();
				// CultureInfo.Clone gives a writable copy, so its Calendar can be switched to each
				// optional calendar just to read NativeCalendarName without changing the current
				// culture.
				CultureInfo cloneCultureData = currentCulture.Clone() as CultureInfo;
				if (cloneCultureData != null)
				{
					foreach (System.Globalization.Calendar cal in currentCulture.OptionalCalendars)
					{
						cloneCultureData.DateTimeFormat.Calendar = cal;
						ComboBoxItem item = new ComboBoxItem();

						string content = cloneCultureData.DateTimeFormat.NativeCalendarName;
						CDtDateSettingsData tagContent = new CDtDateSettingsData();

						item.Content = content;
						tagContent.Calendar = cal;
						// The culture is stored by name, and later lookups compare this string
						// with CDtDateSettingsData.Culture.
						tagContent.Culture = currentCulture.ToString();
						item.Tag = tagContent;

						GregorianCalendar gCal = cal as GregorianCalendar;
						bool add = true;
						// Calendars whose native name is empty are left out of the combo.
						if (add && string.IsNullOrEmpty(content))
						{
							add = false;
						}

						if (add)
						{
							int targetIndex = -1;
							// Entries are de-duplicated by display name. The first entry with the
							// same name decides whether the new one replaces it or is dropped.
							for (int i = 0; i < this.CalenderCombo.Items.Count; ++i)
							{
								ComboBoxItem targetCandidate = this.CalenderCombo.Items[i] as ComboBoxItem;
								if (targetCandidate != null && object.Equals(targetCandidate.Content, content))
								{
									// It is changed to Localized if it is already Gregorian (Localized). Or skip registration.
									if (gCal != null && string.Equals(tagContent.CalendarType, "Localized"))
									{
										targetIndex = i;
									}
									else
									{
										add = false;
									}

									break;
								}
							}

							// The older entry is removed and the new Gregorian one is appended at
							// the end, so the replaced entry moves to the bottom of the list.
							if (targetIndex > -1)
							{
								// Delete the existing data to handle the scenario of changing from Gregorian(Localized) to Localized
								this.CalenderCombo.Items.RemoveAt(targetIndex);
							}
						}

						if (add)
						{
							this.CalenderCombo.Items.Add(item);
						}
					}
				}

				if (DateFormatManager != null)
				{
					// Limits typing in the editable part to MAX_DATE_FORMAT_LENGTH characters. The
					// property-change callback also truncates text that arrives by other routes.
					TextBox textBox = this.DateTimePatternListCombo.Template.FindName("PART_EditableTextBox", this.DateTimePatternListCombo) as TextBox;
					if (textBox != null)
					{
						textBox.MaxLength = MAX_DATE_FORMAT_LENGTH;
					}

					this.DateTimePatternListCombo.Items.Clear();
					// Separators are added as Separator items. Later lookups cast items to
					// CDtDateSettingsData with 'as', so separators never match.
					foreach (var item in DateFormatManager.DateFormatList)
					{
						if (!item.IsSeparator)
						{
							this.DateTimePatternListCombo.Items.Add(item.DateSettingsData);
						}
						else
						{
							this.DateTimePatternListCombo.Items.Add(new Separator());
						}
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>
		/// Initializes data
		/// </summary>
		/// <param name="i_dateData">The date data.</param>
		private void initializeData(CDtDateSettingsData i_dateData)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_dateData);

				try
				{
					// Assigning a picker value raises datePickerValueChanged or
					// timePickerValueChanged, which write the value back into this.Data, not into
					// the clone passed in here.
					if (i_dateData.Date != null)
					{
						this.datePicker.Value = i_dateData.Date;
					}

					if (i_dateData.Time != null)
					{
						this.timePicker.Value = i_dateData.Time;
					}
				}
				catch (FormatException)
				{
					// Both pickers are reset together. The message is queued on the dispatcher so
					// it appears after the current Loaded handling ends, and it is owned by this
					// window.
					this.datePicker.Value = null;
					this.timePicker.Value = null;

					this.Dispatcher.BeginInvoke(new Action(
						() =>
						{
							CDtShowMessageBox.ShowMessageBoxWithOwner(
								this,
								"MG_ANO_0137",
								"WANO81045");
						}));
				}

				// When IsFixedTime is null, the radio buttons keep whatever state the markup gave
				// them.
				if (i_dateData.IsFixedTime != null)
				{
					if (i_dateData.IsFixedTime == false)
					{
						this.radioCurrentTime.IsChecked = true;
						this.radioFixedTime.IsChecked = false;
					}
					else
					{
						this.radioCurrentTime.IsChecked = false;
						this.radioFixedTime.IsChecked = true;
					}
				}

				if ((i_dateData.AMDesignator != null) && (i_dateData.PMDesignator != null))
				{
					// An entry matches only if both designators in its Tag culture are exactly
					// equal to the stored ones. Otherwise a custom entry is inserted at index 0
					// and selected.
					int ampmIndex = -1;
					for (int i = 0; i < this.AMPMCombo.Items.Count; ++i)
					{
						CultureInfo itemCultureInfo = (this.AMPMCombo.Items[i] as ComboBoxItem).Tag as CultureInfo;
						if (itemCultureInfo.DateTimeFormat.AMDesignator == i_dateData.AMDesignator &&
							itemCultureInfo.DateTimeFormat.PMDesignator == i_dateData.PMDesignator)
						{
							ampmIndex = i;
							break;
						}
					}

					if (ampmIndex > -1)
					{
						this.AMPMCombo.SelectedIndex = ampmIndex;
					}
					else
					{
						ComboBoxItem item = new ComboBoxItem();
						if (i_dateData.AMDesignator.Length == 0 && i_dateData.PMDesignator.Length == 0)
						{
							item.Content = string.Empty;
						}
						else
						{
							string ampmDeclFormat = Application.Current.FindResource("GL_ANO_0113_0014") as string;
							item.Content = string.Format(
								CultureInfo.CurrentCulture,
								ampmDeclFormat,
								i_dateData.AMDesignator,
								i_dateData.PMDesignator);
						}

						// The Tag is a cloned culture with the designators overwritten, so
						// setAMPMComboData() can read them back from Tag.DateTimeFormat like any
						// built-in entry.
						CultureInfo cloneCultureData = CultureInfo.CurrentCulture.Clone() as CultureInfo;
						cloneCultureData.DateTimeFormat.AMDesignator = i_dateData.AMDesignator;
						cloneCultureData.DateTimeFormat.PMDesignator = i_dateData.PMDesignator;

						item.Tag = cloneCultureData;
						this.AMPMCombo.Items.Insert(0, item);
						this.AMPMCombo.SelectedIndex = 0;
					}
				}

				// Matching needs culture name, calendar name and calendar type all to be equal.
				// When nothing matches, an entry is built from the stored culture and calendar,
				// but only if that calendar has a non-empty native name; otherwise nothing is
				// selected.
				if (i_dateData.Calendar != null)
				{
					int targetIndex = -1;
					for (int i = 0; i < this.CalenderCombo.Items.Count; ++i)
					{
						CDtDateSettingsData dateData = (this.CalenderCombo.Items[i] as ComboBoxItem).Tag as CDtDateSettingsData;
						if (dateData != null)
						{
							string calName = dateData.CalendarName;
							string calType = dateData.CalendarType;
							if (string.Equals(dateData.Culture, i_dateData.Culture) && string.Equals(calName, i_dateData.CalendarName) && string.Equals(calType, i_dateData.CalendarType))
							{
								targetIndex = i;
								break;
							}
						}
					}

					if (targetIndex > -1)
					{
						this.CalenderCombo.SelectedIndex = targetIndex;
					}
					else
					{
						if (i_dateData.Culture != null)
						{
							CultureInfo ct = new CultureInfo(i_dateData.Culture);
							if (ct != null)
							{
								ct.DateTimeFormat.Calendar = i_dateData.Calendar;
								ComboBoxItem item = new ComboBoxItem();
								if (!string.IsNullOrEmpty(ct.DateTimeFormat.NativeCalendarName))
								{
									item.Content = ct.DateTimeFormat.NativeCalendarName;
									CDtDateSettingsData cdat = new CDtDateSettingsData();
									cdat.Calendar = i_dateData.Calendar;
									cdat.Culture = i_dateData.Culture;
									item.Tag = cdat;
									this.CalenderCombo.Items.Insert(0, item);
									this.CalenderCombo.SelectedIndex = 0;
								}
							}
						}
					}
				}

				// Selecting a pattern raises dateTimePatternListComboSelectionChanged, which
				// reapplies the pattern's own calendar and AM/PM values. It therefore runs after
				// the calendar and AM/PM selections above and can override them.
				if (i_dateData.DateFormat != null)
				{
					int targetIndex = -1;
					for (int i = 0; i < this.DateTimePatternListCombo.Items.Count; ++i)
					{
						CDtDateSettingsData dateData = this.DateTimePatternListCombo.Items[i] as CDtDateSettingsData;
						if (dateData != null && dateData.EqualsWithoutDateTime(i_dateData))
						{
							targetIndex = i;
							break;
						}
					}

					if (targetIndex > -1)
					{
						this.DateTimePatternListCombo.SelectedIndex = targetIndex;
					}
					else
					{
						// An unmatched pattern is shown by inserting the passed settings object
						// itself at the top of the list.
						this.DateTimePatternListCombo.Items.Insert(0, i_dateData);
						this.DateTimePatternListCombo.SelectedIndex = 0;
					}

					// Simulate an edit input to the combobox by directly passing the selected text as the DatePatternComboBoxText data
					if (this.DateTimePatternListCombo.SelectedIndex > -1)
					{
						CDtDateSettingsData selectedItemDateSettings = this.DateTimePatternListCombo.SelectedItem as CDtDateSettingsData;
						// Setting the property runs the change callback, which copies the format
						// into Data.DateFormat and refreshes the preview.
						this.DatePatternComboBoxText = selectedItemDateSettings.DateFormat;
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>
		/// Set the calender data for calender combo
		/// </summary>
		/// <param name="i_calendarName">Calendar name</param>
		/// <param name="i_calendarType">Calendar type</param>
		/// <param name="i_culture">Culture</param>
		private void setCalenderComboData(
			string i_calendarName,
			string i_calendarType,
			string i_culture)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_calendarName, i_calendarType, i_culture);

				// Same lookup as in initializeData, but when nothing matches the calendar is
				// rebuilt from its name, type and culture through SetCalender.
				int targetIndex = -1;
				for (int i = 0; i < this.CalenderCombo.Items.Count; ++i)
				{
					CDtDateSettingsData dateData = (this.CalenderCombo.Items[i] as ComboBoxItem).Tag as CDtDateSettingsData;
					if (dateData != null)
					{
						string calName = dateData.CalendarName;
						string calType = dateData.CalendarType;
						string culture = dateData.Culture;
						if (string.Equals(calName, i_calendarName) && string.Equals(calType, i_calendarType) && string.Equals(culture, i_culture))
						{
							targetIndex = i;
							break;
						}
					}
				}

				// An empty calendar name with no match leaves the current selection unchanged.
				if ((targetIndex == -1) && !string.IsNullOrEmpty(i_calendarName))
				{
					CultureInfo ct = new CultureInfo(i_culture);
					if (ct != null)
					{
						CDtDateSettingsData cdatCal = new CDtDateSettingsData();
						cdatCal.SetCalender(i_calendarName, i_calendarType, i_culture);

						ct.DateTimeFormat.Calendar = cdatCal.Calendar;
					}

					ComboBoxItem item = new ComboBoxItem();
					// The entry is inserted and selected only when the rebuilt calendar has a
					// non-empty native name; otherwise targetIndex stays -1 and nothing is
					// selected.
					if (!string.IsNullOrEmpty(ct.DateTimeFormat.NativeCalendarName))
					{
						item.Content = ct.DateTimeFormat.NativeCalendarName;
						CDtDateSettingsData cdat = new CDtDateSettingsData();
						cdat.SetCalender(i_calendarName, i_calendarType, i_culture);
						cdat.Culture = i_culture;
						item.Tag = cdat;
						this.CalenderCombo.Items.Insert(0, item);
						targetIndex = 0;
					}
				}

				if (targetIndex > -1)
				{
					this.CalenderCombo.SelectedIndex = targetIndex;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>
		/// Sets AM PM text of AMPMCombo as set.
		/// </summary>
		/// <param name="i_amDesignator">AM designator</param>
		/// <param name="i_pmDesignator">PM designator</param>
		private void setAMPMComboData(string i_amDesignator, string i_pmDesignator)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_amDesignator, i_pmDesignator);

				// A null designator leaves the combo unchanged. Unlike initializeData, empty
				// designators are still formatted through the resource rather than shown as empty
				// text.
				if ((i_amDesignator != null) && (i_pmDesignator != null))
				{
					int ampmIndex = -1;
					for (int i = 0; i < this.AMPMCombo.Items.Count; ++i)
					{
						CultureInfo itemCultureInfo = (this.AMPMCombo.Items[i] as ComboBoxItem).Tag as CultureInfo;
						if (itemCultureInfo.DateTimeFormat.AMDesignator == i_amDesignator &&
							itemCultureInfo.DateTimeFormat.PMDesignator == i_pmDesignator)
						{
							ampmIndex = i;
							break;
						}
					}

					if (ampmIndex == -1)
					{
						string ampmDeclFormat = Application.Current.FindResource("GL_ANO_0113_0014") as string;
						string strText = string.Format(
							CultureInfo.CurrentCulture,
							ampmDeclFormat,
							i_amDesignator,
							i_pmDesignator);

						ComboBoxItem item = new ComboBoxItem();
						item.Content = strText;

						// The Tag is again a writable culture clone carrying the requested
						// designators, so later reads treat it like a built-in entry.
						CultureInfo cloneCultureData = CultureInfo.CurrentCulture.Clone() as CultureInfo;
						cloneCultureData.DateTimeFormat.AMDesignator = i_amDesignator;
						cloneCultureData.DateTimeFormat.PMDesignator = i_pmDesignator;

						item.Tag = cloneCultureData;
						this.AMPMCombo.Items.Insert(0, item);
						ampmIndex = 0;
					}

					if (ampmIndex > -1)
					{
						this.AMPMCombo.SelectedIndex = ampmIndex;
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Sets each data to member variable.
		/// </summary>
		private void setDialogData()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

				// Restore to the previous value if the value of the Pattern entry is not changed and the Pattern is not entered.
				if (string.IsNullOrEmpty(m_initialData.DateFormat) && string.IsNullOrEmpty(this.DateTimePatternListCombo.Text))
				{
					this.Data.DateFormat = null;
				}
				else
				{
					this.Data.DateFormat = this.DateTimePatternListCombo.Text;
				}

				// The calendar and AM/PM values are re-read from the current combo selections, so
				// Data reflects the controls even if a selection event was missed.
				this.setCalendarComboData();
				this.setAMPMComboData();
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Sets calender combo data.
		/// </summary>
		private void setCalendarComboData()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

				if (this.CalenderCombo.SelectedItem != null)
				{
					ComboBoxItem item = this.CalenderCombo.SelectedItem as ComboBoxItem;

					// Calendar is cleared first, so a selected entry whose Tag is not settings
					// data leaves it null. Culture is not cleared in that case.
					this.Data.Calendar = null;
					CDtDateSettingsData cData = item.Tag as CDtDateSettingsData;
					if (cData != null)
					{
						this.Data.Calendar = cData.Calendar;
						this.Data.Culture = cData.Culture;

						// The calendar's supported range is recorded so the OK handler can reject
						// dates outside it.
						var max = this.Data.Calendar.MaxSupportedDateTime;
						var min = this.Data.Calendar.MinSupportedDateTime;
						this.Data.MaxCalendarSupportedDateTime = max;
						this.Data.MinCalendarSupportedDateTime = min;

						updatePreviewDateText(this);
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Sets ampm combo data.
		/// </summary>
		private void setAMPMComboData()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

				if (this.AMPMCombo.SelectedItem != null)
				{
					ComboBoxItem item = this.AMPMCombo.SelectedItem as ComboBoxItem;

					// Both designators are reset, so they stay null when the selected entry
					// carries no culture in its Tag.
					this.Data.AMDesignator = null;
					this.Data.PMDesignator = null;
					CultureInfo cInfo = item.Tag as CultureInfo;
					if (cInfo != null)
					{
						this.Data.AMDesignator = cInfo.DateTimeFormat.AMDesignator;
						this.Data.PMDesignator = cInfo.DateTimeFormat.PMDesignator;
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
		}

		#endregion Methods

		#region Event handler

		private void dialogLoadedEventHandler(object i_sender, RoutedEventArgs i_e)
		{
			// Controls are filled first because initializeData searches the combos. The snapshot
			// is taken before initializeData, because the handlers it triggers mutate Data.
			this.initializeControls();

			// Set the initial parameter when the dialog opens
			this.m_initialData = this.Data.Clone();
			// initializeData gets its own clone, so an unmatched pattern it inserts into the list
			// is a separate object from Data.
			this.initializeData(this.Data.Clone());

			updatePreviewDateText(this);

			// Default focus for intuitive operation
			this.radioCurrentTime.Focus();
		}

		/// <summary>
		/// Set a modal result to a dialog.
		/// </summary>
		/// <param name="i_sender">Event publisher.</param>
		/// <param name="i_e">Event data.</param>
		private void oKButtonClickEventHandler(object i_sender, RoutedEventArgs i_e)
		{
			CDtDefines.LOGGER.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("oKButtonClickEventHandler"), string.Empty);

			// Starts as true. Each failed check sets it to null, and every later check tests for
			// non-null, so only the first failing check shows a message.
			bool? returnValue = true;
			this.setDialogData();

			// A missing date, or in the next check a missing time, is reported only in fixed-time
			// mode and only when the dialog opened with that value set.
			if (returnValue != null && (this.Data.IsFixedTime == true) && (this.datePicker.Value == null))
			{
				if (this.m_initialData.Date != null)
				{
					CDtShowMessageBox.ShowMessageBox("MG_ANO_0130", "WANO81041");
					returnValue = null;
				}
			}

			if (returnValue != null && (this.Data.IsFixedTime == true) && (this.timePicker.Value == null))
			{
				if (this.m_initialData.Time != null)
				{
					CDtShowMessageBox.ShowMessageBox("MG_ANO_0131", "WANO81042");
					returnValue = null;
				}
			}

			// The format checks run only when the dialog opened with a pattern, matching the null
			// case in setDialogData.
			if (returnValue != null && this.m_initialData.DateFormat != null && string.IsNullOrEmpty(this.Data.DateFormat))
			{
				CDtShowMessageBox.ShowMessageBox("MG_ANO_0129", "WANO81040");
				returnValue = null;
			}

			if (returnValue != null && this.m_initialData.DateFormat != null && !CDtDateSettingsData.CheckDateFormat(this.Data.DateFormat))
			{
				CDtShowMessageBox.ShowMessageBox("MG_ANO_0135", "WANO81044");
				returnValue = null;
			}

			if (returnValue != null)
			{
				// The range to test is the fixed date when one is set, today in current-time mode,
				// and otherwise Data.MaxDateTime and MinDateTime.
				DateTime maxCalDateTime = this.Data.MaxDateTime;
				DateTime minCalDateTime = this.Data.MinDateTime;

				if (this.Data.IsFixedTime == true)
				{
					if (this.Data.Date != null)
					{
						maxCalDateTime = this.Data.Date.Value;
						minCalDateTime = this.Data.Date.Value;
					}
				}
				else if (this.Data.IsFixedTime == false)
				{
					DateTime now = DateTime.Today;
					maxCalDateTime = now;
					minCalDateTime = now;
				}

				bool outOfRange = false;

				// Check whether format is out of range for max and min date configurable for Calendar type, Culture.
				if (DateTime.Compare(this.Data.MaxCalendarSupportedDateTime, maxCalDateTime) < 0)
				{
					outOfRange = true;
				}
				else if (DateTime.Compare(minCalDateTime, this.Data.MinCalendarSupportedDateTime) < 0)
				{
					outOfRange = true;
				}

				if (outOfRange)
				{
					CDtShowMessageBox.ShowMessageBox("MG_ANO_0133", "WANO81043");
					returnValue = null;
				}
			}

			// Save only format is valid 
			if (returnValue != null && this.DateFormatManager != null && !string.IsNullOrEmpty(this.Data.DateFormat) && !string.IsNullOrEmpty(this.Data.CalendarName) && this.Data.AMDesignator != null && this.Data.PMDesignator != null)
			{
				this.DateFormatManager.AddHistoryPattern(this.Data);
			}

			// Only true or null is ever assigned here, depending on whether all checks passed.
			this.DialogResult = returnValue;
		}

		/// <summary>
		/// Event to happen after DateTimePatternListCombo is selection changed.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event argument.</param>
		private void dateTimePatternListComboSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			CDtDefines.LOGGER.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("dateTimePatternListComboSelectionChanged"), string.Empty);

			CDtDateSettingsData dateTimeData = this.DateTimePatternListCombo.SelectedItem as CDtDateSettingsData;
			// A SelectedIndex of -1, which the text callback sets after a manual edit, gives a
			// null item. In that case only the preview is refreshed.
			if (dateTimeData != null && this.DateTimePatternListCombo.SelectedIndex > -1 && this.DateTimePatternListCombo.SelectedIndex < this.DateTimePatternListCombo.Items.Count)
			{
				setCalenderComboData(dateTimeData.CalendarName, dateTimeData.CalendarType, dateTimeData.Culture);
				setAMPMComboData(dateTimeData.AMDesignator, dateTimeData.PMDesignator);
			}

			updatePreviewDateText(this);
		}

		/// <summary>
		/// Event to happen after CalenderCombo is selection changed.
		/// </summary>
		/// <param name="i_sender">Event sender.</param>
		/// <param name="i_e">Event argument.</param>
		private void calenderComboSelectionChanged(object i_sender, SelectionChangedEventArgs i_e)
		{
			CDtDefines.LOGGER.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("calenderComboSelectionChanged"), string.Empty);

			// setCalendarComboData already refreshes the preview when the selection carries
			// calendar data.
			this.setCalendarComboData();
		}

		/// <summary>
		/// Event to happen after AMPMCombo is selection changed.
		/// </summary>
		/// <param name="i_sender">Event sender.</param>
		/// <param name="i_e">Event argument.</param>
		private void ampmComboSelectionChanged(object i_sender, SelectionChangedEventArgs i_e)
		{
			CDtDefines.LOGGER.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("ampmComboSelectionChanged"), string.Empty);

			// Unlike the calendar path, setAMPMComboData does not refresh the preview, so it is
			// refreshed here.
			this.setAMPMComboData();

			updatePreviewDateText(this);
		}

		/// <summary>
		/// Update of display data.
		/// </summary>
		/// <param name="i_sender">Event sender.</param>
		/// <param name="i_e">Event argument.</param>
		private void radioSelectDateTimeChecked(object i_sender, RoutedEventArgs i_e)
		{
			CDtDefines.LOGGER.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("radioSelectDateTimeChecked"), string.Empty);

			// Update Text date
			this.Data.IsFixedTime = this.radioFixedTime.IsChecked == true;

			// Update preview date information when IsFixedTime is changed
			updatePreviewDateText(this);
		}

		/// <summary>
		/// Event to happen after time picker value is selection changed.
		/// </summary>
		/// <param name="i_sender">Event sender.</param>
		/// <param name="i_e">Event argument.</param>
		private void timePickerValueChanged(object i_sender, RoutedPropertyChangedEventArgs<object> i_e)
		{
			CDtDefines.LOGGER.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("timePickerValueChanged"), string.Empty);

			// The time is stored in every mode, but the preview changes only in fixed mode,
			// because current-time mode shows DateTime.Now.
			this.Data.Time = this.timePicker.Value;

			// Update descriptive date information only when IsFixedTime is Transaction time
			if (this.Data.IsFixedTime == true)
			{
				updatePreviewDateText(this);
			}
		}

		/// <summary>
		/// Event to happen after date picker value is selection changed.
		/// </summary>
		/// <param name="i_sender">Event sender.</param>
		/// <param name="i_e">Event argument.</param>
		private void datePickerValueChanged(object i_sender, RoutedPropertyChangedEventArgs<object> i_e)
		{
			CDtDefines.LOGGER.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("datePickerValueChanged"), string.Empty);

			// Same rule as for the time: always stored, previewed only in fixed mode.
			this.Data.Date = this.datePicker.Value;

			// Update descriptive date information only when IsFixedTime is Transaction time
			if (this.Data.IsFixedTime == true)
			{
				updatePreviewDateText(this);
			}
		}

		#endregion Event handler

		#region Static methods

		/// <summary>
		/// Update the information of DatePreviewTextBox about the acquired date
		/// </summary>
		/// <param name="i_dialog">this</param>
		private static void updatePreviewDateText(CDtDateSettingsDialog i_dialog)
		{
			if (i_dialog != null && i_dialog.Data != null)
			{
				// Works on a clone, so substituting the current time or picker values never alters
				// the dialog's Data.
				CDtDateSettingsData settings = i_dialog.Data.Clone();

				if (settings.IsFixedTime == false)
				{
					// If time is Current date, always use current date and time (Set DateTimeNow to GetDateString).
					settings.Date = DateTime.Now;
					settings.Time = DateTime.Now;
				}
				else
				{
					// If time is not Current date, use user own date and time (Set control value to GetDateString so that it can display even null.)
					settings.Date = i_dialog.datePicker.Value;
					// Picker values are passed as they are, even when null, so GetDateString
					// decides how a missing part is shown.
					settings.Time = i_dialog.timePicker.Value;
				}

				try
				{
					string datePreview = settings.GetDateString();
					i_dialog.DatePreviewTextBox.Text = datePreview;
				}
				catch (ArgumentOutOfRangeException)
				{
					// A date that GetDateString rejects as out of range, for example one outside
					// the chosen calendar, blanks the preview instead of propagating the
					// exception.
					i_dialog.DatePreviewTextBox.Text = string.Empty;
				}
			}
		}

		/// <summary>
		/// Update the information of DatePreviewTextBox about the acquired date
		/// </summary>
		/// <param name="sender">The sender of the event</param>
		/// <param name="args">The event parameter</param>
		private static void datePatternComboBoxTextPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
			CDtDateSettingsDialog putativeDialog = sender as CDtDateSettingsDialog;
			if (putativeDialog != null)
			{
				string newValue = args.NewValue as string;
				// Remove keeps only the first MAX_DATE_FORMAT_LENGTH characters: a 60-character
				// entry becomes its first 50.
				if (newValue.Length > MAX_DATE_FORMAT_LENGTH)
				{
					newValue = newValue.Remove(MAX_DATE_FORMAT_LENGTH);
				}

				CDtDateSettingsData selectedPattern = putativeDialog.DateTimePatternListCombo.SelectedItem as CDtDateSettingsData;
				if (selectedPattern != null)
				{
					// Deselect the selection item of the list combo.
					if (!string.Equals(newValue, selectedPattern.DateFormat))
					{
						// After a manual edit the list entry no longer describes the text, so it
						// is deselected. The resulting selection event then only refreshes the
						// preview.
						putativeDialog.DateTimePatternListCombo.SelectedIndex = -1;
					}
				}

				// Update the preview text display with the edited input to the combo box
				putativeDialog.Data.DateFormat = newValue;

				updatePreviewDateText(putativeDialog);
			}
		}

		#endregion Static methods
	}
}
