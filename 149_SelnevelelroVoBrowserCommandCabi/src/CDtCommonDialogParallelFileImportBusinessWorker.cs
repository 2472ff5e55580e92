/*
 * Runs as a BackgroundWorker that imports files from a cabinet location into the common dialog,
 * handing the copying to a parallel importer. DoWork unpacks a seven-slot collection from
 * RunWorkerArgument and checks for cancellation. connectRootNode then connects the root node and
 * resolves the target cabinet from the first selected item's address. CDtParallelFileImporter
 * receives the file paths and download properties, and its result data becomes e.Result.
 * Cancellation is checked between stages and again in finally, where it overrides any outcome;
 * exceptions are mapped by type to different error messages.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Net;
using System.Reflection;
using System.Windows.Threading;

using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
	/// <summary>
	/// 共通ダイアログの下位からのファイル取得を行うバックグラウンドワーカー
	/// </summary>
	[CLSCompliant(false)]
	public class CDtCommonDialogParallelFileImportBusinessWorker : CDtCabinetBusinessWorkerBase, IDtBrowserBackgroundWorker
	{
		#region プロパティ
		/// <summary>
		/// BackgroundWorkerに渡すパラメータ
		/// </summary>
		/// <remarks>
		/// 以下を格納したList
		///  [0] : CDtLogicViewModel
		///  [1] : IDtRootItemInfo
		///  [2] : CDtBrowserDialogOwnerWindowInfo
		///  [3] : List&lt;CDtTreeItemViewModel&gt;
		///  [4] : List&lt;String&gt;
		///  [5] : IList&lt;CDtItemProperty&gt;
		///  [6] : CDtLibraryFileData
		/// </remarks>
		public object RunWorkerArgument {
			// Must be a Collection<object> in the documented slot order before the worker starts;
			// anything else is rejected at the start of DoWork.
			get;
			set;
		}

		#endregion // プロパティ

		#region BackgroundWorker

		/// <summary>
		/// BackgroundWorker
		/// </summary>
		public BackgroundWorker BrowserBackgroundWorker {
			// Returns the instance itself so callers can start and cancel it through the
			// interface.
			get { return this; }
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtCommonDialogParallelFileImportBusinessWorker()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

				this.DoWork += this.doFileImportBusinessWorker;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
			}
		}



		/// <summary>
		/// BackgroundWorker
		/// </summary>
		/// <param name="e">イベントオブジェクト</param>
		/// <exception cref="ArgumentNullException">eの値がnullです</exception>
		private void doFileImportBusinessWorker(object sender, DoWorkEventArgs e)
		{
			CDtDefines.Logger.LogPerformanceStart(@"Parallel Import File");

			var outputResultData = new CDtResultData();

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("doFileImportBusinessWorker"));
				if (e == null)
				{
					e = CDtBrowserUtility.ValidateArgument<DoWorkEventArgs>(e, "e");
				}

				// 引数整理
				Collection<object> paramList = this.RunWorkerArgument as Collection<object>;
				// The ArgumentException is caught by the general catch below, giving an Error
				// result with error code "011".
				if(paramList == null)
				{
					throw new ArgumentException("ArgumentNullException : RunWorkerArgument is different.");
				}

				LogicViewModel = paramList[0] as CDtLogicViewModel;
				// Slot [1] is read twice: as the root node and as a cabinet; Cabinet stays null
				// unless the root is a CDtCabinet, and connectRootNode replaces it later anyway.
				RootNode = paramList[1] as IDtRootItemInfo;
				Cabinet = paramList[1] as CDtCabinet;
				var tempOwner = paramList[2] as CDtBrowserDialogOwnerWindowInfo;
				// A new owner-info object is built from the passed one instead of keeping the
				// caller's reference.
				this.OwnerWindowInfo = new CDtBrowserDialogOwnerWindowInfo(tempOwner);
				var itemList = paramList[3] as List<CDtTreeItemViewModel>;
				var filePathList = paramList[4] as List<string>;
				var downloadProperty = paramList[5] as IList<CDtItemProperty>;
				var fileData = paramList[6] as CDtLibraryFileData;
				// A null or wrongly typed slot [6] throws here and ends as the generic Error
				// result.
				var canCheckinFileOverwrite = fileData.CanFileOverwrite;

				// Cancelling before any connection work returns Cancel without touching the root
				// node.
				if (this.CancellationPending)
				{
					outputResultData.Result = DtResultType.Cancel;
					return;
				}

				// A missing root node is reported as an error (MG_FLV_0188), not as None.
				if (this.RootNode == null)
				{
					outputResultData.Result = DtResultType.Error;
					outputResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0188", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
					return;
				}

				//ルートノード接続
				outputResultData = this.connectRootNode(this.RootNode, itemList[0].ViewItem.Address, this.LogicViewModel.Agent.OwnerWindow.Dispatcher);
				// connectRootNode's result replaces outputResultData, so its error or Cancel
				// result is returned as is; the first item's address and the view model's
				// owner-window dispatcher drive the connection.
				if (!DtResultType.Success.Equals(outputResultData.Result))
				{
					return;
				}

				if (this.CancellationPending)
				{
					outputResultData.Result = DtResultType.Cancel;
					return;
				}

				// 並列化ファイル取得処理
				var sourceParentItem = CDtViewItemInfoAdapter.CreateInstance(
					CDtBrowserPathUtility.ConcatSeparator(itemList[0].ViewItem.Address),
					CDtBrowserPathUtility.ConcatSeparator(((IDtLocationData)itemList[0].ViewItem).Location),
					CDtBrowserPathUtility.ConcatSeparator(((IDtLocationData)itemList[0].ViewItem).IdLocation));
				// The source parent is built from the first selected item's address, location and
				// id-location, each passed through ConcatSeparator; the using block disposes the
				// importer even if Execute throws.
				using (var fileImporter = new CDtParallelFileImporter(this, null, this.OwnerWindowInfo, this.Cabinet, sourceParentItem, filePathList, downloadProperty, null, false, canCheckinFileOverwrite))
				{
					// 各処理ファイルでダウンロード処理を実行
					fileImporter.Execute();
					// The importer's own result data becomes the worker's result, replacing the
					// connection result.
					outputResultData = fileImporter.ResultData;
				}
			}
			catch (CIwException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				outputResultData.Result = DtResultType.Error;

				// Library exceptions get a scenario-specific message chosen with the current
				// cabinet, which may still be null if the failure came before connection.
				CDtMessageDataCommon.SetScenarioCommonErrorMessage(ex, outputResultData, this.Cabinet);
			}
			catch (WebException wex)
			{
				CDtDefines.Logger.LogErrorException(wex);
				// Result is not assigned in this handler itself; the helper fills the result data
				// from the web exception.
				CDtExceptionUtility.SetErrorMessageCaseWebExcetion(wex, outputResultData);
			}
			catch (OutOfMemoryException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				// Out-of-memory failures get their own message without extra context.
				CDtMessageDataCommon.SetOutOfMemoryMessage(outputResultData, null, null);
			}
			catch(Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				outputResultData.Result = DtResultType.Error;
				outputResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
			}
			finally
			{
				// A cancel request that arrives during any stage overrides the final result, even
				// a successful import.
				if(this.CancellationPending)
				{
					outputResultData.Result = DtResultType.Cancel;
				}

                // 結果をイベントに置く
				e.Result = outputResultData;
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("doFileImportBusinessWorker"),"Result = {0}",outputResultData.Result);
				CDtDefines.Logger.LogPerformanceEnd(@"Parallel Import File");
			}
		}

		/// <summary>
		/// ルートノードの接続
		/// </summary>
		private CDtResultData connectRootNode(IDtRootItemInfo io_rootItemInfo, string i_selectedPath, Dispatcher i_dispatcher)
		{
			var result = new CDtResultData();

			// 接続処理
			if (!((IDtRootItemConnectInfo)io_rootItemInfo).IsConnected)
			{
				// Connection only happens when the root is not yet connected; a failure copies all
				// four result fields and stops before resolving the cabinet.
				var connectionResult = CDtCabinetUtility.ConnectRootItemInfoForCommonDialogBW(i_dispatcher, this.OwnerWindowInfo, io_rootItemInfo);
				if (!DtResultType.Success.Equals(connectionResult.Result))
				{
					result.Result = connectionResult.Result;
					result.ErrorMessageData = connectionResult.ErrorMessageData;
					result.ErrorType = connectionResult.ErrorType;
					result.DetailData = connectionResult.DetailData;
					return result;
				}
			}

			// Checked after the possibly slow connection so a cancel during connect skips the
			// cabinet lookup.
			if (this.CancellationPending)
			{
				result.Result = DtResultType.Cancel;
				return result;
			}

			// Cabinet is overwritten by the lookup for the selected path; a fresh CDtResultData is
			// passed, so any messages the lookup writes there are discarded.
			this.Cabinet = CDtCabinetGetListCommon.GetCabinetFromPath(i_selectedPath, io_rootItemInfo, this.OwnerWindowInfo, this.LogicViewModel, new CDtResultData());
			if (this.Cabinet == null)
			{
				CDtDefines.Logger.LogComment(CDtLogLevel.TRACE, "It failed in the acquisition of CDtCabinet. {0} at {1}", i_selectedPath, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				result.Result = DtResultType.Error;
				result.ErrorType = DtResultErrorType.Error;
				result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
				return result;
			}

			// A cabinet without upload capability is an error (MG_FLV_0273, code "031"); execution
			// falls through to the shared return with that result.
			if (!this.Cabinet.CanUpload)
			{
				CDtDefines.Logger.LogComment(CDtLogLevel.TRACE, "This cabinet has not upload capabirity. {0}", MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				result.Result = DtResultType.Error;
				result.ErrorType = DtResultErrorType.Error;
				result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0273", CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
			}
			return result;
		}

		#endregion // BackgroundWorker

	}
}
