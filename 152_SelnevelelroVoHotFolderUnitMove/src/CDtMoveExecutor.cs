/*
 * Moves a document file and its metadata file from a source location to a destination folder or
 * file, reporting the outcome in a CDtExecuteResult. Execute first has validateDestinationPath
 * work out the source and destination paths of both files. It then copies the document, rewrites
 * the source metadata if the copy landed under a different name, and copies the metadata. Only
 * after both copies succeed does it delete the two source files and the directory between them. A
 * failed metadata update or metadata copy deletes the copied document and its relative directory
 * again, and confirmDeleteResult turns failed source deletions into NG. The caller's
 * CDtExecuteMetaData is changed along the way (DestinationFilePath, DocumentRelativePath,
 * MetaDataFilePath, MetaDataInfo) and is returned as ExecutingMetaData.
 */
using System;
using System.IO;
using System.Threading;
using System.Reflection;
using System.Security;
using System.Runtime.CompilerServices;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.HotFolder.Unit;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.HotFolder.Unit.Move
{
    /// <summary>
    /// Move実行処理
    /// </summary>
    public class CDtMoveExecutor : IDtExecutor
    {
        /// <summary>
        /// ロガーインスタンス
        /// </summary>
        internal static CIwLogger s_logger = CIwLogManager.GetLogger("H01");

        /// <summary>
        /// Move処理の実行
        /// </summary>
        /// <param name="i_executeMetaData">メタデータ情報</param>
        /// <param name="i_mode">実行モード</param>
        /// <returns>実行結果</returns>
        [SecurityCritical]
        public CDtExecuteResult Execute(CDtExecuteMetaData i_executeMetaData, ExecuteTypes i_mode)
        {
            // G01:処理開始ログ出力
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, "");

            // リターン値
            CDtExecuteResult executeResult = null;

            // ファイルを複製した結果
            CDtResult copyFileResult1 = null;
            CDtResult copyFileResult2 = null;

            // 複製元のドキュメントファイルパス
            string docSourcePath = null;
            // 複製先のドキュメントファイルパス
            string docDestinationPath = null;
            // 複製元のメタデータファイルパス
            string metaSourcePath = null;
            // 複製先のメタデータファイルパス
            string metaDestinationPath = null;

            // The result object is created before the null check, so even a null argument yields a
            // non-null NG result; that early return sets no ExecutingMetaData and writes no end
            // log.
            executeResult = new CDtExecuteResult();

            // i_executeMetaDataがnullの場合
            if (i_executeMetaData == null)
            {
                // 実行結果に異常終了を設定
                executeResult.Result = ResultKinds.NG;
                // メソッドを終了
                return executeResult;
            }

            // 実行結果に通常終了を設定
            executeResult.Result = ResultKinds.OK;

            // 移動先パス検証結果 
            CDtMoveValidationResult validateResult = validateDestinationPath(i_executeMetaData);
            // 異常終了したら
            if (validateResult.Result.Result == ResultKinds.NG)
            {
                // 実行結果に異常終了を設定
                executeResult.Result = ResultKinds.NG;
                // エラー情報の取得
                foreach (CDtErrorInfo errInfo in validateResult.Result.ErrorInfoCollection)
                {
                    // The last argument to convertErrorCode marks the stage that failed: '1' here
                    // and for the document copy, '2' for the metadata copy, '3' for a failed
                    // rollback deletion, and '4' and '5' for leftover source deletions.
                    string code = CDtHotFolderUnitUtility.convertErrorCode(errInfo.Code, 8, '1');
                    string str = "Failed coping a document file.  " + errInfo.ErrorString;
                    // The foreach variable's members are assigned, which C# allows only for a
                    // reference type, so the same entry object held by the validation result also
                    // gets the converted code and prefixed text.
                    errInfo.Code = code;
                    errInfo.ErrorString = str;
                    executeResult.AddToErrorInfoCollection(errInfo);
                    s_logger.LogComment(CIwLogLevel.LL_RELEASE, "Error Message=[{0}]", str);
                }

                // 実行パラメータを実行結果に設定
                executeResult.ExecutingMetaData = i_executeMetaData;
                // Nothing has been copied yet, so this return needs no rollback.
                return executeResult;
            }

            // metaDestinationPath has two uses: it is the target of the metadata copy, and on
            // rollback it is the base from which the relative directory created for the document
            // is found.
            metaSourcePath = validateResult.MetaDataSourcePath;
            metaDestinationPath = validateResult.MetaDataDestinationPath;

            // docDestinationPath is the intended target, while the copy helper reports the path it
            // actually wrote in ResultPath; the later isPathChanged checks compare the two.
            docSourcePath = validateResult.DocSourcePath;
            docDestinationPath = validateResult.DocDestinationPath;


            // ドキュメントファイルのコピー処理(コピー先パスの取得)
            copyFileResult1 = CDtHotFolderUnitUtility.ExecuteCopyFile(docSourcePath, docDestinationPath);
            // ドキュメントファイルのコピーが正常終了してなかったら
            if (copyFileResult1.Result == ResultKinds.NG)
            {
                // 実行結果に異常終了を設定
                executeResult.Result = ResultKinds.NG;

                // ドキュメントファイルのコピー結果のエラー情報をまとめる
                foreach (CDtErrorInfo errInfo in copyFileResult1.ErrorInfoCollection)
                {
                    // Same in-place conversion as for a validation failure, with stage '1'.
                    string code = CDtHotFolderUnitUtility.convertErrorCode(errInfo.Code, 8, '1');
                    string str = "Failed coping a document file.  " + errInfo.ErrorString;
                    errInfo.Code = code;
                    errInfo.ErrorString = str;
                    executeResult.AddToErrorInfoCollection(errInfo);
                    s_logger.LogComment(CIwLogLevel.LL_RELEASE, "Error Message=[{0}]", str);
                }

                // 実行パラメータを実行結果に設定
                executeResult.ExecutingMetaData = i_executeMetaData;
                // The document copy failed, so there is nothing at the destination to roll back.
                return executeResult;
            }

            // 取得したパスをメタデータのドキュメントファイルパスに設定
            i_executeMetaData.DestinationFilePath = copyFileResult1.ResultPath;

            // 更新前の文書相対パス
            string originalRelativePath = i_executeMetaData.DocumentRelativePath;

            // メタデータファイルを更新する
            if (isPathChanged(copyFileResult1.ResultPath, docDestinationPath))
            {
                // MetaDataFilePath still names the source metadata file here, so the source file
                // itself is rewritten, and the metadata copy made afterwards carries the new
                // document name; e.g. a copy aimed at D:\out\a.pdf that lands as D:\out\a_1.pdf
                // makes isPathChanged true.
                CDtResult updateResult = updateMetaDataFile(i_executeMetaData);
                // The document copy exists but the metadata could not be made to match it, so the
                // copy and its relative directory under metaDestinationPath are removed before
                // returning; the results of those removals are not checked.
                if (updateResult.Result == ResultKinds.NG)
                {
                    // ドキュメントファイルのコピーのロールバック
                    CDtHotFolderUnitUtility.ExecuteDeleteFile(copyFileResult1.ResultPath);
                    // メタデータのディレクトリの削除
                    deleteRelativeDirectory(metaDestinationPath, copyFileResult1.ResultPath);

                    // 実行結果に異常終了を設定
                    executeResult.Result = ResultKinds.NG;

                    // メタデータファイルの更新結果のエラー情報をまとめる
                    foreach (CDtErrorInfo errInfo in updateResult.ErrorInfoCollection)
                    {
                        // Update errors are passed on with their own codes and texts, without the
                        // stage conversion used in the other failure branches.
                        executeResult.AddToErrorInfoCollection(errInfo);
                    }

                    // 実行パラメータを実行結果に設定
                    executeResult.ExecutingMetaData = i_executeMetaData;
                    return executeResult;
                }
            }

            // メタデータファイルのコピー処理
            copyFileResult2 = CDtHotFolderUnitUtility.ExecuteCopyFile(metaSourcePath, metaDestinationPath);
            // メタデータファイルのコピーが正常終了してなかったら
            if (copyFileResult2.Result == ResultKinds.NG)
            {
                // ドキュメントファイルのコピーのロールバック
                CDtResult delResult = CDtHotFolderUnitUtility.ExecuteDeleteFile(copyFileResult1.ResultPath);

                // 複製元メタデータファイルの文書パスを元に戻す
                if (isPathChanged(copyFileResult1.ResultPath, docDestinationPath))
                {
                    // Undoes the earlier metadata update: with the relative path restored and
                    // DestinationFilePath pointed at the original file name, updateMetaDataFile
                    // replaces that name by itself and so writes the original DocumentPath and
                    // DocumentName back into the source metadata; its result is not checked.
                    i_executeMetaData.DocumentRelativePath = originalRelativePath;
                    i_executeMetaData.DestinationFilePath = Path.Combine(Path.GetDirectoryName(copyFileResult1.ResultPath), Path.GetFileName(originalRelativePath));
                    updateMetaDataFile(i_executeMetaData);
                    // DestinationFilePath is set back to the path the copy reported, the one the
                    // deletion above targeted, so the returned ExecutingMetaData still shows it.
                    i_executeMetaData.DestinationFilePath = copyFileResult1.ResultPath;
                }

                // メタデータのディレクトリの削除
                deleteRelativeDirectory(metaDestinationPath, copyFileResult1.ResultPath);

                // ロールバック結果
                if (delResult.Result == ResultKinds.NG)
                {
                    // 実行結果に異常終了を設定
                    executeResult.Result = ResultKinds.NG;
                    // ロールバックしたLocalFileのエラー情報をまとめる
                    foreach (CDtErrorInfo errInfo in delResult.ErrorInfoCollection)
                    {
                        // If deleting the copied document failed, only those deletion errors are
                        // reported, with stage '3'; the metadata copy errors are not added in this
                        // branch.
                        string code = CDtHotFolderUnitUtility.convertErrorCode(errInfo.Code, 8, '3');
                        string str = "Failed both coping a meta file and deleting a document faile at rollback.  " + errInfo.ErrorString;
                        errInfo.Code = code;
                        errInfo.ErrorString = str;
                        executeResult.AddToErrorInfoCollection(errInfo);
                        s_logger.LogComment(CIwLogLevel.LL_RELEASE, "Error Message=[{0}]", str);
                    }
                    // 実行パラメータを実行結果に設定
                    executeResult.ExecutingMetaData = i_executeMetaData;
                }
                else
                {
                    // 実行結果に異常終了を設定
                    executeResult.Result = ResultKinds.NG;

                    // メタデータファイルのコピー結果のエラー情報をまとめる
                    foreach (CDtErrorInfo errInfo in copyFileResult2.ErrorInfoCollection)
                    {
                        // The document copy was removed, so the metadata copy errors are reported
                        // with stage '2'.
                        string code = CDtHotFolderUnitUtility.convertErrorCode(errInfo.Code, 8, '2');
                        string str = "Failed coping a meta file.  " + errInfo.ErrorString;
                        errInfo.Code = code;
                        errInfo.ErrorString = str;
                        executeResult.AddToErrorInfoCollection(errInfo);
                        s_logger.LogComment(CIwLogLevel.LL_RELEASE, "Error Message=[{0}]", str);
                    }

                    // 実行パラメータを実行結果に設定
                    executeResult.ExecutingMetaData = i_executeMetaData;
                }

                // Both branches return NG and leave the source files in place.
                return executeResult;
            }

            // 取得したパスをメタデータのメタデーファイルパスに設定
            i_executeMetaData.MetaDataFilePath = copyFileResult2.ResultPath;

            // ローカルファイルの削除
            CDtResult deleteIwcResult = null;
            // Both copies succeeded and MetaDataFilePath now names the copied metadata, so the
            // sources are deleted; both deletions are attempted even if the first fails, and their
            // results are judged together below.
            CDtResult deleteDocResult = null;
            deleteIwcResult = CDtHotFolderUnitUtility.ExecuteDeleteFile(metaSourcePath);
            deleteDocResult = CDtHotFolderUnitUtility.ExecuteDeleteFile(docSourcePath);

            // getRelativeDirectoryPath returns null when the path helper throws ArgumentException
            // or PathTooLongException, and then no directory removal is tried.
            String relativePath = getRelativeDirectoryPath(metaSourcePath, docSourcePath);
            if (!String.IsNullOrEmpty(relativePath))
            {
                // A directory that deleteDirectory reports as not removed is recorded in
                // DisposalDirectories rather than failing the move.
                if (!deleteDirectory(relativePath))
                {
                    executeResult.AddToDisposalDirectories(relativePath);
                }
            }

            CDtExecuteResult confirmResult = null;
            // A non-null return is executeResult itself, set to NG because a source deletion
            // failed; the copies at the destination are kept, so the result is NG even though both
            // files are already there.
            confirmResult = confirmDeleteResult(executeResult, i_executeMetaData, deleteIwcResult, deleteDocResult, metaSourcePath, docSourcePath);
            if (confirmResult != null)
            {
                // A deletion failure returns here, before the OK assignment and the end log below.
                return confirmResult;
            }

            // 実行結果に通常終了を設定
            executeResult.Result = ResultKinds.OK;

            // 実行結果に実行パラメータを設定
            executeResult.ExecutingMetaData = i_executeMetaData;

            // G02:処理終了ログ出力
            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, "");

            // 実行結果を返す
            return executeResult;
        }

        /// <summary>
        /// 削除結果の確認
        /// </summary>
        /// <param name="i_executeResult">実行結果</param>
        /// <param name="i_executeMetaData">実行パラメータ</param>
        /// <param name="i_deleteIwcResult">IWC削除結果</param>
        /// <param name="i_deleteDocResult">文書削除結果</param>
        /// <param name="i_metaSourcePath">IWD絶対パス</param>
        /// <param name="i_docSourcePath">文書絶対パス</param>
        /// <returns>結果</returns>
        private static CDtExecuteResult confirmDeleteResult(CDtExecuteResult i_executeResult, CDtExecuteMetaData i_executeMetaData,
                                                            CDtResult i_deleteIwcResult, CDtResult i_deleteDocResult,
                                                            String i_metaSourcePath, String i_docSourcePath)
        {
            // IWCと文書の両方削除に失敗
            if (i_deleteIwcResult.Result == ResultKinds.NG &&
                i_deleteDocResult.Result == ResultKinds.NG)
            {
                // 実行結果に異常終了を設定
                i_executeResult.Result = ResultKinds.NG;
                // IWC削除結果のエラー情報をまとめる
                foreach (CDtErrorInfo errInfo in i_deleteIwcResult.ErrorInfoCollection)
                {
                    // Both deletions failed: metadata deletion errors get stage '4', document
                    // deletion errors get stage '5', and one summary entry naming both source
                    // paths follows.
                    string code = CDtHotFolderUnitUtility.convertErrorCode(errInfo.Code, 8, '4');
                    string str = "Failed deleting the rest meta file.  " + errInfo.ErrorString;
                    errInfo.Code = code;
                    errInfo.ErrorString = str;
                    i_executeResult.AddToErrorInfoCollection(errInfo);
                    s_logger.LogComment(CIwLogLevel.LL_RELEASE, "Error Message=[{0}]", str);
                }

                // 文書削除結果のエラー情報をまとめる
                foreach (CDtErrorInfo errInfo in i_deleteDocResult.ErrorInfoCollection)
                {
                    string code = CDtHotFolderUnitUtility.convertErrorCode(errInfo.Code, 8, '5');
                    string str = "Failed deleting the rest document file.  " + errInfo.ErrorString;
                    errInfo.Code = code;
                    errInfo.ErrorString = str;
                    i_executeResult.AddToErrorInfoCollection(errInfo);
                    s_logger.LogComment(CIwLogLevel.LL_RELEASE, "Error Message=[{0}]", str);
                }

                string errorMessage = string.Format(Thread.CurrentThread.CurrentCulture, "Failed deleteing both the rest meta file and document file.  Meta Data file path:{0}  Document file path:{1}", i_metaSourcePath, i_docSourcePath);
                // Only this branch, where both deletions failed, adds the extra summary entry with
                // code 0x00000060.
                i_executeResult.AddToErrorInfoCollection(new CDtErrorInfo("0x00000060", errorMessage, ""));

                // 実行パラメータを実行結果に設定
                i_executeResult.ExecutingMetaData = i_executeMetaData;
                s_logger.LogComment(CIwLogLevel.LL_RELEASE, "Error Message=[{0}]", errorMessage);
                return i_executeResult;
            }
            else if (i_deleteIwcResult.Result == ResultKinds.NG)
            {
                // 実行結果に異常終了を設定
                i_executeResult.Result = ResultKinds.NG;

                // IWC削除結果のエラー情報をまとめる
                foreach (CDtErrorInfo errInfo in i_deleteIwcResult.ErrorInfoCollection)
                {
                    // Only the metadata deletion failed, so only its errors are added, with stage
                    // '4'.
                    string code = CDtHotFolderUnitUtility.convertErrorCode(errInfo.Code, 8, '4');
                    string str = "Failed deleting the rest meta file.  " + errInfo.ErrorString;
                    errInfo.Code = code;
                    errInfo.ErrorString = str;
                    i_executeResult.AddToErrorInfoCollection(errInfo);
                    s_logger.LogComment(CIwLogLevel.LL_RELEASE, "Error Message=[{0}]", str);
                }

                // 実行パラメータを実行結果に設定
                i_executeResult.ExecutingMetaData = i_executeMetaData;

                return i_executeResult;
            }
            else if(i_deleteDocResult.Result == ResultKinds.NG )
            {
                // 結果は異常
                i_executeResult.Result = ResultKinds.NG;
                // 文書削除の失敗時のエラー情報をまとめる
                foreach (CDtErrorInfo errInfo in i_deleteDocResult.ErrorInfoCollection)
                {
                    // Only the document deletion failed, so only its errors are added, with stage
                    // '5'.
                    string code = CDtHotFolderUnitUtility.convertErrorCode(errInfo.Code, 8, '5');
                    string str = "Failed deleting the rest document file.  " + errInfo.ErrorString;
                    errInfo.Code = code;
                    errInfo.ErrorString = str;
                    i_executeResult.AddToErrorInfoCollection(errInfo);
                    s_logger.LogComment(CIwLogLevel.LL_RELEASE, "Error Message=[{0}]", str);
                }

                // 実行パラメータを実行結果に設定
                i_executeResult.ExecutingMetaData = i_executeMetaData;

                return i_executeResult;
            }
            // null tells Execute that both deletions succeeded and it may go on to set OK.
            return null;
        }

        /// <summary>
        /// メタデータのディレクトリの削除
        /// </summary>
        /// <param name="i_basePath">削除したいディレクトリの直前までのディレクトリパス</param>
        /// <param name="i_childPath">削除したいディレクトリのパス</param>
        /// <returns>処理結果</returns>
        private static bool deleteRelativeDirectory(string i_basePath, string i_childPath)
        {
            // Finds the directory between i_basePath and i_childPath and hands it to
            // deleteDirectory; a null path from getRelativeDirectoryPath gives false, and the
            // callers in Execute ignore the return value, so a failure shows only in this log.
            bool result = deleteDirectory(getRelativeDirectoryPath(i_basePath, i_childPath));

            // ディレクトリ削除エラー
            if (!result)
            {
                // Also reached when no relative directory was found, because deleteDirectory
                // returns false for a null or empty path.
                s_logger.LogError("Failed deleting the relative directory of document file");
            }

            return result;
        }

        /// <summary>
        /// ディレクトリの削除
        /// </summary>
        /// <param name="i_directoryPath">削除対象のディレクトリ</param>
        /// <returns>処理結果</returns>
        private static bool deleteDirectory(string i_directoryPath)
        {
            bool result = false;
            // A null or empty path returns false without calling the utility, so false covers both
            // having no path and a failed deletion.
            if (!String.IsNullOrEmpty(i_directoryPath))
            {
                s_logger.LogComment(CIwLogger.LogLevel.Debug, "Delete relative directory :{0}", i_directoryPath);
                // The result is whatever DeleteDirectoryIfFileNotExist reports.
                result = CDtHotFolderUnitUtility.DeleteDirectoryIfFileNotExist(i_directoryPath);
            }
            return result;
        }

        /// <summary>
        /// 引数で受け取ったパスを比較して、小さいパスから大きいパスが始まる箇所まで切り取る
        /// </summary>
        /// <param name="i_basePath">切り取りたいディレクトリパス１</param>
        /// <param name="i_childPath">切り取りたいディレクトリパス２</param>
        /// <returns>切り取ったパス</returns>
        private static string getRelativeDirectoryPath(string i_basePath, string i_childPath)
        {
            string directoryPath = null;
            // ArgumentException (including ArgumentNullException, which derives from it) and
            // PathTooLongException are logged and swallowed, leaving directoryPath null; any other
            // exception propagates after the finally block.
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_basePath=[{0}] i_childPath=[{1}]", i_basePath, i_childPath);

                directoryPath = CDtHotFolderUnitUtility.GetRelativeDirectory(i_basePath, i_childPath);
            }
            catch (ArgumentException argumentEx)
            {
                s_logger.LogErrorException(argumentEx);
            }
            catch (PathTooLongException pathEx)
            {
                s_logger.LogErrorException(pathEx);
            }
            finally
            {
                // The end log runs on every exit, including exceptions, and records the returned
                // path, which is null after a caught failure.
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "directoryPath=[{0}]", directoryPath);
            }

            return directoryPath;

        }

        /// <summary>
        /// メタデータファイル更新処理
        /// </summary>
        /// <param name="i_executeMetaData">メタデータ情報</param>
        /// <returns>処理結果</returns>
        static private CDtResult updateMetaDataFile(CDtExecuteMetaData i_executeMetaData)
        {
            // Result is not set here; only the success branch and the catch blocks set it, so when
            // the path check fails the returned Result keeps whatever CDtResult starts with.
            CDtResult result = new CDtResult();

            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, "");

                // メタデータに保存されているパスにあるドキュメントファイルパスが絶対パスの場合のみ
                if (CDtHotFolderUnitUtility.ValidatePathAndUriFormat(i_executeMetaData.DestinationFilePath))
                {
                    // fileName and toName hold the same value; fileName becomes the metadata's
                    // DocumentName.
                    string fileName = Path.GetFileName(i_executeMetaData.DestinationFilePath);

                    string fromName = Path.GetFileName(i_executeMetaData.DocumentRelativePath);
                    string toName = Path.GetFileName(i_executeMetaData.DestinationFilePath);

                    // string.Replace swaps every occurrence of fromName, not just the last
                    // segment; e.g. relative path sub\a.pdf with DestinationFilePath
                    // D:\out\sub\a_1.pdf gives fromName a.pdf, toName a_1.pdf and sub\a_1.pdf. An
                    // empty fromName makes Replace throw ArgumentException, caught below as
                    // 0x03000078.
                    string copyRelativePath = i_executeMetaData.DocumentRelativePath.Replace(fromName, toName);

                    // メタデータファイル内の相対パスを更新
                    i_executeMetaData.DocumentRelativePath = copyRelativePath;
                    // The metadata is loaded next from MetaDataFilePath, which is the source file
                    // in both of Execute's calls because they happen before MetaDataFilePath is
                    // switched to the copy.
                    s_logger.LogComment(CIwLogLevel.LL_RELEASE, "updateMetaDataFile [{0}] -> [{1}]", fromName, toName);

                    // メタデータを取得
                    CDtMetaDataInfo metaData = CDtMetaDataUtility.LoadMetaData(i_executeMetaData.MetaDataFilePath);

                    // ドキュメントファイルのパスを設定
                    metaData.DocumentPath = copyRelativePath;
                    // ドキュメントファイル名を更新
                    metaData.DocumentName = fileName;

                    // メタデータの保存
                    CDtMetaDataUtility.SaveMetaData(metaData, DtUnSchemaCheckedItem.None);

                    // 実行パラメータにメタデータ情報を設定する
                    i_executeMetaData.MetaDataInfo = metaData;

                    // 実行パラメータに相対パスを設定する
                    i_executeMetaData.DocumentRelativePath = copyRelativePath;

                    // OK is set only after the save returns, so an exception from loading or
                    // saving leaves the NG set by the matching catch.
                    result.Result = ResultKinds.OK;
                }
                else
                {
                    // A DestinationFilePath that fails ValidatePathAndUriFormat is only logged:
                    // nothing is updated and no error entry is added.
                    s_logger.LogComment(CIwLogger.LogLevel.Debug, "DestinationFilePath={0}", i_executeMetaData.DestinationFilePath);
                }
            }
            catch (ArgumentException argumentEx)
            {
                // Each catch logs the exception and records the metadata file path and message
                // under a code chosen by exception type; ArgumentException and UriFormatException
                // share 0x03000078.
                s_logger.LogErrorException(argumentEx);

                string str = string.Format(Thread.CurrentThread.CurrentCulture, " MetaData file path:{0} Detail:{1} ", i_executeMetaData.MetaDataFilePath, argumentEx.Message);

                result.Result = ResultKinds.NG;
                result.AddToErrorInfoCollection(new CDtErrorInfo("0x03000078", str, ""));

            }
            catch (UriFormatException formattEx)
            {
                s_logger.LogErrorException(formattEx);

                string str = string.Format(Thread.CurrentThread.CurrentCulture, " MetaData file path:{0} Detail:{1} ", i_executeMetaData.MetaDataFilePath, formattEx.Message);

                result.Result = ResultKinds.NG;
                result.AddToErrorInfoCollection(new CDtErrorInfo("0x03000078", str, ""));
            }
            catch (InvalidOperationException invalidEx)
            {
                s_logger.LogErrorException(invalidEx);

                string str = string.Format(Thread.CurrentThread.CurrentCulture, " MetaData file path:{0} Detail:{1} ", i_executeMetaData.MetaDataFilePath, invalidEx.Message);

                result.Result = ResultKinds.NG;
                result.AddToErrorInfoCollection(new CDtErrorInfo("0x03000070", str, ""));
            }
            catch (DirectoryNotFoundException directoryEx)
            {
                // DirectoryNotFoundException and FileNotFoundException derive from IOException, so
                // C# requires them to be caught before the IOException handler; putting
                // IOException first would not compile.
                s_logger.LogErrorException(directoryEx);

                string str = string.Format(Thread.CurrentThread.CurrentCulture, " MetaData file path:{0} Detail:{1} ", i_executeMetaData.MetaDataFilePath, directoryEx.Message);

                result.Result = ResultKinds.NG;
                result.AddToErrorInfoCollection(new CDtErrorInfo("0x03000071", str, ""));
            }
            catch (FileNotFoundException fileEx)
            {
                s_logger.LogErrorException(fileEx);

                string str = string.Format(Thread.CurrentThread.CurrentCulture, " MetaData file path:{0} Detail:{1} ", i_executeMetaData.MetaDataFilePath, fileEx.Message);

                result.Result = ResultKinds.NG;
                result.AddToErrorInfoCollection(new CDtErrorInfo("0x03000072", str, ""));
            }
            catch (IOException ioEx)
            {
                s_logger.LogErrorException(ioEx);

                string str = string.Format(Thread.CurrentThread.CurrentCulture, " MetaData file path:{0} Detail:{1} ", i_executeMetaData.MetaDataFilePath, ioEx.Message);

                result.Result = ResultKinds.NG;
                result.AddToErrorInfoCollection(new CDtErrorInfo("0x03000073", str, ""));
            }
            catch (System.Security.SecurityException secEx)
            {
                s_logger.LogErrorException(secEx);

                string str = string.Format(Thread.CurrentThread.CurrentCulture, " MetaData file path:{0} Detail:{1} ", i_executeMetaData.MetaDataFilePath, secEx.Message);

                result.Result = ResultKinds.NG;
                result.AddToErrorInfoCollection(new CDtErrorInfo("0x03000074", str, ""));
            }
            catch (UnauthorizedAccessException unAuthEx)
            {
                s_logger.LogErrorException(unAuthEx);

                string str = string.Format(Thread.CurrentThread.CurrentCulture, " MetaData file path:{0} Detail:{1} ", i_executeMetaData.MetaDataFilePath, unAuthEx.Message);

                result.Result = ResultKinds.NG;
                result.AddToErrorInfoCollection(new CDtErrorInfo("0x03000075", str, ""));
            }
            catch (CDtMetaDataSchemaValidationException schemaValidationEx)
            {
                s_logger.LogErrorException(schemaValidationEx);

                string str = string.Format(Thread.CurrentThread.CurrentCulture, " MetaData file path:{0} Detail:{1} ", i_executeMetaData.MetaDataFilePath, schemaValidationEx.Message);

                result.Result = ResultKinds.NG;
                result.AddToErrorInfoCollection(new CDtErrorInfo("0x03000076", str, ""));
            }
            catch (CDtMetaDataSyntaxErrorException syntaxErrEx)
            {
                s_logger.LogErrorException(syntaxErrEx);

                string str = string.Format(Thread.CurrentThread.CurrentCulture, " MetaData file path:{0} Detail:{1} ", i_executeMetaData.MetaDataFilePath, syntaxErrEx.Message);

                result.Result = ResultKinds.NG;
                result.AddToErrorInfoCollection(new CDtErrorInfo("0x03000077", str, ""));
            }
            finally
            {
                // Runs on every exit, including exception types not caught above, which then reach
                // Execute.
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }

            return result;
        }

        /// <summary>
        /// パスが変化したかどうか
        /// </summary>
        /// <param name="i_path1">ドライブ付き絶対パスまたは相対パス</param>
        /// <param name="i_path2">ドライブ付き絶対パスまたは相対パス</param>
        /// <returns>処理結果</returns>
        static private bool isPathChanged(String i_path1, String i_path2)
        {
            // Returns true only when both paths are non-empty and differ ignoring case, and treats
            // an empty or null path as unchanged; e.g. C:\Out\a.pdf vs c:\out\A.PDF gives false,
            // while C:\out\a.pdf vs C:\out\a_1.pdf gives true.
            if (!string.IsNullOrEmpty(i_path1) &&
                !string.IsNullOrEmpty(i_path2))
            {
                // An ordinal case-insensitive string comparison does no path normalisation, so
                // C:\out\a.pdf and C:\out\.\a.pdf count as changed.
                if (!i_path2.Equals(i_path1, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 移動先パスの検証
        /// </summary>
        /// <param name="i_executeMetaData">メタデータ情報</param>
        /// <returns>移動先パスの検証結果</returns>
        static private CDtMoveValidationResult validateDestinationPath(CDtExecuteMetaData i_executeMetaData)
        {
            // The four paths stay null on the error branches; Execute reads them only when Result
            // is OK.
            CDtMoveValidationResult validateResult = new CDtMoveValidationResult();

            // Every path through this try that completes or is caught sets Result, so Execute can
            // read validateResult.Result.Result; exception types not handled here propagate.
            try
            {
                // G01:処理開始ログ出力
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, "");

                // 移動先のフォルダが指定されている場合
                if (i_executeMetaData.DestinationType == DtDestinationTypes.SpecifiedFolder)
                {
                    // SpecifiedFolder: the metadata keeps its file name inside the destination
                    // folder, and the document goes to DocumentRelativePath resolved against that
                    // folder by MakeAbsolutePath; the metadata target is plain string
                    // concatenation, so it depends on ValidatePathWithEndSeparator returning the
                    // folder with a trailing separator.
                    validateResult.MetaDataSourcePath = i_executeMetaData.MetaDataFilePath;
                    validateResult.MetaDataDestinationPath = CDtHotFolderUnitUtility.ValidatePathWithEndSeparator(i_executeMetaData.DestinationFolderPath) + Path.GetFileName(i_executeMetaData.MetaDataFilePath);

                    validateResult.DocSourcePath = i_executeMetaData.SourceFilePath;
                    validateResult.DocDestinationPath = CDtHotFolderUnitUtility.MakeAbsolutePath(i_executeMetaData.DestinationFolderPath, i_executeMetaData.DocumentRelativePath);
                    
                    CDtResult result = new CDtResult();
                    result.Result = ResultKinds.OK;

                    validateResult.Result = result;
                }
                // 移動先のファイルが指定されている場合
                else if (i_executeMetaData.DestinationType == DtDestinationTypes.SpecifiedFile)
                {
                    // SpecifiedFile: the document goes exactly to DestinationFilePath, and the
                    // metadata keeps its own file name in that file's directory.
                    validateResult.MetaDataSourcePath = i_executeMetaData.MetaDataFilePath;
                    validateResult.MetaDataDestinationPath = CDtHotFolderUnitUtility.ValidatePathWithEndSeparator(Path.GetDirectoryName(i_executeMetaData.DestinationFilePath)) + Path.GetFileName(i_executeMetaData.MetaDataFilePath);
                
                    validateResult.DocSourcePath = i_executeMetaData.SourceFilePath;
                    validateResult.DocDestinationPath = i_executeMetaData.DestinationFilePath;

                    CDtResult result = new CDtResult();
                    result.Result = ResultKinds.OK;

                    validateResult.Result = result;
                }
                // 移動先のファイルフォルダがどちらも指定されていない場合
                else
                {
                    //サブモジュールで異常が発生しました。要因は、不正なDtDestinationTypesが指定されていることが原因です。{移動元メタデータファイルパス:{0} 文書ファイルパス:{1} 移動先フォルダパス:{2}}
                    string str = string.Format(Thread.CurrentThread.CurrentCulture, "Failed move. Invalid DtDestinationTypes. MetaDataFilePath:{0}  DocumentRelativePath:{1}  DestinationFolderPath:{2}",
                                                                                      i_executeMetaData.MetaDataFilePath, i_executeMetaData.DocumentRelativePath, i_executeMetaData.DestinationFolderPath);

                    // Any other DestinationType is rejected with 0x00000007 before anything is
                    // copied.
                    CDtResult result = new CDtResult();
                    result.Result = ResultKinds.NG;
                    result.AddToErrorInfoCollection(new CDtErrorInfo("0x00000007", str, ""));

                    validateResult.Result = result;
                }
            }
            catch (ArgumentNullException argumentNullException)
            {
                // ArgumentNullException is caught before ArgumentException because it derives from
                // it; both map to 0x00000007, as do UriFormatException and NotSupportedException.
                s_logger.LogErrorException(argumentNullException);

                //サブモジュールで異常が発生しました。移動先 移動元のフォルダまたはファイルの指定に不正があります。{IWD絶対パス:{0} サムネールの相対パス:{1} 移動先:{2} 内部エラー:{3}}
                string str = string.Format(Thread.CurrentThread.CurrentCulture, "Failed move.  MetaDataFilePath:{0}  DocumentRelativePath:{1}  DestinationFolderPath:{2}  Detail:{3}",
                                                                                  i_executeMetaData.MetaDataFilePath, i_executeMetaData.DocumentRelativePath, i_executeMetaData.DestinationFolderPath, argumentNullException.Message);

                CDtResult result = new CDtResult();
                result.Result = ResultKinds.NG;
                result.AddToErrorInfoCollection(new CDtErrorInfo("0x00000007", str, ""));
                
                validateResult.Result = result;
            }
            catch (ArgumentException argumentException)
            {
                s_logger.LogErrorException(argumentException);

                //サブモジュールで異常が発生しました。移動先 移動元のフォルダまたはファイルの指定に不正があります。{IWD絶対パス:{0} サムネールの相対パス:{1} 移動先:{2} 内部エラー:{3}}
                string str = string.Format(Thread.CurrentThread.CurrentCulture, "Failed move.  MetaDataFilePath:{0}  DocumentRelativePath:{1}  DestinationFolderPath:{2}  Detail:{3}",
                                                                                  i_executeMetaData.MetaDataFilePath, i_executeMetaData.DocumentRelativePath, i_executeMetaData.DestinationFolderPath, argumentException.Message);

                CDtResult result = new CDtResult();
                result.Result = ResultKinds.NG;
                result.AddToErrorInfoCollection(new CDtErrorInfo("0x00000007", str, ""));

                validateResult.Result = result;
            }
            catch (UriFormatException uriFormatException)
            {
                s_logger.LogErrorException(uriFormatException);

                //サブモジュールで異常が発生しました。移動先 移動元のフォルダまたはファイルの指定に不正があります。{IWD絶対パス:{0} サムネールの相対パス:{1} 移動先:{2} 内部エラー:{3}}
                string str = string.Format(Thread.CurrentThread.CurrentCulture, "Failed move.  MetaDataFilePath:{0}  DocumentRelativePath:{1}  DestinationFolderPath:{2}  Detail:{3}",
                                                                                  i_executeMetaData.MetaDataFilePath, i_executeMetaData.DocumentRelativePath, i_executeMetaData.DestinationFolderPath, uriFormatException.Message);

                CDtResult result = new CDtResult();
                result.Result = ResultKinds.NG;
                result.AddToErrorInfoCollection(new CDtErrorInfo("0x00000007", str, ""));

                validateResult.Result = result;
            }
            catch (System.Security.SecurityException securityException)
            {
                s_logger.LogErrorException(securityException);

                //サブモジュールで異常が発生しました。アクセスするための権限がありません。{IWD絶対パス:{0} 文書ファイルの相対パス:{1} 移動先:{2} 内部エラー:{3}}
                string str = string.Format(Thread.CurrentThread.CurrentCulture, "Failed move.  MetaDataFilePath:{0}  DocumentRelativePath:{1}  DestinationFolderPath:{2}  Detail:{3}",
                                                                                  i_executeMetaData.MetaDataFilePath, i_executeMetaData.DocumentRelativePath, i_executeMetaData.DestinationFolderPath, securityException.Message);

                CDtResult result = new CDtResult();
                result.Result = ResultKinds.NG;
                // A permission failure is the only case mapped to 0x00000006.
                result.AddToErrorInfoCollection(new CDtErrorInfo("0x00000006", str, ""));

                validateResult.Result = result;
            }
            catch (PathTooLongException pathTooLongException)
            {
                s_logger.LogErrorException(pathTooLongException);

                //サブモジュールで異常が発生しました。移動トランザクションのIWD,ファイルのパスが長すぎます。{IWD絶対パス:{0} 文書ファイルの相対パス:{1} 移動先:{2} 内部エラー:{3}}
                string str = string.Format(Thread.CurrentThread.CurrentCulture, "Failed move. Path too long. MetaDataFilePath:{0}  DocumentRelativePath:{1}  DestinationFolderPath:{2}  Detail:{3}",
                                                                                  i_executeMetaData.MetaDataFilePath, i_executeMetaData.DocumentRelativePath, i_executeMetaData.DestinationFolderPath, pathTooLongException.Message);

                CDtResult result = new CDtResult();
                result.Result = ResultKinds.NG;
                // PathTooLongException gets its own code 0x0000000D; there is no IOException
                // handler here, so other IOExceptions propagate to Execute.
                result.AddToErrorInfoCollection(new CDtErrorInfo("0x0000000D", str, ""));

                validateResult.Result = result;
            }
            catch (NotSupportedException notSupportedException)
            {
                s_logger.LogErrorException(notSupportedException);

                //サブモジュールで異常が発生しました。移動先 移動元のフォルダまたはファイルの指定に不正があります。{IWD絶対パス:{0} サムネールの相対パス:{1} 移動先:{2} 内部エラー:{3}}
                string str = string.Format(Thread.CurrentThread.CurrentCulture, "Failed move.  MetaDataFilePath:{0}  DocumentRelativePath:{1}  DestinationFolderPath:{2}  Detail:{3}",
                                                                                  i_executeMetaData.MetaDataFilePath, i_executeMetaData.DocumentRelativePath, i_executeMetaData.DestinationFolderPath, notSupportedException.Message);

                CDtResult result = new CDtResult();
                result.Result = ResultKinds.NG;
                result.AddToErrorInfoCollection(new CDtErrorInfo("0x00000007", str, ""));

                validateResult.Result = result;
            }
            finally
            {
                // The end log is written on every exit, including exceptions that are not caught
                // here.
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }

            return validateResult;
        }
    }
}
