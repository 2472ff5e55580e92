using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Resources;
using Selnevel.iW.Common.Library.Log;
using System.Text;

namespace Selnevel.elroVo.DMS
{
	/// <summary>
	/// Specifies constants to indicate reason why Disconnect method called,.
	/// </summary>
	public enum DtDisconnectReason
	{
		/// <summary>
		/// Default value. This constant is not used actually.
		/// </summary>
		None = 0,

		/// <summary>
		/// When the user closed the working window of Client application and IIDMS Client.
		/// </summary>
		UserClosing = 1,

		/// <summary>
		/// When the user closed the browser or IIDMS Client.
		/// </summary>
		BrowserShutdown = 2,

		/// <summary>
		/// When the mode has been changed from administration mode to working mode,
		/// or advanced mode to simple mode,
		/// or some condition to some other condition.
		/// </summary>
		BrowserExitCall = 3,

		/// <summary>
		/// When administrator deleted Client.
		/// </summary>
		ForceDelete = 4,

		/// <summary>
		/// When a library registration dialog closed the connection it opened to test the settings.
		/// </summary>
		TestConnect = 5,

		/// <summary>
		/// When the connection is closed to open it again with a new access token: the cached
		/// accounts are dropped even if the connection was not open.
		/// </summary>
		AccessTokenOpen = 6,

		/// <summary>
		/// When an automatic job (hot folder) ends its session: only the working window is closed,
		/// the application itself stays open.
		/// </summary>
		AccessExpire = 7,

		/// <summary>
		/// When the connection could not be opened and what was opened of it is closed again.
		/// </summary>
		CanNotConnect = 8,

		/// <summary>
		/// When the browser connected a library that a working window of the editor process also holds:
		/// the editor process closes its own connection to that library.
		/// </summary>
		SetupDialog = 9,

		/// <summary>
		/// When a library dialog ended abnormally and closes the connection of the library it added, before deleting it.
		/// </summary>
		AbEnd = 10,
	};

	/// <summary>
	/// Interface of IDtConnectionManager.
	/// This interface has same members as ConnectionManagerClass of Therefore.
	/// </summary>
	[CLSCompliant(false)]
	public interface IDtConnectionManager
	{
		/// <summary>
		/// A value indicating whether to allow a connection.
		/// </summary>
		bool CanConnect { get; }

		/// <summary>
		/// A value indicating whether to allow a disconnect.
		/// </summary>
		bool CanDisconnect { get; }

		/// <summary>
		/// A value indicating whether connected.
		/// </summary>
		bool Connected { get; }

		/// <summary>
		/// Get protocol handler.
		/// </summary>
		[CLSCompliant(false)]	// InteroperabilityBestPractice Rule
		IDtProtocolHandler ProtocolHandler { get; }

		/// <summary>
		/// Connect
		/// </summary>
		/// <param name="i_ownerWindow">Owner window handle.</param>
		/// <returns>A value indicating whether connected.</returns>
		bool Connect(object i_ownerWindow);

		/// <summary>
		/// Connect
		/// </summary>
		/// <param name="i_ownerWindow">Owner window handle.</param>
        /// <param name="i_silent">login silently</param>
		/// <returns>A value indicating whether connected.</returns>
		bool Connect(object i_ownerWindow, bool i_silent);

		/// <summary>
		/// Try connect
		/// </summary>
		/// <param name="i_ownerWindow">Owner window handle.</param>
		/// <returns>A value indicating whether connected.</returns>
		bool TryConnect(object i_ownerWindow);

		/// <summary>
		/// Connect
		/// </summary>
		/// <param name="i_ownerWindow">Owner window handle.</param>
		/// <returns>A value indicating whether connected.</returns>
		bool ConnectAs(object i_ownerWindow);

		/// <summary>
		/// Disconnect
		/// </summary>
		/// <param name="i_reason">Reason why this method called.</param>
		/// <returns>A value indicating whether disconnected.</returns>
		bool Disconnect(DtDisconnectReason i_reason);

        /// <summary>
        /// connect back
        /// </summary>
        /// <param name="i_ownerWindow">Owner window handle.</param>
        /// <returns></returns>
        string ConnectBack(object i_ownerWindow);

