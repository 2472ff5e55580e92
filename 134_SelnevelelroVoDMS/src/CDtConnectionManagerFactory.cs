using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DMS.Exception;
using System;
using System.IO;
using System.Reflection;
using Selnevel.elroVo.DMS.Utility;
namespace Selnevel.elroVo.DMS
{
	/// <summary>
	/// The CdtPluggableConnectionManagerFactory is ConnectionManager factory class.
	/// </summary>
	[CLSCompliant(false)]
	public static class CDtConnectionManagerFactory
	{
		#region Private Member
		/// <summary>
		/// Plug-in file names are resolved against this folder. The path is fixed once, when the
		/// class is first used.
		/// </summary>
		private static string s_pipelineRootDirectoryPath = CDtCommonFunctions.GetRootDirectoryPath() + "ConnectionManager";

		private static CIwLogger s_logger = CIwLogManager.GetLogger("IIDMS.CON");
		private static object s_lockObject = new object();
		#endregion
		#region Public Method
		/// <summary>
		/// Create ConnectionManager object. After this method has been called,
		/// This instance can use by multiple thread.
		/// </summary>
		/// <param name="i_assemblyFile">AssemblyFile</param>
		/// <param name="i_type">Full class name of ProtocolHandler.</param>
		/// <param name="i_version">PlugIn Version</param>
		/// <param name="i_protocolHandler">A valid ProtocolHandler instance.</param>
		/// <returns>ConnectionManager object whick create by reflection or native code.</returns>
		/// <exception cref="CDtArgumentException">i_assemblyFile or i_type is null.</exception>
		/// <exception cref="CDtPlugInNotFoundException">Plug-in file is not found.</exception>
		[CLSCompliant(false)]	// InteroperabilityBestPractice Rule
		public static IDtConnectionManager CreateConnectionManager(string i_assemblyFile, string i_type, string i_version, IDtProtocolHandler i_protocolHandler)
		{
			try
			{
				s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "CreateTo:" + i_assemblyFile + "+" + i_type + " + " + i_version);

				if (i_assemblyFile == null || i_type == null)
					throw CDtArgumentException.NewInstance("CabinetID is null.");

				// One lock covers both CreateConnectionManager and LoadConnectionManager, so only
				// one plug-in load runs at a time across the two methods.
				lock (s_lockObject)
				{
					IDtConnectionManager connectionManager = null;
					string fileFullPath = null;
					object pluginObject = null;

					#region Check ConnectionManager file path and load it

						// Any failure while loading the file or building the adapter is rethrown
						// as CDtPlugInNotFoundException, with the original kept as inner cause.
						// The outer catch then logs both layers.
						try
						{
							// Get ConnectionManager Dll file name form Cabinet Setting
							fileFullPath = Path.Combine(s_pipelineRootDirectoryPath, i_assemblyFile);

							pluginObject = CDtCommonFunctions.LoadPluginObject(fileFullPath, i_type);
							// A null object from the loader is not an error here. It falls through
							// to the not-found exception below the try.
							if (pluginObject != null)
							{
								connectionManager = new CDtConnectorAdapter(pluginObject, i_protocolHandler, i_version);
							}

							if (connectionManager != null)
							{	// Return ConnectionManager
								return connectionManager;
							}
						}
						catch (System.Exception e)
						{
							// cannot load the file
							throw CDtPlugInNotFoundException.NewInstance(e.Message, e);
						}

						// cannot load the file
						throw CDtPlugInNotFoundException.NewInstance("There is no ConnectionManager's addIns at in '" + s_pipelineRootDirectoryPath + "'. addInToken=[" + i_type + "]");

					#endregion
				}
			}
			catch (System.Exception e)
			{
				// Logs the exception and each inner cause before rethrowing. The plain throw keeps
				// the original stack trace for the caller.
				CDtConnectorLogging.WriteExceptionLog(s_logger, "CreateTo:" + i_type + " + " + i_type, e, 0);
				throw;
			}
			finally
			{
				s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "CreateTo:" + i_type + " + " + i_type);
			}
		}
		#endregion

		/// <summary>
		/// Load ConnectionManager plug-in file.
		/// </summary>
		/// <param name="i_assemblyFile">AssemblyFile</param>
		/// <param name="i_type">Full class name of ProtocolHandler.</param>
		/// <param name="i_version">PlugIn Version</param>
		/// <exception cref="CDtArgumentException">i_assemblyFile or i_type is null.</exception>
		/// <exception cref="CDtPlugInNotFoundException">Plug-in file is not found.</exception>
		public static void LoadConnectionManager(string i_assemblyFile, string i_type, string i_version)
		{
			try
			{
				s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "LoadTo:" + i_assemblyFile + "+" + i_type + " + " + i_version);

				if (i_assemblyFile == null || i_type == null)
					throw CDtArgumentException.NewInstance("CabinetID is null.");

				lock (s_lockObject)
				{
					string fileFullPath = null;

					// Load ConnectionManager from file.
					try
					{
						// Get ConnectionManager Dll file name form Cabinet Setting
						fileFullPath = Path.Combine(s_pipelineRootDirectoryPath, i_assemblyFile);

						// Only loads the file. No instance is created and nothing is returned, so
						// a later CreateConnectionManager call still builds its own adapter.
						CDtCommonFunctions.LoadPlugin(fileFullPath);
					}
					catch (System.Exception e)
					{
						// cannot load the file
						throw CDtPlugInNotFoundException.NewInstance(e.Message, e);
					}
				}
				return;
			}
			catch (System.Exception e)
			{
				CDtConnectorLogging.WriteExceptionLog(s_logger, "LoadTo:" + i_type + " + " + i_type, e, 0);
				throw;
			}
			finally
			{
				s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "LoadTo:" + i_type + " + " + i_type);
			}
		}

	}
}
