/*
 * Refreshes the document list of a fax library cabinet, either on the caller's thread through
 * RunWorkerSync or through the DoWork handler registered in the constructor. Both paths go through
 * UpdateItemList. It takes an object array whose first element is a tree item view model, finds
 * the cabinet at the model's logical root, and asks a connected fax library cabinet to raise its
 * items-changed event. Failures come back in a CDtResultData instead of being thrown. Clear and
 * UpdateNavigationPane do nothing.
 */
using System;
using System.Windows;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
	public class CDtFaxLibraryUpdateItemListBusinessWorker : CDtCabinetBusinessWorkerBase, IDtUpdateItemBusinessWorker, IDtFaxLibraryUpdateItemBusinessWorker
	{
		#region プロパティ

		[CLSCompliant(false)]
		public Selnevel.elroVo.Common.Data.CDtThumbnailsRequest ThumbnailsRequest { get; set; }

		#endregion

		#region メンバ変数

		private int m_invokeItemsChangedEventInterval = 10;

		#endregion

		#region Contractor

		public CDtFaxLibraryUpdateItemListBusinessWorker()
		{
			// Each time DoWork is raised, its argument is routed to UpdateItemList and the outcome
			// is stored as the event result.
			this.DoWork += new System.ComponentModel.DoWorkEventHandler(DoUpdateItemListWorkEventHandler);
			// The initial value of 10 is replaced here by the number the helper returns for the
			// interval setting key.
			m_invokeItemsChangedEventInterval = CDtProtocolHandlerHelper.GetNumberProperty(10, "ProtocolHandler.InvokeItemsChangedEvent.Interval", "10");
		}

		#endregion

		#region IDtUpdateItemBusinessWorker メンバ
		/// <summary>
		/// 処理の実行
		/// </summary>
		/// <param name="i_argument">処理を行う引数</param>
		public object RunWorkerSync(object i_argument)
		{
			// Runs on the caller's thread and, unlike the DoWork path, writes no start or end log
			// entries.
			return UpdateItemList(i_argument);
		}

		/// <summary>
		/// クリア
		/// </summary>
		/// <param name="i_directoryItemViewModel">DirectoryItemViewModel</param>
		public void Clear(object i_directoryItemViewModel)
		{
		}

		/// <summary>
		/// ナビゲーションペイン更新
		/// </summary>
		/// <param name="i_window">対象Window</param>
		/// <param name="i_directoryItemViewModel">ドキュメント一覧ビューモデル</param>
		public void UpdateNavigationPane(Window i_window, object i_directoryItemViewModel)
		{
		}
		#endregion

		#region IDtUpdateItemBusinessWorker メンバ

		/// <summary>
		/// ItemsChangedEventの送信間隔
		/// </summary>
		public int GetInvokeItemsChangedEventInterval()
		{
			return m_invokeItemsChangedEventInterval;
		}

		#endregion

		#region メソッド


		/// <summary>
		/// ドキュメント一覧更新処理
		/// </summary>
		/// <param name="i_argument">引数</param>
		/// <returns>結果</returns>
		protected virtual CDtResultData UpdateItemList(object i_argument)
		{
			CDtResultData resultData = new CDtResultData();
			CDtTreeItemViewModel viewModel = null;

			try
			{
				// The argument must be an object array; null or any other type is reported as a
				// failure.
				object[] args = i_argument as object[];
				if (args == null)
				{
					resultData.Result = DtResultType.Failure;
					CDtDefines.Logger.LogError("UpdateItemList args == null");
					return resultData;
				}

				// Only the first element is read; an empty array throws IndexOutOfRangeException,
				// which the general catch turns into a failure.
				viewModel = args[0] as CDtTreeItemViewModel;
				if (viewModel == null)
				{
					resultData.Result = DtResultType.Failure;
					CDtDefines.Logger.LogError("UpdateItemList args == null");
					return resultData;
				}
				// If the root is not a fax library cabinet, nothing is done and resultData keeps
				// the Result it was constructed with rather than Failure.
				CDtCabinet cabinet = viewModel.LogicalRootNode.ViewItem as CDtCabinet;
				if (cabinet != null && cabinet.IsFaxLibrary)
				{
					if (!cabinet.IsConnected)
					{
						resultData.Result = DtResultType.Failure;
						CDtDefines.Logger.LogComment(15u, "IsConnected:{0}", cabinet.IsConnected);
						return resultData;
					}

					// The list is not rebuilt here; raising the cabinet's event leaves the refresh
					// to its listeners.
					cabinet.InvokeItemsChangedEvent();
				}
			}
			catch (CDtDMSException de)
			{
				CDtDefines.Logger.LogErrorException(de);
				resultData.Result = DtResultType.Failure;
				// Only DMS exceptions are marked as warnings; both catches use the same message ID
				// but different error code keys.
				resultData.ErrorType = DtResultErrorType.Warning;
				resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(de, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
			}
			catch (Exception e)
			{
				CDtDefines.Logger.LogErrorException(e);
				resultData.Result = DtResultType.Failure;
				resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
			}
			return resultData;
		}

		/// <summary>
		/// ドキュメント一覧更新スレッドイベントハンドラ
		/// </summary>
		/// <param name="sender">送信者</param>
		/// <param name="e">引数</param>
		protected void DoUpdateItemListWorkEventHandler(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			// Created up front so the finally block always has a result to store and log, even
			// when e is null.
			CDtResultData resultData = new CDtResultData();

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("DoUpdateItemListWorkEventHandler"));

				if (e != null)
				{
					resultData = UpdateItemList(e.Argument);
				}
			}
			finally
			{
				if (e != null)
				{
					e.Result = resultData;
				}

				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("DoUpdateItemListWorkEventHandler"), "Result = {0}", resultData.Result);
			}
		}
		#endregion
	}
}
