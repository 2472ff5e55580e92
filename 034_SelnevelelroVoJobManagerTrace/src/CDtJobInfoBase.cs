// JobInfoBase.cs

using System;
using System.Globalization;

namespace Selnevel.elroVo.JobManager.Trace
{
	/// <summary>
	/// Tracking results received from the client 
	/// </summary>
	public class CDtJobInfoBase
	{
		#region public memeber
		/// <summary>
		/// Job Type
		/// </summary>
		public DtJobType JobType { get; set; }
		/// <summary>
		/// Job mode
		/// </summary>
		public DtExecutionMode ExecutionMode { get; set; }

		/// <summary>
		/// Printer Name
		/// </summary>
		public string PrinterName { get; set; }
		/// <summary>
		/// Job Name
		/// </summary>
		public string JobName { get; set; }
		/// <summary>
		/// Print Client
		/// </summary>
		public string PrintClient { get; set; }
		/// <summary>
		/// Machine Name
		/// </summary>
		public string MachineName { get; set; }
		/// <summary>
		/// Job Owner
		/// </summary>
		public string JobOwner { get; set; }
		/// <summary>
		/// Windows Job ID
		/// </summary>
		public int WindowsJobID { get; set; }
		/// <summary>
		/// Job Submitted Time
		/// </summary>
		public DateTime JobSubmittedTime { get; set; }
		/// <summary>
		/// Tracking ID
		/// </summary>
		public string TrackingID { get; set; }

		/// <summary>
		/// Job State
		/// </summary>
		public DtJobState JobState { get; set; }
		/// <summary>
		/// Job Complete State
		/// </summary>
		public DtJobCompleteState JobCompleteState { get; set; }
		/// <summary>
		/// Job Complete Time
		/// </summary>
		public DateTime JobCompleteTime { get; set; }
		/// <summary>
		/// Tracking counter
		/// </summary>
		public int TraceCount { get; set; }
	   /// <summary>
	   /// Support check counter
	   /// </summary>
	   public int SupportCheckCount { get; set; }
	   /// <summary>
	   /// Job Handle
	   /// </summary>
	   [CLSCompliant(false)]
		public UInt32 JobHandle { get; set; }
		/// <summary>
		/// JobIDNumberOnClient
		/// </summary>
		[CLSCompliant(false)]
		public UInt32 JobIDNumberOnClient { get; set; }

		/// <summary>
		/// IsSent starts as true while the other flags start as false, so a new record counts as
		/// sent until told otherwise.
		/// </summary>
		private bool m_isSent = true;
		/// <summary>
		/// Is Send Flag
		/// </summary>
		public bool IsSent
		{
			get
			{
				return m_isSent;
			}
			set
			{
				m_isSent = value;
			}
		}

		/// <summary>
		/// Hold Flag
		/// </summary>
		private bool m_isHeld = false;
		/// <summary>
		/// Hold Flag
		/// </summary>
		public bool IsHeld
		{
			get
			{
				return m_isHeld;
			}
			set
			{
				m_isHeld = value;
			}
		}

		/// <summary>
		/// Transfer Complete Flag
		/// </summary>
		private bool m_transferComplete = false;
		/// <summary>
		/// Transfer Complete Flag
		/// </summary>
		public bool TransferComplete
		{
			get
			{
				return m_transferComplete;
			}
			set
			{
				m_transferComplete = value;
			}
		}

		#endregion// public memeber

		#region method
		/// <summary>
		/// set status of job : unknown
		/// </summary>
		public virtual void SetUnknwonStatus()
		{
			// The completion time is the local time of this call. Derived classes call this first
			// and reuse JobCompleteTime for their own entries.
			JobState = DtJobState.Unknown;
			JobCompleteState = DtJobCompleteState.Unkown;
			// input present time
			JobCompleteTime = DateTime.Now;
		}

