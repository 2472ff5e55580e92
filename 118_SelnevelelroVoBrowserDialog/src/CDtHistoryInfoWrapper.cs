/*
 * Exposes the fields of one CDtHistoryInfo as bindable properties that read and write straight
 * through to the wrapped object, so edits made through the wrapper change that object. It adds
 * CreatedForCulture, a display string for the creation time. The constructor replaces a null
 * argument with a new empty CDtHistoryInfo, so the pass-through accessors always have an object to
 * use.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Threading;
using System.Windows;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.Dialog
{
	[CLSCompliant(false)]
	public class CDtHistoryInfoWrapper
	{
		/// <summary>
		/// Always set by the constructor and never reassigned, so it is never null after
		/// construction.
		/// </summary>
		private CDtHistoryInfo m_historyInfo;

		[CLSCompliant(false)]
		public CDtHistoryInfo HistoryInfo
		{
			get
			{
				return this.m_historyInfo;
			}
		}

		public string CreatedForCulture
		{
			get
			{
				// The value is passed through RoundDateTimeMillisecond, then converted to local
				// time and formatted in the current thread culture. ToLocalTime treats a value of
				// unspecified kind as UTC.
				DateTime created = CDtBrowserConvertUtility.RoundDateTimeMillisecond(this.Created);
				created = created.ToLocalTime();
				return created.ToString(Thread.CurrentThread.CurrentCulture);
			}
		}

		public DateTime Created
		{
			get
			{
				return this.m_historyInfo.Created;
			}
			set
			{
				this.m_historyInfo.Created = value;
			}
		}

		public string Editor
		{
			get
			{
				return this.m_historyInfo.Editor;
			}
			set
			{
				this.m_historyInfo.Editor = value;
			}
		}

		public long FileSize
		{
			get
			{
				return this.m_historyInfo.FileSize;
			}
			set
			{
				this.m_historyInfo.FileSize = value;
			}
		}

		public string CheckinComment
		{
			get
			{
				return this.m_historyInfo.CheckinComment;
			}
			set
			{
				this.m_historyInfo.CheckinComment = value;
			}
		}

		public string VersionLocation
		{
			get
			{
				return this.m_historyInfo.VersionLocation;
			}
			set
			{
				this.m_historyInfo.VersionLocation = value;
			}
		}

		public string Version
		{
			get
			{
				return this.m_historyInfo.Version;
			}
			set
			{
				this.m_historyInfo.Version = value;
			}
		}

		[CLSCompliant(false)]
		public CDtHistoryInfoWrapper(CDtHistoryInfo i_historyInfo)
		{
			try
			{
				// The start and end log calls sit in try/finally, so the end entry is written even
				// if the body throws.
				CDtDefines.Logger.LogFunctionStart(string.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name), null, null);
				// A null argument is replaced by a new default record instead of being rejected.
				if (i_historyInfo == null)
				{
					i_historyInfo = new CDtHistoryInfo();
				}
				this.m_historyInfo = i_historyInfo;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(string.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name), null, null);
			}
		}
	}
}
