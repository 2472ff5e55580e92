/*
 * Answers questions about a book's header and footer settings: whether they are enabled, whether
 * the header or footer chosen for a chapter draws anything, a page number or a chapter page
 * number, and what a given attribute holds. A request names one of four access types and a chapter
 * number. The access type is mapped to a data-type code, and the book's control list is searched
 * for the entry with that code. That entry's settings pattern then picks the header/footer
 * information for the chapter. Enable flags are read through the IWD information accessor, and
 * drawing-item tests are handed to CDtIwdHeaderFooterUtility.
 */
namespace Selnevel.elroVo.Binder.Convert.IwdConvert
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// IWDヘッダ・フッタ情報アクセスクラス
    /// </summary>
    internal class CDtIwdHeaderFooterAccessor
    {
        /// <summary>
        /// クラス名
        /// </summary>
        private const string LOG_CLASSNAME = "CDtIwdHeaderFooterAccessor.";

        /// <summary>
        /// 目次情報
        /// </summary>
        private CDtIwdBookInformation m_bookInfomation;

        /// <summary>
        /// IWD情報へのアクセシングオブジェクト
        /// </summary>
        private CDtIwdInformationAccessor m_iwdInfomationAccessor;

        /// <summary>
        /// ヘッダ・フッタの種類を取得するための種類変換リスト
        /// </summary>
        private Dictionary<DtAccessHeaderFooterType, int> m_typeConvertList =
            new Dictionary<DtAccessHeaderFooterType, int>
            {
                { DtAccessHeaderFooterType.HeaderDocumentPage,      1 },
                { DtAccessHeaderFooterType.FooterDocumentPage,      2 },
                { DtAccessHeaderFooterType.HeaderLayoutedPage,      3 },
                { DtAccessHeaderFooterType.FooterLayoutedPage,      4 }
            };

        /// <summary>
        /// デフォルトコンストラクタの隠匿
        /// </summary>
        private CDtIwdHeaderFooterAccessor()
        {
        }

        /// <summary>
        /// コンストラクタ 
        /// </summary>
        /// <param name="i_bookInfomation">目次情報クラス</param>
        /// <param name="i_iwdInfomationAccessor">IWD情報へのアクセシングオブジェクト</param>
        public CDtIwdHeaderFooterAccessor(CDtIwdBookInformation i_bookInfomation, CDtIwdInformationAccessor i_iwdInfomationAccessor)
        {
            // Both dependencies are validated here, so every instance built through this
            // constructor holds non-null fields. The book information is checked first, so if both
            // arguments are null the exception names i_bookInfomation.
            try
            {
                // Every method wraps its work in try/finally with start and end logging, so the
                // end entry is written even when an exception escapes.
                CDtDefines.LOGGER.LogFunctionStart("CDtIwdHeaderFooterAccessor.CDtIwdHeaderFooterAccessor", "Argument1 = {0} : Argument2 = {1}", i_bookInfomation, i_iwdInfomationAccessor);

                if (i_bookInfomation == null)
                {
                    var exception = new ArgumentNullException("i_bookInfomation");
                    // The error is logged before the throw, and the finally block still writes the
                    // end log.
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                else if (i_iwdInfomationAccessor == null)
                {
                    var exception = new ArgumentNullException("i_iwdInfomationAccessor");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                else
                {
                    // The fields are assigned only after both checks pass, and no other member
                    // writes them.
                    m_bookInfomation = i_bookInfomation;
                    m_iwdInfomationAccessor = i_iwdInfomationAccessor;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtIwdHeaderFooterAccessor.CDtIwdHeaderFooterAccessor");
            }
        }

        /// <summary>
        /// 文字列出力関数
        /// </summary>
        ///
        /// <returns>オブジェクト情報の文字列</returns>
        public override string ToString()
        {
            // Only the base object string is formatted, under the key Base; the stored book
            // information and accessor do not appear in the output.
            return Selnevel.iW.Common.Library.Log.CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base", base.ToString());
        }

        /// <summary>
        /// 製本後ヘッダ・フッタの有無の判定
        /// </summary>
        ///
        /// <returns>true=有り、false=無し</returns>
        public bool IsPaperHeaderFooter()
        {
            bool state = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtIwdHeaderFooterAccessor.IsPaperHeaderFooter");

                // Reads the book-level PaperHdrftr attribute through the IWD information accessor;
                // a missing attribute leaves the result false.
                object value = this.m_iwdInfomationAccessor.GetBookAttributeInformation(CDtIwdInformation.DtIwdAttributeId.PaperHdrftr);
                if (value != null)
                {
                    // The value must be a boxed byte, because unboxing to any other type throws
                    // InvalidCastException. Only 1 counts as enabled, so 0 or 2 both give false.
                    var integerValue = (byte)value;
                    if (integerValue == 1)
                    {
                        state = true;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtIwdHeaderFooterAccessor.IsPaperHeaderFooter", "Return = {0}", state);
            }

            return state;
        }

        /// <summary>
        /// 製本前ヘッダ・フッタの有無の判定
        /// </summary>
        ///
        /// <returns>true=有り、false=無し</returns>
        public bool IsDocumentHeaderFooter()
        {
            bool state = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtIwdHeaderFooterAccessor.IsDocumentHeaderFooter");

                // This is the same test as IsPaperHeaderFooter, but on the MsHdrftr attribute,
                // which gates the two document-page access types in isExistDrawingItem.
                object value = this.m_iwdInfomationAccessor.GetBookAttributeInformation(CDtIwdInformation.DtIwdAttributeId.MsHdrftr);
                if (value != null)
                {
                    // Only a boxed byte equal to 1 yields true.
                    var integerValue = (byte)value;
                    if (integerValue == 1)
                    {
                        state = true;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtIwdHeaderFooterAccessor.IsDocumentHeaderFooter", "Return = {0}", state);
            }

            return state;
        }

        /// <summary>
        /// ヘッダ・フッタが設定されているかの確認
        /// </summary>
        /// <param name="i_targetHeaderFooterType">指定するヘッダ・フッタの種類</param>
        /// <param name="i_chapterNumber">章の番号</param>
        ///
        /// <returns>true=設定あり、false=設定なし</returns>
        public bool IsSetHeaderFooter(DtAccessHeaderFooterType i_targetHeaderFooterType, int i_chapterNumber)
        {
            // This stays false when the header/footer kind is disabled, when no information
            // matches the chapter, or when no annotation of the matched information has non-empty
            // text.
            bool state = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtIwdHeaderFooterAccessor.IsSetHeaderFooter", "Argument1 = {0} : Argument2 = {1}", i_targetHeaderFooterType, i_chapterNumber);

                // 描画要素の有無
                state = isExistDrawingItem(DtHeaderFooterDrawingItem.Any, i_targetHeaderFooterType, i_chapterNumber);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtIwdHeaderFooterAccessor.IsSetHeaderFooter", "Return = {0}", state);
            }

            return state;
        }

        /// <summary>
        /// ページ番号出力指定がされているかの確認
        /// </summary>
        /// <param name="i_targetHeaderFooterType">指定するヘッダ・フッタの種類</param>
        /// <param name="i_chapterNumber">章の番号</param>
        ///
        /// <returns>true=設定あり、false=設定なし</returns>
        public bool IsExistPageNumber(DtAccessHeaderFooterType i_targetHeaderFooterType, int i_chapterNumber)
        {
            // The result is true only when the matched text holds the plain or hyphenated
            // page-number marker; the page-with-total-pages and chapter page markers do not count
            // here.
            bool state = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtIwdHeaderFooterAccessor.IsExistPageNumber", "Argument1 = {0} : Argument2 = {1}", i_targetHeaderFooterType, i_chapterNumber);

                // 描画要素の有無
                state = isExistDrawingItem(
                    DtHeaderFooterDrawingItem.PageNumber,
                    i_targetHeaderFooterType,
                    i_chapterNumber);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtIwdHeaderFooterAccessor.IsExistPageNumber", "Return = {0}", state);
            }

            return state;
        }

        /// <summary>
        /// 章内ページ番号出力指定がされているかの確認
        /// </summary>
        /// <param name="i_targetHeaderFooterType">指定するヘッダ・フッタの種類</param>
        /// <param name="i_chapterNumber">章の番号</param>
        ///
        /// <returns>true=設定あり、false=設定なし</returns>
        public bool IsExistChapterPageNumber(DtAccessHeaderFooterType i_targetHeaderFooterType, int i_chapterNumber)
        {
            // The result is true when the matched text holds the chapter-number or chapter-name
            // page-in-chapter marker; plain page-number markers do not count.
            bool state = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtIwdHeaderFooterAccessor.IsExistPageNumber", "Argument1 = {0} : Argument2 = {1}", i_targetHeaderFooterType, i_chapterNumber);

                // 描画要素の有無
                state = isExistDrawingItem(
                    DtHeaderFooterDrawingItem.ChapterPageNumber,
                    i_targetHeaderFooterType,
                    i_chapterNumber);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtIwdHeaderFooterAccessor.IsExistPageNumber", "Return = {0}", state);
            }

            return state;
        }

        /// <summary>
        /// ヘッダ・フッタ属性取得
        /// </summary>
        /// <param name="i_accessType">指定するヘッダ・フッタの種類</param>
        /// <param name="i_chapterNumber">章の番号</param>
        /// <param name="i_attributeId">属性ID</param>
        ///
        /// <returns>属性値(取得不可の場合null)</returns>
        public object GetAttributeValue(
            DtAccessHeaderFooterType i_accessType,
            int i_chapterNumber,
            CDtIwdInformation.DtIwdAttributeId i_attributeId)
        {
            // Null covers three cases: no control entry for the access type, no information for
            // the chapter, or the attribute absent from the matched information.
            object value = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtIwdHeaderFooterAccessor.GetAttributeValue",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_accessType,
                    i_chapterNumber,
                    i_attributeId);

                // Unlike isExistDrawingItem, this path does not check the MsHdrftr or PaperHdrftr
                // enable flags, so it can return values for a header/footer that is switched off.
                CDtIwdHeaderFooterInformation information = this.getInfomation(
                    i_accessType,
                    i_chapterNumber);
                if (information != null)
                {
                    value = CDtIwdHeaderFooterUtility.GetAttributeValue(information, i_attributeId);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtIwdHeaderFooterAccessor.GetAttributeValue",
                    "Return = {0}",
                    value);
            }

            return value;
        }

        /// <summary>
        /// ヘッダ・フッタ属性取得Int型
        /// </summary>
        /// <param name="i_accessType">指定するヘッダ・フッタの種類</param>
        /// <param name="i_chapterNumber">章の番号</param>
        /// <param name="i_attributeId">属性ID</param>
        /// <param name="i_substitutionValue">代入値</param>
        ///
        /// <returns>属性値(取得不可の場合代入値)</returns>
        public int GetAttributeIntValue(
            DtAccessHeaderFooterType i_accessType,
            int i_chapterNumber,
            CDtIwdInformation.DtIwdAttributeId i_attributeId,
            int i_substitutionValue)
        {
            // The substitution value is returned unchanged whenever GetAttributeValue yields null.
            int value = i_substitutionValue;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtIwdHeaderFooterAccessor.GetAttributeIntValue",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_accessType,
                    i_chapterNumber,
                    i_attributeId,
                    i_substitutionValue);

                object attribute = this.GetAttributeValue(
                    i_accessType,
                    i_chapterNumber,
                    i_attributeId);
                if (attribute != null)
                {
                    // Convert.ToInt32 accepts any IConvertible value, so a boxed byte or short is
                    // widened, unlike the unboxing cast in
                    // CDtIwdHeaderFooterUtility.GetAttributeIntValue. A value outside the int
                    // range throws OverflowException.
                    value = System.Convert.ToInt32(attribute, CultureInfo.InvariantCulture);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtIwdHeaderFooterAccessor.GetAttributeIntValue",
                    "Return = {0}",
                    value);
            }

            return value;
        }

        /// <summary>
        /// ヘッダ・フッタ属性値Byte型取得
        /// </summary>
        /// <param name="i_accessType">指定するヘッダ・フッタの種類</param>
        /// <param name="i_chapterNumber">章の番号</param>
        /// <param name="i_attributeId">属性ID</param>
        /// <param name="i_substitutionValue">代入値</param>
        ///
        /// <returns>属性値(取得不可の場合代入値)</returns>
        public byte GetAttributeByteValue(
            DtAccessHeaderFooterType i_accessType,
            int i_chapterNumber,
            CDtIwdInformation.DtIwdAttributeId i_attributeId,
            byte i_substitutionValue)
        {
            // The substitution value is kept when the attribute is absent for this access type and
            // chapter.
            byte value = i_substitutionValue;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtIwdHeaderFooterAccessor.GetAttributeByteValue",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_accessType,
                    i_chapterNumber,
                    i_attributeId,
                    i_substitutionValue);

                object attribute = this.GetAttributeValue(
                    i_accessType,
                    i_chapterNumber,
                    i_attributeId);
                if (attribute != null)
                {
                    // Convert.ToByte throws OverflowException for values below 0 or above 255, for
                    // example an attribute of 300; the exception propagates after the end log is
                    // written.
                    value = System.Convert.ToByte(attribute, CultureInfo.InvariantCulture);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtIwdHeaderFooterAccessor.GetAttributeByteValue",
                    "Return = {0}",
                    value);
            }

            return value;
        }

        /// <summary>
        /// ヘッダ・フッタ設定情報取得
        /// </summary>
        /// <param name="i_accessType">指定するヘッダ・フッタの種類</param>
        ///
        /// <returns>ヘッダ・フッタ設定情報(取得不可の場合null)</returns>
        private CDtIwdHeaderFooterControlInformation getControlInfomation(DtAccessHeaderFooterType i_accessType)
        {
            // The indexer on m_typeConvertList maps the document header, document footer, layouted
            // header and layouted footer to codes 1 to 4. It throws KeyNotFoundException for any
            // other access type.
            CDtIwdHeaderFooterControlInformation information = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtIwdHeaderFooterAccessor.getControlInfomation", "Argument1 = {0}", i_accessType);

                // 検索対象のヘッダ・フッタの種類を取得
                int headerFooterType = this.m_typeConvertList[i_accessType];

                // 情報を探しながらオブジェクトを取得
                foreach (CDtIwdHeaderFooterControlInformation data in this.m_bookInfomation.HeaderFooterControlInformationList)
                {
                    // データの種類を取得
                    int headerFooterDataType = CDtIwdHeaderFooterUtility.GetHeaderFooterDataType(data);
                    // Each entry's code comes from its BookHfDataType attribute. An entry lacking
                    // it reports 0 and never matches, since the mapped codes run from 1 to 4.
                    if (headerFooterDataType == headerFooterType)
                    {
                        // 一致したらデータを取得して終了
                        information = data;
                        // The loop stops at the first match, so with duplicate data types the
                        // earliest entry in the book's list wins; no match returns null.
                        break;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtIwdHeaderFooterAccessor.getControlInfomation", "Return = {0}", information);
            }

            return information;
        }

        /// <summary>
        /// ヘッダ・フッタ情報取得
        /// </summary>
        /// <param name="i_accessType">指定するヘッダ・フッタの種類</param>
        /// <param name="i_chapterNumber">章の番号</param>
        ///
        /// <returns>ヘッダ・フッタ情報(取得不可の場合null)</returns>
        private CDtIwdHeaderFooterInformation getInfomation(
            DtAccessHeaderFooterType i_accessType,
            int i_chapterNumber)
        {
            // Null is returned when no control entry exists, its information list is null, the
            // pattern is neither 1 nor 2, or no range under pattern 2 contains the chapter.
            CDtIwdHeaderFooterInformation information = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    "CDtIwdHeaderFooterAccessor.getInfomation",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_accessType,
                    i_chapterNumber);

                // ヘッダ・フッタ情報の取得
                CDtIwdHeaderFooterControlInformation controlInformation = this.getControlInfomation(i_accessType);
                // Both checks guard the list reads below; a control entry without a header/footer
                // information list yields null.
                if (controlInformation != null &&
                    controlInformation.HeaderFooterInformationList != null)
                {
                    // 設定内容のパターンごとの処理
                    int pattern = CDtIwdHeaderFooterUtility.GetHeaderFooterSettingsPattern(controlInformation);
                    // Pattern 1 applies one setting to every chapter, so the chapter number is
                    // ignored and the first list entry is returned. First() throws
                    // InvalidOperationException if the list exists but is empty.
                    if (pattern == 1)
                    {
                        // 全体を同じ章からとする
                        information = controlInformation.HeaderFooterInformationList.First();
                    }
                    else if (pattern == 2)
                    {
                        // 順次検索して指定した章が範囲に収まっているものを取得する
                        foreach (CDtIwdHeaderFooterInformation information_ in controlInformation.HeaderFooterInformationList)
                        {
                            // 先頭・最終章情報の取得
                            int firstChapter = checked(CDtIwdHeaderFooterUtility.GetAttributeIntValue(
                                information_,
                                CDtIwdInformation.DtIwdAttributeId.HfinfStartChap,
                                -1) - 1);
                            // The stored start and end chapters are reduced by one before they are
                            // compared with i_chapterNumber. For StartChap 3 and EndChap 5 the
                            // range is 2..4, so chapter 2 matches and chapter 5 does not. A
                            // missing attribute becomes -1 - 1 = -2, and checked makes an
                            // int.MinValue attribute throw OverflowException.
                            int lastChapter = checked(CDtIwdHeaderFooterUtility.GetAttributeIntValue(
                                information_,
                                CDtIwdInformation.DtIwdAttributeId.HfinfEndChap,
                                -1) - 1);

                            // 指定範囲内を指すか
                            if (firstChapter <= i_chapterNumber &&
                                i_chapterNumber <= lastChapter)
                            {
                                // The first entry whose inclusive range covers the chapter wins;
                                // later overlapping ranges are never examined.
                                information = information_;
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    "CDtIwdHeaderFooterAccessor.getInfomation",
                    "Return = {0}",
                    information);
            }

            return information;
        }

        /// <summary>
        /// 指定する描画要素が指定するヘッダ・フッタの種類に設定されているか
        /// </summary>
        /// <param name="i_targetDrawingItem">描画要素</param>
        /// <param name="i_targetHeaderFooterType">指定するヘッダ・フッタの種類</param>
        /// <param name="i_chapterNumber">章の番号</param>
        ///
        /// <returns>true=設定してある、false=設定していない</returns>
        private bool isExistDrawingItem(
            DtHeaderFooterDrawingItem i_targetDrawingItem,
            DtAccessHeaderFooterType i_targetHeaderFooterType,
            int i_chapterNumber)
        {
            bool state = false;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    "CDtIwdHeaderFooterAccessor.IsExistPageNumber",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_targetHeaderFooterType,
                    i_chapterNumber);

                bool isHeaderFooter = false;
                // The two document-page types are gated by MsHdrftr and the two layouted-page
                // types by PaperHdrftr. Any other access type leaves isHeaderFooter false, so the
                // method returns false without reaching the m_typeConvertList lookup.
                if (i_targetHeaderFooterType == DtAccessHeaderFooterType.HeaderDocumentPage ||
                    i_targetHeaderFooterType == DtAccessHeaderFooterType.FooterDocumentPage)
                {
                    // 製本前ヘッダ・フッタの有無の判定
                    isHeaderFooter = IsDocumentHeaderFooter();
                }
                else if (
                    i_targetHeaderFooterType == DtAccessHeaderFooterType.HeaderLayoutedPage ||
                    i_targetHeaderFooterType == DtAccessHeaderFooterType.FooterLayoutedPage)
                {
                    // 製本後ヘッダ・フッタの有無の判定
                    isHeaderFooter = IsPaperHeaderFooter();
                }

                // ヘッダ・フッタの種類ごとの処理
                if (isHeaderFooter == true)
                {
                    // ヘッダ・フッタ情報の取得
                    CDtIwdHeaderFooterInformation information = this.getInfomation(
                        i_targetHeaderFooterType, i_chapterNumber);

                    // 指定したヘッダ・フッタ描画要素の有無
                    if (information != null)
                    {
                        // The utility walks every face of the matched information, reading the
                        // left, center and right annotation offsets. It resolves each offset
                        // through the accessor and tests the resulting object's text.
                        state = CDtIwdHeaderFooterUtility.IsExistDrawingItem(
                            i_targetDrawingItem,
                            information,
                            this.m_iwdInfomationAccessor);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtIwdHeaderFooterAccessor.IsExistPageNumber", "Return = {0}", state);
            }

            return state;
        }
    }
}
