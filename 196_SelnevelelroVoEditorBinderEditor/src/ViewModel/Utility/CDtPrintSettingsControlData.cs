/*
 * Holds the state of one print-settings control (a value, a maximum, enabled and visible flags,
 * and a list of alternative items) in a form that XmlSerializer can write and read. Items is
 * excluded from XML, and XmlItems stands in for it. Each read of XmlItems rebuilds a concrete-type
 * list from Items, so only CDtStandardAlternativeItem instances are written. When Items is null or
 * empty, XmlItems returns the list last assigned to it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility
{
    /// <summary>
    /// 印刷設定コントロールデータ格納クラス
    /// </summary>
    public class CDtPrintSettingsControlData
    {
        /// <summary>
        /// XML出力用 アイテム
        /// </summary>
        private List<CDtStandardAlternativeItem> _xmlItems;

        /// <summary>
        /// アイテム
        /// <para>XML出力対象外</para>
        /// </summary>
        [XmlIgnore]
        public IList<IDtAlternativeItem> Items { get; set; }

        /// <summary>
        /// XML用製本様式のアイテム
        /// </summary>
        [XmlArray(ElementName = "XmlItems")]
        [XmlArrayItem(ElementName = "XmlItem")]
        public List<CDtStandardAlternativeItem> XmlItems
        {
            get
            {
                // The backing list is created on first access, so the getter never returns null.
                if (_xmlItems == null)
                {
                    _xmlItems = new List<CDtStandardAlternativeItem>();
                }
                // An empty or null Items leaves the previous contents in place instead of clearing
                // them.
                if (Items != null && 0 < Items.Count)
                {
                    _xmlItems.Clear();
                    foreach (IDtAlternativeItem item in Items)
                    {
                        // Items of any other IDtAlternativeItem type are skipped: with three
                        // items, one of another type, XmlItems holds two.
                        CDtStandardAlternativeItem standardAlternativeItem = item as CDtStandardAlternativeItem;
                        if (standardAlternativeItem != null)
                        {
                            _xmlItems.Add(standardAlternativeItem);
                        }
                    }
                }
                return _xmlItems;
            }
            set
            {
                // A null assignment is ignored; otherwise the elements are copied into the
                // existing backing list, so later changes to the assigned list are not seen here.
                if (value != null)
                {
                    if (_xmlItems == null)
                    {
                        _xmlItems = new List<CDtStandardAlternativeItem>();
                    }
                    _xmlItems.Clear();
                    foreach (CDtStandardAlternativeItem item in value)
                    {
                        _xmlItems.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// 値
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// 最大値
        /// </summary>
        public object MaxValue { get; set; }

        /// <summary>
        /// 使用可能フラグ
        /// </summary>
        public bool? IsEnable { get; set; }

        /// <summary>
        /// コントロール可視性
        /// </summary>
        public bool? IsVisible { get; set; }

        /// <summary>
        /// 初期化
        /// </summary>
        public CDtPrintSettingsControlData()
        {
        }

        /// <summary>
        /// ToString
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // base.ToString gives the type name, while Items and the object-typed values are
            // appended through their own ToString.
            sb.Append("Base: ").Append(base.ToString());
            sb.Append(" Items: ").Append(Items);
            sb.Append(" Value: ").Append(Value);
            sb.Append(" MaxValue: ").Append(MaxValue);
            sb.Append(" IsEnable: ").Append(IsEnable);
            sb.Append(" IsVisible: ").Append(IsVisible);
            return sb.ToString();
        }
    }
}
