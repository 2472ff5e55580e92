/*
 * Asks the user where to save an exported settings file through a Windows Forms save dialog,
 * starting in the user's documents folder. It returns the chosen path, or an empty string when the
 * dialog ends with anything but OK.
 */
using System;
using System.Reflection;

using Selnevel.iW.Common.Exception;
using System.Globalization;

using Selnevel.iW.Common.Library.Log;
using System.Windows;


using System.Windows.Forms;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Binder.SettingsImportExport;

namespace Selnevel.elroVo.Editor.Binder.SettingsImportExport
{
    static class CDtExportUtility
    {
        internal static string ShowSaveIwdtsaFileDialog(CDtExportOptionData i_option)
        {
            var METHOD_NAME = "CDtExportUtility." + CIwLogger.GetMethodName();
            var fileName = string.Empty;
            try
            {
                CDtDefines.Logger.LogFunctionStart(METHOD_NAME, "Argument1 = {0}", i_option);

                if (i_option == null)
                {
                    // There is no catch here, so this reaches the caller; the finally still logs
                    // the end with an empty file name.
                    throw new ArgumentNullException("i_option");
                }

                // The using block disposes the dialog once its path has been read.
                using (SaveFileDialog sfd = new SaveFileDialog())
                {
                    // 初期表示時に開くディレクトリを選択する
                    sfd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    // ダイアログのタイトルを選択する
                    sfd.Title = i_option.SaveFileDialogTitle;
                    // ファイルのデフォルト名を設定する
                    sfd.FileName = i_option.SaveFileDefaultName;
                    // 保存するファイルの種類を選択する
                    string filterString = string.Format(CultureInfo.CurrentCulture, "{0}|{1}", i_option.SaveFileFilter, "*.iwdtsa");
                    // The filter pairs the caller's description with a fixed pattern, e.g. a
                    // description "Settings" gives "Settings|*.iwdtsa", so only .iwdtsa files are
                    // listed.
                    sfd.Filter = filterString;
                    // ダイアログで入力された拡張子を保存するファイルの名前に追加するかどうか
                    sfd.AddExtension = true;
                    // Blocks until the dialog closes; Cancel or any other non-OK result leaves
                    // fileName empty.
                    System.Windows.Forms.DialogResult result = sfd.ShowDialog();
                    CDtDefines.Logger.LogCommand(false, sfd.GetType().FullName, "Result[{0}]", result);
                    if (result == System.Windows.Forms.DialogResult.OK)
                    {
                        fileName = sfd.FileName;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(METHOD_NAME, "Return = {0}", fileName);
            }

            return fileName;
        }

    }
}
