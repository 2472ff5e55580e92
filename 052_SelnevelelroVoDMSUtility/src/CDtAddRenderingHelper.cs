/*
 * Opens a document through CDtDesktopDocumentModelWrapper and reads its annotation flag,
 * annotation text, total page count and first-page PDF thumbnail set. An instance opens the
 * wrapper in its constructor, lazily caches each value in its own field, turns read failures into
 * logged defaults, and closes the wrapper in Dispose. The static GetAnnotationFromFile overloads
 * open, read and close a wrapper in one call under s_lockObj, so those reads run one at a time. A
 * password-needed or unsupported-security-handler failure sets the static s_isThumbnailFromOS
 * flag, which IsThumbnailFromOS() reports and all instances share.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using System;
using System.Collections.Specialized;
using System.Reflection;
using System.Text.RegularExpressions;
using Selnevel.elroVo.DocumentModel.Common.Thumbnail;

namespace Selnevel.elroVo.DMS.Utility
{
    using Exception = System.Exception;

    /// <summary>
    /// CDtAddRenderingHelperクラス
    /// </summary>
    public class CDtAddRenderingHelper : IDisposable
    {
        /// <summary>ロガー</summary>
        private static readonly Selnevel.iW.Common.Library.Log.CIwLogger s_logger = Selnevel.iW.Common.Library.Log.CIwLogManager.GetLogger("DMS");
        /// <summary>ロックオブジェクト</summary>
        public static readonly object s_lockObj = new object();

        /// <summary>ドキュメント モデル ラッパ</summary>
        private CDtDesktopDocumentModelWrapper m_documentModelWrapper;
        /// <summary>アノテーション有無</summary>
        private bool? m_hasAnnotation;
        /// <summary>アノテーションテキスト（デスクトップ使用のCDtAnnotationInfoクラス参照）</summary>
        private StringCollection m_annotationText;
        /// <summary>総ページ数（デスクトップ使用のCDtAnnotationInfoクラス参照）</summary>
        private long? m_totalPages;
        /// <summary> PDFサムネイル</summary>
        private CDtPDFThumbnailSet m_pdfThumbnail = null;
        /// <summary>サムネイルをOSから取得したかどうか</summary>
        private static bool s_isThumbnailFromOS = false;

        /// <summary>
        /// 正規表現（スラッシュ）
        /// </summary>
        private static Regex s_slashRegex = new Regex("/", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="i_filePath">プレビュー対象のファイルパス</param>
        public CDtAddRenderingHelper(string i_filePath)
        {
            // The flag is static, so it is cleared here for every new instance and then set again
            // only if opening this file fails with one of the two security-related codes.
            s_isThumbnailFromOS = false;
            try
            {
                // On success the wrapper stays open for this instance's lifetime and is read by
                // the Get methods; if opening throws, the field stays null and every getter falls
                // back to its empty default (false, an empty collection or null).
                this.m_documentModelWrapper = createDesktopDocumentModelWrapper(i_filePath);
            }
            catch (Exception ex)
            {
                // エラーログ出力
                LoggingDesktopDocumentModelException(ex);
                // Records whether the failure carried a password-needed or
                // unsupported-security-handler code, as decided by
                // IsThumbnailFromOS(IwErrorCode?).
                s_isThumbnailFromOS = IsThumbnailFromOSException(ex);
                if (this.m_documentModelWrapper != null)
                {
                    disposeDesktopDocumentModelWrapper(this.m_documentModelWrapper);
                    this.m_documentModelWrapper = null;
                }
            }
        }

        /// <summary>
        /// アノテーション有無を得る
        /// </summary>
        /// <returns>true ：アノテーションあり、false：アノテーション無し</returns>
        public bool GetHasAnnotation()
        {
            try
            {
                // The nullable field doubles as a "not read yet" marker: once it holds a value,
                // later calls return it without touching the wrapper again.
                if (!this.m_hasAnnotation.HasValue)
                {
                    if (this.m_documentModelWrapper == null)
                    {
                        // No open document means no annotations; this false is cached like a real
                        // answer.
                        this.m_hasAnnotation = false;
                    }
                    else
                    {
                        this.m_hasAnnotation = this.m_documentModelWrapper.ContainsAnnotation;
                    }
                }
                return this.m_hasAnnotation.Value;
            }
            catch (Exception ex)
            {
                // エラーログ出力
                LoggingDesktopDocumentModelException(ex);
                // A failed read is also cached as false, so the wrapper is not queried again on
                // later calls.
                this.m_hasAnnotation = false;
                return this.m_hasAnnotation.Value;
            }
        }

        /// <summary>
        /// アノテーションテキストリストを得る
        /// </summary>
        /// <returns>アノテーションテキストリスト</returns>
        public StringCollection GetAnnotationText()
        {
            try
            {
                // The same collection object is stored and returned on every later call, so
                // changes a caller makes to it are seen by later callers of this instance.
                if (this.m_annotationText == null)
                {
                    if (this.m_documentModelWrapper == null)
                    {
                        this.m_annotationText = new StringCollection();
                    }
                    else
                    {
                        this.m_annotationText = this.m_documentModelWrapper.GetAnnotationTextList();
                    }
                }
                return this.m_annotationText;
            }
            catch (Exception ex)
            {
                // エラーログ出力
                LoggingDesktopDocumentModelException(ex);
                // After a failure an empty collection is cached, so later calls return it without
                // retrying the wrapper.
                this.m_annotationText = new StringCollection();
                return this.m_annotationText;
            }
        }

        /// <summary>
        /// 総ページ数を得る
        /// </summary>
        /// <returns>総ページ数(TIFFの場合は取得不可)</returns>
        public long? GetTotalPages()
        {
            try
            {
                if (!this.m_totalPages.HasValue)
                {
                    if (this.m_documentModelWrapper == null)
                    {
                        // Unlike the other getters, null is returned here without caching
                        // anything, so each call checks the wrapper again.
                        return null;
                    }
                    // Only a successful read is cached; from then on the stored count is returned
                    // directly.
                    this.m_totalPages = this.m_documentModelWrapper.GetTotalPage();
                }
                return this.m_totalPages.Value;
            }
            catch (Exception ex)
            {
                // エラーログ出力
                LoggingDesktopDocumentModelException(ex);
                // The failure is not cached: m_totalPages stays empty and the next call asks the
                // wrapper again.
                return null;
            }
        }

        /// <summary>
        /// PDFサムネイルを得る
        /// </summary>
        /// <param name="i_disableLargeThumbnail">大サムネイルの無効フラグ/True＝大サムネイルの表示を無効</param>
        /// <returns>PDFサムネイル</returns>
        public CDtPDFThumbnailSet GetPDFThumbnail(bool i_disableLargeThumbnail)
        {
            try
            {
                // The set is built once; i_disableLargeThumbnail only matters on the call that
                // builds it, and later calls return the cached set whatever flag they pass.
                if (this.m_pdfThumbnail == null)
                {
                    if (this.m_documentModelWrapper == null)
                    {
                        return null;
                    }
                    // If getThumbnailSet returns null, nothing is cached and the next call tries
                    // again.
                    this.m_pdfThumbnail = getThumbnailSet(this.m_documentModelWrapper, i_disableLargeThumbnail);
                }
                return this.m_pdfThumbnail;
            }
            catch (Exception ex)
            {
                // エラーログ出力
                LoggingDesktopDocumentModelException(ex);
                // A thumbnail failure updates the shared flag as the constructor does, and also
                // clears it when the error is of any other kind.
                s_isThumbnailFromOS = IsThumbnailFromOSException(ex);
                return null;
            }
        }
        /// <summary>
        /// 例外情報から、CPDFLのエラーコードを取得する
        /// </summary>
        /// <returns>エラーコード</returns>
        /// <param name="ex">例外情報</param>
        public static IwErrorCode? GetCPDFLErrorCodeFromException(System.Exception ex)
        {
            IwErrorCode? errorCode = null;
            // The branches are tried in order and the first match wins, so a
            // CDtNeedPasswordException always maps to DalviniaErrorPasswordNeeded without reading a code
            // from the exception. Any other exception type leaves the result null.
            if (ex is CDtNeedPasswordException)
            {
                s_logger.LogWarning(
                    "CDtAddRenderingHelper {0}:{1}",
                    ex.GetType().Name,
                    ex.Message);
                errorCode = IwErrorCode.DalviniaErrorPasswordNeeded;
            }
            else if (ex is CIwAPIException)
            {
                s_logger.LogWarning(
                    "CDtAddRenderingHelper {0}:{1}",
                    ex.GetType().FullName,
                    ex.Message);
                // The API exception already carries its code as an IwErrorCode.
                errorCode = (ex as CIwAPIException).ErrorCode;
            } 
            else if (ex is CIwException)
            {
                s_logger.LogWarning(
                    "CDtAddRenderingHelper {0}:{1}",
                    ex.GetType().FullName,
                    ex.Message);
                // The raw return code is cast to IwErrorCode without a range check, so a code with
                // no named member still comes back as that number.
                errorCode = (IwErrorCode)((CIwException)ex)._ReturnCode;
            }
            // The result is logged even when it is null, which happens for any exception type not
            // matched above.
            s_logger.LogComment(2, "CDtAddRenderingHelper IwErrorCode:{0}",errorCode);
            return errorCode;
        }

        /// <summary>
        /// サムネイルをOSから取得したかどうかを取得する
        /// </summary>
        /// <param name="ex">例外情報</param>
        /// <returns>true ：OSから取得したサムネイル、false：iWedge自render</returns>
        public static bool IsThumbnailFromOSException(System.Exception ex)
        {
            IwErrorCode? errorCode = GetCPDFLErrorCodeFromException(ex);
            return IsThumbnailFromOS(errorCode);
        }

        /// <summary>
        /// サムネイルをOSから取得したかどうかを取得する
        /// </summary>
        /// <param name="ec">エラーコード</param>
        /// <returns>true ：OSから取得したサムネイル、false：iWedge自render</returns>
        public static bool IsThumbnailFromOS(IwErrorCode? ec)
        {
            // A null code, meaning the exception type was not recognised, counts as not from the
            // OS.
            if (ec != null)
            {
                if ((IwErrorCode)ec == IwErrorCode.DalviniaErrorPasswordNeeded ||
                    (IwErrorCode)ec == IwErrorCode.DalviniaErrorUnsupportedSecurityHandler)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// サムネイルをOSから取得したかどうかを取得する
        /// </summary>
        /// <returns>true ：OSから取得したサムネイル、false：iWedge自render</returns>
        public static bool IsThumbnailFromOS()
        {
            // Returns the value last written by any instance's constructor, GetPDFThumbnail or
            // Dispose, since the field is static.
            return s_isThumbnailFromOS;
        }

        /// <summary>
        /// サムネイルセットを取得する
        /// </summary>
        /// <param name="i_desktopDocumentModelWrapper">ドキュメントモデルラッパーのインスタンス</param>
        /// <param name="i_disableLargeThumbnail">大サムネイルの無効フラグ/True＝大サムネイルの表示を無効</param>
        /// <returns>PDFサムネイルセット</returns>
        private static CDtPDFThumbnailSet getThumbnailSet(CDtDesktopDocumentModelWrapper i_desktopDocumentModelWrapper, bool i_disableLargeThumbnail)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
                if (i_desktopDocumentModelWrapper == null)
                    throw new ArgumentNullException("i_desktopDocumentModelWrapper");
                // Only page 0 is requested below; the flag just picks whether the large thumbnail
                // is left out of the set.
                DtThumbnailSetType targetThumbnailType = DtThumbnailSetType.eThumbnails_TargetPageOnly;
                if (i_disableLargeThumbnail)
                    targetThumbnailType = DtThumbnailSetType.eThumbnails_TargetPageOnly_ExcludeLargeThumb;
                return i_desktopDocumentModelWrapper.GetPDFThumbnailSet(0, targetThumbnailType);
            }
            finally
            {
                // Logged in finally so the end marker appears even when the wrapper throws.
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        #region IDisposable メンバ

        /// <summary>
        /// Dispose処理
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose処理
        /// </summary>
        /// <param name="i_disposing">Disposeかどうか</param>
        private void Dispose(bool i_disposing)
        {
            // Clears the shared flag for every instance, not only this one.
            s_isThumbnailFromOS = false;
            // After the first call the field is null, so disposing again only clears the flag.
            if (i_disposing && this.m_documentModelWrapper != null)
            {
                disposeDesktopDocumentModelWrapper(this.m_documentModelWrapper);
                this.m_documentModelWrapper = null;
            }
        }
        #endregion

        /// <summary>
        /// ドキュメントモデルラッパーのリソース開放を行う
        /// </summary>
        /// <param name="io_desktopDocumentModelWrapper">ドキュメントモデルラッパーのインスタンス</param>
        private static void disposeDesktopDocumentModelWrapper(CDtDesktopDocumentModelWrapper io_desktopDocumentModelWrapper)
        {
            if (io_desktopDocumentModelWrapper != null)
            {
                try
                {
                    // Close and Dispose each have their own try, so a failing Close still lets
                    // Dispose run, and neither error reaches the caller; both are only logged.
                    io_desktopDocumentModelWrapper.Close();
                }
                catch (Exception ex)
                {
                    // エラーログ出力
                    LoggingDesktopDocumentModelException(ex);
                }
                try
                {
                    io_desktopDocumentModelWrapper.Dispose();
                }
                catch (Exception ex)
                {
                    // エラーログ出力
                    LoggingDesktopDocumentModelException(ex);
                }
            }
        }
        #region static
        /// <summary>
        /// ファイル名からアノテーションテキストリストを得る
        /// </summary>
        /// <param name="i_filePath">検索対象のファイルパス</param>
        /// <returns>アノテーションテキストリスト</returns>
        public static CDtAnnotationInfo GetAnnotationFromFile(string i_filePath)
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "path = {0}", i_filePath);
            CDtAnnotationInfo retVal = new CDtAnnotationInfo();
            CDtDesktopDocumentModelWrapper documentModelWrapper = null;
            // アノテーション/総ページ数を得るのは一つ一つ直列にする
            lock (s_lockObj)
            {
                // Everything from opening to closing the wrapper happens inside the lock, so a
                // second caller with any file waits until this wrapper is closed.
                s_logger.LogComment(2, "Lock Begin. Method=[{0}]target=[{1}]", MethodBase.GetCurrentMethod().Name, i_filePath);
                try
                {
                    bool hasAnnotation = false;
                    StringCollection annotText = null;
                    // The reads run in a fixed order; if any one throws, the catch below replaces
                    // the text and page count with empty defaults.
                    documentModelWrapper = createDesktopDocumentModelWrapper(i_filePath);
                    annotText = documentModelWrapper.GetAnnotationTextList();
                    hasAnnotation = documentModelWrapper.ContainsAnnotation;
                    retVal.TotalPages = documentModelWrapper.GetTotalPage();
                    
                    // A null list from the wrapper is turned into an empty collection so Copy
                    // always gets a collection.
                    if (annotText == null)
                    {
                        annotText = new StringCollection();
                    }
                    retVal.Contains = hasAnnotation;
                    retVal.Copy(annotText);
                }
                catch (Exception ex)
                {
                    // Failures are swallowed: the caller gets an info object with empty text and a
                    // null page count, while Contains keeps whatever the new object set it to.
                    LoggingDesktopDocumentModelException(ex);
                    StringCollection annotText = new StringCollection();
                    retVal.Copy(annotText);
                    retVal.TotalPages = null;
                }
                finally
                {
                    if (documentModelWrapper != null)
                    {
                        // Runs on success and failure, and still inside the lock, so the document
                        // is closed before another caller can open one.
                        disposeDesktopDocumentModelWrapper(documentModelWrapper);
                    }
                    s_logger.LogComment(2, "Lock End. Method=[{0}]target=[{1}]", MethodBase.GetCurrentMethod().Name, i_filePath);
                    s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
                }
            }
            return retVal;
        }
        
        /// <summary>
        /// ファイル名からアノテーションテキストリストを得る 
        /// スキャンベスト用メソッド
        /// </summary>
        /// <param name="i_filePath">検索対象のファイルパス</param>
        /// <param name="i_disableLargeThumbnail">大サムネイルの無効フラグ/True＝大サムネイルの表示を無効</param>
        /// <returns>アノテーションテキストリスト</returns>
        public static CDtAnnotationInfo GetAnnotationFromFile(string i_filePath, bool? i_disableLargeThumbnail)
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "path = {0}", i_filePath);
            CDtAnnotationInfo retVal = new CDtAnnotationInfo();
            CDtDesktopDocumentModelWrapper documentModelWrapper = null;
            // アノテーション/総ページ数を得るのは一つ一つ直列にする
            lock (s_lockObj)
            {
                s_logger.LogComment(2, "Lock Begin. Method=[{0}]target=[{1}]", MethodBase.GetCurrentMethod().Name, i_filePath);
                try
                {
                    bool hasAnnotation = false;
                    StringCollection annotText = null;
                    documentModelWrapper = createDesktopDocumentModelWrapper(i_filePath);
                    annotText = documentModelWrapper.GetAnnotationTextList();
                    hasAnnotation = documentModelWrapper.ContainsAnnotation;
                    retVal.TotalPages = documentModelWrapper.GetTotalPage();
                    
                    // A null flag skips thumbnail creation entirely; true or false selects whether
                    // the large thumbnail is left out, as in getThumbnailSet.
                    if (i_disableLargeThumbnail != null)
                    {
                        retVal.PDFThumbnail = getThumbnailSet(documentModelWrapper, (bool)i_disableLargeThumbnail);
                    }

                    if (annotText == null)
                    {
                        annotText = new StringCollection();
                    }
                    retVal.Contains = hasAnnotation;
                    retVal.Copy(annotText);
                }
                catch (Exception ex)
                {
                    // Unlike the one-argument overload, the exception goes back to the caller
                    // after logging; the finally block still closes the wrapper and the lock is
                    // released first.
                    LoggingDesktopDocumentModelException(ex);
                    // 現状のままだと再度参照したときに開けなかったりする
                    // 事象が起きるのと再レンダリング処理を行う方が安定すると思うのでthrowする
                    throw;
                }
                finally
                {
                    if (documentModelWrapper != null)
                    {
                        disposeDesktopDocumentModelWrapper(documentModelWrapper);
                    }
                    s_logger.LogComment(2, "Lock End. Method=[{0}]target=[{1}]", MethodBase.GetCurrentMethod().Name, i_filePath);
                    s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
                }
            }
            return retVal;
        }
        #endregion
        #region Private Method

        /// <summary>
        /// 文字列 i_value 中に含まれているスラッシュを円マークに置換する
        /// because Desktppに渡るときにバックスラッシュが引っかかるので、対象がスラッシュの時はNET系に置換する
        /// </summary>
        /// <param name="i_value">置換元文字列</param>
        /// <returns> スラッシュ→円マークへ置換した文字列</returns>
        private static string ReplaceEnFromSlash(string i_value)
        {
            // For example, C:/docs/a.pdf becomes C:\docs\a.pdf; backslashes already present are
            // left as they are.
            return s_slashRegex.Replace(i_value, "\\");
        }

        /// <summary>
        /// CDtDesktopDocumentModelWrapper の例外をログ出力する
        /// 例外が CDtNeedPasswordException で無い場合は、例外をエラーログ出力する
        /// </summary>
        /// <param name="ex">例外情報</param>
        private static void LoggingDesktopDocumentModelException(System.Exception ex)
        {
            // 例外が CDtNeedPasswordException の場合は、Need Passwordログ出力
            // ただしコールスタックログは採取しない
            if (ex is CDtNeedPasswordException)
            {
                s_logger.LogWarning(
                    "CDtAddRenderingHelper Need Password PDF.");
            }
            else
            {
                s_logger.LogErrorException(ex);
            }
        }
        
        /// <summary>
        /// CDtDesktopDocumentModelWrapperの生成処理
        /// </summary>
        /// <param name="i_filePath">ドキュメントファイルパス</param>
        /// <returns>CDtDesktopDocumentModelWrapper</returns>
        private static CDtDesktopDocumentModelWrapper createDesktopDocumentModelWrapper(string i_filePath)
        {
            CDtDesktopDocumentModelWrapper documentModelWrapper = null;
            try
            {
                documentModelWrapper = new CDtDesktopDocumentModelWrapper();
                // The path is normalised to backslashes before the wrapper sees it.
                documentModelWrapper.DocumentFilePath = ReplaceEnFromSlash(i_filePath);
                // Opening happens here, so the returned wrapper is already open for preview and
                // the caller owns it and must close it with disposeDesktopDocumentModelWrapper.
                documentModelWrapper.OpenForPreview();
                return documentModelWrapper;
            }
            catch (Exception)
            {
                // If construction or opening fails, the partly built wrapper is closed here before
                // rethrowing, so callers never receive a wrapper on failure.
                if (documentModelWrapper != null)
                {
                    disposeDesktopDocumentModelWrapper(documentModelWrapper);
                }
                throw;
            }
        }

        #endregion
    }
}
