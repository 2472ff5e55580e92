/*
 * Reads attributes from header/footer control, information and face entries, and tests what a
 * header/footer draws. The attribute readers wrap CDtIwdCommonUtility.GetAttributeValue with null
 * guards and log a level-1 comment when an ID is absent. Drawing-item tests walk each face's left,
 * center and right annotation offsets and resolve them to header/footer objects through the IWD
 * information accessor. They then search each object's text for tab-prefixed marker sequences.
 * ChangeHeaderFooterText rewrites those markers into bracketed tokens, and the Any test relies on
 * its result to decide whether an object draws anything.
 */
namespace Selnevel.elroVo.Binder.Convert.IwdConvert
{
    using System;
    using System.Collections.Generic;
    using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter;

    /// <summary>
    /// IWDヘッダ・フッタ情報ユーティリティクラス
    /// </summary>
    static internal class CDtIwdHeaderFooterUtility
    {
        #region ヘッダ・フッタメソッド変換用文字列

        /// <summary>
        /// ページ番号置換文字
        /// </summary>
        private const string PM_HEADER_FOOTER_PAGE_NO = "\tp";

        /// <summary>
        /// ページ番号ハイフン付置換文字
        /// </summary>
        private const string PM_HEADER_FOOTER_PAGE_NO_WITH_HYPHEN = "\th";

        /// <summary>
        /// ページ番号置換文字
        /// </summary>
        private const string PM_HEADER_FOOTER_PAGE_NO_TOTAL_PAGES = "\ta";

        /// <summary>
        /// 章とページ番号置換文字
        /// </summary>
        private const string PM_HEADER_FOOTER_CHAPTER_NO_PAGE_NO_IN_CHAPTER = "\tc";

        /// <summary>
        /// 章名とページ番号置換文字
        /// </summary>
        private const string PM_HEADER_FOOTER_CHAPTER_NAME_PAGE_NO_IN_CHAPTER = "\tn";

        #endregion

        /// <summary>
        /// クラス名
        /// </summary>
        private const string LOG_CLASSNAME = "CDtIwdHeaderFooterUtility.";

        /// <summary>
        /// ヘッダ・フッタデータ種類取得
        /// </summary>
        /// <param name="i_headerFooterControlInformation">ヘッダ・フッタ設定情報</param>
        ///
        /// <returns>ヘッダ・フッタデータ種類の値</returns>
        public static int GetHeaderFooterDataType(CDtIwdHeaderFooterControlInformation i_headerFooterControlInformation)
        {
            // This returns 0 when the entry, its attribute list or its BookHfDataType attribute is
            // missing. The accessor maps its four access types to codes 1 to 4, so 0 matches none
            // of them.
            int integerValue = 0;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtIwdHeaderFooterUtility.GetHeaderFooterDataType", "Argument1 = {0}", i_headerFooterControlInformation);

                if (i_headerFooterControlInformation != null &&
                    i_headerFooterControlInformation.InformationList != null)
                {
                    object attribute = CDtIwdCommonUtility.GetAttributeValue(
                        CDtIwdInformation.DtIwdAttributeId.BookHfDataType,
                        i_headerFooterControlInformation.InformationList);
                    if (attribute != null)
                    {
                        // The attribute must be a boxed int; unboxing any other numeric type, such
                        // as a byte, throws InvalidCastException.
                        integerValue = (int)attribute;
                    }
                    else
                    {
                        // Absence is only logged, not thrown, so callers see the default of 0.
                        CDtDefines.LOGGER.LogComment(
                            1,
                            "IWD内に含まれていないヘッダ・フッタのデータ種類の取得をしています{0}",
                            CDtIwdInformation.DtIwdAttributeId.BookHfDataType);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtIwdHeaderFooterUtility.GetHeaderFooterDataType", "Return = {0}", integerValue);
            }

            return integerValue;
        }

        /// <summary>
        /// ヘッダ・フッタ設定パターン取得
        /// </summary>
        /// <param name="i_headerFooterControlInformation">ヘッダ・フッタ設定情報</param>
        ///
        /// <returns>ヘッダ・フッタの設定パターン</returns>
        public static int GetHeaderFooterSettingsPattern(CDtIwdHeaderFooterControlInformation i_headerFooterControlInformation)
        {
            // This is the same lookup as GetHeaderFooterDataType, but for
            // BookHfDataSettingPattern. The accessor acts only on pattern 1 (one setting for all
            // chapters) and pattern 2 (chapter ranges), so the default of 0 makes it find nothing.
            int integerValue = 0;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtIwdHeaderFooterUtility.GetHeaderFooterSettingsPattern",
                    "Argument1 = {0}",
                    i_headerFooterControlInformation);

                if (i_headerFooterControlInformation != null &&
                    i_headerFooterControlInformation.InformationList != null)
                {
                    object attribute = CDtIwdCommonUtility.GetAttributeValue(
                        CDtIwdInformation.DtIwdAttributeId.BookHfDataSettingPattern,
                        i_headerFooterControlInformation.InformationList);
                    if (attribute != null)
                    {
                        // As with the data type, only a boxed int unboxes here.
                        integerValue = (int)attribute;
                    }
                    else
                    {
                        CDtDefines.LOGGER.LogComment(
                            1,
                            "IWD内に含まれていないヘッダ・フッタの設定パターンの取得をしています{0}",
                            CDtIwdInformation.DtIwdAttributeId.BookHfDataSettingPattern);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtIwdHeaderFooterUtility.GetHeaderFooterSettingsPattern",
                    "Return = {0}",
                    integerValue);
            }

            return integerValue;
        }

