/*
 * Holds a point in time as eight 16-bit parts declared in the field order of the Win32 SYSTEMTIME
 * structure. DtSS_JOB_NOTIFY_DATA embeds it for marshaling, so the declaration order of the
 * private fields is the layout, and reordering them changes what gets marshaled. No part is
 * range-checked: any UInt16 is accepted in any field. Equality compares all eight parts, with the
 * typed Equals serving the object override and both operators, and GetHashCode mixes the same
 * parts.
 */
using System;

namespace Selnevel.elroVo.JobManager.Trace
{
    /// <summary>
    /// SYSTEMTIME
    /// </summary>
    public struct SYSTEMTIME
    {
        /// <summary>
        /// Year.
        /// </summary>
        private UInt16 _wYear;

        /// <summary>
        /// Year.
        /// </summary>
        [CLSCompliant(false)]
        public UInt16 wYear { get { return _wYear; } set { _wYear = value; } }

        /// <summary>
        /// Month.
        /// </summary>
        private UInt16 _wMonth;

        /// <summary>
        /// Month.
        /// </summary>
        [CLSCompliant(false)]
        public UInt16 wMonth { get { return _wMonth; } set { _wMonth = value; } }

        /// <summary>
        /// Day of week.
        /// </summary>
        private UInt16 _wDayOfWeek;

        /// <summary>
        /// Day of week.
        /// </summary>
        [CLSCompliant(false)]
        public UInt16 wDayOfWeek { get { return _wDayOfWeek; } set { _wDayOfWeek = value; } }

        /// <summary>
        /// Day.
        /// </summary>
        private UInt16 _wDay;

        /// <summary>
        /// Day.
        /// </summary>
        [CLSCompliant(false)]
        public UInt16 wDay { get { return _wDay; } set { _wDay = value; } }

        /// <summary>
        /// Hour.
        /// </summary>
        private UInt16 _wHour;

        /// <summary>
        /// Hour.
        /// </summary>
        [CLSCompliant(false)]
        public UInt16 wHour { get { return _wHour; } set { _wHour = value; } }

        /// <summary>
        /// Minute.
        /// </summary>
        private UInt16 _wMinute;

        /// <summary>
        /// Minute.
        /// </summary>
        [CLSCompliant(false)]
        public UInt16 wMinute { get { return _wMinute; } set { _wMinute = value; } }

        /// <summary>
        /// Second.
        /// </summary>
        private UInt16 _wSecond;

        /// <summary>
        /// Second.
        /// </summary>
        [CLSCompliant(false)]
        public UInt16 wSecond { get { return _wSecond; } set { _wSecond = value; } }

        /// <summary>
        /// Milliseconds.
        /// </summary>
        private UInt16 _wMilliseconds;

        /// <summary>
        /// Milliseconds.
        /// </summary>
        [CLSCompliant(false)]
        public UInt16 wMilliseconds { get { return _wMilliseconds; } set { _wMilliseconds = value; } }

        /// <summary>
        /// XORs the eight parts' hashes, and a UInt16 hashes to its own value. Values swapped
        /// between parts therefore hash alike: wHour 3 with wMinute 5 and wHour 5 with wMinute 3
        /// both contribute 3 ^ 5 = 6, and only Equals tells them apart.
        /// </summary>
        public override int GetHashCode()
        {
            return (this._wYear.GetHashCode()
                ^ this._wMonth.GetHashCode()
                ^ this._wDayOfWeek.GetHashCode()
                ^ this._wDay.GetHashCode()
                ^ this._wHour.GetHashCode()
                ^ this._wMinute.GetHashCode()
                ^ this._wSecond.GetHashCode()
                ^ this._wMilliseconds.GetHashCode());
        }

        /// <summary>
        /// Returns false for null or another boxed type, then unboxes and defers to the typed
        /// overload.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is SYSTEMTIME == false)
            {
                return false;
            }

            return this.Equals((SYSTEMTIME)obj);
        }

        /// <summary>
        /// Exact part-by-part comparison with early return, not a comparison of instants. Two
        /// values that differ only in wDayOfWeek, or in a part holding an out-of-range number, are
        /// unequal even if they would name the same moment.
        /// </summary>
        public Boolean Equals(SYSTEMTIME data)
        {
            if (this._wYear != data._wYear)
            {
                return false;
            }
            if (this._wMonth != data._wMonth)
            {
                return false;
            }
            if (this._wDayOfWeek != data._wDayOfWeek)
            {
                return false;
            }
            if (this._wDay != data._wDay)
            {
                return false;
            }
            if (this._wHour != data._wHour)
            {
                return false;
            }
            if (this._wMinute != data._wMinute)
            {
                return false;
            }
            if (this._wSecond != data._wSecond)
            {
                return false;
            }
            // Equals on UInt16 gives the same result as the != used for the other parts.
            if (this._wMilliseconds.Equals(data._wMilliseconds) == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Delegates to the typed Equals, so the operators and both Equals overloads always agree.
        /// </summary>
        public static bool operator == (SYSTEMTIME data1, SYSTEMTIME data2)
        {
            return data1.Equals(data2);
        }
        public static bool operator != (SYSTEMTIME data1, SYSTEMTIME data2)
        {
            return !data1.Equals(data2);
        }
    }
}
