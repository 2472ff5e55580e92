/*
 * Base class for annotation view models that a WPF editor binds to. It raises PropertyChanged for
 * bound properties and runs a drag-move sequence: StartMove records the starting position, Move is
 * called repeatedly, and then CompleteMove or CancelMove ends the drag. The move methods share
 * m_beforeX, m_beforeY and m_isStartedMode, so the calls must come in that order. Protected static
 * helpers compute resize rectangles, handle-limited areas and aspect-ratio sizes for subclasses.
 * Every method writes entry and exit lines through the shared "ANO" logger inside try/finally, so
 * the exit line is logged even when the body throws.
 */
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation
{
    /// <summary>
    /// 注釈情報のView用データ仲介クラスの基底クラスです。
    /// </summary>
    internal abstract class CDtAbstractViewModel : INotifyPropertyChanged
    {
        #region アプリケーション・ログ出力用
        /// <summary>
        /// ロガーです。
        /// </summary>
        protected static CIwLogger s_logger = CIwLogManager.GetLogger("ANO");
        #endregion

        #region Constant variables
        /// <summary>
        /// Property names for OnPropertyChanged. Each string matches a property declared in this
        /// class, and WPF bindings find properties by exact name, so renaming a property means
        /// changing its constant too.
        /// </summary>
        internal const string PROPERTY_NAME_ID = "ID";
        internal const string PROPERTY_NAME_X = "X";
        internal const string PROPERTY_NAME_Y = "Y";
        internal const string PROPERTY_NAME_WIDTH = "Width";
        internal const string PROPERTY_NAME_HEIGHT = "Height";
        internal const string PROPERTY_NAME_IS_MOVING = "IsMoving";
        internal const string PROPERTY_NAME_IS_RESIZING = "IsResizing";
        internal const string PROPERTY_NAME_IS_MOVABLE = "IsMovable";
        internal const string PROPERTY_NAME_IS_RESIZABLE = "IsResizable";
        internal const string PROPERTY_NAME_IS_UN_SELECT_RESERVED = "IsUnSelectReserved";
        internal const string PROPERTY_NAME_IS_DUPLICATING = "IsDuplicating";
        internal const string PROPERTY_NAME_CURSOR = "Cursor";
        #endregion

        #region Member values
        /// <summary>
        /// 移動前の左上隅のX軸位置です。
        /// </summary>
        protected double m_beforeX;
        /// <summary>
        /// 移動前の左上隅のY軸位置です。
        /// </summary>
        protected double m_beforeY;
        /// <summary>
        /// 移動モードが開始されたか否かを保持します。
        /// </summary>
        protected bool m_isStartedMode;
        #endregion

        #region Events
        /// <summary>
        /// プロパティが変化した時に発生します。
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Properties
        /// <summary>
        /// IDを取得します。
        /// </summary>
        public abstract uint ID { get; }
        /// <summary>
        /// Z-Indexを取得します。
        /// </summary>
        public abstract int ZIndex { get; }
        /// <summary>
        /// 原点(左上隅)のX軸位置(絶対位置)を取得/設定します。
        /// </summary>
        public abstract double X { get; protected set; }
        /// <summary>
        /// 原点(左上隅)のY軸位置(絶対位置)を取得/設定します。
        /// </summary>
        public abstract double Y { get; protected set; }
        /// <summary>
        /// 幅を取得/設定します。
        /// </summary>
        public abstract double Width { get; protected set; }
        /// <summary>
        /// 高さを取得/設定します。
        /// </summary>
        public abstract double Height { get; protected set; }
        /// <summary>
        /// 移動可能か否かを取得します。
        /// </summary>
        public abstract bool IsMovable { get; }
        /// <summary>
        /// サイズ変更可能か否かを取得します。
        /// </summary>
        public abstract bool IsResizable { get; }
        /// <summary>
        /// 表示するカーソルの形を取得/設定します。
        /// </summary>
        public abstract Cursor Cursor { get; protected set; }
        /// <summary>
        /// 複製モードか否かを取得/設定します。
        /// </summary>
        public abstract bool IsDuplicating { get; set; }
        /// <summary>
        /// 移動モードか否かを取得/設定します。
        /// </summary>
        public abstract bool IsMoving { get; protected set; }
        /// <summary>
        /// サイズ変更モードか否かを取得/設定します。
        /// </summary>
        public abstract bool IsResizing { get; protected set; }
        /// <summary>
        /// 非選択予約中か否かを取得/設定します。
        /// </summary>
        public abstract bool IsUnSelectReserved { get; set; }
        #endregion

        #region Abstract properties
        /// <summary>
        /// このView Modelに紐づくAnnotation Dataがコピー可能なプロパティであるかとうかを取得します。
        /// </summary>
        internal abstract bool CanCopy { get; }
        /// <summary>
        /// このView Modelに紐づくAnnotation DataがZ-Index変更可能なプロパティであるかとうかを取得します。
        /// </summary>
        internal abstract bool CanChangeZindex { get; }
        /// <summary>
        /// このView Modelに紐づくAnnotation Dataが削除可能なプロパティであるかとうかを取得します。
        /// </summary>
        internal abstract bool CanRemove { get; }
        /// <summary>
        /// このView Modelに紐づくAnnotation Dataがグループ化可能なプロパティであるかとうかを取得します。
        /// </summary>
        internal abstract bool CanGroup { get; }
        /// <summary>
        /// このView Modelに紐づくAnnotation Dataがグループ化解除可能なプロパティであるかとうかを取得します。
        /// </summary>
        internal abstract bool CanGroupCancel { get; }
        #endregion

        #region Methods

        #region Public methods
        /// <summary>
        /// この注釈情報View Data Modelの文字列表現を返します。
        /// </summary>
        /// <returns>この注釈情報View Data Modelの文字列表現。</returns>
        public override string ToString()
        {
            // The default object.ToString returns the runtime type's full name, so the result
            // reads "Base: " followed by that name.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }
        #endregion

        #region Internal methods
        /// <summary>
        /// 移動時のViewサイズを取得します。
        /// </summary>
        /// <returns>Viewサイズ。</returns>
        internal virtual Rect GetMovingViewRect()
        {
            // Starts as Rect.Empty so that, if building the rectangle throws, the finally block
            // logs Empty and not a partial value.
            Rect result = Rect.Empty;
            try
            {
                // GetType().Name gives the runtime subclass name, so log lines identify the
                // concrete view model and not this abstract base.
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);

                // The bounds come straight from the current X, Y, Width and Height, so during a
                // drag they include the offsets Move has applied. The WPF Rect constructor throws
                // ArgumentException if Width or Height is negative.
                result = new Rect(this.X, this.Y, this.Width, this.Height);
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 移動関連処理を開始します。
        /// </summary>
        internal virtual void StartMove()
        {
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);

                // A second StartMove during an active move is ignored, so the recorded origin
                // stays the position from before the first Move call and is not overwritten by a
                // mid-drag position.
                if (this.IsMovable && (false == this.IsMoving))
                {
                    // 移動モード開始のデータを記録する。
                    this.m_beforeX = this.X;
                    this.m_beforeY = this.Y;
                    // This flag is what allows Move to act. Without a prior StartMove on a movable
                    // annotation, Move calls do nothing.
                    this.m_isStartedMode = true;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// 移動を行います。
        /// </summary>
        /// <param name="i_horizontalChange">水平(X軸)方向指が何ピクセル移動したを表す値。</param>
        /// <param name="i_verticalChange">縦(Y軸)方向指が何ピクセル移動したを表す値。</param>
        /// <remarks>実際に注釈情報の位置を移動するのではなく、注釈情報の移動中の画面表示を更新するだけです。</remarks>
        internal virtual void Move(double i_horizontalChange, double i_verticalChange)
        {
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_horizontalChange, i_verticalChange);

                // Both conditions must hold. A non-movable annotation, or one whose StartMove was
                // skipped or already ended by CompleteMove or CancelMove, ignores the drag deltas.
                if (this.IsMovable && this.m_isStartedMode)
                {
                    // IsMoving becomes true only on the first real Move call. It is this flag, not
                    // m_isStartedMode, that makes CompleteMove return a change record.
                    this.IsMoving = true;
                    // The deltas are added to the current position, so each call must pass the
                    // change since the previous call. For example, starting at X=100, calls with 5
                    // and then 3 leave X at 108.
                    this.X = this.X + i_horizontalChange;
                    this.Y = this.Y + i_verticalChange;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// 移動を完了します。
        /// </summary>
        /// <returns>注釈情報の座標に対する差分指が返されます。</returns>
        internal virtual CDtMoveChangeData CompleteMove()
        {
            CDtMoveChangeData result = null;
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);

                // For a non-movable annotation the method changes no state and returns null.
                if (this.IsMovable)
                {
                    // If StartMove ran but Move was never called, IsMoving is still false, so a
                    // click without a drag returns null and produces no change record.
                    if (this.IsMoving)
                    {
                        // The offset is the total displacement since StartMove. For example, if
                        // StartMove recorded (100, 50) and the drag ended at (108, 47), the result
                        // holds (8, -3).
                        result = new CDtMoveChangeData(this.X - this.m_beforeX, this.Y - this.m_beforeY);
                        if (this.IsDuplicating)
                        {
                            result.IsDuplication = true;
                        }
                    }

                    // All three move flags are cleared together, so the next drag must begin again
                    // with StartMove.
                    this.IsMoving = false;
                    this.IsDuplicating = false;
                    this.m_isStartedMode = false;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// 移動をキャンセルし、Anno Dataを返す時の為にデータのデータを元の指に戻します。
        /// </summary>
        internal virtual void CancelMove()
        {
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);

                if (this.IsMovable)
                {
                    // This restores the position recorded by the most recent StartMove, so it
                    // depends on StartMove having run for this drag. The restore happens only when
                    // the annotation is movable.
                    this.X = this.m_beforeX;
                    this.Y = this.m_beforeY;
                }
                // The flags are cleared even for a non-movable annotation, so any cancel leaves
                // the view model out of move and duplicate mode.
                this.IsMoving = false;
                this.IsDuplicating = false;
                this.m_isStartedMode = false;
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// プロパティ通知を飛ばします。
        /// </summary>
        /// <param name="i_information">通知を受け取るプロパティ名。</param>
        protected void OnPropertyChanged( string i_information )
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_information);

                // The event is null when no handler is subscribed. Invoking it without this check
                // would throw NullReferenceException.
                if ( null != this.PropertyChanged )
                {
                    this.PropertyChanged( this, new PropertyChangedEventArgs( i_information ) );
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// 共通サイズ変更可能なエリアを取得します。
        /// </summary>
        /// <param name="i_commonResizableArea">共通サイズ変更可能なエリア。</param>
        /// <param name="i_resizeTargetRect">サイズ変更対象の注釈情報を指.</param>
        /// <param name="i_handleType">操作しているサイズ変更用のハンドル像。</param>
        /// <param name="i_minimumAnnotationSize">注釈情報の最小サイズ。</param>
        protected static Rect GetResizableArea(Rect i_commonResizableArea, Rect i_resizeTargetRect, DtResizeHandleType i_handleType, Size i_minimumAnnotationSize)
        {
            // The result starts as the common area. If that area is empty, or the handle value
            // matches no case, it is returned unchanged.
            Rect result = i_commonResizableArea;

            try
            {
                // A static method has no instance, so the declaring type's name is logged, which
                // is always this base class and not a subclass.
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}", i_commonResizableArea, i_resizeTargetRect, i_handleType);

                // Setting X, Y, Width or Height on Rect.Empty throws InvalidOperationException, so
                // the adjustments below run only on a non-empty area.
                if (false == i_commonResizableArea.IsEmpty)
                {
                    switch (i_handleType)
                    {
                        // 左上隅
                        case DtResizeHandleType.LeftTop:
                            // Union first grows the area to include the target's top-left corner,
                            // then trims the minimum size from the right and bottom edges. For
                            // example, area (0,0,100,100) with minimum (20,20) becomes
                            // (0,0,80,80). The Rect setters throw ArgumentException if a trim
                            // makes Width or Height negative.
                            result.Union(i_resizeTargetRect.TopLeft);

                            result.Width -= i_minimumAnnotationSize.Width;
                            result.Height -= i_minimumAnnotationSize.Height;
                            break;
                        // 左下隅
                        case DtResizeHandleType.LeftBottom:
                            // The area is grown to include the bottom-left corner. The minimum
                            // width comes off the right edge, and the minimum height comes off the
                            // top edge, because Y moves down while Height shrinks.
                            result.Union(i_resizeTargetRect.BottomLeft);

                            result.Width -= i_minimumAnnotationSize.Width;
                            result.Y += i_minimumAnnotationSize.Height;
                            result.Height -= i_minimumAnnotationSize.Height;
                            break;
                        // 右上隅
                        case DtResizeHandleType.RightTop:
                            result.Union(i_resizeTargetRect.TopRight);

                            // The area is grown to include the top-right corner. The minimum width
                            // comes off the left edge, because X moves right while Width shrinks,
                            // and the minimum height comes off the bottom edge.
                            result.X += i_minimumAnnotationSize.Width;
                            result.Width -= i_minimumAnnotationSize.Width;
                            result.Height -= i_minimumAnnotationSize.Height;
                            break;
                        // 右下隅
                        case DtResizeHandleType.RightBottom:
                            result.Union(i_resizeTargetRect.BottomRight);

                            // The area is grown to include the bottom-right corner, and the
                            // minimum size is taken off the left and top edges. For example,
                            // (0,0,100,100) with minimum (20,20) becomes (20,20,80,80).
                            result.X += i_minimumAnnotationSize.Width;
                            result.Width -= i_minimumAnnotationSize.Width;
                            result.Y += i_minimumAnnotationSize.Height;
                            result.Height -= i_minimumAnnotationSize.Height;
                            break;
                        // 左
                        case DtResizeHandleType.LeftCenter:
                            // The point is the midpoint of the target's left edge. Only the width
                            // is trimmed, from the right, so the vertical extent stays as the
                            // union left it.
                            var leftCenter = new Point(i_resizeTargetRect.Left, i_resizeTargetRect.Top + (i_resizeTargetRect.Height / 2));
                            result.Union(leftCenter);

                            result.Width -= i_minimumAnnotationSize.Width;
                            break;
                        // 上
                        case DtResizeHandleType.TopCenter:
                            // The point is the midpoint of the top edge, and only the height is
                            // trimmed, from the bottom.
                            var topCenter = new Point(i_resizeTargetRect.Left + (i_resizeTargetRect.Width / 2), i_resizeTargetRect.Top);
                            result.Union(topCenter);

                            result.Height -= i_minimumAnnotationSize.Height;
                            break;
                        // 右
                        case DtResizeHandleType.RightCenter:
                            // The point is the midpoint of the right edge. X moves right by the
                            // minimum width and Width shrinks by the same amount, so the right
                            // edge stays where it was.
                            var rightCenter = new Point(i_resizeTargetRect.Right, i_resizeTargetRect.Top + (i_resizeTargetRect.Height / 2));
                            result.Union(rightCenter);

                            result.X += i_minimumAnnotationSize.Width;
                            result.Width -= i_minimumAnnotationSize.Width;
                            break;
                        // 下
                        case DtResizeHandleType.BottomCenter:
                            // The point is the midpoint of the bottom edge. Y moves down by the
                            // minimum height and Height shrinks by the same amount, so the bottom
                            // edge stays where it was.
                            var bottomCenter = new Point(i_resizeTargetRect.Left + (i_resizeTargetRect.Width / 2), i_resizeTargetRect.Bottom);
                            result.Union(bottomCenter);

                            result.Y += i_minimumAnnotationSize.Height;
                            result.Height -= i_minimumAnnotationSize.Height;
                            break;
                        // Handle values not listed here leave the common area unchanged.
                        default: break;
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 矩形を再計算します。
        /// </summary>
        /// <param name="i_targetRect">再計算前の矩形。</param>
        /// <param name="i_horizontalChange">水平方向指が何ピクセル移動したを表す値。</param>
        /// <param name="i_verticalChange">垂直方向指が何ピクセル移動したを表す値。</param>
        /// <param name="i_resizingHandle">操作しているサイズ変更用のハンドル像。</param>
        /// <param name="i_minimumAnnotationSize">最小注釈情報サイズ</param>
        /// <returns>再計算後の矩形。</returns>
        protected static Rect ResizeRect( Rect i_targetRect, double i_horizontalChange, double i_verticalChange, DtResizeHandleType i_resizingHandle, Size i_minimumAnnotationSize)
        {
            Rect result = i_targetRect;

            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}, {3}", i_targetRect, i_horizontalChange, i_verticalChange, i_resizingHandle);

                // An empty target rectangle is returned as it is, because changing its members
                // would throw.
                if (false == result.IsEmpty)
                {
                    switch (i_resizingHandle)
                    {
                        // 左上隅, 左下隅, 左
                        case DtResizeHandleType.LeftTop:
                        case DtResizeHandleType.LeftBottom:
                        case DtResizeHandleType.LeftCenter:
                            // Left-side handles move the left edge and keep the right edge fixed.
                            // For example, (10,10,100,50) with a horizontal change of 30 and a
                            // minimum width of 20 becomes X=40, Width=70, and the right edge stays
                            // at 110.
                            if (result.Width - i_horizontalChange >= i_minimumAnnotationSize.Width)
                            {
                                result.Width = result.Width - i_horizontalChange;
                                result.X = result.X + i_horizontalChange;
                            }
                            else
                            {
                                // When the drag would make the rectangle narrower than the
                                // minimum, the left edge stops at the minimum distance from the
                                // right edge. With a horizontal change of 90 in the example above,
                                // X becomes 10+(100-20)=90 and Width becomes 20, so the right edge
                                // still sits at 110.
                                result.X = result.X + ( result.Width - i_minimumAnnotationSize.Width );
                                result.Width = i_minimumAnnotationSize.Width;
                            }
                            break;
                        // 右上隅, 右下隅, 右
                        case DtResizeHandleType.RightTop:
                        case DtResizeHandleType.RightBottom:
                        case DtResizeHandleType.RightCenter:
                            // Right-side handles keep X and change only the width, which is
                            // clamped up to the minimum. TopCenter and BottomCenter match no case
                            // in this switch, so their width stays the same.
                            if (result.Width + i_horizontalChange >= i_minimumAnnotationSize.Width)
                            {
                                result.Width = result.Width + i_horizontalChange;
                            }
                            else
                            {
                                result.Width = i_minimumAnnotationSize.Width;
                            }
                            break;
                    }

                    // The vertical axis is handled in a separate switch, so corner handles change
                    // both axes, while LeftCenter and RightCenter reach the default here and keep
                    // their height.
                    switch (i_resizingHandle)
                    {
                        // 左上隅, 右上隅, 上
                        case DtResizeHandleType.LeftTop:
                        case DtResizeHandleType.RightTop:
                        case DtResizeHandleType.TopCenter:
                            // Top handles mirror the left-handle logic: the bottom edge stays
                            // fixed, and if the height would drop below the minimum, the top stops
                            // at the minimum height above the bottom.
                            if (result.Height - i_verticalChange >= i_minimumAnnotationSize.Height)
                            {
                                result.Height = result.Height - i_verticalChange;
                                result.Y = result.Y + i_verticalChange;
                            }
                            else
                            {
                                result.Y = result.Y + (result.Height - i_minimumAnnotationSize.Height);
                                result.Height = i_minimumAnnotationSize.Height;
                            }
                            break;
                        // 左下隅, 右下隅, 下
                        case DtResizeHandleType.LeftBottom:
                        case DtResizeHandleType.RightBottom:
                        case DtResizeHandleType.BottomCenter:
                            // Bottom handles keep Y and add the change to the height, clamping it
                            // up to the minimum.
                            if (result.Height + i_verticalChange >= i_minimumAnnotationSize.Height)
                            {
                                result.Height = result.Height + i_verticalChange;
                            }
                            else
                            {
                                result.Height = i_minimumAnnotationSize.Height;
                            }
                            break;
                        default: break;
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// 矩形を再計算します。
        /// </summary>
        /// <param name="i_targetRect">再計算前の矩形。</param>
        /// <param name="i_horizontalChange">水平方向指が何ピクセル移動したを表す値。</param>
        /// <param name="i_verticalChange">垂直方向指が何ピクセル移動したを表す値。</param>
        /// <param name="i_resizingHandle">操作しているサイズ変更用のハンドル像。</param>
        /// <param name="i_availableRect">注釈レイヤ上で移動可能な範囲の指。</param>
        /// <param name="i_minimumAnnotationSize">最小注釈情報サイズ</param>
        /// <returns>再計算後の矩形。</returns>
        protected static Rect ResizeRect( Rect i_targetRect, double i_horizontalChange, double i_verticalChange, DtResizeHandleType i_resizingHandle, Rect i_availableRect, Size i_minimumAnnotationSize)
        {
            Rect result = i_targetRect;

            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}, {3}, {4}", i_targetRect, i_horizontalChange, i_verticalChange, i_resizingHandle, i_availableRect);

                // The unbounded resize, including its minimum-size handling, runs first. The
                // clamps below then adjust only the edge that the handle moves.
                result = ResizeRect(i_targetRect, i_horizontalChange, i_verticalChange, i_resizingHandle, i_minimumAnnotationSize);

                // An empty available area means there is no boundary, so the minimum-size result
                // is returned as it is.
                if ( false == i_availableRect.IsEmpty )
                {
                    switch ( i_resizingHandle )
                    {
                        // 左上隅, 左下隅, 左
                        case DtResizeHandleType.LeftTop:
                        case DtResizeHandleType.LeftBottom:
                        case DtResizeHandleType.LeftCenter:
                            // If the dragged left edge passes the area's left bound, it is pulled
                            // back to that bound and the width shrinks by the overshoot, so the
                            // right edge stays put. For example, with available X from 0, a result
                            // of (-20,10,130,50) becomes (0,10,110,50).
                            if ( result.Left < i_availableRect.Left )
                            {
                                result.Width -= ( i_availableRect.Left - result.Left );
                                result.X = i_availableRect.Left;
                            }
                            // If the left edge lies past the area's right bound, it is set to that
                            // bound, and the width grows by the same distance so the right edge
                            // does not move.
                            if ( i_availableRect.Right < result.Left )
                            {
                                result.Width += ( result.Left - i_availableRect.Right );
                                result.X = i_availableRect.Right;
                            }
                            break;
                        // 右上隅, 右下隅, 右
                        case DtResizeHandleType.RightTop:
                        case DtResizeHandleType.RightBottom:
                        case DtResizeHandleType.RightCenter:
                            // The right edge is extended to the area's left bound if it lies left
                            // of it. X is not changed.
                            if ( result.Right < i_availableRect.Left )
                            {
                                result.Width += ( i_availableRect.Left - result.Right );
                            }
                            // The right edge is pulled back to the area's right bound and the
                            // width shrinks by the overshoot. For example, a right edge at 520
                            // with a bound at 500 loses 20. A negative resulting width would make
                            // the Rect setter throw.
                            if ( i_availableRect.Right < result.Right )
                            {
                                result.Width -= (result.Right - i_availableRect.Right);
                            }
                            break;
                    }

                    switch ( i_resizingHandle )
                    {
                        // 左上隅, 右上隅, 上
                        case DtResizeHandleType.LeftTop:
                        case DtResizeHandleType.RightTop:
                        case DtResizeHandleType.TopCenter:
                            // The top edge is clamped to the area's top bound, and the height
                            // changes by the same amount so the bottom edge stays fixed.
                            if ( result.Top < i_availableRect.Top )
                            {
                                result.Height -= ( i_availableRect.Top - result.Top );
                                result.Y = i_availableRect.Top;
                            }
                            // A top edge lying below the area's bottom is moved up to that bottom
                            // bound, and the height grows so the bottom edge stays where it was.
                            if ( i_availableRect.Bottom < result.Top )
                            {
                                result.Height += (result.Top - i_availableRect.Bottom);
                                result.Y = i_availableRect.Bottom;
                            }
                            break;
                        // 左下隅, 右下隅, 下
                        case DtResizeHandleType.LeftBottom:
                        case DtResizeHandleType.RightBottom:
                        case DtResizeHandleType.BottomCenter:
                            // Bottom handles change only Height. The bottom edge is raised to the
                            // area's top bound if it lies above it, and lowered to the area's
                            // bottom bound if it lies below it.
                            if ( result.Bottom < i_availableRect.Top )
                            {
                                result.Height += ( i_availableRect.Top - result.Bottom );
                            }
                            if ( i_availableRect.Bottom < result.Bottom )
                            {
                                result.Height -= ( result.Bottom - i_availableRect.Bottom );
                            }
                            break;
                        default: break;
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 指定されたサイズをアスペクト比を保った状態のサイズに変換します。
        /// </summary>
        /// <param name="i_targetSize">対象のサイズ。</param>
        /// <param name="i_baseWidth">アスペクト比に使用する幅。</param>
        /// <param name="i_baseHeight">アスペクト比に使用する高さ。</param>
        /// <param name="i_minimunWidth">最小幅。</param>
        /// <param name="i_minimunHeight">最小高さ。</param>
        /// <returns>アスペクト比を保った状態のサイズ。</returns>
        protected static Size ConvertToAspectRatioSize( Size i_targetSize, double i_baseWidth, double i_baseHeight, double i_minimunWidth, double i_minimunHeight )
        {
            // Starts as Size.Empty so that, if a branch throws, that is the value logged on exit.
            Size result = Size.Empty;

            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}, {3}, {4}", i_targetSize, i_baseWidth, i_baseHeight, i_minimunWidth, i_minimunHeight);

                // "height" is the width implied by the target height at the base ratio, and
                // "width" is the height implied by the target width. For example, with a 4:2 base
                // and a target of (300,100), height=100*2=200 and width=300*0.5=150.
                var height = i_targetSize.Height * ( i_baseWidth / i_baseHeight );
                var width = i_targetSize.Width * ( i_baseHeight / i_baseWidth );

                // The checks are evaluated in order, and the first one that matches decides the
                // size. This branch and the next return the size built from the given minimum
                // width or minimum height at the base ratio.
                if ( height < i_minimunWidth )
                {
                    result = new Size( i_minimunWidth, i_minimunWidth * ( i_baseHeight / i_baseWidth ) );
                }
                else if ( width < i_minimunHeight )
                {
                    result = new Size( i_minimunHeight * ( i_baseWidth / i_baseHeight ), i_minimunHeight );
                }
                else if ( height < i_targetSize.Width )
                {
                    // This is reached when the implied width is smaller than the target width. In
                    // the 4:2 example, 200<300, so the result is (200, 200*0.5)=(200,100), which
                    // fits inside the target.
                    result = new Size( height, height * ( i_baseHeight / i_baseWidth ) );
                }
                else if ( width < i_targetSize.Height )
                {
                    // Here the implied height is smaller than the target height, so the result
                    // uses that height and widens it by the base ratio.
                    result = new Size( width * ( i_baseWidth / i_baseHeight ), width );
                }
                else
                {
                    // When neither implied value is smaller than the target, the two implied
                    // values are returned as they are. For example, a 4:2 base with a target of
                    // (200,100) yields (200,100). The WPF Size constructor throws
                    // ArgumentException for a negative width or height.
                    result = new Size( height, width );
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }
        #endregion
        #endregion
    }
}
