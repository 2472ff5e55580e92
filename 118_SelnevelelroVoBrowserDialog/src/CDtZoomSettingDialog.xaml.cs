/*
 * Hosts the zoom setting dialog. The constructor merges the shared resources and builds the
 * components. When the dialog data carries one model object, it wraps that model in a
 * CDtZoomSettingDialogViewModel and sets it as the DataContext. Keyboard handling lets the Up and
 * Down arrows cross between the percentage radio group and the adjustment radio group, and focus
 * starts on the first percentage control. When the window closes with Result still at None, Result
 * is turned into Cancel, and Dispose drops the DataContext.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// 拡大率設定ダイアログ
    /// </summary>
    public partial class CDtZoomSettingDialog : CDtDialogBase, IDisposable
    {
        public CDtZoomSettingDialog(CDtDialogData i_dialogData) : base(i_dialogData)
        {
            try
            {
                // The start and end of the method are logged, with the end written in finally so
                // it is recorded even when construction throws.
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);

                // リソースを登録
                this.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);

                // コンポーネントを初期化
                this.InitializeComponent();

                // ViewModelの作成をここで行う
                object[] individualData = i_dialogData?.IndividualData as object[];
                // The payload must be an object[] of exactly one element; any other shape, or no
                // dialog data at all, leaves DataContext unset. If the single element is not a
                // CDtZoomSettingDialogModel, a ViewModel is still created, but with a null model,
                // and its constructor returns early.
                if (((individualData != null) && (individualData.Length == 1)))
                {
                    CDtZoomSettingDialogModel recievedModel = individualData[0] as CDtZoomSettingDialogModel;
                    this.DataContext = new CDtZoomSettingDialogViewModel(recievedModel);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }

        #region Interface IDispose

        /// <summary>
        /// Dispose method
        /// </summary>
        /// <param name="i_disposing">Flag whether or not to call "Dispose"</param>
        private void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);

                // Only the explicit Dispose path clears the DataContext, which drops the reference
                // to the ViewModel and the model it holds.
                if (i_disposing)
                {
                    // ViewModelの破棄
                    this.DataContext = null;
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
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion Interface IDispose

        #region Method

        /// <summary>
        /// ダイアログの読み込みイベント
        /// </summary>
        private void registerWindowLoadedHandler(object i_sender, RoutedEventArgs i_eventArgs)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);

                // ダイアログ読み込み時のフォーカスは表示倍率（１枚表示）の25％に設定する
                if ((0 < PercentagePanel.Children.Count))
                {
                    // Focus goes to the first child of PercentagePanel, whatever kind of control
                    // it is; an empty panel leaves focus where the window put it.
                    PercentagePanel.Children[0].Focus();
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
        /// ラジオボタングループ（％選択）：キーダウンイベント
        /// </summary>
        private void radioKeyDownHandler(object i_sender, KeyEventArgs i_eventArgs)
        {
            RadioButton clickedRadio = i_sender as RadioButton;
            if ((clickedRadio != null))
            {
                Panel groupPanel = clickedRadio.Parent as Panel;
                if ((groupPanel != null))
                {
                    // 上下キーが押下された際に、親のPanel内のRadioButton一覧を取得する
                    IEnumerable<RadioButton> clickedRadioGroup = groupPanel.Children.OfType<RadioButton>();
                    // Any group panel other than PercentagePanel, including AdjustmentPanel, gets
                    // PercentagePanel as its opposite side.
                    Panel oppositePanel = PercentagePanel;
                    if (PercentagePanel.Equals(groupPanel))
                    {
                        oppositePanel = AdjustmentPanel;
                    }
                    // グループの反対側のPanelから、RadioButton一覧を取得する
                    IEnumerable<RadioButton> oppositeRadioGroup = oppositePanel.Children.OfType<RadioButton>();

                    RadioButton targetRadioButton = null;
                    // Only the edges wrap. Down on the last radio of PercentagePanel focuses the
                    // first radio of AdjustmentPanel, and Up on the first radio of AdjustmentPanel
                    // focuses the last radio of PercentagePanel. Other keys and inner radios leave
                    // targetRadioButton null.
                    if ((i_eventArgs.Key == Key.Down) && (clickedRadio.Equals(clickedRadioGroup.Last())))
                    {
                        // 下キー押下のケースで、該当RadioButtonグループの最後をキー押下した場合
                        targetRadioButton = oppositeRadioGroup.FirstOrDefault();
                    }
                    else if ((i_eventArgs.Key == Key.Up) && (clickedRadio.Equals(clickedRadioGroup.First())))
                    {
                        // 上キー押下のケースで、該当RadioButtonグループの１番目をキー押下した場合
                        targetRadioButton = oppositeRadioGroup.LastOrDefault();
                    }
                    if ((targetRadioButton != null))
                    {
                        targetRadioButton.Focus();
                        // Marking the key as handled stops the default arrow handling from also
                        // acting on the same key press after the jump.
                        i_eventArgs.Handled = true;
                    }
                }
            }
        }


        /// <summary>
        /// ダイアログのWindowが閉じる直前に呼ばれるイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void windowClosingEventHandler(object sender, System.ComponentModel.CancelEventArgs e)
        {
            judgeCloseButtonClicked();
        }

        /// <summary>
        /// ウィンドウのクローズボタンが押下されたことを判定して
        /// 戻り値CDtBrowserDialogResult["キャンセル"]を返す
        /// </summary>
        private void judgeCloseButtonClicked()
        {
            // Windowが閉じる時に入力ダイアログの戻り値が未設定の場合、
            // Windowのクローズボタンが押下されたと判定する
            if (this.Result == DtBrowserDialogResult.None)
            {
                // A Result already set by the dialog result helper is kept. Only a close without
                // OK or Cancel, such as the title bar close button, falls through to Cancel.
                this.Result = DtBrowserDialogResult.Cancel;
            }
        }

        #endregion Method
    }
}
