/*
 * Converts one IWE document into a PDF inside a fresh unique subfolder of a local temporary
 * folder, and turns the converter's outcome into a CDtResultData whose Result, message and output
 * path tell the caller what happened. Convert is the only instance member and is reached through
 * the lazily created Instance, while the static helpers search folder trees for IWE files, pair
 * PDF and IWE names that differ only by extension, and remove converted output again. The output
 * path that Convert stores in DetailData lies under the same temporary folder that
 * DeleteSpecifiedTemporaryFolder requires as a prefix before it deletes anything.
 * CheckConvertFailed counts both Warning and Error as a failed conversion.
 */
namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Common;
    using Selnevel.elroVo.DocumentModel.Common.Import;
    using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
    using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
    using Selnevel.elroVo.Library.UI;
    using CDtBrowserPathUtility = Selnevel.elroVo.Browser.Common.CDtBrowserPathUtility;

    /// <summary>
    /// PDF出力ロジッククラス
    /// </summary>
    public sealed class CDtIwePdfManager
    {
        /// <summary>
        /// シングルトン対象
        /// </summary>
        private static CDtIwePdfManager s_instance = null;

        /// <summary>
        /// IWE->PDF変換先フォルダのプロパティ格納用メンバ
        /// </summary>
        private static readonly string s_tempFolderPath = CDtBrowserDataFileConstants.LOCAL_TEMPORARY_FOLDER_PATH + CDtBrowserDataFileConstants.IWE_PDF_TEMP_FOLDERNAME;

        /// <summary>
        /// Private constructor.
        /// </summary>
        private CDtIwePdfManager()
        {
        }

        /// <summary>
        /// Gets to this singleton instance.
        /// </summary>
        public static CDtIwePdfManager Instance
        {
            get
            {
                // The instance is created on the first read of Instance and the same object is
                // returned on every later read.
                if (s_instance == null)
                {
                    s_instance = new CDtIwePdfManager();
                }

                return s_instance;
            }
        }

        /// <summary>
        /// IWEドキュメント存在チェック。
        /// </summary>
        /// <param name="i_folderPath">IWE存在確認対象フォルダーパス</param>
        /// <returns>IWE存在true、存在しない場合はfalseを返す。</returns>
        public static bool IsIncludeIwe(string i_folderPath)
        {
            // A null or nonexistent folder gives false without touching the file system further.
            if (i_folderPath != null && Directory.Exists(i_folderPath))
            {
                // Files directly in the folder are checked before any subfolder, and the first IWE
                // found ends the whole search.
                foreach (string fileName in Directory.GetFiles(i_folderPath))
                {
                    if (CDtBrowserCheckUtility.IsIwe(fileName))
                    {
                        return true;
                    }
                }

                // Each subfolder is searched recursively in turn, so the search goes depth-first
                // through the whole tree until a match is found.
                foreach (string folderName in Directory.GetDirectories(i_folderPath))
                {
                    if (IsIncludeIwe(folderName))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// ユニークなパス名取得。
        /// </summary>
        /// <returns>ユニークなパス名を返す。</returns>
        public static string GetIweUniqueFolderPath()
        {
            // Each call asks for a new unique folder under the temporary folder, and Convert calls
            // it once per conversion, so every PDF gets its own folder.
            return CDtConvertPdfUtility.GetUniqueFolderPath(s_tempFolderPath);
        }

        /// <summary>
        /// 一時ファイル削除。
        /// </summary>
        public static void DeleteTemporaryFile()
        {
            // Removal of the temporary folder's subfolders is left to
            // CDtConvertPdfUtility.DeleteSubFolder.
            CDtConvertPdfUtility.DeleteSubFolder(s_tempFolderPath);
        }

        /// <summary>
        /// 一時フォルダ内の指定フォルダ削除
        /// </summary>
        /// <param name="i_filePathList">フォルダパス</param>
        public static void DeleteSpecifiedTemporaryFolder(IList<string> i_filePathList)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);

                // validate
                if (i_filePathList == null)
                {
                    // A null list is a no-op; only the start and end of the call are logged.
                    return;
                }

                IList<string> filePathList = new List<string>();
                // The temporary folder path is joined with the directory separator so that the
                // prefix test matches only paths inside that folder; for a folder "C:\T\Pdf", a
                // path "C:\T\Pdf2\a.pdf" does not start with "C:\T\Pdf\".
                string fileTempPath = CDtBrowserPathUtility.ConcatSeparator(s_tempFolderPath, Path.DirectorySeparatorChar.ToString(CultureInfo.InvariantCulture));

                foreach (string filePath in i_filePathList)
                {
                    // The comparison ignores case, and paths outside the temporary folder are
                    // dropped without notice.
                    if (filePath.StartsWith(fileTempPath, StringComparison.OrdinalIgnoreCase))
                    {
                        filePathList.Add(filePath);
                    }
                }

                // If no path lies under the temporary folder, nothing is deleted.
                if (filePathList.Count == 0)
                {
                    return;
                }
                else
                {
                    // Only the filtered paths are passed on, together with the
                    // separator-terminated temporary root.
                    CDtConvertPdfUtility.DeleteSpecifiedFolder(fileTempPath, filePathList);
                }
            }
            catch (ArgumentException ex)
            {
                // Only ArgumentException is caught and logged; any other exception leaves the
                // method after the finally block has logged the end.
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// プレビューしたファイルを一つだけを削除する
        /// </summary>
        /// <param name="i_deleteFile">削除ファイル名(フルパス)</param>
        public static void DeleteTempFile(string i_deleteFile)
        {
            // Deletion of the single file is left entirely to CDtConvertPdfUtility.DeleteTempFile.
            CDtConvertPdfUtility.DeleteTempFile(i_deleteFile);
        }

        /// <summary>
        ///  変換結果が失敗しているかチェック。
        /// </summary>
        /// <param name="i_resultData">変換結果データ</param>
        /// <returns>変換エラーまたはWarningの場合にtrueを返す。</returns>
        public static bool CheckConvertFailed(CDtResultData i_resultData)
        {
            if (i_resultData == null)
            {
                // A null result is not counted as a failure.
                return false;
            }

            // Warning counts as a failure too; Convert sets Warning for a timeout or a cancel.
            return DtResultType.Error.Equals(i_resultData.Result) || DtResultType.Warning.Equals(i_resultData.Result);
        }

        /// <summary>
        /// iweからpdf変換。
        /// </summary>
        /// <param name="i_iweFilePath">変換元iweファイルパス</param>
        /// <returns>変換結果データ</returns>
        public CDtResultData Convert(string i_iweFilePath)
        {
            CDtResultData resultData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);

                // The converter takes an array of sources; here it holds just the IWE file, as a
                // local URI string.
                string[] filePaths = new[] { CDtBrowserPathUtility.GetLocalUriString(i_iweFilePath) };
                // The PDF takes the IWE base name, so "C:\docs\report.iwe" becomes "report.pdf".
                string pdfFileName = Path.GetFileNameWithoutExtension(i_iweFilePath) + ".pdf";
                // The timeout handler is given to the PDF settings below, so the converter can
                // call it back.
                EventHandler<CDtTimeoutEventArgs> timeOutFunc = new EventHandler<CDtTimeoutEventArgs>(this.makePdfTimeOutHandler);

                // PDFの出力先ファイル名
                string shortPath = CDtDragDropUtility.GetShortFilePath(GetIweUniqueFolderPath(), pdfFileName, CDtConvertPdfUtility.FILE_PATH_MAX_LENGTH);

                // An empty or null short path means the name could not be fitted under
                // FILE_PATH_MAX_LENGTH, so an error is returned before any conversion starts and
                // DetailData stays unset.
                if (string.IsNullOrEmpty(shortPath))
                {
                    // パスが長すぎる場合
                    resultData.Result = DtResultType.Error;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0285", new object[] { pdfFileName, CDtBrowserErrorCodeManager.Instance.GetProperty("041") });
                    return resultData;
                }

                // The output path is stored before conversion, so every result from here on,
                // including the failures, carries the path the PDF was meant to have.
                resultData.DetailData = shortPath;

                CDtMakePdfSettings pdfConfig = new CDtMakePdfSettings(shortPath, filePaths, timeOutFunc);

                // No PDF creation settings are passed; the annotation author and the
                // reduce-large-paper option come from the system settings.
                pdfConfig.PdfCreationSettings = null;
                pdfConfig.AnnotaionAuthorName = CDtAnnotationSystemSettingsManager.GetAnnotationAuthorName();
                pdfConfig.ReduceLargePaperSize = CDtLogicViewModelUtility.GetReduceLargePaperSize();

                // The performance log brackets only the MakePdf call.
                CDtDefines.Logger.LogPerformanceStart("MakePdf");
                CDtMakePdfResult pdfResult = CDtFileMaker.MakePdf(pdfConfig);
                CDtDefines.Logger.LogPerformanceEnd("MakePdf");

                // Any result other than Success is mapped to a Warning or an Error below.
                if (!DtMakeFileResult.Success.Equals(pdfResult.MakeResult))
                {
                    // For an input-file error only the first entry of ErrorInputFiles is inspected
                    // to pick a more specific message.
                    if (DtMakeFileResult.ERROR_INPUTFILE.Equals(pdfResult.MakeResult))
                    {
                        // 変換で失敗したときにはエラー内容を知りたいので、変換作成に失敗したファイルの変換結果の状態を取得して判定する。
                        if (pdfResult.ErrorInputFiles.Count > 0)
                        {
                            // A timeout ends as Warning with no error message.
                            if (pdfResult.ErrorInputFiles[0].Result.Equals(DtImportResult.FailOperationTimeout))
                            {
                                // Timeout
                                resultData.Result = DtResultType.Warning;
                                return resultData;
                            }
                            else if (pdfResult.ErrorInputFiles[0].Result.Equals(DtImportResult.WriteError))
                            {
                                // Write error
                                resultData.Result = DtResultType.Error;
                                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0292", new object[] { i_iweFilePath, CDtBrowserErrorCodeManager.Instance.GetProperty("021") });
                                return resultData;
                            }
                            else if (pdfResult.ErrorInputFiles[0].Result.Equals(DtImportResult.AcquisitionFailed))
                            {
                                // Acquisition failed
                                resultData.Result = DtResultType.Error;
                                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0293", new object[] { i_iweFilePath, CDtBrowserErrorCodeManager.Instance.GetProperty("031") });
                                return resultData;
                            }
                        }

                        // An input-file error with an empty list, or with a first entry that is
                        // not one of the three results checked above, falls through to this
                        // generic error message.
                        resultData.Result = DtResultType.Error;
                        resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0285", new object[] { i_iweFilePath, CDtBrowserErrorCodeManager.Instance.GetProperty("001") });
                    }
                    else if (DtMakeFileResult.Cancel.Equals(pdfResult.MakeResult))
                    {
                        // A cancelled conversion ends as Warning with no error message.
                        resultData.Result = DtResultType.Warning;
                        return resultData;
                    }
                    else
                    {
                        // Any other MakePdf result gives a generic error message that does not
                        // name the file.
                        resultData.Result = DtResultType.Error;
                        resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("051") });
                        return resultData;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and turned into an Error result instead of being
                // rethrown to the caller.
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0285", new object[] { i_iweFilePath, CDtBrowserErrorCodeManager.Instance.GetProperty("011") });
            }
            finally
            {
                // The end log records the final Result for every path through the method,
                // including the early returns.
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", new object[] { resultData.Result });
            }

            // On success Result is left as the constructor set it, and DetailData holds the PDF
            // path.
            return resultData;
        }

        /// <summary>
        /// 拡張子を除いたファイル名をチェックする
        /// </summary>
        /// <param name="i_fileName">IWE,PDFファイル名</param>
        /// <param name="io_pdfFileNameList">PDFファイル一時保管用</param>
        /// <param name="io_iweFileNameList">IWEファイル一時保管用</param>
        /// <returns>重複するファイル名はtrue</returns>
        /// <remarks>拡張子を除くファイル名が重複する場合、後続の作成ファイルは除外する</remarks>
        public static bool CheckFileNameWithoutExtension(string i_fileName, IList<string> io_pdfFileNameList, IList<string> io_iweFileNameList)
        {
            bool isDuplicate = false;

            // An empty name or a null list returns false and leaves both lists unchanged.
            if (!string.IsNullOrEmpty(i_fileName) && io_pdfFileNameList != null && io_iweFileNameList != null)
            {
                // A PDF name is checked against the IWE list and then recorded in the PDF list;
                // after "a.iwe" has added "a" to the IWE list, "a.pdf" finds "a" there and returns
                // true.
                if (CDtBrowserCheckUtility.IsPdf(i_fileName))
                {
                    string name = Path.GetFileNameWithoutExtension(i_fileName);

                    if (io_iweFileNameList.Contains(name))
                    {
                        isDuplicate = true;
                    }

                    // Each base name is stored only once per list, even when the same name is
                    // checked again.
                    if (!io_pdfFileNameList.Contains(name))
                    {
                        io_pdfFileNameList.Add(name);
                    }
                }
                else if (CDtBrowserCheckUtility.IsIwe(i_fileName))
                {
                    // IWE names are handled the same way against the PDF list; files that are
                    // neither PDF nor IWE return false and change nothing.
                    string name = Path.GetFileNameWithoutExtension(i_fileName);

                    if (io_pdfFileNameList.Contains(name))
                    {
                        isDuplicate = true;
                    }

                    if (!io_iweFileNameList.Contains(name))
                    {
                        io_iweFileNameList.Add(name);
                    }
                }
            }

            return isDuplicate;
        }

        /// <summary>
        /// タイムアウト時の処理
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">イベントデータ</param>
        private void makePdfTimeOutHandler(object sender, CDtTimeoutEventArgs e)
        {
            try
            {
                // The handler only logs its entry and exit, and hands a null event argument to
                // CDtBrowserUtility.ValidateArgument; it does not touch the result of Convert.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);

                if (e == null)
                {
                    e = CDtBrowserUtility.ValidateArgument<CDtTimeoutEventArgs>(e, "e");
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }
    }
}
