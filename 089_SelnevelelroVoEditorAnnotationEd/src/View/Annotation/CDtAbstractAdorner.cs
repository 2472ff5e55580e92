/*
 * Serves as an abstract WPF adorner base that keeps an edit-limit value and a list of child
 * visuals. The edit-limit dependency property starts at None, and a change to it marks the adorner
 * for re-rendering. The change also reaches the static property-changed callback, which passes it
 * on to the virtual ChangeEditLimitStateCallBack so subclasses can react. GetVisualChild and
 * VisualChildrenCount both read m_visualChildren. Subclasses therefore show child visuals by
 * adding them to that collection, which the constructor creates before any other use.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using System;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation
{
  /// <summary>
  /// 編集制限を保持するアドーナの基底クラスを表します。
  /// </summary>
  internal abstract class CDtAbstractAdorner : Adorner
  {
    #region メンバ
    /// <summary>
    /// ロガー
    /// </summary>
    protected static CIwLogger s_logger = CIwLogManager.GetLogger("ANO");
    #endregion

    #region 依存関係プロパティ

    /// <summary>
    ///    編集制限 <c>DependencyProperty</c> プロパティを表します。
    /// </summary>
    internal static readonly DependencyProperty EditLimitStateProperty = DependencyProperty.Register(
      "EditLimitState",
      typeof(DtAnnotationEditLimitState),
      typeof(CDtAbstractAdorner),
       new FrameworkPropertyMetadata(
        DtAnnotationEditLimitState.None, // 既定値
        FrameworkPropertyMetadataOptions.AffectsRender,
        editLimitStatePropertyChangedCallback
      )
    );
    #endregion

    #region プロパティ

    /// <summary>
    ///    編集制限を取得または設定します。
    /// </summary>
    ///
    /// <value>
    ///    <c>DtAnnotationEditLimitState</c>
    /// </value>
    /// 
    internal DtAnnotationEditLimitState EditLimitState
    {
      // Until a value is set, this returns the registered default DtAnnotationEditLimitState.None.
      get { return (DtAnnotationEditLimitState)GetValue(EditLimitStateProperty); }
      // WPF runs editLimitStatePropertyChangedCallback only when the effective value really
      // changes, so setting the same state again does not reach ChangeEditLimitStateCallBack.
      set { SetValue(EditLimitStateProperty, value); }
    }
    #endregion

    #region メンバ変数

    /// <summary>
    /// 表示の階層の集まりを保持しているコレクション 
    /// </summary>
    protected VisualCollection m_visualChildren;
    #endregion

    #region メソッド

    /// <summary>
    ///    <c>CDtAbstractAdorner</c> クラスの新しいインスタンスを初期化します。
    /// </summary>
    /// 
    /// <param name='i_adornedElement'>
    ///    装飾される <c>UIElement</c>
    /// </param>
    internal CDtAbstractAdorner(UIElement i_adornedElement) : base(i_adornedElement)
    {
      // The try/finally makes sure the end entry is logged even if creating the collection throws.
      try
      {
        s_logger.LogFunctionStart(GetType().Name + "." + (MethodBase.GetCurrentMethod()).Name);
        // The collection is created with this adorner as its parent, so visuals added to it become
        // visual children of the adorner. Both overrides below read this field.
        m_visualChildren = new VisualCollection(this);
      }
      finally
      {
        s_logger.LogFunctionEnd(GetType().Name + "." + (MethodBase.GetCurrentMethod()).Name);
      }
    }

    /// <summary>
    ///    この <c>CDtAbstractAdorner</c> インスタンスの表す文字列を返します。
    /// </summary>
    ///
    /// <returns>
    ///    <c>String</c>
    /// </returns>
    public override String ToString()
    {
      // The output includes VisualChildrenCount, which reads m_visualChildren, so this depends on
      // the constructor having created the collection.
      return (String.Format(CultureInfo.CurrentCulture, "Base: {0} EditLimitState: {1} VisualChildrenCount: {2}", base.ToString(), EditLimitState, VisualChildrenCount));
    }

    /// <summary>
    ///    指定したインデックスの描画の子を返却します。
    /// </summary>
    /// 
    /// <param name='index'>
    ///    階層のインデックス
    /// </param>
    protected override Visual GetVisualChild(int index)
    {
      // The index is not checked here; an index outside 0..VisualChildrenCount-1 is left to the
      // VisualCollection indexer.
      return m_visualChildren[index];
    }
    /// <summary>
    ///    描画の子の数を返却します。
    /// </summary>
    protected override int VisualChildrenCount { get { return m_visualChildren.Count; } }

    /// <summary>
    ///    編集制限が変更された際に呼び出します。
    /// </summary>
    protected virtual void ChangeEditLimitStateCallBack()
    {
      // The base implementation only logs the start and end. Subclasses override this to react
      // when EditLimitState changes.
      try
      {
        s_logger.LogLocalFunctionStart(GetType().Name + "." + (MethodBase.GetCurrentMethod()).Name);
      }
      finally
      {
        s_logger.LogLocalFunctionEnd(GetType().Name + "." + (MethodBase.GetCurrentMethod()).Name);
      }
    }

    /// <summary>
    /// 編集制限が変更された際に呼び出します。
    /// </summary>
    /// <param name="i_object"> オブジェクト </param>
    /// <param name="io_eventArgs"> イベント引数 </param>
    private static void editLimitStatePropertyChangedCallback(DependencyObject i_object, DependencyPropertyChangedEventArgs io_eventArgs)
    {
      try
      {
        // The method is static, so the logged name comes from the declaring type rather than
        // GetType().
        s_logger.LogLocalFunctionStart((MethodBase.GetCurrentMethod()).DeclaringType.Name + "." + (MethodBase.GetCurrentMethod()).Name,
          "Argument = {0}, {1}", i_object, io_eventArgs);
        // The as-cast makes the callback ignore any object that is not a CDtAbstractAdorner
        // instead of throwing.
        var adorner = i_object as CDtAbstractAdorner;
        if (adorner != null)
        {
          // Virtual dispatch runs the override of the concrete adorner whose EditLimitState
          // changed.
          adorner.ChangeEditLimitStateCallBack();
        }
      }
      finally
      {
        s_logger.LogLocalFunctionEnd((MethodBase.GetCurrentMethod()).DeclaringType.Name + "." + (MethodBase.GetCurrentMethod()).Name,
          "Result = {0}", io_eventArgs);
      }
    }
    #endregion
  }
}
