namespace Selnevel.elroVo.Editor.Integrate.Editor.Plugin
{
    /// <summary>
    /// ナビゲーションペインの表示情報を取得する処理
    /// </summary>
    /// <returns>ナビゲーションペインの表示情報</returns>
    public delegate CDtNavigationInfoData GetNavigationInfoDataHandler();
}
