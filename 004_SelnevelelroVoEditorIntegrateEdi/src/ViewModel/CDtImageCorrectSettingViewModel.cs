/*
 * Backs the image correction settings dialog with four bound flags. Initialize fills them from a
 * new CDtImageCorrectSettingConfigurator. The setting command copies them into another
 * configurator, saves it and sets AllowClose. In this class, SaveSetting is called only from that
 * command.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Integrate.Editor.Configuration;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// The status view model must be passed at construction. AllowClose and CreateCommand come from
    /// CDtImageViewModelBase.
    /// </summary>
    internal class CDtImageCorrectSettingViewModel : CDtImageViewModelBase
    {
        #region 変数
        /// <summary>
        /// The four flag fields start false. Each setter below raises PropertyChanged only when its
        /// value changes, so Initialize notifies only for the flags the configurator reports as
        /// true.
        /// </summary>
        private bool _deskew;
        private bool _autoRotate;
        private bool _depskle;
        private bool _blackBorder;
        private ICommand _settingCommand;
        #endregion // 変数

        #region 定数
        /// <summary>
        /// ログ用クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtImageCorrectSettingViewModel.";
        #endregion // 定数

        #region プロパティ
        /// <summary>
        /// Deskew, AutoRotate, Depskle and BlackBorder share the same change-guarded setter, and
        /// each passes its property name explicitly.
        /// </summary>
        public bool Deskew
        {
            get{ return _deskew; }
            set
            {
                if (_deskew != value)
                {
                    _deskew = value;
                    NotifyPropertyChanged("Deskew");
                }
            }
        }

        public bool AutoRotate
        {
            get { return _autoRotate; }
            set
            {
                if (_autoRotate != value)
                {
                    _autoRotate = value;
                    NotifyPropertyChanged("AutoRotate");
                }
            }
        }

        public bool Depskle
        {
            get { return _depskle; }
            set
            {
                if (_depskle != value)
                {
                    _depskle = value;
                    NotifyPropertyChanged("Depskle");
                }
            }
        }

        public bool BlackBorder
        {
            get { return _blackBorder; }
            set
            {
                if (_blackBorder != value)
                {
                    _blackBorder = value;
                    NotifyPropertyChanged("BlackBorder");
                }
            }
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
                // The command is created on first read and reused afterwards. The static
                // CreateCommand overload is used, so no can-execute predicate is attached.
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
        /// デフォルトコンストラクタを抑制するプライベートコンストラクタ
        /// </summary>
        private CDtImageCorrectSettingViewModel()
            :
            base(null)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_commonStatusViewModel">共通ステータスビューモデル</param>
        public CDtImageCorrectSettingViewModel(
            CDtCommonStatusViewModel i_commonStatusViewModel)
            :
            base(i_commonStatusViewModel)
        {
            #region Log
            string logClassName = LOG_CLASS_NAME + CIwLogger.GetMethodName(".ctor");
            try
            {
                CDtDefines.Logger.LogFunctionStart(logClassName,
                                                   "Argument1 = {0}",
                                                   "i_commonStatusViewModel"
                                                   );
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(logClassName);
            }
            #endregion // Log
        }
        #endregion // コンストラクタ

        #region メソッド
        /// <summary>
        /// ToString()
        /// </summary>
        /// <returns>オブジェクトの状態を示す文字列</returns>
        public override string ToString()
        {
            // The four flags are listed after the base class's state.
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "Deskew", this.Deskew,
                "AutoRotate", this.AutoRotate,
                "Depskle", this.Depskle,
                "BlackBorder", this.BlackBorder
            );
        }
        #endregion // メソッド

        #region "オーバーライド メソッド"
        /// <summary>
        /// 初期化
        /// </summary>
        public override void Initialize()
        {
            #region Log
            string logClassName = LOG_CLASS_NAME + CIwLogger.GetMethodName("Initialize");
            try
            {
                CDtDefines.Logger.LogFunctionStart(logClassName);
            #endregion // Log

                // Every Initialize reads the values from a new configurator rather than carrying
                // them over from an earlier instance of this view model.
                CDtImageCorrectSettingConfigurator configurator = new CDtImageCorrectSettingConfigurator();
                this.Deskew = configurator.Deskew;
                this.AutoRotate = configurator.AutoRotate;
                this.Depskle = configurator.Depskle;
                this.BlackBorder = configurator.BlackBorder;

            #region Log
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(logClassName);
            }
            #endregion // Log
        }

        /// <summary>
        /// 後始末
        /// </summary>
        public override void Terminate()
        {
            #region Log
            // Terminate does nothing beyond logging.
            string logClassName = LOG_CLASS_NAME + CIwLogger.GetMethodName("Terminate");
            try
            {
                CDtDefines.Logger.LogFunctionStart(logClassName);
            #endregion // Log



            #region Log
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(logClassName);
            }
            #endregion // Log
        }
        #endregion // "オーバーライド メソッド"

        #region コマンド
        private void executeSetting(object i_parameter)
        {
            #region Log
            string logClassName = LOG_CLASS_NAME + CIwLogger.GetMethodName("executeSetting");
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(logClassName,
                                                        "Argument1 = {0}",
                                                        i_parameter
                                                        );
            #endregion // Log

            // All four flags are written and then stored in a single SaveSetting call before
            // AllowClose is raised. If SaveSetting throws, AllowClose stays false.
            CDtImageCorrectSettingConfigurator configurator = new CDtImageCorrectSettingConfigurator();
            configurator.Deskew = this.Deskew;
            configurator.AutoRotate = this.AutoRotate;
            configurator.Depskle = this.Depskle;
            configurator.BlackBorder = this.BlackBorder;
            configurator.SaveSetting();

            this.AllowClose = true;

            #region Log
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(logClassName);
            }
            #endregion // Log
        }
        #endregion // コマンド
    }
}
