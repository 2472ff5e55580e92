/*
 * Moves a binder's document structure file, contents settings XML, stamp images and header/footer
 * images between fixed binder paths under the document settings identifier and a per-instance
 * temporary folder, and holds the document structure editor built from them.
 * MakeTemporaryFolderName has to run first to fix the local paths, and an Initialize overload has
 * to set Editor before Load, Complement or Save use it. Loading extracts the files, deserializes
 * the editor, then lifts the newer-format print settings texts back into the live document,
 * chapter and page settings. Saving writes those texts into the editor, serializes it, stores the
 * files, and finally restores the live settings from a copy taken before writing.
 * ComplementPrintSettings, ResolveConflictForSave, Reconstruct and RemoveUnusableAttribute adjust
 * the editor's print settings against the file version, the device and the PDF.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;
using Selnevel.elroVo.Common.BinderTK;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Binder
{
	/// <summary>
	/// ドキュメント設定ファイルクラスです。
	/// </summary>
	internal class CDtBinderDocumentSettingsFile : CDtBinderTargetFile
	{
		/// <summary>
		/// バインダ内ファイル名：ドキュメント構成ファイル
		/// </summary>
		private const string DOCUMENT_STRUCTURE_FILENAME = "DocumentStructure.ds";

		/// <summary>
		/// バインダ内ファイル名：目次設定ファイル
		/// </summary>
		private const string CONTENTSSETTINGS_FILENAME = "ContentsSettings.xml";

		/// <summary>
		/// XMLの1要素名：目次設定
		/// </summary>
		private const string XML_ELEMENTNAME_CONTENTSSETTINGS = "ContentsSettings";

		/// <summary>
		/// ドキュメント設定の識別子
		/// </summary>
		private const string DOCUMENT_SETTINGS_IDENTIFIER = "root/BinderEditor/DocumentSettings/";

		/// <summary>
		/// スタンプ画像の識別子
		/// </summary>
		private const string STAMP_IMAGE_IDENTIFIER = DOCUMENT_SETTINGS_IDENTIFIER + "StampImages/";

		/// <summary>
		/// ヘッダー/フッタ画像ファイル書き込み先ディレクトリ名
		/// </summary>
		private const string HF_IMAGE_WRITE_DIRECTORY = "HeaderFooterImages";

		/// <summary>
		/// ヘッダー/フッタ画像の識別子
		/// </summary>
		private const string HF_IMAGE_IDENTIFIER = DOCUMENT_SETTINGS_IDENTIFIER + HF_IMAGE_WRITE_DIRECTORY + "/";

		/// <summary>
		/// 印刷保証情報の訂正対象のバージョン
		/// </summary>
		private const uint PRINTABLE_AREA_CORRECTION_TARGET_VERSION = 3;

		/// <summary>
		/// バインダ内ファイルを展開する時の一時フォルダディレクトリ名
		/// </summary>
		private string m_instanceTemporaryFolder = string.Empty;
		/// <summary>
		/// ドキュメント構成ファイルのパス
		/// </summary>
		private string m_documentStructureFilePath = string.Empty;
		/// <summary>
		/// ドキュメント構成ファイルのバインダ内相対パス
		/// </summary>
		private readonly string m_storedDocumentStructureFilePath;
		/// <summary>
		/// 目次設定ファイルのパス
		/// </summary>
		private string m_contentsSettingsFilePath = string.Empty;
		/// <summary>
		/// 目次設定ファイルのバインダ内相対パス
		/// </summary>
		private readonly string m_storedContentsSettingsPath;

		/// <summary>
		/// ドキュメント構成エディタ
		/// </summary>
		internal CDtDocumentStructureEditor Editor { get; private set; }
		/// <summary>
		/// 破棄対象のドキュメント構成エディタ
		/// </summary>
		private CDtDocumentStructureEditor m_editDocument = null;
		/// <summary>
		/// バインダで使われるデフォルト印刷設定
		/// </summary>
		private CDtPrintSettings m_defaultPrintSettings = null;
		/// <summary>
		/// ヘッダー/フッタ画像管理クラス
		/// </summary>
		private CDtHeaderFooterImageCoordinator m_headerFooterImageCoordinator = null;
		/// <summary>
		/// ヘッダー/フッタ画像管理クラス
		/// </summary>
		internal CDtHeaderFooterImageCoordinator HeaderFooterImageCoordinator
		{
			get
			{
				// The coordinator is created on first access, after the header/footer image folder
				// is created if it is missing, and the same instance is returned afterwards. It
				// reads the path set by MakeTemporaryFolderName, so that call has to come first,
				// and ClearTemporaryFolderName does not reset an instance that already exists.
				if (m_headerFooterImageCoordinator == null)
				{
					if (!Directory.Exists(m_headerFooterImageSaveDirectoryPath))
					{
						Directory.CreateDirectory(m_headerFooterImageSaveDirectoryPath);
					}
					m_headerFooterImageCoordinator = new CDtHeaderFooterImageCoordinator(m_headerFooterImageSaveDirectoryPath);
				}

				return m_headerFooterImageCoordinator;
			}
		}
		/// <summary>
		/// ヘッダー/フッタ画像を保存するディレクトリパス
		/// </summary>
		private string m_headerFooterImageSaveDirectoryPath = string.Empty;

		/// <summary>
		/// 可変情報フィールドID指定値を更新するメソッドの型
		/// </summary>
		/// <param name="i_pageIndex">ページインデックス</param>
		internal delegate void UpdateVariableFieldIDList(int i_pageIndex);
		/// <summary>
		/// 可変情報フィールドID指定値を更新するメソッド
		/// </summary>
		private UpdateVariableFieldIDList m_updateVariableFieldIDList = null;

		/// <summary>
		/// 印刷情報を取得するメソッドの型
		/// </summary>
		/// <returns>印刷情報</returns>
		internal delegate CDtPrintInfo GetPrintInfo();
		/// <summary>
		/// マスターディレクトリ付き印刷情報を取得するメソッド
		/// </summary>
		private GetPrintInfo m_getPrintInfo = null;

		/// <summary>
		/// 補完したアトリビュートリストを取得します。
		/// </summary>
		internal Collection<DtAttribute> ComplementAttrList { get { return m_complementAttrList; } }
		/// <summary>
		/// 補完したアトリビュートリスト
		/// </summary>
		private Collection<DtAttribute> m_complementAttrList = null;

		/// <summary>
		/// ドキュメント設定ファイルクラスのコンストラクタです。
		/// </summary>
		/// <param name="i_defaultPrintSettings">バインダで使われるデフォルト印刷設定</param>
		internal CDtBinderDocumentSettingsFile(CDtPrintSettings i_defaultPrintSettings, UpdateVariableFieldIDList i_updateVariableFieldIDList, GetPrintInfo i_getPrintInfo)
		{
			// Either delegate may be null; Save and loadPagePrintSettings check for null before
			// calling them.
			m_updateVariableFieldIDList = i_updateVariableFieldIDList;
			m_getPrintInfo = i_getPrintInfo;
			// The binder-side paths are the same for every instance and are fixed here, while the
			// local paths stay empty until MakeTemporaryFolderName supplies a folder.
			m_storedDocumentStructureFilePath = GetStoredDocumentStructureFilePath();
			m_storedContentsSettingsPath = DOCUMENT_SETTINGS_IDENTIFIER + CONTENTSSETTINGS_FILENAME;
			m_defaultPrintSettings = i_defaultPrintSettings;
			// The list starts empty and is handed to the print settings complementer in
			// ComplementPrintSettings. Close and Dispose set it to null, and ComplementAttrList
			// returns null from then on.
			m_complementAttrList = new Collection<DtAttribute>();
		}

		/// <summary>
		/// 一時フォルダ名を設定します。
		/// ドキュメント構成ファイルのパスも確定します。
		/// </summary>
		/// <param name="i_instanceTemporaryFolder">一時フォルダ名</param>
		internal override void MakeTemporaryFolderName(string i_instanceTemporaryFolder)
		{
			// Every local path is derived from the same folder: a folder T yields T combined with
			// DocumentStructure.ds, ContentsSettings.xml and HeaderFooterImages. Loading and
			// saving read these fields, so this call has to precede Load, Complement and Save.
			m_instanceTemporaryFolder = i_instanceTemporaryFolder;
			m_documentStructureFilePath = GetDocumentStructureFilePath(i_instanceTemporaryFolder);
			m_contentsSettingsFilePath = Path.Combine(i_instanceTemporaryFolder, CONTENTSSETTINGS_FILENAME);
			m_headerFooterImageSaveDirectoryPath = Path.Combine(i_instanceTemporaryFolder, HF_IMAGE_WRITE_DIRECTORY);
		}

		/// <summary>
		/// 一時フォルダ名を解除します。
		/// ドキュメント構成ファイルのパスも解除されます。
		/// </summary>
		internal override void ClearTemporaryFolderName()
		{
			// Only the derived paths are emptied. m_instanceTemporaryFolder keeps its value, and
			// SetStampManager, loadStampImages and loadHeaderFooterImages build their folders from
			// that field.
			m_documentStructureFilePath = string.Empty;
			m_contentsSettingsFilePath = string.Empty;
			m_headerFooterImageSaveDirectoryPath = string.Empty;
		}

		/// <summary>
		/// ドキュメント設定ファイルを読み込みます。
		/// </summary>
		/// <param name="i_binder">BinderTKのインスタンス</param>
		/// <param name="i_pdf">PDF文書モデル</param>
		internal override void Load(CDtBinder i_binder, CDtPDFModelAccessor i_pdf)
		{
			// Once Dispose(true) has set the disposed flag, this throws ObjectDisposedException
			// after logging its message; the same guard recurs in the methods below that check the
			// flag.
			if (m_disposed)
			{
				ObjectDisposedException exp = new ObjectDisposedException(GetType().FullName);
				CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", exp.Message, exp.InnerException);
				throw exp;
			}

			// The structure file is always extracted. The contents settings file is extracted only
			// when the binder has it stored, and deserializeContents falls back to a new contents
			// settings instance when no XML node is returned.
			i_binder.GetFile(m_storedDocumentStructureFilePath, m_documentStructureFilePath);

			if (i_binder.GetStoredFileInfo(m_storedContentsSettingsPath) != null)
			{
				i_binder.GetFile(m_storedContentsSettingsPath, m_contentsSettingsFilePath);
			}

			// deserialize works on this.Editor, which only the Initialize overloads assign, so one
			// of them has to have run. Failures other than OutOfMemoryException surface as
			// IOException.
			deserialize(i_binder);
		}

		/// <summary>
		/// ドキュメント設定ファイルを保存します。
		/// </summary>
		/// <param name="io_binder">BinderTKのインスタンス</param>
		/// <param name="i_editor">エディタ</param>
		/// <param name="i_device">デバイスクラスのインスタンス</param>
		internal override void Save(CDtBinder io_binder, CDtDocumentStructureEditor i_editor, CDtDevice i_device)
		{
			if (m_disposed)
			{
				ObjectDisposedException exp = new ObjectDisposedException(GetType().FullName);
				CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", exp.Message, exp.InnerException);
				throw exp;
			}

			try
			{
				// Device conflicts are resolved before writing, so the corrected tab paper source
				// is the one serialized. Any exception from this step is only logged, and the save
				// continues with the value unchanged.
				ResolveConflictForSave(i_device);
			}
			catch (Exception e)
			{
				CDtDefines.LOGGER.LogErrorException(e);
			}

			// Print info comes from the delegate given at construction. Without a delegate null is
			// passed on, and serialize then leaves the print mode alone.
			CDtPrintInfo printInfo = null;
			if (m_getPrintInfo != null)
			{
				printInfo = m_getPrintInfo();
			}

			// serialize writes the local structure and contents files first; only then are both
			// handed to setFile with their binder paths, so the binder receives the versions just
			// written.
			serialize(io_binder, printInfo, m_defaultPrintSettings);
			setFile(io_binder, m_storedDocumentStructureFilePath, m_documentStructureFilePath);
			setFile(io_binder, m_storedContentsSettingsPath, m_contentsSettingsFilePath);
		}

		/// <summary>
		/// 必要に応じて読み込んだドキュメント構成ファイルを、新バージョンに対応した形式に補完します
		/// </summary>
		/// <param name="i_binder">BinderTKインスタンス</param>
		/// <param name="io_editor">補完するために読み込んだドキュメント構成データ</param>
		internal override void Complement(CDtBinder i_binder, CDtDocumentStructureEditor io_editor)
		{
			if (m_disposed)
			{
				ObjectDisposedException exp = new ObjectDisposedException(GetType().FullName);
				CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", exp.Message, exp.InnerException);
				throw exp;
			}

			// Runs the same extraction and deserialize sequence as Load, including the copy of the
			// contents settings file only when it is stored in the binder.
			i_binder.GetFile(m_storedDocumentStructureFilePath, m_documentStructureFilePath);

			if (i_binder.GetStoredFileInfo(m_storedContentsSettingsPath) != null)
			{
				i_binder.GetFile(m_storedContentsSettingsPath, m_contentsSettingsFilePath);
			}

			deserialize(i_binder);
		}

		/// <summary>
		/// ドキュメント構成ファイルを破棄します。
		/// </summary>
		internal override void Close()
		{
			// Releases m_editDocument and empties the complement list without setting the disposed
			// flag, so methods that check the flag still run after Close. ComplementAttrList
			// returns null afterwards.
			if (m_editDocument != null)
			{
				m_editDocument.Dispose();
				m_editDocument = null;
			}

			if (m_complementAttrList != null)
			{
				m_complementAttrList.Clear();
				m_complementAttrList = null;
			}
		}

		/// <summary>
		/// 派生クラスで保持する、未解放のリソースを開放します。
		/// </summary>
		/// <param name="i_disposing">Disposeメソッドから呼び出されてここにくる場合はtrue、デストラクタからの場合はfalse</param>
		internal override void Dispose(bool i_disposing)
		{
			// State is released only on the Dispose path (true). The finalizer path (false)
			// releases nothing and leaves the flag unset. Once the flag is true, repeated calls do
			// nothing.
			if (!m_disposed)
			{
				if (i_disposing)
				{
					m_updateVariableFieldIDList = null;

					if (m_editDocument != null)
					{
						m_editDocument.Dispose();
						m_editDocument = null;
					}

					if (m_complementAttrList != null)
					{
						m_complementAttrList.Clear();
						m_complementAttrList = null;
					}

					m_disposed = true;
				}
			}
		}

		/// <summary>
		/// このインスタンスについての情報を文字列にして返します。
		/// </summary>
		/// <returns>このインスタンスについての情報を文字列にしたもの</returns>
		public override string ToString()
		{
			// Reading the coordinator field instead of the HeaderFooterImageCoordinator property
			// means formatting never creates the coordinator or its folder.
			return CIwToStringFormatter.Format(
				CultureInfo.CurrentCulture, new object[]{
					"Base", base.ToString(),
					"Editor", Editor,
					"HeaderFooterImageCoordinator", m_headerFooterImageCoordinator,
					"ComplementAttrList", m_complementAttrList
			});
		}

		/// <summary>
		/// ドキュメント構成ファイルのバインダ格納先(保存先)相対パスを取得する
		/// </summary>
		/// <returns>ドキュメント構成ファイルのバインダ格納先(保存先)相対パス</returns>
		internal static string GetStoredDocumentStructureFilePath()
		{
			// Being static, this can be called without an instance. The result is the identifier
			// joined with the file name, root/BinderEditor/DocumentSettings/DocumentStructure.ds.
			return DOCUMENT_SETTINGS_IDENTIFIER + DOCUMENT_STRUCTURE_FILENAME;
		}

		/// <summary>
		/// ドキュメント構成ファイルのファイルパスを取得する
		/// </summary>
		/// <param name="i_temporaryFolder">一時フォルダのパス</param>
		/// <returns>ドキュメント構成ファイルのファイルパス</returns>
		internal static string GetDocumentStructureFilePath(string i_temporaryFolder)
		{
			// The local file uses the same name as the binder entry. MakeTemporaryFolderName
			// stores this result as m_documentStructureFilePath.
			return Path.Combine(i_temporaryFolder, DOCUMENT_STRUCTURE_FILENAME);
		}

		/// <summary>
		/// エディタを初期化する。
		/// </summary>
		/// <param name="i_printInfo">印刷情報</param>
		internal void Initialize(CDtPrintInfo i_printInfo)
		{
			if (m_disposed)
			{
				ObjectDisposedException exp = new ObjectDisposedException(GetType().FullName);
				CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", exp.Message, exp.InnerException);
				throw exp;
			}

            // Builds an empty editor from the default print settings given to the constructor.
            // deserialize fills whatever editor is current, so one of the Initialize overloads is
            // called before Load.
            this.Editor = new CDtDocumentStructureEditor(m_defaultPrintSettings);
			this.Editor.SetPrintInfo(i_printInfo);
		}

		/// <summary>
		/// エディタを初期化する。
		/// その際、ドキュメントデータアクセスオブジェクトから、ドキュメント内容をコピーして初期化する。
		/// </summary>
		/// <param name="i_printInfo">印刷情報</param>
		/// <param name="i_printSettings">印刷設定</param>
		/// <param name="i_documentDataAccessObject">ドキュメントデータアクセスオブジェクト</param>
		/// <param name="i_chapterName">章名</param>
		internal void Initialize(CDtPrintInfo i_printInfo, CDtPrintSettings i_printSettings,
			IDtDocumentDataAccessObject i_documentDataAccessObject, string i_chapterName)
		{
			if (m_disposed)
			{
				ObjectDisposedException exp = new ObjectDisposedException(GetType().FullName);
				CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", exp.Message, exp.InnerException);
				throw exp;
			}

			// An existing editor is disposed before the new one is built from the document data.
			// The data access object reaches the editor constructor only if it is a
			// CDtDocumentCompositionEditor; otherwise null is passed.
			if (Editor != null)
			{
				Editor.Dispose();
				Editor = null;
			}

			this.Editor = new CDtDocumentStructureEditor(m_defaultPrintSettings, i_documentDataAccessObject as CDtDocumentCompositionEditor);
			this.Editor.SetPrintInfo(i_printInfo);
			// Chapter 0 is named directly after construction, so the editor has to start with at
			// least one chapter. The given print settings then replace the document-level
			// settings.
			this.Editor.GetChapter(0).Name = i_chapterName;
			this.Editor.SetDocumentPrintSettings(i_printSettings);
		}

		/// <summary>
		/// スタンプ関連の情報を初期化する。<br/>
		/// CDtDocumentStructureEditor#deserializeを呼んだ後に実行すること。<br/>
		/// </summary>
		internal void SetStampManager()
		{
			if (m_disposed)
			{
				ObjectDisposedException exp = new ObjectDisposedException(GetType().FullName);
				CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", exp.Message, exp.InnerException);
				throw exp;
			}

			// Does nothing when no stamp manager is stored. Otherwise the manager's stamp data
			// paths are pointed at the instance temporary folder, and the manager is written back
			// as the document's stamp setting.
			CDtStampManager manager = this.Editor.GetDocumentValue(DtAttribute.StampSetting) as CDtStampManager;
			if (manager != null)
			{
				manager.InitializeStampDataPath(m_instanceTemporaryFolder);
				this.Editor.SetDocumentValue(DtAttribute.StampSetting, manager);
			}
		}

		/// <summary>
		/// 印刷機の情報を使って、ドキュメント構成データの印刷設定を補完する。
		/// </summary>
		/// <param name="i_printSettings">印刷機の情報を含んだ印刷設定</param>
		/// <param name="i_defaultSettings">デフォルト印刷設定</param>
		/// <param name="i_device">印刷機インスタンス</param>
		/// <param name="i_majorVersion">ドキュメント構成ファイルに保存されているバージョン</param>
		/// <param name="i_minorVersion">ドキュメント構成ファイルに保存されているバージョン</param>
		internal void ComplementPrintSettings(
			CDtPrintSettings i_printSettings, CDtDefaultSettings i_defaultSettings, CDtDevice i_device,
			uint i_majorVersion, uint i_minorVersion)
		{
			if (m_disposed)
			{
				ObjectDisposedException exp = new ObjectDisposedException(GetType().FullName);
				CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", exp.Message, exp.InnerException);
				throw exp;
			}

			bool isNull = false;
			// Whether a stamp setting existed is captured before complementing, because the
			// complemented settings replace the document settings further down. When it was
			// missing, SetStampManager runs afterwards to set up any stamp manager the new
			// settings hold.
			object value = this.Editor.GetDocumentValue(DtAttribute.StampSetting);
			if (value == null)
			{
				isNull = true;
			}

			// The document-level settings are complemented against the device-aware settings and
			// the stored version, with m_complementAttrList passed along. The result serves as the
			// base for every chapter and page below.
			CDtPrintSettings complementSettings = CDtPrintSettingsComplementer.Complement(
				this.Editor.GetDocumentPrintSettings(),
				i_printSettings,
				i_majorVersion,
				i_minorVersion,
				m_complementAttrList);

			//ver3.xの場合のみ、印刷保証情報を訂正する
			if (i_majorVersion == PRINTABLE_AREA_CORRECTION_TARGET_VERSION)
			{
				// Only files whose major version equals 3 get their printable area replaced. The
				// area stays Rectangle.Empty when the paper ID is 0. Otherwise an active device
				// supplies the area for the paper ID and the PaperOrient value, and an inactive
				// one gives the default paper size at the origin; for example, width 2100 and
				// height 2970 give Rectangle(0, 0, 2100, 2970).
				Rectangle? printableArea = new Rectangle?(Rectangle.Empty);
				int paperID = (int)complementSettings.GetValue(DtAttribute.PaperSize);

				if (paperID != 0)
				{
					//ドキュメント構成に記録されている用紙変倍設定が変わっている場合は補完し直す
					if (i_device.IsActive)
					{
						int expansionSetting = (int)complementSettings.GetValue(DtAttribute.PaperOrient);
						printableArea = i_device.GetPrintableArea(paperID, expansionSetting);
					}
					else
					{
						printableArea = new Rectangle?(new Rectangle(0, 0, i_defaultSettings.PaperWidth, i_defaultSettings.PaperHeight));
					}
				}

				// The printable area is written for every version-3 file, including the empty
				// rectangle when no paper ID is set.
				complementSettings.SetValue(DtAttribute.PrintableArea, printableArea);
			}

			// From here on the editor holds the complemented document settings, and the chapter
			// and page passes read their current values after this replacement.
			this.Editor.SetDocumentPrintSettings(complementSettings);

			// 2.0ドキュメント等でスタンプ関連のデータが読み込まれていない場合の補完処理
			if (isNull)
			{
				SetStampManager();
			}

			#region 章レベルの印刷設定を補完

			int chapterCount = this.Editor.GetChapterCount();
			for (int index = 0; index < chapterCount; ++index)
			{
				// Chapter contents type and visibility read from the file are checked with
				// Enum.IsDefined. A numeric value with no declared member is reset to None or
				// Visible respectively before the chapter's print settings are complemented.
				CDtChapter chapter = this.Editor.GetChapter(index) as CDtChapter;

				// 章の種類が不正な値の場合はデフォルトの章に規定
				if (!Enum.IsDefined(typeof(DtChapterContentsType), chapter.ChapterContentsType))
				{
					chapter.ChapterContentsType = DtChapterContentsType.None;
				}

				// コンテンツ可視性が不正な値の場合はデフォルトの可視性に規定
				if (!Enum.IsDefined(typeof(DtContentsVisibility), chapter.ContentsVisibility))
				{
					chapter.ContentsVisibility = DtContentsVisibility.Visible;
				}

				CDtPrintSettings currentSettings = this.Editor.GetChapterPrintSettings(index);

				// アトリビュートの検査・補完
				CDtPrintSettings editSettings
					= CDtPrintSettingsComplementer.ComplementOfChapter(complementSettings, currentSettings, i_majorVersion, i_minorVersion);

				// Each chapter's settings are complemented against the complemented document
				// settings, not the raw file values, and are written back even when nothing
				// changed.
				this.Editor.SetChapterPrintSettings(index, editSettings);
			}

			#endregion 章レベルの印刷設定を補完

			#region ページレベルの印刷設定を補完

			// Pages are visited by their total index across all chapters, and each is complemented
			// against the same document-level result.
			int pageCount = this.Editor.GetTotalPageCount();
			for (int index = 0; index < pageCount; ++index)
			{
				CDtPrintSettings currentSettings = this.Editor.GetPagePrintSettings(index);

				// アトリビュートの検査・補完
				CDtPrintSettings editSettings
					= CDtPrintSettingsComplementer.ComplementOfPage(complementSettings, currentSettings, i_majorVersion, i_minorVersion);

				this.Editor.SetPagePrintSettings(index, editSettings);
			}

			#endregion ページレベルの印刷設定を補完
		}

		/// <summary>
		/// ドキュメント構成データに保存されている印刷設定等の使用端末に存在しない情報分の補正(再指定)
		/// </summary>
		/// <param name="i_device">デバイス</param>
		internal void ResolveConflictForSave(CDtDevice i_device)
		{
			if (m_disposed)
			{
				ObjectDisposedException exp = new ObjectDisposedException(GetType().FullName);
				CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", exp.Message, exp.InnerException);
				throw exp;
			}

			try
			{
				// The paper size is converted with the invariant culture, so a stored number or a
				// numeric string both yield an int. A mixed paper ID is replaced by its
				// small-paper fixed size before the bins are queried.
				int paperID = System.Convert.ToInt32(Editor.GetDocumentValue(DtAttribute.PaperSize), CultureInfo.InvariantCulture);

				bool isMixedPaper = CDtMixedPaperInformation.IsMixedPaper(paperID);
				if (isMixedPaper)
				{
					//混合紙の場合は定型サイズの給紙可否で判断する。
					paperID = CDtMixedPaperInformation.GetFixedPaperSizeID(paperID, DtComponentMixedPaper.SmallPaper);
				}

				DtPrintStyle printStyle = (DtPrintStyle)Editor.GetDocumentValue(DtAttribute.PrintStyle);
				int feedID = (int)Editor.GetDocumentValue(DtAttribute.TabPaperSource);

				// The current tab paper source is kept only when one of the device's bins for this
				// paper and print style has the same FeedID. Otherwise the first listed bin is
				// used, or 7 when the device lists none. For example, a stored feed 3 with bins 1
				// and 2 becomes 1.
				ReadOnlyCollection<DT_PAPERBININFO> binInfoList = i_device.GetIndexTabInfo(paperID, printStyle);
				bool isExistFeedID = false;
				foreach (DT_PAPERBININFO binInfo in binInfoList)
				{
					if (feedID == binInfo.FeedID)
					{
						isExistFeedID = true;
						break;
					}
				}

				if (isExistFeedID == false)
				{
					if (binInfoList.Count > 0)
					{
						Editor.SetDocumentValue(DtAttribute.TabPaperSource, binInfoList[0].FeedID);
					}
					else
					{
						Editor.SetDocumentValue(DtAttribute.TabPaperSource, 7);
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// ドキュメント構成エディタを再構築します。
		/// また、印刷可能領域を更新します。
		/// 結合する前に必ず呼び出します。
		/// </summary>
		/// <param name="i_document">PDF文書</param>
		internal void Reconstruct(CDtPDFModelAccessor i_document)
		{
			// After the editor rebuilds itself, each page index is turned into its composition
			// place and given the size of the PDF page at the same index. The PDF therefore needs
			// at least as many pages as the editor's total.
			Editor.Reconstruct();

			int pageCount = this.Editor.GetTotalPageCount();
			for (int index = 0; index < pageCount; ++index)
			{
				CDtCompositionPlace place = this.Editor.GetPositionFromPageIndex(index);
				Size size = i_document.GetPageSize(index);
				this.Editor.UpdatePaperSize(place, size);
			}
		}

		/// <summary>
		/// 現在のドキュメント構成ファイルバージョンでは利用できないアトリビュートを削除します。
		/// </summary>
		internal void RemoveUnusableAttribute()
		{
			// For each chapter, attributes missing from the chapter usable list are removed from
			// its settings, and the settings are written back only when at least one was found.
			// The same is then done for each page of that chapter against the page usable list.
			// Except yields the distinct set difference, so attributes A, B and C checked against
			// usable A and C leave B for removal.
			int chapterCount = this.Editor.GetChapterCount();
			for (int i = 0; i < chapterCount; ++i)
			{
				// 章単位
				CDtPrintSettings chapterPrintSettings = this.Editor.GetChapterPrintSettings(i);
				IList<DtAttribute> chapterAttrList = chapterPrintSettings.GetAttributeList();
				ReadOnlyCollection<DtAttribute> chapterUsableAttribute = CDtAttributeInformation.GetUsableIDList(DtAttributeTarget.Chapter);
				IEnumerable<DtAttribute> chapterUnusableAttribute = chapterAttrList.Except(chapterUsableAttribute);

				foreach (DtAttribute unusableAttr in chapterUnusableAttribute)
				{
					chapterPrintSettings.RemoveAttribute(unusableAttr);
				}

				if (chapterUnusableAttribute.Count() > 0)
				{
					this.Editor.SetChapterPrintSettings(i, chapterPrintSettings);
				}

				// ページ単位
				IList<int> pageIndexList = this.Editor.GetPageIndexListInChapter(i);

				foreach (int pageIndex in pageIndexList)
				{
					CDtPrintSettings pagePrintSettings = this.Editor.GetPagePrintSettings(pageIndex);
					IList<DtAttribute> pageAttrList = pagePrintSettings.GetAttributeList();
					ReadOnlyCollection<DtAttribute> pageUsableAttribute = CDtAttributeInformation.GetUsableIDList(DtAttributeTarget.Page);
					IEnumerable<DtAttribute> pageUnusableAttribute = pageAttrList.Except(pageUsableAttribute);

					foreach (DtAttribute unusableAttr in pageUnusableAttribute)
					{
						pagePrintSettings.RemoveAttribute(unusableAttr);
					}

					if (pageUnusableAttribute.Count() > 0)
					{
						this.Editor.SetPagePrintSettings(pageIndex, pagePrintSettings);
					}
				}
			}
		}

		#region serialize 関連メソッド

		/// <summary>
		/// シリアライズ処理を行います。
		/// </summary>
		/// <param name="io_binder">BinderTKのインスタンス</param>
		/// <param name="i_printInfo">印刷情報</param>
		/// <param name="i_defaultPrintSettings">デフォルトの印刷設定</param>
		private void serialize(CDtBinder io_binder, CDtPrintInfo i_printInfo, CDtPrintSettings i_defaultPrintSettings)
		{
			if (m_disposed)
			{
				ObjectDisposedException exp = new ObjectDisposedException(GetType().FullName);
				CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", exp.Message, exp.InnerException);
				throw exp;
			}

			CDtDocumentStructureEditor backupEditor = null;
			DtPrintMode printMode = DtPrintMode.DriverMode;
			try
			{
				// The caller's print mode is forced to DriverMode only while writing. It is put
				// back in finally, also when writing fails. Without print info there is none to force.
				if (i_printInfo != null)
				{
					printMode = i_printInfo.PrintMode;
					i_printInfo.PrintMode = DtPrintMode.DriverMode;
				}

				// Invalid stamp data is dropped before the copy is taken, so the restore in
				// finally does not bring it back. The copy holds the print settings as they were
				// before the save helpers rewrite them into file-format texts.
				this.Editor.DeleteInvalidStampData();
				backupEditor = this.Editor.Copy();

				// Header/footer image paths are set before the objects are serialized, and before
				// saveHeaderFooterImages reads them to find the files to store.
				updateHeaderFooterImagePath();

				// バージョン5のファイルと内容を統一するための処理
				saveDocumentPrintSettings();
				saveChapterPrintSettings();
				savePagePrintSettings();
				saveStampImages(io_binder);
				saveHeaderFooterImages(io_binder);

				// ComplementV5 runs after the per-level texts are set and just before the editor
				// is written to the local structure file. The contents settings file is written
				// right after.
				CDtPrintSettingsComplementer.ComplementV5(this.Editor, i_defaultPrintSettings);
				this.Editor.Serialize(m_documentStructureFilePath);

				serializeContents();
			}
			catch (OutOfMemoryException)
			{
				// OutOfMemoryException passes through unwrapped, including the one
				// saveHeaderFooterImages raises for return code 6. Every other failure becomes an
				// IOException that carries the original as its inner exception.
				throw;
			}
			catch (Exception exp)
			{
				throw new IOException("ドキュメント構成ファイルの書き込みに失敗しました", exp);
			}
			finally
			{
				if (backupEditor != null)
				{
					// Restoring from the copy undoes the compatibility attributes and complements
					// added for writing, leaving the live editor's print settings as they were
					// before the save, whether or not writing succeeded.
					restorePrintSettings(backupEditor);
					backupEditor.Dispose();
					backupEditor = null;
				}

				if (i_printInfo != null)
				{
					i_printInfo.PrintMode = printMode;
				}
			}
		}

		/// <summary>
		/// ヘッダー/フッタ画像のファイルパスを更新します
		/// </summary>
		private void updateHeaderFooterImagePath()
		{
			// The header and footer objects are fetched, given the parent of the header/footer
			// image folder, and set back. For example, T combined with HeaderFooterImages has the
			// parent T, the instance temporary folder.
			CDtHeaderFooter headerObject = Editor.GetDocumentValue(DtAttribute.HeaderFooterLayoutedPageSettings) as CDtHeaderFooter;
			CDtHeaderFooter footerObject = Editor.GetDocumentValue(DtAttribute.HeaderFooterDocumentPageSettings) as CDtHeaderFooter;
			CDtHeaderFooterImageCoordinator.SetHeaderFooterImageFileSaveDirectoryPath(
				Path.GetDirectoryName(m_headerFooterImageSaveDirectoryPath), headerObject, footerObject);

			Editor.SetDocumentValue(DtAttribute.HeaderFooterLayoutedPageSettings, headerObject);
			Editor.SetDocumentValue(DtAttribute.HeaderFooterDocumentPageSettings, footerObject);
		}

		/// <summary>
		/// ドキュメント印刷設定を保存します
		/// </summary>
		private void saveDocumentPrintSettings()
		{
			CDtPrintSettings printSettingsV53Later = this.Editor.GetDocumentPrintSettings(); // 直接PrintSettingsを操作するのを避ける為、コピーを用意します

			// Compatibility attributes are added first, so both the difference text and the full
			// text carry them. The difference is computed before ComplementV5_1Later changes the
			// settings, so it reflects the state before that step.
			setCompatibleAttributes(DtAttributeTarget.Document, printSettingsV53Later);

			CDtPrintSettings differenceSettings =
                           CDtPrintSettingsComplementer.GetDifferencePrintSettings(DtAttributeTarget.Document, printSettingsV53Later);

			string differenceSettingsXmlText = CDtPrintSettingsConverter.ToXmlTextOnNamespace(differenceSettings, DtPrintSettingsType.Normal);

			// loadDocumentPrintSettings reverses this: the full text replaces the document
			// settings, and the difference values are then applied on top.
			this.Editor.SetDocumentDifferencePrintSettings(differenceSettingsXmlText);

			CDtPrintSettingsComplementer.ComplementV5_1Later(DtAttributeTarget.Document, printSettingsV53Later);

			string printSettingsV51LaterXmlText = CDtPrintSettingsConverter.ToXmlTextOnNamespace(printSettingsV53Later, DtPrintSettingsType.Normal);

			this.Editor.SetDocumentPrintSettingsV5_1Later(printSettingsV51LaterXmlText);
		}

		/// <summary>
		/// 章印刷設定を保存します
		/// </summary>
		private void saveChapterPrintSettings()
		{
			for (int chapterIndex = 0, chapterCount = this.Editor.GetChapterCount(); chapterIndex < chapterCount; ++chapterIndex)
			{
				CDtPrintSettings printSettingsV53Later = this.Editor.GetChapterPrintSettings(chapterIndex); // 直接PrintSettingsを操作するのを避ける為、コピーを用意します

				// Each chapter follows the same order as the document: compatibility attributes,
				// then the difference text, then ComplementV5_1Later and the full text, all stored
				// by chapter index.
				setCompatibleAttributes(DtAttributeTarget.Chapter, printSettingsV53Later);


                CDtPrintSettings differenceSettings =
                           CDtPrintSettingsComplementer.GetDifferencePrintSettings(DtAttributeTarget.Chapter, printSettingsV53Later);

				string differenceSettingsXmlText = CDtPrintSettingsConverter.ToXmlTextOnNamespace(differenceSettings, DtPrintSettingsType.Normal);

                this.Editor.SetChapterDifferencePrintSettings(chapterIndex, differenceSettingsXmlText);

				CDtPrintSettingsComplementer.ComplementV5_1Later(DtAttributeTarget.Chapter, printSettingsV53Later);

                string printSettingsV51LaterXmlText = CDtPrintSettingsConverter.ToXmlTextOnNamespace(printSettingsV53Later, DtPrintSettingsType.Normal);

                this.Editor.SetChapterPrintSettingsV5_1Later(chapterIndex, printSettingsV51LaterXmlText);
			}
		}

		/// <summary>
		/// ページ印刷設定を保存します
		/// </summary>
		private void savePagePrintSettings()
		{
			for (int pageIndex = 0, pageCount = this.Editor.GetTotalPageCount(); pageIndex < pageCount; ++pageIndex)
			{
				CDtPrintSettings printSettingsV53Later = this.Editor.GetPagePrintSettings(pageIndex); // 直接PrintSettingsを操作するのを避ける為、コピーを用意します

				setCompatibleAttributes(DtAttributeTarget.Page, printSettingsV53Later);

				// Pages get no difference text. Only ComplementV5_1Later is applied, because
				// setCompatibleAttributes changes nothing for pages, and the text goes to the
				// V5_3Later slot that loadPagePrintSettings reads.
				CDtPrintSettingsComplementer.ComplementV5_1Later(DtAttributeTarget.Page, printSettingsV53Later);

				string printSettingsV51LaterXmlText = CDtPrintSettingsConverter.ToXmlTextOnNamespace(printSettingsV53Later, DtPrintSettingsType.Normal);

				this.Editor.SetPagePrintSettingsV5_3Later(pageIndex, printSettingsV51LaterXmlText);
			}
		}

		/// <summary>
		/// 各変更前ファイルフォーマット互換のアトリビュートを対象のPrintSettingsに設定します
		/// </summary>
		/// <param name="i_target">対象のPrintSettingsの種別</param>
		/// <param name="io_printSettings">対象のPrintSettings</param>
		private static void setCompatibleAttributes(DtAttributeTarget i_target, CDtPrintSettings io_printSettings)
		{
			////////////////////////////////////////////////////////////////////////////////////////////
			// V5.1時点で整理され、他フォーマットのPrintSettingsには含めないDtAttribute一覧
			//
			// 1. ドキュメント印刷設定
			//   - 用紙変倍           : (やめた)
			//   - カバー             : DtAttribute.Covers
			//   - 表紙/裏表紙        : DtAttribute.Cover
			//   - リーフ挿入         : DtAttribute.Leaf
			//   - ブックマーク       : DtAttribute.Bookmark
			//   - 黒塗り             : DtAttribute.BookmarkFilling
			//   - しおり             : DtAttribute.Shiori
			//
			// 2. 章印刷設定
			//   - カバー             : DtAttribute.Covers
			//   - 表紙/裏表紙に印刷  : DtAttribute.Cover
			//   - 背表紙             : DtAttribute.Spine
			//   - 背表紙に印刷       : DtAttribute.ShowString
			//   - リーフ挿入         : DtAttribute.Leaf
			//   - ブックマーク       : DtAttribute.Bookmark
			//   - 黒塗り             : DtAttribute.BookmarkFilling
			//   - しおり             : DtAttribute.Shiori
			//
			// 3. ページ印刷設定
			//   - リーフ画像         : DtAttribute.LeafImage
			//   - 白紙                : DtAttribute.BlankPage
			//   - 白紙部のステープル : DtAttribute.StapleBlankPage
			//   - 白紙部のヘッた     : DtAttribute.HeaderFooterForBlankPage
			//   - 白紙部に印刷       : DtAttribute.PrintAreaExtensionBlankPage
			//   - 両面印刷ページ     : DtAttribute.WhitePaperInsertionDuplex
			//   - 白紙上面挿入       : DtAttribute.WhitePaperInsertionTop
			//   - 白紙下面挿入       : DtAttribute.WhitePaperInsertionBottom
			//   - 白紙上面ページ     : DtAttribute.BlankSheetUpperOnly
			//   - 白紙下面印刷       : DtAttribute.BlankSheetLowerOnly
			//   - 置換ページ抑止     : DtAttribute.UnReplaceFillInsertedPaper
			////////////////////////////////////////////////////////////////////////////////////////////

			if (i_target == DtAttributeTarget.Document)
			{
				// 用紙変倍は、「画面表示用印刷領域の使用」でも判断できるため、全バージョンでサポート
				if (io_printSettings.IsExistAttribute(DtAttribute.ScaleAccordingPrintArea))
				{
					// FitPrintableArea is derived only when ScaleAccordingPrintArea exists. It is
					// true only for FitPrintArea and false for any other mode.
					DtScaleAccordingPrintArea scaleMode = (DtScaleAccordingPrintArea)io_printSettings.GetValue(DtAttribute.ScaleAccordingPrintArea);

					bool previousValue = false;
					if (scaleMode == DtScaleAccordingPrintArea.FitPrintArea)
					{
						previousValue = true;
					}

					io_printSettings.SetValue(DtAttribute.FitPrintableArea, previousValue);
				}
			}
			else if (i_target == DtAttributeTarget.Chapter)
			{
				// カバーに関する設定 (V5.2)
				setCompatibleAttributesForChapter(io_printSettings);

				// 背表紙に関する設定 (V5.3)
				// ※読み込み時には背表紙の有無によって制御しているので、書き込み時の制御は行わない
			}
			else if (i_target == DtAttributeTarget.Page)
			{
				// 元々、単一アトリビュートの名前に対する仕様変更しか含んでいないので、後方互換処理無し
			}
		}

		/// <summary>
		/// カバーの印刷設定を、各変更前ファイルフォーマット互換のアトリビュートに格納する
		/// </summary>
		/// <param name="io_printSettings"></param>
		private static void setCompatibleAttributesForChapter(CDtPrintSettings io_printSettings)
		{
			// カバー関連の分配
			Tuple<DtAttribute, DtAttribute>[] coverAttrSetList = 
				{ Tuple.Create(DtAttribute.FrontCoverSheetPrint, DtAttribute.FrontCover)
				, Tuple.Create(DtAttribute.BackCoverSheetPrint,  DtAttribute.FrontCover)
				, Tuple.Create(DtAttribute.FrontSpineSheetPrint, DtAttribute.FrontSpine)
				, Tuple.Create(DtAttribute.BackSpineSheetPrint,  DtAttribute.FrontSpine)
				, Tuple.Create(DtAttribute.FrontCoverSheetString, DtAttribute.FrontCoverSheetHeaderFooter)
				, Tuple.Create(DtAttribute.BackCoverSheetString,  DtAttribute.FrontCoverSheetHeaderFooter)
				, Tuple.Create(DtAttribute.FrontSpineSheetString, DtAttribute.FrontSpineSheetHeaderFooter)
				, Tuple.Create(DtAttribute.BackSpineSheetString,  DtAttribute.FrontSpineSheetHeaderFooter) };

			// Each new per-sheet boolean is mapped onto an older shared attribute, with front and
			// back both mapped onto the same one, and header/footer pairs map true to AllPage and
			// false to OnlyBody. A missing old value is set from the new one, a false new value
			// overrides a differing old value, and a true new value leaves an existing old value
			// alone. For example, with front true, back false and FrontCover absent, the first
			// pair sets FrontCover to true and the second sees a difference and sets it to false.
			foreach (var attrSet in coverAttrSetList)
			{
				DtAttribute newAttr = attrSet.Item1;
				DtAttribute oldAttr = attrSet.Item2;

				if (io_printSettings.IsExistAttribute(newAttr))
				{
					var oldAttrValue = io_printSettings.GetValue(oldAttr);
					// The new attribute is cast to bool, so it has to hold a boolean when present.
					// The old value is compared after a cast to the mapped type, and only when it
					// is not null.
					bool newAttrValue = (bool)io_printSettings.GetValue(newAttr);

					object defaultValue = null;
					bool isDifferValue = false;

					if(oldAttr == DtAttribute.FrontCoverSheetHeaderFooter || oldAttr == DtAttribute.FrontSpineSheetHeaderFooter)
					{
						defaultValue = newAttrValue ? DtHeaderFooterCountMode.AllPage : DtHeaderFooterCountMode.OnlyBody;
						isDifferValue = (oldAttrValue != null) && ((DtHeaderFooterCountMode)defaultValue != (DtHeaderFooterCountMode)oldAttrValue);
					}
					else
					{
						defaultValue = newAttrValue;
						isDifferValue = (oldAttrValue != null) && ((bool)defaultValue != (bool)oldAttrValue);
					}

					if (oldAttrValue == null)
					{
						io_printSettings.SetValue(oldAttr, defaultValue);
					}
					else if (!newAttrValue)
					{
						// 新規に追加されたアトリビュート値がfalseで、現在の値がtrueの場合はfalseを退避する (falseで読める訳ではないので、強制trueのお客様のフォーマットならデフォルト値になる)
						// 新規に追加されたアトリビュート値がfalseで、現在の値もfalseの場合はなにもしない
						if (isDifferValue)
						{
							io_printSettings.SetValue(oldAttr, defaultValue);
						}
					}

					// 新規に追加されたアトリビュート値がtrueで、現在の値がfalseの場合はfalseを退避する (読み出し時はfalseを設定するだけで、tureを設定しなおしている)
					// それ以外は退避する必要がないので、なにもしない
				}
			}
		}

		/// <summary>
		/// スタンプ画像ファイルを保存します
		/// </summary>
		/// <param name="io_binder">BinderTKインスタンス</param>
		private void saveStampImages(CDtBinder io_binder)
		{
			CDtStampManager manager = this.Editor.GetDocumentValue(DtAttribute.StampSetting) as CDtStampManager;

			if (manager != null)
			{
				// バイナリ形式に戻してドキュメント構成ファイルに保存するために念のため設定しておく
				manager.Base64 = false;

				// Each image stamp's local file is stored under the stamp image identifier plus
				// its file name, so a.png becomes
				// root/BinderEditor/DocumentSettings/StampImages/a.png. loadStampImages extracts
				// with the same rule.
				foreach (CDtStampData stampData in manager.StampList)
				{
					if (stampData.StampType == DtStampDataType.Image)
					{
						// 画像タイプの場合はバインダにも画像ファイルを保存する
						CDtStampDataImage stampDataImage = stampData as CDtStampDataImage;

						// バインダ内の格納先ファイルパスを確定する
						string storedFile = STAMP_IMAGE_IDENTIFIER + Path.GetFileName(stampDataImage.ImageFile);

						setFile(io_binder, storedFile, stampDataImage.ImageFile);
					}
				}
			}
		}

		/// <summary>
		/// ヘッダー/フッタ画像ファイルを保存します
		/// </summary>
		/// <param name="i_binder">BinderTKインスタンス</param>
		private void saveHeaderFooterImages(CDtBinder i_binder)
		{
			try
			{
				// 保存ヘッダー/フッタ名がバインダ内で重複するとエラーが発生するため、先に同名のファイルを削除します
				CDtStoredFileArray storedFileInfos = i_binder.GetStoredFileArray();
				// Every stored path containing the header/footer image identifier is removed, so
				// images no longer referenced by the header or footer do not remain in the binder
				// after the save.
				for (int index = 0; index < storedFileInfos.Length; index++)
				{
					CDtStoredFileInfo storedFileInfo = storedFileInfos[index];
					if (storedFileInfo.StoredFilePath.Contains(HF_IMAGE_IDENTIFIER))
					{
						i_binder.DeleteStoredFile(storedFileInfo.StoredFilePath);
					}
				}

				// ヘッダー/フッタ画像ファイルを全て保存します
				CDtHeaderFooter headerObject = Editor.GetDocumentValue(DtAttribute.HeaderFooterLayoutedPageSettings) as CDtHeaderFooter;
				CDtHeaderFooter footerObject = Editor.GetDocumentValue(DtAttribute.HeaderFooterDocumentPageSettings) as CDtHeaderFooter;
				IList<string> filePaths = CDtHeaderFooterImageCoordinator.GetHeaderFooterImageFilePath(headerObject, footerObject);

				foreach (string path in filePaths)
				{
					// Only referenced files that exist locally are stored, each under the
					// identifier plus its file name. Missing files are skipped without an error.
					if (File.Exists(path))
					{
						setFile(i_binder
							   , HF_IMAGE_IDENTIFIER + Path.GetFileName(path)
							   , path);
					}
				}
			}
			catch (CIwException exp)
			{
				// A CIwException with return code 6 is turned into OutOfMemoryException, which
				// serialize lets through unwrapped. Other codes are rethrown unchanged and become
				// IOException there.
				if (exp._ReturnCode == 6)
				{
					throw new OutOfMemoryException("BinderTKでメモリ不足が発生しました", exp);
				}

				throw;
			}
		}

		/// <summary>
		/// 目次設定を保存します
		/// </summary>
		private void serializeContents()
		{
			// The contents settings are serialized as XML with the ContentsSettings root element
			// into the local path, and Save then hands that file to the binder.
			CDtContentsSettings settings = this.Editor.GetContentsSettings();
			string settingsXml = CDtXmlSerializer.ToXml(XML_ELEMENTNAME_CONTENTSSETTINGS, settings);
			CDtXmlSerializer.Save(m_contentsSettingsFilePath, settingsXml);
		}

		/// <summary>
		/// 印刷設定を復元する
		/// </summary>
		/// <param name="i_backupEditor">バックアップ用のドキュメント構成エディタ</param>
		private void restorePrintSettings(CDtDocumentStructureEditor i_backupEditor)
		{
			// ドキュメント全体の印刷設定
			CDtPrintSettings documentSettings = i_backupEditor.GetDocumentPrintSettings();
			this.Editor.SetDocumentPrintSettings(documentSettings);

			// Chapters and pages are walked by chapter index and position within the chapter,
			// using the current editor's counts, so the copy taken in serialize has to have the
			// same chapters and pages.
			for (int chapterIndex = 0, chapterCount = this.Editor.GetChapterCount(); chapterIndex < chapterCount; ++chapterIndex)
			{
				// 章の印刷設定
				CDtPrintSettings chapterSettings = i_backupEditor.GetChapterPrintSettings(chapterIndex);
				this.Editor.SetChapterPrintSettings(chapterIndex, chapterSettings);

				for (int place = 0, pageCount = this.Editor.GetPageCountInChapter(chapterIndex); place < pageCount; ++place)
				{
					// ページの印刷設定
					CDtCompositionPlace pagePlace = new CDtCompositionPlace(chapterIndex, place);
					CDtPrintSettings pageSettings = i_backupEditor.GetPagePrintSettings(pagePlace);
					this.Editor.SetPagePrintSettings(pagePlace, pageSettings);
				}
			}
		}
		#endregion serialize 関連メソッド

		#region deserialize 関連メソッド

		/// <summary>
		/// デシリアライズ処理を行います。
		/// </summary>
		/// <param name="i_binder">BinderTKインスタンス</param>
		private void deserialize(CDtBinder i_binder)
		{
			if (m_disposed)
			{
				ObjectDisposedException exp = new ObjectDisposedException(GetType().FullName);
				CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", exp.Message, exp.InnerException);
				throw exp;
			}

			try
			{
				// The structure file fills the editor first, because every later step reads from
				// it. Stamp and header/footer images are extracted last, once their settings are
				// in place.
				this.Editor.Deserialize(m_documentStructureFilePath);
				deserializeContents();

				// バージョン5のファイルと内容を統一するための処理
				loadDocumentPrintSettings();
				loadChapterPrintSettings();
				loadPagePrintSettings();
				loadStampImages(i_binder);
				loadHeaderFooterImages(i_binder);
			}
			catch (OutOfMemoryException)
			{
				// OutOfMemoryExceptionの場合も例外処理
				throw;
			}
			catch (Exception exp)
			{
				throw new IOException("ドキュメント構成ファイルの読み込みに失敗しました", exp);
			}
		}

		/// <summary>
		/// ドキュメント印刷設定を読込みます
		/// </summary>
		private void loadDocumentPrintSettings()
		{
			string printSettingsV51LaterXmlText = this.Editor.GetDocumentPrintSettingsV5_1Later();

			// An empty or missing full text leaves the settings deserialized from the structure
			// file unchanged.
			if (!string.IsNullOrEmpty(printSettingsV51LaterXmlText))
			{
				CDtPrintSettings printSettings = CDtPrintSettingsConverter.FromXmlText(printSettingsV51LaterXmlText, false);

				this.Editor.SetDocumentPrintSettings(printSettings);
			}

			string differenceSettingsXmlText = this.Editor.GetDocumentDifferencePrintSettings();

			if (!string.IsNullOrEmpty(differenceSettingsXmlText))
			{
				CDtPrintSettings differencePrintSettings
					= CDtPrintSettingsConverter.FromXmlText(differenceSettingsXmlText, false);

				IList<DtAttribute> attrs = differencePrintSettings.GetAttributeList();

				foreach (DtAttribute attr in attrs)
				{// 印刷設定のアトリビュートループ

					object objectValue = differencePrintSettings.GetValue(attr);
					// Each attribute of the difference text is written onto the document value one
					// by one, overriding the full text. The difference slot is then emptied, so a
					// later load finds nothing left to apply.
					this.Editor.SetDocumentValue(attr, objectValue);

				}// 印刷設定のアトリビュートループ
				this.Editor.SetDocumentDifferencePrintSettings(string.Empty);
			}
		}

		/// <summary>
		/// 章印刷設定を読込みます
		/// </summary>
		private void loadChapterPrintSettings()
		{
			// Chapters repeat the document steps by index: the full text replaces the chapter
			// settings, then the difference values are set one by one and the slot is cleared.
			for (int chapterIndex = 0, chapterCount = this.Editor.GetChapterCount(); chapterIndex < chapterCount; ++chapterIndex)
			{
				string printSettingsV51LaterXmlText = this.Editor.GetChapterPrintSettingsV5_1Later(chapterIndex);

				if (!string.IsNullOrEmpty(printSettingsV51LaterXmlText))
				{
					CDtPrintSettings printSettings = CDtPrintSettingsConverter.FromXmlText(printSettingsV51LaterXmlText, false);

					this.Editor.SetChapterPrintSettings(chapterIndex, printSettings);
				}

				string differenceSettingsXmlText = this.Editor.GetChapterDifferencePrintSettings(chapterIndex);

				if (!string.IsNullOrEmpty(differenceSettingsXmlText))
				{
					CDtPrintSettings differencePrintSettings
					= CDtPrintSettingsConverter.FromXmlText(differenceSettingsXmlText, false);

					IList<DtAttribute> attrs = differencePrintSettings.GetAttributeList();

					foreach (DtAttribute attr in attrs)
					{// 印刷設定のアトリビュートループ

						object objectValue = differencePrintSettings.GetValue(attr);
						this.Editor.SetChapterValue(chapterIndex, attr, objectValue);

					}// 印刷設定のアトリビュートループ
					this.Editor.SetChapterDifferencePrintSettings(chapterIndex, string.Empty);
				}
			}
		}

		/// <summary>
		/// ページ印刷設定の読込み、及びページレベル可変情報フィールドID指定の更新処理を行います
		/// </summary>
		private void loadPagePrintSettings()
		{
			for (int pageIndex = 0, pageCount = this.Editor.GetTotalPageCount(); pageIndex < pageCount; ++pageIndex)
			{
				string printSettingsV51LaterXmlText = this.Editor.GetPagePrintSettingsV5_3Later(pageIndex);

				if (!string.IsNullOrEmpty(printSettingsV51LaterXmlText))
				{
					CDtPrintSettings printSettings = CDtPrintSettingsConverter.FromXmlText(printSettingsV51LaterXmlText, false);

					this.Editor.SetPagePrintSettings(pageIndex, printSettings);
				}

				// ここでページレベルの可変情報フィールドIDを更新しておく
				if (m_updateVariableFieldIDList != null)
				{
					// The variable field ID callback runs for every page, whether or not a text
					// was found, after that page's settings have been set.
					m_updateVariableFieldIDList(pageIndex);
				}
			}
		}

		/// <summary>
		/// 目次設定を読み込みます。
		/// </summary>
		private void deserializeContents()
		{
			// A node that does not convert to CDtContentsSettings is logged and raises
			// IOException, which deserialize wraps again. When no node is returned, a new instance
			// from CreateInstance is used instead.
			XmlNode settingsXml = CDtXmlSerializer.Open(m_contentsSettingsFilePath);
			if (settingsXml != null)
			{
				CDtContentsSettings settings
					= CDtXmlSerializer.ToObject(settingsXml, XML_ELEMENTNAME_CONTENTSSETTINGS) as CDtContentsSettings;
				if (settings == null)
				{
					IOException exp = new IOException("目次設定の復元に失敗しました");
					CDtDefines.LOGGER.LogError("{0}", exp.Message);
					throw exp;
				}

				this.Editor.SetContentsSettings(settings);
			}
			else
			{	// 目次設定が保存されていないときは新規作成を行う
                this.Editor.SetContentsSettings(CDtContentsSettings.CreateInstance());
			}
		}

		/// <summary>
		/// スタンプ画像を読み込みます
		/// </summary>
		/// <param name="i_binder">BinderTKインスタンス</param>
		private void loadStampImages(CDtBinder i_binder)
		{
			CDtStampManager manager = this.Editor.GetDocumentValue(DtAttribute.StampSetting) as CDtStampManager;

			if (manager != null)
			{
				// Stamp data paths are pointed at the instance temporary folder before extraction,
				// and the StampImages folder beneath it is created when missing, so that each
				// extracted file has a destination.
				manager.InitializeStampDataPath(m_instanceTemporaryFolder);
				this.Editor.SetDocumentValue(DtAttribute.StampSetting, manager);

				// スタンプ画像の取り出し先フォルダがなければ作成
				string stampFileWriteDirectory = Path.Combine(m_instanceTemporaryFolder, "StampImages");
				if (!Directory.Exists(stampFileWriteDirectory))
				{
					Directory.CreateDirectory(stampFileWriteDirectory);
				}

				foreach (CDtStampData stampData in manager.StampList)
				{
					if (stampData.StampType == DtStampDataType.Image)
					{
						CDtStampDataImage stampDataImage = stampData as CDtStampDataImage;

						// バインダ内の格納先ファイルパスを確定する
						string storedFile = STAMP_IMAGE_IDENTIFIER + Path.GetFileName(stampDataImage.ImageFile);
						// Each image stamp is extracted from the identifier plus its file name to
						// the stamp's ImageFile path, the reverse of saveStampImages.
						i_binder.GetFile(storedFile, stampDataImage.ImageFile);
					}
				}
			}
		}

		/// <summary>
		/// ヘッダー/フッタ画像のファイルパスを取得/格納します
		/// </summary>
		/// <param name="i_binder">BinderTKインスタンス</param>
		private void loadHeaderFooterImages(CDtBinder i_binder)
		{
			// ヘッダー/フッタ画像の取り出し先フォルダがなければ作成
			string write_directory = Path.Combine(m_instanceTemporaryFolder, HF_IMAGE_WRITE_DIRECTORY);
			// The extraction folder is built from m_instanceTemporaryFolder. After
			// MakeTemporaryFolderName it equals m_headerFooterImageSaveDirectoryPath.
			if (!Directory.Exists(write_directory))
			{
				Directory.CreateDirectory(write_directory);
			}

			// ヘッダー/フッタ画像を全て取り出します
			CDtHeaderFooter headerObject = Editor.GetDocumentValue(DtAttribute.HeaderFooterLayoutedPageSettings) as CDtHeaderFooter;
			CDtHeaderFooter footerObject = Editor.GetDocumentValue(DtAttribute.HeaderFooterDocumentPageSettings) as CDtHeaderFooter;
			// Relative image paths in the header and footer are made absolute against the parent
			// of the image folder, the reverse of updateHeaderFooterImagePath. Only objects that
			// are not null are written back.
			CDtHeaderFooterImageCoordinator.ConvertHeaderFooterImageFilePathRelativeToAbsolutely(Path.GetDirectoryName(m_headerFooterImageSaveDirectoryPath), headerObject, footerObject);

			if (headerObject != null)
			{
				Editor.SetDocumentValue(DtAttribute.HeaderFooterLayoutedPageSettings, headerObject);
			}
			if (footerObject != null)
			{
				Editor.SetDocumentValue(DtAttribute.HeaderFooterDocumentPageSettings, footerObject);
			}

			IList<string> filePaths = CDtHeaderFooterImageCoordinator.GetHeaderFooterImageFilePath(headerObject, footerObject);
			foreach (string path in filePaths)
			{
				string imageFileName = Path.GetFileName(path);
				// Each image is extracted by file name from the header/footer identifier into the
				// extraction folder. For example, b.png goes from
				// root/BinderEditor/DocumentSettings/HeaderFooterImages/b.png to b.png in that
				// folder.
				i_binder.GetFile(HF_IMAGE_IDENTIFIER + imageFileName
								, Path.Combine(write_directory, imageFileName));
			}
		}
		#endregion deserialize 関連メソッド
	}
}
