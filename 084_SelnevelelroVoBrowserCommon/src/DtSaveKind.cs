namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// XML ファイル保存の種類 (<see cref="CDtXmlFileAccess.SaveKind"/>)。
    /// </summary>
    public enum DtSaveKind
    {
        /// <summary>
        /// 指定なし (未設定時の値)
        /// </summary>
        None,
    }
}