		/// <summary>
		/// Connect With Therefore Dialog
		/// </summary>
		/// <param name="i_ownerWindow">Owner window handle.</param>
		/// <returns></returns>
		bool ConnectWithThereforeDialog(object i_ownerWindow);
	}

	/// <summary>
	/// Provides a number of static utility methods, manager log outputs of ConnectionManager.
	/// </summary>
	public static class CDtConnectorLogging
	{
		/// <summary>
		/// Same logger name as the factory and the adapter, so all entries go to one shared log.
		/// </summary>
		private static Selnevel.iW.Common.Library.Log.CIwLogger s_logger =
			Selnevel.iW.Common.Library.Log.CIwLogManager.GetLogger("IIDMS.CON");

		// define method logging type
		/// <summary>
		/// logging method start
		/// </summary>
		public const int LOG_FUNCTION_START = 1;

		/// <summary>
		/// logging method end
		/// </summary>
		public const int LOG_FUNCTION_END = 2;

		private const int LOG_LOCAL_FUNCTION_START = 3;

		private const int LOG_LOCAL_FUNCTION_END = 4;

		/// <summary>
		/// IIDMS.CON - logging all functions and exceptions
		/// </summary>
		public const int LOG_LEVEL_IIDMS = 1;

		/// <summary>
		/// IIDMS.CON - logging method call only
		/// </summary>
		public const int LOG_LEVEL_IIDMS_METHODCALL = 2;

		/// <summary>
		/// Logging error with exception.
		/// </summary>
		/// <param name="i_header">Exception log message header string.</param>
		/// <param name="i_exception">Exception class.</param>
		/// <param name="i_layer">Number of log layer. For top level is zero.</param>
		internal static void WriteExceptionLog(string i_header, System.Exception i_exception, int i_layer)
		{
			WriteExceptionLog(s_logger, i_header, i_exception, i_layer);
		}

		/// <summary>
		/// Logs a failed adapter call in three parts: a header naming the adapter type, one line
		/// per argument, then the exception chain. All parts share one time-of-day id, so they can
		/// be matched to the call's start and end entries.
		/// </summary>
		internal static void WriteLog(System.Exception i_exception, string i_adapterType, MethodBase i_methodBase, params object[] i_param)
		{
			// IO and null-reference errors while logging are swallowed, so logging never replaces
			// the caller's exception. Other exception types still propagate.
			try
			{
				string methodName = i_adapterType;

				ParameterInfo[] infos = i_methodBase.GetParameters();

				DateTime now = DateTime.Now;
				// Hour, minute, second and millisecond are joined without padding, so ids can
				// repeat. For example 1:23:04.005 and 12:03:04.005 both give "12345".
				string dateId = new StringBuilder().Append(now.Hour).Append(now.Minute).Append(now.Second).Append(now.Millisecond).ToString();

				logComment(dateId + " -Exc", new StringBuilder().Append("At ").Append(methodName).ToString(), 2);

				logArgument(dateId, infos, i_param);

				// write the message
				if (null != i_exception)
				{
					WriteExceptionLog(dateId + " -Exc", i_exception, 0);
				}
				else
				{
					// A null exception still leaves the header and argument lines in the log,
					// followed by this note.
					logComment("Exception:null", "The exception was specified.However,it was null.", 2);
				}
			}
			catch (IOException)
			{
				// ignore.
			}
			catch (NullReferenceException)
			{
				// ignore.
			}
		}

		internal static void WriteLog(int i_logType, MethodBase i_methodBase, params object[] i_param)
		{
			try
			{
				ParameterInfo[] infos = i_methodBase.GetParameters();

				DateTime now = DateTime.Now;
				string dateId = new StringBuilder().Append(now.Hour).Append(now.Minute).Append(now.Second).Append(now.Millisecond).ToString();

				// Any log type other than the start and end constants writes nothing.
				if (LOG_FUNCTION_START == i_logType)
				{
					s_logger.LogFunctionStart(i_methodBase.Name, dateId + " -Req");
					// Arguments are logged only at start. The end entry carries just the id.
					logArgument(dateId, infos, i_param);
				}
				else if (LOG_FUNCTION_END == i_logType)
				{
					s_logger.LogFunctionEnd(i_methodBase.Name, dateId + " -Req");
				}
			}
			catch (IOException)
			{
				// ignore.
			}
			catch (NullReferenceException)
			{
				// ignore.
			}
		}

