/*
 * Manages the image and text content of the six header/footer slots (left, center and right for
 * both header and footer) in the header/footer detail dialog. It copies values between stored
 * position data (CDtHeaderFooterPosition) and the dialog's bound slot items in both directions.
 * When the user picks a file, the file is converted by m_headerFooterPreviewImage and test-decoded
 * as a bitmap before it replaces the slot's image. On commit, updateHeaderFooterSettings first
 * writes the UI into m_headerFooterAttribute and resolves the setting type. It then checks every
 * image path that will be in effect and issues a print-settings change command only if the result
 * differs from the document's stored value. The methods share the dialog fields
 * m_commandParameter, m_headerFooterSettingType, m_headerFooterAttribute and the per-document and
 * per-chapter area attributes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Editor.Binder.Editor.AgentClient.PrintSettingsChange;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.HeaderFooter
{
    /// <summary>
    /// ヘッダー/フッター詳細設定ダイアログ
    /// </summary>
    public partial class CDtHeaderFooterDetailDialog
    {
        /// <summary>
        /// Narrows m_resourceDataList step by step: first by kind, then by the header flag, then by
        /// image position, and returns the ResourceKey of the first remaining entry in list order.
        /// Each optional filter is applied only if it leaves at least one match; otherwise the
        /// previous set is kept. For example, if three entries match the kind and none matches the
        /// requested header flag, all three stay and the first is returned. The kind must exist in
        /// the list, because resourceData is only assigned by that first filter.
        /// </summary>
        private string getHeaderFooterResourceKey(DtHeaderFooterResourceKind i_resourceKind, bool? i_isHeader = null, DtImagePosition? i_imagePosition = null)
        {
            string retResource = string.Empty;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.getHeaderFooterResourceKey",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_resourceKind, i_isHeader, i_imagePosition);

                // Stays null unless at least one entry matches the requested kind.
                IEnumerable<CDtHeaderFooterResourceKeyData> resourceData = null;

                // kind一致検索
                IEnumerable<CDtHeaderFooterResourceKeyData> kindRes = m_resourceDataList.Where(kind => kind.ResourceKind.Equals(i_resourceKind));
                // Where never returns null, so the Count test is what decides whether the kind
                // filter is taken.
                if (kindRes != null && kindRes.Count() > 0)
                {
                    resourceData = kindRes;
                }

                // ヘッダー/フッターが指定されている場合、条件に追加
                if (i_isHeader != null)
                {
                    // i_isHeader is boxed to a plain bool here, so Equals compares the values and
                    // not the nullable wrapper.
                    IEnumerable<CDtHeaderFooterResourceKeyData> positionRes = 
                        resourceData.Where(position => position.IsHeaderOrLayouted.Equals(i_isHeader));
                    if (positionRes != null && positionRes.Count() > 0)
                    {
                        resourceData = positionRes;
                    }
                }

                // ImagePositionが指定されている場合、条件に追加
                if (i_imagePosition != null)
                {
                    // The same keep-only-if-non-empty rule as above, applied to the already
                    // narrowed set.
                    IEnumerable<CDtHeaderFooterResourceKeyData> imagePosRes =
                        resourceData.Where(imagePos => imagePos.ImagePosition.Equals(i_imagePosition));
                    if (imagePosRes != null && imagePosRes.Count() > 0)
                    {
                        resourceData = imagePosRes;
                    }
                }

                // resourceData is non-empty at this point, so First cannot fail on an empty
                // sequence; the null test only guards against a null element.
                if (null != resourceData.First())
                {
                    retResource = resourceData.First().ResourceKey;
                }
            }
            finally
            {
                // Runs on the exception path too, so it may log the initial empty string.
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.getHeaderFooterResourceKey", "Return = {0}", retResource);
            }
            return retResource;
        }

        /// <summary>
        /// 設定データをもとにイメージデータ生成
        /// </summary>
        /// <param name="i_headerFooterTextItem"></param>
        /// <param name="i_headerFooterImageItem"></param>
        /// <param name="i_headerFooterPosition"></param>
        private void setImageItem(CDtTextControlData i_headerFooterTextItem, CDtHeaderFooterImageItem i_headerFooterImageItem,
            CDtHeaderFooterPosition i_headerFooterPosition)
        {
            // Builds the method name for the start and end log entries, following the pattern used
            // by every method below.
            string methodName = "CDtHeaderFooterDetailDialog." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_headerFooterTextItem, i_headerFooterImageItem, i_headerFooterPosition);
                // Copies path, scaling, drawing type and scale from the stored position into the
                // bound slot item. It is the reverse of setHeaderFooterPositionImage.
                i_headerFooterImageItem.ImageFilePath = i_headerFooterPosition.ImageFilePath;
                i_headerFooterImageItem.ImageScalingType = i_headerFooterPosition.ImageScalingType;
                i_headerFooterImageItem.DrawingDataType = i_headerFooterPosition.DrawingDataType;
                i_headerFooterImageItem.Scale = i_headerFooterPosition.Scale;

                // Only the Text drawing type shows the text control; any other drawing type shows
                // the image control instead.
                bool showText = (i_headerFooterPosition.DrawingDataType == CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Text);
                setTextImageVisibility(i_headerFooterTextItem, i_headerFooterImageItem, showText);
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// Static overload that refreshes only the file path. Scaling type, drawing type and scale
        /// on the item are left as they are.
        /// </summary>
        private static void updateImageItemImageFilePath(CDtHeaderFooterImageItem i_headerFooterImageItem,
            CDtHeaderFooterPosition i_headerFooterPosition)
        {
            string methodName = "CDtHeaderFooterDetailDialog." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName,
                    "Argument1 = {0} : Argument2 = {1}", i_headerFooterImageItem, i_headerFooterPosition);
                i_headerFooterImageItem.ImageFilePath = i_headerFooterPosition.ImageFilePath;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// Writes the bound slot item's four image fields back into the stored position, the
        /// reverse of setImageItem.
        /// </summary>
        private static void setHeaderFooterPositionImage(CDtHeaderFooterPosition i_headerFooterPosition, CDtHeaderFooterImageItem i_headerFooterImageItem)
        {
            string methodName = "CDtHeaderFooterDetailDialog." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName,
                    "Argument1 = {0} : Argument2 = {1}", i_headerFooterImageItem, i_headerFooterPosition);
                i_headerFooterPosition.ImageFilePath = i_headerFooterImageItem.ImageFilePath;
                i_headerFooterPosition.ImageScalingType = i_headerFooterImageItem.ImageScalingType;
                i_headerFooterPosition.DrawingDataType = i_headerFooterImageItem.DrawingDataType;
                i_headerFooterPosition.Scale = i_headerFooterImageItem.Scale;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// Commits the dialog and returns false only when image validation fails. In that case, the
        /// attribute's text/image content is not applied and no change command is issued. The
        /// setting types and the UI data saved by saveUItoPrintSettings are still updated before
        /// validation.
        /// </summary>
        private bool updateHeaderFooterSettings()
        {
            string methodName = "CDtHeaderFooterDetailDialog." + CIwLogger.GetMethodName();
            bool isValid = true;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName);
                // Starts from an empty range, which is used when no chapter is selected in the
                // chapter list.
                CDtHeaderFooterRange editorUtilityTargetRange = new CDtHeaderFooterRange();
                if (this.SettingsData.HeaderFooterChapterList.SelectedItem != null)
                {
                    editorUtilityTargetRange = this.SettingsData.HeaderFooterChapterList.SelectedItem.ItemRange;
                }

                // Stores the UI values first; the chapter-count checks and the validation below
                // read m_headerFooterAttribute afterwards.
                saveUItoPrintSettings(m_commandParameter,
                    m_headerFooterSettingType, editorUtilityTargetRange);

                // In per-chapter mode, if the side being edited has no chapter entries, the mode
                // falls back to EntireDocument. For example, a header edit with zero
                // EveryChapterHeaders switches m_headerFooterSettingType to EntireDocument before
                // it is stored below.
                if (m_headerFooterSettingType == DtHeaderFooterSettingType.EveryChapter /*ChapterHeaderFooter*/)
                {
                    if (isSettingPositionHeader(m_commandParameter))
                    {
                        if (m_headerFooterAttribute.EveryChapterHeaders.Count == 0)
                        {
                            m_headerFooterSettingType = DtHeaderFooterSettingType.EntireDocument;
                        }
                    }
                    else
                    {
                        if (m_headerFooterAttribute.EveryChapterFooters.Count == 0)
                        {
                            m_headerFooterSettingType = DtHeaderFooterSettingType.EntireDocument;
                        }
                    }
                }

                // Header positions set HeaderSettingType and footer positions set
                // FooterSettingType. Document versus layouted positions choose the attribute. Any
                // other value keeps the document-page attribute and sets neither type.
                DtAttribute attributeType = DtAttribute.HeaderFooterDocumentPageSettings;
                switch (m_commandParameter)
                {
                    case DtHeaderFooterSettingPosition.DocumentPageHeader:
                        m_headerFooterAttribute.HeaderSettingType = m_headerFooterSettingType;
                        attributeType = DtAttribute.HeaderFooterDocumentPageSettings;
                        break;
                    case DtHeaderFooterSettingPosition.DocumentPageFooter:
                        m_headerFooterAttribute.FooterSettingType = m_headerFooterSettingType;
                        attributeType = DtAttribute.HeaderFooterDocumentPageSettings;
                        break;
                    case DtHeaderFooterSettingPosition.LayoutedPageHeader:
                        m_headerFooterAttribute.HeaderSettingType = m_headerFooterSettingType;
                        attributeType = DtAttribute.HeaderFooterLayoutedPageSettings;
                        break;

                    case DtHeaderFooterSettingPosition.LayoutedPageFooter:
                        m_headerFooterAttribute.FooterSettingType = m_headerFooterSettingType;
                        attributeType = DtAttribute.HeaderFooterLayoutedPageSettings;
                        break;
                }

                // Must run after the switch, because validateImage decides which areas to check
                // from HeaderSettingType and FooterSettingType.
                isValid = validateImage();
                if (isValid)
                {
                    setHeaderFooterTextOrImage(m_headerFooterAttribute);
                    // The value from GetDocumentValue must be a CDtHeaderFooter, since the result
                    // of the as cast is dereferenced immediately.
                    CDtHeaderFooter editorUtilityHeaderFooter = m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(attributeType) as CDtHeaderFooter;
                    // Identical settings skip the name UID update, the change command and the
                    // change notification.
                    if (!editorUtilityHeaderFooter.Equals(m_headerFooterAttribute))
                    {
                        // Name UIDs are recomputed for both header and footer from each side's
                        // setting type, its entire-document area and its chapter count, even when
                        // only one side was edited.
                        var headerNameUid = m_dialogUtility.GetFacadeAccessAgent().GetHeaderFooterNameUid(m_headerFooterAttribute.HeaderSettingType, m_headerFooterAttribute.EntireDocumentHeader, m_headerFooterAttribute.EveryChapterHeaders.Count);
                        m_headerFooterAttribute.HeaderNameUid = headerNameUid;
                        var footerNameUid = m_dialogUtility.GetFacadeAccessAgent().GetHeaderFooterNameUid(m_headerFooterAttribute.FooterSettingType, m_headerFooterAttribute.EntireDocumentFooter, m_headerFooterAttribute.EveryChapterFooters.Count);
                        m_headerFooterAttribute.FooterNameUid = footerNameUid;
                        // Applies the new attribute as a Set operation through the executor with
                        // the dialog's SaveManager, then notifies listeners of the change.
                        CDtPrintSettingsChange.CDtExecutor.Execute(new CDtDocumentPrintSettingsChange(m_dialogUtility.GetFacadeAccessAgent(),
                            CDtDocumentPrintSettingsChange.DtOperationType.Set, attributeType, m_headerFooterAttribute), m_dialogUtility.SaveManager);
                        m_dialogUtility.TriggerNotifyChangeCommand();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName, "Return = {0}", isValid);
            }
            return isValid;
        }

        /// <summary>
        /// Collects the image paths of every area that will be in effect and checks that each can
        /// be decoded. The areas are the document area for EntireDocument, or every chapter area
        /// for EveryChapter, separately for header and footer. Setting types other than these two
        /// contribute no paths.
        /// </summary>
        private bool validateImage()
        {
            string methodName = "CDtHeaderFooterDetailDialog." + CIwLogger.GetMethodName();
            bool valid = true;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName);
                List<string> imageFilePathList = new List<string>();
                if (m_headerFooterAttribute.HeaderSettingType == DtHeaderFooterSettingType.EntireDocument)
                {
                    // ドキュメントヘッダーの設定
                    imageFilePathList.AddRange(getHeaderFooterAreaImageFilePathList(m_documentHeaderAttribute));
                }
                else if (m_headerFooterAttribute.HeaderSettingType == DtHeaderFooterSettingType.EveryChapter /*ChapterHeaderFooter*/)
                {
                    // チャプタごとのヘッダーの設定
                    foreach (var keyValue in m_chapterHeaderAttribute)
                    {
                        imageFilePathList.AddRange(getHeaderFooterAreaImageFilePathList(keyValue.Value));
                    }
                }
                if (m_headerFooterAttribute.FooterSettingType == DtHeaderFooterSettingType.EntireDocument)
                {
                    // ドキュメントフッターの設定
                    imageFilePathList.AddRange(getHeaderFooterAreaImageFilePathList(m_documentFooterAttribute));
                }
                else if (m_headerFooterAttribute.FooterSettingType == DtHeaderFooterSettingType.EveryChapter /*ChapterHeaderFooter*/)
                {
                    // チャプタごとのフッターの設定
                    foreach (var keyValue in m_chapterFooterAttribute)
                    {
                        imageFilePathList.AddRange(getHeaderFooterAreaImageFilePathList(keyValue.Value));
                    }
                }
                // Stops at the first failing path, so only one error message is shown however many
                // images fail.
                foreach (var imageFilePath in imageFilePathList)
                {
                    if (!canImageCreate(imageFilePath))
                    {
                        valid = false;
                        showErrorMessageHeaderFooterImagePreview();
                        break;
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
                CDtDefines.Logger.LogLocalFunctionEnd(methodName, "Return = {0}", valid);
            }
            return valid;
        }

        /// <summary>
        /// Builds the error code from the "BND" prefix and the numeric value of the preview error
        /// enum, then shows message MG_BND_0170 with it.
        /// </summary>
        private static void showErrorMessageHeaderFooterImagePreview()
        {
            string errorCode = CDtMessageBox.FormatErrorCode("BND",
                                                    Convert.ToInt32(CDtDefines.DtErrorCode.HeaderFooterPreviewError /*異常な画像ファイル*/, CultureInfo.InvariantCulture));
            CDtMessageBox.ShowMessageBox("MG_BND_0170", errorCode);
        }

        /// <summary>
        /// 指定されたヘッダ・フッター領域の画像ファイルパスを取得
        /// </summary>
        /// <param name="i_headerFooterArea"></param>
        /// <returns></returns>
        private static IList<string> getHeaderFooterAreaImageFilePathList(CDtHeaderFooterArea i_headerFooterArea)
        {
            // Returns the paths of the left, center and right slots whose drawing type is Image. A
            // null area or null slot contributes nothing.
            string methodName = "CDtHeaderFooterDetailDialog." + CIwLogger.GetMethodName();
            IList<string> imageFilePathList = new List<string>();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName, "Argument1 = {0}", i_headerFooterArea);
                if (null != i_headerFooterArea)
                {
                    // The path is added even when it is null or empty. canImageCreate then returns
                    // false for it, so an Image slot without a file fails validation.
                    if (null != i_headerFooterArea.Left &&
                        i_headerFooterArea.Left.DrawingDataType == CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Image)
                    {
                        imageFilePathList.Add(i_headerFooterArea.Left.ImageFilePath);
                    }
                    if (null != i_headerFooterArea.Center &&
                        i_headerFooterArea.Center.DrawingDataType == CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Image)
                    {
                        imageFilePathList.Add(i_headerFooterArea.Center.ImageFilePath);
                    }
                    if (null != i_headerFooterArea.Right &&
                        i_headerFooterArea.Right.DrawingDataType == CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Image)
                    {
                        imageFilePathList.Add(i_headerFooterArea.Right.ImageFilePath);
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
                CDtDefines.Logger.LogLocalFunctionEnd(methodName, "Return = {0}", imageFilePathList);
            }
            return imageFilePathList;
        }

        /// <summary>
        /// 表示中の領域のイメージファイルパスを設定データから更新
        /// </summary>
        private void updateImageItemImageFilePath()
        {
            // Reloads the print settings with getPrintSettingsHeaderFooter, then refreshes only
            // the file paths of the three slots on the side being edited. It reads from the
            // document area or the selected chapter's area.
            string methodName = "CDtHeaderFooterDetailDialog." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName);
                getPrintSettingsHeaderFooter();
                bool isHeader = isSettingPositionHeader(m_commandParameter);

                if (m_headerFooterSettingType == DtHeaderFooterSettingType.EntireDocument) /*ドキュメント全体*/
                {
                    if (isHeader)
                    {
                        updateImageItemImageFilePath(SettingsData.HeaderLeftImageData, m_documentHeaderAttribute.Left);
                        updateImageItemImageFilePath(SettingsData.HeaderCenterImageData, m_documentHeaderAttribute.Center);
                        updateImageItemImageFilePath(SettingsData.HeaderRightImageData, m_documentHeaderAttribute.Right);
                    }
                    else
                    {
                        updateImageItemImageFilePath(SettingsData.FooterLeftImageData, m_documentFooterAttribute.Left);
                        updateImageItemImageFilePath(SettingsData.FooterCenterImageData, m_documentFooterAttribute.Center);
                        updateImageItemImageFilePath(SettingsData.FooterRightImageData, m_documentFooterAttribute.Right);
                    }
                }
                else  /*章指定*/
                {
                    // Chapter mode requires a selected chapter item. If its range has no stored
                    // area, the slot items are left unchanged.
                    CDtHeaderFooterRange range = SettingsData.HeaderFooterChapterList.SelectedItem.ItemRange;
                    if (m_chapterHeaderFooterAttribute.ContainsKey(range))
                    {
                        CDtHeaderFooterArea attribute = m_chapterHeaderFooterAttribute[range];
                        if (isHeader)
                        {
                            updateImageItemImageFilePath(SettingsData.HeaderLeftImageData, attribute.Left);
                            updateImageItemImageFilePath(SettingsData.HeaderCenterImageData, attribute.Center);
                            updateImageItemImageFilePath(SettingsData.HeaderRightImageData, attribute.Right);
                        }
                        else
                        {
                            updateImageItemImageFilePath(SettingsData.FooterLeftImageData, attribute.Left);
                            updateImageItemImageFilePath(SettingsData.FooterCenterImageData, attribute.Center);
                            updateImageItemImageFilePath(SettingsData.FooterRightImageData, attribute.Right);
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
                CDtDefines.Logger.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// イメージファイル指定時の動作
        /// </summary>
        /// <param name="i_selectListBox"></param>
        private void setSelectImageItem(ListBox i_selectListBox)
        {
            // Runs when the user chooses to insert an image into the slot behind the given list
            // box. A cancelled dialog, which returns an empty path, does nothing. An empty result
            // from ConvertImage shows the image error. Otherwise the converted file becomes the
            // slot's image and the image control is shown.
            string methodName = "CDtHeaderFooterDetailDialog." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName, "Argument1 = {0}", i_selectListBox);
                string imageFilePath = selectImageFilePath();
                if (!string.IsNullOrEmpty(imageFilePath))
                {
                    string imageCovertedFilePath = m_headerFooterPreviewImage.ConvertImage(imageFilePath);
                    if (string.IsNullOrEmpty(imageCovertedFilePath))
                    {
                        showErrorMessageHeaderFooterImagePreview();
                    }
                    else
                    {
                        CDtTextControlData headerFooterTextItem = null;
                        CDtHeaderFooterImageItem headerFooterImageItem = null;
                        // The list box must be one of the six slot list boxes, compared by
                        // reference. Any other value leaves both items null, and they are
                        // dereferenced below.
                        if (i_selectListBox == this.HeaderLeftListBox)
                        {
                            headerFooterTextItem = SettingsData.HeaderLeftTextData;
                            headerFooterImageItem = SettingsData.HeaderLeftImageData;
                        }
                        else if (i_selectListBox == this.HeaderCenterListBox)
                        {
                            headerFooterTextItem = SettingsData.HeaderCenterTextData;
                            headerFooterImageItem = SettingsData.HeaderCenterImageData;
                        }
                        else if (i_selectListBox == this.HeaderRightListBox)
                        {
                            headerFooterTextItem = SettingsData.HeaderRightTextData;
                            headerFooterImageItem = SettingsData.HeaderRightImageData;
                        }
                        else if (i_selectListBox == this.FooterLeftListBox)
                        {
                            headerFooterTextItem = SettingsData.FooterLeftTextData;
                            headerFooterImageItem = SettingsData.FooterLeftImageData;
                        }
                        else if (i_selectListBox == this.FooterCenterListBox)
                        {
                            headerFooterTextItem = SettingsData.FooterCenterTextData;
                            headerFooterImageItem = SettingsData.FooterCenterImageData;
                        }
                        else if (i_selectListBox == this.FooterRightListBox)
                        {
                            headerFooterTextItem = SettingsData.FooterRightTextData;
                            headerFooterImageItem = SettingsData.FooterRightImageData;
                        }

                        // The converted file is proven decodable before anything changes, so a
                        // failure keeps the slot's previous image and file.
                        if (canImageCreate(imageCovertedFilePath))
                        {
                            // Deletes the slot's previous file using its current path, which is
                            // why this runs before setImageFilePath overwrites that path.
                            m_headerFooterPreviewImage.DeleteImageFile(headerFooterImageItem.ImageFilePath);
                            // Also defaults Scale to 100 if it was 0; see setImageFilePath.
                            setImageFilePath(headerFooterImageItem, imageCovertedFilePath, CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Image);
                            setTextImageVisibility(headerFooterTextItem, headerFooterImageItem, false);
                        }
                        else
                        {
                            showErrorMessageHeaderFooterImagePreview();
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
                CDtDefines.Logger.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// 指定した画像ファイルがビットマップイメージとして読めるかどうか確認する。
        /// </summary>
        /// <param name="i_imageFilePath"></param>
        /// <returns></returns>
        private static bool canImageCreate(string i_imageFilePath)
        {
            // Returns true only if the file exists, loads as a System.Drawing Bitmap, re-encodes
            // as BMP into memory, and that BMP decodes as a WPF BitmapFrame. A missing file
            // returns false without an exception. Any exception in these steps is swallowed and
            // also yields false, without an error log.
            string methodName = "CDtHeaderFooterDetailDialog." + CIwLogger.GetMethodName();
            bool canCreate = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName, "Argument1 = {0}", i_imageFilePath);
                if (System.IO.File.Exists(i_imageFilePath))
                {
                    using (Bitmap bmp = new Bitmap(i_imageFilePath))
                    using (Stream oStrm = new MemoryStream())
                    {
                        bmp.Save(oStrm, ImageFormat.Bmp);
                        // Save leaves the stream positioned at its end; rewinding lets BitmapFrame
                        // read the data from the start.
                        oStrm.Seek(0, SeekOrigin.Begin);
                        ImageSource img = null;
                        try
                        {
                            // OnLoad decodes the whole stream now, so a decoding failure surfaces
                            // inside this try while the stream is still open.
                            img = BitmapFrame.Create(oStrm, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                            canCreate = true;
                        }
                        finally
                        {
                            if (null != img)
                            {
                                img = null;
                            }
                        }
                    }
                }
            }
            catch 
            {
                canCreate = false; 
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName);
            }
            return canCreate;
        } 

        /// <summary>
        /// 文字列指定の動作
        /// </summary>
        /// <param name="i_selectListBox"></param>
        private void setSelectTextItem(ListBox i_selectListBox, string i_displayText)
        {
            // Puts the formatted display text into the slot behind the given list box, places the
            // caret at its end and switches the slot to text. The list box must be one of the six
            // slot list boxes; any other value leaves the items null, and they are dereferenced
            // below.
            string methodName = "CDtHeaderFooterDetailDialog." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName, "Argument1 = {0}", i_selectListBox);
                CDtTextControlData headerFooterTextItem = null;
                CDtHeaderFooterImageItem headerFooterImageItem = null;
                if (i_selectListBox.Equals(this.HeaderLeftListBox))
                {
                    SettingsData.HeaderLeftTextData.Text = changeTextFormat(this.HeaderLeftList, i_displayText);
                    // Places the caret after the last character; for a 12-character text,
                    // selection start becomes 12.
                    SettingsData.HeaderLeftTextData.BindableSelectionStart = SettingsData.HeaderLeftTextData.Text.Length;
                    headerFooterTextItem = SettingsData.HeaderLeftTextData;
                    headerFooterImageItem = SettingsData.HeaderLeftImageData;
                }
                else if (i_selectListBox.Equals(this.HeaderCenterListBox))
                {
                    SettingsData.HeaderCenterTextData.Text = changeTextFormat(this.HeaderCenterList, i_displayText);
                    SettingsData.HeaderCenterTextData.BindableSelectionStart = SettingsData.HeaderCenterTextData.Text.Length;
                    headerFooterTextItem = SettingsData.HeaderCenterTextData;
                    headerFooterImageItem = SettingsData.HeaderCenterImageData;
                }
                else if (i_selectListBox.Equals(this.HeaderRightListBox))
                {
                    SettingsData.HeaderRightTextData.Text = changeTextFormat(this.HeaderRightList, i_displayText);
                    SettingsData.HeaderRightTextData.BindableSelectionStart = SettingsData.HeaderRightTextData.Text.Length;
                    headerFooterTextItem = SettingsData.HeaderRightTextData;
                    headerFooterImageItem = SettingsData.HeaderRightImageData;
                }
                else if (i_selectListBox.Equals(this.FooterLeftListBox))
                {
                    SettingsData.FooterLeftTextData.Text = changeTextFormat(this.FooterLeftList, i_displayText);
                    SettingsData.FooterLeftTextData.BindableSelectionStart = SettingsData.FooterLeftTextData.Text.Length;
                    headerFooterTextItem = SettingsData.FooterLeftTextData;
                    headerFooterImageItem = SettingsData.FooterLeftImageData;
                }
                else if (i_selectListBox.Equals(this.FooterCenterListBox))
                {
                    SettingsData.FooterCenterTextData.Text = changeTextFormat(this.FooterCenterList, i_displayText);
                    SettingsData.FooterCenterTextData.BindableSelectionStart = SettingsData.FooterCenterTextData.Text.Length;
                    headerFooterTextItem = SettingsData.FooterCenterTextData;
                    headerFooterImageItem = SettingsData.FooterCenterImageData;
                }
                else if (i_selectListBox.Equals(this.FooterRightListBox))
                {
                    SettingsData.FooterRightTextData.Text = changeTextFormat(this.FooterRightList, i_displayText);
                    SettingsData.FooterRightTextData.BindableSelectionStart = SettingsData.FooterRightTextData.Text.Length;
                    headerFooterTextItem = SettingsData.FooterRightTextData;
                    headerFooterImageItem = SettingsData.FooterRightImageData;
                }
                // Keeps the slot's existing image path and only changes the drawing type to Text.
                // Scale is untouched because the default applies only to images.
                setImageFilePath(headerFooterImageItem, headerFooterImageItem.ImageFilePath, CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Text);
                setTextImageVisibility(headerFooterTextItem, headerFooterImageItem, true);
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// Sets path and drawing type on the slot item and treats a Scale of 0 as unset for images.
        /// For example, Image with Scale 0 becomes 100, Image with Scale 50 stays 50, and Text
        /// never changes Scale.
        /// </summary>
        private void setImageFilePath(CDtHeaderFooterImageItem i_imageItem, string i_imageFilePath, CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType i_drawingDataType)
        {
            string methodName = "CDtHeaderFooterDetailDialog." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_imageItem, i_imageFilePath, i_drawingDataType);
                i_imageItem.ImageFilePath = i_imageFilePath;
                i_imageItem.DrawingDataType = i_drawingDataType;
                if (i_drawingDataType == CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Image &&
                    i_imageItem.Scale == 0)
                {
                    i_imageItem.Scale = 100;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// Shows exactly one of the slot's two controls. The hidden one is Collapsed, so it also
        /// takes no layout space.
        /// </summary>
        private void setTextImageVisibility(CDtTextControlData i_textItem, CDtHeaderFooterImageItem i_imageItem, bool i_showTextControl)
        {
            string methodName = "CDtHeaderFooterDetailDialog." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_textItem, i_imageItem, i_showTextControl);
                i_textItem.Visibility = (i_showTextControl ? Visibility.Visible : Visibility.Collapsed);
                i_imageItem.Visibility = (i_showTextControl ? Visibility.Collapsed : Visibility.Visible);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// Shows an open-file dialog for image files and returns the chosen path, or an empty
        /// string if the user cancels.
        /// </summary>
        private string selectImageFilePath()
        {
            string methodName = "CDtHeaderFooterDetailDialog." + CIwLogger.GetMethodName();
            string selectFilePath = string.Empty;
            try
            {
                CDtDefines.Logger.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName(), string.Empty);
                CDtDefines.Logger.LogLocalFunctionStart(methodName);
                OpenFileDialog openFile = new OpenFileDialog();
                // Each filter entry is a resource description followed by its pattern, separated
                // by "|". The sixth entry's pattern comes from CDtExtensions.AllImageFileter.
                openFile.Filter =
                    ((m_dialogUtility.ResourceManager.FindResource("GL_BND_0074_0002")) as string) + "|*.bmp|" +
                    ((m_dialogUtility.ResourceManager.FindResource("GL_BND_0074_0003")) as string) + "|*.jpeg;*.jpg|" +
                    ((m_dialogUtility.ResourceManager.FindResource("GL_BND_0074_0004")) as string) + "|*.tiff;*.tif|" +
                    ((m_dialogUtility.ResourceManager.FindResource("GL_BND_0074_0005")) as string) + "|*.png|" +
                    ((m_dialogUtility.ResourceManager.FindResource("GL_BND_0074_0006")) as string) + "|*.gif|" +
                    ((m_dialogUtility.ResourceManager.FindResource("GL_BND_0074_0007")) as string) +
                    elroVo.Editor.Integrate.Common.CDtExtensions.AllImageFileter;

                // FilterIndex is 1-based, so 6 preselects the sixth entry, the one built from
                // GL_BND_0074_0007 and AllImageFileter.
                openFile.FilterIndex = 6;
                openFile.Title = m_dialogUtility.ResourceManager.FindResource("GL_BND_0074_0001") as string;
                // ShowDialog returns a nullable bool; comparing with true treats both false and
                // null as cancel.
                if (true == openFile.ShowDialog())
                {
                    selectFilePath = openFile.FileName;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName, "Return = {0}", selectFilePath);
            }
            return selectFilePath;
        }
    }
}
