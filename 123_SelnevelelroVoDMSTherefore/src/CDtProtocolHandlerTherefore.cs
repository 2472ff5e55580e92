/*
 * Implements the DMS protocol-handler interfaces by forwarding to one inner
 * CDtProtocolHandlerThereforeCategory that the constructor creates. CabinetPath, CabinetId,
 * AuthObject and every forwarding method read that object. A supported call logs its start with
 * its arguments, forwards (sometimes through another overload here that fills in defaults), and
 * logs its end in finally. Unsupported members throw CDtDMSNotImplementedException at once,
 * without logging. Overloads often differ only in parameter order or count, so the binding decides
 * whether a call works or throws. Only Disconnect catches errors; CanRemove,
 * CanReplaceOuterMoveWithInnerMove and GetPluginVersion return fixed values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
#pragma warning disable 0618

namespace Selnevel.elroVo.DMS.Therefore
{
    /// <summary>
    /// CDtProtocolHandlerTherefore
    /// </summary>
    /// <remarks>
    /// <para>IDtProtocolHandlerDMSインターフェースを実装</para>
    /// </remarks>
    [CDtClassId(5, 3, 1)]
    public partial class CDtProtocolHandlerTherefore
        : IDtProtocolHandlerDMSTherefore
    {
        #region フィールド
        /// <summary>proctocolHandler</summary>
        private CDtProtocolHandlerThereforeCategory protocolHandler;
        #endregion

        #region プロパティ

        /// <summary>認証オブジェクト</summary>
        public object AuthObject
        {
            // The getter reads the inner handler's AuthObject, so it returns what the setter
            // stored there, which can differ from the object originally assigned.
            get
            {
                return this.protocolHandler.AuthObject;
            }
            set
            {
                // The as cast turns any value that does not implement System.Net.ICredentials into
                // null. For example, assigning a plain string stores null on the inner handler
                // rather than throwing.
                this.protocolHandler.AuthObject = value as System.Net.ICredentials;
            }
        }

        /// <summary>キャビネットパス</summary>
        public string CabinetPath
        {
            // There is no storage here. Reads and writes go straight to the inner handler, so the
            // CabinetPath logged by GetCabinetCapability and similar methods is the value the
            // inner handler currently holds.
            get { return this.protocolHandler.CabinetPath; }
            set { this.protocolHandler.CabinetPath = value; }
        }

        /// <summary>
        /// 接続方式
        /// </summary>
        /// <value>
        /// DEFAULT：DEFAULT接続タイプ
        /// SERVER：Server接続タイプ
        /// WCFHTTP：WCF-HTTP接続タイプ
        /// WCFNETTCP：WCF-NETTCP接続タイプ
        /// </value>
        public int Mode { get; set; }

        /// <summary>
        /// 削除済で使用可否
        /// </summary>
        /// <value>
        /// 「削除済で使用可否」
        /// 0:使用しない(デフォルト)
        /// 1:使用する
        /// </value>
        private int m_recycleBinUsed = 0;

        /// <summary>
        /// 削除済で使用可否
        /// </summary>
        /// <value>
        /// 「削除済で使用可否」
        /// 0:使用しない(デフォルト)
        /// 1:使用する
        /// </value>
        public int RecycleBinUsed
        {
            get
            {
                // Unlike CabinetPath, CabinetId and AuthObject, this setting lives in a field of
                // this object and is not copied to the inner handler.
                return m_recycleBinUsed;
            }
            set
            {
                // Any int is accepted. The 0/1 meaning in the summary is not checked here, so
                // values such as 2 or -1 are stored unchanged.
                m_recycleBinUsed = value;
            }
        }

        /// <summary>キャビネットID</summary>
        /// <value>
        /// キャビネットID
        /// -1が設定された場合、プロトコルハンドラディフォルト値を使用する
        /// </value>
        public string CabinetId
        {
            // Stored on the inner handler, not here. No value check happens at this level, so "-1"
            // or any other string is handed over as is.
            get { return this.protocolHandler.CabinetId; }
            set { this.protocolHandler.CabinetId = value; }
        }


        #endregion

        #region コンストラクタ

        // CDtProtocolHandlerTherefore
        /// -------------------------------------------------------------------
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <para>CDtProtocolHandlerTherefoeクラスの新しいインスタンスを初期化します。</para>
        /// -------------------------------------------------------------------
        public CDtProtocolHandlerTherefore()
        {
            // Logs with an empty argument string, since the constructor has no parameters.
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName, string.Empty);
            try
            {
                // This is the only assignment of protocolHandler, and every property and
                // forwarding method dereferences it. The inner handler therefore exists before any
                // other member runs, and one instance serves this object's whole lifetime.
                this.protocolHandler = new CDtProtocolHandlerThereforeCategory();
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
            return;
        }
        #endregion

        #region メソッド

        /// ------------------------------------------------------------------------
        /// <summary>
        /// キャビネットの機能取得
        /// </summary>
        /// <remarks>
        /// DMS_API_800 キャビネットの機能取得（GetCabinetCapability）<br/>
        /// </remarks>
        /// <returns>キャビネット機能</returns>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "01")]
        public CDtCabinetCapability GetCabinetCapability()
        {
            string methodName = CIwLogger.GetMethodName();
            // CabinetPath is read through the property, so the start entry records the path set on
            // the inner handler at call time.
            CDtThereforeLogging.Instance.LogFunctionStart(methodName, "CabinetPath={0}", this.CabinetPath);
            try
            {
                // The capability object comes wholly from the inner handler and is returned
                // unchanged.
                return this.protocolHandler.GetCabinetCapability();
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// キャビネットの機能取得
        /// </summary>
        /// <remarks>
        /// DMS_API_800 キャビネットの機能取得（GetCabinetCapability）<br/>
        /// </remarks>
        /// <param name="i_item">アイテム情報</param>
        /// <returns>キャビネット機能</returns>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "01")]
        public CDtCabinetCapability GetCabinetCapability(CDtItem i_item)
        {
            // The item is ignored, so every item, null included, gives the same result as the
            // parameterless overload. That overload writes the log entries, so this one adds none
            // of its own.
            return this.GetCabinetCapability();
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// キャビネットプロパティ情報取得
        /// </summary>
        /// <remarks>
        /// DMS_API_801 キャビネットプロパティ情報取得（GetCabinetProperties）<br/>
        /// </remarks>
        /// <returns>キャビネットプロパティ情報一覧</returns>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "02")]
        public IList<CDtItemProperty> GetCabinetProperties()
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName, "CabinetPath={0}", this.CabinetPath);
            try
            {
                // The inner handler's property list is returned unchanged; the CDtItem overload
                // below lands here too.
                return this.protocolHandler.GetCabinetProperties();
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// キャビネットプロパティ情報取得
        /// </summary>
        /// <remarks>
        /// DMS_API_801 キャビネットプロパティ情報取得（GetCabinetProperties）<br/>
        /// </remarks>
        /// <param name="i_item">アイテム情報</param>
        /// <returns>キャビネットプロパティ情報一覧</returns>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "02")]
        public IList<CDtItemProperty> GetCabinetProperties(CDtItem i_item)
        {
            // Ignores i_item and delegates, so all items share the single cabinet-wide property
            // list.
            return this.GetCabinetProperties();
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// キャビネットプロパティ更新
        /// </summary>
        /// <remarks>
        /// DMS_API_802 キャビネットプロパティ更新（UpdateCabinetProperties）<br/>
        /// </remarks>
        /// <param name="i_requestingProperties">取得したい属性情報配列</param>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "03")]
        public void UpdateCabinetProperties(IList<CDtItemProperty> i_requestingProperties)
        {
            // Throws before any logging, so a call leaves no start or end entry, only the
            // exception.
            throw CDtDMSNotImplementedException.NewInstance("This method is not supported.");
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// アイテムプロパティ定義情報取得
        /// </summary>
        /// <remarks>
        /// DMS_API_803 アイテムプロパティ定義情報取得（GetItemPropertyDefinitions）<br/>
        /// </remarks>
        /// <returns>アイテムプロパティ定義情報</returns>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "04")]
        public CDtCabinetItemPropertyDefinition GetItemPropertyDefinitions()
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName, "CabinetPath={0}", this.CabinetPath);
            try
            {
                // Returns the inner handler's definition object; the CDtItem overload below shares
                // this path.
                return this.protocolHandler.GetItemPropertyDefinitions();
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// アイテムプロパティ定義情報取得
        /// </summary>
        /// <remarks>
        /// DMS_API_803 アイテムプロパティ定義情報取得（GetItemPropertyDefinitions）<br/>
        /// </remarks>
        /// <param name="i_item">アイテム情報</param>
        /// <returns>アイテムプロパティ定義情報</returns>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "04")]
        public CDtCabinetItemPropertyDefinition GetItemPropertyDefinitions(CDtItem i_item)
        {
            // The item argument has no effect; the result matches the parameterless call.
            return this.GetItemPropertyDefinitions();
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// 拡張アイテムプロパティ定義情報取得
        /// </summary>
        /// <remarks>
        /// DMS_API_804 拡張アイテムプロパティ定義情報取得（Get拡張ItemPropertyDefinitions）<br/>
        /// </remarks>
        /// <returns>アイテムプロパティ定義情報</returns>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "05")]
        public IList<CDtItemProperty> GetExtensionItemProperties()
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName, "CabinetPath={0}", this.CabinetPath);
            try
            {
                // Forwards with no arguments and returns the inner handler's list unchanged.
                return this.protocolHandler.GetExtensionItemProperties();
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// 拡張アイテムプロパティ定義情報取得
        /// </summary>
        /// <remarks>
        /// DMS_API_804 拡張アイテムプロパティ定義情報取得（Get拡張ItemPropertyDefinitions）<br/>
        /// </remarks>
        /// <param name="i_item">アイテム情報</param>
        /// <returns>アイテムプロパティ定義情報</returns>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "05")]
        public IList<CDtItemProperty> GetExtensionItemProperties(CDtItem i_item)
        {
            // Ignores i_item like the other cabinet-wide overloads and delegates to the
            // parameterless form.
            return this.GetExtensionItemProperties();
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// アイテム一覧取得
        /// </summary>
        /// <remarks>
        /// DMS_API_805 アイテム一覧取得（GetItemList）<br/>
        /// </remarks>
        /// <param name="i_folder">アイテム情報</param>
        /// <param name="i_requestingProperties">取得したい属性情報配列</param>
        /// <param name="i_thumbnailsRequest">サムネイル情報設定</param>
        /// <param name="i_maxcount">取りに行く最大数</param>
        /// <param name="io_pagingKey">取りに行く開始位置,お次の開始位置</param>
        /// <returns>アイテムリスト</returns>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "06")]
        public IList<CDtItem> GetItemList(
            CDtItem i_folder,
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            int i_maxCount,
            ref string io_pagingKey)
        {
            // Throws before touching io_pagingKey, so the caller's paging key keeps exactly the
            // value it passed in.
            throw CDtDMSNotImplementedException.NewInstance("This method is not supported.");
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// アイテムプロパティ情報取得
        /// </summary>
        /// <remarks>
        /// DMS_API_806 アイテムプロパティ情報取得（GetItemProperties）<br/>
        /// </remarks>
        /// <param name="i_requestingProperties">取得したい属性情報配列</param>
        /// <param name="i_thumbnailsRequest">サムネイル情報設定</param>
        /// <param name="i_item">アイテム情報</param>
        /// <returns>アイテムプロパティ情報</returns>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "07")]
        public IList<CDtItemProperty> GetItemProperties(
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            CDtItem i_item)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName, "i_requestingProperties=[{0}],i_thumbnailsRequest=[{1}],i_item=[{2}]",
                i_requestingProperties,
                i_thumbnailsRequest,
                i_item);
            
            try
            {
                // Delegates to the four-argument GetItemProperties in the other part with false
                // for the summary flag. One call writes two nested pairs: start here, start there,
                // end there, end here.
                return this.GetItemProperties(i_requestingProperties, i_thumbnailsRequest, i_item, false);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }

        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// アイテム情報取得
        /// </summary>
        /// <remarks>
        /// DMS_API_807_805 アイテム情報取得（GetItem）<br/>
        /// </remarks>
        /// <param name="i_requestingProperties">取得したい属性情報配列</param>
        /// <param name="i_thumbnailsRequest">サムネイル情報設定</param>
        /// <param name="i_item">アイテム情報</param>
        /// <returns>アイテム情報</returns>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "08")]
        public CDtItem GetItem(
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            CDtItem i_item)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName, "i_requestingProperties=[{0}],i_thumbnailsRequest=[{1}],i_item=[{2}]",
                i_requestingProperties,
                i_thumbnailsRequest,
                i_item);
            try
            {
                // Same pattern as GetItemProperties: it adds false for the summary flag, and the
                // four-argument GetItem then forwards to the inner handler.
                return this.GetItem(i_requestingProperties, i_thumbnailsRequest, i_item, false);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// アイテムプロパティ更新
        /// </summary>
        /// <remarks>
        /// DMS_API_808 アイテムプロパティ更新（UpdateItemProperties）<br/>
        /// </remarks>
        /// <param name="i_item">アイテム情報</param>
        /// <param name="i_properties">プロパティ情報</param>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "09")]
        public void UpdateItemProperties(
                CDtItem i_item,
                IList<CDtItemProperty> i_properties)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName, "i_item=[{0}],i_properties=[{1}]", i_item, i_properties);
            try
            {
                // Supplies string.Empty as the check-in comment and calls the three-argument
                // overload, which does the forwarding.
                this.UpdateItemProperties(i_item, i_properties, string.Empty);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// フォルダ作成
        /// </summary>
        /// <remarks>
        /// DMS_API_809 フォルダ作成（CreateFolder）<br/>
        /// </remarks>
        /// <param name="i_newItem">作成フォルダのアイテム情報</param>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "10")]
        public void CreateFolder(CDtItem i_newItem)
        {
            // Folder creation is not offered. The call throws before logging.
            throw CDtDMSNotImplementedException.NewInstance("This method is not supported.");
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// アイテム削除
        /// </summary>
        /// <remarks>
        /// DMS_API_811 アイテム削除（Delete）<br/>
        /// </remarks>
        /// <param name="i_item">アイテム情報</param>
        /// <param name="i_force">リードオンリーファイル対応</param>
        /// <param name="i_RecycleBinOperation">ごみ箱操作オプション</param>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "11")]
        public void Delete(CDtItem i_item, bool i_force, int i_RecycleBinOperation)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(
                                        methodName,
                                        "i_item=[{0}],i_force=[{1}],i_RecycleBinOperation=[{2}]",
                                        i_item,
                                        i_force,
                                        i_RecycleBinOperation);
            try
            {
                // i_force is logged but not forwarded; only the item and recycle-bin option reach
                // the inner Delete. A call with i_force true behaves exactly like one with false.
                this.protocolHandler.Delete(i_item, i_RecycleBinOperation);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// 内部移動
        /// </summary>
        /// <remarks>
        /// DMS_API_813 内部移動（InnerMove）<br/>
        /// </remarks>
        /// <param name="i_sourceItem">元アイテム情報</param>
        /// <param name="i_destItem">移動先アイテム情報</param>
        /// <param name="i_force">リードオンリーファイル対応</param>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "13")]
        public void InnerMove(
                CDtItem i_sourceItem,
                CDtItem i_destItem,
                bool i_force)
        {
            // Both InnerMove overloads throw, including the five-argument one below, so moving
            // within this handler always fails with CDtDMSNotImplementedException.
            throw CDtDMSNotImplementedException.NewInstance("This method is not supported.");
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// 内部コピー
        /// </summary>
        /// <remarks>
        /// DMS_API_814 内部コピー（InnerCopy）<br/>
        /// </remarks>
        /// <param name="i_sourceItem">元アイテム情報</param>
        /// <param name="i_destItem">コピー先アイテム情報</param>
        /// <param name="i_force">リードオンリーファイル対応</param>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "14")]
        public void InnerCopy(
                CDtItem i_sourceItem,
                CDtItem i_destItem,
                bool i_force)
        {
            // This three-argument InnerCopy throws. The two-argument InnerCopy(source, comment) in
            // the other part forwards to DocumentInnerCopy, so callers need that signature.
            throw CDtDMSNotImplementedException.NewInstance("This method is not supported.");
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// 接続
        /// </summary>
        /// <remarks>
        /// DMS_API_838 接続（Connect）<br/>
        /// </remarks>
        /// ------------------------------------------------------------------------
        [CDtApiId("DMT", "38")]
        public void Connect()
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName);
            try
            {
                // Passes false to the inner Connect. SessionChangeConnect passes true, and that
                // flag is the only difference between the two entry points.
                this.protocolHandler.Connect(false);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// 切断
        /// </summary>
        /// <remarks>
        /// DMS_API_839 切断（Disconnect）<br/>
        /// </remarks>
        /// ------------------------------------------------------------------------
        [CDtApiId("DMT", "39")]
        public void Disconnect()
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName);
            try
            {
                // Any exception from the inner Disconnect is caught and only logged as an error.
                // The method returns normally even if the disconnect failed, and the end entry is
                // still written.
                this.protocolHandler.Disconnect();
            }
            catch (System.Exception ex)
            {
                CDtThereforeLogging.Instance.LogErrorException(ex);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// ドキュメントアップロード
        /// </summary>
        /// <remarks>
        /// DMS_API_815 ドキュメントアップロード（Upload）<br/>
        /// </remarks>
        /// <param name="i_sourcePath">アップロードファイルフルパス</param>
        /// <param name="i_destItem">アップロード先フォルダアイテム情報</param>
        /// <param name="i_force"></param>
        /// <param name="i_properties">アップロード後の属性情報配列</param>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "15")]
        public void Upload(
                string i_sourcePath,
                CDtItem i_destItem,
                bool i_force,
                IList<CDtItemProperty> i_properties)
        {
            // This overload, with i_force before the property list, throws. The Upload overloads
            // without a bool parameter forward to the inner handler.
            throw CDtDMSNotImplementedException.NewInstance("This method is not supported.");
            
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// ダウンロード
        /// </summary>
        /// <remarks>
        /// DMS_API_816 ダウンロード（Download）<br/>
        /// </remarks>
        /// <param name="i_sourceItem">ダウンロードアイテム情報</param>
        /// <param name="i_destPath">ダウンロード先フルパス</param>
        /// <param name="i_force"></param>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "16")]
        public void Download(
                CDtItem i_sourceItem,
                string i_destPath,
                bool i_force)
        {
            // Download(CDtItem, string, bool) throws, while Download(string, CDtItem, bool)
            // forwards. Only argument order separates them: passing the item first fails, passing
            // the folder path first succeeds.
            throw CDtDMSNotImplementedException.NewInstance("This method is not supported.");
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// 新規ドキュメント登録・バージョンチェックイン
        /// </summary>
        /// <remarks>
        /// DMS_API_817 新規ドキュメント登録・バージョンチェックイン（CheckIn）<br/>
        /// </remarks>
        /// <param name="i_item">バージョンチェックインアイテム情報</param>
        /// <param name="i_versionType">バージョンアップ種別</param>
        /// <param name="i_checkinComment">バージョン情報備考</param>
        /// <returns>チェックインアイテム情報</returns>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "17")]
        public CDtItem CheckIn(
                CDtItem i_item,
                int i_versionType,
                string i_checkinComment)
        {
            string methodName = CIwLogger.GetMethodName();
            // i_versionType appears only in this log entry.
            CDtThereforeLogging.Instance.LogFunctionStart(methodName, "i_item=[{0}],i_versionType=[{1}],i_checkinComment=[{2}]",
                                                                        i_item, i_versionType, i_checkinComment);
            try
            {
                // The inner CheckIn receives only the item and comment, so every version type
                // value yields the same check-in. The returned item is the inner handler's result.
                return this.protocolHandler.CheckIn(i_item, i_checkinComment);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// バージョンチェックアウト
        /// </summary>
        /// <remarks>
        /// DMS_API_818 バージョンチェックアウト（CheckOut）<br/>
        /// </remarks>
        /// <param name="i_item">ドキュメントアイテム情報</param>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "18")]
        public void CheckOut(CDtItem i_item)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName, "i_item=[{0}]", i_item);
            try
            {
                // Forwards the item unchanged; any failure from the inner handler propagates after
                // the end entry is logged.
                this.protocolHandler.CheckOut(i_item);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// バージョンチェックアウト取消
        /// </summary>
        /// <remarks>
        /// DMS_API_819 バージョンチェックアウト取消（UndoCheckOut）<br/>
        /// </remarks>
        /// <param name="i_item">ドキュメントアイテム情報</param>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "19")]
        public void UndoCheckOut(CDtItem i_item)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName, "i_item=[{0}]", i_item);
            try
            {
                // Same shape as CheckOut: it forwards the item to the inner UndoCheckOut and adds
                // no checks of its own.
                this.protocolHandler.UndoCheckOut(i_item);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// バージョン履歴取得
        /// </summary>
        /// <remarks>
        /// DMS_API_820 バージョン履歴取得（GetVersions）<br/>
        /// </remarks>
        /// <param name="i_item">バージョン履歴ファイルのアイテム情報</param>
        /// <returns>バージョン履歴情報リスト</returns>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "20")]
        public IList<CDtHistoryInfo> GetVersions(CDtItem i_item)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName, "i_item=[{0}]", i_item);
            try
            {
                // Returns the inner handler's history list unchanged.
                return this.protocolHandler.GetVersions(i_item);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// バージョンリストア
        /// </summary>
        /// <remarks>
        /// DMS_API_821 バージョンリストア（RestoreVersion）<br/>
        /// </remarks>
        /// <param name="i_item">リストア先ドキュメントのアイテム情報</param>
        /// <param name="i_versionValue">リストアしたいバージョン(1.0の場合は"1.0"で、1の場合は"1"です)</param>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "21")]
        public void RestoreVersion(
                CDtItem i_item,
                string i_versionValue)
        {
            // The two-argument RestoreVersion throws. The three-argument form, which takes a
            // check-in comment, is the working one.
            throw CDtDMSNotImplementedException.NewInstance("This method is not supported.");
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// バージョンダウンロード
        /// </summary>
        /// <remarks>
        /// DMS_API_822 バージョンダウンロード（DownloadVersion）<br/>
        /// </remarks>
        /// <param name="i_item">バージョン情報を持つファイルのアイテム情報</param>
        /// <param name="i_destPath">ダウンロード先フルパス</param>
        /// <param name="i_versionValue">ダウンロードしたいバージョン(1.0の場合は"1.0"で、1の場合は"1"です)</param>
        /// <param name="i_force"></param>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "22")]
        public void DownloadVersion(
                CDtItem i_item,
                string i_destPath,
                string i_versionValue,
                bool i_force)
        {
            // DownloadVersion(CDtItem, string, string, bool) throws; DownloadVersion(string,
            // CDtItem, string, bool) in the other part forwards. As with Download, putting the
            // item first binds to this overload and fails.
            throw CDtDMSNotImplementedException.NewInstance("This method is not supported.");
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// 削除済アイテム一覧取得
        /// </summary>
        /// <remarks>
        /// DMS_API_823 削除済アイテム一覧取得（GetRecycleBinItemList）<br/>
        /// </remarks>
        /// <param name="i_maxcount">取りに行く最大数</param>
        /// <param name="io_pagingKey">取りに行く開始位置,お次の開始位置</param>
        /// <returns>削除済アイテム</returns>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "23")]
        public IList<CDtRecycleBinItem> GetRecycleBinItemList(
                int i_maxCount,
                ref string io_pagingKey)
        {
            // The paged recycle-bin listing throws without assigning io_pagingKey. The date-range
            // overload GetRecycleBinItemList(DateTime?, DateTime?) is the working one.
            throw CDtDMSNotImplementedException.NewInstance("This method is not supported.");
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// 削除済アイテム復元
        /// </summary>
        /// <remarks>
        /// DMS_API_824 削除済アイテム復元（RestoreRecycleBinItems）<br/>
        /// </remarks>
        /// <param name="i_restoreItems">復元アイテム情報</param>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "24")]
        public void RestoreRecycleBinItems(IList<CDtRecycleBinItem> i_restoreItems)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName, "i_restoreItems=[{0}]", i_restoreItems);
            try
            {
                // Both RestoreRecycleBinItems overloads end in this same inner call. The Phase6
                // form adds only logging of its progress and cancellation arguments.
                this.protocolHandler.RestoreRecycleBinItems(i_restoreItems);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// 削除済アイテム削除
        /// </summary>
        /// <remarks>
        /// DMS_API_825 削除済アイテム削除（DeleteRecycleBinItems）<br/>
        /// </remarks>
        /// <param name="i_deleteItems">削除アイテム情報</param>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "25")]
        public void DeleteRecycleBinItems(IList<CDtRecycleBinItem> i_deleteItems)
        {
            // DeleteRecycleBinItems(list) throws; DeleteRecycleBinItems(list, bool) in the other
            // part forwards, so the media flag must be supplied.
            throw CDtDMSNotImplementedException.NewInstance("This method is not supported.");
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// 削除済メディアアイテム削除
        /// </summary>
        /// <remarks>
        /// DMS_API_826 削除済メディアアイテム削除（DeleteRecycleBinItemsAll）<br/>
        /// </remarks>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "26")]
        public void DeleteRecycleBinItemsAll()
        {
            // Both DeleteRecycleBinItemsAll overloads throw, with or without a folder item.
            throw CDtDMSNotImplementedException.NewInstance("This method is not supported.");
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// 特定フォルダ以下ごみ箱削除
        /// </summary>
        /// <remarks>
        /// DMS_API_826 特定フォルダ以下ごみ箱削除（DeleteRecycleBinItemsAll）<br/>
        /// </remarks>
        /// <param name="i_item">アイテム情報</param>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "26")]
        public void DeleteRecycleBinItemsAll(CDtItem i_item)
        {
            throw CDtDMSNotImplementedException.NewInstance("This method is not supported.");
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// 属性検索
        /// </summary>
        /// <remarks>
        /// DMS_API_828 属性検索（AttributeSearch）<br/>
        /// </remarks>
        /// <param name="i_searchCondition">検索条件情報</param>
        /// <param name="i_folder">検索フォルダ情報</param>
        /// <param name="i_requestingProperties">取得したい属性情報配列</param>
        /// <param name="i_thumbnailsRequest">サムネイル情報設定</param>
        /// <param name="i_maxcount">取りに行く最大数</param>
        /// <param name="io_pagingKey">取りに行く開始位置,お次の開始位置</param>
        /// <param name="io_cancel">キャンセル</param>
        /// <returns>アイテム一覧</returns>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "27")]
        public IList<CDtItem> AttributeSearch(
            CDtSearchCondition i_searchCondition,
            CDtItem i_folder,
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            int i_maxCount,
            ref string io_pagingKey,
            ref bool io_cancel)
        {
            string methodName = CIwLogger.GetMethodName();
            // Logs io_pagingKey and io_cancel as they are on entry; values written back by the
            // inner handler are not logged.
            CDtThereforeLogging.Instance.LogFunctionStart(methodName, 
                "i_searchCondition=[{0}],i_folder=[{1}],i_requestingProperties=[{2}],i_thumbnaisRequest=[{3}],i_maxCount=[{4}],io_pagingKey=[{5}],io_cancel=[{6}]",
                i_searchCondition,
                i_folder,
                i_requestingProperties,
                i_thumbnailsRequest,
                i_maxCount,
                io_pagingKey,
                io_cancel);
            try
            {
                // i_folder and i_thumbnailsRequest are logged but not forwarded. The condition,
                // requested properties and max count go through, and the ref arguments let any
                // paging key or cancel value the inner handler writes reach the caller once the
                // call returns.
                return this.protocolHandler.AttributeSearch(i_searchCondition, i_requestingProperties, i_maxCount, ref io_pagingKey, ref io_cancel);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// 属性Directly検索
        /// </summary>
        /// <remarks>
        /// DMS_API_829 属性Directly検索（AttributeSearchDirectly）<br/>
        /// </remarks>
        /// <param name="i_searchCondition">検索条件情報</param>
        /// <param name="i_folder">検索フォルダ情報</param>
        /// <param name="i_requestingProperties">取得したい属性情報配列</param>
        /// <param name="i_thumbnailsRequest">サムネイル情報設定</param>
        /// <param name="i_maxcount">取りに行く最大数</param>
        /// <param name="io_pagingKey">取りに行く開始位置,お次の開始位置</param>
        /// <param name="io_cancel">キャンセル</param>
        /// <returns>アイテム一覧</returns>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "28")]
        public IList<CDtItem> AttributeSearchDirectly(
            CDtSearchCondition i_searchCondition,
            CDtItem i_folder,
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            int i_maxCount,
            ref string io_pagingKey,
            ref bool io_cancel)
        {

            // Throws without assigning io_pagingKey or io_cancel, so both keep the caller's
            // values.
            throw CDtDMSNotImplementedException.NewInstance("This method is not supported.");
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// 全文検索
        /// </summary>
        /// <remarks>
        /// DMS_API_830 全文検索（FullTextSearch）<br/>
        /// </remarks>
        /// <param name="i_searchCondition">検索条件情報</param>
        /// <param name="i_folder">検索フォルダ情報</param>
        /// <param name="i_requestingProperties">取得したい属性情報配列</param>
        /// <param name="i_thumbnailsRequest">サムネイル情報設定</param>
        /// <param name="i_maxcount">取りに行く最大数</param>
        /// <param name="io_pagingKey">取りに行く開始位置,お次の開始位置</param>
        /// <param name="io_cancel">キャンセル</param>
        /// <returns>アイテム一覧</returns>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "29")]
        public IList<CDtItem> FullTextSearch(
            CDtSearchCondition i_searchCondition,
            CDtItem i_folder,
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            int i_maxCount,
            ref string io_pagingKey,
            ref bool io_cancel)
        {

            // Full-text search throws in the same way, leaving the ref arguments untouched.
            throw CDtDMSNotImplementedException.NewInstance("This method is not supported.");
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// 検索機能取得
        /// </summary>
        /// <remarks>
        /// DMS_API_831 検索機能取得（GetSearchCapability）<br/>
        /// </remarks>
        /// <returns>検索機能</returns>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "31")]
        public string GetSearchCapability()
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName, "CabinetPath={0}", this.CabinetPath);
            try
            {
                // The capability string is produced by the inner handler and returned unchanged.
                return this.protocolHandler.GetSearchCapability();
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// ダイレクト参照可能なパスの取得
        /// </summary>
        /// <remarks>
        /// DMS_API_833 ダイレクト参照可能なパスの取得（GetDirectReferencePath）<br/>
        /// </remarks>
        /// <param name="i_item">アイテム情報</param>
        /// <returns>ダイレクト参照可能なパス</returns>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "33")]
        public string GetDirectReferencePath(CDtItem i_item)
        {
            // Throws before logging; no path is produced for any item.
            throw CDtDMSNotImplementedException.NewInstance("This method is not supported.");
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// ファイル名制限情報取得
        /// </summary>
        /// <remarks>
        /// DMS_API_835 ファイル名制限情報取得（GetNameRestrict）<br/>
        /// </remarks>
        /// <returns>ファイル名制限情報</returns>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "35")]
        public string GetNameRestrict()
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName, "CabinetPath={0}", this.CabinetPath);
            try
            {
                // Forwards with no arguments; the restriction string comes from the inner handler.
                return this.protocolHandler.GetNameRestrict();
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// 選択されたアイテムリスト削除可
        /// </summary>
        /// <remarks>
        /// DMS_API_836 選択されたアイテムリスト削除可（CanRemove）<br/>
        /// </remarks>
        /// <param name="i_item">アイテム情報</param>
        /// <returns>true or false</returns>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "36")]
        public bool CanRemove(CDtItem i_item)
        {
            // Returns true for every item, null included, without consulting the inner handler or
            // logging.
            return true;
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// 簡易検索
        /// </summary>
        /// <remarks>
        /// DMS_API_837 簡易検索（SimpleSearch）<br/>
        /// </remarks>
        /// <param name="i_searchCondition">検索条件情報</param>
        /// <param name="i_folder">検索フォルダ情報</param>
        /// <param name="i_requestingProperties">取得したい属性情報配列</param>
        /// <param name="i_thumbnailsRequest">サムネイル情報設定</param>
        /// <param name="i_maxcount">取りに行く最大数</param>
        /// <param name="io_pagingKey">取りに行く開始位置,お次の開始位置</param>
        /// <param name="io_cancel">キャンセル</param>
        /// <returns>アイテム一覧</returns>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "37")]
        public IList<CDtItem> SimpleSearch(
            CDtSearchCondition i_searchCondition,
            CDtItem i_folder,
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            int i_maxCount,
            ref string io_pagingKey,
            ref bool io_cancel)
        {
            string methodName = CIwLogger.GetMethodName();
            // Same logging layout as AttributeSearch, with the entry values of the ref arguments.
            CDtThereforeLogging.Instance.LogFunctionStart(methodName,
                "i_searchCondition=[{0}],i_folder=[{1}],i_requestingProperties=[{2}],i_thumbnailsRequest=[{3}],i_maxCount=[{4}],io_pagingKey=[{5}],io_cancel=[{6}]",
                i_searchCondition,
                i_folder,
                i_requestingProperties,
                i_thumbnailsRequest,
                i_maxCount,
                io_pagingKey,
                io_cancel);
            try
            {
                // Like AttributeSearch, this forwards only the condition, requested properties and
                // max count, plus both ref arguments. i_folder and i_thumbnailsRequest are logged
                // only.
                return this.protocolHandler.SimpleSearch(i_searchCondition, i_requestingProperties, i_maxCount, ref io_pagingKey, ref io_cancel);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// プラグインバージョン取得
        /// </summary>
        /// <remarks>
        /// DMS_API_840 プラグインバージョン取得（GetPluginVersion）<br/>
        /// </remarks>
        /// <returns>プラグインバージョン</returns>
        /// ------------------------------------------------------------------------
        [CDtApiId("DMT", "40")]
        public string GetPluginVersion()
        {
            // Returns a fixed string with no logging and no inner handler call, so it answers the
            // same whether or not Connect has run.
            return "4.3.0.0";
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// ファイルシステムワッチャー追加
        /// </summary>
        /// <remarks>
        /// ファイルシステムワッチャー追加（AddFileSystemWatcher）<br/>
        /// </remarks>
        /// ------------------------------------------------------------------------
        public void AddFileSystemWatcher(string i_path, NotifyFilters i_notifyFilter, EventHandler<CDtFileSystemEventArgs> i_eventHandler, DtFileSystemWatcherOption i_option)
        {
            // All four file-system-watcher members throw, so registering, clearing, listing or
            // removing watchers through this handler always fails.
            throw CDtDMSNotImplementedException.NewInstance("This method is not supported.");
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// ファイルシステムワッチャー登録情報全削除
        /// </summary>
        /// <remarks>
        /// ファイルシステムワッチャー登録情報全削除（ClearFileSystemWatcher）<br/>
        /// </remarks>
        /// ------------------------------------------------------------------------
        public void ClearFileSystemWatcher()
        {
            // Throws like AddFileSystemWatcher, with no registration state to clear.
            throw CDtDMSNotImplementedException.NewInstance("This method is not supported.");
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// ファイルシステムワッチャーパスリスト取得
        /// </summary>
        /// <remarks>
        /// ファイルシステムワッチャーパスリスト取得（GetFileSystemWatcherPathList）<br/>
        /// </remarks>
        /// <returns>ワッチャー対象のパスリスト</returns>
        /// ------------------------------------------------------------------------
        public IList<string> GetFileSystemWatcherPathList()
        {
            // Throws rather than returning an empty list, so callers cannot treat the result as
            // "no watched paths".
            throw CDtDMSNotImplementedException.NewInstance("This method is not supported.");
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// ファイルシステムワッチャー登録情報削除
        /// </summary>
        /// <remarks>
        /// ファイルシステムワッチャー登録情報削除（RemoveFileSystemWatcher）<br/>
        /// </remarks>
        /// <param name="i_path">監視対象のパス情報</param>
        /// ------------------------------------------------------------------------
        public void RemoveFileSystemWatcher(string i_path)
        {
            // Throws whatever path is given.
            throw CDtDMSNotImplementedException.NewInstance("This method is not supported.");
        }
        #endregion

        #region 拡張機能

        /// ------------------------------------------------------------------------
        /// <summary>
        /// 拡張機能の使用可能判定
        /// </summary>
        /// <remarks>
        /// DMS_API_844 拡張機能の使用可判定（CanUseExtensionFunction）<br/>
        /// </remarks>
        /// <param name="i_protocolHandler">プロトコルハンドラ</param>
        /// <param name="i_option">オプション</param>
        /// <returns>拡張機能の使用可否</returns>
        /// ------------------------------------------------------------------------
        [CDtApiId("DMT", "44")]
        public bool CanUseExtensionFunction(IDtProtocolHandler i_protocolHandler, object i_option)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName, "i_protocolHandler=[{0}],i_option=[{1}]",
                                                          i_protocolHandler, i_option);
            try
            {
                // The inner CanUseExtensionFunction receives only the other protocol handler, so
                // the answer does not depend on i_option.
                return this.protocolHandler.CanUseExtensionFunction(i_protocolHandler);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// 外部コピー
        /// </summary>
        /// <remarks>
        /// DMS_API_846 外部コピー（ExtensionCopy）<br/>
        /// </remarks>
        /// <param name="i_sourceItem">元アイテム情報</param>
        /// <param name="i_destItem">コピー先アイテム情報</param>
        /// <param name="i_force">リードオンリーファイル対応</param>
        /// <param name="i_option">オプション</param>
        /// ------------------------------------------------------------------------
        public void ExtensionCopy(
                CDtItem i_sourceItem,
                CDtItem i_destItem,
                bool i_force,
                object i_option)
        {
            // This four-argument ExtensionCopy throws. ExtensionCopy(source, dest, comment) in the
            // other part forwards to DocumentExtensionCopy.
            throw CDtDMSNotImplementedException.NewInstance("This method is not supported.");
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// 外部移動
        /// </summary>
        /// <remarks>
        /// DMS_API_848 外部移動（ExtensionMove）<br/>
        /// </remarks>
        /// <param name="i_sourceItem">元アイテム情報</param>
        /// <param name="i_destItem">移動先アイテム情報</param>
        /// <param name="i_force">リードオンリーファイル対応</param>
        /// <param name="i_option">オプション</param>
        /// ------------------------------------------------------------------------
        public void ExtensionMove(
                CDtItem i_sourceItem,
                CDtItem i_destItem,
                bool i_force,
                object i_option)
        {
            // External moves are not offered; there is no working ExtensionMove overload.
            throw CDtDMSNotImplementedException.NewInstance("This method is not supported.");
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// 属性検索
        /// </summary>
        /// <remarks>
        /// DMS_API_828 属性検索（AttributeSearch）<br/>
        /// </remarks>
        /// <param name="i_searchCondition">検索条件情報</param>
        /// <param name="i_folder">検索フォルダ情報</param>
        /// <param name="i_requestingProperties">取得したい属性情報配列</param>
        /// <param name="i_thumbnailsRequest">サムネイル情報設定</param>
        /// <param name="i_maxcount">取りに行く最大数</param>
        /// <param name="i_usedDB">DBの使用可否</param>
        /// <param name="io_pagingKey">取りに行く開始位置,お次の開始位置</param>
        /// <param name="io_cancel">キャンセル</param>
        /// <returns>アイテム一覧</returns>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "27")]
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
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName,
                "i_searchCondition=[{0}],i_folder=[{1}],i_requestingProperties=[{2}],i_thumbnaisRequest=[{3}],i_maxCount=[{4}],i_usedDB=[{5}],io_pagingKey=[{6}],io_cancel=[{7}]",
                i_searchCondition,
                i_folder,
                i_requestingProperties,
                i_thumbnailsRequest,
                i_maxCount,
                i_usedDB,
                io_pagingKey,
                io_cancel);
            try
            {
                // i_usedDB is logged only. The call goes to the seven-argument AttributeSearch, so
                // the result equals that overload's with the same arguments, and one call writes
                // two nested start/end pairs.
                return this.AttributeSearch(i_searchCondition,
                                i_folder,
                                i_requestingProperties,
                                i_thumbnailsRequest,
                                i_maxCount,
                                ref io_pagingKey,
                                ref io_cancel);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// 内部コピー
        /// </summary>
        /// <remarks>
        /// DMS_API_850 内部コピー（InnerCopy）<br/>
        /// </remarks>
        /// <param name="i_sourceItem">元アイテム情報</param>
        /// <param name="i_destItem">コピー先アイテム情報</param>
        /// <param name="i_force">リードオンリーファイル対応</param>
        /// <param name="i_properties">属性情報</param>
        /// ------------------------------------------------------------------------
        public void InnerCopy(
                                CDtItem i_sourceItem,
                                CDtItem i_destItem,
                                bool i_force,
                                string i_rootPath,
                                IList<CDtItemProperty> i_properties)
        {
            // This five-argument InnerCopy throws regardless of i_rootPath or the properties.
            throw CDtDMSNotImplementedException.NewInstance("This method is not supported.");
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// 内部移動
        /// </summary>
        /// <remarks>
        /// DMS_API_853 内部移動（InnerMove）<br/>
        /// </remarks>
        /// <param name="i_sourceItem">元アイテム情報</param>
        /// <param name="i_destItem">移動先アイテム情報</param>
        /// <param name="i_force">リードオンリーファイル対応</param>
        /// <param name="i_properties">属性情報</param>
        /// ------------------------------------------------------------------------
        public void InnerMove(
                                CDtItem i_sourceItem,
                                CDtItem i_destItem,
                                bool i_force,
                                string i_rootPath,
                                IList<CDtItemProperty> i_properties)
        {
            // Five-argument InnerMove throws as well.
            throw CDtDMSNotImplementedException.NewInstance("This method is not supported.");
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// DB登録除外フォルダ存在判定
        /// </summary>
        /// <remarks>
        /// DMS_API_856 DB登録除外フォルダ存在判定（IsDBExcludeFolder）<br/>
        /// </remarks>
        /// <param name="i_folderPath">判定フォルダパス</param>
        /// <returns>判定結果</returns>
        /// ------------------------------------------------------------------------
        public bool IsDBExcludeFolder(string i_folderPath)
        {
            // Throws instead of answering, so callers get an exception rather than true or false.
            throw CDtDMSNotImplementedException.NewInstance("This method is not supported.");
        }

        #endregion

        #region Phase3

        /// ------------------------------------------------------------------------
        /// <summary>
        /// 簡易検索
        /// </summary>
        /// <remarks>
        /// DMS_API_857 簡易検索（SimpleSearch）<br/>
        /// </remarks>
        /// <param name="i_searchCondition">検索条件情報</param>
        /// <param name="i_folder">検索フォルダ情報</param>
        /// <param name="i_requestingProperties">取得したい属性情報配列</param>
        /// <param name="i_thumbnailsRequest">サムネイル情報設定</param>
        /// <param name="i_maxcount">取りに行く最大数</param>
        /// <param name="i_usedDB">DBの使用可否</param>
        /// <param name="io_pagingKey">取りに行く開始位置,お次の開始位置</param>
        /// <param name="io_cancel">キャンセル</param>
        /// <returns>アイテム一覧</returns>
        /// ------------------------------------------------------------------------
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
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName,
                "i_searchCondition=[{0}],i_folder=[{1}],i_requestingProperties=[{2}],i_thumbnailsRequest=[{3}],i_maxCount=[{4}],i_usedDB=[{5}],io_pagingKey=[{6}],io_cancel=[{7}]",
                i_searchCondition,
                i_folder,
                i_requestingProperties,
                i_thumbnailsRequest,
                i_maxCount,
                i_usedDB,
                io_pagingKey,
                io_cancel);
            try
            {
                // Drops i_usedDB and calls the seven-argument SimpleSearch; the ref arguments pass
                // through both levels, so values written by the inner handler still reach the
                // caller.
                return this.SimpleSearch(i_searchCondition, i_folder,
                                i_requestingProperties,
                                i_thumbnailsRequest,
                                i_maxCount,
                                ref io_pagingKey,
                                ref io_cancel);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// 外部移動、外部コピーを内部移動、内部コピーに置き換え可否判定
        /// </summary>
        /// <remarks>
        /// DMS_API_858 外部移動、外部コピーを内部移動、内部コピーに置き換え可否（CanReplaceOuterMoveWithInnerMove）<br/>
        /// </remarks>
        /// <param name="i_sourceProtoclolHandlerType">参照元のプロトコルハンドラタイプが格納されます。</param>
        /// <param name="i_destProtoclolHandlerType">参照コピー先のプロトコルハンドラタイプが格納されます。</param>
        /// <param name="i_destProtocolHandler">コピー先のプロトコルハンドラが格納されます。</param>
        /// <returns>
        /// True：外部移動、外部コピーを内部移動、内部コピーに置き換える。
        /// False：外部移動、外部コピーを内部移動、内部コピーに置き換えない。
        /// </returns>
        public bool CanReplaceOuterMoveWithInnerMove(string i_sourceProtoclolHandlerType, string i_destProtoclolHandlerType, IDtProtocolHandler i_destProtocolHandler)
        {
            // Returns false whatever handler types or destination handler are passed, without
            // logging or asking the inner handler.
            return false;
        }
        #endregion

        #region Phase4
        /// ------------------------------------------------------------------------
        /// <summary>
        /// 簡易検索
        /// </summary>
        /// <remarks>
        /// DMS_API_859 簡易検索（SimpleSearch）<br/>
        /// </remarks>
        /// <param name="i_searchCondition">検索条件情報</param>
        /// <param name="i_folder">検索フォルダ情報</param>
        /// <param name="i_requestingProperties">取得したい属性情報配列</param>
        /// <param name="i_thumbnailsRequest">サムネイル情報設定</param>
        /// <param name="i_maxcount">取りに行く最大数</param>
        /// <param name="i_usedDB">DBの使用可否</param>
        /// <param name="i_usedIndex">Indexの使用可否</param>
        /// <param name="io_pagingKey">取りに行く開始位置,お次の開始位置</param>
        /// <param name="io_cancel">キャンセル</param>
        /// <returns>アイテム一覧</returns>
        /// ------------------------------------------------------------------------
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
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName,
                "i_searchCondition=[{0}],i_folder=[{1}],i_requestingProperties=[{2}],i_thumbnailsRequest=[{3}],i_maxCount=[{4}],i_usedDB=[{5}],i_usedIndex=[{6},io_pagingKey=[{7}],io_cancel=[{8}]",
                i_searchCondition,
                i_folder,
                i_requestingProperties,
                i_thumbnailsRequest,
                i_maxCount,
                i_usedDB,
                i_usedIndex,
                io_pagingKey,
                io_cancel);
            try
            {
                // Drops i_usedDB and i_usedIndex and calls the seven-argument SimpleSearch
                // directly, not the eight-argument one. A call here therefore writes two nested
                // log pairs, not three.
                return this.SimpleSearch(i_searchCondition, i_folder,
                                i_requestingProperties,
                                i_thumbnailsRequest,
                                i_maxCount,
                                ref io_pagingKey,
                                ref io_cancel);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }
        #endregion

        #region Phase6
        /// ------------------------------------------------------------------------
        /// <summary>
        /// 削除済メディアアイテム削除
        /// </summary>
        /// <remarks>
        /// DMS_API_863 削除済メディアアイテム削除（DeleteRecycleBin）<br/>
        /// </remarks>
        /// ------------------------------------------------------------------------
        public void DeleteRecycleBin()
        {
            // Throws before logging; there is no working DeleteRecycleBin.
            throw CDtDMSNotImplementedException.NewInstance("This method is not supported.");
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// 削除済アイテム復元
        /// </summary>
        /// <remarks>
        /// DMS_API_865 削除済アイテム復元（RestoreRecycleBinItems）<br/>
        /// </remarks>
        /// <param name="i_restoreItems">復元アイテム情報</param>
        /// <param name="i_progress">進捗インターフェース</param>
        /// <param name="i_cancellationToken">キャンセル</param>
        /// ------------------------------------------------------------------------
        public void RestoreRecycleBinItems(IList<CDtRecycleBinItem> i_restoreItems, IProgress<string> i_progress, CancellationToken i_cancellationToken)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName, "i_restoreItems=[{0}],i_progress=[{1}],i_cancellationToken=[{2}]",
                i_restoreItems,
                i_progress,
                i_cancellationToken);

            try
            {
                // i_progress and i_cancellationToken are only logged. No progress is reported and
                // the token is not checked here, so this behaves like the one-argument
                // RestoreRecycleBinItems.
                this.protocolHandler.RestoreRecycleBinItems(i_restoreItems);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }
        #endregion

        #region Phase7

        /// ------------------------------------------------------------------------
        /// <summary>
        /// 削除
        /// </summary>
        /// <remarks>
        /// DMS_API_870 削除（Delete）<br/>
        /// </remarks>
        /// <param name="i_item">アイテム情報</param>
        /// <param name="i_force">リードオンリーファイル対応</param>
        /// <param name="i_RecycleBinOperation">ごみ箱操作オプション</param>
        /// <param name="i_isLock">ロック</param>
        /// <param name="i_progress">進捗インターフェース</param>
        /// <param name="i_cancellationToken">キャンセル</param>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "11")]
        public void Delete(CDtItem i_item, bool i_force, int i_RecycleBinOperation, bool i_isLock, IProgress<string> i_progress, CancellationToken i_cancellationToken)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName, "i_item=[{0}],i_force=[{1}],i_RecycleBinOperation=[{2}],i_isLock=[{3}],i_progress=[{4}],i_cancellationToken=[{5}]",
                i_item, i_force, i_RecycleBinOperation, i_isLock, i_progress, i_cancellationToken);

            try
            {
                // Drops i_isLock, i_progress and i_cancellationToken and calls the three-argument
                // Delete, which drops i_force. Only the item and recycle-bin option reach the
                // inner handler, and one call writes two nested log pairs.
                this.Delete(i_item, i_force, i_RecycleBinOperation);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }
        #endregion

    }
}
