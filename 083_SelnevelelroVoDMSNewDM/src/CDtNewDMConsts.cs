using System;

namespace Selnevel.elroVo.DMS.NewDM
{
    /// <summary>
    /// NewDM切替で使う定数。
    /// Lists.asmx の GetListCollection/GetList が返す List・Field 要素の属性名と値、
    /// 表示定義ファイル(dt.iwu.template)の XPath、取得した属性のログ出力に使う区切りを持つ。
    /// </summary>
    internal static class CDtNewDMConsts
    {
        #region List要素の属性

        /// <summary>リストID(GUID)の属性名</summary>
        public const string KEY_ATTRIBUTE_ID = "ID";

        /// <summary>非表示リストかどうかの属性名</summary>
        public const string KEY_ATTRIBUTE_HIDDEN = "Hidden";

        /// <summary>リストのあるサイトの完全URLの属性名</summary>
        public const string KEY_ATTRIBUTE_WEBFULLURL = "WebFullUrl";

        /// <summary>既定ビューのURLの属性名</summary>
        public const string KEY_ATTRIBUTE_DEFAULTVIEWURL = "DefaultViewUrl";

        /// <summary>承認が有効かどうかの属性名</summary>
        public const string KEY_ATTRIBUTE_ENABLEMODERATION = "EnableModeration";

        /// <summary>チェックアウト必須かどうかの属性名</summary>
        public const string KEY_ATTRIBUTE_REQUIRECHECKOUT = "RequireCheckout";

        /// <summary>バージョン管理が有効かどうかの属性名</summary>
        public const string KEY_ATTRIBUTE_ENABLEVERSIONING = "EnableVersioning";

        /// <summary>マイナーバージョンが有効かどうかの属性名</summary>
        public const string KEY_ATTRIBUTE_ENABLEMINORVERSION = "EnableMinorVersion";

        /// <summary>List要素の真偽属性の真の値(大文字小文字を区別せずに比べる)</summary>
        public const string ATTRIBUTE_VALUE_TRUE = "True";

        #endregion

        #region Field要素の属性

        /// <summary>内部名の属性名(表示定義ファイルの ItemProperty の名前も同じ)</summary>
        public const string KEY_ATTRIBUTE_NAME = "Name";

        /// <summary>表示名の属性名</summary>
        public const string KEY_ATTRIBUTE_DISPLAYNAME = "DisplayName";

        /// <summary>フィールド型の属性名</summary>
        public const string KEY_ATTRIBUTE_TYPE = "Type";

        /// <summary>必須かどうかの属性名</summary>
        public const string KEY_ATTRIBUTE_REQUIRED = "Required";

        /// <summary>最大文字数の属性名</summary>
        public const string KEY_ATTRIBUTE_MAXLENGTH = "MaxLength";

        /// <summary>最小値の属性名</summary>
        public const string KEY_ATTRIBUTE_MIN = "Min";

        /// <summary>最大値の属性名</summary>
        public const string KEY_ATTRIBUTE_MAX = "Max";

        /// <summary>書式の属性名</summary>
        public const string KEY_ATTRIBUTE_FORMAT = "Format";

        /// <summary>日付のみの日時フィールドの書式の値</summary>
        public const string KEY_NEWDM_DATEONLY = "DateOnly";

        /// <summary>必須属性の真の値(大文字小文字を区別せずに比べる)</summary>
        public const string REQUIRED_ATTR_VALUE_TRUE = "TRUE";

        /// <summary>選択肢の要素名(ログ出力用)</summary>
        public const string NEWDM_CHOICE_ITEM = "CHOICES";

        #endregion

        #region フィールド型

        /// <summary>1行テキスト</summary>
        public const string PROPERTY_FORMAT_TEXT = "Text";

        /// <summary>複数行テキスト</summary>
        public const string PROPERTY_FORMAT_NOTE = "Note";

        /// <summary>数値</summary>
        public const string PROPERTY_FORMAT_NUMBER = "Number";

        /// <summary>日時</summary>
        public const string PROPERTY_FORMAT_DATETIME = "DateTime";

        /// <summary>はい/いいえ</summary>
        public const string PROPERTY_FORMAT_BOOLEAN = "Boolean";

        /// <summary>選択肢</summary>
        public const string PROPERTY_FORMAT_CHOICE = "Choice";

        #endregion

        #region アイテムプロパティ

        /// <summary>文字列型プロパティの Format の型名</summary>
        public static readonly string CLASS_TYPE_STRING = typeof(String).FullName;

        /// <summary>注記プロパティの項目名</summary>
        public const string ANNOTATION_ITEM = "Selnevel.elroVo.Annotation";

        /// <summary>表示定義ファイルのルート要素からの、アイテムプロパティ定義の XPath</summary>
        public const string TEMP_FILE_XPATH_PROPERTYDESCRIPTIONS_ITEMPROPERTY = "PropertyDescriptions/ItemProperty";

        #endregion

        #region ログ出力の区切り

        /// <summary>属性名と値の間</summary>
        public const string ARROW = "->";

        /// <summary>属性と属性の間</summary>
        public const string CONNECTOR_DELIMITER = ", ";

        /// <summary>選択肢の前</summary>
        public const string START_BRACKET = "[";

        /// <summary>選択肢の後</summary>
        public const string END_BRACKET = "]";

        #endregion
    }
}