        /// <summary>
        /// ヘッダ・フッタ属性値取得
        /// </summary>
        /// <param name="i_headerFooterInformation">ヘッダ・フッタ情報</param>
        /// <param name="i_iwdAttributeId">属性ID</param>
        ///
        /// <returns>属性値</returns>
        public static object GetAttributeValue(CDtIwdHeaderFooterInformation i_headerFooterInformation, CDtIwdInformation.DtIwdAttributeId i_iwdAttributeId)
        {
            object returnValue = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtIwdHeaderFooterUtility.GetAttributeValue", "Argument1 = {0} : Argument2 = {1}", i_headerFooterInformation, i_iwdAttributeId);

                // A null information entry or a null attribute list returns null without logging;
                // only an ID missing from an existing list is logged.
                if (i_headerFooterInformation != null && i_headerFooterInformation.InformationList != null)
                {
                    returnValue = CDtIwdCommonUtility.GetAttributeValue(i_iwdAttributeId, i_headerFooterInformation.InformationList);
                    if (returnValue == null)
                    {
                        CDtDefines.LOGGER.LogComment(
                            1,
                            "IWD内に含まれていないヘッダ・フッタの設定を取得をしています{0}",
                            i_iwdAttributeId);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtIwdHeaderFooterUtility.GetAttributeValue", "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// ヘッダ・フッタ属性値取得Int型
        /// </summary>
        /// <param name="i_infomation">ヘッダ・フッタ情報</param>
        /// <param name="i_attributeId">属性ID</param>
        /// <param name="i_substitutionValue">代入値</param>
        ///
        /// <returns>属性値(取得不可の場合代入値)</returns>
        public static int GetAttributeIntValue(
            CDtIwdHeaderFooterInformation i_infomation,
            CDtIwdInformation.DtIwdAttributeId i_attributeId,
            int i_substitutionValue)
        {
            // Unlike the accessor's Convert-based reader, this unboxes directly, so the stored
            // value must be a boxed int or the cast throws InvalidCastException. The substitution
            // value is kept when the attribute is absent; getInfomation passes -1 here for missing
            // chapter bounds.
            int value = i_substitutionValue;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    "CDtIwdHeaderFooterUtility.GetAttributeIntValue",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_infomation,
                    i_attributeId,
                    i_substitutionValue);

                object attribute = CDtIwdHeaderFooterUtility.GetAttributeValue(i_infomation, i_attributeId);
                if (attribute != null)
                {
                    value = (int)attribute;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    "CDtIwdHeaderFooterUtility.GetAttributeIntValue",
                    "Return = {0}",
                    value);
            }

            return value;
        }

