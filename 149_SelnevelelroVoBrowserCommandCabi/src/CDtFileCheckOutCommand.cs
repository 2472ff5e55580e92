/*
 * Checks out one file item from a cabinet on a background worker and can refresh that file's entry
 * in the view list. Execute attaches the base class's completion and work handlers to the shared
 * base worker and starts it. ExecuteCheckInOut overrides the base step: it checks the item out,
 * reloads it from the cabinet and, unless disabled, rebuilds its wrapper. A locked item is
 * reported through the returned result data rather than thrown.
 */
using System.ComponentModel;
using System.Reflection;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
namespace Selnevel.elroVo.Browser.Command.Cabinet
{
	public class CDtFileCheckOutCommand : CDtFileCheckInOutCommandBase
	{
		/// <summary>
		/// Defaults to true, so the four-argument constructor always refreshes the view list; only
		/// the five-argument overload can turn this off.
		/// </summary>
		private bool m_isUpdateFileInfo = true;

		public CDtFileItemWrapper FileItemWrapper
		{
			get
			{
				return base.ViewItemInfo as CDtFileItemWrapper;
			}
		}

		public CDtFileCheckOutCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem, CDtFileItemWrapper i_fileItemWrapper) : base(i_logicViewModel, i_commandParameter, i_parentNavigationPaneDirectoryItem, i_fileItemWrapper)
		{
			base.WorkerProcessType = DtWorkerProcessType.FileCheckOut;
		}

		/// <summary>
		/// Chains to the four-argument constructor first, so the worker process type is set before
		/// the refresh flag is overridden.
		/// </summary>
		public CDtFileCheckOutCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem, CDtFileItemWrapper i_fileItemWrapper, bool i_isUpdateFileInfo) : this(i_logicViewModel, i_commandParameter, i_parentNavigationPaneDirectoryItem, i_fileItemWrapper)
		{
			this.m_isUpdateFileInfo = i_isUpdateFileInfo;
		}

		public override void Execute()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, null, null);
				// Both handlers are attached before RunWorkerAsync so they are in place when the
				// background work runs and completes.
				base.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(base.CompletedEventHandler);
				base.Worker.DoWork += new DoWorkEventHandler(base.DoFileCheckInOutWorkEventHandler);
				base.Worker.RunWorkerAsync();
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, null, null);
			}
		}

		protected override CDtResultData ExecuteCheckInOut()
		{
			CDtResultData cDtResultData = new CDtResultData();
			CDtItem item;				
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, null, null);
				base.Cabinet.CheckOut((CDtItem)this.FileItemWrapper.FileItem);
				// Reloads the item after the check-out so the wrapper is rebuilt from the
				// cabinet's current state, not the pre-check-out copy.
				item = base.Cabinet.GetItem(base.Cabinet.ExtensionProperties, base.ThumbnailsRequest, (CDtItem)this.FileItemWrapper.FileItem);
				if (this.m_isUpdateFileInfo)
				{
					// Carries the existing wrapper's emphasis over to the new wrapper.
					CDtFileItemWrapper viewItemInfo = (CDtFileItemWrapper)CDtFileItemWrapper.CreateInstance(item as CDtFileItem, base.ThumbnailsRequest, base.Cabinet, this.FileItemWrapper.GetEmphasis());
					base.ViewItemInfoList.UpdateFileInfo(viewItemInfo, null);
				}
				CDtDefines.Logger.LogComment(15u, "FileCheckOut:{0} at {1}", new object[]
				{
					(this.FileItemWrapper.FileItem != null) ? ((CDtItem)this.FileItemWrapper.FileItem).Location : string.Empty,
					MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name
				});
			}
			catch (CDtItemLockedException ex)
			{							
				CDtDefines.Logger.LogErrorException(ex);
				cDtResultData.Result = DtResultType.Error;
				cDtResultData.ErrorType = DtResultErrorType.Error;
				// The cabinet helper picks the message id, and the message argument is the
				// property looked up from the exception's return code.
				cDtResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004(base.Cabinet), new object[]
				{
					CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode)
				});
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Result = {0}", new object[]
				{
					cDtResultData.Result
				});
			}
            return cDtResultData;
        }
		/// <summary>
		/// Overridden with an empty body, so this command does no checkout-folder update.
		/// </summary>
		protected override void UpdateCheckoutFolder()
        {
        }
    }
}
