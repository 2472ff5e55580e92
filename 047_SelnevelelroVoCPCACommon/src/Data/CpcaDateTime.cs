using System;

namespace Selnevel.elroVo.CPCA.Common.Data
{
    /// <summary>
    /// A time of day or a span under one day, sent as an unsigned long count of milliseconds.
    /// The raw value stays readable as a CpcaUnsignedLong (0xFFFFFFFF marks an unknown time).
    /// </summary>
    public class CpcaTime : CpcaUnsignedLong
    {
        /// <summary>
        /// The value as a span; precision is one millisecond.
        /// </summary>
        public TimeSpan Span
        {
            get { return TimeSpan.FromMilliseconds(Value); }
            set { Value = (uint)(value.Ticks / TimeSpan.TicksPerMillisecond); }
        }

        /// <summary>
        /// Sets the value from its parts, e.g. 02:03:04.005 gives 7384005.
        /// </summary>
        public void SetTime(int i_hour, int i_minute, int i_second, int i_millisecond)
        {
            Span = new TimeSpan(0, i_hour, i_minute, i_second, i_millisecond);
        }
    }

    /// <summary>
    /// A date sent as an unsigned long: year in the high 16 bits, then month and day bytes. A
    /// month of 0 marks a relative date, whose day count is held in the high 16 bits.
    /// </summary>
    public class CpcaDate : CpcaUnsignedLong
    {
        /// <summary>
        /// True when the value is a count of days rather than a calendar date.
        /// </summary>
        public bool IsRelativeDate
        {
            get { return 0 == month; }
        }

        /// <summary>
        /// True when the value is a calendar date.
        /// </summary>
        public bool IsRealDate
        {
            get { return !IsRelativeDate; }
        }

        /// <summary>
        /// The calendar date (time of day 00:00).
        /// </summary>
        public DateTime Date
        {
            get { return new DateTime((int)(Value >> 16), month, (int)(Value & 0xFF)); }
        }

        /// <summary>
        /// The relative date as a span of whole days.
        /// </summary>
        public TimeSpan Span
        {
            get { return TimeSpan.FromDays(Days); }
        }

        /// <summary>
        /// Gets or sets the relative date's day count; setting makes the value relative.
        /// </summary>
        public int Days
        {
            get { return (int)(Value >> 16); }
            set { Value = (uint)((ushort)value) << 16; }
        }

        /// <summary>
        /// Sets a calendar date, e.g. 2026-12-13 gives 0x07EA0C0D.
        /// </summary>
        public void SetDate(int i_year, int i_month, int i_day)
        {
            Value = ((uint)(ushort)i_year << 16) | ((uint)(byte)i_month << 8) | (byte)i_day;
        }

        private int month
        {
            get { return (int)((Value >> 8) & 0xFF); }
        }
    }
}
