/*
 * Holds a header string and an arbitrary content object for one list item. Replacing either value
 * raises a property-change notification through the base class's NotifyPropertyChanged, named with
 * the PROPERTY_NAME_* constants. ToString joins the base text with both values.
 */
using System.Globalization;

namespace Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common {
    /// <summary>
    /// リストアイテムのViewModel
    /// </summary>
    public class CDtListItemViewModel : Selnevel.elroVo.Common.SystemSettings.Common.ViewModelBase {
        #region define
        /// <summary>
        /// ＨＥＡＤＥＲ変数名
        /// </summary>
        public const string PROPERTY_NAME_HEADER = "Header";
        /// <summary>
        /// ＣＯＮＴＥＮＴ変数名
        /// </summary>
        public const string PROPERTY_NAME_CONTENT = "Content";
        #endregion

        #region Field
        /// <summary>
        /// Header用変数
        /// </summary>
        private string _header = null;
        /// <summary>
        /// Content用変数
        /// </summary>
        private object _content = null;
        #endregion

        #region Properties
        /// <summary>
        /// Header Property
        /// </summary>
        public string Header {
            get {
                return this._header;
            }
            set {
                // A change is detected with the old value's Equals, so setting an equal string
                // raises nothing, while a null field makes every assignment store and notify, even
                // another null. Example: "A" then "A" notifies once; null then null notifies both
                // times.
                if ((this._header == null) || !this._header.Equals(value)) {
                    this._header = value;
                    NotifyPropertyChanged(PROPERTY_NAME_HEADER);
                }
            }
        }

        /// <summary>
        /// Content Property
        /// </summary>
        public object Content {
            get {
                return this._content;
            }
            set {
                // Same rule as Header, but Equals is the current content's own: boxed numbers and
                // strings compare by value, while a reference type without an Equals override
                // counts as unchanged only when the same instance is assigned.
                if ((this._content == null) || !this._content.Equals(value)) {
                    this._content = value;
                    NotifyPropertyChanged(PROPERTY_NAME_CONTENT);
                }
            }
        }
        #endregion

        #region Method
        /// <summary>
        /// すべてを文字列化する。
        /// </summary>
        /// <returns>すべてを文字列化したもの</returns>
        public override string ToString() {
            // CurrentCulture formats a culture-sensitive Content such as a number or date in the
            // user's locale; a null Header or Content prints as empty text.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}, Header : {1}, Content : {2}", base.ToString(), this.Header, this.Content);
        }
        #endregion
    }
}
