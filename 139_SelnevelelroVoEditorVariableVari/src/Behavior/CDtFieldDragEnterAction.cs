/*
 * Reacts to a drag entering a field. Invoke first sets the attached element's auto Width and
 * Height to its desired size. Then, if that element is itself a CDtUIField whose DataContext is a
 * CDtUIFieldViewModel, it calls DragEnterAction on the view model with the field. Unlike the
 * border and handle actions, it does no lookup by name, so it acts only when attached directly to
 * the field.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
using Selnevel.elroVo.Editor.Variable.VariableEditor.View;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.Behavior
{
    /// <summary>
    /// UIFieldのドラッグイベント実行時のトリガーアクションクラス
    /// </summary>
    public class CDtFieldDragEnterAction : System.Windows.Interactivity.TriggerAction<FrameworkElement>
    {
        /// <summary>
        /// ドラッグEnter通知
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

                // 不具合対応
                EnforceSize(AssociatedObject);

                // The size is set before this type test, so an element that is not a CDtUIField
                // still gets an auto Width or Height fixed, even though no view model call
                // follows.
                CDtUIField uiField = AssociatedObject as CDtUIField;
                if (uiField == null)
                {
                    return;
                }

                ViewModel.CDtUIFieldViewModel uiFieldVM = uiField.DataContext as ViewModel.CDtUIFieldViewModel;

                // A field whose DataContext is not a CDtUIFieldViewModel receives no enter
                // notification.
                if (uiFieldVM != null)
                {
                    uiFieldVM.DragEnterAction(uiField);
                }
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

                // double.Equals returns true for NaN against NaN, which == never does, so this
                // detects an Auto Width and replaces it with DesiredSize.Width.
                if (adornedElement.Width.Equals(double.NaN))
                {
                    adornedElement.Width = adornedElement.DesiredSize.Width;
                }

                // Height is checked on its own, so only the dimensions that are still Auto change.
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