        /// <summary>
        /// ヘッダ・フッタ面属性値取得
        /// </summary>
        /// <param name="i_headerFooterFaceInformation">ヘッダ・フッタ面情報</param>
        /// <param name="i_iwdAttributeId">属性ID</param>
        ///
        /// <returns>属性値</returns>
        public static object GetFaceAttributeValue(CDtIwdHeaderFooterFaceInformation i_headerFooterFaceInformation, CDtIwdInformation.DtIwdAttributeId i_iwdAttributeId)
        {
            object returnValue = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtIwdHeaderFooterUtility.GetFaceAttributeValue", "Argument1 = {0} : Argument2 = {1}", i_headerFooterFaceInformation, i_iwdAttributeId);

                // This mirrors GetAttributeValue for face entries, which hold the left, center and
                // right annotation offsets read by IsExistDrawingItem.
                if (i_headerFooterFaceInformation != null && i_headerFooterFaceInformation.InformationList != null)
                {
                    returnValue = CDtIwdCommonUtility.GetAttributeValue(i_iwdAttributeId, i_headerFooterFaceInformation.InformationList);
                    if (returnValue == null)
                    {
                        CDtDefines.LOGGER.LogComment(
                            1,
                            "IWD内に含まれていないヘッダ・フッタ面情報の設定を取得をしています{0}",
                            i_iwdAttributeId);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtIwdHeaderFooterUtility.GetFaceAttributeValue", "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// 設定済みヘッダ・フッタ文字の変換
        /// </summary>
        /// <param name="i_iwdText">IWDに記憶されているヘッダ・フッタ文字</param>
        ///
        /// <returns>変換後のヘッダ・フッタ文字</returns>
        public static string ChangeHeaderFooterText(string i_iwdText)
        {
            // Null or empty input yields string.Empty, never null.
            string returnValue = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtIwdHeaderFooterUtility.ChangeHeaderFooterText", "Argument1 = {0}", i_iwdText);

                // ヘッダ・フッタ文字の変換
                if (!string.IsNullOrEmpty(i_iwdText))
                {
                    // Each marker is a tab character followed by one letter: p for the page
                    // number, h for the hyphenated page number, a for the page number with total
                    // pages, c for the chapter number with page in chapter, and n for the chapter
                    // name with page in chapter. Each is replaced by a backslash, the letter t and
                    // a bracketed token, so "P" followed by the page marker becomes the characters
                    // P\t[PageNo]. Replacements contain no tab, so no call can match text produced
                    // by an earlier one, and the order of the five calls does not change the
                    // result.
                    returnValue = string.Copy(i_iwdText);
                    returnValue = returnValue.Replace(
                        PM_HEADER_FOOTER_PAGE_NO,
                        "\\t[PageNo]");
                    returnValue = returnValue.Replace(
                        PM_HEADER_FOOTER_PAGE_NO_WITH_HYPHEN,
                        "\\t[-PageNo-]");
                    returnValue = returnValue.Replace(
                        PM_HEADER_FOOTER_PAGE_NO_TOTAL_PAGES,
                        "\\t[PageNo/TotalPages]");
                    returnValue = returnValue.Replace(
                        PM_HEADER_FOOTER_CHAPTER_NO_PAGE_NO_IN_CHAPTER,
                        "\\t[ChapterNo-PageNoInChapter]");
                    returnValue = returnValue.Replace(
                        PM_HEADER_FOOTER_CHAPTER_NAME_PAGE_NO_IN_CHAPTER,
                        "\\t[ChapterName-PageNoInChapter]");
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    "CDtIwdHeaderFooterUtility.ChangeHeaderFooterText",
                    "Return = {0}",
                    returnValue);
            }

            return returnValue;
        }
        /// <summary>
        /// ヘッダ・フッタ設定に描画要素を持つか否か
        /// </summary>
        /// <param name="i_iwdHeaderFooterControlInformation">IWDヘッダ・フッタ制御情報</param>
        /// <param name="i_iwdInformationAccessor">WDT情報へのアクセシングオブジェクト</param>
        /// <returns>true=描画要素有り/false=描画要素なし</returns>
        public static bool IsHeaderFooterDrawingItem(
            CDtIwdHeaderFooterControlInformation i_iwdHeaderFooterControlInformation,
            CDtIwdInformationAccessor i_iwdInformationAccessor)
        {
            // The result is true as soon as any information entry in the control entry has a
            // drawing item of any kind. A null control entry, a null list or an empty list gives
            // false.
            bool status = false;

            try
            {
                // The argument objects are logged only by their type names, not their contents.
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    "CDtIwdHeaderFooterUtility.IsHeaderFooterDrawingItem",
                    "Argument1 = {0} : Argument2 = {1}",
                    "CDtIwdHeaderFooterControlInformation",
                    "CDtIwdInformationAccessor");

                if (i_iwdHeaderFooterControlInformation != null && i_iwdHeaderFooterControlInformation.HeaderFooterInformationList != null)
                {
                    foreach (CDtIwdHeaderFooterInformation info in i_iwdHeaderFooterControlInformation.HeaderFooterInformationList)
                    {
                        // ヘッダ・フッタ描画要素の有無
                        status = CDtIwdHeaderFooterUtility.IsExistDrawingItem(
                            DtHeaderFooterDrawingItem.Any,
                            info,
                            i_iwdInformationAccessor);

                        // 描画物有りの場合、検索終了
                        if (status == true)
                        {
                            // The loop stops at the first hit, so later information entries are
                            // not examined.
                            break;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtIwdHeaderFooterUtility.IsHeaderFooterDrawingItem", "Return = {0}", status);
            }

            return status;
        }

        /// <summary>
        /// 指定する描画要素がヘッダ・フッタ設定に存在するか否か
        /// </summary>
        /// <param name="i_targetDrawingItem">指定する描画要素</param>
        /// <param name="i_iwdHeaderFooterInformation">IWDヘッダ・フッタ情報</param>
        /// <param name="i_iwdInformationAccessor">IWD情報へのアクセシングオブジェクト</param>
        /// <returns>true=指定描画要素有り/false=指定描画要素なし</returns>
        public static bool IsExistDrawingItem(
            DtHeaderFooterDrawingItem i_targetDrawingItem,
            CDtIwdHeaderFooterInformation i_iwdHeaderFooterInformation,
            CDtIwdInformationAccessor i_iwdInformationAccessor)
        {
            // Each face carries three annotation offsets, for the left, center and right
            // positions. All of them are visited, face by face, until the requested item is found.
            bool status = false;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    "CDtIwdHeaderFooterUtility.IsExistDrawingItem",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_targetDrawingItem,
                    "CDtIwdHeaderFooterInformation",
                    "CDtIwdInformationAccessor");

                // A null face list returns false. The information argument itself must be
                // non-null, because its property is read directly.
                if (i_iwdHeaderFooterInformation.HeaderFooterFaceInformationList != null)
                {
                    List<CDtIwdInformation.DtIwdAttributeId> annotationOffsetId =
                        new List<CDtIwdInformation.DtIwdAttributeId>()
                    {
                        CDtIwdInformation.DtIwdAttributeId.HfinfFaceAnnidLeft,
                        CDtIwdInformation.DtIwdAttributeId.HfinfFaceAnnidCenter,
                        CDtIwdInformation.DtIwdAttributeId.HfinfFaceAnnidRight,
                    };

                    foreach (var faceInfo in i_iwdHeaderFooterInformation.HeaderFooterFaceInformationList)
                    {
                        // GetFaceAttributeValue's result is unboxed straight to int, so each face
                        // must hold all three IDs as boxed ints.
                        foreach (var attribute in annotationOffsetId)
                        {
                            // アノテーション種類取得
                            int annotationOffset = (int)GetFaceAttributeValue(faceInfo, attribute);

                            // アノテーションオフセット値からアノテーションオブジェクトを取得
                            object annotationValue = i_iwdInformationAccessor.GetAnnotationObject(annotationOffset);

                            // When the accessor returns null for an offset, that position is
                            // skipped.
                            if (annotationValue != null)
                            {
                                // A non-null object must be a CDtPMHeaderFooterBase; any other
                                // type makes the cast throw InvalidCastException.
                                CDtPMHeaderFooterBase header = (CDtPMHeaderFooterBase)annotationValue;
                                bool state = isExistDrawingItem(i_targetDrawingItem, header);
                                if (state == true)
                                {
                                    // 指定描画物有りの場合、検索終了
                                    status = true;
                                    // This break leaves only the inner loop over positions; the
                                    // check below ends the face loop.
                                    break;
                                }
                            }
                        }

                        // 指定描画要素有りの場合、検索終了
                        if (status == true)
                        {
                            break;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtIwdHeaderFooterUtility.IsExistDrawingItem", "Return = {0}", status);
            }

            return status;
        }

        /// <summary>
        /// 指定する描画要素がヘッダ・フッタ文字列内に存在するか否か
        /// </summary>
        /// <param name="i_targetDrawingItem">指定する描画要素</param>
        /// <param name="i_iwdHeaderFooterObject">IWDヘッダ・フッタオブジェクト</param>
        /// <returns>true=指定描画要素有り/false=指定描画要素なし</returns>
        private static bool isExistDrawingItem(
            DtHeaderFooterDrawingItem i_targetDrawingItem,
            CDtPMHeaderFooterBase i_iwdHeaderFooterObject)
        {
            bool status = false;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    "CDtIwdHeaderFooterUtility.isExistDrawingItem",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_targetDrawingItem,
                    i_iwdHeaderFooterObject);

                // Any ignores markers and asks only whether the text is non-empty.
                // ChangeHeaderFooterText never turns non-empty text into an empty string, so this
                // is true exactly when Text is non-null and non-empty.
                if (i_targetDrawingItem == DtHeaderFooterDrawingItem.Any)
                {
                    string text = ChangeHeaderFooterText(i_iwdHeaderFooterObject.Text);
                    if (!string.IsNullOrEmpty(text))
                    {
                        status = true;
                    }
                }
                else
                {
                    // ページ番号の有り無しの確認
                    if ((i_targetDrawingItem & DtHeaderFooterDrawingItem.PageNumber) ==
                        DtHeaderFooterDrawingItem.PageNumber)
                    {
                        // Flags are tested with bitwise AND, so a value combining PageNumber and
                        // ChapterPageNumber is true if either group of markers appears. Only the
                        // plain and hyphenated page-number markers count here. Text must be
                        // non-null, since IndexOf is called on it directly.
                        if (0 <= i_iwdHeaderFooterObject.Text.IndexOf(
                            PM_HEADER_FOOTER_PAGE_NO,
                            StringComparison.Ordinal) ||
                            0 <= i_iwdHeaderFooterObject.Text.IndexOf(
                            PM_HEADER_FOOTER_PAGE_NO_WITH_HYPHEN,
                            StringComparison.Ordinal))
                        {
                            status = true;
                        }
                    }

                    // 章内ページ番号の有り無しの確認
                    if (status == false &&
                        (i_targetDrawingItem & DtHeaderFooterDrawingItem.ChapterPageNumber) ==
                        DtHeaderFooterDrawingItem.ChapterPageNumber)
                    {
                        // This check is skipped once a page-number marker has been found. It
                        // matches the chapter-number and chapter-name page-in-chapter markers.
                        // Ordinal comparison means the tab and letter must match exactly, with no
                        // culture or case folding.
                        if (0 <= i_iwdHeaderFooterObject.Text.IndexOf(
                            PM_HEADER_FOOTER_CHAPTER_NO_PAGE_NO_IN_CHAPTER,
                            StringComparison.Ordinal) ||
                            0 <= i_iwdHeaderFooterObject.Text.IndexOf(
                            PM_HEADER_FOOTER_CHAPTER_NAME_PAGE_NO_IN_CHAPTER,
                            StringComparison.Ordinal))
                        {
                            status = true;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    "CDtIwdHeaderFooterUtility.isExistDrawingItem",
                    "Return = {0}",
                    status);
            }

            return status;
        }
    }
}
