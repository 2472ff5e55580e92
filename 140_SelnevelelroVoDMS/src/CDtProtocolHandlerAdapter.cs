/*
 * Wraps one plugin object behind the IDtProtocolHandler and IDtSearch interfaces and routes every
 * call to it, with logging around each call. The constructor casts the plugin once to each
 * versioned plugin interface and keeps each result in its own field, which is null where the
 * plugin lacks that interface. Later calls pick the newest non-null field and fall back to the
 * base interface, or do nothing and return a default. Most wrappers write a start entry and an
 * argument comment, call the plugin, log and rethrow any exception, and write an end entry in
 * finally. Data returned by the plugin goes through the Trim methods of its types before it
 * reaches the caller, and all entries go to one static logger shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.DMS.Utility;

/// <summary>
/// Digital Asset Management Service
/// </summary>
namespace Selnevel.elroVo.DMS
{
	/// <summary>
	/// The Class provides IDtProtocolHandler interface and IDtSearch interface.
	/// It returns IDtProtocolHandler or IDtSearch object of the plugin one which this interface gets.
	/// They catch the error exception in each method regardless of the existence of the interface implementation in the plugin.
	/// plugin version can be found by the ProtocolHandler field.
	/// 
	/// ----history----
	/// Ver.3.1
	/// .Supplied the plugin with the method that handles the dialog box modal and the ownership.
	/// .Supplied with log output function
	/// </summary>
	public class CDtProtocolHandlerAdapter : IDtProtocolHandler, IDtSearch
	{
		#region Private Member

		/// <summary>
		/// Base plugin interface. Every call that has no version check goes through it. It stays
		/// null when the constructor gets a null plugin or a plugin that does not implement it.
		/// </summary>
		private IDtProtocolHandlerDMS m_view;
		/// <summary>
		/// Versioned views of the same plugin object. Each is set only if the constructor's version
		/// case assigns it and the plugin implements that interface. Methods test these fields for
		/// null to choose which plugin call to make.
		/// </summary>
		private IDtProtocolHandlerDMSV310 m_viewV310;
		private IDtProtocolHandlerDMSV320 m_viewV320;
		/// <summary>
		/// Assigned only for the version strings 3.3, 4.0 and 4.1, and read only through View330.
		/// </summary>
		private IDtProtocolHandlerDMSV330 m_viewV330;
		private IDtProtocolHandlerDMSV340 m_viewV340;
		private IDtProtocolHandlerDMSV400 m_viewV400;
		private IDtProtocolHandlerDMSV410 m_viewV410;
		private IDtProtocolHandlerDMSV420 m_viewV420;
		/// <summary>
		/// The methods in the Therefore region read this field. When it is null, most of them
		/// return null, an empty string or nothing.
		/// </summary>
		private IDtProtocolHandlerDMSTherefore m_viewT4;	// For T4

		/// <summary>
		/// Kept exactly as passed to the constructor. Every exception header shows it as
		/// Name(Version).
		/// </summary>
		private string m_addInFullName;		// For log
		private string m_addInVersion;		// For log
		
		/// <summary>
		/// Static, so all adapter instances write through one logger under one category.
		/// </summary>
		private static CIwLogger s_logger = CIwLogManager.GetLogger("Selnevel.elroVo.DMS");

		#endregion

		#region Constant
		// Keep the same value as the constant of the CIwLogger class.
		private const int LOG_FUNCTION_START	= 1;
		private const int LOG_FUNCTION_END		= 2;
		private const int LOG_LOCAL_FUNCTION_START	= 3;
		private const int LOG_LOCAL_FUNCTION_END	= 4;
		private const int LOG_COMMENT				= 5;

		/// <summary>
		/// Level used for argument and exception comments. Because it is a constant, it converts
		/// implicitly to the uint level that logComment and logCommentArgument take.
		/// </summary>
		private const int LOG_LEVEL_IIDMS_METHODCALL = 2;

		#endregion

		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="i_view">View interface</param>
		/// <param name="i_addInFullName">ProtocolHandlerType attribute value</param>
		/// <param name="i_addInVersion">ProtocolHandlerVersion attribute value</param>
		public CDtProtocolHandlerAdapter( object i_view, string i_addInFullName, string i_addInVersion )
		{
			// The start entry is written before the casts, and the end entry is written in
			// finally, so every construction leaves a matched pair in the log.
			s_logger.LogLocalFunctionStart(CIwLogger.GetMethodName(), null);

			try
			{
				// A null plugin leaves every interface field null, but the two names below are
				// still stored.
				if ( i_view != null )
				{
					// The version string decides which fields get assigned. An 'as' cast yields
					// null when the plugin does not implement that interface, so assigning a field
					// never throws.
					switch ( i_addInVersion )
					{
						// 3.0, 3.1, 3.2 and 3.4 fill every field except m_viewV330, so View330
						// stays null for these versions even if the plugin implements that
						// interface.
						case "3.0":
						case "3.1":
						case "3.2":
						case "3.4":
							m_view = i_view as IDtProtocolHandlerDMS;
							m_viewV310 = i_view as IDtProtocolHandlerDMSV310;
							m_viewV320 = i_view as IDtProtocolHandlerDMSV320;
							m_viewV340 = i_view as IDtProtocolHandlerDMSV340;
							m_viewV400 = i_view as IDtProtocolHandlerDMSV400;
							m_viewV410 = i_view as IDtProtocolHandlerDMSV410;
							m_viewV420 = i_view as IDtProtocolHandlerDMSV420;
							m_viewT4 = i_view as IDtProtocolHandlerDMSTherefore;
							break;
						// 3.3 is the first case here that also fills m_viewV330, giving all nine
						// fields.
						case "3.3":
							m_view = i_view as IDtProtocolHandlerDMS;
							m_viewV310 = i_view as IDtProtocolHandlerDMSV310;
							m_viewV320 = i_view as IDtProtocolHandlerDMSV320;
							m_viewV330 = i_view as IDtProtocolHandlerDMSV330;
							m_viewV340 = i_view as IDtProtocolHandlerDMSV340;
							m_viewV400 = i_view as IDtProtocolHandlerDMSV400;
							m_viewV410 = i_view as IDtProtocolHandlerDMSV410;
							m_viewV420 = i_view as IDtProtocolHandlerDMSV420;
							m_viewT4 = i_view as IDtProtocolHandlerDMSTherefore;
							break;
						// 4.0 and the 4.1 case below fill the same nine fields as 3.3.
						case "4.0":
							m_view = i_view as IDtProtocolHandlerDMS;
							m_viewV310 = i_view as IDtProtocolHandlerDMSV310;
							m_viewV320 = i_view as IDtProtocolHandlerDMSV320;
							m_viewV330 = i_view as IDtProtocolHandlerDMSV330;
							m_viewV340 = i_view as IDtProtocolHandlerDMSV340;
							m_viewV400 = i_view as IDtProtocolHandlerDMSV400;
							m_viewV410 = i_view as IDtProtocolHandlerDMSV410;
							m_viewV420 = i_view as IDtProtocolHandlerDMSV420;
							m_viewT4 = i_view as IDtProtocolHandlerDMSTherefore;
							break;
						case "4.1":
							m_view = i_view as IDtProtocolHandlerDMS;
							m_viewV310 = i_view as IDtProtocolHandlerDMSV310;
							m_viewV320 = i_view as IDtProtocolHandlerDMSV320;
							m_viewV330 = i_view as IDtProtocolHandlerDMSV330;
							m_viewV340 = i_view as IDtProtocolHandlerDMSV340;
							m_viewV400 = i_view as IDtProtocolHandlerDMSV400;
							m_viewV410 = i_view as IDtProtocolHandlerDMSV410;
							m_viewV420 = i_view as IDtProtocolHandlerDMSV420;
							m_viewT4 = i_view as IDtProtocolHandlerDMSTherefore;
							break;
						// Any other string gets only the base interface, including null or a later
						// number such as 4.2. Every versioned method then takes its fallback or
						// returns its default.
						default:
							m_view = i_view as IDtProtocolHandlerDMS;
							break;
					}
				}

				m_addInFullName = i_addInFullName;
				m_addInVersion = i_addInVersion;
			}
			finally
			{
				// The plugin version is logged only when the base interface was obtained.
				// Otherwise the end entry carries no detail.
				if ( m_view != null )
					s_logger.LogLocalFunctionEnd(CIwLogger.GetMethodName(), "pluginVersion=[{0}]", m_view.GetPluginVersion());
				else
					s_logger.LogLocalFunctionEnd(CIwLogger.GetMethodName(), null);
			}
		}
		#endregion

		#region Field
		/// <summary>
		/// Protected so derived adapters can reach the plugin directly, for example in overrides of
		/// the virtual GetItemList, GetItemProperties and GetItem.
		/// </summary>
		protected IDtProtocolHandlerDMS View { get { return m_view; } }

		/// <summary>
		/// Non-null only for version strings 3.3, 4.0 and 4.1, and only when the plugin implements
		/// the V330 interface.
		/// </summary>
		protected IDtProtocolHandlerDMSV330 View330 { get { return m_viewV330; } }

		/// <summary>
		/// Returns the values given to the constructor unchanged; the exception header prints them.
		/// </summary>
		public string AddInFullName { get { return m_addInFullName; } }

		public string AddInVersion{ get { return m_addInVersion; } }
		#endregion

		#region Logging Method
		/// <summary>
		/// Outputs a log inside the catch block
		/// </summary>
		protected void WriteLog( System.Exception i_exception, MethodBase i_methodBase, params object[] i_param )
		{
			// Without a method there are no parameter names to pair with the arguments, so nothing
			// is written at all.
			if ( i_methodBase == null )
			{
				return;
			}

			try
			{
				// The parameter metadata supplies the name printed beside each argument. It is
				// read by index, so the argument array must follow the method's parameter order.
				ParameterInfo[] infos = i_methodBase.GetParameters();

				// Milliseconds are used for writing data time.
				String dataId;
				DateTime time = DateTime.Now;
				// The id is the hour, minute, second and millisecond joined without padding. For
				// example, 9:05:07.042 gives 9, 5, 7 and 42, so the id is "95742". It ties
				// together the header, argument and exception lines of one event.
				dataId = time.Hour.ToString() + time.Minute.ToString() + time.Second.ToString() + time.Millisecond.ToString();

				// The header names the plugin as FullName(Version). It goes through logComment, so
				// very long text is split into 420-character pieces.
				logComment(dataId + " -Exc", "At " + AddInFullName + "(" + AddInVersion + ")", LOG_LEVEL_IIDMS_METHODCALL);

				// Arguments here are written as LogFunctionStart entries, the same way the
				// start-of-call logging writes them, not as comments.
				logArgument( dataId, infos, i_param );

				if ( i_exception != null )
				{
					// Layer 0 marks the outermost exception. Passing the same header gives inner
					// exceptions the same id.
					WriteExceptionLog( dataId + " -Exc", i_exception, 0 );
				}
				else
				{
					// With a null exception the header and argument lines are still written,
					// followed by this note.
					logComment("Exception:null", "The exception was specified.However,it was null.", LOG_LEVEL_IIDMS_METHODCALL);
				}
			}
			catch (System.IO.IOException)
			{
			}
			catch (System.NullReferenceException)
			{
			}
		}

		/// <summary>
		/// If the object has InnerException, sends it as well in recursion.
		/// </summary>
		/// <param name="i_header">Date id</param>
		/// <param name="i_exception">exception</param>
		/// <param name="i_layer">layer</param>
		private static void WriteExceptionLog( string i_header, System.Exception i_exception, int i_layer )
		{
			// Hands the shared static logger to the factory helper, so exception entries land
			// under this adapter's category.
			CDtIIDMSFactory.WriteExceptionLog(s_logger, i_header, i_exception, i_layer);
		}

		/// <summary>
		///  Outputs a log.
		/// </summary>
		/// <param name="i_logType">Log type</param>
		/// <param name="i_methodBase">Current method</param>
		/// <param name="i_param">Execution argument</param>
		protected static void WriteLog( int i_logType, MethodBase i_methodBase, params object[] i_param )
		{
			// Same guard as the exception overload: a null method means nothing is logged.
			if ( i_methodBase == null )
			{
				return;
			}

			try
			{
				ParameterInfo[] infos = i_methodBase.GetParameters();

				// Milliseconds are used for writing data time.
				String dataId;
				DateTime time = DateTime.Now;
				// Builds the same unpadded id as the exception overload. Each call computes a new
				// id, so the start and end entries of one wrapper call usually carry different
				// ids.
				dataId = new StringBuilder()
					.Append( time.Hour.ToString() )
					.Append( time.Minute.ToString() )
					.Append( time.Second.ToString() )
					.Append( time.Millisecond.ToString() ).ToString();

				// The log type selects the logger method. Arguments are printed only for the two
				// start types and for LOG_COMMENT, so arguments passed with an end type are not
				// written.
				switch ( i_logType )
				{		
					case LOG_FUNCTION_START:
						// The method name fills the function-name slot and the id plus "-Req"
						// fills the detail text.
						s_logger.LogFunctionStart(i_methodBase.Name, dataId + " -Req");
						logArgument(dataId, infos, i_param);
						break;		
					case LOG_FUNCTION_END:
						s_logger.LogFunctionEnd(i_methodBase.Name, dataId + " -Req");
						break;		
					case LOG_LOCAL_FUNCTION_START:
						s_logger.LogLocalFunctionStart(i_methodBase.Name, dataId + " -Req");
						logArgument(dataId, infos, i_param);
						break;		
					case LOG_LOCAL_FUNCTION_END:
						s_logger.LogLocalFunctionEnd(i_methodBase.Name, dataId + " -Req");
						break;
					// Writes the arguments as comments at the method-call level, with no start
					// line. Wrappers call this right after their start entry to record their
					// inputs.
					case LOG_COMMENT:
						logCommentArgument(LOG_LEVEL_IIDMS_METHODCALL, dataId, infos, i_param);
						break;
					// An unknown type writes nothing and raises no error.
					default:
						break;
				}
			}
			catch (System.IO.IOException)
			{
			}
			catch (System.NullReferenceException)
			{
			}
		}

		/// <summary>
		/// Appends the text for one argument. Null gives "null", a list of CDtItemProperty gives an
		/// indexed list, and anything else gives its ToString. For example, two properties a and b
		/// give "[0]=a,[1]=b", and an empty list appends nothing.
		/// </summary>
		private static void SettingValue( object value, StringBuilder stb )
		{
			if ( value == null )
			{
				stb.Append( "null" );
				return;
			}
			
			// Only this one list type is expanded. Any other collection goes to the ToString
			// branch.
			IList<CDtItemProperty> propertyList = value as IList<CDtItemProperty>;
			if ( propertyList != null )
			{
				for ( int i = 0; i < propertyList.Count; )
				{
					stb.Append( "[" ).Append( i ).Append( "]" );
					stb.Append( "=" );
					stb.Append( propertyList[ i ].ToString() );
					// The index advances inside this test, so a comma is added only when another
					// element follows.
					if ( ++i < propertyList.Count )
					{
						stb.Append( "," );
					}
				}
			}
			else
			{
				stb.Append( value.ToString() );
			}
		}

		/// <summary>
		/// Outputs execution argument to log.
		/// </summary>
		/// <param name="dataId">Date Id</param>
		/// <param name="infos">Argument information</param>
		/// <param name="args">Execution argument</param>
		private static void logArgument(String dataId, ParameterInfo[] infos, params object[] args )
		{
			// Passing the literal null to the params parameter produces a null array, which logs
			// nothing. An empty array also logs nothing.
			if ( args != null )
			{
				for ( int i = 0; i < args.Length; i++ )
				{
					StringBuilder stb = new StringBuilder();
					// Each line reads Arg[i] = (type parameterName):[value], with the name taken
					// from the parameter at the same index as the argument.
					stb.Append( "Arg[" ).Append( i ).Append( "]" )
						.Append( " = (" ).Append(infos.GetType().Name).Append(" ").Append(infos[i].Name).Append( "):[" );
					SettingValue( args[ i ], stb );
					stb.Append( "]" );
					// Written through LogFunctionStart with the id plus "-Arg" in the name slot,
					// so argument lines show up as start entries.
					s_logger.LogFunctionStart( dataId + "-Arg", stb.ToString() );
				}
			}
		}

		/// <summary>
		/// Same line format as logArgument, but each argument becomes one comment at the given
		/// level, with the id and "-Arg" prefixed to the text.
		/// </summary>
		private static void logCommentArgument(uint level, String dataId, ParameterInfo[] infos, params object[] args)
		{
			if (args != null)
			{
				for (int i = 0; i < args.Length; i++)
				{
					StringBuilder stb = new StringBuilder();
					stb.Append("Arg[").Append(i).Append("]")
						.Append(" = (").Append(infos.GetType().Name).Append(" ").Append(infos[i].Name).Append("):[");
					SettingValue(args[i], stb);
					stb.Append("]");
					s_logger.LogComment(level, dataId + "-Arg" + stb.ToString());
				}
			}
		}

		/// <summary>
		/// Writes a comment in pieces of at most 420 characters and numbers each piece after the
		/// header. A 1000-character comment gives header0 with characters 0-419, header1 with
		/// 420-839 and header2 with the last 160. An empty comment writes nothing.
		/// </summary>
		private static void logComment(string i_header, string i_comment, uint level)
		{
			int intervalCount = 420;

			int length = i_comment.Length;
			int index = 0;
			int headerIndex = 0;

			while (index < length)
			{
				// The last piece takes the rest of the string, so a remainder of exactly 420
				// characters is written as one piece.
				if ((length - index) <= intervalCount)
				{
					s_logger.LogComment(level, i_header + headerIndex + " : " + i_comment.Substring(index));
					break;
				}

				s_logger.LogComment(level, i_header + headerIndex + " : " + i_comment.Substring(index, intervalCount));

				index += intervalCount;
				headerIndex++;
			}
		}
		#endregion

		#region IDtProtocolHandler implementation
		public void DeleteRecycleBinItemsAll()
		{
			// Passing null as the params array logs only the method name, with no argument lines.
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			try
			{
				// Calls the base interface without a version check.
				m_view.DeleteRecycleBinItemsAll();
			}
			catch ( System.Exception e )
			{
				// Logs the exception under its own id. The bare throw then rethrows the plugin's
				// exception with its stack trace unchanged.
				WriteLog( e, MethodInfo.GetCurrentMethod(), null );
				throw;
			}
			finally
			{
				// The end entry is written whether the call succeeds or fails.
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		/// <summary>
		/// The item is passed on to the plugin but is not logged.
		/// </summary>
		public void DeleteRecycleBinItemsAll( CDtItem i_item )
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			try
			{
				m_view.DeleteRecycleBinItemsAll( i_item );
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), null );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		/// <summary>
		/// Overwrites the plugin's NameRestrict with a CDtRestrictData built from the plugin's
		/// GetNameRestrict text. The restriction the caller sees therefore always comes from that
		/// method, whatever the plugin put in the capability.
		/// </summary>
		public CDtCabinetCapability GetCabinetCapability( CDtItem i_item )
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			try
			{
				// A null capability from the plugin makes the assignment below throw; that
				// exception is logged and rethrown like any other.
				CDtCabinetCapability capability = m_view.GetCabinetCapability( i_item );
				// Add NameRestrict by protocol handler.
				CDtRestrictData nameRestricts = new CDtRestrictData( m_view.GetNameRestrict() );
				capability.NameRestrict = nameRestricts;
				return capability;
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), null );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		/// <summary>
		/// The definition gets TrimProperties before it is returned. A null definition passes
		/// through untouched.
		/// </summary>
		public CDtCabinetItemPropertyDefinition GetItemPropertyDefinitions( CDtItem i_item )
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			try
			{
				CDtCabinetItemPropertyDefinition def = m_view.GetItemPropertyDefinitions(i_item);
				if(def != null){
					def.TrimProperties();
				}
				return def;
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), null );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		/// <summary>
		/// Each property in the plugin's list gets TrimDisplayName and TrimValue, and the same list
		/// object is returned. A null list is returned as null.
		/// </summary>
		public IList<CDtItemProperty> GetExtensionItemProperties( CDtItem i_item )
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			try
			{
				IList<CDtItemProperty> extendedProperties = m_view.GetExtensionItemProperties( i_item );
				if ( extendedProperties != null )
				{
					foreach(CDtItemProperty itemProperty in extendedProperties)
					{
						itemProperty.TrimDisplayName();
						itemProperty.TrimValue();
					}
				}
				return extendedProperties;
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), null );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		/// <summary>
		/// The parameterless overload returns the plugin's list as it is, without the trimming that
		/// the item overload applies.
		/// </summary>
		public IList<CDtItemProperty> GetCabinetProperties()
		{
			WriteLog(LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null);
			try
			{
				return m_view.GetCabinetProperties();
			}
			catch (System.Exception e)
			{
				WriteLog(e, MethodInfo.GetCurrentMethod(), null);
				throw;
			}
			finally
			{
				WriteLog(LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null);
			}
		}

		/// <summary>
		/// Same per-property trimming as GetExtensionItemProperties.
		/// </summary>
		public IList<CDtItemProperty> GetCabinetProperties( CDtItem i_item )
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			try
			{
				IList<CDtItemProperty> cabinetProperties = m_view.GetCabinetProperties( i_item );

				if(cabinetProperties != null){
					foreach(CDtItemProperty itemProperty in cabinetProperties)
					{
						itemProperty.TrimDisplayName();
						itemProperty.TrimValue();
					}
				}
				return cabinetProperties;
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), null );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		/// <summary>
		/// The requested properties are logged as a comment before the call, and logged again with
		/// the exception if the call fails.
		/// </summary>
		public void UpdateCabinetProperties( IList<CDtItemProperty> i_requestingProperties )
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_requestingProperties } );
			try
			{
				m_view.UpdateCabinetProperties( i_requestingProperties );
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_requestingProperties } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		/// <summary>
		/// Passed straight to the base interface, with no logging and no exception handling.
		/// </summary>
		public Object AuthObject
		{
			get
			{
				return m_view.AuthObject;
			}
			set
			{
				m_view.AuthObject = value;
			}
		}

		/// <summary>
		/// A direct pass-through like AuthObject; setting it reaches the plugin immediately.
		/// </summary>
		public string CabinetPath
		{
			get
			{
				return m_view.CabinetPath;
			}
			set
			{
				m_view.CabinetPath = value;
			}
		}

		/// <summary>
		/// The three-argument copy always uses the base interface.
		/// </summary>
		public void InnerCopy( CDtItem i_sourceItem, CDtItem i_destItem, bool i_force )
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_sourceItem, i_destItem, i_force } );
			try
			{
				m_view.InnerCopy( i_sourceItem, i_destItem, i_force );
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_sourceItem, i_destItem, i_force } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		/// <summary>
		/// The extended copy needs the V340 interface. Without it the call returns normally having
		/// done nothing, yet still writes its start, comment and end entries.
		/// </summary>
		public void InnerCopy(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, string i_rootPath, IList<CDtItemProperty> i_properties)
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_sourceItem, i_destItem, i_force, i_rootPath, i_properties} );
			try
			{
				if( m_viewV340 != null ) 
				{	
					m_viewV340.InnerCopy(i_sourceItem, i_destItem, i_force, i_rootPath, i_properties );
				}
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_sourceItem, i_destItem, i_force, i_rootPath, i_properties} );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		/// <summary>
		/// Each history entry's check-in comment is trimmed before the plugin's list is returned.
		/// </summary>
		public IList<CDtHistoryInfo> GetVersions( CDtItem i_item )
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_item } );
			try
			{
				IList<CDtHistoryInfo> historyInfo = m_view.GetVersions( i_item );
				if(historyInfo != null){
					foreach(var item in historyInfo)
					{
						item.TrimCheckinComment();
					}
				}
				return historyInfo;
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_item } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		/// <summary>
		/// Base interface only; the version value is logged with the item.
		/// </summary>
		public void RestoreVersion( CDtItem i_item, string i_versionValue )
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_item, i_versionValue } );
			try
			{
				m_view.RestoreVersion( i_item, i_versionValue );
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_item, i_versionValue } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		/// <summary>
		/// The destination path, version value and force flag are all logged before the plugin
		/// runs.
		/// </summary>
		public void DownloadVersion( CDtItem i_item, string i_destPath, string i_versionValue, bool i_force )
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_item, i_destPath, i_versionValue, i_force } );
			try
			{
				m_view.DownloadVersion( i_item, i_destPath, i_versionValue, i_force );
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_item, i_destPath, i_versionValue, i_force } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		/// <summary>
		/// The operation kind is passed to the plugin as its int value.
		/// </summary>
		public void Delete( CDtItem i_item, bool i_force, DtRecycleBinOperation i_operationKind )
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_item, i_force, i_operationKind } );
			try
			{
				m_view.Delete( i_item, i_force, (int)i_operationKind);
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_item, i_force, i_operationKind } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		public void CreateFolder( CDtItem i_newItem )
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_newItem } );
			try
			{
				m_view.CreateFolder( i_newItem );
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_newItem } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		/// <summary>
		/// Base interface only; the returned path is not altered.
		/// </summary>
		public string GetDirectReferencePath( CDtItem i_item )
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_item } );
			try
			{
				return m_view.GetDirectReferencePath( i_item );
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_item } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		/// <summary>
		/// GetCabinetCapability calls the plugin's GetNameRestrict directly, not this wrapper, so
		/// this method's entries do not appear for that call.
		/// </summary>
		public string GetNameRestrict()
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			try
			{
				return m_view.GetNameRestrict();
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), null );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		/// <summary>
		/// The paging key is a ref value that the plugin may change. The comment entry records the
		/// key before the call; the exception entry records it as it stands at the failure.
		/// </summary>
		public IList<CDtRecycleBinItem> GetRecycleBinItemList( int i_maxCount, ref string io_pagingKey )
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_maxCount, io_pagingKey } );
			try
			{
				return m_view.GetRecycleBinItemList( i_maxCount, ref io_pagingKey );
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_maxCount, io_pagingKey } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		/// <summary>
		/// The item is ignored. The work and the logging happen under the two-argument overload's
		/// name.
		/// </summary>
		public IList<CDtRecycleBinItem> GetRecycleBinItemList( CDtItem i_item, int i_maxCount, ref string io_pagingKey )
		{
			return GetRecycleBinItemList( i_maxCount, ref io_pagingKey );
		}

		public void RestoreRecycleBinItems( IList<CDtRecycleBinItem> i_restoreItems )
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_restoreItems } );
			try
			{
				m_view.RestoreRecycleBinItems( i_restoreItems );
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_restoreItems } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		/// <summary>
		/// Base interface only; the items are logged before the call and again with any exception.
		/// </summary>
		public void DeleteRecycleBinItems( IList<CDtRecycleBinItem> i_deleteItems )
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_deleteItems } );
			try
			{
				m_view.DeleteRecycleBinItems( i_deleteItems );
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_deleteItems } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		/// <summary>
		/// Virtual, so a derived adapter can replace listing. A null list from the plugin is
		/// returned as null.
		/// </summary>
		public virtual IList<CDtItem> GetItemList
			( CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, 
			int i_maxCount, ref string io_pagingKey )
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, io_pagingKey } );
			try
			{
				IList<CDtItem> items =  m_view.GetItemList( i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey );
				if ( items != null )
				{
					foreach(CDtItem item in items)
					{
						// CDtItem.Properties will not be trimmed by historical reason.
						item.TrimProperties();
					}
				}
				return items;
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, io_pagingKey } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		/// <summary>
		/// Virtual; each returned property gets the same display-name and value trimming as the
		/// other property lists.
		/// </summary>
		public virtual IList<CDtItemProperty> GetItemProperties
			( IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtItem i_item )
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_requestingProperties, i_thumbnailsRequest, i_item } );
			try
			{
				IList<CDtItemProperty> itemProperties = m_view.GetItemProperties( i_requestingProperties, i_thumbnailsRequest, i_item );
				if ( itemProperties != null)
				{
					foreach ( CDtItemProperty property in itemProperties )
					{
						property.TrimDisplayName();
						property.TrimValue();
					}
				}
				
				return itemProperties;
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_requestingProperties, i_thumbnailsRequest, i_item } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		/// <summary>
		/// Virtual; the returned item gets TrimProperties, and null passes through.
		/// </summary>
		public virtual CDtItem GetItem
			( IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtItem i_item )
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_requestingProperties, i_thumbnailsRequest, i_item } );
			try
			{
				CDtItem item = m_view.GetItem( i_requestingProperties, i_thumbnailsRequest, i_item );
				if ( item != null )
				{
					item.TrimProperties();
				}

				return item;
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_requestingProperties, i_thumbnailsRequest, i_item } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		/// <summary>
		/// Base interface only; the properties are not trimmed or copied before they are handed
		/// over.
		/// </summary>
		public void UpdateItemProperties( CDtItem i_item, IList<CDtItemProperty> i_properties )
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_item, i_properties } );
			try
			{
				m_view.UpdateItemProperties( i_item, i_properties );
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_item, i_properties } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		/// <summary>
		/// The version type is passed to the plugin as its int value, and the item the plugin
		/// returns is trimmed.
		/// </summary>
		public CDtItem CheckIn( CDtItem i_item, DtVersionType i_versionUpType, string i_checkinComment )
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_item, i_versionUpType, i_checkinComment } );
			try
			{
				CDtItem item = m_view.CheckIn( i_item, (int)i_versionUpType, i_checkinComment );
				if ( item != null )
				{
					item.TrimProperties();
				}
				return item;
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_item, i_versionUpType, i_checkinComment } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		/// <summary>
		/// The end entry is given the item too, but the end log type prints no arguments.
		/// </summary>
		public void CheckOut( CDtItem i_item )
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_item } );
			try
			{
				m_view.CheckOut( i_item );
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_item } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), new object[] { i_item } );
			}
		}

		public void UndoCheckOut( CDtItem i_item )
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_item } );
			try
			{
				m_view.UndoCheckOut( i_item );
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_item } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), new object[] { i_item } );
			}
		}

		/// <summary>
		/// This overload passes false for the thumbnail flag, so it never refreshes thumbnails. It
		/// strips annotation properties when i_extractAnnotation is true.
		/// </summary>
		public void Upload( string i_sourcePath, CDtItem i_destItem, bool i_force, IList<CDtItemProperty> i_properties, bool i_extractAnnotation )
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_sourcePath, i_destItem, i_force, i_properties, i_extractAnnotation } );
			try
			{
				uploadCore( i_sourcePath, i_destItem, i_force, false, i_properties, i_extractAnnotation );
			}
			catch (System.Exception e)
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_sourcePath, i_destItem, i_force, i_properties, i_extractAnnotation });
				throw;
			}
			// There is no finally block here, so the end entry is written only after a successful
			// upload.
			WriteLog(LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null);
		}

		/// <summary>
		/// Same as the overload above, except that the caller decides whether thumbnails are
		/// refreshed.
		/// </summary>
		public void Upload(string i_sourcePath, CDtItem i_destItem, bool i_force, bool i_bUpdateThumbnailCache, IList<CDtItemProperty> i_properties, bool i_extractAnnotation)
		{
			WriteLog(LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null);
			WriteLog(LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_sourcePath, i_destItem, i_force, i_bUpdateThumbnailCache, i_properties, i_extractAnnotation});
			try
			{
				uploadCore( i_sourcePath, i_destItem, i_force, i_bUpdateThumbnailCache, i_properties, i_extractAnnotation );
			}
			catch (System.Exception e)
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_sourcePath, i_destItem, i_force, i_bUpdateThumbnailCache, i_properties, i_extractAnnotation});
				throw;
			}
			WriteLog(LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null);
		}

		/// <summary>
		/// Without an annotation flag this overload uses the five-argument core, which keeps any
		/// annotation properties.
		/// </summary>
		public void Upload( string i_sourcePath, CDtItem i_destItem, bool i_force, bool i_bUpdateThumbnailCache, IList<CDtItemProperty> i_properties )
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_sourcePath, i_destItem, i_force, i_bUpdateThumbnailCache, i_properties } );
			try
			{
				uploadCore( i_sourcePath, i_destItem, i_force, i_bUpdateThumbnailCache, i_properties );
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_sourcePath, i_destItem, i_force, i_bUpdateThumbnailCache, i_properties } );
				throw;
			}
			WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
		}

		/// <summary>
		/// Core upload: copies the property list, reads the destination's capability, uploads
		/// through the base interface, then refreshes thumbnails if asked.
		/// </summary>
		private void uploadCore( string i_sourcePath, CDtItem i_destItem, bool i_force, bool i_bUpdateThumbnailCache, IList<CDtItemProperty> i_properties )
		{
			// Copying leaves the caller's list untouched and turns null into an empty list, so the
			// plugin never receives a null list.
			IList<CDtItemProperty> properties = ( i_properties == null ) 
				? new List<CDtItemProperty>() 
				: new List<CDtItemProperty>( i_properties );	// Copy

			// Read before the upload through the public wrapper, so its own start and end entries
			// appear in the log. Its FileDirectReference flag decides the thumbnail step after the
			// upload.
			CDtCabinetCapability capability = GetCabinetCapability( i_destItem );			
			m_view.Upload( i_sourcePath, i_destItem, i_force, properties );

			// When change file, clear thumbnail.
			if ( i_bUpdateThumbnailCache && capability.FileDirectReference )
			{
				// Runs only when the caller asked for a refresh and the cabinet reports direct
				// file reference. The destination's Location is what gets handed to the thumbnail
				// creator.
				CDtThumbnailCreatorBase tc = new CDtThumbnailCreator();
				tc.KickThumbnailsShell(i_destItem.Location);
			}

			// Writes an end entry under this method's own name, in addition to the end entry the
			// calling overload writes.
			WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), new object[] { i_sourcePath, i_destItem, i_force, i_bUpdateThumbnailCache, i_properties } );
		}

		/// <summary>
		/// Same steps as the other core, plus removal of the two annotation properties from the
		/// copied list before the upload.
		/// </summary>
		private void uploadCore( string i_sourcePath, CDtItem i_destItem, bool i_force, bool i_bUpdateThumbnailCache, IList<CDtItemProperty> i_properties, bool i_extractAnnotation )
		{
			IList<CDtItemProperty> properties = ( i_properties == null )
				? new List<CDtItemProperty>()
				: new List<CDtItemProperty>( i_properties );	// Copy

			CDtCabinetCapability capability = GetCabinetCapability( i_destItem );

			if ( i_extractAnnotation )
			{
				CDtItemProperty hasAnnotProp = null;
				CDtItemProperty annotProp = null;
				// Names are matched case-insensitively. If a name occurs more than once, only the
				// last match is kept and removed, so earlier duplicates stay in the list.
				foreach ( CDtItemProperty itemProp in properties )
				{
                    if ( itemProp.Item.Equals( "Selnevel.elroVo.HasAnnotation", StringComparison.OrdinalIgnoreCase ) )
					{
						hasAnnotProp = itemProp;
					}
                    if ( itemProp.Item.Equals( "Selnevel.elroVo.Annotation", StringComparison.OrdinalIgnoreCase ) )
					{
						annotProp = itemProp;
					}
				}
				// Removal works on the copy, so the caller's list still holds the annotation
				// entries.
				if (hasAnnotProp != null)
				{
					properties.Remove( hasAnnotProp );
				}
				if (annotProp != null)
				{
					properties.Remove(annotProp);
				}
			}

			m_view.Upload( i_sourcePath, i_destItem, i_force, properties );

			// When change file, clear thumbnail.
			if ( i_bUpdateThumbnailCache && capability.FileDirectReference )
			{
				CDtThumbnailCreatorBase tc = new CDtThumbnailCreator();
				tc.KickThumbnailsShell(i_destItem.Location);
			}

			WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), new object[] { i_sourcePath, i_destItem, i_force, i_bUpdateThumbnailCache, i_properties } );
		}

		/// <summary>
		/// Base interface only; the destination path and force flag go to the plugin unchanged.
		/// </summary>
		public void Download( CDtItem i_sourceItem, string i_destPath, bool i_force )
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_sourceItem, i_destPath, i_force } );
			try
			{
				m_view.Download( i_sourceItem, i_destPath, i_force );
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_sourceItem, i_destPath, i_force } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		public void InnerMove( CDtItem i_sourceItem, CDtItem i_destItem, bool i_force )
		{
			// This overload passes its arguments to the start entry itself, which writes them as
			// argument lines, instead of writing a separate comment entry.
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), new object[] { i_sourceItem, i_destItem, i_force } );
			try
			{
				m_view.InnerMove( i_sourceItem, i_destItem, i_force );
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_sourceItem, i_destItem, i_force } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), new object[] { i_sourceItem, i_destItem, i_force } );
			}
		}

		/// <summary>
		/// Needs the V340 interface; without it the method does nothing but log.
		/// </summary>
		public void InnerMove(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, string i_rootPath, IList<CDtItemProperty> i_properties)
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), new object[] { i_sourceItem, i_destItem, i_force, i_rootPath, i_properties } );
			try
			{
				if( m_viewV340 != null ) 
				{	
				 m_viewV340.InnerMove(i_sourceItem, i_destItem, i_force, i_rootPath, i_properties );
				}
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_sourceItem, i_destItem, i_force, i_rootPath, i_properties} );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), new object[] { i_sourceItem, i_destItem, i_force, i_rootPath, i_properties} );
			}
		}
		#endregion

		#region IDtSearch implemetation
		/// <summary>
		/// The plugin returns its capabilities as XML text. That text is deserialized into a
		/// serializable dictionary and wrapped in a CDtSearchCapability.
		/// </summary>
		public CDtSearchCapability GetSearchCapability()
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );

			try
			{
				string capabilities = m_view.GetSearchCapability();

				XmlSerializer serializer = new XmlSerializer(typeof(CDtXmlSerializableDictionary));
				using (MemoryStream stream = new MemoryStream())
				{
					// A null string makes the StringReader constructor throw, and malformed XML
					// makes the serializer throw. Either exception is logged and rethrown.
					CDtXmlSerializableDictionary dictionary =  (CDtXmlSerializableDictionary)serializer.Deserialize( XmlReader.Create( new StringReader( capabilities ) ) );
					return new CDtSearchCapability( dictionary );
				}
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), null );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		public IList<CDtItem> AttributeSearch
			( CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, 
			CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel)
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), new object[] { i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, io_pagingKey, io_cancel} );
			try
			{
				// The interface-level attribute search always calls the helper with the database
				// flag false.
				return attributeSearch( i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, false, ref io_pagingKey, ref io_cancel);
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, io_pagingKey, io_cancel } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), new object[] { i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, io_pagingKey, io_cancel } );
			}
		}

		/// <summary>
		/// Prefers V340, which takes the database flag. Otherwise it makes the base call and the
		/// flag is dropped. Each returned item is trimmed, and null is returned as null.
		/// </summary>
		private IList<CDtItem> attributeSearch
			( CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, 
			CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, bool i_usedDB, ref string io_pagingKey, ref bool io_cancel)
		{
			IList<CDtItem> items = null;
			if( m_viewV340 != null ) 
			{	
				items =  m_viewV340.AttributeSearch(i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, i_usedDB, ref io_pagingKey, ref io_cancel);
			} 
			else 
			{	
				items =  m_view.AttributeSearch(i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel);
			}
			if ( items != null )
			{
				foreach ( CDtItem item in items )
				{
					item.TrimProperties();
				}
			}
			return items;
		}

		/// <summary>
		/// Always goes to the base interface; no versioned variant of this search is consulted.
		/// </summary>
		public IList<CDtItem> AttributeSearchDirectly
			( CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, 
			CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel )
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), new object[] { i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, io_pagingKey } );
			try
			{
				IList<CDtItem> items = m_view.AttributeSearchDirectly( i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel );
				if ( items != null )
				{
					foreach ( CDtItem item in items )
					{
						item.TrimProperties();
					}
				}
				return items;
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, io_pagingKey } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), new object[] { i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, io_pagingKey } );
			}
		}

		/// <summary>
		/// Base interface only, with the same per-item trimming as the other searches.
		/// </summary>
		public IList<CDtItem> FullTextSearch
			( CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, 
			CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel )
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), new object[] { i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, io_pagingKey } );
			try
			{
				IList<CDtItem> items =  m_view.FullTextSearch(i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel );
				if ( items != null )
				{
					foreach ( CDtItem item in items )
					{
						item.TrimProperties();
					}
				}
				return items;
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, io_pagingKey } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), new object[] { i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, io_pagingKey } );
			}
		}

		public IList<CDtItem> SimpleSearch
			( CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, 
			CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel )
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), new object[] { i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, io_pagingKey, io_cancel} );
			try
			{
				// Calls the helper with both the database and index flags false.
				return simpleSearch( i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, false, false, ref io_pagingKey, ref io_cancel );
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, io_pagingKey, io_cancel } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), new object[] { i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, io_pagingKey, io_cancel } );
			}
		}

		/// <summary>
		/// Uses the newest interface the plugin has: V420 takes both flags, V340 takes only the
		/// database flag, and the base takes neither. For example, a plugin with V340 but not V420,
		/// asked with the index flag true, searches without it.
		/// </summary>
		private IList<CDtItem> simpleSearch
			( CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, 
			CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, bool i_usedDB, bool i_usedIndex, ref string io_pagingKey, 
			ref bool io_cancel )
		{
			IList<CDtItem> items = null;
			if ( m_viewV420 != null )
			{
				items = m_viewV420.SimpleSearch( i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, 
					i_maxCount, i_usedDB, i_usedIndex, ref io_pagingKey, ref io_cancel );
			}
			else if ( m_viewV340 != null )
			{
				items = m_viewV340.SimpleSearch( i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, 
					i_maxCount, i_usedDB, ref io_pagingKey, ref io_cancel);
			}
			else
			{
				items = m_view.SimpleSearch( i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest,
					i_maxCount, ref io_pagingKey, ref io_cancel );
			}
			if ( items != null )
			{
				foreach ( CDtItem item in items )
				{
					item.TrimProperties();
				}
			}
			return items;
		}

		/// <summary>
		/// Base interface only; the item is neither logged nor checked here.
		/// </summary>
		public bool CanRemove(CDtItem i_item)
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			try
			{
				return m_view.CanRemove( i_item );
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), null );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		/// <summary>
		/// Base interface only; the plugin's exception reaches the caller after it is logged.
		/// </summary>
		public void Connect()
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			try
			{
				m_view.Connect();
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), null );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		public void Disconnect()
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			try
			{
				m_view.Disconnect();
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), null );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}
		#endregion

		#region IDtProtocolHandlerDMSV310 implementation
		
		/// <summary>
		/// The watcher methods have no try block, so a plugin exception escapes with no exception
		/// entry and no end entry. Without V310 they do nothing.
		/// </summary>
		public void AddFileSystemWatcher( string i_path, System.IO.NotifyFilters i_notifyFilter, EventHandler<CDtFileSystemEventArgs> i_eventHandler, DtFileSystemWatcherOption i_option )
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			if ( m_viewV310 != null ) 
			{	
				m_viewV310.AddFileSystemWatcher( i_path, i_notifyFilter, i_eventHandler, i_option );
			}
			WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
		}

		public void RemoveFileSystemWatcher( string i_path )
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			if ( m_viewV310 != null ) 
			{	
				m_viewV310.RemoveFileSystemWatcher( i_path );
			}
			WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
		}
		
		public void ClearFileSystemWatcher()
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			if ( m_viewV310 != null ) 
			{	
				m_viewV310.ClearFileSystemWatcher();
			}
			WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
		}

		/// <summary>
		/// Returns null, not an empty list, when the plugin lacks V310.
		/// </summary>
		public IList<string> GetFileSystemWatcherPathList()
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			IList<string> watcherPathList = null;
			if ( m_viewV310 != null ) 
			{	
				watcherPathList = m_viewV310.GetFileSystemWatcherPathList();
			}
			WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			return watcherPathList;
		}
		#endregion

		#region IDtProtocolHandlerDMSV320 implementation

		/// <summary>
		/// Returns false when the plugin lacks V320.
		/// </summary>
		public bool CanUseExtensionFunction( IDtProtocolHandler i_protocolHandler, object i_option )
		{
			bool result = false;
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			if ( m_viewV320 != null ) 
			{	
				result = m_viewV320.CanUseExtensionFunction( i_protocolHandler, i_option );
			}
			WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			return result;
		}

		/// <summary>
		/// Move and copy do nothing without V320, and the caller gets no signal that nothing
		/// happened.
		/// </summary>
		public void ExtensionMove( CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, object i_option )
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			if ( m_viewV320 != null ) 
			{	
				m_viewV320.ExtensionMove( i_sourceItem, i_destItem, i_force, i_option );
			}
			WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
		}

		public void ExtensionCopy( CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, object i_option )
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			if ( m_viewV320 != null ) 
			{	
				m_viewV320.ExtensionCopy( i_sourceItem, i_destItem, i_force, i_option );
			}
			WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
		}
		#endregion

		#region IDtProtocolHandlerDMSV340 implementation

		/// <summary>
		/// Gets and sets the used mode of containment
		/// </summary>
		/// <value>The used mode of containment</value>
		public Int32 Mode
		{
			// Reads 0 and ignores writes when the plugin lacks V340.
			get 
			{	return (m_viewV340 != null) ? m_viewV340.Mode : 0;	}
			set
			{	if ( m_viewV340 != null ) 
					m_viewV340.Mode = value;
			}
		}

		public IList<CDtItem> AttributeSearch( CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, 
			CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, Boolean i_usedDB, ref string io_pagingKey, ref bool io_cancel )
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), new object[] { i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, i_usedDB, io_pagingKey, io_cancel});
			try
			{
				// Passes the caller's database flag to the helper, which still falls back to the
				// base call without V340.
				return attributeSearch( i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, i_usedDB, ref io_pagingKey, ref io_cancel);
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, i_usedDB, io_pagingKey, io_cancel } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), new object[] { i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, i_usedDB, io_pagingKey,io_cancel} );
			}
		}

		public IList<CDtItem> SimpleSearch( CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, 
			CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, bool i_usedDB, ref string io_pagingKey, ref bool io_cancel)
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), new object[] { i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_usedDB, io_pagingKey, io_cancel });
			try
			{
				// The index flag is fixed to false; the helper still prefers V420 when the plugin
				// has it.
				return simpleSearch( i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, i_usedDB, false, ref io_pagingKey, ref io_cancel );
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, i_usedDB, io_pagingKey, io_cancel } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), new object[] { i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, i_usedDB, io_pagingKey, io_cancel } );
			}
		}

		/// <summary>
		/// Returns false when the plugin lacks V340.
		/// </summary>
		public bool IsDBExcludeFolder(string i_folderPath)
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), new object[] { i_folderPath });
			try
			{
				bool ret = false;
				if ( m_viewV340 != null )
					ret = m_viewV340.IsDBExcludeFolder(i_folderPath);

				return ret;
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_folderPath } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), new object[] { i_folderPath });
			}
		}

		#endregion

		#region IDtProtocolHandlerDMSV400 implementation

		/// <summary>
		/// Asks V400 first and V410 only when V400 is absent, and returns false when the plugin has
		/// neither. No arguments are logged because no params are passed.
		/// </summary>
		public bool CanReplaceOuterMoveWithInnerMove(
			String i_sourceProtoclolHandlerType, 
			String i_destProtoclolHandlerType,
			IDtProtocolHandler i_destProtocolHandler)
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod());
			try
			{
				bool ret = false;
				if (m_viewV400 != null)
				{	
					ret = m_viewV400.CanReplaceOuterMoveWithInnerMove(
						i_sourceProtoclolHandlerType,
						i_destProtoclolHandlerType,
						i_destProtocolHandler);
				}
				else if (m_viewV410 != null)
				{	
					ret = m_viewV410.CanReplaceOuterMoveWithInnerMove(
						i_sourceProtoclolHandlerType,
						i_destProtoclolHandlerType,
						i_destProtocolHandler);
				}
				
				return ret;
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod());
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod());
			}
		}

		/// <summary>
		/// Backed by V420 even though it sits in this region. It reads 0 and ignores writes without
		/// V420.
		/// </summary>
		public int RecycleBinUsed
		{
			get
			{
				if (m_viewV420 != null)
					return m_viewV420.RecycleBinUsed;
				return 0;
			}
			set
			{
				if (m_viewV420 != null)
					m_viewV420.RecycleBinUsed = value;
				return;
			}
		}

		#endregion

		#region IDtProtocolHandlerDMSV420 implementation

		public IList<CDtItem> SimpleSearch
			( CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties,
			CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, bool i_usedDB, bool i_usedIndex, ref string io_pagingKey,
			ref bool io_cancel)
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), new object[] { i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_usedDB, i_usedIndex, io_pagingKey, io_cancel });
			try
			{
				// Both flags go to the helper, which can pass them on in full only when V420 is
				// present.
				return simpleSearch( i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, i_usedDB, i_usedIndex, ref io_pagingKey, ref io_cancel );
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, i_usedDB, i_usedIndex, io_pagingKey, io_cancel } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), new object[] { i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, i_usedDB, i_usedIndex, io_pagingKey, io_cancel } );
			}
		}

		/// <summary>
		/// Does nothing without V420.
		/// </summary>
		public void DeleteRecycleBin()
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			try
			{
				if (m_viewV420 != null)
				{
					 m_viewV420.DeleteRecycleBin();
				}
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), null );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		/// <summary>
		/// With V420, the lock flag, progress reporter and cancellation token reach the plugin.
		/// Otherwise the base three-argument delete runs and those three are dropped. The token is
		/// logged only as its IsCancellationRequested value.
		/// </summary>
		public void Delete(CDtItem i_item, bool i_force, DtRecycleBinOperation i_operationKind, bool i_isLock,
			IProgress<string> i_progress, System.Threading.CancellationToken i_cancellationToken)
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_item, i_force, i_operationKind, i_isLock, i_progress, i_cancellationToken.IsCancellationRequested });
			try
			{
				if (m_viewV420 != null)
				{
					m_viewV420.Delete( i_item, i_force, (int)i_operationKind, i_isLock, i_progress, i_cancellationToken );
				}
				else
				{
					m_view.Delete(i_item, i_force, (int)i_operationKind);
				}
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_item, i_force, i_operationKind, i_progress, i_isLock, i_cancellationToken.IsCancellationRequested });
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		/// <summary>
		/// Same fallback as the extended Delete: without V420 the base restore runs and progress
		/// and cancellation are dropped.
		/// </summary>
		public void RestoreRecycleBinItems(IList<CDtRecycleBinItem> i_restoreItems,
			IProgress<string> i_progress, System.Threading.CancellationToken i_cancellationToken)
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_restoreItems, i_progress, i_cancellationToken.IsCancellationRequested });
			try
			{
				if (m_viewV420 != null)
				{
					m_viewV420.RestoreRecycleBinItems( i_restoreItems, i_progress, i_cancellationToken );
				}
				else
				{
					m_view.RestoreRecycleBinItems(i_restoreItems);
				}
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_restoreItems, i_progress, i_cancellationToken.IsCancellationRequested });
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		#endregion

		#region IDtProtocolHandlerDMSTherefore implementation

		/// <summary>
		/// Returns an empty string and ignores writes when the plugin lacks the T4 interface.
		/// </summary>
		public string CabinetId
		{
			get
			{
				if (m_viewT4 != null)
					return m_viewT4.CabinetId;
				return String.Empty;
			}
			set
			{
				if (m_viewT4 != null)
					m_viewT4.CabinetId = value;
				return;
			}
		}

		/// <summary>
		/// Summary variant of GetItemProperties, served by the T4 interface; the returned list gets
		/// the same per-property trimming.
		/// </summary>
		public IList<CDtItemProperty> GetItemProperties(
			IList<CDtItemProperty> i_requestingProperties,
			CDtThumbnailsRequest i_thumbnailsRequest,
			CDtItem i_item,
			Boolean i_isSummaryRequest)
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_requestingProperties, i_thumbnailsRequest, i_item, i_isSummaryRequest } );
			try
			{
				IList<CDtItemProperty> itemProperties = m_viewT4.GetItemProperties( i_requestingProperties, i_thumbnailsRequest, i_item, i_isSummaryRequest );
				if ( itemProperties != null)
				{
					foreach ( CDtItemProperty property in itemProperties )
					{
						property.TrimDisplayName();
						property.TrimValue();
					}
				}
				return itemProperties;
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_requestingProperties, i_thumbnailsRequest, i_item, i_isSummaryRequest } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		/// <summary>
		/// Returns null without the T4 interface; otherwise the returned item is trimmed.
		/// </summary>
		public CDtItem GetItem(
			IList<CDtItemProperty> i_requestingProperties,
			CDtThumbnailsRequest i_thumbnailsRequest,
			CDtItem i_item,
			Boolean i_isSummaryRequest)
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_requestingProperties, i_thumbnailsRequest, i_item, i_isSummaryRequest } );
			try
			{
				CDtItem item = null;
				if (m_viewT4 != null)
				{
					item = m_viewT4.GetItem( i_requestingProperties, i_thumbnailsRequest, i_item, i_isSummaryRequest );
					if ( item != null )
					{
						item.TrimProperties();
					}
				}
				return item;
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_requestingProperties, i_thumbnailsRequest, i_item, i_isSummaryRequest } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		/// <summary>
		/// The download info from the plugin is returned without trimming, or null without T4.
		/// </summary>
		public CDtDownloadInfo Download(string i_destFolderPath, CDtItem i_sourceItem, bool i_force)
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_sourceItem, i_destFolderPath, i_force } );
			try
			{
				CDtDownloadInfo item = null;
				if (m_viewT4 != null)
				{
					item = m_viewT4.Download( i_destFolderPath, i_sourceItem, i_force );
				}
				return item;
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_sourceItem, i_destFolderPath, i_force } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		/// <summary>
		/// Returns the plugin's item after TrimProperties, or null without T4.
		/// </summary>
		public CDtItem InnerCopy(CDtItem i_sourceItem, string i_checkinComment)
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_sourceItem, i_checkinComment } );
			try
			{
				CDtItem item = null;
				if (m_viewT4 != null)
				{
					item = m_viewT4.InnerCopy( i_sourceItem, i_checkinComment );
					if ( item != null )
					{
						item.TrimProperties();
					}
				}
				return item;
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_sourceItem, i_checkinComment } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		public CDtItem ExtensionCopy(CDtItem i_sourceItem, CDtItem i_destItem, string i_checkinComment)
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_sourceItem, i_destItem, i_checkinComment } );
			try
			{
				CDtItem item = null;
				if (m_viewT4 != null)
				{
					item = m_viewT4.ExtensionCopy( i_sourceItem, i_destItem, i_checkinComment );
					if ( item != null )
					{
						item.TrimProperties();
					}
				}
				return item;
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_sourceItem, i_destItem, i_checkinComment } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		public void RestoreVersion(CDtItem i_item, string i_versionValue, string i_checkinComment)
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_item, i_versionValue, i_checkinComment } );
			try
			{
				if (m_viewT4 != null)
				{
					m_viewT4.RestoreVersion( i_item, i_versionValue, i_checkinComment );
				}
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_item, i_versionValue, i_checkinComment } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		public CDtDownloadInfo DownloadVersion(string i_destFolderPath, CDtItem i_sourceItem, string i_versionValue, bool i_force)
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_sourceItem, i_destFolderPath, i_versionValue, i_force } );
			try
			{
				CDtDownloadInfo item = null;
				if (m_viewT4 != null)
				{
					item = m_viewT4.DownloadVersion( i_destFolderPath, i_sourceItem, i_versionValue, i_force );
				}
				return item;
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_sourceItem, i_destFolderPath, i_versionValue, i_force } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		/// <summary>
		/// These T4 uploads go straight to the plugin. Unlike the Upload overloads above, they do
		/// no property copy, no annotation removal and no thumbnail step.
		/// </summary>
		public CDtItem Upload(String i_sourcePath, CDtItem i_destItem, IList<CDtItemProperty> i_properties)
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_sourcePath, i_destItem, i_properties } );
			try
			{
				CDtItem item = null;
				if (m_viewT4 != null)
				{
					item = m_viewT4.Upload( i_sourcePath, i_destItem, i_properties );
					if ( item != null )
					{
						item.TrimProperties();
					}
				}
				return item;
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_sourcePath, i_destItem, i_properties } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		public CDtItem Upload(String i_sourcePath, CDtItem i_destItem, IList<CDtItemProperty> i_properties, String i_checkinComment)
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_sourcePath, i_destItem, i_properties, i_checkinComment } );
			try
			{
				CDtItem item = null;
				if (m_viewT4 != null)
				{
					item = m_viewT4.Upload( i_sourcePath, i_destItem, i_properties, i_checkinComment );
					if ( item != null )
					{
						item.TrimProperties();
					}
				}
				return item;
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_sourcePath, i_destItem, i_properties, i_checkinComment } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		public void UpdateItemProperties(CDtItem i_item, IList<CDtItemProperty> i_properties, string i_checkinComment)
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_item, i_properties, i_checkinComment } );
			try
			{
				if (m_viewT4 != null)
				{
					m_viewT4.UpdateItemProperties( i_item, i_properties, i_checkinComment );
				}
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_item, i_properties, i_checkinComment } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		/// <summary>
		/// Returns null without T4. Either date bound may be null and is passed on as given.
		/// </summary>
		public IList<CDtRecycleBinItem> GetRecycleBinItemList(DateTime? i_startDateTime, DateTime? i_endDateTime)
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_startDateTime, i_endDateTime } );
			try
			{
				IList<CDtRecycleBinItem> items = null;
				if (m_viewT4 != null)
				{
					items = m_viewT4.GetRecycleBinItemList( i_startDateTime, i_endDateTime );
				}
				return items;
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_startDateTime, i_endDateTime } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		public void DeleteRecycleBinItems(IList<CDtRecycleBinItem> i_deleteItems, bool i_isDeleteForMedia)
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			// Logs an empty argument array, so neither the items nor the media flag appear in the
			// log.
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] {  } );
			try
			{
				if (m_viewT4 != null)
				{
					m_viewT4.DeleteRecycleBinItems( i_deleteItems, i_isDeleteForMedia );
				}
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		/// <summary>
		/// Returns null without T4, and the argument is not logged.
		/// </summary>
		public CDtRecycleBinItem GetRecycleBinItemProperties(CDtRecycleBinItem i_recycleBinItem)
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] {  } );
			try
			{
				CDtRecycleBinItem retItem = null;
				if (m_viewT4 != null)
				{
					retItem = m_viewT4.GetRecycleBinItemProperties( i_recycleBinItem );
				}
				return retItem;
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		public IList<CDtCategorySearchItem> GetCategorySearchItemList()
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { } );
			try
			{
				IList<CDtCategorySearchItem> items = null;
				if (m_viewT4 != null)
				{
					items = m_viewT4.GetCategorySearchItemList();
					
					if ( items != null )
					{
						// The foreach reads each category item as a CDtItem so that TrimProperties
						// can be applied to it.
						foreach ( CDtItem item in items )
						{
							item.TrimProperties();
						}
					}
				}
				return items;
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		public CDtCategorySearchItem GetCategorySearchItem(CDtCategorySearchItem i_categorySearchItem)
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { i_categorySearchItem } );
			try
			{
				CDtCategorySearchItem retItem = null;
				if (m_viewT4 != null)
				{
					retItem = m_viewT4.GetCategorySearchItem( i_categorySearchItem );

					if ( retItem != null )
					{
						retItem.TrimProperties();
					}
				}
				return retItem;
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { i_categorySearchItem } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}


		/// <summary>
		/// Returns null, not an empty array, without T4.
		/// </summary>
		public String[] GetValidOperations()
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { } );
			try
			{
				string[] ret = null;
				if (m_viewT4 != null)
				{
					ret = m_viewT4.GetValidOperations();
				}
				return ret;
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		/// <summary>
		/// Does nothing without T4; only the start, empty comment and end entries are written.
		/// </summary>
		public void SessionChangeConnect()
		{
			WriteLog( LOG_FUNCTION_START, MethodInfo.GetCurrentMethod(), null );
			WriteLog( LOG_COMMENT, MethodInfo.GetCurrentMethod(), new object[] { } );
			try
			{
				if (m_viewT4 != null)
				{
					m_viewT4.SessionChangeConnect();
				}
			}
			catch ( System.Exception e )
			{
				WriteLog( e, MethodInfo.GetCurrentMethod(), new object[] { } );
				throw;
			}
			finally
			{
				WriteLog( LOG_FUNCTION_END, MethodInfo.GetCurrentMethod(), null );
			}
		}

		#endregion
	}
}
