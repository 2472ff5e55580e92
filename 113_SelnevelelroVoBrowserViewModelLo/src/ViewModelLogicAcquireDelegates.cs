namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    using System.Collections.Generic;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.ViewModel.Common;

    /// <summary>
    /// 表示監視の要求に応じてアイテムのデータを取得するデリゲート
    /// </summary>
    /// <param name="i_data">表示監視の要求</param>
    /// <param name="i_logicViewModel">ロジックビューモデル</param>
    /// <returns>取得したデータ</returns>
    public delegate object GetItemDataDelegete(CDtViewMonitorAcquireData i_data, CDtLogicViewModel i_logicViewModel);

    /// <summary>
    /// プロパティ取得の要求に応じてプロパティのデータを取得するデリゲート
    /// </summary>
    /// <param name="i_data">プロパティ取得の要求</param>
    /// <param name="i_logicViewModel">ロジックビューモデル</param>
    /// <returns>取得したデータ</returns>
    public delegate object GetItemPropertyDataDelegete(CDtPropertyAcquireData i_data, CDtLogicViewModel i_logicViewModel);

    /// <summary>
    /// プレビューダウンロードコマンドを実行キューに追加するデリゲート
    /// </summary>
    /// <param name="i_logicViewModel">ロジックビューモデル</param>
    /// <param name="i_commandParameter">コマンドパラメータ</param>
    /// <param name="i_previewWindow">プレビュー対象のファイルリスト表示ペインの種別</param>
    /// <param name="i_pageNumList">ページ番号 (1 始まり、0 はすべてのページ)</param>
    /// <returns>追加したコマンド</returns>
    public delegate IDtActionCommandInvokable PushPreviewDownloadCommandDelegate(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, DtPreviewWindow i_previewWindow, IList<int> i_pageNumList);

    /// <summary>
    /// 自動チェックインのダイアログを表示するデリゲート
    /// </summary>
    /// <param name="i_ownerWindowInfo">ダイアログのオーナーウィンドウ情報</param>
    /// <param name="i_fileName">ファイル名</param>
    /// <param name="i_autoCheckInDialogType">ダイアログの種類</param>
    /// <param name="i_undoCheckoutManagement">チェックアウトの取り消しを管理するか否か</param>
    /// <returns>ダイアログの結果</returns>
    public delegate DtBrowserDialogResult ShowAutoCheckInDialogDelegate(CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, string i_fileName, DtAutoCheckInDialogType i_autoCheckInDialogType, bool i_undoCheckoutManagement);
}
