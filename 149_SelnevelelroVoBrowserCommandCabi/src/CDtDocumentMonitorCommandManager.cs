/*
 * Routes five folder-related menu command ids to availability checks and actions: folder
 * monitoring, monitor-folder settings, starting and stopping auto-execution, and auto-execution
 * settings. CanExecute and Execute each pick the handler by comparing the parameter's Id against
 * the ids in turn, and return null when the parameter is null or the id is not one of the five.
 * Both the checks and the actions resolve their target the same way: a single focused item in the
 * file list if the list is non-null, otherwise the focused node of the navigation pane. Each
 * action is wrapped in an action command and pushed onto LogicViewModel.ActionCommandInvoker, so
 * InitializeMember must supply the view model before Execute runs.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Windows;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
	public class
		CDtDocumentMonitorCommandManager : IDtCommandManager
	{
		/// <summary>
		/// Shared by every handler; it stays null until InitializeMember sets it, and the execute
		/// paths dereference it to reach ActionCommandInvoker, so an unset value ends in a
		/// NullReferenceException.
		/// </summary>
		public CDtLogicViewModel LogicViewModel { get; set; }

		internal CDtDocumentMonitorCommandManager()
		{
		}

		/// <summary>
		/// Must be called before CanExecute or Execute; it only stores the reference and does not
		/// check it for null.
		/// </summary>
		public void InitializeMember(CDtLogicViewModel i_logicViewModel)
		{
			LogicViewModel = i_logicViewModel;
		}

		/// <summary>
		/// Returns null, not false, for a null parameter or an id not listed below, so the caller
		/// can tell an unhandled command from a disabled one; StopAutoExecution reuses the
		/// AutoExecution check.
		/// </summary>
		public bool? CanExecute(CDtCommandParameter i_commandParameter)
		{
			bool? canExecuteResult = null;
			if (i_commandParameter == null)
			{
				return null;
			}
			if (DtCommandId.FolderMonitorWithEmphasis.Equals(i_commandParameter.Id))
			{
				canExecuteResult = canExecuteFolderMonitorCommand(i_commandParameter);
			}
			else if (DtCommandId.UI_MonitorFolderSetting.Equals(i_commandParameter.Id))
			{
				canExecuteResult = canExecuteMonitorFolderSettingCommand();
			}
			else if (DtCommandId.AutoExecution.Equals(i_commandParameter.Id))
			{
				canExecuteResult = canExecuteFolderAutoExecutionCommand(i_commandParameter);
			}
			else if (DtCommandId.StopAutoExecution.Equals(i_commandParameter.Id))
			{
				canExecuteResult = canExecuteFolderSuspendAutoExecutionCommand(i_commandParameter);
			}
			else if (DtCommandId.UI_AutoExecutionFolderSetting.Equals(i_commandParameter.Id))
			{
				canExecuteResult = canExecuteAutoExecutionFolderSettingCommand();
			}

			return canExecuteResult;
		}

		/// <summary>
		/// Mirrors the CanExecute dispatch; each handler's bool comes from whether its action
		/// command was pushed, and null again means the parameter was null or the id matched none
		/// of the five.
		/// </summary>
		public bool? Execute(CDtCommandParameter i_commandParameter)
		{
			bool? executeResult = null;
			if (i_commandParameter == null)
			{
				return null;
			}
			if (DtCommandId.FolderMonitorWithEmphasis.Equals(i_commandParameter.Id))
			{
				executeResult = executeFolderMonitorCommand(i_commandParameter);
			}
			else if (DtCommandId.UI_MonitorFolderSetting.Equals(i_commandParameter.Id))
			{
				executeResult = executeMonitorFolderSettingCommand(i_commandParameter);
			}
			else if (DtCommandId.AutoExecution.Equals(i_commandParameter.Id))
			{
				executeResult = executeFolderAutoExecutionCommand(i_commandParameter);
			}
			else if (DtCommandId.StopAutoExecution.Equals(i_commandParameter.Id))
			{
				executeResult = executeFolderSuspendAutoExecutionCommand(i_commandParameter);
			}
			else if (DtCommandId.UI_AutoExecutionFolderSetting.Equals(i_commandParameter.Id))
			{
				executeResult = executeAutoExecutionFolderSettingCommand(i_commandParameter);
			}

			return executeResult;
		}

		/// <summary>
		/// This manager offers no action commands or sub-managers, so both lookups return null
		/// whatever the arguments.
		/// </summary>
		public IDtActionCommandInvokable GetActionCommand(DTActionCommandType i_actionCommandType, object[] i_args)
		{
			return null;
		}

		public IDtCommandManager GetSubCommandManager(DtCommandManagerType i_subCommandManagerType)
		{
			return null;
		}

		/// <summary>
		/// Turns the monitor check into a plain bool: the caller gets false whenever
		/// canFolderMonitor throws one of the caught exceptions; any other exception type
		/// propagates.
		/// </summary>
		private bool canExecuteFolderMonitorCommand(CDtCommandParameter i_commandParameter)
		{
			if (null == i_commandParameter)
			{
				return false;
			}

			// A fresh list is passed each time, so the ids that canFolderMonitor adds are not kept
			// past this call.
			Collection<string> commandIdList = new Collection<string>();
			// FileNotFoundException derives from IOException, so its handler must stay above the
			// IOException one. Every handled exception disables the command, and a watch-list
			// load failure also shows a message box.
			try
			{
				return canFolderMonitor(this.LogicViewModel, i_commandParameter, commandIdList);
			}
			catch (CDtMonitorXmlLoadException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				// Without a view model there is no owner window, so the load error is only logged
				// and no message box is shown.
				if (null != LogicViewModel)
				{
					showMonitorXmlLoadErrorMessageDelegate method = showMonitorXmlLoadErrorMessage;
					// The owner window and the exception are handed to Agent.Invoke with the
					// delegate; they match the delegate's two parameters.
					LogicViewModel.Agent.Invoke(method, LogicViewModel.Agent.OwnerWindow, ex);
				}
			}
			catch (CDtMonitorTargetSettingException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				return false;
			}
			catch (FileNotFoundException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				return false;
			}
			catch (IOException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				return false;
			}
			catch (NullReferenceException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				return false;
			}

			// Reached only when the watch list failed to load. After the error is logged and
			// shown, the command is reported as unavailable.
			return false;
		}

		/// <summary>
		/// Signature of showMonitorXmlLoadErrorMessage, so that the method can be passed through
		/// Agent.Invoke as a delegate.
		/// </summary>
		internal delegate void showMonitorXmlLoadErrorMessageDelegate(
			Window i_ownerWindow,
			CDtMonitorXmlLoadException ex);

		/// <summary>
		/// Shows the watch-list load error in a message box owned by the given window; a null
		/// exception shows nothing.
		/// </summary>
		internal static void showMonitorXmlLoadErrorMessage(
			Window i_ownerWindow,
			CDtMonitorXmlLoadException ex)
		{
			if (null == ex)
			{
				return;
			}

			CDtResultData resultData = new CDtResultData();
			// The message text comes from the fixed message id, with one argument: the property
			// that the error code manager returns for the exception's _ReturnCode.
			var message = CDtMessageDataCommon.CreateBrowserMessageData(
				ex,
				"MG_NTF_0010",
				new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode) });
			resultData.ErrorMessageData = message;

			CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, resultData.ErrorMessageData);
		}

		/// <summary>
		/// <para>フォルダ監視実行メニュー使用可能時の実行処理を行います。</para>
		/// </summary>
		/// <param name="i_commandParameter">MenuID、Window ハンドル等のデータが格納されたコマンドパラメータ</param>
		private bool executeFolderMonitorCommand(CDtCommandParameter i_commandParameter)
		{
			// Stays false on every early return, so the finally block logs false for each path
			// that pushes no command.
			bool executeResult = false;
			try
			{
				// Unlike the auto-execution handlers, this method has no catch, so exceptions from
				// the lookups below reach the caller after the finally block logs the end.
				CDtDefines.Logger.LogLocalFunctionStart(
					MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
					MethodBase.GetCurrentMethod().Name);
				if (null == i_commandParameter)
				{
					return executeResult;
				}

				IDtMonitorTargetViewItem monitorTargetItem = null;
				CDtTreeItemViewModel parentNavigationPaneTreeItem = null;
				DtActionCommandRunFromType runFrom = DtActionCommandRunFromType.FromMainWindow;

				var agent = CDtCabinetGetListCommon.GetAgentFromCommandParm(LogicViewModel, i_commandParameter);

				var fileListItems = CDtCabinetGetListCommon.GetFileListFocusedItems(agent);
				// In the fax library browser only a single focused file-list item is accepted; a
				// null list or a count other than one ends the method with false.
				if (DtBrowserType.FaxLibraryBrowser.Equals(agent.Browser.Type))
				{
					if (null == fileListItems || 1 != fileListItems.Count)
					{
						return executeResult;
					}
					runFrom = DtActionCommandRunFromType.FromMainWindow;
				}
				// ファイルリスト選択時
				if (null != fileListItems && 1 == fileListItems.Count)
				{
					var item = fileListItems[0];
					var wrapper = item as CDtFolderItemWrapper;

					// The 'as' cast yields null for an item that is not a monitor target, and the
					// null check before pushing then stops the command.
					monitorTargetItem = item as IDtMonitorTargetViewItem;
					CDtTreeItemViewModel currentResultRootTreeItem = agent.Browser.Status.FileListData.ParentNode;
					// 検索結果のフォルダの場合
					if (null != wrapper && wrapper.IsSearchResult)
					{
						// A search-result folder needs its roots from the result list's parent
						// node; if that node or either of its roots is null, the error is logged
						// and false is returned.
						if (null == currentResultRootTreeItem ||
							null == currentResultRootTreeItem.RootNode ||
							null == currentResultRootTreeItem.LogicalRootNode)
						{
							CDtDefines.Logger.LogError(
								"RootFolder:null at {0}", MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
								MethodBase.GetCurrentMethod().Name);
							return executeResult;
						}

						var artificralViewInfo = CDtViewItemInfoAdapter.CreateInstance(wrapper.Address);
						// ファイルリストに表示しているアイテム名が
						// アドレスから見たフォルダ名と異なる場合があるので、キレイに置き換える
						parentNavigationPaneTreeItem = new CDtTreeItemViewModel(null, artificralViewInfo, false, CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount, agent.Browser.Type);
						// Copying both roots from the result list's parent onto the new node keeps
						// the command tied to the same root and logical root as the search that
						// found the folder.
						parentNavigationPaneTreeItem.RootNode = currentResultRootTreeItem.RootNode;
						parentNavigationPaneTreeItem.LogicalRootNode = currentResultRootTreeItem.LogicalRootNode;
					}
					// それ以外の場合はファイルリストに表示しているアイテムの親に表示しているアイテム取得
					else
					{
						parentNavigationPaneTreeItem = LogicViewModel.Agent.Browser.Status.FileListData.ParentNode;
					}
				}
				// 左ペイン選択時
				else
				{
					// Navigation pane path: the focused tree node is both the parent passed to the
					// command and, when its ViewItem implements the interface, the monitor target.
					parentNavigationPaneTreeItem = CDtCabinetGetListCommon.GetNavigationFocusedItem(agent);
					monitorTargetItem = parentNavigationPaneTreeItem.ViewItem as IDtMonitorTargetViewItem;
				}
				// The command is pushed only when both a parent node and a monitor target were
				// found; otherwise false is returned without pushing anything.
				if (null != parentNavigationPaneTreeItem &&
					null != monitorTargetItem)
				{
					var actionCommand = new CDtFolderMonitorCommand(LogicViewModel, i_commandParameter, parentNavigationPaneTreeItem, monitorTargetItem);
					actionCommand.ActionCommandRunFrom = runFrom;
					// The method's result is whatever PushActionCommand returns, so true means the
					// command was pushed, not that monitoring has finished.
					executeResult = LogicViewModel.ActionCommandInvoker.PushActionCommand(actionCommand);
				}

				return executeResult;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(
					MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
					MethodBase.GetCurrentMethod().Name, "result={0}", executeResult);
			}
		}

		/// <summary>
		/// <para>自動実行監視 フォルダと、それ以下のフォルダ、文書の実行メニュー使用可否の判定を行います。</para>
		/// </summary>
		/// <param name="i_commandParameter">MenuID、Window ハンドル等のデータが格納されたコマンドパラメータ</param>
		private bool canExecuteFolderAutoExecutionCommand(CDtCommandParameter i_commandParameter)
		{
			// Null parameter disables the command before any lookup is done.
			if (null == i_commandParameter)
			{
				return false;
			}

			Collection<string> commandIdList = new Collection<string>();
			// Only file, IO and null-reference exceptions turn into false here; unlike the monitor
			// check, the monitor-specific exception types are not caught and reach the caller.
			try
			{
				return canFolderAutoExecute(this.LogicViewModel, i_commandParameter, commandIdList);
			}
			catch (FileNotFoundException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				return false;
			}
			catch (IOException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				return false;
			}
			catch (NullReferenceException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				return false;
			}
		}

		/// <summary>
		/// <para>自動実行実行メニュー使用可能時の実行処理を行います。</para>
		/// </summary>
		/// <param name="i_commandParameter">MenuID、Window ハンドル等のデータが格納されたコマンドパラメータ</param>
		private bool executeFolderAutoExecutionCommand(CDtCommandParameter i_commandParameter)
		{
			bool executeResult = false;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(
					MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
					MethodBase.GetCurrentMethod().Name,
					"CDtCommandParameter");

				CDtTreeItemViewModel parentNavigationPaneTreeItem = null;
				IDtAutoExecutionTargetViewItem autoExecutionTargetItem = null;
				DtActionCommandRunFromType runFrom = DtActionCommandRunFromType.FromMainWindow;
				// False starts auto-execution; the stop handler is the same code with true.
				bool suspend = false;

				// False from the setup means no usable parent and target were found, and then
				// nothing is pushed.
				executeResult = SetupAutoExecutionFolder(
					i_commandParameter,
					out parentNavigationPaneTreeItem,
					out autoExecutionTargetItem,
					out runFrom);

				if (executeResult)
				{
					var actionCommand = new CDtFolderAutoExecutionCommand(
						this.LogicViewModel,
						i_commandParameter,
						parentNavigationPaneTreeItem,
						autoExecutionTargetItem,
						suspend);
					actionCommand.ActionCommandRunFrom = runFrom;
					executeResult = LogicViewModel.ActionCommandInvoker.PushActionCommand(actionCommand);
				}

				return executeResult;
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				executeResult = false;
				if (ex is OutOfMemoryException)
				{
					throw;
				}

				return executeResult;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(
					MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
					MethodBase.GetCurrentMethod().Name,
					"result={0}", executeResult);
			}
		}

		/// <summary>
		/// <para>中断実行メニュー使用可否の判定を行います。</para>
		/// </summary>
		/// <param name="i_commandParameter">MenuID、Window ハンドル等のデータが格納されたコマンドパラメータ</param>
		private bool canExecuteFolderSuspendAutoExecutionCommand(CDtCommandParameter i_commandParameter)
		{
			// Stopping auto-execution is allowed under the same conditions as starting it.
			return canExecuteFolderAutoExecutionCommand(i_commandParameter);
		}

		/// <summary>
		/// <para>自動実行中断使用可能時の実行処理を行います。</para>
		/// </summary>
		/// <param name="i_commandParameter">MenuID、Window ハンドル等のデータが格納されたコマンドパラメータ</param>
		private bool executeFolderSuspendAutoExecutionCommand(CDtCommandParameter i_commandParameter)
		{
			bool executeResult = false;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(
					MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
					MethodBase.GetCurrentMethod().Name,
					"CDtCommandParameter");

				CDtTreeItemViewModel parentNavigationPaneTreeItem = null;
				IDtAutoExecutionTargetViewItem autoExecutionTargetItem = null;
				DtActionCommandRunFromType runFrom = DtActionCommandRunFromType.FromMainWindow;
				// True is the only difference from the start handler; the same command type is
				// pushed with suspend set.
				bool suspend = true;

				// On failure no command is pushed and executeResult keeps false, which is returned
				// after the try block.
				executeResult = SetupAutoExecutionFolder(
					i_commandParameter,
					out parentNavigationPaneTreeItem,
					out autoExecutionTargetItem,
					out runFrom);

				if (executeResult)
				{
					var actionCommand = new CDtFolderAutoExecutionCommand(
						this.LogicViewModel,
						i_commandParameter,
						parentNavigationPaneTreeItem,
						autoExecutionTargetItem,
						suspend);
					actionCommand.ActionCommandRunFrom = runFrom;
					executeResult = LogicViewModel.ActionCommandInvoker.PushActionCommand(actionCommand);
				}
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				executeResult = false;
				if (ex is OutOfMemoryException)
				{
					throw;
				}

				return executeResult;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(
					MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
					MethodBase.GetCurrentMethod().Name,
					"result={0}", executeResult);
			}

			// Reached after the try block completes normally, both when the setup fails and when
			// the push returns.
			return executeResult;
		}

		/// <summary>
		/// <para>コマンドパラメータから実行・中断対象の自動実行フォルダを決定します。</para>
		/// </summary>
		/// <param name="i_commandParameter">MenuID、Window ハンドル等のデータが格納されたコマンドパラメータ</param>
		/// <param name="o_parentNavigationPaneTreeItem">実行・中断対象の自動実行フォルダ</param>
		/// <param name="o_autoExecutionTargetItem">実行・中断対象の自動実行フォルダ</param>
		/// <param name="o_runFrom">ファイルリストから実行のとき ActionCommandRunFromType.FileListContextMenu</param>
		/// <returns>success:true failed:false</returns>
		private bool SetupAutoExecutionFolder(
			CDtCommandParameter i_commandParameter,
			out CDtTreeItemViewModel o_parentNavigationPaneTreeItem,
			out IDtAutoExecutionTargetViewItem o_autoExecutionTargetItem,
			out DtActionCommandRunFromType o_runFrom)
		{
			bool executeResult = false;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(
					MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
					MethodBase.GetCurrentMethod().Name);

				// The out parameters are assigned before any return so that every exit leaves them
				// defined: null, null and FromMainWindow unless a target is found.
				o_parentNavigationPaneTreeItem = null;
				o_autoExecutionTargetItem = null;
				o_runFrom = DtActionCommandRunFromType.FromMainWindow;

				if (null == i_commandParameter)
				{
					return executeResult;
				}

				// Resolves the target the same way as executeFolderMonitorCommand, but casts to
				// the auto-execution interface and returns the parent and target rather than
				// pushing a command.
				var agent = CDtCabinetGetListCommon.GetAgentFromCommandParm(LogicViewModel, i_commandParameter);

				var fileListItems = CDtCabinetGetListCommon.GetFileListFocusedItems(agent);
				// In the fax library browser anything but exactly one focused file-list item ends
				// the method with false and the defaults above.
				if (DtBrowserType.FaxLibraryBrowser.Equals(agent.Browser.Type))
				{
					if (null == fileListItems || 1 != fileListItems.Count)
					{
						return executeResult;
					}
					o_runFrom = DtActionCommandRunFromType.FromMainWindow;
				}
				// ファイルリスト選択時
				if (null != fileListItems && 1 == fileListItems.Count)
				{
					var item = fileListItems[0];
					var wrapper = item as CDtFolderItemWrapper;

					o_autoExecutionTargetItem = item as IDtAutoExecutionTargetViewItem;
					CDtTreeItemViewModel currentResultRootTreeItem = agent.Browser.Status.FileListData.ParentNode;

					// 検索結果のフォルダの場合
					if (null != wrapper && wrapper.IsSearchResult)
					{
						if (null == currentResultRootTreeItem ||
							null == currentResultRootTreeItem.RootNode ||
							null == currentResultRootTreeItem.LogicalRootNode)
						{
							CDtDefines.Logger.LogError(
								"RootFolder:null at {0}", MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
								MethodBase.GetCurrentMethod().Name);
							return executeResult;
						}

						var artificralViewInfo = CDtViewItemInfoAdapter.CreateInstance(wrapper.Address);
						// ファイルリストに表示しているアイテム名が
						// アドレスから見たフォルダ名と異なる場合があるので、キレイに置き換える
						o_parentNavigationPaneTreeItem = new CDtTreeItemViewModel(null, artificralViewInfo, false, CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount, agent.Browser.Type);
						o_parentNavigationPaneTreeItem.RootNode = currentResultRootTreeItem.RootNode;
						o_parentNavigationPaneTreeItem.LogicalRootNode = currentResultRootTreeItem.LogicalRootNode;
					}
					// それ以外の場合はファイルリストに表示しているアイテムの親に表示しているアイテム取得
					else
					{
						o_parentNavigationPaneTreeItem = LogicViewModel.Agent.Browser.Status.FileListData.ParentNode;
					}
				}
				// 左ペイン選択時
				else
				{
					o_parentNavigationPaneTreeItem = CDtCabinetGetListCommon.GetNavigationFocusedItem(agent);
					o_autoExecutionTargetItem = o_parentNavigationPaneTreeItem.ViewItem as IDtAutoExecutionTargetViewItem;
				}

				// Success needs both a parent node and a target that implements the auto-execution
				// interface; a folder that is not such a target leaves the result false.
				if (null != o_parentNavigationPaneTreeItem &&
					null != o_autoExecutionTargetItem)
				{
					executeResult = true;
				}

				return executeResult;
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(
					MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
					MethodBase.GetCurrentMethod().Name,
					"result={0}", executeResult);
			}
		}

		/// <summary>
		/// <para>自動実行監視設定メニュー使用可否の判定を行います。</para>
		/// </summary>
		private static bool canExecuteAutoExecutionFolderSettingCommand()
		{
			// The auto-execution settings menu is always available, in edit mode too, unlike the
			// monitor-folder settings menu.
			return true;
		}

		/// <summary>
		/// 自動実行監視設定メニュー使用可能時の実行処理を行います。
		/// </summary>
		/// <param name="i_commandParameter">MenuID、Window ハンドル等のデータが格納されたコマンドパラメータ</param>
		private bool executeAutoExecutionFolderSettingCommand(CDtCommandParameter i_commandParameter)
		{
			bool executeResult = false;
			try
			{
				// No selection is resolved here; the settings command gets the parameter and null
				// as its third argument.
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("executeAutoExecutionFolderSettingCommand"));

				var actionCommand = new CDtFolderAutoExecutionSettingCommand(this.LogicViewModel, i_commandParameter, null);
				executeResult = LogicViewModel.ActionCommandInvoker.PushActionCommand(actionCommand);

				return executeResult;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("executeAutoExecutionFolderSettingCommand"), "result={0}", executeResult);
			}
		}

		/// <summary>
		/// Decides whether folder monitoring may run on the current selection; every failed
		/// condition returns false, and an exception from the helpers it calls goes to the caller.
		/// </summary>
		private static bool canFolderMonitor(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, Collection<string> commandIdList)
		{
			// Null view model or parameter is only logged; evaluation goes on with those values.
			if (null == i_logicViewModel)
			{
				CDtDefines.Logger.LogComment(15, "i_logicViewModel is null at {0}",
					"CDtDocumentMonitorCommandManager." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("canFolderMonitor"));
			}
			if (null == i_commandParameter)
			{
				CDtDefines.Logger.LogComment(15, "i_commandParameter is null at {0}",
					"CDtDocumentMonitorCommandManager." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("canFolderMonitor"));
			}
			if (commandIdList == null)
			{
				CDtDefines.Logger.LogError("commandIdList is null at {0}",
					"CDtDocumentMonitorCommandManager." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("canFolderMonitor"));
				return false;
			}

			var agent = CDtCabinetGetListCommon.GetAgentFromCommandParm(i_logicViewModel, i_commandParameter);
			if (null == agent)
			{
				CDtDefines.Logger.LogError("agent is null at {0}",
					"CDtDocumentMonitorCommandManager." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("canFolderMonitor"));
				return false;
			}
			if (null == agent.Browser)
			{
				CDtDefines.Logger.LogError("agent.Browser is null at {0}",
					"CDtDocumentMonitorCommandManager." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("canFolderMonitor"));
				return false;
			}

			var fileListItems = CDtCabinetGetListCommon.GetFileListFocusedItems(agent);
			// In the fax library browser, for example, no focused file-list item or two focused
			// items both give false here.
			if (DtBrowserType.FaxLibraryBrowser.Equals(agent.Browser.Type))
			{
				if (null == fileListItems || 1 != fileListItems.Count)
				{
					return false;
				}
			}
			// The id is added in its decimal numeric form, before the fax tab check, so it is
			// recorded even when that check disables the command.
			commandIdList.Add(DtCommandId.FolderMonitorWithEmphasis.ToString("d"));

			// FAXタブだったら使用不不可
			if (CDtFaxLibraryCommon.IsFaxLibraryTabSelectedMenuDisable(i_logicViewModel, i_commandParameter))
			{
				return false;
			}

			// 上ペインでファイル/フォルダを1件選択した場合
			CDtCabinet cabinet = null;
			// A non-null list must hold exactly one item: with zero or two items the check fails
			// here instead of falling back to the navigation pane, which is used only when the
			// list is null.
			if (null != fileListItems)
			{
				if (1 != fileListItems.Count)
				{
					return false;
				}

				IDtViewItemInfo viewItem = fileListItems[0];
				// The focused item must first pass the monitor executor's target check before its
				// cabinet is looked up.
				if (!CDtFolderMonitorExecutor.CheckMonitorFolderTargetItem(viewItem))
				{
					return false;
				}

				if (viewItem.IsSearchResult)
				{
					// A search-result item has no usable list parent, so its root folder is looked
					// up from the item's address, and a failed lookup disables the command.
					CDtTreeItemViewModel searchFolder = CDtCabinetGetListCommon.GetRootFolderTreeItem(
						viewItem.Address,
						i_logicViewModel,
						false);
					if (null == searchFolder)
					{
						return false;
					}
					cabinet = searchFolder.ViewItem as CDtCabinet;
				}
				else
				{
					// Each link of Status.FileListData.ParentNode.LogicalRootNode is checked
					// separately so that the log names the link that was null.
					if (null == agent.Browser.Status)
					{
						CDtDefines.Logger.LogError("agent.Browser.Status is null at {0}",
							"CDtDocumentMonitorCommandManager." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("canFolderMonitor"));
						return false;
					}
					if (null == agent.Browser.Status.FileListData)
					{
						CDtDefines.Logger.LogError("agent.Browser.Status.FileListData is null at {0}",
							"CDtDocumentMonitorCommandManager." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("canFolderMonitor"));
						return false;
					}
					if (null == agent.Browser.Status.FileListData.ParentNode)
					{
						CDtDefines.Logger.LogError("agent.Browser.Status.FileListData.ParentNode is null at {0}",
							"CDtDocumentMonitorCommandManager." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("canFolderMonitor"));
						return false;
					}
					if (null == agent.Browser.Status.FileListData.ParentNode.LogicalRootNode)
					{
						CDtDefines.Logger.LogError("agent.Browser.Status.FileListData.ParentNode.LogicalRootNode is null at {0}",
							"CDtDocumentMonitorCommandManager." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("canFolderMonitor"));
						return false;
					}
					cabinet = agent.Browser.Status.FileListData.ParentNode.LogicalRootNode.ViewItem as CDtCabinet;
				}
			}
			// 左ペインでフォルダ/フォルダを1件選択した場合
			else
			{
				// 選択フォルダ取得
				CDtTreeItemViewModel treeItem = CDtCabinetGetListCommon.GetNavigationFocusedItem(agent);
				if (null == treeItem)
				{
					return false;
				}
				// A navigation node without a logical root cannot give a cabinet, so the command
				// is disabled.
				if (null == treeItem.LogicalRootNode)
				{
					CDtDefines.Logger.LogComment(
						65535,
						"navigationFocusedItem.LogicalRootNode is null at {0}",
						 "CDtDocumentMonitorCommandManager." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("canFolderMonitor"));
					return false;
				}

				if (!CDtFolderMonitorExecutor.CheckMonitorFolderTargetItem(treeItem.ViewItem))
				{
					return false;
				}

				// チェック対象はキャビネットになので工程を減らす
				cabinet = treeItem.LogicalRootNode.ViewItem as CDtCabinet;
			}

			// Whichever path was taken, the cabinet that was found must pass the upload check of
			// its root folder before the command is enabled.
			if (!CDtCabinetCheckCommon.CanUploadTargetRootFolder(cabinet))
			{
				return false;
			}
	
			return true;
		}

		/// <summary>
		/// Same steps as canFolderMonitor, but with the auto-execution target check and without the
		/// fax tab check; it serves both the start and the stop commands.
		/// </summary>
		private static bool canFolderAutoExecute(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, Collection<string> commandIdList)
		{
			if (null == i_logicViewModel)
			{
				CDtDefines.Logger.LogComment(15, "i_logicViewModel is null at {0}",
					"CDtDocumentMonitorCommandManager." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("canFolderAutoExecute"));
			}
			if (null == i_commandParameter)
			{
				CDtDefines.Logger.LogComment(15, "i_commandParameter is null at {0}",
					"CDtDocumentMonitorCommandManager." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("canFolderAutoExecute"));
			}
			if (commandIdList == null)
			{
				CDtDefines.Logger.LogError("commandIdList is null at {0}",
					"CDtDocumentMonitorCommandManager." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("canFolderAutoExecute"));
				return false;
			}

			var agent = CDtCabinetGetListCommon.GetAgentFromCommandParm(i_logicViewModel, i_commandParameter);
			if (null == agent)
			{
				CDtDefines.Logger.LogError("agent is null at {0}",
					"CDtDocumentMonitorCommandManager." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("canFolderAutoExecute"));
				return false;
			}
			if (null == agent.Browser)
			{
				CDtDefines.Logger.LogError("agent.Browser is null at {0}",
					"CDtDocumentMonitorCommandManager." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("canFolderAutoExecute"));
				return false;
			}

			var fileListItems = CDtCabinetGetListCommon.GetFileListFocusedItems(agent);
			if (DtBrowserType.FaxLibraryBrowser.Equals(agent.Browser.Type))
			{
				if (null == fileListItems || 1 != fileListItems.Count)
				{
					return false;
				}
			}
			// The parameter's own Id is added, so starting and stopping each record their own id.
			commandIdList.Add(i_commandParameter.Id.ToString("d"));

			// 上ペインでファイル/フォルダを1件選択した場合
			CDtCabinet cabinet = null;
			if (null != fileListItems)
			{
				if (1 != fileListItems.Count)
				{
					return false;
				}

				IDtViewItemInfo viewItem = fileListItems[0];
				// Items that fail the auto-execution executor's target check are rejected before
				// any cabinet lookup.
				if (!CDtFolderAutoExecutionExecutor.CheckAutoExecutionFolderTargetItem(viewItem))
				{
					return false;
				}

				if (viewItem.IsSearchResult)
				{
					CDtTreeItemViewModel searchFolder = CDtCabinetGetListCommon.GetRootFolderTreeItem(
						viewItem.Address,
						i_logicViewModel,
						false);
					if (null == searchFolder)
					{
						return false;
					}
					cabinet = searchFolder.ViewItem as CDtCabinet;
				}
				else
				{
					if (null == agent.Browser.Status)
					{
						CDtDefines.Logger.LogError("agent.Browser.Status is null at {0}",
							"CDtDocumentMonitorCommandManager." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("canFolderAutoExecute"));
						return false;
					}
					if (null == agent.Browser.Status.FileListData)
					{
						CDtDefines.Logger.LogError("agent.Browser.Status.FileListData is null at {0}",
							"CDtDocumentMonitorCommandManager." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("canFolderAutoExecute"));
						return false;
					}
					if (null == agent.Browser.Status.FileListData.ParentNode)
					{
						CDtDefines.Logger.LogError("agent.Browser.Status.FileListData.ParentNode is null at {0}",
							"CDtDocumentMonitorCommandManager." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("canFolderAutoExecute"));
						return false;
					}
					if (null == agent.Browser.Status.FileListData.ParentNode.LogicalRootNode)
					{
						CDtDefines.Logger.LogError("agent.Browser.Status.FileListData.ParentNode.LogicalRootNode is null at {0}",
							"CDtDocumentMonitorCommandManager." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("canFolderAutoExecute"));
						return false;
					}
					cabinet = agent.Browser.Status.FileListData.ParentNode.LogicalRootNode.ViewItem as CDtCabinet;
				}
			}
			// 左ペインでフォルダ/フォルダを1件選択した場合
			else
			{
				// 選択フォルダ取得
				CDtTreeItemViewModel treeItem = CDtCabinetGetListCommon.GetNavigationFocusedItem(agent);
				if (null == treeItem)
				{
					return false;
				}
				if (null == treeItem.LogicalRootNode)
				{
					CDtDefines.Logger.LogComment(
						65535,
						"navigationFocusedItem.LogicalRootNode is null at {0}",
						 "CDtDocumentMonitorCommandManager." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("canFolderAutoExecute"));
					return false;
				}

				if (!CDtFolderAutoExecutionExecutor.CheckAutoExecutionFolderTargetItem(treeItem.ViewItem))
				{
					return false;
				}
				// チェック対象はキャビネットになので工程を減らす
				cabinet = treeItem.LogicalRootNode.ViewItem as CDtCabinet;
			}

			// The final gate matches the monitor check: the resolved cabinet must pass the same
			// root-folder upload check.
			if (!CDtCabinetCheckCommon.CanUploadTargetRootFolder(cabinet))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// <para>フォルダ監視設定メニュー使用可否の判定を行います。</para>
		/// </summary>
		private bool canExecuteMonitorFolderSettingCommand()
		{
			// The monitor-folder settings menu is disabled while the view model is in edit mode
			// and enabled otherwise.
			if (CDtCabinetCheckCommon.IsEditMode(LogicViewModel))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// フォルダ監視設定メニュー使用可能時の実行処理を行います。
		/// </summary>
		/// <param name="i_commandParameter">MenuID、Window ハンドル等のデータが格納されたコマンドパラメータ</param>
		private bool executeMonitorFolderSettingCommand(CDtCommandParameter i_commandParameter)
		{
			bool executeResult = false;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("executeMonitorFolderSettingCommand"));

				// As with the auto-execution settings, no target is resolved; the settings command
				// is built with null as its third argument and pushed.
				var actionCommand = new CDtMonitorFolderSettingCommand(this.LogicViewModel, i_commandParameter, null);
				executeResult = LogicViewModel.ActionCommandInvoker.PushActionCommand(actionCommand);

				return executeResult;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("executeMonitorFolderSettingCommand"), "result={0}", executeResult);
			}
		}
	}
}