		#region private member function

		private static void SettingValue(object value, StringBuilder stb)
		{
			if (null == value)
			{
				stb.Append("null");
				return;
			}

			stb.Append(value.ToString());
		}

		/// <summary>
		/// Values are paired with parameters by position, so args must not outnumber the method's
		/// parameters.
		/// </summary>
		private static void logArgument(string dateId, ParameterInfo[] infos, params object[] args)
		{
			if (args != null)
			{
				for (int i = 0; i < args.Length; i++)
				{
					StringBuilder stb;
					stb = new StringBuilder();
					stb.Append("Arg[").Append(i).Append("]");
					stb.Append(" = (").Append(infos[i].ParameterType.Name).Append(" ").Append(infos[i].Name).Append("):[");
					SettingValue(args[i], stb);
					stb.Append("]");

					// Each argument is written as a function-start entry named "<id>-Arg".
					s_logger.LogFunctionStart(dateId + "-Arg", stb.ToString());
				}
			}
		}

		/// <summary>
		/// Splits a comment into chunks of 420 characters, each tagged with the header and a chunk
		/// number. A 900-character comment gives chunks 0 and 1 of 420 and chunk 2 of 60. An empty
		/// comment writes nothing.
		/// </summary>
		private static void logComment(string i_header, string i_comment, uint level)
		{
			int maximum = 420;
			int length = i_comment.Length;
			int calc = 0;
			int chunkNumber = 0;

			while (calc < length)
			{
				if (length - calc <= maximum)
				{
					s_logger.LogComment(level, new StringBuilder().Append(i_header).Append(chunkNumber).Append(" : ").Append(i_comment.Substring(calc)).ToString());
					break;
				}
				else
				{
					s_logger.LogComment(level, new StringBuilder().Append(i_header).Append(chunkNumber).Append(" : ").Append(i_comment.Substring(calc, maximum)).ToString());
					calc += maximum;
					chunkNumber++;
				}
			}
		}

		#endregion

		/// <summary>
		/// Logging error with exception such as a file or resource not found.
		/// </summary>
		/// <param name="i_logger">Iw logger object which is in ConnectionManager.</param>
		/// <param name="i_header">Exception log message header string.</param>
		/// <param name="i_exception">Exception class.</param>
		/// <param name="i_layer">Number of log layer. For top level is zero.</param>
		internal static void WriteExceptionLog(CIwLogger i_logger, string i_header, System.Exception i_exception, int i_layer)
		{
			// The depth is added in brackets, so "H[0]" marks the top exception and "H[1]" its
			// first inner cause. Each recursive call raises it by one, and the recursion ends at
			// the first exception without an inner cause.
			string nowHeader = new StringBuilder(i_header).Append("[").Append(i_layer).Append("]").ToString();

			try
			{
				i_logger.LogError(new StringBuilder().Append(nowHeader).Append("=====").Append(i_exception.GetType().ToString()).Append("====").ToString());
				i_logger.LogError(new StringBuilder().Append(nowHeader).Append("MESS:").Append(i_exception.Message).ToString());
				i_logger.LogError(new StringBuilder().Append(nowHeader).Append("SORC:").Append(i_exception.Source).ToString());

				// The native error code is logged only for Win32Exception and its subtypes.
				Win32Exception win32Ex = i_exception as Win32Exception;
				if (win32Ex != null)
				{
					i_logger.LogError(new StringBuilder().Append(nowHeader).Append("NativeErrorCode:").Append(win32Ex.NativeErrorCode).ToString());
				}

				// Runs after the summary lines, so type, message and source come before the
				// logger's full exception output.
				i_logger.LogErrorException(i_exception);

				if (null != i_exception.InnerException)
				{
					// If there is an inner exception, it is recursively output through this method. 
					WriteExceptionLog(i_logger, i_header, i_exception.InnerException, ++i_layer);
				}
			}
			catch (IOException)
			{
				// ignore.
			}
			catch (NullReferenceException)
			{
				// ignore.
			}
		}
	}
}
