/*
 * Reads annotation text, page count and thumbnails from a document file into a CDtExtendedInfo,
 * and turns any failure into a retry or no-retry state. Both public GetExtended overloads log
 * entry and exit around the private getExtended. The one-argument overload takes its cache flag
 * from IsThumbCacheValid, which loads the detail settings once and then keeps the value until it
 * is set. getExtended asks CDtAddRenderingHelper for the annotations, copies them with
 * setAnnotations and, when thumbnails are wanted and present, with SetThumbnails; an exception
 * becomes a state through GetDtExtendedInfoStateFromException. InitializePDFL and TerminatePDFL
 * call CDtPDFDocument.Init and Term behind a static flag, logging errors instead of throwing them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.Common.PDF;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Utility;
using System.IO;
using Selnevel.elroVo.DocumentModel.Common.Thumbnail;

namespace Selnevel.elroVo.DMS.DBManager.Utility
{
    using Exception = System.Exception;
    /// <summary>
    /// <para>文書から属性及びサムネイルを取得するユーティリティクラス</para>
    /// </summary>
    public static class CDtAnnotationUtility
    {
        #region フィールド
        /// <summary>
        /// One logger instance shared by all the static methods of this class.
        /// </summary>
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        /// <summary>
        /// Null means the setting has not been read yet; the IsThumbCacheValid getter fills it on
        /// first use, and the setter can replace it at any time.
        /// </summary>
        private static bool? s_isThumbCacheValid = null;

        /// <summary>
        /// Error codes for which another attempt is treated as pointless: a matching code yields
        /// ExtendedNoRetry, and any other code yields ExtendedRetry.
        /// </summary>
        private static readonly List<IwErrorCode> CPDFLNotRetryErrTable = new List<IwErrorCode>()
        {
            IwErrorCode.DalviniaErrorPasswordNeeded,
            IwErrorCode.DalviniaErrorEncryptedFile,
            IwErrorCode.PrinterNG,
            IwErrorCode.LicenseNG,
            IwErrorCode.DalviniaErrorUnsupportedPdfData,
            IwErrorCode.UnknownLocalPolicy,
            IwErrorCode.FileOwnerNotMatch,
            IwErrorCode.FileIDLocked,
            IwErrorCode.FileIDReceived,
            IwErrorCode.FileIDUnknown,
            IwErrorCode.FileIDExpired,
        };

        /// <summary>
        /// Becomes true only after CDtPDFDocument.Init returns without throwing, so a failed Init
        /// leaves it false and the next InitializePDFL call tries again.
        /// </summary>
        private static bool s_isInitPDFDocument = false;

        #endregion

        #region プロパティ

        /// <summary>
        /// 詳細設定のサムネイルキャッシュ有効フラグを取得します
        /// </summary>
        /// <value>
        /// サムネイルキャッシュ有効：True
        /// 無効：False
        /// </value>
        public static bool IsThumbCacheValid
        {
            get
            {
                // The detail settings are read only while the cached value is still null, so later
                // reads do not touch the settings again.
                if (s_isThumbCacheValid == null)
                {
                    CDtDetailData detail = CDtDBManagerUtility.GetDetailData();
                    s_isThumbCacheValid = detail.IsThumbCacheValid;
                }

                // Comparing with true turns the nullable value into a plain bool.
                return s_isThumbCacheValid == true;
            }
            set
            {
                // A value assigned here overrides the settings; the getter will not reload them
                // afterwards.
                s_isThumbCacheValid = value;
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// <para>拡張情報を取得します</para>
        /// </summary>
        /// <param name="path">ファイルパス</param>
        /// <returns>拡張情報</returns>
        public static CDtExtendedInfo GetExtended(string path)
        {
            CDtDbmLogging.LogFunctionStart("Path={0}", path);
            try
            {
                return getExtended(path, IsThumbCacheValid);
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd("Path={0}", path);
            }
        }

        /// <summary>
        /// <para>拡張情報を取得します</para>
        /// </summary>
        /// <param name="path">ファイルパス</param>
        /// <param name="isThumbnailCache">サムネイルをキャッシュする場合はTrue</param>
        /// <returns>拡張情報</returns>
        public static CDtExtendedInfo GetExtended(string path, bool isThumbnailCache)
        {
            CDtDbmLogging.LogFunctionStart("Path={0}, IsThumbnailCache={1}", path, isThumbnailCache);
            try
            {
                return getExtended(path, isThumbnailCache);
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd("Path={0}", path);
            }
        }

        /// <summary>
        /// <para>拡張情報を取得します</para>
        /// </summary>
        /// <param name="path">ファイルパス</param>
        /// <param name="isThumbnailCache">サムネイルをキャッシュする場合はTrue</param>
        /// <returns>拡張情報</returns>
        private static CDtExtendedInfo getExtended(string path, bool isThumbnailCache)
        {
            string funcName = CDtDbmLogging.GetClassMethodName();
            s_log.LogLocalFunctionStart(funcName, "Path={0}, IsThumbnailCache={1}, Thread Apartment={2}", path, isThumbnailCache, Thread.CurrentThread.GetApartmentState());
            CDtExtendedInfo result = new CDtExtendedInfo();
            try
            {
                CDtAnnotationInfo annoInfo;

                bool? isRender = false;
                // The helper receives false when thumbnails are to be cached and null when they
                // are not.
                if (!isThumbnailCache) isRender = null;

                annoInfo = CDtAddRenderingHelper.GetAnnotationFromFile(path, isRender);//全てのアノテーションから必要なアノテーションのみコピー

                // The default state is ExtendedRetry, and it stays that way when the helper
                // returns null or when caching was requested but no PDFThumbnail came back.
                result.State = DtExtendedInfoState.ExtendedRetry;
                if (annoInfo != null)
                {
                    setAnnotations(annoInfo, result);

                    if (!isThumbnailCache)
                    {
                        // Without caching, the state combines ThumbnailDelete with
                        // ExtendedCompleted; CDtPoolingExtendedGetter treats a cached entry with
                        // ThumbnailDelete as a miss and fetches it again.
                        result.State = DtExtendedInfoState.ThumbnailDelete | DtExtendedInfoState.ExtendedCompleted;
                    }
                    else if (annoInfo.PDFThumbnail != null)
                    {
                        CDtAnnotationUtility.SetThumbnails(annoInfo.PDFThumbnail, result);

                        result.State = DtExtendedInfoState.ExtendedCompleted;
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the state is replaced, so texts copied by setAnnotations before a failure
                // in SetThumbnails stay in the result.
                result.State = GetDtExtendedInfoStateFromException(ex);
            }
            finally
            {
                s_log.LogLocalFunctionEnd(funcName, "Path={0} ", path);
            }

            return result;
        }

        
        /// <summary>
        /// 例外に応じて、拡張情報の状態を返却する
        /// </summary>
        /// <param name="ex">発生した例外</param>
        /// <returns>拡張情報の状態</returns>
        private static DtExtendedInfoState GetDtExtendedInfoStateFromException(Exception ex)
        {
            var result = DtExtendedInfoState.None;

            // 例外が発生した場合は、CPDFLへの通信失敗かPDFLの問題か
            var errCode = CDtAddRenderingHelper.GetCPDFLErrorCodeFromException(ex);
            if (errCode != null)
            {
                // Example: PasswordNeeded is in the table and yields ExtendedNoRetry, while a code
                // not listed yields ExtendedRetry.
                if (CPDFLNotRetryErrTable.Contains(errCode.Value))
                {
                    result = DtExtendedInfoState.ExtendedNoRetry;
                }
                else
                {
                    result = DtExtendedInfoState.ExtendedRetry;
                }

                if (CDtAddRenderingHelper.IsThumbnailFromOS(errCode))
                {
                    // ThumbFromOS is added on top of whichever retry state was chosen above.
                    result |= DtExtendedInfoState.ThumbFromOS;
                }
            }
            else
            {
                // Only exceptions that carry no CPDFL error code are logged here, and they are
                // always treated as retryable.
                s_log.LogErrorException(ex);
                result = DtExtendedInfoState.ExtendedRetry;
            }

            return result;
        }

        #region setter

        /// <summary>
        /// 拡張情報にアノテーションをセットする
        /// </summary>
        /// <param name="ano">アノテーション情報</param>
        /// <param name="trg">設定先の拡張情報</param>
        private static void setAnnotations(CDtAnnotationInfo ano, CDtExtendedInfo trg)
        {
            // SetTexts receives a separate array copy, while OrgTexts keeps the original
            // collection; when Texts is null, SetTexts receives null.
            string[] texts = null;
            if (ano.Texts != null)
            {
                texts = new string[ano.Texts.Count];
                ano.Texts.CopyTo(texts, 0);
            }
            trg.SetTexts(texts);
            trg.OrgTexts = ano.Texts;
            trg.HasAnnotation = ano.Contains;
            trg.TotalPages = ano.TotalPages;
        }

        /// <summary>
        /// 拡張情報にサムネイルをセットする
        /// </summary>
        /// <param name="thum">サムネイル</param>
        /// <param name="trg">設定先の拡張情報</param>
        public static void SetThumbnails(CDtPDFThumbnailSet thum, CDtExtendedInfo trg)
        {
            // Both arguments are checked before any setter runs, so trg is left untouched when
            // either argument is null.
            if (trg == null)
            {
                throw new ArgumentNullException("trg");
            }
            if (thum == null)
            {
                throw new ArgumentNullException("thum");
            }

            // Each of the three sizes is converted to bytes separately, and the creation time is
            // stamped as a UTC file time after all three are set.
            trg.SetThumbnailL(CDtThumbnailUtility.ImageToByteArray(thum.BigBmp));
            trg.SetThumbnailM(CDtThumbnailUtility.ImageToByteArray(thum.MiddleBmp));
            trg.SetThumbnailS(CDtThumbnailUtility.ImageToByteArray(thum.SmallBmp));
            trg.ThumbnaiCreateTime = DateTime.Now.ToFileTimeUtc();
        }
        #endregion

        /// <summary>
        /// PDFLを初期化する
        /// ※必要なタイミングを見て呼んでください。
        /// </summary>
        public static void InitializePDFL()
        {
            s_log.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name +
                "." + MethodBase.GetCurrentMethod().Name);
            try
            {
                // The flag makes repeated calls harmless; Init runs only until it has succeeded
                // once.
                if (!s_isInitPDFDocument)
                {
                    CDtPDFDocument.Init();
                    s_isInitPDFDocument = true;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the caller cannot tell from this method
                // whether Init worked.
                s_log.LogErrorException(ex);
            }
            finally
            {
                s_log.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name +
                "." + MethodBase.GetCurrentMethod().Name);
            }

        }

        /// <summary>
        /// PDFLを終了する
        /// </summary>
        public static void TerminatePDFL()
        {
            s_log.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name +
                "." + MethodBase.GetCurrentMethod().Name);
            try
            {
                // Term is called only when an earlier Init succeeded; this method reads the flag
                // but does not change it.
                if (s_isInitPDFDocument)
                {
                    CDtPDFDocument.Term();
                }
            }
            catch (Exception ex)
            {
                s_log.LogErrorException(ex);
            }
            finally
            {
                s_log.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name +
                "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
