/*
 * Exposes a file-system (SMB) cabinet through the DMS protocol-handler interfaces by forwarding
 * almost every call to a single CDtProtocolHandlerSMBFileSystem instance held in Adaptee. The
 * handler's settings are its cabinet path, mode, recycle-bin setting and auth object. They are
 * copied into that instance lazily, on the first operation after construction or after the cabinet
 * path changes. Most operations then run the same three steps: initialize if needed, call
 * CheckCabinetExists on Adaptee, and delegate, with items converted through CDtItemLocalFactory. A
 * limit-break bit mask shared by the whole process is read once in the static constructor and
 * switches how Adaptee is selected. Search capability data is returned to callers as XML text.
 */
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Utility;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Policy;
using System.Threading;

namespace Selnevel.elroVo.DMS.SMB
{
    /// <summary>
    /// Implements every listed interface version with one set of methods. Overloads added for later
    /// versions either forward to an older overload or call a different Adaptee overload with some
    /// flags fixed. Operations this cabinet type does not offer throw CDtDMSNotImplementedException
    /// instead of delegating.
    /// </summary>
    public class CDtProtocolHandlerSMB  :
        // === Pl/In Stock Interface Begin ===
        IDtProtocolHandlerDMSV420,
        IDtProtocolHandlerDMSV400,
        IDtProtocolHandlerDMSV340,
        IDtProtocolHandlerDMSV320,
        IDtProtocolHandlerDMSV310,
        IDtProtocolHandlerDMS
        // === Pl/In Stock Interface End   ===
    {
        // #38315 RULA指摘対応 : 検索Pl/.Ver更新
        /// <summary>Addinで利用するPl/InのVersion</summary>
        private static readonly string ADDIN_PLUGIN_VERSION = "3.2.3.0"; // elroVo.DMS.ProtocolHandlerPsmV221.mainプロジェクトからpublishを行ったときと同じVersion

        /// <summary>
        /// Reaches Adaptee only inside DoInitializeIfNotDone. A change made after initialization
        /// leaves Adaptee on the old value until CabinetPath is assigned again. Connect also reads
        /// it directly to decide whether to start notification providers.
        /// </summary>
        private int m_mode;
        /// <summary>
        /// Like m_mode, this value is copied to Adaptee only during initialization. A later change
        /// needs a CabinetPath assignment before it takes effect.
        /// </summary>
        private int m_recycleBinUsed;
        /// <summary>
        /// Stays false until DoInitializeIfNotDone has finished every step, and the CabinetPath
        /// setter resets it. If selectAdaptee or InitializeDBManager throws, it remains false, so
        /// the next operation retries the whole initialization.
        /// </summary>
        private bool m_isInitialized;
        /// <summary>
        /// Empty by default. An empty or non-URI path makes the Uri parse in selectAdaptee fail, so
        /// the first delegated operation throws CDtDMSNotFoundException instead of reaching
        /// Adaptee.
        /// </summary>
        private string m_cabinetPath = string.Empty;
        private static CIwLogger s_logger;
        /// <summary>
        /// Starts as a fresh object, so AuthObject is not null unless a caller assigns null.
        /// </summary>
        private object m_authObj = new object();
        /// <summary>
        /// Bit mask read once per process from the "SMB" CDtLimitBreak. Bit value 1 drives
        /// RemoteQueryGuardBreak and bit value 2 drives DisplayItemsAsOSAttributeSettings.
        /// </summary>
        private static uint s_limitBreak;

        /// <summary>
        /// Runs once per process, before the type is first used, so every handler instance shares
        /// one logger and one limit-break value.
        /// </summary>
        static CDtProtocolHandlerSMB()
        {
            setLogger();
            // Must follow setLogger: setLimitBreak logs through s_logger, which would otherwise
            // still be null and make the logging call throw.
            setLimitBreak();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtProtocolHandlerSMB()
        {
        }

        /// <summary>
        /// Null until the first DoInitializeIfNotDone call, where selectAdaptee creates it. Later
        /// re-initializations reuse the same instance as long as its exact type still matches.
        /// Every delegating method relies on initialization having made it non-null.
        /// </summary>
        internal CDtProtocolHandlerSMBFileSystem Adaptee { get; set; }

        public string CabinetPath
        {
            get
            {
                return m_cabinetPath;
            }

            set
            {
                m_cabinetPath = value;
                // Forces the next operation to rerun initialization, so the new path is parsed,
                // copied into Adaptee and the DB manager initialized again. The Adaptee object
                // itself is kept when its type still matches.
                m_isInitialized = false;
            }
        }

        public object AuthObject
        {
            get
            {
                return m_authObj;
            }

            set
            {
                m_authObj = value;
                // Unlike Mode and RecycleBinUsed, the auth object is pushed to an existing Adaptee
                // at once, so credentials can change without reinitializing. Before the first
                // operation it is only stored, and DoInitializeIfNotDone copies it later.
                if (Adaptee != null)
                {
                    Adaptee.AuthObject = value;
                }
            }
        }


        public int Mode
        {
            get
            {
                return m_mode;
            }

            set
            {
                m_mode = value;
            }
        }

        public int RecycleBinUsed
        {
            get
            {
                return m_recycleBinUsed;
            }

            set
            {
                m_recycleBinUsed = value;
            }
        }

        /// <summary>
        /// Binds the current configuration to Adaptee on demand. The order matters: selectAdaptee
        /// must run first because it creates Adaptee, and InitializeDBManager runs last so it sees
        /// the copied mode, recycle-bin setting, path and auth object. The flag is set only after
        /// all of these steps return normally.
        /// </summary>
        [System.Security.SuppressUnmanagedCodeSecurity]
        private void DoInitializeIfNotDone()
        {
            if (!m_isInitialized)
            {
                selectAdaptee(CabinetPath);
                Adaptee.Mode = Mode;
                Adaptee.RecycleBinUsed = RecycleBinUsed;
                Adaptee.CabinetPath = CabinetPath;
                Adaptee.AuthObject = AuthObject;
                Adaptee.InitializeDBManager();
                m_isInitialized = true;
            }
        }

        /// <summary>
        /// アイテム登録
        /// </summary>
        /// <param name="i_item">【入力】対象アイテム</param>
        /// <param name="i_versionType">【入力】バージョンタイプ</param>
        /// <param name="i_comment">【入力】登録時に入力されたコメント</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "17")]
        public CDtItem CheckIn(CDtItem i_item, int i_versionType, string i_checkinComment)
        {
            // The same pattern is used by the delegating methods below: ensure initialization, let
            // Adaptee run CheckCabinetExists, then convert the caller's item with
            // CDtItemLocalFactory before delegating.
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // The int version type is cast directly to DtVersionType. This method checks no range,
            // so Adaptee receives whatever value the caller passed. The checked-in item returned
            // by Adaptee goes back to the caller unchanged.
            return Adaptee.CheckIn(
                CDtItemLocalFactory.CreateItemLocal(i_item),
                (DtVersionType)i_versionType,
                i_checkinComment);
        }

        /// <summary>
        /// アイテムチェックアウト
        /// </summary>
        /// <param name="i_item">【入力】対象アイテム</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "18")]
        public void CheckOut(CDtItem i_item)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // The caller's item is replaced by its local form for Adaptee, and nothing is returned
            // to the caller.
            Adaptee.CheckOut(CDtItemLocalFactory.CreateItemLocal(i_item));
        }

        /// <summary>
        /// フォルダ生成
        /// </summary>
        /// <param name="i_newItem">【入力】生成対象アイテム</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "10")]
        public void CreateFolder(CDtItem i_newItem)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // The new folder item is converted like any other item. Creation and any conflict
            // handling happen inside Adaptee.
            Adaptee.CreateFolder(CDtItemLocalFactory.CreateItemLocal(i_newItem));
        }

