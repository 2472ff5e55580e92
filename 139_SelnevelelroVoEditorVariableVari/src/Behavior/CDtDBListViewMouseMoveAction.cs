/*
 * Starts a drag-and-drop of the selected database field when the mouse moves over the field
 * ListView with the left button held. Invoke runs its checks in order and returns at the first one
 * that fails: left button pressed, an attached element, exactly one selected item, pointer not on
 * a visible scroll bar, and a field with a non-empty name. When every check passes, it wraps the
 * field's name as text and the field object under the key "DragSource", then hands both to
 * DragDrop.DoDragDrop, which does not return until the drop operation ends.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.Behavior
{
    /// <summary>
    /// DBフィールドリストのマウスムーブイベントのトリガーアクションクラス
    /// </summary>
    public class CDtDBListViewMouseMoveAction : System.Windows.Interactivity.TriggerAction<FrameworkElement>
    {
        /// <summary>
        /// マウス移動通知
        /// </summary>
        /// <param name="parameter">
        /// the parameter to use when executing the action
        /// </param>
        protected override void Invoke(object parameter)
        {
            try
            {
                // The end log sits in the finally block, so every early return below still writes
                // a matching end entry.
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

                // Mouse movement without the left button held is only hovering, so no drag gesture
                // is started.
                if ((parameter as System.Windows.Input.MouseEventArgs).LeftButton != MouseButtonState.Pressed)
                {
                    return;
                }

                if (AssociatedObject == null)
                {
                    return;
                }

                ListView listView = AssociatedObject as ListView;

                // 複数選択時は何もしない
                if (listView.SelectedItems.Count != 1)
                {
                    // The test is "not equal to 1", so an empty selection also leaves here, as
                    // well as a multiple one.
                    return;
                }

                // スクロールバー領域のドラッグは無効とする
                Point targetPointFromFieldList = Mouse.GetPosition(listView);
                Grid listViewItemGrid = listView.FindDependencyObjectFromChild<Grid>("ItemGrid");
                // The ScrollViewer inside the ListView supplies the viewport size and scroll-bar
                // visibility that the two strip tests below use.
                ScrollViewer scrollViewer = listView.FindDependencyObjectFromChild<ScrollViewer>();

                // The vertical bar fills the right-most strip of the viewport. For example, with
                // ActualWidth 300 and a 17-pixel bar width, any X of 283 or more counts as the
                // bar, so dragging the scroll thumb does not pick up a field.
                if (scrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible &&
                    targetPointFromFieldList.X >= scrollViewer.ActualWidth - SystemParameters.VerticalScrollBarWidth)
                {
                    return;
                }

                // The horizontal bar is tested the same way along the bottom edge: with
                // ActualHeight 200 and a 17-pixel bar height, any Y of 183 or more is ignored.
                if (scrollViewer.ComputedHorizontalScrollBarVisibility == Visibility.Visible &&
                    targetPointFromFieldList.Y >= scrollViewer.ActualHeight - SystemParameters.HorizontalScrollBarHeight)
                {
                    return;
                }

                ViewModel.Data.CDtDBField dbField = listView.SelectedItem as ViewModel.Data.CDtDBField;

                if (string.IsNullOrEmpty(dbField.Name))
                {
                    return;
                }

                //ドラッグ＆ドロップデータオブジェクトをセット
                DataObject dataObject = new DataObject(dbField.Name);
                // The string constructor publishes the name in text format for text drop targets,
                // and the named entry lets a drop handler fetch the CDtDBField itself with
                // GetData("DragSource").
                dataObject.SetData("DragSource", dbField);

                //ドラッグ＆ドロップ処理のスタート
                DragDrop.DoDragDrop(listView, dataObject, DragDropEffects.All);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
