/*
 * Wraps one BinderTK container (m_binder) together with eight part helpers: manuscript PDF,
 * document settings, print info, DEVMODE, minimum paper size, extension/version info, thumbnail
 * and variable settings. The class drives these helpers as one unit. The constructor builds every
 * helper and a CDtHistory change counter. Open or Create then attaches a container, creates a
 * temporary folder registered with every helper, and loads or initialises their content. Helpers
 * call back into this object through delegates such as getPrintInfo, getEditor and getDocument, so
 * EditDocument and PrintInfo act as shared state. Save has each helper write its part into the
 * container before the container is written to disk, and Close and Dispose release the container,
 * the folder and the helpers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Security;
using System.Security.Permissions;
using System.Text;
using System.Windows.Media.Imaging;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;
using Selnevel.elroVo.Common.BinderTK;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.Editor.Variable;
using BinderTKOpenMode = Selnevel.elroVo.Common.BinderTK.DtOpenMode;

namespace Selnevel.elroVo.Binder
{
	/// <summary>
	/// iWDTのBinderファイルを扱うクラスです。
	/// </summary>
	public class CDtBinderFile : IDisposable
	{

#region Development of member fields
		/// <summary>
		/// ログ出力用クラス名
		/// </summary>
		private const string LOG_CLASS_NAME = "CDtBinderFile";

		/// <summary>
		/// オリジナルファイルの保管ファイルパス
		/// </summary>
		private const string ORIGINAL_FILE_IDENTIFIER = "root/OriginalFiles/";

		/// <summary>
		/// 原稿PDFのエクスポートファイル名
		/// </summary>
		public const string DOCUMENT_EXPORT_FILENAME = "Manuscript.pdf";

		/// <summary>
		/// 機種ID
		/// </summary>
		private string m_modelId;

		/// <summary>
		/// オブジェクトが破棄されているか
		/// </summary>
		private bool m_disposed = false;

		/// <summary>
		/// ファイルが閉じられているか
		/// </summary>
		private bool m_isClosed = true;

		/// <summary>
		/// CDtDeviceインスタンス変数
		/// </summary>
		CDtDevice _currentDevice = null;

		/// <summary>
		/// CDtDeviceインスタンスの生成に失敗したかどうか
		/// </summary>
		bool _isFailedSetCurrentDeviceName = false;

		/// <summary>
		/// CBinderTKインスタンス変数
		/// </summary>
		private CDtBinder m_binder = null;

		/// <summary>
		/// 更新状態を記録するオブジェクト
		/// </summary>
		CDtHistory _updateHistory = null;

		/// <summary>
		/// ファイルを開くときのモード
		/// </summary>
		DtOpenMode _openMode = DtOpenMode.None;

		/// <summary>
		/// テンポラリフォルダの親フォルダパス
		/// </summary>
		private readonly string m_rootTemporaryFolder = Selnevel.iW.Common.Library.Data.CIwAppEnvironment.GetLocalTempPath("BinderLib") + "\\BNL";

		/// <summary>
		/// テンポラリフォルダパス
		/// </summary>
		private string m_instanceTemporaryFolder = string.Empty;

		/// <summary>
		/// 出力条件設定クラス
		/// </summary>
		private CDtPrintSettings m_defaultPrintSettings = null;

		/// <summary>
		/// Binderファイル管理クラス(原稿)
		/// </summary>
		private CDtBinderManuscriptFile m_binderManuscriptFile = null;

		/// <summary>
		/// Binderファイル管理クラス(原稿設定)
		/// </summary>
		private CDtBinderDocumentSettingsFile m_binderDocumentSettingsFile = null;

		/// <summary>
		/// Binderファイル管理クラス(出力プリンター情報)
		/// </summary>
		private CDtBinderDevModeFile m_binderDevModeFile = null;

		/// <summary>
		/// Binderファイル管理クラス(最小用紙サイズ)
		/// </summary>
		private CDtBinderMinPaperSizeFile m_binderMinPaperSizeFile = null;

		/// <summary>
		/// Binderファイル管理クラス(出力プリンター名)
		/// </summary>
		private CDtBinderPrintInfoFile m_binderPrintInfoFile = null;

		/// <summary>
		/// Binderファイル管理クラス(Extension情報)
		/// </summary>
		private CDtBinderExtensionInfoFile m_binderExtensionInfoFile = null;

		/// <summary>
		/// Binderファイル管理クラス(サムネイル)
		/// </summary>
		private CDtBinderThumbnailFile m_binderThumbnailFile = null;

		/// <summary>
		/// Binderファイル管理クラス(可変情報)
		/// </summary>
		private CDtBinderVariableSettingsFile m_binderVariableSettingsFile = null;
#endregion

#region Event
		/// <summary>
		/// 変更時に通知する変更通知メソッドへのデリゲート
		/// </summary>
		public event EventHandler<CDtChangeEventArgs> ChangeEventHandler = null;
#endregion

#region Property
		/// <summary>
		/// 章名の最大長
		/// </summary>
		public static int CHAPTER_NAME_MAX_LEN
		{
			get
			{
				// Forwards the manuscript helper's constant, so callers check chapter names
				// against the same value that helper exposes.
				return CDtBinderManuscriptFile.CHAPTER_NAME_MAX_LEN;
			}
		}

		/// <summary>
		/// 原稿
		/// </summary>
		public CDtPDFModelAccessor Document
		{
			get
			{
				// Nothing is cached here: each read goes to the current manuscript helper. The
				// four-argument Initialize replaces that helper with a new instance, so later
				// reads can return a different accessor.
				return m_binderManuscriptFile.Document;
			}
		}

		/// <summary>
		/// 編集用の原稿構造
		/// </summary>
		public CDtDocumentStructureEditor EditDocument
		{
			get
			{
				// Rebuilds the settings helper when the field is null, as it is after Dispose. It
				// passes the same three arguments that createInstance uses.
				if (m_binderDocumentSettingsFile == null)
				{
					m_binderDocumentSettingsFile = new CDtBinderDocumentSettingsFile(m_defaultPrintSettings, updateVariableFieldIDList, getPrintInfo);
				}
				// A null Editor means the helper has not been initialised yet. Initialising it
				// here from PrintInfo makes EditDocument usable straight after construction. This
				// requires m_binderPrintInfoFile to exist, because PrintInfo reads it.
				if (m_binderDocumentSettingsFile.Editor == null)
				{
					m_binderDocumentSettingsFile.Initialize(this.PrintInfo);
				}
				return m_binderDocumentSettingsFile.Editor;
			}
		}

		/// <summary>
		/// プリンター情報
		/// </summary>
		private CDtPrintInfo PrintInfo
		{
			get
			{
				// Several helpers reach this through the getPrintInfo delegate. It returns
				// whatever the print info helper last created or loaded.
				return m_binderPrintInfoFile.PrintInfo;
			}
		}

		/// <summary>
		/// デバイスへのプリンター名設定に失敗したかどうか
		/// </summary>
		public bool IsFailedSetCurrentDeviceName
		{
			get
			{
				// Set by the CurrentDevice getter. It stays true after a printer name could not be
				// applied and was cleared, until a later successful assignment or a fresh device
				// resets it.
				return _isFailedSetCurrentDeviceName;
			}
		}

		/// <summary>
		/// 出力先のデバイス
		/// </summary>
		public CDtDevice CurrentDevice
		{
			get
			{
				// The device is created on first access and again after Close, which disposes it
				// and sets the field to null. A fresh device resets the failure flag.
				if (_currentDevice == null)
				{
					_currentDevice = new CDtDevice(true);
					_isFailedSetCurrentDeviceName = false;
				}

				bool l_isChanged = false;
				// string.Equals is ordinal and case-sensitive. For example, a device named
				// "PrinterA" and a stored name "printera" count as changed, and the name is
				// reapplied.
				if (!_currentDevice.Name.Equals(this.PrintInfo.PrinterName))
				{
					l_isChanged = true;
				}
				if (!l_isChanged)
				{
					// Driver names are compared only when both are non-empty. An empty driver name
					// on either side never forces a reapply by itself.
					if (!string.IsNullOrEmpty(_currentDevice.DriverName) && !string.IsNullOrEmpty(this.PrintInfo.DriverName))
					{
						if (!_currentDevice.DriverName.Equals(this.PrintInfo.DriverName))
						{
							l_isChanged = true;
						}
					}
				}

				if (l_isChanged)
				{
					try
					{
						// Assigning Name can throw CIwException when the printer cannot be
						// selected. On success the failure flag is cleared.
						_currentDevice.Name = this.PrintInfo.PrinterName;
						_isFailedSetCurrentDeviceName = false;
					}
					catch (CIwException)
					{
						// 設定できないプリンターは無効として登録し、プリンター名をクリアする
						_isFailedSetCurrentDeviceName = true;
						// The failing printer is added to the invalid-name list. Then the device
						// name and the stored printer name (through SetPrinterName) are both set
						// to empty, and IsFailedSetCurrentDeviceName stays true for the caller to
						// inspect.
						CDtDeviceUtility.AddInvalidPrinterFriendlyName(this.PrintInfo.PrinterName);
						_currentDevice.Name = string.Empty;
						SetPrinterName(string.Empty);
					}
				}

				return _currentDevice;
			}
		}

		/// <summary>
		/// 出力プリンターのDEVMODE
		/// </summary>
		public CDtDevModeHandle OutputPrintDevmode
		{
			get
			{
				// Reads and writes go straight to the DEVMODE helper. They work only while
				// m_binderDevModeFile exists, because Close and Dispose set it to null.
				return m_binderDevModeFile.DevMode;
			}
			set
			{
				m_binderDevModeFile.DevMode = value;
			}
		}

		/// <summary>
		/// 更新状態
		/// </summary>
		public CDtHistory UpdateHistory
		{
			get
			{
				// The same CDtHistory instance lives as long as this object. Create, Close and a
				// completed load call Clear on it. Save, InsertDocument, ImportOriginalFile and
				// RemoveOriginalFile call Increment.
				return _updateHistory;
			}
		}

		/// <summary>
		/// オープンモード
		/// </summary>
		public DtOpenMode OpenMode
		{
			get
			{
				// openBinder sets this from how the container actually opened. Create, Save and
				// ChangeOpenFilePath reset it to ReadWrite, and the setter lets callers overwrite
				// it directly.
				return _openMode;
			}
			set
			{
				_openMode = value;
			}
		}

		/// <summary>
		/// 原稿にページがあるかどうか
		/// </summary>
		public bool IsExistDocument
		{
			get
			{
				// Counts pages through EditDocument, so reading this property can lazily construct
				// and initialise the settings editor.
				int l_pageCount = this.EditDocument.GetTotalPageCount();
				return l_pageCount > 0;
			}
		}

		/// <summary>
		/// 原稿のファイルパス
		/// </summary>
		public string DocumentPath
		{
			get
			{
				return m_binderManuscriptFile.FilePath;
			}
		}

		/// <summary>
		/// 原稿名
		/// </summary>
		public string DocumentName
		{
			// The manuscript helper reads this through the getDocumentName delegate. Create
			// assigns it, and no other member of this class does.
			get;
			set;
		}

		/// <summary>
		/// 保存された最小用紙サイズ
		/// </summary>
		public System.Drawing.Size SavedMinPaperSize
		{
			get
			{
				// The value comes from the minimum paper size helper, which loadBinderFile loads
				// from the container. Close disposes that helper and sets it to null.
				return m_binderMinPaperSizeFile.SavedMinPaperSize;
			}
		}

		/// <summary>
		/// 補完された属性のリスト
		/// </summary>
		public Collection<DtAttribute> ComplementAttrList
		{
			get
			{
				return m_binderDocumentSettingsFile.ComplementAttrList;
			}
		}

		/// <summary>
		/// メジャーバージョン
		/// </summary>
		[CLSCompliant(false)]
		public uint MajorVersion
		{
			get
			{
				// Reads SavedExtensionInfo with no null check. When IsNewDocument is true there is
				// no version object, and this and the other three version properties cannot be
				// read.
				return m_binderExtensionInfoFile.SavedExtensionInfo.MajorVersion;
			}
		}

		/// <summary>
		/// マイナーバージョン
		/// </summary>
		[CLSCompliant(false)]
		public uint MinorVersion
		{
			get
			{
				return m_binderExtensionInfoFile.SavedExtensionInfo.MinorVersion;
			}
		}

		/// <summary>
		/// 新規の原稿かどうか
		/// </summary>
		public bool IsNewDocument
		{
			get
			{
				// True exactly when the extension helper holds no SavedExtensionInfo, which is the
				// case the four version properties cannot handle.
				return m_binderExtensionInfoFile.SavedExtensionInfo == null;
			}
		}

		/// <summary>
		/// 互換メジャーバージョン
		/// </summary>
		[CLSCompliant(false)]
		public uint CompatibleMajorVersion
		{
			get
			{
				return m_binderExtensionInfoFile.SavedExtensionInfo.CompatibleMajorVersion;
			}
		}

		/// <summary>
		/// 互換マイナーバージョン
		/// </summary>
		[CLSCompliant(false)]
		public uint CompatibleMinorVersion
		{
			get
			{
				return m_binderExtensionInfoFile.SavedExtensionInfo.CompatibleMinorVersion;
			}
		}

		/// <summary>
		/// 原稿が作成済みかどうか
		/// </summary>
		public bool IsDocumentCreated
		{
			get
			{
				return m_binderManuscriptFile.IsDocumentCreated;
			}
		}

		/// <summary>
		/// 可変情報管理クラス
		/// </summary>
		public CDtVDPManager VariableManager
		{
			get
			{
				return m_binderVariableSettingsFile.VariableManager;
			}
		}

		/// <summary>
		/// ヘッダフッタ画像座標オブジェクト
		/// </summary>
		public CDtHeaderFooterImageCoordinator HeaderFooterImageCoordinator
		{
			get
			{
				return m_binderDocumentSettingsFile.HeaderFooterImageCoordinator;
			}
		}

		/// <summary>
		/// 可変情報の使用設定
		/// </summary>
		public bool IsAvailableVariable
		{
			get
			{
				return m_binderVariableSettingsFile.IsAvailableVariable;
			}
			set
			{
				m_binderVariableSettingsFile.IsAvailableVariable = value;
			}
		}

		/// <summary>
		/// プリンター定義情報ファイルパス
		/// </summary>
		public string DevmodeFilePath
		{
			get
			{
				// Returns a new string instance through string.Copy rather than the helper's own
				// reference. The print info helper also reaches this through the
				// getDevmodeFilePath delegate.
				return string.Copy(m_binderDevModeFile.FilePath);
			}
		}
#endregion

#region Constructor
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_modelId">機種ID</param>
		/// <param name="i_defaultPrintSettings">出力条件設定クラス</param>
		/// <param name="i_updateVariableDataDelegate">可変情報を再取得するデリゲート</param>
		public CDtBinderFile(string i_modelId, CDtPrintSettings i_defaultPrintSettings, UpdateVariableDataDelegate i_updateVariableDataDelegate)
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName(".ctor");
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(l_method, "Argument1 = {0}", i_modelId);	// Start

				// The settings argument is checked before any field is touched. m_modelId goes
				// through string.Copy, which throws ArgumentNullException for a null model ID. The
				// settings are stored through Clone(), and createInstance must run after that
				// because the settings helper is constructed with m_defaultPrintSettings.
				if (i_defaultPrintSettings == null)
				{
					throw new System.ArgumentNullException("i_defaultPrintSettings");
				}

				//機種ID
				m_modelId = string.Copy(i_modelId);

				// 出力条件設定クラスの初期化
				m_defaultPrintSettings = i_defaultPrintSettings.Clone() as CDtPrintSettings;

				//インスタンスの生成
				createInstance(i_updateVariableDataDelegate);

				//プリンターデバイスクラスの初期化
				CDtDeviceManager.Initialize();

				//閉じている状態にする
				m_isClosed = true;
			}
			catch (Exception l_ex)
			{
				// Any failure is logged and rethrown unchanged. Helpers created before the failure
				// stay in their fields.
				CDtDefines.LOGGER.LogErrorException(l_ex);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(l_method, null, null);		// End
			}
		}
#endregion

#region Interface
		/// <summary>
		/// BinderTKの初期化処理
		/// </summary>
		public void Initialize()
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("Initialize");
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(l_method);	// Start
				// Prepares the manuscript helper's document for the model ID captured at
				// construction. It touches no other helper and opens no container.
				m_binderManuscriptFile.InitializeDocument(m_modelId);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(l_method, null, null);		// End
			}
		}

		/// <summary>
		/// 原稿と出力条件で初期化する</summary>
		/// <param name="i_pdfModel">原稿</param>
		/// <param name="i_documentDataAccessObject">帳票体裁情報クラス</param>
		/// <param name="i_printSettings">出力条件</param>
		/// <param name="i_chapterName">章名</param>
		public void Initialize(
			CDtPDFModel i_pdfModel
			, IDtDocumentDataAccessObject i_documentDataAccessObject
			, CDtPrintSettings i_printSettings
			, string i_chapterName
		)
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("Initialize");
			try
			{
				// Recreates print info first, because the new settings helper is initialised from
				// this.PrintInfo. The manuscript and settings helpers from createInstance are
				// replaced by fresh instances rather than reinitialised.
				CDtDefines.LOGGER.LogFunctionStart(l_method, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_pdfModel, i_documentDataAccessObject, i_printSettings, i_chapterName);	// Start

				// 出力条件（プリンタ情報）を作成する
				m_binderPrintInfoFile.CreatePrintInfo();

				// 原稿情報クラスの初期化
				m_binderManuscriptFile = new CDtBinderManuscriptFile(getDocumentName);
				m_binderManuscriptFile.Initialize(i_pdfModel);

				// 原稿設定クラスの初期化
				m_binderDocumentSettingsFile = new CDtBinderDocumentSettingsFile(m_defaultPrintSettings, updateVariableFieldIDList, getPrintInfo);
				// The new settings helper builds its editor from the new print info, the caller's
				// print settings, the data access object and the chapter name, in one call.
				m_binderDocumentSettingsFile.Initialize(this.PrintInfo, i_printSettings, i_documentDataAccessObject, i_chapterName);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(l_method, null, null);		// End
			}
		}

		/// <summary>
		/// 可変情報管理クラスのインスタンスの取得
		/// </summary>
		/// <returns>可変情報管理クラスのインスタンス</returns>
		public CDtVDPManager GetVariableManagerInstance()
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("GetVariableManagerInstance");

			CDtVDPManager l_value = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(l_method);	// Start
				// Returns whatever the variable settings helper hands out. Unlike the
				// VariableManager property, this goes through a method call on the helper.
				l_value = m_binderVariableSettingsFile.GetVariableManagerInstance();
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(l_method, "Return = {0}", l_value);	// End
			}

			return l_value;
		}

		/// <summary>
		/// 帳票内にDB変数があるか取得
		/// </summary>
		/// <returns>true : DB変数あり　false : DB変数なし</returns>
		public bool HasVariableDBFeild()
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("HasVariableDBFeild");

			bool l_value = false;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(l_method);	// Start
				// Passes EditDocument, so the check covers the in-memory document structure, and
				// the call can lazily create the editor.
				l_value = m_binderVariableSettingsFile.HasVariableDBFeild(this.EditDocument);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(l_method, "Return = {0}", l_value);	// End
			}

			return l_value;
		}

		/// <summary>
		/// 指定したBinderファイルに変数が使用されているか取得
		/// </summary>
		/// <returns>true : DB変数あり　false : DB変数なし</returns>
		public static bool HasVariableDBFeild(string i_filePath)
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("HasVariableDBFeild");

			bool l_value = false;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(l_method, "Argument1 = {0}", i_filePath);	// Start
				// This static variant works from a file path alone, with no instance or open
				// container. Exceptions are logged and rethrown.
				l_value = CDtBinderVariableSettingsFile.HasVariableDBFeild(i_filePath);
			}
			catch (Exception l_ex)
			{
				CDtDefines.LOGGER.LogErrorException(l_ex);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(l_method, "Return = {0}", l_value);	// End
			}

			return l_value;
		}

		/// <summary>
		/// CDtBinderFile終了処理
		/// </summary>
		public void Dispose()
		{
			// Uses the usual dispose pattern: Dispose(true) does the work, then SuppressFinalize
			// runs. This class declares no finalizer, so Dispose(false) can only come from a
			// derived type.
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("Dispose");
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(l_method);	// Start

				//主処理はprotectedメソッドDispose( Boolean disposing )にて行います。
				//終了処理としてDispose( Boolean disposing )を呼び出します。
				Dispose(true);

				//ガベージ コレクションの対象からこのインスタンスを除外します。
				System.GC.SuppressFinalize(this);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(l_method);	// End
			}
		}

		/// <summary>
		/// 出力モードを取得する
		/// </summary>
		/// <returns>出力モード</returns>
		public DtPrintMode GetPrintMode()
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("GetPrintMode");

			DtPrintMode l_value = DtPrintMode.None;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(l_method);	// Start

				// The DEVMODE helper also reaches this through the getPrintMode delegate, so each
				// of those calls writes start and end log entries here.
				l_value = m_binderPrintInfoFile.GetPrintMode();
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(l_method, "Return = {0}", l_value);	// End
			}

			return l_value;
		}

		/// <summary>
		/// 出力モードを設定する
		/// </summary>
		/// <param name="i_printMode">出力モード</param>
		public void SetPrintMode(DtPrintMode i_printMode)
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("SetPrintMode");
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(l_method, "Argument1 = {0}", i_printMode);	// Start

				m_binderPrintInfoFile.SetPrintMode(i_printMode);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(l_method);	// End
			}
		}

		/// <summary>
		/// 出力プリンター名を設定する
		/// </summary>
		/// <param name="i_printerName">出力プリンター名</param>
		public void SetPrinterName(string i_printerName)
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("SetPrinterName");
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(l_method, "Argument1 = {0}", i_printerName);	// Start

				// The CurrentDevice getter also calls this with an empty string after a printer
				// fails to apply.
				m_binderPrintInfoFile.SetPrinterName(i_printerName);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(l_method);	// End
			}
		}

		/// <summary>
		/// ドライバー名を取得する
		/// </summary>
		/// <returns>ドライバー名</returns>
		public string GetDriverName()
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("GetDriverName");

			string l_value = string.Empty;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(l_method);	// Start

				// The empty start value appears only in the end log entry when the helper call
				// throws, because the exception then propagates and nothing is returned.
				l_value = m_binderPrintInfoFile.GetDriverName();
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(l_method, "Return = {0}", l_value);	// End
			}

			return l_value;
		}

		/// <summary>
		/// ドライバー種別を取得する
		/// </summary>
		/// <returns>ドライバー種別enum</returns>
		public DtDeviceDriverType GetDriverType()
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("GetDriverType");

			// PS is only a start value. It shows up solely in the end log entry if the helper call
			// throws.
			DtDeviceDriverType l_value = DtDeviceDriverType.PS;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(l_method);	// Start

				l_value = m_binderPrintInfoFile.GetDriverType();
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(l_method, "Return = {0}", l_value);	// End
			}

			return l_value;
		}

		/// <summary>
		/// Binderファイルを開く
		/// </summary>
		/// <param name="i_isAvailableVariable">可変情報の使用設定</param>
		/// <param name="i_filePath">ファイルパス</param>
		/// <param name="i_password">パスワード</param>
		/// <returns>指定モード</returns>
		public DtOpenMode Open(bool i_isAvailableVariable, string i_filePath, string i_password)
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("Open");

			DtOpenMode l_value = DtOpenMode.None;
			try
			{
				// The password is logged as string.Empty, never as its value.
				CDtDefines.LOGGER.LogFunctionStart(l_method, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
					i_isAvailableVariable, i_filePath, string.Empty);	// Start

				// Requests ReadWrite. openBinder can still fall back to read-only, so the returned
				// mode can be ReadOnlyFile or AlreadyOpened.
				l_value = Open(i_isAvailableVariable, i_filePath, i_password, DtOpenMode.ReadWrite);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(l_method, "Return = {0}", l_value);	// End
			}

			return l_value;
		}

		/// <summary>
		/// Binderファイルを指定したモードで開く
		/// </summary>
		/// <param name="i_isAvailableVariable">可変情報の使用設定</param>
		/// <param name="i_filePath">ファイルパス</param>
		/// <param name="i_password">パスワード</param>
		/// <param name="i_openMode">オープンモード</param>
		/// <returns>オープンした際アクセス権から判別したモード。ファイルが読み取り専用で開いた場合はReadOnlyFile</returns>
		public DtOpenMode Open(bool i_isAvailableVariable, string i_filePath, string i_password, DtOpenMode i_openMode)
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("Open");
			// The four flags record how far setup got, and the finally block undoes only those
			// steps while l_complete is false. For example, if loadBinderFile throws a plain
			// IOException, the container is closed, the document is closed and the temporary
			// folder is deleted.
			bool l_complete = false;
			bool l_isCreatedTemporaryFolder = false;
			bool l_isOpendBinderTK = false;
			bool l_isCreatedDocument = false;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(l_method, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
					i_isAvailableVariable, i_filePath, string.Empty, i_openMode);	// Start

				m_binderVariableSettingsFile.IsAvailableVariable = i_isAvailableVariable;

				// Disposeメソッドが呼び出し済みならObjectDisposedExceptionをスローする
				if (m_disposed)
				{
					ObjectDisposedException l_ex = new ObjectDisposedException(GetType().FullName);
					CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", l_ex.Message, l_ex.InnerException);
					throw l_ex;
				}

				// Binderファイルを開く
				// 存在しない場合、読み込み専用の場合は例外がスローされる
				openBinder(i_filePath, i_password, i_openMode);
				// openBinder throws on failure and on success sets _openMode, which this method
				// returns.
				l_isOpendBinderTK = true;

				// The folder is created only after the container is open, and it is registered
				// with every helper before any of them loads.
				createTemporaryFolder();
				l_isCreatedTemporaryFolder = true;

				// Binderファイルから原稿PDFを取得
				m_binderManuscriptFile.Load(this.m_binder,this.m_binderManuscriptFile.Document);
				// This flag is set after the manuscript PDF has been taken from the container, so
				// the rollback closes the document only once that step has happened.
				l_isCreatedDocument = true;

				// Runs the manuscript helper's correction step on the loaded PDF before
				// loadBinderFile reads the remaining parts against this.Document.
				m_binderManuscriptFile.AsNecessaryCorrectPdf();

				// loadBinderFile sets m_isClosed to false and clears the history whenever it
				// completes, including when it ends in a version exception.
				loadBinderFile();

				l_complete = true;
			}
			catch (CDtUpperVersionException)
			{
				// Version exceptions count as complete, so the container, document and temporary
				// folder stay open instead of being rolled back while the caller handles the
				// version message.
				l_complete = true;
				throw;
			}
			catch (CDtLowerVersionException)
			{
				l_complete = true;
				throw;
			}
			catch (CIwException l_ex)
			{
				CDtDefines.LOGGER.LogErrorException(l_ex);

				//Out Of Memoryの場合、特別な例外にして投げ直す
				if (l_ex._ReturnCode == 6)
				{
					OutOfMemoryException l_outOfMemoryEx = new OutOfMemoryException("BinderTKでメモリ不足が発生しました", l_ex);
					CDtDefines.LOGGER.LogError("{0}, InnerException", l_outOfMemoryEx.Message, l_outOfMemoryEx.InnerException);
					throw l_outOfMemoryEx;
				}
				//空き容量不足の場合、特別な例外にして投げ直す
				else if (l_ex._ReturnCode == 5)
				{
					CDtDiskNoSpaceException l_diskNoSpaceEx = new CDtDiskNoSpaceException("HDの容量不足です", l_ex, l_ex._ModuleId, l_ex._ReturnCode);
					CDtDefines.LOGGER.LogError("{0}, InnerException", l_diskNoSpaceEx.Message, l_diskNoSpaceEx.InnerException);
					throw l_diskNoSpaceEx;
				}

				throw;
			}
			catch (Exception l_ex)
			{
				CDtDefines.LOGGER.LogErrorException(l_ex);
				throw;
			}
			finally
			{
				// The rollback closes the container, then the document, then deletes the folder.
				// deleteTemporaryFolder itself swallows every error except OutOfMemoryException.
				if (!l_complete)
				{
					if (l_isOpendBinderTK)
					{
						m_binder.Close();
					}
					if (l_isCreatedDocument)
					{
						if (this.m_binderManuscriptFile.Document != null)
						{
							this.m_binderManuscriptFile.Document.Close();
						}
					}
					if (l_isCreatedTemporaryFolder)
					{
						deleteTemporaryFolder();
					}
				}
				CDtDefines.LOGGER.LogFunctionEnd(l_method, "Return = {0}", _openMode);	// End
			}

			// Returns the field rather than l_value. After a downgraded retry the field holds
			// AlreadyOpened or ReadOnlyFile.
			return _openMode;
		}

		/// <summary>
		/// Binderファイルを新規作成する
		/// </summary>
		/// <param name="i_isAvailableVariable">可変情報の使用設定</param>
		/// <param name="i_printSettings">出力条件</param>
		/// <param name="i_newDocumentName">新規原稿名</param>
		/// <param name="i_isSetPrintSettings">プリンター定義ファイルからデフォルト値を再取得するかどうか</param>
		public void Create(bool i_isAvailableVariable, CDtPrintSettings i_printSettings, string i_newDocumentName, bool i_isSetPrintSettings)
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("Create");
			bool l_isBinderOpened = false;
			bool l_isPDFOpened = false;
			try
			{
				// The start entry logs the literal text "i_printSettings". The information entry
				// after it logs the object itself.
				CDtDefines.LOGGER.LogFunctionStart(l_method, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_isAvailableVariable, "i_printSettings", i_newDocumentName, i_isSetPrintSettings);	// Start

				CDtDefines.LOGGER.LogInformation(l_method + " : Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_isAvailableVariable, i_printSettings, i_newDocumentName, i_isSetPrintSettings);

				// Disposeメソッドが呼び出し済みならObjectDisposedExceptionをスローする
				if (m_disposed)
				{
					ObjectDisposedException l_ex = new ObjectDisposedException(GetType().FullName);
					CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", l_ex.Message, l_ex.InnerException);
					throw l_ex;
				}

				m_binderVariableSettingsFile.IsAvailableVariable = i_isAvailableVariable;

				// 新規Binderファイル作成
				m_binder.Create();
				// Once m_binder.Create has returned, the catch block closes the new container
				// again on any later failure.
				l_isBinderOpened = true;

				// 出力設定を作成する
				m_binderPrintInfoFile.CreatePrintInfo();

				// When i_isSetPrintSettings is false, no PDF is created and no settings are
				// applied. The binder then keeps the print info just created and whatever
				// EditDocument already holds.
				if (i_isSetPrintSettings)
				{
					// 新規原稿を作成する
					if (m_binderManuscriptFile.Document != null)
					{
						// Document can be null here. In that case no PDF is created and
						// l_isPDFOpened stays false, but SetDocumentPrintSettings still runs.
						m_binderManuscriptFile.Document.Create();
						l_isPDFOpened = true;
					}

					// 出力条件のセット
					this.EditDocument.SetDocumentPrintSettings(i_printSettings);
				}

				// 更新状態の初期化
				_updateHistory.Clear();

				// The folder is created after the history reset and registered with every helper,
				// as in Open.
				createTemporaryFolder();

				// From this point the object counts as open for read-write, so Close will close
				// the manuscript and the container.
				_openMode = DtOpenMode.ReadWrite;
				m_isClosed = false;
				this.DocumentName = i_newDocumentName;

				// Stamp Manager 生成
				m_binderDocumentSettingsFile.SetStampManager();
			}
			catch (Exception l_ex)
			{
				// The catch block closes the container and the new PDF only if each was reached.
				// Other state set before the failure, such as print info, history and the open
				// flags, is left as it is.
				CDtDefines.LOGGER.LogErrorException(l_ex);

				if (l_isBinderOpened)
				{
					this.m_binder.Close();
				}
				if (l_isPDFOpened)
				{
					if (this.m_binderManuscriptFile.Document != null)
					{
						this.m_binderManuscriptFile.Document.Close();
					}
				}

				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(l_method);	// End
			}
		}

		/// <summary>
		/// 原稿を作成する
		/// </summary>
		public void CreateDocument()
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("CreateDocument");
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(l_method);	// Start

				// Uses the model ID captured at construction, the same one Initialize() uses.
				m_binderManuscriptFile.CreateDocument(this.m_modelId);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(l_method);	// End
			}
		}

		/// <summary>
		/// ファイルへの保存
		/// </summary>
		/// <param name="i_filePath">保存先ファイルパス</param>
		/// <param name="i_passwordSettings">パスワード設定情報</param>
		/// <param name="i_isExcuteSigning">電子署名の実施是非</param>
		public void Save(string i_filePath, CDtBinderPasswordSettings i_passwordSettings, bool i_isExcuteSigning)
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("Save");
			// Here l_complete means only that the manuscript PDF has been saved. The catch blocks
			// combine it with i_isExcuteSigning to decide whether to undo the signature.
			bool l_complete = false;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(l_method, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_filePath, i_passwordSettings, i_isExcuteSigning);	// Start

				// Disposeメソッドが呼び出し済みならObjectDisposedExceptionをスローする
				if (m_disposed)
				{
					ObjectDisposedException l_ex = new ObjectDisposedException(GetType().FullName);
					CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", l_ex.Message, l_ex.InnerException);
					throw l_ex;
				}

				// 更新状態を変更する
				_updateHistory.Increment();

				// Binderファイルに原稿PDFを保存する
				m_binderManuscriptFile.IsExcuteSigning = i_isExcuteSigning;
				// The history is incremented before anything is written, so it rises even if the
				// save then fails. The manuscript save receives the _currentDevice field as it
				// stands, which is null if CurrentDevice has not been read since construction or
				// the last Close. The later steps use the property, which creates and synchronises
				// the device.
				m_binderManuscriptFile.Save(m_binder, this.EditDocument, this._currentDevice);
				// After this, each helper writes its part into the container in a fixed order:
				// manuscript PDF, settings, thumbnail, print info, extension, minimum paper size,
				// DEVMODE, variables. Only then is the container written to i_filePath. It is
				// written plainly when i_passwordSettings is null or its Password is empty, and
				// otherwise through SaveSecure with the given EncryptionLevel.
				l_complete = true;

				// 原稿PDFをBinderファイルに設定する
				m_binderManuscriptFile.setManuscriptPDF(m_binder, this.EditDocument);

				// 原稿設定ファイルをBinderファイルに保存する
				m_binderDocumentSettingsFile.Save(m_binder, this.EditDocument, this.CurrentDevice);

				// サムネイルをBinderファイルに保存する
				m_binderThumbnailFile.Save(m_binder, this.EditDocument, this.CurrentDevice);

				// 出力設定ファイルをBinderファイルに保存する
				m_binderPrintInfoFile.Save(m_binder, this.EditDocument, this.CurrentDevice);

				// Extension情報ファイルをBinderファイルに保存する
				m_binderExtensionInfoFile.Save(m_binder, this.EditDocument, this.CurrentDevice);

				// 原稿サイズファイルをBinderファイルに保存する
				m_binderMinPaperSizeFile.Save(m_binder, this.EditDocument, this.CurrentDevice);

				// プリンター情報ファイルをBinderファイルに保存する
				m_binderDevModeFile.Save(m_binder, this.EditDocument, this.CurrentDevice);

				// 可変情報ファイルをBinderファイルに保存する
				m_binderVariableSettingsFile.Save(m_binder, this.EditDocument, this.CurrentDevice);

				// パスワードが指定されている場合SaveSecure()を呼ぶ
				if (i_passwordSettings == null || string.IsNullOrEmpty(i_passwordSettings.Password))
				{
					//通常の保存
					m_binder.Save(i_filePath);
				}
				else
				{
					//暗号化保存
					m_binder.SaveSecure(i_filePath, i_passwordSettings.EncryptionLevel, i_passwordSettings.Password);
				}

				// This runs only after the container write succeeded. File.Delete is silent when
				// the DEVMODE file itself does not exist.
				_openMode = DtOpenMode.ReadWrite;

				// プリンター情報ファイルを削除する
				File.Delete(m_binderDevModeFile.FilePath);
			}
			catch (CDtLackDiskCapacityException l_ex)
			{
				// All three catch blocks share this rollback. The signature is undone only if the
				// manuscript save finished, signing was requested and a document exists.
				CDtDefines.LOGGER.LogErrorException(l_ex);

				// 原稿の保存後に例外が発生した場合は電子署名を元に戻す
				if (l_complete && i_isExcuteSigning)
				{
					if (this.m_binderManuscriptFile.Document != null)
					{
						this.m_binderManuscriptFile.Document.RollbackSigning();
					}
				}
				throw;
			}
			catch (CIwException l_ex)
			{
				CDtDefines.LOGGER.LogErrorException(l_ex);

				// 原稿の保存後に例外が発生した場合は電子署名を元に戻す
				if (l_complete && i_isExcuteSigning)
				{
					if (this.m_binderManuscriptFile.Document != null)
					{
						this.m_binderManuscriptFile.Document.RollbackSigning();
					}
				}
				// For BinderTK errors, checkBinderTKSaveExceptionType may throw a translated
				// exception. If it returns, the original CIwException is rethrown.
				checkBinderTKSaveExceptionType(i_filePath, l_ex);
				throw;
			}
			catch (Exception l_ex)
			{
				CDtDefines.LOGGER.LogErrorException(l_ex);

				// 原稿の保存後に例外が発生した場合は電子署名を元に戻す
				if (l_complete && i_isExcuteSigning)
				{
					if (this.m_binderManuscriptFile.Document != null)
					{
						this.m_binderManuscriptFile.Document.RollbackSigning();
					}
				}
				throw;
			}
			finally
			{
				//一時ファイルを削除
				if (!string.IsNullOrEmpty(m_binderDevModeFile.TempFilePath))
				{
					// The DEVMODE temporary file is removed on every path, success or failure,
					// whenever the helper reports a non-empty TempFilePath.
					File.Delete(this.m_binderDevModeFile.TempFilePath);
				}

				CDtDefines.LOGGER.LogFunctionEnd(l_method);	// End
			}
		}

		/// <summary>
		/// 終了処理
		/// </summary>
		public void Close()
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("Close");

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(l_method);	// Start

				// The manuscript and the container are closed only while the object is open.
				// Everything after this block runs on every call, so a second Close still clears
				// the folder, the device and the history.
				if (!m_isClosed)
				{
					// Disposeメソッドが呼び出し済みならObjectDisposedExceptionをスローする
					if (m_disposed)
					{
						ObjectDisposedException l_ex = new ObjectDisposedException(GetType().FullName);
						CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", l_ex.Message, l_ex.InnerException);
						throw l_ex;
					}

					// Errors from closing the manuscript (both CIwAPIException types) and from
					// closing the container are logged and ignored, so m_isClosed is still set to
					// true.
					try
					{
						if (m_binderManuscriptFile != null)
						{
							m_binderManuscriptFile.Close();
						}
					}
					catch (CIwAPIException l_ex)
					{
						CDtDefines.LOGGER.LogErrorException(l_ex);
					}
					catch (Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException l_ex)
					{
						CDtDefines.LOGGER.LogErrorException(l_ex);
					}

					try
					{
						if (m_binder != null)
						{
							m_binder.Close();
						}
					}
					catch (CIwException l_ex)
					{
						CDtDefines.LOGGER.LogErrorException(l_ex);
					}

					m_isClosed = true;
				}

				if (m_binderVariableSettingsFile != null)
				{
					m_binderVariableSettingsFile.Close();
				}

				// テンポラリフォルダを削除する
				deleteTemporaryFolder();

				if (m_binderDocumentSettingsFile != null)
				{
					m_binderDocumentSettingsFile.Close();
				}
				// プロパティ "CurrentDevice" で生成したデバイスを破棄する
				if (_currentDevice != null)
				{
					// Disposing the device and setting it to null makes the next CurrentDevice
					// read build a new one from PrintInfo.
					_currentDevice.Dispose();
					_currentDevice = null;
				}
				if (m_binderDevModeFile != null)
				{
					// These two helpers are disposed and set to null here as well as in Dispose,
					// which skips them there because it checks for null first.
					m_binderDevModeFile.Dispose();
					m_binderDevModeFile = null;
				}
				if (m_binderMinPaperSizeFile != null)
				{
					m_binderMinPaperSizeFile.Dispose();
					m_binderMinPaperSizeFile = null;
				}

				// 更新状態の初期化
				_updateHistory.Clear();
			}
			catch (OutOfMemoryException)
			{
				// OutOfMemoryException passes through. Any other exception is logged and
				// swallowed, including the ObjectDisposedException raised above, so Close reports
				// no other failure.
				throw;
			}
			catch (Exception l_ex)
			{
				CDtDefines.LOGGER.LogErrorException(l_ex);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(l_method);	// End
			}
		}
		/// <summary>
		/// オリジナルファイルをBinderファイルに取り込む
		/// </summary>
		/// <param name="i_filePath">取り込むファイルのパス</param>
		public void ImportOriginalFile(string i_filePath)
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("ImportOriginalFile");
			bool l_complete = false;
			string l_fileName = string.Empty;
			// The counter starts at 1 so the first renamed copy gets the suffix (2). For example,
			// if report.pdf is taken the name becomes report(2).pdf, and if that is taken too it
			// becomes report(3).pdf.
			uint l_fileNameCount = 1;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(l_method, "Argument1 = {0}", i_filePath);	// Start

				// Disposeメソッドが呼び出し済みならObjectDisposedExceptionをスローする
				if (m_disposed)
				{
					ObjectDisposedException l_ex = new ObjectDisposedException(GetType().FullName);
					CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", l_ex.Message, l_ex.InnerException);
					throw l_ex;
				}

				// パスがnullまたは、Stringの空文字であれば、ArgumentExceptionをスローする
				if (string.IsNullOrEmpty(i_filePath))
				{
					ArgumentException l_ex = new ArgumentException("パスが不正です", "i_filePath");
					CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", l_ex.Message, l_ex.InnerException);
					throw l_ex;
				}

				// Only the file-name part of the source path becomes the stored name under the
				// original-files prefix.
				l_fileName = Path.GetFileName(i_filePath);

				// 同じ名前のファイルがあった場合、<filename>(2)、<filename>(3)…で登録する
				while (!l_complete)
				{
					try
					{
						// A null result means the candidate name is free. Otherwise the loop tries
						// the next numbered name.
						CDtStoredFileInfo l_CDtStoredFileInfo = m_binder.GetStoredFileInfo(ORIGINAL_FILE_IDENTIFIER + l_fileName);

						// オリジナルファイルがすでに保管されていた場合、l_fileNameを変更し、もう一度チェックする
						if (l_CDtStoredFileInfo != null)
						{
							// 番号が上限を超えた場合はOverflowExceptionをスローする
							if (l_fileNameCount < uint.MaxValue)
							{
								l_fileNameCount++;
								l_fileName = Path.GetFileNameWithoutExtension(i_filePath) + string.Format(CultureInfo.CurrentCulture, "({0})", l_fileNameCount.ToString(CultureInfo.InvariantCulture)) + Path.GetExtension(i_filePath);
							}
							else
							{
								OverflowException l_ex = new OverflowException("格納可能ファイル数の上限を超えたため追加できません");
								CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", l_ex.Message, l_ex.InnerException);
								throw l_ex;
							}
						}
						else
						{
							// Binderファイルの"OriginalFiles/"下にオリジナルファイルを格納する
							setFile(ORIGINAL_FILE_IDENTIFIER + l_fileName, i_filePath);
							// setFile stores the source file under the chosen name and ends the
							// loop.
							l_complete = true;
						}
					}
					catch (CIwException l_ex)
					{
						// Any BinderTK failure ends the loop. Codes 6, 7 and 10 map to
						// OutOfMemoryException, ArgumentException and FileNotFoundException; every
						// other code maps to IOException. Each wraps the original.
						Exception l_tmpEx = null;
						// Binderファイルが存在しない場合、引数指定が不正な場合などは例外がスローされる
						switch (l_ex._ReturnCode)
						{
							case 6:
								l_tmpEx = new OutOfMemoryException("BinderTKでメモリ不足が発生しました", l_ex);
								break;
							case 7:
								l_tmpEx = new ArgumentException("パスが不正です", "i_filePath", l_ex);
								break;
							case 10:
								l_tmpEx = new FileNotFoundException("i_filePath", l_ex);
								break;
							default:
								l_tmpEx = new IOException("オリジナルファイルの格納に失敗しました", l_ex);
								break;
						}
						CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", l_tmpEx.Message, l_tmpEx.InnerException);
						throw l_tmpEx;
					}
				}

				// ファイルの格納成功時に更新状態を更新する
				_updateHistory.Increment();

				// 変更を通知する
				if (ChangeEventHandler != null)
				{
					// History and notification happen only after a successful store. The handler
					// receives a CDtChangeIwbEventArgs marked as an original-file import and runs
					// synchronously, so an exception from a handler is logged and rethrown by this
					// method.
					CDtChangeIwbEventArgs l_args = new CDtChangeIwbEventArgs();
					l_args.ImportMode = DtImportMode.OriginalFile;
					l_args.IsOriginalDocumentImported = true;

					ChangeEventHandler(this, l_args);
				}
			}
			catch (Exception l_ex)
			{
				CDtDefines.LOGGER.LogErrorException(l_ex);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(l_method);	// End
			}
		}

		/// <summary>
		/// ファイルを原稿へ挿入する
		/// </summary>
		/// <param name="i_insertDocumentArgs">挿入原稿パラメータクラス</param>
		/// <param name="i_changeToStamp">完了したら、面を接合紙に変更するかどうか</param>
		/// <returns>挿入情報リスト</returns>
		public ReadOnlyCollection<int> InsertDocument(CDtInsertDocumentArgs i_insertDocumentArgs, bool i_changeToStamp)
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("InsertDocument");

			ReadOnlyCollection<int> l_value = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(l_method, "Argument1 = {0} : Argument2 = {1}",
					i_insertDocumentArgs,
					i_changeToStamp);	// Start

				// Checks run in order: null argument, then disposed state, then empty path. The
				// disposed exception here uses LOG_CLASS_NAME as the object name.
				if (i_insertDocumentArgs == null)
				{
					throw new ArgumentNullException("i_insertDocumentArgs");
				}

				// Disposeメソッドが呼び出し済みならObjectDisposedExceptionをスローする
				if (m_disposed)
				{
					ObjectDisposedException l_ex = new ObjectDisposedException(LOG_CLASS_NAME);
					throw l_ex;
				}

				// 不正なパスが指定された場合は、例外をスローする
				if (string.IsNullOrEmpty(i_insertDocumentArgs.FilePath))
				{
					throw new ArgumentException("ファイルパスが不正です", "i_insertDocumentArgs");
				}

				// 挿入処理を行う
				l_value = m_binderManuscriptFile.InsertDocument(i_insertDocumentArgs, i_changeToStamp, this.EditDocument);

				// 更新状態を変更する
				_updateHistory.Increment();
			}
			catch (Exception l_ex)
			{
				// Failures are logged and rethrown. The history is incremented only after the
				// manuscript helper's insert, which works against EditDocument, has returned.
				CDtDefines.LOGGER.LogErrorException(l_ex);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(l_method, "Return = {0}", l_value);	// End
			}

			return l_value;
		}

		/// <summary>
		/// オリジナルファイル一覧を取得する
		/// </summary>
		/// <returns>オリジナルファイル名の一覧</returns>
		public ReadOnlyCollection<string> GetOriginalFileList()
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("GetOriginalFileList");

			ReadOnlyCollection<string> l_value = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(l_method);	// Start
				// Disposeメソッドが呼び出し済みならObjectDisposedExceptionをスローする
				if (m_disposed)
				{
					ObjectDisposedException l_ex = new ObjectDisposedException(GetType().FullName);
					CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", l_ex.Message, l_ex.InnerException);
					throw l_ex;
				}

				List<String> l_tmpList = new List<string>();

				// Binderファイルの"OriginalFiles/"下の一覧を返す
				try
				{
					// Scans every stored entry, keeps only those whose path starts with the
					// original-files prefix (ordinal comparison), and strips the prefix. For
					// example, root/OriginalFiles/a.pdf yields a.pdf, and entries elsewhere are
					// skipped.
					CDtStoredFileArray l_storedFiles = this.m_binder.GetStoredFileArray();
					for (int l_index = 0; l_index < l_storedFiles.Length; l_index++)
					{
						string l_storedFilePath = l_storedFiles[l_index].StoredFilePath;
						if (l_storedFilePath.StartsWith(ORIGINAL_FILE_IDENTIFIER, StringComparison.Ordinal))
						{
							l_tmpList.Add(l_storedFilePath.Substring(ORIGINAL_FILE_IDENTIFIER.Length));
						}
					}
					l_value = new ReadOnlyCollection<String>(l_tmpList);
				}
				catch (CIwException l_ex)
				{
					CDtDefines.LOGGER.LogErrorException(l_ex);

					// Binderファイルが見つからない場合などは例外がスローされる
					Exception l_tmpEx = null;
					// Code 13 maps to InvalidOperationException, 6 to OutOfMemoryException, and
					// anything else to IOException.
					if (l_ex._ReturnCode == 13)
					{
						l_tmpEx = new InvalidOperationException("Binderファイルがオープンまはた作成されていません", l_ex);
					}
					else if (l_ex._ReturnCode == 6)
					{
						l_tmpEx = new OutOfMemoryException("BinderTKでメモリ不足が発生しました", l_ex);
					}
					else
					{
						l_tmpEx = new IOException("オリジナルファイル一覧の取得に失敗しました", l_ex);
					}
					CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", l_tmpEx.Message, l_tmpEx.InnerException);
					throw l_tmpEx;
				}
			}
			catch (Exception l_ex)
			{
				CDtDefines.LOGGER.LogErrorException(l_ex);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(l_method, "Return = {0}", l_value);	// End
			}

			return l_value;
		}

		/// <summary>
		/// オリジナルファイルをローカルに取り出す
		/// </summary>
		/// <param name="i_exportPath">ローカルの取り出し先パス</param>
		/// <param name="i_fileName">Binderから取り出すファイル名</param>
		public void ExportOriginalFile(string i_exportPath, string i_fileName)
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("ExportOriginalFile");

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(l_method, "Argument1 = {0} : Argument2 = {1}", i_exportPath, i_fileName);	// Start

				// Disposeメソッドが呼び出し済みならObjectDisposedExceptionをスローする
				if (m_disposed)
				{
					ObjectDisposedException l_ex = new ObjectDisposedException(GetType().FullName);
					CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", l_ex.Message, l_ex.InnerException);
					throw l_ex;
				}

				try
				{
					// The name is appended to the prefix without validation, so it should be one
					// of the names GetOriginalFileList returns.
					this.m_binder.GetFile(ORIGINAL_FILE_IDENTIFIER + i_fileName, i_exportPath);
				}
				catch (CIwException l_ex)
				{
					CDtDefines.LOGGER.LogErrorException(l_ex);

					// Binderファイルがない、オリジナルファイルがない、指定先がみつからない場合などは例外がスローされる
					Exception l_tmpEx = null;
					// Mapping: 6 to OutOfMemoryException, 13 to InvalidOperationException, 3 to
					// DirectoryNotFoundException, 12 to FileNotFoundException, 2 to
					// UnauthorizedAccessException, 5 to CDtDiskNoSpaceException, and any other
					// code to IOException.
					switch (l_ex._ReturnCode)
					{
						case 6:
							l_tmpEx = new OutOfMemoryException("BinderTKでメモリ不足が発生しました", l_ex);
							break;
						case 13:
							l_tmpEx = new InvalidOperationException("Binderファイルがオープンまはた作成されていません", l_ex);
							break;
						case 3:
							l_tmpEx = new DirectoryNotFoundException("指定されたエクスポートフォルダが見つかりません", l_ex);
							break;
						case 12:
							l_tmpEx = new FileNotFoundException("指定されたオリジナルファイルがBinderに存在しません", l_ex);
							break;
						// エクスポート時に書き込み権限がない場合はエラーとする
						case 2:
							l_tmpEx = new UnauthorizedAccessException("指定されたエクスポートフォルダに書き込み権限がありません", l_ex);
							break;
						case 5:
							l_tmpEx = new CDtDiskNoSpaceException("HDの容量不足です", l_ex, l_ex._ModuleId, l_ex._ReturnCode);
							break;
						default:
							l_tmpEx = new IOException("オリジナルファイルの取り出しに失敗しました", l_ex);
							break;
					}
					CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", l_tmpEx.Message, l_tmpEx.InnerException);
					throw l_tmpEx;
				}
			}
			catch (Exception l_ex)
			{
				CDtDefines.LOGGER.LogErrorException(l_ex);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(l_method);	// End
			}
		}

		/// <summary>
		/// オリジナルファイルを削除する
		/// </summary>
		/// <param name="i_fileName">削除するオリジナルファイルの名前</param>
		public void RemoveOriginalFile(string i_fileName)
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("RemoveOriginalFile");

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(l_method, "Argument1 = {0}", i_fileName);

				// Disposeメソッドが呼び出し済みならObjectDisposedExceptionをスローする
				if (m_disposed)
				{
					ObjectDisposedException l_ex = new ObjectDisposedException(GetType().FullName);
					CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", l_ex.Message, l_ex.InnerException);
					throw l_ex;
				}

				try
				{
					// Binderファイルの"OriginalFiles/"下の保管ファイルを削除する
					this.m_binder.DeleteStoredFile(ORIGINAL_FILE_IDENTIFIER + i_fileName);

					// 更新状態を変更する
					_updateHistory.Increment();
				}
				catch (CIwException l_ex)
				{
					CDtDefines.LOGGER.LogErrorException(l_ex);

					// Binderファイルがオープン、作成されていない場合
					// 指定オリジナルファイル名と一致するファイルがない場合などは例外がスローされる
					Exception l_tmpEx = null;
					// Mapping: 6 to OutOfMemoryException, 13 to InvalidOperationException, 7 to
					// ArgumentException, 12 to FileNotFoundException, and any other code to
					// IOException. There is no outer catch-all here, so non-BinderTK exceptions
					// propagate without this method's error log, and the history is incremented
					// only after a successful delete.
					switch (l_ex._ReturnCode)
					{
						case 6:
							l_tmpEx = new OutOfMemoryException("BinderTKでメモリ不足が発生しました", l_ex);
							break;
						case 13:
							l_tmpEx = new InvalidOperationException("Binderがオープンまたは新規作成されていません。", l_ex);
							break;
						case 7:
							l_tmpEx = new ArgumentException("引数が不正です", l_ex);
							break;
						case 12:
							l_tmpEx = new FileNotFoundException("指定されたオリジナルファイルがBinderに存在しません。", l_ex);
							break;
						default:
							l_tmpEx = new IOException("Binderの削除に失敗しました", l_ex);
							break;
					}

					// 例外情報
					if (l_tmpEx != null)
					{
						CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", l_tmpEx.Message, l_tmpEx.InnerException);
						throw l_tmpEx;
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(l_method);	// End
			}
		}

		/// <summary>
		/// 原稿PDFをエクスポートする
		/// </summary>
		/// <param name="i_exportPath">エクスポート先絶体パス</param>
		public void ExportDocumentFile(string i_exportPath)
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("ExportDocumentFile");

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(l_method, "Argument1 = {0}", i_exportPath);	// Start

				// Disposeメソッドが呼び出し済みならObjectDisposedExceptionをスローする
				if (m_disposed)
				{
					ObjectDisposedException l_ex = new ObjectDisposedException(GetType().FullName);
					CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", l_ex.Message, l_ex.InnerException);
					throw l_ex;
				}

				// 原稿PDFをBinderファイルから抜き出す
				try
				{
					// Reads the manuscript entry at the helper's StoredFilePath from the
					// container, not from the in-memory Document.
					m_binder.GetFile(m_binderManuscriptFile.StoredFilePath, i_exportPath);
				}
				catch (CIwException l_ex)
				{
					CDtDefines.LOGGER.LogErrorException(l_ex);

					// 原稿PDFがない場合は、FileNotFoundExceptionをスローする
					if (l_ex._ReturnCode == 12)
					{
						FileNotFoundException l_fileNotFoundEx = new FileNotFoundException("原稿PDFがありません", l_ex);
						throw l_fileNotFoundEx;
					}
					//Out Of Memoryの場合、特別な例外にして投げ直す
					else if (l_ex._ReturnCode == 6)
					{
						OutOfMemoryException l_outOfMemoryEx = new OutOfMemoryException("BinderTKでメモリ不足が発生しました", l_ex);
						CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", l_outOfMemoryEx.Message, l_outOfMemoryEx.InnerException);
						throw l_outOfMemoryEx;
					}
					//空き容量不足の場合、特別な例外にして投げ直す
					else if (l_ex._ReturnCode == 5)
					{
						CDtDiskNoSpaceException l_diskNoSpaceEx = new CDtDiskNoSpaceException("HDの容量不足です", l_ex, l_ex._ModuleId, l_ex._ReturnCode);
						CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", l_diskNoSpaceEx.Message, l_diskNoSpaceEx.InnerException);
						throw l_diskNoSpaceEx;
					}
					else
					{
						// 上記以外のBinderTKのExceptionの場合はIOExceptionにする
						IOException l_ioEx = new IOException("原稿PDFの取得に失敗しました", l_ex);
						CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", l_ioEx.Message, l_ioEx.InnerException);
						throw l_ioEx;
					}
				}
				catch (OutOfMemoryException l_ex)
				{
					// Exceptions thrown inside the CIwException handler are not caught by these
					// sibling clauses. These two clauses apply only to non-BinderTK exceptions
					// from GetFile itself, and every such exception except OutOfMemoryException is
					// wrapped in IOException.
					CDtDefines.LOGGER.LogErrorException(l_ex);
					throw;
				}
				catch (Exception l_ex)
				{
					CDtDefines.LOGGER.LogErrorException(l_ex);

					// その他の例外はIOExceptionにする
					IOException l_ioEx = new IOException("原稿PDFの取得に失敗しました", l_ex);
					CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", l_ioEx.Message, l_ioEx.InnerException);
					throw l_ioEx;

				}
			}
			catch (Exception l_ex)
			{
				CDtDefines.LOGGER.LogErrorException(l_ex);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(l_method);	// End
			}
		}

		/// <summary>
		/// サムネイルを保存
		/// </summary>
		/// <param name="i_images">サムネイルイメージのデータ</param>
		[SecurityPermissionAttribute(SecurityAction.Demand, Unrestricted = true)]
		public void SetThumbnail(BitmapSource[] i_images)
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("SetThumbnail");

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(l_method, "Argument1 = {0}", (object[])i_images);	// Start

				// Disposeメソッドが呼び出し済みならObjectDisposedExceptionをスローする
				if (m_disposed)
				{
					ObjectDisposedException l_ex = new ObjectDisposedException(GetType().FullName);
					CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", l_ex.Message, l_ex.InnerException);
					throw l_ex;
				}

				ArgumentNullException l_argException = null;

				// Only null is rejected. An empty array is passed on to the thumbnail helper.
				if (i_images == null)
				{
					l_argException = new ArgumentNullException("i_images");
				}

				// 引数が不正な場合には、例外をスローする
				if (l_argException != null)
				{
					CDtDefines.LOGGER.LogError(l_argException.Message);
					throw l_argException;
				}

				// Save later calls the thumbnail helper's own Save with the container and
				// EditDocument.
				m_binderThumbnailFile.SetThumbnail(i_images);
			}
			catch (Exception l_ex)
			{
				CDtDefines.LOGGER.LogErrorException(l_ex);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(l_method);	// End
			}
		}

		/// <summary>
		/// Binderファイルに格納されているPDFを開く
		/// </summary>
		public void OpenDocument()
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("OpenDocument");

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(l_method);	// Start

				// Disposeメソッドが呼び出し済みならObjectDisposedExceptionをスローする
				if (m_disposed)
				{
					ObjectDisposedException l_ex = new ObjectDisposedException(GetType().FullName);
					CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", l_ex.Message, l_ex.InnerException);
					throw l_ex;
				}

				// Delegates to the manuscript helper after the disposed check. No container state
				// or history changes here.
				m_binderManuscriptFile.OpenDocument();
			}
			catch (Exception l_ex)
			{
				CDtDefines.LOGGER.LogErrorException(l_ex);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(l_method);	// End
			}
		}

		/// <summary>
		/// 原稿の差し替え
		/// </summary>
		/// <param name="i_documentFilePath">差し替えファイルの実パス</param>
		/// <param name="i_isExcludeOverMaxPageSizePages">印面サイズが使用可能な範囲を超えていたら除外するかどうか</param>
		/// <returns>差し替えの結果</returns>
		public ReadOnlyCollection<int> ReplaceDocument(string i_documentFilePath, bool i_isExcludeOverMaxPageSizePages)
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("ReplaceDocument");

			ReadOnlyCollection<int> l_value = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(l_method, "Argument1 = {0} : Argument2 = {1}", i_documentFilePath, i_isExcludeOverMaxPageSizePages);	// Start

				if (m_disposed)
				{
					ObjectDisposedException l_ex = new ObjectDisposedException(GetType().FullName);
					CDtDefines.LOGGER.LogError(l_ex.Message);
					throw l_ex;
				}

				// The second argument is fixed to true. Unlike InsertDocument, this method does
				// not increment the history.
				l_value = m_binderManuscriptFile.ReplaceDocument(i_documentFilePath, true, i_isExcludeOverMaxPageSizePages);
			}
			catch (Exception l_ex)
			{
				CDtDefines.LOGGER.LogErrorException(l_ex);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(l_method, "Return = {0}", l_value);		// End
			}

			return l_value;
		}

		/// <summary>
		/// 保存に向け競合整理を行う
		/// </summary>
		public void ResolveConflictForSave()
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("ResolveConflictForSave");

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(l_method);	// Start

				// Reads the CurrentDevice property, so the printer name may be reapplied or
				// cleared before the settings helper resolves conflicts.
				m_binderDocumentSettingsFile.ResolveConflictForSave(this.CurrentDevice);
			}
			catch (Exception l_ex)
			{
				CDtDefines.LOGGER.LogErrorException(l_ex);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(l_method);	// End
			}
		}

		/// <summary>
		/// 現在のBinderファイルの内容を文字列で表現する
		/// </summary>
		/// <returns>Binderファイルの内容</returns>
		public override string ToString()
		{
			string value = string.Empty;
			try
			{
				StringBuilder sb = new StringBuilder();
				sb.AppendFormat(CultureInfo.CurrentCulture, ", Base: {0}", base.ToString());

				// Reading CurrentDevice and IsExistDocument here has side effects: the device may
				// be created or renamed, and the editor lazily built. The result starts with a ",
				// " separator.
				sb.AppendFormat(CultureInfo.CurrentCulture, ", CurrentDevice: {0}", this.CurrentDevice);
				sb.AppendFormat(CultureInfo.CurrentCulture, ", OutputPrintDevmode: {0}", this.OutputPrintDevmode);
				sb.AppendFormat(CultureInfo.CurrentCulture, ", Document: {0}", this.Document);
				sb.AppendFormat(CultureInfo.CurrentCulture, ", IsExistDocument: {0}", this.IsExistDocument);
				sb.AppendFormat(CultureInfo.CurrentCulture, ", OpenMode: {0}", this.OpenMode);
				sb.AppendFormat(CultureInfo.CurrentCulture, ", PrintInfo: {0}", this.PrintInfo);
				sb.AppendFormat(CultureInfo.CurrentCulture, ", UpdateHistory: {0}", this.UpdateHistory);
				// 可変情報有効状態
				sb.AppendFormat(CultureInfo.CurrentCulture, ", IsAvailableVariable: {0}", this.IsAvailableVariable);
				value = sb.ToString();
			}
			catch (Exception)
			{
				// The empty value is assigned but the exception is rethrown, so a caller never
				// receives it.
				value = string.Empty;
				throw;
			}

			return value;
		}

		/// <summary>
		/// 古いフォーマットのファイルの差分情報の補完
		/// </summary>
		/// <param name="i_defaultSettings">デフォルトスタイル設定</param>
		public void Complement(CDtDefaultSettings i_defaultSettings)
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("Complement");

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(l_method);	// Start

				if (i_defaultSettings == null)
				{
					throw new ArgumentNullException("i_defaultSettings");
				}

				// Uses the print settings stored through Clone() at construction instead of a
				// caller-supplied object.
				Complement(this.m_defaultPrintSettings, i_defaultSettings);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(l_method);	// End
			}
		}

		/// <summary>
		/// 古いフォーマットのファイルの補完
		/// </summary>
		/// <param name="i_printSettings">出力条件設定クラス</param>
		/// <param name="i_defaultSettings">デフォルトスタイル設定</param>
		public void Complement(CDtPrintSettings i_printSettings, CDtDefaultSettings i_defaultSettings)
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("Complement");

			try
			{
				// After checking disposal and both arguments, picks one of two paths based on the
				// extension helper's IsCompatibleVersion. An incompatible file has its manuscript
				// complemented and its print info and settings recreated from i_printSettings. A
				// compatible file has each stored part complemented and is reconstructed.
				CDtDefines.LOGGER.LogFunctionStart(l_method, "Argument1 = {0} : Argument2 = {1}", i_printSettings);	// Start

				// Disposeメソッドが呼び出し済みならObjectDisposedExceptionをスローする
				if (m_disposed)
				{
					ObjectDisposedException l_ex = new ObjectDisposedException(GetType().FullName);
					CDtDefines.LOGGER.LogError(l_ex.Message);
					throw l_ex;
				}

				// 出力条件設定クラスのチェック処理
				if (i_printSettings == null)
				{
					ArgumentNullException l_ex = new ArgumentNullException("i_printSettings");
					CDtDefines.LOGGER.LogError(l_ex.Message);
					throw l_ex;
				}
				// デフォルトスタイル設定のチェック処理
				if (i_defaultSettings == null)
				{
					ArgumentNullException l_ex = new ArgumentNullException("i_defaultSettings");
					CDtDefines.LOGGER.LogError(l_ex.Message);
					throw l_ex;
				}

				// バージョンの互換性を判定する
				if (!m_binderExtensionInfoFile.IsCompatibleVersion())
				{
					// バージョンが不整合の場合の処理
					complementIncompatibleVersion(i_printSettings);
				}
				else
				{
					// バージョンが整合の場合の処理
					complementCompatibleVersion(i_printSettings, i_defaultSettings);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(l_method);	// End
			}
		}

		/// <summary>
		/// Binderファイルの再構成を行います
		/// </summary>
		public void Reconstruct()
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("Reconstruct");

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(l_method);	// Start
				// Rebuilds the settings helper's structure from the current Document.
				// loadBinderFile and complementCompatibleVersion call this after the settings part
				// is loaded or complemented.
				m_binderDocumentSettingsFile.Reconstruct(this.Document);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(l_method);	// End
			}
		}

		/// <summary>
		/// 文書を開くときに使用したファイルと保存先の違っているファイル名を設定する
		/// </summary>
		/// <param name="i_filePath">文書を開くときに使用したファイルと保存先の違っているファイル名</param>
		public void ChangeOpenFilePath(string i_filePath)
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("ChangeOpenFilePath");

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(l_method, "Argument1 = {0}", i_filePath);	// Start

				// Disposeメソッドが呼び出し済みならObjectDisposedExceptionをスローする
				if (m_disposed)
				{
					// The disposed check uses the method label as the object name. The object must
					// be open and the path non-empty. Only the container is then written to the
					// path, with no password and without rewriting the part files, and the mode
					// becomes ReadWrite.
					ObjectDisposedException l_ex = new ObjectDisposedException(l_method);
					CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", l_ex.Message, l_ex.InnerException);
					throw l_ex;
				}

				// ファイルが開かれていない場合は、InvalidOperationExceptionをスローする
				if (this.m_isClosed)
				{
					InvalidOperationException l_ex = new InvalidOperationException("オープンされていません");
					CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", l_ex.Message, l_ex.InnerException);
					throw l_ex;
				}

				if (string.IsNullOrEmpty(i_filePath))
				{
					ArgumentException l_ex = new ArgumentException("引数が不正です", "i_filePath");
					CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", l_ex.Message, l_ex.InnerException);
					throw l_ex;
				}

				// 保存先ファイルパスへの保存を行う
				try
				{
					m_binder.Save(i_filePath);
				}
				catch (CIwException l_ex)
				{
					CDtDefines.LOGGER.LogErrorException(l_ex);

					// Same translation as in Save: the method may throw a converted exception, and
					// otherwise the original is rethrown.
					checkBinderTKSaveExceptionType(i_filePath, l_ex);

					throw;
				}

				_openMode = DtOpenMode.ReadWrite;
			}
			catch (Exception l_ex)
			{
				CDtDefines.LOGGER.LogErrorException(l_ex);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(l_method);	// End
			}
		}

		/// <summary>
		/// プリンター関連の情報を補完する
		/// </summary>
		public void ComplementPrinterRelatedInformation()
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("ComplementPrinterRelatedInformation");

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(l_method);	// Start
				// Delegates to the print info helper. No container access or history change
				// happens here.
				m_binderPrintInfoFile.ComplementPrintInfo();
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(l_method);	// End
			}
		}
#endregion

#region Protected method
		/// <summary>
		/// リソースを解放
		/// </summary>
		/// <param name="disposing">破棄中か</param>
		protected virtual void Dispose(bool disposing)
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("Dispose");
			try
			{
				// m_disposed guards this method, so repeated calls do nothing. With disposing
				// false, only the flag is set.
				CDtDefines.LOGGER.LogLocalFunctionStart(l_method, "Argument1 = {0}", disposing);		// Start

				// Insure that Dispose has not already been called.
				if (!m_disposed)
				{
					//Only within the Dispose(Boolean disposing) method, 
					//the administrative resources held by the MemberClass can be released. 
					if (disposing)
					{
						// Closeでm_isClosedが変更されるため、各クラスの解放より前にファイルを閉じる
						if (!m_isClosed)
						{
							// Close runs first while every helper still exists, because it uses
							// the temporary folder and several helpers. Each helper is then
							// disposed and set to null. m_binder is disposed but keeps its
							// reference.
							this.Close();
						}

						if (m_binderVariableSettingsFile != null)
						{
							m_binderVariableSettingsFile.Dispose();
							m_binderVariableSettingsFile = null;
						}

						if (m_binderManuscriptFile != null)
						{
							m_binderManuscriptFile.Dispose();
							m_binderManuscriptFile = null;
						}

						if (null != m_binder)
						{
							m_binder.Dispose();
						}

						// 原稿設定クラスの解放
						if (m_binderDocumentSettingsFile != null)
						{
							m_binderDocumentSettingsFile.Dispose();
							m_binderDocumentSettingsFile = null;
						}

						// プリンター定義情報ファイルの解放
						if (m_binderDevModeFile != null)
						{
							m_binderDevModeFile.Dispose();
							m_binderDevModeFile = null;
						}

						// 原稿サイズファイルの解放
						if (m_binderMinPaperSizeFile != null)
						{
							m_binderMinPaperSizeFile.Dispose();
							m_binderMinPaperSizeFile = null;
						}

						// Binderファイル管理クラス(出力情報)の解放
						if (m_binderPrintInfoFile != null)
						{
							m_binderPrintInfoFile.Dispose();
							m_binderPrintInfoFile = null;
						}

						// Binderファイル管理クラス(Extension情報)の解放
						if (m_binderExtensionInfoFile != null)
						{
							m_binderExtensionInfoFile.Dispose();
							m_binderExtensionInfoFile = null;
						}

						// Binderファイル管理クラス(サムネイル)の解放
						if (m_binderThumbnailFile != null)
						{
							m_binderThumbnailFile.Dispose();
							m_binderThumbnailFile = null;
						}
					}

					//Disposeメソッドが呼び出された 
					m_disposed = true;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(l_method);		// End
			}
		}

#endregion

#region Private Method
		/// <summary>
		/// 各Binderファイル管理クラスのインスタンスを生成
		/// </summary>
		private void createInstance(Selnevel.elroVo.DocumentModel.Common.UpdateVariableDataDelegate i_updateVariableDataDelegate)
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("createInstance");
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(l_method, "Argument1 = {0}", i_updateVariableDataDelegate); // Start

				// 原稿情報クラスのインスタンスの生成
				this.m_binderManuscriptFile = new CDtBinderManuscriptFile(getDocumentName);

				// 原稿設定クラスのインスタンスの生成
				this.m_binderDocumentSettingsFile = new CDtBinderDocumentSettingsFile(this.m_defaultPrintSettings, this.updateVariableFieldIDList, this.getPrintInfo);

				// Binderファイル管理クラスのインスタンスの生成
				this.m_binder = new CDtBinder();

				// 更新状態
				this._updateHistory = new CDtHistory();

				// 出力プリンター情報クラスのインスタンスの生成
				this.m_binderPrintInfoFile = new CDtBinderPrintInfoFile(this.getDevmodeFilePath, this.getEditor);
				// Print info is created immediately so that PrintInfo is usable before Open or
				// Create, for example by EditDocument's lazy initialisation. Helpers receive
				// delegates rather than values, so each call sees the current EditDocument,
				// PrintInfo, Document and print mode.
				this.m_binderPrintInfoFile.CreatePrintInfo();	// 出力設定を作成する

				// プリンター定義情報クラスのインスタンスの生成
				this.m_binderDevModeFile = new CDtBinderDevModeFile(this.getPrintMode);

				// Extension情報ファイル管理クラスのインスタンス化
				this.m_binderExtensionInfoFile = new CDtBinderExtensionInfoFile();

				// サムネイルの管理ファイル管理クラスのインスタンス化
				this.m_binderThumbnailFile = new CDtBinderThumbnailFile();

				// Binderファイル管理クラス(原稿サイズ)のインスタンスの生成
				this.m_binderMinPaperSizeFile = new CDtBinderMinPaperSizeFile(this.getPrintInfo, "root/BinderEditor/PrintInfo/");

				// Binderファイル管理クラスのインスタンス化（可変情報）
				this.m_binderVariableSettingsFile = new CDtBinderVariableSettingsFile(this.getEditor, this.getDocument, i_updateVariableDataDelegate);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(l_method);		// End
			}
		}

		/// <summary>
		/// Binderファイルの読み込み処理
		/// </summary>
		private void loadBinderFile()
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("loadBinderFile");
			bool l_complete = false;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(l_method);	// Start

				CDtDefines.LOGGER.LogPerformanceStart("CDtBinderFile.loadBinderFile");

				// バージョン互換性のエラーを最初に判定する
				CDtUpperVersionException upperVersionException = null;
				// Version problems reported by the variable helper are held as exception objects
				// instead of being thrown at once. VerifyVersion receives them first. If it
				// returns, the rest of the file is loaded and the held exception is thrown
				// afterwards, so a caller who catches it has the parts loaded.
				CDtLowerVersionException lowerVersionException = null;
				// The minimum paper size, extension and variable parts load first, because the
				// version check needs the extension info and the variable helper's flags.
				m_binderMinPaperSizeFile.Load(m_binder, this.Document);
				m_binderExtensionInfoFile.Load(m_binder, this.Document);
				m_binderVariableSettingsFile.Load(m_binder, this.Document);	
				// Lower is checked before upper and the branches are exclusive, so at most one
				// exception is held.
				if (m_binderVariableSettingsFile.IsLowerVersion)
				{
					lowerVersionException = m_binderExtensionInfoFile.CreateLowerVersionException(DtVersionExceptionSource.Variable);
				}
				else if (m_binderVariableSettingsFile.IsUpperVersion)
				{
					upperVersionException = m_binderExtensionInfoFile.CreateUpperVersionException(DtVersionExceptionSource.Variable);
				}
				m_binderExtensionInfoFile.VerifyVersion(lowerVersionException, upperVersionException);

				// 出力プリンター情報ファイルをクラスにセット
				m_binderPrintInfoFile.Load(m_binder, this.Document);
				// 出力条件設定ファイルをEditDocumentにセットする
				m_binderDocumentSettingsFile.Load(m_binder, this.Document);
				// 特殊バージョンの判定
				m_binderExtensionInfoFile.VerifySpecialVersion(this.EditDocument);


				// Document,EditDocument復元
				Reconstruct();

				// プリンター定義情報ファイルをクラスにセット
				m_binderDevModeFile.Load(m_binder, this.Document);

				// 可変情報のバージョン不整合は読み込み後に通知する
				if (lowerVersionException != null)
				{
					// When either held exception is thrown, RemoveUnusableAttribute below is
					// skipped. The catch still sets l_complete, so the history is cleared and the
					// object counts as open.
					throw lowerVersionException;
				}
				if (upperVersionException != null)
				{
					throw upperVersionException;
				}

				// 使用できない属性を削除する
				m_binderDocumentSettingsFile.RemoveUnusableAttribute();

				l_complete = true;
			}
			catch (CDtUpperVersionException)
			{
				// フロントエンドで表示するため、再スロー
				l_complete = true;
				throw;
			}
			catch (CDtLowerVersionException)
			{
				// フロントエンドで表示するため、再スロー
				l_complete = true;
				throw;
			}
			catch (CIwException l_ex)
			{
				// Same mapping as Open: 6 becomes OutOfMemoryException, 5 becomes
				// CDtDiskNoSpaceException, and other codes are rethrown as is.
				CDtDefines.LOGGER.LogErrorException(l_ex);

				//Out Of Memoryの場合、特別な例外にして投げ直す
				if (l_ex._ReturnCode == 6)
				{
					OutOfMemoryException l_outOfMemoryEx = new OutOfMemoryException("BinderTKでメモリ不足が発生しました", l_ex);
					CDtDefines.LOGGER.LogError("{0}, InnerException", l_outOfMemoryEx.Message, l_outOfMemoryEx.InnerException);
					throw l_outOfMemoryEx;
				}
				//空き容量不足の場合、特別な例外にして投げ直す
				else if (l_ex._ReturnCode == 5)
				{
					CDtDiskNoSpaceException l_diskNoSpaceEx = new CDtDiskNoSpaceException("HDの容量不足です", l_ex, l_ex._ModuleId, l_ex._ReturnCode);
					CDtDefines.LOGGER.LogError("{0}, InnerException", l_diskNoSpaceEx.Message, l_diskNoSpaceEx.InnerException);
					throw l_diskNoSpaceEx;
				}

				throw;
			}
			catch (Exception l_ex)
			{
				CDtDefines.LOGGER.LogErrorException(l_ex);
				throw;
			}
			finally
			{
				// Only a completed load, including one ending in a version exception, clears the
				// history and marks the object open. A failed load leaves m_isClosed unchanged for
				// Open's rollback.
				if (l_complete)
				{
					// 更新状態を初期化する
					_updateHistory.Clear();

					//ファイルを開いた状態に変更
					this.m_isClosed = false;
				}

				CDtDefines.LOGGER.LogPerformanceEnd("CDtBinderFile.loadBinderFile");
				CDtDefines.LOGGER.LogLocalFunctionEnd(l_method);		// End
			}
		}

		/// <summary>
		/// バージョンが不整合の場合の補完処理
		/// </summary>
		/// <param name="i_printSettings">出力条件設定クラス</param>
		private void complementIncompatibleVersion(CDtPrintSettings i_printSettings)
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("complementIncompatibleVersion");
			try
			{
				// For an incompatible file, only the manuscript is complemented from the
				// container. Print info is recreated from scratch, i_printSettings is applied, and
				// a stamp manager is created just as Create does.
				CDtDefines.LOGGER.LogLocalFunctionStart(l_method, "Argument1 = {0}", i_printSettings);	// Start

				// 原稿PDFの補完
				m_binderManuscriptFile.Complement(m_binder, this.EditDocument);

				// プリンター情報ファイルの補完
				m_binderPrintInfoFile.CreatePrintInfo();	// 出力設定を作成する

				// 出力条件のセット
				this.EditDocument.SetDocumentPrintSettings(i_printSettings);

				// Stamp Manager 生成
				m_binderDocumentSettingsFile.SetStampManager();
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(l_method);		// End
			}
		}

		/// <summary>
		/// バージョンが整合の場合の補完処理
		/// </summary>
		/// <param name="i_printSettings">出力条件設定クラス</param>
		/// <param name="i_defaultSettings">デフォルトスタイル設定</param>
		private void complementCompatibleVersion(CDtPrintSettings i_printSettings, CDtDefaultSettings i_defaultSettings)
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("complementCompatibleVersion");

			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(l_method, "Argument1 = {0} : Argument2 = {1}", i_printSettings, i_defaultSettings);	// Start

				// プリンター情報ファイルの補完
				m_binderPrintInfoFile.Complement(m_binder, this.EditDocument);

				// 原稿設定ファイルの補完
				m_binderDocumentSettingsFile.Complement(m_binder, this.EditDocument);

				// Reconstruct runs after the print info and settings parts are complemented and
				// before the DEVMODE part. ComplementPrintSettings then reads CurrentDevice, which
				// may rename or clear the printer, and MajorVersion and MinorVersion, so
				// SavedExtensionInfo must be non-null on this path.
				Reconstruct();

				// プリンタ定義情報ファイルの補完
				// プロパティCurrentDeviceでプリンター情報ファイルを使用する前に補完しておく必要がある
				m_binderDevModeFile.Complement(m_binder, this.EditDocument);

				// プリンタドライバとスタイル情報の補完
				m_binderDocumentSettingsFile.ComplementPrintSettings(i_printSettings, i_defaultSettings, this.CurrentDevice, this.MajorVersion, this.MinorVersion);

			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(l_method);		// End
			}
		}

		/// <summary>
		/// Binderファイルを指定したモードで開く
		/// </summary>
		/// <param name="i_filePath">ファイルパス</param>
		/// <param name="i_password">パスワード</param>
		/// <param name="i_openMode">オープンモード</param>
		private void openBinder(string i_filePath, string i_password, DtOpenMode i_openMode)
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("openBinder");
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(l_method, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_filePath, string.Empty, i_openMode);	// Start

				// Binderファイルを開く
				// 存在しない場合、読み込み専用の場合は例外がスローされる
				BinderTKOpenMode l_initOpenMode = BinderTKOpenMode.None;
				// Any requested mode other than ReadOnlyFile, including None or AlreadyOpened,
				// first tries read-write.
				if (i_openMode == DtOpenMode.ReadOnlyFile)
				{
					l_initOpenMode = BinderTKOpenMode.ReadOnly;
				}
				else
				{
					l_initOpenMode = BinderTKOpenMode.ReadWrite;
				}

				// Remembers why a read-write attempt was downgraded, so a successful retry can
				// report that reason in _openMode.
				int l_beforeRetCode = 0;

				bool l_complate2 = false;

				// The loop runs at most twice. A first read-write attempt that fails with 18 or 2
				// switches to read-only and loops again. Any other failure, or any failure in
				// read-only mode, throws.
				while(!(l_complate2))
				{
					try
					{
						if (string.IsNullOrEmpty(i_password))
						{
							this.m_binder.Open(i_filePath, l_initOpenMode);
						}
						else
						{
							this.m_binder.OpenSecure(i_filePath, l_initOpenMode, i_password);
						}

						// 前回の戻り値が既に開かれている場合
						if (l_beforeRetCode == 18)
						{
							// If read-write fails with 18 and read-only succeeds, the mode is
							// AlreadyOpened. If it fails with 2 and then succeeds, the mode is
							// ReadOnlyFile. If the first attempt succeeds, the BinderTK mode is
							// cast to DtOpenMode.
							this._openMode = DtOpenMode.AlreadyOpened;
						}
						// 前回の戻り値が読み取り専用の場合
						else if (l_beforeRetCode == 2)
						{
							this._openMode = DtOpenMode.ReadOnlyFile;
						}
						else
						{
							this._openMode = (DtOpenMode)l_initOpenMode;
						}
						l_complate2 = true;
					}
					catch(CIwException l_ex)
					{
						// BinderTKの戻り値に合せてアプリケーション固有の例外にしてスローする
						System.Exception l_tmpEx = null;

						// Mapping: 6 to OutOfMemoryException, 1 or 20 to
						// InvalidOperationException, 7 to ArgumentException, 3 or 10 to
						// FileNotFoundException, 16 or 86 to SecurityException, 8 to
						// CDtBrokenFileException, 5 to CDtDiskNoSpaceException, and others to
						// IOException. Codes 18 and 2 retry once in read-only mode.
						switch(l_ex._ReturnCode)
						{
							case 6:
								l_tmpEx = new OutOfMemoryException("BinderTKでメモリ不足が発生しました" ,l_ex);
								break;
							case 18:
								if(l_initOpenMode == BinderTKOpenMode.ReadOnly)
								{
									l_tmpEx = new IOException("Binderのオープンに失敗しました",l_ex);
								}
								else
								{
									// 読み取り専用で開き直す
									l_initOpenMode = BinderTKOpenMode.ReadOnly;
									l_beforeRetCode = l_ex._ReturnCode;
								}
								break;
							case 1:
							case 20:
								l_tmpEx = new InvalidOperationException("不正な使用方法です" ,l_ex);
								break;
							case 7:
								l_tmpEx = new ArgumentException ("引数が不正です" ,l_ex);
								break;
							case 3:
							case 10:
								l_tmpEx = new FileNotFoundException("Binderが見つかりません" ,l_ex);
								break;
							case 16:
							case 86:
								l_tmpEx = new SecurityException ("Binderが暗号化されています。または、パスワードが間違っています" ,l_ex);
								break;
							case 2:
								if(l_initOpenMode == BinderTKOpenMode.ReadOnly)
								{
									l_tmpEx = new UnauthorizedAccessException ("Binderを開く権限がありません" ,l_ex);
								}
								else
								{
									// 読み取り専用で開き直す
									l_initOpenMode = BinderTKOpenMode.ReadOnly;
									l_beforeRetCode = l_ex._ReturnCode;
								}
								break;
							case 8:
							    // Unlike the other cases, this exception carries the module ID and
							    // return code rather than the original exception as inner
							    // exception.
							    l_tmpEx = new Selnevel.elroVo.DocumentModel.Common.Exceptions.CDtBrokenFileException("Binderが壊れています",l_ex._ModuleId, l_ex._ReturnCode);
								break;
							case 5:
								l_tmpEx = new CDtDiskNoSpaceException("HDの空き容量が足りません" ,l_ex,l_ex._ModuleId,l_ex._ReturnCode);
								break;
							default:
								l_tmpEx = new IOException("Binderのオープンに失敗しました" ,l_ex);
								break;
						}

						// l_tmpEx stays null only in the two downgrade cases, which continue to
						// another loop pass.
						if (l_tmpEx != null)
						{
							CDtDefines.LOGGER.LogErrorException(l_ex);

							// 例外情報
							CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", l_tmpEx.Message, l_tmpEx.InnerException);
							throw l_tmpEx;
						}
					}		
				}
			}
			catch(Exception l_ex)
			{
				CDtDefines.LOGGER.LogErrorException(l_ex);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(l_method);	// End
			}
		}

		/// <summary>
		/// テンポラリフォルダを作成する
		/// </summary>
		private void createTemporaryFolder()
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("createTemporaryFolder");
			try
			{
				// Asks CDtTemporaryFolderCreater for a folder under m_rootTemporaryFolder (the
				// local temp path for BinderLib plus \BNL). The returned path is registered with
				// all eight helpers and kept in m_instanceTemporaryFolder for
				// deleteTemporaryFolder.
				CDtDefines.LOGGER.LogLocalFunctionStart(l_method);	// Start

				// テンポラリフォルダの生成
				m_instanceTemporaryFolder = CDtTemporaryFolderCreater.Create(this.m_rootTemporaryFolder, "");

				// 原稿情報クラスに一時フォルダ名を登録
				m_binderManuscriptFile.MakeTemporaryFolderName(m_instanceTemporaryFolder);
				// 原稿設定クラスに一時フォルダ名を登録
				m_binderDocumentSettingsFile.MakeTemporaryFolderName(m_instanceTemporaryFolder);
				// プリンター情報クラスに一時フォルダ名を登録
				m_binderDevModeFile.MakeTemporaryFolderName(m_instanceTemporaryFolder);
				// 出力設定クラスに一時フォルダ名を登録
				m_binderPrintInfoFile.MakeTemporaryFolderName(m_instanceTemporaryFolder);
				// extension情報クラスに一時フォルダ名を登録
				m_binderExtensionInfoFile.MakeTemporaryFolderName(m_instanceTemporaryFolder);
				// サムネイルファイルクラスに一時フォルダ名を登録
				m_binderThumbnailFile.MakeTemporaryFolderName(m_instanceTemporaryFolder);
				// Binderファイル管理クラス(原稿サイズ)に一時フォルダ名を登録
				m_binderMinPaperSizeFile.MakeTemporaryFolderName(m_instanceTemporaryFolder);
				// Binderファイル管理クラス(可変情報)に一時フォルダ名を登録
				m_binderVariableSettingsFile.MakeTemporaryFolderName(m_instanceTemporaryFolder);

			}
			catch(Exception l_ex)
			{
				CDtDefines.LOGGER.LogErrorException(l_ex);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(l_method);	// End
			}
		}

		/// <summary>
		/// Binderインスタンス専用のテンポラリフォルダの削除を行います
		/// </summary>
		private void deleteTemporaryFolder()
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("deleteTemporaryFolder");
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(l_method);	// Start

				// テンポラリフォルダが生成されていない場合は処理を行わない
				if (!String.IsNullOrEmpty(m_instanceTemporaryFolder))
				{
					// テンポラリフォルダを削除する
					try
					{
						CDtTemporaryFolderCreater.DeleteFolder(m_instanceTemporaryFolder);

					}
					finally
					{
						// テンポラリフォルダ名をクリアする
						m_instanceTemporaryFolder = string.Empty;
						// The names are cleared in finally, so even after a failed deletion no
						// helper still points at the old folder. An empty
						// m_instanceTemporaryFolder turns the whole method into a no-op, so
						// repeated Close calls change nothing.
						m_binderManuscriptFile.ClearTemporaryFolderName();
						m_binderDocumentSettingsFile.ClearTemporaryFolderName();
						m_binderDevModeFile.ClearTemporaryFolderName();
						m_binderPrintInfoFile.ClearTemporaryFolderName();
						m_binderExtensionInfoFile.ClearTemporaryFolderName();
						m_binderThumbnailFile.ClearTemporaryFolderName();
						m_binderMinPaperSizeFile.ClearTemporaryFolderName();
						m_binderVariableSettingsFile.ClearTemporaryFolderName();
					}
				}
			}
			catch(OutOfMemoryException l_ex)
			{
				CDtDefines.LOGGER.LogErrorException(l_ex);
				throw;
			}
			catch(Exception l_ex)
			{
				CDtDefines.LOGGER.LogErrorException(l_ex);
				// フォルダ削除に失敗しても呼び出し元に例外が返されないようにここで例外処理を行う
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(l_method);	// End
			}
		}

		/// <summary>
		/// Binderファイルの任意の位置に指定のファイルを置く
		/// </summary>
		/// <param name="i_storedFilePath">Binderファイルに格納するファイルの保管ファイルパス</param>
		/// <param name="i_sourceFilePath">Binderファイルに格納するファイルの実パス</param>
		private void setFile(string i_storedFilePath, string i_sourceFilePath)
		{
			string l_method = "CDtBinderFile." + CIwLogger.GetMethodName("setFile");
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(l_method, "Argument1 = {0} : Argument2 = {1}", i_storedFilePath, i_sourceFilePath);	// Start

				// Binderファイルにすでに同じ名前のファイルが格納されていた場合は削除する
				if (m_binder.GetStoredFileInfo(i_storedFilePath) != null)
				{
					// An existing entry with the same stored name is deleted first, so SetFile
					// always writes into a free name.
					m_binder.DeleteStoredFile(i_storedFilePath);
				}

				// ファイルを格納する
				m_binder.SetFile(i_storedFilePath, i_sourceFilePath);
			}
			catch(CIwException l_ex)
			{
				// Only code 6 is translated. Because that exception is thrown from a catch clause,
				// the generic catch below does not log it.
				if (l_ex._ReturnCode == 6)
				{
					// BinderTKの戻り値に合せてアプリケーション固有の例外にしてスローする
					throw new OutOfMemoryException("BinderTKでメモリ不足が発生しました",l_ex);
				}
				throw;
			}
			catch(Exception l_ex)
			{
				CDtDefines.LOGGER.LogErrorException(l_ex);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(l_method);	// End
			}
		}

		/// <summary>
		/// Binderファイル保存時のエラーの判定用の共通処理
		/// </summary>
		/// <param name="i_filePath">保存先</param>
		/// <param name="i_exception">BinderTKからのExceptionクラス</param>
		private static void checkBinderTKSaveExceptionType(string i_filePath, CIwException i_exception)
		{
			// Translates only exceptions whose _ModuleId is "BTK". Code 6 becomes
			// OutOfMemoryException, 5 becomes CDtDiskNoSpaceException, and 2 or 4 go to
			// CDtFileUtilityBase.CheckFileAccessRights with the path and the original exception.
			// For other modules or codes this method returns and the caller rethrows the original.
			if (i_exception._ModuleId.Equals("BTK"))
			{
				if(i_exception._ReturnCode == 6) 
				{
					OutOfMemoryException l_outOfMemoryEx = new OutOfMemoryException("BinderTKでメモリ不足が発生しました",i_exception);
					CDtDefines.LOGGER.LogError("{0}, InnerException", l_outOfMemoryEx.Message, l_outOfMemoryEx.InnerException); 
					throw l_outOfMemoryEx;
				}
				if(i_exception._ReturnCode == 5) 
				{
					CDtDiskNoSpaceException l_diskNoSpaceEx = new CDtDiskNoSpaceException("HDの容量不足です",i_exception,i_exception._ModuleId,i_exception._ReturnCode);
					CDtDefines.LOGGER.LogError("{0}, InnerException", l_diskNoSpaceEx.Message, l_diskNoSpaceEx.InnerException);
					throw l_diskNoSpaceEx; 
				}
				else if (i_exception._ReturnCode == 2 || i_exception._ReturnCode == 4)
				{
					// リードオンリーの場合やディレクトリ名を指定した場合は
					// アクセス権を判定して例外を投げ直す
					CDtFileUtilityBase.CheckFileAccessRights(i_filePath, i_exception);
				}

				//	その他のエラーコードは何もしない。
			}
		}

		/// <summary>
		/// 原稿情報クラスに渡す原稿名を取得する
		/// </summary>
		/// <returns>原稿名</returns>
		private string getDocumentName()
		{
			// Delegate target for the manuscript helper. It is read at call time, so later
			// DocumentName changes are seen.
			return this.DocumentName;
		}

		/// <summary>
		/// 原稿設定クラスに渡す変数フィールドIDリストを更新するメソッド
		/// </summary>
		/// <param name="i_pageIndex">ページインデックス</param>
		private void updateVariableFieldIDList(int i_pageIndex)
		{
			// Lets the settings helper ask the variable helper to refresh field IDs for one page,
			// using the current EditDocument.
			m_binderVariableSettingsFile.UpdateVariableFieldIDList(this.EditDocument,i_pageIndex);
		}

		/// <summary>
		/// 原稿設定クラスに渡すプリンター情報
		/// </summary>
		/// <returns>プリンター情報</returns>
		private CDtPrintInfo getPrintInfo()
		{
			// Lets the settings and minimum paper size helpers read the current PrintInfo without
			// holding the print info helper.
			return this.PrintInfo;
		}

		/// <summary>
		/// プリンター情報クラスに渡す出力モード
		/// </summary>
		/// <returns>出力モード</returns>
		private DtPrintMode getPrintMode()
		{
			// Goes through the public GetPrintMode, so each delegate call is logged.
			return GetPrintMode();
		}

		/// <summary>
		/// プリンター情報クラスに渡すプリンター定義情報ファイルパス
		/// </summary>
		/// <returns>プリンター定義情報ファイルパス</returns>
		private string getDevmodeFilePath()
		{
			// Goes through DevmodeFilePath, so the print info helper receives a new string
			// instance each time.
			return this.DevmodeFilePath;
		}

		/// <summary>
		/// 編集用の原稿構造を取得する
		/// </summary>
		/// <returns>編集用の原稿構造</returns>
		private CDtDocumentStructureEditor getEditor()
		{
			// Returns EditDocument, which may lazily create and initialise the settings editor on
			// its first use.
			return this.EditDocument;
		}

		/// <summary>
		/// PDFモデルを管理するアクセサーを取得する
		/// </summary>
		/// <returns>PDFモデルを管理するアクセサー</returns>
		private CDtPDFModelAccessor getDocument()
		{
			// Lets the variable helper read the manuscript helper's current Document at call time.
			return this.Document;
		}
#endregion
	}

}
