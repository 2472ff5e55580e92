/*
 * Holds a date search condition for one index row. The entered text stays in the inherited string
 * Value, so the base class trims it and builds the keyword. This class only adds access to the
 * text box inside a CDtEditableDateTimePicker, plus a Clone that copies the definition, index type
 * and Value.
 */
using System;
using Selnevel.elroVo.Common.Data;
using System.Windows.Controls;
using System.Windows;
using Selnevel.elroVo.Browser.View;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// 日付タイプのViewModel
    /// </summary>
    public class CDtCategoryIndexItemDateTimeViewModel : CDtCategoryIndexItemViewModelBase
    {
        #region SearchWordInputTextBox プロパティ

        /// <summary>
        /// 検索指定文字入力コントロールのTextBoxプロパティ
        /// </summary>
        public override TextBox SearchWordInputTextBox
        {
            get
            {
                // This is an exact type test against CDtEditableDateTimePicker. For any other
                // control null is returned, and the control must already be set before this is
                // read.
                if (SearchWordInputControl.GetType().Equals(typeof(CDtEditableDateTimePicker)))
                {
                    // Passes the name "DisplayTextBox" to the lookup together with the picker
                    // control.
                    return CDtViewGetUtility.FindTextBox(SearchWordInputControl, "DisplayTextBox");
                }
                return null;
            }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtCategoryIndexItemDateTimeViewModel()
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
        public CDtCategoryIndexItemDateTimeViewModel(CDtItemProperty i_itemProperty, DtIndexType i_indexType)
            : base(i_itemProperty, i_indexType)
        {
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
        protected new CDtCategoryIndexItemDateTimeViewModel CloneInstance
        {
            get
            {
                // Value is a string here, so the clone holds the same text as the source.
                return new CDtCategoryIndexItemDateTimeViewModel(ItemProperty, IndexType){Value = Value};
            }
        }
        #endregion
    }
}
