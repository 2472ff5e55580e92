/*
 * Keeps the file dialog's navigation pane width and property/search pane height within limits
 * taken from the center grid's actual sizes, and stores splitter positions in the view model's
 * FileDialogXmlDocument. Every public method gets a CDtFileDialogViewModel from the element's
 * DataContext and stops, or returns false, when there is none. SetPaneMaxWidth resizes panes on
 * width and height changes, then calls setNavigationMaxWidth or setPropertyMaxHeight. Those two
 * recompute the limit and shrink the current size to fit it. SetPropertyPaneVisibility switches
 * the property pane only when the height crosses a threshold, and
 * SetFileDialogXmlDocumentForGridSplitter saves the size of the pane whose splitter was dragged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.BrowserLib
{
    /// <summary>
    /// FileDialog属性设置
    /// </summary>
    public static class CDtFileDialogPropertySetter
    {
        /// <summary>
        /// FileDialog Maxベ阀の属性セッターメソッド
        /// </summary>
        /// <param name="i_fileDialog">当該FileDialog</param>
        /// <param name="i_e">当該FileDialog大小变换情报</param>
        /// <returns>属性セッター是否成功</returns>
        public static bool SetPaneMaxWidth(CDtFileDialog i_fileDialog, SizeChangedEventArgs i_e)
        {
            // A null event argument is passed to CDtBrowserUtility.ValidateArgument, and its
            // result replaces the argument before any size is read from it.
            if (i_e == null)
            {
                i_e = CDtBrowserUtility.ValidateArgument<SizeChangedEventArgs>(i_e, "i_e");
            }

            if (i_fileDialog != null)
            {
                // isMaximized is true only when the saved document's WindowState is Maximized
                // while the dialog itself is still Normal; every other pairing leaves it false.
                bool isMaximized = false;
                WindowState xamlSetState = WindowState.Normal;

                CDtFileDialogViewModel viewModel = i_fileDialog.DataContext as CDtFileDialogViewModel;
                if (viewModel == null)
                {
                    // Without a view model nothing is resized and the caller gets false, the same
                    // as for a null dialog.
                    return false;
                }

                xamlSetState = viewModel.FileDialogXmlDocument.WindowState;

                WindowState curState = i_fileDialog.WindowState;

                if (WindowState.Maximized.Equals(xamlSetState))
                {
                    if (WindowState.Normal.Equals(curState))
                    {
                        isMaximized = true;
                    }
                }

                // Only whether diff is zero matters, so an event flagged as a width change whose
                // previous and new widths are equal skips the width branch entirely.
                double diff = (i_e.PreviousSize.Width - i_e.NewSize.Width);
                // 横変化
                if (i_e.WidthChanged && (diff != 0d))
                {
                    if (isMaximized)
                    {
                        // The 4-pixel margin comes off first, so a new width of 1004 gives 1000,
                        // and a visible navigation pane wider than 500 is cut to 500; this happens
                        // only while column 1 has zero actual width.
                        double newWidth = i_e.NewSize.Width - 4d;

                        if (i_fileDialog.CenterGrid.ColumnDefinitions[1].ActualWidth == 0d)
                        {
                            // ナビゲーション欄表示の場合
                            if (viewModel.NavigationPaneVisibility.Equals(Visibility.Visible))
                            {
                                if (viewModel.NavigationPaneWidth.Value > (newWidth / 2))
                                {
                                    viewModel.NavigationPaneWidth = new GridLength(newWidth / 2);
                                }
                            }
                        }
                    }

                    // ナビゲーション有効ベ阀を設定する
                    setNavigationMaxWidth(i_fileDialog);
                }

                if (i_e.HeightChanged)
                {
                    if (isMaximized)
                    {
                        // When row 0 has collapsed to 4 pixels or less, the pane height is half of
                        // what remains after 202 pixels and the minimum height, so a height of 802
                        // with a minimum of 100 gives (600 - 100) / 2 = 250.
                        if (i_fileDialog.CenterGrid.RowDefinitions[0].ActualHeight <= 4d)
                        {
                            double space = i_e.NewSize.Height - 202d;

                            viewModel.PropertyDetailSearchPaneHeightDouble = (space - viewModel.PropertyDetailSearchPaneMinHeight) / 2;
                        }
                    }
                    else
                    {
                        if (i_fileDialog.CenterGrid.RowDefinitions[0].ActualHeight <= 4d)
                        {
                            // In the non-maximized case row 1 takes whatever height the root grid
                            // has left after the address grid, row 0, the bottom grid and both of
                            // its vertical margins.
                            double rst = i_fileDialog.m_mainWindowRootGrid.ActualHeight
                                        - i_fileDialog.m_addressGrid.ActualHeight
                                        - i_fileDialog.CenterGrid.RowDefinitions[0].ActualHeight
                                        - i_fileDialog.m_bottomGrid.ActualHeight
                                        - i_fileDialog.m_bottomGrid.Margin.Top
                                        - i_fileDialog.m_bottomGrid.Margin.Bottom;

                            i_fileDialog.CenterGrid.RowDefinitions[1].Height = new GridLength(rst);
                        }
                    }

                    // 主性质パネル有効ベ阀を設定する
                    setPropertyMaxHeight(i_fileDialog);
                }

                // True means the view model was found, whether or not either size actually
                // changed.
                return true;
            }

            return false;
        }

        /// <summary>
        /// プロパティパネル表示フラグの制御
        /// </summary>
        /// <param name="i_fileDialog">当該FileDialog</param>
        /// <param name="i_e">当該FileDialog大小变换情报</param>
        public static void SetPropertyPaneVisibility(FrameworkElement i_fileDialog, SizeChangedEventArgs i_e)
        {
            if (i_fileDialog == null)
            {
                return;
            }

            CDtFileDialogViewModel viewModel = i_fileDialog.DataContext as CDtFileDialogViewModel;
            if ((viewModel == null) || (i_e == null))
            {
                return;
            }

            // プロパティ検索パネル表示変化フラグ
            double displayChhanegeHeight = viewModel.PropertyDetailSearchPaneMinHeight + 1;

            // Visibility changes only on a crossing: rising from 101 or less to above 101 shows
            // the pane, and a resize that stays on one side leaves PropertyPaneVisibility as it
            // is.
            if (i_e.NewSize.Height > displayChhanegeHeight)
            {
                if (i_e.PreviousSize.Height <= displayChhanegeHeight)
                {
                    viewModel.PropertyPaneVisibility = Visibility.Visible;
                }
            }

            // Falling from above the threshold to 101 or less hides the pane with Hidden.
            if (i_e.NewSize.Height <= displayChhanegeHeight)
            {
                if (i_e.PreviousSize.Height > displayChhanegeHeight)
                {
                    viewModel.PropertyPaneVisibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Grid Spitterドラッグ终了時FileDialogヘッダーXML文档オブジェクト設定
        /// </summary>
        /// <param name="i_fileDialog">当該FileDialog</param>
        /// <param name="e">ルート有効イベントオブジェクト</param>
        /// <param name="i_fileListViewHorizontalSplitter">横方向ファイル一覧有効分離器オブジェクト</param>
        /// <param name="i_navigationVerticalSplitter">纵向ナビゲーション有効分離器オブジェクト</param>
        public static void SetFileDialogXmlDocumentForGridSplitter(FrameworkElement i_fileDialog, RoutedEventArgs e, GridSplitter i_fileListViewHorizontalSplitter, GridSplitter i_navigationVerticalSplitter)
        {
            if (i_fileDialog == null)
            {
                return;
            }

            CDtFileDialogViewModel viewModel = i_fileDialog.DataContext as CDtFileDialogViewModel;
            if ((viewModel == null) || (e == null))
            {
                return;
            }

            // Only a GridSplitter that raised the event counts, and it must be one of the two
            // splitters passed in; any other source changes nothing.
            GridSplitter _splitter = e.Source as GridSplitter;
            if (_splitter != null)
            {
                if (_splitter.Equals(i_fileListViewHorizontalSplitter))
                {
                    // A height is saved only when it is above the minimum, so a pane dragged down
                    // to its minimum keeps the previously stored height.
                    if (viewModel.PropertyDetailSearchPaneHeightDouble > viewModel.PropertyDetailSearchPaneMinHeight)
                    {
                        viewModel.FileDialogXmlDocument.PropertyPaneHeight = viewModel.PropertyDetailSearchPaneHeightDouble;
                    }
                }
                else if (_splitter.Equals(i_navigationVerticalSplitter))
                {
                    // Likewise, a navigation width at or below its minimum is not written to the
                    // document.
                    if (viewModel.NavigationPaneWidth.Value > viewModel.NavigationPaneMinWidth)
                    {
                        viewModel.FileDialogXmlDocument.NavigationPaneWidth = viewModel.NavigationPaneWidth.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Navigation有効ベ阀を設定する
        /// </summary>
        /// <param name="i_fileDialog">当該FileDialog</param>
        private static void setNavigationMaxWidth(CDtFileDialog i_fileDialog)
        {
            CDtFileDialogViewModel viewModel = i_fileDialog.DataContext as CDtFileDialogViewModel;
            if (viewModel != null)
            {
                // The limit is columns 0 and 1 together less 100 and then 4 pixels, so widths of
                // 300 and 700 give 896, and a wider pane is clamped to 896.
                viewModel.NavigationPaneMaxWidth = i_fileDialog.CenterGrid.ColumnDefinitions[0].ActualWidth
                                                 + i_fileDialog.CenterGrid.ColumnDefinitions[1].ActualWidth
                                                 - 100d - 4d;

                if (viewModel.NavigationPaneMaxWidth < viewModel.NavigationPaneWidth.Value)
                {
                    viewModel.NavigationPaneWidth = new GridLength(viewModel.NavigationPaneMaxWidth);
                }
            }
        }

        /// <summary>
        /// 主性质区域有効ベ阀を設定する
        /// </summary>
        /// <param name="i_fileDialog">当該FileDialog</param>
        private static void setPropertyMaxHeight(CDtFileDialog i_fileDialog)
        {
            CDtFileDialogViewModel viewModel = i_fileDialog.DataContext as CDtFileDialogViewModel;
            if (viewModel != null)
            {
                // The limit is the combined actual height of rows 0 and 1, and a taller current
                // pane height is reduced to it.
                viewModel.PropertyDetailSearchPaneMaxHeight = i_fileDialog.CenterGrid.RowDefinitions[0].ActualHeight
                                                            + i_fileDialog.CenterGrid.RowDefinitions[1].ActualHeight;

                if (viewModel.PropertyDetailSearchPaneMaxHeight < viewModel.PropertyDetailSearchPaneHeight.Value)
                {
                    viewModel.PropertyDetailSearchPaneHeight = new GridLength(viewModel.PropertyDetailSearchPaneMaxHeight);
                }
            }
        }
    }
}
