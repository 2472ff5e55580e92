/*
 * Copies the header/footer detail dialog's on-screen values into the working attribute objects and
 * updates which controls the dialog shows. The header and footer button handlers call
 * saveHeaderFooterSettings. It saves the current controls through saveUItoPrintSettings using the
 * current m_commandParameter, m_headerFooterSettingType and selected chapter range. It then moves
 * the position to the other side and reloads the UI. changedOfSettingMethodHandler saves under the
 * previous method whenever the setting-method selection changes. changedOfControllEnableDisable
 * reads print style, book opening and binding location from the document to set labels, the
 * preview image and checkbox visibility. These methods share m_commandParameter,
 * m_headerFooterSettingType and the document and chapter attribute fields, so the order of save,
 * position change and reload matters.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel;
using Selnevel.elroVo.Editor.Integrate.Editor.Controls;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.HeaderFooter
{
    /// <summary>
    /// This class is a dialog for the binder editor's header/footer setting detail
    /// </summary>
    public partial class CDtHeaderFooterDetailDialog
        : CDtFunctionableDialog
    {
        #region ### Methods ###

        /// <summary>Save setting value to print settings data</summary>
        /// <param name="i_pos">Current header/footer setting location</param>
        /// <param name="i_type">Setting method of header/footer</param>
        /// <param name="i_range">Setting value of range</param>
        private void saveUItoPrintSettings(DtHeaderFooterSettingPosition i_pos, DtHeaderFooterSettingType i_type, CDtHeaderFooterRange i_range)
        {
            // Each method here logs its start and, in finally, its end, so the end entry is
            // written even on an early return or an exception. Caught exceptions are logged and
            // rethrown with a bare throw, which keeps the original stack trace.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.saveUItoPrintSettings", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pos, i_type, i_range);

                // The side decides which SettingsData header or footer fields are read. It also
                // decides which pair of stored attribute fields receives the working objects at
                // the end.
                bool l_isSettingPositionHeader = isSettingPositionHeader(i_pos);
                // The print style is read from the document on every call, so the reverse-position
                // option follows the document's current style. The cast requires GetDocumentValue
                // to return a DtPrintStyle value for this attribute.
                var l_printStyle = (DtPrintStyle)m_dialogUtility
                                                 .GetFacadeAccessAgent()
                                                 .GetDocumentValue(DtAttribute.PrintStyle);

                // EntireDocument writes into the single document-level object, and EveryChapter
                // writes into the entry keyed by i_range. Any other type, for example None, writes
                // nothing here but still reaches the field assignment below.
                if (i_type == DtHeaderFooterSettingType.EntireDocument)
                {
                    //テキスト設定
                    if (l_isSettingPositionHeader)
                    {
                        // Each position's text is passed through replaceDisplayTextToMacroText
                        // before it is stored, so the attribute holds the macro form rather than
                        // the displayed text. Images are stored through
                        // setHeaderFooterPositionImage.
                        m_documentHeaderFooterAttribute.Left.Text = replaceDisplayTextToMacroText(SettingsData.HeaderLeftTextData.Text); //ヘッダーテキスト
                        m_documentHeaderFooterAttribute.Center.Text = replaceDisplayTextToMacroText(SettingsData.HeaderCenterTextData.Text);
                        m_documentHeaderFooterAttribute.Right.Text = replaceDisplayTextToMacroText(SettingsData.HeaderRightTextData.Text);
                        setHeaderFooterPositionImage(m_documentHeaderFooterAttribute.Left, SettingsData.HeaderLeftImageData);
                        setHeaderFooterPositionImage(m_documentHeaderFooterAttribute.Center, SettingsData.HeaderCenterImageData);
                        setHeaderFooterPositionImage(m_documentHeaderFooterAttribute.Right, SettingsData.HeaderRightImageData);
                    }
                    else
                    {
                        // This is the same mapping as the header branch, but it reads the footer
                        // text and image fields.
                        m_documentHeaderFooterAttribute.Left.Text = replaceDisplayTextToMacroText(SettingsData.FooterLeftTextData.Text); //フッターテキスト 
                        m_documentHeaderFooterAttribute.Center.Text = replaceDisplayTextToMacroText(SettingsData.FooterCenterTextData.Text);
                        m_documentHeaderFooterAttribute.Right.Text = replaceDisplayTextToMacroText(SettingsData.FooterRightTextData.Text);
                        setHeaderFooterPositionImage(m_documentHeaderFooterAttribute.Left, SettingsData.FooterLeftImageData);
                        setHeaderFooterPositionImage(m_documentHeaderFooterAttribute.Center, SettingsData.FooterCenterImageData);
                        setHeaderFooterPositionImage(m_documentHeaderFooterAttribute.Right, SettingsData.FooterRightImageData);
                    }

                    //詳細設定
                    m_documentHeaderFooterAttribute.DrawOption = 0;
                    // DrawOption is cleared on the line above, so the flags are rebuilt from the
                    // checkboxes and an unchecked box removes its flag. Comparing with true treats
                    // a null IsChecked as unchecked. Example: top page and chapter top page
                    // checked gives FirstPage | FirstPageInChapter.
                    if (SettingsData.HeaderFooterTopPage.IsChecked == true)//文書先頭
                        m_documentHeaderFooterAttribute.DrawOption |= DtHeaderFooterDrawOption.FirstPage;

                    if (SettingsData.HeaderFooterEndPage.IsChecked == true)//文書末尾
                        m_documentHeaderFooterAttribute.DrawOption |= DtHeaderFooterDrawOption.LastPage;

                    if (SettingsData.HeaderFooterChapterTopPage.IsChecked == true)//章先頭
                        m_documentHeaderFooterAttribute.DrawOption |= DtHeaderFooterDrawOption.FirstPageInChapter;

                    // IsReverseLeftRightPosition is only written for BothSides, from the two-side
                    // checkbox, and for Booklet, from the other checkbox. For other styles, or a
                    // null IsChecked, the previous value is kept; the bool cast only runs on a
                    // non-null value.
                    if (l_printStyle == DtPrintStyle.BothSides)
                    {
                        //両面印刷の場合
                        if (SettingsData.HeaderFooterTwoSidePage.IsChecked != null)
                            m_documentHeaderFooterAttribute.IsReverseLeftRightPosition = (bool)SettingsData.HeaderFooterTwoSidePage.IsChecked; //両面ページの左ページのみ左右の表示位置を反転する		
                    }
                    else if (l_printStyle == DtPrintStyle.Booklet)
                    {
                        //製本印刷の場合
                        if (SettingsData.HeaderFooterObjectionPage.IsChecked != null)
                            m_documentHeaderFooterAttribute.IsReverseLeftRightPosition = (bool)SettingsData.HeaderFooterObjectionPage.IsChecked; //異議面ページのみ左右の表示位置を反転する		
                    }
                }
                else if (i_type == DtHeaderFooterSettingType.EveryChapter)
                {
                    // Chapter values are only saved when at least one chapter entry exists.
                    // i_range must match an entry key for the indexer below to find it.
                    if (m_chapterHeaderFooterAttribute.Count >= 1)
                    {
                        // With chapters present but none selected, nothing is saved for this call.
                        if (SettingsData.HeaderFooterChapterList.SelectedItem != null)
                        {
                            //テキスト設定
                            if (l_isSettingPositionHeader)
                            {
                                // This follows the same text and image mapping as the
                                // document-level branch, applied to the chapter entry for i_range.
                                m_chapterHeaderFooterAttribute[i_range].Left.Text = replaceDisplayTextToMacroText(SettingsData.HeaderLeftTextData.Text);
                                m_chapterHeaderFooterAttribute[i_range].Center.Text = replaceDisplayTextToMacroText(SettingsData.HeaderCenterTextData.Text);
                                m_chapterHeaderFooterAttribute[i_range].Right.Text = replaceDisplayTextToMacroText(SettingsData.HeaderRightTextData.Text);
                                setHeaderFooterPositionImage(m_chapterHeaderFooterAttribute[i_range].Left, SettingsData.HeaderLeftImageData);
                                setHeaderFooterPositionImage(m_chapterHeaderFooterAttribute[i_range].Center, SettingsData.HeaderCenterImageData);
                                setHeaderFooterPositionImage(m_chapterHeaderFooterAttribute[i_range].Right, SettingsData.HeaderRightImageData);
                            }
                            else
                            {
                                m_chapterHeaderFooterAttribute[i_range].Left.Text = replaceDisplayTextToMacroText(SettingsData.FooterLeftTextData.Text);
                                m_chapterHeaderFooterAttribute[i_range].Center.Text = replaceDisplayTextToMacroText(SettingsData.FooterCenterTextData.Text);
                                m_chapterHeaderFooterAttribute[i_range].Right.Text = replaceDisplayTextToMacroText(SettingsData.FooterRightTextData.Text);
                                setHeaderFooterPositionImage(m_chapterHeaderFooterAttribute[i_range].Left, SettingsData.FooterLeftImageData);
                                setHeaderFooterPositionImage(m_chapterHeaderFooterAttribute[i_range].Center, SettingsData.FooterCenterImageData);
                                setHeaderFooterPositionImage(m_chapterHeaderFooterAttribute[i_range].Right, SettingsData.FooterRightImageData);
                            }

                            //詳細設定
                            m_chapterHeaderFooterAttribute[i_range].DrawOption = 0;
                            // The flags are rebuilt for this chapter entry only; other chapter
                            // entries keep their own DrawOption.
                            if (SettingsData.HeaderFooterTopPage.IsChecked == true)//文書先頭
                                m_chapterHeaderFooterAttribute[i_range].DrawOption |= DtHeaderFooterDrawOption.FirstPage;

                            if (SettingsData.HeaderFooterEndPage.IsChecked == true)//文書末尾
                                m_chapterHeaderFooterAttribute[i_range].DrawOption |= DtHeaderFooterDrawOption.LastPage;

                            if (SettingsData.HeaderFooterChapterTopPage.IsChecked == true)//章先頭
                                m_chapterHeaderFooterAttribute[i_range].DrawOption |= DtHeaderFooterDrawOption.FirstPageInChapter;

                            // The same style-dependent reverse rule is applied per chapter. With
                            // OneSide, the entry's earlier value is left unchanged.
                            if (l_printStyle == DtPrintStyle.BothSides)
                            {
                                //両面印刷の場合
                                if (SettingsData.HeaderFooterTwoSidePage.IsChecked != null)
                                    m_chapterHeaderFooterAttribute[i_range].IsReverseLeftRightPosition = (bool)SettingsData.HeaderFooterTwoSidePage.IsChecked; //両面ページの左ページのみ左右の表示位置を反転する		
                            }
                            else if (l_printStyle == DtPrintStyle.Booklet)
                            {
                                //製本印刷の場合
                                if (SettingsData.HeaderFooterObjectionPage.IsChecked != null)
                                    m_chapterHeaderFooterAttribute[i_range].IsReverseLeftRightPosition = (bool)SettingsData.HeaderFooterObjectionPage.IsChecked; //異議面ページのみ左右の表示位置を反転する		
                            }
                        }
                    }
                    else
                    {
                        // With no chapter entries, the dialog's working method falls back to
                        // EntireDocument. Only the field changes, not i_type, so nothing is saved
                        // in this call, and later saves and refreshes use the fallback.
                        m_headerFooterSettingType = DtHeaderFooterSettingType.EntireDocument;
                    }
                }


                // The working document and chapter objects are assigned to the header pair or the
                // footer pair of fields. The other side's pair is left as it was.
                if (l_isSettingPositionHeader)
                {
                    m_documentHeaderAttribute = m_documentHeaderFooterAttribute;
                    m_chapterHeaderAttribute = m_chapterHeaderFooterAttribute;
                }
                else
                {
                    m_documentFooterAttribute = m_documentHeaderFooterAttribute;
                    m_chapterFooterAttribute = m_chapterHeaderFooterAttribute;
                }
            }
            catch (Exception l_ex)
            {
                // The exception is logged here and rethrown to the caller; the finally block still
                // logs the end.
                CDtDefines.Logger.LogErrorException(l_ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.saveUItoPrintSettings", null);
            }
        }

        /// <summary>
        /// Event handler of clicking header button.
        /// </summary>
        /// <param name="i_sender">Origination of invoking event</param>
        /// <param name="i_e">Parameter of invoking event</param>
        private void headerButtonClickHandler(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                // Records the user command under the runtime type's full name plus the method
                // name, separately from the start and end trace.
                CDtDefines.Logger.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName(), string.Empty);
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.headerButtonClickHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                // The flag stays true while this handler changes the dialog's own controls, and
                // the finally block always clears it, including after the early return below.
                SettingsData.IgnoreApplyButtonIsEnabled = true;
                // Clicking the already active header returns at once, so nothing is saved and the
                // UI is not reloaded.
                if (isSettingPositionHeader(m_commandParameter))
                {
                    // Not neccessary to save because clicked 'Header button' again.
                    return;
                }

                // This must run before the selection changes below. It saves the controls under
                // the old m_commandParameter, then switches the position and reloads the UI for
                // the header.
                saveHeaderFooterSettings(true); //Save previous setting value.

                // Only the active side's button is a tab stop and carries the highlight brush.
                FooterButton.IsTabStop = false;
                HeaderButton.IsTabStop = true;
                HeaderButton.Background = m_hightLightBrush;
                FooterButton.Background = m_defaultBrush;

                // Setting None first makes the next assignment an actual change, even when the
                // header's method equals the footer's. changedOfSettingMethodHandler only acts
                // when SelectedItem differs from m_headerFooterSettingType.
                SettingsData.HeaderFooterSettingMethod.SelectedItem = DtHeaderFooterSettingType.None; //Force to refresh
                // HeaderSettingType holds the header's method, recorded by
                // saveHeaderFooterSettings when the position last moved off the header.
                SettingsData.HeaderFooterSettingMethod.SelectedItem = m_headerFooterAttribute.HeaderSettingType; //Set the new value for header
            }
            catch (Exception l_ex)
            {
                CDtDefines.Logger.LogErrorException(l_ex);
                throw;
            }
            finally
            {
                // Cleared in finally so that an exception or early return cannot leave the flag
                // set.
                SettingsData.IgnoreApplyButtonIsEnabled = false;
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.headerButtonClickHandler", null);
            }
        }

        /// <summary>
        /// Event handler of clicking footer button.
        /// </summary>
        /// <param name="i_sender">Origination of invoking event</param>
        /// <param name="i_e">Parameter of invoking event</param>
        private void footerButtonClickHandler(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName(), string.Empty);
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.footerButtonClickHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                SettingsData.IgnoreApplyButtonIsEnabled = true;
                // This mirrors the header handler. Clicking the footer while a footer position is
                // active returns without saving.
                if (!isSettingPositionHeader(m_commandParameter))
                {
                    // Not neccessary to save because clicked 'Footer button' again.
                    return;
                }

                // Passing false makes saveHeaderFooterSettings move a header position to its
                // matching footer position.
                saveHeaderFooterSettings(false); //Save previous setting value.

                FooterButton.IsTabStop = true;
                HeaderButton.IsTabStop = false;
                HeaderButton.Background = m_defaultBrush;
                FooterButton.Background = m_hightLightBrush;

                // The None-then-value sequence forces a change for the footer's stored method in
                // the same way as for the header.
                SettingsData.HeaderFooterSettingMethod.SelectedItem = DtHeaderFooterSettingType.None; //Force to refresh
                SettingsData.HeaderFooterSettingMethod.SelectedItem = m_headerFooterAttribute.FooterSettingType; //Set the new value for footer
            }
            catch (Exception l_ex)
            {
                CDtDefines.Logger.LogErrorException(l_ex);
                throw;
            }
            finally
            {
                SettingsData.IgnoreApplyButtonIsEnabled = false;
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.footerButtonClickHandler", null);
            }
        }

        /// <summary>
        /// Save the current settings and switch between header and footer.
        /// </summary>
        /// <param name="i_isClickHeader">if set to <c>true</c> [i_is click header].</param>
        private void saveHeaderFooterSettings(bool i_isClickHeader)
        {
            // There is no catch here, so exceptions reach the calling click handler, which logs
            // and rethrows them; this finally only logs the end.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.saveHeaderFooterSettings", null);

                //Save the previous setting for the header or footer
                var l_range = new CDtHeaderFooterRange();
                // A default-constructed range is used when no chapter is selected.
                // saveUItoPrintSettings only uses the range on the EveryChapter path.
                if (SettingsData.HeaderFooterChapterList.SelectedItem != null)
                    l_range = SettingsData.HeaderFooterChapterList.SelectedItem.ItemRange;

                // The save uses the position and method that were current before the switch, so
                // the values on screen are stored for the side they were edited on.
                saveUItoPrintSettings(m_commandParameter, m_headerFooterSettingType, l_range);

                //Change the current position
                //Header > Header
                //Header > Footer
                //Footer > Footer
                //Footer > Header
                if (i_isClickHeader == false
                        && m_commandParameter == DtHeaderFooterSettingPosition.DocumentPageHeader)
                {
                    // When leaving a header, the method just in use belongs to the header, so it
                    // is stored as HeaderSettingType. Document and layouted positions each map to
                    // their own footer counterpart; a same-side click matches no branch.
                    m_commandParameter = DtHeaderFooterSettingPosition.DocumentPageFooter;
                    m_headerFooterAttribute.HeaderSettingType = m_headerFooterSettingType;
                }
                else if (i_isClickHeader == false
                        && m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader)
                {
                    m_commandParameter = DtHeaderFooterSettingPosition.LayoutedPageFooter;
                    m_headerFooterAttribute.HeaderSettingType = m_headerFooterSettingType;
                }
                else if (i_isClickHeader == true
                        && m_commandParameter == DtHeaderFooterSettingPosition.DocumentPageFooter)
                {
                    // When leaving a footer, the method in use is stored as FooterSettingType
                    // before the position becomes the matching header.
                    m_commandParameter = DtHeaderFooterSettingPosition.DocumentPageHeader;
                    m_headerFooterAttribute.FooterSettingType = m_headerFooterSettingType;
                }
                else if (i_isClickHeader == true
                        && m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageFooter)
                {
                    m_commandParameter = DtHeaderFooterSettingPosition.LayoutedPageHeader;
                    m_headerFooterAttribute.FooterSettingType = m_headerFooterSettingType;
                }

                // Labels and the left image are redrawn after the position change so they show the
                // new side. Then the attribute values are reloaded, the detail controls are
                // initialized from them, and visibility is recomputed last so it acts on the
                // freshly loaded controls.
                dispLable();
                leftImageChange();

                //保存前の印刷設定値を印刷設定に保存する。
                getHeaderFooterAttribute();

                //UI初期化
                initializeHeaderFooterDetailSettings();

                // Controll enabled 
                changedOfControllEnableDisable();
            }
            finally
            {
                // Only the end is logged here; exceptions from the steps above pass through
                // unlogged to the caller.
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.saveHeaderFooterSettings", null);
            }
        }

        /// <summary>
        /// Event handler of changing the setting method.
        /// </summary>
        /// <param name="i_sender">Origination of invoking event</param>
        /// <param name="i_e">Parameter of invoking event</param>
        private void changedOfSettingMethodHandler(object i_sender, PropertyChangedEventArgs i_e)
        {
            try
            {
                // Runs for every property change on the bound setting-method data; the check below
                // filters out unrelated properties.
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.changedOfSettingMethodHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                // Acts only on SelectedItem changes that differ from the stored method. Setting
                // the field below to the new value makes a repeated notification with the same
                // value do nothing.
                if (i_e.PropertyName == CDtSelectableControlData<DtHeaderFooterSettingType>.PROPERTY_NAME_SELECTED_ITEM
                        && m_headerFooterSettingType != SettingsData.HeaderFooterSettingMethod.SelectedItem)
                {
                    //Save previous setting value.
                    var l_previousSettingType = m_headerFooterSettingType;

                    var l_range = new CDtHeaderFooterRange();
                    // The field takes the new method before saving, but the save is passed
                    // l_previousSettingType, so the on-screen values go to the method they were
                    // edited under. Example: EntireDocument to EveryChapter stores the controls
                    // into the document-level object.
                    m_headerFooterSettingType = SettingsData.HeaderFooterSettingMethod.SelectedItem;
                    // Leaving EveryChapter saves only when a chapter is selected; otherwise the
                    // chapter values on screen are not stored.
                    if (l_previousSettingType == DtHeaderFooterSettingType.EveryChapter)
                    {
                        //Save chapter if there is any.
                        if (SettingsData.HeaderFooterChapterList.SelectedItem != null)
                        {
                            l_range = SettingsData.HeaderFooterChapterList.SelectedItem.ItemRange;
                            saveUItoPrintSettings(m_commandParameter, l_previousSettingType, l_range);
                        }
                    }
                    else
                    {
                        // Every other previous method, including None, saves with the default
                        // range, which the document-level path does not use.
                        saveUItoPrintSettings(m_commandParameter, l_previousSettingType, l_range);
                    }

                    // Changed each preview image, label text, visible-control.
                    changedOfControllEnableDisable();

                    // Changed IsEnable-control
                    setHeaderFooterSettingControl();
                }
            }
            catch (Exception l_ex)
            {
                // Logged and rethrown, so a failed save or refresh reaches the caller that changed
                // the selection.
                CDtDefines.Logger.LogErrorException(l_ex);
                throw;
            }
            finally
            {
                // The end is logged even when the handler ignored the notification.
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.changedOfSettingMethodHandler", null);
            }
        }

        /// <summary>
        /// Controll display preview, image, label text.
        /// </summary>
        private void changedOfControllEnableDisable()
        {
            try
            {
                // Recomputes labels, preview image and checkbox visibility from the current
                // position, setting method and document layout values.
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.changedOfControllEnableDisable", null);

                // Print style, book opening and binding location are read fresh from the document
                // on every call; each cast requires the stored value to be of that enum type.
                var l_printStyle = (DtPrintStyle)m_dialogUtility
                                                  .GetFacadeAccessAgent()
                                                  .GetDocumentValue(DtAttribute.PrintStyle);
                var l_bookOpening = (DtBookOpening)m_dialogUtility
                                                   .GetFacadeAccessAgent()
                                                   .GetDocumentValue(DtAttribute.BookOpening);
                var l_bindingLocation = (DtBindingLocation)m_dialogUtility
                                                           .GetFacadeAccessAgent()
                                                           .GetDocumentValue(DtAttribute.BindingLocation);


                //印刷枚数による差し込みリストのフォーマットを変更する　LDT要素不整合対策 start
                setInsertListFormat();
                //印刷枚数による差し込みリストのフォーマットを変更する　LDT要素不整合対策 end

                var l_isSettingPositionHeader = isSettingPositionHeader(m_commandParameter);

                //各レイアウトラベルの設定
                if (m_headerFooterSettingType == DtHeaderFooterSettingType.EntireDocument)
                {
                    // In EntireDocument mode the active side's label gets the AllLabel resource,
                    // with the key chosen by getHeaderFooterResourceKey for that side. The other
                    // side's label is not touched.
                    if (l_isSettingPositionHeader)
                        HeaderAllLabel.Content = string.Format(CultureInfo.CurrentCulture, m_dialogUtility.ResourceManager.FindResource(getHeaderFooterResourceKey(DtHeaderFooterResourceKind.AllLabel, l_isSettingPositionHeader)).ToString());
                    else
                        FooterAllLabel.Content = string.Format(CultureInfo.CurrentCulture, m_dialogUtility.ResourceManager.FindResource(getHeaderFooterResourceKey(DtHeaderFooterResourceKind.AllLabel, l_isSettingPositionHeader)).ToString());

                    //表示設定チェックボックスの表示/非表示の切替
                    //印刷面指定が片面
                    //ただし、反転印刷であって、印刷面指定に関わらず両面印刷風に振る舞う場合は両面にすること。
                    if (l_printStyle == DtPrintStyle.OneSide
                            || m_dialogUtility.GetFacadeAccessAgent().GetPrintMode() == DtPrintMode.DT_PRINT_MODE_DUPLEX_ROTATION)//反転印刷でありかつ印刷面指定に関わらず、両面印刷として振る舞う
                    {
                        // The duplex-rotation print mode is tested together with OneSide, so it
                        // hides these three controls even when the style is BothSides or Booklet.
                        if (l_isSettingPositionHeader)
                        {
                            HeaderDocumentLastCheckBox.Visibility = Visibility.Hidden;
                            HeaderCheckTwoSideLabel.Visibility = Visibility.Hidden;
                            HeaderCheckBoxLabel.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            FooterDocumentLastCheckBox.Visibility = Visibility.Hidden;
                            FooterCheckTwoSideLabel.Visibility = Visibility.Hidden;
                            FooterCheckBoxLabel.Visibility = Visibility.Hidden;
                        }
                    }
                    // 印刷面指定が両面
                    else if (l_printStyle == DtPrintStyle.BothSides)
                    {
                        // For BothSides the last-page checkbox is shown. The two-side label
                        // appears only for Up or Left binding; for example, Right binding hides
                        // it. The other checkbox label is always hidden.
                        if (l_isSettingPositionHeader)
                        {
                            HeaderDocumentLastCheckBox.Visibility = Visibility.Visible;
                            if (l_bindingLocation == DtBindingLocation.Up
                                   || l_bindingLocation == DtBindingLocation.Left) //綴じ位置が左(上・左)
                            {
                                HeaderCheckTwoSideLabel.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                HeaderCheckTwoSideLabel.Visibility = Visibility.Hidden;
                            }

                            HeaderCheckBoxLabel.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            FooterDocumentLastCheckBox.Visibility = Visibility.Visible;
                            if (l_bindingLocation == DtBindingLocation.Up
                                   || l_bindingLocation == DtBindingLocation.Left) //綴じ位置が左(上・左)
                            {
                                FooterCheckTwoSideLabel.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                FooterCheckTwoSideLabel.Visibility = Visibility.Hidden;
                            }

                            FooterCheckBoxLabel.Visibility = Visibility.Hidden;
                        }
                    }
                    // 印刷面指定が製本
                    else
                    {
                        // This branch covers every style other than OneSide and BothSides. The
                        // last-page checkbox is shown, the two-side label hidden, and the checkbox
                        // label shown only for OPENING_LEFT.
                        if (l_isSettingPositionHeader)
                        {
                            HeaderDocumentLastCheckBox.Visibility = Visibility.Visible;
                            HeaderCheckTwoSideLabel.Visibility = Visibility.Hidden;
                            if (l_bookOpening == DtBookOpening.OPENING_LEFT
                                   || l_bookOpening == DtBookOpening.OPENING_LEFT) //左開き・左開き(表紙除く)
                            {
                                HeaderCheckBoxLabel.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                HeaderCheckBoxLabel.Visibility = Visibility.Hidden;
                            }
                        }
                        else
                        {
                            FooterDocumentLastCheckBox.Visibility = Visibility.Visible;
                            FooterCheckTwoSideLabel.Visibility = Visibility.Hidden;
                            if (l_bookOpening == DtBookOpening.OPENING_LEFT
                                    || l_bookOpening == DtBookOpening.OPENING_LEFT) //左開き・左開き(表紙除く)
                            {
                                FooterCheckBoxLabel.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                FooterCheckBoxLabel.Visibility = Visibility.Hidden;
                            }
                        }

                    }

                    // This check runs after the style-based choices, so for positions that are not
                    // layouted pages the three controls end up hidden whatever the print style.
                    if (isSettingPositionLayoutedPage() == false)
                    {
                        // Not Show
                        if (l_isSettingPositionHeader)
                        {
                            HeaderDocumentLastCheckBox.Visibility = Visibility.Hidden;
                            HeaderCheckTwoSideLabel.Visibility = Visibility.Hidden;
                            HeaderCheckBoxLabel.Visibility = Visibility.Hidden;

                        }
                        else
                        {
                            FooterDocumentLastCheckBox.Visibility = Visibility.Hidden;
                            FooterCheckTwoSideLabel.Visibility = Visibility.Hidden;
                            FooterCheckBoxLabel.Visibility = Visibility.Hidden;
                        }
                    }

                    // [ドキュメントの範囲] Controll visibility.
                    if (l_isSettingPositionHeader)
                    {
                        // The document top-page checkbox is always shown in EntireDocument mode;
                        // the chapter branch hides it.
                        HeaderDocumentTopCheckBox.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        FooterDocumentTopCheckBox.Visibility = Visibility.Visible;
                    }

                    //左上画像の変更
                    leftImageChange();
                }
                else
                {
                    //各レイアウトラベルの設定
                    if (m_chapterHeaderFooterAttribute.Count >= 1 &&
                        SettingsData.HeaderFooterChapterList.SelectedItem != null)
                    {
                        // Chapter numbers are shown 1-based by adding one to the range bounds.
                        // Example: Start 0 and End 2 pass 1 and 3 as the format arguments.
                        if (l_isSettingPositionHeader)
                            HeaderAllLabel.Content = string.Format(CultureInfo.CurrentCulture, m_dialogUtility.ResourceManager.FindResource(getHeaderFooterResourceKey(DtHeaderFooterResourceKind.ChapterFromTo, l_isSettingPositionHeader)).ToString(), SettingsData.HeaderFooterChapterList.SelectedItem.ItemRange.Start + 1, SettingsData.HeaderFooterChapterList.SelectedItem.ItemRange.End + 1);
                        else
                            FooterAllLabel.Content = string.Format(CultureInfo.CurrentCulture, m_dialogUtility.ResourceManager.FindResource(getHeaderFooterResourceKey(DtHeaderFooterResourceKind.ChapterFromTo, l_isSettingPositionHeader)).ToString(), SettingsData.HeaderFooterChapterList.SelectedItem.ItemRange.Start + 1, SettingsData.HeaderFooterChapterList.SelectedItem.ItemRange.End + 1);

                        //左上画像の変更
                        leftImageChange();
                    }
                    else
                    {
                        //[章の範囲]以外の表示を切り替えるイベントが発生し、プレビュー画像のみ変更
                        var l_imageResource = string.Empty;
                        // With no chapter entry or no selection, the label is cleared and only the
                        // preview image changes. Its resource key comes from print style and book
                        // opening, with null and DtImagePosition.None for the other arguments.
                        l_imageResource = getPreviewImageResourceKey(l_printStyle, null, l_bookOpening, DtImagePosition.None);
                        if (l_isSettingPositionHeader)
                            HeaderAllLabel.Content = string.Empty;
                        else
                            FooterAllLabel.Content = string.Empty;
                        // The resource found under that key is cast to BitmapImage before it
                        // becomes the preview image.
                        var l_imageResourceImage = (BitmapImage)m_dialogUtility.ResourceManager.FindResource(l_imageResource);
                        SettingsData.PreviewImage = l_imageResourceImage;
                    }

                    //表示設定チェックボックスの表示/非表示の切替
                    //印刷面指定が片面
                    //ただし、反転印刷であって、印刷面指定に関わらず両面印刷風に振る舞う場合は両面にすること。
                    if (l_printStyle == DtPrintStyle.OneSide
                            || m_dialogUtility.GetFacadeAccessAgent().GetPrintMode() == DtPrintMode.DT_PRINT_MODE_DUPLEX_ROTATION)
                    {
                        // Uses the same visibility rule as the document-level branch: one-sided or
                        // duplex-rotation printing hides all three controls.
                        if (l_isSettingPositionHeader)
                        {
                            HeaderDocumentLastCheckBox.Visibility = Visibility.Hidden;
                            HeaderCheckTwoSideLabel.Visibility = Visibility.Hidden;
                            HeaderCheckBoxLabel.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            FooterDocumentLastCheckBox.Visibility = Visibility.Hidden;
                            FooterCheckTwoSideLabel.Visibility = Visibility.Hidden;
                            FooterCheckBoxLabel.Visibility = Visibility.Hidden;
                        }
                    }
                    //印刷面指定が両面
                    else if (l_printStyle == DtPrintStyle.BothSides)
                    {
                        // For BothSides the two-side label again depends on binding Up or Left.
                        if (l_isSettingPositionHeader)
                        {
                            HeaderDocumentLastCheckBox.Visibility = Visibility.Visible;
                            if (l_bindingLocation == DtBindingLocation.Up
                                   || l_bindingLocation == DtBindingLocation.Left) //綴じ位置が左(上・左)
                            {
                                HeaderCheckTwoSideLabel.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                HeaderCheckTwoSideLabel.Visibility = Visibility.Hidden;
                            }

                            HeaderCheckBoxLabel.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            FooterDocumentLastCheckBox.Visibility = Visibility.Visible;
                            if (l_bindingLocation == DtBindingLocation.Up
                                   || l_bindingLocation == DtBindingLocation.Left) //綴じ位置が左(上・左)
                            {
                                FooterCheckTwoSideLabel.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                FooterCheckTwoSideLabel.Visibility = Visibility.Hidden;
                            }

                            FooterCheckBoxLabel.Visibility = Visibility.Hidden;
                        }

                    }
                    //印刷面指定が製本
                    else
                    {
                        // Booklet and any other remaining style use the OPENING_LEFT rule for the
                        // checkbox label.
                        if (l_isSettingPositionHeader)
                        {
                            HeaderDocumentLastCheckBox.Visibility = Visibility.Visible;
                            HeaderCheckTwoSideLabel.Visibility = Visibility.Hidden;
                            if (l_bookOpening == DtBookOpening.OPENING_LEFT
                                   || l_bookOpening == DtBookOpening.OPENING_LEFT) //左開き・左開き(表紙除く)
                            {
                                HeaderCheckBoxLabel.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                HeaderCheckBoxLabel.Visibility = Visibility.Hidden;
                            }
                        }
                        else
                        {
                            FooterDocumentLastCheckBox.Visibility = Visibility.Visible;
                            FooterCheckTwoSideLabel.Visibility = Visibility.Hidden;
                            if (l_bookOpening == DtBookOpening.OPENING_LEFT
                                    || l_bookOpening == DtBookOpening.OPENING_LEFT) //左開き・左開き(表紙除く)
                            {
                                FooterCheckBoxLabel.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                FooterCheckBoxLabel.Visibility = Visibility.Hidden;
                            }
                        }

                    }

                    if (isSettingPositionLayoutedPage() == false)
                    {
                        // Not Show

                        if (m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader)
                        {
                            // In this branch the side is chosen by comparing with
                            // LayoutedPageHeader, not with l_isSettingPositionHeader. Any other
                            // position hides the footer's three controls.
                            HeaderDocumentLastCheckBox.Visibility = Visibility.Hidden;
                            HeaderCheckTwoSideLabel.Visibility = Visibility.Hidden;
                            HeaderCheckBoxLabel.Visibility = Visibility.Hidden;

                        }
                        else
                        {
                            FooterDocumentLastCheckBox.Visibility = Visibility.Hidden;
                            FooterCheckTwoSideLabel.Visibility = Visibility.Hidden;
                            FooterCheckBoxLabel.Visibility = Visibility.Hidden;
                        }
                    }

                    // [ドキュメントの範囲],[章から始まるページ] Controll visibility.
                    if (l_isSettingPositionHeader)
                    {
                        // Chapter mode hides both the top-page and last-page checkboxes,
                        // overriding any Visible set above, so the last-page checkbox is never
                        // visible here.
                        HeaderDocumentTopCheckBox.Visibility = Visibility.Hidden;
                        HeaderDocumentLastCheckBox.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        FooterDocumentTopCheckBox.Visibility = Visibility.Hidden;
                        FooterDocumentLastCheckBox.Visibility = Visibility.Hidden;
                    }
                }
            }
            catch (Exception l_ex)
            {
                // Logged and rethrown; a failed resource lookup or cast stops the refresh partway
                // through, with some controls already updated.
                CDtDefines.Logger.LogErrorException(l_ex);
                throw;
            }
            finally
            {
                // The end is logged on both the success and exception paths.
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.changedOfControllEnableDisable", null);
            }
        }
        #endregion

    }
}
