namespace Selnevel.elroVo.Editor.Integrate.Editor.Plugin
{
    /// <summary>
    /// 原稿編集のプラグインのメタデータのIFです。
    /// </summary>
    public interface IDtEditorPluginMetadata
    {
        /// <summary>
        /// プラグイン名
        /// </summary>
        string Name { get; }

        /// <summary>
        /// 読み込み順 (小さいものから編集モードを並べる)
        /// </summary>
        double Number { get; }
    }
}
