/*
 * Dialog window for choosing export options: the constructor builds the controls defined in XAML
 * and then makes the caller's view model their DataContext, so choices reach it through binding.
 */
using System.Windows;
using Selnevel.elroVo.Common.SettingImportExportLib.Common;

namespace Selnevel.elroVo.Common.SettingImportExportTool
{
    /// <summary>
    /// 設定エクスポートオプションダイアログ（インポート・ポリシーの選択）
    /// </summary>
    public partial class CDtExpotOptionDialog : Window
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_viewModel">選択結果を保持するViewModel</param>
        public CDtExpotOptionDialog(ViewModelBase i_viewModel)
        {
            InitializeComponent();

            // 選択はバインディングでViewModelに直接反映される
            this.DataContext = i_viewModel;
        }
    }
}
