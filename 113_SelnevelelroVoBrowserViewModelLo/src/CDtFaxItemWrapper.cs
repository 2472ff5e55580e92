/*
 * Wraps one fax item for the browser's view layer and exposes its data as bindable properties:
 * preview images, status and resend icons, localized display strings and pass-through values from
 * the wrapped CDtFaxItem. The static CreateInstance overloads pick a private constructor from
 * whether a cabinet and a local path are given, then call initialize, which stores the item and
 * runs updateMemberVariable to fill the size text, thumbnail images and display strings.
 * UpdateData, UpdateDataOtherWindowItem and UpdateExtendProperties later replace the item; the
 * first two re-run updateMemberVariable and raise a change notification. The thumbnail getters
 * share the three image fields and LocalLocation, so their icon fallback depends on which fields
 * updateThumbnailInformation filled.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Security;
using System.Windows.Media;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// 低分解能画像、中分解能画像、高分解能画像、小アイコン、大アイコンのイメージソースと、
    /// 表示用の左側ファイル名、状態のイメージソースと、
    /// 受信ファイルアイテム情報を保持するクラスです。
    /// </summary>
    public class CDtFaxItemWrapper : CDtAbstractItemWrapper
    {
        /// <summary>
        /// 低分解能サムネイル画像イメージソースを保持します。
        /// </summary>
        private ImageSource m_largeThumbnailImageSource;

        /// <summary>
        /// 中分解能サムネイル画像イメージソースを保持します。
        /// </summary>
        private ImageSource m_middleThumbnailImageSource;

        /// <summary>
        /// 高分解能サムネイル画像イメージソースを保持します。
        /// </summary>
        private ImageSource m_smallThumbnailImageSource;

        /// <summary>
        /// アイテム名を変更することが可能かを示すプロパティです。 
        /// </summary>
        public override bool CanRename
        {
            // Fixed for every instance, whatever item is wrapped, so the browser never offers
            // rename on a fax entry.
            get { return false; }
        }

        /// <summary>
        /// アイテムのアイコンを示すイメージソースプロパティです。
        /// </summary>
        public override ImageSource IconImageSource
        {
            get
            {
                // Stays null when no fax item is wrapped. Otherwise the icon manager picks the
                // icon from the item's Status. File-access and I/O failures while loading are
                // logged and turned into a null icon rather than thrown to the binding.
                ImageSource imageSource = null;
                try
                {
                    if (FaxItem != null)
                    {
                        imageSource = CDtIconManager.Instance.GetFaxStatusIcon(FaxItem.Status);
                    }
                }
                catch (UnauthorizedAccessException exp)
                {
                    Logger.LogErrorException(exp);
                    return null;
                }
                catch (System.IO.IOException exp)
                {
                    Logger.LogErrorException(exp);
                    return null;
                }

                return imageSource;
            }
        }

        /// <summary>
        /// 要求低分解能サムネイル画像イメージソース
        /// </summary>
        /// <value>要求低分解能サムネイル画像イメージソース</value>
        public override ImageSource LargeThumbnailIconImageSource
        {
            get
            {
                // The delegate raises a change notification for this same property when the icon
                // manager calls it, so bindings read the getter again and pick up the icon.
                Action imageSourceChanged = delegate { onNotifyPropertyChanged("LargeThumbnailIconImageSource"); };
                try
                {
                    ImageSource iconImageSource = null;

                    // An icon is returned only when LargeThumbnailImageSource holds a stored
                    // thumbnail; with no stored thumbnail this getter returns null. The fallback
                    // icon for that case comes from LargeThumbnailImageSource itself.
                    if (m_largeThumbnailImageSource != null)
                    {
                        // A non-empty local path whose file name is not in the icon-cache
                        // extension set gets an icon read from the file itself. An empty path, or
                        // a cached extension, gets the shared icon for the file type, looked up by
                        // name.
                        if (!string.IsNullOrEmpty(LocalLocation) &&
                            !CDtIconManager.Instance.IsIconCacheExtension(FileLeafName))
                        {
                            iconImageSource = CDtIconManager.Instance.GetExtraLargeIconFromFilePath(LocalLocation, imageSourceChanged);
                        }
                        else
                        {
                            iconImageSource = CDtIconManager.Instance.GetExtraLargeIconFromFileType(FileLeafName, imageSourceChanged);
                        }
                    }

                    return iconImageSource;
                }
                catch (UnauthorizedAccessException exp)
                {
                    Logger.LogErrorException(exp);
                    return null;
                }
                catch (System.IO.IOException exp)
                {
                    Logger.LogErrorException(exp);
                    return null;
                }
            }

            // The assigned value is discarded. What this property returns depends only on the
            // field set through LargeThumbnailImageSource.
            set
            {
                // サムネイルをボックス、フォルダクラス以外に実装する際には ImageSource 型、本メソッド実装を確認すること
                return;
            }
        }

        /// <summary>
        /// 要求中分解能サムネイル画像イメージソース
        /// </summary>
        /// <value>要求中分解能サムネイル画像イメージソース</value>
        public override ImageSource MiddleThumbnailIconImageSource
        {
            get
            {
                // Same flow as LargeThumbnailIconImageSource, using the middle-resolution field
                // and the large-icon lookups of the icon manager.
                Action imageSourceChanged = delegate { onNotifyPropertyChanged("MiddleThumbnailIconImageSource"); };
                try
                {
                    ImageSource iconImageSource = null;

                    // Null until MiddleThumbnailImageSource has been given a thumbnail.
                    if (m_middleThumbnailImageSource != null)
                    {
                        if (!string.IsNullOrEmpty(LocalLocation) &&
                            !CDtIconManager.Instance.IsIconCacheExtension(FileLeafName))
                        {
                            iconImageSource = CDtIconManager.Instance.GetLargeIconFromFilePath(LocalLocation, imageSourceChanged);
                        }
                        else
                        {
                            iconImageSource = CDtIconManager.Instance.GetLargeIconFromFileType(FileLeafName, imageSourceChanged);
                        }
                    }

                    return iconImageSource;
                }
                catch (UnauthorizedAccessException exp)
                {
                    Logger.LogErrorException(exp);
                    return null;
                }
                catch (System.IO.IOException exp)
                {
                    Logger.LogErrorException(exp);
                    return null;
                }
            }

            // The assigned value is discarded; the getter depends on the field set through
            // MiddleThumbnailImageSource.
            set
            {
                // サムネイルをボックス、フォルダクラス以外に実装する際には ImageSource 型、本メソッド実装を確認すること
                return;
            }
        }

        /// <summary>
        /// 要求高分解能サムネイル画像イメージソース
        /// </summary>
        /// <value>要求高分解能サムネイル画像イメージソース</value>
        public override ImageSource SmallThumbnailIconImageSource
        {
            get
            {
                // Same flow as LargeThumbnailIconImageSource, using the small-resolution field and
                // the small-icon lookups.
                Action imageSourceChanged = delegate { onNotifyPropertyChanged("SmallThumbnailIconImageSource"); };
                try
                {
                    ImageSource iconImageSource = null;

                    // Null until SmallThumbnailImageSource has been given a thumbnail.
                    if (m_smallThumbnailImageSource != null)
                    {
                        if (!string.IsNullOrEmpty(LocalLocation) &&
                            !CDtIconManager.Instance.IsIconCacheExtension(FileLeafName))
                        {
                            iconImageSource = CDtIconManager.Instance.GetSmallIconFromFilePath(LocalLocation, imageSourceChanged);
                        }
                        else
                        {
                            iconImageSource = CDtIconManager.Instance.GetSmallIconFromFileType(FileLeafName, imageSourceChanged);
                        }
                    }

                    return iconImageSource;
                }
                catch (UnauthorizedAccessException exp)
                {
                    Logger.LogErrorException(exp);
                    return null;
                }
                catch (System.IO.IOException exp)
                {
                    Logger.LogErrorException(exp);
                    return null;
                }
            }

            // The assigned value is discarded; the getter depends on the field set through
            // SmallThumbnailImageSource.
            set
            {
                // サムネイルをボックス、フォルダクラス以外に実装する際には ImageSource 型、本メソッド実装を確認すること
                return;
            }
        }

        /// <summary>
        /// サムネイル無しの低分解能画像イメージソース
        /// </summary>
        /// <value>サムネイル無しの低分解能画像イメージソース</value>
        public override ImageSource LargeThumbnailImageSource
        {
            get
            {
                // The notification delegate is built on every call, but it is only passed on when
                // a fallback icon has to be looked up.
                Action imageSourceChanged = delegate { onNotifyPropertyChanged("LargeThumbnailImageSource"); };

                // A stored thumbnail is returned directly. Without one, a fallback icon is worked
                // out on each call and never written back to the field, so the field stays null
                // and later reads repeat the lookup.
                if (m_largeThumbnailImageSource == null)
                {
                    try
                    {
                        ImageSource iconImageSource = null;

                        // wlfファイルの場合は、ショートカットフォルダのアイコンを出力する
                        if (CDtBrowserCheckUtility.IsIwlf(FileLeafName))
                        {
                            // The image is loaded from a path built by joining the image-data
                            // folder constant and a fixed file name. This return skips the
                            // local-path and file-type lookups.
                            iconImageSource = CDtIconManager.Instance.GetFolderIcon(
                                                                    CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH
                                                                    + "ico_folder_shortcut_xl.png");
                            return iconImageSource;
                        }

                        // Same choice as in the icon getters: a per-file icon from LocalLocation
                        // when it is set and the extension is not icon-cached, otherwise the icon
                        // for the file type.
                        if (!string.IsNullOrEmpty(LocalLocation) &&
                            !CDtIconManager.Instance.IsIconCacheExtension(FileLeafName))
                        {
                            iconImageSource = CDtIconManager.Instance.GetExtraLargeIconFromFilePath(LocalLocation, imageSourceChanged);
                        }
                        else
                        {
                            iconImageSource = CDtIconManager.Instance.GetExtraLargeIconFromFileType(FileLeafName, imageSourceChanged);
                        }

                        return iconImageSource;
                    }
                    catch (UnauthorizedAccessException exp)
                    {
                        Logger.LogErrorException(exp);
                        return null;
                    }
                    catch (System.IO.IOException exp)
                    {
                        Logger.LogErrorException(exp);
                        return null;
                    }
                }

                // Reached only when a thumbnail was stored, normally by
                // updateThumbnailInformation.
                return m_largeThumbnailImageSource;
            }

            set
            {
                // Both this property and LargeThumbnailIconImageSource are notified, because the
                // icon getter only returns a value while this field is non-null; setting or
                // clearing it changes both.
                m_largeThumbnailImageSource = value;
                onNotifyPropertyChanged("LargeThumbnailImageSource");
                onNotifyPropertyChanged("LargeThumbnailIconImageSource");
            }
        }

        /// <summary>
        /// サムネイル無しの中分解能画像イメージソース
        /// </summary>
        /// <value>サムネイル無しの中分解能画像イメージソース</value>
        public override ImageSource MiddleThumbnailImageSource
        {
            get
            {
                Action imageSourceChanged = delegate { onNotifyPropertyChanged("MiddleThumbnailImageSource"); };

                // Mirrors LargeThumbnailImageSource, but with the middle-size shortcut image and
                // the large-icon lookups.
                if (m_middleThumbnailImageSource == null)
                {
                    try
                    {
                        ImageSource iconImageSource = null;

                        // wlfファイルの場合は、ショートカットフォルダのアイコンを出力する
                        if (CDtBrowserCheckUtility.IsIwlf(FileLeafName))
                        {
                            iconImageSource = CDtIconManager.Instance.GetFolderIcon(
                                                                    CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH
                                                                    + "ico_folder_shortcut_l.png");
                            return iconImageSource;
                        }

                        if (!string.IsNullOrEmpty(LocalLocation) &&
                            !CDtIconManager.Instance.IsIconCacheExtension(FileLeafName))
                        {
                            iconImageSource = CDtIconManager.Instance.GetLargeIconFromFilePath(LocalLocation, imageSourceChanged);
                        }
                        else
                        {
                            iconImageSource = CDtIconManager.Instance.GetLargeIconFromFileType(FileLeafName, imageSourceChanged);
                        }

                        return iconImageSource;
                    }
                    catch (UnauthorizedAccessException exp)
                    {
                        Logger.LogErrorException(exp);
                        return null;
                    }
                    catch (System.IO.IOException exp)
                    {
                        Logger.LogErrorException(exp);
                        return null;
                    }
                }

                return m_middleThumbnailImageSource;
            }

            set
            {
                // Also notifies MiddleThumbnailIconImageSource, whose result depends on this field
                // being non-null.
                m_middleThumbnailImageSource = value;
                onNotifyPropertyChanged("MiddleThumbnailImageSource");
                onNotifyPropertyChanged("MiddleThumbnailIconImageSource");
            }
        }

        /// <summary>
        /// サムネイル無しの高分解能画像イメージソース
        /// </summary>
        /// <value>サムネイル無しの高分解能画像イメージソース</value>
        public override ImageSource SmallThumbnailImageSource
        {
            get
            {
                Action imageSourceChanged = delegate { onNotifyPropertyChanged("SmallThumbnailImageSource"); };

                // Mirrors LargeThumbnailImageSource, but with the smallest shortcut image and the
                // small-icon lookups.
                if (m_smallThumbnailImageSource == null)
                {
                    try
                    {
                        ImageSource iconImageSource = null;

                        // wlfファイルの場合は、ショートカットフォルダのアイコンを出力する
                        if (CDtBrowserCheckUtility.IsIwlf(FileLeafName))
                        {
                            iconImageSource = CDtIconManager.Instance.GetFolderIcon(
                                                                    CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH
                                                                    + "ico_folder_shortcut_m.png");
                            return iconImageSource;
                        }

                        if (!string.IsNullOrEmpty(LocalLocation) &&
                            !CDtIconManager.Instance.IsIconCacheExtension(FileLeafName))
                        {
                            iconImageSource = CDtIconManager.Instance.GetSmallIconFromFilePath(LocalLocation, imageSourceChanged);
                        }
                        else
                        {
                            iconImageSource = CDtIconManager.Instance.GetSmallIconFromFileType(FileLeafName, imageSourceChanged);
                        }

                        return iconImageSource;
                    }
                    catch (UnauthorizedAccessException exp)
                    {
                        Logger.LogErrorException(exp);
                        return null;
                    }
                    catch (System.IO.IOException exp)
                    {
                        Logger.LogErrorException(exp);
                        return null;
                    }
                }

                return m_smallThumbnailImageSource;
            }

            set
            {
                // Also notifies SmallThumbnailIconImageSource, whose result depends on this field
                // being non-null.
                m_smallThumbnailImageSource = value;
                onNotifyPropertyChanged("SmallThumbnailImageSource");
                onNotifyPropertyChanged("SmallThumbnailIconImageSource");
            }
        }

        /// <summary>
        /// 自動実行アイコンを示すイメージソースプロパティです。
        /// </summary>
        public override ImageSource AutoExecutionMonitoringFolderIconImageSource
        {
            // Fax entries never show the auto-execution overlay, and the two overlays below are
            // null in the same way.
            get { return null; }
        }

        /// <summary>
        /// チェックアウト中アイコンを示すイメージソースプロパティです。
        /// </summary>
        public override ImageSource CheckOutIconSource
        {
            get { return null; }
        }

        /// <summary>
        /// 付箋アイコンを示すイメージソースプロパティです。
        /// </summary>
        public override ImageSource AnnotationIconSource
        {
            get { return null; }
        }

        /// <summary>
        /// 受信ファイルアイテムを取得するプロパティです。
        /// </summary>
        [CLSCompliant(false)]
        public CDtFaxItem FaxItem
        {
            // Casts the base item on each read. The result is null if the stored item is not a
            // CDtFaxItem, and the pass-through properties below read members of FaxItem directly.
            get { return m_item as CDtFaxItem; }
        }

        /// <summary>
        /// アイテムタイプを取得するプロパティです。
        /// </summary>
        public override DtFileType ViewItemType
        {
            get { return DtFileType.Fax; }
        }

        /// <summary>
        /// ファイルを出力することができるかを示すプロパティです。
        /// </summary>
        public override bool CanOutput
        {
            get { return true; }
        }

        /// <summary>
        /// 複数ファイルの出力操作を行うことができるかを示すプロパティです。
        /// </summary>
        public override bool CanMultiOutput
        {
            get { return true; }
        }

        /// <summary>
        /// ファイルタイプを正規化した文字列を取得するプロパティです。
        /// </summary>
        public override string TypeName
        {
            get
            {
                // An empty or null extension shows a localized fallback label instead of asking
                // the file-type manager for a name.
                if (String.IsNullOrEmpty(FileExtension))
                {
                    return CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0012_0014");
                }
                return CDtFileTypeManager.Instance.GetFileTypeName(FileExtension);
            }
        }
        
        /// <summary>
        /// アイテム情報として色々な種類の情報を保持する、アイテム情報種別情報を取得するプロパティ
        /// </summary>
        /// <value>アイテム情報種別情報種別</value>
        public override DtViewItemInfoType ViewItemInfoType
        {
            get
            {
                return DtViewItemInfoType.FaxItem;
            }
        }

        /// <summary>
        /// ファイルサイズ(B)
        /// </summary>
        public string FileSizeB
        {
            // The text kept here is overwritten by setFileSize every time updateMemberVariable
            // runs, so a value set from outside lasts only until the next data update.
            get { return m_fileSizeB; }
            set { m_fileSizeB = value; }
        }

        /// <summary>
        /// ファイル拡張子を表す文字列を取得、または設定するプロパティです。
        /// </summary>
        public string FileExtension
        {
            // Reads and writes go straight to the wrapped fax item, so setting this changes the
            // underlying item as well as what TypeName and Extension report.
            get { return FaxItem.FileExtension; }
            set { FaxItem.FileExtension = value; }
        }

        /// <summary>
        /// ファイル拡張子を表す文字列を取得または設定するプロパティです。
        /// </summary>
        public string Extension
        {
            get
            {
                // Uses the same localized fallback as TypeName when no extension is known.
                // Otherwise the raw extension string is returned unchanged.
                if (string.IsNullOrEmpty(FileExtension))
                {
                    return CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0012_0014");
                }

                return FileExtension; // .extension
            }
        }

        /// <summary>
        /// 保持している低分解能サムネイル情報を取得、または設定プロパティです。
        /// </summary>
        [CLSCompliant(false)]
        public CDtThumbnail ThumbnailL
        {
            // These three thumbnail properties read and write the base item's fields directly.
            // Assigning one does not update the image-source fields; updateThumbnailInformation
            // copies from them only during updateMemberVariable.
            get { return m_item.ThumbnailL; }
            set { m_item.ThumbnailL = value; }
        }

        /// <summary>
        /// 保持している中分解能サムネイル情報を取得、または設定プロパティです。
        /// </summary>
        [CLSCompliant(false)]
        public CDtThumbnail ThumbnailM
        {
            get { return m_item.ThumbnailM; }
            set { m_item.ThumbnailM = value; }
        }

        /// <summary>
        /// 保持している高分解能サムネイル情報を取得、または設定プロパティです。
        /// </summary>
        [CLSCompliant(false)]
        public CDtThumbnail ThumbnailS
        {
            get { return m_item.ThumbnailS; }
            set { m_item.ThumbnailS = value; }
        }

        /// <summary>
        /// ドキュメントのローカルロケーションを取得するプロパティです。
        /// </summary>
        public string LocalLocation
        {
            get
            {
                // Set by the constructor that takes a local location, by UpdateData,
                // UpdateDataOtherWindowItem and UpdateItemLocation. An empty value makes every
                // thumbnail getter use file-type icons.
                return m_localLocation;
            }
        }

        /// <summary>
        /// ウィンドウ表示ファイル名を取得するプロパティです。
        /// </summary>
        public override string DisplayFileLeafName
        {
            // The window and tooltip show the fax item's DocumentName rather than a leaf name
            // taken from the location.
            get { return FaxItem.DocumentName; }
        }

        /// <summary>
        /// ツールチップ表示名を取得するプロパティです。
        /// </summary>
        public override string ToolTipFileLeafName
        {
            get { return FaxItem.DocumentName; }
        }

               /// <summary>
        /// PrinterName を取得するプロパティです。
        /// </summary>
        public string PrinterName
        {
            get { return FaxItem.PrinterName; }
        }

        /// <summary>
        /// SendTime を取得するプロパティです。
        /// </summary>
        public Nullable<DateTime> SendTime
        {
            get { return FaxItem.SendTime; }
        }

        /// <summary>
        /// Status を取得するプロパティです。
        /// </summary>
        [CLSCompliant(false)]
        public DtFaxStatus Status
        {
            get { return FaxItem.Status; }
        }

        /// <summary>
        /// DisplayStatus を取得するプロパティです。
        /// </summary>
        public string DisplayStatus { get; private set; }

        /// <summary>
        /// RecipientNumber を取得するプロパティです。
        /// </summary>
        public string RecipientNumber
        {
            get { return FaxItem.RecipientNumber; }
        }

        /// <summary>
        /// DisplayFLVRecipientNumber プロパティです。
        /// </summary>
        public string DisplayFLVRecipientNumber { get; private set; }

        /// <summary>
        /// RecipientName を取得するプロパティです。
        /// </summary>
        public string RecipientName
        {
            get { return FaxItem.RecipientName; }
        }

        /// <summary>
        /// DisplayFLVRecipientName プロパティです。
        /// </summary>
        public string DisplayFLVRecipientName { get; private set; }

        /// <summary>
        /// User を取得するプロパティです。
        /// </summary>
        public string UserName
        {
            get { return FaxItem.UserName; }
        }

        /// <summary>
        /// SendCount を取得するプロパティです。
        /// </summary>
        public string SendCount
        {
            // Formatted with the invariant culture, so a count of 1234 becomes "1234" with no
            // grouping separator in any locale. CompletedPages is formatted the same way.
            get { return FaxItem.SendCount.ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// CompletionTime を取得するプロパティです。
        /// </summary>
        public Nullable<DateTime> CompletionTime
        {
            get { return FaxItem.CompletionTime; }
        }

        /// <summary>
        /// CompletedPages を取得するプロパティです。
        /// </summary>
        public string CompletedPages
        {
            get { return FaxItem.CompletedPages.ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// DataCount を取得するプロパティです。
        /// </summary>
        public int DataCount
        {
            get { return FaxItem.DataCount; }
        }

        /// <summary>
        /// DisplaySendPageCount を取得するプロパティです。
        /// </summary>
        public string DisplaySendPageCount
        {
            get
            {
                // Cover sheets are added only when the count is positive: DataCount 3 with
                // CoverSheetCount 2 gives "5", while a CoverSheetCount of 0 or below leaves "3".
                int iSendPageCount = DataCount;
                if(CoverSheetCount > 0)
                {
                    iSendPageCount += CoverSheetCount;
                }
                return iSendPageCount.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// RecipientCompany を取得するプロパティです。
        /// </summary>
        public string RecipientCompany
        {
            get { return FaxItem.RecipientCompany; }
        }

        /// <summary>
        /// DisplayFLVRecipientCompany を取得するプロパティです。
        /// </summary>
        public string DisplayFLVRecipientCompany
        {
            get
            {
                // With more than one recipient a single company would be misleading, so the column
                // is blank; a count of 2 gives an empty string, and 1 or 0 gives RecipientCompany.
                if (FaxItem.RecipientCount > 1)
                {
                    return string.Empty;
                }
                return RecipientCompany;
            }
        }

        /// <summary>
        /// MachineName を取得するプロパティです。
        /// </summary>
        public string MachineName
        {
            get { return FaxItem.MachineName; }
        }

        /// <summary>
        /// RecipientDepartment を取得するプロパティです。
        /// </summary>
        public string RecipientDepartment
        {
            get { return FaxItem.RecipientDepartment; }
        }

        /// <summary>
        /// DisplayFLVRecipientDepartment を取得するプロパティです。
        /// </summary>
        public string DisplayFLVRecipientDepartment
        {
            get
            {
                // Same rule as the company column: blank once RecipientCount exceeds 1.
                if (FaxItem.RecipientCount > 1)
                {
                    return string.Empty;
                }
                return RecipientDepartment;
            }
        }

        /// <summary>
        /// LineName を取得するプロパティです。
        /// </summary>
        public string LineName
        {
            get { return FaxItem.LineName; }
        }

        /// <summary>
        /// PaperSize を取得するプロパティです。
        /// </summary>
        [CLSCompliant(false)]
        public DtPaperSize PaperSize
        {
            get { return FaxItem.PaperSize; }
        }

        /// <summary>
        /// DisplayPaperSize を取得するプロパティです。
        /// </summary>
        public string DisplayPaperSize { get; private set; }

        /// <summary>
        /// ResendIcon を取得するプロパティです。
        /// </summary>
        public ImageSource ResendIconSource
        {
            get
            {
                // Null unless the item has been sent more than once, so a SendCount of 0 or 1
                // shows no overlay. Failures while loading the icon are logged and give null.
                ImageSource imageSource = null;
                try
                {
                    if (FaxItem.SendCount > 1)
                    {
                        //リトライ回数が2以上の場合のアイコンを取得する
                        imageSource = CDtIconManager.Instance.GetFaxResendIcon();
                    }
                }

                catch (UnauthorizedAccessException exp)
                {
                    Logger.LogErrorException(exp);
                    return null;
                }
                catch (System.IO.IOException exp)
                {
                    Logger.LogErrorException(exp);
                    return null;
                }
                return imageSource;
            }
        }

        /// <summary>
        /// Protocol を取得するプロパティです。
        /// </summary>
        [CLSCompliant(false)]
        public DtFaxProtocol Protocol
        {
            get { return FaxItem.Protocol; }
        }

        /// <summary>
        /// DisplayProtocol を取得するプロパティです。
        /// </summary>
        public string DisplayProtocol { get; private set; }

        /// <summary>
        /// CoverSheetCount を取得するプロパティです。
        /// </summary>
        public int CoverSheetCount
        {
            get { return FaxItem.CoverSheetCount; }
        }

        /// <summary>
        /// CoverSheetIndex を取得するプロパティです。
        /// </summary>
        public int CoverSheetIndex
        {
            get { return FaxItem.CoverSheetIndex; }
        }

        /// <summary>
        /// ドキュメントの場所
        /// </summary>
        private string m_localLocation = string.Empty;

        /// <summary>
        /// CDtFaxItemWrapper クラスのインスタンスを初期化します。
        /// </summary>
        private CDtFaxItemWrapper()
            : base()
        {
        }

        /// <summary>
        /// CDtFaxItemWrapper クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="i_thumbnailsRequest">要求サムネイル情報</param>
        private CDtFaxItemWrapper(CDtThumbnailsRequest i_thumbnailsRequest)
            : this()
        {
            // Used when no cabinet is given; m_cabinet is not set and LocalLocation keeps its
            // empty default.
            ThumbnailsRequest = i_thumbnailsRequest;
        }

        /// <summary>
        /// CDtFaxItemWrapper クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="i_cabinet">CabinetObject</param>
        /// <param name="i_thumbnailsRequest">要求サムネイル情報</param>
        private CDtFaxItemWrapper(CDtCabinet i_cabinet, CDtThumbnailsRequest i_thumbnailsRequest)
            : this()
        {
            ThumbnailsRequest = i_thumbnailsRequest;
            // Used with a cabinet but no local path, so thumbnails fall back to file-type icons.
            m_cabinet = i_cabinet;
        }

        /// <summary>
        /// CDtFaxItemWrapper クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="i_cabinet">CabinetObject</param>
        /// <param name="i_thumbnailsRequest">要求サムネイル情報</param>
        /// <param name="i_localLocation">ドキュメントのローカルロケーション</param>
        private CDtFaxItemWrapper(CDtCabinet i_cabinet, CDtThumbnailsRequest i_thumbnailsRequest, string i_localLocation)
            : this()
        {
            ThumbnailsRequest = i_thumbnailsRequest;
            // The only constructor that fills LocalLocation, which makes per-file icons possible.
            m_localLocation = i_localLocation;
            m_cabinet = i_cabinet;
        }

        /// <summary>
        /// CDtFaxItemWrapper クラスのインスタンス化メソッドです。
        /// </summary>
        /// <param name="i_fileItem">受信ファイルアイテム情報</param>
        /// <returns>CDtFaxItemWrapper クラスのインスタンス</returns>
        [CLSCompliant(false)]
        [SecurityCritical]
        public static CDtFaxItemWrapper CreateInstance(CDtFaxItem i_fileItem)
        {
            // Uses the helper's no-thumbnail request, so updateThumbnailInformation reaches only
            // its final branch and copies a small thumbnail only if the item carries one. The item
            // is marked as having its extended properties already.
            CDtFaxItemWrapper wrapper = new CDtFaxItemWrapper();
            wrapper.ThumbnailsRequest = CDtProtocolHandlerHelper.NoneThumbnailRequest;
            wrapper.initialize(i_fileItem, null);
            wrapper.IsExtensionPropertyCompletedAcquisition = true;
            return wrapper;
        }

        /// <summary>
        /// CDtFaxItemWrapper クラスのインスタンス化メソッドです。
        /// </summary>
        /// <param name="i_fileItem">受信ファイルアイテム情報</param>
        /// <param name="i_thumbnailsRequest">要求サムネイル情報</param>
        /// <param name="i_cabinet">保存ボックスイベント情報</param>
        /// <returns>CDtFaxItemWrapper クラスのインスタンス</returns>
        [CLSCompliant(false)]
        [SecurityCritical]
        public static CDtFaxItemWrapper CreateInstance(CDtFaxItem i_fileItem, CDtThumbnailsRequest i_thumbnailsRequest, CDtCabinet i_cabinet)
        {
            string localLocation = null;
            // A local path is looked up only when the cabinet allows direct file reference. If the
            // cabinet reports a CIwException for this item, the error is ignored and localLocation
            // stays null.
            if ((i_cabinet != null) && (i_cabinet.FileDirectReference))
            {
                try
                {
                    localLocation = i_cabinet.GetDirectReferencePath(i_fileItem);
                }
                catch (CIwException)
                {
                    // エラー無し処理
                }
            }
            // A null localLocation makes the next overload choose the constructor without a path.
            return CreateInstance(i_fileItem, i_thumbnailsRequest, i_cabinet, localLocation);
        }

        /// <summary>
        /// CDtFaxItemWrapper クラスのインスタンス化メソッドです。
        /// </summary>
        /// <param name="i_fileItem">受信ファイルアイテム情報</param>
        /// <param name="i_thumbnailsRequest">要求サムネイル情報</param>
        /// <param name="i_cabinet">保存ボックスイベント情報</param>
        /// <param name="i_localLocation">ドキュメントのローカルロケーション</param>
        /// <returns>CDtFaxItemWrapper クラスのインスタンス</returns>
        [CLSCompliant(false)]
        [SecurityCritical]
        public static CDtFaxItemWrapper CreateInstance(CDtFaxItem i_fileItem, CDtThumbnailsRequest i_thumbnailsRequest, CDtCabinet i_cabinet, string i_localLocation)
        {
            // Picks the constructor from the arguments given. Every branch initializes without an
            // original item, so the fax item is used as passed, and every branch marks extended
            // properties as acquired.
            if (i_cabinet != null)
            {
                if (i_localLocation != null)
                {
                    CDtFaxItemWrapper wrapper = new CDtFaxItemWrapper(i_cabinet, i_thumbnailsRequest, i_localLocation);
                    wrapper.initialize(i_fileItem, null);
                    wrapper.IsExtensionPropertyCompletedAcquisition = true;
                    return wrapper;
                }
                else
                {
                    CDtFaxItemWrapper wrapper = new CDtFaxItemWrapper(i_cabinet, i_thumbnailsRequest);
                    wrapper.initialize(i_fileItem, null);
                    wrapper.IsExtensionPropertyCompletedAcquisition = true;
                    return wrapper;
                }
            }
            else
            {
                // Without a cabinet, any local location passed in is ignored.
                CDtFaxItemWrapper wrapper = new CDtFaxItemWrapper(i_thumbnailsRequest);
                wrapper.initialize(i_fileItem, null);
                wrapper.IsExtensionPropertyCompletedAcquisition = true;
                return wrapper;
            }
        }

        /// <summary>
        /// CDtFaxItemWrapper クラスのインスタンス化メソッドです。
        /// </summary>
        /// <param name="i_fileItem">受信ファイルアイテム情報</param>
        /// <param name="i_thumbnailsRequest">要求サムネイル情報</param>
        /// <param name="i_cabinet">保存ボックスイベント情報</param>
        /// <param name="i_localLocation">ドキュメントのローカルロケーション</param>
        /// <param name="i_originalItemInfo">現在情報</param>
        /// <returns>CDtFaxItemWrapper クラスのインスタンス</returns>
        [CLSCompliant(false)]
        [SecurityCritical]
        public static CDtFaxItemWrapper CreateInstance(CDtFaxItem i_fileItem, CDtThumbnailsRequest i_thumbnailsRequest, CDtCabinet i_cabinet, string i_localLocation, IDtViewItemInfo i_originalItemInfo)
        {
            // With a cabinet, the original item info is passed to initialize and
            // IsExtensionPropertyCompletedAcquisition is left unset, so the caller can still
            // complete extended properties later.
            if (i_cabinet != null)
            {
                if (i_localLocation != null)
                {
                    CDtFaxItemWrapper wrapper = new CDtFaxItemWrapper(i_cabinet, i_thumbnailsRequest, i_localLocation);
                    wrapper.initialize(i_fileItem, i_originalItemInfo);
                    return wrapper;
                }
                else
                {
                    CDtFaxItemWrapper wrapper = new CDtFaxItemWrapper(i_cabinet, i_thumbnailsRequest);
                    wrapper.initialize(i_fileItem, i_originalItemInfo);
                    return wrapper;
                }
            }
            else
            {
                // Without a cabinet, i_originalItemInfo is ignored and the item is treated as
                // complete, the same as the four-argument overload.
                CDtFaxItemWrapper wrapper = new CDtFaxItemWrapper(i_thumbnailsRequest);
                wrapper.initialize(i_fileItem, null);
                wrapper.IsExtensionPropertyCompletedAcquisition = true;
                return wrapper;
            }
        }

        /// <summary>
        /// データを、指定する現在情報を持つものに置き換えます。
        /// </summary>
        /// <param name="i_data">現在情報</param>
        [SecurityCritical]
        public override void UpdateData(IDtViewItemInfo i_data)
        {
            // Anything that is not a CDtFaxItemWrapper is ignored and nothing changes.
            CDtFaxItemWrapper wrapper = i_data as CDtFaxItemWrapper;
            if (wrapper != null)
            {
                ThumbnailsRequest = wrapper.ThumbnailsRequest;
                // Takes the other wrapper's item object itself, so both wrappers now refer to the
                // same item and share later changes to it. UpdateDataOtherWindowItem rebuilds the
                // item instead.
                m_item = wrapper.Item;
                m_localLocation = wrapper.LocalLocation;
                // The flag is only ever raised here, never cleared, so an update always leaves the
                // wrapper marked complete.
                if (IsExtensionPropertyCompletedAcquisition != true)
                {
                    IsExtensionPropertyCompletedAcquisition = true;
                }
                updateMemberVariable();
                // A null name is sent instead of listing the many properties that a new item,
                // location and display strings can change.
                onNotifyPropertyChanged(null);
            }
        }

        /// <summary>
        /// UpdateData
        /// </summary>
        /// <param name="data">IDtViewItemInfo</param>
        [SecurityCritical]
        public void UpdateDataOtherWindowItem(IDtViewItemInfo data)
        {
            CDtFaxItemWrapper wrapper = data as CDtFaxItemWrapper;
            if (wrapper != null)
            {
                // Unlike UpdateData, this builds a separate item from newly created property
                // objects, and it keeps this wrapper's own ThumbnailsRequest, so the other
                // window's item is not shared.
                m_item = CreateFileItem(wrapper.FaxItem);
                m_localLocation = wrapper.LocalLocation;
                if (IsExtensionPropertyCompletedAcquisition != true)
                {
                    IsExtensionPropertyCompletedAcquisition = true;
                }
                updateMemberVariable();
                onNotifyPropertyChanged(null);
            }
        }

        /// <summary>
        /// 指定された値がこのインスタンスの値と等しいかどうかを返します。
        /// </summary>
        /// <param name="i_data">比較を行う値</param>
        /// <returns>指定した値が現在のインスタンスと等しい場合は true。それ以外の場合は false。</returns>
        public override bool EqualsItem(IDtViewItemInfo i_data)
        {
            // Two entries match when Address is equal ignoring case, recipient name and number are
            // equal ordinally (case-sensitive), and protocol and number type are equal. Any other
            // kind of view item, or null, gives false.
            bool equalFlg = false;

            // 指定I/Fが本クラスインスタンスか
            CDtFaxItemWrapper iTarget = i_data as CDtFaxItemWrapper;

            if (iTarget != null)
            {
                // アドレス、送信先名、送信先番号、プロトコル、番号種別の一致チェック
                if (Address.Equals(iTarget.Address, StringComparison.OrdinalIgnoreCase) &&
                    FaxItem.RecipientName.Equals(iTarget.FaxItem.RecipientName, StringComparison.Ordinal) &&
                    FaxItem.RecipientNumber.Equals(iTarget.FaxItem.RecipientNumber, StringComparison.Ordinal))
                {
                    // Only entries whose address, name and number already match reach the protocol
                    // and number-type checks.
                    if (FaxItem.Protocol.Equals(iTarget.FaxItem.Protocol))
                    {
                        if (FaxItem.RecipientNumberType.Equals(iTarget.FaxItem.RecipientNumberType))
                        {
                            equalFlg = true;
                        }
                    }
                }
            }

            return equalFlg;
        }

        /// <summary>
        /// 拡張情報プロパティを設定します
        /// </summary>
        /// <param name="data">CDtItem の派生クラスのインスタンス</param>
        [CLSCompliant(false)]
        public override void UpdateExtendProperties(CDtItem data)
        {
            // A null item, or one without extended properties, is ignored. Otherwise this
            // wrapper's item is replaced before the base class applies the properties.
            if (data != null && data.ExtendProperties != null)
            {
                m_item = data;
                base.UpdateExtendProperties(data);
            }
        }

        /// <summary>
        /// 親アイテムの保存場所の変更に伴うアイテム属性のボックス格納アドレスの場所を更新する
        /// </summary>
        /// <param name="i_oldParentItemLocation">親アイテムアイテムの変更前の場所</param>
        /// <param name="i_newParentItemLocaiton">親アイテムの変更後の場所</param>
        /// <param name="i_cabinet">保存ボックス情報</param>
        public void UpdateItemLocation(string i_oldParentItemLocation, string i_newParentItemLocaiton, CDtCabinet i_cabinet)
        {
            // A null argument is passed to ValidateArgument and the returned value takes its
            // place. The cabinet is handled the same way below.
            if (i_oldParentItemLocation == null)
                i_oldParentItemLocation = CDtBrowserUtility.ValidateArgument<string>(i_oldParentItemLocation, "i_oldParentItemLocation");

            if (i_cabinet == null)
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(i_cabinet, "i_cabinet");

            // Both prefixes go through ConcatSeparator before the prefix test and the splice, so
            // the two are compared and joined in the same form.
            i_oldParentItemLocation = CDtBrowserPathUtility.ConcatSeparator(i_oldParentItemLocation);
            i_newParentItemLocaiton = CDtBrowserPathUtility.ConcatSeparator(i_newParentItemLocaiton);

            // LocalLocationのボックス対応
            if(this.Address.StartsWith(i_oldParentItemLocation, StringComparison.OrdinalIgnoreCase))
            {
                // Replaces the old parent prefix and keeps the rest. If Address is P + "f.tif" and
                // the new parent is Q, the location becomes Q + "f.tif". Addresses outside the old
                // parent are left as they are.
                this.FaxItem.Location = i_newParentItemLocaiton + this.Address.Substring(i_oldParentItemLocation.Length);

                Uri faxItemLocationUri = null;

                // A location that does not parse as a URI leaves faxItemLocationUri null. Location
                // is still updated, but LocalLocation keeps its previous value.
                try
                {
                    faxItemLocationUri = new Uri(this.FaxItem.Location);
                }
                catch (ArgumentException)
                {
                    // エラー無し処理
                }
                catch (UriFormatException)
                {
                    // エラー無し処理
                }

                // The local path is refreshed only for cabinets with direct file reference; for
                // other cabinets LocalLocation is left unchanged.
                if ((faxItemLocationUri != null) && i_cabinet.FileDirectReference)
                {
                    m_localLocation = CDtBrowserPathUtility.GetLocalUriString(faxItemLocationUri);
                }
            }
        }

        /// <summary>
        /// 初期化します
        /// </summary>
        /// <param name="i_fileItem">受信ファイルアイテム情報</param>
        /// <param name="i_originalItemInfo">現在情報</param>
        private void initialize(CDtFaxItem i_fileItem, IDtViewItemInfo i_originalItemInfo)
        {
            CDtFileItem fileItem;
            // A null item is replaced by an empty-location fax item of type FILE, so the wrapper
            // still has an item to read.
            if (i_fileItem == null)
            {
                // AccessDeniedとみなす場合
                CDtFaxItem faxItem = new CDtFaxItem(string.Empty);
                faxItem.FileType = DtItemType.FILE;
                fileItem = faxItem;
            }
            else
            {
                // With an original item to restore from, a new item is built from the incoming
                // location and basic properties.
                if (i_originalItemInfo != null)
                {
                    CDtFaxItemWrapper originalWrapper = i_originalItemInfo as CDtFaxItemWrapper;
                    if (originalWrapper != null)
                    {
                        // Keeps the original wrapper's extended properties, so data already
                        // fetched for the entry is not lost when the basic data is refreshed.
                        fileItem = CDtCommonDataUtility.CreateFileItem(
                            i_fileItem.Location,
                            i_fileItem.BasicProperties,
                            originalWrapper.ExtendProperties);

                        // Timestamps come from the original item, not from i_fileItem.
                        fileItem.LastModified = originalWrapper.FaxItem.LastModified;
                        fileItem.Modified = originalWrapper.FaxItem.Modified;
                        fileItem.Created = originalWrapper.FaxItem.Created;
                    }
                    else
                    {
                        // An original that is not a fax wrapper gives no extended properties, so
                        // the item starts with an empty list.
                        fileItem = CDtCommonDataUtility.CreateFileItem(
                            i_fileItem.Location,
                            i_fileItem.BasicProperties,
                            new List<CDtItemProperty>());
                    }
                }
                else
                {
                    // Without original info the passed item is stored as is, not copied.
                    fileItem = i_fileItem;
                }
            }
            // Must come before updateMemberVariable, which reads the size, thumbnails and
            // recipient data through this item.
            m_item = fileItem as CDtFaxItem;
            updateMemberVariable();
        }

        /// <summary>
        /// メンバー変数の更新情報
        /// </summary>
        private void updateMemberVariable()
        {
            // ファイルサイズの算出
            setFileSize();
            // 受信ファイルの現在の情報を設定する
            updateThumbnailInformation();
            // 表示文字列の設定
            setDisplayString();
        }

        /// <summary>
        /// ファイルサイズの表示文字列を設定する
        /// </summary>
        private void setFileSize()
        {
            // The item's FileSize is formatted with the "N" numeric format and the browser's
            // number format, then placed into the localized size template. The outer Format call
            // is given no arguments of its own.
            m_fileSizeB = string.Format(
                CultureInfo.CurrentCulture,
                CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0029", FileSize.ToString("N", CDtBrowserUtility.GetNumberFormatInfo())));
        }

        /// <summary>
        /// 受信ファイルの現在の情報
        /// </summary>
        [SecurityCritical]
        private void updateThumbnailInformation()
        {
            //低分解能の取得
            if ((ThumbnailsRequest.Thumbnails_L && !ThumbnailsRequest.Thumbnails_M && !ThumbnailsRequest.Thumbnails_S) == true)
            {
                // Exactly one of the three request flags selects a size. L alone stores the large
                // thumbnail and M alone the middle one; any other mix, such as L with M, none, or
                // all three, falls to the small branch. A missing thumbnail leaves the field
                // unset, and the getter then shows a fallback icon.
                if ((FaxItem.ThumbnailL != null) && (FaxItem.ThumbnailL.Thumbnail != null))
                {
                    LargeThumbnailImageSource = FaxItem.ThumbnailL.Thumbnail;
                }
            }
            //中分解能の取得
            else if ((!ThumbnailsRequest.Thumbnails_L && ThumbnailsRequest.Thumbnails_M && !ThumbnailsRequest.Thumbnails_S) == true)
            {
                if ((FaxItem.ThumbnailM != null) && (FaxItem.ThumbnailM.Thumbnail != null))
                {
                    MiddleThumbnailImageSource = FaxItem.ThumbnailM.Thumbnail;
                }
            }
            //高分解能（含むその他）の取得
            else if ((FaxItem.ThumbnailS != null) && (FaxItem.ThumbnailS.Thumbnail != null))
            {
                SmallThumbnailImageSource = FaxItem.ThumbnailS.Thumbnail;
            }
        }

        /// <summary>
        /// 表示する文字列を取得する
        /// </summary>
        private void setDisplayString()
        {
            // プロトコル
            DisplayProtocol = ConvertProtocol(this.Protocol);

            // 用紙サイズ
            DisplayPaperSize = ConvertPaperSize(this.PaperSize);

            // ステータス
            DisplayStatus = ConvertStatus(this.Status);

            // 送信相手Fax番号
            if (FaxItem.RecipientCount > 1)
            {
                //2件以上なら複数件表示用の文字列を表示
                DisplayFLVRecipientNumber = CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0062", string.Empty);
            }
            else
            {
                // A single recipient, or zero, shows the raw number. More than one shows the
                // localized multi-recipient text, formatted with an empty argument.
                DisplayFLVRecipientNumber = this.RecipientNumber;
            }

            // 送信相手名
            if (FaxItem.RecipientCount > 1)
            {
                //2件以上ならnn件を表示
                DisplayFLVRecipientName = CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0063", FaxItem.RecipientCount);
            }
            else
            {
                // For several recipients the localized text is formatted with RecipientCount, so 3
                // recipients pass 3. Otherwise the recipient name is shown as stored.
                DisplayFLVRecipientName = this.RecipientName;
            }
            
        }

        /// <summary>
        /// 受信ファイルアイテムの拡張プロパティを閲覧操作用の拡張プロパティに設定します
        /// </summary>
        /// <param name="i_baseItem">受信ファイルアイテム情報</param>
        /// <returns>変換後の受信ファイルアイテム情報</returns>
        private static CDtFaxItem CreateFileItem(CDtFaxItem i_baseItem)
        {
            // Builds a new item from copies of the source's property objects, so the item that
            // results no longer shares its property lists with the source.
            IList<CDtItemProperty> basicProperties = new List<CDtItemProperty>();
            IList<CDtItemProperty> extendProperties = new List<CDtItemProperty>();
            foreach(CDtItemProperty i_property in i_baseItem.BasicProperties)
            {
                // CloneExceptValue makes the new property without its value, so the value is
                // assigned from the source right after.
                CDtItemProperty newProperty = i_property.CloneExceptValue();
                newProperty.Value = i_property.Value;
                basicProperties.Add(newProperty);
            }

            foreach(CDtItemProperty i_property in i_baseItem.ExtendProperties)
            {
                CDtItemProperty newProperty = i_property.CloneExceptValue();
                newProperty.Value = i_property.Value;
                extendProperties.Add(newProperty);
            }
            
            // Location and file type come from the source, and the timestamps are copied onto the
            // new item after it is created.
            CDtItem fileItem = (CDtItem)CDtCommonDataUtility.CreateFileItem(i_baseItem.Location, basicProperties, extendProperties, i_baseItem.FileType);
            fileItem.LastModified = i_baseItem.LastModified;
            fileItem.Modified = i_baseItem.Modified;
            fileItem.Created = i_baseItem.Created;

            // Null if the factory does not create a CDtFaxItem for this location and type.
            return fileItem as CDtFaxItem;
        }

        /// <summary>
        /// 用紙サイズを変換
        /// </summary>
        /// <param name="i_paperSize">用紙サイズの定義</param>
        /// <returns>変換後の用紙サイズ</returns>
        private static string ConvertPaperSize(DtPaperSize i_paperSize)
        {
            string convPaperSize = string.Empty;
            // Each label comes from a localized resource. A5 and Folio share one label, and a
            // size not listed gives an empty string.
            if (i_paperSize.Equals(DtPaperSize.A4))
            {
                // A4
                convPaperSize = CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0069");
            }
            else if (i_paperSize.Equals(DtPaperSize.A5) || i_paperSize.Equals(DtPaperSize.Folio))
            {
                // A5
                convPaperSize = CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0070");
            }
            else if (i_paperSize.Equals(DtPaperSize.A5Rotated))
            {
                // A5-W
                convPaperSize = CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0071");
            }
            else if (i_paperSize.Equals(DtPaperSize.Letter))
            {
                // Letter
                convPaperSize = CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0072");
            }
            else if (i_paperSize.Equals(DtPaperSize.LetterRotated))
            {
                // Letter-R
                convPaperSize = CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0073");
            }
            else if (i_paperSize.Equals(DtPaperSize.Executive))
            {
                // Executive
                convPaperSize = CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0074");
            }
            else if (i_paperSize.Equals(DtPaperSize.Statement))
            {
                // Statement-S
                convPaperSize = CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0075");
            }
            else if (i_paperSize.Equals(DtPaperSize.Legal))
            {
                // Legal
                convPaperSize = CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0076");
            }
            else if (i_paperSize.Equals(DtPaperSize.B5))
            {
                // B5(JIS)
                convPaperSize = CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0078");
            }
            else if (i_paperSize.Equals(DtPaperSize.None))
            {
                // OTHER
                convPaperSize = CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0079");
            }
            // An empty string when no listed size matches.
            return convPaperSize;
        }

        /// <summary>
        /// プロトコルの変換
        /// </summary>
        /// <param name="i_protocol">プロトコル</param>
        /// <returns>変換後プロトコル</returns>
        private static string ConvertProtocol(DtFaxProtocol i_protocol)
        {
            // Maps each protocol to a localized label, and the first matching branch wins.
            string convProtocol = string.Empty;

            if (i_protocol.Equals(DtFaxProtocol.G3_G4))
            {
                //GROUP3
                convProtocol = CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0064");
            }

            else if (i_protocol.Equals(DtFaxProtocol.G3_G4))
            {
                //GROUP4
                convProtocol = CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0065");
            }

            else if (i_protocol.Equals(DtFaxProtocol.IPFAX_INTRANET))
            {
                //IP-FAX
                convProtocol = CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0066");
            }

            else if (i_protocol.Equals(DtFaxProtocol.SUB))
            {
                //SUB
                convProtocol = CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0067");
            }

            else if (i_protocol.Equals(DtFaxProtocol.CIFS))
            {
                //CIFS
                convProtocol = CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0068");
            }

            // A protocol not listed gives an empty string, and the DisplayProtocol column is left
            // blank.
            return convProtocol;
        }

        /// <summary>
        /// ステータスの変換
        /// </summary>
        /// <param name="i_status">ステータス</param>
        /// <returns>変換後ステータス</returns>
        private static string ConvertStatus(DtFaxStatus i_status)
        {
            // Maps each status to a localized label, and the first matching branch wins.
            string convStatus = string.Empty;

            if (i_status.Equals(DtFaxStatus.Waiting))
            {
                //待機
                convStatus = CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0057");
            }

            else if (i_status.Equals(DtFaxStatus.Processing))
            {
                //実行中
                convStatus = CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0058");
            }
            else if (i_status.Equals(DtFaxStatus.OK))
            {
                //送信成功
                convStatus = CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0059");
            }

            else if (i_status.Equals(DtFaxStatus.NG))
            {
                //送信失敗
                convStatus = CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0060");
            }

            else if (i_status.Equals(DtFaxStatus.Cancel))
            {
                //キャンセル
                convStatus = CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0061");
            }
            else if (i_status.Equals(DtFaxStatus.NG))
            {
                //エラー
                convStatus = CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0087");
            }
            
            // A status not listed gives an empty string, and the DisplayStatus column is left
            // blank.
            return convStatus;
        }
    }
}
