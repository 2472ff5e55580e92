/*
 * Shows an in-place TextBox over an adorned element so its display name can be edited. The box is
 * bound two-way to that element's Text property and checked by a nested validation rule that
 * rejects empty or non-string input. The box sits inside a Canvas, which is the adorner's single
 * visual child, and WPF layout reaches it through VisualChildrenCount and GetVisualChild. The
 * adorner starts collapsed, and UpdateVisibilty shows or hides it and requests a new measure.
 * MeasureOverride sizes it to the edit box, or to the part of an optional ScrollViewer's viewport
 * right of the adorner. ArrangeOverride places the box with a fixed left inset and centres it
 * vertically on the adorned element.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Selnevel.elroVo.Editor.Binder.Editor.CustomControl
{
	/// <summary>
	/// 表示名変更用アドーナー
	/// </summary>
    public class CDtEditableTextBlockAdorner : Adorner
    {
        #region Field

        /// <summary>
        /// Visualオブジェクトを保持するコレクション
        /// </summary>
        private VisualCollection m_visualChildren;

        /// <summary>
        /// 編集ボックスの水平方向オフセット
        /// </summary>
        public const double EDITBOX_HORIZONTAL_OFFSET = 4d;

        #endregion

        #region Constructor

        /// <summary>
        /// CDtEditableTextBlockAdornerクラスの静的初期化を行います。
        /// </summary>
        static CDtEditableTextBlockAdorner()
        {
            // Runs once for the type. Overriding DefaultStyleKey makes WPF look up an implicit
            // style keyed by this adorner type rather than by the base type. The finally block
            // writes the end log even when the metadata override throws.
            try
            {
                // ログを出力する
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);

                // DefaultStyleKeyプロパティのメタデータを上書きする
                FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                        typeof(CDtEditableTextBlockAdorner),
                        new FrameworkPropertyMetadata(typeof(CDtEditableTextBlockAdorner)));
            }
            finally
            {
                // ログを出力する
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        #region Constructor

        /// <summary>
        /// CDtEditableTextBlockAdornerクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="adornedElement">当該アドーナーがアドーナーするオブジェクト</param>
        public CDtEditableTextBlockAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
            try
            {
                // ログを出力する
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", adornedElement);

                // Visualオブジェクトを保持するコレクションを初期化する
                m_visualChildren = new VisualCollection(this);

                // 編集ボックスのインスタンスを作成する
                this.EditBox = new TextBox();
                // スペースキー、矢印キー入力時に親要素へフォーカスが移らないようにする
                System.Windows.Input.FocusManager.SetIsFocusScope(this.EditBox, true);
                // コレクションに編集ボックスのインスタンスを追加する
                Canvas canvas = new Canvas();
                // Wrapping the TextBox in a Canvas leaves exactly one entry in the visual
                // collection, so VisualChildrenCount reports 1 and only index 0 is valid in
                // GetVisualChild.
                canvas.Children.Add(this.EditBox);
                m_visualChildren.Add(canvas);

                // The path names the adorned element's Text property, so the box edits whatever
                // that property holds.
                Binding binding = new Binding("Text");
                binding.Mode = BindingMode.TwoWay;
                // With an Explicit trigger, typing changes only the box. The adorned element's
                // Text is written only when a caller invokes UpdateSource on this binding's
                // expression.
                binding.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
                // AdornedElement has already been set by the base constructor call, so it can
                // serve as the binding source here.
                binding.Source = AdornedElement;
                // The rule runs on each UpdateSource, and a failing result keeps the new text from
                // reaching the source.
                binding.ValidationRules.Add(new CDtChapterNameRule());

                this.EditBox.SetBinding(TextBox.TextProperty, binding);

                // A null error template suppresses WPF's default validation border, so a failed
                // rule shows up only through the Validation attached properties such as HasError.
                Validation.SetErrorTemplate(this.EditBox, null);
                // Starting collapsed makes MeasureOverride report 0×0 until UpdateVisibilty(true)
                // is called.
                this.Visibility = System.Windows.Visibility.Collapsed;

            }
            finally
            {
                // ログを出力する
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #endregion

        #region Method

        /// <summary>
        /// Visibilityの変更を行う。
        /// </summary>
        /// <param name="i_isVisible">true=Visible, false=Collapsed</param>
        public void UpdateVisibilty(bool i_isVisible)
        {
            // InvalidateMeasure below makes layout run MeasureOverride again, which reads this
            // Visibility to choose between the edit box's size and 0×0.
            if (i_isVisible)
                this.Visibility = System.Windows.Visibility.Visible;
            else
                this.Visibility = System.Windows.Visibility.Collapsed;
            // Call MeasureOverride().
            this.InvalidateMeasure();
        }

        #region 上位からのオーバーライドメソッド


        /// <summary>
        /// 指定したインデックスに対する子の <see cref="T:System.Windows.Media.Visual" /> オブジェクトを返します。
        /// </summary>
        /// <param name="index">要求された子の <see cref="T:System.Windows.Media.Visual" /> の 0 から始まるインデックス。</param>
        /// <returns>
        /// 指定したインデックスに対する子の <see cref="T:System.Windows.Media.Visual" /> オブジェクト。
        /// </returns>
        protected override Visual GetVisualChild(int index)
        {
            // Only index 0, the Canvas, exists; the collection indexer throws for any other index.
            try
            {
                // ログを出力する
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

                // コレクションから対象のアイテムを取得し返却する
                return m_visualChildren[index];
            }
            finally
            {
                // ログを出力する
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 継承クラス内でオーバーライドされた場合は、要素を測定し、<see cref="T:System.Windows.Size" />を必要とするレイアウトシステムのインスタンスをサポートするクラスの、一会梯に返します。
        /// </summary>
        /// <param name="constraint">要素が配置される領域の親から参照される上限界。</param>
        /// <returns>
        /// 要素の必要なサイズ。
        /// </returns>
        protected override Size MeasureOverride(Size constraint)
        {
            // Set before the try so the finally log has a value even if measuring throws.
            var desired = Size.Empty;
            try
            {
                // ログを出力する
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", constraint);

                if (this.Visibility == System.Windows.Visibility.Visible)
                {
                    this.EditBox.Measure(constraint);
                    double width = this.EditBox.DesiredSize.Width;
                    // Without a ScrollViewer, the width stays the edit box's own desired width.
                    if (this.Scrollviewer != null)
                    {
                        // pos is this adorner's top-left corner in ScrollViewer coordinates, used
                        // to trim the width so the box ends at the viewport's right edge. For
                        // example, ViewportWidth 300 and pos.X 50 give a width of 250, while a
                        // negative pos.X keeps the full 300.
                        System.Windows.Point pos = TranslatePoint(
                            new System.Windows.Point(0.0, 0.0),
                            this.Scrollviewer
                        );
                        width = this.Scrollviewer.ViewportWidth;
                        if (pos.X > 0)
                        {
                            width -= pos.X;
                        }
                        // お気に入りで表示されてない状態だとViewportWidthが0になってしまう。それを防ぐ
                        // なのでわかるチャプターまでスクロールしていない状態だと見えない
                        if (width <= 0)
                        {
                            // When the adorner starts at or past the right edge, the width falls
                            // back to the full viewport. For example, ViewportWidth 300 and pos.X
                            // 320 give -20, which is replaced by 300. If ViewportWidth itself is
                            // 0, the width stays 0.
                            width = this.Scrollviewer.ViewportWidth;
                        }
                    }
                    // The height always comes from the edit box, so the adorner is one box tall
                    // whatever the adorned element's height.
                    desired = new Size(width, EditBox.DesiredSize.Height);
                }
                else
                {
                    desired = new Size(0, 0);
                }
                // 算出した値を返却する
                return desired;
            }
            finally
            {
                // ログを出力する
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "Return = {0}", desired);
            }
        }

        /// <summary>
        /// 継承クラスでオーバーライドされた場合は、レイアウト動作中に、要素およびその子孫の最終的なサイズを指定します。
        /// </summary>
        /// <param name="finalSize">親 <see cref="T:System.Windows.UIElement" /> 内のこの要素の配置に使用する領域。</param>
        /// <returns>
        /// このオブジェクトによって使用される実際のサイズ。
        /// </returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Size.Empty here is only what the finally log shows if arranging throws.
            var desired = Size.Empty;
            try
            {
                // ログを出力する
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", finalSize);

                // Leaves EDITBOX_HORIZONTAL_OFFSET (4) units of the final width unused, so
                // finalSize.Width 200 gives 196. Any width under 4 is clamped to 0, so Width and
                // MaxWidth never go negative.
                double width = finalSize.Width - EDITBOX_HORIZONTAL_OFFSET;
                if (width < 0.0)
                {
                    width = 0.0;
                }

                // The adorner expects to adorn a CDtEditableTextBlock; its rendered height is read
                // next for vertical centring.
                var child = this.AdornedElement as CDtEditableTextBlock;

                var actualHeight = child.ActualHeight;

                // Centres the box on the adorned element: ActualHeight 30 and an edit box 22 tall
                // give a margin of 4. A box taller than the element gives a negative margin and
                // sits higher. EditBox.ActualHeight comes from an earlier arrange, so before the
                // box's first arrange it is 0 and the margin is half the element's height.
                double margin = (actualHeight - this.EditBox.ActualHeight) / 2;
                // Setting both Width and MaxWidth keeps long text from widening the box past the
                // computed width.
                this.EditBox.Width = width;
                this.EditBox.MaxWidth = width;
                Rect childRect = new Rect(
                    0,
                    margin, // 上下中央に配置,
                    width,
                    finalSize.Height // 高さは指定されたの size に自動的に伸ばす
                );
                EditBox.Arrange(childRect);

                // Reports the full size offered, not the edit box's size.
                desired = finalSize;
                return desired;
            }
            finally
            {
                // ログを出力する
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "Return = {0}", desired);
            }
        }

        #endregion

        #endregion

        #region Property

        #region 派生クラスからオーバーライドされたプロパティ


        /// <summary>
        /// 保持するVisualオブジェクトの数を取得します。
        /// </summary>
        protected override int VisualChildrenCount
        {
            // Always 1 after construction, the Canvas.
            get { return m_visualChildren.Count; }
        }

        /// <summary>
        /// テキスト編集用のテキストボックスを取得する
        /// </summary>
        public TextBox EditBox
        {
            // Holds the TextBox created in the constructor, which is the one placed in the Canvas
            // and bound. Assigning another instance later does not add it to the visual tree or
            // bind it, but layout would then measure and arrange the new one.
            get;
            set;
        }

        /// <summary>
        /// スクロールビュー
        /// </summary>
        /// <remarks>
        /// ビューの成功を計算する為のスクロールビュー
        /// </remarks>
        public ScrollViewer Scrollviewer
        {
            // Optional. When set, MeasureOverride sizes the adorner to this viewer's viewport
            // width right of the adorner's left edge.
            get;
            set;
        }
        #endregion

        #endregion

        #region Field
        #endregion

        #region Class

        /// <summary>
        /// チャプター名２重入力禁止ルールクラス
        /// </summary>
        private class CDtChapterNameRule : ValidationRule
        {
            #region Constructor
            /// <summary>
            /// CDtChapterNameRuleクラスの新しいインスタンスを初期化します。
            /// </summary>
            public CDtChapterNameRule()
            {
                // None
            }
            #endregion

            #region Method
            /// <summary>
            /// チャプター名変更可否チェックを行う
            /// </summary>
            /// <param name="value"></param>
            /// <param name="cultureInfo"></param>
            /// <returns></returns>
            public override ValidationResult Validate(object value, CultureInfo cultureInfo)
            {
                ValidationResult result = null;
                try
                {
                    // ログを出力する
                    CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", value, cultureInfo);

                    // Non-string values, including null, fall to the else branch and fail.
                    string argValue = value as string;
                    if (argValue != null)
                    {
                        // Only empty text fails; whitespace such as a single space has length 1
                        // and passes.
                        if (argValue.Length < 1)
                        {
                            result = new ValidationResult(false, "Input Text NG");
                        }
                        else
                        {
                            // 選択した表示名に変更する。
                            result = new ValidationResult(true, null);
                        }
                    }
                    else
                    {
                        result = new ValidationResult(false, "Input Text OK ");
                    }
                    return result;
                }
                catch (Exception ex)
                {
                    // Any exception becomes a failed result carrying its message instead of
                    // propagating into the binding engine.
                    result = new ValidationResult(false, "Illegal characters or " + ex.Message);
                    return result;

                }
                finally
                {
                    // ログを出力する
                    CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
                }
            }
            #endregion
        }
        #endregion
    }
}
