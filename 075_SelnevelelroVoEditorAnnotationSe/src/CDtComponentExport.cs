/*
 * Drives the user-facing export of stamps, e-seals and favorite annotations into a settings
 * package. For stamps and e-seals, each method lists the entries by id and name in a selection
 * dialog, asks for a destination with a save dialog and builds the list of chosen entries. It then
 * hands CDtExportUtility.ExportSettingFile a callback that writes one XML file into the work
 * folder it provides, together with a setting id that equals the string ImportUserData switches
 * on. After that the chosen entries are marked as exported in the temporary folder. Favorite
 * export only checks its arguments and passes them on to CDtFavoriteExportExecutor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;

using Selnevel.iW.Common.Library.Log;

using Selnevel.elroVo.CommonUI.SettingImportExport;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Annotation.FileControl.Favorite;


namespace Selnevel.elroVo.Editor.Annotation.SettingsImportExport
{
    /// <summary>
    /// スタンプエクスポートクラスです
    /// </summary>
    public static class CDtComponentExport
    {
        #region フィールド

        /// <summary>
        /// Class name prefixed to the method name in the start and end log entries of the stamp and
        /// e-seal exports; ExportFavorite writes the same prefix as a literal.
        /// </summary>
        private static string s_Type = "CDtComponentExport";

        #endregion

        #region 公開メソッド
        
        /// <summary>
        /// スタンプ設定エクスポート
        /// </summary>
        /// <param name="i_targetExportList">スタンプリスト</param>
        /// <param name="i_ownerWindow">親ウインドウ</param>
        /// <param name="i_stampTempFolderPath">スタンプ一時フォルダパス</param>
        public static void ExportStamp(Dictionary<string, CDtStampData> i_targetExportList, Window i_ownerWindow, string i_stampTempFolderPath)
        {
            // The finally block logs the end of the call on every exit, including the argument
            // exceptions thrown below and any cancelled dialog.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(s_Type + "." + CIwLogger.GetMethodName("ExportStamp"), "Argument1 = {0} : Argument2 = {1}", i_targetExportList, i_ownerWindow);

                if (null == i_targetExportList)
                {
                    throw new ArgumentNullException("i_targetExportList");
                }
                else if (null == i_ownerWindow)
                {
                    throw new ArgumentNullException("i_ownerWindow");
                }

                // An empty dictionary ends the call silently, with no dialog shown and nothing
                // written.
                if (0 < i_targetExportList.Count)
                {
                    // Passed empty to the selection dialog call; its contents afterwards decide
                    // which entries are exported.
                    List<string> selectedIdList = new List<string>();
                    // Maps each id to the display name offered in the selection dialog; the keys
                    // come from a dictionary, so Add cannot meet a duplicate.
                    Dictionary<string, string> progressList = new Dictionary<string, string>();
                    foreach (KeyValuePair<string, CDtStampData> progress in i_targetExportList)
                    {
                        progressList.Add(progress.Key, progress.Value.Name);
                    }

                    // FindResource throws when a key is missing, and the as cast yields null if
                    // the resource is not a string.
                    string title = System.Windows.Application.Current.FindResource("GL_ANO_0310_0001") as string;
                    string labelText = System.Windows.Application.Current.FindResource("GL_ANO_0310_0003") as string;

                    // エクスポート選択ダイアログ表示
                    if (CDtExportUtility.ShowExportSelectDialog(i_ownerWindow, title, labelText, progressList, selectedIdList))
                    {
                        // The save dialog is disposed when the using block ends, whether or not
                        // the user confirmed.
                        using (SaveFileDialog dialog = new SaveFileDialog())
                        {
                            dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                            dialog.Title = System.Windows.Application.Current.FindResource("GL_ANO_0210_0001") as string;
                            dialog.FileName = System.Windows.Application.Current.FindResource("GL_ANO_0210_0003") as string;
                            string strIwdtsa = System.Windows.Application.Current.FindResource("GL_SIE_0004_0004") as string;
                            // Builds a WinForms filter of the form description|pattern, so the
                            // only choice offered is *.iwdtsa files.
                            string strResult = string.Format(CultureInfo.CurrentCulture, "{0}|{1}", strIwdtsa, "*.iwdtsa");
                            dialog.Filter = strResult;                            
                            dialog.AddExtension = true;
                            // Cancelling here ends the export with nothing written and no entries
                            // marked.
                            if (DialogResult.OK == dialog.ShowDialog())
                            {
                                List<CDtStampData> exportList = new List<CDtStampData>();
                                // Walks the selected ids rather than the dictionary, so exportList
                                // follows the selection order; an id not found in the dictionary
                                // is skipped.
                                foreach (string selectedId in selectedIdList)
                                {
                                    if (i_targetExportList.ContainsKey(selectedId))
                                    {
                                        exportList.Add(i_targetExportList[selectedId]);
                                    }
                                }

                                // Deferred writer: ExportSettingFile supplies the work folder path
                                // and invokes it; the file name matches
                                // CDtDefines.FILE_NAME_STAMP_SETTING.
                                Action<string> output = (workFolderPath) =>
                                    {
                                        // 設定ファイルを作成する
                                        string outputFileName = System.IO.Path.Combine(workFolderPath, "UserStamp.xml");
                                        CDtStampControl.CreateFileWithSelectedStampData(exportList, outputFileName);
                                    };

                                // "StampSettings" equals CDtDefines.SETTING_ID_STAMP, which
                                // ImportUserData uses to route the package to the stamp import; if
                                // this call throws, the marking step after it never runs.
                                CDtExportUtility.ExportSettingFile(dialog.FileName, "StampSettings", i_ownerWindow, output);

                                // スタンプ情報に設定ファイル済みマークを付ける                            
                                CDtStampControl.InsertExportMarkInTemporaryFile(exportList, i_stampTempFolderPath);
                            }
                        }
                    }
                }

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(s_Type + "." + CIwLogger.GetMethodName("ExportStamp"));
            }
        }

        /// <summary>
        /// 印影設定エクスポート
        /// </summary>
        /// <param name="i_targetExportList">印影リスト</param>
        /// <param name="i_ownerWindow">親ウインドウ</param>
        /// <param name="i_eSealTempFolderPath">印影一時フォルダパス</param>
        public static void ExportESeal(Dictionary<string, CDtESealData> i_targetExportList, Window i_ownerWindow, string i_eSealTempFolderPath)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(s_Type + "." + CIwLogger.GetMethodName("ExportESeal"), "Argument1 = {0} : Argument2 = {1}", i_targetExportList, i_ownerWindow);

                if (null == i_targetExportList)
                {
                    throw new ArgumentNullException("i_targetExportList");
                }
                else if (null == i_ownerWindow)
                {
                    throw new ArgumentNullException("i_ownerWindow");
                }

                // Same flow as ExportStamp applied to e-seal data: the dialogs use the e-seal
                // title and default name resources, and the package carries UserESeal.xml.
                if (0 < i_targetExportList.Count)
                {
                    List<string> selectedIdList = new List<string>();
                    Dictionary<string, string> progressList = new Dictionary<string, string>();
                    foreach (KeyValuePair<string, CDtESealData> progress in i_targetExportList)
                    {
                        progressList.Add(progress.Key, progress.Value.Name);
                    }

                    string title = System.Windows.Application.Current.FindResource("GL_ANO_0310_0002") as string;
                    string labelText = System.Windows.Application.Current.FindResource("GL_ANO_0310_0004") as string;

                    // エクスポート選択ダイアログ表示
                    if (CDtExportUtility.ShowExportSelectDialog(i_ownerWindow, title, labelText, progressList, selectedIdList))
                    {
                        using (SaveFileDialog dialog = new SaveFileDialog())
                        {
                            dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                            dialog.Title = System.Windows.Application.Current.FindResource("GL_ANO_0210_0002") as string;
                            dialog.FileName = System.Windows.Application.Current.FindResource("GL_ANO_0210_0004") as string;
                            string strIwdtsa = System.Windows.Application.Current.FindResource("GL_SIE_0004_0004") as string;
                            string strResult = string.Format(CultureInfo.CurrentCulture, "{0}|{1}", strIwdtsa, "*.iwdtsa");
                            dialog.Filter = strResult;                            
                            dialog.AddExtension = true;
                            if (DialogResult.OK == dialog.ShowDialog())
                            {
                                List<CDtESealData> exportList = new List<CDtESealData>();
                                foreach (string selectedId in selectedIdList)
                                {
                                    if (i_targetExportList.ContainsKey(selectedId))
                                    {
                                        exportList.Add(i_targetExportList[selectedId]);
                                    }
                                }

                                Action<string> output = (workFolderPath) =>
                                    {
                                        // 設定ファイルを作成する
                                        string outputFileName = System.IO.Path.Combine(workFolderPath, "UserESeal.xml");
                                        CDtESealControl.CreateFileWithSelectedESealData(exportList, outputFileName);
                                    };

                                // "ESealSettings" equals CDtDefines.SETTING_ID_ESEAL; the e-seals
                                // are marked only if this call returns without throwing.
                                CDtExportUtility.ExportSettingFile(dialog.FileName, "ESealSettings", i_ownerWindow, output);

                                // 印影情報に設定ファイル済みマークを付ける
                                CDtESealControl.InsertExportMarkInTemporaryFile(exportList, i_eSealTempFolderPath);
                            }
                        }
                    }
                }

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(s_Type + "." + CIwLogger.GetMethodName("ExportESeal"));
            }
        }


        /// <summary>
        /// 注釈サムネイルエクスポート
        /// </summary>
        /// <param name="i_exportList">サムネイルリスト</param>
        /// <param name="i_ownerWindow">親ウインドウ</param>
        /// <param name="i_createImage">画像作成関数</param>
        [CLSCompliant(false)]
        public static void ExportFavorite(
            IList<CDtFavoriteAnnotationData> i_exportList,
            Window i_ownerWindow,
            Func<string, Size, ImageSource> i_createImage)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtComponentExport." + CIwLogger.GetMethodName("ExportFavorite"),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_exportList,
                    i_ownerWindow,
                    i_createImage);

                // The list is not checked for being empty here; CDtFavoriteExportExecutor.Execute
                // returns without showing anything for an empty list.
                if (null == i_exportList)
                {
                    throw new ArgumentNullException("i_exportList");
                }

                if (null == i_ownerWindow)
                {
                    throw new ArgumentNullException("i_ownerWindow");
                }

                if (null == i_createImage)
                {
                    throw new ArgumentNullException("i_createImage");
                }

                // i_createImage.Invoke is passed as a method group so the Func converts to
                // CreatePreviewImageDelegate; the executor repeats the null checks and logs them
                // before throwing.
                CDtFavoriteExportExecutor.Execute(
                    i_ownerWindow,
                    i_exportList,
                    i_createImage.Invoke);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtComponentExport." + CIwLogger.GetMethodName("ExportFavorite"));
            }
        }

        #endregion

    }
}
