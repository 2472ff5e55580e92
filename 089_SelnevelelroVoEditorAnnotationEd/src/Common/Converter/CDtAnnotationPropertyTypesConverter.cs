/*
 * Maps an annotation type and a font-property key string, passed in as a two-value WPF
 * multi-binding, to the DtAnnotationPropertyTypes value that names which font setting a control
 * edits. TextMemo annotations get the popup variant of each font property, and every other defined
 * type gets the plain variant. The mapping is one-way because ConvertBack returns null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common.Converter
{
	public class CDtAnnotationPropertyTypesConverter : IMultiValueConverter
	{
        #region Method
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
            // With fewer than two inputs the result is null rather than None, so the target
            // receives no property type at all.
            if ( values == null || values.Length < 2 )
            {
                return null;
            }
            
            // UnsetValue appears while a source binding is still unresolved. It is treated like
            // null so the cast below never runs on a placeholder.
            if ( values[0] == null || values[1] == null || values[0].Equals( DependencyProperty.UnsetValue )
                || values[1].Equals( DependencyProperty.UnsetValue ) )
            {
                return null;
            }
            
            // Anything that is not a defined AnnotationTypes value is rejected here, before the
            // unboxing cast two lines down.
            if (( !Enum.IsDefined( typeof( AnnotationTypes ), values[0] ) ))
            {
                return null;
            }
            
            DtAnnotationPropertyTypes annotationPropertyTypes = DtAnnotationPropertyTypes.None;
            AnnotationTypes type = (AnnotationTypes)values[0];

            // A second value that is not a string becomes null here. It then matches no case, and
            // the result stays None.
            string target = values[1] as string;

            // Example: type TextMemo with the key "Annotation_FONT_SIZE" gives PopupFontSize, and
            // any other type with the same key gives FontSize. A key not listed here falls through
            // and returns None.
            switch (target)
            {
                case "Annotation_FONT_TYPE":
                    annotationPropertyTypes = (type == AnnotationTypes.TextMemo) ? 
						DtAnnotationPropertyTypes.PopupFontName : DtAnnotationPropertyTypes.FontName;
                    break;

                case "Annotation_FONT_SIZE":
                    annotationPropertyTypes = (type == AnnotationTypes.TextMemo) ? 
						DtAnnotationPropertyTypes.PopupFontSize : DtAnnotationPropertyTypes.FontSize;
                    break;

                case "Annotation_FONT_COLOR":
                    annotationPropertyTypes = (type == AnnotationTypes.TextMemo) ? 
						DtAnnotationPropertyTypes.PopupFontColor : DtAnnotationPropertyTypes.FontColor;
                    break;

                case "Annotation_FONT_BOLD":
                    annotationPropertyTypes = (type == AnnotationTypes.TextMemo) ? 
						DtAnnotationPropertyTypes.IsPopupBold : DtAnnotationPropertyTypes.IsBold;
                    break;

                case "Annotation_FONT_ITALIC":
                    annotationPropertyTypes = (type == AnnotationTypes.TextMemo) ? 
						DtAnnotationPropertyTypes.IsPopupItalic : DtAnnotationPropertyTypes.IsItalic;
                    break;

                case "Annotation_FONT_UNDERLINE":
                    annotationPropertyTypes = (type == AnnotationTypes.TextMemo) ? 
						DtAnnotationPropertyTypes.IsPopupUnderline : DtAnnotationPropertyTypes.IsUnderline;
                    break;

                case "Annotation_FONT_STRIKETHROUGH":
                    annotationPropertyTypes = (type == AnnotationTypes.TextMemo) ? 
						DtAnnotationPropertyTypes.IsPopupStrikethrough :
                                                DtAnnotationPropertyTypes.IsStrikethrough;
                    break;
            }

            return annotationPropertyTypes;
		}

		/// <summary>
		/// Returning null sends nothing back to the sources.
		/// </summary>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			return null;
		}
		#endregion
	}
}
