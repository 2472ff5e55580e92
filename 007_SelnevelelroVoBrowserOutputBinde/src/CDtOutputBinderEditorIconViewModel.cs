/*
 * Decides whether the binder editor icon may run on a set of browser items, then runs it along one
 * of three paths. With no items it opens the editor with no input. With a single binder file and
 * no forced sort, it launches the configured external application through a worker and waits for
 * it. Otherwise it resolves the selection, has the import helper sort it (sometimes through a
 * dialog), writes an import XML and an optional fax-address XML, and starts the editor with them.
 * Worker results and caught exceptions are turned into CDtOutputBarException with error codes and
 * message data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Documents;
using System.Xml.XPath;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.CommonUI.FileSortDialog;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Output.BinderEditor {

	/// <classcode>CDtOutputBinderEditorIconViewModel</classcode>
	/// <summary>OutputBarBinderEditorアイコンのViewModelです。</summary>
	/// <datespan>2013</datespan>
	[CLSCompliant(false)]
	public class CDtOutputBinderEditorIconViewModel : CDtOutputIconViewModel<CDtOutputBinderEditorIconInfo> {

		#region フィールド

		/// <summary>
		/// Gives access to the agent, the output bar icon helper and the editor process manager. It
		/// is set only in the constructor, and every execution path reads it.
		/// </summary>
		private CDtLogicViewModel m_logicVM;
		private CIwLogger m_logger = CIwLogManager.GetLogger( "MOB" );

		/// <summary>
		/// Localized once in the constructor and shared by ToolTipContents and Description.
		/// </summary>
		private string m_funcDescription = string.Empty;

		#endregion
		#region 初期化

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		public CDtOutputBinderEditorIconViewModel( CDtLogicViewModel i_logicVM, CDtOutputBinderEditorIconInfo i_iconInfo )
			: base( i_iconInfo )
		{
			this.m_logicVM = i_logicVM;

			this.m_funcDescription = CDtOutputBarLocalizeData.GetInstance().GetProperty( "GL_OTB_0002_0002" );
		}

		#endregion
		#region メソッド

		/// <summary>
		/// Runs only the reporting checks, so it returns false rather than throwing.
		/// </summary>
		internal bool CanBinder( IList<IDtViewItemInfo> i_targetItems ) {
			return this.CanExecute( i_targetItems );
		}

		internal bool CanExecute( IList<IDtViewItemInfo> i_targetItems ) {
			return this.CanExecute( i_targetItems, false );
		}

		/// <summary>
		/// When i_isBeforeExecute is false the method only reports, returning false for items that
		/// are not files or folders. When true it throws instead, and it also requires a page
		/// selection during editor preview.
		/// </summary>
		internal bool CanExecute( IList<IDtViewItemInfo> i_targetItems, bool i_isBeforeExecute ) {

			// 存在しない Folder 又は File がdragされた場合
			if (( i_targetItems != null ) && ( i_targetItems.Count > 0 )) {
				// A null or empty list skips this check, so an empty selection passes it.
				if (!CDtOutputBarCheckCommon.IsFileFolerItemList( i_targetItems )) {
					if (i_isBeforeExecute) {
						string t_errorCode = CDtOutputBarException.GetErrorCode( "001" );
						throw new CDtOutputBarException( CDtOutputBarException.GetErrorMessage( "MG_OTB_0120", t_errorCode ), t_errorCode );
					} else {
						return false;
					}
				}
			}

			// Editorプレビュー中の場合
			// isEditPreview が true（Editorプレビュー）の場合が該当する。
			if (( i_isBeforeExecute ) && ( this.m_logicVM.Agent.Browser.Status.IsEditPreview )) {
				// Pageが選択されてない場合はエラー
				if (!CDtOutputIconHelper.CheckIsSelectPagesInEditor( this.m_logicVM )) {
					// Reached only just before execution, in editor preview, when no page is
					// selected in the editor.
					string t_errorCode = CDtOutputBarException.GetErrorCode( "006" );
					throw new CDtOutputBarException( CDtOutputBarException.GetErrorMessage( "MG_OTB_0176", t_errorCode ), t_errorCode );
				}
			}

			// Empty and null lists also reach here, because the file check applies only to
			// non-empty lists.
			return true;
		}

		/// <summary>
		/// Code access security demands unmanaged-code permission from every caller up the stack
		/// before the body runs.
		/// </summary>
		[SecurityPermission( SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode )]
		internal void Execute( IList<IDtViewItemInfo> i_targetItems, bool i_isForceSort, bool i_isPage ) {
			try {
				// A null list does nothing and logs nothing. An empty list instead opens the
				// editor with no input.
				if (i_targetItems == null) {
					return;
				}

				// Logs the item count and both flags; the matching end entry is written in
				// finally, even when an exception escapes.
				this.m_logger.LogLocalFunctionStart( this.GetType().Name + "." + CIwLogger.GetMethodName( "Execute" ), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_targetItems.Count, i_isForceSort, i_isPage );

				// 1件以上、Selectionされている場合
				if (i_targetItems.Count > 0) {

					// 選択されたのが1つの*.iwbファイル かつ、強制ソート指定label以外である場合は、GTIを起動せずに、BinderEditorのOpenを呼び出す。
					if (isOneBinderFile( i_targetItems ) && !i_isForceSort) {

						// The application path is the install path concatenated with a configured
						// string, so a missing file at that combined path raises the error below.
						CDtOutputBarData t_data = CDtOutputBarData.GetInstance();
						String t_binderEditorPath = CDtBrowserApplicationPathManager.InstallPath + t_data.GetStringData( DtOutputBarStringData.BinderEditor );

						if (( string.IsNullOrEmpty( t_binderEditorPath ) ) || !File.Exists( t_binderEditorPath )) {
							// [MG_OTB_0068=No Exists of a specified Application. (Error code : {0})]
							string t_errorCode = CDtOutputBarException.GetErrorCode( "002" );
							throw new CDtOutputBarException( CDtOutputBarException.GetErrorMessage( "MG_OTB_0068", t_errorCode ), t_errorCode );
						}

						// The worker is started and then waited for. An output-bar exception that
						// carries no error code gets one derived from itself, plus the
						// launch-failure message, before it is rethrown.
						try {
							// Workerの実行
							this.m_logicVM.OutputBarManager.IconHelper.RunApplicationWorker( i_targetItems, t_binderEditorPath );
							// Workerの終了まで待つ
							this.m_logicVM.OutputBarManager.IconHelper.WaitApplicationWorker( this );
						} catch (CDtOutputBarException ex) {
							if (string.IsNullOrEmpty( ex.ErrorCode )) {
								ex.ErrorCode = CDtOutputBarException.GetErrorCode( ex );
								ex.ErrorMessageData = CDtOutputBarException.GetErrorMessage( "MG_OTB_0046", ex.ErrorCode );
							}
							throw;
						}

						// The result is read from the icon helper after the wait, so it reflects
						// the worker run just finished.
						CDtResultData t_result = this.m_logicVM.OutputBarManager.IconHelper.ApplicationResult;

						// 例外発生してるかの確認
						if (( t_result != null ) && ( t_result.Result == DtResultType.Failure )) {
							if (t_result.DetailData is CIwException) {
								CIwException t_innerException = t_result.DetailData as CIwException;
								// 内部例外のエラーコードを取得
								string t_errorCode = CDtOutputBarException.GetErrorCode( t_innerException );
								// メッセージデータ取得
								CDtMessageData t_errorMessageData = t_result.ErrorMessageData == null ? CDtOutputBarException.GetErrorMessage( "MG_OTB_0046", t_errorCode ) : t_result.ErrorMessageData;
								// 内部エラーコードも記録する為に外部エラーコードは使用しない。
								throw new CDtOutputBarException( t_errorMessageData, t_innerException, t_errorCode );
							} else if (t_result.ErrorMessageData != null) {
								throw new CDtOutputBarException( t_result.ErrorMessageData );    // 外部から発生した例外
							} else {
								// 該当しない例外はエラーにする。
								string t_errorCode = CDtOutputBarException.GetErrorCode( "003" );
								throw new CDtOutputBarException( CDtOutputBarException.GetErrorMessage( "MG_OTB_0046", t_errorCode ), t_errorCode );
							}
						}
					} else {
						// GTIを起動するExecute
						this.executeBinderImport( i_targetItems, i_isForceSort, i_isPage );
					}
				} else {    // 1件も選択されていない場合
					// With no file-info or fax-address path, Binder passes the editor an empty
					// argument list.
					CDtOutputBinderEditorManager.Binder( null, null, this.m_logicVM.EditorProcessManager, this );
				}
			} finally {
				this.m_logger.LogLocalFunctionEnd( this.GetType().Name + "." + CIwLogger.GetMethodName( "Execute" ) );
			}
		}

		/// <summary>
		/// Resolves the selection with a synchronous worker and fetches file paths when needed. The
		/// import helper then sorts the data, the result is written to XML, and the editor is
		/// started with it. Import and output-bar exceptions delete the written file before
		/// leaving.
		/// </summary>
		private void executeBinderImport( IList<IDtViewItemInfo> i_binderItems, bool i_isForceSort, bool i_isPage ) {
			if ((i_binderItems == null) || (i_binderItems.Count == 0)) {
				return;
			}

			string t_dtbCacheFolder = string.Empty;
			IList<CDtItem> t_selectedDocItems = null;    //<! 選択ドキュメントアイテム一覧
			IList<IDtViewItemInfo> t_selectedFileItems = null;    //<! 選択ファイルのアイテム情報 Cache取得が必要であれば使用する

			// DetailData's array length selects its shape. Three elements give the cache folder,
			// document items and file items; one element gives file items only. Any other length
			// leaves all three at their defaults.
			CDtResultData t_result = this.m_logicVM.OutputBarManager.IconHelper.RunGetSelectedItemWorkerSync( i_binderItems );
			if (( t_result != null ) && ( t_result.Result == DtResultType.Success )) {
				Object[] t_objs = t_result.DetailData as Object[];
				if (t_objs != null) {
					// フォルダあるいは入力ボックスからの文書の取り込み
					if (t_objs.Length == 3) {
						t_dtbCacheFolder = t_objs[0] as String;
						t_selectedDocItems = t_objs[1] as IList<CDtItem>;
						t_selectedFileItems = t_objs[2] as IList<IDtViewItemInfo>;
					} else if (t_objs.Length == 1) {
						t_selectedFileItems = t_objs[0] as IList<IDtViewItemInfo>;
					}
				}
			} else {
				// Any result that is not a success, whatever its detail, ends the import by
				// throwing.
				throwFileGetFailedException( t_result );
			}

			// 選択ドキュメントが null の場合もしくは、ページの状態を意識してFaxAddressの出力を行う場合は、該当ファイルパスを使用する必要があるので取得
			if ((t_selectedDocItems == null) || i_isPage) {
				// File paths are fetched when no document items came back or when pages are the
				// target. A failure result recorded by the worker raises from the finally block
				// even when no exception was thrown.
				try {
					this.m_logicVM.OutputBarManager.IconHelper.RunGetSelectedFilePathsWorker( t_selectedFileItems, true, i_isPage );
					this.m_logicVM.OutputBarManager.IconHelper.WaitGetSelectedFilePathsWorker( this );
				} catch (CDtOutputBarException t_ex) {
					// Here the code and message are always replaced with the import-failure ones,
					// unlike the launch path, which keeps an existing code.
					t_ex.ErrorCode = CDtOutputBarException.GetErrorCode( t_ex );
					t_ex.ErrorMessageData = CDtOutputBarException.GetErrorMessage( "MG_OTB_0030", t_ex.ErrorCode );
					throw;
				} finally {
					if ((this.m_logicVM.OutputBarManager.IconHelper.SelectedFilePathsGetResult != null) && (this.m_logicVM.OutputBarManager.IconHelper.SelectedFilePathsGetResult.Result == DtResultType.Failure)) {
						throwFileGetFailedException( this.m_logicVM.OutputBarManager.IconHelper.SelectedFilePathsGetResult );
					}
				}
			}

			// データ取り込みヘルパーを作成
			IDtDataImportHelper t_helper = CDtDataImportHelperCreator.Instance.Create();
			CDtImportDataList t_dataList = null;
			string t_fileInfoPath = string.Empty;
			try {
				// 要素が一つだけの場合かつ、ソートダイアログを出さない指定の場合
				bool t_isSortEnabled = (t_selectedFileItems.Count == 1 && t_selectedFileItems[0].ViewItemType == DtFileType.File);

				t_helper.Caption = System.Windows.Application.Current.TryFindResource( "GL_ELROVO_BROWSER_APPNAME" ) as String;

				// The sort is sorting-dialog driven unless the selection is exactly one item of
				// file type, and i_isForceSort forces that path even then. For example, two files
				// or one folder take this branch, while one file without forcing takes the else
				// branch.
				if (!t_isSortEnabled || i_isForceSort) {
					try {
						// The flag stays true only while sorting runs. The finally block resets it
						// even when the dialog is cancelled or throws.
						this.m_logicVM.PrintExecuteStarted = true;

						CDtSortResult t_sortResult = null;

						// GTI呼び出し中の伝票印刷の許可
						t_helper.IsModalWindow = false;
						// Document items from the worker are sorted together with the cache
						// folder; when pages are targeted, the file paths are sorted instead.
						if (( t_selectedDocItems != null ) && !i_isPage) {
							string t_lastChooseFolderPath = String.Empty;
							// 検索結果から選択された場合
							if (i_binderItems[0].IsSearchResult) {
								// For search results, the remembered folder is the parent of the
								// search view's file list. Otherwise it is the current browser's
								// parent folder, and it is left unset while the fax library is
								// active.
								t_lastChooseFolderPath = this.m_logicVM.Agent.Browser.GetRelatedViewModel( DtBrowserType.Search ).Status.FileListData.ParentNode.ViewItem.Address;
								t_helper.SelectedLibraryDirectoryForFile = t_lastChooseFolderPath;
								t_helper.SelectedLibraryDirectoryForFolder = t_lastChooseFolderPath;
								t_sortResult = t_helper.SortImportData( t_selectedDocItems, this.m_logicVM.Agent.OwnerWindow, new CDtBinderImportChecker(), true, t_dtbCacheFolder );
							} else {
								// Lastchooseに保存するパスが、Fax以下になる場合は、Laschooseの保存/取得を行わない。
								if (!this.m_logicVM.Agent.NavigationHelper.IsFaxLibraryActive) {
									t_lastChooseFolderPath = this.m_logicVM.Agent.Browser.Status.FileListData.ParentNode.ViewItem.Address;
									t_helper.SelectedLibraryDirectoryForFile = t_lastChooseFolderPath;
									t_helper.SelectedLibraryDirectoryForFolder = t_lastChooseFolderPath;
								}
								t_sortResult = t_helper.SortImportData( t_selectedDocItems, this.m_logicVM.Agent.OwnerWindow, new CDtBinderImportChecker(), true, t_dtbCacheFolder );
							}
						} else {
							// These are the paths collected by the file-path worker earlier in
							// this method.
							IList<String> t_selectedFilePaths = this.m_logicVM.OutputBarManager.IconHelper.GetSelectedFilePathsFromWorker();
							t_sortResult = t_helper.SortImportData( t_selectedFilePaths, this.m_logicVM.Agent.OwnerWindow, new CDtBinderImportChecker(), true );
						}
						// Cancelling returns without writing a file or starting the editor.
						if (t_sortResult.DialogResult == DtSortDialogResult.OK) {
							t_dataList = t_sortResult.SortDataList;
						} else {
							return;
						}
					} finally {
						this.m_logicVM.PrintExecuteStarted = false;
					}
				} else {
					// Single file without forced sort: the dialog result is checked only when a
					// Msg file is present. That is the only case where true is passed as
					// SortImportData's fourth argument and IsModalWindow is cleared.
					CDtSortResult t_sortResult = null;
					bool t_isMsgSortEnabled = false;

					// 選択アイテムに、Msgファイルがあるかのチェック
					if (( t_selectedDocItems != null ) && !i_isPage) {
						// The loop does not stop at the first match; any Msg item sets the flag.
						foreach (CDtItem t_item in t_selectedDocItems) {
							// Msgファイルがある場合。
							if (CDtBrowserCheckUtility.IsMsg( t_item.FileLeafName )) {
								t_helper.IsModalWindow = false;
								t_isMsgSortEnabled = true;
							}
						}
						// キャッシュファイル取得を行っているので、選択ドキュメントがあれば
						t_sortResult = t_helper.SortImportData( t_selectedDocItems, this.m_logicVM.Agent.OwnerWindow, new CDtBinderImportChecker(), t_isMsgSortEnabled, t_dtbCacheFolder );
					} else {
						// OutputBarの場合は、selectedFilePaths
						IList<String> t_selectedFilePaths = this.m_logicVM.OutputBarManager.IconHelper.GetSelectedFilePathsFromWorker();
						foreach (String t_filePath in t_selectedFilePaths) {
							// Msgファイルがある場合。
							if (CDtBrowserCheckUtility.IsMsg( t_filePath )) {
								t_helper.IsModalWindow = false;
								t_isMsgSortEnabled = true;
							}
						}
						t_sortResult = t_helper.SortImportData( t_selectedFilePaths, this.m_logicVM.Agent.OwnerWindow, new CDtBinderImportChecker(), t_isMsgSortEnabled );
					}

					if (t_isMsgSortEnabled) {
						if (t_sortResult.DialogResult == DtSortDialogResult.OK) {
							t_dataList = t_sortResult.SortDataList;
						} else {
							return;
						}
					} else {
						// Without a Msg file, the sorted list is used without looking at
						// DialogResult.
						t_dataList = t_sortResult.SortDataList;
					}
				}

				// FaxAddressの出力 ---------------------------------------
				// Faxアドレスの文字列を表示
				String t_faxAddressInfoPath = null;

				// replyNumberTable を取得する場合はページが対象となっている場合に限る
				IDictionary<string, string> t_replynumberTable = ( i_isPage )
					? this.m_logicVM.OutputBarManager.IconHelper.GetReplyNumberData( t_selectedFileItems )
					: t_dataList.ReplyNumberTable;

				// Reply numbers come from the selected pages when pages are the target, and from
				// the sorted import data otherwise. A null table skips fax handling. An empty one
				// shows a message and continues. A non-empty one writes a fax-address XML into the
				// output temp folder.
				if (t_replynumberTable != null) {
					if (t_replynumberTable.Count > 0) {
						// Faxアドレスを処理をtryで囲み、失敗した場合でもBinderEditorを起動する様にする。
						try {
							// Output-bar failures here are swallowed, so the editor still starts,
							// just without the fax-address file.
							t_faxAddressInfoPath = CDtOutputBarCommon.CreateFaxAddressXmlFile( t_replynumberTable, CDtOutputBarCommon.GetOutputTempFolderPath() );
						} catch (CDtOutputBarException) {
							// BinderEditorの起動は行いたいので、指定エラー以外は、エラーメッセージは表示しない。
						}
					} else {
						// 返信番号が取得できなかった場合はメッセージを表示する。
						string t_errorCode = CDtOutputBarException.GetErrorCode( "004" );
						CDtMessageData t_errorMessageData = CDtOutputBarException.GetErrorMessage( "MG_OTB_0083", t_errorCode );
						CDtBrowserMessageBoxHelper.ShowMessageBox( this.m_logicVM.Agent.OwnerWindow, t_errorMessageData );
					}
				}
				// The file-info path is assigned here, so failures before this line leave it as
				// the empty string when the cleanup below runs.
				t_fileInfoPath = t_helper.WriteImportDataXml( t_dataList );

				// Binder returns false when the editor process could not be started. The written
				// XML is then removed and the helper cleared.
				if (!CDtOutputBinderEditorManager.Binder( t_fileInfoPath, t_faxAddressInfoPath, this.m_logicVM.EditorProcessManager, this )) {
					// エディタプロセスの起動に失敗した場合（Editorが利用できない）は、不要な情報ファイル削除
					deleteFileInfoFile( t_fileInfoPath, t_helper );
				}
			} catch (CDtDataImportException ex) {
				// Wrapped with the import-failure message and a code derived from the original
				// exception.
				deleteFileInfoFile( t_fileInfoPath, t_helper );
				string t_errorCode = CDtOutputBarException.GetErrorCode( ex );
				throw new CDtOutputBarException( CDtOutputBarException.GetErrorMessage( "MG_OTB_0030", t_errorCode ), ex, t_errorCode );
			} catch (CDtOutputBarException ex) {
				// An existing code is kept; only exceptions without one get a derived code and the
				// import message.
				deleteFileInfoFile( t_fileInfoPath, t_helper );
				if (string.IsNullOrEmpty( ex.ErrorCode )) {
					ex.ErrorCode = CDtOutputBarException.GetErrorCode( ex );
					ex.ErrorMessageData = CDtOutputBarException.GetErrorMessage( "MG_OTB_0030", ex.ErrorCode );
				}
				throw;
			}
		}

		/// <summary>
		/// Failed deletes are ignored when they raise an output-bar exception. The helper, when
		/// given, is cleared in finally even if the delete failed.
		/// </summary>
		private static void deleteFileInfoFile( String i_fileInfoPath, IDtDataImportHelper i_helper ) {
			try {
				CDtOutputBarCommon.DeleteFile( i_fileInfoPath );
			} catch (CDtOutputBarException) {
			} finally {
				if (i_helper != null) {
					i_helper.Clear();
				}
			}
		}

		/// <summary>
		/// True only for exactly one item whose leaf name is non-empty and accepted by IsIwb. For
		/// example, two binder files, or one item with an empty leaf name, give false.
		/// </summary>
		private static bool isOneBinderFile( IList<IDtViewItemInfo> selectedItems ) {
			if (( selectedItems != null ) && ( selectedItems.Count == 1 )) {
				if (( !string.IsNullOrEmpty( selectedItems[ 0 ].FileLeafName ) && CDtBrowserCheckUtility.IsIwb( selectedItems[ 0 ].FileLeafName ) )) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Always throws. An inner CIwException keeps its derived code; the message is the import
		/// message when ErrorMessage is empty, otherwise the result's ErrorMessageData. Results
		/// with only message data pass it through, and anything else gets a fresh code.
		/// </summary>
		private static void throwFileGetFailedException( CDtResultData i_resultData ) {
			if (i_resultData.DetailData is CIwException) {
				CIwException t_innerException = i_resultData.DetailData as CIwException;
				// 内部例外のエラーコードを取得
				string t_errorCode = CDtOutputBarException.GetErrorCode( t_innerException );
				// メッセージデータ取得
				CDtMessageData t_errorMessageData = null;
				if (string.IsNullOrEmpty( i_resultData.ErrorMessage )) {
					t_errorMessageData = CDtOutputBarException.GetErrorMessage( "MG_OTB_0030", t_errorCode );
				} else {
					t_errorMessageData = i_resultData.ErrorMessageData;
				}
				// 内部エラーコードも記録する為に外部エラーコードは使用しない。
				throw new CDtOutputBarException( t_errorMessageData, t_innerException, t_errorCode );
			} else if (i_resultData.ErrorMessageData != null) {
				// 外部からの例外
				throw new CDtOutputBarException( i_resultData.ErrorMessageData );
			} else {
				// 該当しない例外はエラーにする
				string t_errorCode = CDtOutputBarException.GetErrorCode( "005" );
				throw new CDtOutputBarException( CDtOutputBarException.GetErrorMessage( "MG_OTB_0030", t_errorCode ), t_errorCode );
			}
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// プロパティ『CDtOutputBinderEditorIconViewModel.CanExecuteNavigationItem』です。
		/// </summary>
		public override bool CanExecuteNavigationItem {
			// Because this returns false, the icon cannot be executed as a navigation item.
			get {
				// 常にfalseを返し、実行できないようにする。
				return false;
			}
		}

		public override DragDropEffects PageDropEffects {
			get {
				// Page drops report the same effects the base class reports in DropEffects.
				return this.DropEffects;
			}
		}

		/// <summary>
		/// プロパティ『CDtOutputBinderEditorIconViewModel.ToolTipContents』です。
		/// OutputBarBinderEditorの機能のツールチップの表示物を返します。
		/// </summary>
		public override object ToolTipContents {
			get {
				// The tooltip shows the display name, a line break, then the localized
				// description.
				return this.CreateToolTipContents( new object[] {
					this.IconInfo.DisplayName,								// 機能の表示名
					new LineBreak(),										// 改行
					this.m_funcDescription   // 機能の説明
				} );
			}
		}

		/// <summary>
		/// プロパティ『CDtOutputBinderEditorIconViewModel.Description』のオーバライドです。機能の説明を返します。
		/// </summary>
		public override string Description {
			get {
				return this.m_funcDescription;
			}
		}

		public override bool IsDynamicFunc {
			get {
				// Reports this function as not dynamic.
				return false;
			}
		}
		public override bool EnabledRightDrop {
			get {
				// Always allows right-button drops on this icon.
				return true;
			}
		}

		#endregion
	}
}
