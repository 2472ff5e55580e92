using System;
using System.Globalization;
using System.Windows.Data;

using Selnevel.elroVo.Editor.Annotation.FileControl.Favorite;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common.Converter
{
	/// <summary>
	/// Decides whether a favorite annotation button shows as checked.
	/// </summary>
	public class CDtFavoriteAnnotationButtonIsCheckedConverter : IMultiValueConverter
	{
        /// <summary>
        /// Convert function. 
        /// </summary>
        /// <param name="values">[in] objects passed from XAML ( first object=EditMode, second object=EditMode, third object=CDtFavoriteAnnotationData, fourth object=Name of button, fifth object=Add button type )</param>
        /// <param name="targetType">[in] object type</param>
        /// <param name="parameter">[in] ReferenceParameter ( not used here )</param>
        /// <param name="culture">[in] current culture data</param>
        /// <returns>True or False(type = bool)</returns>
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			if (values == null)
				return false;
			
			// Exactly five bound values are expected. Any other count, or any value that is null
			// or of the wrong type, gives false.
			if (values.GetLength(0) == 5)
			{
				if ((values[0] != null) && (values[0] is DtEditMode) &&
					(values[1] != null) && (values[1] is DtEditMode) &&
					(values[2] != null) && (values[2] is CDtFavoriteAnnotationData) &&
					(values[3] != null) && (values[3] is string) &&
					(values[4] != null) && (values[4] is DtAddButtonType))
				{
					return convert(values);
				}
			}
			return false;
		}

        /// <summary>
        /// Convert back function.
        /// </summary>
        /// <param name="value">[in] object to be converted back</param>
        /// <param name="targetTypes">[in] type array of target types</param>
        /// <param name="parameter">[in] parameter to use for conversion</param>
        /// <param name="culture">[in] culture to use for conversion</param>
        /// <returns>Null always</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Only one-way use is supported; nothing is written back to the sources.
            return null;

        }

        /// <summary>
        /// Checks whether the button is checked.
        /// </summary>
        /// <param name="values">[in] objects passed from XAML ( first object=EditMode, second object=EditMode, third object=CDtFavoriteAnnotationData, 
		/// fourth object=Name of button, fifth object=Add button type ) </param>
        /// <returns>True or False(type = bool)</returns>
        private static bool convert(object[] values)
        {
            DtEditMode mode = (DtEditMode)values[0];
            Selnevel.elroVo.Editor.Annotation.FileControl.Favorite.CDtFavoriteAnnotationData data =
                (Selnevel.elroVo.Editor.Annotation.FileControl.Favorite.CDtFavoriteAnnotationData)values[2];
            DtAddButtonType addButtonType = (DtAddButtonType)values[4];

            if (data == null)
                return true;

            string id = data.FavoriteAnnotationID;;

            // Checked only when both edit modes are equal, the button name equals the favorite's
            // ID by ordinal, case-sensitive comparison, and the add button type is
            // FavoriteAnnotation. For example, the name "Fav1" against the ID "fav1" gives false.
            if ((values[1] as DtEditMode?) == mode
                && string.CompareOrdinal(values[3] as string, id) == 0
                && addButtonType == DtAddButtonType.FavoriteAnnotation)
            {
                return true;
            }
            return false;
        }
	}
}
