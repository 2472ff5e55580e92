// FaxSendJobInfo.cs

using System;
using System.Collections.Generic;
using System.Globalization;

namespace Selnevel.elroVo.JobManager.Trace
{
	/// <summary>
	/// Fax send results received from the client 
	/// </summary>
	public class CDtFaxSendJobInfo : CDtJobInfoBase
	{
		/// <summary>
		/// constructor
		/// </summary>
		public CDtFaxSendJobInfo()
			: base()
		{
			// job type
			JobType = DtJobType.Fax;
			// job executive method
            ExecutionMode = DtExecutionMode.Fax;
		}

		/// <summary>
		/// Library path
		/// </summary>
		public string LibraryPath { get; set; }
		/// <summary>
		/// File name
		/// </summary>
		public string FileName { get; set; }
		/// <summary>
		/// JHDフィールドのID
		/// </summary>
		public string JHDID { get; set; }
		/// <summary>
		/// JHDフィールドのDate
		/// </summary>
        public string JHDDate { get; set; }

		/// <summary>
		/// Destination list
		/// </summary>
		private IList<CDtFaxCommInfo> m_faxCommStateList = null;
		/// <summary>
		/// Destination list
		/// </summary>
		public IList<CDtFaxCommInfo> FaxCommStateList { get { return m_faxCommStateList; } }

		/// <summary>
		/// Set destination list
		/// </summary>
		/// <param name="i_faxCommStateList">communication information list of destination</param>
		public void SetFaxCommStateList(IList<CDtFaxCommInfo> i_faxCommStateList)
		{
			m_faxCommStateList = i_faxCommStateList;
		}

		/// <summary>
		/// set status of job : unknown
		/// </summary>
		public override void SetUnknwonStatus()
		{
			// The base call must come first: it stamps JobCompleteTime with the present time, and
			// each destination below takes that as its StartTime.
			base.SetUnknwonStatus();

			if (FaxCommStateList != null && FaxCommStateList.Count > 0)
			{
				foreach (CDtFaxCommInfo commInfo in FaxCommStateList)
				{
					// A zero duration makes each destination's completion equal to the job's
					// completion time.
					commInfo.CommState = DtFaxCommState.Unkown;
					CDtFaxCommTime tSpendTime = new CDtFaxCommTime();
					tSpendTime.StartTime = JobCompleteTime;
					tSpendTime.Time = TimeSpan.Zero;
					commInfo.CommTime = tSpendTime;

				}
			}
		}

		/// <summary>
		/// set state of job : no results
		/// </summary>
		public override void SetNoResultStatus()
		{
			// The order is the same as in SetUnknwonStatus: the base sets JobCompleteTime before
			// the destinations read it.
			base.SetNoResultStatus();

			if (FaxCommStateList != null && FaxCommStateList.Count > 0)
			{
				foreach (CDtFaxCommInfo commInfo in FaxCommStateList)
				{
					commInfo.CommState = DtFaxCommState.NoResult;
					CDtFaxCommTime tSpendTime = new CDtFaxCommTime();
					tSpendTime.StartTime = JobCompleteTime;
					tSpendTime.Time = TimeSpan.Zero;
					commInfo.CommTime = tSpendTime;
				}
			}
		}

		/// <summary>
		/// copy information
		/// </summary>
		public override void Copy(CDtJobInfoBase i_jobInfo)
		{
			// Data flows from this object into i_jobInfo. The fax fields are copied only when the
			// target is a CDtFaxSendJobInfo. Other targets get the base fields only.
			base.Copy(i_jobInfo);

			CDtFaxSendJobInfo copy = i_jobInfo as CDtFaxSendJobInfo;
			if (copy != null)
			{
				copy.LibraryPath = LibraryPath;
				copy.FileName = FileName;
				copy.JHDID = JHDID;
				copy.JHDDate = JHDDate;
				// Each destination is copied into a new entry, so later status changes on one
				// record leave the other's list alone. If this list is null or empty, the target
				// keeps whatever list it had.
				if(FaxCommStateList != null && FaxCommStateList.Count > 0)
				{
					IList<CDtFaxCommInfo> orderCopy = new List<CDtFaxCommInfo>();
					foreach (CDtFaxCommInfo org in FaxCommStateList)
					{
						CDtFaxCommInfo tmp = new CDtFaxCommInfo();
						org.Copy(tmp);
						orderCopy.Add(tmp);
					}
					copy.SetFaxCommStateList(orderCopy);
				}
			}
		}

		/// <summary>
		/// Conversion character string
		/// </summary>
		/// <returns>character string showing oneself</returns>
		public override string ToFullString()
		{
			return base.ToFullString() + string.Format(CultureInfo.InvariantCulture,
				", FileName=[{0}], JHDID=[{1}], JHDDate=[{2}]",
				FileName,
				JHDID,
				JHDDate);
		}

		/// <summary>
		/// Conversion character string(hashcode)
		/// </summary>
		/// <returns>character string showing oneself</returns>
		public override string ToHashString()
		{
			// Only FileName is replaced by its hash code. JHDID and JHDDate are written as in
			// ToFullString.
			return base.ToHashString() + string.Format(CultureInfo.InvariantCulture,
				", FileName=[{0}], JHDID=[{1}], JHDDate=[{2}]",
				((FileName == null) ? "null" : FileName.GetHashCode().ToString(CultureInfo.InvariantCulture)),
                JHDID,
				JHDDate);
		}

		/// <summary>
		/// Log each communication information of the list
		/// </summary>
		/// <param name="i_commInfoList">communication information list</param>
		public static void LogCommentCommStateList(IList<CDtFaxCommInfo> i_commInfoList)
		{
			// A null or empty list logs nothing. Otherwise there is one log comment per
			// destination, in list order.
			if (i_commInfoList != null && i_commInfoList.Count > 0)
			{
				foreach (CDtFaxCommInfo commInfo in i_commInfoList)
				{
                    CDtTracerConstants.Logger.LogComment(
						2,
						commInfo.ToString()
						);
				}
			}
		}
	}
}
