using Selnevel.iW.Common.Library.Log;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Selnevel.elroVo.DMS.Logging
{
	/// <summary>This class defines logging for elroVo.</summary>
	internal class CDtLogging
	{
		private const uint OPERATION_COMMENTLOG_LEVEL = 0x00000020; //// elroVo operation report log.
		private const uint NORMAL_COMMENTLOG_LEVEL = 0x00000002; //// elroVo normal log;

		/// <summary>An instance of logger.</summary>
		private static CIwLogger s_logger;

		/// <summary>Initializes a new instance of the <see cref="CDtLogging"/> class.</summary>
		[SuppressMessage(
			"Microsoft.Performance",
			"CA1810:InitializeReferenceTypeStaticFieldsInline",
			Justification = "Ensure no any excetpion will be thrown.")]
		private CDtLogging()
		{
		}

		/// <summary>Gets the iW Logger.</summary>
		private static CIwLogger logger
		{
			get
			{
				// The lock ensures that only one logger is fetched, even when several threads make
				// their first call at once.
				lock (s_sync)
				{
					if (s_logger == null)
					{
						s_logger = CIwLogManager.GetLogger("Selnevel.elroVo.DMS");
					}
				}

				return s_logger;
			}
		}

		//// elroVo logging API.
		/// <summary>Logs the function start.</summary>
		/// <param name="i_methodName">Name of the method.</param>
		/// <param name="i_format">Format.</param>
		/// <param name="i_args">Arguments.</param>
		public static void LogFunctionStart(
			string i_methodName,
			string i_format = null,
			params object[] i_args)
		{
			logger.LogFunctionStart(i_methodName, i_format, i_args);
		}

		/// <summary>Logs the function end.</summary>
		/// <param name="i_methodName">Name of the method.</param>
		/// <param name="i_format">Format.</param>
		/// <param name="i_args">Arguments.</param>
		public static void LogFunctionEnd(
			string i_methodName,
			string i_format = null,
			params object[] i_args)
		{
			logger.LogFunctionEnd(i_methodName, i_format, i_args);
		}

		/// <summary>Logs the comment.</summary>
		/// <param name="i_format">Format.</param>
		/// <param name="i_args">Arguments.</param>
		public static void LogComment(string i_format, params object[] i_args)
		{
			logger.LogComment(
				NORMAL_COMMENTLOG_LEVEL,
				i_format,
				i_args);
		}

		/// <summary>Logs the operation comment.</summary>
		/// <param name="i_format">Format.</param>
		/// <param name="i_args">Arguments.</param>
		public static void LogOperationComment(string i_format, params object[] i_args)
		{
			logger.LogComment(
				OPERATION_COMMENTLOG_LEVEL,
				i_format,
				i_args);
		}

		/// <summary>Logs the error comment.</summary>
		/// <param name="i_classType">Type of the class.</param>
		/// <param name="i_message">Message.</param>
		/// <param name="i_sequenceNumber">Sequence number.</param>
		/// <returns>Error ID.</returns>
		public static uint LogErrorComment(
			Type i_classType,
			string i_message,
			uint i_sequenceNumber)
		{
			var iseqno = i_sequenceNumber;
			// Sequence numbers above 0xff become 0 so that they fit in the low byte of the error
			// id.
			if (iseqno > 0xff)
			{
				iseqno = 0;
			}

			var error_id = GetErrorId(i_classType);
			// Example: with no CDtClassIdAttribute the class part is uint.MaxValue, so the result
			// is 0xffffffff for any sequence. The sequence can be read back only if the low byte
			// of the class ErrorId is zero.
			error_id |= iseqno;

			// Logged at level 1, with the id written as eight hex digits.
			logger.LogComment(1u, "SP AccessInfo Plugin Error ID:0x{0:x8}, Message:{1}", error_id, i_message);

			return error_id;
		}

		/// <summary>Get an instance value of CDtClassId attribute</summary>
		/// <param name="i_classType">The i_class type.</param><exception cref="System.ArgumentNullException">if the i_classType parameter is null.</exception>
		/// <returns>Error ID.</returns>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
		private static uint GetErrorId(Type i_classType)
		{
			var defaultErrorId = uint.MaxValue;
			// The first CDtClassIdAttribute found wins. This overload also searches base classes,
			// and a null type throws ArgumentNullException.
			var attributes = 
				Attribute.GetCustomAttributes(
					i_classType,
					typeof(CDtClassIdAttribute));
			foreach (var v in attributes)
			{
				var attr = v as CDtClassIdAttribute;
				if (attr != null)
				{
					return attr.ErrorId;
				}
			}

			return defaultErrorId;
		}

		/// <summary>Logs the error exception.</summary>
		/// <param name="i_ex">The i_ex.</param>
		public static void LogErrorException(System.Exception i_ex)
		{
			logger.LogErrorException(i_ex);
		}

		#region Fields

		/// <summary>
		/// Set during type initialization, before the logger property can lock on it.
		/// </summary>
		private static object s_sync = new object();

		#endregion
	}
}
