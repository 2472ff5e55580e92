/*
 * Records which ribbon drop-downs are open, as a list of UIElements, and reopens them later from
 * that list. The sources are the Ribbon's own drop-down, a favorite gallery's group or gallery in
 * the selected tab, the Quick Access Toolbar overflow and favorite entries inside it, and a
 * gallery reached from the focused object. The two Get methods create a new list.
 * ReflectGalleryDropDownAutomaticallyOpen appends to a list supplied by the caller. OpenDropDown
 * then consumes the list in order, sets each element's open flag and clears the list, so one
 * captured list can be replayed only once. A gallery counts as a favorite only when its first item
 * is a CDtFavoriteAnnotationData.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Controls.Ribbon;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.Editor.Annotation.FileControl.Favorite;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility
{
    /// <summary>
    /// DropDown制御に関わるUtility処理を定義
    /// </summary>
    internal static class CDtRibbonDropDownHelper
    {
        #region 他コンポーネントからの呼出し

        /// <summary>
        /// OpenしているDropDownコントロールをすべて取得
        /// </summary>
        /// <param name="i_sourceObject">現在のFocusを持つDependencyObject</param>
        /// <param name="i_commonUIUtility">CommonUI参照</param>
        /// <returns>OpenしているDropDownコントロール、なければ空のリスト</returns>
        internal static List<UIElement> GetDropDownOpenedList(DependencyObject i_sourceObject, IDtCommonUIAccess i_commonUIUtility)
        {
            // Each null argument is logged before the ArgumentNullException is thrown, so the
            // failure shows in the log even if a caller swallows the exception.
            if (i_sourceObject == null)
            {
                ArgumentNullException l_argumentNullException = new ArgumentNullException("i_sourceObject");
                CDtDefines.LOGGER.LogError("{0}", l_argumentNullException.Message);
                throw l_argumentNullException;
            }
            if (i_commonUIUtility == null)
            {
                ArgumentNullException l_argumentNullException = new ArgumentNullException("i_commonUIUtility");
                CDtDefines.LOGGER.LogError("{0}", l_argumentNullException.Message);
                throw l_argumentNullException;
            }

            List<UIElement> l_returnDropDownOpenedList = null;
            // The result is never null; it stays empty when the focused object is not inside a
            // Ribbon or nothing is open.
            l_returnDropDownOpenedList = new List<UIElement>();

            //RibbonにDropDownの対象が存在するか確認
            Ribbon l_ribbon = RibbonControlService.GetRibbon(i_sourceObject);
            if (l_ribbon != null)
            {
                // The Ribbon is added before any group or gallery, and OpenDropDown opens elements
                // in list order, so the ribbon drop-down is reopened before the elements within
                // it.
                if (l_ribbon.IsDropDownOpen)
                {
                    l_returnDropDownOpenedList.Add(l_ribbon);
                }

                // Every item of the selected tab's ItemsSource must be a UIElement, or the cast
                // throws InvalidCastException. The loop stops at the first group that records
                // something, so at most one favorite group and its gallery come from the tab.
                foreach (object l_elementObj in i_commonUIUtility.GetSelectedRibbonTab().ItemsSource)
                {
                    if (addDropDownOpenFavoriteGroup((UIElement)l_elementObj, l_returnDropDownOpenedList))
                    {
                        break;
                    }
                }
            }
            return l_returnDropDownOpenedList;
        }

        /// <summary>
        /// 指定したGalleryをオープンする。
        /// </summary>
        /// <param name="i_sourceObject">現在のFocusを持つDependencyObject</param>
        /// <param name="io_openItemList">オープン対象</param>
        internal static void ReflectGalleryDropDownAutomaticallyOpen(DependencyObject i_sourceObject, List<UIElement> io_openItemList)
        {
            if (i_sourceObject == null)
            {
                ArgumentNullException l_argumentNullException = new ArgumentNullException("i_sourceObject");
                CDtDefines.LOGGER.LogError("{0}", l_argumentNullException.Message);
                throw l_argumentNullException;
            }
            if (io_openItemList == null)
            {
                ArgumentNullException l_argumentNullException = new ArgumentNullException("io_openItemList");
                CDtDefines.LOGGER.LogError("{0}", l_argumentNullException.Message);
                throw l_argumentNullException;
            }
            // Only the CDtRibbonGallery found from the focused object is appended, with no check
            // of its open state or of duplicates already in the list. OpenDropDown will therefore
            // set IsDropDownOpen to true on it in any case.
            CDtRibbonGallery l_ribbonGallery = CDtCommonUIControlsUtility.FindDependencyObjectFromParent<CDtRibbonGallery>(i_sourceObject);
            if (l_ribbonGallery != null)
            {
                io_openItemList.Add(l_ribbonGallery);
            }
        }

        /// <summary>
        /// OpenしているQuickAccessToolBarのDropDownコントロールをすべて取得
        /// </summary>
        /// <param name="i_sourceObject">現在のFocusを持つDependencyObject</param>
        /// <returns>OpenしているDropDownコントロール、なければ空のリスト</returns>
        internal static List<UIElement> GetQATDropDownOpenedList(DependencyObject i_sourceObject)
        {
            if (i_sourceObject == null)
            {
                ArgumentNullException l_argumentNullException = new ArgumentNullException("i_sourceObject");
                CDtDefines.LOGGER.LogError("{0}", l_argumentNullException.Message);
                throw l_argumentNullException;
            }
            List<UIElement> l_returnDropDownOpenedList = null;
            l_returnDropDownOpenedList = new List<UIElement>();

            //QuickAccessToolBarにDropDownの対象が存在するか確認
            Ribbon l_ribbon = RibbonControlService.GetRibbon(i_sourceObject);
            if (l_ribbon != null)
            {
                RibbonQuickAccessToolBar l_qatToolBar = l_ribbon.QuickAccessToolBar;

                // The toolbar goes into the list ahead of any entry inside its overflow, so replay
                // opens the overflow first and then the drop-downs hosted in it.
                if (l_qatToolBar.IsOverflowOpen)
                {
                    l_returnDropDownOpenedList.Add(l_qatToolBar);
                }

                // The overflow popup is taken from the toolbar's template by part name; if the
                // part is missing, only the toolbar's own overflow state is recorded.
                Popup l_overflowPopup = l_qatToolBar.Template.FindName("PART_OverflowPopup", l_qatToolBar) as Popup;

                if (l_overflowPopup != null)
                {
                    // The overflow popup holds its own RibbonQuickAccessToolBar, and its Items,
                    // not those of the toolbar on the ribbon, are checked for open favorite
                    // drop-downs.
                    RibbonQuickAccessToolBar l_overflowQATToolBar = CDtCommonUIControlsUtility.FindDependencyObjectFromParent<RibbonQuickAccessToolBar>(l_overflowPopup);

                    if (l_overflowQATToolBar != null)
                    {
                        bool l_isComplete = false;
                        // Each item is tried first as a RibbonGroup containing a favorite gallery
                        // and then as a standalone favorite gallery. The loop ends at the first
                        // item that adds anything.
                        foreach (UIElement l_element in l_overflowQATToolBar.Items)
                        {
                            l_isComplete = addDropDownOpenFavoriteGroup(l_element, l_returnDropDownOpenedList);

                            if (!l_isComplete)
                            {
                                l_isComplete = addDropDownOpenFavoriteGallery(l_element, l_returnDropDownOpenedList);
                            }

                            if (l_isComplete)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            return l_returnDropDownOpenedList;
        }

        /// <summary>
        /// オープンしているDropDownコントロールを指定したリストからすべてオープン
        /// </summary>
        /// <param name="io_oenItemList">オープンしているDropDownコントロール一覧</param>
        internal static void OpenDropDown(List<UIElement> io_oenItemList)
        {
            // A null list is logged and rejected before anything is opened.
            if (io_oenItemList == null)
            {
                ArgumentNullException l_argumentNullException = new ArgumentNullException("io_oenItemList");
                CDtDefines.LOGGER.LogError("{0}", l_argumentNullException.Message);
                throw l_argumentNullException;
            }

            try
            {
                // The casts do not exclude one another, so an element opens through every type it
                // matches. The list order decides which drop-down opens first.
                foreach (UIElement l_uiElement in io_oenItemList)
                {
                    //RibbonのDropDownがOpenしていた場合
                    Ribbon l_ribbon = l_uiElement as Ribbon;
                    if (l_ribbon != null)
                    {
                        l_ribbon.IsDropDownOpen = true;
                    }

                    //QuickAccessToolBarのDropDownがOpenの場合
                    RibbonQuickAccessToolBar l_ribbonQATToolBar = l_uiElement as RibbonQuickAccessToolBar;
                    if (l_ribbonQATToolBar != null)
                    {
                        l_ribbonQATToolBar.IsOverflowOpen = true;
                    }

                    //RibbonGroupのDropDownがOpenの場合
                    RibbonGroup l_ribbonGroup = l_uiElement as RibbonGroup;
                    if (l_ribbonGroup != null)
                    {
                        l_ribbonGroup.IsDropDownOpen = true;
                    }

                    // After a custom gallery opens, the mouse is captured by its inner list view
                    // so pointer input goes to that list.
                    CDtRibbonGallery l_ribbonGallery = l_uiElement as CDtRibbonGallery;
                    if (l_ribbonGallery != null)
                    {
                        l_ribbonGallery.IsDropDownOpen = true;
                        captureMouseInnerListView(l_ribbonGallery);
                    }
                }
            }
            finally
            {
                // The list is cleared even when opening an element throws, so the caller's list is
                // always empty afterwards.
                if (io_oenItemList != null)
                {
                    io_oenItemList.Clear();
                    io_oenItemList = null;
                }
            }
        }

        #endregion

        #region Local Functions

        /// <summary>
        /// Ribbon中のGroup内にあるFavoriteGalleryのDropDownを追加(FavoriteGalleryはグループ内に1つ存在する前提)
        /// </summary>
        /// <param name="i_element">チェック対象要素</param>
        /// <param name="io_openItemList">一括設定する際のオープン対象要素</param>
        /// <returns>Favoriteリボンだったか</returns>
        private static bool addDropDownOpenFavoriteGroup(UIElement i_element, List<UIElement> io_openItemList)
        {
            // For a RibbonGroup this scans the group's items for a favorite gallery. The group is
            // added if its drop-down is open, then the gallery if its own drop-down is open.
            // Anything that is not a RibbonGroup returns false at once.
            bool l_isComplete = false;

            RibbonGroup l_ribbonGroup = i_element as RibbonGroup;
            if (l_ribbonGroup != null)
            {
                foreach (object l_elementObj in l_ribbonGroup.Items)
                {
                    // Group items are cast to UIElement first, so a non-UIElement item throws
                    // instead of being skipped.
                    CDtRibbonGallery l_ribbonGallery = (UIElement)l_elementObj as CDtRibbonGallery;
                    if (l_ribbonGallery != null)
                    {
                        // Empty galleries are skipped because the check reads Items[0], and only
                        // that first item decides whether the gallery is a favorite.
                        if (0 < l_ribbonGallery.Items.Count)
                        {
                            //Favoriteかチェック
                            if (l_ribbonGallery.Items[0] is CDtFavoriteAnnotationData)
                            {
                                if (l_ribbonGroup.IsDropDownOpen)
                                {
                                    io_openItemList.Add(l_ribbonGroup);
                                    l_isComplete = true;
                                }
                                if (l_ribbonGallery.IsDropDownOpen)
                                {
                                    io_openItemList.Add(l_ribbonGallery);
                                    l_isComplete = true;
                                }
                                // A favorite gallery with neither drop-down open does not end the
                                // scan, so a later favorite gallery in the same group can still be
                                // recorded.
                                if (l_isComplete)
                                {
                                    break;
                                }
                            }

                        }
                    }
                }
            }
            return l_isComplete;
        }

        /// <summary>
        /// クイックアクセスツールバー中のFavoriteGalleryのDropDownを追加
        /// </summary>
        /// <param name="i_element">チェック対象要素</param>
        /// <param name="io_openItemList">一括設定する際のオープン対象要素</param>
        /// <returns>Favoriteリボンだったか</returns>
        private static bool addDropDownOpenFavoriteGallery(UIElement i_element, List<UIElement> io_openItemList)
        {
            // This is the standalone-gallery case used for Quick Access Toolbar items: true only
            // when the element is a non-empty favorite CDtRibbonGallery whose drop-down is open.
            bool l_isComplete = false;

            CDtRibbonGallery l_ribbonGallery = i_element as CDtRibbonGallery;
            if (l_ribbonGallery != null)
            {
                if (0 < l_ribbonGallery.Items.Count)
                {
                    //Favoriteかチェック
                    if (l_ribbonGallery.Items[0] is CDtFavoriteAnnotationData)
                    {
                        if (l_ribbonGallery.IsDropDownOpen)
                        {
                            io_openItemList.Add(l_ribbonGallery);
                            l_isComplete = true;
                        }
                    }

                }
            }
            return l_isComplete;
        }

        /// <summary>
        /// 指定したGallery内のリストビューにマウスをキャプチャする。
        /// </summary>
        /// <param name="i_openedGallery">オープンしたギャラリー</param>
        private static void captureMouseInnerListView(CDtRibbonGallery i_openedGallery)
        {
            // The given gallery is the default target. If its PART_Popup contains another
            // CDtRibbonGallery, that inner one is used instead, because the list view to capture
            // lives there.
            CDtRibbonGallery l_ribbonGallery = i_openedGallery;
            Popup part_Popup = i_openedGallery.Template.FindName("PART_Popup", i_openedGallery) as Popup;
            if (part_Popup != null)
            {
                CDtRibbonGallery l_popupRibbonGallery = CDtCommonUIControlsUtility.FindDependencyObjectFromParent<CDtRibbonGallery>(part_Popup);
                if (l_popupRibbonGallery != null)
                {
                    l_ribbonGallery = l_popupRibbonGallery;
                }
            }

            //Ribbonギャラリーの場合、変数l_commonGalleryListViewに値が入る想定。
            var l_commonGalleryListView = l_ribbonGallery.Template.FindName("Part_GalleryListView", l_ribbonGallery) as System.Windows.Controls.ListView;
            if (l_commonGalleryListView == null)
            {
                //Popupギャラリーの場合、変数l_commonGalleryListViewがnullのため、下記の代入式で値が入る想定。
                l_commonGalleryListView = l_ribbonGallery.Template.FindName("Part_GalleryPopupListView", l_ribbonGallery) as System.Windows.Controls.ListView;
            }
            if (l_commonGalleryListView != null)
            {
                // When neither part is found, no mouse capture takes place and the gallery stays
                // open without it.
                l_commonGalleryListView.CaptureMouse();
            }
        }
        #endregion
    }
}
