/*
 * Window whose constructor only builds its XAML content; nothing is shown through bindings until
 * the caller assigns a DataContext.
 */
using System.Windows;

namespace Selnevel.elroVo.Common.SettingImportExportTool
{
    /// <summary>
    /// 設定インポート・エクスポートウィンドウ（DataContextにCDtImportExportWindowViewModelを設定して使用する）
    /// </summary>
    public partial class CDtImportExportWindow : Window
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtImportExportWindow()
        {
            InitializeComponent();
        }
    }
}
