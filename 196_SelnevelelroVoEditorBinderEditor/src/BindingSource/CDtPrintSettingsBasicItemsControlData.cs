/*
 * Bindable data for a basic print setting chosen from a list. Items holds display copies of the
 * model's alternatives and SelectedItem the current choice, alongside the inherited item key,
 * visibility and enabled state. SetItems refills the same collection, and CoerceSelectItem sets
 * the choice with a forced notification; the SelectedItem setter notifies only on a change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;

namespace Selnevel.elroVo.Editor.Binder.Editor.BindingSource
{
    /// <summary>
    /// 印刷用紙設定基本用アイテムコントロールデータ
    /// </summary>
    public class CDtPrintSettingsBasicItemsControlData : CDtItemsControlData
    {
        #region プロパティ名
        /// <summary>
        /// SelectedItemのプロパティ名
        /// </summary>
        public static readonly string PROPERTY_NAME_SELECTED_ITEM
                                    = "SelectedItem";
        #endregion

        #region Items
        /// <summary>
        /// The collection instance is created once and never replaced, so bound views see Clear and
        /// Add through the collection's own change notifications rather than through a property
        /// change.
        /// </summary>
        private ObservableCollection<CDtPrintSettingsBasicItemData> _items = new ObservableCollection<CDtPrintSettingsBasicItemData>();

        /// <summary>
        /// 選択型項目群
        /// </summary>
        public ObservableCollection<CDtPrintSettingsBasicItemData> Items
        {
            get
            {
                return _items;
            }
        }
        #endregion

        #region SelectedItem
        /// <summary>
        /// SelectedItem starts as an empty item, not null.
        /// </summary>
        private CDtPrintSettingsBasicItemData _selectedItem = new CDtPrintSettingsBasicItemData();

        /// <summary>
        /// 選択中アイテム
        /// </summary>
        public CDtPrintSettingsBasicItemData SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                // object.Equals defers to CDtPrintSettingsBasicItemData's Equals, so an item that
                // compares equal to the current one is neither stored nor announced.
                if (!Equals(this._selectedItem, value))
                {
                    this._selectedItem = value;
                    OnPropertyChanged(CDtPrintSettingsBasicItemsControlData.PROPERTY_NAME_SELECTED_ITEM);
                }
            }
        }
        #endregion

        /// <summary>
        /// コンストラクタ。
        /// 本クラスが扱う種類を設定します
        /// </summary>
        /// <param name="i_itemKey">アイテムキー情報</param>
        public CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey i_itemKey)
            : base(i_itemKey)
        {
            //none handling
        }

        /// <summary>
        /// 項目が有効なモードである場合はモデルからの入力値で表示を更新する際に呼ばれます。
        /// </summary>
        /// <param name="i_items">選択肢群</param>
        public void SetItems(
            IList<IDtAlternativeItem> i_items)
        {
            // A null list fails before the collection is touched, so the existing items stay in
            // place.
            if (i_items == null)
            {
                throw new ArgumentNullException("i_items");
            }
            // The collection is cleared first, so an empty list leaves Items empty; this method
            // does not change SelectedItem.
            this._items.Clear();

            // Each element is cast to CDtStandardAlternativeItem. An element of another type
            // throws InvalidCastException in the middle of the loop, leaving only the items added
            // so far.
            foreach (CDtStandardAlternativeItem item in i_items)
            {
                var copyItem = new CDtPrintSettingsBasicItemData();
                copyItem.ID = item.ID;
                copyItem.Name = item.Name;
                copyItem.ShortName = item.ShortName;
                copyItem.LongName = item.LongName;
                copyItem.IsNameFromDevice = item.IsNameFromDevice;
                copyItem.IconSource = item.IconSource;
                // Each copy takes this control's key, not anything from the source item.
                copyItem.ItemKey = this.ItemKey;
                copyItem.IconSource16 = item.IconSource16;
                copyItem.IconSource32 = item.IconSource32;
                this._items.Add(copyItem);
            }
        }

        /// <summary>
        /// 項目を無効化するモード場合はモデルからの入力値で表示を更新する際に呼ばれます。
        /// </summary>
        /// <param name="i_selectedItem">選択中のアイテム</param>
        public void CoerceSelectItem(
            CDtPrintSettingsBasicItemData i_selectedItem)
        {
            // This sets and notifies even when the same item is passed, so bound views read the
            // selection again; null is accepted.
            this._selectedItem = i_selectedItem;
            this.OnPropertyChanged(
                    CDtPrintSettingsBasicItemsControlData.PROPERTY_NAME_SELECTED_ITEM);
        }

        /// <summary>
        /// ToStringメソッド
        /// </summary>
        /// <returns>文字列情報</returns>
        public override string ToString()
        {
            StringBuilder l_fmt = new StringBuilder();
            l_fmt.AppendFormat(
                CultureInfo.CurrentCulture,
                "base:{0}, ",
                base.ToString());
            l_fmt.AppendFormat(
                CultureInfo.CurrentCulture,
                "{0}:{1}, ",
                CDtPrintSettingsBasicItemsControlData.PROPERTY_NAME_SELECTED_ITEM,
                SelectedItem);
            // The collection is formatted with its own ToString, not item by item.
            l_fmt.AppendFormat(
                CultureInfo.CurrentCulture,
                "Items:{0}, ",
                this.Items);

            return l_fmt.ToString();
        }
    }
}
