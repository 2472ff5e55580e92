/*
 * Applies a ribbon key tip and its placement settings to an attached element through
 * KeyTipService. The KeyTip text is pushed to the element when the behavior attaches and again
 * whenever KeyTip changes, and ContentProperty lets the text be written as element content in
 * XAML. When a key tip is about to be shown for the attached element, the activating handler
 * copies the placement, offsets and target into the event arguments. The accessed handler does
 * nothing in the generic behavior; the Hyperlink subclass overrides it to scroll to, focus and
 * click the link.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Globalization;

namespace Selnevel.elroVo.Editor.Binder.Editor.Behavior
{
    /// <summary>
    /// KeyTipプロパティをセットするビヘイビア
    /// </summary>
    /// <typeparam name="T">KeyTipプロパティをセットするコントロールの型</typeparam>
    [ContentProperty("KeyTip")]
    internal class CDtKeyTipBehavior<T> : Behavior<T>
        where T : DependencyObject
    {
        #region 定数

        /// <summary>ログ出力用のクラス名</summary>
        private const string LOG_CLASS_NAME = "CDtKeyTipBehavior<T>";
        #endregion

        #region メンバ変数

        /// <summary>KeyTipプロパティの値を登録するプロパティ</summary>
        public static readonly DependencyProperty KeyTipProperty = DependencyProperty.RegisterAttached("KeyTip",
            typeof(string),
            typeof(CDtKeyTipBehavior<T>),
            new PropertyMetadata(propertyChangedCallback));

        /// <summary>KeyTipProperty値の左右オフセットを登録するプロパティ</summary>
        /// <remarks>正数:左方向、負数:右方向</remarks>
        public static readonly DependencyProperty KeyTipHorizontalOffsetProperty = DependencyProperty.RegisterAttached("KeyTipHorizontalOffset",
            typeof(double),
            typeof(CDtKeyTipBehavior<T>),
            new PropertyMetadata((double)0f));

        /// <summary>KeyTipProperty値の上下オフセットを登録するプロパティ</summary>
        /// <remarks>正数:下方向、負数:上方向</remarks>
        public static readonly DependencyProperty KeyTipVerticalOffsetProperty = DependencyProperty.RegisterAttached("KeyTipVerticalOffset",
            typeof(double),
            typeof(CDtKeyTipBehavior<T>),
            new PropertyMetadata((double)0f));

        /// <summary>KeyTipプロパティの水平方向指定を登録するプロパティ</summary>
        /// <remarks>初期値はKeyTipLeftAtTargetLeft</remarks>
        public static readonly DependencyProperty KeyTipHorizontalPlacementProperty = DependencyProperty.RegisterAttached("KeyTipHorizontalPlacement",
            typeof(KeyTipHorizontalPlacement),
            typeof(CDtKeyTipBehavior<T>),
            new PropertyMetadata(KeyTipHorizontalPlacement.KeyTipLeftAtTargetLeft));

        /// <summary>KeyTipプロパティの垂直方向指定を登録するプロパティ</summary>
        /// <remarks>初期値はKeyTipCenterAtTargetTop</remarks>
        public static readonly DependencyProperty KeyTipVerticalPlacementProperty = DependencyProperty.RegisterAttached("KeyTipVerticalPlacement",
            typeof(KeyTipVerticalPlacement),
            typeof(CDtKeyTipBehavior<T>),
            new PropertyMetadata(KeyTipVerticalPlacement.KeyTipCenterAtTargetTop));

        /// <summary>KeyTipプロパティの表示対象領域を登録するプロパティ</summary>
        public static readonly DependencyProperty PlacementTargetProperty = DependencyProperty.RegisterAttached("PlacementTarget",
            typeof(UIElement),
            typeof(CDtKeyTipBehavior<T>),
            new PropertyMetadata(null));
        #endregion

        #region プロパティ

        /// <summary>
        /// KeyTipプロパティ
        /// </summary>
        public string KeyTip
        {
            get
            {
                // Reads back the behavior's own value, not the key tip currently set on the
                // element; null when unset.
                return GetValue(KeyTipProperty) as string;
            }
            set
            {
                SetValue(KeyTipProperty, value);
            }
        }

        /// <summary>
        /// KeyTipHorizontalOffsetプロパティ
        /// </summary>
        public double KeyTipHorizontalOffset
        {
            get
            {
                // Both offsets default to 0 and are passed to the key tip unchanged by the
                // activating handler.
                return (double)GetValue(KeyTipHorizontalOffsetProperty);
            }
            set
            {
                SetValue(KeyTipHorizontalOffsetProperty, value);
            }
        }

        /// <summary>
        /// KeyTipHorizontalPlacementプロパティ
        /// </summary>
        public KeyTipHorizontalPlacement KeyTipHorizontalPlacement
        {
            get
            {
                return (KeyTipHorizontalPlacement)GetValue(KeyTipHorizontalPlacementProperty);
            }
            set
            {
                SetValue(KeyTipHorizontalPlacementProperty, value);
            }
        }

        /// <summary>
        /// KeyTipVerticalOffsetプロパティ
        /// </summary>
        public double KeyTipVerticalOffset
        {
            get
            {
                return (double)GetValue(KeyTipVerticalOffsetProperty);
            }
            set
            {
                SetValue(KeyTipVerticalOffsetProperty, value);
            }
        }

        /// <summary>
        /// KeyTipVerticalPlacementプロパティ
        /// </summary>
        public KeyTipVerticalPlacement KeyTipVerticalPlacement
        {
            get
            {
                return (KeyTipVerticalPlacement)GetValue(KeyTipVerticalPlacementProperty);
            }
            set
            {
                SetValue(KeyTipVerticalPlacementProperty, value);
            }
        }

        /// <summary>
        /// PlacementTargetプロパティ
        /// </summary>
        public UIElement PlacementTarget
        {
            get
            {
                // Optional; when null, the activating handler falls back to the attached element
                // itself.
                return GetValue(PlacementTargetProperty) as UIElement;
            }
            set
            {
                SetValue(PlacementTargetProperty, value);
            }
        }
        #endregion

        #region コンストラクタ
        #endregion

        #region メソッド

        /// <summary>
        /// オブジェクトの文字列表現を返す
        /// </summary>
        /// <returns>オブジェクトの文字列表現</returns>
        public override string ToString()
        {
            // Only KeyTip is listed; the offsets, placements and target are left out of the text.
            string ret = string.Empty;

            try
            {
                StringBuilder strBuilder = new StringBuilder();

                //親の情報を出力
                strBuilder.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());

                strBuilder.AppendFormat(CultureInfo.CurrentCulture, " KeyTip: {0}", KeyTip);

                ret = strBuilder.ToString();
            }
            catch (Exception)
            {
                ret = string.Empty;
                throw;
            }

            return ret;
        }

        /// <summary>
        /// 関連づけ時に呼ばれる関数
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            // A KeyTip set before attachment found no element in the changed callback, so it is
            // applied here; a null or empty text is not written, leaving any key tip the element
            // already has.
            if (string.IsNullOrEmpty(KeyTip) == false)
            {
                KeyTipService.SetKeyTip(AssociatedObject, KeyTip);
            }
            // The handlers are virtual methods, so overrides in subclasses receive these events;
            // OnDetaching removes the same two methods.
            KeyTipService.AddKeyTipAccessedHandler(AssociatedObject, associatedObject_addKeyTipAccessedHandler);
            KeyTipService.AddActivatingKeyTipHandler(AssociatedObject, associatedObject_addActivatingKeyTipHandler);
        }

        /// <summary>
        /// 関連づけ解除時に呼ばれる関数
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();
            KeyTipService.RemoveKeyTipAccessedHandler(AssociatedObject, associatedObject_addKeyTipAccessedHandler);
            KeyTipService.RemoveActivatingKeyTipHandler(AssociatedObject, associatedObject_addActivatingKeyTipHandler);
        }

        /// <summary>
        /// プロパティ変更時に呼ばれる関数
        /// </summary>
        /// <param name="i_dependencyObject">変更を受けたモデル</param>
        /// <param name="i_args">プロパティ変更時の引数</param>
        private static void propertyChangedCallback(DependencyObject i_dependencyObject, DependencyPropertyChangedEventArgs i_args)
        {
            // On a behavior, the target is the attached element, which is null before attachment,
            // so the value waits for OnAttached. Used as an attached property on any other object,
            // the key tip is set on that object directly. A null or non-string new value is passed
            // to KeyTipService as null.
            CDtKeyTipBehavior<T> behavior = i_dependencyObject as CDtKeyTipBehavior<T>;
            DependencyObject target = (behavior != null) ? behavior.AssociatedObject : i_dependencyObject;
            if (target != null)
            {
                KeyTipService.SetKeyTip(target, i_args.NewValue as string);
            }
        }

        /// <summary>
        /// キーヒントプロパティに関連づいたコントロールがすでに押された後の処理
        /// </summary>
        /// <param name="sender">関連づいたコントロール</param>
        /// <param name="e">押された際の引数</param>
        protected virtual void associatedObject_addKeyTipAccessedHandler(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// キーヒントプロパティに関連づいたコントロールがが押される前後の処理
        /// </summary>
        /// <param name="i_sender">関連づいたコントロール</param>
        /// <param name="i_args">押される際の引数</param>
        protected virtual void associatedObject_addActivatingKeyTipHandler(object i_sender, ActivatingKeyTipEventArgs i_args)
        {
            //nullの確認
            if (i_args == null)
            {
                // The placement settings are written into the event arguments, so a missing
                // argument object stops here with ArgumentNullException.
                throw new ArgumentNullException("i_args");
            }

            //このインスタンスが紐付いているオブジェクトのみ、オフセットなどを当てる
            if (i_args.OriginalSource == AssociatedObject)
            {
                //左右方向指定をするプロパティを格納
                i_args.KeyTipHorizontalPlacement = KeyTipHorizontalPlacement;
                //左右方向のオフセットを格納
                i_args.KeyTipHorizontalOffset = KeyTipHorizontalOffset;
                //上下方向指定をするプロパティを格納
                i_args.KeyTipVerticalPlacement = KeyTipVerticalPlacement;
                //上下方向のオフセットを格納
                i_args.KeyTipVerticalOffset = KeyTipVerticalOffset;

                //表示対象領域を格納(初期値はnull)
                UIElement placementTarget = null;
                //表示対象領域が登録されている場合はそのまま格納
                if (PlacementTarget != null)
                {
                    // An explicit PlacementTarget wins; otherwise the attached element is used
                    // only if it is a UIElement. A Hyperlink is a content element, not a
                    // UIElement, so for the Hyperlink subclass the target stays null unless
                    // PlacementTarget is set.
                    placementTarget = PlacementTarget;
                }
                else if (AssociatedObject != null)
                {
                    //表示対象領域がUIElementの場合はAssociatedObjectを格納
                    placementTarget = AssociatedObject as UIElement;
                }
                // Placement, offsets and target are written only when the event originated on this
                // behavior's own element; events from other elements pass through unchanged.
                i_args.PlacementTarget = placementTarget;
            }
        }
        #endregion
    }

    /// <summary>
    /// ハイパーリンクをクリックするビヘイビア
    /// </summary>
    [ContentProperty("KeyTip")]
    internal class CDtHyperlinkKeyTipBehavior : CDtKeyTipBehavior<Hyperlink>
    {
        #region 定数

        /// <summary>ログ出力用のクラス名</summary>
        private const string LOG_CLASS_NAME = "CDtHyperlinkKeyTipBehavior";
        #endregion

        #region メンバ変数
        #endregion

        #region プロパティ
        #endregion

        #region コンストラクタ
        #endregion

        #region メソッド

        /// <summary>
        /// キーヒントプロパティに関連づいたコントロールがすでに押された後の処理
        /// </summary>
        /// <param name="sender">関連づいたコントロール</param>
        /// <param name="e">押された際の引数</param>
        protected override void associatedObject_addKeyTipAccessedHandler(object sender, RoutedEventArgs e)
        {
            // Runs when the link's key tip is accessed: the link is scrolled into view and given
            // keyboard focus before the click is raised, so the click acts on a visible, focused
            // link. The call is logged at start and, in finally, at end.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + ".associatedObject_addKeyTipAccessedHandler", "Argument1 = {0} : Argument2 = {1}", sender, e);

                //コントロールにフォーカスを当てて、クリック処理を実行する
                AssociatedObject.BringIntoView();
                Keyboard.Focus(AssociatedObject);
                AssociatedObject.DoClick();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".associatedObject_addKeyTipAccessedHandler");
            }
        }
        #endregion
    }
}
