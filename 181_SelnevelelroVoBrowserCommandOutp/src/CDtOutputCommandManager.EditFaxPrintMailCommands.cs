/*
 * Implements the edit, Office conversion, fax, folder-open, output-icon, print and mail command
 * handlers of CDtOutputCommandManager, mostly as can-execute checks paired with execute methods.
 * Several execute methods repeat their own check, then build an action command from the browser
 * status held in LogicViewModel and hand it to
 * LogicViewModel.ActionCommandInvoker.PushActionCommand, returning its result. The fax resend,
 * print, mail and output-icon handlers instead forward to
 * LogicViewModel.OutputBarManager.Controller with a target name or a typed parameter, and they
 * treat every result except NotExecuted as success. Word and Excel conversion also run a sort
 * dialog and a settings dialog, and they may overwrite the user's settings file before queuing the
 * conversion.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.CommonUI.SettingDialog;

namespace Selnevel.elroVo.Browser.Command.Output
{
	public partial class CDtOutputCommandManager : IDtCommandManager
	{
		#region Command-related method

		#region Edit-related command method

		/// <summary>
		/// Requires a non-null parameter, a preview item and edit-preview mode, then allows undo
		/// only when the item's UndoRedoType is Invalid or RedoRegistered, so an item in the
		/// UndoRegistered state returns false.
		/// </summary>
		private bool canExecutePdfEditUndoCommand(CDtCommandParameter i_commandParameter)
		{
			bool result = false;

			if (null != i_commandParameter
				&& null != LogicViewModel.Agent.Browser.Status.PreviewItem
				&& LogicViewModel.Agent.Browser.Status.IsEditPreview)
			{
				// Undo with PDF editing is available after editing and undone.
				if (DtUndoRedoType.Invalid.Equals(LogicViewModel.Agent.Browser.Status.PreviewItem.UndoRedoType) ||
					DtUndoRedoType.RedoRegistered.Equals(LogicViewModel.Agent.Browser.Status.PreviewItem.UndoRedoType))
				{
					result = true;
				}
			}

			return result;
		}

		/// <summary>
		/// Returns false for a null parameter or a failed can-execute check. It also returns false
		/// when the file list has no parent node or getTargetPdfInfo(null) yields nothing. Only
		/// after all these checks pass is a CDtPdfEditUndoCommand built and queued, and the
		/// invoker's push result becomes the return value.
		/// </summary>
		private bool executePdfEditUndoCommand(CDtCommandParameter i_commandParameter)
		{
		    bool result = false;
		    try
		    {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("executePdfEditUndoCommand"), null, null);

                if (null == i_commandParameter)
			    {
				    return result;
			    }

			    if (canExecutePdfEditUndoCommand(i_commandParameter))
			    {
				    // The parent node is taken from the file list data rather than from the
				    // navigation tree.
				    CDtTreeItemViewModel parentDirectoryItem = LogicViewModel.Agent.Browser.Status.FileListData.ParentNode;

				    if (null != parentDirectoryItem)
				    {
					    IDtViewItemInfo pdfInfo = getTargetPdfInfo(null);

					    if (null != pdfInfo)
					    {
						    CDtPdfEditUndoCommand command = getPdfEditUndoCommand(LogicViewModel, i_commandParameter, parentDirectoryItem, pdfInfo);

						    result = LogicViewModel.ActionCommandInvoker.PushActionCommand(command);
					    }
				    }
			    }

			    return result;
		    }
		    finally
		    {
                 // This runs in finally, so the result is logged even for the early null return,
                 // where it is still false.
                 CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("executePdfEditUndoCommand"), "result={0}", result);
		    }
		}

		/// <summary>
		/// Mirrors the undo check: redo is allowed for UndoRegistered or Invalid, so an item in the
		/// RedoRegistered state returns false.
		/// </summary>
		private bool canExecutePdfEditRedoCommand(CDtCommandParameter i_commandParameter)
		{
			bool result = false;

			if (null != i_commandParameter
				&& null != LogicViewModel.Agent.Browser.Status.PreviewItem
				&& LogicViewModel.Agent.Browser.Status.IsEditPreview)
			{
				// Redo with PDF editing is available after undone.
				if (DtUndoRedoType.Invalid.Equals(LogicViewModel.Agent.Browser.Status.PreviewItem.UndoRedoType) ||
					DtUndoRedoType.UndoRegistered.Equals(LogicViewModel.Agent.Browser.Status.PreviewItem.UndoRedoType))
				{
					result = true;
				}
			}

			return result;
		}

		/// <summary>
		/// Follows the same chain of checks as executePdfEditUndoCommand and ends in a queued
		/// CDtPdfEditRedoCommand; any missing piece leaves the result false.
		/// </summary>
		private bool executePdfEditRedoCommand(CDtCommandParameter i_commandParameter)
		{
		    bool result = false;
		    try
		    {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("executePdfEditRedoCommand"), null, null);

                if (null == i_commandParameter)
			    {
				    return result;
			    }

			    if (canExecutePdfEditRedoCommand(i_commandParameter))
			    {
				    CDtTreeItemViewModel parentDirectoryItem = LogicViewModel.Agent.Browser.Status.FileListData.ParentNode;

				    if (null != parentDirectoryItem)
				    {
					    IDtViewItemInfo pdfInfo = getTargetPdfInfo(null);

					    if (null != pdfInfo)
					    {
						    CDtPdfEditRedoCommand command = getPdfEditRedoCommand(LogicViewModel, i_commandParameter, parentDirectoryItem, pdfInfo);

						    result = LogicViewModel.ActionCommandInvoker.PushActionCommand(command);
					    }
				    }
			    }

			    return result;
		    }
		    finally
		    {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("executePdfEditRedoCommand"), "result={0}", result);
		    }
		}

		/// <summary>
		/// Always returns true and takes no parameter, so this check places no limit on annotation
		/// conversion.
		/// </summary>
		private static bool canExecuteAnnotationConvertCommand()
		{
			return true;
		}

		private bool executeAnnotationConvertCommand(CDtCommandParameter i_commandParameter)
		{
		    bool result = false;
		    try
		    {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("executeAnnotationConvertCommand"), null, null);

                if (null == i_commandParameter)
			    {
				    return result;
			    }

			    // Unlike the PDF edit handlers, no can-execute check is repeated here; the command
			    // is built from the parameter and the view model alone.
			    CDtAnnotationConvertCommand command = new CDtAnnotationConvertCommand(LogicViewModel, i_commandParameter);

			    result = LogicViewModel.ActionCommandInvoker.PushActionCommand(command);

			    return result;
		    }
		    finally
		    {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("executeAnnotationConvertCommand"), "result={0}", result);
		    }
		}

		#endregion Edit-related command method

		#region Convert To Word file(Convert from OfficeViewer OutputIcon) command

		// Word変換
		private bool canExecuteWordConvertCommand(CDtCommandParameter i_commandParameter)
		{
			// Shares canOOXmlConvert with the Excel check, so both conversions are enabled under
			// the same conditions.
			return canOOXmlConvert(i_commandParameter);
		}

		// Word変換
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		private bool executeWordConvertCommand(CDtCommandParameter i_commandParameter)
		{
			bool result = false;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("executeWordConvertCommand"), null, null);

				if (null == i_commandParameter)
				{
					// A null parameter is passed through CDtBrowserUtility.ValidateArgument, and
					// its return value replaces the parameter before the check below uses it.
					i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter");
				}

				// This check will be executed also in the command execution check process.
				// ※Confirm because there was a defect report.
				if (canExecuteWordConvertCommand(i_commandParameter))
				{
					// The focused file-list items are offered in a sort dialog, and the order it
					// returns is the order handed to the conversion command. A null return ends
					// the method with false.
					IList<IDtViewItemInfo> sortedFileItemList = CDtCabinetGetListCommon.GetFileListFocusedItems(LogicViewModel.Agent);

					sortedFileItemList = showOutputFileSortDialog(sortedFileItemList);

					if (null != sortedFileItemList)
					{
                        // The Word settings document is read into settings data. If its content
                        // raises CDtOOXmlSettingException, the error is logged and the data is
                        // built again from a null element, so the dialog can still open.
                        XmlDocument xmlDoc = CDtUserSettings.WordSettingXmlDocument as XmlDocument;

						XmlElement rootEle = xmlDoc.DocumentElement;

						CDtOOXmlSettingsData ooXmlSettingsData = null;

						try
						{
							ooXmlSettingsData = CDtOOXmlSettingXmlUtility.ConvertToOOXmlSettingsData(DtOOXmlConvertType.Word, rootEle);
						}
						catch (CDtOOXmlSettingException ooXmlException)
						{
							CDtDefines.Logger.LogErrorException(ooXmlException);
							ooXmlSettingsData = CDtOOXmlSettingXmlUtility.ConvertToOOXmlSettingsData(DtOOXmlConvertType.Word, null);
						}

						// The dialog is owned by the agent's owner window and shown modally. After
						// it closes, the edited data is read back from its OOXmlSettingsData
						// property.
						var ooXmlSettingDialog = new CDtOOXmlSettingDialog(LogicViewModel.Agent.OwnerWindow, ooXmlSettingsData);

						ooXmlSettingDialog.ShowDialog();

						// DialogResult is a nullable bool, and only an explicit true continues. A
						// false or null result leaves the method returning false and the settings
						// file untouched.
						if (null != ooXmlSettingDialog.DialogResult && ooXmlSettingDialog.DialogResult.Value)
						{
							IXPathNavigable rootNav = rootEle;

							// The edited settings are written back into the root element, and the
							// file is saved only when that write-back reports true. Saving happens
							// before the preview is cancelled and before the command is queued.
							if (CDtOOXmlSettingXmlUtility.ConvertToXmlElement(DtOOXmlConvertType.Word, ooXmlSettingDialog.OOXmlSettingsData, rootNav))
							{
								// 変更された設定内容で、設定ファイルを上書きする。
								// The setting file is overwritten with the changed setting contents.
								CDtUserSettings.SaveWordSettingFile(xmlDoc);
							}

							CDtPreviewCommon.CancelPreview(LogicViewModel, LogicViewModel.Agent, DtPreviewCancelType.Standard);

							// ウィンドウ統合対応 Cabinet Window, Main Window
							CDtTreeItemViewModel parentDirectoryItem = LogicViewModel.Agent.Browser.Status.FileListData.ParentNode;

							// The command receives the sorted list and the dialog's settings data
							// rather than the data read from the file, so the dialog's choices
							// apply to this run even when the file was not saved.
							CDtWordConvertCommand command = getWordConvertCommand(LogicViewModel, i_commandParameter, parentDirectoryItem, sortedFileItemList, ooXmlSettingDialog.OOXmlSettingsData);

							result = LogicViewModel.ActionCommandInvoker.PushActionCommand(command);
						}
					}
				}

				return result;
			}
			catch (CDtOOXmlSettingException ooXmlException)
			{
				// Handles CDtOOXmlSettingException raised elsewhere in the flow, such as from the
				// fallback read or the write-back. Because the push is the last step, result is
				// still false here.
				CDtDefines.Logger.LogErrorException(ooXmlException);
				return result;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("executeWordConvertCommand"), "result={0}", result);
			}
		}

		#endregion

		#region Convert To Excel file(Convert from OfficeViewer OutputIcon) command

		// Excel変換
		private bool canExecuteExcelConvertCommand(CDtCommandParameter i_commandParameter)
		{
			// Uses the same canOOXmlConvert check as Word conversion.
			return canOOXmlConvert(i_commandParameter);
		}

		// Excel変換
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		private bool executeExcelConvertCommand(CDtCommandParameter i_commandParameter)
		{
			bool result = false;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("executeExcelConvertCommand"), null, null);

				if (null == i_commandParameter)
				{
					i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter");
				}

				// This check will be executed also in the command execution check process.
				// ※Confirm because there was a defect report.
				if (canExecuteExcelConvertCommand(i_commandParameter))
				{
					// Follows the Word flow step for step. It differs only in
					// DtOOXmlConvertType.Excel, the Excel settings document and file, and the
					// CDtExcelConvertCommand that is queued.
					IList<IDtViewItemInfo> sortedFileItemList = CDtCabinetGetListCommon.GetFileListFocusedItems(LogicViewModel.Agent);

					sortedFileItemList = showOutputFileSortDialog(sortedFileItemList);

					if (null != sortedFileItemList)
					{
                        XmlDocument xmlDoc = CDtUserSettings.ExcelSettingXmlDocument as XmlDocument;

						XmlElement rootEle = xmlDoc.DocumentElement;

						CDtOOXmlSettingsData ooXmlSettingsData = null;

						try
						{
							ooXmlSettingsData = CDtOOXmlSettingXmlUtility.ConvertToOOXmlSettingsData(DtOOXmlConvertType.Excel, rootEle);
						}
						catch (CDtOOXmlSettingException ooXmlException)
						{
							CDtDefines.Logger.LogErrorException(ooXmlException);
							// This is the same fallback read with a null element as in the Word
							// flow, so the dialog can still open when the stored settings fail to
							// convert.
							ooXmlSettingsData = CDtOOXmlSettingXmlUtility.ConvertToOOXmlSettingsData(DtOOXmlConvertType.Excel, null);
						}

						var ooXmlSettingDialog = new CDtOOXmlSettingDialog(LogicViewModel.Agent.OwnerWindow, ooXmlSettingsData);

						ooXmlSettingDialog.ShowDialog();

						if (null != ooXmlSettingDialog.DialogResult && ooXmlSettingDialog.DialogResult.Value)
						{
							IXPathNavigable rootNav = rootEle;

							// Saving is skipped when the write-back returns false, but the
							// conversion below still uses the dialog's settings.
							if (CDtOOXmlSettingXmlUtility.ConvertToXmlElement(DtOOXmlConvertType.Excel, ooXmlSettingDialog.OOXmlSettingsData, rootNav))
							{
								// 変更された設定内容で、設定ファイルを上書きする。
								// The setting file is overwritten with the changed setting contents.
								CDtUserSettings.SaveExcelSettingFile(xmlDoc);
							}

							CDtPreviewCommon.CancelPreview(LogicViewModel, LogicViewModel.Agent, DtPreviewCancelType.Standard);

							// ウィンドウ統合対応 Cabinet Window, Main Window
							CDtTreeItemViewModel parentDirectoryItem = LogicViewModel.Agent.Browser.Status.FileListData.ParentNode;

							CDtExcelConvertCommand command = getExcelConvertCommand(LogicViewModel, i_commandParameter, parentDirectoryItem, sortedFileItemList, ooXmlSettingDialog.OOXmlSettingsData);

							result = LogicViewModel.ActionCommandInvoker.PushActionCommand(command);
						}
					}
				}

				return result;
			}
			catch (CDtOOXmlSettingException ooXmlException)
			{
                CDtDefines.Logger.LogErrorException(ooXmlException);
				return result;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("executeExcelConvertCommand"), "result={0}", result);
			}
		}

		#endregion Convert To Excel file(Convert from OfficeViewer OutputIcon) command

		#region Resend command

		/// <summary>
		/// Resend is possible only with a non-null parameter, an active fax library navigation and
		/// a valid fax library license. The final answer then comes from the output bar controller
		/// for the "Fax" target.
		/// </summary>
		private bool canExecuteFaxResendCommand(CDtCommandParameter i_commandParameter)
		{
			if (null == i_commandParameter)
			{
				return false;
			}

			if (LogicViewModel.Agent.NavigationHelper.IsFaxLibraryActive)
			{
				if (!CDtFaxLibraryCommon.IsValidFaxLibLicense())
				{
					return false;
				}

				return LogicViewModel.OutputBarManager.Controller.CanExecuteCommand("Fax", i_commandParameter);
			}

			// Any other navigation state returns false without consulting the license or the
			// controller.
			return false;
		}

		//fax再送
		private bool executeFaxResendCommand(CDtCommandParameter i_commandParameter)
		{
		    bool result = false;
		    try
		    {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("executeFaxResendCommand"), null, null);

                if (null == i_commandParameter)
			    {
				    return result;
			    }

			    // The check is repeated here, so ExecuteCommand for "Fax" is reached only after
			    // CanExecuteCommand for the same target has returned true.
			    if (canExecuteFaxResendCommand(i_commandParameter))
			    {
				    DtOutputExecuteCommandResult executeResult = LogicViewModel.OutputBarManager.Controller.ExecuteCommand(
						    "Fax", i_commandParameter);

				    // Every result other than NotExecuted counts as success, so the output bar decides
				    // what "handled" means.
				    if (DtOutputExecuteCommandResult.NotExecuted != executeResult)
				    {
					    result = true;
				    }
			    }

			    return result;
		    }
		    finally
		    {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("executeFaxResendCommand"), "result={0}", result);
		    }
		}

		#endregion Resend command

		#region FaxRecipientListCommand

		/// <summary>
		/// Returns false for a null parameter, in edit mode, or without a valid fax library
		/// license. Otherwise exactly one target item is required, and it must be a
		/// CDtFaxItemWrapper.
		/// </summary>
		private bool canExecuteFaxRecipientListCommand(CDtCommandParameter i_commandParameter)
		{
			if (null == i_commandParameter)
			{
				return false;
			}

			if (CDtCabinetCheckCommon.IsEditMode(LogicViewModel))
			{
				return false;
			}

			if (!CDtFaxLibraryCommon.IsValidFaxLibLicense())
			{
				return false;
			}

			IList<IDtViewItemInfo> targets = null;

			CDtUIAgent theAgent = LogicViewModel.GetTargetAgent(DtBrowserType.PreviewWindow);

			// When a preview window agent exists and the command came from the preview window,
			// that agent's selected items are used, and anything other than exactly one item fails
			// at once. Otherwise the focused items of the main agent are used. For example, two
			// selected items in the preview window return false here.
			if (null != theAgent && DtBrowserType.PreviewWindow.Equals(i_commandParameter.BrowserType))
			{
				targets = theAgent.Browser.Status.SelectedFileListItems;

				if (null == targets || targets.Count != 1)
				{
					return false;
				}
			}
			else
			{
				// AgentかLogicViewModelに依存する処理のため、Agentを渡してます。
				targets = CDtCabinetGetListCommon.GetFileListFocusedItems(LogicViewModel.Agent);
			}

			// A null list, an empty list, more than one item, a single null entry or a non-fax
			// item all end in false.
			if (null != targets && targets.Count == 1)
			{
				IDtViewItemInfo target = targets[0];

				if (null == target)
				{
					return false;
				}

				if (target is CDtFaxItemWrapper)
				{
					return true;
				}
			}

			return false;
		}

		private bool executeFaxRecipientListCommand(CDtCommandParameter i_commandParameter)
		{
		    bool result = false;
		    try
		    {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("executeFaxRecipientListCommand"), null, null);

                if (null == i_commandParameter)
			    {
				    return result;
			    }

			    if (!canExecuteFaxRecipientListCommand(i_commandParameter))
			    {
				    return result;
			    }

			    // Targets here come from the parameter's TargetItems, while the check above read
			    // them from agent status. Both must hold exactly one item for a command to be
			    // queued.
			    IList<IDtViewItemInfo> targets = i_commandParameter.TargetItems;

			    CDtUIAgent theAgent = LogicViewModel.GetTargetAgent(DtBrowserType.PreviewWindow);

			    if (null != theAgent && DtBrowserType.PreviewWindow.Equals(i_commandParameter.BrowserType))
			    {
				    if (null == targets || targets.Count != 1)
				    {
					    return result;
				    }
			    }

			    if (null != targets && targets.Count == 1)
			    {
				    CDtFaxItemWrapper availableItem = targets[0] as CDtFaxItemWrapper;

				    if (null != availableItem)
				    {
					    // Only one recipient-list open command is held at a time. While the
					    // invoker already contains one, the request returns false without building
					    // another.
					    if (!LogicViewModel.ActionCommandInvoker.ContainsActionCommand(typeof(CDtFaxRecipientListOpenCommand)))
					    {
						    CDtFaxRecipientListOpenCommand command = new CDtFaxRecipientListOpenCommand(LogicViewModel, i_commandParameter, LogicViewModel.Agent.Browser.Status.SelectedNavigationNode, availableItem);

						    result = LogicViewModel.ActionCommandInvoker.PushActionCommand(command);
					    }
				    }
			    }

			    return result;
		    }
		    finally
		    {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("executeFaxRecipientListCommand"), "result={0}", result);
		    }
		}

		#endregion FaxRecipientListCommand

		#region OpenAnyFolder

		/// <summary>
		/// Finds the child of the selected navigation node whose location matches the item's
		/// address, compared with OrdinalIgnoreCase, and navigates to it. Returns false when no
		/// child matches.
		/// </summary>
		private bool executeOpenAnyFolder(IDtViewItemInfo i_viewItemInfo)
		{
			// To compare with information on the server get the directory information regardless of sort.
			CDtTreeItemViewModel hitDirectory = null;

			CDtTreeItemViewModel navDirectory = LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;

			// The search stops at the first match, so when two children share a location that
			// differs only in case, the earlier child wins.
			foreach (var neighbor in navDirectory.ChildNodes)
			{
				if (i_viewItemInfo.EqualsLocation(neighbor.ViewItem.Address, StringComparison.OrdinalIgnoreCase))
				{
					hitDirectory = neighbor;
					break;
				}
			}

			// 選択された自然対象ディレクトリが存在しない場合
			if (null == hitDirectory)
			{
				return false;
			}

			// If directory level is over, navigate to parent directory
			if (hitDirectory.IsOverMaxTierCount())
			{
				// For a directory past the tier limit, only the current node is expanded and the
				// selection stays where it is, yet the method still returns true.
				navDirectory.IsExpanded = true;
			}
			else
			{
				// Otherwise the cabinet tab is brought forward first, and then the matching
				// directory becomes the selected navigation node.
				CDtLogicViewModelUtility.SelectNavigationTreeViewTab(LogicViewModel, true, DtTabId.CabinetTab);

				LogicViewModel.Agent.Browser.Status.SelectedNavigationNode = hitDirectory;
			}

			return true;
		}

		#endregion OpenAnyFolder

		#region Item open command(document/workarea/checkout) method

		/// <summary>
		/// Switches to the cabinet tab first, even when the method then returns false. If any
		/// listed item already has a file-open action command in the invoker, nothing is queued. An
		/// empty list skips the check and queues a command with no items.
		/// </summary>
		private bool executeOpenItemWorkingFolder(CDtCommandParameter i_commandParameter, IList<IDtViewItemInfo> i_viewItemInfoList, DtFileOpenType i_openType)
		{
			CDtLogicViewModelUtility.SelectNavigationTreeViewTab(LogicViewModel, true, DtTabId.CabinetTab);

			foreach (var viewItemInfo in i_viewItemInfoList)
			{
				if (LogicViewModel.ActionCommandInvoker.ContainsFileOpenActionCommand(viewItemInfo))
				{
					return false;
				}
			}

			var command = new CDtWorkingFolderItemOpenCommand(LogicViewModel, i_commandParameter, LogicViewModel.Agent.Browser.Status.SelectedNavigationNode, i_viewItemInfoList, i_openType);

			return LogicViewModel.ActionCommandInvoker.PushActionCommand(command);
		}

		/// <summary>
		/// Same steps as executeOpenItemWorkingFolder, but the queued command is a
		/// CDtCheckoutFolderItemOpenCommand.
		/// </summary>
		private bool executeOpenItemCheckoutFolder(CDtCommandParameter i_commandParameter, IList<IDtViewItemInfo> i_viewItemInfoList, DtFileOpenType i_openType)
		{
			CDtLogicViewModelUtility.SelectNavigationTreeViewTab(LogicViewModel, true, DtTabId.CabinetTab);

			foreach (var viewItemInfo in i_viewItemInfoList)
			{
				if (LogicViewModel.ActionCommandInvoker.ContainsFileOpenActionCommand(viewItemInfo))
				{
					return false;
				}
			}

			var command = new CDtCheckoutFolderItemOpenCommand(LogicViewModel, i_commandParameter, LogicViewModel.Agent.Browser.Status.SelectedNavigationNode, i_viewItemInfoList, i_openType);

			return LogicViewModel.ActionCommandInvoker.PushActionCommand(command);
		}

		/// <summary>
		/// Static, so the view model and agent are passed in rather than taken from LogicViewModel.
		/// It does nothing unless the system setting IsAutoSetUnEmphasis is on.
		/// </summary>
		internal static void autoSetUnEmphasisFiles(CDtLogicViewModel i_logicViewModel, CDtUIAgent i_agent, CDtTreeItemViewModel i_parentDirectoryItem, CDtFileItemWrapper i_fileItemWrapper)
		{
			// Set the document judged relevant as unallocated with reference of check-in of the document and change of release procedure
			if (CDtUserSettings.SystemSettingXmlDocument.IsAutoSetUnEmphasis)
			{
				// SetEmphasisFiles takes a list of objects, so the single wrapper is placed in a
				// list sized for one.
				IList<object> listParameter = new List<object>(1);
				listParameter.Add(i_fileItemWrapper);

				CDtResultData result = CDtMonitorTargetUpdate.SetEmphasisFiles(i_parentDirectoryItem, listParameter, false, i_agent, false);

				if (null != result)
				{
					// A null result or a success shows nothing, and a failure without
					// ErrorMessageData is also silent. Only a failure that carries message data
					// raises a message box, which is invoked through i_agent.Invoke rather than
					// called directly.
					if (!DtResultType.Success.Equals(result.Result) &&
						null != result.ErrorMessageData)
					{
						var showMessageBox = new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox);

						i_agent.Invoke(showMessageBox, i_logicViewModel, result.ErrorMessageData);
					}
				}
			}
		}

		#endregion Item open command(document/workarea/checkout) method

		#region OutputIcon command

		/// <summary>
		/// Typed overload for output icon clicks: the controller decides from the icon view model
		/// without a target name.
		/// </summary>
		private bool canExecuteOutputIconCommand(CDtCommandParameter<CDtOutputIconViewModel> i_commandParameter)
		{
			return LogicViewModel.OutputBarManager.Controller.CanExecuteCommand(i_commandParameter);
		}

		private bool executeOutputIconCommand(CDtCommandParameter<CDtOutputIconViewModel> i_commandParameter)
		{
			// Only NotExecuted maps to false. Every other result value from the output bar counts as
			// executed.
			DtOutputExecuteCommandResult executeResult = LogicViewModel.OutputBarManager.Controller.ExecuteCommand(i_commandParameter);

			if (DtOutputExecuteCommandResult.NotExecuted == executeResult)
			{
				return false;
			}

			return true;
		}

        #endregion OutputIcon command

        #region OutputIcon DropCommand

        /// <summary>
        /// Drops onto an output icon are checked by the controller overload that takes the
        /// drag-drop arguments.
        /// </summary>
        private bool canExecuteOutputIconDropCommand(CDtCommandParameter<CDtDragDropArgs> i_commandParameter)
        {
            return LogicViewModel.OutputBarManager.Controller.CanExecuteCommand(i_commandParameter);
        }

        private bool executeOutputIconDropCommand(CDtCommandParameter<CDtDragDropArgs> i_commandParameter)
        {
            // Drops follow the same rule as icon clicks: only NotExecuted is reported as not executed.
            DtOutputExecuteCommandResult executeResult = LogicViewModel.OutputBarManager.Controller.ExecuteCommand(i_commandParameter);

            if (DtOutputExecuteCommandResult.NotExecuted == executeResult)
            {
                return false;
            }

            return true;
        }

        #endregion

        #region Print command

        /// <summary>
        /// Printing uses the controller's "Printer" target, and the check and the execution name
        /// the same target.
        /// </summary>
        private bool canExecutePrintCommand(CDtCommandParameter i_commandParameter)
		{
			return LogicViewModel.OutputBarManager.Controller.CanExecuteCommand("Printer", i_commandParameter);
		}

		private bool executePrintCommand(CDtCommandParameter i_commandParameter)
		{
			// Only NotExecuted gives false and every other controller result gives true. No null
			// check or repeated can-execute check runs before executing.
			DtOutputExecuteCommandResult executeResult = LogicViewModel.OutputBarManager.Controller.ExecuteCommand(
					"Printer", i_commandParameter);

			if (DtOutputExecuteCommandResult.NotExecuted == executeResult)
			{
				return false;
			}

			return true;
		}

		#endregion Print command

		#region ItemMail command

		/// <summary>
		/// Mail and the mail shortcut both ask the controller about the "Mail" target, so their
		/// availability is always identical.
		/// </summary>
		private bool canExecuteItemMailCommand(CDtCommandParameter i_commandParameter)
		{
			return LogicViewModel.OutputBarManager.Controller.CanExecuteCommand("Mail", i_commandParameter);
		}

		private bool executeItemMailCommand(CDtCommandParameter i_commandParameter)
		{
			// Mirrors executePrintCommand, using the "Mail" target.
			DtOutputExecuteCommandResult executeResult = LogicViewModel.OutputBarManager.Controller.ExecuteCommand("Mail", i_commandParameter);

			if (DtOutputExecuteCommandResult.NotExecuted == executeResult)
			{
				return false;
			}

			return true;
		}

		#endregion ItemMail command

		#region ItemMailShortcut command

		private bool canExecuteItemMailShortcutCommand(CDtCommandParameter i_commandParameter)
		{
			// Same check as canExecuteItemMailCommand.
			return LogicViewModel.OutputBarManager.Controller.CanExecuteCommand("Mail", i_commandParameter);
		}

		private bool executeItemMailShortcutCommand(CDtCommandParameter i_commandParameter)
		{
			// Execution is identical to executeItemMailCommand, and only NotExecuted is reported as
			// failure.
			DtOutputExecuteCommandResult executeResult = LogicViewModel.OutputBarManager.Controller.ExecuteCommand("Mail", i_commandParameter);

			if (DtOutputExecuteCommandResult.NotExecuted == executeResult)
			{
				return false;
			}

			return true;
		}

		#endregion ItemMailShortcut command

		#endregion Command-related method
	}
}
