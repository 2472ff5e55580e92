/*
 * Shows a printer list bound to a view model and, once loaded, gives keyboard focus to the first
 * entry. The constructor centers the window. When a view model is given, the constructor links it
 * back through Owner before making it the DataContext.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// PrinterListWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class PrinterListWindow : Window
    {
        public PrinterListWindow( CDtPrinterListViewModel i_viewModel )
        {
            InitializeComponent();

            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            // With a null view model the window gets no DataContext from here.
            if (i_viewModel != null)
            {
                i_viewModel.Owner = this;
                this.DataContext = i_viewModel;
            }

        }
        // ウィンドウロード後の処理
        private void wondowLoadedEventHandler( object sender, RoutedEventArgs e )
        {
            try
            {
                if (this.listViewPrinterList != null)
                {
                    if (this.listViewPrinterList.Items != null && this.listViewPrinterList.Items.Count > 0)
                    {
                        this.listViewPrinterList.SelectedIndex = 0;
                        // The container for the selected item can be null if it has not been
                        // generated yet, and then no item gets focus.
                        ListViewItem viewItem = this.listViewPrinterList.ItemContainerGenerator.ContainerFromItem( this.listViewPrinterList.SelectedItem ) as ListViewItem;
                        if (viewItem != null)
                        {
                            viewItem.Focus();
                        }
                    }
                    else
                    {
                        // With an empty list the list view itself takes focus.
                        this.listViewPrinterList.Focus();
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
