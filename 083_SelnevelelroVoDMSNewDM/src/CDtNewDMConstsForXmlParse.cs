namespace Selnevel.elroVo.DMS.NewDM
{
    /// <summary>
    /// NewDM切替で表示定義ファイル(dt.iwu.template)を読むための定数。
    /// </summary>
    internal static class CDtNewDMConstsForXmlParse
    {
        /// <summary>ItemProperty 要素の項目名の属性名</summary>
        public const string KEY_ATTRIBUTE_NAME = "Name";

        /// <summary>表示定義ファイルのルート要素からの、キャビネットプロパティ定義の XPath</summary>
        public const string TEMP_FILE_XPATH_CABINETPROPERTIES_ITEMPROPERTY = "CabinetProperties/ItemProperty";
    }
}
