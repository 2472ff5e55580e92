/*
 * Rebuilds a list view's presentation whenever the six multi-bound inputs change. Convert detaches
 * the previous GridView's handlers and column bindings, clears the View, and then builds either a
 * detail GridView with width-bound columns (convertListView) or a tile panel with size-specific
 * thumbnail templates (convertThumbnail). It returns the item container style that matches the
 * chosen view. Detail columns report width changes to updateListViewItemWidth, which uses two
 * flags across successive PropertyChanged callbacks to turn an automatic column width into a fixed
 * one. The list view from the latest Convert call is kept in a field so that
 * collectionChangedEventHandler can end an active rename when the columns change.
 */
using System;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.ComponentModel;
using Selnevel.elroVo.Browser.Common;
using System.Globalization;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// アイテムリストを表示するコントロール(リスト表示、サムネイル表示)を生成するためのConverter。
    /// </summary>
    public class CDtFileListViewConverter : IMultiValueConverter
    {
        /// <summary>
        /// サムネイル表示で使用するリソース。
        /// </summary>
        private CDtThumbnailDataTemplateBase m_template;

        /// <summary>
        /// List view passed in the latest Convert call. It is overwritten on every call and read
        /// later by collectionChangedEventHandler.
        /// </summary>
        private CDtCommonListView m_listView;

        /// <summary>
        /// 列幅のリセット処理中かどうか。
        /// </summary>
        private bool m_nowResettingColumnWidth;

        /// <summary>
        /// 列幅の調整処理中かどうか。
        /// </summary>
        private bool m_nowAdjustingColumnWidth;

        /// <summary>
        /// targetTypeで指定されたタイプのTargetForBinding値に対するMultiBindingのインスタンスを変換します。
        /// </summary>
        /// <param name="values">Bindingオブジェクトのソース値の配列。</param>
        /// <param name="targetType">TargetForBinding値のタイプ。</param>
        /// <param name="parameter">使用するコンバータ パラメータ。</param>
        /// <param name="culture">コンバータで使用するカルチャ情報。</param>
        /// <returns>変換された値。</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns null before anything is cleared if the array does not hold exactly six
            // values or any of them is still unset. In that case the list view keeps its current
            // View untouched.
            if (values == null || values.Length != 6 ||
                values[0] == DependencyProperty.UnsetValue ||
                values[1] == DependencyProperty.UnsetValue ||
                values[2] == DependencyProperty.UnsetValue ||
                values[3] == DependencyProperty.UnsetValue ||
                values[4] == DependencyProperty.UnsetValue ||
                values[5] == DependencyProperty.UnsetValue)
            {
                return null;
            }

            // Only values[0] and values[5] use as-casts. The other four are unboxing casts, so a
            // value of the wrong type throws InvalidCastException. values[5] must be a
            // CDtCommonListView, because it is dereferenced right after this.
            IDtColumnConfig columnConfig = values[0] as IDtColumnConfig;
            DtBrowserType browserType = (DtBrowserType)values[1];
            DtFileListType fileListType = (DtFileListType)values[2];
            DtThumbnailDataType thumbnailDataType = (DtThumbnailDataType)values[3];
            bool isShowPage = (bool)values[4];
            m_listView = values[5] as CDtCommonListView;

            // リストビューのスタイルが変更された時に、GridView以外のスタイルの時にViewを空にしないと、
            // 前のスタイルのGridViewが残ってしまうので、空に一度する。
            GridView gridView = m_listView.View as GridView;

            // GridViewクリア。
            m_listView.View = null;

            if (columnConfig != null)
            {
                // gridView is null when the previous view was the thumbnail view or no view at
                // all, so there is nothing to detach.
                if (gridView != null)
                {
                    // GridView Columns Collection Event Handler剥し。
                    gridView.Columns.CollectionChanged -= new NotifyCollectionChangedEventHandler(columnConfig.NotifyCollectionChangedEventHandler);
                    // Removing with a new delegate instance works because delegates compare equal
                    // by target and method. This undoes the two subscriptions made in
                    // convertListView.
                    gridView.Columns.CollectionChanged -= new NotifyCollectionChangedEventHandler(collectionChangedEventHandler);

                    // セルテンプレートのデータバインド解除。
                    foreach (GridViewColumn column in gridView.Columns)
                    {
                        // Clearing bindings drops each old column's two-way Width binding and
                        // header template binding. Without this, discarded columns could still
                        // write widths back into their column info.
                        BindingOperations.ClearAllBindings(column);
                    }
                }

                if (m_listView.ScrollViewer != null)
                {
                    m_listView.ScrollViewer = null;
                }

                // リスト表示の設定
                if (DtFileListType.Detail.Equals(fileListType))
                {
                    // Detail view returns the list item container style built by convertListView.
                    return convertListView(columnConfig, browserType, m_listView);
                }

                // サムネイル表示の設定
                if (DtFileListType.Icon_S.Equals(fileListType) ||
                    DtFileListType.Icon_M.Equals(fileListType) ||
                    DtFileListType.Icon_L.Equals(fileListType))
                {
                    // Same per-column flag that convertListView sets, so switching to icons also
                    // leaves every column with it turned on. A null AllColumns is tolerated on
                    // this path only.
                    if (columnConfig.AllColumns != null)
                    {
                        foreach (CDtColumnInfo allCol in columnConfig.AllColumns)
                        {
                            allCol.IsPropertyChanged = true;
                        }
                    }
                    // Icon_S, Icon_M and Icon_L share one builder; the size is picked inside it.
                    return convertThumbnail(thumbnailDataType, browserType, m_listView, fileListType, isShowPage);
                }
            }
            else
            {
                // Without a column config the old view is only torn down. View stays null and the
                // binding target keeps its current value.
                if (gridView != null)
                {
                    // セルテンプレートのデータバインド解除。
                    foreach (GridViewColumn column in gridView.Columns)
                    {
                        BindingOperations.ClearAllBindings(column);
                    }
                }
                if (m_listView.ScrollViewer != null)
                {
                    m_listView.ScrollViewer = null;
                }
            }

            // Also reached when a config exists but the list type is none of Detail or Icon_S/M/L.
            // The view is then left cleared with no replacement.
            return Binding.DoNothing;   // 何もしない場合のReturn値。
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // One-way only; the target never pushes a value back.
            throw new NotSupportedException();
        }

        /// <summary>
        /// リスト表示の際に必要とされる各種構築要素を生成する。
        /// </summary>
        /// <param name="i_columnConfig">カラム情報</param>
        /// <param name="i_browserType">Browserタイプ</param>
        /// <param name="i_listView">リストビュー</param>
        /// <returns>リスト表示用スタイルオブジェクト。</returns>
        private Style convertListView(IDtColumnConfig i_columnConfig, DtBrowserType i_browserType, CDtCommonListView i_listView)
        {
            // カスタムパネルを用いるとリストビューでのスクロール時に
            // 非表示のアイテムも表示されてしまうため、VirtualizingStackPanelを用いる。
            FrameworkElementFactory stackPanelFactory = new FrameworkElementFactory(typeof(VirtualizingStackPanel));
            // A vertical VirtualizingStackPanel creates containers only for visible rows. That is
            // why later loops must handle ContainerFromItem returning null.
            stackPanelFactory.SetValue(VirtualizingStackPanel.OrientationProperty, Orientation.Vertical);
            i_listView.ItemsPanel = new ItemsPanelTemplate(stackPanelFactory);

            GridView gridView = new GridView();
            // AllColumns is enumerated without a null check here, unlike the thumbnail path.
            foreach (CDtColumnInfo col in i_columnConfig.AllColumns)
            {
                // すべてプロパティ変更通知を登録する。
                col.IsPropertyChanged = true;

                // Hidden columns and columns with an empty header never get a GridViewColumn.
                if (col.IsVisible && !string.IsNullOrEmpty(col.Header))
                {
                    // The main browser shows every column. Other browsers skip the two status
                    // columns, matched by ID ignoring case, so an ID written in lower case is
                    // still excluded.
                    if ((DtBrowserType.MainBrowser.Equals(i_browserType)) ||
                         (!"Selnevel.elroVo.UnreadStatus".Equals(col.ID, StringComparison.OrdinalIgnoreCase)) && !"Selnevel.elroVo.AutoExecutionStatus".Equals(col.ID, StringComparison.OrdinalIgnoreCase))
                    {
                        GridViewColumn gridColumn = null;

                        if (DtHeaderStyle.HeaderIcon.Equals(col.HeaderStyle))
                        {
                            gridColumn = new GridViewColumn();
                            // For icon headers the image source itself becomes the Header instead
                            // of text.
                            gridColumn.Header = col.HeaderIconImageSource;  // ImageをHeaderにSouceとしてセットされると、CDtGridViewColumnHeaderにImageSourceが適用されHeader表示される。
                        }
                        else
                        {
                            gridColumn = new GridViewColumn();
                            gridColumn.Header = col.Header;
                        }

                        ((INotifyPropertyChanged)gridColumn).PropertyChanged += (sender, e) =>
                        {
                            // The lambda captures i_listView and fires for every column property
                            // change, including Width and ActualWidth. It is never unsubscribed,
                            // but the column is discarded on the next rebuild.
                            this.updateListViewItemWidth(sender, i_listView, e);
                        };

                        // セルテンプレートを設定。
                        CDtFileListViewConverterCommon.SetCellTemplate(gridColumn, col, i_browserType, i_listView);

                        // ヘッダテンプレートを設定。ヘッダ_コーナー領域の高さ。
                        CDtFileListViewConverterCommon.SetHeaderStyleEachColumn(gridColumn, col, i_listView);

                        // 列幅をバインド
                        Binding b_width = new Binding("Width");
                        b_width.Source = col;
                        // TwoWay, so a user drag on the header writes back to the column info, and
                        // a change in the column info resizes the column.
                        b_width.Mode = BindingMode.TwoWay;
                        BindingOperations.SetBinding(gridColumn, GridViewColumn.WidthProperty, b_width);

                        // The header template comes from a binding rather than a fixed value.
                        // Convert clears it together with the Width binding.
                        BindingOperations.SetBinding(gridColumn, GridViewColumn.HeaderTemplateProperty, CDtFileListViewConverterCommon.CreateHeaderTemplateBinding(i_listView, col));

                        // Column order in the view follows the order of AllColumns after
                        // filtering.
                        gridView.Columns.Add(gridColumn);
                    }
                }
            }

            // GridView Columns Collection Event Handler追加。
            gridView.Columns.CollectionChanged += new NotifyCollectionChangedEventHandler(i_columnConfig.NotifyCollectionChangedEventHandler);
            // These two subscriptions are exactly what Convert removes before the next rebuild.
            gridView.Columns.CollectionChanged += new NotifyCollectionChangedEventHandler(collectionChangedEventHandler);

            // Styleを設定(リストビュー用)。
            i_listView.Style = i_listView.FindResource("ListViewStyle_filePane") as Style;

            // 領域の初期高さを設定。
            CDtFileListViewConverterCommon.SetGridViewHeaderRowPresenterHeight(i_listView, 20d);

            // GridViewを設定。
            i_listView.View = gridView;

            // ItemContainerStyleを設定(全ビュー共通)。
            return i_listView.FindResource("listItemContainerStyle") as Style;
        }

        /// <summary>
        /// サムネイル表示の際に必要とされる各種構築要素を生成する。
        /// </summary>
        /// <param name="i_thumbnailDataType">サムネイルの表示形式(ダミー画像、サムネイル画像、プレビュー画像)</param>
        /// <param name="i_browserType">Browserタイプ</param>
        /// <param name="i_listView">一覧表示部</param>
        /// <param name="i_fileListType">リスト表示方法</param>
        /// <param name="i_isShowPage">Page表示の有無</param>
        /// <returns>サムネイル表示用スタイルオブジェクト。</returns>
        private Style convertThumbnail(DtThumbnailDataType i_thumbnailDataType, DtBrowserType i_browserType, CDtCommonListView i_listView, DtFileListType i_fileListType, bool i_isShowPage)
        {
            // The template source is created once, on first thumbnail use, and reused for later
            // calls.
            if (m_template == null)
            {
                m_template = new CDtThumbnailDataTemplateBase();
            }

            // The returned collection is indexed by widthIndex below: 0 for small, 1 for medium, 2
            // for large.
            Collection<DataTemplate> templateCollection = m_template.GetDataTemplates(i_thumbnailDataType, i_browserType, i_listView, i_isShowPage);

            // Stays 0 if the list type matches none of the three sizes. Convert only calls this
            // for the three icon types.
            int widthIndex = 0;

            // ItemsPanelを設定
            FrameworkElementFactory tilePanelFactory = new FrameworkElementFactory(typeof(CDtVirtualizingTilePanel));

            // Panelに設定する高さ・幅を指定
            double addMargin = CDtThumbnailDataTemplateBase.ThumbnailDisplayAddMargin;
            // Page display adds height to each tile. For example, Icon_M with pages is 148 wide
            // and 146 plus addMargin high; without pages it is 125 plus addMargin. Small tiles
            // differ by 19 and large ones by 21.
            if (DtFileListType.Icon_S.Equals(i_fileListType))
            {
                tilePanelFactory.SetValue(CDtVirtualizingTilePanel.ItemWidthProperty, 98d);
                if (i_isShowPage)
                {
                    tilePanelFactory.SetValue(CDtVirtualizingTilePanel.ItemHeightProperty, 104d + addMargin);
                }
                else
                {
                    tilePanelFactory.SetValue(CDtVirtualizingTilePanel.ItemHeightProperty, 85d + addMargin);
                }
                widthIndex = 0;
            }
            else if (DtFileListType.Icon_M.Equals(i_fileListType))
            {
                tilePanelFactory.SetValue(CDtVirtualizingTilePanel.ItemWidthProperty, 148d);
                if (i_isShowPage)
                {
                    tilePanelFactory.SetValue(CDtVirtualizingTilePanel.ItemHeightProperty, 146d + addMargin);
                }
                else
                {
                    tilePanelFactory.SetValue(CDtVirtualizingTilePanel.ItemHeightProperty, 125d + addMargin);
                }
                widthIndex = 1;
            }
            else if (DtFileListType.Icon_L.Equals(i_fileListType))
            {
                tilePanelFactory.SetValue(CDtVirtualizingTilePanel.ItemWidthProperty, 308d);
                if (i_isShowPage)
                {
                    tilePanelFactory.SetValue(CDtVirtualizingTilePanel.ItemHeightProperty, 306d + addMargin);
                }
                else
                {
                    tilePanelFactory.SetValue(CDtVirtualizingTilePanel.ItemHeightProperty, 285d + addMargin);
                }
                widthIndex = 2;
            }

            // The tile panel replaces the stack panel that detail view installs.
            i_listView.ItemsPanel = new ItemsPanelTemplate(tilePanelFactory);

            // データテンプレートを設定
            i_listView.ItemTemplate = templateCollection[widthIndex];

            // GridView(ビュー)を設定
            CDtThumbnailListView thumbnailView = new CDtThumbnailListView();

            // Styleを設定(サムネイル表示ビュー用)。
            i_listView.Style = i_listView.FindResource("ListViewStyle_filePane_iconView") as Style;

            // 領域の初期高さを設定。
            CDtFileListViewConverterCommon.SetGridViewHeaderRowPresenterHeight(i_listView, 0d);

            // GridViewを設定。
            i_listView.View = thumbnailView;

            // ItemContainerStyleを設定(全ビュー共通)。
            return i_listView.FindResource("thumbnailItemContainerStyle") as Style;
        }

        /// <summary>
        /// ListViewのItemsPanelPresenter = Panelで配置したListViewItemのウィンドウ幅に合わせた調整。
        /// </summary>
        /// <param name="i_sender">受信イベントオブジェクト。</param>
        /// <param name="i_listView">リストビュー(ItemsPanel)。</param>
        /// <param name="i_e">受信イベント情報。</param>
        private void updateListViewItemWidth(object i_sender, CDtCommonListView i_listView, PropertyChangedEventArgs i_e)
        {
            // Only GridViewColumn senders are handled; any other sender is ignored.
            var column = i_sender as GridViewColumn;
            if (column != null)
            {
                // Auto width sequence: the first ActualWidth change while Width is NaN starts
                // phase 1. Setting Width to NaN under the resetting flag sets the adjusting flag.
                // The next ActualWidth change fixes the width (phase 2), and the resulting Width
                // change adds the final margin.
                if ("ActualWidth".Equals(i_e.PropertyName))
                {
                    // 列幅リセット中はスキップ。
                    if (this.m_nowResettingColumnWidth)
                        return;

                    // AutomaticのままだとAutoコードしかStoreに残せないので、実際の値を設定する
                    if (Double.IsNaN(column.Width))
                    {
                        // フェーズ2. 実サイズでCol Width反映済み。
                        if (this.m_nowAdjustingColumnWidth)
                        {
                            // Phase 2 replaces the automatic width with its measured value. That
                            // raises a Width change, which the Width branch picks up while the
                            // adjusting flag is still set.
                            column.Width = column.ActualWidth;
                            return;
                        }

                        // フェーズ1. 完了後push & 自動幅調整へ。
                        foreach (object lvitem in i_listView.Items)
                        {
                            // Items whose container is not realized return null and keep whatever
                            // width they had.
                            var listViewItem = i_listView.ItemContainerGenerator.ContainerFromItem(lvitem) as ListViewItem;

                            // VirtualizationによってContainerが存在しない場合は無視する。
                            if (listViewItem != null)
                            {
                                // Realized rows are returned to automatic width so they do not
                                // limit the column's auto measurement.
                                listViewItem.Width = double.NaN;
                            }
                        }

                        // Any NullReferenceException is swallowed. The finally block still clears
                        // the resetting flag, so later ActualWidth changes are processed again.
                        try
                        {
                            // PropertyChanged: ActualWidthを無限に処理しないようにフラグ管理。
                            this.m_nowResettingColumnWidth = true;

                            // Autoにしないと、すべての列がAutomaticのままだとAutoコードしかStoreに残せないので一回リサイズする
                            column.Width = 0;

                            // AutoColumnWidth全コラム調整。
                            column.Width = double.NaN;
                            // UpdateLayout measures synchronously while the resetting flag is set.
                            // Any ActualWidth notification it raises is therefore skipped instead
                            // of re-entering phase 1.
                            i_listView.UpdateLayout();
                        }
                        catch (NullReferenceException) { /* 無視する。*/ }
                        finally { this.m_nowResettingColumnWidth = false; }
                    }
                    else
                    {
                        // フェーズ3. 列幅調整後。
                        refreshListViewItemWidth(i_listView);
                    }
                }
                else if ("Width".Equals(i_e.PropertyName))  // Widthを調整した場合
                {
                    // The Width branch reacts only to the NaN assignment made in phase 1 and the
                    // fixed assignment made in phase 2. Any other width change falls through
                    // without effect.
                    if (Double.IsNaN(column.Width))
                    {

                        // フェーズ1、NaN調整中。
                        if (this.m_nowResettingColumnWidth)
                        {
                            // This marks that the NaN reset has happened. The next ActualWidth
                            // change then fixes the width instead of restarting phase 1.
                            this.m_nowAdjustingColumnWidth = true;
                            return;
                        }
                    }
                    else
                    {
                        // フェーズ2. 列幅調整後。
                        if (this.m_nowAdjustingColumnWidth)
                        {
                            // タイトルヘッダーとセルの折り返し幅が違うので表示上の微調整。
                            this.m_nowAdjustingColumnWidth = false;
                            // The flag is cleared before assigning, so the Width change raised
                            // here does nothing further. For example, an actual width of 120
                            // becomes 127.
                            column.Width = column.ActualWidth + 7d;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// リストアイテムの幅を再設定する。
        /// </summary>
        /// <param name="i_listView">リストビュー。</param>
        private static void refreshListViewItemWidth(CDtCommonListView i_listView)
        {
            // A null list view is a no-op.
            if (i_listView != null)
            {
                // Each realized container then receives the ItemWidth value read back after this
                // assignment.
                i_listView.ItemWidth = CDtCommonListView.ITEMWIDTH_RESET_VALUE;

                foreach (object lvitem in i_listView.Items)
                {
                    // Containers not created because of virtualization return null and are
                    // skipped.
                    ListViewItem listViewItem = i_listView.ItemContainerGenerator.ContainerFromItem(lvitem) as ListViewItem;
                    if (listViewItem != null)
                    {
                        // VirtualizationによってContainerが存在しない場合は無視する。
                        listViewItem.Width = i_listView.ItemWidth;
                    }
                }

                // Once the rows are resized, a rename popup that is open is moved to follow its
                // item.
                CDtEditBox selectedEditBox = CDtCommonListUtility.GetSelectedItemEditBox(i_listView);
                if (selectedEditBox != null && selectedEditBox.IsInEditMode == true)
                {
                    // Only an edit box that is in edit mode has its popup moved.
                    selectedEditBox.EventHandler.EventCommon.FollowPopupLocation();
                }
            }
        }

        /// <summary>
        /// 列コレクションが変更されたら、編集中のEditBoxを編集終了する。
        /// </summary>
        /// <param name="i_sender">受信イベントオブジェクト。</param>
        /// <param name="i_e">受信イベント情報。</param>
        private void collectionChangedEventHandler(object i_sender, NotifyCollectionChangedEventArgs i_e)
        {
            // m_listView is null until Convert has run once. Column changes before then are
            // ignored.
            if (m_listView != null)
            {
                // リストが更新されたらEditBoxを編集終了する
                CDtEditBox selectedEditBox = CDtCommonListUtility.GetSelectedItemEditBox(m_listView);
                if (selectedEditBox != null && selectedEditBox.IsInEditMode == true)
                {
                    // Ends the rename by calling DoRenameEvent with both arguments false. This
                    // covers column reordering as well as adds and removes, since every collection
                    // change is handled here.
                    selectedEditBox.DoRenameEvent(false, false);
                }
            }
        }
    }
}
