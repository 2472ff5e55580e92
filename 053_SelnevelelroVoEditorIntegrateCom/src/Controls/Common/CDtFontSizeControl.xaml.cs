/*
 * Implements an editable font-size combo box that turns typed or picked text into a clamped
 * SelectedFontSize value. Typing into the template's PART_EditableTextBox sets m_isTextChanged.
 * The text is committed through fixFontSize when the FixFontSize command runs, when focus leaves,
 * when the drop-down closes or when the user picks an item. fixFontSize parses the text, passes it
 * through ToRoundDown and clamps it to MinFontSize..MaxFontSize. It then raises TextParseError for
 * bad input, rewrites the text and raises SelectedFontSizeChanged. Writes the control makes itself
 * go through SetCurrentValueInternal, whose m_isSettingPropertyFromInternal flag keeps them from
 * counting as user edits or picks, and settings that arrive before load are recorded and replayed
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.Controls;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Controls.Common
{
    /// <summary>
    /// フォントサイズ用のコントロール
    /// <see cref="ComboBox"/>
    /// </summary>
    public partial class CDtFontSizeControl : ComboBox
    {
        #region Fields

        /// <summary>
        /// InitializeComponent のロック用
        /// </summary>
        private static object s_lockObject = new object();

        /// <summary>
        /// 型情報定数
        /// </summary>
        private static readonly Type s_localType = typeof(CDtFontSizeControl);

        /// <summary>
        /// 編集時テキストボックスのテンプレート上の名前
        /// </summary>
        private const string EDITABLE_TEXTBOX_NAME = "PART_EditableTextBox";

        #endregion

        #region Commands

        /// <summary>
        /// フォントサイズを決定する
        /// </summary>
        private static RoutedCommand _fixFontSizeCommand = new RoutedCommand("FixFontSize", s_localType);

        #endregion

        #region Events

        /// <summary>
        /// テキスト解析エラー通知イベント
        /// </summary>
        public static readonly RoutedEvent TextParseErrorEvent = EventManager.RegisterRoutedEvent("TextParseError",
            RoutingStrategy.Bubble, typeof(EventHandler<CDtTextParseErrorEventArgs>), s_localType);

        #endregion

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtFontSizeControl()
        {
            // The lock is static, so InitializeComponent runs for only one instance at a time,
            // whichever thread constructs the control.
            lock (s_lockObject)
            {
                this.InitializeComponent();
            }
        }

        /// <summary>
        /// 不要になったコントロールを破棄するメソッド
        /// </summary>
        ~CDtFontSizeControl()
        {
            // Detaches the three handlers that OnApplyTemplate attached to the inner text box.
            // Nothing is done if the template was never applied and InnerTextBox is still null.
            if (this.InnerTextBox != null)
            {
                this.InnerTextBox.PreviewTextInput
                    -= CDtControlsInternalUtility.FontComboBoxInnerTextBoxPreviewTextInput;
                this.InnerTextBox.TextChanged -= this.InnerTextBoxTextChanged;
                DataObject.RemovePastingHandler(this.InnerTextBox,
                    CDtControlsInternalUtility.OnFontComboBoxInnerTextBoxPasting);
            }
        }

        #endregion

        #region Event handler

        /// <summary>
        /// フォントサイズを決定するコマンド
        /// </summary>
        public static RoutedCommand FixFontSize
        {
            // Returns the one static RoutedCommand instance that every control of this type
            // shares.
            get { return _fixFontSizeCommand; }
        }

        /// <summary>
        /// Reports the command as not executable and marks the query handled, so the query stops
        /// routing and no ancestor can enable the command for this element.
        /// </summary>
        private static void SuppressCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            e.Handled = true;
        }

        /// <summary>
        /// Casts the sender instead of using this, so the commit runs on whichever
        /// CDtFontSizeControl raised the command; any other sender is ignored. Handled is set to
        /// true only when OnFixFontSize reports failure.
        /// </summary>
        private void OnFixFontSizeCommand(object sender, ExecutedRoutedEventArgs e)
        {
            CDtFontSizeControl sizeControl = sender as CDtFontSizeControl;
            if (sizeControl != null)
            {
                bool isFixed = sizeControl.OnFixFontSize();
                if (!isFixed)
                {
                    e.Handled = true;
                }
            }
        }

        #endregion

        #region Public Instance method

        /// <summary>
        /// <see cref="System.Windows.Controls.ComboBox"/> によってレンダリングされるテンプレートがロードされるときに呼びされます
        /// </summary>
        public override void OnApplyTemplate()
        {
            // 親クラスのメソッド呼び出し
            base.OnApplyTemplate();

            // フォントサイズ一覧初期化
            this.setDefaultItemsSource();

            // InnerTextBoxの取得
            _innerTextBox = this.Template.FindName(EDITABLE_TEXTBOX_NAME, this) as TextBox;
            // InnerTextBoxの日本語入力を無効にする
            InputMethod.SetIsInputMethodEnabled(this.InnerTextBox, false);
            // InnerTextBoxは1行
            this.InnerTextBox.MaxLines = 1;
            // InnerTextBoxの文字数の上限
            this.InnerTextBox.MaxLength = this.SelectionBoxMaxLength;
            // InnerTextBoxの入力に制限をかける
            this.InnerTextBox.PreviewTextInput
                += CDtControlsInternalUtility.FontComboBoxInnerTextBoxPreviewTextInput;
            // InnerTextBoxにTextChangedイベントハンドラを登録
            this.InnerTextBox.TextChanged += this.InnerTextBoxTextChanged;
            // Paste の挙動を監視する
            DataObject.AddPastingHandler(this.InnerTextBox,
                new DataObjectPastingEventHandler(CDtControlsInternalUtility.OnFontComboBoxInnerTextBoxPasting));

            // Text にフォントサイズの値を反映
            this.updateTextPropertyAndTextBoxText(this.SelectedFontSize);
        }

        /// <summary>
        /// このインスタンスを表示する
        /// </summary>
        /// <returns>このインスタンスの String 表示</returns>
        public override string ToString()
        {
            // Formats a diagnostic summary with the current culture. A null InnerTextBox shows as
            // an empty field, because string.Format writes nothing for a null argument.
            return string.Format(
                CultureInfo.CurrentCulture,
                "base: [{0}], SelectedFontSize: {1}, Text: {2}, InnerTextBox: {3}, IsSuppressingFixValueOnLostFocus: {4}",
                base.ToString(),
                this.SelectedFontSize,
                this.Text,
                this.InnerTextBox,
                this.IsSuppressingFixValueOnLostFocus);
        }

        #endregion

        #region Event implementation (ハンドラの上書きのみ)

        /// <summary>
        /// フォントサイズComboBoxのロード終了時イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発火元オブジェクト</param>
        /// <param name="e">引数</param>
        private void fontSizeComboBoxLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "e={0}", e);

                // Queues, rather than performs, the replay of properties that were set before the
                // control was loaded; see setPropertyOnLoad.
                this.setPropertyOnLoad(sender, e);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 要素がキーボードの焦点を受け取ったときに発生するイベント アクションをサポートするメソッドの上書き
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="e"/> が null です</exception>
        /// <param name="e"><see cref="KeyboardFocusChangedEventArgs"/> 引数</param>
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName ("OnGotKeyboardFocus"));
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "e={0}", e);
                base.OnGotKeyboardFocus(e);

                // Passes focus on to the template's text box and selects its whole text, so
                // entering the control puts the caret in the editable part. This is skipped until
                // the template has supplied the text box.
                if (this.InnerTextBox != null)
                {
                    this.InnerTextBox.Focus();
                    this.textSelectAll();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// CDtFontSizeControl から離れそうになったときに発生するイベントにアクションを実行するメソッドの上書き
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="e"/> が null です</exception>
        /// <param name="e"><see cref="KeyboardFocusChangedEventArgs"/> 引数</param>
        protected override void OnPreviewLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "e={0}", e);

                // 変更された、かつ、IsSuppressingFixValueOnLostFocus が false の場合は、
                // 値を確定する
                base.OnPreviewLostKeyboardFocus(e);
                // m_isTextChanged is cleared by every commit and every internal text rewrite, so a
                // second focus loss without new typing does not parse again.
                if (this.m_isTextChanged && !this.IsSuppressingFixValueOnLostFocus)
                {
                    // 解析エラーがハンドルされていれば、ハンドル済み状態を再現する。
                    bool isFixed = this.OnFixFontSize();
                    // In WPF, handling PreviewLostKeyboardFocus cancels the focus change. So when
                    // a TextParseError handler marked the error handled, focus stays in the
                    // control after a failed commit. The flag is cleared so that it affects only
                    // this one focus loss.
                    if (!isFixed && this.m_isHandledOnTextParseError)
                    {
                        e.Handled = true;
                        this.m_isHandledOnTextParseError = false;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ドロップダウンポップアップウィンドウが閉じられたときに発生するイベントを処理するメソッドの上書き
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="e"/> が null です</exception>
        /// <param name="e"><see cref="EventArgs"/> 引数</param>
        protected override void OnDropDownClosed(EventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("OnDropDownClosed"));
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "e={0}", e);
                base.OnDropDownClosed(e);
                // Commits text typed before or while the drop-down was open. If nothing was typed,
                // closing leaves SelectedFontSize as it is. The text is selected in either case.
                if (this.m_isTextChanged)
                {
                    this.decideFontSize();
                }
                this.textSelectAll();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 選択項目が変更されたときに発生するイベントを処理するメソッドの上書き
        /// フォントサイズが変更されたとき
        /// </summary>
        /// <param name="e"><see cref="SelectionChangedEventArgs" /> 引数</param>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("OnSelectionChanged"));

            base.OnSelectionChanged(e);

            // A null or empty AddedItems means nothing became selected. This branch only restores
            // the displayed text and returns without committing anything.
            if ((e.AddedItems == null) || (e.AddedItems.Count <= 0))
            {
                // オーサリングサーバでフォントサイズ設定済みの文書を読み込んだときに、
                // 親クラスで、TextPropertyがNullに変更される。
                // SelectedFontSizeが表示可能かチェックが必要。
                if (CDtControlsInternalUtility.IsDisplayableFontSize(this.SelectedFontSize))
                {
                    // フォントサイズを表示値に変換
                    string displayFontSize = CDtControlsInternalUtility.ConvertToFormattedFontSizeText(this.SelectedFontSize);
                    // Text is written only when it is blank and a formatted value exists, so text
                    // the user typed is never overwritten here. The write goes through
                    // SetCurrentValueInternal, so a TextChanged it triggers during the call is not
                    // marked as an edit.
                    if (!String.IsNullOrWhiteSpace(displayFontSize)
                        && String.IsNullOrWhiteSpace(this.Text))
                    {
                        // TextProperty がnullのままだと、SelectedFontSizeが有効な値にならないので、
                        // SelectedFontSizeに有効な値を格納する
                        this.SetCurrentValueInternal(TextProperty, displayFontSize);
                    }
                }
                return;
            }

            // Selections made through SetCurrentValueInternal arrive with
            // m_isSettingPropertyFromInternal set and are not committed again. A pick by the user
            // is committed from the inner text box's text.
            if (!this.m_isSettingPropertyFromInternal)
            {
                this.decideFontSize();
                this.textSelectAll();
            }
        }

        private void InnerTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("InnerTextBoxTextChanged"));

            // Only user edits raise the flag; text written through SetCurrentValueInternal leaves
            // it as it is. updateText, updateTextPropertyAndTextBoxText and fixFontSize clear it
            // again, so it means typed text is waiting to be committed.
            if (!this.m_isSettingPropertyFromInternal)
            {
                this.m_isTextChanged = true;
            }
        }

        /// <summary>
        /// ScrollViewer.DeferScrollToVerticalOffsetCommand、ScrollViewer.DeferScrollToHorizontalOffsetCommandのCanExecuteRoutedイベントハンドラ
        /// 不具合No1382対応 表のAltキーを押す際にリセットされるのは、CanExecuteRoutedイベントハンドラで対応可
        /// </summary>
        private void OnDeferScrollToOffsetExecuted(object sender, CanExecuteRoutedEventArgs e)
        {
            // Marks the query handled without setting CanExecute, which stays at its default of
            // false. These scroll commands are therefore disabled for this element and stop
            // routing here.
            e.Handled = true;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // A null argument is ignored instead of being passed to the base class.
            if (e == null)
            {
                return;
            }

            // Keys whose source is not a CDtFontSizeControl return before base.OnPreviewKeyDown,
            // so the ComboBox preview key handling is skipped for them.
            if (!(e.Source is CDtFontSizeControl target))
            {
                return;
            }

            // Takes the first KeyBinding on the control whose key and full modifier set match
            // exactly. For example, Ctrl+Shift+S does not match a Ctrl+S binding.
            KeyBinding keyBinding = target.InputBindings.OfType<KeyBinding>().FirstOrDefault(kb => kb.Key == e.Key && kb.Modifiers == e.KeyboardDevice.Modifiers);
            if (keyBinding != null)
            {
                // The bound command runs here, in the preview phase, and only if CanExecute
                // returns true. e is not marked handled, so base processing still sees the key.
                if (keyBinding.Command.CanExecute(keyBinding.CommandParameter))
                {
                    keyBinding.Command.Execute(keyBinding.CommandParameter);
                }
                base.OnPreviewKeyDown(e);

                return;
            }

            // Space reaches this check only when no KeyBinding matched it; a bound Space key has
            // already gone to the base class unhandled.
            if ( e.Key == Key.Space)
            {
                // ComboBox の Space キー操作は落とす。
                e.Handled = true;
            }

            base.OnPreviewKeyDown(e);
        }

        #endregion

        #region Protected Instance method

        /// <summary>
        /// <see cref="FixFontSize"/> を実行したときに呼び出されるメソッド
        /// </summary>
        /// <returns>値が確定できたかどうか</returns>
        protected virtual bool OnFixFontSize()
        {
            // decideFontSize returns null when there is no inner text box, and that case counts as
            // fixed, so the method returns true. A parse error or a range error makes it return
            // false.
            bool? isFixedOpt = this.decideFontSize();
            this.textSelectAll();
            return isFixedOpt.HasValue ? isFixedOpt.Value : true;
        }

        /// <summary>
        /// <see cref="SelectedFontSizeChanged"/> を発生させる
        /// </summary>
        /// <param name="i_newFontSize">変更後のフォントサイズ</param>
        /// <param name="i_previousFontSize">変更前のフォントサイズ</param>
        /// <param name="i_isRounded">丸められたかどうか</param>
        /// <param name="i_isOverflowed"><see cref="MaxFontSize"/> を超えたかどうか</param>
        /// <param name="i_isUnderflowed"><see cref="MinFontSize"/> を超えたかどうか</param>
        protected virtual void RaiseSelectedFontSizeChanged(double i_newFontSize, double i_previousFontSize,
            bool i_isRounded, bool i_isOverflowed, bool i_isUnderflowed)
        {
            // Raised only when EqualsValue finds that the size really changed and at least one
            // handler is subscribed.
            if (!CDtControlsInternalUtility.EqualsValue(i_previousFontSize, i_newFontSize)
                && this.SelectedFontSizeChanged != null)
            {
                CDtRoundableValueChangedEventArgs<double> eventArgs = new CDtRoundableValueChangedEventArgs<double>(
                    i_newFontSize, i_previousFontSize, i_isRounded, i_isOverflowed, i_isUnderflowed);
                this.SelectedFontSizeChanged(this, eventArgs);
            }
        }

        /// <summary>
        /// <paramref name="i_exception"/> の <see cref="TextParseError"/> を発生させる
        /// </summary>
        /// <param name="i_exception">解析に失敗した原因となった例外</param>
        /// <param name="i_text">解析に失敗したテキスト</param>
        protected virtual void OnTextParseError(Exception i_exception, string i_text)
        {
            // Before the template supplies the inner text box nothing is raised, so
            // m_isHandledOnTextParseError also stays unchanged.
            if (this.InnerTextBox == null)
            {
                return;
            }

            CDtTextParseErrorEventArgs eventArgs = new CDtTextParseErrorEventArgs(i_exception, i_text);
            // RoutedEvent must be set before RaiseEvent. The event bubbles from this control up
            // through its ancestors.
            eventArgs.RoutedEvent = TextParseErrorEvent;

            // TextParseErrorEvent を raise します
            this.RaiseEvent(eventArgs);

            // A handler that sets Handled marks the error as consumed. OnPreviewLostKeyboardFocus
            // reads this flag to keep focus in the control, and clears it.
            if (eventArgs.Handled)
            {
                this.m_isHandledOnTextParseError = true;
            }
        }

        #endregion

        #region Internal Instance methods

        /// <summary>
        /// 依存関係プロパティの現在値を内部から設定する
        /// </summary>
        /// <param name="dp">設定するDependencyProperty</param>
        /// <param name="value">設定する値</param>
        internal void SetCurrentValueInternal(DependencyProperty dp, object value)
        {
            try
            {
                // The flag is raised before the write, so change callbacks, TextChanged and
                // OnSelectionChanged that SetCurrentValue triggers synchronously all see it. The
                // finally block lowers the flag even if VerifyAccess or the write throws.
                this.m_isSettingPropertyFromInternal = true;
                // VerifyAccess throws InvalidOperationException when called from a thread other
                // than the control's dispatcher thread.
                this.VerifyAccess();
                // SetCurrentValue changes the effective value without replacing a binding or local
                // value already set on the property.
                this.SetCurrentValue(dp, value);
            }
            finally
            {
                this.m_isSettingPropertyFromInternal = false;
            }
        }

        /// <summary>
        /// フォントサイズ一覧を初期化する（標準設定を使うように）
        /// </summary>
        private void setDefaultItemsSource()
        {
            // A list supplied by the caller through Items or ItemsSource is kept. The standard
            // sizes are used only when both are empty.
            if (!this.HasItems && this.ItemsSource == null)
            {
                // OnSelectionChanged発火のため、SelectedFontSize設定の前に宣言します
                CDtDefines.Logger.LogComment(15u, "Set CDtFontSizeControl.ItemsSource at {0}",
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The write goes through SetCurrentValueInternal, so selection changes caused by
                // the new items are not committed as user picks.
                this.SetCurrentValueInternal(ItemsControl.ItemsSourceProperty, CDtControlsDefine.StandardFontSizes);
            }
        }

        /// <summary>
        /// <see cref="System.Windows.Controls.ComboBox.Text"/> 変更の通知を登録する
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="i_dp"/> が null です</exception>
        /// <param name="i_dp">変更の通知を登録したいDependencyProperty</param>
        private void registerToSetPropertyOnLoad(DependencyProperty i_dp)
        {
            // Marks the property as changed before load; setPropertyOnLoad applies the change and
            // clears the entry later. In the code shown, only TextProperty and
            // SelectionBoxMaxLengthProperty are ever recorded, and a missing key means nothing is
            // pending.
            this.m_isNeedToSetOnLoadProperties[i_dp] = true;
        }

        /// <summary>
        /// <see cref="System.Windows.Controls.ComboBox.Text"/> 変更を通知する
        /// </summary>
        /// <param name="sender">イベント発火元オブジェクト</param>
        /// <param name="e">イベント発行引数</param>
        private void setPropertyOnLoad(object sender, RoutedEventArgs e)
        {
            // sender must be a FrameworkElement, because the cast result is used without a null
            // check.
            FrameworkElement frameworkElement = sender as FrameworkElement;

            // Queued at Input priority, which is below Loaded and Render, so the replay runs after
            // pending layout and load work.
            frameworkElement.Dispatcher.BeginInvoke(
                DispatcherPriority.Input,
                new DispatcherOperationCallback(delegate(object param)
                {
                    // OnApplyTemplate メソッドより前にプロパティ設定された項目の制御を行う
                    bool isNeedToSetMaxLength = false;
                    // TryGetValue leaves the flag false when the key was never recorded.
                    this.m_isNeedToSetOnLoadProperties.TryGetValue(
                        SelectionBoxMaxLengthProperty, out isNeedToSetMaxLength);
                    // A MaxLength set before the template was applied is copied now. The entry
                    // stays pending if the inner text box is still missing.
                    if (isNeedToSetMaxLength && this.InnerTextBox != null)
                    {
                        this.InnerTextBox.MaxLength = this.SelectionBoxMaxLength;
                        this.m_isNeedToSetOnLoadProperties[SelectionBoxMaxLengthProperty] = false;
                    }

                    bool isNeedToSetText = false;
                    this.m_isNeedToSetOnLoadProperties.TryGetValue(
                        TextProperty, out isNeedToSetText);
                    // The text is rebuilt from the current SelectedFontSize, not from the value
                    // that was pending, so only the latest font size matters.
                    if (isNeedToSetText)
                    {
                        this.updateTextPropertyAndTextBoxText(this.SelectedFontSize);
                        this.m_isNeedToSetOnLoadProperties[TextProperty] = false;
                    }

                    // DispatcherOperationCallback must return an object. The DispatcherOperation
                    // that BeginInvoke returns is not kept here.
                    return null;
                }), null);
        }

        /// <summary>
        /// フォントサイズのオブジェクト型を算出する
        /// </summary>
        /// <returns>確定できたかどうか</returns>
        private bool? decideFontSize()
        {
            bool? parseResult = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Text: {0}, InnerTextBox.Text: {1}", this.Text, this.InnerTextBox != null ? InnerTextBox.Text : "InnerTextBox is null.");

                // Returns null, rather than true or false, when the template has not supplied the
                // text box, so callers can tell that nothing was parsed.
                if (this.InnerTextBox == null)
                {
                    return null;
                }
                // Parses the inner text box's own text, not the Text property.
                parseResult = this.fixFontSize(this.InnerTextBox.Text);
                return parseResult;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "parseResult: {0}, Text: {1}, InnerTextBox.Text: {2}", parseResult, this.Text, this.InnerTextBox != null ? InnerTextBox.Text : "InnerTextBox is null.");
            }
        }

        /// <summary>
        /// 値をフォントサイズに変換する
        /// </summary>
        /// <param name="i_fontSizeText">フォントサイズの文字列</param>
        /// <returns>true : 変換が成功, false : 変換が失敗</returns>
        private bool fixFontSize(string i_fontSizeText)
        {
            double fontSizeAfterFixed;
            double parsedFontSize;
            // The current size is captured before any change. It is the base for the range-check
            // gate and the change event, and the fallback for empty or unparseable text.
            double fontSize = this.SelectedFontSize;
            string fontSizeString = null;

            bool isParseError = false;
            bool isOverflowed = false;
            bool isUnderflowed = false;
            bool isRounded = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                            "Text: {0}, InnerTextBox.Text: {1}", this.Text, this.InnerTextBox != null ? InnerTextBox.Text : "InnerTextBox is null.");

                // Empty text keeps the current size and sets no flags, so the method returns true.
                if (string.IsNullOrEmpty(i_fontSizeText))
                {
                    fontSizeAfterFixed = this.SelectedFontSize;
                }
                else if (Double.TryParse(i_fontSizeText, out parsedFontSize))
                {
                    // Double.TryParse here uses the current culture. The parsed value goes through
                    // ToRoundDown with 1, and isRounded is set when the result differs from the
                    // parsed value by EqualsValue.
                    fontSizeAfterFixed = CDtControlsInternalUtility.ToRoundDown(parsedFontSize, 1);
                    if (!CDtControlsInternalUtility.EqualsValue(fontSizeAfterFixed, parsedFontSize))
                    {
                        isRounded = true;
                    }

                    // The range checks run only when the new value differs from the current size.
                    // Typing a value equal to SelectedFontSize returns true without checking
                    // MinFontSize or MaxFontSize.
                    if (!CDtControlsInternalUtility.EqualsValue(fontSizeAfterFixed, fontSize))
                    {
                        // Example: SelectedFontSize 12, MaxFontSize 72 and an adjusted value of
                        // 80. TextParseError is raised, 72 is used, and isOverflowed and isRounded
                        // are set. SelectedFontSize becomes 72, yet the method returns false.
                        if (fontSizeAfterFixed > this.MaxFontSize)
                        {
                            ArgumentOutOfRangeException exception =
                                new ArgumentOutOfRangeException(
                                    "i_fontSizeText", i_fontSizeText, "数値に変換後の値がMaxFontSizeを超えています。");
                            isParseError = true;
                            this.OnTextParseError(exception, i_fontSizeText);
                            fontSizeAfterFixed = this.MaxFontSize;
                            isOverflowed = true;
                            isRounded = true;
                        }
                        else if (fontSizeAfterFixed < this.MinFontSize)
                        {
                            // Values below MinFontSize are clamped the same way, with
                            // isUnderflowed set instead of isOverflowed.
                            ArgumentOutOfRangeException exception =
                                new ArgumentOutOfRangeException(
                                    "i_fontSizeText", i_fontSizeText, "数値に変換後の値がMinFontSizeを下回っています。");
                            isParseError = true;
                            this.OnTextParseError(exception, i_fontSizeText);
                            fontSizeAfterFixed = this.MinFontSize;
                            isUnderflowed = true;
                            isRounded = true;
                        }
                    }
                }
                else
                {
                    // Text that does not parse raises TextParseError with a FormatException and
                    // keeps the current size, so the text box is reset to the previous formatted
                    // value.
                    FormatException exception =
                            new FormatException(
                                string.Format(CultureInfo.InvariantCulture, "数値への変換に失敗しました。i_fontSizeText={0}", i_fontSizeText));
                    isParseError = true;
                    this.OnTextParseError(exception, i_fontSizeText);
                    fontSizeAfterFixed = fontSize;
                }

                // 文字列に変換してテキストに反映する
                fontSizeString = this.setFormattedText(fontSizeAfterFixed);

                // 変更通知、内部フラグなどの調整
                this.m_isTextChanged = false;
                // SelectedFontSize is written internally, which runs OnSelectedFontSizeChanged and
                // so updates Text and the selected index. SelectedFontSizeChanged is raised
                // afterwards with the old size captured at the start.
                if (!CDtControlsInternalUtility.EqualsValue(fontSizeAfterFixed, fontSize))
                {
                    this.SetCurrentValueInternal(SelectedFontSizeProperty, fontSizeAfterFixed);
                    this.RaiseSelectedFontSizeChanged(fontSizeAfterFixed, fontSize, isRounded, isOverflowed, isUnderflowed);
                }

                // True for empty text, for unchanged values and for in-range numbers; false
                // whenever TextParseError was raised, including clamped input.
                return !isParseError;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "parsedFontSizeString: {0}, Text: {1}, InnerTextBox.Text: {2}, isParseError: {3}, isOverflowed: {4}, isUnderflowed: {5}, isRounded: {6}",
                    fontSizeString, this.Text, this.InnerTextBox != null ? InnerTextBox.Text : "InnerTextBox is null.", isParseError, isOverflowed, isUnderflowed, isRounded);
            }
        }

        /// <summary>
        /// <see cref="SelectedFontSize"/> の変更を <see cref="InnerTextBox"/> の
        /// <paramref name="i_newFontSize"/> に対するStringに反映する
        /// </summary>
        /// <param name="i_newFontSize">変換対象とするフォントサイズ。</param>
        /// <returns>変換結果となる文字列</returns>
        private string setFormattedText(double i_newFontSize)
        {
            // Formats the size, writes it to Text through updateText and returns the string, which
            // fixFontSize logs.
            string fontSizeString = CDtControlsInternalUtility.ConvertToFormattedFontSizeText(i_newFontSize);
            this.updateText(fontSizeString);
            return fontSizeString;
        }

        /// <summary>
        /// フォントサイズにテキスト内容を更新する
        /// </summary>
        /// <param name="i_selectedFontSize">更新するフォントサイズの値</param>
        private void updateTextPropertyAndTextBoxText(double i_selectedFontSize)
        {
            // Before load nothing is written; TextProperty is only recorded as pending.
            // setPropertyOnLoad later formats the SelectedFontSize current at that time, not
            // i_selectedFontSize.
            if (!this.IsLoaded)
            {
                this.registerToSetPropertyOnLoad(TextProperty);
                return;
            }
            string fontsizeString = CDtControlsInternalUtility.ConvertToFormattedFontSizeText(i_selectedFontSize);

            this.SetCurrentValueInternal(TextProperty, fontsizeString);

            // 文字を更新した場合、変更フラグをリセットする
            this.m_isTextChanged = false;

        }

        /// <summary>
        /// Text プロパティに 設定された文字列を更新する
        /// </summary>
        /// <param name="i_newText">設定したい文字列。</param>
        private void updateText(string i_newText)
        {
            // Unlike updateTextPropertyAndTextBoxText, this writes Text even before the control is
            // loaded.
            this.SetCurrentValueInternal(TextProperty, i_newText);

            // 文字を更新した場合、変更フラグをリセットする
            this.m_isTextChanged = false;

        }

        /// <summary>
        /// テキスト内容をSelectAllして選択状態にする
        /// </summary>
        private void textSelectAll()
        {
            // The selection is queued on the dispatcher at Normal priority, so it runs after the
            // current handler returns. Without the inner text box nothing happens.
            if (this.InnerTextBox != null)
            {
                // FocusNavigationDirection.Next 時に SelectionStart が変化
                // Focusされた時にSelectAllする（反映は、Dispatcher.BeginInvoke）
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Collapsing the selection first and then selecting all leaves the whole text
                    // selected, wherever SelectionStart was before.
                    this.InnerTextBox.Select(0, 0);
                    this.InnerTextBox.SelectAll();
                }));
            }
        }

        #endregion

        #region Dependency PropertyDefine

        /// <summary>
        /// テキスト解析エラー時に発生するイベント
        /// </summary>
        [CLSCompliant(false)]
        public event EventHandler<CDtTextParseErrorEventArgs> TextParseError
        {
            // Handlers go through the routed event system, so handlers added here and handlers
            // attached on ancestors for TextParseErrorEvent all receive the bubbling event.
            add { this.AddHandler(TextParseErrorEvent, value); }
            remove { this.RemoveHandler(TextParseErrorEvent, value); }
        }

        /// <summary>
        /// このコントロールのフォントサイズが変更されたときに発生するイベント
        /// </summary>
        public event EventHandler<CDtRoundableValueChangedEventArgs<double>> SelectedFontSizeChanged;

        /// <summary>
        /// <see cref="MaxFontSize"/> 用のDependencyProperty
        /// </summary>
        /// <remarks>
        /// MaxFontSize より大きい値はMaxFontSizeのサイズに補正される。
        /// </remarks>
        public static readonly DependencyProperty MaxFontSizeProperty =
            DependencyProperty.Register("MaxFontSize", typeof(double), typeof(CDtFontSizeControl),
            new PropertyMetadata(72d, new PropertyChangedCallback(onMaxFontSizeChanged)));

        /// <summary>
        /// <see cref="MinFontSize"/> 用のDependencyProperty
        /// </summary>
        /// <remarks>
        /// MinFontSize より小さい値はMinFontSizeのサイズに補正される。
        /// </remarks>
        public static readonly DependencyProperty MinFontSizeProperty =
            DependencyProperty.Register("MinFontSize", typeof(double), typeof(CDtFontSizeControl),
            new PropertyMetadata(3d, new PropertyChangedCallback(onMinFontSizeChanged)));

        /// <summary>
        /// <see cref="SelectionBoxMaxLength"/> 用のDependencyProperty
        /// </summary>
        public static readonly DependencyProperty SelectionBoxMaxLengthProperty =
            DependencyProperty.Register("SelectionBoxMaxLength", typeof(int), typeof(CDtFontSizeControl),
            new FrameworkPropertyMetadata(16,
                    new PropertyChangedCallback(onSelectionBoxMaxLengthChanged)));

        /// <summary>
        /// <see cref="SelectedFontSize"/> 用のDependencyProperty
        /// </summary>
        public static readonly DependencyProperty SelectedFontSizeProperty =
            DependencyProperty.Register("SelectedFontSize", typeof(double), typeof(CDtFontSizeControl),
            new PropertyMetadata(double.NaN, new PropertyChangedCallback(onSelectedFontSizeChanged)));

        /// <summary>
        /// <see cref="IsSuppressingFixValueOnLostFocus"/> 用のDependencyProperty
        /// </summary>
        public static readonly DependencyProperty IsSuppressingFixValueOnLostFocusProperty =
            DependencyProperty.Register(
                "IsSuppressingFixValueOnLostFocus", typeof(bool), typeof(CDtFontSizeControl),
                new FrameworkPropertyMetadata(false));

        #endregion

        #region Public Property

        /// <summary>
        /// 編集可能なテンプレート内のTextBox
        /// </summary>
        internal TextBox InnerTextBox
        {
            // Null until OnApplyTemplate finds PART_EditableTextBox. Methods that can run earlier
            // check it for null.
            get { return _innerTextBox; }
        }

        /// <summary>
        /// 既定の最大フォントサイズを取得します
        /// </summary>
        public static double DefaultMaxFontSize
        {
            // Matches the default value registered for MaxFontSizeProperty.
            get { return 72d; }
        }

        /// <summary>
        /// 既定の最小フォントサイズを取得します
        /// </summary>
        public static double DefaultMinFontSize
        {
            // Matches the default value registered for MinFontSizeProperty.
            get { return 3d; }
        }

        /// <summary>
        /// MaxFontSize が 既定値であるかどうか
        /// </summary>
        public bool IsMaxFontSizeDefault
        {
            // Uses exact floating-point comparison, so a value such as 72.0000001 does not count
            // as the default.
            get { return this.MaxFontSize == DefaultMaxFontSize; }
        }

        /// <summary>
        /// MinFontSize が 既定値であるかどうか
        /// </summary>
        public bool IsMinFontSizeDefault
        {
            get { return this.MinFontSize == DefaultMinFontSize; }
        }

        /// <summary>
        /// このコントロールで入力できる最大値を 72pt として取得、設定する
        /// </summary>
        public double MaxFontSize
        {
            get { return (double)GetValue(MaxFontSizeProperty); }
            set { SetValue(MaxFontSizeProperty, value); }
        }
        /// <summary>
        /// MaxFontSize が変更されたのを通知する
        /// <see cref="DependencyProperty.Register(string, Type, Type, PropertyMetadata, ValidateValueCallback)"/>
        /// の <see cref="PropertyMetadata"/> の引数となる <see cref="PropertyChangedCallback"/>
        /// </summary>
        private static void onMaxFontSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Forwards the old and new values to the overridable OnMaxFontSizeChanged; owners of
            // any other type are ignored.
            CDtFontSizeControl target = d as CDtFontSizeControl;
            if (target != null)
            {
                target.OnMaxFontSizeChanged((double)e.OldValue, (double)e.NewValue);
            }
        }
        /// <summary>
        /// <see cref="MaxFontSize"/> が変更されたことを通知します
        /// </summary>
        /// <param name="i_oldValue">変更前の値</param>
        /// <param name="i_newValue">変更後の値</param>
        public virtual void OnMaxFontSizeChanged(double i_oldValue, double i_newValue)
        {
            // Keeps MinFontSize no higher than MaxFontSize. Example: with MinFontSize 10, setting
            // MaxFontSize to 8 makes MinFontSize 8. OnMinFontSizeChanged then finds 8 > 8 false,
            // so the two callbacks stop after one round.
            if (this.MinFontSize > i_newValue)
            {
                this.MinFontSize = i_newValue;
            }
        }

        /// <summary>
        /// このコントロールで入力できる最小フォントサイズを 3 として取得、設定する
        /// </summary>
        public double MinFontSize
        {
            get { return (double)GetValue(MinFontSizeProperty); }
            set { SetValue(MinFontSizeProperty, value); }
        }
        /// <summary>
        /// MinFontSize が変更されたのを通知する
        /// <see cref="DependencyProperty.Register(string, Type, Type, PropertyMetadata, ValidateValueCallback)"/>
        /// の <see cref="PropertyMetadata"/> の引数となる <see cref="PropertyChangedCallback"/>
        /// </summary>
        private static void onMinFontSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CDtFontSizeControl target = d as CDtFontSizeControl;
            if (target != null)
            {
                target.OnMinFontSizeChanged((double)e.OldValue, (double)e.NewValue);
            }
        }
        /// <summary>
        /// <see cref="MinFontSize"/> が変更されたことを通知します
        /// </summary>
        /// <param name="i_oldValue">変更前の値</param>
        /// <param name="i_newValue">変更後の値</param>
        public virtual void OnMinFontSizeChanged(double i_oldValue, double i_newValue)
        {
            // Mirrors OnMaxFontSizeChanged: MinFontSize 80 with MaxFontSize 72 lifts MaxFontSize
            // to 80. OnMaxFontSizeChanged then finds 80 > 80 false and stops.
            if (i_newValue > this.MaxFontSize)
            {
                this.MaxFontSize = i_newValue;
            }
        }
        /// <summary>
        /// Limits how many characters can be typed into the inner text box; the value is applied
        /// directly once the control is loaded and deferred before that.
        /// </summary>
        [Bindable(true)]
        public int SelectionBoxMaxLength
        {
            get { return (int)this.GetValue(SelectionBoxMaxLengthProperty); }
            set { this.SetValue(SelectionBoxMaxLengthProperty, value); }
        }
        /// <summary>
        /// <see cref="SelectionBoxMaxLength"/> の変更通知を受け取るメソッド
        /// </summary>
        /// <param name="d">変更となったオブジェクト</param>
        /// <param name="args">変更通知の情報</param>
        private static void onSelectionBoxMaxLengthChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs args)
        {
            CDtFontSizeControl target = d as CDtFontSizeControl;
            if (target != null)
            {
                target.OnSelectionBoxMaxLengthChanged((int)args.OldValue, (int)args.NewValue);
            }
        }
        /// <summary>
        /// <see cref="SelectionBoxMaxLength"/> が変更されたことを通知します
        /// <see cref="DependencyObject.VerifyAccess"/> が返せない関係で Constructor で本メソッドを呼ぶとき呼ばないでください
        /// </summary>
        /// <param name="i_oldValue">変更前の値</param>
        /// <param name="i_newValue">変更後の値</param>
        public virtual void OnSelectionBoxMaxLengthChanged(int i_oldValue, int i_newValue)
        {
            // Before load the value is only marked pending, and setPropertyOnLoad reads the
            // current SelectionBoxMaxLength later. Once loaded, InnerTextBox is used without a
            // null check, so the template must contain PART_EditableTextBox.
            if (!this.IsLoaded)
            {
                this.m_isNeedToSetOnLoadProperties[CDtFontSizeControl.SelectionBoxMaxLengthProperty] = true;
                return;
            }
            this.InnerTextBox.MaxLength = i_newValue;
        }

        /// <summary>
        /// このコントロールで選択しているフォントサイズを取得、設定する
        /// </summary>
        public double SelectedFontSize
        {
            get { return (double)GetValue(SelectedFontSizeProperty); }
            set { SetValue(SelectedFontSizeProperty, value); }
        }
        /// <summary>
        /// SelectedFontSize が変更されたのを通知する
        /// <see cref="DependencyProperty.Register(string, Type, Type, PropertyMetadata, ValidateValueCallback)"/>
        /// の <see cref="PropertyMetadata"/> の引数となる <see cref="PropertyChangedCallback"/>
        /// </summary>
        private static void onSelectedFontSizeChanged(
                    DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CDtFontSizeControl target = d as CDtFontSizeControl;
            if (target != null)
            {
                target.OnSelectedFontSizeChanged((double)e.OldValue, (double)e.NewValue);
            }
        }
        /// <summary>
        /// <see cref="SelectedFontSize"/> が変更されたことを通知します
        /// <see cref="DependencyObject.VerifyAccess"/> が返せない関係で Constructor で本メソッドを呼ぶとき呼ばないでください
        /// </summary>
        /// <param name="i_oldValue">変更前の値</param>
        /// <param name="i_newValue">変更後の値</param>
        public virtual void OnSelectedFontSizeChanged(double i_oldValue, double i_newValue)
        {
            // 処理としては ItemsSource を設定することになっているが、
            // 自動バインディングではなく手動でバインディングを貼っているため以下の順をもって処理する。
            this.setDefaultItemsSource();

            // Text is reformatted from the new value, or recorded as pending when the control is
            // not yet loaded.
            this.updateTextPropertyAndTextBoxText(i_newValue);

            // SetSelectedIndex receives SetCurrentValueInternal, so properties it sets through
            // that delegate are flagged internal and OnSelectionChanged does not commit them as a
            // user pick.
            CDtControlsInternalUtility.SetSelectedIndex(i_newValue, this, this.SetCurrentValueInternal);
        }

        /// <summary>
        /// フォーカスが外れた時に値を確定させないかどうか
        /// </summary>
        [Category("Behavior"), Bindable(true)]
        public bool IsSuppressingFixValueOnLostFocus
        {
            // When true, only the focus-loss path skips the commit. The FixFontSize command,
            // closing the drop-down and picking an item still commit typed text.
            get { return (bool)this.GetValue(IsSuppressingFixValueOnLostFocusProperty); }
            set { this.SetValue(IsSuppressingFixValueOnLostFocusProperty, value); }
        }

        #endregion

        #region Private Field

        /// <summary>
        /// フォントサイズが変更されたか
        /// TextChangedEventだと影響範囲が広いため、当コントロールで専用の変更フラグを用意しました
        /// </summary>
        private bool m_isTextChanged;

        /// <summary>
        /// 内部からのプロパティ設定時に変更通知が動作しないように制御するフラグ
        /// </summary>
        private bool m_isSettingPropertyFromInternal;

        /// <summary>
        /// TextParseErrorイベントで解析に失敗したイベントをHandledしたかどうか
        /// </summary>
        private bool m_isHandledOnTextParseError;

        /// <summary>
        /// 編集可能のテンプレート内のTextBox
        /// </summary>
        private TextBox _innerTextBox;

        /// <summary>
        /// テキストプロパティへ余分な設定を削減するために、変更通知を通知するかのフラグを保持する辞書
        /// </summary>
        private Dictionary<DependencyProperty, bool> m_isNeedToSetOnLoadProperties =
            new Dictionary<DependencyProperty, bool>();

        #endregion
    }
}
