/*
 * Backs the control that picks an icon for a print pattern. It holds the candidate icon items in
 * an ObservableCollection along with the currently selected item, and raises PropertyChanged only
 * for SelectedItem changes. Items has no setter, so the collection instance never changes, and
 * additions and removals are reported by the collection's own change events.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Globalization;

using Selnevel.elroVo.Binder.PrintTemplate;

namespace Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items
{
    /// <summary>
    /// 印刷パターンに設定するアイコンを決定するコントロールで使用するデータオブジェクトの基本クラス
    /// </summary>
    public class CDtPrintTemplateIconControlData : INotifyPropertyChanged
    {
        #region public static member variable

        #region プロパティ名

        /// <summary>
        /// SelectedItemプロパティのプロパティ名を表す定数。
        /// </summary>
        public static readonly String PROPERTY_NAME_SELECTED_ITEM = "SelectedItem";

        /// <summary>
        /// Itemsプロパティのプロパティ名を表す定数。
        /// </summary>
        public static readonly String PROPERTY_NAME_ITEMS = "Items";

        #endregion

        #endregion

        #region private member variable

        /// <summary>
        /// Both are created at construction. SelectedItem therefore starts as a new, empty item
        /// that is not in Items, rather than null.
        /// </summary>
        private ObservableCollection<CDtPrintTemplateIconItem> _items = new ObservableCollection<CDtPrintTemplateIconItem>();
        private CDtPrintTemplateIconItem _selectedItem = new CDtPrintTemplateIconItem();

        #endregion

        #region construction method

        /// <summary>
        /// CDtPrintTemplateIconControlDataクラスのデフォルトコンストラクタ
        /// </summary>
        public CDtPrintTemplateIconControlData()
        {

        }

        #endregion

        #region public method

        /// <summary>
        /// オブジェクトの文字列表現を取得する。
        /// </summary>
        /// <returns>オブジェクトの文字列表現。</returns>
        public override string ToString()
        {
            // base.ToString() is object.ToString, which yields the type name. The collection and
            // the selected item are formatted through their own ToString.
            return String.Format(CultureInfo.CurrentCulture, "base:{0}," + PROPERTY_NAME_ITEMS + ":{1}," + PROPERTY_NAME_SELECTED_ITEM + ":{2}", base.ToString(), this.Items, this.SelectedItem);
        }

        #endregion

        #region public property

        /// <summary>
        /// アイテムコレクションを取得する。
        /// </summary>
        public ObservableCollection<CDtPrintTemplateIconItem> Items
        {
            get { return this._items; }
        }

        /// <summary>
        /// 選択されているアイテムを取得・設定する。
        /// </summary>
        public CDtPrintTemplateIconItem SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                // Object.Equals calls the CDtItemData.Equals override. A different instance with
                // the same name, icon, selection, ID and key therefore counts as equal, so the old
                // instance stays and no event fires. IconSet is not part of that comparison.
                if (!Object.Equals(this._selectedItem, value))
                {
                    this._selectedItem = value;
                    OnPropertyChanged(PROPERTY_NAME_SELECTED_ITEM);
                }
            }
        }
        #endregion


        #region INotifyPropertyChanged メンバ

        /// <summary>
        /// プロパティ変更イベントを表します。
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region private method

        /// <summary>
        /// プロパティの変更により、他プロパティへの影響が発生した場合に呼び出す。
        /// </summary>
        /// <param name="i_info">影響を受けたプロパティ。</param>
        protected void OnPropertyChanged(String i_info)
        {
            // プロパティ変更イベントを発生させる。
            if (PropertyChanged != null)
            {
                // Raised with the constant name, so bindings to SelectedItem pick up the new
                // value.
                PropertyChanged(this, new PropertyChangedEventArgs(i_info));
            }
        }

        #endregion
    }
}
