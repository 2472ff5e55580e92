/*
 * Holds validation rules for document index properties and checks property values against them,
 * throwing a specific exception when a value breaks a rule. LoadRestrictXmlFile picks one child
 * element per section and hands each to a create method, which fills the length limits, numeric
 * and date ranges, the choice switch and per-type character check data; these fields are the
 * shared state that the checks read later. canUseExtendProperty routes each property by its Format
 * type, and for strings by choice list and TextType, to a canUse method, where limits set on the
 * property itself override the loaded ones. String values go through newline replacement, a length
 * test and then the character lists. A check run before any load sees switches still false and
 * empty check data, so it relies on limits set on the property.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Common.Utility
{
    /// <summary>
    /// インデックスの属性規格を保持するクラス
    /// </summary>
    public class CDtIndexPropertyRules
    {
        #region 定数宣言
        /// <summary>値オブジェクトに表示する際の可変長文字列の最大長</summary>
        private const int MAX_AREA_LENGTH_UI = 5000;
        #endregion

        #region メンバ変数
        /// <summary>文字列の最大長</summary>
        private int m_maxLength;

        /// <summary>ﾃｷｽﾄ型為の文字列の最大長</summary>
        private int m_maxAreaLength;

        /// <summary>数値の最小値</summary>
        private double m_minNumber;

        /// <summary>数値の最大値</summary>
        private double m_maxNumber;

        /// <summary>10進数の最小値</summary>
        private decimal m_minDecimal;

        /// <summary>10進数の最大値</summary>
        private decimal m_maxDecimal;

        /// <summary>日付の最小値</summary>
        private DateTime m_minDate;

        /// <summary>日付の最大値</summary>
        private DateTime m_maxDate;

        /// <summary>文字列チェック有無</summary>
        private bool m_isCheckLength;

        /// <summary>数値範囲チェック有無</summary>
        private bool m_isCheckNumber;

        /// <summary>日付範囲チェック有無</summary>
        private bool m_isCheckDateTime;

        /// <summary>選択リストのチェック有無</summary>
        private bool m_isCheckChoice;

        /// <summary>文字の大文字、小文字を無視するかどうか</summary>
        private bool m_ignoreCase;

        /// <summary>文字チェックデータ</summary>
        private CDtStringCheckData m_stringCheckData;

        /// <summary>テキスト型文字チェックデータ</summary>
        private CDtStringCheckData m_stringAreaCheckData;

        /// <summary>数値文字チェックデータ</summary>
        private CDtStringCheckData m_numberCheckData;

        /// <summary>日付文字チェックデータ</summary>
        private CDtStringCheckData m_dateCheckData;

        /// <summary>
        /// Logger used to record entry and exit of the constructor and of canUseExtendProperty, and
        /// the warning for a null property list.
        /// </summary>
        private CIwLogger m_logger = CIwLogManager.GetLogger("Utilities.Restrict");
        /// <summary>
        /// Culture used to parse rule values and property values and to lower-case strings when
        /// case is ignored; the constructor replaces this initial value with its argument.
        /// </summary>
        private CultureInfo m_cultureInfo = CultureInfo.InvariantCulture;
        #endregion
        #region デフォルトコンストラクタ

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtIndexPropertyRules()
            : this(CultureInfo.InvariantCulture, false)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_culture"></param>
        public CDtIndexPropertyRules(CultureInfo i_culture)
            : this(i_culture, false)
        {
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_culture">カルチャー情報</param>
        /// <param name="i_ignoreCase">大文字と小文字を無視するかのフラグ</param>
        public CDtIndexPropertyRules(CultureInfo i_culture, bool i_ignoreCase)
        {
            // The four check data objects start empty, so a check made before LoadRestrictXmlFile
            // finds no restricted strings; the try/finally writes the end log line even if
            // construction throws.
            try
            {
                this.m_logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

                // Every Convert call on rule text and property values below uses this culture, so
                // numbers and dates in the rules must be written in its format.
                this.m_cultureInfo = i_culture;
                // The ignore-case switch affects all five character checks: part and continued
                // checks lower-case both sides with the stored culture, while prefix, suffix and
                // perfect checks use an ordinal ignore-case comparison.
                this.m_ignoreCase = i_ignoreCase;

                this.m_stringCheckData = new CDtStringCheckData();
                this.m_stringAreaCheckData = new CDtStringCheckData();
                this.m_numberCheckData = new CDtStringCheckData();
                this.m_dateCheckData = new CDtStringCheckData();
            }
            finally
            {
                this.m_logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 文字列の最大長を取得する
        /// </summary>
        /// <value>
        /// 文字列の最大長
        /// </value>
        public int MaxLength
        {
            // Stays 0 until a length.max with a single child node is loaded under index.string;
            // canUseString treats 0 as no limit.
            get
            {
                return this.m_maxLength;
            }
        }

        /// <summary>
        /// テキスト内容属性の最大長を取得する
        /// </summary>
        /// <value>
        /// 文字列の最大長
        /// </value>
        public int MaxAreaLength
        {
            // Already capped at 5000 when the area section is loaded; 0 means no limit unless the
            // property has its own MaxLength.
            get
            {
                return this.m_maxAreaLength;
            }
        }

        /// <summary>
        /// 数値の最小値を取得する
        /// </summary>
        /// <value>数値の最小値</value>
        public double MinNumber
        {
            // Also used by the int check after rounding with Convert.ToInt32; stays 0 until
            // range.min is read under index.number.
            get
            {
                return this.m_minNumber;
            }
        }

        /// <summary>
        /// 数値の最大値を取得する
        /// </summary>
        /// <value>数値の最大値</value>
        public double MaxNumber
        {
            get
            {
                return this.m_maxNumber;
            }
        }

        /// <summary>
        /// 10進数の最小値を取得する
        /// </summary>
        /// <value>10進数の最小値</value>
        public decimal MinDecimal
        {
            // Read only from index.decimal and used only by the decimal check, while the switch
            // that enables range checking is shared with the double and int checks.
            get
            {
                return this.m_minDecimal;
            }
        }

        /// <summary>
        /// 10進数の最大値を取得する
        /// </summary>
        /// <value>10進数の最大値</value>
        public decimal MaxDecimal
        {
            get
            {
                return this.m_maxDecimal;
            }
        }

        /// <summary>
        /// 日付の最小値を取得する
        /// </summary>
        /// <value>日付の最小値</value>
        public DateTime MinDateTime
        {
            // Returned as parsed; the widening to 00:00:00 here and to 23:59:59 for the maximum is
            // applied only to local copies inside canUseDateTime.
            get
            {
                return this.m_minDate;
            }
        }

        /// <summary>
        /// 日付の最大値を取得する
        /// </summary>
        /// <value>日付の最大値</value>
        public DateTime MaxDateTime
        {
            get
            {
                return this.m_maxDate;
            }
        }

        /// <summary>
        /// 文字列チェックを行うかどうかの有無を取得する
        /// </summary>
        /// <value>
        /// チェック有無
        /// true:文字列のチェックを行う
        /// false:文字列のチェックを行わない
        /// </value>
        public bool IsCheckLength
        {
            // Governs only TextType.String values; text-area values are always passed to
            // canUseString with checking on.
            get
            {
                return this.m_isCheckLength;
            }
        }

        /// <summary>
        /// 数値範囲チェックを行うかどうかの有無を取得する
        /// </summary>
        /// <value>
        /// チェック有無
        /// true:数値範囲のチェックを行う
        /// false:数値範囲のチェックを行わない
        /// </value>
        public bool IsCheckNumber
        {
            // Turned on by a range.max under either index.number or index.decimal, so one
            // section's maximum enables range checks for double, int and decimal values alike,
            // with the other section's bounds left at 0 unless set.
            get
            {
                return this.m_isCheckNumber;
            }
        }

        /// <summary>
        /// 日付範囲チェックを行うかどうかの有無を取得する
        /// </summary>
        /// <value>
        /// チェック有無
        /// true:日付範囲のチェックを行う
        /// false:日付範囲のチェックを行わない
        /// </value>
        public bool IsCheckDateTime
        {
            get
            {
                return this.m_isCheckDateTime;
            }
        }

        /// <summary>
        /// 選択リストのチェックを行うかどうかの有無を取得する
        /// </summary>
        /// <value>
        /// チェック有無
        /// true:選択リストのチェックを行う
        /// false:選択リストのチェックを行わない
        /// </value>
        public bool IsCheckChoice
        {
            // Inverse of the other.tolerate value: tolerate true turns the choice check off, false
            // turns it on.
            get
            {
                return this.m_isCheckChoice;
            }
        }

        /// <summary>
        /// 文字チェックデータを取得する
        /// </summary>
        /// <value>
        /// 文字チェックデータクラスのオブジェクト
        /// </value>
        public CDtStringCheckData StringCheckData
        {
            // Never null after construction, since both the constructor and
            // createIndexStringCheckData always produce a new object.
            get
            {
                return this.m_stringCheckData;
            }
        }

        /// <summary>
        /// テキスト型に入力された文字チェックデータを取得する
        /// </summary>
        /// <value>
        /// 文字チェックデータクラスのオブジェクト
        /// </value>
        public CDtStringCheckData StringAreaCheckData
        {
            get
            {
                return this.m_stringAreaCheckData;
            }
        }

        /// <summary>
        /// 数値文字チェックデータを取得する
        /// </summary>
        /// <value>
        /// 文字チェックデータクラスのオブジェクト
        /// </value>
        public CDtStringCheckData NumberCheckData
        {
            // Shared by index.number and index.decimal; because LoadRestrictXmlFile reads the
            // decimal section after the number section, a character.check under index.decimal
            // replaces one under index.number.
            get
            {
                return this.m_numberCheckData;
            }
        }

        /// <summary>
        /// 日付文字チェックデータを取得する
        /// </summary>
        /// <value>
        /// 文字チェックデータクラスのオブジェクト
        /// </value>
        public CDtStringCheckData DateCheckData
        {
            get
            {
                return this.m_dateCheckData;
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// インデックス属性用CDtStringCheckDataを創る
        /// </summary>
        /// <param name="i_xmlNode">XML要素</param>
        /// <returns>文字規格チェックデータクラス</returns>
        private static CDtStringCheckData createIndexStringCheckData(IXPathNavigable i_xmlNode)
        {
            // Default result: an empty check data object is returned when the argument is not an
            // XmlNode, for example null.
            CDtStringCheckData checkData = new CDtStringCheckData();
            XmlNode node = i_xmlNode as XmlNode;
            bool checkMode = false;
            if (node != null)
            {
                // A missing action attribute, or any value other than accept, leaves checkMode
                // false (reject mode, where a match throws); accept makes a matching value pass at
                // once instead.
                System.Xml.XmlNode actionNode = node.Attributes.GetNamedItem("action");
                if (actionNode != null)
                {
                    if ("reject".Equals(actionNode.Value))
                    {
                        checkMode = false;
                    }
                    else if ("accept".Equals(actionNode.Value))
                    {
                        checkMode = true;
                    }
                }
                Collection<string> preCheckStrings = new Collection<string>();
                Collection<string> postCheckStrings = new Collection<string>();
                Collection<string> partCheckStrings = new Collection<string>();
                Collection<string> perfCheckStrings = new Collection<string>();
                Collection<string> contCheckStrings = new Collection<string>();
                string codeCheckString = string.Empty;

                // Only format children count and others are skipped; several entries of one type
                // accumulate in document order, except code, where the last one wins.
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    if ("format".Equals(childNode.Name))
                    {
                        XmlNode formatType = childNode.Attributes.GetNamedItem("type");
                        // Entries without a type attribute, or without exactly one child node (for
                        // example an empty element, or text plus a comment), are ignored.
                        if ((null != formatType) && (1 == childNode.ChildNodes.Count))
                        {
                            // The single child's text is HTML-decoded first; the entity
                            // replacement on the next line then runs on the decoded text.
                            string strChild = System.Net.WebUtility.HtmlDecode(childNode.FirstChild.Value);
                            // 制御文字はエンティティでNUL(0x00)として定義されているのでコードに戻す
                            strChild = strChild.Replace("&#x00;", "\0");

                            if ("pre".Equals(formatType.Value))
                            {
                                preCheckStrings.Add(strChild);
                            }
                            else if ("post".Equals(formatType.Value))
                            {
                                postCheckStrings.Add(strChild);
                            }
                            else if ("part".Equals(formatType.Value))
                            {
                                partCheckStrings.Add(strChild);
                            }
                            else if ("perf".Equals(formatType.Value))
                            {
                                perfCheckStrings.Add(strChild);
                            }
                            else if ("cont".Equals(formatType.Value))
                            {
                                contCheckStrings.Add(strChild);
                            }
                            else if ("code".Equals(formatType.Value))
                            {
                                // The code string later replaces every CR LF, CR or LF in a string
                                // value before its length and character checks, see
                                // replaceNewLine.
                                codeCheckString = strChild;
                            }
                        }
                    }
                }

                // Unknown type values are dropped silently; the mode and collected lists go into a
                // new object that replaces the empty default.
                checkData = new CDtStringCheckData(checkMode, preCheckStrings, postCheckStrings, partCheckStrings, perfCheckStrings, contCheckStrings, codeCheckString);
            }

            return checkData;
        }

        /// <summary>
        /// 規格ファイルから文字規格チェックデータを作成する
        /// </summary>
        /// <param name="i_xmlNode">XML要素</param>
        private void createStringCheckData(IXPathNavigable i_xmlNode)
        {
            // A null or non-XmlNode argument, meaning no usable index.string section, leaves the
            // string rules as they were.
            XmlNode node = i_xmlNode as XmlNode;
            if (node != null)
            {
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    if ("length.max".Equals(childNode.Name))
                    {
                        // Only a length.max holding exactly one child node counts; its text is
                        // parsed as Int32 with the stored culture, so "255" gives a 255-character
                        // limit and turns length checking on, while non-numeric text makes Convert
                        // throw a FormatException.
                        if (1 == childNode.ChildNodes.Count)
                        {
                            XmlNode lengthMax = childNode.FirstChild;
                            this.m_maxLength = Convert.ToInt32(lengthMax.Value, this.m_cultureInfo);
                            this.m_isCheckLength = true;
                        }
                    }
                    else if ("character.check".Equals(childNode.Name))
                    {
                        XmlNode checkString = childNode;
                        // A later character.check child replaces an earlier one.
                        this.m_stringCheckData = createIndexStringCheckData(checkString);
                    }
                }
            }
        }

        /// <summary>
        /// 規格ファイルから文字規格チェックデータを作成する
        /// </summary>
        /// <param name="i_xmlNode">XML要素</param>
        private void createStringAreaCheckData(IXPathNavigable i_xmlNode)
        {
            XmlNode node = i_xmlNode as XmlNode;
            if (node != null)
            {
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    if ("length.max".Equals(childNode.Name))
                    {
                        // Unlike the string section, no switch is set here: text-area values are
                        // always length checked, and a limit of 0 means no limit.
                        if (1 == childNode.ChildNodes.Count)
                        {
                            XmlNode lengthMax = childNode.FirstChild;
                            this.m_maxAreaLength = Convert.ToInt32(lengthMax.Value, this.m_cultureInfo);
                        }
                    }
                    else if ("character.check".Equals(childNode.Name))
                    {
                        XmlNode checkString = childNode;
                        this.m_stringAreaCheckData = createIndexStringCheckData(checkString);
                    }
                }
            }
            // 値オブジェクトが持てる最大文字数が取扱い可能な文字数を超えないように調整
            if (MAX_AREA_LENGTH_UI < this.m_maxAreaLength)
            {
                // Example: a length.max of 8000 becomes 5000, while 3000 stays 3000; the cap runs
                // even when no area section was given, against the value already stored.
                this.m_maxAreaLength = MAX_AREA_LENGTH_UI;
            }
        }

        /// <summary>
        /// 規格ファイルから数値規格チェックデータを作成する
        /// </summary>
        /// <param name="i_xmlNode">XML要素</param>
        private void createNumberCheckData(IXPathNavigable i_xmlNode)
        {
            XmlNode node = i_xmlNode as XmlNode;
            if (node != null)
            {
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    // A range.min alone only stores the bound; range checking is switched on only
                    // by range.max, so without it the check runs only when the property supplies
                    // both bounds, which then replace this minimum.
                    if ("range.min".Equals(childNode.Name))
                    {
                        XmlNode min = childNode.FirstChild;
                        // FirstChild is the element's text node, parsed with the stored culture;
                        // under a culture with comma decimals "1,5" reads as 1.5.
                        this.m_minNumber = Convert.ToDouble(min.Value, this.m_cultureInfo);
                    }
                    else if ("range.max".Equals(childNode.Name))
                    {
                        XmlNode max = childNode.FirstChild;
                        this.m_maxNumber = Convert.ToDouble(max.Value, this.m_cultureInfo);
                        // Sets the switch shared with index.decimal.
                        this.m_isCheckNumber = true;
                    }
                    else if ("character.check".Equals(childNode.Name))
                    {
                        XmlNode checkString = childNode;
                        // Shares m_numberCheckData with the decimal section.
                        this.m_numberCheckData = createIndexStringCheckData(checkString);
                    }
                }
            }
        }

        /// <summary>
        /// 規格ファイルから10進数規格チェックデータを作成する
        /// </summary>
        /// <param name="i_xmlNode">XML要素</param>
        private void createDecimalCheckData(IXPathNavigable i_xmlNode)
        {
            XmlNode node = i_xmlNode as XmlNode;
            if (node != null)
            {
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    if ("range.min".Equals(childNode.Name))
                    {
                        XmlNode min = childNode.FirstChild;
                        // Decimal bounds are parsed apart from the double bounds so they keep
                        // decimal precision; text outside the decimal range makes Convert throw an
                        // OverflowException.
                        this.m_minDecimal = Convert.ToDecimal(min.Value, this.m_cultureInfo);
                    }
                    else if ("range.max".Equals(childNode.Name))
                    {
                        XmlNode max = childNode.FirstChild;
                        this.m_maxDecimal = Convert.ToDecimal(max.Value, this.m_cultureInfo);
                        // Same switch as index.number: either section's range.max enables range
                        // checks for all three numeric formats.
                        this.m_isCheckNumber = true;
                    }
                    else if ("character.check".Equals(childNode.Name))
                    {
                        XmlNode checkString = childNode;
                        // Overwrites any check data taken from index.number, since this method
                        // runs after createNumberCheckData.
                        this.m_numberCheckData = createIndexStringCheckData(checkString);
                    }
                }
            }
        }

        /// <summary>
        /// 規格ファイルから日付規格チェックデータを作成する
        /// </summary>
        /// <param name="i_xmlNode">XML要素</param>
        private void createDateCheckData(IXPathNavigable i_xmlNode)
        {
            XmlNode node = i_xmlNode as XmlNode;
            if (node != null)
            {
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    if ("range.min".Equals(childNode.Name))
                    {
                        XmlNode min = childNode.FirstChild;
                        // Any time of day given here is dropped during the check, which widens the
                        // bound to the start of its day.
                        this.m_minDate = Convert.ToDateTime(min.Value, this.m_cultureInfo);
                    }
                    else if ("range.max".Equals(childNode.Name))
                    {
                        XmlNode max = childNode.FirstChild;
                        this.m_maxDate = Convert.ToDateTime(max.Value, this.m_cultureInfo);
                        // As with numbers, only range.max switches date checking on.
                        this.m_isCheckDateTime = true;
                    }
                    else if ("character.check".Equals(childNode.Name))
                    {
                        XmlNode checkString = childNode;
                        this.m_dateCheckData = createIndexStringCheckData(checkString);
                    }
                }
            }
        }

        /// <summary>
        /// 規格ファイルから選択リスト規格チェックデータを作成する
        /// </summary>
        /// <param name="i_xmlNode">XML要素</param>
        private void createChoiceCheckData(IXPathNavigable i_xmlNode)
        {
            XmlNode node = i_xmlNode as XmlNode;
            if (node != null)
            {
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    if ("other.tolerate".Equals(childNode.Name))
                    {
                        XmlNode min = childNode.FirstChild;
                        // Convert.ToBoolean accepts only true or false text, case-insensitive with
                        // surrounding whitespace allowed: "false" turns the choice check on,
                        // "true" turns it off, and any other text throws a FormatException.
                        this.m_isCheckChoice = !Convert.ToBoolean(min.Value, this.m_cultureInfo);
                    }
                }
            }
        }
        #endregion

        #region 規格使用判定メソッド

        /// <summary>
        /// ドキュメントの属性規格判定
        /// </summary>
        /// <param name="extendProperties">ドキュメントの属性</param>
        public void canUseExtendProperty(IList<CDtItemProperty> extendProperties)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("canUseExtendProperty"));
                // A null list is logged as a warning and treated as nothing to check; an empty
                // list loops zero times.
                if (extendProperties == null)
                {
                    this.m_logger.LogWarning("Error!! Param extendProperties null");
                    return;
                }
                // Checking stops at the first failing property: each canUse method reports a
                // failure by throwing, which leaves this loop and reaches the caller after the
                // finally block logs the end.
                foreach (CDtItemProperty itemProperty in extendProperties)
                {
                    // Formats other than string, DateTime, double, int and decimal pass without
                    // any check, as do string properties whose TextType is neither String nor
                    // Text.
                    if (itemProperty.Format == typeof(string))
                    {
                        // A non-empty choice list takes precedence over TextType, so a property
                        // with choices is checked only against the list, with no length or
                        // character check.
                        if ((null != itemProperty.ChoiceItems) && (0 != itemProperty.ChoiceItems.Count))
                        {
                            // 選択リストの場合
                            this.canUseChoice(itemProperty);
                        }
                        else if (itemProperty.TextType == DtTextType.String)
                        {
                            // 文字列の場合
                            this.canUseString(itemProperty, this.m_maxLength, this.m_isCheckLength, this.m_stringCheckData);
                        }
                        else if (itemProperty.TextType == DtTextType.Text)
                        {
                            // テキスト入力の場合
                            this.canUseString(itemProperty, this.m_maxAreaLength, true, this.m_stringAreaCheckData);
                        }
                    }
                    else if (itemProperty.Format == typeof(DateTime))
                    {
                        // 日付の場合
                        this.canUseDateTime(itemProperty);
                    }
                    else if (itemProperty.Format == typeof(double))
                    {
                        // doubleを数値としてチェックする場合
                        this.canUseDoubleNumber(itemProperty);
                    }
                    else if (itemProperty.Format == typeof(int))
                    {
                        // int数値の場合
                        this.canUseInt32Number(itemProperty);
                    }
                    else if (itemProperty.Format == typeof(decimal))
                    {
                        // decimalを数値としてチェックする場合
                        this.canUseDecimalNumber(itemProperty);
                    }
                }
            }
            finally
            {
                // Runs whether the loop finished or a check threw.
                this.m_logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("canUseExtendProperty"));
            }
        }

        /// <summary>
        /// 文字列の使用可否判定
        /// </summary>
        /// <param name="i_itemProperty">属性情報クラス</param>
        /// <param name="i_maxLength">文字の最大長</param>
        /// <param name="i_isChecked">文字チェックの有無（true:チェックする false:チェックしない）</param>
        /// <param name="i_checkData">文字規格チェックデータクラス</param>
        private void canUseString(CDtItemProperty i_itemProperty, int i_maxLength, bool i_isChecked, CDtStringCheckData i_checkData)
        {
            // A null value passes every rule.
            if (i_itemProperty.Value == null)
            {
                return;
            }

            // With no loaded length rule and no property limit, neither the length test nor the
            // character check runs; text-area calls pass true here, so they always continue.
            if (!i_isChecked && i_itemProperty.MaxLength == 0)
            {
                return;
            }

            string str = i_itemProperty.Value as string;
            int maxLen = i_maxLength;
            // A non-zero property MaxLength overrides the rule limit in either direction: rule 100
            // and property 20 give 20, rule 20 and property 100 give 100.
            if (i_itemProperty.MaxLength != 0)
            {
                maxLen = i_itemProperty.MaxLength;
            }

            // Newlines are replaced before measuring, so the length counts the code string: with
            // code "X", "ab\r\ncd" (6 characters) becomes "abXcd" (5); the character lists then
            // see the replaced text too.
            str = CDtIndexPropertyRules.replaceNewLine(str, i_checkData);

            // A maxLen of 0 means no length limit, leaving only the character check.
            if (maxLen != 0 && maxLen < str.Length)
            {
                // The message carries the string after newline replacement, not the original
                // value.
                throw new CDtTextRangeOverException(string.Format(this.m_cultureInfo, "The length of this value is over the max length. value:{0}", str));
            }

            // 文字チェック
            this.checkUseCharOrString(i_checkData, str);
        }

        /// <summary>
        /// 改行をエスケープする
        /// </summary>
        /// <param name="i_checkString">チェック対象の文字列</param>
        /// <param name="i_checkData">チェックデータ</param>
        /// <returns>エスケープ後の文字列</returns>
        private static string replaceNewLine(string i_checkString, CDtStringCheckData i_checkData)
        {
            // CR LF comes first in the pattern, so a Windows line break becomes one code string
            // rather than two: with code "|", "a\r\nb\rc" becomes "a|b|c"; without a code string
            // the text is returned unchanged.
            if (!string.IsNullOrEmpty(i_checkData.CodeCheckString))
            {
                return Regex.Replace(i_checkString, @"\r\n|\r|\n", i_checkData.CodeCheckString);
            }
            return i_checkString;
        }

        /// <summary>
        /// doubleで表されたの使用可否判定
        /// </summary>
        /// <param name="i_itemProperty">属性情報クラス</param>
        private void canUseDoubleNumber(CDtItemProperty i_itemProperty)
        {
            if (i_itemProperty.Value == null)
            {
                return;
            }

            // Without a loaded range, the value is checked only when the property supplies both
            // MinValue and MaxValue; with a loaded range, either property bound alone overrides
            // the matching loaded one.
            if (!this.m_isCheckNumber)
            {
                if (i_itemProperty.MinValue == null || i_itemProperty.MaxValue == null)
                {
                    return;
                }
            }

            // Value and property bounds are converted with the stored culture; text that does not
            // parse throws before any range test.
            double value = Convert.ToDouble(i_itemProperty.Value, this.m_cultureInfo);
            double min = this.m_minNumber;
            double max = this.m_maxNumber;

            if (i_itemProperty.MinValue != null)
            {
                min = Convert.ToDouble(i_itemProperty.MinValue, this.m_cultureInfo);
            }

            if (i_itemProperty.MaxValue != null)
            {
                max = Convert.ToDouble(i_itemProperty.MaxValue, this.m_cultureInfo);
            }

            // Both bounds are inclusive: with min 0 and max 10, 10 passes and 10.01 fails; NaN
            // fails both comparisons and so always throws.
            if (min <= value && value <= max)
            {
                return;
            }
            else
            {
                // The exception carries the bounds actually used, after any property override.
                throw new CDtNumberRangeOverException(string.Format(this.m_cultureInfo, "Number outside lange error value:{0}", value.ToString(this.m_cultureInfo)))
                {
                    MinNumber = min,
                    MaxNumber = max,
                };
            }
        }

        /// <summary>
        /// int32で表された数値の使用可否判定
        /// </summary>
        /// <param name="i_itemProperty">属性情報クラス</param>
        private void canUseInt32Number(CDtItemProperty i_itemProperty)
        {
            if (i_itemProperty.Value == null)
            {
                return;
            }

            // Same gate as the double check: the shared range switch, or both property bounds
            // present.
            if (!this.m_isCheckNumber)
            {
                if (i_itemProperty.MinValue == null || i_itemProperty.MaxValue == null)
                {
                    return;
                }
            }

            int value = Convert.ToInt32(i_itemProperty.Value, this.m_cultureInfo);
            // The double bounds from index.number are rounded to the nearest integer with halves
            // to even, so a range.max of 9.5 gives 10 and 10.5 also gives 10; bounds beyond the
            // Int32 range throw an OverflowException.
            int min = Convert.ToInt32(this.m_minNumber);
            int max = Convert.ToInt32(this.m_maxNumber);

            if (i_itemProperty.MinValue != null)
            {
                min = Convert.ToInt32(i_itemProperty.MinValue, this.m_cultureInfo);
            }

            if (i_itemProperty.MaxValue != null)
            {
                max = Convert.ToInt32(i_itemProperty.MaxValue, this.m_cultureInfo);
            }

            // Both bounds are inclusive, as in the double check.
            if (min <= value && value <= max)
            {
                return;
            }
            else
            {
                throw new CDtNumberRangeOverException(string.Format(this.m_cultureInfo, "Number outside lange error value:{0}", value.ToString(this.m_cultureInfo)))
                {
                    MinNumber = min,
                    MaxNumber = max,
                };
            }
        }

        /// <summary>
        /// 10進数で表された数値の使用可否判定
        /// </summary>
        /// <param name="i_itemProperty">属性情報クラス</param>
        private void canUseDecimalNumber(CDtItemProperty i_itemProperty)
        {
            if (i_itemProperty.Value == null)
            {
                return;
            }

            // Same gate as the other numeric checks, using the shared range switch.
            if (!this.m_isCheckNumber)
            {
                if (i_itemProperty.MinValue == null || i_itemProperty.MaxValue == null)
                {
                    return;
                }
            }

            decimal num = Convert.ToDecimal(i_itemProperty.Value, this.m_cultureInfo);
            // Decimal bounds come from index.decimal, not from the double bounds used by the int
            // and double checks.
            decimal min = Convert.ToDecimal(this.m_minDecimal);
            decimal max = Convert.ToDecimal(this.m_maxDecimal);

            if (i_itemProperty.MinValue != null)
            {
                min = Convert.ToDecimal(i_itemProperty.MinValue, this.m_cultureInfo);
            }

            if (i_itemProperty.MaxValue != null)
            {
                max = Convert.ToDecimal(i_itemProperty.MaxValue, this.m_cultureInfo);
            }

            // After the inclusive range test, the digits of the absolute value are counted against
            // the property's MaxLength, taken as total digits, and DecimalCount, taken as fraction
            // digits.
            if (min <= num && num <= max)
            {
                char[] zeroArray = { '0' };
                // Example: -123.450 gives integerNum 123 and decimalNum 0.450; the sign is dropped
                // before counting.
                decimal integerNum = Math.Truncate(Math.Abs(num));
                decimal decimalNum = Math.Abs(num) - integerNum;

                // Integer digits allowed: MaxLength 5 with DecimalCount 2 leaves 3; checked makes
                // an overflowing subtraction throw an OverflowException instead of wrapping.
                int intMaxLength = checked(i_itemProperty.MaxLength - i_itemProperty.DecimalCount);
                // A zero integer part still prints as "0", one character, so when no integer
                // digits are allowed the limit is raised to 1 and values such as 0.25 can pass.
                if (0 == intMaxLength && decimal.Zero == integerNum)
                {
                    intMaxLength = 1;
                }

                // Example: MaxLength 5, DecimalCount 2 and 1234.5 give "1234", 4 characters
                // against a limit of 3, so it throws.
                if (integerNum.ToString(System.Globalization.CultureInfo.InvariantCulture).Length > intMaxLength)
                {
                    throw new CDtNumberDigitOverException(string.Format(this.m_cultureInfo, "Decimal outside digit error:{0}", num.ToString(this.m_cultureInfo)))
                    {
                        Int32Count = intMaxLength,
                        DecimalCount = i_itemProperty.DecimalCount,
                    };
                }

                // The fraction prints with its leading "0." and trailing zeros trimmed: 0.450
                // gives "0.45", a zero fraction with scale such as 0.00 gives "0.", and a plain 0
                // gives an empty string.
                string decimalNumber = decimalNum.ToString(System.Globalization.CultureInfo.InvariantCulture).TrimEnd(zeroArray);

                // -0.を考慮しピリオド分も足しておく
                int decimalMaxLength = checked(i_itemProperty.DecimalCount + 2);
                // With DecimalCount 2 the allowed length is 4, so "0.45" passes and "0.455"
                // throws.
                if (decimalNumber.Length > decimalMaxLength)
                {
                    throw new CDtNumberDigitOverException(string.Format(this.m_cultureInfo, "Decimal outside digit error:{0}", num.ToString(this.m_cultureInfo)))
                    {
                        Int32Count = intMaxLength,
                        DecimalCount = i_itemProperty.DecimalCount,
                    };
                }
            }
            else
            {
                // Reached only when the value lies outside the inclusive range; the exception
                // carries the bounds after any property override.
                throw new CDtNumberRangeOverException(string.Format(this.m_cultureInfo, "Decimal outside lange error value:{0}", num.ToString(this.m_cultureInfo)))
                {
                    MinNumber = min,
                    MaxNumber = max,
                };
            }
        }

        /// <summary>
        /// 日付の使用可否判定
        /// </summary>
        /// <param name="i_itemProperty">属性情報クラス</param>
        private void canUseDateTime(CDtItemProperty i_itemProperty)
        {
            if (i_itemProperty.Value == null)
            {
                return;
            }

            // Same gate as the numeric checks, using the date switch set by range.max under
            // index.date.
            if (!this.m_isCheckDateTime)
            {
                if (i_itemProperty.MinValue == null || i_itemProperty.MaxValue == null)
                {
                    return;
                }
            }

            // The value is parsed with the stored culture; a DateTime value keeps its Kind, which
            // decides how ToLocalTime treats it below.
            DateTime dt = Convert.ToDateTime(i_itemProperty.Value, this.m_cultureInfo);
            DateTime min = this.m_minDate;
            DateTime max = this.m_maxDate;

            if (i_itemProperty.MinValue != null)
            {
                min = Convert.ToDateTime(i_itemProperty.MinValue, this.m_cultureInfo);
            }

            if (i_itemProperty.MaxValue != null)
            {
                max = Convert.ToDateTime(i_itemProperty.MaxValue, this.m_cultureInfo);
            }

            // Bounds are widened to whole days: the minimum starts at 00:00:00 and the maximum
            // ends at 23:59:59 of its day, so a maximum given as noon still admits later times
            // that day, while a time past 23:59:59 within the last second falls outside.
            min = new DateTime(min.Year, min.Month, min.Day, 0, 0, 0, DateTimeKind.Utc);
            max = new DateTime(max.Year, max.Month, max.Day, 23, 59, 59, DateTimeKind.Utc);

            // The value is converted to local time first (Utc and Unspecified values are shifted
            // by the local offset, Local ones are kept), and DateTime.CompareTo compares ticks
            // only, ignoring Kind, so the day bounds are matched against local clock time.
            if ((0 < min.CompareTo(dt.ToLocalTime())) || (max.CompareTo(dt.ToLocalTime()) < 0))
            {
                // The exception carries the widened day bounds, not the values as loaded.
                throw new CDtDateTimeRangeOverException(string.Format(this.m_cultureInfo, "datetime outside lange error value:{0}", dt.ToString(this.m_cultureInfo)))
                {
                    MinDateTime = min,
                    MaxDateTime = max,
                };
            }
        }

        /// <summary>
        /// 選択リストの使用可否判定
        /// </summary>
        /// <param name="i_itemProperty">属性情報クラス</param>
        private void canUseChoice(CDtItemProperty i_itemProperty)
        {
            if (i_itemProperty.Value == null)
            {
                return;
            }

            // 選択リストのチェック対象かどうか
            if (!this.m_isCheckChoice)
            {
                return;
            }

            // An empty string passes even when the list lacks it; any other value must be found by
            // the list's own Contains.
            string value = i_itemProperty.Value as string;
            if (!string.IsNullOrEmpty(value) && !i_itemProperty.ChoiceItems.Contains(value))
            {
                // The rejected value itself is passed, and the exception keeps it as
                // InvalidChoice.
                throw new CDtInvalidChoiceException(value);
            }
        }

        /// <summary>
        /// 文字の使用可否判定
        /// </summary>
        /// <param name="i_checkData">チェックするデータ</param>
        /// <param name="i_str">チェックするデータ</param>
        private void checkUseCharOrString(CDtStringCheckData i_checkData, string i_str)
        {
            // A null check data object skips every character rule; the objects built by this class
            // are never null.
            if (i_checkData == null)
            {
                return;
            }

            // The five lists are tried in a fixed order (part, prefix, suffix, continued, perfect)
            // and the first category that matches decides: in accept mode the value passes at
            // once, in reject mode that category's exception is thrown; a value matching no list
            // passes in both modes.
            if (this.containsRestrictPartData(i_checkData, i_str))
            {
                if (i_checkData.CheckMode)
                {
                    return;
                }

                // The message lists the configured part strings joined by spaces, leaving out
                // single control characters, while the match itself was made against
                // PartCheckStringsAll.
                string midRestrict = CDtIndexPropertyRules.createRestrictData(i_checkData.PartCheckStrings, " ");
                throw new CDtInvalidPartStringException(midRestrict);
            }

            if (this.containsRestrictPrefixData(i_checkData, i_str))
            {
                if (i_checkData.CheckMode)
                {
                    return;
                }

                string forwardRestrict = CDtIndexPropertyRules.createRestrictData(i_checkData.PreCheckStrings, " ");
                throw new CDtInvalidPrefixStringException(forwardRestrict);
            }

            if (this.containsRestrictSuffixData(i_checkData, i_str))
            {
                if (i_checkData.CheckMode)
                {
                    return;
                }

                string backRestrict = CDtIndexPropertyRules.createRestrictData(i_checkData.PostCheckStrings, " ");
                throw new CDtInvalidPostfixStringException(backRestrict);
            }

            if (this.containsRestrictContData(i_checkData, i_str))
            {
                if (i_checkData.CheckMode)
                {
                    return;
                }
                string contRestrict = CDtIndexPropertyRules.createRestrictData(i_checkData.ContCheckStrings, " ");
                throw new CDtInvalidContinuedStringException(contRestrict);
            }

            if (this.containsRestrictPerfData(i_checkData, i_str))
            {
                if (i_checkData.CheckMode)
                {
                    return;
                }
                string perfRestrict = CDtIndexPropertyRules.createRestrictData(i_checkData.PerfCheckStrings, " ");
                // Perfect matches come last, so a value that also contains a part string is
                // reported as a part violation instead.
                throw new CDtInvalidPerfectStringException(perfRestrict);
            }
        }

        /// <summary>
        /// 部分文字に不正データが含まれるか判定
        /// </summary>
        /// <param name="i_checkData">チェックデータクラス</param>
        /// <param name="i_str">チェックセクション</param>
        /// <returns>true:含む false:含まない</returns>
        private bool containsRestrictPartData(CDtStringCheckData i_checkData, string i_str)
        {
            // Substring test: when case is ignored both sides are lower-cased with the stored
            // culture, then an ordinal Contains is used; an empty entry matches every value.
            string str = i_str;
            if (this.m_ignoreCase)
            {
                str = i_str.ToLower(this.m_cultureInfo);
            }

            foreach (string restrictPart in i_checkData.PartCheckStringsAll)
            {
                string part = restrictPart;
                if (this.m_ignoreCase)
                {
                    part = restrictPart.ToLower(this.m_cultureInfo);
                }
                // Example: the entry "tmp" matches "my_tmp_file".
                if (str.Contains(part))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 前方一致文字に不正データが含まれるか
        /// </summary>
        /// <param name="i_checkData">チェックデータクラス</param>
        /// <param name="i_str">チェックセクション</param>
        /// <returns>true:含む false:含まない</returns>
        private bool containsRestrictPrefixData(CDtStringCheckData i_checkData, string i_str)
        {
            // Ordinal comparison, case-insensitive only when ignore case is set: the entry "A"
            // matches "abc" only in that mode.
            StringComparison comp = this.m_ignoreCase.Equals(true) ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            foreach (string restrict in i_checkData.PreCheckStringsAll)
            {
                if (i_str.StartsWith(restrict, comp))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 後方一致文字に不正データが含まれるか
        /// </summary>
        /// <param name="i_checkData">チェックデータクラス</param>
        /// <param name="i_str">チェックセクション</param>
        /// <returns>true:含む false:含まない</returns>
        private bool containsRestrictSuffixData(CDtStringCheckData i_checkData, string i_str)
        {
            // Same comparison rule as the prefix check, applied with EndsWith.
            StringComparison comp = this.m_ignoreCase.Equals(true) ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            foreach (string restrict in i_checkData.PostCheckStringsAll)
            {
                if (i_str.EndsWith(restrict, comp))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 連続文字に不正データが含まれるか
        /// </summary>
        /// <param name="i_checkData">チェックデータクラス</param>
        /// <param name="i_str">チェックセクション</param>
        /// <returns>true:含む false:含まない</returns>
        private bool containsRestrictContData(CDtStringCheckData i_checkData, string i_str)
        {
            string str = i_str;
            // An empty value never counts as a continued run, even though trimming it would give
            // an empty string.
            if (string.IsNullOrEmpty(i_str))
            {
                return false;
            }

            if (this.m_ignoreCase)
            {
                str = i_str.ToLower(this.m_cultureInfo);
            }

            foreach (string restrict in i_checkData.ContCheckStringsAll)
            {
                string check = restrict;
                if (this.m_ignoreCase)
                {
                    check = restrict.ToLower(this.m_cultureInfo);
                }

                // Trim strips the entry's characters from both ends, so an empty result means the
                // value consists only of those characters: entry "-_" and value "--_-" trims to ""
                // and matches, while "-a-" leaves "a" and does not.
                if (string.IsNullOrEmpty(str.Trim(check.ToCharArray())))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 完全一致文字に不正データが含まれるか
        /// </summary>
        /// <param name="i_checkData">チェックデータクラス</param>
        /// <param name="i_str">チェックセクション</param>
        /// <returns>true:含む false:含まない</returns>
        private bool containsRestrictPerfData(CDtStringCheckData i_checkData, string i_str)
        {
            StringComparison comp = this.m_ignoreCase.Equals(true) ? System.StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            foreach (string restrict in i_checkData.PerfCheckStringsAll)
            {
                // Whole-string equality under the chosen comparison; string.Compare returns 0 only
                // for equal strings.
                if (string.Compare(restrict, i_str, comp) == 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// エラー部分を取得
        /// </summary>
        /// <param name="i_checkStrings">チェックデータクラス</param>
        /// <param name="i_separator">セパレータ</param>
        /// <returns>エラー部分</returns>
        private static string createRestrictData(Collection<string> i_checkStrings, string i_separator)
        {
            string errorStrings = string.Empty;

            foreach (string str in i_checkStrings)
            {
                // Single-character control entries, such as the NUL produced from the entity, are
                // left out of the message; entries "a", a lone NUL and "b" give "a b".
                if (str.Length == 1 && char.IsControl(Convert.ToChar(str, System.Threading.Thread.CurrentThread.CurrentCulture)))
                {
                    continue;
                }

                // The separator goes only between kept entries, so none leads or trails; an empty
                // or all-control collection yields an empty string.
                if (string.IsNullOrEmpty(errorStrings))
                {
                    errorStrings += str;
                }
                else
                {
                    errorStrings += (i_separator + str);
                }
            }

            return errorStrings;
        }
        #endregion

        #region 公開メソッド

        /// <summary>
        /// 文字規格チェックデータを作成する
        /// </summary>
        /// <param name="i_xmlNode">XML要素</param>
        public void LoadRestrictXmlFile(IXPathNavigable i_xmlNode)
        {
            // A null or non-XmlNode argument changes nothing. Fields are not reset first, so a
            // second load overlays the first: sections it omits keep their earlier values and
            // switches already on stay on.
            XmlNode node = i_xmlNode as XmlNode;
            if (node != null)
            {
                XmlNode stringXmlNode = null;
                XmlNode areaXmlNode = null;
                XmlNode numberXmlNode = null;
                XmlNode dateXmlNode = null;
                XmlNode choiceXmlNode = null;
                XmlNode decimalXmlNode = null;
                // For each section the last matching child wins. index.string is used only with
                // at least one child node; otherwise the string rules keep their current values.
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    if ("index.string".Equals(childNode.Name))
                    {
                        if (0 < childNode.ChildNodes.Count)
                        {
                            stringXmlNode = childNode;
                        }
                    }
                    else if ("index.string.area".Equals(childNode.Name))
                    {
                        areaXmlNode = childNode;
                    }
                    else if ("index.number".Equals(childNode.Name))
                    {
                        numberXmlNode = childNode;
                    }
                    else if ("index.decimal".Equals(childNode.Name))
                    {
                        decimalXmlNode = childNode;
                    }
                    else if ("index.date".Equals(childNode.Name))
                    {
                        dateXmlNode = childNode;
                    }
                    else if ("index.choice".Equals(childNode.Name))
                    {
                        choiceXmlNode = childNode;
                    }
                }

                // Absent sections pass null, which each create method ignores; the order matters
                // because the number and decimal sections share check data and the range switch,
                // so the decimal section's character.check wins.
                this.createStringCheckData(stringXmlNode);
                this.createStringAreaCheckData(areaXmlNode);
                this.createNumberCheckData(numberXmlNode);
                this.createDecimalCheckData(decimalXmlNode);
                this.createDateCheckData(dateXmlNode);
                this.createChoiceCheckData(choiceXmlNode);
            }
        }
        #endregion
    }
}
