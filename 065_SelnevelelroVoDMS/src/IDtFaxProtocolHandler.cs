using System;
using System.Collections.Generic;
using System.Windows;

using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// プロトコルハンドラ
    /// FAX单体用
    /// </summary>
    public interface IDtFaxProtocolHandler : IDtProtocolHandler, IDtSearch
    {
        #region メソッド

        #region アイテム操作

        /// <summary>
        /// アップロード
        /// </summary>
        /// <param name="i_sourcePath">ソースパス</param>
        /// <param name="i_properties">新規属性値</param>
        /// <returns>ローカルアイテム</returns>
        CDtItem Upload(string i_sourcePath, IList<CDtItemProperty> i_properties);

        /// <summary>
        /// 更新アップロード
        /// </summary>
        /// <param name="i_sourcePath">ソースパス</param>
        /// <param name="i_properties">新規属性値</param>
        /// <param name="i_force">強制フラグ</param>
        /// <returns>ローカルアイテム</returns>
        CDtItem Upload(string i_sourcePath, IList<CDtItemProperty> i_properties, bool i_force);

        /// <summary>
        /// アイテム属性値の更新
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        /// <param name="i_properties">更新用アイテム属性値データ</param>
        void Update(CDtItem i_item, IList<CDtItemProperty> i_properties);

        #endregion アイテム操作

        #region 検索

        /// <summary>
        /// クイック検索
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        /// <param name="i_maxCount">取得数上限値</param>
        /// <returns>アイテムリスト</returns>
        IList<CDtItem> GetSearchItemList(CDtItem i_item, int i_maxCount);

        #endregion 検索

        #region その他

        /// <summary>
        /// 宛先アイテムのリストを取得する
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        /// <param name="i_requestingProperties">取得属性値リスト</param>
        /// <returns></returns>
        IList<CDtItem> GetRecipientList(CDtItem i_item, IList<CDtItemProperty> i_requestingProperties);

        #region Fax新着便監視対応

        /// <summary>
        /// アイテム監視リスト登録
        /// </summary>
        /// <param name="i_path">パス</param>
        /// <param name="i_item">対象アイテム</param>
        /// <param name="i_requestingProperties">取得属性値リスト</param>
        /// <param name="i_thumbnailsRequest">サムネイル要求オブジェクト</param>
        /// <param name="i_eventHandler">呼び出されるイベントハンドラ。</param>
        void AddItemsWatcher(string i_path, CDtItem i_item, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, EventHandler<CDtItemsChangedEventArgs> i_eventHandler);

        /// <summary>
        /// 監視中登録アイテム取得
        /// このメソッドは以下の２つの場面で使われます。
        /// (1) プロトコルハンドラの生成直後にプラグインがキャビネット内の既存の監視設定を取得したい場合。
        /// (2) アプリがクイックリンクなどの情報を復元したいため、キャビネット内の既存の監視設定を取得したい場合。
        /// なお、アップロードやインナーコピーなど新規にアイテムが作成されたタイミングで監視リストの更新が必要な場合は、監視登録対象アイテムのオブジェクトが既存の役割を引き継ぐ想定となります。
        /// また移動やデリート、また、新着便フラグが無効になった際、監視設定は削除されます。
        /// </summary>
        /// <returns>監視中登録アイテム取得</returns>
        ICollection<CDtItem> GetItemsWatcherList();

        /// <summary>
        /// アイテム監視リスト削除
        /// </summary>
        /// <param name="i_path">パス</param>
        /// <param name="i_item">対象アイテム</param>
        void RemoveItemsWatcher(string i_path, CDtItem i_item);

        /// <summary>
        /// アイテムの監視パスイベントの通知
        /// アイテムの監視パスイベントはオブジェクトの属性値の変更にて通知されます。
        /// 監視登録アイテムのコレクションで一致するパスを検索し、変更され登録されたオブジェクトに対して、アイテムの属性値変更イベントを通知してください。
        /// 対象のライブラリがノードツリーにて表示されている場合は、ノードツリーは監視パスリストに含まれます。
        /// </summary>
        /// <param name="i_path">パス</param>
        void InvokeItemsChangedEvent(string i_path);
        #endregion Fax新着便監視対応

        #endregion その他

        #endregion メソッド
    }
}
