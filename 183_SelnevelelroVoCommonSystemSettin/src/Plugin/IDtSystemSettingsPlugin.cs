using System.ComponentModel.Composition;
using System.Windows.Controls;
using Selnevel.elroVo.Common.SystemSettings.Common;
using System.Windows;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Common.SystemSettings.Plugin
{
    /// <summary>
    /// プラグインのIF
    /// </summary>
    public interface IDtSystemSettingsPlugin
    {
        /// <summary>
        /// 設定画面ルートユニット
        /// </summary>
        CDtSettingUnitBase RootUnit { get; set; }

        /// <summary>
        /// RootUnitを取得する
        /// </summary>
        /// <returns>RootUnit</returns>
        CDtSettingUnitBase GetRootSettingUnit();

        /// <summary>
        /// 初期フォーカスユニットを取得する
        /// </summary>
        CDtSettingUnitBase GetFirstFocusSettingUnit();

        /// <summary>
        /// システム設定保存処理を実施する
        /// </summary>
        /// <returns>保存処理成功時：True,保存処理失敗時：False</returns>
        bool SaveSystemSetting();

        /// <summary>
        /// システム設定を強制保存する
        /// </summary>
        /// <returns>処理成功時：True,処理失敗時：False</returns>
        bool ForceSaveSystemSetting(Window i_ownerWindow);

        /// <summary>
        /// キャンセルボタン押下時の処理（メモリ上メソッド）を実施する
        /// </summary>
        void Cancel();

        /// <summary>
        /// システム設定エクスポート処理を実施する
        /// </summary>
        /// <param name="i_workFolderPath">作業用フォルダパス</param>
        /// <returns>エクスポート処理成功時：True,エクスポート処理失敗時：False</returns>
        bool ExportSystemSetting(string i_workFolderPath, Window i_ownerWindow);

        /// <summary>
        /// システム設定インポート処理を実施する
        /// </summary>
        /// <param name="i_workFolderPath">作業用フォルダパス</param>
        /// <returns>インポート処理成功時：True,インポート処理失敗時：False</returns>
        bool ImportSystemSetting(string i_workFolderPath, Window i_ownerWindow);

        /// <summary>
        /// システム設定バックアップ処理を実施する
        /// </summary>
        /// <param name="i_backUpFolderPath">バックアップ用フォルダパス</param>
        /// <returns>バックアップ処理成功時：True,バックアップ処理失敗時：False</returns>
        bool BackUpSystemSetting(string i_backUpFolderPath, Window i_ownerWindow);

        /// <summary>
        /// システム設定ローバック処理を実施する
        /// </summary>
        /// <param name="i_backUpFolderPath">バックアップ用フォルダパス</param>
        /// <returns>ローバック処理成功時：True,ローバック処理失敗時：False</returns>
        bool RollBackSystemSetting(string i_backUpFolderPath, Window i_ownerWindow);
    }
}
