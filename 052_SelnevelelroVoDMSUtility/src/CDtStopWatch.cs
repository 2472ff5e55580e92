using System;
using System.Diagnostics;
using Selnevel.iW.Common.Library.Log;
using System.Globalization;
using System.Text;
namespace Selnevel.elroVo.DMS.Utility
{
	/// <summary>
	/// You can measure the time it takes to end the scope.
	/// </summary>
	public class CDtStopWatch : IDisposable
	{
		/// <summary>
		/// begin measurement.
		/// </summary>
		/// <param name="name">The name which is uses when record.</param>
		/// <param name="logger">log manager to use.</param>
		/// <returns>stop watch.</returns>
		public static CDtStopWatch StopWatch( string name, CIwLogger logger )
		{
			// Timing starts as soon as this returns. Wrap the result in a using block so that
			// Dispose logs the time the scope took.
			return new CDtStopWatch( new CDtTimeNotifier( name, logger ) );
		}
		
		/// <summary>
		/// begin measurement.
		/// </summary>
		/// <param name="notifyTime">recorder.</param>
		/// <returns>stop watch.</returns>
		public static CDtStopWatch StopWatch( CDtTimeNotifier notifyTime )
		{
			return new CDtStopWatch( notifyTime );
		}

		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="notifyTime">recorder.</param>
		public CDtStopWatch( CDtTimeNotifier notifyTime )
		{
			m_notifyTime = notifyTime;
			m_sw = new Stopwatch();
			// The clock starts in the constructor, not on first use.
			m_sw.Start();
		}


		#region IDisposable member

		/// <summary>
		/// resource release is performed normally.
		/// </summary>
		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		/// <summary>
		/// resource release.
		/// </summary>
		/// <param name="disposing">true: explicit release.</param>
		protected virtual void Dispose( bool disposing )
		{
			// The time is reported only by an explicit Dispose. A second Dispose reports the same
			// elapsed time again.
			if ( disposing )
			{
				// Managed resource release
				m_sw.Stop();
				TimeSpan ts = m_sw.Elapsed;
				// 1 h 2 min 3.045 s gives 3723 seconds, formatted as "3723.045(s)". The seconds
				// are padded to at least four digits.
				int totalseconds = ts.Hours * 60 * 60 + ts.Minutes * 60 + ts.Seconds;
				string time = new StringBuilder().Append( totalseconds.ToString( "0000", CultureInfo.CurrentCulture ) ).Append( "." ).Append( ts.Milliseconds.ToString( "000", CultureInfo.CurrentCulture ) ).Append( "(s)" ).ToString();
				m_notifyTime.Time = time;
				m_notifyTime.Notify();

			}
		}
		#endregion


		/// <summary>
		/// recorder.
		/// </summary>
		private CDtTimeNotifier m_notifyTime;

		/// <summary>
		/// stop watch.
		/// </summary>
		private Stopwatch m_sw;
	}


	/// <summary>
	/// recorder for measurement time.
	/// </summary>
	public class CDtTimeNotifier
	{
		/// <summary>
		/// Log level of the time record.
		/// </summary>
		private const uint LOGLEVEL_TIME = 2u;
		
		/// <summary>
		/// Constructor.
		/// </summary>
		protected CDtTimeNotifier()
		{
		}
		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="name">log title.</param>
		/// <param name="logger">log manager to use.</param>
		public CDtTimeNotifier( string name, CIwLogger logger )
		{
			m_logger = logger;
			m_name = name;
		}


		#region attribute

		/// <summary>
		/// stop watch.
		/// </summary>
		public string Time { set; get; }
		#endregion

		/// <summary>
		/// Record a log.
		/// </summary>
		public virtual void Notify()
		{
			// An instance built with the protected constructor has no logger, so a subclass using
			// it has to override Notify.
			m_logger.LogComment( LOGLEVEL_TIME, "{0} Time: {1}", m_name, Time );
		}

		/// <summary>
		/// Log manager.
		/// </summary>
		private CIwLogger m_logger;

		/// <summary>
		/// log title.
		/// </summary>
		private string m_name;
	}
}
