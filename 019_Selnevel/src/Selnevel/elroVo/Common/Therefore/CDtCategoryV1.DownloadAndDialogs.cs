/*
 * Wraps a Therefore category (`m_categoryID`) with download, extract and dialog operations. Most
 * methods create Therefore COM objects from fixed class IDs and run a lambda through
 * `workerManager.DoJobSync`, which hands them a `TheServer`. The lambda writes its outputs into
 * captured locals, and the method reads those locals once `DoJobSync` returns. COM failures are
 * logged with their HRESULT and mapped by `ConvertToCDtThereforeException`; when that gives null,
 * a per-call fallback `CDtThereforeException` kind is used. Each public method keeps
 * `CDtThereforeException` unchanged and wraps any other exception as `UNKNOWN_ERROR`, so callers
 * see only one exception type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;

using THEREFORELib = Therefore.API;

namespace Selnevel.elroVo.Common.Therefore
{
    internal partial class CDtCategoryV1 : CDtCategory
    {
        #region Methods
        /// <summary>
        /// Therefore ドキュメントデータ管理download (Export TheDocument.Export)
        /// </summary>
        /// <param name="docNumber">ドキュメント番号</param>
        /// <param name="versionNumber">バージョン番号</param>
        /// <param name="destinationFilePath">出力pathを含むファイル名</param>
        /// <returns></returns>
        public override void Download(int docNumber, int versionNumber, string destinationFilePath, bool force)
        {
            string methodName = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(methodName, new Dictionary<string, object> { { "docNumber", docNumber }, { "versionNumber", versionNumber }, { "destinationFilePath", destinationFilePath }, { "force", force } });

            // The null check runs before the try block, so a null destination throws without being
            // logged by this method's catch clauses and without running the cleanup in finally.
            CDtThereforeUtil.ValidateNullArgument("destinationFilePath", destinationFilePath);              

            // Starts as null so the finally block can tell whether `Retrieve` produced a file.
            // `File.Exists(null)` returns false, so a failure before `Retrieve` returns skips the
            // cleanup.
            string thexFilePath = null;
            try
            {
                // The thex file is retrieved into the same folder as the requested output file.
                // Only the extension of `destinationFilePath` decides which branch runs below.
                string destFolderPath = System.IO.Path.GetDirectoryName(destinationFilePath);
                string ext = System.IO.Path.GetExtension(destinationFilePath);

                // thexのデータを取り出す。
                thexFilePath = this.Retrieve(docNumber, versionNumber, destFolderPath);

                // .thexだった場合は、thexのデータを出力する。
                if (ext.Equals(".thex", StringComparison.OrdinalIgnoreCase))
                {
                    // `force` is passed as the overwrite flag, so an existing target makes
                    // `File.Copy` throw `IOException` when `force` is false. That exception is
                    // then wrapped as `UNKNOWN_ERROR` by the catch below.
                    File.Copy(thexFilePath, destinationFilePath, force);
                    return;
                }

                // 拡張子が.thex以外だった場合は、thexファイルから対象ファイルを抜き出す。
                this.ExtractFileFromThex(thexFilePath, destinationFilePath, force);
            }
            catch (CDtThereforeException ex)
            {
                debugLogger.Error(ex, "docNumber=[{0}] versionNumber=[{1}] destinationFilePath=[{2}] force=[{3}]", docNumber, versionNumber, destinationFilePath, force);
                // Rethrown unchanged so the caller keeps the specific error kind that was set
                // deeper in the call chain.
                throw;
            }
            catch (System.Exception ex)
            {
                debugLogger.Error(ex, "docNumber=[{0}] versionNumber=[{1}] destinationFilePath=[{2}] force=[{3}]", docNumber, versionNumber, destinationFilePath, force);
                // Any other failure, such as a file-system error from `File.Copy`, is turned into
                // `UNKNOWN_ERROR`, and the original exception is kept as the inner exception.
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
            }
            finally
            {
                try
                {
                    // Runs on success and on failure. The intermediate thex file is opened into a
                    // fresh `TheDocument` and handed to `DocumentDispose` with true. Errors here
                    // are only logged, so they cannot replace the method's result or its original
                    // exception.
                    if (File.Exists(thexFilePath))
                    {
                        // The same class ID appears wherever a `TheDocument` is needed in this
                        // class. Each use creates a new, independent COM instance.
                        THEREFORELib.TheDocument td = (THEREFORELib.TheDocument)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("59A25A1E-C779-4AF5-B876-EDCB29958356")));
                        td.Open(thexFilePath, 0);
                        DocumentDispose(td, true);
                    }
                }
                catch (System.Exception ex)
                {
                    debugLogger.Error(ex, "Thex File Delete Error");
                }

                debugLogger.MethodLeave(methodName);
            }
        }

        /// <summary>
        /// Therefore ドキュメントデータ管理CheckoutとDownload (checkoutし、warkspaceに.thexファイルを展開)
        /// </summary>
        /// <param name="docNumber">ドキュメント番号</param>
        /// <param name="versionNumber">バージョン番号</param>
        /// <param name="destinationFolderPath">出力folderのパス</param>
        /// <returns></returns>
        public override Tuple<string, int, string> DownloadThexFile(string docNumber, string versionNumber, string destinationFolderPath)
        {
            string methodName = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(methodName, new Dictionary<string, object> { { "docNumber", docNumber }, { "versionNumber", versionNumber }, { "destinationFolderPath", destinationFolderPath } });

            // The folder is checked before the try block. A missing folder therefore throws
            // `INVALID_PARAMETER` without the entry-context log from the catch clauses, but
            // `MethodLeave` is also skipped.
            if (!Directory.Exists(destinationFolderPath))
            {
                debugLogger.Error(null, "not exists.[{0}]", destinationFolderPath);
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, string.Format(CultureInfo.InvariantCulture, "not exists.[{0}]", destinationFolderPath));
            }

            // These three locals are filled inside the job lambda and returned as the tuple (thex
            // path, stream count, title). They keep their empty or zero values only if the job
            // throws, and in that case nothing is returned.
            string thexFilePath = string.Empty;
            int fileCount = 0;
            string fileTitle = string.Empty;

            try
            {
                // document番号・バージョン番号は、内部DBの制約から、数値のみで長さは9桁以内
                int tempDocNumber = CDtThereforeUtil.ConvertToInt32ForDocNo(docNumber);
                // The version number goes through the same conversion as the document number, so
                // it has the same digits-only, length-limited rule.
                int tempVerNumber = CDtThereforeUtil.ConvertToInt32ForDocNo(versionNumber);

                // Runs once per call inside the worker. The order matters: retrieve the document,
                // then check export permission, then copy. A document the user may not export is
                // therefore never copied to the caller's folder.
                Action<THEREFORELib.TheServer> exec = (thereforeServer) =>
                {
                    THEREFORELib.TheDocument td = null;
                    try
                    {
                        string srcFilePath = string.Empty;
                        try
                        {
                            // thexファイルをtmpに出す(この時点では、ドキュメントはテンポラリ・ドキュメントだがウォーニングなしでアクセスできる
                            td = (THEREFORELib.TheDocument)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("59A25A1E-C779-4AF5-B876-EDCB29958356")));
                            this.debugLogger.Debug("Download Thex File: Document Number {0}, Version Number {1}", tempDocNumber, tempVerNumber);
                            // Retrieves into a temporary location chosen by Therefore (empty path
                            // argument). `srcFilePath` is only that temporary path, and it is
                            // copied into `destinationFolderPath` below.
                            srcFilePath = td.Retrieve(tempDocNumber, tempVerNumber, string.Empty, thereforeServer, false);

                            // `StreamCount` is read while `td` still holds the retrieved document.
                            // It reaches the caller as the tuple's second item.
                            fileCount = td.StreamCount;
                            // The title is cut to `LENGTH_FILE_TITLE` by the API call, then line
                            // feeds are stripped so it can be used as a single-line value.
                            fileTitle = CDtThereforeUtil.DeleteLineFeed(td.IndexData.GetTitle(LENGTH_FILE_TITLE, false));

                            this.debugLogger.Debug("Download Thex File: ThexFilePath [{0}], File Count [{1}] File Title[{2}]", srcFilePath, fileCount, fileTitle);
                        }
                        catch (COMException ex)
                        {
                            this.debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", ex.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), ex.ErrorCode, ex.Message);
                            this.debugLogger.Error(ex);

                            CDtThereforeException sameEx = null;
                            // This one HRESULT is checked before the general mapping, so it always
                            // becomes `ACCESS_DENIED`, whatever `ConvertToCDtThereforeException`
                            // would return for it.
                            if (ex.ErrorCode == unchecked((int)0xC0000001))
                            {
                                sameEx = new CDtThereforeException(CDtThereforeException.ErrorKind.ACCESS_DENIED, ex.Message, ex);
                            }

                            if (sameEx == null)
                            {
                                // If the general mapping returns null, the error falls back to
                                // `THEREFORE_API_ERROR` with the COM message and the original
                                // exception.
                                sameEx = ConvertToCDtThereforeException(ex);
                                sameEx = sameEx ?? new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, ex.Message, ex);
                            }

                            throw sameEx;
                        }

                        // Runs outside the retrieve try/catch, so any exception it throws is not
                        // remapped here and goes to the outer handlers unchanged.
                        this.CheckExportPermissionForDoc(thereforeServer, tempDocNumber);

                        try
                        {
                            // The output keeps the file name Therefore gave the temporary file.
                            // Only the folder changes, so the returned path is
                            // `destinationFolderPath` joined with that name.
                            thexFilePath = System.IO.Path.Combine(destinationFolderPath, System.IO.Path.GetFileName(srcFilePath));
                            //overwriteを確認しない。
                            this.debugLogger.Debug("Thex File Copy: Src [{0}], Dest [{1}]", srcFilePath, thexFilePath);
                            // Overwrite is forced to true, unlike `Download`. Any copy failure,
                            // including a missing source, is reported as `CREATE_FILE_ERROR`.
                            File.Copy(srcFilePath, thexFilePath, true);
                        }
                        catch (System.Exception ex)
                        {
                            this.debugLogger.Error(ex, "file copy error.[src:{0}][dest:{1}]", srcFilePath, thexFilePath);
                            throw new CDtThereforeException(CDtThereforeException.ErrorKind.CREATE_FILE_ERROR, ex.Message, ex);
                        }
                    }
                    finally
                    {
                        // Runs whether retrieval, the permission check or the copy failed, so the
                        // `TheDocument` is always passed to `DocumentDispose` before the job ends.
                        DocumentDispose(td, true);
                    }
                };

                // The lambda's outputs are read on the next line, so this call must have finished
                // the job by the time it returns.
                this.workerManager.DoJobSync(exec);

                // Example: a document with two streams whose title contains a line break returns
                // (`destinationFolderPath` plus the temp file name, 2, the title without line
                // feeds).
                return new Tuple<string, int, string>(thexFilePath, fileCount, fileTitle);
            }
            catch (CDtThereforeException ex)
            {
                this.debugLogger.Error(ex, "docNumber=[{0}] versionNumber=[{1}] destinationFolderPath=[{2}]", docNumber, versionNumber, destinationFolderPath);
                throw;
            }
            catch (System.Exception ex)
            {
                this.debugLogger.Error(ex, "docNumber=[{0}] versionNumber=[{1}] destinationFolderPath=[{2}]", docNumber, versionNumber, destinationFolderPath);
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
            }
            finally
            {
                this.debugLogger.MethodLeave(methodName);
            }
        }

        /// <summary>
        /// Therefore Attributeデータを取り出す
        /// </summary>
        /// <param name="thexFilePath">展開対象thexファイルパス</param>
        /// <param name="destinationFolderPath">出力folderのパス</param>
        /// <returns>取り出したattrbuteのファイル名称一覧(key=index value=ファイル名(Extract前のパス名))</returns>
        public override Dictionary<string, string> Extract(string thexFilePath, string destinationFolderPath)
        {
            string methodName = MethodBase.GetCurrentMethod().Name;
            this.debugLogger.MethodEnter(methodName, new Dictionary<string, object> { { "thexFilePath", thexFilePath }, { "destinationFolderPath", destinationFolderPath } });

            try
            {
                // Both paths are checked inside the try, so a failure is logged with both
                // arguments before it reaches the caller as `INVALID_PARAMETER`.
                if (!File.Exists(thexFilePath))
                {
                    this.debugLogger.Error(null, "not exists.[{0}]", thexFilePath);
                    throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, string.Format(CultureInfo.InvariantCulture, "not exists.[{0}]", thexFilePath));
                }

                if (!Directory.Exists(destinationFolderPath))
                {
                    this.debugLogger.Error(null, "not exists.[{0}]", destinationFolderPath);
                    throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, string.Format(CultureInfo.InvariantCulture, "not exists.[{0}]", destinationFolderPath));
                }

                // The dictionary returned by the private overload is passed through unchanged. Per
                // the summary, its keys are indexes and its values are file names.
                return this.ExtractFileFromThex(thexFilePath, destinationFolderPath);
            }
            catch (CDtThereforeException ex)
            {
                this.debugLogger.Error(ex, "thexFilePath=[{0}] destinationFolderPath=[{1}]", thexFilePath, destinationFolderPath);
                throw;
            }
            catch (System.Exception ex)
            {
                this.debugLogger.Error(ex, "thexFilePath=[{0}] destinationFolderPath=[{1}]", thexFilePath, destinationFolderPath);
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
            }
            finally
            {
                 try
                {
                    // Cleanup runs on success as well, so the input thex file is consumed by every
                    // call while it still exists. That includes a call that failed only because
                    // the destination folder was missing.
                    if (File.Exists(thexFilePath))
                    {
                        THEREFORELib.TheDocument td = (THEREFORELib.TheDocument)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("59A25A1E-C779-4AF5-B876-EDCB29958356")));
                        td.Open(thexFilePath, 0);
                        DocumentDispose(td, true);
                    }
                }
                catch (System.Exception ex)
                {
                    this.debugLogger.Error(ex, "Thex File Delete Error");
                }

               this.debugLogger.MethodLeave(methodName);
            }
        }

        /// <summary>
        /// Therefore ドキュメントデータ管理でのチェックイン時にコメントを入力するダイアログを表示する。
        /// </summary>
        /// <returns>コメント</returns>
        public override string ShowCheckinCommentDialog()
        {
            string methodName = MethodBase.GetCurrentMethod().Name;
            this.debugLogger.MethodEnter(methodName);

            // Captured by the lambda as the `out` target of `GetCheckInComment`, and returned
            // after the job. `MethodLeave` also logs it as the result.
            string comment = string.Empty;

            try
            {
                Action<THEREFORELib.TheServer> exec = (thereforeServer) =>
                {
                    THEREFORELib.TheDocument td = null;
                    try
                    {
                        td = (THEREFORELib.TheDocument)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("59A25A1E-C779-4AF5-B876-EDCB29958356")));

                        // The dialog is shown inside this `using` scope, so the `ActiveWindow`
                        // helper is disposed as soon as the dialog returns or throws.
                        using (var iWindow = new CDtThereforeUtil.ActiveWindow())
                        {
                            iWindow.DoAsync();

                            // Any dialog result other than `T4_DIALOG_RESULT_OK` becomes
                            // `USER_CANCEL`, so callers can tell a cancel apart from an API
                            // failure by the error kind.
                            if (td.GetCheckInComment(this.m_categoryID, thereforeServer, out comment) != T4_DIALOG_RESULT_OK)
                            {
                                this.debugLogger.Error(null, "GetCheckInComment() is cancel.");
                                throw new CDtThereforeException(CDtThereforeException.ErrorKind.USER_CANCEL, "cancel.", null);
                            }
                        }
                    }
                    catch (COMException ex)
                    {
                        this.debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", ex.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), ex.ErrorCode, ex.Message);
                        this.debugLogger.Error(ex);

                        var sameEx = ConvertToCDtThereforeException(ex);
                        throw sameEx ?? new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, ex.Message, ex);
                    }
                    catch (CDtThereforeException)
                    {
                        // Without this clause, the `USER_CANCEL` thrown above would fall into the
                        // general catch and be rewrapped as `UNKNOWN_ERROR`.
                        throw;
                    }
                    catch (System.Exception ex)
                    {
                        this.debugLogger.Error(ex);
                        throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
                    }
                    finally
                    {
                        DocumentDispose(td, true);
                    }
                };

                // If the dialog was cancelled or failed, the exception from inside the job
                // surfaces here, and `comment` is never returned.
                this.workerManager.DoJobSync(exec);

                return comment;
            }
            catch (CDtThereforeException ex)
            {
                this.debugLogger.Error(ex);
                throw;
            }
            catch (System.Exception ex)
            {
                this.debugLogger.Error(ex, "ShowCheckinCommentDialog error.");
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
            }
            finally
            {
                this.debugLogger.MethodLeave(methodName, new Dictionary<string, object> { { "result", comment } });
            }
        }

        /// <summary>
        /// Therefore 登録ドキュメント操作 ドキュメント属性登録・編集画面の表示(IWindow.ShowForm)
        /// </summary>
        /// <param name="destDocNo">ドキュメント番号：ドキュメント属性登録・編集対象ドキュメント</param>
        /// <returns>入力された各属性値(CTgry.txt)</returns>
        public override object ShowIndexEditDialog(int destDocNo, bool isMultiDoc)
        {
            string methodName = MethodBase.GetCurrentMethod().Name;
            this.debugLogger.MethodEnter(methodName, new Dictionary<string, object> { { "destDocNo", destDocNo }, { "isMultiDoc", isMultiDoc } });

            THEREFORELib.TheIndexData indexData = null;
            try
            {
                // 両方有効は単体のみエラー
                if (isMultiDoc && destDocNo != 0)
                {
                    // `isMultiDoc` with a non-zero `destDocNo` is rejected, because edited values
                    // cannot be applied to one existing document and many documents at once.
                    this.debugLogger.Error(null, "cannot overwrite in multi documents.");
                    throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, "cannot overwrite in multi documents.");
                }

                Action<THEREFORELib.TheServer> exec = (thereforeServer) =>
                {
                    try
                    {
                        // Assigned to the captured local so the same `TheIndexData` instance, with
                        // the values the user edited, can be returned after the job.
                        indexData = (THEREFORELib.TheIndexData)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("AD1CDF97-769A-4E8E-A01B-373558B2BB70")));

                        // A non-zero number means editing an existing document, and its current
                        // values are loaded. Zero means new input, prepared from category defaults
                        // instead.
                        if (destDocNo != 0)
                        {
                            try
                            {
                                // destDocNoの属性を読み込む
                                indexData.Load(destDocNo, this.m_categoryID, thereforeServer);
                            }
                            catch (COMException ex)
                            {
                                this.debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", ex.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), ex.ErrorCode, ex.Message);
                                this.debugLogger.Error(ex);
                                var sameEx = ConvertToCDtThereforeException(ex);
                                throw sameEx ?? new CDtThereforeException(CDtThereforeException.ErrorKind.DOC_NOT_FOUND, ex.Message, ex);
                            }
                        }
                        else
                        {
                            // The category must be set before defaults are applied or dependent
                            // fields are filled, because both steps work on this category's
                            // fields.
                            indexData.SetCategory(this.m_categoryID, thereforeServer);
                            if (isMultiDoc)
                            {
                                // マルチドキュメントのときは設定のデフォルト値を設定する
                                THEREFORELib.TheCategory targetCategory = (THEREFORELib.TheCategory)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("F135B34D-024C-40ED-B7B4-4ACFF43E51FD")));
                                targetCategory.Load(this.m_categoryID, thereforeServer);
                                // Only header fields, where `BelongsToTable` is 0, with a
                                // non-empty `DefaultVal` are copied. Table fields and fields with
                                // no default stay unset.
                                for (int i = 0; i < targetCategory.FieldCount; i++)
                                {
                                    THEREFORELib.TheCategoryField targetField = targetCategory.GetFieldByIndex(i);
                                    // ヘッダ項目でデフォルト値が存在する場合のみ項目にデフォルト値を設定する。
                                    if (!string.IsNullOrEmpty(targetField.DefaultVal) && targetField.BelongsToTable == 0)
                                    {
                                        // Each default is written by the field's index-data name,
                                        // not by its column name.
                                        indexData[targetField.IndexDataFieldName] = targetField.DefaultVal;
                                    }
                                }
                            }
                            else
                            {
                                // 新規ドキュメントのときは「間接データ」デフォルト値を入れる。
                                indexData.ResetToCategoryDefaults(thereforeServer);
                            }
                            // Runs after either default-filling path, so dependent fields are
                            // derived from the defaults that were just set. It is not called for
                            // an existing document, because that document's loaded values are used
                            // as they are.
                            indexData.FillDependentFields(thereforeServer);
                        }
                        // Any non-OK result from `EditIxData` throws `USER_CANCEL`.
                        // `COMException`s from the dialog or the default setup are mapped with a
                        // `THEREFORE_API_ERROR` fallback.
                        using (var iWindow = new CDtThereforeUtil.ActiveWindow())
                        {
                            iWindow.DoAsync();
                            // 画面の表示
                            if(indexData.EditIxData(thereforeServer, string.Empty, string.Empty) != T4_DIALOG_RESULT_OK)
                            {
                                this.debugLogger.Error(null, "EditIxData() is cancel.");
                                throw new CDtThereforeException(CDtThereforeException.ErrorKind.USER_CANCEL,"cancel.",null);
                            }
                        }
                    }
                    catch (COMException ex)
                    {
                        this.debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", ex.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), ex.ErrorCode, ex.Message);
                        this.debugLogger.Error(ex);

                        var sameEx = ConvertToCDtThereforeException(ex);
                        throw sameEx ?? new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, ex.Message, ex);
                    }
                    catch (CDtThereforeException)
                    {
                        throw;
                    }
                    catch (System.Exception ex)
                    {
                        this.debugLogger.Error(ex);
                        throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
                    }
                };

                this.workerManager.DoJobSync(exec);
                // indexData holds the values as edited in the dialog. A cancel never reaches this
                // line because it throws inside the job.
                return indexData;
            }
            catch (CDtThereforeException ex)
            {
                this.debugLogger.Error(ex, "destDocNo=[{0}]", destDocNo);
                throw;
            }
            catch (System.Exception ex)
            {
                this.debugLogger.Error(ex, "destDocNo=[{0}]", destDocNo);
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
            }
            finally
            {
                this.debugLogger.MethodLeave(methodName);
            }
        }

        /// <summary>
        /// Therefore 登録ドキュメント操作 ドキュメント属性登録・編集画面の表示(IWindow.ShowForm)
        /// </summary>
        /// <param name="destDocNo">ドキュメント番号：ドキュメント属性登録・編集対象ドキュメント</param>
        /// <returns>入力された各属性値(CTgry.txt)</returns>
        public override object ShowIndexEditDialog(string destDocNo, bool isMultiDoc)
        {
            string methodName = MethodBase.GetCurrentMethod().Name;
            this.debugLogger.MethodEnter(methodName, new Dictionary<string, object> { { "destDocNo", destDocNo }, { "isMultiDoc", isMultiDoc } });
            try
            {
                // The string document number is converted with the same digits-only rule used
                // elsewhere, then the int overload does all the work. This wrapper has no catch
                // clause, so conversion errors reach the caller as they are thrown.
                int tempDocNo = CDtThereforeUtil.ConvertToInt32ForDocNo(destDocNo);

                return this.ShowIndexEditDialog(tempDocNo, isMultiDoc);
            }
            finally
            {
                this.debugLogger.MethodLeave(methodName);
            }
        }

        /// <summary>
        /// カテゴリから提供されるプロパティ一覧を取得する。
        /// </summary>
        /// <returns>カテゴリのプロパティ一覧</returns>
        public override IList<CDtItemProperty> GetCategoryFieldList()
        {
            string methodName = MethodBase.GetCurrentMethod().Name;
            this.debugLogger.MethodEnter(methodName);

            // Replaced inside the job by the sorted list. If the job throws, the exception leaves
            // the method and this list is never returned.
            List<CDtItemProperty> results = new List<CDtItemProperty>();

            try
            {
                Action<THEREFORELib.TheServer> exec = (thereforeServer) =>
                {
                    // The category supplies the fields. `TheCtgryFieldRights` supplies the current
                    // user's rights on them. Both are loaded together and passed to
                    // `CategoryField2ItemProp`.
                    THEREFORELib.TheCategory td = (THEREFORELib.TheCategory)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("F135B34D-024C-40ED-B7B4-4ACFF43E51FD")));
                    THEREFORELib.TheCtgryFieldRights tcfr = (THEREFORELib.TheCtgryFieldRights)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("3064D26C-6C85-4EEA-BB78-0DD43AD3A542")));

                    try
                    {
                        // A load failure with no mapped kind becomes `CATEGORY_NOT_FOUND`, and the
                        // message names the category ID.
                        td.Load(this.m_categoryID, thereforeServer);
                        tcfr.LoadFieldRightsForCtgry(this.m_categoryID, thereforeServer);
                    }
                    catch (COMException ex)
                    {
                        this.debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", ex.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), ex.ErrorCode, ex.Message);
                        this.debugLogger.Error(ex);

                        var sameEx = ConvertToCDtThereforeException(ex);
                        throw sameEx ?? new CDtThereforeException(CDtThereforeException.ErrorKind.CATEGORY_NOT_FOUND, string.Format(CultureInfo.InvariantCulture, "can not load category with ID [{0}]", this.m_categoryID));
                    }

                    // Pairs each property with its field's `TabOrderPos`, so the list can be
                    // ordered after all fields are processed.
                    var tempResults = new List<Tuple<int, CDtItemProperty>>();
                    for (int i = 0; i < td.FieldCount; ++i)
                    {
                        THEREFORELib.TheCategoryField field = td.GetFieldByIndex(i);

                        // A null result leaves the field out of the list. Whether a field is
                        // converted is decided by `CategoryField2ItemProp` from the field and its
                        // rights.
                        var temp = this.CategoryField2ItemProp(thereforeServer, td, tcfr, field);
                        if (temp != null)
                        {
                            // Fields are added in `GetFieldByIndex` order. That order is kept for
                            // ties, because `OrderBy` is stable, and for the zero-position group
                            // added at the end.
                            tempResults.Add(new Tuple<int, CDtItemProperty>(field.TabOrderPos, temp));
                        }
                    }

                    // Tabの順番に並び替える。
                    results = tempResults.Where(data => data.Item1 != 0).OrderBy(data => data.Item1).Select(data => data.Item2).ToList();

                    // TabOrderが0のものは最後にくっつける。
                    results.AddRange(tempResults.Where(data => data.Item1 == 0).Select(data => data.Item2).ToList());

                };

                this.workerManager.DoJobSync(exec);
            }
            catch (CDtThereforeException ex)
            {
                this.debugLogger.Error(ex);
                throw;
            }
            catch (System.Exception ex)
            {
                this.debugLogger.Error(ex);
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
            }
            finally
            {
                this.debugLogger.MethodLeave(methodName);
            }

            // Example: fields with tab positions 3, 0, 1, 0, 2 (in index order) come out as the
            // fields at 1, 2, 3, followed by the two zero-position fields in their index order.
            return results;
        }

        /// <summary>
        /// ドキュメント属性を取得する。
        /// </summary>
        /// <param name="docNo">documentのオブジェクトID</param>
        /// <param name="requestingProperties">取得しようとする属性</param>
        /// <returns>ドキュメント属性</returns>
        public override IList<CDtItemProperty> GetDocProperties(string docNo, IList<CDtItemProperty> requestingProperties)
        {
            string methodName = MethodBase.GetCurrentMethod().Name;
            this.debugLogger.MethodEnter(methodName, new Dictionary<string, object> { { "docNo", docNo } });

            // Filled inside the job. On success it has one entry per requested property, in
            // request order.
            IList<CDtItemProperty> results = new List<CDtItemProperty>();

            try
            {
                // Converted before the job starts, so an invalid number fails without creating any
                // COM object.
                int tempDocNo = CDtThereforeUtil.ConvertToInt32ForDocNo(docNo);

                Action<THEREFORELib.TheServer> exec = (thereforeServer) =>
                {
                    var ixData = (THEREFORELib.TheIndexData)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("AD1CDF97-769A-4E8E-A01B-373558B2BB70")));
                    var docProps = (THEREFORELib.TheDocumentProperties)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("49B549C0-572C-47CD-B14B-1682BFB7BE44")));
                    var category = (THEREFORELib.TheCategory)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("F135B34D-024C-40ED-B7B4-4ACFF43E51FD")));

                    try
                    {
                        // The category is loaded first, because extension properties are resolved
                        // through its column names. Failure falls back to `CATEGORY_NOT_FOUND`.
                        category.Load(this.m_categoryID, thereforeServer);
                    }
                    catch (COMException ex)
                    {
                        this.debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", ex.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), ex.ErrorCode, ex.Message);
                        this.debugLogger.Error(ex);
                        var sameEx = ConvertToCDtThereforeException(ex);
                        throw sameEx ?? new CDtThereforeException(CDtThereforeException.ErrorKind.CATEGORY_NOT_FOUND, string.Format(CultureInfo.InvariantCulture, "can not load category with ID [{0}]", this.m_categoryID));
                    }

                    try
                    {
                        // Basic properties come from `docProps` together with `ixData`, and
                        // extension properties come from `ixData`. Both loads share one catch,
                        // with `DOC_NOT_FOUND` as the fallback kind.
                        docProps.Load(tempDocNo, 0, thereforeServer);
                        ixData.Load(tempDocNo, this.m_categoryID, thereforeServer);
                    }
                    catch (COMException ex)
                    {
                        this.debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", ex.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), ex.ErrorCode, ex.Message);
                        this.debugLogger.Error(ex);
                        var sameEx = ConvertToCDtThereforeException(ex);
                        throw sameEx ?? new CDtThereforeException(CDtThereforeException.ErrorKind.DOC_NOT_FOUND, string.Format(CultureInfo.InvariantCulture, "can not load category with ID [{0}]", this.m_categoryID));
                    }

                    foreach (var prop in requestingProperties)
                    {
                        // Properties of type `BASIC_ITEM_PROPERTY` are built from the document's
                        // own properties. Every other type is looked up as a category field.
                        if(prop.ItemProprtyTypeELROVO == DtItemProprtyType.BASIC_ITEM_PROPERTY)
                        {
                            // 基本属性から取る。
                            results.Add(this.CreateBasicProperty(docProps, ixData, prop));
                        }
                        else
                        {
                            // 拡張属性から取る。

                            // ELROVO Table name = Column name
                            string fieldName = this.GetColNameForCanonicalName(prop.CanonicalName);
                            // `GetColNameForCanonicalName` turns the requested canonical name into
                            // the category column name. That name is then used to find the field.
                            THEREFORELib.TheCategoryField field = null;

                            try
                            {
                                // If any one requested field cannot be found, the whole call fails
                                // with `INDEX_FIELD_NOT_FOUND` or a mapped kind. No partial list
                                // is returned.
                                field = category.GetFieldByColName(fieldName);
                            }
                            catch (COMException ex)
                            {
                                this.debugLogger.Error(ex, "not exist field. fieldName=[{0}]", fieldName);
                                var sameEx = ConvertToCDtThereforeException(ex);
                                throw sameEx ?? new CDtThereforeException(CDtThereforeException.ErrorKind.INDEX_FIELD_NOT_FOUND, string.Format(CultureInfo.InvariantCulture, "not exist field. fieldName=[{0}]", fieldName));
                            }

                            // The server is passed along with the index data and field so the
                            // property value can be built for this field.
                            results.Add(this.CreateExtensionProperty(thereforeServer, ixData, field, prop));
                        }
                    }
                };

                this.workerManager.DoJobSync(exec);
            }
            catch (CDtThereforeException ex)
            {
                this.debugLogger.Error(ex, "docNo=[{0}]", docNo);
                throw;
            }
            catch (System.Exception ex)
            {
                this.debugLogger.Error(ex, "docNo=[{0}]", docNo);
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
            }
            finally
            {
                 this.debugLogger.MethodLeave(methodName);
            }

            // Returned after `DoJobSync`. An empty request list gives an empty result, and it
            // still requires the category and the document to load.
            return results;
        }
    
        #endregion Methods
    }
}
