namespace Selnevel.elroVo.Editor.Integrate.Editor.Plugin
{
    /// <summary>
    /// プロパティペインの表示情報を取得する処理
    /// </summary>
    /// <returns>プロパティペインの表示情報</returns>
    public delegate CDtPropertyPaneInfoData GetPropertyPaneInfoDataHandler();
}
