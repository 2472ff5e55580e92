/*
 * Checks a text-stamp alignment button when the bound DtTextStampAlignment equals the button's
 * converter parameter. When the button is toggled, that parameter is written back.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common.Converter
{
	public class CDtTextStampAlignmentIsCheckedConverter : IValueConverter
	{
		#region Method
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			object bRet = false;

			if ((value != null) && (value is DtTextStampAlignment)) 
			{
				DtTextStampAlignment al = (DtTextStampAlignment) value;

				if (((DtTextStampAlignment) parameter).Equals(al)) 
				{
					bRet = true;
				}
			}

			return bRet;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			object bRet = null;

			if ((parameter != null) && (parameter is DtTextStampAlignment)) 
			{
				// The toggle value is ignored, and a parameter that is not a DtTextStampAlignment
				// returns null.
				bRet = (DtTextStampAlignment) parameter;
			}

			return bRet;
		}
		#endregion
	}
}
