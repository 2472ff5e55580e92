using System;
using System.Collections.Generic;

using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// プロトコルハンドラ
    /// THEREFORE用
    /// </summary>
    public interface IDtProtocolHandlerDMSTherefore : IDtProtocolHandlerDMSV420, IDtProtocolHandlerDMSV400, IDtProtocolHandlerDMSV340, IDtProtocolHandlerDMSV320, IDtProtocolHandlerDMSV310, IDtProtocolHandlerDMS
    {
        #region プロパティ

        /// <summary>
        /// 現在利用中のキャビネットのCabinetIDを取得または設定
        /// </summary>
        string CabinetId { get; set; }

        #endregion プロパティ

        #region メソッド

        #region Item操作

        ///<summary>
        /// [THEREFORE用]アイテム属性値の取得（アイテムのサマリ情報取得対応）
        /// </summary>
        /// <param name="i_requestingProperties">取得属性値リスト</param>
        /// <param name="i_thumbnailsRequest">サムネイル要求オブジェクト</param>
        /// <param name="i_item">取得対象アイテム</param>
        /// <param name="i_isSummaryRequest">アイテムのサマリ情報取得の場合、true</param>
        ///<returns>アイテム属性値リスト</returns>
        IList<CDtItemProperty> GetItemProperties(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtItem i_item, bool i_isSummaryRequest);

        /// <summary>
        /// [THEREFORE用]対象アイテム情報の取得（アイテムのサマリ情報取得対応）
        /// </summary>
        /// <param name="i_requestingProperties">取得属性値リスト</param>
        /// <param name="i_thumbnailsRequest">サムネイル要求オブジェクト</param>
        /// <param name="i_item">取得対象アイテム</param>
        /// <param name="i_isSummaryRequest">アイテムのサマリ情報取得の場合、true</param>
        /// <returns>対象アイテム情報</returns>
        CDtItem GetItem(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtItem i_item, bool i_isSummaryRequest);

        #endregion Item操作

        #region 拡張オペレーション系

        /// <summary>
        /// [THEREFORE用]アイテムのダウンロード（DLコピー）
        /// </summary>
        /// <param name="i_destFolderPath">ダウンロード先フォルダパス</param>
        /// <param name="i_sourceItem">コピー対象のアイテム</param>
        /// <param name="i_force">強制更新</param>
        CDtDownloadInfo Download(string i_destFolderPath, CDtItem i_sourceItem, bool i_force);

        /// <summary>
        /// [THEREFORE用]アイテムのコピー（文書データコピー）
        /// </summary>
        /// <param name="i_sourceItem">コピー対象のアイテム</param>
        /// <param name="i_checkinComment">チェックインコメント</param>
        /// <returns>作成されたアイテム</returns>
        CDtItem InnerCopy(CDtItem i_sourceItem, string i_checkinComment);

        /// <summary>
        /// [THEREFORE用]拡張情報間のアイテムのコピー（文書データコピー）
        /// </summary>
        /// <param name="i_sourceItem">コピー対象のアイテム</param>
        /// <param name="i_destItem">コピー先のフォルダアイテム</param>
        /// <param name="i_checkinComment">チェックインコメント</param>
        /// <returns>作成されたアイテム</returns>
        CDtItem ExtensionCopy(CDtItem i_sourceItem, CDtItem i_destItem, string i_checkinComment);

        /// <summary>
        /// [THEREFORE用]アイテムのバージョン復元
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        /// <param name="i_versionValue">バージョン情報</param>
        /// <param name="i_checkinComment">チェックインコメント</param>
        void RestoreVersion(CDtItem i_item, string i_versionValue, string i_checkinComment);

        /// <summary>
        /// [THEREFORE用]ダウンロード文書データ情報の取得
        /// </summary>
        /// <param name="i_destFolderPath">ダウンロード先フォルダパス</param>
        /// <param name="i_sourceItem">コピー対象アイテム</param>
        /// <param name="i_versionValue">バージョン情報</param>
        /// <param name="i_force">強制フラグ</param>
        CDtDownloadInfo DownloadVersion(string i_destFolderPath, CDtItem i_sourceItem, string i_versionValue, bool i_force);

        /// <summary>
        /// [THEREFORE用]アイテムのアップロード
        /// </summary>
        /// <param name="i_sourcePath">アップロード元ファイルパス文字列</param>
        /// <param name="i_destItem">アップロード先アイテム</param>
        /// <param name="i_properties">新規属性値（文書アップロード時のアイテム登録時に使う属性値）</param>
        /// <returns>作成対象となったアイテム</returns>
        CDtItem Upload(string i_sourcePath, CDtItem i_destItem, IList<CDtItemProperty> i_properties);

        /// <summary>
        /// [THEREFORE用]《文書管理》文書データファイルをバージョン管理配下ではない一般フォルダにアップロード
        /// </summary>
        /// <param name="i_sourcePath">アップロード元ファイルパス文字列</param>
        /// <param name="i_destItem">アップロード先フォルダアイテム</param>
        /// <param name="i_properties">アップロードした際移動を行いたい情報など設定さした属性リスト（ファイルを編集後差し替える場合にコレクションで渡すものではない）</param>
        /// <param name="i_checkinComment">チェックインコメント</param>
        /// <returns>操作対象となった文書アイテム</returns>
        CDtItem Upload(string i_sourcePath, CDtItem i_destItem, IList<CDtItemProperty> i_properties, string i_checkinComment);

        /// <summary>
        /// [THEREFORE用]アイテム属性値の更新
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        /// <param name="i_properties">更新用アイテム属性値データ</param>
        /// <param name="i_checkinComment">チェックインコメント</param>
        void UpdateItemProperties(CDtItem i_item, IList<CDtItemProperty> i_properties, string i_checkinComment);

        #endregion 拡張オペレーション系

        #region ゴミ箱操作

        /// <summary>
        /// [THEREFORE用]ゴミ箱リストを取得
        /// </summary>
        /// <param name="i_startDateTime">起点時刻（該当時刻以降のみ取得）</param>
        /// <param name="i_endDateTime">終点時刻（起点から該当時刻までの一覧を取得）</param>
        /// <returns>ゴミ箱リスト</returns>
        IList<CDtRecycleBinItem> GetRecycleBinItemList(DateTime? i_startDateTime, DateTime? i_endDateTime);

        /// <summary>
        /// [THEREFORE用]ゴミ箱リストを削除
        /// </summary>
        /// <param name="i_deleteItems">操作対象ゴミ箱アイテムリスト</param>
        /// <param name="i_isDeleteForMedia">媒体受渡し済み削除の場合、true</param>
        void DeleteRecycleBinItems(IList<CDtRecycleBinItem> i_deleteItems, bool i_isDeleteForMedia);

        /// <summary>
        /// [THEREFORE用]ゴミ箱アイテムのプロパティを取得
        /// </summary>
        /// <param name="i_recycleBinItem">操作対象ゴミ箱アイテム</param>
        /// <returns>ゴミ箱リスト</returns>
        CDtRecycleBinItem GetRecycleBinItemProperties(CDtRecycleBinItem i_recycleBinItem);

        #endregion ゴミ箱操作

        #region キャビネット管理

        /// <summary>
        /// [THEREFORE用]カテゴリ検索情報リストを取得
        /// </summary>
        /// <returns>カテゴリ検索情報リスト</returns>
        IList<CDtCategorySearchItem> GetCategorySearchItemList();

        /// <summary>
        /// [THEREFORE用]カテゴリ検索情報を取得
        /// </summary>
        /// <param name="i_categorySearchItem">カテゴリ検索情報</param>
        /// <returns>カテゴリ検索情報</returns>
        CDtCategorySearchItem GetCategorySearchItem(CDtCategorySearchItem i_categorySearchItem);

        #endregion キャビネット管理

        #region その他

        #region 拡張オペレーション系

        /// <summary>
        /// [THEREFORE用]サポート内容通知
        /// </summary>
        /// <returns>サポートしているオペレーション名配列</returns>
        string[] GetValidOperations();

        /// <summary>
        /// セッション追従対応での再接続操作要求
        /// </summary>
        void SessionChangeConnect();

        #endregion 拡張オペレーション系
        #endregion その他
        #endregion メソッド

    }
}
