using System;
using System.Windows;
using Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.View
{
    /// <summary>
    /// データベース設定ダイアログです。
    /// </summary>
    /// <remarks>
    /// The ribbon's database setting command opens it over the view model the variable status
    /// keeps; the first entry after registering a database opens it with a new view model, which
    /// the status view model takes over from DataContext after the dialog closes.
    /// </remarks>
    public partial class CDtDBSettingDialog : Window, IDisposable
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_variableStatusViewModel">バリアブルの状態ビューモデル</param>
        /// <param name="i_dbSettingDialogViewModel">ダイアログのビューモデル (null の場合は新しく作る)</param>
        public CDtDBSettingDialog(CDtVariableStatusViewModel i_variableStatusViewModel, CDtDBSettingDialogViewModel i_dbSettingDialogViewModel)
        {
            InitializeComponent();

            this.DataContext = i_dbSettingDialogViewModel ?? new CDtDBSettingDialogViewModel(i_variableStatusViewModel);
        }

        /// <summary>
        /// ビューモデルとのバインドを解除します (ビューモデルは呼び出し元が持ち続ける)。
        /// </summary>
        public void Dispose()
        {
            this.DataContext = null;
            GC.SuppressFinalize(this);
        }
    }
}
