/*
 * Runs the re-preview/edit request for one selected item on a background worker. It checks, where
 * it applies, that a cached copy still matches the cabinet, makes sure the item can be handled,
 * obtains a local file and hands that file to the editor process. A cabinet document goes through
 * an existence check, a checkout and a download, while a working-folder item uses the file already
 * on disk. The steps share one CDtResultData: a step that fails marks it Failure and the worker
 * stops, and any exception is turned into a message in the same object. If this command took the
 * checkout and the run then fails, the checkout is cancelled before the completion handler either
 * collapses the file list pane or shows the error.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;

using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;



namespace Selnevel.elroVo.Browser.Command.Cabinet
{
	/// <summary>
	/// 再プレビュー/編集指示コマンドの処理を行うコマンドです。
	/// </summary>
	public class CDtPreviewEditStartCommand : CDtCommandBase
	{
		//========================================//
		//  Private Field                         //
		//========================================//

		private IDtViewItemInfo m_targetViewItemInfo;
		/// <summary>
		/// Set in the constructor from the selected item. When that item is an IsThereforeItem
		/// wrapper, this holds its OriginalPreviewItemInfo instead. It is null when the item is not
		/// a CDtFileItemWrapper, and later steps use that to choose between the cabinet path and
		/// the working-folder path.
		/// </summary>
		private CDtFileItemWrapper m_targetFileItemWrapper;
		/// <summary>
		/// Non-null only when the selected item is a CDtWorkingFolderItem. GetDownloadReturnType
		/// checks it first and then uses the file already on local disk instead of checking the
		/// file out.
		/// </summary>
		private CDtWorkingFolderItem m_targetWorkingFolderItem;
		/// <summary>
		/// Taken from the checkout result's DetailData in checkOut and passed to the download, so
		/// the file is fetched in the mode the checkout produced.
		/// </summary>
		private DtCheckoutMode m_checkOutMode;
		// チェックアウトをした場合は`true`を代入
		private bool m_checkoutFlg = false;
		// チェックアウト時のファイルアイテム情報の保存
		private CDtFileItem m_fileItem;

		//========================================//
		//  Public Property                       //
		//========================================//

		/// <summary>
		/// アプリケーションの処理状態に関するカーソル形状を取得します。
		/// </summary>
		public override Cursor ExecutingMouseCursor
		{
			get
			{
				// A wait cursor is shown while the command runs.
				return Cursors.Wait;
			}
		}

		//========================================//
		//  Public Method                         //
		//========================================//

		/// <summary>
		/// 新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="i_logicViewModel">論理層のビューモデル。</param>
		/// <param name="i_commandParameter">コマンドのパラメータ。</param>
		/// <param name="i_selectedtreeItem">選択されたカビネットツリー。</param>
		/// <param name="i_viewItemInfo">選択されたファイルアイテムの情報。</param>
		public CDtPreviewEditStartCommand(CDtLogicViewModel i_logicViewModel,
										  CDtCommandParameter i_commandParameter,
										  CDtTreeItemViewModel i_selectedtreeItem,
										  IDtViewItemInfo i_viewItemInfo) :
			base(i_logicViewModel, i_commandParameter, i_selectedtreeItem)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

				// The item is kept as given, because PreviewEditStart sends its Address to the
				// editor even when the wrapper below is replaced.
				this.m_targetViewItemInfo = i_viewItemInfo;
				this.m_targetFileItemWrapper = i_viewItemInfo as CDtFileItemWrapper;
				// For an IsThereforeItem the preview works on the item it was made from. If
				// OriginalPreviewItemInfo is not a CDtFileItemWrapper, the field becomes null and
				// the command takes the working-folder or failure path.
				if ((null != this.m_targetFileItemWrapper) && (this.m_targetFileItemWrapper.IsThereforeItem))
				{
					this.m_targetFileItemWrapper = this.m_targetFileItemWrapper.OriginalPreviewItemInfo as CDtFileItemWrapper;
				}
				this.m_targetWorkingFolderItem = i_viewItemInfo as CDtWorkingFolderItem;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
			}
		}

		/// <summary>
		/// コマンドを実行します。
		/// </summary>
		public override void Execute()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

				// Both handlers are attached before RunWorkerAsync, so the work and its completion
				// are wired before the worker can start. The DoWork handler puts a CDtResultData
				// into the event's Result for CompletedEventHandler to read.
				this.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.CompletedEventHandler);
				this.Worker.DoWork += new DoWorkEventHandler(this.DoPreviewEditStartWorkEventHandler);
				this.Worker.RunWorkerAsync();
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
			}
		}

		/// <summary>
		/// 作り直しプレビューを開始するノンブロック処理です。このメソッドはスレッドプール上のスレッドから呼び出されます。
		/// </summary>
		/// <param name="i_sender">イベントソース。</param>
		/// <param name="i_e">イベントデータ。</param>
		protected void DoPreviewEditStartWorkEventHandler(object i_sender, DoWorkEventArgs i_e)
		{
			// Created up front so that an exception thrown before any step returns still has an
			// object in which to record the failure.
			var resultData = new CDtResultData();

			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

				// Steps run in this order and stop at the first whose Result is not Success. Later
				// steps depend on earlier ones: GetDownloadReturnType assumes
				// PreparePreviewEditStart has confirmed that either a file wrapper with a FileItem
				// or a working-folder item is present.
				resultData = this.CheckCacheDateTime();
				if (!DtResultType.Success.Equals(resultData.Result))
				{
					return;
				}

				resultData = this.PreparePreviewEditStart();
				if (!DtResultType.Success.Equals(resultData.Result))
				{
					return;
				}

				// This step reports through the resultData passed in rather than through its
				// return value, so the check below reads the same object again.
				var downloadedReturnInfo = this.GetDownloadReturnType(resultData);
				if (!DtResultType.Success.Equals(resultData.Result))
				{
					return;
				}

				// PreviewEditStart copies the editor's answer into resultData. A WebException it
				// rethrows lands in the WebException catch below.
				this.PreviewEditStart(downloadedReturnInfo, resultData);
			}
			catch (CDtInvalidItemNameException e)
			{
				// Each catch logs the exception and fills resultData with Failure, a message id
				// and an error code. Most use a fixed id, while the cabinet-related ones let
				// CDtCabinetHelper pick the id from the cabinet and the exception.
				CDtDefines.Logger.LogErrorException(e);
				resultData.Result = DtResultType.Failure;
				resultData.ErrorType = DtResultErrorType.Error;
				resultData.ErrorMessageData = e.DisplayMessageData;
			}
			catch (CDtItemNotFoundException e)
			{
				CDtDefines.Logger.LogErrorException(e);
				resultData.Result = DtResultType.Failure;
				resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
					e,
					CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(this.Cabinet, e),
					CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
			}
			catch (CDtUnauthorizedAccessException e)
			{
				CDtDefines.Logger.LogErrorException(e);
				resultData.Result = DtResultType.Failure;
				resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
					e,
					CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(this.Cabinet, e),
					CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
			}
			catch (CDtCredentialException e)
			{
				CDtDefines.Logger.LogErrorException(e);
				resultData.Result = DtResultType.Failure;
				resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
					e,
					CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(this.Cabinet, e),
					CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
			}
			catch (PathTooLongException e)
			{
				// PathTooLongException and FileNotFoundException derive from IOException, so they
				// are caught before the general IOException handler to get their own messages.
				CDtDefines.Logger.LogErrorException(e);
				resultData.Result = DtResultType.Failure;
				resultData.ErrorType = DtResultErrorType.Error;
				resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, "MG_FLV_0093", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
			}
			catch (FileNotFoundException e)
			{
				CDtDefines.Logger.LogErrorException(e);
				resultData.Result = DtResultType.Failure;
				resultData.ErrorType = DtResultErrorType.Error;
				resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
					e,
					CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(this.Cabinet, e),
					CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
			}
			catch (IOException e)
			{
				CDtDefines.Logger.LogErrorException(e);
				resultData.Result = DtResultType.Failure;
				resultData.ErrorType = DtResultErrorType.Error;
				resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, "MG_FLV_0099", CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
			}
			catch (UnauthorizedAccessException e)
			{
				CDtDefines.Logger.LogErrorException(e);
				resultData.Result = DtResultType.Failure;
				resultData.ErrorType = DtResultErrorType.Error;
				resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
			}
			catch (CDtAccessDeniedException e)
			{
				CDtDefines.Logger.LogErrorException(e);
				resultData.Result = DtResultType.Failure;
				resultData.ErrorType = DtResultErrorType.Error;
				resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
					e,
					"MG_PRV_0009",
					CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
			}
			catch (CDtDMSArgumentException e)
			{
				CDtDefines.Logger.LogErrorException(e);
				resultData.Result = DtResultType.Failure;
				resultData.ErrorType = DtResultErrorType.Error;
				resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, "MG_FLV_0020", CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
			}
			catch (CDtAddressMaxLengthOverException e)
			{
				CDtDefines.Logger.LogErrorException(e);
				resultData.Result = DtResultType.Failure;
				resultData.ErrorType = DtResultErrorType.Error;
				resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, "MG_FLV_0093", CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(e.HexadecimalErrorCode));
			}
			catch (CDtDBLockedException e)
			{
				CDtDefines.Logger.LogErrorException(e);
				resultData.Result = DtResultType.Failure;
				resultData.ErrorType = DtResultErrorType.Error;
				resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, "MG_FLV_0185", CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
			}
			catch (CIwException e)
			{
				// Any CIwException not matched by the handlers above gets its message from the
				// common scenario helper.
				CDtDefines.Logger.LogErrorException(e);
				resultData.Result = DtResultType.Failure;
				CDtMessageDataCommon.SetScenarioCommonErrorMessage(e, resultData, this.Cabinet);
			}
			catch (WebException e)
			{
				// Unlike the other handlers, this one does not set Result itself;
				// CDtExceptionUtility fills resultData for the web error.
				CDtDefines.Logger.LogErrorException(e);
				CDtExceptionUtility.SetErrorMessageCaseWebExcetion(e, resultData);
			}
			catch (Exception e)
			{
				// Last resort for anything else, reported with MG_PRV_0009 and code 041.
				CDtDefines.Logger.LogErrorException(e);
				resultData.Result = DtResultType.Failure;
				resultData.ErrorType = DtResultErrorType.Error;
				resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, "MG_PRV_0009", CDtBrowserErrorCodeManager.Instance.GetProperty("041"));
			}
			finally
			{
				// m_checkoutFlg is set only when checkOut took a new checkout, so a failure after
				// that point undoes it here. A failure before the checkout, or a file the user had
				// already checked out, leaves the checkout state alone.
				if (!DtResultType.Success.Equals(resultData.Result) && this.m_checkoutFlg)
				{
					this.doCheckoutCancel();
				}

				// The outcome reaches the completion handler through the event's Result, including
				// when a step returned early.
				if (i_e != null)
				{
					i_e.Result = resultData;
				}

				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", resultData.Result);
			}
		}

		/// <summary>
		/// [再プレビュー/編集指示]ノンブロック処理の完了を受け取るイベントハンドラです。
		/// このメソッドはスレッドプール上のスレッドから呼び出されます。
		/// </summary>
		/// <param name="i_sender">イベントソース。</param>
		/// <param name="i_e">イベントデータ。</param>
		protected void CompletedEventHandler(object i_sender, RunWorkerCompletedEventArgs i_e)
		{
			CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

			// 引数検証を行う。
			if (ReferenceEquals(i_e, null))
			{
				i_e = CDtBrowserUtility.ValidateArgument<RunWorkerCompletedEventArgs>(i_e, "i_e");
			}

			// This is the object the DoWork handler placed in Result.
			var result = i_e.Result as CDtResultData;

			// There are three outcomes. Success collapses the file list view pane. Failure shows
			// the stored message in a box owned by the agent's window. Any other Result only
			// refreshes command availability.
			if (DtResultType.Success.Equals(result.Result))
			{
				// 処理の完了後、「一覧画面」に切り替える。
				LogicViewModel.Agent.SetFileListViewPaneVisibility(Visibility.Collapsed);
			}
			else if (DtResultType.Failure.Equals(result.Result))
			{
				// Nonblock処理に異常があった場合、エラーメッセージを表示する。
				CDtBrowserMessageBoxHelper.ShowMessageBox(this.LogicViewModel.Agent.OwnerWindow, result.ErrorMessageData);
			}
			else
			{
				CDtUIAgent.ChangeCanExecute();
			}

			CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
		}

		/// <summary>
		/// ドキュメントの日時の整合チェックを行います。
		/// </summary>
		/// <returns>処理の結果情報。</returns>
		protected virtual CDtResultData CheckCacheDateTime()
		{
			var resultData = new CDtResultData();
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

				// Only a cabinet file item is checked. Working-folder items, or a missing FileItem
				// or Cabinet, leave resultData untouched.
				if (this.m_targetFileItemWrapper != null && !ReferenceEquals(null, this.m_targetFileItemWrapper.FileItem))
				{
					if (this.Cabinet != null)
					{
						// The cache comparison is skipped for direct-reference cabinets unless
						// location sharing is accepted. PreviewEditStart uses the same split to
						// set IsRepreviewAtSave.
						if (this.Cabinet.FileDirectReference == false || this.Cabinet.AcceptLocationSharing == true)
						{
							CDtFileCacheData cacheData =
							CDtFileCacheManager.GetFileCacheData(this.m_targetFileItemWrapper.FileItem.Location,
															 this.Cabinet.IsThereforeLibrary,
															 this.Cabinet.Address);

							// When a cached copy exists, the item's metadata is fetched again from
							// the cabinet and compared using EqualModifiedAndSize. If that reports
							// a difference, for example a different size, the step fails with
							// MG_FLV_0248 and code 101.
							if (cacheData.IsFileCached == true)
							{
								// Exceptions from GetItem are not caught here and reach the DoWork
								// handler's catches. A null metaItem passes the check.
								CDtItem metaItem =
								this.Cabinet.GetItem(null,
													 null,
													 this.m_targetFileItemWrapper.FileItem);
								if ((null != metaItem) && !cacheData.EqualModifiedAndSize(metaItem))
								{
									resultData.Result = DtResultType.Failure;
									resultData.ErrorType = DtResultErrorType.Error;
									resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
										"MG_FLV_0248",
										CDtBrowserErrorCodeManager.Instance.GetProperty("101"));
								}
							}
						}
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
			}

			return resultData;
		}

		/// <summary>
		/// 編集開始の準備を行います。
		/// </summary>
		/// <returns>処理の結果情報。</returns>
		protected virtual CDtResultData PreparePreviewEditStart()
		{
			var resultData = new CDtResultData();

			// Without a navigation tree item, every case falls through to the failure at the end.
			if (this.NavigationTreeItem != null)
			{
				// A cabinet file needs no preparation here; its checkout and download happen in
				// GetDownloadReturnType.
				if (this.m_targetFileItemWrapper != null
					&& this.m_targetFileItemWrapper.FileItem != null
					&& this.Cabinet != null)
				{
					return resultData;
				}

				if (this.m_targetWorkingFolderItem != null)
				{
					// A working-folder item first queues a thumbnail request for the selected
					// navigation node and the current list type, and is then accepted.
					this.LogicViewModel.ThumbnailManager.AddCreateThumbnailQueue(
						this.m_targetWorkingFolderItem,
						LogicViewModel.Agent.Browser.Status.SelectedNavigationNode,
						LogicViewModel.Agent.Browser.Status.FileListData.FileListType);
					return resultData;
				}
			}

			// Reached when no navigation item is set, or when the selected item is neither a
			// usable file wrapper nor a working-folder item.
			resultData.Result = DtResultType.Failure;
			resultData.ErrorType = DtResultErrorType.Error;
			resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
				null,
				"MG_PRV_0009",
				CDtBrowserErrorCodeManager.Instance.GetProperty("051"));
			return resultData;
		}


		/// <summary>
		/// 編集開始に必要な情報を取得します。
		/// </summary>
		/// <param name="io_resultData">処理結果の情報。</param>
		/// <returns>ダウンロード再実行の戻り値情報。</returns>
		protected virtual DtDownloadData GetDownloadReturnType(CDtResultData io_resultData)
		{
			DtDownloadData resultDownload = new DtDownloadData();

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

				// 引数検証を行う。
				if (null == io_resultData)
				{
					io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
				}

				// In the working-folder branch no download is made. m_fileItem is built from the
				// local document path, with its size and modified time copied, and the local file
				// itself is handed to the editor.
				if (this.m_targetWorkingFolderItem != null)
				{
#pragma warning disable 618
					var location = CDtAbstractItemWrapperHelper.ConvertToLocation(this.m_targetWorkingFolderItem.DocumentFilePath);
#pragma warning restore 618
					this.m_fileItem = CDtCommonDataUtility.CreateFileItem(location);
					this.m_fileItem.FileSize = this.m_targetWorkingFolderItem.FileSize;
					this.m_fileItem.Modified = this.m_targetWorkingFolderItem.Modified;

					// ローカルからダウンロードされたものを入手
					resultDownload.FilePath = this.m_targetWorkingFolderItem.DocumentFilePath;
					if (!File.Exists(resultDownload.FilePath))
					{
						CDtDefines.Logger.LogError("resultDownload.FilePath is not Found");
						io_resultData.Result = DtResultType.Failure;
						io_resultData.ErrorType = DtResultErrorType.Error;
						io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
							null,
							"MG_FLV_0041",
							CDtBrowserErrorCodeManager.Instance.GetProperty("061"));
						return resultDownload;
					}

					// IsExist marks the file as already local. PreviewEditStart therefore keeps
					// isExist true and sends no modified time.
					resultDownload.IsExist = true;
				}
				else
				{
					// The cabinet branch is reached only when PreparePreviewEditStart accepted a
					// file wrapper, so m_targetFileItemWrapper is set here.
					this.m_fileItem = this.m_targetFileItemWrapper.FileItem;

					// キャビネット上にファイルの存在確認
					if (!this.checkFileExist(io_resultData))
					{
						return resultDownload;
					}

					// checkOut replaces m_fileItem and may set m_checkoutFlg, so any failure from
					// here on leads to a checkout cancel in the DoWork handler's finally block.
					resultDownload = this.checkOut(io_resultData);
					if (!DtResultType.Success.Equals(io_resultData.Result))
					{
						return resultDownload;
					}

					// A null path and an empty path are told apart by codes 071 and 081. Because
					// null is tested first, the IsNullOrEmpty check below only catches an empty
					// string.
					if (ReferenceEquals(resultDownload.FilePath, null))
					{
						io_resultData.Result = DtResultType.Failure;
						io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
							null,
							"MG_FLV_0019",
							CDtBrowserErrorCodeManager.Instance.GetProperty("071"));
						return resultDownload;
					}

					if (string.IsNullOrEmpty(resultDownload.FilePath))
					{
						CDtDefines.Logger.LogError("resultDownLoad.FilePath is Empty");
						io_resultData.Result = DtResultType.Failure;
						io_resultData.ErrorType = DtResultErrorType.Error;
						io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
							null,
							"MG_FLV_0019",
							CDtBrowserErrorCodeManager.Instance.GetProperty("081"));
						return resultDownload;
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", io_resultData.Result);
			}

			return resultDownload;
		}

		/// <summary>
		/// 編集開始処理を行います。
		/// </summary>
		/// <param name="i_downloadReturnType">ダウンロード後にローカルに保存したファイルのパスを格納したクラス。</param>
		/// <param name="io_resultData">処理結果の情報。</param>
		protected virtual void PreviewEditStart(DtDownloadData i_downloadReturnType, CDtResultData io_resultData)
		{
			// 引数検証を行う。
			if (null == io_resultData)
			{
				io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
			}

			CDtEditPreviewInfomation informationData = new CDtEditPreviewInfomation();
			Collection<string> downloadDocument = new Collection<string>();
			// The Address comes from the item as originally selected, not from the unwrapped
			// wrapper.
			downloadDocument.Add(this.m_targetViewItemInfo.Address);
			Collection<string> tmpLocalPath = new Collection<string>();
			tmpLocalPath.Add(i_downloadReturnType.FilePath);

			// 更新日時取得
			bool isExist = true;
			// These defaults are sent unless the block below records a fresh download.
			DateTime? tmpModifiedTime = null;

			// A timestamp is recorded only when the file exists on disk, was just downloaded
			// (IsExist false), and the cabinet uses checkin management. In that case its
			// LastWriteTime is sent and isExist becomes false. A working-folder item has IsExist
			// true, so it keeps true and null.
			if (File.Exists(i_downloadReturnType.FilePath) && !i_downloadReturnType.IsExist && this.Cabinet.CheckinManagement)
			{
				try
				{
					FileInfo fileinfo = new FileInfo(i_downloadReturnType.FilePath);
					tmpModifiedTime = fileinfo.LastWriteTime;
					isExist = i_downloadReturnType.IsExist;
				}
				catch (Exception e)
				{
					// If reading the file info fails, both values fall back to their defaults and
					// the edit still starts.
					isExist = true;
					tmpModifiedTime = null;
					CDtDefines.Logger.LogError("PreviewEditStart:modifiedTime set faild.");
					CDtDefines.Logger.LogErrorException(e);
				}
			}

			// A missing RootNode or Cabinet is sent as an empty address rather than null.
			var tmpLibraryFileData = new Selnevel.elroVo.Common.Data.CDtLibraryFileData
			(downloadDocument,
			this.RootNode != null ? this.RootNode.Address : string.Empty,
			this.Cabinet != null ? this.Cabinet.Address : string.Empty,
			tmpLocalPath,
			isExist,
			tmpModifiedTime);
			CDtDefines.Logger.LogComment(15, "PreviewEditStart:libraryFileData={0}", tmpLibraryFileData.ToString());
			informationData.LibraryFileData = tmpLibraryFileData;

			// IsRepreview is set only under checkin management, copying IsExist. Otherwise it
			// keeps the value CDtEditPreviewInfomation starts with.
			if (this.Cabinet?.CabinetCapability?.CheckinManagement == true)
			{
				informationData.IsRepreview = i_downloadReturnType.IsExist;
			}

			if (this.Cabinet != null)
			{
				// Re-preview on save is off for a direct-reference cabinet without location
				// sharing, and also when there is no cabinet. Every other cabinet gets true.
				if (this.Cabinet.FileDirectReference == true && this.Cabinet.AcceptLocationSharing == false)
				{
					informationData.IsRepreviewAtSave = false;
				}
				else
				{
					informationData.IsRepreviewAtSave = true;
				}
			}
			else
			{
				informationData.IsRepreviewAtSave = false;
			}

			// The edit preview window settings are loaded before the editor process is asked to
			// start. The IPC answer is then copied into io_resultData.
			CDtUserSettings.LoadEditPreviewWindowSettingFile();
			CDtIpcResultData resultEditStart = this.LogicViewModel.EditorProcessManager.EditStart(informationData);
			resultEditStart.GetResultData(io_resultData);

			if (io_resultData.Result == DtResultType.Success)
			{
				// A success can still carry a message id. It is shown through the agent's Invoke
				// as a notice, and the result stays Success.
				if (!string.IsNullOrEmpty(resultEditStart.ErrorMessageID))
				{
					this.LogicViewModel.Agent.Invoke(
						DispatcherPriority.Normal,
						new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox),
						this.OwnerWindowInfo.OwnerWindow,
						CDtMessageDataCommon.CreateBrowserMessageData(null, resultEditStart.ErrorMessageID, resultEditStart.ErrorCode));
				}

				// After a successful start, emphasis on the previewed document is cleared or the
				// monitor window is refreshed.
				this.autoSetUnEmphasisFile();
			}
			else if (io_resultData.Result == DtResultType.Failure)
			{
				// A WebException is rethrown so the DoWork handler's WebException catch builds the
				// message. Other failures use the editor's message id, or MG_PRV_0009 with code
				// 091 when the editor gives none.
				if (resultEditStart.InnerException is WebException)
				{
					throw resultEditStart.InnerException;
				}

				if (string.IsNullOrEmpty(resultEditStart.ErrorMessageID))
				{
					io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
						resultEditStart.InnerException,
						"MG_PRV_0009",
						CDtBrowserErrorCodeManager.Instance.GetProperty("091"));
				}
				else
				{
					io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
						resultEditStart.InnerException,
						resultEditStart.ErrorMessageID,
						resultEditStart.ErrorCode);
				}
			}
		}

		/// <summary>
		/// 編集終了処理を行います。
		/// </summary>
		protected virtual void CompPreviewEditStart()
		{
			// Only writes entry and exit log lines. The Result it logs belongs to a newly created
			// CDtResultData.
			CDtResultData resultData = new CDtResultData();

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", resultData.Result);
			}
		}

		/// <summary>
		///  ドキュメント存在確認処理を行います。
		/// </summary>
		/// <param name="o_resultData">処理結果の情報。</param>
		/// <returns>true の場合、該当するファイルが存在する。false の場合、該当するファイルが存在しない。</returns>
		private bool checkFileExist(CDtResultData o_resultData)
		{
			// existFlg stays true unless the probe below reports a missing item.
			bool existFlg = true;
			try
			{
				// ファイルダイレクト参照形態だった場合ファイル存在チェックを行う
				if (this.Cabinet.FileDirectReference)
				{
					// Only direct-reference cabinets are probed. GetItem is called for the
					// exception it throws when the item is gone, and its return value is ignored.
					// For other cabinets the method returns true without contacting the cabinet.
					this.Cabinet.GetItem(null, null, this.m_fileItem);
				}
			}
			catch (CDtItemNotFoundException e)
			{
				// A missing item becomes a Failure whose message id depends on the cabinet. Other
				// exceptions go up to the DoWork handler.
				CDtDefines.Logger.LogErrorException(e);
				o_resultData.Result = DtResultType.Failure;
				o_resultData.ErrorType = DtResultErrorType.Error;
				o_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
					e,
					CDtCabinetHelper.GetMessageId_MG_FLV_0041_OR_MG_THR_0003(this.Cabinet),
					CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
				existFlg = false;
			}

			return existFlg;
		}

		/// <summary>
		/// Refreshes the checkout status of m_fileItem, checks it out, and downloads it in the
		/// resulting checkout mode. A failed checkout is recorded in io_resultData and returns a
		/// new, empty DtDownloadData.
		/// </summary>
		private DtDownloadData checkOut(CDtResultData io_resultData)
		{
			DtDownloadData dtDownloadResult = new DtDownloadData();

			// The refreshed item replaces m_fileItem, so the checkout and download below see its
			// current state, including IsMyCheckoutFile.
			this.m_fileItem = CDtAutoCheckInUtility.UpdateCheckoutItemStatus(
																this.Cabinet,
																this.NavigationTreeItem,
																this.m_fileItem,
																this.ThumbnailsRequest,
																io_resultData,
																this.m_targetFileItemWrapper.GetEmphasis(),
																false);

			// チェックアウト
			CDtResultData result = CDtAutoCheckInDMS.CheckOutCommon(
						this.OwnerWindowInfo,
						this.LogicViewModel.Agent,
						this.Cabinet,
						this.m_fileItem,
						false,
						true,
						true);
			// The checkout result is copied into the caller's resultData, which
			// GetDownloadReturnType checks right after this method returns.
			io_resultData.SetResultData(result);

			if (!DtResultType.Success.Equals(result.Result))
			{
				return dtDownloadResult;
			}

			// The flag is raised only when checkin management is on and the file was not already
			// the user's checkout. A later cancel therefore undoes only a checkout this command
			// made.
			if (this.Cabinet.CabinetCapability.CheckinManagement == true &&
				this.m_fileItem.IsMyCheckoutFile == false)
			{
				this.m_checkoutFlg = true;
			}

			// The checkout step returns its mode in DetailData, and the cast expects a
			// DtCheckoutMode there.
			this.m_checkOutMode = (DtCheckoutMode)io_resultData.DetailData;
			dtDownloadResult = CDtAutoCheckInDMS.DownloadDocumentByStatus(
				this.m_fileItem,
				this.RootNode,
				this.Cabinet,
				this.m_checkOutMode,
				this.LogicViewModel.Agent,
				this.OwnerWindowInfo,
				true,
				true);
			return dtDownloadResult;
		}

		/// <summary>
		/// After a successful start, clears emphasis on the previewed document in a monitored
		/// folder, or asks the document monitor window to reload that document.
		/// </summary>
		private void autoSetUnEmphasisFile()
		{
			// Working-folder items have no wrapper and are left alone.
			if (null == m_targetFileItemWrapper)
			{
				return;
			}

			// Nothing is done unless the navigation item is a monitor target and monitoring is
			// enabled for it in this cabinet.
			IDtMonitorTargetViewItem monitorTargetTreeItem = this.NavigationTreeItem.ViewItem as IDtMonitorTargetViewItem;
			if (null == monitorTargetTreeItem ||
				!CDtMonitorTargetCommon.IsEnabledMonitoringFolder(this.Cabinet.Address, monitorTargetTreeItem))
			{
				return;
			}

			//強調表示を対象のドキュメントだけにするかどうか
			if (CDtUserSettings.SystemSettingXmlDocument.IsAutoSetUnEmphasis && this.m_targetFileItemWrapper != null)
			{
				//該当ノードの全てのファイルアイテムの強調を解除する
				CDtTreeItemViewModel directoryItem = null;

				// The selected node is read through the agent's Invoke, and directoryItem is used
				// right after, so this relies on Invoke running the delegate before it returns.
				Action action = delegate()
				{ directoryItem = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode; };

				this.LogicViewModel.Agent.Invoke(
					action);

				bool isExist = false;
				if (directoryItem != null)
				{
					// Looks for the cached entry with the same address (compared
					// case-insensitively) and the same view item type, and clears its emphasis. If
					// that entry is a different object from m_targetFileItemWrapper, its emphasis
					// state is copied onto the wrapper and the wrapper is refreshed so both agree.
					// The loop stops at the first match.
					foreach (IDtViewItemInfo fileItemInfo in directoryItem.CacheItems.SubFolderFileInfos)
					{
						CDtFileItemWrapper targetFileItemWrapper = fileItemInfo as CDtFileItemWrapper;
						if (targetFileItemWrapper != null &&
							targetFileItemWrapper.Address.Equals(this.m_targetFileItemWrapper.Address, StringComparison.OrdinalIgnoreCase))
						{
							if (targetFileItemWrapper.ViewItemType.Equals(this.m_targetFileItemWrapper.ViewItemType))
							{
								this.setUnEmphasisFile(targetFileItemWrapper);
								isExist = true;

								//プレビューしたドキュメントは解除しない
								if (targetFileItemWrapper == this.m_targetFileItemWrapper)
								{
									break;
								}
								else
								{
									bool isOtherEmphasis = targetFileItemWrapper.GetEmphasis();
									this.m_targetFileItemWrapper.SetEmphasis(isOtherEmphasis);
									this.m_targetFileItemWrapper.UpdateData(this.m_targetFileItemWrapper);
									break;
								}
							}
						}
					}
				}

				// If the node's cache holds no matching entry, the wrapper itself is unemphasized.
				if (isExist == false)
				{
					this.setUnEmphasisFile(this.m_targetFileItemWrapper);
				}
			}
			else
			{
				//再読込
				List<string> list = new List<string>();
				// With automatic unemphasis off, the monitor window is told the document was
				// updated, so it reloads this single address.
				list.Add(this.m_targetFileItemWrapper.Address);
				CDtMonitorTargetUpdate.UpdateDocumentMonitorWindow(this.LogicViewModel, this.LogicViewModel.Agent.Browser.Type, list, DtNewArrivalUpdateDataTypes.Updated);
			}
		}

		/// <summary>
		/// 強調表示をはずす
		/// </summary>
		/// <param name="i_fileItemWrapper">強調表示をはずすファイルアイテム。</param>
		private void setUnEmphasisFile(CDtFileItemWrapper i_fileItemWrapper)
		{
			// SetEmphasisFiles takes a list, so the single item is wrapped in a one-element list.
			IList<object> items = new List<object>(1);
			items.Add(i_fileItemWrapper);

			//強調をしないで
			CDtResultData resultSetEmz = CDtMonitorTargetUpdate.SetEmphasisFiles(items, false, this.LogicViewModel.Agent);
			if (resultSetEmz != null)
			{
				// A failure that carries a message is shown through the agent and ends the method.
				// A failure without a message falls through to the DetailData check.
				if (!DtResultType.Success.Equals(resultSetEmz.Result))
				{
					if (resultSetEmz.ErrorMessageData != null)
					{
						this.LogicViewModel.Agent.Invoke(
							new ShowMessageBoxOwnerWindowInfoDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox),
							this.OwnerWindowInfo,
							resultSetEmz.ErrorMessageData);
						return;
					}
				}
			}

			// When DetailData is non-null, DeleteUpdateDocument is called for the same one-item
			// list.
			if ((resultSetEmz.DetailData != null))
			{
				CDtMonitorTargetUpdate.DeleteUpdateDocument(this.LogicViewModel, this.LogicViewModel.Agent.Browser.Type, items);
			}
		}

		/// <summary>
		/// Undoes the checkout by running the file checkout-cancel action with the command
		/// parameter, the navigation item and the file wrapper.
		/// </summary>
		private void doCheckoutCancel()
		{
			// チェックアウト取消処理
			object[] param = { this.CommandParameter, this.NavigationTreeItem, this.m_targetFileItemWrapper };
			var cabinetPlugInDataManager = this.LogicViewModel.CabinetPlugInDataManager;
			var action = this.LogicViewModel.GetActionCommand(DTActionCommandType.FileCheckOutCancelCommand, param) as IDtSynchronizableBusinessWorker;
			// The action runs synchronously and returns an object array whose first element is its
			// CDtResultData.
			var resultCheckoutCancel = action.RunWorkerSync(cabinetPlugInDataManager) as object[];
			// The flag is cleared whatever the outcome. A failed cancel is only logged and leaves
			// the result already reported to the user unchanged.
			this.m_checkoutFlg = false;
			if (DtResultType.Failure.Equals((resultCheckoutCancel[0] as CDtResultData).Result))
			{
				CDtDefines.Logger.LogError("FileCheckOutCancel Error");
			}
		}
	}
}
