namespace Selnevel.elroVo.Editor.Variable.VariableLib.DataCheck
{
    /// <summary>
    /// データチェックタイプ
    /// </summary>
    public enum DtCheckType
    {
        /// <summary>
        /// 1. DB未設定
        /// </summary>
        DB_NotSetting,

        /// <summary>
        /// 2. フィールド配置不正
        /// </summary>
        Field_OutOfPosition,

        /// <summary>
        /// 3. フィールドに設定したDBフィールドが無い、または不正
        /// </summary>
        Field_InvaridDBField,

        /// <summary>
        /// 4. フィールド空値
        /// </summary>
        Field_EmptyValue,

        /// <summary>
        /// 5. テキストフィールド：テキストがフィールド設定を超えている
        /// </summary>
        TextField_TextOverflow,

        /// <summary>
        /// 6. 画像フィールド：未設定
        /// </summary>
        ImageField_NotSetting,

        /// <summary>
        /// 7. 画像フィールド：ファイルが存在しない
        /// </summary>
        ImageField_FileNotFound,

        /// <summary>
        /// 8. 画像フィールド：アクセス権限無し
        /// </summary>
        ImageField_UnauthorizedAccess,

        /// <summary>
        /// 9. 画像フィールド：フォルダが存在しない
        /// </summary>
        ImageField_FolderNotFound,

        /// <summary>
        /// 10. 画像フィールド：フォルダが未設定
        /// </summary>
        ImageFIeld_NotSettingFolder,

        /// <summary>
        /// 11. 画像フィールド：パス不正
        /// </summary>
        ImageField_InvalidPath,

        /// <summary>
        /// 12. 画像フィールド：オープンエラー
        /// </summary>
        ImageField_OpenError,

        /// <summary>
        /// 13. 予期せぬエラー
        /// </summary>
        UnexpectedError
    }
}
