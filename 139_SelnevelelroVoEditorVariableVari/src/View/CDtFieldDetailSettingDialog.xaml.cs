using System;
using System.Windows;
using Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.View
{
    /// <summary>
    /// フィールド詳細設定ダイアログです。
    /// </summary>
    /// <remarks>
    /// The object pallet's field setting command opens it. The dialog edits a copy of the
    /// selection's field property, so Cancel leaves the fields unchanged; OK and Apply hand the
    /// copy back through CDtFieldDetailSettingDialogViewModel.
    /// </remarks>
    public partial class CDtFieldDetailSettingDialog : Window, IDisposable
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_objectpalletViewModel">オブジェクトパレットのビューモデル</param>
        public CDtFieldDetailSettingDialog(CDtObjectpalletViewModel i_objectpalletViewModel)
        {
            InitializeComponent();

            CDtFieldPropertyViewModel fieldProperty = new CDtFieldPropertyViewModel();
            CDtFieldDetailSettingDialogViewModel viewModel = new CDtFieldDetailSettingDialogViewModel(i_objectpalletViewModel, fieldProperty);

            // The copy starts from the selection's current property, for the kind of the one
            // selected field (name, decoration and size only when several fields are selected).
            CDtFieldPropertyViewModel current = i_objectpalletViewModel.VariableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel;
            if (current != null)
            {
                fieldProperty.SetFieldPropertyVMProperty(current, viewModel.GetSelectFieldKind());
            }

            this.DataContext = viewModel;
        }

        /// <summary>
        /// ビューモデルとのバインドを解除します。
        /// </summary>
        public void Dispose()
        {
            this.DataContext = null;
            GC.SuppressFinalize(this);
        }
    }
}
