namespace Selnevel.elroVo.Editor.Annotation.Upgrade
{
    /// <summary>
    /// 定数定義
    /// </summary>
    internal static class CDtDefines
    {
        //--------------------------------------------------------------------------
        // 帳票陰影関連の文字列
        //--------------------------------------------------------------------------
        /// <summary>帳票陰影種別テキストスタンプ</summary>
        internal const string ANNOTATION_STAMPTYPE_TEXTSTAMP = "TextStamp";
        /// <summary>帳票陰影種別日付スタンプ</summary>
        internal const string ANNOTATION_STAMPTYPE_DATESTAMP = "DateStamp";
        /// <summary>帳票陰影種別テキストスタンプV310</summary>
        internal const string ANNOTATION_STAMPTYPE_TEXTSTAMPV310 = "TextStampV310";
        /// <summary>帳票陰影種別テキストスタンプV410横書</summary>
		internal const string ANNOTATION_STAMPTYPE_HORIZONTAL_TEXTSTAMPV410 = "HorizontalTextStampV410";
        /// <summary>帳票陰影種別画像スタンプ</summary>
        internal const string ANNOTATION_STAMPTYPE_IMAGESTAMP = "ImageStamp";
        /// <summary>帳票陰影種別設定ファイル</summary>
        internal const string ANNOTATION_STAMPTYPE_SETTINGDATA = "SettingData";

        /// <summary>帳票注釈名テキスト</summary>
        internal const string ANNOTATION_TYPE_TEXT = "Text";
        /// <summary>帳票注釈名テキストボックス</summary>
        internal const string ANNOTATION_TYPE_TEXTBOX = "TextBox";
        /// <summary>帳票注釈名テキストメモ</summary>
        internal const string ANNOTATION_TYPE_TEXTMEMO = "TextMemo";

        //--------------------------------------------------------------------------
        // お気に入り注釈関連の文字列
        //--------------------------------------------------------------------------
        /// <summary>お気に入り注釈XAML用名前空間</summary>
        internal const string FAVORITEANNOTATION_NAMESPACE =
            "http://schemas.microsoft.com/winfx/2006/xaml";

        /// <summary>お気に入り注釈XMLタグ名用名前空間プレフィックス文字列</summary>
        internal const string FAVORITEANNOTATION_NAMESPACE_PREFIX_STRING = "x";
        /// <summary>お気に入り注釈XMLタグ名用名前空間プレフィックス</summary>
        internal const string FAVORITEANNOTATION_NAMESPACE_PREFIX = "//x:";

        /// <summary>注釈1行目テキスト注釈属性名UpperTextタグ</summary>
        internal const string ANNOTATION_UPPERTEXT_TAG = "UpperText";
        /// <summary>注釈2行目テキスト注釈属性名MiddleTextタグ</summary>
        internal const string ANNOTATION_MIDDLETEXT_TAG = "MiddleText";
        /// <summary>注釈3行目テキスト注釈属性名LowerTextタグ</summary>
        internal const string ANNOTATION_LOWERTEXT_TAG = "LowerText";
        /// <summary>日時注釈属性名Textタグ</summary>
        internal const string ANNOTATION_TEXT_TAG = "Text";
        /// <summary>日時注釈属性名DefaultDateStampIDタグ</summary>
        internal const string ANNOTATION_DEFAULTDATESTAMPID_TAG = "DefaultDateStampID";
    }
}
