using System;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Converter;
using Selnevel.elroVo.Editor.Annotation.Editor.Controls;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Controls;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation
{
    /// <summary>
    /// RichTextアノテーションの付箋Viewクラス
    /// </summary>
    internal class CDtPopupAdorner : Adorner, IDtTerminatableAnnotationView
    {
        /// <summary>
        /// ログ出力用。クラス名を定義する定数
        /// </summary>
        private const string TYPE_CLASS_NAME = "CDtPopupAdorner";

        /// <summary>
        /// ポップアップ線の透明度
        /// </summary>
        private const double DEFAULT_POPUP_LINE_OPACITY = 0.5;

        #region 依存プロパティ

        /// <summary>
        /// 付箋位置X座標
        /// </summary>
        internal static readonly DependencyProperty PopupXProperty = DependencyProperty.Register(
            "PopupX",
            typeof(double),
            typeof(CDtPopupAdorner),
            new FrameworkPropertyMetadata(
                (double)0,
                FrameworkPropertyMetadataOptions.AffectsArrange,
                new PropertyChangedCallback(onPositionChanged),
                new CoerceValueCallback(onPositionCoerceValue)));

        /// <summary>
        /// 付箋位置Y座標
        /// </summary>
        internal static readonly DependencyProperty PopupYProperty = DependencyProperty.Register(
            "PopupY",
            typeof(double),
            typeof(CDtPopupAdorner),
            new FrameworkPropertyMetadata(
                (double)0,
                FrameworkPropertyMetadataOptions.AffectsArrange,
                new PropertyChangedCallback(onPositionChanged),
                new CoerceValueCallback(onPositionCoerceValue)));

        /// <summary>
        /// 幅
        /// </summary>
        internal static readonly DependencyProperty PopupWidthProperty = DependencyProperty.Register(
            "PopupWidth",
            typeof(double),
            typeof(CDtPopupAdorner),
            new FrameworkPropertyMetadata(
                (double)0,
                FrameworkPropertyMetadataOptions.AffectsArrange));

        /// <summary>
        /// 高さ
        /// </summary>
        internal static readonly DependencyProperty PopupHeightProperty = DependencyProperty.Register(
            "PopupHeight",
            typeof(double),
            typeof(CDtPopupAdorner),
            new FrameworkPropertyMetadata(
                (double)0,
                FrameworkPropertyMetadataOptions.AffectsArrange));

        /// <summary>
        /// 付箋移動中
        /// </summary>
        internal static readonly DependencyProperty IsMovingProperty = DependencyProperty.Register(
            "IsMoving",
            typeof(bool),
            typeof(CDtPopupAdorner),
            new FrameworkPropertyMetadata(
                (bool)false,
                FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 付箋リサイズ中
        /// </summary>
        internal static readonly DependencyProperty IsResizingProperty = DependencyProperty.Register(
            "IsResizing",
            typeof(bool),
            typeof(CDtPopupAdorner),
            new FrameworkPropertyMetadata(
                (bool)false,
                FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 付箋接続用線X座標
        /// </summary>
        internal static readonly DependencyProperty PopupLinePathXProperty = DependencyProperty.Register(
            "PopupLinePathX",
            typeof(double),
            typeof(CDtPopupAdorner),
            new FrameworkPropertyMetadata(
                (double)0,
                FrameworkPropertyMetadataOptions.AffectsArrange));

        /// <summary>
        /// 付箋接続用線Y座標
        /// </summary>
        internal static readonly DependencyProperty PopupLinePathYProperty = DependencyProperty.Register(
            "PopupLinePathY",
            typeof(double),
            typeof(CDtPopupAdorner),
            new FrameworkPropertyMetadata(
                (double)0,
                FrameworkPropertyMetadataOptions.AffectsArrange));

        /// <summary>
        /// 付箋接続用線幅
        /// </summary>
        internal static readonly DependencyProperty PopupLinePathWidthProperty = DependencyProperty.Register(
            "PopupLinePathWidth",
            typeof(double),
            typeof(CDtPopupAdorner),
            new FrameworkPropertyMetadata(
                (double)0,
                FrameworkPropertyMetadataOptions.AffectsArrange));

        /// <summary>
        /// 付箋接続用線高さ
        /// </summary>
        internal static readonly DependencyProperty PopupLinePathHeightProperty = DependencyProperty.Register(
            "PopupLinePathHeight",
            typeof(double),
            typeof(CDtPopupAdorner),
            new FrameworkPropertyMetadata(
                (double)0,
                FrameworkPropertyMetadataOptions.AffectsArrange));

        /// <summary>
        /// 付箋接続用線サイズ
        /// </summary>
        internal static readonly DependencyProperty PopupLinePathGeometryProperty = DependencyProperty.Register(
            "PopupLinePathGeometry",
            typeof(Geometry),
            typeof(CDtPopupAdorner),
            new FrameworkPropertyMetadata(
                (Geometry)null,
                FrameworkPropertyMetadataOptions.SubPropertiesDoNotAffectRender));

        /// <summary>
        /// 付箋背景色
        /// </summary>
        public static readonly DependencyProperty PopupBackgroundColorProperty = DependencyProperty.Register(
            "PopupBackgroundColorProperty",
            typeof(SolidColorBrush),
            typeof(CDtPopupAdorner),
            new FrameworkPropertyMetadata(
                (SolidColorBrush)null,
                FrameworkPropertyMetadataOptions.AffectsArrange,
                new PropertyChangedCallback(onBackgroundColorChanged),
                new CoerceValueCallback(onBackgroundColorCoerceValue)));

        /// <summary>
        /// 文字列
        /// </summary>
        internal static readonly DependencyProperty ParagraphListProperty = DependencyProperty.Register(
            "ParagraphList",
            typeof(object),
            typeof(CDtPopupAdorner),
            new FrameworkPropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// 文字列
        /// </summary>
        internal static readonly DependencyProperty RichTextDrawDataProperty = DependencyProperty.Register(
            "RichTextDrawData",
            typeof(CDtRichTextDrawData),
            typeof(CDtPopupAdorner),
            new FrameworkPropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// 内部テキストボックス高さ
        /// </summary>
        internal static readonly DependencyProperty InnerTextBoxHeightProperty = DependencyProperty.Register(
            "InnerTextBoxHeight",
            typeof(double),
            typeof(CDtPopupAdorner),
            new FrameworkPropertyMetadata((double)0, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 内部テキストボックス幅
        /// </summary>
        internal static readonly DependencyProperty InnerTextBoxWidthProperty = DependencyProperty.Register(
            "InnerTextBoxWidth",
            typeof(double),
            typeof(CDtPopupAdorner),
            new FrameworkPropertyMetadata((double)0, FrameworkPropertyMetadataOptions.AffectsRender));

        #endregion

        /// <summary>
        /// Set once Terminate has run its body; a second Terminate call sees it and skips the
        /// unsubscription and m_popup.Terminate, so the note is torn down at most once.
        /// </summary>
        private bool m_terminated;
        /// <summary>
        /// The note control, added as the second visual child; every drag, resize, text, focus and
        /// mouse event this class forwards as a command comes from it, and Terminate detaches from
        /// it and terminates it.
        /// </summary>
        private CDtPopupCtrl m_popup;
        /// <summary>
        /// Snapshot brush taken from m_popup.GetVisual() when a move or resize begins; OnRender
        /// paints it only while IsMoving or IsResizing is true and the brush is non-null, and both
        /// completion handlers set it back to null.
        /// </summary>
        private VisualBrush m_previewVisual;
        /// <summary>
        /// Rectangle the snapshot is painted into, copied from PopupX, PopupY, PopupWidth and
        /// PopupHeight at drag start, so the ghost image stays where the note started while the
        /// note itself follows the pointer; Rect.Empty until a move or resize has begun.
        /// </summary>
        private Rect m_previewArea = Rect.Empty;
        /// <summary>
        /// Static because the static coercion callbacks log through it as well as the instance
        /// members; every instance shares the "ANO" logger.
        /// </summary>
        protected static CIwLogger s_logger = CIwLogManager.GetLogger("ANO");
        /// <summary>
        /// Annotation ID handed to InitializePopupAdorner; it reads as 0 until that call, and
        /// nothing else in this class assigns it.
        /// </summary>
        private uint _id;
        /// <summary>
        /// Corner being dragged in a resize, translated from the note's DtPopupResizeHandleType in
        /// popupResizingEventHandler and reset to None after the resize completes or is cancelled.
        /// </summary>
        private DtResizeHandleType _resizingHandleType;

        /// <summary>
        /// ビジュアル子要素コレクション
        /// </summary>
        protected VisualCollection m_visualChildren;

        /// <summary>
        /// 付箋ポップアップ線のパス
        /// </summary>
        private Path m_popupLinePath;

        #region プロパティ

        /// <summary>
        /// 付箋移動準備開始指示コマンド
        /// </summary>
        internal RoutedCommand MoveOrResizePreparingCommand { get; set; }

        /// <summary>
        /// 付箋移動開始指示コマンド
        /// </summary>
        internal RoutedCommand MoveStartedCommand { get; set; }

        /// <summary>
        /// 付箋移動中指示コマンド
        /// </summary>
        internal RoutedCommand MovingCommand { get; set; }

        /// <summary>
        /// 付箋移動完了指示コマンド
        /// </summary>
        internal RoutedCommand MoveCompletedCommand { get; set; }

        /// <summary>
        /// 付箋移動キャンセル指示コマンド
        /// </summary>
        internal RoutedCommand MoveCancelCommand { get; set; }

        /// <summary>
        /// 付箋リサイズ開始指示コマンド
        /// </summary>
        internal RoutedCommand ResizeStartedCommand { get; set; }

        /// <summary>
        /// 付箋リサイズ中指示コマンド
        /// </summary>
        internal RoutedCommand ResizingCommand { get; set; }

        /// <summary>
        /// 付箋リサイズ完了指示コマンド
        /// </summary>
        internal RoutedCommand ResizeCompletedCommand { get; set; }

        /// <summary>
        /// 付箋リサイズキャンセル指示コマンド
        /// </summary>
        internal RoutedCommand ResizeCancelCommand { get; set; }

        /// <summary>
        /// ポップアップ非表示指示コマンド
        /// </summary>
        internal RoutedCommand HideCommand { get; set; }

        /// <summary>
        /// テキスト編集開始指示コマンド
        /// </summary>
        internal ICommand TextEditStartedCommand { get; set; }

        /// <summary>
        /// テキスト編集確定指示コマンド
        /// </summary>
        internal RoutedCommand FixPopupTextCommand { get; set; }

        /// <summary>
        /// Executed by ExecuteTextEditFixCommand with a CDtTextEditCompletedCommandData; while it
        /// is null that method does nothing at all, not even clearing the note's text-editing flag.
        /// </summary>
        internal RoutedCommand TextEditCompletedCommand { get; set; }

        /// <summary>
        /// Executed with a null parameter when text, selection, document font or paragraph
        /// alignment changes during editing, under the conditions each of those handlers checks.
        /// </summary>
        internal ICommand SelectionTextPropertyChangedCommand { get; set; }

        /// <summary>
        /// Receives the EventArgs of the note's font property change request unchanged as its
        /// parameter.
        /// </summary>
        internal ICommand TextFontPropertyChangeCommand { get; set; }

        /// <summary>
        /// Executed with a null parameter each time the note raises
        /// PopupTextOperationPropertyChanged.
        /// </summary>
        internal ICommand EnableFunctionFontSettingCommnad { get; set; }

        /// <summary>
        /// 付箋ポップアップ線連結指示用オーダー
        /// </summary>
        internal RoutedCommand PopupLinePathConnectCommand { get; set; }

        /// <summary>
        /// 付箋ポップアップ線切断指示用オーダー
        /// </summary>
        internal RoutedCommand PopupLinePathDisconnectCommand { get; set; }

        /// <summary>
        /// Executed with this adorner as target when the Unloaded event fires; Terminate removes
        /// that subscription, so after Terminate it is no longer run.
        /// </summary>
        internal RoutedCommand UnloadedCommand { get; set; }

        /// <summary>
        /// アノテーションID
        /// </summary>
        internal uint ID
        {
            // Backed by _id, which only InitializePopupAdorner assigns.
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// リサイズハンドル種別
        /// </summary>
        internal DtResizeHandleType ResizingHandleType
        {
            // None outside a resize; during one it holds the corner last reported by the note, so
            // resize commands executed with this adorner as target can read it.
            get
            {
                return _resizingHandleType;
            }
        }

        /// <summary>
        /// 付箋位置X座標
        /// </summary>
        internal double PopupX
        {
            // Returns the coerced value, not the raw one: onPositionCoerceValue multiplies the
            // bound PopupViewX by ViewRatio, so a source value of 120 with ViewRatio 1.5 reads
            // back as 180.
            get
            {
                return (double)GetValue(PopupXProperty);
            }

            set
            {
                SetValue(PopupXProperty, value);
            }
        }

        /// <summary>
        /// 付箋位置Y座標
        /// </summary>
        internal double PopupY
        {
            // Coerced like PopupX, so the value read here is the source's PopupViewY multiplied by
            // ViewRatio as it was at the last coercion.
            get
            {
                return (double)GetValue(PopupYProperty);
            }

            set
            {
                SetValue(PopupYProperty, value);
            }
        }

        /// <summary>
        /// 付箋幅
        /// </summary>
        internal double PopupWidth
        {
            // Unlike PopupX and PopupY this property has no coercion callback, so the width bound
            // from the source is used as it is, and ArrangeOverride passes it straight into the
            // note's arrange rectangle.
            get
            {
                return (double)GetValue(PopupWidthProperty);
            }

            set
            {
                SetValue(PopupWidthProperty, value);
            }
        }

        /// <summary>
        /// 付箋高さ
        /// </summary>
        internal double PopupHeight
        {
            // Uncoerced like PopupWidth; it gives the height of the note's arrange rectangle and
            // of the snapshot area captured at drag start.
            get
            {
                return (double)GetValue(PopupHeightProperty);
            }

            set
            {
                SetValue(PopupHeightProperty, value);
            }
        }

        /// <summary>
        /// 拡大率
        /// </summary>
        internal double ViewRatio
        {
            // Plain CLR property, so changing it raises no notification and does not re-coerce
            // PopupX or PopupY; UpdateProperty re-reads the position bindings, which runs coercion
            // again with the current ratio. Its default of 0 makes every coerced position 0 until
            // it is set.
            get;
            set;
        }

        /// <summary>
        /// 付箋移動中か？
        /// </summary>
        internal bool IsMoving
        {
            // Bound one way from the source's IsPopupMoving; because the property affects render,
            // each change reruns OnRender, which starts or stops painting the snapshot. While true
            // it also blocks hide requests and line reconnection.
            get
            {
                return (bool)GetValue(IsMovingProperty);
            }

            set
            {
                SetValue(IsMovingProperty, value);
            }
        }

        /// <summary>
        /// 付箋リサイズ中か？
        /// </summary>
        internal bool IsResizing
        {
            // Bound from IsPopupResizing and used like IsMoving: each change reruns OnRender, and
            // while true hiding and line reconnection are suppressed.
            get
            {
                return (bool)GetValue(IsResizingProperty);
            }

            set
            {
                SetValue(IsResizingProperty, value);
            }
        }

        /// <summary>
        /// 編集ステータスフラグ
        /// （編集開始時）false（編集変更時）true
        /// </summary>
        internal bool IsTextEdited
        {
            // Set true when the text box can undo after a change, on a document font change during
            // editing, and by the undo handler; set false when the text box has nothing left to
            // undo. Its value is copied into the completion data when editing is fixed.
            get;
            set;
        }

        /// <summary>
        /// Text編集中か
        /// </summary>
        internal bool IsTextEditing
        {
            // Read from the note on every access, so it reflects the note's own flag, which
            // ExecuteTextEditFixCommand clears and the IsEditing binding pushes to the source.
            get
            {
                return m_popup.IsTextEditing;
            }
        }

        /// <summary>
        /// 付箋接続線X座標
        /// </summary>
        internal double PopupLinePathX
        {
            // Bound one way from the source and used as the left edge when ArrangeOverride places
            // the connector line.
            get
            {
                return (double)GetValue(PopupLinePathXProperty);
            }

            set
            {
                SetValue(PopupLinePathXProperty, value);
            }
        }

        /// <summary>
        /// 付箋接続線Y座標
        /// </summary>
        internal double PopupLinePathY
        {
            // Top edge of the connector line's arrange rectangle, bound one way from the source.
            get
            {
                return (double)GetValue(PopupLinePathYProperty);
            }

            set
            {
                SetValue(PopupLinePathYProperty, value);
            }
        }

        /// <summary>
        /// 付箋接続線の幅
        /// </summary>
        internal double PopupLinePathWidth
        {
            // Relayed by binding to the Path's Width, which ArrangeOverride then uses as the
            // line's arrange width.
            get
            {
                return (double)GetValue(PopupLinePathWidthProperty);
            }

            set
            {
                SetValue(PopupLinePathWidthProperty, value);
            }
        }

        /// <summary>
        /// 付箋接続線の高さ
        /// </summary>
        internal double PopupLinePathHeight
        {
            // Relayed by binding to the Path's Height, the line's arrange height.
            get
            {
                return (double)GetValue(PopupLinePathHeightProperty);
            }

            set
            {
                SetValue(PopupLinePathHeightProperty, value);
            }
        }

        /// <summary>
        /// 付箋接続線のサイズ
        /// </summary>
        internal Geometry PopupLinePathGeometry
        {
            // Copied into the Path's Data during arrange; while it is null the connector line is
            // neither given data nor arranged.
            get
            {
                return (Geometry)GetValue(PopupLinePathGeometryProperty);
            }

            set
            {
                SetValue(PopupLinePathGeometryProperty, value);
            }
        }

        /// <summary>
        /// 付箋背景色
        /// </summary>
        public SolidColorBrush PopupBackgroundColor
        {
            // Holds the coerced brush, a lightened copy of the source's FillColor; the note's
            // background and the connector's fill bind to it by its registered name
            // "PopupBackgroundColorProperty".
            get
            {
                return (SolidColorBrush)GetValue(PopupBackgroundColorProperty);
            }

            set
            {
                SetValue(PopupBackgroundColorProperty, value);
            }
        }

        /// <summary>
        /// Relay between two bindings: it exchanges values both ways with the source's
        /// PopupParagraph through CDtParagraphConverter and both ways with the note's
        /// ParagraphListProperty, so edits in the note reach the source and source changes reach
        /// the note.
        /// </summary>
        internal object ParagraphList
        {
            get
            {
                return GetValue(ParagraphListProperty);
            }

            set
            {
                SetValue(ParagraphListProperty, value);
            }
        }

        /// <summary>
        /// Filled by the note through a one-way-to-source binding and passed on the same way to the
        /// source's PopupRichTextDrawData; the as-cast yields null for a stored value of any other
        /// type.
        /// </summary>
        internal CDtRichTextDrawData RichTextDrawData
        {
            get
            {
                return GetValue(RichTextDrawDataProperty) as CDtRichTextDrawData;
            }

            set
            {
                SetValue(RichTextDrawDataProperty, value);
            }
        }

        /// <summary>
        /// 内部テキストボックス高さ
        /// </summary>
        internal double InnerTextBoxHeight
        {
            // Carries the note's inner text box height: the note writes it here, and this property
            // writes it on to the source's PopupInnerTextHeight.
            get
            {
                return (double)GetValue(InnerTextBoxHeightProperty);
            }

            set
            {
                SetValue(InnerTextBoxHeightProperty, value);
            }
        }

        /// <summary>
        /// 内部テキストボックス幅
        /// </summary>
        internal double InnerTextBoxWidth
        {
            // Same relay as InnerTextBoxHeight, ending at the source's PopupInnerTextWidth.
            get
            {
                return (double)GetValue(InnerTextBoxWidthProperty);
            }

            set
            {
                SetValue(InnerTextBoxWidthProperty, value);
            }
        }

        /// <summary>
        /// ビジュアル子要素の個数
        /// </summary>
        protected override int VisualChildrenCount
        {
            // Two after construction: the connector line at index 0 and the note at index 1, the
            // later one rendered on top.
            get { return m_visualChildren.Count; }
        }

        #endregion

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="i_adornedElement">アドーンエレメント</param>
        /// <param name="i_isFocused">編集対象かのフラグ</param>
        /// <param name="i_clipboardData">クリップボードデータ</param>
        internal CDtPopupAdorner(UIElement i_adornedElement, bool i_isFocused, CDtClipboardData i_clipboardData)
            : base(i_adornedElement)
        {
            // The try/finally only brackets construction with start and end log entries; any
            // exception still reaches the caller.
            try
            {
                s_logger.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name, 
                    "Argument = {0}", 
                    new object[] { i_adornedElement });

                // Passing this makes the adorner the visual parent of every element added to the
                // collection, which GetVisualChild and VisualChildrenCount then expose to WPF.
                m_visualChildren = new VisualCollection(this);

                // 付箋ポップアップ線の作成
                m_popupLinePath = new Path();
                // FindResource throws if the key cannot be resolved, and the as-cast leaves Style
                // null when the resource is not a Style.
                m_popupLinePath.Style = 
                    FindResource("TextNote_Connect_PathStyle") as Style;
                // Half opacity for the connector line, so content under it stays partly visible.
                m_popupLinePath.Opacity = DEFAULT_POPUP_LINE_OPACITY;
                // Added first so it is child 0 and renders beneath the note.
                m_visualChildren.Add(m_popupLinePath);

                // 付箋を作成
                m_popup = new CDtPopupCtrl(
                    i_isFocused, i_clipboardData);

                // Added second so the note renders above the connector line.
                m_visualChildren.Add(m_popup);

                // 付箋移動開始イベント
                m_popup.MoveStartedEvent +=
                    new DragStartedEventHandler(popupMoveStartedEventHandler);

                // 付箋移動中イベント
                m_popup.MovingEvent +=
                    new DragDeltaEventHandler(popupMovingEventHandler);

                // 付箋移動完了イベント
               m_popup.MoveCompletedEvent +=
                    new DragCompletedEventHandler(popupMoveCompletedEventHandler);

                // 付箋リサイズ開始イベント
                m_popup.ResizeStartedEvent +=
                    new DragStartedEventHandler(popupResizeStartedEventHandler);

                // 付箋リサイズ中イベント
                m_popup.ResizingEvent +=
                    new EventHandler<CDtPopupResizeEventArgs>(popupResizingEventHandler);

                // 付箋リサイズ完了イベント
                m_popup.ResizeCompletedEvent +=
                    new DragCompletedEventHandler(popupResizeCompletedEventHandler);

                // 付箋非表示リクエストイベント
                m_popup.PopupHideEvent +=
                    new EventHandler(popupHideEventHandler);

                // マウスポインタ直系検出イベント
                m_popup.PopupMouseEnterEvent += 
                    new MouseEventHandler(popupMouseEnterEventHandler);

                // マウスポインタ直系非検出イベント
                m_popup.PopupMouseLeaveEvent += 
                    new MouseEventHandler(popupMouseLeaveEventHandler);

                // テキスト編集開始要求イベント
                m_popup.PopupTextEditStartedEvent +=
                    new EventHandler(popupTextEditStartedEventHandler);

                // テキストフォーカス消失イベント
                m_popup.PopupLostFocusEvent +=
                    new RoutedEventHandler(popupLostFocusEventHandler);

                // テキスト変更イベント
                m_popup.PopupTextChangedEvent +=
                    new TextChangedEventHandler(popupTextChangedEventHandler);

                // 選択範囲変更イベント
                m_popup.PopupSelectionChangedEvent +=
                    new RoutedEventHandler(popupTextSelectionChangedEventHandler);

                // Pointer movement over the note reconnects the connector line when no move or
                // resize is running; see popupMouseMoveEventHandler.
                m_popup.PopupMouseMoveEvent +=
                    new MouseEventHandler(popupMouseMoveEventHandler);

                // ドキュメントフォントプロパティ変更指示イベント
                m_popup.PopupTextFontPropertyChangeRequest +=
                    new EventHandler(popupTextSelectionFontPropertyChangeRequestEventHandler);

                // ToolBoxのフォント設定が可能となったことのイベント
                m_popup.PopupTextOperationPropertyChanged +=
                    new EventHandler(popupTextOperationPropertyChangedEventHandler);

                // テキストフォントプロパティ変更通知イベント
                m_popup.PopupTextDocumentFontPropertyChanged +=
                    new EventHandler(popupTextDocumentFontPropertyChangedEventHandler);

                // Selection property changes arrive with the changed property name;
                // popupTextPropertyChangedEventHandler reacts only to SelectionAlignment.
                m_popup.PopupTextSelectionTextPropertyChanged +=
                    new EventHandler<CDtRichTextFontPropertyChangedEventArgs>(popupTextPropertyChangedEventHandler);
                
                // Adornerの削除通知
                Unloaded +=
                    new RoutedEventHandler(unloadedEventHandler);
            }
            finally
            {

                // Runs whether or not construction threw, so the start entry is always paired with
                // an end entry.
                s_logger.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    string.Empty,
                    null);
            }
        }

        /// <summary>
        /// 破棄
        /// </summary>
        public void Terminate()
        {
            // Detaches what the constructor subscribed and terminates the note; guarded by
            // m_terminated so repeated calls do the work once.
            try
            {
                // Logs under a fixed method name rather than the reflection lookup the other
                // members use.
                s_logger.LogFunctionStart(GetType().Name + ".Terminate", null);

                // 未破棄
                if (!m_terminated)
                {
                    // Removing with a newly created delegate works because delegates compare equal
                    // when their target and method match, so this removes the constructor's
                    // subscription.
                    Unloaded -= 
                        new RoutedEventHandler(unloadedEventHandler);

                    // The null check lets Terminate proceed without a note; the terminated flag is
                    // still set below either way.
                    if (null != m_popup)
                    {
                        // 付箋移動開始イベント
                        m_popup.MoveStartedEvent -=
                            new DragStartedEventHandler(popupMoveStartedEventHandler);
    
                        // 付箋移動中イベント
                        m_popup.MovingEvent -=
                            new DragDeltaEventHandler(popupMovingEventHandler);

                        // 付箋移動完了イベント
                       m_popup.MoveCompletedEvent -=
                            new DragCompletedEventHandler(popupMoveCompletedEventHandler);

                        // 付箋リサイズ開始イベント
                        m_popup.ResizeStartedEvent -=
                            new DragStartedEventHandler(popupResizeStartedEventHandler);

                        // 付箋リサイズ中イベント
                        m_popup.ResizingEvent -=
                            new EventHandler<CDtPopupResizeEventArgs>(popupResizingEventHandler);

                        // 付箋リサイズ完了イベント
                        m_popup.ResizeCompletedEvent -=
                            new DragCompletedEventHandler(popupResizeCompletedEventHandler);

                        // 付箋非表示リクエストイベント
                        m_popup.PopupHideEvent -=
                            new EventHandler(popupHideEventHandler);

                        // Mouse enter handler removed to match the constructor's subscription.
                        m_popup.PopupMouseEnterEvent -=
                            new MouseEventHandler(popupMouseEnterEventHandler);

                        // Mouse leave handler removed, so leaving the note no longer disconnects
                        // the line.
                        m_popup.PopupMouseLeaveEvent -=
                            new MouseEventHandler(popupMouseLeaveEventHandler);

                        // テキスト編集開始要求イベント
                        m_popup.PopupTextEditStartedEvent -=
                            new EventHandler(popupTextEditStartedEventHandler);

                        // テキストフォーカス消失イベント
                        m_popup.PopupLostFocusEvent -=
                            new RoutedEventHandler(popupLostFocusEventHandler);

                        // テキスト変更イベント
                        m_popup.PopupTextChangedEvent -=
                            new TextChangedEventHandler(popupTextChangedEventHandler);

                        // 選択範囲変更イベント
                        m_popup.PopupSelectionChangedEvent -=
                            new RoutedEventHandler(popupTextSelectionChangedEventHandler);

                        // Mouse move handler removed, so note movement can no longer reconnect the
                        // line.
                        m_popup.PopupMouseMoveEvent -=
                            new MouseEventHandler(popupMouseMoveEventHandler);

                        // ドキュメントフォントプロパティ変更指示イベント
                        m_popup.PopupTextFontPropertyChangeRequest -=
                            new EventHandler(popupTextSelectionFontPropertyChangeRequestEventHandler);

                        // ToolBoxのフォント設定が可能となったことのイベント
                        m_popup.PopupTextOperationPropertyChanged -=
                            new EventHandler(popupTextOperationPropertyChangedEventHandler);

                        // テキストフォントプロパティ変更通知イベント
                        m_popup.PopupTextDocumentFontPropertyChanged -=
                            new EventHandler(popupTextDocumentFontPropertyChangedEventHandler);

                        // Selection property handler removed, ending forwarding of alignment
                        // changes.
                        m_popup.PopupTextSelectionTextPropertyChanged -=
                            new EventHandler<CDtRichTextFontPropertyChangedEventArgs>(popupTextPropertyChangedEventHandler);

                        // 付箋ポップアップ全体を解放
                        m_popup.Terminate();
                    }

                    // Set after the unsubscription so that a later Terminate call skips all of it.
                    m_terminated = true;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + ".Terminate", null);
            }
        }

        /// <summary>
        /// Adornerの描画と親要素の描画を一致させるために使用
        /// </summary>
        public override GeneralTransform GetDesiredTransform(
            GeneralTransform transform)
        {
            // Stays null if an exception occurs before it is assigned; the finally block logs
            // whatever it holds.
            TranslateTransform ret = null;

            try
            {
                s_logger.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}",
                    new object[] { transform });

                // WPF passes the transform that would apply to the adorner; only its matrix
                // offsets are used below.
                MatrixTransform matrixTransform = transform as MatrixTransform;

                // Keeps only the translation, dropping scale and rotation, so the note follows the
                // adorned element's position without being stretched; positions are scaled
                // separately through ViewRatio. Example: a matrix with M11 = 2 and OffsetX = 40
                // yields a plain translate of 40.
                ret = new TranslateTransform(
                    matrixTransform.Matrix.OffsetX,
                    matrixTransform.Matrix.OffsetY);
            }
            finally
            {
                s_logger.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}",
                    new object[] { ret });
            }

            // Returned after the end log entry has recorded it.
            return ret;
        }

        /// <summary>
        /// デバッグ用文字列
        /// </summary>
        /// <returns>文字列情報</returns>
        public override string ToString()
        {
            // Formats the state for logging in the current culture; IsTextEditing is read through
            // m_popup.
            return string.Format(
                CultureInfo.CurrentCulture,
                "Base: {0} ID: {1} IsMoving: {2} IsResizing: {3} " +
                "PopupHeight {4} PopupWidth: {5} PopupX: {6} PopupY: {7} " +
                "PopupLinePathGeometry: {8} PopupLinePathHeight: {9} " +
                "PopupLinePathWidth; {10} PopupLinePathX: {11} " +
                "PopupLinePathY: {12} ResizingHandleType: {13} " +
                "ViewRatio: {14} IsTextEditing: {15}",
                base.ToString(),
                ID,
                IsMoving,
                IsResizing,
                PopupHeight,
                PopupWidth,
                PopupX,
                PopupY,
                PopupLinePathGeometry,
                PopupLinePathHeight,
                PopupLinePathWidth,
                PopupLinePathX,
                PopupLinePathY,
                ResizingHandleType,
                ViewRatio,
                IsTextEditing);
        }

        /// <summary>
        /// ポップアップ表示に必要な追加値の初期化処理
        /// </summary>
        /// <param name="i_annotationID">アノテーションID</param>
        /// <param name="i_bindingSource">バインドするオブジェクト</param>
        /// <param name="i_iconSource">アイコン画像</param>
        internal void InitializePopupAdorner(
            uint i_annotationID,
            object i_bindingSource,
            ImageSource i_iconSource)
        {
            // Sets the ID, icon and data context, then creates all bindings and command bindings;
            // UpdateProperty relies on the position bindings made here.
            try
            {
                // Logs the ID, binding source and icon passed in.
                s_logger.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}, {2}",
                    new object[] { i_annotationID, i_bindingSource, i_iconSource });

                // Stored for the ID property and ToString.
                _id = i_annotationID;

                // アイコン画像
                m_popup.IconSource = i_iconSource;

                // データバインド初期化
                DataContext = i_bindingSource;

                // Binds the adorner's own dependency properties to the source: positions, sizes,
                // colour, flags and line values one way, paragraphs both ways, draw data and inner
                // text box sizes back to the source.
                CDtBindingSupporter.InitializeBinding(i_bindingSource, this);
                // Binds the note: author, date, size and read-only flag from the source, editing
                // and emptiness flags back to the source, and text data, inner sizes and
                // background through this adorner.
                CDtBindingSupporter.InitializePopupBinding(i_bindingSource, this, m_popup);
                // Ties the connector Path's fill, width and height to this adorner's properties,
                // which were bound to the source one step earlier.
                CDtBindingSupporter.InitializePopupLinePathBinding(this, m_popupLinePath);

                // The Delete binding goes on the note's text box rather than on the adorner, so
                // the Delete handlers receive that text box as sender.
                FrameworkElement textBox = m_popup.GetTextBoxControlElement();
                // Routes ApplicationCommands.Delete on the text box to
                // deleteInnerTextBoxTextExecute, gated by canDeleteInnerTextBoxTextExecute.
                CDtBindingSupporter.InitializeCommandBinding(ApplicationCommands.Delete, deleteInnerTextBoxTextExecute, canDeleteInnerTextBoxTextExecute, textBox);
                // Routes ApplicationCommands.Undo reaching the adorner to undoAdornerExecute,
                // enabled only while the note is editing and has something to undo.
                CDtBindingSupporter.InitializeCommandBinding(ApplicationCommands.Undo, undoAdornerExecute, canUndoAdornerExecute, this);
            }
            finally
            {
                // End entry logged even when a binding step throws.
                s_logger.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    string.Empty,
                    null);
            }
        }

        /// <summary>
        /// ハンドル用のバインドを行う
        /// </summary>
        /// <param name="i_source">上位のプロパティ通知オブジェクト</param>
        internal void SetHandleBinding(object i_source)
        {
            try
            {
                // Logs through CDtDefines.LOGGER rather than s_logger.
                CDtDefines.LOGGER.LogFunctionStart("CDtPopupAdorner.SetHandleBinding", "Argument1 = {0}", i_source);

                // A null source leaves the thumbs' hit-testing unbound.
                if (null != i_source)
                {
                    // Binds IsHitTestVisible of the move thumb and all four resize handles to the
                    // source's IsHitTestVisible.
                    CDtBindingSupporter.SetHandleBinding(i_source, m_popup);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPopupAdorner.SetHandleBinding");
            }
        }

        /// <summary>
        /// 依存プロパティを即時更新する
        /// </summary>
        internal void UpdateProperty()
        {
            try
            {
                // Logged with no arguments.
                s_logger.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    string.Empty,
                    null);

                // GetBindingExpression returns null when no binding is set, so this method needs
                // InitializePopupAdorner to have bound PopupX and PopupY first.
                BindingExpression positionBindingX = GetBindingExpression(PopupXProperty);
                BindingExpression positionBindingY = GetBindingExpression(PopupYProperty);

                // Pulls PopupViewX from the source again; the value passes through
                // onPositionCoerceValue, so a changed ViewRatio takes effect. Example: a source
                // value of 50, with the ratio changed from 1 to 2, becomes 100.
                positionBindingX.UpdateTarget();
                // Same refresh for PopupViewY.
                positionBindingY.UpdateTarget();
            }
            finally
            {
                s_logger.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    string.Empty,
                    null);
            }
        }

        /// <summary>
        /// 内部テキストボックスを取得する
        /// </summary>
        internal FrameworkElement GetInnerTextBox()
        {
            try
            {
                // Logged with no arguments.
                s_logger.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    string.Empty,
                    null);

                // The value is returned after the finally block has logged the end entry.
                return m_popup.GetTextBoxControlElement();
            }
            finally
            {
                s_logger.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    string.Empty,
                    null);
            }
        }

        /// <summary>
        /// 移動開始時にマウスキャプチャー処理を行う
        /// </summary>
        internal void SetMouseCapture()
        {
            // Captures the mouse on the move thumb, so mouse input keeps going to it even when the
            // pointer leaves it; nothing happens without a note or a move thumb.
            try
            {
                // Logged with no arguments.
                s_logger.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    string.Empty,
                    null);

                // 未破棄
                if ((null != m_popup) && (null != m_popup.MoveThumb))
                    m_popup.MoveThumb.CaptureMouse();
            }
            finally
            {
                s_logger.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    string.Empty,
                    null);
            }
        }

        /// <summary>
        /// リサイズ開始時にマウスキャプチャー処理を行う
        /// </summary>
        /// <parm name="i_handleType">リサイズハンドル種別</parm>
        internal void SetMouseCapture(DtResizeHandleType i_handleType)
        {
            // Picks the resize handle matching i_handleType and captures the mouse on it; None or
            // any other value captures nothing.
            try
            {
                // Logs the requested handle type.
                s_logger.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}",
                    new object[] { i_handleType });

                // 未破棄
                if (null != m_popup)
                {
                    // リサイズハンドル種別によって場合分け
                    switch (i_handleType)
                    {
                        // 左上のハンドル
                        case DtResizeHandleType.LeftTop:
                            {
                                // Each handle is checked for null before capture, so a missing
                                // handle is skipped silently.
                                if (null != m_popup.LeftTopResizeHandle)
                                    m_popup.LeftTopResizeHandle.CaptureMouse();

                                break;
                            }

                        // 右上のハンドル
                        case DtResizeHandleType.RightTop:
                            {
                                // Top-right handle, captured only when present.
                                if (null != m_popup.RightTopResizeHandle)
                                    m_popup.RightTopResizeHandle.CaptureMouse();

                                break;
                            }

                        // 右下のハンドル
                        case DtResizeHandleType.RightBottom:
                            {
                                // Bottom-right handle, captured only when present.
                                if (null != m_popup.RightBottomResizeHandle)
                                    m_popup.RightBottomResizeHandle.CaptureMouse();

                                break;
                            }

                        // 左下のハンドル
                        case DtResizeHandleType.LeftBottom:
                            {
                                // Bottom-left handle, captured only when present.
                                if (null != m_popup.LeftBottomResizeHandle)
                                    m_popup.LeftBottomResizeHandle.CaptureMouse();

                                break;
                            }
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    string.Empty,
                    null);
            }
        }

        /// <summary>
        /// Adds a CommandBinding so that the given routed command, executed on this adorner or an
        /// element inside it, runs TextEditFixCmdExecuted, and keeps the command in
        /// FixPopupTextCommand. A null command changes nothing; calling again adds another binding.
        /// </summary>
        internal void InitializeTextEditFixCommand(RoutedCommand io_fixCommand)
        {
            try
            {
                // Logs the command passed in.
                s_logger.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}",
                    new object[] { io_fixCommand });

                if (null != io_fixCommand)
                {
                    // Only an Executed handler is given, so the binding has no CanExecute handler.
                    CommandBinding commandBinding =
                        new CommandBinding(io_fixCommand, TextEditFixCmdExecuted);

                    // Held in this adorner's CommandBindings, so the command reaches the handler
                    // when it routes up through the adorner.
                    CommandBindings.Add(commandBinding);

                    // Stored after the binding is added, so the property is set only for a
                    // non-null command.
                    FixPopupTextCommand = io_fixCommand;
                }
            }
            finally
            {
                // Logs the same command as the result.
                s_logger.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    new object[] { io_fixCommand });
            }
        }

        /// <summary>
        /// Visual Tree から指定されたインデックス位置の子の要素を返します。
        /// </summary>
        /// <param name="index">子の要素を識別するインデックス</param>
        protected override Visual GetVisualChild(int index)
        {
            // Index 0 is the connector line and 1 the note, matching the order in which the
            // constructor added them.
            return m_visualChildren[index];
        }

        /// <summary>
        /// 子の Visual object を配置し、使用するサイズを返します
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Positions both children from bound properties; finalSize is not used for placement.
            try
            {
                // Uses the local-function log calls, as the other layout, render and handler
                // members do.
                s_logger.LogLocalFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}",
                    new object[] { finalSize });

                // The note goes at the coerced PopupX and PopupY with the uncoerced width and
                // height; for PopupViewX 100, PopupViewY 40, ratio 2 and size 200 by 150 the
                // rectangle is (200, 80, 200, 150).
                m_popup.Arrange(new Rect(
                    PopupX,
                    PopupY,
                    PopupWidth,
                    PopupHeight));

                // Without geometry the line is not arranged here, so it keeps any earlier
                // arrangement and data.
                if (null != PopupLinePathGeometry)
                {
                    // Data is set here so the line draws the geometry present at arrange time.
                    m_popupLinePath.Data = PopupLinePathGeometry;

                    // Width and Height come from the Path itself, which receives them by binding
                    // from PopupLinePathWidth and PopupLinePathHeight.
                    m_popupLinePath.Arrange(new Rect(
                        PopupLinePathX,
                        PopupLinePathY,
                        m_popupLinePath.Width,
                        m_popupLinePath.Height));
                }
            }
            finally
            {
                // Logs finalSize as the return value.
                s_logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}",
                    new object[] { finalSize });
            }

            // Claims the full size offered, wherever the children were placed.
            return finalSize;
        }

        /// <summary>
        /// 親要素の描画メソッド
        /// </summary>
        /// <param name="drawingContext">描画コンテキスト</param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            // Draws only the drag preview; the note and the line draw themselves as children.
            try
            {
                // Logs the drawing context.
                s_logger.LogLocalFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}",
                    new object[] { drawingContext });

                // 移動・リサイズ中
                if ((IsMoving) || (IsResizing))
                {
                    // ブラシが指定されているとき
                    if (null != m_previewVisual)
                    {
                        // Fills m_previewArea with the snapshot brush and no outline, leaving a
                        // picture of the note at its starting rectangle while the half-transparent
                        // note moves.
                        drawingContext.DrawRectangle(
                            m_previewVisual,
                            null,
                            m_previewArea);
                    }
                }
            }
            finally
            {
                // End entry logged whether or not the preview was drawn.
                s_logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    string.Empty,
                    null);
            }
        }

        /// <summary>
        /// マウスポインタ押下を検出
        /// </summary>
        /// <param name="i_args">マウスイベントデータ</param>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs i_args)
        {
            // Turns a left press on one of the note's thumbs into MoveOrResizePreparingCommand
            // during the tunnelling preview phase, before the thumb's own bubbling mouse-down
            // handling.
            try
            {
                // The name comes from the declaring type, not from GetType as elsewhere.
                s_logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}",
                    new object[] { i_args });

                // マウスボタンが押下されているとき
                bool isContinue = false;

                // With no preparing command, every press falls through to the base class.
                if ((null != i_args) && (null != MoveOrResizePreparingCommand))
                {
                    // 使用イベントをジェネレートした対象が IInputElement を継承しているかをチェックし、
                    // Thumb から発生したイベントかをチェック
                    Thumb thumb = null;

                    // The original source is normally an element inside a thumb's template, so its
                    // TemplatedParent identifies the Thumb itself.
                    FrameworkElement frameworkElement =
                        i_args.OriginalSource as FrameworkElement;

                    if (null != frameworkElement)
                    {
                        // Null when the pressed element is not inside a Thumb template.
                        thumb = frameworkElement.TemplatedParent as Thumb;
                    }

                    if (null != thumb)
                    {
                        // Stays None unless the thumb is one of the four resize handles.
                        DtResizeHandleType handleType =
                            DtResizeHandleType.None;

                        // リサイズハンドルの場合は、リサイズコマンドのExecute
                        if (thumb == m_popup.LeftTopResizeHandle)
                        {
                            handleType = DtResizeHandleType.LeftTop;
                        }
                        else if (thumb == m_popup.RightTopResizeHandle)
                        {
                            handleType = DtResizeHandleType.RightTop;
                        }
                        else if (thumb == m_popup.RightBottomResizeHandle)
                        {
                            handleType = DtResizeHandleType.RightBottom;
                        }
                        else if (thumb == m_popup.LeftBottomResizeHandle)
                        {
                            handleType = DtResizeHandleType.LeftBottom;
                        }

                        // A handle match sends the handle type as the command parameter.
                        if (!handleType.Equals(DtResizeHandleType.None))
                        {
                            // This adorner is the command target.
                            MoveOrResizePreparingCommand.Execute(handleType, this);
                        }
                        else if (thumb == m_popup.MoveThumb)
                        {
                            // The move thumb sends this adorner's Type as the parameter; the two
                            // parameter kinds match the DtResizeHandleType-or-Type split that
                            // ExecuteTextEditFixCommand makes.
                            MoveOrResizePreparingCommand.Execute(GetType(), this);
                        }

                        // Any thumb press, even on a thumb that matched neither a handle nor the
                        // move thumb, skips the base call.
                        isContinue = true;
                    }
                }

                if (false == isContinue)
                {
                    // Only non-thumb presses, or every press while the preparing command is null,
                    // reach the base handler.
                    base.OnPreviewMouseLeftButtonDown(i_args);
                }
            }
            finally
            {
                // End entry logged even if a command threw.
                s_logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    string.Empty,
                    null);
            }
        }

        /// <summary>
        /// 編集確定漏れ対策コマンドを実行する
        /// </summary>
        /// <param name="i_paramerter">コマンドの引数</param>
        /// <param name="i_isUndo">Undo実行かのフラグ</param>
        protected void ExecuteTextEditFixCommand(object i_paramerter, bool i_isUndo)
        {
            // Builds the completion data in one of three shapes and executes
            // TextEditCompletedCommand. Examples: parameter DtResizeHandleType.LeftTop gives
            // (IsTextEdited, LeftTop); parameter typeof(CDtPopupAdorner) gives (IsTextEdited, that
            // Type); null gives (IsTextEdited, false, i_isUndo).
            try
            {
                // Logs the parameter and the undo flag.
                s_logger.LogLocalFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0},{1}",
                    new object[] { i_paramerter, i_isUndo });

                // Without a completion command nothing below runs, so the note keeps its editing
                // flag.
                if (TextEditCompletedCommand != null)
                {
                    // Always assigned by one of the three branches before use.
                    CDtTextEditCompletedCommandData textEditCompletedCommandData = null;

                    if (null != i_paramerter)
                    {
                        // The boxed parameter's runtime type must be exactly DtResizeHandleType
                        // for the resize form.
                        if (i_paramerter.GetType().Equals(typeof(DtResizeHandleType)))
                        {
                            textEditCompletedCommandData = new CDtTextEditCompletedCommandData(
                                IsTextEdited,
                                (DtResizeHandleType)i_paramerter);
                        }
                        else
                        {
                            // Any other non-null parameter is cast with as, so a value that is not
                            // a Type arrives as a null Type.
                            textEditCompletedCommandData = new CDtTextEditCompletedCommandData(
                                IsTextEdited,
                                i_paramerter as Type);
                        }
                    }
                    else
                    {
                        // The null-parameter form serves the lost-focus and undo paths; i_isUndo
                        // tells them apart.
                        textEditCompletedCommandData = new CDtTextEditCompletedCommandData(
                            IsTextEdited,
                            false,
                            i_isUndo);
                    }
                    
                    // The note's editing flag is cleared before the command runs, so the command,
                    // and the source through the IsEditing binding, see editing as finished.
                    if (null != m_popup)
                    {
                        m_popup.SetIsTextEditing(false);
                    }

                    // Executed with this adorner as the target.
                    TextEditCompletedCommand.Execute(textEditCompletedCommandData, this);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    string.Empty,
                    null);
            }
        }

        /// <summary>
        /// テキスト編集が確定漏れ対策ハンドラ
        /// </summary>
        /// <param name="i_sender">送信オブジェクト</param>
        /// <param name="io_args">ルーテッド・イベントデータ</param>
        protected virtual void TextEditFixCmdExecuted(object i_sender, ExecutedRoutedEventArgs io_args)
        {
            // Being virtual, a derived class can override how the fix command is handled; the base
            // passes the command parameter through with i_isUndo false.
            try
            {
                // Logs sender and event arguments.
                s_logger.LogLocalFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    new object[] { i_sender, io_args });

                // io_args.Parameter is what the caller of FixPopupTextCommand supplied.
                ExecuteTextEditFixCommand(io_args.Parameter, false);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    new object[] { io_args });
            }
        }

        /// <summary>
        /// Undo呼び出し主体ハンドラ(Ctrl+Z)
        /// </summary>
        private void undoAdornerExecute(object i_sender, ExecutedRoutedEventArgs i_args)
        {
            // イベントを非に設定
            i_args.Handled = false;

            // Undo処理可能のとき
            if ((null != m_popup) &&
                (IsTextEditing) &&
                m_popup.CanUndoNewestPopupCtrl())
            {
                // Undoes the latest change inside the note before the fix and the outer Undo run.
                m_popup.UndoNewestPopupCtrl();

                // ハンドラを一時解除して処理が終わったらもう一回設定
                try
                {
                    // The lost-focus handler is detached while the fix and the outer Undo run, so
                    // a focus loss they cause does not call ExecuteTextEditFixCommand a second
                    // time with i_isUndo false.
                    m_popup.PopupLostFocusEvent -=
                        new RoutedEventHandler(popupLostFocusEventHandler);

                    // Forced true so the completion data reports an edit, since the undo itself
                    // changed the text.
                    IsTextEdited = true;

                    // Null parameter with i_isUndo true produces the undo form of the completion
                    // data.
                    ExecuteTextEditFixCommand(null, true);
                    // Then forwards Undo to the adorned element, so its own undo handling runs
                    // after the note's.
                    ApplicationCommands.Undo.Execute(null, AdornedElement);
                }
                finally
                {
                    // Re-attached in finally so lost-focus handling resumes even if the fix or
                    // Undo throws.
                    m_popup.PopupLostFocusEvent +=
                        new RoutedEventHandler(popupLostFocusEventHandler);
                }
            }
        }

        /// <summary>
        /// Undo実行可能か？(Ctrl+Z)
        /// </summary>
        private void canUndoAdornerExecute(object i_sender, CanExecuteRoutedEventArgs i_args)
        {
            // Defaults to false, so Undo is disabled whenever the note is not editing or has
            // nothing to undo.
            bool canUndo = false;
            // Undo処理可能か
            if (IsTextEditing && m_popup.CanUndoNewestPopupCtrl())
            {
                canUndo = true;
            }

            // Written every time, so this handler always decides Undo's availability for the
            // adorner.
            i_args.CanExecute = canUndo;
        }

        /// <summary>
        /// 移動開始イベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信オブジェクト</param>
        /// <param name="io_args">ルーテッド・イベントデータ</param>
        private void popupMoveStartedEventHandler(object i_sender, DragStartedEventArgs io_args)
        {
            // Prepares the preview before MoveStartedCommand runs: the text box stops taking
            // focus, the note's visual is captured and its current rectangle saved.
            try
            {
                s_logger.LogLocalFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    new object[] { i_sender, io_args });

                // Without a start command none of the preparation happens, so no preview is
                // captured for this drag.
                if (MoveStartedCommand != null)
                {
                    // Non-focusable for the whole drag; popupMoveCompletedEventHandler restores it
                    // in a finally block.
                    m_popup.NoteTextBox.Focusable = false;

                    // Snapshot taken before the note is dimmed, since opacity is lowered only in
                    // the moving handler.
                    m_previewVisual = m_popup.GetVisual();

                    // Captured before the command executes, so the preview shows the rectangle as
                    // it was when the drag began.
                    m_previewArea = 
                        new Rect(
                            PopupX, 
                            PopupY,
                            PopupWidth,
                            PopupHeight);

                    // The drag event arguments are passed on unchanged.
                    MoveStartedCommand.Execute(io_args, this);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    new object[] { io_args });
            }
        }

        /// <summary>
        /// 移動中イベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信オブジェクト</param>
        /// <param name="io_args">ルーテッド・イベントデータ</param>
        private void popupMovingEventHandler(object i_sender, DragDeltaEventArgs io_args)
        {
            // Each drag step disconnects the line, dims the note and passes the step's offsets to
            // MovingCommand.
            try
            {
                s_logger.LogLocalFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    new object[] { i_sender, io_args });

                // Nothing, not even the line disconnect, happens while MovingCommand is null.
                if (MovingCommand != null)
                {
                    // ポップアップラインは切断
                    if (PopupLinePathDisconnectCommand != null)
                    {
                        // The sender is passed as the parameter.
                        PopupLinePathDisconnectCommand.Execute(i_sender, this);
                    }

                    // 逐次表示のための透明度を設定
                    m_popup.Opacity = 0.5;

                    // A fresh data object per step, holding the horizontal and vertical change
                    // reported by the drag event.
                    CDtMoveChangeData moveData = new CDtMoveChangeData();

                    moveData.HorizontalChange = io_args.HorizontalChange;
                    moveData.VerticalChange = io_args.VerticalChange;

                    // This adorner is the target; the position change itself comes back through
                    // the bound PopupViewX and PopupViewY.
                    MovingCommand.Execute(moveData, this);

                    // Asks the enclosing scrollable parent to reveal the note at its new place.
                    m_popup.BringIntoView();
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    new object[] { io_args });
            }
        }

        /// <summary>
        /// 移動完了イベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信オブジェクト</param>
        /// <param name="io_args">ルーテッド・イベントデータ</param>
        private void popupMoveCompletedEventHandler(object i_sender, DragCompletedEventArgs io_args)
        {
            // Ends a move: clears the preview, restores full opacity, then runs MoveCancelCommand
            // or MoveCompletedCommand depending on whether the drag was cancelled.
            try
            {
                s_logger.LogLocalFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    new object[] { i_sender, io_args });

                // Clearing the brush and area here stops OnRender from drawing the ghost once the
                // moving flag is reset.
                m_previewVisual = null;
                m_previewArea = Rect.Empty;

                // 透明度を戻す
                m_popup.Opacity = 1.0;

                // Cancelled drags go to the cancel command only; completed ones to the completed
                // command only.
                if (io_args.Canceled)
                {
                    if (MoveCancelCommand != null)
                    {
                        MoveCancelCommand.Execute(io_args, this);

                        // After a cancel the note is scrolled into view at its restored place, but
                        // only when MoveCancelCommand is set.
                        m_popup.BringIntoView();
                    }
                }
                else
                {
                    if (MoveCompletedCommand != null)
                    {
                        // Completed moves are not scrolled into view here.
                        MoveCompletedCommand.Execute(io_args, this);
                    }
                }
            }
            finally
            {
                // In finally so the text box becomes focusable again even if a command throws.
                m_popup.NoteTextBox.Focusable = true;

                s_logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    new object[] { io_args });
            }
        }

        /// <summary>
        /// リサイズ開始イベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信オブジェクト</param>
        /// <param name="io_args">ルーテッド・イベントデータ</param>
        private void popupResizeStartedEventHandler(object i_sender, DragStartedEventArgs io_args)
        {
            // Same preparation as a move start, followed by ResizeStartedCommand.
            try
            {
                s_logger.LogLocalFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    new object[] { i_sender, io_args });

                if (ResizeStartedCommand != null)
                {
                    // Restored in popupResizeCompletedEventHandler's finally block.
                    m_popup.NoteTextBox.Focusable = false;

                    m_previewVisual = m_popup.GetVisual();

                    // The start rectangle for the preview, taken before the resize changes the
                    // bound size.
                    m_previewArea =
                        new Rect(
                            PopupX,
                            PopupY,
                            PopupWidth,
                            PopupHeight);

                    // Drag arguments passed on unchanged.
                    ResizeStartedCommand.Execute(io_args, this);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    new object[] { io_args });
            }
        }

        /// <summary>
        /// リサイズ中イベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信オブジェクト</param>
        /// <param name="io_args">ルーテッド・イベントデータ</param>
        private void popupResizingEventHandler(object i_sender, CDtPopupResizeEventArgs io_args)
        {
            // Records the corner, then, if ResizingCommand is set, disconnects the line, dims the
            // note and sends the offsets together with the corner.
            try
            {
                s_logger.LogLocalFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    new object[] { i_sender, io_args });

                // リサイズハンドル種別変換
                switch (io_args.ResizeHandleType)
                {
                    // 左上のハンドル
                    case DtPopupResizeHandleType.LeftTop:
                        {
                            // Values not listed in the switch leave _resizingHandleType as it was.
                            _resizingHandleType = DtResizeHandleType.LeftTop;

                            break;
                        }

                    // 左下のハンドル
                    case DtPopupResizeHandleType.LeftBottom:
                        {
                            _resizingHandleType = DtResizeHandleType.LeftBottom;

                            break;
                        }

                    // 右上のハンドル
                    case DtPopupResizeHandleType.RightTop:
                        {
                            _resizingHandleType = DtResizeHandleType.RightTop;

                            break;
                        }

                    // 右下のハンドル
                    case DtPopupResizeHandleType.RightBottom:
                        {
                            _resizingHandleType = DtResizeHandleType.RightBottom;

                            break;
                        }
                }

                // 無駄にスタックにためないようにReisingコマンドがセットされるまでは見ない
                if (ResizingCommand != null)
                {
                    // Disconnect happens only when a resizing command exists, as in the moving
                    // handler.
                    if (PopupLinePathDisconnectCommand != null)
                    {
                        // ポップアップラインは切断
                        PopupLinePathDisconnectCommand.Execute(i_sender, this);
                    }

                    // Modifier keys are always sent as None, whatever keys are held.
                    CDtResizingCommandData resizingCmdData = 
                        new CDtResizingCommandData(
                            _resizingHandleType,
                            io_args.DragDeltaEventData.HorizontalChange,
                            io_args.DragDeltaEventData.VerticalChange,
                            ModifierKeys.None);

                    // 逐次表示のための透明度を設定
                    m_popup.Opacity = 0.5;

                    // This adorner is the target; the resulting size and position return through
                    // the bindings.
                    ResizingCommand.Execute(resizingCmdData, this);

                    // 枠の位置が左上に修正されるのでボタンが移動して来る可能性があるのでフォーカスを当てて移動
                    m_popup.BringIntoView();
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    new object[] { io_args });
            }
        }

        /// <summary>
        /// リサイズ完了イベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信オブジェクト</param>
        /// <param name="io_args">ルーテッド・イベントデータ</param>
        private void popupResizeCompletedEventHandler(object i_sender, DragCompletedEventArgs io_args)
        {
            // Ends a resize like a move, then resets the handle type; only the brush is cleared
            // here, which alone is enough to stop OnRender from drawing.
            try
            {
                s_logger.LogLocalFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    new object[] { i_sender, io_args });

                m_previewVisual = null;

                // 透明度を戻す
                m_popup.Opacity = 1.0;

                // Cancel and completion run mutually exclusive commands, each skipped when null.
                if (io_args.Canceled)
                {
                    if (ResizeCancelCommand != null)
                    {
                        ResizeCancelCommand.Execute(io_args, this);
                    }
                }
                else
                {
                    if (ResizeCompletedCommand != null)
                    {
                        ResizeCompletedCommand.Execute(io_args, this);
                    }
                }

                // Reset after the commands so ResizeCompletedCommand or ResizeCancelCommand can
                // still read ResizingHandleType.
                _resizingHandleType = DtResizeHandleType.None;
            }
            finally
            {
                // In finally so the text box becomes focusable again even if a command throws.
                m_popup.NoteTextBox.Focusable = true;

                s_logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    new object[] { io_args });
            }
        }

        /// <summary>
        /// 付箋非表示指示イベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信オブジェクト</param>
        /// <param name="io_args">イベントデータ</param>
        private void popupHideEventHandler(object i_sender, EventArgs io_args)
        {
            // Hide requests raised during a move or resize are dropped, not queued.
            try
            {
                s_logger.LogLocalFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    new object[] { i_sender, io_args });

                // 付箋移動中・リサイズ中ではない、かつ付箋非表示指示コマンドが
                // 設定されているとき
                if (!IsResizing && !IsMoving && null != HideCommand)
                {
                    // 付箋非表示指示
                    HideCommand.Execute(io_args, this);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    new object[] { io_args });
            }
        }

        /// <summary>
        /// 付箋_マウスポインタ直上プロパティマウスポインタ直上・非直上
        /// </summary>
        /// <param name="i_sender">送信オブジェクト</param>
        /// <param name="io_args">イベントデータ</param>
        private void popupMouseEnterEventHandler(object i_sender, MouseEventArgs io_args)
        {
            // Only logs; entering the note has no other effect here.
            try
            {
                s_logger.LogLocalFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    new object[] { i_sender, io_args });
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    new object[] { io_args });
            }
        }

        /// <summary>
        /// 付箋_マウスポインタ直上プロパティマウスポインタ直上・非直上
        /// </summary>
        /// <param name="i_sender">送信オブジェクト</param>
        /// <param name="io_args">イベントデータ</param>
        private void popupMouseLeaveEventHandler(object i_sender, MouseEventArgs io_args)
        {
            // Leaving the note disconnects the line; popupMouseMoveEventHandler connects it again.
            try
            {
                s_logger.LogLocalFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    new object[] { i_sender, io_args });

                if (PopupLinePathDisconnectCommand != null)
                {
                    // ポップアップラインは切断
                    PopupLinePathDisconnectCommand.Execute(i_sender, this);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    new object[] { io_args });
            }
        }

        /// <summary>
        /// 付箋_Focusが外れたときのイベント
        /// </summary>
        /// <param name="i_sender">送信オブジェクト</param>
        /// <param name="io_args">イベントデータ</param>
        private void popupLostFocusEventHandler(object i_sender, RoutedEventArgs io_args)
        {
            // Losing focus fixes the edit with the null-parameter, non-undo form of the completion
            // data; undoAdornerExecute detaches this handler while it runs.
            try
            {
                s_logger.LogLocalFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    new object[] { i_sender, io_args });

                ExecuteTextEditFixCommand(null, false);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    new object[] { io_args });
            }
        }

        /// <summary>
        /// テキスト編集開始イベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信オブジェクト</param>
        /// <param name="i_e">イベントデータ</param>
        private void popupTextEditStartedEventHandler(object i_sender, EventArgs i_e)
        {
            // TextEditStartedCommand is an ICommand, executed with the sender as parameter and no
            // target.
            try
            {
                s_logger.LogLocalFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    new object[] { i_sender, i_e });

                if (null != TextEditStartedCommand)
                {
                    TextEditStartedCommand.Execute(i_sender);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    new object[] { i_e });
            }
        }

        /// <summary>
        /// テキスト変更イベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信オブジェクト</param>
        /// <param name="io_args">ルーテッド・イベントデータ</param>
        private void popupTextChangedEventHandler(object i_sender, TextChangedEventArgs io_args)
        {
            // Tracks whether the text counts as edited and refreshes the selection property
            // command.
            try
            {
                s_logger.LogLocalFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    new object[] { i_sender, io_args });

                // Changes made while the note is not editing leave IsTextEdited unchanged.
                if (m_popup.IsTextEditing)
                {
                    // The text box's undo stack decides whether the text counts as edited: once
                    // everything is undone, CanUndo is false and IsTextEdited goes back to false.
                    if (m_popup.NoteTextBox.CanUndo)
                    {
                        IsTextEdited = true;

                        // The selection property command runs only when text is selected or the
                        // box is empty; typing at a collapsed caret in non-empty text does not
                        // trigger it.
                        if (!m_popup.IsSelectionEmpty || m_popup.IsTextEmpty)
                        {
                            if (null != SelectionTextPropertyChangedCommand)
                            {
                                SelectionTextPropertyChangedCommand.Execute(null);
                            }
                        }
                    }
                    else
                    {
                        IsTextEdited = false;
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    new object[] { io_args });
            }
        }

        /// <summary>
        /// テキスト選択イベントハンドラ
        /// </summary>
        private void popupTextSelectionChangedEventHandler(object i_sender, RoutedEventArgs i_args)
        {
            // Refreshes the selection property command on every selection change during editing.
            try
            {
                s_logger.LogLocalFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    new object[] { i_sender, i_args });

                if (m_popup.IsTextEditing && (null != SelectionTextPropertyChangedCommand))
                {
                    SelectionTextPropertyChangedCommand.Execute(null);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    string.Empty,
                    null);
            }
        }

        /// <summary>
        /// DocumentFontPropertyの変更通知イベントハンドラ
        /// </summary>
        private void popupTextDocumentFontPropertyChangedEventHandler(object i_sender, EventArgs i_e)
        {
            // A document font change during editing counts as an edit even when the text itself is
            // unchanged.
            try
            {
                s_logger.LogLocalFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);

                // Outside editing the change is ignored entirely.
                if (m_popup.IsTextEditing)
                {
                    IsTextEdited = true;

                    if (null != SelectionTextPropertyChangedCommand)
                    {
                        SelectionTextPropertyChangedCommand.Execute(null);
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        /// 付箋_SelectionTextの段落情報編集イベントハンドラ
        /// </summary>
        private void popupTextPropertyChangedEventHandler(object i_sender, CDtRichTextFontPropertyChangedEventArgs i_e)
        {
            // Logs with a name built by CIwLogger.GetMethodName rather than reflection.
            try
            {
                s_logger.LogLocalFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("popupTextPropertyChangedEventHandler"),
                    null);

                // All six conditions must hold: note loaded and editing, no selection, non-null
                // args, changed property exactly "SelectionAlignment", and a command to run.
                if (m_popup.IsLoaded &&
                    m_popup.IsTextEditing &&
                    m_popup.IsSelectionEmpty &&
                    null != i_e &&
                    "SelectionAlignment" == i_e.ChangedPropertyName &&
                    null != SelectionTextPropertyChangedCommand)
                {
                    SelectionTextPropertyChangedCommand.Execute(null);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("popupTextPropertyChangedEventHandler"),
                    null);
            }
        }

        /// <summary>
        /// ドキュメントフォントプロパティ変更指示イベントハンドラ
        /// </summary>
        private void popupTextSelectionFontPropertyChangeRequestEventHandler(object i_sender, EventArgs i_e)
        {
            // Forwards the note's font change request to TextFontPropertyChangeCommand.
            try
            {
                s_logger.LogLocalFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);

                if (null != TextFontPropertyChangeCommand)
                {
                    TextFontPropertyChangeCommand.Execute(i_e);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        /// ToolBoxのフォント設定が可能となったイベントハンドラ
        /// </summary>
        private void popupTextOperationPropertyChangedEventHandler(object i_sender, EventArgs i_e)
        {
            // Forwards the note's notice to EnableFunctionFontSettingCommnad.
            try
            {
                s_logger.LogLocalFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);

                if (null != EnableFunctionFontSettingCommnad)
                {
                    EnableFunctionFontSettingCommnad.Execute(null);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        /// Parameter passed on is the Unloaded event's arguments.
        /// </summary>
        private void unloadedEventHandler(object i_sender, EventArgs i_e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(
                    GetType().Name + ".unloadedEventHandler",
                    null);

                if (null != UnloadedCommand)
                {
                    UnloadedCommand.Execute(i_e, this);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    GetType().Name + ".unloadedEventHandler",
                    null);
            }
        }

        /// <summary>
        /// 付箋位置プロパティの変更ハンドラ
        /// </summary>
        /// <param name="io_element">付箋のポップアップ</param>
        /// <param name="io_args">対象の依存プロパティが変更されたときに発生するイベントのデータ</param>
        private static void onPositionChanged(
            DependencyObject io_element,
            DependencyPropertyChangedEventArgs io_args)
        {

        }

        /// <summary>
        /// 付箋位置プロパティの強制修正処理(※本処理では単なる比較のための変換を行っている)
        /// </summary>
        /// <param name="io_element">付箋のポップアップ</param>
        /// <param name="i_value">位置プロパティに対して設定されている値</param>
        /// <returns>強制修正後の座標プロパティ設定値</returns>
        private static object onPositionCoerceValue(
            DependencyObject io_element,
            object i_value)
        {
            // Result is 0 unless parsing succeeds.
            double doubleValue = 0;

            try
            {
                // Logs the element and the raw value.
                s_logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    new object[] { io_element, i_value });

                double inputValue = 0;

                // Round-trips the boxed value through its string form, so a value whose text
                // parses as a double is accepted; otherwise 0 is returned.
                if (double.TryParse(i_value.ToString(), out inputValue))
                {
                    // The element being coerced, cast to this class to reach its ViewRatio.
                    CDtPopupAdorner popupAdorner = io_element as CDtPopupAdorner;

                    // Scales by the element's current ViewRatio: 120 with ratio 1.5 gives 180;
                    // with ratio 0, the default, the result is 0.
                    doubleValue =
                        (double)(inputValue * popupAdorner.ViewRatio);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    new object[] { doubleValue });
            }

            // The scaled value becomes the property's effective value; the source's value is not
            // changed.
            return doubleValue;
        }

        /// <summary>
        /// 付箋背景色プロパティの変更ハンドラ
        /// </summary>
        /// <param name="i_object">付箋背景色</param>
        private static void onBackgroundColorChanged(
            DependencyObject i_object,
            DependencyPropertyChangedEventArgs io_args)
        {
        }

        /// <summary>
        /// 付箋背景色プロパティの強制修正処理
        /// </summary>
        /// <param name="i_object">付箋背景色</param>
        /// <param name="i_baseValue">色プロパティに対して設定されている値</param>
        /// <returns>強制修正後の付箋背景色プロパティ設定値</returns>
        private static object onBackgroundColorCoerceValue(
            DependencyObject i_object,
            object i_baseValue)
        {
            // Null is returned when the base value is not a SolidColorBrush, including null, so
            // the property then holds null.
            SolidColorBrush convertValue = null;

            try
            {
                s_logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    new object[] { i_object, i_baseValue });

                // Any other brush type falls through to the null result.
                SolidColorBrush solidColorBrushValue = i_baseValue as SolidColorBrush;

                if (null != solidColorBrushValue)
                {
                    Color color = solidColorBrushValue.Color;

                    // Converts each byte channel to int through its invariant string form; the
                    // result equals the byte value.
                    int r = int.Parse(
                        color.R.ToString(CultureInfo.InvariantCulture),
                        CultureInfo.InvariantCulture);

                    int g = int.Parse(
                        color.G.ToString(CultureInfo.InvariantCulture),
                        CultureInfo.InvariantCulture);

                    int b = int.Parse(
                        color.B.ToString(CultureInfo.InvariantCulture),
                        CultureInfo.InvariantCulture);

                    // Floor of the lightened range: channels are mapped from 0–255 into 100–255.
                    int lightUnit = 100;

                    // Integer arithmetic: r = 100 + (155 × r) / 255. Examples: 0 gives 100, 255
                    // gives 255, and 128 gives 100 + 19840 / 255 = 100 + 77 = 177. Results stay
                    // within 100–255, so the byte casts below cannot overflow.
                    r = lightUnit + (((255-lightUnit) * r) / 255);
                    // Same mapping for green.
                    g = lightUnit + (((255-lightUnit) * g) / 255);
                    // Same mapping for blue.
                    b = lightUnit + (((255-lightUnit) * b) / 255);

                    // Builds a new opaque brush; Color.FromRgb sets alpha to 255, so the source
                    // brush's alpha is not carried over.
                    convertValue =
                        new SolidColorBrush(Color.FromRgb((byte)r, (byte)g, (byte)b));
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    new object[] { convertValue });
            }

            // The lightened brush becomes the effective value seen by the note and the connector
            // line.
            return convertValue;
        }

        /// <summary>
        /// マウスポインタ直系検出イベント
        /// </summary>
        /// <param name="i_sender">送信オブジェクト</param>
        /// <param name="io_args">マウスイベントデータ</param>
        private void popupMouseMoveEventHandler(object i_sender, MouseEventArgs io_args)
        {
            // Reconnects the line on each pointer move over the note, except while moving or
            // resizing.
            try
            {
                s_logger.LogLocalFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}",
                    new object[] { i_sender, io_args });

                if (!IsResizing && !IsMoving && (null != PopupLinePathConnectCommand))
                {
                    // ポップアップラインを接続
                    PopupLinePathConnectCommand.Execute(i_sender, this);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}",
                    new object[] { io_args });
            }
        }

        /// <summary>
        /// InnerTextBoxに対するテキスト削除要求
        /// </summary>
        private void deleteInnerTextBoxTextExecute(object i_sender, ExecutedRoutedEventArgs i_args)
        {
            // Carries out ApplicationCommands.Delete when it reaches the text box's binding.
            try
            {
                s_logger.LogLocalFunctionStart(
                    TYPE_CLASS_NAME + ".deleteInnerTextBoxTextExecute",
                    "Argument1 = {0} : Argument2 = {1}",
                    new object[] { i_sender, i_args });

                // The sender is the element holding the CommandBinding, the text box from
                // GetTextBoxControlElement; a sender that is not a RichTextBox does nothing.
                RichTextBox textBox = i_sender as RichTextBox;

                if (null != textBox)
                {
                    // Re-executed as EditingCommands.Delete on the same RichTextBox, which
                    // performs the box's standard deletion.
                    EditingCommands.Delete.Execute(null, textBox);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    TYPE_CLASS_NAME + ".deleteInnerTextBoxTextExecute");
            }
        }

        /// <summary>
        /// InnerTextBoxに設定をした際のテキスト削除要求
        /// </summary>
        private void canDeleteInnerTextBoxTextExecute(object i_sender, CanExecuteRoutedEventArgs i_args)
        {
            // Decides whether ApplicationCommands.Delete is available on the note's text box.
            try
            {
                s_logger.LogLocalFunctionStart(
                    TYPE_CLASS_NAME + ".canDeleteInnerTextBoxTextExecute",
                    "Argument1 = {0} : Argument2 = {1}",
                    new object[] { i_sender, i_args });

                RichTextBox textBox = i_sender as RichTextBox;

                if (null != textBox)
                {
                    // With a selection, availability is taken from EditingCommands.Delete on the
                    // same box.
                    if (!textBox.Selection.IsEmpty)
                    {
                        i_args.CanExecute = 
                            EditingCommands.Delete.CanExecute(i_args, textBox);
                    }
                    else
                    {
                        // With an empty selection CanExecute stays at its default false and the
                        // query is marked handled, so it routes no further and Delete is
                        // unavailable.
                        i_args.Handled = true;
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    TYPE_CLASS_NAME + ".canDeleteInnerTextBoxTextExecute");
            }
        }

        /// <summary>
        /// データバインディングを担当するスタティックを表すクラス
        /// </summary>
        private static class CDtBindingSupporter
        {
            /// <summary>
            /// クラス名(ログ出力用)
            /// </summary>
            private const string CLASS_NAME = "CDtBindingSupporter";

            /// <summary>
            /// バインディングの初期化処理
            /// </summary>
            /// <param name="i_bindingSource">バインドするオブジェクト</param>
            /// <param name="io_popupAdorner">付箋ポップアップ表示クラス</param>
            internal static void InitializeBinding(object i_bindingSource, CDtPopupAdorner io_popupAdorner)
            {
                // Sets up the adorner's bindings to the source object by property name; a name the
                // source does not have leaves that target at its default value.
                try
                {
                    // Logs the source and the adorner.
                    s_logger.LogFunctionStart(
                        CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name,
                        "Argument1 = {0} : Argument2 = {1}",
                        new object[] { i_bindingSource, io_popupAdorner });

                    // 付箋の位置X座標
                    Binding positionXBinding = new Binding("PopupViewX");
                    // OneWay: the source drives the position; each value then passes through
                    // onPositionCoerceValue.
                    positionXBinding.Source = i_bindingSource;
                    positionXBinding.Mode = BindingMode.OneWay;

                    io_popupAdorner.SetBinding(CDtPopupAdorner.PopupXProperty, positionXBinding);

                    // 付箋の位置Y座標
                    Binding positionYBinding = new Binding("PopupViewY");
                    // Same one-way path for the vertical position, also coerced by ViewRatio.
                    positionYBinding.Source = i_bindingSource;
                    positionYBinding.Mode = BindingMode.OneWay;

                    io_popupAdorner.SetBinding(CDtPopupAdorner.PopupYProperty, positionYBinding);

                    // 付箋の幅
                    Binding widthBinding = new Binding("PopupWidth");
                    // Width from the source, not coerced.
                    widthBinding.Source = i_bindingSource;
                    widthBinding.Mode = BindingMode.OneWay;

                    io_popupAdorner.SetBinding(CDtPopupAdorner.PopupWidthProperty, widthBinding);

                    // 付箋の高さ
                    Binding heightBinding = new Binding("PopupHeight");
                    // Height from the source, not coerced.
                    heightBinding.Source = i_bindingSource;
                    heightBinding.Mode = BindingMode.OneWay;

                    io_popupAdorner.SetBinding(CDtPopupAdorner.PopupHeightProperty, heightBinding);

                    // アノテーション文字列
                    Binding paragraphListBinding = new Binding("PopupParagraph");
                    paragraphListBinding.Source = i_bindingSource;
                    paragraphListBinding.Mode = BindingMode.TwoWay;
                    // TwoWay, converted by CDtParagraphConverter in both directions between the
                    // source's PopupParagraph and ParagraphList.
                    paragraphListBinding.Converter = new CDtParagraphConverter();
                    
                    io_popupAdorner.SetBinding(ParagraphListProperty, paragraphListBinding);

                    // アノテーション文字列
                    Binding richTextDrawDataBinding = new Binding("PopupRichTextDrawData");
                    richTextDrawDataBinding.Source = i_bindingSource;
                    // OneWayToSource: the adorner only writes draw data into the source's
                    // PopupRichTextDrawData, never reads it.
                    richTextDrawDataBinding.Mode = BindingMode.OneWayToSource;

                    io_popupAdorner.SetBinding(RichTextDrawDataProperty, richTextDrawDataBinding);

                    // 付箋の文字描画エリアの高さ
                    Binding innerTextHeightBinding = new Binding("PopupInnerTextHeight");
                    innerTextHeightBinding.Source = i_bindingSource;
                    // OneWayToSource: the inner height flows out to PopupInnerTextHeight only.
                    innerTextHeightBinding.Mode = BindingMode.OneWayToSource;

                    io_popupAdorner.SetBinding(InnerTextBoxHeightProperty, innerTextHeightBinding);

                    // 付箋の文字描画エリアの幅
                    Binding innerTextWidthBinding = new Binding("PopupInnerTextWidth");
                    innerTextWidthBinding.Source = i_bindingSource;
                    // OneWayToSource: the inner width flows out to PopupInnerTextWidth only.
                    innerTextWidthBinding.Mode = BindingMode.OneWayToSource;

                    io_popupAdorner.SetBinding(InnerTextBoxWidthProperty, innerTextWidthBinding);

                    // 背景色
                    Binding fillColorBinding = new Binding("FillColor");
                    fillColorBinding.Source = i_bindingSource;
                    // The source's FillColor is coerced into a lightened brush on arrival.
                    fillColorBinding.Mode = BindingMode.OneWay;

                    io_popupAdorner.SetBinding(
                        CDtPopupAdorner.PopupBackgroundColorProperty, fillColorBinding);

                    // 移動中フラグ
                    Binding isMovingBinding = new Binding("IsPopupMoving");
                    // Drives IsMoving; the source, not this class, decides when a move is in
                    // progress.
                    isMovingBinding.Source = i_bindingSource;
                    isMovingBinding.Mode = BindingMode.OneWay;

                    io_popupAdorner.SetBinding(CDtPopupAdorner.IsMovingProperty, isMovingBinding);

                    // リサイズ中フラグ
                    Binding isResizingBinding = new Binding("IsPopupResizing");
                    // Drives IsResizing in the same way.
                    isResizingBinding.Source = i_bindingSource;
                    isResizingBinding.Mode = BindingMode.OneWay;

                    io_popupAdorner.SetBinding(CDtPopupAdorner.IsResizingProperty, isResizingBinding);

                    // Line position, size and geometry all come one way from the source's matching
                    // names.
                    Binding popupLinePathXBinding = new Binding("PopupLinePathX");
                    popupLinePathXBinding.Source = i_bindingSource;
                    popupLinePathXBinding.Mode = BindingMode.OneWay;

                    io_popupAdorner.SetBinding(
                        CDtPopupAdorner.PopupLinePathXProperty,
                        popupLinePathXBinding);

                    Binding popupLinePathYBinding = new Binding("PopupLinePathY");
                    popupLinePathYBinding.Source = i_bindingSource;
                    popupLinePathYBinding.Mode = BindingMode.OneWay;

                    io_popupAdorner.SetBinding(
                        CDtPopupAdorner.PopupLinePathYProperty,
                        popupLinePathYBinding);

                    // Relayed further to the Path's Height by InitializePopupLinePathBinding.
                    Binding popupLinePathHeightBinding = new Binding("PopupLinePathHeight");
                    popupLinePathHeightBinding.Source = i_bindingSource;
                    popupLinePathHeightBinding.Mode = BindingMode.OneWay;

                    io_popupAdorner.SetBinding(
                        CDtPopupAdorner.PopupLinePathHeightProperty,
                        popupLinePathHeightBinding);

                    // Relayed further to the Path's Width by InitializePopupLinePathBinding.
                    Binding popupLinePathWidthBinding = new Binding("PopupLinePathWidth");
                    popupLinePathWidthBinding.Source = i_bindingSource;
                    popupLinePathWidthBinding.Mode = BindingMode.OneWay;

                    io_popupAdorner.SetBinding(
                        CDtPopupAdorner.PopupLinePathWidthProperty,
                        popupLinePathWidthBinding);

                    // A null geometry from the source keeps ArrangeOverride from arranging the
                    // line.
                    Binding popupLinePathGeometryBinding = new Binding("PopupLinePathGeometry");
                    popupLinePathGeometryBinding.Source = i_bindingSource;
                    popupLinePathGeometryBinding.Mode = BindingMode.OneWay;

                    io_popupAdorner.SetBinding(
                        CDtPopupAdorner.PopupLinePathGeometryProperty,
                        popupLinePathGeometryBinding);
                }
                finally
                {
                    // Logs the adorner after its bindings are set.
                    s_logger.LogFunctionEnd(
                        CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name,
                        "Result1 = {0}",
                        new object[] { io_popupAdorner });
                }
            }

            /// <summary>
            /// 付箋ポップアップバインディングの初期化処理
            /// </summary>
            /// <param name="i_bindingSource">バインドするオブジェクト</param>
            /// <param name="io_popupAdorner">付箋ポップアップ表示クラス</param>
            /// <param name="io_popup">付箋ポップアップデータクラス</param>
            internal static void InitializePopupBinding(
                object i_bindingSource,
                CDtPopupAdorner io_popupAdorner,
                CDtPopupCtrl io_popup)
            {
                // Binds the note control; some bindings point at the source, others at the
                // adorner, which relays to the source through the bindings from InitializeBinding.
                try
                {
                    s_logger.LogFunctionStart(
                        CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name,
                        "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                        new object[] { i_bindingSource, io_popupAdorner, io_popup });

                    // Author and UpdateDate shown by the note come one way from the source.
                    Binding authorBinding = new Binding("Author");
                    authorBinding.Source = i_bindingSource;
                    authorBinding.Mode = BindingMode.OneWay;

                    io_popup.SetBinding(CDtPopupCtrl.AuthorProperty, authorBinding);

                    Binding updateDateBinding = new Binding("UpdateDate");
                    updateDateBinding.Source = i_bindingSource;
                    updateDateBinding.Mode = BindingMode.OneWay;

                    io_popup.SetBinding(CDtPopupCtrl.UpdateDateProperty, updateDateBinding);

                    // 付箋の幅
                    Binding widthBinding = new Binding("PopupWidth");
                    // The note's own Width and Height are bound to the same source values as the
                    // adorner's PopupWidth and PopupHeight, so its size agrees with the rectangle
                    // ArrangeOverride gives it.
                    widthBinding.Source = i_bindingSource;
                    widthBinding.Mode = BindingMode.OneWay;

                    io_popup.SetBinding(WidthProperty, widthBinding);

                    // 付箋の高さ
                    Binding heightBinding = new Binding("PopupHeight");
                    heightBinding.Source = i_bindingSource;
                    heightBinding.Mode = BindingMode.OneWay;

                    io_popup.SetBinding(HeightProperty, heightBinding);

                    // 編集中フラグ
                    Binding isEditingBinding = new Binding("IsEditing");
                    isEditingBinding.Source = i_bindingSource;
                    // OneWayToSource: the note reports its editing state to the source's
                    // IsEditing.
                    isEditingBinding.Mode = BindingMode.OneWayToSource;

                    io_popup.SetBinding(CDtPopupCtrl.IsTextEditingProperty, isEditingBinding);

                    // テキスト文字列判定フラグ
                    Binding isTextEmptyBinding = new Binding("IsTextEmpty");
                    isTextEmptyBinding.Source = i_bindingSource;
                    // OneWayToSource: the note reports whether its text is empty.
                    isTextEmptyBinding.Mode = BindingMode.OneWayToSource;

                    io_popup.SetBinding(CDtPopupCtrl.IsTextEmptyProperty, isTextEmptyBinding);

                    // 選択範囲のテキスト文字列判定フラグ
                    Binding isSelectionEmptyBinding = new Binding("IsSelectionEmpty");
                    isSelectionEmptyBinding.Source = i_bindingSource;
                    // OneWayToSource: the note reports whether its selection is empty.
                    isSelectionEmptyBinding.Mode = BindingMode.OneWayToSource;

                    io_popup.SetBinding(
                        CDtPopupCtrl.IsSelectionEmptyProperty, isSelectionEmptyBinding);

                    // アノテーション文字列
                    Binding paragraphListBinding = new Binding("ParagraphList");
                    // The source here is the adorner, not the data object: note to adorner here,
                    // adorner to source in InitializeBinding.
                    paragraphListBinding.Source = io_popupAdorner;
                    paragraphListBinding.Mode = BindingMode.TwoWay;

                    io_popup.SetBinding(CDtPopupCtrl.ParagraphListProperty, paragraphListBinding);

                    // アノテーション文字列
                    Binding richTextDrawDataBinding = new Binding("RichTextDrawData");
                    richTextDrawDataBinding.Source = io_popupAdorner;
                    // The note writes draw data into the adorner, which writes it on to the
                    // source.
                    richTextDrawDataBinding.Mode = BindingMode.OneWayToSource;

                    io_popup.SetBinding(CDtPopupCtrl.RichTextDrawDataProperty, richTextDrawDataBinding);

                    // 付箋の文字描画エリアの高さ
                    Binding innerTextHeightBinding = new Binding("InnerTextBoxHeight");
                    // Note's inner height goes to the adorner's InnerTextBoxHeight and from there
                    // to the source.
                    innerTextHeightBinding.Source = io_popupAdorner;
                    innerTextHeightBinding.Mode = BindingMode.OneWayToSource;

                    io_popup.SetBinding(CDtPopupCtrl.InnerTextBoxHeightProperty, innerTextHeightBinding);

                    // 付箋の文字描画エリアの幅
                    Binding innerTextWidthBinding = new Binding("InnerTextBoxWidth");
                    // Note's inner width follows the same two-step route.
                    innerTextWidthBinding.Source = io_popupAdorner;
                    innerTextWidthBinding.Mode = BindingMode.OneWayToSource;

                    io_popup.SetBinding(CDtPopupCtrl.InnerTextBoxWidthProperty, innerTextWidthBinding);

                    // Read-only state comes one way straight from the source.
                    Binding textReadOnlyBinding = new Binding("IsPopupTextReadOnly");
                    textReadOnlyBinding.Source = i_bindingSource;
                    textReadOnlyBinding.Mode = BindingMode.OneWay;

                    io_popup.SetBinding(CDtPopupCtrl.IsTextReadOnlyProperty, textReadOnlyBinding);

                    // 背景色
                    Binding backgroundColorBinding = new Binding("PopupBackgroundColorProperty");
                    // The path is the dependency property's registered name, so the note gets the
                    // coerced, lightened brush rather than the raw FillColor.
                    backgroundColorBinding.Source = io_popupAdorner;
                    backgroundColorBinding.Mode = BindingMode.OneWay;

                    io_popup.SetBinding(CDtPopupCtrl.BackgroundColorProperty, backgroundColorBinding);
                }
                finally
                {
                    // Logs the adorner and the note after binding.
                    s_logger.LogFunctionEnd(
                        CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name,
                        "Result1 = {0} : Result2 = {1}",
                        new object[] { io_popupAdorner, io_popup});
                }
            }

            /// <summary>
            /// 付箋ポップアップ線バインディングの初期化処理
            /// </summary>
            /// <param name="io_popupAdorner">付箋ポップアップ表示クラス</param>
            /// <param name="io_popupLinePath">付箋ポップアップ線表示クラス</param>
            internal static void InitializePopupLinePathBinding(
                CDtPopupAdorner io_popupAdorner,
                Path io_popupLinePath)
            {
                // Binds the connector Path to the adorner rather than to the source.
                try
                {
                    s_logger.LogFunctionStart(
                        CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name,
                        "Argument1 = {0} : Argument2 = {1}",
                        new object[] { io_popupAdorner, io_popupLinePath });

                    // 外枠の線色
                    Binding lineColorBinding = new Binding("PopupBackgroundColorProperty");
                    lineColorBinding.Source = io_popupAdorner;
                    lineColorBinding.Mode = BindingMode.OneWay;

                    // Fill uses the same lightened brush as the note's background.
                    io_popupLinePath.SetBinding(Shape.FillProperty, lineColorBinding);

                    // 付箋ポップアップ線の幅
                    Binding popupLinePathWidthBinding = new Binding("PopupLinePathWidth");
                    popupLinePathWidthBinding.Source = io_popupAdorner;
                    popupLinePathWidthBinding.Mode = BindingMode.OneWay;

                    // The Path's Width, which ArrangeOverride reads back for the line's rectangle.
                    io_popupLinePath.SetBinding(WidthProperty, popupLinePathWidthBinding);

                    // 付箋ポップアップ線の高さ
                    Binding popupLinePathHeightBinding = new Binding("PopupLinePathHeight");
                    popupLinePathHeightBinding.Source = io_popupAdorner;
                    popupLinePathHeightBinding.Mode = BindingMode.OneWay;

                    // The Path's Height, read back the same way during arrange.
                    io_popupLinePath.SetBinding(HeightProperty, popupLinePathHeightBinding);
                }
                finally
                {
                    s_logger.LogFunctionEnd(
                        CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name,
                        "Result1 = {0} : Result2 = {1}",
                        new object[] { io_popupAdorner, io_popupLinePath });
                }
            }
            
            /// <summary>
            /// Creates one CommandBinding from the given command and handlers and adds it to the
            /// element's CommandBindings; calling again for the same element adds another.
            /// </summary>
            internal static void InitializeCommandBinding(
                RoutedUICommand i_command,
                ExecutedRoutedEventHandler i_execute,
                CanExecuteRoutedEventHandler i_canExecute,
                FrameworkElement io_BindingElement)
            {
                try
                {
                    s_logger.LogFunctionStart(
                        CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name,
                        "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                        new object[] { i_command, i_execute, i_canExecute, io_BindingElement });

                    CommandBinding commandBindingMethod = new CommandBinding(
                        i_command,
                        i_execute,
                        i_canExecute);
                    // Added to the element passed in, so the handlers run only when the command
                    // routes through that element.
                    io_BindingElement.CommandBindings.Add(commandBindingMethod);
                }
                finally
                {
                    s_logger.LogFunctionEnd(
                        CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name,
                        "Result1 = {0}",
                        new object[] { io_BindingElement });
                }
            }

            /// <summary>
            /// ハンドル用のバインドを行う
            /// </summary>
            /// <param name="i_source">上位のプロパティ通知オブジェクト</param>
            /// <param name="io_popup">付箋のポップアップ</param>
            internal static void SetHandleBinding(
                object i_source,
                CDtPopupCtrl io_popup)
            {
                // Binds IsHitTestVisible of the move thumb and the four resize handles to the
                // source's IsHitTestVisible, so a single source flag turns all five on or off for
                // the mouse.
                try
                {
                    s_logger.LogFunctionStart(
                        CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name,
                        "Argument1 = {0} : Argument2 = {1}",
                        new object[] { i_source, io_popup });

                    // 移動用Thumb
                    Binding moveThumbBiding = new Binding("IsHitTestVisible");
                    moveThumbBiding.Mode = BindingMode.OneWay;
                    moveThumbBiding.Source = i_source;

                    // The thumbs are used directly, so the note must already have created them.
                    io_popup.MoveThumb.SetBinding(IsHitTestVisibleProperty, moveThumbBiding);

                    // 左上用のリサイズハンドル
                    Binding leftTopResizeThumbBinding = new Binding("IsHitTestVisible");
                    leftTopResizeThumbBinding.Mode = BindingMode.OneWay;
                    leftTopResizeThumbBinding.Source = i_source;

                    // Each handle gets its own Binding object with the same path and source.
                    io_popup.LeftTopResizeHandle.SetBinding(
                        IsHitTestVisibleProperty,
                        leftTopResizeThumbBinding);

                    // 右上用のリサイズハンドル
                    Binding rightTopResizeThumbBinding = new Binding("IsHitTestVisible");
                    rightTopResizeThumbBinding.Mode = BindingMode.OneWay;
                    rightTopResizeThumbBinding.Source = i_source;

                    io_popup.RightTopResizeHandle.SetBinding(
                        IsHitTestVisibleProperty,
                        rightTopResizeThumbBinding);

                    // 左下用のリサイズハンドル
                    Binding leftBottomResizeThumbBinding = new Binding("IsHitTestVisible");
                    leftBottomResizeThumbBinding.Mode = BindingMode.OneWay;
                    leftBottomResizeThumbBinding.Source = i_source;

                    io_popup.LeftBottomResizeHandle.SetBinding(
                        IsHitTestVisibleProperty,
                        leftBottomResizeThumbBinding);

                    // 右下用のリサイズハンドル
                    Binding rightBottomResizeThumbBinding = new Binding("IsHitTestVisible");
                    rightBottomResizeThumbBinding.Mode = BindingMode.OneWay;
                    rightBottomResizeThumbBinding.Source = i_source;

                    io_popup.RightBottomResizeHandle.SetBinding(
                        IsHitTestVisibleProperty,
                        rightBottomResizeThumbBinding);
                }
                finally
                {
                    s_logger.LogFunctionEnd(
                        CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name,
                        "Result1 = {0}",
                        new object[] { io_popup });
                }
            }
        }
    }
}