        /// <summary>
        /// フォルダ・ファイルの削除
        /// </summary>
        /// <param name="i_item">【入力】削除対象アイテム</param>
        /// <param name="i_force">【入力】強制フラグ <br/> true:表示用クライアントが取得済みであることを指定する</param>
        /// <param name="i_usedRecycleBin">【入力】ごみ箱機能使用フラグ</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "11")]
        public void Delete(CDtItem i_item, bool i_force, int i_RecycleBinOperation)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // The recycle-bin operation code is cast unchecked to DtRecycleBinOperation, like the
            // version type in CheckIn. i_force is passed through as given.
            Adaptee.Delete(CDtItemLocalFactory.CreateItemLocal(i_item), i_force, (DtRecycleBinOperation)i_RecycleBinOperation);
        }

        /// <summary>
        /// ごみ箱削除
        /// </summary>
        /// <param name="i_deleteItems">【入力】削除対象ごみ箱格納アイテム</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "25")]
        public void DeleteRecycleBinItems(IList<CDtRecycleBinItem> i_deleteItems)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // Recycle-bin items are not CDtItem, so the list goes to Adaptee as is, without
            // CreateItemLocal conversion.
            Adaptee.DeleteRecycleBinItems(i_deleteItems);
        }

        /// <summary>
        /// ごみ箱一括削除
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "26")]
        public void DeleteRecycleBinItemsAll()
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // Clears the whole recycle bin of the cabinet set by CabinetPath. No item is needed
            // because the cabinet is fixed per handler.
            Adaptee.DeleteRecycleBinItemsAll();
        }

        /// <summary>
        /// アイテム取出
        /// </summary>
        /// <param name="i_sourceItem">【入力】取出元アイテムのURI</param>
        /// <param name="i_destPath">【入力】アイテム取出先のディレクトリパス</param>
        /// <param name="i_force">【入力】強制フラグ <br/> true:表示用クライアントが取得済みであることを指定する。</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "16")]
        public void Download(CDtItem i_sourceItem, string i_destPath, bool i_force)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // The destination directory path is passed through unchanged. Only the source item is
            // converted.
            Adaptee.Download(CDtItemLocalFactory.CreateItemLocal(i_sourceItem), i_destPath, i_force);
        }

        /// <summary>
        /// 過去バージョンアイテム取出
        /// </summary>
        /// <param name="i_item">【入力】対象アイテム</param>
        /// <param name="i_destPath">【入力】アイテム取出先のディレクトリパス</param>
        /// <param name="i_versionValue">【入力】バージョン値</param>
        /// <param name="i_force">【入力】強制フラグ</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "22")]
        public void DownloadVersion(CDtItem i_item, string i_destPath, string i_versionValue, bool i_force)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // The version value string is forwarded unchanged. It is interpreted only by Adaptee.
            Adaptee.DownloadVersion(CDtItemLocalFactory.CreateItemLocal(i_item), i_destPath, i_versionValue, i_force);
        }

        /// <summary>
        /// キャビネット能力値取得
        /// </summary>
        /// <returns>キャビネット能力値情報</returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "01")]
        public CDtCabinetCapability GetCabinetCapability()
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // Returns Adaptee's capability object directly. Compare GetSearchCapability, whose
            // result is serialized to XML first.
            return Adaptee.GetCabinetCapability();
        }

        /// <summary>
        /// キャビネット情報取得
        /// </summary>
        /// <returns>キャビネット情報</returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "02")]
        public IList<CDtItemProperty> GetCabinetProperties()
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // Cabinet-level properties come straight from Adaptee, with no item conversion.
            return Adaptee.GetCabinetProperties();
        }

        /// <summary>
        /// 取得可能属性情報取得
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "05")]
        public IList<CDtItemProperty> GetExtensionItemProperties()
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // Lists the item properties Adaptee can supply. Callers can use the result to build
            // the requested-property lists of later calls.
            return Adaptee.GetExtensionItemProperties();
        }

        /// <summary>
        /// 一覧取得
        /// </summary>
        /// <param name="i_folder">【入力】一覧取得対象フォルダアイテム</param>
        /// <param name="i_requestingProperties">【入力】取得情報項目列</param>
        /// <param name="i_thumbnailsRequest">【入力】サムネイル要求サイズ</param>
        /// <param name="i_maxCount">【入力】最大件数</param>
        /// <param name="io_pagingKey">【入出力】不定形の文字列</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "06")]
        public IList<CDtItem> GetItemList(
            CDtItem i_folder,
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            int i_maxCount,
            ref string io_pagingKey)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // io_pagingKey is passed by reference, so the paging key Adaptee updates flows back to
            // the caller for the next page request. i_maxCount limits the page size.
            return Adaptee.GetItemList(
                CDtItemLocalFactory.CreateItemLocal(i_folder),
                i_requestingProperties,
                i_thumbnailsRequest,
                i_maxCount,
                ref io_pagingKey);
        }

        /// <summary>
        /// 属性情報取得
        /// </summary>
        /// <param name="i_requestingProperties">【入力】取得情報項目列</param>
        /// <param name="i_thumbnailsRequest">【入力】サムネイル要求サイズ</param>
        /// <param name="i_item">【入力】対象アイテム</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "07")]
        public IList<CDtItemProperty> GetItemProperties(
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            CDtItem i_item)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // The requested properties and thumbnail request pass through unchanged. Only the item
            // is converted.
            return Adaptee.GetItemProperties(i_requestingProperties, i_thumbnailsRequest, CDtItemLocalFactory.CreateItemLocal(i_item));
        }

        /// <summary>
        /// アイテム情報取得
        /// </summary>
        /// <param name="i_requestingProperties">【入力】取得情報項目列</param>
        /// <param name="i_thumbnailsRequest">【入力】サムネイル要求サイズ</param>
        /// <param name="i_item">【入力】対象アイテム</param>
        /// <returns>対象アイテムアイテム</returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "08")]
        public CDtItem GetItem(
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            CDtItem i_item)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // Same arguments as GetItemProperties, but Adaptee returns a whole item instead of a
            // property list.
            return Adaptee.GetItem(i_requestingProperties, i_thumbnailsRequest, CDtItemLocalFactory.CreateItemLocal(i_item));
        }

        /// <summary>
        /// 投入取出機に持たせる属性情報取得
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "04")]
        public CDtCabinetItemPropertyDefinition GetItemPropertyDefinitions()
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // Needs no item. The definitions belong to the cabinet as a whole.
            return Adaptee.GetItemPropertyDefinitions();
        }

        /// <summary>
        /// ごみ箱一覧取得
        /// </summary>
        /// <param name="i_maxCount">【入力】最大件数</param>
        /// <param name="io_pagingKey">【入出力】不定形の文字列</param>
        /// <returns>ごみ箱格納アイテムのリスト</returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "23")]
        public IList<CDtRecycleBinItem> GetRecycleBinItemList(
            int i_maxCount,
            ref string io_pagingKey)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // Uses the same by-reference paging-key protocol as GetItemList, applied to the
            // recycle bin.
            return Adaptee.GetRecycleBinItemList(i_maxCount, ref io_pagingKey);
        }

        /// <summary>
        /// バージョン情報取得
        /// </summary>
        /// <param name="i_item">【入力】対象アイテム</param>
        /// <returns>アイテムに対するバージョン情報リスト</returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "20")]
        public IList<CDtHistoryInfo> GetVersions(CDtItem i_item)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // Produces the version history that DownloadVersion and RestoreVersion address by
            // version value.
            return Adaptee.GetVersions(CDtItemLocalFactory.CreateItemLocal(i_item));
        }

        /// <summary>
        /// アイテムコピー
        /// </summary>
        /// <param name="i_sourceItem">【入力】移動元アイテム</param>
        /// <param name="i_destItem">【入力】移動先アイテム</param>
        /// <param name="i_force">【入力】強制フラグ <br/> true:表示用クライアントが取得済みであることを指定する。</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "14")]
        public void InnerCopy(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // Both source and destination are converted to local items before the copy is
            // delegated.
            Adaptee.InnerCopy(CDtItemLocalFactory.CreateItemLocal(i_sourceItem), CDtItemLocalFactory.CreateItemLocal(i_destItem), i_force);
        }

        /// <summary>
        /// アイテムコピー
        /// </summary>
        /// <param name="i_sourceItem">【入力】移動元アイテム</param>
        /// <param name="i_destItem">【入力】移動先アイテム</param>
        /// <param name="i_force">【入力】強制フラグ <br/> true:表示用クライアントが取得済みであることを指定する。</param>
        /// <param name="i_rootPath">【入力】コピー元のDISTROOT(移動元がサブフォルダの場合に必要)</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "51")]
        public void InnerCopy(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, string i_rootPath, IList<CDtItemProperty> i_properties)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // The root path and property list are forwarded unchanged, alongside the converted
            // source and destination items.
            Adaptee.InnerCopy(CDtItemLocalFactory.CreateItemLocal(i_sourceItem), CDtItemLocalFactory.CreateItemLocal(i_destItem), i_force, i_rootPath, i_properties);
        }

        /// <summary>
        /// アイテム移動
        /// </summary>
        /// <param name="i_sourceItem">【入力】移動元アイテム</param>
        /// <param name="i_destItem">【入力】移動先アイテム</param>
        /// <param name="i_force">【入力】強制フラグ <br/> true:表示用クライアントが取得済みであることを指定する。</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "13")]
        public void InnerMove(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // Moves within this cabinet. Both items are converted, as in InnerCopy.
            Adaptee.InnerMove(
                CDtItemLocalFactory.CreateItemLocal(i_sourceItem),
                CDtItemLocalFactory.CreateItemLocal(i_destItem),
                i_force);
        }

        /// <summary>
        /// アイテム移動
        /// </summary>
        /// <param name="i_sourceItem">【入力】移動元アイテム</param>
        /// <param name="i_destItem">【入力】移動先アイテム</param>
        /// <param name="i_force">【入力】強制フラグ <br/> true:表示用クライアントが取得済みであることを指定する。</param>
        /// <param name="i_rootPath">【入力】コピー元のDISTROOT(移動元がサブフォルダの場合に必要)</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "50")]
        public void InnerMove(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, string i_rootPath, IList<CDtItemProperty> i_properties)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // Same as the copy overload with root path and properties, but Adaptee performs a
            // move.
            Adaptee.InnerMove(CDtItemLocalFactory.CreateItemLocal(i_sourceItem), CDtItemLocalFactory.CreateItemLocal(i_destItem), i_force, i_rootPath, i_properties);
        }

        /// <summary>
        /// ごみ箱復元
        /// </summary>
        /// <param name="i_restoreItems">【入力】復元対象ごみ箱格納アイテム</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "24")]
        public void RestoreRecycleBinItems(IList<CDtRecycleBinItem> i_restoreItems)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // The restore list is passed without conversion, like the list given to
            // DeleteRecycleBinItems.
            Adaptee.RestoreRecycleBinItems(i_restoreItems);
        }

        /// <summary>
        /// 過去バージョン復元
        /// </summary>
        /// <param name="i_item">【入力】対象スキャンセット</param>
        /// <param name="i_versionValue">【入力】バージョン値</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "21")]
        public void RestoreVersion(CDtItem i_item, string i_versionValue)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // Restores the version named by i_versionValue for the converted item.
            Adaptee.RestoreVersion(CDtItemLocalFactory.CreateItemLocal(i_item), i_versionValue);
        }

        /// <summary>
        /// アイテムチェックアウト取消
        /// </summary>
        /// <param name="i_item">【入力】対象アイテム</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "19")]
        public void UndoCheckOut(CDtItem i_item)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // Reverses CheckOut for the converted item.
            Adaptee.UndoCheckOut(CDtItemLocalFactory.CreateItemLocal(i_item));
        }

        /// <summary>
        /// キャビネット情報設定
        /// </summary>
        /// <param name="i_requestingProperties"> 取得情報項目列</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "03")]
        public void UpdateCabinetProperties(IList<CDtItemProperty> i_requestingProperties)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // The property list is forwarded as given. No item is involved because the target is
            // the cabinet itself.
            Adaptee.UpdateCabinetProperties(i_requestingProperties);
        }

        /// <summary>
        /// アイテム情報設定
        /// </summary>
        /// <param name="i_item">【入力】対象アイテム</param>
        /// <param name="i_properties">【入力】設定情報項目列</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "09")]
        public void UpdateItemProperties(CDtItem i_item, IList<CDtItemProperty> i_properties)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // Only the item is converted. The property list is forwarded unchanged.
            Adaptee.UpdateItemProperties(CDtItemLocalFactory.CreateItemLocal(i_item), i_properties);
        }

        /// <summary>
        /// アイテム取込
        /// </summary>
        /// <param name="i_sourcePath">【入力】取込元ローカルファイルのディレクトリパス もしくは 相対パス</param>
        /// <param name="i_destItem">【入力】登録保存先アイテム</param>
        /// <param name="i_force">【入力】強制フラグ <br/> true:表示用クライアントが取得済みであることを指定する。</param>
        /// <param name="i_properties">【入力】属性情報項目列</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "15")]
        public void Upload(string i_sourcePath, CDtItem i_destItem, bool i_force, IList<CDtItemProperty> i_properties)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // The destination is converted for Adaptee, and the source path is forwarded as given.
            Adaptee.Upload(i_sourcePath, CDtItemLocalFactory.CreateItemLocal(i_destItem), i_force, i_properties);

            // Runs only after Adaptee.Upload returns normally, so a failed upload leaves
            // attributes untouched. It uses the caller's original item, not the local copy, to
            // locate the stored entry.
            RemoveAttributes(i_destItem);
        }

        /// <summary>
        /// Clears Hidden, ReadOnly, Archive and System from the entry at the item's location and
        /// keeps every other flag. Each XOR toggles a flag only when that flag is set, which
        /// amounts to clearing it. Example: Hidden|ReadOnly|NotContentIndexed becomes
        /// NotContentIndexed. File.GetAttributes throws if the path does not exist, so a missing
        /// destination makes Upload throw after Adaptee has finished.
        /// </summary>
        internal static void RemoveAttributes(CDtItem i_destItem)
        {
            // Resolves the item's Location into an absolute file path through the shared utility
            // before the file APIs are used.
            string filepath = CDtFileSystemUtility.GetAbsoluteFilePath(i_destItem.Location);

            FileAttributes att = File.GetAttributes(filepath);
            FileAttributes expect = att;

            expect ^= (att & System.IO.FileAttributes.Hidden) > 0 ? System.IO.FileAttributes.Hidden : 0;
            expect ^= (att & System.IO.FileAttributes.ReadOnly) > 0 ? System.IO.FileAttributes.ReadOnly : 0;
            expect ^= (att & System.IO.FileAttributes.Archive) > 0 ? System.IO.FileAttributes.Archive : 0;
            expect ^= (att & System.IO.FileAttributes.System) > 0 ? System.IO.FileAttributes.System : 0;

            // Skips the write when none of the four flags was set, for example an entry with only
            // NotContentIndexed, so no needless SetAttributes call is made.
            if (!expect.Equals(att))
            {
                File.SetAttributes(filepath, expect);
            }
        }

        /// <summary>
        /// 直接参照用パス 取得
        /// </summary>
        /// <param name="i_item">【IN】取得対象アイテム</param>
        /// <returns>直接参照用パス</returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "33")]
        public string GetDirectReferencePath(CDtItem i_item)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // The path comes from a static method of the file-system class, so Adaptee's instance
            // state is not consulted. Initialization and the cabinet check still run first.
            return CDtProtocolHandlerSMBFileSystem.GetDirectReferencePath(CDtItemLocalFactory.CreateItemLocal(i_item));
        }

        /// <summary>
        /// ファイル名禁則文字列 取得
        /// </summary>
        /// <returns>ファイル名禁則文字列</returns>
        /// note: static methodでも良さそうだが、DMSA連携があるのでpl/inのようにした
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "35")]
        public string GetNameRestrict()
        {
            // Needs no cabinet, so it skips initialization and works even when CabinetPath is
            // empty or invalid.
            return CDtNameRestricts.GetRestrictsString();
        }

        /// <summary>
        /// 消去可能判定
        /// </summary>
        /// <param name="i_item">【入力】対象アイテム</param>
        /// <returns>消去不能時はfalse。消去可能時または判定不能時はtrue。</returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "36")]
        public bool CanRemove(CDtItem i_item)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // Unlike the other item operations, the caller's item goes to Adaptee without
            // CreateItemLocal conversion.
            return Adaptee.CanRemove(i_item);
        }

        /// <summary>
        /// 接続
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "38")]
        public void Connect()
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();

            // Holds only the word inserted into the failure message below.
            string ifNotThenAlreadyConnected = "";
            // Resolves the cabinet path into an absolute file path before testing whether the
            // directory exists.
            string applyPath = CDtFileSystemUtility.GetAbsoluteFilePath(CabinetPath);
            // When the directory is not visible, every path through this branch throws. GetFiles
            // is tried to see whether the location can be reached, but even a successful listing
            // ends in CDtDMSNotFoundException.
            if (!Directory.Exists(applyPath))
            {
                try
                {
                    Directory.GetFiles(applyPath);
                    // NOTE: DistRoot未接続で GetFiles()が接続に成功⇒直ぐに例外 の可能性がある。その時は任した方がよい。
                }
                catch (DirectoryNotFoundException e)
                {
                    // A missing directory maps directly to the DMS not-found exception, with the
                    // original exception attached as the cause.
                    throw CDtDMSNotFoundException.NewInstance("directory not found.", e);
                }
                catch (System.Exception e)
                {
                    // Other failures from GetFiles, such as access or I/O errors, are logged first
                    // and then wrapped in the same exception type. Callers therefore need to
                    // handle only CDtDMSNotFoundException.
                    s_logger.LogErrorException(e);
                    throw CDtDMSNotFoundException.NewInstance("New Msg will be examined if this is outputted", e);
                }
                ifNotThenAlreadyConnected = "Not";
                throw CDtDMSNotFoundException.NewInstance("Library root " + ifNotThenAlreadyConnected + " Access. GetFiles is succeed.");
            }
            else
            {
                // With a reachable directory, notification providers are started only when Mode
                // selects DB use. The cabinet id is first converted to a local path for the DB
                // manager.
                if (CDtCommonFunctions.IsUsedDBMode(Mode))
                {
                    //Start the NotificationProvider. Because we don't know whether NotificationProvider is working or not yet.
                    string convertedAppliedPath = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(applyPath);
                    try
                    {
                        CDtDBManagerUtility.StartNotificationProviders(convertedAppliedPath);
                    }
                    catch (System.NullReferenceException)
                    {
                        // A NullReferenceException from the start call is logged at message level
                        // and swallowed, so Connect still returns normally. Any other exception
                        // propagates to the caller.
                        s_logger.LogComment((uint)CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "DBManager Request Error: {0}", convertedAppliedPath);
                    }
                }
            }
        }

        /// <summary>
        /// 切断
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "39")]
        public void Disconnect()
        {
            // Always throws. Callers cannot use a disconnect step with this cabinet type.
            throw CDtDMSNotImplementedException.NewInstance("Disconnect is not supported @ this Cabinet");
        }

        /// <summary>
        /// 属性検索
        /// </summary>
        /// <param name="i_searchCondition">【入力】検索条件情報</param>
        /// <param name="i_folder">【入力】対象アイテム</param>
        /// <param name="i_requestingProperties">【入力】取得情報項目列</param>
        /// <param name="i_thumbnailsRequest">【入力】サムネイル要求サイズ</param>
        /// <param name="i_maxCount">【入力】最大件数</param>
        /// <param name="io_pagingKey">【入出力】不定形の文字列</param>
        /// <param name="io_cancel">【入出力】ユーザによる検索キャンセル指定に使用し、値がTrueになると、検索を割合早期にキャンセルする</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "27")]
        public IList<CDtItem> AttributeSearch(
            CDtSearchCondition i_searchCondition,
            CDtItem i_folder,
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            int i_maxCount,
            ref string io_pagingKey,
            ref bool io_cancel)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // This overload always passes false as the DB flag, so searches issued through it
            // never request DB use. The later overload with i_usedDB lets the caller choose.
            return Adaptee.AttributeSearch(
                i_searchCondition,
                CDtItemLocalFactory.CreateItemLocal(i_folder),
                i_requestingProperties,
                i_thumbnailsRequest,
                i_maxCount,
                false,
                ref io_pagingKey,
                ref io_cancel);
        }

        /// <summary>
        /// 属性検索(File System直接)
        /// </summary>
        /// <param name="i_searchCondition">【入力】検索条件情報</param>
        /// <param name="i_folder">【入力】対象アイテム</param>
        /// <param name="i_requestingProperties">【入力】取得情報項目列</param>
        /// <param name="i_thumbnailsRequest">【入力】サムネイル要求サイズ</param>
        /// <param name="i_maxCount">【入力】最大件数</param>
        /// <param name="io_pagingKey">【入出力】不定形の文字列</param>
        /// <param name="io_cancel">【入出力】ユーザによる検索キャンセル指定に使用し、値がTrueになると、検索を割合早期にキャンセルする</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "28")]
        public IList<CDtItem> AttributeSearchDirectly(
            CDtSearchCondition i_searchCondition,
            CDtItem i_folder,
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            int i_maxCount,
            ref string io_pagingKey,
            ref bool io_cancel)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // io_pagingKey and io_cancel are passed by reference, so Adaptee reads and updates the
            // caller's own variables while the search runs.
            return Adaptee.AttributeSearchDirectly(
                i_searchCondition,
                CDtItemLocalFactory.CreateItemLocal(i_folder),
                i_requestingProperties,
                i_thumbnailsRequest,
                i_maxCount,
                ref io_pagingKey,
                ref io_cancel);
        }

        /// <summary>
        /// 全文検索
        /// </summary>
        /// <param name="i_searchCondition">【入力】検索条件情報</param>
        /// <param name="i_folder">【入力】対象アイテム</param>
        /// <param name="i_requestingProperties">【入力】取得情報項目列</param>
        /// <param name="i_thumbnailsRequest">【入力】サムネイル要求サイズ</param>
        /// <param name="i_maxCount">【入力】最大件数</param>
        /// <param name="io_pagingKey">【入出力】不定形の文字列</param>
        /// <param name="io_cancel">【入出力】ユーザによる検索キャンセル指定に使用し、値がTrueになると、検索を割合早期にキャンセルする</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "29")]
        public IList<CDtItem> FullTextSearch(
            CDtSearchCondition i_searchCondition,
            CDtItem i_folder,
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            int i_maxCount,
            ref string io_pagingKey,
            ref bool io_cancel)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // Forwards the condition, converted folder, properties, thumbnail request, count and
            // paging key to Adaptee's full-text search.
            return Adaptee.FullTextSearch(
                i_searchCondition,
                CDtItemLocalFactory.CreateItemLocal(i_folder),
                i_requestingProperties,
                i_thumbnailsRequest,
                i_maxCount,
                ref io_pagingKey);
        }

        /// <summary>
        /// キャビネット内のフォルダ・ファイル名の検索
        /// </summary>
        /// <param name="i_searchCondition">【入力】検索条件情報</param>
        /// <param name="i_folder">【入力】対象アイテム</param>
        /// <param name="i_requestingProperties">【入力】取得情報項目列</param>
        /// <param name="i_thumbnailsRequest">【入力】サムネイル要求サイズ</param>
        /// <param name="i_maxCount">【入力】最大件数</param>
        /// <param name="io_pagingKey">【入出力】不定形の文字列</param>
        /// <param name="io_cancel">【入出力】ユーザによる検索キャンセル指定に使用し、値がTrueになると、検索を割合早期にキャンセルする</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "36")]
        public IList<CDtItem> SimpleSearch(
            CDtSearchCondition i_searchCondition,
            CDtItem i_folder,
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            int i_maxCount,
            ref string io_pagingKey,
            ref bool io_cancel)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // Fixes both the DB flag and the index flag to false. This matches the behaviour of
            // the newer overloads called with both flags off.
            return Adaptee.SimpleSearch(
                i_searchCondition,
                CDtItemLocalFactory.CreateItemLocal(i_folder),
                i_requestingProperties,
                i_thumbnailsRequest,
                i_maxCount,
                false,
                false,
                ref io_pagingKey,
                ref io_cancel);
        }

        /// <summary>
        /// 検索能力値取得
        /// </summary>
        /// <returns>検索能力値情報</returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "31")]
        public string GetSearchCapability()
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // Adaptee returns a serializable dictionary, which serialize turns into an XML string,
            // so callers receive text rather than the object.
            return serialize(Adaptee.GetSearchCapability());
        }
        #region Lifo PIO No SMB Adapt 20191111
        /// <summary>
        /// ごみ箱一括削除
        /// </summary>
        /// <param name="i_item">【入力】ごみ箱の機能を使用するフォルダ（キャビネット）のアイテム</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "26")]
        public void DeleteRecycleBinItemsAll(CDtItem i_item)
        {
            // Ignores i_item because CabinetPath already fixes the cabinet. It forwards to the
            // parameterless overload, which performs initialization and the cabinet check.
            DeleteRecycleBinItemsAll();
        }
        /// <summary>
        /// キャビネット能力値取得
        /// </summary>
        /// <param name="i_item">【入力】属性情報取得の機能を使用するフォルダ（キャビネット）のアイテム</param>
        /// <returns>キャビネット情報</returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "01")]
        public CDtCabinetCapability GetCabinetCapability(CDtItem i_item)
        {
            // Ignores i_item and forwards, so the result equals that of the parameterless call.
            return GetCabinetCapability();
        }

        /// <summary>
        /// キャビネット情報取得
        /// </summary>
        /// <param name="i_item">【入力】属性情報取得の機能を使用するフォルダ（キャビネット）のアイテム</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "02")]
        public IList<CDtItemProperty> GetCabinetProperties(CDtItem i_item)
        {
            // Ignores i_item. The cabinet is the one set through CabinetPath.
            return GetCabinetProperties();
        }

        /// <summary>
        /// 取得可能属性情報取得
        /// </summary>
        /// <param name="i_item">【入力】属性情報取得の機能を使用するフォルダ（キャビネット）</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "05")]
        public IList<CDtItemProperty> GetExtensionItemProperties(CDtItem i_item)
        {
            // Ignores i_item and returns the same list as the parameterless overload.
            return GetExtensionItemProperties();
        }

        /// <summary>
        /// 投入取出機に持たせる属性情報取得
        /// </summary>
        /// <param name="i_item">属性情報取得の機能を使用するフォルダ（キャビネット）のアイテム</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "04")]
        public CDtCabinetItemPropertyDefinition GetItemPropertyDefinitions(CDtItem i_item)
        {
            // Ignores i_item. The definitions come from the cabinet set by CabinetPath.
            return GetItemPropertyDefinitions();
        }
        #endregion Lifo PIO No SMB Adapt 20191111
        #region ADDIN
        /// <summary>
        /// Get the Plugin version. 
        /// </summary>
        public string GetPluginVersion()
        {
            // Returns the fixed constant without initializing, so it works whatever the cabinet
            // state.
            return ADDIN_PLUGIN_VERSION;
        }

        /// <summary>
        /// スキャンセットディレクトリの変更監視
        /// </summary>
        /// <param name="i_path">【IN】パス</param>
        /// <param name="i_notifyFilter">【IN】通知対象</param>
        /// <param name="i_eventHandler">【IN】イベント受信</param>
        [CDtApiId("SMB", "40")]

        public void AddFileSystemWatcher(
                string i_path,
                NotifyFilters i_notifyFilter,
                EventHandler<CDtFileSystemEventArgs> i_eventHandler,
                DtFileSystemWatcherOption i_option)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // Forwards path, notification filter and handler to Adaptee, where the watching is set
            // up.
            Adaptee.AddFileSystemWatcher(i_path, i_notifyFilter, i_eventHandler);
        }

        /// <summary>
        /// 変更監視対象パス削除
        /// </summary>
        /// <param name="i_path">【IN】パス</param>
        [CDtApiId("SMB", "41")]
        public void RemoveFileSystemWatcher(string i_path)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // Delegates removal of the watch registered for i_path.
            Adaptee.RemoveFileSystemWatcher(i_path);
        }

        /// <summary>
        /// 変更監視対象クリア
        /// </summary>
        [CDtApiId("SMB", "42")]
        public void ClearFileSystemWatcher()
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // Delegates removal of every registered watch.
            Adaptee.ClearFileSystemWatcher();
        }

        /// <summary>
        /// 変更監視対象一覧取得
        /// </summary>
        [CDtApiId("SMB", "43")]
        public IList<string> GetFileSystemWatcherPathList()
        {
           // Lists watched paths after initialization but skips the CheckCabinetExists call made
           // by the add, remove and clear methods.
           DoInitializeIfNotDone();
           return Adaptee.GetFileSystemWatcherPathList();
        }
        #endregion

        /// <summary>
        /// DMS 拡張機能が使用可能かどうかを確認する。
        /// </summary>
        /// <param name="i_protocolHandler">拡張機能を使用する IDtProtocolHandler。</param>
        /// <param name="i_option">拡張機能のオプション。このオプションは DMS 固有。拡張機能の提供者によって定義される。</param>
        /// <returns>拡張機能が使用可能できない場合は false 、使用可能な場合は true </returns>
        /// <remarks>SMB版は拡張機能は未サポート</remarks>
        [CDtApiId("SMB", "44")]
        public bool CanUseExtensionFunction(IDtProtocolHandler i_protocolHandler, object i_option)
        {
            // Always false for this handler, whatever handler or option is passed, so callers fall
            // back to the non-extension paths.
            return false;
        }

        /// <summary>
        /// 指定したパスのアイテムを移動します。従来の Move 処理で移動しない（コスト高な）移動ができます。
        /// </summary>
        /// <param name="i_sourceItem">【IN】移動元アイテム</param>
        /// <param name="i_destItem">【IN】移動先アイテム</param>
        /// <param name="i_force">【IN】強制フラグ。true：クライアントがアイテムを取得済みであることを指定し、サーバからアイテムを取得しない。</param>
        /// <param name="i_option">【IN】DMS拡張機能を呼び出すときのオプション。パラメータの解釈は DMS 仕様を実装している拡張機能ごとに異なる。</param>
        [CDtApiId("SMB", "45")]
        public void ExtensionMove(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, object i_option)
        {
            // Always throws. Callers should use InnerMove instead.
            throw CDtDMSNotImplementedException.NewInstance("IIDMS(SMB Cabinet ProtocolHandler) doesn't support this method.");
        }

        /// <summary>
        /// 指定したパスのアイテムをコピーします。従来の Copy 処理でコピーしない（コスト高な）コピーができます。
        /// </summary>
        /// <param name="i_sourceItem">【IN】コピー元アイテム</param>
        /// <param name="i_destItem">【IN】コピー先アイテム</param>
        /// <param name="i_force">【IN】強制フラグ。true：クライアントがアイテムを取得済みであることを指定し、サーバからアイテムを取得しない。</param>
        /// <param name="i_option">【IN】DMS拡張機能を呼び出すときのオプション。パラメータの解釈は DMS 仕様を実装している拡張機能ごとに異なる。</param>
        [CDtApiId("SMB", "46")]
        public void ExtensionCopy(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, object i_option)
        {
            // Always throws, like ExtensionMove. Callers should use InnerCopy instead.
            throw CDtDMSNotImplementedException.NewInstance("IIDMS(SMB Cabinet ProtocolHandler) doesn't support this method.");
        }

        /// <summary>
        /// 属性検索
        /// </summary>
        /// <param name="i_searchCondition">【入力】検索条件情報</param>
        /// <param name="i_folder">【入力】対象アイテム</param>
        /// <param name="i_requestingProperties">【入力】取得情報項目列</param>
        /// <param name="i_thumbnailsRequest">【入力】サムネイル要求サイズ</param>
        /// <param name="i_maxCount">【入力】最大件数</param>
        /// <param name="i_usedDB">【入力】DBを使用して検索するか否か</param>
        /// <param name="io_pagingKey">【入出力】不定形の文字列</param>
        /// <param name="io_cancel">【入出力】ユーザによる検索キャンセル指定に使用し、値がTrueになると、検索を割合早期にキャンセルする</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "48")]
        public IList<CDtItem> AttributeSearch(
            CDtSearchCondition i_searchCondition,
            CDtItem i_folder,
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            int i_maxCount,
            bool i_usedDB,
            ref string io_pagingKey,
            ref bool io_cancel)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // Passes the caller's DB choice through. Otherwise it behaves the same as the older
            // AttributeSearch overload.
            return Adaptee.AttributeSearch(
                i_searchCondition,
                CDtItemLocalFactory.CreateItemLocal(i_folder),
                i_requestingProperties,
                i_thumbnailsRequest,
                i_maxCount,
                i_usedDB,
                ref io_pagingKey,
                ref io_cancel);
        }

        /// <summary>
        /// キャビネット内のフォルダ・ファイル名の検索
        /// </summary>
        /// <param name="i_searchCondition">【入力】検索条件情報</param>
        /// <param name="i_folder">【入力】対象アイテム</param>
        /// <param name="i_requestingProperties">【入力】取得情報項目列</param>
        /// <param name="i_thumbnailsRequest">【入力】サムネイル要求サイズ</param>
        /// <param name="i_maxCount">【入力】最大件数</param>
        /// <param name="i_usedDB">【入力】DBを使用して検索するか否か</param>
        /// <param name="io_pagingKey">【入出力】不定形の文字列</param>
        /// <param name="io_cancel">【入出力】ユーザによる検索キャンセル指定に使用し、値がTrueになると、検索を割合早期にキャンセルする</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "49")]
        public IList<CDtItem> SimpleSearch(
            CDtSearchCondition i_searchCondition,
            CDtItem i_folder,
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            int i_maxCount,
            bool i_usedDB,
            ref string io_pagingKey,
            ref bool io_cancel)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // Takes the DB choice from the caller and fixes the index flag to false.
            return Adaptee.SimpleSearch(
                i_searchCondition,
                CDtItemLocalFactory.CreateItemLocal(i_folder),
                i_requestingProperties,
                i_thumbnailsRequest,
                i_maxCount,
                i_usedDB,
                false,
                ref io_pagingKey,
                ref io_cancel);
        }

        /// <summary>
        /// 検索Index化対象外確認
        /// </summary>
        /// <param name="i_folderPath">【IN】フォルダアイテムのアイテムパス</param>
        /// <returns>true：検索Index化対象外 / false：検索Index化対象内</returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "52")]
        public bool IsDBExcludeFolder(string i_folderPath)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // The folder path string is forwarded as is. No item conversion happens.
            return Adaptee.IsDBExcludeFolder(i_folderPath);
        }

        /// <summary>
        /// i_destFolderのDMSProtocolによって、この Move/Copyを、outerで行うか（従来通り）、innerで行うか判定する<br/>
        /// DMSA:outerのみ(true)。SMB:i_destFolder次第(true/false)とする。
        /// </summary>
        /// <param name="i_sourceProtoclolHandlerType">src Move/Copyの起動元ProtocolHandler種類名(IdmsProtocolHandlerType)</param>
        /// <param name="i_destProtoclolHandlerType">dest Move/Copyの起動元ProtocolHandler種類名(IdmsProtocolHandlerType)</param>
        /// <param name="i_destProtocolHandler">i_destFolderのProtocolHandler</param>
        /// <returns>Move/Copyを、outerで行うか（従来通り）、innerで行うか判定する(actual?)</returns>
        [CDtApiId("SMB", "53")]
        public bool CanReplaceOuterMoveWithInnerMove(
                string i_sourceProtoclolHandlerType,
                string i_destProtoclolHandlerType,
                IDtProtocolHandler i_destProtocolHandler)
        {
            // A null destination handler returns false before any initialization, so in that case
            // this check cannot fail on a bad CabinetPath.
            if (i_destProtocolHandler == null)
            {
                return false; // like 'outer to share'
            }

            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // Only the destination handler's CabinetPath is handed on, together with both type
            // names. The decision itself is made inside Adaptee.
            return Adaptee.CanReplaceOuterMoveWithInnerMove(
                    i_sourceProtoclolHandlerType,
                    i_destProtoclolHandlerType,
                    i_destProtocolHandler.CabinetPath);
        }

        #region SearchIndex

        /// <summary>
        /// キャビネット内のフォルダ・ファイル名の検索
        /// </summary>
        /// <param name="i_searchCondition">【入力】検索条件情報</param>
        /// <param name="i_folder">【入力】対象アイテム</param>
        /// <param name="i_requestingProperties">【入力】取得情報項目列</param>
        /// <param name="i_thumbnailsRequest">【入力】サムネイル要求サイズ</param>
        /// <param name="i_maxCount">【入力】最大件数</param>
        /// <param name="i_usedDB">【入力】DBを使用して検索するか否か</param>
        /// <param name="i_usedIndex">【入力】index_xmlを使用して検索するか否か</param>
        /// <param name="io_pagingKey">【入出力】不定形の文字列（index化しているか否か）</param>
        /// <param name="io_cancel">【入出力】ユーザによる検索キャンセル指定に使用し、値がTrueになると、検索を割合早期にキャンセルする</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "54")]
        public IList<CDtItem> SimpleSearch(
            CDtSearchCondition i_searchCondition,
            CDtItem i_folder,
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            int i_maxCount,
            bool i_usedDB,
            bool i_usedIndex,
            ref string io_pagingKey,
            ref bool io_cancel)
        {
            // Rejects the one invalid combination, DB and index both true, before initialization,
            // so bad arguments never trigger cabinet setup. For example, i_usedDB=true with
            // i_usedIndex=false passes. The non-short-circuit & gives the same result as && for
            // two bools.
            if (i_usedDB & i_usedIndex)
            {
                throw new ArgumentException("args is illegal. i_usedDB=TRUE: i_usedIndex=TRUE");
            }

            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            return Adaptee.SimpleSearch(
                i_searchCondition,
                CDtItemLocalFactory.CreateItemLocal(i_folder),
                i_requestingProperties,
                i_thumbnailsRequest,
                i_maxCount,
                i_usedDB,
                i_usedIndex,
                ref io_pagingKey,
                ref io_cancel);
        }

        /// <summary>
        /// ごみ箱のファイル一括削除
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "55")]
        public void DeleteRecycleBin()
        {
            // Goes straight to Adaptee after initialization, without the CheckCabinetExists call
            // made by the other recycle-bin methods.
            DoInitializeIfNotDone();
            Adaptee.DeleteRecycleBin();
        }
        #endregion SearchIndex

        /// <summary>
        /// ごみ箱復元
        /// </summary>
        /// <param name="i_restoreItems">【入力】復元対象ごみ箱格納アイテム</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "56")]
        public void RestoreRecycleBinItems(IList<CDtRecycleBinItem> i_restoreItems, IProgress<string> i_progress, CancellationToken i_cancellationToken)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // The progress reporter and cancellation token are forwarded unchanged, so reporting
            // and cancellation are handled entirely by Adaptee.
            Adaptee.RestoreRecycleBinItems(i_restoreItems, i_progress, i_cancellationToken);
        }

        /// <summary>
        /// フォルダ・ファイルの削除
        /// </summary>
        /// <param name="i_item">【入力】削除対象アイテム</param>
        /// <param name="i_force">【入力】強制フラグ <br/> true:表示用クライアントが取得済みであることを指定する</param>
        /// <param name="i_usedRecycleBin">【入力】ごみ箱機能使用フラグ</param>
        /// <param name="i_isLock">【IN】ロック有無フラグ</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "57")]
        public void Delete(CDtItem i_item, bool i_force, int i_RecycleBinOperation, bool i_isLock, IProgress<string> i_progress, CancellationToken i_cancellationToken)
        {
            DoInitializeIfNotDone();
            Adaptee.CheckCabinetExists();
            // Same as the older Delete overload plus lock flag, progress and cancellation, all
            // forwarded unchanged.
            Adaptee.Delete(CDtItemLocalFactory.CreateItemLocal(i_item), i_force, (DtRecycleBinOperation)i_RecycleBinOperation, i_isLock, i_progress, i_cancellationToken);
        }

        /// <summary>
        /// Validates the cabinet path and makes sure Adaptee exists. A null path raises
        /// ArgumentNullException, which is an ArgumentException. A string that is not an absolute
        /// URI, such as an empty path, raises UriFormatException. Both become
        /// CDtDMSNotFoundException. When RemoteQueryGuardBreak is on, the path is also checked for
        /// being a network drive and for standard-column availability before the default selection.
        /// </summary>
        [System.Security.SuppressUnmanagedCodeSecurity]
        private CDtProtocolHandlerSMBFileSystem selectAdaptee(string i_localPath)
        {
            Uri uri = null;
            try
            {
                uri = new Uri(i_localPath);
            }
            catch (ArgumentException e)
            {
                throw CDtDMSNotFoundException.NewInstance("illegal cabinet path was given. Expected uri starts with 'file://' but, localPath=" + i_localPath, e);
            }
            catch (UriFormatException e)
            {
                throw CDtDMSNotFoundException.NewInstance("illegal cabinet path was given. Expected uri starts with 'file://' but, localPath=" + i_localPath + ", uri=" + uri, e);
            }
            // 必ず通信コストが問題になる(キャビネットがネットワーク上であるか否かに関わらず)ので、+?
            Type defaultAdaptee = typeof(CDtProtocolHandlerSMBFileSystem);
            // Both type variables name the same class. Whichever branch runs, an existing Adaptee
            // of exactly that type is reused, and a new instance is created only when Adaptee is
            // null or of another type.
            Type RemoteQueryAdaptee = typeof(CDtProtocolHandlerSMBFileSystem);
            // Consulted only when bit value 1 of s_limitBreak is set. Otherwise control goes
            // straight to the default selection below.
            if (RemoteQueryGuardBreak)
            {
                if (CDtWNetFunctions.IsNetworkDrive(i_localPath))
                {
                    // Network drives pass true as the extra argument to the column check, while
                    // local paths use the one-argument form.
                    if (CDtWSearchInformation.IsStandardColumnAvailable(i_localPath, true))
                    {
                        if (Adaptee == null || Adaptee.GetType() != RemoteQueryAdaptee)
                        {
                            s_logger.LogComment((uint)CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, string.Format(CultureInfo.InvariantCulture, RemoteQueryAdaptee.FullName + "was loaded."));
                            Adaptee = new CDtProtocolHandlerSMBFileSystem();
                        }
                        // Returning here skips the default block, so no second creation or log
                        // line happens.
                        return Adaptee;
                    }
                }
                else
                {
                    if (CDtWSearchInformation.IsStandardColumnAvailable(i_localPath))
                    {
                        if (Adaptee == null || Adaptee.GetType() != RemoteQueryAdaptee)
                        {
                            s_logger.LogComment((uint)CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, string.Format(CultureInfo.InvariantCulture, RemoteQueryAdaptee.FullName + "was loaded."));
                            Adaptee = new CDtProtocolHandlerSMBFileSystem();
                        }
                        return Adaptee;
                    }
                }
            }
            // Reached when the guard bit is off or the column check failed for the path.
            if (Adaptee == null || Adaptee.GetType() != defaultAdaptee)
            {
                s_logger.LogComment((uint)CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, string.Format(CultureInfo.InvariantCulture, defaultAdaptee.FullName + "was loaded."));
                Adaptee = new CDtProtocolHandlerSMBFileSystem();
            }
            return Adaptee;
        }


        private static void setLogger()
        {
            // Every instance shares this one logger, fetched under the "Selnevel.elroVo.DMS" name.
            s_logger = CIwLogManager.GetLogger("Selnevel.elroVo.DMS");
        }

        private static void setLimitBreak()
        {
            // Reads the limit value for the "SMB" key and logs it once at message level. For
            // example, a value of 3 turns on both bit tests below.
            CDtLimitBreak limitBreak = new CDtLimitBreak("SMB");
            s_logger.LogComment((uint)CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, string.Format(CultureInfo.InvariantCulture, "limitBreak Value is {0}", limitBreak.LimitValue));
            s_limitBreak = limitBreak.LimitValue;
        }


        /// <summary>
        /// Tests bit value 1: true when s_limitBreak is 1 or 3, false when it is 0 or 2.
        /// </summary>
        internal static bool RemoteQueryGuardBreak => (s_limitBreak & 1) == 1;
        /// <summary>
        /// Tests bit value 2: true when s_limitBreak is 2 or 3, false when it is 0 or 1.
        /// </summary>
        internal static bool DisplayItemsAsOSAttributeSettings => (s_limitBreak & 2) == 2;

        /// <summary>
        /// Writes the dictionary as XML into memory and reads it back as a string. Ownership of the
        /// MemoryStream moves to the StreamReader. strm is nulled inside the using block, so the
        /// finally block closes the stream only if a failure happened before the reader took it.
        /// Otherwise the reader's disposal closes it.
        /// </summary>
        private static string serialize(CDtXmlSerializableDictionary dic)
        {
            string data;
            System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(CDtXmlSerializableDictionary));
            MemoryStream strm = null;
            try
            {
                strm = new MemoryStream();
                ser.Serialize(System.Xml.XmlWriter.Create(strm), dic);
                strm.Flush();
                // Rewinds to the start. Without this the reader would begin at the end of the
                // written data and return an empty string.
                strm.Seek(0, SeekOrigin.Begin);
                using (StreamReader reader = new StreamReader(strm))
                {
                    // Hands the stream to the reader, which disposes it when the using block ends,
                    // and keeps the finally block from closing it a second time.
                    strm = null;
                    data = reader.ReadToEnd();
                    reader.Close();
                }
            }
            finally
            {
                if (strm != null)
                {
                    strm.Close();
                    strm.Dispose();
                }
            }
            return data;
        }

    }
}
