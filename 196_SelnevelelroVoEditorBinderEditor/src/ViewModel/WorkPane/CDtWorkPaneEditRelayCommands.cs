/*
 * Gathers the document editing commands the work pane binds to, each exposed as an ICommand that
 * is created on first access and then cached in a field. Insert blank page, rotate, delete, copy,
 * cut and rename chapter are obtained from the document edit component by routed command value.
 * Divide pages, create chapter and merge layout are built here from private execute and
 * can-execute methods that forward to that same component. Both dependencies are set once by the
 * constructor and must be non-null before any command property is read.
 */
using System;
using System.Windows.Input;
using System.Windows.Media.Effects;

using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Component;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Configuration;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using System.Windows;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.WorkPane
{
	/// <summary>
	/// バインダー編集処理関連のコマンドを含んだクラス定義(主にWorkPaneContext利用を想定)
	/// </summary>
  internal class CDtWorkPaneEditRelayCommands
  {

    /// <summary>
    /// ログ出力クラス名
    /// </summary>
    private const String LOG_CLASS_NAME = "CDtWorkPaneEditRelayCommands";

    /// <summary>
    /// バインダーアプリケーション ビューモデル インスタンス
    /// </summary>
    internal CDtBinderStatusViewModel BinderStatusViewModel { get; private set; }

    /// <summary>
    /// ドキュメントビューモデルコンポーネントインスタンス
    /// </summary>
    internal CDtBinderViewModelComponent BinderViewModelComponent { get; private set;  }
    
#region Binder specified Editor relay commands

    /* この部分には、Workpaneから特別に利用するドキュメント編集系のRelayCommandの定義を書く */

    /// <summary>
    /// ブランクページ挿入用ICommandインターフェイス実装 フィールド インスタンス
    /// </summary>
    private CDtEditPageRelayCommand _insertBlankPageCommand = null;

    /// <summary>
    /// ページ回転コマンド用ICommandインターフェイス実装 フィールド インスタンス
    /// </summary>
    private CDtEditPageRelayCommand _rotatePagesCommand = null;

    /// <summary>
    /// ページ分割実行コマンド用ICommandインターフェイス実装 フィールド インスタンス
    /// </summary>
    private CDtEditPageRelayCommand _dividePagesCommand = null;

    /// <summary>
    /// ドキュメント アイテム削除コマンド用ICommandインターフェイス実装 フィールド インスタンス
    /// </summary>
    private CDtEditDocumentRelayCommand _deleteDocumentItemsCommand = null;

    /// <summary>
    /// しおり作成コマンド用ICommandインターフェイス実装 フィールド インスタンス
    /// </summary>
    private CDtEditPageRelayCommand _createChapterCommand = null;

    /// <summary>
    /// ドキュメント アイテム コピーコマンド用ICommandインターフェイス実装 フィールド インスタンス
    /// </summary>
    private CDtEditDocumentRelayCommand _copyCommand = null;

    /// <summary>
    /// ドキュメント アイテム 切り取りコマンド用ICommandインターフェイス実装 フィールド インスタンス
    /// </summary>
    private CDtEditDocumentRelayCommand _cutCommand = null;

    /// <summary>
    /// 印刷レイアウトの結合実行コマンド用ICommandインターフェイス実装 フィールド インスタンス
    /// </summary>
    private CDtEditPageRelayCommand _mergeObjectLayoutCommand = null;

    /// <summary>
    /// しおり名前の変更実行コマンド用ICommandインターフェイス実装 フィールド インスタンス
    /// </summary>
    private CDtEditDocumentRelayCommand _beginRenameChapterCommand = null;


    /// <summary>
    /// ブランクページ挿入コマンド用ICommandインターフェイス
    /// </summary>
    public ICommand InsertBlankPageCommand {
      // Created on the first read and cached, so later reads and every binding share one command
      // instance.
      get {
        if( _insertBlankPageCommand == null ) {
          _insertBlankPageCommand = BinderViewModelComponent.DocumentEdit.GetEditPageRelayCommand( DtEditRoutedCommand.InsertBlankPage, LOG_CLASS_NAME );
        }
        return _insertBlankPageCommand;
      }
    }

    /// <summary>
    /// ページ回転コマンド用ICommandインターフェイス
    /// </summary>
    public ICommand RotatePagesCommand
    {
      get
      {
        if (_rotatePagesCommand == null)
        {
          // Obtained from the component by routed command value, the same way as InsertBlankPage.
          _rotatePagesCommand = BinderViewModelComponent.DocumentEdit.GetEditPageRelayCommand(DtEditRoutedCommand.RotatePages, LOG_CLASS_NAME);
        }
        return _rotatePagesCommand;
      }
    }
    /// <summary>
    /// ページ分割実行コマンド用ICommandインターフェイス
    /// </summary>
    public ICommand DividePagesCommand {
      get {
        if ( _dividePagesCommand == null ) {
          
          // Built locally instead of requested by routed command; the common status view model is
          // read at first access, not in the constructor.
          _dividePagesCommand = createEditRelayCommand( dividePagesCommandExecute, canDividePagesCommandExecute, BinderStatusViewModel.CommonStatusViewModel );
        }
        return _dividePagesCommand; 
      }
    }

    /// <summary>
    /// ドキュメント アイテム削除コマンド用ICommandインターフェイス
    /// </summary>
    public ICommand DeleteDocumentItemsCommand {
      get {
        if ( _deleteDocumentItemsCommand == null ) {
          // Delete, copy, cut and rename use the document-level relay command type, while the page
          // commands use the page-level type.
          _deleteDocumentItemsCommand = BinderViewModelComponent.DocumentEdit.GetEditDocumentRelayCommand( DtEditRoutedCommand.DeleteDocumentItems, LOG_CLASS_NAME );
        }
        return _deleteDocumentItemsCommand;
      }
    }

    /// <summary>
    /// しおり作成コマンド用ICommandインターフェイス
    /// </summary>
    public ICommand CreateChapterCommand {
      get {
        if ( _createChapterCommand == null ) {

          // Like DividePagesCommand, this is built from the private methods below, with the None
          // disable setting supplied by the shorter overload.
          _createChapterCommand = createEditRelayCommand( createChapterCommandExecute, canCreateChapterCommandExecute, BinderStatusViewModel.CommonStatusViewModel );
        }
        return _createChapterCommand;
      }
    }

    /// <summary>
    /// ドキュメント アイテム コピーコマンド用ICommandインターフェイス
    /// </summary>
    public ICommand CopyCommand {
      get {
        if ( _copyCommand == null ) {

          // Copy is obtained by routed command value and cached like the other component commands.
          _copyCommand = BinderViewModelComponent.DocumentEdit.GetEditDocumentRelayCommand( DtEditRoutedCommand.Copy, LOG_CLASS_NAME );
        }
        return _copyCommand;
      }
    }

    /// <summary>
    /// ドキュメント アイテム 切り取りコマンド用ICommandインターフェイス
    /// </summary>
    public ICommand CutCommand {
      get {

        if ( _cutCommand == null ) {

          // Cut is cached the same way as Copy and requested with the same class name argument.
          _cutCommand = BinderViewModelComponent.DocumentEdit.GetEditDocumentRelayCommand( DtEditRoutedCommand.Cut, LOG_CLASS_NAME );
        }

        return _cutCommand;
      }
    }

    /// <summary>
    /// ページ アイテム 印刷レイアウト結合用ICommandインターフェイス
    /// </summary>
    public ICommand MergeObjectLayoutCommand {
      get {
        if ( _mergeObjectLayoutCommand == null ) {

          // The only command built with DisplayOnly; the other locally built commands get None
          // through the shorter overload.
          _mergeObjectLayoutCommand = createEditRelayCommand( mergeObjectLayoutExecute, canMergeObjectLayoutExecute, BinderStatusViewModel.CommonStatusViewModel, DtEditRelayCommandFunction.DisplayOnly );
        }

        return _mergeObjectLayoutCommand;
      }
    }

    /// <summary>
    /// しおり名前の変更実行コマンド用ICommandインターフェイス
    /// </summary>
    public ICommand BeginRenameChapterCommand {
      get {
        if ( _beginRenameChapterCommand == null ) {

          // The RenameChapter routed command backs this property.
          _beginRenameChapterCommand = BinderViewModelComponent.DocumentEdit.GetEditDocumentRelayCommand( DtEditRoutedCommand.RenameChapter, LOG_CLASS_NAME );
        }
        return _beginRenameChapterCommand;
      }
    }

#endregion

    /// <summary>
    /// デフォルトコンストラクタ
    /// </summary>
    private CDtWorkPaneEditRelayCommands() {
    }

    /// <summary>
    /// 標準インスタンス構築メソッド
    /// </summary>
    /// <param name="i_binderStatusViewModel">バインダーアプリケーション ビューモデル相当インスタンス</param>
    /// <param name="i_binderViewModelComponent">ドキュメントビューモデルコンポーネントインスタンス</param>
    internal CDtWorkPaneEditRelayCommands( CDtBinderStatusViewModel i_binderStatusViewModel, CDtBinderViewModelComponent i_binderViewModelComponent ) {

      // There is no null check: the values are stored as given, and a null only shows up when a
      // command property is first read.
      BinderStatusViewModel = i_binderStatusViewModel;
      BinderViewModelComponent = i_binderViewModelComponent;
    }

  #region 補助的なインターフェイス構築メソッド

    /// <summary>
    /// 処理核メソッドと制約条件メソッドからDelegateCommandを作成する(能力を常に有効にする場合）
    /// </summary>
    /// <param name="i_executeMethod">処理核メソッド</param>
    /// <param name="i_canExecuteMethod">実行可能要素判定メソッド</param>
    /// <param name="i_commonStatusViewModel">ステータスビューモデル</param>
    /// <returns>対象のDelegateCommand</returns>
    private static CDtEditPageRelayCommand createEditRelayCommand( Action<Object> i_executeMethod, Predicate<Object> i_canExecuteMethod, CDtCommonStatusViewModel i_commonStatusViewModel ) {

      // The shorter overload used by DividePagesCommand and CreateChapterCommand; it supplies
      // DtEditRelayCommandFunction.None as the disable setting.
      return createEditRelayCommand( i_executeMethod, i_canExecuteMethod, i_commonStatusViewModel, DtEditRelayCommandFunction.None );
    }

    /// <summary>
    /// 処理核メソッドと制約条件メソッドからDelegateCommandを作成する
    /// </summary>
    /// <param name="i_executeMethod">処理核メソッド</param>
    /// <param name="i_canExecuteMethod">実行可能要素判定メソッド</param>
    /// <param name="i_commonStatusViewModel">ステータスビューモデル</param>
    /// <param name="i_disableFunction">無効時の能力の扱い</param>
    /// <returns>対象のDelegateCommand</returns>
    private static CDtEditPageRelayCommand createEditRelayCommand( Action<Object> i_executeMethod, Predicate<Object> i_canExecuteMethod, CDtCommonStatusViewModel i_commonStatusViewModel, DtEditRelayCommandFunction i_disableFunction ) {

      CDtEditPageRelayCommand result = null;

      try {

        CDtDefines.Logger.LogLocalFunctionStart( "CDtWorkPaneEditRelayCommands.createEditRelayCommand", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
            i_executeMethod, i_canExecuteMethod, i_commonStatusViewModel, i_disableFunction
        );

        // The end log runs in finally, so it records null as the return value if construction
        // throws.
        result = new CDtEditPageRelayCommand( i_executeMethod, i_canExecuteMethod, i_commonStatusViewModel, i_disableFunction );
      }
      finally {

        CDtDefines.Logger.LogLocalFunctionEnd( "CDtWorkPaneEditRelayCommands.createEditRelayCommand", "Return = {0}",
            result
        );
      }

      return result;
    }

    #endregion

    #region 個別の処理実体実装メソッド

    /// <summary>
    /// page division command execution method
    /// </summary>
    /// <param name="i_parameter">parameter</param>
    private void dividePagesCommandExecute( Object i_parameter ) {

      // These private methods are instance methods, so each command they build stays bound to this
      // object and its component. The parameter is forwarded unchanged.
      BinderViewModelComponent.DocumentEdit.DividePages( i_parameter );
    }

    /// <summary>
    /// page division command available inspection method
    /// </summary>
    /// <param name="i_parameter">parameter</param>
    private bool canDividePagesCommandExecute( Object i_parameter ) {

			// The answer comes entirely from DocumentEdit; this class adds no conditions of its
			// own.
			return BinderViewModelComponent.DocumentEdit.CanDividePages( i_parameter );
    }

    /// <summary>
    /// chapter creation command execution method
    /// </summary>
    /// <param name="i_parameter">parameter</param>
    private void createChapterCommandExecute( Object i_parameter ) {

      // Forwards the command parameter unchanged to DocumentEdit, which creates the chapter.
      BinderViewModelComponent.DocumentEdit.CreateChapter( i_parameter );
    }

    /// <summary>
    /// chapter creation command available inspection method
    /// </summary>
    /// <param name="i_parameter">parameter</param>
    private bool canCreateChapterCommandExecute( Object i_parameter ) {

      // The decision is left entirely to DocumentEdit, with the same parameter the command
      // receives.
      return BinderViewModelComponent.DocumentEdit.CanCreateChapter( i_parameter );
    }

    /// <summary>
    /// print layout merge command excecution mehod
    /// </summary>
    /// <param name="i_parameter">parameter</param>
    private void mergeObjectLayoutExecute( Object i_parameter ) {

      // Forwards the command parameter unchanged to DocumentEdit for the layout merge.
      BinderViewModelComponent.DocumentEdit.MergeObjectLayout( i_parameter );
    }

    /// <summary>
    /// print layout merge command available judgement method
    /// </summary>
    /// <param name="i_parameter">parameter</param>
    private bool canMergeObjectLayoutExecute( Object i_parameter ) {

      // DocumentEdit decides availability; the DisplayOnly setting given at creation governs how
      // the command behaves when this returns false.
      return BinderViewModelComponent.DocumentEdit.CanMergeObjectLayout( i_parameter );
    }

    #endregion

  }
}
