/*
 * Adds ribbon presentation data to the common item data: a short and a long group name, plus 32×32
 * and 16×16 icons. Each raises PropertyChanged through the inherited OnPropertyChanged, and only
 * when its value actually changes. Equals and GetHashCode are inherited unchanged, so these four
 * properties play no part in equality or hashing. The print-settings and header/footer item
 * classes derive from this one.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items
{
    /// <summary>
    /// 印刷リボンの各セクションで使用するアイテムデータが持つデータオブジェクトクラス
    /// </summary>
    public class CDtPrintRibbonItemData : CDtItemData
    {
        #region 定数

        /// @name プロパティ名
        /// @{

        /// <summary>
        /// ShortNameプロパティのプロパティ名を表す定数。
        /// </summary>
        public static readonly String PROPERTY_NAME_SHORT_NAME = "ShortName";

        /// <summary>
        /// LongNameプロパティのプロパティ名を表す定数。
        /// </summary>
        public static readonly String PROPERTY_NAME_LONG_NAME = "LongName";

        /// <summary>
        /// IconSource32プロパティのプロパティ名を表す定数。
        /// </summary>
        public static readonly String PROPERTY_NAME_ICON_SOURCE_32 = "IconSource32";

        /// <summary>
        /// IconSource16プロパティのプロパティ名を表す定数。
        /// </summary>
        public static readonly String PROPERTY_NAME_ICON_SOURCE_16 = "IconSource16";

        /// @}

        #endregion

        #region construction method

        private String _shortName;
        /// <summary>
        /// The constructor sets none of these, so both names and both icons start null.
        /// </summary>
        private String _longName;
        private ImageSource _iconSource32;
        private ImageSource _iconSource16;

        /// <summary>
        /// CDtPrintRibbonItemDataクラスのデフォルトコンストラクタ
        /// </summary>
        public CDtPrintRibbonItemData()
        {
        }

        #endregion

        #region property

        /// <summary>
        /// ポップアップ表示で1段以上の多段表示とする場合(32mmサイズのボタンの場合)のグループ名称を取得・設定する。
        /// </summary>
        public String ShortName
        {
            get
            {
                return this._shortName;
            }
            set
            {
                // String.Equals is ordinal and null-safe, so assigning the same name twice, or
                // null over null, raises nothing. LongName below follows the same rule.
                if (String.Equals(this._shortName, value) == false)
                {
                    this._shortName = value;
                    OnPropertyChanged(PROPERTY_NAME_SHORT_NAME);
                }
            }
        }

        /// <summary>
        /// 1段表示とする場合(16mmサイズのボタンの場合)のグループ名称を取得・設定する。
        /// </summary>
        public String LongName
        {
            get
            {
                return this._longName;
            }
            set
            {
                if (String.Equals(this._longName, value) == false)
                {
                    this._longName = value;
                    OnPropertyChanged(PROPERTY_NAME_LONG_NAME);
                }
            }
        }

        /// <summary>
        /// 32×32のイメージを取得・設定する。
        /// </summary>
        public ImageSource IconSource32
        {
            get
            {
                return this._iconSource32;
            }
            set
            {
                // Object.Equals returns true for two nulls and otherwise uses the image's own
                // Equals. Assigning an icon that reports itself equal keeps the old instance and
                // raises no event; the 16×16 icon behaves the same way.
                if (Object.Equals(this._iconSource32, value) == false)
                {
                    this._iconSource32 = value;
                    OnPropertyChanged(PROPERTY_NAME_ICON_SOURCE_32);
                }
            }
        }

        /// <summary>
        /// 16×16のイメージを取得・設定する。
        /// </summary>
        public ImageSource IconSource16
        {
            get
            {
                return this._iconSource16;
            }
            set
            {
                if (Object.Equals(this._iconSource16, value) == false)
                {
                    this._iconSource16 = value;
                    OnPropertyChanged(PROPERTY_NAME_ICON_SOURCE_16);
                }
            }
        }

        #endregion

        #region public method

        /// <summary>
        /// 内容をあらわす文字列を返す。
        /// </summary>
        /// <returns>内容をあらわす文字列。</returns>
        public override string ToString()
        {
            StringBuilder buf = new StringBuilder();

            // base.ToString() brings in the inherited name, icon, selection, ID and key before the
            // ribbon fields. Every entry, including the last, ends with ", ".
            buf.AppendFormat(CultureInfo.CurrentCulture, "base:{0}, ", base.ToString());
            // The icons are listed before the names, which is the reverse of the order the
            // properties are declared.
            buf.AppendFormat(CultureInfo.CurrentCulture, "{0}:{1}, ", PROPERTY_NAME_ICON_SOURCE_32, this.IconSource32);
            buf.AppendFormat(CultureInfo.CurrentCulture, "{0}:{1}, ", PROPERTY_NAME_ICON_SOURCE_16, this.IconSource16);
            buf.AppendFormat(CultureInfo.CurrentCulture, "{0}:{1}, ", PROPERTY_NAME_SHORT_NAME, this.ShortName);
            buf.AppendFormat(CultureInfo.CurrentCulture, "{0}:{1}, ", PROPERTY_NAME_LONG_NAME, this.LongName);

            return buf.ToString();
        }

        #endregion
    }
}
