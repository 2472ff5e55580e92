using Selnevel.elroVo.Common.SystemSettings.SystemSettings;

namespace Selnevel.elroVo.Common.SystemSettings.Plugin
{
    /// <summary>
    /// プラグインのメタデータのIFです。
    /// </summary>
    public interface IDtSystemSettingsPluginMetadata
    {
        /// <summary>
        /// 表示切替リストキー
        /// </summary>
        DtApplicationType Key { get; }

        /// <summary>
        /// 表示切替リスト表示順
        /// </summary>
        double Number { get; }

        /// <summary>
        /// グループ種類
        /// </summary>
        DtGroupType GroupType { get; }

        /// <summary>
        /// Standard版特有の銀パッケージかどうか。
        /// Reviewer(PE)では表示されないように隠すために使用
        /// </summary>
        bool IsOnlyStandardEdition
        {
            // All members are get-only, as MEF requires of a metadata view interface. Values come
            // from the export's metadata.
            get;
        }
    }
}
