/*
 * Resolves a typed address to a navigation tree node and loads that node's file list, either in a
 * background DoWork handler or synchronously through RunWorkerSync. Both entry points call
 * addressExpand, which creates a fresh m_resultData and picks one of four paths: search result,
 * fax library, working folder, or library/site. The library paths trim and check the address,
 * connect the root if needed, turn the input into a folder path, walk the tree to the matching
 * node, then list its items and choose the view item. Failures are logged into m_resultData, which
 * callers receive together with the chosen view item and a tree node.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
	/// <summary>
	/// 検索する場所入力によるキャビネット操作クラスです。
	/// </summary>
	public class CDtAddressExpandBusinessWorker : CDtCabinetBusinessWorkerBase, IDtSynchronizableBusinessWorker
	{
		#region "delegate"
		/// <summary>
		/// ナビゲーション領域のツリーアイテムが選択されているか確認デリゲート委譲のメソッドです。
		/// </summary>
		/// <param name="item">ナビゲーションツリーアイテム</param>
		private delegate void NavigationItemIsSelectedDelegate(CDtTreeItemViewModel item);
		#endregion

		#region "Field"
		/// <summary>処理結果</summary>
		private CDtResultData m_resultData;

		/// <summary>ルートアイテム情報</summary>
		private IDtRootItemInfo m_rootItemInfo;
		#endregion

		#region "Property"
		/// <summary>
		/// ビューアイテム情報を取得、設定するプロパティです。
		/// </summary>
		public IDtViewItemInfo ViewItemInfo { get; set; }

		/// <summary>
		/// addressPath プロパティ
		/// </summary>
		public string AddressPath { get; set; }
		/// <summary>
		/// ナビゲーションツリーアイテム
		/// </summary>
		public CDtTreeItemViewModel NavigationTreeItem { get; set; }

		/// <summary>
		/// ナビゲーション領域のコレクションのフラグ更新デリゲートを設定もしくは取得します。
		/// </summary>
		public UpdateNaviObservableCollectionSetIsCheckUpdateDelegate UpdateNavigation { get; set; }

		/// <summary>
		/// ファイルリスト表示に設定を反映するデリゲートを設定もしくは取得します。
		/// </summary>
		public UpdateNavigationFileListViewWithSortSettingDelegate UpdateNavigationFileListView
		{
			get;
			set;
		}
		/// <summary>
		/// ファイルリスト表示に表設定を反映するデリゲートを設定もしくは取得します。
		/// </summary>
		public UpdateNavigationFileListViewWithSetGridViewDelegate UpdateNavigationFileListViewWithSetGridView
		{
			get;
			set;
		}

		/// <summary>
		/// サムネイルリクエストを設定もしくは取得します。
		/// </summary>
		[CLSCompliant(false)]
		public CDtThumbnailsRequest ThumbnailsRequest { get; set; }
		/// <summary>
		/// 共通ダイアログアドレス表示を取得もしくは設定します。
		/// </summary>
		public bool IsCommonDialogInitialAddressExpand { get; set; }
		/// <summary>
		/// パラメーターを取得もしくは設定します。
		/// </summary>
		public object Parameter { get; set; }
		/// <summary>もとのNavigation選択アイテム</summary>
		public CDtTreeItemViewModel SelectedNavigationTreeItem { get; set; }
		/// <summary>
		/// 全プロパティ取得済判定を取得もしくは設定します。
		/// </summary>
		/// <remarks>
		/// <para>ドキュメント移動時、フォルダ移動時、前の画面/次の画面/表示更新時はFaxライブラリ/品質保証ライブラリではHasGotAllProperties=falseで固定。</para>
		/// <para>アドレス指定/Navigationノード選択時は下記条件でHasGotAllProperties取得。</para>
		/// <para>・選択中のノードとNavigationツリー下段の選択パスが一致かつ当該ノードのHasGotAllProperties=trueの時はtrue</para>
		/// <para>・選択中ノードのChangedItemListがTrue、またはItemListが0件、またはConsumerDivOne以外である時はtrue</para>
		/// <para>・上記が双方とも当てはまらない場合はfalse</para>
		/// </remarks>
		public bool HasGotAllProperties { get; set; }

		/// <summary>
		/// Backing field for IsBeforeSearchExecuting; both library paths pass this field, not the
		/// property, to GetItemAllProperties, so it has to be set before the worker runs.
		/// </summary>
		private bool m_isBeforeSearchExecuting;
		/// <summary>
		/// 「前検索」状態判定を取得もしくは設定します。
		/// </summary>
		public bool IsBeforeSearchExecuting
		{
			get
			{
				return this.m_isBeforeSearchExecuting;
			}
			set
			{
				this.m_isBeforeSearchExecuting = value;
			}
		}

		/// <summary>
		/// 検索結果を開くかどうか取得もしくは設定します。
		/// </summary>
		public bool IsSearchResultOpen { get; set; }

		/// <summary>
		/// Starts false. When true, addressExpandLibrary leaves the parent tree node collapsed, and
		/// updateFaxLibraryItemList returns right after the search fetch, before any sort condition
		/// or item list is applied.
		/// </summary>
		private bool m_isDirectoryItemGetOnly = false;
		/// <summary>
		/// フォルダ検索結果をみせるだけか取得もしくは設定します。
		/// </summary>
		public bool IsDirectoryItemGetOnly
		{
			get
			{
				return this.m_isDirectoryItemGetOnly;
			}
			set
			{
				this.m_isDirectoryItemGetOnly = value;
			}
		}

		/// <summary>
		/// 検索ファイル一覧のグリッドビューの列を取得もしくは設定します。
		/// </summary>
		public CDtColumnInfo SearchItemGridViewClumn { get; set; }

		/// <summary>
		/// Faxライブラリのソート時のアクションの取得もしくは設定します。
		/// </summary>
		public bool IsSortActionFaxLibrary { get; set; }

		/// <summary>
		/// ファイルアイテムの全プロパティ取得可能な判定を取得もしくは設定します。
		/// </summary>
		private bool canGetItemAllProperties
		{
			get
			{
				// A Therefore library asks for all properties whenever a node is present and is
				// not the recycle bin, ignoring HasGotAllProperties; any other cabinet, or no
				// cabinet at all, asks only when they have not been got yet. Example: a plain
				// library with HasGotAllProperties true gives false, so the extra fetch is
				// skipped.
				if (Cabinet != null && Cabinet.IsThereforeLibrary)
				{
					return NavigationTreeItem != null && !(NavigationTreeItem.ViewItem is CDtRecycleBin);
				}
				else
				{
					return !HasGotAllProperties && NavigationTreeItem != null && !(NavigationTreeItem.ViewItem is CDtRecycleBin);
				}
			}
		}
		#endregion

		#region "Structor"
		/// <summary>
		/// <see cref="CDtAddressExpandBusinessWorker"/> の新しいインスタンスを初期化します。 
		/// </summary>
		public CDtAddressExpandBusinessWorker()
			: base()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				// Only the background path goes through this handler; RunWorkerSync calls
				// addressExpand itself and does not raise DoWork.
				this.DoWork += new DoWorkEventHandler(this.doAddressExpandWorkEventHandler);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}
		#endregion

		/// <summary>
		/// アドレス表示実行メソッドです。backgroundWorkerから呼ばれるメソッドです。
		/// </summary>
		/// <param name="sender">イベントの発行者</param>
		/// <param name="e">イベントの内容</param>
		private void doAddressExpandWorkEventHandler(object sender, DoWorkEventArgs e)
		{
			try
			{
				// After addressExpand, the capacity-over message is attached only when no error
				// message and no detail data were recorded, so an earlier error or detail copied
				// from a failed connect is not overwritten.
				CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				// アドレス表示実行
				this.addressExpand();

				// ツリー未作成で容量超過のメッセージを取得
				if (string.IsNullOrWhiteSpace(m_resultData.ErrorMessage) == true
					&& m_resultData.DetailData == null)
				{
					// ツリー未作成で容量超過のメッセージを取得
					m_resultData.DetailData = CDtDBManagerCrawlScopeSetCommand.CreateMessageDBManagerQualityGuaranteeDocumentCountOver(Cabinet, LogicViewModel, this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode, CommandParameter);
				}
			}
			finally
			{
				// Runs even when the capacity check throws, so drag-and-drop cancellation and
				// e.Result still happen; m_resultData is non-null here because addressExpand
				// creates it as its first step.
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", m_resultData.Result);

				// ドラッグ＆ドロップ取消
				CDtDragDropManager.GetInstance().CancelDragDrop(m_resultData);

				// A search wrapper as view item (as set by the fax library path) is paired with
				// SelectedNavigationTreeItem; any other view item goes with NavigationTreeItem,
				// which the library paths may have reassigned during the tree walk.
				if (ViewItemInfo is CDtSearchItemWrapper)
				{
					e.Result = new object[] { m_resultData, ViewItemInfo, SelectedNavigationTreeItem };
				}
				else
				{
					e.Result = new object[] { m_resultData, ViewItemInfo, NavigationTreeItem };
				}
			}
		}

		/// <summary>
		/// Runs the worker synchronously.
		/// </summary>
		/// <param name="i_argument">The argument.</param>
		/// <returns>RunWorkerのコールバックに返却される値</returns>
		public object RunWorkerSync(object i_argument)
		{
			// The plug-in data manager is taken from the argument only when none is set yet, so an
			// existing manager is kept; an argument of another type leaves it null.
			if (CabinetPlugInDataManager == null)
			{
				CabinetPlugInDataManager = i_argument as CDtCabinetPlugInDataManager;
			}

			// Unlike the background path, this entry computes HasGotAllProperties from the current
			// navigation node before running, overwriting whatever the caller set; that value
			// drives canGetItemAllProperties and the library item list fetch.
			bool hasGotAllProperties = CDtCabinetActionCommandUtility.HasGotAllProperties(LogicViewModel, NavigationTreeItem);
			HasGotAllProperties = hasGotAllProperties;

			// アドレス表示実行
			this.addressExpand();

			object result = null;
			// Same three-element array as the DoWork result, but built without the capacity-over
			// message and without drag-and-drop cancellation.
			if (ViewItemInfo is CDtSearchItemWrapper)
			{
				result = new object[] { m_resultData, ViewItemInfo, this.SelectedNavigationTreeItem };
			}
			else
			{
				result = new object[] { m_resultData, ViewItemInfo, NavigationTreeItem };
			}
			return result;
		}

		/// <summary>
		/// キャビネットに場所を入力します。
		/// </summary>
		private void addressExpand()
		{
			// 最初にResultだけ作っておく
			m_resultData = new CDtResultData();
			// m_resultData is replaced before the try so that every catch and the finally below
			// can write to it and nothing from an earlier run carries over into this one.
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				// canceled
				if (this.LogicViewModel != null && this.LogicViewModel.IsExistenceOfPropertyAcquireManager == true)
				{
					// クリア（必ずキャンセルされる処理にするため）
					this.LogicViewModel.PropertyAcquireManager.ClearQueue();
				}
				// The property acquisition queue above is cleared whether or not the run is
				// cancelled; on cancellation the finally block still passes the result to the
				// cancel helper.
				if (this.CancellationPending == true)
				{
					return;
				}

				// 現在のナビゲーションアイテムが作業用フォルダの場合
				CDtWorkingFolder workingFolderItem = this.NavigationTreeItem.ViewItem as CDtWorkingFolder;
				// Branch order matters: IsSearchResultOpen wins over everything, then a
				// fax-library cabinet, then any node that is not a working folder takes the
				// library/site path, and only a working folder reaches the last branch. A null
				// NavigationTreeItem makes these casts throw, and the generic catch below turns
				// that into an error result.
				CDtCabinet faxLibraryItem = this.NavigationTreeItem.ViewItem as CDtCabinet;
				// 検索結果表示時
				if (IsSearchResultOpen == true)
				{
					// 検索結果アドレス表示
					this.addressExpandSearchResult();
				}
				else if (faxLibraryItem != null && faxLibraryItem.IsFaxLibrary == true)
				{
					// Faxライブラリアイテムのアドレス表示
					this.addressExpandFaxLibrary();
				}
				else if (workingFolderItem == null)
				{
					// ライブラリ・サイトのアドレス表示
					this.addressExpandLibrary();
				}
				else
				{
					// 作業用フォルダアドレス表示
					this.addressExpandWorkingFolder();
				}

				return;
			}
			catch (CDtInvalidItemNameException invalidItemNameException)
			{
				// Every catch logs and records the failure in m_resultData instead of rethrowing,
				// so callers get a result object; matching is tried top to bottom, so the specific
				// types listed first take precedence over CIwException and Exception.
				CDtDefines.Logger.LogErrorException(invalidItemNameException);

				m_resultData.Result = DtResultType.Error;
				m_resultData.ErrorType = DtResultErrorType.Error;
				// This handler sets ErrorType and uses the exception's own display message rather
				// than building one from a message id.
				m_resultData.ErrorMessageData = invalidItemNameException.DisplayMessageData;
			}
			catch (CDtItemNotFoundException itemNotFoundException)
			{
				CDtDefines.Logger.LogErrorException(itemNotFoundException);

				m_resultData.Result = DtResultType.Error;
				// For not-found, unauthorized and credential failures a helper picks the message
				// id from the node and the exception, and the error-code property is looked up by
				// the exception's return code.
				m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(itemNotFoundException, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(NavigationTreeItem, itemNotFoundException), CDtBrowserErrorCodeManager.Instance.GetProperty(itemNotFoundException._ReturnCode));
			}
			catch (CDtUnauthorizedAccessException unauthorizedAccessException)
			{
				CDtDefines.Logger.LogErrorException(unauthorizedAccessException);

				m_resultData.Result = DtResultType.Error;
				m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(unauthorizedAccessException, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(NavigationTreeItem, unauthorizedAccessException), CDtBrowserErrorCodeManager.Instance.GetProperty(unauthorizedAccessException._ReturnCode));
			}
			catch (CDtCredentialException credentialException)
			{
				CDtDefines.Logger.LogErrorException(credentialException);

				m_resultData.Result = DtResultType.Error;
				m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(credentialException, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(NavigationTreeItem, credentialException), CDtBrowserErrorCodeManager.Instance.GetProperty(credentialException._ReturnCode));
			}
			catch (CDtFolderNameIdeographicSpaceException folderNameIdeographicSpaceException)
			{
				CDtDefines.Logger.LogErrorException(folderNameIdeographicSpaceException);

				m_resultData.Result = DtResultType.Error;
				// Raised by the whitespace-segment check in the library paths; it maps to a fixed
				// message id and a fixed error-code key instead of the exception's return code.
				m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(folderNameIdeographicSpaceException, "MG_FLV_0041", CDtBrowserErrorCodeManager.Instance.GetProperty("211"));
			}
			catch (CDtRecycleMaxCountOverException recycleMaxCountOverException)
			{
				CDtDefines.Logger.LogErrorException(recycleMaxCountOverException);

				m_resultData.Result = DtResultType.Error;
				m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(recycleMaxCountOverException, "MG_FLV_0351", CDtBrowserErrorCodeManager.Instance.GetProperty(recycleMaxCountOverException._ReturnCode));
			}
			catch (CDtRecycleDiskFullException recycleDiskFullException)
			{
				CDtDefines.Logger.LogErrorException(recycleDiskFullException);

				m_resultData.Result = DtResultType.Error;
				m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(recycleDiskFullException, "MG_FLV_0352", CDtBrowserErrorCodeManager.Instance.GetProperty(recycleDiskFullException._ReturnCode));
			}
			catch (CIwException iwException)
			{
				CDtDefines.Logger.LogErrorException(iwException);

				m_resultData.Result = DtResultType.Error;
				// CIwException messages are filled in by a shared setter that also receives the
				// current node's view item.
				CDtMessageDataCommon.SetScenarioCommonErrorMessage(iwException, m_resultData, this.NavigationTreeItem.ViewItem);
			}
			catch (IOException ioException)
			{
				CDtDefines.Logger.LogErrorException(ioException);

				m_resultData.Result = DtResultType.Error;
				m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ioException, "MG_FLV_0045", CDtBrowserErrorCodeManager.Instance.GetProperty("141"));
			}
			catch (OutOfMemoryException outOfMemoryException)
			{
				CDtDefines.Logger.LogErrorException(outOfMemoryException);

				// The out-of-memory and web handlers leave Result to the helpers they call;
				// neither catch sets it directly.
				CDtMessageDataCommon.SetOutOfMemoryMessage(this.m_resultData, this.NavigationTreeItem, this.LogicViewModel, 3);
			}
			catch (WebException webEx)
			{
				CDtDefines.Logger.LogErrorException(webEx);

				CDtExceptionUtility.SetErrorMessageCaseWebExcetion(webEx, m_resultData);
			}
			catch (Exception exception)
			{
				CDtDefines.Logger.LogErrorException(exception);

				m_resultData.Result = DtResultType.Error;
				m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("041"));
			}
			finally
			{
				// Cancellation is checked again on every exit, normal or exceptional, so the
				// result is passed to the cancel helper whatever the branch produced, including an
				// error.
				if (this.CancellationPending == true)
				{
					// キャンセル発行用処理
					CDtCabinetUtility.SetCommandCanceledResultData(m_resultData);
				}
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", m_resultData.Result);
			}
		}

		/// <summary>
		/// ライブラリのアドレス検索指定を行います。
		/// </summary>
		private void addressExpandLibrary()
		{
			// AddressPathの前後の空白文字を取り除く
			AddressPath = AddressPath.Trim();
			// The trimmed address is written back to AddressPath, so later steps and the logs see
			// the trimmed form; targetAddress starts as that address and is replaced only when the
			// input differs from the root.
			string targetAddress = AddressPath;
			// Rejects an address in which any segment between slashes is only whitespace, such as
			// "lib/ /doc"; the thrown exception becomes an error result in addressExpand.
			if (checkFolderNameSpaceOnly() == true)
			{
				throw new CDtFolderNameIdeographicSpaceException("FolderName is space only.");
			}
			// ライブラリ情報を取得
			m_rootItemInfo = NavigationTreeItem.RootNode.ViewItem as IDtRootItemInfo;

			// 未接続の場合は接続する
			if (m_rootItemInfo != null && m_rootItemInfo.IsConnected == false)
			{
				// A disconnected root is connected first; a non-success outcome copies result,
				// message, error type and detail into m_resultData and stops the run. A detail
				// copied here also keeps the DoWork handler from adding its capacity message.
				CDtResultData connectResultData = m_rootItemInfo.Connect(OwnerWindowInfo, LogicViewModel);
				if (DtResultType.Success.Equals(connectResultData.Result) == false)
				{
					m_resultData.Result = connectResultData.Result;
					m_resultData.ErrorMessageData = connectResultData.ErrorMessageData;
					m_resultData.ErrorType = connectResultData.ErrorType;
					m_resultData.DetailData = connectResultData.DetailData;

					return;
				}

				// Root情報を更新し処理を継続
				if (m_rootItemInfo is CDtUnconfirmedRootItemInfo)
				{
					// After a successful connect an unconfirmed root is read again from the tree,
					// so the rest of the run uses whatever root view item the node now holds; any
					// other root object is kept.
					m_rootItemInfo = NavigationTreeItem.RootNode.ViewItem as IDtRootItemInfo;
				}
			}

			// 入力パスの末尾の"/"を除去した文字列とRoot Addressが等しい場合はFolder Pathの取得をスキップ
			string iwTargetAddress = CDtBrowserPathUtility.RemoveLastSeparator(m_rootItemInfo.Address);
			// Both the root address and the input drop a trailing separator before a
			// case-insensitive comparison, so a root "Lib/" and an input "lib" count as the same
			// and folder-path resolution is skipped.
			string sAddressPath = CDtBrowserPathUtility.RemoveLastSeparator(AddressPath);
			if (iwTargetAddress.Equals(sAddressPath, StringComparison.OrdinalIgnoreCase) == false)
			{
				// getFolderPath can report Failure through m_resultData instead of throwing (the
				// common dialog case); the check after it stops the run when that happens.
				targetAddress = getFolderPath();

				if (m_resultData.Result != DtResultType.Success)
				{
					return;
				}
			}
			else if (IsCommonDialogInitialAddressExpand == true)
			{
				// 共通ダイアログを開くとき、TopにあるOpenFolder以外取得する場合の対応
				// Library以外の場合はネットワークパスの存在確認が必要
				CDtResultData checkResult = new CDtResultData();
				// When the input equals the root and the run comes from the common dialog's
				// initial address, the root folder's existence is checked first; a failed check
				// stops with Failure and no message.
				CDtCabinetCommandUtility.CheckFolderExist(LogicViewModel.Agent.Browser.Type, m_rootItemInfo, targetAddress, null, checkResult);
				if (DtResultType.Success.Equals(checkResult.Result) == false)
				{
					m_resultData.Result = DtResultType.Failure;
					return;
				}
			}
			// ナビゲーション領域のフォルダーアイテム情報の取得
			getNavigationDirectoryItem(targetAddress);

			// ファイルリストアイテム情報を取得
			clearCacheData(sAddressPath);

			// getNavigationDirectoryItem above may have replaced NavigationTreeItem with the
			// resolved node or with null, and getItemList reads that node. clearCacheData runs
			// between them with the trimmed, separator-free input.
			getItemList();

			// 右に情報表示する時エラー発生時（ファイル一覧のエラー・容量など）は終了
			if (DtResultType.Error.Equals(this.m_resultData.Result))
			{
				// Only an Error from listing ends the run here, before thumbnails and properties
				// are touched; Failure and other results carry on.
				return;
			}

			if (this.CancellationPending == true)
			{
				return;
			}

			// サムネイルのクリア
			if (this.LogicViewModel.IsExistenceOfThumbnailManager == true)
			{
				// Pending thumbnail requests for this browser type are cleared before the new
				// node's properties are fetched.
				this.LogicViewModel.ThumbnailManager.ClearThumbQ(this.CommandParameter.BrowserType);
			}

			// 取得
			if (canGetItemAllProperties == true)
			{
				// NavigationTreeItemが全プロパティ取得対象の場合、全プロパティを取得する。
				CDtCabinetPropertyCommon.GetItemAllProperties(LogicViewModel, Cabinet, NavigationTreeItem, this, m_resultData, m_isBeforeSearchExecuting);
			}

			// 選択中表示の選択
			ViewItemInfo = NavigationTreeItem.ViewItem;
			#region リダイレクト対応
			// 正しい値が取れていない場合（リダイレクトの時）
			if (!ViewItemInfo.EqualsLocation(sAddressPath, StringComparison.OrdinalIgnoreCase))
			{
				//子ノードを検索
				bool isFound = false;
				// When the resolved node's location differs from the input (a redirect, or an
				// input naming a document inside the folder), the node's cached file entries are
				// searched and the first matching one becomes the selected view item; no match is
				// an error.
				foreach (IDtViewItemInfo info in NavigationTreeItem.CacheItems.FileInfos)
				{
					// 子ノードのアドレスと入力されたパスが一致
					if (info.EqualsLocation(sAddressPath, StringComparison.OrdinalIgnoreCase))
					{
						// ここを選択
						ViewItemInfo = info;
						isFound = true;
						break;
					}
				}

				// 見つからなかったらエラー
				if (!isFound)
				{
					m_resultData.Result = DtResultType.Error;
					m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(Cabinet, null), CDtBrowserErrorCodeManager.Instance.GetProperty("071"));
					return;
				}
			}
			#endregion
			// ディレクトリアイテムの場合
			if (this.NavigationTreeItem.ParentNode != null && IsDirectoryItemGetOnly == false)
			{
				// Expanding the parent reveals the resolved node in the tree; skipped when the
				// node is a root or IsDirectoryItemGetOnly is set.
				this.NavigationTreeItem.ParentNode.IsExpanded = true;
			}

			CDtDefines.Logger.LogComment(CDtLogLevel.Inside, "AddressExpand:{0} at {1}", AddressPath, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
		}

		/// <summary>
		/// 検索結果からアドレス検索指定を行います。
		/// </summary>
		private void addressExpandSearchResult()
		{
			// AddressPathの前後の空白文字を取り除く
			AddressPath = AddressPath.Trim();
			// Follows the same steps as addressExpandLibrary, but resolves the path with
			// getSearchResultFolderPath, has no common-dialog existence check and no cache clear,
			// and expands the parent regardless of IsDirectoryItemGetOnly.
			string targetAddress = AddressPath;
			if (checkFolderNameSpaceOnly() == true)
			{
				throw new CDtFolderNameIdeographicSpaceException("FolderName is space only.");
			}
			// ライブラリ情報を取得
			m_rootItemInfo = NavigationTreeItem.RootNode.ViewItem as IDtRootItemInfo;

			// 未接続の場合は接続する
			if (m_rootItemInfo != null && m_rootItemInfo.IsConnected == false)
			{
				// Same connect-then-refresh handling as the library path: a failed connect copies
				// its result and stops.
				CDtResultData connectResultData = m_rootItemInfo.Connect(OwnerWindowInfo, LogicViewModel);
				if (DtResultType.Success.Equals(connectResultData.Result) == false)
				{
					m_resultData.Result = connectResultData.Result;
					m_resultData.ErrorMessageData = connectResultData.ErrorMessageData;
					m_resultData.ErrorType = connectResultData.ErrorType;
					m_resultData.DetailData = connectResultData.DetailData;

					return;
				}

				// Root情報を更新し処理を継続
				if (m_rootItemInfo is CDtUnconfirmedRootItemInfo)
				{
					m_rootItemInfo = NavigationTreeItem.RootNode.ViewItem as IDtRootItemInfo;
				}
			}

			// 入力パスの末尾の"/"を除去した文字列とRoot Addressが等しい場合はFolder Pathの取得をスキップ
			string iwTargetAddress = CDtBrowserPathUtility.RemoveLastSeparator(m_rootItemInfo.Address);
			string sAddressPath = CDtBrowserPathUtility.RemoveLastSeparator(AddressPath);
			if (iwTargetAddress.Equals(sAddressPath, StringComparison.OrdinalIgnoreCase) == false)
			{
				targetAddress = getSearchResultFolderPath();

				if (m_resultData.Result != DtResultType.Success)
				{
					return;
				}
			}

			// ナビゲーション領域のフォルダーアイテム情報の取得
			getNavigationDirectoryItem(targetAddress);

			// ファイルリストアイテム情報を取得
			getItemList();

			// 右に情報表示する時エラー発生時（ファイル一覧のエラー・容量など）は終了
			if (DtResultType.Error.Equals(this.m_resultData.Result))
			{
				return;
			}

			if (this.CancellationPending == true)
			{
				return;
			}

			// サムネイルのクリア
			if (this.LogicViewModel.IsExistenceOfThumbnailManager == true)
			{
				this.LogicViewModel.ThumbnailManager.ClearThumbQ(this.CommandParameter.BrowserType);
			}

			// 取得
			if (canGetItemAllProperties == true)
			{
				// NavigationTreeItemが全プロパティ取得対象の場合、全プロパティを取得する。
				CDtCabinetPropertyCommon.GetItemAllProperties(LogicViewModel, Cabinet, NavigationTreeItem, this, m_resultData, m_isBeforeSearchExecuting);
			}

			ViewItemInfo = NavigationTreeItem.ViewItem;
			// Here the fallback search runs over SubFolderFileInfos rather than FileInfos, and a
			// missing match is not an error: ViewItemInfo then stays the node's own view item.
			if (!CDtBrowserPathUtility.RemoveLastSeparator(ViewItemInfo.Address).Equals(sAddressPath, StringComparison.OrdinalIgnoreCase))
			{
				foreach (IDtViewItemInfo info in NavigationTreeItem.CacheItems.SubFolderFileInfos)
				{
					if (info.EqualsLocation(sAddressPath, StringComparison.OrdinalIgnoreCase))
					{
						ViewItemInfo = info;
						break;
					}
				}
			}

			// ディレクトリアイテムの場合
			if (this.NavigationTreeItem.ParentNode != null)
			{
				this.NavigationTreeItem.ParentNode.IsExpanded = true;
			}

			CDtDefines.Logger.LogComment(CDtLogLevel.Inside, "AddressExpand:{0} at {1}", AddressPath, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
		}

		/// <summary>
		/// 入力されたパスからキャビネットのフォルダのパスに変換して返します。
		/// </summary>
		/// <returns>フォルダのパス</returns>
		/// <remarks>
		/// <para>末尾に"/"がなくて対象がファイルの場合は最終指定のディレクトリのアドレスを返します。</para>
		/// <para>末尾に"/"がある又はファイル指定の場合は確認無し</para>
		/// <para>末尾に"/"がない又はファイル指定等の場合は対象の存在確認を行います。</para>
		/// <para>対象がファイルの場合は最終指定のディレクトリのアドレスを返します。</para>
		/// </remarks>
		private string getFolderPath()
		{
			// folderPath is trimmed, but the trailing-slash test and Remove below work on
			// AddressPath; the caller has already trimmed AddressPath, so the two agree.
			string folderPath = AddressPath.Trim();
			string baseLocation = "/";
			// LastIndexOf equals Length - 1 only when the path ends with "/": "a/b/" (length 4,
			// last slash at index 3) becomes "a/b".
			if (AddressPath.LastIndexOf(baseLocation, StringComparison.OrdinalIgnoreCase) == AddressPath.Length - 1)
			{
				folderPath = AddressPath.Remove(AddressPath.Length - 1);
			}

			// アドレスを直接入力された場合はゴミ箱はlocationが同じでDirectoryInfoが違うため
			// ゴミ箱は簡易判定を行う。
			if (!this.m_rootItemInfo.EqualsLocation(folderPath, StringComparison.OrdinalIgnoreCase) && CDtBrowserCheckUtility.IsTrushName(folderPath) == false)
			{
				// "/"で終わるとき確認せずに"/"を取る
				bool isEnd = CDtBrowserPathUtility.EndsWithSeparator(AddressPath);

				// 対象がファイルかどうか確認する
				CDtItem item = null;
				// The root itself and trash-named paths skip the lookup entirely. Otherwise the
				// item is fetched when the input had no trailing slash, or always in the common
				// dialog; an input ending in "/" outside the dialog is taken as a folder without
				// asking the server.
				if (isEnd == false || IsCommonDialogInitialAddressExpand == true)
				{
					try
					{
						// getItem resolves the path through the root; the returned item decides
						// below whether the last segment is a file.
						item = getItem(folderPath);
					}
					catch (Exception ex)
					{
						// 共通ダイアログで設定された初期パスに起因して当処理が実行されることは有り得る為、共通ダイアログから開かれた場合は
						// 処理を終了し、MainBrowserから開かれた場合は後続処理でエラーとなる様にする
						if (IsCommonDialogInitialAddressExpand == true)
						{
							// In the common dialog a lookup failure is logged and reported as
							// Failure, returning the slash-stripped path, and the caller then
							// stops. From the main browser the exception propagates to
							// addressExpand's catches.
							CDtDefines.Logger.LogErrorException(ex);
							m_resultData.Result = DtResultType.Failure;
							return folderPath;
						}

						throw;
					}
				}

				// A file path is cut back to its parent folder by removing from the last "/":
				// "a/b/c.txt" becomes "a/b". item stays null when the lookup was skipped, so
				// outside the common dialog trailing-slash input never takes this branch.
				if (item is CDtFileItem)
				{
					// 対象がファイルの場合は最後のディレクトリに変換しておく
					folderPath = folderPath.Remove(folderPath.LastIndexOf(baseLocation, StringComparison.OrdinalIgnoreCase));
				}
				else if (Cabinet != null && Cabinet.IsThereforeLibrary == true && (string.IsNullOrEmpty(CDtCommonDataUtility.GetCategorySearchItemID(AddressPath)) == false))
				{
					// 以下の場合は先頭文字列に含まれるStoreIDからディレクトリのアドレスを取得する
					// 末尾に「/」が指定された場合
					// 末尾に「/.」が指定された場合
					if (isEnd == true || string.IsNullOrEmpty(CDtCommonDataUtility.GetCategoryFileName(AddressPath)) == true)
					{
						// For a Therefore library address that carries a category search item id,
						// an input ending in "/" or without a category file name is converted by
						// the path utility; otherwise folderPath is kept.
						folderPath = CDtBrowserPathUtility.GetFolderPath(folderPath, false);
					}
				}
			}

			return folderPath;
		}

		/// <summary>
		/// 入力されたパスから検索結果のフォルダパスに変換して返します。
		/// </summary>
		/// <returns>検索結果のフォルダパス</returns>
		/// <remarks>
		/// <para>末尾に"/"がなくて対象がファイルの場合は最終指定のディレクトリのアドレスを返します。</para>
		/// <para>末尾に"/"がある又はファイル指定の場合は確認無し</para>
		/// <para>末尾に"/"がない又はファイル指定等の場合は対象の存在確認を行います。</para>
		/// <para>対象がファイルの場合は最終指定のディレクトリのアドレスを返します。</para>
		/// </remarks>
		private string getSearchResultFolderPath()
		{
			// Same trailing-slash handling as getFolderPath, on an AddressPath the caller has
			// already trimmed.
			string searchResultFolderPath = AddressPath.Trim();
			string baseLocation = "/";
			if (AddressPath.LastIndexOf(baseLocation, StringComparison.OrdinalIgnoreCase) == AddressPath.Length - 1)
			{
				searchResultFolderPath = AddressPath.Remove(AddressPath.Length - 1);
			}

			// アドレスを直接入力された場合はゴミ箱はlocationが同じでDirectoryInfoが違うため
			// ゴミ箱は簡易判定を行う。
			if (!this.m_rootItemInfo.EqualsLocation(searchResultFolderPath, StringComparison.OrdinalIgnoreCase) && CDtBrowserCheckUtility.IsTrushName(searchResultFolderPath) == false)
			{
				// Unlike getFolderPath, the returned item is discarded and any lookup failure
				// propagates to addressExpand. When the lookup succeeds the last segment is
				// removed whether or not it is a file, e.g. "a/b/c" becomes "a/b".
				try
				{
					// 対象がファイルかどうか確認する
					getItem(searchResultFolderPath);
				}
				catch
				{
					throw;
				}
				// 対象がファイルの場合は最後のディレクトリに変換しておく
				searchResultFolderPath = searchResultFolderPath.Remove(searchResultFolderPath.LastIndexOf(baseLocation, StringComparison.OrdinalIgnoreCase));
			}

			return searchResultFolderPath;
		}

		/// <summary>
		/// ナビゲーション領域のフォルダーアイテム情報の取得します。
		/// </summary>
		/// <param name="i_folderPath">フォルダーパス</param>
		private void getNavigationDirectoryItem(string i_folderPath)
		{
			// When the previously selected node is a folder wrapper and the current node is that
			// node's root, the folder is looked up again; if it is gone, its selection is cleared
			// through the agent's Invoke. Only CDtItemNotFoundException is absorbed here; other
			// lookup errors propagate.
			if (this.SelectedNavigationTreeItem != null && this.SelectedNavigationTreeItem.ViewItem is CDtFolderItemWrapper && this.NavigationTreeItem.ViewItem.EqualsLocation(this.SelectedNavigationTreeItem.RootNode.ViewItem.Address, StringComparison.OrdinalIgnoreCase))
			{
				try
				{
					// 対象アイテムが存在しているか確認する
					this.getItem(this.SelectedNavigationTreeItem.ViewItem.Address);
				}
				catch (CDtItemNotFoundException)
				{
					// 選択状態をクリアするメソッドを実行
					NavigationItemIsSelectedDelegate navigationItemIsSelected = new NavigationItemIsSelectedDelegate(this.navigationItemIsSelected);
					// Invoke実行
					this.LogicViewModel.Agent.Invoke(navigationItemIsSelected, this.SelectedNavigationTreeItem);
				}
			}

			// The tree walk returns null when no node matches; NavigationTreeItem is overwritten
			// either way, and getItemList handles a null node.
			this.NavigationTreeItem = this.getTargetNavigationDirectoryItem(this.NavigationTreeItem, i_folderPath);
		}

		/// <summary>
		/// Clears a category search wrapper's cached data only when all of these hold: the
		/// browser's selected node and the resolved node are the same category search item, the
		/// command is LibraryAddressGet in the main browser, the address carries a document id
		/// query parameter, and the wrapper's dialog view model reports its window closed. A null
		/// anywhere along the chain makes it do nothing.
		/// </summary>
		private void clearCacheData(string i_targetAddress)
		{
			CDtCategorySearchItemWrapper nowItemWrapper = this.LogicViewModel?.Agent?.Browser?.Status?.SelectedNavigationNode?.ViewItem as CDtCategorySearchItemWrapper;
			CDtCategorySearchItemWrapper updatedItemWrapper = this.NavigationTreeItem?.ViewItem as CDtCategorySearchItemWrapper;
			if (nowItemWrapper != null && updatedItemWrapper != null && nowItemWrapper.EqualsItem(updatedItemWrapper) && this.CommandParameter != null)
			{
				if (DtCommandId.LibraryAddressGet.Equals(this.CommandParameter.Id))
				{
					if (DtBrowserType.MainBrowser.Equals(this.CommandParameter.BrowserType))
					{
						if (CDtCommonDataUtility.HasQueryParameterDocumentID(i_targetAddress))
						{
							if (updatedItemWrapper.DialogViewModel != null && updatedItemWrapper.DialogViewModel.IsWindowClose == true)
							{
								updatedItemWrapper.ClearCacheData();
							}
						}
					}
				}
			}
        }

		/// <summary>
		/// ファイルリストアイテム情報を取得します。
		/// </summary>
		private void getItemList()
		{
			// Dispatch order: recycle bin, then nodes past the maximum tier depth, then nodes
			// under a logical root, then site roots. A node matching none of these leaves
			// m_resultData unchanged.
			if (this.NavigationTreeItem != null)
			{
				// ゴミ箱のファイルリストアイテム一覧
				if (this.NavigationTreeItem.ViewItem is CDtRecycleBin)
				{
					CDtRecycleBinGetItemListCommon.GetRecycleBinItemList(LogicViewModel, Cabinet, NavigationTreeItem, this, NavigationTreeItem.ChildNodes.ViewItemInfoList, m_resultData);
				}
				else if (NavigationTreeItem.IsOverMaxTierCount())
				{
					//階層の末端がパス移動すると問題が発生

					//エラー扱い
					m_resultData.Result = DtResultType.Error;
					// A node deeper than the allowed tier count is not listed; its maximum tier
					// count is passed as a parameter of the error message.
					m_resultData.ErrorType = DtResultErrorType.Error;
					m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0107", NavigationTreeItem.MaxTierCount, CDtBrowserErrorCodeManager.Instance.GetProperty("051"));
				}
				// ライブラリ、もしくはライブラリ配下のファイルリストアイテム一覧
				else if (this.NavigationTreeItem.LogicalRootNode != null)
				{
					// The category's cached documents are copied into a new list before
					// GetItemList runs, so the later latest-item fetch works from the entries
					// cached before this listing. targetList is null except for an update command
					// on a main-browser category with cached files.
					IList<IDtViewItemInfo> targetList = this.getUpdateCategoryItem();

					CDtCabinet cabinet = this.NavigationTreeItem.LogicalRootNode.ViewItem as CDtCabinet;
					// The cabinet passed comes from the logical root rather than the Cabinet
					// property, and HasGotAllProperties is forwarded unchanged.
					CDtGetItemListCommon.GetItemList(LogicViewModel, cabinet, NavigationTreeItem, this, ThumbnailsRequest, m_resultData, NavigationTreeItem.ViewItem.Address, this.HasGotAllProperties, null);

					// カテゴリーにライブラリ設定が存在する場合
					if (DtResultType.Success.Equals(m_resultData.Result) && targetList != null)
					{
						CDtGetItemListCommon.GetCategoryLatestItemList(LogicViewModel, cabinet, NavigationTreeItem, targetList, this, ThumbnailsRequest, true, m_resultData);
					}
				}
				// サイトのファイル一覧
				else if (this.m_rootItemInfo is CDtSite)
				{
					CDtSite site = this.m_rootItemInfo as CDtSite;
					CDtGetItemListCommon.GetSiteItemList(LogicViewModel, site, NavigationTreeItem, this, ThumbnailsRequest, m_resultData, NavigationTreeItem.ViewItem.Address);
				}
			}
			else if (CDtBrowserUtility.ContainsOutOfMemoryMessage(this.m_resultData.ErrorMessageData) == false)
			{
				// エラーの場合メッセージを表示
				this.m_resultData.Result = DtResultType.Error;
				// With no resolved node, a not-found style error is set, unless an out-of-memory
				// message is already recorded, in which case the existing result is kept.
				string messageId = CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(Cabinet, null);
				this.m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, messageId, CDtBrowserErrorCodeManager.Instance.GetProperty("061"));
			}
		}

		/// <summary>
		/// addressExpandの作業用フォルダ処理
		/// </summary>
		private void addressExpandWorkingFolder()
		{
			try
			{
				// Step1 パスセットアップ
				string workingFolderPath = CDtWorkingFolderConstants.GetWorkingFolderPath();

				// （万が一）パス取得エラー
				if (string.IsNullOrEmpty(workingFolderPath))
				{
					// An empty working folder path becomes DirectoryNotFoundException, which the
					// matching catch below turns into an error result.
					throw new DirectoryNotFoundException("workingFolderPath is null or empty.");
				}

				AddressPath = AddressPath.Trim();
				string targetPath = CDtBrowserPathUtility.RemoveLastSeparator(AddressPath);

				// 作業用フォルダのパスが入力された場合
				if (workingFolderPath.Equals(targetPath, StringComparison.OrdinalIgnoreCase) == true)
				{
					// Typing the working folder's own path maps it to a localized display address,
					// which is what the node address is compared with further down.
					targetPath = CDtBrowserLocalizeData.Instance.GetProperty("GL_NAV_0002_0007");
				}

				// maxCount caps how many items reach the file list; the full list is still read
				// and checked for timeouts and error files.
				int maxCount = CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount;
				IList<CDtWorkingFolderErrorData> errorDatas = new List<CDtWorkingFolderErrorData>();
				// The whole working folder listing is read here; errorDatas is passed both to this
				// call and to step 7.
				IList<CDtWorkingFolderItem> items = CDtWorkingFolderIOHelper.GetItemList(null, this, errorDatas);

				// Step2 cancelチェック
				if (CancellationPending == true)
				{
					// Cancellation is checked between steps; returning here leaves addressExpand's
					// finally to hand the result to the cancel helper.
					return;
				}

				// Step3 タイムアウトチェック
				CDtWorkingFolderCommon.CheckTimeOut(this, items);

				// Step4 cancelチェック
				if (CancellationPending == true)
				{
					return;
				}

				// Step5 エラーファイル全部チェック
				IList<string> errorClearFiles = CDtWorkingFolderCommon.CheckErrorFiles(this);

				// Step6 cancelチェック
				if (CancellationPending == true)
				{
					return;
				}

				// Step7 エラーファイルリストの設定
				m_resultData = CDtWorkingFolderCommon.SendWorkingFolderErrorFiles(this, errorDatas, errorClearFiles);

				// m_resultData is replaced by the object SendWorkingFolderErrorFiles returns, so
				// the result created in addressExpand is no longer used from here on; Error or
				// Failure stops before the file list is touched.
				if (DtResultType.Error.Equals(m_resultData.Result) || DtResultType.Failure.Equals(m_resultData.Result))
				{
					return;
				}

				// Step8 成功ファイルリストの設定
				Collection<IDtViewItemInfo> successFileInfos = new Collection<IDtViewItemInfo>();
				// The loop stops at the smaller of items.Count and maxCount: with 120 items and a
				// cap of 100, indexes 0 to 99 are added and the remaining 20 are dropped.
				for (int i = 0; (i < items.Count) && (i < maxCount); i++)
				{
					items[i].ThumbnailsRequest = ThumbnailsRequest;
					// Each item gets the thumbnail request and is refreshed from itself before
					// being added to the list.
					items[i].UpdateData(items[i]);
					successFileInfos.Add(items[i]);

					// Step Optional cancelチェック
					if (CancellationPending == true)
					{
						return;
					}
				}

				// ドキュメントリスト更新
				this.ViewItemInfoList.UpdateSubFolderFileInfos(null, successFileInfos, m_resultData);

				// 超過メッセージ追加
				if (maxCount < items.Count)
				{
					// The overflow message is added only when items were actually cut, when
					// items.Count exceeds maxCount; equal counts add nothing.
					CDtBrowserUtility.SetFileListViewOverflowMessage(DtBrowserType.None,
																	false, false, maxCount, m_resultData);
				}

				// ファイルリスト更新
				LogicViewModel.Agent.Invoke(UpdateNavigationFileListView, NavigationTreeItem, null, true);

				// 選択中表示の選択
				ViewItemInfo = NavigationTreeItem.ViewItem;
				#region リダイレクト対応
				// The node's address is compared with targetPath, but the fallback search matches
				// cached working folder items by metadata file path against the full AddressPath,
				// trailing separator included.
				if (!CDtBrowserPathUtility.RemoveLastSeparator(ViewItemInfo.Address).Equals(targetPath, StringComparison.OrdinalIgnoreCase))
				{
					//子ノードを検索
					bool isFound = false;
					foreach (IDtViewItemInfo info in NavigationTreeItem.CacheItems.FileInfos)
					{
						CDtWorkingFolderItem iw = info as CDtWorkingFolderItem;
						// 子ノードのアドレスと入力されたパスが一致
						if (iw != null && iw.MetaDataFilePath.Equals(AddressPath, StringComparison.OrdinalIgnoreCase))
						{
							// ここを選択
							ViewItemInfo = info;

							isFound = true;
							break;
						}
					}

					//見つからなかったらエラー
					if (!isFound)
					{
						m_resultData.Result = DtResultType.Error;
						m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null,
							CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(NavigationTreeItem, null),
							CDtBrowserErrorCodeManager.Instance.GetProperty("081"));
						// Returning here, like the earlier returns, skips the monitor window
						// update below.
						return;
					}
				}
				#endregion

				// 汎用モニターターゲット作成、更新
				CDtMonitorTargetUpdate.UpdateMonitorWindowForWorkingFolder(LogicViewModel, null, Selnevel.elroVo.Browser.Common.DtNewArrivalUpdateDataTypes.UpdateTargetTree);

				CDtDefines.Logger.LogComment(CDtLogLevel.Inside, "AddressExpand:{0} at {1}", AddressPath, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
			catch (ArgumentException argEx)
			{
				// This method catches its own exceptions, so working folder failures never reach
				// addressExpand's handlers; each type maps to a message id and its own error-code
				// key.
				CDtDefines.Logger.LogErrorException(argEx);

				m_resultData.Result = DtResultType.Error;
				m_resultData.ErrorType = DtResultErrorType.Error;
				m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(argEx, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("091"));
			}
			catch (UnauthorizedAccessException uaEx)
			{
				CDtDefines.Logger.LogErrorException(uaEx);

				m_resultData.Result = DtResultType.Error;
				m_resultData.ErrorType = DtResultErrorType.Error;
				m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(uaEx, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty("101"));
			}
			catch (DirectoryNotFoundException dnfEx)
			{
				CDtDefines.Logger.LogErrorException(dnfEx);

				m_resultData.Result = DtResultType.Error;
				m_resultData.ErrorType = DtResultErrorType.Error;
				m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(dnfEx, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("111"));
			}
			catch (IOException ioEx)
			{
				CDtDefines.Logger.LogErrorException(ioEx);

				m_resultData.Result = DtResultType.Error;
				m_resultData.ErrorType = DtResultErrorType.Error;
				m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ioEx, "MG_FLV_0045", CDtBrowserErrorCodeManager.Instance.GetProperty("121"));
			}
			catch (OutOfMemoryException oomEx)
			{
				CDtDefines.Logger.LogErrorException(oomEx);

				CDtMessageDataCommon.SetOutOfMemoryMessage(this.m_resultData, null, this.LogicViewModel, 2);
			}
			catch (WebException webEx)
			{
				CDtDefines.Logger.LogErrorException(webEx);

				CDtExceptionUtility.SetErrorMessageCaseWebExcetion(webEx, m_resultData);
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);

				m_resultData.Result = DtResultType.Error;
				m_resultData.ErrorType = DtResultErrorType.Error;
				m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("131"));
			}
		}

		/// <summary>
		/// 指定されたアドレスのアイテムを取得します。
		/// </summary>
		/// <param name="iUrlString">iUrl文字列</param>
		/// <returns>CDtItem</returns>
		private CDtItem getItem(string iUrlString)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				// The address string is turned into an item and resolved through m_rootItemInfo,
				// so the root must already be set, as the library paths do before calling; the
				// cabinet's extension properties are requested only when a cabinet is known.
				CDtItem item = CDtCommonDataUtility.CreateItem(iUrlString);
                IList<CDtItemProperty> extensionProperties = null;
                if(Cabinet != null)
                {
                    extensionProperties = Cabinet.ExtensionProperties;
                }
				return m_rootItemInfo.GetItem(extensionProperties, ThumbnailsRequest, item);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// ナビゲーション領域のフォルダーアイテム情報の取得します。
		/// </summary>
		/// <param name="treeItem">ツリーアイテム</param>
		/// <param name="targetDirectoryPath">目的のパス</param>
		/// <returns>目的のパスの場合、ナビゲーション領域のフォルダーアイテム情報</returns>
		private CDtTreeItemViewModel getTargetNavigationDirectoryItem(CDtTreeItemViewModel treeItem, string targetDirectoryPath)
		{
			// ツリーアイテムとターゲットのパスが同じなら終了
			string treeItemAddress = CDtBrowserPathUtility.RemoveLastSeparator(treeItem.ViewItem.Address);
			// Both sides drop their trailing separator before comparing; an exact match returns
			// this node at once.
			string target = CDtBrowserPathUtility.RemoveLastSeparator(targetDirectoryPath);
			if (treeItemAddress.Equals(target, StringComparison.OrdinalIgnoreCase))
			{
				return treeItem;
			}

			string location = "/";
			// Appending "/" makes the prefix tests segment-aware: "lib/ab/" does not start with
			// "lib/a/", so a sibling "lib/a" is not taken as an ancestor of "lib/ab".
			target += location;

			// ツリーアイテムのパス＋"/"でターゲットのパスが始まるか確認して
			if (target.StartsWith(treeItemAddress + location, StringComparison.OrdinalIgnoreCase))
			{
				#region リダイレクト対応
				// 子ノードにターゲットアドレスが存在するかを先にチェック
				bool mustGetChildNodes = true;
				// 子ノードが必要となるため、キャビネットではない場合をキャストして格納しておく
				CDtSite site = treeItem.ViewItem as CDtSite;
				// cabinetをまだ取得していない場合はCabinetに登録しておく
				if (null == Cabinet)
				{
					// The first cabinet met on the walk becomes Cabinet when none is set, so later
					// listing and getItem calls use its properties.
					CDtCabinet cit = treeItem.ViewItem as CDtCabinet;
					if (null != cit)
					{
						Cabinet = cit;
					}
				}

				// 指定したfolderの下階層一覧はまだ存在していない。
				foreach (CDtTreeItemViewModel item in treeItem.ChildNodes)
				{
					// A child whose address plus "/" prefixes the target shows the children for
					// this path are already loaded, so no fetch is needed; otherwise the children
					// are fetched from the cabinet or site before the second loop walks them.
					string itemLocation = CDtBrowserPathUtility.RemoveLastSeparator(item.ViewItem.Address);
					// 保持するアドレスより下階層で一致する物が一つでもあるか
					if (target.StartsWith(itemLocation + location, StringComparison.OrdinalIgnoreCase))
					{
						mustGetChildNodes = false;
						break;
					}
					// 子ノードに含まれているか
					else if (target.Equals(itemLocation + location, StringComparison.OrdinalIgnoreCase))
					{
						return item;
					}
				}

				// ドキュメント一覧を自分で保持することを明示
				if (mustGetChildNodes)
				{
					// 子ノードを取得し適切な個所まで移動する。
					this.getTargetNavigationDirectoryNotItem(treeItem, site);
				}
				#endregion
			}

			// ターゲットのパスがツリーアイテムのパス＋"/"で始まる場合
			foreach (CDtTreeItemViewModel item in treeItem.ChildNodes)
			{
				// Second pass over the possibly refreshed children: a child equal to the target is
				// returned unless it is a category search node of the wrong type, in which case
				// the next child is tried; a child that is an ancestor is searched recursively.
				string itemLocation = CDtBrowserPathUtility.RemoveLastSeparator(item.ViewItem.Address);
				if (target.StartsWith(itemLocation + location, StringComparison.OrdinalIgnoreCase))
				{
					// 末尾が一致する場合は再帰処理の途中終了
					if (target.Equals(itemLocation + location, StringComparison.OrdinalIgnoreCase))
					{
						// カテゴリの場合
						if (this.isSameCategorySearchType(item) == false)
						{
							// 条件別アイテムの場合再帰処理を継続
							continue;
						}

						return item;
					}

					if (Cabinet == null)
					{
						// Cabinet can also be set here from an ancestor child on the way down.
						Cabinet = item.ViewItem as CDtCabinet;
					}

					// Children with an empty leaf name are not descended into. A null from the
					// recursion lets the loop try the next matching child, and null from this
					// method means no node matched.
					if (!string.IsNullOrEmpty(item.ViewItem.FileLeafName))
					{
						// Example: from node "lib" with target "lib/a/b/", child "lib/a" matches
						// the prefix and is recursed into, where child "lib/a/b" equals the target
						// and is returned.
						CDtTreeItemViewModel target_item = getTargetNavigationDirectoryItem(item, targetDirectoryPath);

						if (target_item != null)
						{
							return target_item;
						}
					}
				}
			}
			return null;
		}
        
		/// <summary>ナビゲーションがFileではない場合の取得処理を行います</summary>
		/// <param name="i_treeItem">検索結果対象</param>
		/// <param name="i_site">サイト</param>
		private void getTargetNavigationDirectoryNotItem(CDtTreeItemViewModel i_treeItem, CDtSite i_site)
		{
			// ライブラリ
			if (this.Cabinet != null)
			{
                IList<CDtItemProperty> properties = null;
                // With folder color management on, only the first extension property whose item
                // name matches the folder color key is requested for the children; otherwise null
                // is passed.
                if (this.Cabinet.FolderColorManagement == true)
                {
                    properties = new List<CDtItemProperty>();
                    // フォルダ色管理用データ取得用ステータスを更新
                    foreach (CDtItemProperty property in this.Cabinet.ExtensionProperties)
                    {
                        if (property.Item.Equals("Selnevel.elroVo.FolderColor", StringComparison.OrdinalIgnoreCase))
                        {
                            properties.Add(property);
                            break;
                        }
                    }
                }

                // A library takes precedence over a site; with neither, no listing happens, but
                // the emphasis, auto-execution and view update steps below still run.
                CDtGetItemListCommon.GetItemList(LogicViewModel, this.Cabinet, i_treeItem, this, ThumbnailsRequest, m_resultData, i_treeItem.ViewItem.Address, true, properties);
			}
            // サイト
			else if (i_site != null)
			{
				CDtGetItemListCommon.GetSiteItemList(LogicViewModel, i_site, i_treeItem, this, ThumbnailsRequest, m_resultData, i_treeItem.ViewItem.Address);
			}

			// Only the first message from each monitor update is copied into m_resultData; any
			// further messages are dropped.
			CDtResultData emphasisResult = CDtMonitorTargetUpdate.UpdateEmphasisState(LogicViewModel, i_treeItem);
			if (emphasisResult.MessageInformationList != null && 0 < emphasisResult.MessageInformationList.Count)
			{
				m_resultData.AddMessageInformationList(emphasisResult.MessageInformationList[0]);
			}

			CDtResultData autoExecStatemResult = CDtMonitorTargetUpdate.UpdateAutoExecutionStatusOfFilesInFolder(LogicViewModel, i_treeItem);
			if (autoExecStatemResult.MessageInformationList != null && 0 < autoExecStatemResult.MessageInformationList.Count)
			{
				m_resultData.AddMessageInformationList(autoExecStatemResult.MessageInformationList[0]);
			}

			CDtRecycleBin cdtRecycleBin = i_treeItem.ViewItem as CDtRecycleBin;
			CDtCheckoutFolder cdtCheckoutFolder = i_treeItem.ViewItem as CDtCheckoutFolder;
			CDtWorkingFolder cdtWorkingFolder = i_treeItem.ViewItem as CDtWorkingFolder;
			// isCategorySearch comes from the browser type of the agent resolved from the command
			// parameter, not from LogicViewModel.Agent.
			bool isCategorySearch = DtBrowserType.Search.Equals(CDtCabinetGetListCommon.GetAgentFromCommandParm(LogicViewModel, CommandParameter).Browser.Type);

			// ナビゲーション展開から呼ばれた場合
			if (this.CommandParameter != null)
			{
				// When called from navigation expand, only the navigation tree is refreshed and
				// the file list update is skipped.
				if (this.CommandParameter.CallingId.Equals(DtCommandId.BrowserNavigationExpand))
				{
					// ナビゲーションツリー更新（ツリー初期表示）
					LogicViewModel.Agent.Invoke(this.UpdateNavigation, i_treeItem, true, false);
					return;
				}
			}
			// ナビゲーションが現在選択していないファイルリストに表示しているものとなってしまっている場合
			if (NavigationTreeItem != null)
			{
				// The grid-view refresh is chosen only when the node is selected, the file list
				// has no column configuration, and the run is a search result, an ordinary folder
				// outside category search, or LibraryAddressGet in category search; every other
				// case uses the plain file list refresh.
				if (NavigationTreeItem.IsSelected)
				{
					if (base.LogicViewModel.Agent.Browser.Status.FileListData.ColumnConfig == null)
					{
						if (IsSearchResultOpen
							|| (cdtRecycleBin == null && cdtCheckoutFolder == null && cdtWorkingFolder == null && isCategorySearch == false)
							|| (isCategorySearch == true && CommandParameter != null && CommandParameter.Id.Equals(DtCommandId.LibraryAddressGet)))
						{
							base.LogicViewModel.Agent.Invoke(this.UpdateNavigationFileListViewWithSetGridView, i_treeItem, null, true);
						}
						else
						{
							base.LogicViewModel.Agent.Invoke(this.UpdateNavigationFileListView, i_treeItem, null, true);
						}
					}
					else
					{
						base.LogicViewModel.Agent.Invoke(this.UpdateNavigationFileListView, i_treeItem, null, true);
					}
				}
				else
				{
					base.LogicViewModel.Agent.Invoke(this.UpdateNavigationFileListView, i_treeItem, null, true);
				}
			}
			else
			{
				// ファイルリストを更新
				base.LogicViewModel.Agent.Invoke(this.UpdateNavigationFileListView, i_treeItem, null, true);
			}

		}

		/// <summary>
		/// ナビゲーションツリーアイテムが選択されているか確認処理を行います。
		/// </summary>
		/// <param name="i_item">ナビゲーションツリーアイテム</param>
		private void navigationItemIsSelected(CDtTreeItemViewModel i_item)
		{
			// Called through the agent's Invoke from getNavigationDirectoryItem; it only clears
			// the selection and never sets it.
			if (i_item.IsSelected == true)
			{
				i_item.IsSelected = false;
			}
		}

		/// <summary>
		/// Faxライブラリのアドレス検索指定を行います。
		/// </summary>
		private void addressExpandFaxLibrary()
		{
			// Fax library failures are caught here with their own error-code keys, so none reach
			// addressExpand's handlers.
			try
			{
				// ファイルリストアイテム情報を取得
				this.updateFaxLibraryItemList();
			}
			catch (ArgumentException argEx)
			{
				CDtDefines.Logger.LogErrorException(argEx);

				this.m_resultData.Result = DtResultType.Error;
				this.m_resultData.ErrorType = DtResultErrorType.Error;
				this.m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(argEx, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("161"));
			}
			catch (UnauthorizedAccessException uaEx)
			{
				CDtDefines.Logger.LogErrorException(uaEx);

				this.m_resultData.Result = DtResultType.Error;
				this.m_resultData.ErrorType = DtResultErrorType.Error;
				this.m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(uaEx, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty("171"));
			}
			catch (DirectoryNotFoundException dnfEx)
			{
				CDtDefines.Logger.LogErrorException(dnfEx);

				this.m_resultData.Result = DtResultType.Error;
				this.m_resultData.ErrorType = DtResultErrorType.Error;
				this.m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(dnfEx, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("181"));
			}
			catch (IOException ioEx)
			{
				CDtDefines.Logger.LogErrorException(ioEx);

				this.m_resultData.Result = DtResultType.Error;
				this.m_resultData.ErrorType = DtResultErrorType.Error;
				this.m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ioEx, "MG_FLV_0045", CDtBrowserErrorCodeManager.Instance.GetProperty("191"));
			}
			catch (OutOfMemoryException oomEx)
			{
				CDtDefines.Logger.LogErrorException(oomEx);

				CDtMessageDataCommon.SetOutOfMemoryMessage(this.m_resultData, null, this.LogicViewModel, 2);
			}
			catch (WebException webEx)
			{
				CDtDefines.Logger.LogErrorException(webEx);

				CDtExceptionUtility.SetErrorMessageCaseWebExcetion(webEx, m_resultData);
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);

				this.m_resultData.Result = DtResultType.Error;
				this.m_resultData.ErrorType = DtResultErrorType.Error;
				this.m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("201"));
			}
		}

		/// <summary>ファイルリストアイテム情報を取得します</summary>
		private void updateFaxLibraryItemList()
		{
			CDtCabinet cabinetItem = this.NavigationTreeItem.ViewItem as CDtCabinet;
			// addressExpand routes here only after this same cast succeeded for a fax library
			// cabinet, so cabinetItem is set.
			if (cabinetItem.IsConnected == false)
			{
				CDtResultData connectResultData = cabinetItem.Connect(OwnerWindowInfo, LogicViewModel);
				if (DtResultType.Success.Equals(connectResultData.Result) == false)
				{
					m_resultData.Result = connectResultData.Result;
					m_resultData.ErrorMessageData = connectResultData.ErrorMessageData;
					m_resultData.ErrorType = connectResultData.ErrorType;
					m_resultData.DetailData = connectResultData.DetailData;

					return;
				}

				// cancel check
				if (CancellationPending == true)
				{
					// キャンセル発行用処理
					CDtCabinetUtility.SetCommandCanceledResultData(m_resultData);
					// Unlike the library path, this method hands the result to the cancel helper
					// itself at each check; addressExpand's finally does so again.
					return;
				}
			}

			// The search criteria come from the node selected before the run, not from
			// NavigationTreeItem; if that node is not a search wrapper an error is set and nothing
			// is fetched.
			CDtSearchItemWrapper searchItem = SelectedNavigationTreeItem.ViewItem as CDtSearchItemWrapper;
			string searchLocation = null;
			if (searchItem == null)
			{
				m_resultData.Result = DtResultType.Error;
				m_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0045", CDtBrowserErrorCodeManager.Instance.GetProperty("151"));
				
				return;
			}
			else
			{
				// searchLocation feeds both the search fetch and the unfiltered list fetch below.
				searchLocation = searchItem.SearchItem.Location;
				// 検索フィルターを保持していない場合には検索フィルターを保持させる
				if (searchItem.IsFilter == true && searchItem.IsSetCondition == false)
				{
					// A filter wrapper without its condition is given one built from the cabinet's
					// property definitions for that search item, before any search runs.
					CDtCabinetItemPropertyDefinition definition = this.Cabinet.GetItemPropertyDefinitions(searchItem.SearchItem);
					CDtSearchItemWrapper.SetFilterCondition(searchItem, definition);
				}
			}

			// Faxライブラリのソートの場合には画面のソートを行うのでドキュメントをサーバーに取りに行かない
			if (IsSortActionFaxLibrary == false)
			{
				// 一旦サムネイル除いたアイテム情報から全情報を取得する
				CDtSearchGetItemListCommon.GetSearchItemList(LogicViewModel, Cabinet, SelectedNavigationTreeItem, this, ThumbnailsRequest, m_resultData, searchLocation, true);

				// Resultが失敗の場合はエラーファイルだけ表示
				if (DtResultType.Error.Equals(m_resultData.Result))
				{
					// A search error ends the run with the error already in m_resultData; the
					// search itself is skipped entirely during a fax library sort.
					return;
				}

				if (CancellationPending == true)
				{
					// キャンセル発行用処理
					CDtCabinetUtility.SetCommandCanceledResultData(m_resultData);
					return;
				}
			}

			if (this.IsDirectoryItemGetOnly == true)
			{
				// フォルダ指定された場合みせるだけ
				return;
			}

			// ソート設定からソート情報を取得しConditionにセットする
			if (SearchItemGridViewClumn != null)
			{
				// CabinetのBasicPropertiesに含まれ、かつVisibleのプロパティのみ取得する
				IList<CDtItemProperty> BasicProperties = Cabinet.BasicProperties;
				// The sort column is applied only if its ID matches a visible basic property,
				// case-insensitively; the first match adds one order-by entry, ascending or
				// descending per the column, and an invisible or unknown column adds nothing.
				CDtDefines.Logger.LogComment(CDtLogLevel.For_Debug, 
					"[View or SortKey Access]SortKeyCheck, target={0}, SortKey={1}, at {2}", 
					searchItem.Address, 
					SearchItemGridViewClumn.ID, 
					MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				// ソートキーを別に持たない設計のためBasicPropertiesを使用して判断
				foreach (CDtItemProperty property in BasicProperties)
				{
					// バインドキーであるIDとプロパティが一致し
					// 且つソートキーの表示状態が表示状態の場合
					if (property.Item.Equals(SearchItemGridViewClumn.ID, StringComparison.OrdinalIgnoreCase) && property.IsVisible)
					{
						CDtDefines.Logger.LogComment(CDtLogLevel.For_Debug, 
							"[View or SortKey Access]Call CDtSearchCondition.AddOrderBy, target={0}, SortKey={1}, at {2}", 
							searchItem.Address,
							property.Item,
							MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
						// 情報を追加する
						searchItem.SearchItem.Condition.AddOrderBy(property, SearchItemGridViewClumn.IsAscSort ? DtSortDirection.ASC : DtSortDirection.DESC);
						break;
					}
				}
			}

			// 検索条件が設定されているか？
			if (searchItem.IsFilter == false)
			{
				// Without a filter the documents are listed with GetItemList for the search
				// location, and during a sort the cached file entries are cleared first; a
				// filtered search skips this step.
				if (IsSortActionFaxLibrary == true)
				{
					SelectedNavigationTreeItem.CacheItems.ClearFileInfos();
				}

				// 選択したドキュメント取得用の情報を取得 or ソート条件によりドキュメントがサーバーに取りに行かないので、画面のソートを行う
				CDtGetItemListCommon.GetItemList(LogicViewModel, cabinetItem, SelectedNavigationTreeItem, this, ThumbnailsRequest, m_resultData, searchLocation, true, null);

				// Resultが失敗の場合はエラーファイルだけ表示
				if (DtResultType.Error.Equals(m_resultData.Result))
				{
					return;
				}
			}
						
			if (CancellationPending == true)
			{
				// キャンセル発行用処理
				CDtCabinetUtility.SetCommandCanceledResultData(m_resultData);
				return;
			}

			// 選択中表示の選択
			ViewItemInfo = SelectedNavigationTreeItem.ViewItem;

			CDtDefines.Logger.LogComment(CDtLogLevel.Inside, "AddressExpand:{0} at {1}", AddressPath, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
		}

		/// <summary>
		/// フォルダ名がスペースのみか判定します
		/// </summary>
		/// <returns>スペースのみのフォルダ名が含まれる場合はtrue</returns>
		private bool checkFolderNameSpaceOnly()
		{
			// Returns true as soon as one segment between "/" characters is non-empty but only
			// whitespace: "a/ /b" gives true, while "a//b" gives false because empty segments are
			// skipped. Null or empty input gives false; string.Trim removes Unicode white space,
			// so a segment of full-width spaces also counts.
			bool status = false;

			if (string.IsNullOrEmpty(AddressPath))
			{
				return status;
			}

			string[] pathArray = AddressPath.Split(new char[] { '/' });
			foreach (string path in pathArray)
			{
				if (string.IsNullOrEmpty(path))
				{
					continue;
				}

				if (string.IsNullOrEmpty(path.Trim()))
				{
					status = true;
					break;
				}
			}

			return status;
		}

		/// <summary>カテゴリ区切り判定処理(このクラスのみで使用)</summary>
		/// <param name="i_directoryItem">対象ノード</param>
		private bool isSameCategorySearchType(CDtTreeItemViewModel i_directoryItem)
		{
			// Defaults to true; only category search document, document group and folder nodes can
			// be rejected. The expected type comes from the previously selected node for an
			// address update, from the history entry for history navigation, or from the type
			// parsed from AddressPath otherwise.
			bool result = true;

			if (i_directoryItem != null && i_directoryItem.ViewItem != null)
			{
				// このメソッドが呼ばれる可能性がある検索条件
				if (DtViewItemInfoType.CategorySearchDocument.Equals(i_directoryItem.ViewItem.ViewItemInfoType)
					|| DtViewItemInfoType.CategorySearchDocumentGroup.Equals(i_directoryItem.ViewItem.ViewItemInfoType)
					|| DtViewItemInfoType.CategorySearchFolder.Equals(i_directoryItem.ViewItem.ViewItemInfoType))
				{
					// 遷移先の操作のみに見えて検索結果へ遷移する操作を行っている判定
					if (DtCommandId.LibraryAddresExpandUpdate.Equals(CommandParameter.Id)
						&& LogicViewModel.LogicStatus.IsAddressUpdate != null && LogicViewModel.LogicStatus.IsAddressUpdate == true)
					{
						// 検索結果表示の場合
						// 対象が存在する場合
						if (SelectedNavigationTreeItem != null)
						{
							// 今の所属と同じで有るか確認
							if (SelectedNavigationTreeItem.ViewItem.ViewItemInfoType.Equals(i_directoryItem.ViewItem.ViewItemInfoType) == false)
							{
								// 確実に間違っていると判定
								result = false;
							}
						}
					}

					// 戻る操作の場合
					else if (DtCommandId.BrowserAddressHistoryGo.Equals(CommandParameter.Id) || DtCommandId.BrowserAddressHistoryBack.Equals(CommandParameter.Id) || DtCommandId.BrowserAddressHistoryForward.Equals(CommandParameter.Id))
					{
						// ヒストリー内の遷移先を対象する
						CDtAddressHistoryViewModel history = null;
						// Go takes the entry carried by the command parameter; Back reads the
						// entry at the checked index + 1 and Forward at index - 1, so with checked
						// index 2, Back reads entry 3.
						if (DtCommandId.BrowserAddressHistoryGo.Equals(CommandParameter.Id)) 
						{
							// ポップアップから入力された先を取得する。
							CDtCommandParameter<CDtAddressHistoryViewModel> parameter = CommandParameter as CDtCommandParameter<CDtAddressHistoryViewModel>;
							if (parameter != null)
							{
								history = parameter.Args;
							}
						}
						else
						{
							// 後ろに戻る移動と前に進む移動で位置を変える
							int index = -1;
							if (DtCommandId.BrowserAddressHistoryBack.Equals(CommandParameter.Id))
							{
								index = LogicViewModel.Agent.AddressHelper.CheckedHistoryIndex + 1;
							}
							else if (DtCommandId.BrowserAddressHistoryForward.Equals(CommandParameter.Id))
							{
								index = LogicViewModel.Agent.AddressHelper.CheckedHistoryIndex - 1;
							}

							// Example: with 5 history entries and checked index 4, Back computes
							// 5, which is out of range, so history stays null and the node is
							// accepted.
							if (0 <= index && index < LogicViewModel.Agent.Browser.Status.AddressHistories.Count)
							{
								history = LogicViewModel.Agent.Browser.Status.AddressHistories[index];
							}
						}

						// 取得した目的地がnullではない場合、実態が一致するか確認する
						if (history != null)
						{
							// 履歴とTreeItemが一致しているか確認する
							if (history.ViewItemInfoType.Equals(i_directoryItem.ViewItem.ViewItemInfoType) == false)
							{
								// 確実に間違っていると判定
								result = false;
							}
						}
					}
					else
					{
						// アドレス指定がなされている場合

						// 今のタイプよりアドレスに依存するタイプが発生している
						DtViewItemInfoType viewType = CDtCommonDataUtility.GetCategorySearchItemType(this.AddressPath);

						// 基準値と比較して不適切だった場合結果をFalseに変更
						if (DtViewItemInfoType.None.Equals(viewType) == false
							&& i_directoryItem.ViewItem.ViewItemInfoType.Equals(viewType) == false)
						{
							// 確実に間違っていると判定
							result = false;
						}
					}
				}
			}
			return result;
		}

		/// <summary>キャビネット更新処理対象判定処理を行います。</summary>
		/// <returns>アドレス移動対象StoreIDのドキュメントアイテム</returns>
		private IList<IDtViewItemInfo> getUpdateCategoryItem()
		{
			// Returns null unless the command is an address update in the main browser on a
			// category node with cached files; then it returns a new list copied from those cached
			// entries, so later changes to the cache's list do not change it.
			IList<IDtViewItemInfo> result = null;

			if (this.CommandParameter != null)
			{
				// 再取得の場合								
				if (DtCommandId.LibraryAddresExpandUpdate.Equals(this.CommandParameter.Id))
				{
					if (DtBrowserType.MainBrowser.Equals(this.CommandParameter.BrowserType)
						&& this.NavigationTreeItem != null 
						&& this.NavigationTreeItem.ViewItem is CDtCategory
						&& this.NavigationTreeItem.CacheItems.FileInfos.Count > 0)
					{
						// カテゴリの場合は下位ドキュメントを取得する
						result = new List<IDtViewItemInfo>();
						foreach (IDtViewItemInfo items in this.NavigationTreeItem.CacheItems.FileInfos)
						{
							result.Add(items);
						}
					}
				}
			}

			return result;
		}
	}
}
