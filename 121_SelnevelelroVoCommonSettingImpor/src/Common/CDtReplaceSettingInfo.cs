using Selnevel.iW.Common.Library.IO;

namespace Selnevel.elroVo.Common.SettingImportExportLib.Common
{
    /// <summary>
    /// DtReplaceKind 種別
    /// </summary>
    public enum DtReplaceKind
    {
        /// <summary>
        /// 参照リソースを置換
        /// </summary>
        ReferResource,
        /// <summary>
        /// ローカルパスを削除
        /// </summary>
        DeleteLocalPath,
        /// <summary>
        /// ローカルパスを置換
        /// </summary>
        ReplaceLocalPath,
        /// <summary>
        /// その他
        /// </summary>
        Others
    }

    /// <summary>
    /// 交換対象設定ファイルの情報。
    /// </summary>
    internal class CDtReplaceSettingInfo
    {
        /// <summary>
        /// 該当設定ファイルの名称
        /// </summary>
        public string FileName
        {
            get;
            // Set only in a constructor, so an entry does not change once it is in the table.
            private set;
        }

        /// <summary>
        /// 該当設定ファイルに置換対象の設定
        /// </summary>
        public string SettingName
        {
            get;
            private set;
        }

        /// <summary>
        /// 該当置換対象属性の名称
        /// </summary>
        public string AttributeName
        {
            // Null when built with the three-argument constructor; the path is then read from the
            // element's inner text instead of an attribute.
            get;
            private set;
        }

        /// <summary>
        /// ReplaceKind 種別
        /// </summary>
        public DtReplaceKind ReplaceKind
        {
            // Picks the branch in the rewrite methods; Others entries also need a branch keyed on
            // their file and setting name.
            get;
            private set;
        }

        /// <summary>
        /// コードのみでReplaceKind.DeleteLocalPath は利用しない
        /// </summary>
        public CDtReplaceSettingInfo(string i_fileName, string i_settingName, DtReplaceKind i_replaceKind)
        {
            this.FileName = i_fileName;
            this.SettingName = i_settingName;
            this.ReplaceKind = i_replaceKind;
        }


        /// <summary>
        /// コードのみでReplaceKind.DeleteLocalPath は利用しない
        /// </summary>
        public CDtReplaceSettingInfo(string i_fileName, string i_settingName, string i_attributeName, DtReplaceKind i_replaceKind)
        {
            this.FileName = i_fileName;
            this.SettingName = i_settingName;
            this.AttributeName = i_attributeName;
            this.ReplaceKind = i_replaceKind;
        }
    }
}
