/*
 * Holds one error image record as plain settable properties, which CDtFaxSendHistoryErrorImageLog
 * writes as XML child elements and reads back.
 */
using System;


namespace Selnevel.elroVo.JobManager.Import
{
    /// <summary> Wrap the records of error image. </summary>
    public class CDtErrorImageLog
    {
        public string JHDID { get; set; }

        public string JHDDate { get; set; }

        public int WindowsJobID { get; set; }

        public DateTime JobSubmittedTime { get; set; }

        public string TrackingID { get; set; }

        public DateTime ErrorRecordTime { get; set; }

        public Int32 ErrorCheckCount { get; set; }
    }
}
