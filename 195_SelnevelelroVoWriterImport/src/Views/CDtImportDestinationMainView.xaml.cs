using System.Windows;
using Selnevel.elroVo.Writer.Import.Common.Commands;
using Selnevel.elroVo.Writer.Import.ViewModels;

namespace Selnevel.elroVo.Writer.Import.Views
{
    /// <summary>
    /// インポート先選択画面
    /// </summary>
    /// <remarks>
    /// Shows the import destinations (binder editor document or Browser library) with the saved
    /// choice selected; OK saves the choice, and both OK and Cancel close the window through the
    /// view model's CloseCommand.
    /// </remarks>
    public partial class CDtImportDestinationMainView : Window
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_viewModel">ViewModel</param>
        public CDtImportDestinationMainView(CDtImportDestinationMainViewViewModel i_viewModel)
        {
            this.InitializeComponent();

            i_viewModel.CloseCommand = new CDtDelegateCommand(this.Close, null);
            this.DataContext = i_viewModel;
        }
    }
}
