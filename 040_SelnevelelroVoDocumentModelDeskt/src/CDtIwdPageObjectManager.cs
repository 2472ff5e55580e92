/*
 * Reads the annotations stored in an older D&T document's index and data files, and either writes
 * them into a PDF as native annotations or returns them as a dictionary keyed by annotation ID.
 * Both public entry points first require both files to exist. getPageObjectInfo then loads the
 * objects for a list of categories through CDtIwdAnnotation and reports the file's version flags.
 * ConvertIwdAnnotation converts each requested ID through makeElrovoAnotationInfo, using one
 * shared CDtToAnnotationInfo for the whole run, and adds each result to the PDF with a text error
 * callback. That callback and the check after each add share m_isCheckTextErrorContinue, so the
 * flag is read and cleared right after every add.
 */
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.DocumentModel.Common.AnnotationConvert;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter.Internal;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter
{
    /// <summary>
    /// D&T文書（旧形式）からPDFアノテーション領域に変換するためのクラスです。
    /// </summary>
    public class CDtIwdPageObjectManager
    {
        #region Fields

        /// <summary>
        /// テキストエラー継続時（エラーコールバック関数で設定し、テキスト変換メソッドの完了時に戻すフラグ）
        /// </summary>
        private bool m_isCheckTextErrorContinue;

        #endregion


        #region Constructors and Destructor


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtIwdPageObjectManager()
        {
        }

        #endregion


        #region Methods

        #region Public Static Methods

        /// <summary>
        /// D&T文書（旧形式）からPDFのアノテーション領域に変換する。
        /// </summary>
        /// <param name="i_targetdocument">D&T文書（旧形式）から変換した対象のPDFドキュメントへのポインタ</param>
        /// <param name="i_indexFilePath">D&T文書（旧形式）のインデックスファイル名</param>
        /// <param name="i_dataFilePath">D&T文書（旧形式）のデータファイル名</param>
        /// <param name="i_pageAnnotationIdLists">ページ内のアノテーションのIDリスト</param>
        /// <param name="i_authorName">作者名として設定する文字列</param>
        /// <returns>アノテーション変換の結果情報</returns>
        public CDtIwdAnnotationConvertResult ConvertIwdAnnotation(object i_targetdocument, string i_indexFilePath, string i_dataFilePath, IList<int[]> i_pageAnnotationIdLists, string i_authorName)
        {
            // The result is created before the try, so the end-of-function log always has an
            // object to print. It comes back with no entries when nothing needs reporting,
            // including when the version check below skips conversion.
            CDtIwdAnnotationConvertResult l_result = new CDtIwdAnnotationConvertResult();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtIwdPageObjectManager.ConvertIwdAnnotation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_targetdocument, i_indexFilePath, i_dataFilePath, i_pageAnnotationIdLists, i_authorName);

                // Only the document, the ID lists and the author are null-checked here. The two
                // paths go to checkFilePathArgs, which also requires both files to exist on disk.
                if (null == i_targetdocument)
                {
                    ArgumentNullException l_ex = new ArgumentNullException("i_targetdocument");
                    CDtDefines.LOGGER.LogErrorException(l_ex);
                    throw l_ex;
                }
                if (null == i_pageAnnotationIdLists)
                {
                    ArgumentNullException l_ex = new ArgumentNullException("i_pageAnnotationIdLists");
                    CDtDefines.LOGGER.LogErrorException(l_ex);
                    throw l_ex;
                }
                if (null == i_authorName)
                {
                    ArgumentNullException l_ex = new ArgumentNullException("i_authorName");
                    CDtDefines.LOGGER.LogErrorException(l_ex);
                    throw l_ex;
                }

                checkFilePathArgs(i_indexFilePath, i_dataFilePath);

                DtFileVersionStatus l_dtFileVersion = DtFileVersionStatus.None;

                //変換対象のページ情報取得
                Hashtable l_pageObjectList = new Hashtable();
                // A single category value is requested, so only objects of that category are
                // loaded. Any requested ID outside it is not found in the table and takes the else
                // branch below with type None.
                List<short> l_categoryList = new List<short>() { 3 };
                // getPageObjectInfo replaces the empty table created above and returns the file's
                // version flags through the out parameter, which the MajorUp test below reads.
                l_pageObjectList = getPageObjectInfo(i_indexFilePath, i_dataFilePath, l_categoryList, out l_dtFileVersion);

                //ファイルバージョンが最大バージョンより大きい状態なら変換しない。
                if (!isUpperMajorVersion(l_dtFileVersion))
                {
                    // One converter instance serves every annotation on every page. Its text
                    // resources are prepared on demand in makeElrovoAnotationInfo and released
                    // once in the finally block below. When the version carries MajorUp this whole
                    // block is skipped and the empty result is returned without error.
                    CDtToAnnotationInfo l_toAnnotationInfo = new CDtToAnnotationInfo();
                    try
                    {
                        // The outer list index becomes the page number. For example, IDs in
                        // i_pageAnnotationIdLists[2] get PageNumber 2. A null slot adds nothing
                        // for that page but still advances the index, so later pages keep their
                        // numbers.
                        for (int i = 0; i < i_pageAnnotationIdLists.Count; i++)
                        {
                            if (null != i_pageAnnotationIdLists[i])   //アノテーションが存在していなければ何もしない。
                            {
                                List<CDtRoundedIwdAnnotationInfo> l_roundedInfo = new List<CDtRoundedIwdAnnotationInfo>();
                                foreach (int l_annotationId in i_pageAnnotationIdLists[i])
                                {
                                    // A fresh record per ID keeps the type and settings written
                                    // for one annotation from carrying over to the next.
                                    CDtRoundedIwdAnnotationInfo l_roundInfo = new CDtRoundedIwdAnnotationInfo();
                                    l_roundInfo.AnnotaionID = l_annotationId;

                                    if (l_pageObjectList.ContainsKey(l_annotationId))
                                    {
                                        object l_pmAnnotation = l_pageObjectList[l_annotationId];

                                        // The converter may write rounding details into
                                        // l_roundInfo while converting. A null return adds nothing
                                        // to the PDF and leaves the record at None, which keeps it
                                        // out of the report.
                                        CDtAbstractAnnotationInfo l_annoInof = makeElrovoAnotationInfo(l_pmAnnotation, l_roundInfo, l_toAnnotationInfo);

                                        if (null != l_annoInof)
                                        {
                                            // The converter sets neither PageNumber nor Author, so
                                            // both are filled in here. Every annotation in the run
                                            // gets the same author string.
                                            l_annoInof.PageNumber = i;
                                            l_annoInof.Author = i_authorName;

                                            // If the accessor hits a text error, it calls
                                            // convertIwdAnnotationTextExceptionHandler, which sets
                                            // m_isCheckTextErrorContinue and returns true so the
                                            // add carries on. A CIwAPIException with code 192 or
                                            // DalviniaErrorGeneral is swallowed and the loop goes
                                            // on. Any other code is logged and rethrown, which
                                            // ends the whole run after the finally block below has
                                            // released the converter.
                                            try
                                            {
                                                // PDFに追加する
                                                CDtPDFDocumentAccessor.CreatePDFGenuineAnnotation(i_targetdocument, l_annoInof, convertIwdAnnotationTextExceptionHandler, null);
                                            }
                                            catch (CIwAPIException l_exp)
                                            {
                                                // エラー無視時以外は想定外のエラーとして処理
                                                if ((192 != (int)l_exp.ErrorCode) && (IwErrorCode.DalviniaErrorGeneral != l_exp.ErrorCode))
                                                {
                                                    CDtDefines.LOGGER.LogErrorException(l_exp);
                                                    throw;
                                                }
                                            }

                                            // This check runs after every add, including one whose
                                            // CIwAPIException was swallowed. When the flag is set,
                                            // the record takes its kind from the exact PM type and
                                            // RoundedSettings becomes RoundededFont. A type that
                                            // is neither memo nor text keeps whatever kind the
                                            // converter wrote. Clearing the flag means the next
                                            // annotation starts from false.
                                            if (m_isCheckTextErrorContinue)
                                            {
                                                //異常終了を行はずに継続作業を続けた場合はこの部分が実行される。
                                                Type l_type = l_pmAnnotation.GetType();

                                                if (isPMMemo(l_type))
                                                {
                                                    l_roundInfo.AnnotaionType = DtRoundedIwdAnnotaionType.Const_DT_PM_MEMO;
                                                }
                                                else if (isPMText(l_type))
                                                {
                                                    l_roundInfo.AnnotaionType = DtRoundedIwdAnnotaionType.TextAnnotation;
                                                }

                                                l_roundInfo.RoundedSettings = DtRoundedSettings.RoundededFont;
                                                m_isCheckTextErrorContinue = false;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        //変換対象外の可能性があるためここでエラー通知を追加する必要はない。
                                        //※アノテーションに紐づかないようなアノテーションとか。
                                        l_roundInfo.AnnotaionType = DtRoundedIwdAnnotaionType.None;
                                    }

                                    // Only entries whose RoundedSettings has moved away from None
                                    // are reported, whether the converter or the text-error path
                                    // above set it. A null result from makeElrovoAnotationInfo
                                    // forces None, so such IDs never appear here.
                                    if (DtRoundedSettings.None != l_roundInfo.RoundedSettings)
                                    {
                                        l_roundedInfo.Add(l_roundInfo);
                                    }
                                }

                                // Pages with no reportable IDs add nothing, so the result holds
                                // entries only for pages that need a note. They are keyed by the
                                // same zero-based list index used as PageNumber.
                                if (0 < l_roundedInfo.Count)
                                {
                                    l_result.AddRoundedInfoList(i, l_roundedInfo);
                                }
                            }
                        }
                    }
                    finally
                    {
                        //テキスト注釈後始末
                        if (null != l_toAnnotationInfo)
                        {
                            try
                            {
                                // A cleanup failure is swallowed so it cannot replace an exception
                                // already leaving the try block. Dispose still runs after it.
                                l_toAnnotationInfo.DisposeConvertTextAnnotation();
                            }
                            catch (Exception)
                            {
                                //後始末の失敗は無視する。
                            }
                            l_toAnnotationInfo.Dispose();
                            l_toAnnotationInfo = null;
                        }
                    }
                }
            }
            catch (Exception l_ex)
            {
                // Exceptions already logged where they were raised, such as the argument errors
                // above, are logged a second time here and then rethrown unchanged.
                CDtDefines.LOGGER.LogErrorException(l_ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtIwdPageObjectManager.ConvertIwdAnnotation", "Return = {0}", l_result);
            }

            return l_result;
        }

        /// <summary>
        /// D&T文書（旧形式）から記録している注釈を取得する。
        /// </summary>
        /// <param name="i_indexFilePath">D&T文書（旧形式）のインデックスファイル名</param>
        /// <param name="i_dataFilePath">D&T文書（旧形式）のデータファイル名</param>
        /// <param name="i_pmCategory">取得する注釈種別を制限するフラグ</param>
        /// <returns>Key=アノテーションID, Value=PM情報</returns>
        public static Dictionary<int, object> GetIwdPageObjectList(string i_indexFilePath, string i_dataFilePath, DtPMCategory i_pmCategory)
        {
            // This value stays null in the end log only when checkFilePathArgs throws. After that
            // point it is at least an empty dictionary.
            Dictionary<int, object> l_result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtIwdPageObjectManager.GetIwdPageObjectList", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_indexFilePath, i_dataFilePath, i_pmCategory);

                checkFilePathArgs(i_indexFilePath, i_dataFilePath);

                l_result = new Dictionary<int, object>();

                Hashtable l_pageObjectList = new Hashtable();

                // The flag value is split into a list of category numbers. When that list is null
                // or empty, no file is loaded and the empty dictionary is returned.
                IList<short> l_categoryList = CDtIwdPageObjectConverter.ConvertCategoryFlagToCategoryList(i_pmCategory);
                if (null != l_categoryList && 0 < l_categoryList.Count)
                {
                    DtFileVersionStatus l_fileVersion = DtFileVersionStatus.None;
                    l_pageObjectList = getPageObjectInfo(i_indexFilePath, i_dataFilePath, l_categoryList, out l_fileVersion);
                }

                // The converter runs only when something was loaded, so an empty table also
                // returns the empty dictionary. This path never looks at the version status, so
                // objects are returned even from a file carrying MajorUp.
                if (0 < l_pageObjectList.Count)
                {
                    l_result = CDtIwdPageObjectConverter.ConvertToIwdPageObjectList(l_pageObjectList);
                }
            }
            catch (Exception l_ex)
            {
                CDtDefines.LOGGER.LogErrorException(l_ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtIwdPageObjectManager.GetIwdPageObjectList", "Return = {0}", l_result);
            }

            return l_result;
        }

        /// <summary>
        /// PMアノテーションからIWD(e-Filing文書(拡張))アノテーション情報に変換する。
        /// </summary>
        /// <param name="i_pmAnnotationData">PMアノテーション情報</param>
        /// <param name="io_roundedIwdAnnotationInfo">変換して保存したはいいけど、端数切れの部分の情報を入れる引数。</param>
        /// <param name="io_toAnnotationInfo">テキスト注釈の場合に使用するフォント管理クラスのインスタンス</param> 
        /// <returns>iWDAnnotationInfo情報</returns>
        private static CDtAbstractAnnotationInfo makeElrovoAnotationInfo(object i_pmAnnotationData, CDtRoundedIwdAnnotationInfo io_roundedIwdAnnotationInfo, CDtToAnnotationInfo io_toAnnotationInfo)
        {
            CDtAbstractAnnotationInfo l_abstractAnnotationInfo = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtIwdPageObjectManager.makeElrovoAnotationInfo", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pmAnnotationData, io_roundedIwdAnnotationInfo, io_toAnnotationInfo);

                // Both checks sit inside the try, so the end-of-function log still records the
                // arguments when a check throws.
                if (null == i_pmAnnotationData)
                {
                    ArgumentNullException ex = new ArgumentNullException("i_pmAnnotationData");
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw ex;
                }

                if (null == io_toAnnotationInfo)
                {
                    ArgumentNullException ex = new ArgumentNullException("io_toAnnotationInfo");
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw ex;
                }

                Type l_pmAnnotationType = i_pmAnnotationData.GetType();
                // Type matching is exact, so only the two memo types and the two text types
                // request text preparation. The request is made again on the shared instance for
                // every such annotation.
                if (isPMMemo(l_pmAnnotationType) || isPMText(l_pmAnnotationType))
                {
                    //テキスト変換の場合はここでフォント情報を取得しておく。
                    io_toAnnotationInfo.PrepareConvertTextAnnotation(CDtToAnnotationInfo.DtConvertAnnotationKind.Iwd);
                }
                // The shared instance converts the object and receives the rounding record to fill
                // in. Its return value decides whether the caller adds anything to the PDF.
                l_abstractAnnotationInfo = io_toAnnotationInfo.DivideCallIwdAnnotationConvertMethod(i_pmAnnotationData, io_roundedIwdAnnotationInfo);

                // Resetting both fields to None ensures the caller leaves this ID out of the page
                // report, whatever the converter wrote before returning null.
                if (null == l_abstractAnnotationInfo)
                {
                    //使われていないなら、NotExistを出しておく
                    io_roundedIwdAnnotationInfo.AnnotaionType = DtRoundedIwdAnnotaionType.None;
                    io_roundedIwdAnnotationInfo.RoundedSettings = DtRoundedSettings.None;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtIwdPageObjectManager.makeElrovoAnotationInfo", "Return = {0} : Result1 = {1} : Result2 = {2}", l_abstractAnnotationInfo, io_roundedIwdAnnotationInfo, io_toAnnotationInfo);
            }

            return l_abstractAnnotationInfo;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// メジャーバージョンアップ状態かどうかを返す。
        /// </summary>
        /// <param name="i_fileVersion">判定するバージョン情報 </param>
        /// <returns>true=逸脱 , false=変換OK </returns>
        private static bool isUpperMajorVersion(DtFileVersionStatus i_fileVersion)
        {
            // HasFlag tests whether the MajorUp bits are set, so a status that combines MajorUp
            // with other flags still counts as too new and stops conversion.
            return (i_fileVersion).HasFlag(DtFileVersionStatus.MajorUp);
        }

        /// <summary>
        /// テキスト注釈に対するエラーハンドラ
        /// （エラーハンドラが呼ばれた場合はフォントダウンロードエラーを表す。）
        /// </summary>
        /// <param name="i_ex">発生した例外</param>
        /// <returns>true：エラーをキャンセルして作業の続行</returns>
        private bool convertIwdAnnotationTextExceptionHandler(Exception i_ex)
        {
            // The exception is not inspected. Any call records that a text error happened and
            // returns true so the PDF add continues; the caller clears the flag after reading it.
            m_isCheckTextErrorContinue = true;
            return true;
        }

        /// <summary>
        /// 指定したアノテーションの種類がテキスト注釈かどうかを返す。
        /// </summary>
        /// <param name="i_pmAnnotationDataType">PMアノテーション情報の型</param>
        /// <returns>true=テキスト注釈 / false=テキスト注釈以外の注釈</returns>
        private static bool isPMText(Type i_pmAnnotationDataType)
        {
            bool l_result = false;

            // Compares exact Type objects, so only these two types count as text and a derived
            // type would not match.
            if ((i_pmAnnotationDataType == typeof(DT_PM_TEXT_W))
            || (i_pmAnnotationDataType == typeof(DT_PM_TEXT_A)))
            {
                l_result = true;
            }

            return l_result;
        }

        /// <summary>
        /// 指定したアノテーションの種類がTypeTextメモ注釈かどうかを返す。
        /// </summary>
        /// <param name="i_pmAnnotationDataType">PMアノテーション情報の型</param>
        /// <returns>true=TypeTextメモ注釈 / false=TypeTextメモ注釈以外の注釈</returns>
        private static bool isPMMemo(Type i_pmAnnotationDataType)
        {
            bool l_result = false;

            // Uses the same exact-type rule as isPMText, applied to the two memo types.
            // makeElrovoAnotationInfo and the flag handling in ConvertIwdAnnotation both depend on
            // it.
            if ((i_pmAnnotationDataType == typeof(DT_PM_MEMO_W))
            || (i_pmAnnotationDataType == typeof(DT_PM_MEMO_A)))
            {
                l_result = true;
            }

            return l_result;
        }

        /// <summary>
        /// 処理引数の検証行い、異常値が検出された場合は<see cref="ArgumentException"/>を送出する。<br/>
        /// </summary>
        /// <param name="i_indexFilePath">D&T文書（旧形式）のインデックスファイル名</param>
        /// <param name="i_dataFilePath">D&T文書（旧形式）のデータファイル名</param>
        private static void checkFilePathArgs(string i_indexFilePath, string i_dataFilePath)
        {
            // l_notExist holds the result of File.Exists, and the path is rejected when it is null
            // or empty or that result is false. A whitespace-only path passes IsNullOrEmpty but
            // fails File.Exists. The index path is checked first, so when both are bad only the
            // index path is reported.
            bool l_nullOrEmptyPath = string.IsNullOrEmpty(i_indexFilePath);
            bool l_notExist = System.IO.File.Exists(i_indexFilePath);
            if ((l_nullOrEmptyPath) || (!l_notExist))
            {
                ArgumentException l_ex = new ArgumentException("パスが不正です", "i_indexFilePath");
                CDtDefines.LOGGER.LogErrorException(l_ex);
                throw l_ex;
            }

            l_nullOrEmptyPath = string.IsNullOrEmpty(i_dataFilePath);
            l_notExist = System.IO.File.Exists(i_dataFilePath);
            if ((l_nullOrEmptyPath) || (!l_notExist))
            {
                ArgumentException l_ex = new ArgumentException("パスが不正です", "i_dataFilePath");
                CDtDefines.LOGGER.LogErrorException(l_ex);
                throw l_ex;
            }
        }

        /// <summary>
        /// D&T文書（旧形式）から記録している注釈を取得する。
        /// </summary>
        /// <param name="i_indexFilePath">D&T文書（旧形式）のインデックスファイル名</param>
        /// <param name="i_dataFilePath">D&T文書（旧形式）のデータファイル名</param>
        /// <param name="i_pmCategoryList">取得する注釈種別</param>
        /// <param name="o_fileVersionStatus">ファイルバージョン</param>
        /// <returns>Key=アノテーションID, Value=PM情報</returns>
        private static Hashtable getPageObjectInfo(string i_indexFilePath, string i_dataFilePath, IList<short> i_pmCategoryList, out DtFileVersionStatus o_fileVersionStatus)
        {
            DtFileVersionStatus l_dtFileVersion = DtFileVersionStatus.None;

            if (null == i_pmCategoryList)
            {
                ArgumentNullException l_ex = new ArgumentNullException("i_pmCategoryList");
                CDtDefines.LOGGER.LogErrorException(l_ex);
                throw l_ex;
            }

            // The out parameter gets a value before Load so every normal return path assigns it.
            // After a successful load it carries the flags Load returned.
            o_fileVersionStatus = DtFileVersionStatus.None;

            // A new loader per call means tables from separate calls never share entries.
            // ConvertIwdAnnotation looks keys up with a boxed int, so IDs must be stored as int
            // keys for lookups to match.
            CDtIwdAnnotation l_annotation = new CDtIwdAnnotation();
            // 指定したカテゴリ種別のページオブジェクト情報を収集処理する
            l_dtFileVersion = l_annotation.Load(i_indexFilePath, i_dataFilePath, i_pmCategoryList);
            o_fileVersionStatus = l_dtFileVersion;

            return l_annotation.PageObjectList;
        }

        #endregion

        #endregion
    }
}
