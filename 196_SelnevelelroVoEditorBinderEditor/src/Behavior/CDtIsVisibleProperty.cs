/*
 * Mirrors the attached element's IsVisible into a bindable IsVisible property by handling
 * IsVisibleChanged. The property starts at false and is written only when visibility changes after
 * attachment, so an element that is already visible when attached reads false until its next
 * change.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Selnevel.elroVo.Editor.Binder.Editor.Behavior
{
    /// <summary>
    /// IsVisibleプロパティを追加するビヘイビア
    /// </summary>
    class CDtIsVisibleProperty : Behavior<UIElement>
    {
        #region 定数
        #endregion

        #region メンバ変数

        /// <summary>IsVisibleプロパティの値を登録するプロパティ</summary>
        public static DependencyProperty IsVisibleProperty = DependencyProperty.RegisterAttached("IsVisible", typeof(bool), typeof(CDtIsVisibleProperty), new UIPropertyMetadata(false));

        #endregion

        #region プロパティ

        /// <summary>
        /// IsVisibleプロパティ
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return (bool)GetValue(IsVisibleProperty);
            }
            set
            {
                SetValue(IsVisibleProperty, value);
            }
        }
        #endregion

        #region コンストラクタ
        #endregion

        #region メソッド

        /// <summary>
        /// 関連づけ時に呼ばれる関数
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.IsVisibleChanged += new DependencyPropertyChangedEventHandler(ChangedIsVisible);
        }

        /// <summary>
        /// 関連づけ解除時に呼ばれる関数
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();
            // A new delegate instance still removes the handler added in OnAttached, because
            // delegates compare equal by target and method.
            AssociatedObject.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(ChangedIsVisible);
        }

        /// <summary>
        /// IsVisibleを変更する
        /// </summary>
        /// <param name="i_sender">関連づいたコントロール</param>
        /// <param name="i_args">コントロールが表示される前後の情報を渡す</param>
        public void ChangedIsVisible(object i_sender, DependencyPropertyChangedEventArgs i_args)
        {
            // For IsVisibleChanged, NewValue is a boxed bool, so the cast takes the new visibility
            // directly.
            IsVisible = (bool)i_args.NewValue;
        }
        #endregion
    }
}
