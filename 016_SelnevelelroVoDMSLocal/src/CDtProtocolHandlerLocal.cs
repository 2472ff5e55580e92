/*
 * Adapts the generic DMS protocol-handler interfaces to a local-folder cabinet by delegating
 * almost every call to a lazily built CDtProtocolHandlerLocalFileSystem held in Adaptee. A typical
 * operation first runs DoInitializeIfNotDone. That method creates and configures the adaptee from
 * CabinetPath, AuthObject and the static limit-break flag, either the first time or after
 * CabinetPath changes. The operation then calls Adaptee.CheckCabinetExists, converts incoming
 * CDtItem arguments with CDtItemLocalFactory.CreateItemLocal, and forwards the call. Newer
 * interface overloads mostly drop their extra arguments and route to older members. Cross-cabinet
 * extension moves and copies, and the root-path InnerCopy and InnerMove variants, throw a
 * not-implemented exception. The logger and the limit-break bits are static, set once by the
 * static constructor and shared by every instance.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Local;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Utility;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Serialization;

namespace Selnevel.elroVo.DMS.Local
{
    /// <summary>
    /// プロトコルハンドラ(ローカルキャビネット用)
    /// </summary>
    public class CDtProtocolHandlerLocal :
        IDtProtocolHandlerDMSV420
        , IDtProtocolHandlerDMSV400
        , IDtProtocolHandlerDMSV340
        , IDtProtocolHandlerDMSV320
        , IDtProtocolHandlerDMSV310
        , IDtProtocolHandlerDMS
    {
        #region Fields

        /// <summary>
        /// GetPluginVersion returns this value unchanged, and that is the only place the class
        /// reads it.
        /// </summary>
        private const string ADDIN_PLUGIN_VERSION = "3.2.1.0";

        /// <summary>
        /// Starts empty. DoInitializeIfNotDone copies whatever value is current into a new adaptee,
        /// so an empty path reaches the adaptee if an operation runs before CabinetPath is
        /// assigned.
        /// </summary>
        private string m_cabinetPath = string.Empty;
        /// <summary>
        /// Backing store for RecycleBinUsed; within this class it is only read and written through
        /// that property.
        /// </summary>
        private int m_recycleBinUsed;

        /// <summary>
        /// Starts as a fresh object, so AuthObject is non-null until a caller assigns something
        /// else. A newly built adaptee receives whatever value is held here.
        /// </summary>
        private object m_authObj = new object();

        /// <summary>
        /// False until DoInitializeIfNotDone builds an adaptee, and set back to false by the
        /// CabinetPath setter. While it is false, the next delegating call replaces Adaptee with a
        /// new instance.
        /// </summary>
        private bool m_isInitialized;

        /// <summary>
        /// Assigned in the static constructor before setLimitBreak runs, because setLimitBreak
        /// writes through this logger.
        /// </summary>
        private static CIwLogger s_logger;
        /// <summary>
        /// Bit flags read from CDtLimitBreak once, when the type is first used.
        /// RemoteQueryGuardBreak tests the bit with value 1 and IsIwuHiddenBreak tests the bit with
        /// value 4.
        /// </summary>
        private static uint s_limitBreak;

        #endregion

        #region Constructors
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtProtocolHandlerLocal()
        {
        }

        /// <summary>
        /// Runs once before the first use of the type. setLogger must come first, since
        /// setLimitBreak logs through s_logger, which would otherwise still be null.
        /// </summary>
        static CDtProtocolHandlerLocal()
        {
            setLogger();
            setLimitBreak();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Every delegating operation goes through this object. DoInitializeIfNotDone overwrites it
        /// whenever m_isInitialized is false, so a value assigned here elsewhere in the assembly
        /// survives only if the flag is already true. Assigning it does not change the flag.
        /// </summary>
        internal CDtProtocolHandlerLocalFileSystem Adaptee
        {
            get;
            set;
        }

        /// <summary>キャビネットパス</summary>
        public string CabinetPath
        {
            get { return m_cabinetPath; }
            set
            {
                m_cabinetPath = value;
                // Changing the path clears the flag so that the next operation builds a fresh
                // adaptee for the new path. Until then the old Adaptee stays in place.
                m_isInitialized = false;
            }
        }

        /// <summary>認証情報</summary>
        public object AuthObject 
        {
            get { return m_authObj; }
            set 
            {
                // The stored value is what DoInitializeIfNotDone hands to any adaptee it builds
                // later.
                m_authObj = value;
                // An already built adaptee is updated in place, so it sees the new credentials
                // without a rebuild. When no adaptee exists yet, the stored value is picked up at
                // initialization instead.
                if (Adaptee != null)
                {
                    Adaptee.AuthObject = value;
                }
            }
        }

        /// <summary>
        /// キャビネットに接続する時のモード
        /// </summary>
        public int Mode { get; set; }

        /// <summary>
        /// ごみ箱
        /// </summary>
        public int RecycleBinUsed
        {
            get { return m_recycleBinUsed; }
            set { m_recycleBinUsed = value; }
        }

        #endregion

        #region private Function

        /// <summary>
        /// 必要であれば初期化を行う
        /// </summary>
        private void DoInitializeIfNotDone()
        {
            // The first delegating call, or the first one after CabinetPath changes, builds a new
            // adaptee; later calls reuse it unchanged.
            if (!m_isInitialized)
            {
                // A new instance is created rather than the old one being reconfigured, so nothing
                // the previous adaptee held carries over to the new path.
                Adaptee = new CDtProtocolHandlerLocalFileSystem();
                // Copies the static limit-break bit at build time. s_limitBreak is set only in the
                // static constructor, so every adaptee built by any instance receives the same
                // value.
                Adaptee.RemoteQueryGuardBreak = RemoteQueryGuardBreak;
                Adaptee.CabinetPath = CabinetPath;
                // Later AuthObject changes reach this adaptee through the AuthObject setter rather
                // than through a rebuild.
                Adaptee.AuthObject = AuthObject;

                // Set only after every property has been assigned. If the constructor or a setter
                // throws, the flag stays false and the next call retries the whole setup.
                m_isInitialized = true;
            }
        }

        #endregion

        #region IDtProtocolHandler

        /// <summary> アイテムを登録します。</summary>
        /// <param name="i_item">登録するアイテム</param>
        /// <param name="i_versionType">バージョンタイプ</param>
        /// <param name="i_checkinComment">チェックインコメント</param>
        /// <exception cref="CDtDMSException">アイテムの登録に失敗した場合</exception>
        /// <returns>チェックイン後のアイテム</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "17")]
        public CDtItem CheckIn(CDtItem i_item, int i_versionType, string i_checkinComment)
        {
            // Ensures Adaptee exists and matches the current CabinetPath before the next line
            // dereferences it.
            DoInitializeIfNotDone();
            // Runs before the item is converted or any work is forwarded. The same two-step
            // preamble of initialization and cabinet check opens most operations below.
            Adaptee.CheckCabinetExists();

            // The int version type is cast to DtVersionType without a range check here. The
            // returned item is whatever the adaptee produces for the converted local item.
            return Adaptee.CheckIn(CDtItemLocalFactory.CreateItemLocal(i_item), (DtVersionType)i_versionType, i_checkinComment);
        }

        /// <summary> アイテムをチェックアウトする</summary>
        /// <param name="i_item">チェックアウトするアイテム</param>
        /// <exception cref="CDtDMSException">アイテムのチェックアウトに失敗した場合</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "18")]
        public void CheckOut(CDtItem i_item)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            // The adaptee receives the local item built by the factory rather than the caller's
            // CDtItem instance.
            Adaptee.CheckOut(CDtItemLocalFactory.CreateItemLocal(i_item));
        }

        /// <summary> フォルダを作成する</summary>
        /// <param name="i_newItem">作成するフォルダ(ロケーション情報を含む)</param>
        /// <exception cref="CDtDMSException">フォルダの作成に失敗した場合</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "10")]
        public void CreateFolder(CDtItem i_newItem)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            Adaptee.CreateFolder(CDtItemLocalFactory.CreateItemLocal(i_newItem));
        }

        /// <summary> アイテムを削除する</summary>
        /// <param name="i_item">削除するアイテム</param>
        /// <param name="i_force">強制削除 true=する false=しない</param>
        /// <exception cref="CDtDMSException">アイテムの削除に失敗した場合</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "11")]
        public void Delete(CDtItem i_item, bool i_force, int i_RecycleBinOperation)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            // The int recycle-bin operation is cast to DtRecycleBinOperation. RecycleBinUsed is
            // not consulted, so this argument alone selects the recycle-bin behavior passed on.
            Adaptee.Delete(CDtItemLocalFactory.CreateItemLocal(i_item), i_force, (DtRecycleBinOperation)i_RecycleBinOperation);
        }

        /// <summary> リサイクルビンから指定したアイテムを削除する</summary>
        /// <param name="i_deleteItems">リサイクルビンから削除するアイテムのリスト</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "25")]
        public void DeleteRecycleBinItems(IList<CDtRecycleBinItem> i_deleteItems)
        {
            // The list is forwarded as given, so an empty list reaches the adaptee and the outcome
            // is decided there.
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            // Recycle-bin entries pass through without factory conversion, unlike the CDtItem
            // arguments elsewhere in the class.
            Adaptee.DeleteRecycleBinItems(i_deleteItems);

        }

        /// <summary> リサイクルビンのアイテムを全て削除する</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "26")]
        public void DeleteRecycleBinItemsAll()
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            Adaptee.DeleteRecycleBinItemsAll();
        }

        /// <summary> アイテムをダウンロードする</summary>
        /// <param name="i_sourceItem">アイテム情報</param>
        /// <param name="i_destPath">ダウンロード先のパス</param>
        /// <param name="i_force">上書きするかどうか</param>
        /// <exception cref="CDtDMSException">アイテムのダウンロードに失敗した場合</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "16")]
        public void Download(CDtItem i_sourceItem, string i_destPath, bool i_force)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            // The destination path and the overwrite flag pass through untouched, so overwrite
            // handling belongs entirely to the adaptee.
            Adaptee.Download(CDtItemLocalFactory.CreateItemLocal(i_sourceItem), i_destPath, i_force);
        }

        /// <summary> 指定したバージョンをダウンロードする</summary>
        /// <param name="i_item">元アイテム</param>
        /// <param name="i_destPath">ダウンロード先のパス</param>
        /// <param name="i_versionValue">バージョン番号</param>
        /// <param name="i_force">上書きするかどうか</param>
        /// <exception cref="CDtDMSException">アイテムのダウンロードに失敗した場合</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "22")]
        public void DownloadVersion(CDtItem i_item, string i_destPath, string i_versionValue, bool i_force)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            // The version is identified by its string value, which is passed through without any
            // parsing here.
            Adaptee.DownloadVersion(CDtItemLocalFactory.CreateItemLocal(i_item), i_destPath, i_versionValue, i_force);
        }

        /// <summary> このキャビネットの持ちうる機能を取得する</summary>
        /// <exception cref="CDtDMSException">機能把握情報の取得に失敗した場合</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "01")]
        public CDtCabinetCapability GetCabinetCapability()
        {
            // Even this read-only query builds the adaptee and checks the cabinet before
            // answering.
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            return Adaptee.GetCabinetCapability();
        }

        /// <summary> キャビネットの情報を取得する</summary>
        /// <exception cref="CDtDMSException">キャビネット情報の取得に失敗した場合</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "02")]
        public IList<CDtItemProperty> GetCabinetProperties()
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            return Adaptee.GetCabinetProperties();
        }

        /// <summary> アイテムの拡張プロパティを取得する</summary>
        /// <exception cref="CDtDMSException">拡張プロパティの取得に失敗した場合</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "05")]
        public IList<CDtItemProperty> GetExtensionItemProperties()
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            return Adaptee.GetExtensionItemProperties();
        }

        /// <summary> フォルダに配置されているアイテム一覧を取得する</summary>
        /// <param name="i_folder">フォルダ</param>
        /// <param name="i_requestingProperties">リクエストプロパティ</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得リクエスト</param>
        /// <param name="i_maxCount">最大取得件数</param>
        /// <param name="io_pagingKey">ページングキー</param>
        /// <exception cref="CDtDMSException">アイテムの一覧の取得に失敗した場合</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "06")]
        public IList<CDtItem> GetItemList(CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            // io_pagingKey is passed by reference, so the key the adaptee updates flows straight
            // back to the caller for the next page request.
            return Adaptee.GetItemList(CDtItemLocalFactory.CreateItemLocal(i_folder), i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey);
        }

        /// <summary> 指定したアイテムのプロパティ(複数)を取得する</summary>
        /// <param name="i_requestingProperties">リクエストプロパティ一覧</param>
        /// <param name="i_thumbnailsRequest">サムネイルリクエスト</param>
        /// <param name="i_item">アイテム</param>
        /// <exception cref="CDtDMSException">アイテムのプロパティの取得に失敗した場合</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "07")]
        public IList<CDtItemProperty> GetItemProperties(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtItem i_item)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            // The requested properties and thumbnail request come first and the converted item
            // comes last, which matches the adaptee's parameter order rather than GetItemList's.
            return Adaptee.GetItemProperties(i_requestingProperties, i_thumbnailsRequest, CDtItemLocalFactory.CreateItemLocal(i_item));
        }

        /// <summary> 指定したアイテムを取得する</summary>
        /// <param name="i_requestingProperties">リクエストプロパティ一覧</param>
        /// <param name="i_thumbnailsRequest">サムネイルリクエスト</param>
        /// <param name="i_item">アイテム</param>
        /// <exception cref="CDtDMSException">アイテムの取得に失敗した場合</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "08")]
        public CDtItem GetItem(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtItem i_item)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            return Adaptee.GetItem(i_requestingProperties, i_thumbnailsRequest, CDtItemLocalFactory.CreateItemLocal(i_item));
        }

        /// <summary> アイテムのプロパティ定義を取得する</summary>
        /// <exception cref="CDtDMSException">プロパティ定義の取得に失敗した場合</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "04")]
        public CDtCabinetItemPropertyDefinition GetItemPropertyDefinitions()
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            return Adaptee.GetItemPropertyDefinitions();
        }

        /// <summary> リサイクルビンから対象アイテム一覧を取得する </summary>
        /// <param name="i_maxCount"> 取得する最大アイテム数 </param>
        /// <param name="io_pagingKey"> ページング </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "23")]
        public IList<CDtRecycleBinItem> GetRecycleBinItemList(int i_maxCount, ref string io_pagingKey)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            // Uses the same by-reference paging as GetItemList but takes no folder, so the listing
            // covers the whole recycle bin.
            return Adaptee.GetRecycleBinItemList(i_maxCount, ref io_pagingKey);
        }

        /// <summary>指定したアイテムのバージョン情報のリストを取得する</summary>
        /// <param name="i_item">対象アイテム</param>
        /// <returns>アイテムのバージョン情報のリスト</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "20")]
        public IList<CDtHistoryInfo> GetVersions(CDtItem i_item)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            return Adaptee.GetVersions(CDtItemLocalFactory.CreateItemLocal(i_item));
        }

        /// <summary>指定したアイテムをコピーする</summary>
        /// <param name="i_sourceItem">コピー元アイテム情報</param>
        /// <param name="i_destItem">コピー先アイテム情報</param>
        /// <param name="i_force">上書きするかどうか</param>
        /// <remarks>キャビネットが一致しているかは上位で実施している事を前提とする。</remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "14")]
        public void InnerCopy(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            // The source and destination are each converted with their own factory call before
            // both are handed to the adaptee.
            Adaptee.InnerCopy(CDtItemLocalFactory.CreateItemLocal(i_sourceItem), CDtItemLocalFactory.CreateItemLocal(i_destItem), i_force);
        }

        /// <summary>指定したアイテムをコピーする</summary>
        /// <param name="i_sourceItem">コピー元アイテム情報</param>
        /// <param name="i_destItem">コピー先アイテム情報</param>
        /// <param name="i_force">上書きするかどうか</param>
        /// <param name="i_rootPath">キャビネットルート相対パス</param>
        /// <param name="i_properties">プロパティリスト</param>
        /// <remarks>本アドインではサポートしない。</remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "51")]
        public void InnerCopy(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, string i_rootPath, IList<CDtItemProperty> i_properties)
        {
            // Throws before DoInitializeIfNotDone runs, so calling this overload never builds an
            // adaptee or checks the cabinet.
            throw CDtDMSNotImplementedException.NewInstance("IIDMS(Local Cabinet ProtocolHandler) doesn't support this method.");
        }

        /// <summary>指定したアイテムを移動する</summary>
        /// <param name="i_sourceItem">移動元アイテム情報</param>
        /// <param name="i_destItem">移動先アイテム情報</param>
        /// <param name="i_force">上書きするかどうか</param>
        /// <exception cref="CDtDMSException">アイテムの移動に失敗した場合</exception>
        /// <remarks>キャビネットが一致しているかは上位で実施している事を前提とする。</remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "13")]
        public void InnerMove(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            Adaptee.InnerMove(CDtItemLocalFactory.CreateItemLocal(i_sourceItem), CDtItemLocalFactory.CreateItemLocal(i_destItem), i_force);
        }

        /// <summary>指定したアイテムを移動する</summary>
        /// <param name="i_sourceItem">移動元アイテム情報</param>
        /// <param name="i_destItem">移動先アイテム情報</param>
        /// <param name="i_force">上書きするかどうか</param>
        /// <param name="i_rootPath">キャビネットルート相対パス</param>
        /// <param name="i_properties">プロパティリスト</param>
        /// <remarks>本アドインではサポートしない。</remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "50")]
        public void InnerMove(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, string i_rootPath, IList<CDtItemProperty> i_properties)
        {
            // As with the root-path InnerCopy overload, nothing is initialized or checked before
            // the exception is thrown.
            throw CDtDMSNotImplementedException.NewInstance("IIDMS(Local Cabinet ProtocolHandler) doesn't support this method.");
        }


        /// <summary> リサイクルビンからアイテムを移動し、復帰させる</summary>
        /// <param name="i_restoreItems">リサイクルビンから移動し、復帰させるアイテムのリスト</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "24")]
        public void RestoreRecycleBinItems(IList<CDtRecycleBinItem> i_restoreItems)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            Adaptee.RestoreRecycleBinItems(i_restoreItems);
        }

        /// <summary>指定したアイテムを指定バージョンに戻す</summary>
        /// <param name="i_item">バージョンを戻すアイテム</param>
        /// <param name="i_versionValue">復帰バージョン</param>
        /// <exception cref="CDtDMSException">アイテムのバージョン復元に失敗した場合</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "21")]
        public void RestoreVersion(CDtItem i_item, string i_versionValue)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            Adaptee.RestoreVersion(CDtItemLocalFactory.CreateItemLocal(i_item), i_versionValue);
        }

        /// <summary>指定したアイテムのチェックアウトを取消す</summary>
        /// <param name="i_item">対象アイテム</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "19")]
        public void UndoCheckOut(CDtItem i_item)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            Adaptee.UndoCheckOut(CDtItemLocalFactory.CreateItemLocal(i_item));
        }

        /// <summary>キャビネットのプロパティを更新する</summary>
        /// <param name="i_requestingProperties">プロパティ</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "03")]
        public void UpdateCabinetProperties(IList<CDtItemProperty> i_requestingProperties)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            // Cabinet-level properties take no item, so no factory conversion happens here.
            Adaptee.UpdateCabinetProperties(i_requestingProperties);
        }

        /// <summary>指定したアイテムのプロパティを更新する</summary>
        /// <param name="i_item">プロパティを更新するアイテム</param>
        /// <param name="i_properties">プロパティ</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "09")]
        public void UpdateItemProperties(CDtItem i_item, IList<CDtItemProperty> i_properties)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            Adaptee.UpdateItemProperties(CDtItemLocalFactory.CreateItemLocal(i_item), i_properties);
        }

        /// <summary> アイテムをアップロード</summary>
        /// <param name="i_sourcePath">アップロード元のパス</param>
        /// <param name="i_destItem">アップロード先の情報</param>
        /// <param name="i_force">上書きするかどうか</param>
        /// <param name="i_properties">プロパティ</param>
        /// <exception cref="CDtDMSException">アイテムのアップロードに失敗した場合</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "15")]
        public void Upload(string i_sourcePath, CDtItem i_destItem, bool i_force, IList<CDtItemProperty> i_properties)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            // 手元にファイルを持っていて参照のみにした場合、手持ちのファイルと一緒に属性を吸ってしまうので属性を初期化する
            Adaptee.Upload(i_sourcePath, CDtItemLocalFactory.CreateItemLocal(i_destItem), i_force, i_properties);
            // Runs only after Upload returns, so the uploaded file is in place. If Upload throws,
            // its attributes are left as they were. The file is located through the caller's
            // i_destItem rather than the converted local item.
            RemoveAttributes(i_destItem);
        }

        /// <summary>
        /// Clears the Hidden, ReadOnly, Archive and System bits on the file at the item's location
        /// and keeps every other bit. For example, Hidden | ReadOnly | NotContentIndexed becomes
        /// NotContentIndexed; because that differs from the original, it is written back. A file
        /// carrying none of the four bits is left untouched. The location is first resolved to an
        /// absolute path, and File.GetAttributes throws if nothing exists at that path.
        /// </summary>
        internal static void RemoveAttributes(CDtItem i_destItem)
        {
            String fileName = CDtFileSystemUtility.GetAbsoluteFilePath(i_destItem.Location);
            FileAttributes fileDefaultAttributes = File.GetAttributes(fileName);
            // Each step masks off one bit with AND NOT. Bits that are already clear stay clear, so
            // the order of the four steps does not affect the result.
            FileAttributes fileNewAttributes = fileDefaultAttributes & ~FileAttributes.Hidden;
            fileNewAttributes = fileNewAttributes & ~FileAttributes.ReadOnly;
            fileNewAttributes = fileNewAttributes & ~FileAttributes.Archive;
            fileNewAttributes = fileNewAttributes & ~FileAttributes.System;

            // Comparing with the original value skips the write when none of the masked bits was
            // set.
            if (!fileNewAttributes.Equals(fileDefaultAttributes))
            {
                File.SetAttributes(fileName, fileNewAttributes);
            }
        }

        /// <summary>参照データパスを取得する。</summary>
        /// <param name="i_item">参照データを取得するアイテム</param>
        /// <returns>参照データパス</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "33")]
        public string GetDirectReferencePath(CDtItem i_item)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            // The path comes from a static method of the file-system class, so the adaptee
            // instance itself is not used. Initialization and the cabinet check still run first,
            // so the same cabinet check applies as for the other operations.
            return CDtProtocolHandlerLocalFileSystem.GetDirectReferencePath(CDtItemLocalFactory.CreateItemLocal(i_item));
        }

        #endregion

        #region IDtProtocolHandlerDMS002

        #region メソッド

        /// <summary>
        /// 制限している文字列を文字列表現として返す
        /// </summary>
        /// <returns>制限している文字列の文字列表現</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "35")]
        public string GetNameRestrict()
        {
            // Needs neither the adaptee nor the cabinet, so it answers even before CabinetPath is
            // set.
            return CDtNameRestricts.GetRestrictsString();
        }

        /// <summary>
        /// 指定したアイテムが消去可能なものかどうかを返す
        /// </summary>
        /// <param name="i_item">判定対象のアイテム</param>
        /// <returns><paramref name="i_item"/>が消去可能の場合true, そうでない場合false</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "36")]
        public bool CanRemove(CDtItem i_item)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            // The item is passed as given, without conversion through CDtItemLocalFactory.
            return Adaptee.CanRemove(i_item);
        }

        /// <summary>
        /// このアドインの持つキャビネットに接続する
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "38")]
        public void Connect()
        {
            // Connecting only means building the adaptee and checking that the cabinet exists; no
            // connection object is kept afterwards.
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
        }

        ///<summary>このアドインの持つキャビネットの回線を切断する。</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "39")]
        public void Disconnect()
        {
        }

        #endregion // メソッド

        #endregion // IDtProtocolHandlerDMS002

        #region IDtProtocolHandlerDMS003
        #region メソッド
        /// <summary>
        /// 指定したキャビネットの検館情報を元に属性検索を行う
        /// </summary>
        /// <param name="i_searchCondition">検索条件</param>
        /// <param name="i_folder">検索対象親フォルダ</param>
        /// <param name="i_requestingProperties">リクエストプロパティ</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得リクエスト</param>
        /// <param name="i_maxCount">最大取得件数</param>
        /// <param name="io_pagingKey">ページングキー</param>
        /// <param name="io_cancel">キャンセルフラグ true=キャンセルされた false=終了した</param>
        /// <returns>検索結果</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "27")]
        public IList<CDtItem> AttributeSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            // The adaptee overload used here takes only the paging key by reference.
            return Adaptee.AttributeSearch(i_searchCondition, CDtItemLocalFactory.CreateItemLocal(i_folder), i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey);

        }
        #endregion // メソッド
        #endregion // IDtProtocolHandlerDMS003

        #region IDtProtocolHandlerDMS004
        #region メソッド

        /// <summary>
        /// 指定したキャビネットの検館情報を元に属性検索(直接検索)を行う
        /// </summary>
        /// <param name="i_searchCondition">検索条件</param>
        /// <param name="i_folder">検索対象親フォルダ</param>
        /// <param name="i_requestingProperties">リクエストプロパティ</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得リクエスト</param>
        /// <param name="i_maxCount">最大取得件数</param>
        /// <param name="io_pagingKey">ページングキー</param>
        /// <param name="io_cancel">キャンセルフラグ true=キャンセルされた false=終了した</param>
        /// <returns>検索結果</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "28")]
        public IList<CDtItem> AttributeSearchDirectly(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            // Unlike AttributeSearch, the direct variant forwards both the paging key and the
            // cancel flag by reference, so the adaptee may change either one.
            return Adaptee.AttributeSearchDirectly(i_searchCondition, CDtItemLocalFactory.CreateItemLocal(i_folder), i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel);
        }

        #endregion // メソッド
        #endregion // IDtProtocolHandlerDMS004

        #region IDtProtocolHandlerDMS005

        #region メソッド

        /// <summary>
        /// 指定したキャビネットの検館情報を元に全文検索を行う
        /// </summary>
        /// <param name="i_searchCondition">検索条件</param>
        /// <param name="i_folder">検索対象親フォルダ</param>
        /// <param name="i_requestingProperties">リクエストプロパティ</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得リクエスト</param>
        /// <param name="i_maxCount">最大取得件数</param>
        /// <param name="io_pagingKey">ページングキー</param>
        /// <param name="io_cancel">キャンセルフラグ true=キャンセルされた false=終了した</param>
        /// <returns>検索結果</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "29")]
        public IList<CDtItem> FullTextSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            // As with AttributeSearch, only the paging key is forwarded by reference.
            return Adaptee.FullTextSearch(i_searchCondition, CDtItemLocalFactory.CreateItemLocal(i_folder), i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey);
        }

        /// <summary>
        /// 指定したキャビネットの検館情報を元に簡易検索を行う
        /// </summary>
        /// <param name="i_searchCondition">検索条件</param>
        /// <param name="i_folder">検索対象親フォルダ</param>
        /// <param name="i_requestingProperties">リクエストプロパティ</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得リクエスト</param>
        /// <param name="i_maxCount">最大取得件数</param>
        /// <param name="io_pagingKey">ページングキー</param>
        /// <param name="io_cancel">キャンセルフラグ true=キャンセルされた false=終了した</param>
        /// <returns>検索結果</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "36")]
        public IList<CDtItem> SimpleSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            // Both the paging key and the cancel flag go to the adaptee by reference.
            return Adaptee.SimpleSearch(i_searchCondition, CDtItemLocalFactory.CreateItemLocal(i_folder), i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel);
        }

        #endregion // メソッド

        #endregion // IDtProtocolHandlerDMS005

        #region IDtProtocolHandlerDMS006

        #region メソッド

        /// <summary>
        /// このアドインの検索機能を取得する
        /// </summary>
        /// <returns>検索機能(シリアライズ済み)</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "31")]
        public string GetSearchCapability()
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            // The adaptee returns a CDtXmlSerializableDictionary, and serialize turns it into the
            // XML string this interface returns.
            return serialize(Adaptee.GetSearchCapability());
        }

        #endregion // メソッド

        #endregion // IDtProtocolHandlerDMS006

        #region IDtProtocolHandlerDMS007

        #region メソッド

        /// <summary> リサイクルビンのアイテムを全て削除する</summary>
        public void DeleteRecycleBinItemsAll(CDtItem i_item)
        {
            // The item argument is ignored and the whole recycle bin is emptied. The parameterless
            // overload does its own initialization and cabinet check.
            DeleteRecycleBinItemsAll();
        }

        /// <summary> このキャビネットの持ちうる機能を取得する</summary>
        /// <exception cref="CDtDMSException">機能把握情報の取得に失敗した場合</exception>
        public CDtCabinetCapability GetCabinetCapability(CDtItem i_item)
        {
            // As in the other item-taking overloads in this region, the item does not select a
            // cabinet; the answer always refers to CabinetPath.
            return GetCabinetCapability();
        }

        /// <summary> キャビネットの情報を取得する</summary>
        /// <exception cref="CDtDMSException">キャビネット情報の取得に失敗した場合</exception>
        public IList<CDtItemProperty> GetCabinetProperties(CDtItem i_item)
        {
            // The item is ignored; the result is that of the parameterless overload.
            return GetCabinetProperties();
        }

        /// <summary> アイテムの拡張プロパティを取得する</summary>
        /// <exception cref="CDtDMSException">拡張プロパティの取得に失敗した場合</exception>
        public IList<CDtItemProperty> GetExtensionItemProperties(CDtItem i_item)
        {
            // The item is ignored; the result is that of the parameterless overload.
            return GetExtensionItemProperties();
        }

        /// <summary> アイテムのプロパティ定義を取得する</summary>
        /// <exception cref="CDtDMSException">プロパティ定義の取得に失敗した場合</exception>
        public CDtCabinetItemPropertyDefinition GetItemPropertyDefinitions(CDtItem i_item)
        {
            // The item is ignored; the result is that of the parameterless overload.
            return GetItemPropertyDefinitions();
        }

        /// <summary>プロバイダのバージョン情報を返す</summary>
        /// <returns> プロバイダのバージョン情報</returns>
        public string GetPluginVersion()
        {
            return ADDIN_PLUGIN_VERSION;
        }

        #endregion // メソッド

        #endregion // IDtProtocolHandlerDMS007

        #region IDtProtocolHandlerDMS008

        /// <summary>指定したパスにFileWatcherを追加する。</summary>
        /// <param name="i_path">フルパス名</param>
        /// <param name="i_notifyFilter">通知対象</param>
        /// <param name="i_eventHandler">CDtFileSystemEventArgsを引数に持つイベントハンドラ。</param>
        /// <param name="i_option">オプション</param>
        /// <remarks>アダプタの提供するプロトコルハンドラを通してのみ変更通知を受け取る事ができる。その他の手段での変更には対応しない。</remarks>
        [CDtApiId("DML", "40")]
        public void AddFileSystemWatcher(string i_path, NotifyFilters i_notifyFilter, EventHandler<CDtFileSystemEventArgs> i_eventHandler, DtFileSystemWatcherOption i_option)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            // i_option is not forwarded; only the path, the notify filter and the handler reach
            // the adaptee.
            Adaptee.AddFileSystemWatcher(i_path, i_notifyFilter, i_eventHandler);
        }

        /// <summary>指定したパスのFileWatcherを削除する。</summary>
        /// <param name="i_path">フルパス名</param>
        [CDtApiId("DML", "41")]
        public void RemoveFileSystemWatcher(string i_path)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            // The path is passed as given, so it must match the string used when the watcher was
            // added for the adaptee to find it.
            Adaptee.RemoveFileSystemWatcher(i_path);
        }

        /// <summary>全てのFileWatcherを削除する。</summary>
        [CDtApiId("DML", "42")]
        public void ClearFileSystemWatcher()
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            // Clears the watchers held by the current adaptee only; a replaced adaptee is no
            // longer reachable from here.
            Adaptee.ClearFileSystemWatcher();
        }

        /// <summary>登録しているパスのリストを渡す。</summary>
        /// <returns>パス一覧</returns>
        [CDtApiId("DML", "43")]
        public IList<string> GetFileSystemWatcherPathList()
        {
            // Unlike the other members, this does not check the cabinet.
            DoInitializeIfNotDone();
            return Adaptee.GetFileSystemWatcherPathList();
        }

        #endregion // IDtProtocolHandlerDMS008

        #region IDtProtocolHandlerDMS201

        /// <summary>
        /// 指定した方法による移動操作が可能かどうかを返す
        /// </summary>
        /// <param name="i_protocolHandler">自身と同じキャビネットにアクセスするための,自身以外のプロトコルハンドラ</param>
        /// <param name="i_option">実行できる操作の種別</param>
        /// <returns>複数キャビネットを跨いだ移動が可能な場合true, そうでない場合false</returns>
        [CDtApiId("DML", "44")]
        public bool CanUseExtensionFunction(IDtProtocolHandler i_protocolHandler, object i_option)
        {
            // Always false, which tells callers that no extension function may be used. This
            // agrees with ExtensionMove and ExtensionCopy, which throw.
            return false;
        }

        /// <summary>アイテムを移動する</summary>
        /// <param name="i_sourceItem">移動元アイテム</param>
        /// <param name="i_destItem">移動先アイテム</param>
        /// <param name="i_force">上書きするかどうか</param>
        /// <param name="i_option">オプション</param>
        /// <exception cref="CDtDMSException">アイテムの移動に失敗した場合</exception>
        [CDtApiId("DML", "45")]
        public void ExtensionMove(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, object i_option)
        {
            // 複数キャビネットを跨いだ移動操作はサポートしない
            throw CDtDMSNotImplementedException.NewInstance("IIDMS(Local Cabinet ProtocolHandler) doesn't support this method.");
        }

        /// <summary>アイテムをコピーする</summary>
        /// <param name="i_sourceItem">コピー元アイテム情報</param>
        /// <param name="i_destItem">コピー先アイテム情報</param>
        /// <param name="i_force">上書きするかどうか</param>
        /// <param name="i_option">オプション</param>
        /// <exception cref="CDtDMSException">アイテムのコピーに失敗した場合</exception>
        [CDtApiId("DML", "46")]
        public void ExtensionCopy(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, object i_option)
        {
            // 複数キャビネットを跨いだコピー操作はサポートしない
            throw CDtDMSNotImplementedException.NewInstance("IIDMS(Local Cabinet ProtocolHandler) doesn't support this method.");
        }

        #endregion

        #region IDtProtocolHandlerDMS202
        #region メソッド
        /// <summary>
        /// 指定したキャビネットの検館情報を元に属性検索を行う
        /// </summary>
        /// <param name="i_searchCondition">検索条件</param>
        /// <param name="i_folder">検索対象親フォルダ</param>
        /// <param name="i_requestingProperties">リクエストプロパティ</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得リクエスト</param>
        /// <param name="i_maxCount">最大取得件数</param>
        /// <param name="i_usedDB">DBを使用するか否かのフラグ。本アドインではフラグは無視される</param>
        /// <param name="io_pagingKey">ページングキー</param>
        /// <param name="io_cancel">キャンセルフラグ true=キャンセルされた false=終了した</param>
        /// <returns>検索結果</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "48")]
        public IList<CDtItem> AttributeSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, bool i_usedDB, ref string io_pagingKey, ref bool io_cancel)
        {
            // DBを使用するか否かのフラグは本アドインでは無視する

            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            // This is the same adaptee call as the earlier AttributeSearch overload, so both give
            // the same results for the same arguments.
            return Adaptee.AttributeSearch(i_searchCondition, CDtItemLocalFactory.CreateItemLocal(i_folder), i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey);
        }
        #endregion // メソッド
        #endregion // IDtProtocolHandlerDMS202

        #region IDtProtocolHandlerDMS203

        #region メソッド

        /// <summary>
        /// 指定したキャビネットの検館情報を元に簡易検索を行う
        /// </summary>
        /// <param name="i_searchCondition">検索条件</param>
        /// <param name="i_folder">検索対象親フォルダ</param>
        /// <param name="i_requestingProperties">リクエストプロパティ</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得リクエスト</param>
        /// <param name="i_maxCount">最大取得件数</param>
        /// <param name="i_usedDB">DBを使用するか否かのフラグ。本アドインではフラグは無視される</param>
        /// <param name="io_pagingKey">ページングキー</param>
        /// <param name="io_cancel">キャンセルフラグ true=キャンセルされた false=終了した</param>
        /// <returns>検索結果</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "49")]
        public IList<CDtItem> SimpleSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, bool i_usedDB, ref string io_pagingKey, ref bool io_cancel)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            // i_usedDB is dropped, and the call matches the earlier SimpleSearch overload exactly.
            return Adaptee.SimpleSearch(i_searchCondition, CDtItemLocalFactory.CreateItemLocal(i_folder), i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel);
        }

        /// <summary>
        /// DB対象除外フォルダか
        /// </summary>
        /// <param name="i_folderPath">フォルダパス</param>
        /// <returns>DB対象除外フォルダの場合、true</returns>
        /// <remarks>本アドインでは常にfalseを返す。</remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "52")]
        public bool IsDBExcludeFolder(string i_folderPath)
        {
            return false;
        }

        /// <summary>
        /// Returns false at once when there is no destination handler, before any initialization,
        /// so a null argument never triggers the cabinet check. Otherwise the decision is left to
        /// the adaptee, which receives both type names and the destination handler's CabinetPath.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "53")]
        public bool CanReplaceOuterMoveWithInnerMove(string i_sourceProtoclolHandlerType, string i_destProtoclolHandlerType, IDtProtocolHandler i_destProtocolHandler)
        {
            // 移動先が無い場合はfalse
            if (i_destProtocolHandler == null)
            {
                return false;
            }

            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            return Adaptee.CanReplaceOuterMoveWithInnerMove(i_sourceProtoclolHandlerType, i_destProtoclolHandlerType, i_destProtocolHandler.CabinetPath);
        }

        /// <summary>
        /// i_usedIndex is dropped, and the call routes to the overload above, which drops i_usedDB.
        /// All three SimpleSearch forms therefore end in the same adaptee call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "54")]
        public IList<CDtItem> SimpleSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, bool i_usedDB, bool i_usedIndex, ref string io_pagingKey, ref bool io_cancel)
        {
            return SimpleSearch(i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, i_usedDB, ref io_pagingKey, ref io_cancel);
        }
        #endregion // メソッド

        #endregion

        #region IDtProtocolHandlerDMS205

        #region メソッド
        /// <summary>
        /// リサイクルビンを削除する(本アドインでは何もしない)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "55")]
        public void DeleteRecycleBin()
        {
        }
        #endregion // メソッド
        #endregion

        #region IDtProtocolHandlerDMS210
        #region メソッド
        /// <summary>
        /// リサイクルビンから指定したアイテムを移動し、復帰させる
        /// </summary>
        /// <param name="i_restoreItems">リサイクルビンから移動し、復帰させるアイテムのリスト</param>
        /// <param name="i_progress">進捗報告用オブジェクト</param>
        /// <param name="i_cancellationToken">処理中断操作のトークン</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "56")]
        public void RestoreRecycleBinItems(IList<CDtRecycleBinItem> i_restoreItems, IProgress<string> i_progress, System.Threading.CancellationToken i_cancellationToken)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            // The progress reporter and the cancellation token are forwarded to the adaptee's own
            // overload.
            Adaptee.RestoreRecycleBinItems(i_restoreItems, i_progress, i_cancellationToken);
        }
        #endregion // メソッド
        #endregion

        #region IDtProtocolHandlerDMS211

        /// <summary> アイテムを削除する</summary>
        /// <param name="i_item">削除するアイテム</param>
        /// <param name="i_force">強制削除 true=する false=しない</param>
        /// <exception cref="CDtDMSException">アイテムの削除に失敗した場合</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "57")]
        public void Delete(CDtItem i_item, bool i_force, int i_RecycleBinOperation, bool i_isLock, IProgress<string> i_progress, System.Threading.CancellationToken i_cancellationToken)
        {
            // i_isLock, i_progress and i_cancellationToken are dropped. The deletion runs through
            // the basic Delete, so it cannot report progress or be cancelled through these
            // arguments.
            Delete(i_item, i_force, i_RecycleBinOperation);
        }

        #endregion // IDtProtocolHandlerDMS211

        #region private method

        /// <summary>
        /// ロガー取得
        /// </summary>
        private static void setLogger()
        {
            // The logger name is fixed, so every instance logs to the same logger.
            s_logger = CIwLogManager.GetLogger("Selnevel.elroVo.DMS");
        }

        /// <summary>
        /// Reads the limit-break value for the "Local" key and logs it using invariant-culture
        /// formatting, so the number looks the same under any locale. It then stores the value.
        /// Because logging happens first, s_logger must already be set.
        /// </summary>
        private static void setLimitBreak()
        {
            CDtLimitBreak limitBreak = new CDtLimitBreak("Local");
            s_logger.LogComment(
                4u,
                string.Format(CultureInfo.InvariantCulture, "limitBreak Value is {0}", limitBreak.LimitValue));

            s_limitBreak = limitBreak.LimitValue;
        }

        /// <summary>
        /// True when the lowest bit is set. For s_limitBreak = 5 (binary 101) this is true and
        /// IsIwuHiddenBreak is also true; for 2 (binary 010) both are false. DoInitializeIfNotDone
        /// copies this value into every adaptee it builds.
        /// </summary>
        internal static bool RemoteQueryGuardBreak
        {
            get
            {
                return (s_limitBreak & 1u) == 1u;
            }
        }

        /// <summary>
        /// 属性ファイル使用フラグ取得
        /// </summary>
        internal static bool IsIwuHiddenBreak
        {
            get
            {
                // Tests the bit with value 4 independently of the lowest bit. For example, 4 gives
                // true here while RemoteQueryGuardBreak stays false.
                return (s_limitBreak & 4u) == 4u;
            }
        }

        /// <summary>
        /// CDtXmlSerializableDictionaryをシリアライズ化
        /// </summary>
        /// <param name="dic">シリアライズ化する対象</param>
        /// <returns>シリアライズ化した文字列</returns>
        private static string serialize(CDtXmlSerializableDictionary dic)
        {
            string retStr;

            // A new XmlSerializer for the dictionary type is built on each call.
            XmlSerializer serializer = new XmlSerializer(typeof(CDtXmlSerializableDictionary));
            MemoryStream memStream = null;

            try
            {
                memStream = new MemoryStream();

                // The writer created by XmlWriter.Create targets the memory stream, so the
                // serialized XML bytes accumulate there.
                serializer.Serialize(XmlWriter.Create(memStream), dic);

                memStream.Flush();
                // Rewinding is required; without it the reader would start at the end of the data
                // and return an empty string.
                memStream.Seek(0, SeekOrigin.Begin);

                using (StreamReader reader = new StreamReader(memStream))
                {
                    // The reader now owns the stream and closes it on disposal. Nulling the local
                    // keeps the finally block from closing it a second time.
                    memStream = null;
                    retStr = reader.ReadToEnd();
                    reader.Close();
                }
            }
            finally
            {
                // The stream is still non-null only if an exception occurred before the reader
                // took ownership, so the stream is released on that failure path too.
                if (memStream != null)
                {
                    memStream.Close();
                    memStream.Dispose();
                }
            }

            // retStr is always assigned when execution reaches this point, because any failure
            // leaves the method through an exception.
            return retStr;
        }

        #endregion

    }
}
