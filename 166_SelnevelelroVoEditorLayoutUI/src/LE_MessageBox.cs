using System.Windows;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Internal;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Layout.UI
{
    /// <summary>
    /// This class is for common message box. 
    /// </summary>
    public static class LE_MessageBox
    {
        /// <summary>
        /// Message file name
        /// </summary>
        private static string s_MessageFileName = "ms_elrovo_object_layout_editor.xml";
        /// <summary>
        /// Message box caption
        /// </summary>
        private static string s_Caption = Application.Current.TryFindResource(CDtCommonDefines.EditorNameGlossaryID) as string;
        /// <summary>
        /// Showing message with Editor ID.
        /// </summary>
        /// <param name="i_messageID">message id</param>
        /// <param name="class_Id">Editor ID</param>
        /// <param name="method_Id">method id</param>
        /// <returns>Message box result</returns>
        public static DtMessageResult ShowMessage(string i_messageID, int class_Id, int method_Id)
        {
            // First use of this class runs the s_Caption initializer, which reads
            // Application.Current. The caption is fixed for the life of the process.
            Window currentThreadWindow =
                CDtUIUtility.GetCurrentThreadWindow() as System.Windows.Window;
            // No PDF part is appended. For example, class 57 and method 0 give "OLE00570000".
            string errorCode = LE_Exception.GenerateErrorCode(class_Id, method_Id, string.Empty);
            DtMessageResult messageResult =
                CDtMessageBoxBase.ShowMessageBoxBase(currentThreadWindow,
                i_messageID, s_MessageFileName,
                s_Caption, errorCode);

            // Focus returns to the work pane after every box, whatever button was chosen.
            CDtUIUtility.SetFocusPane(DtPane.WorkPane);

            return messageResult;
        }

        /// <summary>
        /// Process message with window
        /// </summary>
        /// <param name="i_messageID">message id</param>
        /// <param name="i_args">Args</param>
        /// <returns>Message box result</returns>
        public static DtMessageResult ShowMessage(string i_messageID, params string[] i_args)
        {
            Window currentThreadWindow =
                CDtUIUtility.GetCurrentThreadWindow() as Window;
            DtMessageResult messageResult =
                CDtMessageBoxBase.ShowMessageBoxBase(currentThreadWindow,
                                             i_messageID,
                                             s_MessageFileName,
                                             s_Caption,
                                             i_args);

            CDtUIUtility.SetFocusPane(DtPane.WorkPane);

            return messageResult;
        }

        /// <summary>
        /// Process message with window
        /// </summary>
        /// <param name="i_owner">owner of message box</param>
        /// <param name="i_messageID">message id</param>
        /// <param name="i_args">Args</param>
        /// <returns>Message box result</returns>
        public static DtMessageResult ShowMessage(Window i_owner, string i_messageID, params string[] i_args)
        {
            // The caller's owner window is used here instead of the current thread window.
            DtMessageResult messageResult =
                CDtMessageBoxBase.ShowMessageBoxBase(i_owner,
                i_messageID, s_MessageFileName, s_Caption, i_args);

            CDtUIUtility.SetFocusPane(DtPane.WorkPane);

            return messageResult;
        }
    }
}
