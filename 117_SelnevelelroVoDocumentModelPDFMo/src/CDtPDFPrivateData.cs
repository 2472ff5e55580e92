/*
 * Builds and parses the private string an annotation carries: a GUID, the annotation type name, a
 * format version and a "Date:" field, joined by underscores, then subclass data and trailing
 * fields. Serialize writes the leading type through a downgrade that turns any value of 28 or more
 * into Unknown, and always appends the real type under "AnnotationType:". Deserialize reads the
 * leading fields by position and maps two older text stamp types to a newer one. It then passes
 * the whole string to the subclass hook and finally restores the real type from the trailing key
 * when the leading one was Unknown. The protected static helpers are shared by subclasses that
 * override personalSerialize and personalDeserialize: the getSplitString overloads, font
 * serialisation, key-position scanning, major version comparison and date conversion.
 */
using Selnevel.iW.Common.Library;
using Selnevel.iW.Wrapper.CPDFL.Common;
using System;
using System.Drawing;
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// アノテーションオブジェクトが保持するプロプライエタリデータ(PrivateData)
    /// </summary>
    public class CDtPDFPrivateData
    {
        #region << Const >>

        /// <summary>
        /// 2のバージョン文字列
        /// </summary>
        protected const string VERSION_2 = "2";

        /// <summary>
        /// 3.0のバージョン文字列
        /// </summary>
        protected const string VERSION_3 = "3.0";

        /// <summary>　
        /// 4.2.0バージョン以降のAnnotaitonTypeのしきい値
        /// HorizontalTextStampV430を参照
        /// 4.2.0バージョンでは"28"が最大値,4.3.0バージョン以降は"38"から始まる値
        /// </summary>
        private const int VERSION_AFTER_420_ANNOTATION_TYPE_THRESHOLD = 28;

        /// <summary>
        /// データ区切り文字
        /// </summary>
        protected const char SEPARATOR = '_';

        /// <summary>
        /// 型データのキーと値の区切り文字列
        /// ("#:" で終わる文字列キーは区切りを含むため空文字列)
        /// </summary>
        protected const string TYPEDATA_SEPARATOR_KEYVALUE = "";

        /// <summary>
        /// Dateを表す文字列キー
        /// </summary>
        protected const string STRINGKEY_DATE = "Date:";

        /// <summary>
        /// Dateの長さ
        /// </summary>
        protected const int DATE_LENGTH = 19;

        /// <summary>
        /// Date変換文字列フォーマット
        /// </summary>
        protected const string DATE_FORMAT = "{0:D4}{1:D2}{2:D2}{3:D2}{4:D2}{5:D2}{6}{7:D2}{8:D2}";

        /// <summary>
        /// フォント名を表す文字列キー
        /// </summary>
        protected const string STRINGKEY_TEXTBOX_FONTNAME = "FontName:";

        /// <summary>
        /// フォントサイズを表す文字列キー
        /// </summary>
        protected const string STRINGKEY_FONTSIZE = "FontSize:";

        /// <summary>
        /// フォント色を表す文字列キー
        /// </summary>
        protected const string STRINGKEY_FONTCOLOR = "FontColor:";

        /// <summary>
        /// 打消線表示可否を表す文字列キー
        /// </summary>
        protected const string STRINGKEY_HAS_STRIKETHROUGH = "HasStrikethrough";

        /// <summary>
        /// 下線デザイン適用可否を表す文字列キー
        /// </summary>
        protected const string STRINGKEY_HAS_UNDERLINE = "HasUnderline";

        /// <summary>
        /// 太字デザイン適用可否を表す文字列キー
        /// </summary>
        protected const string STRINGKEY_HAS_BOLD = "HasBold";

        /// <summary>
        /// 斜体デザイン適用可否を表す文字列キー
        /// </summary>
        protected const string STRINGKEY_HAS_ITALIC = "HasItalic";

        /// <summary>
        /// 日時情報ソースとなる文化情報を表す文字列キー
        /// </summary>
        protected const string STRINGKEY_DATE_PATTERN_CULTURE = "DatePatternCulture:";

        /// <summary>
        /// 今日日情報のソースとなる文化が使用する暦法種別を表す文字列キー
        /// </summary>
        protected const string STRINGKEY_DATE_PATTERN_CALENDER_INFO = "DatePatternCalenderInfo:";

        /// <summary>
        /// 今日日情報のソースとなる文化の暦法を表す文字列キー
        /// </summary>
        protected const string STRINGKEY_DATE_PATTERN_CALENDER_TYPE = "DatePatternCalenderType:";

        /// <summary>
        /// 今日日情報のソースとなる文化の書式情報を表す文字列キー
        /// </summary>
        protected const string STRINGKEY_DATE_PATTERN_FORMAT = "DatePatternFormat:";

        /// <summary>
        /// 固定時刻を表す文字列キー
        /// </summary>
        protected const string STRINGKEY_FIXED_TIME = "FixedTime#:";

        /// <summary>
        /// 時刻表示有無を表す文字列キー
        /// </summary>
        protected const string STRINGKEY_HAS_FIXED_TIME = "HasFixedTime#";

        /// <summary>
        /// AMの表示文字列を表す文字列キー
        /// </summary>
        protected const string STRINGKEY_AM_DESIGNATOR = "AMDesignator#:";

        /// <summary>
        /// PMの表示文字列を表す文字列キー
        /// </summary>
        protected const string STRINGKEY_PM_DESIGNATOR = "PMDesignator#:";

        /// <summary>
        /// 上段テキストを表す文字列キー
        /// </summary>
        protected const string STRINGKEY_UPPER_TEXT = "UpperText#:";

        /// <summary>
        /// 中段テキストを表す文字列キー
        /// </summary>
        protected const string STRINGKEY_MIDDLE_TEXT = "MiddleText#:";

        /// <summary>
        /// 下段テキストを表す文字列キー
        /// </summary>
        protected const string STRINGKEY_LOWER_TEXT = "LowerText#:";

        /// <summary>
        /// スタンプごとの固定文言選択情報を表す文字列キー
        /// </summary>
        protected const string STRINGKEY_STAMP_ID = "StampID#:";

        /// <summary>
        /// スタンプのスタイル情報を表す文字列キー
        /// </summary>
        protected const string STRINGKEY_STAMP_STYLE = "StampStyle#:";

        /// <summary>
        /// 文字配置情報を表す文字列キー
        /// </summary>
        protected const string STRINGKEY_ALIGNMENT = "Alignment#:";

        /// <summary>
        /// フォント情報の設定開始を表す文字列キー
        /// </summary>
        protected const string STRINGKEY_FONTINFO_START = "FontInfo#<";

        /// <summary>
        /// フォント情報の設定終了を表す文字列キー
        /// </summary>
        protected const string STRINGKEY_FONTINFO_END = ">#FontInfo";

        /// <summary>
        /// アノテーションタイプのバージョンを表す文字列キー
        /// アノテーションタイプの変更があった場合にどのバージョンで変更したかを表す
        /// </summary>
        protected const string STRINGKEY_TYPE_VERSION = "TypeVersion#:";

        /// <summary>
        /// 時刻表示フォーマットの設定開始を表す文字列キー
        /// </summary>
        protected const string STRINGKEY_DATE_PATTERN_START = "DatePatternFormatText#<";

        /// <summary>
        /// 時刻表示フォーマットの設定終了を表す文字列キー
        /// </summary>
        protected const string STRINGKEY_DATE_PATTERN_END = ">#DatePatternFormatText";

        /// <summary>
        /// アプリケーションのアノテーションタイプを表す文字列キー
        /// </summary>
        private const string STRINGKEY_ANNOTATION_TYPE = "AnnotationType:";
        #endregion

        /// <summary>
        /// アノテーションが保持するUUIDを取得します。
        /// </summary>
        public Guid? Id { get; private set; }


        /// <summary>
        /// アノテーション種別を取得します。
        /// </summary>
        public AnnotationTypes? AnnotationType { get; private set; }

        /// <summary>
        /// アノテーションが保持する独自データ定義のバージョンを取得します。
        /// </summary>
        public string Version { get; private set; }

        /// <summary>
        /// 処理実行日付を取得します。
        /// </summary>
        public CIwDate Date { get; private set; }

        /// <summary>
        /// 旧アノテーション種別を取得します。
        /// </summary>
        public AnnotationTypes? OldAnnotationType { get; private set; }

        /// <summary>
        /// 4.2.0バージョンから変更点のあったAnnotationTypeを使用して、
        /// ダウングレードの際に生成したタイプのバージョンを管理する
        /// </summary>
        protected string TypeVersion { get; set; }

        /// <summary>
        /// 現在のTypeバージョンであるかどうかを取得します。
        /// </summary>
        public virtual bool IsCurrentTypeVersion
        {
            // This getter can be overridden; here it returns true whatever TypeVersion holds.
            get
            {
                return true;
            }
        }

        #region << Cnostructor >>

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtPDFPrivateData()
        {

        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_annotationTypes">アノテーション種別</param>
        /// <param name="i_date">処理実行日付</param>
        public CDtPDFPrivateData(AnnotationTypes i_annotationTypes, CIwDate i_date)
        {
            //GUIDは生成時に作成して保持する
            Id = Guid.NewGuid();
            AnnotationType = i_annotationTypes;
            // Newly created data always uses format "3.0", so IsVersion3 returns true for it.
            Version = VERSION_3;
            // The date is stored as given without a null check; a null date here makes
            // CheckPrivateData fail and Serialize throw.
            Date = i_date;

            //バージョンが変等があるアノテーションのみ以下の値を使用する
            TypeVersion = "0.0";
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_annotationInfo">アノテーション情報</param>
        /// <param name="i_date">処理実行日付</param>
        public CDtPDFPrivateData(CDtAbstractAnnotationInfo i_annotationInfo, CIwDate i_date)
        {
            // Both arguments are required here, unlike the type-based constructor, which accepts a
            // null date.
            if (i_annotationInfo == null)
            {
                throw new ArgumentNullException("i_annotationInfo");
            }

            if (i_date == null)
            {
                throw new ArgumentNullException("i_date");
            }

            //GUIDは生成時に作成して保持する
            Id = Guid.NewGuid();
            // The type comes from the info's AppAnnotationType. Everything else matches the
            // type-based constructor, including TypeVersion "0.0", which additionalSerialize
            // leaves out because it is not above zero.
            AnnotationType = i_annotationInfo.AppAnnotationType;
            Version = VERSION_3;
            Date = i_date;

            //バージョンが変等があるアノテーションのみ以下の値を使用する
            TypeVersion = "0.0";
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_copyData">参照プライベートデータ</param>
        public CDtPDFPrivateData(CDtPDFPrivateData i_copyData)
        {
            if (i_copyData == null)
            {
                throw new ArgumentNullException("i_copyData");
            }

            // Every stored field is taken over, including Id, so the copy identifies the same
            // annotation instead of getting a new GUID.
            this.Id = i_copyData.Id;
            this.AnnotationType = i_copyData.AnnotationType;
            this.Version = i_copyData.Version;
            this.Date = i_copyData.Date;
            this.OldAnnotationType = i_copyData.OldAnnotationType;
            this.TypeVersion = i_copyData.TypeVersion;
        }

        #endregion

        #region <Method>

        /// <summary>
        /// 独自データ定義バージョン2であるか確認する
        /// </summary>
        /// <returns>
        /// true: VERSION_2
        /// false: 上記以外
        /// </returns>
        public bool IsVersion2()
        {
            // Ordinal comparison against "2"; a null Version gives false.
            return string.Equals(VERSION_2, Version, StringComparison.Ordinal);
        }

        /// <summary>
        /// 独自データ定義バージョン3であるか確認する
        /// </summary>
        /// <returns>
        /// true: VERSION_3
        /// false: 上記以外
        /// </returns>
        public bool IsVersion3()
        {
            // Exact ordinal match on "3.0"; values such as "3" or "3.00" do not count.
            return string.Equals(VERSION_3, Version, StringComparison.Ordinal);
        }

        /// <summary>
        /// 最後に編集されたアノテーションエディタであるかを確認する
        /// </summary>
        /// <param name="i_data">比較する最終編集日時</param>
        /// <returns>
        ///     true : 編集日時の文字列が一致した
        ///     false : 編集日時の文字列が異なった
        /// </returns>
        public bool IsLastEditedAnnotationEditor(CIwDate i_data)
        {
            // The dates are compared through their ToString text, not field by field; a null
            // argument gives false.
            bool isEditedAnnotationEditor = false;
            if (i_data != null)
            {
                isEditedAnnotationEditor
                    = string.Equals(Date.ToString(), i_data.ToString(), StringComparison.Ordinal);
            }

            return isEditedAnnotationEditor;
        }

        /// <summary>
        /// 独自データの文字列化を行います。
        /// </summary>
        /// <returns>独自データの文字列化したデータ</returns>
        public string Serialize()
        {
            // Output looks like "<guid>_TextNote_3.0_Date:<19
            // characters>_AnnotationType:TextNote". The trailing fields start with their own
            // underscore, so any subclass data must also begin with one. Otherwise the date text
            // read back would run past 19 characters and parse as null.
            string serializeData = string.Empty;
            try
            {
                //不正データの場合は復帰
                if (CheckPrivateData() == false)
                {
                    // Incomplete data is refused instead of being written partly; the catch below
                    // logs the exception and rethrows it.
                    throw new InvalidOperationException("PrivateDataの状態が不正");
                }

                StringBuilder strBuilder = new StringBuilder();
                // GUID
                strBuilder.Append(Id.ToString());
                // Deserialize finds the GUID, type name and version by the underscores that follow
                // them, so none of these values may contain an underscore.
                strBuilder.Append(SEPARATOR);
                // アノテーション種別
                AnnotationTypes toAnnotationType = ConvertDownwardCompatibleType(AnnotationType.Value);
                // AnnotationType.Value is safe here because CheckPrivateData has confirmed it is
                // set. Any type of 28 or more is written as Unknown in this position, and the real
                // name goes into the trailing AnnotationType field.
                strBuilder.Append(Enum.GetName(typeof(AnnotationTypes), toAnnotationType));
                strBuilder.Append(SEPARATOR);
                // バージョン
                strBuilder.Append(Version);
                strBuilder.Append(SEPARATOR);
                // 操作日
                strBuilder.Append(STRINGKEY_DATE);
                // For a four-digit year and a one-character GMTRelationship this is exactly
                // DATE_LENGTH characters, the only length convertStringToDate accepts.
                strBuilder.Append(convertDateToString(Date));

                // アノテーション固有データ
                string personalString = personalSerialize();
                // An empty subclass result adds nothing, so the additional fields follow the date
                // directly.
                if (!string.IsNullOrEmpty(personalString))
                {
                    strBuilder.Append(personalString);
                }

                //追加データを追加
                strBuilder.Append(additionalSerialize());

                serializeData = strBuilder.ToString();
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                // throw; keeps the original stack trace after the error has been logged.
                throw;
            }

            return serializeData;
        }

        /// <summary>
        /// 独自データの逆文字列化を行います。
        /// </summary>
        /// <param name="i_serializeData">独自データ</param>
        public void Deserialize(string i_serializeData)
        {
            // searchIndex moves past each field plus one underscore, so the GUID, type and version
            // are read strictly in written order. An empty field leaves the index where it is, and
            // a null input makes getSplitString throw ArgumentNullException.
            int searchIndex = 0;

            // プロパティID取得
            string guidString = getSplitString(i_serializeData, searchIndex);
            if (!string.IsNullOrEmpty(guidString))
            {
                // new Guid throws FormatException when the text is not a GUID; nothing in this
                // method catches it.
                Id = new Guid(guidString);
                searchIndex = searchIndex + guidString.Length + 1;
            }

            string typeEnumName = getSplitString(i_serializeData, searchIndex);
            if (!string.IsNullOrEmpty(typeEnumName))
            {
                // Names are compared ordinally, so case matters. A name that matches no member
                // leaves AnnotationType unchanged, but the index below still advances past it, so
                // the version is read from the right place.
                foreach (AnnotationTypes type in Enum.GetValues(typeof(AnnotationTypes)))
                {
                    if (string.Compare(Enum.GetName(typeof(AnnotationTypes), type), typeEnumName, StringComparison.Ordinal) == 0)
                    {
                        AnnotationType = type;

                        ///  4.2.0：HorizontalTextStamp / VerticalTextStamp
                        ///  4.3.0：HorizontalTextStamp / HorizontalTextStampV420 / VerticalTextStamp / VerticalTextStampV420 に分かれる
                        ///  AnnotationTypesの値が情報機器とPDFで異なっている不具合への対応
                        ///
                        /// v4.2.0 28 OCS
                        /// v4.3.0 38 OCS(Old)
                        /// v4.3.0 28 PDF
                        ///            AnnotationTypes.HorizontalTextStamp      = 2,
                        ///            AnnotationTypes.HorizontalTextStampV420  = 28,
                        ///            AnnotationTypes.HorizontalTextStampV430  = 38,
                        ///            AnnotationTypes.VerticalTextStamp        = 22,
                        ///            AnnotationTypes.VerticalTextStampV420    = 23,
                        ///
                        ///         上記の差分をここで吸収する
                        if ((((int)AnnotationTypes.TextStamp == (int)AnnotationType)
                             || ((int)AnnotationTypes.TextStampV310 == (int)AnnotationType)))
                        {
                            // Either older text stamp type becomes HorizontalTextStampV410, and
                            // the value actually read is kept in OldAnnotationType.
                            OldAnnotationType = AnnotationType;
                            AnnotationType = AnnotationTypes.HorizontalTextStampV410;
                        }

                        break;
                    }
                }

                searchIndex = searchIndex + typeEnumName.Length + 1;
            }

            string versionString = getSplitString(i_serializeData, searchIndex);
            // The version text is kept as read, without checking that it is "2" or "3.0".
            if (!string.IsNullOrEmpty(versionString))
            {
                Version = versionString;
                searchIndex = searchIndex + versionString.Length + 1;
            }

            // The date is located by its "Date:" key from the current position, not by position
            // alone. The key is stripped, and the text up to the next underscore is what gets
            // parsed.
            string cifDate = getSplitString(i_serializeData, searchIndex, STRINGKEY_DATE);
            if (!string.IsNullOrEmpty(cifDate))
            {
                // Text that is not exactly 19 characters parses as null, leaving Date null and
                // CheckPrivateData false.
                Date = convertStringToDate(cifDate);
                searchIndex = searchIndex + STRINGKEY_DATE.Length + cifDate.Length + 1;
            }

            // アノテーション固有データ
            personalDeserialize(i_serializeData);

            //追加データの逆文字列化
            additionalDeserialize(i_serializeData);
        }

        /// <summary>
        /// 構成要素が抜けているかどうかをチェックして、抜けていた場合は設定します。
        /// </summary>
        /// <param name="i_annotationInfo">アノテーション情報</param>
        /// <param name="i_date">処理実行日付</param>
        public virtual void UpdateSettings(CDtAbstractAnnotationInfo i_annotationInfo, CIwDate i_date)
        {
            // Only fields that are still missing are filled, so data read by Deserialize keeps its
            // own Id, type, version and date.
            if (Id == null)
            {
                Id = Guid.NewGuid();
            }

            // With a null info the type stays unset.
            if (AnnotationType == null && i_annotationInfo != null)
            {
                AnnotationType = i_annotationInfo.AppAnnotationType;
            }

            if (Version == null)
            {
                Version = VERSION_3;
            }

            if (Date == null)
            {
                // A null i_date leaves Date null.
                Date = i_date;
            }
        }

        /// <summary>
        /// 更新日付情報を更新を行います。
        /// </summary>
        /// <param name="i_date">処理実行日付</param>
        public void UpdateModifyDate(CIwDate i_date)
        {
            // The date is overwritten unconditionally; a null argument clears it and makes later
            // Serialize calls throw.
            Date = i_date;
        }

        /// <summary>
        /// 独自データの整合性を確認します。
        /// </summary>
        /// <returns></returns>
        public bool CheckPrivateData()
        {
            // Valid only when Id, type, a non-empty Version and Date are all set; TypeVersion and
            // OldAnnotationType are not checked.
            bool isResult = true;
            if (!Id.HasValue
                  || !AnnotationType.HasValue
                  || Version == null
                  || string.IsNullOrEmpty(Version)
                  || Date == null)
            {
                isResult = false;
            }

            return isResult;
        }

        /// <summary>
        /// プロパティ情報を文字列フォーマットに沿って出力して返す。
        /// </summary>
        /// <returns>プロパティ情報</returns>
        public override string ToString()
        {
            // Debug text covering only Id, type, version and date, with no separator between the
            // four parts.
            System.Text.StringBuilder value = new System.Text.StringBuilder();
            value.Append(string.Format(CultureInfo.CurrentCulture, "Id: {0}", Id));
            value.Append(string.Format(CultureInfo.CurrentCulture, "AnnotationType: {0}", AnnotationType));
            value.Append(string.Format(CultureInfo.CurrentCulture, "Version: {0}", Version));
            value.Append(string.Format(CultureInfo.CurrentCulture, "Date: {0}", Date));
            return value.ToString();
        }

        #endregion

        #region <protected method>

        /// <summary>
        /// アノテーション固有データの文字列化を行います。
        /// </summary>
        /// <returns>アノテーション固有データを文字列化したデータ</returns>
        protected virtual string personalSerialize()
        {
            // The base hook contributes no data; a subclass override's result is appended right
            // after the date.
            return string.Empty;
        }

        /// <summary>
        /// アノテーション固有データの逆文字列化を行います。
        /// </summary>
        /// <param name="i_serializeData">独自データ</param>
        protected virtual void personalDeserialize(string i_serializeData)
        {
        }

        /// <summary>
        /// CIwDateをStringに変換します。
        /// </summary>
        /// <param name="i_date">処理実行日付</param>
        /// <returns>"yyyyMMddHHmmss+00'00'"フォーマットの文字列</returns>
        protected static string convertDateToString(CIwDate i_date)
        {
            // Each part is zero-padded with InvariantCulture: the year to four digits, then month,
            // day, hour, minute and second to two each. GMTRelationship comes next, then both
            // offset parts to two digits, giving 4+2+2+2+2+2+1+2+2 = 19 characters.
            string strDate = string.Empty;

            if (i_date == null)
            {
                // The null argument is logged before it is thrown.
                ArgumentNullException e = new ArgumentNullException("i_date");
                CDtDefines.LOGGER.LogErrorException(e);
                throw e;
            }

            strDate
                = string.Format(
                      CultureInfo.InvariantCulture,
                      DATE_FORMAT,
                      i_date.Year,
                      i_date.Month,
                      i_date.Day,
                      i_date.Hour,
                      i_date.Minute,
                      i_date.Second,
                      i_date.GMTRelationship,
                      i_date.GMTOffsetHour,
                      i_date.GMTOffsetMinute);

            return strDate;
        }

        /// <summary>
        /// StringをCIwDateに変換します。
        /// </summary>
        /// <param name="i_date">"yyyyMMddHHmmss+00'00'"形式の文字列</param>
        /// <returns>変換後のCIwDate</returns>
        protected static CIwDate convertStringToDate(string i_date)
        {
            // Null or any length other than 19 returns null instead of throwing. The offsets
            // mirror convertDateToString: 0-3 year, 4-5 month, 6-7 day, 8-9 hour, 10-11 minute,
            // 12-13 second, 14 the GMT sign, 15-16 and 17-18 the offset. A non-digit part makes
            // Convert.ToInt16 throw FormatException.
            CIwDate date = null;
            if (i_date != null && i_date.Length == DATE_LENGTH)
            {
                date = new CIwDate();
                date.Year = Convert.ToInt16(i_date.Substring(0, 4), CultureInfo.InvariantCulture);
                date.Month = Convert.ToInt16(i_date.Substring(4, 2), CultureInfo.InvariantCulture);
                date.Day = Convert.ToInt16(i_date.Substring(6, 2), CultureInfo.InvariantCulture);
                date.Hour = Convert.ToInt16(i_date.Substring(8, 2), CultureInfo.InvariantCulture);
                date.Minute = Convert.ToInt16(i_date.Substring(10, 2), CultureInfo.InvariantCulture);
                date.Second = Convert.ToInt16(i_date.Substring(12, 2), CultureInfo.InvariantCulture);
                date.GMTRelationship = i_date.Substring(14, 1);
                date.GMTOffsetHour = Convert.ToInt16(i_date.Substring(15, 2), CultureInfo.InvariantCulture);
                date.GMTOffsetMinute = Convert.ToInt16(i_date.Substring(17, 2), CultureInfo.InvariantCulture);
            }

            return date;
        }

        /// <summary>
        /// 検索対象文字列から“_”で区切られた指定位置の文字列を返す
        /// </summary>
        /// <param name="i_searchData">検索対象の文字列</param>
        /// <param name="i_searchIndex">文字検索開始位置</param>
        /// <returns>検索結果(“_”が見つからなかった場合は末文字を返す)</returns>
        protected static string getSplitString(string i_searchData, int i_searchIndex)
        {
            string searchString = null;
            if (i_searchData == null)
            {
                throw new ArgumentNullException("i_searchData");
            }

            // An index at or past the end returns null. Otherwise the text runs from the index to
            // the next underscore, or to the end when none follows. For example, "a_bc_d" at index
            // 2 gives "bc", and an index sitting on an underscore gives an empty string.
            if (i_searchData.Length > i_searchIndex)
            {
                //次の区切り文字位置を探索
                int valueIndex = i_searchData.IndexOf(SEPARATOR, i_searchIndex);
                if (valueIndex == -1)
                {
                    //方法指定位置から終端までの区切り無し文字列を取得
                    searchString = i_searchData.Substring(i_searchIndex, (i_searchData.Length - i_searchIndex));
                }
                else
                {
                    //方法指定位置から次の区切り文字までの文字列を取得
                    searchString = i_searchData.Substring(i_searchIndex, (valueIndex - i_searchIndex));
                }
            }

            return searchString;
        }

        /// <summary>
        /// 検索対象文字列から指定文字列の情報を返します
        /// </summary>
        /// <param name="i_searchData">検索対象の文字列</param>
        /// <param name="i_searchIndex">文字検索開始位置</param>
        /// <param name="i_findKey">探索文字列</param>
        /// <returns>探索した文字列</returns>
        protected static string getSplitString(string i_searchData, int i_searchIndex, string i_findKey)
        {
            // The key is searched from i_searchIndex onward, and the text from the key to the next
            // underscore is returned with every copy of the key removed. For example,
            // "x_Date:ABC_y" with key "Date:" gives "ABC". A missing key or an index past the end
            // gives null.
            string searchString = null;
            if (i_searchData == null)
            {
                throw new ArgumentNullException("i_searchData");
            }

            if (i_findKey == null)
            {
                throw new ArgumentNullException("i_findKey");
            }

            if (string.IsNullOrEmpty(i_findKey))
            {
                throw new ArgumentException("i_findKey==Empty");
            }

            if (i_searchData.Length > i_searchIndex)
            {
                //指定位置から終端までの区切り無し文字列を取得
                string remainString = i_searchData.Substring(i_searchIndex);
                //指定位置から終端までの区切り無し文字列から次の日付情報を検索
                int findIndex = remainString.IndexOf(i_findKey, StringComparison.Ordinal);
                if (findIndex != -1)
                {
                    searchString = getSplitString(remainString, findIndex);
                    if (searchString != null)
                    {
                        searchString = searchString.Replace(i_findKey, string.Empty);
                    }
                }
            }

            return searchString;
        }

        /// <summary>
        /// 検索対象文字列から指定文字列の情報を返します
        /// </summary>
        /// <param name="i_searchData">検索対象の文字列</param>
        /// <param name="i_searchStartIndex">文字検索開始位置</param>
        /// <param name="i_searchEndIndex">文字検索終了位置</param>
        /// <param name="i_findKey">探索文字列</param>
        /// <returns>探索した文字列</returns>
        protected static string getSplitString(string i_searchData, int i_searchStartIndex, int i_searchEndIndex, string i_findKey)
        {
            // Works like the key overload but only inside the range [start, end), so the
            // underscore search also stops at end. end must exceed start, and Substring throws
            // ArgumentOutOfRangeException when the range runs past the data.
            string searchString = null;
            if (i_searchData == null)
            {
                throw new ArgumentNullException("i_searchData");
            }

            if (i_findKey == null)
            {
                throw new ArgumentNullException("i_findKey");
            }

            if (string.IsNullOrEmpty(i_findKey))
            {
                throw new ArgumentException("i_findKey==Empty");
            }

            if (i_searchEndIndex <= i_searchStartIndex)
            {
                throw new ArgumentException("検索範囲指定不正");
            }

            //指定位置-開始、指定位置-終了間の区切り無し文字列を取得
            string remainString = i_searchData.Substring(i_searchStartIndex, i_searchEndIndex - i_searchStartIndex);
            //指定位置から終端までの区切り無し文字列から次の日付情報を検索
            int findIndex = remainString.IndexOf(i_findKey, StringComparison.Ordinal);
            if (findIndex != -1)
            {
                searchString = getSplitString(remainString, findIndex);
                if (searchString != null)
                {
                    searchString = searchString.Replace(i_findKey, string.Empty);
                }
            }

            return searchString;
        }

        /// <summary>
        /// 検索対象文字列から指定文字列間の情報を返します
        /// </summary>
        /// <param name="i_searchData">検索対象の文字列</param>
        /// <param name="i_searchIndex">文字検索開始位置</param>
        /// <param name="i_startFindKey">探索文字列(開始文字列)</param>
        /// <param name="i_endFindKey">探索文字列(終了文字列)</param>
        /// <returns>探索した文字列</returns>
        protected static string getSplitString(string i_searchData, int i_searchIndex, string i_startFindKey, string i_endFindKey)
        {
            // Returns the text between the start key and the first later occurrence of an
            // underscore followed by the end key, keeping any underscores inside. For example,
            // "_FontInfo#<A_B_>#FontInfo" gives "A_B". If either key is not found the result is
            // null.
            string searchString = null;
            if (i_searchData == null)
            {
                throw new ArgumentNullException("i_searchData");
            }

            if (i_startFindKey == null)
            {
                throw new ArgumentNullException("i_startFindKey");
            }

            if (string.IsNullOrEmpty(i_startFindKey))
            {
                throw new ArgumentException("i_startFindKey==Empty");
            }

            if (i_endFindKey == null)
            {
                throw new ArgumentNullException("i_endFindKey");
            }

            if (string.IsNullOrEmpty(i_endFindKey))
            {
                throw new ArgumentException("i_endFindKey==Empty");
            }

            if (i_searchData.Length > i_searchIndex)
            {
                //指定位置から終端までの区切り無し文字列を取得
                string remainString = i_searchData.Substring(i_searchIndex);
                //指定位置から終端までの区切り無し文字列から次の開始文字情報を検索
                int findIndex = remainString.IndexOf(i_startFindKey, StringComparison.Ordinal);
                if (findIndex != -1)
                {
                    // Moves past the start key so the result begins with the value, not the key.
                    findIndex = findIndex + i_startFindKey.Length;
                    //次の終了文字情報を検索
                    string str = SEPARATOR + "";
                    string cifEndSearchKey = str + i_endFindKey;
                    if (string.IsNullOrEmpty(cifEndSearchKey))
                    {
                        searchString = remainString.Substring(findIndex);
                    }
                    else
                    {
                        string cifFindString = remainString.Substring(findIndex);
                        int lastFindIndex = cifFindString.IndexOf(cifEndSearchKey, StringComparison.Ordinal);
                        if (lastFindIndex != -1)
                        {
                            searchString = cifFindString.Substring(0, lastFindIndex);
                        }
                    }
                }
            }

            return searchString;
        }

        /// <summary>
        /// フォント情報を文字列化します。<br/>
        /// 挿入時刻の情報には使用しないが、変更履歴保存のためにフォント情報を保持しておく
        /// </summary>
        /// <param name="i_fontSettings">保存対象フォント</param>
        /// <returns>文字列化後のフォント情報</returns>
        protected static string serializeFontData(CDtPDFPrivateDataFontSettings i_fontSettings)
        {
            // Produces "_FontName:<name>", then "_HasStrikethrough", "_HasUnderline", "_HasBold"
            // and "_HasItalic" for each flag that is true. After those come "_FontSize:<number>"
            // and "_FontColor:<HTML color>" when set. Every part has a leading underscore so the
            // result can follow other fields directly.
            StringBuilder strBuilder = new StringBuilder();
            if (i_fontSettings == null)
            {
                throw new ArgumentNullException("i_fontSettings");
            }

            strBuilder.Append(SEPARATOR);

            // フォント名
            strBuilder.Append(STRINGKEY_TEXTBOX_FONTNAME);
            strBuilder.Append(i_fontSettings.FontName);

            // A flag that is null writes nothing, exactly as false does, so a reader cannot tell
            // the two apart.
            if (i_fontSettings.IsStrikethrough != null)
            {
                if (i_fontSettings.IsStrikethrough == true)
                {
                    strBuilder.Append(SEPARATOR);
                    strBuilder.Append(STRINGKEY_HAS_STRIKETHROUGH);
                }
            }

            if (i_fontSettings.IsUnderline != null)
            {
                if (i_fontSettings.IsUnderline == true)
                {
                    strBuilder.Append(SEPARATOR);
                    strBuilder.Append(STRINGKEY_HAS_UNDERLINE);
                }
            }

            if (i_fontSettings.IsBold != null)
            {
                if (i_fontSettings.IsBold == true)
                {
                    strBuilder.Append(SEPARATOR);
                    strBuilder.Append(STRINGKEY_HAS_BOLD);
                }
            }

            if (i_fontSettings.IsItalic != null)
            {
                if (i_fontSettings.IsItalic == true)
                {
                    strBuilder.Append(SEPARATOR);
                    strBuilder.Append(STRINGKEY_HAS_ITALIC);
                }
            }

            // フォントサイズ
            if (i_fontSettings.FontSize != null)
            {
                strBuilder.Append(SEPARATOR);
                strBuilder.Append(STRINGKEY_FONTSIZE);
                // InvariantCulture always writes the decimal point as '.', so a size such as 10.5
                // never brings in a comma.
                strBuilder.Append(((double)i_fontSettings.FontSize).ToString(CultureInfo.InvariantCulture));
            }

            // フォント色
            if (i_fontSettings.TextColor != null)
            {
                // TextColor is read with red in the low byte, green in the next and blue in the
                // third. For example, 255 gives red 255, green 0, blue 0, which
                // ColorTranslator.ToHtml writes as "#FF0000".
                byte red = Convert.ToByte(255 & i_fontSettings.TextColor, CultureInfo.InvariantCulture);
                byte green = Convert.ToByte((255 & (i_fontSettings.TextColor >> 8)), CultureInfo.InvariantCulture);
                byte blue = Convert.ToByte((255 & (i_fontSettings.TextColor >> 16)), CultureInfo.InvariantCulture);
                Color fontColor = Color.FromArgb(red, green, blue);
                strBuilder.Append(SEPARATOR);
                strBuilder.Append(STRINGKEY_FONTCOLOR);
                strBuilder.Append(ColorTranslator.ToHtml(fontColor));
            }

            return strBuilder.ToString();
        }

        /// <summary>
        /// プロパティデータを返します。
        /// </summary>
        /// <param name="i_serializeData">プロパティデータ</param>
        /// <returns>プロパティデータ</returns>
        protected static System.Collections.Generic.SortedList<int, string> analysisSerializeData(string i_serializeData)
        {
            // Maps the position of each known key in the data to the key name without its
            // underscore, ordered by position, so callers can walk the keys in the order they
            // appear. For example, "X_FontName:A_FontSize:12" gives {2: "FontName:", 13:
            // "FontSize:"}.
            if (i_serializeData == null)
            {
                throw new ArgumentNullException("i_serializeData");
            }

            System.Collections.Generic.SortedList<int, string> propery
                = new System.Collections.Generic.SortedList<int, string>();

            // プロパティデータの格納
            string[] serializeKeys =
            {
                "_" + STRINGKEY_HAS_BOLD,
                "_" + STRINGKEY_HAS_ITALIC,
                "_" + STRINGKEY_HAS_STRIKETHROUGH,
                "_" + STRINGKEY_HAS_UNDERLINE,
                "_" + STRINGKEY_TEXTBOX_FONTNAME,
                "_" + STRINGKEY_FONTSIZE,
                "_" + STRINGKEY_FONTCOLOR,
                "_" + STRINGKEY_DATE_PATTERN_CULTURE,
                "_" + STRINGKEY_DATE_PATTERN_CALENDER_INFO,
                "_" + STRINGKEY_DATE_PATTERN_CALENDER_TYPE,
                "_" + STRINGKEY_DATE_PATTERN_FORMAT,
                "_" + STRINGKEY_FIXED_TIME,
                "_" + STRINGKEY_HAS_FIXED_TIME,
                "_" + STRINGKEY_AM_DESIGNATOR,
                "_" + STRINGKEY_PM_DESIGNATOR,
                "_" + STRINGKEY_UPPER_TEXT,
                "_" + STRINGKEY_MIDDLE_TEXT,
                "_" + STRINGKEY_LOWER_TEXT,
                "_" + STRINGKEY_STAMP_ID,
                "_" + STRINGKEY_TYPE_VERSION
            };
            foreach (string searchKey in serializeKeys)
            {
                // Only the first occurrence of each key is recorded, and a match at index 0 is
                // skipped by the > 0 test.
                int searchIndex = i_serializeData.IndexOf(searchKey, System.StringComparison.Ordinal);
                if (searchIndex > 0)
                {
                    // The stored position points at the key text itself, one past its underscore.
                    searchIndex++;
                    propery.Add(searchIndex, searchKey.Replace(SEPARATOR.ToString(), ""));
                }
            }

            return propery;
        }

        /// <summary>
        /// メジャーバージョンアップのバージョンがあるかどうか比較する
        /// </summary>
        /// <param name="i_currentTypeVersion">現在のTypeバージョン</param>
        /// <param name="i_comparisonVersion">比較対象のOCSバージョン</param>
        /// <returns>
        /// true:上位バージョンである
        /// false:下位バージョンである
        /// </returns>
        protected static bool isMajorUpTypeVersion(string i_currentTypeVersion, string i_comparisonVersion)
        {
            // Only the integer before the first dot of each version is compared. For example,
            // current "0.0" against "4.3" gives 0 < 4, true, while "4.1" against "4.3" gives
            // false. A null or empty string on either side gives false, and a non-numeric major
            // part makes int.Parse throw.
            bool isMajorUp = false;
            if (!string.IsNullOrEmpty(i_currentTypeVersion) && !string.IsNullOrEmpty(i_comparisonVersion))
            {
                const char dotSeparator = '.';
                var array = i_comparisonVersion.Split(dotSeparator);
                var currentArray = i_currentTypeVersion.Split(dotSeparator);
                int comparisonMajorInt = int.Parse(array[0], CultureInfo.InvariantCulture);
                int currentMajorInt = int.Parse(currentArray[0], CultureInfo.InvariantCulture);
                if (currentMajorInt < comparisonMajorInt)
                {
                    // メジャーバージョンの比較時のみ
                    isMajorUp = true;
                }
            }

            return isMajorUp;
        }
        #endregion

        #region <private method>

        /// <summary>
        /// "_TypeVersion#:&lt;value&gt;" is added only when TypeVersion parses to a number above
        /// zero, so the default "0.0" is left out. "_AnnotationType:&lt;name&gt;" is always added
        /// with the real type name, not the downgraded one written in the leading field.
        /// </summary>
        private string additionalSerialize()
        {
            StringBuilder strBuilder = new StringBuilder();
            double temp = 0;

            //TypeVersionが文字列が0.0以上の場合は追加
            if (double.TryParse(this.TypeVersion, out temp) && temp > 0)
            {
                strBuilder.Append(SEPARATOR);
                strBuilder.Append(STRINGKEY_TYPE_VERSION);
                strBuilder.Append(this.TypeVersion);
            }

            //アプリケーションのアノテーションタイプを常に追加
            strBuilder.Append(SEPARATOR);
            strBuilder.Append(STRINGKEY_ANNOTATION_TYPE);
            strBuilder.Append(Enum.GetName(typeof(AnnotationTypes), AnnotationType));

            return strBuilder.ToString();
        }

        /// <summary>
        /// 追加情報をdeserializeする
        /// deserialize時には、追加情報の有無についてはチェックしておらず、
        /// それぞれのdeserializeメソッドで追加情報の有無やnullの確認を行っている
        /// </summary>
        /// <param name="i_serializeString">serializeデータ</param>
        private void additionalDeserialize(string i_serializeString)
        {
            //アノテーションタイプが不明で、データにアノテーションタイプデータが入っている場合
            if (this.AnnotationType == AnnotationTypes.Unknown
                && i_serializeString.IndexOf(SEPARATOR + STRINGKEY_ANNOTATION_TYPE, StringComparison.Ordinal) != -1)
            {
                // Runs only when the leading type field decoded as Unknown and the trailing key is
                // present. The name is searched from the start of the data and applied only when
                // Enum.TryParse accepts it; a null or invalid name leaves the type as Unknown.
                string annotationTypeString = getSplitString(i_serializeString, 0, STRINGKEY_ANNOTATION_TYPE);
                AnnotationTypes annotationType = AnnotationTypes.None;
                //アノテーションタイプ文字列が、有効な値である場合に代入する
                if (Enum.TryParse(annotationTypeString, out annotationType))
                {
                    AnnotationType = annotationType;
                }
            }
        }

        /// <summary>
        /// 4.2.0以前のAnnotaTypeにダウングレードする
        /// 取得したprivatedataの中身を判定して、適切なバージョンのAnnotationTypeを設定する
        /// </summary>
        /// <param name="i_type">Deserializeした際に取得したAnnotationType</param>
        /// <returns>4.2.0時点のAnnotationType</returns>
        private static AnnotationTypes ConvertDownwardCompatibleType(AnnotationTypes i_type)
        {
            // Any type whose integer value is 28 or more becomes Unknown, and lower values pass
            // unchanged: 27 stays 27 and 28 becomes Unknown.
            AnnotationTypes toType = i_type;
            if (VERSION_AFTER_420_ANNOTATION_TYPE_THRESHOLD <= (int)i_type)
            {
                toType = AnnotationTypes.Unknown;
            }

            return toType;
        }
        #endregion
    }
}
