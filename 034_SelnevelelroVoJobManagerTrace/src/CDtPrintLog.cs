using System;
using System.Globalization;

namespace Selnevel.elroVo.JobManager.Trace
{
    /// <summary>
    /// Print job log class for managed order
    /// </summary>
    class CDtPrintLog : CDtLogBase
    {
        /// <summary>
        /// Gets or sets the windows job ID.
        /// </summary>
        /// <value>
        /// The windows job ID.
        /// </value>
        public Int32 WindowsJobID { get; set; }

        /// <summary>
        /// Gets or sets the job owner.
        /// </summary>
        /// <value>
        /// The job owner.
        /// </value>
        public string JobOwner { get; set; }

        /// <summary>
        /// Gets or sets the name of the machine.
        /// </summary>
        /// <value>
        /// The name of the machine.
        /// </value>
        public string MachineName { get; set; }

        /// <summary>
        /// Gets or sets the print client.
        /// </summary>
        /// <value>
        /// The print client.
        /// </value>
        public string PrintClient { get; set; }

        /// <summary>
        /// Gets or sets the job submission time on client.
        /// </summary>
        /// <value>
        /// The job submission time on client.
        /// </value>
        public DateTime JobSubmissionTimeOnClient { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        public byte Status { get; set; }

        /// <summary>
        /// Gets or sets the job time at completed.
        /// </summary>
        /// <value>
        /// The job time at completed.
        /// </value>
        public DateTime JobTimeAtCompleted { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // output log
            return string.Format(
                    CultureInfo.CurrentCulture,
                    "WindowsJobID=[{0}], JobName=[{1}], JobOwner=[{2}], MachineName=[{3}], PrintClient=[{4}], JobSubmissionTimeOnClient=[{5}], JobIDNumberOnClient=[{6}(0x{7})], Status=[{8}]",
                    this.WindowsJobID.ToString(CultureInfo.InvariantCulture),
                    this.JobName,
                    this.JobOwner,
                    this.MachineName,
                    this.PrintClient,
                    this.JobSubmissionTimeOnClient.ToString(),
                    this.JobIdNumberOnClient.ToString(CultureInfo.InvariantCulture),
                    this.JobIdNumberOnClient.ToString("x8", CultureInfo.InvariantCulture),
                    this.Status.ToString(CultureInfo.InvariantCulture));
        }
    }
}
