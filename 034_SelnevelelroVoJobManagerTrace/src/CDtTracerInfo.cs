using System;
using System.Globalization;

namespace Selnevel.elroVo.JobManager.Trace
{
    /// <summary>
    /// Common Info Class
    /// </summary>
    public class CDtFaxCommInfo
    {
        /// <summary>
        /// Destination fax number
        /// </summary>
        public string DialData
        {
            // This defaults to an empty string. It may still be set to null, which ToHashString
            // prints as "null".
            get { return m_dialData; }
            set { m_dialData = value; }
        }

        /// <summary>
        /// Status of the fax communication (CommStat)
        /// </summary>
        public DtFaxCommState CommState { get; set; }

        /// <summary>
        /// Communication end time (CommTime/CommDate)
        /// </summary>
        public CDtFaxCommTime CommTime { get; set; }

        /// <summary>
        /// Receiving time.
        /// </summary>
        public DateTime RecieveTime { get; set; }

        /// <summary>
        /// Number of transmission pages (BasicCntPg)
        /// </summary>
        public long CompletedPages
        {
            get { return m_completedPages; }
            set { m_completedPages = value; }
        }

        /// <summary>
        /// Detailed status information (NetworkInformation property)
        /// </summary>
        public string StatusDetail
        {
            get { return m_statusDetail; }
            set { m_statusDetail = value; }
        }

        /// <summary>
        /// Network protocol type (NetworkProtocol)
        /// </summary>
        public long FaxProtocol
        {
            get { return m_faxProtocol; }
            set
            {
                m_faxProtocol = value;
            }
        }

        /// <summary>
        /// Destination telephone number type (IntConnStat)
        /// </summary>
        public long FaxNumberType
        {
            get { return m_faxNumberType; }
            set { m_faxNumberType = value; }
        }

        /// <summary>
        /// Redialing during transmission
        /// </summary>
        public bool Redial
        {
            get { return m_redial; }
            set { m_redial = value; }
        }

        /// <summary>
        /// Copy Information
        /// </summary>
        /// <param name="i_base"></param>
        public void Copy( CDtFaxCommInfo i_base )
        {
            // Values flow from this instance into i_base, so the argument is the target. A null
            // target is ignored.
            if ( i_base != null )
            {
                i_base.DialData       = this.DialData;
                i_base.CommState      = this.CommState;
                // CommTime is copied into a new CDtFaxCommTime so the two objects do not share it.
                // When this CommTime is null, i_base keeps whatever CommTime it already had.
                if( this.CommTime != null )
                {
                    CDtFaxCommTime cdFaxCommTime = new CDtFaxCommTime();
                    cdFaxCommTime.StartTime = this.CommTime.StartTime;
                    cdFaxCommTime.Time = this.CommTime.Time;
                    i_base.CommTime = cdFaxCommTime;
                }
                i_base.RecieveTime    = this.RecieveTime;
                i_base.CompletedPages = this.CompletedPages;
                i_base.StatusDetail   = this.StatusDetail;
                i_base.FaxNumberType  = this.FaxNumberType;
                i_base.FaxProtocol    = this.FaxProtocol;
                i_base.Redial         = this.Redial;
            }
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Numbers are formatted with InvariantCulture. RecieveTime.ToString() takes no
            // provider, so that field follows the current culture.
            return string.Format(CultureInfo.InvariantCulture,
                                 "DialData=[{0}], CommState=[{1}], CommTime=[{2}], RecieveTime=[{3}], CompletedPages=[{4}], StatusDetail=[{5}], FaxProtocol=[{6}], FaxNumberType=[{7}], Redial=[{8}]",
                                 DialData, CommState.ToString(), CommTime == null ? "" : CommTime.ToString(), RecieveTime.ToString(), CompletedPages.ToString( CultureInfo.InvariantCulture ), StatusDetail, FaxProtocol.ToString( CultureInfo.InvariantCulture ), FaxNumberType.ToString( CultureInfo.InvariantCulture ), Redial.ToString() );
        }

        /// <summary>
        /// Output function with the destination fax number replaced by its hash code
        /// </summary>
        /// <returns></returns>
        public string ToHashString()
        {
            // The layout matches ToString except that DialData is replaced by its string hash
            // code, so the number itself does not appear in the output. Equal numbers give equal
            // hashes within one process.
            return string.Format(CultureInfo.InvariantCulture,
                                 "DialData=[{0}], CommState=[{1}], CommTime=[{2}], RecieveTime=[{3}], CompletedPages=[{4}], StatusDetail=[{5}], FaxProtocol=[{6}], FaxNumberType=[{7}], Redial=[{8}]",
                                 DialData == null ? "null" : DialData.GetHashCode().ToString( CultureInfo.InvariantCulture ), CommState.ToString(), CommTime == null ? "" : CommTime.ToString(), RecieveTime.ToString(), CompletedPages.ToString( CultureInfo.InvariantCulture ), StatusDetail, FaxProtocol.ToString( CultureInfo.InvariantCulture ), FaxNumberType.ToString( CultureInfo.InvariantCulture ), Redial.ToString() );
        }

        /// <summary>
        /// Destination fax number
        /// </summary>
        private string m_dialData = String.Empty;

        /// <summary>
        /// Number of sent or transmitted pages
        /// </summary>
        private long m_completedPages;

        /// <summary>
        /// Detailed status information (NetworkInformation property)
        /// </summary>
        private string m_statusDetail = String.Empty;

        /// <summary>
        /// Network protocol type (NetworkProtocol)
        /// </summary>
        private long m_faxProtocol;

        /// <summary>
        /// Destination telephone number type (IntConnStat)
        /// </summary>
        private long m_faxNumberType;

        /// <summary>
        /// Redialing during transmission
        /// </summary>
        private bool m_redial;
    }


    /// <summary>
    /// Time of Communication
    /// </summary>
    public class CDtFaxCommTime
    {
        /// <summary>
        /// Returns the end time, the start time and the duration of the communication.
        /// </summary>
        /// <returns>Text of the communication time</returns>
        public override string ToString()
        {
            // The end time is StartTime plus Time. For example, a start of 10:00:00 with Time
            // 00:02:30 prints an end of 10:02:30, then the start, then the duration.
            DateTime endTime = StartTime.Add( Time );
            return endTime.ToString( CultureInfo.InvariantCulture ) + "(" + StartTime.ToString( CultureInfo.InvariantCulture ) + "(" + Time.ToString() + "))";
        }

        /// <summary>
        /// Communication start time (CommDate, TimeDiff)
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Time difference between StartTime and the end of the communication (CommTime)
        /// </summary>
        public TimeSpan Time { get; set; }
    }
}
