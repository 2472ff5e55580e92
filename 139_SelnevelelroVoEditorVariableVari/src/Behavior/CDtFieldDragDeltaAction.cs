/*
 * Handles each step while a field's border line or one of its resize handles is being dragged, and
 * passes the step to the field's view model. Invoke requires DragDeltaEventArgs and resolves the
 * CDtUIField from the attached element's name with the same switch as the drag-started and
 * drag-completed actions. It then sets any auto Width or Height to the desired size and discards
 * the step when the pointer lies outside the ScrollViewer named "WorkPaneScrollViewer". Otherwise
 * the unchanged event args go to DragDeltaCommand. Because this runs for every mouse step, each
 * check is repeated on every step.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
using Selnevel.elroVo.Editor.Variable.VariableEditor.View;
using Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.Behavior
{
    /// <summary>
    /// UIFieldのドラッグ中イベントのトリガーアクションクラス
    /// </summary>
    public class CDtFieldDragDeltaAction : System.Windows.Interactivity.TriggerAction<FrameworkElement>
    {
        /// <summary>
        /// ドラッグ状態の通知
        /// </summary>
        /// <param name="parameter">
        /// the parameter to use when executing the action
        /// </param>
        protected override void Invoke(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

                DragDeltaEventArgs e = parameter as DragDeltaEventArgs;

                // Without DragDeltaEventArgs there is no horizontal or vertical change to pass on,
                // so the step is dropped.
                if (AssociatedObject == null || e == null)
                {
                    return;
                }

                CDtUIField uiField = null;
                // BorderLine is searched upward for its enclosing field, and the eight handle
                // names are resolved through UIUtility. Any other name leaves uiField null, which
                // ends the call below.
                switch (AssociatedObject.Name)
                {
                    case "BorderLine":
                        uiField = AssociatedObject.FindDependencyObjectFromParent(typeof(CDtUIField)) as CDtUIField;
                        break;
                    case "TopLeft":
                    case "Top":
                    case "TopRight":
                    case "BottomLeft":
                    case "Bottom":
                    case "BottomRight":
                    case "Left":
                    case "Right":
                        uiField = UIUtility.GetUIFieldFromAdornerThumbControl(AssociatedObject);
                        break;
                    default:
                        break;
                }

                if (uiField == null)
                {
                    return;
                }

                // 不具合対応
                EnforceSize(uiField);

                // スクロールビューアコントロールの中のみ、フィールドの大きさを変更できるようにする。
                ScrollViewer viewer = uiField.FindDependencyObjectFromParent(typeof(ScrollViewer), "WorkPaneScrollViewer") as ScrollViewer;
                // When no ScrollViewer with that name is found above the field, the bounds test is
                // skipped and every step is passed on.
                if (viewer != null)
                {
                    // The rectangle starts at the viewer's origin and the mouse point is taken
                    // relative to the same viewer, so both are in one coordinate space. For
                    // example, with a viewer of 800 by 600, a pointer at (810, 50) lies outside
                    // and that step is ignored, while the field keeps its last size and position.
                    Rect elementRect = new Rect(0, 0, viewer.ActualWidth, viewer.ActualHeight);
                    Point elementPoint = System.Windows.Input.Mouse.GetPosition(viewer);
                    // Rect.Contains includes the edges, so a pointer exactly on the border, such
                    // as (800, 50), still counts as inside.
                    if (!elementRect.Contains(elementPoint))
                    {
                        return;
                    }
                }
                // The view model is checked only after the bounds test, so steps outside the
                // viewport never reach it whatever the DataContext is.
                ViewModel.CDtUIFieldViewModel uiFieldVM = uiField.DataContext as ViewModel.CDtUIFieldViewModel;
                if (uiFieldVM == null)
                {
                    return;
                }
                // Mouseの移動（DragDelta）でサイズ変更
                uiFieldVM.DragDeltaCommand.Execute(e);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #region 不具合対応
        /// <summary>
        /// コントロールの作成時にActualWidthとActualHeightに値が入っていて、
        /// 数値サイズを入力してサイズ変更を行った後に、ビフォー/アフターを行った場合に
        /// コントロールが表示されない（Width、Heightが壊れて取得される値）不具合に対応するための処置です。
        /// </summary>
        /// <param name="adornedElement">対象の要素</param>
        private static void EnforceSize(FrameworkElement adornedElement)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", adornedElement);

                // double.Equals treats NaN as equal to NaN, unlike ==, so an Auto Width is
                // detected here and replaced by the width from the last measure pass.
                if (adornedElement.Width.Equals(double.NaN))
                {
                    adornedElement.Width = adornedElement.DesiredSize.Width;
                }

                // Height is handled separately, in the same way as Width.
                if (adornedElement.Height.Equals(double.NaN))
                {
                    adornedElement.Height = adornedElement.DesiredSize.Height;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
