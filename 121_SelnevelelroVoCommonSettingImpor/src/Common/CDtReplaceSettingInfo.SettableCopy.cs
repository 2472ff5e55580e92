/*
 * Mutable record naming one setting to rewrite during user-settings import: the file, the setting
 * inside it, an optional attribute, and the DtReplaceKind that picks how the replacement is done.
 * All four properties have public setters, so callers may change them after construction.
 */
using System.Windows;
using Selnevel.elroVo.Common.SettingImportExportLib.GUI;
using Selnevel.elroVo.Common.Utility;

namespace Selnevel.elroVo.Common.SettingImportExportLib.Common
{
    /// <summary>
    /// ユーザ設定ファイルインポート置換設定情報
    /// </summary>
 internal class CDtReplaceSettingInfo
    {
        // ファイル名
        public string FileName { get; set; }
        // 設定値
        public string SettingName { get; set; }
        // 属性値
        public string AttributeName { get; set; }
        // 置換情報種別
        public DtReplaceKind ReplaceKind { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_fileName">ファイル名</param>
        /// <param name="i_settingName">設定値</param>
        /// <param name="i_replaceKind">置換情報種別</param>
        public CDtReplaceSettingInfo(string i_fileName, string i_settingName, DtReplaceKind i_replaceKind)
        {
            this.FileName = i_fileName;
            this.SettingName = i_settingName;
            // The three-argument form stores an empty string rather than null, so AttributeName
            // can be compared or concatenated without a null check.
            this.AttributeName = string.Empty;
            this.ReplaceKind = i_replaceKind;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_fileName">ファイル名</param>
        /// <param name="i_settingName">設定値</param>
        /// <param name="i_attributeName">属性値</param>
        /// <param name="i_replaceKind">置換情報種別</param>
        public CDtReplaceSettingInfo(string i_fileName, string i_settingName, string i_attributeName, DtReplaceKind i_replaceKind)
        {
            this.FileName = i_fileName;
            this.SettingName = i_settingName;
            // The attribute name is stored as given; a null argument is not turned into an empty
            // string here.
            this.AttributeName = i_attributeName;
            this.ReplaceKind = i_replaceKind;
        }
    }
}
