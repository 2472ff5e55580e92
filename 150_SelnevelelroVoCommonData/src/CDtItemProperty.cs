/*
 * Describes one item property, which has a definition part (identifier, type, names, editability,
 * limits, choices and defaults) and a current Value. The definition fields live in a separate
 * holder instance referenced by m_define, and every definition property forwards its reads and
 * writes to that holder when one is present. Public constructors create a fresh holder. Clones
 * made through the protected copy constructor, Clone or CloneExceptValue point at the same holder,
 * so changing a definition property on one instance changes it on the original and on every clone.
 * Value and ExtensionInfo stay per instance. Equality compares the definition fields first and
 * then Value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Selnevel.elroVo.Common.Data {
    // 属性の定義及び属性の値を保持します.
    // ドキュメントのプロパティやフォルダの名称など.
    [Serializable]
    public class CDtItemProperty {

        // 属性の定義. クローン生成した場合は元のインスタンスと共有します.
        private CDtItemProperty m_define;

        /// <summary>
        /// These backing fields are read and written only when m_define is null. That is true for
        /// the holder created by the private constructor, and for an instance copied from a null
        /// original.
        /// </summary>
        private string m_item;
        private Type m_format;
        private string m_canonicalName;
        private string m_displayName;
        private bool m_isRequired;
        private DtItemProprtyType m_itemProprtyTypeELROVO;
        private bool m_isSearchable;
        private bool m_isSystemEditable;
        private bool m_isUserEditable;
        private bool m_isVisible;
        private DtPropertyOwner m_owner;
        private IList<Object> m_choiceItems;
        private int m_maxLength;
        private Object m_maxValue;
        private Object m_minValue;
        private DtTextType m_textType;
        private bool m_dateOnly;
        private int m_decimalCount;

        private bool m_isBooleanNullable;
        private object m_defaultValue;

        // アイテムのプロパティの識別子.
        public string Item {
            // Every definition property uses the same forwarding pattern: with a holder present,
            // reads and writes go to the holder's field, otherwise to this instance's own field.
            // The holder's own m_define is null, so forwarding never goes deeper than one step.
            get { return m_define != null ? m_define.m_item : m_item; }
            set {
                if (m_define == null) {
                    m_item = value;
                } else {
                    m_define.m_item = value;
                }
            }
        }

        // プロパティの型.
        // Typeの場合は System.Type型 int の場合は System.Int32型
        public Type Format {
            get { return m_define != null ? m_define.m_format : m_format; }
            set {
                if (m_define == null) {
                    m_format = value;
                } else {
                    m_define.m_format = value;
                }
            }
        }

        // プロパティの現在値
        public Object Value { get; set; }

        // プロパティの定義名.
        public string CanonicalName {
            // Some properties forward through the holder's property instead of its field. The
            // result is the same, because the holder resolves that property to its own field.
            get { return m_define != null ? m_define.CanonicalName : m_canonicalName; }
            set {
                if (m_define == null) {
                    m_canonicalName = value;
                } else {
                    m_define.CanonicalName = value;
                }
            }
        }

        // プロパティの表示名.
        public string DisplayName {
            get { return m_define != null ? m_define.DisplayName : m_displayName; }
            set {
                if (m_define == null) {
                    m_displayName = value;
                } else {
                    m_define.DisplayName = value;
                }
            }
        }

        // 必須項目か.
        public bool IsRequired {
            get { return m_define != null ? m_define.IsRequired : m_isRequired; }
            set {
                if (m_define == null) {
                    m_isRequired = value;
                } else {
                    m_define.IsRequired = value;
                }
            }
        }

        // プロパティの分類
        public DtItemProprtyType ItemProprtyTypeELROVO {
            // This property reads the holder's field directly but writes through the holder's
            // property; both paths end at the same field.
            get { return m_define != null ? m_define.m_itemProprtyTypeELROVO : m_itemProprtyTypeELROVO; }
            set {
                if (m_define == null) {
                    m_itemProprtyTypeELROVO = value;
                } else {
                    m_define.ItemProprtyTypeELROVO = value;
                }
            }
        }

        // 検索可能か.
        public bool IsSearchable {
            get { return m_define != null ? m_define.IsSearchable : m_isSearchable; }
            set {
                if (m_define == null) {
                    m_isSearchable = value;
                } else {
                    m_define.IsSearchable = value;
                }
            }
        }

        // システムが編集できる項目か.
        public bool IsSystemEditable {
            get { return m_define != null ? m_define.IsSystemEditable : m_isSystemEditable; }
            set {
                if (m_define == null) {
                    m_isSystemEditable = value;
                } else {
                    m_define.IsSystemEditable = value;
                }
            }
        }

        // ユーザーが編集できる項目か.
        public bool IsUserEditable {
            get { return m_define != null ? m_define.IsUserEditable : m_isUserEditable; }
            set {
                if (m_define == null) {
                    m_isUserEditable = value;
                } else {
                    m_define.IsUserEditable = value;
                }
            }
        }

        // 項目の表示が可能か.
        public bool IsVisible {
            get { return m_define != null ? m_define.IsVisible : m_isVisible; }
            set {
                if (m_define == null) {
                    m_isVisible = value;
                } else {
                    m_define.IsVisible = value;
                }
            }
        }

        // プロパティのオーナー.
        public DtPropertyOwner Owner {
            get { return m_define != null ? m_define.Owner : m_owner; }
            set {
                if (m_define == null) {
                    m_owner = value;
                } else {
                    m_define.Owner = value;
                }
            }
        }

        public IList<Object> ChoiceItems {
            get { return m_define != null ? m_define.ChoiceItems : m_choiceItems; }
            // The setter is private, so callers change the choice list through SetChoiceItems. The
            // list is stored by reference, not copied.
            private set {
                if (m_define == null) {
                    m_choiceItems = value;
                } else {
                    m_define.ChoiceItems = value;
                }
            }
        }

        public int MaxLength {
            get { return m_define != null ? m_define.MaxLength : m_maxLength; }
            set {
                if (m_define == null) {
                    m_maxLength = value;
                } else {
                    m_define.MaxLength = value;
                }
            }
        }

        public Object MaxValue {
            get { return m_define != null ? m_define.MaxValue : m_maxValue; }
            set {
                if (m_define == null) {
                    m_maxValue = value;
                } else {
                    m_define.MaxValue = value;
                }
            }
        }

        public Object MinValue {
            get { return m_define != null ? m_define.MinValue : m_minValue; }
            set {
                if (m_define == null) {
                    m_minValue = value;
                } else {
                    m_define.MinValue = value;
                }
            }
        }

        public DtTextType TextType {
            get { return m_define != null ? m_define.TextType : m_textType; }
            set {
                if (m_define == null) {
                    m_textType = value;
                } else {
                    m_define.TextType = value;
                }
            }
        }

        public bool DateOnly {
            get { return m_define != null ? m_define.DateOnly : m_dateOnly; }
            set {
                if (m_define == null) {
                    m_dateOnly = value;
                } else {
                    m_define.DateOnly = value;
                }
            }
        }

        public int DecimalCount {
            get { return m_define != null ? m_define.DecimalCount : m_decimalCount; }
            set {
                if (m_define == null) {
                    m_decimalCount = value;
                } else {
                    m_define.DecimalCount = value;
                }
            }
        }

        /// <summary>
        /// ExtensionInfo is not part of the shared definition: each instance keeps its own, and the
        /// equality methods do not compare it. CloneExceptValue leaves it null on the copy, while
        /// Clone builds a new one that carries over three of its values.
        /// </summary>
        public CDtItemPropertyExtensionInfo ExtensionInfo { get; set; }

        public bool IsBooleanNullable {
            get { return m_define != null ? m_define.IsBooleanNullable : m_isBooleanNullable; }
            set {
                if (m_define == null) {
                    m_isBooleanNullable = value;
                } else {
                    m_define.IsBooleanNullable = value;
                }
            }
        }

        public object DefaultValue {
            get { return m_define != null ? m_define.DefaultValue : m_defaultValue; }
            set {
                if (m_define == null) {
                    m_defaultValue = value;
                } else {
                    m_define.DefaultValue = value;
                }
            }
        }

        /// <summary>
        /// This type is resolved once for the class. The default constructor uses it as the initial
        /// Format, so a fresh property reports System.Object.
        /// </summary>
        private static Type objectType = Type.GetType("System.Object");

        // インスタンスの生成.

        // デフォルトのコンストラクタ.
        public CDtItemProperty() {
            // A new holder is created, so this instance shares its definition with no other
            // instance. Owner, ChoiceItems, MaxLength, MinValue, MaxValue and DecimalCount are not
            // set here and keep their type defaults, which are zero, null or the enum's zero
            // value.
            this.m_define = new CDtItemProperty(true);
            this.m_define.Item = String.Empty;
            this.m_define.Format = CDtItemProperty.objectType;
            this.Value = null;
            this.m_define.CanonicalName = String.Empty;
            this.m_define.DisplayName = String.Empty;
            this.m_define.IsRequired = false;
            this.m_define.IsVisible = false;
            this.m_define.ItemProprtyTypeELROVO = DtItemProprtyType.BASIC_ITEM_PROPERTY;
            this.m_define.IsSearchable = true;
            this.m_define.IsUserEditable = false;
            this.m_define.IsSystemEditable = false;
            this.m_define.TextType = DtTextType.None;
            this.m_define.DateOnly = false;
            this.m_define.IsBooleanNullable = false;
            this.m_define.DefaultValue = null;
        }

        /// <summary>
        /// Creates a definition holder whose m_define stays null, so its own property setters write
        /// straight into its fields. Passing false throws InvalidOperationException; every call
        /// shown here passes true.
        /// </summary>
        private CDtItemProperty(bool isDefine) {
            if (!isDefine) {
                throw new InvalidOperationException("use default constructor!");
            }
        }

        // コンストラクタ、全部入り.
        public CDtItemProperty(
            string i_Item,
            Type i_Format,
            Object i_Value,
            string i_CanonicalName,
            string i_DisplayName,
            bool i_IsRequired,
            bool i_IsVisible,
            DtItemProprtyType i_ItemProprtyTypeELROVO,
            bool i_IsSearchable,
            bool i_IsUserEditable,
            bool i_IsSystemEditable) {
            // Follows the same steps as the default constructor, except that the identifier, type,
            // value, names and flag set come from the arguments. TextType, DateOnly,
            // IsBooleanNullable and DefaultValue are still reset to their defaults.
            this.m_define = new CDtItemProperty(true);
            this.m_define.Item = i_Item;
            this.m_define.Format = i_Format;
            this.Value = i_Value;
            this.m_define.CanonicalName = i_CanonicalName;
            this.m_define.DisplayName = i_DisplayName;
            this.m_define.IsRequired = i_IsRequired;
            this.m_define.IsVisible = i_IsVisible;
            this.m_define.ItemProprtyTypeELROVO = i_ItemProprtyTypeELROVO;
            this.m_define.IsSearchable = i_IsSearchable;
            this.m_define.IsUserEditable = i_IsUserEditable;
            this.m_define.IsSystemEditable = i_IsSystemEditable;
            this.m_define.TextType = DtTextType.None;
            this.m_define.DateOnly = false;
            this.m_define.IsBooleanNullable = false;
            this.m_define.DefaultValue = null;
        }

        /// <summary>
        /// 項目名、型、値、正規名と読み取り専用かどうかを指定して生成します。
        /// 表示名以下の定義はデフォルトのコンストラクタと同じ値で、読み取り専用でなければユーザーとシステムが編集できます。
        /// </summary>
        public CDtItemProperty(string i_Item, Type i_Format, Object i_Value, string i_CanonicalName, bool isReadOnly = false)
            : this(i_Item, i_Format, i_Value, i_CanonicalName, String.Empty, false, false,
                   DtItemProprtyType.BASIC_ITEM_PROPERTY, true, !isReadOnly, !isReadOnly) {
        }

        // コンストラクタ、クローン用.
        protected CDtItemProperty(CDtItemProperty original) {
            // クローンの場合は定義を共有する.
            if (original != null) {
                // With a null original, m_define stays null and this instance keeps its definition
                // in its own fields, all at their type defaults.
                this.m_define = original.m_define;
            }
        }

        // 等価判定です. Valueを含めて判定します.
        public override bool Equals(object obj) {
            // Returns false for an argument that is not a CDtItemProperty, including null. Value
            // is compared with Object.Equals, so two null values count as equal.
            CDtItemProperty that = obj as CDtItemProperty;
            return that != null &&
                this.EqualsExceptValue(that) &&
                Object.Equals(this.Value, that.Value);
        }

        // Value以外のプロパティを判定.
        public bool EqualsExceptValue(Object i_that) {
            // An argument of another type becomes null through the as cast, and the typed overload
            // then returns false.
            CDtItemProperty that = i_that as CDtItemProperty;
            return this.EqualsExceptValue(that);
        }

        // 型を指定した等価判定.
        public bool Equals(CDtItemProperty i_compareObject) {
            // Applies the same rule as Equals(object), without the cast, when the argument is
            // already typed as CDtItemProperty.
            return i_compareObject != null &&
                this.EqualsExceptValue(i_compareObject) &&
                Object.Equals(this.Value, i_compareObject.Value);
        }

        // 型を指定したValue以外の等価判定.
        public bool EqualsExceptValue(CDtItemProperty i_compareObject) {
            // 判定要素.
            if (i_compareObject == null) {
                return false;
            }
            // Two instances sharing one holder always match here. Strings compare by content.
            // ChoiceItems, MinValue, MaxValue and DefaultValue are compared with == as object
            // references, so they match only when both refer to the same object or both are null.
            return
                this.Item == i_compareObject.Item &&
                this.Format == i_compareObject.Format &&
                this.CanonicalName == i_compareObject.CanonicalName &&
                this.DisplayName == i_compareObject.DisplayName &&
                this.IsRequired == i_compareObject.IsRequired &&
                this.IsSearchable == i_compareObject.IsSearchable &&
                this.ItemProprtyTypeELROVO == i_compareObject.ItemProprtyTypeELROVO &&
                this.IsUserEditable == i_compareObject.IsUserEditable &&
                this.IsSystemEditable == i_compareObject.IsSystemEditable &&
                this.IsVisible == i_compareObject.IsVisible &&
                this.ChoiceItems == i_compareObject.ChoiceItems &&
                this.MaxLength == i_compareObject.MaxLength &&
                this.MinValue == i_compareObject.MinValue &&
                this.MaxValue == i_compareObject.MaxValue &&
                this.TextType == i_compareObject.TextType &&
                this.DateOnly == i_compareObject.DateOnly &&
                this.Owner == i_compareObject.Owner &&
                this.DecimalCount == i_compareObject.DecimalCount &&
                this.IsBooleanNullable == i_compareObject.IsBooleanNullable &&
                this.DefaultValue == i_compareObject.DefaultValue;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        // Valueを除いたコピー.
        public virtual CDtItemProperty CloneExceptValue() {
            // The copy gets this instance's definition holder and a null Value; ExtensionInfo is
            // not copied.
            return this.CloneToExceptValue(new CDtItemProperty(this));
        }

        // コピー.
        public virtual CDtItemProperty Clone() {
            // Value is copied through ICloneable.Clone when it implements that interface.
            // Otherwise the copy holds the same reference, so a mutable value that is not
            // cloneable is shared with the original.
            CDtItemProperty ret = this.CloneToExceptValue(new CDtItemProperty(this));
            Object cloneObject = null;
            ICloneable valueObj = this.Value as ICloneable;
            if (valueObj != null) {
                // CloneableならClone()でコピー
                cloneObject = valueObj.Clone();

            } else {
                cloneObject = this.Value;
            }
            ret.Value = cloneObject;

            // The new ExtensionInfo receives only DefaultValue, DisplayName and RegexPattern from
            // this one.
            if (this.ExtensionInfo != null) {
                CDtItemPropertyExtensionInfo newExtensionInfo = new CDtItemPropertyExtensionInfo();
                newExtensionInfo.DefaultValue = this.ExtensionInfo.DefaultValue;
                newExtensionInfo.DisplayName = this.ExtensionInfo.DisplayName;
                newExtensionInfo.RegexPattern = this.ExtensionInfo.RegexPattern;
                ret.ExtensionInfo = newExtensionInfo;
            }

            return ret;
        }

        // Valueを除いてコピー先へ設定.
        public virtual CDtItemProperty CloneToExceptValue(CDtItemProperty io_destinationObject) {
            // A null destination throws ArgumentNullException before anything changes.
            if (io_destinationObject == null) {
                throw new ArgumentNullException("io_destinationObject");
            }

            // Only the definition link is replaced: the destination's earlier definition is
            // dropped, while its Value and ExtensionInfo stay as they were. The destination is
            // returned so a caller can use it directly, as Clone does.
            io_destinationObject.m_define = this.m_define;
            return io_destinationObject;
        }

        // デバッグ用の文字列化.
        public override string ToString() {
            // Produces Item and the full name of Format, plus Value when it is not null. For
            // example, Item x with the string value abc gives
            // Item=x;Format=System.String;Value=abc;.
            StringBuilder builder = new StringBuilder()
                .Append("Item=").Append(Item).Append(";")
                .Append("Format=").Append(this.readFormatFullName()).Append(";");
            if (Value != null) {
                builder.Append("Value=").Append(Value.ToString()).Append(";");
            }
            return builder.ToString();
        }

        public void SetChoiceItems(IList<Object> i_choiceItems) {
            // When a holder exists the list is stored in it, so every instance sharing that holder
            // sees the new choices.
            this.ChoiceItems = i_choiceItems;
        }

        public void TrimValue() {
            // Only a non-empty string Value is touched, and only trailing whitespace is removed: "
            // ab  " becomes " ab". Null, empty and non-string values are left unchanged.
            string strValue = this.Value as string;
            if (!String.IsNullOrEmpty(strValue)) {
                this.Value = strValue.TrimEnd();
            }
        }

        public void TrimDisplayName() {
            // Applies only to extension-type properties with a non-empty display name. DisplayName
            // lives in the definition, so every instance sharing it sees the trimmed name.
            if (this.ItemProprtyTypeELROVO == DtItemProprtyType.EXTENSION_ITEM_PROPERTY &&
                !String.IsNullOrEmpty(this.DisplayName)) {
                this.DisplayName = this.DisplayName.TrimEnd();
            }
        }

        private string readFormatFullName() {
            // Returns the text null for a missing Format, so ToString does not fail on it.
            if (this.Format != null) {
                return this.Format.FullName;
            } else {
                return "null";
            }
        }
    }
}
