using System.Windows;
using Selnevel.elroVo.Common.SystemSettings.Plugin;

namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
    /// <summary>
    /// システム設定プラグイン用の設定ユニットクラス
    /// </summary>
    internal class CDtSystemSettingsUnitBase : CDtSettingUnitBase
    {
        #region フィールド

        /// <summary>
        /// システム設定モデルベースデータ
        /// </summary>
        private CDtSystemSettingsModelBase m_systemSettingsModel;

        #endregion フィールド

        #region プロパティ

        /// <summary>システム設定モデルベースデータ</summary>
        public CDtSystemSettingsModelBase SystemSettingsModel
        {
            get
            {
                // This is null when the unit was built with the default constructor and the setter
                // was never called.
                return m_systemSettingsModel;
            }

            set
            {
                // This is a plain assignment with no change notification, so holders of the old
                // model are not told about a replacement.
                this.m_systemSettingsModel = value;
            }
        }

        #endregion プロパティ

        #region コンストラクタ

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtSystemSettingsUnitBase()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_model">システム設定モデルベースデータ</param>
        public CDtSystemSettingsUnitBase(CDtSystemSettingsModelBase i_model)
        {
            // Derived units get the model here. Every overridable member in this class defaults to
            // success: NeedWrite is true, Write and Cancel do nothing, GetDetailPanelView gives no
            // panel, and IsValidData always passes. A unit that overrides nothing therefore
            // reports changes on every check but never saves them.
            m_systemSettingsModel = i_model;
        }

        #endregion コンストラクタ

        #region メソッド

        /// <summary>
        /// 詳細設定用パネルのビューを、取得します。
        /// </summary>
        /// <returns>詳細設定用パネルのビュー</returns>
        public override object GetDetailPanelView()
        {
            // 詳細設定用パネルのビューの取得処理は実施しない。
            return null;
        }
        /// <summary>
        /// 入力値チェック用のメソッドです。
        /// </summary>
        /// <returns>入力値が正常であるかの判定結果</returns>
        public override bool IsValidData()
        {
            // 入力値チェック処理は基本的に実施しない。
            return true;
        }
        /// <summary>
        /// システム設定が変更されているか否かの判定を行います。
        /// </summary>
        /// <returns>
        /// システム設定が変更されている場合は真を返し、
        /// 変更されていない場合は偽を返します。
        /// </returns>
        public override bool NeedWrite()
        {
            // プラグイン毎に継承先で実装
            return true;
        }
        /// <summary>
        /// システム設定の変更を反映先に保存するメソッドです。
        /// </summary>
        public override void Write()
        {
            // プラグイン毎に継承先で実装
        }
        /// <summary>
        /// システム設定の変更をキャンセルするメソッドです。
        /// </summary>
        public override void Cancel()
        {
            // プラグイン毎に継承先で実装
        }
        /// <summary>
        /// システム設定の変更を強制的に反映先に保存するメソッド
        /// </summary>
        /// <param name="i_ownerWindow">親ウィンドウ</param>
        /// <returns>変更の反映処理の結果です。</returns>
        public override bool ForceWrite(Window i_ownerWindow)
        {
            // プラグイン毎に継承先で実装
            return true;
        }

        /// <summary>
        /// 設定のエクスポートを行います。
        /// </summary>
        /// <param name="i_exportFolder">エクスポート先</param>
        /// <param name="i_ownerWindow">エクスポート時に表示するメッセージのオーナーウィンドウ</param>
        /// <returns>エクスポートの正否</returns>
        public override bool Export(string i_exportFolder, Window i_ownerWindow)
        {
            // プラグイン毎に継承先で実装
            return true;
        }

        /// <summary>
        /// 設定のインポートを行います。
        /// </summary>
        /// <param name="i_importFolder">インポート先の設定が記録されているフォルダ</param>
        /// <param name="i_ownerWindow">インポート時に表示するメッセージのオーナーウィンドウ</param>
        /// <returns>インポートの正否</returns>
        public override bool Import(string i_importFolder, Window i_ownerWindow)
        {
            // プラグイン毎に継承先で実装
            return true;
        }

        /// <summary>
        /// バックアップを行います。
        /// </summary>
        /// <param name="i_backUpFolder">バックアップ先</param>
        /// <param name="i_ownerWindow">エクスポート時に表示するメッセージのオーナーウィンドウ</param>
        /// <returns>バックアップの正否</returns>
        public override bool BackUp(string i_backUpFolder, Window i_ownerWindow)
        {
            // プラグイン毎に継承先で実装
            return true;
        }

        /// <summary>
        /// ロールバックを行います。
        /// </summary>
        /// <param name="i_backUpFolder">バックアップ元</param>
        /// <param name="i_ownerWindow">ロールバック時に表示するメッセージのオーナーウィンドウ</param>
        /// <returns>ロールバックの正否</returns>
        public override bool RollBack(string i_backUpFolder, Window i_ownerWindow)
        {
            // プラグイン毎に継承先で実装
            return true;
        }

        #endregion メソッド
    }
}
