/*
 * Output-menu button whose look depends on the output kind it stands for: print, fax, preview,
 * PDF, PDFEx or a print template. The typed constructor runs initializeMenu, which sets the output
 * kind, enables the button, chooses the enabled and disabled icons and takes display names from
 * resources. A print template supplies its own icon and name and is kept as Data. The drag-enter
 * handler allows a copy drop only when the button is enabled and CDtDataImportUtility accepts the
 * dragged data.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.PrintTemplate;
using Selnevel.elroVo.CommonUI.FileSortDialog;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// 出力メニュー用ボタン
    /// </summary>
    public partial class CDtOutputMenuButton : BaseButton
    {
        #region コンストラクタ

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtOutputMenuButton()
        {
            // Leaves all menu properties at their defaults; only the typed constructor fills them
            // in.
            InitializeComponent();
        }

        /// <summary>
        /// 印刷、FAX、プレビュー
        /// </summary>
        /// <param name="i_type">出力タイプ</param>
        /// <param name="i_data">データ</param>
        public CDtOutputMenuButton(OutputType i_type, object i_data)
        {
            InitializeComponent();
            this.initializeMenu(i_type, i_data);
        }
        #endregion

        #region プライベートメソッド

        /// <summary>
        /// メニュー初期化
        /// </summary>
        /// <param name="i_type">出力タイプ</param>
        /// <param name="i_data">引数</param>
        private void initializeMenu(OutputType i_type, object i_data)
        {
            // Each listed case sets InUse and CanUse to true. Any other type falls to default and
            // leaves every property unset.
            switch (i_type)
            {
                case OutputType.Print:
                    {
                        this.Output = i_type;
                        this.InUse = true;   // 有効、無効に関係なく、表示する。
                        this.CanUse = true;
                        this.IsContextMenuVisible = true;
                        // Print and Fax use one image for both the enabled and disabled states, so
                        // a disabled button looks the same; Preview, PDF and PDFEx each load a
                        // separate disabled image.
                        this.ButtonImage = this.ButtonImageDisable = new BitmapImage(new Uri(@"Images/Tool_Print.png", UriKind.Relative));
                        // FindResource throws when the key is missing. The as cast gives null only
                        // when the resource exists but is not a string.
                        this.ButtonName = Application.Current.FindResource(@"GL_GDT_0007_0001") as string;
                        this.OutputName = Application.Current.FindResource(@"GL_GDT_0019_0003") as string;
                        break;
                    }
                case OutputType.Fax:
                    {
                        this.Output = i_type;
                        this.InUse = true;   // 有効、無効に関係なく、表示する。
                        this.CanUse = true;
                        this.IsContextMenuVisible = true;
                        this.ButtonImage = this.ButtonImageDisable = new BitmapImage(new Uri(@"Images/Tool_Fax.png", UriKind.Relative));
                        this.ButtonName = Application.Current.FindResource(@"GL_GDT_0007_0002") as string;
                        this.OutputName = Application.Current.FindResource(@"GL_GDT_0019_0004") as string;

                        // In print-only mode the fax button is still built and set up, but it is
                        // marked as not visible in the output menu.
                        if (CDtSystemCondition.Instance.IsPrintOnly == true)
                        {
                            this.Visible = false;    // 出力メニューに表示しない。
                        }

                        break;
                    }
                case OutputType.Preview:
                    {
                        this.Output = i_type;
                        this.InUse = true;   // 有効、無効に関係なく、表示する。
                        this.CanUse = true;
                        this.IsContextMenuVisible = true;

                        this.ButtonImage = new BitmapImage(new Uri(@"Images/Tool_Printpreview.png", UriKind.Relative));
                        this.ButtonImageDisable = new BitmapImage(new Uri(@"Images/Tool_Printpreview_Disable.png", UriKind.Relative));
                        this.ButtonName = Application.Current.FindResource(@"GL_GDT_0007_0003") as string;
                        this.OutputName = Application.Current.FindResource(@"GL_GDT_0019_0005") as string;
                        break;
                    }
                case OutputType.PDF:
                    {
                        this.Output = i_type;
                        this.InUse = true;   // 有効、無効に関係なく、表示する。
                        this.CanUse = true;
                        // PDF and PDFEx are the only kinds with the context menu turned off.
                        this.IsContextMenuVisible = false;

                        this.ButtonImage = new BitmapImage(new Uri(@"Images/Tool_PDF.png", UriKind.Relative));
                        this.ButtonImageDisable = new BitmapImage(new Uri(@"Images/Tool_PDF_Disable.png", UriKind.Relative));
                        this.ButtonName = Application.Current.FindResource(@"GL_GDT_0007_0004") as string;
                        this.OutputName = Application.Current.FindResource(@"GL_GDT_0019_0006") as string;
                        break;
                    }
                case OutputType.PrintTemplate:
                    {
                        this.Output = i_type;
                        this.InUse = true;   // 有効、無効に関係なく、表示する。
                        this.CanUse = true;
                        this.IsContextMenuVisible = true;

                        // Data is stored even when it is not a CDtPrintTemplate. In that case the
                        // icon and button name stay unset and only OutputName is filled in.
                        this.Data = i_data;

                        CDtPrintTemplate data = i_data as CDtPrintTemplate;
                        if (null != data)
                        {
                            // The template's Icon54 image serves as both the enabled and the
                            // disabled image.
                            this.ButtonImage = this.ButtonImageDisable = data.IconSet.Icon54.Image;
                            this.ButtonName = data.Name;
                        }
                        this.OutputName = Application.Current.FindResource(@"GL_GDT_0019_0007") as string;
                        break;
                    }
                case OutputType.PDFEx:
                    {
                        this.Output = i_type;
                        this.InUse = true;   // 有効、無効に関係なく、表示する。
                        this.CanUse = true;
                        this.IsContextMenuVisible = false;

                        this.ButtonImage = new BitmapImage(new Uri(@"Images/Tool_PDF_Detail.png", UriKind.Relative));
                        this.ButtonImageDisable = new BitmapImage(new Uri(@"Images/Tool_PDF_Detail_Disable.png", UriKind.Relative));
                        this.ButtonName = Application.Current.FindResource(@"GL_GDT_0007_0005") as string;
                        this.OutputName = Application.Current.FindResource(@"GL_GDT_0019_0008") as string;
                        break;
                    }
                default:
                    break;
            }
        }
        #endregion

        private void buttonDragEnterEventHandler(object sender, DragEventArgs e)
        {
            BaseButton button = sender as BaseButton;
            // Starts at None, so every case that is turned down shows a no-drop cursor.
            e.Effects = DragDropEffects.None;
            if (null != button &&
                true == button.IsEnable)
            {
                IDataObject obj = e.Data;
                if (null != obj &&
                    true == CDtDataImportUtility.canDragDrop(obj))
                {
                    // Copy is the only effect offered, and only for an enabled button carrying
                    // data that canDragDrop accepts.
                    e.Effects = DragDropEffects.Copy;
                }
            }
            // Marked as handled in every case, so the routed event stops here and no element
            // further up can change the effect.
            e.Handled = true;
        }
    }
}
