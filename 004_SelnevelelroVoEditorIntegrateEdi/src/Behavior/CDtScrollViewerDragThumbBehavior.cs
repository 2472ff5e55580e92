/*
 * Watches the vertical scroll bar inside a ScrollViewer's template and exposes whether its thumb
 * is being dragged through IsVerticalTrackDragging. It also forwards each drag delta to an
 * optional command. Handlers are hooked to the scroll bar on Loaded, when the template part can be
 * found, and removed on Unloaded, which also drops the cached scroll bar. Both events reset the
 * dragging flag to false, so a drag interrupted by unloading does not leave it true. The three
 * properties are registered as attached properties but are read and written through this behavior
 * instance's own GetValue and SetValue.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interactivity;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Behavior
{
    /// <summary>
    /// ScrollBarのドラッグ状態を情報を取得し制御するビヘイビア。
    /// </summary>
    public class CDtScrollViewerDragThumbBehavior : Behavior<ScrollViewer>
    {
        private const string LOG_CLASS_NAME = "CDtScrollViewerDragThumbBehavior";
        /// <summary>
        /// 垂直方向のトラックをドラッギング中かを取得または設定する依存プロパティです。
        /// </summary>
        public static readonly DependencyProperty IsVerticalTrackDraggingProperty = DependencyProperty.RegisterAttached("IsVerticalTrackDragging", typeof(Boolean), typeof(CDtScrollViewerDragThumbBehavior), new UIPropertyMetadata(false));

        /// <summary>
        /// 垂直方向トラックの移動量変化時に実行するコマンドを取得または設定する依存プロパティです。
        /// </summary>
        public static readonly DependencyProperty VerticalDragDeltaCommandProperty = DependencyProperty.RegisterAttached("VerticalDragDeltaCommand", typeof(ICommand), typeof(CDtScrollViewerDragThumbBehavior), new UIPropertyMetadata(null));

        /// <summary>
        /// 垂直方向トラックの移動量変化時に実行するコマンドパラメータを取得または設定する依存プロパティです。
        /// </summary>
        public static readonly DependencyProperty VerticalDragDeltaCommandParameterProperty = DependencyProperty.RegisterAttached("VerticalDragDeltaCommandParameter", typeof(object), typeof(CDtScrollViewerDragThumbBehavior), new UIPropertyMetadata(null));

        /// <summary>
        /// Scroll bar found in the template on Loaded. It is null before Loaded, after Unloaded, or
        /// when the template has no PART_VerticalScrollBar; in that last case no drag events are
        /// observed.
        /// </summary>
        private ScrollBar m_verticalScrollBar;

        /// <summary>
        /// 垂直方向のトラックをドラッギング中かを取得または設定します。
        /// </summary>
        public bool IsVerticalTrackDragging
        {
            get
            {
                // Backed by the dependency property so bindings on the behavior see each change;
                // the registered default is false.
                return (bool)this.GetValue(IsVerticalTrackDraggingProperty);
            }
            set
            {
                this.SetValue(IsVerticalTrackDraggingProperty, value);
            }
        }
        /// <summary>
        /// 垂直方向トラックの移動量変化時に実行するコマンドを取得または設定します。
        /// </summary>
        public ICommand VerticalDragDeltaCommand
        {
            get
            {
                return (ICommand)this.GetValue(VerticalDragDeltaCommandProperty);
            }
            set
            {
                this.SetValue(VerticalDragDeltaCommandProperty, value);
            }
        }
        /// <summary>
        /// 垂直方向トラックの移動量変化時に実行するコマンドパラメータを取得または設定します。
        /// </summary>
        public Object VerticalDragDeltaCommandParameter
        {
            get
            {
                return this.GetValue(VerticalDragDeltaCommandParameterProperty);
            }
            set
            {
                this.SetValue(VerticalDragDeltaCommandParameterProperty, value);
            }
        }

        /// <summary>
        /// インスタンスを初期化する。
        /// </summary>
        public CDtScrollViewerDragThumbBehavior()
        {
        }
        /// <summary>
        /// インスタンスの文字列表現を返します。
        /// </summary>
        /// <returns>インスタンスの文字列表現</returns>
        public override string ToString()
        {
            string log = String.Empty;
            try
            {
                System.Text.StringBuilder sb = new StringBuilder();

                sb.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());

                // The dragging flag is included so the string shows the current drag state.
                sb.AppendFormat(CultureInfo.CurrentCulture, " IsVerticalTrackDragging: {0}", this.IsVerticalTrackDragging);
                log = sb.ToString();
            }
            catch (Exception)
            {
                log = String.Empty;
                throw;
            }
            return log;
        }
        /// <summary>
        /// 添付対象となった場合に処理を行う。
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            // The search for the scroll bar waits for Loaded, because the template may not be
            // applied yet when the behavior attaches.
            this.AssociatedObject.Loaded += this.associatedObject_Loaded;
            this.AssociatedObject.Unloaded += this.associatedObject_Unloaded;
        }
        /// <summary>
        /// 添付対象から離れた場合に処理を行う。
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();
        }
        private void associatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            ScrollViewer target = base.AssociatedObject;
            // FindName looks up the named part inside the applied template, with the ScrollViewer
            // as templated parent. A template without that name gives null, and the handlers are
            // then skipped.
            m_verticalScrollBar = target.Template.FindName("PART_VerticalScrollBar", target) as ScrollBar;
            if (m_verticalScrollBar != null)
            {
                // Thumb drag events are routed and bubble up from the thumb in the scroll bar's
                // track, so handlers registered on the scroll bar receive them.
                m_verticalScrollBar.AddHandler(Thumb.DragStartedEvent, new RoutedEventHandler(this.verticalTrackDragStartedHandler));
                m_verticalScrollBar.AddHandler(Thumb.DragCompletedEvent, new RoutedEventHandler(this.verticalTrackDragCompletedHandler));
                m_verticalScrollBar.AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(this.verticalTrackDragDeltaHandler));
            }
            this.IsVerticalTrackDragging = false;
        }

        private void associatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            if (m_verticalScrollBar != null)
            {
                // Removing with new delegate instances works because delegates to the same method
                // on the same instance compare equal.
                m_verticalScrollBar.RemoveHandler(Thumb.DragStartedEvent, new RoutedEventHandler(this.verticalTrackDragStartedHandler));
                m_verticalScrollBar.RemoveHandler(Thumb.DragCompletedEvent, new RoutedEventHandler(this.verticalTrackDragCompletedHandler));
                m_verticalScrollBar.RemoveHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(this.verticalTrackDragDeltaHandler));
                // Cleared so a later Loaded looks the part up again in the template applied then.
                m_verticalScrollBar = null;
            }
            this.IsVerticalTrackDragging = false;
        }
        private void verticalTrackDragStartedHandler(object i_sender, RoutedEventArgs i_args)
        {
            // Set true when the thumb drag begins and back to false on DragCompleted, Loaded or
            // Unloaded.
            this.IsVerticalTrackDragging = true;
        }

        private void verticalTrackDragCompletedHandler(object i_sender, RoutedEventArgs i_args)
        {
            this.IsVerticalTrackDragging = false;
        }
        private void verticalTrackDragDeltaHandler(object i_sender, DragDeltaEventArgs i_args)
        {
            // With no command bound, deltas are dropped; the dragging flag still follows the
            // started and completed events.
            if (this.VerticalDragDeltaCommand != null)
            {
                // The raw DragDeltaEventArgs, the bound parameter and the sender as a
                // FrameworkElement are bundled into one argument for the command.
                CDtTriggerActionCommandArgs emittedArgs = new CDtTriggerActionCommandArgs(i_args, this.VerticalDragDeltaCommandParameter, i_sender as FrameworkElement);
                // Execute is called directly for each delta, without a CanExecute check.
                this.VerticalDragDeltaCommand.Execute(emittedArgs);
            }
        }
    }
	
}
