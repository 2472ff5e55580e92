/*
 * Code-behind for a browse dialog window. The constructor only loads the XAML, logging entry and
 * exit when a logger is set and start or end logging is enabled. The constructor does not set
 * DataContext. By the time the window closes, it must hold a CDtDrawingFieldDialogViewModel: the
 * Closed handler disposes that view model and then Dispose clears the DataContext.
 */
using System;
using System.Windows;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
using Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.View
{
    /// <summary>
    /// CDtBrowseDBDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtImageFieldBrowseDBDialog : Window, IDisposable
    {
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtImageFieldBrowseDBDialog()
        {
            try
            {
                // Both the null check and the IsFunctionStartLog flag gate the log call, so
                // construction works even before a logger is configured.
                if (CDtVariableEditorDefines.Logger != null && CDtVariableEditorDefines.Logger.IsFunctionStartLog)
                {
                    CDtVariableEditorDefines.Logger.LogFunctionStart(GetType().Name + ".コンストラクタ",
                                                                     null);
                }

                InitializeComponent();
            }
            finally
            {
                if (CDtVariableEditorDefines.Logger != null && CDtVariableEditorDefines.Logger.IsFunctionEndLog)
                {
                    CDtVariableEditorDefines.Logger.LogFunctionEnd(GetType().Name + ".コンストラクタ",
                                                                   null);
                }
            }
        }

        /// <summary>
        /// ウインドウが閉じられた時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bBrowseDBDialog_Closed(object sender, EventArgs e)
        {
            ((CDtDrawingFieldDialogViewModel)DataContext).Dispose();
            // Called after the view model is disposed, because Dispose sets DataContext to null
            // and the view model could then no longer be reached through it.
            Dispose();
        }

        public void Dispose()
        {
            try
            {
                if (CDtVariableEditorDefines.Logger != null && CDtVariableEditorDefines.Logger.IsFunctionStartLog)
                {
                    CDtVariableEditorDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                                     null);
                }

                // Only detaches the view model; its disposal is done by the Closed handler above.
                DataContext = null;
                GC.SuppressFinalize(this);
            }
            finally
            {
                if (CDtVariableEditorDefines.Logger != null && CDtVariableEditorDefines.Logger.IsFunctionEndLog)
                {
                    CDtVariableEditorDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                                   null);
                }
            }
        }
    }
}
