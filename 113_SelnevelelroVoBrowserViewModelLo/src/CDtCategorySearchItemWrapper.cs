/*
 * Wraps a category search condition item so the browser can show it as a view item and as a
 * monitor target. A wrapper stands for either an existing local or global search condition or the
 * placeholder "new search condition" entry, and most members branch on the item info type to pick
 * the stored item's name or ID or the placeholder values. The constructor fixes the cabinet,
 * category address, user, type and item, and builds the full location once. UpdateData later takes
 * the item, location and monitoring state from another wrapper and raises change notifications.
 * The monitor target type drives the icon choice and the monitoring flags, and location matching
 * accepts the base match, the address or a location with the same item ID.
 */
using System;
using System.Windows.Media;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>カテゴリの検索条件アイテムウラッパークラス</summary>
    public class CDtCategorySearchItemWrapper : CDtAbstractViewItemInfo, IDtMonitorTargetViewItem
    {
        #region 自動プロパティ

        /// <summary>ダイアログViewModel</summary>
        [CLSCompliant(false)]
        public IDtCategorySearchDialogViewModel DialogViewModel { get; set; }

        #endregion 自動プロパティ

        #region IDtViewItemInfo実装

        /// <summary>ファイル名を取得します</summary>
        /// <value>ファイル名</value>
        public override string FileLeafName
        {
            get
            {
                // Local and global search items show the stored item's name; any other type shows
                // the localized placeholder text. The setter writes straight into m_item.Name
                // whatever the type, so it needs m_item to have been set by the full constructor
                // or UpdateData.
                if (m_viewItemInfoType.Equals(DtViewItemInfoType.CategoryLocalSearchItem) ||
                    m_viewItemInfoType.Equals(DtViewItemInfoType.CategoryGlobalSearchItem))
                {
                    return this.m_item.Name;
                }
                else
                {
                    return CATEGORY_NEW_SEARCH_ITEM_NAME;
                }
            }
            set
            {
                m_item.Name = value;
            }
        }

        /// <summary>名前を変更可能か取得します</summary>
        /// <value>名前を変更可能か</value>
        public override bool CanRename
        {
            get
            {
                // Only local search conditions can be renamed; global conditions and the
                // placeholder entry cannot.
                if (m_viewItemInfoType.Equals(DtViewItemInfoType.CategoryLocalSearchItem))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>表示アイコンを取得します</summary>
        /// <value>表示アイコン</value>
        public override ImageSource IconImageSource
        {
            get
            {
                // When monitored, only local and global types get a monitoring icon; any other
                // type leaves fileName null, and that null is passed on to GetCategoryIcon as is.
                // When not monitored, the placeholder icon is the default and is replaced for
                // local or global types.
                string fileName = null;
                if (IsMonitoringFolder)
                {
                    if (m_viewItemInfoType.Equals(DtViewItemInfoType.CategoryLocalSearchItem))
                    {
                        fileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.CATEGORY_LOCAL_SEARCH_ITEM_MONITORING_ICON_NAME;
                    }
                    else if (m_viewItemInfoType.Equals(DtViewItemInfoType.CategoryGlobalSearchItem))
                    {
                        fileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.CATEGORY_GLOBAL_SEARCH_ITEM_MONITORING_ICON_NAME;
                    }
                }
                else
                {
                    fileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.CATEGORY_NEW_SEARCH_ITEM_ICON_NAME;

                    if (m_viewItemInfoType.Equals(DtViewItemInfoType.CategoryLocalSearchItem))
                    {
                        fileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.CATEGORY_LOCAL_SEARCH_ITEM_ICON_NAME;
                    }
                    else if (m_viewItemInfoType.Equals(DtViewItemInfoType.CategoryGlobalSearchItem))
                    {
                        fileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.CATEGORY_GLOBAL_SEARCH_ITEM_ICON_NAME;
                    }
                }
                // Access and I/O failures while loading the icon are logged and turned into a null
                // icon, so this getter does not throw for those two exception types.
                try
                {
                    return CDtIconManager.Instance.GetCategoryIcon(fileName);
                }
                catch (UnauthorizedAccessException e)
                {
                    CDtAbstractViewItemInfo.Logger.LogErrorException(e);
                    return null;
                }
                catch (System.IO.IOException e)
                {
                    CDtAbstractViewItemInfo.Logger.LogErrorException(e);
                    return null;
                }
            }
        }

        /// <summary>ナビゲーションエリアに表示する展開済アイコンを取得します</summary>
        /// <value>ナビゲーションエリアに表示する展開済アイコン</value>
        public override ImageSource NavigationExpandedIconImageSource
        {
            get
            {
                // All three navigation icons return IconImageSource, so they change with the
                // monitoring state in the same way as the main icon.
                return this.IconImageSource;
            }
        }

        /// <summary>ナビゲーションエリアに表示する折りたたみ済アイコンを取得します</summary>
        /// <value>ナビゲーションエリアに表示する折りたたみ済アイコン</value>
        public override ImageSource NavigationCollapsedIconImageSource
        {
            get
            {
                return this.IconImageSource;
            }
        }

        /// <summary>ナビゲーションエリアに表示する切断アイコンを取得します</summary>
        /// <value>ナビゲーションエリアに表示する切断アイコン</value>
        public override ImageSource NavigationDisconnectIconImageSource
        {
            get
            {
                return this.IconImageSource;
            }
        }

        /// <summary>表示アイテムの種類を取得します</summary>
        /// <value>表示アイテムの種類</value>
        public override DtFileType ViewItemType
        {
            get
            {
                return DtFileType.Category;
            }
        }

        /// <summary>アドレスを取得します</summary>
        /// <value>アドレス</value>
        public override string Address
        {
            get
            {
                // The address is the category address passed through ConcatSeparator, followed by
                // the item name for real search items or by the placeholder text otherwise.
                if (m_viewItemInfoType.Equals(DtViewItemInfoType.CategoryLocalSearchItem) ||
                    m_viewItemInfoType.Equals(DtViewItemInfoType.CategoryGlobalSearchItem))
                {
                    return CDtBrowserPathUtility.ConcatSeparator(this.CategoryAddress) + m_item.Name;
                }
                else
                {
                    return CDtBrowserPathUtility.ConcatSeparator(this.CategoryAddress) + CATEGORY_NEW_SEARCH_ITEM_NAME;
                }
            }
        }

        /// <summary>送信が可能か取得します</summary>
        /// <value>送信が可能か</value>
        public override bool CanHotFolderSend
        {
            get
            {
                bool retValue = false;
                // Sending needs a cabinet that allows upload; a wrapper built with the
                // parameterless constructor has no cabinet and reports false.
                if (m_cabinet != null &&
                    m_cabinet.CanUpload)
                {
                    retValue = true;
                }

                return retValue;
            }
        }
        #region IDtViewMonitorTarget

        /// <summary>ログオンユーザ名を取得します</summary>
        /// <value>ログオンユーザ名</value>
        public override string LogOnUserName
        {
            get
            {
                return m_logOnUserName;
            }
        }

        /// <summary>ビュー情報の名前の表示可能な最大文字数を取得します</summary>
        /// <value>ビュー情報の名前の表示可能な最大文字数</value> 
        public override int DisplayNameMaxLength
        {
            // The display name limit is a fixed 50 characters for every search condition wrapper.
            get { return 50; }
        }
        #endregion

        /// <summary> アイテムの型を取得します </summary>
        /// <value>アイテムの型</value>
        public override DtViewItemInfoType ViewItemInfoType
        {
            get
            {
                return m_viewItemInfoType;
            }
        }

        /// <summary>キャッシュデータを削除する処理を行います</summary>
        public override void ClearCacheData()
        {
            // The dialog view model is disposed and dropped only after its window has closed;
            // while the dialog is still open it is kept, and nothing is cleared.
            if (DialogViewModel != null && DialogViewModel.IsWindowClose)
            {
                DialogViewModel.Dispose();
                DialogViewModel = null;
            }
        }

        #endregion IDtViewItemInfo実装

        #region IDtViewMonitorTarget 実装

        /// <summary>表示場所を取得します</summary>
        /// <value>表示場所</value>
        public override string Location
        {
            get
            {
                return this.FullLocation;
            }
        }

        /// <summary>ログオンファイル巡回情報オブジェクトのハッシュ値算出のための場所を取得します</summary>
        /// <value>ログオンファイル巡回情報オブジェクトのハッシュ値算出のための場所</value>
        public override string IdLocation
        {
            get
            {
                // Unlike Location, which returns the precomputed full location built from the
                // category address and the item, this returns the wrapped item's own location.
                return this.Item.Location;
            }
        }

        /// <summary>自身の条件と、カテゴリ名を含んだ全体パスを取得します</summary>
        /// <value>自身の条件と、カテゴリ名を含んだ全体パス</value>
        public virtual string FullLocation
        {
            get
            {
                return m_fullLocation;
            }
        }

        /// <summary>ファイル巡回対象場所の状態を取得または設定します</summary>
        /// <value>ファイル巡回対象場所の状態</value>
        public DtMonitorTargetType MonitorTargetType
        {
            get
            {
                return m_monitorTargetType;
            }
            set
            {
                // The setter skips equal values here, and the helper checks again because
                // UpdateData calls the helper directly.
                if (m_monitorTargetType != value)
                {
                    this.setMonitoringFolderStatus(value);
                }
            }
        }

        /// <summary>
        /// 巡回状態を設定します
        /// </summary>
        /// <param name="i_value">場所の状態</param>
        private void setMonitoringFolderStatus(DtMonitorTargetType i_value)
        {
            if (i_value != m_monitorTargetType)
            {
                // The new state is stored before notifying, so bound views that read
                // IconImageSource or IsMonitoringFolder get the updated values.
                m_monitorTargetType = i_value;

                this.onNotifyPropertyChanged("IconImageSource");
                {
                    //アイコンが変わったら、ナビゲーション領域アイコンの変更通知も行う
                    this.onNotifyPropertyChanged("NavigationImageSource");
                }
                // Both flags are derived from m_monitorTargetType, so both are notified whenever
                // it changes.
                this.onNotifyPropertyChanged("IsMonitorSettingFolder");
                this.onNotifyPropertyChanged("IsMonitoringFolder");
            }
        }

        /// <summary>
        /// 監視対象のロケーションを取得します
        /// </summary>
        public string MonitorTargetLocation
        {
            get { return this.FullLocation; }
        }

        /// <summary>巡回フォルダかを取得します</summary>
        /// <value>巡回フォルダか</value>
        public override bool IsMonitorSettingFolder
        {
            // A search condition counts as a monitor setting folder exactly when it is being
            // monitored.
            get { return this.IsMonitoringFolder; }
        }

        /// <summary>巡回中フォルダか取得します</summary>
        /// <value>巡回中フォルダか</value>
        public override bool IsMonitoringFolder
        {
            get
            {
                bool retValue = false;
                // Both category search condition kinds count as monitored, so they get the monitoring
                // icon and are reported as a monitor setting folder.
                if (this.m_monitorTargetType.Equals(DtMonitorTargetType.CategoryGlobalSearchCondition) ||
                    this.m_monitorTargetType.Equals(DtMonitorTargetType.CategoryLocalSearchCondition))
                {
                    retValue = true;
                }
                return retValue;
            }
        }
        /// <summary>巡回可能なアイテムであるか</summary>
        /// <value>巡回可能なアイテムであるか</value>
        public override bool IsEnabledMonitoringFolder
        {
            get
            {
                // A monitored item is reported as not enabled while a dialog view model exists and
                // its condition differs from the reset one. For example: monitored, dialog present
                // and IsSameResetSearchCondition false gives false; with no dialog, the result is
                // just IsMonitoringFolder.
                if (this.IsMonitoringFolder && 
                    this.DialogViewModel != null &&
                    !this.DialogViewModel.IsSameResetSearchCondition)
                {
                    return false;
                }
                return this.IsMonitoringFolder;
            }
        }

        /// <summary>指定したオブジェクトのデータで、自分のデータを更新する</summary>
        /// <param name="i_data">データコピー元</param>
        public void UpdateData(IDtMonitorTargetViewItem i_data)
        {
            // Forwards to the IDtViewItemInfo overload; input that is not a
            // CDtCategorySearchItemWrapper becomes null there and nothing is updated.
            this.UpdateData(i_data as IDtViewItemInfo);
        }

        #endregion IDtViewMonitorTarget 実装

        #region public プロパティ

        /// <summary>カテゴリアドレスを取得します</summary>
        /// <value>カテゴリアドレス</value>
        public string CategoryAddress { get; private set; }

        /// <summary>アイテムIDを取得します</summary>
        /// <value>アイテムID</value>
        public string ItemID
        {
            get
            {
                // Real search items expose the stored item's ID; every other type uses one shared
                // placeholder ID, so EqualsItem and EqualsLocation still have a non-null ID to
                // compare.
                if (m_viewItemInfoType.Equals(DtViewItemInfoType.CategoryLocalSearchItem) ||
                    m_viewItemInfoType.Equals(DtViewItemInfoType.CategoryGlobalSearchItem))
                {
                    return m_item.ID;
                }
                else
                {
                    return "New00000000";
                }
            }
        }

        /// <summary>カテゴリの検索条件アイテムを取得します</summary>
        /// <value>カテゴリの検索条件アイテム</value>
        [CLSCompliant(false)]
        public CDtCategorySearchItem Item
        {
            get { return m_item; }
        }

        /// <summary>リセットした検索条件を取得します</summary>
        /// <value>リセットした検索条件</value>
        [CLSCompliant(false)]
        public CDtCategorySearchCondition ResetSearchCondition
        {
            get
            {
                CDtCategorySearchCondition condition = null;
                // Each call builds a new condition object holding the item's search properties in
                // their order; with no item the result is null.
                if (null != m_item)
                {
                    condition = new CDtCategorySearchCondition();
                    foreach (CDtItemProperty property in m_item.SearchItemProperties)
                    {
                        condition.Add(property);
                    }
                }
                return condition;
            }
        }

        #endregion public プロパティ

        #region フィールド

        /// <summary>
        /// Only read by CanHotFolderSend here; it stays null when the parameterless constructor is
        /// used.
        /// </summary>
        internal CDtCabinet m_cabinet;

        private string m_logOnUserName;

        /// <summary>
        /// Set once by the constructor and never changed by UpdateData, so a wrapper keeps its
        /// local, global or placeholder kind for its lifetime.
        /// </summary>
        private DtViewItemInfoType m_viewItemInfoType;

        /// <summary>
        /// Replaced by UpdateData with the other wrapper's item; the name, ID, icon and address all
        /// read through it.
        /// </summary>
        private CDtCategorySearchItem m_item;

        /// <summary>
        /// Starts at the enum's default value and changes only through setMonitoringFolderStatus,
        /// which raises the icon and flag notifications.
        /// </summary>
        private DtMonitorTargetType m_monitorTargetType;

        /// <summary> FullLocation のバッキングフィールド </summary>
        private string m_fullLocation;

        #endregion フィールド

        #region 定数

        /// <summary>新規作成アイテム表示名</summary>
        public static readonly string CATEGORY_NEW_SEARCH_ITEM_NAME = CDtBrowserLocalizeData.Instance.GetProperty("GL_NAV_0002_0010", "新しい検索条件を追加...");

        #endregion 定数

        #region コンストラクタ

        /// <summary>コンストラクタ</summary>
        public CDtCategorySearchItemWrapper()
        {
        }

        /// <summary>コンストラクタ</summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_categoryAddress">カテゴリアドレス</param>
        /// <param name="i_thumbnailsRequest">サムネイル要求情報</param>
        /// <param name="i_logOnUserName">ログオンユーザ名</param>
        /// <param name="i_viewItemInfoType">アイテムの型</param>
        /// <param name="i_categorySearchItem">カテゴリの検索条件アイテム</param>
        [CLSCompliant(false)]
        public CDtCategorySearchItemWrapper(CDtCabinet i_cabinet, string i_categoryAddress, CDtThumbnailsRequest i_thumbnailsRequest, string i_logOnUserName, DtViewItemInfoType i_viewItemInfoType, CDtCategorySearchItem i_categorySearchItem)
            : this()
        {
            // The category address and logon user are fixed here; UpdateData does not replace
            // them.
            m_cabinet = i_cabinet;
            this.CategoryAddress = i_categoryAddress;
            m_logOnUserName = i_logOnUserName;
            m_viewItemInfoType = i_viewItemInfoType;
            m_item = i_categorySearchItem;
            // The full location is computed once from the category address and the item;
            // UpdateData copies the other wrapper's value rather than computing it again.
            m_fullLocation = CDtCommonDataUtility.CreateCategorySearchConditionFullLocation(i_categoryAddress, m_item);
            this.ThumbnailsRequest = i_thumbnailsRequest;
        }

        #endregion コンストラクタ

        #region ビュー情報のデータを更新する

        /// <summary>ビュー情報のデータを更新する</summary>
        /// <param name="i_data">更新データ</param>
        /// <remarks>自身の属性値を更新する必要があります。</remarks>
        public override void UpdateData(IDtViewItemInfo i_data)
        {
            // Only another CDtCategorySearchItemWrapper can supply new data; any other input, or
            // null, leaves this wrapper unchanged and raises no notification.
            CDtCategorySearchItemWrapper data = i_data as CDtCategorySearchItemWrapper;
            if (null != data)
            {
                // The item, full location and thumbnail request are always taken from the source,
                // whatever this wrapper's type is.
                m_item = data.Item;
                m_fullLocation = data.FullLocation;
                this.ThumbnailsRequest = data.ThumbnailsRequest;

                if (m_viewItemInfoType.Equals(DtViewItemInfoType.CategoryLocalSearchItem))
                {
                    //ローカルの時のみファイル名を更新する
                    this.FileLeafName = data.FileLeafName;
                }

                // The monitoring state is changed only when it differs, so the icon and flag
                // notifications are not raised for an unchanged state.
                if (MonitorTargetType != data.MonitorTargetType)
                {
                    this.setMonitoringFolderStatus(data.MonitorTargetType);
                }


                // The properties dictionary is created here only if it is missing; an existing
                // one is kept.
                this.createPropertiesDictionary();

                // Called with null instead of a single property name, after every field has been
                // replaced.
                this.onNotifyPropertyChanged(null);
            }
        }

        #endregion ビュー情報のデータを更新する

        #region ビュー情報のデータが他のビュー情報のデータと同じか確認する

        /// <summary>ビュー情報のデータが他のビュー情報のデータと同じか確認する</summary>
        /// <param name="i_data">確認データ</param>
        /// <returns>i_data 内容が等しければ true、それ以外なら falseを返す。</returns>
        public override bool EqualsItem(IDtViewItemInfo i_data)
        {
            bool retValue = false;
            CDtCategorySearchItemWrapper data = i_data as CDtCategorySearchItemWrapper;
            // Two wrappers are equal when their IDs and display names match ignoring case and
            // their item info types match exactly; two placeholder entries of the same type share
            // the placeholder ID.
            if (data != null &&
                    ItemID.Equals(data.ItemID, StringComparison.OrdinalIgnoreCase) &&
                    DisplayFileLeafName.Equals(data.DisplayFileLeafName, StringComparison.OrdinalIgnoreCase) &&
                    ViewItemInfoType.Equals(data.ViewItemInfoType))
            {
                retValue = true;
            }

            return retValue;
        }

        #endregion ビュー情報のデータが他のビュー情報のデータと同じか確認する

        #region ビュー情報の場所情報と指定したアドレスが同じか確認する

        /// <summary>ビュー情報の場所情報と指定したアドレスが同じか確認する</summary>
        /// <param name="i_location">確認する場所</param>
        /// <returns>i_location のアドレスと同じ場合trueを返す。</returns>
        public override bool EqualsLocation(string i_location)
        {
            // The single-argument form compares ignoring case.
            return EqualsLocation(i_location, StringComparison.OrdinalIgnoreCase);
        }


        /// <summary>ビュー情報の場所情報と指定したアドレスが同じか確認する</summary>
        /// <param name="i_location">確認する場所</param>
        /// <param name="i_stringComparison">文字列を比較し方の設定</param>
        /// <returns>i_location のアドレスと同じ場合trueを返す。</returns>
        public override bool EqualsLocation(string i_location, StringComparison i_stringComparison)
        {
            // The base comparison is tried first; the checks below are used only when it fails.
            if (base.EqualsLocation(i_location, i_stringComparison))
            {
                return true;
            }

            // A null location skips this wrapper's own checks, so the result is false unless the
            // base comparison matched.
            if (null != i_location)
            {
                // The address check always ignores case, whatever i_stringComparison says; only
                // the ID check below uses the given comparison.
                if (i_location.Equals(this.Address, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }

                // The item ID taken from the location must match this wrapper's ID, and a location
                // with the matching ID but carrying a DocumentID query parameter is not counted as
                // this item's location.
                string categorySearchItemID = CDtCommonDataUtility.GetCategorySearchItemID(i_location);
                //IDが等しくアドレスに「DocumentID」が含まれていない場合
                if (ItemID.Equals(categorySearchItemID, i_stringComparison) &&
                    !CDtCommonDataUtility.HasQueryParameterDocumentID(i_location))
                {
                    return true;
                }
            }

            return false;
        }

        #endregion ビュー情報の場所情報と指定したアドレスが同じか確認する
    }
}
