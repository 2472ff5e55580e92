namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 変換ファイルを残すか否か (<see cref="CDtSystemSettingXmlDocument.IsReservedConvertFile"/>)。
    /// SystemSetting.xml には名前で読み書きします。
    /// </summary>
    public enum DtReservedType
    {
        /// <summary>
        /// 残す
        /// </summary>
        Reserve,
    }
}
