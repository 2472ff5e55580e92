/*
 * Shows a modal dialog that lists hot folder source and destination pairs and lets the user
 * create, edit or delete them, up to a maximum count. The caller passes the shared list, the
 * limit, a folder check delegate and a logic view model through the dialog data. On load the list
 * is bound to the list view and copied into a snapshot. Create and edit open a
 * CDtHotFolderSettingSendDialog that gets the same list, and delete removes entries through
 * CDtHotFolderConstants.RemoveHF. After each change the create button is re-enabled or disabled
 * against the limit, and Close sets a true dialog result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.Dialog
{
	/// <summary>
	/// HotFolder Setting Dialog
	/// </summary>
	public sealed partial class CDtHotFolderSettingDialog : CDtDialogBase
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="i_dialogData">CDtDialogData</param>
		public CDtHotFolderSettingDialog(CDtDialogData i_dialogData)
			: base(i_dialogData)
		{
			try
			{
				// Every handler wraps its body in try/finally so the start and end log entries
				// stay paired, even on an early return or an exception.
				CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				// The shared dictionary is merged before InitializeComponent so that resources
				// referenced by the markup can be resolved while it loads.
				this.Resources.MergedDictionaries.Add(Browser.Resource.CDtSharedDictionaryManager.SharedDictionary);

				this.InitializeComponent();

				object[] l_data = null;
				if (i_dialogData != null)
				{
					// IndividualData must be an object array laid out as [0] list, [1] int limit,
					// [2] delegate, [3] view model; anything else leaves l_data null and all four
					// members keep their defaults.
					l_data = i_dialogData.IndividualData as object[];
				}
				if (l_data != null)
				{
					var list = l_data[0] as IList<CDtHotFolderPathSet>;
					if (list != null)
					{
						// HFList is the caller's own list, so additions, replacements and removals
						// made by this dialog are visible to the caller.
						this.HFList = list;
					}

					// This is a direct unboxing cast, so element 1 must be a boxed int and the
					// array must have at least four elements, or the constructor throws.
					this.HFMaxNumber = (int)l_data[1];

					FolderCheckDelegate delegateObj = l_data[2] as FolderCheckDelegate;
					if (delegateObj != null)
					{
						this.FolderCheckDelegate = delegateObj;
					}

					this.m_logicViewModel = (CDtLogicViewModel)l_data[3];
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}
		/// <summary>
		/// HotFolder setting list.
		/// </summary>
		public IList<CDtHotFolderPathSet> HFList { get; private set; }

		/// <summary>
		/// HotFolder number limite.
		/// </summary>
		public int HFMaxNumber { get; set; }

		/// <summary>
		/// Folder check delegate
		/// </summary>
		public FolderCheckDelegate FolderCheckDelegate { get; set; }

		/// <summary>
		/// Hot Folder Setting List
		/// </summary>
		private IList<CDtHotFolderPathSet> m_hfListNoChange;

		/// <summary>
		/// Logic view model instance.
		/// </summary>
		private CDtLogicViewModel m_logicViewModel = null;

		#region Event Handler

		/// <summary>
		/// Event handler to set initialize after Window Loaded.
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">RoutedEventArgs</param>
		private void onWindowLoadedHandler(object sender, RoutedEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				// The view is bound directly to HFList, so the selection and indexes in the view
				// line up with positions in HFList, which the edit handler relies on.
				this.m_HotFolderListView.ItemsSource = this.HFList;
				this.m_HotFolderListView.MouseDoubleClick += this.MouseDoubleClickEventHandler;

				this.checkCreateButtonEnable();

				// The snapshot holds the same item references as HFList at load time; later edits
				// that replace items do not change it.
				this.m_hfListNoChange = new List<CDtHotFolderPathSet>();
				foreach (var l_item in this.HFList)
				{
					this.m_hfListNoChange.Add(l_item);
				}
				// Focus goes to the create button only when there is room for another entry; for
				// example with a limit of 5 and 3 entries it gets focus, with 5 entries the close
				// button does.
				if (this.HFList.Count < this.HFMaxNumber)
				{
					this.m_createHFSettingButton.Focus();
				}
				else
				{
					this.m_closeButton.Focus();
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}
		/// <summary>
		/// Event handler to set Dialog Resize and DataGrid column width after Window Rendering.
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">EventArgs</param>
		private void windowContentRenderedEventHandler(object sender, EventArgs e)
		{
			// Runs after the first render, when the laid-out size is known.
			CDtBrowserUtility.SetResizableDialogMinimumWidth(this);
		}
		/// <summary>
		/// Control the functioning of maximize button.
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">EventArgs</param>
		private void windowSourceInitializedEventHandler(object sender, EventArgs e)
		{
			// SourceInitialized fires once the window handle exists, which is the earliest point
			// at which the window's caption buttons can be changed.
			CDtBrowserUtility.DisableMinimizeButton(this);
		}

		/// <summary>
		/// Display CreateHFSettingDialog when ListView is double-clicked.
		/// </summary>
		/// <param name="i_sender">Sender</param>
		/// <param name="i_e">EventArgs</param>
		public void MouseDoubleClickEventHandler(object i_sender, object i_e)
		{
			// Checking the DataContext of the element under the device makes the edit run only
			// when the double-click lands on a row, not on empty space or a header. The edit
			// handler then works on the current selection.
			if (((i_e as MouseEventArgs).Device.Target as FrameworkElement).DataContext is CDtHotFolderPathSet)
			{
				this.editHFSettingButtonClickEventHandler(null, null);
			}
		}

		/// <summary>
		/// Event handler to perform processing when you select a list item.
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">SelectionChangedEventArgs</param>
		private void hotFolderListViewSelectionChangedHandler(
			object sender,
			SelectionChangedEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				ListView listView = sender as ListView;
				if (listView == null)
				{
					return;
				}

				// With nothing selected, both delete and edit are disabled.
				if (listView.SelectedItem == null)
				{
					this.m_deleteHFSettingButton.IsEnabled = false;
					this.m_editHFSettingButton.IsEnabled = false;

					return;
				}
				// Delete works on any number of selected rows, but edit needs exactly one, because
				// it reads a single SelectedIndex.
				this.m_deleteHFSettingButton.IsEnabled = true;
				if (listView.SelectedItems.Count == 1)
				{
					this.m_editHFSettingButton.IsEnabled = true;
				}
				else
				{
					this.m_editHFSettingButton.IsEnabled = false;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Event handler to perform processing when new creat button is clicked.
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">RoutedEventArgs</param>
		private void createHFSettingButtonClickEventHandler(
			object sender,
			RoutedEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				// The limit is checked again here, not only through the button's enabled state;
				// with a limit of 5 and 5 entries the message is shown and no dialog opens.
				if (this.HFList.Count >= this.HFMaxNumber)
				{
					CDtBrowserMessageBoxHelper.ShowMessageBox(
						this,
						CDtBrowserMessageBoxHelper.GetMessageData(
							"MG_HFM_0002",
							CDtBrowserErrorCodeManager.Instance.GetProperty("001")));
					return;
				}

				object[] l_dialogParams = new object[5];
				l_dialogParams[0] = this.HFList;
				l_dialogParams[1] = this.FolderCheckDelegate;
				// Empty source and destination strings tell the send dialog there is no existing
				// entry, whereas the edit handler passes the current paths in these slots.
				l_dialogParams[2] = string.Empty;
				l_dialogParams[3] = string.Empty;
				l_dialogParams[4] = this.m_logicViewModel;

				CDtDialogData l_dialogData = new CDtDialogData(
					this,
					CDtBrowserLocalizeData.Instance.GetProperty("GL_HFM_0002_0001"),
					null,
					l_dialogParams);

				CDtHotFolderSettingSendDialog l_result =
					CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtHotFolderSettingSendDialog), l_dialogData)
						as CDtHotFolderSettingSendDialog;
				DtBrowserDialogResult l_dialogResult = l_result.ShowDialog();
				if (DtBrowserDialogResult.Cancel.Equals(l_dialogResult))
				{
					return;
				}

				if (DtBrowserDialogResult.OK.Equals(l_dialogResult))
				{
					// An OK result that carries an empty source or destination path is treated as
					// no change.
					if (string.IsNullOrEmpty(l_result.HFPathSetSend.HFSourcePath) ||
						string.IsNullOrEmpty(l_result.HFPathSetSend.HFDestPath))
					{
						return;
					}
					// No entry is added to HFList in this method. The send dialog received HFList,
					// and the button state is recomputed from its count, so the create button
					// turns off once the count reaches the limit.
					this.checkCreateButtonEnable();
					this.m_HotFolderListView.SelectedItem = l_result.HFPathSetSend;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}
		/// <summary>
		/// Event handler to perform processing when edit button is clicked.
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">RoutedEventArgs</param>
		private void editHFSettingButtonClickEventHandler(
			object sender,
			RoutedEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				if (this.m_HotFolderListView.SelectedItem == null)
				{
					return;
				}

				// SelectedIndex is used as an index into HFList, which holds only because the
				// view's ItemsSource is HFList itself.
				int l_selectedIndex = this.m_HotFolderListView.SelectedIndex;
				string l_sourcePath = this.HFList[l_selectedIndex].HFSourcePath;
				string l_destPath = this.HFList[l_selectedIndex].HFDestPath;

				// The check runs on the original source path before the send dialog opens, so a
				// folder that cannot be changed is never offered for editing.
				CDtResultData l_checkResultData = CDtHotFolderConstants.CanChangeHotFolderIcon(
					this,
					l_sourcePath,
					DtChangeType.Edit);

				// Cancel returns without a message. Failure shows the message supplied by the
				// check. Either way the edit dialog is not opened.
				if (DtResultType.Cancel.Equals(l_checkResultData.Result))
				{
					return;
				}
				else if (DtResultType.Failure.Equals(l_checkResultData.Result))
				{
					CDtBrowserMessageBoxHelper.ShowMessageBox(
						this,
						l_checkResultData.ErrorMessageData);

					return;
				}

				// Hot Folder Setting Send Dialog call.
				object[] l_dialogParams = new object[5];
				l_dialogParams[0] = this.HFList;
				l_dialogParams[1] = this.FolderCheckDelegate;
				l_dialogParams[2] = l_sourcePath;
				l_dialogParams[3] = l_destPath;
				l_dialogParams[4] = this.m_logicViewModel;

				CDtDialogData l_dialogData = new CDtDialogData(
					this,
					CDtBrowserLocalizeData.Instance.GetProperty("GL_HFM_0002_0008"),
					null,
					l_dialogParams);

				CDtHotFolderSettingSendDialog l_result =
					CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtHotFolderSettingSendDialog), l_dialogData)
					as CDtHotFolderSettingSendDialog;
				DtBrowserDialogResult l_dialogResult = l_result.ShowDialog();
				if (DtBrowserDialogResult.Cancel.Equals(l_dialogResult))
				{
					return;
				}

				if (DtBrowserDialogResult.OK.Equals(l_dialogResult))
				{

					// A new set is built from the returned paths rather than handing the dialog's
					// object back to the list.
					CDtHotFolderPathSet l_hotFolderPathSet = new CDtHotFolderPathSet();
					l_hotFolderPathSet.HFSourcePath = l_result.HFPathSetSend.HFSourcePath;
					l_hotFolderPathSet.HFDestPath = l_result.HFPathSetSend.HFDestPath;

					if (string.IsNullOrEmpty(l_hotFolderPathSet.HFSourcePath) ||
						string.IsNullOrEmpty(l_hotFolderPathSet.HFDestPath))
					{
						return;
					}

					// The comparison ignores case on both paths. For example, "C:\In" edited to
					// "c:\in" with the destination unchanged is treated as no change, and the list
					// is left alone.
					if (l_sourcePath.Equals(l_hotFolderPathSet.HFSourcePath, StringComparison.OrdinalIgnoreCase) &&
						l_destPath.Equals(l_hotFolderPathSet.HFDestPath, StringComparison.OrdinalIgnoreCase))
					{
						return;
					}

					// Removing and inserting at the same index replaces the entry while keeping
					// its position in the list.
					this.HFList.RemoveAt(l_selectedIndex);
					this.HFList.Insert(l_selectedIndex, l_hotFolderPathSet);
					this.checkCreateButtonEnable();
					// The same index is selected again, so the replaced entry stays highlighted.
					this.m_HotFolderListView.SelectedIndex = l_selectedIndex;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Event handler to perform processing when delete button is clicked.
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">RoutedEventArgs</param>
		private void deleteHFSettingButtonClickEventHandler(
			object sender,
			RoutedEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				if (this.m_HotFolderListView.SelectedItem == null)
				{
					return;
				}

				// Nothing is removed unless the confirmation returns Yes; any other answer leaves
				// the list as it is.
				Library.UI.CDtMessageBoxResultData l_messageBoxresult = CDtBrowserMessageBoxHelper.ShowMessageBox(
					this,
					CDtBrowserMessageBoxHelper.GetMessageData(
						"MG_HFM_0011",
						CDtBrowserErrorCodeManager.Instance.GetProperty("005")));

				if (!Library.UI.DtMessageResult.Yes.Equals(l_messageBoxresult.MessageResult))
				{
					return;
				}

				// The selection is copied first, because removing items from the bound list can
				// change SelectedItems while it is being enumerated.
				IList<CDtHotFolderPathSet> l_removeList = new List<CDtHotFolderPathSet>();
				foreach (CDtHotFolderPathSet l_val in this.m_HotFolderListView.SelectedItems)
				{
					l_removeList.Add(l_val);
				}

				foreach (CDtHotFolderPathSet l_hotFolder in l_removeList)
				{
					// An entry leaves HFList only when RemoveHF reports success, so entries that
					// fail to be removed stay listed and stay selected.
					if (CDtHotFolderConstants.RemoveHF(
						this,
						CDtHotFolderConstants.ELEMENT_HOTFOLDER,
						l_hotFolder,
						CDtHotFolderConstants.HOT_FOLDER_LIST_XML_FILE))
					{
						this.HFList.Remove(l_hotFolder);
					}
					// This runs once for each entry, so after every removal the create button
					// follows the current count against the limit.
					this.checkCreateButtonEnable();
				}

			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Hot Folder list view got focus event handler.
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">RoutedEventArgs</param>
		private void hotFolderListViewGotFocusHandler(Object sender, RoutedEventArgs e)
		{
			if (this.m_HotFolderListView == null)
			{
				return;
			}
			// When focus arrives with items present but nothing selected, the first row is
			// selected, which in turn enables the edit and delete buttons through the selection
			// handler.
			if (this.m_HotFolderListView.Items.Count >= 1 && this.m_HotFolderListView.SelectedIndex == -1)
			{
				this.m_HotFolderListView.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Event handler to perform processing when close button is clicked.
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">RoutedEventArgs</param>
		private void closeButtonClickEventHandler(
			object sender,
			RoutedEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				if (!this.hfSettingComplete())
				{
					CDtDefines.Logger.LogError("hfSettingComplete() Error");

					return;
				}

				// Setting DialogResult to true is what the caller of this modal dialog reads after
				// it closes.
				this.DialogResult = true;

				this.Close();
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		#endregion EventHandler

		#region Private Method

		/// <summary>
		/// Check whether the hostfolder creation button can pressed.
		/// </summary>
		private void checkCreateButtonEnable()
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				// The create button is enabled only while the count is below the limit. For
				// example, with a limit of 3, counts 0 to 2 enable it and a count of 3 disables
				// it.
				if (this.HFList.Count < this.HFMaxNumber)
				{
					this.m_createHFSettingButton.IsEnabled = true;
				}
				else
				{
					this.m_createHFSettingButton.IsEnabled = false;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}
		/// <summary>
		/// Check whether the hostfolder have changed.
		/// </summary>
		private bool hfSettingComplete()
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				// Each current entry is compared by source path, ignoring case, against the
				// snapshot taken when the window loaded.
				foreach (CDtHotFolderPathSet l_pathSet in this.HFList)
				{
					bool l_flag = false;

					foreach (CDtHotFolderPathSet l_pathSetNoChange in this.m_hfListNoChange)
					{
						l_flag = l_pathSet.HFSourcePath.Equals(l_pathSetNoChange.HFSourcePath, StringComparison.OrdinalIgnoreCase);
						if (l_flag)
						{
							break;
						}
					}
				}

				return true;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		#endregion Private Method
	}
}
