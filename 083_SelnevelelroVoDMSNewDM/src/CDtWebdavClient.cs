/*
 * Moves single files between the local file system and a WebDAV server over HttpWebRequest. Upload
 * streams a local file with PUT, and Download writes the body of a GET response to a local path.
 * Both check their arguments through CDtArgumentValidator and build requests through a chain of
 * private factory methods. That chain adds credentials, the connection group, WebDAV headers and
 * per-operation timeouts from ClientEnvironment and CDtTimeoutSettingReader. WebException protocol
 * errors are turned into DMS exception types by status code, and before the PUT, Upload probes the
 * parent folder with HEAD to decide whether the request body is buffered. One static logger
 * records each request, status and response body under a key built from the time of the call.
 */
namespace Selnevel.elroVo.DMS.NewDM
{
    using System;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Reflection;
    using System.Text;
    using System.Threading;

    using Selnevel.elroVo.DMS.Exception;
    using Selnevel.iWM.BizLayer.XBT;
    using Selnevel.elroVo.Common.Data;

    /// <summary>
    /// WebDAVサーバとのファイル送受信の基本的操作を提供する
    /// </summary>
    internal class CDtWebdavClient
    {
        /// <summary>
        /// Static and shared by every instance, so the static log helpers at the bottom write
        /// through the same logger as Upload and Download.
        /// </summary>
        internal static CDtLogging s_log = new CDtLogging();

        /// <summary>
        /// WebDAVのInsufficient Storageステータスコード
        /// </summary>
        private const int SC_INSUFFICIENT_STORAGE = 507;

        /// <summary>
        /// Supplies the cabinet path, credentials and connection group name. Argument validation
        /// and every request factory read it, so it must be non-null before Upload or Download
        /// runs.
        /// </summary>
        public CDtClientEnvironment ClientEnvironment { get; set; }

        /// <summary>
        /// 初期化を禁止する為にprivateにしている
        /// </summary>
        private CDtWebdavClient()
        {
        }

        /// <summary>
        /// 接続環境を指定して初期化する
        /// </summary>
        /// <param name="i_environment">接続環境</param>
        public CDtWebdavClient(CDtClientEnvironment i_environment)
        {
            this.ClientEnvironment = i_environment;
        }

