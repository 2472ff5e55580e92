/*
 * Shows a window that gets an owner only when one is given, binds it to a new view model, and
 * exposes that view model's registration status so the caller can read the user's choice after the
 * dialog closes.
 */
using System.Windows;
using Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.View
{
    /// <summary>
    /// データベース登録ダイアログです (データベースを今選ぶか後で選ぶか)。
    /// </summary>
    public partial class CDtDBRegisterDialog : Window
    {
        /// <summary>
        /// ダイアログのビューモデル
        /// </summary>
        private readonly CDtDBRegisterDialogViewModel m_viewModel;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_owner">オーナーウィンドウ (null の場合はオーナーなし)</param>
        public CDtDBRegisterDialog(Window i_owner)
        {
            InitializeComponent();

            // A null owner leaves Owner unset, so the window opens with no owner instead of
            // throwing.
            if (i_owner != null)
            {
                this.Owner = i_owner;
            }
            this.m_viewModel = new CDtDBRegisterDialogViewModel();
            this.DataContext = this.m_viewModel;
        }

        /// <summary>
        /// データベースの登録状態 (ダイアログを閉じた後に読む)
        /// </summary>
        public DtDBRegisterStatus DBRegisterStatus
        {
            get { return this.m_viewModel.DBRegisterStatus; }
        }
    }
}
