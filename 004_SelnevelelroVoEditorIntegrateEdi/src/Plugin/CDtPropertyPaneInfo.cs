/*
 * Describes the property pane an editing mode offers: a title, a delegate that builds the view,
 * and a private delegate that reports whether the pane is shown. LoadPropertyPaneInfoData calls
 * that delegate and copies the visibility into IsPropertyPaneVisible, which callers may also set
 * directly.
 */
namespace Selnevel.elroVo.Editor.Integrate.Editor.Plugin
{
    /// <summary>
    /// 編集モードが提供するプロパティペインの情報
    /// </summary>
    public class CDtPropertyPaneInfo
    {
        /// <summary>プロパティペインの表示情報取得処理</summary>
        private readonly GetPropertyPaneInfoDataHandler m_getPropertyPaneInfoData;

        /// <summary>
        /// プロパティペインの情報を生成する
        /// </summary>
        /// <param name="editModeKey">編集モードのキー</param>
        /// <param name="headerText">タイトル (文字列は用語集のキー、それ以外はそのまま表示するビュー)</param>
        /// <param name="viewDelegate">プロパティペインのビュー取得処理</param>
        /// <param name="infoDataDelegate">プロパティペインの表示情報取得処理</param>
        public CDtPropertyPaneInfo(string editModeKey, object headerText, GetPropertyPaneHandler viewDelegate, GetPropertyPaneInfoDataHandler infoDataDelegate)
        {
            this.EditModeKey = editModeKey;
            // Kept as object: a string is a glossary key, and any other value is shown as the
            // title view itself.
            this.PropertyPaneTitleGlossaryID = headerText;
            this.GetPropertyPane = viewDelegate;
            m_getPropertyPaneInfoData = infoDataDelegate;
        }

        /// <summary>編集モードのキー</summary>
        public string EditModeKey { get; private set; }

        /// <summary>タイトル (文字列は用語集のキー、それ以外はそのまま表示するビュー)</summary>
        public object PropertyPaneTitleGlossaryID { get; private set; }

        /// <summary>プロパティペインのビュー取得処理</summary>
        public GetPropertyPaneHandler GetPropertyPane { get; private set; }

        /// <summary>プロパティペインのビューを表示するときまで取得を遅らせるかどうか</summary>
        public bool CanDelayGetPropertyPane { get; set; }

        /// <summary>プロパティペインを表示しているかどうか</summary>
        public bool IsPropertyPaneVisible { get; set; }

        /// <summary>
        /// 編集モードからプロパティペインの表示情報を読み込み、表示状態に反映する
        /// </summary>
        /// <returns>プロパティペインの表示情報</returns>
        public CDtPropertyPaneInfoData LoadPropertyPaneInfoData()
        {
            // Called on each load, so the returned visibility replaces any value set earlier
            // through the property.
            CDtPropertyPaneInfoData infoData = m_getPropertyPaneInfoData();
            this.IsPropertyPaneVisible = infoData.IsPropertyPaneVisible;
            return infoData;
        }
    }
}
