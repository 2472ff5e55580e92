/*
 * Applies the ribbon's font edits (name, size, italic, bold and colour) to text in the detail
 * layout view, and sizes, places and rotates the in-place text box used for editing. Each Update
 * method first runs guard clauses. It then either writes into editTextProperties and calls
 * FinalizeTextBox when a text box is open, or builds a command for the selected object indexes,
 * runs DoAction, and on success pushes the command to the undo manager and copies the ribbon state
 * into the defaults for new text. Its finally block reloads the page objects and restores the same
 * selection. The Display methods pull values back from GetDisplayFontValue, and every failure is
 * logged and wrapped in LE_Exception with this method's id.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Layout.UI.Command;

namespace Selnevel.elroVo.Editor.Layout.UI.ViewModel
{
    /// <summary>
    /// This class defines the functions to update the text properties.
    /// </summary>
    public partial class LE_DetailStatusViewModel : CDtViewModelBase, IDisposable
    {
        #region "Function"

        #region Font Operation

        /// <summary>
        /// Sets the maximum width of the text box for the given rotation.
        /// </summary>
        /// <param name="objectBound">The object bounds.</param>
        /// <param name="rotate">The rotate.</param>
        /// <param name="isInsidePage">Whether the object is inside the page.</param>
        private void SetPerpendicularTextBoxMaxWidth(Rect objectBound, double rotate, bool isInsidePage)
        {
            // Computes the widest the text box may grow along its reading direction, from the
            // object's edge to a limit. Outside the page the limit is the constant 4536 in page
            // units. Inside the page it is the rendered image edge. Only one of the four exact
            // angle checks can match; any other rotate value leaves MaximumWidth as it was.
            try
            {
                // Outside the page the page-unit distance is computed first and then scaled.
                // Inside the page only the object edge is scaled, because ImageWidth and
                // ImageHeight are already in rendered units.
                if (!isInsidePage)
                {
                    if (rotate == 0)
                    {
                        // Example: Left = 100 and ScaleX = 0.5 give (4536 - 100) * 0.5 = 2218.
                        textBox.MaximumWidth = (4536 - objectBound.Left) * WorkPaneManager.ScaleOle.ScaleX;
                    }

                    if (rotate == ROTATE_90)
                    {
                        textBox.MaximumWidth = (4536 - objectBound.Top) * WorkPaneManager.ScaleOle.ScaleY;
                    }

                    if (rotate == ROTATE_180)
                    {
                        // For 180 and 270 the text runs toward negative coordinates, so the limit
                        // is added to the Right or Bottom edge rather than taking the Left or Top
                        // edge away from it.
                        textBox.MaximumWidth = (4536 + objectBound.Right) * WorkPaneManager.ScaleOle.ScaleX;
                    }

                    if (rotate == ROTATE_270)
                    {
                        textBox.MaximumWidth = (4536 + objectBound.Bottom) * WorkPaneManager.ScaleOle.ScaleY;
                    }
                }
                else
                {
                    if (rotate == 0)
                    {
                        // Example: ImageWidth = 800, Left = 100 and ScaleX = 2 give 800 - 200 =
                        // 600 rendered units up to the image's right edge.
                        textBox.MaximumWidth = ImageWidth - (objectBound.Left * WorkPaneManager.ScaleOle.ScaleX);
                    }

                    if (rotate == ROTATE_90)
                    {
                        textBox.MaximumWidth = ImageHeight - (objectBound.Top * WorkPaneManager.ScaleOle.ScaleY);
                    }

                    if (rotate == ROTATE_180)
                    {
                        // Reversed text runs back toward the image origin, so the room left is the
                        // object's far edge itself, scaled.
                        textBox.MaximumWidth = objectBound.Right * WorkPaneManager.ScaleOle.ScaleX;
                    }

                    if (rotate == ROTATE_270)
                    {
                        textBox.MaximumWidth = objectBound.Bottom * WorkPaneManager.ScaleOle.ScaleY;
                    }
                }
            }
            catch (LE_Exception exception)
            {
                LE_Defines.LogErrorException(exception);
                // An LE_Exception already carries its class and method id, so it is only logged
                // and rethrown unchanged.
                throw;
            }
            catch (Exception exception)
            {
                LE_Defines.LogErrorException(exception);
                // Any other failure is logged and wrapped with this method's id and the OLE-open
                // flag, the same pattern every method in this file uses.
                throw new LE_Exception(CLASS_ID, (int)LayoutEditorClassMethodId.SetPerpendicularTextBoxMaxWidth, exception, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Roates the text box.
        /// </summary>
        /// <param name="rotate">The rotate.</param>
        private void RotateTextBox(double rotate)
        {
            // Always stores the angle on the text box. The render rotation is applied only outside
            // EditText mode.
            try
            {
                textBox.RtbRotate = rotate;
                if (EditingType == PdfEditingType.EditText)
                {
                    // In EditText mode the angle stays only in RtbRotate and no RenderTransform is
                    // built.
                    return;
                }

                // The pivot is the box's centre in canvas units, taken from renderPoint. It only
                // matches the box on screen if renderPoint was set for the current position, as
                // SetEditTextBoxPosition does.
                double centerX = renderPoint.X + (textBox.ActualWidth / 2);
                double centerY = renderPoint.Y + (textBox.ActualHeight / 2);

                TransformGroup group = new TransformGroup();
                // The existing transform is kept as the first child, so the rotation is composed
                // on top of it. Each call adds one more level of nesting.
                group.Children.Add(textBox.RenderTransform);
                group.Children.Add(new RotateTransform(rotate, centerX, centerY));

                textBox.RenderTransform = group;
            }
            catch (LE_Exception exception)
            {
                LE_Defines.LogErrorException(exception);
                throw;
            }
            catch (Exception exception)
            {
                LE_Defines.LogErrorException(exception);
                throw new LE_Exception(CLASS_ID, (int)LayoutEditorClassMethodId.RotateTextBox, exception, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Sets the edit text box position.
        /// </summary>
        /// <param name="textObjectBounds">The text object bounds.</param>
        /// <param name="rotate">The rotate.</param>
        private void SetEditTextBoxPosition(Rect textObjectBounds, double rotate)
        {
            // Pads the object bounds by 4 page units on every side, then scales them to the
            // canvas. Example: Left 10 and Right 110 with ScaleX 2 give X from 12 to 228, so
            // boundswidth is 216.
            try
            {
                // Define expand size
                // The textbox expanded size
                Point txtStartPoint;
                txtStartPoint = new Point();
                Point txtEndPoint;
                txtEndPoint = new Point();
                txtStartPoint.X = (textObjectBounds.Left - 4) * WorkPaneManager.ScaleOle.ScaleX;
                txtEndPoint.X = (textObjectBounds.Right + 4) * WorkPaneManager.ScaleOle.ScaleX;
                txtStartPoint.Y = (textObjectBounds.Top - 4) * WorkPaneManager.ScaleOle.ScaleY;
                txtEndPoint.Y = (textObjectBounds.Bottom + 4) * WorkPaneManager.ScaleOle.ScaleY;
                double boundswidth = txtEndPoint.X - txtStartPoint.X;
                double boundsheight = txtEndPoint.Y - txtStartPoint.Y;

                // Calculate the text box actual size at rotated angle
                double textWidth = textBox.ActualWidth;
                // Starts from the box's rendered size. The steps below only enlarge it to cover
                // the object, never shrink it.
                double textHeight = textBox.ActualHeight;

                // The angle is measured the other way round. Example: rotate 30 gives 330; rotate
                // 0 gives 360, which behaves like 0 in the modulo tests below.
                double currentRotate = 360 - rotate;
                double rectWidth, rectHeight;

                // Between 90 and 180 within each half turn the box lies closer to vertical, so the
                // padded width and height swap roles. With ROTATE_90 = 90 and ROTATE_180 = 180,
                // 330 % 180 = 150 and the values swap.
                if ((currentRotate % ROTATE_180) >= ROTATE_90)
                {
                    rectWidth = boundsheight;
                    rectHeight = boundswidth;
                }
                else
                {
                    rectWidth = boundswidth;
                    rectHeight = boundsheight;
                }

                // Exact quarter-turn angles need no trigonometry. For any other angle the
                // axis-aligned bounds are turned back into the unrotated box size.
                if ((currentRotate % ROTATE_90) != 0)
                {
                    // Converts the leftover angle within the quarter turn from degrees to radians.
                    // For 330 the leftover is 60, giving PI/3 with a sine of about 0.866 and a
                    // cosine of 0.5.
                    double angle = Math.PI * ((currentRotate % ROTATE_90) / ROTATE_180);
                    double sinTheta = Math.Sin(angle);
                    double cosTheta = Math.Cos(angle);

                    double unrotatedHeight;

                    // At 45 degrees sin² - cos² is zero and the formula below would divide by
                    // zero, so the current text height is kept instead.
                    if (((currentRotate + 45) % ROTATE_90) == 0)
                    {
                        unrotatedHeight = textHeight;
                    }
                    else
                    {
                        // The bounds satisfy w = W cos + H sin and h = W sin + H cos. Multiplying
                        // by sin and by cos and subtracting gives H = (w sin - h cos) / (sin² -
                        // cos²).
                        unrotatedHeight = Math.Abs(((rectWidth * sinTheta) - (rectHeight * cosTheta)) / (Math.Pow(sinTheta, 2) - Math.Pow(cosTheta, 2)));
                    }

                    // Back-substitutes the recovered height into w = W cos + H sin to get the
                    // unrotated width.
                    rectWidth = Math.Abs((rectWidth - (unrotatedHeight * sinTheta)) / cosTheta);
                    rectHeight = unrotatedHeight;
                }

                // The box is only given an explicit Width or Height when the object needs more
                // room than it has. A smaller object keeps the larger text box.
                if (rectWidth > textWidth)
                {
                    textWidth = rectWidth;
                    textBox.Width = textWidth;
                }

                if (rectHeight > textHeight)
                {
                    textHeight = rectHeight;
                    textBox.Height = textHeight;
                }

                // Calculate the end point for textbox positioning
                // Set textbox topleft position
                renderPoint.X = txtStartPoint.X + ((boundswidth - textWidth) / 2);
                // Centres the box in the padded bounds on both axes. If the box is larger than the
                // bounds, the subtraction goes negative and the box extends evenly before the
                // start point.
                renderPoint.Y = txtStartPoint.Y + ((boundsheight - textHeight) / 2);

                // renderPoint holds this offset for RotateTextBox's pivot. The canvas layout pass
                // after it refreshes ActualWidth and ActualHeight.
                textBox.TextboxOffset = new Point(renderPoint.X, renderPoint.Y);
                detailMode.DetailWorkPaneViewModel.WorkPaneCanvas.UpdateLayout();
            }
            catch (LE_Exception exception)
            {
                LE_Defines.LogErrorException(exception);
                throw;
            }
            catch (Exception exception)
            {
                LE_Defines.LogErrorException(exception);
                throw new LE_Exception(CLASS_ID, (int)LayoutEditorClassMethodId.SetEditTextBoxPosition, exception, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Determines the text object bound.
        /// </summary>
        /// <returns>The Bounds of the Selected text Object.</returns>
        private Rect DetermineTextObjectBound()
        {
            Rect? objectBounds = null;
            try
            {
                // The bounds are looked up by textEditIndex. An index outside the list throws
                // here, and the error reaches the caller wrapped as an LE_Exception.
                objectBounds = DetailPageInfoProperty.GetElementBounds()[textEditIndex];
                return objectBounds.Value;
            }
            catch (LE_Exception exception)
            {
                LE_Defines.LogErrorException(exception);
                throw;
            }
            catch (Exception exception)
            {
                LE_Defines.LogErrorException(exception);
                throw new LE_Exception(CLASS_ID, (int)LayoutEditorClassMethodId.DetermineTextObjectBound, exception, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Method to excute set edit text font name command for text box.
        /// </summary>
        internal void UpdateTextFontName()
        {
            // Stays null on every early return and on the text-box path, so the finally block
            // rebuilds the selection only after the command path was reached.
            List<int> tmpObjectIndex = null;
            try
            {
                // With nothing selected and no text being created, the font name box is cleared
                // and every font control is re-enabled. While creating text, the method carries on
                // even with an empty selection.
                if (!HasSelectedTextObject || DetailPageInfoProperty.SelectedObjectIndex.Count == 0)
                {
                    if (!IsCreatingText)
                    {
                        detailMode.DetailRibbonTabViewModel.SetCurrentFontName(string.Empty);
                        IsFontSizeEnabled = true;
                        IsFontNameEnabled = true;
                        IsFontItalicEnabled = true;
                        IsFontBoldEnabled = true;
                        IsFontColorEnabled = true;
                        return;
                    }
                }

                // On a binder page that may not be edited, nothing changes; the ribbon is reset to
                // the value shown for the current selection.
                if (IsBinderPage() && (!CanContinueToCEdit))
                {
                    UpdateFontNameDisplay();
                    return;
                }

                // Too many objects are selected for a font change: the name is cleared, the
                // controls are enabled and a message is shown. A blank name skips this, so
                // clearing the box does not raise the message again.
                if (IsMoreThanFontChangeLimit && !IsCreatingOrEditingText && !string.IsNullOrWhiteSpace(DetailRibbonVM.CurrentFontName))
                {
                    detailMode.DetailRibbonTabViewModel.SetCurrentFontName(string.Empty);
                    IsFontSizeEnabled = true;
                    IsFontNameEnabled = true;
                    IsFontItalicEnabled = true;
                    IsFontBoldEnabled = true;
                    IsFontColorEnabled = true;
                    LE_MessageBox.ShowMessage("GL_DON_0100_0014", CLASS_ID, (int)LayoutEditorClassMethodId.UpdateTextFontName);
                    return;
                }

                // An open text box takes the change directly. A blank name keeps the box's current
                // font, but the box is still finalized with IsFontChanged set.
                if (textBox != null)
                {
                    if (!string.IsNullOrWhiteSpace(DetailRibbonVM.CurrentFontName))
                    {
                        editTextProperties.FontName = DetailRibbonVM.CurrentFontName;
                    }

                    IsFontChanged = true;
                    FinalizeTextBox();
                    return;
                }

                // A blank name is not sent as a command to the selected objects.
                if (string.IsNullOrWhiteSpace(DetailRibbonVM.CurrentFontName))
                {
                    return;
                }

                tmpObjectIndex = DetailPageInfoProperty.SelectedObjectIndex;

                // Create Command parameters
                LE_SetEditTextFontNameCommand updateFontNameCommand = new LE_SetEditTextFontNameCommand(
                    CommonStatusViewModel.DocumentViewModel.CurrentPageIndex,
                    tmpObjectIndex.ToArray(),
                    CommonViewModel.PDFModel,
                    CommonStatusViewModel.DocumentViewModel,
                    "Detail");
                bool isFormObject = false;
                // Only a single selection whose element type is Object is flagged as a form
                // object; several objects are always sent with the flag false.
                if (tmpObjectIndex.Count == 1 && DetailPageInfoProperty.GetElementTypes()[tmpObjectIndex[0]] == PdfElementType.Object)
                {
                    isFormObject = true;
                }

                LE_SetEditTextFontNameEventArgs args = new LE_SetEditTextFontNameEventArgs(
                    CommonStatusViewModel.DocumentViewModel.CurrentPageIndex,
                    DetailRibbonVM.CurrentFontName,
                   tmpObjectIndex.ToArray(),
                   isFormObject);

                // Invoke Command
                updateFontNameCommand.DoAction(args);

                // Set the Editor parameter
                if (updateFontNameCommand.IsSuccessEdit)
                {
                    // Only a successful edit is made undoable and copied into the defaults for new
                    // text. The font-set flags below are recorded even when the edit did not
                    // succeed.
                    detailMode.EditorParameter.UndoRedoManager.AddCommand(updateFontNameCommand);
                    UpdateFontSettings();
                }

                IsFontNameSet = true;
                fontNameSet = DetailRibbonVM.CurrentFontName;
                // PrevFontName is what the ribbon falls back to when a later change fails with the
                // model error code "255".
                DetailRibbonVM.PrevFontName = DetailRibbonVM.CurrentFontName;
            }
            catch (LE_Exception exception)
            {
                LE_Defines.LogErrorException(exception);
                if (exception.InnerException is CDtPdfModelException)
                {
                    // Only model error code "255" is handled here. The message is shown, the
                    // ribbon returns to the last font name that was applied, and the exception is
                    // not rethrown. Every other error propagates.
                    if (255.ToString(System.Globalization.CultureInfo.InvariantCulture) == ((CDtPdfModelException)exception.InnerException).CpdflErrorCode)
                    {
                        LE_MessageBox.ShowMessage("GL_DON_0100_0006", CLASS_ID, (int)LayoutEditorClassMethodId.UpdateTextFontName);
                        DetailRibbonVM.SetCurrentFontName(DetailRibbonVM.PrevFontName);
                    }
                    else
                    {
                        throw;
                    }
                }
                else
                {
                    throw;
                }
            }
            catch (Exception exception)
            {
                LE_Defines.LogErrorException(exception);
                throw new LE_Exception(CLASS_ID, (int)LayoutEditorClassMethodId.UpdateTextFontName, exception, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                // Runs on success, on the handled "255" error and on rethrown errors alike. It
                // reloads object info from the page and reselects the same indexes with their
                // borders so the selection survives the edit.
                if (tmpObjectIndex != null)
                {
                    InitializeObjects(GetObjectInfos());
                    DeselectAllObjects(LE_UpdatedFontSetting.Name);
                    for (int i = 0; i < tmpObjectIndex.Count; i++)
                    {
                        AddObjectIndex(tmpObjectIndex[i]);
                        DetailWorkPaneViewModel.UpdateSelectionBorder(tmpObjectIndex[i], true);
                        detailMode.DetailStatusBarViewModel.UpdateSelectionCount(LE_UpdatedFontSetting.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the font name display.
        /// </summary>
        internal void UpdateFontNameDisplay()
        {
            try
            {
                bool isEnabled = true;
                // GetDisplayFontValue returns the value for the current selection as an object and
                // sets isEnabled through ref. The value is cast to string here, so the name must
                // come back as a string or null.
                string fontName = (string)GetDisplayFontValue(LE_UpdatedFontSetting.Name, ref isEnabled);
                IsFontNameEnabled = isEnabled;
                DetailRibbonVM.CurrentFontName = fontName;
            }
            catch (LE_Exception exception)
            {
                LE_Defines.LogErrorException(exception);
                throw;
            }
            catch (Exception exception)
            {
                LE_Defines.LogErrorException(exception);
                throw new LE_Exception(CLASS_ID, (int)LayoutEditorClassMethodId.UpdateFontNameDisplay, exception, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Method to excute set edit text font size command.
        /// </summary>
        internal void UpdateTextFontSize()
        {
            List<int> tmpObjectIndex = null;
            try
            {
                // Size updates only run when the work pane has raised IsFontSizeUpdated. The
                // finally block clears it, so each change needs the flag raised again.
                if (!DetailWorkPaneViewModel.IsFontSizeUpdated)
                {
                    return;
                }

                // A blank size with no selected text, or ribbon text that does not parse to a
                // number, shows the size box as blank (NaN) instead of applying anything.
                if ((IsFontSizeBlank && !HasSelectedTextObject) || double.IsNaN(DetailRibbonVM.ParsedFontSize))
                {
                    detailMode.DetailRibbonTabViewModel.FontSize = double.NaN;
                    return;
                }

                if (IsBinderPage() && !CanContinueToCEdit)
                {
                    UpdateFontSizeDisplay();
                    return;
                }

                // Unlike the name path, the limit message is shown only while
                // IsMoreThanFontChangeLimitMessageDisplayed is false, and setting it stops the
                // message from repeating on later calls.
                if (IsMoreThanFontChangeLimit && !IsCreatingOrEditingText)
                {
                    detailMode.DetailRibbonTabViewModel.FontSize = double.NaN;
                    if (!IsMoreThanFontChangeLimitMessageDisplayed)
                    {
                        IsMoreThanFontChangeLimitMessageDisplayed = true;
                        LE_MessageBox.ShowMessage("GL_DON_0100_0014", CLASS_ID, (int)LayoutEditorClassMethodId.UpdateTextFontSize);
                    }

                    return;
                }

                // For an open text box, both change flags are raised and FinalizeTextBox does the
                // rest; no command is built here.
                if (textBox != null)
                {
                    IsFontChanged = true;
                    IsFontSizeChanged = true;
                    FinalizeTextBox();
                    return;
                }

                tmpObjectIndex = DetailPageInfoProperty.SelectedObjectIndex;

                // An empty selection still runs the finally block, but it skips the reselect step
                // because of its Count check.
                if (tmpObjectIndex.Count <= 0)
                {
                    return;
                }

                // Create Command parameters
                LE_SetEditTextFontSizeCommand updateFontSizeCommand = new LE_SetEditTextFontSizeCommand(
                    CommonStatusViewModel.DocumentViewModel.CurrentPageIndex,
                    tmpObjectIndex.ToArray(),
                    this.CommonViewModel.PDFModel,
                    CommonStatusViewModel.DocumentViewModel,
                    "Detail");
                bool isFormObject = false;
                if (tmpObjectIndex.Count == 1 && DetailPageInfoProperty.GetElementTypes()[tmpObjectIndex[0]] == PdfElementType.Object)
                {
                    isFormObject = true;
                }

                LE_SetEditTextFontSizeEventArgs args = new LE_SetEditTextFontSizeEventArgs(
                    this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex,
                    DetailRibbonVM.ParsedFontSize,
                   tmpObjectIndex.ToArray(),
                   isFormObject);

                // Invoke Command
                updateFontSizeCommand.DoAction(args);

                // Set the Editor parameter
                if (updateFontSizeCommand.IsSuccessEdit)
                {
                    this.detailMode.EditorParameter.UndoRedoManager.AddCommand(updateFontSizeCommand);
                    UpdateFontSettings();
                }

                IsFontSizeSet = true;
                // The command receives ParsedFontSize, while the recorded value comes from the
                // ribbon's FontSize property.
                fontSizeSet = DetailRibbonVM.FontSize;
            }
            catch (LE_Exception exception)
            {
                LE_Defines.LogErrorException(exception);
                throw;
            }
            catch (Exception exception)
            {
                LE_Defines.LogErrorException(exception);
                throw new LE_Exception(CLASS_ID, (int)LayoutEditorClassMethodId.UpdateTextFontSize, exception, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                // Reselects the edited objects and then updates the status-bar selection count
                // once.
                if (tmpObjectIndex != null && tmpObjectIndex.Count > 0)
                {
                    InitializeObjects(GetObjectInfos());
                    DeselectAllObjects(LE_UpdatedFontSetting.Size);

                    for (int i = 0; i < tmpObjectIndex.Count; i++)
                    {
                        AddObjectIndex(tmpObjectIndex[i]);
                        DetailWorkPaneViewModel.UpdateSelectionBorder(tmpObjectIndex[i], true);
                    }

                    detailMode.DetailStatusBarViewModel.UpdateSelectionCount(LE_UpdatedFontSetting.Size);
                }

                // Cleared on every exit, including the early returns, so a stale flag cannot
                // replay a size change.
                DetailWorkPaneViewModel.IsFontSizeUpdated = false;
                // After any path, a blank size with nothing selected, or a FontSize of NaN, leaves
                // the box showing blank.
                if ((IsFontSizeBlank && !HasSelectedTextObject) || double.IsNaN(DetailRibbonVM.FontSize))
                {
                    detailMode.DetailRibbonTabViewModel.FontSize = double.NaN;
                }
            }
        }

        /// <summary>
        /// Updates the font size display.
        /// </summary>
        internal void UpdateFontSizeDisplay()
        {
            try
            {
                // Clears the blank marker before reading. The size then arrives as text and is
                // parsed with the current culture, so decimal separators follow the user's locale.
                IsFontSizeBlank = false;
                bool isEnabled = true;
                string fontSize = (string)GetDisplayFontValue(LE_UpdatedFontSetting.Size, ref isEnabled);
                IsFontSizeEnabled = isEnabled;
                if (!string.IsNullOrEmpty(fontSize))
                {
                    // There is no catch in this method. Text that does not parse makes
                    // double.Parse throw straight to the caller without an LE_Exception wrapper.
                    DetailRibbonVM.FontSize = double.Parse(fontSize, System.Globalization.CultureInfo.CurrentCulture);
                }
                else
                {
                    // An empty value, such as when the selected objects differ in size, shows the
                    // size box as blank.
                    DetailRibbonVM.FontSize = double.NaN;
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// Method to excute set edit text Italic command.
        /// </summary>
        internal void UpdateTextFontStyle()
        {
            List<int> tmpObjectIndex = null;
            try
            {
                // On a binder page that may not be edited, the italic button goes back to the
                // value shown for the selection.
                if (IsBinderPage() & !CanContinueToCEdit)
                {
                    UpdateFontStyleDisplay();
                    return;
                }

                // With no selected text and no text being created, both style buttons are
                // unchecked and nothing is applied.
                if (!HasSelectedTextObject && !IsCreatingText)
                {
                    IsFontBoldChecked = false;
                    IsFontItalicChecked = false;
                    return;
                }

                if (IsMoreThanFontChangeLimit && !IsCreatingOrEditingText)
                {
                    LE_MessageBox.ShowMessage("GL_DON_0100_0014", CLASS_ID, (int)LayoutEditorClassMethodId.UpdateTextFontStyle);
                    // The toggle has already flipped by the time this runs, so inverting it puts
                    // the button back to its state before the click.
                    IsFontItalicChecked = !IsFontItalicChecked;
                    return;
                }

                if (textBox != null)
                {
                    // Reads the backing field rather than the property. UpdateEditTextStyle then
                    // combines it with the bold field into one PdfFontStyle.
                    isEditTextItalic = isFontItalicChecked;
                    UpdateEditTextStyle();
                    IsFontChanged = true;
                    FinalizeTextBox();
                    return;
                }

                tmpObjectIndex = DetailPageInfoProperty.SelectedObjectIndex;

                if (tmpObjectIndex.Count <= 0)
                {
                    return;
                }

                // Create Command parameters
                LE_SetEditTextFontStyleCommand updateFontStyleCommand = new LE_SetEditTextFontStyleCommand(
                     CommonStatusViewModel.DocumentViewModel.CurrentPageIndex,
                    tmpObjectIndex.ToArray(),
                    CommonViewModel.PDFModel,
                    CommonStatusViewModel.DocumentViewModel,
                    "Detail");

                // event argument
                LE_SetEditTextFontStyleEventArgs args = new LE_SetEditTextFontStyleEventArgs(
                    CommonStatusViewModel.DocumentViewModel.CurrentPageIndex,
                    false,
                    IsFontItalicChecked,
                   tmpObjectIndex.ToArray());

                // Invoke the Undo Command
                updateFontStyleCommand.DoAction(args);

                // Set the Editor parameter
                if (updateFontStyleCommand.IsSuccessEdit)
                {
                    // The style command above was given false as its second event argument
                    // together with the italic state. UpdateTextFontWeight sends the same command
                    // with true and the bold state instead.
                    EditorParameter.UndoRedoManager.AddCommand(updateFontStyleCommand);
                    UpdateFontSettings();
                }

                IsFontStyleSet = true;
                fontStyleSet = IsFontItalicChecked;
            }
            catch (LE_Exception exception)
            {
                LE_Defines.LogErrorException(exception);
                if (exception.InnerException is CDtPdfModelException)
                {
                    if (255.ToString(System.Globalization.CultureInfo.InvariantCulture) == ((CDtPdfModelException)exception.InnerException).CpdflErrorCode)
                    {
                        LE_MessageBox.ShowMessage("GL_DON_0100_0006", CLASS_ID, (int)LayoutEditorClassMethodId.UpdateTextFontStyle);
                        // On model error "255" the toggle is reverted. Failures not from the model
                        // also revert it before being rethrown or wrapped.
                        IsFontItalicChecked = !IsFontItalicChecked;
                    }
                    else
                    {
                        throw;
                    }
                }
                else
                {
                    // Errors not caused by the model also undo the toggle before being rethrown,
                    // so the button does not show a style that was never applied.
                    IsFontItalicChecked = !IsFontItalicChecked;
                    throw;
                }
            }
            catch (Exception exception)
            {
                // A non-LE failure undoes the toggle before it is logged and wrapped.
                IsFontItalicChecked = !IsFontItalicChecked;
                LE_Defines.LogErrorException(exception);
                throw new LE_Exception(CLASS_ID, (int)LayoutEditorClassMethodId.UpdateTextFontStyle, exception, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                // Unlike the size and colour paths, this runs even for an empty selection list,
                // reloading the objects and updating the selection count.
                if (tmpObjectIndex != null)
                {
                    InitializeObjects(GetObjectInfos());
                    DeselectAllObjects(LE_UpdatedFontSetting.Style);
                    for (int i = 0; i < tmpObjectIndex.Count; i++)
                    {
                        AddObjectIndex(tmpObjectIndex[i]);
                        DetailWorkPaneViewModel.UpdateSelectionBorder(tmpObjectIndex[i], true);
                    }

                    detailMode.DetailStatusBarViewModel.UpdateSelectionCount(LE_UpdatedFontSetting.Style);
                }
            }
        }

        /// <summary>
        /// Method to excute set edit text Bold command.
        /// </summary>
        internal void UpdateTextFontWeight()
        {
            List<int> tmpObjectIndex = null;
            try
            {
                // Mirrors UpdateTextFontStyle for bold; both buttons are reset when nothing is
                // selected or being created.
                if (IsBinderPage() & !CanContinueToCEdit)
                {
                    UpdateFontWeightDisplay();
                    return;
                }

                // If no text is selected and is not in text box, reset the fonts-
                // to show empty in font control.
                if (!HasSelectedTextObject && !IsCreatingText)
                {
                    IsFontBoldChecked = false;
                    IsFontItalicChecked = false;
                    return;
                }

                if (IsMoreThanFontChangeLimit && !IsCreatingOrEditingText)
                {
                    LE_MessageBox.ShowMessage("GL_DON_0100_0014", CLASS_ID, (int)LayoutEditorClassMethodId.UpdateTextFontWeight);
                    // Inverts the click when the selection is over the change limit, so the bold
                    // button shows its earlier state.
                    IsFontBoldChecked = !IsFontBoldChecked;
                    return;
                }

                if (textBox != null)
                {
                    // The bold state goes into the edit box's style together with the current
                    // italic field, then the box is finalized.
                    isEditTextBold = IsFontBoldChecked;
                    UpdateEditTextStyle();
                    IsFontChanged = true;
                    FinalizeTextBox();
                    return;
                }

                tmpObjectIndex = DetailPageInfoProperty.SelectedObjectIndex;

                if (tmpObjectIndex.Count <= 0)
                {
                    return;
                }

                // Create command parameters
                LE_SetEditTextFontStyleCommand updateFontStyleCommand = new LE_SetEditTextFontStyleCommand(
                    CommonStatusViewModel.DocumentViewModel.CurrentPageIndex,
                    tmpObjectIndex.ToArray(),
                    this.CommonViewModel.PDFModel,
                    CommonStatusViewModel.DocumentViewModel,
                    "Detail");

                // Event argument
                LE_SetEditTextFontStyleEventArgs args = new LE_SetEditTextFontStyleEventArgs(
                    CommonStatusViewModel.DocumentViewModel.CurrentPageIndex,
                    true,
                   IsFontBoldChecked,
                   tmpObjectIndex.ToArray());

                // Invoke the Undo Command
                updateFontStyleCommand.DoAction(args);

                // Set the Editor parameter
                if (updateFontStyleCommand.IsSuccessEdit)
                {
                    // Only successful style edits are made undoable; IsFontWeightSet and
                    // fontWeightSet below are recorded either way.
                    EditorParameter.UndoRedoManager.AddCommand(updateFontStyleCommand);
                    UpdateFontSettings();
                }

                IsFontWeightSet = true;
                fontWeightSet = IsFontBoldChecked;
            }
            catch (LE_Exception exception)
            {
                LE_Defines.LogErrorException(exception);
                if (exception.InnerException is CDtPdfModelException)
                {
                    if (255.ToString(System.Globalization.CultureInfo.InvariantCulture) == ((CDtPdfModelException)exception.InnerException).CpdflErrorCode)
                    {
                        LE_MessageBox.ShowMessage("GL_DON_0100_0006", CLASS_ID, (int)LayoutEditorClassMethodId.UpdateTextFontWeight);
                        // On model error "255" the bold toggle is reverted. Failures not from the
                        // model revert it before being rethrown or wrapped.
                        IsFontBoldChecked = !IsFontBoldChecked;
                    }
                    else
                    {
                        throw;
                    }
                }
                else
                {
                    // Any LE_Exception not caused by the model also reverts the bold toggle before
                    // it is rethrown.
                    IsFontBoldChecked = !IsFontBoldChecked;
                    throw;
                }
            }
            catch (Exception exception)
            {
                IsFontBoldChecked = !IsFontBoldChecked;
                LE_Defines.LogErrorException(exception);
                throw new LE_Exception(CLASS_ID, (int)LayoutEditorClassMethodId.UpdateTextFontWeight, exception, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                // Restores the selection the same way as the other update methods, using the
                // Weight setting for deselection and the count.
                if (tmpObjectIndex != null)
                {
                    InitializeObjects(GetObjectInfos());
                    DeselectAllObjects(LE_UpdatedFontSetting.Weight);
                    for (int i = 0; i < tmpObjectIndex.Count; i++)
                    {
                        AddObjectIndex(tmpObjectIndex[i]);
                        DetailWorkPaneViewModel.UpdateSelectionBorder(tmpObjectIndex[i], true);
                    }

                    detailMode.DetailStatusBarViewModel.UpdateSelectionCount(LE_UpdatedFontSetting.Weight);
                }
            }
        }

        /// <summary>
        /// Updates the edit text style.
        /// </summary>
        private void UpdateEditTextStyle()
        {
            try
            {
                // Maps the two toggle fields to one style: italic only, bold only, both, or
                // Regular when neither is set.
                if (isFontItalicChecked && !isFontBoldChecked)
                {
                    editTextProperties.FontStyle = PdfFontStyle.Italic;
                }
                else if (!isFontItalicChecked && isFontBoldChecked)
                {
                    editTextProperties.FontStyle = PdfFontStyle.Bold;
                }
                else if (isFontItalicChecked && isFontBoldChecked)
                {
                    editTextProperties.FontStyle = PdfFontStyle.BoldItalic;
                }
                else
                {
                    editTextProperties.FontStyle = PdfFontStyle.Regular;
                }
            }
            catch (Exception exception)
            {
                LE_Defines.LogErrorException(exception);
                throw new LE_Exception(CLASS_ID, (int)LayoutEditorClassMethodId.UpdateEditTextStyle, exception, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Updates the font weight display.
        /// </summary>
        internal void UpdateFontWeightDisplay()
        {
            try
            {
                bool isEnabled = true;
                // The value is unboxed to bool, so GetDisplayFontValue must return a boolean here.
                // A null return would throw, and with no catch the error reaches the caller
                // unwrapped.
                bool isBold = (bool)GetDisplayFontValue(LE_UpdatedFontSetting.Weight, ref isEnabled);
                IsFontBoldEnabled = isEnabled;
                IsFontBoldChecked = isBold;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Updates the font style display.
        /// </summary>
        internal void UpdateFontStyleDisplay()
        {
            try
            {
                bool isEnabled = true;
                // Same as the bold display: the italic toggle and its enabled state come from the
                // current selection.
                bool isItalic = (bool)GetDisplayFontValue(LE_UpdatedFontSetting.Style, ref isEnabled);
                IsFontItalicEnabled = isEnabled;
                IsFontItalicChecked = isItalic;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Method to excute set edit text font color command.
        /// </summary>
        /// <param name="prevColor">The previous color.</param>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "no action is required.")]
        internal void UpdateTextFontColor(System.Windows.Media.Brush prevColor)
        {
            // Stays null on early returns, so the finally block skips the reselect step and only
            // clears the ribbon flag.
            List<int> tmpObjectIndex = null;
            try
            {
                // Read before any guard, so CurrentFontColor must not be null here. Reading Color
                // from null throws, and the catch below wraps the error.
                Color fontColor = DetailRibbonVM.CurrentFontColor.Color;
                // Only red, green and blue are carried into PdfColor. The brush's alpha channel is
                // not used.
                PdfColor colorProperties = new PdfColor(Convert.ToByte(fontColor.R), Convert.ToByte(fontColor.G), Convert.ToByte(fontColor.B));

                // Changes that did not come from the ribbon are ignored. The finally block still
                // clears the flag.
                if (!IsFontColorUpdateByRibbon)
                {
                    return;
                }

                // If no text is selected and is not in text box, reset the fonts-
                // to show empty in font control.
                if (!HasSelectedTextObject && !IsCreatingText)
                {
                    // With no target, the ribbon goes back to the previous brush. The cast expects
                    // a SolidColorBrush; a null prevColor simply becomes null.
                    if (DetailRibbonVM.CurrentFontColor != (SolidColorBrush)prevColor)
                    {
                        DetailRibbonVM.CurrentFontColor = (SolidColorBrush)prevColor;
                    }

                    return;
                }

                if (IsFontColorUpdateByRibbon && IsBinderPage() && !CanContinueToCEdit)
                {
                    // On a binder page that may not be edited, the ribbon is also reverted to the
                    // previous brush.
                    IsFontColorUpdateByRibbon = false;
                    if (DetailRibbonVM.CurrentFontColor != (SolidColorBrush)prevColor)
                    {
                        DetailRibbonVM.CurrentFontColor = (SolidColorBrush)prevColor;
                    }

                    return;
                }

                if (IsMoreThanFontChangeLimit && !IsCreatingOrEditingText && DetailRibbonVM.CurrentFontColor != null)
                {
                    // Over the change limit, the colour box is shown as blank (null) rather than
                    // reverted. The null check above keeps the message from showing again once it
                    // is blank.
                    DetailRibbonVM.CurrentFontColor = null;
                    LE_MessageBox.ShowMessage("GL_DON_0100_0014", CLASS_ID, (int)LayoutEditorClassMethodId.UpdateTextFontColor);
                    return;
                }

                if (textBox != null)
                {
                    // IsFontChanged is raised only when an RGB channel actually differs.
                    // FinalizeTextBox runs in either case.
                    if (editTextProperties.TextColor.Red != colorProperties.Red || editTextProperties.TextColor.Green != colorProperties.Green || editTextProperties.TextColor.Blue != colorProperties.Blue)
                    {
                        editTextProperties.TextColor = colorProperties;
                        IsFontChanged = true;
                    }

                    FinalizeTextBox();
                    return;
                }

                tmpObjectIndex = DetailPageInfoProperty.SelectedObjectIndex;

                // Guards both a missing list and an empty one before the command is built.
                if (tmpObjectIndex == null || tmpObjectIndex.Count < 1)
                {
                    return;
                }

                // Create command parameters
                LE_SetEditTextFontColorCommand updateFontColorCommand = new LE_SetEditTextFontColorCommand(
                    CommonStatusViewModel.DocumentViewModel.CurrentPageIndex,
                    tmpObjectIndex.ToArray(),
                    this.CommonViewModel.PDFModel,
                    CommonStatusViewModel.DocumentViewModel,
                    "Detail");

                // Event argument
                LE_SetEditTextFontColorEventArgs args = new LE_SetEditTextFontColorEventArgs(
                    CommonStatusViewModel.DocumentViewModel.CurrentPageIndex,
                    colorProperties,
                   tmpObjectIndex.ToArray());

                // Invoke the Undo Command
                updateFontColorCommand.DoAction(args);

                // Set the Editor parameter
                if (updateFontColorCommand.IsSuccessEdit)
                {
                    detailMode.EditorParameter.UndoRedoManager.AddCommand(updateFontColorCommand);
                    UpdateFontSettings();
                }

                // Records the applied colour even when IsSuccessEdit was false.
                IsFontColorSet = true;
                fontColorSet = colorProperties;
            }
            catch (LE_Exception exception)
            {
                LE_Defines.LogErrorException(exception);
                throw;
            }
            catch (Exception exception)
            {
                LE_Defines.LogErrorException(exception);
                throw new LE_Exception(CLASS_ID, (int)LayoutEditorClassMethodId.UpdateTextFontColor, exception, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                // Always cleared, so the next colour change is applied only if the ribbon raises
                // the flag again.
                IsFontColorUpdateByRibbon = false;
                if (tmpObjectIndex != null && tmpObjectIndex.Count > 0)
                {
                    InitializeObjects(GetObjectInfos());
                    DeselectAllObjects(LE_UpdatedFontSetting.Color);
                    for (int i = 0; i < tmpObjectIndex.Count; i++)
                    {
                        AddObjectIndex(tmpObjectIndex[i]);
                        DetailWorkPaneViewModel.UpdateSelectionBorder(tmpObjectIndex[i], true);
                    }

                    detailMode.DetailStatusBarViewModel.UpdateSelectionCount(LE_UpdatedFontSetting.Color);
                }
            }
        }

        /// <summary>
        /// Updates the font settings.
        /// </summary>
        private void UpdateFontSettings()
        {
            try
            {
                // Copies the ribbon state into the defaults for new text. A blank name, NaN size
                // or null colour leaves the earlier default in place.
                if (!string.IsNullOrEmpty(DetailRibbonVM.CurrentFontName))
                {
                    CommonViewModel.FontSettingForCreateText.FontName = DetailRibbonVM.CurrentFontName;
                }

                if (!double.IsNaN(DetailRibbonVM.ParsedFontSize))
                {
                    // Both branches store the same number: when FontSize differs, ParsedFontSize
                    // is stored; when it matches, FontSize already equals ParsedFontSize.
                    if (DetailRibbonVM.FontSize != DetailRibbonVM.ParsedFontSize)
                    {
                        CommonViewModel.FontSettingForCreateText.FontSize = DetailRibbonVM.ParsedFontSize;
                    }
                    else
                    {
                        CommonViewModel.FontSettingForCreateText.FontSize = DetailRibbonVM.FontSize;
                    }
                }

                // The bold and italic toggles are copied with no check, so unchecked buttons reset
                // the defaults to regular.
                CommonViewModel.FontSettingForCreateText.IsBold = IsFontBoldChecked;
                CommonViewModel.FontSettingForCreateText.IsItalic = IsFontItalicChecked;

                // A null brush, such as the blank shown after the change-limit message, is not
                // copied into the defaults.
                if (DetailRibbonVM.CurrentFontColor != null)
                {
                    CommonViewModel.FontSettingForCreateText.Color = DetailRibbonVM.CurrentFontColor;
                }
            }
            catch (Exception exception)
            {
                LE_Defines.LogErrorException(exception);
                throw new LE_Exception(CLASS_ID, (int)LayoutEditorClassMethodId.UpdateFontSettings, exception, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Updates the font color display.
        /// </summary>
        internal void UpdateFontColorDisplay()
        {
            try
            {
                bool isEnabled = true;
                System.Windows.Media.SolidColorBrush colorProperties = null;
                object fontColor = GetDisplayFontValue(LE_UpdatedFontSetting.Color, ref isEnabled);
                // A null value leaves the ribbon colour null, which shows as blank for a mixed or
                // empty selection. Any other value must be a SolidColorBrush.
                if (fontColor != null)
                {
                    colorProperties = (SolidColorBrush)fontColor;
                }

                // The colour is assigned before the enabled state. With no catch here, a failed
                // cast reaches the caller unwrapped.
                DetailRibbonVM.CurrentFontColor = colorProperties;
                IsFontColorEnabled = isEnabled;
            }
            finally
            {
            }
        }
        #endregion

        #endregion
    }
}
