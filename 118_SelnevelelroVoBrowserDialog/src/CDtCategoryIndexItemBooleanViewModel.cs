/*
 * Holds a three-state yes/no search condition for one index row and turns it into a keyword of "1"
 * or "0". The nullable Value hides the base string Value. Null means no condition, so
 * GetSearchKeywordItem returns null and the row adds nothing to the search. setItemPropertyValue
 * reads a stored "1" or "0" back into the flag, clearValue resets it to null, and Clone copies the
 * definition, index type and flag into a new instance.
 */
using Selnevel.elroVo.Common.Data;
using System;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// ブール値タイプのViewModel
    /// </summary>
    public class CDtCategoryIndexItemBooleanViewModel : CDtCategoryIndexItemViewModelBase
    {

        #region プロパティ

        /// <summary>
        /// Null means "not specified", which is distinct from false. It is also the starting state,
        /// because the field is never initialised.
        /// </summary>
        private Nullable<Boolean> m_value;
        /// <summary>
        /// ブール値を保持するプロパティ
        /// </summary>
        public new Nullable<Boolean> Value
        {
            get
            {
                // This property hides the base string Value rather than overriding it. Code
                // holding a CDtCategoryIndexItemViewModelBase reference therefore reads the base
                // string, not this flag.
                return m_value;
            }
            set
            {
                // The notification is raised only on a real change, so assigning the same value
                // again, including null over null, is silent.
                if (m_value != value)
                {
                    m_value = value;
                    NotifyPropertyChanged("Value");
                }
            }
        }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtCategoryIndexItemBooleanViewModel()
            : base()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_itemProperty">
        /// ItemProperty
        /// </param>
        /// <param name="i_indexType">
        /// インデクスの型
        /// </param>
        [CLSCompliant(false)]
        public CDtCategoryIndexItemBooleanViewModel(CDtItemProperty i_itemProperty, DtIndexType i_indexType)
            : base(i_itemProperty, i_indexType)
        {
        }
        #endregion
                
        /// <summary>
        /// SearchKeywordItemの取得メソッド
        /// </summary>
        /// <returns>
        /// 検索キーワード
        /// </returns>
        [CLSCompliant(false)]
        public override CDtItemProperty GetSearchKeywordItem()
        {
            // With no choice made there is no keyword, and the caller leaves this index out of the
            // search.
            if (Value == null)
            {
                return null;
            }
            String booleanValue = string.Empty;
            // true maps to "1" and false to "0", which is the same encoding setItemPropertyValue
            // parses back.
            if (Value.Value){
                booleanValue = "1";
            }
            else{
                booleanValue = "0";
            }
            return CreateSearchKeywordItem(ItemProperty, booleanValue);
        }

        #region ItemPropertyValue設定メソッド

        /// <summary>
        /// インデックスの値を設定するメソッド
        /// </summary>
        /// <param name="i_itemProperty">
        /// 設定するアイテムのプロパティ
        /// </param>
        internal override void setItemPropertyValue(CDtItemProperty i_itemProperty)
        {
            // A missing property or a missing stored value clears the flag instead of defaulting
            // it to false.
            if ((i_itemProperty == null) || (i_itemProperty.Value == null))
            {
                Value = null;
                return;
            }
            // Compares the text form of the stored value. "1" gives true and "0" gives false; any
            // other text, such as "true", falls through to null.
            if("1".Equals(i_itemProperty.Value.ToString(), StringComparison.OrdinalIgnoreCase)){
                Value = true;
                return;
            }
            if("0".Equals(i_itemProperty.Value.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                Value = false;
                return;
            }
            Value = null;
        }
        #endregion

        #region Clear メソッド

        /// <summary>
        /// 検索キーワードのクリアメソッド
        /// </summary>
        internal override void clearValue()
        {
            Value = null;
        }

        /// <summary>
        /// クローンを取得するメソッド
        /// </summary>
        /// <returns>
        /// インスタンスのクローン
        /// </returns>
        public override object Clone()
        {
            return CloneInstance;
        }

        /// <summary>
        /// インスタンスのクローンを返すプロパティ
        /// </summary>
        /// <returns>
        /// インスタンスのクローン
        /// </returns>
        protected new CDtCategoryIndexItemBooleanViewModel CloneInstance
        {
            get
            {
                // The new instance gets the same ItemProperty reference, and the flag is copied by
                // value.
                return new CDtCategoryIndexItemBooleanViewModel(ItemProperty, IndexType) { Value = Value };
            }
        }
        #endregion
    }
}
