/*
 * Wraps the Therefore COM API as a document cabinet that can connect, upload, check out, undo
 * checkout and download documents identified by integer document numbers. Each string-based
 * overload converts its numbers to and from int and then delegates to the int overload. The
 * credential constructors give a WorkerManager a connect callback and a disconnect callback: the
 * connect callback builds a TheServer object from its CLSID, sets its language and logs in. The
 * other two constructors hand the manager a single server object that is already connected.
 * Upload, UploadForBrowser, CheckOut and UndoCheckOut put their COM work in an Action<TheServer>
 * that runs through workerManager.DoJobSync, and any results leave the lambda through captured
 * locals. COM failures are logged with their error code and converted by
 * ConvertToCDtThereforeException, or mapped to a fixed ErrorKind when that returns null; other
 * exceptions are wrapped as UNKNOWN_ERROR, while a CDtThereforeException passes through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using Selnevel.elroVo.Common.Data;
using Therefore.API;

namespace Selnevel.elroVo.Common.Therefore
{
    /// <summary>
    /// Abstraction Layer to Therefore3 - Version1
    ///
    /// 注:このクラスでは数値型(int型)をdocNoに利用しているがシステムの仕様としては英数字に変更になっているので
    /// 呼び出し元ではStringをdocNoに利用する。
    /// 現システムではそんなに大きな変更ではないのでこのようになっているが将来仕様が大きく変わる際には一旦見直しが必要
    /// </summary>
    internal partial class CDtCategoryV1 : CDtCategory
    {
        #region [const]

        /// <summary>
        /// Tx用ダイアログのOKボタン押下時の返り値。パッケージより引用。
        /// </summary>
        protected const int T4_DIALOG_RESULT_OK = 1;

        /// <summary>
        /// カテゴリ選択画面でキャンセルボタンを押した時のResult
        /// </summary>
        protected const int CATEGORY_SELECTION_CANCEL = 0;

        /// <summary>
        /// TheQueryのSetRowLimitで指定する値
        /// </summary>
        protected const int QUERY_ROW_LIMIT = 2000;

        /// <summary>
        /// 検索文の SetRowLimit で指定する値
        /// SetRowLimit(0) は件数のみを返却することを意味する
        /// </summary>
        protected const int QUERY_ROW_COUNT_FILECOUNT = 0;

        /// <summary>
        /// 拡張子フィルタに利用するAPI指定の拡張子
        /// </summary>
        protected const string EXTENSION_TYPE_THEX = "thex";

        /// <summary>
        /// Filename/Title文字列最大長
        /// ※Therefore3で属性としてサポートされている数値
        /// </summary>
        protected const int LENGTH_FILE_TITLE = 255;

        /// <summary>
        /// キャビネット作成で利用するNoteフィールドにおける最小の高さ。
        /// </summary>
        protected const int HEIGHT_TEXT_FIELD_FOR_NOTE = 30;

        /// <summary>
        /// ログ用の変数
        /// </summary>
        protected CDtThereforeLogger debugLogger = new CDtThereforeLogger();

        #endregion
        #region [メンバ変数]

        /// <summary>
        /// 検索条件文（属性ベースの場合）における基本プロパティのプログラムIDをマッピングする為のマップ
        /// </summary>
        protected Dictionary<TheIntQueryField, string> basicFieldIDMapForSearchCondition =
            new Dictionary<TheIntQueryField, string>()
        {
            {TheIntQueryField.DocSize,"Selnevel.elroVo.FileSize"},
            {TheIntQueryField.CreatedOn,"Selnevel.elroVo.Created"},
            {TheIntQueryField.LastModified,"Selnevel.elroVo.Modified"},
            {TheIntQueryField.OldVersion,"Selnevel.elroVo.CurrentVersion"},
            {TheIntQueryField.CreatedBy,"Selnevel.elroVo.Author"},
            {TheIntQueryField.ModifiedBy,"Selnevel.elroVo.Editor"},
            {TheIntQueryField.CheckedOutBy,"Selnevel.elroVo.CheckoutUser"},
            {TheIntQueryField.Extension,"Selnevel.elroVo.FileExtension"},
            {TheIntQueryField.CheckedOutOn,"Selnevel.elroVo.CheckoutDateTime"},
            {TheIntQueryField.IsCheckedOut,"Selnevel.elroVo.CheckoutDateTime"}
        };

        /// <summary>
        /// 検索条件文（カテゴリベースの場合）における基本のフィールドIDをマッピングする為のマップ
        /// </summary>
        protected Dictionary<string, TheIntQueryField> basicFieldIDMapForSelectField =
            new Dictionary<string, TheIntQueryField>()
        {
            {"Selnevel.elroVo.FileSize",TheIntQueryField.DocSize},
            {"Selnevel.elroVo.Created",TheIntQueryField.CreatedOn},
            {"Selnevel.elroVo.Modified",TheIntQueryField.LastModified},
            {"Selnevel.elroVo.CurrentVersion",TheIntQueryField.OldVersion},
            {"Selnevel.elroVo.Author",TheIntQueryField.CreatedBy},
            {"Selnevel.elroVo.Editor",TheIntQueryField.ModifiedBy},
            {"Selnevel.elroVo.CheckoutUser",TheIntQueryField.CheckedOutBy},
            {"Selnevel.elroVo.FileExtension",TheIntQueryField.Extension},
            {"Selnevel.elroVo.CheckoutDateTime",TheIntQueryField.CheckedOutOn},
            {"Selnevel.elroVo.IsCheckout",TheIntQueryField.IsCheckedOut},
            {"Selnevel.elroVo.IsMyCheckoutFile",TheIntQueryField.CheckedOutBy}
        };
        #endregion

        #region { コンストラクタ }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="userName">ユーザ名</param>
        /// <param name="password">パスワード</param>
        public CDtCategoryV1(string userName, string password)
        {
            // The method name is taken once so that MethodEnter and the MethodLeave in the finally
            // block log the same name. Only userName goes into the entry dictionary; the password
            // is never passed to the logger.
            string nameCurrentMethod = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(nameCurrentMethod,
                new Dictionary<string, object>() { { "userName", userName } });

            try
            {
                // The connect callback does not run here. It is handed to WorkerManager, which
                // decides when to call it. Each call creates a separate TheServer from the CLSID,
                // sets its language, logs it in with the captured credentials, and returns it.
                Func<TheServer> connectCallBack = () =>
                {
                    try
                    {
                        TheServer obj =
                            (TheServer)Activator.CreateInstance(
                                Marshal.GetTypeFromCLSID(new Guid("53B7FD68-3975-48E6-9447-EB4A6E782238")));
                        // The language is set on the fresh server object before Connect is called
                        // on it, so login happens on an object that is already configured.
                        SetLanguage(obj);
                        Connect(obj, userName, password);
                        return obj;
                    }
                    catch (COMException comEx)
                    {
                        // The COM error code is logged in two forms: as eight lowercase hex digits
                        // and as a signed decimal. For example, ErrorCode -1 appears as
                        // "0xffffffff(-1)".
                        debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]",
                            comEx.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), comEx.ErrorCode, comEx.Message);
                        debugLogger.Error(comEx, "Username=[{0}]", userName);

                        //COMExceptionからCDtThereforeExceptionを作成する
                        CDtThereforeException convertResult = ConvertToCDtThereforeException(comEx);
                        // ConvertToCDtThereforeException may return null for a code it does not
                        // map. In that case a generic THEREFORE_API_ERROR is thrown, with the
                        // COMException kept as the inner exception. The exception leaves the
                        // callback and goes to whatever code inside WorkerManager invoked it.
                        throw convertResult != null ? convertResult : new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR,
                            comEx.Message, comEx);
                    }
                };

                // Every server that WorkerManager releases through this callback is passed to
                // Disconnect with the flag set to true.
                Action<TheServer> disconnectCallBack = (server) =>
                {
                    Disconnect(server, true);
                };
                // The worker bounds WORKER_THREAD_MIN_COUNT and WORKER_THREAD_MAX_COUNT are
                // declared elsewhere in this partial class. From here on, all server access for
                // this instance goes through workerManager.
                workerManager = new WorkerManager(connectCallBack, disconnectCallBack, WORKER_THREAD_MIN_COUNT, WORKER_THREAD_MAX_COUNT);
            }
            catch (CDtThereforeException dtEx)
            {
                // Only CDtThereforeException is logged here. It is rethrown with a bare throw so
                // the stack trace is kept. Other exception types propagate without this log line,
                // but MethodLeave still runs.
                debugLogger.Error(dtEx, "Username=[{0}]", userName);
                throw;
            }
            finally
            {
                debugLogger.MethodLeave(nameCurrentMethod);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="userName">ユーザ名</param>
        /// <param name="password">パスワード</param>
        /// <param name="showConnectDialog">ダイアログ表示有無</param>
        public CDtCategoryV1(string userName, string password, bool showConnectDialog)
        {
            string nameCurrentMethod = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(nameCurrentMethod,
                new Dictionary<string, object>() { { "userName", userName }, { "showConnectDialog", showConnectDialog } });

            try
            {
                // This callback has the same shape as the one in the two-argument constructor. The
                // only difference is that showConnectDialog is forwarded to the matching Connect
                // overload.
                Func<TheServer> connectCallBack = () =>
                {
                    try
                    {
                        TheServer obj =
                            (TheServer)Activator.CreateInstance(
                                Marshal.GetTypeFromCLSID(new Guid("53B7FD68-3975-48E6-9447-EB4A6E782238")));
                        SetLanguage(obj);
                        // Both the dialog flag and the credentials come from the constructor
                        // arguments captured by the closure, so every server this callback creates
                        // is logged in the same way.
                        Connect(obj, userName, password, showConnectDialog);
                        return obj;
                    }
                    catch (COMException comEx)
                    {
                        debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]",
                            comEx.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), comEx.ErrorCode, comEx.Message);
                        // The second log line adds the dialog flag to the username, so a failed
                        // login can be matched to the way it was attempted.
                        debugLogger.Error(comEx, "Username=[{0}] ShowConnectDialog=[{1}]", userName, showConnectDialog);

                        //COMExceptionからCDtThereforeExceptionを作成する
                        CDtThereforeException convertResult = ConvertToCDtThereforeException(comEx);
                        throw convertResult != null ? convertResult : new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR,
                            comEx.Message, comEx);
                    }
                };

                Action<TheServer> disconnectCallBack = (server) =>
                {
                    Disconnect(server, true);
                };
                workerManager = new WorkerManager(connectCallBack, disconnectCallBack, WORKER_THREAD_MIN_COUNT, WORKER_THREAD_MAX_COUNT);
            }
            catch (CDtThereforeException dtEx)
            {
                debugLogger.Error(dtEx, "Username=[{0}] ShowConnectDialog=[{1}]", userName, showConnectDialog);
                throw;
            }
            finally
            {
                debugLogger.MethodLeave(nameCurrentMethod);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="userName">ユーザ名</param>
        /// <param name="password">パスワード</param>
        /// <param name="showConnectDialog">ダイアログ表示有無</param>
        /// <param name="moveLicense">ライセンス移動有無</param>
        public CDtCategoryV1(string userName, string password, bool showConnectDialog, bool moveLicense)
        {
            string nameCurrentMethod = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(nameCurrentMethod,
                new Dictionary<string, object>() { { "userName", userName }, { "showConnectDialog", showConnectDialog }, { "moveLicense", moveLicense } });

            try
            {
                // The callback matches the other credential constructors but also forwards
                // moveLicense to the five-argument Connect overload.
                Func<TheServer> connectCallBack = () =>
                {
                    try
                    {
                        TheServer obj =
                            (TheServer)Activator.CreateInstance(
                                Marshal.GetTypeFromCLSID(new Guid("53B7FD68-3975-48E6-9447-EB4A6E782238")));
                        SetLanguage(obj);
                        Connect(obj, userName, password, showConnectDialog, moveLicense);
                        return obj;
                    }
                    catch (COMException comEx)
                    {
                        debugLogger.Debug(null, "ErrorCode=[0x{0}({1})] Message=[{2}]",
                            comEx.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), comEx.ErrorCode, comEx.Message);
                        // In this variant, COM failures go through debugLogger.Debug instead of
                        // Error, and the entry dictionary records all three options.
                        debugLogger.Debug(comEx, "Username=[{0}] ShowConnectDialog=[{1}], MoveLicense=[{2}]", userName, showConnectDialog, moveLicense);

                        //COMExceptionからCDtThereforeExceptionを作成する
                        CDtThereforeException convertResult = ConvertToCDtThereforeException(comEx);
                        throw convertResult != null ? convertResult : new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR,
                            comEx.Message, comEx);
                    }
                };

                Action<TheServer> disconnectCallBack = (server) =>
                {
                    Disconnect(server, true);
                };
                // The manager receives the same connect and disconnect callbacks as the other
                // credential constructors, so only the login arguments differ between the three.
                workerManager = new WorkerManager(connectCallBack, disconnectCallBack, WORKER_THREAD_MIN_COUNT, WORKER_THREAD_MAX_COUNT);
            }
            catch (CDtThereforeException dtEx)
            {
                debugLogger.Debug(dtEx, "Username=[{0}] ShowConnectDialog=[{1}]", userName, showConnectDialog);
                throw;
            }
            finally
            {
                debugLogger.MethodLeave(nameCurrentMethod);
            }
        }

        /// <summary>
        /// (本体)コンストラクタ
        /// </summary>
        /// <param name="thereforeServerObj">中でTheServerにキャストするのでobjectで受け取る</param>
        public CDtCategoryV1(object thereforeServerObj)
        {
            string nameCurrentMethod = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(nameCurrentMethod);
            // The argument is cast to TheServer before the try block. The cast is the only check
            // on what the caller passed in.
            TheServer thereServerObj = (TheServer)thereforeServerObj;
            try
            {
                // No connect or disconnect callback is supplied here. The manager gets the
                // caller's server object directly and creates no servers of its own.
                workerManager = new WorkerManager(thereServerObj);
            }
            catch (CDtThereforeException dtEx)
            {
                debugLogger.Error(dtEx);
                throw;
            }
            finally
            {
                debugLogger.MethodLeave(nameCurrentMethod);
            }
        }
        /// <summary>
        /// This constructor connects once, with empty user name and password and the dialog flag
        /// set to true. It keeps the server in singleModeServerObject and gives that single object
        /// to WorkerManager.
        /// </summary>
        public CDtCategoryV1()
        {
            string nameCurrentMethod = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(nameCurrentMethod);

            try
            {
                TheServer thereServerObj =
                    (TheServer)Activator.CreateInstance(
                        Marshal.GetTypeFromCLSID(new Guid("53B7FD68-3975-48E6-9447-EB4A6E782238")));
                SetLanguage(thereServerObj);
                // Empty strings are passed for both credentials, and true selects the Connect
                // overload that takes the dialog flag.
                Connect(thereServerObj, string.Empty, string.Empty, true);

                // The field is assigned only after Connect returns. The cleanup below therefore
                // disconnects a server only when it has already logged in. A COMException from
                // Connect goes to the COM branch instead.
                singleModeServerObject = thereServerObj;
                workerManager = new WorkerManager(thereServerObj);
            }
            catch (COMException comEx)
            {
                // A COM failure while creating or connecting the server is logged with its error
                // code and converted the same way as in the callbacks. A CDtThereforeException
                // thrown here is not caught by the general handler that follows.
                debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]",
                            comEx.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), comEx.ErrorCode, comEx.Message);
                debugLogger.Error(comEx);
                CDtThereforeException convertResult = ConvertToCDtThereforeException(comEx);
                throw convertResult != null ? convertResult : new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR,
                    comEx.Message, comEx);
            }
            catch (Exception ex)
            {
                // This branch catches non-COM failures, for example from the WorkerManager
                // constructor once the server is stored. It disconnects the stored server and
                // clears the field. A CDtThereforeException raised by Disconnect is only logged,
                // so the original error is the one rethrown.
                debugLogger.Error(ex);
                if (singleModeServerObject != null)
                {
                    try
                    {
                        Disconnect((TheServer)singleModeServerObject, true);
                        singleModeServerObject = null;
                    }
                    catch (CDtThereforeException dtEx)
                    {
                        debugLogger.Error(dtEx);
                    }
                }
                // A bare throw rethrows the original exception, not anything raised during the
                // disconnect attempt.
                throw;
            }
            finally
            {
                debugLogger.MethodLeave(nameCurrentMethod);
            }
        }

        #endregion

        #region { Cabinet Api }

        /// <summary>
        /// データのアップロードを行う
        /// </summary>
        /// <param name="filePath">ドキュメントのファイルパス</param>
        /// <param name="destDocNo">格納先キャビネット</param>
        /// <param name="indexData">インデックス</param>
        /// <param name="comment">コメント</param>
        /// <returns>格納先ドキュメント番号</returns>
        public override int Upload(string filePath, int destDocNo, object indexData, string comment)
        {
            // The entry log records the path, the destination number and the comment. indexData is
            // not logged.
            debugLogger.MethodEnter(MethodBase.GetCurrentMethod().Name,
                new Dictionary<string, object>()
                {
                    {"filePath", filePath},
                    {"destDocNo", destDocNo},
                    {"comment", comment}
                }
            );
            // The result starts at 0. The leave log in the finally block shows 0 whenever the job
            // fails before it assigns a value.
            int result = 0;

            try
            {
                // WorkerManager supplies the server to the lambda, and the lambda writes the new
                // document number into the captured result.
                Action<TheServer> uploadDocument = new Action<TheServer>((thereforeServer) =>
                {
                    result = UploadDocument(thereforeServer, filePath, destDocNo, indexData, comment);
                });
                // result is read only after DoJobSync returns. The value returned is whatever the
                // job stored by that point.
                workerManager.DoJobSync(uploadDocument);
                return result;
            }
            catch (CDtThereforeException dtEx)
            {
                // ReplaceNullWithNullString is applied to the string arguments before formatting,
                // so a null path or comment can still appear in the log. The exception is then
                // rethrown unchanged.
                debugLogger.Error(dtEx, "filePath=[{0}] destDocNo=[{1}] comment=[{2}]", CDtThereforeUtil.ReplaceNullWithNullString(filePath), destDocNo, CDtThereforeUtil.ReplaceNullWithNullString(comment));
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception type is logged with the same parameters and wrapped as
                // UNKNOWN_ERROR with the message "Upload error.". The original exception is kept
                // as the inner exception.
                debugLogger.Error(ex, "filePath=[{0}] destDocNo=[{1}] comment=[{2}]", CDtThereforeUtil.ReplaceNullWithNullString(filePath), destDocNo, CDtThereforeUtil.ReplaceNullWithNullString(comment));
                throw new CDtThereforeException(
                    CDtThereforeException.ErrorKind.UNKNOWN_ERROR,
                    "Upload error.",
                    ex);
            }
            finally
            {
                // The leave log records the result whether the upload succeeded or failed.
                debugLogger.MethodLeave(MethodBase.GetCurrentMethod().Name,
                    new Dictionary<string, object>()
                    {
                        {"result", result}
                    }
                );
            }
        }

        /// <summary>
        /// データのアップロードを行う
        /// </summary>
        /// <param name="filePath">ドキュメントのファイルパス</param>
        /// <param name="destDocNo">格納先キャビネット</param>
        /// <param name="indexData">インデックス</param>
        /// <param name="comment">コメント</param>
        /// <returns>格納先ドキュメント番号</returns>
        public override string Upload(string filePath, string destDocNo, object indexData, string comment)
        {
            debugLogger.MethodEnter(MethodBase.GetCurrentMethod().Name,
                new Dictionary<string, object>()
                {
                    {"filePath", filePath},
                    {"destDocNo", destDocNo},
                    {"comment", comment}
                }
            );
            // The result starts as an empty string, and the leave log shows that value whenever
            // conversion or upload fails.
            string result = string.Empty;

            try
            {
                // The string destination is converted to int, the int overload does the upload,
                // and its number is converted back to a string. There is no catch here: upload
                // errors arrive already logged and wrapped by the int overload, and conversion
                // errors pass through as the helper raised them.
                int tempDestDocNo = CDtThereforeUtil.ConvertToInt32ForDocNo(destDocNo);
                result = CDtThereforeUtil.ConvertToStringForDocNo(Upload(filePath, tempDestDocNo, indexData, comment));
                return result;
            }
            finally
            {
                // Only the result is logged on leave. The failure details were already written by
                // the int overload.
                debugLogger.MethodLeave(MethodBase.GetCurrentMethod().Name,
                    new Dictionary<string, object>()
                    {
                        {"result", result}
                    }
                );
            }
        }

        /// <summary>
        /// データのアップロードを行う
        /// </summary>
        /// <param name="filePath">ドキュメントのファイルパス</param>
        /// <param name="destDocNo">格納先キャビネット</param>
        /// <param name="updateProperties">更新情報</param>
        /// <param name="comment">コメント</param>
        /// <returns>格納先ドキュメント番号</returns>
        public override string UploadForBrowser(string filePath, string destDocNo, IList<CDtItemProperty> updateProperties, string comment)
        {
            debugLogger.MethodEnter(MethodBase.GetCurrentMethod().Name,
                new Dictionary<string, object>()
                {
                    {"filePath", filePath},
                    {"destDocNo", destDocNo},
                    {"comment", comment}
                }
            );
            // The result stays empty unless the job completes the upload and its conversion.
            string result = string.Empty;

            try
            {
                // The destination number is converted inside the try block, so a conversion
                // failure is logged with the parameters and wrapped if it is not already a
                // CDtThereforeException.
                int tempDestDocNo = CDtThereforeUtil.ConvertToInt32ForDocNo(destDocNo);
                Action<TheServer> uploadDocument = new Action<TheServer>((thereforeServer) =>
                {
                    // Index data is built only when the list is non-null and has at least one
                    // property. With a null or empty list, the document is uploaded with indexData
                    // still null.
                    TheIndexData indexData = null;
                    if (updateProperties != null && 1 <= updateProperties.Count)
                    {
                        try
                        {
                            // CreateTheIndexData returns object, which is cast to TheIndexData. It
                            // is built for the converted destination on the same server that then
                            // performs the upload.
                            indexData = (TheIndexData)CreateTheIndexData(thereforeServer, tempDestDocNo, updateProperties);
                        }
                        catch (CDtThereforeException dtEx)
                        {
                            // The error is logged here without the call parameters and rethrown.
                            // The outer catch then logs it a second time with the file path,
                            // destination and comment.
                            debugLogger.Error(dtEx);
                            throw;
                        }
                    }
                    int uploadResult = UploadDocument(thereforeServer, filePath, tempDestDocNo, indexData, comment);
                    // The document number is converted to a string inside the job, so result holds
                    // the final string when DoJobSync returns.
                    result = CDtThereforeUtil.ConvertToStringForDocNo(uploadResult);
                });
                workerManager.DoJobSync(uploadDocument);
                return result;
            }
            catch (CDtThereforeException dtEx)
            {
                debugLogger.Error(dtEx, "filePath=[{0}] destDocNo=[{1}] comment=[{2}]", CDtThereforeUtil.ReplaceNullWithNullString(filePath), destDocNo, CDtThereforeUtil.ReplaceNullWithNullString(comment));
                throw;
            }
            catch (Exception ex)
            {
                debugLogger.Error(ex, "filePath=[{0}] destDocNo=[{1}] comment=[{2}]", CDtThereforeUtil.ReplaceNullWithNullString(filePath), destDocNo, CDtThereforeUtil.ReplaceNullWithNullString(comment));
                throw new CDtThereforeException(
                    CDtThereforeException.ErrorKind.UNKNOWN_ERROR,
                    "Upload error.",
                    ex);
            }
            finally
            {
                debugLogger.MethodLeave(MethodBase.GetCurrentMethod().Name,
                    new Dictionary<string, object>()
                    {
                        {"result", result}
                    }
                );
            }
        }

        /// <summary>
        /// チェックアウトを行う
        /// </summary>
        /// <param name="docNumber">ドキュメント番号</param>
        public override void CheckOut(int docNumber)
        {
            string nameCurrentMethod = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(nameCurrentMethod,
            new Dictionary<string, object>() { { "docNumber", docNumber } });
            // Both out targets are declared outside the lambda for CheckOut to fill in. They are
            // read only to build the log line and exception messages on a failed checkout.
            string tempCheckOutUser = string.Empty;
            int tempLastVersionNumber = 0;
            try
            {
                Action<TheServer> checkOutDocument = new Action<TheServer>((thereforeServer) =>
                {
                    TheDocument docBuffer = null;
                    try
                    {
                        // Each job creates its own TheDocument from the CLSID, and the finally
                        // block below disposes it.
                        docBuffer = (TheDocument)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("59A25A1E-C779-4AF5-B876-EDCB29958356")));
                        try
                        {
                            // The index is loaded for docNumber within m_categoryID, a field set
                            // elsewhere in this partial class, and the server supplied to the job
                            // is used.
                            docBuffer.IndexData.Load(docNumber, m_categoryID, thereforeServer);
                        }
                        catch (COMException comEx)
                        {
                            debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]",
                                comEx.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), comEx.ErrorCode, comEx.Message);
                            debugLogger.Error(comEx);
                            CDtThereforeException convertResult = ConvertToCDtThereforeException(comEx);
                            // A failed index load falls back to DOC_NOT_FOUND rather than
                            // THEREFORE_API_ERROR. The thrown exception reaches the
                            // CDtThereforeException handler below, which rethrows it unchanged.
                            throw convertResult != null ? convertResult : new CDtThereforeException(
                                CDtThereforeException.ErrorKind.DOC_NOT_FOUND,
                                string.Format(CultureInfo.InvariantCulture, "failed to load index of docNo[{0}]", docNumber), comEx);
                        }

                        // A permission constants object is created only so that its DocumentEdit
                        // value can be read. That value is passed to HasPermission together with
                        // the literal arguments 2 and 0.
                        ThePermissionConstants pms = (ThePermissionConstants)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("41A27DFA-2112-4283-84AA-783B53D65A24")));
                        // Edit permission is checked before any checkout is attempted. A refusal
                        // becomes ACCESS_DENIED, and the document is not touched.
                        if (!HasPermission(thereforeServer, 2, docNumber, 0, pms.DocumentEdit))
                        {
                            debugLogger.Error(null, "not right to edit a document. docNo=[{0}]", docNumber);
                            throw new CDtThereforeException(
                                CDtThereforeException.ErrorKind.ACCESS_DENIED,
                                string.Format(CultureInfo.InvariantCulture, "not right to edit a document. docNo=[{0}]", docNumber));
                        }

                        debugLogger.Debug("CheckOut Document Number {0}", docNumber);
                        // A return value of 0 from CheckOut is treated as failure. If the out user
                        // name is non-empty, for example "sato", the result is
                        // DOC_CHECKEDOUT_ANOTHER_USER naming that user. If it is empty, the result
                        // is THEREFORE_API_ERROR.
                        if (docBuffer.CheckOut(thereforeServer, 0, out tempCheckOutUser, out tempLastVersionNumber) == 0)
                        {
                            debugLogger.Error(null, "CheckOut Error Document Number {0}, CheckOutUser {1}, LastVersionNumber {2}", docNumber, tempCheckOutUser, tempLastVersionNumber);
                            if (!string.IsNullOrEmpty(tempCheckOutUser))
                            {
                                throw new CDtThereforeException(CDtThereforeException.ErrorKind.DOC_CHECKEDOUT_ANOTHER_USER,
                                    string.Format(CultureInfo.InvariantCulture, "docNo[{0}] is checked out by [{1}]", docNumber, tempCheckOutUser));
                            }
                            throw new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR,
                                string.Format(CultureInfo.InvariantCulture, "failed to checkout docNo[{0}]", docNumber));
                        }
                    }
                    catch (COMException comEx)
                    {
                        // A COMException raised while creating the document object, checking
                        // permissions or checking out is converted. If conversion yields nothing,
                        // it falls back to THEREFORE_API_ERROR.
                        debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]",
                            comEx.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), comEx.ErrorCode, comEx.Message);
                        debugLogger.Error(comEx);
                        //COMExceptionからCDtThereforeExceptionを作成する
                        CDtThereforeException convertResult = ConvertToCDtThereforeException(comEx);
                        throw convertResult != null ? convertResult : new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR,
                            comEx.Message, comEx);

                    }
                    catch (CDtThereforeException)
                    {
                        // This handler comes before the general Exception handler. Exceptions the
                        // method raises itself, such as ACCESS_DENIED or DOC_NOT_FOUND, are
                        // rethrown rather than rewrapped as UNKNOWN_ERROR.
                        throw;
                    }
                    catch (Exception ex)
                    {
                        debugLogger.Error(ex);
                        throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR
                            , ex.Message, ex);
                    }
                    finally
                    {
                        // Disposal runs on both success and failure. docBuffer is still null if
                        // the CLSID instantiation threw.
                        DocumentDispose(docBuffer, true);
                    }
                });
                // The whole checkout runs as one synchronous job, so loading, the permission check
                // and the checkout all use the same server object.
                workerManager.DoJobSync(checkOutDocument);
            }
            catch (CDtThereforeException dtEx)
            {
                // The error is logged again here with the document number, after any logging
                // inside the job, and rethrown.
                debugLogger.Error(dtEx, "docNumber=[{0}]", docNumber);
                throw;
            }
            catch (Exception ex)
            {
                debugLogger.Error(ex, "docNumber=[{0}]", docNumber);
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR
                    , ex.Message, ex);
            }
            finally
            {
                debugLogger.MethodLeave(nameCurrentMethod);
            }
        }

        /// <summary>
        /// チェックアウトを行う
        /// </summary>
        /// <param name="docNumber">ドキュメント番号</param>
        public override void CheckOut(string docNumber)
        {
            string nameCurrentMethod = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(nameCurrentMethod,
            new Dictionary<string, object>() { { "docNumber", docNumber } });

            try
            {
                // The string is converted to int and the int overload handles logging, wrapping
                // and the job. There is no catch here.
                int tempDocNo = CDtThereforeUtil.ConvertToInt32ForDocNo(docNumber);
                CheckOut(tempDocNo);
            }
            finally
            {
                debugLogger.MethodLeave(nameCurrentMethod);
            }
        }

        /// <summary>
        /// チェックアウトを取り消す
        /// </summary>
        /// <param name="docNumber">ドキュメント番号</param>
        public override void UndoCheckOut(int docNumber)
        {
            string nameCurrentMethod = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(nameCurrentMethod,
            new Dictionary<string, object>() { { "docNumber", docNumber } });

            try
            {
                Action<TheServer> undoCheckOutDocument = new Action<TheServer>((thereforeServer) =>
                {
                    TheDocument docBuffer = null;
                    try
                    {
                        // As in CheckOut, each job creates its own TheDocument, which the finally
                        // block disposes.
                        docBuffer = (TheDocument)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("59A25A1E-C779-4AF5-B876-EDCB29958356")));

                        try
                        {
                            // The index is loaded first so that UndoCheckOut acts on that
                            // document. If no exception is converted, a load failure becomes
                            // DOC_NOT_FOUND with the message "Index load error.".
                            docBuffer.IndexData.Load(docNumber, m_categoryID, thereforeServer);
                        }
                        catch (COMException comEx)
                        {
                            debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]",
                                comEx.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), comEx.ErrorCode, comEx.Message);
                            debugLogger.Error(comEx);
                            CDtThereforeException convertResult = ConvertToCDtThereforeException(comEx);
                            throw convertResult != null ? convertResult :
                                new CDtThereforeException(CDtThereforeException.ErrorKind.DOC_NOT_FOUND, "Index load error.", comEx);
                        }

                        debugLogger.Debug("UndoCheckOut Document Number {0}", docNumber);
                        // The call's outcome is not checked in code; a failure surfaces only as a
                        // COMException, which is handled below.
                        docBuffer.UndoCheckOut(thereforeServer);
                    }
                    catch (CDtThereforeException)
                    {
                        // This handler comes before the COM handler, so the CDtThereforeException
                        // from the index load passes through without being reconverted.
                        throw;
                    }
                    catch (COMException comEx)
                    {
                        debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", 
                            comEx.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), comEx.ErrorCode, comEx.Message);
                        // errorKind keeps the generic THEREFORE_API_ERROR unless the single error
                        // code tested below refines it.
                        CDtThereforeException.ErrorKind errorKind = CDtThereforeException.ErrorKind.THEREFORE_API_ERROR;

                        //Checkoutしてないファイルに対するUndoCheckoutのエラーコードが「-1073741704」
                        if (comEx.ErrorCode == -1073741704)
                        {
                            // IsMyCheckOutDocument runs on the same server inside the job. If it
                            // returns false with an empty name, the kind becomes
                            // DOC_NOT_CHECKEDOUT. If it returns false with a name, it becomes
                            // DOC_CHECKEDOUT_ANOTHER_USER. If it returns true, errorKind stays
                            // unchanged. An exception from this lookup propagates out of the job.
                            string userName;
                            //自分がチェックアウトしているドキュメントかどうか
                            if (!IsMyCheckOutDocument(docNumber, out userName, thereforeServer))
                            {
                                if (string.IsNullOrEmpty(userName))
                                {
                                    errorKind = CDtThereforeException.ErrorKind.DOC_NOT_CHECKEDOUT;
                                }
                                else
                                {
                                    errorKind = CDtThereforeException.ErrorKind.DOC_CHECKEDOUT_ANOTHER_USER;
                                }
                            }
                        }

                        debugLogger.Error(comEx);
                        // A refined kind wins over ConvertToCDtThereforeException. Only when
                        // errorKind is still THEREFORE_API_ERROR is the converter consulted.
                        CDtThereforeException convertResult = null;

                        if (errorKind != CDtThereforeException.ErrorKind.THEREFORE_API_ERROR)
                        {
                            convertResult = new CDtThereforeException(errorKind, comEx.Message, comEx);
                        }

                        //COMExceptionからCDtThereforeExceptionを作成する
                        if (convertResult == null)
                        {
                            // If the converter returns null, the fallback uses errorKind, which on
                            // this path is still THEREFORE_API_ERROR.
                            convertResult = ConvertToCDtThereforeException(comEx);
                            convertResult = convertResult != null ? convertResult : new CDtThereforeException(errorKind, comEx.Message, comEx);
                        }

                        throw convertResult;
                    }
                    catch (Exception ex)
                    {
                        // Any other exception type is logged with its message and wrapped as
                        // UNKNOWN_ERROR inside the job.
                        debugLogger.Error(ex, ex.Message);
                        throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR
                            , ex.Message, ex);
                    }
                    finally
                    {
                        DocumentDispose(docBuffer, true);
                    }
                });
                // The undo runs as one synchronous job, so the index load, the undo and the
                // ownership lookup share one server.
                workerManager.DoJobSync(undoCheckOutDocument);
            }
            catch (CDtThereforeException dtEx)
            {
                debugLogger.Error(dtEx, "docNumber=[{0}]", docNumber);
                throw;
            }
            catch (Exception ex)
            {
                debugLogger.Error(ex, "docNumber=[{0}]", docNumber);
                // Outside the job, any exception that is not a CDtThereforeException is wrapped as
                // UNKNOWN_ERROR with the message "UndoCheckOut error.".
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR
                    , "UndoCheckOut error.", ex);
            }
            finally
            {
                debugLogger.MethodLeave(nameCurrentMethod);
            }
        }

        /// <summary>
        /// チェックアウトを取り消す
        /// </summary>
        /// <param name="docNumber">ドキュメント番号</param>
        public override void UndoCheckOut(string docNumber)
        {
            string nameCurrentMethod = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(nameCurrentMethod,
            new Dictionary<string, object>() { { "docNumber", docNumber } });
            try
            {
                int tempDocNo = CDtThereforeUtil.ConvertToInt32ForDocNo(docNumber);
                UndoCheckOut(tempDocNo);
            }
            finally
            {
                debugLogger.MethodLeave(nameCurrentMethod);
            }
        }

        /// <summary>
        /// ドキュメントのダウンロードを行う
        /// </summary>
        /// <param name="docNumber">ドキュメント番号</param>
        /// <param name="versionNumber">バージョン番号</param>
        /// <param name="destinationFolderPath">ダウンロード先ディレクトリパス</param>
        /// <returns>各ダウンロードファイルのパス集合（キー：ドキュメントの拡張子、値：ファイルのフルパス）</returns>
        public override Dictionary<string, string> Download(int docNumber, int versionNumber, string destinationFolderPath)
        {
            string nameCurrentMethod = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(nameCurrentMethod,
            new Dictionary<string, object>() { { "docNumber", docNumber }, { "versionNumber", versionNumber },
                { "destinationFolderPath", destinationFolderPath } });

            // The path stays null until Retrieve succeeds. File.Exists returns false for null, so
            // the cleanup in the finally block is skipped when Retrieve fails.
            string tempDownloadThexPath = null;
            Dictionary<string, string> results = new Dictionary<string, string>();

            try
            {
                // Retrieve produces a thex file in the destination folder and returns its path.
                // ExtractFileFromThex unpacks that file into the same folder and returns full
                // paths keyed by extension.
                tempDownloadThexPath = Retrieve(docNumber, versionNumber, destinationFolderPath);
                results = ExtractFileFromThex(tempDownloadThexPath, destinationFolderPath);

                return results;
            }
            catch (CDtThereforeException dtEx)
            {
                debugLogger.Error(dtEx, "docNumber=[{0}] versionNumber=[{1}] destinationFolderPath=[{2}]",
                docNumber, versionNumber, destinationFolderPath);
                throw;
            }
            catch (Exception ex)
            {
                debugLogger.Error(ex, "docNumber=[{0}] versionNumber=[{1}] destinationFolderPath=[{2}]",
                    docNumber, versionNumber, destinationFolderPath);
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR
                    , ex.Message, ex);
            }
            finally
            {
                try
                {
                    // The leftover thex file is opened as a TheDocument and passed to
                    // DocumentDispose with true. Any failure is logged under "Thex File Delete
                    // Error" and not rethrown, so it neither replaces the returned dictionary nor
                    // hides an exception already in flight.
                    if (System.IO.File.Exists(tempDownloadThexPath))
                    {
                        TheDocument doc = (TheDocument)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("59A25A1E-C779-4AF5-B876-EDCB29958356")));
                        doc.Open(tempDownloadThexPath, 0);
                        DocumentDispose(doc, true);
                    }
                }
                catch (Exception ex)
                {
                    debugLogger.Error(ex, "Thex File Delete Error");
                }
                // The leave log records how many files were extracted, which is 0 when the
                // download failed before results was reassigned.
                debugLogger.MethodLeave(nameCurrentMethod,
                    new Dictionary<string, object>() { { "results.Count", results.Count } });
            }
        }

        /// <summary>
        /// ドキュメントのダウンロードを行う
        /// </summary>
        /// <param name="docNumber">ドキュメント番号</param>
        /// <param name="versionNumber">バージョン番号</param>
        /// <param name="destinationFolderPath">ダウンロード先ディレクトリパス</param>
        /// <returns>各ダウンロードファイルのパス集合（キー：ドキュメントの拡張子、値：ファイルのフルパス）</returns>
        public override Dictionary<string, string> Download(string docNumber, string versionNumber, string destinationFolderPath)
        {
            string nameCurrentMethod = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(nameCurrentMethod,
    new Dictionary<string, object>() { { "docNumber", docNumber }, { "versionNumber", versionNumber },
        { "destinationFolderPath", destinationFolderPath } });
            Dictionary<string, string> results = new Dictionary<string, string>();

            try
            {
                // Both the document number and the version number go through
                // ConvertToInt32ForDocNo. The int overload then does the retrieval, extraction,
                // cleanup and error wrapping.
                int tempDocNo = CDtThereforeUtil.ConvertToInt32ForDocNo(docNumber);
                int tempVerNo = CDtThereforeUtil.ConvertToInt32ForDocNo(versionNumber);
                results = Download(tempDocNo, tempVerNo, destinationFolderPath);
                return results;
            }
            finally
            {
                debugLogger.MethodLeave(nameCurrentMethod,
                    new Dictionary<string, object>() { { "results.Count", results.Count } });
            }
        }
        #endregion
    }
}
