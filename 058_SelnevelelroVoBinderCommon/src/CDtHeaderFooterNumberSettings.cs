/*
 * Holds the numbering settings for headers and footers in three groups (page numbers, chapter
 * numbers and chapter-page numbers), each made of a format plus flag/value pairs that say whether
 * a starting page or starting number is given. SerializeXml writes a version element followed by
 * every property, and DeserializeXml reads them back by the same element names, but only when the
 * stored major version is not newer than VERSION. Equals and GetHashCode use the same thirteen
 * properties, so objects that compare equal also hash alike. Clone builds a new instance from the
 * parameterless constructor and assigns each property from this one.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Xml;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Binder.Common {
    /// <summary>
    /// 番号設定オブジェクト
    /// </summary>
    [Serializable]
    public class CDtHeaderFooterNumberSettings : IDtXmlSerializable {
        /// <summary>
        /// 番号設定のバージョン
        /// </summary>
        const string VERSION = "1.0";
        /// <summary>
        /// VERSIONのXMLタグ
        /// </summary>
        const string XML_ELEMENTNAME_VERSION = "Version";
        /// <summary>
        /// PageNumberFormatのXMLタグ
        /// </summary>
        const string XML_ELEMENTNAME_PAGENUMBERFORMAT = "PageNumberFormat";
        /// <summary>
        /// IsSpecifyStartingPageのXMLタグ
        /// </summary>
        const string XML_ELEMENTNAME_ISSPECIFYSTARTINGPAGE = "IsSpecifyStartingPage";
        /// <summary>
        /// StartingPageのXMLタグ
        /// </summary>
        const string XML_ELEMENTNAME_STARTINGPAGE = "StartingPage";
        /// <summary>
        /// IsSpecifyStartingPageNumberのXMLタグ
        /// </summary>
        const string XML_ELEMENTNAME_ISSPECIFYSTARTINGPAGENUMBER = "IsSpecifyStartingPageNumber";
        /// <summary>
        /// StartingPageNumberのXMLタグ
        /// </summary>
        const string XML_ELEMENTNAME_STARTINGPAGENUMBER = "StartingPageNumber";
        /// <summary>
        /// ChapterNumberFormatのXMLタグ
        /// </summary>
        const string XML_ELEMENTNAME_CHAPTERNUMBERFORMAT = "ChapterNumberFormat";
        /// <summary>
        /// IsSpecifyStartingChapterのXMLタグ
        /// </summary>
        const string XML_ELEMENTNAME_ISSPECIFYSTARTINGCHAPTER = "IsSpecifyStartingChapter";
        /// <summary>
        /// StartingChapterのXMLタグ
        /// </summary>
        const string XML_ELEMENTNAME_STARTINGCHAPTER = "StartingChapter";
        /// <summary>
        /// IsSpecifyStartingChapterNumberのXMLタグ
        /// </summary>
        const string XML_ELEMENTNAME_ISSPECIFYSTARTINGCHAPTERNUMBER = "IsSpecifyStartingChapterNumber";
        /// <summary>
        /// StartingChapterNumberのXMLタグ
        /// </summary>
        const string XML_ELEMENTNAME_STARTINGCHAPTERNUMBER = "StartingChapterNumber";
        /// <summary>
        /// ChapterPageNumberFormatのXMLタグ
        /// </summary>
        const string XML_ELEMENTNAME_CHAPTERPAGENUMBERFORMAT = "ChapterPageNumberFormat";
        /// <summary>
        /// IsSpecifyStartingChapterPageNumberのXMLタグ
        /// </summary>
        const string XML_ELEMENTNAME_ISSPECIFYSTARTINGCHAPTERPAGENUMBER = "IsSpecifyStartingChapterPageNumber";
        /// <summary>
        /// StartingChapterPageNumberのXMLタグ
        /// </summary>
        const string XML_ELEMENTNAME_STARTINGCHAPTERPAGENUMBER = "StartingChapterPageNumber";
        /// <summary>
        /// 汎用命令ページ番号形式(既存のPageNumberFormat命令)
        /// </summary>
        public DtHeaderFooterNumberFormat PageNumberFormat {
            // The page-number format; Equals, GetHashCode and ToString all call members on this
            // value, and SerializeXml writes it under the PageNumberFormat element.
            get;
            set;
        }
        /// <summary>
        /// 特定のページから番号を開始する
        /// </summary>
        public bool IsSpecifyStartingPage {
            // The flag only marks whether StartingPage is in use; the two are stored, compared and
            // copied as separate values, and neither setter checks the other.
            get;
            set;
        }
        /// <summary>
        /// 番号を開始するページを指定する
        /// </summary>
        public int StartingPage {
            // No setter here limits the range, so zero or negative page values are stored and
            // serialized as given; an instance that was never assigned holds 0.
            get;
            set;
        }
        /// <summary>
        /// ページ番号を指定する
        /// </summary>
        public bool IsSpecifyStartingPageNumber {
            // Paired with StartingPageNumber in the same way IsSpecifyStartingPage is paired with
            // StartingPage.
            get;
            set;
        }
        /// <summary>
        /// 新しいページ番号を指定する
        /// </summary>
        public int StartingPageNumber {
            // Stored as given with no range check; DeserializeXml casts the read object straight
            // to int, so the stored value must come back from CDtXmlSerializer as an int.
            get;
            set;
        }
        /// <summary>
        /// 章用命令章番号形式(既存のChapterNumberFormat命令)
        /// </summary>
        public DtHeaderFooterNumberFormat ChapterNumberFormat {
            // The chapter group's format, handled like PageNumberFormat in every method of the
            // class.
            get;
            set;
        }
        /// <summary>
        /// 特定の章から番号を開始する
        /// </summary>
        public bool IsSpecifyStartingChapter {
            // Flag for StartingChapter, kept independently of it like the page-group flags.
            get;
            set;
        }
        /// <summary>
        /// 章番号を開始するページを指定する
        /// </summary>
        public int StartingChapter {
            // Plain int with no validation; it defaults to 0 and DeserializeXml keeps the current
            // value when the element is absent.
            get;
            set;
        }
        /// <summary>
        /// 章番号を指定
        /// </summary>
        public bool IsSpecifyStartingChapterNumber {
            // Flag for StartingChapterNumber; DeserializeXml casts the read object to bool.
            get;
            set;
        }
        /// <summary>
        /// 新しい章番号を指定
        /// </summary>
        public int StartingChapterNumber {
            // Plain int, stored and round-tripped as given.
            get;
            set;
        }
        /// <summary>
        /// 章-ページ番号用命令ページ番号形式(既存のChapterPageNumberFormat命令)
        /// </summary>
        public DtHeaderFooterNumberFormat ChapterPageNumberFormat {
            // Format for the chapter-page group, which has one flag/value pair where the other two
            // groups have two.
            get;
            set;
        }
        /// <summary>
        /// 特定のページから章-ページ番号を開始する
        /// </summary>
        public bool IsSpecifyStartingChapterPageNumber {
            // Flag for StartingChapterPageNumber.
            get;
            set;
        }
        /// <summary>
        /// 章-ページ番号を開始するページを指定する
        /// </summary>
        public int StartingChapterPageNumber {
            // Last property in every method's sequence, so it is the final element written by
            // SerializeXml.
            get;
            set;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtHeaderFooterNumberSettings() {
            //なし
        }

        /// <summary>
        /// XMLとしてシリアライズ
        /// </summary>
        /// <returns>XML文字列</returns>
        public string SerializeXml() {
            // Fragments are appended in a fixed order starting with the version element, and each
            // uses the same name constant DeserializeXml asks for, so renaming a constant changes
            // both sides at once but breaks reading of data already saved under the old name.
            string str = string.Empty;
            try {
                // The version must be written; without it DeserializeXml finds no version and
                // reads none of the other fields.
                str += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_VERSION, VERSION);
                str += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_PAGENUMBERFORMAT, PageNumberFormat);
                str += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_ISSPECIFYSTARTINGPAGE, IsSpecifyStartingPage);
                str += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_STARTINGPAGE, StartingPage);
                str += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_ISSPECIFYSTARTINGPAGENUMBER, IsSpecifyStartingPageNumber);
                str += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_STARTINGPAGENUMBER, StartingPageNumber);
                str += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_CHAPTERNUMBERFORMAT, ChapterNumberFormat);
                str += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_ISSPECIFYSTARTINGCHAPTER, IsSpecifyStartingChapter);
                str += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_STARTINGCHAPTER, StartingChapter);
                str += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_ISSPECIFYSTARTINGCHAPTERNUMBER, IsSpecifyStartingChapterNumber);
                str += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_STARTINGCHAPTERNUMBER, StartingChapterNumber);
                str += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_CHAPTERPAGENUMBERFORMAT, ChapterPageNumberFormat);
                str += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_ISSPECIFYSTARTINGCHAPTERPAGENUMBER, IsSpecifyStartingChapterPageNumber);
                str += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_STARTINGCHAPTERPAGENUMBER, StartingChapterPageNumber);
            } finally {
            }
            // Any exception from CDtXmlSerializer.ToXml propagates to the caller, since the
            // finally block does nothing.
            return str;
        }

        /// <summary>
        /// XMLからデシリアライズ
        /// </summary>
        /// <param name="i_element">XMLを保持するDOMオブジェクト</param>
        public void DeserializeXml(XmlNode i_element) {
            // Reading is gated entirely on the version element: if ToObject returns null for it,
            // the method returns with every property unchanged.
            try {
                object obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_VERSION);
                if (obj != null) {
                    // System.Version parses the stored text, so a value such as "1" with no minor
                    // part or a non-numeric string throws and stops deserialization before any
                    // property is set.
                    Version objVersion = new Version((string)obj);
                    Version presetVersion = new Version(CDtHeaderFooterNumberSettings.VERSION);
                    // Only the major part is compared: stored "1.0" or "1.7" against VERSION "1.0"
                    // gives 1 <= 1 and the fields are read, while "2.0" gives 2 > 1 and the whole
                    // object is left as it was.
                    if (objVersion.Major <= presetVersion.Major) {
                        // Each field is read by name and assigned only when ToObject returns
                        // non-null, so absent elements leave the existing value in place; callers
                        // that want defaults should deserialize into a fresh instance.
                        obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_PAGENUMBERFORMAT);
                        if (obj != null) {
                            // The cast assumes ToObject returns a DtHeaderFooterNumberFormat for
                            // this element; an object of another type throws InvalidCastException,
                            // leaving the fields read so far already assigned.
                            this.PageNumberFormat = (DtHeaderFooterNumberFormat)obj;
                        }
                        obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_ISSPECIFYSTARTINGPAGE);
                        if (obj != null) {
                            // Unboxing with (bool) needs the boxed value to be exactly bool, so a
                            // different boxed type here throws instead of converting.
                            this.IsSpecifyStartingPage = (bool)obj;
                        }
                        obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_STARTINGPAGE);
                        if (obj != null) {
                            // Likewise (int) unboxing needs a boxed int.
                            this.StartingPage = (int)obj;
                        }
                        obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_ISSPECIFYSTARTINGPAGENUMBER);
                        if (obj != null) {
                            this.IsSpecifyStartingPageNumber = (bool)obj;
                        }
                        obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_STARTINGPAGENUMBER);
                        if (obj != null) {
                            this.StartingPageNumber = (int)obj;
                        }
                        // The chapter group is read after the page group; a failure in any earlier
                        // cast leaves this and later properties untouched.
                        obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_CHAPTERNUMBERFORMAT);
                        if (obj != null) {
                            this.ChapterNumberFormat = (DtHeaderFooterNumberFormat)obj;
                        }
                        obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_ISSPECIFYSTARTINGCHAPTER);
                        if (obj != null) {
                            this.IsSpecifyStartingChapter = (bool)obj;
                        }
                        obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_STARTINGCHAPTER);
                        if (obj != null) {
                            this.StartingChapter = (int)obj;
                        }
                        obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_ISSPECIFYSTARTINGCHAPTERNUMBER);
                        if (obj != null) {
                            this.IsSpecifyStartingChapterNumber = (bool)obj;
                        }
                        obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_STARTINGCHAPTERNUMBER);
                        if (obj != null) {
                            this.StartingChapterNumber = (int)obj;
                        }
                        // The chapter-page group comes last; like the others, its values are taken
                        // only when the stored major version passed the check above.
                        obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_CHAPTERPAGENUMBERFORMAT);
                        if (obj != null) {
                            this.ChapterPageNumberFormat = (DtHeaderFooterNumberFormat)obj;
                        }
                        obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_ISSPECIFYSTARTINGCHAPTERPAGENUMBER);
                        if (obj != null) {
                            this.IsSpecifyStartingChapterPageNumber = (bool)obj;
                        }
                        obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_STARTINGCHAPTERPAGENUMBER);
                        if (obj != null) {
                            this.StartingChapterPageNumber = (int)obj;
                        }
                    }
                }
            } finally {
            }
        }

        /// <summary>
        /// 文字列化
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString() {
            // Builds a single-line summary such as "( PageNumberFormat: X, IsSpecifyStartingPage:
            // True, StartingPage: 3, ... )" with the properties in declaration order.
            string str = string.Empty;
            try {
                StringBuilder obj = new StringBuilder();
                // CurrentCulture decides how the formatted values are rendered, so the text can
                // differ between machines and should not be parsed back.
                obj.AppendFormat(CultureInfo.CurrentCulture, "( ");
                // Composite formatting writes an empty string for a null argument, so a null
                // format shows as "PageNumberFormat: ".
                obj.AppendFormat(CultureInfo.CurrentCulture, "PageNumberFormat: {0}", this.PageNumberFormat);
                obj.AppendFormat(CultureInfo.CurrentCulture, ", IsSpecifyStartingPage: {0}", this.IsSpecifyStartingPage);
                obj.AppendFormat(CultureInfo.CurrentCulture, ", StartingPage: {0}", this.StartingPage);
                obj.AppendFormat(CultureInfo.CurrentCulture, ", IsSpecifyStartingPageNumber: {0}", this.IsSpecifyStartingPageNumber);
                obj.AppendFormat(CultureInfo.CurrentCulture, ", StartingPageNumber: {0}", this.StartingPageNumber);
                obj.AppendFormat(CultureInfo.CurrentCulture, ", ChapterNumberFormat: {0}", this.ChapterNumberFormat);
                obj.AppendFormat(CultureInfo.CurrentCulture, ", IsSpecifyStartingChapter: {0}", this.IsSpecifyStartingChapter);
                obj.AppendFormat(CultureInfo.CurrentCulture, ", StartingChapter: {0}", this.StartingChapter);
                obj.AppendFormat(CultureInfo.CurrentCulture, ", IsSpecifyStartingChapterNumber: {0}", this.IsSpecifyStartingChapterNumber);
                obj.AppendFormat(CultureInfo.CurrentCulture, ", StartingChapterNumber: {0}", this.StartingChapterNumber);
                obj.AppendFormat(CultureInfo.CurrentCulture, ", ChapterPageNumberFormat: {0}", this.ChapterPageNumberFormat);
                obj.AppendFormat(CultureInfo.CurrentCulture, ", IsSpecifyStartingChapterPageNumber: {0}", this.IsSpecifyStartingChapterPageNumber);
                obj.AppendFormat(CultureInfo.CurrentCulture, ", StartingChapterPageNumber: {0}", this.StartingChapterPageNumber);
                obj.AppendFormat(CultureInfo.CurrentCulture, " )");
                str = obj.ToString();
            } catch (Exception) {
                str = string.Empty;
                throw;
            }
            return str;
        }

        /// <summary>
        /// 比較(EQUALS)
        /// </summary>
        /// <param name="obj">比較する相手のオブジェクト</param>
        /// <returns>EQUALS結果</returns>
        public override bool Equals(object obj) {
            // A null argument or an object of another type fails the as-cast, leaving ret false
            // and skipping every later comparison.
            bool ret = false;
            try {
                // The as-cast also accepts derived types, and only the thirteen properties
                // declared here are compared.
                CDtHeaderFooterNumberSettings another = obj as CDtHeaderFooterNumberSettings;
                ret = another != null;
                // Each step runs only while ret is still true, so the first differing property
                // decides the result and the rest are not evaluated.
                if (ret) {
                    // The format comparison is delegated to the format's own Equals, so its notion
                    // of equality decides this step.
                    ret = this.PageNumberFormat.Equals(another.PageNumberFormat);
                }
                if (ret) {
                    ret = this.IsSpecifyStartingPage.Equals(another.IsSpecifyStartingPage);
                }
                if (ret) {
                    ret = this.StartingPage.Equals(another.StartingPage);
                }
                if (ret) {
                    ret = this.IsSpecifyStartingPageNumber.Equals(another.IsSpecifyStartingPageNumber);
                }
                if (ret) {
                    ret = this.StartingPageNumber.Equals(another.StartingPageNumber);
                }
                if (ret) {
                    ret = this.ChapterNumberFormat.Equals(another.ChapterNumberFormat);
                }
                if (ret) {
                    ret = this.IsSpecifyStartingChapter.Equals(another.IsSpecifyStartingChapter);
                }
                if (ret) {
                    ret = this.StartingChapter.Equals(another.StartingChapter);
                }
                if (ret) {
                    ret = this.IsSpecifyStartingChapterNumber.Equals(another.IsSpecifyStartingChapterNumber);
                }
                if (ret) {
                    ret = this.StartingChapterNumber.Equals(another.StartingChapterNumber);
                }
                if (ret) {
                    ret = this.ChapterPageNumberFormat.Equals(another.ChapterPageNumberFormat);
                }
                if (ret) {
                    ret = this.IsSpecifyStartingChapterPageNumber.Equals(another.IsSpecifyStartingChapterPageNumber);
                }
                if (ret) {
                    ret = this.StartingChapterPageNumber.Equals(another.StartingChapterPageNumber);
                }
            } finally {
            }
            return ret;
        }

        /// <summary>
        /// ハッシュ値を取得する
        /// </summary>
        /// <returns>ハッシュ値</returns>
        public override int GetHashCode() {
            // Combines all thirteen property hashes by XOR, starting from 0, so order does not
            // matter and equal values cancel: with StartingPage 5 and StartingPageNumber 5, the
            // two Int32 hashes contribute 5 ^ 5 = 0.
            int ret = 0;
            try {
                // Entry and exit are logged through CDtDefines.LOGGER, so each hash call, for
                // example each dictionary lookup on this type, writes two log entries.
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // Uses the same properties as Equals so that equal instances always give the same
                // hash.
                ret ^= this.PageNumberFormat.GetHashCode();
                ret ^= this.IsSpecifyStartingPage.GetHashCode();
                ret ^= this.StartingPage.GetHashCode();
                ret ^= this.IsSpecifyStartingPageNumber.GetHashCode();
                ret ^= this.StartingPageNumber.GetHashCode();
                ret ^= this.ChapterNumberFormat.GetHashCode();
                ret ^= this.IsSpecifyStartingChapter.GetHashCode();
                ret ^= this.StartingChapter.GetHashCode();
                ret ^= this.IsSpecifyStartingChapterNumber.GetHashCode();
                ret ^= this.StartingChapterNumber.GetHashCode();
                ret ^= this.ChapterPageNumberFormat.GetHashCode();
                ret ^= this.IsSpecifyStartingChapterPageNumber.GetHashCode();
                ret ^= this.StartingChapterPageNumber.GetHashCode();
            } finally {
                // The finally block logs the result even when a property's GetHashCode throws, in
                // which case the logged value is the partial XOR built so far.
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }
            return ret;
        }
        /// <summary>
        /// クローンを作成する。
        /// </summary>
        /// <returns>番号設定オブジェクトのクローン</returns>
        public CDtHeaderFooterNumberSettings Clone() {
            // The clone starts from the parameterless constructor, so its properties begin at
            // their type defaults until each is assigned below.
            CDtHeaderFooterNumberSettings numberSettings = null;
            numberSettings = new CDtHeaderFooterNumberSettings();
            // The three format values are assigned as they are, so if that type is a reference
            // type the clone refers to the same format objects as this instance.
            numberSettings.PageNumberFormat = this.PageNumberFormat;
            numberSettings.IsSpecifyStartingPage = this.IsSpecifyStartingPage;
            numberSettings.StartingPage = this.StartingPage;
            numberSettings.IsSpecifyStartingPageNumber = this.IsSpecifyStartingPageNumber;
            numberSettings.StartingPageNumber = this.StartingPageNumber;
            numberSettings.ChapterNumberFormat = this.ChapterNumberFormat;
            numberSettings.IsSpecifyStartingChapter = this.IsSpecifyStartingChapter;
            numberSettings.StartingChapter = this.StartingChapter;
            numberSettings.IsSpecifyStartingChapterNumber = this.IsSpecifyStartingChapterNumber;
            numberSettings.StartingChapterNumber = this.StartingChapterNumber;
            numberSettings.ChapterPageNumberFormat = this.ChapterPageNumberFormat;
            numberSettings.IsSpecifyStartingChapterPageNumber = this.IsSpecifyStartingChapterPageNumber;
            numberSettings.StartingChapterPageNumber = this.StartingChapterPageNumber;
            // The returned object has the same values in all thirteen properties, so Equals
            // against the source returns true right after cloning.
            return numberSettings;
        }
    }
}
