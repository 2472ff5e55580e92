/*
 * Base view model for one search index row. It exposes the item's display name, canonical name and
 * required mark from a CDtItemProperty definition, and keeps the entered search text in Value with
 * change notification. A search calls GetSearchKeywordItem on each row, which returns null when
 * the row adds no condition, or otherwise a copy of the definition carrying the value.
 * setItemPropertyValue loads a stored value back in and clearValue resets it. Typed subclasses
 * override these methods and Clone, and hide Value behind their own typed Value.
 */
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using System;
using System.Windows.Controls;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// インデックスの基底ViewModelクラス
    /// </summary>
    public class CDtCategoryIndexItemViewModelBase : CDtViewModelBase, ICloneable
    {
        #region プロパティ

        #region Value プロパティ

        /// <summary>
        /// Starts empty, so an untouched row produces no keyword.
        /// </summary>
        private string m_value = string.Empty;
        /// <summary>
        /// インデックスのValueプロパティ
        /// </summary>
        public string Value
        {
            get
            {
                return m_value;
            }
            set
            {
                // Equal strings skip both the assignment and the PropertyChanged event, so
                // rebinding the same text is silent.
                if(m_value != value)
                {
                    m_value = value;
                    NotifyPropertyChanged("Value");
                }
            }
        }
        #endregion

        /// <summary>
        /// インデックスのCanonicalNameプロパティ
        /// </summary>
        public string CanonicalName
        {
            get
            {
                // Like DisplayName and RequiredPropertyMark, this reads through ItemProperty,
                // which only the two-argument constructor assigns.
                return ItemProperty.CanonicalName;
            }
        }

        /// <summary>
        /// インデックスのタイププロパティ
        /// </summary>
        private DtIndexType m_indexType;
        /// <summary>
        /// インデックスのタイプを取得するプロパティ
        /// </summary>
        public DtIndexType IndexType
        {
            get
            {
                return m_indexType;
            }
        }

        /// <summary>
        /// インデックスのDisplayNameプロパティ
        /// </summary>
        public String DisplayName
        {
            get
            {
                return ItemProperty.DisplayName;
            }
        }

        /// <summary>
        /// インデックスのRequiredPropertyMarkプロパティ
        /// </summary>
        public String RequiredPropertyMark
        {
            get
            {
                // A required item gets "*" next to its label, and an optional one gets an empty
                // string.
                if (ItemProperty.IsRequired)
                {
                    return "*";
                }
                return String.Empty;
            }
        }

        /// <summary>
        /// インデックスのItemPropertyプロパティ
        /// </summary>
        [CLSCompliant(false)]
        public CDtItemProperty ItemProperty { get; private set; }

        /// <summary>
        /// 検索指定文字入力コントロールIsKeyboardFocusWithinプロパティ
        /// </summary>
        public Boolean IsKeyboardFocusWithin
        {
            get
            {
                // When no control is attached yet, the row counts as not focused.
                if (SearchWordInputControl == null)
                {
                    return false;
                }
                return SearchWordInputControl.IsKeyboardFocusWithin;
            }
        }

        #region SearchWordInputControl プロパティ

        /// <summary>
        /// 検索指定文字入力コントロールプロパティ
        /// </summary>
        public virtual Control SearchWordInputControl
        {
            get;
            set;
        }
        #endregion

        #region SearchWordInputTextBox プロパティ

        /// <summary>
        /// 検索指定文字入力コントロールのTextBoxプロパティ
        /// </summary>
        public virtual TextBox SearchWordInputTextBox
        {
            get
            {
                // This is an exact type match, so a TextBox subclass gives null. The date and
                // choice rows override this to dig the text box out of their controls.
                if(SearchWordInputControl.GetType().Equals(typeof(TextBox))){
                    return SearchWordInputControl as TextBox; 
                }
                return null;
            }
        }

        #endregion

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtCategoryIndexItemViewModelBase()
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
        public CDtCategoryIndexItemViewModelBase(CDtItemProperty i_itemProperty, DtIndexType i_indexType)
            : base()
        {
            this.ItemProperty = i_itemProperty;
            this.m_indexType = i_indexType;
        }
        #endregion

        #region メソッド       

        #region SearchKeywordItem 取得メソッド
        /// <summary>
        /// 検索キーワードアイテム取得
        /// </summary>
        [CLSCompliant(false)]
        public virtual CDtItemProperty GetSearchKeywordItem()
        {
            // Writes the trimmed text back into Value, so the bound field shows it too, and a
            // notification fires whenever trimming changed the text.
            Value = CDtBrowserConvertUtility.TrimWhiteSpaceAndTab(Value);
            // Text that is null or empty after trimming means no condition for this row.
            if (String.IsNullOrEmpty(Value))
            {
                return null;
            }
            return CreateSearchKeywordItem(ItemProperty, Value);
        }
        #endregion

        #region ItemPropertyValue設定メソッド

        /// <summary>
        /// インデックスの値を設定するメソッド
        /// </summary>
        /// <param name="i_itemProperty">
        /// 設定するアイテムのプロパティ
        /// </param>
        internal virtual void setItemPropertyValue(CDtItemProperty i_itemProperty)
        {
            if ((i_itemProperty == null) || (i_itemProperty.Value == null))
            {
                Value = String.Empty;
                return;
            }
            // A stored value that is not a string becomes null here rather than empty.
            // GetSearchKeywordItem treats null and empty alike as no condition.
            Value = i_itemProperty.Value as string;
        }
        #endregion

        #region Clear メソッド

        /// <summary>
        /// 検索キーワードのクリアメソッド
        /// </summary>
        internal virtual void clearValue()
        {
            Value = String.Empty;
        }
        #endregion

        #region Clone メソッド

        /// <summary>
        /// クローンを取得するメソッド
        /// </summary>
        /// <returns>
        /// インスタンスのクローン
        /// </returns>
        public virtual object Clone()
        {
            return CloneInstance;
        }

        /// <summary>
        /// インスタンスのクローンを返すプロパティ
        /// </summary>
        /// <returns>
        /// インスタンスのクローン
        /// </returns>
        protected virtual CDtCategoryIndexItemViewModelBase CloneInstance
        {
            get
            {
                return  new CDtCategoryIndexItemViewModelBase(ItemProperty, IndexType) { Value = Value };
            }
        }
        #endregion

        #region CreateSearchKeywordItemデフォルト実装メソッド

        /// <summary>
        /// SearchKeywordItemデフォルト実装生成メソッド
        /// </summary>
        /// <param name="i_itemPropertyDefinition">
        /// 定義済みのプロパティ情報
        /// </param>
        /// <param name="i_value">
        /// アイテムの値
        /// </param>
        /// <returns>
        /// 生成した値を設定したCDtItemProperty
        /// </returns>
        [CLSCompliant(false)]
        public static CDtItemProperty CreateSearchKeywordItem(CDtItemProperty i_itemPropertyDefinition, Object i_value)
        {
            // Without a definition there is nothing to copy, so null is returned, the same result
            // as no condition.
            if (i_itemPropertyDefinition == null)
            {
                return null;
            }
            // Value is set only on the object returned by CloneExceptValue;
            // i_itemPropertyDefinition.Value is never assigned here.
            CDtItemProperty itemProperty = i_itemPropertyDefinition.CloneExceptValue();
            itemProperty.Value = i_value;
            return itemProperty;
        }
        #endregion
        #endregion
    }
}
