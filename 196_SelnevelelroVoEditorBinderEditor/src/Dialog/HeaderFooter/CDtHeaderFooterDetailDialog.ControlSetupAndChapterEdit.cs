/*
 * Fills the header/footer detail dialog's position fields, check boxes, labels and page-number
 * buttons, and handles adding and editing chapter ranges through a child chapter-setting dialog.
 * The content comes either from the document-wide attributes or from the chapter setting selected
 * in the list. isSettingPositionHeader(m_commandParameter) decides whether the header or the
 * footer half is worked on, and m_headerFooterSettingType decides between document-wide and
 * per-chapter data. setHeaderFooterSettingControl is the refresh entry point: in chapter mode it
 * hands the selected list item to dispChapterItem, which looks up m_chapterHeaderFooterAttribute
 * by that item's range. The add and edit handlers snapshot m_headerFooterAttribute before showing
 * the child dialog and compare it afterwards to decide whether Apply is enabled. Every method logs
 * its start and end, and logs then rethrows any exception.
 */
namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.HeaderFooter
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;

    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Binder.Common;
    using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
    using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
    using Selnevel.elroVo.Editor.Binder.Editor.Resources;
    using Selnevel.elroVo.Editor.Binder.Editor.ViewModel;
    using Selnevel.elroVo.Editor.Integrate.Editor.Controls;
    using CDtDefines = Selnevel.elroVo.Editor.Binder.Editor.CDtDefines;

    /// <summary>
    /// Exposes Header and Footer Dialog.
    /// </summary>
    public partial class CDtHeaderFooterDetailDialog : CDtFunctionableDialog
    {
        #region Private Methods

        /// <summary>
        /// Setup header and footer setting control.
        /// </summary>
        private void setHeaderFooterSettingControl()
        {
            // The body is wrapped so that any exception is logged and rethrown unchanged, and the
            // end marker is written in finally even when the body fails; the other methods here
            // follow the same pattern.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.setHeaderFooterSettingControl", null);

                // The three flags record which position holds a page-number macro. Each stays
                // false unless its check actually runs, because later checks are skipped once a
                // macro has been found.
                bool leftFlag = false;

                bool centerFlag = false;

                bool rightFlag = false;

                // When document header and footer setting.
                if (DtHeaderFooterSettingType.EntireDocument == m_headerFooterSettingType)
                {
                    // Only one half, header or footer, is filled per call; the fields of the other
                    // half keep whatever they held before.
                    bool settingPositionHeader = this.isSettingPositionHeader(this.m_commandParameter);

                    // Header setting.
                    if (settingPositionHeader)
                    {
                        // Set the header setting contents on buttons.
                        // Header Position Control
                        this.SettingsData.HeaderLeftTextData.Text = this.replaceMacroTextToDisplayText(this.m_documentHeaderFooterAttribute.Left.Text);
                        // Text for all three positions is read from
                        // m_documentHeaderFooterAttribute, and macro text is turned into display
                        // text before it reaches the bound text items.
                        this.SettingsData.HeaderCenterTextData.Text = this.replaceMacroTextToDisplayText(this.m_documentHeaderFooterAttribute.Center.Text);
                        this.SettingsData.HeaderRightTextData.Text = this.replaceMacroTextToDisplayText(this.m_documentHeaderFooterAttribute.Right.Text);

                        // Header images are read from m_documentHeaderAttribute, a different field
                        // from the one that supplied the text above. Each call receives the
                        // position's text item and image item together.
                        this.setImageItem(this.SettingsData.HeaderLeftTextData, this.SettingsData.HeaderLeftImageData, this.m_documentHeaderAttribute.Left);
                        this.setImageItem(this.SettingsData.HeaderCenterTextData, this.SettingsData.HeaderCenterImageData, this.m_documentHeaderAttribute.Center);
                        this.setImageItem(this.SettingsData.HeaderRightTextData, this.SettingsData.HeaderRightImageData, this.m_documentHeaderAttribute.Right);

                        // No format arguments are passed, so the AllLabel resource is shown as is.
                        // In document mode the label carries no chapter range, unlike
                        // dispChapterItem, which fills one in.
                        this.HeaderAllLabel.Content = string.Format(
                            CultureInfo.CurrentCulture,
                            this.m_dialogUtility.ResourceManager.FindResource(getHeaderFooterResourceKey(DtHeaderFooterResourceKind.AllLabel, settingPositionHeader))
                            .ToString());

                        // Page set
                        leftFlag = this.isWithPageNoMacro(this.SettingsData.HeaderLeftTextData.Text, this.SettingsData.HeaderLeftImageData.DrawingDataType);
                        // The page-number search stops at the first hit. For example, a macro only
                        // in the center gives leftFlag false and centerFlag true, and the right
                        // position is never checked. Each check uses the already replaced display
                        // text together with the image's DrawingDataType.
                        if (!leftFlag)
                        {
                            centerFlag = this.isWithPageNoMacro(this.SettingsData.HeaderCenterTextData.Text, this.SettingsData.HeaderCenterImageData.DrawingDataType);
                            if (!centerFlag)
                            {
                                rightFlag = this.isWithPageNoMacro(this.SettingsData.HeaderRightTextData.Text, this.SettingsData.HeaderRightImageData.DrawingDataType);
                            }
                        }

                        // Set Carriage Status.
                        this.SettingsData.HeaderLeftTextData.BindableSelectionStart = this.SettingsData.HeaderLeftTextData.Text.Length;
                        // Setting the selection start to the text length puts each caret at the
                        // end of its new text. This must follow the text assignment, because it
                        // reads the updated Length.
                        this.SettingsData.HeaderCenterTextData.BindableSelectionStart = this.SettingsData.HeaderCenterTextData.Text.Length;
                        this.SettingsData.HeaderRightTextData.BindableSelectionStart = this.SettingsData.HeaderRightTextData.Text.Length;
                    }
                    else
                    {
                        // Footer setting.
                        // Set the footer setting contents on buttons.
                        // Footer Position Control
                        this.SettingsData.FooterLeftTextData.Text = this.replaceMacroTextToDisplayText(this.m_documentHeaderFooterAttribute.Left.Text);
                        // The footer branch mirrors the header branch. Text comes from the same
                        // combined attribute, while images come from m_documentFooterAttribute.
                        this.SettingsData.FooterCenterTextData.Text = this.replaceMacroTextToDisplayText(this.m_documentHeaderFooterAttribute.Center.Text);
                        this.SettingsData.FooterRightTextData.Text = this.replaceMacroTextToDisplayText(this.m_documentHeaderFooterAttribute.Right.Text);

                        this.setImageItem(this.SettingsData.FooterLeftTextData, this.SettingsData.FooterLeftImageData, this.m_documentFooterAttribute.Left);
                        this.setImageItem(this.SettingsData.FooterCenterTextData, this.SettingsData.FooterCenterImageData, this.m_documentFooterAttribute.Center);
                        this.setImageItem(this.SettingsData.FooterRightTextData, this.SettingsData.FooterRightImageData, this.m_documentFooterAttribute.Right);

                        this.FooterAllLabel.Content = string.Format(
                            CultureInfo.CurrentCulture,
                            this.m_dialogUtility.ResourceManager.FindResource(getHeaderFooterResourceKey(DtHeaderFooterResourceKind.AllLabel, settingPositionHeader))
                            .ToString());

                        // Page set
                        leftFlag = this.isWithPageNoMacro(this.SettingsData.FooterLeftTextData.Text, this.SettingsData.FooterLeftImageData.DrawingDataType);
                        // This is the same first-hit rule as the header branch, so at most one of
                        // the three flags can become true.
                        if (!leftFlag)
                        {
                            centerFlag = this.isWithPageNoMacro(this.SettingsData.FooterCenterTextData.Text, this.SettingsData.FooterCenterImageData.DrawingDataType);
                            if (!centerFlag)
                            {
                                rightFlag = this.isWithPageNoMacro(this.SettingsData.FooterRightTextData.Text, this.SettingsData.FooterRightImageData.DrawingDataType);
                            }
                        }

                        // Set Carriage Status.
                        this.SettingsData.FooterLeftTextData.BindableSelectionStart = this.SettingsData.FooterLeftTextData.Text.Length;
                        this.SettingsData.FooterCenterTextData.BindableSelectionStart = this.SettingsData.FooterCenterTextData.Text.Length;
                        this.SettingsData.FooterRightTextData.BindableSelectionStart = this.SettingsData.FooterRightTextData.Text.Length;
                    }

                    //// Page No Setting Button Enable Control
                    if (leftFlag | centerFlag | rightFlag)
                    {
                        // In document mode both page-number buttons are switched together from the
                        // combined flag, whereas dispChapterItem only sets the button of the
                        // active position. The non-short-circuit | makes no difference here
                        // because the operands are plain bools.
                        this.PageNoSettingButton.IsEnabled = true;
                        this.HeaderPageNoSettingButton.IsEnabled = true;
                    }
                    else
                    {
                        this.PageNoSettingButton.IsEnabled = false;
                        this.HeaderPageNoSettingButton.IsEnabled = false;
                    }

                    // Check Box Control
                    DtHeaderFooterDrawOption drawOption = this.m_documentHeaderFooterAttribute.DrawOption;
                    // DrawOption is a set of flags, and masking it and comparing with None tests a
                    // single bit. For example, FirstPage|LastPage checks both the top-page and the
                    // end-page boxes and leaves the chapter-top-page box as its own bit decides.
                    if (DtHeaderFooterDrawOption.None != (drawOption & DtHeaderFooterDrawOption.FirstPage))
                    {
                        this.SettingsData.HeaderFooterTopPage.IsChecked = true;
                    }
                    else
                    {
                        this.SettingsData.HeaderFooterTopPage.IsChecked = false;
                    }

                    if (DtHeaderFooterDrawOption.None != (drawOption & DtHeaderFooterDrawOption.LastPage))
                    {
                        this.SettingsData.HeaderFooterEndPage.IsChecked = true;
                    }
                    else
                    {
                        this.SettingsData.HeaderFooterEndPage.IsChecked = false;
                    }

                    // The chapter-top-page box uses the same mask test, written as one expression.
                    this.SettingsData.HeaderFooterChapterTopPage.IsChecked = DtHeaderFooterDrawOption.None
                        != (drawOption & DtHeaderFooterDrawOption.FirstPageInChapter);

                    // In document mode both the two-side and the opposite-page check boxes mirror
                    // IsReverseLeftRightPosition, so they always end up equal in this branch;
                    // dispChapterItem instead chooses between them by print style.
                    if (this.m_documentHeaderFooterAttribute.IsReverseLeftRightPosition)
                    {
                        this.SettingsData.HeaderFooterTwoSidePage.IsChecked = true;
                    }
                    else
                    {
                        this.SettingsData.HeaderFooterTwoSidePage.IsChecked = false;
                    }

                    if (this.m_documentHeaderFooterAttribute.IsReverseLeftRightPosition)
                    {
                        this.SettingsData.HeaderFooterObjectionPage.IsChecked = true;
                    }
                    else
                    {
                        this.SettingsData.HeaderFooterObjectionPage.IsChecked = false;
                    }
                }
                else if (DtHeaderFooterSettingType.EveryChapter == this.m_headerFooterSettingType)
                {
                    // A chapter is shown only when at least one chapter setting exists and the
                    // list has a selection. If settings exist but nothing is selected, neither
                    // branch runs and the form is left unchanged.
                    if (1 <= this.m_chapterHeaderFooterAttribute.Count
                        && null != this.SettingsData.HeaderFooterChapterList.SelectedItem)
                    {
                        this.dispChapterItem(this.SettingsData.HeaderFooterChapterList.SelectedItem);
                    }
                    else if (0 >= this.m_chapterHeaderFooterAttribute.Count)
                    {
                        // With no chapter settings, all six position lists, all check boxes, both
                        // page-number buttons and both range labels are reset.
                        // setTextImageVisibility is then called with true for every position.
                        this.HeaderLeftList.Clear();
                        this.HeaderCenterList.Clear();
                        this.HeaderRightList.Clear();
                        this.FooterLeftList.Clear();
                        this.FooterCenterList.Clear();
                        this.FooterRightList.Clear();
                        this.SettingsData.HeaderFooterTopPage.IsChecked = false;
                        this.SettingsData.HeaderFooterEndPage.IsChecked = false;
                        this.SettingsData.HeaderFooterChapterTopPage.IsChecked = false;
                        this.SettingsData.HeaderFooterTwoSidePage.IsChecked = false;
                        this.SettingsData.HeaderFooterObjectionPage.IsChecked = false;
                        this.PageNoSettingButton.IsEnabled = false;
                        this.HeaderPageNoSettingButton.IsEnabled = false;
                        this.HeaderAllLabel.Content = string.Empty;
                        this.FooterAllLabel.Content = string.Empty;
                        this.setTextImageVisibility(SettingsData.HeaderLeftTextData, SettingsData.HeaderLeftImageData, true);
                        this.setTextImageVisibility(SettingsData.HeaderCenterTextData, SettingsData.HeaderCenterImageData, true);
                        this.setTextImageVisibility(SettingsData.HeaderRightTextData, SettingsData.HeaderRightImageData, true);
                        this.setTextImageVisibility(SettingsData.FooterLeftTextData, SettingsData.FooterLeftImageData, true);
                        this.setTextImageVisibility(SettingsData.FooterCenterTextData, SettingsData.FooterCenterImageData, true);
                        this.setTextImageVisibility(SettingsData.FooterRightTextData, SettingsData.FooterRightImageData, true);
                    }
                }
                
                // For Header Setting per Chapter
                if (DtHeaderFooterSettingType.EntireDocument == this.m_headerFooterSettingType
                    || (DtHeaderFooterSettingType.EveryChapter == this.m_headerFooterSettingType
                    && 0 < this.m_chapterHeaderFooterAttribute.Count
                    && null != this.SettingsData.HeaderFooterChapterList.SelectedItem))
                {
                    // leftImageChange runs under exactly the conditions that loaded content above:
                    // document mode, or chapter mode with at least one setting and a selection. It
                    // is skipped after the empty-chapter reset and when nothing is selected.
                    leftImageChange();
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.setHeaderFooterSettingControl", null);
            }
        }

        /// <summary>
        ///  Displayed in chapter list.
        /// </summary>
        /// <param name="i_selectedItem">Selected Chapter Item.</param>
        private void dispChapterItem(CDtHeaderFooterListItem i_selectedItem)
        {
            try
            {
                // i_selectedItem must not be null, since its ItemRange is read straight away;
                // setHeaderFooterSettingControl checks the selection before calling.
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.dispChapterItem", "Argument1 = {0}", i_selectedItem);

                // Next to next.
                bool hasPageNoMacro = false;

                // Chapter settings are keyed by the item's range. A list item whose range has no
                // entry leaves the whole form unchanged, including the check boxes.
                if (this.m_chapterHeaderFooterAttribute.ContainsKey(i_selectedItem.ItemRange))
                {
                    CDtHeaderFooterArea itemValue = this.m_chapterHeaderFooterAttribute[i_selectedItem.ItemRange];

                    // When the header and footer setting per chapter.
                    bool settingPositionHeader = this.isSettingPositionHeader(this.m_commandParameter);
                    if (settingPositionHeader)
                    {
                        // Set the header setting per chapter content on buttons.
                        // Header Position Control
                        this.SettingsData.HeaderLeftTextData.Text = this.replaceMacroTextToDisplayText(itemValue.Left.Text);
                        this.SettingsData.HeaderCenterTextData.Text = this.replaceMacroTextToDisplayText(itemValue.Center.Text);
                        this.SettingsData.HeaderRightTextData.Text = this.replaceMacroTextToDisplayText(itemValue.Right.Text);

                        this.setImageItem(this.SettingsData.HeaderLeftTextData, this.SettingsData.HeaderLeftImageData, itemValue.Left);
                        this.setImageItem(this.SettingsData.HeaderCenterTextData, this.SettingsData.HeaderCenterImageData, itemValue.Center);
                        this.setImageItem(this.SettingsData.HeaderRightTextData, this.SettingsData.HeaderRightImageData, itemValue.Right);

                        // Ranges are stored one lower than the displayed chapter numbers, so one
                        // is added back for the label. A range with Start 0 and End 2 shows
                        // chapters 1 to 3, which reverses the subtraction made in
                        // chapterSettingAddButtonClickHandler.
                        this.HeaderAllLabel.Content = string.Format(
                            CultureInfo.CurrentCulture,
                            this.m_dialogUtility.ResourceManager.FindResource(this.getHeaderFooterResourceKey(
                            DtHeaderFooterResourceKind.ChapterFromTo, settingPositionHeader)).ToString(),
                            i_selectedItem.ItemRange.Start + 1,
                            i_selectedItem.ItemRange.End + 1);

                        // This is the same first-hit page-number check as in document mode, but a
                        // single flag is reused across the three positions.
                        hasPageNoMacro = this.isWithPageNoMacro(this.SettingsData.HeaderLeftTextData.Text, this.SettingsData.HeaderLeftImageData.DrawingDataType);
                        if (!hasPageNoMacro)
                        {
                            hasPageNoMacro = this.isWithPageNoMacro(this.SettingsData.HeaderCenterTextData.Text, this.SettingsData.HeaderCenterImageData.DrawingDataType);
                            if (!hasPageNoMacro)
                            {
                                hasPageNoMacro = this.isWithPageNoMacro(this.SettingsData.HeaderRightTextData.Text, this.SettingsData.HeaderRightImageData.DrawingDataType);
                            }
                        }

                        // Header Page NO Setting Button Enable or Disable
                        this.HeaderPageNoSettingButton.IsEnabled = hasPageNoMacro;

                        // Set Carriage Status.
                        this.SettingsData.HeaderLeftTextData.BindableSelectionStart = this.SettingsData.HeaderLeftTextData.Text.Length;
                        this.SettingsData.HeaderCenterTextData.BindableSelectionStart = this.SettingsData.HeaderCenterTextData.Text.Length;
                        this.SettingsData.HeaderRightTextData.BindableSelectionStart = this.SettingsData.HeaderRightTextData.Text.Length;
                    }
                    else
                    {
                        // Set the footer setting per chapter content on buttons.
                        // Footer Position Control
                        this.SettingsData.FooterLeftTextData.Text = this.replaceMacroTextToDisplayText(itemValue.Left.Text);
                        // The footer branch mirrors the header branch, using the chapter's area
                        // for both text and images.
                        this.SettingsData.FooterCenterTextData.Text = this.replaceMacroTextToDisplayText(itemValue.Center.Text);
                        this.SettingsData.FooterRightTextData.Text = this.replaceMacroTextToDisplayText(itemValue.Right.Text);
                        
                        this.setImageItem(this.SettingsData.FooterLeftTextData, this.SettingsData.FooterLeftImageData, itemValue.Left);
                        this.setImageItem(this.SettingsData.FooterCenterTextData, this.SettingsData.FooterCenterImageData, itemValue.Center);
                        this.setImageItem(this.SettingsData.FooterRightTextData, this.SettingsData.FooterRightImageData, itemValue.Right);

                        this.FooterAllLabel.Content = string.Format(
                            CultureInfo.CurrentCulture,
                            this.m_dialogUtility.ResourceManager.FindResource(this.getHeaderFooterResourceKey(DtHeaderFooterResourceKind.ChapterFromTo, settingPositionHeader)).ToString(),
                            i_selectedItem.ItemRange.Start + 1,
                            i_selectedItem.ItemRange.End + 1);

                        // Here only the footer's page-number button is updated; the header button
                        // keeps its earlier state.
                        hasPageNoMacro = this.isWithPageNoMacro(this.SettingsData.FooterLeftTextData.Text, this.SettingsData.FooterLeftImageData.DrawingDataType);
                        if (!hasPageNoMacro)
                        {
                            hasPageNoMacro = this.isWithPageNoMacro(this.SettingsData.FooterCenterTextData.Text, this.SettingsData.FooterCenterImageData.DrawingDataType);
                            if (!hasPageNoMacro)
                            {
                                hasPageNoMacro = this.isWithPageNoMacro(this.SettingsData.FooterRightTextData.Text, this.SettingsData.FooterRightImageData.DrawingDataType);
                            }
                        }

                        // Footer Page NO Setting Button Enable or Disable
                        this.PageNoSettingButton.IsEnabled = hasPageNoMacro;

                        // Set Carriage Status.
                        this.SettingsData.FooterLeftTextData.BindableSelectionStart = this.SettingsData.FooterLeftTextData.Text.Length;
                        this.SettingsData.FooterCenterTextData.BindableSelectionStart = this.SettingsData.FooterCenterTextData.Text.Length;
                        this.SettingsData.FooterRightTextData.BindableSelectionStart = this.SettingsData.FooterRightTextData.Text.Length;
                    }

                    // Header and Footer Check Box Control
                    this.SettingsData.HeaderFooterTopPage.IsChecked = false;
                    // In chapter mode the top-page and end-page boxes are always cleared whatever
                    // the chapter's draw options hold; only the chapter-top-page flag is read from
                    // them.
                    this.SettingsData.HeaderFooterEndPage.IsChecked = false;
                    DtHeaderFooterDrawOption drawOption = itemValue.DrawOption;

                    // HasFlag tests the same bit as the mask comparison used in document mode.
                    this.SettingsData.HeaderFooterChapterTopPage.IsChecked = drawOption.HasFlag(DtHeaderFooterDrawOption.FirstPageInChapter);

                    // The document's print style picks which check box reflects the chapter's
                    // IsReverseLeftRightPosition. Both-sided printing drives the two-side box,
                    // one-sided printing drives the opposite-page box, and any other style clears
                    // both. The cast expects GetDocumentValue to return a DtPrintStyle for this
                    // attribute.
                    DtPrintStyle print = (DtPrintStyle)this.m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.PrintStyle);
                    if (DtPrintStyle.BothSides == print)
                    {
                        this.SettingsData.HeaderFooterTwoSidePage.IsChecked = itemValue.IsReverseLeftRightPosition;
                        this.SettingsData.HeaderFooterObjectionPage.IsChecked = false;
                    }
                    else if (DtPrintStyle.OneSide == print)
                    {
                        this.SettingsData.HeaderFooterTwoSidePage.IsChecked = false;
                        this.SettingsData.HeaderFooterObjectionPage.IsChecked = itemValue.IsReverseLeftRightPosition;
                    }
                    else
                    {
                        this.SettingsData.HeaderFooterTwoSidePage.IsChecked = false;
                        this.SettingsData.HeaderFooterObjectionPage.IsChecked = false;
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
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.dispChapterItem", null);
            }
        }

        /// <summary>
        /// Setting character string that is displayed parts.
        /// </summary>
        private void dispLable()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.dispLable", null);

                // Local
                string groupBoxLabel = string.Empty;
                string radioAllChecked = string.Empty;
                string radioChapterChecked = string.Empty;
                string chapterListBoxLabel = string.Empty;
                string noneChapterLabel = string.Empty;
                string noneSettingLabel = string.Empty;
                string checkBoxTwoSideLabel = string.Empty;
                string checkBoxObjectionPageLabel = string.Empty;

                bool settingPositionHeader = this.isSettingPositionHeader(this.m_commandParameter);

                // Each label resource is chosen by its kind and by the header or footer position.
                // It is then passed through string.Format with no arguments, so a resource
                // containing a placeholder such as {0} would make string.Format throw
                // FormatException.
                groupBoxLabel = string.Format(CultureInfo.CurrentCulture, this.m_dialogUtility.ResourceManager.FindResource(this.getHeaderFooterResourceKey(DtHeaderFooterResourceKind.GroupBoxLabel, settingPositionHeader)).ToString());

                radioAllChecked = string.Format(CultureInfo.CurrentCulture, this.m_dialogUtility.ResourceManager.FindResource(this.getHeaderFooterResourceKey(DtHeaderFooterResourceKind.AllRadioButton, settingPositionHeader)).ToString());

                radioChapterChecked = string.Format(CultureInfo.CurrentCulture, this.m_dialogUtility.ResourceManager.FindResource(this.getHeaderFooterResourceKey(DtHeaderFooterResourceKind.ChapterRadioButton, settingPositionHeader)).ToString());

                chapterListBoxLabel = string.Format(CultureInfo.CurrentCulture, this.m_dialogUtility.ResourceManager.FindResource(this.getHeaderFooterResourceKey(DtHeaderFooterResourceKind.ChapterListLabel, settingPositionHeader)).ToString());

                // noneChapterLabel comes from the AllLabel resource, the same one
                // setHeaderFooterSettingControl shows in document mode.
                noneChapterLabel = string.Format(CultureInfo.CurrentCulture, this.m_dialogUtility.ResourceManager.FindResource(this.getHeaderFooterResourceKey(DtHeaderFooterResourceKind.AllLabel, settingPositionHeader)).ToString());

                noneSettingLabel = string.Format(CultureInfo.CurrentCulture, this.m_dialogUtility.ResourceManager.FindResource(this.getHeaderFooterResourceKey(DtHeaderFooterResourceKind.NoSettingLabel, settingPositionHeader)).ToString());

                checkBoxTwoSideLabel = string.Format(CultureInfo.CurrentCulture, this.m_dialogUtility.ResourceManager.FindResource(this.getHeaderFooterResourceKey(DtHeaderFooterResourceKind.CheckBoxTwoSideLabel, settingPositionHeader)).ToString());

                checkBoxObjectionPageLabel = string.Format(CultureInfo.CurrentCulture, this.m_dialogUtility.ResourceManager.FindResource(this.getHeaderFooterResourceKey(DtHeaderFooterResourceKind.CheckBoxObjectionPageLabel, settingPositionHeader)).ToString());

                // Only the active side's button is highlighted and only its panel is made visible.
                // The other button's background is not touched here.
                if (settingPositionHeader)
                {
                    this.HeaderButton.Background = this.m_hightLightBrush;
                    this.HeaderPanel.Visibility = Visibility.Visible;
                    this.FooterPanel.Visibility = Visibility.Collapsed;
                    this.HeaderAllLabel.Content = noneChapterLabel;
                    this.HeaderLabelName.Content = noneSettingLabel;
                    this.HeaderCheckTwoSideLabel.Content = checkBoxTwoSideLabel;
                    this.HeaderCheckBoxLabel.Content = checkBoxObjectionPageLabel;
                }
                else
                {
                    this.FooterButton.Background = this.m_hightLightBrush;
                    this.HeaderPanel.Visibility = Visibility.Collapsed;
                    this.FooterPanel.Visibility = Visibility.Visible;
                    this.FooterAllLabel.Content = noneChapterLabel;
                    this.FooterLabelName.Content = noneSettingLabel;
                    this.FooterCheckTwoSideLabel.Content = checkBoxTwoSideLabel;
                    this.FooterCheckBoxLabel.Content = checkBoxObjectionPageLabel;
                }

                // These four controls are shared by header and footer, so they are set after the
                // branch whichever position is active.
                this.GroupBoxLable.Content = groupBoxLabel;
                this.AllRadioButton.Content = radioAllChecked;
                this.ChapterRadioButton.Content = radioChapterChecked;
                this.ChapterListLable.Content = chapterListBoxLabel;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.dispLable", null);
            }
        }

        /// <summary>
        /// Per Chapter Setting Add Button Click Event Handler.
        /// </summary>
        /// <param name="i_sender">sender object</param>
        /// <param name="i_e">Event Argument</param>
        private void chapterSettingAddButtonClickHandler(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogCommand(base.GetType().FullName + "." + CIwLogger.GetMethodName("chapterSettingAddButtonClickHandler"), string.Empty);
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.chapterSettingAddButtonClickHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);
                // The insert-button list box is hidden before any child dialog opens; the edit
                // handler does the same.
                this.hideInsertButtonListBox();

                // For check
                var copyHeaderFooterAttribute = this.m_headerFooterAttribute.Clone();

                // Show the new chapter setting dialog.
                this.m_headerFooterChapterSettingDialog = new CDtHeaderFooterChapterSettingDialog(this.m_dialogUtility);
                this.m_headerFooterChapterSettingDialog.Owner = this;
                // The child dialog is given the live m_headerFooterAttribute. The clone taken
                // above is compared with it afterwards to detect whether anything changed while
                // the dialog was open.
                bool? dialogResult = this.m_headerFooterChapterSettingDialog.ShowDialog(this.m_commandParameter, this.m_headerFooterAttribute);
                CDtDefines.Logger.LogCommand(false, this.m_headerFooterChapterSettingDialog.GetType().FullName, "Result[{0}]", dialogResult);

                // Only an explicit true adds a list item. A false or null result skips straight to
                // the change check below.
                if (dialogResult.HasValue
                    && true == dialogResult.Value)
                {
                    // Create a list item from the settings data, and shows it in the list.
                    CDtHeaderFooterListItem item = new CDtHeaderFooterListItem();

                    // The name shows the chapter numbers exactly as entered in the child dialog,
                    // while ItemRange stores them minus one. From 2 and To 4 give Start 1 and End
                    // 3, which dispChapterItem shows again as 2 to 4.
                    item.Name = string.Format(CultureInfo.CurrentCulture, this.m_dialogUtility.ResourceManager.FindResource(this.getHeaderFooterResourceKey(DtHeaderFooterResourceKind.ChapterFromTo, null, null)).ToString(),
                        this.m_headerFooterChapterSettingDialog.SettingsData.FromChapterValue,
                        this.m_headerFooterChapterSettingDialog.SettingsData.ToChapterValue);

                    item.ItemRange.Start = this.m_headerFooterChapterSettingDialog.SettingsData.FromChapterValue - 1;
                    item.ItemRange.End = this.m_headerFooterChapterSettingDialog.SettingsData.ToChapterValue - 1;
                    // Each item takes the current m_listBoxIndex as its ID, and the counter is
                    // raised afterwards, so successive adds here get consecutive IDs.
                    item.ID = this.m_listBoxIndex;
                    // The item is added to the bound SettingsData list, while the selection and
                    // scrolling below act on the ChapterList control.
                    this.SettingsData.HeaderFooterChapterList.Items.Add(item);

                    // Select the new added chapter in the list.
                    this.ChapterList.SelectedItem = item;

                    // Ensures the item is visible.
                    this.ChapterList.ScrollIntoView(item);

                    this.m_listBoxIndex++;
                    // setHeaderFooterSettingControl only shows a chapter when the list has a
                    // selected item, so it is called after the new item has been selected and the
                    // control states updated.
                    this.changedOfControllEnableDisable();

                    // Refresh form controls, and setup its functions based on new chapter settings.
                    this.setHeaderFooterSettingControl();
                }

                // If the header footer data is changed, enable the apply button.
                if (!copyHeaderFooterAttribute.Equals(this.m_headerFooterAttribute))
                {
                    // This check runs whatever the dialog returned, so any change left in the
                    // attribute also enables Apply after a false or null result.
                    this.updateApplyButtonEnabled(true);
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                // Clearing the field in finally means it refers to a child dialog only while a
                // handler is running, even when ShowDialog throws.
                this.m_headerFooterChapterSettingDialog = null;
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.chapterSettingAddButtonClickHandler", null);
            }
        }

        /// <summary>
        /// Edit Button Click Event Handler.
        /// </summary>
        /// <param name="i_sender">Sender Object</param>
        /// <param name="i_e">Event Argument</param>
        private void chapterSettingEditButtonClickHandler(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogCommand(base.GetType().FullName + "." + CIwLogger.GetMethodName("chapterSettingEditButtonClickHandler"), string.Empty);
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.chapterSettingEditButtonClickHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);
                // Editing needs a selected chapter: the selected item is read below without a null
                // check, so an empty selection raises NullReferenceException before the child
                // dialog is created.
                this.hideInsertButtonListBox();

                // Range of the selected item.
                CDtHeaderFooterRange selectedRange = this.SettingsData.HeaderFooterChapterList.SelectedItem.ItemRange;

                // Show the chapter setting dialog.
                this.m_headerFooterChapterSettingDialog = new CDtHeaderFooterChapterSettingDialog(this.m_dialogUtility);
                this.m_headerFooterChapterSettingDialog.Owner = this;

                // Pending form edits are written into the print settings for the selected range
                // before the snapshot is cloned. The later comparison therefore reflects only
                // changes made by the child dialog, not edits already on the form.
                this.saveUItoPrintSettings(this.m_commandParameter, this.m_headerFooterSettingType, selectedRange);
                CDtHeaderFooter copyHeaderFooter = this.m_headerFooterAttribute.Clone();

                // The child dialog receives the selected range and the ChapterList index along
                // with the live attribute.
                bool? dialogResult = this.m_headerFooterChapterSettingDialog.ShowDialog(this.m_commandParameter, this.m_headerFooterAttribute, selectedRange, this.ChapterList.SelectedIndex);
                CDtDefines.Logger.LogCommand(false, this.m_headerFooterChapterSettingDialog.GetType().FullName, "Result[{0}]", dialogResult);

                // UpdatedRange is read after every close, but its values are only used when the
                // dialog returns true. selectChagedChapter then reselects the chapter by its
                // possibly changed start and end.
                int updatedStart = this.m_headerFooterChapterSettingDialog.UpdatedRange.Start;
                int updatedEnd = this.m_headerFooterChapterSettingDialog.UpdatedRange.End;

                if (dialogResult.HasValue
                    && true == dialogResult.Value)
                {
                    this.selectChagedChapter(updatedStart, updatedEnd);
                }

                // If the header footer data is changed, enable the apply button.
                if (!copyHeaderFooter.Equals(this.m_headerFooterAttribute))
                {
                    // As in the add handler, Apply is enabled only when the attribute differs from
                    // the snapshot, independent of the dialog result.
                    this.updateApplyButtonEnabled(true);
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                this.m_headerFooterChapterSettingDialog = null;
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.chapterSettingEditButtonClickHandler", null);
            }
        }
        #endregion
    }
}
