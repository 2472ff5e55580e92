namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// ファイル作成の進捗状況変更理由
    /// </summary>
    public enum DtProgressChangedReason
    {
        /// <summary>なし</summary>
        None = 0,
    }
}
