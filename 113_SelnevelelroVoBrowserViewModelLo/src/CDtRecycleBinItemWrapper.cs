/*
 * Wraps one CDtRecycleBinItem data object as a view item for the recycle bin list. Most properties
 * read and write straight through to the wrapped object. The only value kept in the wrapper itself
 * is the formatted size string. Icons are chosen by item type and name, the display name drops the
 * extension when the user setting says so, and folders report long.MinValue as their size and an
 * empty formatted size. UpdateData takes the wrapped object from another wrapper, reformats the
 * size when it is not negative, and raises a change notice. Clone copies the data into a new
 * wrapper and calls UpdateData on it, so the copy gets its formatted size the same way. The
 * parameterless constructor leaves the wrapped object null, so properties that read it need the
 * other constructor or a later UpdateData first.
 */
namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    using System;
    using System.IO;
    using System.Threading;
    using System.Windows.Media;

    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Common.Data;

    /// <summary>
    /// ごみ箱アイテムクラス
    /// </summary>
    public class CDtRecycleBinItemWrapper : CDtAbstractViewItemInfo
    {
        /// <summary>
        /// ごみ箱アイテム情報
        /// </summary>
        private CDtRecycleBinItem m_recycleBinItem;
        
        /// <summary>
        /// ファイルサイズB
        /// </summary>
        private string m_fileSizeB;

        /// <summary>
        /// プロパティ[アイコンイメージ]値取得プロパティ。
        /// </summary>
        /// <value>プロパティ[アイコンイメージ]値取得プロパティ。</value>
        public override ImageSource IconImageSource
        {
            get
            {
                // Only the file-type branch below passes this callback to the icon manager. The
                // folder and shortcut branches pass none.
                Action changeVisualAction = () =>
                {
                    // サムネイル未取得の状態でイメージを更新しないと、実際は取得できていてもGIFアイコンが表示されない
                    this.onNotifyPropertyChanged("IconImageSource");
                };
                
                try
                {
                    // Every folder gets the same fixed folder image, whatever its name.
                    if (ItemType == DtItemType.FOLDER)
                    {
                        string imageFilePath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_FFFF99_SICON_NAME;
                        return CDtIconManager.Instance.GetFolderIcon(imageFilePath);
                    }
                    else
                    {
                        // Names that IsIwlf accepts get the folder shortcut image instead of an
                        // icon for their file type.
                        if (CDtBrowserCheckUtility.IsIwlf(this.FileLeafName))
                        {
                            return CDtIconManager.Instance.GetFolderIcon(
                                CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH
                                + "ico_folder_shortcut.png");
                        }
                        // All other files get a small icon looked up from the file name, together
                        // with the callback that lets the icon manager trigger a refresh later.
                        return CDtIconManager.Instance.GetSmallIconFromFileType(this.FileLeafName, changeVisualAction);
                    }
                }
                catch (UnauthorizedAccessException exception)
                {
                    // Access and I/O failures are logged and give a null icon. Any other exception
                    // from the icon manager is not caught here.
                    Logger.LogErrorException(exception);
                    return null;
                }
                catch (IOException exception)
                {
                    Logger.LogErrorException(exception);
                    return null;
                }
            }
        }

        /// <summary>
        /// プロパティ[名称]値取得セットプロパティ。
        /// </summary>
        /// <value>プロパティ[名称]値取得セットプロパティ。</value>
        public override string FileLeafName
        {
            get
            {
                // This reads the wrapped object directly, so it needs the object that the
                // constructor or UpdateData supplies.
                return m_recycleBinItem.FileLeafName;
            }

            set
            {
                // A rename changes the wrapped data object itself, which OriginalLocation and
                // DisplayFileLeafName then read.
                m_recycleBinItem.FileLeafName = value;
            }
        }

        /// <summary>
        /// プロパティ[ビューアイテム種別]値取得プロパティ 
        /// </summary>
        /// <value>プロパティ[ビューアイテム種別]値取得プロパティ</value>
        public override DtFileType ViewItemType
        {
            get
            {
                return DtFileType.RecycleBinItem;
            }
        }

        /// <summary>
        /// プロパティ[表示ファイル名]値取得セットプロパティ。
        /// </summary>
        /// <value>プロパティ[表示ファイル名]値取得プロパティ。</value>
        public override string DisplayFileLeafName
        {
            get
            {
                // ファイルの場合は拡張子設定をチェックする
                string name = FileLeafName;
                // Only files have their extension checked. Folder names are always shown in full,
                // even when they contain a dot.
                if (ItemType.Equals(DtItemType.FILE))
                {
                    try
                    {
                        // The flag starts true, so the extension is shown unless the configuration
                        // read sets it to false.
                        bool isExtension = true;
                        CDtUserSettings.SystemConfigurationXmlDocument.GetValue("isExtension", ref isExtension);
                        if (!isExtension)
                        {
                            // For example, "report.pdf" becomes "report" and "archive.tar.gz"
                            // becomes "archive.tar", because only the last extension is removed.
                            name = Path.GetFileNameWithoutExtension(name);
                        }
                    }
                    catch (Selnevel.elroVo.Configuration.SystemSettingsCommon.CDtSystemConfigurationException cdsce)
                    {
                        // A configuration failure is logged, and the full name is returned
                        // unchanged.
                        Logger.LogErrorException(cdsce);
                    }
                    catch (ArgumentException ex)
                    {
                        // An invalid-name failure from Path is also logged, so the method still
                        // returns the full name.
                        Logger.LogErrorException(ex);
                    }
                }
                return name;
            }
        }
        
        /// <summary>
        /// プロパティ[ビューアイテム情報種別]取得プロパティ
        /// </summary>
        public override DtViewItemInfoType ViewItemInfoType { get { return DtViewItemInfoType.RecycleBinItem; } }

        /// <summary>
        /// プロパティ[ごみ箱アイテム情報]値取得プロパティ
        /// </summary>
        [System.CLSCompliant(false)]
        public CDtRecycleBinItem RecycleBinItem
        {
            get 
            {
                return this.m_recycleBinItem;
            }
        }
        
        /// <summary>
        /// プロパティ[ID]値取得セットプロパティ。
        /// </summary>
        /// <value>プロパティ[ID]値取得セットプロパティ。</value>
        public string ID
        {
            get
            {
                // The ID is what EqualsItem compares, so changing it changes which list entry this
                // wrapper matches.
                return this.m_recycleBinItem.ID;
            }

            set
            {
                this.m_recycleBinItem.ID = value;
            }
        }
        
        /// <summary>
        /// プロパティ[作成者]値取得セットプロパティ。
        /// </summary>
        /// <value>プロパティ[作成者]値取得セットプロパティ。</value>
        public string Author
        {
            get
            {
                return this.m_recycleBinItem.Author;
            }

            set
            {
                this.m_recycleBinItem.Author = value;
            }
        }
        
        /// <summary>
        /// プロパティ[削除時間]値取得セットプロパティ。
        /// </summary>
        /// <value>プロパティ[削除時間]値取得セットプロパティ。</value>
        public DateTime DeleteTime
        {
            get
            {
                // Clone rebuilds this value to millisecond precision instead of copying it as it
                // stands.
                return this.m_recycleBinItem.DeleteTime;
            }

            set
            {
                this.m_recycleBinItem.DeleteTime = value;
            }
        }
        
        /// <summary>
        /// プロパティ[元の場所]値取得セットプロパティ。
        /// </summary>
        /// <value>プロパティ[元の場所]値取得セットプロパティ。</value>
        public string OriginalLocation
        {
            get
            {
                // The getter appends FileLeafName to the stored location, but the setter stores
                // the value as given. For example, setting "\\cab\docs" on "a.txt" reads back as
                // ConcatSeparator("\\cab\docs") followed by "a.txt".
                return CDtBrowserPathUtility.ConcatSeparator(this.m_recycleBinItem.OriginalLocation) + this.FileLeafName;
            }

            set
            {
                this.m_recycleBinItem.OriginalLocation = value;
            }
        }

        /// <summary>
        /// プロパティ[ファイルサイズ]値取得セットプロパティ
        /// </summary>
        public long FileSize
        {
            get
            {
                if (ItemType.Equals(DtItemType.FOLDER))
                {
                    // long.MinValue marks "no size" for folders, whatever size the wrapped object
                    // holds. CDtRecycleBin.FileSize uses the same value.
                    return long.MinValue;
                }
                // Files return the stored size as it is, and a negative value is passed through
                // unchanged.
                return this.m_recycleBinItem.FileSize;
            }
     
            set
            {
                this.m_recycleBinItem.FileSize = value;
            }
        }

        /// <summary>
        /// プロパティ[アイテム種別]値取得セットプロパティ。
        /// </summary>
        /// <value>プロパティ[アイテム種別]値取得セットプロパティ。</value>
        [System.CLSCompliant(false)]
        public DtItemType ItemType
        {
            get
            {
                return this.m_recycleBinItem.ItemType;
            }

            set
            {
                this.m_recycleBinItem.ItemType = value;
            }
        }
        
        /// <summary>
        /// プロパティ[ファイルサイズB]値取得セットプロパティ。
        /// </summary>
        /// <value>プロパティ[ファイルサイズB]値取得セットプロパティ。</value>
        public string FileSizeB
        {
            get
            {
                // Folders always show an empty size text, even if a value was assigned through the
                // setter.
                if (ItemType == DtItemType.FOLDER)
                {
                    return "";
                }
                // The value is filled only by the setter or by setFileSize during UpdateData, so a
                // wrapper from the constructor alone returns null here.
                return this.m_fileSizeB;
            }

            set
            {
                this.m_fileSizeB = value;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtRecycleBinItemWrapper()
        {
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_recycleBinItem">ごみ箱アイテム情</param>
        [System.Security.SecurityCritical]
        [System.CLSCompliant(false)]
        public CDtRecycleBinItemWrapper(CDtRecycleBinItem i_recycleBinItem)
            : this()
        {
            // The given object is stored as it is and is not copied, so changes made through the
            // setters reach it.
            m_recycleBinItem = i_recycleBinItem;
        }

        /// <summary>
        /// ごみ箱アイテム比較対象を比較する。
        /// </summary>
        /// <param name="i_data">比較対象</param>
        /// <returns>true/false</returns>
        public override bool EqualsItem(IDtViewItemInfo i_data)
        {
            bool isEquals = false;
            // The cast yields null for null input or other item kinds, so the method then returns
            // false.
            CDtRecycleBinItemWrapper wrapper = i_data as CDtRecycleBinItemWrapper;
            if (wrapper != null)
            {
                // Only the IDs are compared, with the default ordinal and case-sensitive string
                // equality; names, locations and times are ignored.
                isEquals = this.ID.Equals(wrapper.ID);
            }
            return isEquals;
        }

        /// <summary>
        /// ごみ箱アイテム比較対象およびプロパティのサムネイルImageSourceを最新化する。
        /// </summary>
        /// <param name="i_data">ごみ箱アイテム比較対象</param>
        [System.Security.SecurityCritical]
        public override void UpdateData(IDtViewItemInfo i_data)
        {
            // Input that is not a wrapper is ignored: nothing is replaced and no notice is raised.
            CDtRecycleBinItemWrapper recycleBinItemWrapper = i_data as CDtRecycleBinItemWrapper;
            if (recycleBinItemWrapper != null)
            {
                m_recycleBinItem = recycleBinItemWrapper.RecycleBinItem;
                // A size of zero is formatted, but a negative size skips formatting, so FileSizeB
                // keeps its previous text.
                if (m_recycleBinItem.FileSize >= 0)
                {
                    setFileSize();
                }

                updateThumbnailInformation();
                // A null name stands for all properties, since the wrapped object, and so nearly
                // every value, may have changed.
                this.onNotifyPropertyChanged(null);
            }
        }
        
        /// <summary>
        /// クローン作成。
        /// </summary>
        /// <returns>クローン作成済インスタンス</returns>
        public override object Clone()
        {
            // DeleteTime is rebuilt from its parts down to the millisecond, keeping its Kind, so
            // finer ticks are dropped. For example, 12:00:00.1234567 becomes 12:00:00.123.
            CDtRecycleBinItem item = new CDtRecycleBinItem
                                     {
                                        ID = this.m_recycleBinItem.ID,
                                        Author = this.m_recycleBinItem.Author,
                                        DeleteTime = new DateTime(
                                                        this.m_recycleBinItem.DeleteTime.Year,
                                                        this.m_recycleBinItem.DeleteTime.Month,
                                                        this.m_recycleBinItem.DeleteTime.Day,
                                                        this.m_recycleBinItem.DeleteTime.Hour,
                                                        this.m_recycleBinItem.DeleteTime.Minute,
                                                        this.m_recycleBinItem.DeleteTime.Second,
                                                        this.m_recycleBinItem.DeleteTime.Millisecond,
                                                        this.m_recycleBinItem.DeleteTime.Kind),
                                        OriginalLocation = this.m_recycleBinItem.OriginalLocation,
                                        FileLeafName = this.m_recycleBinItem.FileLeafName,
                                        FileSize = this.m_recycleBinItem.FileSize,
                                        ItemType = this.m_recycleBinItem.ItemType
                                     };
            CDtRecycleBinItemWrapper wrapper = new CDtRecycleBinItemWrapper(item);
            // The wrapper updates itself, which fills FileSizeB from the copied size when that
            // size is not negative. The original's FileSizeB text is never copied.
            wrapper.UpdateData(wrapper);
            return wrapper;
        }

        /// <summary>
        /// FileSizeに対応するFileSizeBを更新する。
        /// </summary>
        private void setFileSize()
        {
            // The size is formatted with "N" using the browser's number format. That text goes to
            // GetProperty together with the key GL_PTY_0001_0029, and the returned text passes
            // through string.Format with the current thread culture.
            this.m_fileSizeB = string.Format(Thread.CurrentThread.CurrentCulture, CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0029", this.m_recycleBinItem.FileSize.ToString("N", CDtBrowserUtility.GetNumberFormatInfo())));
        }
        
        /// <summary>
        /// プロパティ[サムネイルアイコン]情報更新処理
        /// </summary>
        [System.Security.SecurityCritical]
        private static void updateThumbnailInformation()
        {
        }
    }
}
