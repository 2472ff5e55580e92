/*
 * Immutable snapshot of the navigation pane's display state, returned by a
 * GetNavigationInfoDataHandler and copied into CDtNavigationInfo when it loads; the private
 * setters keep the values fixed after construction.
 */
using System.Windows;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Plugin
{
    /// <summary>
    /// ナビゲーションペインの表示情報
    /// </summary>
    public class CDtNavigationInfoData
    {
        /// <summary>
        /// ナビゲーションペインの表示情報を生成する
        /// </summary>
        /// <param name="i_isNavigationVisible">ナビゲーションペインを表示するかどうか</param>
        /// <param name="i_navigationPaneWidth">ナビゲーションペインの幅</param>
        /// <param name="i_lastSelectedNavigationTabInfo">最後に選択していたナビゲーションタブの情報</param>
        public CDtNavigationInfoData(bool i_isNavigationVisible, GridLength i_navigationPaneWidth, CDtNavigationTabInfo i_lastSelectedNavigationTabInfo)
        {
            this.IsNavigationVisible = i_isNavigationVisible;
            this.NavigationPaneWidth = i_navigationPaneWidth;
            // No check is made here, so a null tab is passed unchanged into
            // CDtNavigationInfo.LastSelectedNavigationTabInfo.
            this.LastSelectedNavigationTabInfo = i_lastSelectedNavigationTabInfo;
        }

        /// <summary>ナビゲーションペインを表示するかどうか</summary>
        public bool IsNavigationVisible { get; private set; }

        /// <summary>ナビゲーションペインの幅</summary>
        public GridLength NavigationPaneWidth { get; private set; }

        /// <summary>最後に選択していたナビゲーションタブの情報</summary>
        public CDtNavigationTabInfo LastSelectedNavigationTabInfo { get; private set; }
    }
}
