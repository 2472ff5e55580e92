/*
 * Runs the favorite annotation export. It shows a thumbnail selection dialog for the given
 * annotations and asks for a destination path. It then has CDtExportUtility.ExportSettingFile
 * package what CDtFavoriteImportExport.OutputExportFile writes into the work folder, under the
 * FavoriteAnnotationSettings id. Each stage can stop the flow, and nothing further is shown or
 * written once it does. Thumbnails are loaded from disk by a helper that returns null for missing
 * or unreadable images, so one bad file does not block the selection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Selnevel.iW.Common.Library.Log;

using Selnevel.elroVo.CommonUI.SettingImportExport;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Annotation.FileControl.Favorite;


namespace Selnevel.elroVo.Editor.Annotation.SettingsImportExport
{
    /// <summary>
    /// 注釈サムネイルエクスポートのExecutorクラス
    /// </summary>
    internal static class CDtFavoriteExportExecutor
    {
        /// <summary>
        /// 注釈サムネイルエクスポートを実行する
        /// </summary>
        /// <param name="i_owner">親ウインドウ</param>
        /// <param name="i_targetList">サムネイルリスト</param>
        /// <param name="i_createImage">画像作成関数</param>
        public static void Execute(
            Window i_owner,
            IList<CDtFavoriteAnnotationData> i_targetList,
            CreatePreviewImageDelegate i_createImage)
        {
            try
            {

                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtFavoriteExportExecutor." + CIwLogger.GetMethodName("Execute"),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_owner,
                    i_targetList,
                    i_createImage);

                // Each null argument is logged before it is thrown, so the failure appears in the
                // module log as well as in the caller's exception.
                if (null == i_owner)
                {
                    ArgumentNullException argNullEx = new ArgumentNullException("i_owner");
                    CDtDefines.LOGGER.LogError("{0}", argNullEx.Message);
                    throw argNullEx;
                }

                if (null == i_targetList)
                {
                    ArgumentNullException argNullEx = new ArgumentNullException("i_targetList");
                    CDtDefines.LOGGER.LogError("{0}", argNullEx.Message);
                    throw argNullEx;
                }

                if (null == i_createImage)
                {
                    ArgumentNullException argNullEx = new ArgumentNullException("i_createImage");
                    CDtDefines.LOGGER.LogError("{0}", argNullEx.Message);
                    throw argNullEx;
                }

                // An empty list skips every dialog and writes nothing.
                if (0 < i_targetList.Count)
                {
                    // Carries the outcome of each stage forward: a cancelled selection, and then a
                    // missing destination, each prevent the export.
                    bool bContinue = true;

                    // エクスポート対象の選択ダイアログを表示する
                    IList<string> selectedList = selectExportTarget(i_owner, i_targetList, i_createImage);

                    // A cancelled dialog or an empty selection both stop the export here.
                    if ((null == selectedList) || (0 == selectedList.Count))
                    {
                        bContinue = false;
                    }

                    string exportDir = string.Empty;

                    if (bContinue)
                    {
                        // エクスポート先を選択する
                        exportDir = CDtExportUtility.SelectIwdtsaExportDestination("GL_ANO_0210_0005", "GL_ANO_0210_0006");

                        // A null or empty path means no destination was chosen.
                        if (string.IsNullOrEmpty(exportDir))
                        {
                            bContinue = false;
                        }
                    }

                    if (bContinue)
                    {
                        // The writer receives the work folder from ExportSettingFile;
                        // CDtFavoriteImportExecutor reads such a folder back with the same
                        // CDtFavoriteImportExport type.
                        Action<string> output = (workfolderPath) =>
                        {
                            // ファイルを作成する
                            CDtFavoriteImportExport favoriteImportExport = new CDtFavoriteImportExport(workfolderPath);
                            favoriteImportExport.OutputExportFile(selectedList);
                        };

                        // exportDir is passed in the position where ExportStamp passes the save
                        // dialog's FileName.
                        CDtExportUtility.ExportSettingFile(exportDir, CDtDefines.SETTING_ID_FAVORITE, i_owner, output);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtFavoriteExportExecutor." + CIwLogger.GetMethodName("Execute"));
            }
        }

        /// <summary>
        /// 選択ダイアログを表示する
        /// </summary>
        /// <param name="i_owner">親ウインドウ</param>
        /// <param name="i_targetList">サムネイルリスト</param>
        /// <param name="i_createImage">画像作成関数</param>
        /// <returns>選択リスト</returns>
        private static IList<string> selectExportTarget(
            Window i_owner,
            IList<CDtFavoriteAnnotationData> i_targetList,
            CreatePreviewImageDelegate i_createImage)
        {
            // Created before the try, so the method returns an empty list rather than null when
            // the dialog is cancelled.
            List<string> selectedList = new List<string>();

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    "CDtFavoriteExportExecutor." + CIwLogger.GetMethodName("selectExportTarget"),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_owner,
                    i_targetList,
                    i_createImage);

                // 選択ダイアログの選択リストを作成する
                List<CDtExportSelectItem> selectItem = new List<CDtExportSelectItem>();
                foreach (CDtFavoriteAnnotationData targetData in i_targetList)
                {
                    CDtExportSelectItem setItem = new CDtExportSelectItem();
                    setItem.ID = targetData.FavoriteAnnotationID;
                    setItem.Name = targetData.FavoriteName;
                    // getImageSource returns null for a missing or unreadable file, which leaves
                    // that item without a thumbnail.
                    setItem.Thumbnail = getImageSource(targetData.FavoriteAnnotationImagePath);
                    // Only the thumbnail is loaded up front; i_createImage is handed to the dialog
                    // together with the items.
                    setItem.PreviewImage = null;

                    selectItem.Add(setItem);
                }

                // エクスポート対象の選択ダイアログを表示する
                // タイトル「エクスポートファイルの選択」
                string title = System.Windows.Application.Current.FindResource("GL_ANO_0311_0001") as string;
                // 説明「エクスポートする注釈サムネイル一覧」
                string description = System.Windows.Application.Current.FindResource("GL_ANO_0311_0002") as string;

                CDtThumbnailExportSelect select = new CDtThumbnailExportSelect();

                // The selected ids are copied only when the dialog's Execute returns true.
                if (select.Execute(i_owner, title, description, selectItem, i_createImage))
                {
                    selectedList.AddRange(select.GetSelectedIdList());
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    "CDtFavoriteExportExecutor." + CIwLogger.GetMethodName("selectExportTarget"),
                    "Return = {0}", selectedList);
            }

            return selectedList;
        }

        /// <summary>
        /// パスから画像ソースを作成して返す
        /// </summary>
        /// <param name="i_path">パス</param>
        /// <returns>画像ソース</returns>
        private static ImageSource getImageSource(string i_path)
        {
            BitmapImage image = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    "CDtFavoriteExportExecutor." + CIwLogger.GetMethodName("getImageSource"),
                    "Argument1 = {0}",
                    i_path);

                // A missing file yields null without logging an error.
                if (File.Exists(i_path))
                {
                    // Sharing Violation対応のため、ファイルストリームで画像を作成
                    try
                    {
                        image = new BitmapImage();
                        using (FileStream fs = new FileStream(i_path, FileMode.Open, FileAccess.Read))
                        {
                            image.BeginInit();
                            // OnLoad makes EndInit read the whole image into memory, so the image
                            // survives the stream being closed at the end of the using block, and
                            // the file is not left locked.
                            image.CacheOption = BitmapCacheOption.OnLoad;
                            image.StreamSource = fs;
                            image.EndInit();
                            if (image.CanFreeze)
                            {
                                // Freezing makes the bitmap read-only, which lets threads other
                                // than the creating one use it.
                                image.Freeze();
                            }
                        }
                    }
                    catch (Exception exp)
                    {
                        // A load failure is logged and swallowed; image is reset because it was
                        // assigned before the failure.
                        CDtDefines.LOGGER.LogErrorException(exp);
                        image = null;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    "CDtFavoriteExportExecutor." + CIwLogger.GetMethodName("getImageSource"),
                    "Return = {0}", image);
            }
            return image;
        }
    }
}
