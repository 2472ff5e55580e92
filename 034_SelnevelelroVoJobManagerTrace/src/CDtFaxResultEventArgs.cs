// FaxResultEventArgs.cs

using System;
using System.Collections.Generic;
using System.Globalization;

namespace Selnevel.elroVo.JobManager.Trace
{
	/// <summary>
	/// JobData of Fax result event 
	/// </summary>
	public class CDtFaxResultEventArgs : EventArgs
	{
		#region public member

		/// <summary>
		/// Monitor type
		/// </summary>
		public DtMonitorType EventType { get; set; }

		/// <summary>
		/// Fax destination name
		/// </summary>
		public string FaxName { get; set; }

		/// <summary>
		/// Job handle
		/// </summary>
		[CLSCompliant(false)]
		public UInt32 JobHandle { get; set; }

		/// <summary>
		/// Job ID
		/// </summary>
		[CLSCompliant(false)]
		public UInt32 JobIDNumberOnClient { get; set; }

		#endregion// public member

		#region private member

		/// <summary>
		/// Is the job result imperfect
		/// </summary>
		private bool m_isImperfect = false;
		/// <summary>
		/// Is the job result imperfect
		/// </summary>
		public bool IsImperfect
		{
			get
			{
				return m_isImperfect;
			}
			set
			{
				m_isImperfect = value;
			}
		}

		/// <summary>
		/// Communication information list
		/// </summary>
		private IList<CDtFaxCommInfo> m_commInfoList = null;
		/// <summary>
		/// Communication information list
		/// </summary>
		public IList<CDtFaxCommInfo> CommInfoList
		{
			get
			{
				return m_commInfoList;
			}
		}

		/// <summary>
		/// Set communication information
		/// </summary>
		/// <param name="i_commInfo">Communication information</param>
		public void SetCommInfo(IList<CDtFaxCommInfo> i_commInfo)
		{
			// The list is kept by reference, so later changes the caller makes to it show through
			// here.
			m_commInfoList = i_commInfo;
		}

		/// <summary>
		/// Acquire job reception time
		/// </summary>
		/// <returns>job reception time</returns>
		public DateTime RecieveTime()
		{
			// Returns default(DateTime), 0001-01-01 00:00:00, when the list is null or empty or
			// when no entry has a CommTime.
			DateTime startTime = new DateTime();

			if (m_commInfoList != null && m_commInfoList.Count > 0)
			{
				// Entries are scanned in list order and each match overwrites startTime, so the
				// result is the RecieveTime of the last entry that has a CommTime.
				foreach (CDtFaxCommInfo commInfo in m_commInfoList)
				{
					if (commInfo.CommTime != null)
					{
						startTime = commInfo.RecieveTime;
					}
				}
			}
			return startTime;
		}

		/// <summary>
		/// Acquire job completion time
		/// </summary>
		/// <returns>job completion time</returns>
		public DateTime CompletionTime()
		{
			// Completion is the latest StartTime + Time over all entries. For example, 10:00 with
			// 5 minutes and 09:58 with 10 minutes give 10:08. With no usable entry it stays at
			// default(DateTime).
			DateTime comptTime = new DateTime();

			if (m_commInfoList != null && m_commInfoList.Count > 0)
			{
				foreach (CDtFaxCommInfo commInfo in m_commInfoList)
				{
					if (commInfo.CommTime != null)
					{
						DateTime resultTime = commInfo.CommTime.StartTime.Add(commInfo.CommTime.Time);
						if (comptTime < resultTime)
						{
							comptTime = resultTime;
						}
					}
				}
			}
			return comptTime;
		}

		#endregion// private member

		#region method

		/// <summary>
		/// conversion character string
		/// </summary>
		/// <returns>character string showing oneself</returns>
		public override string ToString()
		{
			// JobIDNumberOnClient is written as 8 hex digits, so 255 becomes 0x000000ff. The two
			// times use the current culture's format.
			return string.Format(CultureInfo.InvariantCulture,
				"EventType=[{0}], FaxName=[{1}], JobHandle=[{2}], JobIDNumberOnClient=[{3}], RecieveTime=[{4}], CompletionTime=[{5}], IsImperfect=[{6}]",
				EventType.ToString()
				,FaxName
				,JobHandle.ToString(CultureInfo.InvariantCulture)
				,"0x" + JobIDNumberOnClient.ToString("x8", CultureInfo.InvariantCulture)
				,RecieveTime().ToString()
				,CompletionTime().ToString()
				,IsImperfect.ToString()
			);
		}

		#endregion// method
	}
}
