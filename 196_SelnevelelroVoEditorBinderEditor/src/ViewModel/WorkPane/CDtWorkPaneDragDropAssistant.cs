/*
 * Handles drag-and-drop onto the work pane's items control for two kinds of data: files that the
 * import processor accepts, and document items such as pages and chapters dragged inside the
 * editor. The Handle*CommandExecute methods take the event out of a trigger-action command
 * argument and forward it to Drag or Drop. Both of those call CanDrop first, which decides from
 * import availability and the kind of data being dragged. Drag then shows feedback: a copy effect
 * and a before/after tooltip for files, or an insert mark for pages. Drop clears that feedback and
 * either queues an import on the dispatcher or passes a built drag information object to the
 * document item executor. The insert mark data and tooltip view model belong to the caller and
 * carry state from one call to the next.
 */
using System;
using System.Windows;
using System.Windows.Input;

using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.DragDrop;
using Selnevel.elroVo.Editor.Binder.Editor.View.WorkPane;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.DocumentImport;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Configuration;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Binder.Editor.Processor.Import;
using CDtImportFileEventArgs = Selnevel.elroVo.Editor.Binder.Editor.Processor.Import.CDtImportFileEventArgs;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.WorkPane {


  /// <summary>
  /// ドラッグ＆ドロップ アシスタント クラス定義
  /// </summary>
  internal static class CDtWorkPaneDragDropAssistant {

    /// <summary>
    /// ログ出力クラス名
    /// </summary>
    private const string LOG_CLASS_NAME = "CDtWorkPaneDragDropAssistant";


#region Static method

    /// <summary>
    /// ドキュメントの項目(ページ、目次)をドラッグした場合のドラッグデータであるかを判定する
    /// </summary>
    /// <param name="i_dragData">ドラッグデータ</param>
    /// <returns>目次ページドラッグデータのとき、true</returns>
    public static bool IsDocumentItemDragData( IDataObject i_dragData ) {

      // Delegates entirely to the analyzer; HandleDragEnter and HandleDragLeave use the result to
      // decide whether the document item handling applies.
      return CDtDocumentItemDragDataAnalyzer.IsDocumentItemDragData( i_dragData );
    }


    /// <summary>
    /// ドロップ可能かを判定して、その結果に対応したドロップ効果値を取得する
    /// </summary>
    /// <param name="i_dragEventArgs">ドラッグイベント引数</param>
    /// <param name="i_utility">ユーティリティインスタンス</param>
    /// <returns>ドロップ効果値</returns>
    public static DragDropEffects GetDropEffects( DragEventArgs i_dragEventArgs, CDtUtility i_utility ) {

      // Delegates to the analyzer; HandleDragLeave uses this to reset Effects when document item
      // data leaves the pane.
      return CDtDocumentItemDragDataAnalyzer.GetDropEffects( i_dragEventArgs, i_utility );
    }


    /// <summary>
    /// ドラッグ＆ドロップ効果に従ったマウスカーソルを取得する
    /// </summary>
    /// <param name="i_effect">ドラッグ＆ドロップ効果</param>
    /// <param name="i_binderStatusViewModel">バインダーアプリケーション ビューモデル インスタンス</param>
    /// <returns>マウスカーソル</returns>
    internal static Cursor GetDragDropEffectCursor( DragDropEffects i_effect, CDtBinderStatusViewModel i_binderStatusViewModel ) {

      // Stays null when the view model or its resource manager is missing, or when the resource
      // lookup finds nothing, because TryFindResource then returns null and the as-cast also
      // yields null for any value that is not a Cursor.
      Cursor dragCursor = null;

      if( ( i_binderStatusViewModel != null ) && ( i_binderStatusViewModel.ResourceManager != null ) ) {

        // Move is tested before Copy, so an effect carrying both flags (Move | Copy) gets the move
        // cursor.
        if( ( i_effect & DragDropEffects.Move ) == DragDropEffects.Move ) {

          dragCursor = CDtUIUtility.GetCurrentThreadWindow().TryFindResource( "PageMoveCursor" ) as Cursor;
        }
        else if( ( i_effect & DragDropEffects.Copy ) == DragDropEffects.Copy ) {

          dragCursor = CDtUIUtility.GetCurrentThreadWindow().TryFindResource( "PageCopyCursor" ) as Cursor;
        }
        else if( ( i_effect & DragDropEffects.None ) == 0 ) {

          // DragDropEffects.None is zero, so this mask test always holds: any effect with neither
          // Move nor Copy set, such as None or Link alone, gets the no-drop cursor.
          dragCursor = CDtUIUtility.GetCurrentThreadWindow().TryFindResource( "PageNoDropCursor" ) as Cursor;
        }
      }

      return dragCursor;
    }


    /// <summary>
    /// ドラッグ情報を作成する
    /// </summary>
    /// <param name="i_dragEventArgs">ドラッグイベント引数</param>
    /// <param name="i_dropTargetData">ドロップ先データ クラス インスタンス</param>
    /// <param name="i_isAfterTarget">ドロップ先指定がドロップ先の後にドロップを許可するかどうか</param>
    /// <param name="i_utility">ユーティリティ インスタンス</param>
    /// <returns>ドラッグ情報を作成する</returns>
    internal static CDtDocumentItemDragInformation CreateDragInformation( DragEventArgs i_dragEventArgs, CDtDropTargetData i_dropTargetData, Boolean i_isAfterTarget, CDtUtility i_utility ) {

      CDtDocumentItemDragInformation result = null;

      try {

        CDtDefines.Logger.LogLocalFunctionStart( "CDtWorkPaneDragDropAssistant.CreateDragInformation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
          i_dragEventArgs, i_dropTargetData, i_isAfterTarget, i_utility
        );

        // With no drop target the information records item type None and index -1; only a page
        // target is recorded, using the index of the target page.
        var targetItemType = DtItemType.None;
        var targetItemIndex = -1;

        if ( i_dropTargetData != null ) {

          targetItemType  = DtItemType.Page;
          targetItemIndex = i_dropTargetData.TargetPage.PageIndex;
        }

        // Effects are computed again by the analyzer from the event, not read from the event's
        // Effects property.
        var targetDropEffects = CDtDocumentItemDragDataAnalyzer.GetDropEffects( i_dragEventArgs, i_utility );

        result = new CDtDocumentItemDragInformation();

        result.DragData              = i_dragEventArgs.Data;
        result.TargetItemType        = targetItemType;
        result.TargetItemIndex       = targetItemIndex;
        result.IsDropToAfterTarget   = i_isAfterTarget;
        result.TargetDropEffects     = targetDropEffects;

        // The work pane path never supplies a tree view item, so this slot is always null here.
        result.TargetTreeViewItemData = null;
      }
      finally {

        // The end log is written in finally, so it also appears when an exception escapes; result
        // is still null in that case.
        CDtDefines.Logger.LogLocalFunctionEnd( "CDtWorkPaneDragDropAssistant.CreateDragInformation", "Return = {0}",
          result
        );
      }

      return result;
    }


    /// <summary>
    /// ドロップ実行可否判定ヘルパーメソッド
    /// </summary>
    /// <param name="i_dragEventArgs">ドラッグイベント引数</param>
    /// <param name="i_mousePosition">マウス カーソルの現在位置。</param>
    /// <param name="i_allowsUnchangedDrop">ドロップを行われても状態に変更が発しない場合に、ドロップを許可するかどうか。</param>
    /// <param name="i_binderStatusViewModel">バインダーアプリケーション ビューモデル相当インスタンス</param>
    /// <param name="i_createDropTargetDataFunction">ドロップ先データ作成メソッド</param>
    /// <returns>ドロップ実行可否を取得する</returns>
    internal static Boolean CanDrop( DragEventArgs i_dragEventArgs, Point i_mousePosition, Boolean i_allowsUnchangedDrop, CDtBinderStatusViewModel i_binderStatusViewModel, Func<Point, CDtDropTargetData> i_createDropTargetDataFunction ) {

      Boolean result = false;

      try {

        CDtDefines.Logger.LogLocalFunctionStart( "CDtWorkPaneDragDropAssistant.CanDrop", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
          i_dragEventArgs, i_mousePosition, i_allowsUnchangedDrop,  i_binderStatusViewModel, i_createDropTargetDataFunction
        );

        // Both the event args and their Data are required; a missing Data is reported under the
        // same argument name.
        if (( i_dragEventArgs == null ) || ( i_dragEventArgs.Data == null )) {

          throw new ArgumentNullException( "i_dragEventArgs" );
        }

        // Import availability gates both kinds of drop: when CanImport reports false, neither
        // files nor document items are accepted.
        if (!i_binderStatusViewModel.CommonStatusViewModel.CanImport()) {

          result = false;
        }
        else if ( CDtBaseImportProcessor.CanImportFile( i_dragEventArgs.Data )) {

          // Importable files are accepted without looking at the mouse position or a drop target;
          // the position only matters for document items.
          result = true;
        }
        else if ( CDtDocumentItemDragDataAnalyzer.IsDocumentItemDragData( i_dragEventArgs.Data )) {

          // These null checks are reached only for document item data, so a file drop can pass
          // with a null creation function.
          if ( i_binderStatusViewModel == null ) {

            throw new ArgumentNullException( "i_binderStatusViewModel" );
          }
          else if ( i_createDropTargetDataFunction == null ) {

            throw new ArgumentNullException( "i_createDropTargetDataFunction" );
          }

          CDtDropTargetData        dropTargetData = null;
          Boolean                  isAfterTarget = false;

          // Only page drags look up a target at the mouse position; other item types such as
          // chapters continue with a null target, which CreateDragInformation turns into type None
          // and index -1.
          if ( CDtDocumentItemDragDataAnalyzer.GetSourceItemType( i_dragEventArgs.Data ) == DtItemType.Page ) {

            dropTargetData = i_createDropTargetDataFunction.Invoke( i_mousePosition );

            if ( dropTargetData != null ) {

              isAfterTarget = dropTargetData.IsBefore;
            }
          }

          // IsDropToAfterTarget receives the negation of the target's IsBefore: a target with
          // IsBefore true gives false, and a missing target gives true.
          CDtDocumentItemDragInformation dragInformation = CreateDragInformation( i_dragEventArgs, dropTargetData, !isAfterTarget, i_binderStatusViewModel.Utility );

          // i_allowsUnchangedDrop is passed straight through: Drag passes true and Drop passes
          // false, so a position the analyzer accepts while hovering can still be refused at the
          // actual drop.
          result = CDtDocumentItemDragDataAnalyzer.CanDrop( i_binderStatusViewModel, dragInformation, i_allowsUnchangedDrop );
        }
        else {

          result = false;
        }
      }
      finally {

        CDtDefines.Logger.LogLocalFunctionEnd( "CDtWorkPaneDragDropAssistant.CanDrop", "Return = {0}",
          result
        );
      }

      return result;

    }

    /// <summary>
    /// Dragのヘルパーメソッド
    /// </summary>
    /// <param name="i_binderStatusViewModel">バインダーアプリケーション ビューモデル相当インスタンス</param>
    /// <param name="i_createDropTargetDataFunction">ドロップ先データ作成メソッド</param>
    /// <param name="io_dragEventArgs">ドラッグイベント引数</param>
    /// <param name="io_insertMarkData">挿入マークデータ</param>
    /// <param name="i_mouseWithToolTipViewModel">マウスカーソルに続くツールチップのビューモデル</param>
    internal static void Drag( CDtBinderStatusViewModel i_binderStatusViewModel, Func<Point, CDtDropTargetData> i_createDropTargetDataFunction, DragEventArgs io_dragEventArgs, CDtInsertMarkData io_insertMarkData, CDtToolTipViewModel i_mouseWithToolTipViewModel ) {

      try {

        CDtDefines.Logger.LogFunctionStart( "CDtWorkPaneDragDropAssistant.Drag", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
          i_binderStatusViewModel, i_createDropTargetDataFunction, io_dragEventArgs, io_insertMarkData, i_mouseWithToolTipViewModel
        );

        // A null event is logged before it is thrown; the other arguments are not checked here and
        // are used directly further down.
        if ( io_dragEventArgs == null ) {

          var exception = new ArgumentNullException( "io_dragEventArgs" );

          CDtDefines.Logger.LogError( "{0}", exception.Message );

          throw exception;
        }

        // Only events whose Source is the work pane items control are processed; for any other
        // source the method returns without touching Effects, the tooltip or the insert mark.
        var itemsControl = io_dragEventArgs.Source as CDtWorkPaneItemsControl;

        if ( itemsControl != null ) {

          // Dragしてる位置を取得
          var dragMousePoint = io_dragEventArgs.GetPosition( itemsControl );
          var isDocumentItemDragData = CDtDocumentItemDragDataAnalyzer.IsDocumentItemDragData( io_dragEventArgs.Data );

          // 自動スクロールが動作する場合，マウスポインタ直下に挿入マークを出さない
          if ( isDocumentItemDragData && itemsControl.ScrollAuto( dragMousePoint ) ) {

            io_insertMarkData.CanScrollToInsertMark = false;
          }

          // FlowDocumentScrollViewer内での実際の座標を取得
          var dragMousePointInCd = itemsControl.ConvertToInnerPanelPoint( dragMousePoint );

          // The converted inner-panel point is used for the target lookup, while the unconverted
          // point is kept for the tooltip's upper/lower test and its screen position.
          if ( CanDrop( io_dragEventArgs, dragMousePointInCd, true, i_binderStatusViewModel, i_createDropTargetDataFunction ) ) {

            // ドロップ実行可能な場合

            // インポートの場合
            if ( CDtBaseImportProcessor.CanImportFile( io_dragEventArgs.Data ) ) {

              // コピーカーソルを表示する。
              io_dragEventArgs.Effects = DragDropEffects.Copy;

              // ドキュメントにページがある場合のみ
              if( i_binderStatusViewModel.CommonStatusViewModel.DocumentViewModel.PageCount > 0 ) {

                var strTootip = string.Empty;

                // ドラッグ中のマウスポインタが、画面に対して上部
                if ( isUpperOfElement( dragMousePoint, itemsControl ) ) {

                  // リソースから挿入前を取得
                  strTootip = i_binderStatusViewModel.ResourceManager.FindResource( "GL_ITE_0006_0004" ) as string;
                }
                else {

                  // リソースから挿入後を取得
                  strTootip = i_binderStatusViewModel.ResourceManager.FindResource( "GL_ITE_0006_0005" ) as string;
                }

                // ツールチップを表示する
                i_mouseWithToolTipViewModel.Content = strTootip;

                // PointToScreen gives device pixels, and TransformFromDevice turns them back into
                // device-independent units, so the tooltip lines up under display scaling. Without
                // a presentation source the point stays at (0, 0) before the offset is added.
                var strMousePoint      = itemsControl.PointToScreen( dragMousePoint );
                var presentationSource = PresentationSource.FromVisual( itemsControl );
                var dragMouseDevPoint  = new Point( 0, 0 );

                if ( (presentationSource != null) && ( presentationSource.CompositionTarget != null ) ) {

                  dragMouseDevPoint = presentationSource.CompositionTarget.TransformFromDevice.Transform( strMousePoint );
                }

                i_mouseWithToolTipViewModel.Y = dragMouseDevPoint.Y + CDtCommonImportProcessor.DRAG_MOUSE_TOOLTIP_OFFSET.Y;
                i_mouseWithToolTipViewModel.X = dragMouseDevPoint.X + CDtCommonImportProcessor.DRAG_MOUSE_TOOLTIP_OFFSET.X;

                i_mouseWithToolTipViewModel.SetIsOpenedAsync( true );
              }

              // Returning here keeps a file drag away from the insert mark code below, so this
              // method neither shows nor clears a mark for files.
              return;
            }

            if (isDocumentItemDragData ) {

              // For document items the effect comes from the analyzer instead of being fixed to
              // Copy as it is for files.
              io_dragEventArgs.Effects = CDtDocumentItemDragDataAnalyzer.GetDropEffects( io_dragEventArgs, i_binderStatusViewModel.Utility );

              var isShownInsertMark = false;

              if ( CDtDocumentItemDragDataAnalyzer.GetSourceItemType( io_dragEventArgs.Data ) == DtItemType.Page ) {

                var dropTargetData = i_createDropTargetDataFunction.Invoke( dragMousePointInCd );

                if ( dropTargetData != null ) {

                  // The rectangle is predicted before SetInsertMark so the insert mark data can be
                  // updated with the dragged data's ID and the expected area first.
                  var predictingRect = itemsControl.PredictInsertMarkRect( dropTargetData.InsertMarkArea, dropTargetData.Direction );

                  io_insertMarkData.Update( CDtDocumentItemDragDataAnalyzer.GetDataID( io_dragEventArgs.Data ), predictingRect );

                  // CanScrollToInsertMark may have been cleared above when auto-scroll ran during
                  // this same call.
                  itemsControl.SetInsertMark( dropTargetData.InsertMarkArea, dropTargetData.Direction, io_insertMarkData.CanScrollToInsertMark );

                  isShownInsertMark = true;
                }
              }

              // Clears any earlier mark when the data is not a page or when no target lies under
              // the pointer.
              if ( !isShownInsertMark ) {

                itemsControl.SetInsertMark( Rect.Empty, DtDirection.None, false );
              }
            }
          }
          else {

            // ドロップ実行不可能なら終了
            i_mouseWithToolTipViewModel.SetIsOpenedAsync( false );
            itemsControl.SetInsertMark( Rect.Empty, DtDirection.None, false );
            // Refusal also closes the tooltip and removes the mark, so no feedback from an earlier
            // accepted position is left on screen.
            io_dragEventArgs.Effects = DragDropEffects.None;

            return;
          }
        }
      }
      finally {

        CDtDefines.Logger.LogFunctionEnd( "CDtWorkPaneDragDropAssistant.Drag", "Result1 = {0} : Result2 = {1}",
          io_dragEventArgs, io_insertMarkData
        );
      }
    }

    /// <summary>
    /// Dropのヘルパーメソッド
    /// </summary>
    /// <param name="i_binderStatusViewModel">バインダーアプリケーション ビューモデル相当インスタンス</param>
    /// <param name="i_createDropTargetDataFunction">ドロップ先データ作成メソッド</param>
    /// <param name="io_dragEventArgs">ドラッグイベント引数</param>
    /// <param name="io_itemsControl">ワークペイン項目コントロール</param>
    /// <param name="i_mouseWithToolTipViewModel">マウスカーソルに続くツールチップのビューモデル</param>
    internal static void Drop( CDtBinderStatusViewModel i_binderStatusViewModel, Func<Point, CDtDropTargetData> i_createDropTargetDataFunction, DragEventArgs io_dragEventArgs, CDtWorkPaneItemsControl io_itemsControl, CDtToolTipViewModel i_mouseWithToolTipViewModel ) {

      // The performance marker is logged before the argument checks, so it is recorded even when a
      // check throws.
      CDtDefines.Logger.LogPerformance( "#MeasuringPoint_StartDropImport_BinderWorkPane" );

      try {

        CDtDefines.Logger.LogFunctionStart( "CDtWorkPaneDragDropAssistant.Drop", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
          i_binderStatusViewModel, i_createDropTargetDataFunction, io_dragEventArgs, io_itemsControl, i_mouseWithToolTipViewModel
        );

        // Unlike Drag, all five arguments are required here.
        if ( i_binderStatusViewModel == null ) {

          throw new ArgumentNullException( "i_binderStatusViewModel" );
        }
        else if ( i_createDropTargetDataFunction == null ) {

          throw new ArgumentNullException( "i_createDropTargetDataFunction" );
        }
        else if ( io_dragEventArgs == null ) {

          throw new ArgumentNullException( "io_dragEventArgs" );
        }
        else if ( io_itemsControl == null ) {

          throw new ArgumentNullException( "io_itemsControl" );
        }
        else if ( i_mouseWithToolTipViewModel == null ) {

          throw new ArgumentNullException( "i_mouseWithToolTipViewModel" );
        }

        // Feedback is cleared first, whatever the drop outcome turns out to be.
        io_itemsControl.SetInsertMark( Rect.Empty, DtDirection.None, false );
        i_mouseWithToolTipViewModel.SetIsOpenedAsync( false );

        var mousePoint = io_dragEventArgs.GetPosition( io_itemsControl );
        var mousePointInCd = io_itemsControl.ConvertToInnerPanelPoint( mousePoint );

        // Passes false for unchanged drops, so the analyzer may refuse a drop here that Drag
        // showed as possible.
        if ( CanDrop( io_dragEventArgs, mousePointInCd, false, i_binderStatusViewModel, i_createDropTargetDataFunction ) ) {

          // インポートの場合
          if ( CDtBaseImportProcessor.CanImportFile( io_dragEventArgs.Data ) ) {

            // コピーエフェクトを発する
            io_dragEventArgs.Effects = DragDropEffects.Copy;

						// ドロップされた位置を確認し
						// 先頭に追加か、挿入マークの後に挿入する必要があるので、位置情報はインポートで参照できるように保持即しておく
						CDtImportFileEventArgs importArgs = new CDtImportFileEventArgs();
						// ビューの上にドロップされたかを判定する。
						importArgs.ImportChapterIndex = isUpperOfElement( mousePoint, io_itemsControl ) ? 0 : -1;

            // Both come from the current UI thread: the window is given to the data object
            // analysis and the dispatcher queues the import.
            var currentWindow       = CDtUIUtility.GetCurrentThreadWindow();
            var dispatcher          = CDtUIUtility.GetDispatcher();

            //ソート設定にはファイル数が必要なので、ここでファイル数を取得する
            bool isImportDroppedFilesState = false;
            // The import processor is cast to CDtBaseImportProcessor to reach its Helper; the
            // analysis result decides whether the sort dialog may be shown.
            isImportDroppedFilesState = ( (CDtBaseImportProcessor)i_binderStatusViewModel.CommonStatusViewModel.ImportProcessor ).Helper.DataObjectAnalysis( io_dragEventArgs.Data, currentWindow );

            // The sort dialog flag is true only when the system setting allows the dialog and the
            // analysis returned true; if either is false the flag is false.
            importArgs.IsShowSortImportDialog = CDtSystemSettingsManager.IsShowImportDialog ? isImportDroppedFilesState : false;

						// BeginInvoke queues the import to run later on the dispatcher, after this
						// handler has returned; importArgs is captured by the lambda with its
						// chapter index and dialog flag already set.
						dispatcher.BeginInvoke(
              new Action(
                () => {
									i_binderStatusViewModel.BinderImportProcessor.Import( importArgs, true );
                }
              )
            );
          }
          // 編集モードの場合ドラッグドロップを禁止する
          else if ( CDtDocumentItemDragDataAnalyzer.IsDocumentItemDragData( io_dragEventArgs.Data ) && !i_binderStatusViewModel.CommonStatusViewModel.IsEditing ) {

            // As in Drag, the effect for document items comes from the analyzer.
            io_dragEventArgs.Effects = CDtDocumentItemDragDataAnalyzer.GetDropEffects( io_dragEventArgs, i_binderStatusViewModel.Utility );

            CDtDropTargetData               dropTargetData = null;
            Boolean                         isAfterTarget = false;

            // This repeats the target resolution in CanDrop, so the drag information handed to the
            // executor matches the one that was validated.
            if ( CDtDocumentItemDragDataAnalyzer.GetSourceItemType( io_dragEventArgs.Data ) == DtItemType.Page ) {

              dropTargetData = i_createDropTargetDataFunction.Invoke( mousePointInCd );

              if ( dropTargetData != null ) {

                isAfterTarget = dropTargetData.IsBefore;
              }
            }

            CDtDocumentItemDragInformation  dragInformation = CreateDragInformation( io_dragEventArgs, dropTargetData, !isAfterTarget, i_binderStatusViewModel.Utility );

            // When the executor reports failure, Effects becomes None, so the drag source sees
            // that nothing was dropped.
            if ( !CDtDocumentItemDragDropExecutor.HandleDocumentItemDropData( i_binderStatusViewModel, dragInformation, DtViewType.WorkPane ) ) {

              io_dragEventArgs.Effects = DragDropEffects.None;
            }
          }
        }
        else {

          // A refused drop reports no effect.
          io_dragEventArgs.Effects = DragDropEffects.None;
        }

        // Set on every path that does not throw, including refused drops.
        io_dragEventArgs.Handled = true;
      }
      finally {

        CDtDefines.Logger.LogFunctionEnd( "CDtWorkPaneDragDropAssistant.Drop", "Result1 = {0} : Result2 = {1}",
          io_dragEventArgs, io_itemsControl
        );
      }
    }

    /// <summary>
    /// WorkPaneのDragEnterに対するEditorRootViewModel::HandleDragEnterCommandExecute委譲メソッド
    /// </summary>
    /// <param name="i_parameter">コマンドパラメータ</param>
    /// <param name="i_binderStatusViewModel">バインダーアプリケーション ビューモデル相当インスタンス</param>
    /// <param name="i_createDropTargetDataFunction">ドロップ先データ作成メソッド</param>
    /// <param name="io_insertMarkData">挿入マークデータ</param>
    /// <param name="i_mouseWithToolTipViewModel">マウスカーソルに続くツールチップのビューモデル</param>
    internal static void HandleDragEnterCommandExecute( object i_parameter, CDtBinderStatusViewModel i_binderStatusViewModel, Func<Point, CDtDropTargetData> i_createDropTargetDataFunction, CDtInsertMarkData io_insertMarkData, CDtToolTipViewModel i_mouseWithToolTipViewModel ) {

      // Any event other than DragEventArgs leaves args null, and then nothing happens.
      var args = ( i_parameter as CDtTriggerActionCommandArgs ).EventArgs as DragEventArgs;

      if ( args != null ) {

        // 目次ページ/しおりからのドラッグの場合、このペインにフォーカスを当てる
        if ( IsDocumentItemDragData( args.Data ) ) {

          // Only document item data brings the pane forward; file drags from outside go straight
          // to Drag.
          CDtWorkPaneAssistant.ResetForegroundWindow();
        }

        // ドラッグ中の処理
        Drag( i_binderStatusViewModel, i_createDropTargetDataFunction, args, io_insertMarkData, i_mouseWithToolTipViewModel );

        // Handled is set after Drag has updated Effects, the tooltip and the insert mark.
        args.Handled = true;
      }
    }


    /// <summary>
    /// WorkPaneのDragLeaveに対するEditorRootViewModel::HandleDragLeaveCommandExecute委譲メソッド
    /// </summary>
    /// <param name="i_parameter">コマンドパラメータ</param>
    /// <param name="i_binderStatusViewModel">バインダーアプリケーション ビューモデル相当インスタンス</param>
    /// <param name="i_mouseWithToolTipViewModel">マウスカーソルに続くツールチップのビューモデル</param>
    internal static void HandleDragLeaveCommandExecute( object i_parameter, CDtBinderStatusViewModel i_binderStatusViewModel, CDtToolTipViewModel i_mouseWithToolTipViewModel ) {

      var args = ( i_parameter as CDtTriggerActionCommandArgs ).EventArgs as DragEventArgs;

      // Effects and the insert mark are reset only for document item data, while the tooltip below
      // is closed on every call, including file drags.
      if ( (args != null) && IsDocumentItemDragData( args.Data ) ) {

        args.Effects = GetDropEffects( args, i_binderStatusViewModel.Utility );

        // Here the control comes from AssociatedObject, not from the event Source that Drag uses.
        var itemsControl = ( i_parameter as CDtTriggerActionCommandArgs ).AssociatedObject as CDtWorkPaneItemsControl;

        if ( itemsControl != null ) {

          itemsControl.SetInsertMark( Rect.Empty, DtDirection.None, false );
        }
      }

      // ツールチップを閉じる
      i_mouseWithToolTipViewModel.SetIsOpenedAsync( false );
    }


    /// <summary>
    /// WorkPaneのDragOverに対するEditorRootViewModel::HandleDragOverCommandExecute委譲メソッド
    /// </summary>
    /// <param name="i_parameter">コマンドパラメータ</param>
    /// <param name="i_binderStatusViewModel">バインダーアプリケーション ビューモデル相当インスタンス</param>
    /// <param name="i_createDropTargetDataFunction">ドロップ先データ作成メソッド</param>
    /// <param name="io_insertMarkData">挿入マークデータ</param>
    /// <param name="i_mouseWithToolTipViewModel">マウスカーソルに続くツールチップのビューモデル</param>
    internal static void HandleDragOverCommandExecute( object i_parameter, CDtBinderStatusViewModel i_binderStatusViewModel, Func<Point, CDtDropTargetData> i_createDropTargetDataFunction, CDtInsertMarkData io_insertMarkData, CDtToolTipViewModel i_mouseWithToolTipViewModel ) {

      var args = ( i_parameter as CDtTriggerActionCommandArgs ).EventArgs as DragEventArgs;

      if ( args != null ) {

        // DragOver runs the same Drag logic as DragEnter, so the effect, tooltip and insert mark
        // follow the pointer, without bringing the window forward again.
        Drag( i_binderStatusViewModel, i_createDropTargetDataFunction, args, io_insertMarkData, i_mouseWithToolTipViewModel );

        args.Handled = true;
      }
    }


    /// <summary>
    /// WorkPaneのDropに対するEditorRootViewModel::HandleDropCommandExecute委譲メソッド
    /// </summary>
    /// <param name="i_parameter">コマンドパラメータ</param>
    /// <param name="i_binderStatusViewModel">バインダーアプリケーション ビューモデル相当インスタンス</param>
    /// <param name="i_createDropTargetDataFunction">ドロップ先データ作成メソッド</param>
    /// <param name="i_mouseWithToolTipViewModel">マウスカーソルに続くツールチップのビューモデル</param>
    internal static void HandleDropCommandExecute( object i_parameter, CDtBinderStatusViewModel i_binderStatusViewModel, Func<Point, CDtDropTargetData> i_createDropTargetDataFunction, CDtToolTipViewModel i_mouseWithToolTipViewModel ) {

      // Unlike the other handlers, a null parameter throws; events without drag args or without a
      // work pane control are ignored.
      if ( i_parameter == null ) {

        throw new ArgumentNullException( "i_parameter" );
      }

      CDtTriggerActionCommandArgs triggerActionCommandArgs = i_parameter as CDtTriggerActionCommandArgs;

      DragEventArgs args = triggerActionCommandArgs.EventArgs as DragEventArgs;

      var itemsControl = triggerActionCommandArgs.AssociatedObject as CDtWorkPaneItemsControl;

      if ( (args != null) && (itemsControl != null) ) {

        // Drop sets Handled itself, so it is not set here.
        Drop( i_binderStatusViewModel, i_createDropTargetDataFunction, args, itemsControl, i_mouseWithToolTipViewModel );
      }
    }

    /// <summary>
    /// WorkPaneのGiveFeedbackに対するEditorRootViewModel::HandleGiveFeedbackCommandExecute委譲メソッド
    /// </summary>
    /// <param name="i_parameter">コマンドパラメータ</param>
    /// <param name="i_binderStatusViewModel">バインダーアプリケーション ビューモデル相当インスタンス</param>
    internal static void HandleGiveFeedbackCommandExecute( object i_parameter, CDtBinderStatusViewModel i_binderStatusViewModel ) {

      var args = ( i_parameter as CDtTriggerActionCommandArgs ).EventArgs as GiveFeedbackEventArgs;

      if ( args != null ) {

        // ドラッグアンドドロップ効果に対応するマウスカーソルを表示する。
        args.UseDefaultCursors = false;
        // The cursor is chosen from the current effect each time feedback is requested;
        // GetDragDropEffectCursor returns null when the view model, its resource manager or the
        // named resource is missing.
        Mouse.SetCursor( GetDragDropEffectCursor( args.Effects, i_binderStatusViewModel ) );

        args.Handled = true;
      }
    }

    /// <summary>
    /// 対象画面の上下かをマウスが位置しているかを取得する
    /// </summary>
    /// <param name="i_mousePoint">対象表示要素のマウスポイント</param>
    /// <param name="i_element">対象表示要素</param>
    private static Boolean isUpperOfElement( Point i_mousePoint, FrameworkElement i_element ) {

			// 対象の要素の最大高の半分より大きい場合は、下寄りにカーソルが位置している
      Boolean result = true;

      // Example: for ActualHeight 400, a Y of 200 counts as upper and 200.1 as lower; exactly half
      // counts as upper. Drop maps upper to chapter index 0 and lower to -1, and Drag shows the
      // matching before/after tooltip.
      if ( ( i_element.ActualHeight / 2.0 ) < i_mousePoint.Y ) {

        result = false;
      }

      return result;
    }

  #endregion

  } // CDtWorkPaneDragDropAssistant
}
