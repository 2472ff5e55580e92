/*
 * Runs as a background work handler that asks the user for a circular comment in a dialog, writes
 * that comment to each selected working-folder item, and reloads each item to read back what was
 * stored. The caller must pass the items through SetWorkingFolderItemList before the work starts.
 * The dialog then puts the entered text in m_circularComment. The loop writes it to every item and
 * records the old leaf names of the items whose comment changed, so that the monitor window can be
 * refreshed in one call. Every outcome, including a cancelled dialog, leaves through m_resultData
 * as e.Result. Exceptions are turned into an error result with a message id and an error code
 * instead of being rethrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;


namespace Selnevel.elroVo.Browser.Command.Cabinet
{
	/// <summary>
	///     PDF回覧機能のコメントを編集するビジネスワーカです。
	/// </summary>
	public class CDtWorkingFolderItemCircularCommentEditBusinessWorker : CDtCabinetBusinessWorkerBase
	{

		// フィールド
		private CDtResultData m_resultData = null;
		/// <summary>
		/// Items to edit, as given by SetWorkingFolderItemList; the loop and the dialog method cast
		/// each element to CDtWorkingFolderItem.
		/// </summary>
		private IList m_workingFolderItemList = null;
		/// <summary>
		/// Set only when the dialog closes with OK. The same text is written to every item in the
		/// list.
		/// </summary>
		private string m_circularComment = string.Empty;

		//プロパティ
		public IList WorkingFolderItemList
		{
			get { return m_workingFolderItemList; }
		}

		/// <summary>
		///     コンストラクタです。
		/// </summary>
		public CDtWorkingFolderItemCircularCommentEditBusinessWorker()
			: base()
		{
			CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

			try
			{
				// One result object per worker. The error branches fill it, and the finally block
				// of the work handler hands it out whether or not anything failed.
				m_resultData = new CDtResultData();

				// Registering here means that starting the worker always runs the comment-edit
				// handler below.
				this.DoWork += doWorkingFolderItemCommentEditWorkEventHandler;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}


		/// <summary>
		///     DoWorkイベントハンドラです。
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベントデータ</param>
		private void doWorkingFolderItemCommentEditWorkEventHandler(object sender, DoWorkEventArgs e)
		{
			CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

			try
			{
				// DoWork handlers normally run off the UI thread, so the dialog is not shown
				// directly. The delegate is passed to LogicViewModel.Agent.Invoke, which returns
				// the dialog's result as an object.
				CircularCommentDialogDelegate d = circularCommentDialog;

				object dialogResult = LogicViewModel.Agent.Invoke(d);

				// On any result other than OK, nothing is written and m_resultData goes out as
				// constructed.
				if (DtBrowserDialogResult.OK.Equals(dialogResult))
				{
					// The key is MetaDataFilePath. If two changed items share a key, Add throws
					// ArgumentException, which ends the loop in the ArgumentException branch
					// below.
					Dictionary<string, string> oldFileLeafNames = new Dictionary<string, string>();

					foreach (CDtWorkingFolderItem item in m_workingFolderItemList)
					{
						IList<CDtItemProperty> properties = new List<CDtItemProperty>();
						// Single throws unless exactly one CircularComment property exists, which
						// lands in the general Exception branch. The property is cloned without
						// its value so that only the new comment is sent.
						CDtItemProperty comment = item.BasicProperties.Single(x => x.Item == "CircularComment").CloneExceptValue();
						comment.Value = m_circularComment;
						properties.Add(comment);

						// If this throws, the loop stops. Items handled in earlier passes stay
						// updated, and the monitor window is not refreshed for them.
						CDtWorkingFolderIOHelper.WorkingFolderUpdateItemProperties(item, properties, LogicViewModel);

						// The item is re-read from storage, so the comparison below uses the
						// stored comment rather than the typed text.
						CDtWorkingFolderItem newItem = CDtWorkingFolderIOHelper.GetItem(item, item.ThumbnailsRequest, false);

						newItem.ThumbnailsRequest = item.ThumbnailsRequest;

						// FileLeafName変更のために旧FileLeafNameを記録しておく
						if (!(item.CircularComment).Equals(newItem.CircularComment))
						{
							oldFileLeafNames.Add(item.MetaDataFilePath, item.FileLeafName);
						}

						// The existing object in the list is updated in place instead of being
						// replaced by newItem.
						item.CircularComment = newItem.CircularComment;
						item.UpdateData(newItem);
					}

					// The monitor update runs only when at least one comment actually changed.
					if (oldFileLeafNames.Count != 0)
					{
						CDtMonitorTargetUpdate.UpdateMonitorWindowForWorkingFolder(LogicViewModel, oldFileLeafNames, DtNewArrivalUpdateDataTypes.Updated);
					}
				}
			}
			catch (CDtTextMaxLengthOverException ex)
			{
				//回覧コメントの長さが最大文字数を超えてる場合
				CDtDefines.Logger.LogErrorException(ex);

				m_resultData.Result = DtResultType.Error;
				m_resultData.DetailData = DtRenameResultType.Length;
				m_resultData.ErrorType = DtResultErrorType.Error;
				// The maximum length carried by the exception goes into the message text.
				m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtMessageId.MG_FLV_0094, ex.VersionCommentMaxLength,
					CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
			}
			catch (CDtInvalidVersionCommentException ex)
			{
				// バージョンコメントがシステム文字を含む場合
				CDtDefines.Logger.LogErrorException(ex);

				m_resultData.Result = DtResultType.Error;
				m_resultData.ErrorType = DtResultErrorType.Error;
				m_resultData.ErrorMessageData = ex.DisplayMessageData;
			}
			catch (CDtPdfLockedException ex)
			{
				// PDF回覧メタデータ書き込みがパスワードを必要とする場合
				m_resultData.Result = ex.PdfLockedResult.Result;
				m_resultData.DetailData = ex.PdfLockedResult.DetailData;
				m_resultData.ErrorType = ex.PdfLockedResult.ErrorType;
				m_resultData.ErrorMessageData = ex.PdfLockedResult.ErrorMessageData;
			}
			catch (ArgumentException ex)
			{
				//ファイルパスが空もしくはnullの場合。
				CDtDefines.Logger.LogErrorException(ex);

				m_resultData.Result = DtResultType.Error;
				m_resultData.ErrorType = DtResultErrorType.Error;
				m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtMessageId.MG_FLV_0019,
					CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
			}
			catch (UnauthorizedAccessException ex)
			{
				//アクセス許可がない場合
				CDtDefines.Logger.LogErrorException(ex);

				m_resultData.Result = DtResultType.Error;
				m_resultData.ErrorType = DtResultErrorType.Error;
				m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtMessageId.MG_FLV_0010,
					CDtBrowserErrorCodeManager.Instance.GetProperty("002"));
			}
			catch (DirectoryNotFoundException ex)
			{
				//ディレクトリが見つからない場合
				CDtDefines.Logger.LogErrorException(ex);

				m_resultData.Result = DtResultType.Error;
				m_resultData.ErrorType = DtResultErrorType.Error;
				m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtMessageId.MG_FLV_0041,
					CDtBrowserErrorCodeManager.Instance.GetProperty("003"));
			}
			catch (FileNotFoundException ex)
			{
				//ファイルが見つからない場合
				CDtDefines.Logger.LogErrorException(ex);

				m_resultData.Result = DtResultType.Error;
				m_resultData.ErrorType = DtResultErrorType.Error;
				m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtMessageId.MG_FLV_0041,
					CDtBrowserErrorCodeManager.Instance.GetProperty("004"));
			}
			catch (IOException ex)
			{
				//デバイスから読み書きする際にエラーが発生した場合
				CDtDefines.Logger.LogErrorException(ex);

				// FileNotFoundException and DirectoryNotFoundException derive from IOException, so
				// their branches must come before this one. C# rejects a catch for a derived type
				// placed after its base.
				m_resultData.Result = DtResultType.Error;
				m_resultData.ErrorType = DtResultErrorType.Error;
				m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtMessageId.MG_FLV_0045,
					CDtBrowserErrorCodeManager.Instance.GetProperty("005"));
			}
			catch (CDtWorkingFolderItemLockedException ex)
			{
				//ロックされている場合
				CDtDefines.Logger.LogErrorException(ex);

				m_resultData.Result = DtResultType.Error;
				m_resultData.ErrorType = DtResultErrorType.Error;
				m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtMessageId.MG_FLV_0099,
					CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
			}
			catch (CDtWorkingFolderItemDuplicatedException ex)
			{
				//EditToolが起動中の場合
				CDtDefines.Logger.LogErrorException(ex);

				m_resultData.Result = DtResultType.Error;
				m_resultData.ErrorType = DtResultErrorType.Error;
				m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0005",
					CDtBrowserErrorCodeManager.Instance.GetProperty("012"));
			}
			catch (CDtMetaDataSyntaxErrorException ex)
			{
				// メタデータ不正、開けない場合
				CDtDefines.Logger.LogErrorException(ex);

				m_resultData.Result = DtResultType.Error;
				m_resultData.ErrorType = DtResultErrorType.Error;
				m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtMessageId.MG_FLV_0019,
															CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
			}
			catch (CDtMetaDataSchemaValidationException ex)
			{
				// メタデータ不正、開けない場合
				CDtDefines.Logger.LogErrorException(ex);

				m_resultData.Result = DtResultType.Error;
				m_resultData.ErrorType = DtResultErrorType.Error;
				m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtMessageId.MG_FLV_0019,
															CDtBrowserErrorCodeManager.Instance.GetProperty("022"));
			}
			catch (Exception ex)
			{
				//その他の例外の場合。
				CDtDefines.Logger.LogErrorException(ex);

				m_resultData.Result = DtResultType.Error;
				m_resultData.ErrorType = DtResultErrorType.Error;
				m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtMessageId.MG_FLV_0019,
					CDtBrowserErrorCodeManager.Instance.GetProperty("999"));
			}
			finally
			{
				// Runs on every path, so the completion handler always receives this object as
				// e.Result.
				e.Result = m_resultData;

				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", m_resultData.Result);
			}
		}

		/// <summary>
		/// 回覧コメント編集ダイアログを表示します。
		/// </summary>
		/// <returns>編集ダイアログのダイアログリザルト</returns>
		private DtBrowserDialogResult circularCommentDialog()
		{
			// A one-element argument array carries the initial comment into the dialog.
			object[] items = new object[1];

			// 複数選択されている場合、空白を表示
			if (1 == m_workingFolderItemList.Count)
			{
				items[0] =
					(m_workingFolderItemList[0] as CDtWorkingFolderItem).CircularComment;
			}
			else
			{
				items[0] = string.Empty;
			}

			CDtDialogData dialogData = new CDtDialogData(OwnerWindowInfo.OwnerWindow, null, null, items);
			CDtCircularCommentDialog dialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCircularCommentDialog), dialogData) as CDtCircularCommentDialog;

			// 編集ダイアログ表示
			DtBrowserDialogResult result = dialog.ShowDialog();

			if (DtBrowserDialogResult.OK.Equals(result))
			{
				// Comment stays unchanged unless OK is chosen.
				m_circularComment = dialog.Comment;
			}

			return result;
		}

		/// <summary>
		///     編集対象アイテムリストを設定します。
		/// </summary>
		/// <param name="i_itemList">編集対象アイテムリスト</param>
		public void SetWorkingFolderItemList(IList i_itemList)
		{
			if (null == i_itemList)
			{
				m_workingFolderItemList = null;
			}

			// The list is stored as given. The dialog method reads Count, so it must be non-null
			// by the time the work runs.
			m_workingFolderItemList = i_itemList;
		}

		/// <summary>
		/// 編集ダイアログを表示するデリゲートです。
		/// </summary>
		private delegate DtBrowserDialogResult CircularCommentDialogDelegate();
	}
}
