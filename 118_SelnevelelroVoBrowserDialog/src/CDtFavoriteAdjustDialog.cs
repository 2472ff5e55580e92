/*
 * Lets the user rename, delete and reorder saved search conditions shown in a list box, in either
 * an ordinary mode or a category-search mode. The constructor reads its payload to get the binding
 * for the list items, the mode flag and the category, and picks the matching item template. The
 * loaded handler selects the first item, and the selection handler then enables buttons by the
 * selected position. Renames go through a CDtFavoriteNameDialog and a search-condition container,
 * while deletes and moves edit the bound ObservableCollection directly. Two flags record edits and
 * reorders, and the closing handler turns them into a true DialogResult when either is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.ComponentModel;
using System.Windows.Markup;
using System.Collections.ObjectModel;
using System.Reflection;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;

using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.Dialog
{
    /**********************/
    /* Standard Search Favorite Adjust Dialog */
    /**********************/
    /// <summary>
    /// Interaction logic for FavoriteAdjustDialog.xaml
    /// </summary>
    public sealed partial class CDtFavoriteAdjustDialog : CDtDialogBase
    {
        /// <summary>
        /// File names of the arrow images, appended to IMAGE_DATA_FOLDER_PATH when the dialog
        /// loads.
        /// </summary>
        private static string UP_IMAGE_FILE = "move_up.png";
        private static string DOWN_IMAGE_FILE = "move_down.png";

        public CDtFavoriteAdjustDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            InitializeComponent();

            Binding binding = null;
            // The payload must be an object[] of exactly three elements: [0] the Binding for
            // ItemsSource, [1] the category-mode bool, [2] the CDtCategory. Any other shape leaves
            // the binding null, the mode false and the category null, so the list stays unbound
            // and uses the ordinary template; a non-bool in [1] makes the cast throw.
            object[] individualData = i_dialogData == null ? null : i_dialogData.IndividualData as object[];
            if (individualData != null && individualData.Length == 3)
            {
                binding = individualData[0] as Binding;
                m_isCategorySearch = (bool)individualData[1];
                m_category = individualData[2] as CDtCategory;
            }

            // The template is chosen before the binding is applied, so items are drawn with the
            // template for the mode.
            if (m_isCategorySearch)
            {
                m_listBox.ItemTemplate = Resources["CategorySearchConditionTemplate"] as DataTemplate;
            }
            else
            {
                m_listBox.ItemTemplate = Resources["SearchConditionTemplate"] as DataTemplate;
            }

            if (binding != null)
            {
                // The click handlers cast ItemsSource to ObservableCollection<IDtViewItemInfo>, so
                // the binding is expected to supply that collection type.
                m_listBox.SetBinding(ItemsControl.ItemsSourceProperty, binding);
            }
        }

        /// <summary>
        /// Set by rename and delete; read only by the closing handler.
        /// </summary>
        private bool m_isChange;
        /// <summary>
        /// Set by the up and down moves; read only by the closing handler.
        /// </summary>
        private bool m_isSortChange;

        private bool m_isCategorySearch;
        /// <summary>
        /// Forwarded to the name dialog as the fourth payload element during a category rename.
        /// </summary>
        private CDtCategory m_category;

        private void fileSortDialogLoadedHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                m_listBox.Focus();
                // With items, selecting index 0 raises the selection handler, which sets every
                // button; with no items no selection event fires, so the move buttons are disabled
                // here.
                if (m_listBox.Items.Count != 0)
                {
                    m_listBox.SelectedIndex = 0;
                }
                else
                {
                    m_upButton.IsEnabled = false;
                    m_downButton.IsEnabled = false;
                }

                // If creating an image throws CDtOutputBarException the handler returns quietly,
                // and a failure on the up image means the down image is not loaded; the
                // end-of-function log in finally runs either way.
                m_upImage.Source
                    = CDtOutputBarCommon.CreateBitmapImage(
                            CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + UP_IMAGE_FILE);

                m_downImage.Source
                    = CDtOutputBarCommon.CreateBitmapImage(
                            CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + DOWN_IMAGE_FILE);
            }
            catch (CDtOutputBarException)
            {
                return;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Enables buttons by position; for example with three items, index 2 enables up only among
        /// the move buttons and index 1 enables both. With a single item, index 0 is also the last
        /// index, and the first branch handles it by disabling both moves.
        /// </summary>
        private void fileListBoxSelectionChangeHandler(object sender, SelectionChangedEventArgs e)
        {
            if (m_listBox.SelectedIndex == 0)// 先頭
            {
                m_changeButton.IsEnabled = true;
                m_deleteButton.IsEnabled = true;

                m_upButton.IsEnabled = false;
                if (m_listBox.Items.Count == 1)// 一つの場合は、downも使えない
                {
                    m_downButton.IsEnabled = false;
                }
                else
                {
                    m_downButton.IsEnabled = true;
                }
            }
            else if (m_listBox.SelectedIndex < 0)// 未選択
            {
                m_changeButton.IsEnabled = false;
                m_deleteButton.IsEnabled = false;

                m_upButton.IsEnabled = false;
                m_downButton.IsEnabled = false;
            }
            else if (m_listBox.SelectedIndex == m_listBox.Items.Count - 1)// 最後
            {
                m_changeButton.IsEnabled = true;
                m_deleteButton.IsEnabled = true;
                m_upButton.IsEnabled = true;
                m_downButton.IsEnabled = false;
            }
            else// 中間
            {
                m_changeButton.IsEnabled = true;
                m_deleteButton.IsEnabled = true;
                m_upButton.IsEnabled = true;
                m_downButton.IsEnabled = true;
            }

            // This override runs after the position logic, so in category mode a global search
            // item can still be moved but never renamed or deleted.
            if(m_isCategorySearch)
            {
                CDtCategorySearchItemWrapper categorySearchItemWrapper
                    = m_listBox.SelectedItem as CDtCategorySearchItemWrapper;
                if(categorySearchItemWrapper != null)
                {
                    if(categorySearchItemWrapper.ViewItemInfoType.Equals(DtViewItemInfoType.CategoryGlobalSearchItem))
                    {
                        m_changeButton.IsEnabled = false;
                        m_deleteButton.IsEnabled = false;
                    }
                }
            }
        }

        private void changeButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // In ordinary mode the selected item must be a CDtSearchConditionData; otherwise the
            // click does nothing.
            CDtSearchConditionData searchConditionData
                = m_listBox.SelectedItem as CDtSearchConditionData;

            // 検索(機能検索・参照元検索・変更点検索)
            if(!m_isCategorySearch)
            {
                if (searchConditionData != null)
                {
                    // The Update type with null category data makes the name dialog run in
                    // ordinary mode without duplicate-name checks.
                    CDtDialogData data = new CDtDialogData(
                        this,
                        null,
                        null,
                        new object[] { DtSearchFavoriteType.Update, null, null, null });

                    CDtFavoriteNameDialog favoriteNameDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtFavoriteNameDialog), data) as CDtFavoriteNameDialog;

                    // The dialog is prefilled with the current name; the rename proceeds only on
                    // OK, a non-empty name and a name that differs from the old one.
                    if (favoriteNameDialog.ShowDialog(searchConditionData.FileLeafName) == DtBrowserDialogResult.OK)
                    {
                        if (!String.IsNullOrEmpty(favoriteNameDialog.FavoriteName))
                        {
                            if (!searchConditionData.FileLeafName.Equals(favoriteNameDialog.FavoriteName)) // 元の名前と変更後の名前が同一であれば更新しない
                            {
                                // The local name and change flag are updated only when the
                                // container reports the rename by Id as successful.
                                if (CDtSearchHelper.SearchContainer.UpdateSearchConditionRename(
                                    searchConditionData.Id, favoriteNameDialog.FavoriteName) )
                                {
                                    searchConditionData.FileLeafName = favoriteNameDialog.FavoriteName;
                                    m_isChange = true;
                                }
                            }
                        }
                    }
                }
            }
            // カテゴリ検索
            else
            {
                CDtCategorySearchItemWrapper categorySearchItemWrapper
                    = m_listBox.SelectedItem as CDtCategorySearchItemWrapper;

                if (categorySearchItemWrapper != null)
                {
                    // The category's condition data is looked up by the item's category address
                    // and passed on so the name dialog can check for duplicate names in that
                    // category.
                    CDtCategorySearchConditionData categorySearchConditionData
                        = CDtCategorySearchConditionContainer.GetInstance().GetCategorySearchConditionData(
                            categorySearchItemWrapper.CategoryAddress);

                    CDtDialogData data = new CDtDialogData(
                        this,
                        null,
                        null,
                        new object[] { DtSearchFavoriteType.Update, categorySearchConditionData, categorySearchItemWrapper , m_category});

                    CDtFavoriteNameDialog favoriteNameDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtFavoriteNameDialog), data) as CDtFavoriteNameDialog;

                    if (favoriteNameDialog.ShowDialog(categorySearchItemWrapper.FileLeafName) == DtBrowserDialogResult.OK)
                    {
                        if (!String.IsNullOrEmpty(favoriteNameDialog.FavoriteName))
                        {
                            if (!categorySearchItemWrapper.FileLeafName.Equals(favoriteNameDialog.FavoriteName)) // 元の名前と変更後の名前が同一であれば更新しない
                            {
                                // In category mode a false result from the container is only
                                // logged; the wrapper's name, the list refresh and the change flag
                                // are applied regardless.
                                if (!CDtCategorySearchConditionContainer.GetInstance().UpdateSearchConditionRename(
                                    categorySearchItemWrapper.CategoryAddress, categorySearchItemWrapper.Item.ID, favoriteNameDialog.FavoriteName) )
                                {
                                    CDtDefines.Logger.LogComment(15u, "Update failed:{0} -> {1} at {2}",
                                        categorySearchItemWrapper.FileLeafName, favoriteNameDialog.FavoriteName, GetType().Name + "." + CIwLogger.GetMethodName("changeButtonClickHandler"));
                                }

                                categorySearchItemWrapper.FileLeafName = favoriteNameDialog.FavoriteName;

                                // Refresh display.
                                m_listBox.Items.Refresh();
                                m_isChange = true;
                            }
                        }
                    }
                }
            }
        }

        private void deleteButtonClickHandler(object sender, RoutedEventArgs e)
        {
            IDtViewItemInfo viewItemInfo = m_listBox.SelectedItem as IDtViewItemInfo;

            // 検索(機能検索・参照元検索・変更点検索)
            if(!m_isCategorySearch)
            {
                // In ordinary mode a delete only happens when the dialog's Owner is a
                // CDtSearchWindow.
                CDtSearchWindow owner = Owner as CDtSearchWindow;

                if (viewItemInfo != null && owner != null)
                {
                    int beforeIndex = m_listBox.SelectedIndex;
                    ObservableCollection<IDtViewItemInfo> collection = m_listBox.ItemsSource as ObservableCollection<IDtViewItemInfo>;
                    // Removing from the bound collection takes the item out of the list directly;
                    // no container call is made here.
                    collection.Remove(viewItemInfo);
                    m_isChange = true;
                    int afterIndex = collection.Count;

                    // The same index is reselected if it still exists, otherwise the new last
                    // item; for example deleting index 2 of three leaves two items, 2 < 2 fails,
                    // so index 1 is selected. Deleting the only item leaves no selection, and the
                    // selection handler then disables every button.
                    if(afterIndex != 0)// 最後の要素ではない
                    {
                        if(beforeIndex < afterIndex)
                        {
                            m_listBox.SelectedIndex = beforeIndex;
                        }
                        else
                        {
                            m_listBox.SelectedIndex = afterIndex - 1;
                        }
                    }
                }
            }
            // カテゴリ検索
            else
            {
                if (viewItemInfo != null)
                {
                    int beforeIndex = m_listBox.SelectedIndex;
                    ObservableCollection<IDtViewItemInfo> collection
                        = m_listBox.ItemsSource as ObservableCollection<IDtViewItemInfo>;
                    collection.Remove(viewItemInfo);
                    m_isChange = true;
                    int afterIndex = collection.Count;

                    if(afterIndex != 0)// 最後の要素ではない
                    {
                        if(beforeIndex < afterIndex)
                        {
                            m_listBox.SelectedIndex = beforeIndex;
                        }
                        else
                        {
                            m_listBox.SelectedIndex = afterIndex - 1;
                        }
                    }
                }
            }
        }

        private void upButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // The target index is taken before removal; the selection handler keeps the up button
            // disabled at index 0. Example: the item at index 2 is removed and reinserted at index
            // 1.
            int newIndex = m_listBox.SelectedIndex - 1;

            IDtViewItemInfo viewItemInfo = m_listBox.SelectedItem as IDtViewItemInfo;

            if (viewItemInfo != null)
            {
                ObservableCollection<IDtViewItemInfo> collection = m_listBox.ItemsSource as ObservableCollection<IDtViewItemInfo>;

                collection.Remove(viewItemInfo);

                collection.Insert(newIndex, viewItemInfo);

                // Removing the item cleared the selection, so it is reselected, which reruns the
                // selection handler for the new position and scrolls it into view.
                m_listBox.SelectedItem = viewItemInfo;
                m_listBox.ScrollIntoView(viewItemInfo);

                m_isSortChange = true;
            }
        }

        private void downButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // After removal the list is one shorter, so inserting at old index + 1 puts the item
            // just past its former neighbour; for example with items A,B,C,D and B selected (index
            // 1), removing gives A,C,D and inserting at 2 gives A,C,B,D.
            int newIndex = m_listBox.SelectedIndex + 1;

            IDtViewItemInfo viewItemInfo = m_listBox.SelectedItem as IDtViewItemInfo;

            if (viewItemInfo != null)
            {
                ObservableCollection<IDtViewItemInfo> collection = m_listBox.ItemsSource as ObservableCollection<IDtViewItemInfo>;


                collection.Remove(viewItemInfo);
                collection.Insert(newIndex, viewItemInfo);

                m_listBox.SelectedItem = viewItemInfo;
                m_listBox.ScrollIntoView(viewItemInfo);

                m_isSortChange = true;
            }
        }

        private void okButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // Closing raises the closing handler, which sets DialogResult.
            Close();
        }

        private void favoriteAdjustDialogClosingHandler(object i_sender, CancelEventArgs i_e)
        {
            m_listBox.UnselectAll();
            // DialogResult is true when anything was renamed, deleted or moved, so the caller can
            // tell whether to reload; closing from the title bar also passes through here.
            if (m_isChange == true || m_isSortChange == true)
            {
                DialogResult = true;
            }
            else
            {
                DialogResult = false;
            }
        }

    }
}
