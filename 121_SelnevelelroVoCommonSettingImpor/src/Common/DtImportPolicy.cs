namespace Selnevel.elroVo.Common.SettingImportExportLib.Common
{
    /// <summary>
    /// インポート・ポリシー定義
    /// </summary>
    public enum DtImportPolicy
    {
        ///<summary>アップグレード[0]</summary>
        Upgrade,
        ///<summary>インポート[1]</summary>
        Import,
        ///<summary>ユーザ指定[2]</summary>
        UserSelect
    }
}
