/*
 * Connects the custom tab shape dialog to a stored custom tab record. SetNewCustomTabData or
 * SetEditCustomTabData must load a record first. GetBindingData then turns its fields into control
 * data for the dialog, using the converter table that the constructor builds and keys by
 * DtBindingSourceKey. On the way back, CreateResultData makes an empty result, SetResultData fills
 * it one field at a time through the matching setter table, and Validate checks it against the
 * chosen paper's height, the name rules and name uniqueness through the facade. The three length
 * fields are held in points and shown in the unit given by CDtLengthUnitUtility, and the nested
 * paper-size class supplies the supported papers with their sizes in points.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent.Facade.Utility;
using Selnevel.elroVo.Editor.Binder.Editor.Resources;
using Selnevel.elroVo.Editor.Integrate.CommonUI;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility
{
    /// <summary>
    /// Class manage to operation of custom tab shape.
    /// </summary>
    public class CDtCustomTabEditManager : IDtCustomTabEditInformation
    {
        #region Private Fields

        /// <summary>
        /// Minimum value of tab start position.(mm)
        /// </summary>
        private readonly double TAB_START_POSITION_MIN_VALUE_MM;

        /// <summary>
        /// Minimum value of tab start position.(inch)
        /// </summary>
        private readonly double TAB_START_POSITION_MIN_VALUE_INCH;

        /// <summary>
        /// Maximum value of tab start position.(mm)
        /// </summary>
        private readonly double TAB_START_POSITION_MAX_VALUE_MM = 999.9;

        /// <summary>
        /// Maximum value of tab start position.(inch)
        /// </summary>
        private readonly double TAB_START_POSITION_MAX_VALUE_INCH = 99.99;

        /// <summary>
        /// Minimum value of tab width.(mm)
        /// </summary>
        private readonly double TAB_WIDTH_MIN_VALUE_MM = 20d;

        /// <summary>
        /// Maximum value of tab width.(mm)
        /// </summary>
        private readonly double TAB_WIDTH_MAX_VALUE_MM = 999.9;

        /// <summary>
        /// Minimum value of tab width.(inch)
        /// </summary>
        private readonly double TAB_WIDTH_MIN_VALUE_INCH = 0.79;

        /// <summary>
        /// Maximum value of tab width.(inch)
        /// </summary>
        private readonly double TAB_WIDTH_MAX_VALUE_INCH = 99.99;

        /// <summary>
        /// Minimum value of next tab interval.(mm)
        /// </summary>
        private readonly double NEXT_TAB_INTERVAL_MIN_VALUE_MM;

        /// <summary>
        /// Minimum value of next tab interval.(inch)
        /// </summary>
        private readonly double NEXT_TAB_INTERVAL_MIN_VALUE_INCH;

        /// <summary>
        /// Maximum value of next tab interval.(mm)
        /// </summary>
        private readonly double NEXT_TAB_INTERVAL_MAX_VALUE_MM = 999.9;

        /// <summary>
        /// Maximum value of next tab interval.(inch)
        /// </summary>
        private readonly double NEXT_TAB_INTERVAL_MAX_VALUE_INCH = 99.99;

        /// <summary>
        /// Custom tab data.
        /// </summary>
        private CDtTabCustomData m_customTabData;

        /// <summary>
        /// Binder status view model.
        /// </summary>
        private CDtBinderStatusViewModel m_binderStatusViewModel;

        /// <summary>
        /// List of function (get bindding data).
        /// </summary>
        private Dictionary<DtBindingSourceKey, Func<object>> m_convertFunction;

        /// <summary>
        /// List of functions (set result data).
        /// </summary>
        private Dictionary<DtBindingSourceKey, Action<CDtCustomTabShapeResultData, object>> m_setResultAction;

        /// <summary>
        /// Unit of length information.
        /// </summary>
        private CDtLengthUnitUtility m_unit;
        #endregion

        #region Private Fields

        /// <summary>
        /// Greates value of tab name length.
        /// </summary>
        private int m_tabNameGreatestLength;

        #endregion

        #region Private Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        private CDtCustomTabEditManager()
        {
        }

        #endregion

        #region Public Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_binderStatusViewModel">Binder status view model.</param>
        public CDtCustomTabEditManager(CDtBinderStatusViewModel i_binderStatusViewModel)
        {
            // The logged methods share one pattern: they build a "Type.Method" name for the
            // logger, log the start inside try and log the end in finally. The end entry is
            // therefore written even when an argument check throws.
            string methodName = GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name);
            try
            {
                CDtDefines.Logger.LogFunctionStart(methodName, "Argument1 = {0}", new object[] { i_binderStatusViewModel });

                // A null view model is refused at once because the Facade and ResourceManager
                // properties dereference it on every access, so later calls would otherwise fail
                // far from the cause.
                if (i_binderStatusViewModel == null)
                {
                    throw new ArgumentNullException("i_binderStatusViewModel");
                }

                // This field must be assigned before m_unit is created further down, because that
                // constructor call reads this.ResourceManager, which goes through this field. The
                // two key tables built next should list the same keys, since GetBindingData and
                // SetResultData each ignore a key missing from their own table, and Dictionary.Add
                // throws on a repeated key.
                m_binderStatusViewModel = i_binderStatusViewModel;

                // Create list of function (get bindding data).
                m_convertFunction = new Dictionary<DtBindingSourceKey, Func<object>>();

                // Preset paper size.
                m_convertFunction.Add(DtBindingSourceKey.CustomTabDialog_PaperSize, convertPaperSize);

                // Tab count.
                m_convertFunction.Add(DtBindingSourceKey.CustomTabDialog_TabCount, convertTabCount);

                // Tab start position.
                m_convertFunction.Add(DtBindingSourceKey.CustomTabDialog_TabStartPosition, convertTabStartPosition);

                // Tab width.
                m_convertFunction.Add(DtBindingSourceKey.CustomTabDialog_TabWidth, convertTabWidth);

                // Next tab interval.
                m_convertFunction.Add(DtBindingSourceKey.CustomTabDialog_NextTabInterval, convertNextTabInterval);

                // Print chaptor name.
                m_convertFunction.Add(DtBindingSourceKey.CustomTabDialog_PrintChapterName, convertPrintChapterName);

                // Font.
                m_convertFunction.Add(DtBindingSourceKey.CustomTabDialog_Font, convertFont);

                // Font size.
                m_convertFunction.Add(DtBindingSourceKey.CustomTabDialog_FontSize, convertFontSize);

                // Font color.
                m_convertFunction.Add(DtBindingSourceKey.CustomTabDialog_FontColor, convertFontColor);

                // Text align.
                m_convertFunction.Add(DtBindingSourceKey.CustomTabDialog_TextAlign, convertTextAlign);

                // Tab shape name.
                m_convertFunction.Add(DtBindingSourceKey.CustomTabDialog_TabShapeName, convertTabShapeName);

                // Create list of functions (set result data).
                m_setResultAction = new Dictionary<DtBindingSourceKey, Action<CDtCustomTabShapeResultData, object>>();

                // Preset paper size.
                m_setResultAction.Add(DtBindingSourceKey.CustomTabDialog_PaperSize, setResultPaperSize);

                // Tab count.
                m_setResultAction.Add(DtBindingSourceKey.CustomTabDialog_TabCount, setResultTabCount);

                // Tab start position.
                m_setResultAction.Add(DtBindingSourceKey.CustomTabDialog_TabStartPosition, setResultTabStartPosition);

                // Tab width.
                m_setResultAction.Add(DtBindingSourceKey.CustomTabDialog_TabWidth, setResultTabWidth);

                // Next tab interval.
                m_setResultAction.Add(DtBindingSourceKey.CustomTabDialog_NextTabInterval, setResultNextTabInterval);

                // Print chaptor name.
                m_setResultAction.Add(DtBindingSourceKey.CustomTabDialog_PrintChapterName, setResultPrintChapterName);

                // Font.
                m_setResultAction.Add(DtBindingSourceKey.CustomTabDialog_Font, setResultFont);

                // Font size.
                m_setResultAction.Add(DtBindingSourceKey.CustomTabDialog_FontSize, setResultFontSize);

                // Font color.
                m_setResultAction.Add(DtBindingSourceKey.CustomTabDialog_FontColor, setResultFontColor);

                // Text align.
                m_setResultAction.Add(DtBindingSourceKey.CustomTabDialog_TextAlign, setResultTextAlign);

                // Tab shape name.
                m_setResultAction.Add(DtBindingSourceKey.CustomTabDialog_TabShapeName, setResultTabShapeName);

                // Create unit information instance.
                m_unit = new CDtLengthUnitUtility(this.ResourceManager);

                // Greates value of tab name length.
                m_tabNameGreatestLength = -1;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(methodName);
            }
        }

        #endregion

        #region Public Properties (override)

        /// <summary>
        /// Flag indicating whether to new data.True if new, false if edit.
        /// </summary>
        /// <value>
        /// True if new, false if edit.
        /// </value>
        public bool IsNewData { get; private set; }

        #endregion

        #region Public Method (string)

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            // Appends IsNewData after the base object text, which for object is the full type
            // name, so log entries show whether a new or an edited record is loaded.
            StringBuilder builder = new StringBuilder();

            builder.Append("Base: ").Append(base.ToString());
            builder.Append(", IsNewData: ").Append(IsNewData);

            return builder.ToString();
        }

        #endregion

        #region Public Method (between Dialog and Me)

        /// <summary>
        /// Get bindding data.
        /// </summary>
        /// <param name="i_key">Key information of function.</param>
        /// <returns>Bindding data.</returns>
        public object GetBindingData(DtBindingSourceKey i_key)
        {
            // Stays null when no record is loaded or the key has no converter, so callers must
            // read null as "nothing to bind" rather than as a value.
            object result = null;
            string methodName = GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name);
            try
            {
                CDtDefines.Logger.LogFunctionStart(methodName, "Argument1 = {0}", new object[]{ i_key });

                // Nothing is converted before SetNewCustomTabData or SetEditCustomTabData has run,
                // because each converter reads m_customTabData directly.
                if (m_customTabData != null)
                {
                    if (m_convertFunction.ContainsKey(i_key))
                    {
                        // Each call runs the converter again and builds a new control-data object
                        // from the current record. The record itself is only read here, and edits
                        // come back only through SetResultData.
                        result = m_convertFunction[i_key]();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(methodName, "Return = {0}", new object[] { result });
            }

            return result;
        }

        /// <summary>
        /// Create result data.
        /// </summary>
        /// <returns>Result data.</returns>
        public CDtCustomTabShapeResultData CreateResultData()
        {
            // Returns a blank result each time with nothing copied from the loaded record, so a
            // field whose key is never passed to SetResultData keeps the result type's own
            // default.
            return new CDtCustomTabShapeResultData();
        }

        /// <summary>
        /// Set result data.
        /// </summary>
        /// <param name="io_resutData">Result data.</param>
        /// <param name="i_key">Key information of bindding data.</param>
        /// <param name="i_value">Value of bindding data.</param>
        /// <remarks>Input by "this.GetBindingData" function. "null" if no changed data.</remarks>
        public void SetResultData(CDtCustomTabShapeResultData io_resutData, DtBindingSourceKey i_key, object i_value)
        {
            string methodName = GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name);
            try
            {
                CDtDefines.Logger.LogFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", new object[] { io_resutData, i_key, i_value });

                // A null result object, or a key without a setter, is ignored without error, so a
                // partly filled result is possible and Validate works on whatever fields were set.
                if (io_resutData != null)
                {
                    if (m_setResultAction.ContainsKey(i_key))
                    {
                        // The setter receives the raw value from the dialog and casts it itself.
                        // Most setters use "as" and leave the field untouched when the cast fails
                        // or nothing is selected, while the print-chapter setter casts directly.
                        m_setResultAction[i_key](io_resutData, i_value);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// Validate.
        /// </summary>
        /// <param name="i_resultData">Result data.</param>
        /// <returns>Error flag.Contains "None" if no error.</returns>
        public DtCustomTabValidateError Validate(CDtCustomTabShapeResultData i_resultData)
        {
            string methodName = GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name);
            // The checks run in a fixed order and the first failure wins: shape geometry, then an
            // empty or whitespace name, then a clash with another stored name. Once result is no
            // longer None, the later checks are skipped.
            DtCustomTabValidateError result = DtCustomTabValidateError.None;
            try
            {
                CDtDefines.Logger.LogFunctionStart(methodName, "Argument1 = {0}", new object[] { i_resultData });

                // Unlike GetBindingData, a null argument is an error here because every check
                // reads its fields.
                if (i_resultData == null)
                {
                    throw new ArgumentNullException("i_resultData");
                }

                // Validate tab shape.
                if (!validateTabShape(i_resultData))
                {
                    // Covers three cases, handled in validateTabShape: an unsupported paper id, a
                    // first tab that runs off the paper, and an interval too large for the space
                    // left.
                    result = DtCustomTabValidateError.Error_InvalidTabShape;
                }

                // Validate tab shape name.
                if (result.Equals(DtCustomTabValidateError.None))
                {
                    // Check "empty" string.
                    if (string.IsNullOrWhiteSpace(i_resultData.TabShapeName))
                    {
                        // IsNullOrWhiteSpace treats null, "" and a name made only of spaces alike,
                        // so such a name stops here and never reaches the uniqueness query.
                        result = DtCustomTabValidateError.Error_EmptyTabName;
                    }
                }
                // The uniqueness query is skipped when the name equals the loaded record's
                // DataName, so saving an edited record without renaming it does not collide with
                // itself. A new record already holds its proposed name, so the same shortcut
                // applies to it. This step reads m_customTabData, so a record must be loaded
                // first.
                if (result.Equals(DtCustomTabValidateError.None))
                {
                    // Check duplicate.
                    if (!m_customTabData.DataName.Equals(i_resultData.TabShapeName) && !Facade.IsUniqueCustomTabDataName(i_resultData.TabShapeName))
                    {
                        result = DtCustomTabValidateError.Error_DuplicationTabName;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(methodName, "Return = {0}", new object[] { result });
            }

            return result;
        }

        /// <summary>
        /// Set new custom tab data.
        /// </summary>
        /// <param name="i_newName">New name.</param>
        /// <param name="i_data">New base custom tab data.</param>
        public void SetNewCustomTabData(string i_newName, CDtTabCustomData i_data)
        {
            string methodName = GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name);
            try
            {
                CDtDefines.Logger.LogFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1}", new object[] { i_newName, i_data });

                // Both arguments are required. The new name is set on the object returned by
                // Clone, not on i_data, and that returned object is what every converter reads
                // afterwards.
                if (i_newName == null)
                {
                    throw new ArgumentNullException("i_newName");
                }

                if (i_data == null)
                {
                    throw new ArgumentNullException("i_data");
                }

                // m_customTabData is replaced as a whole, so any earlier record is dropped.
                // IsNewData then records which of the two loading paths was taken.
                m_customTabData = i_data.Clone();

                // Set new name.
                m_customTabData.DataName = i_newName;

                // Set new data flag.
                this.IsNewData = true;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// Set edit custom tab data.
        /// </summary>
        /// <param name="i_data">Edit custom tab data.</param>
        public void SetEditCustomTabData(CDtTabCustomData i_data)
        {
            string methodName = GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name);
            try
            {
                CDtDefines.Logger.LogFunctionStart(methodName, "Argument1 = {0}", new object[] { i_data });

                if (i_data == null)
                {
                    throw new ArgumentNullException("i_data");
                }

                // Keeps the record's existing DataName, which Validate later uses to let an
                // unchanged name past its duplicate check.
                m_customTabData = i_data.Clone();

                // Set new data flag.
                this.IsNewData = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// Get current custom tab data.
        /// </summary>
        /// <returns>Current custom tab data.</returns>
        public CDtTabCustomData GetCurrentCustomTabData()
        {
            // Returns the result of Clone on the working record instead of the field itself. A
            // record must have been loaded, since the field is dereferenced without a check.
            return m_customTabData.Clone();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Create default items control data.
        /// </summary>
        /// <param name="i_key">Key of binding data.</param>
        /// <param name="i_aternativeKind">Kind of alternative.</param>
        /// <param name="i_useflag">Flag indicating whether to cancel fixed print settings for resource management data.Intrinsic default value is not fixed.</param>
        /// <param name="i_fixedValue">Print settings values to be fixed for resource management data.Intrinsic default value is null.</param>
        /// <returns>Default items control data.</returns>
        private CDtPrintSettingsBasicItemsControlData createDefaultItemsControlData(DtBindingSourceKey i_key, DtAlternativeKind i_aternativeKind, DtUseFixedPrintSettingsFlag i_useflag, CDtAlternativeResourceConvertCondition i_fixedValue)
        {
            string methodName = GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name);
            CDtPrintSettingsBasicItemsControlData result = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", new object[] { i_key, i_aternativeKind, i_useflag, i_fixedValue });

                // Create data.
                result = new CDtPrintSettingsBasicItemsControlData(i_key);
                // The control starts visible, enabled and with nothing selected. Callers such as
                // convertTabCount and convertTextAlign choose the selected item afterwards by
                // matching IDs.
                result.Visibility = Visibility.Visible;
                result.IsEnabled = true;
                result.SelectedItem = null;

                // Create items.
                IList<IDtAlternativeItem> list = this.Facade.GetPrintSettingsAlternative(i_aternativeKind, i_useflag, i_fixedValue);
                // When the facade returns null, SetItems is skipped and Items keeps whatever the
                // control-data constructor put there. i_useflag and i_fixedValue are passed
                // through unchanged to decide which alternatives the facade offers.
                if (list != null)
                {
                    result.SetItems(list);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName, "Return = {0}", new object[] { result });
            }

            return result;
        }

        /// <summary>
        /// Create decimal numeric control data.
        /// </summary>
        /// <param name="i_value">Value (length unit is pointer).</param>
        /// <returns>Default items control data.</returns>
        /// <remarks>Following values are converted according to length unit.
        /// - Value
        /// - Increment
        /// </remarks>
        private CDtDecimalNumericControlData createDecimalNumericControlData(int i_value)
        {
            string methodName = GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name);
            CDtDecimalNumericControlData result = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName, "Argument1 = {0}", new object[] { i_value });

                // Create data.
                result = new CDtDecimalNumericControlData();

                // The stored value is an integer in points, and ConvertPointToDisplayValue turns
                // it into the number shown in the current unit. The setResult methods call
                // ConvertDisplayValueToPoint to convert back, so both directions rely on the same
                // m_unit.
                result.Value = m_unit.ConvertPointToDisplayValue(i_value);
                // Step size and decimal places also come from m_unit, so the numeric control
                // follows the unit. MinValue and MaxValue are not set here; each caller sets them
                // for the unit.
                result.Increment = m_unit.IncrimentValue;
                result.DecimalPlace = m_unit.DecimalPlace;
                result.FixValue = false;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName, "Return = {0}", new object[] { result });
            }

            return result;
        }

        /// <summary>
        /// Convert paper size.
        /// </summary>
        /// <returns>Bindding data.</returns>
        private object convertPaperSize()
        {
            string methodName = GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name);
            object result = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName);

                // Create data.
                CDtPrintSettingsBasicItemsControlData data = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.CustomTabDialog_PaperSize);
                // Builds its own items instead of asking the facade, because only the papers
                // listed in CDtCustomTabSupportPaperSize are offered.
                data.Visibility = Visibility.Visible;
                data.IsEnabled = true;
                data.SelectedItem = null;

                // Create items.
                foreach (CDtCustomTabSupportPaperSize support in CDtCustomTabSupportPaperSize.GetList())
                {
                    CDtPrintSettingsBasicItemData item = new CDtPrintSettingsBasicItemData();

                    // The item ID is the PaperKind value as an int. setResultPaperSize writes the
                    // same number back as PaperSizeId, and validateTabShape looks it up again.
                    item.ID = support.Kind;                                             // ID.
                    // The display name is found by resource key. If the resource is not a string,
                    // "as" yields null and the item has no name.
                    item.Name = this.ResourceManager.FindResource(support.ResourceKey) as string;      // Name.
                    data.Items.Add(item);

                    // Selects the item whose kind equals the record's PaperID. With the two
                    // distinct kinds in GetList, at most one item matches.
                    if (item.ID == m_customTabData.Shape.PaperID)
                    {
                        data.SelectedItem = item;
                    }
                }
                if (data.SelectedItem == null)
                {
                    // A record whose paper is not supported falls back to the first entry in
                    // Items, which after the loop above is A4, so the dialog opens on a supported
                    // paper.
                    data.SelectedItem = data.Items.FirstOrDefault();
                }

                result = data;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName, "Return = {0}", new object[] { result });
            }

            return result;
        }

        /// <summary>
        /// Convert tab count.
        /// </summary>
        /// <returns>Bindding data.</returns>
        private object convertTabCount()
        {
            string methodName = GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name);
            object result = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName);

                DtUseFixedPrintSettingsFlag useFlag = DtUseFixedPrintSettingsFlag.None;
                // Passes the None flag and a null condition, so no fixed print-setting condition
                // narrows the tab paper formats the facade returns.
                CDtPrintSettingsBasicItemsControlData data = createDefaultItemsControlData(DtBindingSourceKey.CustomTabDialog_TabCount, DtAlternativeKind.TabPaperFormat, useFlag, null);

                // Convert to tab paper format from tab count.
                DtTabPaperFormat targetItem = this.Facade.ConvertPresetTabPaperFormat(m_customTabData.Shape.TabCount);
                // The record stores a plain tab count, but the dialog offers paper formats. The
                // facade maps the count to a DtTabPaperFormat, and that enum's integer value is
                // the ID to look for. setResultTabCount reverses this with ConvertPresetTabCount.
                int taregetId = Convert.ToInt32(targetItem, CultureInfo.InvariantCulture);
                // The first item whose ID equals that value becomes the selection, and
                // FirstOrDefault gives null when no item matches.
                data.SelectedItem = data.Items.Where((item) =>
                                                     {
                                                         return item.ID == taregetId;
                                                     }).FirstOrDefault();
                // Invalid value.
                if (data.SelectedItem == null)
                {
                    // A count whose format is not among the items falls back to the first offered
                    // format instead of leaving the field empty. On the way back,
                    // setResultTabCount turns that format into its own preset count.
                    data.SelectedItem = data.Items.FirstOrDefault();
                }

                result = data;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName, "Return = {0}", new object[] { result });
            }

            return result;
        }

        /// <summary>
        /// Convert tab start position.
        /// </summary>
        /// <returns>Bindding data.</returns>
        private object convertTabStartPosition()
        {
            string methodName = GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name);
            object result = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName);

                // Convert to tab start position.
                Rectangle rect = m_customTabData.Shape.FirstTabRectangularCoordinate;
                // The tab start position is the Top edge of the first tab's rectangle, in points.
                // For a Top of 100, the control receives 100 points converted into the display
                // unit.
                CDtDecimalNumericControlData data = createDecimalNumericControlData(rect.Top);

                // Update numerical limit.
                if (m_unit.LengthUnit.Equals(DtLengthUnit.Inch))
                {
                    // Limits are chosen per unit because MinValue and MaxValue are in display
                    // units, for example a maximum of 99.99 for inch against 999.9 for mm. For any
                    // other unit, the limits already in the control data are kept.
                    data.MinValue = TAB_START_POSITION_MIN_VALUE_INCH;
                    data.MaxValue = TAB_START_POSITION_MAX_VALUE_INCH;
                }
                else if (m_unit.LengthUnit.Equals(DtLengthUnit.Mm))
                {
                    data.MinValue = TAB_START_POSITION_MIN_VALUE_MM;
                    data.MaxValue = TAB_START_POSITION_MAX_VALUE_MM;
                }

                result = data;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName, "Return = {0}", new object[] { result });
            }

            return result;
        }

        /// <summary>
        /// Convert tab width.
        /// </summary>
        /// <returns>Bindding data.</returns>
        private object convertTabWidth()
        {
            string methodName = GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name);
            object result = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName);

                // Convert to tab width.
                Rectangle rect = m_customTabData.Shape.FirstTabRectangularCoordinate;
                // The width is measured vertically as Bottom minus Top of the first tab's
                // rectangle, so Top 100 and Bottom 160 give 60 points. validateTabShape likewise
                // adds the width to the start position and compares the sum with the paper height.
                CDtDecimalNumericControlData data = createDecimalNumericControlData(rect.Bottom - rect.Top);

                // Update numerical limit.
                if (m_unit.LengthUnit.Equals(DtLengthUnit.Inch))
                {
                    // Here the lower limits differ by unit, 0.79 for inch and 20 for mm. The
                    // start-position and interval minimum fields have no initializer, so as
                    // readonly doubles they hold 0.
                    data.MinValue = TAB_WIDTH_MIN_VALUE_INCH;
                    data.MaxValue = TAB_WIDTH_MAX_VALUE_INCH;
                }
                else if (m_unit.LengthUnit.Equals(DtLengthUnit.Mm))
                {
                    data.MinValue = TAB_WIDTH_MIN_VALUE_MM;
                    data.MaxValue = TAB_WIDTH_MAX_VALUE_MM;
                }

                result = data;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName, "Return = {0}", new object[] { result });
            }

            return result;
        }

        /// <summary>
        /// Convert next tab interval.
        /// </summary>
        /// <returns>Bindding data.</returns>
        private object convertNextTabInterval()
        {
            string methodName = GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name);
            object result = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName);

                // Convert to next tab interval.
                CDtDecimalNumericControlData data = createDecimalNumericControlData(m_customTabData.Shape.NextTabDistance);

                // Update numerical limit.
                if (m_unit.LengthUnit.Equals(DtLengthUnit.Inch))
                {
                    // The interval comes from the record's NextTabDistance and is converted like
                    // the other lengths. Its upper limit depends on the unit, and its lower limit
                    // is the default 0 of those uninitialized fields.
                    data.MinValue = NEXT_TAB_INTERVAL_MIN_VALUE_INCH;
                    data.MaxValue = NEXT_TAB_INTERVAL_MAX_VALUE_INCH;
                }
                else if (m_unit.LengthUnit.Equals(DtLengthUnit.Mm))
                {
                    data.MinValue = NEXT_TAB_INTERVAL_MIN_VALUE_MM;
                    data.MaxValue = NEXT_TAB_INTERVAL_MAX_VALUE_MM;
                }

                result = data;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName, "Return = {0}", new object[] { result });
            }

            return result;
        }

        /// <summary>
        /// Convert print chaptor name.
        /// </summary>
        /// <returns>Bindding data.</returns>
        private object convertPrintChapterName()
        {
            string methodName = GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name);
            object result = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName);

                // Returned as a boxed bool rather than control data. setResultPrintChapterName
                // unboxes it with a direct cast, so the dialog must send a bool back for this key.
                result = m_customTabData.PrintSettings.IsPrint;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName, "Return = {0}", new object[] { result });
            }

            return result;
        }

        /// <summary>
        /// Convert font.
        /// </summary>
        /// <returns>Bindding data.</returns>
        private object convertFont()
        {
            string methodName = GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name);
            object result = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName);

                // Uses the generic selectable control data typed to font items, because each item
                // carries an InvariantCultureFontName, and that name is what gets matched and
                // stored.
                CDtSelectableControlData<CDtFontNameItemData> data = new CDtSelectableControlData<CDtFontNameItemData>(DtBindingSourceKey.CustomTabDialog_Font);
                data.Visibility = Visibility.Visible;
                data.IsEnabled = true;

                foreach (CDtFontNameItemData item in this.Facade.GetFontNameAlternative())
                {
                    data.Items.Add(item);
                }

                // Set default value.
                IEnumerable<CDtFontNameItemData> list = data.Items.Where((item) => 
                                                         {
                                                             // Matching uses InvariantCultureFontName, the same
                                                             // form setResultFont writes back, so reading and
                                                             // saving compare like with like. String.Equals here
                                                             // is ordinal and case-sensitive.
                                                             return item.InvariantCultureFontName.Equals(m_customTabData.PrintSettings.FontSettings.Font);
                                                         });
                // A font not in the facade's list leaves SelectedItem null. setResultFont then
                // stores an empty string unless the user picks a font.
                data.SelectedItem = list.FirstOrDefault();

                result = data;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName, "Return = {0}", new object[] { result });
            }

            return result;
        }

        /// <summary>
        /// Convert font size.
        /// </summary>
        /// <returns>Bindding data.</returns>
        private object convertFontSize()
        {
            string methodName = GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name);
            object result = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName);

                CDtPrintSettingsBasicItemsControlData data = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.CustomTabDialog_FontSize);
                data.Visibility = Visibility.Visible;
                data.IsEnabled = true;
                data.SelectedItem = null;

                // The stored size is formatted with the current culture and compared with each
                // item's Name, so 10.5 is looked for as "10,5" under a culture that uses a decimal
                // comma. setResultFontSize parses with the same culture to get the number back.
                string size = m_customTabData.PrintSettings.FontSettings.Size.ToString(CultureInfo.CurrentCulture);
                foreach (CDtPrintSettingsBasicItemData item in this.Facade.GetFontSizeAlternative())
                {
                    data.Items.Add(item);
                    // The loop does not stop on a match, so if several items have the same Name,
                    // the last one stays selected.
                    if (item.Name.Equals(size))
                    {
                        data.SelectedItem = item;
                    }
                }

                // A size the facade does not offer gets an extra item that only becomes the
                // selection; unlike the color case, it is not added to Items. Its Name holds the
                // size text, so setResultFontSize still saves the original size.
                if (data.SelectedItem == null)
                {
                    // Add new data.
                    CDtPrintSettingsBasicItemData newItem = new CDtPrintSettingsBasicItemData();
                    newItem.Name = size;
                    newItem.Selected = true;
                    data.SelectedItem = newItem;
                }

                result = data;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName, "Return = {0}", new object[] { result });
            }

            return result;
        }

        /// <summary>
        /// Convert font color.
        /// </summary>
        /// <returns>Bindding data.</returns>
        private object convertFontColor()
        {
            string methodName = GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name);
            object result = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName);

                CDtSelectableControlData<CDtColorItemData> data = new CDtSelectableControlData<CDtColorItemData>(DtBindingSourceKey.CustomTabDialog_FontColor);
                data.Visibility = Visibility.Visible;
                data.IsEnabled = true;

                // Colors are compared by ToArgb because Color equality also considers whether a
                // color is named, so a named color and an unnamed one with the same ARGB would not
                // otherwise match.
                Color color = m_customTabData.PrintSettings.FontSettings.Color;
                foreach (CDtColorItemData item in this.Facade.GetFontColorAlternative())
                {
                    data.Items.Add(item);
                    if (item.Color.ToArgb().Equals(color.ToArgb()))
                    {
                        data.SelectedItem = item;
                    }
                }

                if (data.SelectedItem == null)
                {
                    // Add new data.
                    CDtColorItemData newItem = CDtColorItemData.CreateCustomColorItem(color);
                    // A color missing from the list becomes a custom item whose ID is the current
                    // item count. With 8 listed colors it gets ID 8, and the list then holds 9
                    // items.
                    newItem.ID = data.Items.Count;
                    newItem.Selected = true;
                    // Unlike the font size case, the new item is added to Items so the dialog can
                    // show it among the choices.
                    data.Items.Add(newItem);
                    data.SelectedItem = newItem;
                }

                result = data;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName, "Return = {0}", new object[] { result });
            }

            return result;
        }

        /// <summary>
        /// Convert text align.
        /// </summary>
        /// <returns>Bindding data.</returns>
        private object convertTextAlign()
        {
            string methodName = GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name);
            object result = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName);
                // Create data.

                DtUseFixedPrintSettingsFlag useFlag = DtUseFixedPrintSettingsFlag.PaperOrient;

                CDtAlternativeResourceConvertCondition fixedValue = new CDtAlternativeResourceConvertCondition();
                // Alignment choices are requested with the paper orientation fixed to landscape,
                // through the PaperOrient flag and this condition.
                fixedValue.PaperOrient = DtPaperOrient.Landscape;

                CDtPrintSettingsBasicItemsControlData data = createDefaultItemsControlData(DtBindingSourceKey.CustomTabDialog_TextAlign, DtAlternativeKind.IndexTabPrintAlignment, useFlag, fixedValue);

                // Convert to text align from alignment value.
                int alignmentValue = Convert.ToInt32(this.m_customTabData.PrintSettings.Alignment, CultureInfo.CurrentCulture);
                // The stored alignment's integer value is matched against item IDs, and
                // setResultTextAlign casts the selected ID back to DtTabPrintAlignment, so IDs and
                // enum values must agree.
                IEnumerable<CDtPrintSettingsBasicItemData> list = data.Items.Where((item) =>
                                                                                   {
                                                                                       return item.ID.Equals(alignmentValue);
                                                                                   });
                data.SelectedItem = list.FirstOrDefault();

                // Invalid value.
                if (data.SelectedItem == null)
                {
                    // An alignment that is not offered falls back to the first item, as
                    // convertTabCount does.
                    data.SelectedItem = data.Items.FirstOrDefault();
                }

                result = data;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName, "Return = {0}", new object[] { result });
            }

            return result;
        }

        /// <summary>
        /// Convert tab shape name.
        /// </summary>
        /// <returns>Bindding data.</returns>
        private object convertTabShapeName()
        {
            string methodName = GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name);
            object result = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName);

                // Returned as a plain string. setResultTabShapeName reads it back with "as", so a
                // value of another type becomes a null name, which Validate rejects as empty.
                result = m_customTabData.DataName;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName, "Return = {0}", new object[] { result });
            }

            return result;
        }

        /// <summary>
        /// Set result paper size.
        /// </summary>
        /// <param name="io_data">Result data.</param>
        /// <param name="i_value">Control data.</param>
        private void setResultPaperSize(CDtCustomTabShapeResultData io_data, object i_value)
        {
            CDtPrintSettingsBasicItemsControlData data = i_value as CDtPrintSettingsBasicItemsControlData;
            if (data != null)
            {
                // No selection stores -1, which matches neither supported PaperKind, so
                // validateTabShape reports the shape as invalid. A value of another type leaves
                // PaperSizeId unchanged.
                io_data.PaperSizeId = (data.SelectedItem != null) ? data.SelectedItem.ID : -1;
            }
        }

        /// <summary>
        /// Set result tab count.
        /// </summary>
        /// <param name="io_data">Result data.</param>
        /// <param name="i_value">Control data.</param>
        private void setResultTabCount(CDtCustomTabShapeResultData io_data, object i_value)
        {
            CDtPrintSettingsBasicItemsControlData data = i_value as CDtPrintSettingsBasicItemsControlData;
            if (data != null && data.SelectedItem != null)
            {
                DtTabPaperFormat format = (DtTabPaperFormat)data.SelectedItem.ID;
                // Casts the selected ID back to DtTabPaperFormat and lets the facade turn it into
                // the stored tab count, reversing convertTabCount. With no selection, TabCount
                // keeps its previous value.
                io_data.TabCount = this.Facade.ConvertPresetTabCount(format);
            }
        }

        /// <summary>
        /// Set result tab start position.
        /// </summary>
        /// <param name="io_data">Result data.</param>
        /// <param name="i_value">Control data.</param>
        private void setResultTabStartPosition(CDtCustomTabShapeResultData io_data, object i_value)
        {
            CDtDecimalNumericControlData data = i_value as CDtDecimalNumericControlData;
            if (data != null)
            {
                // Converts the edited display value back to integer points with the same m_unit
                // that produced it. A value of another type leaves the field unchanged.
                io_data.TabStartPosition = m_unit.ConvertDisplayValueToPoint(data.Value);
            }
        }

        /// <summary>
        /// Set result tab width.
        /// </summary>
        /// <param name="io_data">Result data.</param>
        /// <param name="i_value">Control data.</param>
        private void setResultTabWidth(CDtCustomTabShapeResultData io_data, object i_value)
        {
            CDtDecimalNumericControlData data = i_value as CDtDecimalNumericControlData;
            if (data != null)
            {
                // The width is converted the same way, and validateTabShape adds it to the start
                // position.
                io_data.TabWidth = m_unit.ConvertDisplayValueToPoint(data.Value);
            }
        }

        /// <summary>
        /// Set result next tab interval.
        /// </summary>
        /// <param name="io_data">Result data.</param>
        /// <param name="i_value">Control data.</param>
        private void setResultNextTabInterval(CDtCustomTabShapeResultData io_data, object i_value)
        {
            CDtDecimalNumericControlData data = i_value as CDtDecimalNumericControlData;
            if (data != null)
            {
                // The interval in points is later compared with each tab's share of the space left
                // below the first tab.
                io_data.NextTabInterval = m_unit.ConvertDisplayValueToPoint(data.Value);
            }
        }

        /// <summary>
        /// Set result print chaptor name.
        /// </summary>
        /// <param name="io_data">Result data.</param>
        /// <param name="i_value">Control data.</param>
        private void setResultPrintChapterName(CDtCustomTabShapeResultData io_data, object i_value)
        {
            // Unboxes directly, so the value for this key must be a boxed bool, as
            // convertPrintChapterName supplies.
            io_data.IsPrintChapterName = (bool)i_value;
        }

        /// <summary>
        /// Set result font.
        /// </summary>
        /// <param name="io_data">Result data.</param>
        /// <param name="i_value">Control data.</param>
        private void setResultFont(CDtCustomTabShapeResultData io_data, object i_value)
        {
            CDtSelectableControlData<CDtFontNameItemData> data = i_value as CDtSelectableControlData<CDtFontNameItemData>;
            if (data != null)
            {
                // Stores the invariant-culture name that convertFont matched on, or an empty
                // string when nothing is selected.
                io_data.Font = (data.SelectedItem != null) ? data.SelectedItem.InvariantCultureFontName : string.Empty;
            }
        }

        /// <summary>
        /// Set result font size.
        /// </summary>
        /// <param name="io_data">Result data.</param>
        /// <param name="i_value">Control data.</param>
        private void setResultFontSize(CDtCustomTabShapeResultData io_data, object i_value)
        {
            CDtPrintSettingsBasicItemsControlData data = i_value as CDtPrintSettingsBasicItemsControlData;
            if (data != null && data.SelectedItem != null)
            {
                // Parses Name with the current culture, matching how convertFontSize formatted it,
                // so the text round-trips only when the culture is unchanged between the two
                // calls.
                io_data.FontSize = Convert.ToDouble(data.SelectedItem.Name, CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// Set result font color.
        /// </summary>
        /// <param name="io_data">Result data.</param>
        /// <param name="i_value">Control data.</param>
        private void setResultFontColor(CDtCustomTabShapeResultData io_data, object i_value)
        {
            CDtSelectableControlData<CDtColorItemData> data = i_value as CDtSelectableControlData<CDtColorItemData>;
            if (data != null)
            {
                // No selection stores Color.Empty. Otherwise, the selected item's color is stored,
                // including a custom item added by convertFontColor.
                io_data.FontColor = (data.SelectedItem != null) ? data.SelectedItem.Color : Color.Empty;
            }
        }

        /// <summary>
        /// Set result text align.
        /// </summary>
        /// <param name="io_data">Result data.</param>
        /// <param name="i_value">Control data.</param>
        private void setResultTextAlign(CDtCustomTabShapeResultData io_data, object i_value)
        {
            CDtPrintSettingsBasicItemsControlData data = i_value as CDtPrintSettingsBasicItemsControlData;
            if (data != null && data.SelectedItem != null)
            {
                // Casts the ID straight to DtTabPrintAlignment, reversing the integer conversion
                // in convertTextAlign.
                io_data.TextAlign = (DtTabPrintAlignment)data.SelectedItem.ID;
            }
        }

        /// <summary>
        /// Set result tab shape name.
        /// </summary>
        /// <param name="io_data">Result data.</param>
        /// <param name="i_value">Control data.</param>
        private void setResultTabShapeName(CDtCustomTabShapeResultData io_data, object i_value)
        {
            io_data.TabShapeName = i_value as string;
        }

        /// <summary>
        /// Validate tab shape.
        /// </summary>
        /// <param name="i_resultData">Result data.</param>
        /// <returns>Validate result.True if valid.</returns>
        private static bool validateTabShape(CDtCustomTabShapeResultData i_resultData)
        {
            // Starts false, so an unknown paper or any failed step reports an invalid shape.
            bool result = false;

            // Looks up the selected paper among the supported ones; its height in points is the
            // space the tabs must fit in.
            CDtCustomTabSupportPaperSize info = CDtCustomTabSupportPaperSize.GetInfomation(i_resultData.PaperSizeId);
            if (info != null)
            {
                // The margin is the space left below the first tab: paper height minus start
                // position minus width. For a height of 842, a start of 100 and a width of 60, the
                // margin is 682. A negative margin means the first tab runs off the paper.
                int margin = info.Size.Height - (i_resultData.TabStartPosition + i_resultData.TabWidth);
                if (0 <= margin)
                {
                    // The margin is shared among the tabs after the first, using integer division,
                    // so 5 tabs with a margin of 682 give 682 / 4 = 170.
                    int range = margin / (i_resultData.TabCount - 1);
                    // The interval may not exceed that share, so 170 passes and 171 fails. This
                    // keeps the last tab, which starts four intervals below the first, on the
                    // paper.
                    if (i_resultData.NextTabInterval <= range)
                    {
                        result = true;
                    }
                }
            }

            return result;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Greates value of tab name length.
        /// </summary>
        /// <returns>greates value.</returns>
        public int TabNameGreatestLength
        {
            get
            {
                // The constructor sets -1 to mean "not fetched yet". The first read asks the
                // facade and later reads reuse that value, so changes on the facade side
                // afterwards are not seen. A negative answer from the facade is fetched again on
                // every read.
                if (m_tabNameGreatestLength < 0)
                {
                    m_tabNameGreatestLength = this.Facade.GetCustomDataNameGreatestLength();
                }

                return m_tabNameGreatestLength;
            }
        }

        #endregion

        #region Private Porperties
        
        /// <summary>
        /// Facade.
        /// </summary>
        private FacadeAgent.CDtFacadeAccessAgent Facade
        {
            get
            {
                // Resolved through the status view model on each access rather than stored, so it
                // returns whatever agent the view model gives at that moment.
                return m_binderStatusViewModel.GetFacadeAccessAgent();
            }
        }

        /// <summary>
        /// Resource manager.
        /// </summary>
        private Resources.CDtResourceManager ResourceManager
        {
            get
            {
                // Also read through the view model each time. The constructor already relies on it
                // when creating m_unit.
                return m_binderStatusViewModel.ResourceManager;
            }
        }
        #endregion

        #region Private SubClass

        /// <summary>
        /// Support paper size.
        /// </summary>
        private class CDtCustomTabSupportPaperSize
        {
            #region Private Fields

            /// <summary>
            /// Support paper sizes.
            /// </summary>
            private static readonly Rect PAPERSIZE_A4 = new Rect(0, 0, 210.049999, 297.049999);

            /// <summary>
            /// Support paper sizes.
            /// </summary>
            private static readonly Rect PAPERSIZE_LETTER = new Rect(0, 0, 215.949999, 279.449999);
            #endregion
            
            #region Public Methods

            /// <summary>
            /// Get list.
            /// </summary>
            /// <returns>List.</returns>
            public static IList<CDtCustomTabSupportPaperSize> GetList()
            {
                // Builds a new list on each call, in the fixed order A4 then Letter. That order
                // decides which paper convertPaperSize falls back to.
                IList<CDtCustomTabSupportPaperSize> result = new List<CDtCustomTabSupportPaperSize>()
                                                             {
                                                                 new CDtCustomTabSupportPaperSize(PaperKind.A4, "GL_BND_0083_0004", PAPERSIZE_A4),
                                                                 new CDtCustomTabSupportPaperSize(PaperKind.Letter, "GL_BND_0083_0005", PAPERSIZE_LETTER),
                                                             };
                return result;
            }

            /// <summary>
            /// Get infomation by kind.
            /// </summary>
            /// <param name="i_kind">Paper kind.</param>
            /// <returns>Paper information.</returns>
            public static CDtCustomTabSupportPaperSize GetInfomation(int i_kind)
            {
                CDtCustomTabSupportPaperSize result;

                // Returns null for any kind not in the list, and validateTabShape treats that as
                // an invalid shape.
                result = (from data in GetList()
                          where (data.Kind == i_kind)
                          select data
                         ).FirstOrDefault();
                return result;
            }
            #endregion

            #region Private Constructors

            /// <summary>
            /// Default constructor.
            /// </summary>
            private CDtCustomTabSupportPaperSize()
            {
            }

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="i_kind">Paper kind.</param>
            /// <param name="i_resourceKey">Resource key (name).</param>
            /// <param name="i_size">Size.(mm)</param>
            private CDtCustomTabSupportPaperSize(PaperKind i_kind, string i_resourceKey, Rect i_size)
            {
                // Kind holds the PaperKind as an int, the same form used for item IDs in
                // convertPaperSize and for PaperSizeId.
                Kind = (int)i_kind;
                ResourceKey = i_resourceKey;

                // Converted to points from mm.
                int width = CIwUnitConverter.MmToPt(i_size.Width);
                int height = CIwUnitConverter.MmToPt(i_size.Height);
                // The millimetre size is converted to whole points so that Size.Height can be
                // compared with the integer point values in the result data.
                Size = new Int32Rect(0, 0, width, height);
            }
            #endregion
            
            #region Public Properties

            /// <summary>
            /// Paper kind.
            /// </summary>
            /// <value>Paper kind</value>
            public int Kind { get; private set; }

            /// <summary>
            /// Resource key (name).
            /// </summary>
            /// <value>Paper resource key (name).</value>
            public string ResourceKey { get; private set; }

            /// <summary>
            /// Paper size.
            /// </summary>
            /// <value>Paper size.</value>
            public Int32Rect Size { get; private set; }
            #endregion
        }
        #endregion
    }
}
