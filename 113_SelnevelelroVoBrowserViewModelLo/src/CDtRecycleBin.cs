/*
 * Represents the recycle bin as a single view item of a cabinet. Its display name is read once
 * from localized text, and its icons in every size are loaded on each read from fixed image files
 * through the icon manager. Its address is the cabinet address joined with that name. The
 * parameterized constructor sets the cabinet address, logon user and thumbnail request, and marks
 * the item as counted for recycle bin items. EqualsItem treats two recycle bins as one item when
 * their cabinet addresses match regardless of case. UpdateData takes only the thumbnail request
 * from the other item, then rebuilds the properties dictionary and raises a change notice. No code
 * here assigns the annotation, check-out and memo fields, so their properties return their initial
 * values: collapsed visibility, empty text and null images.
 */
namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    using System;
    using System.Windows.Media;

    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Common.Data;

    /// <summary>
    /// Recycle Bin
    /// </summary>
    public class CDtRecycleBin : CDtAbstractViewItemInfo
    {
        /// <summary>
        /// logOnユーザ名
        /// </summary>
        private string m_logOnUserName;

        /// <summary>
        /// アノテーションアイコン
        /// </summary>
        private ImageSource m_annotationIconSource;

        /// <summary>
        /// Check-Outアイコン
        /// </summary>
        private ImageSource m_checkOutIconSource;

        /// <summary>
        /// メモアイコン
        /// </summary>
        private ImageSource m_memoIconSource;

        /// <summary>
        /// 名称
        /// </summary>
        private string m_displayName = CDtBrowserLocalizeData.Instance.GetProperty("GL_NAV_0002_0006", "");

        /// <summary>
        /// アノテーションアイコン表示プロパティ
        /// </summary>
        private System.Windows.Visibility m_annotationIconVisibility = System.Windows.Visibility.Collapsed;

        /// <summary>
        /// Check-Outアイコン表示プロパティ
        /// </summary>
        private System.Windows.Visibility m_checkOutIconVisibility = System.Windows.Visibility.Collapsed;

        /// <summary>
        /// メモアイコン表示プロパティ
        /// </summary>
        private System.Windows.Visibility m_memoIconVisibility = System.Windows.Visibility.Collapsed;

        /// <summary>
        /// メモ
        /// </summary>
        private string m_memo = string.Empty;

        /// <summary>
        /// メモツールチップ表示プロパティ
        /// </summary>
        private System.Windows.Visibility m_memoToolTipVisibilty = System.Windows.Visibility.Collapsed;
        
        /// <summary>
        /// 頁数
        /// </summary>
        private string m_totalPages = string.Empty;

        /// <summary>
        /// プロパティ[名称]値取得プロパティ。
        /// </summary>
        /// <value>プロパティ[名称]値取得プロパティ</value>
        public override string FileLeafName
        {
            get
            {
                // The name comes from the field initializer, which reads the localized resource
                // once per instance, so a later change of display language does not reach an
                // existing recycle bin item.
                return this.m_displayName;
            }

            // Assigned values are discarded, so FileLeafName, and through it Address, stay tied to
            // the localized name.
            set
            {
                // テンプレの事情上セッタ必須だが更新させないため空実装
            }
        }
        
        /// <summary>
        /// プロパティ[アイコンイメージ]値取得プロパティ。
        /// </summary>
        /// <value>プロパティ[アイコンイメージ]値取得プロパティ</value>
        public override ImageSource IconImageSource
        {
            get
            {
                // The path is built again on each read, and nothing is cached here, so every
                // binding read asks the icon manager again; this base image is the one used for
                // the plain icon.
                string imageFilePath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_recyclebin_full.png";
                // Access and I/O failures from the icon manager are logged and turned into a null
                // image, so a missing or locked file leaves the icon blank instead of throwing out
                // of a binding.
                try
                {
                    return CDtIconManager.Instance.GetRecycleBinIcon(imageFilePath);
                }
                catch (UnauthorizedAccessException exception)
                {
                    Logger.LogErrorException(exception);
                    return null;
                }
                catch (System.IO.IOException exception)
                {
                    Logger.LogErrorException(exception);
                    return null;
                }
            }
        }

        /// <summary>
        /// プロパティ[LargeThumbnailImageSource]値取得プロパティ。
        /// </summary>
        /// <value>プロパティ[LargeThumbnailImageSource]値取得プロパティ</value>
        public override ImageSource LargeThumbnailImageSource
        {
            get
            {
                // The large thumbnail uses the "_xl" variant of the recycle bin image, unlike the
                // plain icon.
                string iconImageFilePath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_recyclebin_full_xl.png";
                try
                {
                    // Failures are handled as in IconImageSource: they are logged and the getter
                    // returns null.
                    return CDtIconManager.Instance.GetRecycleBinIcon(iconImageFilePath);
                }
                catch (UnauthorizedAccessException exception)
                {
                    Logger.LogErrorException(exception);
                    return null;
                }
                catch (System.IO.IOException exception)
                {
                    Logger.LogErrorException(exception);
                    return null;
                }
            }

            // Ignored on purpose, so the thumbnail always comes from the fixed image file and
            // never from a caller's value.
            set
            {
                // 空実装
            }
        }

        /// <summary>
        /// プロパティ[MiddleThumbnailImageSource]値取得プロパティ。
        /// </summary>
        /// <value>プロパティ[MiddleThumbnailImageSource]値取得プロパティ</value>
        public override ImageSource MiddleThumbnailImageSource
        {
            get
            {
                // The middle thumbnail uses the "_l" variant of the image file.
                string iconImageFilePath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_recyclebin_full_l.png";
                try
                {
                    // Access and I/O exceptions are logged and yield null, as with the other
                    // sizes.
                    return CDtIconManager.Instance.GetRecycleBinIcon(iconImageFilePath);
                }
                catch (UnauthorizedAccessException exception)
                {
                    Logger.LogErrorException(exception);
                    return null;
                }
                catch (System.IO.IOException exception)
                {
                    Logger.LogErrorException(exception);
                    return null;
                }
            }

            // Ignored, so the middle thumbnail cannot be replaced from outside.
            set
            {
                // 空実装
            }
        }

        /// <summary>
        /// プロパティ[SmallThumbnailImageSource]値取得プロパティ。
        /// </summary>
        /// <value>プロパティ[SmallThumbnailImageSource]値取得プロパティ</value>
        public override ImageSource SmallThumbnailImageSource
        {
            get
            {
                // The small thumbnail uses the "_m" variant of the image file.
                string iconImageFilePath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_recyclebin_full_m.png";
                try
                {
                    // The same error handling applies: the failure is logged and null is returned.
                    return CDtIconManager.Instance.GetRecycleBinIcon(iconImageFilePath);
                }
                catch (UnauthorizedAccessException exception)
                {
                    Logger.LogErrorException(exception);
                    return null;
                }
                catch (System.IO.IOException exception)
                {
                    Logger.LogErrorException(exception);
                    return null;
                }
            }

            // Ignored, so the small thumbnail stays tied to the fixed image file.
            set
            {
                // 空実装
            }
        }

        /// <summary>
        /// プロパティ Navigator展開時アイコン画像 値取得プロパティ
        /// </summary>
        public override ImageSource NavigationExpandedIconImageSource
        {
            get
            {
                // The expanded state reuses the disconnect icon, which in turn is IconImageSource,
                // so the navigator shows one image whatever the node state.
                return this.NavigationDisconnectIconImageSource;
            }
        }

        /// <summary>
        /// プロパティ Navigator非展開時アイコン画像 値取得プロパティ
        /// </summary>
        public override ImageSource NavigationCollapsedIconImageSource
        {
            get
            {
                // The collapsed state also returns the disconnect icon, so expanding or collapsing
                // the node never changes its image.
                return this.NavigationDisconnectIconImageSource;
            }
        }

        /// <summary>
        /// プロパティ Navigator接続不可時アイコン画像 値取得プロパティ
        /// </summary>
        public override ImageSource NavigationDisconnectIconImageSource
        {
            get
            {
                // The chain ends here. All three navigator icons reload the base recycle bin image
                // through the icon manager on each read.
                return this.IconImageSource;
            }
        }

        /// <summary>
        /// プロパティ[ビューアイテム種別]値取得プロパティ 
        /// ごみ箱の場合は、DtFileType.Recyclebinを返す
        /// </summary>
        /// <value>プロパティ[ビューアイテム種別]値取得プロパティ</value>
        public override DtFileType ViewItemType
        {
            // This value is fixed and does not depend on any state, so code that branches on the
            // item type can always tell the recycle bin from its entries.
            get { return DtFileType.Recyclebin; }
        }

        /// <summary>
        /// プロパティ[ビューアイテム名]値取得プロパティ
        /// </summary>
        public override string Address 
        {
            get
            {
                // The result is the cabinet address passed through ConcatSeparator, followed by
                // the localized name, so two recycle bins with the same cabinet get the same
                // address.
                return CDtBrowserPathUtility.ConcatSeparator(this.CabinetAddress) + FileLeafName; 
            }
        }

        /// <summary>
        /// プロパティ[ビューアイテム名]値取得プロパティ
        /// </summary>
        public override string LogOnUserName { get { return this.m_logOnUserName; } }

        /// <summary>
        /// プロパティ[ビューアイテム情報種別]取得プロパティ
        /// </summary>
        public override DtViewItemInfoType ViewItemInfoType { get { return DtViewItemInfoType.RecycleBin; } }

        /// <summary>
        /// プロパティ[キャビネットアドレス。]値取得セットプロパティ
        /// </summary>
        public string CabinetAddress { get; private set; }

        /// <summary>
        /// プロパティ[ごみ箱アイテムカウント対象]値取得セットプロパティ。
        /// </summary>
        public bool IsRecycleBinItemcount{ get; set; }

        /// <summary>
        /// プロパティ[ファイルサイズ]取得プロパティ
        /// </summary>
        public static long FileSize { get { return long.MinValue; } }

        /// <summary>
        /// プロパティ[作成時刻]取得プロパティ
        /// </summary>
        public static DateTime Created { get { return DateTime.MaxValue; } }

        /// <summary>
        /// プロパティ[更新時刻]取得プロパティ
        /// </summary>
        public static DateTime Modified { get { return DateTime.MaxValue; } }

        /// <summary>
        /// プロパティ[Check-outアイコン画像]値取得プロパティ
        /// </summary>
        public ImageSource CheckOutIconSource { get { return this.m_checkOutIconSource; } }

        /// <summary>
        /// プロパティ[Check-outアイコン表示]値取得プロパティ
        /// </summary>
        public System.Windows.Visibility CheckOutIconVisibility { get { return this.m_checkOutIconVisibility; } }

        /// <summary>
        /// プロパティ[アノテーションアイコン画像]値取得プロパティ
        /// </summary>
        public ImageSource AnnotationIconSource { get { return this.m_annotationIconSource; } }

        /// <summary>
        /// プロパティ[アノテーションアイコン表示]値取得プロパティ
        /// </summary>
        public System.Windows.Visibility AnnotationIconVisibility { get { return this.m_annotationIconVisibility; } }

        /// <summary>
        /// プロパティ[メモアイコン画像]値取得プロパティ
        /// </summary>
        public virtual ImageSource MemoIconSource { get { return this.m_memoIconSource; } }

        /// <summary>
        /// プロパティ[メモアイコン表示]値取得プロパティ
        /// </summary>
        public System.Windows.Visibility MemoIconVisibility { get { return this.m_memoIconVisibility; } }

        /// <summary>
        /// プロパティ[メモ]値取得プロパティ
        /// </summary>
        public string Memo { get { return this.m_memo; } }

        /// <summary>
        /// プロパティ[メモツールチップ表示]値取得プロパティ
        /// </summary>
        public System.Windows.Visibility MemoToolTipVisibilty { get { return this.m_memoToolTipVisibilty; } }

        /// <summary>
        /// プロパティ[頁数]値取得プロパティ
        /// </summary>
        public string TotalPages { get { return this.m_totalPages; } }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtRecycleBin()
            : base()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_cabinetAddress">キャビネットアドレス</param>
        /// <param name="i_thumbnailsRequest">サムネイルリクエスト</param>
        /// <param name="i_logOnUserName">ユーザ名</param>
        [System.CLSCompliant(false)]
        public CDtRecycleBin(string i_cabinetAddress, CDtThumbnailsRequest i_thumbnailsRequest, string i_logOnUserName)
            : this()
        {
            // Only this constructor sets CabinetAddress, which Address and EqualsItem both read.
            // An item made with the parameterless constructor has no cabinet address.
            this.CabinetAddress = i_cabinetAddress;
            // Items built through this constructor are always counted as recycle bin items. The
            // parameterless constructor leaves the flag false.
            this.IsRecycleBinItemcount = true;
            // The logon user is stored but plays no part in EqualsItem, so bins of the same
            // cabinet compare equal for any user.
            this.m_logOnUserName = i_logOnUserName;
            // The request is kept in the base class property, and UpdateData later replaces it.
            this.ThumbnailsRequest = i_thumbnailsRequest;
        }

        /// <summary>
        /// 指定されたビューアイテム情報が自ビューアイテム情報と等しいかどうかを調べます
        /// </summary>
        /// <param name="i_data">比較対象ビューアイテム情報</param>
        /// <returns>比較対象ビューアイテム情報が内部情報と等しかった場合はtrue、等しくなかった場合はfalse</returns>
        public override bool EqualsItem(IDtViewItemInfo i_data)
        {
            bool isEqual = false;
            // The cast yields null for null input or any other item kind, such as a recycle bin
            // entry, and the result then stays false.
            CDtRecycleBin recycleBin = i_data as CDtRecycleBin;
            if (recycleBin != null)
            {
                // Only the cabinet address is compared, ordinally and ignoring case. For example,
                // "\\Srv\Cab" and "\\srv\cab" count as the same recycle bin.
                if (CabinetAddress.Equals(recycleBin.CabinetAddress, StringComparison.OrdinalIgnoreCase))
                {
                    isEqual = true;
                }
            }
            return isEqual;
        }

        /// <summary>
        /// Recycle Bin比較対象およびプロパティのサムネイルImageSourceを最新化する。
        /// </summary>
        /// <param name="i_data">Recycle Bin比較対象</param>
        public override void UpdateData(IDtViewItemInfo i_data)
        {
            // Any view item kind is accepted here, not only a recycle bin, because only its
            // thumbnail request is read.
            CDtAbstractViewItemInfo viewItem = i_data as CDtAbstractViewItemInfo;
            // The request is assigned before the properties dictionary is created (an existing one
            // is kept) and before the change notice, so both see the new request.
            this.ThumbnailsRequest = viewItem.ThumbnailsRequest;

            updateThumbnailInformation();
            // This runs after the request is copied and before the notice, so listeners that react
            // to the notice find the dictionary ready.
            createPropertiesDictionary();

            // The base notifier is passed null instead of one property name, so that every bound
            // property of this item is read again.
            this.onNotifyPropertyChanged(null);
        }

        /// <summary>
        /// プロパティ[サムネイルアイコン]情報更新処理
        /// </summary>
        private static void updateThumbnailInformation()
        {
        }
    }
}
