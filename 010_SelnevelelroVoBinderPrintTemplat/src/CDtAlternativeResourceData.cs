/*
 * Holds one alternative-resource entry. It pairs an enum attribute value with optional
 * paper-orientation and page-layout-order enums and four string keys: display text, reading,
 * tooltip and icon. Each constructor sets the values it is given, fills the rest with None enum
 * values or empty strings, and logs its entry and exit. All properties stay writable after
 * construction. ToString joins every property into one text for diagnostics.
 */
using System;
using System.Globalization;

namespace Selnevel.elroVo.Binder.PrintTemplate
{
    /// <summary>
    /// 	代替リソース情報の管理データ
    /// </summary>
    internal class CDtAlternativeResourceData
    {
        #region プロパティー
        /// <summary>
        /// Only logs; no property is assigned, so all of them keep their default null, unlike the
        /// other constructors, which fill unset values with None or empty strings.
        /// </summary>
        public CDtAlternativeResourceData()
        {
            // The finally block writes the end log entry even when code inside the try throws, so
            // every start entry has a matching end entry.
            try
            {
                // ロガーのIN/OUT出力(メソッドの関数)
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            finally
            {
                // ロガーのIN/OUT出力(メソッドの関数)
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Attribute-and-key form: paper orientation and layout order become None, and the reading,
        /// tooltip and icon keys become empty strings, so none of them is null after this
        /// constructor.
        /// </summary>
        public CDtAlternativeResourceData(Enum i_attributeValue, string i_resourceKey)
        {
            try
            {
                // ロガーのIN/OUT出力(メソッドの関数)
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_attributeValue, i_resourceKey);

                // Arguments are stored as given, without validation, so a null attribute or key
                // passed here stays null.
                this.AttributeValue = i_attributeValue;
                this.ResourceKey = i_resourceKey;
                this.PaperOrient = Common.DtPaperOrient.None;
                this.PageLayoutOrder = Common.DtPageLayoutOrder.None;
                this.ReadingResourceKey = string.Empty;
                this.ToolTipResourceKey = string.Empty;
                this.IconKey = string.Empty;
            }
            finally
            {
                // ロガーのIN/OUT出力(メソッドの関数)
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Adds paper orientation; only the layout order falls back to None, and the three
        /// secondary keys to empty strings.
        /// </summary>
        public CDtAlternativeResourceData(Enum i_attributeValue, Enum i_paperOrient, string i_resourceKey)
        {
            try
            {
                // ロガーのIN/OUT出力(メソッドの関数)
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_attributeValue, i_paperOrient, i_resourceKey);

                this.AttributeValue = i_attributeValue;
                this.PaperOrient = i_paperOrient;
                this.ResourceKey = i_resourceKey;
                this.PageLayoutOrder = Common.DtPageLayoutOrder.None;
                this.ReadingResourceKey = string.Empty;
                this.ToolTipResourceKey = string.Empty;
                this.IconKey = string.Empty;
            }
            finally
            {
                // ロガーのIN/OUT出力(メソッドの関数)
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Full form covering all three enums; only the reading, tooltip and icon keys default to
        /// empty, and they can be assigned later through their setters.
        /// </summary>
        public CDtAlternativeResourceData(Enum i_attributeValue, Enum i_paperOrient, Enum i_pageLayoutOrder, string i_resourceKey)
        {
            try
            {
                // ロガーのIN/OUT出力(メソッドの関数)
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_attributeValue, i_paperOrient, i_pageLayoutOrder, i_resourceKey);

                this.AttributeValue = i_attributeValue;
                this.PaperOrient = i_paperOrient;
                this.PageLayoutOrder = i_pageLayoutOrder;
                this.ResourceKey = i_resourceKey;
                this.ReadingResourceKey = string.Empty;
                this.ToolTipResourceKey = string.Empty;
                this.IconKey = string.Empty;
            }
            finally
            {
                // ロガーのIN/OUT出力(メソッドの関数)
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
		/// <summary>用途別適応の属性値</summary>
		public Enum AttributeValue { get; set; }
		/// <summary>用紙方向</summary>
		public Enum PaperOrient { get; set; }
		/// <summary>ページ配置順序</summary>
		public Enum PageLayoutOrder { get; set; }
		/// <summary>表示する言語の情報のキー</summary>
		public string ResourceKey { get; set; }
		/// <summary>読み情報のリソースキー</summary>
		public string ReadingResourceKey { get; set; }
        /// <summary>ToolTip情報のキー</summary>
		public string ToolTipResourceKey { get; set; }
        /// <summary>アイコン画像のキー</summary>
		public string IconKey { get; set; }
        /// <summary>
        ///		要素文字列取得
        /// </summary>
		/// <returns>要素文字列</returns>
		public override string ToString()
        {
            // Uses the current culture for formatting. Any null property, such as one left unset
            // by the parameterless constructor, is inserted as empty text rather than causing an
            // exception.
            return string.Format(CultureInfo.CurrentCulture, 
                "AttributeValue : {0} PaperOrient : {1} PageLayoutOrder : {2}" + 
                "ResourceKey : {3} ReadingResourceKey : {4} ToolTipResourceKey : {5}" +
                "IconKey : {6}", 
				AttributeValue, PaperOrient, PageLayoutOrder,
				ResourceKey, ReadingResourceKey, ToolTipResourceKey, 
                IconKey);
        }
        #endregion
    }
}
