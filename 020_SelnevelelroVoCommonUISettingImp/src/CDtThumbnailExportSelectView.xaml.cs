/*
 * Code-behind for the thumbnail export selection window; its constructor only loads the layout
 * defined in the XAML markup.
 */
using System.Windows;
using Selnevel.elroVo.CommonUI.SettingImportExport;

namespace Selnevel.elroVo.CommonUI.SettingImportExport
{
    /// <summary>
    /// サムネイルの一覧表示を行うダイアログのView
    /// </summary>
    public partial class CDtThumbnailExportSelectView : Window
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtThumbnailExportSelectView()
        {
            this.InitializeComponent();
        }
    }
}
