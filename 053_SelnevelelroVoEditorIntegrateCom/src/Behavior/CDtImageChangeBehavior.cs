/*
 * Swaps the Source of a separate Image control as focus enters and leaves the associated element.
 * FocusImage is shown on gaining focus and LostFocusImage on losing it. A null image is skipped
 * and the current picture stays, unless AllowNullImage is true, in which case Source is cleared.
 * Nothing happens until TargetElement is set. Before the first focus event, the Image shows
 * whatever it already had.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Behavior
{
    using Image = System.Windows.Controls.Image;
    /// <summary>
    /// フォーカスが当たると画像が変更されるビヘイビア
    /// </summary>
    public class CDtImageChangeBehavior : CDtBehaviorBase<FrameworkElement>
    {
        /// <summary>
        /// フォーカスがあたったときに表示を変更する画像
        /// </summary>
        public ImageSource FocusImage
        {
            get
            {
                return (ImageSource)base.GetValue(FocusImageProperty);
            }

            set
            {
                base.SetValue(FocusImageProperty, value);
            }
        }

        /// <summary>
        /// フォーカスがなくなったときに表示を元に戻す画像
        /// </summary>
        public ImageSource LostFocusImage
        {
            get
            {
                return (ImageSource)base.GetValue(LostFocusImageProperty);
            }

            set
            {
                base.SetValue(LostFocusImageProperty, value);
            }
        }

        /// <summary>
        /// 画像を表示するコントロール
        /// </summary>
        public Image TargetElement
        {
            get
            {
                return (Image)base.GetValue(TargetElementProperty);
            }

            set
            {
                base.SetValue(TargetElementProperty, value);
            }
        }

        /// <summary>
        /// イメージ無しを許可するかどうか
        /// </summary>
        public bool AllowNullImage
        {
            // The property is registered without metadata, so it defaults to false and null images
            // are skipped unless it is turned on.
            get
            {
                return (bool)base.GetValue(AllowNullImageProperty);
            }

            set
            {
                base.SetValue(AllowNullImageProperty, value);
            }
        }

        /// <summary>
        /// FocusImageの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty FocusImageProperty =
            DependencyProperty.Register("FocusImage", typeof(ImageSource), typeof(CDtImageChangeBehavior));

        /// <summary>
        /// LostFocusImageの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty LostFocusImageProperty =
            DependencyProperty.Register("LostFocusImage", typeof(ImageSource), typeof(CDtImageChangeBehavior));

        /// <summary>
        /// TargetElementの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty TargetElementProperty =
            DependencyProperty.Register("TargetElement", typeof(Image), typeof(CDtImageChangeBehavior));

        /// <summary>
        /// AllowNullImageの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty AllowNullImageProperty =
            DependencyProperty.Register("AllowNullImage", typeof(bool), typeof(CDtImageChangeBehavior));

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtImageChangeBehavior()
            : base()
        {
        }

        /// <summary>
        /// プロパティの値を文字列で返す
        /// </summary>
        /// <returns>プロパティの値を示す文字列</returns>
        public override string ToString()
        {
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "FocusImage", this.FocusImage,
                "LostFocusImage", this.LostFocusImage,
                "TargetElement", this.TargetElement,
                "AllowNullImage", this.AllowNullImage);
        }

        /// <summary>
        /// 紐付けパート：コンストラクタ処理追加
        /// </summary>
        /// <param name="i_element">コントロール</param>
        protected override void AttachedOverride(FrameworkElement i_element)
        {
            // GotFocus and LostFocus are bubbling routed events, so focus moving onto a child of
            // the associated element also raises them here.
            base.AssociatedObject.GotFocus += new RoutedEventHandler(this.associatedObject_GotFocus);
            base.AssociatedObject.LostFocus += new RoutedEventHandler(this.associatedObject_LostFocus);
        }

        /// <summary>
        /// 削除パート：コンストラクタ処理追加
        /// </summary>
        /// <param name="i_element">コントロール</param>
        protected override void DetachingOverride(FrameworkElement i_element)
        {
            // The removed delegates compare equal to the ones added on attach because they share
            // target and method.
            base.AssociatedObject.GotFocus -= new RoutedEventHandler(this.associatedObject_GotFocus);
            base.AssociatedObject.LostFocus -= new RoutedEventHandler(this.associatedObject_LostFocus);
        }

        /// <summary>
        /// フォーカス取得時のイベント
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_e">イベント引数</param>
        private void associatedObject_GotFocus(object i_sender, RoutedEventArgs i_e)
        {
            // TargetElement is read on every event, so it may be set or replaced after the
            // behavior is attached.
            if (this.TargetElement != null)
            {
                // Example: with FocusImage null and AllowNullImage false, Source is left as it
                // was. With AllowNullImage true, Source becomes null and the picture disappears.
                if ((this.FocusImage != null) || this.AllowNullImage == true)
                {
                    this.TargetElement.Source = this.FocusImage;
                }
            }
        }

        /// <summary>
        /// フォーカス喪失時のイベント
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_e">イベント引数</param>
        private void associatedObject_LostFocus(object i_sender, RoutedEventArgs i_e)
        {
            if (this.TargetElement != null)
            {
                // This mirrors the focus case: a null LostFocusImage clears Source only when
                // AllowNullImage is true.
                if ((this.LostFocusImage != null) || this.AllowNullImage == true)
                {
                    this.TargetElement.Source = this.LostFocusImage;
                }
            }
        }
    }
}
