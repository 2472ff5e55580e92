/*
 * Carries the inputs and outcome of one page-insert run: the target file, the file whose pages are
 * inserted, whether that file is a signed PDF, the excluded pages, a temporary folder, the result,
 * any exception and whether to replace on success. Each constructor logs its start and end through
 * CDtDefines.LOGGER, and it logs and rethrows anything thrown in between. The public constructors
 * take every value from the caller, and one of them fixes CanReplace at true. After construction,
 * ExcludedPages can be replaced only through SetExcludedPages. ToString renders every field on one
 * line for logging.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Selnevel.elroVo.DocumentModel.Common.Import
{
    /// <summary>
    /// 挿入実行処理の実行前引数クラス
    /// </summary>
    public class CDtInsertPagesParam
    {
        /// <summary>
        /// 処理対象 ファイルパスプロパティ
        /// </summary>
        public string OriginalFilePath { get; set; }

        /// <summary>
        /// 挿入するファイルのファイルパスプロパティ
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// 署名付きアイテムかどうかのプロパティ
        /// </summary>
        public bool IsSignaturePdf { get; set; }

        /// <summary>
        /// 除外したページのリストプロパティ
        /// </summary>
        public IList<int> ExcludedPages { get; private set; }

        /// <summary>
        /// 書類の一時フォルダ
        /// </summary>
        public string DocumentTemporaryFolder { get; set; }

        /// <summary>
        /// 挿入処理の結果プロパティ
        /// </summary>
        public DtImportResult Result { get; set; }

        /// <summary>
        /// 例外プロパティ
        /// </summary>
        public Exception Exception { get; set; }

        /// <summary>
        /// 挿入処理成功時に置換を行うかどうかのプロパティ
        /// </summary>
        public bool CanReplace { get; set; }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        private CDtInsertPagesParam()
        {
            // The try/catch/finally keeps the start log paired with an end log, because finally
            // runs both on the normal return and when an exception is rethrown.
            try
            {
                // GetType().Name gives the runtime type, and GetCurrentMethod().Name gives ".ctor"
                // for a constructor, so the logged name reads "CDtInsertPagesParam..ctor".
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                FilePath = string.Empty;
                IsSignaturePdf = false;
                ExcludedPages = new List<int>();
                OriginalFilePath = string.Empty;
                ExcludedPages = null;
                DocumentTemporaryFolder = string.Empty;
                // Result starts at DtImportResult.None and Exception at null, so an instance made
                // this way reports no outcome until those properties are set.
                Result = DtImportResult.None;
                Exception = null;
                CanReplace = true;
                return;
            }
            catch (Exception faultException)
            {
                CDtDefines.LOGGER.LogErrorException(faultException);
                // A bare throw keeps the original stack trace after the error has been logged.
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_originalFilePath">処理対象 ファイルパス</param>
        /// <param name="i_filePath">挿入するファイルのパス</param>
        /// <param name="i_isSignaturePdf">署名付きアイテムファイルかどうか</param>
        /// <param name="i_excludedPages">除外したページのリスト</param>
        /// <param name="i_documentTemporaryFolder">書類の一時フォルダ</param>
        /// <param name="i_result">挿入処理の結果</param>
        /// <param name="i_exception">例外</param>
        public CDtInsertPagesParam(string i_originalFilePath, string i_filePath, bool i_isSignaturePdf, IList<int> i_excludedPages, string i_documentTemporaryFolder, DtImportResult i_result, Exception i_exception)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                OriginalFilePath = i_originalFilePath;
                FilePath = i_filePath;
                IsSignaturePdf = i_isSignaturePdf;
                // Stores the caller's list reference as it is, so later changes the caller makes
                // to that list show through ExcludedPages; null is accepted.
                ExcludedPages = i_excludedPages;
                DocumentTemporaryFolder = i_documentTemporaryFolder;
                Result = i_result;
                Exception = i_exception;
                // This overload has no i_canReplace parameter and always enables replacement; use
                // the eight-argument overload to turn it off.
                CanReplace= true;
            }
            catch (Exception faultException)
            {
                CDtDefines.LOGGER.LogErrorException(faultException);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_originalFilePath">処理対象 ファイルパス</param>
        /// <param name="i_filePath">挿入するファイルのパス</param>
        /// <param name="i_isSignaturePdf">署名付きアイテムファイルかどうか</param>
        /// <param name="i_excludedPages">除外したページのリスト</param>
        /// <param name="i_documentTemporaryFolder">書類の一時フォルダ</param>
        /// <param name="i_result">挿入処理の結果</param>
        /// <param name="i_exception">例外</param>
        /// <param name="i_canReplace">挿入処理成功時に置換を行うかどうか</param>
        public CDtInsertPagesParam(string i_originalFilePath, string i_filePath, bool i_isSignaturePdf, IList<int> i_excludedPages, string i_documentTemporaryFolder, DtImportResult i_result, Exception i_exception,bool i_canReplace)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                OriginalFilePath = i_originalFilePath;
                FilePath = i_filePath;
                IsSignaturePdf = i_isSignaturePdf;
                ExcludedPages = i_excludedPages;
                DocumentTemporaryFolder = i_documentTemporaryFolder;
                Result = i_result;
                Exception = i_exception;
                // This is the only difference from the seven-argument overload: here the caller
                // decides whether a successful insert leads to replacement.
                CanReplace = i_canReplace;
            }
            catch (Exception faultException)
            {
                CDtDefines.LOGGER.LogErrorException(faultException);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 除外したページのリストを設定
        /// </summary>
        /// <param name="i_excludedPages">除外したページのリスト</param>
        public void SetExcludedPages(IList<int> i_excludedPages)
        {
            // The property setter is private, so apart from the constructors this is the only way
            // to swap the list. It stores the reference without copying and accepts null.
            ExcludedPages = i_excludedPages;
        }

        /// <summary>
        ///  描画用文字列の設定
        /// </summary>
        /// <returns>描画用文字列</returns>
        public override string ToString()
        {
            // Each object is formatted through its own ToString. A null Exception or ExcludedPages
            // prints as empty, and a List<int> shows its type name rather than the page numbers.
            return string.Format(
                CultureInfo.CurrentCulture,
                "Base: {0} OriginalFilePath: {1} FilePath: {2} IsSignaturePdf: {3} ExcludedPages: {4} DocumentTemporaryFolder: {5} Result: {6} Exception: {7} CanReplace: {8} ",
                base.ToString(), OriginalFilePath, FilePath, IsSignaturePdf, ExcludedPages, DocumentTemporaryFolder, Result, Exception,CanReplace);
        }
    }
}
