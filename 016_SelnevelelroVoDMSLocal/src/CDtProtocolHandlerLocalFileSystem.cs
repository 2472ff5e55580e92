/*
 * Serves a local or network-drive cabinet by handing item, recycle-bin, search and property calls
 * to helpers that share one CDtCabinetEnvironment, whose path is set through CabinetPath. The
 * item-list client, recycle bin and search object are each built on first use and then kept. Most
 * item operations and searches first switch events back on for any file-system watcher that has
 * them off, then delegate, and several turn low-level failures into disk-full, item-count-over or
 * operation-denied exceptions. Uploads also compute annotation and page-count properties before
 * writing properties with a short retry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Xml.Schema;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.Library.UI;
using Microsoft.Win32;

namespace Selnevel.elroVo.DMS.Local
{
    /// <summary>
    /// ローカルキャビネットプロトコル用のIIDMSの内部実装です。
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "s_logger", Justification = "This is logger.")]
    internal class CDtProtocolHandlerLocalFileSystem /* : IDtProtocolHandler */
    {
        #region 定数/Enum

        /// <summary>
        /// ログレベル用(IIDMS用)です。キャビネットオープン(Open)で使用します。
        /// </summary>
        private const int LOG_LEVEL_IIDMS_LOCALCABINET = 4;

        /// <summary> libreファイルI/Oエラー対策：リトライ回数 </summary>
        private const int IWX_LOC_RETRY_COUNT = 2;

        /// <summary> libreファイルI/Oエラー対策：リトライインターバル[ms] </summary>
        private const int IWX_LOC_RETRY_WAIT_TIME = 500;

        #endregion

        #region フィールド
        /// <summary>アプリケーション識別やオブジェクトの一意性といった認証用のハンドラ</summary>
        private Object m_authObject = new Object();
        /// <summary>キャビネットへのアクセス環境</summary>
        protected CDtCabinetEnvironment m_env;
        /// <summary>ごみ箱</summary>
        private CDtRecycleBin m_recyclebin;
        /// <summary>ファイル操作ツール</summary>
        protected CDtItemListClient m_ItemListClient;

        /// <summary>
        /// Search object picked once by createSearchAPITemplate and then reused. Nothing in this
        /// class resets it, so the WDS-or-FSD choice made on the first SearchAPI access stays for
        /// the life of this handler, even if CabinetPath or RemoteQueryGuardBreak change later.
        /// </summary>
        private IDtSearchAPI m_searchApiTemplate;

        /// <summary>
        /// Watchers started by AddFileSystemWatcher, each keyed by its local path. A new watcher
        /// for a path is added only after RemoveFileSystemWatcher has been called for that path.
        /// </summary>
        private IList<CDtFileSystemWatcher> m_fileSystemWatcherList = new Collection<CDtFileSystemWatcher>();
        /// <summary>
        /// Per-instance lock taken by the methods that add, remove, clear or re-enable watchers.
        /// </summary>
        private object m_watcherLockObj = new object();

        /// <summary> ユーザ定義設定ファイルが配置されているディレクトリ </summary>
        private const string PLUGIN_PATH = @"Plugin\Local";

        /// <summary>
        /// Event settings shared by every watcher created by any instance of this class. The field
        /// is filled the first time AddFileSystemWatcher runs and is never replaced afterwards.
        /// </summary>
        private static CDtFileSystemEventSettingData s_fileSystemEventSettingData = null;
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtProtocolHandlerLocalFileSystem()
        {
            // Every helper built later receives this environment object or values read from it.
            // The cabinet path must therefore be set through CabinetPath before the recycle bin,
            // item-list client or search object is first used.
            m_env = new CDtCabinetEnvironment();
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// キャビネットアクセス環境
        /// </summary>
        protected CDtCabinetEnvironment CabinetEnvironment
        {
            get { return this.m_env; }
        }

        /// <summary>
        /// 現在クエリが中断されているかを表すプロパティです。
        /// </summary>
        internal bool RemoteQueryGuardBreak { get; set; }

        /// <summary>
        /// ごみ箱オブジェクトを返却する
        /// </summary>
        private CDtRecycleBin RecycleBin
        {
            get
            {
                // Built on the first access from the cabinet path and box flag in effect at that
                // moment. Later changes to CabinetPath do not reach a recycle bin that already
                // exists.
                if (m_recyclebin == null)
                {
                    // The recycle bin receives the path and the box flag as separate values, not
                    // the environment object.
                    m_recyclebin = new CDtRecycleBin(this.m_env.CabinetPath, this.m_env.IsABox);
                }

                return m_recyclebin;
            }
        }

        /// <summary>
        /// アイテム一覧取得クラスを返却する
        /// </summary>
        protected CDtItemListClient ItemListClient
        {
            get
            {
                // Created on first access with the shared environment and then reused by all item
                // operations and by both search implementations.
                if (m_ItemListClient == null)
                {
                    m_ItemListClient = new CDtItemListClient(this.m_env);
                }

                return m_ItemListClient;
            }
        }

        protected IDtSearchAPI SearchAPI
        {
            get
            {
                // The concrete search class is decided only here, on the first access. If
                // isWDSSearch throws, the field stays null, so the next access tries the whole
                // choice again.
                if ( this.m_searchApiTemplate == null )
                {
                    this.m_searchApiTemplate = createSearchAPITemplate();
                }

                // The environment is assigned again on each access, before the object is handed
                // out. Every search call therefore runs against this handler's environment.
                this.m_searchApiTemplate.CabinetEnvironment = this.m_env;

                return this.m_searchApiTemplate;
            }
        }

        /// <summary>
        /// 指定した条件で有効な検索オブジェクトを作成して返却します
        /// WDS or FSD 
        /// </summary>
        protected virtual IDtSearchAPI createSearchAPITemplate()
        {
            // Being virtual, this choice can be replaced by a derived handler. The decision is
            // logged at LOG_LEVEL_IIDMS_LOCALCABINET, and because SearchAPI caches the result it
            // is logged once per handler.
            if ( this.isWDSSearch(this.m_env.CabinetPath) )
            {
                s_logger.LogComment(LOG_LEVEL_IIDMS_LOCALCABINET, String.Format(CultureInfo.InvariantCulture, "use wds."));
                // Both branches pass the same item-list client and environment. Only the search
                // class differs.
                return new CDtSearchAPIWDS(ItemListClient, m_env);
            }
            else
            {
                s_logger.LogComment(LOG_LEVEL_IIDMS_LOCALCABINET, String.Format(CultureInfo.InvariantCulture, "use fsd."));
                return new CDtSearchAPIFSD(ItemListClient, m_env);
            }
        }

        /// <summary>
        /// 指定したキャビネット(ライブラリ or 検索フォルダ)がWDS検索できる場合にTrueを返却する。
        /// </summary>
        private bool isWDSSearch(string i_localPath)
        {
            // Parsing the path as a Uri serves as a validity check. A null path raises
            // ArgumentException and a malformed one raises UriFormatException. Both are rethrown
            // as CDtDMSNotFoundException with the path in the message.
            Uri uri = null;
            try
            {
                uri = new Uri(i_localPath);
            }
            catch (ArgumentException ex)
            {
                throw CDtDMSNotFoundException.NewInstance(
                    "illegal cabinet path was given. Expected uri starts with 'file://' but, localPath=" + i_localPath, ex);
            }
            catch (UriFormatException ex)
            {
                throw CDtDMSNotFoundException.NewInstance(
                    "illegal cabinet path was given. Expected uri starts with 'file://' but, localPath=" + i_localPath + ", uri=" + uri, ex);
            }

            // On a network drive the WDS check runs only while RemoteQueryGuardBreak is set.
            // Example: a mapped-drive cabinet with the flag false returns false without querying
            // any search information, so the file-system search is used.
            if (CDtWNetFunctions.IsNetworkDrive(i_localPath))
            {
                // ネットワークドライブ上のライブラリの場合
                if (this.RemoteQueryGuardBreak)
                {
                    // On this branch, an available DT column is the only way to get true.
                    if (CDtWSearchInformation.IsDTColumnAvailable(i_localPath, true))
                    {
                        return true;
                    }

                    // The standard-column check is made, but the method returns false whatever it
                    // reports.
                    CDtWSearchInformation.IsStandardColumnAvailable(i_localPath, true);
                    return false;
                }

                return false;
            }

            // ネットワークドライブ上ではないライブラリ(検索フォルダ)の場合

            if (CDtWSearchInformation.IsDTColumnAvailable(i_localPath))
            {
                // For a path that is not a network drive, an available DT column selects WDS
                // whatever RemoteQueryGuardBreak holds.
                return true;
            }

            // Here the flag only decides whether the standard-column check is also made; the
            // result is false either way.
            if (this.RemoteQueryGuardBreak)
            {
                CDtWSearchInformation.IsStandardColumnAvailable(i_localPath);
                return false;
            }

            return false;
        }

        /// <summary>
        /// ローカル上のキャビネットのパスにアクセスするための属性です
        /// </summary>
        internal String CabinetPath
        {
            get { return this.m_env.CabinetPath; }
            // The value is written straight into the shared environment. A recycle bin that
            // already exists keeps the path it was built with.
            set { this.m_env.CabinetPath = value; }
        }

        /// <summary>
        /// アプリケーションの識別用
        /// </summary>
        internal Object AuthObject
        {
            // Starts as a fresh object for each instance. The shown code only stores and returns
            // it.
            get { return this.m_authObject; }
            set { m_authObject = value; }
        }

        #endregion

        #region 保存/結果通知/再編集に関するメソッド

        /// <summary>
        /// 各プロトコルハンドラで実装したアプリでチェックインしたいときに呼び出します。
        /// </summary>
        /// <param name="i_item">チェックイン対象のアイテム</param>
        /// <param name="i_versionUpType">バージョンアップの種類</param>
        /// <param name="i_checkinComment">チェックインメッセージ</param>
        /// <returns>チェックイン後のCDtItemを返します</returns>
        internal virtual CDtItem CheckIn(CDtItem i_item, DtVersionType i_versionUpType, String i_checkinComment)
        {
            // This and the other version-control entry points in this region throw
            // CDtDMSNotImplementedException on every call. Because they are virtual, only a
            // derived handler can give them behavior.
            throw CDtDMSNotImplementedException.NewInstance("This method isn't supported by localcabinet protocolhandler.");
        }

        /// <summary>
        /// 各プロトコルハンドラで実装したアプリでチェックアウトしたいときに呼び出します。
        /// </summary>
        /// <param name="i_item">チェックアウト対象のアイテム</param>
        internal virtual void CheckOut(CDtItem i_item)
        {
            throw CDtDMSNotImplementedException.NewInstance("This method isn't supported by localcabinet protocolhandler.");
        }

        /// <summary>
        /// 各プロトコルハンドラで実装したアプリでチェックアウトしたい最終バージョンをマウントするときに呼び出します。
        /// </summary>
        /// <param name="i_item">操作をしたアイテム</param>
        internal virtual void UndoCheckOut(CDtItem i_item)
        {
            throw CDtDMSNotImplementedException.NewInstance("This method isn't supported by localcabinet protocolhandler.");
        }

        /// <summary>
        /// バージョンダウンをするときに呼び出します。
        /// </summary>
        /// <param name="i_item">ダウンしたい元バージョンのアイテムのfileidとpullidを埋めたアイテム</param>
        /// <param name="i_destUrl">ダウンバージョンを保存するファイル名を含めたフルパス</param>
        /// <param name="i_versionString">ダウンするバージョン</param>
        /// <param name="i_bForce">上書き可否</param>
        internal virtual void DownloadVersion(CDtItem i_item, String i_destUrl, String i_versionString, bool i_bForce)
        {
            throw CDtDMSNotImplementedException.NewInstance("This method isn't supported by localcabinet protocolhandler.");
        }

        /// <summary>
        /// 指定したアイテムの更新履歴リストを取得するときに呼び出します。
        /// </summary>
        /// <param name="i_item">アイテム</param>
        /// <returns>更新履歴</returns>
        internal virtual IList<CDtHistoryInfo> GetVersions(CDtItem i_item)
        {
            throw CDtDMSNotImplementedException.NewInstance("This method isn't supported by localcabinet protocolhandler.");
        }

        /// <summary>
        /// 各プロトコルハンドラで実装したアプリでチェックアウトしたい最終バージョンをマウントするときに呼び出します。
        /// </summary>
        /// <param name="i_item">操作をしたアイテム</param>
        /// <param name="i_versionString">マウントするバージョン</param>
        internal virtual void RestoreVersion(CDtItem i_item, String i_versionString)
        {
            throw CDtDMSNotImplementedException.NewInstance("This method isn't supported by localcabinet protocolhandler.");
        }
        #endregion

        #region 削除/復元に関するメソッド

        /// <summary>
        /// ごみ箱一覧を取得します。
        /// </summary>
        internal IList<CDtRecycleBinItem> GetRecycleBinItemList(int i_maxCount, [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters")] ref String io_pagingKey)
        {
            // io_pagingKey is passed by reference, so whatever the recycle bin writes to it
            // reaches the caller for the next page.
            return this.RecycleBin.GetRecycleBinItems(i_maxCount, ref io_pagingKey);
        }

        /// <summary>
        /// ごみ箱から復元します。
        /// </summary>
        internal void RestoreRecycleBinItems(IList<CDtRecycleBinItem> i_restoreItems)
        {
            // Unlike most item operations, the recycle-bin methods do not switch watcher events
            // back on first.
            try
            {
                this.RecycleBin.Restore(i_restoreItems);
            }
            catch (IOException ex)
            {
                // An IOException becomes CDtDiskFullException only when IsDiskFullCause recognizes
                // it. Any other IOException is rethrown unchanged, with its stack trace.
                if (CDtDMSCommonMethod.IsDiskFullCause(ex))
                {
                    throw CDtDiskFullException.NewInstance(ex.Message, ex);
                }
                else
                {
                    throw;
                }
            }
            catch (CDtLocalUnauthorizedAccessException ex)
            {
                // An access failure in a box cabinet becomes CDtItemMaxCountOverException when its
                // reported item count has reached ABOX_ITEM_MAX_COUNT. The test is >=, so a count
                // exactly equal to the maximum already converts. Outside boxes, and below the
                // maximum, the original exception is rethrown.
                if (this.CabinetEnvironment.IsABox && ex.ItemCount >= CDtCabinetEnvironment.ABOX_ITEM_MAX_COUNT)
                {
                    throw CDtItemMaxCountOverException.NewInstance(ex.Message, ex);
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// ごみ箱から復元します。
        /// </summary>
        internal void RestoreRecycleBinItems(IList<CDtRecycleBinItem> i_restoreItems, IProgress<String> i_progress, CancellationToken i_cancellationToken)
        {
            try
            {
                // Same translation as the overload without progress. Progress and cancellation go
                // to the recycle bin together with a fixed false argument.
                this.RecycleBin.Restore(i_restoreItems, false, i_progress, i_cancellationToken);
            }
            catch (IOException ex)
            {
                if (CDtDMSCommonMethod.IsDiskFullCause(ex))
                {
                    throw CDtDiskFullException.NewInstance(ex.Message, ex);
                }
                else
                {
                    throw;
                }
            }
            catch (CDtLocalUnauthorizedAccessException ex)
            {
                if (this.CabinetEnvironment.IsABox && ex.ItemCount >= CDtCabinetEnvironment.ABOX_ITEM_MAX_COUNT)
                {
                    throw CDtItemMaxCountOverException.NewInstance(ex.Message, ex);
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// 各プロトコルハンドラで実装した削除したいときに呼び出します。
        /// </summary>
        /// <param name="i_item">削除するアイテム</param>
        /// <param name="i_bForce">削除を強制的に行うか</param>
        /// <param name="i_operationKind">ごみ箱移動操作の種類</param>
        internal void Delete(CDtItem i_item, bool i_bForce, DtRecycleBinOperation i_operationKind)
        {
            // An exception thrown from a catch clause is not caught by the later clauses of the
            // same try. A CDtDiskFullException or CDtItemMaxCountOverException created below
            // therefore leaves this method as it is.
            try
            {
                // 無効化されたFileSystemWatchを元に戻す
                this.restoreFileSystemWatcherList();

                this.RecycleBin.BinOff(i_item, i_bForce, i_operationKind);
            }
            catch (IOException ex)
            {
                if (CDtDMSCommonMethod.IsDiskFullCause(ex))
                {
                    throw CDtDiskFullException.NewInstance(ex.Message, ex);
                }
                else
                {
                    throw;
                }
            }
            catch (CDtLocalUnauthorizedAccessException ex)
            {
                if (this.CabinetEnvironment.IsABox && ex.ItemCount >= CDtCabinetEnvironment.ABOX_ITEM_MAX_COUNT)
                {
                    throw CDtItemMaxCountOverException.NewInstance(ex.Message, ex);
                }
                else
                {
                    // convertToOperationDeniedExcetpion throws its own exception only for the
                    // access-denied pattern it checks. When it returns normally, the bare throw
                    // rethrows the original exception.
                    convertToOperationDeniedExcetpion(ex);
                    throw;
                }
            }
            catch (System.Exception ex)
            {
                // Every other exception type gets the same operation-denied check before being
                // rethrown unchanged.
                convertToOperationDeniedExcetpion(ex);
                throw;
            }
        }

        /// <summary>
        /// ごみ箱から削除します。
        /// </summary>
        internal void DeleteRecycleBinItems(IList<CDtRecycleBinItem> i_deleteItems)
        {
            // Neither recycle-bin delete method translates exceptions; whatever the recycle bin
            // throws reaches the caller as is.
            this.RecycleBin.Clear(i_deleteItems);
        }

        /// <summary>
        /// ごみ箱から全削除します。
        /// </summary>
        internal void DeleteRecycleBinItemsAll()
        {
            this.RecycleBin.Clear();
        }
        #endregion

        #region その他メソッド

        /// <summary>
        /// 各プロトコルハンドラで実装したアプリで取得可能機能を知りたいときに呼び出します。
        /// </summary>
        /// <returns>機能リストを返します</returns>
        internal CDtCabinetCapability GetCabinetCapability()
        {
            // ドライブがNTFSじゃなかったら、Capabilityの設定しなおし
            CabinetEnvironment.SetCanFileSystemWatcher();
            // The watcher capability is recomputed on every call before the capability object is
            // returned, so the result reflects the drive at call time.
            return this.CabinetEnvironment.CabinetCapability;
        }

        /// <summary>
        /// 各プロトコルハンドラで実装したアプリでキャビネットプロパティが知りたいときに呼び出します。
        /// </summary>
        /// <returns>プロパティリストを返します</returns>
        internal IList<CDtItemProperty> GetCabinetProperties()
        {
            // The cabinet-property and extension-property calls are plain pass-throughs to the
            // environment, with no watcher restore and no exception translation.
            return m_env.GetCabinetProperties();
        }

        /// <summary>
        /// 各プロトコルハンドラで実装したアプリで拡張アイテムプロパティについて知りたいときに呼び出します。
        /// </summary>
        /// <returns>プロパティリストを返します</returns>
        internal IList<CDtItemProperty> GetExtensionItemProperties()
        {
            return m_env.GetExtensionItemProperties();
        }

        /// <summary>
        /// 各プロトコルハンドラで実装したアプリで指定のプロパティをアップデートしたいときに呼び出します。
        /// </summary>
        /// <param name="i_requestingProperties">アップデートしたいプロパティのリスト</param>
        internal void UpdateCabinetProperties(IList<CDtItemProperty> i_requestingProperties)
        {
            m_env.UpdateCabinetProperties(i_requestingProperties);
        }

        /// <summary>
        /// 各プロトコルハンドラで実装したアプリでプロパティ定義を取得したいときに呼び出します。
        /// </summary>
        /// <returns>プロパティ定義を返します</returns>
        internal CDtCabinetItemPropertyDefinition GetItemPropertyDefinitions()
        {
            return m_env.GetItemPropertyDefinitions();
        }

        /// <summary>
        /// 各プロトコルハンドラで実装したフォルダ(BOX)作成したいときに呼び出します。
        /// </summary>
        /// <param name="i_newItem">作成するアイテム</param>
        internal void CreateFolder(CDtItem i_newItem)
        {
            try
            {
                // 無効化されたFileSystemWatchを元に戻す
                this.restoreFileSystemWatcherList();
                // CreateFolder maps disk-full and box item-count failures. Unlike Delete and
                // InnerMove, it does not apply the operation-denied conversion.
                ItemListClient.CreateFolder(i_newItem);
            }
            catch (IOException ex)
            {
                if (CDtDMSCommonMethod.IsDiskFullCause(ex))
                {
                    throw CDtDiskFullException.NewInstance(ex.Message, ex);
                }
                else
                {
                    throw;
                }
            }
            catch (CDtLocalUnauthorizedAccessException ex)
            {
                if (this.CabinetEnvironment.IsABox && ex.ItemCount >= CDtCabinetEnvironment.ABOX_ITEM_MAX_COUNT)
                {
                    throw CDtItemMaxCountOverException.NewInstance(ex.Message, ex);
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// 各プロトコルハンドラで実装したダウンロードしたいときに呼び出します。
        /// </summary>
        /// <param name="i_sourceItem">転送元のアイテム</param>
        /// <param name="i_destUrl">転送先のフルパス</param>
        /// <param name="i_bForce">上書き可否</param>
        internal void Download(CDtItem i_sourceItem, String i_destUrl, bool i_bForce)
        {
            // 無効化されたFileSystemWatchを元に戻す
            this.restoreFileSystemWatcherList();

            // Download, GetItemList, GetItemProperties and GetItem switch watcher events back on
            // and then delegate, with no exception translation.
            ItemListClient.Download(i_sourceItem, i_destUrl, i_bForce);
        }

        /// <summary>
        /// 各プロトコルハンドラで実装したアプリでアイテムリストが知りたいときに呼び出します。
        /// </summary>
        /// <param name="i_folder">フォルダ情報</param>
        /// <param name="i_requestingProperties">取得してほしいプロパティのリスト</param>
        /// <param name="i_thumbnailsRequest">サムネイル情報</param>
        /// <param name="i_maxCount">取得する最大件数</param>
        /// <param name="io_pagingKey">ページキー</param>
        /// <returns>アイテムリストを返します</returns>
        internal IList<CDtItem> GetItemList(CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters")] ref String io_pagingKey)
        {
            // 無効化されたFileSystemWatchを元に戻す
            this.restoreFileSystemWatcherList();

            // io_pagingKey goes to the item-list client by reference, so the key it writes for the
            // next page reaches the caller.
            return ItemListClient.GetItemList(i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey);
        }

        /// <summary>
        /// 各プロトコルハンドラで実装したアプリで指定のプロパティを取得したいときに呼び出します。
        /// </summary>
        /// <param name="i_requestingProperties">取得してほしいプロパティのリスト</param>
        /// <param name="i_thumbnailsRequest">サムネイル情報</param>
        /// <param name="i_item">アイテム情報</param>
        /// <returns>プロパティリストを返します</returns>
        internal IList<CDtItemProperty> GetItemProperties(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtItem i_item)
        {
            // 無効化されたFileSystemWatchを元に戻す
            this.restoreFileSystemWatcherList();

            return ItemListClient.GetItemProperties(i_requestingProperties, i_thumbnailsRequest, i_item);
        }

        /// <summary>
        /// 各プロトコルハンドラで実装したアプリでアイテムが知りたいときに呼び出します。
        /// </summary>
        /// <param name="i_requestingProperties">取得してほしいプロパティのリスト</param>
        /// <param name="i_thumbnailsRequest">サムネイル情報</param>
        /// <param name="i_item">アイテム情報</param>
        /// <returns>アイテムリストを返します</returns>
        internal CDtItem GetItem(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtItem i_item)
        {
            // 無効化されたFileSystemWatchを元に戻す
            this.restoreFileSystemWatcherList();

            return ItemListClient.GetItem(i_requestingProperties, i_thumbnailsRequest, i_item);
        }

        /// <summary>
        /// 各プロトコルハンドラで実装したアプリでコピーしたいときに呼び出します。
        /// </summary>
        /// <param name="i_sourceItem">転送元のアイテム</param>
        /// <param name="i_destItem">転送先のアイテム</param>
        /// <param name="i_bForce">上書き可否</param>
        internal void InnerCopy(CDtItem i_sourceItem, CDtItem i_destItem, bool i_bForce)
        {
            try
            {
                // 無効化されたFileSystemWatchを元に戻す
                this.restoreFileSystemWatcherList();
                
                // InnerCopy applies only the disk-full and item-count translations. An
                // access-denied failure is rethrown unchanged.
                ItemListClient.InnerCopy(i_sourceItem, i_destItem, i_bForce);
            }
            catch (IOException ex)
            {
                if (CDtDMSCommonMethod.IsDiskFullCause(ex))
                {
                    throw CDtDiskFullException.NewInstance(ex.Message, ex);
                }
                else
                {
                    throw;
                }
            }
            catch (CDtLocalUnauthorizedAccessException ex)
            {
                if (this.CabinetEnvironment.IsABox && ex.ItemCount >= CDtCabinetEnvironment.ABOX_ITEM_MAX_COUNT)
                {
                    throw CDtItemMaxCountOverException.NewInstance(ex.Message, ex);
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// アイテムを同一キャビネット内で移動する場合は呼出されます。
        /// </summary>
        /// <param name="i_sourceItem">転送元のアイテム</param>
        /// <param name="i_destItem">転送先のアイテム</param>
        /// <param name="i_bForce">上書き可否</param>
        internal void InnerMove(CDtItem i_sourceItem, CDtItem i_destItem, bool i_bForce)
        {
            try
            {
                // 無効化されたFileSystemWatchを元に戻す
                this.restoreFileSystemWatcherList();
                
                // InnerMove adds the operation-denied conversion on top, both for the local
                // unauthorized exception and for every other exception type.
                ItemListClient.InnerMove(i_sourceItem, i_destItem, i_bForce);
            }
            catch (IOException ex)
            {
                if (CDtDMSCommonMethod.IsDiskFullCause(ex))
                {
                    throw CDtDiskFullException.NewInstance(ex.Message, ex);
                }
                else
                {
                    throw;
                }
            }
            catch (CDtLocalUnauthorizedAccessException ex)
            {
                if (this.CabinetEnvironment.IsABox && ex.ItemCount >= CDtCabinetEnvironment.ABOX_ITEM_MAX_COUNT)
                {
                    throw CDtItemMaxCountOverException.NewInstance(ex.Message, ex);
                }
                else
                {
                    convertToOperationDeniedExcetpion(ex);
                    throw;
                }
            }
            catch (System.Exception ex)
            {
                convertToOperationDeniedExcetpion(ex);
                throw;
            }
        }

        /// <summary>
        /// 各プロトコルハンドラで実装したアプリでプロパティ更新したいときに呼び出します。
        /// </summary>
        /// <param name="i_item">更新するアイテム</param>
        /// <param name="i_properties">取得してほしいプロパティのリスト</param>
        internal void UpdateItemProperties(CDtItem i_item, IList<CDtItemProperty> i_properties)
        {
            // 無効化されたFileSystemWatchを元に戻す
            this.restoreFileSystemWatcherList();

            // Validation runs after the watcher restore but outside the try. An invalid property
            // list is thrown without any of the translations below.
            CDtArgumentValidator.ValidateArgument(i_properties);

            try
            {
                ItemListClient.UpdateItemProperties(i_item, i_properties);
            }
            catch (IOException ex)
            {
                if (CDtDMSCommonMethod.IsDiskFullCause(ex))
                {
                    throw CDtDiskFullException.NewInstance(ex.Message, ex);
                }
                else
                {
                    throw;
                }
            }
            catch (CDtLocalUnauthorizedAccessException ex)
            {
                if (this.CabinetEnvironment.IsABox && ex.ItemCount >= CDtCabinetEnvironment.ABOX_ITEM_MAX_COUNT)
                {
                    throw CDtItemMaxCountOverException.NewInstance(ex.Message, ex);
                }
                else
                {
                    convertToOperationDeniedExcetpion(ex);
                    throw;
                }
            }
            catch (System.Exception ex)
            {
                convertToOperationDeniedExcetpion(ex);
                throw;
            }
        }

        /// <summary>
        /// 各プロトコルハンドラで実装したアプリでアップロードしたいときに呼び出します。
        /// </summary>
        /// <param name="i_sourceUrl">転送元のフルパス</param>
        /// <param name="i_destItem">アップロード先</param>
        /// <param name="i_bForce">上書き可否</param>
        /// <param name="i_properties">プロパティ配列</param>
        internal void Upload(String i_sourceUrl, CDtItem i_destItem, bool i_bForce, IList<CDtItemProperty> i_properties)
        {
            // 無効化されたFileSystemWatchを元に戻す
            this.restoreFileSystemWatcherList();

            try
            {
                // The file is copied first, and its properties are written in a second step
                // against the destination item. If the copy throws, no properties are written.
                ItemListClient.Upload(i_sourceUrl, i_destItem, i_bForce);

                // アップロードしたファイルのタイプを知るために、本文を開いてビューワなどが表示状態になっていると、
                // ファイルを上書きコピーできないため、プロパティ設定のみ指定パスに対して行う
                IList<CDtItemProperty> properties = createUploadProperties(i_sourceUrl, i_properties);

                try
                {
                    ItemListClient.UpdateItemProperties(i_destItem, properties);
                }
                catch (System.Exception ex)
                {
                    // Only these exception types start the retry. Any other failure from the first
                    // property write is logged and rethrown at once.
                    if (ex is CDtItemNotFoundException
                     || ex is CDtItemLockedException
                     || ex is CDtAccessDeniedException
                     || ex is CDtDMSArgumentException
                     || ex is CDtDMSException
                    )
                    {
                        // With IWX_LOC_RETRY_COUNT of 2 and IWX_LOC_RETRY_WAIT_TIME of 500 ms, the
                        // write is tried at most three times in all, with up to 1000 ms of
                        // waiting. Each retry sleeps before trying, and the first success leaves
                        // the loop. A failure on the last retry is logged and rethrown, and that
                        // failure is the retry's own exception, not the first one.
                        for (int retryCount = 1; retryCount <= IWX_LOC_RETRY_COUNT; retryCount++)
                        {
                            try
                            {
                                Thread.Sleep(IWX_LOC_RETRY_WAIT_TIME);
                                // The warning always reports the first exception's type and
                                // message, not the latest retry failure.
                                s_logger.LogWarning("retry-count={0} : method={1} : ex={2} : message={3}", retryCount, MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message);
                                ItemListClient.UpdateItemProperties(i_destItem, properties);
                                break;
                            }
                            catch (System.Exception retryEx)
                            {
                                if (retryCount == IWX_LOC_RETRY_COUNT)
                                {
                                    s_logger.LogErrorException(retryEx);
                                    throw;
                                }
                            }
                        }
                    }
                    else
                    {
                        s_logger.LogErrorException(ex);
                        throw;
                    }
                }
            }
            catch (IOException ex)
            {
                // The retry code sits inside this outer try. An IOException or
                // CDtLocalUnauthorizedAccessException rethrown from a property write therefore
                // also gets the disk-full or item-count translation here.
                if (CDtDMSCommonMethod.IsDiskFullCause(ex))
                {
                    throw CDtDiskFullException.NewInstance(ex.Message, ex);
                }
                else
                {
                    throw;
                }
            }
            catch (CDtLocalUnauthorizedAccessException ex)
            {
                if (this.CabinetEnvironment.IsABox && ex.ItemCount >= CDtCabinetEnvironment.ABOX_ITEM_MAX_COUNT)
                {
                    throw CDtItemMaxCountOverException.NewInstance(ex.Message, ex);
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// 直接参照方式だと本文ファイルへの直接パスが帰ってくる
        /// パスの名称
        /// </summary>
        /// <param name="i_item">アイテム情報</param>
        /// <returns>Get directory reference path</returns>
        internal static String GetDirectReferencePath(CDtItem i_item)
        {
            // Static pass-through. CanRemove uses it to find a folder's location on disk.
            return CDtItemListClient.GetDirectReferencePath(i_item);
        }
        #endregion

        #region 検索に関連するメソッド
        
        /// <summary>
        /// 指定したキャビネットフォルダから条件でソートされたアイテムのリストを返します。
        /// </summary>
        public IList<CDtItem> AttributeSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters")] ref String io_pagingKey)
        {
            // 無効化されたFileSystemWatchを元に戻す
            this.restoreFileSystemWatcherList();

            // SearchAPI creates the search object on first use and rebinds its environment on
            // every access, so each search method reads the property afresh.
            return SearchAPI.AttributeSearch(i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey);
        }

        public IList<CDtItem> AttributeSearchDirectly(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "")] ref String io_pagingKey, [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "")] ref bool io_cancel)
        {
            // 無効化されたFileSystemWatchを元に戻す
            this.restoreFileSystemWatcherList();

            // io_cancel is passed by reference, so the search implementation can read it and also
            // set it for the caller.
            return SearchAPI.AttributeSearchDirectly(i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel);
        }

        /// <summary>
        /// 指定したキャビネットフォルダから条件でソートされたアイテムのリストを返します。
        /// </summary>
        public IList<CDtItem> FullTextSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters")] ref String io_pagingKey)
        {
            // 無効化されたFileSystemWatchを元に戻す
            this.restoreFileSystemWatcherList();

            return SearchAPI.FullTextSearch(i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey);
        }

        public IList<CDtItem> SimpleSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification="")] ref String io_pagingKey, [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification="")] ref bool io_cancel)
        {
            // 無効化されたFileSystemWatchを元に戻す
            this.restoreFileSystemWatcherList();
            
            return SearchAPI.SimpleSearch(i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel);
        }

        /// <summary>
        /// 指定したキャビネットの検索機能に関する情報を取得します。
        /// </summary>
        public CDtXmlSerializableDictionary GetSearchCapability()
        {
            // Unlike the search methods, this does not switch watcher events back on first. A
            // first call here also fixes the WDS-or-FSD choice.
            return SearchAPI.GetSearchCapability();
        }
        #endregion

        #region FileSystemWatcher operation
        /// <summary>
        /// 指定パスがファイルシステム移動可能かどうかを確認します。
        /// DTDF.To Doにおいては、、表示不能アイテムに対してハンドルされます。
        /// </summary>
        /// <param name="i_item">CDtItemのインスタンス</param>
        /// <returns>移動可能ならTrue</returns>
        public bool CanRemove(CDtItem i_item)
        {
            // 無効化されたFileSystemWatchを元に戻す
            this.restoreFileSystemWatcherList();

            // ファイルの場合はチェック不要
            if (i_item.FileType != DtItemType.FOLDER)
            {
                return true;
            }

            // Folders are checked at their direct-reference path on disk. A folder that no longer
            // exists there counts as removable.
            CDtDirectoryInfo info = new CDtDirectoryInfo(GetDirectReferencePath(i_item));

            if (!info.Exists)
            {
                return true;
            }

            // 直接参照方式で取得したパスなので、アイテムの数分だけパス長が必要
            int maxPathLength = CDtNameRestricts.LocationMaxLength;

            try
            {
                // Success is signalled only by returning true; the check's rejections leave as
                // exceptions. CDtNotVisibleItemFoundException is logged here before being
                // rethrown, and CDtPathTooLongException passes straight through.
                CheckAllSubItemCanRemove(info, maxPathLength);
            }
            catch (CDtNotVisibleItemFoundException ex)
            {
                s_logger.LogErrorException(ex);
                throw;
            }

            return true;
        }

        /// <summary>
        /// パスがすべてのサブフォルダでMAX_PATHを超えないかをチェックします。
        /// </summary>
        /// <param name="i_info">ディレクトリオブジェクト</param>
        /// <param name="i_maxPathLength">最大パス長</param>
        private void CheckAllSubItemCanRemove(CDtDirectoryInfo i_info, int i_maxPathLength)
        {
            try
            {
                // Both listings at this level are checked for length before any attribute check or
                // recursion. Example: if the limit were 260, a file whose full name has 261
                // characters would throw here even if a sibling folder has attributes that would
                // also be rejected.
                CDtFileInfo[] files = this.ItemListClient.DirectoryInfoGetFilesWrap(i_info);

                if (files.Any(x => x.FullName.Length > i_maxPathLength))
                {
                    throw CDtPathTooLongException.NewInstance("The file for the path length to exceed " + i_maxPathLength + " characters was discovered.");
                }

                CDtDirectoryInfo[] infos = this.ItemListClient.DirectoryInfoGetDirectoriesWrap(i_info);

                if (infos.Any(x => x.FullName.Length > i_maxPathLength))
                {
                    throw CDtPathTooLongException.NewInstance("The folder for the path length to exceed " + i_maxPathLength + " characters was discovered.");
                }
                
                foreach (CDtFileInfo info in files)
                {
                    checkInvisibleAttributes(info);
                }

                // Each subfolder is checked for attributes and then walked depth-first, one
                // recursion level per folder level.
                foreach (CDtDirectoryInfo info in infos)
                {
                    checkInvisibleAttributes(info);
                    CheckAllSubItemCanRemove(info, i_maxPathLength);
                }
            }
            catch (PathTooLongException ex)
            {
                // The .NET PathTooLongException from the listing wrappers is wrapped as
                // CDtPathTooLongException. Because it is thrown from a catch clause, it does not
                // reach the next clause and is not logged at this level.
                throw CDtPathTooLongException.NewInstance("'CheckAllSubItemPathLength' method catched 'System.IO.Path.PathTooLongException'.", ex);
            }
            catch (CDtPathTooLongException ex)
            {
                // Because the method recurses, a CDtPathTooLongException thrown deep in the tree
                // passes through this clause at each enclosing level and is logged each time.
                s_logger.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// ディレクトリが表示可能な属性を持つかを確認します。
        /// DTDF.To Doにおいては、移動可否を判定する際にのみ、ハンドルされます。
        /// </summary>
        /// <param name="i_info">ディレクトリオブジェクト</param>
        private static void checkInvisibleAttributes(CDtDirectoryInfo i_info)
        {
            // Directories are judged only by their attributes through EnableAttributes; their
            // names are not examined.
            if (!CDtDirectoryAccessRightsLocal.EnableAttributes(i_info))
            {
                s_logger.LogComment(2, @"A directory has invalid attributes. path={0}, attributes={1}", i_info.FullName, i_info.Attributes);
                throw CDtNotVisibleItemFoundException.NewInstance("This diretory can't be handled.");
            }
        }

        /// <summary>
        /// ファイルが表示可能な属性を持つかを確認します。
        /// </summary>
        /// <param name="i_info">ファイルオブジェクト</param>
        private static void checkInvisibleAttributes(CDtFileInfo i_info)
        {
            // ビューアでの表示のキャッシュのため
            if (i_info.Extension.Equals(".iwx", StringComparison.OrdinalIgnoreCase)
                || i_info.Extension.Equals(".iwn", StringComparison.OrdinalIgnoreCase)
                || i_info.Extension.Equals(".iwu", StringComparison.OrdinalIgnoreCase)
                || i_info.Extension.Equals(".~lock", StringComparison.OrdinalIgnoreCase)
                || i_info.Extension.Equals(".iwaefo", StringComparison.OrdinalIgnoreCase)
                // サムネイルキャッシュ用
                || i_info.Name.Equals("Thumbs.db", StringComparison.OrdinalIgnoreCase))
            {
                // Viewer cache files, lock files and Thumbs.db are accepted without looking at
                // their attributes, so such a file never blocks removal.
                return;
            }

            // Any remaining .tmp file blocks removal outright, and every other file is judged by
            // its attributes. The extension comparisons ignore case, so .TMP is treated like .tmp.
            if (i_info.Extension.Equals(".tmp", StringComparison.OrdinalIgnoreCase))
            {
                s_logger.LogComment(2, @"A File has invalid extension. path={0}", i_info.FullName);
                throw CDtNotVisibleItemFoundException.NewInstance("This diretory can't be handled.");
            }
            else if (!CDtFileAccessRightsLocal.EnableAttributes(i_info))
            {
                s_logger.LogComment(2, @"A File has invalid attributes. path={0}, attributes={1}", i_info.FullName, i_info.Attributes);
                throw CDtNotVisibleItemFoundException.NewInstance("This diretory can't be handled.");
            }
        }

        /// <summary>
        /// 指定したキャビネット配下をウォッチするためのイベントを発生させるオブジェクトを生成して起動に必要なイベントをアタッチします。
        /// </summary>
        /// <param name="i_path">キャビネットパス</param>
        /// <param name="i_notifyFilter">変更の監視処理に使用する変更の種類を表す列挙型の値のビットごとの組み合わせ</param>
        /// <param name="i_eventHandler">イベント用デリゲート</param>
        public void AddFileSystemWatcher(String i_path, NotifyFilters i_notifyFilter, EventHandler<CDtFileSystemEventArgs> i_eventHandler)
        {
            // Because the old watcher is removed first, calling this twice for the same path
            // leaves only the newer watcher. The removal takes and releases the lock before this
            // method takes it again.
            s_logger.LogComment(2, @"AddFileSystemWatcher i_path={0}", i_path);

            // 既に検知を行っているライブラリが指定された場合は前の監視処理を停止して作り直す
            this.RemoveFileSystemWatcher(i_path);

            lock (m_watcherLockObj)
            {
                // The cabinet id is converted to a local path. That local path is what the watcher
                // stores and what getFileSystemWatcher later compares against.
                String localPath = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_path);

                // ユーザ設定を読み込む
                if (s_fileSystemEventSettingData == null)
                {
                    s_fileSystemEventSettingData = new CDtFileSystemEventSettingData();

                    // A failed load is only logged. The object is still kept in the static field
                    // and passed on, so the load is not retried on later calls.
                    if(!s_fileSystemEventSettingData.LoadsFileSystemSetting(PLUGIN_PATH))
                    {
                        s_logger.LogWarning(@"Failed load FileSystemEvent setting file.");
                    }
                }

                // Each watcher gets the converted local path, the caller's filter and handler, and
                // the shared settings object.
                CDtFileSystemWatcher fileSystemWatcher = new CDtFileSystemWatcher(localPath, i_notifyFilter, i_eventHandler, s_fileSystemEventSettingData);

                try
                {
                    // If Start fails, the watcher is disposed and never added. The list therefore
                    // holds only watchers whose Start returned normally.
                    fileSystemWatcher.Start();                    
                }
                catch(CDtArgumentException)
                {
                    fileSystemWatcher.Dispose();
                    
                    // CDtArgumentExceptionはそのまま再スローする
                    throw;
                }
                catch (System.Exception ex)
                {
                    fileSystemWatcher.Dispose();
                    // Any failure other than CDtArgumentException is wrapped in CDtDMSException,
                    // keeping the original as the inner exception.
                    throw CDtDMSException.NewInstance(ex.Message, ex);
                }

                m_fileSystemWatcherList.Add(fileSystemWatcher);
            }
        }

        /// <summary>
        /// FileSystemWatcherのStopとDisposeをします、
        /// </summary>
        /// <param name="i_path">キャビネットパス</param>
        public void RemoveFileSystemWatcher(String i_path)
        {
            s_logger.LogComment(2, @"RemoveFileSystemWatcher i_path={0}", i_path);

            lock(m_watcherLockObj)
            {
                // The lookup uses the converted local path and ignores case. A path with no
                // watcher makes this method do nothing.
                CDtFileSystemWatcher info = getFileSystemWatcher(i_path);           

                if(info != null)
                {
                    // The watcher is stopped, then disposed, then dropped from the list, all under
                    // the lock.
                    info.Stop();

                    info.Dispose();
                    m_fileSystemWatcherList.Remove(info);
                }
            }
        }

        /// <summary>
        /// 登録してあるFileSystemWatcherを全て解除
        /// </summary>
        public void ClearFileSystemWatcher()
        {
            lock (m_watcherLockObj)
            {
                // Each watcher is stopped and disposed during the loop, and the list is cleared
                // only afterwards, because removing items from a collection while enumerating it
                // would throw.
                foreach (CDtFileSystemWatcher item in m_fileSystemWatcherList)
                {
                    s_logger.LogComment(2, @"ClearFileSystemWatcher i_path={0}", item.Path);

                    item.Stop();
                    item.Dispose();
                }

                m_fileSystemWatcherList.Clear();
            }
        }

        /// <summary>
        /// 登録してあるFileSystemWatcherのPath一覧を返します。
        /// DMSで利用するパスで格納するのでプロトコルハンドラからはキャビネットIDのみ扱う
        /// </summary>
        /// <returns>FileSystemWatcher生成Path一覧</returns>
        public IList<String> GetFileSystemWatcherPathList()
        {
            // Returns a new collection rather than the stored list. The watchers' local paths are
            // converted back to cabinet ids, so callers get ids, not local paths.
            IList<String> fileSystemWatcherPathList = new Collection<String>();

            if (m_fileSystemWatcherList != null)
            {
                foreach (CDtFileSystemWatcher item in m_fileSystemWatcherList)
                {
                    // ローカルパスは変換する
                    String cabinetId = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(item.Path);

                    fileSystemWatcherPathList.Add(cabinetId);
                }
            }

            return fileSystemWatcherPathList;
        }

        /// <summary>
        /// FileSystemWatcherのインスタンスを取得します
        /// </summary>
        /// <param name="i_path">キャビネットパス</param>
        /// <returns>該当するFileSystemWatcher、無い場合はnull</returns>
        private CDtFileSystemWatcher getFileSystemWatcher(String i_path)
        {
            String localPath = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_path);

            CDtFileSystemWatcher result = null;
            if (m_fileSystemWatcherList != null)
            {
                foreach (CDtFileSystemWatcher item in m_fileSystemWatcherList)
                {
                    // The first match wins, and the comparison ignores case.
                    if (localPath.Equals(item.Path, StringComparison.OrdinalIgnoreCase))
                    {
                        result = item;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// ファイル操作でEnableRaisingEventsをFalseにした処理対象毎のFileSystemWatcherを元に戻す
        /// </summary>
        private void restoreFileSystemWatcherList()
        {
            lock (m_watcherLockObj)
            {
                // Only watchers whose events are off are touched, and they are switched back on.
                // An InvalidOperationException is logged and swallowed. Because the try surrounds
                // the whole loop, the watchers after the failing one stay as they are until the
                // next call.
                try
                {
                    foreach (CDtFileSystemWatcher item in m_fileSystemWatcherList)
                    {
                        if (!item.EnableRaisingEvents)
                        {
                            item.EnableRaisingEvents = true;
                        }
                    }
                }
                catch (InvalidOperationException ex)
                {
                    // FileSystemWatcherで発生した例外のため、無視する。
                    s_logger.LogErrorException(ex);
                }
            }
        }
        #endregion
        /// <summary>
        /// .NETのExceptionをIIDMSのExceptionに変換する
        /// </summary>
        /// <param name="i_ex">変換元のException</param>
        private static void convertToOperationDeniedExcetpion(System.Exception i_ex)
        {
            // Converts only a CDtUnauthorizedAccessException that wraps an IOException whose
            // HRESULT equals 0x80070005. In every other case it returns without throwing, and the
            // caller rethrows the original exception.
            if (i_ex is CDtUnauthorizedAccessException && i_ex.InnerException is IOException)
            {
                if (Marshal.GetHRForException(i_ex.InnerException) == unchecked((int)0x80070005))
                {
                    // The new exception keeps the whole original exception as its inner exception,
                    // not just the wrapped IOException.
                    throw CDtOperationDeniedException.NewInstance(i_ex.Message, i_ex);
                }
            }
        }

        /// <summary>
        /// 直接参照方式を使って外部移動操作から内部移動操作に置き換えの可否を判定する
        /// </summary>
        /// <param name="i_sourceProtoclolHandlerType">移動元のプロトコルハンドラ種別</param>
        /// <param name="i_destProtoclolHandlerType">移動先のプロトコルハンドラ種別</param>
        /// <param name="i_destCabinetPath">Parent Box of Copy Destination</param>
        /// <returns>置き換え可能ならTrue</returns>
        public bool CanReplaceOuterMoveWithInnerMove(string i_sourceProtoclolHandlerType, string i_destProtoclolHandlerType, string i_destCabinetPath)
        {
            // Both handler types must be non-empty and equal, ignoring case; otherwise the move
            // stays an outer move. Once the types match, i_destCabinetPath is dereferenced below,
            // so it must not be null.
            if (string.IsNullOrEmpty(i_sourceProtoclolHandlerType)
             || string.IsNullOrEmpty(i_destProtoclolHandlerType)
             || !i_sourceProtoclolHandlerType.Equals(i_destProtoclolHandlerType, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            string destCabinetPath = i_destCabinetPath;

            // Makes destination Parent Cabinet Path using Alt Directory Separator Char
            if (!destCabinetPath.EndsWith(Path.AltDirectorySeparatorChar.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                destCabinetPath = destCabinetPath + Path.AltDirectorySeparatorChar.ToString();
            }

            // The destination is compared against this handler's own cabinet path.
            return CDtCommonFunctions.IsSameReposForDirectReference(this.CabinetPath, destCabinetPath);
        }

        #region Check for CabinetCable
        /// <summary>
        /// ローカルキャビネット接続可否を調べるcabinetLibrary.
        /// </summary>
        public void CheckCabinetExists()
        {
            // Only network-drive cabinets go through the connection attempt. Both kinds then get
            // the environment's own existence check.
            if (CDtWNetFunctions.IsNetworkDrive(this.CabinetPath))
            {
                checkCabinetAuthorized();
            }

            m_env.CheckCabinetExists();
        }

        /// <summary>
        /// Set only after a successful connection, so a failed attempt is tried again on the next
        /// CheckCabinetExists call. Once set, later calls on this instance skip the connection.
        /// </summary>
        private bool m_cabinetAuthorized = false;

        private void checkCabinetAuthorized()
        {
            if (m_cabinetAuthorized)
            {
                return;
            }

            // Connects to the cabinet path itself with a zero window handle. The log below formats
            // the Win32 message for the return code even when it is 0.
            int connectResult = CDtWNetFunctions.AddConnection(IntPtr.Zero, this.CabinetPath, false);

            s_logger.LogComment(
                                2,
                                @"WNetConnect was tried. : LibraryPath = {0},  returnCode = {1}, returnMessage = {2}",
                                this.CabinetPath,
                                connectResult.ToString(CultureInfo.InvariantCulture),
                                new Win32Exception(connectResult).Message
                                );

            // ライブラリが存在しない場合
            if (connectResult.Equals(55))
            {
                throw CDtDMSIwuNotFoundException.NewInstance("couldn't connect this library.", new Win32Exception(connectResult));
            }

            // ネットワーク操作失敗の場合(ライブラリにつないでいない、ライブラリIDをつなごうとしている、ライブラリフルパスの指定ミスなど)
            if (!connectResult.Equals(0))
            {
                // Only a return code of 0 gets past here. Every other code throws with a
                // Win32Exception for that code as the inner exception.
                throw CDtNetworkFolderUnReadyException.NewInstance("couldn't connect this library.", new Win32Exception(connectResult));
            }

            m_cabinetAuthorized = true;
        }
        #endregion

        /// <summary>
        /// Builds the property list written after an upload: a copy of the caller's list, plus
        /// annotation properties and a total-pages property computed from the source file. A null
        /// i_properties is treated as an empty list.
        /// </summary>
        private IList<CDtItemProperty> createUploadProperties(String i_sourcePath, IList<CDtItemProperty> i_properties)
        {
            IList<CDtItemProperty> resultProperties = (i_properties == null)
                                                    ? new List<CDtItemProperty>()
                                                    : new List<CDtItemProperty>(i_properties);

            String filePath = CDtCommonFunctions.ReplaceEnFromSlash(i_sourcePath);

            CDtCabinetItemPropertyDefinition def
                = CabinetEnvironment.PropertyDefinition;

            bool hasAnnotation = false;
            bool hasTotalPages = false;
            CDtItemProperty totalPages = null;

            // A HasAnnotation entry with any value turns off annotation extraction. A TotalPages
            // entry with a value sets hasTotalPages. One with a null value is remembered so it can
            // be replaced later, and if there are several, only the last is remembered.
            foreach (CDtItemProperty property in resultProperties)
            {
                if (property.Item.Equals("Selnevel.elroVo.HasAnnotation", StringComparison.OrdinalIgnoreCase))
                {
                    hasAnnotation = true;
                }

                if (property.Item.Equals("Selnevel.elroVo.TotalPages", StringComparison.OrdinalIgnoreCase))
                {
                    if (property.Value != null)
                    {
                        hasTotalPages = true;
                    }
                    else
                    {
                        totalPages = property;
                    }
                }
            }

            // Only .iwb and .pdf sources, ignoring case, are opened for annotations. For other
            // files, annotationGetter is still null when the page property is created.
            bool rendered = filePath.EndsWith(".iwb", StringComparison.OrdinalIgnoreCase)
                         || filePath.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase);

            CDtAddRenderingHelper annotationGetter = null;

            // The lock is a static object of CDtAddRenderingHelper. This work is therefore
            // serialized across all handler instances and with any other code that locks the same
            // object.
            lock (CDtAddRenderingHelper.s_lockObj)
            {
                s_logger.LogComment(2, "Lock Begin. Method=[{0}]target=[{1}]", MethodBase.GetCurrentMethod().Name, filePath);
                try
                {

                    if (!hasAnnotation && rendered)
                    {
                        annotationGetter = new CDtAddRenderingHelper(filePath);
                        StringCollection annotationText = annotationGetter.GetAnnotationText();
                        bool busehasAnnotation = annotationGetter.GetHasAnnotation();

                        // The annotation text and flag read from the helper decide which
                        // annotation properties are generated for this cabinet's property
                        // definition.
                        foreach (CDtItemProperty annotation in CDtCommonItemOperation.CreateAnnotationProperty(def, annotationText, busehasAnnotation))
                        {
                            // Entries with the same Item name are removed before each generated
                            // annotation is added, so the generated value replaces a caller value.
                            // This match uses ==, which is case-sensitive. ToList is needed
                            // because removing from the list while enumerating the Where query
                            // would throw.
                            foreach (CDtItemProperty removeTarget in resultProperties.Where(x => annotation.Item == x.Item).ToList())
                            {
                                resultProperties.Remove(removeTarget);
                            }

                            resultProperties.Add(annotation);
                        }
                    }

                    // hasTotalPages tells the helper whether the caller already supplied a page
                    // count, and annotationGetter may be null here. Example: for a .docx with a
                    // null TotalPages entry, that entry stays unless a property comes back; if one
                    // does, the null entry is removed and the new one added.
                    CDtItemProperty totalPagesProperty = CDtCommonItemOperation.CreateTotalPagesPropertry(def, annotationGetter, filePath, hasTotalPages);

                    if (totalPagesProperty != null)
                    {
                        if (totalPages != null)
                        {
                            resultProperties.Remove(totalPages);
                        }
                        resultProperties.Add(totalPagesProperty);
                    }

                    // The finally block runs before the list is handed back. It disposes the
                    // rendering helper and logs the end while the lock is still held.
                    return resultProperties;
                }
                finally
                {
                    if (annotationGetter != null)
                    {
                        annotationGetter.Dispose();
                        annotationGetter = null;
                    }
                    s_logger.LogComment(2, "Lock End. Method=[{0}]target=[{1}]", MethodBase.GetCurrentMethod().Name, filePath);
                }
            }
        }

        /// <summary>
        /// Static logger shared by all instances and by the static helper methods. As a static
        /// field initializer, it is set before any member of the class is first used.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("Selnevel.elroVo.DMS");
    }
}
