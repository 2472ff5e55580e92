/*
 * Draws a rectangle annotation sized by RectWidth and RectHeight, and attaches a
 * corner-and-midpoint adorner that shows the resize handles. The constructor binds the thumb's
 * Canvas position and size one-way to its own RectX, RectY, RectWidth and RectHeight. The
 * adorner's layout size and offsets are bound to the same properties. Unlike the polygon thumb, no
 * shape is cached: OnRender builds its rectangles on each call. While moving, it draws a shifted
 * filled copy and an outline at the original place. AcquireGeometry returns a new rectangle in the
 * thumb's local coordinates. InitializeResizeCommandBinding registers the resize commands on the
 * adorner.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using System;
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
  ///     長方形のサムクラスを表します。
  /// </summary>
  ///
  internal class CDtRectThumb : CDtAbstractShapeThumb
  {
    #region コンストラクタ
    /// <summary>
    ///    <c>CDtRectThumb</c> クラスの新しいインスタンスを初期化します。
    /// </summary>
    public CDtRectThumb()
    {
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + (MethodBase.GetCurrentMethod()).Name);
        // The adorner is created with this thumb as its adorned element, and a 3-unit margin is
        // set for dragging its handles.
        var cornerAndMidpointAdorner = new CDtCornerAndMidpointAdorner(this);
        // ハンドルのドラッグ可能な余白を設定する
        cornerAndMidpointAdorner.SetHandleDraggableMargin(3d);
        // The adorner is stored in the inherited m_adorner field, which the bindings below and
        // InitializeResizeCommandBinding use.
        m_adorner = cornerAndMidpointAdorner;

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
          // The same binding sets both the adorner's layout width, a property registered on
          // CDtCornerAdorner, and the thumb's Width. The handles are therefore placed from the
          // same RectWidth that sizes the rectangle.
          m_adorner.SetBinding(CDtCornerAdorner.LayoutWidthProperty, rectWidth);
          SetBinding(WidthProperty, rectWidth);
        }
        {
          // 高さのバインディング
          Binding rectHeight = new Binding("RectHeight");
          rectHeight.Source = (object)this;
          rectHeight.Mode = BindingMode.OneWay;
          // The same binding also drives the thumb's Height on the next line, so the adorner's
          // layout height and the drawn height both follow RectHeight.
          m_adorner.SetBinding(CDtCornerAdorner.LayoutHeightProperty, rectHeight);
          SetBinding(HeightProperty, rectHeight);
        }
        {
          // 水平方向のオフセットのバインディング
          Binding horizontalDrawingOffset = new Binding("HorizontalDrawingOffset");
          horizontalDrawingOffset.Source = (object)this;
          horizontalDrawingOffset.Mode = BindingMode.OneWay;
          // The adorner's offsets follow the thumb's drawing offsets, so the handles move with the
          // shifted preview while the thumb is being moved.
          m_adorner.SetBinding(CDtCornerAdorner.HorizontalOffsetProperty, horizontalDrawingOffset);
        }
        {
          // 垂直方向のオフセットのバインディング
          Binding verticalDrawingOffset = new Binding("VerticalDrawingOffset");
          verticalDrawingOffset.Source = (object)this;
          verticalDrawingOffset.Mode = BindingMode.OneWay;
          m_adorner.SetBinding(CDtCornerAdorner.VerticalOffsetProperty, verticalDrawingOffset);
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
    ///    この <c>CDtRectThumb</c> インスタンスの表す文字列を返します。
    /// </summary>
    ///
    /// <returns>
    ///    <c>String</c>
    /// </returns>
    public override String ToString()
    {
      return (String.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString()));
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
        // If the adorner is not a CDtCornerAndMidpointAdorner, none of the bindings are registered
        // and the call only logs.
        var cornerAndMidpointAdorner = m_adorner as CDtCornerAndMidpointAdorner;
        if (cornerAndMidpointAdorner != null)
        {
          // Each binding is handled on its own, and a null one is skipped. A non-null binding is
          // added to the adorner's CommandBindings so the adorner handles its command. Its command
          // is stored on the adorner as a RoutedCommand, which is null if the command is of
          // another type.
          if (i_resizePreparing != null)
          {
            m_adorner.CommandBindings.Add(i_resizePreparing);
            cornerAndMidpointAdorner.ResizePreparingCommand = i_resizePreparing.Command as RoutedCommand;
          }
          if (i_resizeStarted != null)
          {
            m_adorner.CommandBindings.Add(i_resizeStarted);
            cornerAndMidpointAdorner.ResizeStartedCommand = i_resizeStarted.Command as RoutedCommand;
          }
          if (i_resizing != null)
          {
            m_adorner.CommandBindings.Add(i_resizing);
            cornerAndMidpointAdorner.ResizingCommand = i_resizing.Command as RoutedCommand;
          }
          if (i_resizeCompleted != null)
          {
            m_adorner.CommandBindings.Add(i_resizeCompleted);
            cornerAndMidpointAdorner.ResizeCompletedCommand = i_resizeCompleted.Command as RoutedCommand;
          }
          if (i_resizeCancel != null)
          {
            m_adorner.CommandBindings.Add(i_resizeCancel);
            cornerAndMidpointAdorner.ResizeCancelCommand = i_resizeCancel.Command as RoutedCommand;
          }
        }
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + (MethodBase.GetCurrentMethod()).Name);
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
        // Both offsets must be valid numbers; a move with a NaN offset falls to the else branch
        // and is drawn at rest. For example, offsets (20, 5) and a size of 100×50 give a filled
        // rectangle from (20,5) to (120,55) and an outline from (0,0) to (100,50).
        if (IsMoving == true && !Double.IsNaN(HorizontalDrawingOffset) && !Double.IsNaN(VerticalDrawingOffset))
        {
          drawingContext.DrawRectangle(Fill, Stroke, new Rect(HorizontalDrawingOffset, VerticalDrawingOffset, RectWidth, RectHeight));
          // The outline at the origin has no fill and uses MovingStroke, marking where the
          // rectangle was before the move.
          drawingContext.DrawRectangle(null, MovingStroke, new Rect(0d, 0d, RectWidth, RectHeight));
        }
        else
        {
          // The rectangle is drawn in local coordinates from (0,0), because the position comes
          // from the Canvas.Left and Canvas.Top bindings.
          drawingContext.DrawRectangle(Fill, Stroke, new Rect(0d, 0d, RectWidth, RectHeight));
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
    ///    <c>Geometry</c>
    /// </returns>
    protected override Geometry AcquireGeometry(Object i_parameter)
    {
      Geometry geometry = null;
      try
      {
        CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + (MethodBase.GetCurrentMethod()).Name, "Argument1 = {0}", i_parameter);
        // The rectangle is in local coordinates and does not include RectX or RectY. A new
        // geometry is created on each call, and i_parameter is only logged.
        geometry = new RectangleGeometry(new Rect(0d, 0d, RectWidth, RectHeight));
      }
      finally
      {
        CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + (MethodBase.GetCurrentMethod()).Name, "Return = {0}", geometry);
      }
      return geometry;
    }

    #endregion
  }
}
