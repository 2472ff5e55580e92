/*
 * Converts a nullable number between a point-based measure and device pixels for WPF bindings, and
 * both directions parse the incoming value's text rather than casting it. Convert goes through
 * CIwTypeConverter.DoubleToFixed and then CIwUnitConverter.PtToDevPixel, while ConvertBack runs
 * DevPixelToPt and then FixedToDouble. Both return null for a null input and
 * DependencyProperty.UnsetValue for unparsable text or a failing conversion.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation
{
    public class CDtNullablePointToNullableDevPixelConverter : IValueConverter
    {
        public CDtNullablePointToNullableDevPixelConverter()
        {
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        /// <summary>
        /// targetType, parameter and culture are only logged; Double.TryParse uses the current
        /// thread culture, so the result depends on it. For example, a double 12.5 becomes the text
        /// 12.5, parses back to 12.5 and is then converted; a null value skips everything and
        /// returns null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object retVal = null;
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name,"Argument = {0}, {1}, {2}, {3}",value,targetType,parameter,culture);
                double cPdfValue = 0;
                if(value != null)
                {
                    if(Double.TryParse(value.ToString(),out cPdfValue))
                    {
                        retVal = CIwUnitConverter.PtToDevPixel(CIwTypeConverter.DoubleToFixed(cPdfValue));
                    }
                    else
                    {
                    	// UnsetValue tells the binding engine that the converter produced no
                    	// value, so the target falls back instead of receiving a made-up number.
                    	retVal = DependencyProperty.UnsetValue;
                    }
                }
            }
            catch(Exception e)
            {
                s_logger.LogErrorException(e);
                retVal = DependencyProperty.UnsetValue;
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name,"Result = {0}", retVal);
            }
            return retVal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object retVal = null;
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name,"Argument = {0}, {1}, {2}, {3}", value, targetType, parameter, culture);
                if(value != null)
                {
                    double devPixel = 0;
                    if(Double.TryParse(value.ToString(),out devPixel))
                    {
                        // Reverses the steps of Convert: device pixels are turned into the fixed
                        // point value first, and that fixed value is then turned back into a
                        // double.
                        retVal = CIwTypeConverter.FixedToDouble(CIwUnitConverter.DevPixelToPt(devPixel));
                    }
                    else
                    {
                    	retVal = DependencyProperty.UnsetValue;
                    }
                }
            }
            catch(Exception e)
            {
                s_logger.LogErrorException(e);
                retVal = DependencyProperty.UnsetValue;
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Result = {0}", retVal);
            }
            return retVal;
        }
        /// <summary>
        /// One logger is shared by all instances and obtained once under the category name ANO.
        /// </summary>
        static private CIwLogger s_logger = CIwLogManager.GetLogger("ANO");
    }
}
