using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// ルートアイテム (ライブラリ・サイト) の情報
    /// </summary>
    [CLSCompliant(false)]
    public interface IDtRootItemInfo : IDtViewItemInfo, IDtRootItemConnectInfo
    {
        #region プロパティ

        /// <summary>
        /// ライブラリ固有データ
        /// </summary>
        CDtCabinetUniqueData CabinetUniqueData { get; }

        /// <summary>
        /// ライブラリデータ
        /// </summary>
        CDtLibraryData LibraryData { get; }

        /// <summary>
        /// コネクションマネージャ
        /// </summary>
        IDtConnectionManager ConnectionManager { get; }

        /// <summary>
        /// プロトコルハンドラ
        /// </summary>
        IDtProtocolHandler ProtocolHandler { get; }

        /// <summary>
        /// 接続を実行できるか否か
        /// </summary>
        bool CanExecuteConnect { get; }

        /// <summary>
        /// 切断を実行できるか否か
        /// </summary>
        bool CanExecuteDisconnect { get; }

        /// <summary>
        /// プロセス監視リスト
        /// </summary>
        Collection<CDtProcessMonitor> ProcessMonitorList { get; }

        /// <summary>
        /// 表示名
        /// </summary>
        string DisplayFileLeafName { get; }

        /// <summary>
        /// ログオンユーザー名
        /// </summary>
        string LogOnUserName { get; }

        /// <summary>
        /// Therefore ライブラリか否か
        /// </summary>
        bool IsThereforeLibrary { get; }

        #endregion

        #region メソッド

        /// <summary>
        /// ライブラリデータを更新する。
        /// </summary>
        /// <param name="i_libraryData">ライブラリデータ</param>
        void UpdateLibraryData(CDtLibraryData i_libraryData);

        /// <summary>
        /// 接続する。
        /// </summary>
        /// <param name="i_ownerWindowInfo">ダイアログのオーナーウィンドウ情報</param>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <returns>結果データ</returns>
        CDtResultData Connect(CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, CDtLogicViewModel i_logicViewModel);

        /// <summary>
        /// 切断する。
        /// </summary>
        void Disconnect();

        /// <summary>
        /// 切断する。
        /// </summary>
        /// <param name="i_disconnectReason">切断理由</param>
        void Disconnect(DtDisconnectReason i_disconnectReason);

        /// <summary>
        /// 指定したアイテムと等しいか否か
        /// </summary>
        /// <param name="i_data">比較するアイテム</param>
        /// <returns>等しければ true</returns>
        bool EqualsItem(IDtViewItemInfo i_data);

        /// <summary>
        /// 指定した位置がこのアイテムの位置と等しいか否か
        /// </summary>
        /// <param name="i_location">比較する位置</param>
        /// <param name="i_stringComparison">比較方法</param>
        /// <returns>等しければ true</returns>
        bool EqualsLocation(string i_location, StringComparison i_stringComparison);

        /// <summary>
        /// 位置に対応する表示名を取得する。
        /// </summary>
        /// <param name="i_location">位置</param>
        /// <returns>表示名</returns>
        string GetDisplayItemName(string i_location);

        /// <summary>
        /// アイテムを取得する。
        /// </summary>
        CDtItem GetItem(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnail, CDtItem i_item);

        /// <summary>
        /// アイテム一覧を取得する。
        /// </summary>
        IList<CDtItem> GetItemList(CDtItem i_item, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnail, int i_maxCount, ref string i_pagingKey, ref IList<CDtItem> o_removeExceededLocationLengthItems);

        /// <summary>
        /// アイテムのプロパティを取得する。
        /// </summary>
        IList<CDtItemProperty> GetItemProperties(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtItem i_item);

        /// <summary>
        /// 受信者一覧を取得する。
        /// </summary>
        IList<CDtItem> GetRecipientList(CDtItem i_item);

        /// <summary>
        /// アイテムを削除できるか否か
        /// </summary>
        bool CanRemove(CDtItem i_item, bool i_throwCDtPathTooLongException, bool i_throwCDtNotVisibleItemFoundException);

        /// <summary>
        /// アイテムを削除する。
        /// </summary>
        void Delete(CDtItem i_item, bool i_force, DtRecycleBinOperation i_operationKind, CDtLogicViewModel i_logicViewModel, bool i_isLockCheck, IProgress<string> i_progress, CancellationToken i_cancellationToken);

        /// <summary>
        /// ファイルのキャッシュを取得する。
        /// </summary>
        /// <param name="i_fileItemWrapper">ファイルアイテム</param>
        /// <param name="i_isForce">強制的に取得し直すか否か</param>
        /// <returns>キャッシュファイルのパス</returns>
        string GetFileCache(CDtFileItemWrapper i_fileItemWrapper, bool i_isForce);

        #endregion
    }
}
