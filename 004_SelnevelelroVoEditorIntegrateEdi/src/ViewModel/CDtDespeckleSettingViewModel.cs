/*
 * Holds the two despeckle values that a settings screen edits, along with their limits, and saves
 * them on request. Initialize reads the stored size and range from a new
 * CDtImageCorrectSettingConfigurator. SettingCommand writes the values back through another new
 * configurator and then sets AllowClose. The minimum and maximum properties are forwarded on each
 * get from static members of the configurator and are not stored here. Both edit properties raise
 * change notifications only when the value actually changes.
 */
using System.Globalization;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Integrate.Editor.Configuration;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// ドット除去設定画面のビューモデル。Initialize で保存済みの除去サイズと除去範囲を読み込み、SettingCommand で保存する。
    /// </summary>
    internal class CDtDespeckleSettingViewModel : CDtImageViewModelBase
    {
        #region 変数
        private int _despeckleSize;
        private int _despeckleRange;
        private ICommand _settingCommand;
        #endregion // 変数

        #region 定数
        /// <summary>
        /// ログ用クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtDespeckleSettingViewModel.";
        #endregion // 定数

        #region プロパティ
        /// <summary>
        /// 除去サイズ
        /// </summary>
        public int DespeckleSize
        {
            get { return _despeckleSize; }
            set
            {
                // Setting the same value again raises no notification, so bindings are not
                // refreshed for a no-op.
                if (_despeckleSize != value)
                {
                    _despeckleSize = value;
                    NotifyPropertyChanged("DespeckleSize");
                }
            }
        }

        /// <summary>
        /// 除去サイズの下限値
        /// </summary>
        public int DespeckleSizeMinimum
        {
            // The limits come from the configurator's static members, and this class raises no
            // change notification for them.
            get { return CDtImageCorrectSettingConfigurator.DepskleSizeMinimum; }
        }

        /// <summary>
        /// 除去サイズの上限値
        /// </summary>
        public int DespeckleSizeMaximum
        {
            get { return CDtImageCorrectSettingConfigurator.DepskleSizeMaximum; }
        }

        /// <summary>
        /// 除去対象範囲
        /// </summary>
        public int DespeckleRange
        {
            get { return _despeckleRange; }
            set
            {
                if (_despeckleRange != value)
                {
                    _despeckleRange = value;
                    NotifyPropertyChanged("DespeckleRange");
                }
            }
        }

        /// <summary>
        /// 除去対象範囲の下限値
        /// </summary>
        public int DespeckleRangeMinimum
        {
            get { return CDtImageCorrectSettingConfigurator.DepskleRangeMinimum; }
        }

        /// <summary>
        /// 除去対象範囲の上限値
        /// </summary>
        public int DespeckleRangeMaximum
        {
            get { return CDtImageCorrectSettingConfigurator.DepskleRangeMaximum; }
        }
        #endregion // プロパティ

        #region コマンド プロパティー
        /// <summary>
        /// OKコマンド
        /// </summary>
        public ICommand SettingCommand
        {
            get
            {
                // The command is created on first read and then reused, so every binding gets the
                // same instance; CreateCommand comes from the base class and receives only the
                // execute method.
                if (_settingCommand == null)
                {
                    _settingCommand = CreateCommand(this.executeSetting);
                }
                return _settingCommand;
            }
        }
        #endregion コマンド プロパティー

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_commonStatusViewModel">共通ステータスビューモデル</param>
        public CDtDespeckleSettingViewModel(CDtCommonStatusViewModel i_commonStatusViewModel)
            :
            base(i_commonStatusViewModel)
        {
        }
        #endregion // コンストラクタ

        #region メソッド
        /// <summary>
        /// ToString()
        /// </summary>
        /// <returns>オブジェクトの状態を示す文字列</returns>
        public override string ToString()
        {
            // Label and value pairs are passed in order, with the base class's text first.
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "DespeckleSize", this.DespeckleSize,
                "DespeckleRange", this.DespeckleRange
            );
        }
        #endregion // メソッド

        #region "オーバーライド メソッド"
        /// <summary>
        /// 初期化 (保存済みの設定を読み込む)
        /// </summary>
        public override void Initialize()
        {
            string logClassName = LOG_CLASS_NAME + CIwLogger.GetMethodName("Initialize");
            try
            {
                CDtDefines.Logger.LogFunctionStart(logClassName);

                // A fresh configurator is made on each call. Assigning through the properties
                // rather than the fields raises change notifications for the loaded values.
                CDtImageCorrectSettingConfigurator configurator = new CDtImageCorrectSettingConfigurator();
                this.DespeckleSize = configurator.DepskleSize;
                this.DespeckleRange = configurator.DepskleRange;
            }
            finally
            {
                // The end is logged even when reading the setting throws, and the exception still
                // reaches the caller.
                CDtDefines.Logger.LogFunctionEnd(logClassName);
            }
        }
        #endregion // "オーバーライド メソッド"

        #region コマンド
        /// <summary>
        /// 設定を保存して画面を閉じられるようにする
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void executeSetting(object i_parameter)
        {
            string logClassName = LOG_CLASS_NAME + CIwLogger.GetMethodName("executeSetting");
            try
            {
                // The parameter is only logged; the saved values come from this view model's
                // properties.
                CDtDefines.Logger.LogLocalFunctionStart(logClassName, "Argument1 = {0}", i_parameter);

                // Other attributes of the same setting element are kept; AllowClose is set only
                // after SaveSetting returns.
                CDtImageCorrectSettingConfigurator configurator = new CDtImageCorrectSettingConfigurator();
                // The values are written as they stand; nothing here clamps them to the minimum
                // and maximum properties.
                configurator.DepskleSize = this.DespeckleSize;
                configurator.DepskleRange = this.DespeckleRange;
                // An exception from SaveSetting reaches the command's caller after the finally
                // block has logged the end.
                configurator.SaveSetting();

                this.AllowClose = true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(logClassName);
            }
        }
        #endregion // コマンド
    }
}
