using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Utility;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Handler.ViewData
{
    #region enum定義

    /// <summary>
    /// <para>イメージ更新イベント種別を定義します。</para>
    /// </summary>
    internal enum DtUpdateViewDataEventKind
    {
        /// <summary>
        /// 何もない
        /// </summary>
        None,
        /// <summary>
        /// ページが先頭に追加（更新あり）
        /// </summary>
        TopPageAdded,
        /// <summary>
        /// イメージの更新（バックグラウンドでのキャッシュ取得、UIアクションによる再作成）
        /// </summary>
        ImageUpdate,
        /// <summary>
        /// 全ページのイメージ取得完了
        /// </summary>
        FinishOfAllPages
    }

    /// <summary>
    /// <para>ビューデータ更新処理のリクエスト種別を定義します。</para>
    /// </summary>
    internal enum DtViewDataCreatorRequest
    {
        /// <summary>
        /// 何もない
        /// </summary>
        None,
        /// <summary>
        /// <para>更新の開始</para>
        /// </summary>
        UpdateStart,
        /// <summary>
        /// <para>更新（差分更新を許可）</para>
        /// </summary>
        Update,
        /// <summary>
        /// <para>更新の終了</para>
        /// </summary>
        UpdateEnd
    }

    /// <summary>
    /// <para>ビューデータ更新の結果種別を定義します。</para>
    /// </summary>
    internal enum DtViewDataCreatorResultKind
    {
        /// <summary>
        /// 何もない
        /// </summary>
        None,
        /// <summary>
        /// <para>イメージ更新</para>
        /// </summary>
        ImageUpdate,
        /// <summary>
        /// <para>全ページイメージ更新完了</para>
        /// </summary>
        FinishOfAllPages,
    }
    #endregion
}
