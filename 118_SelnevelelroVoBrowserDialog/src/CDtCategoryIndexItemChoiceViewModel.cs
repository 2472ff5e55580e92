/*
 * Holds a search condition picked from a fixed list of string choices for one index row. The
 * two-argument constructor copies the item's ChoiceItems into ChoiceItemList for the view to bind
 * to. The selected or typed text lives in the inherited string Value, and the base class turns it
 * into a keyword. SearchWordInputTextBox exposes the text box inside an editable combo box, and
 * Clone builds a new instance and hands it this instance's list.
 */
using Selnevel.elroVo.Common.Data;
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Selnevel.elroVo.Browser.View;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// 選択肢タイプのViewModel
    /// </summary>
    public class CDtCategoryIndexItemChoiceViewModel : CDtCategoryIndexItemViewModelBase
    {
        /// <summary>
        /// 検査文字入力コントロールのTextBoxプロパティ
        /// </summary>
        public override TextBox SearchWordInputTextBox
        {
            get
            {
                // This is an exact type test: only a control whose runtime type is
                // CDtEditableComboBox yields a text box, and any other control gives null.
                // SearchWordInputControl must be set before this is read.
                if (SearchWordInputControl.GetType().Equals(typeof(CDtEditableComboBox)))
                {
                    return CDtViewGetUtility.FindTextBox(SearchWordInputControl);
                }
                return null;
            }
        }

        #region 選択肢リストプロパティ

        /// <summary>
        /// Stays null after the parameterless constructor. The two-argument constructor always
        /// starts it as a new collection.
        /// </summary>
        private Collection<Object> m_choiceItemList;

        /// <summary>
        /// 選択肢リストプロパティ
        /// </summary>
        public Collection<Object> ChoiceItemList
        {
            get
            {
                return m_choiceItemList;
            }
        }
        #endregion

        #region SetChoiceItemList メソッド

        /// <summary>
        /// 選択肢リストを設定するメソッド
        /// </summary>
        /// <param name="i_choiceItemList">
        /// 選択肢リスト
        /// </param>
        public void SetChoiceItemList(Collection<Object> i_choiceItemList)
        {
            // Stores the reference as given, so later changes to the caller's collection are
            // visible through ChoiceItemList.
            m_choiceItemList = i_choiceItemList;
        }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtCategoryIndexItemChoiceViewModel()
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
        public CDtCategoryIndexItemChoiceViewModel(CDtItemProperty i_itemProperty, DtIndexType i_indexType)
            : base(i_itemProperty, i_indexType)
        {
            m_choiceItemList = new Collection<Object>();
            if ((i_itemProperty != null) && (i_itemProperty.ChoiceItems != null))
            {
                // Each choice item is read as a String and added in its original order.
                foreach (String item in i_itemProperty.ChoiceItems)
                {
                    m_choiceItemList.Add(item);
                }
            }
        }
        #endregion

        #region Clone メソッド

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
        protected new CDtCategoryIndexItemChoiceViewModel CloneInstance
        {
            get
            {
                // The constructor first fills a fresh list from ItemProperty, and
                // SetChoiceItemList then replaces it. As a result, the clone and the source share
                // one list object.
                CDtCategoryIndexItemChoiceViewModel viewModel = new CDtCategoryIndexItemChoiceViewModel(ItemProperty, IndexType) { Value = Value };
                viewModel.SetChoiceItemList(ChoiceItemList);
                return viewModel;
            }
        }
        #endregion
    }
}
