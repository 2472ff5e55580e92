/*
 * Icon item for the print-pattern icon control, adding an IconSet with change notification to the
 * common item data. Equality and hashing are inherited, so two items that differ only in IconSet
 * are equal. This also decides whether the icon control's SelectedItem setter replaces its current
 * value.
 */
using System;
using System.Globalization;

using Selnevel.elroVo.Binder.PrintTemplate;

namespace Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items
{
    /// <summary>
    /// 印刷パターンに設定するアイコンを決定するコントロールで使用するアイテムに持つデータオブジェクトクラスを表します。
    /// </summary>
    public class CDtPrintTemplateIconItem : CDtItemData
    {

        #region 定数

        /// @name プロパティ名
        /// @{

        /// <summary>
        /// IconSetプロパティのプロパティ名を表す定数。
        /// </summary>
        public static readonly String PROPERTY_NAME_ICONSET = "IconSet";

        /// @}

        #endregion

        #region construction method

        private CDtPrintTemplateIconSet _iconSet;

        /// <summary>
        /// CDtPrintTemplateIconItemクラスのデフォルトコンストラクタ
        /// </summary>
        public CDtPrintTemplateIconItem()
        {
        }

        #endregion

        #region public method

        /// <summary>
        /// 内容をあらわす文字列を返す。
        /// </summary>
        /// <returns>内容をあらわす文字列。</returns>
        public override string ToString()
        {
            // The inherited fields appear under "base:" ahead of the icon set.
            return String.Format(CultureInfo.CurrentCulture, "base:{0}," + PROPERTY_NAME_ICONSET + ":{1}", base.ToString(), this.IconSet);
        }

        #endregion
        #region property

        #region IconSetプロパティ

        /// <summary>
        /// アイコンに割り当てるのアイテムを取得・設定する。
        /// </summary>
        public CDtPrintTemplateIconSet IconSet
        {
            get
            {
                return this._iconSet;
            }
            set
            {
                // _iconSet starts null. Object.Equals treats two nulls as equal and otherwise uses
                // the icon set's own Equals, so only a difference it reports raises the event.
                if (Object.Equals(this._iconSet, value) == false)
                {
                    this._iconSet = value;
                    OnPropertyChanged(PROPERTY_NAME_ICONSET);
                }
            }
        }

        #endregion

        #endregion

    }
}
