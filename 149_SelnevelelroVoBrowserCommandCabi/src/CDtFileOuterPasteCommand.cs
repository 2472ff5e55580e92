/*
 * Pastes files and folders from the clipboard into a cabinet other than the one they came from,
 * doing the work on a background worker. Its settings arrive through the constructor or as an
 * object array assigned to RunWorkerArgument. Execute attaches the worker's handlers, runs
 * PreExecute, stops list fetches on the destination folder and starts the worker. ConnectRootNode
 * connects the source and destination roots, resolves both cabinets into m_pasteSourceCabinet and
 * Cabinet, and rejects rename, upload and move requests the cabinets forbid.
 * CheckMultipleFileFolders then goes down a rename path or a move/copy path; both check space,
 * merge the clipboard items into m_outerPasteItems and set the plural flags. canMoveCopy reads
 * m_pasteSourceCabinet, which only ConnectRootNode assigns here, so it depends on that method
 * having run first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Library.UI;
using System.Linq;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
	/// <summary>
	/// 別キャビネット貼付け処理コマンド
	/// </summary>
    [CLSCompliant(false)]
	public partial class CDtFileOuterPasteCommand : CDtFileCopyPasteCommandBase, IDtBrowserBackgroundWorker
	{
		#region 定数

		/// <summary>
		/// OutputBar別キャビネット貼り付け引数の数 
		/// </summary>
		protected const int OUTPUTBAR_OUTERPASTE_ARGUMENT_NUM = 11;
		/// <summary>
		/// OutputBar別キャビネット貼り付け　相対パス指定引数の数 
		/// </summary>
		protected const int OUTPUTBAR_OUTERPASTE_FOR_INDEXS_ARGUMENT_NUM = 13;

		#endregion 定数

		#region メンバー変数

		// 別キャビネット貼り付け処理の正否
		private bool m_outerPasteAllFileFolderSucceed = true;

		// 貼り付け元キャビネットフォルダー
		private Collection<CDtTreeItemViewModel> m_moveItemSourceDirectoryItemCollection = new Collection<CDtTreeItemViewModel>();

		// ファイルコメントですべての項目に対してはいを押下したか
		private Boolean m_fileCommentAllFlag;

		// チェックインダイアログですべての項目に対してはいを押下したか
		private Boolean m_checkInDialogAllYesFlag;

		/// <summary>
		/// Backs DisplayPropertyException; nothing in this class reads or writes it except that
		/// property.
		/// </summary>
		private Boolean m_displayPropertyException;

		/// <summary>
		/// Source cabinet resolved in ConnectRootNode from the clipboard's RootFolderPath.
		/// canMoveCopy uses it for the library, move/delete and restriction checks.
		/// </summary>
		private CDtCabinet m_pasteSourceCabinet;

		private String m_checkInComment = String.Empty;

		private Boolean m_isSameFileExtensionProperties;

		private Boolean m_isSameFolderExtensionProperties;

		/// <summary>
		/// Starts empty and is not filled anywhere in the code shown.
		/// </summary>
		private IList<CDtItem> m_movedSourceItemList = new List<CDtItem>();

		private List<String> m_movedSourceItemsPathList = new List<String>();

		private List<String> m_outerMovedSourceItemsPathList = new List<String>();

		private List<String> m_renameItemsPathList = new List<String>();

		/// <summary>
		/// Stays null until canRename or canMoveCopy stores the merged clipboard items here. Later
		/// steps iterate over this list rather than the raw clipboard list.
		/// </summary>
		private List<CDtCopyItemData> m_outerPasteItems = null;

		/// <summary>
		/// Passed, together with the folder map below, to GetValueLossExtensionProperties to find
		/// extension properties whose values would be lost on the destination.
		/// </summary>
		private Dictionary<CDtItemProperty, CDtItemProperty> m_copyTargetFileExtensionProperties = new Dictionary<CDtItemProperty, CDtItemProperty>();

		private Dictionary<CDtItemProperty, CDtItemProperty> m_copyTargetFolderExtensionProperties = new Dictionary<CDtItemProperty, CDtItemProperty>();

		private IList<CDtItemProperty> m_nonCopyTargetDestCabinetFileExtensionProperties = new List<CDtItemProperty>();

		private IList<CDtItemProperty> m_nonCopyTargetDestCabinetFolderExtensionProperties = new List<CDtItemProperty>();

		/// <summary>
		/// Replaced by the result of checkMultipleFileFolders, and only when the extension function
		/// is not usable.
		/// </summary>
		private CDtListItemData m_copySourceFileFloderItems = new CDtListItemData();

		/// <summary>
		/// Read by canMoveCopy to choose between the property-loss warnings and the two ways of
		/// counting files and folders. It stays false unless something else sets it.
		/// </summary>
		private bool m_canUseExtensionFunction = false;

		internal Collection<IDtViewItemInfo> m_beforeSelectedItems;

		private bool m_canInnerMove = false;

		private bool m_duplicatedDialogSelectedFlg;

		private bool m_firstInnerMoveFlg = true;

		/// <summary>
		/// Set only from argument[11], and only when the argument array has 13 elements. Otherwise
		/// it stays null.
		/// </summary>
		private IList<CDtItemProperty> m_editPropertyList;

		/// <summary>
		/// Set only from argument[12] of a 13-element argument array. Otherwise it stays false.
		/// </summary>
		private bool m_isShowInpuDialog;

		#endregion メンバー変数

		#region プロパティ

		/// <summary>
		/// 別キャビネット貼り付け処理の正否 
		/// </summary>
		protected bool OuterPasteAllFileFolderSucceed
		{
			// The setter lets the paste steps record a failure on any item. The field starts as
			// true.
			set { m_outerPasteAllFileFolderSucceed = value; }
			get { return m_outerPasteAllFileFolderSucceed; }
		}

		/// <summary>
		/// 貼り付け元キャビネットフォルダーアイテムコレクション 
		/// </summary>
		protected Collection<CDtTreeItemViewModel> MoveItemSourceDirectoryItemCollection
		{
			get
			{
				// Returns the live collection, so callers can change its contents directly.
				// AddMoveItemSourceDirectoryItemCollection is the guarded way to add.
				return this.m_moveItemSourceDirectoryItemCollection;
			}
		}

		/// <summary>
		/// プロパティ取得処理で例外が発生したか
		/// </summary>
		protected Boolean DisplayPropertyException
		{
			get
			{
				return m_displayPropertyException;
			}
			set
			{
				m_displayPropertyException = value;
			}
		}

		/// <summary>
		/// ファイルコメントダイアログですべての項目に対してはいを押下したか
		/// </summary>
		protected Boolean IsSelectedAllYesFileCommentDialog
		{
			get
			{
				return m_fileCommentAllFlag;
			}
			set
			{
				m_fileCommentAllFlag = value;
			}
		}

		/// <summary>
		/// チェックインダイアログですべての項目に対してはいを押下したか
		/// </summary>
		protected Boolean IsSelectedAllYesCheckInDialog
		{
			get
			{
				return m_checkInDialogAllYesFlag;
			}
			set
			{
				m_checkInDialogAllYesFlag = value;
			}
		}

		/// <summary>
		/// チェックインのコメント
		/// </summary>
		protected string CheckInComment
		{
			get
			{
				return this.m_checkInComment;
			}
			set
			{
				this.m_checkInComment = value;
			}
		}

		/// <summary>
		/// カテゴリー登録クラス
		/// </summary>
		protected CDtCategoryImporter CategoryImporter { get; set; }

		/// <summary>
		/// 同期処理中ダイアログ
		/// </summary>
		protected CDtDialogBase SyncProgressDialog { get; set; }

		/// <summary>
		/// 貼り付け処理で使用する引数
		/// 貼り付けで使用する引数を独自の配列で作成している。
		/// argument[0] = CDtClipboardData 
		/// argument[1] = System.Windows.Window
		/// argument[2] = CDtTreeItemViewModel
		/// argument[3] = Boolean
		/// argument[4] = Boolean
		/// argument[5] = Boolean
		/// argument[6] = Boolean
		/// argument[7] = String
		/// argument[8] = String
		/// argument[9] = String
		/// argument[10] = Boolean
		/// argument[11] = IList<CDtItemProperty>
		/// argument[12] = Boolean
		/// </summary>
		public object RunWorkerArgument
		{
			// The getter always returns null, so the property can only be used to pass arguments
			// in.
			get
			{
				return null;
			}

			set
			{
				// Anything that is not an object array, or an array whose length is neither 11 nor
				// 13, is ignored without error and leaves every setting unchanged.
				object[] arguments = value as object[];

				if (arguments != null)
				{
					if (arguments.Length == OUTPUTBAR_OUTERPASTE_ARGUMENT_NUM || arguments.Length == OUTPUTBAR_OUTERPASTE_FOR_INDEXS_ARGUMENT_NUM)
					{
						// A failed "as" cast stores null. The (Boolean) casts further down throw
						// InvalidCastException if their element is not a boxed bool.
						this.ClipboardData = arguments[0] as CDtClipboardData;
						this.OwnerWindowInfo = new CDtBrowserDialogOwnerWindowInfo(arguments[1] as Window);
						this.NavigationTreeItem = arguments[2] as CDtTreeItemViewModel;

						// The destination's list items come from the child nodes of the tree item
						// in argument[2], so that element must be a CDtTreeItemViewModel.
						this.ViewItemInfoList = this.NavigationTreeItem.ChildNodes.ViewItemInfoList;

						if (this.NavigationTreeItem.LogicalRootNode != null)
						{
							// When the tree item has no logical root, Cabinet stays unset here,
							// and ConnectRootNode later resolves it from the tree item's address.
							this.Cabinet = this.NavigationTreeItem.LogicalRootNode.ViewItem as CDtCabinet;
						}

						if (this.NavigationTreeItem.RootNode != null)
						{
							this.RootNode = this.NavigationTreeItem.RootNode.ViewItem as IDtRootItemInfo;
						}

						// The destination folder is the tree item itself. Execute passes this
						// folder when it cancels running list fetches.
						this.PasteFolderItem = this.NavigationTreeItem.ViewItem;

						this.IsSelectTargetItems = (Boolean)arguments[3];
						this.IsFileNameChange = (Boolean)arguments[4];
						this.IsUseBaseFileName = (Boolean)arguments[5];
						this.IsUseUserInput = (Boolean)arguments[6];
						this.FileNameFormat = arguments[7] as String;
						this.DisplayFolderPath = arguments[8] as String;
						this.ButtonID = arguments[9] as String;
						this.IsRename = (Boolean)arguments[10];
                        // Uses the thumbnail request setting that the view model's agent currently
                        // holds.
                        ThumbnailsRequest = CDtCabinetActionCommandUtility.SetThumbnailRequestValue(this.LogicViewModel.Agent);
						// The progress dialog is created here. canMoveCopy later uses it as the
						// owner of its warning message boxes.
						this.ProgressDialog = GetCopyOrMoveDialog();
						this.IsActionFolder = true;

						// Argument[11] and argument[12] are read only from 13-element arrays. With
						// 11 elements those settings keep their defaults of null and false.
						if (arguments.Length == OUTPUTBAR_OUTERPASTE_FOR_INDEXS_ARGUMENT_NUM)
						{
							m_editPropertyList = arguments[11] as IList<CDtItemProperty>;
							m_isShowInpuDialog = (bool)arguments[12];
						}
					}
				}

			}
		}

        /// <summary>
        /// browser専用のBackgroundWorker
        /// </summary>
        public BackgroundWorker BrowserBackgroundWorker
        {
            // Exposes the base class worker, which Execute subscribes to and starts, so callers
            // can watch its progress and completion.
            get { return this.Worker; }
        }

		#endregion プロパティ

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtFileOuterPasteCommand()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_logicViewModel">LogicViewModel</param>
		/// <param name="i_commandParameter">コマンド引数</param>
		/// <param name="i_parentNavigationTreeItem">クリックされたナビゲーションツリーのアイテム</param>
		/// <param name="i_clipboardData">クリップボードデータ</param>
		/// <param name="i_isSelectTargetItems">貼付けペインでアイテムが選択されているかどうか</param>
		public CDtFileOuterPasteCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem, CDtClipboardData i_clipboardData, bool i_isSelectTargetItems)
			: base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, i_clipboardData)
		{
			try
			{
				// Start and end logging are paired in try/finally, so the end entry is written
				// even if setting the property throws.
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"), null, null);

				// The other arguments are stored by the base constructor. The constructor only
				// adds the pane-selection flag, which the array path takes from argument[3].
				this.IsSelectTargetItems = i_isSelectTargetItems;
			}
			finally
			{
				// 関数の終了をログに出力
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"), null, null);
			}
		}

		#endregion コンストラクタ

		#region メソッド

		/// <summary>
		/// 指定したキャビネットの中にフォルダーとファイルを貼り付けます。
		/// </summary>
		public override void Execute()
		{
			try
			{
				// The performance measurement started below is not ended in this method.
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"), null, null);

				CDtDefines.Logger.LogPerformanceStart("FileOuterPasteCommand");

				// ワーカーのメンバー情報のセットとイベントハンドラの登録
				this.Worker.ProgressChanged += PasteBaseWorkerRunWorkerProgressChangedEventHandler;
				// Handlers are attached before RunWorkerAsync, so progress and completion events
				// raised by the worker reach them.
				this.Worker.RunWorkerCompleted += PasteBaseWorkerRunWorkerCompletedEventHandler;
				// DoPasteFileWorkEventHandler is the body that runs on the worker thread once
				// RunWorkerAsync is called.
				this.Worker.DoWork += DoPasteFileWorkEventHandler;

				// PreExecute runs on the calling thread before the worker starts.
				this.PreExecute();

				//リストを取得を全てキャンセルする
				LogicViewModel.ActionCommandInvoker.CancelExecutingListGetActionCommand(PasteFolderItem);

				// ワーカーを起動
				this.Worker.RunWorkerAsync();
			}
			finally
			{
				// 関数の終了をログに出力
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"), null, null);
			}
		}

		/// <summary>
		/// 貼り付け元キャビネットフォルダーアイテムを追加する。
		/// </summary>
		/// <param name="i_outerPasetedItemSourceRootFolder">貼り付け元キャビネットフォルダーアイテム</param>
		public void AddMoveItemSourceDirectoryItemCollection(CDtTreeItemViewModel i_outerPasetedItemSourceRootFolder)
		{
			// A null folder throws ArgumentNullException. A duplicate is not rejected:
			// Collection.Add stores the same folder again.
			if (i_outerPasetedItemSourceRootFolder == null)
			{
				throw new ArgumentNullException(@"i_outerPasetedItemSourceRootFolder", @"i_outerPasetedItemSourceRootFolder is null.");
			}
			this.m_moveItemSourceDirectoryItemCollection.Add(i_outerPasetedItemSourceRootFolder);
		}

		/// <summary>
		/// Rootに対して接続を行います。
		/// </summary>
		/// <returns>接続結果</returns>
		protected override CDtResultData ConnectRootNode()
		{
			// Starting from a fresh result means the finally block always has something to log,
			// even on an early return.
			var ret = new CDtResultData();

			try
			{

				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("ConnectRootNode"), null, null);

				// The source root is built from the clipboard's RootNodePath and connected first.
				// Any result other than Success is returned unchanged.
				var pasteSourceRootItemInfo = getRootItemInfoInstance(this.ClipboardData.RootNodePath);

				ret = this.ConnectCabinet(pasteSourceRootItemInfo);

				if (!ret.Result.Equals(DtResultType.Success))
				{
					return ret;
				}

				// The source cabinet is looked up by the clipboard's RootFolderPath under the root
				// that was just connected.
				this.m_pasteSourceCabinet = CDtCabinetGetListCommon.GetCabinetFromPath(this.ClipboardData.RootFolderPath, pasteSourceRootItemInfo, this.OwnerWindowInfo, this.LogicViewModel, new CDtResultData());

				// If the source cabinet cannot be resolved, the method logs the path, cancels with
				// error code "051" and never connects the destination root.
				if (this.m_pasteSourceCabinet == null)
				{
					CDtDefines.Logger.LogComment(15, "It failed in the acquisition of CDtCabinet. {0} at {1}", this.ClipboardData.RootFolderPath, this.GetType().Name + "." + CIwLogger.GetMethodName("ConnectRootNode"));

					String errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("051");

					ret.Result = DtResultType.Cancel;
					ret.ErrorType = DtResultErrorType.Error;
					ret.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", errorCode);
					return ret;
				}

				// The destination root is connected only after the source cabinet is known, and it
				// fails the same way the source root does.
				ret = this.ConnectCabinet(this.RootNode);

				if (!ret.Result.Equals(DtResultType.Success))
				{
					return ret;
				}

				// 貼付け先のキャビネットの取得
				if (this.Cabinet==null)
				{
					// Reached only when RunWorkerArgument found no logical root. The destination
					// cabinet is then resolved from the tree item's address, and failure cancels
					// with code "141".
					this.Cabinet = CDtCabinetGetListCommon.GetCabinetFromPath(this.NavigationTreeItem.ViewItem.Address, this.RootNode, this.OwnerWindowInfo, this.LogicViewModel, new CDtResultData());
					if (this.Cabinet == null)
					{
						String errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("141");

						ret.Result = DtResultType.Cancel;
						ret.ErrorType = DtResultErrorType.Error;
						ret.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_ADR_0005", errorCode);

						return ret;
					}
				}

				// リネーム禁止プロパティ対応
				if(this.Cabinet != null && (!this.Cabinet.CanEditNameProperty && this.IsRename))
				{
					ret.Result = DtResultType.Cancel;
					ret.ErrorType = DtResultErrorType.Error;
					String errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("101");

					ret.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0382", errorCode);
					return ret;
				}

				// アップロードできないキャビネットの場合はなにもできなくする
				if (this.Cabinet != null && (!this.Cabinet.CanUpload))
				{
					ret.Result = DtResultType.Cancel;
					ret.ErrorType = DtResultErrorType.Error;
					String errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("081");

					ret.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0273", errorCode);
					return ret;
				}

				// 移動禁止プロパティ
				if (!this.m_pasteSourceCabinet.CanMoveDelete && this.ClipboardData != null)
				{
					if (DragDropEffects.Move.Equals(this.ClipboardData.ClipboardMode))
					{
						ret.Result = DtResultType.Cancel;
						ret.ErrorType = DtResultErrorType.Error;
						String errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("091");

						ret.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0275", errorCode);
						return ret;
					}
				}
			}
			finally
			{

				// 関数の終了をログに出力
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("ConnectRootNode"), "Result = {0}", ret.Result);
			}

			// Reached with the result of the destination connect (Success) when no restriction
			// applies.
			return ret;
		}

		/// <summary>
		/// 貼り付けるファイル・フォルダーが複数あるかどうかを判定します。
		/// </summary>
		/// <returns>処理継続範囲</returns>
		protected override CDtResultData CheckMultipleFileFolders()
		{
			var ret = new CDtResultData();

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("CheckMultipleFileFolders"), null, null);

				// Rename mode skips the inner-move, extension-function, property-loss and removal
				// checks that canMoveCopy performs.
				if (this.IsRename)
				{
					ret = this.canRename();
				}
				else
				{
					ret = this.canMoveCopy();
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("CheckMultipleFileFolders"), "Result = {0}", ret.Result);
			}

			return ret;
		}

		/// <summary>
		/// Rootに対して複数ボタンチェックを行います。
		/// (名前変更の場合)
		/// </summary>
		/// <returns>処理継続可否</returns>
		private CDtResultData canRename()
		{
			// Starting as Cancel means an exception thrown before the end is logged as a cancelled
			// check.
			var ret = new CDtResultData(DtResultType.Cancel);

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("canRename"), null, null);

				var clipedItems = this.ClipboardData.CopyItemDataList as List<CDtCopyItemData>;

                // If there is not enough space, checkSpace's result is returned and
                // m_outerPasteItems stays unset.
                ret = checkSpace(clipedItems);

				if (!ret.Result.Equals(DtResultType.Success))
				{
					return ret;
				}

                // The merged list, not the raw clipboard list, decides plurality. For example,
                // three clipboard entries that merge into one item leave IsFilePlural false.
                m_outerPasteItems = Selnevel.elroVo.Browser.ViewModel.Logic.CDtCopyMoveCommon.MergeCopyMoveData(clipedItems) as List<CDtCopyItemData>;

				// This path counts only top-level merged items and never sets IsFolderPlural.
				if (this.m_outerPasteItems.Count > 1)
				{
					this.IsFilePlural = true;
				}

				// Overwrites whatever result checkSpace returned, which was already Success at
				// this point.
				ret.Result = DtResultType.Success;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("canRename"), "Result = {0}", ret.Result);
			}

			return ret;
		}

		/// <summary>
		/// Rootに対して複数ボタンチェックを行います。
		/// </summary>
		/// <returns></returns>
		private CDtResultData canMoveCopy()
		{
			// Like canRename, this starts as Cancel, so an exception is logged as a cancelled
			// check.
			var ret = new CDtResultData(DtResultType.Cancel);

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("canMoveCopy"), null, null);

                // 別キャビネット貼付け時の内部移動可能性のチェック
                this.checkCanUseInnerMove();

                // ユーザ設定のチェック
                if (CDtUserSettings.SystemSettingXmlDocument.IsExtensionFunctionMode)
				{
                    // 拡張機能が使えるかのチェック
					ret = this.checkCanUseExtensionFunction();

					// Only Cancel stops here. Any other result goes on, and ret is overwritten
					// later by checkSpace.
					if (DtResultType.Cancel.Equals(ret.Result))
					{
						return ret;
					}
				}
				// 現状、拡張機能が使えないとき
				// 拡張機能が使えて、貼付け元、貼付け先がLibraryのとき
				if (!this.m_canUseExtensionFunction || (this.m_canUseExtensionFunction && this.m_pasteSourceCabinet.IsThereforeLibrary && this.Cabinet.IsThereforeLibrary))
				{
                    // どちらでも拡張プロパティ変更禁止に対応
                    if (!this.canCopyExtensionProperties())
                    {
                        // The first warning is shown only when the properties cannot be copied,
                        // the copy-type setting is off, and the clear-message setting has not yet
                        // suppressed the warning.
                        if (!CDtUserSettings.SystemSettingXmlDocument.IsExtensionPropertyCopyType)
                        {
                            // 拡張機能を使用して、貼付け元キャビネットから貼付け先キャビネットへコピーする拡張機能の引数指定がTrueでない
                            if (!CDtUserSettings.SystemSettingXmlDocument.IsPropertyClearMessage)
                            {
                                CDtMessageData paramMessageData;

                                // The message id depends on whether the source forbids
                                // move/delete: MG_FLV_0295 if it does, MG_FLV_0122 if not.
                                if (this.m_pasteSourceCabinet != null && (!this.m_pasteSourceCabinet.CanMoveDelete))
                                {
                                    paramMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0295");
                                }
                                else
                                {
                                    paramMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0122");
                                }

                                var paramShowMessageBoxDelegate = new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox);
                                // The message box is shown through the view model's agent, owned
                                // by the progress dialog.
                                CDtMessageBoxResultData messageBoxResultData = (CDtMessageBoxResultData)this.LogicViewModel.Agent.Invoke(paramShowMessageBoxDelegate, this.ProgressDialog, paramMessageData);
                                DtBrowserDialogResult retResult = DtBrowserDialogResult.None;
                                if (messageBoxResultData.MessageResult.Equals(Selnevel.elroVo.Library.UI.DtMessageResult.Yes))
                                {
                                    retResult = DtBrowserDialogResult.Yes;
                                    // Only a Yes answer with the check box ticked sets and saves
                                    // the suppress flag. A No answer never changes the setting.
                                    if (messageBoxResultData.CheckBoxResult)
                                    {
                                        // チェックボックスにチェックが入っている場合は設定ファイルの更新
                                        CDtUserSettings.SystemSettingXmlDocument.IsPropertyClearMessage = true;
                                        try
                                        {
                                            CDtUserSettings.SaveSystemSettingSettingFile();
                                        }
                                        catch (CDtBrowserXmlSaveException)
                                        {
                                            //一部ユーザ設定情報が壊れていても後続処理を継続する
                                        }
                                    }
                                }
                                else if (messageBoxResultData.MessageResult.Equals(Selnevel.elroVo.Library.UI.DtMessageResult.No))
                                {
                                    retResult = DtBrowserDialogResult.No;
                                }

                                // Any answer other than Yes, including one that maps to neither
                                // Yes nor No, ends the check with None rather than Cancel.
                                if (!DtBrowserDialogResult.Yes.Equals(retResult))
                                {
                                    ret.Result = DtResultType.None;
                                    return ret;
                                }
                            }
                        }
                    }                    

					// 拡張プロパティをコピーする拡張機能の引数指定チェック、警告対象有り、はいが押された
					if (CDtUserSettings.SystemSettingXmlDocument.IsExtensionPropertyCopyType && !CDtUserSettings.SystemSettingXmlDocument.IsPropertyClearMessage)
                    {
                        // This warning applies when the copy-type setting is on and the suppress
                        // flag is still off. The same suppress flag governs both warnings, so
                        // ticking it in either one silences both on later pastes.
                        var valueLossProperties = CDtCopyMoveCommon.GetValueLossExtensionProperties(this.m_copyTargetFileExtensionProperties, this.m_copyTargetFolderExtensionProperties, this.m_pasteSourceCabinet.RestrictData, this.Cabinet.RestrictData);
                        if (valueLossProperties != null && valueLossProperties.Count > 0)
                        {
                            // 有り、メッセージを表示します。

                            var propertyNameStringBuilder = new System.Text.StringBuilder();
                            // Property names are wrapped in brackets and joined with no separator.
                            // For example, properties "A" and "B" become "[A][B]" in the message.
                            foreach (CDtItemProperty p in valueLossProperties)
                            {
                                propertyNameStringBuilder.Append(@"[");
                                propertyNameStringBuilder.Append(p.DisplayName);
                                propertyNameStringBuilder.Append(@"]");
                            }

                            CDtMessageData paramMessageData;

                            if (this.m_pasteSourceCabinet != null && (!this.m_pasteSourceCabinet.CanMoveDelete))
                            {
                                // As in the first warning, the message id depends on the source's
                                // move/delete permission: MG_FLV_0296 or MG_FLV_0191.
                                paramMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0296", propertyNameStringBuilder.ToString());
                            }
                            else
                            {
                                paramMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0191", propertyNameStringBuilder.ToString());
                            }
                            var paramShowMessageBoxDelegate = new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox);
                            CDtMessageBoxResultData messageBoxResultData = (CDtMessageBoxResultData)this.LogicViewModel.Agent.Invoke(paramShowMessageBoxDelegate, this.ProgressDialog, paramMessageData);

                            DtBrowserDialogResult retResult = DtBrowserDialogResult.None;
                            if (messageBoxResultData.MessageResult.Equals(Selnevel.elroVo.Library.UI.DtMessageResult.Yes))
                            {
                                retResult = DtBrowserDialogResult.Yes;
                                // The check box is handled the same way as in the first warning:
                                // it sets the suppress flag, and a failed save is ignored so the
                                // paste still goes on.
                                if (messageBoxResultData.CheckBoxResult)
                                {
                                    // チェックボックスにチェックが入っている場合は設定ファイルの更新
                                    CDtUserSettings.SystemSettingXmlDocument.IsPropertyClearMessage = true;
                                    try
                                    {
                                        CDtUserSettings.SaveSystemSettingSettingFile();
                                    }
                                    catch (CDtBrowserXmlSaveException)
                                    {
                                        //一部ユーザ設定情報が壊れていても後続処理を継続する
                                    }
                                }
                            }
                            else if (messageBoxResultData.MessageResult.Equals(Selnevel.elroVo.Library.UI.DtMessageResult.No))
                            {
                                retResult = DtBrowserDialogResult.No;
                            }
    
                            // Declining the property-loss warning ends the check with None.
                            if (!DtBrowserDialogResult.Yes.Equals(retResult))
                            {
                                ret.Result = DtResultType.None;
                                return ret;
                            }
                        }
					}
				}

				var clipedItems = this.ClipboardData.CopyItemDataList as List<CDtCopyItemData>;

				// The space check applies to the raw clipboard list, and its first non-Success
				// result ends the method.
				ret = this.checkSpace(clipedItems);

				if (!ret.Result.Equals(DtResultType.Success))
				{
					return ret;
				}

                m_outerPasteItems = Selnevel.elroVo.Browser.ViewModel.Logic.CDtCopyMoveCommon.MergeCopyMoveData(clipedItems) as List<CDtCopyItemData>;

				if (DragDropEffects.Move.Equals(this.ClipboardData.ClipboardMode))
				{
					// Only in Move mode is the removal check made, and both Cancel and None from
					// canRemove stop here.
					ret = this.canRemove(this.m_outerPasteItems);
					if (DtResultType.Cancel.Equals(ret.Result) || DtResultType.None.Equals(ret.Result))
					{
						return ret;
					}

					// The dummy item stays null unless the source is a Library and the destination
					// is not.
					CDtCopyItemData dummy = null;
					// 仮想ドライブからの移動禁止アクション対応
					// 仮想ドライブのキャビネットだった場合は削除できない
					// 貼付け元がライブラリで貼付先がライブラリでなければ、ダミーパスを作成
					if (this.m_pasteSourceCabinet.IsThereforeLibrary && !this.Cabinet.IsThereforeLibrary)
					{
						// ダミーパスは仮想ドライブ上に存在しないパスを作るために、仮想ドライブから持ってくる
						foreach (var sourceLibrary in this.m_outerPasteItems)
						{
							// 一回目のループだけ処理して終わる
							var sourceLibraryFileItem = CDtCommonDataUtility.CreateFileItem(sourceLibrary.FilePath);
							// Only the first merged item is used, because the loop breaks after
							// one pass. An empty list leaves the dummy null.
							var virtualDriveItem = this.m_pasteSourceCabinet.GetItem(null, null, sourceLibraryFileItem);
							String temp = String.Empty;
							try
							{
								// もぐって取ってくる
								temp = this.m_pasteSourceCabinet.GetFileCache(CDtFileItemWrapper.CreateInstance(virtualDriveItem as CDtFileItem, this.m_pasteSourceCabinet), true);
							}
							catch (CDtUnauthorizedAccessException exception)
							{
								CDtDefines.Logger.LogErrorException(exception);
								ret.Result = DtResultType.Cancel;
								// Access denied cancels the check. The message id is chosen from
								// the source cabinet, and the error code comes from the
								// exception's return code.
								ret.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception,
									CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001(this.m_pasteSourceCabinet),
									CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
								return ret;
							}
							// The dummy path is the source cabinet's address joined by
							// ConcatSeparator with the cached file's name, and the dummy keeps the
							// original item's file type.
							dummy = new CDtCopyItemData
							{
								FileType = sourceLibrary.FileType,
								FilePath = CDtBrowserPathUtility.ConcatSeparator(this.m_pasteSourceCabinet.Address) + Path.GetFileName(temp)
							};
							break;
						}
					}

                    // Unlike canRemove, only Cancel from canOuterMove stops here. None goes on to
                    // the counting step.
                    ret = this.canOuterMove(this.m_outerPasteItems, dummy);
					if (DtResultType.Cancel.Equals(ret.Result))
					{
						return ret;
					}
				}

				if (!this.m_canUseExtensionFunction)
				{
					// Counters start at zero and are filled by reference while the merged items
					// are walked from depth 0.
					var filecnt = 0;
					var foldercnt = 0;
					try
					{
						// 貼り付けアイテムのチェック
						this.m_copySourceFileFloderItems = this.checkMultipleFileFolders(this.m_outerPasteItems, 0, ref filecnt, ref foldercnt, ret);
					}
					catch (CDtCabinetBusinessWorkerException)
					{
						// checkMultipleFileFoldersでの例外は、ログが出力されていればそれでいい
						return ret;
					}

					// A cancel requested on the worker during the walk ends the check with None.
					if (this.Worker.CancellationPending)
					{
						ret.Result = DtResultType.None;
						return ret;
					}

					// Files and folders are counted separately. For example, 3 files and 1 folder
					// set only IsFilePlural.
					if (filecnt > 1)
					{
						this.IsFilePlural = true;
					}

					if (foldercnt > 1)
					{
						this.IsFolderPlural = true;
					}
				}
				else
				{
					//拡張機能モード
					var filecnt = 0;
					var foldercnt = 0;
					// In extension mode the overload only counts. It does not replace
					// m_copySourceFileFloderItems, and no cancellation check follows it.
					CheckMultipleFileFolders(m_outerPasteItems, ref filecnt, ref foldercnt);
					if (filecnt > 1)
					{
						this.IsFilePlural = true;
					}

					if (foldercnt > 1)
					{
						this.IsFolderPlural = true;
					}
				}

				// Reached only after every earlier check has passed, so the paste can proceed.
				ret.Result = DtResultType.Success;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("canMoveCopy"), "Result = {0}", ret.Result);
			}

			return ret;
		}
		#endregion

	}
}
