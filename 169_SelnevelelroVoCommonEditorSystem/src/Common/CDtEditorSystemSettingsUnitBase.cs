using System.Windows;
using Selnevel.elroVo.Common.SystemSettings.Plugin;

namespace Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Common
{
    /// <summary>
    /// エディタ系システム設定プラグイン用の設定ユニットクラス。
    /// 保存・エクスポート等はプラグインがモデル (<see cref="CDtEditorSystemSettingsModelBase"/>) と設定マネージャで行うので、
    /// ユニットは詳細パネルの表示と入力値チェックだけを受け持つ。
    /// </summary>
    internal class CDtEditorSystemSettingsUnitBase : CDtSettingUnitBase
    {
        #region フィールド

        /// <summary>
        /// システム設定モデル
        /// </summary>
        private CDtEditorSystemSettingsModelBase m_editorSystemSettingsModel;

        #endregion フィールド

        #region プロパティ

        /// <summary>システム設定モデル</summary>
        public CDtEditorSystemSettingsModelBase EditorSystemSettingsModel
        {
            get
            {
                return m_editorSystemSettingsModel;
            }

            set
            {
                m_editorSystemSettingsModel = value;
            }
        }

        #endregion プロパティ

        #region コンストラクタ

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtEditorSystemSettingsUnitBase()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_model">システム設定モデル</param>
        public CDtEditorSystemSettingsUnitBase(CDtEditorSystemSettingsModelBase i_model)
        {
            m_editorSystemSettingsModel = i_model;
        }

        #endregion コンストラクタ

        #region メソッド

        /// <summary>
        /// 詳細設定用パネルのビューを取得します。(継承先で作成)
        /// </summary>
        /// <returns>詳細設定用パネルのビュー</returns>
        public override object GetDetailPanelView()
        {
            return null;
        }

        /// <summary>
        /// 入力値チェック用のメソッドです。チェックのないユニットは常に正常です。
        /// </summary>
        /// <returns>入力値が正常であるかの判定結果</returns>
        public override bool IsValidData()
        {
            return true;
        }

        /// <summary>
        /// システム設定が変更されているか否かの判定を行います。
        /// </summary>
        /// <returns>モデルに未保存の変更があれば真</returns>
        public override bool NeedWrite()
        {
            return m_editorSystemSettingsModel != null && m_editorSystemSettingsModel.NeedSave;
        }

        /// <summary>
        /// 保存はプラグインの SaveSystemSetting が行います。
        /// </summary>
        public override void Write()
        {
        }

        /// <summary>
        /// キャンセルはプラグインの Cancel が行います。
        /// </summary>
        public override void Cancel()
        {
        }

        /// <summary>
        /// 強制保存はプラグインの ForceSaveSystemSetting が行います。
        /// </summary>
        /// <param name="i_ownerWindow">親ウィンドウ</param>
        /// <returns>常に真 (ユニットでは保存しない)</returns>
        public override bool ForceWrite(Window i_ownerWindow)
        {
            return true;
        }

        /// <summary>
        /// エクスポートはプラグインの ExportSystemSetting が行います。
        /// </summary>
        /// <param name="i_exportFolder">エクスポート先</param>
        /// <param name="i_ownerWindow">オーナーウィンドウ</param>
        /// <returns>常に真 (ユニットでは出力しない)</returns>
        public override bool Export(string i_exportFolder, Window i_ownerWindow)
        {
            return true;
        }

        /// <summary>
        /// インポートはプラグインの ImportSystemSetting が行います。
        /// </summary>
        /// <param name="i_importFolder">インポート元</param>
        /// <param name="i_ownerWindow">オーナーウィンドウ</param>
        /// <returns>常に真 (ユニットでは読み込まない)</returns>
        public override bool Import(string i_importFolder, Window i_ownerWindow)
        {
            return true;
        }

        /// <summary>
        /// バックアップはプラグインの BackUpSystemSetting が行います。
        /// </summary>
        /// <param name="i_backUpFolder">バックアップ先</param>
        /// <param name="i_ownerWindow">オーナーウィンドウ</param>
        /// <returns>常に真 (ユニットではバックアップしない)</returns>
        public override bool BackUp(string i_backUpFolder, Window i_ownerWindow)
        {
            return true;
        }

        /// <summary>
        /// ロールバックはプラグインの RollBackSystemSetting が行います。
        /// </summary>
        /// <param name="i_backUpFolder">バックアップ元</param>
        /// <param name="i_ownerWindow">オーナーウィンドウ</param>
        /// <returns>常に真 (ユニットでは戻さない)</returns>
        public override bool RollBack(string i_backUpFolder, Window i_ownerWindow)
        {
            return true;
        }

        #endregion メソッド
    }
}
