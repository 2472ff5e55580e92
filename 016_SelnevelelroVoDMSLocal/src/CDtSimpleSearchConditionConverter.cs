/*
 * Turns a simple keyword search into a fixed set of partial-match conditions across several
 * properties. The constructor builds value-less clones of the annotation, title, file leaf name
 * and file extension properties. It also clones every searchable extension property whose Format
 * is string, double or DateTime, then drops the string ones on the exclusion list. Convert reads
 * each keyword from the incoming condition and adds one block of alternatives per keyword over all
 * cached properties. It joins the blocks with And or Or as the incoming operator string directs.
 * Every Convert call reuses the same cached lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.DMS.Local
{
    internal class CDtSimpleSearchConditionConverter
    {
        //--- 定型条件でのシンプル検索対象外とする拡張プロパティのInternalItemのリスト
        private static IList<string> s_exceptSimpleSearchList = new List<string>()
        {
            "Selnevel.elroVo.Memo",
            "Selnevel.elroVo.HasMemo",
        };

        //--- メンバ変数
        private CDtCabinetItemPropertyDefinition m_propertyDefinition;

        /// <summary>
        /// Cloned once in the constructor; every keyword block is added against these same
        /// instances.
        /// </summary>
        private CDtItemProperty m_annotation;
        private CDtItemProperty m_title;
        private CDtItemProperty m_fileLeafName;
        private CDtItemProperty m_fileExtension;
        /// <summary>
        /// Filled by getItemPropertiesSubsetClone for Format string, double and DateTime
        /// respectively; only the string list is trimmed afterwards.
        /// </summary>
        private List<CDtItemProperty> m_extensionStringTypeProperties;
        private List<CDtItemProperty> m_extensionNumberFormatInfoTypeProperties;
        private List<CDtItemProperty> m_extensionDateTimeFormatInfoTypeProperties;

        //--- コンストラクタ
        internal CDtSimpleSearchConditionConverter(CDtCabinetItemPropertyDefinition i_propertyDefinition)
        {
            this.m_propertyDefinition = i_propertyDefinition;

            this.createAnnotationPart();
            this.createTitlePart();
            this.createFileLeafNamePart();
            this.createExtensionPart();
            this.createExtensionStringTypeProperties();
            this.createExtensionDoubleTypeProperties();
            this.createExtensionDateTimeProperties();
            // Must run after createExtensionStringTypeProperties, because it removes entries from
            // the list that call builds.
            this.exceptExtensionStringTypeSimpleSearch();
        }

        //--- メソッド
        // 検索条件の作成
        internal CDtSearchCondition Convert(CDtSearchCondition i_condition)
        {
            CDtSearchCondition condition = new CDtSearchCondition();

            // The first value from OfTypeString is the join operator; when it is null or empty,
            // the keyword blocks are added with no And/Or between them.
            var OperateName = i_condition.SearchValueList.OfTypeString().FirstOrDefault();

            var keywords = i_condition.SearchValueList.OfTypeSearchData();
            foreach (CDtSearchData keyword in keywords)
            {
                // A keyword whose property value is not a string becomes null here and still gets
                // a block.
                string key = keyword.ItemProperty.Value as string;

                this.addPredeterminedCondition(condition, key);

                // No connector follows the final keyword. Example: keywords A, B, C with operator
                // "AND" give A And B And C; any other non-empty operator, such as "or", gives Or.
                // Because the test uses Equals, a keyword equal to the last one is also treated as
                // last.
                if (!(string.IsNullOrEmpty(OperateName)) && !(keywords.Last().Equals(keyword)))
                {
                    condition = "and".Equals(OperateName, StringComparison.OrdinalIgnoreCase) ? condition.And : condition.Or;
                }
            }

            return condition;
        }

        private void addPredeterminedCondition(CDtSearchCondition target, string keyword)
        {
            DtSearchOperator Partial = DtSearchOperator.Contains;

            // All of one keyword's conditions are added between Begin() and End, so Convert can
            // join the blocks to each other.
            target = target.Begin();

            addCondition(target, this.m_annotation, keyword, Partial);
            addCondition(target, this.m_title, keyword, Partial);
            addCondition(target, this.m_fileLeafName, keyword, Partial);
            addCondition(target, this.m_fileExtension, keyword, Partial);

            // Extension properties are always added through target.Or, whereas addCondition adds
            // Or only when a search datum already precedes.
            foreach (CDtItemProperty extProp in this.m_extensionStringTypeProperties)
            {
                target.Or.Add(extProp, keyword, Partial);
            }

            foreach (CDtItemProperty extProp in this.m_extensionNumberFormatInfoTypeProperties)
            {
                // A copy whose second constructor argument is typeof(NumberFormatInfo) instead of
                // the cached property's own type; every other field is carried over.
                CDtItemProperty prop = new CDtItemProperty(
                    extProp.Item,
                    typeof(System.Globalization.NumberFormatInfo),
                    extProp.Value,
                    extProp.CanonicalName,
                    extProp.DisplayName,
                    extProp.IsRequired,
                    extProp.IsVisible,
                    extProp.ItemProprtyTypeELROVO,
                    extProp.IsSearchable,
                    extProp.IsUserEditable,
                    extProp.IsSystemEditable
                );

                target.Or.Add(prop, keyword, Partial);
            }

            foreach (CDtItemProperty extProp in this.m_extensionDateTimeFormatInfoTypeProperties)
            {
                // Same rebuild for the DateTime-format properties, using
                // typeof(DateTimeFormatInfo).
                CDtItemProperty prop = new CDtItemProperty(
                    extProp.Item,
                    typeof(System.Globalization.DateTimeFormatInfo),
                    extProp.Value,
                    extProp.CanonicalName,
                    extProp.DisplayName,
                    extProp.IsRequired,
                    extProp.IsVisible,
                    extProp.ItemProprtyTypeELROVO,
                    extProp.IsSearchable,
                    extProp.IsUserEditable,
                    extProp.IsSystemEditable
                );

                target.Or.Add(prop, keyword, Partial);
            }

            target = target.End;
        }

        private static void addCondition(CDtSearchCondition target, CDtItemProperty condition, string keyword, DtSearchOperator contains)
        {
            // A fixed property that the definition marks as not searchable is left out of the
            // block.
            if (!condition.IsSearchable)
            {
                return;
            }

            // list の最後のオブジェクトが CDtSearchData の場合は、Or 条件を付加して target を更新する。
            if (0 != target.CurrentSearchValueList.Count && target.CurrentSearchValueList[target.CurrentSearchValueList.Count - 1] is CDtSearchData)
            {
                target = target.Or;
            }

            // As a result, the first searchable fixed property in a block is added bare and each
            // later one follows an Or.
            target.Add(condition, keyword, contains);
        }

        private void createExtensionStringTypeProperties()
        {
            this.m_extensionStringTypeProperties = this.getItemPropertiesSubsetClone(typeof(string));
        }

        private void createExtensionDoubleTypeProperties()
        {
            this.m_extensionNumberFormatInfoTypeProperties = this.getItemPropertiesSubsetClone(typeof(double));
        }

        private void createExtensionDateTimeProperties()
        {
            this.m_extensionDateTimeFormatInfoTypeProperties = this.getItemPropertiesSubsetClone(typeof(DateTime));
        }

        private void exceptExtensionStringTypeSimpleSearch()
        {
            // Walks backwards so removing entry i does not shift entries not yet visited.
            for (int i = this.m_extensionStringTypeProperties.Count - 1; 0 <= i; i--)
            {
                foreach (string exceptItem in s_exceptSimpleSearchList)
                {
                    // Items are compared ordinally against s_exceptSimpleSearchList; break stops
                    // at the first matching name.
                    if (string.Equals(this.m_extensionStringTypeProperties[i].Item, exceptItem, StringComparison.Ordinal))
                    {
                        this.m_extensionStringTypeProperties.Remove(this.m_extensionStringTypeProperties[i]);
                        break;
                    }
                }
            }
        }

        //--- Format が指定した型と一致する検索可能な ExtensionProperty を、値を除いて複製した List で返す。
        private List<CDtItemProperty> getItemPropertiesSubsetClone(Type expectedFormat)
        {
            // Type.Equals is an exact match, so a property whose Format is, for example,
            // typeof(int) or typeof(double?) falls into none of the three lists.
            return this.m_propertyDefinition.ExtensionProperties.Where(x => x.IsSearchable && expectedFormat.Equals(x.Format)).Select(x => x.CloneExceptValue()).ToList();
        }

        //--- 汎用プロパティ定義から定義済み検索項目を検索条件として設定
        private void createAnnotationPart()
        {
            // Annotation and title come from the extension properties; file leaf name and file
            // extension come from the basic properties.
            this.m_annotation = this.m_propertyDefinition.GetExtensionItemProperty("Selnevel.elroVo.Annotation").CloneExceptValue();
        }

        private void createTitlePart()
        {
            this.m_title = this.m_propertyDefinition.GetExtensionItemProperty("Selnevel.elroVo.Title").CloneExceptValue();
        }

        private void createFileLeafNamePart()
        {
            this.m_fileLeafName = this.m_propertyDefinition.GetBasicItemProperty("Selnevel.elroVo.FileLeafName").CloneExceptValue();
        }

        private void createExtensionPart()
        {
            this.m_fileExtension = this.m_propertyDefinition.GetBasicItemProperty("Selnevel.elroVo.FileExtension").CloneExceptValue();
        }
    }
}
