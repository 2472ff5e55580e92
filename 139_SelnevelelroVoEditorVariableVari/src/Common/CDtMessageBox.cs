/*
 * Shows editor messages by passing a message ID and format arguments to CDtMessageBoxBase,
 * together with this editor's fixed message file name and a caption. The three ShowMessageBox
 * overloads differ only in how the owner is given. The two format methods pass straight through.
 */
using System;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Internal;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
using Selnevel.elroVo.Library.UI;
using System.Windows;
using Selnevel.elroVo.Editor.Integrate.Common;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.Common
{
  public static class CDtMessageBox
  {
    static string s_MessageFileName = "ms_elrovo_variable_editor.xml";
    /// <summary>
    /// This is looked up once, when the class is first used, and it is null when the resource is
    /// missing or is not a string.
    /// </summary>
    static string s_Caption = Application.Current.TryFindResource(CDtCommonDefines.EditorNameGlossaryID) as string;
    public static DtMessageResult ShowMessageBox(Window i_owner, string i_messageID, params string[] i_args)
    {
      return CDtMessageBoxBase.ShowMessageBoxBase(i_owner, i_messageID, s_MessageFileName, s_Caption, i_args);
    }

    public static DtMessageResult ShowMessageBox(IntPtr i_owner, string i_messageID, params string[] i_args)
    {
      return CDtMessageBoxBase.ShowMessageBoxBase(i_owner, i_messageID, s_MessageFileName, s_Caption, i_args);
    }

    /// <summary>
    /// This overload shows the box with no owner window.
    /// </summary>
    public static DtMessageResult ShowMessageBox(string i_messageID, params string[] i_args)
    {
      // The cast makes the call bind to the Window overload of the base method.
      return CDtMessageBoxBase.ShowMessageBoxBase((Window)null, i_messageID, s_MessageFileName, s_Caption, i_args);
    }

    public static string FormatErrorCode(string i_moduleID, int i_returnCode)
    {
      return CDtMessageBoxBase.FormatErrorCode(i_moduleID, i_returnCode);
    }

    public static string FormatWarningCode(string i_moduleID, int i_returnCode)
    {
      return CDtMessageBoxBase.FormatWarningCode(i_moduleID, i_returnCode);
    }
  }
}
