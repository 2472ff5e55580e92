using System;
using System.Threading;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// カテゴリ検索ダイアログの ViewModel (<see cref="CDtCategorySearchItemWrapper.DialogViewModel"/>)。
    /// 検索フォルダの一覧取得は、ダイアログが開いている間はここから検索条件を読みます。
    /// </summary>
    public interface IDtCategorySearchDialogViewModel : IDisposable
    {
        /// <summary>
        /// ウィンドウが閉じられたか
        /// </summary>
        bool IsWindowClose { get; set; }

        /// <summary>
        /// 検索を実行中か
        /// </summary>
        bool IsSearchExecuting { get; set; }

        /// <summary>
        /// 実行中の検索を取り消すためのトークン元
        /// </summary>
        CancellationTokenSource CancellationTokenSource { get; }

        /// <summary>
        /// ダイアログで入力された検索条件
        /// </summary>
        CDtCategorySearchCondition SearchCondition { get; }

        /// <summary>
        /// 検索条件がリセット時の条件と同じか
        /// </summary>
        bool IsSameResetSearchCondition { get; }

        /// <summary>
        /// ダイアログのタイトル (検索条件の名前)
        /// </summary>
        string DialogTitle { get; set; }
    }
}
