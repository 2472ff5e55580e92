/*
 * Imports documents into a desktop document model: a path list or the XML at
 * ImportInformationFilePath is sorted, optionally through a dialog, into groups of import files,
 * and each file is then converted and imported on the model's task scheduler. Password prompts,
 * timeout questions, template conflicts and error lists are shown through the UI dispatcher and
 * owner window given to Initialize, which must run before an import. The instance caches a lazily
 * created import helper, the sorted data list and a process temp folder. Imports release the
 * helper, and Dispose deletes copied files and the temp folder.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Permissions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

using Selnevel.elroVo.CommonUI.FileSortDialog;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Integrate.DocumentImport {
	/// <summary>
	/// ドキュメントインポート処理クラスです。
	/// </summary>
	public class CDtBaseImportProcessor : IDisposable {
		#region 定数・変数定義

		/// <summary>
		/// クラス名
		/// </summary>
		private static string CLASS_NAME = typeof(CDtBaseImportProcessor).Name;

		/// <summary>
		/// パスワード試行回数最大値
		/// </summary>
		private const int PASSWORD_ATTEMPT_MAX = 3;

		/// <summary>
		/// インポート一時フォルダ格納用名称
		/// </summary>
		protected const string INSTANCE_TEMPFOLDER_NAME = "DocumentImport";

		/// <summary>
		/// 一時ファイル用テンポラリフォルダ名
		/// </summary>
		private const string FILE_TEMPFOLDER_NAME = "File";

		/// <summary>
		/// 処理の中止が要求されたかどうかを示すフラグ。
		/// </summary>
		private bool m_isCanceled;
		#endregion

		#region イベント

		/// <summary>
		/// 印刷テンプレートの適用処理後に発生します。
		/// </summary>
		public event EventHandler AppliedTemplate;
		#endregion

		#region アイテム

		#region ImportInformationFilePath プロパティ

		/// <summary>
		/// Importの情報を格納したXMLファイルのパスを取得または設定します。
		/// 派生クラスからアクセスするので、プロパティとして定義しています。
		/// </summary>
		protected string _importInformationFilePath {
			get;
			set;
		}

		/// <summary>
		/// Importの情報を格納したXMLファイルのパスを取得または設定します。
		/// </summary>
		public string ImportInformationFilePath {
			get {
				return this._importInformationFilePath; 
			}
			set {
				// Only a changed path clears the cached list, so the next SortedDataList read
				// parses the new XML. Assigning the same string again keeps the cached list as it
				// is.
				if (!string.Equals(this._importInformationFilePath, value)) {
					this._importInformationFilePath = value;
					this._sortedDataList = null;
				}
			}
		}
		#endregion

		#region IsDeleteImportFiles プロパティ

		/// <summary>
		/// IsDeleteImportFilesのバッキングフィールド
		/// </summary>
		private bool m_isDeleteImportFiles;

		/// <summary>
		/// Disposeコール時にImport用ファイルを削除するかを示す値を取得または設定します。
		/// </summary>
		public bool IsDeleteImportFiles {
			get { return this.m_isDeleteImportFiles; }
			set { this.m_isDeleteImportFiles = value; }
		}
		#endregion

		#region ImportFiles プロパティ

		/// <summary>
		/// Importに使用するファイルパスのリストを取得します。
		/// </summary>
		protected ReadOnlyCollection<string> _importFilePathList {
			get { return this.m_importFilePathList; }
		}
		/// <summary>
		/// Starts as an empty read-only list so Dispose can loop over it even when
		/// SetImportFilePathList was never called.
		/// </summary>
		private ReadOnlyCollection<string> m_importFilePathList = new List<string>().AsReadOnly();
		#endregion

		#region _importHelper プロパティ

		/// <summary>
		/// Importに関する処理を行うヘルパークラスを取得または設定します。
		/// 派生クラスからアクセスするので、プロパティとして定義しています。
		/// </summary>
		protected IDtDataImportHelper _importHelper {
			get;
			set;
		}
		#endregion

		#region Helper プロパティ
		/// <summary>
		/// Importに関する処理を行うヘルパークラスを取得します。
		/// </summary>
		public IDtDataImportHelper Helper {
			get {
				// Creating the helper on first access lets callers such as
				// convertImportXmlToSortedList use it before any sort. After DisposeHelper has
				// dropped it, the next read builds a fresh one.
				this.initializeHelper();
				return this._importHelper;
			}
		}
		#endregion

		#region _desktopDocumentModel プロパティ

		/// <summary>
		/// DesktopDocumentModelを取得または設定します。
		/// </summary>
		protected Selnevel.elroVo.DocumentModel.DesktopDocumentModel.CDtDesktopDocumentModel _desktopDocumentModel {
			get;
			set;
		}
		#endregion

		#region _uiDispatcher プロパティ

		/// <summary>
		/// UIスレッドのDispatcherを取得または設定します。
		/// </summary>
		protected Dispatcher _uiDispatcher {
			get;
			set;
		}
		#endregion

		#region _ownerWindow プロパティ

		/// <summary>
		/// Import行う画面のWindowを取得または設定します。
		/// </summary>
		protected Window _ownerWindow {
			get;
			set;
		}
		#endregion

		#region SortedDataList プロパティ

		/// <summary>
		/// ImportするファイルをソートしたImportDataListを取得します。
		/// ImportInformationFilePathプロパティから関連情報を取得して
		/// ImportDataListを生成しています。
		/// ImportInformationFilePathプロパティが設定されていない場合、
		/// 空のImportDataListを返却します。
		/// </summary>
		public CDtImportDataList SortedDataList {
			get {
				// The first read parses the XML at ImportInformationFilePath through the helper;
				// an empty or null path yields null there.
				if (this._sortedDataList == null) {
					this._sortedDataList = this.convertImportXmlToSortedList(this.ImportInformationFilePath);
				}
				// Falls back to an empty list so callers never receive null. The empty list is
				// cached as well, so it stays until the path setter clears it.
				if (this._sortedDataList == null) {
					this._sortedDataList = new CDtImportDataList();
				}
				return this._sortedDataList;
			}
		}
		#endregion

		#region _sortedDataList プロパティ
		/// <summary>
		/// Importするファイルのソート情報のXMLデータから生成したImportDataListを取得または設定します。
		/// 派生クラスからアクセスするので、プロパティとして定義しています。
		/// </summary>
		protected CDtImportDataList _sortedDataList {
			get;
			set;
		}
		#endregion

		#region ProcessTemporaryFolder プロパティ

		/// <summary>
		/// インポート処理のテンポラリフォルダを取得します。
		/// </summary>
		public string ProcessTemporaryFolder {
			get {
				// The folder is made on first read and remembered. deleteAllTemporaryFolder
				// deletes it and resets this field, so a later read creates a new folder.
				if (this.m_processTemporaryFolder == null) {
					this.m_processTemporaryFolder = createProcessTemporaryFolder();
				}
				return this.m_processTemporaryFolder;
			}
		}
		/// <summary>
		/// 生成したインポート処理のテンポラリフォルダ。
		/// </summary>
		private string m_processTemporaryFolder;
		#endregion

		#region LaunchType プロパティ

		/// <summary>
		/// 起動タイプを取得または設定します。
		/// </summary>
		public Selnevel.elroVo.Editor.Integrate.Common.DtLaunchType LaunchType {
			// Read during import: only DtLaunchType.Output makes the model import files for
			// printing.
			get;
			set;
		}
		#endregion

		#endregion

		#region メソッドの実装

		#region コンストラクタ

		/// <summary>
		/// 引数なしコンストラクタです。
		/// </summary>
		public CDtBaseImportProcessor() {
		}

		/// <summary>
		/// CDtDesktopDocumentModel・UI DispatcherとWindowを指定してインスタンスを初期化します。
		/// </summary>
		/// <param name="i_desktopDocumentModel">デスクトップドキュメントモデル</param>
		/// <param name="i_uiDispatcher">UI Dispatcher</param>
		/// <param name="i_ownerWindow">Importを行うスレッドに属しているWindow</param>
		public CDtBaseImportProcessor(Selnevel.elroVo.DocumentModel.DesktopDocumentModel.CDtDesktopDocumentModel i_desktopDocumentModel, Dispatcher i_uiDispatcher, Window i_ownerWindow) {
			// Delegates to Initialize so the same null checks apply; any null argument makes
			// construction throw ArgumentNullException.
			this.Initialize(i_desktopDocumentModel, i_uiDispatcher, i_ownerWindow);
		}

		#endregion

		#region Dispose を実装

		/// <summary>
		/// CDtBaseImportProcessorによって使用されるすべてのリソース解放を行います。
		/// </summary>
		public void Dispose() {
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// オブジェクトが保有するマネージド リソースおよびアンマネージ リソースを解放します。
		/// </summary>
		/// <param name="i_disposeManaged">マネージドリソースの解放要求の場合、true。それ以外はfalse。</param>
		private void Dispose(bool i_disposeManaged) {
			// The m_disposed flag makes a second Dispose call do nothing.
			if (!this.m_disposed) {
				if (i_disposeManaged) {
					// The individual import files are deleted only when IsDeleteImportFiles is
					// set, while the process temp folder below is removed either way.
					if (this.IsDeleteImportFiles) {
						// 本クラス内で生成したテンポラリフォルダにコピーした
						// ファイルを削除する。
						// ファイル削除に失敗したら、そのまま残しておいて何もしない。
						for (int index = 0; index < this._importFilePathList.Count; index++) {
							Selnevel.elroVo.DocumentModel.Common.CDtTemporaryFolderCreater.DeleteFile(
								this._importFilePathList[index]);
						}
						// Reading SortedDataList here can itself parse the XML and create a helper
						// if nothing read it before. Reset rewinds the list before it is walked,
						// and only leaf entries are deleted, since entries with children stand for
						// chapters rather than files.
						if (this.SortedDataList != null) {
							this.SortedDataList.Reset();
							foreach (CDtImportData data in this.SortedDataList) {
								if (!data.HasChildren) {
									Selnevel.elroVo.DocumentModel.Common.CDtTemporaryFolderCreater.DeleteFile(data.Value);
								}
							}
						}
					}
					// deleteAllTemporaryFolder logs and rethrows any exception, so a failure here
					// leaves Dispose before m_disposed is set.
					this.deleteAllTemporaryFolder();
				}
			}
			this.m_disposed = true;
		}

		/// <summary>
		/// Disposeが呼ばれたかどうかをチェックするフラグ。
		/// </summary>
		private bool m_disposed;
		#endregion

		/// <summary>
		/// インポートファイル名リストを設定します。
		/// Importに使用するImportDataListが、
		/// ImportInformationFilePathプロパティから取得できない場合用のメソッドです。
		/// </summary>
		/// <param name="i_list">インポートファイル名リスト</param>
		public void SetImportFilePathList(IList<string> i_list) {
			// Wraps the caller's list without copying it, so later changes to i_list show through.
			// These paths are used here only for the deletions in Dispose.
			this.m_importFilePathList = new ReadOnlyCollection<string>(i_list);
		}

		/// <summary>
		/// 引数が指定されているフィールドを初期化します。
		/// </summary>
		/// <param name="i_desktopDocumentModel">デスクトップドキュメントモデル</param>
		/// <param name="i_ownerWindow">Importを行うスレッドに属しているWindow</param>
		public void Initialize(Selnevel.elroVo.DocumentModel.DesktopDocumentModel.CDtDesktopDocumentModel i_desktopDocumentModel, Window i_ownerWindow) {
			// Checked here before i_ownerWindow.Dispatcher is read, which would otherwise fail
			// with NullReferenceException instead of naming the argument.
			if (i_ownerWindow == null) {
				throw new ArgumentNullException("i_ownerWindow");
			}
			// Uses the window's own Dispatcher as the UI dispatcher, so dialogs are shown on the
			// thread that owns the window.
			this.Initialize(i_desktopDocumentModel, i_ownerWindow.Dispatcher, i_ownerWindow);
		}

		/// <summary>
		/// 引数が指定されているフィールドを初期化します。
		/// </summary>
		/// <param name="i_desktopDocumentModel">デスクトップドキュメントモデル</param>
		/// <param name="i_uiDispatcher">UI Dispatcher</param>
		/// <param name="i_ownerWindow">Importを行うスレッドに属しているWindow</param>
		public void Initialize(Selnevel.elroVo.DocumentModel.DesktopDocumentModel.CDtDesktopDocumentModel i_desktopDocumentModel, Dispatcher i_uiDispatcher, Window i_ownerWindow) {
			// All three references are required. Checking them all before assigning leaves the
			// previous fields untouched when one is null.
			if (i_desktopDocumentModel == null) {
				throw new ArgumentNullException("i_desktopDocumentModel");
			} else if (i_uiDispatcher == null) {
				throw new ArgumentNullException("i_uiDispatcher");
			} else if (i_ownerWindow == null) {
				throw new ArgumentNullException("i_ownerWindow");
			}
			this._desktopDocumentModel = i_desktopDocumentModel;
			this._uiDispatcher = i_uiDispatcher;
			this._ownerWindow = i_ownerWindow;
		}

		/// <summary>
		/// インポートするファイルをソートしたImportDataListを元にインポートを行います。
		/// サイレント同期モード用インポートを行います。
		/// </summary>
		/// <param name="i_templateName">適用する印刷テンプレート名</param>
		/// <param name="i_forciblyApplyTemplate">印刷テンプレートを強制適用するか</param>
		/// <param name="i_defaultImportImageSize">デフォルトのインポートする画像の最大サイズ</param>
		/// <param name="i_authorName">登録者</param>
		/// <param name="i_isSilentMode">サイレントモードか</param>
		/// <returns>インポート結果。</returns>
		[SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
		public CDtImportBySilentSyncResult ImportFromImportInformationFileBySilentSync(string i_templateName, bool i_forciblyApplyTemplate, System.Drawing.Size i_defaultImportImageSize, string i_authorName, bool i_isSilentMode) {
			String methodName = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
			CDtImportBySilentSyncResult returnResult = null;
			try {
				CDtDefines.Logger.LogFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_templateName, i_forciblyApplyTemplate, i_defaultImportImageSize, i_authorName, i_isSilentMode);
				// The result object is created before any work so the end log can show it. With no
				// groups it is returned with its default values.
				returnResult = new CDtImportBySilentSyncResult();

				// 事前にインポートファイルのソート情報を変換する。
				IList<CDtImportFileList> groupList = null;
				// Uses the cached SortedDataList from ImportInformationFilePath with
				// DtIsImportOriginalFile.Default, so no sort dialog is shown. An unset path gives
				// an empty list and so no groups.
				groupList = ConvertImportDataList(this.SortedDataList, DtIsImportOriginalFile.Default);
				if (groupList != null && 0 < groupList.Count) {
					IntPtr ownerHwnd = IntPtr.Zero;
					// The top window handle is read on the UI thread, because the owner window
					// belongs to it. Invoke blocks until the lambda has set ownerHwnd.
					this._uiDispatcher.Invoke(
						(Action)(() => {
							ownerHwnd = Selnevel.elroVo.CommonUI.Controls.CDtCommonUIControlsUtility.GetTopWindowHandle(this._ownerWindow);
							}
						)
					);
					// Runs the full template-aware import with importToTop and changeToStamp false
					// and passes the caller's silent flag through. The base version releases the
					// helper when it finishes.
					Selnevel.elroVo.DocumentModel.Common.Import.CDtImportResult importResult = this.importWithTemplateOverride(groupList, false, false,
																			i_templateName, i_forciblyApplyTemplate,
																			ownerHwnd, this._ownerWindow.Dispatcher,
																			i_defaultImportImageSize,
																			i_authorName,
																			this.ProcessTemporaryFolder,
																			i_isSilentMode);
					returnResult.ImportResultInfo = importResult.ImportResultInfo;
					CDtImportFileList group = groupList[0];
					// The job name is the Name of the first file of the first group, which
					// ConvertImportDataList sets to that group's chapter name.
					returnResult.JobName = group[0].Name;
					// FirstErrorResult is the Result of the first fail-list entry that is not
					// Success, or None when the fail list is empty or holds only Success entries.
					Selnevel.elroVo.DocumentModel.Common.Import.CDtImportFile firstFailedFile = importResult.ImportFailList.FirstOrDefault(a => a.Result != Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.Success);
					returnResult.FirstErrorResult = (firstFailedFile != null ? firstFailedFile.Result : Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.None);
				}
				else {
					// With nothing to import, the helper is released here because no import path
					// runs to release it.
					this.DisposeHelper();
				}
			}
			catch (Exception ex) {
				CDtDefines.Logger.LogErrorException(ex);
				// The helper is released on failure before the exception is rethrown to the
				// caller.
				this.DisposeHelper();
				throw;
			}
			finally {
				CDtDefines.Logger.LogFunctionEnd(methodName, "Return = {0}", returnResult);
			}
			return returnResult;
		}

		/// <summary>
		/// インポートファイルを、サイレント同期モード用にインポートします。
		/// </summary>
		/// <param name="i_fileList">インポートするファイルのリスト</param>
		/// <param name="i_importToTop">インポートするページ・チャプターを先頭にするかどうか。</param>
		/// <param name="i_isCheckDocument">インポートファイルに対して不正チェックを行うかどうか。</param>
		/// <param name="i_isImportOriginalFile">元ファイルをインポートする場合、true。それ以外は、false。</param>
		/// <param name="i_defaultImportImageSize">デフォルトのインポートする画像の最大サイズ</param>
		/// <param name="i_authorName">登録者</param>
		/// <param name="i_tempFolder">一時ファイル用テンポラリフォルダ</param>
		/// <returns>インポート結果。</returns>
		public CDtImportBySilentSyncResult ImportBySilentSync(IList<string> i_fileList, bool i_importToTop, bool i_isCheckDocument, bool i_isImportOriginalFile, System.Drawing.Size i_defaultImportImageSize, string i_authorName, string i_tempFolder) {
			String methodName = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
			CDtImportBySilentSyncResult returnResult = null;
			try {
				CDtDefines.Logger.LogFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}", i_fileList, i_importToTop, i_isCheckDocument, i_isImportOriginalFile, i_defaultImportImageSize, i_authorName, i_tempFolder);
				returnResult = new CDtImportBySilentSyncResult();
				// Sorts the given paths without a dialog. When nothing can be sorted,
				// SortImportFiles still shows its MG_ITE_0094 message over the owner window.
				IList<CDtImportFileList> groupList = this.SortImportFiles(i_fileList, false, i_isImportOriginalFile);
				if (groupList != null && 0 < groupList.Count) {
					// Goes through the virtual importOverride, whose base version calls
					// importWithTemplateOverride without a template and with silent mode off, so
					// password and error dialogs can still appear.
					Selnevel.elroVo.DocumentModel.Common.Import.CDtImportResult importResult = this.importOverride(groupList, i_importToTop, i_isCheckDocument, i_defaultImportImageSize, i_authorName, i_tempFolder);
					returnResult.ImportResultInfo = importResult.ImportResultInfo;
					CDtImportFileList group = groupList[0];
					returnResult.JobName = group[0].Name;
					Selnevel.elroVo.DocumentModel.Common.Import.CDtImportFile firstFailedFile = importResult.ImportFailList.FirstOrDefault(a => a.Result != Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.Success);
					returnResult.FirstErrorResult = (firstFailedFile != null ? firstFailedFile.Result : Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.None);
				}
			}
			catch (Exception ex) {
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally {
				// Unlike the XML-based variant, this one releases the helper in finally, whether
				// the import ran, found nothing or threw.
				this.DisposeHelper();
				CDtDefines.Logger.LogFunctionEnd(methodName, "Return = {0}", returnResult);
			}
			return returnResult;
		}

		#region Get OneFileName メソッド

		/// <summary>
		/// インポートの情報を格納したXMLファイルから取得したインポート対象のファイルの内、
		/// 拡張子が.iwdのファイルを１ファイルのみ返します。
		/// </summary>
		/// <returns>.iwdファイル名</returns>
		public string GetOneIwdFileName() {
			// Both wrappers share getOneFileName, which needs ImportInformationFilePath set and
			// returns null unless the XML lists exactly one file and that file has the given
			// extension.
			return this.getOneFileName(".iwd");
		}

		/// <summary>
		/// インポートの情報を格納したXMLファイルから取得したインポート対象のファイルの内、
		/// 拡張子が.iwbのファイルを１ファイルのみ返します。
		/// </summary>
		/// <returns>.iwbファイル名</returns>
		public string GetOneIwbFileName() {
			return this.getOneFileName(".iwb");
		}

		#endregion

		/// <summary>
		/// 指定されたファイルパスリストからImportFileListを生成します。
		/// i_isShowSortDialogにtrueが指定されている場合、ソートダイアログを表示します。
		/// </summary>
		/// <param name="i_importData">ImportInformationFilePathから生成したImportDataListか、
		/// { zip | iwd | iwb | FolderPath | FilePath }が入ったList&lt;string&gt;</param>
		/// <param name="i_isShowSortDialog">ソートダイアログを表示するかを示す値</param>
		/// <param name="i_isImportOriginalFile">元ファイルをインポートする場合はtrue,それ以外はfalse</param>
		/// <returns>CDtImportFileListのリスト</returns>
		/// <exception cref="ArgumentNullException">
		/// i_importDataがnull
		/// </exception>
		/// <exception cref="InvalidOperationException">
		/// i_importDataがImportDataListでもList&lt;string&gt;でもない場合
		/// </exception>
		public IList<CDtImportFileList> SortImportFiles(object i_importData, bool i_isShowSortDialog, bool i_isImportOriginalFile) {
			String methodName = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
			// Starts empty so the returned list is never null; it stays empty unless the sort ends
			// with OK or NotShow.
			IList<CDtImportFileList> returnList = new List<CDtImportFileList>();
			try {
				CDtDefines.Logger.LogFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1}", i_importData, i_isShowSortDialog);
				Window ownerWindow = this._ownerWindow;
				if (i_importData == null) {
					// nullの場合は例外
					throw new ArgumentNullException("i_importData");
				}
				Type importDataType = i_importData.GetType();
				// Only an argument whose runtime type is exactly CDtDataImportHelperBase is
				// adopted as the helper. An object of a derived type fails this test and is
				// handled like any other object.
				if (importDataType == typeof(CDtDataImportHelperBase)) {
					this._importHelper = i_importData as IDtDataImportHelper;
				}
				// Makes sure a helper exists, creating a default one when neither an adopted nor
				// an earlier helper is present.
				this.initializeHelper();

				DtIsImportOriginalFile originalImport = DtIsImportOriginalFile.Default;
				if (i_isImportOriginalFile) {
					originalImport = DtIsImportOriginalFile.Yes;
				}
				// Before the dialog is shown, the helper's remembered selection folders are
				// cleared so browsing starts fresh, and the owner window is brought to the front.
				if (i_isShowSortDialog) {
					this._importHelper.SelectedDirectoryForFile = string.Empty;
					this._importHelper.SelectedDirectoryForFolder = string.Empty;
					this._importHelper.SelectedLibraryDirectoryForFile = string.Empty;
					this._importHelper.SelectedLibraryDirectoryForFolder = string.Empty;
					this._importHelper.IsEditorProcessUsesing = true;
					if (ownerWindow != null) {
						Selnevel.elroVo.CommonUI.Controls.CDtCommonUIControlsUtility.SetForeground(this._ownerWindow);
					}
				}
				CDtSortResult result = null;
				// A string list is sorted directly, and an adopted helper sorts the data it
				// already holds. Any other argument type raises InvalidOperationException.
				IList<string> fileList = i_importData as IList<string>;
				if (fileList != null) {
					result = this._importHelper.SortImportData(fileList, ownerWindow, new CDtBinderImportChecker(),
															   i_isShowSortDialog);
				}
				else if (importDataType == typeof(CDtDataImportHelperBase)) {
					result = this._importHelper.SortImportData(ownerWindow, new CDtBinderImportChecker(),
					                                                i_isShowSortDialog);
				}
				else {
					throw new InvalidOperationException(" 不正なインポートファイル情報が設定されています ");
				}
				// Only OK or NotShow results are converted into file groups; any other dialog
				// outcome leaves returnList empty.
				if (result != null && (result.DialogResult == DtSortDialogResult.OK ||
				    result.DialogResult == DtSortDialogResult.NotShow)) {
					returnList = CDtBaseImportProcessor.ConvertImportDataList(result.SortDataList, originalImport);
				}
				// By operator precedence this reads: no result at all, or a result other than
				// FileNotExists with nothing to import. In those cases MG_ITE_0094 is shown, while
				// a FileNotExists result shows nothing here.
				if (result == null ||
					result.DialogResult !=
				    DtSortDialogResult.FileNotExists && returnList.Count == 0) {
					if (ownerWindow != null) {
						Selnevel.elroVo.CommonUI.Controls.CDtCommonUIControlsUtility.SetForeground(this._ownerWindow);
					}
					Selnevel.elroVo.Editor.Integrate.CommonUI.Internal.CDtCommonMessageBox.ShowMessageBox(ownerWindow, "MG_ITE_0094", string.Empty);
				}
			}
			catch (Exception ex) {
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally {
				CDtDefines.Logger.LogFunctionEnd(methodName, "Return = {0}", returnList);
			}
			return returnList;
		}

		#region CheckShowFileSortDialog メソッド

		/// <summary>
		/// 指定されたファイルパスリストに対してソートダイアログを表示するか判定します。
		/// </summary>
		/// <param name="i_pathList">ファイルパスのリスト</param>
		/// <returns>ソートダイアログを表示するかどうかを表す値</returns>
		public bool CheckShowFileSortDialog(IList<string> i_pathList) {
			string methodName = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
			try {
				CDtDefines.Logger.LogFunctionStart(methodName);
				// The helper decides whether the path list calls for the sort dialog. It is
				// created first if DisposeHelper cleared it.
				this.initializeHelper();
				return this._importHelper.CheckShowFileSortDialog(i_pathList);
			}
			catch (Exception ex) {
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally {
				CDtDefines.Logger.LogFunctionEnd(methodName);
			}
		}

		#endregion

		#region GetImportImageMaxSize メソッド

		/// <summary>
		/// DesktopDocumentModelから取得するインポートする画像の最大サイズの、操作用スレッドラッパー実装
		/// </summary>
		/// <param name="i_defaultImportImageSize">デフォルトのインポートする画像の最大サイズ</param>
		/// <returns>インポートする画像の最大サイズ</returns>
		public System.Drawing.Size GetImportImageMaxSize(System.Drawing.Size i_defaultImportImageSize) {
			string methodName = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
			System.Drawing.Size returnSize = System.Drawing.Size.Empty;
			try {
				CDtDefines.Logger.LogFunctionStart(methodName);
				// Starts from the caller's default, which the model may replace. The lambda runs
				// on the model's task scheduler and writes into the captured local that is
				// returned after RunNew.
				returnSize = i_defaultImportImageSize;
				Action action = () =>
				{
					returnSize = this._desktopDocumentModel.GetImportImageSize(returnSize);
				};
				Selnevel.elroVo.DocumentModel.Common.Tasks.CDtModelTaskFactory.RunNew(this._desktopDocumentModel.TaskScheduler, action);
			}
			catch (Exception ex) {
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally {
				CDtDefines.Logger.LogFunctionEnd(methodName);
			}
			return returnSize;
		}
		#endregion

		/// <summary>
		/// インポートファイルリストのファイルパスから取得したファイルを含むIImportFileを返却します。
		/// </summary>
		/// <param name="i_file">インポートファイルリストのファイルパス</param>
		/// <param name="i_isStartGroup">グループ化する場合にtrueを指定</param>
		/// <returns>取得したファイルを含むインポートファイルリスト</returns>
		public CDtImportFileListFromLocationPath GetImportFileListFromLocationPath(Selnevel.elroVo.DocumentModel.Common.Import.CDtImportFile i_file, bool i_isStartGroup) {
			String methodName = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
			CDtImportFileListFromLocationPath returnValue = null;
			try {
				CDtDefines.Logger.LogFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1}", i_file, i_isStartGroup);
				// A null file is rejected before any work. That ArgumentNullException goes through
				// the general handler below and is rethrown.
				if (i_file == null) {
					throw new ArgumentNullException("i_file");
				}
				returnValue = new CDtImportFileListFromLocationPath();
				Selnevel.elroVo.DocumentModel.Common.Import.CDtImportFileList importFileList = new Selnevel.elroVo.DocumentModel.Common.Import.CDtImportFileList();
				// Without a helper the file is passed on unchanged as a one-entry list.
				if (this._importHelper != null) {
					//フォルダやzipなら、ここで、子ファイル群が取れる
					IList<string> filePathList = this._importHelper.PrepareImportFiles(i_file.FilePath);
					// isGroupStart here marks only the first path of this expansion. That first
					// path is written back into i_file itself, so the caller's object is changed
					// and reused as the head of the list.
					bool isGroupStart = false;
					foreach (string filePath in filePathList) {
						if (!isGroupStart) {
							//最初の引数そのものは常にstart
							Selnevel.elroVo.DocumentModel.Common.Import.CDtImportFile sponsorFile = i_file;
							sponsorFile.FilePath = filePath;
							// The head is marked attached unless the caller passed i_isStartGroup
							// true. Import passes true until a file of the current group has
							// imported successfully.
							sponsorFile.IsAttachedFile = !i_isStartGroup;
							importFileList.Add(sponsorFile);
							isGroupStart = true;
						}
						else {
							//子ファイルはattachedにしてしまう。
							Selnevel.elroVo.DocumentModel.Common.Import.CDtImportFile attachedVersion = new Selnevel.elroVo.DocumentModel.Common.Import.CDtImportFile(filePath, DtIsImportOriginalFile.Default, i_file.Name);
							attachedVersion.IsAttachedFile = true;
							// Each expanded child is checked on its own. NotExist and NotSupported
							// become error results that Import routes straight into the fail list,
							// and any other check result leaves None so the child is imported.
							DtImportCheckResult localFileCheckResult =
								new CDtBinderImportChecker().CheckFile(filePath);
							if (localFileCheckResult == DtImportCheckResult.NotExist) {
								attachedVersion.Result = Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.ERROR_FILE_NOT_FOUND;
							}
							else if (localFileCheckResult == DtImportCheckResult.NotSupported) {
								attachedVersion.Result = Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.ERROR_INVALID_SOURCE_FILE_ID;
							}
							else {
								attachedVersion.Result = Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.None;
							}
							importFileList.Add(attachedVersion);
						}
					}
				}
				else {
					//そのまま。
					importFileList.Add(i_file);
				}
				// Reached only if the expansion did not throw.
				returnValue.Result = DtGetImportFileListFromLocationPathResult.Success;
				returnValue.SetImportFileList(importFileList);
			}
			catch (CDtDataImportException ex) {
				CDtDefines.Logger.LogErrorException(ex);
				//起きた例外を変換させる。
				if (i_file != null) {
					// A helper error becomes a result instead of propagating. NeedPasswordFile
					// maps to Cancel and every other code maps to NotFound, and the matching error
					// is also stamped on i_file. The file list is not set on this path.
					DtDataImportError code = ex.ErrorCode;
					if (code == DtDataImportError.NeedPasswordFile) {
						i_file.Result = Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.NeedPasswordFile;
						returnValue.Result = DtGetImportFileListFromLocationPathResult.Cancel;
					}
					else {
						i_file.Result = Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.ERROR_NOT_FOUND_SOURCE_FILE;
						returnValue.Result = DtGetImportFileListFromLocationPathResult.NotFound;
					}
				}
			}
			catch (Exception ex) {
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally {
				CDtDefines.Logger.LogFunctionEnd(methodName, "Return = {0}", returnValue);
			}
			return returnValue;
		}

		/// <summary>
		/// 指定されたソート情報を
		/// CDtImportFileListのリストに変換します。
		/// </summary>
		/// <param name="i_sortedDataList">ダイアログでソートした場合の
		/// ソート情報のインポートリスト</param>
		/// <param name="i_isImportOriginalFile">元ファイルをインポートする場合、OriginalFile、それ以外は、NotOriginalFile</param>
		/// <returns>CDtImportFileListのリスト</returns>
		public static IList<CDtImportFileList> ConvertImportDataList(CDtImportDataList i_sortedDataList, Selnevel.elroVo.DocumentModel.Common.Import.DtIsImportOriginalFile i_isImportOriginalFile) {
			String methodName = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
			IList<CDtImportFileList> returnList = new List<CDtImportFileList>();
			try {
				CDtDefines.Logger.LogFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1}", i_sortedDataList, i_isImportOriginalFile);
				if (i_sortedDataList == null) {
					throw new ArgumentNullException("i_sortedDataList");
				}
				// The sorted list is flat: an entry with children opens a chapter, and the leaf
				// entries after it fill that chapter's slots in order.
				String chapterName = String.Empty;
				CDtImportFileList fileGroup = null;
				int importFileCount = 0;
				int groupCount = 0;
				// Reset rewinds the list so enumeration starts at the first entry even if it was
				// walked before, for example by Dispose or getOneFileName.
				i_sortedDataList.Reset();
				foreach (CDtImportData importData in i_sortedDataList) {
					if (importData.HasChildren) {
						// フォルダで追加または分割
						// ChapterName（フォルダ名）取得と格納用CDtImportFileList生成
						groupCount = importData.Children.Count;
						// An empty folder value falls back to the GL_ITE_0001_0006 resource text
						// as the chapter name.
						chapterName = !string.IsNullOrEmpty(importData.Value) ? importData.Value : Application.Current.FindResource("GL_ITE_0001_0006") as string;
						fileGroup = new CDtImportFileList();

						for (int i = 0; i < groupCount; i++) {
							fileGroup.Add(new Selnevel.elroVo.DocumentModel.Common.Import.CDtImportFile());
						}
						importFileCount = 0;
					}
					else {
						// NoLinkFile leaves are skipped without using a slot. A group is appended
						// only when the count of filled slots equals Children.Count. For a folder
						// with 3 children, the third counted leaf appends the group, but if one
						// child is NoLinkFile only 2 slots fill and that group is not appended.
						if (importData.CheckResult != DtImportCheckResult.NoLinkFile) {
							Selnevel.elroVo.DocumentModel.Common.Import.CDtImportFile targetFile = fileGroup[importFileCount];
							targetFile.FilePath = importData.Value;
							targetFile.IsImportOriginalFile = i_isImportOriginalFile;
							targetFile.Name = chapterName;
							// Failed checks are recorded as error results now, so Import moves
							// these files to the fail list without converting them. None marks a
							// file that is still to be imported.
							if (importData.CheckResult == DtImportCheckResult.NotExist) {
								targetFile.Result = Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.ERROR_FILE_NOT_FOUND;
							}
							else if (importData.CheckResult == DtImportCheckResult.NotSupported) {
								targetFile.Result = Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.ERROR_INVALID_SOURCE_FILE_ID;
							}
							else {
								targetFile.Result = Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.None;
							}
							importFileCount++;
							if (importFileCount == groupCount) {
								returnList.Add(fileGroup);
							}
						}
					}
				}
			}
			catch (Exception ex) {
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally {
				CDtDefines.Logger.LogFunctionEnd(methodName, "Return = {0}", returnList);
			}
			return returnList;
		}

		/// <summary>
		/// インポート処理の途中でCDtDesktopDocumentModelからのコールバックを受信する際のメソッドです。
		/// </summary>
		/// <param name="io_args">処理結果・再試行に関する情報</param>
		public virtual void ImportProcessNotify(CDtImportProcessNotifyArgs io_args) {
			if (io_args == null) {
				throw new ArgumentNullException("io_args");
			}
			// Only the two password results are handled. For any other result the args are left as
			// Import set them, with Retry false.
			switch (io_args.ImportFile.Result) {
			case Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.ERROR_OPENED_BYPASSWARDORDERPINTING:
			case Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.WrongPassword:
				//パスワード要求はUIで行ってください。
				CDtNeedPasswordEventArgs args = new CDtNeedPasswordEventArgs();
				args.FilePath = io_args.ImportFile.FilePath;
				args.Password = io_args.ImportFile.Password;
				args.PasswordAttempt = io_args.PasswordAttempt;
				
				// Asks the user on the UI thread through NeedPasswordCallback, passing the current
				// attempt so the callback can show the limit notice or a wrong-password notice.
				this.NeedPasswordCallback(null, args);
				
				// The entered password is copied back onto the import file, and Import then copies
				// it to the file it retries with.
				io_args.ImportFile.Password = args.Password;
				// Try asks Import to run the conversion again. Cancel and Fail both stop retrying,
				// and Import then labels the file PasswordCancel or PasswordLimitOver from its
				// attempt count.
				switch (args.Status) {
				case DtInputPasswordStatus.Try:
					io_args.Retry = true;
					io_args.IsSuccess = false;
					break;

				case DtInputPasswordStatus.Cancel:
					io_args.Retry = false;
					io_args.IsSuccess = false;
					break;
				
				case DtInputPasswordStatus.Fail:
					//パスワードの伝達または入力に失敗したので、インポートはできない
					io_args.Retry = false;
					io_args.IsSuccess = false;
					break;
				}
				break;
			}
		}

		/// <summary>
		/// パスワード入力を要求するコールバックメソッドです。
		/// </summary>
		/// <param name="i_sender">送信者</param>
		/// <param name="io_args">入出力するイベント引数</param>
		/// <exception cref="Exception">例外を送出する場合があります。呼び出し側でcatch漏れのないようにしてください。</exception>
		public void NeedPasswordCallback(System.Object i_sender, CDtNeedPasswordEventArgs io_args) {
			// Exceptions thrown inside the dispatcher call are caught there and rethrown on the
			// calling thread after Invoke returns, so the import thread sees them.
			var invokeException = default(Exception);
			this._uiDispatcher.Invoke((Action)(() => {
				try {
					var window = this._ownerWindow;
					int attempt = io_args.PasswordAttempt;
					// Attempts count from 0. With PASSWORD_ATTEMPT_MAX at 3, attempts 0, 1 and 2
					// show the dialog, and the call with attempt 3 shows MG_ITE_0095 and reports
					// Fail without a dialog.
					if (attempt == PASSWORD_ATTEMPT_MAX) {
						Selnevel.elroVo.Editor.Integrate.CommonUI.Internal.CDtCommonMessageBox.ShowMessageBox(window, "MG_ITE_0095", Selnevel.elroVo.Editor.Integrate.CommonUI.Internal.CDtCommonMessageBox.FormatWarningCode("IDI", 1));
						io_args.Status = DtInputPasswordStatus.Fail;
						return;
					}
					Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog.CDtInputPasswordDialog dialog = new Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog.CDtInputPasswordDialog();
					// From the second attempt on, the MG_ITE_0096 notice is shown before the
					// dialog opens again.
					if (attempt != 0) {
						Selnevel.elroVo.Editor.Integrate.CommonUI.Internal.CDtCommonMessageBox.ShowMessageBox(window, "MG_ITE_0096", Selnevel.elroVo.Editor.Integrate.CommonUI.Internal.CDtCommonMessageBox.FormatWarningCode("IDI", 1));
					}
					// The dialog's file text is the GL_ITE_1005_0003 format string filled with the
					// file's name without its folder.
					dialog.FileName = string.Format(System.Globalization.CultureInfo.CurrentCulture, Application.Current.FindResource("GL_ITE_1005_0003") as String, Path.GetFileName(io_args.FilePath));
					dialog.Owner = window;
					Selnevel.elroVo.CommonUI.Controls.CDtCommonUIControlsUtility.SetForeground(this._ownerWindow);
					bool? result = dialog.ShowDialog();
					// ShowDialog returns a nullable bool. Only true counts as confirmation, while
					// false or null is treated as a cancel and shows the MG_ITE_0097 notice.
					if (result == true) {
						io_args.Password = dialog.Password;
						io_args.Status = DtInputPasswordStatus.Try;
					}
					else {
						Selnevel.elroVo.Editor.Integrate.CommonUI.Internal.CDtCommonMessageBox.ShowMessageBox(window, "MG_ITE_0097", Selnevel.elroVo.Editor.Integrate.CommonUI.Internal.CDtCommonMessageBox.FormatWarningCode("IDI", 1));
						io_args.Status = DtInputPasswordStatus.Cancel;
					}
				} catch (Exception ex) {
					invokeException = ex;
				}
			}
			));
			if (invokeException != null) {
				throw invokeException;
			}
		}

		/// <summary>
		/// インポートシーケンスでタイムアウトした場合に呼ばれるコールバックメソッドです。
		/// </summary>
		/// <param name="io_eventArgs">入出力するイベント引数</param>
		public void ImportTimeoutCallback(Selnevel.elroVo.DocumentModel.Common.Import.CDtTimeoutEventArgs io_eventArgs) {
			String methodName = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
			try {
				CDtDefines.Logger.LogFunctionStart(methodName, "Argument1 = {0}", io_eventArgs);
				// When the import already asks to cancel, no prompt is shown and Cancel stays.
				if (io_eventArgs.TimeoutPostProcessing != Selnevel.elroVo.DocumentModel.Common.Import.DtTimeoutPostProcessing.Cancel) {
					Selnevel.elroVo.Library.UI.DtMessageResult result = Selnevel.elroVo.Library.UI.DtMessageResult.None;
					// The prompt is shown synchronously on the UI thread at ApplicationIdle
					// priority. MG_ITE_0098 is used when a retry is accepted, and MG_ITE_0099
					// otherwise.
					this._uiDispatcher.Invoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, (Action)(() => {
						IntPtr owner = Selnevel.elroVo.CommonUI.Controls.CDtCommonUIControlsUtility.GetTopWindowHandle(this._ownerWindow);
						Selnevel.elroVo.CommonUI.Controls.CDtCommonUIControlsUtility.SetForeground(this._ownerWindow);
						String messageId = String.Empty;
						if (io_eventArgs.IsAcceptRetry) {
							messageId = "MG_ITE_0098";
						}
						else {
							messageId = "MG_ITE_0099";
						}
						result = Selnevel.elroVo.Editor.Integrate.CommonUI.Internal.CDtCommonMessageBox.ShowMessageBox(owner, messageId, string.Empty);
					}));

					// Yes and Abort both continue the import and Retry retries. Any other answer
					// cancels, including None when the prompt did not set a value.
					switch (result) {
						case Selnevel.elroVo.Library.UI.DtMessageResult.Yes:
						case Selnevel.elroVo.Library.UI.DtMessageResult.Abort:
							io_eventArgs.TimeoutPostProcessing = Selnevel.elroVo.DocumentModel.Common.Import.DtTimeoutPostProcessing.Continue;
							break;
						case Selnevel.elroVo.Library.UI.DtMessageResult.Retry:
							io_eventArgs.TimeoutPostProcessing = Selnevel.elroVo.DocumentModel.Common.Import.DtTimeoutPostProcessing.Retry;
							break;
						default:
							io_eventArgs.TimeoutPostProcessing = Selnevel.elroVo.DocumentModel.Common.Import.DtTimeoutPostProcessing.Cancel;
							break;
					}
				}
			}
			finally {
				CDtDefines.Logger.LogFunctionEnd(methodName, "Result1 = {0}", io_eventArgs);
			}
		}

		#region サイレントモード用追加処理
		/// <summary>
		/// インポートシーケンス（サイレントモード用）でタイムアウトした場合に呼ばれるコールバックメソッドです。
		/// </summary>
		/// <param name="io_eventArgs">入出力するイベント引数</param>
		public void ImportTimeoutCallbackForSilentMode(Selnevel.elroVo.DocumentModel.Common.Import.CDtTimeoutEventArgs io_eventArgs) {
			String methodName = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
			try {
				CDtDefines.Logger.LogFunctionStart(methodName, "Argument1 = {0}", io_eventArgs);
				// No prompt is shown in silent mode. The import continues after a timeout unless
				// Cancel has set m_isCanceled, in which case it is cancelled.
				if (io_eventArgs != null) {
					//キャンセルでなければ続行する。
					if (!this.m_isCanceled) {
						io_eventArgs.TimeoutPostProcessing = Selnevel.elroVo.DocumentModel.Common.Import.DtTimeoutPostProcessing.Continue;
					} else {
						io_eventArgs.TimeoutPostProcessing = Selnevel.elroVo.DocumentModel.Common.Import.DtTimeoutPostProcessing.Cancel;
					}
				}
			}
			finally {
				CDtDefines.Logger.LogFunctionEnd(methodName, "Result1 = {0}", io_eventArgs);
			}
		}
		#endregion

		/// <summary>
		/// CDtDataImportHelperのインスタンスのDisposeを呼び出します。
		/// </summary>
		public void DisposeHelper() {
			// Clears the helper and drops the reference, so the next initializeHelper or Helper
			// access creates a new one. With no helper present it does nothing.
			if (this._importHelper != null) {
				this._importHelper.Clear();
				this._importHelper = null;
			}
		}

		/// <summary>
		/// インポートに失敗したファイル情報のCDtReadOnlyImportFileListを渡してエラー確認ダイアログを表示します。
		/// </summary>
		/// <param name="i_importFailList">インポートに失敗したファイルリスト</param>
		public void ShowImportErrorDialog(Selnevel.elroVo.DocumentModel.Common.Import.CDtReadOnlyImportFileList i_importFailList) {
			String methodName = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
			try {
				CDtDefines.Logger.LogFunctionStart(methodName, "Argument1 = {0}", i_importFailList);
				if (i_importFailList == null) {
					throw new ArgumentNullException("i_importFailList");
				}
				Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog.CDtErrorFileListDialog dialog = new Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog.CDtErrorFileListDialog(Application.Current.FindResource("GL_ITE_1022_0002") as String);
				// Adds one row per failed file: the file name without its folder and with trailing
				// whitespace trimmed, plus the status text built by getImportResultMessage.
				foreach (Selnevel.elroVo.DocumentModel.Common.Import.CDtImportFile file in i_importFailList) {
					Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog.CDtErrorFileData data = new Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog.CDtErrorFileData();
					data.FileName = Path.GetFileName(file.FilePath).TrimEnd(null);
					data.Status = getImportResultMessage(file);
					dialog.Data.ErrorFileList.Add(data);
				}
				dialog.Owner = this._ownerWindow;
				// The dialog is modal over the owner window; finishingImport calls this method
				// through the UI dispatcher.
				dialog.ShowDialog();
				CDtDefines.Logger.LogCommand(false, dialog.GetType().FullName, "Result[{0}]", dialog.DialogResult);
			}
			catch (Exception ex) {
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally {
				CDtDefines.Logger.LogFunctionEnd(methodName);
			}
		}

		#region 静的メソッド
		
		/// <summary>
		/// ドキュメント ファイルをインポートします。
		/// </summary>
		/// <param name="i_documentModel">インポート先となるドキュメントモデル</param>
		/// <param name="i_groupList">インポートするファイル群</param>
		/// <param name="i_changeToStamp">スタンプ変換を行うかどうかのフラグ</param>
		/// <param name="i_maxImageSize">イメージの最大表示サイズ</param>
		/// <param name="i_authorName">登録者のユーザ名</param>
		/// <param name="i_importTemporaryFolder">インポート時にファイルを一時的に貯めておくフォルダのルートパス</param>
		/// <param name="i_isForPrint">印刷用のインポートかどうか</param>
		/// <param name="i_getImportFileListFromLocationPath">
		/// インポートファイルリストのファイルパスからIImportFileを取得
		/// 返却値はIImportFileのリファレンス配列</param>
		/// <param name="i_importTimeoutCallback">インポートタイムアウト発生時に呼ばれるコールバック関数</param>
		/// <param name="i_importProcessNotify">処理過程での通知関数</param>
		/// <returns>インポート結果</returns>
		/// <exception cref="ArgumentNullException">
		/// 必要なデータまたはコールバックが足りない場合。
		/// </exception>
		[SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
		public static Selnevel.elroVo.DocumentModel.Common.Import.CDtImportResult Import(Selnevel.elroVo.DocumentModel.DesktopDocumentModel.CDtDesktopDocumentModel i_documentModel, IList<Selnevel.elroVo.DocumentModel.Common.Import.CDtImportFileList> i_groupList, bool i_changeToStamp, System.Nullable<System.Drawing.Size> i_maxImageSize, string i_authorName, string i_importTemporaryFolder, bool i_isForPrint, Func<Selnevel.elroVo.DocumentModel.Common.Import.CDtImportFile, Boolean, CDtImportFileListFromLocationPath> i_getImportFileListFromLocationPath, Selnevel.elroVo.DocumentModel.Common.Import.ImportTimeoutCallback i_importTimeoutCallback, Action<CDtImportProcessNotifyArgs> i_importProcessNotify) {
			String methodName = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
			Selnevel.elroVo.DocumentModel.Common.Import.CDtImportResult returnValue = null;
			try {
				CDtDefines.Logger.LogFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7} : Argument9 = {8} : Argument10 = {9}", i_documentModel, i_groupList, i_changeToStamp, i_maxImageSize, i_authorName, i_importTemporaryFolder, i_isForPrint, i_getImportFileListFromLocationPath, i_importTimeoutCallback, i_importProcessNotify);
				returnValue = new Selnevel.elroVo.DocumentModel.Common.Import.CDtImportResult();
				// The model is not null-checked here. It is first used just below, on its own task
				// scheduler.
				if (i_groupList == null) {
					throw new ArgumentNullException("i_groupList");
				}
				if (i_importProcessNotify == null) {
					throw new ArgumentNullException("i_importProcessNotify");
				}
				if (i_getImportFileListFromLocationPath == null) {
					throw new ArgumentNullException("i_getImportFileListFromLocationPath");
				}

				// The open document's path is read on the model's scheduler so each imported file
				// can be compared with it and marked SameDocument.
				String openedDocumentFilePath = String.Empty;
				Action getFilePath = () => {
					openedDocumentFilePath = i_documentModel.DocumentFilePath;
				};
				Selnevel.elroVo.DocumentModel.Common.Tasks.CDtModelTaskFactory.RunNew(i_documentModel.TaskScheduler, getFilePath);

				foreach (Selnevel.elroVo.DocumentModel.Common.Import.CDtImportFileList groupFiles in i_groupList) {
					// isGroupStart stays true until a file in this group imports successfully. It
					// tells the expansion callback and the model whether a file begins a new
					// group.
					Boolean isGroupStart = true;
					foreach (Selnevel.elroVo.DocumentModel.Common.Import.CDtImportFile importFile in groupFiles) {
						// Files that already carry a result, such as the check errors set by
						// ConvertImportDataList, go straight to the fail list.
						if (importFile.Result != Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.None) {
							returnValue.ImportFailList.Add(importFile);
						}
						else {
							Selnevel.elroVo.DocumentModel.Common.Import.CDtReadOnlyImportFileList groupFileSet = new Selnevel.elroVo.DocumentModel.Common.Import.CDtReadOnlyImportFileList();
							Selnevel.elroVo.DocumentModel.Common.Import.CDtImportFile sponsorFile = importFile;

							// The callback expands a folder or archive into its files, with
							// importFile itself reused as the head.
							CDtImportFileListFromLocationPath getFileResult = i_getImportFileListFromLocationPath(sponsorFile, isGroupStart);
							Selnevel.elroVo.DocumentModel.Common.Import.DtGetImportFileListFromLocationPathResult result = getFileResult.Result;
							groupFileSet = getFileResult.ImportFileList;

							// A failed expansion marks the file NeedPasswordFile for Cancel and
							// ERROR_NOT_FOUND_SOURCE_FILE otherwise, then adds it to the fail
							// list. The loop below still walks whatever list the result carries.
							if (result != DtGetImportFileListFromLocationPathResult.Success) {
								if (result == DtGetImportFileListFromLocationPathResult.Cancel) {
									importFile.Result = Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.NeedPasswordFile;
								}
								else {
									importFile.Result = Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.ERROR_NOT_FOUND_SOURCE_FILE;
								}
								returnValue.ImportFailList.Add(sponsorFile);
							}
							foreach (Selnevel.elroVo.DocumentModel.Common.Import.CDtImportFile childFile in groupFileSet) {
								try {
									// The comparison ignores case under the current culture, so a
									// path that differs from the open document only in case is
									// still marked SameDocument.
									if (String.Compare(childFile.FilePath, openedDocumentFilePath, true, System.Globalization.CultureInfo.CurrentCulture) == 0) {
										childFile.Result = Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.SameDocument;
									}
									if (childFile.Result == Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.None) {
										//対象ファイルをテンポラリフォルダにコピー
										String tempFolderPath = CreateFileTemporaryFolder(i_importTemporaryFolder);
										Boolean succeeded = false;
										Selnevel.elroVo.DocumentModel.Common.Import.CDtImportFile importFile_ = childFile;
										// Counts password rounds for this file. It is passed to
										// the notify callback before it is increased, so the first
										// prompt sees 0.
										int passwordAttempt = 0;
										// Loops until a result ends the file. Only password
										// results with Retry requested go around again, carrying
										// the newly entered password.
										while (!succeeded) {
											Selnevel.elroVo.DocumentModel.Common.Import.CDtImportFile convertResult = Selnevel.elroVo.DocumentModel.DesktopDocumentModel.CDtImportFileConverter.ConvertImportFile(importFile_, tempFolderPath, i_changeToStamp, i_authorName, i_maxImageSize, false, i_importTimeoutCallback);
											Selnevel.elroVo.DocumentModel.Common.Import.CDtImportFile importResult = convertResult;
											// Success and NeedConvert from the converter lead to
											// the real import on the model's scheduler, and that
											// import's result replaces importResult.
											if (convertResult.Result == Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.Success ||
												convertResult.Result == Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.NeedConvert) {
												Action task = () => {
													importResult = i_documentModel.Import(convertResult, tempFolderPath, isGroupStart, i_isForPrint);
												};
												Selnevel.elroVo.DocumentModel.Common.Tasks.CDtModelTaskFactory.RunNew(i_documentModel.TaskScheduler, task);
											}
											else if (convertResult.Result == Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.NeedPreImport) {
												if (importFile_.IsImportOriginalFile == Selnevel.elroVo.DocumentModel.Common.Import.DtIsImportOriginalFile.AllYes ||
													importFile_.IsImportOriginalFile == Selnevel.elroVo.DocumentModel.Common.Import.DtIsImportOriginalFile.Yes) {
													Action originalExecExcluded = () => {
														// A fresh token source is made for each pre-import
														// and disposed afterwards. Its token is never
														// cancelled in this method.
														System.Threading.CancellationTokenSource tokenSource = null;
														try{
															tokenSource = new System.Threading.CancellationTokenSource();
															i_documentModel.PreImportOriginalFile(importFile_, tempFolderPath, tokenSource.Token);
														}
														finally{
															if(tokenSource != null) {
																tokenSource.Dispose();
																tokenSource = null;
															}
														}
													};
													Selnevel.elroVo.DocumentModel.Common.Tasks.CDtModelTaskFactory.RunNew(i_documentModel.TaskScheduler, originalExecExcluded);
													importResult.Result = importFile_.Result;
													importResult.Exception = importFile_.Exception;
												}
											}

											// The notify callback runs after every attempt,
											// whatever the result, but only the password cases act
											// on it.
											CDtImportProcessNotifyArgs eventArgs = new CDtImportProcessNotifyArgs();
											eventArgs.Retry = false;
											eventArgs.ImportFile = importResult;
											eventArgs.PasswordAttempt = passwordAttempt;
											i_importProcessNotify(eventArgs);
											// The password that may have been entered in the
											// notify callback is carried onto the file used for
											// the next conversion attempt.
											importFile_.Password = eventArgs.ImportFile.Password;
											passwordAttempt++;

											Boolean addErrorFile = false;
											switch (importResult.Result) {
											case Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.Success:
												succeeded = true;
												isGroupStart = false;
												break;
											case Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.ERROR_OPENED_BYPASSWARDORDERPINTING:
											case Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.WrongPassword:
												// Retry false ends the password loop. The count has
												// already been increased, so a cancel at the first
												// prompt gives 1 and PasswordCancel, while the Fail
												// reported at attempt 3 gives 4, which is over
												// PASSWORD_ATTEMPT_MAX and yields PasswordLimitOver.
												if (eventArgs.Retry == false) {
													succeeded = true;
													addErrorFile = true;
													importResult.Result = (passwordAttempt > PASSWORD_ATTEMPT_MAX ? Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.PasswordLimitOver : Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.PasswordCancel);
													returnValue.ImportResultInfo |= Selnevel.elroVo.DocumentModel.Common.Import.DtImportResultInfo.NeedPassword;
												}
												break;
											// NeedConvert, ImportLimitOver and CANCELED end the
											// file with a summary flag in ImportResultInfo but do
											// not add it to the fail list.
											case Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.NeedConvert:
												returnValue.ImportResultInfo |= Selnevel.elroVo.DocumentModel.Common.Import.DtImportResultInfo.Convert;
												succeeded = true;
												break;
											case Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.ImportLimitOver:
												returnValue.ImportResultInfo |= Selnevel.elroVo.DocumentModel.Common.Import.DtImportResultInfo.LimitOver;
												succeeded = true;
												break;
											case Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.CANCELED:
												returnValue.ImportResultInfo |= Selnevel.elroVo.DocumentModel.Common.Import.DtImportResultInfo.Cancelled;
												succeeded = true;
												break;
											case Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.NeedPreImport:
												succeeded = true;
												break;
											// Any other result, such as an error from the
											// converter or the model, ends the file and records it
											// as failed.
											default:
												succeeded = true;
												addErrorFile = true;
												break;
											}
											if (addErrorFile) {
												returnValue.ImportFailList.Add(importResult);
											}
										}
									}
									else {
										//ファイル検証エラーのファイルなど、インポート対象外のファイル
										returnValue.ImportFailList.Add(childFile);
									}
								}
								catch (OutOfMemoryException ex) {
									CDtDefines.Logger.LogErrorException(ex);
									throw;
								}
								catch (Exception ex) {
									CDtDefines.Logger.LogErrorException(ex);
									childFile.Result = Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.ERROR_FAILURE;
									childFile.Exception = ex;
									returnValue.ImportFailList.Add(childFile);
								}
							}
						}
					}
				}
			}
			catch (Exception ex) {
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally {
				CDtDefines.Logger.LogFunctionEnd(methodName, "Return = {0}", returnValue);
			}
			return returnValue;
		}

		#region CreateFileTemporaryFolder メソッド

		/// <summary>
		/// 指定された親フォルダに一時フォルダの作成を行なう。
		/// </summary>
		/// <param name="i_baseFolderpath">作成するフォルダの親フォルダ</param>
		/// <returns>作成したフォルダのパス</returns>
		/// <exception cref="CDtTemporaryFolderCreaterException">作成に失敗した場合</exception>
		public static string CreateFileTemporaryFolder(string i_baseFolderpath) {
			String returnValue = null;
			String methodName = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
			try {
				CDtDefines.Logger.LogFunctionStart(methodName, "Argument1 = {0}", i_baseFolderpath);
				// Creates a folder named by FILE_TEMPFOLDER_NAME under the given base through
				// CDtTemporaryFolderCreater. Failures are logged and rethrown.
				returnValue = Selnevel.elroVo.DocumentModel.Common.CDtTemporaryFolderCreater.Create(i_baseFolderpath, FILE_TEMPFOLDER_NAME);
			}
			catch (Exception ex) {
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally {
				CDtDefines.Logger.LogFunctionEnd(methodName, "Return = {0}", returnValue);
			}
			return returnValue;
		}
		#endregion
		
		#endregion

		/// <summary>
		/// 処理を中止します。
		/// </summary>
		public void Cancel() {
			String methodName = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
			try {
				CDtDefines.Logger.LogFunctionStart(methodName);
				// Only the silent-mode timeout callback reads this flag, so Cancel affects an
				// import only when a timeout occurs in silent mode.
				this.m_isCanceled = true;
			}
			finally {
				CDtDefines.Logger.LogFunctionEnd(methodName);
			}
		}

		#endregion

		#region protectedメソッド

		/// <summary>
		/// importHelperを初期化します。
		/// </summary>
		private void initializeHelper() {
			if (this._importHelper == null) {
				// The helper comes from the shared creator, and its caption is the editor name
				// looked up in the application resources.
				this._importHelper = CDtDataImportHelperCreator.Instance.Create();
				this._importHelper.Caption = Application.Current.FindResource(Selnevel.elroVo.Editor.Integrate.Common.CDtCommonDefines.EditorNameGlossaryID) as string;
			}
		}

		/// <summary>
		/// ソート情報のXMLファイルからCDtImportDataListを生成します。
		/// </summary>
		/// <param name="i_xml">XMLのファイルパス</param>
		/// <returns>CDtImportDataList</returns>
		private CDtImportDataList convertImportXmlToSortedList(String i_xml) {
			CDtImportDataList returnList = null;
			// An empty or null path returns null, which SortedDataList replaces with an empty
			// list. Reading goes through Helper, so a helper is created as a side effect.
			if (!string.IsNullOrEmpty(i_xml)) {
				returnList = this.Helper.ReadImportDataXml(i_xml);
			}
			return returnList;
		}

		/// <summary>
		/// インポート結果に対応するエラー表示用のメッセージを取得します。
		/// </summary>
		/// <param name="i_importResult">インポート結果のファイル</param>
		/// <returns>エラー表示用のメッセージ</returns>
		private static string getImportResultMessage(Selnevel.elroVo.DocumentModel.Common.Import.CDtImportFile i_importResult) {
			String methodName = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
			string returnMessage = string.Empty;
			try {
				CDtDefines.Logger.LogLocalFunctionStart(methodName, "Argument1 = {0}", i_importResult);
				string resourceKey;
				// Results without their own text, such as ERROR_FAILURE, use GL_ITE_1022_0010.
				switch (i_importResult.Result) {
				case Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.ERROR_INVALID_SOURCE_FILE_ID:
					resourceKey = "GL_ITE_1022_0006";
					break;
				case Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.FailureUnauthorizedAccessError:
					resourceKey = "GL_ITE_1022_0007";
					break;
				case Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.ERROR_DATABROKEN:
					resourceKey = "GL_ITE_1022_0008";
					break;
				case Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.ERROR_FILE_NOT_FOUND:
					resourceKey = "GL_ITE_1022_0011";
					break;
				case Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.SameDocument:
					resourceKey = "GL_ITE_1022_0012";
					break;
				case Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.UnsupportedVersion:
					resourceKey = "GL_ITE_1022_0013";
					break;
				case Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.ReadOnlyFile:
					resourceKey = "GL_ITE_1022_0016";
					break;
				case Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.ConvertFileError:
					resourceKey = "GL_ITE_1022_0018";
					break;
				case Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.FileSizeLimitOver:
					resourceKey = "GL_ITE_1022_0019";
					break;
				case Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.PasswordLimitOver:
					resourceKey = "GL_ITE_1022_0020";
					break;
				case Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.PasswordCancel:
					resourceKey = "GL_ITE_1022_0021";
					break;
				case Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.ERROR_NOT_FOUND_SOURCE_FILE:
					resourceKey = "GL_ITE_1022_0023";
					break;
				case Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.ERROR_INSUFFICIENT_BINDPAGE_LIMIT:
					resourceKey = "GL_ITE_1022_0024";
					break;
				case Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.InsufficientDiskCapacity:
					resourceKey = "GL_ITE_1022_0025";
					break;
				case Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.OverFullPage:
					resourceKey = "GL_ITE_1022_0027";
					break;
				case Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.FailOperationTimeout:
					resourceKey = "GL_ITE_1022_0028";
					break;
				case Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.NeedPasswordFile:
					resourceKey = "GL_ITE_1022_0029";
					break;
				default:
					resourceKey = "GL_ITE_1022_0010";
					break;
				}
				// The chosen resource is a format string, and its placeholders are filled below
				// with the error code and, for OverFullPage, the page list.
				returnMessage = Application.Current.FindResource(resourceKey) as string;

				// エラーコードは最も内側の例外から取得する。
				string errorCode = string.Empty;
				// The error code comes from the innermost exception. A CIwException supplies its
				// module id and return code, and any other exception, or none, uses IDI and 1.
				Exception innerMostException = i_importResult.Exception;
				if (innerMostException == null) {
					errorCode = Selnevel.elroVo.Editor.Integrate.CommonUI.Internal.CDtCommonMessageBox.FormatErrorCode("IDI", 1);
				}
				else {
					while (innerMostException.InnerException != null) {
						innerMostException = innerMostException.InnerException;
					}
					Selnevel.iW.Common.Exception.CIwException iwException = innerMostException as Selnevel.iW.Common.Exception.CIwException;
					if (iwException != null) {
						errorCode = Selnevel.elroVo.Editor.Integrate.CommonUI.Internal.CDtCommonMessageBox.FormatErrorCode(iwException._ModuleId, iwException._ReturnCode);
					}
					else {
						errorCode = Selnevel.elroVo.Editor.Integrate.CommonUI.Internal.CDtCommonMessageBox.FormatErrorCode("IDI", 1);
					}
				}

				// OverFullPage messages also list the excluded pages, shown 1-based. For example,
				// ExcludedPages {0, 4} becomes "1,5" and is passed as the second format argument.
				if (i_importResult.Result == Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.OverFullPage) {
					// 除外したページ番号（1始まり）をカンマ区切りで列挙する。
					string excludedPages = string.Empty;
					foreach (int pageIndex in i_importResult.ExcludedPages) {
						if (0 < excludedPages.Length && !excludedPages.EndsWith(",", StringComparison.OrdinalIgnoreCase)) {
							excludedPages += ",";
						}
						excludedPages += (pageIndex + 1);
					}
					returnMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture, returnMessage, errorCode, excludedPages);
				}
				else {
					returnMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture, returnMessage, errorCode);
				}
			}
			catch (Exception ex) {
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally {
				CDtDefines.Logger.LogLocalFunctionEnd(methodName, "Return = {0}", returnMessage);
			}
			return returnMessage;
		}

		/// <summary>
		/// 生成したインポート対象ファイルに対する１ファイルのファイル名を返します。
		/// </summary>
		/// <param name="i_extension">拡張子</param>
		/// <returns>インポート対象の１ファイル名</returns>
		private string getOneFileName(string i_extension) {
			string returnFile = null;
			if (string.IsNullOrEmpty(this.ImportInformationFilePath)) {
				throw new InvalidOperationException("ImportInformationFilePathが設定されていません");
			}
			// Only a list whose FileCount is exactly 1 is searched. With any other count the
			// result is null, even if a file would match.
			if (this.SortedDataList.FileCount == 1) {
				foreach (CDtImportData data in this.SortedDataList) {
					if (!data.HasChildren) {
						// The extension match ignores case, so .IWD matches .iwd. The first
						// matching leaf is turned into a temporary file by the helper, and that
						// path is returned.
						if (string.Equals(Path.GetExtension(data.Value), i_extension, StringComparison.OrdinalIgnoreCase)) {
							//一時ファイルを作る。
							returnFile = this.Helper.PrepareImportFile(data.Value);
							break;
						}
					}
				}
			}
			return returnFile;
		}

		/// <summary>
		/// 一時ファイル用テンポラリフォルダを作成する。
		/// </summary>
		/// <returns>作成したフォルダのパス</returns>
		/// <exception cref="CDtTemporaryFolderCreaterException">
		/// テンポラリフォルダの作成に失敗した場合
		/// </exception>
		private static string createProcessTemporaryFolder() {
			String returnValue = null;
			String methodName = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
			try {
				CDtDefines.Logger.LogLocalFunctionStart(methodName);
				// Starts from the local temp path for INSTANCE_TEMPFOLDER_NAME and creates a
				// folder there with an empty name argument. The created path is what
				// ProcessTemporaryFolder caches.
				returnValue = Selnevel.elroVo.Editor.Integrate.Common.CDtUtility.GetLocalTempPath(INSTANCE_TEMPFOLDER_NAME);
				returnValue = Selnevel.elroVo.DocumentModel.Common.CDtTemporaryFolderCreater.Create(returnValue, "");
			}
			catch (Exception ex) {
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally {
				CDtDefines.Logger.LogLocalFunctionEnd(methodName, "Return = {0}", returnValue);
			}
			return returnValue;
		}

		/// <summary>
		/// インポート時に作成した一時フォルダ、一時ファイルが存在する場合は削除します。
		/// </summary>
		private void deleteAllTemporaryFolder() {
			String methodName = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
			try {
				CDtDefines.Logger.LogLocalFunctionStart(methodName);
				// There is nothing to delete when ProcessTemporaryFolder was never read. After
				// deletion the field is reset, so a later read creates a new folder.
				if (!string.IsNullOrEmpty(this.m_processTemporaryFolder)) {
					Selnevel.elroVo.DocumentModel.Common.CDtTemporaryFolderCreater.DeleteFolder(this.m_processTemporaryFolder);
					this.m_processTemporaryFolder = null;
				}
			}
			catch (Exception ex) {
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally {
				CDtDefines.Logger.LogLocalFunctionEnd(methodName);
			}
		}

		#endregion

		#region virtualメソッド

		/// <summary>
		/// インポート実行処理。
		/// </summary>
		/// <param name="i_chapterList">インポートするファイルリスト</param>
		/// <param name="i_importToTop">インポートするページ・チャプターを先頭にするかどうか。</param>
		/// <param name="i_changeToStamp">スタンプ変換をするかどうか。</param>
		/// <param name="i_defaultImportImageSize">デフォルトのインポートする画像の最大サイズ</param>
		/// <param name="i_authorName">登録者</param>
		/// <param name="i_tempFolder">一時ファイル用テンポラリフォルダ</param>
		/// <returns>インポート結果。</returns>
		protected virtual Selnevel.elroVo.DocumentModel.Common.Import.CDtImportResult importOverride(IList<Selnevel.elroVo.DocumentModel.Common.Import.CDtImportFileList> i_chapterList, bool i_importToTop, bool i_changeToStamp, System.Drawing.Size i_defaultImportImageSize, string i_authorName, string i_tempFolder) {
			// The base behaviour uses no template, no owner handle or dispatcher, and silent mode
			// off. Derived classes can replace the whole import by overriding.
			return this.importWithTemplateOverride(i_chapterList, i_importToTop, i_changeToStamp, null, false, IntPtr.Zero, null, i_defaultImportImageSize, i_authorName, i_tempFolder, false);
		}

		/// <summary>
		/// 印刷テンプレートを設定してインポート実行処理。
		/// </summary>
		/// <param name="i_chapterList">インポートするファイルリスト</param>
		/// <param name="i_importToTop">インポートするページ・チャプターを先頭にするかどうか。</param>
		/// <param name="i_changeToStamp">スタンプ変換をするかどうか。</param>
		/// <param name="i_templateName">適用する印刷テンプレート名</param>
		/// <param name="i_forciblyApplyTemplate">印刷テンプレートを強制適用するか</param>
		/// <param name="i_owener">実行スレッドのオーナーハンドル</param>
		/// <param name="i_dispatcher">実行を行うスレッドのDispatcher</param>
		/// <param name="i_defaultImportImageSize">デフォルトのインポートする画像の最大サイズ</param>
		/// <param name="i_authorName">登録者</param>
		/// <param name="i_tempFolder">一時ファイル用テンポラリフォルダ</param>
		/// <returns>インポートを実施した情報。</returns>
		protected virtual Selnevel.elroVo.DocumentModel.Common.Import.DtImportResultInfo importWithTemplateOverride(IList<Selnevel.elroVo.DocumentModel.Common.Import.CDtImportFileList> i_chapterList, bool i_importToTop, bool i_changeToStamp, string i_templateName, bool i_forciblyApplyTemplate, IntPtr i_owener, Dispatcher i_dispatcher, System.Drawing.Size i_defaultImportImageSize, string i_authorName, string i_tempFolder) {
			// Reduces the full result to its ImportResultInfo flags, again with silent mode off.
			return this.importWithTemplateOverride(i_chapterList, i_importToTop, i_changeToStamp, i_templateName, i_forciblyApplyTemplate, i_owener,
				i_dispatcher, i_defaultImportImageSize, i_authorName, i_tempFolder, false).ImportResultInfo;
		}

		/// <summary>
		/// 印刷テンプレートを設定してインポート実行処理。
		/// </summary>
		/// <param name="i_chapterList">インポートするファイルリスト</param>
		/// <param name="i_importToTop">インポートするページ・チャプターを先頭にするかどうか。</param>
		/// <param name="i_changeToStamp">スタンプ変換をするかどうか。</param>
		/// <param name="i_templateName">適用する印刷テンプレート名</param>
		/// <param name="i_forciblyApplyTemplate">印刷テンプレートを強制適用するか</param>
		/// <param name="i_owener">実行スレッドのオーナーハンドル</param>
		/// <param name="i_dispatcher">実行を行うスレッドのDispatcher</param>
		/// <param name="i_defaultImportImageSize">デフォルトのインポートする画像の最大サイズ</param>
		/// <param name="i_authorName">登録者</param>
		/// <param name="i_tempFolder">一時ファイル用テンポラリフォルダ</param>
		/// <param name="i_isSilentMode">サイレントモードか</param>
		/// <returns>インポート結果。</returns>
		[SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
		protected virtual Selnevel.elroVo.DocumentModel.Common.Import.CDtImportResult importWithTemplateOverride(IList<Selnevel.elroVo.DocumentModel.Common.Import.CDtImportFileList> i_chapterList, bool i_importToTop, bool i_changeToStamp, string i_templateName, bool i_forciblyApplyTemplate, IntPtr i_owener, Dispatcher i_dispatcher, System.Drawing.Size i_defaultImportImageSize, string i_authorName, string i_tempFolder, bool i_isSilentMode) {
			Selnevel.elroVo.DocumentModel.Common.Import.CDtImportResult result = null;
			String methodName = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
			try {
				CDtDefines.Logger.LogLocalFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7} : Argument9 = {8} : Argument10 = {9} : Argument11 = {10}", i_chapterList, i_importToTop, i_changeToStamp, i_templateName, i_forciblyApplyTemplate, i_owener, i_dispatcher, i_defaultImportImageSize, i_authorName, i_tempFolder, i_isSilentMode);
				Selnevel.elroVo.DocumentModel.DesktopDocumentModel.CDtImportOptionSetting optionSetting = null;
				var templateSettingResult = Selnevel.elroVo.DocumentModel.DesktopDocumentModel.DtImportPrintTemplateSettingResult.None;
				bool isApplyConflictPrintTemplate = true;
				Selnevel.elroVo.DocumentModel.Common.CDtChangeEventArgs args = null;
				Action task = () => {
					// Preparing the import and setting the template both run on the model's task
					// scheduler. The setting result stays None when no template name is given.
					optionSetting = this._desktopDocumentModel.PrepareImport(i_importToTop, true, null, null, null);
					if (!string.IsNullOrEmpty(i_templateName)) {
						templateSettingResult = optionSetting.SetPrintTemplate(i_templateName);
					}
				};
				Selnevel.elroVo.DocumentModel.Common.Tasks.CDtModelTaskFactory.RunNew(this._desktopDocumentModel.TaskScheduler, task);
				// In silent mode this check is skipped, so isApplyConflictPrintTemplate stays true
				// and a named template is applied whatever SetPrintTemplate returned.
				if (!i_isSilentMode) {
					switch (templateSettingResult) {
					case Selnevel.elroVo.DocumentModel.DesktopDocumentModel.DtImportPrintTemplateSettingResult.NoProblem:
						break;
					// For NotFoundPrintTemplateFile, a warning is shown and the template is cancelled instead of
					// applied.
					case Selnevel.elroVo.DocumentModel.DesktopDocumentModel.DtImportPrintTemplateSettingResult.NotFoundPrintTemplateFile:
						this._uiDispatcher.Invoke(() =>
						Selnevel.elroVo.Editor.Integrate.CommonUI.Internal.CDtCommonMessageBox.ShowMessageBox(i_owener, "MG_ITE_0139", Selnevel.elroVo.Editor.Integrate.CommonUI.Internal.CDtCommonMessageBox.FormatWarningCode("IDI", 1))
						);
						isApplyConflictPrintTemplate = false;
						break;
					// A conflict asks MG_ITE_0140 on the UI thread unless i_forciblyApplyTemplate
					// is set. Any answer but Yes cancels the template.
					case Selnevel.elroVo.DocumentModel.DesktopDocumentModel.DtImportPrintTemplateSettingResult.ConflictPrintTemplate:
						if (!i_forciblyApplyTemplate) {
							this._uiDispatcher.Invoke(() => {
								if (Selnevel.elroVo.Editor.Integrate.CommonUI.Internal.CDtCommonMessageBox.ShowMessageBox(i_owener, "MG_ITE_0140", string.Empty) != DtMessageResult.Yes) {
									//印刷テンプレートの適用が承認されなかった場合は適用しない。
									isApplyConflictPrintTemplate = false;
								}
							});
						}
						break;
					// Any other result, including None, marks the template as not applied.
					default:
						isApplyConflictPrintTemplate = false;
						break;
					}
				}
				// With a template name, the template is either applied or cancelled on the model's
				// scheduler; without one nothing is done here.
				Action applyTemplateTask = () => {
					if (!string.IsNullOrEmpty(i_templateName)) {
						if (isApplyConflictPrintTemplate) {
							optionSetting.ApplyPrintTemplate();
						}
						else {
							optionSetting.CancelPrintTemplate();
						}
					}
				};
				Selnevel.elroVo.DocumentModel.Common.Tasks.CDtModelTaskFactory.RunNew(this._desktopDocumentModel.TaskScheduler, applyTemplateTask);
				// AppliedTemplate is raised after this step every time, even when no template name
				// was given or the template was cancelled. Handlers run on the calling thread.
				if (this.AppliedTemplate != null) {
					this.AppliedTemplate(this, EventArgs.Empty);
				}

				Action<CDtImportProcessNotifyArgs> importProcessNotifySilentMode = null;
				if (i_isSilentMode) {
					// In silent mode a file opened with password-restricted printing is given up
					// at once, while WrongPassword still reaches ImportProcessNotify and its
					// password dialog.
					importProcessNotifySilentMode = (io_args) => {
						if (io_args.ImportFile.Result == Selnevel.elroVo.DocumentModel.Common.Import.DtImportResult.ERROR_OPENED_BYPASSWARDORDERPINTING) {
							io_args.Retry = false;
							io_args.IsSuccess = false;
						}
						else {
							this.ImportProcessNotify(io_args);
						}
					};
				}

				// The import runs as one task on the model's scheduler. ClearupImport always runs
				// afterwards, is told whether Import completed, and hands back the change args
				// used by finishingImport.
				Action importTask = () => {
					Boolean isTransactionSuccess = false;
					try {
						System.Drawing.Size defaultImportImageSize_ = this.GetImportImageMaxSize(i_defaultImportImageSize);
						Boolean isForPrint = (this.LaunchType == Selnevel.elroVo.Editor.Integrate.Common.DtLaunchType.Output);
						result = CDtBaseImportProcessor.Import(this._desktopDocumentModel,
															   i_chapterList, i_changeToStamp,
															   defaultImportImageSize_, i_authorName, i_tempFolder,
															   isForPrint,
															   this.GetImportFileListFromLocationPath,
															   i_isSilentMode ? (Selnevel.elroVo.DocumentModel.Common.Import.ImportTimeoutCallback)this.ImportTimeoutCallbackForSilentMode : this.ImportTimeoutCallback,
															   i_isSilentMode ? importProcessNotifySilentMode : this.ImportProcessNotify);
						//トランザクション合格
						isTransactionSuccess = true;
					}
					finally {
						this._desktopDocumentModel.ClearupImport(isTransactionSuccess, out args);
					}
				};
				try {
					Selnevel.elroVo.DocumentModel.Common.Tasks.CDtModelTaskFactory.RunNew(this._desktopDocumentModel.TaskScheduler, importTask);
				}
				finally {
					// Outside silent mode the error step runs even when the import threw, using an
					// empty fail list when there is no result.
					if (!i_isSilentMode) {
						Selnevel.elroVo.DocumentModel.Common.Import.CDtReadOnlyImportFileList importFailList = null;
						if (result != null) {
							importFailList = new Selnevel.elroVo.DocumentModel.Common.Import.CDtReadOnlyImportFileList(result.ImportFailList);
						}
						else {
							importFailList = new Selnevel.elroVo.DocumentModel.Common.Import.CDtReadOnlyImportFileList();
						}
						this.finishingImport(importFailList, args);
					}
				}
				// A non-empty fail list adds the Fail flag on top of any flags set during the
				// import.
				if (result.ImportFailList.Count > 0) {
					result.ImportResultInfo |= Selnevel.elroVo.DocumentModel.Common.Import.DtImportResultInfo.Fail;
				}
			}
			catch (Exception ex) {
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally {
				// The helper is always released after an import, so the next use creates a new
				// one.
				this.DisposeHelper();
				CDtDefines.Logger.LogLocalFunctionEnd(methodName, "Return = {0}", result);
			}
			return result;
		}

		/// <summary>
		/// インポート処理確定後に、失敗したファイルがあればエラー確認ダイアログを表示します。
		/// </summary>
		/// <param name="i_importFailList">インポートに失敗したファイルリスト</param>
		/// <param name="i_args">ビューの表示更新を行うタイミングを得るために利用するイベントパラメータ</param>
		protected virtual void finishingImport(Selnevel.elroVo.DocumentModel.Common.Import.CDtReadOnlyImportFileList i_importFailList, Selnevel.elroVo.DocumentModel.Common.CDtChangeEventArgs i_args) {
			if (i_importFailList == null) {
				throw new ArgumentNullException("i_importFailList");
			}
			// The dialog is shown only when something failed. The change args are not used in this
			// base version.
			if (i_importFailList.Count > 0) {
				this._uiDispatcher.Invoke(() => {
					Selnevel.elroVo.CommonUI.Controls.CDtCommonUIControlsUtility.SetForeground(this._ownerWindow);
					this.ShowImportErrorDialog(i_importFailList);
				});
			}
		}
		#endregion

		/// <summary>
		/// インポートの為に処理できるファイルがあるかどうか判定を行います。
		/// </summary>
		/// <param name="i_dataObject">ドラッグ＆ドロップのデータオブジェクト</param>
		/// <returns>インポートの為に処理できるファイルがあるかどうか判定を行います。</returns>
		public static Boolean CanImportFile(IDataObject i_dataObject) {
			Boolean canDrop = true;
			try {
				// canDrop starts true, so the result reflects only
				// CDtDataImportUtility.canDragDrop. Any exception there is logged and treated as
				// not droppable.
				if (canDrop) {
					canDrop = CDtDataImportUtility.canDragDrop(i_dataObject);
				}
			} catch (Exception ex) {
				CDtDefines.Logger.LogErrorException(ex);
				canDrop = false;
			}
			return canDrop;
		}
	}
}
