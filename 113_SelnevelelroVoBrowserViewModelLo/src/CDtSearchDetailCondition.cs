/*
 * Holds a saved detail search (parallel lists of property, operator and value, an And/Or flag and
 * a target-type string) and turns it into the CDtSearchCondition that the search calls take.
 * ToSearchData first keeps only the rows whose value converts to a non-null object. It then chains
 * the kept rows with And or Or, widening date rows to whole-day ranges, and maps the target-type
 * string to a DtSearchItemTypeValue. ToDumpString writes the shared base information and then five
 * labelled slots for each list. The three lists are read at the same index, so they must stay
 * aligned.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// This class is the data manager class which has detail searching condition.
    /// </summary>
    [CLSCompliant(false)]
    public class CDtSearchDetailCondition : CDtSearchAbstractCondition
    {
        /// <summary>
        /// True joins the kept detail rows with And, false with Or. The two bounds produced for one
        /// date row are joined with And whatever this flag says.
        /// </summary>
        private bool m_deitalSearchAndOperator;
        /// <summary>
        /// Properties, operators and values are parallel lists read at the same index. The property
        /// list's count drives the loop in ToSearchData, so the other two lists need at least as
        /// many entries.
        /// </summary>
        private IList<CDtItemProperty> m_itemProperty;
        private IList<DtSearchOperator> m_searchOperator;
        private IList<string> m_value;
        /// <summary>
        /// Target-type text, compared ignoring case in ToSearchData against the folder, document
        /// and all constants.
        /// </summary>
        private string m_searchItemType;


        /// <summary>
        /// Constructs a CDtSearchDetailCondition.
        /// </summary>
        /// <param name="i_cabinet">Cabinet information.</param>
        /// <param name="i_id">Unique id.</param>
        /// <param name="i_searchConditionName">Saved condition name.</param>
        /// <param name="i_location">Search location.</param>
        /// <param name="i_addressBar">Library address.</param>
        /// <param name="i_lastModifiedTime">Last searched time.</param>
        /// <param name="i_deitalSearchAndOperator">Joing flag of search condition.</param>
        /// <param name="i_itemProperty">Object's search property.</param>
        /// <param name="i_searchOperator">Object's search operator.</param>
        /// <param name="i_value">Object's search value.</param>
        /// <param name="i_searchItemType">Object's search item type.</param>
        [CLSCompliant(false)]
        public CDtSearchDetailCondition(
            CDtCabinet i_cabinet,
            string i_id,
            string i_searchConditionName,
            string i_location,
            string i_addressBar,
            DateTime i_lastModifiedTime,
            bool i_deitalSearchAndOperator,
            IList<CDtItemProperty> i_itemProperty,
            IList<DtSearchOperator> i_searchOperator,
            IList<string> i_value,
            string i_searchItemType)
            : base(i_cabinet, i_id, i_searchConditionName, i_location, i_addressBar, i_lastModifiedTime)
        {
            // The lists are stored as passed, not copied, so later changes made by the caller are
            // seen by ToSearchData and ToDumpString.
            m_deitalSearchAndOperator = i_deitalSearchAndOperator;
            m_itemProperty = i_itemProperty;
            m_searchOperator = i_searchOperator;
            m_value = i_value;
            m_searchItemType = i_searchItemType;
        }

        #region IDtSearchCondition メンバ

        /// <summary>
        /// Converts to the CDtSearchCondition whic is 
        /// parameter of DMS Document Management's Method.
        /// </summary>
        /// <returns>The CDtSearchCondition which is 
        /// parameter of DMS Document Management's Method.
        /// </returns>
        [CLSCompliant(false)]
        public override CDtSearchCondition ToSearchData()
        {
            // First pass: copy the property, operator and converted value together for each kept
            // row, so the three collections stay aligned by index after rows are dropped.
            Collection<CDtItemProperty> propertyList = new Collection<CDtItemProperty>();
            Collection<DtSearchOperator> operatorList = new Collection<DtSearchOperator>();
            Collection<object> valueList = new Collection<object>();
            for (int i = 0; i < m_itemProperty.Count; i++)
            {
                // The raw string is converted according to the row's property. A null result means
                // the row is left out of the search entirely.
                object valueObject = CDtSearchComCondition.ToDetailObject(
                    m_value[i], m_itemProperty[i]);
                if (valueObject != null)
                {
                    ///It is removed that the item which isn't keyed in the keyword.
                    propertyList.Add(m_itemProperty[i]);
                    operatorList.Add(m_searchOperator[i]);
                    valueList.Add(valueObject);
                }
            }

            // Second pass: build the chained condition from the kept rows only. Example: kept rows
            // A, B and C give A And B And C when the flag is true, and A Or B Or C when it is
            // false.
            CDtSearchCondition searchCondition = new CDtSearchCondition();
            for (int i = 0; i < propertyList.Count; i++)
            {
                // No joiner goes before the first kept row, so a single kept row yields a plain
                // condition.
                if (i != 0)
                {
                    if (m_deitalSearchAndOperator)
                    {
                        searchCondition = searchCondition.And;
                    }
                    else
                    {
                        searchCondition = searchCondition.Or;
                    }
                }

                // Date criteria are widened to whole days. Equals on midnight of day D becomes
                // "greater than or equal to D" And "less than D+1"; LessThanOrEquals D becomes
                // "less than D+1".
                if (propertyList[i].Format.Equals(typeof(DateTime)))
                {
                    // The converted value of a date property is parsed back into a DateTime with
                    // the invariant culture, so day bounds can be computed from it.
                    DateTime time = CDtBrowserConvertUtility.
                        ParseToDateTimeInvariantCulture(valueList[i]);
                    if (DtSearchOperator.Equals.Equals(operatorList[i]))
                    {
                        ///Condition of the same day of the selected month.
                        searchCondition.Add(propertyList[i], time,
                            DtSearchOperator.GreaterThanOrEqual);
                        // Joins the lower and upper bound of the selected day, independent of
                        // m_deitalSearchAndOperator.
                        searchCondition = searchCondition.And;
                        DateTime value;
                        try
                        {
                            // AddDays throws ArgumentOutOfRangeException, which is an
                            // ArgumentException, when the selected day is the last one DateTime
                            // can hold. The catch then uses the last second of that day with
                            // LessThanOrEqual as the upper bound.
                            value = time.AddDays(1);
                            searchCondition.Add(propertyList[i], value,
                                DtSearchOperator.LessThan);
                        }
                        catch (ArgumentException)
                        {
                            // Data Minimum value is 01/01/0001 00:00:00 A.M. UTC
                            // Data Maximum value is 12/31/9999 11:59:59 P.M. UTC
                            value = new DateTime(
                                9999, 12, 31, 23, 59, 59, DateTimeKind.Utc);
                            searchCondition.Add(propertyList[i], value,
                                DtSearchOperator.LessThanOrEqual);
                        }
                    }
                    else if (DtSearchOperator.LessThanOrEqual.Equals(
                        operatorList[i]))
                    {
                        try
                        {
                            ///Condition of less than or equals to the selected day.
                            searchCondition.Add(propertyList[i],
                                time.AddDays(1), DtSearchOperator.LessThan);
                        }
                        catch (ArgumentException)
                        {
                            // Data Minimum value is 01/01/0001 00:00:00 A.M. UTC
                            // Data Maximum value is 12/31/9999 11:59:59 P.M. UTC
                            DateTime value = new DateTime(
                                9999, 12, 31, 23, 59, 59, DateTimeKind.Utc);
                            // Same fallback as in the Equals branch when the next day cannot be
                            // represented.
                            searchCondition.Add(propertyList[i], value,
                                DtSearchOperator.LessThanOrEqual);
                        }
                    }
                    else
                    {
                        ///Other conditions
                        searchCondition.Add(propertyList[i], time,
                            operatorList[i]);
                    }
                }
                else
                {
                    // Non-date rows pass their converted value and operator through unchanged.
                    searchCondition = searchCondition.Add(propertyList[i],
                        valueList[i], operatorList[i]);
                }
            }

            // Compared ignoring case. Any other string, including an empty one, maps to
            // NONE. A null m_searchItemType throws NullReferenceException here.
            if (m_searchItemType.Equals(
                CDtDetailSearchConstants.SEARCH_TARGET_FOLDER,
                StringComparison.OrdinalIgnoreCase))
            {

                searchCondition.SearchItemType =
                    DtSearchItemTypeValue.FOLDER;
            }
            else if (m_searchItemType.Equals(
                CDtDetailSearchConstants.SEARCH_TARGET_DOCUMENT,
                StringComparison.OrdinalIgnoreCase))
            {
                searchCondition.SearchItemType =
                    DtSearchItemTypeValue.DOCUMENT;
            }
            else if (m_searchItemType.Equals(
                CDtDetailSearchConstants.SEARCH_TARGET_ALL,
                StringComparison.OrdinalIgnoreCase))
            {
                searchCondition.SearchItemType =
                    DtSearchItemTypeValue.ALL;
            }
            else
            {
                searchCondition.SearchItemType =
                    DtSearchItemTypeValue.NONE;
            }

            // If no row survived the filter, no Add call was made, and only the item type is set
            // on the returned condition.
            return searchCondition;
        }

        /// <summary>
        /// Dumps search conditions of this class.
        /// </summary>
        /// <returns>The dumped search condition.</returns>
        public override string ToDumpString()
        {
            // Writes the base class's shared information first, then this class's fields under its
            // own banner.
            StringBuilder sb = new StringBuilder();
            sb.Append(ToDumpStringOfComInfo());
            sb.Append("-----CDtSearchDetailCondition---------");
            sb.Append(Environment.NewLine);
            sb.Append("DetailSearchAndJoinFlag:");
            sb.Append(m_deitalSearchAndOperator);
            sb.Append(Environment.NewLine);
            // Exactly five numbered slots are written per list. A slot past the list's end keeps
            // its label with nothing after it, and entries beyond the fifth are not written.
            // Example: two properties give names in slots 1 and 2 and empty slots 3 to 5.
            sb.Append("DetailSearchProperty1:");
            if (m_itemProperty.Count > 0)
            {
                sb.Append(m_itemProperty[0].DisplayName);
            }
            sb.Append(Environment.NewLine);
            sb.Append("DetailSearchProperty2:");
            if (m_itemProperty.Count > 1)
            {
                sb.Append(m_itemProperty[1].DisplayName);
            }
            sb.Append(Environment.NewLine);
            sb.Append("DetailSearchProperty3:");
            if (m_itemProperty.Count > 2)
            {
                sb.Append(m_itemProperty[2].DisplayName);
            }
            sb.Append(Environment.NewLine);
            sb.Append("DetailSearchProperty4:");
            if (m_itemProperty.Count > 3)
            {
                sb.Append(m_itemProperty[3].DisplayName);
            }
            sb.Append(Environment.NewLine);
            sb.Append("DetailSearchProperty5:");
            if (m_itemProperty.Count > 4)
            {
                sb.Append(m_itemProperty[4].DisplayName);
            }
            sb.Append(Environment.NewLine);
            sb.Append("DetailSearchOperator1:");
            if (m_searchOperator.Count > 0)
            {
                // Operators go through StringBuilder.Append(object), which writes their ToString
                // text.
                sb.Append(m_searchOperator[0]);
            }
            sb.Append(Environment.NewLine);
            sb.Append("DetailSearchOperator2:");
            if (m_searchOperator.Count > 1)
            {
                sb.Append(m_searchOperator[1]);
            }
            sb.Append(Environment.NewLine);
            sb.Append("DetailSearchOperator3:");
            if (m_searchOperator.Count > 2)
            {
                sb.Append(m_searchOperator[2]);
            }
            sb.Append(Environment.NewLine);
            sb.Append("DetailSearchOperator4:");
            if (m_searchOperator.Count > 3)
            {
                sb.Append(m_searchOperator[3]);
            }
            sb.Append(Environment.NewLine);
            sb.Append("DetailSearchOperator5:");
            if (m_searchOperator.Count > 4)
            {
                sb.Append(m_searchOperator[4]);
            }
            sb.Append(Environment.NewLine);
            sb.Append("DetailSearchValue1:");
            if (m_value.Count > 0)
            {
                // Values are the raw strings as entered, before the conversion done in
                // ToSearchData.
                sb.Append(m_value[0]);
            }
            sb.Append(Environment.NewLine);
            sb.Append("DetailSearchValue2:");
            if (m_value.Count > 1)
            {
                sb.Append(m_value[1]);
            }
            sb.Append(Environment.NewLine);
            sb.Append("DetailSearchValue3:");
            if (m_value.Count > 2)
            {
                sb.Append(m_value[2]);
            }
            sb.Append(Environment.NewLine);
            sb.Append("DetailSearchValue4:");
            if (m_value.Count > 3)
            {
                sb.Append(m_value[3]);
            }
            sb.Append(Environment.NewLine);
            sb.Append("DetailSearchValue5:");
            if (m_value.Count > 4)
            {
                sb.Append(m_value[4]);
            }
            sb.Append(Environment.NewLine);
            sb.Append("--------------------------------------");
            sb.Append(Environment.NewLine);
            return sb.ToString();
        }

        #endregion
    }
}
