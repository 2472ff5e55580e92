/*
 * Shows the extract-list settings dialog and carries out the add, edit, delete and export actions
 * the dialog asks for. The constructor loads the cabinet and site root items and hooks a handler
 * to the base worker. Execute starts that worker, and its handler hands
 * showExtractListSettingDialog to Agent.Invoke so the dialog is shown on the UI thread. The dialog
 * receives the current extract list as display data, the root items and two callbacks.
 * doExtractListButton runs one change on its own BackgroundWorker, whose completion handler
 * reports errors or refreshes the dialog, and exportExtractList passes the dialog's list to an
 * exporter. Root items are kept in a static cache shared by all instances, so later commands reuse
 * the entries that match an assembly file and root path, and refresh their data.
 */
using CommonLib = Selnevel.elroVo.Browser.ViewModel.Common;
using DialogLib = Selnevel.elroVo.Browser.Dialog;
using Log = Selnevel.iW.Common.Library.Log;
using LogicLib = Selnevel.elroVo.Browser.ViewModel.Logic;
using UI = Selnevel.elroVo.Library.UI;
using CommonData = Selnevel.elroVo.Browser.Common;
using DMS = Selnevel.elroVo.DMS;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{

	#region CDtExtractListSettingCommand

	/// <summary>
	/// 抽出リスト設定コマンドクラス
	/// </summary>
	public class CDtExtractListSettingCommand : LogicLib.CDtCabinetActionCommandBase
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="CDtExtractListSettingCommand"/> class.
		/// </summary>
		/// <param name="i_logicViewModel"> ビジネスロジック </param>
		/// <param name="i_commandParameter"> パラメータ </param>
		/// <param name="i_parentNavigationTreeItem"> 親の ナビゲーションツリーアイテム </param>
		public CDtExtractListSettingCommand( LogicLib.CDtLogicViewModel                       i_logicViewModel,
																				 CommonLib.CDtCommandParameter        i_commandParameter,
																				 CommonLib.CDtTreeItemViewModel       i_parentNavigationTreeItem)
			: base( i_logicViewModel,
							i_commandParameter,
							i_parentNavigationTreeItem,
							getWorkerBase())
		{
			// try/finally keeps the end log paired with the start log even when a step below
			// throws.
			try
			{
				CDtDefines.Logger.LogFunctionStart( GetType().Name + "." + Log.CIwLogger.GetMethodName());
				// Only the local parameter is reassigned here; the base constructor has already
				// received the original argument.
				if( i_logicViewModel == null)
				{
					i_logicViewModel = CommonData.CDtBrowserUtility.ValidateArgument<LogicLib.CDtLogicViewModel>( i_logicViewModel, "i_logicViewModel");
				}

				// Loaded once per command. getLibrary returns a list in every case, empty when
				// nothing loads, and searchDefaultCabinet and doExtractListButton read this field
				// later.
				m_rootItems = getLibrary();
				// The handler must be attached before Execute calls RunWorkerAsync, or the worker
				// would run with no work.
				this.Worker.DoWork += doExtractListSettingWorkerEventHandler;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( GetType().Name + "." + Log.CIwLogger.GetMethodName());
			}
		}

		#endregion

		#region Execute

		/// <summary>
		/// コマンド実行
		/// </summary>
		public override void Execute()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart( GetType().Name + "." + Log.CIwLogger.GetMethodName());
				// Returns at once; the handler runs on a background thread and brings the dialog
				// onto the UI thread through Agent.Invoke.
				this.Worker.RunWorkerAsync();
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( GetType().Name + "." + Log.CIwLogger.GetMethodName());
			}
		}

		#endregion

		#region private Method

		/// <summary>
		/// Show extract list setting dialog.
		/// </summary>
		/// <returns> Result data.</returns>
		private CommonData.CDtResultData showExtractListSettingDialog()
		{// UIスレッドで実行されるイベントハンドラ

			// Created before the try so the catch can mark it Error and still return it.
			CommonData.CDtResultData result = new CommonData.CDtResultData();
			try
			{
				CDtDefines.Logger.LogFunctionStart( GetType().Name + "." + Log.CIwLogger.GetMethodName());

				// ダイアログデフォルト設定
				result.Result = CommonData.DtResultType.Cancel;

				// ダイアログの表示
				IList<CommonData.CDtExtractSettingDisplayData> extractList = convertExtractDisplayDataToXmlData( CommonData.CDtExtractManager.Instance.ExtractDataList);
				// Passed as the dialog data's additional parameter in this order: the display
				// list, the root items, the button callback, a null slot and the export callback.
				object[] addtionalParameter = new object[]
				{
					extractList,
					m_rootItems,
					new DialogLib.DoExtractListButtonDelegate( doExtractListButton),
					null,
					new DialogLib.ExportExtractListDelegate( exportExtractList)
				};
				// Parameters are given as local variables here, whatever the i_ prefix suggests.
				CommonData.CDtDialogData i_dialogParam = new CommonData.CDtDialogData( base.LogicViewModel.Agent.OwnerWindow, null, null, addtionalParameter);
				// Kept in a field because the button, export and completion handlers run while the
				// dialog is open; they use it to parent message boxes and to update the list. If
				// the factory returns another type, the as cast gives null, ShowDialog throws and
				// the catch reports Error.
				m_settingDialog = CommonData.CDtDialogHelper.CreateDialogBaseInstance( typeof( DialogLib.CDtExtractListDialog), i_dialogParam) as DialogLib.CDtExtractListDialog;
				// Blocks until the dialog closes; every button and export callback happens inside
				// this call.
				var dialogResult = m_settingDialog.ShowDialog();
				// Any dialog result other than Cancel counts as OK, including results the enum
				// may add later.
				if( ! dialogResult.Equals( CommonData.DtBrowserDialogResult.Cancel))
				{
					result.Result = CommonData.DtResultType.Success;
				}
				return result;
			}
			catch( System.Exception exception)
			{
				// エラー時は異常終了する
				result.Result = CommonData.DtResultType.Error;

				// A failure while building or showing the dialog is logged and reported with error
				// code "021", and the method returns Error instead of throwing.
				CDtDefines.Logger.LogErrorException( exception);
				UI.CDtMessageData messageData = LogicLib.CDtMessageDataCommon.CreateBrowserMessageData( exception, "MG_FLV_0019", CommonData.CDtBrowserErrorCodeManager.Instance.GetProperty( "021"));
				CommonData.CDtBrowserMessageBoxHelper.ShowMessageBox( this.OwnerWindowInfo, messageData);

				return result;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( GetType().Name + "." + Log.CIwLogger.GetMethodName());
			}
		}

		/// <summary>
		/// Get library.
		/// </summary>
		/// <returns> List of view item information.</returns>
		private static IList<CommonData.IDtViewItemInfo> getLibrary()
		{
			// キャビネット一覧の取得

			// Result
			IList<CommonData.IDtViewItemInfo> result = new List<CommonData.IDtViewItemInfo>();

			// Library information data instance.
			DMS.CDtLibraryManager libraryManager = DMS.CDtLibraryManager.GetInstance();
			// A missing manager gives an empty list, so the dialog opens with no cabinets.
			if( libraryManager == null)
			{   // null => Nothing to do.
				return result;
			}

			try
			{
				// Library information data.
				IList<DMS.CDtLibraryData> libraryDataList = null;

				// Load and duplicate errors return the empty list without logging. Any other
				// exception falls to the outer catch, which logs it and returns the items added so
				// far.
				try
				{
					// Get list.
					libraryDataList = libraryManager.GetLibraryList();
				}
				catch( DMS.Exception.CDtXmlLoadException)
				{
					return result;
				}
				catch( DMS.Exception.CDtLibraryDuplicatedException)
				{
					return result;
				}

				//  libraryData is still null => Nothing to do.
				if( libraryDataList == null)
				{
					return result;
				}

				// The flag is true when any root item has been cached, by this or an earlier
				// command, because the cache is static.
				bool isCheckEntried = false;
				if( s_cabinetItemList.Count > 0)
				{
					isCheckEntried = true;
				}
				// Conver to Cabinet instance.
				foreach( DMS.CDtLibraryData libraryData in libraryDataList)
				{
					// Passing false for i_isInitialize makes getRootElement search the cache in
					// every case; the flag then has no effect.
					LogicLib.IDtRootItemInfo rootItem = getRootElement( libraryData, false, isCheckEntried);
					if( rootItem != null)
					{
						result.Add( rootItem);
					}
				}
			}
			catch( System.Exception exception)
			{
				// A failure partway through the loop still returns the items converted before it.
				CDtDefines.Logger.LogErrorException( exception);
			}
			return result;
		}

		/// <summary>
		/// Cached root item list.
		/// </summary>
		private static volatile Collection<LogicLib.CDtRootItem> s_cabinetItemList
			= new Collection<LogicLib.CDtRootItem>();

		/// <summary>
		/// Get root element.
		/// </summary>
		/// <param name="i_libraryData"> Library (Cabinet) information.</param>
		/// <param name="i_isInitialize"> Is Initialize ? </param>
		/// <param name="isCheckEntried"> check </param>
		/// <returns> Root item.</returns>
		private static LogicLib.IDtRootItemInfo getRootElement( DMS.CDtLibraryData i_libraryData,
		                                                        bool i_isInitialize, bool isCheckEntried)
		{
			// Stays null when no cache entry matches and the library type is neither site nor
			// cabinet.
			LogicLib.IDtRootItemInfo rootItem = null;

			// The cache is skipped only on initialization with an empty cache. For example, (true,
			// false) skips it, while (false, any) or (true, true) searches it.
			if( i_isInitialize == false || isCheckEntried == true)
			{
				// CachedされているChache探す。
				foreach( LogicLib.CDtRootItem item in s_cabinetItemList)
				{
					LogicLib.IDtRootItemInfo cabinet = item.RootItemInfo;
					// An entry matches only when both the access-info assembly file and the
					// library root path are equal; the first match ends the search.
					if( cabinet.LibraryData.AccessInfoAssemblyFile.Equals( i_libraryData.AccessInfoAssemblyFile )
					&&  cabinet.LibraryData.LibraryRootPath.Equals( i_libraryData.LibraryRootPath ))
					{
						// Cabinet登録情報だけ更新;
						cabinet.UpdateLibraryData( i_libraryData );

						rootItem = cabinet;
						break;
					}
				}
			}

			// ChacheになかったらCreateしてChache.
			if( rootItem == null)
			{
				// Per the inline comments, type 4 gives a single-level site and type 3 a cabinet.
				// Any other type gives no item; it is neither cached nor added by getLibrary.
				if( i_libraryData.LibraryType == 4)
				{   // サイトは単一階層
					rootItem = LogicLib.CDtSite.CreateInstance( i_libraryData);
				}
				else if( i_libraryData.LibraryType == 3)
				{   // キャビネット
					rootItem = LogicLib.CDtCabinet.CreateInstance( i_libraryData);
				}
				if( rootItem != null)
				{
					// New items are wrapped and appended to the shared cache so the next lookup
					// with the same assembly file and root path finds them.
					LogicLib.CDtRootItem root = new LogicLib.CDtRootItem(rootItem);
					s_cabinetItemList.Add(root);
				}
			}
			return rootItem;
		}
		/// <summary>
		/// Convent extract display data to xml data.
		/// </summary>
		/// <param name="i_xmlDataList"> List of xml data.</param>
		/// <returns> List of extract setting display data.</returns>
		private IList<CommonData.CDtExtractSettingDisplayData> convertExtractDisplayDataToXmlData( IList<CommonData.CDtExtractSettingsData> i_xmlDataList)
		{
			// Result.
			IList<CommonData.CDtExtractSettingDisplayData> result
				= new List<CommonData.CDtExtractSettingDisplayData>();

			// A null list gives an empty result, and null entries are skipped, so the dialog
			// always gets a list.
			if( i_xmlDataList != null)
			{
				foreach( CommonData.CDtExtractSettingsData extractXmlData in i_xmlDataList)
				{
					if( extractXmlData != null)
					{
						// searchDefaultCabinet can return null when no loaded cabinet has this
						// root path; the display data is built with that null.
						CommonData.CDtExtractSettingDisplayData extractDisplayData
							= new CommonData.CDtExtractSettingDisplayData( searchDefaultCabinet(extractXmlData.RootPath), extractXmlData);
						result.Add( extractDisplayData);
					}
				}
			}

			return result;
		}
		/// <summary>
		/// Search cabinet from root path.
		/// </summary>
		/// <param name="i_rootPath"> Cabinet root path.</param>
		/// <returns> Default cabinet.</returns>
		private LogicLib.CDtCabinet searchDefaultCabinet( string i_rootPath)
		{
			// Only CDtCabinet items with unique data are compared, so sites never match.
			// Comparison is an exact string Equals, and the first match is returned.
			if( m_rootItems != null && i_rootPath != null)
			{
				foreach( CommonData.IDtViewItemInfo item in m_rootItems)
				{
					// キャビネットでないなら、次へ
					LogicLib.CDtCabinet cabinet = item as LogicLib.CDtCabinet;
					if( cabinet == null)
					{
						continue;
					}

					if( cabinet.CabinetUniqueData == null)
					{
						continue;
					}
					if( i_rootPath.Equals( cabinet.CabinetUniqueData.LibraryRootPath))
					{
						return cabinet;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Get worker base.
		/// </summary>
		/// <returns> Worker instance.</returns>
		private static LogicLib.CDtCabinetBusinessWorkerBase getWorkerBase()
		{
			// Every command gets its own base worker, so the handler attached in the constructor
			// belongs to this instance only.
			return new LogicLib.CDtCabinetBusinessWorkerBase();
		}

		/// <summary>
		/// Process of extract list button.
		/// </summary>
		/// <param name="buttonType">Button Type.</param>
		/// <param name="extractData">Extract data.</param>
		/// <param name="index">Index of list.</param>
		private void doExtractListButton(DialogLib.DtExtractListButtonType buttonType, CommonData.CDtExtractSettingDisplayData extractData, int? index)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart( GetType().Name + "." + Log.CIwLogger.GetMethodName(), string.Empty);

				// In the else branch the user sees code "005" in a box parented to the dialog, and
				// no worker starts.
				if ( m_rootItems != null)
				{
					// Packed by position; the worker handler needs exactly three elements in this
					// order: button type, data, index.
					object[] argument = new object[] { buttonType, extractData, index };

					// A new worker is created for each button press, so one press never finds the
					// worker busy from an earlier one.
					using( BackgroundWorker worker = new BackgroundWorker())
					{
						worker.DoWork += doExtractDataSettingButtonWorkerEventHandler;
						worker.RunWorkerCompleted += extractDataSettingRunWorkerCompletedHandler;
						// RunWorkerAsync returns at once; the add, edit or delete runs in
						// doExtractDataSettingButtonWorkerEventHandler and its outcome arrives in
						// extractDataSettingRunWorkerCompletedHandler.
						worker.RunWorkerAsync( argument );
					}
				}
				else
				{
					// Cabinet情報が喪失した場合は、その事をユーザに通知する。
					// その他のObject喪失とは、取扱を別にする。
					string errCode = CommonData.CDtBrowserErrorCodeManager.Instance.GetProperty( "005");
					UI.CDtMessageData messageData = CommonData.CDtBrowserMessageBoxHelper.GetMessageData( "MG_SSD_0012", errCode);
					CommonData.CDtBrowserMessageBoxHelper.ShowMessageBox( m_settingDialog, messageData);
				}
			}
			catch( InvalidOperationException ex)
			{
				// Only InvalidOperationException is logged here; other exception types reach the
				// dialog that called this delegate.
				CDtDefines.Logger.LogErrorException( ex);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd( GetType().Name + "." + Log.CIwLogger.GetMethodName(), string.Empty);
			}
		}

		/// <summary>
		/// Process of export extract list.
		/// </summary>
		private void exportExtractList()
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart( GetType().Name + "." + Log.CIwLogger.GetMethodName());
				// Exports the list the dialog holds now, which can contain changes not yet
				// reflected in CDtExtractManager. The dialog is given to the exporter and is also
				// the parent of the error box below.
				LogicLib.CDtExtractExporter exproter = new LogicLib.CDtExtractExporter( m_settingDialog);
				exproter.ExportSettingAsync( this.LogicViewModel, m_settingDialog.ExtractList);
			}
			catch( System.Exception exception)
			{
				CDtDefines.Logger.LogErrorException( exception);
				// An export failure is logged and shown with error code "101"; the dialog stays
				// open.
				UI.CDtMessageData messageData = LogicLib.CDtMessageDataCommon.CreateBrowserMessageData( exception, "MG_FLV_0019", CommonData.CDtBrowserErrorCodeManager.Instance.GetProperty( "101"));
				CommonData.CDtBrowserMessageBoxHelper.ShowMessageBox( m_settingDialog, messageData);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( GetType().Name + "." + Log.CIwLogger.GetMethodName());
			}
		}

		#endregion

		#region Private variable and declaration.

		/// <summary>
		/// 抽出リスト設定
		/// </summary>
		DialogLib.CDtExtractListDialog m_settingDialog = null;

		/// <summary>
		/// 全キャビネットリスト
		/// </summary>
		IList<CommonData.IDtViewItemInfo> m_rootItems= null;
		#endregion

		#region Business Logic

		#region Event handler.

		/// <summary>
		/// Extract list setting worker event handler.
		/// </summary>
		/// <param name="i_sender">Sender.</param>
		/// <param name="i_e">Target data.</param>
		private void doExtractListSettingWorkerEventHandler( object i_sender,
		                                                     DoWorkEventArgs i_e)
		{
			// Created before the try so the catch can set Error and the finally can always store
			// it in i_e.Result.
			CommonData.CDtResultData result = new CommonData.CDtResultData();
			try
			{
				CDtDefines.Logger.LogFunctionStart( GetType().Name + "." + Log.CIwLogger.GetMethodName());

				// UIスレッドで画面を表示するため、デリゲートを渡す
				ShowExtractListSettingDialogDelegate showExtractListSettingDialog = this.showExtractListSettingDialog;
				// The dialog method handles its own errors and returns Success, Cancel or Error,
				// so this catch covers failures of Invoke itself.
				result = base.LogicViewModel.Agent.Invoke( showExtractListSettingDialog) as CommonData.CDtResultData;
			}
			catch( System.Exception exception)
			{
				result.Result = CommonData.DtResultType.Error;
				CDtDefines.Logger.LogErrorException( exception);
				// Reported with error code "001" on the owner window, since the dialog may never
				// have opened.
				UI.CDtMessageData messageData = LogicLib.CDtMessageDataCommon.CreateBrowserMessageData( exception, "MG_FLV_0019", CommonData.CDtBrowserErrorCodeManager.Instance.GetProperty( "001"));
				CommonData.CDtBrowserMessageBoxHelper.ShowMessageBox( this.OwnerWindowInfo, messageData);
			}
			finally
			{
				// Set in finally so the base worker gets a result on every path, including the
				// exception path.
				i_e.Result = result;
				CDtDefines.Logger.LogLocalFunctionEnd( GetType().Name + "." + Log.CIwLogger.GetMethodName(), "Result = {0}", result.Result);
			}
		}

		/// <summary>
		/// Delegate for extract list setting event handler.
		/// </summary>
		/// <returns> Result data.</returns>
		private delegate CommonData.CDtResultData ShowExtractListSettingDialogDelegate();

		#endregion

		#region DoExtractDataSettingButton

		/// <summary>
		/// 抽出リスト設定ボタン押下処理を実行する
		/// </summary>
		/// <param name="i_sender">
		/// 抽出リストボタンを管理する情報
		/// </param>
		/// <param name="i_e">
		/// 抽出リスト設定パラメータ情報
		/// </param>
		private void doExtractDataSettingButtonWorkerEventHandler( object i_sender,
                                                                     DoWorkEventArgs i_e)
		{
			// 返却用のResult
			CommonData.CDtResultData result = new CommonData.CDtResultData( CommonData.DtResultType.Error);
			// Declared outside the try so the argument check below can still log them after a
			// partial unpack.
			CommonData.CDtExtractSettingDisplayData extractData = null;
			DialogLib.DtExtractListButtonType buttonType = DialogLib.DtExtractListButtonType.None; 
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart( GetType().Name + "." + Log.CIwLogger.GetMethodName());

				CommonData.CDtExtractSettingsData extractSettingsData = null;
				int? index = null;
				{
					// A missing or non-array argument leaves all three values at their defaults,
					// and the check below rejects them.
					object[] argument =i_e.Argument as object[];
					// An array of any other length leaves buttonType None, so the check below
					// rejects the call.
					if( argument != null && argument.Length == 3)
					{
						// A null first element becomes None. A value of another type fails the
						// cast and goes to the catch with code "081".
						buttonType = argument[0] == null ? DialogLib.DtExtractListButtonType.None : (DialogLib.DtExtractListButtonType)argument[0];
						extractData = argument[1] as CommonData.CDtExtractSettingDisplayData;
						// A value that is not an int gives a null index, which an Edit then
						// rejects.
						index = argument[2] as int?;

						// Null display data gives null settings data, and both cases are rejected
						// below.
						extractSettingsData = extractData == null ? null : extractData.ExtractSettingsData;
					}
					
					//ArgumentでNULLがあれば、ここで処理を終了
					if( DialogLib.DtExtractListButtonType.None.Equals( buttonType) || extractData == null || extractSettingsData == null || ! extractSettingsData.IsParamNormal || ( DialogLib.DtExtractListButtonType.Edit.Equals( buttonType) && index.HasValue == false))
					{
						// No button, missing data, parameters that fail IsParamNormal, or an
						// Edit without an index end here with the Error result from the
						// constructor.
						CDtDefines.Logger.LogComment( Log.CDtLogLevel.Error, "Argument buttonType={0} extractData={1} {2}",
							buttonType, extractData, (extractSettingsData == null)?"settingsData=NULL" : extractSettingsData.ToString());
						// The result keeps the Error type set by its constructor; only the message
						// with code "091" is added.
						result.ErrorMessageData = LogicLib.CDtMessageDataCommon.CreateBrowserMessageData( null, "MG_FLV_0019", CommonData.CDtBrowserErrorCodeManager.Instance.GetProperty( "091"));
						return;
					}
				}
				
				// False unless the manager call succeeds. If it stays false, the result stays
				// Error with no message, and the completion handler shows the generic "006"
				// message.
				bool addResult = false;
				// Delete skips the registered PropertyId check that Add and Edit need.
				if( DialogLib.DtExtractListButtonType.Delete.Equals( buttonType))
				{// 削除
					// Delete skips the duplicate PropertyId check, so removing an entry never
					// fails for that reason.
					addResult = CommonData.CDtExtractManager.Instance.RemoveExtractData( extractSettingsData, true);
				}
				else
				{
					// 登録済みPropertyIdのチェック
					bool isRegisted = false;
					if( DialogLib.DtExtractListButtonType.Edit.Equals( buttonType))
					{
						// Edit passes its own index to the check; Add checks against the whole
						// list.
						isRegisted = CommonData.CDtExtractManager.Instance.IsRegistedPropertyId( extractSettingsData, index.Value);
					}
					else
					{
						isRegisted = CommonData.CDtExtractManager.Instance.IsRegistedPropertyId( extractSettingsData);
					}
					// A PropertyId that is already registered stops the action before any change,
					// with code "011".
					if( isRegisted)
					{   // 登録済み
						result.ErrorMessageData = LogicLib.CDtMessageDataCommon.CreateBrowserMessageData( null, "MG_FLV_0340", CommonData.CDtBrowserErrorCodeManager.Instance.GetProperty( "011"));
						return;
					}

					if( DialogLib.DtExtractListButtonType.Edit.Equals( buttonType))
					{// 更新
						// Edit replaces the entry at the given index through InsertExtractData
						// instead of appending.
						addResult = CommonData.CDtExtractManager.Instance.InsertExtractData( extractSettingsData, index, true, true);
					}
					else
					{// 追加
						addResult = CommonData.CDtExtractManager.Instance.AddExtractData( extractSettingsData);
					}
				}

				if( addResult)
				{
					// Only a successful change adds DetailData; the completion handler uses it to
					// select the changed entry.
					result.Result = CommonData.DtResultType.Success;
					// ButtonType情報とExtractData情報を返却情報として返す
					result.DetailData = new object[] { extractData, buttonType };
				}
			}
			catch( System.Exception exception)
			{
				CDtDefines.Logger.LogErrorException( exception);
				result.Result = CommonData.DtResultType.Error;
				// Any exception from the manager calls ends as Error with code "081"; the finally
				// still stores the result.
				result.ErrorMessageData = LogicLib.CDtMessageDataCommon.CreateBrowserMessageData( exception, "MG_FLV_0019", CommonData.CDtBrowserErrorCodeManager.Instance.GetProperty( "081"));
			}
			finally
			{
				// Stored on every path so the completion handler always gets a CDtResultData.
				i_e.Result = result;
				CDtDefines.Logger.LogLocalFunctionEnd( GetType().Name + "." + Log.CIwLogger.GetMethodName(), "Result = {0}", result.Result);
			}
		}
		/// <summary>
		/// 抽出リスト設定ボタン押下処理ワーカー完了イベントハンドラ
		/// </summary>
		/// <param name="i_sender">
		/// Sender.
		/// </param>
		/// <param name="i_e">
		/// Completed event data.
		/// </param>
		private void extractDataSettingRunWorkerCompletedHandler( object i_sender,
		                                                                  RunWorkerCompletedEventArgs i_e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart( GetType().Name + "." + Log.CIwLogger.GetMethodName(), string.Empty);

				// A result of any other type, or null, leaves the handler with nothing to do.
				CommonData.CDtResultData result = i_e.Result as CommonData.CDtResultData;
				if( result != null)
				{
					if( result.Result == CommonData.DtResultType.Error)
					{
						// The worker's own message is shown only when both its data and its text
						// are present. Otherwise the generic message with code "006" is shown, as
						// when the manager returns false.
						if( result.ErrorMessageData != null && !string.IsNullOrEmpty( result.ErrorMessage))
						{
							CommonData.CDtBrowserMessageBoxHelper.ShowMessageBox( m_settingDialog, result.ErrorMessageData);
							return;
						}
						else
						{
							UI.CDtMessageData messageData = CommonData.CDtBrowserMessageBoxHelper.GetMessageData( "MG_FLV_0019", CommonData.CDtBrowserErrorCodeManager.Instance.GetProperty( "006"));
							CommonData.CDtBrowserMessageBoxHelper.ShowMessageBox( m_settingDialog, messageData);
							return;
						}
					}
					else if( result.Result == CommonData.DtResultType.Success)
					{
						// 抽出リストが更新されたので、選択中抽出リスト情報を再解釈して、
						// 抽出条件にマッチするかどうか判断し、再選択する。
						if( base.LogicViewModel.Agent.Browser.Status.SelectedFileListItems.Count != 0)
						{
							// SelectedFileListItems 値を現在のファイルリスト情報を元に再解釈して更新する。
							// その後、Notifyを行えば画面上の表示は切り替わる。
							base.LogicViewModel.CabinetPlugInDataManager.PropertyItemsSelector.UpdatePropertyPaneData();
						}

						// 左の抽出リストから該当箇所を選択状態にし、
						// 右の設定を反映させる
						object[] targetData = result.DetailData as object[];
						// Checks the shape that the worker handler builds, [display data, button
						// type], before casting, so other DetailData is ignored.
						if( result.Result == CommonData.DtResultType.Success
							&& targetData != null
							&& targetData.Length == 2
							&& targetData[0] is CommonData.CDtExtractSettingDisplayData
							&& targetData[1] is DialogLib.DtExtractListButtonType)
						{
							CommonData.CDtExtractSettingDisplayData extractSetting = targetData[0] as CommonData.CDtExtractSettingDisplayData;
							DialogLib.DtExtractListButtonType buttonType = (DialogLib.DtExtractListButtonType) targetData[1];
							// 該当抽出リストを選択し、再表示
							m_settingDialog.UpdateMonitorTargetList( extractSetting, buttonType);
						}
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd( GetType().Name + "." + Log.CIwLogger.GetMethodName(), string.Empty);
			}
		}

		#endregion

		#endregion
	}

	#endregion
}
