using System.ComponentModel;
using Selnevel.elroVo.Common.Configuration.Upgrade;
namespace Selnevel.elroVo.Editor.Annotation.Upgrade
{
    /// <summary>
    /// アップグレードファイル属性
    /// </summary>
    [System.FlagsAttribute()]
    internal enum UpgradeFileAttributes : uint
    {
        /// <summary>対象ファイルなし</summary>
        None = 0,
        /// <summary>設定ファイル(SettingData.xml)</summary>
        SettingDataFile = 1,
        /// <summary>スタンプファイル(esealdata.xml)</summary>
        EsealDataFile = 2,
        /// <summary>陰影情報ファイル(stampdata.xml)</summary>
        StampDataFile = 4,
        /// <summary>以前のバージョンのカレントフォルダ</summary>
        PreviousVersionCurrentFolder = 8,
        /// <summary>以前のバージョンのニュートラルフォルダ</summary>
        PreviousVersionNeutralFolder = 16,
        /// <summary>新バージョンのカレントフォルダ</summary>
        NewVersionCurrentFolder = 32,
        /// <summary>新バージョンのニュートラルフォルダ</summary>
        NewVersionNeutralFolder = 64,
        /// <summary>新バージョンのCommonフォルダのカレントフォルダ</summary>
        NewVersionCommonCurrentFolder = 128,
        /// <summary>新バージョンのCommonフォルダのニュートラルフォルダ</summary>
        NewVersionCommonNeutralFolder = 256,
        /// <summary>カスタム項目設定ファイル</summary>
        CustomSettingDataFile = 512,
        /// <summary>お気に入り注釈ファイル</summary>
        FavoriteAnnotationFile = 1024,
        /// <summary>ニュートラルフォルダーのお気に入り注釈ファイル</summary>
        FavoriteAnnotationNeutralFolder = 2048,
        /// <summary>common.system.settings.xml</summary>
        UserSystemSettingsFile = 4096,
        /// <summary>陰影スタンプファイル(impression-espealdata.xml)</summary>
        ImpressionESealDataFile = 8192,
        /// <summary>陰影情報ファイル(impression-stampdata.xml)</summary>
        ImpressionStampDataFile = 16384,
        /// <summary>ツールバー、陰影一覧 (highlightsetting.xml)</summary>
        ToolBarListFile = 32768,
        /// <summary>日付スタンプカスタム設定ファイル</summary>
        CustomDateSettingsFile = 65536,
        /// <summary>日付スタンプ使用パターン履歴</summary>
        DatePatternHistoryFile = 131072,
        /// <summary>注釈設定ファイル</summary>
        DefaultSystemSettingsFile = 262144,
        /// <summary>eSealによるスタンプ自動生成ファイル</summary>
        EsealDataFileByESealToStamp = 524288,
        /// <summary>スタンプデータファイル</summary>
        StampDataFileByESealToStamp = 1048576,
    }

}
