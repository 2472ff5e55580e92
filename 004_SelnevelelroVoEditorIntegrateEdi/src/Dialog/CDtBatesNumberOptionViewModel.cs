/*
 * View model for the dialog that collects the Bates number digit count, start number, prefix and
 * suffix. The view binds to these properties and invokes ChangeSettingCommand. The command checks
 * the start number against the digit count and against the int maximum, reports any problem
 * through the callback given to the constructor, and records the kind of error in InputError. It
 * sets EndSetting only when no error was found. Initialize must be called so that digit-count
 * changes keep StartNumber.Maximum equal to the largest number with that many digits, and
 * Terminate undoes that subscription.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Data;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Dialog {
    /// <summary>
    /// Bates番号印刷設定の設定値入力ダイアログのViewModelクラス
    /// </summary>
    internal class CDtBatesNumberOptionViewModel : CDtViewModelBase {
        /// <summary>ログクラス名</summary>
        private const string LOG_CLASS_NAME = "CDtBatesNumberOptionViewModel.";

        /// <summary>
        /// メッセージ表示処理
        /// </summary>
        private Action<string, int> m_showMessageAction;

        #region "バインディング変数"

        /// <summary>
        /// 入力値の妥当性チェック結果
        /// </summary>
        private DtBatesNumberOptionError _inputError;

        /// <summary>
        /// 設定が終了したかどうか
        /// </summary>
        private bool _endSetting;

        /// <summary>
        /// 数字桁数の入力欄
        /// </summary>
        private CDtIntRangeData _numberFigure;

        /// <summary>
        /// 開始番号の入力欄
        /// </summary>
        private CDtInt64RangeData _startNumber;

        /// <summary>
        /// プリフィックスの入力欄
        /// </summary>
        private string _prefix;

        /// <summary>
        /// サフィックスの入力欄
        /// </summary>
        private string _suffix;

        /// <summary>
        /// 変更コマンド
        /// </summary>
        private ICommand _changeSettingCommand;

        #endregion
        #region "プロパティ"

        /// <summary>
        /// 入力値の妥当性チェック結果を取得または格納する。
        /// </summary>
        public DtBatesNumberOptionError InputError {
            get {
                return _inputError;
            }

            set {
                // The value is compared before it is assigned, so assigning the same value again
                // raises no PropertyChanged and bindings react only to real changes.
                if (_inputError != value) {
                    _inputError = value;
                    notifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// 設定が終了したかどうかを取得する。
        /// </summary>
        public bool EndSetting {
            get {
                return _endSetting;
            }

            set {
                // Only executeChangeSetting sets this, and only to true. Nothing in this class
                // resets it to false.
                if (_endSetting != value) {
                    _endSetting = value;
                    notifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// 数字桁数の入力欄を取得する。
        /// </summary>
        public CDtIntRangeData NumberFigure {
            get {
                // Created on first access, so bindings and Initialize always get an object.
                // ToString reads the field directly and logs null if the property was never read.
                if (_numberFigure == null) {
                    _numberFigure = new CDtIntRangeData();
                }
                return _numberFigure;
            }
        }

        /// <summary>
        /// 開始番号の入力欄を取得する。
        /// </summary>
        public CDtInt64RangeData StartNumber {
            get {
                // Created lazily like NumberFigure. Its Maximum is then driven by
                // numberFigurePropertyChanged.
                if (_startNumber == null) {
                    _startNumber = new CDtInt64RangeData();
                }
                return _startNumber;
            }
        }

        /// <summary>
        /// プリフィックスの入力欄を取得する。
        /// </summary>
        public string Prefix {
            get {
                return _prefix;
            }

            set {
                // For strings, != compares contents, so typing the same text again does not raise
                // a notification.
                if (_prefix != value) {
                    _prefix = value;
                    notifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// サフィックスの入力欄を取得する。
        /// </summary>
        public string Suffix {
            get {
                return _suffix;
            }

            set {
                if (_suffix != value) {
                    _suffix = value;
                    notifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// 変更コマンドを取得する。
        /// </summary>
        public ICommand ChangeSettingCommand {
            get {
                if (_changeSettingCommand == null) {
                    // The relay command is built once and cached, so every binding gets the same
                    // instance.
                    _changeSettingCommand = new CDtIntegrateRelayCommand(executeChangeSetting);
                }
                return _changeSettingCommand;
            }
        }

        #endregion
        #region "コンストラクタ"

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtBatesNumberOptionViewModel() {
            // The private constructor only sets the starting error state. The public constructor
            // chains to it through this().
            InputError = DtBatesNumberOptionError.None;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_showMessageAction">メッセージ表示処理</param>
        public CDtBatesNumberOptionViewModel(Action<string, int> i_showMessageAction) : this() {
            string localFunctionName = LOG_CLASS_NAME + CIwLogger.GetMethodName(".ctor");

            try {
                CDtDefines.Logger.LogFunctionStart(localFunctionName, "Argument1 = {0}", "i_showMessageAction");

                // A null callback is accepted. showMessage then shows nothing, but InputError is
                // still set on failed checks.
                m_showMessageAction = i_showMessageAction;
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(localFunctionName);
            }
        }

        #endregion
        #region "publicメソッド"

        /// <summary>
        /// クラスの表示文字列を返す
        /// </summary>
        /// <returns>クラスの表示文字列</returns>
        public override string ToString() {
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "InputError", InputError,
                "EndSetting", EndSetting,
                "NumberFigure", _numberFigure,
                "StartNumber", _startNumber,
                "Prefix", Prefix,
                "Suffix", Suffix
            );
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        public void Initialize() {
            string localFunctionName = LOG_CLASS_NAME + CIwLogger.GetMethodName("Initialize");

            try {
                CDtDefines.Logger.LogFunctionStart(localFunctionName);

                // Reading NumberFigure here creates it if needed. Without this subscription
                // StartNumber.Maximum never follows the digit count.
                NumberFigure.PropertyChanged += numberFigurePropertyChanged;
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(localFunctionName);
            }
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        public void Terminate() {
            string localFunctionName = LOG_CLASS_NAME + CIwLogger.GetMethodName("Terminate");

            try {
                CDtDefines.Logger.LogFunctionStart(localFunctionName);

                // Detaches the handler added in Initialize, so NumberFigure no longer refers to
                // this view model through its event.
                NumberFigure.PropertyChanged -= numberFigurePropertyChanged;
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(localFunctionName);
            }
        }

        #endregion
        #region "privateメソッド"

        /// <summary>
        /// プロパティ変更処理
        /// </summary>
        /// <param name="i_propertyName">プロパティ名</param>
        private void notifyPropertyChanged([CallerMemberName] string i_propertyName = "") {
            NotifyPropertyChanged(i_propertyName);
        }

        /// <summary>
        /// 数字設定のプロパティ変更時処理
        /// </summary>
        /// <param name="i_sender">イベント発行オブジェクト</param>
        /// <param name="i_e">プロパティ変更時イベント引数</param>
        private void numberFigurePropertyChanged(object i_sender, PropertyChangedEventArgs i_e) {
            var propertyName = i_e.PropertyName;

            // Only changes to Value matter. Any other property notification from NumberFigure is
            // ignored.
            switch (propertyName) {
                case "Value":
                    // A count of zero or below leaves the previous maximum in place.
                    if (0 < NumberFigure.Value) {
                        // Example: a digit count of 4 builds "9999", so StartNumber.Maximum
                        // becomes 9999. Invariant culture keeps the parse independent of user
                        // settings. A count of 19 or more gives a number beyond the long range,
                        // and long.Parse throws OverflowException.
                        var maxString = new string('9', NumberFigure.Value);
                        StartNumber.Maximum = long.Parse(
                            maxString, CultureInfo.InvariantCulture);
                    }
                    break;
            }
        }

        /// <summary>
        /// 設定変更コマンド実行処理
        /// </summary>
        /// <param name="i_parameter">コマンド実行パラメータ</param>
        private void executeChangeSetting(object i_parameter) {
            string localFunctionName = LOG_CLASS_NAME + CIwLogger.GetMethodName("executeChangeSetting");

            try {
                CDtDefines.Logger.LogLocalFunctionStart(localFunctionName, "Argument1 = {0}", i_parameter);

                // The error state is cleared first, so a result left over from an earlier press
                // cannot block EndSetting.
                InputError = DtBatesNumberOptionError.None;

                // Invariant formatting adds no group separators, so for a non-negative number
                // Length equals its digit count. For example, 12345 gives 5.
                var startNumberValue = StartNumber.Value.ToString(CultureInfo.InvariantCulture);
                // Example: a digit count of 3 with start number 12345 (5 digits) fails here. A
                // count of 3 with 123 passes on to the next check.
                if (NumberFigure.Value < startNumberValue.Length) {
                    showMessage("MG_ITE_0206", DtErrorCode.BatesNumberOptionNumberFigureWarning);
                    InputError = DtBatesNumberOptionError.OverStartNumber;
                }
                else if (2147483647L < StartNumber.Value) {
                    showMessage("MG_ITE_0213", DtErrorCode.BatesNumberOptionStartNumberMaxWarning);
                    InputError = DtBatesNumberOptionError.StartNumber;
                    StartNumber.Value = 2147483647L;
                }

                // Each failing branch above sets a non-None error, so the setting ends only when
                // both checks pass.
                if (InputError == DtBatesNumberOptionError.None) {
                    EndSetting = true;
                }
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd(localFunctionName);
            }
        }

        /// <summary>
        /// メッセージ表示処理
        /// </summary>
        /// <param name="i_messageId">メッセージIDコード</param>
        /// <param name="i_errorCode">エラーコード</param>
        private void showMessage(string i_messageId, DtErrorCode i_errorCode) {
            // Without a callback the message is skipped silently. The error code is passed as its
            // underlying int value.
            if (m_showMessageAction != null) {
                m_showMessageAction(i_messageId, (int)i_errorCode);
            }
        }

        #endregion
    }
}
