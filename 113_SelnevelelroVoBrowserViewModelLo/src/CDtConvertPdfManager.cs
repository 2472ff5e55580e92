/*
 * Converts user PDF and TIFF settings into creation settings, runs the conversion through
 * CDtFileMaker.MakePdf, and turns its outcome into a CDtResultData holding a result type and, on
 * failure, a browser message. Converted files go into unique folders under one shared temporary
 * PDF folder. That folder can be cleared as a whole, or only for listed paths that lie beneath it.
 * One lazily created instance holds the log format strings and serves the instance methods, while
 * the static members deal only with the temp folder and the PDF/A confirmation dialog. Dialogs for
 * PDF/A confirmation, import errors and timeouts are shown through the logic view model's Agent,
 * and the user's answer comes back as a return value or is written into the timeout event
 * arguments.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Common;
using Selnevel.elroVo.CommonUI.PdfSettingDialog;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Library.UI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// CDtConvertPdfManager
    /// </summary>
    /// <remarks>
    /// pdf変換クラス
    /// </remarks>
    public sealed class CDtConvertPdfManager
    {
        #region private field

        /// <summary>
        /// Shared logger used by every method here except showPdfAConvertMessage, which logs
        /// through CDtDefines.Logger instead.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("MMC");
        /// <summary>
        /// Private, so the only instance that can exist is the one the Instance property creates.
        /// </summary>
        private CDtConvertPdfManager()
        {
        }

        #region comment format

        /// <summary>
        /// コメントフォーマット・メソッド名
        /// </summary>
        private string m_getConvertFilePathCommentFormat = "CDtDragDropUtility.GetShortFilePath FileName is {0}";

        /// <summary>
        /// コメントフォーマット・メソッド名
        /// </summary>
        private string m_convertCommentFormat = "CDtFileMaker:MakePdf {0} at {1}";

        /// <summary>
        /// コメントフォーマット・メソッド名
        /// </summary>
        private string m_convertPdfCreationSettingsCommentFormat = "CDtPdfSettingsData is {0}";

        /// <summary>
        /// コメントフォーマット・メソッド名
        /// </summary>
        private string m_convertCDtTiffCreationSettingsCommentFormat = "SetEventHandler parameter is null.";

        /// <summary>
        /// コメントフォーマット・メソッド名
        /// </summary>
        private string m_errorListParameterFormat = "ErrorList parameter is {0}";

        /// <summary>
        /// コメントフォーマット・メソッド名
        /// </summary>
        private string m_makePdfTimeOutHandlerCommentFormat = "CDtTimeoutEventArgs is {0}";

        #endregion comment format
        #endregion private field

        #region public properties

        #region Instance

        /// <summary>
        /// Gets インスタンス
        /// </summary>
        public static CDtConvertPdfManager Instance
        {
            // The instance is created on the first read of this property, and every later read
            // returns that same object from s_instance.
            get
            {
                if (null == s_instance)
                {
                    s_instance = new CDtConvertPdfManager();
                }

                return s_instance;
            }
        }

        #endregion Instance

        #endregion public properties

        #region public method

        /// <summary>
        /// 一時フォルダパスの取得
        /// </summary>
        /// <returns>一時フォルダパス</returns>
        public static string GetTransPdfUniqueFolderPath()
        {
            // Hands the shared temp PDF folder path to CDtConvertPdfUtility, which chooses the
            // folder returned here. GetConvertFilePath puts each converted file name inside this
            // folder.
            return CDtConvertPdfUtility.GetUniqueFolderPath(s_tempFolderPath);
        }

        /// <summary>
        /// 一時フォルダ内ファイルの削除
        /// </summary>
        public static void DeleteTemporaryFile()
        {
            // Removes what lies under the shared temp PDF folder through CDtConvertPdfUtility. To
            // remove only chosen folders, use DeleteSpecifiedTemporaryFolder instead.
            CDtConvertPdfUtility.DeleteSubFolder(s_tempFolderPath);
        }

        /// <summary>
        /// 一時フォルダ内ファイルの削除
        /// </summary>
        /// <param name="i_filePathList">
        /// 削除対象のフォルダのフルパスのリスト
        /// 要素の情報が不正な場合(null、空、不正な文字列、特殊文字を含む文字列)は削除処理を行わない
        /// FilePathが一時フォルダ配下でなければ削除処理は行わない
        /// 存在しないパスを指定されている場合は削除処理自体は行わない
        /// </param>
        /// <returns>なし</returns>
        public static void DeleteSpecifiedTemporaryFolder(IList<string> i_filePathList)
        {
            // Only ArgumentException is caught and logged here. Any other exception leaves the
            // method, and the finally block still writes the end log.
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // 引数確認
                if (i_filePathList == null)
                {
                    // nullなら終了
                    return;
                }

                // Collects only the entries that pass the prefix check below, so a list where
                // nothing qualifies leads to no delete call at all.
                IList<string> filePathList = new List<string>();
                // The prefix is the temp folder path joined with the platform's directory
                // separator character, a backslash on Windows. The same string is later passed to
                // DeleteSpecifiedFolder as the root folder.
                string folderPath = CDtBrowserPathUtility.ConcatSeparator(CDtConvertPdfManager.s_tempFolderPath, System.IO.Path.DirectorySeparatorChar.ToString(CultureInfo.InvariantCulture));

                // Null entries are skipped. The comparison is ordinal and ignores case, so a path
                // that differs from the temp folder only in letter case still qualifies. Duplicate
                // entries are kept as given.
                foreach (string filePath in i_filePathList)
                {
                    // 一時フォルダ配下のチェック
                    if (filePath != null && filePath.StartsWith(folderPath, StringComparison.OrdinalIgnoreCase))
                    {
                        filePathList.Add(filePath);
                    }
                }

                // An empty filtered list means there is nothing under the temp folder to delete,
                // so the utility is not called.
                if (filePathList.Count != 0)
                {
                    CDtConvertPdfUtility.DeleteSpecifiedFolder(folderPath, filePathList);
                }
            }
            catch (ArgumentException argumentEx)
            {
                s_logger.LogErrorException(argumentEx);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// PDF/A変換メッセージ表示
        /// </summary>
        /// <param name="i_pdfSettingsData">PDF設定値</param>
        /// <param name="i_logicViewModel">ロジックViewModel</param>
        /// <param name="i_ownerWindow">オーナーウィンドウ</param>
        /// <returns>処理の結果</returns>
        public static DtBrowserDialogResult ShowPdfAConvertMessage(CDtPdfSettingsData i_pdfSettingsData, CDtLogicViewModel i_logicViewModel, Window i_ownerWindow)
        {
            // ------------------------------
            // PDF/A変換処理の場合、以下の処理でダイアログを作成する
            CDtMessageData pdfAConvertAlertBrowserMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0357");
            // ------------------------------

            // 以下ロジック側で実施する処理
            return showPdfAConvertMessage(i_pdfSettingsData, i_logicViewModel, i_ownerWindow, pdfAConvertAlertBrowserMessageData);
        }

        /// <summary>
        /// PDF/A変換設定確認メッセージ表示
        /// </summary>
        /// <param name="i_pdfSettingsData">PDF設定値</param>
        /// <param name="i_logicViewModel">ロジックViewModel</param>
        /// <param name="i_ownerWindow">オーナーウィンドウ</param>
        /// <returns>処理の結果</returns>
        public static DtBrowserDialogResult ShowPdfAConvertSettingMessage(CDtPdfSettingsData i_pdfSettingsData, CDtLogicViewModel i_logicViewModel, Window i_ownerWindow)
        {
            // ------------------------------
            // PDF/A変換処理の場合、以下の処理でダイアログを作成する
            CDtMessageData messageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0385");
            // ------------------------------

            // 以下ロジック側で実施する処理
            return showPdfAConvertMessage(i_pdfSettingsData, i_logicViewModel, i_ownerWindow, messageData);
        }
        #endregion public method

        #region private method

        /// <summary>
        /// PDF/A変換確認メッセージ表示
        /// </summary>
        /// <param name="i_pdfSettingsData">PDF設定値</param>
        /// <param name="i_logicViewModel">ロジックViewModel</param>
        /// <param name="i_ownerWindow">オーナーウィンドウ</param>
        /// <param name="i_messageData">表示するメッセージ情報</param>
        /// <returns>処理の結果</returns>
        private static DtBrowserDialogResult showPdfAConvertMessage(CDtPdfSettingsData i_pdfSettingsData, CDtLogicViewModel i_logicViewModel, Window i_ownerWindow, CDtMessageData i_messageData)
        {
            try
            {
                // Every early exit below returns OK, so a null settings object or view model gives
                // the same answer as a confirmed dialog.
                CDtDefines.Logger.LogFunctionStart("CDtConvertPdfManager." + CIwLogger.GetMethodName("showPdfAConvertMessage"));

                // OK is what every early exit below returns, whether an argument is null or
                // the dialog is skipped.
                DtBrowserDialogResult returnValue = DtBrowserDialogResult.OK;

                if (null == i_pdfSettingsData)
                {
                    return returnValue;
                }

                // パラメータチェック
                if (i_logicViewModel == null)
                {
                    return returnValue;
                }

                // オーナーウィンドウが設定されていない場合はロジックスレッドのウィンドウ
                if (null == i_ownerWindow)
                {
                    // With no owner window supplied, the agent's owner window is used so that the
                    // message box still has an owner.
                    i_ownerWindow = i_logicViewModel.Agent.OwnerWindow;
                }

                // The settings are converted only to read PdfAVersion from them. Going through
                // Instance creates the singleton if it does not exist yet.
                CDtPdfCreationSettings pdfCreationSettings = Instance.ConvertPdfCreationSettings(i_pdfSettingsData);
                if (null == pdfCreationSettings)
                {
                    return returnValue;
                }

                // The confirmation is shown only for a specific PDF/A version. None
                // skips it, as does a cleared IsPDFAConvertMessage setting, and in those cases
                // OK is returned.
                if (!pdfCreationSettings.PdfAVersion.Equals(DtPdfAVersion.None))
                {
                    // PDF/Aが非表示にチェックが入っている場合ダイアログは表示しない
                    if (!pdfCreationSettings.PdfAVersion.Equals(DtPdfAVersion.None) && CDtUserSettings.SystemSettingXmlDocument.IsPDFAConvertMessage)
                    {
                        // The dialog runs through the agent, and the user's choice reaches this
                        // method only through the captured returnValue. A result other than Ok or
                        // Cancel leaves it at OK.
                        i_logicViewModel.Agent.Invoke(new Action(() =>
                        {
                            // 確認ダイアログ表示
                            CDtMessageBoxResultData result = CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, i_messageData);

                            // OKボタン
                            if (result.MessageResult.Equals(DtMessageResult.OK))
                            {
                                // If the box was ticked, the setting is turned off and saved, so
                                // later calls skip the dialog and return OK at once.
                                returnValue = DtBrowserDialogResult.OK;

                                //------------------------------
                                // PDF/A変換処理の場合、チェックステータスを反映する
                                if (result.CheckBoxResult)
                                {
                                    // The flag is cleared in memory before the save is attempted.
                                    // If the save throws CDtBrowserXmlSaveException, the in-memory
                                    // value stays false, and later calls still skip the dialog
                                    // while that value lasts.
                                    CDtUserSettings.SystemSettingXmlDocument.IsPDFAConvertMessage = false;

                                    // システムにセットする
                                    try
                                    {
                                        // クライアント上のXMLドキュメントを保存
                                        CDtUserSettings.SaveSystemSettingSettingFile();
                                    }
                                    catch (CDtBrowserXmlSaveException)
                                    {
                                        // ログは保存メソッドで出力しているので、ここでは何もしない
                                    }
                                }
                                //------------------------------
                            }

                            // キャンセルボタン
                            if (result.MessageResult.Equals(DtMessageResult.Cancel))
                            {
                                // Cancel is the only dialog result that makes this method return
                                // anything other than OK.
                                returnValue = DtBrowserDialogResult.Cancel;
                            }
                        }));
                    }
                }

                // After the agent call, returnValue is Cancel only if the user pressed Cancel; in
                // every other case it is OK.
                return returnValue;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtConvertPdfManager." + CIwLogger.GetMethodName("showPdfAConvertMessage"));
            }
        }

        /// <summary>
        /// ConvertFilePath取得
        /// </summary>
        /// <param name="i_sourceFilePath">パス</param>
        /// <param name="i_viewItemInfo">viewModel</param>
        /// <returns>ConvertFilePath</returns>
        public string GetConvertFilePath(string i_sourceFilePath, IDtViewItemInfo i_viewItemInfo)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                string converFileName = null;

                // Fax items get their name from CDtFaxLibPdfManager, built from
                // DisplayFileLeafName, and i_sourceFilePath is not used for them at all.
                CDtFaxItemWrapper faxItemWrapper = i_viewItemInfo as CDtFaxItemWrapper;
                if (null != faxItemWrapper)
                {
                    // FAX新規作成の場合表示ファイル名を取得
                    converFileName = CDtFaxLibPdfManager.Instance.CreateFileName(faxItemWrapper.DisplayFileLeafName);
                }
                else
                {
                    // 指定されたパスからファイル名(拡張子なし)を取得し、PDFの拡張子を付与
                    converFileName = Path.GetFileNameWithoutExtension(i_sourceFilePath) + ".pdf";
                }

                // Logs the chosen name at level 15. The name is then combined with a path from
                // GetTransPdfUniqueFolderPath and shortened by GetShortFilePath so that the result
                // fits CDtConvertPdfUtility.FILE_PATH_MAX_LENGTH.
                s_logger.LogComment(15, m_getConvertFilePathCommentFormat, converFileName, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // 最大文字数を超えている場合には、縮める
                return CDtDragDropUtility.GetShortFilePath(CDtConvertPdfManager.GetTransPdfUniqueFolderPath(), converFileName, CDtConvertPdfUtility.FILE_PATH_MAX_LENGTH);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// PDF変換処理
        /// </summary>
        /// <param name="i_tagetFile">保存ファイル名</param>
        /// <param name="i_sourceFileList">変換元ファイルリスト</param>
        /// <param name="i_pdfCreationSettings">PDF変換時のパラメータ</param>
        /// <param name="i_tiffCreationSettings">TIFF変換時のパラメータ</param>
        /// <param name="i_OCRLanguage">OCR実行時の変換ヶ国情報（OCRオプションなしの時はNULL）</param>
        /// <param name="i_isOrientationCorrection">文字方向補正するかどうかのフラグ</param>
        /// <param name="i_isSkewCorrection">傾き補正かどうかのフラグ</param>
        /// <param name="i_timeOutEventArgs">タイムアウト時の処理</param>
        /// <param name="i_progressChangedArgs">進捗状況</param>
        /// <param name="i_cancellationToken">キャンセル判定情報</param>
        /// <returns>処理結果予定ステータス</returns>
        public CDtResultData Convert(
            string i_tagetFile,
            string[] i_sourceFileList,
            CDtPdfCreationSettings i_pdfCreationSettings,
            CDtTiffCreationSettings i_tiffCreationSettings,
            IList<DtOCRLanguage> i_OCRLanguage,
            bool i_isOrientationCorrection,
            bool i_isSkewCorrection,
            EventHandler<CDtTimeoutEventArgs> i_timeOutEventArgs,
            EventHandler<CDtProgressChangedArgs> i_progressChangedArgs,
            CancellationToken i_cancellationToken)
        {
            //--------------------
            // 返却値を生成
            CDtResultData returnResultData = new CDtResultData();

            // Every exit returns this same returnResultData object, early returns included, so the
            // end log in the finally block shows the Result that was actually returned.
            try
            {
                // 開始ログ
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // m_convertCommentFormat
                s_logger.LogComment(15, m_convertCommentFormat, i_tagetFile, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // パラメータの生成
                CDtMakePdfSettings param = null;

                // OCRのみ
                if (i_OCRLanguage != null && 0 < i_OCRLanguage.Count
                    && i_progressChangedArgs != null
                    && i_tiffCreationSettings != null)
                {
                    // The OCR branch is taken only when the OCR language list has at least one
                    // entry and both the progress handler and the TIFF settings are non-null. Only
                    // this constructor receives the progress handler. The languages and the
                    // orientation and skew flags are passed on only here.
                    param = new CDtMakePdfSettings(
                    i_tagetFile,
                    i_sourceFileList,
                    i_timeOutEventArgs,
                    i_progressChangedArgs,
                    i_cancellationToken);

                    // 画像PDF設定
                    param.ImagePdfCreationSettings = new CDtImagePdfCreationSettings(
                        i_tiffCreationSettings.ColorMode,
                        i_tiffCreationSettings.Resolution,
                        i_tiffCreationSettings.IsDrawAnnotation,
                        i_OCRLanguage,
                        i_isOrientationCorrection,
                        i_isSkewCorrection);
                }
                else
                {
                    // In every other case, the progress handler, OCR languages and correction
                    // flags are dropped even if some were supplied. For example, OCR languages
                    // with a null progress handler produce a plain image PDF setup with no OCR.
                    param = new CDtMakePdfSettings(
                    i_tagetFile,
                    i_sourceFileList,
                    i_timeOutEventArgs,
                    i_cancellationToken);

                    // 画像PDF設定(型変換のためインスタンス生成有無の確認後代入)
                    if (i_tiffCreationSettings != null)
                    {
                        // Without TIFF settings, ImagePdfCreationSettings is left unset on param.
                        param.ImagePdfCreationSettings = new CDtImagePdfCreationSettings(
                            i_tiffCreationSettings.ColorMode,
                            i_tiffCreationSettings.Resolution,
                            i_tiffCreationSettings.IsDrawAnnotation);
                    }
                }

                // 注釈作成者名
                param.AnnotaionAuthorName = CDtAnnotationSystemSettingsManager.GetAnnotationAuthorName();

                // PDF変換設定
                param.PdfCreationSettings = i_pdfCreationSettings;

                // 大判縮小印刷対応
                param.ReduceLargePaperSize = CDtLogicViewModelUtility.GetReduceLargePaperSize();

                CDtMakePdfResult returnValue = null;

                // Only CDtPdfAException is handled here, and any other exception from MakePdf
                // leaves this method. LogPerformanceEnd runs only when MakePdf returns normally.
                try
                {
                    s_logger.LogPerformanceStart("MakePdf");
                    returnValue = CDtFileMaker.MakePdf(param);
                    s_logger.LogPerformanceEnd("MakePdf");
                }
                catch (DocumentModel.Common.Exceptions.CDtPdfAException pdfAException)
                {
                    s_logger.LogErrorException(pdfAException);
                    returnResultData.Result = DtResultType.Abort;
                    // The PDF/A error codes are joined into one string by ErrorCodesToString and
                    // passed to message MG_FLV_0341. The result is Abort, and the method returns
                    // before DetailData is set.
                    string errorCodeString = pdfAException.PdfAErrorInfo.ErrorCodesToString();

                    // ダイアログ
                    returnResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0341", errorCodeString);
                    return returnResultData;
                }

                // エラーファイル情報
                returnResultData.DetailData = returnValue.ErrorInputFiles;

                // 戻り値の変換
                if (DtMakeFileResult.Success.Equals(returnValue.MakeResult))
                {
                    // 正常終了
                }
                else if (DtMakeFileResult.ERROR_INPUTFILE.Equals(returnValue.MakeResult))
                {
                    // Only the first entry of ErrorInputFiles decides the outcome. The other
                    // entries reach the caller only through DetailData, which was set just above.
                    if (returnValue.ErrorInputFiles.Count > 0)
                    {
                        if (DtImportResult.CANCELED.Equals(returnValue.ErrorInputFiles[0].Result))
                        {
                            // An import that was canceled counts as a user cancel, not a failure,
                            // so no error message is attached.
                            returnResultData.Result = DtResultType.Cancel;
                            return returnResultData;
                        }
                        else if (DtImportResult.EmptyFile.Equals(returnValue.ErrorInputFiles[0].Result))
                        {
                            returnResultData.Result = DtResultType.Abort;
                            // The error code key is "2" followed by the result's integer value as
                            // two digits; an enum value of 7, for example, gives "207".
                            // CDtBrowserErrorCodeManager looks up that key for message
                            // MG_FLV_0105.
                            returnResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0105", CDtBrowserErrorCodeManager.Instance.GetProperty("2" + CDtBrowserConvertUtility.ParseToString("{0:D2}", (int)returnValue.ErrorInputFiles[0].Result)));
                            return returnResultData;
                        }
                        else if (DtImportResult.ExistSoftLockFile.Equals(returnValue.ErrorInputFiles[0].Result))
                        {
                            // Unlike the empty-file case, a soft-lock file also sets ErrorType to
                            // Error. It builds its code key the same way, for message MG_FLV_0106.
                            returnResultData.Result = DtResultType.Abort;
                            returnResultData.ErrorType = DtResultErrorType.Error;
                            returnResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0106", CDtBrowserErrorCodeManager.Instance.GetProperty("2" + CDtBrowserConvertUtility.ParseToString("{0:D2}", (int)returnValue.ErrorInputFiles[0].Result)));
                            return returnResultData;
                        }
                    }
                    else
                    {
                        // ERROR_INPUTFILE with an empty error list gives Abort, with message
                        // MG_FLV_0177 and code key 041.
                        returnResultData.Result = DtResultType.Abort;
                        returnResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0177", CDtBrowserErrorCodeManager.Instance.GetProperty("041"));
                        return returnResultData;
                    }
                }
                else if (DtMakeFileResult.Cancel.Equals(returnValue.MakeResult))
                {
                    // A cancel reported by MakePdf itself gives Cancel with no message.
                    returnResultData.Result = DtResultType.Cancel;
                    return returnResultData;
                }
                else
                {
                    // Any MakeResult other than Success, ERROR_INPUTFILE or Cancel gives Abort,
                    // with message MG_FLV_0019 and code key 051.
                    returnResultData.Result = DtResultType.Abort;
                    returnResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("051"));
                    return returnResultData;
                }
            }
            finally
            {
                // 終了ログ
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", returnResultData.Result);
            }

            // This is reached on Success, and on ERROR_INPUTFILE when the first entry is none of
            // CANCELED, EmptyFile or ExistSoftLockFile. In both cases Result keeps whatever value
            // the new CDtResultData was created with, and only DetailData has been filled in.
            return returnResultData;
        }

        #region PDF設定値変換処理

        /// <summary>
        /// PDF設定値変換処理
        /// </summary>
        /// <param name="i_data">PDF設定値</param>
        /// <returns>PDF設定値変換後</returns>
        public CDtPdfCreationSettings ConvertPdfCreationSettings(CDtPdfSettingsData i_data)
        {
            // 返却用
            CDtPdfCreationSettings result = null;

            try
            {
                // 開始ログ
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // A null input returns null without writing the settings log comment. Otherwise a
                // fresh CDtPdfCreationSettings is filled in from the input.
                if (null != i_data)
                {
                    // m_convertPdfCreationSettingsCommentFormat
                    s_logger.LogComment(15, m_convertPdfCreationSettingsCommentFormat, i_data, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                    result = new CDtPdfCreationSettings();

                    // Only FavorFileSize and FavorImageQuality map to compression objects; any
                    // other selection leaves CompressionSettings null.
                    if (DtPdfCompressionSettings.FavorFileSize == i_data.SelectedCompressionSettings)
                    {
                        // ファイルサイズ優先
                        result.CompressionSettings = CDtPdfCompressionSettings.FavorFileSize;
                    }
                    else if (DtPdfCompressionSettings.FavorImageQuality == i_data.SelectedCompressionSettings)
                    {
                        // 画質優先
                        result.CompressionSettings = CDtPdfCompressionSettings.FavorImageQuality;
                    }
                    else
                    {
                        // 設定しない
                        result.CompressionSettings = null;
                    }

                    // 高速Web表示
                    result.IsLinearized = i_data.IsLinearized;

                    // フォント埋め込み
                    result.IsUnembeddedFont = i_data.IsUnembeddedFont;

                    // PDF/A変換
                    result.PdfAVersion = i_data.ConvertPdfAVersion;

                    // PDFパスワード設定
                    if (i_data.RequirePassword)
                    {
                        // A password object is created only when RequirePassword is set. The user
                        // password is copied only if an open password is required. The permissions
                        // and owner password are copied only if an edit password is required. With
                        // only the open password required, for example, UserPassword is set and
                        // the permissions keep the new object's defaults.
                        result.PasswordSettings = new CDtPdfPasswordSettings();

                        // 暗号化方式
                        result.PasswordSettings.EncryptionLevel = i_data.SelectedCompatibility;

                        // ドキュメントを開くパスワードを要求する
                        if (i_data.RequireOpenDocumentPassword)
                        {
                            // ユーザパスワード
                            result.PasswordSettings.UserPassword = i_data.OpenDocumentPassword;
                        }

                        // ドキュメントの編集パスワードを要求する
                        if (i_data.RequireEditDocumentPassword)
                        {
                            // 印刷の許可
                            result.PasswordSettings.PrintPermission = i_data.SelectedPrintingAllowed;

                            // ドキュメントの変更
                            result.PasswordSettings.EditPermission = i_data.SelectedChangeAllowed;

                            // コンテンツのコピー
                            result.PasswordSettings.ContentsCopyPermission = i_data.SelectedCopyContents;

                            // マスターパスワード
                            result.PasswordSettings.OwnerPassword = i_data.EditDocumentPassword;
                        }
                    }
                }
            }
            finally
            {
                // 終了ログ
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }

            // Returns null only when i_data was null.
            return result;
        }

        #endregion PDF設定値変換処理

        #region TIFF設定値変換処理

        /// <summary>
        /// TIFF設定値変換処理
        /// </summary>
        /// <param name="i_data">TIFF設定値</param>
        /// <returns>TIFF設定値変換後</returns>
        public CDtTiffCreationSettings ConvertCDtTiffCreationSettings(CDtTiffSettingsData i_data)
        {
            // 返却用
            CDtTiffCreationSettings result = null;

            try
            {
                // 開始ログ
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // A null input returns null, and nothing is logged apart from the start and end
                // entries.
                if (null != i_data)
                {
                    // m_convertCDtTiffCreationSettingsCommentFormat
                    s_logger.LogComment(15, m_convertCDtTiffCreationSettingsCommentFormat, i_data, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                    result = new CDtTiffCreationSettings();

                    // 選択した「色」
                    result.ColorMode = i_data.SelectedColorSetting;

                    // 選択した「圧縮タイプ」
                    result.Compression = i_data.SelectedCompressionSetting;

                    // 解像度
                    result.Resolution = System.Convert.ToDouble(i_data.SelectedResolutionSetting, CultureInfo.InvariantCulture);

                    // 付加情報変換
                    result.IsDrawAnnotation = i_data.IsDrawAnnotation;
                }
            }
            finally
            {
                // 終了ログ
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }

            return result;
        }

        #endregion TIFF設定値変換処理

        #region エラーファイルの確認

        /// <summary>
        /// エラーファイルの確認
        /// </summary>
        /// <param name="i_errorList">エラーファイルの結果</param>
        /// <param name="i_copyDialog">ウィンドウ</param>
        /// <param name="i_logicViewModel">論理ビューモデル</param>
        /// <param name="i_showMessageBoxDelegate">メッセージボックス表示デリゲート</param>
        /// <returns>エラー確認内容</returns>
        public bool CheckConvertError(
            Collection<CDtImportFile> i_errorList,
            Window i_copyDialog,
            CDtLogicViewModel i_logicViewModel,
            ShowMessageBoxDelegate i_showMessageBoxDelegate)
        {
            // Messages are shown through the caller's delegate, which Agent.Invoke runs at Normal
            // priority with i_copyDialog as the owner.
            try
            {
                // 開始ログ
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // パラメータの確認
                if (i_errorList == null)
                {
                    // ArgumentNullException
                    i_errorList = CDtBrowserUtility.ValidateArgument<Collection<CDtImportFile>>(i_errorList, "i_errorList");
                }

                // パラメータの確認
                if (i_logicViewModel == null)
                {
                    // ArgumentNullException
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }

                // m_errorListParameterFormat
                s_logger.LogComment(15, m_errorListParameterFormat, i_errorList, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                //------------------------------
                // 中断・トレース以外の結果が含まれる場合は以降処理を行わない
                foreach (CDtImportFile data in i_errorList)
                {
                    // 正常系
                    if (data.Result != DtImportResult.Suspend
                        && data.Result != DtImportResult.TraceError
                        && data.Result != DtImportResult.TraceWarning)
                    {
                        // Any entry outside Suspend, TraceError and TraceWarning ends the method
                        // with true at once, before any message is shown. For example,
                        // [TraceWarning, Success] returns true and shows no dialog.
                        return true;
                    }
                }
                //------------------------------

                bool existNormal = false;
                // These flags, with existNormal for Suspend, make each result kind produce at most
                // one message. Messages appear in the order their kinds first occur in the list.
                // An empty list passes both loops untouched and returns false with no message.
                bool existTraceError = false;
                bool existTraceWarning = false;

                // エラー確認処理
                foreach (CDtImportFile data in i_errorList)
                {
                    // 結果の種類ごとに一度だけメッセージを表示
                    if (data.Result == DtImportResult.Suspend && !existNormal)
                    {
                        // 中断時
                        i_logicViewModel.Agent.Invoke(DispatcherPriority.Normal, i_showMessageBoxDelegate, i_copyDialog, CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0176"));
                        existNormal = true;
                    }
                    else if (data.Result == DtImportResult.TraceError && !existTraceError)
                    {
                        // The trace error and trace warning messages build their code key the same
                        // way Convert does: "2" followed by the result's two-digit value.
                        i_logicViewModel.Agent.Invoke(DispatcherPriority.Normal, i_showMessageBoxDelegate, i_copyDialog, CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0233", CDtBrowserErrorCodeManager.Instance.GetProperty("2" + CDtBrowserConvertUtility.ParseToString("{0:D2}", (int)data.Result))));
                        existTraceError = true;
                    }
                    else if (data.Result == DtImportResult.TraceWarning && !existTraceWarning)
                    {
                        i_logicViewModel.Agent.Invoke(DispatcherPriority.Normal, i_showMessageBoxDelegate, i_copyDialog, CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0234", CDtBrowserErrorCodeManager.Instance.GetProperty("2" + CDtBrowserConvertUtility.ParseToString("{0:D2}", (int)data.Result))));
                        existTraceWarning = true;
                    }
                }

                // 正常取り込み後処理
                return false;
            }
            finally
            {
                // 終了ログ
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion エラーファイルの確認

        #region 変換タイムアウト時の処理

        /// <summary>
        ///  変換タイムアウト時の処理
        /// </summary>
        /// <param name="i_logicViewModel">論理ビューモデル</param>
        /// <param name="i_copyDialog">ウィンドウ</param>
        /// <param name="i_e">取得したファイルの内容</param>
        public void MakePdfTimeOutHandler(CDtLogicViewModel i_logicViewModel, Window i_copyDialog, CDtTimeoutEventArgs i_e)
        {
            try
            {
                // 開始ログ
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // パラメータの確認
                if (i_e == null)
                {
                    // ArgumentNullException
                    i_e = CDtBrowserUtility.ValidateArgument<CDtTimeoutEventArgs>(i_e, "i_e");
                }

                // パラメータの確認
                if (i_logicViewModel == null)
                {
                    // ArgumentNullException
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }

                // m_makePdfTimeOutHandlerCommentFormat
                s_logger.LogComment(15, m_makePdfTimeOutHandlerCommentFormat, i_e, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Wraps CDtBrowserMessageBoxHelper.ShowMessageBox in a delegate so that the agent
                // can invoke it with i_copyDialog and the message.
                ShowMessageBoxDelegate showMessageBoxDelegate = CDtBrowserMessageBoxHelper.ShowMessageBox;

                // The object returned by Agent.Invoke is cast to the message box result. The
                // message is MG_FLV_0112 with code key 081.
                CDtMessageBoxResultData messageBoxResult = (CDtMessageBoxResultData)i_logicViewModel.Agent.Invoke(DispatcherPriority.Normal, showMessageBoxDelegate, i_copyDialog, CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0112", CDtBrowserErrorCodeManager.Instance.GetProperty("081")));

                // 継続
                if (DtMessageResult.Ignore.Equals(messageBoxResult.MessageResult))
                {
                    // Only Ignore lets the conversion continue; any other result writes Cancel
                    // into the event arguments. Whoever raised the timeout reads
                    // TimeoutPostProcessing from these arguments.
                    i_e.TimeoutPostProcessing = DtTimeoutPostProcessing.Continue;
                }
                else
                {
                    i_e.TimeoutPostProcessing = DtTimeoutPostProcessing.Cancel;
                }
            }
            finally
            {
                // 終了ログ
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion 変換タイムアウト時の処理

        #endregion private method

        #region private field

        /// <summary>
        /// CDtConvertPdfManagerクラスのインスタンス
        /// </summary>
        private static CDtConvertPdfManager s_instance = null;

        /// <summary>
        /// 一時フォルダパス
        /// </summary>
        private static readonly string s_tempFolderPath = CDtBrowserDataFileConstants.LOCAL_TEMPORARY_FOLDER_PATH + CDtBrowserDataFileConstants.DOWNLOAD_TEMP_PDF_FOLDERNAME;

        #endregion private field
    }
}
