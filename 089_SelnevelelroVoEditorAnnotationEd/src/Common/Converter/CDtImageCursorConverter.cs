/*
 * Chooses the mouse cursor for the editing surface from the current edit mode. The two selection
 * modes get a cross-shaped custom cursor and every other mode gets null. Two bound values are
 * required and both must be set, though only the first, the edit mode, affects the result;
 * ConvertBack returns null.
 */
using Selnevel.elroVo.Editor.Integrate.Editor.Resources;
using System;
using System.Windows.Data;
namespace Selnevel.elroVo.Editor.Annotation.Editor.Common.Converter
{
    public class CDtImageCursorConverter : IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter
        /// <summary>
        /// Convert
        /// </summary>
        /// <param name="i_values">value</param>
        /// <param name="i_targetType">targetType</param>
        /// <param name="i_parameter">parameter</param>
        /// <param name="i_culture">culture</param>
        /// <returns>object</returns>
        public object Convert(object[] i_values, Type i_targetType, object i_parameter, System.Globalization.CultureInfo i_culture)
        {
            // Fewer than two values, or an unset one, gives null, so no cursor is chosen until
            // both bindings resolve.
            if (i_values == null || i_values.Length < 2)
            {
                return null;
            }
            else if (i_values[0].Equals(System.Windows.DependencyProperty.UnsetValue) ||
                     i_values[1].Equals(System.Windows.DependencyProperty.UnsetValue))
            {
                return null;
            }
            // The cast takes the first value as a DtEditMode once it is known to be set.
            DtEditMode editMode = (DtEditMode)i_values[0];
            System.Windows.Input.Cursor Ret = null;

            //カスタムマウスカーソル可
            if (editMode == DtEditMode.SelectArea || editMode == DtEditMode.SelectVertex)
            {
                Ret = CDtBitmapUriSources.CROSS_SHAPE_CURSOR;
            }
            else
            {
                Ret = null;
            }
            return Ret;
        }

        /// <summary>
        /// ConvertBack
        /// </summary>
        /// <param name="i_value">value</param>
        /// <param name="i_targetTypes">targetTypes</param>
        /// <param name="i_parameter">parameter</param>
        /// <param name="i_culture">culture</param>
        /// <returns>object[]</returns>
        public object[] ConvertBack(object i_value, Type[] i_targetTypes, object i_parameter, System.Globalization.CultureInfo i_culture)
        {
            return null;
        }
        #endregion
    }
}
