/*
 * Code-behind for the custom tab management dialog view. Its constructor only calls
 * InitializeComponent, and it assigns neither an icon nor a DataContext in code.
 */
using Selnevel.elroVo.Editor.Integrate.Editor.Controls;


namespace Selnevel.elroVo.Editor.Binder.Editor.View.Dialog
{
    /// <summary>
    /// CDTCustomTabManagementDialogView.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtCustomTabManagementDialogView : CDtFunctionableDialog
    {
        #region void constructor

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtCustomTabManagementDialogView()
        {
            InitializeComponent();
        }
        #endregion void constructor
    }
}
