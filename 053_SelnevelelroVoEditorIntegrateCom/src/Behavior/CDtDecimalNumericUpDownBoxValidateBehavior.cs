/*
 * Checks and corrects the value of a CDtDecimalNumericUpDownBox when keyboard focus is about to
 * leave it, and keeps focus in the box when the value is rejected. Gaining focus sets IsEditing.
 * Losing focus runs fixDecimalNumericValue, which asks the control to validate its text. If
 * validation fails, the value is rounded, restored or rejected, depending on AllowRound, the three
 * Round flags and where focus is going (isSkipValidate). Turning FixValue on runs the same
 * correction without a focus event. ValidateCallback, when set, receives the owning window and
 * whether the value was rejected.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Controls.Common;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Behavior
{
    /// <summary>
    /// 10進数値付きのコントロール用Validate処理
    /// </summary>
    public class CDtDecimalNumericUpDownBoxValidateBehavior : CDtBehaviorBase<CDtDecimalNumericUpDownBox>
    {
        #region 依存プロパティ

        /// <summary>
        /// 依存プロパティ：Validate処理
        /// </summary>
        public static readonly DependencyProperty ValidateCallbackProperty =
            DependencyProperty.Register("ValidateCallback", typeof(Action<Window, bool>), typeof(CDtDecimalNumericUpDownBoxValidateBehavior));

        /// <summary>
        /// 依存プロパティ：Validate処理
        /// </summary>
        public Action<Window, bool> ValidateCallback
        {
            get
            {
                return (Action<Window, bool>)base.GetValue(ValidateCallbackProperty);
            }
            set
            {
                base.SetValue(ValidateCallbackProperty, value);
            }
        }

        /// <summary>
        /// 依存プロパティ：Validate処理時の初期値補正
        /// </summary>
        public static readonly DependencyProperty FixValueProperty =
            DependencyProperty.Register("FixValue", typeof(bool), typeof(CDtDecimalNumericUpDownBoxValidateBehavior), new PropertyMetadata(fixValuePropertyChangedCallback));

        /// <summary>
        /// 依存プロパティ：Validate処理時の初期値補正
        /// </summary>
        public bool FixValue
        {
            get
            {
                return (bool)base.GetValue(FixValueProperty);
            }
            set
            {
                base.SetValue(FixValueProperty, value);
            }
        }

        /// <summary>
        /// 依存プロパティ：Validate処理時の初期値補正コールバック
        /// </summary>
        /// <param name="i_object">コントロール</param>
        /// <param name="i_args">イベント</param>
        private static void fixValuePropertyChangedCallback(DependencyObject i_object, DependencyPropertyChangedEventArgs i_args)
        {
            // The static callback recovers the behavior instance from the dependency object.
            // Nothing happens if the property is set on any other type.
            CDtDecimalNumericUpDownBoxValidateBehavior o_control = i_object as CDtDecimalNumericUpDownBoxValidateBehavior;
            if (null != o_control)
            {
                bool o_newValue = (bool)i_args.NewValue;
                // Only a change to true triggers a correction. The callback fires only when the
                // value changes, so FixValue must go back to false before setting it to true
                // reruns the correction.
                if (o_newValue == true)
                {
                    // Passing null makes isSkipValidate return false, so an invalid value takes
                    // the flag-driven branch. The returned result is discarded, so a rejection
                    // here still refocuses the box and notifies ValidateCallback, but cancels no
                    // focus move.
                    o_control.fixDecimalNumericValue(null);
                }
            }
        }

        /// <summary>
        /// 依存プロパティ：Validate処理時の数値以外の処理
        /// </summary>
        public static readonly DependencyProperty RoundNotNumericProperty =
            DependencyProperty.Register("RoundNotNumeric", typeof(bool), typeof(CDtDecimalNumericUpDownBoxValidateBehavior));

        /// <summary>
        /// 依存プロパティ：Validate処理時の数値以外の処理
        /// </summary>
        public bool RoundNotNumeric
        {
            get
            {
                return (bool)base.GetValue(RoundNotNumericProperty);
            }
            set
            {
                base.SetValue(RoundNotNumericProperty, value);
            }
        }

        /// <summary>
        /// 依存プロパティ：Validate処理時の最小値処理
        /// </summary>
        public static readonly DependencyProperty RoundMinProperty =
            DependencyProperty.Register("RoundMin", typeof(bool), typeof(CDtDecimalNumericUpDownBoxValidateBehavior));

        /// <summary>
        /// 依存プロパティ：Validate処理時の最小値処理
        /// </summary>
        public bool RoundMin
        {
            get
            {
                return (bool)base.GetValue(RoundMinProperty);
            }
            set
            {
                base.SetValue(RoundMinProperty, value);
            }
        }

        /// <summary>
        /// 依存プロパティ：Validate処理時の最大値処理
        /// </summary>
        public static readonly DependencyProperty RoundMaxProperty =
            DependencyProperty.Register("RoundMax", typeof(bool), typeof(CDtDecimalNumericUpDownBoxValidateBehavior));

        /// <summary>
        /// 依存プロパティ：Validate処理時の最大値処理
        /// </summary>
        public bool RoundMax
        {
            get
            {
                return (bool)base.GetValue(RoundMaxProperty);
            }
            set
            {
                base.SetValue(RoundMaxProperty, value);
            }
        }

        /// <summary>
        /// 依存プロパティ：Validate処理時の補正許可
        /// </summary>
        public static readonly DependencyProperty AllowRoundProperty =
            DependencyProperty.Register("AllowRound", typeof(bool), typeof(CDtDecimalNumericUpDownBoxValidateBehavior));

        /// <summary>
        /// 依存プロパティ：Validate処理時の補正許可
        /// </summary>
        public bool AllowRound
        {
            get
            {
                return (bool)base.GetValue(AllowRoundProperty);
            }
            set
            {
                base.SetValue(AllowRoundProperty, value);
            }
        }

        /// <summary>
        /// 依存プロパティ：編集中フラグ
        /// </summary>
        public static readonly DependencyProperty IsEditingProperty =
            DependencyProperty.Register("IsEditing", typeof(bool), typeof(CDtDecimalNumericUpDownBoxValidateBehavior));

        /// <summary>
        /// 依存プロパティ：編集中フラグ
        /// </summary>
        public bool IsEditing
        {
            get
            {
                return (bool)base.GetValue(IsEditingProperty);
            }
            set
            {
                base.SetValue(IsEditingProperty, value);
            }
        }

        /// <summary>
        /// 依存プロパティ：バリデート処理を無視するコントロール名
        /// </summary>
        public static readonly DependencyProperty SkipValidateControlsProperty =
            DependencyProperty.Register("SkipValidateControls", typeof(IEnumerable<string>), typeof(CDtDecimalNumericUpDownBoxValidateBehavior));

        /// <summary>
        /// 依存プロパティ：バリデート処理を無視するコントロール名
        /// </summary>
        public IEnumerable<string> SkipValidateControls
        {
            get
            {
                return (IEnumerable<string>)base.GetValue(SkipValidateControlsProperty);
            }
            set
            {
                base.SetValue(SkipValidateControlsProperty, value);
            }
        }

        #endregion 依存プロパティ

        #region 追加機能

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtDecimalNumericUpDownBoxValidateBehavior()
            : base()
        {
            // With these defaults, AllowRound is on and all three Round flags are off. An invalid
            // value that is non-numeric, below the minimum or above the maximum is therefore
            // rejected on a plain focus loss rather than rounded. FixValue keeps its registered
            // default of false.
            this.RoundNotNumeric     = false;
            this.RoundMin            = false;
            this.RoundMax            = false;
            this.AllowRound          = true;
            this.IsEditing           = false;
            this.SkipValidateControls = null;
        }

        /// <summary>
        /// プロパティの値を文字列で返す
        /// </summary>
        /// <returns>プロパティの値を示す文字列</returns>
        public override string ToString()
        {
            // Property names and values are passed as alternating name/value pairs after the
            // culture.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "ValidateCallback", this.ValidateCallback,
                "FixValue", this.FixValue,
                "RoundNotNumeric", this.RoundNotNumeric,
                "RoundMin", this.RoundMin,
                "RoundMax", this.RoundMax,
                "AllowRound", this.AllowRound,
                "IsEditing", this.IsEditing,
                "SkipValidateControls", this.SkipValidateControls);
        }

        /// <summary>
        /// 紐付けパート：コンストラクタ処理追加
        /// </summary>
        /// <param name="i_element">コントロール</param>
        protected override void AttachedOverride(CDtDecimalNumericUpDownBox i_element)
        {
            // The preview (tunneling) focus events run before the control's own focus handling.
            // That lets the lost-focus handler mark the event handled and keep focus in the box.
            base.AssociatedObject.PreviewLostKeyboardFocus += new KeyboardFocusChangedEventHandler(this.associatedObject_PreviewLostKeyboardFocus);
            base.AssociatedObject.PreviewGotKeyboardFocus += new KeyboardFocusChangedEventHandler(this.associatedObjectPreviewGotKeyboardFocus);
        }

        /// <summary>
        /// 削除パート：コンストラクタ処理追加
        /// </summary>
        /// <param name="i_element">コントロール</param>
        protected override void DetachingOverride(CDtDecimalNumericUpDownBox i_element)
        {
            // New delegates are built for the same instance methods. Delegate equality on target
            // and method lets these removals match the handlers added on attach.
            base.AssociatedObject.PreviewLostKeyboardFocus -= new KeyboardFocusChangedEventHandler(this.associatedObject_PreviewLostKeyboardFocus);
            base.AssociatedObject.PreviewGotKeyboardFocus -= new KeyboardFocusChangedEventHandler(this.associatedObjectPreviewGotKeyboardFocus);
        }

        /// <summary>
        /// フォーカス喪失前のイベント
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_e">イベント引数</param>
        private void associatedObject_PreviewLostKeyboardFocus(object i_sender, KeyboardFocusChangedEventArgs i_e)
        {
            // The event arguments are forwarded so isSkipValidate can see which element is about
            // to receive focus.
            bool o_result = this.fixDecimalNumericValue(i_e);

            // 補正失敗なら他のコントロールへ移動しない。
            if (o_result == false)
            {
                i_e.Handled = true;
            }
        }

        /// <summary>
        /// フォーカス取得前のイベント
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_e">イベント引数</param>
        private void associatedObjectPreviewGotKeyboardFocus(object i_sender, KeyboardFocusChangedEventArgs i_e)
        {
            // IsEditing is set to true only here. It returns to false when a value validates or is
            // rounded on a plain focus loss. It stays true after a skipped or rejected check.
            this.IsEditing = true;
        }

        /// <summary>
        /// 小数数値入力フィールドの値補正処理
        /// </summary>
        /// <param name="i_e">イベント引数</param>
        /// <returns>処理結果</returns>
        private bool fixDecimalNumericValue(KeyboardFocusChangedEventArgs i_e)
        {
            // 初期設定は補正成功とする。
            bool o_result = true;

            // The window can be null if the control is not hosted in a window; it is handed to
            // ValidateCallback as is.
            Window o_window = Window.GetWindow(base.AssociatedObject);

            bool o_valid = base.AssociatedObject.ValidateText();
            if (o_valid == true)
            {
                // バリデート通過なら無条件で見た目の値を整数に変換して終了する。
                base.AssociatedObject.SetTextByValue();
                // A value that passes validation always ends editing and notifies the callback
                // with false.
                this.IsEditing = false;
                if (this.ValidateCallback != null)
                {
                    // 値が補正されなかった場合は通知しない。
                    this.ValidateCallback(o_window, false);
                }
            }
            else
            {
                // カンマ無しの数値が入力されていなかったら、再設定する。
                // （小数数値フィールドが入力されていないことはあり得ないのでチェックしない）
                bool o_skipValidate = this.isSkipValidate(i_e);
                // With AllowRound off, an invalid value is left as typed and IsEditing stays true.
                // The method still returns true, so focus leaves freely and no callback runs.
                if (this.AllowRound)
                {
                    // 確定動作時（OKが押された・数値のフォーカスが外れた、等）の場合は、
                    // 補正有効許可次第で、数値全体を補正する。
                    if (o_skipValidate == true)
                    {
                        // 立ち上げて、「OK」ボタンを押下した場合、
                        // 初回は「OK」ボタンにフォーカスが移っている。
                        // この状態では数値が入力フィールドからフォーカスを奪っていないため、
                        // 補正せず、且バリデートの結果は合格となる。
                        // それは分かっているのだが、最初から数値が異常のケースだと
                        // 見た目の値が補正後の値となり、属性値の内容が壊れる。
                        // ダイアログを開いた直後で、バリデートが通過し、無条件に小数点を補正すると、
                        // 属性値の値が変わってしまうため、ひとまず入力値を救済しておく。
                        double o_value = base.AssociatedObject.Value;
                        // The numeric Value is read before RoundText runs. If the text still fails
                        // ValidateText after rounding, the saved number is written back through
                        // Value. This branch never calls ValidateCallback and never clears
                        // IsEditing. It always returns true, so the cancel or skip target receives
                        // focus.
                        base.AssociatedObject.RoundText();

                        // 補正後にバリデートが通らないなら、元の値に戻す。
                        // ※NULLチェックが必要なのは桁数の場合と、小数点以下もしくは成形の場合。
                        // 　　補正の結果で入力可能範囲を上回る場合のみ。
                        // 　　現在は通らない場合は入力不可能として、入力欄に値を入れていない。
                        o_valid = base.AssociatedObject.ValidateText();
                        if (o_valid == false)
                        {
                            base.AssociatedObject.Value = o_value;
                        }
                    }
                    else
                    {
                        // フォーカスのみを失った場合は、フラグに応じて補正する。
                        bool o_allowValueFix = false;
                        // Only the first matching condition counts. A non-numeric text with
                        // RoundNotNumeric on goes on to the minimum and maximum checks. A value
                        // that fails validation for none of the three reasons falls through to
                        // rounding.
                        if ((!base.AssociatedObject.IsNumeric()) && (!this.RoundNotNumeric))
                        {
                            // 数値では無く、処理を実施しないなら、処理を終了する。
                            o_allowValueFix= true;
                        }
                        else if ((base.AssociatedObject.IsSmallerThanMinimum()) && (!this.RoundMin))
                        {
                            // 最小値より小さく、処理を実施しないなら、処理を終了する。
                            o_allowValueFix= true;
                        }
                        else if ((base.AssociatedObject.IsLargerThanMaximum()) && (!this.RoundMax))
                        {
                            // 最大値より大きく、処理を実施しないなら、処理を終了する。
                            o_allowValueFix= true;
                        }

                        // Example: a value below the minimum with RoundMin false calls
                        // ValidateCallback(window, true), rounds the text, refocuses the box and
                        // selects all, then returns false so the caller cancels the focus move.
                        // With RoundMin true, the same value is rounded, editing ends and focus is
                        // allowed to leave.
                        if (o_allowValueFix == true)
                        {
                            if (this.ValidateCallback != null)
                            {
                                // 値は補正されないため、エラーハンドラで「値が異常である」旨の
                                // エラー通知をする。
                                this.ValidateCallback(o_window, true);
                            }

                            base.AssociatedObject.RoundText();
                            // Focus is put back on the box before returning false, so the user is
                            // returned to the value that needs correcting.
                            base.AssociatedObject.Focus();
                            base.AssociatedObject.SelectAll();

                            o_result = false;
                        }
                        else
                        {
                            // 値を補正する場合は、補正して処理を終了する。
                            base.AssociatedObject.RoundText();
                            this.IsEditing = false;
                        }
                    }
                }
            }

            // True lets the focus move proceed; only the rejection path returns false.
            return o_result;
        }

        /// <summary>
        /// フォーカス喪失前のイベント引数からバリデート処理をスキップするかを返す。
        /// </summary>
        /// <param name="i_e">フォーカス喪失前のイベント引数</param>
        /// <returns>バリデート処理をスキップする</returns>
        private bool isSkipValidate(KeyboardFocusChangedEventArgs i_e)
        {
            // Not skipping is the default, which is also the answer for a null argument, as on the
            // FixValue path.
            bool o_result = false;

            if (i_e != null)
            {
                Button o_cancelButton = i_e.NewFocus as Button;
                // Focus moving to a button with IsCancel set skips the flag-driven checks, so
                // cancelling a dialog is never blocked by an invalid value.
                if ((o_cancelButton != null) && (o_cancelButton.IsCancel == true))
                {
                    // キャンセルボタンならバリデート処理をスキップする。
                    o_result = true;
                }
                else if (this.SkipValidateControls != null)
                {
                    // フォーカスが移ったコントロールがバリデートをスキップするコントロールなら、
                    // バリデート処理をスキップする。
                    FrameworkElement o_element = i_e.NewFocus as FrameworkElement;
                    // If the new focus is not a FrameworkElement, the name is null.
                    // String.Equals(null, entry) then matches only a null entry in
                    // SkipValidateControls.
                    string o_name = (o_element != null) ? o_element.Name : null;
                    foreach (string o_controlName in this.SkipValidateControls)
                    {
                        // Names compare ordinally and case-insensitively, so "OkButton" matches
                        // "okbutton". The first match stops the search.
                        if (string.Equals(o_name, o_controlName, StringComparison.OrdinalIgnoreCase) == true)
                        {
                            o_result = true;
                            break;
                        }
                    }
                }

                // The window comparison runs only when neither the cancel-button rule nor the name
                // list matched.
                if (o_result == false)
                {
                    DependencyObject o_dependencyObject = i_e.NewFocus as DependencyObject;
                    // A null NewFocus fails this cast, so focus leaving to nothing is not skipped.
                    if (o_dependencyObject != null)
                    {
                        Window o_newFocus = Window.GetWindow(o_dependencyObject);
                        Window o_window = Window.GetWindow(base.AssociatedObject);
                        // Windows compare by reference. If neither element is in a window, both
                        // are null and count as the same window, so there is no skip.
                        if (! object.Equals(o_newFocus, o_window))
                        {
                            // ウィンドウの切替はActivatedイベントが発生するため、
                            // バリデート処理は行わない。
                            o_result = true;
                        }
                    }
                }
            }

            // True sends fixDecimalNumericValue into the round-and-restore branch instead of the
            // flag-driven checks.
            return o_result;
        }

        #endregion 追加機能
    }
}
