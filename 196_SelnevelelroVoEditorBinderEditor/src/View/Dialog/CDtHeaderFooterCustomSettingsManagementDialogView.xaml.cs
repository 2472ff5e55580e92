/*
 * Code-behind for the header and footer custom settings management dialog. Its parameterless
 * constructor loads the XAML content and then sets the window icon from CDtUIUtility.GetIcon.
 */
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Controls;


namespace Selnevel.elroVo.Editor.Binder.Editor.View.Dialog
{
    /// <summary>
    /// HeaderFooterCustomSettingsManagementDialogView.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtHeaderFooterCustomSettingsManagementDialogView : CDtFunctionableDialog
    {
        #region void constructor

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtHeaderFooterCustomSettingsManagementDialogView()
        {
            InitializeComponent();
            // The icon is set after InitializeComponent, so this value takes effect even if the
            // markup also sets Icon.
            Icon = CDtUIUtility.GetIcon();
        }
        #endregion void constructor
    }
}
