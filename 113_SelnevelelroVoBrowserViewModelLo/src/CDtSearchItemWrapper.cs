/*
 * Presents a fax-library search item in the browser tree, either as a filter (IsFilter true, with
 * FilterData supplying the display name, editability and conditions) or as a plain group. The
 * CreateInstance overloads build the wrapper, attach filter data and mark extension properties as
 * already acquired. SetFilterCondition turns the FilterData conditions into group-by properties,
 * send-time bounds and a FileLeafName property on the wrapped search item. It runs once per search
 * item, guarded by IsSetCondition. UpdateFilterData and UpdateFilterCondition swap in a fresh
 * search item and clear that guard, so the conditions can be rebuilt. ChildGroupCount and
 * IsExecuteListGet feed the expand-icon and navigation-icon getters and raise their change
 * notifications.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Windows.Media;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser;
using Selnevel.elroVo.TaskTray.Utility;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// フィルター情報付きのカテゴリ情報を保持するクラス。
    /// </summary>
    public class CDtSearchItemWrapper : CDtFolderItemWrapper
    {
        /// <summary>
        /// 表示名の最大文字数を取得
        /// </summary>
        public override int DisplayNameMaxLength
        {
            // Filter items allow display names of up to 200 characters, and groups keep the base
            // limit. The value switches whenever IsFilter changes, and no notification is raised
            // when that happens.
            get
            {
                if (IsFilter)
                {
                    return FILTER_DISPLAY_NAME_MAX_LENGTH;
                }
                else
                {
                    return base.DisplayNameMaxLength;
                }
            }
        }

        /// <summary>
        /// FaxLibFILTERの表示名の最大文字数
        /// </summary>
        private readonly int FILTER_DISPLAY_NAME_MAX_LENGTH = 200;

        #region コンストラクタ
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtSearchItemWrapper"/> class.
        /// </summary>
        /// <param name="i_searchItem">CDtSearchItem型のインスタンス。</param>
        /// <param name="i_thumbnailsRequest">サムネイル再取得のフラグ</param>
        private CDtSearchItemWrapper(CDtSearchItem i_searchItem, CDtThumbnailsRequest i_thumbnailsRequest)
            : base(i_searchItem, i_thumbnailsRequest)
        {
            // IsSetCondition starts false so that the first SetFilterCondition call on this item
            // builds its conditions. ChildGroupCount starts at zero, so a filter shows no expand
            // icon once a child-list fetch is flagged and no groups have arrived.
            IsSetCondition = false;
            m_childGroupCount = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtSearchItemWrapper"/> class.
        /// </summary>
        /// <param name="i_cabinet">
        /// アイテムが所属するキャビネット。
        /// </param>
        /// <param name="i_searchItem">DMSから返却された検索情報。</param>
        /// <param name="i_thumbnailsRequest">サムネイル再取得のフラグ</param>
        private CDtSearchItemWrapper(CDtCabinet i_cabinet, CDtSearchItem i_searchItem, CDtThumbnailsRequest i_thumbnailsRequest)
            : base(i_cabinet, i_searchItem, i_thumbnailsRequest)
        {
            // Same initial state as the other constructors: conditions not yet set and no child
            // groups.
            IsSetCondition = false;
            m_childGroupCount = 0;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtSearchItemWrapper"/> class.
        /// </summary>
        /// <param name="i_cabinet">
        /// アイテムが所属するキャビネット。
        /// </param>
        /// <param name="i_searchItem">DMSから返却された検索情報。</param>
        /// <param name="i_thumbnailsRequest">サムネイル再取得のフラグ</param>
        /// <param name="i_originalItemInfo">オリジナルのアイテム情報</param>
        private CDtSearchItemWrapper(CDtCabinet i_cabinet, CDtSearchItem i_searchItem, CDtThumbnailsRequest i_thumbnailsRequest, IDtViewItemInfo i_originalItemInfo)
            : base(i_cabinet, i_searchItem, i_thumbnailsRequest, i_originalItemInfo)
        {
            // Same initial state again; the original item info is only handed to the base
            // constructor.
            IsSetCondition = false;
            m_childGroupCount = 0;
        }

        #endregion

        #region 静的メソッド
        /// <summary>
        /// FaxLibカテゴリ検索情報を、
        /// ビューアイテムのフィルター情報付き検索情報クラスのものへ変換します。
        /// </summary>
        /// <param name="i_searchItem">FaxLibカテゴリの検索情報</param>
        /// <returns>ビューアイテムのフィルター情報付き検索情報クラス</returns>
        [CLSCompliant(false)]
        [SecurityCritical]
        public static CDtSearchItemWrapper CreateInstance(CDtSearchItem i_searchItem)
        {
            // A null search item is replaced by a new CDtSearchItem with a blank
            // CDtSearchCondition, so SearchItem is not null for instances from this overload.
            CDtSearchItem newSearchItem = i_searchItem;
            if (newSearchItem == null)
            {
                // 初期状態のグループ条件を作成
                CDtSearchCondition condition = new CDtSearchCondition();

                // 初期状態のインスタンスを作成
                newSearchItem = new CDtSearchItem(string.Empty, condition);
            }

            // Thumbnails are not requested; every thumbnail getter in this class returns null
            // anyway.
            CDtSearchItemWrapper instance = new CDtSearchItemWrapper(newSearchItem, CDtProtocolHandlerHelper.NoneThumbnailRequest);

            // The filter data gets an empty condition collection, so a later SetFilterCondition
            // adds no group-by, send-time or file-name entries. It only sets HitCount to -1 and
            // marks the conditions as set.
            Collection<CDtFaxLibraryFilterCondition> conditionCollection = new Collection<CDtFaxLibraryFilterCondition>();
            instance.FilterData = new CDtFaxLibraryFilterData(false, conditionCollection);
            // FAXカテゴリの場合は、取得済みのステータスを設定しておく
            instance.IsExtensionPropertyCompletedAcquisition = true;
            // IsFilter is left false, so this instance behaves as a group: FileLeafName comes from
            // the search item, the icon is the group icon, and renaming is refused.
            return instance;
        }

        /// <summary>
        /// FaxLibカテゴリ検索情報を、
        /// ビューアイテムのフィルター情報付き検索情報クラスのものへ変換します。
        /// </summary>
        /// <param name="i_searchItem">FaxLibカテゴリの検索情報</param>
        /// <param name="i_cabinet">キャビネット</param>
        /// <returns>ビューアイテムのフィルター情報付き検索情報クラス</returns>
        [CLSCompliant(false)]
        [SecurityCritical]
        public static CDtSearchItemWrapper CreateInstance(CDtSearchItem i_searchItem, CDtCabinet i_cabinet)
        {
            // Same null substitution as the overload above; i_cabinet is passed to the base
            // constructor without a null check.
            CDtSearchItem newSearchItem = i_searchItem;
            if (newSearchItem == null)
            {
                // 初期状態のグループ条件を作成
                CDtSearchCondition condition = new CDtSearchCondition();

                // 初期状態のインスタンスを作成
                newSearchItem = new CDtSearchItem(string.Empty, condition);
            }

            // Same construction as the cabinet-less overload, with the cabinet handed to the base
            // class: empty filter data, not a filter, acquisition marked complete.
            CDtSearchItemWrapper instance = new CDtSearchItemWrapper(i_cabinet, newSearchItem, CDtProtocolHandlerHelper.NoneThumbnailRequest);

            Collection<CDtFaxLibraryFilterCondition> conditionCollection = new Collection<CDtFaxLibraryFilterCondition>();
            instance.FilterData = new CDtFaxLibraryFilterData(false, conditionCollection);
            // FAXカテゴリの場合は、取得済みのステータスを設定しておく
            instance.IsExtensionPropertyCompletedAcquisition = true;
            return instance;
        }

        /// <summary>
        /// FaxLibカテゴリ検索情報を、
        /// ビューアイテムのフィルター情報付き検索情報クラスのものへ変換します。
        /// </summary>
        /// <param name="i_searchItem">FaxLibカテゴリの検索情報</param>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_originalItemInfo">オリジナルのアイテム情報</param>
        /// <returns>ビューアイテムのフィルター情報付き検索情報クラス</returns>
        [CLSCompliant(false)]
        [SecurityCritical]
        public static CDtSearchItemWrapper CreateInstance(CDtSearchItem i_searchItem, CDtCabinet i_cabinet, IDtViewItemInfo i_originalItemInfo)
        {
            // Unlike the two overloads above, a null i_searchItem is passed on unchanged here.
            // With a null search item, ItemCount reports -1, FileLeafName returns null and the
            // icon getters return null.
            CDtSearchItem newSearchItem = i_searchItem;
            // 初期状態のインスタンスを作成
            if (i_cabinet != null)
            {
                // With a cabinet, the original item info reaches the base class through the
                // four-argument constructor.
                CDtSearchItemWrapper instance = new CDtSearchItemWrapper(i_cabinet, newSearchItem, CDtProtocolHandlerHelper.NoneThumbnailRequest, i_originalItemInfo);

                Collection<CDtFaxLibraryFilterCondition> conditionCollection = new Collection<CDtFaxLibraryFilterCondition>();
                instance.FilterData = new CDtFaxLibraryFilterData(false, conditionCollection);
                // FAXカテゴリの場合は、取得済みのステータスを設定しておく
                instance.IsExtensionPropertyCompletedAcquisition = true;
                return instance;
            }
            else
            {
                // Without a cabinet, i_originalItemInfo is not passed on, and the three-argument
                // constructor receives a null cabinet.
                CDtSearchItemWrapper instance = new CDtSearchItemWrapper(i_cabinet, newSearchItem, CDtProtocolHandlerHelper.NoneThumbnailRequest);
                Collection<CDtFaxLibraryFilterCondition> conditionCollection = new Collection<CDtFaxLibraryFilterCondition>();
                instance.FilterData = new CDtFaxLibraryFilterData(false, conditionCollection);
                // FAXカテゴリの場合は、取得済みのステータスを設定しておく
                instance.IsExtensionPropertyCompletedAcquisition = true;
                return instance;
            }
        }

        /// <summary>
        /// フィルター情報のアイテムを作成します。
        /// </summary>
        /// <param name="i_cabinet">所属するキャビネットのインスタンス</param>
        /// <param name="i_fiterData">フィルター情報</param>
        /// <returns>フィルター情報付きアイテム</returns>
        public static CDtSearchItemWrapper CreateInstance(CDtCabinet i_cabinet, CDtFaxLibraryFilterData i_fiterData)
        {
            // Returns null when either argument is missing, so callers must check the result
            // before using it.
            if (i_cabinet == null || i_fiterData == null)
            {
                return null;
            }

            CDtSearchCondition condition = new CDtSearchCondition();
            // The search item is built from the cabinet's Address and a blank condition. HitCount
            // -1 is the same value ItemCount reports when there is no search item.
            CDtSearchItem searchItem = new CDtSearchItem(i_cabinet.Address, condition);
            searchItem.HitCount = -1;
            CDtSearchItemWrapper instance = new CDtSearchItemWrapper(i_cabinet, searchItem, CDtProtocolHandlerHelper.NoneThumbnailRequest);
            // The caller's filter data object is stored as is, and IsFilter true switches every
            // getter in this class to its filter branch.
            instance.FilterData = i_fiterData;
            instance.IsFilter = true;
            // FAXカテゴリの場合は、取得済みのステータスを設定しておく
            instance.IsExtensionPropertyCompletedAcquisition = true;
            return instance;
        }

        #endregion

        #region プロパティ
        /// <summary>
        /// 名称変更が可能かどうか
        /// </summary>
        public override bool CanRename
        {
            // Rename is allowed only for a filter whose FilterData reports IsEditable. Groups, and
            // filters whose data is not editable, return false.
            get
            {
                if (!IsFilter)
                {
                    // 検索アイテムはフィルターではない場合
                    return false;
                }

                // 固定以外の場合
                if (!FilterData.IsEditable)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// 検索情報を取得します。
        /// </summary>
        [CLSCompliant(false)]
        public CDtSearchItem SearchItem
        {
            // The "as" cast yields null when m_item is not a CDtSearchItem, and the getters below
            // treat that case as "no search item".
            get { return this.m_item as CDtSearchItem; }
        }

        /// <summary>
        /// ヒット件数を取得または設定します。
        /// </summary>
        public override int ItemCount
        {
            // The count is read live from SearchItem.HitCount, so it changes when m_item is
            // replaced or HitCount is reset to -1.
            get
            {
                if (this.SearchItem != null)
                {
                    return this.SearchItem.HitCount;
                }

                return -1;
            }

            // Assigned values are discarded; the count can change only through the search item's
            // HitCount.
            set
            {
            }
        }

        /// <summary>
        /// フィルターの設定情報
        /// </summary>
        public CDtFaxLibraryFilterData FilterData { get; set; }

        /// <summary>
        /// 検索結果リストのファイル名(拡張子付き)を取得または設定します。
        /// </summary>
        public override string FileLeafName
        {
            // A filter with data shows FilterData.DisplayName; anything else shows the search
            // item's own name. Null is returned when there is no search item, even for a filter.
            get
            {
                if (this.SearchItem != null)
                {
                    if (IsFilter && FilterData != null)
                    {
                        // フィルター情報が存在する場合はフィルターのファイル名を返す
                        return FilterData.DisplayName;
                    }
                    else
                    {
                        // 通常のグループの場合は通常の処理を行う
                        return SearchItem.FileLeafName;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// ドラッグできるかどうかを取得します。
        /// 本プロパティでは、"false"を固定で返却します。
        /// </summary>
        public override bool CanOutput
        {
            // Dragging is never offered for these items.
            get { return false; }
        }

        /// <summary>
        /// 複数ドラッグできるかどうかを取得します。
        /// 本プロパティでは、"false"を固定で返却します。
        /// </summary>
        public override bool CanMultiOutput
        {
            // Multi-item dragging is never offered either.
            get { return false; }
        }

        /// <summary>
        /// ショートカットを作成できるかどうかを取得します。
        /// 本プロパティでは、"false"を固定で返却します。
        /// </summary>
        public override bool CanShortcut
        {
            // No shortcut can be created from these items.
            get { return false; }
        }

        /// <summary>
        /// グループ内にグループが何個あるかを取得または設定する。
        /// </summary>
        public int ChildGroupCount
        {
            get
            {
                return this.m_childGroupCount;
            }

            // NavigationImageSource is notified only when the new count can show the expanded
            // icon, that is, when the item is expanded and the count is positive.
            // IsVisibleExpandIcon is always notified because, during a list fetch, a filter's
            // expand icon depends on this count.
            set
            {
                this.m_childGroupCount = value;
                if (this.IsExpanded && this.m_childGroupCount > 0)
                {
                    this.NotifyPropertyChanged("NavigationImageSource");
                }

                this.NotifyPropertyChanged("IsVisibleExpandIcon");
            }
        }

        /// <summary>
        /// 子取得中を取得または設定する。
        /// </summary>
        public bool IsExecuteListGet
        {
            get
            {
                return this.m_isExecuteList;
            }

            // Toggling the fetch flag changes which branch IsVisibleExpandIcon takes for filters,
            // so that property is notified on every set.
            set
            {
                this.m_isExecuteList = value;
                this.NotifyPropertyChanged("IsVisibleExpandIcon");
            }
        }

        /// <summary>
        /// 親アイテムがCDtItemInfoであるかのFLAGを取得します。
        /// 特定の条件を満たしたCDtFolderItemWrapperについてはTrueを返します。
        /// 今のところFAXCentralアイテムのみ
        /// </summary>
        public override bool IsVisibleExpandIconDependentItem
        {
            // Returns true unconditionally for every instance of this class.
            get
            {
                return true;
            }
        }

        /// <summary>
        /// ビューアイテムの情報タイプを取得します。
        /// </summary>
        public override DtViewItemInfoType ViewItemInfoType
        {
            // Filters report FilterCondition and groups report FilterGroup. The result follows
            // IsFilter alone, not FilterData.
            get
            {
                if (this.IsFilter)
                {
                    return DtViewItemInfoType.FilterCondition;
                }
                else
                {
                    return DtViewItemInfoType.FilterGroup;
                }
            }
        }

        /// <summary>
        /// ツリーの展開ボタンの表示を取得します。
        /// </summary>
        public override bool IsVisibleExpandIcon
        {
            // For a filter, the icon shows while no fetch is flagged, so it appears before the
            // children are known. During a fetch it shows only when children exist: a
            // ChildGroupCount of 3 gives true and 0 gives false. A group shows it only when its
            // search item is grouped by condition.
            get
            {
                if (this.IsFilter)
                {
                    // フィルター情報が登録されている場合は、
                    // フィルターを表示する
                    if (this.IsExecuteListGet)
                    {
                        if (this.ChildGroupCount > 0)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    if (this.SearchItem != null && this.SearchItem.IsGroupByCondition)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }
        /// <summary>
        /// ナビゲーション イメージを取得します。
        /// </summary>
        public override ImageSource NavigationImageSource
        {
            // An inactive item gets the disconnected image. An active one gets the expanded image
            // only when it is expanded and has child groups, and the collapsed image otherwise.
            // The disconnected and collapsed getters both return IconImageSource, so in practice
            // only the expanded case looks different.
            get
            {
                if (!IsActive)
                {
                    //切断状態
                    return this.NavigationDisconnectIconImageSource;
                }
                else if (IsExpanded && ChildGroupCount > 0)
                {
                    return this.NavigationExpandedIconImageSource;
                }
                else
                {
                    return this.NavigationCollapsedIconImageSource;
                }
            }
        }

        /// <summary>
        /// ソートに利用する条件を設定したDateTimeを取得、設定する。
        /// </summary>
        public DateTime DateOfSetCondition
        {
            // SetFilterCondition stores the current time here in UTC. It is the reference time T
            // for the relative send-time bounds and is compared by calendar day in
            // IsNeedUpdateFilterCondtion.
            get;
            set;
        }

        /// <summary>
        /// アイコン イメージを取得します。
        /// </summary>
        public override ImageSource IconImageSource
        {
            get
            {
                // The file name is picked by IsFilter and appended to the shared image folder
                // path. Without a search item, null is returned before any load is attempted.
                string imagePath = string.Empty;
                if (this.SearchItem != null)
                {
                    if (this.IsFilter)
                    {
                        // フィルター情報
                        imagePath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_fax_filter_condition.png";
                    }
                    else
                    {
                        // フィルターグループ
                        imagePath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_fax_filter_group.png";
                    }
                }
                else
                {
                    return null;
                }

                // Access and IO failures while loading the icon are logged and yield null, so the
                // tree shows no icon instead of failing. Other exception types are not caught
                // here.
                try
                {
                    return CDtIconManager.Instance.GetFolderIcon(imagePath);
                }
                catch (UnauthorizedAccessException unauthorizedAccessException)
                {
                    CDtAbstractViewItemInfo.Logger.LogErrorException(unauthorizedAccessException);
                    return null;
                }
                catch (IOException iOException)
                {
                    CDtAbstractViewItemInfo.Logger.LogErrorException(iOException);
                    return null;
                }
            }
        }

        /// <summary>
        /// ナビゲーション 通常展開イメージを取得します。
        /// </summary>
        public override ImageSource NavigationExpandedIconImageSource
        {
            // Same selection as IconImageSource, but with the "_open" variants of the filter and
            // group images.
            get
            {
                string imagePath = string.Empty;
                if (this.SearchItem != null)
                {
                    if (this.IsFilter)
                    {
                        // フィルター情報
                        imagePath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_fax_filter_condition_open.png";
                    }
                    else
                    {
                        // フィルターグループ
                        imagePath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_fax_filter_group_open.png";
                    }
                }
                else
                {
                    return null;
                }

                // Load failures are handled the same way as in IconImageSource: access and IO
                // errors are logged and give null.
                try
                {
                    return CDtIconManager.Instance.GetFolderIcon(imagePath);
                }
                catch (UnauthorizedAccessException unauthorizedAccessException)
                {
                    CDtAbstractViewItemInfo.Logger.LogErrorException(unauthorizedAccessException);
                    return null;
                }
                catch (IOException iOException)
                {
                    CDtAbstractViewItemInfo.Logger.LogErrorException(iOException);
                    return null;
                }
            }
        }

        /// <summary>
        /// ナビゲーション 通常折りたたみイメージを取得します。
        /// </summary>
        public override ImageSource NavigationCollapsedIconImageSource
        {
            // The collapsed image is the ordinary icon, so it follows the same filter/group
            // choice.
            get
            {
                return this.IconImageSource;
            }
        }

        /// <summary>
        /// ナビゲーション 切断状態折りたたみイメージを取得します。
        /// </summary>
        public override ImageSource NavigationDisconnectIconImageSource
        {
            // The disconnected state reuses the ordinary icon as well, so a disconnected item
            // looks like a collapsed one.
            get
            {
                return this.IconImageSource;
            }
        }

        /// <summary>
        /// ThumnailImageSource: BigSize
        /// </summary>
        public override ImageSource LargeThumbnailImageSource
        {
            // Large thumbnails are never produced for these items, and assigned values are
            // ignored.
            get
            {
                return null;
            }
            set
            {
                ;
            }
        }

        /// <summary>
        /// ThumnailImageSource: MiddleSize
        /// </summary>
        public override ImageSource MiddleThumbnailImageSource
        {
            // Middle thumbnails are never produced either; the setter does nothing.
            get
            {
                return null;
            }
            set
            {
                ;
            }
        }

        /// <summary>
        /// ThumnailImageSource: SmallSize
        /// </summary>
        public override ImageSource SmallThumbnailImageSource
        {
            // Small thumbnails are never produced; the setter does nothing.
            get
            {
                return null;
            }
            set
            {
                ;
            }
        }

        /// <summary>
        /// アイコンを取得する（自動実行の監視対象フォルダ版）
        /// </summary>
        public override ImageSource AutoExecutionMonitoringFolderIconImageSource
        {
            // No auto-execution monitoring icon is provided for these items.
            get
            {
                return null;
            }
        }

        /// <summary>
        /// アイコンを取得する（監視対象フォルダ版）
        /// </summary>
        public override ImageSource MonitoringThumbnailIconImageSource
        {
            // No monitoring thumbnail icon is provided either.
            get
            {
                return null;
            }
        }

        /// <summary>
        /// フィルター情報付きかどうか
        /// </summary>
        public bool IsFilter
        {
            // Only the filter-data CreateInstance overload sets this to true. Changing it later
            // flips many getters without raising any change notification.
            get;
            set;
        }

        /// <summary>
        /// 条件値をセットしているかどうか。
        /// セットした値が現在のアイテムに登録されていない値の場合は新規で値をセットする。
        /// 登録されている値の場合はスルー
        /// </summary>
        public bool IsSetCondition
        {
            // SetFilterCondition returns early while this is true. The constructors,
            // UpdateFilterData and UpdateFilterCondition reset it to false, and SetFilterCondition
            // sets it to true when it finishes.
            get;
            set;
        }

        /// <summary>
        /// 展開時に一覧取得を実行するかどうかを取得または設定します。
        /// </summary>
        public bool IsExecuteGetListOnExpand
        {
            get;
            set;
        }

        #endregion
        #region フィールド
        /// <summary>
        /// グループ内のグループ数
        /// </summary>
        private int m_childGroupCount;

        /// <summary>
        /// 子取得中かどうか
        /// </summary>
        private bool m_isExecuteList;
        #endregion

        #region publicメソッド

        /// <summary>
        /// ビューアイテムを更新します。
        /// </summary>
        /// <param name="i_data">更新情報</param>
        public override void UpdateData(IDtViewItemInfo i_data)
        {
            // The base update runs first. ItemCount is then announced because the refreshed data
            // may carry a different hit count.
            base.UpdateData(i_data);
            this.onNotifyPropertyChanged("ItemCount");
        }

        /// <summary>
        /// フィルターを新規更新します。
        /// </summary>
        /// <param name="i_newFilterData">新規フィルター項目</param>
        /// <returns>成否</returns>
        public bool UpdateFilterData(CDtFaxLibraryFilterData i_newFilterData)
        {
            // Only a filter with a cabinet is updated: m_item becomes a fresh search item with
            // HitCount -1, and the new filter data is stored. Clearing IsSetCondition lets the
            // next SetFilterCondition build conditions from the new data. Otherwise false is
            // returned and nothing changes.
            if (this.m_cabinet != null && IsFilter)
            {
                // 初期状態のグループ条件を作成
                CDtSearchCondition condition = new CDtSearchCondition();

                CDtSearchItem searchItem = new CDtSearchItem(this.m_cabinet.Address, condition);
                searchItem.HitCount = -1;
                IsSetCondition = false;
                m_item = searchItem;
                FilterData = i_newFilterData;
                return true;
            }

            return false;
        }

        /// <summary>
        /// 名称を更新します。
        /// </summary>
        public void UpdateFilterName()
        {
            // FileLeafName reads FilterData.DisplayName for filters, so only a filter with a
            // cabinet raises the change. Groups and cabinet-less items do nothing.
            if (this.m_cabinet != null && IsFilter)
            {
                this.onNotifyPropertyChanged("FileLeafName");
            }
        }

        /// <summary>
        /// アイテム情報が同じかどうか。
        /// </summary>
        /// <param name="i_data">更新情報</param>
        /// <returns>アイテム情報が同じ場合はtrueを返却します</returns>
        public override bool EqualsItem(IDtViewItemInfo i_data)
        {
            // The branch is chosen by the other item's IsFilter: filters compare their filter
            // data, and groups compare name and address. A non-wrapper argument gives false.
            bool isEquals = false;
            CDtSearchItemWrapper item = i_data as CDtSearchItemWrapper;
            if (item != null)
            {
                if (item.IsFilter)
                {
                    if (FilterData.EqualsFilter(item.FilterData))
                    {
                        isEquals = true;
                    }
                }
                else
                {
                    // Names are compared case-sensitively under the current culture, and addresses
                    // ordinally ignoring case. For example, "Sent" and "sent" differ, but two
                    // addresses differing only in letter case match.
                    if (this.FileLeafName.Equals(item.FileLeafName, StringComparison.CurrentCulture)
                        && this.Address.Equals(item.Address, StringComparison.OrdinalIgnoreCase))
                    {
                        isEquals = true;
                    }
                }
            }

            return isEquals;
        }

        /// <summary>
        /// CDtSearchItemの設定された条件から、FilterDataを作る。
        /// </summary>
        /// <param name="io_searchItemWrapper">変換先</param>
        /// <param name="i_propertyDefinition">プロパティ定義情報(全ての定義が格納されているもの)</param>
        [CLSCompliant(false)]
        public static void SetFilterCondition(CDtSearchItemWrapper io_searchItemWrapper, CDtCabinetItemPropertyDefinition i_propertyDefinition)
        {
            // Missing arguments make the call a no-op: IsSetCondition stays false and the search
            // item is untouched.
            if (io_searchItemWrapper == null || i_propertyDefinition == null)
            {
                return;
            }

            // 条件値の設定をしている場合は処理を行わない
            if (io_searchItemWrapper.IsSetCondition)
            {
                return;
            }

            // 条件値のセットをしていない場合に条件値のセットをする。
            io_searchItemWrapper.DateOfSetCondition = DateTime.Now.ToUniversalTime();
            // condiPropertyList takes the condition group-by entries from the first condition
            // only, because every branch adds only while it is empty. groupPropertyList gets one
            // or two entries per condition, and sendTimePropertyList gets the date bounds.
            CDtFaxLibraryFilterData filterdata = io_searchItemWrapper.FilterData;
            IList<CDtItemProperty> condiPropertyList = new List<CDtItemProperty>();
            IList<CDtItemProperty> groupPropertyList = new List<CDtItemProperty>();
            IList<CDtItemProperty> sendTimePropertyList = new List<CDtItemProperty>();
            // Each date condition overwrites this value, so with several date conditions the
            // operator of the last one is used.
            DtSearchOperator setDateOperator = DtSearchOperator.Equals;

            // Conditions are handled in collection order. For example, [SendUser, RecipientName]
            // gives condi [UserName] and group [UserName, RecipientName].
            foreach (CDtFaxLibraryFilterCondition filterCondition in filterdata.FilterConditionCollection)
            {
                if (DtFaxFilterType.RecipientName.Equals(filterCondition.FaxFilterType))
                {
                    // The definition's property is cloned without its value, and the same clone
                    // goes into both lists when it is the first condition.
                    CDtItemProperty senderAlldelProperty = i_propertyDefinition.GetBasicItemProperty("Selnevel.elroVo.FaxRecipientName").CloneExceptValue();
                    if (condiPropertyList.Count == 0)
                    {
                        condiPropertyList.Add(senderAlldelProperty);
                    }

                    groupPropertyList.Add(senderAlldelProperty);
                    continue;
                }

                if (DtFaxFilterType.RecipientNumber.Equals(filterCondition.FaxFilterType))
                {
                    // Same pattern for the recipient number: the first condition claims the
                    // condition list, and every condition adds its group entry.
                    CDtItemProperty senderNumberPropertyProperty = i_propertyDefinition.GetBasicItemProperty("Selnevel.elroVo.FaxRecipientNumber").CloneExceptValue();
                    if (condiPropertyList.Count == 0)
                    {
                        condiPropertyList.Add(senderNumberPropertyProperty);
                    }

                    groupPropertyList.Add(senderNumberPropertyProperty);
                    continue;
                }

                if (DtFaxFilterType.SendStatus.Equals(filterCondition.FaxFilterType))
                {
                    // Same pattern for send status.
                    CDtItemProperty statusProperty = i_propertyDefinition.GetBasicItemProperty("Selnevel.elroVo.FaxStatus").CloneExceptValue();
                    if (condiPropertyList.Count == 0)
                    {
                        condiPropertyList.Add(statusProperty);
                    }

                    groupPropertyList.Add(statusProperty);
                    continue;
                }

                if (DtFaxFilterType.SendUser.Equals(filterCondition.FaxFilterType))
                {
                    // Same pattern for the sending user. Any type not matched by these four checks
                    // falls through to the date handling.
                    CDtItemProperty userNameProperty = i_propertyDefinition.GetBasicItemProperty("Selnevel.elroVo.FaxUserName").CloneExceptValue();
                    if (condiPropertyList.Count == 0)
                    {
                        condiPropertyList.Add(userNameProperty);
                    }

                    groupPropertyList.Add(userNameProperty);
                    continue;
                }

                // 日付を特殊判定
                setDateOperator = createDateProperty(io_searchItemWrapper, i_propertyDefinition, filterCondition, ref condiPropertyList, ref groupPropertyList, ref sendTimePropertyList);
            }

            // Every condition adds to condiPropertyList when it is empty, so this is false only
            // for an empty condition collection. In that case no group-by, send-time or file-name
            // entries are added.
            if (condiPropertyList.Count != 0)
            {
                // 固定のグループ条件のため、実行条件からすべて削除
                if (io_searchItemWrapper.SearchItem.Condition.GroupByItemPropertyList != null)
                {
                    // The warning is logged whenever the list object exists, even when its Count
                    // is 0. The list is then emptied so that only this filter's group-by entries
                    // remain.
                    CDtDefines.Logger.LogWarning("FaxLib.GroupByItemPropertyList is not cleared. Name={0} Count={1}",
                        io_searchItemWrapper.FileLeafName,
                        io_searchItemWrapper.SearchItem.Condition.GroupByItemPropertyList.Count);

                    io_searchItemWrapper.SearchItem.Condition.GroupByItemPropertyList.Clear();
                }

                // Only the first entry gets an explicit direction from getSortDirection; the
                // others use AddGroupBy's default. For example, SendYearMonth first gives [Month,
                // Year], with Month added DESC and Year with the default.
                for (int i = 0; i < condiPropertyList.Count; ++i)
                {
                    if (i == 0)
                    {
                        io_searchItemWrapper.SearchItem.Condition.AddGroupBy(condiPropertyList[i], getSortDirection(condiPropertyList[i]));
                        continue;
                    }

                    io_searchItemWrapper.SearchItem.Condition.AddGroupBy(condiPropertyList[i]);
                }

                // 送信時間で条件指定
                for (int i = 0; i < sendTimePropertyList.Count; ++i)
                {
                    // The first bound uses setDateOperator. Each later bound is joined through
                    // Condition.And and compared with LessThan. Worked: with set time T, Today
                    // gives [T] with GreaterThanOrEqual, Yesterday gives [T − 1 day] with
                    // GreaterThanOrEqual, and LastWeek gives [T, T − 7 days], where T is added
                    // with Equals and T − 7 days with LessThan.
                    if (i == 0)
                    {
                        // 一番最初に追加する場合は先頭に持ってくる
                        io_searchItemWrapper.SearchItem.Condition.Add(sendTimePropertyList[i], setDateOperator);
                        continue;
                    }

                    // Before each later bound, Condition is replaced by its own And value, and the
                    // LessThan bound is added to that.
                    io_searchItemWrapper.SearchItem.Condition = io_searchItemWrapper.SearchItem.Condition.And;
                    io_searchItemWrapper.SearchItem.Condition.Add(sendTimePropertyList[i], DtSearchOperator.LessThan);
                }

                // The search item gets a FileLeafName entry valued with the filter's display
                // name, as the fax handler names each group item it creates.
                CDtItemProperty fileNameAlldelProperty = i_propertyDefinition.GetBasicItemProperty("Selnevel.elroVo.FileLeafName").CloneExceptValue();
                // The display name is copied at this moment, so a later rename does not change
                // this property until the conditions are rebuilt on a fresh search item.
                // BasicProperties is appended to, which is why rebuilding always starts from a new
                // search item.
                fileNameAlldelProperty.Value = filterdata.DisplayName;
                io_searchItemWrapper.SearchItem.BasicProperties.Add(fileNameAlldelProperty);

                // ソート順のセット
                if ((io_searchItemWrapper.SearchItem.GroupByPropertyList != null) &&
                    (io_searchItemWrapper.SearchItem.GroupByPropertyList.Count > 0))
                {
                    // Unlike the check above, the warning and Clear here happen only when the list
                    // already holds entries.
                    CDtDefines.Logger.LogWarning("FaxLib.GroupByPropertyList is not cleared. Name={0} Count={1}",
                        io_searchItemWrapper.FileLeafName,
                        io_searchItemWrapper.SearchItem.GroupByPropertyList.Count);
                    
                    io_searchItemWrapper.SearchItem.GroupByPropertyList.Clear();
                }

                // The group list keeps condition order; for example, SendYearMonthDay contributes
                // Month then Day.
                foreach (CDtItemProperty property in groupPropertyList)
                {
                    io_searchItemWrapper.SearchItem.GroupByPropertyList.Add(property);
                }
            }

            // These two values are set even when nothing was added. Repeated calls are therefore
            // no-ops until something clears IsSetCondition, and ItemCount reads -1 until a new
            // count arrives.
            io_searchItemWrapper.SearchItem.HitCount = -1;
            io_searchItemWrapper.IsSetCondition = true;
        }

        /// <summary>
        /// FilterCondtionを更新するかどうか。
        /// </summary>
        /// <returns>trueで更新。falseで更新しない。</returns>
        public bool IsNeedUpdateFilterCondtion()
        {
            // Only items whose conditions are already set are checked. Specific-month and
            // specific-day conditions are skipped because they set no send-time bound relative to
            // the set time.
            bool isNeedUpdate = false;
            if (IsSetCondition)
            {
                foreach (CDtFaxLibraryFilterCondition filterCondition in FilterData.FilterConditionCollection)
                {
                    if (!DtFaxFilterType.SendTimeToday.Equals(filterCondition.FaxFilterType) &&
                    !DtFaxFilterType.SendTimeYesterday.Equals(filterCondition.FaxFilterType) &&
                    !DtFaxFilterType.SendTime1Week.Equals(filterCondition.FaxFilterType) &&
                    !DtFaxFilterType.SendTime1Month.Equals(filterCondition.FaxFilterType))
                    {
                        // 日付の比較以外は関係ない
                        continue;
                    }

                    // 日付変更を比較
                    if (DateTime.Now.ToUniversalTime().ToLocalTime().Year ==
                        DateOfSetCondition.ToLocalTime().Year &&
                        DateTime.Now.ToUniversalTime().ToLocalTime().Month ==
                        DateOfSetCondition.ToLocalTime().Month &&
                        DateTime.Now.ToUniversalTime().ToLocalTime().Day ==
                        DateOfSetCondition.ToLocalTime().Day)
                    {
                        continue;
                    }

                    isNeedUpdate = true;
                    break;
                }
            }

            return isNeedUpdate;
        }

        /// <summary>
        /// FaxLibカテゴリ検索情報を、
        /// ビューアイテムのフィルター情報付き検索情報クラスのものへ変換します。
        /// </summary>
        /// <param name="i_propertyDefinition">プロパティ定義情報(全ての定義が格納されているもの)</param>
        [CLSCompliant(false)]
        public void UpdateFilterCondition(CDtCabinetItemPropertyDefinition i_propertyDefinition)
        {
            // A filter with a cabinet and a definition gets a fresh search item, and
            // SetFilterCondition runs again. It stamps a new DateOfSetCondition, recomputes the
            // relative bounds and sets HitCount to -1. Otherwise nothing changes.
            if (m_cabinet != null && IsFilter && i_propertyDefinition != null)
            {
                // 初期状態のグループ条件を作成
                CDtSearchCondition condition = new CDtSearchCondition();

                // 初期状態のインスタンスを作成
                CDtSearchItem searchItem = new CDtSearchItem(this.m_cabinet.Address, condition);
                IsSetCondition = false;
                m_item = searchItem;

                // 条件値のセットを行う
                SetFilterCondition(this, i_propertyDefinition);
            }
        }

        #endregion

        #region privateメソッド

        /// <summary>
        /// 日付プロパティのデータを作る。フィルター種別に応じて条件を作成する。
        /// </summary>
        /// <param name="i_searchItemWrapper">更新先</param>
        /// <param name="i_propertyDefinition">プロパティ定義情報(全ての定義が格納されているもの)</param>
        /// <param name="i_filterCondition">フィルター情報</param>
        /// <param name="io_condiPropertyList">条件用のプロパティ</param>
        /// <param name="io_groupPropertyList">グループ用のプロパティ</param>
        /// <param name="io_sendTimePropertyList">送信時間用のプロパティ</param>
        /// <returns>DtSearchOperator値</returns>
        private static DtSearchOperator createDateProperty(
            CDtSearchItemWrapper i_searchItemWrapper,
            CDtCabinetItemPropertyDefinition i_propertyDefinition,
            CDtFaxLibraryFilterCondition i_filterCondition,
            ref IList<CDtItemProperty> io_condiPropertyList,
            ref IList<CDtItemProperty> io_groupPropertyList,
            ref IList<CDtItemProperty> io_sendTimePropertyList)
        {
            // Equals is returned for SpecificMonth, SpecificDay, LastWeek, Last30Day and any other
            // type that reaches here. Only Today and Yesterday change it.
            DtSearchOperator dateOperator = DtSearchOperator.Equals;
            // Year, month and day clones are made on every call, whatever the type, and then used
            // as needed by the branches below.
            CDtItemProperty yearProperty = i_propertyDefinition.GetExtensionItemProperty("Selnevel.elroVo.FaxSendYear").CloneExceptValue();
            CDtItemProperty monthProperty = i_propertyDefinition.GetExtensionItemProperty("Selnevel.elroVo.FaxSendMonth").CloneExceptValue();
            CDtItemProperty dayProperty = i_propertyDefinition.GetExtensionItemProperty("Selnevel.elroVo.FaxSendDay").CloneExceptValue();

            // A month filter claims [Month, Year] as the condition group-by when nothing has
            // claimed it yet, and adds only Month for grouping.
            if (DtFaxFilterType.SendYearMonth.Equals(i_filterCondition.FaxFilterType))
            {
                // 月ごとに送信された文書を抽出
                if (io_condiPropertyList.Count == 0)
                {
                    io_condiPropertyList.Add(monthProperty);
                    io_condiPropertyList.Add(yearProperty);
                }

                // Month is the only group entry for this type; the year appears only in the
                // condition group-by.
                io_groupPropertyList.Add(monthProperty);
            }
            else if (DtFaxFilterType.SendYearMonthDay.Equals(i_filterCondition.FaxFilterType))
            {
                // 特定日が送信された文書を抽出
                if (io_condiPropertyList.Count == 0)
                {
                    io_condiPropertyList.Add(monthProperty);
                    io_condiPropertyList.Add(yearProperty);
                }

                // A specific-day filter groups by Month and then Day, with the same [Month, Year]
                // condition group-by.
                io_groupPropertyList.Add(monthProperty);
                io_groupPropertyList.Add(dayProperty);
            }
            else
            {
                // Every other type lands here, including the four relative send-time types and any
                // unmatched ones. It claims [Day, Month, Year] and groups by Day.
                if (io_condiPropertyList.Count == 0)
                {
                    io_condiPropertyList.Add(dayProperty);
                    io_condiPropertyList.Add(monthProperty);
                    io_condiPropertyList.Add(yearProperty);
                }

                io_groupPropertyList.Add(dayProperty);
                // This clone is only a template; each bound below is cloned from it again, so
                // every bound is a separate object.
                CDtItemProperty sendTimeProperty = i_propertyDefinition.GetBasicItemProperty("Selnevel.elroVo.FaxSendTime").CloneExceptValue();
                // Every type except Yesterday gets T itself as its first bound, so an unmatched
                // type still adds [T], compared with Equals.
                if (!DtFaxFilterType.SendTimeYesterday.Equals(i_filterCondition.FaxFilterType))
                {
                    // 条件を設定した日時が条件値
                    CDtItemProperty sendTimePropertyProperty = sendTimeProperty.CloneExceptValue();
                    sendTimePropertyProperty.Value = i_searchItemWrapper.DateOfSetCondition;
                    io_sendTimePropertyList.Add(sendTimePropertyProperty);
                }

                if (DtFaxFilterType.SendTimeToday.Equals(i_filterCondition.FaxFilterType))
                {
                    // 今日の場合は範囲取得をする
                    dateOperator = DtSearchOperator.GreaterThanOrEqual;
                }
                else if (DtFaxFilterType.SendTimeYesterday.Equals(i_filterCondition.FaxFilterType))
                {
                    // 「昨日送信された文書」
                    CDtItemProperty sendTimePropertyProperty = sendTimeProperty.CloneExceptValue();
                    // DateOfSetCondition is already UTC, so this bound is exactly 24 hours before
                    // T (a T at 09:00 gives 09:00 the previous day) and not the previous midnight.
                    sendTimePropertyProperty.Value = i_searchItemWrapper.DateOfSetCondition.AddDays(-1).ToUniversalTime();
                    // 範囲取得をする
                    dateOperator = DtSearchOperator.GreaterThanOrEqual;
                    io_sendTimePropertyList.Add(sendTimePropertyProperty);
                }
                else if (DtFaxFilterType.SendTime1Week.Equals(i_filterCondition.FaxFilterType))
                {
                    // 「先週送信された文書」
                    CDtItemProperty sendTimePropertyProperty = sendTimeProperty.CloneExceptValue();
                    // The second bound is T minus 7 days; it is joined later with LessThan.
                    sendTimePropertyProperty.Value = i_searchItemWrapper.DateOfSetCondition.AddDays(-7).ToUniversalTime();
                    io_sendTimePropertyList.Add(sendTimePropertyProperty);
                }
                else if (DtFaxFilterType.SendTime1Month.Equals(i_filterCondition.FaxFilterType))
                {
                    // 「ここ30日間に送信された文書」
                    CDtItemProperty sendTimePropertyProperty = sendTimeProperty.CloneExceptValue();
                    // AddMonths clamps the day, so a T on the 31st gives the last day of the
                    // previous month when that month is shorter. This bound is also joined with
                    // LessThan.
                    sendTimePropertyProperty.Value = i_searchItemWrapper.DateOfSetCondition.AddMonths(-1).ToUniversalTime();
                    io_sendTimePropertyList.Add(sendTimePropertyProperty);
                }
            }

            return dateOperator;
        }
        #endregion

        /// <summary>
        /// プロパティ情報からソート方向を決める。
        /// 数値系はデフォルトで大きい順。
        /// </summary>
        /// <param name="i_property">プロパティ情報</param>
        /// <returns>ソート方向</returns>
        private static DtSortDirection getSortDirection(CDtItemProperty i_property)
        {
            // Ascending is the default. Send year, month and day, matched case-insensitively by
            // canonical name, sort descending so that the newest groups come first. This direction
            // is applied only to the first condition group-by entry.
            DtSortDirection direction = DtSortDirection.ASC;
            string canonicalName = i_property.CanonicalName;
            if (canonicalName.Equals("Selnevel.elroVo.FaxSendYear", StringComparison.OrdinalIgnoreCase) ||
                canonicalName.Equals("Selnevel.elroVo.FaxSendMonth", StringComparison.OrdinalIgnoreCase) ||
                canonicalName.Equals("Selnevel.elroVo.FaxSendDay", StringComparison.OrdinalIgnoreCase))
            {
                direction = DtSortDirection.DESC;
            }

            return direction;
        }
    }
}
