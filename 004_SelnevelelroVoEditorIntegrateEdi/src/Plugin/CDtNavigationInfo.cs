/*
 * Holds what one editing mode offers for the navigation pane: its tab list, a delegate that
 * reports the pane's display state, and the live state copied from that delegate. The constructor
 * seeds the last selected tab with the start tab. LoadNavigationInfoData later refreshes
 * visibility, width and the selected tab from the mode, so callers should read current state from
 * the properties after calling it.
 */
using System.Collections.Generic;
using System.Windows;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Plugin
{
    /// <summary>
    /// 編集モードが提供するナビゲーションペインの情報
    /// </summary>
    public class CDtNavigationInfo
    {
        /// <summary>ナビゲーションペインの表示情報取得処理</summary>
        private readonly GetNavigationInfoDataHandler m_getNavigationInfoData;

        /// <summary>
        /// ナビゲーションペインの情報を生成する
        /// </summary>
        /// <param name="editModeKey">編集モードのキー</param>
        /// <param name="navigationInfoDataDelegate">ナビゲーションペインの表示情報取得処理</param>
        /// <param name="navigationTabList">ナビゲーションタブ情報のリスト</param>
        /// <param name="startNavigationTabInfo">初期表示するナビゲーションタブ情報</param>
        public CDtNavigationInfo(string editModeKey, GetNavigationInfoDataHandler navigationInfoDataDelegate, IList<CDtNavigationTabInfo> navigationTabList, CDtNavigationTabInfo startNavigationTabInfo)
        {
            this.EditModeKey = editModeKey;
            m_getNavigationInfoData = navigationInfoDataDelegate;
            this.NavigationTabList = navigationTabList;
            // The start tab is only the initial value, which LoadNavigationInfoData or an
            // assignment by a caller replaces.
            this.LastSelectedNavigationTabInfo = startNavigationTabInfo;
        }

        /// <summary>編集モードのキー</summary>
        public string EditModeKey { get; private set; }

        /// <summary>ナビゲーションタブ情報のリスト</summary>
        public IList<CDtNavigationTabInfo> NavigationTabList { get; private set; }

        /// <summary>最後に選択していたナビゲーションタブの情報</summary>
        public CDtNavigationTabInfo LastSelectedNavigationTabInfo { get; set; }

        /// <summary>ナビゲーションペインを表示しているかどうか</summary>
        public bool IsNavigationVisible { get; set; }

        /// <summary>ナビゲーションペインの幅</summary>
        public GridLength NavigationPaneWidth { get; set; }

        /// <summary>
        /// 編集モードからナビゲーションペインの表示情報を読み込み、表示状態に反映する
        /// </summary>
        /// <returns>ナビゲーションペインの表示情報</returns>
        public CDtNavigationInfoData LoadNavigationInfoData()
        {
            // The delegate is called afresh on each load, so the mode's current state is read
            // rather than a cached one.
            CDtNavigationInfoData infoData = m_getNavigationInfoData();
            this.IsNavigationVisible = infoData.IsNavigationVisible;
            this.NavigationPaneWidth = infoData.NavigationPaneWidth;
            this.LastSelectedNavigationTabInfo = infoData.LastSelectedNavigationTabInfo;
            return infoData;
        }
    }
}
