/*
 * Holds an integer Start/End pair for header and footer ranges. It converts to XML elements and
 * back through CDtXmlSerializer, skipping data whose major version is newer than its own. Ordering
 * looks only at Start, through CompareTo and the < and > operators, while == and Equals compare
 * both ends. IsContains tests a position against both ends inclusively.
 */
using System;
using System.Globalization;
using System.Xml;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// ヘッダ フッタの範囲を保持するクラスです。
    /// </summary>
    [Serializable]
    public class CDtHeaderFooterRange : IDtXmlSerializable, IComparable<CDtHeaderFooterRange>
    {
        #region [Constant Definitions(Private)]

        // バージョン情報
        private const string VERSION = @"1.0";

        // XML用文字定数
        private const string XML_ELEMENTNAME_VERSION = @"Version";
        /// <summary>
        /// Element names written by SerializeXml and read by DeserializeXml. Changing one breaks
        /// reading of data written earlier.
        /// </summary>
        private const string XML_ELEMENTNAME_START = @"Start";
        private const string XML_ELEMENTNAME_END = @"End";

        #endregion

        #region [Properties]

        /// <summary>
        /// Gets or sets 範囲の開始
        /// </summary>
        public int Start { get; set; }

        /// <summary>
        /// Gets or sets 範囲の終了
        /// </summary>
        public int End { get; set; }

        #endregion

        #region [Constructors]

        /// <summary>
        /// デフォルト コンストラクタです。
        /// </summary>
        public CDtHeaderFooterRange()
        {
            // Leaves Start and End at 0, so a default instance is the one-position range (0, 0).
            try
            {
            }
            finally
            {
            }
        }

        /// <summary>
        /// 引数付きコンストラクタです。
        /// </summary>
        /// <param name="i_start">範囲の開始</param>
        /// <param name="i_end">範囲の終了</param>
        public CDtHeaderFooterRange(int i_start, int i_end)
        {
            // The arguments are not checked against each other, so Start may be greater than End.
            try
            {
                this.Start = i_start;
                this.End = i_end;
            }
            finally
            {
            }
        }

        #endregion

        #region [Methods(Serializable)]

        /// <summary>
        /// Xmlにシリアライズする。
        /// </summary>
        /// <returns>XML文字列</returns>
        public string SerializeXml()
        {
            string retVal = string.Empty;
            try
            {
                // Concatenates the three fragments that ToXml returns, in the order Version,
                // Start, End, without adding an enclosing element.
                retVal += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_VERSION, VERSION);
                retVal += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_START, this.Start);
                retVal += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_END, this.End);
            }
            finally
            {
            }
            return retVal;
        }

        /// <summary>
        /// XmlからDeserializeする。
        /// </summary>
        /// <param name="i_element">エレメントノード</param>
        public void DeserializeXml(XmlNode i_element)
        {
            try
            {
                // Data without a Version element is ignored entirely, and Start and End keep their
                // current values.
                object value = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_VERSION);
                if (value != null)
                {
                    // バージョンの読み込み
                    System.Version fileVersion = new System.Version((string)value);
                    // Only major versions are compared. File version "1.5" is still read, while
                    // "2.0" is skipped and the instance is left unchanged. A version string that
                    // System.Version cannot parse throws.
                    System.Version currentVersion = new System.Version(VERSION);

                    // システムのメジャーバージョンとファイルのバージョンをチェック
                    if (fileVersion.Major <= currentVersion.Major)
                    {
                        // 範囲の開始
                        value = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_START);
                        // A missing Start element keeps the current value. A present value must
                        // unbox to int, or the cast throws.
                        if (value != null)
                        {
                            this.Start = (int)value;
                        }
                        // 範囲の終了
                        value = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_END);
                        if (value != null)
                        {
                            this.End = (int)value;
                        }
                    }
                }
            }
            finally
            {
            }
        }

        #endregion

        #region [Methods(IComparable)]

        /// <summary>並べ替えのため、インスタンスを比較します。</summary>
        /// <param name="other">調査対象</param>
        /// <returns>
        /// -1 このインスタンスのほうが小さい。
        ///  0 等しい
        ///  1 このインスタンスのほうが大きい。
        /// </returns>
        public int CompareTo(CDtHeaderFooterRange other)
        {
            int retValue = -1;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", other);

                // Casting to object makes this a reference null check rather than a call to the
                // overloaded == operator.
                if ((object)other != null)
                {
                    // Only Start is compared, so (3, 5) and (3, 9) rank as equal here even though
                    // Equals calls them different. For 3 against 7 the result is -4. Values far
                    // apart, such as int.MinValue against 1, wrap around in an unchecked context
                    // and give the wrong sign.
                    retValue = this.Start - other.Start;
                }
                else
                {
                    // A null argument ranks every instance as greater, which places null before
                    // all ranges.
                    retValue = 1;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Return = {0}", retValue);
            }
            return retValue;
        }
        #endregion

        /// <summary>
        /// 左辺プロパティを右辺プロパティが等しいかを比較する。
        /// </summary>
        /// <param name="left">左辺プロパティ</param>
        /// <param name="right">右辺プロパティ</param>
        /// <returns>
        /// true 等しい。
        /// false 等しくない。
        /// </returns>
        public static bool operator ==(CDtHeaderFooterRange left, CDtHeaderFooterRange right)
        {
            bool retValue = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", left, right);
                // Two nulls are equal, and null is never equal to an instance.
                if ((object)left == null)
                {
                    retValue = ((object)right == null);
                }
                else
                {
                    // Delegates to Equals, which compares both Start and End.
                    retValue = left.Equals(right);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Return = {0}", retValue);
            }
            return retValue;
        }

        /// <summary>
        /// 左辺プロパティを右辺プロパティが等しくないかを比較する。
        /// </summary>
        /// <param name="left">左辺プロパティ</param>
        /// <param name="right">右辺プロパティ</param>
        /// <returns>
        /// true 等しくない。
        /// false 等しい。
        /// </returns>
        public static bool operator !=(CDtHeaderFooterRange left, CDtHeaderFooterRange right)
        {
            bool retValue = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", left, right);

                retValue = !(left == right);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Return = {0}", retValue);
            }
            return retValue;
        }

        /// <summary>
        /// 左辺プロパティを右辺プロパティでの比較
        /// </summary>
        /// <param name="left">左辺プロパティ</param>
        /// <param name="right">右辺プロパティ</param>
        /// <returns>
        /// true 左辺 小さい
        /// false 左辺 小さくない
        /// </returns>
        public static bool operator <(CDtHeaderFooterRange left, CDtHeaderFooterRange right)
        {
            bool retValue = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", left, right);
                // null is less than any instance but not less than null, which agrees with
                // CompareTo placing null first.
                if ((object)left == null)
                {
                    if ((object)right == null)
                    {
                        retValue = false;
                    }
                    else
                    {
                        retValue = true;
                    }
                }
                else
                {
                    // With a null right side, CompareTo returns 1, so the result is false.
                    retValue = (left.CompareTo(right) < 0);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Return = {0}", retValue);
            }
            return retValue;
        }

        /// <summary>
        /// 左辺プロパティを右辺プロパティでの比較
        /// </summary>
        /// <param name="left">左辺プロパティ</param>
        /// <param name="right">右辺プロパティ</param>
        /// <returns>
        /// true 左辺 大きい
        /// false 左辺 大きくない
        /// </returns>
        public static bool operator >(CDtHeaderFooterRange left, CDtHeaderFooterRange right)
        {
            bool retValue = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", left, right);
                // null is never greater, while any instance is greater than null because CompareTo
                // returns 1.
                if ((object)left == null)
                {
                    retValue = false;
                }
                else
                {
                    retValue = (left.CompareTo(right) > 0);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Return = {0}", retValue);
            }
            return retValue;
        }

        /// <summary>
        /// 文字列化します。
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            string retVal = string.Empty;
            try
            {
                System.Text.StringBuilder str = new System.Text.StringBuilder();
                // Produces text such as "( Start: 3, End: 7 )", using the current culture for the
                // numbers.
                str.AppendFormat(CultureInfo.CurrentCulture, "( ");
                str.AppendFormat(CultureInfo.CurrentCulture, "Start: {0}", this.Start);
                str.AppendFormat(CultureInfo.CurrentCulture, ", End: {0}", this.End);
                str.AppendFormat(CultureInfo.CurrentCulture, " )");
                retVal = str.ToString();
            }
            catch (Exception)
            {
                retVal = string.Empty;
                throw;
            }
            return retVal;
        }

        #region [Methods]

        /// <summary>
        /// 指定したオブジェクトが現在のオブジェクトと等しいかどうかを判断します。
        /// </summary>
        /// <param name="obj">現在のオブジェクトと比較するオブジェクト</param>
        /// <returns>指定したオブジェクトが現在のオブジェクトと等しい場合は true を返し、それ以外の場合は false を返す</returns>
        public override bool Equals(object obj)
        {
            bool retVal = false;
            try
            {
                // The as cast accepts derived classes as well, and it yields null for null or for
                // any other type, which then gives false.
                var value = obj as CDtHeaderFooterRange;
                retVal = ((object)value != null);
                if (retVal) { retVal = this.Start.Equals(value.Start); }
                if (retVal) { retVal = this.End.Equals(value.End); }
            }
            finally
            {
            }
            return retVal;
        }

        /// <summary>
        /// 既定のハッシュ関数として機能します。
        /// </summary>
        /// <returns>現在の Object のハッシュ コード。</returns>
        public override int GetHashCode()
        {
            int retValue = 0;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                // int.GetHashCode returns the value itself, so (3, 7) hashes to 3 ^ 7 = 4, the
                // same as (7, 3). Any range with Start equal to End hashes to 0.
                retValue ^= this.Start.GetHashCode();
                retValue ^= this.End.GetHashCode();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Return = {0}", retValue);
            }
            return retValue;
        }

        #endregion

        /// <summary>
        /// ヘッダ フッタ範囲の クローン メソッド
        /// </summary>
        /// <returns>クローンオブジェクト</returns>
        public CDtHeaderFooterRange Clone()
        {
            CDtHeaderFooterRange retVal = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                // Both fields are value types, so the copy is fully independent of the original.
                retVal = new CDtHeaderFooterRange();
                retVal.Start = this.Start;
                retVal.End = this.End;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Return = {0}", retVal);
            }
            return retVal;
        }

        /// <summary>
        /// 引数の値がこの範囲に含まれているかどうか
        /// </summary>
        /// <param name="i_index">位置情報</param>
        /// <returns>true:含む false:含まない</returns>
        public bool IsContains(int i_index)
        {
            bool retVal = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_index);

                // Both ends are inclusive. For (3, 7), positions 3 and 7 are contained and 8 is
                // not. A range with Start greater than End contains nothing.
                if (this.Start <= i_index && i_index <= this.End)
                {
                    retVal = true;
                }
                else
                {
                    retVal = false;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Return = {0}", retVal);
            }
            return retVal;
        }
    }
}
