/*
 * Holds a memo sticky-note color as a search condition and keeps it in step with a
 * CDtMemoColorComboBox once one is attached. While a combo box is attached it is the source of
 * truth: reading Value pulls its MemoIconColor into the field, and setting Value pushes a
 * differing color back through SetSelectedItem. The color goes out as a keyword of "#" plus the
 * color's Name. setItemPropertyValue reads a "#"-prefixed hexadecimal string back into a
 * DtMemoIconType, with NoColor as both the fallback and the cleared state.
 */
using System;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using System.Windows.Controls;
using Selnevel.elroVo.Browser.View;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// メモ付箋色タイプのViewModel
    /// </summary>
    public class CDtCategoryIndexItemMemoColorViewModel : CDtCategoryIndexItemViewModelBase
    {
        /// <summary>
        /// 検索指定文字入力コントロールの変数
        /// </summary>
        private Control m_searchWordInputControl;

        /// <summary>
        /// 検査文字入力コントロールのプロパティ
        /// </summary>
        public override Control SearchWordInputControl
        {
            get
            {
                return m_searchWordInputControl;
            }
            set
            {
                // Because of the as cast, any control that is not a CDtMemoColorComboBox is stored
                // as null, which detaches the view model from its control.
                CDtMemoColorComboBox combobox = value as CDtMemoColorComboBox;
                // The stored color is pushed into the combo box only on the first attachment.
                // Replacing an already attached control does not push it.
                if(m_searchWordInputControl == null && combobox != null){
                    combobox.SetSelectedItem(m_value);
                }
                m_searchWordInputControl = combobox;
            }
        }

        #region プロパティ

        private DtMemoIconType m_value;
        /// <summary>
        /// メモ付箋を保持するプロパティ
        /// </summary>
        public new DtMemoIconType Value
        {
            get
            {
                // The combo box is read first, so a color picked in the view overwrites the field
                // before it is returned.
                CDtMemoColorComboBox comboBox = SearchWordInputControl as CDtMemoColorComboBox;
                if (comboBox != null)
                {
                    if (comboBox.MemoIconColor != this.m_value)
                    {
                        this.m_value = comboBox.MemoIconColor;
                    }
                }
                return m_value;
            }
            set
            {
                // Unlike the base Value, this raises no change notification. Instead, the attached
                // combo box is updated directly.
                if (m_value != value)
                {
                    m_value = value;
                }
                CDtMemoColorComboBox comboBox = SearchWordInputControl as CDtMemoColorComboBox;
                if(comboBox != null){
                    if(comboBox.MemoIconColor != this.m_value){
                        comboBox.SetSelectedItem(this.m_value);
                    }
                }
            }
        }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtCategoryIndexItemMemoColorViewModel()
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
        public CDtCategoryIndexItemMemoColorViewModel(CDtItemProperty i_itemProperty, DtIndexType i_indexType)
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
            // Both NoColor and None mean no condition, so no keyword is produced.
            if (DtMemoIconType.NoColor.Equals(Value) || DtMemoIconType.None.Equals(Value))
            {
                return null;
            }
            var color = CDtBrowserConvertUtility.MemoIconTypeToColor(Value);
            String memoIconColorValue = "#" + color.Name;
            return CreateSearchKeywordItem(ItemProperty, memoIconColorValue);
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
            // NoColor is what remains for a null property, a value that is not a string or is
            // empty, or text that fails the pattern.
            DtMemoIconType memoIconColor = DtMemoIconType.NoColor;
            if ((i_itemProperty != null) && (i_itemProperty.Value != null))
            {   
                var value = i_itemProperty.Value as string;
                if(!string.IsNullOrEmpty(value)){
                    if(System.Text.RegularExpressions.Regex.IsMatch(value, "^[#][0-9a-fA-F{8}]+$")){
                        // Drops the leading "#" so that only the characters after it reach
                        // MemoIconHexadecimalToType.
                        value = value.Remove(0, 1);
                        memoIconColor = CDtBrowserConvertUtility.MemoIconHexadecimalToType(value);
                     }
                }
            }
            Value = memoIconColor;
        }
        #endregion

        #region Clear メソッド

        /// <summary>
        /// 検索キーワードのクリアメソッド
        /// </summary>
        internal override void clearValue()
        {
            Value = DtMemoIconType.NoColor;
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
        protected new CDtCategoryIndexItemMemoColorViewModel CloneInstance
        {
            get
            {
                // The initializer order matters. Value is set while the clone has no control, so
                // only the field changes. Attaching the same combo box afterwards is the clone's
                // first attachment, so it pushes that color back, which is the color the source
                // just read from it.
                return new CDtCategoryIndexItemMemoColorViewModel(ItemProperty, IndexType) { Value = Value, SearchWordInputControl = SearchWordInputControl};
            }
        }
        #endregion
    }
}
