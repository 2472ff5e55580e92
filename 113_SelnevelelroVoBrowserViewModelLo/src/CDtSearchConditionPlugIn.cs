/*
 * Implements the navigation pane plug-in interface with no behaviour of its own. It offers no
 * initial data, commands or workers, refuses every command id, and its shutdown, settings and
 * disconnect calls do nothing.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using System.Collections.ObjectModel;
using System.ComponentModel;
namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
	public class CDtSearchConditionPlugIn : IDtNavigationPanePlugIn
	{
		public CDtSearchConditionPlugIn()
		{
		}
		public Collection<object> GetInitialData(object i_logicViewModel, DtTabId i_tabId)
		{
			Collection<object> result;
			try
			{
				// Start and end are logged around the null result, and the end entry is written in
				// finally even if logging the start throws.
				CDtDefines.Logger.LogFunctionStart(base.GetType().Name + "." + CIwLogger.GetMethodName("GetInitialData"), null, null);
				result = null;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(base.GetType().Name + "." + CIwLogger.GetMethodName("GetInitialData"), null, null);
			}
			return result;
		}
		public bool CanExecute(int i_commandId)
		{
			return false;
		}
		public void Execute(int i_commandId)
		{
		}
		public BackgroundWorker GetBusinessWorker(int i_index)
		{
			return null;
		}
		public object GetCommand(int i_index)
		{
			return null;
		}
		public void Shutdown(object i_logicViewModel)
		{
		}
		public void SaveUserSettings()
		{
		}
		public void DisconnectLibrary(string i_libraryRootPath, string i_libraryPath)
		{
		}
	}
}
