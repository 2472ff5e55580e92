using System;
using System.Globalization;
using Selnevel.elroVo.DMS.NewDM.WebDocumentService;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.DMS.NewDM
{
    /// <summary>
    /// Implementation of the version conversion "DMSDateTime" type.
    /// </summary>
    /// <remarks>
    /// This class is a "DMSDateTime" type conversion helper class.
    /// </remarks>
    internal class CDtDateTimeConvertor
    {
        #region Constants, Fields

        /// <summary>
        /// Datetime string format of date acquired by way of the GetList.
        /// </summary>
        internal const string DATETIME_FORMAT_GETLIST = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// Datetime string format of date acquired by way of the VersionsService.
        /// </summary>
        internal const string DATETIME_FORMAT_VERSIONSSERVICE = "yyyy/MM/dd HH:mm";

        /// <summary>
        /// Datetime string format of date acquired by way of the CustomService.
        /// </summary>
        internal const string DATETIME_FORMAT_CUSTOMSERVICE = "yyyy/MM/dd HH:mm:ss";

        /// <summary>
        /// Datetime string format of date acquired by way of the GetListItems.
        /// </summary>
        internal const string DATETIME_FORMAT_UPDATELISTITEMS = DATETIME_FORMAT_GETLIST;

        /// <summary> 
        /// The default format.
        /// </summary>
        internal const string DATETIME_FORMAT_DEFAULT = "yyyy-MM-ddTHH:mm:ssZ";

        /// <summary>
        /// Used both as the output format of Parse(DateTime) and as the only accepted input format
        /// of Parse(string, true).
        /// </summary>
        private string m_format;

        /// <summary>
        /// Built lazily from ServerDateStrInfo.Lcid and then cached, so assigning ServerDateStrInfo
        /// later does not change the culture already built.
        /// </summary>
        private CultureInfo m_serverCultrueInfo;

        #endregion

        #region Properties

        /// <summary>
        /// Holds the object pertaining to date/time information.
        /// </summary>
        public DateStringInfoItem ServerDateStrInfo
        {
            get;
            set;
        }

        /// <summary> 
        /// Get the CultureInfo object pertaining to GMT and UTC.
        /// </summary>
        private CultureInfo ServerCultureInfo
        {
            get
            {
                if (m_serverCultrueInfo == null)
                {
                    // false ignores user overrides of this culture on the client machine, so
                    // parsing follows the culture's defaults and not local settings.
                    m_serverCultrueInfo = new CultureInfo(this.ServerDateStrInfo.Lcid, false);
                }
                return m_serverCultrueInfo;
            }
        }

        #endregion

        #region Constructors

        /// <summary> 
        /// Hidden default constructor.
        /// </summary>
        private CDtDateTimeConvertor()
        {}

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="i_format"> format </param>
        public CDtDateTimeConvertor(string i_format)
        {
            m_format = i_format;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_format"> format </param>
        /// <param name="i_dateStrInfo"> Date time information </param>
        public CDtDateTimeConvertor(string i_format, DateStringInfoItem i_dateStrInfo)
        {
            m_format = i_format;
            this.ServerDateStrInfo = i_dateStrInfo;
            this.m_serverCultrueInfo = new CultureInfo(i_dateStrInfo.Lcid, false);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Converts the time defined by UTC to string type. Does not include the seconds part to the string.
        /// </summary>
        /// <param name="i_source"> UTC</param>
        /// <returns> The string representing the server time.</returns>
        public string Parse(DateTime i_source)
        {
            // Turns UTC into server wall-clock time: server = UTC - MinuteToUtc - gap. With
            // MinuteToUtc = -540 and no daylight time, 00:00 UTC becomes 09:00.
            DateTime serverTime = i_source;
            const int numberOfDaysInWeek = 7;
            const int lastWeek = 5;
            try
            {
                if (this.ServerDateStrInfo.HasDaylightTime)
                {
                    // The switch moments are built in server local time for the year of the UTC
                    // input, then shifted to UTC below so they can be compared with i_source.
                    DateTime daylightTime = createStartTime(ServerDateStrInfo.DaylightDate, serverTime, numberOfDaysInWeek, lastWeek);
                    DateTime standardTime = createStartTime(ServerDateStrInfo.StandardDate, serverTime, numberOfDaysInWeek, lastWeek);

                    // convert UTC
                    daylightTime = daylightTime.AddMinutes(ServerDateStrInfo.MinuteToUtc + ServerDateStrInfo.StandardGapMinute);
                    // The daylight switch happens while standard time is in force and the standard
                    // switch while daylight time is in force, so each is shifted by the other
                    // period's gap.
                    standardTime = standardTime.AddMinutes(ServerDateStrInfo.MinuteToUtc + ServerDateStrInfo.DaylightGapMinute);

                    bool isDaylight = false;

                    // When standard time starts earlier in the calendar year than daylight time,
                    // the daylight period wraps over the year end. It then counts as daylight
                    // before the standard switch or from the daylight switch on.
                    if (standardTime < daylightTime)
                    {
                        isDaylight = (i_source < standardTime || daylightTime <= i_source);
                    }
                    else
                    {
                        isDaylight = (daylightTime <= i_source && i_source < standardTime);
                    }

                    if (isDaylight)
                    {
                        serverTime = serverTime.AddMinutes(-this.ServerDateStrInfo.DaylightGapMinute);
                    }
                    else
                    {
                        serverTime = serverTime.AddMinutes(-this.ServerDateStrInfo.StandardGapMinute);
                    }
                }
                serverTime = serverTime.AddMinutes(-this.ServerDateStrInfo.MinuteToUtc);
            }
            catch (ArgumentOutOfRangeException)
            {
                // Any out-of-range month, hour or date overflow turns the result into 9999-12-31
                // 23:59:59 instead of throwing.
                serverTime = new DateTime(9999, 12, 31, 23, 59, 59, DateTimeKind.Local);
            }
            // Invariant culture keeps digits and separators fixed whatever the client culture is.
            return serverTime.ToString(m_format, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Execute String->DateTime conversion.
        /// </summary>
        /// <param name="i_source"> Target of Of conversion </param>
        /// <param name="i_isUtc"> is UTC</param>
        /// <returns> result of Parse </returns>
        /// <exception cref="System.FormatException"> 
        /// In the case that string acquired by way of an argument is an invalid format. 
        /// </exception>
        public DateTime Parse(string i_source, bool i_isUtc)
        {
            DateTime result = new DateTime();

            // UTC strings must match m_format exactly, and no server offset or daylight gap is
            // applied to them.
            if (i_isUtc)
            {
                if (!DateTime.TryParseExact(
                            i_source, m_format, System.Globalization.CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out result))
                {
                    // An empty or null source also ends here, because TryParseExact fails on it.
                    throw new FormatException("Couldn't convert to Datetime. arg=" + i_source);
                }
                return result;
            }

            // Server-local strings may match any of ServerDateStrInfo.ExpectedPatterns. They are
            // read with the server culture and then converted by toUtc.
            if (!DateTime.TryParseExact(
                        i_source, this.ServerDateStrInfo.ExpectedPatterns, this.ServerCultureInfo, DateTimeStyles.None, out result))
            {
                throw new FormatException("Couldn't convert to Datetime. arg=" + i_source);
            }
            return toUtc(result);
        }

        /// <summary>
        /// Executes conversion from server time to UTC.
        /// </summary>
        /// <param name="serverDateTime"> format</param>
        /// <returns> result of conversion</returns>
        private DateTime toUtc(DateTime serverDateTime)
        {
            // Inverse of Parse(DateTime). Here the switch moments stay in server local time,
            // because the value being compared is itself server local time.
            const int numberOfDaysInWeek = 7;
            const int lastWeek = 5;
            try
            {
                if (this.ServerDateStrInfo.HasDaylightTime)
                {
                    DateTime daylightTime = createStartTime(ServerDateStrInfo.DaylightDate, serverDateTime, numberOfDaysInWeek, lastWeek);
                    DateTime standardTime = createStartTime(ServerDateStrInfo.StandardDate, serverDateTime, numberOfDaysInWeek, lastWeek);

                    bool isDaylight = false;

                    if (standardTime < daylightTime)
                    {
                        isDaylight = (serverDateTime < standardTime || daylightTime <= serverDateTime);
                    }
                    else
                    {
                        isDaylight = (daylightTime <= serverDateTime && serverDateTime < standardTime);
                    }

                    if (isDaylight)
                    {
                        // The gap is added first and MinuteToUtc second. For example, with
                        // DaylightGapMinute = -60 and MinuteToUtc = -540, 10:00 daylight time
                        // becomes 00:00 UTC.
                        serverDateTime = serverDateTime.AddMinutes(this.ServerDateStrInfo.DaylightGapMinute);
                    }
                    else
                    {
                        serverDateTime = serverDateTime.AddMinutes(this.ServerDateStrInfo.StandardGapMinute);
                    }
                }
                return DateTime.SpecifyKind(serverDateTime.AddMinutes(this.ServerDateStrInfo.MinuteToUtc), DateTimeKind.Utc);
            }
            catch (ArgumentOutOfRangeException)
            {
                // Gives the same 9999-12-31 23:59:59 value as Parse(DateTime), so callers see one
                // fixed value for unconvertible dates.
                return new DateTime(9999, 12, 31, 23, 59, 59, DateTimeKind.Utc);
            }
        }

        /// <summary>
        /// Method to set at the time applicable.
        /// </summary>
        /// <param name="targetDate"> Target of judgement</param>
        /// <param name="serverDateTime"> Server date time</param>
        /// <param name="numberOfDaysInWeek"> format</param>
        /// <param name="lastWeek"> The number that represents the fifth week</param>
        /// <returns> created DateTime</returns>
        private static DateTime createStartTime(SwitchDate targetDate, DateTime serverDateTime, int numberOfDaysInWeek, int lastWeek)
        {
            // Starts from the 1st of the switch month in the given year. An invalid Month, Hour or
            // Minute in targetDate throws ArgumentOutOfRangeException, which the callers catch.
            DateTime startTime = new DateTime(serverDateTime.Year, targetDate.Month, 1, targetDate.Hour, targetDate.Minute, 0);

            // targetDate.DayOfWeek is compared with System.DayOfWeek as an int, so Sunday = 0.
            // Example: the 1st is a Wednesday (3) and the target is Sunday (0), so -3 + 7 = 4
            // days, which gives the 5th.
            int numberOfDaysToPass = targetDate.DayOfWeek - (int)startTime.DayOfWeek;

            if (numberOfDaysToPass < 0)
            {
                numberOfDaysToPass += numberOfDaysInWeek;
            }

            startTime = startTime.AddDays(numberOfDaysToPass);

            int weekOfTargetDate = targetDate.Week;

            // Week 5 means the last such weekday of the month. If the fifth occurrence falls into
            // the next month, the fourth is used instead.
            if (lastWeek == weekOfTargetDate)
            {
                // Example: with the first Sunday on the 5th, the 5th + 28 days falls past the
                // month end, so week 4 is used and the result is the 26th.
                if (startTime.AddDays((lastWeek - 1) * numberOfDaysInWeek).Month != startTime.Month)
                {
                    weekOfTargetDate = lastWeek - 1;
                }
            }

            // Weeks 1 to 4 are used as given. Week 1 means the first occurrence and adds no days.
            return startTime.AddDays((weekOfTargetDate - 1) * numberOfDaysInWeek);
        }

        #endregion
    }
}
