/*
 * Exposes a fax cabinet as a document-management protocol handler by forwarding each interface
 * call to a lazily built CDtProtocolHandlerFaxCore held in Adaptee. Nearly every member calls
 * DoInitializeIfNotDone, then Adaptee.CheckCabinetExists, and then forwards the request, wrapping
 * any incoming CDtItem with CDtItemFaxFactory.CreateItemFax. Setting CabinetPath clears the
 * initialized flag, so the next call builds a fresh core for the new path. Connect checks that the
 * cabinet directory exists and, when the DB manager wants requests, registers the library once per
 * distinct path in process-wide static state. Recycle-bin, inner copy/move and extension
 * operations always throw the not-implemented exception, and GetSearchCapability turns the core's
 * dictionary into an XML string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using Selnevel.elroVo.Common.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DMS.Utility.DBManager.Fax;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.DBManager;
using Selnevel.elroVo.DMS.Utility.IwzToolkit.Fax;

namespace Selnevel.elroVo.DMS.Fax
{
	/// <summary>
	/// C#で書かれたプラグインの実装クラスです。
	/// </summary>
	public class CDtProtocolHandlerFax : IDtProtocolHandlerDMSV330
	{
        #region 拡張子

        /// <summary>
        /// Each extension constant keeps its leading dot. They are public, so code outside this
        /// class may compare against these exact strings.
        /// </summary>
        public const string IWZ_FILE_EXTENSION = ".iwf";
		public const string IWZL_FILE_EXTENSION = ".iwf";
        public const string IWZU_FILE_EXTENSION = ".iwf";
        public const string IWZC_FILE_EXTENSION = ".iwu";
        public const string TMP_FILE_EXTENSION = ".tmp";
		public const string LOCK_FILE_EXTENSION = ".~lock";
		public const string AEFO_FILE_EXTENSION = ".iwaefo";

		#endregion
		/// <summary>
		/// Thumbs.dbファイル名
		/// </summary>
		public const string THUMBSDB_FILE_NAME = "Thumbs.db";

	    #region Log (move from CDtProtocolHandlerFaxCore)

	    /// <summary>
	    /// Log level passed to LogComment when the limit value is logged during static
	    /// initialization below.
	    /// </summary>
	    public const int LOG_LEVEL_IIDMS_LOCALCABINET = 4;

	    /// <summary>
	    /// Gets the shared logger by its category name. It runs once, as the initializer of
	    /// s_logger.
	    /// </summary>
	    private static Selnevel.iW.Common.Library.Log.CIwLogger setLogger()
	    {
            // iW.Common.LibraryからLogger取得
            // User Trace or Response Trace
            return Selnevel.iW.Common.Library.Log.CIwLogManager.GetLogger("Selnevel.elroVo.DMS");
	    }

        /// <summary>
        /// Static and shared by every handler instance. It must stay declared above s_limitBreak,
        /// because static field initializers run in textual order and setLimitBreak logs through
        /// this field; if the order were swapped, s_logger would still be null there and type
        /// initialization would fail.
        /// </summary>
        private static Selnevel.iW.Common.Library.Log.CIwLogger s_logger = setLogger();

        /// <summary>
        /// Builds a CDtLimitBreak for "Local", logs its LimitValue with invariant formatting, and
        /// returns it. It runs only as the initializer of s_limitBreak.
        /// </summary>
        private static uint setLimitBreak()
        {
			// The "Local" argument chooses which limit setting is read; the result is used only
			// through LimitValue.
			CDtLimitBreak limitBreak = new CDtLimitBreak("Local");
			s_logger.LogComment(LOG_LEVEL_IIDMS_LOCALCABINET, string.Format(System.Globalization.CultureInfo.InvariantCulture, "limitBreak Value is {0}", limitBreak.LimitValue));
            return limitBreak.LimitValue;
        }

        /// <summary>
        /// Computed once, when the type is first used. Nothing in this class assigns it again, so
        /// IsIwuHiddenBreak keeps the same answer for the life of the process.
        /// </summary>
        private static uint s_limitBreak = setLimitBreak();

        /// <summary>
        /// Tests a single bit of the limit value. For example, 5 (binary 101) gives 5 &amp; 4 = 4,
        /// so the property is true; 3 (binary 011) gives 0, so it is false. Other bits have no
        /// effect on the result.
        /// </summary>
        internal static bool IsIwuHiddenBreak
        {
            get
            {
                return (s_limitBreak & 4u) == 4u;
            }
        }

        #endregion

        /// <summary>
        /// Returned unchanged by GetPluginVersion; nothing else in this class reads it.
        /// </summary>
        private const string ADDIN_PLUGIN_VERSION = "3.3.1.0";

        #region Bug6669

        /// <summary>
        /// Supplies the starting value of s_isNotifiedCabinetPath, which Connect compares against
        /// and later replaces.
        /// </summary>
        private static string setIsNotifiedCabinetPath()
        {
            return string.Empty;
        }
        /// <summary>
        /// Static, so it is shared across all handler instances. Connect stores the last cabinet
        /// path it registered with the DB manager here, which keeps repeated Connect calls on the
        /// same path from registering again. Because only one path is remembered, switching A, then
        /// B, then back to A registers A a second time.
        /// </summary>
        private static string s_isNotifiedCabinetPath = setIsNotifiedCabinetPath();

        #endregion

        /// <summary>
        /// Does no work. The core is built on the first forwarding call, after CabinetPath has had
        /// a chance to be set.
        /// </summary>
        public CDtProtocolHandlerFax()
        {
		}

        /// <summary>
        /// The core object that does the real work. DoInitializeIfNotDone replaces it whenever the
        /// initialized flag is false, so anything assigned through this setter before the first
        /// call, or after a CabinetPath change, is discarded.
        /// </summary>
        internal CDtProtocolHandlerFaxCore Adaptee { get; set; }

        /// <summary>
        /// Copied into each new core by DoInitializeIfNotDone. Connect also resolves it to an
        /// absolute path.
        /// </summary>
        string m_cabinetPath = String.Empty;
        /// <summary>
        /// Only stored and returned by AuthObject; no member in this class reads it.
        /// </summary>
        object m_authObj = new object();
        /// <summary>
        /// False until DoInitializeIfNotDone builds a core. The CabinetPath setter clears it.
        /// </summary>
        bool m_isInitialized = false;

        #region Properties
        /// <summary>
        /// Changing the path does not touch the existing core. It only clears the flag, so the next
        /// forwarding call builds a new core with the new value.
        /// </summary>
        public string CabinetPath
        {
            get
            {
                return this.m_cabinetPath;
            }
            set
            {
                this.m_cabinetPath = value;
                // Without this reset, a core built for the old path would keep serving calls after
                // the path changed.
                this.m_isInitialized = false;
            }
        }

		/// <summary>
		/// A plain stored value. It is not passed to the core, so setting it has no effect on the
		/// forwarded calls shown here.
		/// </summary>
		public object AuthObject
		{
			get
			{
				return this.m_authObj;
			}
			set
			{
				this.m_authObj = value;
			}
		}
        #endregion

        /// <summary>
        /// Builds the core lazily, at most once between CabinetPath changes. Every forwarding
        /// member calls it before touching Adaptee, because Adaptee is null until the first call;
        /// reading it earlier would raise NullReferenceException. There is no locking around the
        /// flag.
        /// </summary>
        private void DoInitializeIfNotDone()
        {
            if (!this.m_isInitialized)
            {
                // Any earlier core is dropped, so per-core state (such as its LibrarySetting)
                // starts over after a path change.
                this.Adaptee = new CDtProtocolHandlerFaxCore();

                // The core gets a copy of the current path. A later change reaches it only through
                // the flag reset in the CabinetPath setter.
                this.Adaptee.CabinetPath = this.CabinetPath;
                // Set after the core is fully configured, so an exception thrown by the
                // constructor or the property leaves the flag false and the next call tries again.
                m_isInitialized = true;
            }
        }

        #region IDtProtocolHandler メンバ
        /// <summary>
        /// アイテムをチェックインする。
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        /// <param name="i_versionType">バージョンタイプ</param>
        /// <param name="i_checkinComment">チェックインコメント</param>
        /// <exception cref="CDtAccessDeniedException">アクセス権エラー</exception>
        /// <exception cref="CDtNotFoundException">指定したItemが記載されていない</exception>
        /// <exception cref="CDtDMSCabinetOrLibraryOpenErrorException">Library接続に問題がある</exception>
        /// <exception cref="CDtConnectionException">相手プロセスへ接続できない</exception>
        /// <exception cref="CDtCommunicationException">データ送受信時のエラーが発生した</exception>
        /// <exception cref="CDtBrokenFileException">壊れたファイルのため操作ができない</exception>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [CDtApiIdAttribute("FAX", "17")]
        public CDtItem CheckIn(CDtItem i_item, int i_versionType, string i_checkinComment)
        {
            // Initialization must come before CheckCabinetExists, because that call is made on
            // Adaptee. The same two steps open most members below.
            this.DoInitializeIfNotDone();
            // Runs before any item work, so a missing cabinet fails the call before the item is
            // wrapped or sent to the core.
            this.Adaptee.CheckCabinetExists();

            // The version type is cast from int to DtVersionType without a range check here, so a
            // value outside the enum reaches the core unchanged.
            return this.Adaptee.CheckIn(CDtItemFaxFactory.CreateItemFax(i_item), (DtVersionType)i_versionType, i_checkinComment);
        }

        /// <summary>
        /// アイテムをチェックアウトする。
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        /// <exception cref="CDtAccessDeniedException">アクセス権エラー</exception>
        /// <exception cref="CDtNotFoundException">指定したItemが記載されていない</exception>
        /// <exception cref="CDtDMSCabinetOrLibraryOpenErrorException">Library接続に問題がある</exception>
        /// <exception cref="CDtConnectionException">相手プロセスへ接続できない</exception>
        /// <exception cref="CDtCommunicationException">データ送受信時のエラーが発生した</exception>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [CDtApiIdAttribute("FAX", "18")]
        public void CheckOut(CDtItem i_item)
        {
            // Same initialize-then-check sequence as CheckIn; the core receives the fax wrapper of
            // the item.
            this.DoInitializeIfNotDone();
            this.Adaptee.CheckCabinetExists();
            // No result is returned; failures surface only as exceptions from the core.
            this.Adaptee.CheckOut(CDtItemFaxFactory.CreateItemFax(i_item));
        }

        /// <summary>
        /// アイテム(フォルダ)を作成する。
        /// </summary>
        /// <param name="i_newItem">新規作成するアイテム</param>
        /// <exception cref="CDtAccessDeniedException">アクセス権エラー</exception>
        /// <exception cref="CDtNotFoundException">指定したItemが記載されていない</exception>
        /// <exception cref="CDtDMSCabinetOrLibraryOpenErrorException">Library接続に問題がある</exception>
        /// <exception cref="CDtConnectionException">相手プロセスへ接続できない</exception>
        /// <exception cref="CDtCommunicationException">データ送受信時のエラーが発生した</exception>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [CDtApiIdAttribute("FAX", "10")]
        public void CreateFolder(CDtItem i_newItem)
        {
            // Same initialize-then-check sequence before the folder item is wrapped and forwarded.
            this.DoInitializeIfNotDone();
            this.Adaptee.CheckCabinetExists();
            this.Adaptee.CreateFolder(CDtItemFaxFactory.CreateItemFax(i_newItem));
        }

        /// <summary>
        /// アイテム(フォルダ・ドキュメント)を削除
        /// 指定したItemがフォルダの場合は、配下のアイテムもすべて削除する。
        /// </summary>
        /// <param name="i_item">削除対象アイテム</param>
        /// <param name="i_force">強制コピーの設定有無(上書き)</param>
        /// <exception cref="CDtAccessDeniedException">アクセス権エラー</exception>
        /// <exception cref="CDtDMSRecycleBinUnsupporttedException">recycle bin機能未サポートライブラリ</exception>
        /// <exception cref="CDtNotFoundException">指定したItemが記載されていない</exception>
        /// <exception cref="CDtDMSCabinetOrLibraryOpenErrorException">Library接続に問題がある</exception>
        /// <exception cref="CDtConnectionException">相手プロセスへ接続できない</exception>
        /// <exception cref="CDtCommunicationException">データ送受信時のエラーが発生した</exception>
        /// <remarks>
        /// i_forceはLocalCabinetProtocolではサポートしないhandler実装においては無視しても構わない
        /// </remarks>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [CDtApiIdAttribute("FAX", "11")]
        public void Delete(CDtItem i_item, bool i_force, int i_RecycleBinOperation)
        {
            // The cabinet check comes first, so deleting from a missing cabinet fails before the
            // item is wrapped.
            this.DoInitializeIfNotDone();
            this.Adaptee.CheckCabinetExists();
            // Only the item and i_force are forwarded; i_RecycleBinOperation is not passed to the
            // core.
            this.Adaptee.Delete(CDtItemFaxFactory.CreateItemFax(i_item), i_force);
        }

        /// <summary>
        /// Recycle Bin 内のアイテムを完全に削除する。
        /// Delete[IDtProtocolHandlerDMSV2x]時にRecycle Bin 機能を有効にしたcabinetにおいて
        /// 削除されたアイテム(復元されていない)を削除する。
        /// </summary>
        /// <param name="i_deleteItems">削除対象アイテムのリスト</param>
        /// <exception cref="CDtAccessDeniedException">アクセス権エラー</exception>
        /// <exception cref="CDtDMSRecycleBinUnsupporttedException">recycle bin機能未サポートライブラリ</exception>
        /// <exception cref="CDtNotFoundException">指定したItemが記載されていない</exception>
        /// <exception cref="CDtDMSCabinetOrLibraryOpenErrorException">Library接続に問題がある</exception>
        /// <exception cref="CDtConnectionException">相手プロセスへ接続できない</exception>
        /// <exception cref="CDtCommunicationException">データ送受信時のエラーが発生した</exception>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [CDtApiIdAttribute("FAX", "25")]
        public void DeleteRecycleBinItems(IList<CDtRecycleBinItem> i_deleteItems)
        {
		    // Throws before any initialization, so the result is the same whatever CabinetPath
		    // holds.
		    throw CDtDMSNotImplementedException.NewInstance("RecycleBin Operation is not supported @ this Cabinet");
        }

        /// <summary>
        /// Recycle Bin 内のアイテムを完全に削除する。
        /// Delete[IDtProtocolHandlerDMSV2x]時にRecycle Bin 機能を有効にしたcabinetにおいて
        /// 削除されたアイテム(復元されていない)を削除する。
        /// </summary>
        /// <exception cref="CDtAccessDeniedException">アクセス権エラー</exception>
        /// <exception cref="CDtDMSRecycleBinUnsupporttedException">recycle bin機能未サポートライブラリ</exception>
        /// <exception cref="CDtNotFoundException">指定したItemが記載されていない</exception>
        /// <exception cref="CDtDMSCabinetOrLibraryOpenErrorException">Library接続に問題がある</exception>
        /// <exception cref="CDtConnectionException">相手プロセスへ接続できない</exception>
        /// <exception cref="CDtCommunicationException">データ送受信時のエラーが発生した</exception>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [CDtApiIdAttribute("FAX", "26")]
        public void DeleteRecycleBinItemsAll()
        {
		    // Unconditional throw; the overload taking a CDtItem also ends here.
		    throw CDtDMSNotImplementedException.NewInstance("RecycleBin Operation is not supported @ this Cabinet");
        }


        /// <summary>
        /// アイテムをFat Clientへダウンロードする。
        /// </summary>
        /// <param name="i_sourceItem">対象アイテム</param>
        /// <param name="i_destPath">ダウンロード先のファイルパス</param>
        /// <param name="i_force">強制コピーの設定有無(上書き)</param>
        /// <exception cref="CDtAccessDeniedException">アクセス権エラー</exception>
        /// <exception cref="CDtNotFoundException">指定したItemが記載されていない</exception>
        /// <exception cref="CDtDMSCabinetOrLibraryOpenErrorException">Library接続に問題がある</exception>
        /// <exception cref="CDtConnectionException">相手プロセスへ接続できない</exception>
        /// <exception cref="CDtCommunicationException">データ送受信時のエラーが発生した</exception>
        /// <remarks>
        /// i_forceはLocalCabinetProtocolではサポートしないhandler実装においては無視しても構わない
        /// </remarks>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [CDtApiIdAttribute("FAX", "16")]
        public void Download(CDtItem i_sourceItem, string i_destPath, bool i_force)
        {
            // Same initialize-then-check sequence; the destination path and i_force go to the core
            // unchanged.
            this.DoInitializeIfNotDone();
            this.Adaptee.CheckCabinetExists();
            this.Adaptee.Download(CDtItemFaxFactory.CreateItemFax(i_sourceItem), i_destPath, i_force);
        }

        /// <summary>
        /// 指定したバージョンのドキュメントをFatClientへダウンロードする。
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        /// <param name="i_destPath">ダウンロード先のファイルパス</param>
		/// <param name="i_versionValue">バージョン</param>
        /// <param name="i_force">強制コピーの設定有無(上書き)</param>
        /// <exception cref="CDtAccessDeniedException">アクセス権エラー</exception>
        /// <exception cref="CDtNotFoundException">指定したItemが記載されていない</exception>
        /// <exception cref="CDtDMSCabinetOrLibraryOpenErrorException">Library接続に問題がある</exception>
        /// <exception cref="CDtConnectionException">相手プロセスへ接続できない</exception>
        /// <exception cref="CDtCommunicationException">データ送受信時のエラーが発生した</exception>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [CDtApiIdAttribute("FAX", "22")]
        public void DownloadVersion(CDtItem i_item, string i_destPath, string i_versionValue, bool i_force)
        {
            // The version value is passed as a string with no parsing or checking in this class.
            this.DoInitializeIfNotDone();
            this.Adaptee.CheckCabinetExists();
            this.Adaptee.DownloadVersion(CDtItemFaxFactory.CreateItemFax(i_item), i_destPath, i_versionValue, i_force);
        }

        /// <summary>
        /// Cabinetの機能を返す。
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [CDtApiIdAttribute("FAX", "01")]
        public CDtCabinetCapability GetCabinetCapability()
        {
            // Requires an existing cabinet even though no item is involved; the overload taking an
            // item returns this same result.
            this.DoInitializeIfNotDone();
            this.Adaptee.CheckCabinetExists();
            return this.Adaptee.GetCabinetCapability();
        }

        /// <summary>
        /// Cabinetの登録プロパティを返す。
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [CDtApiIdAttribute("FAX", "02")]
        public IList<CDtItemProperty> GetCabinetProperties()
        {
            // Same sequence; the list comes straight from the core without copying.
            this.DoInitializeIfNotDone();
            this.Adaptee.CheckCabinetExists();
            return this.Adaptee.GetCabinetProperties();
        }

        /// <summary>
        /// Cabinetの保有する拡張プロパティのみを返す。
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [CDtApiIdAttribute("FAX", "05")]
        public IList<CDtItemProperty> GetExtensionItemProperties()
        {
            // Same sequence; the overload taking an item delegates here.
            this.DoInitializeIfNotDone();
            this.Adaptee.CheckCabinetExists();
            return this.Adaptee.GetExtensionItemProperties();
        }

        /// <summary>
        /// フォルダ内のアイテム一覧を取得する。
        /// </summary>
        /// <param name="i_folder">フォルダ</param>
        /// <param name="i_requestingProperties">要求項目</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得条件</param>
        /// <param name="i_maxCount">最大取得件数</param>
        /// <param name="io_pagingKey">Paging Key: 前回取得できた最終アイテムの Key 値</param>
        /// <returns></returns>
        /// <remarks>
        /// i_maxCount, io_pagingKeyはLocalCabinetProtocolではサポートしないhandler実装においては引数に関しては無視しても構わない
        /// ひとつ前の ItemResponse の io_pagingKey(LocalCabinetProtocolは未対応なので常時空) と
        /// 今回の要求の i_maxCount を次回の Request に持つことで継続して結果を取得RequestIdできる。
        /// </remarks>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [CDtApiIdAttribute("FAX", "06")]
        public IList<CDtItem> GetItemList(CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey)
        {
            // io_pagingKey is passed by ref, so whatever the core writes reaches the caller's
            // variable.
            this.DoInitializeIfNotDone();
            this.Adaptee.CheckCabinetExists();
            return this.Adaptee.GetItemList(CDtItemFaxFactory.CreateItemFax(i_folder), i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey);
        }

        /// <summary>
        /// アイテムのプロパティを返す。
        /// </summary>
        /// <param name="i_requestingProperties">要求項目</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得条件</param>
        /// <param name="i_item">アイテム</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [CDtApiIdAttribute("FAX", "07")]
        public IList<CDtItemProperty> GetItemProperties(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtItem i_item)
        {
            // Argument order differs from the item-first style of the other members: requested
            // properties, thumbnail request, then the wrapped item.
            this.DoInitializeIfNotDone();
            this.Adaptee.CheckCabinetExists();
            return this.Adaptee.GetItemProperties(i_requestingProperties, i_thumbnailsRequest, CDtItemFaxFactory.CreateItemFax(i_item));
        }

		/// <summary>
		/// アイテムのプロパティを返す。
		/// </summary>
		/// <param name="i_requestingProperties">要求項目</param>
		/// <param name="i_thumbnailsRequest">サムネイル取得条件</param>
		/// <param name="i_item">アイテム</param>
		/// <returns></returns>
		/// <remarks>
		/// プロパティ取得の高速化対応では、Fatから得られる i_item から1階層分のみを取得する。
		/// もし、Fatから得られる i_item が、読み込み専用」の場合は、非サポートExceptionが発生。
		/// 現状、AEFO等で Fat の IDtItemManager と同等に扱われるAPIが該当。
		/// (ただし、IDtItemReferenceだけはIDtProtocolHandlerFax実装クラスのAPIを直接利用するためこの限りではない)
		/// 
		/// APIでResult を1つ得るAPIで件数オーバーすれば、その旨Exceptionとして処理する必要がある。
		/// ・GetCabinetProperties
		/// ・GetItemList
		/// ・GetItemProperties
		/// ・GetItem
		/// </remarks>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [CDtApiIdAttribute("FAX", "08")]
        public CDtItem GetItem(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtItem i_item)
        {
            // Same sequence and argument order as GetItemProperties, but the core returns a single
            // item.
            this.DoInitializeIfNotDone();
            this.Adaptee.CheckCabinetExists();
            return this.Adaptee.GetItem(i_requestingProperties, i_thumbnailsRequest, CDtItemFaxFactory.CreateItemFax(i_item));
        }

        /// <summary>
        /// アイテムプロパティ定義を返す。
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [CDtApiIdAttribute("FAX", "04")]
        public CDtCabinetItemPropertyDefinition GetItemPropertyDefinitions()
        {
            // Same sequence; the overload taking an item delegates here.
            this.DoInitializeIfNotDone();
            this.Adaptee.CheckCabinetExists();
            return this.Adaptee.GetItemPropertyDefinitions();
        }

        /// <summary>
        /// Recycle Bin に格納されたアイテム一覧を取得する。
        /// </summary>
        /// <param name="i_maxCount">最大取得件数</param>
        /// <param name="io_pagingKey">Paging Key: 前回取得できた最終アイテムの Key 値</param>
        /// <returns></returns>
        /// <exception cref="CDtAccessDeniedException">アクセス権エラー</exception>
        /// <exception cref="CDtNotFoundException">指定したItemが記載されていない</exception>
        /// <exception cref="CDtDMSCabinetOrLibraryOpenErrorException">Library接続に問題がある</exception>
        /// <exception cref="CDtDMSRecycleBinUnsupporttedException">Recycle Bin 機能未サポート</exception>
        /// <remarks>
        /// i_maxCount, io_pagingKeyはLocalCabinetProtocolではサポートしないhandler実装においては引数に関しては無視しても構わない
        /// ひとつ前の ItemResponse の io_pagingKey(LocalCabinetProtocolは未対応なので常時空) と
        /// 今回の要求の i_maxCount を次回の Request に持つことで継続して結果を取得RequestIdできる。
        /// </remarks>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [CDtApiIdAttribute("FAX", "23")]
        public IList<CDtRecycleBinItem> GetRecycleBinItemList(int i_maxCount, ref string io_pagingKey)
        {
            // Throws without initializing; io_pagingKey is left unchanged.
            throw CDtDMSNotImplementedException.NewInstance("RecycleBin Operation is not supported @ this Cabinet");
        }

        /// <summary>
        /// アイテムのバージョン情報一覧を返す。
        /// </summary>
        /// <param name="i_item">アイテム</param>
        /// <exception cref="CDtAccessDeniedException">アクセス権エラー</exception>
        /// <exception cref="CDtNotFoundException">指定したItemが記載されていない</exception>
        /// <exception cref="CDtDMSCabinetOrLibraryOpenErrorException">Library接続に問題がある</exception>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [CDtApiIdAttribute("FAX", "20")]
        public IList<CDtHistoryInfo> GetVersions(CDtItem i_item)
        {
            // Same sequence; the version list comes straight from the core.
            this.DoInitializeIfNotDone();
            this.Adaptee.CheckCabinetExists();
            return this.Adaptee.GetVersions(CDtItemFaxFactory.CreateItemFax(i_item));
        }

        /// <summary>
        /// アイテム(ドキュメント)を指定したフォルダへキャビネーション内でコピーする。
        /// </summary>
        /// <param name="i_sourceItem">コピーするアイテム</param>
        /// <param name="i_destItem">コピー先であるフォルダ</param>
        /// <param name="i_force">強制コピーの設定有無(上書き)</param>
        /// <exception cref="CDtAccessDeniedException">アクセス権エラー</exception>
        /// <exception cref="CDtNotSupportedException">InnerCopy APIを使用したサポートしてないライブラリ</exception>
        /// <exception cref="CDtNotFoundException">指定したItemが記載されていない</exception>
        /// <exception cref="CDtDMSCabinetOrLibraryOpenErrorException">Library接続に問題がある</exception>
        /// <exception cref="CDtConnectionException">相手プロセスへ接続できない</exception>
        /// <exception cref="CDtCommunicationException">データ送受信時のエラーが発生した</exception>
        /// <remarks>
        /// i_forceはLocalCabinetProtocolではサポートしないhandler実装においては無視しても構わない
        /// </remarks>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [CDtApiIdAttribute("FAX", "14")]
        public void InnerCopy(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force)
        {
		    // Throws regardless of the arguments or the cabinet state.
		    throw CDtDMSNotImplementedException.NewInstance("InnerCopy Operation is not supported @ this Cabinet");
        }

        /// <summary>
        /// アイテム(ドキュメント)を指定したフォルダへキャビネーション内で移動する。
        /// </summary>
        /// <param name="i_sourceItem">移動するアイテム</param>
        /// <param name="i_destItem">移動先であるフォルダ</param>
		/// <param name="i_force">強制移動の設定有無(上書き)</param>
        /// <exception cref="CDtAccessDeniedException">アクセス権エラー</exception>
        /// <exception cref="CDtNotSupportedException">InnerMove APIを使用したサポートしてないライブラリ</exception>
        /// <exception cref="CDtNotFoundException">指定したItemが記載されていない</exception>
        /// <exception cref="CDtDMSCabinetOrLibraryOpenErrorException">Library接続に問題がある</exception>
        /// <exception cref="CDtConnectionException">相手プロセスへ接続できない</exception>
        /// <exception cref="CDtCommunicationException">データ送受信時のエラーが発生した</exception>
        /// <remarks>
        /// i_forceはLocalCabinetProtocolではサポートしないhandler実装においては無視しても構わない
        /// </remarks>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [CDtApiIdAttribute("FAX", "13")]
        public void InnerMove(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force)
        {
		    // Throws regardless of the arguments or the cabinet state.
		    throw CDtDMSNotImplementedException.NewInstance("InnerMove Operation is not supported @ this Cabinet");
        }

        /// <summary>
        /// Recycle Bin 内のアイテムを復元する。
        /// 削除元のフォルダがない場合は「削除されたオブジェクト」に復元される。
        /// </summary>
        /// <param name="i_restoreItems">復元対象アイテムのリスト</param>
        /// <exception cref="CDtAccessDeniedException">アクセス権エラー</exception>
        /// <exception cref="CDtDMSRecycleBinUnsupporttedException">recycle bin機能未サポートライブラリ</exception>
        /// <exception cref="CDtNotFoundException">指定したItemが記載されていない</exception>
        /// <exception cref="CDtDMSCabinetOrLibraryOpenErrorException">Library接続に問題がある</exception>
        /// <exception cref="CDtConnectionException">相手プロセスへ接続できない</exception>
        /// <exception cref="CDtCommunicationException">データ送受信時のエラーが発生した</exception>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [CDtApiIdAttribute("FAX", "24")]
        public void RestoreRecycleBinItems(IList<CDtRecycleBinItem> i_restoreItems)
        {
		    // Throws regardless of the arguments or the cabinet state.
		    throw CDtDMSNotImplementedException.NewInstance("RecycleBin Operation is not supported @ this Cabinet");
        }

        /// <summary>
        /// 指定したアイテムのバージョンを復元する。
        /// </summary>
        /// <param name="i_item">アイテム</param>
        /// <param name="i_versionValue">バージョン</param>
        /// <exception cref="CDtAccessDeniedException">アクセス権エラー</exception>
        /// <exception cref="CDtNotFoundException">指定したItemが記載されていない</exception>
        /// <exception cref="CDtDMSCabinetOrLibraryOpenErrorException">Library接続に問題がある</exception>
        /// <exception cref="CDtConnectionException">相手プロセスへ接続できない</exception>
        /// <exception cref="CDtCommunicationException">データ送受信時のエラーが発生した</exception>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [CDtApiIdAttribute("FAX", "21")]
        public void RestoreVersion(CDtItem i_item, string i_versionValue)
        {
            // Same sequence; the version value is forwarded as given.
            this.DoInitializeIfNotDone();
            this.Adaptee.CheckCabinetExists();
            this.Adaptee.RestoreVersion(CDtItemFaxFactory.CreateItemFax(i_item), i_versionValue);
        }

        /// <summary>
        /// アイテムのチェックアウト状態を解除する。
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        /// <exception cref="CDtAccessDeniedException">アクセス権エラー</exception>
        /// <exception cref="CDtNotFoundException">指定したItemが記載されていない</exception>
        /// <exception cref="CDtDMSCabinetOrLibraryOpenErrorException">Library接続に問題がある</exception>
        /// <exception cref="CDtConnectionException">相手プロセスへ接続できない</exception>
        /// <exception cref="CDtCommunicationException">データ送受信時のエラーが発生した</exception>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [CDtApiIdAttribute("FAX", "19")]
        public void UndoCheckOut(CDtItem i_item)
        {
            // Same sequence as CheckOut, with the wrapped item forwarded.
            this.DoInitializeIfNotDone();
            this.Adaptee.CheckCabinetExists();
            this.Adaptee.UndoCheckOut(CDtItemFaxFactory.CreateItemFax(i_item));
        }

        /// <summary>
        /// Cabinetの登録プロパティを更新する。
        /// </summary>
        /// <param name="i_requestingProperties">要求プロパティ</param>
        /// <exception cref="CDtAccessDeniedException">アクセス権エラー</exception>
        /// <exception cref="CDtNotFoundException">指定したItemが記載されていない</exception>
        /// <exception cref="CDtAccessDeniedException">アクセス権エラー</exception>
        /// <exception cref="CDtConnectionException">相手プロセスへ接続できない</exception>
        /// <exception cref="CDtCommunicationException">データ送受信時のエラーが発生した</exception>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [CDtApiIdAttribute("FAX", "03")]
        public void UpdateCabinetProperties(IList<CDtItemProperty> i_requestingProperties)
        {
            // Same sequence; the property list is forwarded without wrapping or copying.
            this.DoInitializeIfNotDone();
            this.Adaptee.CheckCabinetExists();
            this.Adaptee.UpdateCabinetProperties(i_requestingProperties);
        }

        /// <summary>
        /// アイテムのプロパティを更新する。
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        /// <param name="i_properties">要求項目</param>
        /// <exception cref="CDtAccessDeniedException">アクセス権エラー</exception>
        /// <exception cref="CDtNotFoundException">指定したItemが記載されていない</exception>
        /// <exception cref="CDtDMSCabinetOrLibraryOpenErrorException">Library接続に問題がある</exception>
        /// <exception cref="CDtConnectionException">相手プロセスへ接続できない</exception>
        /// <exception cref="CDtCommunicationException">データ送受信時のエラーが発生した</exception>
        [CDtApiIdAttribute("FAX", "09")]
        public void UpdateItemProperties(CDtItem i_item, IList<CDtItemProperty> i_properties)
        {
            // Unlike most forwarding members, this one has no NoInlining attribute.
            this.DoInitializeIfNotDone();
            this.Adaptee.CheckCabinetExists();
            // The properties are written first, so the DB manager is notified only after the core
            // has finished without throwing.
            this.Adaptee.UpdateItemProperties(CDtItemFaxFactory.CreateItemFax(i_item), i_properties);

            // The notification runs only when the DB manager utility says it needs requests.
            // Otherwise the update stays local to the core.
            if(CDtDBManagerFaxUtility.NeedRequest())
            {
                // Sends an UpdateDocument message that carries the library key, path and type held
                // in the core's LibrarySetting. It passes the caller's original i_item rather than
                // the fax wrapper.
                CDtDBManagerFaxUtility.Request(this.Adaptee.LibrarySetting.LibraryKeyForDBManager,
                                               this.Adaptee.LibrarySetting.CabinetPath,
                                               this.Adaptee.LibrarySetting.LibraryTypeForDBManager,
                                               0,
                                               DtMessageType.UpdateDocument,
                                               i_item);
            }
        }

        /// <summary>
        /// アイテム(ドキュメント)をチェックインする。
        /// </summary>
        /// <param name="i_sourcePath">ドキュメント格納先ファイルパス</param>
        /// <param name="i_destItem">アップロード先アイテム</param>
        /// <param name="i_force">強制コピーの設定有無(上書き)</param>
        /// <param name="i_properties">アイテムの定義プロパティ</param>
        /// <exception cref="CDtAccessDeniedException">アクセス権エラー</exception>
        /// <exception cref="CDtNotFoundException">指定したItemが記載されていない</exception>
        /// <exception cref="CDtDMSCabinetOrLibraryOpenErrorException">Library接続に問題がある</exception>
        /// <exception cref="CDtBrokenFileException">壊れたファイルのため操作ができない</exception>
        /// <exception cref="CDtConnectionException">相手プロセスへ接続できない</exception>
        /// <exception cref="CDtCommunicationException">データ送受信時のエラーが発生した</exception>
        /// <remarks>
        /// i_forceはLocalCabinetProtocolではサポートしないhandler実装においては無視しても構わない
        /// </remarks>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [CDtApiIdAttribute("FAX", "15")]
        public void Upload(string i_sourcePath, CDtItem i_destItem, bool i_force, IList<CDtItemProperty> i_properties)
        {
            // Same initialize-then-check sequence before the upload is forwarded.
            this.DoInitializeIfNotDone();
            this.Adaptee.CheckCabinetExists();
            // The destination item is wrapped for the core, but the attribute step below works on
            // the original i_destItem.
            this.Adaptee.Upload(i_sourcePath, CDtItemFaxFactory.CreateItemFax(i_destItem), i_force, i_properties);
            // Runs only after the upload returns normally. If the core throws, the file's
            // attributes are left as they were.
            RemoveAttributes(i_destItem);
        }

		/// <summary>
		/// IDtProtocolHandlerDMSV2.Upload向けに、DesitinationItemから、表示用の.iwfのFileを特定し、読み取り専用・隠し・アーカイブ・システム属性を削除する
		/// </summary>
		internal static void RemoveAttributes(CDtItem i_destItem)
		{
			// Resolves the item's Location to an absolute file path. If that file is missing,
			// GetAttributes throws and the exception reaches Upload's caller.
			string absoluteFilePath = CDtItemTransfer.GetAbsoluteFilePath(i_destItem.Location);

			// The old value is kept so that the final comparison can skip a needless write.
			FileAttributes fileAttributesOld = System.IO.File.GetAttributes(absoluteFilePath);
			// Each step below XORs in a flag only when it is already set. Since XOR clears a bit
			// that is set, the step always removes the flag and never adds one.
			FileAttributes fileAttributesNew = fileAttributesOld;

			// 付いている属性のみをXORで落とす。
			fileAttributesNew = fileAttributesNew ^ ((fileAttributesOld & FileAttributes.ReadOnly) > 0 ? FileAttributes.ReadOnly : 0);
			// システムやアーカイブ等の、他の属性にも同じようなことをする。
			fileAttributesNew = fileAttributesNew ^ ((fileAttributesOld & FileAttributes.Archive) > 0 ? FileAttributes.Archive : 0);
			// Example: ReadOnly | Hidden | NotContentIndexed ends as NotContentIndexed after the
			// four steps. Flags other than these four are kept as they were.
			fileAttributesNew = fileAttributesNew ^ ((fileAttributesOld & FileAttributes.System) > 0 ? FileAttributes.System : 0);

			// Hidden is tested against the old value like the others. Testing the old value keeps
			// each step independent of the steps before it.
			fileAttributesNew = fileAttributesNew ^ ((fileAttributesOld & FileAttributes.Hidden) > 0 ? FileAttributes.Hidden : 0);

			// 属性が変わった場合のみ設定する。
			if (!fileAttributesNew.Equals(fileAttributesOld))
			{
				// Reached only when at least one of the four flags was set; otherwise the file is
				// not written to.
				System.IO.File.SetAttributes(absoluteFilePath, fileAttributesNew);
			}
			return;
		}
        #endregion

        #region IDtProtocolHandlerFax メンバ

        /// <summary>
        /// アイテムの所在情報から直接参照用のパスを返す。
        /// </summary>
        /// <param name="i_item">アイテム</param>
        /// <exception cref="CDtAccessDeniedException">アクセス権エラー</exception>
        /// <exception cref="CDtNotFoundException">指定したItemが記載されていない</exception>
        /// <exception cref="CDtNotSupportedException">directreferenceに対応してないライブラリ</exception>
        /// <exception cref="CDtDMSCabinetOrLibraryOpenErrorException">Library接続に問題がある</exception>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [CDtApiIdAttribute("FAX", "33")]
        public string GetDirectReferencePath(CDtItem i_item)
        {
            // Initialization is needed only for the cabinet check, because the path itself comes
            // from a static core method.
            this.DoInitializeIfNotDone();
            this.Adaptee.CheckCabinetExists();
            // The result depends only on the wrapped item, not on this instance's core state.
            return CDtProtocolHandlerFaxCore.GetDirectReferencePath(CDtItemFaxFactory.CreateItemFax(i_item));
        }

        #endregion

        #region IDtProtocolHandlerDMSV310 メンバ
        /// <summary>
        /// 名前制限を文字列で返す。(BUG7490)
        /// 改行区切りのリストを返す。リストは正規表現で指定解釈すること。
        /// 半角空白 \x20, NUL\x0, CR \x0d, LF \x0aのみ許可の場合、「^(\x20|\x00|\x0d|\x0a)+$」
        /// GetNameRestrictが返す文字列は以下の通り。</br>
        /// -----
        /// ^(\x20|\x00|\x0d|\x0a)+$
        /// """[:/*'?.;#]"""
        /// -----
        /// (1)～(2)の正規表現でそれぞれ違うやり方でCheckする。</br>
        /// (1)FolderName or DocumentName用</br>
        /// (2)FolderPath用</br>
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [CDtApiIdAttribute("FAX", "35")]
        public string GetNameRestrict()
        {
            // Neither initializes nor checks the cabinet, so it works before CabinetPath is set or
            // when the cabinet is missing.
            return CDtNameRestricts.GetRestrictsString();
        }

        /// <summary>
        /// 指定したアイテムが削除可能かどうかを判定する。
        /// アイテムが削除できる場合はtrue、削除できない場合はfalseを返す。
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        /// <returns>削除できるアイテムがtrue、そうでなければfalse</returns>
        /// <exception cref="CDtAccessDeniedException">アクセス権エラー</exception>
        /// <exception cref="CDtNotFoundException">指定したItemが記載されていない</exception>
        /// <exception cref="CDtDMSCabinetOrLibraryOpenErrorException">Library接続に問題がある</exception>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [CDtApiIdAttribute("FAX", "36")]
        public bool CanRemove(CDtItem i_item)
        {
            // Same initialize-then-check sequence as the other forwarding members.
            this.DoInitializeIfNotDone();
            this.Adaptee.CheckCabinetExists();
            // Passes i_item to the core as given, without the CreateItemFax wrapping that the
            // other item members use.
            return this.Adaptee.CanRemove(i_item);
        }

        /// <summary>
        /// Checks that the cabinet directory is reachable, then registers the library with the DB
        /// manager when it wants requests. Directory problems throw CDtDMSNotFoundException; DB
        /// manager problems are only logged, so Connect still returns normally.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [CDtApiIdAttribute("FAX", "38")]
        public void Connect()
        {
            this.DoInitializeIfNotDone();
            this.Adaptee.CheckCabinetExists();
			// The absolute cabinet path is used both for the directory test and as the library
			// path sent to the DB manager.
			string fullname = CDtItemTransfer.GetAbsoluteFilePath(this.CabinetPath);
            // Directory.Exists also returns false on an access failure. The GetFiles call below
            // separates the two cases so the exception can carry the underlying cause.
            if (Directory.Exists(fullname) == false)
            {
                try
                {
                    // exist ok, throw DirectoryNotFoundException
                    Directory.GetFiles(fullname);
                }
                catch (DirectoryNotFoundException de)
                {
                    // Keeps the DirectoryNotFoundException as the inner exception.
                    throw CDtDMSNotFoundException.NewInstance("directory not found.", de);
                }
                catch (System.Exception e)
                {
                    // Other failures, such as access errors, are logged before being rethrown as
                    // not-found.
                    s_logger.LogErrorException(e);
					throw CDtDMSNotFoundException.NewInstance("New Msg will be examined if this is outputted", e);
                }
                // Reached only when Exists said false but GetFiles succeeded. The call still
                // fails, so this branch cannot fall through to the DB manager step.
                throw CDtDMSNotFoundException.NewInstance("Library root Not Access. GetFiles is succeed.");
            }

            // BUG:7085 (Fax固有LibraryKey発行)
            try
            {
                //LibraryKeyをLibrarySettingに保存しているので、Adapteeから取得して、DBManagerに渡す
                if (CDtDBManagerFaxUtility.NeedRequest())
                {
                    // The key is filled in only when the core's setting has none, so it is read
                    // from the cabinet once per LibrarySetting. A core rebuilt after a path change
                    // may need it read again.
                    if (string.IsNullOrEmpty(this.Adaptee.LibrarySetting.LibraryKeyForDBManager))
                    {
                        this.Adaptee.LibrarySetting.LibraryKeyForDBManager = CDtCabinetIwz.GetLibraryIdSetting(fullname, null);
                        // The library type is looked up by this assembly's file name. For an
                        // assembly named X, the name passed is "X.dll".
                        this.Adaptee.LibrarySetting.LibraryTypeForDBManager = DBManager.Utility.CDtDBManagerUtility.
                            GetLibType(Assembly.GetExecutingAssembly().GetName().Name + ".dll");
                    }
                    //BUG7531
                    if (!s_isNotifiedCabinetPath.Equals(fullname, StringComparison.OrdinalIgnoreCase))
                    {
                        // Registration runs only when the path differs, ignoring case, from the
                        // last one recorded in the static field. A second handler connecting to
                        // the same path therefore skips it.
                        CDtDBManagerFaxUtility.CreateLibrary(this.Adaptee.LibrarySetting.LibraryKeyForDBManager, fullname, this.Adaptee.LibrarySetting.LibraryTypeForDBManager);
                        CDtDBManagerFaxUtility.StartNotificationProviders(this.Adaptee.LibrarySetting.LibraryKeyForDBManager, fullname);
                        // Recorded only after both calls succeed. If either throws, the path stays
                        // unrecorded and the next Connect tries again.
                        s_isNotifiedCabinetPath = fullname;
                    }
                }
            }
            catch (System.Exception e)
            {
                // The exception is swallowed after logging, so the cabinet stays usable even when
                // the DB manager is unavailable.
                CDtLogging.LogError("DBManager Request Error (Connect): {0}", fullname);
                CDtLogging.LogErrorException(e);
            }

        }

        /// <summary>
        /// Does nothing. The core and the static notified path are left as they are, so a later
        /// call or Connect continues with the same state.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [CDtApiIdAttribute("FAX", "39")]
        public void Disconnect()
        {
        }

        #endregion

        #region IDtProtocolHandlerDMSV320部分 : Search関連拡張
        #region Search

        #region AttributeSearch
        /// <summary>
        /// io_cancel is accepted but not forwarded, so the core neither reads nor sets it on this
        /// path.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [CDtApiIdAttribute("FAX", "27")]
        public IList<CDtItem> AttributeSearch(
            CDtSearchCondition i_searchCondition,
            CDtItem i_folder,
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            int i_maxCount,
            ref string io_pagingKey,
            ref bool io_cancel)
        {
            // Same initialize-then-check sequence as the other forwarding members.
            this.DoInitializeIfNotDone();
            this.Adaptee.CheckCabinetExists();
            // The folder is wrapped for the core; io_pagingKey goes by ref, so paging state flows
            // back to the caller.
            return this.Adaptee.AttributeSearch(i_searchCondition,
                                                CDtItemFaxFactory.CreateItemFax(i_folder), 
                                                i_requestingProperties,
                                                i_thumbnailsRequest,
                                                i_maxCount, 
                                                ref io_pagingKey);

        }
        #endregion

        #region AttributeSearchDirectly

        /// <summary>
        /// Unlike AttributeSearch, this forwards io_cancel by ref, so the core can read and set it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [CDtApiIdAttribute("FAX", "28")]
        public IList<CDtItem> AttributeSearchDirectly(
            CDtSearchCondition i_searchCondition,
            CDtItem i_folder,
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            int i_maxCount,
            ref string io_pagingKey,
            ref bool io_cancel)
        {
            // Same initialize-then-check sequence before the search.
            this.DoInitializeIfNotDone();
            this.Adaptee.CheckCabinetExists();
            return this.Adaptee.AttributeSearchDirectly(i_searchCondition,
                                                        CDtItemFaxFactory.CreateItemFax(i_folder), 
                                                        i_requestingProperties,
                                                        i_thumbnailsRequest,
                                                        i_maxCount, 
                                                        ref io_pagingKey, 
                                                        ref io_cancel);

        }
        #endregion

        #region FullTextSearch

        /// <summary>
        /// io_cancel is accepted but not forwarded here either; only the paging key goes by ref.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [CDtApiIdAttribute("FAX", "29")]
        public IList<CDtItem> FullTextSearch(
            CDtSearchCondition i_searchCondition,
            CDtItem i_folder,
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            int i_maxCount,
            ref string io_pagingKey,
            ref bool io_cancel)
        {
            // Same initialize-then-check sequence before the search.
            this.DoInitializeIfNotDone();
            this.Adaptee.CheckCabinetExists();
            return this.Adaptee.FullTextSearch(i_searchCondition,
                                               CDtItemFaxFactory.CreateItemFax(i_folder), 
                                               i_requestingProperties,
                                               i_thumbnailsRequest,
                                               i_maxCount,
                                               ref io_pagingKey);

        }
        #endregion

        #region SimpleSearch

        /// <summary>
        /// This API id number is also used on CanRemove.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [CDtApiIdAttribute("FAX", "36")]
        public IList<CDtItem> SimpleSearch(
            CDtSearchCondition i_searchCondition,
            CDtItem i_folder,
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            int i_maxCount,
            ref string io_pagingKey,
            ref bool io_cancel)
        {
            // Same sequence; both io_pagingKey and io_cancel go to the core by ref.
            this.DoInitializeIfNotDone();
            this.Adaptee.CheckCabinetExists();
            return this.Adaptee.SimpleSearch(i_searchCondition,
                                             CDtItemFaxFactory.CreateItemFax(i_folder), 
                                             i_requestingProperties,
                                             i_thumbnailsRequest,
                                             i_maxCount,
                                             ref io_pagingKey,
                                             ref io_cancel);
        }
        #endregion

        #region GetSearchCapability
        /// <summary>
        /// Search Capabilityを返すAPI <br/>
        /// </summary>
        /// <returns>Search Capabilityを文字列化したもの</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [CDtApiIdAttribute("FAX", "31")]
        public string GetSearchCapability()
        {
            // The core returns a dictionary, and the interface result is its XML text produced by
            // serialize.
            this.DoInitializeIfNotDone();
            this.Adaptee.CheckCabinetExists();
            // Any serializer exception from serialize reaches the caller unchanged.
            return serialize(this.Adaptee.GetSearchCapability());
        }

        #endregion



        /// <summary>
        /// CDtXmlSerializableDictionaryをserializeする(だけ)の処理のメソッド <br/>
        /// </summary>
        /// <param name="dic">Xml Serializableな辞書オブジェクト</param>
        /// <returns></returns>
        private static string serialize(CDtXmlSerializableDictionary dic)
        {
            // Assigned only inside the using block, so an exception before that point skips the
            // return.
            string re;
            // Builds a new serializer for the dictionary type on each call.
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(CDtXmlSerializableDictionary));
            // The StreamReader takes over the memoryStream; it is closed here only if that did not happen
            MemoryStream memoryStream = null;
            // The finally block must not close a stream that the reader already owns, which is why
            // memoryStream is set to null once the reader is created.
            try
            {
                memoryStream = new MemoryStream();
                // The XmlWriter writes into the memory stream; the text is read back from that
                // stream afterwards.
                xmlSerializer.Serialize(XmlWriter.Create(memoryStream), dic);
                memoryStream.Flush();
                // Rewinding is required. Without it, the reader would start at the end of the
                // written data and ReadToEnd would return an empty string.
                memoryStream.Seek(0, SeekOrigin.Begin);
                using (StreamReader streamReader = new StreamReader(memoryStream))
                {
                    // From here the reader owns the stream, and disposing the reader closes it.
                    memoryStream = null;
                    // StreamReader detects a byte-order mark by default, so a leading BOM written
                    // by the XmlWriter is not included in the returned string.
                    re = streamReader.ReadToEnd();
                    streamReader.Close();
                }
            }
            finally
            {
                // Non-null only when an exception happened before the reader took over the stream.
                if (memoryStream != null)
                {
                    memoryStream.Close();
                    memoryStream.Dispose();
                }
            }

            // The full XML document as text, including its declaration if the writer emitted one.
            return re;
        }




        #endregion
        #endregion

        /// <summary>
        /// The item is ignored; the call always ends in the not-implemented exception thrown by the
        /// parameterless overload.
        /// </summary>
        public void DeleteRecycleBinItemsAll(CDtItem i_item)
        {
            DeleteRecycleBinItemsAll();
        }

        /// <summary>
        /// The item is ignored; the result is the same as the parameterless overload for this
        /// handler's cabinet.
        /// </summary>
        public CDtCabinetCapability GetCabinetCapability(CDtItem i_item)
        {
            return GetCabinetCapability();
        }

        /// <summary>
        /// The item is ignored; cabinet properties come from this handler's own CabinetPath.
        /// </summary>
        public IList<CDtItemProperty> GetCabinetProperties(CDtItem i_item)
        {
            return this.GetCabinetProperties();
        }

        /// <summary>
        /// The item is ignored; the parameterless overload does the initialize-and-check work.
        /// </summary>
        public IList<CDtItemProperty> GetExtensionItemProperties(CDtItem i_item)
        {
            return GetExtensionItemProperties();
        }

        /// <summary>
        /// The item is ignored; the definitions come from the parameterless overload.
        /// </summary>
        public CDtCabinetItemPropertyDefinition GetItemPropertyDefinitions(CDtItem i_item )
        {
            return GetItemPropertyDefinitions();
        }

        /// <summary>
        /// Needs no initialization and returns the constant even when no cabinet is set.
        /// </summary>
        public string GetPluginVersion()
        {
            return ADDIN_PLUGIN_VERSION;
        }

		/// <summary>
		/// i_option is not forwarded; only the path, filter and handler reach the core.
		/// </summary>
		[CDtApiIdAttribute("FAX", "40")]
		public void AddFileSystemWatcher(string i_path, System.IO.NotifyFilters i_notifyFilter, EventHandler<CDtFileSystemEventArgs> i_eventHandler, DtFileSystemWatcherOption i_option)
		{
			// Same initialize-then-check sequence as the other forwarding members.
			this.DoInitializeIfNotDone();
            this.Adaptee.CheckCabinetExists();
			this.Adaptee.AddFileSystemWatcher(i_path, i_notifyFilter, i_eventHandler);
		}

		/// <summary>
		/// Same sequence; the watcher for the given path is removed inside the core.
		/// </summary>
		[CDtApiIdAttribute("FAX", "41")]
		public void RemoveFileSystemWatcher(string i_path)
		{
			this.DoInitializeIfNotDone();
            this.Adaptee.CheckCabinetExists();
			this.Adaptee.RemoveFileSystemWatcher(i_path);
		}

		/// <summary>
		/// Same sequence; all of the core's watchers are cleared.
		/// </summary>
		[CDtApiIdAttribute("FAX", "42")]
		public void ClearFileSystemWatcher()
		{
			this.DoInitializeIfNotDone();
            this.Adaptee.CheckCabinetExists();
			this.Adaptee.ClearFileSystemWatcher();
		}

		[CDtApiIdAttribute("FAX", "43")]
		public IList<string> GetFileSystemWatcherPathList()
		{
			// Unlike the other forwarding members, this reads Adaptee without the cabinet
			// check.
			this.DoInitializeIfNotDone();
			// A core built here starts with no watchers, so right after a CabinetPath change this
			// list holds nothing registered before the change.
			return this.Adaptee.GetFileSystemWatcherPathList();
		}

		/// <summary>
		/// Always false, whichever handler or option is passed.
		/// </summary>
		[CDtApiIdAttribute("FAX", "44")]
		public bool CanUseExtensionFunction(IDtProtocolHandler i_protocolHandler, object i_option)
		{
			return false;
		}

		/// <summary>
		/// Throws regardless of the arguments or the cabinet state.
		/// </summary>
		[CDtApiIdAttribute("FAX", "45")]
		public void ExtensionMove(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, object i_option)
		{
			throw CDtDMSNotImplementedException.NewInstance(
				"IIDMS(Local Cabinet ProtocolHandler) doesn't support this method.");
		}

		/// <summary>
		/// Throws regardless of the arguments or the cabinet state.
		/// </summary>
		[CDtApiIdAttribute("FAX", "46")]
		public void ExtensionCopy(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, object i_option)
		{
			throw CDtDMSNotImplementedException.NewInstance(
				"IIDMS(Local Cabinet ProtocolHandler) doesn't support this method.");
		}

	    /// <summary>
		/// Group By検索
		/// 
		/// </summary>
		/// <param name="i_searchCondition"> 検索条件 </param>
		/// <param name="i_item"> 検索を行うfolder または cabinet</param>
		/// <param name="i_maxCount"> 最大取得結果数</param>
		/// <returns></returns>
		/// <exception cref="CDtDMSInvalidArgumentException">引数が不正</exception>
		public IList<CDtGroupByItem> GroupBySearch(
			CDtSearchCondition i_searchCondition,
            CDtItem i_item,
			int i_maxCount)
		{
			#region value check
            // The region label says value check, but the only checks here are initialization and
            // cabinet existence; arguments are not validated in this class.
            this.DoInitializeIfNotDone();
		    this.Adaptee.CheckCabinetExists();
            #endregion

			#region search exe
			// The item is wrapped like the other search targets; any argument error comes from the
			// core.
			return this.Adaptee.GroupBySearch(i_searchCondition, CDtItemFaxFactory.CreateItemFax(i_item), i_maxCount);
			#endregion
		}
    }
}
