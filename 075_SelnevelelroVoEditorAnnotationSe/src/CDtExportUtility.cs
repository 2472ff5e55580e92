/*
 * Handles the user-facing side of exporting settings. A save dialog picks where the .iwdtsa file
 * goes, a selection dialog lets the user choose which setting items to export, and the export step
 * creates a CDtSettingExport and lets a caller-supplied delegate write data into its work folder
 * before the export file is built. The three methods share no state and never call each other, so
 * the caller carries the chosen path and selected IDs from one to the next. Each method throws on
 * null arguments and writes a start log entry. It writes the matching end entry in a finally
 * block, so the end entry is written even when an exception escapes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Forms;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.SettingImportExport;
using Selnevel.elroVo.Common.SettingImportExportLib;
using Application = System.Windows.Application;

namespace Selnevel.elroVo.Editor.Annotation.SettingsImportExport
{
    /// <summary>
    /// 設定項目エクスポートに関するUI処理をまとめたユーティリティクラス
    /// </summary>
    /// <remarks>QA-67618 設定項目エクスポートの導入</remarks>
    internal static class CDtExportUtility
    {
        #region Method

        #region 出力先選択

        /// <summary>
        /// エクスポートファイルの保存先パスの入力ダイアログを表示する
        /// </summary>
        /// <param name="i_titleId">ダイアログの保存先パス入力のタイトル表示リソース文字列ID</param>
        /// <param name="i_fileNameId">ダイアログの保存先ファイル名の初期表示用文字列ID</param>
        /// <returns>保存先ファイルパス</returns>
        internal static string SelectIwdtsaExportDestination(string i_titleId, string i_fileNameId)
        {
            // Stays empty unless the user confirms the dialog. An empty string is therefore how a
            // cancel reaches both the caller and the end log entry.
            string ret = string.Empty;

            try
            {
                // Logged before the null checks, so even a rejected call leaves a start entry; the
                // finally block pairs it with an end entry.
                CDtDefines.LOGGER.LogFunctionStart("CDtExportUtility." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument" +
                    "2 = {1}", new object[] { i_titleId, i_fileNameId });

                // 引数をチェックする。
                if ((i_titleId == null))
                {
                    throw new ArgumentNullException("i_titleId");
                }

                // 引数をチェックする。
                if ((i_fileNameId == null))
                {
                    throw new ArgumentNullException("i_fileNameId");
                }

                // 保存ダイアログの設定を行う
                using (var dialog = new SaveFileDialog())
                {
                    // タイトル設定
                    var title = Application.Current.FindResource(i_titleId) as string;
                    // ファイル名設定
                    var fileName = Application.Current.FindResource(i_fileNameId) as string;
                    // フィルター情報の作成
                    const string FILTER_TYPE = "*.iwdtsa";
                    // Resource key for the filter's display text, resolved through the
                    // application's resources like the title and file name.
                    const string FILTER_ID = "GL_SIE_0004_0004";
                    // FindResource throws when the key is missing. The as cast yields null when
                    // the resource is not a string, and string.Format then leaves the description
                    // part empty.
                    var filterName = Application.Current.FindResource(FILTER_ID) as string;
                    // WinForms filter syntax is description, a pipe, then a pattern, so this gives
                    // a single entry that lists only *.iwdtsa files.
                    var filter = string.Format(CultureInfo.CurrentCulture, "{0}|{1}", filterName, FILTER_TYPE);

                    // ダイアログの初期値を設定する
                    dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    // Title and default file name come from the resource keys passed in, not from
                    // literal text, so callers pass keys rather than the strings themselves.
                    dialog.Title = title;
                    dialog.FileName = fileName;
                    dialog.Filter = filter;

                    //拡張子を補正するか否か
                    dialog.AddExtension = true;

                    //保存ダイアログ表示
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        // Only an OK result copies the chosen path; cancelling or closing the
                        // dialog leaves ret empty.
                        ret = dialog.FileName;
                    }
                }
            }
            finally
            {
                // 戻り値
                CDtDefines.LOGGER.LogFunctionEnd("CDtExportUtility." + CIwLogger.GetMethodName(), "Return = {0}", ret);
            }

            return ret;
        }

        #endregion

        #region エクスポート対象選択

        /// <summary>
        /// エクスポート対象選択ダイアログを表示する
        /// (処理番号：SIEG_CS_F009)
        /// </summary>
        /// <param name="i_ownerWindow">親Window</param>
        /// <param name="i_title">ダイアログのタイトル</param>
        /// <param name="i_description">ダイアログの説明文</param>
        /// <param name="i_exportTargetItems">エクスポート対象設定項目データ</param>
        /// <param name="io_selectedItemIdData">選択された設定項目ID</param>
        /// <returns>成否</returns>
        internal static bool ShowExportSelectDialog(Window i_ownerWindow, string i_title, string i_description,
            Dictionary<string, string> i_exportTargetItems, IList<string> io_selectedItemIdData)
        {
            // Stays false when the dialog is not confirmed, and in that case the caller's list is
            // not touched.
            bool ret = false;

            try
            {
                // The finally block logs the return value together with the list, so the end entry
                // shows any IDs that were added.
                CDtDefines.LOGGER.LogFunctionStart("CDtExportUtility." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument" +
                    "2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", new object[] { i_ownerWindow, 
                    i_title, i_description, i_exportTargetItems, io_selectedItemIdData });

                if (i_ownerWindow == null)
                {
                    //引数チェック
                    throw new ArgumentNullException("i_ownerWindow");
                }
                if (i_title == null)
                {
                    //引数チェック
                    throw new ArgumentNullException("i_title");
                }
                if (i_description == null)
                {
                    //引数チェック
                    throw new ArgumentNullException("i_description");
                }
                if (i_exportTargetItems == null)
                {
                    //引数チェック
                    throw new ArgumentNullException("i_exportTargetItems");
                }
                if (io_selectedItemIdData == null)
                {
                    //引数チェック
                    throw new ArgumentNullException("io_selectedItemIdData");
                }

                // An empty dictionary is rejected as a caller error instead of opening an empty
                // dialog, so callers must check the count first.
                if (i_exportTargetItems.Count == 0)
                {
                    //事前にチェックしておくこと
                    throw new ArgumentException("エクスポート対象データが0件", "i_exportTargetItems");
                }

                //エクスポート対象選択ダイアログIF作成
                var exportSelectItems = new List<CDtExportSelectItem>();
                // Each key becomes an item ID and each value its display name; the dictionary's
                // enumeration order decides the order handed to the dialog.
                foreach (var item in i_exportTargetItems)
                {
                    //エクスポート対象選択ダイアログデータ作成
                    var exportSelrctItem = new CDtExportSelectItem();
                    exportSelrctItem.ID = item.Key;
                    exportSelrctItem.Name = item.Value;

                    exportSelectItems.Add(exportSelrctItem);
                }

                //エクスポート対象選択ダイアログ作成
                var exportSelectDialog = new CDtExportSelectDialog(i_ownerWindow, i_title, i_description,
                    exportSelectItems);

                //エクスポート対象選択ダイアログ表示
                var dialogResult = exportSelectDialog.ShowDialog();
                // ShowDialog yields a nullable bool here, and only an explicit true counts as
                // confirmation; false or null leaves ret false.
                if (dialogResult.HasValue && dialogResult.Value)
                {
                    //判定OK

                    //ダイアログで選択した値を取得
                    foreach (var exportSelect in exportSelectDialog.SelectedItems)
                    {
                        // IDs are appended without clearing the list first, so entries already
                        // present stay and a second call adds to them.
                        io_selectedItemIdData.Add(exportSelect.ID);
                    }

                    //正常終了
                    ret = true;
                }
            }
            finally
            {
                //戻り値
                CDtDefines.LOGGER.LogFunctionEnd("CDtExportUtility." + CIwLogger.GetMethodName(), "Return = {0} : Result1 = {1}", 
                    ret, io_selectedItemIdData);
            }

            return ret;
        }

        #endregion

        #region エクスポート

        /// <summary>
        /// 設定項目情報をファイルエクスポートする
        /// (処理番号：SIEG_CS_F023)
        /// </summary>
        /// <param name="i_exportFilePath">エクスポートファイルの出力先</param>
        /// <param name="i_settingID">設定ID</param>
        /// <param name="i_ownerWindow">オーナーWindow</param>
        /// <param name="i_exportFileSaveAction">エクスポートファイル保存を行うデリゲート</param>
        internal static void ExportSettingFile(string i_exportFilePath, string i_settingID,
            Window i_ownerWindow, Action<string> i_exportFileSaveAction)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtExportUtility." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}"+
                    " : Argument3 = {2} : Argument4 = {3}", new object[] { i_exportFilePath, i_settingID, 
                    i_ownerWindow, i_exportFileSaveAction });

                //入力値チェック
                if (i_exportFilePath == null)
                {
                    throw new ArgumentNullException("i_exportFilePath");
                }
                if (i_settingID == null)
                {
                    throw new ArgumentNullException("i_settingID");
                }
                if (i_ownerWindow == null)
                {
                    throw new ArgumentNullException("i_ownerWindow");
                }
                if (i_exportFileSaveAction == null)
                {
                    throw new ArgumentNullException("i_exportFileSaveAction");
                }

                // Null was already rejected above, so this only catches an empty path, which is
                // reported as an ArgumentException instead.
                if (string.IsNullOrEmpty(i_exportFilePath))
                {
                    //エクスポートファイルパス設定必須
                    throw new ArgumentException("エクスポートファイルパスが設定されていない", "i_exportFilePath");
                }

                if(string.IsNullOrEmpty(i_settingID))
                {
                    //設定ID設定必須
                    throw new ArgumentException("設定IDが設定されていない", "i_settingID");
                }

                //設定項目エクスポートライブラリ作成
                using (var settingExport = new CDtSettingExport())
                {
                    //設定項目エクスポートライブラリ初期化
                    var initializeResult = 
                        settingExport.Initialize(i_exportFilePath, i_settingID, i_ownerWindow);
                    // Continues only when Initialize returns a non-null result whose Result is OK.
                    // Otherwise neither the delegate nor CreateExportFile runs, and the method
                    // returns without an exception. On success the delegate receives
                    // WorkFolderPath first, so its data is saved before CreateExportFile builds
                    // the file, and both steps finish before the exporter is disposed at the end
                    // of the using block.
                    if (initializeResult != null && initializeResult.Result 
                        == DtExportResultKinds.OK)
                    {
                        //初期化OK
                        
                        //作業ホルダにデータファイルを保存する
                        i_exportFileSaveAction(settingExport.WorkFolderPath);

                        //エクスポートファイル作成
                        var resultCreate = settingExport.CreateExportFile();
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception, including the argument checks above, is logged here and
                // rethrown with a bare throw, so the caller still receives it with its original
                // stack trace.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // Written on every exit path, normal or not, because it sits in finally.
                CDtDefines.LOGGER.LogFunctionEnd("CDtExportUtility." + CIwLogger.GetMethodName());
            }
        }

        #endregion

        #endregion
    }
}
