/*
 * Extends a TextBox with two dependency properties that mirror the caret position and selection
 * length so they can be bound. OnSelectionChanged copies selection changes made in the box into
 * both properties, and only the start position flows back, from the property callback into
 * SelectionStart. The isChangeFromUI flag marks a copy made from the box so that the callback
 * skips writing it back; the callback then clears the flag.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Controls
{
    /// <summary>テキストボックスコントロール</summary>
    public class CDtTextBox : TextBox
    {
        #region 依存関係プロパティ

        // Using a DependencyProperty as the backing store for SelectionStart.
        public static readonly DependencyProperty SelectionStartProperty =
            DependencyProperty.Register("BindableSelectionStart", typeof(Int32), typeof(CDtTextBox),
            new FrameworkPropertyMetadata((Int32)0, new PropertyChangedCallback(onSelectionStartChanged)));

        // Using a DependencyProperty as the backing store for SelectionLength.
        public static readonly DependencyProperty SelectionLengthProperty =
            DependencyProperty.Register("BindableSelectionLength", typeof(Int32), typeof(CDtTextBox));

        /// <summary>選択開始位置を取得または設定します</summary>
        public Int32 BindableSelectionStart
        {
            // Registered as BindableSelectionStart with default 0; setting it from code moves the
            // caret through onSelectionStartChanged.
            get { return (Int32)GetValue(SelectionStartProperty); }
            set { SetValue(SelectionStartProperty, value); }
        }

        /// <summary>選択する文字列の長さを取得または設定します</summary>
        public Int32 BindableSelectionLength
        {
            // Has no change callback, so writing it leaves the box's selection alone; it only
            // reports SelectionLength.
            get { return (Int32)GetValue(SelectionLengthProperty); }
            set { SetValue(SelectionLengthProperty, value); }
        }

        #endregion

        #region 依存関係プロパティの変更ハンドラ

        /// <summary>BindableSelectionStart 値が変化したときのハンドラ</summary>
        /// <param name="i_element">依存関係が変化したオブジェクト</param>
        /// <param name="io_args">イベントデータ</param>
        private static void onSelectionStartChanged(DependencyObject i_element, DependencyPropertyChangedEventArgs io_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_element, io_args);

                // 入力チェック
                if (i_element == null)
                {
                    // Thrown inside the try, so the finally block still logs the end of the
                    // method.
                    throw new ArgumentNullException("i_element");
                }

                // CDtTextBoxの場合、テキストカーソル位置を更新
                CDtTextBox textBox = i_element as CDtTextBox;
                if (textBox != null)
                {
                    // 選択変更がUI側からの場合、再度UIを変更はしない
                    if (!textBox.isChangeFromUI)
                    {
                        textBox.SelectionStart = Convert.ToInt32(io_args.NewValue, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // OnSelectionChanged sets the flag just before a write that always differs
                        // from the old value, so this callback runs and resets the flag at once.
                        textBox.isChangeFromUI = false; // フラグを戻す
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region メンバ変数

        /// <summary>テキストカーソルの位置/選択状況をUI側から変更した場合はtrue</summary>
        private Boolean isChangeFromUI;

        #endregion

        #region コンストラクタ/デストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtTextBox() : base()
        { 

        }

        #endregion

        #region  オーバーライドメソッド

        /// <summary>ToString</summary>
        /// <returns>ToString</returns>
        public override String ToString()
        {
            return String.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}",base.ToString() );
        }

        #endregion

        #region 内部関数

        /// <summary>テキストカーソルが変更された場合の処理</summary>
        /// <param name="e">イベントデータ</param>
        protected override void OnSelectionChanged(RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", e);

                // Compared first because writing an equal value raises no callback, which would
                // leave the flag set and make the next programmatic change be skipped.
                if (this.BindableSelectionStart != this.SelectionStart)
                {
                    // Set before the write because the callback runs synchronously inside it.
                    isChangeFromUI = true;
                    this.BindableSelectionStart = this.SelectionStart;
                }

                if (this.BindableSelectionLength != this.SelectionLength)
                {
                    this.BindableSelectionLength = this.SelectionLength;
                }

                // The base call comes after the properties are updated, so SelectionChanged
                // handlers already see the new bound values.
                base.OnSelectionChanged(e);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
    }
}
