/*
 * Handles file and page drags over the work pane's annotation list and drops onto it. Drag enter,
 * over and leave all go through canDragDrop, which decides the drag effect and, for importable
 * files on a document that has pages, moves and fills the mouse tooltip. Drop goes through
 * dragDrop, which queues a file import on the UI dispatcher or inserts dragged page items at index
 * 0, and then closes the tooltip. Both paths first ask the shared common status view model whether
 * an import may start.
 */
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.DocumentImport;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Configuration;
using System;
using System.Windows;
using System.Windows.Threading;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// 作業ウィンドウのD&amp;D処理実行クラス
    /// </summary>
    public class CDtManuscriptWorkPaneDragDropExcutor
    {
        #region メンバー変数

        // 共通ステータスビューモデル
        private CDtCommonStatusViewModel m_commonStatusViewModel;

        // ユーティリティ
        private CDtUtility m_utility;

        #endregion

        /// <summary>
        /// Being private, it leaves the two-argument constructor as the only way for other classes
        /// to build an instance with its dependencies.
        /// </summary>
        private CDtManuscriptWorkPaneDragDropExcutor()
        {
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_commonStatusViewModel">共通ステータスビューモデル</param>
        /// <param name="i_utility">ユーティリティ</param>
        public CDtManuscriptWorkPaneDragDropExcutor(CDtCommonStatusViewModel i_commonStatusViewModel, CDtUtility i_utility)
        {
            // Both fields are dereferenced without null checks in canDragDrop and dragDrop, so the
            // objects passed here must not be null.
            m_commonStatusViewModel = i_commonStatusViewModel;
            m_utility = i_utility;
        }

        /// <summary>
        /// <see cref="Selnevel.elroVo.Editor.Integrate.Editor.CDtManuscriptWorkPane.ListBoxAnnotationWorkPaneListDragEnterTriggerAction"/>コマンド実行メソッド。
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        /// <param name="i_mouseWithToolTipViewModel">(in out)マウスツールチップビューモデル</param>
        public void DragEnterCommandExecute(object i_parameter, CDtToolTipViewModel i_mouseWithToolTipViewModel)
        {
            try
            {
                if (i_parameter == null)
                {
                    throw new ArgumentNullException(nameof(i_parameter));
                }

                // i_parameter must be a CDtTriggerActionCommandArgs whose EventArgs is a
                // DragEventArgs; otherwise the member access on the null result throws.
                CDtTriggerActionCommandArgs args = i_parameter as CDtTriggerActionCommandArgs;
                DragEventArgs dragEventArgs = args.EventArgs as DragEventArgs;
                FrameworkElement fe = args.AssociatedObject;

                // The tooltip view model is null-checked inside canDragDrop, not here.
                this.canDragDrop(DragKind.DragEnter, dragEventArgs, fe, i_mouseWithToolTipViewModel);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// <see cref="Selnevel.elroVo.Editor.Integrate.Editor.CDtManuscriptWorkPane.ListBoxAnnotationWorkPaneListDragOverTriggerAction"/>コマンド実行メソッド。
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        /// <param name="i_mouseWithToolTipViewModel">(in out)マウスツールチップビューモデル</param>
        public void DragOverCommandExecute(object i_parameter, CDtToolTipViewModel i_mouseWithToolTipViewModel)
        {
            try
            {
                if (i_parameter == null)
                {
                    throw new ArgumentNullException(nameof(i_parameter));
                }

                CDtTriggerActionCommandArgs args = i_parameter as CDtTriggerActionCommandArgs;
                DragEventArgs dragEventArgs = args.EventArgs as DragEventArgs;
                FrameworkElement fe = args.AssociatedObject;

                this.canDragDrop(DragKind.DragOver, dragEventArgs, fe, i_mouseWithToolTipViewModel);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// <see cref="Selnevel.elroVo.Editor.Integrate.Editor.CDtManuscriptWorkPane.ListBoxAnnotationWorkPaneListDragLeaveTriggerAction"/>コマンド実行メソッド。
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        /// <param name="i_mouseWithToolTipViewModel">(in out)マウスツールチップビューモデル</param>
        public void DragLeaveCommandExecute(object i_parameter, CDtToolTipViewModel i_mouseWithToolTipViewModel)
        {
            try
            {
                if (i_parameter == null)
                {
                    throw new ArgumentNullException(nameof(i_parameter));
                }

                CDtTriggerActionCommandArgs args = i_parameter as CDtTriggerActionCommandArgs;
                DragEventArgs dragEventArgs = args.EventArgs as DragEventArgs;
                FrameworkElement fe = args.AssociatedObject;

                // Passing DragLeave makes canDragDrop close the tooltip instead of moving it when
                // the data is an importable file and pages exist.
                this.canDragDrop(DragKind.DragLeave, dragEventArgs, fe, i_mouseWithToolTipViewModel);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// <see cref="Selnevel.elroVo.Editor.Integrate.Editor.CDtManuscriptWorkPane.ListBoxAnnotationWorkPaneListDropTriggerAction"/>コマンド実行メソッド。
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        /// <param name="i_uiDispatcher">Uiディスパッチャー</param>
        /// <param name="i_mouseWithToolTipViewModel">(in out)マウスツールチップビューモデル</param>
        public void DropCommandExecute(object i_parameter, Dispatcher i_uiDispatcher, CDtToolTipViewModel i_mouseWithToolTipViewModel)
        {
            try
            {
                if (i_parameter == null)
                {
                    throw new ArgumentNullException(nameof(i_parameter));
                }

                // Checked before any work, so a null tooltip view model fails before dragDrop can
                // start an import.
                if (i_mouseWithToolTipViewModel == null)
                {
                    throw new ArgumentNullException(nameof(i_mouseWithToolTipViewModel));
                }

                CDtTriggerActionCommandArgs args = i_parameter as CDtTriggerActionCommandArgs;
                FrameworkElement fe = args.AssociatedObject;
                DragEventArgs dragEventArgs = args.EventArgs as DragEventArgs;

                // A file import is only queued on the dispatcher by dragDrop, so it runs after
                // this method has returned.
                this.dragDrop(dragEventArgs, fe, i_uiDispatcher);
                // Runs on every drop that gets past dragDrop, whether or not anything was
                // accepted.
                i_mouseWithToolTipViewModel.SetIsOpenedAsync(false);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// <see cref="Selnevel.elroVo.Editor.Integrate.Editor.CDtManuscriptWorkPane.ListBoxAnnotationWorkPaneListPreviewGiveFeedbackTriggerAction"/>コマンド実行メソッド。
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        public static void GiveFeedbackCommandExecute(object i_parameter)
        {
        }

        private void canDragDrop(DragKind i_kind, DragEventArgs i_args, FrameworkElement i_element, CDtToolTipViewModel i_mouseWithToolTipViewModel)
        {
            if (i_mouseWithToolTipViewModel == null)
            {
                throw new System.ArgumentNullException(nameof(i_mouseWithToolTipViewModel));
            }

            // Each later stage runs only while isDropOK is still true; the first stage asks the
            // status view model whether an import may start at all.
            bool isDropOK = true;

            if (isDropOK)
            {
                isDropOK = m_commonStatusViewModel.CanImport();
            }

            if (isDropOK)
            {
                // Importable files are checked before page items, so data that matches both is
                // treated as a file import.
                if (CDtBaseImportProcessor.CanImportFile(i_args.Data))
                {
                    // Copy is set here and is overwritten with None at the end only if isDropOK
                    // later turns false, which this branch never does.
                    i_args.Effects = DragDropEffects.Copy;
                    // The upper or lower tooltip is shown only when the document already has at
                    // least one page; with zero pages there is nothing to insert above or below.
                    bool pageExist = (0 < m_commonStatusViewModel.DocumentViewModel.PageCount);

                    if (pageExist)
                    {
                        if (i_kind == DragKind.DragEnter || i_kind == DragKind.DragOver)
                        {
                            bool isDropUpper = isUpperOfElement(i_args, i_element);
                            // The drag position is taken relative to the element, converted to
                            // screen pixels, then through TransformFromDevice into
                            // device-independent units for placing the tooltip.
                            System.Windows.Point pos = i_args.GetPosition(i_element);
                            System.Windows.Point posScreen = i_element.PointToScreen(pos);

                            PresentationSource source = PresentationSource.FromVisual(i_element);
                            Point psPos = new Point(0, 0);
                            // Without a presentation source or composition target, the tooltip is
                            // placed at the offset from (0, 0).
                            if ((source != null) && (source.CompositionTarget != null))
                            {
                                psPos = source.CompositionTarget.TransformFromDevice.Transform(posScreen);
                            }
                            i_mouseWithToolTipViewModel.X = psPos.X + CDtCommonImportProcessor.DRAG_MOUSE_TOOLTIP_OFFSET.X;
                            i_mouseWithToolTipViewModel.Y = psPos.Y + CDtCommonImportProcessor.DRAG_MOUSE_TOOLTIP_OFFSET.Y;
                            string content;
                            // Picks one of two resource strings by which half of the element the
                            // pointer is over.
                            if (isDropUpper)
                            {
                                content = i_element.FindResource("GL_ITE_0006_0004") as string;
                            }
                            else
                            {
                                content = i_element.FindResource("GL_ITE_0006_0005") as string;
                            }
                            i_mouseWithToolTipViewModel.Content = content;
                            // isDropOK is always true at this point, so this opens the tooltip.
                            i_mouseWithToolTipViewModel.SetIsOpenedAsync(isDropOK);
                        }
                        else
                        {
                            // ポップアップを閉じる
                            i_mouseWithToolTipViewModel.SetIsOpenedAsync(false);
                        }
                    }
                    else
                    {
                        // ポップアップを閉じる
                        i_mouseWithToolTipViewModel.SetIsOpenedAsync(false);
                    }
                }
                else if (CDtDragDropPageExcutor.IsPageItemDragData(i_args.Data))
                {
                    // Page items are accepted only on an empty document, and then only at
                    // insertion index 0.
                    if (m_commonStatusViewModel.DocumentViewModel.PageCount == 0)
                    {
                        //挿入位置0でドロップ可能かチェック
                        i_args.Effects = CDtDragDropPageExcutor.GetDragDropEffects(i_args, m_utility, m_commonStatusViewModel, 0);
                    }
                    else
                    {
                        isDropOK = false;
                    }
                }
                else
                {
                    isDropOK = false;
                }
            }

            // Replaces Copy or the effect computed for page items whenever a stage rejected the
            // drag.
            if (!isDropOK)
            {
                i_args.Effects = DragDropEffects.None;
            }

            // Marked handled on every path that reaches here, accepted or not.
            i_args.Handled = true;
        }

        /// <summary>
        /// Returns true when the pointer is in the upper half of the element or exactly on its
        /// midline. For example, with ActualHeight 200 the cut is 100: Y = 100 gives true and Y =
        /// 101 gives false.
        /// </summary>
        private static bool isUpperOfElement(DragEventArgs i_args, FrameworkElement i_element)
        {
            bool isUpperArea = true;

            Point p = i_args.GetPosition(i_element);
            double height = i_element.ActualHeight / 2;
            if (height < p.Y)
            {   // ドラッグ先が下側
                isUpperArea = false;
            }

            return isUpperArea;
        }

        private void dragDrop(DragEventArgs i_args, FrameworkElement i_element, Dispatcher i_uiDispatcher)
        {
            // Records a performance measuring point at the start of every drop, even one that is
            // then rejected.
            CDtDefines.Logger.LogPerformance("#MeasuringPoint_StartDropImport_AnnotationWorkPane");

            bool isDropOK = true;

            if (isDropOK)
            {
                isDropOK = m_commonStatusViewModel.CanImport();
            }

            if (isDropOK)
            {
                if (CDtBaseImportProcessor.CanImportFile(i_args.Data))
                {
                    // Upper half means the files are imported at the top (ImportToTop true), lower
                    // half at the bottom.
                    bool isDropUpper = isUpperOfElement(i_args, i_element);
                    Window win = CDtUIUtility.GetCurrentThreadWindow();
                    bool isPdf = false; 

                    // The analysis result decides whether the sort dialog can be offered; it is
                    // used only as the isPdf flag below.
                    isPdf = m_commonStatusViewModel.ImportProcessor.Helper.DataObjectAnalysis(i_args.Data, win);

                    #region インポート
                    CDtImportFileEventArgs importArgs = new CDtImportFileEventArgs();
                    // The sort dialog is requested only when the system setting enables it and the
                    // analysis returned true.
                    importArgs.IsShowSortImportDialog = CDtSystemSettingsManager.IsShowImportDialog ? isPdf : false; //// 設定画面のソート設定表示を参照
                    if (isDropUpper)
                    {
                        importArgs.ImportToTop = true;
                    }
                    else
                    {
                        importArgs.ImportToTop = false;
                    }
                    importArgs.DocumentModelAccessDisabled = m_commonStatusViewModel.DocumentViewModel.DocumentModelAccessDisabled;
                    importArgs.DeviceSettingsChangeManager = m_commonStatusViewModel.DeviceSettingsChangeManager;
                    // The import is queued rather than run inline, so the drop event finishes
                    // first; page property-change notifications are switched off just before
                    // Import starts.
                    i_uiDispatcher.BeginInvoke((Action)(() =>
                    {
                        m_commonStatusViewModel.DocumentViewModel.IsFirePropertyChangePages = false;
                        m_commonStatusViewModel.ImportProcessor.Import(importArgs);
                    }));
                    #endregion
                    // Returning here keeps a file drop from also being tried as a page-item drop.
                    i_args.Handled = true;

                    // Processing End.
                    return;
                }

                // Page items are dropped only when CanDrop allows index 0 and the document has no
                // pages; otherwise nothing happens and the event stays unhandled.
                try
                {
                    // D&D対象がページアイテムの場合
                    if (CDtDragDropPageExcutor.CanDrop(m_commonStatusViewModel, m_utility, i_args,  0))
                    {
                        // 挿入位置0の場合、drop成功が保証されます。
                        if (m_commonStatusViewModel.DocumentViewModel.PageCount == 0)
                        {
                            // ドロップ処理         
                            //挿入位置0でドロップを実行
                            CDtDragDropPageExcutor.DropPages(m_commonStatusViewModel, m_utility, i_args,  0);

                            i_args.Handled = true;
                        }
                    }
                }
                catch (Exception e)
                {
                    // The exception is logged and swallowed and the effect reset to None, so a
                    // failed page drop does not end the drag-and-drop operation.
                    CDtDefines.Logger.LogErrorException(e);
                    // ステータスをデフォルトに戻す。
                    i_args.Effects = DragDropEffects.None;
                    //  D&D処理を継続
                }
            }
        }

        /// <summary>
        /// ドラッグ ドロップ種類
        /// </summary>
        private enum DragKind
        {
            /// <summary>
            /// ドラッグ
            /// </summary>
            DragEnter,

            /// <summary>
            /// ドラッグ オーバー
            /// </summary>
            DragOver,

            /// <summary>
            /// ドラッグ　リーブ
            /// </summary>
            DragLeave
        }
    }
}
