/*
 * Code-behind for the first page / last page dialog, a CDtFunctionableDialog whose constructor
 * only loads its XAML. No DataContext or icon is assigned in code, so any data context comes from
 * outside this class.
 */
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel;
using Selnevel.elroVo.Editor.Integrate.Editor.Controls;
using System.ComponentModel;
using System.Windows;

namespace Selnevel.elroVo.Editor.Binder.Editor.View.Dialog
{
    /// <summary>
    /// CDtFirstPageLastPageDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtFirstPageLastPageDialog : CDtFunctionableDialog
    {
        #region CDtFirstPageLastPageDialog

        /// <summary>
        /// ノーマルコンストラクタ
        /// </summary>
        public CDtFirstPageLastPageDialog()
        {
            InitializeComponent();
        }

        #endregion
    }
}
