/*
 * Decides whether an edit-mode toggle button shows as checked, from a MultiBinding that supplies
 * either five or three values. Convert checks the count and the runtime type of every value. It
 * answers the three-value form inline and passes the five-value form to the private convert
 * helper, which also weighs the annotation type and the add-button type. Every shape it does not
 * recognise yields false. ConvertBack returns null, so the check state is one-way.
 */
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using System;
using System.Windows.Data;
namespace Selnevel.elroVo.Editor.Annotation.Editor.Common.Converter
{
    /// <summary>
    /// CDtCurrentEditModeIsCheckedConverter
    /// クラス
    /// </summary>
    public class CDtCurrentEditModeIsCheckedConverter : IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter

        /// <summary>
        /// Convert
        /// </summary>
        /// <param name="i_values">i_values</param>
        /// <param name="i_targetType">i_targetType</param>
        /// <param name="i_parameter">i_parameter</param>
        /// <param name="i_culture">i_culture</param>
        /// <returns>returnValue</returns>
        /// <remarks>
        /// <para>☆ Convert ☆</para>
        /// <para>処理概要： Convertメソッド</para>
        /// </remarks>
        public object Convert(object[] i_values, Type i_targetType, object i_parameter, System.Globalization.CultureInfo i_culture)
        {

            // A null value array means nothing is bound yet, so the button stays unchecked.
            if (i_values == null)
            {
                return false;
            }

            // Five-value form: current edit mode, the button's edit mode, the current annotation
            // type, the button's add-button type and a stamp-selection flag. Each must be non-null
            // and of the expected type, or the final false is returned. GetLength(0) on this
            // one-dimensional array is its length.
            if (5.Equals(i_values.GetLength(0)) && 
                i_values[0] != null && i_values[0] is DtEditMode && 
                i_values[1] != null && i_values[1] is DtEditMode &&
                i_values[2] != null && i_values[2] is AnnotationTypes &&
                i_values[3] != null && i_values[3] is DtAddButtonType &&
                i_values[4] != null && i_values[4] is bool)
            {
                return convert(i_values);
            }
            else if (3.Equals(i_values.GetLength(0)) &&
                i_values[0] != null && i_values[0] is DtEditMode &&
                i_values[1] != null && i_values[1] is DtEditMode &&
                i_values[2] != null && i_values[2] is bool)
            {
                // 編集モードの比較
                DtEditMode currentEditMode = (DtEditMode)i_values[0];
                DtEditMode editMode = (DtEditMode)i_values[1];

                // 編集可否判定
                if ((bool)i_values[2])
                {
                    return false;
                }

                // Example: current SelectArea, button SelectArea and flag false give true; any
                // other pairing of modes gives false.
                if (editMode.Equals(currentEditMode))
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// ConvertBack
        /// </summary>
        /// <param name="i_value">i_valuevalue</param>
        /// <param name="i_targetTypes">targetTypes</param>
        /// <param name="i_parameter">parameter</param>
        /// <param name="i_culture">culture</param>
        /// <returns>null</returns>
        /// <remarks>
        /// <para>☆ ConvertBack ☆</para>
        /// <para>処理概要： ConvertBackメソッド</para>
        /// </remarks>
        public object[] ConvertBack(object i_value, Type[] i_targetTypes, object i_parameter, System.Globalization.CultureInfo i_culture)
        {
            // Returns null, offering no reverse conversion from the check state to the bound
            // sources.
            return null;
        }
        #endregion

        #region PrivateMethod
       #region Convert Process from Another Model/ViewModel

        /// <summary>
        /// Convert
        /// </summary>
        /// <param name="i_values">i_values</param>
        /// <returns>Boolean</returns>
        /// <remarks>
        /// <para>☆ Convert ☆</para>
        /// <para>処理概要： Convertメソッド</para>
        /// </remarks>
        private static bool convert(object[] i_values)
        {
            // These casts cannot fail, because Convert checked every type before calling this
            // helper.
            DtEditMode currentEditMode = (DtEditMode)i_values[0];
            DtEditMode editMode = (DtEditMode)i_values[1];
            AnnotationTypes aType = (AnnotationTypes)i_values[2];
            DtAddButtonType addButtonType = (DtAddButtonType)i_values[3];

            //STAMP/ImageのボタンによるImageAnnotationモードならチェックON
            bool isSelectStamp = (bool)i_values[4];
            // With the stamp-selection flag set, only the Image add button is checked, and the
            // mode comparison below is skipped entirely.
            if (isSelectStamp)
            {
                if (addButtonType == DtAddButtonType.Image)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            //現在のモードを単に返した時に、ボタン押下で想定したモードと合うか
            bool isBtnWithMode = CDtAnnotationUIUtility.CompareDtAddButtonTypeWithAnnotationTypes(addButtonType, aType);
            
            // 編集モードの比較
            if (editMode.Equals(currentEditMode) && isBtnWithMode)
            {
                return true;
            }
            return false;
        }

        #endregion
        #endregion
    }
}
