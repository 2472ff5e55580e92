/*
 * Drives the chapter list and the preview picture in the header/footer detail dialog. In
 * every-chapter mode, leaving a chapter copies the on-screen text, images, draw options and
 * left/right reversal into m_chapterHeaderFooterAttribute for that chapter, then relabels the
 * range for the newly selected one. A first selection with nothing deselected loads the chosen
 * chapter through dispChapterItem instead. Focus and click handlers route into leftImageChange,
 * centerImageChange or rightImageChange, which read the document's print style, book opening and
 * binding location and let getPreviewImageResourceKey choose the resource for
 * SettingsData.PreviewImage. Text changes toggle the page-number buttons, and setInsertListFormat
 * fills the six insert list boxes from the macro alternatives.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Binder.Editor.Dialog.PrintTemplate;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Controls;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Integrate.CommonProcessor;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.HeaderFooter
{
    /// <summary>
    /// ヘッダ/フッタ設定 詳細設定の処理を定義します。
    /// </summary>
    public partial class CDtHeaderFooterDetailDialog : CDtFunctionableDialog, IDeviceSettingChange
    {
        #region プライベート処理

        /// <summary>
        /// 各種ボタンの有効無効処理
        /// </summary>
        private void changeEnableChapterListControlGroup()
        {
            // Apart from getPreviewImageResourceKey and onTextChangedEventHandler, every method
            // here logs any exception and rethrows it with throw;, which keeps the original stack
            // trace, while finally writes the end-of-function log on success and failure alike.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.changeEnableChapterListControlGroup");
                // Print style and book opening are read from the document through the facade on
                // every call, so the preview follows the document's current values.
                DtPrintStyle printStyle = (DtPrintStyle)m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.PrintStyle);
                DtBookOpening bookOpening = (DtBookOpening)m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.BookOpening);
                string strImageKey = string.Empty;
                // With a selected chapter the preview goes to leftImageChange and shows the
                // left-position picture; with an empty list or no selection the label is reset and
                // the neutral picture is shown instead.
                if (SettingsData.HeaderFooterChapterList.Items.Count > 0 && SettingsData.HeaderFooterChapterList.SelectedItem != null)
                {
                    leftImageChange();
                }
                else
                {
                    // isHeader, derived from m_commandParameter, decides whether the header or the
                    // footer resource key is looked up.
                    bool isHeader = isSettingPositionHeader(m_commandParameter);

                    ChapterListLable.Content = string.Format(CultureInfo.CurrentCulture, m_dialogUtility.ResourceManager.FindResource(getHeaderFooterResourceKey(
                                                DtHeaderFooterResourceKind.ChapterListLabel,
                                                new Nullable<bool>(isHeader))).ToString());
                    // Position None with a null binding location falls into the center/none branch
                    // of getPreviewImageResourceKey, which never reads binding location; for
                    // example a booklet opening left gives PreviewBookletSymmetry.
                    strImageKey = getPreviewImageResourceKey(printStyle, null, bookOpening, DtImagePosition.None);

                    // The FindResource result is cast directly to BitmapImage, so the resource
                    // stored under this key must be a BitmapImage or the cast throws.
                    BitmapImage bmimage = (BitmapImage)m_dialogUtility.ResourceManager.FindResource(strImageKey);
                    // SettingsData.PreviewImage is shared with the three image-change methods, so
                    // whichever of them runs last decides the picture shown.
                    SettingsData.PreviewImage = bmimage;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.changeEnableChapterListControlGroup");
            }
        }

        /// <summary>
        /// SelectionChangedイベントのイベントハンドラです。
        /// </summary>
        /// <param name="i_sender">parameter</param>
        /// <param name="i_e">parameter</param>
        private void chapterlListBoxSelectionChangedEventHandler(object i_sender, SelectionChangedEventArgs i_e)
        {
            try
            {
                // The command log line comes before the function-start log, as in the other
                // user-triggered handlers.
                CDtDefines.Logger.LogCommand(this.GetType().FullName + '.' + CIwLogger.GetMethodName("chapterlListBoxSelectionChangedEventHandler"), string.Empty);
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.chapterlListBoxSelectionChangedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);
                // Only every-chapter mode keeps per-chapter settings; in any other mode a
                // selection change does nothing beyond logging.
                if (m_headerFooterSettingType == DtHeaderFooterSettingType.EveryChapter)
                {
                    // The label and preview are refreshed before anything is saved, so they
                    // reflect the new selection state even when no chapter is selected.
                    changeEnableChapterListControlGroup();
                    // With an empty list there is no chapter to save or load, so the rest is
                    // skipped.
                    if (SettingsData.HeaderFooterChapterList.Items.Count >= 1)
                    {
                        // 設定したヘッダ/フッタ情報の反映
                        try
                        {
                            // The flag is held true for the whole save-and-load span and is reset
                            // in finally even if a step throws, so it never stays set after the
                            // handler returns.
                            SettingsData.IgnoreApplyButtonIsEnabled = true;
                            // The two clauses together reduce to RemovedItems.Count != 0: whenever
                            // a chapter was deselected, with or without a new one selected, its
                            // settings are saved first. A pure addition with nothing removed, such
                            // as the first pick, takes the else branch below.
                            if (((i_e.AddedItems.Count != 0) && (i_e.RemovedItems.Count != 0)) ||
                                ((i_e.AddedItems.Count == 0) && (i_e.RemovedItems.Count != 0)))
                            {
                                // Only the first removed item is saved.
                                CDtHeaderFooterListItem item = i_e.RemovedItems[0] as CDtHeaderFooterListItem;
                                // 選択解除された章へ設定を反映
                                if (m_chapterHeaderFooterAttribute.ContainsKey(item.ItemRange))
                                {
                                    CDtHeaderFooterArea chapterHeaderFooterAttributes = m_chapterHeaderFooterAttribute[item.ItemRange];
                                    //テキストデータの設定
                                    if (isSettingPositionHeader(m_commandParameter))
                                    {
                                        // Header and footer keep separate control sets, so the
                                        // side being edited decides which text and image controls
                                        // are read. Each position's text goes through
                                        // replaceDisplayTextToMacroText and its image data through
                                        // setHeaderFooterPositionImage, left, center and right in
                                        // turn.
                                        chapterHeaderFooterAttributes.Left.Text = replaceDisplayTextToMacroText(SettingsData.HeaderLeftTextData.Text);
                                        chapterHeaderFooterAttributes.Center.Text = replaceDisplayTextToMacroText(SettingsData.HeaderCenterTextData.Text);
                                        chapterHeaderFooterAttributes.Right.Text = replaceDisplayTextToMacroText(SettingsData.HeaderRightTextData.Text);
                                        //画像データの設定
                                        setHeaderFooterPositionImage(chapterHeaderFooterAttributes.Left, SettingsData.HeaderLeftImageData);
                                        setHeaderFooterPositionImage(chapterHeaderFooterAttributes.Center, SettingsData.HeaderCenterImageData);
                                        setHeaderFooterPositionImage(chapterHeaderFooterAttributes.Right, SettingsData.HeaderRightImageData);
                                    }
                                    else
                                    {
                                        // The footer branch mirrors the header branch using the
                                        // footer controls, so a change to one branch must be
                                        // repeated in the other.
                                        chapterHeaderFooterAttributes.Left.Text = replaceDisplayTextToMacroText(SettingsData.FooterLeftTextData.Text);
                                        chapterHeaderFooterAttributes.Center.Text = replaceDisplayTextToMacroText(SettingsData.FooterCenterTextData.Text);
                                        chapterHeaderFooterAttributes.Right.Text = replaceDisplayTextToMacroText(SettingsData.FooterRightTextData.Text);
                                        //画像データの設定
                                        setHeaderFooterPositionImage(chapterHeaderFooterAttributes.Left, SettingsData.FooterLeftImageData);
                                        setHeaderFooterPositionImage(chapterHeaderFooterAttributes.Center, SettingsData.FooterCenterImageData);
                                        setHeaderFooterPositionImage(chapterHeaderFooterAttributes.Right, SettingsData.FooterRightImageData);
                                    }

                                    // DrawOption is reset to None and rebuilt from the three check
                                    // boxes, so an option unchecked since the last save is
                                    // cleared. For example, with first page and chapter-first page
                                    // checked the result is FirstPage | FirstPageInChapter.
                                    chapterHeaderFooterAttributes.DrawOption = DtHeaderFooterDrawOption.None;
                                    // 描画オプションの設定
                                    if (SettingsData.HeaderFooterTopPage.IsChecked == true)
                                    {
                                        chapterHeaderFooterAttributes.DrawOption |= DtHeaderFooterDrawOption.FirstPage;
                                    }
                                    if (SettingsData.HeaderFooterEndPage.IsChecked == true)
                                    {
                                        chapterHeaderFooterAttributes.DrawOption |= DtHeaderFooterDrawOption.LastPage;
                                    }
                                    if (SettingsData.HeaderFooterChapterTopPage.IsChecked == true)
                                    {
                                        chapterHeaderFooterAttributes.DrawOption |= DtHeaderFooterDrawOption.FirstPageInChapter;
                                    }

                                    // The reversal flag depends on print style. Two-sided printing
                                    // reads the two-side check box, booklet printing reads the
                                    // objection-page check box, and any other style leaves the
                                    // stored IsReverseLeftRightPosition unchanged.
                                    DtPrintStyle printStyle = (DtPrintStyle)m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.PrintStyle);
                                    if (printStyle == DtPrintStyle.BothSides)
                                    {
                                        if (SettingsData.HeaderFooterTwoSidePage.IsChecked == true)
                                        {
                                            chapterHeaderFooterAttributes.IsReverseLeftRightPosition = true;
                                        }
                                        else
                                        {
                                            chapterHeaderFooterAttributes.IsReverseLeftRightPosition = false;
                                        }
                                    }
                                    else if (printStyle == DtPrintStyle.Booklet)
                                    {
                                        if (SettingsData.HeaderFooterObjectionPage.IsChecked == true)
                                        {
                                            chapterHeaderFooterAttributes.IsReverseLeftRightPosition = true;

                                        }
                                        else
                                        {
                                            chapterHeaderFooterAttributes.IsReverseLeftRightPosition = false;
                                        }
                                    }

                                    setHeaderFooterSettingControl();
                                    // When another chapter was selected in the same event, the
                                    // range label is rewritten for that chapter. ItemRange is
                                    // zero-based, so Start 0 and End 2 are shown as chapters 1 to
                                    // 3.
                                    if (i_e.AddedItems.Count >= 1)
                                    {
                                        // The newly selected chapter is taken from the first added
                                        // item.
                                        CDtHeaderFooterListItem addedItem = i_e.AddedItems[0] as CDtHeaderFooterListItem;
                                        //章ラベルの更新
                                        bool isHeader = isSettingPositionHeader(m_commandParameter);
                                        // Only the label of the side being edited changes; the
                                        // other side's label keeps its text.
                                        if (isHeader)
                                        {
                                            HeaderAllLabel.Content = string.Format(CultureInfo.CurrentCulture, m_dialogUtility.ResourceManager.FindResource(getHeaderFooterResourceKey(DtHeaderFooterResourceKind.ChapterFromTo, new Nullable<bool>(isHeader))).ToString(), addedItem.ItemRange.Start + 1, addedItem.ItemRange.End + 1);
                                        }
                                        else
                                        {
                                            FooterAllLabel.Content = string.Format(CultureInfo.CurrentCulture, m_dialogUtility.ResourceManager.FindResource(getHeaderFooterResourceKey(DtHeaderFooterResourceKind.ChapterFromTo, new Nullable<bool>(isHeader))).ToString(), addedItem.ItemRange.Start + 1, addedItem.ItemRange.End + 1);
                                        }
                                    }

                                }
                            }
                            else if (i_e.AddedItems.Count > 0 && i_e.RemovedItems.Count == 0)
                            {
                                // With nothing deselected there is no earlier chapter to save, so
                                // control enabling is refreshed and the chosen chapter is shown
                                // through dispChapterItem.
                                changedOfControllEnableDisable();
                                CDtHeaderFooterListItem item = i_e.AddedItems[0] as CDtHeaderFooterListItem;
                                dispChapterItem(item);
                            }
                        }
                        finally
                        {
                            SettingsData.IgnoreApplyButtonIsEnabled = false;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.chapterlListBoxSelectionChangedEventHandler");
            }

        }

        /// <summary>
        /// 両面設定クリックイベントです。
        /// </summary>
        /// <param name="i_sender">parameter</param>
        /// <param name="i_e">parameter</param>
        private void changeTowSideClickHandler(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogCommand(this.GetType().FullName + '.' + CIwLogger.GetMethodName("changeTowSideClickHandler"), string.Empty);
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.changeTowSideClickHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);
                // Toggling the two-side option can change the left/right decision in
                // getPreviewImageResourceKey, so the left-position preview is recomputed.
                leftImageChange();
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.changeTowSideClickHandler");
            }
        }

        /// <summary>
        /// 冊子開き方向クリックイベントです
        /// </summary>
        /// <param name="i_sender">parameter</param>
        /// <param name="i_e">parameter</param>
        private void changeBookletClickHandler(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogCommand(this.GetType().FullName + '.' + CIwLogger.GetMethodName("changeBookletClickHandler"), string.Empty);
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.changeBookletClickHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);
                // A booklet click also rebuilds the left-position preview, because the booklet
                // branch of the key choice reads the objection-page check box and the book
                // opening.
                leftImageChange();
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.changeBookletClickHandler");
            }
        }

        /// <summary>
        /// 左側テキストボックスフォーカス取得
        /// </summary>
        /// <param name="i_sender">parameter</param>
        /// <param name="i_e">parameter</param>
        private void leftTextBoxGotFocus(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.leftTextBoxGotFocus", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);
                // Focus on a text box shows the preview for that position: the left, center and
                // right boxes map to leftImageChange, centerImageChange and rightImageChange.
                leftImageChange();
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.leftTextBoxGotFocus");
            }
        }

        /// <summary>
        /// 中央テキストボックスフォーカス取得
        /// </summary>
        /// <param name="i_sender">parameter</param>
        /// <param name="i_e">parameter</param>
        private void centerTextBoxGotFocus(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.centerTextBoxGotFocus", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);
                // The center preview depends only on print style and book opening, because the
                // center branch of getPreviewImageResourceKey reads neither the binding location
                // nor the check boxes.
                centerImageChange();
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.centerTextBoxGotFocus");
            }
        }

        /// <summary>
        /// 右側テキストボックスフォーカス取得
        /// </summary>
        /// <param name="i_sender">parameter</param>
        /// <param name="i_e">parameter</param>
        private void rightTextBoxGotFocus(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.rightTextBoxGotFocus", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);
                rightImageChange();
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.rightTextBoxGotFocus");
            }
        }

        /// <summary>
        /// 左側画像変更用関数
        /// </summary>
        private void leftImageChange()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.leftImageChange");
                string strImageKey = string.Empty;
                // Binding location is also read here, because the left/right branch of
                // getPreviewImageResourceKey needs it to choose the picture for two-sided
                // printing.
                DtPrintStyle printStyle = (DtPrintStyle)m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.PrintStyle);
                DtBookOpening bookOpening = (DtBookOpening)m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.BookOpening);
                DtBindingLocation bindingLocation = (DtBindingLocation)m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.BindingLocation);

                strImageKey = getPreviewImageResourceKey(printStyle, bindingLocation, bookOpening, DtImagePosition.Left);

                // The chosen picture replaces SettingsData.PreviewImage, and a missing or
                // non-bitmap resource surfaces here as an exception that is logged and rethrown.
                BitmapImage bmimage = (BitmapImage)m_dialogUtility.ResourceManager.FindResource(strImageKey);
                SettingsData.PreviewImage = bmimage;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.leftImageChange");
            }
        }

        /// <summary>
        /// 中央画像変更用関数
        /// </summary>
        private void centerImageChange()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.centerImageChange");
                string strImageKey = string.Empty;
                DtPrintStyle printStyle = (DtPrintStyle)m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.PrintStyle);
                DtBookOpening bookOpening = (DtBookOpening)m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.BookOpening);

                // A null binding location is passed because the center branch never reads it.
                strImageKey = getPreviewImageResourceKey(printStyle, null, bookOpening, DtImagePosition.Center);

                BitmapImage bmimage = (BitmapImage)m_dialogUtility.ResourceManager.FindResource(strImageKey);
                SettingsData.PreviewImage = bmimage;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.centerImageChange");
            }
        }

        /// <summary>
        /// 右側画像変更用関数
        /// </summary>
        private void rightImageChange()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.rightImageChange");
                string strImageKey = string.Empty;
                DtPrintStyle printStyle = (DtPrintStyle)m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.PrintStyle);
                DtBookOpening bookOpening = (DtBookOpening)m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.BookOpening);
                DtBindingLocation bindingLocation = (DtBindingLocation)m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.BindingLocation);

                // This follows the same path as leftImageChange with DtImagePosition.Right. Left
                // and right share one decision tree, so the key can differ only through the
                // position passed on to getHeaderFooterResourceKey.
                strImageKey = getPreviewImageResourceKey(printStyle, bindingLocation, bookOpening, DtImagePosition.Right);

                BitmapImage bmimage = (BitmapImage)m_dialogUtility.ResourceManager.FindResource(strImageKey);
                SettingsData.PreviewImage = bmimage;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.rightImageChange");
            }
        }

        /// <summary>
        /// プレビュー画像KEY取得関数
        /// </summary>
        /// <param name="i_printStyle">印刷方法</param>
        /// <param name="i_bindingLocation">綴じ位置</param>
        /// <param name="i_bookletOpening">冊子開き方向</param>
        /// <param name="i_imagePosition">画像位置</param>
        /// <returns>プレビュー画像キー</returns>
        private string getPreviewImageResourceKey(DtPrintStyle i_printStyle, Nullable<DtBindingLocation> i_bindingLocation, DtBookOpening i_bookletOpening, DtImagePosition i_imagePosition)
        {
            // strImageKey is declared outside try so that finally can log it. If an exception
            // occurs before it is assigned, the log shows an empty key, and the exception
            // propagates without the error log that other methods write.
            string strImageKey = string.Empty;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.getPreviewImageResourceKey", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_printStyle, i_bindingLocation, i_bookletOpening, i_imagePosition);
                bool isHeader = isSettingPositionHeader(m_commandParameter);
                // PreviewOneSide is the fallback for any print style or image position that none
                // of the branches below matches.
                DtHeaderFooterResourceKind resourceKind = DtHeaderFooterResourceKind.PreviewOneSide;
                //① 印刷の片面/両面・冊子種類選択・印刷位置によって、画像リソースを下記より選択する
                //（左下、中下、右下は共通とする）
                if (i_imagePosition.Equals(DtImagePosition.Left) || i_imagePosition.Equals(DtImagePosition.Right))
                {
                    // One-sided printing gives the same picture whatever the binding location,
                    // book opening or check boxes.
                    if (i_printStyle == DtPrintStyle.OneSide)                                    // 片面
                    {
                        resourceKind = DtHeaderFooterResourceKind.PreviewOneSide;
                    }
                    else if (i_printStyle == DtPrintStyle.BothSides)                              // 両面
                    {
                        // The inside-out picture needs all three conditions:
                        // isSettingPositionLayoutedPage returns true, the binding is left or
                        // right, and the two-side box is checked. A null binding location compares
                        // unequal to both values. Example: BothSides, binding Left, box checked
                        // and a layouted page give PreviewTwoSideInsideOut; the same with the box
                        // unchecked gives PreviewTwoSideNotInsideOut.
                        if (isSettingPositionLayoutedPage() &&
                            (i_bindingLocation == DtBindingLocation.Right || i_bindingLocation == DtBindingLocation.Left) &&
                            (SettingsData.HeaderFooterTwoSidePage.IsChecked == true))
                        {
                            resourceKind = DtHeaderFooterResourceKind.PreviewTwoSideInsideOut;
                        }
                        else
                        {
                            resourceKind = DtHeaderFooterResourceKind.PreviewTwoSideNotInsideOut;
                        }
                    }
                    else if (i_printStyle == DtPrintStyle.Booklet)                                         // 冊子
                    {
                        // A left or right opening picks the symmetric picture only when the
                        // layouted-page test passes and the objection-page box is checked; any
                        // other opening value uses the upside-down picture.
                        if (i_bookletOpening == DtBookOpening.OPENING_LEFT ||
                            i_bookletOpening == DtBookOpening.OPENING_RIGHT)   // 冊子（開き方向：左/右）
                        {
                            if (isSettingPositionLayoutedPage() && (SettingsData.HeaderFooterObjectionPage.IsChecked == true))
                            {
                                resourceKind = DtHeaderFooterResourceKind.PreviewBookletSymmetry;     // 冊子（①袋とじ）
                            }
                            else
                            {
                                resourceKind = DtHeaderFooterResourceKind.PreviewBookletAsymmetry;    // 冊子（②物件とじ）
                            }
                        }
                        else    // 冊子（開き方向：上下）
                        {
                            resourceKind = DtHeaderFooterResourceKind.PreviewBookletUpsideDown;       // 冊子（③）
                        }
                    }
                }
                //② 印刷の片面/両面・冊子種類選択によって、画像リソースを下記より選択する
                //（中央 ※常に非表示の画像を選択する
                else if (i_imagePosition.Equals(DtImagePosition.Center) || i_imagePosition.Equals(DtImagePosition.None))
                {
                    // Center and None ignore binding location and check boxes. Two-sided printing
                    // always maps to the inside-out picture, and a left or right booklet always
                    // maps to the symmetric one, whatever the settings.
                    if (i_printStyle == DtPrintStyle.OneSide)
                    {
                        resourceKind = DtHeaderFooterResourceKind.PreviewOneSide;
                    }
                    else if (i_printStyle == DtPrintStyle.BothSides)
                    {
                        resourceKind = DtHeaderFooterResourceKind.PreviewTwoSideInsideOut;
                    }
                    else if (i_printStyle == DtPrintStyle.Booklet)
                    {
                        if (i_bookletOpening == DtBookOpening.OPENING_LEFT || i_bookletOpening == DtBookOpening.OPENING_RIGHT)
                        {
                            resourceKind = DtHeaderFooterResourceKind.PreviewBookletSymmetry;   // 冊子（①袋とじ）
                        }
                        else
                        {
                            resourceKind = DtHeaderFooterResourceKind.PreviewBookletUpsideDown; // 冊子（③）
                        }
                    }
                }
                // The final key combines the chosen kind, the header/footer side and the image
                // position. For example, a footer with BothSides and Center asks for
                // PreviewTwoSideInsideOut with isHeader false and Center.
                strImageKey = getHeaderFooterResourceKey(resourceKind, new Nullable<bool>(isHeader), i_imagePosition);
                return strImageKey;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.getPreviewImageResourceKey", "Return = {0}", strImageKey);
            }
        }

        /// <summary>
        /// テキストボックスの変更イベントハンドラー
        /// </summary>
        /// <param name="i_sender">parameter</param>
        /// <param name="i_e">parameter</param>
        private void onTextChangedEventHandler(object i_sender, TextChangedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogCommand(this.GetType().FullName + '.' + CIwLogger.GetMethodName("onTextChangedEventHandler"), string.Empty);
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.onTextChangedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);
                // All three flags start false, so with no page-number macro in any position both
                // buttons end up disabled.
                bool leftHitFlg = false;
                bool centerHitFlg = false;
                bool rightHitFlg = false;
                if (isSettingPositionHeader(m_commandParameter))
                {
                    // 入れ替わる場合をの考慮する
                    CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType leftDataType = i_sender.Equals(HeaderLeftList) ? CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Text : SettingsData.HeaderLeftImageData.DrawingDataType;
                    CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType centerDataType = i_sender.Equals(HeaderCenterList) ? CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Text : SettingsData.HeaderCenterImageData.DrawingDataType;
                    CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType rightDataType = i_sender.Equals(HeaderRightList) ? CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Text : SettingsData.HeaderRightImageData.DrawingDataType;
                    // ページ番号マクロの有無を判定する
                    leftHitFlg = isWithPageNoMacro(SettingsData.HeaderLeftTextData.Text, leftDataType);
                    centerHitFlg = isWithPageNoMacro(SettingsData.HeaderCenterTextData.Text, centerDataType);
                    rightHitFlg = isWithPageNoMacro(SettingsData.HeaderRightTextData.Text, rightDataType);
                }
                else
                {
                    CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType leftDataType = i_sender.Equals(FooterLeftList) ? CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Text : SettingsData.FooterLeftImageData.DrawingDataType;
                    CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType centerDataType = i_sender.Equals(FooterCenterList) ? CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Text : SettingsData.FooterCenterImageData.DrawingDataType;
                    CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType rightDataType = i_sender.Equals(FooterRightList) ? CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Text : SettingsData.FooterRightImageData.DrawingDataType;
                    // ページ番号マクロの有無を判定する
                    leftHitFlg = isWithPageNoMacro(SettingsData.FooterLeftTextData.Text, leftDataType);
                    centerHitFlg = isWithPageNoMacro(SettingsData.FooterCenterTextData.Text, centerDataType);
                    rightHitFlg = isWithPageNoMacro(SettingsData.FooterRightTextData.Text, rightDataType);
                }
                if (leftHitFlg || centerHitFlg || rightHitFlg)
                {
                    // Both page-number buttons are switched together, whichever side is being
                    // edited.
                    PageNoSettingButton.IsEnabled = true;
                    HeaderPageNoSettingButton.IsEnabled = true;
                }
                else
                {
                    PageNoSettingButton.IsEnabled = false;
                    HeaderPageNoSettingButton.IsEnabled = false;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.onTextChangedEventHandler");
            }
        }

        /// <summary>
        /// 差し込みリスト(ListBox)にフォーマット
        /// </summary>
        private void setInsertListFormat()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.setInsertListFormat");
                // 機能候補取得
                IList<CDtAlternativeItem> macroAlternatives = m_dialogUtility.GetFacadeAccessAgent().GetHeaderFooterMacroAlternative();
                // The display/macro table is filled lazily: a null or empty table triggers
                // cacheInsertMacroList before the matching loop reads it.
                if (m_dispAndMacroTextTeble == null || m_dispAndMacroTextTeble.Count == 0)
                {
                    cacheInsertMacroList();
                }

                // A fresh list is built on each call from the current alternatives.
                IList<CDtMacroDataItem> list = new List<CDtMacroDataItem>();
                // Names follow the order of the macro alternatives, not the order of the cache. An
                // alternative that matches several cache entries adds one name for each, and one
                // with no match or a non-string ID adds nothing.
                foreach (CDtAlternativeItem item in macroAlternatives)
                {
                    // 機能候補からマクロのIDを取得する
                    string strMacroId = item.ID as string;
                    foreach (CDtMacroDataItem strMacroName in m_dispAndMacroTextTeble)
                    {
                        if (strMacroName.MacroInfomation.MacroText.Equals(strMacroId))
                        {
                            // Only the insert-button text is copied into the new item; its other
                            // members keep their defaults.
                            CDtMacroDataItem tmpMacroDataItem = new CDtMacroDataItem();
                            tmpMacroDataItem.Name = strMacroName.MacroInfomation.InsertButtonSelectText;
                            list.Add(tmpMacroDataItem);
                        }
                    }
                }

                // リストの変更
                HeaderLeftListBox.Visibility = Visibility.Hidden;
                // All six insert list boxes are hidden and then refilled with the same names, so
                // they always hold identical entries; Hidden keeps their layout space.
                HeaderCenterListBox.Visibility = Visibility.Hidden;
                HeaderRightListBox.Visibility = Visibility.Hidden;
                FooterLeftListBox.Visibility = Visibility.Hidden;
                FooterCenterListBox.Visibility = Visibility.Hidden;
                FooterRightListBox.Visibility = Visibility.Hidden;

                // Clearing before adding keeps repeated calls from piling up duplicate entries.
                HeaderLeftListBox.Items.Clear();
                HeaderCenterListBox.Items.Clear();
                HeaderRightListBox.Items.Clear();
                FooterLeftListBox.Items.Clear();
                FooterCenterListBox.Items.Clear();
                FooterRightListBox.Items.Clear();
                foreach (CDtMacroDataItem item in list)
                {
                    string itemName = item.Name;
                    // Plain strings are added rather than CDtMacroDataItem objects, so each list
                    // box holds and returns only the insert-button text.
                    HeaderLeftListBox.Items.Add(itemName);
                    HeaderCenterListBox.Items.Add(itemName);
                    HeaderRightListBox.Items.Add(itemName);
                    FooterLeftListBox.Items.Add(itemName);
                    FooterCenterListBox.Items.Add(itemName);
                    FooterRightListBox.Items.Add(itemName);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.setInsertListFormat");
            }
        }
        #endregion
    }
}
