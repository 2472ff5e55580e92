using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// プロトコルハンドラ
    /// 複合用
    /// </summary>
    public interface IDtProtocolHandler : IDtSearch
    {
        #region プロパティ

        /// <summary>
        /// 認証オブジェクトを取得または設定
        /// </summary>
        object AuthObject { get; set; }

        /// <summary>
        /// プロトコルパスを取得または設定
        /// </summary>
        string CabinetPath { get; set; }

        /// <summary>
        /// モードを取得または設定
        /// </summary>
        int Mode { get; set; }

        /// <summary>
        /// ゴミ箱利用状態を取得または設定
        /// </summary>
        int RecycleBinUsed { get; set; }

        /// <summary>
        /// 現在利用中のキャビネットのCabinetIDを取得または設定
        /// </summary>
        string CabinetId { get; set; }

        #endregion プロパティ

        #region メソッド

        #region Item操作

        /// <summary>
        /// アイテムリストを取得
        /// </summary>
        /// <param name="i_folder">フォルダ</param>
        /// <param name="i_requestingProperties">取得属性値リスト</param>
        /// <param name="i_thumbnailsRequest">サムネイル要求オブジェクト</param>
        /// <param name="i_maxCount">取得数上限値</param>
        /// <param name="io_pagingKey">前回処理を記録した場所</param>
        /// <returns>アイテムリスト</returns>
        IList<CDtItem> GetItemList(CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey);

        /// <summary>
        /// アイテム属性値の取得
        /// </summary>
        /// <param name="i_requestingProperties">取得属性値リスト</param>
        /// <param name="i_thumbnailsRequest">サムネイル要求オブジェクト</param>
        /// <param name="i_item">取得対象アイテム</param>
        /// <returns>アイテム属性値リスト</returns>
        IList<CDtItemProperty> GetItemProperties(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtItem i_item);

        /// <summary>
        /// 対象アイテム情報の取得
        /// </summary>
        /// <param name="i_requestingProperties">取得属性値リスト</param>
        /// <param name="i_thumbnailsRequest">サムネイル要求オブジェクト</param>
        /// <param name="i_item">取得対象アイテム</param>
        /// <returns>対象アイテム情報</returns>
        CDtItem GetItem(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtItem i_item);

        /// <summary>
        /// アイテム属性値の更新
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        /// <param name="i_properties">更新用アイテム属性値データ</param>
        void UpdateItemProperties(CDtItem i_item, IList<CDtItemProperty> i_properties);

        /// <summary>
        /// アイテムのチェックイン
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        /// <param name="i_versionUpType">バージョンアップ</param>
        /// <param name="i_checkinComment">チェックインコメント</param>
        /// <returns>最新情報更新後の対象アイテム</returns>
        CDtItem CheckIn(CDtItem i_item, DtVersionType i_versionUpType, string i_checkinComment);

        /// <summary>
        /// アイテムのチェックアウト
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        void CheckOut(CDtItem i_item);

        /// <summary>
        /// アイテムのチェックアウト取消
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        void UndoCheckOut(CDtItem i_item);

        /// <summary>
        /// アップロード（注釈抽出指定あり）
        /// </summary>
        /// <param name="i_sourcePath">ソースパス</param>
        /// <param name="i_destItem">転送先アイテム</param>
        /// <param name="i_force">強制更新フラグ</param>
        /// <param name="i_bUpdateThumbnailCache">サムネイルキャッシュ更新フラグ</param>
        /// <param name="i_properties">新規属性値</param>
        /// <param name="i_extractAnnotation">注釈抽出フラグ</param>
        void Upload(string i_sourcePath, CDtItem i_destItem, bool i_force, bool i_bUpdateThumbnailCache, IList<CDtItemProperty> i_properties, bool i_extractAnnotation);

        /// <summary>
        /// アップロード
        /// </summary>
        /// <param name="i_sourcePath">ソースパス</param>
        /// <param name="i_destItem">転送先アイテム</param>
        /// <param name="i_force">強制更新フラグ</param>
        /// <param name="i_bUpdateThumbnailCache">サムネイルキャッシュ更新フラグ</param>
        /// <param name="i_properties">新規属性値</param>
        void Upload(string i_sourcePath, CDtItem i_destItem, bool i_force, bool i_bUpdateThumbnailCache, IList<CDtItemProperty> i_properties);

        /// <summary>
        /// ダウンロード
        /// </summary>
        /// <param name="i_sourceItem">転送元アイテム</param>
        /// <param name="i_destPath">ダウンロード先パス</param>
        /// <param name="i_force">強制更新フラグ</param>
        void Download(CDtItem i_sourceItem, string i_destPath, bool i_force);

        /// <summary>
        /// アイテムの移動
        /// </summary>
        /// <param name="i_sourceItem">転送元アイテム</param>
        /// <param name="i_destItem">転送先フォルダ</param>
        /// <param name="i_force">強制フラグ</param>
        void InnerMove(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force);

        /// <summary>
        /// アイテムの移動（属性値指定あり）
        /// </summary>
        /// <param name="i_sourceItem">転送元アイテム</param>
        /// <param name="i_destItem">転送先フォルダ</param>
        /// <param name="i_force">強制フラグ</param>
        /// <param name="i_rootPath">ルートパス</param>
        /// <param name="i_properties">属性値</param>
        void InnerMove(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, string i_rootPath, IList<CDtItemProperty> i_properties);

        /// <summary>
        /// アイテムのコピー
        /// </summary>
        /// <param name="i_sourceItem">転送元アイテム</param>
        /// <param name="i_destItem">転送先フォルダ</param>
        /// <param name="i_force">強制フラグ</param>
        void InnerCopy(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force);

        /// <summary>
        /// アイテムのコピー（属性値指定あり）
        /// </summary>
        /// <param name="i_sourceItem">転送元アイテム</param>
        /// <param name="i_destItem">転送先フォルダ</param>
        /// <param name="i_force">強制フラグ</param>
        /// <param name="i_rootPath">ルートパス</param>
        /// <param name="i_properties">属性値</param>
        void InnerCopy(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, string i_rootPath, IList<CDtItemProperty> i_properties);

        #endregion Item操作

        #region バージョン操作

        /// <summary>
        /// 指定アイテムが保持するバージョンのリスト
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        /// <returns>バージョン情報リスト</returns>
        IList<CDtHistoryInfo> GetVersions(CDtItem i_item);

        /// <summary>
        /// 指定アイテムのバージョンを復元
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        /// <param name="i_versionValue">バージョン情報</param>
        void RestoreVersion(CDtItem i_item, string i_versionValue);

        /// <summary>
        /// 指定アイテムのバージョンをダウンロード
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        /// <param name="i_destPath">ダウンロード先パス</param>
        /// <param name="i_versionValue">バージョン情報</param>
        /// <param name="i_force">強制フラグ</param>
        void DownloadVersion(CDtItem i_item, string i_destPath, string i_versionValue, bool i_force);

        #endregion バージョン操作

        #region フォルダ操作

        /// <summary>
        /// アイテムの削除
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        /// <param name="i_force">強制フラグ</param>
        /// <param name="i_operationKind">操作種別</param>
        void Delete(CDtItem i_item, bool i_force, DtRecycleBinOperation i_operationKind);

        /// <summary>
        /// フォルダの作成
        /// </summary>
        /// <param name="i_newItem">作成フォルダアイテム</param>
        void CreateFolder(CDtItem i_newItem);

        #endregion フォルダ操作

        #region その他

        /// <summary>
        /// ダイレクト参照用のパスを取得します。
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        /// <returns>ダイレクト参照用のパス</returns>
        string GetDirectReferencePath(CDtItem i_item);

        #region ゴミ箱操作

        /// <summary>
        /// 対象アイテムのゴミ箱リストを取得
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        /// <param name="i_maxCount">取得数上限値</param>
        /// <param name="io_pagingKey">前回処理を記録した場所</param>
        /// <returns>対象アイテムのゴミ箱リスト</returns>
        IList<CDtRecycleBinItem> GetRecycleBinItemList(CDtItem i_item, int i_maxCount, ref string io_pagingKey);

        /// <summary>
        /// ゴミ箱リストの復元
        /// </summary>
        /// <param name="i_restoreItems">操作対象リスト</param>
        void RestoreRecycleBinItems(IList<CDtRecycleBinItem> i_restoreItems);

        /// <summary>
        /// ゴミ箱リストの削除
        /// </summary>
        /// <param name="i_deleteItems">操作対象リスト</param>
        void DeleteRecycleBinItems(IList<CDtRecycleBinItem> i_deleteItems);

        /// <summary>
        /// 対象アイテムのゴミ箱リストの全削除
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        void DeleteRecycleBinItemsAll(CDtItem i_item);

        #endregion ゴミ箱操作

        #region キャビネット管理

        /// <summary>
        /// キャビネットケイパビリティの取得
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        /// <returns>キャビネットケイパビリティ</returns>
        CDtCabinetCapability GetCabinetCapability(CDtItem i_item);

        /// <summary>
        /// アイテム属性値定義の取得
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        /// <returns>アイテム属性値定義</returns>
        CDtCabinetItemPropertyDefinition GetItemPropertyDefinitions(CDtItem i_item);

        /// <summary>
        /// キャビネット拡張情報の取得
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        /// <returns>属性値リスト</returns>
        IList<CDtItemProperty> GetExtensionItemProperties(CDtItem i_item);

        /// <summary>
        /// キャビネット情報の取得
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        /// <returns>属性値リスト</returns>
        IList<CDtItemProperty> GetCabinetProperties(CDtItem i_item);

        /// <summary>
        /// キャビネット情報の更新
        /// </summary>
        /// <param name="i_requestingProperties">更新対象属性値リスト</param>
        void UpdateCabinetProperties(IList<CDtItemProperty> i_requestingProperties);

        #endregion キャビネット管理

        #region 拡張オペレーション系

        /// <summary>
        /// 取得対象の属性名を制限
        /// </summary>
        /// <returns>制限する属性名（アプリケーションキーで指定）</returns>
        string GetNameRestrict();

        /// <summary>
        /// 削除可否判断
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        /// <returns>削除可：true、削除不可：false</returns>
        bool CanRemove(CDtItem i_item);

        /// <summary>
        /// 接続
        /// </summary>
        void Connect();

        /// <summary>
        /// 切断
        /// </summary>
        void Disconnect();

        #endregion 拡張オペレーション系

        #region ファイルシステムウォッチ連携機能

        /// <summary>
        /// ファイルシステムイベント登録
        /// </summary>
        /// <param name="i_path">パス</param>
        /// <param name="i_notifyFilter">パスの変更フィルター</param>
        /// <param name="i_eventHandler">呼び出されるイベントハンドラ。</param>
        /// <param name="i_option">オプション。</param>
        void AddFileSystemWatcher(string i_path, NotifyFilters i_notifyFilter, EventHandler<CDtFileSystemEventArgs> i_eventHandler, DtFileSystemWatcherOption i_option);

        /// <summary>
        /// ファイルシステムイベント登録解除
        /// </summary>
        /// <param name="i_path">パス</param>
        void RemoveFileSystemWatcher(string i_path);

        /// <summary>
        /// ファイルシステムイベント登録解除(一括)
        /// </summary>
        void ClearFileSystemWatcher();

        /// <summary>
        /// 登録したパスのリストを取得
        /// </summary>
        /// <returns>文字列のリスト</returns>
        IList<string> GetFileSystemWatcherPathList();

        #endregion ファイルシステムウォッチ連携機能

        #region 拡張情報利用操作

        /// <summary>
        /// キャビネット間機能利用可否チェック
        /// </summary>
        /// <param name="i_protocolHandler">対象プロトコルハンドル</param>
        /// <param name="i_option">拡張特有のオプション</param>
        /// <returns>利用可：true、利用不可：false</returns>
        bool CanUseExtensionFunction(IDtProtocolHandler i_protocolHandler, object i_option);

        /// <summary>
        /// 拡張情報利用移動
        /// </summary>
        /// <param name="i_sourceItem">転送元アイテム</param>
        /// <param name="i_destItem">転送先アイテム</param>
        /// <param name="i_force">強制フラグ</param>
        /// <param name="i_option">拡張特有のオプション</param>
        void ExtensionMove(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, object i_option);

        /// <summary>
        /// 拡張情報利用コピー
        /// </summary>
        /// <param name="i_sourceItem">転送元アイテム</param>
        /// <param name="i_destItem">転送先アイテム</param>
        /// <param name="i_force">強制フラグ</param>
        /// <param name="i_option">拡張特有のオプション</param>
        void ExtensionCopy(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, object i_option);

        /// <summary>
        /// DB除外フォルダかどうかの判定
        /// </summary>
        /// <param name="i_folderPath">フォルダパス</param>
        /// <returns>除外フォルダ：true</returns>
        bool IsDBExcludeFolder(string i_folderPath);

        /// <summary>
        /// 外部移動を内部移動に置き換え可能かどうかの判定
        /// </summary>
        /// <param name="i_sourceProtoclolHandlerType">転送元プロトコルハンドラ種別</param>
        /// <param name="i_destProtoclolHandlerType">転送先プロトコルハンドラ種別</param>
        /// <param name="i_destProtocolHandler">転送先プロトコルハンドラ</param>
        /// <returns>置き換え可：true</returns>
        bool CanReplaceOuterMoveWithInnerMove(string i_sourceProtoclolHandlerType, string i_destProtoclolHandlerType, IDtProtocolHandler i_destProtocolHandler);

        #endregion 拡張情報利用操作

        #region 進捗通知付き操作

        /// <summary>
        /// ゴミ箱の削除
        /// </summary>
        void DeleteRecycleBin();

        /// <summary>
        /// ゴミ箱リストの復元（進捗通知・キャンセル対応）
        /// </summary>
        /// <param name="i_restoreItems">操作対象リスト</param>
        /// <param name="i_progress">進捗通知</param>
        /// <param name="i_cancellationToken">キャンセル通知</param>
        void RestoreRecycleBinItems(IList<CDtRecycleBinItem> i_restoreItems, IProgress<string> i_progress, CancellationToken i_cancellationToken);

        /// <summary>
        /// アイテムの削除（進捗通知・キャンセル対応）
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        /// <param name="i_force">強制フラグ</param>
        /// <param name="i_operationKind">操作種別</param>
        /// <param name="i_isLock">ロックフラグ</param>
        /// <param name="i_progress">進捗通知</param>
        /// <param name="i_cancellationToken">キャンセル通知</param>
        void Delete(CDtItem i_item, bool i_force, DtRecycleBinOperation i_operationKind, bool i_isLock, IProgress<string> i_progress, CancellationToken i_cancellationToken);

        #endregion 進捗通知付き操作

        #region 文書管理操作

        /// <summary>
        /// アイテム属性値の取得（アイテムのサマリ情報取得対応）
        /// </summary>
        /// <param name="i_requestingProperties">取得属性値リスト</param>
        /// <param name="i_thumbnailsRequest">サムネイル要求オブジェクト</param>
        /// <param name="i_item">取得対象アイテム</param>
        /// <param name="i_isSummaryRequest">アイテムのサマリ情報取得の場合、true</param>
        /// <returns>アイテム属性値リスト</returns>
        IList<CDtItemProperty> GetItemProperties(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtItem i_item, bool i_isSummaryRequest);

        /// <summary>
        /// 対象アイテム情報の取得（アイテムのサマリ情報取得対応）
        /// </summary>
        /// <param name="i_requestingProperties">取得属性値リスト</param>
        /// <param name="i_thumbnailsRequest">サムネイル要求オブジェクト</param>
        /// <param name="i_item">取得対象アイテム</param>
        /// <param name="i_isSummaryRequest">アイテムのサマリ情報取得の場合、true</param>
        /// <returns>対象アイテム情報</returns>
        CDtItem GetItem(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtItem i_item, bool i_isSummaryRequest);

        /// <summary>
        /// アイテムのダウンロード
        /// </summary>
        /// <param name="i_destFolderPath">ダウンロード先フォルダパス</param>
        /// <param name="i_sourceItem">コピー対象のアイテム</param>
        /// <param name="i_force">強制更新</param>
        /// <returns>ダウンロード情報</returns>
        CDtDownloadInfo Download(string i_destFolderPath, CDtItem i_sourceItem, bool i_force);

        /// <summary>
        /// アイテムのコピー（文書データコピー）
        /// </summary>
        /// <param name="i_sourceItem">コピー対象のアイテム</param>
        /// <param name="i_checkinComment">チェックインコメント</param>
        /// <returns>作成されたアイテム</returns>
        CDtItem InnerCopy(CDtItem i_sourceItem, string i_checkinComment);

        /// <summary>
        /// 拡張情報間のアイテムのコピー（文書データコピー）
        /// </summary>
        /// <param name="i_sourceItem">コピー対象のアイテム</param>
        /// <param name="i_destItem">コピー先のフォルダアイテム</param>
        /// <param name="i_checkinComment">チェックインコメント</param>
        /// <returns>作成されたアイテム</returns>
        CDtItem ExtensionCopy(CDtItem i_sourceItem, CDtItem i_destItem, string i_checkinComment);

        /// <summary>
        /// アイテムのバージョン復元
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        /// <param name="i_versionValue">バージョン情報</param>
        /// <param name="i_checkinComment">チェックインコメント</param>
        void RestoreVersion(CDtItem i_item, string i_versionValue, string i_checkinComment);

        /// <summary>
        /// 指定バージョンのダウンロード
        /// </summary>
        /// <param name="i_destFolderPath">ダウンロード先フォルダパス</param>
        /// <param name="i_sourceItem">コピー対象アイテム</param>
        /// <param name="i_versionValue">バージョン情報</param>
        /// <param name="i_force">強制フラグ</param>
        /// <returns>ダウンロード情報</returns>
        CDtDownloadInfo DownloadVersion(string i_destFolderPath, CDtItem i_sourceItem, string i_versionValue, bool i_force);

        /// <summary>
        /// アイテムのアップロード
        /// </summary>
        /// <param name="i_sourcePath">アップロード元ファイルパス</param>
        /// <param name="i_destItem">アップロード先アイテム</param>
        /// <param name="i_properties">新規属性値</param>
        /// <returns>作成対象となったアイテム</returns>
        CDtItem Upload(string i_sourcePath, CDtItem i_destItem, IList<CDtItemProperty> i_properties);

        /// <summary>
        /// アイテムのアップロード（チェックインコメント指定あり）
        /// </summary>
        /// <param name="i_sourcePath">アップロード元ファイルパス</param>
        /// <param name="i_destItem">アップロード先アイテム</param>
        /// <param name="i_properties">新規属性値</param>
        /// <param name="i_checkinComment">チェックインコメント</param>
        /// <returns>作成対象となったアイテム</returns>
        CDtItem Upload(string i_sourcePath, CDtItem i_destItem, IList<CDtItemProperty> i_properties, string i_checkinComment);

        /// <summary>
        /// アイテム属性値の更新（チェックインコメント指定あり）
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        /// <param name="i_properties">更新用アイテム属性値データ</param>
        /// <param name="i_checkinComment">チェックインコメント</param>
        void UpdateItemProperties(CDtItem i_item, IList<CDtItemProperty> i_properties, string i_checkinComment);

        /// <summary>
        /// ゴミ箱リストを取得（期間指定）
        /// </summary>
        /// <param name="i_startDateTime">起点時刻</param>
        /// <param name="i_endDateTime">終点時刻</param>
        /// <returns>ゴミ箱リスト</returns>
        IList<CDtRecycleBinItem> GetRecycleBinItemList(DateTime? i_startDateTime, DateTime? i_endDateTime);

        /// <summary>
        /// ゴミ箱リストを削除
        /// </summary>
        /// <param name="i_deleteItems">操作対象ゴミ箱アイテムリスト</param>
        /// <param name="i_isDeleteForMedia">媒体受渡し済み削除の場合、true</param>
        void DeleteRecycleBinItems(IList<CDtRecycleBinItem> i_deleteItems, bool i_isDeleteForMedia);

        /// <summary>
        /// ゴミ箱アイテムのプロパティを取得
        /// </summary>
        /// <param name="i_recycleBinItem">操作対象ゴミ箱アイテム</param>
        /// <returns>ゴミ箱アイテム</returns>
        CDtRecycleBinItem GetRecycleBinItemProperties(CDtRecycleBinItem i_recycleBinItem);

        /// <summary>
        /// カテゴリ検索情報リストを取得
        /// </summary>
        /// <returns>カテゴリ検索情報リスト</returns>
        IList<CDtCategorySearchItem> GetCategorySearchItemList();

        /// <summary>
        /// カテゴリ検索情報を取得
        /// </summary>
        /// <param name="i_categorySearchItem">カテゴリ検索情報</param>
        /// <returns>カテゴリ検索情報</returns>
        CDtCategorySearchItem GetCategorySearchItem(CDtCategorySearchItem i_categorySearchItem);

        /// <summary>
        /// サポート内容通知
        /// </summary>
        /// <returns>サポートしているオペレーション名配列</returns>
        string[] GetValidOperations();

        /// <summary>
        /// セッション追従対応での再接続操作要求
        /// </summary>
        void SessionChangeConnect();

        #endregion 文書管理操作

        #endregion その他

        #endregion メソッド
    }
}
