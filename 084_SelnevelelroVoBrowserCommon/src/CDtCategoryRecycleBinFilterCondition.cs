using System;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// This class controls the date and time filter conditions 
    /// for display in the library-files library recycle bin.
    /// </summary>
    public class CDtCategoryRecycleBinFilterCondition
    {
        /// <summary>
        /// The maximum number of hours
        /// </summary>
        private const int MAX_HOUR = 23;

        /// <summary>
        /// The maximum number of minutes
        /// </summary>
        private const int MAX_MINUTE = 59;

        /// <summary>
        /// The maximum number of seconds
        /// </summary>
        private const int MAX_SECOND = 59;

        /// <summary>
        /// The maximum number of milli secondss
        /// </summary>
        private const int MAX_MILLISECOND = 999;

        /// <summary>
        /// Gets filter start date and time
        /// </summary>
        public DateTime StartDateTime
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets filter end date and time
        /// </summary>
        public DateTime EndDateTime
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets DateTime.
        /// </summary>
        public DateTime StartDateTimeUTC
        {
            get
            {
                // A Local or Unspecified kind is converted as local time. For example, at UTC+9,
                // 00:00 becomes 15:00 UTC on the previous day.
                DateTime dateTime = this.StartDateTime;
                if(dateTime.Kind != DateTimeKind.Utc)
                {
                    // Convert to UTC.
                    dateTime = dateTime.ToUniversalTime();
                }

                return dateTime;
            }
        }

        /// <summary>
        /// Gets DateTime.
        /// </summary>
        public DateTime EndDateTimeUTC
        {
            get
            {
                DateTime dateTime = this.EndDateTime;
                if (dateTime.Kind != DateTimeKind.Utc)
                {
                    // Convert to UTC.
                    dateTime = dateTime.ToUniversalTime();
                }
                return dateTime;
            }
        }

        /// <summary>
        /// Constructor
        /// Initializing member variables
        /// </summary>
        public CDtCategoryRecycleBinFilterCondition()
        {
            this.initialize();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_startDateTime">Search start filter time.</param>
        /// <param name="i_endDateTime">Search end filter time.</param>
        public CDtCategoryRecycleBinFilterCondition(DateTime? i_startDateTime, DateTime? i_endDateTime)
        {
            // A missing bound or a start later than the end falls back to the default range
            // instead of throwing. Equal start and end are accepted.
            if(!i_startDateTime.HasValue || !i_endDateTime.HasValue || !CheckParameter(i_startDateTime, i_endDateTime))
            {
                this.initialize();
            }
            else
            {
                // The start keeps its time of day. The end is moved to 23:59:59.999 of its day so
                // the whole end day is included; an end of 10:30 becomes 23:59:59.999 on the same
                // day.
                this.StartDateTime = i_startDateTime.Value;
                this.EndDateTime = GetMaxTime(i_endDateTime.Value);
            }
        }

        /// <summary>
        /// Returns a DateTime up to the maximum value of hours, minutes and seconds.
        /// </summary>
        /// <param name="i_dateTime">Specify DateTime</param>
        /// <returns>Create a DateTime maximum value of the specified Year, Month and Day</returns>
        public static DateTime GetMaxTime(DateTime i_dateTime)
        {
            // The result always has DateTimeKind.Unspecified, whatever the input kind, so
            // EndDateTimeUTC converts it as local time.
            return new DateTime(i_dateTime.Year, i_dateTime.Month, i_dateTime.Day, MAX_HOUR, MAX_MINUTE, MAX_SECOND, MAX_MILLISECOND);
        }

        /// <summary>
        /// Confirm whether the date and time of the filter conditions.
        /// </summary>
        /// <param name="i_startDateTime">Search start filter time.</param>
        /// <param name="i_endDateTime">Search end filter time.</param>
        /// <returns>Boolean Return true if there is a filter condition.</returns>
        public static bool CheckParameter(DateTime? i_startDateTime, DateTime? i_endDateTime)
        {
            bool isFilter = false;
            if(i_startDateTime.HasValue && i_endDateTime.HasValue)
            {
                // CompareTo compares ticks only and ignores Kind.
                if(i_startDateTime.Value.CompareTo(i_endDateTime.Value) <= 0)
                {
                    isFilter = true;
                }
            }

            return isFilter;
        }

        /// <summary>
        /// Initialize the start date and time, the end timing of the filter conditions.
        /// </summary>
        private void initialize()
        {
            // Now is read once so start and end refer to the same day even around midnight.
            DateTime nowDateTime = DateTime.Now;
            // The default spans midnight seven days ago through the end of today, eight calendar
            // days. For a Wednesday, that is the previous Wednesday 00:00 to today 23:59:59.999.
            this.StartDateTime = getAWeekAgoMinTime(nowDateTime);
            this.EndDateTime = GetMaxTime(nowDateTime);
        }

        /// <summary>
        /// Returns the date and time minimum value seven days ago.
        /// </summary>
        /// <param name="i_dateTime">Specify DateTime</param>
        /// <returns>Create a DateTime the minimum value 7 days ago the specified Year, Month and Day</returns>
        private static DateTime getAWeekAgoMinTime(DateTime i_dateTime)
        {
            // Date keeps the Kind of the input, so a value from DateTime.Now stays Local.
            return i_dateTime.AddDays(-7).Date;
        }
    }
}
