/*
 * Code-behind for the header and footer custom settings register dialog. Its parameterless
 * constructor loads the XAML content and then sets the window icon from CDtUIUtility.GetIcon.
 */
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Controls;


namespace Selnevel.elroVo.Editor.Binder.Editor.View.Dialog
{
    /// <summary>
    /// HeaderFooterCustomSettingsRegisterDialogView.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtHeaderFooterCustomSettingsRegisterDialogView : CDtFunctionableDialog
    {
        #region void constructor

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtHeaderFooterCustomSettingsRegisterDialogView()
        {
            InitializeComponent();
            // Because this assignment follows InitializeComponent, it overrides any Icon set in
            // the markup.
            Icon = CDtUIUtility.GetIcon();
        }
        #endregion void constructor
    }
}
