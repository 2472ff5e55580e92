/*
 * Adapts the shared feeder settings model for data binding. Its two bool properties read and write
 * straight through to the model, so no state is kept here. Because the model raises change
 * notifications under its own names, the constructor subscribes to them and the handler re-raises
 * the matching names from this object. That keeps the checkboxes in step when the model changes
 * elsewhere, for example when Cancel reloads the settings.
 */
using System.ComponentModel;

using Selnevel.elroVo.Common.SystemSettings.Common;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.ViewModel;

namespace Selnevel.elroVo.Feeder.FeederSystemSettingsPlugin
{
    /// <summary>
    /// フィーダーシステム設定のViewModelです。
    /// </summary>
    class CDtFeederManageViewModel : ViewModelBase, IViewModelInterFace
    {
        #region メンバー変数
        /// <summary>
        /// The model instance passed in from the panel view. It is never replaced after
        /// construction.
        /// </summary>
        private CDtFeederSystemSettingsModel m_feederSystemSettingsModel;
        /// <summary>
        /// These constants must equal the names the model raises. The switch below matches against
        /// the model's names, and a mismatch would stop forwarding silently.
        /// </summary>
        public const string PROPERTY_NAME_IS_AUTO_LAUNCH = "IsAutoLaunchChecked";
        public const string PROPERTY_NAME_IS_UNREADONLY = "IsUnReadOnlyChecked";
        #endregion

        #region プロパティ名
        /// <summary>
        /// 自動起動有無チェックボックスのチェック状態を取得、設定します。
        /// </summary>
        public bool IsAutoLaunchChecked
        {
            get
            {
                // No local copy is kept; a missing key falls back to the model's default, which is
                // true.
                return m_feederSystemSettingsModel.IsAutoLaunchChecked;
            }
            set
            {
                // The model ignores an unchanged value, so no notification comes back in that
                // case.
                m_feederSystemSettingsModel.IsAutoLaunchChecked = value;
            }

        }
        /// <summary>
        /// フィーダーモデル読み取りONリードチェックボックスのチェック状態を取得、設定します。
        /// </summary>
        public bool IsUnReadOnlyChecked
        {
            get
            {
                return m_feederSystemSettingsModel.IsUnReadOnlyChecked;
            }
            set
            {
                m_feederSystemSettingsModel.IsUnReadOnlyChecked = value;
            }

        }
        #endregion

        #region   コンストラクタ

        /// <summary>
        /// 各種設定項目を初期化します。
        /// </summary>
        public CDtFeederManageViewModel(CDtFeederSystemSettingsModel i_model)
        {
            m_feederSystemSettingsModel = i_model;
            // From this point the model's PropertyChanged event holds a reference to this view
            // model, for as long as the model lives.
            m_feederSystemSettingsModel.PropertyChanged += browserSystemSettingsModel_PropertyChanged;
        }
        #endregion
        /// <summary>
        /// 入力内容の整合性チェック
        /// </summary>
        /// <returns>false:入力値エラー</returns>
        public bool IsValid()
        {
            // Nothing is checked here, so this view model never reports an input error.
            return true;
        }

        #region プライベートメソッド
        /// <summary>
        /// フィーダーシステム設定モデルで値が変更された時に発生するイベントハンドラです。
        /// 
        /// ここではモデルクラスのみで値の入力チェックだけを行い、
        /// ビュー側のGUIに変更通知を行わない為、モデル側の変更内容をビューに通知するために
        /// イベントをフックして処理を行います。
        /// </summary>
        /// <param name="i_sender">イベントハンドラの引数を特定の型にキャストした変数</param>
        /// <param name="i_args">イベントハンドラの引数</param>
        private void browserSystemSettingsModel_PropertyChanged(object i_sender, PropertyChangedEventArgs i_args)
        {
            // Only the two known names are forwarded. Any other property name raised by the model
            // is ignored.
            switch (i_args.PropertyName)
            {
                case PROPERTY_NAME_IS_AUTO_LAUNCH:
                    NotifyPropertyChanged(PROPERTY_NAME_IS_AUTO_LAUNCH);
                    break;
                case PROPERTY_NAME_IS_UNREADONLY:
                    NotifyPropertyChanged(PROPERTY_NAME_IS_UNREADONLY);
                    break;

            }
        }
        #endregion

    }
}
