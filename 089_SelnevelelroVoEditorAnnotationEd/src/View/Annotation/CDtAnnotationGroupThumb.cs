/*
 * Shows an annotation group on the page canvas as a draggable thumb and keeps a
 * corner-and-midpoint adorner in step with it. Four geometry properties (GroupX, GroupY,
 * GroupWidth, GroupHeight) feed one-way bindings through CDtAddConverter into Canvas.Left/Top and
 * Width/Height, and the size bindings also drive the adorner's layout size. A two-way binding lets
 * the adorner write IsBorderDragStarted; when it becomes true the change callback runs
 * MovePreparingCommand, and the drag-start handler clears it back to false. During a move drag the
 * page canvas is scrolled so the area around the pointer stays visible.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Converter;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation
{
    ///<summary>
    ///<para>機 能 : AnnotationGroup描画領域を移動・サイズ変更するためのデリゲートダイアログ(視覚的にドラッグ＆ドロップ機能を提供するもの)の実装を行うクラス 
    /// </para>
    ///<para>備 考 :　
    /// .
    ///</para>
    ///</summary>
    ///<hisotory><para>履  歴:.</para></hisotory>
    internal class CDtAnnotationGroupThumb:CDtAbstractThumb
    {
        #region Member Variables
        /// <summary>
        /// Defaults to 0 and only re-arranges when changed, because a new position does not change
        /// the measured size.
        /// </summary>
        internal static readonly DependencyProperty GroupXProperty =
            DependencyProperty.Register("GroupX", typeof(double), typeof(CDtAnnotationGroupThumb),
                new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsArrange));
        internal static readonly DependencyProperty GroupYProperty =
            DependencyProperty.Register("GroupY", typeof(double), typeof(CDtAnnotationGroupThumb),
                new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsArrange));
        /// <summary>
        /// Defaults to NaN, the WPF value for an automatic size, until a group width is assigned; a
        /// change forces both measure and arrange because the thumb's Width is bound to it.
        /// </summary>
        internal static readonly DependencyProperty GroupWidthProperty =
            DependencyProperty.Register("GroupWidth", typeof(double), typeof(CDtAnnotationGroupThumb),
                new FrameworkPropertyMetadata(double.NaN, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange));
        internal static readonly DependencyProperty GroupHeightProperty =
            DependencyProperty.Register("GroupHeight", typeof(double), typeof(CDtAnnotationGroupThumb),
                new FrameworkPropertyMetadata(double.NaN, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange));
        /// <summary>
        /// Flag set from the adorner through the constructor's two-way binding; the callback only
        /// acts on a change to true.
        /// </summary>
        internal static readonly DependencyProperty IsBorderDragStartedProperty =
            DependencyProperty.Register("IsBorderDragStarted", typeof(bool), typeof(CDtAnnotationGroupThumb),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.SubPropertiesDoNotAffectRender,
                    new PropertyChangedCallback(isBorderDragStartedPropertyChangedCallback)));
        #endregion

        #region Dependency Properties
        ///<summary>
        ///<para>機 能 :GroupX座標プロパティを取得または設定する
        /// </para>
        ///<para>備 考 : .
        /// </para>
        ///</summary>
        ///<Hisotory>
        ///<para>履  歴 </para>
        ///</Hisotory>
        internal double GroupX
        {
            // The cast to double cannot fail for values set through this property, since the
            // property is registered with type double; the other geometry getters follow the same
            // rule.
            get { return (double)this.GetValue(GroupXProperty); }
            set { this.SetValue(GroupXProperty, value); }
        }
        /// <summary>
        ///<para>機 能 :GroupY座標プロパティを取得または設定する
        /// </para>
        ///<para>備 考 : .
        /// </para>
        ///</summary>
        ///<Hisotory>
        ///<para>履  歴 </para>
        ///</Hisotory>
        internal double GroupY
        {
            get { return (double)this.GetValue(GroupYProperty); }
            set { this.SetValue(GroupYProperty, value); }
        }
        ///<summary>
        ///<para>機 能 :Group幅座標プロパティを取得または設定する
        /// </para>
        ///<para>備 考 : .
        /// </para>
        ///</summary>
        ///<Hisotory>
        ///<para>履  歴 </para>
        ///</Hisotory>
        internal double GroupWidth
        {
            get { return (double)this.GetValue(GroupWidthProperty); }
            set { this.SetValue(GroupWidthProperty, value); }
        }
        /// <summary>
        /// Height counterpart of GroupWidth: NaN by default, and bound with the same size offset
        /// into both the thumb's Height and the adorner's layout height.
        /// </summary>
        internal double GroupHeight
        {
            get { return (double)this.GetValue(GroupHeightProperty); }
            set { this.SetValue(GroupHeightProperty, value); }
        }

        /// <summary>
        /// <para>機 能 : IsBorderDragStarted値プロパティを取得または設定する
        /// </para>
        /// <para>備 考 : IsBorderDrgStartedがTrueの場合、CDtAnnotationGroupAdornerをドラッグ中と判断する.
        /// </para>
        /// </summary>
        /// <Hisotory>
        /// <para>履  歴  </para>
        /// </Hisotory>
        internal bool IsBorderDragStarted
        {
            // Cast matches the registered type bool, whose default is false.
            get { return (bool)this.GetValue(IsBorderDragStartedProperty); }
            set { this.SetValue(IsBorderDragStartedProperty, value); }
        }

        #endregion

        #region constant
        /// <summary>
        /// Margin added on each side of a 1x1 rectangle at the pointer, so the area scrolled into
        /// view is 33x33 (1 + 16 + 16) around the mouse.
        /// </summary>
        internal const double BRING_INTO_VIEW_SIZE_DURING_MOVE = 16d;
        #endregion

        #region Constructors
        ///<summary>
        /// <para>機 能 : CDtAnnotationGroupThumbクラスの初期化を行う
        /// </para>
        ///<para>備 考 : .
        /// </para>
        ///</summary>
        ///<Hisotory>
        ///<para>履  歴 </para>
        ///</Hisotory>
        public CDtAnnotationGroupThumb()
        {
            // FindResource throws when a key is missing, so the finally block still writes the end
            // log entry if construction fails.
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty);

                // The "as" cast yields null if the resource exists but is not a Style, and that
                // null reaches the adorner constructor.
                Style rectStyle = this.FindResource("ItemGroupe_RectangleStyle") as Style;
                Style rectStyle_editble = this.FindResource("ItemGroupe_editable_RectangleStyle") as Style;

                //CDtAnnotationGroupAdorner を初期化
                m_adorner = new CDtCornerAndMidpointAdorner(this, false, null, rectStyle, rectStyle_editble, true);

                //縮尺に応じたDiffをBindingし,AnnoGroupAdoner枠のハンドラー(四隅、辺中点)のがハンドラーに覆われないようにする
                const double baseBorderThickness = 1.5;
                // Worked values: groupPosDiff = 10 * 1.5 * -1 = -15 and sizeDiff = 10 * 1.5 * 2 =
                // 30. The position offset is half the size offset with the opposite sign, so a
                // shifted position and grown size stay centered on the group.
                double groupPosDiff = ((10d)
                                         * baseBorderThickness) * (-1);
                double sizeDiff = (10d
                                      * baseBorderThickness) * 2;

                // Source is set to this element, so the binding reads this thumb's own GroupX
                // rather than anything from the DataContext.
                Binding left = new Binding("GroupX");
                left.Source = this;
                left.Mode = System.Windows.Data.BindingMode.OneWay;
                left.Converter = new CDtAddConverter();
                left.ConverterParameter = groupPosDiff;
                // Canvas.Left only takes effect when the thumb's parent is a Canvas.
                SetBinding(Canvas.LeftProperty, left);

                Binding top = new Binding("GroupY");
                top.Source = this;
                top.Mode = System.Windows.Data.BindingMode.OneWay;
                top.Converter = new CDtAddConverter();
                top.ConverterParameter = groupPosDiff;
                SetBinding(Canvas.TopProperty, top);


                // The same width binding object is applied to the adorner's LayoutWidth and to the
                // thumb's Width, so both always receive the same converted value.
                Binding width = new Binding("GroupWidth");
                width.Source = this;
                width.Mode = System.Windows.Data.BindingMode.OneWay;
                width.Converter = new CDtAddConverter();
                width.ConverterParameter = sizeDiff;
                
                m_adorner.SetBinding(CDtCornerAdorner.LayoutWidthProperty, width);
                SetBinding(FrameworkElement.WidthProperty, width);

                Binding height = new Binding("GroupHeight");
                height.Source = this;
                height.Mode = System.Windows.Data.BindingMode.OneWay;
                height.Converter = new CDtAddConverter();
                height.ConverterParameter = sizeDiff;
                
                m_adorner.SetBinding(CDtCornerAdorner.LayoutHeightProperty, height);
                SetBinding(FrameworkElement.HeightProperty, height);

                // TwoWay lets the adorner write IsBorderDragStarted back into this thumb, which
                // fires isBorderDragStartedPropertyChangedCallback.
                Binding binding = new Binding("IsBorderDragStarted");
                binding.Source = this;
                binding.Mode = System.Windows.Data.BindingMode.TwoWay;
                m_adorner.SetBinding(CDtCornerAdorner.IsBorderDragStartedProperty, binding);

            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty);
	
            }
        }
        #endregion

        #region Operations inherited from parent class myself
        /// <summary>
        /// 機 能		: オブジェクトを文字列形式に変換します
	    /// 
        /// 備 考		: 無し
        /// </summary>
        /// <returns>
        /// オブジェクトを表現する文字列
        /// </returns>
        ///<history>履  歴</history>
        public override string ToString()
        {
            // Formats with the current culture, so the numeric values follow the user's decimal
            // separator.
            return string.Format(CultureInfo.CurrentCulture,
                                 "Base: {0} GroupX: {1} GroupY: {2} GroupWidth: {3} GroupHeight: {4} IsBorderDragStarted: {5} ",
                                 base.ToString(), this.GroupX, this.GroupY, this.GroupWidth, this.GroupHeight, this.IsBorderDragStarted);
        }
        #endregion

        #region Operations over rided from parent class CDtAbstractThumb

        ///<summary>
        /// <para>機 能 : Annotationグループのサイズ変更機能を持たせるコントロールを初期化する.
        /// </para>
        ///<para>備 考 : コントロールにアノテーションオブジェクトの選択状態をBindingをかける
        ///.
        /// </para>
        ///</summary>
        ///<Hisotory>
        ///<para>履  歴 </para>
        ///</Hisotory>
        internal override void InitializeAdorner()
        {
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty);
                // The Source is taken from DataContext at the moment this method runs; because it
                // is set explicitly, a later DataContext change does not retarget the binding, so
                // DataContext must already hold the group object.
                Binding binding = new Binding("IsChildSelected");
                binding.Source = this.DataContext;
                binding.Mode = System.Windows.Data.BindingMode.OneWay;
                // Drives the adorner's active border style from the group's IsChildSelected value,
                // one-way only.
                m_adorner.SetBinding(CDtCornerAdorner.IsActiveBorderStyleProperty, binding);

                // The base initialization runs after this subclass binding is in place.
                base.InitializeAdorner();
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// <para>機 能 : ドラッグ操作を開始した時の処理
        /// </para>
        /// <para>備 考 : 処理後にIsBorderDragStartedをfalseに戻す.
        /// </para>
        /// </summary>
        protected override void DragStartedEventHander(
            object i_sender,
            System.Windows.Controls.Primitives.DragStartedEventArgs io_eventArgs)
        {
            // Resetting in finally clears the flag even if the base handler throws.
            try
            {
                // base method
                base.DragStartedEventHander(i_sender, io_eventArgs);
            }
            finally
            {
                // Returning to false is needed because the change callback only fires on a value
                // change; without it a second border drag would leave the value at true and
                // MovePreparingCommand would not run again.
                this.IsBorderDragStarted = false;
            }
        }

        /// <summary>
        ///<para> 機 能 : Thumb がドラッグ操作で移動するとき呼び出す
        ///</para> 
        ///<para> 備 考 : なし
        ///</para> 
        ///</summary> 
        ///<history>履  歴</history> 
        protected override void DragDeltaEventHander(object i_sender, DragDeltaEventArgs io_eventArgs)
        {
            try
            {
                // Entry and exit logging wrap the whole handler through try/finally, so the exit
                // entry is written even when the base handler throws.
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, ("Argument = {0}, {1}"), i_sender, io_eventArgs);

                // The base handler runs first; the scrolling below only follows it.
                base.DragDeltaEventHander(i_sender, io_eventArgs);

                // Move ドラッグ処理
                if (null != this.MovingCommand)
                {
                    // Looks up the ancestor Canvas named "PageCanvas"; when none is found,
                    // scrolling is skipped and the drag still proceeds.
                    Canvas pageCanvas = CDtCommonUIControlsUtility.FindDependencyObjectFromParent<Canvas>(this, "PageCanvas");
                    // Scrolling is limited to the moving case; a drag where IsMoving is false does
                    // not scroll the canvas.
                    if (null != pageCanvas && this.IsMoving)
                    {
                        // The pointer position is taken relative to the page canvas, so the
                        // rectangle is in the canvas's own coordinates.
                        Rect findRect = new Rect(Mouse.GetPosition(pageCanvas), new Size(1.0, 1.0));
                        findRect.Inflate(BRING_INTO_VIEW_SIZE_DURING_MOVE, BRING_INTO_VIEW_SIZE_DURING_MOVE);
                        // BringIntoView asks enclosing scroll containers to scroll so the inflated
                        // rectangle around the pointer is visible.
                        pageCanvas.BringIntoView(findRect);
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,"Result = {0}", io_eventArgs);
            }
        }

        #endregion

        #region Operations PropertyChange
        /// <summary>
        /// CDtAnnotationGroupThumb 固有の IsBorderDragStarted プロパティの変更通知コールバック
        /// </summary>
        /// <param name="i_object">対象オブジェクト</param>
        /// <param name="io_eventArgs">イベント情報引数</param>
        private static void isBorderDragStartedPropertyChangedCallback(DependencyObject i_object, DependencyPropertyChangedEventArgs io_eventArgs)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                                                ("Argument = {0}, {1}"), i_object, io_eventArgs);

                // The "as" cast yields null for any other element type, and such objects are
                // ignored.
                var group = i_object as CDtAnnotationGroupThumb;
                // true.Equals(NewValue) is false for both false and null, so only a change to true
                // triggers move preparation.
                if (null != group && true.Equals(io_eventArgs.NewValue))
                {
                    // CanExecute is checked with a null parameter and this thumb as the target
                    // before anything runs.
                    if (null != group.MovePreparingCommand && group.MovePreparingCommand.CanExecute(null, group))
                    {
                        // Execute passes the thumb's runtime type as the command parameter and the
                        // thumb itself as the target.
                        group.MovePreparingCommand.Execute(group.GetType(), group);
                    }
                }
            }
            finally
            {
                // The exit log records the change event arguments, including when nothing was
                // executed.
                s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, ("Result = {0}"), io_eventArgs);

            }
        }
        #endregion
    }
}
