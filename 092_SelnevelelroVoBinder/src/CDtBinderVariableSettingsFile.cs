/*
 * Manages the variable-print settings XML kept in a binder at
 * "root/Variable/VariableSettings.xml". MakeTemporaryFolderName must run first, because the
 * temporary file path starts empty. Load extracts the stored file to that path, builds a
 * CDtVDPManager on it and passes the manager to the editor returned by the GetEditor delegate.
 * Load also records whether the file's version is lower, higher or unsupported. Save has the
 * manager write the per-page field IDs back and stores the file, or removes the stored entry when
 * no variable data remains. The single m_variableManager is shared by every path; Close, Dispose
 * and createVariableManager dispose it before dropping or replacing it. A static overload opens a
 * file read-only in its own temporary folder to test whether it can be variable-printed.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Common.BinderTK;
using Selnevel.elroVo.DocumentModel.Common;

using DtBinderTK = Selnevel.elroVo.Common.BinderTK.CDtBinder;

namespace Selnevel.elroVo.Binder
{
	/// <summary>
	/// 可変設定ファイルを操作する為のクラスです。
	/// </summary>
	internal class CDtBinderVariableSettingsFile : CDtBinderTargetFile
	{

		#region [STATIC FIELDS]
		private const string VARIABLE_SETTINGS_FILENAME = "VariableSettings.xml";
		private const string VARIABLE_IDENTIFIER = "root/Variable/";
		#endregion [STATIC FIELDS]

		#region [FIELDS]
		/// <summary>
		/// Full path of the extracted settings file inside the instance temporary folder; it is
		/// empty until MakeTemporaryFolderName runs and is emptied again by
		/// ClearTemporaryFolderName.
		/// </summary>
		private string m_variableSettingsFilePath = string.Empty;
		private readonly string m_storedVariableSettingsPath = string.Empty;
		/// <summary>
		/// Set to false only when Load catches an unsupported-version exception;
		/// UpdateVariableFieldIDList reads it to decide whether to empty a page's field list.
		/// </summary>
		private bool m_supportedVersionVariableSettingsFile = true;
		/// <summary>
		/// The one manager this object owns; every replacement path disposes the old instance
		/// first.
		/// </summary>
		private Selnevel.elroVo.Editor.Variable.CDtVDPManager m_variableManager = null;
		private UpdateVariableDataDelegate m_updateVariableDataDelegate = null;
		private GetEditor m_getEditor = null;
		private GetDocument m_getDocument = null;
		#endregion [FIELDS]

		#region [PROPERTIES] 

		/// <summary>
		/// 可変データ管理を取得する。
		/// </summary>
		internal Editor.Variable.CDtVDPManager VariableManager
		{ 
			get { return m_variableManager; } 
		}

		/// <summary>
		/// Gets / sets 可変情報が格納されているか
		/// </summary>
		internal bool IsAvailableVariable
		{
			// Set from outside this class; Load, Save and GetVariableManagerInstance do nothing
			// with variable data while it is false, and a failed manager creation sets it back to
			// false.
			get;
			set;
		}

		/// <summary>
		/// Gets 前バージョン形式であるか
		/// </summary>
		internal bool IsLowerVersion
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets 次バージョン形式であるか
		/// </summary>
		internal bool IsUpperVersion
		{
			// Set both when the manager reports an Upper version and when the version is rejected
			// with CDtNotSupportedVersionException.
			get;
			private set;
		}
		#endregion [PROPERTIES]

		#region [METHODS]
		#region [INTERNAL]
		/// <summary>
		/// CDtBinderVariableSettingsFileのコンストラクタです。
		/// </summary>
		/// <param name="i_getDocument">ドキュメントの取得</param>
		internal CDtBinderVariableSettingsFile(GetEditor i_getEditor, GetDocument i_getDocument, UpdateVariableDataDelegate i_updateVariableDataDelegate)
		{
			m_getEditor = i_getEditor;
			m_getDocument = i_getDocument;
			m_updateVariableDataDelegate = i_updateVariableDataDelegate;
			// Joins the folder prefix and the file name to give the entry name
			// "root/Variable/VariableSettings.xml" inside the binder.
			m_storedVariableSettingsPath = VARIABLE_IDENTIFIER + VARIABLE_SETTINGS_FILENAME;
		}
			
		/// <summary>
		/// ファイル操作用の一時フォルダパス生成
		/// </summary>
		/// <param name="i_instanceTemporaryFolder">インスタンス固有の一時フォルダパス</param>
		internal override void MakeTemporaryFolderName(string i_instanceTemporaryFolder)
		{
			// 可変設定ファイルの一時ファイルフルパス
			m_variableSettingsFilePath = Path.Combine(i_instanceTemporaryFolder, VARIABLE_SETTINGS_FILENAME);
		}
		/// <summary>
		/// ファイル操作用の一時フォルダパスを削除する。
		/// </summary>
		internal override void ClearTemporaryFolderName()
		{
			// 可変設定ファイルの一時ファイルフルパス
			m_variableSettingsFilePath = string.Empty;
		}



		/// <summary>
		/// 解析済みの可変設定ファイルの取得
		/// </summary>
		/// <param name="i_binder">Ｉ：解析元のBinderオブジェクト</param>
		internal override void Load(DtBinderTK i_binder, CDtPDFModelAccessor i_pdf)
		{
			// IDisposableパターン：オブジェクトが使われた後に破棄されていればエラー
			if (m_disposed)
			{
				// The exception is logged before it is thrown, so a call after Dispose is always
				// recorded.
				ObjectDisposedException ex = new ObjectDisposedException(this.GetType().FullName);
				CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", ex.Message, ex.InnerException);
				throw ex;
			}

			// With no variable data flagged, Load keeps the current manager and flags unchanged.
			if (IsAvailableVariable == false)
			{
				// 可変印刷データなし
				return;
			}
			// 可変設定ファイルが格納されているか検索
			CDtStoredFileInfo fileInfo = i_binder.GetStoredFileInfo(m_storedVariableSettingsPath);
			// If the binder has no stored settings entry, nothing is extracted and no manager is
			// built.
			if (fileInfo != null)
			{
                // The file is written to m_variableSettingsFilePath, so MakeTemporaryFolderName
                // must already have set that path.
                i_binder.GetFile(m_storedVariableSettingsPath, m_variableSettingsFilePath);

                try
                {
					// Both flags are reset before each load, so values from an earlier Load do not
					// carry over.
					IsLowerVersion = false;
					IsUpperVersion = false;
					CDtDefines.LOGGER.LogPerformanceStart("CDtVDPManager.ctor");
                    // The manager receives getVariableFieldIdList as a callback, which lets it
                    // query the current editor's per-page fields later.
                    m_variableManager = new Editor.Variable.CDtVDPManager(m_variableSettingsFilePath, i_pdf.GetPDFModelData().PdfModel.GetPdfBasicIF(), 
																			m_updateVariableDataDelegate, getVariableFieldIdList);
					CDtDefines.LOGGER.LogPerformanceEnd("CDtVDPManager.ctor");

					// When there is no editor the manager is still kept, but the editor is not
					// linked to it.
					CDtDocumentStructureEditor editor = getEditor();
					if (editor != null)
					{
						editor.SetVariableManager(m_variableManager);
					}

					m_supportedVersionVariableSettingsFile = true;

					// Only Lower and Upper set a flag; any other version leaves both flags false.
					Editor.Variable.VariableLib.DtVariableDataVersion version = this.VariableManager.GetVersionInfo();
					if (version == Editor.Variable.VariableLib.DtVariableDataVersion.Lower )
					{
						IsLowerVersion = true;
					}
					else if(version == Editor.Variable.VariableLib.DtVariableDataVersion.Upper)
                    {
                        IsUpperVersion = true;
                    }
                }
                catch (Editor.Variable.Common.Exception.CDtNotSupportedVersionException ex)
                {
                    // An unsupported version is not rethrown; instead the loaded data is discarded
                    // and replaced.
                    CDtDefines.LOGGER.LogErrorException(ex);
                    IsUpperVersion = true;

                    // 一旦可変情報をクリアして再度新しいManagerを作成する
                    if (m_variableManager != null)
                    {
                        m_variableManager.Dispose();
                        m_variableManager = null;
                    }
                    // The extracted file is removed, so the replacement manager is not built from
                    // the rejected file.
                    if (File.Exists(m_variableSettingsFilePath))
                    {
                        File.Delete(m_variableSettingsFilePath);
                    }

                    // Builds a new manager with the same PDF model and resets the editor's
                    // variable fields.
                    createVariableManager(i_pdf);

                    // バージョン異常を表す
                    m_supportedVersionVariableSettingsFile = false;
                }
                catch (Exception ex)
                {
                    // Any other failure marks variable data as unavailable and then rethrows to
                    // the caller.
                    CDtDefines.LOGGER.LogErrorException(ex);
                    m_variableManager = null;
                    IsAvailableVariable = false;
                    throw;
                }
			}
		}

        /// <summary>
        /// Binderオブジェクトへの保存
        /// </summary>
        /// <param name="io_binder">Ｉ／Ｏ：解析済みの可変設定ファイルの取得</param>
        /// <param name="i_editor">Ｉ：元のeditorオブジェクト</param>
        /// <param name="i_device">デバイスファイル情報</param>
        internal override void Save(DtBinderTK io_binder, CDtDocumentStructureEditor i_editor, Device.CDtDevice i_device)
        {
            // IDisposableパターン：オブジェクトが使われた後に破棄されていればエラー
            if (m_disposed)
            {
                // Same disposed check as Load, so Save fails fast after Dispose.
                ObjectDisposedException ex = new ObjectDisposedException(this.GetType().FullName);
                CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", ex.Message, ex.InnerException);
                throw ex;
            }

            // 可変印刷データがあるか
            bool hasVariableDB = false;
            // The table stays null when variable data is unavailable; hasVariableDB then stays
            // false, so the null table is never passed to the manager.
            Dictionary<int, Collection<string>> dicDocumentVariableFieldTable = null;
            if (IsAvailableVariable == true)
            {
                dicDocumentVariableFieldTable = new Dictionary<int, Collection<string>>();
                // Every page gets an entry, including pages with no fields, keyed by its
                // zero-based index.
                int totalPageCount = i_editor.GetTotalPageCount();
                for (int pageIndex = 0; pageIndex < totalPageCount; pageIndex++)
                {
                    IList<string> variableFieldIDList = i_editor.GetVariableFieldIDList(pageIndex);
                    dicDocumentVariableFieldTable.Add(pageIndex, new Collection<string>(variableFieldIDList));
                    // Once any page has fields the flag stays true; for pages with 0, 2 and 0
                    // fields it becomes true at page 1, yet all three pages still go into the
                    // table.
                    if (!hasVariableDB)
                    {
                        hasVariableDB = 0 < variableFieldIDList.Count();
                    }
                }
                // 可変領域のあるページがない場合でもDBファイルパスが設定済みなら
                // 保存対象とします
                if (!hasVariableDB)
                {
                    // With no field on any page, the file is still saved if the manager already
                    // has a database file path; this call may create the manager lazily.
                    if (GetVariableManagerInstance().IsSettingDBFilePath())
                    {
                        hasVariableDB = true;
                    }
                }
            }

            // 可変印刷データが存在する場合 かつ データベース設定済み   
            if (hasVariableDB)
            {
                try
                {
                    // The manager writes the table into the settings file at the temporary path,
                    // and setFile then stores that file in the binder.
                    GetVariableManagerInstance().Save(dicDocumentVariableFieldTable);
                }
                catch (Exception ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }

                // Binderオブジェクトへの保存
                setFile(io_binder, m_storedVariableSettingsPath, m_variableSettingsFilePath);
            }
            else
            {
                // 可変設定ファイルが格納されているか検索
                CDtStoredFileInfo fileInfo = io_binder.GetStoredFileInfo(m_storedVariableSettingsPath);
				// If no variable data remains but an older entry is stored, the entry is removed
				// so the binder does not keep stale settings.
				if (fileInfo != null)
				{
					// 以前は可変があったけれど今はない
					io_binder.DeleteStoredFile(m_storedVariableSettingsPath);
				}
            }
        }

		/// <summary>
		/// 補完処理を行う。
		/// </summary>
		/// <param name="i_binder"></param>
		/// <param name="io_editor"></param>
		internal override void Complement(DtBinderTK i_binder, CDtDocumentStructureEditor io_editor)
		{
		}

        /// <summary>
        /// 閉じる
        /// </summary>
        internal override void Close()
		{
			// Close releases the manager but does not set the disposed flag, so Load can still run
			// afterwards and build a new manager.
			if (m_variableManager != null)
			{
				m_variableManager.Dispose();
				m_variableManager = null;
			}
		}

        /// <summary>
        /// Disposable interface.
        /// </summary>
        /// <param name="disposing">If true, do dispose.</param>
        internal override void Dispose(bool i_disposing)
		{
			// m_disposed is set only on the disposing path, so a call with false changes nothing.
			if (!this.m_disposed)
			{
				if (i_disposing)
				{
					// マネージ リソースを解放します
					m_getEditor = null;
					// With the delegates cleared, getEditor and getDocument return null from then
					// on.
					m_getDocument = null;
					if (m_variableManager != null)
					{
						m_variableManager.Dispose();
						m_variableManager = null;
					}

					// 解放済フラグ
					m_disposed = true;
				}
			}
		}


        /// <summary>
        /// オブジェクトの文字列を返します。
        /// </summary>
        /// <returns>オブジェクトの文字列です。</returns>
        public override string ToString()
		{
			// Lists the base string, the manager and the three flags as name and value pairs.
			return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
				"Base", base.ToString(),
				"VariableManager", m_variableManager,
				"IsAvailableVariable", IsAvailableVariable,
				"IsLowerVersion", IsLowerVersion,
				"IsUpperVersion", IsUpperVersion);
		}

		/// <summary>
		/// ページ毎有可変領域情報を最新化する
		/// </summary>
		internal void UpdateVariableFieldIDList(CDtDocumentStructureEditor i_editor, int i_pageIndex)
		{
			// サポート外のバージョンの場合は可変領域をクリアする
			if (m_supportedVersionVariableSettingsFile == false)
			{
				// Acts only after an unsupported version was loaded; it then empties the field ID
				// list of the page at the given index.
				CDtCompositionPlace position = i_editor.GetPositionFromPageIndex(i_pageIndex);

				// The "as" cast yields null if the item found at that position is not a CDtPage.
				CDtPage page = i_editor.GetPage(position) as CDtPage;
				page.UpdateVariableFieldIDList(new List<string>());
			}
		}

		/// <summary>
		/// 可変設定管理を取得する。
		/// </summary>
		/// <returns></returns>
		internal Editor.Variable.CDtVDPManager GetVariableManagerInstance()
		{
			// Creates the manager on first use, and only when variable data is flagged, using the
			// document supplied by the GetDocument delegate.
			if(VariableManager == null && IsAvailableVariable)
			{
				createVariableManager(getDocument());
			}
			// Returns null when variable data is unavailable, or when creation was skipped because
			// the document or the editor is missing.
			return VariableManager;
		}

		/// <summary>
		/// 通信文に可変設定が存在するか確認する
		/// </summary>
		/// <param name="i_editor"></param>
		/// <returns></returns>
		internal bool HasVariableDBFeild(CDtDocumentStructureEditor i_editor)
		{
			bool hasVariableDBFeild = false;
			// The answer is false unless a manager exists and the editor has at least one variable
			// field; if both hold, the manager checks those IDs against its database fields.
			if (VariableManager != null && i_editor.IsExistVariableField())
			{
				Collection<string> variableFieldIDList = new Collection<string>(i_editor.GetVariableFieldIDList());
				hasVariableDBFeild = VariableManager.ExistDBField(variableFieldIDList);
			}
			return hasVariableDBFeild;
		}
		#endregion [INTERNAL]

		#region [STATIC METHODS]
		/// <summary>
		/// 通信文データが可変印刷可能なデータであるか確認する
		/// </summary>
		/// <param name="i_filePath"></param>
		/// <returns>可変印刷可能なデータであればtrue</returns>
		internal static bool HasVariableDBFeild(string i_filePath)
		{
			bool hasVariableDBFeild = false;
			try
			{
				hasVariableDBFeild = DoThrowableBinderTKFunction(
					delegate()
					{
						// This value decides the result: false if the settings entry is missing or
						// there are no fields, otherwise whatever CanVariablePrintData returns.
						bool hasVariableDBFeildSelect = true;
						string tempFolder = string.Empty; 
						
						// Open 成功
						bool opened = false;

						// 文書ファイルハンドラ
						DtBinderTK binder = new DtBinderTK();
						try
						{
							// The folder created here is used only for this check and is deleted
							// recursively in the finally block.
							String m_instanceTemporaryFolder =  System.IO.Path.Combine(CIwAppEnvironment.GetLocalTempPath("BinderLib"), "BNL");
							tempFolder = CDtTemporaryFolderCreater.Create(m_instanceTemporaryFolder, string.Empty);

							//  通信文ファイルをOpen
							binder.Open(i_filePath, Selnevel.elroVo.Common.BinderTK.DtOpenMode.ReadOnly);
							// Set only after Open returns, so the finally block does not call
							// Close on a binder that failed to open.
							opened = true;

							// 可変設定ファイルの一時格納ファイルパス
							string variableSettingsFilePath = System.IO.Path.Combine(tempFolder, VARIABLE_SETTINGS_FILENAME);
							string storedVariableSettingsPath = VARIABLE_IDENTIFIER + VARIABLE_SETTINGS_FILENAME;

							// Extracts the settings file only when it is stored in the binder;
							// without it the result is false.
							if (binder.GetStoredFileInfo(storedVariableSettingsPath) != null)
							{
								binder.GetFile(storedVariableSettingsPath, variableSettingsFilePath);
								hasVariableDBFeildSelect = true;
							}
							else
							{
								hasVariableDBFeildSelect = false;
							}

							Collection<string> variableFieldIdList = null;
							if (hasVariableDBFeildSelect)
							{
								// 通信文解析
								string documentStructureStoragePath = CDtBinderDocumentSettingsFile.GetStoredDocumentStructureFilePath();
								// Settings without a stored document structure is treated as an
								// error, and an IOException is thrown rather than returning false.
								if (binder.GetStoredFileInfo(documentStructureStoragePath) != null)
								{
									string documentStructureFilePath = CDtBinderDocumentSettingsFile.GetDocumentStructureFilePath(tempFolder);
									binder.GetFile(documentStructureStoragePath, documentStructureFilePath);

									// Field IDs are read straight from the extracted structure
									// file, with no editor instance.
									IList<string> normalVariableFieldIdList = CDtDocumentStructureEditor.GetVariableFieldIDList(documentStructureFilePath);
									variableFieldIdList = new Collection<string>(normalVariableFieldIdList);
									hasVariableDBFeildSelect = true;
								}
								else
								{
									IOException ex = new IOException("iwbファイルにドキュメント構成が見つかりません.");
									throw ex;
								}
							}
							if (hasVariableDBFeildSelect)
							{
								// 可変領域がある場合のみ可変印刷可能か判定する
								if (variableFieldIdList != null && variableFieldIdList.Count > 0)
								{
									hasVariableDBFeildSelect = Editor.Variable.CDtVDPManager.CanVariablePrintData(variableSettingsFilePath, variableFieldIdList);
								}
								else
								{
									hasVariableDBFeildSelect = false;
								}
							}
						}
						finally
						{
							// 終了処理
							if (binder != null)
							{
								// Close runs only after a successful Open, while Dispose and the
								// folder cleanup run on every path, exceptions included.
								if (opened)
								{
									binder.Close();
								}
								binder.Dispose();
							}
							if (!string.IsNullOrEmpty(tempFolder))
							{
								if (Directory.Exists(tempFolder))
								{
									Directory.Delete(tempFolder, true);
								}
							}
						}
						return hasVariableDBFeildSelect;
					});
			}			
			catch (Exception ex)
			{
				// Errors from the delegate are logged and rethrown, so callers see the failure
				// rather than a false result.
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
			return hasVariableDBFeild;
		}
		#endregion [STATIC METHODS]

		#endregion [METHODS]

		#region [CALLBACK]
		/// <summary>
		/// 全ページのページ毎可変領域取得
		/// </summary>
		/// <returns></returns>
		private IList<CDtPageFieldPair> getVariableFieldIdList()
		{
			// Callback for the manager: it returns one pair per page, including pages with no
			// fields, or an empty list when there is no editor.
			List<CDtPageFieldPair> normalVariableFieldIdList = new List<CDtPageFieldPair>();
			CDtDocumentStructureEditor editor = getEditor();
			if (editor != null)
			{
				int totalPageCount = editor.GetTotalPageCount();
				for (int pageIndex = 0; pageIndex < totalPageCount; pageIndex++)
				{
					// This uses GetVariableField per page, while Save builds its table with
					// GetVariableFieldIDList.
					IList<string> documentNormalVariableFieldIdList = editor.GetVariableField(pageIndex);

					normalVariableFieldIdList.Add(new CDtPageFieldPair(pageIndex, documentNormalVariableFieldIdList));
				}
			}
			return normalVariableFieldIdList;
		}
		#endregion [CALLBACK]

		#region [DELEGATE]

		/// <summary>
		/// Delegates let this class fetch the current editor and document on demand instead of
		/// keeping references to them.
		/// </summary>
		internal delegate CDtDocumentStructureEditor GetEditor();
		internal delegate CDtPDFModelAccessor GetDocument();


		#endregion [DELEGATE]

		#region [HELPERS]
		/// <summary>
		/// 可変データ管理を生成する
		/// </summary>
		/// <param name="i_document">ドキュメントデータ</param>
		private void createVariableManager(CDtPDFModelAccessor i_document)
		{
			try
			{
				// The old manager and its temporary file are removed first, so a new manager never
				// starts from stale data.
				if (m_variableManager != null)
				{
					m_variableManager.Dispose();
					m_variableManager = null;
				}
				if (File.Exists(m_variableSettingsFilePath))
				{
					File.Delete(m_variableSettingsFilePath);
				}
                CDtDocumentStructureEditor editor = getEditor();
                // 文書が有効ならば
                if (i_document!= null && editor != null)
                {
					CDtDefines.LOGGER.LogPerformanceStart("CDtVDPManager.ctor");
                    m_variableManager = new Editor.Variable.CDtVDPManager(m_variableSettingsFilePath, i_document.GetPDFModelData().PdfModel.GetPdfBasicIF(),
                                                                            m_updateVariableDataDelegate, getVariableFieldIdList);
					CDtDefines.LOGGER.LogPerformanceEnd("CDtVDPManager.ctor");

					// 可変領域をリセットする
					editor.ResetVariableField();

					// Editorに作り直したManagerを設定する
					editor.SetVariableManager(m_variableManager);
				}
			}
			catch (Exception ex)
			{
				// On failure the manager is dropped and variable data is marked unavailable before
				// rethrowing.
				CDtDefines.LOGGER.LogErrorException(ex);
				m_variableManager = null;
				IsAvailableVariable = false;				
				throw;
			}
		}

        /// <summary>
        /// 編集データを取得します。
        /// </summary>
        /// <returns>編集データを返します。</returns>
        private CDtDocumentStructureEditor getEditor()
		{
			// 編集データ
			CDtDocumentStructureEditor editor = null;

			// Returns null when no delegate was supplied or after Dispose has cleared it.
			if (m_getEditor != null)
			{
				editor = m_getEditor();
			}
			return editor;
		}
        
		/// <summary>
		/// ドキュメントデータを取得します。
		/// </summary>
		/// <returns>ドキュメントデータを返します。</returns>
		private CDtPDFModelAccessor getDocument()
		{
			CDtPDFModelAccessor document = null;

			// Returns null when no delegate was supplied or after Dispose has cleared it.
			if (m_getDocument != null)
			{
				document = m_getDocument();
			}

			return document;
		}
		#endregion [HELPERS]
	}
}
