/*
 * Collects the attribute information that could not be kept during conversion, grouped at book,
 * chapter and logical-page level, along with one header/footer settings object, one annotation
 * conversion result, and lists of font names and image stamp entries. The book, chapter and page
 * containers start as null and are created by the first matching Add call, so their properties
 * read null until something is recorded. The header/footer and annotation slots are overwritten by
 * their Set methods, so the last call wins. ToString joins every property into one line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Selnevel.elroVo.DocumentModel.Common;
using AnnotationConvert = Selnevel.elroVo.DocumentModel.Common.AnnotationConvert;

namespace Selnevel.elroVo.Binder.Convert.IwdConvert {
    /// <summary>
    /// After construction the book, chapter, page, header/footer and annotation slots are null,
    /// while the two string lists are empty and the tab font name is an empty string.
    /// </summary>
    internal class CDtIwdUnSupportedInformation {
        /// <summary>
        /// BOOK情報
        /// </summary>
        private List<CDtAttributeInformation> _unSupportedBookInformation;

        /// <summary>
        /// CHAPTER情報
        /// </summary>
        /// <description>
        /// Keyはchapter numberです。
        /// Valueは該当章の<see cref="CDtAttributeInformation"/>のListです。
        /// </description>
        private Dictionary<int, List<CDtAttributeInformation>> _unSupportedChapterInformation;

        /// <summary>
        /// LOGICAL_PAGE情報
        /// </summary>
        /// <description>
        /// Keyはchapter numberです。
        /// Valueは該当章のkeyとして<see cref="int"/>であるpage numberをkeyとするDictionaryです。
        /// Valueは該当のpage内の<see cref="CDtAttributeInformation"/>のListです。
        /// </description>
        private Dictionary<int, Dictionary<int, List<CDtAttributeInformation>>>
                                                                           _unSupportedLogPageInformation;

        /// <summary>
        /// HEADER_FOOTER情報
        /// </summary>
        private CDtUnSupportedHeaderFooterSettings _unSupportedHeaderFooterInformation;

        /// <summary>
        /// 注釈情報
        /// </summary>
        private AnnotationConvert.CDtIwdAnnotationConvertResult _annotationConvertResult;

        #region プロパティ

        /// <summary>
        /// BOOK情報
        /// </summary>
        public IList<CDtAttributeInformation> UnSupportedBookInformation {
            get {
                // Stays null when AddBookInformation has never been called, so callers must check
                // for null before enumerating.
                IList<CDtAttributeInformation> returnValue = null;

                if(null != _unSupportedBookInformation) {
                    // AsReadOnly wraps the live list rather than copying it, so items added later
                    // through AddBookInformation show up in the returned collection, but the
                    // caller cannot add or remove items through it.
                    returnValue = _unSupportedBookInformation.AsReadOnly();
                }

                return returnValue;
            }
        }

        /// <summary>
        /// CHAPTER情報
        /// </summary>
        /// <description>
        /// Keyはchapter numberです。
        /// Valueは該当章の<see cref="CDtAttributeInformation"/>のListです。
        /// </description>
        public Dictionary<int, List<CDtAttributeInformation>> UnSupportedChapterInformation {
            get {
                // Unlike the book property, this returns the mutable dictionary itself, so callers
                // can change the stored entries; it is null until the first AddChapterInformation
                // call.
                return _unSupportedChapterInformation;
            }
        }

        /// <summary>
        /// LOGICAL_PAGE情報
        /// </summary>
        /// <description>
        /// Keyはchapter numberです。
        /// Valueは該当章のkeyとして<see cref="int"/>であるpage numberをkeyとするDictionaryです。
        /// Valueは該当のpage内の<see cref="CDtAttributeInformation"/>のListです。
        /// </description>
        public Dictionary<int, Dictionary<int, List<CDtAttributeInformation>>>
                                          UnSupportedLogPageInformation {
            get {
                // Returns the mutable nested dictionary itself; it is null until the first
                // AddLogPageInformation call.
                return _unSupportedLogPageInformation;
            }
        }

        /// <summary>
        /// HEADER_FOOTER情報
        /// </summary>
        public CDtUnSupportedHeaderFooterSettings UnSupportedHeaderFooterInformation {
            get {
                // Null until SetHaederFooterInformation is called, and it can stay null if that
                // call passes null.
                return _unSupportedHeaderFooterInformation;
            }
        }

        /// <summary>
        /// 注釈情報
        /// </summary>
        public AnnotationConvert.CDtIwdAnnotationConvertResult AnnotationConvertResult {
            get {
                // Null until SetAnnotationInformation is called.
                return _annotationConvertResult;
            }
        }

        /// <summary>
        /// 失われた縦書きタブ文字列で使用されているフォント名
        /// </summary>
        public string LostTabStringVerticalFontName {
            // Starts as an empty string, but the public setter can replace it with any value,
            // including null.
            get;
            set;
        }

        /// <summary>
        ///　失われた縦書きテキストスタンプで使用されているフォント名
        /// </summary>
        public IList<string> LostTextStampVerticalFontName {
            // Starts as an empty list; the public setter can swap in another list or null, so
            // callers cannot rely on it staying non-null.
            get;
            set;
        }

        /// <summary>
        /// 未サポートのイメージスタンプ情報
        /// </summary>
        public IList<string> UnSupportedImageStampList {
            // Starts as an empty list; as with the font name list, the setter can replace it.
            get;
            set;
        }
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtIwdUnSupportedInformation() {
            // The start and end log calls sit in try/finally, so the end entry is written even if
            // something in between throws.
            try {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // The null assignments make the lazy-creation rule explicit: the Add methods
                // create these containers on their first call.
                _unSupportedBookInformation
                                    = null;
                _unSupportedChapterInformation
                                    = null;
                _unSupportedLogPageInformation
                                    = null;
                _unSupportedHeaderFooterInformation
                                    = null;
                // These lists are created up front, unlike the containers above, so callers can
                // add to them straight away without a null check.
                LostTextStampVerticalFontName
                                    = new List<string>();
                UnSupportedImageStampList
                                    = new List<string>();
                LostTabStringVerticalFontName
                                    = string.Empty;
                _annotationConvertResult = null;
            } finally {
                // Runs in finally so every logged start has a matching end.
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 文字列表現を取得します。
        /// </summary>
        /// <returns><see cref="String"/></returns>
        public override string ToString() {
            // Collections are formatted with their default ToString, so the output shows type
            // names rather than their contents, and a null property prints as an empty value.
            StringBuilder sb = new StringBuilder();

            // The base is object, so this part shows only the type's full name.
            sb.AppendFormat(CultureInfo.InvariantCulture
                            , "Base: {0}"
                            , base.ToString());
            sb.AppendFormat(CultureInfo.InvariantCulture
                            , " UnSupportedBookInformation: {0}"
                            , UnSupportedBookInformation);
            sb.AppendFormat(CultureInfo.InvariantCulture
                            , " UnSupportedChapterInformation: {0}"
                            , UnSupportedChapterInformation);
            sb.AppendFormat(CultureInfo.InvariantCulture
                            , " UnSupportedLogPageInformation: {0}"
                            , UnSupportedLogPageInformation);
            sb.AppendFormat(CultureInfo.InvariantCulture
                            , " UnSupportedHeaderFooterInformation: {0}"
                            , UnSupportedHeaderFooterInformation);
            sb.AppendFormat(CultureInfo.InvariantCulture
                        , " LostTabStringVerticalFontName: {0}"
                        , LostTabStringVerticalFontName);
            sb.AppendFormat(CultureInfo.InvariantCulture
                            , " LostTextStampVerticalFontName: {0}"
                            , LostTextStampVerticalFontName);
            sb.AppendFormat(CultureInfo.InvariantCulture
                        , " UnSupportedImageStampList: {0}"
                        , UnSupportedImageStampList);
            sb.AppendFormat(CultureInfo.InvariantCulture
                        , " AnnotationConvertResult: {0}"
                        , AnnotationConvertResult);

            return sb.ToString();
        }

        /// <summary>
        /// BOOK情報を追加します。
        /// </summary>
        /// <param name="i_attributeInformation">属性変換時に保持できない属性情報</param>
        public void AddBookInformation(CDtAttributeInformation i_attributeInformation) {
            try {
                // No check is made on the argument; null or repeated entries are added as they
                // are.
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_attributeInformation);

                // Listが初期化されていない時は初期化します
                if (null == _unSupportedBookInformation) {
                    // The list is created on the first call only, which is why the book property
                    // can return null before then.
                    _unSupportedBookInformation
                                        = new List<CDtAttributeInformation>();
                }
                // BOOK情報に保持する
                _unSupportedBookInformation.Add(i_attributeInformation);
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Chapter情報を追加します。
        /// </summary>
        /// <param name="i_chapterNumber">該当情報が付与されているchapterの番号</param>
        /// <param name="i_attributeInformation">属性変換時に保持できない属性情報</param>
        public void AddChapterInformation(int i_chapterNumber
                                        , CDtAttributeInformation i_attributeInformation) {

            try {
                // Entries are grouped by chapter number in call order. For example, calls with (3,
                // a), (3, b) and (5, c) produce {3: [a, b], 5: [c]}. Any int is accepted as a
                // chapter number, including zero or a negative value.
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_chapterNumber, i_attributeInformation);

                // Listが初期化されていない時は初期化します
                if (null == _unSupportedChapterInformation) {
                    // The dictionary is created on the first call only, so
                    // UnSupportedChapterInformation stays null until then.
                    _unSupportedChapterInformation = new Dictionary<int, List<CDtAttributeInformation>>();
                }

                // 指定章に既に章属性が登録されているとき
                if (_unSupportedChapterInformation.ContainsKey(i_chapterNumber)) {
                    // 指定の章情報にList追加する
                    _unSupportedChapterInformation[i_chapterNumber].Add(i_attributeInformation);
                } else {
                    // 新規登録されるときは、Listを作成して追加する
                    List<CDtAttributeInformation> attributeList = new List<CDtAttributeInformation>();
                    attributeList.Add(i_attributeInformation);
                    // A new one-element list is created for a chapter the first time it appears;
                    // later calls for the same chapter append to this list.
                    _unSupportedChapterInformation.Add(i_chapterNumber, attributeList);
                }
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Page情報を追加します。
        /// </summary>
        /// <param name="i_chapterNumber">該当情報が付与されているchapterの番号</param>
        /// <param name="i_pageNumber">該当情報が付与されているpageの番号</param>
        /// <param name="i_attributeInformation">属性変換時に保持できない属性情報</param>
        public void AddLogPageInformation(int i_chapterNumber
                                        , int i_pageNumber
                                        , CDtAttributeInformation i_attributeInformation) {

            try {
                // Builds a two-level map, chapter then page. For example, (1, 2, a), (1, 2, b),
                // (1, 4, c) and (2, 2, d) produce {1: {2: [a, b], 4: [c]}, 2: {2: [d]}}. Page
                // numbers are scoped to their chapter, so page 2 of chapter 1 and page 2 of
                // chapter 2 are kept apart.
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_chapterNumber, i_pageNumber, i_attributeInformation);

                // Listが初期化されていない時は初期化します
                if (null == _unSupportedLogPageInformation) {
                    // The outer dictionary is created on the first call only, so
                    // UnSupportedLogPageInformation stays null until then.
                    _unSupportedLogPageInformation = new Dictionary<int, Dictionary<int, List<CDtAttributeInformation>>>();
                }

                // 指定章のページ情報が初めて登録されるとき
                if (false == _unSupportedLogPageInformation.ContainsKey(i_chapterNumber)) {
                    Dictionary<int, List<CDtAttributeInformation>> targetChapterDictionary
                                = new Dictionary<int, List<CDtAttributeInformation>>();
                    // The chapter's inner dictionary must exist before the page lookup that
                    // follows; without this step, indexing by an unseen chapter number would throw
                    // KeyNotFoundException.
                    _unSupportedLogPageInformation.Add(i_chapterNumber, targetChapterDictionary);
                }

                // 指定ページに既に属性が登録されているとき
                if (_unSupportedLogPageInformation[i_chapterNumber].ContainsKey(i_pageNumber)) {
                    // 指定の章情報内の指定ページにList追加する
                    _unSupportedLogPageInformation[i_chapterNumber][i_pageNumber].Add(i_attributeInformation);
                } else {
                    // 指定の章情報内の指定ページが未登録のとき
                    // 新規登録されるときは、Listを作成して追加する
                    List<CDtAttributeInformation> attributeList = new List<CDtAttributeInformation>();
                    attributeList.Add(i_attributeInformation);
                    // Starts a one-element list for a page seen for the first time within this
                    // chapter; later calls for the same chapter and page append to it.
                    _unSupportedLogPageInformation[i_chapterNumber].Add(i_pageNumber, attributeList);
                }
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// <see cref="CDtUnSupportedHeaderFooterSettings"/>を保持用の領域に設定します。
        /// </summary>
        /// <param name="i_unSupportedHeaderFooterInformation">
        /// 未サポートのヘッダーフッター情報
        /// </param>
        public void SetHaederFooterInformation(
                              CDtUnSupportedHeaderFooterSettings
                                                         i_unSupportedHeaderFooterInformation) {
            try {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_unSupportedHeaderFooterInformation);

                // Replaces any earlier value rather than merging with it, and null is accepted,
                // which clears the slot.
                _unSupportedHeaderFooterInformation = i_unSupportedHeaderFooterInformation;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 注釈情報を追加します。
        /// </summary>
        /// <param name="i_iwdAnnotationConvertResult">
        /// IWD注釈変換結果情報
        /// </param>
        public void SetAnnotationInformation(AnnotationConvert.CDtIwdAnnotationConvertResult i_iwdAnnotationConvertResult) {
            try {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name
                    , "Argument1 = {0}"
                    , i_iwdAnnotationConvertResult);

                // Likewise overwrites any earlier annotation result instead of accumulating, so
                // only the result from the last call is kept.
                _annotationConvertResult = i_iwdAnnotationConvertResult;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
