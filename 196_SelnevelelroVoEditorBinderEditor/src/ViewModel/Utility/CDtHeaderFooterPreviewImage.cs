/*
 * Manages the image files for the header and footer settings preview inside a temporary folder.
 * ConvertImage copies a chosen image into that folder under the next free five-digit name. It
 * first converts the image through the facade when the format is not supported, and deletes the
 * intermediate file afterwards. DeleteImageFile removes a file only when it sits directly in that
 * folder, and DeleteTemporaryFolder empties and removes the folder. Every path resolves the folder
 * through getTemporaryFolderPath, so the dialog utility and utility given to the constructor are
 * needed before any call.
 */
namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility
{
    using System;
    using System.Globalization;
    using System.IO;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
    using Selnevel.elroVo.Editor.Integrate.Common;

    /// <summary>
    /// ヘッダー・フッターカスタム設定画面のプレビュー画像の
    /// 画像ファイル管理機能を提供します。
    /// </summary>
    internal class CDtHeaderFooterPreviewImage
    {
        #region 定数

        /// <summary>
        /// プレビュー画像の書き込み用テンポラリフォルダ名を表す文字列
        /// </summary>
        private const string HF_IMAGE_WRITE_DIRECTORY = "HeaderFooterImages";
        #endregion

        #region フィールド

        /// <summary>
        /// ダイアログ機能を表す
        /// </summary>
        private IDtDialogUtility m_dialogUtility;

        /// <summary>
        /// utility
        /// </summary>
        private CDtUtility m_utility;

        /// <summary>
        /// File系関数アクセスエージェントを取得します。
        /// </summary>
        private CDtFacadeAccessAgent Facade
        {
            get
            {
                // The agent is fetched from the dialog utility on every access rather than cached.
                return m_dialogUtility.GetFacadeAccessAgent();
            }
        }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// <see cref="CDtHeaderFooterPreviewImage"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        private CDtHeaderFooterPreviewImage()
        {
        }

        /// <summary>
        /// <see cref="CDtHeaderFooterPreviewImage"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_dialogUtility">ダイアログ表示機能アクセッサ</param>
        /// <param name="i_utility">ユーティリティクラス</param>
        internal CDtHeaderFooterPreviewImage(IDtDialogUtility i_dialogUtility, CDtUtility i_utility)
        {
            // Neither argument is checked for null; a null value surfaces only when Facade or the
            // folder path is first used.
            m_dialogUtility = i_dialogUtility;
            m_utility = i_utility;
        }
        #endregion

        #region プライベートメソッド

        /// <summary>
        /// ユニークなファイル名を取得します。
        /// </summary>
        /// <param name="i_folderPath">フォルダパス</param>
        /// <returns>ユニークファイル名</returns>
        private static string getUniqueImageFileName(string i_folderPath)
        {
            // The method returns an empty string when the folder does not exist.
            string result = string.Empty;

            if (System.IO.Directory.Exists(i_folderPath))
            {
                var nextNumber = 0;

                // The candidate starts at "00000" and advances while each listed file's name
                // without extension equals it, stopping at the first mismatch. For example, files
                // 00000.png, 00001.png and 00003.png give 00002. This finds the first gap only
                // when Directory.GetFiles lists the files in ascending name order.
                result = string.Format(CultureInfo.CurrentCulture, "{0:D5}", nextNumber);
                var searchFiles = System.IO.Directory.GetFiles(i_folderPath);
                foreach (var filePath in searchFiles)
                {
                    var currentFileName = System.IO.Path.GetFileNameWithoutExtension(filePath);
                    if (!string.Equals(result, currentFileName))
                    {
                        break;
                    }

                    nextNumber++;
                    result = string.Format(CultureInfo.CurrentCulture, "{0:D5}", nextNumber);
                }
            }

            return result;
        }
        #endregion


        #region インスタンスメソッド

        /// <summary>
        /// 指定した画像ファイルをヘッダー・フッターカスタム設定画面で
        /// サポートしているファイル形式に変換し、変換したファイルを
        /// テンポラリフォルダに移行します。
        /// </summary>
        /// <param name="i_imageFilePath">変換元となる画像ファイルのフルパス</param>
        /// <returns>変換した画像が格納されたフルパス。
        /// 変換できなかった場合は空文字列を返します。
        /// </returns>
        internal string ConvertImage(string i_imageFilePath)
        {
            var result = string.Empty;

            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("ConvertImage"), "Argument1 = {0}", i_imageFilePath);

                // These two checks sit outside the inner try, so an empty path or a missing file
                // throws to the caller instead of yielding an empty result.
                if (string.IsNullOrEmpty(i_imageFilePath))
                {
                    throw new ArgumentNullException("i_imageFilePath");
                }

                if (!File.Exists(i_imageFilePath))
                {
                    throw new ArgumentException("指定されたイメージファイルが存在しません。", "i_imageFilePath");
                }

                bool isNeedDeleteFile = false;
                string destImageFilePath = string.Empty;

                try
                {
                    string writeFolderPath = getTemporaryFolderPath();

                    // Supported images are copied straight from the caller's path. Other images
                    // are first converted into the temporary folder, and the converted file is
                    // marked for deletion.
                    if (Facade.IsHeaderFooterSupportedImage(i_imageFilePath))
                    {
                        destImageFilePath = i_imageFilePath;
                    }
                    else
                    {
                        destImageFilePath = Facade.ConvertHeaderFooterSupportedImage(i_imageFilePath, writeFolderPath);
                        isNeedDeleteFile = true;
                    }

                    string extension = Path.GetExtension(destImageFilePath);
                    // The copy keeps the extension of the file actually copied, so a converted
                    // image takes the converter's extension.
                    string destImageFile = getUniqueImageFileName(writeFolderPath) + extension;
                    result = Path.Combine(writeFolderPath, destImageFile);
                    // File.Copy without overwrite throws if the target exists. That failure and
                    // any other in this block is swallowed, and the method returns an empty
                    // string.
                    File.Copy(destImageFilePath, result);
                }
                catch
                {
                    result = string.Empty;
                }
                finally
                {
                    // This runs on success and on failure, so the intermediate converted file
                    // never outlives the call; the caller's own file is never marked.
                    if (isNeedDeleteFile)
                    {
                        DeleteImageFile(destImageFilePath);
                    }
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("ConvertImage"), "Return = {0}", result);
            }
        }

        /// <summary>
        /// 指定したイメージファイルを削除します。
        /// </summary>
        /// <param name="i_imageFilePath">イメージファイルのフルパス</param>
        internal void DeleteImageFile(string i_imageFilePath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("DeleteImageFile"), "Argument1 = {0}", i_imageFilePath);

                if (File.Exists(i_imageFilePath))
                {
                    try
                    {
                        string temporaryFolderPath = getTemporaryFolderPath();
                        string directoryName = System.IO.Path.GetDirectoryName(i_imageFilePath);

                        // Directories are compared as exact strings. Files in any other folder,
                        // including the caller's originals, are left untouched, and so is a path
                        // that differs only in letter case or a trailing separator.
                        if (string.Equals(temporaryFolderPath, directoryName))
                        {
                            System.IO.File.Delete(i_imageFilePath);
                        }
                    }
                    catch (Exception exception)
                    {
                        // Failures are logged rather than thrown, so one file that cannot be
                        // deleted does not stop DeleteTemporaryFolder.
                        CDtDefines.Logger.LogErrorException(exception);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("DeleteImageFile"));
            }
        }

        /// <summary>
        /// テンポラリフォルダを削除します。
        /// </summary>
        internal void DeleteTemporaryFolder()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("DeleteTemporaryFolder"));

                var deleteTemporaryFolderPath = getTemporaryFolderPath();
                if (System.IO.Directory.Exists(deleteTemporaryFolderPath))
                {
                    // テンポラリフォルダにあるファイルを削除します。
                    var temporaryFileNames = System.IO.Directory.GetFiles(deleteTemporaryFolderPath);
                    if (temporaryFileNames != null)
                    {
                        foreach (var deleteImageFilePath in temporaryFileNames)
                        {
                            // Each file goes through DeleteImageFile, so a failure is logged and
                            // the loop continues.
                            DeleteImageFile(deleteImageFilePath);
                        }
                    }

                    // テンポラリフォルダを削除します。
                    try
                    {
                        // Directory.Delete without the recursive flag throws when anything remains
                        // in the folder; the exception is logged and the folder stays.
                        System.IO.Directory.Delete(deleteTemporaryFolderPath);
                    }
                    catch (Exception exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("DeleteTemporaryFolder"));
            }
        }

        /// <summary>
        /// テンポラリフォルダパスを取得します。
        /// </summary>
        /// <returns>テンポラリフォルダパス</returns>
        private string getTemporaryFolderPath()
        {
            // The path is resolved anew on each call from the fixed folder name.
            return m_utility.GetLocalTempPathEveryWindowAndCreateFolder(HF_IMAGE_WRITE_DIRECTORY);
        }
        #endregion
    }
}
