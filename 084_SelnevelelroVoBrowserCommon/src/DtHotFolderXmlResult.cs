namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ホットフォルダ設定ファイル操作の結果 (CDtHotFolderConstants.EditHotFolderFromXml)。
    /// </summary>
    public enum DtHotFolderXmlResult
    {
        /// <summary>
        /// 成功
        /// </summary>
        OK,

        /// <summary>
        /// 設定ファイルの読み込み失敗
        /// </summary>
        LoadNG,

        /// <summary>
        /// その他の失敗
        /// </summary>
        OtherNG,
    }
}
