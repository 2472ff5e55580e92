/*
 * Turns a property's typed value into the text sent to the server: dates become server date text,
 * colors become #AARRGGBB, doubles take round-trip form, and other primitives and strings pass
 * through. Unsupported types, and values that don't match their Format, end in
 * NotImplementedException.
 */
using System;
using System.Drawing;
using System.Globalization;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.NewDM.WebDocumentService;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.DMS.NewDM
{
    /// <summary>
    /// This class converts String from CDtItemProperty value.
    /// And also it converts Date <-> ServerDate format.
    /// </summary>
    internal class CDtItemPropertyValueConvertor
    {
        /// <summary>
        /// Culture-independent formatting shared by all instances, so doubles use a period as the
        /// decimal separator whatever the machine culture.
        /// </summary>
        private static NumberFormatInfo s_numFormat = new NumberFormatInfo();
        private CDtItemPropertyValueConvertor() { }
        private CDtDateTimeConvertor m_dateTimeConvertTemplate;

        /// <summary>
        /// CDtItemPropertyValueConvertor constructor.
        /// </summary>
        /// <param name="i_serverDateInfo">DateStringInfoItem</param>
        public CDtItemPropertyValueConvertor(DateStringInfoItem i_serverDateInfo)
        {
            // Dates are written with this pattern together with the server date info set next.
            m_dateTimeConvertTemplate = new CDtDateTimeConvertor("yyyy-MM-dd HH:mm:ss");
            m_dateTimeConvertTemplate.ServerDateStrInfo = i_serverDateInfo;
        }

        /// <summary>
        /// Get ProeprtyValue to String.
        /// </summary>
        /// <param name="i_property">CDtItemProperty</param>
        /// <returns>value string</returns>
        public String GetPropertyValueString(CDtItemProperty i_property)
        {
            try
            {
                // A null value becomes an empty string whatever its format.
                if (i_property.Value == null)
                {
                    return String.Empty;
                }
                if (i_property.Format == typeof(DateTime))
                {
                    DateTime resultDate = (DateTime)i_property.Value;
                    // Only UTC values are accepted; a Local or Unspecified DateTime throws
                    // CDtArgumentException instead of being shifted.
                    if (!DateTimeKind.Utc.Equals(resultDate.Kind))
                    {
                        throw CDtArgumentException.NewInstance("DateTimeKind isn't UTC.");
                    }
                    return this.m_dateTimeConvertTemplate.Parse(resultDate);
                }
                else if (i_property.Format == typeof(Color))
                {
                    Color resultColor = (Color) i_property.Value;
                    // An empty Color falls through, and since it is not a string it ends in the
                    // NotImplementedException below; A=255, R=16, G=32, B=48 gives #FF102030.
                    if (!resultColor.IsEmpty)
                    {
                        return string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", resultColor.A, resultColor.R, resultColor.G, resultColor.B);
                    }
                }
                else if (i_property.Format == typeof(double))
                {
                    // R keeps enough digits to parse back to the same double, e.g. 0.1 stays 0.1.
                    return ((Double)i_property.Value).ToString("R", s_numFormat);
                }
                else if (i_property.Format.IsPrimitive)
                {
                    // Int32, Int64, Boolean and other primitives use their own ToString.
                    return i_property.Value.ToString();
                }

                string strValue = i_property.Value as string;
                if (strValue != null)
                {
                    return strValue;
                }

                // Values that are neither strings nor of a listed format are rejected.
                throw createNotImplementedException(i_property, null);
            }
            catch (InvalidCastException ex)
            {
                // Raised when Value's runtime type differs from Format, e.g. a string stored under
                // a DateTime format.
                throw createNotImplementedException(i_property, ex);
            }
        }

        private static NotImplementedException createNotImplementedException(CDtItemProperty prop, System.Exception innerEx)
        {
            // Value is never null here, because null values return earlier, so the message can
            // name its runtime type.
            return new NotImplementedException(
                "Property type is not supported. " +
                "supportedType=[String,Color,Date,Double,Boolean], " +
                "but Argument property name=" + prop.CanonicalName + 
                ";type=" + prop.Value.GetType(),
                innerEx
                );
        }
    }
}
