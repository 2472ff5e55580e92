/*
 * Shows a folder-browser dialog where the user edits which folders in each cabinet are left out of
 * crawling, and supplies static helpers that work with the same data. Execute starts a
 * BackgroundWorker. Its DoWork handler uses LogicViewModel.Agent.Invoke to build, seed, show and
 * close the dialog on the UI thread. setCrawlScope reads each cabinet's non-crawl folders from the
 * database into a dictionary keyed by cabinet address, and
 * initializeDBManagerCrawlScopeSettingDialog hands that dictionary to the dialog data and turns on
 * the tree check boxes. Every failure is recorded in one CDtResultData that becomes e.Result, and
 * the completion handler shows its error message. The static methods diff the initial and edited
 * exclusion lists and build or show the over-limit warnings, which can queue a new instance of
 * this command.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
	/// <summary>
	/// クローリングスコープ設定コマンド
	/// </summary>
	public class CDtDBManagerCrawlScopeSetCommand : CDtActionCommandBase
	{
		/// <summary>
		/// 初期フォルダの設定
		/// </summary>
		private string m_initialDirectory;

		#region 構築

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="i_logicViewModel"><see cref="CDtLogicViewModel"/></param>
		/// <param name="i_commandParameter">処理対象アイテム情報</param>
		/// <param name="i_initialDirectory"><see cref="m_initialDirectory"/></param>
		public CDtDBManagerCrawlScopeSetCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, string i_initialDirectory)
			: base(i_logicViewModel, i_commandParameter)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				// Kept until initializeDBManagerCrawlScopeSettingDialog copies it into the
				// dialog's InitialDirectory; ShowMessageDBManagerQualityGuaranteeDocumentCountOver
				// passes the cabinet address here.
				m_initialDirectory = i_initialDirectory;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}
		#endregion

		#region 実装

		/// <summary>
		/// コマンドの実行
		/// </summary>
		public override void Execute()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				// Execute returns as soon as the worker has started, so the dialog runs after this
				// call has already returned.
				using (BackgroundWorker backgroundWorker = new BackgroundWorker())
				{
					// BackgroundWorkerの設定
					backgroundWorker.DoWork += dbManagerCrawlScopeSetDoWorkEventHandler;
					// Handlers run in the order they were added, so this error-message handler
					// runs before the base class's WorkerCompletedEventHandler.
					backgroundWorker.RunWorkerCompleted += dbManagerCrawlScopeSetWorkerCompletedEventHandler;
					backgroundWorker.RunWorkerCompleted += WorkerCompletedEventHandler;

					// バックグラウンド処理開始
					backgroundWorker.RunWorkerAsync();
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// バックグラウンド処理
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">DoWorkEventArgs</param>
		private void dbManagerCrawlScopeSetDoWorkEventHandler(object sender, DoWorkEventArgs e)
		{
			// Declared outside the UI-thread lambda so that the finally block can still close and
			// dispose a dialog that was created before a later step threw.
			CDtFolderBrowserDialog dbManagerCrawlScopeSettingDialog = null;
			CDtResultData resultData = new CDtResultData();
			// Starts as Success; each helper lowers it to Failure and sets its own error code, and
			// later steps test it before running.
			resultData.Result = DtResultType.Success;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				// UIスレッドからの呼び出し
				LogicViewModel.Agent.Invoke(new Action(() =>
				{
					// ダイアログ生成
					dbManagerCrawlScopeSettingDialog = createDBManagerCrawlScopeSettingDialog(resultData);

					// ダイアログ生成に成功した場合
					if (!DtResultType.Failure.Equals(resultData.Result))
					{
						// Keyed by cabinet address with a trailing separator. setCrawlScope fills
						// it, and the dialog data then keeps it as the initial state that
						// GetCrawlTargetList and GetNonCrawlTargetList compare against.
						IDictionary<string, Collection<CDtCrawlExcludeFolderData>> initialCrawlExcludeFolderList = new Dictionary<string, Collection<CDtCrawlExcludeFolderData>>();

						// The as cast gives null when the DataContext is not an
						// IDtBrowserViewModel; setCrawlScope then adds nothing.
						IDtBrowserViewModel folderBrowserViewModel = dbManagerCrawlScopeSettingDialog.DataContext as IDtBrowserViewModel;

						// クローリングスコープ設定の設定
						setCrawlScope(initialCrawlExcludeFolderList, folderBrowserViewModel);

						// ダイアログ表示
						showDBManagerCrawlScopeSettingDialog(dbManagerCrawlScopeSettingDialog, folderBrowserViewModel, initialCrawlExcludeFolderList, resultData);
					}
				}
				));
			}
			catch (Exception exception)
			{
				// Dialog creation and display catch their own errors, with codes "001" and "011".
				// This catch handles whatever else escapes the Invoke call and uses code "021".
				CDtDefines.Logger.LogErrorException(exception);

				resultData.Result = DtResultType.Failure;
				resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
			}
			finally
			{
				// ダイアログ解放
				if (dbManagerCrawlScopeSettingDialog != null)
				{
					// Runs on the UI thread because the dialog was created there. Close and
					// Dispose each have their own try, so a failing Close still lets Dispose run
					// and still lets e.Result be set below.
					LogicViewModel.Agent.Invoke(new Action(() =>
					{
						try
						{
							dbManagerCrawlScopeSettingDialog.Close();
						}
						catch (Exception)
						{
							// 次の処理へ行きたいのでException
						}

						try
						{
							dbManagerCrawlScopeSettingDialog.Dispose();
						}
						catch (Exception)
						{
							// 次の処理へ行きたいのでException
						}
					}
					));
				}
				
				// Set in finally so the completion handler always receives a result object,
				// whether the work succeeded or failed.
				e.Result = resultData;

				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", resultData.Result);
			}
		}

		/// <summary>
		/// バックグラウンド処理終了
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">RunWorkerCompletedEventArgs</param>
		private void dbManagerCrawlScopeSetWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				// e.Result is the CDtResultData that DoWork assigns in its finally block. Only a
				// Failure result produces a message box.
				CDtResultData resultData = e.Result as CDtResultData;

				if (DtResultType.Failure.Equals(resultData.Result))
				{
					// 結果がエラー場合はエラーメッセージ出力
					CDtBrowserMessageBoxHelper.ShowMessageBox(LogicViewModel.Agent.OwnerWindow, resultData.ErrorMessageData);
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		#endregion

		#region プライベート関数

		/// <summary>
		/// ダイアログ生成
		/// </summary>
		/// <param name="io_resultData">結果情報。</param>
		/// <returns>ダイアログ</returns>
		private static CDtFolderBrowserDialog createDBManagerCrawlScopeSettingDialog(CDtResultData io_resultData)
		{
			CDtFolderBrowserDialog folderBrowserDialog = null;
			try
			{
				// Only CDtCommonDialogInitializeFailedException is caught here; any other
				// exception from the constructor passes up to DoWork's catch and gets code "021".
				folderBrowserDialog = new CDtFolderBrowserDialog(DtBrowserType.FolderBrowserDBManagerCrawlScopeSetDialog);
			}
			catch (CDtCommonDialogInitializeFailedException exception)
			{
				CDtDefines.Logger.LogErrorException(exception);

				// dialog creation error
				io_resultData.Result = DtResultType.Failure;
				io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
			}

			// Returns null on failure; the caller decides whether to go on by checking
			// io_resultData.Result, not by checking for null.
			return folderBrowserDialog;
		}

		/// <summary>
		/// クローリングスコープ設定
		/// </summary>
		/// <param name="initialCrawlExcludeFolderList">初期クローリング除外フォルダリスト</param>
		/// <param name="folderBrowserViewModel">ブラウザ画面ViewModel</param>
		private static void setCrawlScope(IDictionary<string, Collection<CDtCrawlExcludeFolderData>> initialCrawlExcludeFolderList, IDtBrowserViewModel folderBrowserViewModel)
		{
			if (folderBrowserViewModel != null)
			{
				// Single throws unless exactly one navigation tab is the library tab. That
				// exception escapes Invoke and is reported as a failure with code "021".
				CDtNavigationTreeData navigationTreeData = folderBrowserViewModel.Status.NavigationTabs.Single(x => x.Id.Equals(DtTabId.CabinetTab)) as CDtNavigationTreeData;

				if (navigationTreeData != null)
				{
					// Adds one dictionary entry per root node of the library tab. Dictionary.Add
					// throws if two roots give the same normalized address.
					foreach (CDtTreeItemViewModel viewModel in navigationTreeData.RootNodes)
					{
						CDtCabinet cabinet = viewModel.ViewItem as CDtCabinet;
						Collection<CDtCrawlExcludeFolderData> crawlExcludeFolderList = new Collection<CDtCrawlExcludeFolderData>();
						string cabinetAddress = CDtBrowserPathUtility.ConcatSeparator(cabinet.Address);
						// The list is registered before it is filled, so a cabinet with no
						// non-crawl folders still gets an empty entry.
						initialCrawlExcludeFolderList.Add(cabinetAddress, crawlExcludeFolderList);

						// Gives each folder path with a count. A null result leaves the cabinet's
						// list empty.
						IDictionary<string, int> nonCrawlTargetList = CDtDBAccessHelper.GetNonCrawlTargetList(cabinet);

						if (nonCrawlTargetList != null)
						{
							foreach (var keyValue in nonCrawlTargetList.Keys)
							{
								string nonCrawlTarget = keyValue;
								bool initialCheck = true;

								// A count above 1 makes the entry start unchecked, and 0 or 1
								// starts checked. For example, with {P: 1, Q: 2}, P starts checked
								// and Q unchecked.
								if (nonCrawlTargetList[keyValue] > 1)
								{
									initialCheck = false;
								}

								CDtCrawlExcludeFolderData crawlExcludeFolderData = new CDtCrawlExcludeFolderData(nonCrawlTarget, initialCheck, cabinetAddress);
								crawlExcludeFolderList.Add(crawlExcludeFolderData);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// 初期化処理
		/// </summary>
		/// <param name="i_folderBrowserDialog">ダイアログ</param>
		/// <param name="i_folderBrowserViewModel">ViewModel</param>
		/// <param name="i_initialCrawlExcludeFolderList">初期クローリング除外フォルダリスト</param>
		private void initializeDBManagerCrawlScopeSettingDialog(CDtFolderBrowserDialog i_folderBrowserDialog, IDtBrowserViewModel i_folderBrowserViewModel, IDictionary<string, Collection<CDtCrawlExcludeFolderData>> i_initialCrawlExcludeFolderList)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				// Opens the dialog at the address given to the constructor.
				i_folderBrowserDialog.InitialDirectory = m_initialDirectory;

				CDtDBManagerCrawlScopeSettingDialogData dbManagerCrawlScopeSettingDialogData = new CDtDBManagerCrawlScopeSettingDialogData();
				// Wraps the initial exclusion dictionary together with the dialog, so the helpers
				// below can later compare the edited state against it.
				dbManagerCrawlScopeSettingDialogData.InitializeMember(i_initialCrawlExcludeFolderList, i_folderBrowserDialog, null);

				i_folderBrowserViewModel.DBManagerCrawlScopeSettingDialogData = dbManagerCrawlScopeSettingDialogData;

				if (i_folderBrowserViewModel != null)
				{
					CDtNavigationTreeData navigationTreeData = i_folderBrowserViewModel.Status.NavigationTabs.Single(x => x.Id.Equals(DtTabId.CabinetTab)) as CDtNavigationTreeData;

					if (navigationTreeData != null)
					{
						foreach (CDtTreeItemViewModel viewModel in navigationTreeData.RootNodes)
						{
							viewModel.CheckBoxVisibility = Visibility.Visible;
							// Makes check boxes visible on every cabinet root, then sets their
							// state from the dialog data attached to the view model just above.
							CDtLogicViewModelUtility.InitializeCheckBox(viewModel, i_folderBrowserViewModel.DBManagerCrawlScopeSettingDialogData);
						}
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// ダイアログ表示
		/// </summary>
		/// <param name="i_dbManagerCrawlScopeSettingDialog">クローリングスコープ設定ダイアログ</param>
		/// <param name="i_folderBrowserViewModel">フォルダブラウザ画面ViewModel</param>
		/// <param name="i_initialCrawlExcludeFolderList">初期クローリング除外フォルダリスト</param>
		/// <param name="io_resultData">結果情報</param>
		private void showDBManagerCrawlScopeSettingDialog(CDtFolderBrowserDialog i_dbManagerCrawlScopeSettingDialog, IDtBrowserViewModel i_folderBrowserViewModel, IDictionary<string, Collection<CDtCrawlExcludeFolderData>> i_initialCrawlExcludeFolderList, CDtResultData io_resultData)
		{
			try
			{
				// Setup and display share one try, so a failure in either one records Failure with
				// code "011", and the finally in DoWork still closes the dialog.
				initializeDBManagerCrawlScopeSettingDialog(i_dbManagerCrawlScopeSettingDialog, i_folderBrowserViewModel, i_initialCrawlExcludeFolderList);
				i_dbManagerCrawlScopeSettingDialog.ShowBrowserDialog(LogicViewModel.Agent.OwnerWindow);
			}
			catch (Exception exception)
			{
				CDtDefines.Logger.LogErrorException(exception);

				io_resultData.Result = DtResultType.Failure;
				io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
			}
		}
		#endregion

		#region 公開関数

		/// <summary>
		/// クローリング対象リストの取得
		/// </summary>
		/// <param name="dbManagerCrawlScopeSettingDialogData">データベース管理(クローリングスコープ)設定ダイアログデータ</param>
		/// <param name="i_libraryPath">キャビネットのアドレス</param>
		/// <returns>クローリング対象リスト</returns>
		public static IList<string> GetCrawlTargetList(CDtDBManagerCrawlScopeSettingDialogData dbManagerCrawlScopeSettingDialogData, string i_libraryPath)
		{
			try
			{
				// Returns folders that were excluded at first but are no longer excluded, so they
				// have become crawl targets for the cabinet i_libraryPath.
				CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				List<string> crawlTargetList = new List<string>();

				//判定用
				if (dbManagerCrawlScopeSettingDialogData == null)
				{
					// ValidateArgument is reached only when the argument is null, so what it does
					// decides the result for null input.
					dbManagerCrawlScopeSettingDialogData = CDtBrowserUtility.ValidateArgument<CDtDBManagerCrawlScopeSettingDialogData>(dbManagerCrawlScopeSettingDialogData, "dbManagerCrawlScopeSettingDialogData");
				}

				// Normalized with ConcatSeparator so the lookup key matches the keys setCrawlScope
				// stored.
				string cabinetName = CDtBrowserPathUtility.ConcatSeparator(i_libraryPath);

				Collection<CDtCrawlExcludeFolderData> initialCrawlExcludeFolderList = dbManagerCrawlScopeSettingDialogData.GetInitialCrawlExcludeFolder(cabinetName);
				Collection<CDtCrawlExcludeFolderData> crawlExcludeFolderList = dbManagerCrawlScopeSettingDialogData.GetCrawlExcludeFolder(cabinetName);
				Collection<CDtLibraryInclusionCrawlExcludeFolderData> libraryInclusionCrawlExcludeFolderList = dbManagerCrawlScopeSettingDialogData.LibraryInclusionCrawlExcludeFolderList;
					
				// A folder counts as a target only if it matches neither the edited exclusion list
				// nor LibraryInclusionCrawlExcludeFolderList. For example, initial {A, B, C},
				// edited {A} and inclusion {C} give [B].
				foreach (CDtCrawlExcludeFolderData initialCrawlExcludeFolder in initialCrawlExcludeFolderList)
				{
					bool isExist = true;
					string initialCrawlExcludeFolderPath = CDtBrowserPathUtility.ConcatSeparator(initialCrawlExcludeFolder.CrawlExcludeFolderPath);
					foreach (CDtCrawlExcludeFolderData crawlExcludeFolder in crawlExcludeFolderList)
					{
						string crawlExcludeFolderPath = CDtBrowserPathUtility.ConcatSeparator(crawlExcludeFolder.CrawlExcludeFolderPath);

						// Both sides carry a trailing separator and the comparison ignores case,
						// so "X\a" matches "x\A\".
						if (initialCrawlExcludeFolderPath.Equals(crawlExcludeFolderPath, StringComparison.OrdinalIgnoreCase))
						{
							isExist = false;
							break;
						}
					}

					if (isExist)
					{
						foreach (CDtLibraryInclusionCrawlExcludeFolderData crawlExcludeFolder in libraryInclusionCrawlExcludeFolderList)
						{
							string crawlExcludeFolderPath = CDtBrowserPathUtility.ConcatSeparator(crawlExcludeFolder.CrawlExcludeFolderPath);

							if (initialCrawlExcludeFolderPath.Equals(crawlExcludeFolderPath, StringComparison.OrdinalIgnoreCase))
							{
								isExist = false;
								break;
							}
						}
					}

					if (isExist)
					{
						// The trailing separator is removed only from returned paths, not from the
						// values used in the comparisons above.
						crawlTargetList.Add(CDtBrowserPathUtility.RemoveLastSeparator(initialCrawlExcludeFolderPath));
					}
				}

				return crawlTargetList;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// クローリング対象外の取得
		/// </summary>
		/// <param name="dbManagerCrawlScopeSettingDialogData">データベース管理(クローリングスコープ)設定ダイアログデータ</param>
		/// <param name="i_libraryPath">キャビネットのアドレス</param>
		/// <returns>クローリング対象外</returns>
		public static IList<string> GetNonCrawlTargetList(CDtDBManagerCrawlScopeSettingDialogData dbManagerCrawlScopeSettingDialogData, string i_libraryPath)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				// Returns folders that are excluded after editing but were not excluded at first.
				List<string> nonCrawlTargetList = new List<string>();

				//判定用
				if (dbManagerCrawlScopeSettingDialogData == null)
				{
					dbManagerCrawlScopeSettingDialogData = CDtBrowserUtility.ValidateArgument<CDtDBManagerCrawlScopeSettingDialogData>(dbManagerCrawlScopeSettingDialogData, "dbManagerCrawlScopeSettingDialogData");
				}

				string cabinetName = CDtBrowserPathUtility.ConcatSeparator(i_libraryPath);

				Collection<CDtCrawlExcludeFolderData> initialCrawlExcludeFolderList = dbManagerCrawlScopeSettingDialogData.GetInitialCrawlExcludeFolder(cabinetName);
				Collection<CDtCrawlExcludeFolderData> crawlExcludeFolderList = dbManagerCrawlScopeSettingDialogData.GetCrawlExcludeFolder(cabinetName);
				IList<CDtCopyItemData> copyItemDataList = new List<CDtCopyItemData>();
				foreach (CDtCrawlExcludeFolderData crawlExcludeFolderData in crawlExcludeFolderList)
				{
					// The edited paths have their trailing separator removed and are wrapped as
					// folder items, so that MergeCopyMoveData can process them as one batch.
					copyItemDataList.Add(new CDtCopyItemData(CDtBrowserPathUtility.RemoveLastSeparator(crawlExcludeFolderData.CrawlExcludeFolderPath), DtFileType.Folder));
				}

				// Everything after this point uses the merged list, not the raw edited list.
				copyItemDataList = CDtCopyMoveCommon.MergeCopyMoveData(copyItemDataList);

				// Each merged path that is missing from the initial list is reported. For example,
				// initial {A} and merged {A, D} give [D].
				foreach (CDtCopyItemData copyItemData in copyItemDataList)
				{
					bool isExist = true;
					string crawlExcludeFolderPath = CDtBrowserPathUtility.ConcatSeparator(copyItemData.FilePath);
					foreach (CDtCrawlExcludeFolderData initialCrawlExcludeFolder in initialCrawlExcludeFolderList)
					{
						string initialCrawlExcludeFolderPath = CDtBrowserPathUtility.ConcatSeparator(initialCrawlExcludeFolder.CrawlExcludeFolderPath);

						if (crawlExcludeFolderPath.Equals(initialCrawlExcludeFolderPath, StringComparison.OrdinalIgnoreCase))
						{
							isExist = false;
							break;
						}
					}

					if (isExist)
					{
						nonCrawlTargetList.Add(CDtBrowserPathUtility.RemoveLastSeparator(crawlExcludeFolderPath));
					}
				}

				return nonCrawlTargetList;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}
		#endregion

		#region 品質保証文書数オーバー、DB最大サイズオーバー表示用ヘルパ

		/// <summary>
		/// 品質保証文書数を超えた場合のメッセージ表示
		///  * 表示のみ
		/// </summary>
		/// <param name="i_cabinet"><see cref="CDtAbstractRootItemInfo"/></param>
		/// <param name="i_logicViewModel"><see cref="CDtLogicViewModel"/></param>
		/// <param name="i_treeItemViewModel"><see cref="CDtTreeItemViewModel"/></param>
		/// <param name="i_commandParameter"><see cref="CDtCommandParameter"/></param>
		/// <param name="i_resultData"><see cref="CDtResultData"/></param>
		public static void ShowMessageDBManagerQualityGuaranteeDocumentCountOver(CDtAbstractRootItemInfo i_cabinet, CDtLogicViewModel i_logicViewModel,
															 				    CDtTreeItemViewModel i_treeItemViewModel, CDtCommandParameter i_commandParameter, CDtResultData i_resultData)
		{
			// If any input or the tree item's ViewItem is missing, the method returns without
			// showing anything.
			if ((i_cabinet == null)
				 || (i_logicViewModel == null)
				 || (i_treeItemViewModel == null) || (i_treeItemViewModel.ViewItem == null)
				 || (i_commandParameter == null) || (i_resultData == null))
			{
				return;
			}
			// Only a CDtMessageData in DetailData is shown; null or any other type shows nothing.
			CDtMessageData currentMessageData = i_resultData.DetailData as CDtMessageData;
			if (currentMessageData == null)
			{
				// 引き継いでくるメッセージがない場合は表示も何もしない
				return;
			}

			//サーバブラウザ
			if (DtBrowserType.MainBrowser.Equals(i_logicViewModel.Agent.Browser.Type))
			{
				// In the main browser the message is shown with a choice, and choosing Yes offers
				// the crawl-scope dialog for this cabinet.
				CDtMessageBoxResultData resultMessageData = CDtBrowserMessageBoxHelper.ShowMessageBox(i_logicViewModel.Agent.OwnerWindow, currentMessageData);

				// 品質保証文書数オーバー, (と)DBサイズ超過 で、 はい を選択
				if (DtMessageResult.Yes.Equals(resultMessageData.MessageResult))
				{
					// 設定ダイアログ表示
					CDtDBManagerCrawlScopeSetCommand command = new CDtDBManagerCrawlScopeSetCommand(i_logicViewModel, i_commandParameter, i_cabinet.Address);
					// The new command is queued with the ActionCommandInvoker rather than run from
					// here, and it opens at i_cabinet.Address.
					i_logicViewModel.ActionCommandInvoker.PushActionCommand(command);
				}

				// Returns here so the main browser never reaches the plain message box below.
				// Inside the crawl-scope dialog's own browser no message appears at all.
				return;
			}

			//クローリングスコープ設定画面以外
			if (!DtBrowserType.FolderBrowserDBManagerCrawlScopeSetDialog.Equals(i_logicViewModel.Agent.Browser.Type))
			{
				// 設定ダイアログは表示せず、知らせるだけ
				CDtBrowserMessageBoxHelper.ShowMessageBox(i_logicViewModel.Agent.OwnerWindow, currentMessageData);
			}
		}

		/// <summary>
		/// 品質保証文書数を超えた場合のメッセージデータの作成
		/// </summary>
		/// <param name="i_cabinet"><see cref="CDtAbstractRootItemInfo"/></param>
		/// <param name="i_logicViewModel"><see cref="CDtLogicViewModel"/></param>
		/// <param name="i_treeItemViewModel"><see cref="CDtTreeItemViewModel"/></param>
		/// <param name="i_commandParameter"><see cref="CDtCommandParameter"/></param>
		public static CDtMessageData CreateMessageDBManagerQualityGuaranteeDocumentCountOver(CDtAbstractRootItemInfo i_cabinet, CDtLogicViewModel i_logicViewModel,
																					CDtTreeItemViewModel i_treeItemViewModel, CDtCommandParameter i_commandParameter)
		{

			// Stays null when any precondition fails, when the cabinet is not in scope, when
			// nothing is over a limit, or when the browser is the crawl-scope dialog.
			CDtMessageData resultMessageData = null;

			// DB / 文書しきい値オーバーのチェック
			if ((i_cabinet == null)
				 || (i_logicViewModel == null)
				 || (i_treeItemViewModel == null) || (i_treeItemViewModel.ViewItem == null)
				 || (i_commandParameter == null))
			{
				return resultMessageData;
			}

			if (i_cabinet.LibraryData == null)
			{
				return resultMessageData;
			}

			// A message is built only when this tree item is selected, is the same object as
			// i_cabinet, uses an SMB library and runs in UsedDB mode.
			CDtTreeItemViewModel selectedTreeItemViewModel = i_treeItemViewModel;
			// DB システム用ライブラリ、DBManager用プロトコルハンドラ、管理用、対象キャビネットを使っているか？
			if (selectedTreeItemViewModel.IsSelected && ReferenceEquals(i_cabinet, i_treeItemViewModel.ViewItem)
				&& CDtCommonFunctions.IsSMBLibrary(i_cabinet.LibraryData.ProtoclolHandlerAssemblyFile)
				&& (i_cabinet.LibraryData.LibraryMode == (int)Selnevel.elroVo.Common.Data.DtLibraryMode.UsedDB))
			{
				// 空間内の品質保証文書数を超えているかの判定（超えていたら、TRUE, 超えてなかったら、FALSE
				bool overCount = i_cabinet.ItemCount > CDtProtocolHandlerHelper.DBManagerQualityGuaranteeDocumentCount;
				// DB最大サイズを超えているかの判定（超えていたら、TRUE, 超えてなかったら、FALSE
				bool overDbSize = CDtDBAccessHelper.IsMaxDbSizeOver(i_cabinet);

				//サーバブラウザ
				if (DtBrowserType.MainBrowser.Equals(i_logicViewModel.Agent.Browser.Type))
				{
					// Count uses a strict >, so an ItemCount equal to the threshold is not over.
					// Message ids here: 0308 for both limits, 0306 for size only, 0304 for count
					// only. The count messages receive the threshold as an argument.
					if (overCount && overDbSize)
					{
						// 本文のみ （文書数）and（DB最大サイズ）
						resultMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
																			"MG_FLV_0308",
																			CDtProtocolHandlerHelper.DBManagerQualityGuaranteeDocumentCount
																		);
					}
					else if (overDbSize)
					{
						// DB最大サイズのみ
						resultMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0306");
					}
					else if (overCount)
					{
						//文書数のみ
						resultMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
																			"MG_FLV_0304",
																			CDtProtocolHandlerHelper.DBManagerQualityGuaranteeDocumentCount
																		);
					}
					else
					{
						// Neither limit is exceeded, so null is returned, the same as the final
						// return.
						return resultMessageData;
					}
				}
				//クローリングスコープ設定画面以外
				else if (!DtBrowserType.FolderBrowserDBManagerCrawlScopeSetDialog.Equals(i_logicViewModel.Agent.Browser.Type))
				{
					// Outside the main browser and the crawl-scope dialog, message ids 0307, 0305
					// and 0303 are used, each with an error code from "051", "041" or "031".
					string resultCode = string.Empty;
					if (overCount && overDbSize)
					{
						// 本文のみ （文書数）and（DB最大サイズ）
						resultCode = CDtBrowserErrorCodeManager.Instance.GetProperty("051");
						resultMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
																			"MG_FLV_0307",
																			CDtProtocolHandlerHelper.DBManagerQualityGuaranteeDocumentCount,
																			resultCode
																		);
					}

					else if (overDbSize)
					{
						// DB最大サイズのみ
						resultCode = CDtBrowserErrorCodeManager.Instance.GetProperty("041");
						resultMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0305", resultCode);
					}
					else if (overCount)
					{
						//文書数のみ
						resultCode = CDtBrowserErrorCodeManager.Instance.GetProperty("031");
						resultMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
																			"MG_FLV_0303",
																			CDtProtocolHandlerHelper.DBManagerQualityGuaranteeDocumentCount,
																			resultCode
																		);
					}
					else
					{
						// Neither limit is exceeded, so null is returned.
						return resultMessageData;
					}
				}
			}

			// When the browser is the crawl-scope dialog, neither branch above sets a message, and
			// null is returned.
			return resultMessageData;
		}

		#endregion
	}


}
