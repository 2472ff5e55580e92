/*
 * Runs a dialog that edits a working copy of one inserted field's properties and writes that copy
 * back into the object pallet's edit state. The view binds its controls to the commands exposed
 * here. The font size combo box gets select-all on focus, and its value is checked and clamped
 * when focus leaves, the drop-down closes or Return is pressed. Spin boxes report input errors,
 * and combo boxes set the image folder, stretch and alignment. OK and Apply compare the working
 * copy with the pallet's current field properties through isChangedFieldDetailSettings. When they
 * differ, setObjectPalletFieldProperty copies the values across between undo/redo start and end
 * calls. Several pieces of state link the handlers. ToFocusUIElement carries a control across a
 * tab switch so tabItemLoadedExecute can focus it. The pallet's IsImageAlignmentChanging flag
 * stops the alignment handler from re-entering. The size/position view model's IsCanceling flag
 * stops the lost-focus commit.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Reflection;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using CommonUIControls = Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
using Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel.Data;
using Selnevel.iW.Common.Library.Data;
using Behaviors = Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.CommonUI.MVVMToolKit;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel
{
    /// <summary>
    /// 差込項目詳細設定ダイアログ用ビューモデル
    /// </summary>
    public class CDtFieldDetailSettingDialogViewModel : CDtViewModelBase
    {
        #region "メンバ変数"
        /// <summary>
        /// Message resource ID shown by fontSizeDecideExecute whenever the font size input is
        /// rejected or clamped; it is passed both as the key and through GetMessageID.
        /// </summary>
        private const string FontSizeMessageID = "MG_VRE_0017";

        /// <summary>
        /// 差込項目プロパティビューモデル
        /// </summary>
        private CDtFieldPropertyViewModel _fieldPropertyViewModel = null;

        /// <summary>
        /// 差込項目パレットビューモデル
        /// </summary>
        private CDtObjectpalletViewModel _objectpalletViewModel = null;

        /// <summary>
        /// メッセージボックス表示中か否か
        /// </summary>
        private bool _isMessageBoxShowing = false;

        /// <summary>
        /// フォーカス取得状態(テキストボックス)
        /// </summary>
        private ICommand _gotKeyboardFocusFontSizeCommand = null;

        /// <summary>
        /// フォーカス消失
        /// </summary>
        private ICommand _lostKeyboardFocusFontSizeCommand = null;

        /// <summary>
        /// フォントサイズ値確定
        /// </summary>
        private ICommand _fontSizeDecideCommand = null;

        /// <summary>
        /// フォントサイズ値確定
        /// </summary>
        private ICommand _dropDownClosedCommand = null;

        /// <summary>
        /// キーイベント発生時
        /// </summary>
        private ICommand _previewKeyDownCommand = null;

        /// <summary>
        /// SpinBoxInputError
        /// </summary>
        private ICommand _spinBoxInputErrorCommand = null;

        /// <summary>
        /// 初期表示フォルダのfileBrowserDialodを表示
        /// </summary>
        private ICommand _imageFolderSelectButtonClickCommand = null;

        /// <summary>
        /// テキスト値確定
        /// </summary>
        private ICommand _decideImageFolderPathCommand = null;

        /// <summary>
        /// 画像表示サイズSelectionChanged
        /// </summary>
        private ICommand _imageStretchChangedCommand = null;

        /// <summary>
        /// 画像表示位置SelectionChanged
        /// </summary>
        private ICommand _imageAlignmentChangedCommand = null;

        /// <summary>
        /// OK
        /// </summary>
        private ICommand _okCommand = null;

        /// <summary>
        /// 取消つまみドラッグ開始
        /// </summary>
        private ICommand _previewMouseLeftButtonDownCommand = null;

        /// <summary>
        /// Cancel
        /// </summary>
        private ICommand _cancelCommand = null;

        /// <summary>
        /// Apply
        /// </summary>
        private ICommand _applyCommand = null;

        /// <summary>
        /// タブ読込時のフォーカス設定
        /// </summary>
        private ICommand _tabItemLoadedCommand = null;
        #endregion

        #region プロパティ
        /// <summary>
        /// 印字位置項目差込情報ビューモデルへの参照
        /// </summary>
        public CDtFieldPropertyViewModel FieldPropertyViewModel
        {
            get
            {
                // Assigned only in the constructor. This is the working copy that the dialog's
                // bindings edit, and that okExecute and applyExecute copy into the pallet's
                // edit-status view model when it differs.
                return _fieldPropertyViewModel;
            }
        }

        /// <summary>
        /// 差込項目パレットビューモデル
        /// </summary>
        public CDtObjectpalletViewModel ObjectpalletViewModel
        {
            get
            {
                // Assigned only in the constructor. It supplies the selection counts, the live
                // field properties, the image-alignment guard flag and the undo/redo calls used
                // throughout this class.
                return _objectpalletViewModel;
            }
        }

        /// <summary>
        /// タブ変更後にフォーカスを取得するコントロール
        /// </summary>
        public UIElement ToFocusUIElement { get; set; }

        /// <summary>
        /// メッセージボックス表示中か否かを取得または設定する。
        /// </summary>
        public bool IsMessageBoxShowing
        {
            get { return _isMessageBoxShowing; }
            // Private setter: only spinBoxInputErrorExecute changes this value, raising it just
            // before its message box call and lowering it just after.
            private set
            {
                // Notification is raised only on an actual change, so setting the same value twice
                // sends no second PropertyChanged.
                if (_isMessageBoxShowing != value)
                {
                    _isMessageBoxShowing = value;
                    NotifyPropertyChanged("IsMessageBoxShowing");
                }
            }
        }

        /// <summary>
        /// フォーカス取得状態(テキストボックス)を処理するCommandを取得する
        /// </summary>
        public ICommand GotKeyboardFocusFontSizeCommand
        {
            get
            {
                // Each command below is created on the first get and cached, so every later get
                // returns the same instance.
                if (_gotKeyboardFocusFontSizeCommand == null)
                {
                    _gotKeyboardFocusFontSizeCommand = new CDtIntegrateRelayCommand(
                        new Action<object>(gotKeyboardFocusFontSizeExecute), false);
                }
                return _gotKeyboardFocusFontSizeCommand;
            }
        }

        /// <summary>
        /// フォーカス取得状態(テキストボックス)を処理するCommandのExecute用関数
        /// </summary>
        private void gotKeyboardFocusFontSizeExecute(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", parameter);

                // The command parameter is expected to be the editable ComboBox, and the TextBox
                // inside it is found from it. If no TextBox is found, nothing happens.
                TextBox textBox = CommonUIControls.CDtCommonUIControlsUtility.FindDependencyObjectFromChild<TextBox>(parameter as ComboBox);
                if (textBox != null)
                {
                    // TextBoxが操作される場合は内容を全選択する
                    textBox.Select(0, 0);
                    // The current selection is cleared at once, and SelectAll is queued on the
                    // dispatcher so it runs only after the current focus event has finished being
                    // handled.
                    Dispatcher.CurrentDispatcher.BeginInvoke(new Action(textBox.SelectAll));
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// フォーカス消失を処理するCommandを取得する
        /// </summary>
        public ICommand LostKeyboardFocusFontSizeCommand
        {
            get
            {
                if (_lostKeyboardFocusFontSizeCommand == null)
                {
                    _lostKeyboardFocusFontSizeCommand = new CDtIntegrateRelayCommand(
                        new Action<object>(lostKeyboardFocusFontSizeExecute), false);
                }
                return _lostKeyboardFocusFontSizeCommand;
            }
        }

        /// <summary>
        /// フォーカス消失を処理するCommandのExecute用関数
        /// </summary>
        private void lostKeyboardFocusFontSizeExecute(object parameter)
        {
            try
            {
                // IsCanceling is set by previewMouseLeftButtonDownExecute and cleared by
                // cancelExecute. While it is true, losing focus does not validate the font size or
                // show a message box. The parameter is passed on unchanged, so this binding must
                // supply the same two-item array that fontSizeDecideExecute expects.
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", parameter);

                // フォーカスが失われた場合
                if (!_fieldPropertyViewModel.FieldPropertySizePositionViewModel.IsCanceling)
                {
                    // Cancelボタンが押下されていない場合のみ値変更を確定する
                    fontSizeDecideExecute(parameter);
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// フォントサイズ値確定を処理するCommandを取得する
        /// </summary>
        public ICommand FontSizeDecideCommand
        {
            get
            {
                if (_fontSizeDecideCommand == null)
                {
                    _fontSizeDecideCommand = new CDtIntegrateRelayCommand(
                        new Action<object>(fontSizeDecideExecute), false);
                }
                return _fontSizeDecideCommand;
            }
        }

        /// <summary>
        /// フォントサイズ値確定を処理するCommandのExecute用関数
        /// </summary>
        private void fontSizeDecideExecute(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", parameter);

                // 引数からComboBoxと本体、RoutedEventArgsを取得
                object[] values = (object[])parameter;
                // The parameter must be an object array with the RoutedEventArgs at index 0 and
                // the ComboBox at index 1. Any other shape makes this cast throw.
                RoutedEventArgs eventArgs = (RoutedEventArgs)values[0];
                ComboBox combo = values[1] as ComboBox;

                // Text値をdouble値へ変換し、範囲内に補正する
                string text = combo.Text;
                // Empty box text and an empty stored FontSize mean nothing was entered, so the
                // method returns with no message. If the box is empty but FontSize already held a
                // value, TryParse fails below and the error path runs instead.
                if (string.IsNullOrEmpty(text) && string.IsNullOrEmpty(this.FieldPropertyViewModel.FieldPropertyTextViewModel.FontSize))
                {
                    // 入力内容なし かつ もともとFontSizeの値がなかった場合は値を入力していないので何も処理しない
                    return;
                }

                double value;
                // Set on overflow, on clamping at either bound, and on unparsable text. The
                // message box and the tab/focus handling below run only when it is true.
                bool isFormatError = false;
                // 入力値がdoubleの数値に変換できるかチェック
                if (Double.TryParse(text, out value))
                {
                    // 値がdouble値にキャスト可能
                    try
                    {
                        // The parsed number, read with the current culture by TryParse, goes
                        // through DoubleToFixed and then PtToDevPixel. The converted result, not
                        // the typed value, is what gets range-checked and stored.
                        value = CIwUnitConverter.PtToDevPixel(CIwTypeConverter.DoubleToFixed(Convert.ToDouble(value, CultureInfo.CurrentCulture)));
                    }
                    catch (OverflowException)
                    {
                        // 入力値が大きすぎる場合の処理
                        if (value > 0)
                        {
                            // On overflow, positive input is replaced by the upper bound and
                            // anything else by the lower bound. Example: a very large positive
                            // entry becomes 666.6667, passes both range checks below, is stored by
                            // the else branch, and still raises the message because the flag is
                            // set here.
                            value = 666.6667;
                        }
                        else
                        {
                            value = 4.0;
                        }
                        isFormatError = true;
                    }

                    // 補正可能範囲外の場合は、その際の最大値あるいは最小値を表示する。
                    if (value > 666.6667)
                    {
                        // 新仕様補正可能範囲の上限値を表示
                        this.FieldPropertyViewModel.FieldPropertyTextViewModel.FontSize =
                            (666.6667).ToString(CultureInfo.CurrentCulture);
                        // Above the upper bound, the bound itself is stored. UpdatePropertyNotify
                        // is raised explicitly so the combo redraws even when the stored string
                        // did not change.
                        this.FieldPropertyViewModel.FieldPropertyTextViewModel.UpdatePropertyNotify("FontSize");
                        isFormatError = true;
                    }
                    else if (value < 4.0)
                    {
                        // 新仕様補正可能範囲の下限値を表示
                        this.FieldPropertyViewModel.FieldPropertyTextViewModel.FontSize =
                            (4.0).ToString(CultureInfo.CurrentCulture);
                        // Below the lower bound, 4.0 is stored. Formatted with the current culture
                        // it reads "4". Example: a converted value of 2 shows as 4 and raises the
                        // message.
                        this.FieldPropertyViewModel.FieldPropertyTextViewModel.UpdatePropertyNotify("FontSize");
                        isFormatError = true;
                    }
                    else
                    {
                        // 数値の整形
                        this.FieldPropertyViewModel.FieldPropertyTextViewModel.FontSize = value.ToString(CultureInfo.CurrentCulture);
                        // In range: the converted value is stored as a current-culture string and
                        // no message is shown.
                        this.FieldPropertyViewModel.FieldPropertyTextViewModel.UpdatePropertyNotify("FontSize");
                    }
                }
                else
                {
                    // Unparsable text, such as letters or an empty box over an existing value:
                    // FontSize is left as it was. The notification pushes that old value back into
                    // the combo, replacing what was typed.
                    this.FieldPropertyViewModel.FieldPropertyTextViewModel.UpdatePropertyNotify("FontSize");
                    isFormatError = true;
                }

                // フォーマットエラー時
                if (isFormatError)
                {
                    // メッセージボックスを表示
                    CDtShowMessageBox.ShowMessageBox(FontSizeMessageID, CDtVariableEditorDefines.GetMessageID(FontSizeMessageID));

                    // タブを選択状態へ変更する場合
                    TabItem selectItem = UIUtility.FindFrameworkElementFromLogicalParent(combo, typeof(TabItem)) as TabItem;
                    // After the message, the TabItem and TabControl holding the combo are found by
                    // walking its logical parents.
                    TabControl selectedTabControl = UIUtility.FindFrameworkElementFromLogicalParent(combo, typeof(TabControl)) as TabControl;

                    // If either is missing, the method stops here, so eventArgs.Handled is also
                    // left unset.
                    if (selectItem == null || selectedTabControl == null)
                    {
                        // 発生源コントロールを取得できない場合は行わない
                        return;
                    }

                    // If the combo is on a tab that is not selected, it is stored in
                    // ToFocusUIElement of the view model set as the TabControl's DataContext, and
                    // then the tab is selected. TabItemLoadedCommand focuses the combo once that
                    // tab loads. If the tab is already selected, the combo is focused directly.
                    if (selectedTabControl.SelectedItem != selectItem)
                    {
                        // タブの選択状態が異なる場合は選択タブ変更して、ロード時のフォーカス取得有効にする
                        // 対象コントロール設定
                        CDtFieldDetailSettingDialogViewModel vm = selectedTabControl.DataContext as
                            CDtFieldDetailSettingDialogViewModel;
                        // The DataContext must be this view model type; if the as-cast yields
                        // null, this assignment throws.
                        vm.ToFocusUIElement = combo;

                        selectedTabControl.SelectedItem = selectItem;
                    }
                    else
                    {
                        // 既に選択タブの場合はフォーカスを取得する。
                        combo.Focus();
                    }

                    // Handled is set only for callers that supplied event args. This keeps the
                    // triggering event from going further after a rejected value.
                    if (eventArgs != null)
                    {
                        // キーDown処理など適切な場合のみRoutedEventArgs.Handled=true
                        eventArgs.Handled = true;
                    }
                }
            }
            finally
            {
                // The end log runs on every path, including the early returns above.
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// フォントサイズ値確定を処理するCommandを取得する
        /// </summary>
        public ICommand DropDownClosedCommand
        {
            get
            {
                if (_dropDownClosedCommand == null)
                {
                    _dropDownClosedCommand = new CDtIntegrateRelayCommand(
                        new Action<object>(dropDownClosedExecute), false);
                }
                return _dropDownClosedCommand;
            }
        }

        /// <summary>
        /// フォントサイズ値確定を処理するCommandのExecute用関数
        /// </summary>
        private void dropDownClosedExecute(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", parameter);

                // Closing the drop-down runs the same validation with the same two-item parameter,
                // so picking a list item stores its value at once.
                fontSizeDecideExecute(parameter);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// [PreviewKeyDown]を処理するCommandを取得する
        /// </summary>
        public ICommand PreviewKeyDownCommand
        {
            get
            {
                if (_previewKeyDownCommand == null)
                {
                    _previewKeyDownCommand = new CDtIntegrateRelayCommand(
                        new Action<object>(previewKeyDownExecute), false);
                }
                return _previewKeyDownCommand;
            }
        }

        /// <summary>
        /// [PreviewKeyDown]を処理するCommandのExecute用関数
        /// </summary>
        private void previewKeyDownExecute(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", parameter);

                // Keyboard.IsKeyDown reads the live keyboard state rather than the key carried by
                // the event, so the branch runs whenever Return is held down during this key
                // event.
                if (Keyboard.IsKeyDown(Key.Return))
                {
                    // 引数から本体、RoutedEventArgsを取得
                    object[] values = (object[])parameter;

                    // Only a ComboBox at index 1 is validated. For any other control, Return is
                    // still swallowed below.
                    if (values[1] is ComboBox)
                    {
                        // フォントサイズ値確定
                        fontSizeDecideExecute(parameter);
                    }

                    // デフォルトのイベントをキャンセル
                    RoutedEventArgs eventArgs = (RoutedEventArgs)values[0];
                    // Handled is set for every Return press, including after fontSizeDecideExecute
                    // may already have set it. There is no null check, so index 0 must always hold
                    // the event args.
                    eventArgs.Handled = true;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// SpinBoxInputErrorを処理するCommandを取得する
        /// </summary>
        public ICommand SpinBoxInputErrorCommand
        {
            get
            {
                if (_spinBoxInputErrorCommand == null)
                {
                    _spinBoxInputErrorCommand = new CDtIntegrateRelayCommand(
                        new Action<object>(spinBoxInputErrorExecute), false);
                }
                return _spinBoxInputErrorCommand;
            }
        }

        /// <summary>
        /// SpinBoxInputErrorを処理するCommandのExecute用関数
        /// </summary>
        private void spinBoxInputErrorExecute(object i_parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_parameter);
                // The parameter is the trigger action's argument object. AssociatedObject is the
                // spin box that raised the error, and its Tag supplies the message ID used below.
                Behaviors.CDtTriggerActionCommandArgs args = i_parameter as Behaviors.CDtTriggerActionCommandArgs;
                FrameworkElement senderElement = args.AssociatedObject as FrameworkElement;
                // Behavior側では、Tagを、リソース文字列のIDとして受け取っている
                string senderTag = senderElement.Tag as string;

                // メッセージボックス表示中はTrue
                IsMessageBoxShowing = true;

                // IsMessageBoxShowing is true only around this call. Bindings that watch it can
                // therefore react while the message is up and see it go false afterwards.
                CDtShowMessageBox.ShowMessageBox(senderTag, CDtVariableEditorDefines.GetMessageID(senderTag));

                IsMessageBoxShowing = false;

                // タブを選択状態へ変更する場合
                TabItem selectItem = UIUtility.FindFrameworkElementFromLogicalParent(senderElement, typeof(TabItem)) as TabItem;
                TabControl selectedTabControl = UIUtility.FindFrameworkElementFromLogicalParent(senderElement, typeof(TabControl)) as TabControl;

                if (selectItem == null || selectedTabControl == null)
                {
                    // 発生源コントロールを取得できない場合は行わない
                    return;
                }

                // This uses the same tab-switch scheme as fontSizeDecideExecute. A spin box on
                // another tab is recorded in ToFocusUIElement, and that tab is selected. When the
                // tab is already selected, the event is marked handled instead of focusing the
                // control.
                if (selectedTabControl.SelectedItem != selectItem)
                {
                    // タブの選択状態が異なる場合は選択タブ変更して、ロード時のフォーカス取得有効にする
                    // 対象コントロール設定
                    CDtFieldDetailSettingDialogViewModel vm = selectedTabControl.DataContext as
                            CDtFieldDetailSettingDialogViewModel;
                    vm.ToFocusUIElement = senderElement;

                    selectedTabControl.SelectedItem = selectItem;
                }
                else
                {
                    // 既に選択タブの場合デフォルト動作をキャンセルしてフォーカスを移動しない。
                    RoutedEventArgs eventArgs = (RoutedEventArgs)(object)args.EventArgs;
                    // The double cast means args.EventArgs must be a RoutedEventArgs at run time,
                    // otherwise it throws.
                    eventArgs.Handled = true;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 初期表示フォルダのfileBrowserDialodを表示するCommandを取得する
        /// </summary>
        public ICommand ImageFolderSelectButtonClickCommand
        {
            get
            {
                if (_imageFolderSelectButtonClickCommand == null)
                {
                    // The command parameter is ignored, and unlike the font size commands no false
                    // flag is passed to the relay command.
                    _imageFolderSelectButtonClickCommand = new CDtIntegrateRelayCommand(
                        (param) =>
                        {
                            imageFolderSelectButtonClickExecute();
                        });
                }
                return _imageFolderSelectButtonClickCommand;
            }
        }

        /// <summary>
        /// 初期表示フォルダのfileBrowserDialodを表示を処理するCommandのExecute用関数
        /// </summary>
        private void imageFolderSelectButtonClickExecute()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // The starting folder comes from the pallet's GetInitImageFolderPath, given the
                // working copy's current image folder path. An empty or null result from the
                // dialog changes nothing.
                string selectPath = CDtObjectpalletViewModel.ShowFolderBrowserDialog(this._objectpalletViewModel.GetInitImageFolderPath(this.FieldPropertyViewModel.FieldPropertyImageViewModel.ImageFolderPath));
                if (!string.IsNullOrEmpty(selectPath))
                {
                    // A chosen folder is written both to the working copy and to the pallet's
                    // setting data as the initial image folder path.
                    FieldPropertyViewModel.FieldPropertyImageViewModel.ImageFolderPath = selectPath;
                    ObjectpalletViewModel.VariableStatusViewModel.SettingData.InitialImageSettingFolderPath = selectPath;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// テキスト値確定を処理するCommandを取得する
        /// </summary>
        public ICommand DecideImageFolderPathCommand
        {
            get
            {
                if (_decideImageFolderPathCommand == null)
                {
                    _decideImageFolderPathCommand = new CDtIntegrateRelayCommand(
                        new Action<object>(decideImageFolderPathCommandExecute));
                }
                return _decideImageFolderPathCommand;
            }
        }

        /// <summary>
        /// テキスト値確定を処理するCommandのExecute用関数
        /// </summary>
        private void decideImageFolderPathCommandExecute(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", parameter);

                // The wrapper only adds logging; decideImageFolderPath expects the TextBox as its
                // parameter.
                decideImageFolderPath(parameter);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 画像表示サイズ値確定を処理するCommandを取得する
        /// </summary>
        public ICommand ImageStretchSelectionChangedCommand
        {
            get
            {
                if (_imageStretchChangedCommand == null)
                {
                    _imageStretchChangedCommand = new CDtIntegrateRelayCommand(
                        new Action<object>(imageStretchSelectionChangedExecute));
                }
                return _imageStretchChangedCommand;
            }
        }

        /// <summary>
        /// 画像表示サイズ値確定を処理するCommandのExecute用関数
        /// </summary>
        private void imageStretchSelectionChangedExecute(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", parameter);

                // The parameter is expected to be the ComboBox. If its selected item is not a
                // stretch item, the method returns without changing anything.
                CDtImageStretchComboBoxItemData selectedData = (parameter as ComboBox).SelectedItem as CDtImageStretchComboBoxItemData;
                if (selectedData == null)
                {
                    return;
                }

                // Only the Stretch value of the chosen item is copied into the working copy.
                FieldPropertyViewModel.FieldPropertyImageViewModel.ImageStretch = selectedData.Stretch;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 画像表示位置値確定を処理するCommandを取得する
        /// </summary>
        public ICommand ImageAlignmentSelectionChangedCommand
        {
            get
            {
                if (_imageAlignmentChangedCommand == null)
                {
                    _imageAlignmentChangedCommand = new CDtIntegrateRelayCommand(
                        new Action<object>(imageAlignmentSelectionChangedExecute));
                }
                return _imageAlignmentChangedCommand;
            }
        }

        /// <summary>
        /// 画像表示位置値確定を処理するCommandのExecute用関数
        /// </summary>
        private void imageAlignmentSelectionChangedExecute(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", parameter);

                // 画像の表示位置設定変更後の通知で、処理中は何もしない
                if (_objectpalletViewModel.IsImageAlignmentChanging)
                {
                    // The same flag is raised by this method around SetImageAlignment and by
                    // setObjectPalletFieldProperty while copying. A SelectionChanged caused by
                    // either of those updates therefore returns here instead of re-applying the
                    // alignment.
                    return;
                }

                // The parameter is expected to be the ComboBox; a selected item of another type
                // ends the method without a change.
                CDtImageAlignmentComboBoxItemData selectedData = (parameter as ComboBox).SelectedItem as CDtImageAlignmentComboBoxItemData;
                if (selectedData == null)
                {
                    return;
                }
                // The flag is raised before and lowered after the call, so a SelectionChanged
                // raised by SetImageAlignment itself is ignored by the check above.
                _objectpalletViewModel.IsImageAlignmentChanging = true;
                // The horizontal and vertical alignment of the chosen item are applied together in
                // one call.
                FieldPropertyViewModel.FieldPropertyImageViewModel.SetImageAlignment(selectedData.HorizontalAlignment, selectedData.VerticalAlignment);
                _objectpalletViewModel.IsImageAlignmentChanging = false;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// OKを処理するCommandを取得する
        /// </summary>
        public ICommand OKCommand
        {
            get
            {
                if (_okCommand == null)
                {
                    _okCommand = new CDtIntegrateRelayCommand(
                        new Action<object>(okExecute));
                }
                return _okCommand;
            }
        }

        /// <summary>
        /// OKを処理するCommandのExecute用関数
        /// </summary>
        private void okExecute(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", parameter);

                // The parameter must be the dialog Window.
                Window window = parameter as Window;
                // Values are copied into the pallet only when the working copy differs from the
                // pallet's current properties. An unchanged dialog writes nothing.
                if (isChangedFieldDetailSettings())
                {
                    // 詳細ダイアログで設定された内容に反映
                    setObjectPalletFieldProperty();
                }

                // The dialog is closed with a true result whether or not anything was copied.
                window.DialogResult = true;
                window.Close();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 取消つまみドラッグ開始を処理するCommandを取得する
        /// </summary>
        public ICommand PreviewMouseLeftButtonDownCommand
        {
            get
            {
                if (_previewMouseLeftButtonDownCommand == null)
                {
                    _previewMouseLeftButtonDownCommand = new CDtIntegrateRelayCommand(
                        (param) =>
                        {
                            previewMouseLeftButtonDownExecute();
                        }, false);
                }
                return _previewMouseLeftButtonDownCommand;
            }
        }

        /// <summary>
        /// 取消つまみドラッグ開始を処理するCommandのExecute用関数
        /// </summary>
        private void previewMouseLeftButtonDownExecute()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Setting IsCanceling on a preview mouse press means the flag is already true when
                // the font size combo then loses focus. lostKeyboardFocusFontSizeExecute therefore
                // skips validation.
                _fieldPropertyViewModel.FieldPropertySizePositionViewModel.IsCanceling = true;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Cancelを処理するCommandを取得する
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new CDtIntegrateRelayCommand(
                        new Action<object>(cancelExecute));
                }
                return _cancelCommand;
            }
        }

        /// <summary>
        /// Cancelを処理するCommandのExecute用関数
        /// </summary>
        private void cancelExecute(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", parameter);
                // The flag is cleared before closing, so the shared size/position view model does
                // not keep suppressing later lost-focus commits. The dialog closes with a false
                // result and the working copy is not copied.
                _fieldPropertyViewModel.FieldPropertySizePositionViewModel.IsCanceling = false;
                (parameter as Window).DialogResult = false;
                (parameter as Window).Close();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Applyを処理するCommandを取得する
        /// </summary>
        public ICommand ApplyCommand
        {
            get
            {
                if (_applyCommand == null)
                {
                    // This command is created on the first get of ApplyCommand, so the constructor
                    // must already have set the pallet view model. The pallet's common status view
                    // model is passed as the third argument.
                    _applyCommand = new CDtIntegrateRelayCommand(
                        (param) =>
                        {
                            applyExecute();
                        },
                        (param) =>
                        {
                            // Apply is enabled only while the working copy differs from the
                            // pallet's current field properties.
                            return canApplyExecute();
                        }, _objectpalletViewModel.VariableStatusViewModel.CommonStatusViewModel);
                }
                return _applyCommand;
            }
        }

        /// <summary>
        /// Applyを処理するCommandのExecute用関数
        /// </summary>
        private void applyExecute()
        {
            //詳細ダイアログで設定された内容に反映
            setObjectPalletFieldProperty();
        }

        /// <summary>
        /// Applyを処理するCommandのCanExecute用関数
        /// </summary>
        private bool canApplyExecute()
        {
            // The same comparison that OK uses to decide whether to write.
            return isChangedFieldDetailSettings();
        }

        /// <summary>
        /// タブ読込時のフォーカス設定を処理するCommandを取得する
        /// </summary>
        public ICommand TabItemLoadedCommand
        {
            get
            {
                if (_tabItemLoadedCommand == null)
                {
                    _tabItemLoadedCommand = new CDtIntegrateRelayCommand(
                        (param) =>
                        {
                            // The parameter is ignored; the handler relies only on
                            // ToFocusUIElement.
                            tabItemLoadedExecute();
                        });
                }
                return _tabItemLoadedCommand;
            }
        }

        /// <summary>
        /// タブ読込時のフォーカス設定を処理するCommandのExecute用関数
        /// </summary>
        private void tabItemLoadedExecute()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // A stored element is focused and then cleared. Only the first tab Loaded after a
                // validation-driven tab switch moves focus, and later loads do nothing.
                if (ToFocusUIElement != null)
                {
                    // フォーカスを取得
                    ToFocusUIElement.Focus();
                    ToFocusUIElement = null;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 選択されている差込項目の種類を取得する。
        /// </summary>
        /// <returns>差込項目の種類</returns>
        internal DtFieldKind GetSelectFieldKind()
        {
            // Starts as None and stays None unless exactly one field is selected and it is counted
            // as text or as image.
            DtFieldKind kind = DtFieldKind.None;
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Example: with two fields selected, the outer check fails and None is returned.
                // With one selected field counted as text, Text is returned. The result tells
                // IsSameProperty and SetFieldPropertyVMProperty which kind of properties to
                // handle.
                if (this._objectpalletViewModel.VariableStatusViewModel.EditStatusViewModel.SelectedFieldCount == 1)
                {
                    if (this._objectpalletViewModel.VariableStatusViewModel.EditStatusViewModel.SelectedTextFieldCount == 1)
                    {
                        // テキスト
                        kind = DtFieldKind.Text;
                    }
                    else if (this._objectpalletViewModel.VariableStatusViewModel.EditStatusViewModel.SelectedImageFieldCount == 1)
                    {
                        // 画像
                        kind = DtFieldKind.Image;
                    }
                }
                // The finally block logs the returned kind.
                return kind;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", kind);
            }
        }

        /// <summary>
        /// イニシャライザ
        /// </summary>
        /// <param name="i_objectpalletVM">差込項目パレットビューモデル</param>
        /// <param name="i_fieldPropertyVM">印字位置設定の差込情報になる差込情報ビューモデル</param>
        public CDtFieldDetailSettingDialogViewModel(CDtObjectpalletViewModel i_objectpalletVM, CDtFieldPropertyViewModel i_fieldPropertyVM)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_objectpalletVM);
                // Both view models are stored as given, with no null check. Every command handler
                // dereferences one or both of them.
                this._objectpalletViewModel = i_objectpalletVM;
                this._fieldPropertyViewModel = i_fieldPropertyVM;
                // No element is waiting for focus when the dialog first opens.
                this.ToFocusUIElement = null;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 設定が変更されたか
        /// </summary>
        /// <returs>差込内容の設定が違う場合True</returs>
        private bool isChangedFieldDetailSettings()
        {
            bool blnIsChanged = false;
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // The selected kind is worked out again on each call, so a change of pallet
                // selection is reflected in the next comparison.
                DtFieldKind kind = GetSelectFieldKind();
                // 差込詳細プロパティとの比較
                if (this.FieldPropertyViewModel.IsSameProperty(this._objectpalletViewModel.VariableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel, kind) == false)
                {
                    blnIsChanged = true;
                }
                else
                {
                    blnIsChanged = false;
                }
                return blnIsChanged;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", blnIsChanged);
            }
        }

        /// <summary>
        /// 選択中の差込項目のプロパティの更新(差込項目パレットから値を取得しているので注意)
        /// </summary>
        private void setObjectPalletFieldProperty()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // The whole copy sits between StartUndoRedoFieldProperty and
                // EndUndoRedoFieldProperty, and both flags below are raised only inside that pair.
                _objectpalletViewModel.VariableStatusViewModel.EditStatusViewModel.StartUndoRedoFieldProperty();
                // IsSettingAtDetailDialog is true only while SetFieldPropertyVMProperty runs and
                // is lowered before the UpdateLib notification.
                _objectpalletViewModel.VariableStatusViewModel.EditStatusViewModel.IsSettingAtDetailDialog = true;

                // 設定反映中は画像の表示位置からの設定処理をスキップする
                _objectpalletViewModel.IsImageAlignmentChanging = true;

                DtFieldKind kind = GetSelectFieldKind();
                // Values flow from the dialog's working copy into the pallet's live field
                // properties, limited to the kind found by GetSelectFieldKind.
                _objectpalletViewModel.VariableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel.SetFieldPropertyVMProperty(_fieldPropertyViewModel, kind);

                // The alignment guard is lowered only after the copy, so alignment selection
                // changes caused by the copy are ignored by imageAlignmentSelectionChangedExecute.
                _objectpalletViewModel.IsImageAlignmentChanging = false;

                _objectpalletViewModel.VariableStatusViewModel.EditStatusViewModel.IsSettingAtDetailDialog = false;

                // ライブラリを更新させるのみ
                _objectpalletViewModel.VariableStatusViewModel.EditStatusViewModel.UpdatePropertyNotify("UpdateLib");

                // Ended last, after the flags are cleared and the UpdateLib notification is
                // raised.
                _objectpalletViewModel.VariableStatusViewModel.EditStatusViewModel.EndUndoRedoFieldProperty();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// テキスト値確定を処理する
        /// </summary>
        private void decideImageFolderPath(object i_parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_parameter);

                // 未設定の場合は確定出来ない
                if (this.FieldPropertyViewModel == null)
                {
                    // Without a working copy there is nothing to write, so the method returns.
                    return;
                }

                // 値を取得
                TextBox textBox = i_parameter as TextBox;
                // The parameter must be the TextBox. Its text is trimmed before it is compared
                // with the working copy's ImageFolderPath and stored.
                String text = textBox.Text.Trim();

                // 値が前回選択時と異なる場合は画像フォルダパスを設定する
                if (text != this.FieldPropertyViewModel.FieldPropertyImageViewModel.ImageFolderPath)
                {
                    // テキストが空 かつ 差込項目の画像フォルダパスが未指定(×印)の場合はスキップ
                    if (this._objectpalletViewModel.VariableStatusViewModel.EditStatusViewModel.SelectedImageFieldCount > 1 &&
                        string.IsNullOrEmpty(text) &&
                       this._objectpalletViewModel.VariableStatusViewModel.EditStatusViewModel.
                        FieldPropertyViewModel.FieldPropertyImageViewModel.ImageFolderPath == null)
                    {
                        // The skip applies only when more than one image field is selected, the
                        // trimmed text is empty, and the pallet's current ImageFolderPath is null.
                        // Example: with two image fields selected and that path null, clearing the
                        // box writes nothing. This return also skips the refresh notification
                        // below.
                        return;
                    }
                    // Otherwise the trimmed text replaces the working copy's path, including an
                    // empty string when the box was cleared.
                    this.FieldPropertyViewModel.FieldPropertyImageViewModel.ImageFolderPath = text;
                }

                // 値が異なるときはフィールドに再設定する。
                if (textBox.Text != textBox.Text.Trim())
                {
                    // If the box held leading or trailing spaces, for example "  abc ", the stored
                    // value is "abc". This notification makes the box show the trimmed text even
                    // when the stored value did not change.
                    this.FieldPropertyViewModel.FieldPropertyImageViewModel.UpdatePropertyNotify("ImageFolderPath");
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
