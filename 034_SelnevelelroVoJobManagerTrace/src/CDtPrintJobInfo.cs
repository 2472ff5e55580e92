namespace Selnevel.elroVo.JobManager.Trace
{
    /// <summary>
    /// Printing JOB information class.
    /// </summary>
    public class CDtPrintJobInfo : CDtJobInfoBase
    {
        /// <summary>
        /// constructor
        /// </summary>
        public CDtPrintJobInfo()
        {
            // Set the Job type to Print
            base.JobType = DtJobType.Print;
        }
    }
}
