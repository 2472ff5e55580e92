/*
 * View model for the dialog that sets the Bates number position as four margins (top, bottom, left
 * and right), each held as a double range value. Validation results arrive through
 * PositionValidateCallback. When a result reports an error, the callback shows a warning and sets
 * m_hasValidateError. executeChangeSetting clears that flag, turns on ForcedFixValue for all four
 * margins, and sets EndSetting only if the flag is still clear afterwards. Its finally block turns
 * ForcedFixValue off and clears the flag again. ChangeDefaultCommand copies each margin's
 * DefaultValue into its Value.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Data;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Internal;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Dialog {

    /// <summary>
    /// Bates番号印刷位置設定ダイアログのViewModelクラス
    /// </summary>
    internal class CDtBatesNumberPositionSettingViewModel : CDtViewModelBase {
        /// <summary>ログクラス名</summary>
        private const string LOG_CLASS_NAME = "CDtBatesNumberPositionSettingViewModel.";

        /// <summary>
        /// 入力検証エラー発生フラグ
        /// </summary>
        private bool m_hasValidateError;

        #region "バインディング変数"

        /// <summary>
        /// 設定が終了したかどうか
        /// </summary>
        private bool _endSetting;

        /// <summary>
        /// 上部余白
        /// </summary>
        private CDtDoubleRangeData _topPosition;

        /// <summary>
        /// 下部余白
        /// </summary>
        private CDtDoubleRangeData _bottomPosition;

        /// <summary>
        /// 左余白
        /// </summary>
        private CDtDoubleRangeData _leftPosition;

        /// <summary>
        /// 右余白
        /// </summary>
        private CDtDoubleRangeData _rightPosition;

        /// <summary>
        /// 変更コマンド
        /// </summary>
        private ICommand _changeSettingCommand;

        /// <summary>
        /// デフォルトに変更コマンド
        /// </summary>
        private ICommand _changeDefaultCommand;

        #endregion
        #region "プロパティ"

        /// <summary>
        /// 設定が終了したかどうかを取得する。
        /// </summary>
        public bool EndSetting {
            get {
                return _endSetting;
            }

            set {
                // Compared before assigning, so repeated values raise no notification. Only
                // executeChangeSetting sets this to true.
                if (_endSetting != value) {
                    _endSetting = value;
                    notifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// 上部余白を取得する。
        /// </summary>
        public CDtDoubleRangeData TopPosition {
            get {
                // Each margin object is created on first access. ToString reads the fields and
                // logs null for a margin that was never read.
                if (_topPosition == null) {
                    _topPosition = new CDtDoubleRangeData();
                }
                return _topPosition;
            }
        }

        /// <summary>
        /// 下部余白を取得する。
        /// </summary>
        public CDtDoubleRangeData BottomPosition {
            get {
                if (_bottomPosition == null) {
                    _bottomPosition = new CDtDoubleRangeData();
                }
                return _bottomPosition;
            }
        }

        /// <summary>
        /// 左余白を取得する。
        /// </summary>
        public CDtDoubleRangeData LeftPosition {
            get {
                if (_leftPosition == null) {
                    _leftPosition = new CDtDoubleRangeData();
                }
                return _leftPosition;
            }
        }

        /// <summary>
        /// 右余白を取得する。
        /// </summary>
        public CDtDoubleRangeData RightPosition {
            get {
                if (_rightPosition == null) {
                    _rightPosition = new CDtDoubleRangeData();
                }
                return _rightPosition;
            }
        }

        /// <summary>
        /// 入力検証処理のコールバック
        /// </summary>
        public Action<Window, bool> PositionValidateCallback {
            // Read-only from outside. The constructor assigns positionValidateCallback, so anyone
            // holding this delegate reports into this instance.
            get;
            private set;
        }

        /// <summary>
        /// 変更コマンドを取得する。
        /// </summary>
        public ICommand ChangeSettingCommand {
            get {
                if (_changeSettingCommand == null) {
                    // Both commands are built once and cached, so bindings always receive the same
                    // instances.
                    _changeSettingCommand = new CDtIntegrateRelayCommand(executeChangeSetting);
                }
                return _changeSettingCommand;
            }
        }

        /// <summary>
        /// デフォルトに変更コマンドを取得する。
        /// </summary>
        public ICommand ChangeDefaultCommand {
            get {
                if (_changeDefaultCommand == null) {
                    _changeDefaultCommand = new CDtIntegrateRelayCommand(executeChangeDefault);
                }
                return _changeDefaultCommand;
            }
        }

        #endregion
        #region "コンストラクタ"

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtBatesNumberPositionSettingViewModel() {
            string localFunctionName = LOG_CLASS_NAME + CIwLogger.GetMethodName(".ctor");

            try {
                CDtDefines.Logger.LogFunctionStart(localFunctionName);

                // Starts clear. An error reported before a command run does not count, because
                // executeChangeSetting clears the flag again before its check.
                m_hasValidateError = false;
                PositionValidateCallback = positionValidateCallback;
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
                "EndSetting", EndSetting,
                "TopPosition", _topPosition,
                "BottomPosition", _bottomPosition,
                "LeftPosition", _leftPosition,
                "RightPosition", _rightPosition
            );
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
        /// 設定変更コマンド実行処理
        /// </summary>
        /// <param name="i_parameter">コマンド実行パラメータ</param>
        private void executeChangeSetting(object i_parameter) {
            string localFunctionName = LOG_CLASS_NAME + CIwLogger.GetMethodName("executeChangeSetting");

            try {
                CDtDefines.Logger.LogLocalFunctionStart(localFunctionName, "Argument1 = {0}", i_parameter);

                // Clearing first means only errors reported during the forcing steps below can
                // stop the setting. Errors from earlier edits are discarded.
                m_hasValidateError = false;
                // All four margins are forced before the flag is read. Any validation callback
                // that this triggers synchronously can therefore still set m_hasValidateError.
                LeftPosition.ForcedFixValue = true;
                TopPosition.ForcedFixValue = true;
                RightPosition.ForcedFixValue = true;
                BottomPosition.ForcedFixValue = true;

                // Example: if forcing the right margin leads to positionValidateCallback(window,
                // true), the flag becomes true and EndSetting stays false.
                if (!m_hasValidateError) {
                    EndSetting = true;
                }
            }
            finally {
                // This runs even when an exception occurs, so the margins are not left in forced
                // mode and the flag is clear for the next run.
                LeftPosition.ForcedFixValue = false;
                TopPosition.ForcedFixValue = false;
                RightPosition.ForcedFixValue = false;
                BottomPosition.ForcedFixValue = false;
                m_hasValidateError = false;
                CDtDefines.Logger.LogLocalFunctionEnd(localFunctionName);
            }
        }

        /// <summary>
        /// デフォルトに変更コマンド実行処理
        /// </summary>
        /// <param name="i_parameter">コマンド実行パラメータ</param>
        private void executeChangeDefault(object i_parameter) {
            string localFunctionName = LOG_CLASS_NAME + CIwLogger.GetMethodName("executeChangeDefault");

            try {
                CDtDefines.Logger.LogLocalFunctionStart(localFunctionName, "Argument1 = {0}", i_parameter);

                // Each Value is replaced directly by its DefaultValue. The error flag and
                // EndSetting are untouched.
                TopPosition.Value = TopPosition.DefaultValue;
                BottomPosition.Value = BottomPosition.DefaultValue;
                LeftPosition.Value = LeftPosition.DefaultValue;
                RightPosition.Value = RightPosition.DefaultValue;
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd(localFunctionName);
            }
        }

        /// <summary>
        /// 入力検証処理
        /// </summary>
        /// <param name="i_window">ウィンドウ</param>
        /// <param name="i_isError">入力エラー検知フラグ</param>
        private void positionValidateCallback(Window i_window, bool i_isError) {
            // A false report does nothing, so this method can only set the flag. It never clears
            // an error reported earlier.
            if (i_isError) {
                // The warning code is built from "ITE" and 308 and passed as the parameter of
                // message MG_ITE_0212, which is shown for the given window.
                var warningCode = CDtCommonMessageBox.FormatWarningCode("ITE", 308);
                CDtMessageBox.ShowMessageBox(i_window, "MG_ITE_0212", new string[] { warningCode });
                m_hasValidateError = true;
            }
        }

        #endregion
    }
}