		/// <summary>
		/// set state of job : no results
		/// </summary>
		public virtual void SetNoResultStatus()
		{
			// Same stamping as SetUnknwonStatus. Only the two states differ.
			JobState = DtJobState.NoResult;
			JobCompleteState = DtJobCompleteState.NoResult;
			// input present time
			JobCompleteTime = DateTime.Now;
		}

		/// <summary>
		/// Copy
		/// </summary>
		/// <param name="i_jobInfo">Job information</param>
		public virtual void Copy(CDtJobInfoBase i_jobInfo)
		{
			// A null target is ignored without an exception.
			if(i_jobInfo == null)
			{
				return;
			}
			// Every property is copied from this object into the target. A new property must be
			// added here too, or copies will lose it. All values are value types or immutable
			// strings, so the two records share nothing that can change.
			i_jobInfo.JobType = JobType;
			// copy job type
			i_jobInfo.ExecutionMode = ExecutionMode;
			i_jobInfo.PrinterName = PrinterName;
			i_jobInfo.JobName = JobName;
			i_jobInfo.PrintClient = PrintClient;
			i_jobInfo.MachineName = MachineName;
			i_jobInfo.JobOwner = JobOwner;
			i_jobInfo.WindowsJobID = WindowsJobID;
			i_jobInfo.JobSubmittedTime = JobSubmittedTime;
			i_jobInfo.TrackingID = TrackingID;
			i_jobInfo.JobState = JobState;
			i_jobInfo.JobCompleteState = JobCompleteState;
			i_jobInfo.JobCompleteTime = JobCompleteTime;
			i_jobInfo.TraceCount = TraceCount;
			// copy support check counter
			i_jobInfo.SupportCheckCount = SupportCheckCount;
			//JobHandle
			i_jobInfo.JobHandle = JobHandle;
			//JobIDNumberOnClient
			i_jobInfo.JobIDNumberOnClient = JobIDNumberOnClient;
			// Is Send Flag
			i_jobInfo.IsSent = IsSent;
			// Hold Flag
			i_jobInfo.IsHeld = IsHeld;
			// Transfer Complete Flag
			i_jobInfo.TransferComplete = TransferComplete;
		}

		/// <summary>
		/// Conversion character string
		/// </summary> 
		/// <returns>character string showing oneself</returns>
		public virtual string ToShortString()
		{
			// This is a compact form holding only the identifying fields and the state.
			return string.Format(CultureInfo.InvariantCulture,
				"TrackingID=[{0}], WindowsJobID=[{1}], JobState=[{2}]",
				TrackingID,
				WindowsJobID.ToString(CultureInfo.InvariantCulture),
				JobState.ToString()
				);
		}

		/// <summary>
		/// Convert string into character string
		/// </summary>
		/// <returns>character string showing oneself</returns>
		public virtual string ToFullString()
		{
			// Three formats are joined into one line. Each of the first two ends with ", " so the
			// segments join cleanly. JobIDNumberOnClient and JobHandle appear in decimal and in
			// 8-digit hex, so 4096 gives "4096(0x00001000)". JobCompleteTime goes through
			// ToLocalTime: a Local value is unchanged, but an Unspecified one is treated as UTC
			// and shifted. JobSubmittedTime is printed as stored. Both use the current culture's
			// date format.
			return string.Format(CultureInfo.InvariantCulture,
				"WindowsJobID=[{0}], JobSubmittedTime=[{1}], JobOwner=[{2}], JobState=[{3}], IsSent=[{4}], TrackingID=[{5}], JobIDNumberOnClient=[{6}(0x{7})], ",
				WindowsJobID.ToString(CultureInfo.InvariantCulture),
				JobSubmittedTime.ToString(),
				JobOwner,
				JobState.ToString(),
				IsSent.ToString(),
				TrackingID,
				JobIDNumberOnClient.ToString(CultureInfo.InvariantCulture),
				JobIDNumberOnClient.ToString("x8", CultureInfo.InvariantCulture)
			) + string.Format(CultureInfo.InvariantCulture,
				"JobType=[{0}], ExecutionMode=[{1}], PrinterName=[{2}], JobName=[{3}], MachineName=[{4}], PrintClient=[{5}], ",
				// output job type
				JobType.ToString(),
				ExecutionMode.ToString(),
				PrinterName,
				JobName,
				MachineName,
				PrintClient
			) + string.Format(CultureInfo.InvariantCulture,
				"JobCompleteState=[{0}], JobCompleteTime=[{1}], TraceCount=[{2}], JobHandle=[{3}(0x{4})], IsHeld=[{5}], TransferComplete=[{6}], SupportCheckCount=[{7}]",
				JobCompleteState.ToString(),
				JobCompleteTime.ToLocalTime().ToString(),
				TraceCount.ToString(CultureInfo.InvariantCulture),
				JobHandle.ToString(CultureInfo.InvariantCulture),
				JobHandle.ToString("x8", CultureInfo.InvariantCulture),
				IsHeld.ToString(),
				TransferComplete.ToString(),
				SupportCheckCount.ToString(CultureInfo.InvariantCulture)
			);
		}

