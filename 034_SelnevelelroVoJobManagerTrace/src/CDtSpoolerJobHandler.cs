/*
 * Moves tracked jobs from UnSubmitted to Executing once the Windows spooler shows them. The
 * tracked jobs are grouped by printer name, ignoring case, and each distinct printer is handled
 * once. For each printer the matching local or connected print queue is found and refreshed. Each
 * tracked job is then compared with the queue's spooler jobs by Windows job id. A match counts
 * only if the two submission times are less than 180 seconds apart. Failures are logged per
 * printer, so one bad printer does not stop the rest.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Printing;
using System.Reflection;

namespace Selnevel.elroVo.JobManager.Trace
{
    class CDtSpoolerJobHandler
    {
        public static void TraceSpooler(IList<CDtJobInfoBase> i_trackingJobList)
        {
            // The list is used only when it is a List<CDtJobInfoBase>; any other IList
            // implementation becomes null here, and the method returns without tracing.
            List<CDtJobInfoBase> trackingJobList = i_trackingJobList as List<CDtJobInfoBase>;
            if (trackingJobList == null || trackingJobList.Count == 0)
            {
                return;
            }

            try
            {
                CDtTracerConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Records printers already handled, so the outer loop visits each distinct name
                // once; comparison ignores case.
                List<string> targetPrinterList = new List<string>();

                // Each round picks the first tracked job whose printer is not yet handled. For
                // example, jobs on "A", "a" and "B" give one round for A, which covers both A
                // jobs, then a round for B, then a round that finds nothing and exits.
                while (true)
                {
                    string targetPrinter = null;
                    foreach (CDtJobInfoBase job in trackingJobList)
                    {
                        // Find returns null when no handled name matches, so IsNullOrEmpty being
                        // true means this printer is still pending; jobs with no printer name are
                        // always skipped.
                        if (!string.IsNullOrEmpty(job.PrinterName) &&
                            string.IsNullOrEmpty(targetPrinterList.Find(delegate(string printer) { return printer.Equals(job.PrinterName, StringComparison.OrdinalIgnoreCase); })))
                        {
                            targetPrinter = job.PrinterName;
                            break;
                        }
                    }
                    // No pending printer is left, which is the only way out of the while loop.
                    if (string.IsNullOrEmpty(targetPrinter))
                    {
                        break;
                    }
                    targetPrinterList.Add(targetPrinter);

                    // Collects every tracked job on this printer, ignoring case, so the "A" and
                    // "a" jobs are checked in the same pass.
                    List<CDtJobInfoBase> targetList = trackingJobList.FindAll(
                        delegate(CDtJobInfoBase job)
                        {
                            return !string.IsNullOrEmpty(job.PrinterName) &&
                                    job.PrinterName.Equals(targetPrinter, StringComparison.OrdinalIgnoreCase);
                        }
                        );
                    if (targetList != null)
                    {
                        if (targetList.Count > 0)
                        {
                            try
                            {
                                // The parameterless PrintServer is the local print server; both
                                // local queues and connections to shared printers are listed, so
                                // either kind can match the job's printer name.
                                using (PrintServer printServer = new PrintServer())
                                {
                                    using (PrintQueueCollection queues = printServer.GetPrintQueues(new[] { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections }))
                                    {
                                        if (queues != null)
                                        {
                                            // Every queue visited is disposed in the finally
                                            // below, whether or not it matches, including the one
                                            // the loop breaks on.
                                            foreach (PrintQueue queue in queues)
                                            {
                                                if (queue != null)
                                                {
                                                    try
                                                    {
                                                        if (targetPrinter.Equals(queue.FullName, StringComparison.OrdinalIgnoreCase))
                                                        {
                                                            // Refresh reloads the queue's cached properties so
                                                            // that NumberOfJobs and the job collection reflect
                                                            // the spooler now.
                                                            queue.Refresh();

                                                            CDtTracerConstants.Logger.LogComment(2, "PrintQueue=[{0}]", queue.FullName);
                                                            int count = 0;
                                                            string jobids = null;
                                                            if (queue.NumberOfJobs > 0)
                                                            {
                                                                using (PrintJobInfoCollection jobInfoCollection = queue.GetPrintJobInfoCollection())
                                                                {
                                                                    if (jobInfoCollection != null)
                                                                    {
                                                                        // For each tracked job, all spooler jobs are
                                                                        // scanned; count is the number of tracked jobs
                                                                        // already scanned.
                                                                        foreach (CDtJobInfoBase trackingInfo in targetList)
                                                                        {
                                                                            foreach (PrintSystemJobInfo jobInfo in jobInfoCollection)
                                                                            {
                                                                                if (jobInfo != null)
                                                                                {
                                                                                    // Spooler ids are added to the log text only during
                                                                                    // the first tracked job's scan, so each id appears
                                                                                    // once and not once per tracked job.
                                                                                    if (count == 0)
                                                                                    {
                                                                                        jobids +=
                                                                                            String.Format(
                                                                                                CultureInfo.InvariantCulture,
                                                                                                "[{0}]",
                                                                                                jobInfo.JobIdentifier.ToString(CultureInfo.InvariantCulture));
                                                                                    }
                                                                                    // Windows job ids can repeat over time, so an id
                                                                                    // match alone is not taken as proof; the submission
                                                                                    // times are checked next.
                                                                                    if (trackingInfo.WindowsJobID == jobInfo.JobIdentifier)
                                                                                    {
                                                                                        TimeSpan timeSpan = TimeSpan.Zero;

                                                                                        // The span is the absolute difference between the
                                                                                        // two times. For example, spooler 10:00:30 and
                                                                                        // tracking 10:00:00 give 30 seconds either way
                                                                                        // round.
                                                                                        if (jobInfo.TimeJobSubmitted.ToLocalTime() >= trackingInfo.JobSubmittedTime.ToLocalTime())
                                                                                        {
                                                                                            timeSpan = jobInfo.TimeJobSubmitted.ToLocalTime() - trackingInfo.JobSubmittedTime.ToLocalTime();
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            timeSpan = trackingInfo.JobSubmittedTime.ToLocalTime() - jobInfo.TimeJobSubmitted.ToLocalTime();
                                                                                        }
                                                                                        CDtTracerConstants.Logger.LogComment(
                                                                                            2,
                                                                                            "ID[{0}] / TimeJobSubmitted:  Spooler=[{1}], Tracking=[{2}], span=[{3}]",
                                                                                            jobInfo.JobIdentifier.ToString(CultureInfo.InvariantCulture),
                                                                                            jobInfo.TimeJobSubmitted.ToLocalTime().ToString(),
                                                                                            trackingInfo.JobSubmittedTime.ToLocalTime().ToString(),
                                                                                            timeSpan.ToString());

                                                                                        // Only jobs still UnSubmitted are moved, and only
                                                                                        // when the span is under 180 seconds; a 200-second
                                                                                        // span leaves the state as it is. The break ends
                                                                                        // this tracked job's scan at its first accepted
                                                                                        // match.
                                                                                        if (timeSpan < TimeSpan.FromSeconds(180) &&
                                                                                            trackingInfo.JobState == DtJobState.UnSubmitted)
                                                                                        {
                                                                                            trackingInfo.JobState = DtJobState.Executing;
                                                                                            break;
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                            ++count;
                                                                        }
                                                                        // Spooler job objects are disposed once every tracking job has been
                                                                        // compared with them.
                                                                        foreach (PrintSystemJobInfo spoolerJob in jobInfoCollection)
                                                                        {
                                                                            if (spoolerJob != null)
                                                                            {
                                                                                spoolerJob.Dispose();
                                                                            }
                                                                        }
                                                                    }
                                                                }

                                                            }
                                                            CDtTracerConstants.Logger.LogComment(2, "Spooler Jobs=[{0}].", jobids);
                                                            // Once the target queue has been handled, no other
                                                            // queue is examined for this printer.
                                                            break;
                                                        }
                                                    }
                                                    finally
                                                    {
                                                        queue.Dispose();
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            CDtTracerConstants.Logger.LogComment(2, "queues is null");
                                        }
                                    }
                                }

                            }
                            catch (Exception exception)
                            {
                                // An exception ends work on this printer only; the while loop goes
                                // on to the next pending printer.
                                CDtTracerConstants.Logger.LogComment(2, "targetPrinter=[{0}]", targetPrinter);
                                CDtTracerConstants.Logger.LogErrorException(exception);
                            }
                        }
                    }
                }

            }
            finally
            {
                CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
