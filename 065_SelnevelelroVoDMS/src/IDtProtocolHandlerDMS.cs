using System.Collections.Generic;

using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// プロトコルハンドラ
    /// DMS単体用
    /// </summary>
    public interface IDtProtocolHandlerDMS
    {
        #region プロパティ

        /// <summary>
        /// 認証オブジェクトを取得または設定
        /// </summary>
        /// <remarks>認証オブジェクトはソフトウェアキットでの接続手段を「CallConnectionManager」として連携を行う場合に必要です。<br/>接続オブジェクトを取得または設定</remarks>
        object AuthObject { get; set; }

        /// <summary>
        /// プロトコルパスを取得または設定
        /// </summary>
        string CabinetPath { get; set; }

        #endregion プロパティ

        #region メソッド

        #region Item操作

        /// <summary>
        /// アイテムリストを取得
        /// </summary>
        /// <param name="i_folder">フォルダ</param>
        /// <param name="i_requestingProperties">取得属性値リスト</param>
        /// <param name="i_thumbnailsRequest">サムネイル要求オブジェクト</param>
        /// <param name="i_maxCount"> 検索結果のうち取得する件数を指定する。-1 指定の場合はすべての結果を応答する。この値以上の検索結果がある場合は、&lt;paramref name="io_pagingKey"/&gt; に結果取得済の場所を記録すること。</param>
        /// <param name="io_pagingKey">前回処理を記録した場所、今回以降の結果のみを応答する。前回検索来歴が無い場合は null になる。検索結果のうち、途中まで取得した場合はその場所を記録して返却すること。</param>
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
        /// <param name="i_versionType">バージョンアップ</param>
        /// <param name="i_checkinComment">チェックインコメント</param>
        /// <returns>最新情報更新後の対象アイテム</returns>
        CDtItem CheckIn(CDtItem i_item, int i_versionType, string i_checkinComment);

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
        /// アップロード
        /// </summary>
        /// <param name="i_sourcePath">ソースパス</param>
        /// <param name="i_destItem">転送先アイテム</param>
        /// <param name="i_force">強制更新フラグ</param>
        /// <param name="i_properties">新規属性値</param>
        void Upload(string i_sourcePath, CDtItem i_destItem, bool i_force, IList<CDtItemProperty> i_properties);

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
        /// アイテムのコピー
        /// </summary>
        /// <param name="i_sourceItem">転送元アイテム</param>
        /// <param name="i_destItem">転送先フォルダ</param>
        /// <param name="i_force">強制フラグ</param>
        void InnerCopy(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force);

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
        /// <param name="i_RecycleBinOperation">操作種別</param>
        void Delete(CDtItem i_item, bool i_force, int i_RecycleBinOperation);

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
        /// ゴミ箱リストを取得
        /// </summary>
        /// <param name="i_maxCount">取得数上限値</param>
        /// <param name="io_pagingKey">前回処理を記録した場所、今回以降の結果のみを応答する。検索結果のうち、途中まで取得した場合はその場所を記録して返却すること。</param>
        /// <returns>ゴミ箱リスト</returns>
        IList<CDtRecycleBinItem> GetRecycleBinItemList(int i_maxCount, ref string io_pagingKey);

        /// <summary>
        /// 対象アイテムのゴミ箱リストの復元
        /// </summary>
        /// <param name="i_restoreItems">操作対象リスト</param>
        void RestoreRecycleBinItems(IList<CDtRecycleBinItem> i_restoreItems);

        /// <summary>
        /// 対象アイテムのゴミ箱リストの削除
        /// </summary>
        /// <param name="i_deleteItems">操作対象リスト</param>
        void DeleteRecycleBinItems(IList<CDtRecycleBinItem> i_deleteItems);

        /// <summary>
        /// 対象アイテムのゴミ箱リストの全削除
        /// </summary>
        void DeleteRecycleBinItemsAll();

        #endregion ゴミ箱操作

        #region キャビネット管理

        /// <summary>
        /// キャビネットケイパビリティの取得
        /// </summary>
        /// <returns>キャビネットケイパビリティ</returns>
        CDtCabinetCapability GetCabinetCapability();

        /// <summary>
        /// アイテム属性値定義の取得
        /// </summary>
        /// <returns>アイテム属性値定義</returns>
        CDtCabinetItemPropertyDefinition GetItemPropertyDefinitions();

        /// <summary>
        /// キャビネット拡張情報の取得
        /// </summary>
        /// <returns>属性値リスト</returns>
        IList<CDtItemProperty> GetExtensionItemProperties();

        /// <summary>
        /// キャビネット情報の取得
        /// </summary>
        /// <returns>属性値リスト</returns>
        IList<CDtItemProperty> GetCabinetProperties();

        /// <summary>
        /// キャビネット情報の更新
        /// </summary>
        /// <param name="i_requestingProperties">更新対象属性値リスト</param>
        void UpdateCabinetProperties(IList<CDtItemProperty> i_requestingProperties);

        /// <summary>
        /// キャビネットの検索能力（"AttributeSearch" and "FullTextSearch"）
        /// </summary>
        /// <returns>キャビネットの検索能力</returns>
        /// <remarks>ジャンル検索の属性情報の取得用</remarks>
        string GetSearchCapability();

        #endregion キャビネット管理

        #region 検索系

        /// <summary>
        /// 属性検索
        /// </summary>
        /// <param name="i_searchCondition">ソフトウェアキット検索条件情報データ</param>
        /// <param name="i_folder">検索対象のフォルダ</param>
        /// <param name="i_requestingProperties">取得属性値リスト</param>
        /// <param name="i_thumbnailsRequest">サムネイル要求オブジェクト</param>
        /// <param name="i_maxCount">取得数上限値</param>
        /// <param name="io_pagingKey">前回処理を記録した場所、今回以降の結果のみを応答する。検索結果のうち、途中まで取得した場合はその場所を記録して返却すること。</param>
        /// <param name="io_cancel">検索処理結果を応答する前にまず一度目は false で呼び出す。応答時はその時点での検索終了/継続を指示する、継続で応答した場合はプラグインタイムアウト値の 1/3 の秒だけ待って再度プラグインメソッドが呼出される。</param>
        /// <returns>アイテムリスト</returns>
        IList<CDtItem> AttributeSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel);

        /// <summary>
        /// 属性検索(ダイレクト検索)
        /// </summary>
        /// <param name="i_searchCondition">ソフトウェアキット検索条件情報データ</param>
        /// <param name="i_folder">検索対象のフォルダ</param>
        /// <param name="i_requestingProperties">取得属性値リスト</param>
        /// <param name="i_thumbnailsRequest">サムネイル要求オブジェクト</param>
        /// <param name="i_maxCount">取得数上限値</param>
        /// <param name="io_pagingKey">前回処理を記録した場所、今回以降の結果のみを応答する。検索結果のうち、途中まで取得した場合はその場所を記録して返却すること。</param>
        /// <param name="io_cancel">検索処理結果を応答する前にまず一度目は false で呼び出す。応答時はその時点での検索終了/継続を指示する、継続で応答した場合はプラグインタイムアウト値の 1/3 の秒だけ待って再度プラグインメソッドが呼出される。</param>
        /// <returns>アイテムリスト</returns>
        IList<CDtItem> AttributeSearchDirectly(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel);

        /// <summary>
        /// キーワード検索
        /// </summary>
        /// <param name="i_searchCondition">ソフトウェアキット検索条件情報データ</param>
        /// <param name="i_folder">検索対象のフォルダ</param>
        /// <param name="i_requestingProperties">取得属性値リスト</param>
        /// <param name="i_thumbnailsRequest">サムネイル要求オブジェクト</param>
        /// <param name="i_maxCount">取得数上限値</param>
        /// <param name="io_pagingKey">前回処理を記録した場所、今回以降の結果のみを応答する。検索結果のうち、途中まで取得した場合はその場所を記録して返却すること。</param>
        /// <param name="io_cancel">検索処理結果を応答する前にまず一度目は false で呼び出す。応答時はその時点での検索終了/継続を指示する、継続で応答した場合はプラグインタイムアウト値の 1/3 の秒だけ待って再度プラグインメソッドが呼出される。</param>
        /// <returns>アイテムリスト</returns>
        IList<CDtItem> FullTextSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel);

        /// <summary>
        /// 簡易検索
        /// </summary>
        /// <param name="i_searchCondition">ソフトウェアキット検索条件情報データ</param>
        /// <param name="i_folder">検索対象のフォルダ</param>
        /// <param name="i_requestingProperties">取得属性値リスト</param>
        /// <param name="i_thumbnailsRequest">サムネイル要求オブジェクト</param>
        /// <param name="i_maxCount">取得数上限値</param>
        /// <param name="io_pagingKey">前回処理を記録した場所、今回以降の結果のみを応答する。検索結果のうち、途中まで取得した場合はその場所を記録して返却すること。</param>
        /// <param name="io_cancel">検索処理結果を応答する前にまず一度目は false で呼び出す。応答時はその時点での検索終了/継続を指示する、継続で応答した場合はプラグインタイムアウト値の 1/3 の秒だけ待って再度プラグインメソッドが呼出される。</param>
        /// <returns>アイテムリスト</returns>
        IList<CDtItem> SimpleSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel);
        #endregion 検索系

        #region 拡張オペレーション系

        /// <summary>
        /// 取得対象の属性名を制限
        /// </summary>
        /// <returns>制限する属性名（アプリケーションキーで指定）</returns>
        string GetNameRestrict();

        /// <summary>
        /// 削除可能就SoftwareKit側プレビューでの削除可否判断（非公式非公開機能）
        /// </summary>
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

        #region キャビネット管理（アイテム指定）

        /// <summary>
        /// 対象アイテムのゴミ箱リストの全削除
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        void DeleteRecycleBinItemsAll(CDtItem i_item);

        /// <summary>
        /// キャビネットケイパビリティの取得
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        /// <returns>キャビネットケイパビリティ</returns>
        CDtCabinetCapability GetCabinetCapability(CDtItem i_item);

        /// <summary>
        /// キャビネット情報の取得
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        /// <returns>属性値リスト</returns>
        IList<CDtItemProperty> GetCabinetProperties(CDtItem i_item);

        /// <summary>
        /// キャビネット拡張情報の取得
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        /// <returns>属性値リスト</returns>
        IList<CDtItemProperty> GetExtensionItemProperties(CDtItem i_item);

        /// <summary>
        /// アイテム属性値定義の取得
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        /// <returns>アイテム属性値定義</returns>
        CDtCabinetItemPropertyDefinition GetItemPropertyDefinitions(CDtItem i_item);

        /// <summary>
        /// Dmsプラグインバージョンを取得します
        /// </summary>
        /// <returns>Dmsプラグインバージョン</returns>
        string GetPluginVersion();

        #endregion キャビネット管理（アイテム指定）

        #endregion その他

        #endregion メソッド
    }
}