		/// <summary>
		/// Convert string into character string (hashcode)
		/// </summary>
		/// <returns>character string showing oneself</returns>
		public virtual string ToHashString()
		{
			// This has the same layout as ToFullString so the two lines can be compared field by
			// field. JobOwner, PrinterName, JobName, MachineName and PrintClient are replaced by
			// String.GetHashCode values, and null is written as "null". Equal names give equal
			// codes within one process, so entries for the same owner or printer can still be
			// grouped. TrackingID, the numeric IDs and the times stay readable.
			return string.Format(CultureInfo.InvariantCulture,
				"WindowsJobID=[{0}], JobSubmittedTime=[{1}], JobOwner=[{2}], JobState=[{3}], IsSent=[{4}], TrackingID=[{5}], JobIDNumberOnClient=[{6}(0x{7})], ",
				WindowsJobID.ToString(CultureInfo.InvariantCulture),
				JobSubmittedTime.ToString(),
				((JobOwner == null) ? "null" : JobOwner.GetHashCode().ToString(CultureInfo.InvariantCulture)),
				JobState.ToString(),
				IsSent.ToString(),
				TrackingID,
				JobIDNumberOnClient.ToString(CultureInfo.InvariantCulture),
				JobIDNumberOnClient.ToString("x8", CultureInfo.InvariantCulture)
			) + string.Format(CultureInfo.InvariantCulture,
				"JobType=[{0}], ExecutionMode=[{1}], PrinterName=[{2}], JobName=[{3}], MachineName=[{4}], PrintClient=[{5}], ",
				// output job type
				JobType.ToString(),
				ExecutionMode.ToString(),
				((PrinterName == null) ? "null" : PrinterName.GetHashCode().ToString(CultureInfo.InvariantCulture)),
				((JobName == null) ? "null" : JobName.GetHashCode().ToString(CultureInfo.InvariantCulture)),
				((MachineName == null) ? "null" : MachineName.GetHashCode().ToString(CultureInfo.InvariantCulture)),
				((PrintClient == null) ? "null" : PrintClient.GetHashCode().ToString(CultureInfo.InvariantCulture))
			) + string.Format(CultureInfo.InvariantCulture,
				"JobCompleteState=[{0}], JobCompleteTime=[{1}], TraceCount=[{2}], JobHandle=[{3}(0x{4})], IsHeld=[{5}], TransferComplete=[{6}], SupportCheckCount=[{7}]",
				JobCompleteState.ToString(),
				JobCompleteTime.ToLocalTime().ToString(),
				TraceCount.ToString(CultureInfo.InvariantCulture),
				JobHandle.ToString(CultureInfo.InvariantCulture),
				JobHandle.ToString("x8", CultureInfo.InvariantCulture),
				IsHeld.ToString(),
				TransferComplete.ToString(),
				SupportCheckCount.ToString(CultureInfo.InvariantCulture)
			);
		}

        #endregion// method
    }
}
