using Selnevel.elroVo.Common.Data;
using System.Linq;

namespace Selnevel.elroVo.DMS.SMB
{
    /// <summary>
    /// Converting SimpleSearchCondition into SearchCondition by a specific input parameter.
    /// </summary>
    class CDtSimpleSearchConditionConverter
    {
        #region Member variables
        private CDtCabinetItemPropertyDefinition m_propertyDefinition;

        private CDtItemProperty m_fileLeafName;
        private CDtItemProperty m_fileExtension;
        private CDtItemProperty m_annotation;
        #endregion

        #region Constructor
        /// <summary>
        /// Prepare for converting SimpleSearchCondition into SearchCondition object by a specific input parameter. If a parameter
        /// is added into the search condition, the parameter is destructured into 'small-parameters'.
        /// </summary>
        /// <param name="i_propertyDefinition"></param>
        internal CDtSimpleSearchConditionConverter(CDtCabinetItemPropertyDefinition i_propertyDefinition)
        {
            // The three properties are cloned once here, without values, and reused for every
            // keyword in Convert. Annotation may stay null when it is not defined, and
            // addCondition then skips it.
            m_propertyDefinition = i_propertyDefinition;
            createFileLeafNamePart();
            createExtensionPart();
            createAnnotationPart();
        }
        #endregion

        #region Internal method
        /// <summary>
        /// Convert the given SimpleSearchCondition into SearchCondition object by a specific input parameter. 
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        internal CDtSearchCondition Convert(CDtSearchCondition i_condition)
        {
            // メンバをクリーンアップ
            CDtSearchCondition condition = new CDtSearchCondition();

            // search operation AND/OR
            string operation = i_condition.SearchValueList.OfTypeString().FirstOrDefault();

            // The first string entry in the value list is the AND/OR operator, and the search-data
            // entries are the keywords.
            var searchWords = i_condition.SearchValueList.OfTypeSearchData();

            foreach (CDtSearchData dataItem in searchWords)
            {
                // 検索条件文字列を取得
                string keyword = dataItem.ItemProperty.Value as string;

                // pre DPN検索プロパティ追加処理
                addPredeterminedCondition(condition, keyword);

                // An operator is inserted only between keywords, not after the last one. Without
                // an operator string, no join operator is added at all.
                if (!string.IsNullOrEmpty(operation) && !searchWords.Last().Equals(dataItem))
                {
                    // Any operator other than "and" (case-insensitive) joins with OR.
                    condition = "and".Equals(operation, System.StringComparison.OrdinalIgnoreCase) ? condition.And : condition.Or;
                }
            }

            return condition;
        }
        #endregion

        #region Private method

        /// <summary>
        /// Add predetermined search conditions.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="keyword"></param>
        private void addPredeterminedCondition(CDtSearchCondition target, string keyword)
        {
            // Each keyword becomes one parenthesised group: leaf name = keyword OR extension =
            // keyword OR annotation = keyword. The match is exact equality, not a substring match.
            DtSearchOperator condition = DtSearchOperator.Equals;
            // プロパティの値と検索キーワードを比較演算子と一致で括る
            // プロパティ検索条件からカッコの始まり(Begin)に変更
            target = target.Begin();
            // 以下、「キーワードがいずれかのプロパティの値と完全に一致して」または「キーワードがいずれかのプロパティの値と完全に一致して」を
            // OR で繋いで応答
            addCondition(target, m_fileLeafName, keyword, condition);
            addCondition(target, m_fileExtension, keyword, condition);
            addCondition(target, m_annotation, keyword, condition);
            // カッコの終わり(End)
            target = target.End;
        }

        /// <summary>
        /// Add a search condition to the parent SearchCondition. It does not add the condition if the target item prop don't support searching.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="condition"></param>
        /// <param name="keyword"></param>
        /// <param name="contains"></param>
        private static void addCondition(CDtSearchCondition target, CDtItemProperty condition, string keyword, DtSearchOperator contains)
        {

            // Properties that are absent, such as an undefined annotation, or that are not
            // searchable add nothing to the group.
            if (condition == null)
            {
                return;
            }

            if (!condition.IsSearchable)
            {
                return;
            }

            // 検索値リストに入っている値の最後が検索データの場合、ORにてつなぐ
            if (target.CurrentSearchValueList.Count != 0 &&
                target.CurrentSearchValueList[target.CurrentSearchValueList.Count - 1] is CDtSearchData)
            {
                // OR goes in only when the previous entry is search data. The first condition
                // after Begin or after an operator is therefore not preceded by OR.
                target = target.Or;
            }

            // Phase8_検索プロパティ無しの検索はエラーとなる
            // add()は引数が増えたので、Containsを追加した呼出し方に変える
            target.Add(condition, keyword, contains);
        }

        private void createFileLeafNamePart()
        {
            // The basic property is dereferenced without a null check, so the definition must
            // contain it or construction throws.
            m_fileLeafName = m_propertyDefinition.GetBasicItemProperty(CDtItemBasicDefine.ITEM_PROPERTY_FILELEAFNAME).CloneExceptValue();
        }

        private void createExtensionPart()
        {
            m_fileExtension = m_propertyDefinition.GetBasicItemProperty(CDtItemBasicDefine.ITEM_PROPERTY_FILEEXTENSION).CloneExceptValue();
        }

        private void createAnnotationPart()
        {
            // DefaultCSVにて権限制御できるためGetItemPropertyを使用してNullチェック追加
            m_annotation = m_propertyDefinition.GetExtensionItemProperty(CDtItemBasicDefine.ITEM_PROPERTY_ANNOTATION);
            // Annotation is an extension property and may be absent, so null is kept here rather
            // than cloned.
            if (m_annotation != null)
            {
                m_annotation = m_annotation.CloneExceptValue();
            }

        }
        #endregion
    }
}
