/*
 * Runs when the drag of a field's border line or of one of its eight resize handles ends. Invoke
 * resolves the CDtUIField from the name of the element the action is attached to. It then sets any
 * auto Width or Height of that field to its current desired size, and finally runs
 * DragCompleteCommand on the field's CDtUIFieldViewModel. An unknown element name, a field that
 * cannot be found, or a missing view model ends the call without effect. The drag-started and
 * drag-delta actions resolve the field with the same switch, and the drag-delta and drag-enter
 * actions use the same EnforceSize helper.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
using Selnevel.elroVo.Editor.Variable.VariableEditor.View;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.Behavior
{
    /// <summary>
    /// UIFieldのドラッグ完了イベントのトリガーアクションクラス
    /// </summary>
    public class CDtFieldDragCompletedAction : System.Windows.Interactivity.TriggerAction<FrameworkElement>
    {
        /// <summary>
        /// ドラッグ完了通知
        /// </summary>
        /// <param name="parameter">
        /// the parameter to use when executing the action
        /// </param>
        protected override void Invoke(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

                if (AssociatedObject == null)
                {
                    return;
                }

                CDtUIField uiField = null;
                // The element name chooses the lookup. For BorderLine the visual parents are
                // searched for an enclosing CDtUIField, and each of the eight handle names goes
                // through UIUtility.GetUIFieldFromAdornerThumbControl. Any other name leaves
                // uiField null, and the check below then ends the call.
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

                // 自動で拡大されたサイズを保存する
                EnforceSize(uiField);

                // The size is already set before this test, so a field without a
                // CDtUIFieldViewModel still keeps its fixed Width and Height even though the
                // command is skipped.
                ViewModel.CDtUIFieldViewModel uiFieldVM = uiField.DataContext as ViewModel.CDtUIFieldViewModel;
                if (uiFieldVM == null)
                {
                    return;
                }

                // ドラッグ中のドラッグフィールド要素の枠線から離れた時に
                // ドラッグ中のAdornerを終了し、ドラッグ中フラグを下す
                uiFieldVM.DragCompleteCommand.Execute(null);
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

                // Unlike ==, double.Equals returns true when both values are NaN, so this test
                // detects a Width left at Auto. For example, a field with Width NaN that was last
                // measured at 120 wide gets Width 120 and stops auto-sizing from then on.
                if (adornedElement.Width.Equals(double.NaN))
                {
                    adornedElement.Width = adornedElement.DesiredSize.Width;
                }

                // Height is checked on its own, so a field with only one auto dimension has only
                // that one set.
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
