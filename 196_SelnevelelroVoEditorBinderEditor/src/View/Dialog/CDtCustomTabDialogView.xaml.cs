/*
 * Code-behind for the custom tab dialog view. The parameterless constructor only loads the
 * XAML-defined content through InitializeComponent, and everything else comes from
 * CDtFunctionableDialog and the markup. Unlike some dialogs here, it assigns neither an icon nor a
 * DataContext in code.
 */
using Selnevel.elroVo.Editor.Integrate.Editor.Controls;
using System.Windows.Controls;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Editor.Binder.Editor.CustomControl;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Dialog;
using System.ComponentModel;
using System.Windows;

namespace Selnevel.elroVo.Editor.Binder.Editor.View.Dialog
{
    /// <summary>
    /// CDTCustomTabDialogView.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtCustomTabDialogView : CDtFunctionableDialog  
    {
        #region void constructor

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtCustomTabDialogView()
        {
            InitializeComponent();
        }
        #endregion void constructor
    }
}
