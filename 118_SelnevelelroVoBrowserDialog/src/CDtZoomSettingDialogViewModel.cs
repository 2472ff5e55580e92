/*
 * Backs the zoom setting dialog with a radio-style choice among fixed percentages (25, 50, 75,
 * 100, 200), two standard view options and a custom value, and turns OK or Cancel into a nullable
 * DialogResult. The constructor copies zoom, mode and enabled flags from the model, then checks
 * the matching radio. Checking a radio through its setter rewrites SettingZoom and
 * SettingZoomMode, so flags and zoom stay in step. The custom value is checked only at OK, where
 * the text box is parsed, range-checked against 5 to 200 and written back to the model. Every
 * property setter notifies only on a real change.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// 拡大率設定ダイアログViewModel
    /// </summary>
    public class CDtZoomSettingDialogViewModel : INotifyPropertyChanged
    {

        #region 定義

        // プロパティ用定義名
        //拡大率
        const string SETTING_ZOOOM_PROPERTY = "SettingZoom";
        //拡大率種別
        const string SETTING_ZOOOM_MODE_PROPERTY = "SettingZoomMode";
        //「25%」CheckBox
        const string IS_CHECKED_25_PROPERTY = "IsChecked25";
        //「50%」CheckBox
        const string IS_CHECKED_50_PROPERTY = "IsChecked50";
        //「75%」CheckBox
        const string IS_CHECKED_75_PROPERTY = "IsChecked75";
        //「100%」CheckBox
        const string IS_CHECKED_100_PROPERTY = "IsChecked100";
        //「200%」CheckBox
        const string IS_CHECKED_200_PROPERTY = "IsChecked200";
        //「標準ビュー」CheckBox
        const string IS_CHECKED_STANDARD_VIEW_PROPERTY = "IsCheckedStandardView";
        //標準ビューの活性状態
        const string IS_ENABLED_STANDARD_VIEW_PROPERTY = "IsEnabledStandardView";
        //「標準ビュー(見開き表示)」CheckBox
        const string IS_CHECKED_STANDARD_VIEW_WIDTH_PROPERTY = "IsCheckedStandardViewWidth";
        //標準ビュー(見開き表示)の活性状態
        const string IS_ENABLED_STANDARD_VIEW_WIDTH_PROPERTY = "IsEnabledStandardViewWidth";
        //「カスタム」CheckBox
        const string IS_CHECKED_CUSTOM_PROPERTY = "IsCheckedCustom";

        // メッセージレスポンス用定義名
        //ダイアログの結果返却先
        const string DIALOG_RESULT_PROPERTY = "DialogResult";

        // 拡大率種別の値
        //25%押下
        const int SETTING_ZOOM_VALUE_25 = 25;
        //50%押下
        const int SETTING_ZOOM_VALUE_50 = 50;
        //75%押下
        const int SETTING_ZOOM_VALUE_75 = 75;
        //100%押下
        const int SETTING_ZOOM_VALUE_100 = 100;
        //200%押下
        const int SETTING_ZOOM_VALUE_200 = 200;

        #endregion 定義

        #region フィールド

        /// <summary>拡大率設定クラス</summary>
        private CDtZoomSettingDialogModel m_zoomSettingDialogModel;

        /// <summary>表示モード</summary>
        private DtZoomSettingType m_settingZoomMode;
        /// <summary>"25%"ラジオボタン押下状態</summary>
        private bool m_isChecked25;
        /// <summary>"50%"ラジオボタン押下状態</summary>
        private bool m_isChecked50;
        /// <summary>"75%"ラジオボタン押下状態</summary>
        private bool m_isChecked75;
        /// <summary>"100%"ラジオボタン押下状態</summary>
        private bool m_isChecked100;
        /// <summary>"200%"ラジオボタン押下状態</summary>
        private bool m_isChecked200;
        /// <summary>"標準ビュー"ラジオボタン押下状態</summary>
        private bool m_isCheckedStandardView;
        /// <summary>"標準ビュー"ラジオボタンの活性状態</summary>
        private bool m_isEnabledStandardView;
        /// <summary>"標準ビュー(見開き表示)"ラジオボタン押下状態</summary>
        private bool m_isCheckedStandardViewWidth;
        /// <summary>"標準ビュー(見開き表示)"ラジオボタンの活性状態</summary>
        private bool m_isEnabledStandardViewWidth;
        /// <summary>"カスタム"ラジオボタン押下状態</summary>
        private bool m_isCheckedCustom;

        /// <summary>ダイアログの結果返却先</summary>
        private bool? m_dialogResult;

        /// <summary>値変更処理を行うDelegateCommand</summary>
        private CDtRelayCommand m_textChangedCommand;
        /// <summary>OK処理を行うDelegateCommand</summary>
        private CDtRelayCommand m_okCommand;
        /// <summary>Cancel処理を行うDelegateCommand</summary>
        private CDtRelayCommand m_cancelCommand;

        #endregion フィールド

        #region プロパティ

        /// <summary>拡大率</summary>
        private int m_settingZoom = SETTING_ZOOM_VALUE_100;

        #endregion プロパティ定義

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtZoomSettingDialogViewModel(CDtZoomSettingDialogModel i_zoomSettingDialogModel)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);

                // With no model the ViewModel keeps its field defaults: SettingZoom 100, the mode
                // at its default value, all flags false and no radio checked.
                if (i_zoomSettingDialogModel == null)
                {
                    return;
                }

                //Packageの写し
                m_zoomSettingDialogModel = i_zoomSettingDialogModel;

                //受け取ったModelのプロパティをVMのプロパティにやきこむ
                SettingZoom = m_zoomSettingDialogModel.SettingZoom;
                // Both zoom and mode are read before initializeCheckBox, which chooses the radio
                // from them. For example, model zoom 80 with mode StandardView and
                // StandardViewProspectZoom 120 ends with the standard view radio checked and
                // SettingZoom 120, because that radio's setter replaces the zoom.
                SettingZoomMode = m_zoomSettingDialogModel.SettingZoomMode;
                IsEnabledStandardView = m_zoomSettingDialogModel.IsEnabledStandardView;
                IsEnabledStandardViewWidth = m_zoomSettingDialogModel.IsEnabledStandardViewWidth;

                //ラジオボタンの設定
                initializeCheckBox();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion コンストラクタ

        #region Function

        #region プロパティ

        /// <summary>
        /// 設定拡大率プロパティ
        /// </summary>
        public int SettingZoom
        {
            get { return m_settingZoom; }
            set
            {
                // The equality check keeps repeated assignments, such as a radio setter writing
                // the value already held, from raising PropertyChanged.
                if (!m_settingZoom.Equals(value))
                {
                    m_settingZoom = value;
                    // The field is updated before listeners are notified, so a handler that reads
                    // SettingZoom sees the new value.
                    OnPropertyChanged(SETTING_ZOOOM_PROPERTY);
                }
            }
        }

        /// <summary>
        /// 設定拡大率モードプロパティ
        /// </summary>
        public DtZoomSettingType SettingZoomMode
        {
            get { return m_settingZoomMode; }
            set
            {
                // Mode is compared and notified separately from the zoom, so one radio change can
                // raise one or both notifications.
                if (!m_settingZoomMode.Equals(value))
                {
                    m_settingZoomMode = value;
                    OnPropertyChanged(SETTING_ZOOOM_MODE_PROPERTY);
                }
            }
        }

        /// <summary>
        /// チェック状態(25%)プロパティ
        /// </summary>
        public bool IsChecked25
        {
            get { return m_isChecked25; }
            set
            {
                // Only a change to true rewrites the zoom; clearing the flag leaves SettingZoom
                // and SettingZoomMode alone. Checking this radio sets SettingZoom to 25 and the
                // mode to None, and each raises its own notification after this flag's.
                if (!m_isChecked25.Equals(value))
                {
                    m_isChecked25 = value;
                    OnPropertyChanged(IS_CHECKED_25_PROPERTY);

                    //ラジオボタンが押下された際は、設定値も更新しておく
                    if ((m_isChecked25))
                    {
                        SettingZoom = SETTING_ZOOM_VALUE_25;
                        SettingZoomMode = DtZoomSettingType.None;
                    }
                }
            }
        }

        /// <summary>
        /// チェック状態(50%)プロパティ
        /// </summary>
        public bool IsChecked50
        {
            get { return m_isChecked50; }
            set
            {
                if (!m_isChecked50.Equals(value))
                {
                    m_isChecked50 = value;
                    OnPropertyChanged(IS_CHECKED_50_PROPERTY);

                    //ラジオボタンが押下された際は、設定値も更新しておく
                    if ((m_isChecked50))
                    {
                        SettingZoom = SETTING_ZOOM_VALUE_50;
                        SettingZoomMode = DtZoomSettingType.None;
                    }
                }
            }
        }

        /// <summary>
        /// チェック状態(75%)プロパティ
        /// </summary>
        public bool IsChecked75
        {
            get { return m_isChecked75; }
            set
            {
                if (!m_isChecked75.Equals(value))
                {
                    m_isChecked75 = value;
                    OnPropertyChanged(IS_CHECKED_75_PROPERTY);

                    //ラジオボタンが押下された際は、設定値も更新しておく
                    if ((m_isChecked75))
                    {
                        SettingZoom = SETTING_ZOOM_VALUE_75;
                        SettingZoomMode = DtZoomSettingType.None;
                    }
                }
            }
        }

        /// <summary>
        /// チェック状態(100%)プロパティ
        /// </summary>
        public bool IsChecked100
        {
            get { return m_isChecked100; }
            set
            {
                if (!m_isChecked100.Equals(value))
                {
                    m_isChecked100 = value;
                    OnPropertyChanged(IS_CHECKED_100_PROPERTY);

                    //ラジオボタンが押下された際は、設定値も更新しておく
                    if ((m_isChecked100))
                    {
                        SettingZoom = SETTING_ZOOM_VALUE_100;
                        SettingZoomMode = DtZoomSettingType.None;
                    }
                }
            }
        }

        /// <summary>
        /// チェック状態(200%)プロパティ
        /// </summary>
        public bool IsChecked200
        {
            get { return m_isChecked200; }
            set
            {
                if (!m_isChecked200.Equals(value))
                {
                    m_isChecked200 = value;
                    OnPropertyChanged(IS_CHECKED_200_PROPERTY);

                    //ラジオボタンが押下された際は、設定値も更新しておく
                    if ((m_isChecked200))
                    {
                        SettingZoom = SETTING_ZOOM_VALUE_200;
                        SettingZoomMode = DtZoomSettingType.None;
                    }
                }
            }
        }

        /// <summary>
        /// チェック状態プロパティ(標準ビュー)
        /// </summary>
        public bool IsCheckedStandardView
        {
            get { return m_isCheckedStandardView; }
            set
            {
                // Checking this radio takes the zoom from the model's StandardViewProspectZoom at
                // that moment, for example 120, rather than from a value copied at construction,
                // and sets mode StandardView.
                if (!m_isCheckedStandardView.Equals(value))
                {
                    m_isCheckedStandardView = value;
                    OnPropertyChanged(IS_CHECKED_STANDARD_VIEW_PROPERTY);

                    //ラジオボタンが押下された際は、設定値も更新しておく
                    if ((m_isCheckedStandardView))
                    {
                        SettingZoom = m_zoomSettingDialogModel.StandardViewProspectZoom;
                        SettingZoomMode = DtZoomSettingType.StandardView;
                    }
                }
            }
        }

        /// <summary>
        /// 活性状態プロパティ(標準ビュー)
        /// </summary>
        public bool IsEnabledStandardView
        {
            get { return m_isEnabledStandardView; }
            set
            {
                if (!m_isEnabledStandardView.Equals(value))
                {
                    // The enabled flags only mirror the model's values; unlike the checked flags,
                    // they change no zoom or mode.
                    m_isEnabledStandardView = value;
                    OnPropertyChanged(IS_ENABLED_STANDARD_VIEW_PROPERTY);
                }
            }
        }

        /// <summary>
        /// チェック状態プロパティ(標準ビュー(見開き表示))
        /// </summary>
        public bool IsCheckedStandardViewWidth
        {
            get { return m_isCheckedStandardViewWidth; }
            set
            {
                if (!m_isCheckedStandardViewWidth.Equals(value))
                {
                    m_isCheckedStandardViewWidth = value;
                    OnPropertyChanged(IS_CHECKED_STANDARD_VIEW_WIDTH_PROPERTY);

                    //ラジオボタンが押下された際は、設定値も更新しておく
                    if ((m_isCheckedStandardViewWidth))
                    {
                        SettingZoom = m_zoomSettingDialogModel.StandardViewWidthZoom;
                        SettingZoomMode = DtZoomSettingType.StandardViewFacingDisplay;
                    }
                }
            }
        }

        /// <summary>
        /// 活性状態プロパティ(標準ビュー(見開き表示))
        /// </summary>
        public bool IsEnabledStandardViewWidth
        {
            get { return m_isEnabledStandardViewWidth; }
            set
            {
                if (!m_isEnabledStandardViewWidth.Equals(value))
                {
                    m_isEnabledStandardViewWidth = value;
                    OnPropertyChanged(IS_ENABLED_STANDARD_VIEW_WIDTH_PROPERTY);
                }
            }
        }

        /// <summary>
        /// チェック状態(カスタム)プロパティ
        /// </summary>
        public bool IsCheckedCustom
        {
            get { return m_isCheckedCustom; }
            set
            {
                if (!m_isCheckedCustom.Equals(value))
                {
                    m_isCheckedCustom = value;
                    OnPropertyChanged(IS_CHECKED_CUSTOM_PROPERTY);

                    //テキストボックスが入力された際ははラジオボタン押下扱いにする
                    if ((m_isCheckedCustom))
                    {
                        // Custom keeps the current SettingZoom and only resets the mode to None;
                        // the typed value is read and checked later, in RCOK_Executed.
                        SettingZoomMode = DtZoomSettingType.None;
                    }
                }
            }
        }

        /// <summary>
        /// ダイアログの結果返却用プロパティ
        /// </summary>
        public bool? DialogResult
        {
            get { return m_dialogResult; }
            set
            {
                // This is a nullable comparison, so null, false and true are all distinct. Going
                // from null to false notifies, but assigning the same result again does not.
                if (m_dialogResult != value)
                {
                    m_dialogResult = value;
                    OnPropertyChanged(DIALOG_RESULT_PROPERTY);
                }
            }
        }

        #endregion プロパティ

        #region ICommand

        /// <summary>
        /// 値変更処理を行うICommand
        /// </summary>
        public ICommand TextChangedCommand
        {
            get
            {
                // The command is created on first access, and the same instance is returned
                // afterwards; the OK and Cancel commands follow the same pattern.
                if (m_textChangedCommand == null)
                {
                    m_textChangedCommand = new CDtRelayCommand(
                        RCTextChanged_Executed);
                }
                return m_textChangedCommand;
            }
        }

        /// <summary>
        /// OK処理を行うICommand
        /// </summary>
        public ICommand OKCommand
        {
            get
            {
                if (m_okCommand == null)
                {
                    m_okCommand = new CDtRelayCommand(
                        RCOK_Executed);
                }
                return m_okCommand;
            }
        }

        /// <summary>
        /// キャンセル処理を行うICommand
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                if (m_cancelCommand == null)
                {
                    m_cancelCommand = new CDtRelayCommand(
                        RCCancel_Executed);
                }
                return m_cancelCommand;
            }
        }

        #endregion ICommand

        #region Event

        // プロパティバインディング用イベント
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Event
        #region Processing

        /// <summary>
        /// ラジオボタン等の初期化
        /// </summary>
        private void initializeCheckBox()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);

                // 標準ビュー
                switch (SettingZoomMode)
                {
                    // Standard view modes take priority over SettingZoom, and the checked radio's
                    // setter then replaces the zoom from the model. A mode that matches no case
                    // leaves every radio unchecked.
                    case DtZoomSettingType.StandardViewFacingDisplay:
                        // 標準ビュー(見開き表示)
                        IsCheckedStandardViewWidth = true;
                        break;
                    case DtZoomSettingType.StandardView:
                        // 標準ビュー
                        IsCheckedStandardView = true;
                        break;
                    case DtZoomSettingType.None:
                        // With mode None the zoom picks the radio. Any value other than 25, 50,
                        // 75, 100 or 200, for example 80, checks custom and keeps SettingZoom at
                        // 80.
                        switch (SettingZoom)
                        {
                            case SETTING_ZOOM_VALUE_25:
                                IsChecked25 = true;
                                break;
                            case SETTING_ZOOM_VALUE_50:
                                IsChecked50 = true;
                                break;
                            case SETTING_ZOOM_VALUE_75:
                                IsChecked75 = true;
                                break;
                            case SETTING_ZOOM_VALUE_100:
                                IsChecked100 = true;
                                break;
                            case SETTING_ZOOM_VALUE_200:
                                IsChecked200 = true;
                                break;
                            default:
                                IsCheckedCustom = true;
                                break;
                        }
                        break;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Each call raises one PropertyChanged event with the given name. Setters call it only
        /// after a real change, while RCOK_Executed also calls it directly to force a SettingZoom
        /// notification.
        /// </summary>
        protected void OnPropertyChanged(string i_info)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);

                // PropertyChanged is raised only when at least one handler has subscribed.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(i_info));
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion Processing
        #region Command

        /// <summary>
        /// 値変更処理を行うメソッド
        /// </summary>
        /// <param name="parameter"></param>
        private void RCTextChanged_Executed(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);


                // Text changes matter only while custom is unchecked; once custom is selected,
                // this command does nothing more.
                if (!IsCheckedCustom)
                {

                    // The parameter must be the custom TextBox, or nothing happens. A change made
                    // while the box lacks focus leaves the selection alone, so only text edited in
                    // the focused box selects custom.
                    TextBox zoomCustomTextBox = i_parameter as TextBox;
                    if (zoomCustomTextBox == null)
                    {
                        return;
                    }

                    // テキストボックスがフォーカスを持っているかどうか
                    if (zoomCustomTextBox.IsFocused)
                    {
                        // フォーカスを持っている場合のみカスタムを選択状態にする
                        IsCheckedCustom = true;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// OK処理を行うメソッド
        /// </summary>
        /// <param name="parameter"></param>
        private void RCOK_Executed(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);

                // OK needs the window as its parameter; without it nothing is set and DialogResult
                // stays unchanged.
                Window thisWindow = i_parameter as Window;
                if ((thisWindow == null))
                {
                    return;
                }

                // The setting starts as changed. A fixed or standard view radio always counts as a
                // new setting, even when it equals the model's earlier values, and only the custom
                // path can clear this flag.
                bool newSettingDetected = true;

                //カスタムが押下された場合はこのタイミングで拡大率のチェックを行う
                if ((IsCheckedCustom))
                {
                    //該当するテキストボックスを取得する
                    TextBox customTextBox =
                        thisWindow.FindName("CustomTextBox") as TextBox;

                    int inputValue;
                    // Any failed check takes the error path, which returns before DialogResult is
                    // set.
                    bool errorMessageDispatched = false;

                    //①-１　テキストボックスに数値以外の文字が入力された時，フォーカスアウト時
                    //赤枠＆「5から200の範囲で入力してください。」とエラーメッセージ表示し、
                    //テキストボックスをフォーカスする。チェックボックスは変更しない。
                    if (!Int32.TryParse(customTextBox.Text, out inputValue))
                    {
                        // Non-numeric text, including an empty box, leaves SettingZoom at its
                        // previous value.
                        errorMessageDispatched = true;
                    }
                    //①-２　min値未満の値が入力された時、フォーカスアウト時
                    else if (inputValue < 5)
                    {
                        //min値を設定し、テキストボックスをフォーカスする
                        SettingZoom = 5;

                        // Values below 5 are clamped; for example, 3 becomes SettingZoom 5 and
                        // still counts as an error.
                        errorMessageDispatched = true;
                    }
                    //①-３　max値を超えた値が入力された時、フォーカスアウト時
                    else if (inputValue > SETTING_ZOOM_VALUE_200)
                    {
                        //max値を設定し、テキストボックスをフォーカスする
                        SettingZoom = SETTING_ZOOM_VALUE_200;

                        // Values above 200 are clamped; for example, 300 becomes 200 and still
                        // counts as an error.
                        errorMessageDispatched = true;
                    }
                    //②　テキストボックス条件に合致する場合
                    else
                    {
                        // Only values from 5 to 200 inclusive are taken as typed, for example 150.
                        SettingZoom = inputValue;
                    }

                    // The explicit notification is raised even when the clamp left the value
                    // unchanged, for example typing 3 when SettingZoom is already 5, where the
                    // setter alone would stay silent.
                    if (errorMessageDispatched)
                    {
                        //エラーメッセージを表示する
                        OnPropertyChanged(SETTING_ZOOOM_PROPERTY);
                        // The text is selected and focused so the user can type a replacement at
                        // once.
                        customTextBox.SelectAll();
                        customTextBox.Focus();
                        return;
                    }

                    // 前回設定値から変更がない場合は変更なしの判定にする
                    if (SettingZoom == m_zoomSettingDialogModel.SettingZoom &&
                        SettingZoomMode == m_zoomSettingDialogModel.SettingZoomMode)
                    {
                        // A custom value equal to the model's zoom, with the same mode, counts as
                        // no change. The model is not written and DialogResult becomes false,
                        // which CDtDialogResultHelper maps to Cancel for this dialog.
                        newSettingDetected = false;
                    }
                }

                // The model is the instance passed to the constructor, so the caller sees these
                // values through its own reference.
                if ((newSettingDetected))
                {
                    //②'テキストボックス条件に合致＆カスタムが選択されている場合
                    //＆　ラジオボタン押下の場合

                    //Package経由でModelに拡大率設定情報を格納する
                    m_zoomSettingDialogModel.SettingZoom = SettingZoom;
                    m_zoomSettingDialogModel.SettingZoomMode = SettingZoomMode;
                }

                // This line is reached only without a validation error. The result is true for any
                // radio choice and for a changed custom value, and false for an unchanged custom
                // value.
                DialogResult = newSettingDetected;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// キャンセル処理を行うメソッド
        /// </summary>
        /// <param name="parameter"></param>
        private void RCCancel_Executed(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);

                // Cancel also requires the window parameter; it never writes to the model and only
                // sets DialogResult to false.
                Window thisWindow = i_parameter as Window;
                if ((thisWindow == null))
                {
                    return;
                }

                DialogResult = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion Command

        #endregion Function

    }
}
