using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// メインウィンドウのViewModelのインターフェース。
    /// </summary>
    public interface IDtBrowserViewModel
    {
        /// <summary>
        /// Windowの表示/非表示のプロパティの取得
        /// </summary>
        Visibility WindowVisibility { get; set; }

        /// <summary>
        /// ナビゲーションペインの表示/非表示のプロパティの取得
        /// </summary>
        Visibility NavigationPaneVisibility { get; set; }

        /// <summary>
        /// プレビュー表示エリアの表示/非表示のプロパティの取得
        /// </summary>
        Visibility PreviewPaneVisibility { get; set; }

        /// <summary>
        /// プロパティ表示エリアの表示/非表示のプロパティの取得
        /// </summary>
        Visibility PropertyPaneVisibility { get; set; }

        /// <summary>
        /// 出力タブ（出力/キャッシュ表示エリア）の表示/非表示のプロパティの取得
        /// </summary>
        Visibility OutputBarVisibility { get; set; }

        /// <summary>
        /// このViewModelが所有しているViewModel
        /// </summary>
        IList<IDtBrowserViewModel> OwnedViewModels { get; }

        /// <summary>
        /// このViewModelを所有しているViewModel
        /// </summary>
        IDtBrowserViewModel OwnerViewModel { get; }

        /// <summary>
        /// 共通ステータス情報
        /// </summary>
        CDtCommonStatusViewModel Status { get; }

        /// <summary>
        /// ウィンドウ種別
        /// </summary>
        DtBrowserType Type { get; }

        /// <summary>
        /// 画面の状態
        /// </summary>
        DtApplicationStatus ApplicationStatus { get; set; }

        /// <summary>
        /// 終了シーケンスの種類
        /// </summary>
        DtShutdownType ShutdownType { get; set; }

        /// <summary>
        /// Windowsの状態
        /// </summary>
        WindowState WindowState { get; set; }

        /// <summary>
        /// Windowsの上辺の座標値
        /// </summary>
        double WindowTop { get; set; }

        /// <summary>
        /// アクティブかどうか
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        /// フィルタ情報
        /// </summary>
        IList<string> FilterList { get; }

        /// <summary>
        /// WindowClosingイベントハンドラで終了確認を行う ハンドラ委譲先
        /// </summary>
        ICommand RequestClosingCommand { get; }

        /// <summary>
        /// 破棄したかどうか
        /// </summary>
        bool Disposed { get; }

        /// <summary>
        /// 切り取り制御クラス
        /// </summary>
        CDtCutItemManager CutItemManager { get; }

        /// <summary>
        /// 遅延判定のためのマネージャーProperty
        /// </summary>
        IDtDelayManager DelayManager { get; }

        /// <summary>
        /// Windowのカーソルの状態のプロパティ
        /// </summary>
        Cursor Cursor { get; set; }

        /// <summary>
        /// 共通設定ファイル
        /// </summary>
        CDtWindowXmlDocumentBase WindowXmlDocument { get; set; }

        /// <summary>
        /// 除外フォルダのリスト
        /// </summary>
        ObservableCollection<CDtCrawlExcludeFolderData> 
            CrawlExcludeFolderListItems { get; }

        /// <summary>
        /// フォルダー情報Property
        /// </summary>
        CDtDBManagerCrawlScopeSettingDialogData 
            DBManagerCrawlScopeSettingDialogData { get; set; }

        /// <summary>
        /// 関連するViewModelを取得します。
        /// </summary>
        /// <param name="i_browserType">Browser種別</param>
        /// <returns>ViewModel</returns>
        IDtBrowserViewModel GetRelatedViewModel(DtBrowserType i_browserType);

        /// <summary>
        /// 指定されたWindowの種別に合ったViewModelを取得(親子関係を辿る)
        /// </summary>
        /// <param name="i_browserType">BrowserType</param>
        /// <returns>ViewModel</returns>
        IDtBrowserViewModel GetBrowserViewModel(DtBrowserType i_browserType);

        /// <summary>
        /// ウィンドウの表示
        /// </summary>
        /// <returns>成否</returns>
        bool Show();

        /// <summary>
        /// 除外フォルダリストをBrowserのリストに設定します。
        /// </summary>
        /// <param name="i_folderListItems">除外フォルダリスト</param>
        void SetCrawlExcludeFolderListItems(
            IList<CDtCrawlExcludeFolderData> i_folderListItems);

        /// <summary>
        /// 指定された文字列を検索窓に表示する
        /// </summary>
        /// <param name="i_keyword">検索窓に設定する文字列</param>
        void NotifyUpdate(string i_keyword);
    }
}
