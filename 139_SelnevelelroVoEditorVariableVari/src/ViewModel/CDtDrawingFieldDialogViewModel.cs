using System;
using Selnevel.elroVo.CommonUI.MVVMToolKit;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel
{
    /// <summary>
    /// 画像フィールドのDB参照ダイアログ (CDtImageFieldBrowseDBDialog) のビューモデルです。
    /// </summary>
    /// <remarks>
    /// The dialog disposes its DataContext through this type when it closes; the view model holds
    /// no resources of its own.
    /// </remarks>
    public class CDtDrawingFieldDialogViewModel : CDtViewModelBase, IDisposable
    {
        /// <summary>
        /// 破棄します。
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
