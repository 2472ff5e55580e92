/*
 * Holds the current font weight, font style and underline/strikethrough choice for stamp text and
 * mirrors them on four toggle buttons. The normal and bold weights and the normal and italic
 * styles define what each button maps to. The click handlers read the button state, pick the
 * matching value and raise the matching event. The value setters work the other way: they check or
 * uncheck a button from a value and raise an event only when the button state actually flips. All
 * four events are raised without a null check, so each needs a subscriber before it can fire.
 */
using System;
using System.Windows.Controls;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using WpfControl = Selnevel.elroVo.Editor.Integrate.CommonUI.Controls.Common;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Integrate.Common;
using System.Windows;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Controls.Common;
using Selnevel.elroVo.Editor.Annotation.FileControl;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Controls
{
    /// <summary>
    /// FontStyleCtrl.xaml の相互作用ロジック
    /// </summary>
    public sealed partial class CDtFontStyleCtrl : System.Windows.Controls.UserControl
    {
        /// <summary>太字フォントチェック変更イベント</summary>
        internal event EventHandler FontWeightChangedHandler;
        /// <summary>傾き有りフォントチェック変更イベント</summary>
        internal event EventHandler FontStyleChangedHandler;
        /// <summary>下線チェック変更イベント</summary>
        internal event EventHandler UnderLineChangedHandler;
        /// <summary>取り消し線チェック変更イベント</summary>
        internal event EventHandler StrikeLineChangedHandler;
        #region メンバ変数
        /// <summary>太さ</summary>
        private System.Windows.FontWeight _fontWeight;
        /// <summary>傾き</summary>
        private System.Windows.FontStyle _fontStyle;
        /// <summary>下線・取消線</summary>
        private StampTextDecorations _StampTextDecorations;
        /// <summary>太い時の太さ</summary>
        private System.Windows.FontWeight _bolderWeight;
        /// <summary>細い時の太さ</summary>
        private System.Windows.FontWeight _normalWeight;
        /// <summary>傾きのない時</summary>
        private System.Windows.FontStyle _normalStyle;
        /// <summary>傾きのある時</summary>
        private System.Windows.FontStyle _italicStyle;
        #endregion
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtFontStyleCtrl()
        {
            InitializeComponent();
            // Only the current values get defaults here; the normal, bold, normal-style and italic
            // values keep their struct defaults until a caller sets them.
            _fontWeight = FontWeights.Normal;
            _fontStyle = FontStyles.Normal;
            _StampTextDecorations = StampTextDecorations.None;
        }
        #endregion
        #region プロパティ
        /// <summary>太字フォントスタイルの太さ取得</summary>
        public System.Windows.FontWeight StampFontWeight
        {
            get { return _fontWeight; }

            set
            {
                _fontWeight = value;
                // Any weight other than NormalWeight counts as bold, and the value is kept as
                // given. Example: with NormalWeight at Normal and BolderWeight at Bold, assigning
                // SemiBold checks the button and keeps SemiBold, not Bold.
                if (_fontWeight == _normalWeight)
                {
                    // Setting IsChecked from code does not raise the button's Click, so
                    // BoldButton_Click does not overwrite the value just stored. The event is
                    // raised here instead, and only when the button state changes.
                    if (true == BoldButton.IsChecked)
                    {
                        BoldButton.IsChecked = false;
                        FontWeightChangedHandler(this, new System.EventArgs());
                    }
                }
                else
                {
                    if (false == BoldButton.IsChecked)
                    {
                        BoldButton.IsChecked = true;
                        FontWeightChangedHandler(this, new System.EventArgs());
                    }
                }
            }
        }

        /// <summary>傾きのあるスタイルの取得</summary>
        public System.Windows.FontStyle StampFontStyle
        {
            get { return _fontStyle; }

            set
            {
                _fontStyle = value;
                // Same rule as the weight: any style other than NormalStyle counts as italic and
                // checks the button.
                if (_fontStyle == _normalStyle)
                {
                    if (true == ItalicButton.IsChecked)
                    {
                        ItalicButton.IsChecked = false;
                        FontStyleChangedHandler(this, new System.EventArgs());
                    }
                }
                else
                {
                    if (false == ItalicButton.IsChecked)
                    {
                        ItalicButton.IsChecked = true;
                        FontStyleChangedHandler(this, new System.EventArgs());
                    }
                }
            }
        }

        /// <summary>下線・打消し線</summary>
        public StampTextDecorations StampTextDecorations
        {
            get { return _StampTextDecorations; }
            set
            {
                _StampTextDecorations = value;

                // Unlike the weight and style setters, this one only moves the two buttons and
                // raises no event.
                if (_StampTextDecorations == StampTextDecorations.StrikethroughAndUnderline ||
                     _StampTextDecorations == StampTextDecorations.Underline)
                {
                    UnderLineButton.IsChecked = true;
                }
                else
                {
                    UnderLineButton.IsChecked = false;
                }

                if (_StampTextDecorations == StampTextDecorations.StrikethroughAndUnderline ||
                     _StampTextDecorations == StampTextDecorations.Strikethrough)
                {
                    StrikeLineButton.IsChecked = true;
                }
                else
                {
                    StrikeLineButton.IsChecked = false;
                }
            }
        }

        /// <summary>細い時のスタイルプロパティ</summary>
        public System.Windows.FontWeight NormalWeight
        {
            get { return _normalWeight; }
            set
            {
                _normalWeight = value;
                // Changing the normal weight while bold is off replaces the current weight and
                // raises the event, even when the value is the same as before. While bold is on,
                // only the stored normal weight changes.
                if (false == BoldButton.IsChecked)
                {
                    _fontWeight = _normalWeight;
                    FontWeightChangedHandler(this, new System.EventArgs());
                }
            }
        }

        /// <summary>太い時のスタイル</summary>
        public System.Windows.FontWeight BolderWeight
        {
            get { return _bolderWeight; }
            set
            {
                _bolderWeight = value;
                // Mirror of NormalWeight: the current weight follows the new bold weight only
                // while the button is checked.
                if (true == BoldButton.IsChecked)
                {
                    _fontWeight = _bolderWeight;
                    FontWeightChangedHandler(this, new System.EventArgs());
                }
            }
        }

        /// <summary>傾きのない時のスタイル</summary>
        public System.Windows.FontStyle NormalStyle
        {
            get { return _normalStyle; }
            set
            {
                _normalStyle = value;
                // The current style follows the new normal style only while italic is off.
                if (false == ItalicButton.IsChecked)
                {
                    _fontStyle = _normalStyle;
                    FontStyleChangedHandler(this, new System.EventArgs());
                }
            }
        }

        /// <summary>傾きのある時のスタイル</summary>
        public System.Windows.FontStyle ItalicStyle
        {
            get { return _italicStyle; }
            set
            {
                _italicStyle = value;
                // The current style follows the new italic style only while the button is checked.
                if (true == ItalicButton.IsChecked)
                {
                    _fontStyle = _italicStyle;
                    FontStyleChangedHandler(this, new System.EventArgs());
                }
            }
        }
        #endregion 
        #region メソッド
        #region イベント
        /// <summary>
        /// 太字ボタン押下時処理
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="i_e">引数</param>
        private void BoldButton_Click(object i_sender, RoutedEventArgs i_e)
        {
            CDtDefines.LOGGER.LogCommand(this.GetType().FullName + Selnevel.iW.Common.Library.Log.CIwLogger.WORD_DOT
                + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), string.Empty);
            
            // The button's IsChecked after the click decides the value, so the handler reads the
            // new state rather than toggling the stored weight.
            if (true == this.BoldButton.IsChecked)
            {// 太字指定有効
                _fontWeight = BolderWeight;
            }
            else
            {// 太字指定無効
                _fontWeight = NormalWeight;
            }
            // The click's own sender and arguments are passed through, whereas the setters pass
            // this control and empty arguments.
            FontWeightChangedHandler(i_sender, i_e);
        }

        /// <summary>
        /// 斜体ボタン押下時処理
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="i_e">引数</param>
        private void ItalicButton_Click(object i_sender, RoutedEventArgs i_e)
        {
            CDtDefines.LOGGER.LogCommand(this.GetType().FullName + Selnevel.iW.Common.Library.Log.CIwLogger.WORD_DOT
                + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), string.Empty);
            
            // Same pattern as bold: the control's ItalicStyle or NormalStyle is copied in
            // according to the new check state.
            if (true == this.ItalicButton.IsChecked)
            {// 斜体有り
                _fontStyle = ItalicStyle;
            }
            else
            {// 斜体無し
                _fontStyle = NormalStyle;
            }
            FontStyleChangedHandler(i_sender, i_e);
        }


        /// <summary>
        /// 下線ボタン押下処理
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="i_e">引数</param>
        private void UnderLineButton_Click(object i_sender, RoutedEventArgs i_e)
        {
            CDtDefines.LOGGER.LogCommand(this.GetType().FullName + Selnevel.iW.Common.Library.Log.CIwLogger.WORD_DOT
                + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), string.Empty);

            // Both buttons are read again, so the combined value is right whichever one was
            // clicked.
            setTextDecolation();
            UnderLineChangedHandler(i_sender, i_e);
        }

        /// <summary>
        /// 打消線ボタン押下処理
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="i_e">引数</param>
        private void StrikeLineButton_Click(object i_sender, RoutedEventArgs i_e)
        {
            CDtDefines.LOGGER.LogCommand(this.GetType().FullName + Selnevel.iW.Common.Library.Log.CIwLogger.WORD_DOT
                + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), string.Empty);

            setTextDecolation();
            StrikeLineChangedHandler(i_sender, i_e);
        }
        #endregion

        #region 共通処理
        /// <summary>
        /// 下線・打ち消し線の設定
        /// </summary>
        private void setTextDecolation()
        {
            //文字装飾更新
            bool? underLine = this.UnderLineButton.IsChecked;
            bool? strikeThrough = this.StrikeLineButton.IsChecked;

            // A null IsChecked on either button, the middle state of a three-state toggle, matches
            // none of the first three branches and gives None. For example, underline checked with
            // strikethrough null gives None.
            if (true == underLine && strikeThrough == true)
            {
                _StampTextDecorations = StampTextDecorations.StrikethroughAndUnderline;
            }
            else if (true == underLine && strikeThrough == false)
            {
                _StampTextDecorations = StampTextDecorations.Underline;
            }
            else if (false == underLine && strikeThrough == true)
            {
                _StampTextDecorations = StampTextDecorations.Strikethrough;
            }
            else
            {
                _StampTextDecorations = StampTextDecorations.None;
            }
        }
        #endregion
        #endregion // メソッド
    }
}
