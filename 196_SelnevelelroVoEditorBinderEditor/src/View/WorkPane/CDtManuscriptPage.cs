/*
 * Makes a selectable page element that turns mouse clicks, right-clicks and keyboard focus changes
 * into calls of a bindable selecting command. Every path moves keyboard focus to the child grid
 * and then runs the command through ExecuteSelectingCommand. The command gets a tuple of the
 * page's DataContext and the current modifier keys, or null for a focus change made with Ctrl
 * alone. The left-button preview handler and the left-button up handler share
 * m_isOnMouseLeftButtonDownSelected. Through it the release selects again only when the press did
 * not already select the page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.Controls;

namespace Selnevel.elroVo.Editor.Binder.Editor.View.WorkPane
{
  /// <summary>選択ページコンテンツコントロールクラス。</summary>
  public class CDtManuscriptPage : System.Windows.Controls.ContentControl
  {
    /// <summary>
    /// Registered without metadata, so the value is false until a binding or setter changes it. The
    /// mouse handlers read it to decide whether a click should select the page.
    /// </summary>
    public static readonly DependencyProperty IsSelectedProperty =
        DependencyProperty.Register("IsSelected", typeof( bool ), typeof( CDtManuscriptPage));

    /// <summary>
    /// Has no default, so it is null until bound. Both ExecuteSelectingCommand overloads do nothing
    /// while it is null.
    /// </summary>
    public static readonly DependencyProperty SelectingCommandProperty =
        DependencyProperty.Register("SelectingCommand", typeof(ICommand), typeof(CDtManuscriptPage));

    /// <summary>マウス左ボタン押下時に選択したかどうか。</summary>
    private bool m_isOnMouseLeftButtonDownSelected;

    /// <summary>「選択されている」フラグ取得/設定プロパティ</summary>
    public bool IsSelected
    {
      get { return (bool)GetValue(IsSelectedProperty); }
      set { SetValue(IsSelectedProperty, value); }
    }

    /// <summary> 「選択コマンド」取得/設定プロパティ</summary>
    public ICommand SelectingCommand
    {
      get { return (ICommand)GetValue(SelectingCommandProperty); }
      set { SetValue(SelectingCommandProperty, value); }
    }

    #region コンストラクタ

    /// <summary>コンストラクタ。</summary>
    public CDtManuscriptPage()
    {
      // GotFocus is a bubbling routed event, so the handler also runs when a descendant such as
      // the child grid receives focus.
      GotFocus += new RoutedEventHandler( gotFocusHandler );
    }

    #endregion

    /// <summary>このコントロールの子にフォーカスを当てる。</summary>
    public void FocusToChildGrid()
    {
      try
      {
        CDtDefines.Logger.LogFunctionStart( "CDtManuscriptPage.FocusToChildGrid" );

        // このコントロールの子が null になることはない (elroVo.Editor.Binder.Document.View.Common.CDtServiceTemplateWorkPane__PageItemsControl.xaml)
        Grid SelectablePageTemplateGrid = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Grid>( this, "SelectablePageTemplateGrid" );

        // If no descendant Grid with that name is found, keyboard focus is left where it was.
        if( SelectablePageTemplateGrid != null )
        {
          Keyboard.Focus( SelectablePageTemplateGrid );
        }
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd( "CDtManuscriptPage.FocusToChildGrid" );
      }
    }

    protected override void OnMouseLeftButtonUp( MouseButtonEventArgs e )
    {
      try
      {
        //--ログ強制出力 xml内で開始と終了を定義した場合には、こっちは不要
        CDtDefines.Logger.LogCommand( GetType().FullName + "." + CIwLogger.GetMethodName() );

        CDtDefines.Logger.LogLocalFunctionStart( "CDtManuscriptPage.OnMouseLeftButtonUp", "Argument1 = {0}", e );

        if( e == null )
        {
          ArgumentNullException exception = new ArgumentNullException( "e" );
          CDtDefines.Logger.LogError( "{0}", exception.Message );
          throw exception;
        }

        // Runs only when the page was already selected at press time, so the press did not fire
        // the command. Clicking a selected page therefore still issues the command on release,
        // with the modifiers held at that moment.
        if( !m_isOnMouseLeftButtonDownSelected && IsSelected )
        {
          ExecuteSelectingCommand( Keyboard.Modifiers );
        }

        // Marks the event handled so ancestor elements do not process the release.
        e.Handled = true;
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd( "CDtManuscriptPage.OnMouseLeftButtonUp" );
      }
    }

    protected override void OnPreviewMouseLeftButtonDown( MouseButtonEventArgs e )
    {
      try
      {
        //--ログ強制出力 xml内で開始と終了を定義した場合には、こっちは不要
        CDtDefines.Logger.LogCommand( GetType().FullName + "." + CIwLogger.GetMethodName() );

        CDtDefines.Logger.LogLocalFunctionStart( "CDtManuscriptPage.OnPreviewMouseLeftButtonDown", "Argument1 = {0}", e );

        if ( e == null )
        {
          ArgumentNullException exception = new ArgumentNullException( "e" );
          CDtDefines.Logger.LogError( "{0}", exception.Message );
          throw exception;
        }

        // 選択コマンドを呼ぶ前にFocusToChildGridを呼ぶ必要がある
        // 選択コマンドでエディタのクリップボードの形式選択処理を呼ぶが
        // そこで見ているRequiredFocusToWorkPaneContents属性が
        // ワークペインがフォーカスが当たらない限りtrueにならないため
        FocusToChildGrid();

        // Double and triple clicks skip selection entirely.
        if ( e.ClickCount == 1 )
        {
          if ( !IsSelected)
          {
            // 選択されていない
            ExecuteSelectingCommand( Keyboard.Modifiers );
            m_isOnMouseLeftButtonDownSelected = true;
          }
          else
          {
            // 選択されている
            m_isOnMouseLeftButtonDownSelected = false;
          }
        }

        // Marking the tunnelling preview event handled keeps descendants from seeing the press,
        // and the paired bubbling MouseLeftButtonDown arrives already handled.
        e.Handled = true;
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd( "CDtManuscriptPage.OnPreviewMouseLeftButtonDown" );
      }
    }

    // ComboBoxのある部品へ右クリックでフォーカスが当たるように
    // このコントロールの子にフォーカスを当てる。
    // ComboBoxはフォーカスが当たらないと開けない。
    protected override void OnMouseRightButtonDown( MouseButtonEventArgs e )
    {
      try
      {
        //--ログ強制出力 xml内で開始と終了を定義した場合には、こっちは不要
        CDtDefines.Logger.LogCommand( GetType().FullName + "." + CIwLogger.GetMethodName() );

        CDtDefines.Logger.LogLocalFunctionStart( "CDtManuscriptPage.OnMouseRightButtonDown", "Argument1 = {0}", e );

        if( e == null )
        {
          ArgumentNullException exception = new ArgumentNullException( "e" );
          CDtDefines.Logger.LogError( "{0}", exception.Message );
          throw exception;
        }

        FocusToChildGrid();

        // ComboBoxを開けるようにするため、選択されていないページのみ選択する
        if( ! IsSelected &&
            (Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control &&
            (Keyboard.Modifiers & ModifierKeys.Shift) != ModifierKeys.Shift)
        {
          // A right-click on an unselected page with Ctrl or Shift held does not change the
          // selection. A right-click on an already selected page also leaves it as it is.
          ExecuteSelectingCommand( Keyboard.Modifiers );
        }

        e.Handled = true;
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd( "CDtManuscriptPage.OnMouseRightButtonDown" );
      }
    }

    /// <summary>
    /// Sends a null parameter, so the command cannot tell which page raised it. It is called only
    /// from gotFocusHandler when Ctrl is the sole modifier.
    /// </summary>
    protected virtual void ExecuteSelectingCommand()
    {
      if( SelectingCommand != null && SelectingCommand.CanExecute( null ))
      {
        SelectingCommand.Execute( null );
      }
    }

    /// <summary>
    /// The command receives both the page data and the modifier keys, so it can tell a plain, Ctrl
    /// or Shift selection apart.
    /// </summary>
    protected virtual void ExecuteSelectingCommand( ModifierKeys i_modifierKeys )
    {
      if( SelectingCommand != null )
      {
        // ここではCDtManuscriptPage.DataContext。すなわち CDtTemplateViewManuscriptPage.DataContext として原稿用紙が渡される。
        Tuple<object, ModifierKeys> parameter = new Tuple<object, ModifierKeys>( DataContext, i_modifierKeys );

        if( SelectingCommand.CanExecute( parameter ))
        {
          SelectingCommand.Execute( parameter );
        }
      }
    }

    #region プライベートメソッド

    /// <summary>このコントロールまたはこのコントロールの子がフォーカスを取得した時のイベントハンドラ。</summary>
    /// <param name="i_sender">イベントを発生させたインスタンス。</param>
    /// <param name="i_e">イベント情報。</param>
    private void gotFocusHandler( object i_sender, RoutedEventArgs i_e )
    {
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart( "CDtManuscriptPage.gotFocusHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e );

        // Selection happens here only when focus arrives while an arrow key, Home or End is held.
        // Focus changed by the mouse is left to the mouse handlers.
        if ( ( Keyboard.GetKeyStates( Key.Left ) & KeyStates.Down ) == ( KeyStates.Down ) ||
             ( Keyboard.GetKeyStates( Key.Up ) & KeyStates.Down ) == ( KeyStates.Down ) ||
             ( Keyboard.GetKeyStates( Key.Right ) & KeyStates.Down ) == ( KeyStates.Down ) ||
             ( Keyboard.GetKeyStates( Key.Down ) & KeyStates.Down ) == ( KeyStates.Down ) ||
             ( Keyboard.GetKeyStates( Key.Home ) & KeyStates.Down ) == ( KeyStates.Down ) ||
             ( Keyboard.GetKeyStates( Key.End ) & KeyStates.Down ) == ( KeyStates.Down ) )
        {
          // The Equals test is exact. Ctrl alone takes the parameterless path, while Ctrl+Shift or
          // no modifier passes the modifiers through the tuple overload.
          ModifierKeys modifierKeys = Keyboard.Modifiers;

          // execute selecting-command
          if ( modifierKeys.Equals( ModifierKeys.Control ) )
          {
            ExecuteSelectingCommand();
          }
          else
          {
            ExecuteSelectingCommand( modifierKeys );
          }
        }

        // Stops GotFocus from bubbling on to ancestors of this page.
        i_e.Handled = true;
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd( "CDtManuscriptPage.gotFocusHandler" );
      }
    }

    #endregion
  }
}
