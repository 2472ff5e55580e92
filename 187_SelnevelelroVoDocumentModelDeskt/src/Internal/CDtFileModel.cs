/*
 * Holds one open document and routes page and chapter edits, printing, export, import, redaction
 * and page rendering to whichever model is live: a plain PDF in m_pdfModel, or a binder behind
 * m_binderAccessor for IWB files, IWD conversions and new documents. The PdfModel property hides
 * that switch, and createBinderFileFromPdfModel promotes a plain PDF to a binder whenever a
 * binder-only operation needs one. Edits are built as command objects and run through
 * CDtEditCommand, with print-setting conflict resolution when a binder exists and editor-only
 * otherwise. Change notices from the editor, PDF model, binder, printer and image accessor all
 * pass through tryNotifyChangeInformation into a caching notify controller, which forwards them to
 * NotifyChangeCommand. CreateDocument refuses to run while a document is still loaded, and import
 * calls must sit between PrepareImport and ClearupImport.
 */
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.PageSize;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.Common.ImageLib;
using Selnevel.elroVo.DocumentModel;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.BatesNumber;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.Common.Thumbnail;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit;
using static Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit.CDtEditCommand;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

using DrawingSize = System.Drawing.Size;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal
{
	/// <summary>
	/// ファイルモデル.
	/// </summary>
	internal class CDtFileModel : IDisposable, IDtBinderDocument, IDtVariableSettings, IDtDocumentOutput ,IDtMergeLayoutSettings, IDtImageDocument, IDtBlackOut
	{
		#region 定数
		/// <summary>
		/// ログに記録するためのクラス名を表します。
		/// </summary>
		private const string LOG_CLASS_NAME = "CDtFileModel";

		/// <summary>
		/// PortionDocumentクラスで使用する定数/型
		/// </summary>
		private const string PORTION_DOCUMENT_FILE = "PortionDocument.xml";      // ファイル名
		/// <summary>
		/// The three portion file names are fixed so that ExportPortionDocument,
		/// importPortionDocument and DeletePortionDocument all look for the same files inside one
		/// directory. The manuscript name is written into the portion file only when at least one
		/// page is exported, so an export with no pages records an empty manuscript name and writes
		/// no PDF.
		/// </summary>
		private const string PORTION_COMPOSITION_FILE = "Composition.bin";       // ファイル名
		private const string PORTION_MANUSCRIPT_FILE = "Manuscript.pdf";         // ファイル名

		/// <summary>
		/// テンポラリフォルダ接頭辞
		/// </summary>
		private const string ORIGINAL_TEMPFOLDER_PREFIX = "Original";
		/// <summary>
		/// Folder prefixes passed to CDtTemporaryFolderCreater.Create under the local DocumentModel
		/// temp path plus a DDM subfolder. Original is used by copyOpenedFileThreadStarter for the
		/// copy of the opened PDF, and Iwb by saveTemporaryIwbFile for the working binder file that
		/// SavePdf makes for documents that were opened or saved as IWB.
		/// </summary>
		private const string IWB_TEMPFOLDER_PREFIX = "Iwb";

		/// <summary>
		/// PDFメタデータのキー
		/// </summary>
		private const string PDF_METADATA_KEY_TITLE = "Title";
		/// <summary>
		/// Keys used by getPdfMetaDataTable when exporting to PDF. Title, Subject and Keywords are
		/// read back from the live PDF model, while Author and Creator always come from
		/// CDtBinderAccessor, so the exported file takes two of its five entries from the binder
		/// side rather than from the source document.
		/// </summary>
		private const string PDF_METADATA_KEY_AUTHOR = "Author";
		private const string PDF_METADATA_KEY_SUBJECT = "Subject";
		private const string PDF_METADATA_KEY_KEYWORDS = "Keywords";
		private const string PDF_METADATA_KEY_CREATOR = "Creator";

		#endregion 定数

		#region フィールド
		/// <summary>
		/// モデルID
		/// </summary>
		private string m_modelId;

		/// <summary>
		/// 破棄済みかどうか
		/// </summary>
		private bool m_disposed;

		/// <summary>
		/// PDFモデル（Binder未作成時）
		/// </summary>
		private CDtPDFModel m_pdfModel;

		/// <summary>
		/// ドキュメント編集クラス
		/// </summary>
		private CDtDocumentEditor m_documentEditor;

		/// <summary>
		/// バインダアクセサ
		/// </summary>
		private CDtBinderAccessor m_binderAccessor;

		/// <summary>
		/// 可変文章情報アクセサ
		/// </summary>
		private CDtExtraDataAccessor m_extraDataAccessor;

		/// <summary>
		/// ドキュメント構造情報
		/// </summary>
		private IDtDocumentDataAccessObject m_documentDataAccessObject;

		/// <summary>
		/// イメージモデルアクセサ
		/// </summary>
		private CDtImageAccessor m_imageAccessor;

		/// <summary>
		/// ドキュメント名
		/// </summary>
		private string _documentName;

		/// <summary>
		/// プリンター
		/// </summary>
		private CDtPrinter _printer;

		/// <summary>
		/// インポート中かどうか
		/// </summary>
		private bool m_isImporting;

		/// <summary>
		/// 変更通知コントローラー
		/// </summary>
		private CDtChangeEventArgsController _basicNotifyController;

		/// <summary>
		/// バックグラウンドインポート時の変更通知コントローラー
		/// </summary>
		private CDtChangeEventArgsController _backgroundImportNotifyController;

		/// <summary>
		/// 変更履歴管理
		/// </summary>
		private CDtChangeHistoryManager m_changeHistoryManager;

		/// <summary>
		/// レイアウトマージ用ヘッダー・フッター設定
		/// </summary>
		private CDtHFSettings m_mergeLayoutHFSettings;

		/// <summary>
		/// 各機能に対する設定
		/// </summary>
		private CDtDocumentModelSettings m_documentModelSettings;

		/// <summary>
		/// オープンしたPDFファイルのパス
		/// </summary>
		private string m_openedPdfFilePath;

		/// <summary>
		/// オリジナル文書コピー用スレッド
		/// </summary>
		private System.Threading.Thread m_copyOriginalDocumentThread;

		/// <summary>
		/// オリジナル文書コピー完了イベント
		/// </summary>
		private System.Threading.ManualResetEvent m_copyOriginalDocumentCompletionEvent;

		/// <summary>
		/// オリジナル文書用テンポラリフォルダ
		/// </summary>
		private string m_originalDocumentTemporaryFolder;

		/// <summary>
		/// IWBオリジナル文書としてセットするファイルパス
		/// </summary>
		private string m_filePathToSetAsIwbOriginalDocument;

		/// <summary>
		/// IWBとして開かれているかどうか
		/// </summary>
		private bool m_isIwbOpened;

		/// <summary>
		/// テンポラリIWBファイルのパス
		/// </summary>
		private string m_temporaryIwbFilePath;

		/// <summary>
		/// テンポラリIWBフォルダのパス
		/// </summary>
		private string m_temporaryIwbFolderPath;

		/// <summary>
		/// InitializePrint()実行済みかどうか
		/// </summary>
		private bool m_isExecutedInitializePrint;

		/// <summary>
		/// PDF/A準拠情報のキャッシュ
		/// </summary>
		private bool? m_isCompliantWithPdfA;

		/// <summary>
		/// デバイス能力変更通知コールバック
		/// </summary>
		private NotifyChangedDeviceCapabilities m_notifyChangedDeviceCapabilitiesCallback;
		#endregion フィールド

		#region プロパティ
		/// <summary>
		/// ドキュメントの種別を取得.
		/// </summary>
		public DtDocumentType DocumentType { get; private set; }

		/// <summary>
		/// オープン状態を表すオブジェクトを取得.
		/// </summary>
		public CDtOpenState OpenState { get; private set; }

		#region IF
		/// <summary>
		/// 変更通知コマンドを取得または設定.
		/// </summary>
		public ICommand NotifyChangeCommand { get; set; }

		/// <summary>
		/// ネイティブDLLのCDtPDFModel管理クラスを取得.
		/// </summary>
		public CDtPDFModel PdfModel
		{
			get
			{
				// Binder first: once m_binderAccessor exists, its PDF model is returned even if
				// that is still null, and m_pdfModel is ignored. This happens briefly between
				// createBinderAccessor and CreateBinderFile, and also while
				// createBinderFileFromPdfModel runs, so code in those windows must not rely on
				// PdfModel being the plain model.
				CDtPDFModel ret = m_pdfModel;
				if (m_binderAccessor != null)
				{
					ret = m_binderAccessor.GetPdfModel();
				}
				return ret;
			}
		}
		#endregion IF

		/// <summary>
		/// ドキュメント名を取得または設定.
		/// </summary>
		public string DocumentName
		{
			get
			{
				return _documentName;
			}
			set
			{
				// The name is stored locally first and pushed into the binder only once its binder
				// file exists. Before that, the binder picks it up when created, because
				// CreateBinderFile receives DocumentName, or DefaultChapterName when the name is
				// empty, as its last argument.
				_documentName = value;
				if (IsBinderFileCreated)
				{
					m_binderAccessor.SetDocumentName(_documentName);
				}
			}
		}

		/// <summary>
		/// キャラクターセットファイル名推測時のチャプター名を取得または設定.
		/// 取得時は、文書にチャプター情報がない場合、空の文字列を返す場合がある.
		/// </summary>
		public string DefaultChapterName { get; set; }

		/// <summary>
		/// PDF認証書類か否かを判定する(プロパティ).
		/// </summary>
		public bool IsPdfCertifiedDocument
		{
			get
			{
				bool ret = false;
				// PdfModel is tested before PdfModelBasic because PdfModelBasic dereferences
				// PdfModel and would throw a NullReferenceException with nothing open. With no
				// document loaded the property answers false rather than failing.
				if ((PdfModel != null) && (PdfModelBasic != null))
				{
					ret = PdfModelBasic.IsCertificatedDocument();
				}
				return ret;
			}
		}

		/// <summary>
		/// PDFリーダ拡張がある文書かどうかを判定する.
		/// </summary>
		public bool HasPdfReaderExtension
		{
			get
			{
				bool ret = false;
				// Same guard as IsPdfCertifiedDocument: with no document open the answer is false,
				// otherwise the live model is asked, which is the binder's PDF model once a binder
				// exists.
				if ((PdfModel != null) && (PdfModelBasic != null))
				{
					ret = PdfModelBasic.HasReaderExtension();
				}
				return ret;
			}
		}

		/// <summary>
		/// 暗号化操作が可能かどうかを取得する.
		/// </summary>
		public DtCanEncryptState CanEncryptOperation
		{
			get
			{
				DtCanEncryptState ret = DtCanEncryptState.None;
				// None is returned with no document open, so callers cannot tell "nothing loaded"
				// from a document that reports None itself.
				if ((PdfModel != null) && (PdfModelBasic != null))
				{
					ret = PdfModelBasic.CanEncryptOperation();
				}
				return ret;
			}
		}

		/// <summary>
		/// 暗号化かどうか
		/// 暗号化が全く掛かっていない場合はfalse、それ以外はtrue.
		/// </summary>
		public bool IsEncryptionDocument
		{
			get
			{
				bool ret = false;
				// False when nothing is open; otherwise the native model decides, which per the
				// summary is true for any form of encryption at all.
				if ((PdfModel != null) && (PdfModelBasic != null))
				{
					ret = PdfModelBasic.IsEncryptionDocument();
				}
				return ret;
			}
		}

		/// <summary>
		/// ドキュメントの編集用のドキュメント構造情報が作成済みかどうかを取得する.
		/// </summary>
		/// <remarks>
		/// 現在の編集済みドキュメントの情報がネイティブDLL内に存在するかどうかを判定する、true:存在する false:存在しない
		/// </remarks>
		public bool IsBinderFileCreated
		{
			get
			{
				bool ret = false;
				// An accessor alone does not count: it exists for a moment before CreateBinderFile
				// runs, and the binder is treated as created only when the accessor yields a
				// non-null PDF model. Most binder-only operations further down test this and throw
				// InvalidOperationException when it is false, and edit methods use it to choose
				// between the resolve-conflict path and the editor-only path.
				if ((m_binderAccessor != null) && (m_binderAccessor.GetPdfModel() != null))
				{
					ret = true;
				}
				return ret;
			}
		}

		/// <summary>
		/// 開いたファイルのIWB格納用オリジナル文書のセットに失敗したかどうかを取得する.
		/// </summary>
		/// <remarks>
		/// IWB以外の文書の場合は必ずfalseとなる.
		/// </remarks>
		public bool IsFailedToSetOpenedFileAsIwbOriginalDocument { get; private set; }

		/// <summary>
		/// PDF/A準拠かどうか
		/// </summary>
		/// <remarks>
		/// PDF/A準拠、準拠ではないのみ返却する。
		/// PDF文書以外の場合は、常にfalseを返却する。
		/// </remarks>
		public bool IsCompliantWithPdfA
		{
			get
			{
				bool ret = false;
				// Only documents whose type is Pdf report compliance; new documents, IWB and IWD
				// always give false. The cache is filled lazily, and because
				// cacheCompliantWithPdfAInfo leaves it null when reading the version fails, every
				// read retries until one succeeds. CreateDocument, Open, SavePdf and SaveIwb clear
				// it, SavePdf refills it, and RemovePDFAInfo sets it to false directly.
				if (DocumentType == DtDocumentType.Pdf)
				{
					if (!m_isCompliantWithPdfA.HasValue)
					{
						cacheCompliantWithPdfAInfo(); //未取得時は再取得
						ret = (m_isCompliantWithPdfA.HasValue) ? m_isCompliantWithPdfA.Value : false;
					}
					else
					{
						ret = m_isCompliantWithPdfA.Value;
					}
				}
				return ret;
			}
		}
		#endregion プロパティ

		#region イベント
		/// <summary>
		/// 変更可能設定変更イベントの通知ハンドラを取得/設定.
		/// </summary>
		public event Action<DtCanEditSettings> NotifyChangedCanEditSettings;
		#endregion イベント

		#region コンストラクタ
		/// <summary>
		/// デフォルトコンストラクタ（使用禁止）.
		/// </summary>
		private CDtFileModel()
		{
		}

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="i_modelId">モデルID</param>
		public CDtFileModel(string i_modelId)
		{
			// The id is copied into this instance and registered with CDtDocumentModelState here;
			// Dispose(true) releases the same id again with DeleteModelInstance, so each
			// constructed model must be disposed to unregister it.
			m_modelId = string.Copy(i_modelId);
			CDtDocumentModelState.CreateModelInstance(i_modelId);
			_printer = null;
			_basicNotifyController = null;
			_backgroundImportNotifyController = null;
			// Going through the DocumentName setter is harmless here because m_binderAccessor is
			// still null, so IsBinderFileCreated is false and nothing is forwarded to a binder.
			DocumentName = string.Empty;
			m_openedPdfFilePath = string.Empty;
			m_disposed = false;
			m_documentEditor = null;
			m_binderAccessor = null;
			m_extraDataAccessor = null;
			m_documentDataAccessObject = null;
			m_isImporting = false;
			m_mergeLayoutHFSettings = null;
			// Settings start as a default object so that setBinderSettings has values to push into
			// the first binder even if SetDocumentModelSettings is never called.
			m_documentModelSettings = new CDtDocumentModelSettings();
			m_copyOriginalDocumentThread = null;
			m_copyOriginalDocumentCompletionEvent = null;
			m_originalDocumentTemporaryFolder = string.Empty;
			m_filePathToSetAsIwbOriginalDocument = string.Empty;
			m_isIwbOpened = false;
			m_temporaryIwbFilePath = string.Empty;
			m_temporaryIwbFolderPath = string.Empty;
			DocumentType = DtDocumentType.None;
			OpenState = null;
			m_isExecutedInitializePrint = false;
			IsFailedToSetOpenedFileAsIwbOriginalDocument = false;
			m_isCompliantWithPdfA = null;
		}
		#endregion コンストラクタ

		#region implements IDtBinderDocument
		/// <summary>
		/// 新規にドキュメントを作成する.
		/// </summary>
		/// <remarks>
		/// 編集済みドキュメントを保存していない、ファイルをオープンしていない場合に実行すること.
		/// </remarks>
		/// <param name="i_documentName">ドキュメント名</param>
		public void CreateDocument(string i_documentName)
		{
			// The completion flags record how far setup got so that the catch block frees only
			// what was built, and enableCache lets finally end the notify cache only when
			// BeginCache actually ran, for example not when the name check throws first.
			bool comleteCreateReader = false;
			bool comleteCreateWriter = false;
			bool enableCache = false;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.CreateDocument", "Argument1 = {0}", i_documentName);
				if (String.IsNullOrEmpty(i_documentName))
				{
					throw new ArgumentException("nullまたは空文字が指定された.", "i_documentName");
				}

				// Notices raised while the binder and editor are being built are held by the basic
				// controller; finally always calls Reset and then EndCache, whether creation
				// succeeded or threw.
				BasicNotifyController.BeginCache();
				enableCache = true;

                //キャッシュ削除
                m_isCompliantWithPdfA = null;

                // 読み込まれているドキュメント情報がある場合
                if ((m_pdfModel != null) || (m_binderAccessor != null) || (m_imageAccessor != null))
				{
					// Creating over a loaded document is refused instead of replacing it; any of a
					// plain PDF model, a binder accessor or an image accessor blocks creation, and
					// deleteDocument, reached through Close or Dispose, clears all three.
					throw new InvalidOperationException("ドキュメントがクローズされていません.");
				}

				// The open state is set before the binder exists and gives a new document both
				// Edit and View authority with the Current version state. SaveIwb and SavePdf
				// later read this state, so it must be non-null before any save.
				updateOpenStateForNewDocument();

				// CDtBinderAccessorインスタンスの作成
				createBinderAccessor();
				comleteCreateReader = true;

				// Binder作成
				m_binderAccessor.CreateBinderFile(true, i_documentName, null, null, ((!String.IsNullOrEmpty(DocumentName)) ? DocumentName : DefaultChapterName));

				// CDtPdfModel（DtPdfModelCommonを継承したDLLオブジェクト）インスタンス作成
				CDtPDFModel pdfModel = m_binderAccessor.GetPdfModel();
				// Hooks the binder's PDF model page-update callback to changePdfModelEventHandler,
				// so pages the native model reports as updated turn into Update notices on the
				// basic controller.
				initializePdfModel(ref pdfModel);

				// CDtDocumentEditorインスタンス作成
				createDocumentEditor(PdfModel);
				comleteCreateWriter = true;

				//文書出力用設定
				setBinderSettings();

				// The name is taken from the path only after every step succeeded, dropping
				// directory and extension, for example a path ending in Report.iwb gives Report.
				// The binder itself was created earlier with DocumentName if set, otherwise
				// DefaultChapterName, as its chapter name.
				DocumentName = Path.GetFileNameWithoutExtension(i_documentName);
				DocumentType = DtDocumentType.NewDocument;
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				// Any failure clears the name, frees the binder accessor and the editor if they
				// were built, and rethrows the original exception. The open state assigned before
				// the failure is not reset here.
				DocumentName = string.Empty;

				// ドキュメント情報の読み込みに成功していた場合は削除
				if (comleteCreateReader)
				{
					deleteBinderAccessor();
				}

				// ドキュメントの編集オブジェクトが作成されていた場合は削除
				if (comleteCreateWriter)
				{
					deleteDocumentEditor();
				}

				throw;
			}
			finally
			{
				if (enableCache)
				{
					BasicNotifyController.Reset();
					BasicNotifyController.EndCache();
				}
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.CreateDocument");
			}
			return;
		}

		/// <summary>
		/// ドキュメントを指定ファイルにオープンする.
		/// </summary>
		/// <param name="i_openFilePath">オープン対象のファイルパス</param>
		/// <param name="i_password">パスワード。nullを指定した場合はユーザパスワードが空の状態としてオープンを実行する.</param>
		/// <param name="i_isOpenForReference">参照のみでオープンする場合はtrue</param>
		public void Open(string i_openFilePath, string i_password, bool i_isOpenForReference)
		{
			bool enableCache = false;

			try
			{
				// Only whether a password was supplied is logged, never the password text itself.
				CDtDefines.LOGGER.LogFunctionStart(
					"CDtFileModel.Open",
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
					i_openFilePath,
					((i_password == null) ? "password==null" : "password!=null"),
					i_isOpenForReference);

				// The path must be non-empty and point to an existing file; the format is then
				// chosen by extension alone through getDocumentType, not by reading the file.
				if (String.IsNullOrEmpty(i_openFilePath) || (!File.Exists(i_openFilePath)))
				{
					throw new ArgumentException("i_openFilePathが不正です", "i_openFilePath");
				}

				BasicNotifyController.BeginCache();
				enableCache = true;

                //キャッシュ削除
                m_isCompliantWithPdfA = null;

                // A .pdf opens through openPdf and a .iwb through openIwb; .iwd and any other
                // extension fall to the default branch and throw, since IWD input only enters
                // through ConvertIwd. The password is used only for PDFs and the reference-only
                // flag only for IWB files.
                switch (getDocumentType(i_openFilePath))
				{
					case DtDocumentType.Pdf:
						// OpenState is assigned only when the helper returns; if it throws, the
						// helper has already freed what it created and the exception passes
						// through finally unchanged.
						this.OpenState = openPdf(i_openFilePath, i_password);
						break;

					case DtDocumentType.Iwb:
						this.OpenState = openIwb(i_openFilePath, i_isOpenForReference);
						break;

					default:
						throw new ArgumentException("指定されたファイルはオープン対象外のフォーマットです.", i_openFilePath);
				}
			}
			finally
			{
				if (enableCache)
				{
					BasicNotifyController.Reset();
					BasicNotifyController.EndCache();
				}
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.Open");
			}
			return;
		}

		/// <summary>
		/// PDFドキュメントのオーナー権限昇格を実行する.
		/// </summary>
		/// <param name="i_password">PDFドキュメントのオーナーパスワード</param>
		public void PromoteAuthorityState(string i_password)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(
					"CDtFileModel.PromoteAuthorityState",
					"Argument1 = {0}",
					((i_password == null) ? "password==null" : "password!=null"));

				// ドキュメントがオープン済みかチェックする
				if (PdfModel == null)
				{
					throw new InvalidOperationException("ドキュメントが未作成または未オープン.");
				}

				// Nothing happens when the document already has owner authority. Otherwise the
				// owner password is given to ChangeToOwnerAuthorityDocument, CorrectPdf runs as it
				// does after an owner open in openPdf, Edit is OR'd into the existing authority,
				// and the version state is recomputed as UpperPdf or Current, matching what
				// openPdf would have produced.
				if (!this.PdfModelBasic.IsOwnerAuthorityDocument())
				{
					this.PdfModelBasic.ChangeToOwnerAuthorityDocument(i_password);
					this.PdfModelBasic.CorrectPdf();
					if (this.OpenState != null)
					{
						this.OpenState.AuthorityState |= DtAuthorityState.Edit;
						this.OpenState.FileVersionState = this.PdfModelBasic.IsUpperCompatibility() ?
							DtFileVersionState.UpperPdf : DtFileVersionState.Current;
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.PromoteAuthorityState");
			}
			return;
		}

		/// <summary>
		/// パスワードの設定状況を取得する.
		/// </summary>
		/// <returns>パスワードの設定状況</returns>
		public DtPasswordSetting GetPasswordSetting()
		{
			string logPrefix = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();

			DtPasswordSetting ret = DtPasswordSetting.None;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(logPrefix);

				// ドキュメントがオープン済みかチェックする
				if (PdfModel == null)
				{
					throw new InvalidOperationException("ドキュメントが未作成または未オープン.");
				}

				// The two flags are tested independently and OR'd, so a file with both passwords
				// yields UserPassword | OwnerPassword and a file with neither stays None.
				if (this.PdfModelBasic.IsUserPasswordSetUpDocument())
				{
					ret |= DtPasswordSetting.UserPassword;
				}

				if (this.PdfModelBasic.IsOwnerPasswordSetUpDocument())
				{
					ret |= DtPasswordSetting.OwnerPassword;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(logPrefix, "Return = {0}", ret);
			}
			return ret;
		}

		/// <summary>
		/// IWD文書を指定ファイルからコンバートする.
		/// </summary>
		/// <param name="i_openFilePath">オープン対象のファイルパス</param>
		/// <param name="i_openIwdEventHandler">IWDオープン時のイベントハンドラー</param>
		public CDtIwdConvertResult ConvertIwd(string i_openFilePath, EventHandler<CDtOpenIwdEventArgs> i_openIwdEventHandler)
		{
			CDtIwdConvertResult ret = null;
			bool comleteCreateReader = false;
			bool comleteCreateWriter = false;
			bool enableCache = false;

			try
			{
				if (String.IsNullOrEmpty(i_openFilePath) || (!File.Exists(i_openFilePath)))
				{
					throw new ArgumentException("i_openFilePathが不正です", "i_openFilePath");
				}

				BasicNotifyController.BeginCache();
				enableCache = true;

				updateOpenStateForNewDocument();

				// CDtBinderAccessorインスタンスの作成
				createBinderAccessor();
				comleteCreateReader = true;

				//IWDファイルをコンバートする
				ret = m_binderAccessor.ConvertIwd(i_openFilePath, i_openIwdEventHandler);

				// A non-success conversion is reported to the caller through the result rather
				// than thrown: the accessor is freed and its flag cleared so the catch block would
				// not free it a second time. DocumentType still becomes Iwd in that case, while no
				// editor or PDF model is left behind.
				if (ret.Result != DtOpenIwdResult.Success)//コンバートに失敗した場合
				{
					deleteBinderAccessor();
					comleteCreateReader = false;
				}
				else
				{
					// CDtPdfModel（DtPdfModelCommonを継承したDLLオブジェクト）インスタンス作成
					CDtPDFModel pdfModel = m_binderAccessor.GetPdfModel();
					initializePdfModel(ref pdfModel);

					// CDtDocumentEditorインスタンス作成
					createDocumentEditor(pdfModel);
					comleteCreateWriter = true;

					// The name comes from the source .iwd path without directory or extension, and
					// is set before setBinderSettings pushes the stored output settings into the
					// new binder.
					DocumentName = Path.GetFileNameWithoutExtension(i_openFilePath);

					//文書出力用設定
					setBinderSettings();
				}

				// Set on both success and reported failure, so DocumentType alone does not show
				// whether a converted binder exists; IsBinderFileCreated does.
				this.DocumentType = DtDocumentType.Iwd;
			}
			catch (Exception)
			{
				DocumentName = string.Empty;

				// ドキュメントの編集オブジェクトが作成されていた場合は削除
				if (comleteCreateWriter)
				{
					deleteDocumentEditor();
				}

				// ドキュメント情報の読み込みに成功していた場合は削除
				if (comleteCreateReader)
				{
					deleteBinderAccessor();
				}

				throw;
			}
			finally
			{
				if (enableCache)
				{
					BasicNotifyController.Reset();
					BasicNotifyController.EndCache();
				}
			}

			return ret;
		}

		/// <summary>
		/// 読み込まれているファイルを閉じる.
		/// </summary>
		public void Close()
		{
			// Uses the same full teardown as Dispose, but leaves the model id registered and the
			// extra-data accessor alive, so the same instance can create or open another document
			// afterwards.
			deleteDocument();
			return;
		}

		/// <summary>
		/// 指定のファイルパスに編集済みドキュメントのPDF文書を保存する.
		/// </summary>
		/// <param name="i_saveFilePath">PDF文書の保存先</param>
		/// <param name="i_saveSettings">i_isExcuteSigningがfalse時は、有効、trueの時は無効</param>
		/// <param name="i_isExcuteSigning">true：署名＆暗号化実行、false：署名＆暗号化　非実行（呼び出し側はi_saveSettingsにて引数を渡す）</param>
		public void SavePdf(string i_saveFilePath, CDtSaveSettings i_saveSettings, bool i_isExcuteSigning)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(
								  "CDtFileModel.SavePdf",
								  "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
								  i_saveFilePath,
								  i_saveSettings,
								  i_isExcuteSigning);

				if (String.IsNullOrEmpty(i_saveFilePath))
				{
					throw new ArgumentException("nullまたは空文字が指定された.", "i_saveFilePath");
				}

				// ドキュメントがオープン済みかチェックする
				if (PdfModel == null)
				{
					throw new InvalidOperationException("ドキュメントが未作成または未オープン.");
				}

				//オリジナル文書セット処理が行われている場合は待つ
				if (m_copyOriginalDocumentCompletionEvent != null)
				{
					// Blocks until the background copy of the opened file has finished, because
					// that copy reads m_openedPdfFilePath, the very file a save may overwrite.
					// With no copy ever started, the event is null and no wait happens.
					m_copyOriginalDocumentCompletionEvent.WaitOne();//オリジナル文書セット処理が終わるまで待つ
				}

                //キャッシュ削除
                m_isCompliantWithPdfA = null;

                // PDF文書出力
                if ((i_saveSettings != null) && (i_saveSettings.PdfCreationSettings != null))
				{
					// With PDF creation settings the save goes through savePdfWithSettings, which
					// handles encryption, compression, linearization and font embedding; without
					// them the native model saves as is, or signs through the annotation interface
					// when signing is requested.
					this.savePdfWithSettings(i_saveFilePath, i_saveSettings.PdfCreationSettings, i_isExcuteSigning);
				}
				else
				{
					// ネイティブを直接保存する
					if(i_isExcuteSigning)
					{
						PdfAnnotation.ExecuteSigning(i_saveFilePath);
					}
					else
					{
						this.PdfModelBasic.FileSave(i_saveFilePath);
					}
				}

				// Undo/Redoバッファ削除
				m_documentEditor.DeleteUndoRedoBuffer();

				// After a successful write the saved file becomes the opened file, so a later
				// SetOpenedFileAsIwbOriginalDocument copies this file, and the document name
				// follows the new path.
				m_openedPdfFilePath = i_saveFilePath;
				DocumentName = Path.GetFileNameWithoutExtension(i_saveFilePath);

				//iwbファイルからオープンした場合、PDFとして保存を行う時は。作業フォルダに一時ファイルを保存する
				if (m_isIwbOpened)
				{
					// A document opened or last saved as IWB still has its binder;
					// saveTemporaryIwbFile points that binder at a temporary .iwb under the
					// working folder, created once and reused by later PDF saves, so the binder's
					// file path no longer names the IWB it came from.
					saveTemporaryIwbFile();
				}

				// The type switches to Pdf even though a binder may still back the document, so
				// later checks on DocumentType treat it as a PDF while IsBinderFileCreated can
				// remain true.
				DocumentType = DtDocumentType.Pdf;

				//PDFアーカイブの準拠状況を保存
				cacheCompliantWithPdfAInfo();

				//オープン状態取得
				updateOpenStateForSave();
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.SavePdf");
			}
			return;
		}

		/// <summary>
		/// 指定のパスに編集済みドキュメントのIWB文書を保存する.
		/// </summary>
		/// <param name="i_saveFilePath">IWB文書の保存先</param>
		/// <param name="i_saveSettings">i_isExcuteSigningがfalse時は、有効、trueの時は無効</param>
		/// <param name="i_isExcuteSigning">true：署名＆暗号化実行、false：署名＆暗号化　非実行（呼び出し側はi_saveSettingsにて引数を渡す）</param>
		public void SaveIwb(string i_saveFilePath, CDtSaveSettings i_saveSettings, bool i_isExcuteSigning)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(
								  "CDtFileModel.SaveIwb",
								  "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
								  i_saveFilePath,
								  i_saveSettings,
								  i_isExcuteSigning);

				if (String.IsNullOrEmpty(i_saveFilePath))
				{
					throw new ArgumentException("nullまたは空文字が指定された.", "i_saveFilePath");
				}

				// ドキュメントがオープン済みかチェックする
				if (PdfModel == null)
				{
					throw new InvalidOperationException("ドキュメントが未作成または未オープン.");
				}

                //キャッシュ消去
                m_isCompliantWithPdfA = null;

                // 保存対象のファイル名を取得
                string fileName = Path.GetFileName(i_saveFilePath);

				// A plain PDF is first promoted to a binder, named after the target file name with
				// its extension, for example Doc.iwb; for a document that is already a binder this
				// call does nothing.
				createBinderFileFromPdfModel(true, fileName);

				// When print-setting conflicts have never been resolved, the device's settings are
				// reflected into the binder and the resolution result applied before writing, so
				// the saved file carries resolved print settings rather than none.
				if (!m_binderAccessor.IsExecutedResolveConflict())
				{
					// デバイスの設定を適用する
					m_binderAccessor.ReflectDeviceSettings();
					this.m_binderAccessor.ApplyConflictResolutionResult();
				}

				// ファイルに転送
				m_binderAccessor.Save(i_saveFilePath, i_saveSettings, i_isExcuteSigning);

				// Undo/Redoバッファ削除
				m_documentEditor.DeleteUndoRedoBuffer();

				DocumentName = Path.GetFileNameWithoutExtension(fileName);

				// Any temporary IWB left by an earlier PDF save is removed, since the binder now
				// belongs to the file just written; from here on the document counts as opened
				// from IWB.
				deleteTemporaryIwbFile();
				m_isIwbOpened = true;//保存処理完了後は、iwbとして開かれた状態となる

				DocumentType = DtDocumentType.Iwb;

				//オープン状態取得
				updateOpenStateForSave();
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				// A failure clears the IWB flag even when the document was originally opened as
				// IWB, so a following SavePdf will not create a temporary IWB file.
				m_isIwbOpened = false;
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.SaveIwb");
			}
			return;
		}

		/// <summary>
		/// 文書の暗号化を解除する.
		/// </summary>
		public void RemoveEncryption()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.RemoveEncryption");

				// Acts on whichever model is live, which is the binder's PDF model once a binder
				// exists.
				PdfModelBasic.RemoveEncryption();
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.RemoveEncryption");
			}
			return;
		}

		/// <summary>
		/// 開いているファイルをIWBファイル格納用オリジナル文書としてセットする.
		/// </summary>
		public void SetOpenedFileAsIwbOriginalDocument()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.SetOpenedFileAsIwbOriginalDocument");

				// ファイルが開かれていない場合は処理を継続しない
				if (string.IsNullOrEmpty(m_openedPdfFilePath))
				{
					// Only openPdf and a successful SavePdf set m_openedPdfFilePath, so new
					// documents, IWD conversions and IWB opens return here without starting a
					// copy.
					return;
				}

				// オリジナル文書セット処理が既に開始されている場合は処理を継続しない
				if (m_copyOriginalDocumentCompletionEvent != null)
				{
					// A non-null completion event marks a copy that was already started;
					// deleteOriginalDocumentData is the only place that clears it, so at most one
					// copy runs per loaded document.
					return;
				}

				if (m_copyOriginalDocumentThread == null)
				{
					// The worker copies the opened file into a temporary folder;
					// setIwbOriginalDocument and SavePdf wait on the completion event before they
					// use the copy or overwrite the source.
					m_copyOriginalDocumentThread = new System.Threading.Thread(this.copyOpenedFileThreadStarter);
				}

				if (m_copyOriginalDocumentCompletionEvent == null)
				{
					m_copyOriginalDocumentCompletionEvent = new System.Threading.ManualResetEvent(false);
				}

				// Reset before Start so that any waiter blocks until the worker's finally calls
				// Set, which happens whether the copy succeeds or fails.
				m_copyOriginalDocumentCompletionEvent.Reset();

				m_copyOriginalDocumentThread.Start();
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.SetOpenedFileAsIwbOriginalDocument");
			}
			return;
		}
		/// <summary>
		/// 文書のリーダ拡張機能を削除する.
		/// </summary>
		public void RemoveReaderExtension()
		{
			PdfModelBasic.RemoveReaderExtension();
		}

		/// <summary>
		/// 文書のPDF/A情報を削除する。
		/// </summary>
		public void RemovePDFAInfo()
		{
			//runtime文書は非対応
			if ((DocumentType != DtDocumentType.Iwb)
				&& (DocumentType != DtDocumentType.Iwd))
			{
				// IWB and IWD documents are skipped; for every other type the PDF/A information is
				// removed and the cache is set to false directly instead of being reread from the
				// model.
				PdfModelBasic.RemovePDFAInfo();
				m_isCompliantWithPdfA = false;
			}
		}

		/// <summary>
		/// 各機能に対する設定の取得・設定を行う.
		/// </summary>
		/// <param name="i_settings">各機能に対する設定</param>
		public void SetDocumentModelSettings(CDtDocumentModelSettings i_settings)
		{
			bool enableCache = false;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.SetDocumentModelSettings", "Argument1 = {0}", i_settings);

				BasicNotifyController.BeginCache();
				enableCache = true;

				// The settings object is kept by reference and pushed into the binder at once when
				// one exists; otherwise setBinderSettings applies it when a binder is created
				// later by any of the creation paths.
				m_documentModelSettings = i_settings;

				setBinderSettings();

				// 印刷設定の調整済みの場合
				if (IsBinderFileCreated && this.m_binderAccessor.IsExecutedResolveConflict())
				{
					// 全ての印刷設定を調整する
					this.m_binderAccessor.ResolveConflictAllSettings();
					// 調整したバインダプリンタの設定を渡す
					this.m_binderAccessor.ApplyConflictResolutionResult();
				}
			}
			finally
			{
				// This path and SetPrinterName, PreparePrinter and DeviceSettingsChange end the
				// cache without calling Reset first, unlike creation, open and
				// DecideOutputPrinter.
				if (enableCache)
				{
					BasicNotifyController.EndCache();
				}
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.SetDocumentModelSettings");
			}
		}
		#endregion IDtBinderDocument
		#region IDtIDtDocumentOutput

		/// <summary>
		/// 印刷対象のプリンター名を取得する.
		/// </summary>
		/// <returns>印刷対象のプリンター名</returns>
		public string GetPrinterName()
		{
			string result = string.Empty;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.GetPrinterName");
				// 印刷対象のプリンター名を取得
				result = string.Copy(this.Printer.PrinterName);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.GetPrinterName");
			}

			return result;
		}

		/// <summary>
		/// 印刷対象のプリンターを指定する.
		/// </summary>
		/// <remarks>
		/// 指定したプリンター名が存在しない場合は印刷対象のプリンターは変更されない。
		/// </remarks>
		/// <param name="i_printerName">印刷対象のプリンター名</param>
		public void SetPrinterName(string i_printerName)
		{
			// Only a printer whose exact type is CDtBinderPrinter triggers setting adjustment; a
			// plain CDtPrinter just records the name. For a binder printer, IWB and IWD documents
			// or binders already conflict-resolved get all settings re-resolved for the new
			// printer, and the resolution result is applied in every binder case.
			bool enableCache = false;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.SetPrinterName", "Argument1 = {0}", i_printerName);

				BasicNotifyController.BeginCache();
				enableCache = true;

				//プリンターをセットする
				this.Printer.SetPrinterName(i_printerName);

				//Binder文書に紐付いたPrinterオブジェクトの場合、印刷設定を環境に合わせて調整を行う。
				if (this.Printer.GetType().Equals(typeof(CDtBinderPrinter)))
				{
					//IWB/IWD文書、もしくは印刷設定の調整済みである時は
					//全ての印刷設定を調整する
					if ((this.DocumentType == DtDocumentType.Iwb) ||
						(this.DocumentType == DtDocumentType.Iwd) ||
						this.m_binderAccessor.IsExecutedResolveConflict())
					{
						// 全ての印刷設定を調整する
						this.m_binderAccessor.ResolveConflictAllSettings();
					}

					// 調整したバインダプリンタの設定値をC#内の印刷設定にセットさせる
					this.m_binderAccessor.ApplyConflictResolutionResult();
				}
			}
			finally
			{
				if (enableCache)
				{
					BasicNotifyController.EndCache();
				}
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.SetPrinterName");
			}
			return;
		}

		/// <summary>
		///  印刷対象のプリンターの(表示用)ドライバ名を取得する。
		/// </summary>
		/// <returns>印刷対象のプリンターのドライバ名</returns>
		public string GetDriverName()
		{
			string result = string.Empty;

			// 印刷対象のプリンターのドライバ名を取得
			result = string.Copy(this.Printer.DriverName);

			return result;
		}

		/// <summary>
		/// 印刷対象のプリンターのドライバ種別を取得する。
		/// </summary>
		/// <returns>印刷対象のプリンターのドライバ種別</returns>
		public DtDeviceDriverType GetDriverType()
		{
			// 印刷対象のプリンターのドライバ種別を取得
			return this.Printer.DriverType;
		}

		/// <summary>
		/// 出力対象となるプリンター名を決定する.
		/// </summary>
		/// <remarks>
		/// 引数に指定されたプリンター名の存在チェックを行い、<br/>
		/// 指定されたプリンターが取得できた場合は指定したプリンター名、取得できない場合は空文字を返す.
		/// </remarks>
		/// <param name="i_printerName">出力対象のプリンター名（null/空文字の場合、システムのデフォルトプリンタを取得を試みる）</param>
		/// <param name="i_isApplyTemplate">印刷設定テンプレートを適用中ですか true:適用中</param>
		/// <returns>出力対象のプリンター名</returns>
		public string DecideOutputPrinter(string i_printerName, bool i_isApplyTemplate)
		{
			// With a name, that printer is prepared; with null or empty, the usable Windows
			// default printer is set by name, and only when there is none does PreparePrinter()
			// pick one itself. An empty printer name afterwards means no printer was found, and
			// the method returns the empty string without touching the binder.
			bool enableCache = false;
			string result = string.Empty;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.DecideOutputPrinter", "Argument1 = {0} : Argument2 = {1}", i_printerName, i_isApplyTemplate);

				BasicNotifyController.BeginCache();
				enableCache = true;

				// 印刷対象のプリンター設定情報を準備
				if (!string.IsNullOrEmpty(i_printerName))
				{
					this.Printer.PreparePrinter(i_printerName);
				}
				else
				{
					// 利用できるプリンタの場合
					string enableDefaultPrinterName = CDtDeviceUtility.GetEnableDefaultPrinterName();
					if (!string.IsNullOrEmpty(enableDefaultPrinterName))
					{
						// Windowsで指定されたデフォルトプリンタを選択に
						this.Printer.SetPrinterName(enableDefaultPrinterName);
					}
					else
					{
						this.Printer.PreparePrinter();
					}
				}

				// 印刷対象のプリンター名を取得
				result = this.Printer.PrinterName;

				// 印刷対象のプリンターが決定できている場合
				if (!String.IsNullOrEmpty(result))
				{
					// PDF
					if (!IsBinderFileCreated)
					{
						// A printer was found, so a plain PDF is promoted to a binder, here with
						// variable text disabled and named after the current document; promotion
						// does not change DocumentType, so the document still counts as Pdf below.
						createBinderFileFromPdfModel(false, DocumentName);
					}

					// 印刷設定テンプレートを適用中ではない場合
					if (!i_isApplyTemplate
						&& ((this.DocumentType == DtDocumentType.NewDocument) || (this.DocumentType == DtDocumentType.Pdf)))
					{
						// Device settings are reflected only for new documents and PDFs, only when
						// no print template is being applied, and only if conflict resolution has
						// not run yet; IWB and IWD skip this step, but every path still applies
						// the resolution result afterwards.
						if (!m_binderAccessor.IsExecutedResolveConflict())
						{
							// デバイスの設定を適用する
							this.m_binderAccessor.ReflectDeviceSettings();
						}
					}

					// 調整したバインダプリンタの設定値をC#内の印刷設定にセットさせる
					this.m_binderAccessor.ApplyConflictResolutionResult();
				}
			}
			finally
			{
				if (enableCache)
				{
					BasicNotifyController.Reset();
					BasicNotifyController.EndCache();
				}
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.DecideOutputPrinter", "Return = {0}", result);
			}

			return result;
		}

		/// <summary>
		/// 指定プリンターの確認を行う.
		/// </summary>
		/// <param name="i_printerName">プリンター名</param>
		/// <returns>プリンター情報確認結果</returns>
		public DtPrinterConfirmResult ConfirmPrinter(string i_printerName)
		{
			DtPrinterConfirmResult result = DtPrinterConfirmResult.Unknown;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.ConfirmPrinter", "Argument1 = {0}", i_printerName);

				result = this.Printer.ConfirmPrinter(i_printerName);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.ConfirmPrinter", "Return = {0}", result);
			}

			return result;
		}

		/// <summary>
		/// デバイス設定からの戻りを確認する.
		/// </summary>
		/// <returns>デバイス設定確認結果</returns>
		public DtPrinterConfirmResult ConfirmDeviceSettingsChange()
		{
			DtPrinterConfirmResult result = DtPrinterConfirmResult.Unknown;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.ConfirmDeviceSettingsChange");

				result = this.Printer.ConfirmDeviceSettingsChange();
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.ConfirmDeviceSettingsChange", "Return = {0}", result);
			}

			return result;
		}

		/// <summary>
		/// 印刷のためのプリンター準備処理を行う.
		/// </summary>
		/// <param name="i_closedPrinterInformation">印刷対象のプリンター設定情報</param>
		/// <param name="o_confirmResult">プリンター情報準備確認結果</param>
		/// <returns>印刷設定の調整結果</returns>
		public bool PreparePrinter(CDtClosedPrinterInformation i_closedPrinterInformation, out DtPrinterConfirmResult o_confirmResult)
		{
			// Result stays false for a plain CDtPrinter and for new documents and PDFs; only IWB
			// and IWD binder printers return the outcome of conflict resolution, with IWD using
			// its own resolver that reports false on failure.
			bool result = false;
			bool enableCache = false;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.PreparePrinter", "Argument1 = {0}", i_closedPrinterInformation);

				BasicNotifyController.BeginCache();
				enableCache = true;

				// 印刷対象のプリンター設定情報を準備
				this.Printer.ClosedPrinterInformation = i_closedPrinterInformation;
				// The closed printer information is assigned before PreparePrinter runs, and the
				// out parameter is filled here before any branch, so it is set on every normal
				// return.
				o_confirmResult = this.Printer.PreparePrinter();

				//Binder文書に紐付いたPrinterオブジェクトの場合、印刷設定を環境に合わせて調整を行う。
				if (this.Printer.GetType().Equals(typeof(CDtBinderPrinter)))
				{
					//Binder文書の印刷設定の調整を実施
					if ((this.DocumentType == DtDocumentType.Iwb) ||
						 (this.DocumentType == DtDocumentType.Iwd))
					{
						if (this.DocumentType == DtDocumentType.Iwd)
						{
							//調整に失敗した場合は、falseを返却する。
							result = this.m_binderAccessor.ResolveConflictIwdAllSettings();
						}
						else
						{
							//調整結果を戻り値とする
							result = this.m_binderAccessor.ResolveConflictAllSettings();
						}
					}

					// 調整したバインダプリンタの設定値をC#内の印刷設定にセットさせる
					this.m_binderAccessor.ApplyConflictResolutionResult();
				}
			}
			finally
			{
				if (enableCache)
				{
					BasicNotifyController.EndCache();
				}
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.PreparePrinter");
			}

			return result;
		}

		/// <summary>
		/// 設定ダイアログからの戻りを受けて、印刷のための設定を行う.
		/// </summary>
		public void DeviceSettingsChange()
		{
			bool enableCache = false;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.DeviceSettingsChange");

				BasicNotifyController.BeginCache();
				enableCache = true;

				// 印刷対象のプリンター変更通知を受け取る
				this.Printer.DeviceSettingsChange();

				//Binder文書に紐付いたPrinterオブジェクトの場合、印刷設定を環境に合わせて調整を行う。
				if (this.Printer.GetType().Equals(typeof(CDtBinderPrinter)))
				{
					// 設定情報クリアをDLLに通知する
					CDtBinderAccessor.ClearPaperSizeInformation();
					// 現在保持している印刷設定をキャンセルする
					this.m_binderAccessor.CancelAllPrintSettings();

					// With cached paper sizes cleared and the held print settings cancelled, every
					// setting is resolved again against the changed device and the result is then
					// applied back to the managed print settings.
					this.m_binderAccessor.ResolveConflictAllSettings();
					// 調整したバインダプリンタの設定値をC#内の印刷設定にセットさせる
					this.m_binderAccessor.ApplyConflictResolutionResult();
				}
			}
			finally
			{
				if (enableCache)
				{
					BasicNotifyController.EndCache();
				}
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.DeviceSettingsChange");
			}
			return;
		}

		/// <summary>
		/// ドキュメント内のページ総数を取得する.
		/// </summary>
		/// <returns>ドキュメント内のページ総数</returns>
		public int GetPageCount()
		{
			int result = 0;

			// ドキュメント構造情報管理クラスが null ではないことのチェック
			if (m_documentDataAccessObject != null)
			{
				// Returns 0 while no structure object exists, that is before any document has been
				// created, opened or converted.
				result = m_documentDataAccessObject.GetTotalPageCount();
			}

			return result;
		}

		/// <summary>
		/// 【用紙シミュレート表示】対応済み
		/// ページのイメージを取得する.
		/// </summary>
		/// <param name="i_getPageImageArgs">ページイメージ取得の引数</param>
		/// <param name="o_imageWarning">表示に問題が発生した場合は、問題の分類を格納する</param>
		/// <returns>対象ページのイメージ</returns>
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
		public BitmapImage GetPageImage(CDtGetPageImageArgs i_getPageImageArgs, ref DtPageImageWarning o_imageWarning)
		{
			BitmapImage retFixedPageImage = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_getPageImageArgs, "o_imageWarning");

				// The warning is reset at entry, so a value passed in by the caller never
				// survives; only a warning from this call is reported.
				o_imageWarning = DtPageImageWarning.None;

				BitmapImage retPageImage = null;
				// A cancelled token at entry returns null without rendering. The token is checked
				// again after rendering and before and after building the variable-text overlay,
				// so a cancel part way through yields null if it comes before decoding, or the
				// plain page if it comes before composing.
				if (!i_getPageImageArgs.CancellationToken.IsCancellationRequested)
				{
					//通常の文書の画像を取得
					DtPdfPageImageWarning pdfPageImageWarning = DtPdfPageImageWarning.None;
					using (MemoryStream imageStream = this.PdfModelBasic.GetPageImage(
											i_getPageImageArgs.PageIndex,
											i_getPageImageArgs.Zoom,
											i_getPageImageArgs.IsOutputAnnotation,
											i_getPageImageArgs.CancellationToken,
											ref pdfPageImageWarning))
					{
						if (!i_getPageImageArgs.CancellationToken.IsCancellationRequested)//キャンセルしていない場合
						{
							//オブジェクト処理
							if (imageStream != null)
							{
								// The native stream is rewound so decoding starts at its first
								// byte; a null stream leaves the result null and also skips the
								// variable-text overlay below.
								imageStream.Seek(0, SeekOrigin.Begin);
								//BitmapImageの作成
								retPageImage = CDtImageConvert.MemoryStream2BitmapImage(imageStream, 100);
								//スレッドを跨ぐため、Freezeする
								retPageImage.Freeze();
								retFixedPageImage = retPageImage;
							}

							//警告を返却
							if (pdfPageImageWarning != DtPdfPageImageWarning.None)
							{
								// Any native warning is reduced to the single Crash flag; which
								// DtPdfPageImageWarning was raised is not passed on.
								o_imageWarning |= DtPageImageWarning.Crash;
							}
						}
					}

					// 可変文章/処理
					if (i_getPageImageArgs.IsOutputVariable && (retPageImage != null) && this.IsBinderFileCreated)
					{
						// The overlay is built only when the caller asks for variable text, a page
						// image exists and the document is a binder. Width and Height are in
						// device-independent units and fix the size the overlay is drawn at.
						double imageWidth = retPageImage.Width;
						double imageHeight = retPageImage.Height;

						//可変文章の画像を取得する
						ImageSource variableImage = null;
						if (!i_getPageImageArgs.CancellationToken.IsCancellationRequested)//キャンセルしていない場合
						{
							variableImage = m_binderAccessor.CreateVariableRectangleImage(i_getPageImageArgs.PageIndex, i_getPageImageArgs.Zoom, imageWidth, imageHeight);
						}

						//背景と可変文章を合成する
						if (variableImage != null)
						{
							if (!i_getPageImageArgs.CancellationToken.IsCancellationRequested)//キャンセルしていない場合
							{
								//レンダリングターゲットを作成
								DrawingVisual backDrawingVisual = new DrawingVisual();
								DrawingContext drawingContext = backDrawingVisual.RenderOpen();

								//可変文章の枠がはみ出ないようにクリップをかける
								Rect imageRect = new Rect(0, 0, imageWidth, imageHeight);
								RectangleGeometry clipGeometry = new RectangleGeometry(imageRect);
								drawingContext.PushClip(clipGeometry);

								// The page is drawn before the overlay, so variable fields paint
								// over page content; both fill the same rectangle, so the overlay
								// is stretched to the page size.
								drawingContext.DrawImage(retPageImage, imageRect);
								drawingContext.DrawImage(variableImage, imageRect);

								drawingContext.Pop();

								drawingContext.Close();

								//出来上がった合成画像をレンダリングターゲットにレンダリング
								RenderTargetBitmap renderTargetBitmap = new RenderTargetBitmap(retPageImage.PixelWidth, retPageImage.PixelHeight, retPageImage.DpiX, retPageImage.DpiY, PixelFormats.Pbgra32);
								renderTargetBitmap.Render(backDrawingVisual);

								FormatConvertedBitmap gray8LinearBitmap = new FormatConvertedBitmap(renderTargetBitmap, PixelFormats.Gray32Float, null, 0.0);
								gray8LinearBitmap.Freeze();

								BitmapImage bitmapImage = new BitmapImage();

								// The composite is round-tripped through an in-memory BMP into a
								// BitmapImage with OnLoad caching, so it is fully decoded before
								// the stream is disposed and has the same type as the plain-page
								// result.
								using (MemoryStream fileStream = new MemoryStream())
								{
									BmpBitmapEncoder bmpEncoder = new BmpBitmapEncoder();
									bmpEncoder.Frames.Add(BitmapFrame.Create(renderTargetBitmap));
									bmpEncoder.Save(fileStream);

									fileStream.Seek(0, SeekOrigin.Begin);

									bitmapImage.BeginInit();
									bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
									bitmapImage.StreamSource = fileStream;
									bitmapImage.EndInit();
								}

								bitmapImage.Freeze();
								retFixedPageImage = bitmapImage;
							}
						}
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel." + CIwLogger.GetMethodName(), "Return = {0} : Result1 = {1}", retFixedPageImage, o_imageWarning);
			}
			return retFixedPageImage;
		}

		/// <summary>
		/// クロップボックスを取得する
		/// </summary>
		/// <param name="i_pageIndex">対象ページのインデックス</param>
		/// <returns>クロップボックスの値（取得できない場合、Empty値）</returns>
		public Rect GetCropBox(int i_pageIndex)
		{
			Rect result = System.Windows.Rect.Empty;
			result = this.PdfModelBasic.GetCropBoxPt(i_pageIndex);
			return result;
		}

		/// <summary>
		/// クロップボックスを考慮に入れたページサイズを取得する.
		/// </summary>
		/// <param name="i_pageIndex">対象ページのインデックス</param>
		/// <returns>ページサイズ</returns>
		public Size GetPageSize(int i_pageIndex)
		{
			Size result = System.Windows.Size.Empty;
			result = this.PdfModelBasic.GetPageSizePt(i_pageIndex);
			return result;
		}

		/// <summary>
		/// 文書内のすべてのページのページサイズを、指定の倍率で取得する.
		/// </summary>
		/// <param name="i_zoom">倍率（%指定）</param>
		/// <returns>すべてのページのページサイズ</returns>
		public IList<Size> GetAllFilePageSize(int i_zoom)
		{
			return this.PdfModelBasic.GetAllFilePageSize(i_zoom);
		}

		/// <summary>
		/// 文書内の指定ページのイメージを、指定の倍率で取得する.
		/// </summary>
		/// <param name="i_pageIndex">対象ページのインデックス</param>
		/// <param name="i_zoom">倍率（%指定）</param>
		/// <param name="o_imageWarning">表示に問題が発生した場合は、問題の分類を格納する</param>
		/// <returns>イメージ</returns>
		public BitmapSource GetFilePageImage(int i_pageIndex, int i_zoom, ref DtPageImageWarning o_imageWarning)
		{
			BitmapSource result = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageIndex, i_zoom, "o_imageWarning");

				o_imageWarning = DtPageImageWarning.None;
				// The zoom percentage is turned into a ratio, for example 150 becomes 1.5;
				// annotations are always drawn and the render cannot be cancelled because
				// CancellationToken.None is passed.
				double zoomRatio = (i_zoom / 100.0);
				DtPdfPageImageWarning pdfPageImageWarning = DtPdfPageImageWarning.None;
				using (MemoryStream imageStream = this.PdfModelBasic.GetPageImage(i_pageIndex, zoomRatio, true, CancellationToken.None, ref pdfPageImageWarning))
				{
					imageStream.Seek(0, SeekOrigin.Begin);
					result = CDtImageConvert.MemoryStream2BitmapImage(imageStream, 100);

					if (pdfPageImageWarning != DtPdfPageImageWarning.None)
					{
						o_imageWarning |= DtPageImageWarning.Crash;
					}
				}

				result.Freeze();
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel." + CIwLogger.GetMethodName(), "Return = {0} : Result1 = {1}", result, o_imageWarning);
			}
			return result;
		}

		/// <summary>
		/// ページのサムネイルの一式を取得する.
		/// </summary>
		/// <param name="i_pageIndex">対象ページのインデックス</param>
		/// <param name="i_thumbnailSetType">サムネイル一式の取得タイプ</param>
		/// <returns>ページのサムネイルの一式</returns>
		public CDtPDFThumbnailSet GetPDFThumbnailSet(int i_pageIndex, DtThumbnailSetType i_thumbnailSetType)
		{
			return this.PdfModelBasic.GetPDFThumbnailSet(i_pageIndex, i_thumbnailSetType);
		}

		/// <summary>
		/// 文書内に注釈があるかどうかを判定する.
		/// </summary>
		/// <param name="i_pageNumberList">ページ番号のシーケンス</param>
		/// <returns>true:注釈あり、false:注釈なし</returns>
		public bool HasAnnotations(int[] i_pageNumberList)
		{
			return this.PdfModelBasic.HasAnnotations(i_pageNumberList);
		}

		/// <summary>
		/// 指定された文書内に署名があるかどうかを判定する.
		/// </summary>
		/// <param name="i_pageIndex">確認するページ番号</param>
		/// <returns>署名の有無（True:署名あり、False:署名なし</returns>
		public bool HasSignatures(int i_pageIndex)
		{
			return this.PdfModel.GetPdfPageEditIF().HasSignatureData(i_pageIndex);
		}

		/// <summary>
		/// 文書内のテキスト一覧を取得する.
		/// </summary>
		/// <returns>文書内のテキスト一覧</returns>
		public StringCollection GetTextList()
		{
			return this.PdfModelBasic.GetTextList();
		}

		/// <summary>
		/// 指定されたページ内のテキスト一覧を取得する.
		/// </summary>
		/// <param name="i_pageIndexList">ページのインデックス一覧</param>
		/// <returns>指定されたページ内のテキスト一覧</returns>
		public StringCollection GetTextList(IList<int> i_pageIndexList)
		{
			return this.PdfModelBasic.GetTextList(i_pageIndexList);
		}

		/// <summary>
		/// 代表構成物名を取得する。
		/// </summary>
		/// <remarks>
		/// BinderFile未作成の場合は空文字を返す。
		/// </remarks>
		/// <returns>代表構成物名</returns>
		public string GetRepresentativeCompositionName()
		{
			string ret = string.Empty;
			if (this.IsBinderFileCreated)
			{
				ret = this.m_binderAccessor.GetRepresentativeDocumentName();
			}
			return ret;
		}

		/// <summary>
		/// 全ページが出力可能なページサイズに収まっているか否かを判定する.
		/// </summary>
		/// <param name="i_pageIndexList">判定対象のページインデックス一覧</param>
		/// <returns>出力可能サイズ：true</returns>
		public bool IsSupportablePageSize(IList<int> i_pageIndexList)
		{
			// The longest page side among the listed pages, in points, is compared with the
			// library's maximum; true means no listed page exceeds it.
			return !CIwPageSize.IsOverMaxPageSizeOfPoint(PdfModelBasic.GetMaxPageSideLength(i_pageIndexList));
		}

		/// <summary>
		/// ドライバの能力情報キャッシュのチェック処理を登録する。（優先）
		/// </summary>
		/// <param name="i_notifyCompletionDelegate">チェック結果を渡す末端の処理</param>
		public void AddFirstCapabilityCacheCheckJob(Action<bool> i_notifyCompletionDelegate)
		{
			string logMethodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(logMethodName, "Argument1 = {0}", i_notifyCompletionDelegate);
				this.Printer.AddFirstCapabilityCacheCheckJob(i_notifyCompletionDelegate);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(logMethodName);
			}
		}

		/// <summary>
		/// ドライバの能力情報キャッシュのチェック処理を登録する。
		/// </summary>
		/// <param name="i_notifyCompletionDelegate">チェック結果を渡す末端の処理</param>
		public void AddCapabilityCacheCheckJob(Action<bool> i_notifyCompletionDelegate)
		{
			string logMethodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(logMethodName, "Argument1 = {0}", i_notifyCompletionDelegate);
				this.Printer.AddCapabilityCacheCheckJob(i_notifyCompletionDelegate);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(logMethodName);
			}
		}

		/// <summary>
		/// 生成されているプリンターインスタンス固有のリソース（設定）を解放する。
		/// </summary>
		public void ReleasePrinterResource()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel." + CIwLogger.GetMethodName());
				this.Printer.ReleasePrinterResource();
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel." + CIwLogger.GetMethodName());
			}
		}
		#endregion IDtIDtDocumentOutput

		#region IDtImageDocument implements
		/// <summary>
		/// インポート画像のサイズを取得する
		/// </summary>
		/// <param name="i_defaultImportImageSize">取得に失敗した時のデフォルト値</param>
		/// <returns>画像サイズ</returns>
		public DrawingSize GetImportImageSize(DrawingSize i_defaultImportImageSize)
		{
			return m_binderAccessor.GetImportImageSize(i_defaultImportImageSize);
		}
		#endregion IDtImageDocument implements

		#region IDtImportManager implements
		/// <summary>
		/// ページのインポートを開始する（インポートで使われる各種オブジェクトの準備）.
		/// </summary>
		/// <remarks>
		/// 終了処理はClearupImport()
		/// </remarks>
		/// <returns>インポートの設定情報</returns>
		public CDtImportOptionSetting PrepareImport(int i_insertChapterIndex, bool i_isStopNotify, ImportUpdateViewCallback i_updateViewCallback, EventHandler i_updateImportCompletedEventHandler, EventHandler<CDtOccurredExceptionEventArgs> i_viewUpdaterExceptionEventHandler)
		{
			CDtImportOptionSetting result = null;
			bool enableCache = false;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.PrepareImport", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_insertChapterIndex, i_isStopNotify, i_updateViewCallback, i_updateImportCompletedEventHandler, i_viewUpdaterExceptionEventHandler);

				// Only one import may be active at a time; the flag is set before any other work
				// so the catch block can clear it if preparation fails.
				if (m_isImporting)
				{
					throw new InvalidOperationException("インポートはすでに開始されています");
				}
				m_isImporting = true;

				// With notification stopped the basic controller caches notices; otherwise a
				// separate background controller, created on first use, gathers them so
				// ClearupImport can return them or mark them failed.
				if (i_isStopNotify)
				{
					BasicNotifyController.BeginCache();
				}
				else
				{
					BackgroundImportNotifyController.BeginCache();
				}
				enableCache = true;

				// Imports always work on a binder, so a plain PDF is promoted here with variable
				// text enabled, named after the current document.
				createBinderFileFromPdfModel(true, this.DocumentName);

				m_binderAccessor.PrepareImport(i_insertChapterIndex, i_isStopNotify, i_updateViewCallback, i_updateImportCompletedEventHandler, i_viewUpdaterExceptionEventHandler);
				// The returned option object wraps the binder accessor itself, so it must not be
				// used after the document is closed.
				result = new CDtImportOptionSetting(m_binderAccessor);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				// On failure the cache begun above is ended on whichever controller was used, and
				// the import flag is cleared, so no half-open import remains and PrepareImport may
				// be called again.
				if (enableCache)
				{
					if (i_isStopNotify)
					{
						BasicNotifyController.EndCache();
					}
					else
					{
						BackgroundImportNotifyController.EndCache();
					}
				}
				m_isImporting = false;
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.PrepareImport", "Return = {0}", result);
			}
			return result;
		}

		/// <summary>
		/// インポートの終了処理を行う.
		/// </summary>
		/// <param name="i_success">インポートが成功したかどうかを表すブール値</param>
		/// <param name="o_args">インポート中に蓄積された変更通知情報</param>
		public void ClearupImport(bool i_success, out CDtChangeEventArgs o_args)
		{
			o_args = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.ClearupImport", "Argument1 = {0}", i_success);
				if (!m_isImporting)
				{
					throw new InvalidOperationException("インポートは開始されていません");
				}

				// The accessor's own import cleanup runs first; the nested finally below then
				// always clears import pages in the PDF model and, for Execute or Cancel modes,
				// the undo history, whichever return path is taken.
				m_binderAccessor.ClearupImport();

				//---ここから設定復元、キャッシュ終了前の後始末
				try
				{
					// No background controller means the import used the basic cache, so its
					// gathered args are returned and that cache is ended.
					if (_backgroundImportNotifyController == null)
					{
						o_args = BasicNotifyController.ChangeEventArgs;
						BasicNotifyController.EndCache();
						//---ここまで設定復元、キャッシュ終了前の後始末
						return;
					}

					CDtChangeIwbEventArgs iwbEventArgs;

					//---ここから設定復元、キャッシュ終了前の後始末
					o_args = _backgroundImportNotifyController.ChangeEventArgs;

					// A failed background import still returns its args, but with page and chapter
					// print-setting lists emptied and a serious-error flag set, so the caller
					// receives no partial page changes from it.
					if (!i_success)
					{
						iwbEventArgs = o_args as CDtChangeIwbEventArgs;
						if (iwbEventArgs.PageSettingsList != null)
						{
							iwbEventArgs.PageSettingsList.Clear();
						}
						if (iwbEventArgs.ChapterPrintSettingsList != null)
						{
							iwbEventArgs.ChapterPrintSettingsList.Clear();
						}
						iwbEventArgs.IsImportSeriousErrorOccurred = true;
					}
					// The background controller is ended and then discarded, so the next
					// background import starts with a new one and an empty cache.
					_backgroundImportNotifyController.EndCache();
					deleteBackgroundImportNotifyController();
					//---ここまで設定復元、キャッシュ終了前の後始末
					return;
				}
				finally
				{
					if (PdfModel != null)
					{
						PdfModelEdit.ClearupImportPages(o_args);
					}

					if (o_args != null && (o_args.ImportMode == DtImportMode.Execute || o_args.ImportMode == DtImportMode.Cancel))
					{
						m_documentEditor.DeleteUndoRedoBuffer();
					}
				}
			}
			finally
			{
				// m_isImporting is cleared on every exit, including when cleanup throws, so a
				// later PrepareImport is always allowed.
				m_isImporting = false;
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.ClearupImport");
			}
		}

		/// <summary>
		/// 元ファイルの前処理を行う
		/// </summary>
		public void PreImportOriginalFile(CDtImportFile i_importFile, string i_fileTemporaryFolder, CancellationToken i_cancelToken)
		{
			m_binderAccessor.PreImportOriginalFile(i_importFile, i_fileTemporaryFolder, i_cancelToken);
			return;
		}

		/// <summary>
		/// ドキュメントにインポート対象ファイルを挿入する.
		/// </summary>
		/// <param name="i_importFile">インポート対象のインポートファイル情報</param>
		/// <param name="i_fileTemporaryFolder">テンポラリフォルダ</param>
		/// <param name="i_isGroupStart">グループモードによる処理かどうか</param>
		/// <param name="i_isForPrint">印刷専用モードかどうか</param>
		/// <returns>処理結果に返すファイル情報</returns>
		public CDtImportFile Import(CDtImportFile i_importFile, string i_fileTemporaryFolder, bool i_isGroupStart, bool i_isForPrint)
		{
			CDtImportFile ret = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.Import");
				// インポート開始済みかを確認
				if (!m_isImporting)
				{
					throw new InvalidOperationException("PrepareImport()で初期化した後に呼び出してください");
				}

				// Binder対象文書の場合
				ret = m_binderAccessor.Import(i_importFile, i_fileTemporaryFolder, i_isGroupStart, i_isForPrint);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.Import");
			}
			return ret;
		}

		/// <summary>
		/// ドキュメントにインポート対象ファイルを挿入する.
		/// </summary>
		/// <param name="i_insertData">挿入対象のページ情報</param>
		/// <param name="i_cancelToken">実行をキャンセルさせるための信号を含んだ、操作を取り消すためのトークン</param>
		public void Import(CDtInsertPagesParam i_insertData, CancellationToken i_cancelToken)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.Import", "Argument1 = {0} : Argument2 = {1}", i_insertData, i_cancelToken);

				m_binderAccessor.Import(i_insertData, i_cancelToken);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.Import");
			}
		}

		/// <summary>
		/// 白紙を挿入する.
		/// </summary>
		/// <param name="i_chapterIndex">白紙を挿入するチャプターインデックス</param>
		/// <param name="i_pageIndex">白紙を挿入するページインデックス</param>
		/// <param name="i_pageNo">ページ番号</param>
		/// <param name="i_pageWidth">白紙を挿入するページの幅（ポイント単位）</param>
		/// <param name="i_pageHeight">白紙を挿入するページの高さ（ポイント単位）</param>
		public void InsertNoDocumentPage(int i_chapterIndex, int i_pageIndex, int i_pageNo, int i_pageWidth, int i_pageHeight)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.InsertNoDocumentPage", "Result1 = {0} : Result2 = {1} : Result3 = {2} : Result4 = {3} : Result5 = {4}", i_chapterIndex, i_pageIndex, i_pageNo, i_pageWidth, i_pageHeight);

				if (!m_isImporting)
				{
					throw new InvalidOperationException("インポート中でないと実行できません");
				}

				m_binderAccessor.InsertNoDocumentPage(i_chapterIndex, i_pageIndex, i_pageNo, i_pageWidth, i_pageHeight);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.InsertNoDocumentPage");
			}
			return;
		}

		/// <summary>
		/// インポートの流れに起因した処理を行わせるため、コールバックを設定・通知する.
		/// </summary>
		public void SetImportProcessNotify(DtImportProcessNotify i_notify, object i_data)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.SetImportProcessNotify", "Argument1 = {0} : Argument2 = {1}", i_notify, i_data);

				// Only ImportUpdateUI advances the binder's history before the notice is
				// forwarded; every notify kind is then passed to the accessor unchanged.
				if (i_notify == DtImportProcessNotify.ImportUpdateUI)
				{
					m_binderAccessor.IncrementHistory();
				}

				m_binderAccessor.SetImportProcessNotify(i_notify, i_data);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.SetImportProcessNotify");
			}
			return;
		}

		/// <summary>
		/// バックグラウンドインポートで生成されたPDFModelを使った一連の処理が完了したことを通知する.
		/// </summary>
		public void NotifyViewUpdateCompletedForBackgroundImport()
		{
			// Ignored outside an import, so a late call after ClearupImport does nothing.
			if (m_isImporting)
			{
				m_binderAccessor.NotifyViewUpdateCompletedForBackgroundImport();
			}
		}

		/// <summary>
		/// ネイティブDLL操作用のオブジェクトを取得するインタフェースを取得する.
		/// </summary>
		/// <returns>ネイティブDLL操作用のオブジェクトを取得するインタフェース</returns>
		public IDtBinderInterfaceGetter GetBinderInterfaceCoreGetter()
		{
			return m_binderAccessor;
		}

		/// <summary>
		/// CDtDesktopDocumentModel外部から可変文章情報を操作するためのインスタンスを取得する。
		/// </summary>
		/// <returns>可変文章情報を操作するためのインスタンスを取得するインタフェース</returns>
		public IDtExtraDataAccessObjectGetter GetExtraDataAccessObjectGetter()
		{
			// Created on first request and kept across documents; createBinderAccessor hands its
			// data object to each new accessor, and only Dispose releases it.
			if (m_extraDataAccessor == null)
			{
				m_extraDataAccessor = new CDtExtraDataAccessor();
			}
			return m_extraDataAccessor;
		}

		/// <summary>
		/// PDFファイルを編集可能なバインダファイルにする.
		/// </summary>
		/// <returns>true:Binderファイル作成済み/false:Binderファイル未作成</returns>
		public bool PrepareBinderFile()
		{
			bool result = false;
			bool enableCache = false;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.PrepareBinderFile");
				CDtDefines.LOGGER.LogPerformanceStart("CDtFileModel.PrepareBinderFile");

				BasicNotifyController.BeginCache();
				enableCache = true;

				// Promotion happens only for a plain PDF without a binder, so the result is true
				// for any binder document and false when nothing is loaded.
				createBinderFileFromPdfModel(true, this.DocumentName);

				result = this.IsBinderFileCreated;
			}
			finally
			{
				if (enableCache)
				{
					BasicNotifyController.Reset();
					BasicNotifyController.EndCache();
				}
				CDtDefines.LOGGER.LogPerformanceEnd("CDtFileModel.PrepareBinderFile");
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.PrepareBinderFile", "Return = {0}", result);
			}

			return result;
		}

		/// <summary>
		/// ページに対して、編集操作で可能な操作を取得する
		/// </summary>
		/// <param name="i_pageIndex">ページインデックス</param>
		/// <returns>可能な操作</returns>
		public DtPagePossibleEdit GetPagePossibleEdit(int i_pageIndex)
		{
			DtPagePossibleEdit result = DtPagePossibleEdit.None;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.GetPagePossibleEdit", "Argument1 = {0}", i_pageIndex);

				// Bounds are checked against the structure's total page count, for example with 10
				// pages indices 0 to 9 pass and 10 throws ArgumentOutOfRangeException.
				if ((i_pageIndex < 0)
					|| (i_pageIndex >= m_documentDataAccessObject.GetTotalPageCount()))
				{
					throw new ArgumentOutOfRangeException("i_pageIndex");
				}

				CDtCompositionPlace pagePosition = m_documentDataAccessObject.GetPositionFromPageIndex(i_pageIndex);
				result = this.GetPagePossibleEdit(pagePosition);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.GetPagePossibleEdit", "Return = {0}", result);
			}
			return result;
		}

		/// <summary>
		/// ページに対して、編集操作で可能な操作を取得する
		/// </summary>
		/// <param name="i_pagePosition">ページ位置</param>
		/// <returns>可能な操作</returns>
		public DtPagePossibleEdit GetPagePossibleEdit(CDtCompositionPlace i_pagePosition)
		{
			DtPagePossibleEdit result = DtPagePossibleEdit.None;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.GetPagePossibleEdit", "Argument1 = {0}", i_pagePosition);

				// The place is mapped back to an index so the same bounds check as the index
				// overload applies to both entry points.
				int pageIndex = m_documentDataAccessObject.GetPageIndex(i_pagePosition);
				if ((pageIndex < 0)
					|| (pageIndex >= m_documentDataAccessObject.GetTotalPageCount()))
				{
					throw new ArgumentOutOfRangeException("i_pagePosition");
				}

				// 目次ページかどうか
				bool isContentsPage = m_documentDataAccessObject.IsContentsPage(pageIndex);

				// ページ分割できるかどうか
				bool canDividePages = false;
				List<int> indexList = new List<int>();
				indexList.Add(pageIndex);
				// CanDividePages and HasAnnotations take lists, so single-element lists are built
				// for the one page being asked about.
				canDividePages = m_documentEditor.CanDividePages(indexList);

				// 注釈が付いているかどうか
				bool hasAnnotation = false;
				List<int> annotationIndexList = new List<int>();
				annotationIndexList.Add(pageIndex);
				hasAnnotation = this.PdfModelBasic.HasAnnotations(annotationIndexList);

				// 可変文章があるかどうか
				bool existVariableField = m_documentDataAccessObject.IsExistVariableField(pageIndex);

				// A contents page allows only Redo. Every other page gets move, clone, rotate,
				// remove, decompose and both annotation-deletion flags, plus Divide when the
				// editor says the page can be divided and StringExporting only when the page has
				// neither annotations nor variable fields.
				if (!isContentsPage)
				{
					// 移動
					result |= DtPagePossibleEdit.Move;
				}

				if (!isContentsPage)
				{
					// クローン
					result |= DtPagePossibleEdit.Clone;
				}

				if (!isContentsPage)
				{
					// 回転
					result |= DtPagePossibleEdit.Rotate;
				}

				if (!isContentsPage)
				{
					// 削除
					result |= DtPagePossibleEdit.Remove;
				}

				if (!isContentsPage)
				{
					// 分解できるかどうか
					result |= DtPagePossibleEdit.Decompose;
				}

				if (!isContentsPage && canDividePages)
				{
					// 分割できるかどうか
					result |= DtPagePossibleEdit.Divide;
				}

				// 編集のリドゥ
				result |= DtPagePossibleEdit.Redo;

				if (!isContentsPage && !hasAnnotation && !existVariableField)
				{
					// テキスト書き出し
					result |= DtPagePossibleEdit.StringExporting;
				}

				if (!isContentsPage)
				{
					// ビット指定の注釈の削除
					result |= DtPagePossibleEdit.SpecifiedFlagAnnotationsDelete;
				}

				if (!isContentsPage)
				{
					// ビット指定以外の注釈の削除
					result |= DtPagePossibleEdit.NotSpecifiedFlagAnnotationsDelete;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.GetPagePossibleEdit", "Return = {0}", result);
			}
			return result;
		}

		/// <summary>
		/// チャプターに対して、編集操作で可能な操作を取得する
		/// </summary>
		/// <param name="i_chapterIndex">チャプターインデックス</param>
		/// <returns>可能な操作</returns>
		public DtChapterPossibleEdit GetChapterPossibleEdit(int i_chapterIndex)
		{
			DtChapterPossibleEdit result = DtChapterPossibleEdit.None;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.GetChapterPossibleEdit", "Argument1 = {0}", i_chapterIndex);

				if (i_chapterIndex < 0
					|| i_chapterIndex >= m_documentDataAccessObject.GetChapterCount())
				{
					throw new ArgumentOutOfRangeException("i_chapterIndex");
				}

				// Every chapter can be renamed, removed and redone; a contents chapter gets
				// nothing more, while other chapters also get move, clone, insert, settings
				// takeover, text export and conversion to contents.
				bool isContentsChapter = m_documentDataAccessObject.IsContentsChapter(i_chapterIndex);

				// 名前変更
				result |= DtChapterPossibleEdit.Rename;

				// 削除
				result |= DtChapterPossibleEdit.Remove;

				if (!isContentsChapter)
				{
					// 移動
					result |= DtChapterPossibleEdit.Move;
				}

				if (!isContentsChapter)
				{
					// クローン
					result |= DtChapterPossibleEdit.Clone;
				}

				if (!isContentsChapter)
				{
					// 新規追加
					result |= DtChapterPossibleEdit.Insert;
				}

				// 編集のリドゥ
				result |= DtChapterPossibleEdit.Redo;

				if (!isContentsChapter)
				{
					// チャプター内のページを個別設定に引き継ぐ
					result |= DtChapterPossibleEdit.IndividualSettingsTakeOver;
				}

				if (!isContentsChapter)
				{
					// テキスト書き出し
					result |= DtChapterPossibleEdit.StringExporting;
				}

				if (!isContentsChapter)
				{
					// 目次に変更
					result |= DtChapterPossibleEdit.ContentsChange;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.GetChapterPossibleEdit", "Return = {0}", result);
			}
			return result;
		}
		#endregion IDtBinderDocument implements

		#region IDtDocumentEdit implements
		/// <summary>
		/// 指定したページを移動する.
		/// </summary>
		/// <param name="i_sourcePageIndexList">元のページインデックス</param>
		/// <param name="i_toPageIndex">移動先のページインデックス</param>
		public void MovePages(IList<int> i_sourcePageIndexList, int i_toPageIndex, out CDtChangeResultSet o_changeResultSet)
		{
			o_changeResultSet = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.MovePages", "Argument1 = {0} : Argument2 = {1}", i_sourcePageIndexList, i_toPageIndex);

				// エディター操作用クラスのインスタンスが作成されていない場合は無視する
				if (m_documentEditor == null)
				{
					throw new InvalidOperationException("CDtDocumentEditorインスタンスがnewされていません");
				}

				CDtCompositionPlace toPagePosition = null;
				// A target index means "just after the previous page": 0 maps to chapter 0 page 0,
				// and any other index finds the page before it and uses the next slot in that
				// page's chapter. For example, if page 5 is chapter 1 page 2, target 6 becomes
				// chapter 1 page 3, so a target that is the first page of a chapter lands at the
				// end of the previous chapter.
				if (i_toPageIndex == 0)
				{
					toPagePosition = new CDtCompositionPlace(0, 0);
				}
				else
				{
					CDtCompositionPlace targetPagePosition = m_documentDataAccessObject.GetPositionFromPageIndex(i_toPageIndex - 1);
					toPagePosition = new CDtCompositionPlace(targetPagePosition.ChapterIndex, targetPagePosition.PageIndex + 1);
				}

				this.MovePages(i_sourcePageIndexList, toPagePosition, out o_changeResultSet);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.MovePages", "Result1 = {0}", o_changeResultSet);
			}
			return;
		}

		/// <summary>
		/// 指定したページを移動する.
		/// </summary>
		/// <param name="i_sourcePageIndexList">元のページインデックス</param>
		/// <param name="i_toPagePosition">移動先のページ位置</param>
		public void MovePages(IList<int> i_sourcePageIndexList, CDtCompositionPlace i_toPagePosition, out CDtChangeResultSet o_changeResultSet)
		{
			o_changeResultSet = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.MovePages", "Argument1 = {0} : Argument2 = {1}", i_sourcePageIndexList, i_toPagePosition);

				// エディター操作用クラスのインスタンスが作成されていない場合は無視する
				if (m_documentEditor == null)
				{
					throw new InvalidOperationException("CDtDocumentEditorインスタンスがnewされていません");
				}

				// 編集コマンドインスタンスの作成
				CDtMovePagesCommand command = new CDtMovePagesCommand(
							i_sourcePageIndexList,
							i_toPagePosition);

				// もしBinderファイルも作成されていたら
				if (IsBinderFileCreated)
				{
					// With a binder, the command runs and print-setting conflicts are resolved
					// against the binder; without one, only the editor runs. Both paths report
					// through the basic controller and return the change set; the other edit
					// methods below follow the same split.
					o_changeResultSet = CDtEditCommand.ExecuteEditWithResolveConflict(command, m_binderAccessor, m_documentEditor, BasicNotifyController);
				}
				else
				{
					// エディターのみ処理
					o_changeResultSet = CDtEditCommand.ExecuteEditOnly(command, m_documentEditor, BasicNotifyController);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.MovePages", "Result1 = {0}", o_changeResultSet);
			}
			return;
		}

		/// <summary>
		/// ページを逆順に並べ直す.
		/// </summary>
		public void ReversalPages(out CDtChangeResultSet o_changeResultSet)
		{
			string logMethodName = "CDtDesktopDocumentModel." + CIwLogger.GetMethodName();

			o_changeResultSet = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(logMethodName);

				// エディター操作用クラスのインスタンスが作成されていない場合は無視する
				if (m_documentEditor == null)
				{
					throw new InvalidOperationException("CDtDocumentEditorインスタンスがnewされていません");
				}

				// 編集コマンドインスタンスの作成
				CDtReversalPagesCommand command = new CDtReversalPagesCommand();

				// もしBinderファイルも作成されていたら
				if (IsBinderFileCreated)
				{
					o_changeResultSet = CDtEditCommand.ExecuteEditWithResolveConflict(command, m_binderAccessor, m_documentEditor, BasicNotifyController);
				}
				else
				{
					// エディターのみ処理
					o_changeResultSet = CDtEditCommand.ExecuteEditOnly(command, m_documentEditor, BasicNotifyController);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(logMethodName, "Result1 = {0}", o_changeResultSet);
			}
			return;
		}

		/// <summary>
		/// 指定したページを複製する.
		/// </summary>
		/// <param name="i_sourcePageIndexList">元のページインデックス</param>
		/// <param name="i_toPageIndex">複製先のページインデックス</param>
		public void ClonePages(IList<int> i_sourcePageIndexList, int i_toPageIndex, out CDtChangeResultSet o_changeResultSet)
		{
			o_changeResultSet = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.ClonePages", "Argument1 = {0} : Argument2 = {1}", i_sourcePageIndexList, i_toPageIndex);

				// エディター操作用クラスのインスタンスが作成されていない場合は無視する
				if (m_documentEditor == null)
				{
					throw new InvalidOperationException("CDtDocumentEditorインスタンスがnewされていません");
				}

				CDtCompositionPlace toPagePosition = null;
				// Uses the same index-to-place rule as MovePages, so index 0 means the front of
				// chapter 0 and any other index means the slot after the previous page.
				if (i_toPageIndex == 0)
				{
					toPagePosition = new CDtCompositionPlace(0, 0);
				}
				else
				{
					CDtCompositionPlace targetPagePosition = m_documentDataAccessObject.GetPositionFromPageIndex(i_toPageIndex - 1);
					toPagePosition = new CDtCompositionPlace(targetPagePosition.ChapterIndex, targetPagePosition.PageIndex + 1);
				}

				this.ClonePages(i_sourcePageIndexList, toPagePosition, out o_changeResultSet);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.ClonePages", "Result1 = {0}", o_changeResultSet);
			}
			return;
		}

		/// <summary>
		/// 指定したページを複製する.
		/// </summary>
		/// <param name="i_sourcePageIndexList">元のページインデックス</param>
		/// <param name="i_toPagePosition">複製先のページ位置</param>
		public void ClonePages(IList<int> i_sourcePageIndexList, CDtCompositionPlace i_toPagePosition, out CDtChangeResultSet o_changeResultSet)
		{
			o_changeResultSet = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.ClonePages", "Argument1 = {0} : Argument2 = {1}", i_sourcePageIndexList, i_toPagePosition);

				// エディター操作用クラスのインスタンスが作成されていない場合は無視する
				if (m_documentEditor == null)
				{
					throw new InvalidOperationException("CDtDocumentEditorインスタンスがnewされていません");
				}

				// 編集コマンドインスタンスの作成
				CDtClonePagesCommand command = new CDtClonePagesCommand(
							i_sourcePageIndexList,
							i_toPagePosition);

				// もしBinderファイルも作成されていたら
				if (IsBinderFileCreated)
				{
					o_changeResultSet = CDtEditCommand.ExecuteEditWithResolveConflict(command, m_binderAccessor, m_documentEditor, BasicNotifyController);
				}
				else
				{
					// エディターのみ処理
					o_changeResultSet = CDtEditCommand.ExecuteEditOnly(command, m_documentEditor, BasicNotifyController);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.ClonePages", "Result1 = {0}", o_changeResultSet);
			}
			return;
		}

		/// <summary>
		/// 白紙ページを挿入する。
		/// </summary>
		/// <param name="i_insertPageIndex">インポート対象のインデックス</param>
		/// <param name="i_pageWidth">挿入を行う白紙のページ幅</param>
		/// <param name="i_pageHeight">挿入を行う白紙のページ高さ</param>
		public void InsertBlankPage(int i_insertPageIndex, double i_pageWidth, double i_pageHeight, out CDtChangeResultSet o_changeResultSet)
		{
			o_changeResultSet = null;
			try
			{
				// Unlike MovePages, the index is converted by
				// CDtEditor.CovertToCompositionPlaceFromPageIndex, and the width and height go to
				// the command unchanged.
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.InsertBlankPage", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_insertPageIndex, i_pageWidth, i_pageHeight);

				// エディター操作用クラスのインスタンスが作成されていない場合は無視する
				if (m_documentEditor == null)
				{
					throw new InvalidOperationException("CDtDocumentEditorインスタンスがnewされていません");
				}

				// 編集コマンドインスタンスの作成
				CDtInsertBlankPageCommand command = new CDtInsertBlankPageCommand(
							CDtEditor.CovertToCompositionPlaceFromPageIndex(i_insertPageIndex, m_documentDataAccessObject),
							i_pageWidth,
							i_pageHeight);

				// もしBinderファイルも作成されていたら
				if (IsBinderFileCreated)
				{
					o_changeResultSet = CDtEditCommand.ExecuteEditWithResolveConflict(command, m_binderAccessor, m_documentEditor, BasicNotifyController);
				}
				else
				{
					// エディターのみ処理
					o_changeResultSet = CDtEditCommand.ExecuteEditOnly(command, m_documentEditor, BasicNotifyController);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.InsertBlankPage", "Result1 = {0}", o_changeResultSet);
			}
			return;
		}

		/// <summary>
		/// 白紙ページを挿入する。
		/// </summary>
		/// <param name="i_toPagePosition">白紙ページを挿入するページ位置</param>
		/// <param name="i_pageWidth">挿入を行う白紙のページ幅</param>
		/// <param name="i_pageHeight">挿入を行う白紙のページ高さ</param>
		public void InsertBlankPage(CDtCompositionPlace i_toPagePosition, double i_pageWidth, double i_pageHeight, out CDtChangeResultSet o_changeResultSet)
		{
			o_changeResultSet = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.InsertBlankPage", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_toPagePosition, i_pageWidth, i_pageHeight);

				// エディター操作用クラスのインスタンスが作成されていない場合は無視する
				if (m_documentEditor == null)
				{
					throw new InvalidOperationException("CDtDocumentEditorインスタンスがnewされていません");
				}

				// 編集コマンドインスタンスの作成
				CDtInsertBlankPageCommand command = new CDtInsertBlankPageCommand(
							i_toPagePosition,
							i_pageWidth,
							i_pageHeight);

				// もしBinderファイルも作成されていたら
				if (IsBinderFileCreated)
				{
					o_changeResultSet = CDtEditCommand.ExecuteEditWithResolveConflict(command, m_binderAccessor, m_documentEditor, BasicNotifyController);
				}
				else
				{
					// エディターのみ処理
					o_changeResultSet = CDtEditCommand.ExecuteEditOnly(command, m_documentEditor, BasicNotifyController);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.InsertBlankPage", "Result1 = {0}", o_changeResultSet);
			}
			return;
		}

		/// <summary>
		/// ページを分割する.
		/// </summary>
		/// <param name="i_dividePageIndexList">分割対象のページインデックス一覧</param>
		public void DividePages(IList<int> i_dividePageIndexList, out CDtChangeResultSet o_changeResultSet)
		{
			o_changeResultSet = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.DividePages", "Argument1 = {0}", i_dividePageIndexList);

				// エディター操作用クラスのインスタンスが作成されていない場合は無視する
				if (m_documentEditor == null)
				{
					throw new InvalidOperationException("CDtDocumentEditorインスタンスがnewされていません");
				}

				// 編集コマンドインスタンスの作成
				CDtDividePagesCommand command = new CDtDividePagesCommand(i_dividePageIndexList);

				// もしBinderファイルも作成されていたら
				if (IsBinderFileCreated)
				{
					o_changeResultSet = CDtEditCommand.ExecuteEditWithResolveConflict(command, m_binderAccessor, m_documentEditor, BasicNotifyController);
				}
				else
				{
					// エディターのみ処理
					o_changeResultSet = CDtEditCommand.ExecuteEditOnly(command, m_documentEditor, BasicNotifyController);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.DividePages", "Result1 = {0}", o_changeResultSet);
			}
			return;
		}

		/// <summary>
		/// 指定ページを部分文書として書き出す.
		/// </summary>
		/// <param name="i_directory">PortionDocument/Composition/Manuscript の書き出し先</param>
		/// <param name="i_pageIndexList">書き出し対象のページインデックス一覧</param>
		public void ExportPortionDocument(string i_directory, IList<int> i_pageIndexList)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.ExportPortionDocument", "Argument1 = {0} : Argument2 = {1}", i_directory, i_pageIndexList);
				// The page-list overload is the Page kind of the general export, so the list must
				// not be null.
				ExportPortionDocument(i_directory, DtCompositionKind.Page, i_pageIndexList);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.ExportPortionDocument");
			}
			return;
		}

		/// <summary>
		/// 指定ページを部分文書として書き出す.
		/// </summary>
		/// <param name="i_directory">PortionDocument/Composition/Manuscript の書き出し先</param>
		/// <param name="i_kind">指定種別</param>
		/// <param name="i_compositionIndexList">指定の構成物一覧(i_kind==Document時はnull)</param>
		public void ExportPortionDocument(string i_directory, DtCompositionKind i_kind, IList<int> i_compositionIndexList)
		{
			// Each path stays empty until its file has been written, so on failure the catch block
			// deletes only files this call actually created.
			string pathOfPortionDocument = string.Empty;
			string pathOfPortionManuscript = string.Empty;
			string pathOfPortionComposition = string.Empty;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.ExportPortionDocument", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_directory, i_kind, i_compositionIndexList);
				// 入力の妥当性を検証する
				if (i_directory == null)
				{
					throw new ArgumentNullException("i_directory");
				}
				if (!Directory.Exists(i_directory))
				{
					throw new DirectoryNotFoundException("i_directory=" + i_directory);
				}
				if (i_kind == DtCompositionKind.None)
				{
					throw new ArgumentOutOfRangeException("i_kind", "i_kind==None");
				}
				// Document kind takes no list and covers every page, so the list must be null;
				// Chapter and Page kinds require a list.
				if ((i_kind != DtCompositionKind.Document) && (i_compositionIndexList == null))
				{
					throw new ArgumentNullException("i_compositionIndexList");
				}
				if ((i_kind == DtCompositionKind.Document) && (i_compositionIndexList != null))
				{
					throw new ArgumentException("(kind==Document) && (indexList!=null)");
				}

				// 部分文書の変換元となる文書のページ番号一覧を求める
				List<int> pageIndexList = new List<int>();
				switch (i_kind)
				{
					case DtCompositionKind.Document:
						{
							int nPages = m_documentDataAccessObject.GetTotalPageCount();
							for (int i = 0; i < nPages; ++i)
							{
								pageIndexList.Add(i);
							}
							break;
						}

					// Chapter lists expand to all pages in those chapters and are then sorted, for
					// example chapters 2 and 0 holding pages 5 to 6 and 0 to 2 give 0, 1, 2, 5, 6.
					case DtCompositionKind.Chapter:
						{
							if (i_compositionIndexList != null)
							{
								foreach (int chapterIndex in i_compositionIndexList)
								{
									pageIndexList.AddRange(m_documentDataAccessObject.GetPageIndexListInChapter(chapterIndex));
								}
								pageIndexList.Sort();
							}
							break;
						}

					case DtCompositionKind.Page:
						{
							// Page indices are copied and sorted; duplicates are kept as given.
							pageIndexList.AddRange(i_compositionIndexList);
							pageIndexList.Sort();
							break;
						}
				}

				// 部分文書の書き出し
				{
					CDtPortionDocumentFile portionDocument = new CDtPortionDocumentFile();

					// 管理情報
					if (pageIndexList.Count > 0)
					{
						// The manuscript name is recorded only when there are pages, so an empty
						// selection writes a portion file naming no manuscript and no PDF is saved
						// below.
						portionDocument.ManuscriptFile = PORTION_MANUSCRIPT_FILE;
					}
					else
					{
						portionDocument.ManuscriptFile = string.Empty;
					}
					portionDocument.CompositionFile = PORTION_COMPOSITION_FILE;

					// 部分文書の情報
					portionDocument.Modelld = m_modelId;

					// 構成物の指定
					portionDocument.CompositionKind = i_kind;
					// The model id recorded just above lets importPortionDocument keep individual
					// settings only for portions from this same model; the kind and a sorted copy
					// of the caller's list record what was chosen, and stay empty for Document
					// kind.
					portionDocument.CompositionIndexList = new List<int>();
					if (i_compositionIndexList != null)
					{
						portionDocument.CompositionIndexList.AddRange(i_compositionIndexList);
						portionDocument.CompositionIndexList.Sort();
					}

					//電子署名が無効になるページがあるかどうか
					portionDocument.HasInvalidatedSignatures = false;
					// Scanning stops at the first page with signatures; the flag ends true if any
					// exported page has one, and importPortionDocument passes it on to the insert
					// command.
					foreach (int pageIndex in pageIndexList)
					{
						portionDocument.HasInvalidatedSignatures = this.HasSignatures(pageIndex);
						if (portionDocument.HasInvalidatedSignatures)
						{
							//１ページあっただけでもフラグが立つ
							break;
						}
					}

					//　部分文書ファイルの保存
					{
						// 保存実行
						string savePath = Path.Combine(i_directory, PORTION_DOCUMENT_FILE);
						// The portion file is written first, then the composition data for the
						// whole document, not just the selected pages, and last a manuscript PDF
						// that holds only the selected pages in sorted order.
						portionDocument.Save(savePath);

						// エラー時削除用に記憶する
						pathOfPortionDocument = savePath;
					}

					// 構成情報ファイルの保存
					{
						// 保存実行
						string savePath = Path.Combine(i_directory, PORTION_COMPOSITION_FILE);
						m_documentDataAccessObject.Serialize(savePath);

						// エラー時削除用に記憶する
						pathOfPortionComposition = savePath;
					}

					// 原稿の保存
					if (pageIndexList.Count > 0)
					{
						// 保存実行
						CDtPdfPageEditIF pdfPageEdit = this.PdfModel.GetPdfPageEditIF();
						string savePath = Path.Combine(i_directory, PORTION_MANUSCRIPT_FILE);
						pdfPageEdit.ExportPages(savePath, pageIndexList, default(IwSaveFlags), null);

						// エラー時削除用に記憶する
						pathOfPortionManuscript = savePath;
					}

					// 可変文章フィールドのコピー
					if (i_compositionIndexList != null)
					{
						// Variable fields are copied only for Chapter and Page kinds, since
						// Document kind always has a null list at this point.
						m_documentDataAccessObject.CopyVariableFields(i_kind, i_compositionIndexList);
					}
				}
			}
			catch (Exception)
			{
				// 作成物は削除する
				if (!string.IsNullOrEmpty(pathOfPortionComposition))
				{
					// Created files are deleted in reverse order of creation before the original
					// exception is rethrown.
					File.Delete(pathOfPortionComposition);
				}
				if (!string.IsNullOrEmpty(pathOfPortionManuscript))
				{
					File.Delete(pathOfPortionManuscript);
				}
				if (!string.IsNullOrEmpty(pathOfPortionDocument))
				{
					File.Delete(pathOfPortionDocument);
				}
				// 通知
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.ExportPortionDocument");
			}
			return;
		}

		/// <summary>
		/// 指定の部分文書から構成を読み込んで挿入を行う.
		/// </summary>
		/// <param name="i_directory">PortionDocument/Composition/Manuscript の読み込み元</param>
		/// <param name="i_toPageIndex">挿入を行う対象のページインデックス</param>
		public void ImportPortionDocument(string i_directory, int i_toPageIndex, out CDtChangeResultSet o_changeResultSet)
		{
			o_changeResultSet = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.ImportPortionDocument", "Argument1 = {0} : Argument2 = {1}", i_directory, i_toPageIndex);

				CDtCompositionPlace toPosition = null;
				// Index 0 means the very front: chapter 0 page 0 when the document has chapters,
				// or the chapterless position (-1, 0) when it has none. Any other index uses the
				// slot after page i_toPageIndex minus 1, as in MovePages, and the portion is
				// always inserted page by page.
				if (i_toPageIndex == 0)
				{
					if (m_documentDataAccessObject.GetChapterCount() > 0)
					{
						// 先頭チャプターの先頭に挿入
						toPosition = new CDtCompositionPlace(0, 0);
					}
					else
					{
						// チャプターなしの先頭に挿入
						toPosition = new CDtCompositionPlace(-1, 0);
					}
				}
				else
				{
					CDtCompositionPlace targetPagePosition = m_documentDataAccessObject.GetPositionFromPageIndex(i_toPageIndex - 1);
					toPosition = new CDtCompositionPlace(targetPagePosition.ChapterIndex, targetPagePosition.PageIndex + 1);
				}

				//挿入する情報の場所種別はページのみで挿入する
				importPortionDocument(i_directory, toPosition, true, out o_changeResultSet);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.ImportPortionDocument", "Result1 = {0}", o_changeResultSet);
			}
			return;
		}

		/// <summary>
		/// 指定の部分文書から構成を読み込んで挿入を行う.
		/// </summary>
		/// <param name="i_directory">当メソッドは i_directory から PortionDocument/Composition/Manuscript を読み込む</param>
		/// <param name="i_toPostion">挿入を行う対象の位置</param>
		public void ImportPortionDocument(string i_directory, CDtCompositionPlace i_toPostion, out CDtChangeResultSet o_changeResultSet)
		{
			o_changeResultSet = null;
			IDtDocumentDataAccessObject portionCompositionEditor = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.ImportPortionDocument", "Argument1 = {0} : Argument2 = {1}", i_directory, i_toPostion);
				// 入力の妥当性を検証する
				if (i_directory == null)
				{
					throw new ArgumentNullException("i_directory");
				}
				if (!Directory.Exists(i_directory))
				{
					throw new DirectoryNotFoundException("i_directory=" + i_directory);
				}
				if (i_toPostion == null)
				{
					throw new ArgumentNullException("i_toPostion");
				}

				//空Iwbへのページ差し込み時は、(0,0)ではなく、(-1,0)を指定する
				CDtCompositionPlace targetPosition = null;
				// Only the exact front (0, 0) of a document with no chapters is rewritten to (-1,
				// 0); every other place is passed through, and the portion keeps its own kind, so
				// chapters stay chapters.
				if ((m_documentDataAccessObject.GetChapterCount() == 0) && (i_toPostion.ChapterIndex == 0) && (i_toPostion.PageIndex == 0))
				{
					targetPosition = new CDtCompositionPlace(-1, 0);
				}
				else
				{
					targetPosition = i_toPostion;
				}

				//部分文書の構成種別のまま挿入する
				importPortionDocument(i_directory, targetPosition, false, out o_changeResultSet);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.ImportPortionDocument", "Result1 = {0}", o_changeResultSet);
				if (portionCompositionEditor != null)
				{
					CDtBinderAccessor.DeleteDocumentStructureEditor(portionCompositionEditor);
					portionCompositionEditor = null;
				}
			}
			return;
		}

		/// <summary>
		/// 指定の部分文書情報を削除する.
		/// </summary>
		/// <param name="i_directory">当メソッドは i_directory から PortionDocument/Composition/Manuscript を読み込む</param>
		public static void DeletePortionDocument(string i_directory)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.DeletePortionDocument", "Argument1 = {0}", i_directory);

				// 入力の妥当性を検証する
				if (i_directory == null)
				{
					throw new ArgumentNullException("i_directory");
				}
				if (!Directory.Exists(i_directory))
				{
					throw new DirectoryNotFoundException("i_directory=" + i_directory);
				}

				// 失敗原因の一時ストレージ
				System.Exception latestException = null;

				// 部分文書ファイルの取得
				CDtPortionDocumentFile portionDocument = null;
				// The portion file is loaded before it is deleted because it supplies the names of
				// the composition and manuscript files; when it is missing, neither of those files
				// is deleted.
				string portionDocumentPath = Path.Combine(i_directory, PORTION_DOCUMENT_FILE);
				if (File.Exists(portionDocumentPath))
				{
					// Deletion is best effort: each IOException is logged and only the first one
					// kept, the remaining files are still tried, and that first exception is
					// rethrown at the end.
					portionDocument = CDtPortionDocumentFile.Load(portionDocumentPath);

					// 部分文書の削除。失敗しても処理を続行する。
					try
					{
						File.Delete(portionDocumentPath);
					}
					catch (IOException exception)
					{
						CDtDefines.LOGGER.LogErrorException(exception);
						latestException = latestException ?? exception;
					}
				}

				// 構成情報の削除。失敗しても処理を続行する。
				if (portionDocument != null)
				{
					string compositionFile = Path.Combine(i_directory, portionDocument.CompositionFile);
					if (File.Exists(compositionFile))
					{
						try
						{
							File.Delete(compositionFile);
						}
						catch (IOException exception)
						{
							CDtDefines.LOGGER.LogErrorException(exception);
							latestException = latestException ?? exception;
						}
					}
				}

				// 原稿の削除。失敗しても処理を続行する。
				if (portionDocument != null)
				{
					string manuscriptFile = Path.Combine(i_directory, portionDocument.ManuscriptFile);
					if (File.Exists(manuscriptFile))
					{
						try
						{
							File.Delete(manuscriptFile);
						}
						catch (IOException exception)
						{
							CDtDefines.LOGGER.LogErrorException(exception);
							latestException = latestException ?? exception;
						}
					}
				}

				// 構成物の削除を確認する
				if (latestException != null)
				{
					throw latestException;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.DeletePortionDocument");
			}
			return;
		}

		/// <summary>
		/// レイアウトマージを行う.
		/// </summary>
		/// <param name="i_mergeObjectLayoutInfo">レイアウトマージに使用する、レイアウト設定</param>
		public void MergeObjectLayout(CDtMergeObjectLayoutInfo i_mergeObjectLayoutInfo, CancellationToken i_cancellationToken, out CDtChangeResultSet o_changeResultSet)
		{
			// Uses the header and footer settings stored by SetHFSettings and always takes the
			// resolve-conflict path.
			o_changeResultSet = null;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtFileModel.MergeObjectLayout", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_mergeObjectLayoutInfo, i_cancellationToken, o_changeResultSet);
				CDtDefines.LOGGER.LogPerformanceStart("CDtFileModel.MergeObjectLayout");

				// 編集コマンドインスタンスの作成
				CDtMergeObjectLayoutCommand command = new CDtMergeObjectLayoutCommand(i_mergeObjectLayoutInfo, this.m_mergeLayoutHFSettings, i_cancellationToken);

				// 「編集コマンドの実行による情報の更新→競合解消」と実行して、戻り値を返却する処理
				o_changeResultSet = CDtEditCommand.ExecuteEditWithResolveConflict(command, m_binderAccessor, m_documentEditor, BasicNotifyController);
			}
			catch (CDtCommandCanceledException cdtCommandCanceledException)
			{
				// A cancelled merge is logged and swallowed, so the method returns normally with
				// o_changeResultSet still null; every other exception is logged and rethrown.
				CDtDefines.LOGGER.LogInformation("CDtCommandCanceledException:{0}", cdtCommandCanceledException.Message);
				//何もしない
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogPerformanceEnd("CDtFileModel.MergeObjectLayout");
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFileModel.MergeObjectLayout", "Result1 = {0}", o_changeResultSet);
			}
			return;
		}

		/// <summary>
		/// 指定された領域に基づいて黒塗り注釈を作成する.作成時に PDF コンテンツは変更されない.
		/// </summary>
		/// <param name="i_pageNumber">対象ページ番号</param>
		/// <param name="hDQuadArray">黒塗り注釈の領域</param>
		/// <param name="i_RedactColor">黒塗り注釈の色</param>
		public void CreateRedaction(int i_pageNumber, CDtQuad[] hDQuadArray, int i_RedactColor)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageNumber, hDQuadArray, i_RedactColor);
				// Does nothing when no document is open; the redaction is only recorded as an
				// annotation here, and ApplyRedactions changes page content later.
				if (PdfModel != null)
				{
					PdfBlackOut.CreateRedaction(i_pageNumber, hDQuadArray, i_RedactColor);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel." + CIwLogger.GetMethodName());
			}
		}

		/// <summary>
		/// 黒塗り注釈の作成をクリアする.
		/// </summary>
		public void ClearRedactions()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel." + CIwLogger.GetMethodName());

				if (PdfModel != null)
				{
					PdfBlackOut.ClearRedactions();
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel." + CIwLogger.GetMethodName());
			}
		}
		/// <summary>
		/// 黒塗り注釈の領域で、現PDFのページコンテンツの黒塗り処理を行う.
		/// </summary>
		/// <returns>黒塗りに失敗したページ一覧</returns>
		/// <remarks>
		/// 処理完了後にUndo/Redoバッファのクリア処理を行う
		/// </remarks>
		public IList<int> ApplyRedactions()
		{
			IList<int> result = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel." + CIwLogger.GetMethodName());
				if (PdfModel != null)
				{
					// The undo history is cleared in a finally, whether applying the redactions
					// succeeded or threw; with nothing open the result stays null and the history
					// is left alone.
					try
					{
						result = PdfBlackOut.ApplyRedactions();
					}
					finally
					{
						//Undo/RedoBufferをクリア
						m_documentEditor.DeleteUndoRedoBuffer();
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel." + CIwLogger.GetMethodName(), "Return = {0}", result);
			}
			return result;
		}

		/// <summary>
		/// 黒塗りを適用できるかどうか確認する.
		/// </summary>
		/// <returns>true：適用可能 ,false:適用不可</returns>
		public bool CanApplyRedaction()
		{
			bool result = false;
			if (PdfModel != null)
			{
				result = PdfBlackOut.CanApplyRedaction();
			}

			return result;
		}
		#endregion IDtDocumentEdit implements

		#region IDtChapterEdit
		/// <summary>
		/// 指定位置のチャプターが目次チャプターかどうかを判定する.
		/// </summary>
		/// <param name="i_chapterIndex">対象のチャプター番号（index）</param>
		/// <returns>判定結果</returns>
		public bool IsContentsChapter(int i_chapterIndex)
		{
			bool ret = false;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.IsContentsChapter", "Argument1 = {0}", i_chapterIndex);

				// Only negative indices are rejected here; an index past the last chapter is left
				// to the structure object to handle.
				if (0 > i_chapterIndex)
				{
					throw new ArgumentOutOfRangeException("i_chapterIndex");
				}

				ret = m_documentDataAccessObject.IsContentsChapter(i_chapterIndex);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.IsContentsChapter", null, ret);
			}
			return ret;
		}

		/// <summary>
		/// 文書のチャプター数を取得する.
		/// 目次のチャプターを含めた数
		/// </summary>
		/// <returns>文書のチャプター数</returns>
		public int GetChapterCount()
		{
			int result = 0;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.GetChapterCount");

				result = m_documentDataAccessObject.GetChapterCount();
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.GetChapterCount");
			}
			return result;
		}

		/// <summary>
		/// 指定したチャプター内のページ数を取得する.
		/// </summary>
		/// <param name="i_chapterIndex">対象のチャプター番号（index）</param>
		/// <returns>ページ数</returns>
		public int GetChapterPageCount(int i_chapterIndex)
		{
			int result = 0;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.GetChapterPageCount");
				// チャプター番号が0未満でないことの確認
				if (0 > i_chapterIndex)
				{
					throw new ArgumentOutOfRangeException("i_chapterIndex");
				}

				result = m_documentDataAccessObject.GetPageCountInChapter(i_chapterIndex);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.GetChapterPageCount");
			}
			return result;
		}

		/// <summary>
		/// チャプター名を取得する.
		/// </summary>
		/// <param name="i_chapterIndex">対象のチャプター番号（index）</param>
		/// <returns>チャプター名</returns>
		public string GetChapterName(int i_chapterIndex)
		{
			string result = string.Empty;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.GetChapterName");

				// チャプター番号が0未満でないことの確認
				if (0 > i_chapterIndex)
				{
					throw new ArgumentOutOfRangeException("i_chapterIndex");
				}

				result = string.Copy(m_documentDataAccessObject.GetChapter(i_chapterIndex).Name);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.GetChapterName");
			}
			return result;
		}

		/// <summary>
		/// 指定したチャプター内に属するページのインデックスのリストを取得する.
		/// </summary>
		/// <param name="i_chapterIndex">対象のチャプター番号（index）</param>
		/// <returns>指定したチャプター内に属するページのインデックスのリスト</returns>
		public IList<int> GetPageIndexListInChapter(int i_chapterIndex)
		{
			IList<int> result = default(IList<int>);
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.GetPageIndexListInChapter", "Argument1 = {0}", i_chapterIndex);
				if (0 > i_chapterIndex)
				{
					throw new ArgumentOutOfRangeException("i_chapterIndex");
				}

				result = m_documentDataAccessObject.GetPageIndexListInChapter(i_chapterIndex);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.GetPageIndexListInChapter", "Return = {0}", result);
			}
			return result;
		}

		/// <summary>
		/// 指定したチャプター内に属する先頭ページのインデックスを取得する.
		/// </summary>
		/// <returns>指定したチャプター内に属する先頭ページのインデックス</returns>
		public int GetFirstPageIndexInChapter(int i_chapterIndex)
		{
			int result = -1;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.GetFirstPageIndexInChapter", "Argument1 = {0}", i_chapterIndex);
				if (0 > i_chapterIndex)
				{
					throw new ArgumentOutOfRangeException("i_chapterIndex");
				}

				if (m_documentDataAccessObject == null)
				{
					throw new InvalidOperationException("m_documentDataAccessObject is null.");
				}

				result = m_documentDataAccessObject.GetFirstPageIndexInChapter(i_chapterIndex);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.GetFirstPageIndexInChapter", "Return = {0}", result);
			}
			return result;
		}

		/// <summary>
		/// チャプター名を変更する（チャプターの容量チェックは行わない）
		/// </summary>
		/// <param name="i_chapterIndex">対象のチャプター番号（index）</param>
		/// <param name="i_chapterName">チャプター名</param>
		public void SetChapterName(int i_chapterIndex, string i_chapterName)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.SetChapterName", "Argument1 = {0} : Argument2 = {1}", i_chapterIndex, i_chapterName);

				// エディター操作用クラスのインスタンスが作成されていない場合は無視する
				if (m_documentEditor == null)
				{
					throw new InvalidOperationException("CDtDocumentEditorインスタンスがnewされていません");
				}

				// Renames directly in the editor without an edit command and without advancing the
				// binder's history, unlike RenameChapter.
				m_documentEditor.SetChapterName(i_chapterIndex, i_chapterName);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.SetChapterName");
			}
			return;
		}

		/// <summary>
		/// チャプター名を変更する
		/// </summary>
		/// <param name="i_chapterIndex">対象のチャプター番号（index）</param>
		/// <param name="i_chapterName">チャプター名</param>
		/// <param name="o_changeResultSet">変更内容が格納された変更通知情報</param>
		public void RenameChapter(int i_chapterIndex, string i_chapterName, out CDtChangeResultSet o_changeResultSet)
		{
			o_changeResultSet = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.RenameChapter", "Argument1 = {0} : Argument2 = {1}", i_chapterIndex, i_chapterName);

				// エディター操作用クラスのインスタンスが作成されていない場合は無視する
				if (m_documentEditor == null)
				{
					throw new InvalidOperationException("CDtDocumentEditorインスタンスがnewされていません");
				}

				// 編集コマンドインスタンスの作成
				CDtRenameChapterCommand command = new CDtRenameChapterCommand(i_chapterIndex, i_chapterName);

				// エディターのみ処理
				o_changeResultSet = CDtEditCommand.ExecuteEditOnly(command, m_documentEditor, BasicNotifyController);
				// Renaming runs editor-only even when a binder exists; the binder's history is
				// advanced afterwards whenever an accessor is present.
				if (m_binderAccessor != null)
				{
					m_binderAccessor.IncrementHistory();
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.RenameChapter");
			}
			return;
		}

		/// <summary>
		/// 指定した複数のチャプターを削除する.
		/// </summary>
		/// <param name="i_deleteChapterIndexList">削除対象のチャプターのインデックスのリスト</param>
		public void DeleteChapters(IList<int> i_deleteChapterIndexList, out CDtChangeResultSet o_changeResultSet)
		{
			o_changeResultSet = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.DeleteChapter", "Argument1 = {0}", i_deleteChapterIndexList);

				// エディター操作用クラスのインスタンスが作成されていない場合は無視する
				if (m_documentEditor == null)
				{
					throw new InvalidOperationException("CDtDocumentEditorインスタンスがnewされていません");
				}

				// 編集コマンドインスタンスの作成
				CDtDeleteChapterCommand command = new CDtDeleteChapterCommand(i_deleteChapterIndexList);

				// もしBinderファイルも作成されていたら
				if (IsBinderFileCreated)
				{
					o_changeResultSet = CDtEditCommand.ExecuteEditWithResolveConflict(command, m_binderAccessor, m_documentEditor, BasicNotifyController);
				}
				else
				{
					// エディターのみ処理
					o_changeResultSet = CDtEditCommand.ExecuteEditOnly(command, m_documentEditor, BasicNotifyController);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.DeleteChapter", "Result1 = {0}", o_changeResultSet);
			}
			return;
		}

		/// <summary>
		/// 指定した複数のチャプターを指定の位置へ移動する.
		/// </summary>
		/// <param name="i_sourceChapterIndexList">移動対象のチャプターのインデックスのリスト</param>
		/// <param name="i_toChapterIndex">移動先のチャプターのインデックス</param>
		public void MoveChapters(IList<int> i_sourceChapterIndexList, int i_toChapterIndex, out CDtChangeResultSet o_changeResultSet)
		{
			o_changeResultSet = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.MoveChapters", "Argument1 = {0} : Argument2 = {1}", i_sourceChapterIndexList, i_toChapterIndex);

				// エディター操作用クラスのインスタンスが作成されていない場合は無視する
				if (m_documentEditor == null)
				{
					throw new InvalidOperationException("CDtDocumentEditorインスタンスがnewされていません");
				}

				// 編集コマンドインスタンスの作成
				CDtMoveChaptersCommand command = new CDtMoveChaptersCommand(i_sourceChapterIndexList, i_toChapterIndex);

				// もしBinderファイルも作成されていたら
				if (IsBinderFileCreated)
				{
					o_changeResultSet = CDtEditCommand.ExecuteEditWithResolveConflict(command, m_binderAccessor, m_documentEditor, BasicNotifyController);
				}
				else
				{
					// エディターのみ処理
					o_changeResultSet = CDtEditCommand.ExecuteEditOnly(command, m_documentEditor, BasicNotifyController);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.MoveChapters", "Result1 = {0}", o_changeResultSet);
			}
			return;
		}

		/// <summary>
		/// 指定した複数のチャプターを複製する.
		/// </summary>
		/// <param name="i_sourceChapterIndexList">複製対象のチャプターのインデックスのリスト</param>
		/// <param name="i_toChapterIndex">複製先のチャプターのインデックス</param>
		public void CloneChapters(IList<int> i_sourceChapterIndexList, int i_toChapterIndex, out CDtChangeResultSet o_changeResultSet)
		{
			o_changeResultSet = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.CloneChapters", "Argument1 = {0} : Argument2 = {1}", i_sourceChapterIndexList, i_toChapterIndex);

				// エディター操作用クラスのインスタンスが作成されていない場合は無視する
				if (m_documentEditor == null)
				{
					throw new InvalidOperationException("CDtDocumentEditorインスタンスがnewされていません");
				}

				// 編集コマンドインスタンスの作成
				CDtCloneChaptersCommand command = new CDtCloneChaptersCommand(i_sourceChapterIndexList, i_toChapterIndex);

				// もしBinderファイルも作成されていたら
				if (IsBinderFileCreated)
				{
					o_changeResultSet = CDtEditCommand.ExecuteEditWithResolveConflict(command, m_binderAccessor, m_documentEditor, BasicNotifyController);
				}
				else
				{
					// エディターのみ処理
					o_changeResultSet = CDtEditCommand.ExecuteEditOnly(command, m_documentEditor, BasicNotifyController);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.CloneChapters", "Result1 = {0}", o_changeResultSet);
			}
			return;
		}

		/// <summary>
		/// 新規チャプターを挿入する.
		/// </summary>
		/// <param name="i_toChapterIndex">挿入先のチャプターのインデックス</param>
		/// <param name="i_chapterName">挿入するチャプター名</param>
		public void InsertNewChapter(int i_toChapterIndex, string i_chapterName, out CDtChangeResultSet o_changeResultSet)
		{
			o_changeResultSet = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.InsertNewChapter", "Argument1 = {0} : Argument2 = {1}", i_toChapterIndex, i_chapterName);

				// エディター操作用クラスのインスタンスが作成されていない場合は無視する
				if (m_documentEditor == null)
				{
					throw new InvalidOperationException("CDtDocumentEditorインスタンスがnewされていません");
				}

				// 編集コマンドインスタンスの作成
				CDtInsertNewChapterCommand command = new CDtInsertNewChapterCommand(i_toChapterIndex, i_chapterName);

				// もしBinderファイルも作成されていたら
				if (IsBinderFileCreated)
				{
					o_changeResultSet = CDtEditCommand.ExecuteEditWithResolveConflict(command, m_binderAccessor, m_documentEditor, BasicNotifyController);
				}
				else
				{
					// エディターのみ処理
					o_changeResultSet = CDtEditCommand.ExecuteEditOnly(command, m_documentEditor, BasicNotifyController);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.InsertNewChapter", "Result1 = {0}", o_changeResultSet);
			}
			return;
		}

		/// <summary>
		/// インポート中にチャプター挿入を行う
		/// </summary>
		/// <param name="i_toChapterIndex">チャプター挿入位置</param>
		/// <param name="i_chapterName">挿入するチャプター名</param>
		public void InsertNewChapterForImport(int i_toChapterIndex, string i_chapterName)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.InsertNewChapterForImport", "Argument1 = {0} : Argument2 = {1}", i_toChapterIndex, i_chapterName);

				if (!m_isImporting)
				{
					throw new InvalidOperationException("インポート中でないと実行できません");
				}

				m_binderAccessor.InsertNewChapterForImport(i_toChapterIndex, i_chapterName);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.InsertNewChapterForImport");
			}
		}

		/// <summary>
		/// インポート用に指定したチャプターを削除する。
		/// </summary>
		/// <param name="i_deleteChapterIndexList">削除対象のチャプターインデックスのリスト</param>
		public void DeleteChaptersForImport(IList<int> i_deleteChapterIndexList)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.DeleteChaptersForImport", "Argument1 = {0}", i_deleteChapterIndexList);

				// エディター操作用クラスのインスタンスが作成されていない場合は無視する
				if (m_documentEditor == null)
				{
					throw new InvalidOperationException("CDtDocumentEditorインスタンスがnewされていません");
				}

				m_documentEditor.DeleteChaptersForImport(i_deleteChapterIndexList);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.DeleteChaptersForImport");
			}
			return;
		}

		/// <summary>
		/// 指定ページにチャプター区切りを挿入する．
		/// </summary>
		/// <param name="i_pageIndex">指定したページから分割・このページから帰属するチャプターになる</param>
		public void DivideChapter(int i_pageIndex, string i_chapterName, out CDtChangeResultSet o_changeResultSet)
		{
			o_changeResultSet = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.DivideChapter", "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_chapterName);

				// エディター操作用クラスのインスタンスが作成されていない場合は無視する
				if (m_documentEditor == null)
				{
					throw new InvalidOperationException("CDtDocumentEditorインスタンスがnewされていません");
				}

				// 編集コマンドインスタンスの作成
				CDtDivideChapterCommand command = new CDtDivideChapterCommand(i_pageIndex, i_chapterName);

				// もしBinderファイルも作成されていたら
				if (IsBinderFileCreated)
				{
					o_changeResultSet = CDtEditCommand.ExecuteEditWithResolveConflict(command, m_binderAccessor, m_documentEditor, BasicNotifyController);
				}
				else
				{
					// エディターのみ処理
					o_changeResultSet = CDtEditCommand.ExecuteEditOnly(command, m_documentEditor, BasicNotifyController);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.DivideChapter", "Result1 = {0}", o_changeResultSet);
			}
			return;
		}

		/// <summary>
		/// 目次チャプターの内容とプロパティを更新する.
		/// </summary>
		/// <param name="i_chapterIndex">対象のチャプター番号（index）</param>
		/// <param name="i_contentsInformation">目次作成情報</param>
		public void UpdateContents(int i_chapterIndex, IDtContentsInformation i_contentsInformation, Action<bool> i_drawCharactersResultMethod, out CDtChangeResultSet o_changeResultSet)
		{
			o_changeResultSet = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.UpdateContents", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_chapterIndex, i_contentsInformation, i_drawCharactersResultMethod);

				// エディター操作用クラスのインスタンスが作成されていない場合は無視する
				if (m_documentEditor == null)
				{
					throw new InvalidOperationException("CDtDocumentEditorインスタンスがnewされていません");
				}

				// The contents command also receives the binder accessor and always takes the
				// resolve-conflict path; the contents are then redrawn natively with DrawContetns.
				CDtContensSettingsCommand command = null;
				// 編集コマンドインスタンスの作成
				command = new CDtContensSettingsCommand(
							i_chapterIndex,
							i_contentsInformation, m_binderAccessor);

				// エディター側処理を行う
				o_changeResultSet = CDtEditCommand.ExecuteEditWithResolveConflict(command, m_binderAccessor, m_documentEditor, BasicNotifyController);

				// ネイティブ側へ更新を依頼する
				bool result = this.m_binderAccessor.DrawContetns();
				// 描画が成功したか失敗したかを返却する
				if (i_drawCharactersResultMethod != null)
				{
					// The callback receives the negation of DrawContetns's result, so it is called
					// with true when the native draw returned false.
					i_drawCharactersResultMethod(!result);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.UpdateContents", "Result1 = {0}", o_changeResultSet);
			}
			return;
		}
		#endregion IDtChapterEdit

		#region ImageModel implements
		/// <summary>
		/// Undoを行い、内部状態も更新する。
		/// </summary>
		public void UndoDocument(out CDtChangeResultSet o_changeResultSet)
		{
			o_changeResultSet = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.UndoDocument", "Argument1 = {0}", o_changeResultSet);

				// エディター操作用クラスのインスタンスが作成されていない場合は無視する
				if (m_documentEditor == null)
				{
					throw new InvalidOperationException("CDtDocumentEditorインスタンスがnewされていません");
				}

				// 編集コマンドインスタンスの作成
				CDtUndoDocumentCommand command = new CDtUndoDocumentCommand();

				// もしBinderファイルも作成されていたら
				if (IsBinderFileCreated)
				{
					// Undo is itself an edit command, so it follows the same binder or editor-only
					// split and notification path as the edits it reverses.
					o_changeResultSet = CDtEditCommand.ExecuteEditWithResolveConflict(command, m_binderAccessor, m_documentEditor, BasicNotifyController);
				}
				else
				{
					// エディターのみ処理
					o_changeResultSet = CDtEditCommand.ExecuteEditOnly(command, m_documentEditor, BasicNotifyController);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.UndoDocument", "Result1 = {0}", o_changeResultSet);
			}
		}

		/// <summary>
		/// Redoを行い、内部状態も更新する.
		/// </summary>
		public void RedoDocument(out CDtChangeResultSet o_changeResultSet)
		{
			o_changeResultSet = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.RedoDocument", "Argument1 = {0}", o_changeResultSet);

				// エディター操作用クラスのインスタンスが作成されていない場合は無視する
				if (m_documentEditor == null)
				{
					throw new InvalidOperationException("CDtDocumentEditorインスタンスがnewされていません");
				}

				// 編集コマンドインスタンスの作成
				CDtRedoDocumentCommand command = new CDtRedoDocumentCommand();

				// もしBinderファイルも作成されていたら
				if (IsBinderFileCreated)
				{
					o_changeResultSet = CDtEditCommand.ExecuteEditWithResolveConflict(command, m_binderAccessor, m_documentEditor, BasicNotifyController);
				}
				else
				{
					// エディターのみ処理
					o_changeResultSet = CDtEditCommand.ExecuteEditOnly(command, m_documentEditor, BasicNotifyController);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.RedoDocument", "Result1 = {0}", o_changeResultSet);
			}
		}
		#endregion ImageModel implements

		#region イメージモデルが基本・注釈側と通信を行うためのインタフェース定義
		/// <summary>
		/// 格納できるチャプターの最大文字数を取得します.
		/// </summary>
		/// <returns>チャプター最大長</returns>
		public int GetMaxChapterNameLength()
		{
			return CDtBinderAccessor.GetMaxChapterNameLength();
		}

		/// <summary>
		/// 原稿が印刷される用紙数を取得する.
		/// </summary>
		/// <returns>用紙数</returns>
		public int GetOutputPaperCount()
		{
			int ret = 0;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.GetOutputPaperCount");

				// Zero when no binder exists, so a plain PDF reports no output paper until it is
				// promoted.
				if (IsBinderFileCreated)
				{
					ret = m_binderAccessor.GetOutputPaperCount();
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.GetOutputPaperCount", "Return = {0}", ret);
			}
			return ret;
		}

		/// <summary>
		/// 原稿が印刷される用紙のPaperTypeのリストを取得する.
		/// </summary>
		/// <returns>紙サイズのリスト</returns>
		public ReadOnlyCollection<int> GetDocumentOutputPaperIDList()
		{
			ReadOnlyCollection<int> ret = default(ReadOnlyCollection<int>);
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.GetDocumentOutputPaperIDList");
				// Without a binder the result stays null rather than an empty collection.
				if (IsBinderFileCreated)
				{
					ret = m_binderAccessor.GetDocumentOutputPaperIDList();
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.GetDocumentOutputPaperIDList", "Return = {0}", ret);
			}
			return ret;
		}

        /// <summary>
        /// 指定したページは目次ページかどうかを判定する.
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>目次ページか否か</returns>
        public bool IsContentsPage(int i_pageIndex)
		{
			bool ret = default(bool);
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.IsContentsPage", "Argument1 = {0}", i_pageIndex);

				ret = m_documentDataAccessObject.IsContentsPage(i_pageIndex);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.IsContentsPage", "Return = {0}", ret);
			}
			return ret;
		}

		/// <summary>
		/// インデックスの指定で、構成上の位置を取得する
		/// </summary>
		/// <param name="i_pageIndex">ページインデックス</param>
		/// <returns>指定したページの構成上の位置</returns>
		public CDtCompositionPlace GetPositionFromPageIndex(int i_pageIndex)
		{
			CDtCompositionPlace ret = default(CDtCompositionPlace);
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.GetPositionFromPageIndex", "Argument1 = {0}", i_pageIndex);

				if (m_documentDataAccessObject == null)
				{
					throw new InvalidOperationException("m_documentDataAccessObject is null.");
				}
				ret = m_documentDataAccessObject.GetPositionFromPageIndex(i_pageIndex);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.GetPositionFromPageIndex", "Return = {0}", ret);
			}
			return ret;
		}

		/// <summary>
		/// オリジナル文書一覧を取得します。
		/// </summary>
		/// <returns>オリジナル文書一覧</returns>
		public ReadOnlyCollection<string> GetOriginalDocumentList()
		{
			ReadOnlyCollection<string> ret = default(ReadOnlyCollection<string>);
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.GetOriginalDocumentList");

				if (!IsBinderFileCreated)
				{
					throw new InvalidOperationException("BinderFile未作成.");
				}

				ret = m_binderAccessor.GetOriginalDocumentList();
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.GetOriginalDocumentList", "Return = {0}", ret);
			}

			return ret;
		}

		/// <summary>
		/// オリジナル文書をエクスポートします。
		/// </summary>
		/// <param name="i_exportPath">エクスポート先のパス</param>
		/// <param name="i_originalDocument">オリジナル文書</param>
		public void ExportOriginalDocument(string i_exportPath, string i_originalDocument)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.ExportOriginalDocument", "Argument1 = {0} : Argument2 = {1}", i_exportPath, i_originalDocument);

				// エクスポート先のパスのチェック
				if (String.IsNullOrEmpty(i_exportPath))
				{
					throw new ArgumentException("i_exportPath is null or empty", i_exportPath);
				}

				// オリジナル文書のチェック
				if (String.IsNullOrEmpty(i_originalDocument))
				{
					throw new ArgumentException("i_originalDocument is null or empty", i_originalDocument);
				}

				// BinderFileチェック
				if (!IsBinderFileCreated)
				{
					throw new InvalidOperationException("BinderFile未作成.");
				}

				m_binderAccessor.ExportOriginalDocument(i_exportPath, i_originalDocument);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.ExportOriginalDocument");
			}
		}

		/// <summary>
		/// オリジナル文書を削除します。
		/// </summary>
		/// <param name="i_originalDocument">オリジナル文書</param>
		public void RemoveOriginalDocument(string i_originalDocument)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.RemoveOriginalDocument", "Argument1 = {0}", i_originalDocument);

				// オリジナル文書のチェック
				if (String.IsNullOrEmpty(i_originalDocument))
				{
					throw new ArgumentException("i_originalDocument is null or empty", i_originalDocument);
				}

				// BinderFileチェック
				if (!IsBinderFileCreated)
				{
					throw new InvalidOperationException("BinderFile未作成.");
				}

				m_binderAccessor.RemoveOriginalDocument(i_originalDocument);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.RemoveOriginalDocument");
			}
		}
		#endregion イメージモデルが基本・注釈側と通信を行うためのインタフェース定義

		#region IDtCheckSettingValidation implements
		/// <summary>
		/// IDtImageInterfaceGetterを取得する.
		/// </summary>
		/// <returns>IDtImageInterfaceGetter</returns>
		public IDtImageInterfaceGetter GetImageInterfaceCoreGetter()
		{
			// Created on first request and attached to the current PDF model when one exists;
			// createImageAccessor registers its undo child with the document editor, so an editor
			// must exist before this is first called.
			if (m_imageAccessor == null)
			{
				createImageAccessor();
				if (PdfModel != null)
				{
					m_imageAccessor.AttachToPdf(PdfModel);
				}
			}
			return m_imageAccessor;
		}

		/// <summary>
		/// 可変印刷設定にセットされているDataTableを取得する.
		/// </summary>
		/// <returns>DataTable</returns>
		public DataTable GetVariableDataTable()
		{
			return m_binderAccessor.GetVariableDataTable();
		}

		/// <summary>
		/// 指定ファイルに可変印刷のDBフィールドがあるかどうかを確認する.
		/// </summary>
		/// <param name="i_filePath">確認対象のファイルパス</param>
		/// <returns>確認処理結果</returns>
		public bool HasVariableDBFeild(string i_filePath)
		{
			return CDtBinderAccessor.HasVariableDBFeild(i_filePath);
		}

		/// <summary>
		/// IDtVariableInterfaceGetterを取得する.
		/// </summary>
		/// <returns>IDtVariableInterfaceGetter</returns>
		public IDtVariableInterfaceGetter GetVariableInterfaceGetter()
		{
			return m_binderAccessor;
		}
		#endregion IDtCheckSettingValidation implements

		#region IDtMergeLayoutSettings implements
		/// <summary>
		/// ヘッダー・フッター設定情報を取得する.
		/// </summary>
		/// <returns>ヘッダー・フッター設定情報</returns>
		public CDtHFSettings GetHFSettings()
		{
			return m_mergeLayoutHFSettings;
		}

		/// <summary>
		/// ヘッダー・フッター設定情報を設定する.
		/// </summary>
		/// <param name="i_hfSettings">文書のヘッダー・フッター情報</param>
		public void SetHFSettings(CDtHFSettings i_hfSettings)
		{
			// Stored by reference; MergeObjectLayout hands it to the merge command.
			m_mergeLayoutHFSettings = i_hfSettings;
		}
		#endregion IDtMergeLayoutSettings implements

		#region IDtDocumentOutput implements
		/// <summary>
		/// 印刷を行う.
		/// </summary>
		/// <param name="i_printProcessInfo">印刷処理情報</param>
		/// <param name="i_cancellationToken">キャンセル用トークン</param>
		/// <returns>印刷の実行結果</returns>
		public CDtOutputResult Print(CDtPrintProcessInfo i_printProcessInfo, CancellationToken i_cancellationToken)
		{
			CDtOutputResult result = null;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.Print", "Argument1 = {0} : Argument2 = {1}", i_printProcessInfo, i_cancellationToken);
				CDtDefines.LOGGER.LogPerformanceStart("CDtFileModel.Print");
				// Printing requires an existing binder; unlike InitializePrint it does not create
				// one.
				if (!IsBinderFileCreated)
				{
					throw new InvalidOperationException("BinderFile未作成.");
				}

				result = m_binderAccessor.Print(i_printProcessInfo, i_cancellationToken);
			}
			finally
			{
				CDtDefines.LOGGER.LogPerformanceEnd("CDtFileModel.Print");
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.Print", "Return = {0}", result);
			}
			return result;
		}

		/// <summary>
		/// 出力（PDF）を行う.
		/// </summary>
		/// <returns>出力結果情報</returns>
		public CDtExportPdfResult ExportPdf(CDtExportPdfSettings i_exportSettings)
		{
			CDtExportPdfResult result = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.ExportPdf", "Argument1 = {0}", i_exportSettings);
				CDtDefines.LOGGER.LogPerformanceStart("CDtFileModel.ExportPdf");
				if (!IsBinderFileCreated)
				{
					throw new InvalidOperationException("BinderFile未作成.");
				}

				result = m_binderAccessor.ExportPdf(i_exportSettings);
			}
			finally
			{
				CDtDefines.LOGGER.LogPerformanceEnd("CDtFileModel.ExportPdf");
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.ExportPdf", "Return = {0}", result);
			}
			return result;
		}

		/// <summary>
		/// 出力（Word）を行う.
		/// </summary>
		/// <returns>出力結果情報</returns>
		public CDtExportWordResult ExportWord(CDtExportWordSettings i_exportSettings)
		{
			CDtExportWordResult result = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.ExportWord", "Argument1 = {0}", i_exportSettings);
				CDtDefines.LOGGER.LogPerformanceStart("CDtFileModel.ExportWord");
				if (!IsBinderFileCreated)
				{
					throw new InvalidOperationException("BinderFile未作成.");
				}

				result = m_binderAccessor.ExportWord(i_exportSettings);
			}
			finally
			{
				CDtDefines.LOGGER.LogPerformanceEnd("CDtFileModel.ExportWord");
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.ExportWord", "Return = {0}", result);
			}
			return result;
		}

		/// <summary>
		/// 出力（Excel）を行う.
		/// </summary>
		/// <returns>出力結果情報</returns>
		public CDtExportExcelResult ExportExcel(CDtExportExcelSettings i_exportSettings)
		{
			string logMethodNamePrefix = "CDtFileModel." + CIwLogger.GetMethodName();

			CDtExportExcelResult result = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(logMethodNamePrefix, "Argument1 = {0}", i_exportSettings);
				CDtDefines.LOGGER.LogPerformanceStart(logMethodNamePrefix);
				if (!IsBinderFileCreated)
				{
					throw new InvalidOperationException("BinderFile未作成.");
				}

				result = m_binderAccessor.ExportExcel(i_exportSettings);
			}
			finally
			{
				CDtDefines.LOGGER.LogPerformanceEnd(logMethodNamePrefix);
				CDtDefines.LOGGER.LogFunctionEnd(logMethodNamePrefix, "Return = {0}", result);
			}
			return result;
		}

		/// <summary>
		/// 出力（Tiff）を行う.
		/// </summary>
		/// <returns>出力結果情報</returns>
		public CDtExportTiffResult ExportTiff(CDtExportTiffSettings i_exportSettings)
		{
			CDtExportTiffResult result = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.ExportTiff", "Argument1 = {0}", i_exportSettings);
				CDtDefines.LOGGER.LogPerformanceStart("CDtFileModel.ExportTiff");
				if (!IsBinderFileCreated)
				{
					throw new InvalidOperationException("BinderFile未作成.");
				}

				result = m_binderAccessor.ExportTiff(i_exportSettings);
			}
			finally
			{
				CDtDefines.LOGGER.LogPerformanceEnd("CDtFileModel.ExportTiff");
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.ExportTiff", "Return = {0}", result);
			}
			return result;
		}

		/// <summary>
		/// 出力（jpeg）を行う.
		/// </summary>
		/// <returns>出力結果情報</returns>
		public CDtExportJpegResult ExportJpeg(CDtExportJpegSettings i_exportSettings)
		{
			CDtExportJpegResult result = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.ExportJpeg", "Argument1 = {0}", i_exportSettings);
				CDtDefines.LOGGER.LogPerformanceStart("CDtFileModel.ExportJpeg");
				if (!IsBinderFileCreated)
				{
					throw new InvalidOperationException("BinderFile未作成.");
				}

				result = m_binderAccessor.ExportJpeg(i_exportSettings);
			}
			finally
			{
				CDtDefines.LOGGER.LogPerformanceEnd("CDtFileModel.ExportJpeg");
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.ExportJpeg", "Return = {0}", result);
			}
			return result;
		}
		/// <summary>
		/// プリンタプロパティを呼び出すインターフェースを返します。
		/// </summary>
		/// <returns>IDtPrinterPropertyAdaptor</returns>
		public IDtPrinterPropertyAdaptor GetPrinterPropertyAdaptor(Selnevel.elroVo.DocumentModel.Common.Tasks.CDtModelTaskScheduler i_taskScheduler)
		{
			IDtPrinterPropertyAdaptor result = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.GetPrinterPropertyAdapter");
				// BinderFileチェック
				if (!IsBinderFileCreated)
				{
					throw new InvalidOperationException("BinderFile未作成.");
				}

				if (m_binderAccessor != null)
				{
					result = m_binderAccessor.GetPrinterPropertyAdaptor(i_taskScheduler);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.GetPrinterPropertyAdapter", "Return = {0}", result);
			}

			return result;
		}

		/// <summary>
		/// 印刷設定の変更をデバイスモードに反映する必要があるかどうかを取得します。
		/// </summary>
		/// <returns>DtChangeDevModeStatus型の戻り値</returns>
		public DtChangeDevModeStatus IsChangeDevmodeNecessary()
		{
			DtChangeDevModeStatus retVal = DtChangeDevModeStatus.Unknown;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.IsChangeDevmodeNecessary");
				// BinderFileチェック
				if (!IsBinderFileCreated)
				{
					throw new InvalidOperationException("BinderFile未作成.");
				}

				if (m_binderAccessor != null)
				{
					retVal = m_binderAccessor.IsChangeDevmodeNecessary();
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.IsChangeDevmodeNecessary", "Return = {0}", retVal);
			}
			return retVal;
		}

		/// <summary>
		/// プリンタプロパティで変更した印刷設定をネイティブに反映します。
		/// </summary>
		/// <remarks>
		/// IsChangeDevmodeNecessaryメソッドを呼び出したあとに使用することを期待します。
		/// </remarks>
		public void ChangeDevModeFromPrinterProperty()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.ChangeDevModeFromPrinterProperty");
				// BinderFileチェック
				if (!IsBinderFileCreated)
				{
					throw new InvalidOperationException("BinderFile未作成.");
				}

				if (m_binderAccessor != null)
				{
					m_binderAccessor.ChangeDevModeFromPrinterProperty();
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.ChangeDevModeFromPrinterProperty");
			}
		}

		/// <summary>
		/// 入力された部門IDとPINが印刷設定に設定されている部門IDとPINで一致しているかどうか
		/// </summary>
		/// <param name="i_accountID">入力された部門ID</param>
		/// <param name="i_passWord">入力されたPIN</param>
		/// <returns>部門IDとPINの許容の成否, true:ok, false:ng</returns>
		public bool VerifyDepartmentAccount(string i_accountID, string i_passWord)
		{
			bool retVal = false;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.VerifyDepartmentAccount", "Argument1 = {0} : Argument2 = {1}", string.Empty, string.Empty);
				if (!IsBinderFileCreated)
				{
					throw new InvalidOperationException("BinderFile未作成.");
				}
				if (m_binderAccessor != null)
				{
					retVal = m_binderAccessor.VerifyDepartmentAccount(i_accountID, i_passWord);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.VerifyDepartmentAccount", "Return = {0}", retVal);
			}
			return retVal;
		}

		/// <summary>
		/// 入力された部門IDとPINを印刷設定に設定します。
		/// </summary>
		/// <param name="i_accountID">入力された部門ID</param>
		/// <param name="i_passWord">入力されたPIN</param>
		public void SetDepartmentAccount(string i_accountID, string i_passWord)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.SetDepartmentAccount", "Argument1 = {0} : Argument2 = {1}", string.Empty, string.Empty);
				if (!IsBinderFileCreated)
				{
					throw new InvalidOperationException("BinderFile未作成.");
				}
				if (m_binderAccessor != null)
				{
					m_binderAccessor.SetDepartmentAccount(i_accountID, i_passWord);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.SetDepartmentAccount");
			}
		}

		/// <summary>
		/// 【印刷前】印刷設定の競合解消を行う
		/// </summary>
		/// <param name="i_printTemplateName">印刷設定テンプレート名</param>
		public bool ApplyOutputPrintConflict(string i_printTemplateName)
		{
			bool applyResult = false;
			bool enableCache = false;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.ApplyOutputPrintConflict", "Argument1 = {0}", i_printTemplateName);

				BasicNotifyController.BeginCache();
				enableCache = true;

				if (!IsBinderFileCreated)
				{
					throw new InvalidOperationException("BinderFile未作成.");
				}

				if (m_binderAccessor != null)
				{
					applyResult = m_binderAccessor.ApplyOutputPrintConflict(i_printTemplateName);
				}
			}
			finally
			{
				if (enableCache)
				{
					BasicNotifyController.Reset();
					BasicNotifyController.EndCache();
				}
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.ApplyOutputPrintConflict", "Return = {0}", applyResult);
			}
			return applyResult;
		}

		/// <summary>
		/// 印刷を行うのに必要な情報のセットアップを行う.
		/// </summary>
		/// <remarks>
		/// FinalizePrintの前段として呼び出して下さい
		/// </remarks>
		/// <param name="i_resetLayout">true：ファイルからレイアウト情報を読み込む、false:現在保持されている印刷設定を使用します。</param>
		/// <param name="i_isCheckVariablePrint">真:可変印刷時のレイアウトのための設定全てがあるかどうかを確認する、false:行わない。</param>
		/// <param name="i_isCommandLinePrint">コマンドライン印刷フラグ</param>
		/// <returns>結果と、エラー情報</returns>
		public CDtOutputInitializeResult InitializePrint(bool i_resetLayout, bool i_isCheckVariablePrint, bool i_isCommandLinePrint)
		{
			CDtOutputInitializeResult result = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.InitializePrint", "Argument1 = {0} : Argument2 = {1}", i_resetLayout, i_isCheckVariablePrint);
				CDtDefines.LOGGER.LogPerformanceStart("CDtFileModel.InitializePrint");
				CDtDefines.LOGGER.LogPerformanceStart("#PrintPerformance : InitializePrint");

				// A plain PDF is promoted to a binder with variable text enabled, and device
				// settings are reflected and applied only when conflict resolution has not already
				// run.
				if (!IsBinderFileCreated)
				{
					CDtDefines.LOGGER.LogPerformanceStart("#PrintPerformance : CreateBinderFile");
					createBinderFileFromPdfModel(true, this.DocumentName);
					CDtDefines.LOGGER.LogPerformanceEnd("#PrintPerformance : CreateBinderFile");

					if (!this.m_binderAccessor.IsExecutedResolveConflict())
					{
						CDtDefines.LOGGER.LogPerformanceStart("#PrintPerformance : ReflectDeviceSettings");
						// デバイスの設定を適用する
						m_binderAccessor.ReflectDeviceSettings(); // 印刷設定を転写
						// 調整したバインダプリンタの設定値をC#内の印刷設定にセットさせる
						m_binderAccessor.ApplyConflictResolutionResult();
						CDtDefines.LOGGER.LogPerformanceEnd("#PrintPerformance : ReflectDeviceSettings");
					}
				}

				result = m_binderAccessor.InitializePrint(i_resetLayout, i_isCheckVariablePrint, i_isCommandLinePrint);
				// Set only after the accessor's initialization returns; it gates
				// ConvertDocumentPageToPrintPage and SetPrintRange until FinalizePrint clears it.
				m_isExecutedInitializePrint = true;
			}
			finally
			{
				CDtDefines.LOGGER.LogPerformanceEnd("#PrintPerformance : IntializePrint");
				CDtDefines.LOGGER.LogPerformanceEnd("CDtFileModel.InitializePrint");
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.InitializePrint", "Return = {0}", result);
			}
			return result;
		}

		/// <summary>
		/// 印刷を行うのに必要な情報の解放処理を行う.
		/// </summary>
		public void FinalizePrint()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.FinalizePrint");
				CDtDefines.LOGGER.LogPerformanceStart("CDtFileModel.FinalizePrint");
				if (m_binderAccessor != null)
				{
					m_binderAccessor.FinalizePrint();
				}
				m_isExecutedInitializePrint = false;
			}
			finally
			{
				CDtDefines.LOGGER.LogPerformanceEnd("CDtFileModel.FinalizePrint");
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.FinalizePrint");
			}
		}

		/// <summary>
		/// 出力で行う出力物全体の初期化処理を行う。
		/// </summary>
		/// <param name="i_outputRange">出力ページ範囲</param>
		public void InitializeExport(CDtOutputRange i_outputRange)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.InitializeExport", "Argument1 = {0}", i_outputRange);
				CDtDefines.LOGGER.LogPerformanceStart("CDtFileModel.InitializeExport");
				if (i_outputRange == null)
				{
					throw new ArgumentNullException("i_outputRange");
				}

				if (!IsBinderFileCreated)
				{
					createBinderFileFromPdfModel(true, this.DocumentName);

					if (!this.m_binderAccessor.IsExecutedResolveConflict())
					{
						// デバイスの設定を適用する
						m_binderAccessor.ReflectDeviceSettings(); // 印刷設定を転写
						// 調整したバインダプリンタの設定値をC#内の印刷設定にセットさせる
						m_binderAccessor.ApplyConflictResolutionResult();
					}
				}

				// When the output range cannot be set, the requested range is ignored and a range
				// covering all pages is used instead.
				if (this.CanSetOutputRange(DtOutputMode.Export))
				{
					m_binderAccessor.SetOutputRange(i_outputRange, DtOutputMode.Export, true);
				}
				else
				{
					CDtOutputRange tempOutputRange = new CDtOutputRange(DtOutputRangeMode.DtAll);
					m_binderAccessor.SetOutputRange(tempOutputRange, DtOutputMode.Export, true);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogPerformanceEnd("CDtFileModel.InitializeExport");
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.InitializeExport");
			}
			return;
		}

		/// <summary>
		///用紙出力での、出力物全体の初期化処理を行います。
		/// </summary>
		/// <param name="i_outputRange">出力ページ範囲</param>
		public void InitializeExportManuscript(CDtOutputRange i_outputRange)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.InitializeExportManuscript", "Argument1 = {0}", i_outputRange);
				CDtDefines.LOGGER.LogPerformanceStart("CDtFileModel.InitializeExportManuscript");

				if (!IsBinderFileCreated)
				{
					createBinderFileFromPdfModel(true, this.DocumentName);

					if (!this.m_binderAccessor.IsExecutedResolveConflict())
					{
						// デバイスの設定を適用する
						m_binderAccessor.ReflectDeviceSettings(); // 印刷設定を転写
						// 調整したバインダプリンタの設定値をC#内の印刷設定にセットさせる
						m_binderAccessor.ApplyConflictResolutionResult();
					}
				}

				// Unlike InitializeExport, the range is only handed to CheckOutputPageRange and is
				// not set as the export range.
				m_binderAccessor.CheckOutputPageRange(i_outputRange);
			}
			finally
			{
				CDtDefines.LOGGER.LogPerformanceEnd("CDtFileModel.InitializeExportManuscript");
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.InitializeExportManuscript");
			}
			return;
		}

		/// <summary>
		/// 現在、出力先として指定されているプリンターが、FAXかどうかを判定する
		/// </summary>
		/// <returns>true；FAX。false;FAXではない</returns>
		public bool IsFax()
		{
			bool retVal = false;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.IsFax");

				// A binder answers from its own settings; otherwise the device utility is asked
				// about the printer name, which creates the printer on first use.
				if (IsBinderFileCreated)
				{
					retVal = m_binderAccessor.IsFax();
				}
				else
				{
					retVal = CDtDeviceUtility.IsFax(GetPrinterName());
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.IsFax", "Return = {0}", retVal);
			}
			return retVal;
		}

		/// <summary>
		/// 出力ページ範囲を設定できるかどうかを判定します。
		/// </summary>
		/// <param name="i_outputMode">出力モード</param>
		/// <returns>設定可能の場合true。設定不可能の場合false。</returns>
		public bool CanSetOutputRange(DtOutputMode i_outputMode)
		{
			bool retVal = true;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.CanSetOutputRange", "Argument1 = {0}", i_outputMode);

				// A binder decides through the accessor; otherwise a range is allowed unless the
				// current printer has a booklet setting.
				if (IsBinderFileCreated)
				{
					retVal = m_binderAccessor.CanSetOutputPageRange(i_outputMode);
				}
				else
				{
					retVal = !CDtDeviceUtility.IsBookletSetting(this.Printer.PrinterName);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.CanSetOutputRange", "Return = {0}", retVal);
			}
			return retVal;
		}

		/// <summary>
		/// ドキュメントの階調を取得する。
		/// </summary>
		/// <returns>階調</returns>
		public int GetPrintQuality()
		{
			int quality = 0;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.GetPrintQuality");

				if (IsBinderFileCreated)
				{
					quality = m_binderAccessor.GetPrintQuality();
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.GetPrintQuality", "Return = {0}", quality);
			}
			return quality;
		}

		/// <summary>
		/// 文書ページのページインデックスを印刷ページのページインデックスに変換する
		/// </summary>
		/// <param name="i_documentPageIndexList">変換元のページインデックス一覧</param>
		/// <returns>変換先のページインデックス一覧</returns>
		public IList<int> ConvertDocumentPageToPrintPage(IList<int> i_documentPageIndexList)
		{
			IList<int> result = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.ConvertDocumentPageToPrintPage", "Argument1 = {0}", i_documentPageIndexList);

				// Page conversion depends on state built by InitializePrint, so calling it first
				// is required.
				if (!m_isExecutedInitializePrint)
				{
					throw new InvalidOperationException("InitializePrint()が未実行");
				}

				result = m_binderAccessor.ConvertDocumentPageToPrintPage(i_documentPageIndexList);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.ConvertDocumentPageToPrintPage", "Return = {0}", result);
			}
			return result;
		}

		/// <summary>
		/// 現在のプリンターの情報を取得する
		/// </summary>
		/// <returns>
		/// 現在のプリンターの情報
		/// </returns>
		public CDtCurrentPrinterStatus GetCurrentPrinterStatus()
		{
			return m_binderAccessor.GetCurrentPrinterStatus();
		}

		/// <summary>
		/// プリンタから印刷物に設定されている部数を取得する。
		/// </summary>
		/// <returns>プリンタから印刷物に設定されている部数</returns>
		public short GetCopies()
		{
			return m_binderAccessor.GetCopies();
		}

		/// <summary>
		/// 出力できる最大部数を取得する。
		/// </summary>
		/// <returns>最大部数</returns>
		public short GetMaxCopies()
		{
			// Defaults to 1; the int limit is narrowed with Convert.ToInt16, which throws
			// OverflowException for values above 32767.
			int maxCopies = 1;
			if (IsBinderFileCreated)
			{
				maxCopies = m_binderAccessor.GetMaxCopies();
			}
			else
			{
				maxCopies = CDtDeviceUtility.GetMaxCopies(this.Printer.PrinterName);
			}
			return Convert.ToInt16(maxCopies, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// 原稿が印刷可能領域に収まっているかを確認する
		/// </summary>
		/// <returns>印刷可能領域にすべてのページが収まっているかどうか</returns>
		public bool IsFitPrintableArea()
		{
			return m_binderAccessor.IsFitPrintableArea();
		}

		/// <summary>
		/// 出力ページ範囲内に可変文章のDBフィールドがあるかどうかを確認する。
		/// </summary>
		/// <returns>出力ページ範囲内に、可変文章のDBフィールドが埋めこまれているか否か</returns>
		public bool IsExistVariableDBFieldInPrintRange()
		{
			return m_binderAccessor.IsExistVariableDBFieldInPrintRange();
		}

		/// <summary>
		/// 部門管理の設定のために必要な部門IDとPINを確認する。
		/// </summary>
		/// <returns>部門ID確認情報</returns>
		public CDtConfirmDepartmentIDInfo IsConfirmDepartmentIDandPIN()
		{
			return m_binderAccessor.IsConfirmDepartmentIDandPIN();
		}

		/// <summary>
		/// 原稿が出力可能な範囲外かどうか判定します
		/// </summary>
		/// <returns>判定結果</returns>
		public bool IsManuscriptOutOfAreaForExport()
		{
			return m_binderAccessor.IsManuscriptOutOfAreaForExport();
		}

		/// <summary>
		/// 印刷範囲を設定する
		/// </summary>
		/// <param name="i_printRange">印刷範囲の情報</param>
		public void SetPrintRange(CDtOutputRange i_printRange)
		{
			if (!m_isExecutedInitializePrint)
			{
				throw new InvalidOperationException("InitializePrint()が未実行");
			}

			m_binderAccessor.SetOutputRange(i_printRange, DtOutputMode.Print, false);
		}

		/// <summary>
		/// 印刷可能領域に収めて印刷をするかどうかの設定を行います。
		/// </summary>
		/// <param name="i_isFitPrintableArea">印刷可能エリアに収めて印刷する場合はtrue。印刷可能エリアに制限せず印刷する場合はfalse</param>
		/// <param name="i_printRange">印刷範囲情報</param>
		public void SetFitPrintableArea(bool i_isFitPrintableArea, CDtOutputRange i_printRange)
		{
			m_binderAccessor.SetFitPrintableArea(i_isFitPrintableArea, i_printRange);
		}

		/// <summary>
		///  デバイスの部数を初期化する
		/// </summary>
		public void InitializeDeviceCopies()
		{
			m_binderAccessor.InitializeDeviceCopies();
		}
		#endregion IDtDocumentOutput implements

		#region COM出力用
		/// <summary>
		/// 指定したページを削除する。
		/// </summary>
		/// <param name="i_deletePageIndexList">ページのインデックス</param>
		internal void DeletePages(IList<int> i_deletePageIndexList, out CDtChangeResultSet o_changeResultSet)
		{
			o_changeResultSet = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.DeletePages", "Argument1 = {0}", i_deletePageIndexList);

				// エディター操作用クラスのインスタンスが作成されていない場合は無視する
				if (m_documentEditor == null)
				{
					throw new InvalidOperationException("CDtDocumentEditorインスタンスがnewされていません");
				}

				// 編集コマンドインスタンスの作成
				CDtDeletePagesCommand command = new CDtDeletePagesCommand(i_deletePageIndexList);

				// もしBinderファイルも作成されていたら
				if (IsBinderFileCreated)
				{
					o_changeResultSet = CDtEditCommand.ExecuteEditWithResolveConflict(command, m_binderAccessor, m_documentEditor, BasicNotifyController);
				}
				else
				{
					// エディターのみ処理
					o_changeResultSet = CDtEditCommand.ExecuteEditOnly(command, m_documentEditor, BasicNotifyController);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.DeletePages", "Result1 = {0}", o_changeResultSet);
			}
			return;
		}

		/// <summary>
		/// ページを回転する.
		/// </summary>
		/// <param name="i_rotatePageIndexList">回転対象のページインデックス一覧</param>
		/// <param name="i_rotateAngle">回転角度</param>
		internal void RotatePages(IList<int> i_rotatePageIndexList, DtRotateAngle i_rotateAngle, out CDtChangeResultSet o_changeResultSet)
		{
			o_changeResultSet = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.RotatePages", "Argument1 = {0} : Argument2 = {1}", i_rotatePageIndexList, i_rotateAngle);

				// エディター操作用クラスのインスタンスが作成されていない場合は無視する
				if (m_documentEditor == null)
				{
					throw new InvalidOperationException("CDtDocumentEditorインスタンスがnewされていません");
				}

				// 編集コマンドインスタンスの作成
				CDtRotatePagesCommand command = new CDtRotatePagesCommand(i_rotatePageIndexList, i_rotateAngle);

				// もしBinderファイルも作成されていたら
				if (IsBinderFileCreated)
				{
					o_changeResultSet = CDtEditCommand.ExecuteEditWithResolveConflict(command, m_binderAccessor, m_documentEditor, BasicNotifyController);
				}
				else
				{
					// エディターのみ処理
					o_changeResultSet = CDtEditCommand.ExecuteEditOnly(command, m_documentEditor, BasicNotifyController);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.RotatePages", "Result1 = {0}", o_changeResultSet);
			}
			return;
		}

		/// <summary>
		/// 独自注釈情報をPDFアノテーションに変換する
		/// </summary>
		/// <param name="i_authorName">作成者名</param>
		/// <param name="i_convertTextExceptionHandler">テキスト変換中に発生した例外を取得するハンドラー</param>
		/// <param name="i_convertImageExceptionHandler">イメージ変換中に発生した例外を取得するハンドラー</param>
		/// <returns>変換結果</returns>
		internal DtConvertPieceInfoResult ConvertPieceInfoToPDFAnnotation(string i_authorName, TellCreateTextExceptionHandler i_convertTextExceptionHandler, TellExportImageExceptionHandler i_convertImageExceptionHandler)
		{
			DtConvertPieceInfoResult retVal = DtConvertPieceInfoResult.Failed;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.ConvertPieceInfoToPDFAnnotation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_authorName, i_convertTextExceptionHandler, i_convertImageExceptionHandler);
				retVal = new CDtPieceInfoConverter(PdfModel, i_convertTextExceptionHandler, i_convertImageExceptionHandler).ConvertPieceInfoToPDFAnnotation(i_authorName);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.ConvertPieceInfoToPDFAnnotation", "Return = {0}", retVal);
			}
			return retVal;
		}

		/// <summary>
		/// 独自注釈情報をPDF化する必要があるか否かを判定する
		/// </summary>
		/// <returns>true：必要。false：不要</returns>
		internal bool IsNeedPieceInfoConversion()
		{
			bool retval = false;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.IsNeedPieceInfoConversion");
				retval = new CDtPieceInfoConverter(PdfModel).IsNeedPieceInfoConversion();
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.IsNeedPieceInfoConversion", "Return = {0}", retval);
			}
			return retval;
		}

		/// <summary>
		/// 独自注釈情報を削除する。
		/// </summary>
		internal void RemovePieceInfoAnnotation()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.RemovePieceInfoAnnotation");
				new CDtPieceInfoConverter(PdfModel).RemovePieceInfoAnnotation();
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.RemovePieceInfoAnnotation");
			}
			return;
		}

		/// <summary>
		/// 文書をファイルにエクスポートする.
		/// </summary>
		/// <param name="i_destinationFileName">エクスポート先ファイル名（.pdf または .iwb）</param>
		public void ExportFile(string i_destinationFileName)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.ExportFile", "Argument1 = {0}", i_destinationFileName);

				DtDocumentType documentType = DtDocumentType.None;

				// ドキュメントがオープン済みかチェックする
				if (PdfModel == null)
				{
					throw new InvalidOperationException("ドキュメントが未作成または未オープン.");
				}

				// The format is chosen by extension: .pdf writes metadata into the live model and
				// saves it, .iwb promotes a plain PDF if needed and saves the binder with no
				// settings and no signing, and any other extension throws.
				documentType = getDocumentType(i_destinationFileName);
				if ((documentType != DtDocumentType.Pdf) && (documentType != DtDocumentType.Iwb))
				{
					throw new ArgumentException("指定されたファイルはエクスポート対象外のフォーマットです.", i_destinationFileName);
				}

				if (documentType == DtDocumentType.Pdf)
				{
					// メタ情報を設定して保存する
					IDictionary<string, string> metaDataTable = getPdfMetaDataTable();
					if (metaDataTable != null)
					{
						foreach (KeyValuePair<string, string> metaData in metaDataTable)
						{
							// SetInfo writes into the live model before saving, so the metadata
							// also stays on the open document after the export.
							PdfModelBasic.SetInfo(metaData.Key, metaData.Value);
						}
					}
					PdfModelBasic.FileSave(i_destinationFileName);
				}
				else
				{
					// The IWB path converts a plain PDF to a binder first.
					createBinderFileFromPdfModel(true, this.DocumentName);
					m_binderAccessor.Save(i_destinationFileName, null, false);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.ExportFile");
			}
		}

		/// <summary>
		/// 指定ページをPDFファイルにエクスポートする.
		/// </summary>
		/// <param name="i_destinationFileName">エクスポート先ファイル名</param>
		/// <param name="i_targetPageIndexList">対象ページインデックス一覧（null または空の場合は全ページ）</param>
		internal void ExportFile(string i_destinationFileName, IList<int> i_targetPageIndexList)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.ExportFile", "Argument1 = {0} : Argument2 = {1}", i_destinationFileName, i_targetPageIndexList);

				IList<int> pageIndexList = new List<int>();
				CDtPdfPageEditIF pdfPageEdit = PdfModel.GetPdfPageEditIF();

				// A null or empty list means every page, for example a four-page PDF exports pages
				// 0, 1, 2 and 3; the same metadata table as the single-file export is attached.
				if ((i_targetPageIndexList == null) || (i_targetPageIndexList.Count == 0))
				{
					// 全ページを対象とする
					int pageCount = PdfModelBasic.GetPageCount();
					for (int i = 0; i < pageCount; ++i)
					{
						pageIndexList.Add(i);
					}
				}
				else
				{
					pageIndexList = i_targetPageIndexList;
				}

				IDictionary<string, string> metaDataTable = getPdfMetaDataTable();
				pdfPageEdit.ExportPages(i_destinationFileName, pageIndexList, (IwSaveFlags)0x1, metaDataTable);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.ExportFile");
			}
		}
		#endregion COM出力用

		#region 印刷プレビュー
		/// <summary>
		/// 印刷プレビューのページ数を取得する.
		/// </summary>
		/// <returns>ページ数</returns>
		internal int GetPrintPagePreviewCount()
		{
			return m_binderAccessor.GetPrintPagePreviewCount();
		}

		/// <summary>
		/// 全印刷プレビューページのサイズを取得する.
		/// </summary>
		/// <param name="i_zoom">倍率（%指定）</param>
		/// <returns>ページサイズ一覧</returns>
		internal IList<Size> GetAllPrintPagePreviewSize(int i_zoom)
		{
			return m_binderAccessor.GetAllPrintPagePreviewSize(i_zoom);
		}

		/// <summary>
		/// 印刷プレビューのページイメージを取得する.
		/// </summary>
		/// <param name="i_pageIndex">ページインデックス</param>
		/// <param name="i_zoom">倍率（%指定）</param>
		/// <param name="i_isOutputAnnotation">注釈を表示する場合 true</param>
		/// <param name="o_imageWarning">表示に問題が発生した場合は、問題の分類を格納する</param>
		/// <returns>ページイメージ</returns>
		internal ImageSource GetPrintPagePreview(int i_pageIndex, int i_zoom, bool i_isOutputAnnotation, ref DtPageImageWarning o_imageWarning)
		{
			return m_binderAccessor.GetPrintPagePreview(i_pageIndex, i_zoom, i_isOutputAnnotation, out o_imageWarning);
		}
		#endregion 印刷プレビュー

		#region ベイツ番号
		/// <summary>
		/// ベイツ番号付きの文書を作成する.
		/// </summary>
		/// <param name="i_creationSettings">ベイツ番号作成設定</param>
		/// <returns>作成結果</returns>
		public CDtBatesNumberCreationResult CreateBatesNumberDocuments(CDtBatesNumberCreationSettings i_creationSettings)
		{
			string logMethodName = "CDtFileModel." + CIwLogger.GetMethodName();

			CDtBatesNumberCreationResult result = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(logMethodName, "Argument1 = {0}", i_creationSettings);
				if (i_creationSettings == null)
				{
					throw new ArgumentNullException("i_creationSettings");
				}

				// The handler reports changes through changeBatesNumberHnadlerEventHandler, which
				// wraps them as IWB args for the notify path; undo history is dropped only when
				// the result says the current document was edited.
				CDtBatesNumberHandler batesNumberHandler = new CDtBatesNumberHandler(PdfModel, new EventHandler<CDtChangeEventArgs>(changeBatesNumberHnadlerEventHandler));
				result = batesNumberHandler.CreateBatesNumberDocuments(i_creationSettings);

				// 現在の文書が更新された場合はUndo/Redoバッファを削除する
				if (result.Result.HasFlag(DtBatesNumberCreationResult.SUCCESS_WITH_EDIT_CACHE))
				{
					m_documentEditor.DeleteUndoRedoBuffer();
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(logMethodName, "Return = {0}", result);
			}
			return result;
		}

		/// <summary>
		/// ベイツ番号を削除する.
		/// </summary>
		/// <returns>削除結果</returns>
		public DtRemoveBatesNumberResult RemoveBatesNumber()
		{
			string logMethodName = "CDtFileModel." + CIwLogger.GetMethodName();

			DtRemoveBatesNumberResult result = DtRemoveBatesNumberResult.None;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(logMethodName);

				CDtBatesNumberHandler batesNumberHandler = new CDtBatesNumberHandler(PdfModel, new EventHandler<CDtChangeEventArgs>(changeBatesNumberHnadlerEventHandler));
				// Undo history is dropped only for Succeeded, so any other removal result leaves
				// undo available.
				result = batesNumberHandler.RemoveBatesNumber();

				// 削除した場合はUndo/Redoバッファを削除する
				if (result == DtRemoveBatesNumberResult.Succeeded)
				{
					m_documentEditor.DeleteUndoRedoBuffer();
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(logMethodName, "Return = {0}", result);
			}
			return result;
		}
		#endregion ベイツ番号

		#region 付箋
		/// <summary>
		/// ページ外付箋のプレビューが可能かどうかを取得する.
		/// </summary>
		/// <param name="i_pageIndex">ページインデックス</param>
		/// <returns>可能な場合true</returns>
		public bool IsPossibleOutsideStickyNotePagePreview(int i_pageIndex)
		{
			return StickyNoteImageIF.IsPossibleOutsideStickyNotePagePreview(i_pageIndex);
		}

		/// <summary>
		/// 指定ページにページ外付箋があるかどうかを取得する.
		/// </summary>
		/// <param name="i_pageIndex">ページインデックス</param>
		/// <returns>ある場合true</returns>
		public bool ExistOutsideStickyNote(int i_pageIndex)
		{
			return StickyNoteImageIF.ExistOutsideStickyNote(i_pageIndex);
		}

		/// <summary>
		/// 文書内にページ外付箋があるかどうかを取得する.
		/// </summary>
		/// <returns>ある場合true</returns>
		public bool ExistOutsideStickyNoteInDocument()
		{
			return StickyNoteImageIF.ExistOutsideStickyNoteInDocument();
		}

		/// <summary>
		/// 付箋付きのページイメージを取得する.
		/// </summary>
		/// <param name="i_getPageImageArgs">ページイメージ取得の引数</param>
		/// <returns>付箋付きページイメージ</returns>
		public CDtStickyNotePagePreviewImageData GetStickyNotePageImage(CDtGetPageImageArgs i_getPageImageArgs)
		{
			return StickyNoteImageIF.GetStickyNotePageImage(i_getPageImageArgs);
		}

		/// <summary>
		/// 付箋付きのページ情報を取得する.
		/// </summary>
		/// <param name="i_pageIndex">ページインデックス</param>
		/// <returns>付箋付きページ情報</returns>
		public CDtStickyNotePagePreviewImageData GetStickyNotePageData(int i_pageIndex)
		{
			return StickyNoteImageIF.GetStickyNotePageData(i_pageIndex);
		}

		/// <summary>
		/// ページ内のページ外付箋のイメージを取得する.
		/// </summary>
		/// <param name="i_pageIndex">ページインデックス</param>
		/// <param name="i_imageScale">イメージの倍率</param>
		/// <returns>付箋イメージ一覧</returns>
		public IList<CDtStickyNoteImageData> GetOutsideStickyNoteImageInPage(int i_pageIndex, double i_imageScale)
		{
			return StickyNoteImageIF.GetOutsideStickyNoteImageInPage(i_pageIndex, i_imageScale);
		}
		#endregion 付箋

		#region プリセット操作
		/// <summary>
		/// プリセットモードの最初にしなければならない処理を呼びます。
		/// </summary>
		internal static void PrepareSettings()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.PrepareSettings");
				CDtBinderAccessor.PrepareSettings();
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.PrepareSettings");
			}
			return;
		}

		/// <summary>
		/// アプリケーションモードの終了の前に一度必ず呼び出さなければならない処理を呼びます。
		/// </summary>
		internal static void PrepareTerminate()
		{
			string logMethodName = "CDtFileModel." + CIwLogger.GetMethodName();

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(logMethodName);

				CDtBinderAccessor.PrepareTerminate();
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(logMethodName);
			}
			return;
		}

		/// <summary>
		/// 全てのプリンタのDevice Capabilitiesキャッシュを削除する。
		/// </summary>
		public static void ClearAllDeviceCapabilitiesCache()
		{
			string logMethodName = "CDtFileModel." + CIwLogger.GetMethodName();

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(logMethodName);
				CDtBinderAccessor.ClearAllDeviceCapabilitiesCache();
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(logMethodName);
			}
			return;
		}

		/// <summary>
		/// デバイス能力の変更を通知するコールバックを登録する。
		/// </summary>
		/// <param name="i_notifyChangedDeviceCapabilities">デバイス能力の変更を通知するコールバック</param>
		internal void RegistNotifyChangedDeviceCapabilities(NotifyChangedDeviceCapabilities i_notifyChangedDeviceCapabilities)
		{
			string logMethodName = "CDtFileModel." + CIwLogger.GetMethodName();

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(logMethodName, "Argument1 = {0}", i_notifyChangedDeviceCapabilities);
				// The callback is only stored; createBinderAccessor connects it to each new
				// accessor, so registering after a binder already exists does not reach the
				// current accessor.
				this.m_notifyChangedDeviceCapabilitiesCallback = i_notifyChangedDeviceCapabilities;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(logMethodName);
			}
		}

		#endregion プリセット操作

		#region IDisposable implements
		/// <summary>
		/// リソースを解放する.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// マネージおよびアンマネージの各リソースを解放する.
		/// </summary>
		/// <param name="i_disposing">マネージ リソースは破棄する場合は true にし、破棄しない場合は false にする</param>
		protected virtual void Dispose(bool i_disposing)
		{
			// Runs at most once. Dispose(false) only marks the object disposed; tearing down the
			// document, releasing the extra-data accessor and unregistering the model id happen
			// only when disposing.
			if (!m_disposed)
			{
				if (i_disposing)
				{
					// The notify command and the device callback are dropped before teardown, so
					// nothing outside receives notices during deleteDocument.
					NotifyChangeCommand = null;
					this.m_notifyChangedDeviceCapabilitiesCallback = null;
					deleteDocument();
					if (m_extraDataAccessor != null)
					{
						m_extraDataAccessor.Dispose();
						m_extraDataAccessor = null;
					}
					CDtDocumentModelState.DeleteModelInstance(m_modelId);
				}
				m_disposed = true;
			}
			return;
		}
		#endregion IDisposable implements

		#region 内部処理 -> パブリック関数に渡す事前処理（処理項目については極力分離しないでください。）
		/// <summary>
		/// PDF文書を開く
		/// </summary>
		/// <param name="i_openFilePath">オープン対象ファイルパス</param>
		/// <param name="i_password">ユーザパスワード</param>
		/// <returns>オープン状態</returns>
		private CDtOpenState openPdf(string i_openFilePath, string i_password)
		{
			CDtOpenState result = null;
			bool conmpleteCreatePdfModel = false;
			bool conmpleteCreateWriter = false;

			try
			{
				// A null password means a plain open; any non-null password, even an empty one,
				// goes through OpenPassword.
				bool passwordOpening = false;
				if (i_password != null)
				{
					passwordOpening = true;
				}

				// PDFModel生成
				createPdfModel();
				conmpleteCreatePdfModel = true;

				CDtPdfBasicIF pdfModelBasic = PdfModel.GetPdfBasicIF();

				// PDFModelを使って、PDFを読み込み
				if (!passwordOpening)
				{
					this.PdfModelBasic.Open(i_openFilePath);
				}
				else
				{
					this.PdfModelBasic.OpenPassword(i_openFilePath, i_password);
				}

				// オーナー権限チェック
				bool isOwnerAuthorityDocument = PdfModelBasic.IsOwnerAuthorityDocument();
				// CorrectPdf runs only with owner authority, the same condition
				// PromoteAuthorityState uses before calling it.
				if (isOwnerAuthorityDocument)
				{
					PdfModelBasic.CorrectPdf();
				}

				// ドキュメント構造情報管理クラスのインスタンス生成
				createDocumentEditor(PdfModel);
				conmpleteCreateWriter = true;

				m_openedPdfFilePath = i_openFilePath;
				DocumentName = Path.GetFileNameWithoutExtension(i_openFilePath);

				// オープン状態の取得
				result = new CDtOpenState();
				result.AuthorityState = DtAuthorityState.View;
				// View is always granted; Edit and the UpperPdf check apply only with owner
				// authority, so a document opened without owner authority gets View and Current.
				if (isOwnerAuthorityDocument)
				{
					result.AuthorityState |= DtAuthorityState.Edit;
					result.FileVersionState = (pdfModelBasic.IsUpperCompatibility())
						? DtFileVersionState.UpperPdf : DtFileVersionState.Current;
				}
				else
				{
					result.FileVersionState = DtFileVersionState.Current;
				}

				//変更履歴管理を作成する
				createChangeHistoryManager();
				// The history manager created just above belongs to this object while the document
				// is a plain PDF; createBinderAccessor hands it to the accessor and drops the
				// local reference.
				DocumentType = DtDocumentType.Pdf;
			}
			catch (System.Exception)
			{
				// Failure clears the opened path and name and frees the editor and PDF model if
				// they were built; the history manager is created last, so it never needs undoing
				// here.
				m_openedPdfFilePath = string.Empty;
				DocumentName = string.Empty;

				// ドキュメントの編集オブジェクトが作成されていた場合は削除
				if (conmpleteCreateWriter)
				{
					deleteDocumentEditor();
				}

				// CDtPdfModelインスタンスが作成されていた場合は削除
				if (conmpleteCreatePdfModel)
				{
					deletePdfModel();
				}

				throw;
			}

			return result;
		}

		/// <summary>
		/// IWB文書を開く。
		/// </summary>
		/// <param name="i_openFilePath">オープン対象ファイルパス</param>
		/// <param name="i_isReadonly">参照のみか</param>
		/// <returns>オープン状態</returns>
		private CDtOpenState openIwb(string i_openFilePath, bool i_isReadonly)
		{
			CDtOpenState result = null;
			bool conmpleteCreateBinderAccessor = false;
			bool conmpleteCreateWriter = false;

			try
			{
				// CDtBinderAccessorインスタンスの作成
				createBinderAccessor();
				conmpleteCreateBinderAccessor = true;


				// バインダファイルを読み込む
				result = m_binderAccessor.Open(i_openFilePath, i_isReadonly);

				// CDtPdfModel（DtPdfModelCommonを継承したDLLオブジェクト）インスタンス作成
				CDtPDFModel pdfModel = m_binderAccessor.GetPdfModel();
				initializePdfModel(ref pdfModel);

				// The binder's own open supplies the open state, but its authority is overwritten:
				// View always, plus Edit when the binder's PDF model has owner authority.
				result.AuthorityState = DtAuthorityState.View;
				if (PdfModel.GetPdfBasicIF().IsOwnerAuthorityDocument())
				{
					result.AuthorityState |= DtAuthorityState.Edit;
				}

				// ドキュメント構造情報管理クラスのインスタンス生成
				createDocumentEditor(pdfModel);
				conmpleteCreateWriter = true;

				DocumentName = Path.GetFileNameWithoutExtension(i_openFilePath);

				// This flag later makes SavePdf move the binder to a temporary IWB, and SaveIwb
				// sets it again after writing an IWB.
				m_isIwbOpened = true;

				//文書出力用設定
				setBinderSettings();

				DocumentType = DtDocumentType.Iwb;
			}
			catch (System.Exception)
			{
				m_isIwbOpened = false;
				DocumentName = string.Empty;

				// ドキュメントの編集オブジェクトが作成されていた場合は削除
				if (conmpleteCreateWriter)
				{
					deleteDocumentEditor();
				}

				// ドキュメント情報の読み込みに成功していた場合は削除
				if (conmpleteCreateBinderAccessor)
				{
					deleteBinderAccessor();
				}

				throw;
			}
			return result;
		}
		#endregion 内部処理 -> パブリック関数に渡す事前処理（処理項目については極力分離しないでください。）

		#region 機能別処理
		/// <summary>
		/// ファイルパスからドキュメント形式を類推する
		/// </summary>
		/// <param name="i_filePath">ファイルパス</param>
		/// <returns>ドキュメント形式</returns>
		private static DtDocumentType getDocumentType(string i_filePath)
		{
			DtDocumentType result = DtDocumentType.None;
			string extension = Path.GetExtension(i_filePath);
			// Extensions match case-insensitively, for example A.PDF counts as Pdf; a missing or
			// other extension gives None, and the file contents are never read.
			if (String.Compare(extension, ".pdf", true, CultureInfo.CurrentCulture) == 0)
			{
				result = DtDocumentType.Pdf;
			}
			else if (String.Compare(extension, ".iwb", true, CultureInfo.CurrentCulture) == 0)
			{
				result = DtDocumentType.Iwb;
			}
			else if (String.Compare(extension, ".iwd", true, CultureInfo.CurrentCulture) == 0)
			{
				result = DtDocumentType.Iwd;
			}
			else
			{
				result = DtDocumentType.None;
			}
			return result;
		}
		#endregion 機能別処理

		#region イベントハンドラー
		/// <summary>
		/// PDFModelのページ更新通知を受け取る.
		/// </summary>
		/// <param name="io_eventArgs">更新されたページインデックス一覧</param>
		private void changePdfModelEventHandler(IList<int> io_eventArgs)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtFileModel.changePdfModelEventHandler", "Argument1 = {0}", io_eventArgs);

				if (io_eventArgs != null)
				{
					CDtChangeEventArgs changeEventArgs = new CDtChangeEventArgs();
					changeEventArgs.PageSettingsList = new List<CDtPageChangeSettings>();
					// Each updated index becomes an Update entry whose old and new index are
					// equal, for example 3 and 7 give two entries, 3 to 3 and 7 to 7; a null list
					// sends nothing.
					foreach (int pageIndex in io_eventArgs)
					{
						CDtPageChangeSettings pageChangeSettings = new CDtPageChangeSettings();
						pageChangeSettings.Kind = CDtPageChangeSettings.DtKind.Update;
						pageChangeSettings.OldPageIndex = pageIndex;
						pageChangeSettings.NewPageIndex = pageIndex;
						changeEventArgs.PageSettingsList.Add(pageChangeSettings);
						pageChangeSettings = null;
					}
					tryNotifyChangeInformation(changeEventArgs);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFileModel.changePdfModelEventHandler", "Result1 = {0}", io_eventArgs);
			}
		}

		/// <summary>
		/// ドキュメント編集クラスの変更通知を受け取る.
		/// </summary>
		private void changeDocumentEditorEventHandler(object i_sender, CDtChangeEventArgs i_notifyChangeInformation)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtFileModel.changeDocumentEditorEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, "CDtChangeEventArgs");
				tryNotifyChangeInformation(i_notifyChangeInformation);
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFileModel.changeDocumentEditorEventHandler");
			}
		}

		/// <summary>
		/// バインダ文書の変更通知を受け取る.
		/// </summary>
		private void notiflyChangedBinderDocumentEventHandler(CDtChangeEventArgs i_notifyChangeInformation)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtFileModel.notiflyChangedBinderDocumentEventHandler", "Argument1 = {0}", "CDtChangeEventArgs");
				tryNotifyChangeInformation(i_notifyChangeInformation);
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFileModel.notiflyChangedBinderDocumentEventHandler");
			}
		}

		/// <summary>
		/// プリンター情報の変更通知を受け取る.
		/// </summary>
		private void notiflyCangedPrinterInfomationEventHandler(CDtChangeEventArgs i_notifyChangeInformation)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtFileModel.notiflyCangedPrinterInfomationEventHandler", "Argument1 = {0}", "CDtChangeEventArgs");
				tryNotifyChangeInformation(i_notifyChangeInformation);
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFileModel.notiflyCangedPrinterInfomationEventHandler");
			}
		}

		/// <summary>
		/// イメージモデルの変更通知を受け取る.
		/// </summary>
		private void changedImageModelEventHandler(CDtChangeEventArgs i_notifyChangeInformation)
		{
			string logMethodName = "CDtFileModel." + CIwLogger.GetMethodName();
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(logMethodName, "Argument1 = {0}", "CDtChangeEventArgs");
				tryNotifyChangeInformation(i_notifyChangeInformation);
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(logMethodName);
			}
		}

		/// <summary>
		/// ベイツ番号処理の変更通知を受け取る.
		/// </summary>
		private void changeBatesNumberHnadlerEventHandler(object i_sender, CDtChangeEventArgs i_notifyChangeInformation)
		{
			string logMethodName = "CDtFileModel." + CIwLogger.GetMethodName();
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(logMethodName, "Argument1 = {0}", "CDtChangeEventArgs");
				CDtChangeIwbEventArgs iwbEventArgs = new CDtChangeIwbEventArgs(i_notifyChangeInformation);
				tryNotifyChangeInformation(iwbEventArgs);
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(logMethodName);
			}
		}

		/// <summary>
		/// 変更通知をコントローラーに渡す.
		/// </summary>
		/// <param name="i_notifyChangeInformation">変更通知情報</param>
		/// <returns>通知結果</returns>
		private bool tryNotifyChangeInformation(CDtChangeEventArgs i_notifyChangeInformation)
		{
			bool result = false;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtFileModel.tryNotifyChangeInformation", "Argument1 = {0}", "CDtChangeEventArgs");

				// A null argument sends nothing and returns false.
				if (i_notifyChangeInformation != null)
				{
					// バックグラウンドインポート中の場合
					if (m_isImporting && (_backgroundImportNotifyController != null) && (i_notifyChangeInformation.ImportMode == DtImportMode.Execute))
					{
						// During a background import, Execute-mode notices are copied into IWB
						// args, which keeps IWB-specific data when present, re-marked as Cancel
						// and sent to the background controller.
						CDtChangeIwbEventArgs backgroundEventArgs = null;
						CDtChangeIwbEventArgs iwbEventArgs = i_notifyChangeInformation as CDtChangeIwbEventArgs;
						if (iwbEventArgs != null)
						{
							backgroundEventArgs = new CDtChangeIwbEventArgs(iwbEventArgs);
						}
						else
						{
							backgroundEventArgs = new CDtChangeIwbEventArgs(i_notifyChangeInformation);
						}
						backgroundEventArgs.ImportMode = DtImportMode.Cancel;
						result = BackgroundImportNotifyController.TryNotify(backgroundEventArgs);
					}
					else
					{
						// All other notices, and every notice outside an import, go to the basic
						// controller.
						result = BasicNotifyController.TryNotify(i_notifyChangeInformation);
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFileModel.tryNotifyChangeInformation", "Return = {0}", result);
			}
			return result;
		}

		/// <summary>
		/// 変更通知コマンドを実行する.
		/// </summary>
		/// <param name="i_notifyChangeInformation">変更通知情報</param>
		private void executeNotifyChangeCommand(CDtChangeEventArgs i_notifyChangeInformation)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileModel.executeNotifyChangeCommand", "Argument1 = {0}", i_notifyChangeInformation);

				// 変更履歴を更新する
				CDtChangeHistoryManager changeHistoryManager = getChangeHistoryManager();
				// History is updated before the command runs, from the accessor's manager when a
				// binder exists or from the local one for a plain PDF.
				if (changeHistoryManager != null)
				{
					changeHistoryManager.UpdateHistory(i_notifyChangeInformation);
				}

				// The command runs only when it exists and CanExecute(null) allows it; its
				// exceptions are logged and rethrown to the controller that delivered the notice.
				if ((NotifyChangeCommand != null) && NotifyChangeCommand.CanExecute(null))
				{
					try
					{
						NotifyChangeCommand.Execute(i_notifyChangeInformation);
					}
					catch (Exception exception)
					{
						CDtDefines.LOGGER.LogErrorException(exception);
						throw;
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileModel.executeNotifyChangeCommand");
			}
		}

		/// <summary>
		/// 変更可能設定の変更通知を受け取る.
		/// </summary>
		private void changedCanEditSettingsEventHandler(DtCanEditSettings i_canEditSettings)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtFileModel.changedCanEditSettingsEventHandler", "Argument1 = {0}", i_canEditSettings);

				if (NotifyChangedCanEditSettings != null)
				{
					NotifyChangedCanEditSettings(i_canEditSettings);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFileModel.changedCanEditSettingsEventHandler");
			}
		}

		/// <summary>
		/// イメージモデルのキャッシュ開始通知を受け取る.
		/// </summary>
		private void imageAccessorBeginCacheEventHandler(object i_sender, EventArgs i_e)
		{
			// The image accessor brackets its own changes with these two events, so its notices
			// are batched in the basic controller like any other edit.
			BasicNotifyController.BeginCache();
		}

		/// <summary>
		/// イメージモデルのキャッシュ終了通知を受け取る.
		/// </summary>
		private void imageAccessorEndCacheEventHandler(object i_sender, EventArgs i_e)
		{
			BasicNotifyController.EndCache();
		}

		/// <summary>
		/// イメージモデルのページ回転通知を受け取る.
		/// </summary>
		/// <param name="i_rotatePageList">回転したページインデックス一覧</param>
		private void imageAccessorRotatedPageEventHnadler(IList<int> i_rotatePageList)
		{
			if (i_rotatePageList != null)
			{
				// 回転したページの用紙サイズを更新する
				foreach (int pageIndex in i_rotatePageList)
				{
					// A rotation can change a page's width and height, so each rotated page's
					// fixed size is reread from the PDF and written into the structure as its
					// paper size.
					CDtCompositionPlace pagePosition = m_documentDataAccessObject.GetPositionFromPageIndex(pageIndex);
					DrawingSize pageSize = PdfModel.GetPdfPageEditIF().GetPageSizeFixed(pageIndex);
					m_documentDataAccessObject.UpdatePaperSize(pagePosition, pageSize);
				}

				// With a binder, print settings are re-resolved for the new paper sizes, applied,
				// and the history advanced.
				if (m_binderAccessor != null)
				{
					m_binderAccessor.ResolveConflictAllSettings();
					m_binderAccessor.ApplyConflictResolutionResult();
					m_binderAccessor.IncrementHistory();
				}
			}
		}
		#endregion イベントハンドラー

		#region インスタンスの生成・削除
		/// <summary>
		/// バインダアクセサを作成する.
		/// </summary>
		private void createBinderAccessor()
		{
			IDtExtraDataAccessObjectGetter extraDataAccessObjectGetter = GetExtraDataAccessObjectGetter();
			// The new accessor takes the extra data object and the change history built while the
			// document was a plain PDF.
			m_binderAccessor = new CDtBinderAccessor(m_modelId, extraDataAccessObjectGetter.GetExtraDataAccessObject(), m_changeHistoryManager);
			// The local history reference is then dropped, so getChangeHistoryManager reads the
			// accessor's manager from now on.
			deleteChangeHistoryManager();
			m_binderAccessor.ChangeEventHandler += notiflyChangedBinderDocumentEventHandler;
			m_binderAccessor.NotifyChangedCanEditSettings += changedCanEditSettingsEventHandler;
			// Connects whatever device-capability callback was registered before this point; a
			// later registration does not reach this accessor.
			m_binderAccessor.ConnectNotifyChangedDeviceCapabilities(m_notifyChangedDeviceCapabilitiesCallback);
		}

		/// <summary>
		/// バインダアクセサを削除する.
		/// </summary>
		private void deleteBinderAccessor()
		{
			if (m_binderAccessor != null)
			{
				m_binderAccessor.ChangeEventHandler -= notiflyChangedBinderDocumentEventHandler;
				m_binderAccessor.NotifyChangedCanEditSettings -= changedCanEditSettingsEventHandler;
				m_binderAccessor.Dispose();
				m_binderAccessor = null;
			}
		}

		/// <summary>
		/// PDFモデルを作成する.
		/// </summary>
		private void createPdfModel()
		{
			m_pdfModel = new CDtPDFModel(m_modelId);
			initializePdfModel(ref m_pdfModel);
		}

		/// <summary>
		/// PDFモデルを初期化する.
		/// </summary>
		/// <param name="io_pdfModel">初期化対象のPDFモデル</param>
		private void initializePdfModel(ref CDtPDFModel io_pdfModel)
		{
			io_pdfModel.NotifyUpdatePageHandler = new NotifyUpdatePageCallbackDelegate(changePdfModelEventHandler);
		}

		/// <summary>
		/// PDFモデルを削除する.
		/// </summary>
		private void deletePdfModel()
		{
			if (m_pdfModel != null)
			{
				// The native document is closed before the wrapper is disposed and the field
				// cleared.
				m_pdfModel.GetPdfBasicIF().Close();
				m_pdfModel.Dispose();
				m_pdfModel = null;
			}
		}

		/// <summary>
		/// イメージアクセサを作成する.
		/// </summary>
		private void createImageAccessor()
		{
			m_imageAccessor = new CDtImageAccessor(m_modelId);
			m_imageAccessor.ChangeEventHandler += changedImageModelEventHandler;
			m_imageAccessor.RotatedPageEvent += imageAccessorRotatedPageEventHnadler;
			m_imageAccessor.BeginCacheEvent += imageAccessorBeginCacheEventHandler;
			m_imageAccessor.EndCacheEvent += imageAccessorEndCacheEventHandler;
			// The image model's undo child joins the document editor's undo manager, so
			// m_documentEditor must already exist; createDocumentEditor also adds it whenever it
			// runs while an image accessor exists.
			IDtEditUndoRedoManagerChild undoRedoManagerChild = m_imageAccessor.GetEditUndoRedoManagerChild();
			m_documentEditor.AddUndoRedoManagerChild(undoRedoManagerChild);
		}

		/// <summary>
		/// イメージアクセサを削除する.
		/// </summary>
		private void deleteImageAccessor()
		{
			if (m_imageAccessor != null)
			{
				m_imageAccessor.EndCacheEvent -= imageAccessorEndCacheEventHandler;
				m_imageAccessor.BeginCacheEvent -= imageAccessorBeginCacheEventHandler;
				m_imageAccessor.RotatedPageEvent -= imageAccessorRotatedPageEventHnadler;
				m_imageAccessor.ChangeEventHandler -= changedImageModelEventHandler;
				m_imageAccessor.Dispose();
				m_imageAccessor = null;
			}
		}

		/// <summary>
		/// ドキュメント編集クラスを作成する.
		/// </summary>
		/// <param name="i_pdfModel">PDFモデル</param>
		private void createDocumentEditor(CDtPDFModel i_pdfModel)
		{
			// The structure source follows the live model: with no plain PDF model the binder's
			// structure editor is used, otherwise a new composition editor.
			// createBinderFileFromPdfModel therefore clears m_pdfModel before calling this to
			// switch to the binder's structure.
			if (m_pdfModel == null)
			{
				m_documentDataAccessObject = m_binderAccessor.GetDocumentStructureEditor();
			}
			else
			{
				m_documentDataAccessObject = new CDtDocumentCompositionEditor();
			}

			// The editor is created once and afterwards only rebound to the new structure, so its
			// change-event subscription stays in place across promotion.
			if (m_documentEditor == null)
			{
				m_documentEditor = new CDtDocumentEditor(m_documentDataAccessObject, i_pdfModel, m_modelId);
				m_documentEditor.ChangeEventHandler += changeDocumentEditorEventHandler;
			}
			else
			{
				m_documentEditor.ChangeDocumentDataAccessObject(m_documentDataAccessObject);
			}

			// Composition is initialized only for plain PDFs; in every binder path the binder file
			// already exists at this point and supplies its own structure.
			if (!IsBinderFileCreated)
			{
				m_documentEditor.InitializeDocumentComposition();
			}

			if (m_imageAccessor != null)
			{
				IDtEditUndoRedoManagerChild undoRedoManagerChild = m_imageAccessor.GetEditUndoRedoManagerChild();
				m_documentEditor.AddUndoRedoManagerChild(undoRedoManagerChild);
			}
		}

		/// <summary>
		/// ドキュメント編集クラスを削除する.
		/// </summary>
		private void deleteDocumentEditor()
		{
			if (m_documentEditor != null)
			{
				m_documentEditor.ChangeEventHandler -= changeDocumentEditorEventHandler;
				m_documentEditor.Dispose();
				m_documentEditor = null;
			}
		}

		/// <summary>
		/// PDFモデルからバインダファイルを作成する.
		/// </summary>
		/// <param name="i_isAvailableVariable">可変文章を利用可能にするかどうか</param>
		/// <param name="i_documentName">ドキュメント名</param>
		private void createBinderFileFromPdfModel(bool i_isAvailableVariable, string i_documentName)
		{
			bool completeCreateBinderAccessor = false;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtFileModel.createBinderFileFromPdfModel", "Argument1 = {0} : Argument2 = {1}", i_isAvailableVariable, i_documentName);

				// Only a plain PDF without a binder is promoted; in any other state the call does
				// nothing, so callers invoke it before binder-only operations without checking
				// first.
				if ((m_pdfModel != null) && !IsBinderFileCreated)
				{
					// An accessor may already exist without a binder file; it is reused then and,
					// not having been created here, is not torn down on failure.
					if (m_binderAccessor == null)
					{
						createBinderAccessor();
						completeCreateBinderAccessor = true;
					}

					// The binder is built from the plain PDF model and its current structure, with
					// the chapter name taken from DocumentName, or DefaultChapterName when the
					// name is empty; the stored output settings are then pushed into it.
					m_binderAccessor.CreateBinderFile(i_isAvailableVariable, i_documentName, m_pdfModel, m_documentDataAccessObject, ((!String.IsNullOrEmpty(DocumentName)) ? DocumentName : DefaultChapterName));
					setBinderSettings();

					// プリンターをバインダ用に置き換える
					string printerName = Printer.PrinterName;
					// The plain printer is wrapped in a CDtBinderPrinter and given the same
					// printer name, so the printer chosen before promotion stays selected.
					_printer = new CDtBinderPrinter(m_binderAccessor, Printer);
					_printer.SetPrinterName(printerName);
					m_binderAccessor.ApplyConflictResolutionResult();

					// Clearing m_pdfModel makes PdfModel and createDocumentEditor use the binder's
					// model from here on; if anything below fails, the catch block recovers the
					// plain model from the accessor.
					m_pdfModel = null;
					createDocumentEditor(m_binderAccessor.GetPdfModel());
					// If a copy of the opened file was started, this waits for it and attaches it
					// to the new binder as its original document.
					setIwbOriginalDocument();
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				if (completeCreateBinderAccessor)
				{
					// On failure, and only when this call created the accessor, the plain model is
					// taken back from it before the accessor is disposed, so the document stays
					// open as a PDF.
					m_pdfModel = m_binderAccessor.ReferencedReplacementOfPDFModel();
					deleteBinderAccessor();
				}
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFileModel.createBinderFileFromPdfModel");
			}
		}

		/// <summary>
		/// プリンターを作成する.
		/// </summary>
		private void createPrinter()
		{
			// A binder-backed printer when no plain PDF model exists, otherwise a plain one; both
			// kinds forward printer-information changes into the notify path.
			if (m_pdfModel == null)
			{
				_printer = new CDtBinderPrinter(m_binderAccessor);
			}
			else
			{
				_printer = new CDtPrinter();
			}
			_printer.ChangedPrinterInfo += notiflyCangedPrinterInfomationEventHandler;
		}

		/// <summary>
		/// プリンターを削除する.
		/// </summary>
		private void deletePrinter()
		{
			if (_printer != null)
			{
				_printer.ChangedPrinterInfo -= notiflyCangedPrinterInfomationEventHandler;
				_printer = null;
			}
		}

		/// <summary>
		/// 変更通知コントローラーを作成する.
		/// </summary>
		private void createBasicNotifyController()
		{
			_basicNotifyController = new CDtChangeEventArgsController();
			// Both controllers deliver through executeNotifyChangeCommand, so history updates and
			// the notify command run the same way for normal and background notices.
			_basicNotifyController.Notifly += executeNotifyChangeCommand;
		}

		/// <summary>
		/// 変更通知コントローラーを削除する.
		/// </summary>
		private void deleteBasicNotifyController()
		{
			// The controller is dropped here; the next access through BasicNotifyController
			// creates and wires a fresh one.
			if (_basicNotifyController != null)
			{
				_basicNotifyController.Notifly -= executeNotifyChangeCommand;
				_basicNotifyController = null;
			}
		}

		/// <summary>
		/// バックグラウンドインポート時の変更通知コントローラーを作成する.
		/// </summary>
		private void createBackgroundImportNotifyController()
		{
			_backgroundImportNotifyController = new CDtChangeEventArgsController();
			_backgroundImportNotifyController.Notifly += executeNotifyChangeCommand;
		}

		/// <summary>
		/// バックグラウンドインポート時の変更通知コントローラーを削除する.
		/// </summary>
		private void deleteBackgroundImportNotifyController()
		{
			if (_backgroundImportNotifyController != null)
			{
				_backgroundImportNotifyController.Notifly -= executeNotifyChangeCommand;
				_backgroundImportNotifyController = null;
			}
		}

		/// <summary>
		/// 変更履歴管理を作成する.
		/// </summary>
		private void createChangeHistoryManager()
		{
			m_changeHistoryManager = new CDtChangeHistoryManager();
		}

		/// <summary>
		/// 現在有効な変更履歴管理を取得する.
		/// </summary>
		/// <returns>変更履歴管理</returns>
		private CDtChangeHistoryManager getChangeHistoryManager()
		{
			CDtChangeHistoryManager result = null;
			// The binder's history manager takes over once an accessor exists, matching the
			// handover made in createBinderAccessor.
			if (m_binderAccessor == null)
			{
				result = m_changeHistoryManager;
			}
			else
			{
				result = m_binderAccessor.GetChangeHistoryManager();
			}
			return result;
		}

		/// <summary>
		/// 変更履歴管理を削除する.
		/// </summary>
		private void deleteChangeHistoryManager()
		{
			if (m_changeHistoryManager != null)
			{
				m_changeHistoryManager = null;
			}
		}
		#endregion インスタンスの生成・削除

		#region 保存・オリジナル文書処理
		/// <summary>
		/// 設定を指定してPDF文書を保存する.
		/// </summary>
		/// <param name="i_saveFilePath">保存先</param>
		/// <param name="i_settings">PDF作成設定</param>
		/// <param name="i_isExcuteSigning">署名を実行するかどうか</param>
		private void savePdfWithSettings(string i_saveFilePath, CDtPdfCreationSettings i_settings, bool i_isExcuteSigning)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtFileModel.savePdfWithSettings", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_saveFilePath, i_settings, i_isExcuteSigning);

				// Starts from a fixed default flag set; compression settings replace it entirely,
				// and the linearize and unembedded-font bits are then OR'd in.
				IwSaveFlags saveFlags = (IwSaveFlags)0x20001;
				CIwImageCompressionSettings compressionSettings = null;

				// 暗号化設定
				if (i_settings.PasswordSettings != null)
				{
					// Encryption is applied to the live model before saving, so it stays on the
					// open document, and it is applied on the signing path as well.
					PdfModelBasic.CreateEncryption((IwEncryptionLevel)i_settings.PasswordSettings.EncryptionLevel, i_settings.PasswordSettings.UserPassword, i_settings.PasswordSettings.OwnerPassword, (IwPermissionFlag)i_settings.PasswordSettings.PermissionSetting);
				}

				if (i_isExcuteSigning)
				{
					// Signing ignores the compression, linearization and font options and writes
					// through the annotation interface instead.
					PdfAnnotation.ExecuteSigning(i_saveFilePath);
				}
				else
				{
					// 圧縮設定
					if (i_settings.CompressionSettings != null)
					{
						saveFlags = i_settings.CompressionSettings.SaveSettings;
						compressionSettings = CDtOutputSettingsUtility.ConvertCompressionSettings(i_settings.CompressionSettings);
					}

					// 最適化（リニアライズ）
					if (i_settings.IsLinearized)
					{
						saveFlags |= (IwSaveFlags)0x40;
					}

					// フォントを埋め込まない
					if (i_settings.IsUnembeddedFont)
					{
						saveFlags |= (IwSaveFlags)0x8000;
					}

					PdfModelBasic.FileSave(i_saveFilePath, saveFlags, compressionSettings);
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFileModel.savePdfWithSettings");
			}
		}

		/// <summary>
		/// 文書出力用の設定をバインダに反映する.
		/// </summary>
		private void setBinderSettings()
		{
			// Does nothing without a binder; every binder creation path calls it right after the
			// binder exists, so stored settings reach each new binder.
			if (IsBinderFileCreated)
			{
				m_binderAccessor.SetClippingPrintableArea(m_documentModelSettings.IsClippingPrintableArea);
				m_binderAccessor.SetCenterImpose(m_documentModelSettings.IsCenterImpose);
				m_binderAccessor.SetUseCustomPaper(m_documentModelSettings.IsUseCustomPaper);
				m_binderAccessor.SetPaperSizeListToSearch(m_documentModelSettings.PaperSizeListToSearch);
			}
		}

		/// <summary>
		/// オープンしたファイルをオリジナル文書用にテンポラリへコピーする（スレッド処理）.
		/// </summary>
		private void copyOpenedFileThreadStarter()
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtFileModel.copyOpenedFileThreadStarter");

				// The path is cleared first, so any failure leaves it empty, which
				// setIwbOriginalDocument treats as a failed copy.
				m_filePathToSetAsIwbOriginalDocument = string.Empty;
				if (!string.IsNullOrEmpty(m_openedPdfFilePath))
				{
					// The temporary folder is created once under the local DocumentModel temp
					// path's DDM subfolder and then reused.
					if (string.IsNullOrEmpty(m_originalDocumentTemporaryFolder))
					{
						string temporaryPath = string.Empty;
						temporaryPath = CIwAppEnvironment.GetLocalTempPath("DocumentModel");
						temporaryPath = Path.Combine(temporaryPath, "DDM");
						m_originalDocumentTemporaryFolder = CDtTemporaryFolderCreater.Create(temporaryPath, ORIGINAL_TEMPFOLDER_PREFIX);
					}

					m_filePathToSetAsIwbOriginalDocument = Path.Combine(m_originalDocumentTemporaryFolder, Path.GetFileName(m_openedPdfFilePath));
					// The copy keeps the original file name and overwrites any earlier copy in the
					// same folder.
					File.Copy(m_openedPdfFilePath, m_filePathToSetAsIwbOriginalDocument, true);
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				CDtDefines.LOGGER.LogWarning("オープンファイルのオリジナル文書用テンポラリコピーに失敗しました");
				m_filePathToSetAsIwbOriginalDocument = string.Empty;
			}
			finally
			{
				// Set runs in finally, so waiters in SavePdf and setIwbOriginalDocument wake even
				// when the copy fails.
				m_copyOriginalDocumentCompletionEvent.Set();

				// スレッドに紐付いたDispatcherを終了させる
				Dispatcher dispatcher = Dispatcher.FromThread(System.Threading.Thread.CurrentThread);
				if (dispatcher != null)
				{
					dispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
					Dispatcher.Run();
				}
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFileModel.copyOpenedFileThreadStarter");
			}
		}

		/// <summary>
		/// コピーしたファイルをIWBのオリジナル文書としてセットする.
		/// </summary>
		private void setIwbOriginalDocument()
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtFileModel.setIwbOriginalDocument");

				// Does nothing when no copy was started; otherwise blocks until the copy ends and
				// records failure for either an empty copied path or a throwing
				// SetOriginalDocument.
				if (m_copyOriginalDocumentCompletionEvent != null)
				{
					bool isFailed = false;
					try
					{
						// コピー処理が終わるまで待つ
						m_copyOriginalDocumentCompletionEvent.WaitOne();
						if (string.IsNullOrEmpty(m_filePathToSetAsIwbOriginalDocument))
						{
							CDtDefines.LOGGER.LogWarning("格納用オリジナル文書のテンポラリコピー失敗によりオリジナル文書セット失敗");
							isFailed = true;
						}
						else
						{
							m_binderAccessor.SetOriginalDocument(m_filePathToSetAsIwbOriginalDocument);
						}
					}
					catch (Exception exception)
					{
						CDtDefines.LOGGER.LogErrorException(exception);
						isFailed = true;
					}
					// The flag is written only when a copy was started, so it keeps its earlier
					// value otherwise; deleteDocument resets it to false.
					IsFailedToSetOpenedFileAsIwbOriginalDocument = isFailed;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFileModel.setIwbOriginalDocument");
			}
		}

		/// <summary>
		/// オリジナル文書用のデータを削除する.
		/// </summary>
		private void deleteOriginalDocumentData()
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtFileModel.clearOriginalDocumentData");

				if (m_copyOriginalDocumentThread != null)
				{
					// The worker is joined before the event is closed, so its finally never calls
					// Set on a closed event; the temporary folder is deleted afterwards.
					m_copyOriginalDocumentThread.Join();
					m_copyOriginalDocumentThread = null;
				}

				if (m_copyOriginalDocumentCompletionEvent != null)
				{
					m_copyOriginalDocumentCompletionEvent.Close();
					m_copyOriginalDocumentCompletionEvent = null;
				}

				if (!string.IsNullOrEmpty(m_originalDocumentTemporaryFolder))
				{
					CDtTemporaryFolderCreater.DeleteFolder(m_originalDocumentTemporaryFolder);
					m_originalDocumentTemporaryFolder = string.Empty;
				}

				m_filePathToSetAsIwbOriginalDocument = string.Empty;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFileModel.clearOriginalDocumentData");
			}
		}

		/// <summary>
		/// 作業フォルダにテンポラリIWBファイルのパスを設定する.
		/// </summary>
		private void saveTemporaryIwbFile()
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtFileModel.saveTemporaryIwbFile");

				// Built once per document: a folder with the Iwb prefix under the DDM temp path,
				// and a file named after the binder's document name plus .iwb, for example Report
				// gives Report.iwb in that folder.
				if (string.IsNullOrEmpty(m_temporaryIwbFilePath))
				{
					if (string.IsNullOrEmpty(m_temporaryIwbFolderPath))
					{
						string temporaryPath = string.Empty;
						temporaryPath = CIwAppEnvironment.GetLocalTempPath("DocumentModel");
						temporaryPath = Path.Combine(temporaryPath, "DDM");
						m_temporaryIwbFolderPath = CDtTemporaryFolderCreater.Create(temporaryPath, IWB_TEMPFOLDER_PREFIX);
					}

					// The binder is redirected to the temporary path, so later binder saves no
					// longer refer to the IWB the document came from.
					m_temporaryIwbFilePath = Path.Combine(m_temporaryIwbFolderPath, m_binderAccessor.GetDocumentName());
					m_temporaryIwbFilePath += ".iwb";
					m_binderAccessor.ChangeOpenFilePath(m_temporaryIwbFilePath);
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				// On failure the folder is removed and the error rethrown, which makes SavePdf
				// fail even though the PDF itself was already written.
				m_temporaryIwbFilePath = string.Empty;
				if (!string.IsNullOrEmpty(m_temporaryIwbFolderPath))
				{
					CDtTemporaryFolderCreater.DeleteFolder(m_temporaryIwbFolderPath);
					m_temporaryIwbFolderPath = string.Empty;
				}
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFileModel.saveTemporaryIwbFile");
			}
		}

		/// <summary>
		/// テンポラリIWBファイルを削除する.
		/// </summary>
		private void deleteTemporaryIwbFile()
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtFileModel.deleteTemporaryIwbFile");

				// Clearing the path lets the next saveTemporaryIwbFile build a new one.
				m_temporaryIwbFilePath = string.Empty;
				if (!string.IsNullOrEmpty(m_temporaryIwbFolderPath))
				{
					CDtTemporaryFolderCreater.DeleteFolder(m_temporaryIwbFolderPath);
					m_temporaryIwbFolderPath = string.Empty;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFileModel.deleteTemporaryIwbFile");
			}
		}

		/// <summary>
		/// ドキュメントに関する全ての情報を削除する.
		/// </summary>
		private void deleteDocument()
		{
			// Teardown order: printer and notify controllers first, then the copy worker is joined
			// before the editor, the PDF model and the binder are freed, with the image accessor
			// last. All three fields CreateDocument checks end up null, so a new document can
			// follow.
			deletePrinter();
			deleteBasicNotifyController();
			deleteBackgroundImportNotifyController();
			deleteChangeHistoryManager();
			deleteOriginalDocumentData();
			deleteDocumentEditor();
			deletePdfModel();
			deleteBinderAccessor();
			deleteImageAccessor();
			deleteTemporaryIwbFile();
			m_isIwbOpened = false;
			m_openedPdfFilePath = string.Empty;
			DocumentName = string.Empty;
			DocumentType = DtDocumentType.None;
			OpenState = null;
			IsFailedToSetOpenedFileAsIwbOriginalDocument = false;
		}

		/// <summary>
		/// 指定の部分文書から構成を読み込んで挿入を行う.
		/// </summary>
		/// <param name="i_directory">PortionDocument/Composition/Manuscript の読み込み元</param>
		/// <param name="i_toPostion">挿入を行う対象の位置</param>
		/// <param name="i_isPageOnly">ページ単位で挿入する場合true</param>
		private void importPortionDocument(string i_directory, CDtCompositionPlace i_toPostion, bool i_isPageOnly, out CDtChangeResultSet o_changeResultSet)
		{
			o_changeResultSet = null;
			IDtDocumentDataAccessObject portionCompositionEditor = null;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtFileModel.importPortionDocument", "Argument1 = {0} : Argument2 = {1}", i_directory, i_toPostion);

				// 部分文書の読み込み
				CDtPortionDocumentFile portionDocument = null;
				// Reads the portion file and builds a separate structure editor from the
				// composition file; that editor is always freed in finally.
				portionDocument = CDtPortionDocumentFile.Load(Path.Combine(i_directory, PORTION_DOCUMENT_FILE));
				portionCompositionEditor = CDtBinderAccessor.CreateDocumentStructureEditor(Path.Combine(i_directory, PORTION_COMPOSITION_FILE));

				// 別モデルからの部分文書の場合は個別設定をクリアする
				if (portionDocument.Modelld != m_modelId)
				{
					// A portion written under another model id has its individual settings
					// cleared; portions from this model keep them.
					portionCompositionEditor.ClearIndividualSettings();
				}

				// 挿入する構成物の種別と一覧を求める
				DtCompositionKind insertKind = DtCompositionKind.None;
				List<int> insertIndexList = null;
				// Page portions always insert as pages; Document portions expand to all their
				// chapters, and chapter lists then become all their pages in page-only mode or
				// stay chapters.
				if (portionDocument.CompositionKind == DtCompositionKind.Page)
				{
					insertKind = DtCompositionKind.Page;
					insertIndexList = portionDocument.CompositionIndexList;
				}
				else
				{
					List<int> chapterIndexList = null;
					if (portionDocument.CompositionKind == DtCompositionKind.Document)
					{
						chapterIndexList = new List<int>();
						int chapterCount = portionCompositionEditor.GetChapterCount();
						for (int i = 0; i < chapterCount; ++i)
						{
							chapterIndexList.Add(i);
						}
					}
					else
					{
						chapterIndexList = portionDocument.CompositionIndexList;
					}

					// Page-only mode comes from the index overload of ImportPortionDocument, the
					// chapter mode from the place overload.
					if (i_isPageOnly)
					{
						insertKind = DtCompositionKind.Page;
						insertIndexList = new List<int>();
						foreach (int chapterIndex in chapterIndexList)
						{
							insertIndexList.AddRange(portionCompositionEditor.GetPageIndexListInChapter(chapterIndex));
						}
					}
					else
					{
						insertKind = DtCompositionKind.Chapter;
						insertIndexList = chapterIndexList;
					}
				}

				// 編集コマンドインスタンスの作成
				CDtEditCommonCommand command = null;
				string manuscriptPath = Path.Combine(i_directory, portionDocument.ManuscriptFile);
				if (insertKind == DtCompositionKind.Page)
				{
					// The target place is cloned so the command does not share the caller's
					// object, and pages are looked up in the portion's own structure, not in this
					// document's.
					CDtCompositionPlace insertPosition = i_toPostion.Clone();
					List<CDtPageComposition> pageList = new List<CDtPageComposition>();
					foreach (int pageIndex in insertIndexList)
					{
						CDtCompositionPlace pagePosition = portionCompositionEditor.GetPositionFromPageIndex(pageIndex);
						CDtPageComposition page = portionCompositionEditor.GetPage(pagePosition);
						pageList.Add(page);
					}
					command = new CDtInsertClonePagesCommand(insertPosition, manuscriptPath, pageList, portionDocument.HasInvalidatedSignatures);
				}
				else
				{
					// Chapter inserts use only the target's chapter index; its page part is
					// ignored.
					int insertChapterIndex = i_toPostion.ChapterIndex;
					List<CDtChapterComposition> chapterList = new List<CDtChapterComposition>();
					foreach (int chapterIndex in insertIndexList)
					{
						CDtChapterComposition chapter = portionCompositionEditor.GetChapter(chapterIndex);
						chapterList.Add(chapter);
					}
					command = new CDtInsertCloneChaptersCommand(insertChapterIndex, manuscriptPath, chapterList, portionDocument.HasInvalidatedSignatures);
				}

				// もしBinderファイルも作成されていたら
				if (IsBinderFileCreated)
				{
					o_changeResultSet = CDtEditCommand.ExecuteEditWithResolveConflict(command, m_binderAccessor, m_documentEditor, BasicNotifyController);
				}
				else
				{
					// エディターのみ処理
					o_changeResultSet = CDtEditCommand.ExecuteEditOnly(command, m_documentEditor, BasicNotifyController);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFileModel.importPortionDocument", "Result1 = {0}", o_changeResultSet);
				if (portionCompositionEditor != null)
				{
					CDtBinderAccessor.DeleteDocumentStructureEditor(portionCompositionEditor);
					portionCompositionEditor = null;
				}
			}
		}

		/// <summary>
		/// PDFのメタ情報一覧を作成する.
		/// </summary>
		/// <returns>メタ情報一覧</returns>
		private IDictionary<string, string> getPdfMetaDataTable()
		{
			Dictionary<string, string> metaDataTable = new Dictionary<string, string>();

			try
			{
				// Title, Subject and Keywords are each read separately and skipped when the
				// library throws CIwAPIException, so the table holds between two and five entries.
				metaDataTable.Add(PDF_METADATA_KEY_TITLE, PdfModelBasic.GetInfo(PDF_METADATA_KEY_TITLE));
			}
			catch (CIwAPIException exception)
			{
				CDtDefines.LOGGER.LogWarning("PDFメタ情報(タイトル)を取得出来ませんでした.{0}", exception);
			}

			// Author and Creator always come from CDtBinderAccessor and are never read from the
			// document itself.
			metaDataTable.Add(PDF_METADATA_KEY_AUTHOR, CDtBinderAccessor.GetPdfAuthor());

			try
			{
				metaDataTable.Add(PDF_METADATA_KEY_SUBJECT, PdfModelBasic.GetInfo(PDF_METADATA_KEY_SUBJECT));
			}
			catch (CIwAPIException exception)
			{
				CDtDefines.LOGGER.LogWarning("PDFメタ情報(サブタイトル)を取得出来ませんでした.{0}", exception);
			}

			try
			{
				metaDataTable.Add(PDF_METADATA_KEY_KEYWORDS, PdfModelBasic.GetInfo(PDF_METADATA_KEY_KEYWORDS));
			}
			catch (CIwAPIException exception)
			{
				CDtDefines.LOGGER.LogWarning("PDFメタ情報(キーワード)を取得出来ませんでした.{0}", exception);
			}

			metaDataTable.Add(PDF_METADATA_KEY_CREATOR, CDtBinderAccessor.GetPdfCreator());

			return metaDataTable;
		}

		/// <summary>
		/// PDF/A準拠情報をキャッシュする.
		/// </summary>
		private void cacheCompliantWithPdfAInfo()
		{
			try
			{
				// Any PDF/A version above zero counts as compliant, zero or below as not
				// compliant.
				if ((int)PdfModelBasic.GetPdfAVersion() > 0)
				{
					m_isCompliantWithPdfA = true;
				}
				else
				{
					m_isCompliantWithPdfA = false;
				}
			}
			catch (Exception)
			{
				CDtDefines.LOGGER.LogWarning("PDF/Aバージョンの取得に失敗しました");
				// A failed read leaves the cache null, so IsCompliantWithPdfA tries again on its
				// next call.
				m_isCompliantWithPdfA = null;
			}
		}

		/// <summary>
		/// 新規文書用のオープン状態に更新する.
		/// </summary>
		private void updateOpenStateForNewDocument()
		{
			// Both authority flags and the Current version state are set for new and converted
			// documents.
			OpenState = new CDtOpenState()
			{
				FileVersionState = DtFileVersionState.Current,
				AuthorityState = DtAuthorityState.Edit | DtAuthorityState.View
			};
		}

		/// <summary>
		/// 保存後のオープン状態に更新する.
		/// </summary>
		private void updateOpenStateForSave()
		{
			// Requires OpenState to be set already; the authority flags are carried over and only
			// the version state is reset to Current.
			DtAuthorityState authorityState = OpenState.AuthorityState;
			OpenState = new CDtOpenState()
			{
				FileVersionState = DtFileVersionState.Current,
				AuthorityState = authorityState
			};
		}
		#endregion 保存・オリジナル文書処理

		#region 取得時にインスタンスを作成しないプロパティ実装部
		/// <summary>
		/// Pdfライブラリに対する基本処理を提供するインターフェースを取得する.
		/// </summary>
		private CDtPdfBasicIF PdfModelBasic
		{
			get
			{
				// This and the accessors below go through PdfModel on every call, so they follow
				// the switch from plain PDF to binder and throw NullReferenceException when
				// nothing is open.
				return PdfModel.GetPdfBasicIF();
			}
		}

		/// <summary>
		/// PdfAnnotationを取得
		/// 注釈周りの処理など.
		/// </summary>
		private CDtPdfAnnotationIF PdfAnnotation
		{
			get
			{
				return PdfModel.GetPdfAnnotationIF();
			}
		}

		/// <summary>
		/// Pdfライブラリに対するページ編集処理を提供するインターフェースを取得する.
		/// </summary>
		private CDtPdfPageEditIF PdfModelEdit
		{
			get
			{
				return PdfModel.GetPdfPageEditIF();
			}
		}

		/// <summary>
		///  Pdfライブラリに対する黒塗り処理を提供するインターフェースを取得する.
		/// </summary>
		private CDtPDFBlackOutIF PdfBlackOut
		{
			get
			{
				return PdfModel.GetPdfBlackOutIF();
			}
		}

		/// <summary>
		/// 付箋画像取得インターフェースを取得
		/// </summary>
		private CDtPDFStickyNoteImageIF StickyNoteImageIF
		{
			get
			{
				return PdfModel.GetStickyNoteImageIF();
			}
		}

		/// <summary>
		/// 印刷系の処理を行うコンポーネントを取得する（未生成の場合は生成する）。
		/// </summary>
		private CDtPrinter Printer
		{
			get
			{
				// Created on first access; its kind depends on whether a plain PDF model exists at
				// that moment, and createBinderFileFromPdfModel replaces it with a binder printer
				// on promotion.
				if (_printer == null)
				{
					createPrinter();
				}
				return _printer;
			}
		}

		/// <summary>
		/// ドキュメントに対する変更通知が要求されたときに、まとめて通知コマンドを実行するコントローラーを取得・生成
		/// </summary>
		private CDtChangeEventArgsController BasicNotifyController
		{
			get
			{
				// Created lazily and again after deleteDocument drops it, so the wiring to
				// executeNotifyChangeCommand is restored for each new document.
				if (_basicNotifyController == null)
				{
					createBasicNotifyController();
				}
				return _basicNotifyController;
			}
		}

		/// <summary>
		/// バックグラウンドインポート時、ドキュメントに対する変更通知が要求されたときに、まとめて通知コマンドを実行するコントローラーを取得・生成
		/// </summary>
		private CDtChangeEventArgsController BackgroundImportNotifyController
		{
			get
			{
				// Created on the first background import and discarded by ClearupImport, so its
				// presence marks a background import that has not been cleaned up yet.
				if (_backgroundImportNotifyController == null)
				{
					createBackgroundImportNotifyController();
				}
				return _backgroundImportNotifyController;
			}
		}
		#endregion 取得時にインスタンスを作成しないプロパティ実装部
	}
}
