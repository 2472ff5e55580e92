using Selnevel.elroVo.Common.SystemSettings.Common;
using Selnevel.elroVo.Configuration.SystemSettingsCommon;

namespace Selnevel.elroVo.Common.FaxCooperationSystemSettingsPlugin
{
    /// <summary>
    /// システム設定スパン名
    /// </summary>
    internal static class CDtFaxCooperationDefine
    {
        /// <summary>
        /// システム設定インポートエクスポート作業フォルダ名
        /// </summary>
        public const string IMPORT_EXPORT_WORK_FOLDER_NAME = "FaxCooperation";

        /// <summary>
        /// DocumentNameMatchingのデフォルト値
        /// </summary>
        internal const bool DEFAULT_IS_DOCUMENT_NAME_MATCHING = false;     

        /// <summary>
        /// ファイル名の名称を取得するためのパターン
        /// </summary>
        internal const string DEFAULT_DOCUMENT_NAME_RULE = "^(?&lt;registName&gt;[^-]+)-(?&lt;splitName2&gt;[^-]+)-(?&lt;splitName3&gt;[^-]+)";

        /// <summary>
        /// FAX番号項目ComboBoxのデフォルト値
        /// </summary>
        internal const string DEFAULT_SELECTED_FAX_SEND_KEY = DEFAULT_FAX_SEND_KEY_LIST_1;

        /// <summary>
        /// 分割文字ComboBoxのデフォルト値
        /// </summary>
        internal const string DEFAULT_SELECTED_SPLIT_CHARACTER = DEFAULT_SELECTED_SPLIT_CHARACTER_LIST_1;

        /// <summary>
        /// 市外局番のデフォルト値
        /// </summary>
        internal const string DEFAULT_SELECTED_AREA_CODE = "";     

        /// <summary>
        /// アドレス帳種別のデフォルト値
        /// </summary>
        internal const string DEFAULT_TARGET_ADDRESS_BOOK = "0";

        //FAX連携項目１
        internal const string DEFAULT_FAX_SEND_KEY_LIST_1 = "registName";

        //FAX連携項目２
        internal const string DEFAULT_FAX_SEND_KEY_LIST_2 = "faxNumber";

        //FAX連携項目１
        internal const string DEFAULT_SELECTED_SPLIT_CHARACTER_LIST_1 = "-";                

        //FAX連携項目２
        internal const string DEFAULT_SELECTED_SPLIT_CHARACTER_LIST_2 = "_";                

        //FAX連携項目３    
        internal const string DEFAULT_SELECTED_SPLIT_CHARACTER_LIST_3 = " ";                
        
        /// <summary>
        /// ファイル名に付加する印刷物の通し番号の付加位置のデフォルト値
        /// </summary>
        internal const string DEFAULT_SELECTED_DOCUMENT_NAME_POSITION = "1";
    }
}
