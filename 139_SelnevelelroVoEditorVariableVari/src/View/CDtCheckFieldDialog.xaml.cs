/*
 * Hosts a window that shows field check results. The constructor builds a table of localized
 * message strings from the window's resources and passes it to CDtCheckFieldDialogViewModel,
 * together with the editor status view model, the field selection callback and the adorner refresh
 * callback; it then binds that view model as DataContext. A SourceInitialized handler removes the
 * maximize and minimize buttons from the native window style. While the window is closing, focus
 * goes back to the owner window kept on the view model. Once it has closed, the view model's
 * Closed runs and then Dispose clears the DataContext.
 */
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
using Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Interop;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.View
{
    /// <summary>
    /// CDtCheckFieldDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtCheckFieldDialog : Window, IDisposable
    {
        /// <summary>
        /// Set in the constructor and read by the Closing and Closed handlers; Closing checks it
        /// for null before use, Closed does not.
        /// </summary>
        private CDtCheckFieldDialogViewModel checkFieldDialogViewModel = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="variableStatusViewModel"></param>
        /// <param name="selectFieldAction"></param>
        /// <param name="updateUIFieldAdornerAction"></param>
        /// <param name="i_ownerWindow"></param>
        public CDtCheckFieldDialog(CDtVariableStatusViewModel variableStatusViewModel,
                                   Action<CDtField> selectFieldAction,
                                   Action updateUIFieldAdornerAction,
                                   Window i_ownerWindow)
        {
            // The try/finally pairs each start log with an end log, even when InitializeComponent
            // or a resource lookup throws.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                                                                 null);

                InitializeComponent();

                // 最大化・最小化ボタンを非表示
                SourceInitialized += new EventHandler((x, y) =>
                {
                    // The native handle exists only once the window source has been initialized,
                    // so the style change is made in this handler rather than directly in the
                    // constructor.
                    IntPtr handle = (new WindowInteropHelper(this)).Handle;
                    // Reads the current style bits so that only the two button flags are cleared
                    // and every other style bit is kept.
                    long Style = NativeMethods.GetWindowLong(handle, CDtVariableEditorDefines.GWL_STYLE);
                    // Masking with the complements of both flags turns off the maximize and
                    // minimize boxes; the result is narrowed to int to match the SetWindowLong
                    // call.
                    NativeMethods.SetWindowLong(handle, CDtVariableEditorDefines.GWL_STYLE,
                                                (int)(Style & ~CDtVariableEditorDefines.WS_MAXIMIZEBOX & ~CDtVariableEditorDefines.WS_MINIMIZEBOX));
                });

                // Maps each message kind the check can report to its display text; FindResource
                // throws if a key is missing, and a resource that is not a string becomes a null
                // entry.
                Dictionary<DtCheckFieldDialogGlossary, string> dic = new Dictionary<DtCheckFieldDialogGlossary, string>
                {
                    { DtCheckFieldDialogGlossary.Description_CheckStart, this.FindResource("GL_VRE_0104_0002") as string},
                    { DtCheckFieldDialogGlossary.Description_CheckStop, this.FindResource("GL_VRE_0104_0003") as string},
                    { DtCheckFieldDialogGlossary.CheckButton_CheckStart, this.FindResource("GL_VRE_0104_0004") as string},
                    { DtCheckFieldDialogGlossary.CheckButton_CheckStop, this.FindResource("GL_VRE_0104_0005") as string},
                    { DtCheckFieldDialogGlossary.Content_DB_NotSetting, this.FindResource("GL_VRE_0104_0009") as string},
                    { DtCheckFieldDialogGlossary.Content_Field_OutOfPosition, this.FindResource("GL_VRE_0104_0010") as string},
                    { DtCheckFieldDialogGlossary.Content_Field_InvaridDBField, this.FindResource("GL_VRE_0104_0011") as string},
                    { DtCheckFieldDialogGlossary.Content_ImageField_NotSetting, this.FindResource("GL_VRE_0104_0012") as string},
                    { DtCheckFieldDialogGlossary.Content_TextField_TextOverflow, this.FindResource("GL_VRE_0104_0013") as string},
                    { DtCheckFieldDialogGlossary.Content_ImageField_FileNotFound, this.FindResource("GL_VRE_0104_0014") as string},
                    { DtCheckFieldDialogGlossary.Content_ImageField_UnauthorizedAccess, this.FindResource("GL_VRE_0104_0015") as string},
                    { DtCheckFieldDialogGlossary.Content_ImageField_OpenError, this.FindResource("GL_VRE_0104_0016") as string},
                    { DtCheckFieldDialogGlossary.UnexpectedError, this.FindResource("GL_VRE_0104_0017") as string},
                    { DtCheckFieldDialogGlossary.Content_TextField_EmptyValue, this.FindResource("GL_VRE_0104_0018") as string},
                    { DtCheckFieldDialogGlossary.NoError, this.FindResource("GL_VRE_0104_0019") as string},
                    { DtCheckFieldDialogGlossary.Content_ImageField_FolderNotFound, this.FindResource("GL_VRE_0104_0020") as string},
                    { DtCheckFieldDialogGlossary.Content_ImageField_NotSetFolder, this.FindResource("GL_VRE_0104_0021") as string},
                    { DtCheckFieldDialogGlossary.Content_ImageField_InvalidPath, this.FindResource("GL_VRE_0104_0022") as string},
                };

                checkFieldDialogViewModel = new CDtCheckFieldDialogViewModel(variableStatusViewModel, selectFieldAction, updateUIFieldAdornerAction, dic);
                // The owner is stored on the view model so that the Closing handler can reactivate
                // it.
                checkFieldDialogViewModel.OwnerWindow = i_ownerWindow;
                // Assigned after OwnerWindow is set, so bindings see a fully set up view model.
                this.DataContext = checkFieldDialogViewModel;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                                                               null);
            }

        }

        public void Dispose()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                                                 null);

                // Only detaches the view model from the window; the view model's own cleanup is
                // done by its Closed call in the Closed handler.
                DataContext = null;
                GC.SuppressFinalize(this);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                                               null);
            }

        }

        /// <summary>
        /// ウインドウを閉じるイベント処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SettingWindow_Closing(object sender,CancelEventArgs e)
        {
            if ((checkFieldDialogViewModel != null) && (checkFieldDialogViewModel.OwnerWindow != null))
            {
                // Activating the owner while this window is still closing hands focus back to it
                // when the dialog goes away.
                checkFieldDialogViewModel.OwnerWindow.Activate();
            }
        }

        /// <summary>
        /// ウインドウが閉じられた時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SettingWindow_Closed(Object sender, EventArgs e)
        {
            // UIを削除
            checkFieldDialogViewModel.Closed();
            // Runs after the view model's Closed, so the view model finishes its cleanup while it
            // is still bound as DataContext.
            Dispose();
        }
    }
}
