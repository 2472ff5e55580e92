/*
 * Runs the header/footer detail dialog's event handling and turns user actions into changes on
 * shared state: the chapter settings dictionary m_chapterHeaderFooterAttribute, keyed by
 * zero-based page range; the bound list and image data in SettingsData; and
 * m_headerFooterAttribute, which the font, position and page-number sub-dialogs edit in place.
 * Each sub-dialog handler snapshots that attribute with Clone, shows the sub-dialog and enables
 * Apply only if the snapshot no longer equals it. OK and Apply both commit through
 * updateHeaderFooterSettings, but only after every image scale box on the edited side has passed
 * validation. Loading raises IgnoreApplyButtonIsEnabled while the controls are initialized, and
 * closing detaches the scale-box focus handlers before the temporary preview folder is deleted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Controls.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Controls;
using Selnevel.elroVo.Editor.Integrate.Editor.Exceptions;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.HeaderFooter
{
    /// <summary>
    /// ヘッダ・フッタ詳細設定ダイアログの機能クラス。
    /// </summary>
    public partial class CDtHeaderFooterDetailDialog : CDtFunctionableDialog, IDeviceSettingChange
    {
        #region メソッド

        /// <summary>
        /// 章リスト選択項目の変更。
        /// 章リスト選択項目に対応するヘッダ・フッタ設定のガイド表示を変更する。
        /// </summary>
        /// <param name="i_start">選択項目ようそ</param>
        /// <param name="i_end">選択項目ようそ</param>
        private void selectChagedChapter(int i_start, int i_end)
        {
            // The current selection's ID is saved first because it is the fallback index when no
            // rebuilt entry matches i_start and i_end; this means an item must already be selected
            // on entry.
            int selectItem = SettingsData.HeaderFooterChapterList.SelectedItem.ID;

            // The list is emptied and rebuilt from the dictionary keys in enumeration order, so
            // list positions follow the dictionary and not the old list.
            SettingsData.HeaderFooterChapterList.Items.Clear();

            foreach (CDtHeaderFooterRange header in m_chapterHeaderFooterAttribute.Keys)
            {
                CDtHeaderFooterListItem item = new CDtHeaderFooterListItem();
                // Ranges are stored zero-based and shown one-based through the ChapterFromTo
                // resource format, so a range with Start 0 and End 2 is displayed with the values
                // 1 and 3.
                string chapterPageString = string.Format(CultureInfo.CurrentCulture, m_dialogUtility.ResourceManager.FindResource(getHeaderFooterResourceKey(DtHeaderFooterResourceKind.ChapterFromTo)).ToString(), header.Start + 1, header.End + 1);
                
                item.Name = chapterPageString;
                item.ItemRange.Start = header.Start;
                item.ItemRange.End = header.End;

                SettingsData.HeaderFooterChapterList.Items.Add(item);
            }

            // With no chapter settings the rebuilt list stays empty and the guide labels keep
            // whatever text they had.
            if (m_chapterHeaderFooterAttribute.Count >= 1)
            {
                CDtHeaderFooterListItem listItem = new CDtHeaderFooterListItem();

                // A linear search takes the first entry whose start and end both equal the
                // requested range and uses its position as the new selection index.
                for (int index = 0; index < SettingsData.HeaderFooterChapterList.Items.Count; ++index)
                {
                    if ((SettingsData.HeaderFooterChapterList.Items[index].ItemRange.Start == i_start)
                        && (SettingsData.HeaderFooterChapterList.Items[index].ItemRange.End == i_end))
                    {
                        selectItem = index;
                        break;
                    }
                }

                // When nothing matched, selectItem still holds the ID read at the top and is used
                // directly as the list index.
                listItem = SettingsData.HeaderFooterChapterList.Items[selectItem];

                SettingsData.HeaderFooterChapterList.SelectedItem = listItem;
                // ScrollIntoView keeps the reselected entry visible after the whole list has been
                // replaced.
                ChapterList.ScrollIntoView(listItem);

                // 章ガイドの表示。
                bool isHead = isSettingPositionHeader(m_commandParameter);

                // Only the guide label of the side being edited changes; isHead is also passed to
                // the resource lookup, so the header and the footer each get their own format
                // string.
                if (isHead)
                {
                    HeaderAllLabel.Content = string.Format(CultureInfo.CurrentCulture, m_dialogUtility.ResourceManager.FindResource(getHeaderFooterResourceKey(DtHeaderFooterResourceKind.ChapterFromTo, isHead)).ToString(), SettingsData.HeaderFooterChapterList.SelectedItem.ItemRange.Start + 1, SettingsData.HeaderFooterChapterList.SelectedItem.ItemRange.End + 1);
                }
                else
                {
                    FooterAllLabel.Content = string.Format(CultureInfo.CurrentCulture, m_dialogUtility.ResourceManager.FindResource(getHeaderFooterResourceKey(DtHeaderFooterResourceKind.ChapterFromTo, isHead)).ToString(), SettingsData.HeaderFooterChapterList.SelectedItem.ItemRange.Start + 1, SettingsData.HeaderFooterChapterList.SelectedItem.ItemRange.End + 1);
                }
            }
        }

        #endregion

        #region イベントハンドラ

        /// <summary>
        /// 章設定削除ボタンクリックイベントハンドラ。
        /// 章設定削除ボタンがクリックされたときの処理を行う。
        /// </summary>
        /// <param name="i_sender">イベント発生オブジェクト</param>
        /// <param name="i_e">イベント引数</param>
        private void chapterSettingDelButtonClickHandler(object i_sender, RoutedEventArgs i_e)
        {
            // Every handler here logs its start, logs and rethrows any exception, and logs its end
            // in finally, so each start entry is paired with an end entry.
            try
            {
                CDtDefines.Logger.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName(nameof(chapterSettingDelButtonClickHandler)), string.Empty);
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.chapterSettingDelButtonClickHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                // The insert-button list box is hidden first, before this handler does anything
                // else; the other button handlers do the same.
                hideInsertButtonListBox();

                // The deletion goes ahead only when the user answers Yes to MG_BND_0181; any other
                // answer leaves the dictionary, the list and the Apply state unchanged.
                if (CDtMessageBox.ShowMessageBox(this, "MG_BND_0181", string.Empty) == DtMessageResult.Yes)
                {
                    // The selection handler is detached so that the removal and the programmatic
                    // reselection below do not run chapterlListBoxSelectionChangedEventHandler; it
                    // is attached again after setHeaderFooterSettingControl.
                    ChapterList.SelectionChanged -= new SelectionChangedEventHandler(this.chapterlListBoxSelectionChangedEventHandler);
                    // The index is captured before the removal so that a neighbouring entry can be
                    // selected afterwards.
                    int selectIndex = ChapterList.SelectedIndex;
                    // The dictionary entry is removed using the selected item's range as the key,
                    // and then the list item itself is removed, so the two stay in step.
                    m_chapterHeaderFooterAttribute.Remove(SettingsData.HeaderFooterChapterList.SelectedItem.ItemRange);
                    CDtHeaderFooterListItem swapItem = SettingsData.HeaderFooterChapterList.SelectedItem;
                    SettingsData.HeaderFooterChapterList.Items.Remove(swapItem);

                    // After the last chapter is deleted, the control enabled states are
                    // recomputed, both guide labels are blanked and the edited side's left, center
                    // and right lists are emptied.
                    if (SettingsData.HeaderFooterChapterList.Items.Count <= 0)
                    {
                        changedOfControllEnableDisable();
                        HeaderAllLabel.Content = string.Empty;
                        FooterAllLabel.Content = string.Empty;

                        if (isSettingPositionHeader(m_commandParameter))
                        {
                            HeaderLeftList.Clear();
                            HeaderCenterList.Clear();
                            HeaderRightList.Clear();
                        }
                        else
                        {
                            FooterLeftList.Clear();
                            FooterCenterList.Clear();
                            FooterRightList.Clear();
                        }
                    }
                    else
                    {
                        // Example: with three entries and index 2 deleted, two remain and index 2
                        // is out of range, so it drops to 1, the last entry. Deleting index 0
                        // keeps index 0, which now holds the former second entry.
                        if (selectIndex >= SettingsData.HeaderFooterChapterList.Items.Count)
                        {
                            selectIndex--;
                        }

                        ChapterList.SelectedIndex = selectIndex;
                        // SelectedItem is taken from the bound list at the same index, so the
                        // ListBox and SettingsData agree before the guide label reads the selected
                        // range.
                        ChapterList.SelectedItem = SettingsData.HeaderFooterChapterList.Items[ChapterList.SelectedIndex];

                        bool isHead = isSettingPositionHeader(m_commandParameter);

                        if (isHead)
                        {
                            HeaderAllLabel.Content = string.Format(CultureInfo.CurrentCulture, m_dialogUtility.ResourceManager.FindResource(getHeaderFooterResourceKey(DtHeaderFooterResourceKind.ChapterFromTo, isHead)).ToString(), SettingsData.HeaderFooterChapterList.SelectedItem.ItemRange.Start + 1, SettingsData.HeaderFooterChapterList.SelectedItem.ItemRange.End + 1);

                            // The edited side's three item lists are cleared before
                            // setHeaderFooterSettingControl runs for the newly selected chapter.
                            HeaderLeftList.Clear();
                            HeaderCenterList.Clear();
                            HeaderRightList.Clear();
                        }
                        else
                        {
                            FooterAllLabel.Content = string.Format(CultureInfo.CurrentCulture, m_dialogUtility.ResourceManager.FindResource(getHeaderFooterResourceKey(DtHeaderFooterResourceKind.ChapterFromTo, isHead)).ToString(), SettingsData.HeaderFooterChapterList.SelectedItem.ItemRange.Start + 1, SettingsData.HeaderFooterChapterList.SelectedItem.ItemRange.End + 1);

                            FooterLeftList.Clear();
                            FooterCenterList.Clear();
                            FooterRightList.Clear();
                        }
                    }

                    // This runs on both branches once the selection is settled, and it runs while
                    // the selection handler is still detached.
                    setHeaderFooterSettingControl();
                    ChapterList.SelectionChanged += new SelectionChangedEventHandler(this.chapterlListBoxSelectionChangedEventHandler);
                    // A confirmed deletion always enables Apply, because the dictionary now
                    // differs from the applied settings.
                    this.updateApplyButtonEnabled(true);
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.chapterSettingDelButtonClickHandler");
            }
        }

        /// <summary>
        /// フォントボタンのクリックイベントハンドラ。
        /// </summary>
        /// <param name="i_sender">イベント発生オブジェクト</param>
        /// <param name="i_e">イベント引数</param>
        private void fontButtonClickHandler(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName(nameof(fontButtonClickHandler)), string.Empty);
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.fontButtonClickHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                hideInsertButtonListBox();

                // The snapshot is needed because the sub-dialog receives m_headerFooterAttribute
                // itself and may change it in place; comparing the two afterwards detects edits
                // whatever the dialog returns.
                CDtHeaderFooter header = m_headerFooterAttribute.Clone();

                m_headerFooterFontDialog = new CDtHeaderFooterFontDialog(m_dialogUtility);
                m_headerFooterFontDialog.Owner = this;

                bool? result = null;

                // In entire-document mode no range is passed and the All method is used. In
                // chapter mode the selected chapter's range and the Chapter method are passed, so
                // a chapter must be selected.
                if (m_headerFooterSettingType == DtHeaderFooterSettingType.EntireDocument)
                {
                    result = m_headerFooterFontDialog.ShowDialog(m_commandParameter, m_headerFooterAttribute, null, DtHeaderFooterFontSettingMethod.All);
                }
                else
                {
                    result = m_headerFooterFontDialog.ShowDialog(m_commandParameter, m_headerFooterAttribute, SettingsData.HeaderFooterChapterList.SelectedItem.ItemRange, DtHeaderFooterFontSettingMethod.Chapter);
                }

                // Only the result is logged; the Apply decision below depends solely on the
                // attribute comparison.
                CDtDefines.Logger.LogCommand(false, m_headerFooterFontDialog.GetType().FullName, "Result[{0}]", result);

                if (!header.Equals(m_headerFooterAttribute))
                {
                    updateApplyButtonEnabled(true);
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                // The field is cleared in finally so that the dialog reference is dropped even
                // when an exception is rethrown.
                m_headerFooterFontDialog = null;
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.fontButtonClickHandler");
            }
        }

        /// <summary>
        /// 位置ボタンのクリックイベントハンドラ。
        /// </summary>
        /// <param name="i_sender">イベント発生オブジェクト</param>
        /// <param name="i_e">イベント引数</param>
        private void positionButtonClickHandler(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName(nameof(positionButtonClickHandler)), string.Empty);
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.positionButtonClickHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                hideInsertButtonListBox();

                // range stays null when no chapter entry is selected; the setting type is passed
                // alongside it so the position dialog gets both.
                CDtHeaderFooterRange range = null;

                if (SettingsData.HeaderFooterChapterList.SelectedItem != null)
                {
                    range = SettingsData.HeaderFooterChapterList.SelectedItem.ItemRange;
                }

                CDtHeaderFooter header = m_headerFooterAttribute.Clone();

                m_headerFooterPositionDialog = new CDtHeaderFooterPositionDialog(m_dialogUtility);
                m_headerFooterPositionDialog.Owner = this;

                // The return value of ShowDialog is ignored; the result is read back from
                // DialogResult only for logging.
                m_headerFooterPositionDialog.ShowDialog(m_commandParameter, m_headerFooterAttribute, m_headerFooterSettingType, range);

                CDtDefines.Logger.LogCommand(false, m_headerFooterPositionDialog.GetType().FullName, "Result[{0}]", m_headerFooterPositionDialog.DialogResult);

                if (!header.Equals(m_headerFooterAttribute))
                {
                    updateApplyButtonEnabled(true);
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                m_headerFooterPositionDialog = null;
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.positionButtonClickHandler");
            }
        }

        /// <summary>
        /// ページ番号ボタンのクリックイベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベント発生オブジェクト</param>
        /// <param name="i_e">イベント引数</param>
        private void pageNoButtonClickHandler(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName(nameof(pageNoButtonClickHandler)), string.Empty);
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.pageNoButtonClickHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                hideInsertButtonListBox();

                CDtHeaderFooterRange range = null;

                if (SettingsData.HeaderFooterChapterList.SelectedItem != null)
                {
                    range = SettingsData.HeaderFooterChapterList.SelectedItem.ItemRange;
                }

                // Same snapshot-and-compare pattern as the font and position handlers: any
                // in-place change made by the page-number dialog enables Apply.
                CDtHeaderFooter header = m_headerFooterAttribute.Clone();

                m_headerFooterPageNoDetailDialog = new CDtHeaderFooterPageNoDetailDialog(m_dialogUtility);
                m_headerFooterPageNoDetailDialog.Owner = this;
                m_headerFooterPageNoDetailDialog.ShowDialog(m_commandParameter, m_headerFooterAttribute, m_headerFooterSettingType, range);

                CDtDefines.Logger.LogCommand(false, m_headerFooterPageNoDetailDialog.GetType().FullName, "Result[{0}]", m_headerFooterPageNoDetailDialog.DialogResult);

                if (!header.Equals(m_headerFooterAttribute))
                {
                    updateApplyButtonEnabled(true);
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                // The field is reset in finally so that no closed dialog instance stays
                // referenced.
                m_headerFooterPageNoDetailDialog = null;
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.pageNoButtonClickHandler");
            }
        }

        /// <summary>
        /// OKボタンクリックイベントハンドラ。
        /// </summary>
        /// <param name="i_sender">イベント発生オブジェクト</param>
        /// <param name="i_e">イベント引数</param>
        private void okButtonClickHandler(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName(nameof(okButtonClickHandler)), string.Empty);
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.okButtonClickHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);
                // The PERFTEST markers bracket the whole OK processing, and the END marker sits in
                // finally so it is logged on success, on a shown error and on a rethrow.
                CDtDefines.Logger.LogComment(32768u, "PERFTEST_START: UC-30-40-38_HfApplyImage");
                // Moving focus to OK raises PreviewLostKeyboardFocus on a focused image scale box.
                // If its value is invalid, the handler sets Handled, WPF cancels the focus change
                // and Focus returns false, so nothing is applied.
                if (HeaderFooteDetailOKButton.Focus())
                {
                    if (updateHeaderFooterSettings())
                    {
                        // DialogResult is set only when updateHeaderFooterSettings succeeds; in
                        // WPF, setting it on a modal window closes that window.
                        DialogResult = true;
                    }
                }
            }
            catch (OutOfMemoryException exception)
            {
                // Out-of-memory, restore-impossible and status-inconsistent failures are logged
                // and rethrown to the caller rather than shown as a message here.
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtRestoreImpossibleException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtStatusInconsistentException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CIwException exception)
            {
                // Other CIwException failures keep the dialog open and show MG_BND_0076 with the
                // exception's own module ID and return code.
                CDtDefines.Logger.LogErrorException(exception);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076", CDtMessageBox.FormatErrorCode(exception._ModuleId, exception._ReturnCode));
            }
            catch (Exception exception)
            {
                // Any remaining exception also shows MG_BND_0076, but with the fixed BND module
                // and the PrintSettingsError code.
                CDtDefines.Logger.LogErrorException(exception);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076", CDtMessageBox.FormatErrorCode("BND", Convert.ToInt32(CDtDefines.DtErrorCode.PrintSettingsError, CultureInfo.InvariantCulture)));
            }
            finally
            {
                CDtDefines.Logger.LogComment(32768u, "PERFTEST_END: UC-30-40-38_HfApplyImage");
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.okButtonClickHandler");
            }
        }

        /// <summary>
        /// 適用ボタンクリックイベントハンドラ。
        /// </summary>
        /// <param name="i_sender">イベント発生オブジェクト</param>
        /// <param name="i_e">イベント引数</param>
        private void applyButtonClickHandler(object i_sender, RoutedEventArgs i_e)
        {
            // The name is built once and used for both the start and the end log entries.
            string dialogName = "CDtHeaderFooterDetailDialog." + CIwLogger.GetMethodName(nameof(applyButtonClickHandler));

            try
            {
                CDtDefines.Logger.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName(nameof(applyButtonClickHandler)), string.Empty);
                CDtDefines.Logger.LogLocalFunctionStart(dialogName, "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);
                
                // Apply validates the scale boxes explicitly, since no focus change is involved,
                // then commits the settings, refreshes the image file paths and disables Apply. A
                // failure at either step leaves Apply enabled.
                if (setValueImageScaleApplyButtonClick())
                {
                    if (updateHeaderFooterSettings())
                    {
                        this.updateImageItemImageFilePath();
                        updateApplyButtonEnabled(false);
                    }
                }
            }
            catch (OutOfMemoryException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtRestoreImpossibleException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtStatusInconsistentException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CIwException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076", CDtMessageBox.FormatErrorCode(exception._ModuleId, exception._ReturnCode));
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076", CDtMessageBox.FormatErrorCode("BND", Convert.ToInt32(CDtDefines.DtErrorCode.PrintSettingsError, CultureInfo.InvariantCulture)));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(dialogName);
            }
        }
        /// <summary>
        /// Collects the scale boxes of the edited side whose position currently draws an image and
        /// validates them in left, center, right order. It returns true when all are valid or when
        /// no position holds an image, and false at the first invalid box.
        /// </summary>
        private bool setValueImageScaleApplyButtonClick()
        {
            string dialogName = "CDtHeaderFooterDetailDialog." + CIwLogger.GetMethodName(nameof(setValueImageScaleApplyButtonClick));
            bool isReset = true;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(dialogName);

                // Scale boxes for positions holding text are left out, so their contents never
                // block Apply.
                List<CDtDecimalNumericUpDownBox> items = new List<CDtDecimalNumericUpDownBox>();
                if (isSettingPositionHeader(m_commandParameter))
                {
                    if (this.SettingsData.HeaderLeftImageData.DrawingDataType == CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Image)
                    {
                        items.Add(this.HeaderLeftImageScale);
                    }
                    if (this.SettingsData.HeaderCenterImageData.DrawingDataType == CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Image)
                    {
                        items.Add(this.HeaderCenterImageScale);
                    }
                    if (this.SettingsData.HeaderRightImageData.DrawingDataType == CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Image)
                    {
                        items.Add(this.HeaderRightImageScale);
                    }
                }
                else
                {
                    if (this.SettingsData.FooterLeftImageData.DrawingDataType == CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Image)
                    {
                        items.Add(this.FooterLeftImageScale);
                    }
                    if (this.SettingsData.FooterCenterImageData.DrawingDataType == CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Image)
                    {
                        items.Add(this.FooterCenterImageScale);
                    }
                    if (this.SettingsData.FooterRightImageData.DrawingDataType == CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Image)
                    {
                        items.Add(this.FooterRightImageScale);
                    }
                }
                // The loop stops at the first failure, so only one error message is shown and
                // focus ends up in that box.
                foreach (CDtDecimalNumericUpDownBox item in items)
                {
                    if (setValueImageScale(item) == false)
                    {
                        isReset = false;
                        break;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(dialogName);
            }
            return isReset;
        }

        /// <summary>
        /// A valid box has its text rewritten from its value. An invalid box shows MG_BND_0186 with
        /// the InvalidHeaderFooterZoomRange code, has its text rounded, takes focus and selects all
        /// its text so the user can retype it, and the method returns false.
        /// </summary>
        private bool setValueImageScale(CDtDecimalNumericUpDownBox i_decimalNumericUpDownBox)
        {
            bool isResult = true;
            if (i_decimalNumericUpDownBox.ValidateText())
            {
                i_decimalNumericUpDownBox.SetTextByValue();
                isResult = true;
            }
            else
            {
                string ErrorCode = CDtMessageBox.FormatErrorCode("BND", Convert.ToInt32(CDtDefines.DtErrorCode.InvalidHeaderFooterZoomRange, CultureInfo.InvariantCulture));
                CDtMessageBox.ShowMessageBox(this, "MG_BND_0186", ErrorCode);
                i_decimalNumericUpDownBox.RoundText();

                i_decimalNumericUpDownBox.Focus();
                i_decimalNumericUpDownBox.SelectAll();
                isResult = false;
            }
            return isResult;
        }

        /// <summary>
        /// フォーカス移動のイベント
        /// </summary>
        /// <param name="i_sender">イベント発生オブジェクト</param>
        /// <param name="i_e">イベント引数</param>
        private void lostKeyboardFocusEventHandler(object i_sender, KeyboardFocusChangedEventArgs i_e)
        {
            string dialogName = "CDtHeaderFooterDetailDialog." + CIwLogger.GetMethodName(nameof(lostKeyboardFocusEventHandler));

            try
            {
                CDtDefines.Logger.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName(nameof(lostKeyboardFocusEventHandler)), string.Empty);
                CDtDefines.Logger.LogLocalFunctionStart(dialogName);

                // Validation is skipped when focus is moving to Cancel, so the user can cancel
                // with an invalid value, and when OldFocus is the box itself. Setting Handled
                // cancels the focus move and keeps the user in the box.
                CDtDecimalNumericUpDownBox decimalNumericUpDownBox = i_sender as CDtDecimalNumericUpDownBox;
                if ((decimalNumericUpDownBox != null)
                    && (i_e.NewFocus != HeaderFooteDetailCancelButton)
                    && (i_e.OldFocus != decimalNumericUpDownBox))
                {
                    if (setValueImageScale(decimalNumericUpDownBox) == false)
                    {
                        i_e.Handled = true;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(dialogName);
            }
        }

        /// <summary>
        /// 解除ボタンクリックイベントハンドラ。
        /// </summary>
        /// <param name="i_sender">イベント発生オブジェクト</param>
        /// <param name="i_e">イベント引数</param>
        private void releaseButtonClickHandler(object i_sender, RoutedEventArgs i_e)
        {
            string dialogName = "CDtHeaderFooterDetailDialog." + CIwLogger.GetMethodName(nameof(releaseButtonClickHandler));

            try
            {
                CDtDefines.Logger.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName(nameof(releaseButtonClickHandler)), string.Empty);
                CDtDefines.Logger.LogLocalFunctionStart(dialogName);

                // Both variables stay null unless the sender is one of the six image release
                // buttons.
                CDtTextControlData textControlData = null;
                CDtHeaderFooterImageItem imageData = null;

                // Each release button maps to the text data and image data of its own position,
                // three header positions and three footer positions.
                if (i_sender == HeaderLeftImageReleaseButton)
                {
                    textControlData = SettingsData.HeaderLeftTextData;
                    imageData = SettingsData.HeaderLeftImageData;
                }
                else if (i_sender == HeaderCenterImageReleaseButton)
                {
                    textControlData = SettingsData.HeaderCenterTextData;
                    imageData = SettingsData.HeaderCenterImageData;
                }
                else if (i_sender == HeaderRightImageReleaseButton)
                {
                    textControlData = SettingsData.HeaderRightTextData;
                    imageData = SettingsData.HeaderRightImageData;
                }
                else if (i_sender == FooterLeftImageReleaseButton)
                {
                    textControlData = SettingsData.FooterLeftTextData;
                    imageData = SettingsData.FooterLeftImageData;
                }
                else if (i_sender == FooterCenterImageReleaseButton)
                {
                    textControlData = SettingsData.FooterCenterTextData;
                    imageData = SettingsData.FooterCenterImageData;
                }
                else if (i_sender == FooterRightImageReleaseButton)
                {
                    textControlData = SettingsData.FooterRightTextData;
                    imageData = SettingsData.FooterRightImageData;
                }

                // The position's drawing type is switched back to Text while its current image
                // path is passed on, and then the text and image control visibility is recomputed
                // for that position.
                this.setImageFilePath(imageData, imageData.ImageFilePath, CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Text);
                this.setTextImageVisibility(textControlData, imageData, true);

                // 解除ボタンが選択された解除するため、ページ番号にフォーカスを選択がなくなった場合はボタンを非活性にする。
                updatePageNumberButtonEnabled();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(dialogName);
            }
        }

        /// <summary>
        /// 読み込みイベントハンドラ。
        /// </summary>
        /// <param name="i_sender">イベント発生オブジェクト</param>
        /// <param name="i_e">イベント引数</param>
        private void loadedEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.loadedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                // The flag stays raised for the whole initialization and is lowered in finally, so
                // it is never left set after loading, even if initialization throws.
                SettingsData.IgnoreApplyButtonIsEnabled = true;

                bool isHeader = isSettingPositionHeader(m_commandParameter);
                bool isLayoutedPage = isSettingPositionLayoutedPage();

                // The title resource is chosen by whether the setting position is a laid-out page,
                // and it is formatted with no arguments.
                Title = string.Format(CultureInfo.CurrentCulture, m_dialogUtility.ResourceManager.FindResource(getHeaderFooterResourceKey(DtHeaderFooterResourceKind.Title, isLayoutedPage)).ToString(), new object[] { });

                // 設定位置に合わせてTabStopを変更する
                HeaderButton.IsTabStop = isHeader;
                // Only the button of the side being edited stays in the tab order.
                FooterButton.IsTabStop = !isHeader;


                // The window is positioned relative to its Owner before any content is
                // initialized.
                CDtCommonUIControlsUtility.SetWindowStartupLocation(this, Owner);

                AllRadioButton.Focus();

                // Only these two setting types are copied into the selector; any other value
                // leaves the selector as it was.
                if (m_headerFooterSettingType == DtHeaderFooterSettingType.EntireDocument)
                {
                    SettingsData.HeaderFooterSettingMethod.SelectedItem = DtHeaderFooterSettingType.EntireDocument;
                }
                else if (m_headerFooterSettingType == DtHeaderFooterSettingType.EveryChapter)
                {
                    SettingsData.HeaderFooterSettingMethod.SelectedItem = DtHeaderFooterSettingType.EveryChapter;
                }

                dispLable();

                // The field is read back from the selector, so from here on
                // m_headerFooterSettingType matches what the UI shows.
                m_headerFooterSettingType = SettingsData.HeaderFooterSettingMethod.SelectedItem;

                // The order matters: the settings are initialized first, then control enabled
                // states are derived from them, and only then does leftImageChange run.
                initializeHeaderFooterDetailSettings();
                changedOfControllEnableDisable();
                leftImageChange();
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                SettingsData.IgnoreApplyButtonIsEnabled = false;

                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.loadedEventHandler");
            }
        }

        /// <summary>
        /// ウィンドウが閉じられるときのイベントハンドラ。
        /// </summary>
        /// <param name="i_sender">イベント発生オブジェクト</param>
        /// <param name="i_e">イベント引数</param>
        private void closingEventHandler(object i_sender, CancelEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.closingEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                // All six scale boxes are detached while the window closes, so focus leaving a box
                // during closing no longer runs validation, shows a message or cancels the focus
                // move.
                this.HeaderLeftImageScale.PreviewLostKeyboardFocus -= this.lostKeyboardFocusEventHandler;
                this.HeaderCenterImageScale.PreviewLostKeyboardFocus -= this.lostKeyboardFocusEventHandler;
                this.HeaderRightImageScale.PreviewLostKeyboardFocus -= this.lostKeyboardFocusEventHandler;
                this.FooterLeftImageScale.PreviewLostKeyboardFocus -= this.lostKeyboardFocusEventHandler;
                this.FooterCenterImageScale.PreviewLostKeyboardFocus -= this.lostKeyboardFocusEventHandler;
                this.FooterRightImageScale.PreviewLostKeyboardFocus -= this.lostKeyboardFocusEventHandler;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.closingEventHandler");
            }
        }

        /// <summary>
        /// ウィンドウが閉じられた後のイベントハンドラ。
        /// </summary>
        /// <param name="i_sender">イベント発生オブジェクト</param>
        /// <param name="i_e">イベント引数</param>
        private void closedEventHandler(object i_sender, EventArgs i_e)
        {
            // Runs once the window has closed, whatever DialogResult was, so the preview image's
            // temporary folder is deleted after OK, Cancel or any other close.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(nameof(closedEventHandler)), "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                // 一時フォルダ削除
                m_headerFooterPreviewImage.DeleteTemporaryFolder();
            }
            finally
            {
                 CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(nameof(closedEventHandler)));
            }
        }

        #endregion
    }
}
