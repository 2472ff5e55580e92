namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>カテゴリ用コンスタントクラス</summary>
    public static class CDtCategoryConstants
    {
        /// <summary>カテゴリの文書アイコン列のアイテムプロパティID</summary>
        public const string ITEM_PROPERTY_CATEGORY_DOCUMENT_ICON = "Selnevel.elroVo.CategoryDocumentIcon";
    }
}
