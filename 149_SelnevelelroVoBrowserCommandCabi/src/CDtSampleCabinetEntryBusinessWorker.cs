/*
 * Creates the sample library through the CDtLibraryManager singleton, calling createSampleLibrary
 * via LogicViewModel.Agent.Invoke. On Success it refreshes the navigation pane items, and the
 * finally block starts the beginners' process monitor. createSampleLibrary turns every exception
 * into an Error result, with a separate error-property key for each known DMS exception type.
 * NavigationPanePlugInPointManager is set by CDtSampleCabinetEntryCommand before the worker runs.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.DMS;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
	/// <summary>
	/// サンプルキャビネット誘導BusinessWorker
	/// </summary>
	public class CDtSampleCabinetEntryBusinessWorker : CDtCabinetBusinessWorkerBase
	{
		/// <summary>
		/// ナビゲーションペインプラグインポイントマネージャー
		/// </summary>
		public CDtNavigationPanePlugInPointManager NavigationPanePlugInPointManager
		{
			// SetNavigationPaneItem reads this after a successful creation, so it must be assigned
			// before RunWorkerAsync.
			get;
			set;
		}

		/// <summary>
		/// サンプルライブラリを作成するためのデリゲート
		/// </summary>
		/// <returns>処理結果</returns>
		private delegate CDtResultData CreateSampleLibraryDelegate();

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtSampleCabinetEntryBusinessWorker()
			: base()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				// Each run of this worker goes through doSampleCabinetEntryWorkEventHandler.
				this.DoWork += this.doSampleCabinetEntryWorkEventHandler;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 実行
		/// </summary>
		/// <param name="sender">送信元BusinessWorker</param>
		/// <param name="e">BackgroundDoEventArgs</param>
		private void doSampleCabinetEntryWorkEventHandler(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			CDtResultData result = null;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				result = new CDtResultData();

				// When no library manager instance exists, nothing is created and the fresh
				// CDtResultData is returned as it stands.
				if (CDtLibraryManager.GetInstance() != null)
				{
					CreateSampleLibraryDelegate act = new CreateSampleLibraryDelegate(createSampleLibrary);
					// createSampleLibrary catches every exception, so failures come back as an
					// Error result here rather than as a throw.
					result = this.LogicViewModel.Agent.Invoke(act, new object[] { }) as CDtResultData;
					if (result.Result.Equals(DtResultType.Success))
					{
						// The navigation pane is refreshed only on Success, and an empty
						// library-data list is passed.
						CDtCabinetUpdateCommon.SetNavigationPaneItem(this.LogicViewModel, this.NavigationPanePlugInPointManager, new List<CDtLibraryData>());
					}
				}
			}
			finally
			{
				e.Result = result;

				// 実行結果が正常終了の場合、監視を開始する
				if (DtResultType.Success.Equals(result.Result))
				{
					// The monitor starts after e.Result is stored, and only on Success.
					CDtProcessMonitor.StartMonitorForBeginners(this.LogicViewModel);
				}
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", result.Result);
			}
		}

		/// <summary>
		/// サンプルライブラリを作成する。
		/// </summary>
		/// <returns>処理結果</returns>  
		private CDtResultData createSampleLibrary()
		{
			try
			{
				CDtResultData result = new CDtResultData();

				CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				try
				{
					CDtDefines.Logger.LogComment(15u, "CDtLibraryManager:CreateSampleLibrary at {0}", MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

					// The owner window from OwnerWindowInfo is passed as the owner for whatever
					// the library manager shows.
					CDtLibraryManager.GetInstance().CreateSampleLibrary(this.OwnerWindowInfo.OwnerWindow);
				}
				catch (DMS.Exception.CDtXmlLoadException loadException)
				{
					// The specific catch blocks come before the general Exception catch so that
					// each DMS exception type gets its own error-property key.
					CDtDefines.Logger.LogErrorException(loadException);
					result.Result = DtResultType.Error;
					result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(loadException, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
				}
				catch (DMS.Exception.CDtLibraryDuplicatedException duplicatedException)
				{
					CDtDefines.Logger.LogErrorException(duplicatedException);
					result.Result = DtResultType.Error;
					result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(duplicatedException, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));

				}
				catch (DMS.Exception.CDtPlugInLoadException pluginloadException)
				{
					CDtDefines.Logger.LogErrorException(pluginloadException);
					result.Result = DtResultType.Error;
					result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(pluginloadException, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
				}
				catch (DMS.Exception.CDtPlugInNotFoundException pluginnotfoundException)
				{
					CDtDefines.Logger.LogErrorException(pluginnotfoundException);
					result.Result = DtResultType.Error;
					result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(pluginnotfoundException, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
				}
				catch (DMS.Exception.CDtPasswordDBException passwordException)
				{
					CDtDefines.Logger.LogErrorException(passwordException);
					result.Result = DtResultType.Error;
					result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(passwordException, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("041"));

				}
				catch (DMS.Exception.CDtLibraryCountOverException countException)
				{
					CDtDefines.Logger.LogErrorException(countException);
					result.Result = DtResultType.Error;
					// Count-over is the only case that uses a different message id, MG_FLV_0129.
					result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(countException, "MG_FLV_0129", CDtBrowserErrorCodeManager.Instance.GetProperty("051"));
				}
				catch (Exception exception)
				{
					CDtDefines.Logger.LogErrorException(exception);
					result.Result = DtResultType.Error;
					// Any other exception falls back to the generic error-property key.
					result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("061"));

				}

				return result;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}
	}
}
