/*
 * Holds the choices of the zoom-setting dialog. The constructor reads the editor's current zoom
 * mode and zoom factor, and its initial pass marks the matching preset or Custom option. Each
 * option flag's setter writes the zoom percent and mode into shared fields: preset percentages are
 * written directly, and page-fit and standard-width values are computed by asking the current
 * editing mode's work pane. The OK command validates a custom entry against the range 5 to 200
 * before closing with a true result, and Cancel sets the mode to None. The caller reads
 * SettingZoom and SettingZoomMode after the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Dialog
{
    /// <summary>
    /// 倍率設定ダイアログのViewModelクラスです。
    /// </summary>
    [CLSCompliant(false)]
    public class CDtZoomSettingDialogViewModel : CDtViewModelBase
    {
        #region メンバ変数
        /// <summary>
        /// 共通状態ViewModel。
        /// </summary>
        private CDtCommonStatusViewModel m_commonStatusViewModel;

        /// <summary>
        /// 設定する倍率。
        /// </summary>
        private Int32 m_settingZoom;

        /// <summary>
        /// 設定する倍率モード。
        /// </summary>
        private DtZoomModes m_settingZoomMode;

        /// <summary>
        /// 25%
        /// </summary>
        private Boolean m_isChecked25;

        /// <summary>
        /// 50%
        /// </summary>
        private Boolean m_isChecked50;

        /// <summary>
        /// 75%
        /// </summary>
        private Boolean m_isChecked75;

        /// <summary>
        /// 100%
        /// </summary>
        private Boolean m_isChecked100;

        /// <summary>
        /// 200%
        /// </summary>
        private Boolean m_isChecked200;

        /// <summary>
        /// 0ページ全体
        /// </summary>
        private Boolean m_isCheckedPageAll;

        /// <summary>
        /// 規定幅
        /// </summary>
        private Boolean m_isCheckedStandardsWidth;

        /// <summary>
        /// カスタム
        /// </summary>
        private Boolean m_isCheckedCustom;

        /// <summary>
        /// テキスト変更コマンド
        /// </summary>
        private CDtIntegrateRelayCommand m_textChangedCommand;

        /// <summary>
        /// OKボタンコマンド
        /// </summary>
        private CDtIntegrateRelayCommand m_okCommand;

        /// <summary>
        /// キャンセルボタンコマンド
        /// </summary>
        private CDtIntegrateRelayCommand m_cancelCommand;
        #endregion メンバ変数

        #region プロパティ
        /// <summary>
        /// 設定する倍率を取得、または設定します。
        /// </summary>
        public Int32 SettingZoom
        {
            get
            {
                return m_settingZoom;
            }
            set
            {
                m_settingZoom = value;
                // The notification lets bound controls, such as the custom text box, show the new
                // percent; the option setters below change the zoom through this property for that
                // reason.
                this.NotifyPropertyChanged("SettingZoom");
            }
        }

        /// <summary>
        /// 設定する倍率モードを取得、または設定します。
        /// </summary>
        public DtZoomModes SettingZoomMode
        {
            get
            {
                return m_settingZoomMode;
            }
            set
            {
                m_settingZoomMode = value;
                this.NotifyPropertyChanged("SettingZoomMode");
            }
        }

        /// <summary>
        /// 25％チェックボックス選択
        /// </summary>
        public Boolean IsChecked25
        {
            get
            {
                return m_isChecked25;
            }
            set
            {
                m_isChecked25 = value;
                this.NotifyPropertyChanged("IsChecked25");

                // Only checking does anything. Unchecking a preset, which happens when another
                // option in the group is selected, leaves the zoom and mode to the newly checked
                // option.
                if (m_isChecked25)
                {
                    this.SettingZoom = 25;
                    // The mode is written to the field, not the property, so no SettingZoomMode
                    // change notification is raised. The same pattern holds for every option
                    // setter.
                    m_settingZoomMode = DtZoomModes.Select;
                }
            }
        }

        /// <summary>
        /// 50％チェックボックス選択
        /// </summary>
        public Boolean IsChecked50
        {
            get
            {
                return m_isChecked50;
            }
            set
            {
                m_isChecked50 = value;
                this.NotifyPropertyChanged("IsChecked50");

                if (m_isChecked50)
                {
                    this.SettingZoom = 50;
                    m_settingZoomMode = DtZoomModes.Select;
                }
            }
        }

        /// <summary>
        /// 75％チェックボックス選択
        /// </summary>
        public Boolean IsChecked75
        {
            get
            {
                return m_isChecked75;
            }
            set
            {
                m_isChecked75 = value;
                this.NotifyPropertyChanged("IsChecked75");

                if (m_isChecked75)
                {
                    this.SettingZoom = 75;
                    m_settingZoomMode = DtZoomModes.Select;
                }
            }
        }

        /// <summary>
        /// 100％チェックボックス選択
        /// </summary>
        public Boolean IsChecked100
        {
            get
            {
                return m_isChecked100;
            }
            set
            {
                m_isChecked100 = value;
                this.NotifyPropertyChanged("IsChecked100");

                if (m_isChecked100)
                {
                    this.SettingZoom = 100;
                    m_settingZoomMode = DtZoomModes.Select;
                }
            }
        }

        /// <summary>
        /// 200％チェックボックス選択
        /// </summary>
        public Boolean IsChecked200
        {
            get
            {
                return m_isChecked200;
            }
            set
            {
                m_isChecked200 = value;
                this.NotifyPropertyChanged("IsChecked200");

                if (m_isChecked200)
                {
                    this.SettingZoom = 200;
                    m_settingZoomMode = DtZoomModes.Select;
                }
            }
        }

        /// <summary>
        /// 0ページ全体チェックボックス選択
        /// </summary>
        public Boolean IsCheckedPageAll
        {
            get
            {
                return m_isCheckedPageAll;
            }
            set
            {
                m_isCheckedPageAll = value;
                this.NotifyPropertyChanged("IsCheckedPageAll");

                if (m_isCheckedPageAll)
                {
                    // The mode must be set before the call, because settingZoom computes the
                    // page-fit percent for the mode it is given. For example, a fit factor of 0.43
                    // becomes SettingZoom 43.
                    m_settingZoomMode = DtZoomModes.PageAll;
                    this.SettingZoom = this.settingZoom(m_settingZoomMode);
                }
            }
        }

        /// <summary>
        /// 規定幅チェックボックス選択
        /// </summary>
        public Boolean IsCheckedStandardsWidth
        {
            get
            {
                return m_isCheckedStandardsWidth;
            }
            set
            {
                m_isCheckedStandardsWidth = value;
                this.NotifyPropertyChanged("IsCheckedStandardsWidth");

                if (m_isCheckedStandardsWidth)
                {
                    // The mode is set before the call because settingZoom computes the percent
                    // from it, and the result is rounded to a whole percent.
                    m_settingZoomMode = DtZoomModes.StandardsWidth;
                    this.SettingZoom = this.settingZoom(m_settingZoomMode);
                }
            }
        }

        /// <summary>
        /// カスタムチェックボックス選択
        /// </summary>
        public Boolean IsCheckedCustom
        {
            get
            {
                return m_isCheckedCustom;
            }
            set
            {
                m_isCheckedCustom = value;
                this.NotifyPropertyChanged("IsCheckedCustom");

                // Custom sets only the mode; its percent is read from the text box and checked
                // later by OKExecute.
                if (m_isCheckedCustom)
                {
                    m_settingZoomMode = DtZoomModes.Select;
                }
            }
        }

        /// <summary>
        /// カスタムの入力欄のテキスト文字が変更されたときのコマンドの実行処理
        /// </summary>
        public ICommand TextChangedCommand
        {
            get
            {
                if (m_textChangedCommand == null)
                {
                    // The command is created on first access and cached, so every binding to
                    // TextChangedCommand shares one instance. The OK and Cancel commands follow
                    // the same pattern.
                    m_textChangedCommand = new CDtIntegrateRelayCommand(this.TextChangedExecute, false);
                }
                return m_textChangedCommand;
            }
        }

        /// <summary>
        /// カスタムの入力欄のテキスト文字が変更されたときのコマンドの実行処理
        /// </summary>
        /// <param name="parameter">コマンドのパラメータ</param>
        private void TextChangedExecute(object parameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

                // This return happens before the try's work but still runs the finally block, so
                // the end log entry is written.
                if (IsCheckedCustom)
                {
                    return;
                }

                var textBox = parameter as TextBox;
                if (textBox == null)
                {
                    return;
                }

                // Only edits made while the box has focus, meaning edits by the user, switch the
                // selection to Custom. Text changes while the box lacks focus leave the checked
                // option as it is.
                if (textBox.IsFocused)
                {
                    IsCheckedCustom = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// OKボタンコマンドのコマンド
        /// </summary>
        public ICommand OKCommand
        {
            get
            {
                if (m_okCommand == null)
                {
                    m_okCommand = new CDtIntegrateRelayCommand(this.OKExecute, false);
                }
                return m_okCommand;
            }
        }

        /// <summary>
        /// OKボタンコマンドのコマンドの実行処理
        /// </summary>
        /// <param name="parameter">コマンドのパラメータ</param>
        private void OKExecute(object parameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

                // The command parameter must be the dialog window itself; any other value makes OK
                // do nothing.
                var dialog = parameter as Window;
                if (dialog == null)
                {
                    return;
                }

                if (IsCheckedCustom)
                {
                    var textBox = dialog.FindName("CustomTextBox") as TextBox;
                    Int32 zoomValue;
                    Boolean hasError = false;
                    // Parsing uses the current culture's integer rules; text like "abc" or ""
                    // fails here, and SettingZoom keeps its old value.
                    if (!Int32.TryParse(textBox.Text, out zoomValue))
                    {
                        hasError = true;
                        // The value is unchanged, so this notification only makes bindings re-read
                        // SettingZoom. A binding on the custom box would then show the last valid
                        // percent instead of the bad text.
                        this.NotifyPropertyChanged("SettingZoom");
                    }
                    else if (zoomValue < 5)
                    {
                        // Input below the minimum is clamped and still treated as an error. For
                        // example, "3" sets SettingZoom to 5 and keeps the dialog open so the user
                        // sees the corrected value.
                        this.SettingZoom = 5;
                        hasError = true;
                    }
                    else if (zoomValue > 200)
                    {
                        // Input above the maximum is clamped the same way: "350" becomes 200, and
                        // the dialog stays open.
                        this.SettingZoom = 200;
                        hasError = true;
                    }
                    else
                    {
                        this.SettingZoom = zoomValue;
                    }

                    if (hasError)
                    {
                        // On any error, the text is selected and focused so the user can retype at
                        // once, and the method returns without closing.
                        textBox.SelectAll();
                        textBox.Focus();
                        return;
                    }

                    // A valid custom percent is always saved as mode Select, the same mode the
                    // presets use.
                    m_settingZoomMode = DtZoomModes.Select;
                }

                // A preset, page-fit or standard-width choice needs no check here, because its
                // setter already stored the zoom and mode.
                dialog.DialogResult = true;
                dialog.Close();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// キャンセルボタンコマンドのコマンド
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                if (m_cancelCommand == null)
                {
                    m_cancelCommand = new CDtIntegrateRelayCommand(this.CancelExecute, false);
                }
                return m_cancelCommand;
            }
        }

        /// <summary>
        /// キャンセルボタンコマンドのコマンドの実行処理
        /// </summary>
        /// <param name="parameter">コマンドのパラメータ</param>
        private void CancelExecute(object parameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

                var dialog = parameter as Window;
                if (dialog == null)
                {
                    return;
                }

                // Cancel leaves SettingZoom as it is but sets the mode to None, and it closes
                // without setting DialogResult, so ShowDialog returns false.
                m_settingZoomMode = DtZoomModes.None;

                dialog.Close();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion プロパティ

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_editorParameter">エディタ共通のパラメータ。</param>
        public CDtZoomSettingDialogViewModel(CDtEditorParameter i_editorParameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_editorParameter);

                // 引数チェック
                if (i_editorParameter == null)
                {
                    // パラメータが見つからない場合は、終了する
                    return;
                }

                // 共通状態ViewModelを取得する
                m_commonStatusViewModel = i_editorParameter.CommonStatusViewModel;

                // The mode must be read before InitCheckBox runs, because InitCheckBox branches on
                // it. A null editor parameter returns early and leaves every option unchecked.
                m_settingZoomMode = m_commonStatusViewModel.ZoomMode;
                // The common zoom is a factor, so 0.75 becomes 75. Convert.ToInt32 rounds halves
                // to even, so 0.125 gives 12.
                this.SettingZoom = Convert.ToInt32(100.0 * m_commonStatusViewModel.Zoom);

                // 倍率設定コンボボックスの各チェックボックスの初期化
                this.InitCheckBox();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion コンストラクタ

        #region privateメソッド
        /// <summary>
        /// 倍率設定コンボボックスの各チェックボックスの初期化
        /// </summary>
        private void InitCheckBox()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Checking an option goes through its property setter. So PageAll and
                // StandardsWidth recompute SettingZoom from the work pane and replace the value
                // converted in the constructor.
                switch (m_settingZoomMode)
                {
                    case DtZoomModes.PageAll:
                        IsCheckedPageAll = true;
                        break;
                    case DtZoomModes.StandardsWidth:
                        IsCheckedStandardsWidth = true;
                        break;
                    case DtZoomModes.Select:
                        // 倍率モードが Select の時
                        switch (m_settingZoom)
                        {
                            case 25:
                                IsChecked25 = true;
                                break;
                            case 50:
                                IsChecked50 = true;
                                break;
                            case 75:
                                IsChecked75 = true;
                                break;
                            case 100:
                                IsChecked100 = true;
                                break;
                            case 200:
                                IsChecked200 = true;
                                break;
                            default:
                                IsCheckedCustom = true;
                                break;
                        }
                        break;
                    // Any other mode, such as None, leaves every option unchecked.
                    default:
                        break;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 倍率を計算して返します。
        /// </summary>
        /// <param name="i_settingZoomMode">倍率モード</param>
        /// <returns>倍率</returns>
        private Int32 settingZoom(DtZoomModes i_settingZoomMode)
        {
            Double settingZoom;

            // The zoom source depends on the current editing mode's work pane: manuscript panes
            // ask their own view model, and all other panes call the GetZoomMagnification delegate
            // on WorkPaneInfo.
            if(DtWorkPaneStyle.Manuscript.Equals(m_commonStatusViewModel.ModeManager.CurrentEditingMode.WorkPaneInfo.WorkPaneStyle))
            {
                // 原稿モードの場合
                settingZoom = m_commonStatusViewModel.ManuscriptWorkPaneViewModel.GetProspectZoom(i_settingZoomMode) * 100;
            }
            else
            {
                if (m_commonStatusViewModel.ModeManager.CurrentEditingMode.WorkPaneInfo.GetZoomMagnification == null)
                {
                    // A pane without this delegate cannot supply a fit zoom, so the method throws.
                    // The parameter name includes the mode's EditModeKey to identify which pane
                    // lacked it.
                    throw new ArgumentNullException(m_commonStatusViewModel.ModeManager.CurrentEditingMode.WorkPaneInfo.EditModeKey + ".GetZoomMagnification");
                }

                settingZoom = m_commonStatusViewModel.ModeManager.CurrentEditingMode.WorkPaneInfo.
                    GetZoomMagnification(i_settingZoomMode) * 100;
            }
            // Both sources return a factor that is scaled to a percent above. Rounding here gives
            // the whole number that the option setters store, so 0.5 becomes 50.
            return Convert.ToInt32(settingZoom);
        }
        #endregion privateメソッド
    }
}
