namespace Selnevel.elroVo.DocumentModel.Common.Import
{
    /// <summary>
    /// インポート中のビュー更新情報を通知します。
    /// </summary>
    /// <param name="i_updateViewInformation">ビュー更新情報</param>
    public delegate void ImportUpdateViewCallback(CDtImportUpdateViewInformation i_updateViewInformation);
}
