/*
 * Decides whether the popup property controls are enabled. The inputs are a popup-open flag, an
 * edit mode and an annotation type, plus up to two optional bool conditions. Any missing, null or
 * unset required input disables the controls.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common.Converter
{
	public class CDtPopupPropertyIsEnabledConverter : IMultiValueConverter
	{
		private const string CLASS_FULL_NAME = "Selnevel.elroVo.Editor.Annotation.Editor.Common.Converter.CDtPopupPropertyIsEnabledConverter";

		#region Method
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			bool bRet = false;

			if ( values == null || values.Length < 3 )
			{
				bRet = false;
			}
			else if ( values[0] == null || values[1] == null || values[2] == null ) 
			{
				bRet = false;
			}
			else if ( values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue 
				|| values[2] == DependencyProperty.UnsetValue)
			{
				bRet = false;
			}
			else 
			{
				bool popupOpenend = (bool)values[0];

				// In InsertManuscript mode the popup flag is ignored, and only TextMemo
				// annotations enable the controls.
				if ( (DtEditMode)values[1] == DtEditMode.InsertManuscript )
				{
					if ((AnnotationTypes)values[2] == AnnotationTypes.TextMemo)
					{
						bRet = true;
					}
					else
					{
						bRet = false;
					}
				}
				else if (popupOpenend)
				{
					bRet = true;
					// Optional extra conditions, where an unset fourth or fifth value counts as
					// false. Example: popup open with values[3] true and values[4] unset gives
					// false; with both true, the result is true.
					if ( values.Length > 3 )
					{
						bool bCheckOne = false;
						if ( values[3] != DependencyProperty.UnsetValue )
						{
							bCheckOne = (bool)values[3];
						}
						bRet = bCheckOne;
					}
					if ( bRet && values.Length > 4 )
					{
						bool bCheckTwo = false;
						if ( values[4] != DependencyProperty.UnsetValue )
						{
							bCheckTwo = (bool)values[4];
						}
						bRet = bCheckTwo;
					}
				}
			}

			return bRet;
		}

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new object[] { DependencyProperty.UnsetValue, DependencyProperty.UnsetValue, DependencyProperty.UnsetValue };
        }
		#endregion
	}
}
