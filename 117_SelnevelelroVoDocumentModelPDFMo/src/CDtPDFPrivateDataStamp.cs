/*
 * Holds a stamp's identifier and style on top of what CDtPDFPrivateData holds, and turns them,
 * plus optional date settings, into key-tagged strings and back. The annotation constructor fills
 * both fields and sets TypeVersion to "1.0". personalSerialize and personalDeserialize handle the
 * two fields as "_"-prefixed key/value segments. Deserialize(string, bool) repeats that parse for
 * derived stamps, after an optional type-version check that can skip it. serializeDateData writes
 * a date block between the DateInfoList markers, and deserializeDateData reads that block back
 * into a caller-supplied settings object, with values passed through Regex.Escape on the way out
 * and Regex.Unescape on the way in.
 */
using Selnevel.iW.Wrapper.CPDFL.Common;
using System;
using System.Globalization;
using System.Text;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// Stampに属性情報を扱う基底クラス
    /// </summary>
    public class CDtPDFPrivateDataStamp : CDtPDFPrivateData
    {

        #region Constants

        /// <summary>
        /// 日付データ(開始)を識別する
        /// </summary>
        protected const string STRINGKEY_DATEINFO_START = "DateInfoList#<";

        /// <summary>
        /// 日付データ(終了)を識別する
        /// </summary>
        protected const string STRINGKEY_DATEINFO_END = ">#DateInfoList";
        #endregion Constants

        #region PrivateData BaseStamp Const Value
        //  スタンプ属性バージョン情報 (メジャアップする場合は整数、マイナーの場合は小数をカウントアップします)
        //  1.0  初版BaseStamp用スタンプタイプ属性バージョン情報 
        //
        private const string PRIVATEDATA_BASESTAMP_TYPE_VERSION = "1.0";
        #endregion PrivateData BaseStamp Const Value

        #region Properties

        /// <summary>
        /// スタンプID
        /// </summary>
        public string StampID { get; set; }

        /// <summary>
        /// スタンプスタイル
        /// </summary>
        public DtStampStyles? StampStyle { get; set; }

        #endregion Properties

        #region IsCurrentTypeVersion

        /// <summary>
        /// 現在のスタンプタイプバージョンでインスタンスされているか
        /// </summary>
        public override bool IsCurrentTypeVersion
        {
            get
            {
                // True only when TypeVersion equals "1.0" character for character: the ordinal
                // comparison gives false for "1.00" or "1.0 ", and a null TypeVersion also gives
                // false.
                return string.Equals(this.TypeVersion, PRIVATEDATA_BASESTAMP_TYPE_VERSION, StringComparison.Ordinal);
            }
        }
        #endregion IsCurrentTypeVersion

        #region Constructors

        /// <summary>
        /// 他のインスタンスのデータをコピーしてインスタンスを生成する
        /// </summary>
        /// <param name="i_baseData">他のインスタンス</param>
        public CDtPDFPrivateDataStamp(CDtPDFPrivateData i_baseData)
            : base(i_baseData)
        {
        }

        /// <summary>
        /// アノテーション情報より、インスタンスを生成する
        /// </summary>
        /// <param name="i_annotationInfo">PDFアノテーション情報</param>
        /// <param name="i_date">生成日時</param>
        public CDtPDFPrivateDataStamp(CDtStampAnnotationInfo i_annotationInfo, CIwDate i_date)
            : base(i_annotationInfo, i_date)
        {
            // With a null annotation the base constructor still runs, but StampID and StampStyle
            // stay null and TypeVersion is not set here.
            if (i_annotationInfo != null)
            {
                this.StampID = i_annotationInfo.StampID;
                this.StampStyle = i_annotationInfo.StampStyle;
                // Only this constructor sets TypeVersion in this class; the copying constructor
                // leaves it to the base, so IsCurrentTypeVersion depends on what the base gives a
                // copy.
                this.TypeVersion = PRIVATEDATA_BASESTAMP_TYPE_VERSION;
            }
        }
        #endregion Constructors

        #region 派生クラス共通メソッド
        /// <summary>
        /// インスタンスの TypeVersionが　"1.0" の場合
        /// 派生クラス内部で保持している TypeVersion は、最低バージョン："1.0" の場合がある。
        /// その為、派生クラスは、このメソッドによって　"1.0" のスタンプがメジャアップデートされたか判定する。
        /// </summary>
        /// <returns>true :メジャアップデートされたスタンプ
        ///          false:メジャアップデートされていないスタンプ</returns>
        public virtual bool IsMajorUpTypeVersionStamp()
        {            
            // This method is virtual so a derived stamp can substitute its own check.
            // Deserialize(string, bool) calls it right after loading TypeVersion from the string,
            // and on true it skips reading StampID and StampStyle.
            return CDtPDFPrivateData.isMajorUpTypeVersion(PRIVATEDATA_BASESTAMP_TYPE_VERSION, this.TypeVersion);
        }

        #endregion 派生クラス共通メソッド

        #region ToString

        /// <summary>
        /// 本クラスの内容を文字列に出力する
        /// </summary>
        /// <returns>本クラスの内容</returns>
        public override string ToString()
        {
            var buff = new StringBuilder();

            ////////////////////////////////////////////////////////////
            // TypeVersion = "1.0" 初版
            // TypeVersion = "???" の場合は対応不可
            // 新しいバージョンを将来追加した時も、同じ識別キー、文字を使う事
            // _StampID#
            // _StampStyle#
            // 𠮷 [U+20BB7]
            // ご [U+3054]
            // 存　[U+5B58]
            // 知[U+77E5] [U+FE00]
            ////////////////////////////////////////////////////////////
            buff.Append(string.Format(CultureInfo.CurrentCulture, "base: {0}", base.ToString()));
            // The parts are joined with no separator, so the output reads like "...StampID:
            // S1StampStyle: ..."; a null StampStyle formats as empty text.
            buff.Append(string.Format(CultureInfo.CurrentCulture, "StampID: {0}", this.StampID));
            buff.Append(string.Format(CultureInfo.CurrentCulture, "StampStyle: {0}", this.StampStyle));
            return buff.ToString();
        }
        #endregion ToString

        #region Virtual Methods

        /// <summary>
        /// CDtPDFPrivateData.Serialize　内部で呼ばれ、独自要素を付加する。
        /// </summary>
        /// <returns>独自要素のシリアライズ文字列</returns>
        protected override string personalSerialize()
        {
            string retVal = string.Empty;
            // Any exception is logged through CDtDefines.LOGGER and rethrown with throw;, which
            // keeps the original stack trace, so the caller never receives a partial string.
            try
            {
                StringBuilder buff = new StringBuilder();
                ////////////////////////////////////////////////////////////
                // TypeVersion = "1.0" 初版
                // TypeVersion = "???" の場合は対応不可
                // 新しいバージョンを将来追加した時も、同じ識別キー、文字を使う事
                // _StampID#
                // _StampStyle#
                // 𠮷 [U+20BB7]
                // ご [U+3054]
                // 存　[U+5B58]
                // 知[U+77E5] [U+FE00]
                ////////////////////////////////////////////////////////////
                {
                    // The StampID segment is always written. When StampID is null the key still
                    // appears with nothing after it, because StringBuilder.Append adds nothing for
                    // a null string.
                    buff.Append('_');
                    buff.Append(STRINGKEY_STAMP_ID);
                    buff.Append(this.StampID);
                }
                // StampStyle is written only when set. Appending the nullable enum writes its
                // ToString, which is the member name for a defined value, and the readers match it
                // back by that name.
                if (this.StampStyle != null)
                {
                    buff.Append('_');
                    buff.Append(STRINGKEY_STAMP_STYLE);
                    buff.Append(this.StampStyle);
                }
                retVal = buff.ToString();
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            return retVal;
        }

        /// <summary>
        /// CDtPDFPrivateData.Deserialize　内部で呼ばれ、独自要素を復元する。
        /// </summary>
        /// <param name="i_serializeData">シリアライズデータ</param>
        protected override void personalDeserialize(string i_serializeData)
        {
            if (i_serializeData == null)
            {
                throw new ArgumentNullException("i_serializeData");
            }

            ////////////////////////////////////////////////////////////
            // TypeVersion = "1.0" 初版
            // TypeVersion = "???" の場合は対応不可
            // 新しいバージョンを将来追加した時も、同じ識別キー、文字を使う事
            // _StampID#:
            // _StampStyle#:
            // 𠮷 [U+20BB7]
            // ご [U+3054]
            // 存　[U+5B58]
            // 知[U+77E5] [U+FE00]
            ////////////////////////////////////////////////////////////

            {
                string keyData = CDtPDFPrivateData.SEPARATOR + STRINGKEY_STAMP_ID + CDtPDFPrivateData.TYPEDATA_SEPARATOR_KEYVALUE;   // _StampID#:
                int index = i_serializeData.IndexOf(keyData, StringComparison.Ordinal);
                // The search key is the separator, the StampID key and the key/value separator.
                // The test 0 < index rejects both -1 (not found) and a match at position 0, and in
                // either case StampID keeps its current value.
                if (0 < index)
                {
                    this.StampID = CDtPDFPrivateData.getSplitString(i_serializeData, index, STRINGKEY_STAMP_ID);
                }
            }
            {
                // StampStyle is cleared first, so a missing key, or text that matches no
                // DtStampStyles name, leaves it null. StampID, by contrast, keeps its old value
                // when its key is absent.
                this.StampStyle = null;
                string keyData = CDtPDFPrivateData.SEPARATOR + STRINGKEY_STAMP_STYLE + CDtPDFPrivateData.TYPEDATA_SEPARATOR_KEYVALUE;   // _StampStyle#:
                int index = i_serializeData.IndexOf(keyData, StringComparison.Ordinal);
                if (0 < index)
                {
                    string stampStyle = CDtPDFPrivateData.getSplitString(i_serializeData, index, STRINGKEY_STAMP_STYLE);
                    // Names are compared ordinally, so matching is exact and case-sensitive; the
                    // first member whose name equals the stored text wins, and a numeric text such
                    // as "3" matches no name.
                    foreach (DtStampStyles value in Enum.GetValues(typeof(DtStampStyles)))
                    {
                        if (string.Compare(Enum.GetName(typeof(DtStampStyles), value), stampStyle, StringComparison.Ordinal) == 0)
                        {
                            this.StampStyle = value;
                            break;
                        }
                    }
                }
            }
        }

        #endregion Virtual Methods

        #region Methods

        /// <summary>
        /// 日付データをシリアライズする
        /// </summary>
        /// <param name="i_dateDetailSettings">日付データ設定</param>
        /// <param name="i_isSimpleDate">単純日付フラグ(true=単純日付)</param>
        /// <returns>シリアライズデータ</returns>
        protected static string serializeDateData(CDtDateDetailSettings i_dateDetailSettings, bool i_isSimpleDate)
        {
            // Builds a block of the form DateInfoList#<, then "_"-prefixed key/value segments for
            // each field that is present, then "_" and >#DateInfoList; deserializeDateData reads
            // the same keys back between the two markers.
            var buff = new StringBuilder();

            // A null settings object yields an empty string, without even the start and end
            // markers.
            if (i_dateDetailSettings != null)
            {
                ////////////////////////////////////////////////////////////
                // TypeVersion = "1.0" 初版
                // TypeVersion = "???" の場合は対応不可
                // 新しいバージョンを将来追加した時も、同じ識別キー、文字を使う事
                // DateInfoList#<
                // _DatePattarnCulture#
                // _DatePattarnCalendarInfo#
                // _DatePattarnCalendarType#
                // _DatePattarnFormat#
                // _DatePattarnStart#
                // _DatePattarnEnd#
                // _FixedTime#
                // _HasFixedTime#
                // _AMDesignator#
                // _PMDesignator#
                // >#DateInfoList
                // 𠮷 [U+20BB7]
                // ご [U+3054]
                // 存　[U+5B58]
                // 知[U+77E5] [U+FE00]
                ////////////////////////////////////////////////////////////
                buff.Append(STRINGKEY_DATEINFO_START);

                // Culture is written only when non-empty. Regex.Escape turns characters such as
                // '#', '\' and spaces into backslash escapes (for example "a#b" becomes "a\#b"),
                // and deserializeDateData undoes this with Regex.Unescape.
                if (!String.IsNullOrEmpty(i_dateDetailSettings.Culture))
                {
                    buff.Append('_');
                    buff.Append(STRINGKEY_DATE_PATTERN_CULTURE);
                    buff.Append(System.Text.RegularExpressions.Regex.Escape(i_dateDetailSettings.Culture));
                }

                // isCalendarInfo ties the CalendarType segment to CalendarInfo: without a
                // non-empty CalendarInfo, no calendar type key is written at all.
                bool isCalendarInfo = false;
                if (!String.IsNullOrEmpty(i_dateDetailSettings.CalendarInfo))
                {
                    buff.Append('_');
                    buff.Append(STRINGKEY_DATE_PATTERN_CALENDER_INFO);
                    buff.Append(System.Text.RegularExpressions.Regex.Escape(i_dateDetailSettings.CalendarInfo));
                    isCalendarInfo = true;
                }

                if (isCalendarInfo)
                {
                    buff.Append('_');
                    buff.Append(STRINGKEY_DATE_PATTERN_CALENDER_TYPE);
                    // The type is escaped only when non-empty. A null or empty type still writes
                    // its key with nothing after it, since Append of a null string adds nothing.
                    string str = i_dateDetailSettings.CalendarType;
                    if (!String.IsNullOrEmpty(str))
                    {
                        str = System.Text.RegularExpressions.Regex.Escape(str);
                    }
                    buff.Append(str);
                }

                if (!String.IsNullOrEmpty(i_dateDetailSettings.Format))
                {
                    // A simple date stores Format under the format key. A range date stores Format
                    // after the start key, then writes the end key with no value of its own;
                    // deserializeDateData reads the format as the text between the start and end
                    // keys.
                    if (i_isSimpleDate)
                    {
                        // 単一パターンの日付
                        buff.Append('_');
                        buff.Append(STRINGKEY_DATE_PATTERN_FORMAT);
                        buff.Append(System.Text.RegularExpressions.Regex.Escape(i_dateDetailSettings.Format));
                    }
                    else
                    {
                        // 範囲パターンの日付
                        buff.Append('_');
                        buff.Append(STRINGKEY_DATE_PATTERN_START);
                        buff.Append(System.Text.RegularExpressions.Regex.Escape(i_dateDetailSettings.Format));
                        buff.Append('_');
                        buff.Append(STRINGKEY_DATE_PATTERN_END);
                    }
                }
                // FixedTime is written only when non-empty, escaped in the same way as the other
                // values.
                if (!String.IsNullOrEmpty(i_dateDetailSettings.FixedTime))
                {
                    buff.Append('_');
                    buff.Append(STRINGKEY_FIXED_TIME);
                    buff.Append(System.Text.RegularExpressions.Regex.Escape(i_dateDetailSettings.FixedTime));
                }
                // The has-fixed-time key carries no value; its presence alone marks the flag, and
                // deserializeDateData sets IsFixedTime when it finds the key inside the block.
                if (true == i_dateDetailSettings.IsFixedTime)
                {
                    buff.Append('_');
                    buff.Append(STRINGKEY_HAS_FIXED_TIME);
                }
                // AM and PM are checked against null, not emptiness, so an empty designator is
                // still written as a key with an empty value; the reader's checks for these two
                // are also against null.
                if (i_dateDetailSettings.AM != null)
                {
                    buff.Append('_');
                    buff.Append(STRINGKEY_AM_DESIGNATOR);
                    buff.Append(System.Text.RegularExpressions.Regex.Escape(i_dateDetailSettings.AM));
                }
                if (i_dateDetailSettings.PM != null)
                {
                    buff.Append('_');
                    buff.Append(STRINGKEY_PM_DESIGNATOR);
                    buff.Append(System.Text.RegularExpressions.Regex.Escape(i_dateDetailSettings.PM));
                }
                // The closing '_' ends the last value segment, so a written block always finishes
                // with _>#DateInfoList.
                buff.Append('_');
                buff.Append(STRINGKEY_DATEINFO_END);
            }
            return buff.ToString();
        }


        /// <summary>
        /// 日付データをデシリアライズする
        /// </summary>
        /// <param name="i_serializeData">シリアライズデータ</param>
        /// <param name="i_searchIndex">シリアライズデータサーチ開始位置</param>
        /// <param name="io_dateDetailSettings">日付データ設定</param>
        /// <returns>日付データ開始位置(i_serializeData内)</returns>
        protected static int deserializeDateData(string i_serializeData, int i_searchIndex, CDtDateDetailSettings io_dateDetailSettings)
        {
            if (i_serializeData == null)
            {
                throw new ArgumentNullException("i_serializeData");
            }
            if (io_dateDetailSettings == null)
            {
                throw new ArgumentNullException("io_dateDetailSettings");
            }

            /////////////////////////////////////////////////////////////
            // TypeVersion = "1.0" 初版
            // TypeVersion = "???" の場合は対応不可
            // 新しいバージョンを将来追加した時も、同じ識別キー、文字を使う事
            // DateInfoList#<
            // _DatePattarnCulture#:
            // _DatePattarnCalendarInfo#
            // _DatePattarnCalendarType#
            // _DatePattarnFormat#
            // _DatePattarnStart#
            // _DatePattarnEnd#
            // _FixedTime#
            // _HasFixedTime#
            // _AMDesignator#
            // _PMDesignator#
            // >#DateInfoList
            // 𠮷 [U+20BB7]
            // ご [U+3054]
            // 存　[U+5B58]
            // 知[U+77E5] [U+FE00]
            /////////////////////////////////////////////////////////////

            // Date情報の開始点のDateInfoListタグからデータを読み込む
            int index = i_searchIndex;
            // index ends up just past the start marker. For example, with the marker found at
            // position 10, index becomes 10 plus the marker's 14 characters, which is 24; the
            // method returns this position.
            index = i_serializeData.IndexOf(STRINGKEY_DATEINFO_START, index, StringComparison.Ordinal) + STRINGKEY_DATEINFO_START.Length;     //開始位置
            // The end-marker search starts at index, so it finds the end marker that follows this
            // block's start marker; most lookups below are limited to the span from index to
            // endIndex.
            int endIndex = i_serializeData.IndexOf(STRINGKEY_DATEINFO_END, index, StringComparison.Ordinal);     // 終了位置

            // Each field is assigned only when found. Culture, CalendarInfo, Format and FixedTime
            // need a non-empty value, while CalendarType, AM and PM need only a non-null one;
            // anything absent keeps the value io_dateDetailSettings already had.
            string culture = CDtPDFPrivateData.getSplitString(i_serializeData, index, endIndex, STRINGKEY_DATE_PATTERN_CULTURE);
            if (!string.IsNullOrEmpty(culture))
            {
                io_dateDetailSettings.Culture = System.Text.RegularExpressions.Regex.Unescape(culture);
            }
            string calendarInfo = CDtPDFPrivateData.getSplitString(i_serializeData, index, endIndex, STRINGKEY_DATE_PATTERN_CALENDER_INFO);
            if (!string.IsNullOrEmpty(calendarInfo))
            {
                io_dateDetailSettings.CalendarInfo = System.Text.RegularExpressions.Regex.Unescape(calendarInfo);
            }
            string calendarType = CDtPDFPrivateData.getSplitString(i_serializeData, index, endIndex, STRINGKEY_DATE_PATTERN_CALENDER_TYPE);
            if (calendarType != null)
            {
                io_dateDetailSettings.CalendarType = System.Text.RegularExpressions.Regex.Unescape(calendarType);
            }

            // Format is taken from between the range start and end keys, searched from index
            // without the endIndex limit used by the other fields.
            string format = CDtPDFPrivateData.getSplitString(i_serializeData, index, STRINGKEY_DATE_PATTERN_START, STRINGKEY_DATE_PATTERN_END);
            if (!string.IsNullOrEmpty(format))
            {
                io_dateDetailSettings.Format = System.Text.RegularExpressions.Regex.Unescape(format);
            }
            string fixedTime = CDtPDFPrivateData.getSplitString(i_serializeData, index, endIndex, STRINGKEY_FIXED_TIME);
            if (!string.IsNullOrEmpty(fixedTime))
            {
                io_dateDetailSettings.FixedTime = System.Text.RegularExpressions.Regex.Unescape(fixedTime);
            }
            // データのチェックはDateInfoBaseに任せる
            if (i_serializeData.IndexOf(STRINGKEY_HAS_FIXED_TIME, index, (endIndex - index), StringComparison.Ordinal) > 0)
            {
                // The key is searched only between index and endIndex. Because index is already
                // past the start marker, any hit is above 0. A missing key leaves IsFixedTime as
                // it was and never sets it to false.
                io_dateDetailSettings.IsFixedTime = true;
            }
            //  データのチェックはDateInfoBaseに任せる
            string AM = CDtPDFPrivateData.getSplitString(i_serializeData, index, endIndex, STRINGKEY_AM_DESIGNATOR);
            if (AM != null)
            {
                io_dateDetailSettings.AM = System.Text.RegularExpressions.Regex.Unescape(AM);
            }
            //  データのチェックはDateInfoBaseに任せる
            string PM = CDtPDFPrivateData.getSplitString(i_serializeData, index, endIndex, STRINGKEY_PM_DESIGNATOR);
            if (PM != null)
            {
                io_dateDetailSettings.PM = System.Text.RegularExpressions.Regex.Unescape(PM);
            }
            // This is the position just after the start marker, not the position of the marker
            // itself.
            return index;
        }

        /// <summary>
        /// Windows PDF Library から取得した属性情報　プロパティからオブジェクトをデシリアライズする。
        /// Stampの派生クラスが共通して利用するメソッド
        /// </summary>
        /// <param name="i_serializeData">デシリアライズする文字列</param>
        /// <param name="i_isCheckTypeVersion">TypeVersion の照合を実施するか　
        ///                                     true     :実施する
        ///                                     false    :実施しない(Stamp派生クラスがすでに照合済みのため) </param>
        protected void Deserialize(string i_serializeData, bool i_isCheckTypeVersion)
        {
            if (i_serializeData == null)
            {
                throw new ArgumentNullException("i_serializeData");
            }
            bool majorUpFlag = false;
            // The type-version step runs only when asked for and only when the type-version key
            // (separator, key, key/value separator) appears somewhere in the string; otherwise
            // TypeVersion is left untouched.
            if (i_isCheckTypeVersion && (i_serializeData.IndexOf(CDtPDFPrivateData.SEPARATOR + CDtPDFPrivateData.STRINGKEY_TYPE_VERSION + CDtPDFPrivateData.TYPEDATA_SEPARATOR_KEYVALUE, StringComparison.Ordinal) != -1))
            {
                //派生クラスの生成したシリアライズ文字列で TypeVersion がある場合、派生クラスのデータと整合性をとる
                this.TypeVersion = CDtPDFPrivateData.getSplitString(i_serializeData, 0, STRINGKEY_TYPE_VERSION);
                // When the loaded version counts as a major update of "1.0", the StampID and
                // StampStyle parse below is skipped, and both keep their current values.
                if (IsMajorUpTypeVersionStamp())
                {
                    majorUpFlag = true;
                }
            }
            // This block repeats personalDeserialize's parse with the same rules: a key at
            // position 0 is ignored, StampID keeps its value when its key is absent, and
            // StampStyle resets to null unless an exact enum name matches.
            if (false == majorUpFlag)
            {
                //BaseStampが設定されていても、処理を継続する
                //StampID
                string keyData = CDtPDFPrivateData.SEPARATOR + STRINGKEY_STAMP_ID + CDtPDFPrivateData.TYPEDATA_SEPARATOR_KEYVALUE;
                int index = i_serializeData.IndexOf(keyData, StringComparison.Ordinal);
                if (0 < index)
                {
                    this.StampID = CDtPDFPrivateData.getSplitString(i_serializeData, index, STRINGKEY_STAMP_ID);
                }
                //StampStyle
                this.StampStyle = null;
                keyData = CDtPDFPrivateData.SEPARATOR + STRINGKEY_STAMP_STYLE + CDtPDFPrivateData.TYPEDATA_SEPARATOR_KEYVALUE;
                index = i_serializeData.IndexOf(keyData, StringComparison.Ordinal);
                if (0 < index)
                {
                    string StampStyle = CDtPDFPrivateData.getSplitString(i_serializeData, index, STRINGKEY_STAMP_STYLE);
                    foreach (DtStampStyles value in Enum.GetValues(typeof(DtStampStyles)))
                    {
                        if (String.Compare(Enum.GetName(typeof(DtStampStyles), value), StampStyle, StringComparison.Ordinal) == 0)
                        {
                            this.StampStyle = value;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Windows PDF Library から取得した属性情報をシリアライズする。
        /// BaseStamp の Serializeメソッドを利用する。
        /// Stampの派生クラスが共通して利用するメソッド
        /// </summary>
        /// <returns>シリアライズされた文字列</returns>

        protected string SerializeCommonData()
        {
            string retVal = String.Empty;
            // Returns the string from this.Serialize() unchanged; an exception is logged and
            // rethrown, the same pattern personalSerialize uses.
            try
            {
                StringBuilder buff = new StringBuilder();
                buff.Append(this.Serialize());
                retVal = buff.ToString();
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            return retVal;
        }
        #endregion Methods

    }
}
