/*
 * Builds a tree of search criteria through chained calls and renders it as a bracketed text
 * expression. CDtSearchCondition keeps a root CDtSearchValueList and a cursor list. Begin opens a
 * child list under the cursor and moves into it, End moves back to the parent, And and Or append
 * operator strings, and Add checks an item property and appends a CDtSearchData. Each of these
 * looks at the last entry of the cursor list so that operands and operators alternate, and throws
 * InvalidOperationException on a misplaced call. Group-by and order-by settings are kept beside
 * the tree, and CDtSearchData turns one criterion into comparison text with a {target} prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Collections.ObjectModel;

namespace Selnevel.elroVo.Common.Data
{
    /// <summary>
    /// 検索条件を保持するクラスです。
    /// </summary>
    public class CDtSearchCondition
    {
        /// <summary>
        /// Operator tokens stored as plain strings in a value list. Any String entry counts as an
        /// operator in the position checks, and the value list's ToString pads it with spaces.
        /// </summary>
        public const String OR_OPERATOR_STRING = "OR";
        public const String AND_OPERATOR_STRING = "AND";

        /// <summary>
        /// Type handles for formats that skip the IComparable, string-operator and value-type
        /// checks in CheckData. An item whose Format is one of these three is accepted with any
        /// non-null value.
        /// </summary>
        private static Type s_numberFormatInfo = typeof(System.Globalization.NumberFormatInfo);
        private static Type s_dateTimeFormatInfo = typeof(System.Globalization.DateTimeFormatInfo);
        private static Type s_colorFormatInfo = typeof(System.Drawing.Color);

        /// <summary>
        /// Cursor into the tree: the list that And, Or, Add and Begin append to. It equals
        /// m_searchValueList only when every Begin has been matched by an End.
        /// </summary>
        private CDtSearchValueList m_currentSearchValueList;
        /// <summary>
        /// Root list. Its Parent is null, which is what stops End from moving above it.
        /// </summary>
        private CDtSearchValueList m_searchValueList;
        /// <summary>
        /// Created on the first AddGroupBy call, so it stays null while no group-by is set.
        /// </summary>
        private IList<CDtItemProperty> m_groupByItemPropertyList;
        private DtSortDirection m_groupByDirection;
        private CDtItemProperty m_orderByItemProperty;
        private DtSortDirection m_orderByDirection;

        /// <summary>
        /// 検索条件を指定します。
        /// </summary>
        public CDtSearchValueList SearchValueList
        {
            get
            {
                // Reading the finished tree while a Begin group is still open throws, so callers
                // must close every group first.
                if (m_currentSearchValueList != m_searchValueList)
                {
                    throw new InvalidOperationException(
                        "'Begin' and 'End' count is not illegal.");
                }
                return m_searchValueList;
            }
        }

        /// <summary>
        /// Unlike SearchValueList this never throws. It returns the innermost open group, or the
        /// root when none is open.
        /// </summary>
        public CDtSearchValueList CurrentSearchValueList
        {
            get
            {
                return m_currentSearchValueList;
            }
        }

        /// <summary>
        /// グループ化するアイテムプロパティを取得します。
        /// </summary>
        public CDtItemProperty GroupByItemProperty
        {
            get 
            {
                // Only the first added group-by property is returned. The result is null when
                // AddGroupBy was never called.
                if (m_groupByItemPropertyList != null
                    && m_groupByItemPropertyList.Count > 0)
                {
                    return m_groupByItemPropertyList[0];
                }
                return null;
            }
        }

        /// <summary>
        /// グループ化するアイテムプロパティのリストを取得します。
        /// </summary>
        public IList<CDtItemProperty> GroupByItemPropertyList
        {
            get { return m_groupByItemPropertyList; }
        }

        /// <summary>
        /// グループ化する際の並び順（指定された場合）を取得します。
        /// </summary>
        public DtSortDirection GroupByDirection
        {
            // One direction is shared by all group-by properties. It stays ASC unless the
            // two-argument AddGroupBy sets it, and the last such call wins.
            get { return m_groupByDirection; }
        }

        /// <summary>
        /// ソートするアイテムプロパティを取得します。
        /// </summary>
        public CDtItemProperty OrderByItemProperty
        {
            get { return m_orderByItemProperty; }
        }

        /// <summary>
        /// ソート時の並び順（指定された場合）を取得します。
        /// </summary>
        public DtSortDirection OrderByDirection
        {
            get { return m_orderByDirection; }
        }

        /// <summary>
        /// CDtSearchCondition のインスタンスを初期化します。
        /// </summary>
        public CDtSearchCondition()
        {
            // The root starts empty and without NOT, and the cursor points at it, so the first
            // call may be Add or Begin but not And, Or or End.
            m_searchValueList = new CDtSearchValueList(null, false);
            m_currentSearchValueList = m_searchValueList;
        }

        /// <summary>
        /// 検索文の開始を指定します。
        /// </summary>
        /// <param name="i_isNot">NOT演算フラグ。</param>
        /// <returns>自インスタンス</returns>
        public CDtSearchCondition Begin(Boolean i_isNot)
        {
            // A NOT group is rejected outright, so every list built here has IsNot false and
            // renders as a plain bracket.
            if (i_isNot)
            {
                throw new InvalidOperationException("not is illegal.");
            }

            // A group may open only at the start of the cursor list or right after an operator
            // string. For example Add(a).Begin() throws, while Add(a).And.Begin() is accepted.
            if (m_currentSearchValueList.Count != 0)
            {
                if (!(m_currentSearchValueList[m_currentSearchValueList.Count - 1] is String)
                    || m_currentSearchValueList[m_currentSearchValueList.Count - 1] is CDtSearchValueList)
                {
                    throw new InvalidOperationException("The position of 'Begin' is illegal.");
                }
            }
            // The new list records the cursor as its parent, is appended as an operand and becomes
            // the cursor, so later calls fill the group until End.
            CDtSearchValueList wkSearchValueList = new CDtSearchValueList(m_currentSearchValueList, i_isNot);
            m_currentSearchValueList.Add(wkSearchValueList);
            m_currentSearchValueList = wkSearchValueList;

            return this;
        }

        /// <summary>
        /// 検索文の開始を指定します。
        /// </summary>
        /// <returns>自インスタンス</returns>
        public CDtSearchCondition Begin()
        {
            return Begin(false);
        }

        /// <summary>
        /// AND演算子の挿入を行います。
        /// </summary>
        /// <returns>自インスタンス</returns>
        public CDtSearchCondition And
        {
            get
            {
                // An operator needs an operand before it. It is refused on an empty list and after
                // another operator, so "AND" and "OR" never stand first or twice in a row.
                if ((m_currentSearchValueList.Count == 0)
                    || m_currentSearchValueList[m_currentSearchValueList.Count - 1] is String)
                {
                    throw new InvalidOperationException("The position of 'And' is illegal.");
                }
                m_currentSearchValueList.Add(AND_OPERATOR_STRING);

                return this;
            }
        }

        /// <summary>
        /// OR演算子の挿入を行います。
        /// </summary>
        /// <returns>自インスタンス</returns>
        public CDtSearchCondition Or
        {
            get
            {
                if ((m_currentSearchValueList.Count == 0)
                    || m_currentSearchValueList[m_currentSearchValueList.Count - 1] is String)
                {
                    throw new InvalidOperationException("The position of 'Or' is illegal.");
                }
                m_currentSearchValueList.Add(OR_OPERATOR_STRING);

                return this;
            }
        }

        /// <summary>
        /// 検索文の終了を指定します。
        /// </summary>
        /// <returns>自インスタンス</returns>
        public CDtSearchCondition End
        {
            get
            {
                // End needs the open group to end with an operand and to have a parent. Calling it
                // on the root, on an empty group or just after And or Or throws.
                if ((m_currentSearchValueList.Count == 0)
                    || m_currentSearchValueList[m_currentSearchValueList.Count - 1] is String
                    || m_currentSearchValueList.Parent == null)
                {
                    throw new InvalidOperationException("The position of 'End' is illegal.");
                }
                // Moving back to the parent leaves the closed group in place as one operand of it,
                // so the next call is normally And, Or or another End.
                m_currentSearchValueList = m_currentSearchValueList.Parent;

                return this;
            }
        }

        /// <summary>
        /// 検索種別を指定します。
        /// </summary>
        public DtSearchItemTypeValue SearchItemType { get; set; }

        /// <summary>
        /// 照会をする際の演算子などの情報を保持するクラスの構造体を追加します。
        /// </summary>
        /// <param name="i_itemProperty">アイテムプロパティ。</param>
        /// <param name="i_searchOperator">検索時の演算子。</param>
        /// <returns>自インスタンス</returns>
        public CDtSearchCondition Add(CDtItemProperty i_itemProperty, DtSearchOperator i_searchOperator)
        {
            // The property's own Value becomes the search value. A null property passes null here,
            // and the four-argument overload then throws.
            this.Add(i_itemProperty,
                     i_itemProperty == null ? null : i_itemProperty.Value,
                     i_searchOperator);

            return this;
        }

        /// <summary>
        /// 照会をする際の演算子などの情報を保持するクラスの構造体を追加します。
        /// </summary>
        /// <param name="i_itemProperty">アイテムプロパティ。</param>
        /// <param name="i_searchOperator">検索時の演算子。</param>
        /// <param name="i_includeTimeValue">検索時に日付の情報に時間の情報を含めるかの判定フラグ。</param>
        /// <returns>自インスタンス</returns>
        public CDtSearchCondition Add(CDtItemProperty i_itemProperty, DtSearchOperator i_searchOperator, bool i_includeTimeValue)
        {
            this.Add(i_itemProperty,
                     i_itemProperty == null ? null : i_itemProperty.Value,
                     i_searchOperator,
                     i_includeTimeValue);

            return this;
        }

        /// <summary>
        /// 照会をする際の演算子などの情報を保持するクラスの構造体を追加します。
        /// </summary>
        /// <param name="i_itemProperty">アイテムプロパティ。</param>
        /// <param name="i_value">実際の値。</param>
        /// <param name="i_searchOperator">検索時の演算子。</param>
        /// <returns>自インスタンス</returns>
        public CDtSearchCondition Add(CDtItemProperty i_itemProperty, Object i_value, DtSearchOperator i_searchOperator)
        {
            // Time is not included in date comparisons unless the caller asks for it through the
            // other overload.
            this.Add(i_itemProperty, i_value, i_searchOperator, false);
            return this;
        }

        /// <summary>
        /// 照会をする際の演算子などの情報を保持するクラスの構造体を追加します。
        /// </summary>
        /// <param name="i_itemProperty">アイテムプロパティ。</param>
        /// <param name="i_value">実際の値。</param>
        /// <param name="i_searchOperator">検索時の演算子。</param>
        /// <param name="i_includeTimeValue">検索時に日付の情報に時間の情報を含めるかの判定フラグ。</param>
        /// <returns>自インスタンス</returns>
        public CDtSearchCondition Add(CDtItemProperty i_itemProperty, Object i_value, DtSearchOperator i_searchOperator, bool i_includeTimeValue)
        {
            // 検索値のチェックに使うため、値を設定したクローンを生成
            if (i_itemProperty == null)
            {
                throw new InvalidOperationException("ItemProperty is null.");
            }
            // The value is set on the object returned by CloneExceptValue rather than on
            // i_itemProperty. CheckData checks that object, so it sees i_value together with the
            // property's Format and IsSearchable.
            CDtItemProperty clonedItemProperty = i_itemProperty.CloneExceptValue();
            clonedItemProperty.Value = i_value;
            CheckData(clonedItemProperty, i_searchOperator);
            CDtSearchData data = new CDtSearchData(clonedItemProperty, i_searchOperator);
            data.IncludeTimeValue = i_includeTimeValue;
            // Data is appended only after CheckData passes, so a rejected criterion leaves the
            // cursor list unchanged.
            m_currentSearchValueList.Add(data);

            return this;
        }

        /// <summary>
        /// 値でのグループ化の対象となるアイテムプロパティを指定します。
        /// </summary>
        /// <param name="i_itemProperty">グループ化に使用するアイテムプロパティ。</param>
        /// <returns>自インスタンス</returns>
        public CDtSearchCondition AddGroupBy(CDtItemProperty i_itemProperty)
        {
            // Properties are appended in call order without checks, so duplicates and null entries
            // are kept. GroupByItemProperty reads only the first one.
            if (m_groupByItemPropertyList == null)
            {
                m_groupByItemPropertyList = new Collection<CDtItemProperty>();
            }
            m_groupByItemPropertyList.Add(i_itemProperty);
            return this;
        }

        /// <summary>
        /// 値ごとの並び順が指定されている場合のグループ化対象アイテムプロパティを指定します。
        /// </summary>
        /// <param name="i_itemProperty">グループ化に使用するアイテムプロパティ。</param>
        /// <param name="i_direction">値ごとの並び順</param>
        /// <returns>自インスタンス</returns>
        public CDtSearchCondition AddGroupBy(CDtItemProperty i_itemProperty, DtSortDirection i_direction)
        {
            AddGroupBy(i_itemProperty);
            m_groupByDirection = i_direction;
            return this;
        }

        /// <summary>
        /// ソートするアイテムプロパティを指定します。
        /// </summary>
        /// <param name="i_itemProperty">ソートに使用するアイテムプロパティ。</param>
        /// <param name="i_direction">並び順</param>
        /// <returns>自インスタンス</returns>
        public CDtSearchCondition AddOrderBy(CDtItemProperty i_itemProperty, DtSortDirection i_direction)
        {
            // Only one order-by is kept: a later call replaces both the property and the
            // direction.
            m_orderByItemProperty = i_itemProperty;
            m_orderByDirection = i_direction;
            return this;
        }

        /// <summary>
        /// 文字列を返します。
        /// </summary>
        /// <returns>自インスタンスを文字列にしたもの</returns>
        public override String ToString()
        {
            // Renders the cursor list, which is the whole tree only when no group is open; after
            // Begin().Add(a) it shows just that group. Example:
            // Begin().Add(a).Or.Add(b).End.And.Add(c) gives "((A OR B) AND C)", where A, B and C
            // are the CDtSearchData texts.
            return m_currentSearchValueList.ToString();
        }

        /// <summary>
        /// データに異常が無いかをチェックします。
        /// </summary>
        /// <param name="i_itemProperty">アイテムプロパティ。</param>
        /// <param name="i_searchOperator">検索時の演算子。</param>
        private void CheckData(CDtItemProperty i_itemProperty, DtSearchOperator i_searchOperator)
        {
            // Data follows the same placement rule as Begin: it may go only at the start of the
            // cursor list or right after an operator string.
            if (m_currentSearchValueList.Count != 0)
            {
                if (!(m_currentSearchValueList[m_currentSearchValueList.Count - 1] is String)
                    || m_currentSearchValueList[m_currentSearchValueList.Count - 1] is CDtSearchValueList)
                {
                    throw new InvalidOperationException("The position of data is illegal.");
                }
            }

            // A null value is refused for every format, including the three special ones.
            if (i_itemProperty.Value == null)
            {
                throw new InvalidOperationException(
                    "'" + i_itemProperty.Item + "' of the item is null.");
            }

            //情報数値、日付、色 にはComparableインターフェイスない
            Boolean specialCheck = (i_itemProperty.Format == s_numberFormatInfo)
                                   || (i_itemProperty.Format == s_dateTimeFormatInfo)
                                   || (i_itemProperty.Format == s_colorFormatInfo);
            // Other formats must implement IComparable, looked up by interface name on the Format
            // type.
            if (!specialCheck && i_itemProperty.Format.GetInterface("System.IComparable") == null)
            {
                throw new InvalidOperationException("'" + i_itemProperty.Item + "'"
                                                    + " of the item is not comparable. type=" + i_itemProperty.Format);
            }

            // Searchability is checked after the comparability test, so a non-comparable format
            // reports that error first.
            if (!i_itemProperty.IsSearchable)
            {
                throw new InvalidOperationException(
                    "'" + i_itemProperty.Item + "' of the item is not a retrieval object.");
            }

            if (!specialCheck)
            {
                // Contains, StartWith and EndWith are allowed only when Format is exactly String.
                if ((i_itemProperty.Format != typeof(String))
                    && ((i_searchOperator == DtSearchOperator.Contains)
                        || (i_searchOperator == DtSearchOperator.EndWith)
                        || (i_searchOperator == DtSearchOperator.StartWith)))
                {
                    throw new InvalidOperationException(
                        "'" + i_itemProperty.Item + "' is not String type."
                        + "Operator cannot be applied to the String.");
                }

                // When both Format and the value's type are primitive, any pairing passes, for
                // example Format Int32 with an Int64 value. Otherwise the value's runtime type
                // must equal Format exactly.
                if (i_itemProperty.Format.IsPrimitive && i_itemProperty.Value.GetType().IsPrimitive)
                {
                }
                else if (i_itemProperty.Format != i_itemProperty.Value.GetType())
                {
                    throw new InvalidOperationException(
                        "As for '" + i_itemProperty.Item + "' of the item type is different.");
                }
                else if (i_itemProperty.Value.GetType() == typeof(DateTime))
                {
                    // Date values must be UTC. Local or Unspecified kinds raise ArgumentException
                    // rather than InvalidOperationException.
                    if (((DateTime)i_itemProperty.Value).Kind != DateTimeKind.Utc)
                    {
                        throw new ArgumentException("DateTime.Kind must be DateTimeKind.Utc. specifiedKind="
                                                    + ((DateTime)i_itemProperty.Value).Kind.ToString());
                    }
                }
            }
        }
    }

    ///<summary>
    /// 照会をする際の演算子などの情報を保持するクラスです。
    ///</summary>
    public class CDtSearchData
    {
        private CDtItemProperty m_itemProperty;
        /// <summary>
        /// The Equals default is always replaced, because the only constructor assigns the operator
        /// passed in.
        /// </summary>
        private DtSearchOperator m_searchOperator = DtSearchOperator.Equals;

        /// <summary>
        /// CDtSearchData のインスタンスを初期化します。
        /// </summary>
        /// <param name="i_itemProperty">アイテムプロパティ。</param>
        /// <param name="i_searchOperator">検索時の演算子。</param>
        public CDtSearchData(CDtItemProperty i_itemProperty, DtSearchOperator i_searchOperator)
        {
            m_itemProperty = i_itemProperty;
            m_searchOperator = i_searchOperator;
        }

        /// <summary>
        /// アイテムプロパティを獲得します。
        /// </summary>
        public CDtItemProperty ItemProperty
        {
            get { return m_itemProperty; }
        }

        /// <summary>
        /// 検索時の演算子を獲得します。
        /// </summary>
        public DtSearchOperator SearchOperator
        {
            get { return m_searchOperator; }
        }

        /// <summary>
        /// 日付の情報に時間の情報を含めるかのフラグを取得および設定します。
        /// </summary>
        public Boolean IncludeTimeValue { get; set; }

        /// <summary>
        /// 文字列を返します。
        /// </summary>
        /// <returns>自インスタンスを文字列にしたもの</returns>
        public override String ToString()
        {
            // A missing property is replaced by an empty CDtItemProperty stored in the field, so
            // ToString can change the instance's state.
            if (m_itemProperty == null)
            {
                m_itemProperty = new CDtItemProperty();
            }

            // Each operator yields "{target}." plus the item name and a comparison. The value is
            // inserted by default string conversion, and the non-like forms do not quote it. For
            // example Item Title, value abc and StartWith give "{target}.Title like('abc%')".
            if (m_searchOperator == DtSearchOperator.Contains)
            {
                return "{target}." + m_itemProperty.Item
                    + " like('%" + m_itemProperty.Value + "%')";
            }
            else if (m_searchOperator == DtSearchOperator.StartWith)
            {
                return "{target}." + m_itemProperty.Item
                    + " like('" + m_itemProperty.Value + "%')";
            }
            else if (m_searchOperator == DtSearchOperator.EndWith)
            {
                return "{target}." + m_itemProperty.Item
                    + " like('%" + m_itemProperty.Value + "')";
            }
            else if (m_searchOperator == DtSearchOperator.Equals)
            {
                return "{target}." + m_itemProperty.Item
                    + " = " + m_itemProperty.Value;
            }
            else if (m_searchOperator == DtSearchOperator.NotEquals)
            {
                return "{target}." + m_itemProperty.Item
                    + " != " + m_itemProperty.Value;
            }
            else if (m_searchOperator == DtSearchOperator.GreaterThanOrEqual)
            {
                return "{target}." + m_itemProperty.Item
                    + " >= " + m_itemProperty.Value;
            }
            else if (m_searchOperator == DtSearchOperator.LessThanOrEqual)
            {
                return "{target}." + m_itemProperty.Item
                    + " <= " + m_itemProperty.Value;
            }
            else if (m_searchOperator == DtSearchOperator.GreaterThan)
            {
                return "{target}." + m_itemProperty.Item
                    + " > " + m_itemProperty.Value;
            }
            else
            {
                // Any operator not matched above, which includes LessThan, lands here and renders
                // as "<".
                return "{target}." + m_itemProperty.Item
                    + " < " + m_itemProperty.Value;
            }
        }
    }
}
