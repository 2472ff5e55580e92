/*
 * A WPF user control for one field on a Canvas: it places, sizes and rotates the field, and dims
 * its adorner while it is dragged. When the control loads, it attaches a resize-handle adorner to
 * the view model's FieldElement. DragStartedField and DragCompletedField must be called in pairs,
 * because the first saves the adorner's opacity in a field that the second restores. Each method
 * logs its start inside a try and its end in a finally, so the end is logged even on an early
 * return or an exception.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Reflection;

using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Field;
using Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.View
{
    public class CDtUIField : UserControl
    {
        /// <summary>
        /// Holds the adorner control's opacity saved by DragStartedField; DragCompletedField puts
        /// it back and then resets this field to 1.0, so a completion with no matching start
        /// restores full opacity.
        /// </summary>
        double m_addornerControlOpacity = 1.0;
        public CDtUIField()
        {
            // Loaded can fire more than once, for example when the control is put back into the
            // visual tree, which is why the handler checks for existing adorners before adding
            // one.
            this.Loaded += this.fieldLoadedEventHandler;
        }

        /// <summary>
        /// フィールドの要素にリサイズハンドルのアドーナーを付けます。
        /// </summary>
        /// <param name="sender">イベントの送信者</param>
        /// <param name="e">イベントのデータ</param>
        private void fieldLoadedEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The handles (UIFieldTemplate.xaml's FieldAdornerTemplate) adorn the view model's FieldElement, whose
                // adorners CDtUIFieldViewModel shows and hides with the selection; a field loaded again keeps its own.
                CDtUIFieldViewModel viewModel = this.DataContext as CDtUIFieldViewModel;
                // GetAdornerLayer gives null when no AdornerLayer lies above the element, and a
                // missing view model also leaves the layer null, so both cases take the early
                // return below.
                AdornerLayer layer = (viewModel != null) ? AdornerLayer.GetAdornerLayer(viewModel.FieldElement) : null;
                // GetAdorners returns null only when the element has no adorners at all, so an
                // element that already carries any adorner, not just these handles, gets no new
                // one.
                if (layer == null || layer.GetAdorners(viewModel.FieldElement) != null)
                {
                    return;
                }

                Control handles = new Control();
                // If the resource key is not found, TryFindResource yields null and the Control
                // has no template, so the adorner shows nothing.
                handles.Template = this.TryFindResource("FieldAdornerTemplate") as ControlTemplate;
                CDtFieldAdorner adorner = new CDtFieldAdorner(viewModel.FieldElement, handles);
                // The starting opacity and enabled state are copied from the view model at the
                // moment the adorner is created.
                adorner.Opacity = viewModel.BorderLineOpacity;
                adorner.IsEnabled = viewModel.IsSelected;
                layer.Add(adorner);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        internal void DragStartedField()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                ////Description  :「配置タブ」を選択した状態で、ドキュメント操作でアドーナが表示されている状態で
                ////         アドーナ部分をドラッグすると、元のフィールドが半透明になっているにも関わらず、
                ////         アドーナがグレーに表示されているのが正常な状態です。

                FrameworkElement addornerControl = UIUtility.GetFieldAdornerControl(this);
                if (addornerControl != null)
                {
                    // The dimmed value is the current opacity times the moving rate, and Math.Max
                    // below keeps it from dropping under the minimum however small the product is.
                    double opacity = addornerControl.Opacity * CDtVariableEditorDefines.FIELD_MOVING_OPACITYRATE;
                    // The value is saved before the opacity is lowered; if a start comes twice
                    // without a completion, the second start saves the already dimmed value.
                    m_addornerControlOpacity = addornerControl.Opacity;
                    addornerControl.Opacity = Math.Max(CDtVariableEditorDefines.FIELD_MOVING_OPACITY_MIN, opacity);
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        internal void DragCompletedField()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                ////Description  :「配置タブ」を選択した状態で、ドキュメント操作でアドーナが表示されている状態で
                ////         アドーナ部分をドラッグすると、元のフィールドが半透明になっているにも関わらず、
                ////         アドーナがグレーに表示されているのが正常な状態です。

                FrameworkElement addornerControl = UIUtility.GetFieldAdornerControl(this);
                if (addornerControl != null)
                {
                    addornerControl.Opacity = m_addornerControlOpacity;
                    m_addornerControlOpacity = 1.0;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// A null argument leaves that coordinate or size as it is, so a call with only left and
        /// top moves the field without resizing it.
        /// </summary>
        internal void SetPosition(double? i_left, double? i_top, double? i_width = null, double? i_height = null)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_left, i_top, i_width, i_height);

                if (i_left.HasValue)
                {
                    Canvas.SetLeft(this, i_left.Value);
                }
                if (i_top.HasValue)
                {
                    Canvas.SetTop(this, i_top.Value);
                }
                if (i_width.HasValue)
                {
                    this.Width = i_width.Value;
                }
                if (i_height.HasValue)
                {
                    this.Height = i_height.Value;
                }

                CDtUIFieldViewModel viewModel = this.DataContext as CDtUIFieldViewModel;
                if (viewModel != null)
                {
                    // A change notice for "LineStyle" is raised after every call, even one where
                    // all four arguments are null and nothing moved.
                    viewModel.FieldPropertyDecorationViewModel.UpdatePropertyNotify("LineStyle");
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        internal void SetPosition(Rect i_rect)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_rect);

                // All four parts of a Rect are plain doubles, so this overload always sets
                // position and size together.
                this.SetPosition(i_rect.X, i_rect.Y, i_rect.Width, i_rect.Height);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        internal void SetAngle(double i_angle)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_angle);

                // FindName searches this control's namescope; if no RotateTransform carries that
                // name, the cast gives null, the next line throws NullReferenceException, and only
                // the end log in the finally runs.
                RotateTransform rotate = this.FindName("FieldRotateTransform") as RotateTransform;
                rotate.Angle = i_angle;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

    }
}
