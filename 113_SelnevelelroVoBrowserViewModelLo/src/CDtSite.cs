/*
 * Models a site file as a root item of the navigation tree. Each CreateInstance overload builds
 * the object through a private constructor and then refreshes thumbnails; the overload taking
 * library data passes true, and the other two use the parameterless refresh. All constructors
 * chain to the parameterless one, which gives every instance a lock object, default cabinet data
 * and an empty process-monitor list before the specific constructor replaces fields. The
 * constructor taking an unconfirmed root item turns that item into a site: it syncs icon paths
 * into the library data, writes them to the library manager and reloads the library entry.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Media;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.ACP4F;
using Selnevel.iW.Common.Library.Log;


namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
	/// <summary>
	/// SITEファイル情報クラス。
	/// </summary>
	public class CDtSite : CDtAbstractRootItemInfo
	{
		#region 公開プロパティ

		/// <summary>
		/// SITEファイル情報アイテム
		/// </summary>
        [CLSCompliant(false)]
        public CDtSiteItem SiteItem
        {
            // Reads the shared item field through a cast, so this returns null whenever m_item
            // holds an item that is not a CDtSiteItem.
            get { return m_item as CDtSiteItem; }
            set { m_item = value; }
        }

		#endregion

		#region サムネイル画像プロパティ

		/// <summary>
		/// 自動実行監視フォルダ用の画像のImageSource
		/// </summary>
		public override ImageSource AutoExecutionMonitoringFolderIconImageSource
		{
			get
			{
                // Sites have no image here, so consumers must handle a null image source.
                return null;
			}
		}

		/// <summary>
		/// モニタリング・サムネイル用の画像のImageSource
		/// </summary>
        public override ImageSource MonitoringThumbnailIconImageSource
		{
			get
			{
                return null;
			}
		}

		#endregion

		#region サムネイル版ダイアログ用プロパティ

		/// <summary>
		/// 検索結果かどうかを取得/設定する。
		/// </summary>
		public override bool IsSearchResult
		{
			get
			{
				return false;
			}
			// 検索結果ではないので、setは設定しない。
			set { }
		}

		#endregion

		#region インターフェースメソッド

		/// <summary>
		/// Navigation.NetExplorerPaneに展開対象のアイコンがある場合にtrueを取得する。
		/// </summary>
		public override bool IsVisibleExpandIconDependentItem
		{
			get
			{
				return false;
			}
		}

		#endregion

		#region Navigation.NetExplorerPaneに展開対象のアイコンがあるかどうかを取得する

		/// <summary>
		/// Navigation.NetExplorerPaneに展開対象のアイコンがある場合にtrueを取得する。
		/// </summary>
        public override bool IsVisibleExpandIcon
        {
            get
            {
                return false;
            }
        }

		#endregion

		#region ItemInfoタイプ

		/// <summary>
		/// ドキュメントリストのItemInfoタイプ
		/// </summary>
		public override DtViewItemInfoType ViewItemInfoType
		{
			get
			{
				return DtViewItemInfoType.Site;
			}
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// ルートノードパスを取得する。
		/// </summary>
		public string RootNodePath
		{
			get
			{
				// Empty string is the fallback when no cabinet data is present.
				if (null != m_cabinetUniqueData)
				{
					return m_cabinetUniqueData.RootNodePath;
				}
				return string.Empty;
			}
		}

		#endregion

		#region インスタンス生成メソッド

		/// <summary>
		/// 管理情報生成処理
		/// </summary>
		/// <param name="i_libraryData">管理情報</param>
		/// <returns>CDtSiteインスタンス</returns>
        [CLSCompliant(false)]
        public static CDtSite CreateInstance(CDtLibraryData i_libraryData)
        {
            CDtSite site = new CDtSite(i_libraryData);
            // Passes true to the thumbnail refresh, unlike the other two factories, which call the
            // parameterless overload.
            site.updateThumbnailInformation(true);

            return site;
        }

		/// <summary>
		/// インスタンス生成メソッド
		/// </summary>
		/// <param name="i_siteItem">ファイル・アイテム</param>
		/// <param name="i_protocolHandler">プロトコル実装クラスインスタンス</param>
		/// <param name="i_connectionManager">接続管理クラスインスタンス</param>
		/// <param name="i_thumbnailsRequest">サムネイル取得条件</param>
		/// <param name="i_rootNodePath">キャビネットノードパス(/CABINET/ABINET01)</param>
		/// <returns>管理情報インスタンス</returns>
        [CLSCompliant(false)]
        public static CDtSite CreateInstance(CDtSiteItem i_siteItem, IDtProtocolHandler i_protocolHandler,
			IDtConnectionManager i_connectionManager, CDtThumbnailsRequest i_thumbnailsRequest, string i_rootNodePath)
		{
			CDtSite site = new CDtSite(i_siteItem, i_protocolHandler, i_connectionManager, i_thumbnailsRequest, i_rootNodePath);
			site.updateThumbnailInformation();

			return site;
		}

		/// <summary>
		/// インスタンス生成メソッド
		/// </summary>
        /// <param name="i_unconfirmedRootItemInfo">未確定ルートアイテム情報</param>
		/// <returns>CDtSiteインスタンス</returns>
        [CLSCompliant(false)]
        public static CDtSite CreateInstance(CDtUnconfirmedRootItemInfo i_unconfirmedRootItemInfo)
        {
            CDtSite site = new CDtSite(i_unconfirmedRootItemInfo);

			// 管理情報からサムネイル情報を設定する
			site.updateThumbnailInformation();

			return site;
        }

		#endregion

        #region コンストラクター

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtSite()
        {
			// Every other constructor chains here, so the lock, cabinet data and monitor list are
			// non-null before any field is overwritten.
			m_lockObject = new object();
			m_cabinetUniqueData = new CDtCabinetUniqueData();
			m_processMonitorList = new Collection<CDtProcessMonitor>();
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_libraryData">管理情報</param>
        private CDtSite(CDtLibraryData i_libraryData)
            : this()
        {
            m_libraryData = i_libraryData;
            // With null library data, m_libraryData stays null and the default cabinet data from
            // the parameterless constructor is kept.
            if (null != i_libraryData)
            {
                // The library root path is passed in the position where the item-based constructor
                // passes the cabinet root node path.
                m_cabinetUniqueData = new CDtCabinetUniqueData(string.Empty, i_libraryData.LibraryRootPath);
            }
        }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_siteItem">ファイル・アイテム</param>
		/// <param name="i_protocolHandler">プロトコル実装クラスインスタンス</param>
		/// <param name="i_connectionManager">接続管理クラスインスタンス</param>
		/// <param name="i_thumbnailsRequest">サムネイル取得条件</param>
		/// <param name="i_rootNodePath">キャビネットノードパス(/CABINET/ABINET01)</param>
		private CDtSite(CDtSiteItem i_siteItem, IDtProtocolHandler i_protocolHandler,
		                IDtConnectionManager i_connectionManager, CDtThumbnailsRequest i_thumbnailsRequest,
		                string i_rootNodePath)
		    : this()
		{
			m_item = i_siteItem;
			// The supplied root node path is used only when the site item is non-null; a null item
			// keeps the default cabinet data even if a path was given.
			if (null != i_siteItem)
			{
                m_cabinetUniqueData = new CDtCabinetUniqueData(string.Empty, i_rootNodePath);
			}
			m_protocolHandler = i_protocolHandler;
			m_connectionManager = i_connectionManager;
			ThumbnailsRequest = i_thumbnailsRequest;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
        /// <param name="i_unconfirmedRootItemInfo">未確定ルートアイテム情報</param>
		private CDtSite(CDtUnconfirmedRootItemInfo i_unconfirmedRootItemInfo)
			: this()
		{
            // ValidateArgument is reached only with null, and its result is dereferenced right
            // below, so the rest of the constructor needs a non-null value.
            if (null == i_unconfirmedRootItemInfo)
			{
				// 本来はあり得ない処理
                i_unconfirmedRootItemInfo = CDtBrowserUtility.ValidateArgument<CDtUnconfirmedRootItemInfo>(i_unconfirmedRootItemInfo, "i_unconfirmedRootItemInfo");
			}
            // The cast leaves m_item null when the unconfirmed item is not a CDtSiteItem.
            m_item = i_unconfirmedRootItemInfo.UnconfirmedRootItem as CDtSiteItem;
            m_libraryData = i_unconfirmedRootItemInfo.LibraryData;
			// Tests the unconfirmed info's own library data rather than m_libraryData, because
			// m_libraryData may be replaced or set to null further down; the cabinet data at the
			// end of this block reads the same original root path for that reason.
			if (null != i_unconfirmedRootItemInfo.LibraryData)
			{
                // DtILibraryManagerから最新の管理情報を再取得するとPopupMenuを開いた後にライブラリの状態が変更している場合に
                // 表示状態(emphasized)の整合がとれなくなるので上書きしないように注意！
                m_libraryData.LibraryType = (int)m_item.FileType;
                // Each icon key of the site item is copied into the library data when its path is
                // non-empty and the library entry is not a user icon. An empty path or a
                // user-chosen icon leaves the library entry as it was.
                foreach (string iconKey in SiteItem.IconGroup.Keys)
                {
                    string iconPath = SiteItem.IconGroup[iconKey];
					// 管理情報にアイコンパスが設定されているが、ユーザアイコンではない場合（キャビネットルールでアイコンパスを設定した場合も含む）はアイコン情報を更新する
                    if (!string.IsNullOrEmpty(iconPath) && !m_libraryData.IconGroupEx[iconKey].IsUserIcon)
					{
                       m_libraryData.IconGroupEx[iconKey].Path = iconPath;
					}
                }
                // The updated library data is written to the library manager first, then the entry
                // is read back by its root path, so m_libraryData holds what the manager returns.
                if (null != CDtLibraryManager.GetInstance())
				{
					CDtLibraryManager.GetInstance().UpdateLibrary(m_libraryData);
					try
					{
                        m_libraryData = CDtLibraryManager.GetInstance().GetLibrary(m_libraryData.LibraryRootPath);
					}
					catch (CDtLibraryNotFoundException exception)
					{
						// A missing library or a resolve timeout is logged and leaves the site
						// with no library data instead of failing construction.
						CDtDefines.Logger.LogErrorException(exception);
						m_libraryData = null;
					}
					catch (CDtLibraryResolveTimeoutException exception)
					{
						CDtDefines.Logger.LogErrorException(exception);
						m_libraryData = null;
					}
				}
                m_cabinetUniqueData = new CDtCabinetUniqueData(string.Empty, i_unconfirmedRootItemInfo.LibraryData.LibraryRootPath);
			}
			// The connection objects and thumbnail request come from the unconfirmed info whether
			// or not it had library data.
			m_protocolHandler = i_unconfirmedRootItemInfo.ProtocolHandler;
			m_connectionManager = i_unconfirmedRootItemInfo.ConnectionManager;
			ThumbnailsRequest = i_unconfirmedRootItemInfo.ThumbnailsRequest;
		}

		#endregion

		#region 基底クラスの抽象メソッド

        /// <summary>
        /// 所有しているファイル情報の属性を取得する(ACP4F)
        /// </summary>
        protected override void getPropertiesOfOwn()
        {
            try
            {
                // Requests this site's own address as a FILE item. A null response keeps the
                // current item, and any exception is logged and swallowed, so callers see the
                // previous item unchanged.
                CDtItem reqItem = CDtCommonDataUtility.CreateItem(this.Address, DtItemType.FILE);
                CDtItem resItem = GetItem(null, this.ThumbnailsRequest, reqItem);
                if (null != resItem)
                {
                    m_item = resItem;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
        }
		#endregion
	}
}
