/*
 * Pairs an editing mode key with the delegate that builds that mode's status bar view; both are
 * fixed at construction, and the view is created only when the delegate is invoked.
 */
namespace Selnevel.elroVo.Editor.Integrate.Editor.Plugin
{
    /// <summary>
    /// 編集モードが提供するステータスバーペインの情報
    /// </summary>
    public class CDtStatusBarPaneInfo
    {
        /// <summary>
        /// ステータスバーペインの情報を生成する
        /// </summary>
        /// <param name="editModeKey">編集モードのキー</param>
        /// <param name="statusBarDelegate">ステータスバーペインのビュー取得処理</param>
        public CDtStatusBarPaneInfo(string editModeKey, GetStatusBarPaneHandler statusBarDelegate)
        {
            this.EditModeKey = editModeKey;
            this.GetStatusBarPane = statusBarDelegate;
        }

        /// <summary>編集モードのキー</summary>
        public string EditModeKey { get; private set; }

        /// <summary>ステータスバーペインのビュー取得処理</summary>
        public GetStatusBarPaneHandler GetStatusBarPane { get; private set; }
    }
}
