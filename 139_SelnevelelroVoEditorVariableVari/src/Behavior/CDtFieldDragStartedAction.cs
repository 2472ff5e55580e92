/*
 * Records where a drag on a field begins. Invoke resolves the CDtUIField from the attached
 * element's name. A drag on "BorderLine" counts as a move and only runs DragStartedCommand. A drag
 * on one of the eight resize handles instead computes the grabbed handle's point and the point
 * opposite it, both rotated with the field, and stores them on the view model together with the
 * width-to-height ratio. Every calc method follows one recipe: it takes an unrotated point from
 * Canvas.Left, Canvas.Top and the actual size, then applies the rotation matrix that Invoke builds
 * about the field's centre. Each handle is paired with the handle opposite it across that centre.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
using Selnevel.elroVo.Editor.Variable.VariableEditor.View;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.Behavior
{
    /// <summary>
    /// UIFieldのドラッグ開始イベントのトリガーアクションクラス
    /// </summary>
    public class CDtFieldDragStartedAction : System.Windows.Interactivity.TriggerAction<FrameworkElement>
    {
        /// <summary>
        /// ドラッグ開始通知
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
                // BorderLine is searched upward for its enclosing field, and the eight handle
                // names go through UIUtility. Any other name leaves uiField null and ends the
                // call.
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

                ViewModel.CDtUIFieldViewModel uiFieldVM = uiField.DataContext as ViewModel.CDtUIFieldViewModel;
                if (uiFieldVM == null)
                {
                    return;
                }

                // Only the border line starts a move, and every handle name takes the else branch,
                // which stores resize geometry instead of running a command.
                if (AssociatedObject.Name == "BorderLine")
                {
                    // ObjectBorderLine上のドラッグ開始をフィールド全体のドラッグ開始と判断してドラッグ中Adornerの表示
                    uiFieldVM.DragStartedCommand.Execute(null);
                }
                else
                {
                    // ドラック開始点と逆方向の点を求める
                    // 回転後の座標を求めるのにRenderTransformを使うと、フィールドサイズに依存してしまうので独自で計算する
                    RotateTransform rotateTr = uiField.FindName("FieldRotateTransform") as RotateTransform;
                    Matrix trMatrix = Matrix.Identity;
                    // Starting from Identity, RotateAt gives a pure rotation about the field's
                    // centre. For Left 100, Top 50 and size 200 by 100, the centre is (200, 100).
                    // If Canvas.Left or Canvas.Top is not set on the field it reads as NaN, and
                    // every point computed below becomes NaN.
                    trMatrix.RotateAt(rotateTr.Angle, Canvas.GetLeft(uiField) + (uiField.ActualWidth / 2), Canvas.GetTop(uiField) + (uiField.ActualHeight / 2));

                    Point dragStartPosition;
                    Point dragEndPosition;

                    // Each handle is paired with its mirror through the centre. Using the field
                    // above rotated by 90°, grabbing TopLeft gives start (250, 0) and end (150,
                    // 200), and the midpoint of the two is the centre (200, 100).
                    switch (AssociatedObject.Name)
                    {
                        case "TopLeft":
                            dragStartPosition = calcTopLeftPoint(uiField, trMatrix);
                            dragEndPosition = calcBottomRightPoint(uiField, trMatrix);
                            break;
                        case "Top":
                            dragStartPosition = calcTopPoint(uiField, trMatrix);
                            dragEndPosition = calcBottomPoint(uiField, trMatrix);
                            break;
                        case "TopRight":
                            dragStartPosition = calcTopRightPoint(uiField, trMatrix);
                            dragEndPosition = calcBottomLeftPoint(uiField, trMatrix);
                            break;
                        case "BottomLeft":
                            dragStartPosition = calcBottomLeftPoint(uiField, trMatrix);
                            dragEndPosition = calcTopRightPoint(uiField, trMatrix);
                            break;
                        case "Bottom":
                            dragStartPosition = calcBottomPoint(uiField, trMatrix);
                            dragEndPosition = calcTopPoint(uiField, trMatrix);
                            break;
                        case "BottomRight":
                            dragStartPosition = calcBottomRightPoint(uiField, trMatrix);
                            dragEndPosition = calcTopLeftPoint(uiField, trMatrix);
                            break;
                        case "Left":
                            dragStartPosition = calcLeftPoint(uiField, trMatrix);
                            dragEndPosition = calcRightPoint(uiField, trMatrix);
                            break;
                        case "Right":
                            dragStartPosition = calcRightPoint(uiField, trMatrix);
                            dragEndPosition = calcLeftPoint(uiField, trMatrix);
                            break;
                        default:
                            // Any name not listed here returns before anything is stored, so the
                            // view model keeps its previous positions and ratio.
                            return;
                    }

                    // The grabbed handle's point is passed first and the opposite point second,
                    // and the view model receives both in canvas coordinates.
                    uiFieldVM.SetDragStartPosition(dragStartPosition, dragEndPosition);
                    // The ratio uses the unrotated size, so a field of 200 by 100 gives 2.0 at any
                    // angle. Under double arithmetic, a height of 0 gives infinity, or NaN when
                    // the width is also 0.
                    uiFieldVM.DragStartedAspectRatio = uiField.ActualWidth / uiField.ActualHeight;
                }

            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #region 座標の計算

        /// <summary>
        /// 回転したフィールドの補正を行った
        /// 左上の座標を計算する
        /// </summary>
        /// <param name="i_uiField">フィールドデータ</param>
        /// <param name="i_matrix">フィールドの回転状態（CompositionTargetにすると、スクロールの座標も含んでしまうので独自に回転を計算して作ったもの）</param>
        /// <returns>左上の補正後の座標</returns>
        private static Point calcTopLeftPoint(CDtUIField i_uiField, Matrix i_matrix)
        {
            // The point is declared outside the try block so the finally block can log the value
            // being returned.
            Point o_point = new Point();
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_uiField, i_matrix);
                //補正を行った左上の座標を出す
                o_point.X = Canvas.GetLeft(i_uiField);
                // The unrotated top-left corner is (Left, Top), for example (100, 50).
                o_point.Y = Canvas.GetTop(i_uiField);
                // Rotating (100, 50) by 90° about (200, 100) gives (250, 0), while at 0° the point
                // stays at (100, 50).
                o_point = i_matrix.Transform(o_point);

                return o_point;
            }
            finally
            {
                // The result is logged in the finally block, so the return value appears in the
                // end entry.
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", o_point);
            }
        }

        /// <summary>
        /// 回転したフィールドの補正を行った
        /// 上中央の座標を計算する
        /// </summary>
        /// <param name="i_uiField">フィールドデータ</param>
        /// <param name="i_matrix">フィールドの回転状態（CompositionTargetにすると、スクロールの座標も含んでしまうので独自に回転を計算して作ったもの）</param>
        /// <returns>上中央の補正後の座標</returns>
        private static Point calcTopPoint(CDtUIField i_uiField, Matrix i_matrix)
        {
            // As in the other calc methods, the point is declared outside the try block so the
            // finally block can log it.
            Point o_point = new Point();
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_uiField, i_matrix);

                //補正を行った上中央の座標を出す
                o_point.X = Canvas.GetLeft(i_uiField) + i_uiField.ActualWidth / 2;
                // The top-centre point uses half the width, for example (100 + 200/2, 50) = (200,
                // 50).
                o_point.Y = Canvas.GetTop(i_uiField);
                // At 90° the point (200, 50) maps to (250, 100), which lies opposite Bottom's
                // (150, 100) across the centre.
                o_point = i_matrix.Transform(o_point);

                return o_point;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", o_point);
            }
        }

        /// <summary>
        /// 回転したフィールドの補正を行った
        /// 右上の座標を計算する
        /// </summary>
        /// <param name="i_uiField">フィールドデータ</param>
        /// <param name="i_matrix">フィールドの回転状態（CompositionTargetにすると、スクロールの座標も含んでしまうので独自に回転を計算して作ったもの）</param>
        /// <returns>右上の補正後の座標</returns>
        private static Point calcTopRightPoint(CDtUIField i_uiField, Matrix i_matrix)
        {
            // The point is declared before the try block so the logged return value is available
            // in the finally block.
            Point o_point = new Point();

            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_uiField, i_matrix);

                //補正を行った右上の座標を出す
                o_point.X = Canvas.GetLeft(i_uiField) + i_uiField.ActualWidth;
                // The unrotated top-right corner is (Left + width, Top), for example (300, 50).
                o_point.Y = Canvas.GetTop(i_uiField);
                // At 90° the point (300, 50) maps to (250, 200), which mirrors BottomLeft's (150,
                // 0) through (200, 100).
                o_point = i_matrix.Transform(o_point);

                return o_point;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", o_point);
            }
        }

        /// <summary>
        ///  回転したフィールドの補正を行った
        /// 左下の座標を計算する
        /// </summary>
        /// <param name="i_uiField">フィールドデータ</param>
        /// <param name="i_matrix">フィールドの回転状態（CompositionTargetにすると、スクロールの座標も含んでしまうので独自に回転を計算して作ったもの）</param>
        /// <returns>左下の補正後の座標</returns>
        private static Point calcBottomLeftPoint(CDtUIField i_uiField, Matrix i_matrix)
        {
            // The point is declared outside the try block so the finally block can log it.
            Point o_point = new Point();

            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_uiField, i_matrix);

                //補正を行った左下の座標を出す
                o_point.X = Canvas.GetLeft(i_uiField);
                // The unrotated bottom-left corner is (Left, Top + height), for example (100,
                // 150).
                o_point.Y = Canvas.GetTop(i_uiField) + i_uiField.ActualHeight;
                // At 90° the point (100, 150) maps to (150, 0). This is the end point when
                // TopRight is grabbed.
                o_point = i_matrix.Transform(o_point);

                return o_point;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", o_point);
            }
        }

        /// <summary>
        ///  回転したフィールドの補正を行った
        /// 下中央の座標を計算する
        /// </summary>
        /// <param name="i_uiField">フィールドデータ</param>
        /// <param name="i_matrix">フィールドの回転状態（CompositionTargetにすると、スクロールの座標も含んでしまうので独自に回転を計算して作ったもの）</param>
        /// <returns>下中央の補正後の座標</returns>
        private static Point calcBottomPoint(CDtUIField i_uiField, Matrix i_matrix)
        {
            // The point is declared outside the try block so the finally block can log it.
            Point o_point = new Point();

            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_uiField, i_matrix);

                //補正を行った下中央の座標を出す
                o_point.X = Canvas.GetLeft(i_uiField) + i_uiField.ActualWidth / 2;
                // The bottom-centre point is (Left + width/2, Top + height), for example (200,
                // 150).
                o_point.Y = Canvas.GetTop(i_uiField) + i_uiField.ActualHeight;
                // At 90° the point (200, 150) maps to (150, 100), which is opposite Top's (250,
                // 100).
                o_point = i_matrix.Transform(o_point);
                return o_point;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", o_point);
            }
        }

        /// <summary>
        /// 回転したフィールドの補正を行った
        /// 右下の座標を計算する
        /// </summary>
        /// <param name="i_uiField">フィールドデータ</param>
        /// <param name="i_matrix">フィールドの回転状態（CompositionTargetにすると、スクロールの座標も含んでしまうので独自に回転を計算して作ったもの）</param>
        /// <returns>右下の補正後の座標</returns>
        private static Point calcBottomRightPoint(CDtUIField i_uiField, Matrix i_matrix)
        {
            // The point is declared outside the try block so the finally block can log it.
            Point o_point = new Point();

            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_uiField, i_matrix);

                //補正を行った右下の座標を出す
                o_point.X = Canvas.GetLeft(i_uiField) + i_uiField.ActualWidth;
                // The unrotated bottom-right corner is (Left + width, Top + height), for example
                // (300, 150).
                o_point.Y = Canvas.GetTop(i_uiField) + i_uiField.ActualHeight;
                // At 90° the point (300, 150) maps to (150, 200). This is the end point when
                // TopLeft is grabbed.
                o_point = i_matrix.Transform(o_point);
                return o_point;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", o_point);
            }
        }

        /// <summary>
        /// 回転したフィールドの補正を行った
        /// 左中央の座標を計算する
        /// </summary>
        /// <param name="i_uiField">フィールドデータ</param>
        /// <param name="i_matrix">フィールドの回転状態（CompositionTargetにすると、スクロールの座標も含んでしまうので独自に回転を計算して作ったもの）</param>
        /// <returns>左中央の補正後の座標</returns>
        private static Point calcLeftPoint(CDtUIField i_uiField, Matrix i_matrix)
        {
            // The point is declared outside the try block so the finally block can log it.
            Point o_point = new Point();

            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_uiField, i_matrix);

                //補正を行った左中央の座標を出す
                o_point.X = Canvas.GetLeft(i_uiField);
                // The left-centre point is (Left, Top + height/2), for example (100, 100).
                o_point.Y = Canvas.GetTop(i_uiField) + i_uiField.ActualHeight / 2;
                // At 90° the point (100, 100) maps to (200, 0), which is opposite Right's (200,
                // 200).
                o_point = i_matrix.Transform(o_point);
                return o_point;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", o_point);
            }
        }

        /// <summary>
        /// 回転したフィールドの補正を行った
        /// 右中央の座標を計算する
        /// </summary>
        /// <param name="i_uiField">フィールドデータ</param>
        /// <param name="i_matrix">フィールドの回転状態（CompositionTargetにすると、スクロールの座標も含んでしまうので独自に回転を計算して作ったもの）</param>
        /// <returns>右中央の補正後の座標</returns>
        private static Point calcRightPoint(CDtUIField i_uiField, Matrix i_matrix)
        {
            // The point is declared outside the try block so the finally block can log it.
            Point o_point = new Point();

            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_uiField, i_matrix);

                //補正を行った右中央の座標を出す
                o_point.X = Canvas.GetLeft(i_uiField) + i_uiField.ActualWidth;
                // The right-centre point is (Left + width, Top + height/2), for example (300,
                // 100).
                o_point.Y = Canvas.GetTop(i_uiField) + i_uiField.ActualHeight / 2;
                // At 90° the point (300, 100) maps to (200, 200). This is the end point when Left
                // is grabbed.
                o_point = i_matrix.Transform(o_point);
                return o_point;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", o_point);
            }
        }
        #endregion
    }
}
