/*
 * Represents a folder that carries a search condition, adding a hit count and its own list of
 * group-by properties to CDtFolderItem. EqualsGroupByCondition decides whether two such folders
 * stand for the same grouped view. It compares the leaf name, the group-by list in order, and the
 * first group-by property of each condition.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Selnevel.elroVo.Common.Data
{
    /// <summary>
    /// 検索文を保持していることを保持しているフォルダを表現するクラスです。
    /// </summary>
    [Serializable]
    public class CDtSearchItem : CDtFolderItem
    {
        /// <summary>
        /// Separate from the condition's own group-by list. It starts empty and is filled by
        /// callers through GroupByPropertyList.
        /// </summary>
        private IList<CDtItemProperty> m_groupByPropertyList;

        /// <summary>
        /// Marks a hit count that has not been set; the constructor starts every item with this
        /// value.
        /// </summary>
        public const int NO_COUNT = -1;

        public CDtSearchItem(String i_location, CDtSearchCondition i_condition)
            : base(i_location)
        {
            this.Condition = i_condition;
            this.HitCount = NO_COUNT;
            this.m_groupByPropertyList = new Collection<CDtItemProperty>();
        }

        /// <summary>
        /// フォルダが保持する検索条件を獲得します。
        /// </summary>
        public CDtSearchCondition Condition { get; set; }

        /// <summary>
        /// グループ化に使われたアイテムプロパティを取得します。
        /// </summary>
        public IList<CDtItemProperty> GroupByPropertyList
        {
            get { return m_groupByPropertyList; }
        }

        /// <summary>
        /// グループ化のための検索条件が設定されているかを判定します。
        /// </summary>
        public Boolean IsGroupByCondition
        {
            get
            {
                // True only when a condition exists and AddGroupBy was called on it at least once.
                return (this.Condition != null)
                    && (this.Condition.GroupByItemProperty != null);
            }
        }

        /// <summary>
        /// 該当するファイルの件数を取得/設定します。
        /// カテゴリー検索の場合のみ使用されます。
        /// </summary>
        public int HitCount { get; set; }

        /// <summary>
        /// 指定したキーのアイテムプロパティがグループ化に使用されているか判定します。
        /// </summary>
        /// <param name="i_itemPropertyName">判定したいアイテムプロパティ名。</param>
        /// <returns>グループ化に含まれている場合true。</returns>
        public Boolean ContainsGroupByProperty(string i_itemPropertyName)
        {
            if (m_groupByPropertyList == null)
            {
                return false;
            }
            foreach (CDtItemProperty property in m_groupByPropertyList)
            {
                // Names match by ordinal comparison ignoring case, so "title" finds a property
                // whose Item is "Title".
                if (property.Item.Equals(i_itemPropertyName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 比較検索条件情報でのグループ化条件が等しいか判定を行います。
        /// </summary>
        /// <param name="i_compareItem">比較対象の比較検索条件情報。</param>
        /// <returns>
        /// 条件が等しい場合true。
        /// 指定された情報がCDtSearchItemでない場合、およびグループ化条件の一方のみが設定されている場合false。
        /// </returns>
        public Boolean EqualsGroupByCondition(Object i_compareItem)
        {
            var item = i_compareItem as CDtSearchItem;
            if (item == null)
            {
                return false;
            }

            // バーチャルライブラリ名が等しくない場合は、別エンティティ
            if (!this.FileLeafName.Equals(item.FileLeafName, StringComparison.CurrentCulture))
            {
                return false;
            }

            // グループ化アイテムプロパティを複数指定可能なため、個数をチェック
            if (this.GroupByPropertyList.Count != item.GroupByPropertyList.Count)
            {
                return false;
            }

            // 複数指定されたグループ化対象アイテムプロパティの値が全て等しいか判定
            foreach (var count in Enumerable.Range(0, this.GroupByPropertyList.Count))
            {
                // Entries are compared by position with EqualsExceptValue, so the same properties
                // in a different order count as different.
                if (!this.GroupByPropertyList[count].EqualsExceptValue(item.GroupByPropertyList[count]))
                {
                    return false;
                }
            }

            // さらに詳細な検索条件を指定して分類した場合の当該ライブラリの判定
            // どちらかに検索条件があり、他方に条件がない場合は別エンティティ
            if (this.IsGroupByCondition && item.IsGroupByCondition)
            {
                // Only the first group-by property of each condition is compared; further group-by
                // entries and the criteria tree are not looked at. When just one side has a
                // group-by condition, the result is false.
                if (this.Condition.GroupByItemProperty.EqualsExceptValue(item.Condition.GroupByItemProperty))
                {
                    return true;
                }
            }
            else if (!this.IsGroupByCondition && !item.IsGroupByCondition)
            {
                return true;
            }
            return false;
        }
    }
}
