/*
 * Builds an ItemsControl whose items are hosted in RibbonControl containers. Items that are
 * already RibbonControl are used directly, and any other item is wrapped in a new one. The control
 * reuses the ribbon's tooltip, quick access toolbar, mouse-over brush and KeyTip properties
 * through AddOwner, so ribbon services read and write them on this control as they would on a
 * ribbon control. The static constructor registers a class handler for KeyTipAccessedEvent. A
 * static thunk forwards that event to the virtual OnKeyTipAccessed, which moves focus into the
 * first usable item when the control sits in the quick access toolbar. Instance construction
 * serializes InitializeComponent under a static lock and logs entry and exit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Media;

namespace Selnevel.elroVo.CommonUI.Controls.Ribbon
{
  /// <summary>
  /// 縦にリボンスタックを生成するコントロール
  /// デザイナー上ではItemsControlの各アイテムに、WPFのRibbonControlを設定し、
  /// 利用者側がこのRibbonStackControlを利用する際は、RibbonControlをこのコントロールのItemsに追加すればよい。
  /// 例）<ribbon:CDtRibbonStackControl>
  ///       <RibbonControl Label="Item1"/>
  ///       <RibbonControl Label="Item2"/>
  ///       <RibbonControl Label="Item3"/>
  ///     </ribbon:CDtRibbonStackControl>
  /// </summary>
  public partial class CDtRibbonStackControl : System.Windows.Controls.ItemsControl
  {
    // スレッドセーフを保障
    private static readonly Type s_localType = typeof(CDtRibbonStackControl);
    /// <summary>
    /// This lock is shared by all instances, so only one constructor at a time runs
    /// InitializeComponent.
    /// </summary>
    private static object s_lockObject = new object();

    #region 依存関係プロパティ
    /// <summary>
    /// ToolTipTitle依存プロパティ
    /// </summary>
    public static readonly DependencyProperty ToolTipTitleProperty = RibbonControlService.ToolTipTitleProperty.AddOwner(s_localType, new FrameworkPropertyMetadata(CDtRibbonHelper.OnRibbonToolTipPropertyChanged));

    /// <summary>
    /// ToolTipTitleプロパティ
    /// </summary>
    public string ToolTipTitle
    {
      // Each CLR wrapper goes through the RibbonControlService accessors rather than GetValue and
      // SetValue, so it reads and writes the shared registered property.
      get { return RibbonControlService.GetToolTipTitle(this); }
      set { RibbonControlService.SetToolTipTitle(this, value); }
    }
    /// <summary>
    /// ToolTipDescription依存プロパティ
    /// </summary>
    public static readonly DependencyProperty ToolTipDescriptionProperty = RibbonControlService.ToolTipDescriptionProperty.AddOwner(s_localType, new FrameworkPropertyMetadata(CDtRibbonHelper.OnRibbonToolTipPropertyChanged));

    /// <summary>
    /// ToolTipDescriptionプロパティ
    /// </summary>
    public string ToolTipDescription
    {
      get { return RibbonControlService.GetToolTipDescription(this); }
      set { RibbonControlService.SetToolTipDescription(this, value); }
    }
    /// <summary>
    /// ToolTipImageSource依存プロパティ
    /// </summary>
    public static readonly DependencyProperty ToolTipImageSourceProperty = RibbonControlService.ToolTipImageSourceProperty.AddOwner(s_localType, new FrameworkPropertyMetadata(CDtRibbonHelper.OnRibbonToolTipPropertyChanged));

    /// <summary>
    /// ToolTipImageSourceプロパティ
    /// </summary>
    public ImageSource ToolTipImageSource
    {
      get { return RibbonControlService.GetToolTipImageSource(this); }
      set { RibbonControlService.SetToolTipImageSource(this, value); }
    }

    /// <summary>
    /// ToolTipFooterTitle依存プロパティ
    /// </summary>
    public static readonly DependencyProperty ToolTipFooterTitleProperty = RibbonControlService.ToolTipFooterTitleProperty.AddOwner(s_localType, new FrameworkPropertyMetadata(CDtRibbonHelper.OnRibbonToolTipPropertyChanged));

    /// <summary>
    /// ToolTipFooterTitleプロパティ
    /// </summary>
    public string ToolTipFooterTitle
    {
      get { return RibbonControlService.GetToolTipFooterTitle(this); }
      set { RibbonControlService.SetToolTipFooterTitle(this, value); }
    }
    /// <summary>
    /// ToolTipFooterDescription依存プロパティ
    /// </summary>
    public static readonly DependencyProperty ToolTipFooterDescriptionProperty = RibbonControlService.ToolTipFooterDescriptionProperty.AddOwner(s_localType, new FrameworkPropertyMetadata(CDtRibbonHelper.OnRibbonToolTipPropertyChanged));

    /// <summary>
    /// ToolTipFooterDescriptionプロパティ
    /// </summary>
    public string ToolTipFooterDescription
    {
      get { return RibbonControlService.GetToolTipFooterDescription(this); }
      set { RibbonControlService.SetToolTipFooterDescription(this, value); }
    }
    /// <summary>
    /// ToolTipFooterImageSource依存プロパティ
    /// </summary>
    public static readonly DependencyProperty ToolTipFooterImageSourceProperty = RibbonControlService.ToolTipFooterImageSourceProperty.AddOwner(s_localType, new FrameworkPropertyMetadata(CDtRibbonHelper.OnRibbonToolTipPropertyChanged));

    /// <summary>
    /// ToolTipFooterImageSourceプロパティ
    /// </summary>
    public ImageSource ToolTipFooterImageSource
    {
      get { return RibbonControlService.GetToolTipFooterImageSource(this); }
      set { RibbonControlService.SetToolTipFooterImageSource(this, value); }
    }

    /// <summary>
    /// Ribbon依存プロパティ
    /// </summary>
    public static readonly DependencyProperty RibbonProperty = RibbonControlService.RibbonProperty.AddOwner(s_localType);

    /// <summary>
    /// Ribbonプロパティ
    /// </summary>
    public System.Windows.Controls.Ribbon.Ribbon Ribbon
    {
      // This wrapper has only a getter, so code outside the ribbon services cannot assign Ribbon
      // through it.
      get { return RibbonControlService.GetRibbon(this); }
    }

    /// <summary>
    /// MouseOverBorderBrush依存プロパティ
    /// </summary>
    public static readonly DependencyProperty MouseOverBorderBrushProperty = RibbonControlService.MouseOverBorderBrushProperty.AddOwner(s_localType);

    /// <summary>
    /// MouseOverBorderBrushプロパティ
    /// </summary>
    public Brush MouseOverBorderBrush
    {
      get { return RibbonControlService.GetMouseOverBorderBrush(this); }
      set { RibbonControlService.SetMouseOverBorderBrush(this, value); }
    }
    /// <summary>
    /// MouseOverBackground依存プロパティ
    /// </summary>
    public static readonly DependencyProperty MouseOverBackgroundProperty = RibbonControlService.MouseOverBackgroundProperty.AddOwner(s_localType);

    /// <summary>
    /// MouseOverBackgroundプロパティ
    /// </summary>
    public Brush MouseOverBackground
    {
      get { return RibbonControlService.GetMouseOverBackground(this); }
      set { RibbonControlService.SetMouseOverBackground(this, value); }
    }


    /// <summary>
    /// IsInQuickAccessToolBar 依存関係プロパティ
    /// </summary>
    public static readonly DependencyProperty IsInQuickAccessToolBarProperty = RibbonControlService.IsInQuickAccessToolBarProperty.AddOwner(s_localType);

    /// <summary>
    /// IsInQuickAccessToolBar プロパティ
    /// </summary>
    public bool IsInQuickAccessToolBar
    {
      // This wrapper is also read-only and is the flag OnKeyTipAccessed checks before moving
      // focus.
      get { return RibbonControlService.GetIsInQuickAccessToolBar(this); }
    }


    /// <summary>
    /// QuickAccessToolBarId 依存関係プロパティ
    /// </summary>
    public static readonly DependencyProperty QuickAccessToolBarIdProperty = RibbonControlService.QuickAccessToolBarIdProperty.AddOwner(s_localType);

    /// <summary>
    /// QuickAccessToolBarId プロパティ
    /// </summary>
    public object QuickAccessToolBarId
    {
      get { return RibbonControlService.GetQuickAccessToolBarId(this); }
      set { RibbonControlService.SetQuickAccessToolBarId(this, value); }
    }


    /// <summary>
    /// CanAddToQuickAccessToolBarDirectly 依存関係プロパティ
    /// </summary>
    public static readonly DependencyProperty CanAddToQuickAccessToolBarDirectlyProperty =
      RibbonControlService.CanAddToQuickAccessToolBarDirectlyProperty.AddOwner(s_localType, new FrameworkPropertyMetadata(true));
    /// <summary>
    /// CanAddToQuickAccessToolBarDirectly プロパティ
    /// </summary>
    public bool CanAddToQuickAccessToolBarDirectly
    {
      get { return RibbonControlService.GetCanAddToQuickAccessToolBarDirectly(this); }
      set { RibbonControlService.SetCanAddToQuickAccessToolBarDirectly(this, value); }
    }


    /// <summary>
    /// KeyTip データ項目。
    /// </summary>
    public static readonly DependencyProperty KeyTipProperty = KeyTipService.KeyTipProperty.AddOwner(s_localType);

    /// <summary>
    /// KeyTip を取得または設定します。
    /// </summary>
    public string KeyTip
    {
      get { return KeyTipService.GetKeyTip(this); }
      set { KeyTipService.SetKeyTip(this, value); }
    }

    /// <summary>
    /// 静的コンストラクタ。
    /// </summary>
    static CDtRibbonStackControl()
    {
      //KeyTip の付加
      //  この Control は Ribbon の子孫要素では ないため、KeyTip は最適な配置情報を受け取っているだけとなる。
      //  したがって、この Control は AccessText コントロール自身で処理を行わない限り、狙ったように表示されない
      //  このため、本 Control に入力を行う朱犬で処理を自己完結させたほうが確実なので、そのように実装する。

      EventManager.RegisterClassHandler(s_localType, KeyTipService.KeyTipAccessedEvent, new KeyTipAccessedEventHandler(OnKeyTipAccessedThunk));
    }

    #endregion 依存関係プロパティ

    #region パブリックメソッド
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public CDtRibbonStackControl()
    {
      // The finally block writes the end log even when InitializeComponent throws.
      try
      {
        // The log name is built through reflection from the declaring type and method on every
        // construction.
        CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
        lock (s_lockObject)
        {
          // InitializeComponent runs under the shared lock taken just above.
          this.InitializeComponent();
        }
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
      }
    }

    /// <summary>
    /// アイテム用のコンテナ生成
    /// </summary>
    /// <returns></returns>
    protected override DependencyObject GetContainerForItemOverride()
    {
      // アイテム用のコンテナを生成
      return new RibbonControl();
    }

    /// <summary>
    /// 渡されたアイテムがこのコントロールのアイテム用のコンテナかを判断
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    protected override bool IsItemItsOwnContainerOverride(object item)
    {
      // RibbonControlのメソッドで判定
      return (item is RibbonControl);
    }

    /// <summary>
    /// The class handler is static, so the sender is cast back to the instance. Because the handler
    /// is registered on this type, the sender is this class or a subclass, and the event reaches
    /// the overridable instance method.
    /// </summary>
    private static void OnKeyTipAccessedThunk(object sender, KeyTipAccessedEventArgs e)
    {
      ((CDtRibbonStackControl)sender).OnKeyTipAccessed(e);
    }

    /// <summary>
    /// KeyTipService.KeyTipAccessedEvent イベントを呼び出します。このメソッドは、このクラスまたはそのサブクラスで OnKeyTipAccessed (KeyTipAccessedEventArgs) をオーバーライドするときに、基底クラスで OnKeyTipAccessed (KeyTipAccessedEventArgs) メソッドを呼び出して、登録済みのハンドラーによってイベントが処理される場合があることを確認する必要があります。
    /// </summary>
    /// <param name="e">イベントのデータ。</param>
    protected virtual void OnKeyTipAccessed(KeyTipAccessedEventArgs e)
    {
      // ※ 参考になる次の内容に類似する記載は
      // ExcelRibbonControl.OnKeyTipAccessed()                         Line 716-780
      // https://referencesource.microsoft.com/PresentationFramework/System/Windows/Controls/Ribbon/RibbonControl.cs.html#1dbe463dc40c10d5
      // MergeibbonControl.OnKeyTipAccessed()                          Line 423-544
      // https://referencesource.microsoft.com/PresentationFramework/System/Windows/Controls/Ribbon/RibbonGroup.cs.html#cbbdac42c74e95b0

      if (this == e?.OriginalSource)
      {
        // 本コントロールが QAT配下の場合、最初の (最右にある) RibbonControl にフォーカスを送る
        if (this.IsInQuickAccessToolBar == true && this.HasItems == true)
        {
          // Items are checked from index 0 upward and the loop stops at the first candidate that
          // passes every check. For example, if item 0 is disabled and item 1 is visible, enabled
          // and focusable, item 1 receives focus. If none pass, nothing is focused.
          for (int i = 0; this.Items.Count > i; ++i)
          {
            // ContainerFromIndex gives null for a container that has not been generated yet, and
            // the as-cast gives null for a non-RibbonControl container. Either way the helper
            // returns null and the index is skipped.
            var tempFirstFocusCandidate = getRibbonControlContentChild(this.ItemContainerGenerator.ContainerFromIndex(i) as RibbonControl);
            if (tempFirstFocusCandidate != null)
            {
              // If the first visual child is itself a RibbonContentPresenter, the code goes down
              // one more level to the element it presents.
              if (tempFirstFocusCandidate is RibbonContentPresenter tempRibonContentForFocusCANDIDATE)
              {
                // 通常のRibbonControlのみに対応した場合には、コメントアウト(こちらではHiddenの下のものまで、フォーカスが充てられてしまう)
                tempFirstFocusCandidate = getRibbonContentPresenterContentChild(tempRibonContentForFocusCANDIDATE);
              }
              // Visibility is checked only on the candidate itself, not on its ancestors.
              if (tempFirstFocusCandidate != null && tempFirstFocusCandidate.Focusable && tempFirstFocusCandidate.Visibility == Visibility.Visible && tempFirstFocusCandidate.IsEnabled)
              {
                tempFirstFocusCandidate.Focus();
                break;
              }
            }
          }
        }
        // The event is marked handled whenever this control is the original source, even when it
        // is not in the toolbar or no item could take focus.
        e.Handled = true;
      }
    }

    #endregion パブリックメソッド


    #region プライベートメソッド

    /// <summary>
    /// Contentの、きわめて、ひとつめのVisual情報を取得する。無ければ、空(Content自身)情報を返す
    /// </summary>
    /// <param name="i_ribbonControl"></param>
    /// <returns></returns>
    private static FrameworkElement getRibbonControlContentChild(RibbonControl i_ribbonControl)
    {
      // A null control yields null.
      FrameworkElement retChild = null;
      if (i_ribbonControl != null)
      {
        // The template part named PART_ContentPresenter is looked up in the applied template. If
        // it is missing or is not a RibbonContentPresenter, null is passed on and the result is
        // null.
        retChild = getRibbonContentPresenterContentChild(i_ribbonControl.Template.FindName("PART_ContentPresenter", i_ribbonControl) as RibbonContentPresenter);
      }
      return retChild;
    }

    /// <summary>
    /// Contentの、きわめて、ひとつめのVisual情報を取得する。無ければ、空(Content自身)情報を返す
    /// </summary>
    /// <param name="i_partContentPresenter"></param>
    /// <returns></returns>
    private static FrameworkElement getRibbonContentPresenterContentChild(RibbonContentPresenter i_partContentPresenter)
    {
      FrameworkElement retChild = null;
      // Despite the summary, this returns null, not the presenter itself, when there is no
      // presenter or the presenter has no visual children.
      if (i_partContentPresenter != null && VisualTreeHelper.GetChildrenCount(i_partContentPresenter) > 0)
      {
        // Only the first visual child, at index 0, is considered. If that child is not a
        // FrameworkElement, the cast gives null.
        retChild = VisualTreeHelper.GetChild(i_partContentPresenter, 0) as FrameworkElement;
      }
      return retChild;
    }
    #endregion プライベートメソッド
  }
}
