/*
 * Draws a polygon annotation from an observable list of points and attaches a point adorner that
 * shows the handles. The constructor binds the thumb's Canvas position and size one-way to its own
 * RectX, RectY, RectWidth and RectHeight. It also binds the adorner's offsets and Points to the
 * thumb's own properties. When the Points property is replaced, the CollectionChanged subscription
 * moves from the old list to the new one, so edits inside the list also rebuild the shape and
 * redraw. While IsMoving is true, the shape is cached in m_movingGeometry with a frozen copy in
 * m_ghostGeometry. OnRender then draws the cached shape shifted by the drawing offsets, plus the
 * ghost outline at the original place. When the thumb is not moving, OnRender builds a fresh shape
 * on every render.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation
{
  /// <summary>
  ///     ポリゴンのサムクラスを表します。
  /// </summary>
  ///
  internal class CDtPolygonThumb : CDtAbstractShapeThumb
  {
    #region 静的フィールド

    /// <summary>
    ///    ポリゴンの座標 <c>DependencyProperty</c> プロパティを表します。
    /// </summary>
    internal static readonly DependencyProperty PointsProperty = DependencyProperty.Register(
      "Points",
      typeof(ObservableCollection<CDtPointData>),
      typeof(CDtPolygonThumb),
      new FrameworkPropertyMetadata(
        null,                                                                                            // 既定値
        FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange
        | FrameworkPropertyMetadataOptions.AffectsRender,                                                // 影響フラグ
        pointsPropertyChangedCallback
      )
    );
    #endregion

    #region プロパティ

    /// <summary>
    ///    ポリゴンの座標を取得または設定します。
    /// </summary>
    ///
    /// <value>
    ///    リストに含まれる座標を、多角形の輪郭をなす点をつないだときに、「始点(1番目)→2番目→…→n番目→…→終点(1番目)」に表される順に並べます。
    /// </value>
    internal ObservableCollection<CDtPointData> Points
    {
      // The value is null until a collection is assigned, and createGeometry then gives no shape.
      get { return (ObservableCollection<CDtPointData>)GetValue(PointsProperty); }
      // Assigning a new collection runs pointsPropertyChangedCallback, which changes the
      // change-handler subscription and triggers a redraw.
      set { SetValue(PointsProperty, value); }
    }
    #endregion

    #region コンストラクタ
    /// <summary>
    ///    <c>CDtPolygonThumb</c> クラスの新しいインスタンスを初期化します。
    /// </summary>
    public CDtPolygonThumb()
    {
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + (MethodBase.GetCurrentMethod()).Name);
        // The adorner is created with this thumb as its adorned element, so it is laid out over
        // the polygon.
        CDtPointAdorner pointAdorner = new CDtPointAdorner(this);
        // ハンドルのドラッグ可能な余白を設定する
        pointAdorner.SetHandleDraggableMargin(3d);
        // The adorner is stored in the inherited m_adorner field, which the bindings below and
        // InitializeResizeCommandBinding use.
        m_adorner = pointAdorner;

        {
          // X座標のバインディング
          Binding rectX = new Binding("RectX");
          // Setting Source to this ties the binding to this thumb rather than to the DataContext,
          // and OneWay means Canvas.Left follows RectX without writing back.
          rectX.Source = (object)this;
          rectX.Mode = BindingMode.OneWay;
          SetBinding(Canvas.LeftProperty, rectX);
        }
        {
          // Y座標のバインディング
          Binding rectY = new Binding("RectY");
          rectY.Source = (object)this;
          rectY.Mode = BindingMode.OneWay;
          SetBinding(Canvas.TopProperty, rectY);
        }
        {
          // 幅のバインディング
          Binding rectWidth = new Binding("RectWidth");
          rectWidth.Source = (object)this;
          rectWidth.Mode = BindingMode.OneWay;
          SetBinding(WidthProperty, rectWidth);
        }
        {
          // 高さのバインディング
          Binding rectHeight = new Binding("RectHeight");
          rectHeight.Source = (object)this;
          rectHeight.Mode = BindingMode.OneWay;
          SetBinding(HeightProperty, rectHeight);
        }
        {
          // 水平方向のオフセットのバインディング
          Binding horizontalDrawingOffset = new Binding("HorizontalDrawingOffset");
          horizontalDrawingOffset.Source = (object)this;
          horizontalDrawingOffset.Mode = BindingMode.OneWay;
          // The adorner's horizontal offset follows the thumb's drawing offset, so the handles
          // move with the shifted preview while the thumb is being moved.
          m_adorner.SetBinding(CDtPointAdorner.HorizontalOffsetProperty, horizontalDrawingOffset);
        }
        {
          // 垂直方向のオフセットのバインディング
          Binding verticalDrawingOffset = new Binding("VerticalDrawingOffset");
          verticalDrawingOffset.Source = (object)this;
          verticalDrawingOffset.Mode = BindingMode.OneWay;
          m_adorner.SetBinding(CDtPointAdorner.VerticalOffsetProperty, verticalDrawingOffset);
        }
        {
          // 座標のバインディング
          Binding points = new Binding("Points");
          points.Source = (object)this;
          points.Mode = BindingMode.OneWay;
          // The adorner's Points follows this thumb's Points property, so the handles are placed
          // from the same point list that the polygon is drawn from.
          m_adorner.SetBinding(CDtPointAdorner.PointsProperty, points);
        }
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + (MethodBase.GetCurrentMethod()).Name);
      }
    }
    #endregion

    #region メソッド

    /// <summary>
    ///    この <c>CDtPolygonThumb</c> インスタンスの表す文字列を返します。
    /// </summary>
    ///
    /// <returns>
    ///    <c>String</c>
    /// </returns>
    public override String ToString()
    {
      return (String.Format(CultureInfo.CurrentCulture, "Base: {0} Points: {1}", base.ToString(), Points));
    }
    /// <summary>
    ///    サムのリサイズに関するユーザーの入力を受け取るコマンド結合を初期化します。
    /// </summary>
    ///
    /// <param name='i_resizePreparing'>
    ///    拡大・縮小の準備に関するコマンド結合
    /// </param>
    /// <param name='i_resizeStarted'>
    ///    拡大・縮小の開始に関するコマンド結合
    /// </param>
    /// <param name='i_resizing'>
    ///    拡大・縮小の実行に関するコマンド結合
    /// </param>
    /// <param name='i_resizeCompleted'>
    ///    拡大・縮小の終了に関するコマンド結合
    /// </param>
    /// <param name='i_resizeCancel'>
    ///   拡大・縮小のキャンセルに関するコマンド結合
    /// </param>
    internal override void InitializeResizeCommandBinding(CommandBinding i_resizePreparing, CommandBinding i_resizeStarted, CommandBinding i_resizing, CommandBinding i_resizeCompleted, CommandBinding i_resizeCancel)
    {
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + (MethodBase.GetCurrentMethod()).Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_resizePreparing, i_resizeStarted, i_resizing, i_resizeCompleted, i_resizeCancel);
        // If the adorner is not a CDtPointAdorner, none of the bindings are registered and the
        // call only logs.
        var pointAdorner = m_adorner as CDtPointAdorner;
        if (pointAdorner != null)
        {
          // Each binding is handled on its own, and a null one is skipped. A non-null binding is
          // added to the adorner's CommandBindings so the adorner handles its command. Its command
          // is stored on the adorner as a RoutedCommand, which is null if the command is of
          // another type.
          if (i_resizePreparing != null)
          {
            m_adorner.CommandBindings.Add(i_resizePreparing);
            pointAdorner.ResizePreparingCommand = i_resizePreparing.Command as RoutedCommand;
          }
          if (i_resizeStarted != null)
          {
            m_adorner.CommandBindings.Add(i_resizeStarted);
            pointAdorner.ResizeStartedCommand = i_resizeStarted.Command as RoutedCommand;
          }
          if (i_resizing != null)
          {
            m_adorner.CommandBindings.Add(i_resizing);
            pointAdorner.ResizingCommand = i_resizing.Command as RoutedCommand;
          }
          if (i_resizeCompleted != null)
          {
            m_adorner.CommandBindings.Add(i_resizeCompleted);
            pointAdorner.ResizeCompletedCommand = i_resizeCompleted.Command as RoutedCommand;
          }
          if (i_resizeCancel != null)
          {
            m_adorner.CommandBindings.Add(i_resizeCancel);
            pointAdorner.ResizeCancelCommand = i_resizeCancel.Command as RoutedCommand;
          }
        }
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + (MethodBase.GetCurrentMethod()).Name);
      }
    }
    /// <summary>
    ///    <c>IsMoving</c> プロパティの変更が発生したときに呼ばれるコールバックメソッドです。
    /// </summary>
    ///
    /// <param name='i_object'>
    ///    呼び出し元の <c>DependencyObject</c>
    /// </param>
    /// <param name='io_eventArgs'>
    ///    <c>DependencyPropertyChanged</c> イベント発生時のイベントデータ
    /// </param>
    protected override void IsMovingPropertyChangedCallback(DependencyObject i_object, DependencyPropertyChangedEventArgs io_eventArgs)
    {
      try
      {
        // Entering the moving state captures the current shape and its ghost copy; leaving it
        // clears both, so OnRender goes back to building the shape directly.
        CDtDefines.LOGGER.LogLocalFunctionStart((MethodBase.GetCurrentMethod()).DeclaringType.Name + "." + (MethodBase.GetCurrentMethod()).Name, "Argument1 = {0} : Argument2 = {1}", i_object, io_eventArgs);
        // ポリゴンが移動状態にあるときにその描画に使われる形状を更新する
        updateMovingGeometries();
      }
      finally
      {
        CDtDefines.LOGGER.LogLocalFunctionEnd((MethodBase.GetCurrentMethod()).DeclaringType.Name + "." + (MethodBase.GetCurrentMethod()).Name, "Result1 = {0}", io_eventArgs);
      }
    }
    /// <summary>
    ///   描画処理を行います。
    /// </summary>
    ///
    /// <param name='drawingContext'>
    ///   描画用のコンテキスト
    /// </param>
    protected override void OnRender(DrawingContext drawingContext)
    {
      // Nothing is drawn unless rendering is enabled.
      if (drawingContext != null && IsRenderEnabled == true)
      {
        // While moving, the cached m_movingGeometry is drawn. Otherwise the else branch builds the
        // shape from the current points on each render.
        if (IsMoving == true)
        {
          // 移動時の描画形状はオフセットを適用して描画する
          if (!Double.IsNaN(HorizontalDrawingOffset) && !Double.IsNaN(VerticalDrawingOffset))
          {
            // When both offsets are valid numbers, the cached shape is shifted and drawn, and the
            // ghost is drawn at the original place. For example, offsets (10, -5) draw every point
            // 10 units right and 5 units up.
            if (m_movingGeometry != null)
            {
              // m_movingGeometry is not frozen, unlike the ghost, so its Transform can be replaced
              // on every render without rebuilding the shape.
              m_movingGeometry.Transform = new TranslateTransform(HorizontalDrawingOffset, VerticalDrawingOffset);
            }
            // 移動に使われる描画形状の描画
            drawingContext.DrawGeometry(Fill, Stroke, m_movingGeometry);
            // 移動元の描画形状の描画
            drawingContext.DrawGeometry(null, MovingStroke, m_ghostGeometry);
          }
          else
          {
            if (m_movingGeometry != null)
            {
              // If either offset is NaN, the old transform is cleared so a stale shift does not
              // remain, and no ghost is drawn.
              m_movingGeometry.Transform = null;
            }
            drawingContext.DrawGeometry(Fill, Stroke, m_movingGeometry);
          }
        }
        else
        {
          // 現在の座標から形状を作成して描画する
          drawingContext.DrawGeometry(Fill, Stroke, createGeometry());
        }
      }
    }
    /// <summary>
    ///    アノテーションの形状を取得します。
    /// </summary>
    ///
    /// <param name='i_parameter'>
    ///    形状を複製する際のオプション
    /// </param>
    ///
    /// <returns>
    ///    <c>Geometry</c> (値がnull参照でない場合は<c>StreamGeometry</c>)
    /// </returns>
    protected override Geometry AcquireGeometry(Object i_parameter)
    {
      // Returns null when Points is null or empty. i_parameter is only logged and does not affect
      // the result.
      Geometry geometry = null;
      try
      {
        CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + (MethodBase.GetCurrentMethod()).Name, "Argument1 = {0}", i_parameter);
        // A new StreamGeometry is built on each call, so the caller gets an object that is
        // independent of the moving cache.
        geometry = createGeometry();
      }
      finally
      {
        CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + (MethodBase.GetCurrentMethod()).Name, "Return = {0}", geometry);
      }
      return geometry;
    }

    /// <summary>
    ///    <c>Points</c> プロパティの変更が発生したときに呼ばれるコールバックメソッドです。
    /// </summary>
    ///    
    /// <param name='i_object'>
    ///    呼び出し元の <c>DependencyObject</c>
    /// </param>
    /// <param name='io_eventArgs'>
    ///    <c>DependencyPropertyChanged</c> イベント発生時のイベントデータ
    /// </param>
    private static void pointsPropertyChangedCallback(DependencyObject i_object, DependencyPropertyChangedEventArgs io_eventArgs)
    {
      try
      {
        CDtDefines.LOGGER.LogLocalFunctionStart((MethodBase.GetCurrentMethod()).DeclaringType.Name + "." + (MethodBase.GetCurrentMethod()).Name, "Argument1 = {0} : Argument2 = {1}", i_object, io_eventArgs);
        var polygon = i_object as CDtPolygonThumb;
        if (polygon != null)
        {
          // The handler is removed from the old list before being added to the new one, so a list
          // that has been replaced no longer triggers redraws of this thumb.
          var oldCollection = io_eventArgs.OldValue as ObservableCollection<CDtPointData>;
          if (oldCollection != null)
          {
            // 変化の通知を受け取る際に呼ばれるハンドラの登録解除
            oldCollection.CollectionChanged -= polygon.pointsCollectionChangedEventHandler;
          }
          var newCollection = io_eventArgs.NewValue as ObservableCollection<CDtPointData>;
          if (newCollection != null)
          {
            // 変化の通知を受け取る際に呼ばれるハンドラの登録
            newCollection.CollectionChanged += polygon.pointsCollectionChangedEventHandler;
            // ポリゴンが移動状態にあるときにその描画に使われる形状を更新する
            polygon.updateMovingGeometries();
          }
          polygon.InvalidateVisual();
        }
      }
      finally
      {
        CDtDefines.LOGGER.LogLocalFunctionEnd((MethodBase.GetCurrentMethod()).DeclaringType.Name + "." + (MethodBase.GetCurrentMethod()).Name, "Result1 = {0}", io_eventArgs);
      }
    }
    /// <summary>
    ///    <c>Points</c> プロパティの表す座標の <c>CollectionChanged</c> イベントが発生したときに呼ばれるコールバックメソッドです。
    /// </summary>
    ///
    /// <param name='i_sender'>
    ///    <c>Points</c> プロパティの表す座標
    /// </param>
    /// <param name='io_args'>
    ///    <c>NotifyCollectionChangedEventArgs</c> イベントデータ
    /// </param>
    private void pointsCollectionChangedEventHandler(Object i_sender, NotifyCollectionChangedEventArgs io_args)
    {
      // All five collection actions are handled the same way. For example, adding a point during a
      // move rebuilds both the moving shape and the ghost from the new list.
      switch (io_args.Action)
      {
      case NotifyCollectionChangedAction.Add:
      case NotifyCollectionChangedAction.Remove:
      case NotifyCollectionChangedAction.Replace:
      case NotifyCollectionChangedAction.Move:
      case NotifyCollectionChangedAction.Reset:
        // ポリゴンが移動状態にあるときにその描画に使われる形状を更新する
        updateMovingGeometries();
        // 描画を更新する
        InvalidateVisual();
        break;
      }
    }
    /// <summary>
    /// ポリゴンを構成する <c>Geometory</c> オブジェクトを生成します。
    /// </summary>
    /// 
    /// <returns>
    ///   <c>Point</c> の列挙から作成された <c>Geometry</c>
    /// </returns>
    private Geometry createGeometry()
    {
      Geometry geometry = null;
      // With no points the result stays null, and no figure is started.
      if (Points != null && 0 < (Points.Count))
      {
        List<Point> rest = new List<Point>();
        // Only points from index 1 on go into rest; Points[0] becomes the figure's start point.
        for (int i = 1; i < (Points.Count); ++i)
        {
          rest.Add(new Point(Points[i].X, Points[i].Y));
        }
        var geo = new StreamGeometry();
        // With Nonzero, the areas where a self-crossing outline overlaps itself are filled too,
        // instead of being left as holes as EvenOdd would leave them.
        geo.FillRule = FillRule.Nonzero;
        // The using block closes the context when it ends, which completes the geometry before it
        // is returned.
        using (StreamGeometryContext context = geo.Open())
        {
          // The figure is both filled and closed, so an edge back to the first point is added
          // automatically. For example, (0,0), (10,0), (10,10) gives a triangle whose last edge
          // goes back to (0,0).
          context.BeginFigure(new Point(Points[0].X, Points[0].Y), true, true);
          // A single point gives a figure with no segments.
          if (0 < rest.Count)
          {
            context.PolyLineTo(rest, true, true);
          }
        }
        geometry = geo;
      }
      return geometry;
    }
    /// <summary>
    ///    移動中の形状を更新します。
    /// </summary>
    private void updateMovingGeometries()
    {
      // 形状の再作成
      if (IsMoving == true)
      {
        // The shape is taken from Points at the moment of the call, which is why any change to the
        // list calls this method again.
        m_movingGeometry = createGeometry();
        if (m_movingGeometry != null)
        {
          // The ghost is a copy of the shape before any transform is set on it. Freezing it makes
          // it read-only, so it stays at the original place while m_movingGeometry is shifted.
          m_ghostGeometry = m_movingGeometry.CloneCurrentValue();
          m_ghostGeometry.Freeze();
        }
      }
      else
      {
        // Outside a move both caches are cleared; OnRender does not use them in that state.
        m_movingGeometry = null;
        m_ghostGeometry = null;
      }
    }

    #endregion

    #region フィールド

    /// <summary>
    ///    移動時に描画に使用する <c>Geometry</c> オブジェクト
    /// </summary>
    private Geometry m_movingGeometry;

    /// <summary>
    ///    移動時に元の位置への描画に使用する <c>Geometry</c> オブジェクト
    /// </summary>
    private Geometry m_ghostGeometry;

    #endregion
  }
}
