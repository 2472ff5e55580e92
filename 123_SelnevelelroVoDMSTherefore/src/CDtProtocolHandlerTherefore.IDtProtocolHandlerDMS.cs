/*
 * Forwards item, upload, download, version, recycle-bin, category and copy operations to the
 * single protocolHandler object that the constructor in the main part of this partial class
 * creates. Each method writes a start log entry with its arguments, calls the inner handler inside
 * try, and writes the end entry from finally, so the entry appears whether the call returns or
 * throws. Nothing is caught here, and results pass straight back unchanged. A few methods supply
 * fixed values the inner handler expects: an empty check-in comment, the version string "0", or a
 * false third argument for the copy calls.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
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
    public partial class CDtProtocolHandlerTherefore
        : IDtProtocolHandlerDMS
    {
        #region メソッド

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
        /// <param name="i_isSummaryRequest">プロパティサマリーリクエスト</param>
        /// <returns>アイテムプロパティ情報</returns>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "07")]
        public IList<CDtItemProperty> GetItemProperties(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtItem i_item, bool i_isSummaryRequest)
        {
            // The method name is captured once and reused by the matching LogFunctionEnd in
            // finally, so the start and end entries of one call carry the same name.
            string methodName = CIwLogger.GetMethodName();
            // Logging happens before the try block, so if LogFunctionStart throws, the inner
            // handler is never called and no end entry is written.
            CDtThereforeLogging.Instance.LogFunctionStart(methodName, "i_requestingProperties=[{0}],i_thumbnailsRequest=[{1}],i_item=[{2}],i_isSummaryRequest=[{3}]",
                i_requestingProperties,
                i_thumbnailsRequest,
                i_item,
                i_isSummaryRequest);
            try
            {
                // All four arguments reach the inner handler unchanged, including
                // i_isSummaryRequest. The three-argument GetItemProperties in the main part lands
                // here with false for that flag.
                return this.protocolHandler.GetItemProperties(i_requestingProperties, i_thumbnailsRequest, i_item, i_isSummaryRequest);
            }
            finally
            {
                // Inside finally, the end entry is written after a normal return and also when the
                // inner call throws. The exception is not caught and still reaches the caller.
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// アイテム情報取得
        /// </summary>
        /// <param name="i_requestingProperties">取得したい属性情報配列</param>
        /// <param name="i_thumbnailsRequest">サムネイル情報設定</param>
        /// <param name="i_item">アイテム情報</param>
        /// <param name="i_isSummaryRequest">プロパティサマリーリクエスト</param>
        /// <returns>アイテム情報</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "08")]
        public CDtItem GetItem(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtItem i_item, bool i_isSummaryRequest)
        {
            // Same start/try/finally logging shape as GetItemProperties; the three-argument
            // GetItem overload calls this one with i_isSummaryRequest set to false.
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName, "i_requestingProperties=[{0}],i_thumbnailsRequest=[{1}],i_item=[{2}],i_isSummaryRequest=[{3}]",
                i_requestingProperties,
                i_thumbnailsRequest,
                i_item,
                i_isSummaryRequest);
            try
            {
                // Whatever CDtItem the inner handler builds, null included, is returned as is,
                // with no checks or copying at this level.
                return this.protocolHandler.GetItem(i_requestingProperties, i_thumbnailsRequest, i_item, i_isSummaryRequest);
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
        public void UpdateItemProperties(CDtItem i_item, IList<CDtItemProperty> i_properties, string i_checkinComment)
        {
            string methodName = CIwLogger.GetMethodName();
            // The check-in comment is logged with the item and properties, so an empty comment
            // appears as an empty value in the start entry.
            CDtThereforeLogging.Instance.LogFunctionStart(methodName, "i_item=[{0}],i_properties=[{1}],i_checkinComment=[{2}]", i_item, i_properties, i_checkinComment);
            try
            {
                // The comment is passed through as given. The two-argument UpdateItemProperties in
                // the main part calls this with string.Empty, so that path always sends an empty
                // comment.
                this.protocolHandler.UpdateItemProperties(i_item, i_properties, i_checkinComment);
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
        /// <param name="i_properties">アップロード後の属性情報配列</param>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "15")]
        public CDtItem Upload(
                string i_sourcePath,
                CDtItem i_destItem,
                IList<CDtItemProperty> i_properties)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName, "i_sourcePath=[{0}],i_destItem=[{1}],i_properties=[{2}]", i_sourcePath, i_destItem, i_properties);
            try
            {
                // Calls the four-argument Upload on this class rather than the inner handler, so
                // one upload through this overload writes two nested start/end pairs. string.Empty
                // is passed as the check-in comment.
                return this.Upload(i_sourcePath, i_destItem, i_properties, string.Empty);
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
        /// <param name="i_properties">アップロード後の属性情報配列</param>
        /// <param name="i_checkinComment">チェックインコメント</param>
        /// <returns>アップロードアイテム情報</returns>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "15")]
        public CDtItem Upload(
                string i_sourcePath,
                CDtItem i_destItem,
                IList<CDtItemProperty> i_properties,
                string i_checkinComment)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName, "i_sourcePath=[{0}],i_destItem=[{1}],i_properties=[{2}],i_checkinComment=[{3}]", i_sourcePath, i_destItem, i_properties, i_checkinComment);
            try
            {
                // Only this overload reaches the inner Upload. Its result is the item the inner
                // handler reports for the uploaded file, returned unchanged.
                return this.protocolHandler.Upload(i_sourcePath, i_destItem, i_properties, i_checkinComment);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// ダウンロード
        /// </summary>
        /// <remarks>
        /// DMS_API_816 ダウンロード（Download）<br/>
        /// </remarks>
        /// <param name="i_destFolderPath">ダウンロード先フォルダパス</param>
        /// <param name="i_sourceItem">ダウンロードアイテム情報</param>
        /// <param name="i_force"></param>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "16")]
        public CDtDownloadInfo Download(
                string i_destFolderPath,
                CDtItem i_sourceItem,
                bool i_force)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName, "i_destFolderPath=[{0}],i_sourceItem=[{1}],i_force=[{2}]", i_destFolderPath, i_sourceItem, i_force);
            try
            {
                // Download and DownloadVersion share one inner Download call. Here the version
                // argument is the fixed string "0", while DownloadVersion passes the caller's
                // value; i_force is passed through in both.
                return this.protocolHandler.Download(i_destFolderPath, i_sourceItem, "0", i_force);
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
                string i_versionValue,
                string i_checkinComment)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName, "i_item=[{0}],i_versionValue=[{1}],i_checkinComment[{2}]", i_item, i_versionValue, i_checkinComment);
            try
            {
                // The three-argument RestoreVersion is the one that reaches the inner handler. The
                // two-argument form in the main part throws, so callers must supply a check-in
                // comment (string.Empty is acceptable) to get here.
                this.protocolHandler.RestoreVersion(i_item, i_versionValue, i_checkinComment);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// バージョンダウンロード
        /// </summary>
        /// <remarks>
        /// DMS_API_822 バージョンダウンロード（DownloadVersion）<br/>
        /// </remarks>
        /// <param name="i_destFolderPath">ダウンロード先フォルダパス</param>
        /// <param name="i_sourceItem">バージョン情報を持つファイルのアイテム情報</param>
        /// <param name="i_versionValue">ダウンロードしたいバージョン(1.0の場合は"1.0"で、1の場合は"1"です)</param>
        /// <param name="i_force"></param>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "22")]
        public CDtDownloadInfo DownloadVersion(
                string i_destFolderPath,
                CDtItem i_sourceItem,
                string i_versionValue,
                bool i_force)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName, "i_destFolderPath=[{0}],i_sourceItem=[{1}],i_versionValue=[{2}],i_force=[{3}]", i_destFolderPath, i_sourceItem, i_versionValue, i_force);
            try
            {
                // A call DownloadVersion(folder, item, "1.0", false) reaches the inner Download
                // with exactly those four values. It differs from Download only in the version
                // string.
                return this.protocolHandler.Download(i_destFolderPath, i_sourceItem, i_versionValue, i_force);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// 削除済アイテム一覧取得
        /// </summary>
        /// <remarks>
        /// DMS_API_823 削除済アイテム一覧取得（GetRecycleBinItemList）<br/>
        /// </remarks>
        /// <param name="i_startDateTime">開始時間</param>
        /// <param name="i_endDateTime">終了時間</param>
        /// <returns>削除済アイテム</returns>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "23")]
        public IList<CDtRecycleBinItem> GetRecycleBinItemList(
            DateTime? i_startDateTime,
            DateTime? i_endDateTime)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName, "i_startDateTime=[{0}],i_endDateTime=[{1}]", i_startDateTime, i_endDateTime);
            try
            {
                // Both bounds are nullable and are forwarded as given. Any handling of a null
                // start or end time is left to the inner handler.
                return this.protocolHandler.GetRecycleBinItemList(i_startDateTime, i_endDateTime);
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
        /// <param name="i_isDeleteForMedia">メディア削除有無</param>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "25")]
        public void DeleteRecycleBinItems(IList<CDtRecycleBinItem> i_deleteItems, bool i_isDeleteForMedia)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName, "i_deleteItems=[{0}],i_isDeleteForMedia=[{1}]", i_deleteItems, i_isDeleteForMedia);
            try
            {
                // This two-argument form forwards the media-deletion flag.
                // DeleteRecycleBinItems(list) in the main part throws instead, so the bool
                // argument decides which overload binds.
                this.protocolHandler.DeleteRecycleBinItems(i_deleteItems, i_isDeleteForMedia);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// カテゴリ検索条件リスト取得
        /// </summary>
        /// <remarks>
        /// DMS_API_863 カテゴリ検索条件リスト取得（GetCategorySearchItemList）<br/>
        /// </remarks>
        /// <returns>カテゴリ検索条件リスト</returns>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "63")]
        public IList<CDtCategorySearchItem> GetCategorySearchItemList()
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName);
            try
            {
                // Takes no input; the list is whatever the inner handler produces. Unlike the
                // cabinet queries in the main part, no CabinetPath is logged.
                return this.protocolHandler.GetCategorySearchItemList();
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// カテゴリ情報検索
        /// </summary>
        /// <remarks>
        /// DMS_API_864 カテゴリ情報検索（GetCategorySearchItem）<br/>
        /// </remarks>
        /// <param name="i_categorySearchItem">カテゴリ一覧情報</param>
        /// <returns>カテゴリ詳細情報</returns>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "64")]
        public CDtCategorySearchItem GetCategorySearchItem(CDtCategorySearchItem i_categorySearchItem)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName, "i_categorySearchItem=[{0}]", i_categorySearchItem);
            try
            {
                // The summary item goes in and the inner handler's detailed item comes back
                // unchanged.
                return this.protocolHandler.GetCategorySearchItem(i_categorySearchItem);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// 実行可能操作一覧取得
        /// </summary>
        /// <remarks>
        /// DMS_API_865 実行可能操作一覧取得（GetValidOperations）<br/>
        /// </remarks>
        /// <returns>実行可能操作一覧</returns>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "65")]
        public string[] GetValidOperations()
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName);
            try
            {
                // The string array from the inner handler is returned as is, without filtering.
                return this.protocolHandler.GetValidOperations();
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// 削除済アイテムプロパティ情報取得
        /// </summary>
        /// <remarks>
        /// DMS_API_866 削除済アイテムプロパティ情報取得（GetRecycleBinItemProperties）<br/>
        /// </remarks>
        /// <param name="i_recycleBinItem">削除済アイテム情報</param>
        /// <returns>削除済アイテムプロパティ情報</returns>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "66")]
        public CDtRecycleBinItem GetRecycleBinItemProperties(CDtRecycleBinItem i_recycleBinItem)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName, "i_recycleBinItem=[{0}]", i_recycleBinItem);
            try
            {
                // Forwards the single recycle-bin item and returns the inner handler's result
                // unchanged.
                return this.protocolHandler.GetRecycleBinItemProperties(i_recycleBinItem);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// ドキュメントチェックアウト内部コピー
        /// </summary>
        /// <remarks>
        /// DMS_API_814 ドキュメントチェックアウト内部コピー（InnerCopy）<br/>
        /// </remarks>
        /// <param name="i_sourceItem">アップロード先フォルダアイテム情報</param>
        /// <param name="i_checkinComment">チェックインコメント</param>
        /// <returns>チェックアウトアイテム</returns>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "14")]
        public CDtItem InnerCopy(
                CDtItem i_sourceItem,
                string i_checkinComment)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName, "i_sourceItem=[{0}],i_checkinComment=[{1}]", i_sourceItem, i_checkinComment);
            try
            {
                // Forwards to the inner DocumentInnerCopy with a fixed false third argument. Only
                // this two-argument InnerCopy works; the three- and five-argument forms in the
                // main part throw.
                return this.protocolHandler.DocumentInnerCopy(i_sourceItem, i_checkinComment, false);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }

        #endregion

        #region 拡張機能

        /// ------------------------------------------------------------------------
        /// <summary>
        /// 外部コピー
        /// </summary>
        /// <remarks>
        /// DMS_API_846 外部コピー（ExtensionCopy）<br/>
        /// </remarks>
        /// <param name="i_sourceItem">元アイテム情報</param>
        /// <param name="i_destItem">コピー先アイテム情報</param>
        /// <param name="i_checkinComment">チェックインコメント</param>
        /// <returns>コピーしたアイテム</returns>
        /// ------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "46")]
        public CDtItem ExtensionCopy(
                CDtItem i_sourceItem,
                CDtItem i_destItem,
                string i_checkinComment)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName, "i_sourceItem=[{0}],i_destItem=[{1}],i_checkinComment=[{2}]", i_sourceItem, i_destItem, i_checkinComment);
            try
            {
                // Mirrors InnerCopy above: it calls DocumentExtensionCopy with a fixed false
                // fourth argument. The four-argument ExtensionCopy(source, dest, force, option) in
                // the main part throws, so binding by argument list decides success.
                return this.protocolHandler.DocumentExtensionCopy(i_sourceItem, i_destItem, i_checkinComment, false);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }
        #endregion
    }
}
