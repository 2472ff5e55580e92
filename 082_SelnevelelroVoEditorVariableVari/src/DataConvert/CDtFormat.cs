/*
 * Plain data holders for number, currency and date-time display settings, grouped in CDtFormat;
 * none holds logic or checks its values.
 */
namespace Selnevel.elroVo.Editor.Variable.VariableLib.DataConvert
{
    /// <summary>
    /// The three parts are reference fields without initializers, so each stays null until
    /// assigned.
    /// </summary>
    internal class CDtFormat
    {
        internal CDtVFDFNumber Number;
        internal CDtVFDFCurrency Currency;
        internal CDtVFDFDateTime DateTime;
    }
    internal class CDtVFDFNumber
    {
        internal int DecimalPlaces;
        internal int[] DisitGroup;
        /// <summary>
        /// Strings start empty instead of null, and LeadingZeroes starts true.
        /// </summary>
        internal string DecimalSymbol = "";
        internal string GroupingSymbol = "";
        internal bool LeadingZeroes = true;
        internal int NegativeFormat;
        internal string NegativeSign = "";
    }
    internal class CDtVFDFCurrency
    {
        internal int PositiveFormat;
        internal int NegativeFormat;
        internal int DecimalPlaces;
        internal int[] Grouping;
        internal string CurrencySymbol = "";
        internal string DecimalSymbol = "";
        internal string ThousandSeparator = "";
        internal bool LeadingZeroes = true;
    }
    internal class CDtVFDFDateTime
    {
        internal string DisplayType = "";
        internal string DateFormat = "";
        internal string TimeFormat = "";
        internal string AMSymbol = "";
        internal string PMSymbol = "";
        internal int CalendarType = 1;
    }
}
