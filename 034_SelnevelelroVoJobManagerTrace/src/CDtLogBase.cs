using System;

namespace Selnevel.elroVo.JobManager.Trace
{
    /// <summary>
    /// A log class for JobManaged.
    /// </summary>
    class CDtLogBase
    {
        /// <summary>
        /// Gets or sets the job name.
        /// </summary>
        /// <value>
        /// The name of the job.
        /// </value>
        public string JobName { get; set; }

        /// <summary>
        /// Gets or sets the client job identifier.
        /// </summary>
        /// <value>
        /// The identifier of the client job.
        /// </value>
        public UInt32 JobIdNumberOnClient { get; set; }
    }
}
