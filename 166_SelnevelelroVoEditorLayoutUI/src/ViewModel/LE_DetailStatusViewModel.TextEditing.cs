/*
 * Creates and edits text objects in the detail view by overlaying an LE_TextBox on
 * DetailFrameworkGrid, sizing it to the page, and committing the typed result as a PDF model
 * command. CreateText or EditText sets EditingType and builds the box through CreateTextBox.
 * FinalizeTextBox then commits through IsTextSet, which calls PerformTextCommand, which runs
 * CreateTextCommand or EditTextCommand, and it reselects the result afterwards. These methods
 * share several fields: textBox, Text, EditingType, textEditIndex, the two edit property sets and
 * the font-name-changed flags. FinalizeTextBox's finally block resets most of them. Nearly every
 * method logs an LE_Exception and rethrows it, and wraps any other exception in a new LE_Exception
 * tagged with its own Method_ID.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Common.FontManager;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Layout.UI.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Layout.UI.ViewModel
{
    /// <summary>
    /// Create/Edit text class
    /// </summary>
    public partial class LE_DetailStatusViewModel : CDtViewModelBase, IDisposable
    {
        #region Text update command
        /// <summary>
        /// Perform text edit command
        /// </summary>
        /// <exception cref="LE_Exception">Raised when error occurs</exception>
        private void EditTextCommand()
        {
            // An LE_Exception is always logged and closes the text box. It leaves this method only
            // when its inner PDF model error carries an unhandled code. Other exceptions are
            // wrapped and rethrown.
            try
            {
                this.detailMode.DetailWorkPaneViewModel.RevertUngroupedObjects();
                // The ribbon size is read only when FinalizeTextBox flagged a size change;
                // otherwise editTextProperties keeps the size loaded in EditText.
                if (this.IsFontSizeChanged)
                {
                    double fontSize = this.DetailRibbonVM.ParsedFontSize;
                    // When ParsedFontSize is NaN, the create-text default size is used instead.
                    // With a default of 12, the edited text gets size 12.
                    if (double.IsNaN(this.DetailRibbonVM.ParsedFontSize))
                    {
                        fontSize = this.CommonViewModel.FontSettingForCreateText.FontSize;
                    }

                    this.editTextProperties.FontSize = fontSize;
                }

                PdfFontStyle fontStyle;
                // Folds the two flags into one PdfFontStyle: both set gives BoldItalic, only bold
                // gives Bold, only italic gives Italic, and neither gives Regular. EditText seeded
                // the flags from the object's original style.
                if (this.isEditTextBold && this.isEditTextItalic)
                {
                    fontStyle = PdfFontStyle.BoldItalic;
                }
                else if (this.isEditTextBold)
                {
                    fontStyle = PdfFontStyle.Bold;
                }
                else if (this.isEditTextItalic)
                {
                    fontStyle = PdfFontStyle.Italic;
                }
                else
                {
                    fontStyle = PdfFontStyle.Regular;
                }

                // The model is touched only if text, font name, size, colour or style differs from
                // the values read in EditText. With no difference, no command runs and nothing is
                // added to undo.
                if ((this.originalEditTextProperties.Text != this.Text)
                    || (this.originalEditTextProperties.FontName != this.editTextProperties.FontName)
                    || (this.originalEditTextProperties.FontSize != this.editTextProperties.FontSize)
                    || (this.originalEditTextProperties.TextColor != this.editTextProperties.TextColor)
                    || (this.originalEditTextProperties.FontStyle != fontStyle))
                {
                    // The command gets the current page, the edited object index, the group
                    // indexes and the page's object count as it was before the edit.
                    var command = new LE_SetEditTextStringCommand(
                        this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex,
                        this.textEditIndex,
                        this.targetGroupObjectIndexes,
                        this.CommonViewModel.PDFModel,
                        this.CommonStatusViewModel.DocumentViewModel,
                        "Detail",
                        this.DetailPageInfoProperty.ObjectCount);
                    // The new values are sent as event args. FontSize.Value throws if the size is
                    // empty, and the generic catch wraps that.
                    var eventArgs = new LE_SetEditTextStringEventArgs(
                        this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex,
                        this.Text,
                        this.editTextProperties.FontName,
                        this.editTextProperties.FontSize.Value,
                        this.editTextProperties.TextColor,
                        this.isEditTextBold,
                        this.isEditTextItalic,
                        new int[] { this.textEditIndex }, 
                        this.targetGroupObjectIndexes);
                    // DoAction runs before AddCommand, so a command that throws while applying is
                    // never put on the undo stack.
                    command.DoAction(eventArgs);
                    this.EditorParameter.UndoRedoManager.AddCommand(command);
                    // After applying, the command may report a different font name than requested.
                    // The flag and the stored name are updated so that FinalizeTextBox can show
                    // the replacement message and set the ribbon font.
                    if ((!string.IsNullOrEmpty(command.EditedTextFontName)) && (command.EditedTextFontName != this.editTextProperties.FontName))
                    {
                        this.isFontNameChanged = true;
                        this.editTextProperties.FontName = command.EditedTextFontName;
                    }
                }
                else
                {
                    // When nothing changed, a pending font-name flag is dropped, so
                    // FinalizeTextBox shows no replacement message.
                    if (this.isFontNameChanged)
                    {
                        this.isFontNameChanged = false;
                    }
                }

                // Style flags are cleared after every commit; EditText sets them again for the
                // next object.
                this.isEditTextBold = false;
                this.isEditTextItalic = false;

                // Text emptied during editing closes the box and clears the selection after the
                // command path has run.
                if (string.IsNullOrEmpty(this.Text))
                {
                    this.isFontNameChanged = false;
                    this.RemoveTextBox();
                    this.DeselectAllObjects(null);
                }
            }
            catch (FormatException)
            {
                // Convert vale to original font size
                this.DetailRibbonVM.FontSize = this.DetailRibbonVM.PrevFontSize;
            }
            catch (LE_Exception ex)
            {
                // The text box is closed before the error is inspected, so the user is never left
                // in the edit box after a failed edit.
                LE_Defines.LogErrorException(ex);
                this.RemoveTextBox();
                // Two error codes, CPDF_ERR_INVALID_FONT and CPDF_ERR_NO_GLYPH, are handled the
                // same way: a message is shown, the ribbon font goes back to PrevFontName and the
                // substitution flag is cleared. An LE_Exception without a PDF model inner error is
                // logged and ends here.
                if (ex.InnerException is CDtPdfModelException)
                {
                    const string CPDF_ERR_INVALID_FONT = "255";
                    const string CPDF_ERR_NO_GLYPH = "244";
                    string errorCode = ((CDtPdfModelException)ex.InnerException).CpdflErrorCode;
                    if (errorCode == CPDF_ERR_INVALID_FONT)
                    {
                        // GL_DON_0100_0006=Character is not available in the selected font.
                        LE_MessageBox.ShowMessage("GL_DON_0100_0006", LE_DetailStatusViewModel.CLASS_ID, 66);

                        // return if can not add text selected font  
                        this.DetailRibbonVM.SetCurrentFontName(this.DetailRibbonVM.PrevFontName);
                        this.isFontNameChanged = false;
                    }
                    else if (errorCode == CPDF_ERR_NO_GLYPH)
                    {
                        // GL_DON_0100_0010=Character is not available in the selected font.
                        LE_MessageBox.ShowMessage("GL_DON_0100_0010", LE_DetailStatusViewModel.CLASS_ID, 66);

                        // return if can not add text selected font  
                        this.DetailRibbonVM.SetCurrentFontName(this.DetailRibbonVM.PrevFontName);
                        this.isFontNameChanged = false;
                    }
                    else
                    {
                        // Any other PDF model error code propagates unchanged to FinalizeTextBox's
                        // caller.
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                // The wrapper records this method's id and whether OLE is open; the box is removed
                // before the throw.
                LE_Exception leEx = new LE_Exception(LE_DetailStatusViewModel.CLASS_ID, (int)Method_ID.EditTextCommand, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
                this.RemoveTextBox();
                throw leEx;
            }
            finally
            {
            }
        }
        #endregion Text update command

        #region Member methods: View model
        /// <summary>
        /// Untoggles the create text button or the read only mode of CommonViewModel
        /// </summary>
        /// <exception cref="LE_Exception">Raised when error occurs</exception>
        internal void UntoggleCreateTextButton()
        {
            // Leaves create-text mode and re-enables the create button. RemoveTextBox calls this,
            // so every box removal restores the button.
            try
            {
                this.IsCreatingText = false;
                this.IsCreateTextEnabled = true;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(LE_DetailStatusViewModel.CLASS_ID, (int)Method_ID.UntoggleCreateTextButton, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Remove the ManuscriptTextBox in _textBox and Framework.Children.
        /// </summary>
        /// <exception cref="LE_Exception">Raised when error occurs</exception>
        internal void RemoveTextBox()
        {
            try
            {
                // Removing and nulling the box means any later read of textBox.Text would fail, so
                // FinalizeTextBox must run while the box still exists.
                this.DetailWorkPaneViewModel.DetailFrameworkGrid.Children.Remove(this.textBox);
                this.textBox = null;
                this.UntoggleCreateTextButton();

                // Focus goes back to the work pane only when no font change is pending.
                if (!this.IsFontChanged)
                {
                    CDtUIUtility.SetFocusPane(DtPane.WorkPane);
                }
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(LE_DetailStatusViewModel.CLASS_ID, (int)Method_ID.RemoveTextBox, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Determines whether finalize text is textbox or it is a cancel event
        /// </summary>
        /// <exception cref="LE_Exception"></exception>
        internal void FinalizeTextBox()
        {
            try
            {
                // A ribbon size whose parsed value differs from the displayed FontSize counts as a
                // font change. This forces a commit even when the text is unchanged.
                if (this.DetailRibbonVM.ParsedFontSize != this.DetailRibbonVM.FontSize)
                {
                    this.IsFontSizeChanged = true;
                    this.IsFontChanged = true;
                }

                // For an edit with unchanged text and no font change, the box is discarded, the
                // text font setting is reset and the index is cleared without running any command.
                // The finally block still resets the editing state.
                if (this.Text == this.textBox.Text)
                {
                    if((this.EditingType == PdfEditingType.EditText) || (this.EditingType == PdfEditingType.EditTextInAGroup))
                    {
                        if(!this.IsFontChanged)
                        {
                            this.RemoveTextBox();
                            this.detailMode.DetailWorkPaneViewModel.UpdateTextFontSetting(null);
                            this.textEditIndex = -1;
                            return;
                        }
                    }
                }

                // The typed text is copied into Text before the empty check and the commit,
                // because EditTextCommand and CreateTextCommand read Text rather than the box.
                this.Text = this.textBox.Text;

                // Creating with empty text adds nothing: the box closes and the selection clears.
                if (string.IsNullOrEmpty(this.Text) && this.EditingType == PdfEditingType.CreateText)
                {
                    this.RemoveTextBox();
                    this.DeselectAllObjects(null);
                    return;
                }

                // The object count is captured before the commit. If the edit changes it, the
                // edited object is not reselected, because ObjectHitIndex may no longer point at
                // it.
                int objectCount = this.DetailPageInfoProperty.ObjectCount;
                // IsTextSet either returns true or throws, so this branch runs on every commit
                // that does not raise.
                if (this.IsTextSet())
                {
                    this.RemoveTextBox();
                    // The page objects are reloaded from the model so that selection and bounds
                    // reflect the committed change.
                    Collection<ObjectInfo> newObjects = this.GetObjectInfos();
                    this.InitializeObjects(newObjects);
                    this.DeselectAllObjects(null);
                    if ((this.EditingType == PdfEditingType.EditText) || (this.EditingType == PdfEditingType.EditTextInAGroup))
                    {
                        if (objectCount == this.DetailPageInfoProperty.ObjectCount)
                        {
                            this.ReselectEditTextObject();
                        }

                        this.textEditIndex = -1;

                        if (this.isFontNameChanged)
                        {
                            // The ribbon font follows the substituted name only if the first
                            // selected object is text. That selection is the one
                            // ReselectEditTextObject just made.
                            if (this.DetailPageInfoProperty.GetElementTypes()[this.DetailPageInfoProperty.SelectedObjectIndex[0]] == PdfElementType.Text)
                            {
                                this.DetailRibbonVM.CurrentFontName = this.editTextProperties.FontName;
                            }

                            // GL_DON_0100_0009=This font doesn’t support some glyphs in this text. The replacement was applied automatically.
                            LE_MessageBox.ShowMessage("GL_DON_0100_0009");
                        }

                        // The edited font, size, colour and style become the create-text defaults,
                        // so the next new text matches. Color.FromRgb makes the brush opaque.
                        this.CommonViewModel.FontSettingForCreateText.FontName = this.editTextProperties.FontName;
                        this.CommonViewModel.FontSettingForCreateText.FontSize = this.editTextProperties.FontSize.Value;
                        this.CommonViewModel.FontSettingForCreateText.Color = new SolidColorBrush(Color.FromRgb(this.editTextProperties.TextColor.Red, this.editTextProperties.TextColor.Green, this.editTextProperties.TextColor.Blue));
                        // Reverses the flag folding in EditTextCommand: Bold, Italic and
                        // BoldItalic each set their flags, and Regular or any other style clears
                        // both.
                        switch (this.editTextProperties.FontStyle)
                        {
                            case PdfFontStyle.Bold:
                                this.CommonViewModel.FontSettingForCreateText.IsBold = true;
                                this.CommonViewModel.FontSettingForCreateText.IsItalic = false;
                                break;
                            case PdfFontStyle.Italic:
                                this.CommonViewModel.FontSettingForCreateText.IsBold = false;
                                this.CommonViewModel.FontSettingForCreateText.IsItalic = true;
                                break;
                            case PdfFontStyle.BoldItalic:
                                this.CommonViewModel.FontSettingForCreateText.IsBold = true;
                                this.CommonViewModel.FontSettingForCreateText.IsItalic = true;
                                break;
                            default:
                                this.CommonViewModel.FontSettingForCreateText.IsBold = false;
                                this.CommonViewModel.FontSettingForCreateText.IsItalic = false;
                                break;
                        }
                    }
                    else if ((this.EditingType == PdfEditingType.CreateText) && !string.IsNullOrEmpty(this.Text))
                    {
                        // A created object is taken to be the last element on the page. With 5
                        // element bounds, index 4 is selected and bordered.
                        this.EditingType = PdfEditingType.None;
                        this.AddObjectIndex(this.DetailPageInfoProperty.GetElementBounds().Length - 1);
                        this.detailMode.DetailWorkPaneViewModel.UpdateSelectionBorder(this.DetailPageInfoProperty.GetElementBounds().Length - 1, true);
                        this.detailMode.DetailStatusBarViewModel.UpdateSelectionCount(null);
                        // The created-text substitution flag is cleared in the finally block, so
                        // the message shows once per creation.
                        if (this.isCreatedTextFontNameChanged)
                        {
                            // GL_DON_0100_0009=This font doesn’t support some glyphs in this text. The replacement was applied automatically.
                            LE_MessageBox.ShowMessage("GL_DON_0100_0009");
                        }
                        this.UpdateFontSettings();
                    }
                }
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(LE_DetailStatusViewModel.CLASS_ID, (int)Method_ID.FinalizeTextBox, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                // Runs on every exit, including early returns and exceptions. Width NaN returns
                // the grid to automatic sizing, undoing the fixed width SetTextBoxLimits applies
                // to off-page objects.
                this.EditingType = PdfEditingType.None;
                this.IsFontSizeChanged = false;
                this.isFontNameChanged = false;
                this.isCreatedTextFontNameChanged = false;
                this.detailMode.DetailWorkPaneViewModel.DetailFrameworkGrid.Width = double.NaN;
                this.detailMode.DetailWorkPaneViewModel.DetailFrameworkGrid.UpdateLayout();
                CDtUIUtility.SetFocusPane(DtPane.WorkPane);
                this.DetailWorkPaneViewModel.ChangeCursorMove();
            }
        }

        /// <summary>
        /// Selects the object we just edited and updates the appearance.
        /// </summary>
        /// <exception cref="LE_Exception">Raised when error occurs</exception>
        internal void ReselectEditTextObject()
        {
            try
            {
                // Uses ObjectHitIndex, the same value IsTextSet's finally block copies into
                // textEditIndex, to select the object, draw its border and refresh the status bar
                // count.
                this.AddObjectIndex(this.DetailWorkPaneViewModel.ObjectHitIndex);
                this.detailMode.DetailWorkPaneViewModel.UpdateSelectionBorder(this.DetailWorkPaneViewModel.ObjectHitIndex, true);
                this.detailMode.DetailStatusBarViewModel.UpdateSelectionCount(null);
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(LE_DetailStatusViewModel.CLASS_ID, (int)Method_ID.ReselectEditTextObject, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            }
        }
        #endregion Member methods: View model

        #region Member methods: Create text
        /// <summary>
        /// Creates a text box on the specified location.
        /// and Adds a text 
        /// </summary>
        /// <param name="scaleGridPoint">Points indicating where the textbox should be created</param>
        /// <exception cref="LE_Exception">Raised when error occurs</exception>
        internal void CreateText(Point scaleGridPoint)
        {
            try
            {
                // Text and rotation are cleared, and EditingType is set before CreateTextBox,
                // because CreateTextBox branches on it. Create mode uses an empty initial string,
                // the clicked point and no rotation.
                this.Text = string.Empty;
                this.textRotate = 0;

                this.EditingType = PdfEditingType.CreateText;
                this.CreateTextBox(scaleGridPoint);
                // Search highlights are cleared once the box is open.
                this.CommonViewModel.ClearSearchMatches();
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(LE_DetailStatusViewModel.CLASS_ID, (int)Method_ID.CreateText, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            }
        }
        #endregion Member methods: Create text

        #region Member methods: Edit text
        /// <summary>
        /// Edits the text.
        /// </summary>
        internal void EditText()
        {
            try
            {
                // Font-change and style flags are reset first, so values from a previous edit do
                // not leak into this one.
                this.IsFontChanged = false;
                this.isEditTextBold = false;
                this.isEditTextItalic = false;

                // Reads the properties of object textEditIndex on the current page; the caller
                // must have set that index.
                this.originalEditTextProperties = LE_GetEditTextPropertiesCommand.GetEditTextPropertiesCommand(
                    this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex,
                    this.textEditIndex,
                    this.CommonViewModel.PDFModel,
                    ((CDtOutputDocumentViewModel)this.CommonStatusViewModel.DocumentViewModel).DocumentModel.TaskScheduler);


                //If you have to rewrite the string via command use this.
                this.editTextProperties = this.originalEditTextProperties;

                // Empty text, or a font name starting with "@", makes the object uneditable. The
                // box is closed and a message shown before any font lookup.
                if (this.IsStringUnchangeable())
                {
                    this.HandleUneditableText();
                    return;
                }

                // GetRecognizedFontFamily may replace an unsupported font with a caption font if
                // the user agrees. If the user declines, the original name comes back and editing
                // continues with it.
                string initialFontName = this.editTextProperties.FontName;
                this.editTextProperties.FontName = this.GetRecognizedFontFamily(this.editTextProperties.FontName);

                // No usable font name disables bold and italic, marks the text uneditable and
                // returns before any box is created.
                if (string.IsNullOrEmpty(this.editTextProperties.FontName))
                {
                    this.IsFontBoldEnabled = false;
                    this.IsFontItalicEnabled = false;
                    this.isTextUneditable = true;
                    return;
                }

                // A replaced name is checked again. On failure IsFontSupported has already closed
                // the box and reset the state. On success the original properties take the new
                // name, so EditTextCommand does not count the substitution alone as a change.
                if (initialFontName != this.editTextProperties.FontName)
                {
                    if (!this.IsFontSupported(this.editTextProperties.FontName))
                    {
                        this.IsFontBoldEnabled = false;
                        this.IsFontItalicEnabled = false;
                        this.isTextUneditable = true;
                        return;
                    }
                    //To correct FontName mistake
                    this.originalEditTextProperties.FontName = this.editTextProperties.FontName;
                }

                this.Text = this.editTextProperties.Text;
                this.textRotate = this.editTextProperties.Rotate;

                // Bold and italic are set independently, so BoldItalic turns both on.
                if ((this.editTextProperties.FontStyle == PdfFontStyle.Bold) || (this.editTextProperties.FontStyle == PdfFontStyle.BoldItalic))
                {
                    this.isEditTextBold = true;
                }

                if ((this.editTextProperties.FontStyle == PdfFontStyle.Italic) || (this.editTextProperties.FontStyle == PdfFontStyle.BoldItalic))
                {
                    this.isEditTextItalic = true;
                }

                // Edit mode positions the box from the object's bounds, so CreateTextBox does not
                // use this point on this path.
                Point scaleGridPoint = new Point();
                scaleGridPoint = this.detailMode.DetailWorkPaneViewModel.ScaleStartPoint;
                this.CreateTextBox(scaleGridPoint);

                // The ribbon font name is set from the object only when no substitution was
                // flagged.
                if (!this.isFontNameChanged)
                {
                    this.DetailRibbonVM.CurrentFontName = this.editTextProperties.FontName;
                }

                // FontSize is nullable; an empty size throws here, and the generic catch wraps it.
                double fontSize = this.editTextProperties.FontSize.Value;
                this.DetailRibbonVM.FontSize = fontSize;
                this.IsFontNameEnabled = true;
                this.IsFontSizeEnabled = true;
                this.IsFontBoldChecked = this.isEditTextBold;
                this.IsFontItalicChecked = this.isEditTextItalic;
                // The ribbon colour is built from the text's RGB channels.
                this.DetailRibbonVM.CurrentFontColor = new SolidColorBrush(Color.FromRgb(this.editTextProperties.TextColor.Red, this.editTextProperties.TextColor.Green, this.editTextProperties.TextColor.Blue));
                this.UpdateFontSettings();
                this.CommonViewModel.ClearSearchMatches();
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(LE_DetailStatusViewModel.CLASS_ID, (int)Method_ID.EditText, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                // Vertical scrolling is re-enabled on every exit, including the uneditable early
                // returns.
                this.CommonStatusViewModel.ManuscriptWorkPaneViewModel.CanVerticallyScroll = true;
            }
        }
        #endregion Member methods: Edit text

        #region Member methods: Create/Edit text
        /// <summary>
        /// Gets the default font
        /// </summary>
        /// <returns>font name</returns>
        internal string GetDefaultFont()
        {
            // Returns the model's default font name as reported by the command; errors are logged
            // and rethrown or wrapped.
            string defaultFont = null;
            try
            {
                defaultFont = LE_GetDefaultFontCommand.GetDefaultFontCommand(this.CommonViewModel.PDFModel, ((CDtOutputDocumentViewModel)this.CommonStatusViewModel.DocumentViewModel).DocumentModel.TaskScheduler);
            }
            catch (LE_Exception le)
            {
                LE_Defines.LogErrorException(le);
                throw;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                throw new LE_Exception(LE_DetailStatusViewModel.CLASS_ID, (int)Method_ID.GetDefaultFont, e, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
	        {
            }
            return defaultFont;
        }

        /// <summary>
        /// A null argument makes the method choose a font, while any other value, including empty,
        /// is passed to the model unchanged. The chosen font is the first caption font family name
        /// found in SupportedFontNames. Failing that, it is the first supported name not starting
        /// with "@".
        /// </summary>
        internal void SetDefaultFont(string setFontName)
        {
            try
            {
                string fontName = string.Empty;

                if (setFontName == null)
                {
                    // The family names are copied into an array so they can be scanned in order.
                    var fontNames = new string[SystemFonts.CaptionFontFamily.FamilyNames.Values.Count];

                    SystemFonts.CaptionFontFamily.FamilyNames.Values.CopyTo(fontNames, 0);
                    for (int i = 0; i < fontNames.Length; i++)
                    {
                        if (this.SupportedFontNames.Contains(fontNames[i]))
                        {
                            fontName = fontNames[i];
                            break;
                        }
                    }

                    // If no caption family name is supported, the list order decides. An empty
                    // SupportedFontNames leaves the name empty.
                    if (string.IsNullOrEmpty(fontName))
                    {
                        foreach (string word in this.SupportedFontNames)
                        {
                            if (!word.StartsWith("@", StringComparison.OrdinalIgnoreCase))
                            {
                                fontName = word;
                                break;
                            }
                        }
                    }

                    // The chosen name is converted to its invariant culture form and then to its
                    // current culture form before it is sent to the model.
                    fontName = CDtFontManager.ConvertInvariantCultureFontName(fontName);
                    fontName = CDtFontManager.GetCurentCultureFontName(fontName);
                }
                else
                {
                    fontName = setFontName;
                }

                LE_SetDefaultFontCommand.SetDefaultFontCommand(fontName, this.CommonViewModel.PDFModel, ((CDtOutputDocumentViewModel)this.CommonStatusViewModel.DocumentViewModel).DocumentModel.TaskScheduler);
            }
            catch (LE_Exception le)
            {
                LE_Defines.LogErrorException(le);
                throw;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                throw new LE_Exception(LE_DetailStatusViewModel.CLASS_ID, (int)Method_ID.SetDefaultFont, e, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Called when manuscript web application and AC use supported font or not.
        /// </summary>
        /// <param name="fontName">Font name</param>
        /// <returns>Font is supported or not</returns>
        private bool IsFontSupported(string fontName)
        {
            // Set to false on entry, so the nullable always has a value when the method returns
            // normally.
            bool? isFontSupported = null;
            try
            {
                isFontSupported = false;
                // An unsupported name closes the box, sets EditingType to None and clears the
                // index, so FinalizeTextBox commits nothing. A supported name sets
                // isFontNameChanged, which later triggers the replacement message.
                if (!this.SupportedFontNames.Contains(fontName))
                {
                    this.RemoveTextBox();
                    //Set the EditingType to inactive mode
                    //the Text will not be committed 
                    this.EditingType = PdfEditingType.None;
                    this.textEditIndex = -1;
                }
                else
                {
                    this.isFontNameChanged = true;
                    isFontSupported = true;
                }
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(LE_DetailStatusViewModel.CLASS_ID, (int)Method_ID.IsFontSupported, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            }

            return isFontSupported.Value;
        }

        /// <summary>
        /// Called when manuscript web application determines whether the text is unchangeable.
        /// </summary>
        /// <returns>Returns whether the text is unchangeable.</returns>
        private bool IsStringUnchangeable()
        {
            // The two checks are independent, and either one marks the text unchangeable.
            bool isStringUnchangeable = false;
            try
            {
                if (this.editTextProperties.Text == null ||
                    this.editTextProperties.Text.Length == 0)
                {
                    isStringUnchangeable = true;
                }
                // A null FontName makes StartsWith throw, and the generic catch wraps that.
                if (this.editTextProperties.FontName.StartsWith("@", StringComparison.OrdinalIgnoreCase))
                {
                    isStringUnchangeable = true;
                }

                return isStringUnchangeable;
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(LE_DetailStatusViewModel.CLASS_ID, (int)Method_ID.IsStringUnchangeable, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Called when manuscript web application shows error message to user and returns a recognizable font family.
        /// </summary>
        /// <returns>Returns a recognizable font family.</returns>
        private string GetRecognizedFontFamily(string fontName)
        {
            // The input name is returned unchanged when it is supported, when the user does not
            // answer Yes, or when no caption family name is supported.
            string recognizedFontFamily = null;
            try
            {
                recognizedFontFamily = fontName;
                if (!this.SupportedFontNames.Contains(fontName))
                {
                    var result = LE_MessageBox.ShowMessage("GL_DON_0100_0007");
                    if (result == DtMessageResult.Yes)
                    {
                        // Picks the first caption font family name that appears in
                        // SupportedFontNames.
                        foreach (string fontFamily in SystemFonts.CaptionFontFamily.FamilyNames.Values)
                        {
                            if (this.SupportedFontNames.Contains(fontFamily))
                            {
                                recognizedFontFamily = fontFamily;
                                break;
                            }
                        }
                    }
                }
                return recognizedFontFamily;
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                // This wrapper passes true as its last argument instead of the IsOleOpen value the
                // other methods pass.
                throw new LE_Exception(LE_DetailStatusViewModel.CLASS_ID, (int)Method_ID.GetRecognizedFontFamily, ex, true);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Handles if the text could not be edited, show message according to this
        /// </summary>
        private void HandleUneditableText()
        {
            try
            {
                // Marks the text uneditable and closes the box. It then sets EditingType to None
                // and clears the index, so no commit follows, and finally shows the message.
                this.isTextUneditable = true;
                this.RemoveTextBox();
                this.EditingType = PdfEditingType.None;
                this.textEditIndex = -1;

                // GL_DON_0100_0008 = “Editing this text may lose some property or change appearance so editing is unavailable.”
                LE_MessageBox.ShowMessage("GL_DON_0100_0008", LE_DetailStatusViewModel.CLASS_ID, (int)Method_ID.HandleUneditableText);
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(LE_DetailStatusViewModel.CLASS_ID, (int)Method_ID.HandleUneditableText, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Commits the text if the value is changed. 
        /// However if the value is not changed we do not update the text. 
        /// </summary>
        /// <returns>True if the value has been changed. Otherwise false is returned.</returns>
        private bool IsTextSet()
        {
            bool? isTextSet = null;
            try
            {
                // View updates are allowed again before committing, so the model change can
                // redraw.
                this.CommonStatusViewModel.CanUpdateView = true;
                // The box trims its string only when its text differs from initTextString, the
                // value CreateTextBox recorded.
                if (this.textBox != null && this.initTextString != this.textBox.Text)
                {
                    this.textBox.ClipStringOnFinalize();
                }

                // After the commit, the document is marked as modified and unsaved, and the
                // create/edit flag is cleared.
                this.PerformTextCommand();
                this.WorkPaneManager.IsModified = true;
                this.WorkPaneManager.IsSaved = false;
                this.IsCreatingOrEditingText = false;
                isTextSet = true;
            }
            catch (LE_Exception ex)
            {
                // On failure the box is removed before rethrowing, so a failed commit never leaves
                // it open.
                this.RemoveTextBox();
                isTextSet = false;
                LE_Defines.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                this.RemoveTextBox();
                isTextSet = false;
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(LE_DetailStatusViewModel.CLASS_ID, (int)Method_ID.IsTextSet, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                // Runs on every exit: textEditIndex takes the hit index, which FinalizeTextBox
                // later resets to -1 on the edit path.
                this.textEditIndex = this.detailMode.DetailWorkPaneViewModel.ObjectHitIndex;
            }

            return isTextSet.Value;
        }

        /// <summary>
        /// Determines whether to edit or create text and perform the corresponding text method
        /// </summary>
        private void PerformTextCommand()
        {
            try
            {
                // Only CreateText creates. Any other EditingType, including EditTextInAGroup and
                // None, goes to EditTextCommand.
                if (this.EditingType == PdfEditingType.CreateText)
                {
                    this.CreateTextCommand();
                }
                else
                {
                    this.EditTextCommand();
                }
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(LE_DetailStatusViewModel.CLASS_ID, (int)Method_ID.PerformTextCommand, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Creates the manuscript textbox.
        /// </summary>
        /// <param name="scaleGridPoint">The position at which the text box should be created</param>
        private void CreateTextBox(Point scaleGridPoint)
        {
            // Creates the box, records the initial string, applies the font, adds the box to the
            // grid, then positions it and sets its size limits.
            try
            {
                // Create a new text box with the correct properties.
                this.textBox = new LE_TextBox(this);
                // initTextString is the baseline IsTextSet compares against: empty when creating,
                // the object's original text when editing.
                if (this.EditingType == PdfEditingType.CreateText)
                {
                    this.initTextString = string.Empty;
                }
                else
                {
                    this.initTextString = this.editTextProperties.Text;
                }

                this.SetTextBoxFontProperties();
                this.detailMode.DetailWorkPaneViewModel.DetailFrameworkGrid.Children.Add(this.textBox);
                // UpdateLayout gives the box real ActualWidth and ActualHeight, which the
                // positioning and SetTextBoxLimits read.
                this.detailMode.DetailWorkPaneViewModel.DetailFrameworkGrid.UpdateLayout();

                // Create mode leaves this Rect empty; its limit path never reads the bounds.
                Rect elementBounds = new Rect();
                if (this.EditingType == PdfEditingType.CreateText)
                {
                    this.SetCreateTextBoxPosition(scaleGridPoint);
                    this.SetTextBoxLimits(elementBounds, double.NaN);
                }
                else
                {
                    // Edit mode takes the object's bounds, places and rotates the box to match,
                    // then limits it using that rotation.
                    elementBounds = this.DetermineTextObjectBound();
                    this.SetEditTextBoxPosition(elementBounds, this.textRotate);
                    this.RotateTextBox(this.textRotate);
                    this.SetTextBoxLimits(elementBounds, this.textRotate);
                }

                // Create/edit mode is turned on and the create button disabled until
                // UntoggleCreateTextButton restores it.
                this.IsCreatingOrEditingText = true;
                this.IsCreateTextEnabled = false;
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(LE_DetailStatusViewModel.CLASS_ID, (int)Method_ID.CreateTextBox, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Called when manuscript web application sets textbox limitation corresponding to create/edit text.
        /// </summary>
        /// <param name="textObjectBounds">Text object bounds</param>
        /// <param name="rotate">Text rotation in degrees</param>
        private void SetTextBoxLimits(Rect textObjectBounds, double rotate)
        {
            try
            {
                // The current size becomes the minimum, so the box cannot shrink below its initial
                // size.
                this.textBox.MinWidth = this.textBox.ActualWidth;
                this.textBox.MinHeight = this.textBox.ActualHeight;

                if (this.EditingType == PdfEditingType.CreateText)
                {
                    // Create mode limits width to the space right of the render point minus half
                    // the box. With ImageWidth 800, renderPoint.X 200 and ActualWidth 40,
                    // MaximumWidth is 600 − 20 = 580.
                    Point workpaneRenderPoint = this.renderPoint;
                    this.textBox.MaximumWidth = this.ImageWidth - workpaneRenderPoint.X;
                    this.textBox.MaximumWidth -= this.textBox.ActualWidth / 2;
                }
                else
                {
                    // The object is inside the page only if all four bounds, scaled by ScaleOle,
                    // lie within 0 and ImageWidth or ImageHeight. Any edge past the page marks it
                    // outside.
                    ScaleTransform oleScale = this.WorkPaneManager.ScaleOle;
                    bool isInsidePage = true;
                    if (textObjectBounds.Left * oleScale.ScaleX < 0
                        || textObjectBounds.Right * oleScale.ScaleX > this.ImageWidth
                        || textObjectBounds.Top * oleScale.ScaleY < 0
                        || textObjectBounds.Bottom * oleScale.ScaleY > this.ImageHeight)
                    {
                        isInsidePage = false;
                    }

                    // Rotations that are multiples of ROTATE_90 use the axis-aligned calculation;
                    // all others use the slanted one.
                    if (rotate % ROTATE_90 == 0)
                    {
                        this.SetPerpendicularTextBoxMaxWidth(textObjectBounds, rotate, isInsidePage);
                    }
                    else
                    {
                        this.SetSlantedTextBoxMaxWidth(textObjectBounds, rotate, isInsidePage);
                    }

                    // For an off-page object, the grid is fixed to the box's maximum width;
                    // FinalizeTextBox's finally block resets it to automatic.
                    if (!isInsidePage)
                    {
                        this.detailMode.DetailWorkPaneViewModel.DetailFrameworkGrid.Width = this.textBox.MaximumWidth;
                    }

                    this.detailMode.DetailWorkPaneViewModel.DetailFrameworkGrid.UpdateLayout();
                }
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(LE_DetailStatusViewModel.CLASS_ID, (int)Method_ID.SetTextBoxLimits, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Called when manuscript web application sets maximum width of the slanted textbox.
        /// </summary>
        /// <param name="textObjectBounds">Text object bounds</param>
        /// <param name="rotate">Text values in degree</param>
        /// <param name="isInsidePage">Whether the text object lies inside the page</param>
        private void SetSlantedTextBoxMaxWidth(Rect textObjectBounds, double rotate, bool isInsidePage)
        {
            try
            {
                double originPointX, coefficientX, pageImageWidth, originPointY, coefficientY, pageImageHeight;

                // rotateDegree is 360 minus the rotation. Each band picks the bounds corner the
                // box grows from, the sign of growth along each axis and the edge to measure to.
                // Inside the page that edge is the page width or height, or 0; outside it is a
                // fixed ±4536 in that direction.
                double rotateDegree = 360 - rotate;
                if (rotateDegree > 0 && rotateDegree < ROTATE_90)
                {
                    originPointX = textObjectBounds.Left;
                    coefficientX = 1;
                    pageImageWidth = isInsidePage ? this.CommonStatusViewModel.ManuscriptWorkPaneViewModel.OriginalPageWidth : 4536;
                    originPointY = textObjectBounds.Bottom;
                    coefficientY = -1;
                    pageImageHeight = isInsidePage ? 0 : -4536;
                }
                else if (rotateDegree > ROTATE_90 && rotateDegree < ROTATE_180)
                {
                    originPointX = textObjectBounds.Right;
                    coefficientX = -1;
                    pageImageWidth = isInsidePage ? 0 : -4536;
                    originPointY = textObjectBounds.Bottom;
                    coefficientY = -1;
                    pageImageHeight = isInsidePage ? 0 : -4536;
                    // Each band then folds the angle so the same Sin and Cos formulas serve every
                    // quadrant. The last band's 360 − rotateDegree gives back the original
                    // rotation.
                    rotateDegree = ROTATE_180 - rotateDegree;
                }
                else if (rotateDegree > ROTATE_180 && rotateDegree < ROTATE_270)
                {
                    originPointX = textObjectBounds.Right;
                    coefficientX = -1;
                    pageImageWidth = isInsidePage ? 0 : -4536;
                    originPointY = textObjectBounds.Top;
                    coefficientY = 1;
                    pageImageHeight = isInsidePage ? this.CommonStatusViewModel.ManuscriptWorkPaneViewModel.OriginalPageHeight : 4536;
                    rotateDegree = rotateDegree - ROTATE_180;
                }
                else
                {
                    originPointX = textObjectBounds.Left;
                    coefficientX = 1;
                    pageImageWidth = isInsidePage ? this.CommonStatusViewModel.ManuscriptWorkPaneViewModel.OriginalPageWidth : 4536;
                    originPointY = textObjectBounds.Top;
                    coefficientY = 1;
                    pageImageHeight = isInsidePage ? this.CommonStatusViewModel.ManuscriptWorkPaneViewModel.OriginalPageHeight : 4536;
                    rotateDegree = 360 - rotateDegree;
                }

                // Box height is divided by ScaleX to put it in page units, the same units as the
                // bounds.
                double textBoxHeight = this.textBox.ActualHeight / this.WorkPaneManager.ScaleOle.ScaleX;

                //Set a textbox maximum width so that it does not extend console width
                double maxScaledWidth = originPointX + (coefficientX * (textBoxHeight * Math.Sin((rotateDegree / ROTATE_180) * Math.PI)));
                // The origin is first shifted by the box height's horizontal share (height × sin).
                // The distance from there to the width edge is then scaled to screen units and
                // divided by cos to give a length along the slanted baseline.
                maxScaledWidth = Math.Abs(pageImageWidth - maxScaledWidth);
                maxScaledWidth = maxScaledWidth * this.WorkPaneManager.ScaleOle.ScaleX;
                maxScaledWidth = maxScaledWidth / Math.Cos((rotateDegree / ROTATE_180) * Math.PI);

                // The same is done vertically with height × cos, and the result is divided by sin
                // to give the length along the baseline that reaches the height edge.
                double maxScaledHeight = originPointY + (coefficientY * (textBoxHeight * Math.Cos((rotateDegree / ROTATE_180) * Math.PI)));
                maxScaledHeight = Math.Abs(pageImageHeight - maxScaledHeight);
                maxScaledHeight = maxScaledHeight * this.WorkPaneManager.ScaleOle.ScaleY;
                maxScaledHeight = maxScaledHeight / Math.Sin((rotateDegree / ROTATE_180) * Math.PI);

                // The smaller length wins, so the box meets neither edge. Widths of 300 and 250
                // give a MaximumWidth of 250.
                this.textBox.MaximumWidth = Math.Min(maxScaledWidth, maxScaledHeight);
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(LE_DetailStatusViewModel.CLASS_ID, (int)Method_ID.SetSlantedTextBoxMaxWidth, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            }
        }
        #endregion Member methods: Create/Edit text
    }
}
