/*
 * Lets the user pick the font name, size, color, bold and italic for a header or footer, and
 * writes that choice back into the header/footer print settings. ShowDialog first records the
 * position, range and setting method. setAttribute then picks the area to edit, and setFontName,
 * setFontSize and setFontColor fill the choice lists. initializeSettings loads that area's Left
 * font settings into SettingsData, and only then does the modal window open; each step reads what
 * the earlier ones stored, so the order matters. With the AllDocument method the settings are read
 * from the document, edited on a clone and, on OK, saved through a print settings change only if
 * they differ from what was loaded; with other methods the caller's CDtHeaderFooter object is
 * changed in place. A size validation handler corrects bad sizes and sets m_isError, which makes
 * the next OK click leave the dialog open instead of saving.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Globalization;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Binder.Editor.AgentClient.PrintSettingsChange;
using Selnevel.elroVo.Editor.Binder.Editor.CustomControl;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Controls;
using Selnevel.elroVo.Editor.Integrate.Editor.Exceptions;
using Selnevel.elroVo.Library.UI;


namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.HeaderFooter
{
    /// <summary>
    /// Interaction logic for HeaderFooterFontDialog.xaml
    /// </summary>
    public partial class CDtHeaderFooterFontDialog : CDtFunctionableDialog, IDeviceSettingChange
    {
        #region Define
        /// <summary>
        /// override string
        /// </summary>
        /// <returns>Information about the class.</returns>
        public override string ToString()
        {
            // Uses the current culture and includes SettingsData, so a log line shows the dialog's
            // font data next to the base description.
            return string.Format(CultureInfo.CurrentCulture, "base:{0}, SettingsData:{1}", base.ToString(), this.SettingsData);
        }

        #endregion

        #region property
        /// <summary>
        /// Font setting data
        /// </summary>
        public CDtHeaderFooterFontData SettingsData { get; set; }

        /// <summary>
        /// log string
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtHeaderFooterFontDialog";

        /// <summary>
        /// header footer attribute
        /// </summary>
        private CDtHeaderFooter m_initialheaderFooterAttribute = null;

        /// <summary>
        /// header footer command parameter
        /// </summary>
        private DtHeaderFooterSettingPosition m_commandParameter = DtHeaderFooterSettingPosition.LayoutedPageHeader;

        /// <summary>
        /// header footer attribute
        /// </summary>
        private CDtHeaderFooter m_headerFooterAttribute = null;

        /// <summary>
        /// document header footer attribute
        /// </summary>
        private CDtHeaderFooterArea m_documentHeaderFooterAttribute = null;

        /// <summary>
        /// font setting
        /// </summary>
        private CDtFontSettings m_fontSettings = null;

        /// <summary>
        /// font setting method
        /// </summary>
        private DtHeaderFooterFontSettingMethod m_fontSettingMethod = DtHeaderFooterFontSettingMethod.AllDocument;

        /// <summary>
        /// header footer range
        /// </summary>
        private CDtHeaderFooterRange m_range = null;

        /// <summary>
        /// error flag
        /// </summary>
        private bool m_isError = false;

        /// <summary>
        /// before font size
        /// </summary>
        private double m_prevFontSize = 0;

        /// <summary>
        /// dialog utility
        /// </summary>
        private IDtDialogUtility m_dialogUtility = null;
        #endregion define

        #region constructor

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="i_dialogUtility">dialog utility</param>
        internal CDtHeaderFooterFontDialog(IDtDialogUtility i_dialogUtility)
        {
            // A failure while building the window is logged and rethrown, so the caller never
            // receives a half-initialized dialog.
            try
            {
                // Initializes the window and starts it.
                this.InitializeComponent();
                // Binding the window to itself lets the XAML reach SettingsData and the other
                // public members of this class.
                this.DataContext = this;
                // Every later step gets its facade agent, resources, custom colors and save
                // manager from this utility, so a null here fails at the first such use.
                this.m_dialogUtility = i_dialogUtility;
                this.Icon = CDtUIUtility.GetIcon();

                // Creates the font setting data
                this.SettingsData = new CDtHeaderFooterFontData();

                // Register to the property changed event of the font name
                this.SettingsData.FontName.PropertyChanged += this.fontNameSelectionChangedHandler;
            }
            catch (Exception e)
            {
                // Logged once and rethrown with a bare throw, which keeps the original stack
                // trace.
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
        }

        #endregion constructor

        #region Method(interface)
        /// <summary>
        /// device setting change
        /// </summary>
        public void DeviceSettingChange()
        {
            // The only work done on a device setting change is clearing IsFunctionable, the flag
            // this dialog inherits from CDtFunctionableDialog; the try and finally only add start
            // and end log entries around it.
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + CDtFormatLogDefine.LOG_CLASS_NAME_METHOD_NAME_SUFFIX + "DeviceSettingChange");

                // If the device setting changed, set that this dialog can be closed.
                this.IsFunctionable = false;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + CDtFormatLogDefine.LOG_CLASS_NAME_METHOD_NAME_SUFFIX + "DeviceSettingChange");
            }
        }
        #endregion Method(interface)

        #region Method(public)
        /// <summary>
        /// show dialog
        /// </summary>
        /// <param name="i_commandParameter">header footer command parameter</param>
        /// <param name="i_headerFooterAttribute">header footer attribute</param>
        /// <param name="i_range">header footer range</param>
        /// <param name="i_fontSettingMethod">font setting method</param>
        /// <returns>RESULT</returns>
        [System.Security.SecurityCriticalAttribute()]
        public Nullable<Boolean> ShowDialog(DtHeaderFooterSettingPosition i_commandParameter, CDtHeaderFooter i_headerFooterAttribute, CDtHeaderFooterRange i_range, DtHeaderFooterFontSettingMethod i_fontSettingMethod)
        {
            // Setting the return value.
            Nullable<Boolean> retnVal = false;

            // retnVal starts as false, so the end log in the finally reports false when an
            // exception escapes before the window is shown.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + CDtFormatLogDefine.LOG_CLASS_NAME_METHOD_NAME_SUFFIX + "ShowDialog",
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "{0}{1}{2} = {3} : {4}{5}{6} = {7} : {8}{9}{10} = {11} : {12}{13}{14} = {15}",
                        CDtFormatLogDefine.ARGUMENT_PREFIX,
                        1,
                        CDtFormatLogDefine.ARGUMENT_SUFFIX,
                        i_commandParameter,
                        CDtFormatLogDefine.ARGUMENT_PREFIX,
                        2,
                        CDtFormatLogDefine.ARGUMENT_SUFFIX,
                        i_headerFooterAttribute,
                        CDtFormatLogDefine.ARGUMENT_PREFIX,
                        3,
                        CDtFormatLogDefine.ARGUMENT_SUFFIX,
                        i_range,
                        CDtFormatLogDefine.ARGUMENT_PREFIX,
                        4,
                        CDtFormatLogDefine.ARGUMENT_SUFFIX,
                        i_fontSettingMethod));

                // Only the attribute is checked here; the range may be null, and on the
                // AllDocument path setAttribute replaces a null range with the first chapter key.
                if (i_headerFooterAttribute == null)
                {
                    ArgumentNullException e = new ArgumentNullException("i_headerFooterAttribute");
                    CDtDefines.Logger.LogError(CDtFormatLogDefine.EXCEPTION_ARGUMENT_NULL_FORMAT, e.Message);
                    throw e;
                }

                // These fields must be stored before setAttribute, because setAttribute,
                // loadedEventHandler and okButtonClickHandler all branch on the fields rather than
                // on the arguments.
                this.m_commandParameter = i_commandParameter;
                this.m_range = i_range;
                this.m_fontSettingMethod = i_fontSettingMethod;

                // Set the value to the attribute.
                this.setAttribute(i_headerFooterAttribute);

                // Set the Font name
                this.setFontName();

                // Set the Font size
                this.setFontSize();

                // Set the Font color
                this.setFontColor();

                // Do the initialize process.
                this.initializeSettings();

                // Set the preview image.
                setPreviewImage(i_commandParameter);

                // Show dialog
                retnVal = this.ShowDialog();

                // Window.ShowDialog blocks until the window closes; the value is true only when
                // okButtonClickHandler has set DialogResult, which is also where the font choice
                // is written back.
                return retnVal;
            }
            catch (Exception e)
            {
                // Logged, then rethrown to the caller; the finally still writes the end entry with
                // the current return value.
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                // Runs on every exit path, so each ShowDialog call leaves exactly one end log
                // entry with its result.
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + CDtFormatLogDefine.LOG_CLASS_NAME_METHOD_NAME_SUFFIX + "ShowDialog", string.Format(CultureInfo.CurrentCulture, "Return = {0}", retnVal));
            }
        } 
        #endregion Method(public)

        #region Method(private)

        /// <summary>
        /// get header footer attribute
        /// </summary>
        private void getHeaderFooterAttribute()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + CDtFormatLogDefine.LOG_CLASS_NAME_METHOD_NAME_SUFFIX + "getHeaderFooterAttribute");

                // header only
                if (this.m_fontSettingMethod == DtHeaderFooterFontSettingMethod.AllDocument)
                {
                    // If target is Header.
                    if (this.m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader || this.m_commandParameter == DtHeaderFooterSettingPosition.DocumentPageHeader)
                    {
                        // Gets the header footer attribute.
                        this.m_documentHeaderFooterAttribute = this.m_headerFooterAttribute.EntireDocumentHeader; 
                    }
                    else
                    {
                        // Gets the header footer attribute.
                        this.m_documentHeaderFooterAttribute = this.m_headerFooterAttribute.EntireDocumentFooter; 
                    }
                }
                else
                {
                    if (this.m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader || this.m_commandParameter == DtHeaderFooterSettingPosition.DocumentPageHeader)
                    {
                        // Gets the header footer attribute.
                        this.m_documentHeaderFooterAttribute = this.m_headerFooterAttribute.EveryChapterHeaders[this.m_range]; 
                    }
                    else
                    {
                        // Gets the header footer attribute.
                        this.m_documentHeaderFooterAttribute = this.m_headerFooterAttribute.EveryChapterFooters[this.m_range]; 
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + CDtFormatLogDefine.LOG_CLASS_NAME_METHOD_NAME_SUFFIX + "getHeaderFooterAttribute");
            }
        }

        /// <summary>
        /// initialize settings
        /// </summary>
        private void initializeSettings()
        {
            // Relies on setAttribute having set m_documentHeaderFooterAttribute and on the three
            // set methods having filled the lists, because it reads that area's Left section and
            // matches against those items.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + CDtFormatLogDefine.LOG_CLASS_NAME_METHOD_NAME_SUFFIX + "initializeSettings");
                // All five controls are enabled before any font is selected, so
                // fontNameSelectionChangedHandler starts from an enabled state and only has to
                // disable the styles the chosen font cannot use.
                SettingsData.FontColor.IsEnabled = true;
                SettingsData.FontName.IsEnabled = true;
                SettingsData.FontSize.IsEnabled = true;
                SettingsData.FontStyleBold.IsEnabled = true;
                // Only the Left section seeds the dialog, while the OK handler writes the result
                // to Left, Center and Right alike, so a different Center or Right font is replaced
                // by this one.
                SettingsData.FontStyleItalic.IsEnabled = true;

                // Initializes the font settings
                this.initializeFontSettings(
                    this.m_documentHeaderFooterAttribute.Left.FontSettings);
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + CDtFormatLogDefine.LOG_CLASS_NAME_METHOD_NAME_SUFFIX + "initializeSettings");
            }
        }

        /// <summary>
        /// Initializes the font setting data
        /// </summary>
        /// <param name="i_fontSettings">Font setting</param>
        private void initializeFontSettings(CDtFontSettings i_fontSettings)
        {
            // Copies one section's font settings into the controls and keeps a clone in
            // m_fontSettings; okButtonClickHandler edits that clone, so the loaded settings object
            // stays unchanged until OK.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + CDtFormatLogDefine.LOG_CLASS_NAME_METHOD_NAME_SUFFIX + "initializeFontSettings", string.Format(CultureInfo.CurrentCulture, "{0}{1}{2} = {3}", CDtFormatLogDefine.ARGUMENT_PREFIX, 1, CDtFormatLogDefine.ARGUMENT_SUFFIX, i_fontSettings));
                // A null here means the area has no Left font settings; it is logged and thrown as
                // ArgumentNullException, which initializeSettings logs again and rethrows.
                if (i_fontSettings == null)
                {
                    ArgumentNullException e = new ArgumentNullException("i_fontSettings");
                    CDtDefines.Logger.LogError(CDtFormatLogDefine.EXCEPTION_ARGUMENT_NULL_FORMAT, e.Message);
                    throw e;
                }
                // Aquires the clone.
                this.m_fontSettings = i_fontSettings.Clone();
                //Font Name
                if (!string.IsNullOrEmpty(i_fontSettings.Font))
                {
                    // Exact, case-sensitive match on the culture-invariant name, and the first
                    // equal item is selected; if nothing matches, the selection stays as it was.
                    string target = i_fontSettings.Font;
                    // Iterates the items that setFontName loaded, so this lookup only finds
                    // anything when setFontName has already run.
                    foreach (CDtFontNameItemData items in this.SettingsData.FontName.Items)
                    {
                        if (items.InvariantCultureFontName.Equals(target))
                        {
                            // When the control data raises PropertyChanged for SelectedItem,
                            // fontNameSelectionChangedHandler runs and updates whether Bold and
                            // Italic can be used with this font.
                            this.SettingsData.FontName.SelectedItem = items;
                            break;
                        }
                    }
                }
                //Font Size
                CDtPrintSettingsBasicItemData item = new CDtPrintSettingsBasicItemData();
                item.Name = i_fontSettings.Size.ToString(CultureInfo.CurrentCulture);
                this.SettingsData.FontSize.SelectedItem = item;
                // Kept as the fallback that sizeComboValidateEventHandler restores when coercion
                // gives no value; editing the size in the box does not update it.
                m_prevFontSize = i_fontSettings.Size;

                //Font Style
                this.SettingsData.FontStyleBold.IsChecked = ((i_fontSettings.Style & DtFontStyle.Bold) == DtFontStyle.Bold);
                // Each box is checked when its flag is set in the style bits, so a style of
                // Bold|Italic checks both; the bold line above works the same way.
                this.SettingsData.FontStyleItalic.IsChecked = ((i_fontSettings.Style & DtFontStyle.Italic) == DtFontStyle.Italic);

                // Records whether the stored color was found among the colors offered by
                // setFontColor.
                bool isSameColor = false;
                foreach (CDtColorItemData items in this.SettingsData.FontColor.Items)
                {
                    // Colors are compared as ARGB integers, so alpha counts: an opaque red and a
                    // half-transparent red do not match.
                    int fontColor = items.Color.ToArgb();
                    if (fontColor.Equals(i_fontSettings.Color.ToArgb()))
                    {
                        this.SettingsData.FontColor.SelectedItem = items;
                        isSameColor = true;
                        break;
                    }
                }

                // A color not in the list is appended as a custom item so it can still be shown as
                // selected; nothing is appended when the list is empty.
                if (!isSameColor && this.SettingsData.FontColor.Items.Count > 0)
                {
                    // adds a custom color     
                    CDtColorItemData toAddColorItem = CDtColorItemData.CreateCustomColorItem(i_fontSettings.Color);
                    // The ID is the count before adding, which is the index the new item gets:
                    // with 16 offered colors it becomes 16. setFontColor clears the list on each
                    // ShowDialog, so custom items from earlier shows don't pile up.
                    toAddColorItem.ID = this.SettingsData.FontColor.Items.Count;
                    toAddColorItem.Selected = true;
                    this.SettingsData.FontColor.Items.Add(toAddColorItem);
                    this.SettingsData.FontColor.SelectedItem = toAddColorItem;
                }
            }
            catch (Exception e)
            {
                // Logged and rethrown, so initializeSettings and then ShowDialog log it as well.
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + CDtFormatLogDefine.LOG_CLASS_NAME_METHOD_NAME_SUFFIX + "initializeFontSettings");
            }
        }

        /// <summary>
        /// Loaded event handler 
        /// </summary>
        /// <param name="i_sender">sender</param>
        /// <param name="io_args">event args</param>
        private void loadedEventHandler(object i_sender, RoutedEventArgs io_args)
        {
            // Sets the title for header or footer, places the window relative to its Owner and
            // focuses the font name box. It reads m_commandParameter, so the title is right only
            // after ShowDialog has stored the position. There is no catch, so an exception is not
            // passed to LogErrorException; only the end entry is written.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + CDtFormatLogDefine.LOG_CLASS_NAME_METHOD_NAME_SUFFIX + "loadedEventHandler", string.Format(CultureInfo.CurrentCulture, "{0}{1}{2} = {3} : {4}{5}{6} = {7}", CDtFormatLogDefine.ARGUMENT_PREFIX, 1, CDtFormatLogDefine.ARGUMENT_SUFFIX, i_sender, CDtFormatLogDefine.ARGUMENT_PREFIX, 2, CDtFormatLogDefine.ARGUMENT_SUFFIX, io_args));

                // Both header positions, laid-out page and document page, get the header title,
                // and every other position gets the footer title. string.Format with no arguments
                // still parses the resource text, so a brace in it would throw a FormatException.
                if (this.m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader || this.m_commandParameter == DtHeaderFooterSettingPosition.DocumentPageHeader)
                {
                    //Title
                    this.Title = string.Format(CultureInfo.CurrentCulture, m_dialogUtility.ResourceManager.FindResource("FONT_SETTING_DLG_HEADER_TITLE").ToString());
                }
                else
                {
                    //Title
                    this.Title = string.Format(CultureInfo.CurrentCulture, m_dialogUtility.ResourceManager.FindResource("FONT_SETTING_DLG_FOOTER_TITLE").ToString());
                }

                CDtCommonUIControlsUtility.SetWindowStartupLocation(this, this.Owner);
                // Initial keyboard focus goes to the font name box, after the helper above has
                // placed the window relative to its Owner.
                this.FontNameComboBox.Focus(); 
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + CDtFormatLogDefine.LOG_CLASS_NAME_METHOD_NAME_SUFFIX + "loadedEventHandler", string.Format(CultureInfo.CurrentCulture, "{0}{1}{2} = {3}", CDtFormatLogDefine.RESULT_PREFIX, 1, CDtFormatLogDefine.RESULT_SUFFIX, io_args));
            }
        }

        /// <summary>
        /// Process when the font name was change the selection
        /// </summary>
        /// <param name="i_sender">sender</param>
        /// <param name="i_args">event args</param>
        private void fontNameSelectionChangedHandler(object i_sender, System.ComponentModel.PropertyChangedEventArgs i_args)
        {
            // Receives every PropertyChanged of SettingsData.FontName but acts only on the
            // SelectedItem change; other property names pass through untouched.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + CDtFormatLogDefine.LOG_CLASS_NAME_METHOD_NAME_SUFFIX +
                        "fontNameSelectionChangedHandler",
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "{0}{1}{2} = {3} : {4}{5}{6} = {7}",
                        CDtFormatLogDefine.ARGUMENT_PREFIX,
                        1,
                        CDtFormatLogDefine.ARGUMENT_SUFFIX,
                        i_sender,
                        CDtFormatLogDefine.ARGUMENT_PREFIX,
                        2,
                        CDtFormatLogDefine.ARGUMENT_SUFFIX,
                        i_args));

                if (i_args.PropertyName == CDtSelectableControlData<CDtFontNameItemData>.PROPERTY_NAME_SELECTED_ITEM)
                {
                    // CDtFontManager is asked about the culture-invariant name, the same name that
                    // okButtonClickHandler saves.
                    string fontName = this.SettingsData.FontName.SelectedItem.InvariantCultureFontName;
                    // Bold is re-enabled when the font allows it but not re-checked, so after a
                    // switch to a font without bold and back, the bold box stays unchecked.
                    if (Selnevel.elroVo.Common.FontManager.CDtFontManager.IsBoldSelectable(fontName))
                    {
                        if (!this.SettingsData.FontStyleBold.IsEnabled)
                        {
                            this.SettingsData.FontStyleBold.IsEnabled = true;
                        }
                    }
                    else
                    {
                        if (this.SettingsData.FontStyleBold.IsEnabled)
                        {
                            // Unchecking before disabling matters because okButtonClickHandler
                            // reads only IsChecked, so a box that was disabled but still checked
                            // would still save Bold.
                            this.SettingsData.FontStyleBold.IsChecked = false;
                            this.SettingsData.FontStyleBold.IsEnabled = false;
                        }
                    }
                    // Italic follows the same rule as bold: enabled when the font allows it,
                    // otherwise unchecked and disabled.
                    if (Selnevel.elroVo.Common.FontManager.CDtFontManager.IsItalicSelectable(fontName))
                    {
                        if (!this.SettingsData.FontStyleItalic.IsEnabled)
                        {
                            this.SettingsData.FontStyleItalic.IsEnabled = true;
                        }
                    }
                    else
                    {
                        if (this.SettingsData.FontStyleItalic.IsEnabled)
                        {
                            this.SettingsData.FontStyleItalic.IsChecked = false;
                            this.SettingsData.FontStyleItalic.IsEnabled = false;
                        }
                    }
                }
            }
            finally
            {
                // There is no catch block, so an exception from the font manager propagates with
                // only this end entry logged.
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + CDtFormatLogDefine.LOG_CLASS_NAME_METHOD_NAME_SUFFIX +
                        "fontNameSelectionChangedHandler");
            }
        }

        /// <summary>
        /// OK Button Click event handler
        /// </summary>
        /// <param name="i_sender">sender</param>
        /// <param name="i_e">args</param>
        private void okButtonClickHandler(object i_sender, RoutedEventArgs i_e)
        {
            // Builds the final font settings from the controls into the m_fontSettings clone,
            // writes them to the Left, Center and Right sections of the target areas, then sets
            // DialogResult to true to close the dialog. With AllDocument the whole header/footer
            // settings are sent as a print settings change; otherwise only the area inside the
            // caller's object is updated.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + CDtFormatLogDefine.LOG_CLASS_NAME_METHOD_NAME_SUFFIX + "okButtonClickHandler", string.Format(CultureInfo.CurrentCulture, "{0}{1}{2} = {3} : {4}{5}{6} = {7}", CDtFormatLogDefine.ARGUMENT_PREFIX, 1, CDtFormatLogDefine.ARGUMENT_SUFFIX, i_sender, CDtFormatLogDefine.ARGUMENT_PREFIX, 2, CDtFormatLogDefine.ARGUMENT_SUFFIX, i_e));

                //If validation error display error message.
                if (this.m_isError)
                {
                    // The validation handler has already corrected the size and, for a range
                    // error, shown a warning, so this click only clears the flag and leaves the
                    // dialog open for the user to confirm again.
                    this.m_isError = false;
                    return;
                }

                // Parsed with the current culture, the same culture that displayed it, so "10.5"
                // becomes 10.5 under a culture with a decimal dot and "10,5" does under one with a
                // comma.
                this.m_fontSettings.Size = Convert.ToDouble(this.SettingsData.FontSize.SelectedItem.Name, System.Globalization.CultureInfo.CurrentCulture);
                // A color item must be selected here; if none is, the exception is caught below
                // and shown as the print settings error, and the dialog stays open.
                m_fontSettings.Color = this.SettingsData.FontColor.SelectedItem.Color;
                // When no usable font name is selected, the font loaded at open is kept, because
                // m_fontSettings is a clone of the loaded settings.
                if (SettingsData.FontName.SelectedItem != null && !string.IsNullOrEmpty(this.SettingsData.FontName.SelectedItem.InvariantCultureFontName))
                {
                    m_fontSettings.Font = this.SettingsData.FontName.SelectedItem.InvariantCultureFontName;
                }
                // The style is rebuilt from Normal, with Bold and Italic OR-ed in, so a box
                // unchecked in the dialog removes that flag. IsChecked is a nullable bool, and
                // only true counts, so null is treated as unchecked.
                m_fontSettings.Style = DtFontStyle.Normal;
                if (this.SettingsData.FontStyleBold.IsChecked == true)
                {
                    m_fontSettings.Style |= DtFontStyle.Bold;
                }
                if (this.SettingsData.FontStyleItalic.IsChecked == true)
                {
                    m_fontSettings.Style |= DtFontStyle.Italic;
                }

                // Becomes true when the user asked for the whole document but the stored settings
                // are per chapter for this header or footer; the font then goes to every chapter
                // after confirmation, not to the entire-document area.
                bool isAllDocumentAndAllHeader = false;

                // This path edits m_headerFooterAttribute, the clone made in setAttribute; the
                // document itself changes only through the print settings change below.
                if (this.m_fontSettingMethod == DtHeaderFooterFontSettingMethod.AllDocument)
                {
                    if (this.m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader || this.m_commandParameter == DtHeaderFooterSettingPosition.DocumentPageHeader)
                    {
                        if (this.m_headerFooterAttribute.HeaderSettingType == DtHeaderFooterSettingType.EveryChapter)
                        {
                            isAllDocumentAndAllHeader = true;
                        }
                    }
                    else
                    {
                        if (this.m_headerFooterAttribute.FooterSettingType == DtHeaderFooterSettingType.EveryChapter)
                        {
                            isAllDocumentAndAllHeader = true;
                        }
                    }

                    // Example: footer, AllDocument and FooterSettingType EveryChapter show message
                    // MG_BND_0182; Yes writes the font into every chapter footer, any other answer
                    // leaves the clone untouched, and either way the dialog closes with
                    // DialogResult true.
                    if (isAllDocumentAndAllHeader)
                    {
                        // exist if each setting
                        if (CDtMessageBox.ShowMessageBox(this, "MG_BND_0182", string.Empty) == DtMessageResult.Yes)
                        {
                            if (this.m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader || this.m_commandParameter == DtHeaderFooterSettingPosition.DocumentPageHeader)
                            {
                                // Every chapter range gets the same font in all three sections,
                                // replacing any font that a chapter or a section had before.
                                foreach (CDtHeaderFooterArea item in this.m_headerFooterAttribute.EveryChapterHeaders.Values)
                                {
                                    item.Left.FontSettings = m_fontSettings;
                                    item.Center.FontSettings = m_fontSettings;
                                    item.Right.FontSettings = m_fontSettings;
                                }
                            }
                            else
                            {
                                foreach (CDtHeaderFooterArea item in this.m_headerFooterAttribute.EveryChapterFooters.Values)
                                {
                                    item.Left.FontSettings = m_fontSettings;
                                    item.Center.FontSettings = m_fontSettings;
                                    item.Right.FontSettings = m_fontSettings;
                                }
                            }
                        }
                    }
                    else
                    {
                        // With entire-document settings the font goes only to the three sections
                        // of the entire-document header or footer; the per-chapter areas are left
                        // as they were.
                        if (this.m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader || this.m_commandParameter == DtHeaderFooterSettingPosition.DocumentPageHeader)
                        {
                            this.m_headerFooterAttribute.EntireDocumentHeader.Left.FontSettings = m_fontSettings;
                            this.m_headerFooterAttribute.EntireDocumentHeader.Center.FontSettings = m_fontSettings;
                            this.m_headerFooterAttribute.EntireDocumentHeader.Right.FontSettings = m_fontSettings;
                        }
                        else
                        {
                            this.m_headerFooterAttribute.EntireDocumentFooter.Left.FontSettings = m_fontSettings;
                            this.m_headerFooterAttribute.EntireDocumentFooter.Center.FontSettings = m_fontSettings;
                            this.m_headerFooterAttribute.EntireDocumentFooter.Right.FontSettings = m_fontSettings;
                        }
                    }
                    // The edited clone is compared with the settings loaded from the document.
                    // Only if Equals reports a difference is the whole clone sent as a Set
                    // operation through the CDtPrintSettingsChange executor with the save manager,
                    // followed by TriggerNotifyChangeCommand; an unchanged OK sends nothing.
                    if (!this.m_initialheaderFooterAttribute.Equals(this.m_headerFooterAttribute))
                    {
                        DtAttribute attribute;
                        // The key matches the one setAttribute loaded from: laid-out page
                        // positions use HeaderFooterLayoutedPageSettings, and both document page
                        // positions use HeaderFooterDocumentPageSettings.
                        if (this.m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader || this.m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageFooter)
                        {
                            attribute = DtAttribute.HeaderFooterLayoutedPageSettings;
                        }
                        else
                        {
                            attribute = DtAttribute.HeaderFooterDocumentPageSettings;
                        }
                        // settings done in each page
                        CDtPrintSettingsChange.CDtExecutor.Execute(
                            new CDtDocumentPrintSettingsChange(
                                m_dialogUtility.GetFacadeAccessAgent(),
                                CDtDocumentPrintSettingsChange.DtOperationType.Set,
                                attribute,
                                m_headerFooterAttribute),
                            m_dialogUtility.SaveManager);
                        // notify change
                        m_dialogUtility.TriggerNotifyChangeCommand();
                    }
                }
                else
                {
                    // same settings in the page but single page
                    this.m_documentHeaderFooterAttribute.Left.FontSettings = m_fontSettings;
                    // Together with the Left line above, this path writes straight into the area
                    // that setAttribute took from the caller's CDtHeaderFooter, so the caller sees
                    // the new font after ShowDialog returns true; no print settings change runs
                    // here.
                    this.m_documentHeaderFooterAttribute.Center.FontSettings = m_fontSettings;
                    this.m_documentHeaderFooterAttribute.Right.FontSettings = m_fontSettings;
                }

                // Sets that the result of the dialog box is acceptance.
                this.DialogResult = true;
            }
            catch (OutOfMemoryException e)
            {
                // If the exception is notified, the process failed.
                CDtDefines.Logger.LogErrorException(e);
                // This exception type and the next two are logged and rethrown out of the click
                // handler; DialogResult is not set for them.
                throw;
            }
            catch (CDtRestoreImpossibleException e)
            {
                // If the exception is notified, the process failed.
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (CDtStatusInconsistentException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (CIwException e)
            {
                // Any other CIwException shows MG_BND_0076 with the exception's module id and
                // return code; DialogResult stays unset, so the dialog remains open.
                CDtDefines.Logger.LogErrorException(e);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076", CDtMessageBox.FormatErrorCode(e._ModuleId, e._ReturnCode));
            }
            catch (Exception e)
            {
                // Any remaining failure shows the same message with a fixed BND print settings
                // error code instead of a code from the exception.
                CDtDefines.Logger.LogErrorException(e);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076", CDtMessageBox.FormatErrorCode("BND", Convert.ToInt32(CDtDefines.DtErrorCode.PrintSettingsError, System.Globalization.CultureInfo.InvariantCulture)));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + CDtFormatLogDefine.LOG_CLASS_NAME_METHOD_NAME_SUFFIX + "okButtonClickHandler");
            }
        }

        /// <summary>
        /// Sets the font name, and configures the combo box.
        /// </summary>
        private void setFontName()
        {
            // Refills the font name list from the facade agent; clearing it first keeps items from
            // an earlier ShowDialog on the same instance from being duplicated.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + CDtFormatLogDefine.LOG_CLASS_NAME_METHOD_NAME_SUFFIX + "setFontName");

                // Gets the font name model.
                IList<CDtFontNameItemData> fontNameModel = this.m_dialogUtility.GetFacadeAccessAgent().GetFontNameAlternative();

                // Clears the combo box.
                this.SettingsData.FontName.Items.Clear();

                // Sets the combo box font name model.
                foreach (CDtFontNameItemData fontItem in fontNameModel)
                {
                    this.SettingsData.FontName.Items.Add(fontItem);
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + CDtFormatLogDefine.LOG_CLASS_NAME_METHOD_NAME_SUFFIX + "setFontName");
            }
        }

        /// <summary>
        /// Sets the font size, and configures the combo box.
        /// </summary>
        private void setFontSize()
        {
            // Same pattern for the offered sizes. The box can still show a size outside this list,
            // because initializeFontSettings selects an item it creates itself.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + CDtFormatLogDefine.LOG_CLASS_NAME_METHOD_NAME_SUFFIX + "setFontSize");

                // Gets the font size model.
                IList<CDtPrintSettingsBasicItemData> fontSizeModel = this.m_dialogUtility.GetFacadeAccessAgent().GetFontSizeAlternative();

                // Clears the combo box.
                this.SettingsData.FontSize.Items.Clear();

                // Sets the font size model.
                foreach (CDtPrintSettingsBasicItemData fontItem in fontSizeModel)
                {
                    this.SettingsData.FontSize.Items.Add(fontItem);
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + CDtFormatLogDefine.LOG_CLASS_NAME_METHOD_NAME_SUFFIX + "setFontSize");
            }
        }

        /// <summary>
        /// Sets the font color.
        /// </summary>
        private void setFontColor()
        {
            // Refills the color list and loads the shared custom colors into the color pane;
            // clearing also drops any custom item that initializeFontSettings appended during an
            // earlier show.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + CDtFormatLogDefine.LOG_CLASS_NAME_METHOD_NAME_SUFFIX + "setFontColor");

                // Gets the color data item.
                IList<CDtColorItemData> colorDataItem = this.m_dialogUtility.GetFacadeAccessAgent().GetFontColorAlternative();

                // The color pane binds to the dialog utility instead of to this window like the
                // rest of the XAML.
                this.FontColorPane.DataContext = m_dialogUtility;

                //customcolor
                this.SettingsData.FontColor.Items.Clear();

                //The list of the color item is set.
                foreach (CDtColorItemData font in colorDataItem)
                {
                    this.SettingsData.FontColor.Items.Add(font);
                }
                // closedEventHandler writes these custom colors back, so colors added in the pane
                // reach the utility for the next dialog that reads them.
                this.FontColorPane.CustomColors = m_dialogUtility.GetCustomColors();
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + CDtFormatLogDefine.LOG_CLASS_NAME_METHOD_NAME_SUFFIX + "setFontColor");
            }
        }

        /// <summary>
        /// set preview image
        /// </summary>
        /// <param name="i_commandParameter">header footer command parameter</param>
        private void setPreviewImage(DtHeaderFooterSettingPosition i_commandParameter)
        {
            // Picks the header or footer image and caption from the resource manager by position;
            // laid-out page and document page positions share the same resources.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + CDtFormatLogDefine.LOG_CLASS_NAME_METHOD_NAME_SUFFIX + "setPreviewImage", string.Format(CultureInfo.CurrentCulture, "{0}{1}{2} = {3}", CDtFormatLogDefine.ARGUMENT_PREFIX, 1, CDtFormatLogDefine.ARGUMENT_SUFFIX, i_commandParameter));

                // Aquires the  image path.
                string headerImagePath = string.Empty;

                string previewLabel = string.Empty;
                
                if (i_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader || i_commandParameter == DtHeaderFooterSettingPosition.DocumentPageHeader)
                {
                    headerImagePath = "IMG_HEADER_FONT";
                    previewLabel = string.Format(CultureInfo.CurrentCulture, this.m_dialogUtility.ResourceManager.FindResource("FONT_SETTING_DLG_IMAGE_LABEL_HEADER_FONT").ToString());
                }
                else
                {
                    headerImagePath = "IMG_FOOTER_FONT";
                    previewLabel = string.Format(CultureInfo.CurrentCulture, this.m_dialogUtility.ResourceManager.FindResource("FONT_SETTING_DLG_IMAGE_LABEL_FOOTER_FONT").ToString());
                }

                // Sets preview image.
                BitmapImage imageBitmap = ((BitmapImage)this.m_dialogUtility.ResourceManager.FindResource(headerImagePath));

                // The resource was cast directly to BitmapImage, so a resource of another type
                // throws InvalidCastException, which is logged and rethrown.
                this.SettingsData.PreviewImage = imageBitmap;
                // The caption is set directly on the HeaderFooterTitle control, while the image
                // reaches the view through SettingsData.
                this.HeaderFooterTitle.Content = previewLabel;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + CDtFormatLogDefine.LOG_CLASS_NAME_METHOD_NAME_SUFFIX + "setPreviewImage");
            }
        }

        /// <summary>
        ///  Set the value to the attribute.
        /// </summary>
        /// <param name="i_headerFooterAttribute">attribute</param>
        private void setAttribute(CDtHeaderFooter i_headerFooterAttribute)
        {
            // Decides which CDtHeaderFooterArea the dialog edits and stores it in
            // m_documentHeaderFooterAttribute. With AllDocument it ignores the passed object,
            // loads the settings from the document through the facade agent, keeps them as
            // m_initialheaderFooterAttribute and works on a clone; with other methods it points
            // straight into the caller's object.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + CDtFormatLogDefine.LOG_CLASS_NAME_METHOD_NAME_SUFFIX + "setAttribute", string.Format(CultureInfo.CurrentCulture, "{0}{1}{2} = {3}", CDtFormatLogDefine.ARGUMENT_PREFIX, 1, CDtFormatLogDefine.ARGUMENT_SUFFIX, i_headerFooterAttribute));
                if (this.m_fontSettingMethod == DtHeaderFooterFontSettingMethod.AllDocument)
                {
                    // Laid-out page positions read HeaderFooterLayoutedPageSettings; the document
                    // page branch below reads HeaderFooterDocumentPageSettings.
                    if (this.m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader || this.m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageFooter)
                    {
                        // Attribute of a binding is obtained.
                        this.m_initialheaderFooterAttribute = this.m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.HeaderFooterLayoutedPageSettings) as CDtHeaderFooter;

                        // The as cast gives null when the stored value is not a CDtHeaderFooter,
                        // and then nothing is set here; otherwise a clone is edited, so the loaded
                        // object stays available for the Equals check in okButtonClickHandler.
                        if (this.m_initialheaderFooterAttribute != null)
                        {
                            // The clone is acquired.
                            this.m_headerFooterAttribute = this.m_initialheaderFooterAttribute.Clone();
                            if (this.m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader)
                            {
                                // Without a range, the first key of the chapter header collection
                                // is used; if that collection is empty, the range stays null.
                                if (this.m_range == null)
                                {
                                    foreach (CDtHeaderFooterRange item in this.m_headerFooterAttribute.EveryChapterHeaders.Keys)
                                    {
                                        // This is the first key in enumeration order: with keys A
                                        // and B enumerated in that order, A's header is edited.
                                        this.m_range = item;
                                        break;
                                    }
                                }
                                // The stored HeaderSettingType, not the requested method, decides
                                // the area: EntireDocument edits the entire-document header, and
                                // any other type edits the chapter header for m_range.
                                if (this.m_headerFooterAttribute.HeaderSettingType == DtHeaderFooterSettingType.EntireDocument)
                                {
                                    this.m_documentHeaderFooterAttribute = this.m_headerFooterAttribute.EntireDocumentHeader;
                                }
                                else
                                {
                                    this.m_documentHeaderFooterAttribute = this.m_headerFooterAttribute.EveryChapterHeaders[this.m_range];
                                }
                            }
                            else
                            {
                                // Footer counterpart of the header logic above, using the footer
                                // collection and FooterSettingType.
                                if (this.m_range == null)
                                {
                                    foreach (CDtHeaderFooterRange item in this.m_headerFooterAttribute.EveryChapterFooters.Keys)
                                    {
                                        this.m_range = item;
                                        break;
                                    }
                                }
                                if (this.m_headerFooterAttribute.FooterSettingType == DtHeaderFooterSettingType.EntireDocument)
                                {
                                    this.m_documentHeaderFooterAttribute = this.m_headerFooterAttribute.EntireDocumentFooter;
                                }
                                else
                                {
                                    this.m_documentHeaderFooterAttribute = this.m_headerFooterAttribute.EveryChapterFooters[this.m_range];
                                }
                            }
                        }
                    }
                    else if (this.m_commandParameter == DtHeaderFooterSettingPosition.DocumentPageHeader || this.m_commandParameter == DtHeaderFooterSettingPosition.DocumentPageFooter)
                    {
                        // Attribute of a binding is obtained.
                        this.m_initialheaderFooterAttribute = this.m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.HeaderFooterDocumentPageSettings) as CDtHeaderFooter;

                        if (this.m_initialheaderFooterAttribute != null)
                        {
                            // The clone is acquired.
                            this.m_headerFooterAttribute = this.m_initialheaderFooterAttribute.Clone();
                            // For both document page positions the range is first taken from the
                            // header collection; the footer fallback below runs only when the
                            // header collection is empty and the range is still null.
                            if (this.m_range == null)
                            {
                                foreach (CDtHeaderFooterRange item in this.m_headerFooterAttribute.EveryChapterHeaders.Keys)
                                {
                                    this.m_range = item;
                                    break;
                                }
                            }

                            if (this.m_commandParameter == DtHeaderFooterSettingPosition.DocumentPageHeader)
                            {
                                if (this.m_range == null)
                                {
                                    foreach (CDtHeaderFooterRange item in this.m_headerFooterAttribute.EveryChapterHeaders.Keys)
                                    {
                                        this.m_range = item;
                                        break;
                                    }
                                }
                                // The same choice as in the laid-out branch: EntireDocument uses
                                // the entire-document header, otherwise the chapter entry for
                                // m_range.
                                if (this.m_headerFooterAttribute.HeaderSettingType == DtHeaderFooterSettingType.EntireDocument)
                                {
                                    this.m_documentHeaderFooterAttribute = this.m_headerFooterAttribute.EntireDocumentHeader;
                                }
                                else
                                {
                                    this.m_documentHeaderFooterAttribute = this.m_headerFooterAttribute.EveryChapterHeaders[this.m_range];
                                }
                            }
                            else
                            {
                                if (this.m_range == null)
                                {
                                    foreach (CDtHeaderFooterRange item in this.m_headerFooterAttribute.EveryChapterFooters.Keys)
                                    {
                                        this.m_range = item;
                                        break;
                                    }
                                }
                                // Footer choice by FooterSettingType: EntireDocument uses the
                                // entire-document footer, otherwise the chapter footer for
                                // m_range.
                                if (this.m_headerFooterAttribute.FooterSettingType == DtHeaderFooterSettingType.EntireDocument)
                                {
                                    this.m_documentHeaderFooterAttribute = this.m_headerFooterAttribute.EntireDocumentFooter;
                                }
                                else
                                {
                                    this.m_documentHeaderFooterAttribute = this.m_headerFooterAttribute.EveryChapterFooters[this.m_range];
                                }
                            }
                        }
                    }
                }
                else
                {
                    // attribute is set
                    if (this.m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader || this.m_commandParameter == DtHeaderFooterSettingPosition.DocumentPageHeader)
                    {
                        // A method other than AllDocument and ThisPage edits the entire-document
                        // header of the passed object; ThisPage looks up m_range in that object's
                        // EveryChapterHeaders.
                        if (this.m_fontSettingMethod != DtHeaderFooterFontSettingMethod.ThisPage)
                        {
                            this.m_documentHeaderFooterAttribute = i_headerFooterAttribute.EntireDocumentHeader;
                        }
                        else
                        {
                            this.m_documentHeaderFooterAttribute = i_headerFooterAttribute.EveryChapterHeaders[this.m_range];
                        }
                    }
                    else
                    {
                        // Footer counterpart, using EntireDocumentFooter or EveryChapterFooters of
                        // the passed object.
                        if (this.m_fontSettingMethod != DtHeaderFooterFontSettingMethod.ThisPage)
                        {
                            this.m_documentHeaderFooterAttribute = i_headerFooterAttribute.EntireDocumentFooter;
                        }
                        else
                        {
                            this.m_documentHeaderFooterAttribute = i_headerFooterAttribute.EveryChapterFooters[this.m_range];
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + CDtFormatLogDefine.LOG_CLASS_NAME_METHOD_NAME_SUFFIX + "setAttribute");
            }
        }
        /// <summary>
        /// Font Size ComboBox Coerce handler
        /// </summary>
        /// <param name="i_sender">sender</param>
        /// <param name="io_args">event args</param>
        private void sizeComboValidateEventHandler(object i_sender, ValidationErrorEventArgs io_args)
        {
            // Handles validation errors of the size box: it warns for a rejected size, puts a
            // corrected value into the box, sets m_isError so the pending OK click does not save,
            // and queues a refocus of the size box.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + CDtFormatLogDefine.LOG_CLASS_NAME_METHOD_NAME_SUFFIX + "sizeComboValidateEventHandler",
                    string.Format(CultureInfo.CurrentCulture, "{0}{1}{2} = {3} : {4}{5}{6} = {7}",
                    CDtFormatLogDefine.ARGUMENT_PREFIX, 1, CDtFormatLogDefine.ARGUMENT_SUFFIX, i_sender,
                    CDtFormatLogDefine.ARGUMENT_PREFIX, 2, CDtFormatLogDefine.ARGUMENT_SUFFIX, io_args));

                if (i_sender == null)
                {
                    ArgumentNullException e = new ArgumentNullException("i_sender");
                    CDtDefines.Logger.LogError(CDtFormatLogDefine.EXCEPTION_ARGUMENT_NULL_FORMAT, e.Message);
                    throw e;
                }
                if (io_args == null)
                {
                    ArgumentNullException e = new ArgumentNullException("io_args");
                    CDtDefines.Logger.LogError(CDtFormatLogDefine.EXCEPTION_ARGUMENT_NULL_FORMAT, e.Message);
                    throw e;
                }

                // Only newly added errors are handled; Removed notifications, raised when an error
                // is cleared, are ignored.
                if (ValidationErrorEventAction.Added.Equals(io_args.Action))
                {
                    // Skipped once DialogResult has a value or while the Cancel button has
                    // keyboard focus, so leaving the size box to cancel brings up no warning and
                    // no correction.
                    if (!this.DialogResult.HasValue && !this.HeaderFooteFontCancelButton.IsKeyboardFocused)
                    {
                        //display error message
                        CDtFontSizeValidationRule validationRuleSize = io_args.Error.RuleInError as CDtFontSizeValidationRule;
                        // Only a CDtFontSizeValidationRule failure shows the MG_BND_0126 warning;
                        // a CDtFontSizeFormatValidationRule failure is corrected without a
                        // message.
                        if (validationRuleSize != null)
                        {
                            CDtMessageBox.ShowMessageBox(this, "MG_BND_0126",
                                CDtMessageBox.FormatWarningCode("BND", Convert.ToInt32(CDtDefines.DtErrorCode.InvalidFontSizeError, CultureInfo.InvariantCulture)));
                        }

                        // correct the value
                        string coercedValue = null;

                        // Each rule coerces the rejected text taken from ErrorContent; an error
                        // from any other rule leaves coercedValue null.
                        if (validationRuleSize != null)
                        {
                            coercedValue = validationRuleSize.Coerce(io_args.Error.ErrorContent.ToString());
                        }
                        else
                        {
                            CDtFontSizeFormatValidationRule validationRuleFormat = io_args.Error.RuleInError as CDtFontSizeFormatValidationRule;
                            if (validationRuleFormat != null)
                            {
                                coercedValue = validationRuleFormat.Coerce(io_args.Error.ErrorContent.ToString());
                            }
                        }

                        CDtPrintSettingsBasicItemData item = new CDtPrintSettingsBasicItemData();
                        item.Selected = true;
                        // With no coerced value, the size loaded when the dialog opened comes
                        // back: an original 12 makes the box show "12" in the current culture's
                        // format.
                        if (string.IsNullOrEmpty(coercedValue))
                        {
                            item.Name = Convert.ToString(m_prevFontSize, System.Globalization.CultureInfo.CurrentCulture);
                        }
                        else
                        {
                            item.Name = coercedValue;
                        }

                        // The corrected item is pushed into the control data so that the box shows
                        // it instead of the rejected text.
                        SettingsData.FontSize.CoerceSelectItem(item);

                        // The next okButtonClickHandler call consumes this flag and returns
                        // without saving; the flag stays set until such a click.
                        this.m_isError = true;

                        //recover from validation error
                        Action action = new Action(recoverFromValidationError);
                        // BeginInvoke queues the refocus to run after the current validation and
                        // event handling have finished, rather than inside them.
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, action);
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + CDtFormatLogDefine.LOG_CLASS_NAME_METHOD_NAME_SUFFIX + "sizeComboValidateEventHandler",
                    string.Format(CultureInfo.CurrentCulture, "{0}{1}{2} = {3}", CDtFormatLogDefine.RESULT_PREFIX, 1, CDtFormatLogDefine.RESULT_SUFFIX, io_args));
            }
        }

        /// <summary>
        /// Recover from validation error
        /// </summary>
        private void recoverFromValidationError()
        {
            // Returns keyboard focus to the size box so the user sees the corrected value; there
            // is no catch, only start and end logging.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + CDtFormatLogDefine.LOG_CLASS_NAME_METHOD_NAME_SUFFIX + "recoverFromValidationError");
                this.FontSizeComboBox.Focus();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + CDtFormatLogDefine.LOG_CLASS_NAME_METHOD_NAME_SUFFIX + "recoverFromValidationError");
            }
        }

        /// <summary>
        /// closed event handler
        /// </summary>
        /// <param name="i_sender">sender</param>
        /// <param name="io_args">event args</param>
        private void closedEventHandler(object i_sender, EventArgs io_args)
        {
            // Whatever DialogResult is, the pane's custom colors are handed back to the dialog
            // utility here, where setFontColor reads them on the next show.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + CDtFormatLogDefine.LOG_CLASS_NAME_METHOD_NAME_SUFFIX + "closedEventHandler",
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "{0}{1}{2} = {3} : {4}{5}{6} = {7}",
                        CDtFormatLogDefine.ARGUMENT_PREFIX,
                        1,
                        CDtFormatLogDefine.ARGUMENT_SUFFIX,
                        i_sender,
                        CDtFormatLogDefine.ARGUMENT_PREFIX,
                        2,
                        CDtFormatLogDefine.ARGUMENT_SUFFIX,
                        io_args));
                this.m_dialogUtility.SetCustomColors(this.FontColorPane.CustomColors);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + CDtFormatLogDefine.LOG_CLASS_NAME_METHOD_NAME_SUFFIX + "closedEventHandler",
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "{0}{1}{2} = {3}",
                        CDtFormatLogDefine.RESULT_PREFIX,
                        1,
                        CDtFormatLogDefine.RESULT_SUFFIX,
                        io_args));
            }
        }
        #endregion Method(private)

    }
}
