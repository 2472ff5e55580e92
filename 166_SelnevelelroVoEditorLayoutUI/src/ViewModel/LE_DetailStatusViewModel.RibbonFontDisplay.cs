/*
 * Decides what the detail-mode ribbon's font controls show and whether they are enabled, and
 * applies a font to the in-place text box. GetDisplayFontValue is the entry point: for one font
 * setting (name, size, weight, style or colour) it picks one of five helpers by editing type and
 * selection, and the value it returns depends on the setting: a name string, a size string, a bool
 * for weight or style, or a brush or null for colour. SetTextBoxFontProperties styles the text box
 * from the edited text's properties or, otherwise, from SetFontForCreateTextDisplay. That method
 * resolves the create-text size, name and colour through fallback chains and caches them on
 * DetailRibbonVM, so later calls reuse the cached values. The text-box, table-of-contents and
 * create-text methods log failures and rethrow them as LE_Exception tagged with CLASS_ID and a
 * Method_ID value.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Common.FontManager;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Layout.UI.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Layout.UI.ViewModel
{
    /// <summary>
    /// Class determines the ViewModelBase class for Layout Detail Mode Status Control.
    /// </summary>
    public partial class LE_DetailStatusViewModel : CDtViewModelBase, IDisposable
    {
        #region Class Variables

        /// <summary>
        /// Stores the name of the declaring type.
        /// </summary>
        private static readonly string DeclaringTypeString = MethodBase.GetCurrentMethod().DeclaringType.Name;

        #endregion

        #region Class Methods

        #region Methods to display font values on Ribbon – based on selection state

        /// <summary>
        /// Get the display value on Font.
        /// </summary>
        /// <param name="updatedFontSetting"> the updatedFontSetting in layout ui.</param>
        /// <param name="isFontEnabled">check IsFontEnabled.</param>
        /// <returns> returns the object.</returns>
        private object GetDisplayFontValue(LE_UpdatedFontSetting updatedFontSetting, ref bool isFontEnabled)
        {
            // Decides which source feeds a ribbon font control. The order is: text being edited in
            // AfterEdit or NoEdit, then values the user has set, then a single selected text
            // element, then any other selection. An empty selection or CreateText shows the
            // create-text defaults and disables the control. isFontEnabled is assigned on every
            // path before returning.
            try
            {
                // Every branch below assigns retValue. The value is returned as object, and the
                // ribbon binding must expect the type that matches updatedFontSetting.
                object retValue = null;

                // CreateText takes the no-selection branch even when objects are selected, so the
                // ribbon shows the create-text defaults rather than the selection.
                if ((DetailPageInfoProperty.SelectedObjectIndex.Count != 0) && EditingType != PdfEditingType.CreateText)
                {
                    // Starts as true so the single-text helper only has to clear it. The name and
                    // colour cases of that helper never set it, so those controls stay enabled
                    // unless the name check turns them off.
                    bool isCalculateFontBrushOnEnabled = true;

                    // Check if Currently we are in Create/Edit(Before or After) Mode
                    if (IsCreatingOrEditingText)
                    {
                        // After Edit Mode
                        // In case of After Edit Mode Display Selected Font from the editTextProperties : PdfRichText.
                        if (EditingType == PdfEditingType.EditText ||
                            EditingType == PdfEditingType.EditTextInAGroup)
                        {
                            // Only EditText and EditTextInAGroup return here. Other creating or
                            // editing states fall through to the user-set and selection checks
                            // below.
                            retValue = GetDisplayFontOnEdit(updatedFontSetting);
                            // While text is being edited, every font control is enabled, whatever
                            // the font or the text content.
                            isFontEnabled = true;
                            // Returning early skips the CanDisplayFontValue check, so the edited
                            // text's properties are shown even if the user has also set font
                            // values.
                            return retValue;
                        }
                    }

                    // Setting Font In case Settings are not set in Editing Mode.
                    if (CanDisplayFontValue())
                    {
                        // Once any one of the five "set" flags is true, all five settings are read
                        // from the user-set fields, including the ones the user did not set.
                        retValue = GetDisplayFontOnSetFont(updatedFontSetting);
                        // Values the user has set always leave the control enabled, whatever the
                        // selection holds.
                        isFontEnabled = true;
                    }
                    else
                    {
                        // Handling Single Selected Text Object
                        if (DetailPageInfoProperty.SelectedObjectIndex.Count == 1 &&
                            DetailPageInfoProperty.GetElementTypes()[DetailPageInfoProperty.SelectedObjectIndex[0]] ==
                            PdfElementType.Text)
                        {
                            // Reached only for exactly one selected element whose entry in
                            // GetElementTypes, looked up by its page index, is Text. The type
                            // array must therefore cover every selected index.
                            retValue = GetDisplayFontOnSingleText(updatedFontSetting, ref isCalculateFontBrushOnEnabled);
                            // Copies the helper's verdict. For example, a single empty text object
                            // returns false here for weight, style and name.
                            isFontEnabled = isCalculateFontBrushOnEnabled;
                        }
                        else
                        {
                            // Reached for two or more selected objects, or for one selected
                            // non-text element. Blank or unchecked values are shown, but the
                            // control stays enabled.
                            retValue = GetDisplayFontOnMultipleTexts(updatedFontSetting);
                            // Enabled so that a change the user makes can be applied to the whole
                            // selection.
                            isFontEnabled = true;
                        }
                    }
                }
                else
                {
                    // No Text Element has been selected.
                    retValue = this.GetDisplayFontOnNoSelectedText(updatedFontSetting);
                    // With no selection, or in CreateText, the values are shown only for reference
                    // and the control is disabled.
                    isFontEnabled = false;
                }

                // Reached by every non-edit path. The single-text path may also have cleared
                // isFontEnabled through the ref flag.
                return retValue;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Checks whether any font setting has been set by the user.
        /// </summary>
        /// <returns>A boolean determining whether the set font values are displayed.</returns>
        private bool CanDisplayFontValue()
        {
            // Declared as a nullable bool but always holds a value, so reading .Value below cannot
            // throw.
            bool? canUserSetFont = false;
            try
            {
                canUserSetFont = false;

                // Any one of the five flags is enough. For example, a user who has only picked a
                // colour makes this return true for name, size, weight and style as well.
                if (IsFontNameSet || IsFontSizeSet || IsFontStyleSet || IsFontWeightSet || IsFontColorSet)
                {
                    canUserSetFont = true;
                }
            }
            finally
            {
            }

            return canUserSetFont.Value;
        }

        /// <summary>
        /// Get Display Font Value in case of Editing Mode.
        /// </summary>
        /// <param name="updatedFontSetting">Defines the font settings.</param>
        /// <returns>A Object stores the Font Settings depending upon parameter passed.</returns>
        private object GetDisplayFontOnEdit(LE_UpdatedFontSetting updatedFontSetting)
        {
            // Reads the cached editTextProperties together with the isEditTextBold and
            // isEditTextItalic flags rather than the document. Any setting that has no case
            // returns null.
            try
            {
                object retValue = null;

                switch (updatedFontSetting)
                {
                    case LE_UpdatedFontSetting.Name:
                        retValue = editTextProperties.FontName;
                        break;
                    case LE_UpdatedFontSetting.Size:
                        // Size is handed to the ribbon as text, not as a number.
                        retValue = editTextProperties.FontSize.ToString();
                        break;
                    case LE_UpdatedFontSetting.Weight:
                        // Weight and style come from the separately kept bold and italic flags,
                        // not from a FontStyle value on editTextProperties.
                        retValue = isEditTextBold;
                        break;
                    case LE_UpdatedFontSetting.Style:
                        retValue = isEditTextItalic;
                        break;
                    case LE_UpdatedFontSetting.Color:
                        // Color.FromRgb sets alpha to 255, so the brush is always opaque. For
                        // example, a red of 200, green of 0 and blue of 0 gives an opaque dark
                        // red.
                        retValue = new SolidColorBrush(Color.FromRgb(editTextProperties.TextColor.Red, editTextProperties.TextColor.Green, editTextProperties.TextColor.Blue));
                        break;
                }

                return retValue;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Get Display Font Value in case of Setting Font Mode.
        /// </summary>
        /// <param name="operation">Defines the font settings.</param>
        /// <returns>A Object stores the Font Settings depending upon parameter passed.</returns>
        private object GetDisplayFontOnSetFont(LE_UpdatedFontSetting operation)
        {
            // Returns the user-set fields as they stand. A field the user never set still supplies
            // its current value.
            try
            {
                object retValue = null;

                switch (operation)
                {
                    case LE_UpdatedFontSetting.Name:
                        retValue = fontNameSet;
                        break;
                    case LE_UpdatedFontSetting.Size:
                        // Formatted with the current culture, so the decimal separator matches the
                        // one the ribbon text uses.
                        retValue = fontSizeSet.ToString(CultureInfo.CurrentCulture);
                        break;
                    case LE_UpdatedFontSetting.Weight:
                        retValue = fontWeightSet;
                        break;
                    case LE_UpdatedFontSetting.Style:
                        retValue = fontStyleSet;
                        break;
                    case LE_UpdatedFontSetting.Color:
                        // Builds a new opaque brush on each call from the stored red, green and
                        // blue bytes.
                        retValue = new SolidColorBrush(Color.FromRgb(fontColorSet.Red, fontColorSet.Green, fontColorSet.Blue));
                        break;
                }

                return retValue;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Get Display Font Value in case of single Text Selection.
        /// </summary>
        /// <param name="updatedFontSetting">Defines the font settings.</param>
        /// <param name="isFontEnabled">Setting weather that font will be enabled or not.</param>
        /// <returns>A Object stores the Font Settings depending upon parameter passed.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private object GetDisplayFontOnSingleText(LE_UpdatedFontSetting updatedFontSetting, ref bool isFontEnabled)
        {
            // Fetches the text properties from the document model every time it is called, so each
            // refreshed setting triggers its own lookup.
            try
            {
                object retValue = null;
                PdfRichText editProperties;

                // The lookup uses the current page index and the first, and only, selected object
                // index. It runs on the document model's task scheduler.
                editProperties = LE_GetEditTextPropertiesCommand.GetEditTextPropertiesCommand(
                                        this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex,
                                        this.DetailPageInfoProperty.SelectedObjectIndex[0],
                                        this.CommonViewModel.PDFModel,
                                        ((CDtOutputDocumentViewModel)this.CommonStatusViewModel.DocumentViewModel).DocumentModel.TaskScheduler);

                switch (updatedFontSetting)
                {
                    case LE_UpdatedFontSetting.Name:
                        // A name beginning with "@", or text that is null or empty, disables the
                        // name control. The name may still be shown below.
                        if (editProperties.FontName.StartsWith("@", StringComparison.OrdinalIgnoreCase) ||
                            editProperties.Text == null || editProperties.Text.Length == 0)
                        {
                            isFontEnabled = false;
                        }

                        // A font that is not in SupportedFontNames is shown as an empty string, so
                        // the combo box shows no entry.
                        if (!this.SupportedFontNames.Contains(editProperties.FontName))
                        {
                            retValue = string.Empty;
                        }
                        else
                        {
                            retValue = editProperties.FontName;
                        }

                        break;
                    case LE_UpdatedFontSetting.Size:
                        retValue = editProperties.FontSize.ToString();
                        break;
                    case LE_UpdatedFontSetting.Weight:
                        // Unchecked by default. It becomes checked only for a Bold or BoldItalic
                        // style.
                        retValue = false;
                        try
                        {
                            // The font manager decides whether bold can be chosen for this font.
                            // Any exception it throws is swallowed, which leaves isFontEnabled as
                            // the caller passed it, normally true.
                            isFontEnabled = CDtFontManager.IsBoldSelectable(editProperties.FontName.ToString(CultureInfo.InvariantCulture));
                        }
                        catch
                        {
                        }

                        if (editProperties.FontStyle == PdfFontStyle.Bold || editProperties.FontStyle == PdfFontStyle.BoldItalic)
                        {
                            retValue = true;
                        }

                        // These checks run after the font-manager result, so they override it.
                        // Empty text disables the button but keeps the checked state.
                        if (editProperties.Text == null || editProperties.Text.Length == 0)
                        {
                            isFontEnabled = false;
                        }
                        else if (!this.SupportedFontNames.Contains(editProperties.FontName))
                        {
                            // An unsupported font both disables the button and clears the check.
                            // For example, a Bold run in an unlisted font shows as unchecked and
                            // disabled.
                            isFontEnabled = false;
                            retValue = false;
                        }

                        break;
                    case LE_UpdatedFontSetting.Style:
                        // Mirrors the weight case with Italic and BoldItalic and uses the italic
                        // selectability check.
                        retValue = false;
                        try
                        {
                            // As with bold, an exception from the font manager leaves the enabled
                            // flag unchanged.
                            isFontEnabled = CDtFontManager.IsItalicSelectable(editProperties.FontName.ToString(CultureInfo.InvariantCulture));
                        }
                        catch
                        {
                        }

                        if (editProperties.FontStyle == PdfFontStyle.Italic || editProperties.FontStyle == PdfFontStyle.BoldItalic)
                        {
                            retValue = true;
                        }

                        // Empty text disables the button first. Otherwise an unsupported font
                        // disables it and clears the check.
                        if (editProperties.Text == null || editProperties.Text.Length == 0)
                        {
                            isFontEnabled = false;
                        }
                        else if (!this.SupportedFontNames.Contains(editProperties.FontName))
                        {
                            isFontEnabled = false;
                            retValue = false;
                        }

                        break;
                    case LE_UpdatedFontSetting.Color:
                        // Colour is shown for any single text element, even an empty one or one in
                        // an unsupported font, and it leaves isFontEnabled untouched.
                        retValue = new SolidColorBrush(Color.FromRgb(editProperties.TextColor.Red, editProperties.TextColor.Green, editProperties.TextColor.Blue));
                        break;
                }

                return retValue;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Get Display Font Value in case of multiple Text Selection.
        /// </summary>
        /// <param name="updatedFontSetting">Defines the font settings.</param>
        /// <returns>A Object stores the Font Settings depending upon parameter passed.</returns>
        private object GetDisplayFontOnMultipleTexts(LE_UpdatedFontSetting updatedFontSetting)
        {
            try
            {
                // No single value is read from the selection. The blank values below are returned
                // instead.
                object retValue = null;

                switch (updatedFontSetting)
                {
                    case LE_UpdatedFontSetting.Name:
                        retValue = string.Empty;
                        break;
                    case LE_UpdatedFontSetting.Size:
                        retValue = string.Empty;
                        // Side effect: marks the size box as blank, in addition to returning an
                        // empty string.
                        this.IsFontSizeBlank = true;
                        break;
                    case LE_UpdatedFontSetting.Weight:
                    case LE_UpdatedFontSetting.Style:
                        retValue = false;
                        break;
                    case LE_UpdatedFontSetting.Color:
                        // A null colour gives the colour control no brush to show.
                        retValue = null;
                        break;
                }

                return retValue;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Get Display Font Value in case of No Text Element Selected.
        /// </summary>
        /// <param name="operation">Defines the font settings.</param>
        /// <returns>A Object stores the Font Settings depending upon parameter passed.</returns>
        private object GetDisplayFontOnNoSelectedText(LE_UpdatedFontSetting operation)
        {
            try
            {
                // These are the create-text defaults held by CommonViewModel. No model call is
                // made here.
                LE_FontSettingForCreateText setFont;

                setFont = this.CommonViewModel.FontSettingForCreateText;

                object retValue = null;

                switch (operation)
                {
                    case LE_UpdatedFontSetting.Name:
                        retValue = setFont.FontName;
                        break;
                    case LE_UpdatedFontSetting.Size:
                        // Formatted with the current culture, like the user-set size.
                        retValue = setFont.FontSize.ToString(CultureInfo.CurrentCulture);
                        // Side effect: each refresh of the size with no selection clears
                        // IsFontSizeUpdated on the work pane.
                        this.DetailWorkPaneViewModel.IsFontSizeUpdated = false;
                        break;
                    case LE_UpdatedFontSetting.Weight:
                        retValue = setFont.IsBold;
                        break;
                    case LE_UpdatedFontSetting.Style:
                        retValue = setFont.IsItalic;
                        break;
                    case LE_UpdatedFontSetting.Color:
                        // Returned as stored, with no new brush made, unlike the other colour
                        // paths.
                        retValue = setFont.Color;
                        break;
                }

                return retValue;
            }
            finally
            {
            }
        }
        #endregion

        /// <summary>
        /// Method to set textbox properties.
        /// </summary>
        private void SetTextBoxFontProperties()
        {
            try
            {
                // Copies the view model's Text into the box before styling, so the new font
                // applies to the current text.
                this.textBox.Text = this.Text;
                // Only the horizontal scale is used. It scales the font size below.
                this.fontScaleSize = WorkPaneManager.ScaleOle.ScaleX;

                double textBasedFontSize;
                string textBasedFontName;
                bool textBasedFontStyle, textBasedFontWeight;
                SolidColorBrush textBasedFontBrush;

                // Edit modes use the properties of the text being edited. Every other mode uses
                // the create-text values, which also enables the five ribbon font controls.
                if (EditingType == PdfEditingType.EditText ||
                    EditingType == PdfEditingType.EditTextInAGroup)
                {
                    // Reads .Value directly, so this path needs editTextProperties.FontSize to
                    // hold a value.
                    textBasedFontSize = editTextProperties.FontSize.Value;
                    textBasedFontName = editTextProperties.FontName;
                    textBasedFontStyle = this.isEditTextItalic;
                    textBasedFontWeight = this.isEditTextBold;
                    textBasedFontBrush = new SolidColorBrush(Color.FromRgb(editTextProperties.TextColor.Red,
                                                       editTextProperties.TextColor.Green, editTextProperties.TextColor.Blue));
                }
                else
                {
                    // Passing true here sets all five ribbon enable flags to true as a side
                    // effect.
                    this.SetFontForCreateTextDisplay(out textBasedFontSize, out textBasedFontName,
                                                 out textBasedFontWeight, out textBasedFontStyle, out textBasedFontBrush, true);
                }

                // Converts points to on-screen units and applies the zoom. For example, a size of
                // 12 at a scale of 1.5 gives 12 × PIXEL_PER_INCH ÷ POINTS_PER_INCH × 1.5, rounded
                // to two decimal places.
                textBox.FontSize = Math.Round(textBasedFontSize * PIXEL_PER_INCH / POINTS_PER_INCH * fontScaleSize, 2);
                textBox.FontStyle = textBasedFontStyle ? FontStyles.Italic : FontStyles.Normal;
                textBox.FontWeight = textBasedFontWeight ? FontWeights.Bold : FontWeights.Normal;
                // A new FontFamily is built from the name string on each call.
                textBox.FontFamily = new FontFamily(textBasedFontName);
                textBox.Foreground = textBasedFontBrush;
                // Weighted sum of the text colour's green, red and blue channels. Only when it
                // reaches TEXTBOXBACKGROUNDLIMIT is the background replaced.
                if (((textBasedFontBrush.Color.G * GREENBRIGHTNESS) +
                    (textBasedFontBrush.Color.R * REDBRIGHTNESS) + (textBasedFontBrush.Color.B * BLUEBRIGHTNESS)) >= TEXTBOXBACKGROUNDLIMIT)
                {
                    // Otherwise the box keeps its existing background. TryFindResource looks the
                    // brush up by its key among the application resources.
                    textBox.Background = (SolidColorBrush)Application.Current.TryFindResource("DefaultColor");
                }
            }
            catch (LE_Exception exp)
            {
                // An LE_Exception is only logged and rethrown, so it is not wrapped a second time.
                LE_Defines.LogErrorException(exp);
                throw;
            }
            catch (Exception exp)
            {
                LE_Defines.LogErrorException(exp);
                // Any other exception is wrapped with this class's ID and this method's ID, and
                // WorkPaneManager.IsOleOpen is passed as the last argument.
                throw new LE_Exception(CLASS_ID, (int)Method_ID.SetTextBoxFontProperties, exp, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Sets the indices of the all text objects that are ToC items.
        /// </summary>
        /// <param name="objIdxs">An array of integers that contains the text object indices.</param>
        public void SetToCObjectIndexes(int[] objIdxs)
        {
            try
            {
                // Stores the caller's array reference as given, without copying it. Null is
                // accepted.
                tocObjIdxs = objIdxs;
            }
            catch (Exception exp)
            {
                // Here every exception type is logged and wrapped. LE_Exception gets no separate
                // rethrow.
                LE_Defines.LogErrorException(exp);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.SetToCObjectIndexes, exp, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Set Fonts in Ribbon for Creating Text.
        /// </summary>
        /// <param name="o_FontSize">Current fond Size</param>
        /// <param name="o_FontName">Current Font Name</param>
        /// <param name="o_isBold">flag which tell whether the text is bold.</param>
        /// <param name="o_isItalic">flag which tell whether the text is Italic.</param>
        /// <param name="o_FontColor">Current Font color.</param>
        /// <param name="isCreateText">flag which tell whether the font controls are enabled.</param>
        internal void SetFontForCreateTextDisplay(
                                                 out double o_FontSize,
                                                 out string o_FontName,
                                                 out bool o_isBold,
                                                 out bool o_isItalic,
                                                 out System.Windows.Media.SolidColorBrush o_FontColor,
                                                 bool isCreateText)
        {
            try
            {
                // NaN on the ribbon marks a size that has not yet been resolved. Once a size is
                // resolved it is written back, so the fallback chain runs only once.
                if (double.IsNaN(DetailRibbonVM.FontSize))
                {
                    if (CommonViewModel.FontSettingForCreateText != null)
                    {
                        // First choice: the create-text font settings.
                        o_FontSize = CommonViewModel.FontSettingForCreateText.FontSize;
                    }
                    else
                        if (CommonViewModel.EnvSettings != null)
                    {
                        // Second choice: the environment settings, cast to LE_DetailSettings. Any
                        // other settings type throws, and the catch below wraps the exception.
                        o_FontSize = ((LE_DetailSettings)CommonViewModel.EnvSettings).FontSettings.Size;
                    }
                    else
                    {
                        // Last resort when neither settings object exists: 10.
                        o_FontSize = 10d;
                    }

                    // Caches the resolved size, so later calls take the else branch until the
                    // ribbon size is reset to NaN.
                    DetailRibbonVM.FontSize = o_FontSize;
                }
                else
                {
                    o_FontSize = DetailRibbonVM.FontSize;
                }

                // A null, empty or whitespace-only ribbon name triggers the same fallback chain as
                // the size.
                if (string.IsNullOrWhiteSpace(DetailRibbonVM.CurrentFontName))
                {
                    if (CommonViewModel.FontSettingForCreateText != null)
                    {
                        o_FontName = CommonViewModel.FontSettingForCreateText.FontName;
                    }
                    else
                        if (CommonViewModel.EnvSettings != null)
                    {
                        o_FontName = ((LE_DetailSettings)CommonViewModel.EnvSettings).FontSettings.Name.Font;
                    }
                    else
                    {
                        // Looks up a string resource by key. The "as" cast gives null if the key
                        // is missing or the value is not a string.
                        o_FontName = Application.Current.TryFindResource("GL_DON_2001_0029") as string;
                        if (string.IsNullOrEmpty(o_FontName))
                        {
                            // Asks the document model for its default font. An empty result falls
                            // back to "Arial".
                            o_FontName = LE_GetDefaultFontCommand.GetDefaultFontCommand(CommonViewModel.PDFModel, CommonViewModel.TaskScheduler);
                            if (string.IsNullOrEmpty(o_FontName))
                            {
                                o_FontName = "Arial";
                            }
                        }
                    }

                    // The name is first normalised to its invariant-culture form and then
                    // converted to the current culture's name, so the ribbon shows the local name.
                    o_FontName = CDtFontManager.ConvertInvariantCultureFontName(o_FontName);
                    o_FontName = CDtFontManager.GetCurentCultureFontName(o_FontName);

                    // Only newly resolved names are converted and cached. A name already on the
                    // ribbon is returned unchanged.
                    DetailRibbonVM.CurrentFontName = o_FontName;
                }
                else
                {
                    o_FontName = DetailRibbonVM.CurrentFontName;
                }

                // Italic and bold are always taken from the create-text settings and are not
                // cached on the ribbon.
                o_isItalic = CommonViewModel.FontSettingForCreateText.IsItalic;
                o_isBold = CommonViewModel.FontSettingForCreateText.IsBold;

                if (DetailRibbonVM.CurrentFontColor == null)
                {
                    // Used only by the environment-settings and final fallback branches.
                    System.Drawing.Color setFontColor = new System.Drawing.Color();
                    if (CommonViewModel.FontSettingForCreateText != null)
                    {
                        // The create-text brush is returned as it is and becomes the cached ribbon
                        // colour.
                        o_FontColor = CommonViewModel.FontSettingForCreateText.Color;
                    }
                    else
                        if (CommonViewModel.EnvSettings != null)
                    {
                        // Parses an HTML colour string from the environment settings. For example,
                        // "#FF0000" gives R=255, G=0 and B=0, and only these three channels are
                        // kept.
                        setFontColor = System.Drawing.ColorTranslator.FromHtml(((LE_DetailSettings)CommonViewModel.EnvSettings).FontSettings.Color);
                        o_FontColor = new System.Windows.Media.SolidColorBrush(Color.FromRgb(setFontColor.R, setFontColor.G, setFontColor.B));
                    }
                    else
                    {
                        // FromArgb with three arguments takes red, green and blue, so this
                        // fallback is opaque white.
                        setFontColor = System.Drawing.Color.FromArgb(255, 255, 255);
                        o_FontColor = new System.Windows.Media.SolidColorBrush(Color.FromRgb(setFontColor.R, setFontColor.G, setFontColor.B));
                    }

                    // Caches the colour, so the fallback chain runs only while the ribbon colour
                    // is null.
                    DetailRibbonVM.CurrentFontColor = o_FontColor;
                }
                else
                {
                    // Each call returns a new opaque brush made from the cached RGB values, so the
                    // caller never gets the cached instance itself.
                    o_FontColor = new System.Windows.Media.SolidColorBrush(Color.FromRgb(DetailRibbonVM.CurrentFontColor.Color.R, DetailRibbonVM.CurrentFontColor.Color.G
                         , DetailRibbonVM.CurrentFontColor.Color.B));
                }

                // The five ribbon font controls are enabled or disabled together according to
                // isCreateText.
                this.IsFontSizeEnabled = isCreateText;
                this.IsFontNameEnabled = isCreateText;
                this.IsFontItalicEnabled = isCreateText;
                this.IsFontBoldEnabled = isCreateText;
                this.IsFontColorEnabled = isCreateText;
            }
            catch (Exception exp)
            {
                LE_Defines.LogErrorException(exp);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.SetFontForCreateTextDisplay, exp, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
        }
        #endregion

        #region Method Identifiers

        /// <summary>
        /// Identifiers of the methods used when reporting errors.
        /// </summary>
        private enum Method_ID : int
        {
            /// <summary>
            /// Each value is cast to int and passed with CLASS_ID to LE_Exception, so a logged
            /// error identifies the method by number. Renumbering changes the code reported for
            /// that method.
            /// </summary>
            AddObjectIndex = 0,
            AlignObjects = 1,
            BottomAlign = 2,
            BringForward = 3,
            bringForwardCommandExecute = 4,
            BringToFront = 5,
            bringToFrontCommandExecute = 6,
            CenterAlign = 7,
            ChangeObjectZOrder = 8,
            CloseDetailMode = 9,
            commonStatusViewModelPropertyChangedEventHandler = 10,
            CopyObjects = 11,
            CreateText = 12,
            CreateTextBox = 13,
            CreateTextCommand = 14,
            CutObjects = 15,
            DeleteObjects = 16,
            DeselectAllObjects = 17,
            DetermineTextObjectBound = 18,
            EditText = 19,
            EditTextCommand = 20,
            ElemBoundsToScaleGrid = 21,
            FinalizeTextBox = 22,
            GetObjectInfos = 23,
            GetRecognizedFontFamily = 24,
            GroupObjects = 25,
            groupObjectsCommandExecute = 26,
            HandleUneditableText = 27,
            InitializeObjects = 28,
            IsFontSupported = 29,
            IsStringUnchangeable = 30,
            IsTextSet = 31,
            IsZeroBounds = 32,
            LE_DetailStatusViewModel = 33,
            LeftAlign = 34,
            MiddleAlign = 35,
            MoveCopyObjectsCommand = 36,
            MoveObjectsCommand = 37,
            MoveObjectsOnKeyCommand = 38,
            ObjectInfoToDetailPageInfo = 39,
            PasteObjects = 40,
            PerformTextCommand = 41,
            PostUndoRedoVMUpdates = 42,
            RemoveObjectIndex = 43,
            RemoveTextBox = 44,
            RightAlign = 45,
            RotateTextBox = 46,
            SelectAllObjects = 47,
            selectAllObjectsCommandExecute = 48,
            SendBackward = 49,
            sendBackwardCommandExecute = 50,
            SendToBack = 51,
            sendToBackCommandExecute = 52,
            SetCreateTextBoxPosition = 53,
            SetEditTextBoxPosition = 54,
            SetPerpendicularTextBoxMaxWidth = 55,
            SetPropertyChangedEventHandler = 56,
            SetSlantedTextBoxMaxWidth = 57,
            SetTextBoxFontProperties = 58,
            SetTextBoxLimits = 59,
            SophisticatedMerge = 60,
            TopAlign = 61,
            UngroupObjects = 62,
            ungroupObjectsCommandExecute = 63,
            UnsetPropertyChangedEventHandler = 64,
            UpdateTextFontColor = 65,
            UpdateTextFontName = 66,
            UpdateTextFontSize = 67,
            UpdateTextFontStyle = 68,
            get_BringForwardCommand = 69,
            get_BringToFrontCommand = 70,
            get_CommonStatusViewModel = 71,
            get_CommonViewModel = 72,
            get_CopyObjectsCommand = 73,
            get_CurrentPageIndex = 74,
            set_CurrentPageIndex = 75,
            get_CutObjectsCommand = 76,
            get_DeleteObjectsCommand = 77,
            get_DetailPageInfoProperty = 78,
            set_DetailPageInfoProperty = 79,
            get_DetailRibbonVM = 80,
            get_DetailWorkPaneViewModel = 81,
            get_EditingType = 82,
            get_EditorParameter = 83,
            get_FontStyleToggleButton = 84,
            set_FontStyleToggleButton = 85,
            get_FontWeightToggleButton = 86,
            set_FontWeightToggleButton = 87,
            get_GroupObjectsCommand = 88,
            get_HasGroupedObjects = 89,
            set_HasGroupedObjects = 90,
            get_HasMultipleSelectedObjects = 91,
            set_HasMultipleSelectedObjects = 92,
            get_HasObjectOnCurrentPage = 93,
            set_HasObjectOnCurrentPage = 94,
            get_HasSelectedObject = 95,
            set_HasSelectedObject = 96,
            get_HasSelectedObjectVisible = 97,
            set_HasSelectedObjectVisible = 98,
            get_HasSelectedTextObject = 99,
            set_HasSelectedTextObject = 100,
            get_ImageHeight = 101,
            get_ImageWidth = 102,
            get_IsFontBoldChecked = 103,
            set_IsFontBoldChecked = 104,
            get_IsFontBoldEnabled = 105,
            set_IsFontBoldEnabled = 106,
            get_IsFontChanged = 107,
            set_IsFontChanged = 108,
            get_IsFontColorEnabled = 109,
            set_IsFontColorEnabled = 110,
            get_IsFontItalicChecked = 111,
            set_IsFontItalicChecked = 112,
            get_IsFontItalicEnabled = 113,
            set_IsFontItalicEnabled = 114,
            get_IsFontNameEnabled = 115,
            set_IsFontNameEnabled = 116,
            get_IsFontSizeChanged = 117,
            set_IsFontSizeChanged = 118,
            get_IsFontSizeEnabled = 119,
            set_IsFontSizeEnabled = 120,
            set_IsFontNameSet = 121,
            set_IsFontSizeSet = 122,
            set_IsFontWeightSet = 123,
            set_IsFontStyleSet = 124,
            set_IsFontColorSet = 125,
            get_IsFontNameSet = 126,
            get_IsFontSizeSet = 127,
            get_IsFontWeightSet = 128,
            get_IsFontStyleSet = 129,
            get_IsFontColorSet = 130,
            get_MenuItem = 131,
            set_MenuItem = 132,
            get_PasteObjectsCommand = 133,
            get_PDFModel = 134,
            get_RectBrush = 135,
            set_RectBrush = 136,
            get_SelectAllObjectsCommand = 137,
            get_SendBackwardCommand = 138,
            get_SendToBackCommand = 139,
            get_SeparatorItem = 140,
            set_SeparatorItem = 141,
            set_SupportedFontNames = 142,
            get_SupportedFontNames = 143,
            get_Text = 144,
            set_Text = 145,
            get_UngroupObjectsCommand = 146,
            get_WorkPaneManager = 147,
            get_Zoom = 148,
            set_Zoom = 149,
            /// <summary>
            /// From here on, identifiers are appended after the alphabetical block, so their
            /// numbers follow no name order.
            /// </summary>
            UntoggleCreateTextButton = 150,
            get_IsCreateTextEnabled = 151,
            set_IsCreateTextEnabled = 152,
            get_IsCreatingText = 153,
            set_IsCreatingText = 154,
            get_IsTextUneditable = 155,
            set_IsTextUneditable = 156,
            UpdateTextObjectCount = 157,
            ungroupObjectsCanExecute = 158,
            sendToBackCanExecute = 159,
            sendBackwardCanExecute = 160,
            selectAllObjectsCanExecute = 161,
            groupObjectsCanExecute = 162,
            bringToFrontCanExecute = 163,
            bringForwardCanExecute = 164,
            get_IsMoreThanFontChangeLimit = 165,
            get_InitialDefaultFont = 166,
            set_InitialDefaultFont = 167,
            GetDefaultFont = 168,
            SetDefaultFont = 169,
            GetBinderPages = 170,
            IsBinderPage = 171,
            UpdateTextFontWeight = 172,
            SetToCObjectIndexes = 173,
            SetFontForCreateTextDisplay = 174,
            UpdateFontSettings = 175,
            UpdateEditTextStyle = 176,
            ReselectEditTextObject = 177,
            ClearNestedGroupCount = 178,
            get_IsMoreThanFontChangeLimitMessageDisplayed = 179,
            set_IsMoreThanFontChangeLimitMessageDisplayed = 180,
            CanLaunchDetailMode = 181,
        }

        #endregion
    }
}
