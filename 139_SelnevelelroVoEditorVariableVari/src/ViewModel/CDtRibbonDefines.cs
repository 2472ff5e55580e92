/*
 * Builds the string keys of the variable mode ribbon tab at compile time by concatenating
 * constants: four group keys, then command keys for the database, edit, record and close groups.
 * Every key begins with the private tab prefix, and only the group keys also carry the group
 * infix.
 */
namespace Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel
{
    /// <summary>
    /// As public const values, these keys are copied into referencing assemblies at compile time,
    /// so changing a value needs those assemblies rebuilt before they see it.
    /// </summary>
    public static class CDtRibbonDefines
    {
        /// <summary>
        /// This is the prefix shared by every key here, so renaming it changes all of them at once.
        /// </summary>
        private const string VARIABLE_RIBBONTAB_KEY = "VariableModeRibbon";
        /// <summary>
        /// The four group keys use this infix; the command keys below skip it and join the prefix
        /// straight to their own suffix.
        /// </summary>
        private const string GROUP = "_GROUP";
        #region グループ
        /// <summary>
        /// This evaluates to "VariableModeRibbon_GROUP_DATABASE", while the command key
        /// DATABASE_CONNECT evaluates to "VariableModeRibbon_DATABASE_CONNECT".
        /// </summary>
        public const string GROUP_DATABASE = VARIABLE_RIBBONTAB_KEY + GROUP + "_DATABASE";
        /// <summary>
        /// The edit group's command keys differ only by "_IN_RIBBON", as in
        /// "VariableModeRibbon_IN_RIBBON_EDIT_FIELD_ORDER" versus
        /// "VariableModeRibbon_EDIT_FIELD_ORDER".
        /// </summary>
        public const string GROUP_EDIT = VARIABLE_RIBBONTAB_KEY + GROUP + "_EDIT";
        public const string GROUP_RECORD = VARIABLE_RIBBONTAB_KEY + GROUP + "_RECORD";
        public const string GROUP_CLOSE = VARIABLE_RIBBONTAB_KEY + GROUP + "_CLOSE";

        #endregion
        #region DatabaseSettingsGroup
        /// <summary>
        /// データベース接続指示コマンド
        /// </summary>
        public const string DATABASE_CONNECT = VARIABLE_RIBBONTAB_KEY + "_DATABASE_CONNECT";
        /// <summary>
        /// データベース接続解除指示コマンド
        /// </summary>
        public const string DATABASE_DISCONNECT = VARIABLE_RIBBONTAB_KEY + "_DATABASE_DISCONNECT";
        /// <summary>
        /// データベースを開く指示コマンド
        /// </summary>
        public const string DATABASE_OPEN = VARIABLE_RIBBONTAB_KEY + "_DATABASE_OPEN";
        #endregion
        #region EditGroup
        /// <summary>
        /// 編集フィールドの順序ボタンのリボンに表示する指示コマンド
        /// </summary>
        public const string IN_RIBBON_EDIT_FIELD_ORDER = VARIABLE_RIBBONTAB_KEY + "_IN_RIBBON_EDIT_FIELD_ORDER";
        /// <summary>
        /// 編集フィールドの順序ボタンを編集グループに表示する指示コマンド
        /// </summary>
        public const string EDIT_FIELD_ORDER = VARIABLE_RIBBONTAB_KEY + "_EDIT_FIELD_ORDER";
        /// <summary>
        /// 編集フィールドの揃えボタンのリボンに表示する指示コマンド
        /// </summary>
        public const string IN_RIBBON_EDIT_FIELD_ALIGN = VARIABLE_RIBBONTAB_KEY + "_IN_RIBBON_EDIT_FIELD_ALIGN";
        /// <summary>
        /// 編集フィールドの揃えを編集グループに表示する指示コマンド
        /// </summary>
        public const string EDIT_FIELD_ALIGN = VARIABLE_RIBBONTAB_KEY + "_EDIT_FIELD_ALIGN";
        #endregion
        #region RecordCheckGroup
        /// <summary>
        /// 先頭レコードに移動ボタンの指示コマンド
        /// </summary>
        public const string GO_FIRST_RECORD = VARIABLE_RIBBONTAB_KEY + "_GO_FIRST_RECORD";
        /// <summary>
        /// 前レコードに移動ボタンの指示コマンド
        /// </summary>
        public const string GO_PREV_RECORD = VARIABLE_RIBBONTAB_KEY + "_GO_PREV_RECORD";
        /// <summary>
        /// 指定レコードに移動ボタンの指示コマンド
        /// </summary>
        public const string GO_RECORD = VARIABLE_RIBBONTAB_KEY + "_GO_RECORD";
        /// <summary>
        /// 次レコードに移動ボタンの指示コマンド
        /// </summary>
        public const string GO_NEXT_RECORD = VARIABLE_RIBBONTAB_KEY + "_GO_NEXT_RECORD";
        /// <summary>
        /// 最終レコードに移動ボタンの指示コマンド
        /// </summary>
        public const string GO_LAST_RECORD = VARIABLE_RIBBONTAB_KEY + "_GO_LAST_RECORD";
        /// <summary>
        /// データチェックボタンの指示コマンド
        /// </summary>
        public const string SHOW_DATA_CHECK_DIALOG = VARIABLE_RIBBONTAB_KEY + "_SHOW_DATA_CHECK_DIALOG";
        #endregion
        #region CloseGroup
        /// <summary>
        /// 設定終了ボタンの指示コマンド
        /// </summary>
        public const string SETTING_END = VARIABLE_RIBBONTAB_KEY + "_SETTING_END";
        #endregion
    }
}