        /// <summary>
        /// ファイルアップロード
        /// </summary>
        /// <param name="i_sourcePath">アップロード文書パス</param>
        /// <param name="i_destItem">アップロード先文書情報(ref.CDtItem()参考)</param>
        /// <param name="i_force">ファイル重複処理(true=重複されたファイルを上書き,false=上書きせず,CDtDuplicatedExceptionを発生)</param>
        /// <returns>None</returns>
        /// <exception cref="CDtDMSArgumentException">引数が不正の場合に発生</exception>
        /// <exception cref="CDtDuplicatedException">既に存在するファイルをアップロードした場合、i_forceがfalseの場合に発生</exception>
        /// <exception cref="CDtFileServerTimeoutException">接続エラーの場合に発生</exception>
        /// <exception cref="CDtUnauthorizedAccessException">接続エラーの場合に発生</exception>
        /// <exception cref="CDtDMSException">その他の例外が発生した場合に発生</exception>
        public virtual void Upload(string i_sourcePath, CDtItem i_destItem, bool i_force)
        {
            // The logging key is the time digits from getCallingId followed by the method name,
            // for example "105742Upload". Every argument, start and response log entry of this
            // call uses it.
            string dateId = getCallingId() + MethodBase.GetCurrentMethod().Name;
            s_log.LogLocalFunctionStart(dateId);
            s_log.LogComment(CDtLogging.Priority.MIDLOW, dateId + CDtLogging.ARG_SUFFIX, "Argument[0] = " + i_sourcePath, null);
            s_log.LogComment(CDtLogging.Priority.MIDLOW, dateId + CDtLogging.ARG_SUFFIX, "Argument[1] = " + i_destItem.ToString(), null);
            s_log.LogComment(CDtLogging.Priority.MIDLOW, dateId + CDtLogging.ARG_SUFFIX, "Argument[2] = " + i_force.ToString(), null);

            // 引数の事前検証
            CDtArgumentValidator.ValidateArgument(i_sourcePath);
            // Runs before any network call, so bad paths or items fail without contacting the
            // server.
            CDtArgumentValidator.ValidateArgument(this.ClientEnvironment.CabinetPath, i_destItem);

            // 上書き指定でなく、既にファイルが存在する場合は中断
            confirmOverwrite(i_destItem, i_force);

            // ファイルアップロード
            bool isExistItem = false;
            // Wraps FileInfo construction so that malformed or forbidden paths surface as
            // CDtDMSArgumentException or CDtUnauthorizedAccessException instead of framework
            // exceptions.
            FileInfo fileInfo = createFileInfoInstance(i_sourcePath);
            // isExistItem is later passed as AllowWriteStreamBuffering. It is true (buffered) for
            // an empty file, or when the HEAD probe got a 401 and returned false. It is false when
            // the probe succeeded.
            if (fileInfo.Exists)
            {
                s_log.LogComment(CDtLogging.Priority.MIDLOW, "Upload file size : [{0}] bytes", fileInfo.Length);
                if (fileInfo.Length == 0)
                {
                    // ファイルサイズが0バイトの場合は接続確認を行わない
                    isExistItem = true;
                }
                else
                {
                    // 接続可否を確認して書き込みバッファリングの要否を判別する
                    isExistItem = !this.checkConnected(i_destItem.Location);
                }
            }
            else
            {
                // The probe still runs for a missing source path; opening the file is left to the
                // FileStream below.
                s_log.LogComment(CDtLogging.Priority.MIDLOW, "Upload file is not Exists");

                // ファイルが無い場合でも書き込みバッファリングの要否を判別する
                isExistItem = !this.checkConnected(i_destItem.Location);
            }

            // ファイルアップロード補助処理
            CDtFileUploadHelper fileUploadHelper = new CDtFileUploadHelper();

            // The finally block runs Cleanup on the helper whether the transfer succeeds or
            // throws, and it runs after the using block has already closed the source stream.
            try
            {
                // Opens the path returned by the helper's GetSourceFile, not i_sourcePath
                // directly. It is opened read-only, and FileShare.Read lets other readers open it
                // at the same time.
                using (FileStream source = new FileStream(fileUploadHelper.GetSourceFile(i_sourcePath), FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // Content-Length comes from the opened stream, so it describes the file the
                    // helper returned rather than the FileInfo checked above.
                    long contentLength = source.Length;
                    // PreAuthenticate is false here; only the HEAD probe pre-authenticates.
                    HttpWebRequest putRequest = this.createHttpWebRequestForUpload(i_destItem.Location, MethodName.PUT, false, contentLength, isExistItem);

                    // The buffer is 4096 bytes, or the file length if smaller; a 1000-byte file
                    // gets a 1000-byte buffer. A zero-length file gets a zero-length buffer, and
                    // the send loop then never runs.
                    byte[] buffer = new byte[(int)Math.Min(4096, contentLength)];
                    try
                    {
                        logHttpWebRequest(putRequest);

                        // The whole body goes to the request stream before GetResponse is called.
                        // Content-Length was fixed in advance, so the bytes written must total
                        // exactly contentLength.
                        using (Stream netStream = putRequest.GetRequestStream())
                        {
                            int readSize = 0;
                            long loopCnt = 1L;
                            long totalReadSize = 0;

                            // Runs until contentLength bytes are sent; 10000 bytes go out as 4096,
                            // 4096 and 1808. Only bytes actually read are added to totalReadSize.
                            while (totalReadSize < contentLength)
                            {
                                readSize = source.Read(buffer, 0, buffer.Length);
                                if (readSize != 0)
                                {
                                    netStream.Write(buffer, 0, readSize);
                                    // Each chunk is flushed right after it is written, before the
                                    // next read from the file.
                                    netStream.Flush();

                                    // 送信データ増分計算
                                    totalReadSize += readSize;
                                }

                                loopCnt++;
                            }

                            // GetResponse completes the PUT. Error statuses arrive as WebException
                            // and are mapped in the catch below, so this block sees only success
                            // codes and redirects that were not followed.
                            using (HttpWebResponse response = (HttpWebResponse)putRequest.GetResponse())
                            {
                                logHttpWebResponseStatusCode(response);

                                HttpStatusCode status = response.StatusCode;
                                // Only 201, 200 and 204 count as success. Other 2xx codes are
                                // raised as CDtDMSException, because non-2xx codes already
                                // arrive as WebException.
                                if (!HttpStatusCode.Created.Equals(status) && !HttpStatusCode.OK.Equals(status) && !HttpStatusCode.NoContent.Equals(status))
                                {
                                    // The status name becomes the message, and the server's status
                                    // description is wrapped as the inner exception.
                                    throw CDtDMSException.NewInstance(status.ToString(), CDtDMSException.NewInstance(response.StatusDescription));
                                }
                                // The reply body is logged only after the status has been
                                // accepted.
                                logHttpWebResponse(dateId, response);
                            }
                        }
                    }
                    catch (WebException e)
                    {
                        // Every WebException is logged first, whether it is then translated or
                        // rethrown.
                        s_log.LogErrorException(e);
                        // Only protocol errors carry an HTTP status to map. Timeouts, DNS failures
                        // and dropped connections fall through to the bare rethrow at the end.
                        if (WebExceptionStatus.ProtocolError.Equals(e.Status))
                        {
                            HttpWebResponse response = e.Response as HttpWebResponse;
                            // If no HttpWebResponse is attached, the status defaults to 400
                            // BadRequest, which reaches the default branch and becomes a generic
                            // CDtDMSException.
                            HttpStatusCode status = response != null ? response.StatusCode : HttpStatusCode.BadRequest;

                            switch (status)
                            {
                                case HttpStatusCode.Unauthorized:
                                    // 401 during the PUT becomes a credential error, unlike the
                                    // HEAD probe, which ignores 401.
                                    throw CDtCredentialException.NewInstance(e.Message, e);
                                case HttpStatusCode.Conflict:
                                    // 上書き指定かつ、アップロード先がフォルダであれば重複として扱う
                                    if (i_force && this.existsFolderItem(i_destItem))
                                    {
                                        throw CDtDuplicatedException.NewInstance(e.Message, i_destItem.Location, e);
                                    }
                                    // Any 409 not reported as a duplicate above, including every
                                    // 409 when i_force is false, becomes a generic DMS error.
                                    throw CDtDMSException.NewInstance(e.Message, e);
                                case HttpStatusCode.RequestEntityTooLarge:
                                    // 413 gets its own exception type so callers can tell a size
                                    // limit from other failures.
                                    throw CDtDMSRequestEntityTooLargeException.NewInstance(e.Message, e);
                                case HttpStatusCode.Found:
                                    // 302 is reported as a server timeout: a new WebException with
                                    // status Timeout that wraps the original.
                                    throw new WebException("HttpStatusCode=[302] Server Timeout.", e, WebExceptionStatus.Timeout, null);
                                default:
                                    // 507 is matched by comparing the int value against
                                    // SC_INSUFFICIENT_STORAGE and is raised as
                                    // CDtDBLockedException.
                                    if ((int)status == SC_INSUFFICIENT_STORAGE)
                                    {
                                        throw CDtDBLockedException.NewInstance(e.Message, e);
                                    }
                                    throw CDtDMSException.NewInstance(e.Message, e);
                            }
                        }

                        // Non-protocol failures are rethrown with their original WebException and
                        // stack trace.
                        throw;
                    }
                }
            }
            finally
            {
                // ファイルアップロード補助処理片付け
                if (null != fileUploadHelper)
                {
                    fileUploadHelper.Cleanup();
                }
            }

            // Reached only when no exception escaped, so failed uploads log a start entry without
            // an end entry.
            s_log.LogLocalFunctionEnd(dateId);
        }

        /// <summary>
        /// アイテムをダウンロードする。
        /// </summary>
        /// <param name="i_sourceItem">ダウンロードするアイテム情報</param>
        /// <param name="i_destPath">ダウンロード先パス情報</param>
        /// <param name="i_force">上書き指定フラグ</param>
        /// <exception cref="CDtDMSArgumentException">引数が不正の場合に発生</exception>
        /// <exception cref="CDtUnauthorizedAccessException">アクセス権が無い場合に発生</exception>
        /// <exception cref="CDtDuplicatedException">上書きしないが同名ファイルが存在する場合に発生</exception>
        /// <exception cref="CDtFileServerTimeoutException">接続エラーの場合に発生</exception>
        public void Download(CDtItem i_sourceItem, string i_destPath, bool i_force)
        {
            // 引数の事前検証
            CDtArgumentValidator.ValidateArgument(this.ClientEnvironment.CabinetPath, i_sourceItem);

            // ディレクトリの場合は中断
            CDtArgumentValidator.ValidateFileArgument(i_sourceItem);

            // After checking the item against the cabinet and rejecting folders, this overload
            // hands the item's Location to the path overload as the request URI.
            this.Download(i_sourceItem.Location, i_destPath, i_force);
        }

        /// <summary>
        /// アイテムをダウンロードする。
        /// </summary>
        /// <param name="i_sourcePath">ダウンロードするアイテム情報</param>
        /// <param name="i_destPath">ダウンロード先パス情報</param>
        /// <param name="i_force">上書き指定フラグ</param>
        /// <exception cref="CDtDMSArgumentException">引数が不正の場合に発生</exception>
        /// <exception cref="CDtUnauthorizedAccessException">アクセス権が無い場合に発生</exception>
        /// <exception cref="CDtDuplicatedException">上書きしないが同名ファイルが存在する場合に発生</exception>
        /// <exception cref="CDtFileServerTimeoutException">接続エラーの場合に発生</exception>
        public void Download(string i_sourcePath, string i_destPath, bool i_force)
        {
            string dateId = getCallingId() + MethodBase.GetCurrentMethod().Name;
            s_log.LogLocalFunctionStart(dateId);
            s_log.LogComment(CDtLogging.Priority.MIDLOW, dateId + CDtLogging.ARG_SUFFIX, "Argument[0] = " + i_sourcePath, null);
            s_log.LogComment(CDtLogging.Priority.MIDLOW, dateId + CDtLogging.ARG_SUFFIX, "Argument[1] = " + i_destPath, null);
            s_log.LogComment(CDtLogging.Priority.MIDLOW, dateId + CDtLogging.ARG_SUFFIX, "Argument[2] = " + i_force.ToString(), null);

            // 引数の事前検証
            CDtArgumentValidator.ValidateArgument(i_destPath);

            // 強制(上書き)指定で無ければ既に存在するファイルならば中断
            if (!i_force && File.Exists(i_destPath))
            {
                // The local check happens before any request is sent. When i_force is true, an
                // existing file is instead truncated by FileMode.Create further down.
                throw CDtDuplicatedException.NewInstance("file already exists at destination path.", i_destPath);
            }

            // Declared outside the try so the finally block can close it on every exit path.
            FileStream destFileStream = null;

            try
            {
                // The source URI is used as given; only the CDtItem overload validates it against
                // the cabinet.
                HttpWebRequest getRequest = this.createHttpWebRequestForDownload(i_sourcePath, MethodName.GET);

                logHttpWebRequest(getRequest);

                // HTTP error statuses surface here as WebException before the local file is
                // created, so a 404 leaves no empty file behind.
                HttpWebResponse response = (HttpWebResponse)getRequest.GetResponse();
                logHttpWebResponseStatusCode(response);
#pragma warning disable
                using (Stream responseStream = response.GetResponseStream())
                {
                    // Makes up to 10 attempts to create the local file, 500 ms apart. Only
                    // SecurityException and UnauthorizedAccessException are retried; any other
                    // exception leaves the loop at once and propagates without being wrapped.
                    for (int retryCountdown = 1; retryCountdown <= 10; retryCountdown++)
                    {
                        try
                        {
                            // FileMode.Create overwrites an existing file, which the i_force check
                            // above has already allowed.
                            destFileStream = new FileStream(i_destPath, FileMode.Create);

                            break;
                        }
                        catch (System.Security.SecurityException e)
                        {
                            // retryCountdown counts up from 1, so attempts 1 to 9 sleep and retry
                            // and attempt 10 throws. The longest total wait is 9 × 500 ms = 4.5 s.
                            if (10 > retryCountdown)
                            {
                                Thread.Sleep(500);
                                s_log.LogComment(CDtLogging.Priority.MIDLOW, "Download() FileStream failed. retry-count={0} : method={1} : ex={2} : message={3}"
                                                                    , retryCountdown, MethodBase.GetCurrentMethod().Name, e.GetType().Name, e.Message);
                            }
                            else
                            {
                                throw CDtUnauthorizedAccessException.NewInstance("Security exception had occurred.", e);
                            }
                        }
                        catch (UnauthorizedAccessException e)
                        {
                            if (10 > retryCountdown)
                            {
                                Thread.Sleep(500);
                                s_log.LogComment(CDtLogging.Priority.MIDLOW, "Download() FileStream failed. retry-count={0} : method={1} : ex={2} : message={3}"
                                                                   , retryCountdown, MethodBase.GetCurrentMethod().Name, e.GetType().Name, e.Message);
                            }
                            else
                            {
                                // Opening a directory path as a file raises
                                // UnauthorizedAccessException. After the last attempt, a directory
                                // at the destination is therefore reported as a duplicate rather
                                // than an access error.
                                if (Directory.Exists(i_destPath))
                                {
                                    throw CDtDuplicatedException.NewInstance("The specified destination path exists already as a directory.", e);
                                }

                                throw CDtUnauthorizedAccessException.NewInstance("Unauthorized access exception had occurred.", e);
                            }
                        }
                    }

                    // The buffer is 4096 bytes, or the Content-Length if smaller. An unknown
                    // length (-1) uses 4096. A Content-Length of 0 gives a zero-length buffer, so
                    // the first Read returns 0 and the copy ends.
                    byte[] buffer = new byte[(int)Math.Min(4096, response.ContentLength == -1 ? 4096 : response.ContentLength)];
                    int readSize = 0;

                    // Copies until Read returns 0; the final pass writes zero bytes, which changes
                    // nothing in the file.
                    do
                    {
                        readSize = responseStream.Read(buffer, 0, buffer.Length);
                        destFileStream.Write(buffer, 0, readSize);
                    }
                    while (readSize != 0);

                    // GetResponse is called again on the same request, and the variable is
                    // reassigned and disposed here. Any status other than 200 is raised as
                    // CDtDMSException after the file has already been written.
                    using (response = (HttpWebResponse)getRequest.GetResponse())
                    {
                        if (!HttpStatusCode.OK.Equals(response.StatusCode))
                        {
                            throw CDtDMSException.NewInstance(response.StatusCode.ToString());
                        }
                        logHttpWebResponse(dateId, response);
                    }
                }
#pragma warning restore

            }
            catch (WebException e)
            {
                s_log.LogErrorException(e);
                // The status mapping follows the same pattern as Upload, but 404 becomes
                // CDtItemNotFoundException and 409 becomes CDtAccessDeniedException.
                if (WebExceptionStatus.ProtocolError.Equals(e.Status))
                {
                    HttpWebResponse response = e.Response as HttpWebResponse;
                    HttpStatusCode status = response != null ? response.StatusCode : HttpStatusCode.BadRequest;
                    switch (status)
                    {
                        case HttpStatusCode.Unauthorized:
                            throw CDtCredentialException.NewInstance(e.Message, e);
                        case HttpStatusCode.NotFound:
                            throw CDtItemNotFoundException.NewInstance(e.Message, e);
                        case HttpStatusCode.Conflict:
                            throw CDtAccessDeniedException.NewInstance(e.Message, e);
                        case HttpStatusCode.Found:
                            throw new WebException("HttpStatusCode=[302] Server Timeout.", e, WebExceptionStatus.Timeout, null);
                        default:
                            throw CDtDMSException.NewInstance(e.Message, e);
                    }
                }

                throw;
            }

            finally
            {
                // The stream is still null when every create attempt failed, and it is skipped
                // then.
                if (destFileStream != null)
                {
                    destFileStream.Close();
                    destFileStream.Dispose();
                }
            }
            s_log.LogLocalFunctionEnd(dateId);
        }


        /// <summary>
        /// HttpWebRequestインスタンスを生成する。条件は以下の通り
        /// Credential:認証情報を設定する。
        /// メソッド名を設定する。
        /// 認証済みコネクションの共有を許可する。
        /// コネクショングループ名を設定する。
        /// </summary>
        /// <param name="i_requestUriString">リクエスト先URI</param>
        /// <param name="i_methodName">メソッド名</param>
        /// <returns>HttpWebRequestインスタンス</returns>
        private HttpWebRequest createHttpWebRequest(string i_requestUriString, string i_methodName)
        {
            // All three request paths (download, upload and the HEAD probe) go through this
            // overload, so the cabinet check runs before every request the class sends.
            this.ClientEnvironment.CheckCabinetExists();

            // The factory escapes the URI string before the request object is created.
            HttpWebRequest request = CDtWebServiceFactory.CreateHttpWebRequest(i_requestUriString);

            request.Credentials = this.ClientEnvironment.Credential;

            request.Method = i_methodName;

            // Lets requests in the same connection group reuse an already authenticated connection
            // instead of authenticating each one again.
            request.UnsafeAuthenticatedConnectionSharing = true;
#pragma warning disable
            // The group name comes from the environment, so connection sharing is scoped to
            // requests that use the same group.
            request.ConnectionGroupName = this.ClientEnvironment.ConnectionGroupName;
#pragma warning restore
            return request;
        }

        /// <summary>
        /// ダウンロード用HttpWebRequestインスタンスを生成する。
        /// タイムアウトにダウンロード用のタイムアウトを設定する。
        /// </summary>
        /// <param name="i_requestUriString">リクエスト先URI</param>
        /// <param name="i_methodName">メソッド名</param>
        /// <returns>HttpWebRequestインスタンス</returns>
        private HttpWebRequest createHttpWebRequestForDownload(string i_requestUriString, string i_methodName)
        {
            HttpWebRequest request = this.createHttpWebRequest(i_requestUriString, i_methodName);
            request.Timeout = CDtTimeoutSettingReader.GetDownloadTimeout();

            return request;
        }

        /// <summary>
        /// HttpWebRequestインスタンスを生成する。条件は以下の通り
        /// コネクションを維持する。
        /// Translateヘッダを"f"に設定。
        /// Pragmaヘッダを"no-cache"に設定。(HTTP/1.1非対応プロキシへの指示)
        /// 事前認証の有無を設定する。
        /// </summary>
        /// <param name="i_requestUriString">リクエスト先URI</param>
        /// <param name="i_methodName">メソッド名</param>
        /// <param name="i_preAuthenticate">認証リクエストを受け取る前に認証を行う(true)か、認証リクエストに対して応答する(false)か。</param>
        /// <returns>HttpWebRequestインスタンス</returns>
        private HttpWebRequest createHttpWebRequest(string i_requestUriString, string i_methodName, bool i_preAuthenticate)
        {
            // Builds on the two-argument overload and adds the WebDAV-oriented headers; used by
            // Upload's PUT and by the HEAD probe.
            HttpWebRequest request = this.createHttpWebRequest(i_requestUriString, i_methodName);

            request.KeepAlive = true;
            // "Translate: f" is a WebDAV request header that asks the server for the resource
            // itself rather than its processed output.
            request.Headers.Add(HttpRequestHeader.Translate, @"f");
            request.Headers.Add(HttpRequestHeader.Pragma, "no-cache");

            // Sets again the same value the base overload already applied.
            request.UnsafeAuthenticatedConnectionSharing = true;
            request.PreAuthenticate = i_preAuthenticate;

#pragma warning disable
            // Same value the base overload already set; repeating it has no further effect.
            request.ConnectionGroupName = this.ClientEnvironment.ConnectionGroupName;
#pragma warning restore
            return request;
        }

        /// <summary>
        /// アップロード用HttpWebRequestインスタンスを生成する。
        /// </summary>
        /// <param name="i_requestUriString">リクエスト先URI</param>
        /// <param name="i_methodName">メソッド名</param>
        /// <param name="i_preAuthenticate">認証リクエストを受け取る前に認証を行う(true)か、認証リクエストに対して応答する(false)か</param>
        /// <param name="i_contentLength">Content-Length</param>
        /// <param name="i_allowWriteStreamBuffering">書き込み前に HTTP データをバッファーリングする場合は true。それ以外の場合は false。</param>
        /// <returns>HttpWebRequestインスタンス</returns>
        private HttpWebRequest createHttpWebRequestForUpload(string i_requestUriString, string i_methodName,
                                                        bool i_preAuthenticate, long i_contentLength, bool i_allowWriteStreamBuffering)
        {
            HttpWebRequest request = this.createHttpWebRequest(i_requestUriString, i_methodName, i_preAuthenticate);
            // The upload timeout replaces the default HttpWebRequest timeout.
            request.Timeout = CDtTimeoutSettingReader.GetUploadTimeout();
            // Content-Length is fixed before the body is written, and Upload passes the length of
            // the opened source stream.
            request.ContentLength = i_contentLength;
            // With buffering off, the body streams straight to the network instead of being held
            // in memory for a resend after an authentication challenge. For that reason Upload
            // turns it off only after the HEAD probe succeeded.
            request.AllowWriteStreamBuffering = i_allowWriteStreamBuffering;

            return request;
        }

        /// <summary>
        /// 指定URIに接続できるか確認する
        /// </summary>
        /// <param name="i_url">URI</param>
        /// <returns>true=接続成功 / false=認証エラー</returns>
        private bool checkConnected(string i_url)
        {
            // URIの末尾のセグメントを除いた親フォルダに対してHEADリクエストを送る
            string optionsUrl = i_url.Substring(0, i_url.LastIndexOf("/", System.StringComparison.OrdinalIgnoreCase));
            HttpWebRequest optionsRequest = this.createHttpWebRequest(optionsUrl, "HEAD", true);
#pragma warning disable
            // Uses the connection-check timeout rather than the upload timeout.
            optionsRequest.Timeout = CDtTimeoutSettingReader.GetCheckConnectTimeout();
#pragma warning restore
            try
            {
                logHttpWebRequest(optionsRequest);

                // Any success status counts as connected. The response is closed at once because
                // only the status matters.
                HttpWebResponse response = (HttpWebResponse)optionsRequest.GetResponse();
                logHttpWebResponseStatusCode(response);
                response.Close();
            }
            catch (WebException e)
            {
                s_log.LogErrorException(e);
                if (WebExceptionStatus.ProtocolError.Equals(e.Status))
                {
                    HttpWebResponse response = e.Response as HttpWebResponse;
                    HttpStatusCode status = response != null ? response.StatusCode : HttpStatusCode.BadRequest;
                    switch (status)
                    {
                        case HttpStatusCode.Unauthorized:
                            // Returning false makes Upload turn on write buffering for the PUT
                            // that follows.
                            s_log.LogComment(CDtLogging.Priority.MIDLOW, "Ignore Exception : method={0} : ex={1} : message={2}"
                                                      , MethodBase.GetCurrentMethod().Name, e.GetType().Name, e.Message);
                            // 本メソッドで401を出しても意味ないので無視してdav通信に任せる
                            return false;
                        case HttpStatusCode.NotFound:
                            // A missing parent folder stops the upload with
                            // CDtItemNotFoundException before any data is sent.
                            throw CDtItemNotFoundException.NewInstance(e.Message, e);
                        case HttpStatusCode.Found:
                            throw new WebException("HttpStatusCode=[302] Server Timeout.", e, WebExceptionStatus.Timeout, null);
                        default:
                            throw CDtDMSException.NewInstance(e.Message, e);
                    }
                }

                throw;
            }

            return true;
        }

        /// <summary>
        /// アイテムの上書き設定
        /// </summary>
        /// <param name="i_item">アイテム情報</param>
        /// <param name="i_force">上書き指定フラグ</param>
        private void confirmOverwrite(CDtItem i_item, Boolean i_force)
        {
            // 強制(上書き)指定で無ければ既に存在するならば中断
            if (!i_force && this.existsItem(i_item))
            {
                // Because of the short-circuit on i_force, the server existence query runs only
                // for non-forced uploads.
                throw CDtDuplicatedException.NewInstance("file already exists at destination file.", i_item.Location);
            }
        }

        /// <summary>
        /// アイテムの存在確認
        /// </summary>
        /// <param name="item">アイテム情報</param>
        /// <returns>アイテムが存在するかどうか</returns>
        private bool existsItem(CDtItem item)
        {
            // Starts as true, so only CDtItemNotFoundException counts as absent; any other failure
            // of the lookup propagates to the caller.
            bool ret = true;

            try
            {
                CDtItemListClient list = new CDtItemListClient(this.ClientEnvironment);

                // Only whether this throws matters; the returned properties are discarded.
                list.GetItemProperties(null, null, item);
            }
            catch (CDtItemNotFoundException)
            {
                // Itemが存在しなかった場合はFalseを返す
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// アイテムがフォルダかどうかの確認
        /// </summary>
        /// <param name="file">アイテム情報</param>
        /// <returns>アイテムがフォルダかどうか</returns>
        private bool existsFolderItem(CDtItem file)
        {
            CDtItemListClient list = new CDtItemListClient(this.ClientEnvironment);
            // Fetches the item and compares its FileType with FOLDER. Upload calls this only to
            // classify a 409 during a forced upload.
            return list.GetItem(null, null, file).FileType == DtItemType.FOLDER;
        }

        /// <summary>
        ///  ロギングリクエスト情報
        /// </summary>
        /// <param name="request">リクエスト</param>
        private static void logHttpWebRequest(HttpWebRequest request)
        {
            // A null request is skipped, and nothing is logged.
            if (request != null)
            {
                // Logged as a function start under this method's name;
                // logHttpWebResponseStatusCode writes the matching end entry.
                s_log.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Method={0}", request.Method);
                s_log.LogComment(CDtLogging.Priority.MIDLOW, "Request : Address=[{0}]" +
                                                                  "Method=[{1}]" +
                                                                  "KeepAlive=[{2}]" +
                                                                  "UnsafeAuthConShareing=[{3}]" +
                                                                  "AllowBuffering=[{4}]" +
                                                                  "PreAuthenticate=[{5}]" +
                                                                  "Timeout[{6}]" +
                                                                  "UserAgent=[{7}]" +
                                                                  "ContentLength=[{8}]" +
                                                                  "ContentType=[{9}]",
                                                                    request.Address,
                                                                    request.Method,
                                                                    request.KeepAlive,
                                                                    request.UnsafeAuthenticatedConnectionSharing,
                                                                    request.AllowWriteStreamBuffering,
                                                                    request.PreAuthenticate,
                                                                    request.Timeout,
                                                                    request.UserAgent,
                                                                    request.ContentLength,
                                                                    request.ContentType);
            }
        }

        /// <summary>
        /// ロギングレスポンスステイタスコード
        /// </summary>
        /// <param name="response">レスポンス</param>
        private static void logHttpWebResponseStatusCode(HttpWebResponse response)
        {
            if (response != null)
            {
                // Writes the end entry that pairs with the start written by logHttpWebRequest.
                s_log.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
                s_log.LogComment(CDtLogging.Priority.MIDLOW, "Response : StatusCode=[{0}]", response.StatusCode);
            }
        }

        /// <summary>
        /// ロギングレスポンス情報
        /// </summary>
        /// <param name="dateId">ロギングキーワード</param>
        /// <param name="response">レスポンス</param>
        private static void logHttpWebResponse(string dateId, HttpWebResponse response)
        {
            string message = string.Empty;

            if (response != null)
            {
                // Reads the whole body as text into the log. If the stream cannot be read, the
                // response object's ToString is logged instead.
                if (response.GetResponseStream().CanRead)
                {
                    using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    {
                        message = reader.ReadToEnd();
                        reader.Close();
                    }
                }
                else
                {
                    message = response.ToString();
                }
            }

            // A null response still produces a log entry, with an empty message under the
            // RES_SUFFIX key.
            s_log.LogComment(dateId + CDtLogging.RES_SUFFIX, message, CDtLogging.Priority.MIDLOW);

        }

        /// <summary>
        /// ファイル情報の取得
        /// </summary>
        /// <param name="filePath">ファイルパス</param>
        /// <returns>ファイル情報</returns>
        private static FileInfo createFileInfoInstance(string filePath)
        {
            FileInfo fileInfo = null;
            try
            {
                // Only construction is guarded here. The file need not exist, and the caller
                // checks Exists itself.
                fileInfo = new FileInfo(filePath);
            }
            catch (ArgumentNullException e)
            {
                // ArgumentNullException derives from ArgumentException, so its catch must come
                // before the ArgumentException catch or the code will not compile.
                throw CDtDMSArgumentException.NewInstance("Argument is null. i_sourcePath=" + filePath, e);
            }
            catch (System.Security.SecurityException e)
            {
                throw CDtUnauthorizedAccessException.NewInstance("It failed at filesystem operation due to the problem of the access authority. i_sourcePath=" + filePath, e);
            }
            catch (ArgumentException e)
            {
                throw CDtDMSArgumentException.NewInstance("Argument is illegal. i_sourcePath=" + filePath, e);
            }
            catch (UnauthorizedAccessException e)
            {
                throw CDtUnauthorizedAccessException.NewInstance("It failed at filesystem operation due to the problem of the access authority. i_sourcePath=" + filePath, e);
            }
            catch (PathTooLongException e)
            {
                // PathTooLongException and NotSupportedException also map to
                // CDtDMSArgumentException, so callers see every path-format problem as the same
                // argument error.
                throw CDtDMSArgumentException.NewInstance("Argument is illegal. i_sourcePath=" + filePath, e);
            }
            catch (NotSupportedException e)
            {
                throw CDtDMSArgumentException.NewInstance("Argument was illegal. i_sourcePath=" + filePath, e);
            }
            return fileInfo;
        }

        /// <summary>
        /// ロギング用呼び出しキーワード取得
        /// </summary>
        /// <returns>ロギング用呼び出しキーワードの取得</returns>
        private static string getCallingId()
        {
            // Uses local time, not UTC.
            DateTime now = DateTime.Now;
            // Joins hour, minute, second and millisecond without padding, so 10:05:07.042 gives
            // "105742". Different times can give the same key: 01:23:04.056 and 12:34:05.006 both
            // give "123456".
            return new StringBuilder().Append(now.Hour).Append(now.Minute).Append(now.Second).Append(now.Millisecond).ToString();
        }

    }
}
