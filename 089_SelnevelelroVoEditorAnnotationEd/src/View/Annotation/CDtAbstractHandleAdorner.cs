/*
 * Base class for adorners that show resize handles around an annotation. BuildAdornerThumb creates
 * each handle as a CDtHandleThumb, sizes and styles it from a CDtHandleSettings, binds its
 * ViewScale and IsHitTestVisible to the data context, and appends it to the base's
 * m_visualChildren. Later operations, such as pushing a new draggable margin or finding the handle
 * being dragged, scan that list and skip children that are not handle thumbs. A custom style given
 * at construction overrides every settings object's StyleKey. Derived classes decide which handle
 * captures the mouse and how the thumbs react to edit-limit state, which
 * ChangeEditLimitStateCallBack forwards to ChangeThumbs.
 */
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation.Handle;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.DataConvert;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation
{
    /// <summary> ハンドルアドーナー抽象クラス </summary>
    internal abstract class CDtAbstractHandleAdorner : CDtAbstractAdorner
    {
        #region 定数定義
        /// <summary>デフォルトハンドルサイズ</summary>
        internal const int HANDLE_THUMB_SIZE = 10;
        #endregion
        #region フィールド定義
        /// <summary>ハンドル用スタイル</summary>
        protected Style m_handleCustomStyle;

        /// <summary>ハンドルのドラッグ可能領域(ViewControl表面積換算)</summary>
        protected double m_handleDraggableMargin;
        #endregion

        #region コンストラクタ
        /// <summary>コンストラクタ</summary>
        /// <param name="i_adornedElement">不可視領域提供元のUIElement</param>
        internal CDtAbstractHandleAdorner(UIElement i_adornedElement)
            : this(i_adornedElement, null)
        {
            // Chains to the two-argument constructor with no custom style, so the handles fall
            // back to each settings object's StyleKey. That constructor, including its own log
            // lines, runs before this body.
            try 
            {
                s_logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_adornedElement);
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>コンストラクタ</summary>
        /// <param name="i_adornedElement">不可視領域提供元のUIElement</param>
        /// <param name="i_customStyle">カスタムスタイル</param>
        internal CDtAbstractHandleAdorner(UIElement i_adornedElement, Style i_customStyle)
            : base(i_adornedElement)
        {
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_adornedElement, i_customStyle);
                
                // メンバ変数の初期化
                m_handleCustomStyle       = i_customStyle;
                // The margin starts at zero. Every handle built afterwards receives the current
                // value until SetHandleDraggableMargin replaces it.
                m_handleDraggableMargin   = 0.0D;
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region パブリックメソッド
        /// <summary> Returns a string that represents the current object.</summary>
        /// <returns> A string that represents the current object.</returns>
        public override string ToString()
        {
            // Reports only the base text; the stored style and margin are not included.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        /// <summary>ハンドルのドラッグ可能領域設定処理</summary>
        /// <param name="i_handleDraggableMargin">ハンドルのドラッグ可能領域</param>
        internal void SetHandleDraggableMargin(double i_handleDraggableMargin)
        {
            // Stores the margin first and then updates the handles that already exist, so handles
            // built later through ChangeHandleSetting receive the same value. Zero is accepted;
            // only negative values are rejected.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_handleDraggableMargin);

                // 不正値は例外
                if (i_handleDraggableMargin < 0d)
                {
                    // The exception is logged and then thrown before anything is stored, so a
                    // rejected value leaves the previous margin on every handle.
                    ArgumentOutOfRangeException e = new ArgumentOutOfRangeException("i_handleDraggableMargin");
                    CDtDefines.LOGGER.LogError("{0}", e.Message);
                    throw e;
                }

                // メンバ変数への設定 
                m_handleDraggableMargin = i_handleDraggableMargin; 

                // ハンドルを検索する
                for (var i = 0; i < m_visualChildren.Count; i++)
                {
                    // Children that are not CDtHandleThumb become null through the as-cast and are
                    // left untouched.
                    CDtHandleThumb thumb = m_visualChildren[i] as CDtHandleThumb;

                    // ハンドルが見つかった場合
                    if (thumb != null)
                    {
                        // ドラッグ可能領域設定
                        thumb.DraggableMargin = m_handleDraggableMargin;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>指定ハンドルをマウスキャプチャーに設定する処理</summary>
        /// <param name="i_handleType">
        ///     <para>ハンドル種別</para>
        /// </param>
        public abstract void CaptureMouse(DtResizeHandleType i_handleType);
        #endregion

        #region ナビゲーション
        /// <summary>編集可能状態変化時のコールバック処理</summary>
        protected override void ChangeEditLimitStateCallBack()
        {
            try
            {
                // EditLimitState is read when this override runs, so the derived ChangeThumbs
                // receives the state in effect at that moment rather than a cached one.
                s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // ハンドルの変化(主に有効・無効の変化)
                ChangeThumbs(EditLimitState);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>編集可能状態に合わせたハンドルを構成するThumbの状態遷移処理</summary>
        /// <param name="i_state">編集可能状態</param>
        protected abstract void ChangeThumbs(DtAnnotationEditLimitState i_state);

        #region static
        /// <summary>ハンドル(Thumb)にドラッグ関連のイベントハンドラを登録するメソッド</summary>
        /// <param name="i_thumb">ハンドル(Thumb)</param>
        /// <param name="i_startedEventHandler">ドラッグ開始イベントハンドラ</param>
        /// <param name="i_deltaEventHandler">ドラッグ処理イベントハンドラ</param>
        /// <param name="i_completedEventHandler">ドラッグ終了イベントハンドラ</param>
        protected static void AddThumbDragEventHandler(
            Thumb i_thumb,
            DragStartedEventHandler i_startedEventHandler,
            DragDeltaEventHandler i_deltaEventHandler,
            DragCompletedEventHandler i_completedEventHandler)
        {
            // A null thumb makes this a no-op, and each null handler is skipped on its own, so
            // callers can wire any subset of the three drag events. Calling it twice with the same
            // handlers subscribes them twice, and each then runs twice per event.
            try
            {
                s_logger.LogLocalFunctionStart(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}, {2}, {3}",
                    i_thumb,
                    i_startedEventHandler,
                    i_deltaEventHandler,
                    i_completedEventHandler);

                if (i_thumb != null)
                {
                    if (i_startedEventHandler != null)
                    {
                        // DragStartedのイベントハンドラ追加
                        i_thumb.DragStarted += i_startedEventHandler;
                    }

                    if (i_deltaEventHandler != null)
                    {
                        // DragDeltaのイベントハンドラ追加
                        i_thumb.DragDelta += i_deltaEventHandler;
                    }

                    if (i_completedEventHandler != null)
                    {
                        // DragCompletedのイベントハンドラ追加
                        i_thumb.DragCompleted += i_completedEventHandler;
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>ハンドル(Thumb)を返すメソッド</summary>
        /// <param name="i_handleType">生成するハンドルの種別</param>
        /// <param name="i_settings">ハンドルの各種設定を格納したインスタンス</param>
        /// <returns>生成されたThumb</returns>
        protected CDtHandleThumb BuildAdornerThumb(DtResizeHandleType i_handleType, CDtHandleSettings i_settings)
        {
            // Stays null if the settings check throws, so in that case the finally block logs a
            // null return.
            CDtHandleThumb thumb = null;

            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_handleType, i_settings);

                // 引数チェック
                if (i_settings == null)
                {
                    // Checked before anything is created, so a null settings object adds no thumb
                    // to the children list.
                    ArgumentNullException e = new ArgumentNullException("i_settings");
                    s_logger.LogError("{0}", e.Message);
                    throw e;
                }

                // Thumb生成
                thumb = new CDtHandleThumb(i_handleType);

                // Thumb設定
                ChangeHandleSetting(i_settings, thumb);

                // Thumb Size設定
                SetHandleBinding(thumb);
                
                // 生成したThumbをリストに追加
                m_visualChildren.Add(thumb);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", thumb);
            }

            // Returns the same instance that is now stored in m_visualChildren. If
            // ChangeHandleSetting throws, for example because FindResource cannot find the key,
            // the thumb is never added and the exception propagates.
            return thumb;
        }

        /// <summary>Thumbの各種設定変更処理</summary>
        /// <param name="i_settings">ハンドルの各種設定を格納したインスタンス</param>
        /// <param name="io_thumb">設定対象のThumb</param>
        protected void ChangeHandleSetting(CDtHandleSettings i_settings, CDtHandleThumb io_thumb)
        {
            // Works on any thumb, including one already in the list, so it can also restyle or
            // resize an existing handle in place.
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_settings, io_thumb);

                // 引数チェック
                if (i_settings == null)
                {
                    ArgumentNullException e = new ArgumentNullException("i_settings");
                    s_logger.LogError("{0}", e.Message);
                    throw e;
                }
                if (io_thumb == null)
                {
                    ArgumentNullException e = new ArgumentNullException("io_thumb");
                    s_logger.LogError("{0}", e.Message);
                    throw e;
                }

                // カーソル
                io_thumb.Width  = i_settings.Size;
                // Width and height both take Size, so every handle is square. The default
                // settings' Size of 0 yields a zero-sized thumb.
                io_thumb.Height = i_settings.Size;
                io_thumb.Cursor = i_settings.Cursor;
                // Uses the adorner's current margin, so a new handle matches the value from the
                // last SetHandleDraggableMargin call.
                io_thumb.DraggableMargin = m_handleDraggableMargin;

                // Precedence: a custom style supplied to the constructor wins over StyleKey. With
                // no custom style, a null StyleKey clears any style the thumb had.
                if (m_handleCustomStyle == null)
                {
                    // スタイルキー
                    if (i_settings.StyleKey != null)
                    {
                        // FindResource searches this adorner's resource lookup path and throws if
                        // the key is missing. A resource that is found but is not a Style becomes
                        // null through the as-cast, which clears the thumb's style.
                        Style style = FindResource(i_settings.StyleKey) as Style;
                        {
                            io_thumb.Style = style;
                        }
                    }
                    else
                    {
                        io_thumb.Style = null;
                    }
                }
                else
                {
                    io_thumb.Style = m_handleCustomStyle;
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Result = {0}", io_thumb);
            }
        }

        /// <summary>ドラッグ中のハンドルを取得するメソッド</summary>
        /// <returns>ドラッグ中のハンドル(null = ドラッグ中のハンドル無し)</returns>
        protected CDtHandleThumb GetDraggingHandle()
        {
            CDtHandleThumb dragHandle = null;

            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Scans in insertion order and stops at the first handle whose IsDragging is true.
                // A null result means no handle is being dragged, and children that are not
                // handles are ignored.
                for (var i = 0; i < m_visualChildren.Count; i++)
                {
                    CDtHandleThumb thumb = m_visualChildren[i] as CDtHandleThumb;

                    // ハンドルが取得でき、ドラッグ中のハンドルが見つかった場合
                    if ((thumb != null) && thumb.IsDragging == true)
                    {
                        // ドラッグ中のハンドル情報を保持し、抜ける
                        dragHandle = thumb;
                        break;
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", dragHandle);
            }

            return dragHandle;
        }

        /// <summary>ハンドル(Thumb)にドラッグ関連のイベントハンドラを解除するメソッド</summary>
        /// <param name="i_thumb">ハンドル(Thumb)</param>
        /// <param name="i_startedEventHandler">ドラッグ開始イベントハンドラ</param>
        /// <param name="i_deltaEventHandler">ドラッグ処理イベントハンドラ</param>
        /// <param name="i_completedEventHandler">ドラッグ終了イベントハンドラ</param>
        protected static void RemoveThumbDragEventHandler(
            Thumb i_thumb,
            DragStartedEventHandler i_startedEventHandler,
            DragDeltaEventHandler i_deltaEventHandler,
            DragCompletedEventHandler i_completedEventHandler)
        {
            // Removal works only with the same delegate instances that were passed to
            // AddThumbDragEventHandler. Removing a handler that was never added has no effect, and
            // null arguments are skipped as in the add path.
            try
            {
                s_logger
                    .LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}, {3}", 
                    i_thumb,
                    i_startedEventHandler,
                    i_deltaEventHandler,
                    i_completedEventHandler);

                if (i_thumb != null)
                {
                    if (i_startedEventHandler != null)
                    {
                        // DragStartedのイベントハンドラ解除
                        i_thumb.DragStarted -= i_startedEventHandler ;
                    }

                    if (i_deltaEventHandler != null)
                    {
                        // DragDeltaのイベントハンドラ解除
                        i_thumb.DragDelta -= i_deltaEventHandler;
                    }

                    if (i_completedEventHandler != null)
                    {
                        // DragCompletedのイベントハンドラ解除
                        i_thumb.DragCompleted -= i_completedEventHandler;
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>ハンドルバインド情報を設定する</summary>
        /// <param name="io_target">ターゲット</param>
        protected static void SetHandleBinding(CDtHandleThumb io_target)
        {
            // A null target is ignored. Neither binding sets a Source, so both resolve Scale and
            // IsHitTestVisible against the thumb's DataContext; if that context lacks these
            // properties, the bindings leave the defaults in place.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, 
                    "Argument1 = {0}", 
                    io_target);

                if (io_target != null)
                {
                    // ViewScaleの依存プロパティの設定
                    Binding viewScaleBinding = new Binding("Scale");
                    viewScaleBinding.Mode = BindingMode.OneWay;
                    // OneWay: a change of Scale in the data context flows into the thumb's
                    // ViewScale, but nothing flows back.
                    io_target.SetBinding(CDtHandleThumb.ViewScaleProperty, viewScaleBinding);

                    // IsHitTestVisibleの依存プロパティの設定
                    Binding isHitTestVisible = new Binding("IsHitTestVisible");
                    isHitTestVisible.Mode = BindingMode.OneWay;
                    // Binding IsHitTestVisible replaces any local value on the thumb, so hit
                    // testing follows the data context rather than being set directly on the
                    // handle.
                    io_target.SetBinding(UIElement.IsHitTestVisibleProperty, isHitTestVisible);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, 
                    "Result1 = {0}", 
                    io_target);                

            }
        }
        #endregion
        #endregion

        #region プロパティ定義
        /// <summary> ハンドル用の各種設定項目クラス </summary>
        protected class CDtHandleSettings
        {
            #region コンストラクタ
            /// <summary>コンストラクタ</summary>
            internal CDtHandleSettings()
            {
                // The default settings are an arrow cursor, size 0 and no style key. A thumb built
                // from them is zero-sized and unstyled unless the adorner has a custom style.
                try
                {
                    s_logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                    // メンバ変数を初期化
                    this.Cursor   = Cursors.Arrow;
                    this.Size = 0.0D;
                    this.StyleKey  = null;
                }
                finally
                {
                    s_logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
            }

            /// <summary>コンストラクタ</summary>
            /// <param name="i_size">ハンドルのサイズ</param>
            /// <param name="i_cursor">ハンドルのカーソル</param>
            /// <param name="i_styleKey">ハンドルに適用するスタイルキー名</param>
            internal CDtHandleSettings(double i_size, Cursor i_cursor, string i_styleKey)
            {
                // Stores the values as given, without checks, so a negative size, a null cursor or
                // a null style key passes straight through to ChangeHandleSetting.
                try
                {
                    s_logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}", i_size, i_cursor, i_styleKey);
                    // メンバ変数のを初期化
                    this.Size = i_size;
                    this.Cursor   = i_cursor;
                    this.StyleKey  = i_styleKey;
                }
                finally
                {
                    s_logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
            }
            #endregion

            #region プロパティ定義
            /// <summary>ハンドルのカーソル</summary>
            internal Cursor Cursor { get; set; }

            /// <summary>ハンドルのサイズ</summary>
            internal double Size { get; set; }

            /// <summary>ハンドルに適用するスタイルキー名</summary>
            internal string StyleKey { get; set; }
            #endregion

            #region パブリックメソッド
            /// <summary> Returns a string that represents the current object.</summary>
            /// <returns> A string that represents the current object.</returns>
            public override string ToString()
            {
                // Formats with the current culture, so Size follows the user's decimal separator,
                // and a null StyleKey prints as an empty field.
                return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0} Cursor: {1} Size: {2} StyleKey: {3}", base.ToString(), Cursor, Size, StyleKey);
            }
            #endregion
        }
        #endregion
    }
}
