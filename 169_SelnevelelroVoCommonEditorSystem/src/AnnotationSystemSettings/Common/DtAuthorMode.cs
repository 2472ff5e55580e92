namespace Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Common
{
    /// <summary>
    /// 作成者の区分
    /// </summary>
    public enum DtAuthorMode
    {
        /// <summary>設定名_ログオン名での値</summary>
        LogonName,

        /// <summary>設定作成者での値</summary>
        SettingAuthor
    }
}
