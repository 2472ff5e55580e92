using System;
using System.Globalization;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    /// <summary>
    /// iw_date formatted structure
    /// </summary>
    public partial class CIwDate
    {
        /// <summary> Year </summary>
        private short _Year;
        /// <summary> Month </summary>
        private short _Month;
        /// <summary> Day </summary>
        private short _Day;
        /// <summary> Hour </summary>
        private short _Hour;
        /// <summary> Minute </summary>
        private short _Minute;
        /// <summary> Second </summary>
        private short _Second;
        /// <summary> gmt_relationship </summary>
        private string _GMTRelationship;
        /// <summary> gmt_offset_hour </summary>
        private short _GMTOffsetHour;
        /// <summary> gmt_offset_minute </summary>
        private short _GMTOffsetMinute;

        /// <summary>
        /// Construct managed version from unmanaged structure
        /// </summary>
        /// <param name="i_unmanagedDate">Unmanaged version</param>
        unsafe public CIwDate( IW_DATE * i_unmanagedDate ) 
        {
            const string p_methodName = "CIwDate";

            try
            {
                // The pointer is wrapped in an IntPtr only to log its address.
                object[]    args = new object[]{    new IntPtr( i_unmanagedDate ) };
                // Logged before the read, so a failing read still leaves a start entry.
                s_logger.LogFunctionStart( "CIwDate." + p_methodName, "Argument1 = {0}", args );

                FromUnmanaged( i_unmanagedDate );
            }
            catch ( CIwMarshalException e )
            {
                // Must stay before catch (Exception), which C# requires of a more specific catch.
                // Both rethrow to the caller.
                throw e;
            }
            catch ( Exception e )
            {
                throw e;
            }
            finally
            {
                // Runs on success and failure, keeping the log entries paired.
                s_logger.LogFunctionEnd( "CIwDate." + p_methodName );
            }       
        }
        /// <summary>
        /// CIwDate Constructor
        /// </summary>
        public CIwDate()
        {

            // This constructor only logs. Every numeric part stays 0 and GMTRelationship stays
            // null until set.
            const string p_methodName = "CIwDate";

            s_logger.LogFunctionStart( "CIwDate." + p_methodName );
            s_logger.LogFunctionEnd( "CIwDate." + p_methodName );
        }

        /// <summary>
        /// ToString overriden method
        /// </summary>
        /// <returns> string of all variables </returns>
        public override string ToString()
        {
            // A default instance prints "Year: 0 Month: 0 Day: 0 ..." with nothing after
            // "GMTRelationship:", because null formats as empty text.
            return string.Format( CultureInfo.CurrentCulture,
                "Year: {0} Month: {1} Day: {2} Hour: {3} Minute: {4} Second: {5} GMTRelationship: {6} GMTOffsetHour: {7} GMTOffsetMinute: {8}",
                 _Year, _Month, _Day, _Hour, _Minute, _Second, _GMTRelationship, _GMTOffsetHour, _GMTOffsetMinute );
        }
        /// <summary>
        /// for year property
        /// </summary>
        public short Year
        {
            get { return _Year; }
            // No range check on any date part: month 13 or day 0 is stored as given.
            set { _Year = value; }
        }

        /// <summary>
        /// for month property
        /// </summary>
        public short Month
        {
            get { return _Month; }
            set { _Month = value; }
        }
        /// <summary>
        /// for day property
        /// </summary>
        public short Day
        {
            get { return _Day; }
            set { _Day = value; }
        }

        /// <summary>
        /// for hour property
        /// </summary>
        public short Hour
        {
            get { return _Hour; }
            set { _Hour = value; }
        }

        /// <summary>
        /// for minute property
        /// </summary>
        public short Minute
        {
            get { return _Minute; }
            set { _Minute = value; }
        }

        /// <summary>
        /// for second property
        /// </summary>
        public short Second
        {
            get { return _Second; }
            set { _Second = value; }
        }

        /// <summary>
        /// for Gmt Offset hour property
        /// </summary>
        public short GMTOffsetHour
        {
            get { return _GMTOffsetHour; }
            // The offset parts are stored as given, with no check of sign or size.
            set { _GMTOffsetHour = value; }
        }

        /// <summary>
        /// for Gmt Offset minute property
        /// </summary>
        public short GMTOffsetMinute
        {
            get { return _GMTOffsetMinute; }
            set { _GMTOffsetMinute = value; }
        }
        /// <summary>
        ///  for Gmt relation ship property
        /// </summary>
        public string GMTRelationship
        {
            get { return _GMTRelationship; }
            // Null or any other string is stored as given.
            set { _GMTRelationship = value; }
        }
        /// <summary>
        /// Shared "PCM" logger, set up before the first constructor call.
        /// </summary>
        private static CIwLogger s_logger =
                        CIwLogManager.GetLogger( "PCM" );
    }
}
