using System;
using System.Collections.ObjectModel;
using System.Windows;
using Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel;
using Selnevel.elroVo.Editor.Variable.VariableLib.DataBase;
using CDtDBField = Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel.Data.CDtDBField;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.View
{
    /// <summary>
    /// フィルタリング設定ダイアログです。
    /// </summary>
    /// <remarks>
    /// The database setting dialog opens it for the linked database and the table's DB fields.
    /// </remarks>
    public partial class CDtFilterSettingDialog : Window, IDisposable
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_variableDataBase">データベース</param>
        /// <param name="i_dbFieldCollection">DBフィールドの一覧</param>
        public CDtFilterSettingDialog(CDtVariableDataBase i_variableDataBase, Collection<CDtDBField> i_dbFieldCollection)
        {
            InitializeComponent();

            this.DataContext = new CDtFilterSettingDialogViewModel(i_variableDataBase, i_dbFieldCollection);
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
