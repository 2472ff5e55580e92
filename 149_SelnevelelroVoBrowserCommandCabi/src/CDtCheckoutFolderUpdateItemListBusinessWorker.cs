using System;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
	/// <summary>
	/// Check file state renewal repository expresses performing refresh management.
	/// </summary>
	public class CDtCheckoutFolderUpdateItemListBusinessWorker :
		CDtCabinetUpdateItemListBusinessWorker, IDtUpdateItemBusinessWorker
	{
		#region MemberMethod

		/// <summary>
		/// Update Edit folder
		/// </summary>
		public void UpdateCheckOutFolder(CDtViewMonitorAcquireData i_data)
		{
			//---------
			// declare work variable
			CDtTreeItemViewModel treeItemViewModel = null;
			IDtViewItemInfo selectFileListItemInfo = null;
			Boolean needGetList = false;
			Boolean isSelectionLost = false;

			//---------
			// Validate Argument
			if (i_data == null)
			{
				i_data = CDtBrowserUtility.ValidateArgument<CDtViewMonitorAcquireData>(i_data, "i_data");
			}

			if (this.LogicViewModel == null)
			{
				CDtDefines.Logger.LogError("NoUpdate LogicViewModel is null");
				return;
			}

			treeItemViewModel = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;

			if (treeItemViewModel == null)
			{
				CDtDefines.Logger.LogError("NoUpdate treeItemViewModel is null");
				return;
			}
			// Only acts while the checkout folder is the selected navigation node.
			if (!CDtBrowserCheckUtility.IsCheckoutFolderName(treeItemViewModel.ViewItem.Address))
			{
				CDtDefines.Logger.LogWarning("NoUpdate treeItemViewModel is {0}", treeItemViewModel.ViewItem.Address);
				return;
			}

			Boolean isFileListViewPaneFocused = (
				this.LogicViewModel.Agent.Browser.Status.CurrentPane == DtPaneType.FileList);

			// The selection is tracked only when exactly one file list item is selected.
			if(this.LogicViewModel.Agent.Browser.Status.SelectedFileListItems.Count == 1)
			{
				selectFileListItemInfo = this.LogicViewModel.Agent.Browser.Status.SelectedFileListItems[0];
			}

			//---------
			// Update Check

			CDtCheckoutFolderItem cfi = i_data.Item as CDtCheckoutFolderItem;

			// Check selection lost
			if(selectFileListItemInfo != null &&
				cfi.EqualsItem( selectFileListItemInfo))
			{
				// The changed item is the selected one, so relisting would drop the selection.
				isSelectionLost = true;
			}

			// Check need folder event
			if (DtFileType.Folder.Equals(cfi.ViewItemType))
			{
				// Only directory changes trigger a relist; other item changes do nothing here.
				needGetList = true;
			}

			if (needGetList)
			{ 
				// To fix selection lost, defer update processing, and push command of getlist 
				Action pushListCommandAction = new Action(()=>
				{
					// Push Folder file list get command.
					CDtCheckoutFolderFileListGetCommand cfflgCommand = new CDtCheckoutFolderFileListGetCommand(
						LogicViewModel, CommandParameter, treeItemViewModel, null);
					this.LogicViewModel.ActionCommandInvoker.PushActionCommand(cfflgCommand);

					// DetailSearch bond folder file will be displayed.
					CDtUIAgent dsAgent = this.LogicViewModel.GetTargetAgent(DtBrowserType.Search);
					Boolean isDetailSearchVisible = false;
					if (dsAgent != null &&
						dsAgent.Browser.WindowState != System.Windows.WindowState.Minimized)
					{
						// A missing or minimized detail search window counts as not visible.
						isDetailSearchVisible = true;
					}

					// Focus goes back to the file list only if it had focus before and the detail
					// search window is not showing.
					if (isSelectionLost && isFileListViewPaneFocused && !isDetailSearchVisible)
					{
						// Correct lost selection by focusing the file list view.
						CDtLogicViewModelUtility.SetCurrentPane(this.LogicViewModel.Agent, DtPaneType.FileList);
					}
					return;
				});
				// The relist and refocus run through Agent.Invoke. The flags used inside are
				// computed before this call.
				base.LogicViewModel.Agent.Invoke(pushListCommandAction);
			}
		}
		#endregion
	}
}
