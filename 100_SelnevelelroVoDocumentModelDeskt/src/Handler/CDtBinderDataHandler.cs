/*
 * Manages one binder library file object for the desktop document model: it opens an IWB file,
 * converts an IWD file or creates a new binder file into the _binderFile field, then saves, closes
 * and passes queries and original-document operations on to that object. OpenIwb turns upper and
 * lower version exceptions into warning flags on a CDtOpenResult and may run Complement.
 * ProgramData, disk-space and file-lock failures are rethrown as model exceptions after the
 * half-opened file is disposed. Save first renders three square thumbnails from one preview image
 * made through CDtPrepressCreator and CDtPreviewCreator. When the file has variable DB fields it
 * overlays an icon from a lazily loaded static resource dictionary, and then it writes the file.
 * Most methods log their start and end, the end inside a finally block, so it is logged even when
 * an exception escapes.
 */
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Binder;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Contents;
using Selnevel.elroVo.Binder.Conflict;
using Selnevel.elroVo.Binder.Convert;
using Selnevel.elroVo.Binder.Import;
using Selnevel.elroVo.Binder.Output;
using Selnevel.elroVo.Binder.Preview;
using Selnevel.elroVo.Binder.Prepress;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.PDFModel;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Handler
{
    /// <summary>
    /// Holds at most one CDtBinderFile at a time in _binderFile, and null is the state with nothing
    /// open. Close, Dispose and the failure paths of OpenIwb and CreateBinderFile each dispose the
    /// object before setting the field back to null, so a handler can be reused after a failed open
    /// or create.
    /// </summary>
    internal class CDtBinderDataHandler : IDisposable
    {
        //-----------------------------------------------------------------
        //  メンバ変数
        //-----------------------------------------------------------------
        #region "メンバ変数"
        /// <summary>
        /// ログ出力用のクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtBinderDataHandler";

        /// <summary>
        /// 警告表示を行うメジャーバージョン
        /// (iWP7 仕分情報有りより前)
        /// </summary>
        private const int MAJOR_VERSION_TO_DISPLAY_WARNING_FAULT = 5;

        /// <summary>
        /// 警告表示を行うマイナーバージョン
        /// (iWP7 仕分情報有りより前)
        /// </summary>
        private const int MINOR_VERSION_TO_DISPLAY_WARNING_FAULT = 3;

        /// <summary>
        /// サムネイルイメージの解像度
        /// </summary>
        private const int THUMBNAIL_IMAGE_RESOLUTION = 144;

        /// <summary>
        /// サムネイルサイズ小のサイズ
        /// </summary>
        private static readonly System.Windows.Size SMALL_THUMBNAIL_SIZE = new System.Windows.Size(48, 48);
        /// <summary>
        /// サムネイルサイズ中のサイズ
        /// </summary>
        private static readonly System.Windows.Size MEDIUM_THUMBNAIL_SIZE = new System.Windows.Size(96, 96);
        /// <summary>
        /// サムネイルサイズ大のサイズ
        /// </summary>
        private static readonly System.Windows.Size LARGE_THUMBNAIL_SIZE = new System.Windows.Size(256, 256);

        /// <summary>
        /// 作成すべきサムネイルイメージのサイズ一覧
        /// 配列番号の小さい方が小サイズ
        /// </summary>
        private static readonly System.Windows.Size[] THUMBNAIL_SIZE = new System.Windows.Size[3]
        {
            SMALL_THUMBNAIL_SIZE,
            MEDIUM_THUMBNAIL_SIZE,
            LARGE_THUMBNAIL_SIZE
        };

        /// <summary>
        /// 製本ライブラリのオブジェクト
        /// </summary>
        private CDtBinderFile _binderFile;

        /// <summary>
        /// 既に破棄済みかどうか
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// バリアブルデータ更新用のデリゲート
        /// </summary>
        private UpdateVariableDataDelegate m_updateVariableDataDelegate;

        /// <summary>
        /// Static, so it is shared by all handler instances and built once on the first read of
        /// ResourceDictinary. Only appendVariableImage reads from it, to fetch the
        /// IMG_STATUS_VARIABLE bitmap.
        /// </summary>
        private static ResourceDictionary s_resourceDictinary = null;

        /// <summary>
        /// Lock object for the null check and assignment in ResourceDictinary, so concurrent first
        /// reads build only one dictionary.
        /// </summary>
        private static object s_lockResourceDictinaryObject = new object();

        #endregion

        //-----------------------------------------------------------------
        //  プロパティ
        //-----------------------------------------------------------------
        #region "プロパティ"
        /// <summary>
        /// 製本ライブラリのオブジェクトを取得する
        /// </summary>
        internal CDtBinderFile BinderFile
        {
            // Null before OpenIwb, ConvertIwd or CreateBinderFile has supplied a binder file, and
            // null again after Close or Dispose, so callers must check it before use.
            get { return _binderFile; }
        }

        private static ResourceDictionary ResourceDictinary
        {
            get
            {
                lock (s_lockResourceDictinaryObject)
                {
                    // The check sits inside the lock so two threads arriving together cannot both
                    // build a dictionary and overwrite each other's result.
                    if (s_resourceDictinary == null)
                    {
                        s_resourceDictinary = getResourceDictinary();
                    }
                }
                // Read outside the lock. This is sound because the getter is the only place that
                // assigns the field and it never sets it back to null once built.
                return s_resourceDictinary;
            }
        }

        #endregion

        //-----------------------------------------------------------------
        //  公開メソッド
        //-----------------------------------------------------------------
        #region "公開メソッド"

        #region "コンストラクタ"

        internal CDtBinderDataHandler(UpdateVariableDataDelegate i_updateVariableDataDelegate)
        {
            // Only stores the delegate; no binder file exists yet. The delegate is later handed to
            // every CDtBinderFile this handler constructs and to
            // CDtBinderConvertHandler.ConvertIwd, so variable-data updates reach the caller
            // whichever way the file was obtained.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtBinderDataHandler", "Argument1 = {0}", i_updateVariableDataDelegate);

                m_disposed = false;
                _binderFile = null;
                // Kept for the handler's lifetime and never replaced, so every binder file built
                // by this instance reports to the same delegate.
                m_updateVariableDataDelegate = i_updateVariableDataDelegate;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtBinderDataHandler");
            }
        }

        #endregion

        #region Public Object Methods

        public override string ToString()
        {
            // The base class is object, whose ToString gives the full type name, so the result
            // reads "Base: " followed by the namespace-qualified CDtBinderDataHandler name.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        #endregion

        #region

        /// <summary>
        /// リソースを解放する
        /// </summary>
        public void Dispose()
        {
            // Runs the disposing path, which closes any open binder file, and then suppresses
            // finalization. A second call finds m_disposed already set and releases nothing more.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Dispose");

                // オブジェクトが破棄された際にアンマネージリソースを開放させるため
                // Disposeで実装を行いGCが呼ばれる前にメソッドが実行されるようにしている
                Dispose(true);
                // Called only after Dispose(true) has returned, so the runtime is told to skip
                // finalization only once the binder file has really been released.
                GC.SuppressFinalize(this);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Dispose");
            }
        }

        /// <summary>
        /// PDFModelを取得
        /// </summary>
        /// <returns>PDFModelDataオブジェクト</returns>
        public CDtPDFModel GetPdfModel()
        {
            // Stays null when no binder file is open or it has no document. Otherwise the model is
            // returned while the document keeps its own reference, unlike
            // ReferencedReplacementOfPDFModel.
            CDtPDFModel result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetPdfModel");

                if (_binderFile != null && _binderFile.Document != null)
                {
                    result = _binderFile.Document.GetPDFModelData().PdfModel;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetPdfModel", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// PDFModelの参照置き換えが発生しているか確認し、PDFModelを取得
        /// </summary>
        /// <returns>PDFModelDataオブジェクト</returns>
        public CDtPDFModel ReferencedReplacementOfPDFModel()
        {
            // Same null rules as GetPdfModel, but once the model has been read the binder
            // library's document is told to drop its reference to it.
            CDtPDFModel result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ReferencedReplacementOfPDFModel");

                if (_binderFile != null && _binderFile.Document != null)
                {
                    // The model is fetched before CuttingPdfModelReference is called, so the
                    // caller still receives it after the binder library's reference is cut.
                    result = _binderFile.Document.GetPDFModelData().PdfModel;

                    // 製本ライブラリが保持するPdfモデルへの参照を切る
                    _binderFile.Document.CuttingPdfModelReference();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ReferencedReplacementOfPDFModel", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// IWBファイルを開く
        /// </summary>
        /// <param name="i_openBinderFilePath">オープンするIWBファイルパス</param>
        /// <returns>オープン結果(警告などの情報)</returns>
        internal CDtOpenResult OpenIwb(string i_openBinderFilePath, bool i_isReadOnlyOpen, string i_modelId, IDtPrintSettings i_defaultPrintSettings, CDtDefaultSettings i_defaultSettings)
        {
            // Returns a CDtOpenResult only when the open succeeds, possibly with warnings. On any
            // exception the caller gets the exception instead and the handler is left holding no
            // binder file.
            CDtOpenResult result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".OpenIwb", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_openBinderFilePath, i_isReadOnlyOpen, i_modelId, "IDtPrintSettings", "CDtDefaultSettings");

                // Checked before anything is built, so an empty path throws ArgumentException
                // without creating a CDtBinderFile.
                if (string.IsNullOrEmpty(i_openBinderFilePath))
                {
                    throw new ArgumentException("i_openBinderFilePathが不正です", "i_openBinderFilePath");
                }

                // PrintSettingsをCDtPrintSettingsへ変換
                CDtPrintSettings defaultPrintSettings = i_defaultPrintSettings as CDtPrintSettings;

                // オープンにおける警告フラグなどを保持するクラスのインスタンス化
                result = new CDtOpenResult();
                // Starts false. Only the two version-exception handlers below set it to true, so
                // false on return means the file opened with no version warning.
                result.HasWarning = false;

                // BinderFileインスタンス化
                _binderFile = new CDtBinderFile(i_modelId, defaultPrintSettings, m_updateVariableDataDelegate);

                // The parameterless Initialize is required before Open. CreateBinderFile uses the
                // same call when it builds an empty binder file.
                _binderFile.Initialize();

                // OpenModeの指定を反映させる
                DtOpenMode requestOpenMode = (i_isReadOnlyOpen ? DtOpenMode.ReadOnlyFile : DtOpenMode.ReadWrite);

                // Placeholder. Every path that reaches the AlreadyOpened check assigns it, either
                // from Open's return value or from _binderFile.OpenMode in the version handlers.
                // The ProgramData and disk-space handlers throw before the check.
                DtOpenMode openMode = 0;
                try
                {
                    // Open returns the mode actually obtained, which is compared below against
                    // AlreadyOpened, and this can differ from the requested ReadOnlyFile or
                    // ReadWrite.
                    openMode = _binderFile.Open(true, i_openBinderFilePath, null, requestOpenMode);
                }
                catch (CDtUpperVersionException e)
                {
                    // 上位バージョン警告
                    result.HasWarning = true;
                    result.IsUpperVersion = true;
                    // string.Copy gives the result its own string instance of the module id taken
                    // from the exception.
                    result.ExceptionModuleId = string.Copy(e._ModuleId);
                    result.ExceptionReturnCode = e._ReturnCode;

                    // 例外発生時はOpenModeを取得
                    openMode = _binderFile.OpenMode;                   // OpenMode

                    // 製本ライブラリにまつわる例外時は補完処理を行う
                    if (e.ExceptionSource.HasFlag(DtVersionExceptionSource.Binder))
                    {
                        // Complement runs with the default print settings and default settings
                        // only when the version exception's source flags include Binder.
                        // Upper-version exceptions from other sources leave the file as Open
                        // produced it.
                        result.IsComplementBinderFile = true;
                        _binderFile.Complement(defaultPrintSettings, i_defaultSettings);
                    }
                }
                catch (CDtLowerVersionException e)
                {
                    // 下位バージョン警告
                    result.HasWarning = true;
                    result.ExceptionModuleId = string.Copy(e._ModuleId);
                    result.ExceptionReturnCode = e._ReturnCode;
                    // A lower version counts as IsLowerVersion when it is below 5.3. For example,
                    // version 4.9 qualifies on the major part, 5.2 qualifies because 5 equals 5
                    // and 2 < 3, while 5.3 and 6.0 only set HasWarning.
                    if ((_binderFile.MajorVersion < MAJOR_VERSION_TO_DISPLAY_WARNING_FAULT) || (_binderFile.MajorVersion == MAJOR_VERSION_TO_DISPLAY_WARNING_FAULT && _binderFile.MinorVersion < MINOR_VERSION_TO_DISPLAY_WARNING_FAULT))
                    {
                        // メジャーバージョンが以下のバージョンの場合は下位バージョン（全壊）となる
                        // iWP5.3未満（メジャー5マイナー3より小さい場合）
                        result.IsLowerVersion = true;
                    }
                    // isIncludingPieceInfoVersion uses the same below-5.3 threshold, so this flag
                    // is true for exactly the versions that set IsLowerVersion above.
                    result.IsIncludingPieceInfoVersion = isIncludingPieceInfoVersion(_binderFile.MajorVersion, _binderFile.MinorVersion);
                    openMode = _binderFile.OpenMode;                  // OpenMode

                    // 製本ライブラリにまつわる下位バージョンの例外発生時は補完処理を行う
                    if (e.ExceptionSource.HasFlag(DtVersionExceptionSource.Binder))
                    {
                        // If Complement throws, the outer catch disposes the binder file and the
                        // exception reaches the caller without the warning result.
                        _binderFile.Complement(defaultPrintSettings, i_defaultSettings);
                        result.IsComplementBinderFile = true;
                    }
                }
                catch (CDtProgramDataException e)
                {
                    // ProgramData破損
                    throw new CDtInvalidProgramDataException("ProgramDataが不正なためOpenに失敗.", e, "MBL", 2);
                }
                catch (CDtDiskNoSpaceException e)
                {
                    // ディスク不足
                    throw new CDtLackDiskCapacityException("ディスク容量不足のためOpenに失敗.", e, "MBL", 3);
                }

                // ファイルの状態確認
                if (openMode == DtOpenMode.AlreadyOpened)
                {
                    // ファイルがロックされている場合
                    throw new CDtFileLockedException("ファイルが使用中のためOpenに失敗.", "MBL", 1);
                }
            }
            catch (Exception)
            {
                // Reached by the wrapped ProgramData (code 2), disk-space (code 3) and file-locked
                // (code 1) exceptions, all with module "MBL", and by any other failure. The binder
                // file is disposed so that no half-opened or locked file stays held by the
                // handler.
                if (_binderFile != null)
                {
                    _binderFile.Dispose();
                    _binderFile = null;
                }

                // A bare throw keeps the original exception and its stack trace for the caller.
                throw;                          // 呼び出し元に投げる
            }
            finally
            {
                // Logged even on failure, when result may be a partly filled object that the
                // caller never receives.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".OpenIwb", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// IWDファイルをconvertして製本ライブラリ化する
        /// </summary>
        /// <param name="i_modelId">機種アイデンティティ（機種ごとに異なる値）</param>
        /// <param name="i_defaultPrintSettings">デフォルトの印刷設定</param>
        /// <param name="i_openFilePath">convertするIWDファイルパス</param>
        /// <param name="i_openIwdEventHandler">iWD系オープンイベント</param>
        /// <returns>iWD convert結果</returns>
        public CDtIwdConvertResult ConvertIwd(string i_modelId, CDtPrintSettings i_defaultPrintSettings, string i_openFilePath,
            EventHandler<CDtOpenIwdEventArgs> i_openIwdEventHandler)
        {
            // Allowed only when no binder file exists; the conversion itself and the building of
            // the binder file are done by CDtBinderConvertHandler.ConvertIwd.
            CDtIwdConvertResult result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ConvertIwd", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_modelId, i_defaultPrintSettings, i_openFilePath, i_openIwdEventHandler);

                if (string.IsNullOrEmpty(i_openFilePath))
                {
                    throw new ArgumentException("IWDファイルのパス指定が不正です", "i_openFilePath");
                }

                // Prevents a conversion from replacing a binder file that is still open. Callers
                // must Close first.
                if (_binderFile != null)
                {
                    throw new InvalidOperationException("BinderFileが作成済みの状態で呼び出されました。");
                }

                // _binderFile is passed by ref so the convert handler can assign the field
                // directly. This method does no cleanup of its own if the conversion throws.
                result = CDtBinderConvertHandler.ConvertIwd(ref _binderFile, i_modelId, i_defaultPrintSettings, i_openFilePath, i_openIwdEventHandler, m_updateVariableDataDelegate);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ConvertIwd", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 製本ライブラリを作成する
        /// </summary>
        /// <param name="i_isAvailableVariable">バリアブルを使用可能か</param>
        /// <param name="i_documentName">ドキュメント名</param>
        /// <param name="i_pdfModel">PDFModelデータ</param>
        /// <param name="i_documentDataAccessObject">ドキュメントデータアクセスオブジェクト</param>
        /// <param name="i_modelId">機種アイデンティティ（機種ごとに異なる値）</param>
        /// <param name="i_defaultPrintSettings">BinderLibラリに設定するDefaultのPrintSettingオブジェクト</param>
        /// <param name="i_chapterName">章名</param>
        internal void CreateBinderFile(bool i_isAvailableVariable, string i_documentName,
            CDtPDFModel i_pdfModel, IDtDocumentDataAccessObject i_documentDataAccessObject,
            string i_modelId , IDtPrintSettings i_defaultPrintSettings, string i_chapterName)
        {
            // Records whether Initialize has finished, so the catch block calls Close only after
            // that point.
            bool isInitialize = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CreateBinderFile", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}",
                    i_isAvailableVariable, i_documentName, "CDtPDFModel", "CDtDocumentCompositionEditor", i_modelId, "IDtPrintSettings", i_chapterName);

                // eMaintenance:ERR_3.30.2_check_args より引数チェックを追加 iWP-5 No.4499-No.4501
                if (i_pdfModel == null && i_documentDataAccessObject != null)
                {
                    // The PDF model and the data access object must be given together or both left
                    // null. Passing only one throws ArgumentNullException naming the missing
                    // argument.
                    throw new ArgumentNullException("i_pdfModel");
                }
                if (i_pdfModel != null && i_documentDataAccessObject == null)
                {
                    throw new ArgumentNullException("i_documentDataAccessObject");
                }
                // Like ConvertIwd, it refuses to replace an existing binder file. The current file
                // is left untouched when this throws.
                if (_binderFile != null)
                {
                    throw new InvalidOperationException("BinderFileが作成済みの状態で呼び出されました。");
                }

                // PrintSettingsをCDtPrintSettingsへ変換
                CDtPrintSettings defaultPrintSettings = i_defaultPrintSettings as CDtPrintSettings;
                bool isCreateSinglePage = false;

                // BinderFileインスタンス化
                _binderFile = new CDtBinderFile(i_modelId, defaultPrintSettings, m_updateVariableDataDelegate);

                // With both objects the binder file is built from the existing PDF model and
                // chapter name, and isCreateSinglePage stays false. With neither it gets the empty
                // Initialize and isCreateSinglePage becomes true, and Create receives this as its
                // last argument.
                if (i_pdfModel != null && i_documentDataAccessObject != null)
                {
                    _binderFile.Initialize(i_pdfModel, i_documentDataAccessObject, defaultPrintSettings, i_chapterName);
                    isCreateSinglePage = false;
                }
                else
                {
                    _binderFile.Initialize();
                    isCreateSinglePage = true;
                }

                // Set only after Initialize returned, so a failure inside Create triggers Close
                // below.
                isInitialize = true;

                // ライブラリファイルを作成(ヘッダ情報のみ設定)
                _binderFile.Create(i_isAvailableVariable, defaultPrintSettings, i_documentName, isCreateSinglePage);
            }
            catch (Exception e)
            {
                // Errors are logged first. When Initialize had finished, Close disposes the binder
                // file, and the exception is then rethrown unchanged.
                CDtDefines.LOGGER.LogErrorException(e);

                if (isInitialize)
                {
                    Close();
                }
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CreateBinderFile");
            }
        }

        /// <summary>
        /// IWBファイルを閉じる
        /// </summary>
        public void Close()
        {
            // Does nothing when no binder file is held, so repeated calls are harmless.
            // Dispose(bool) and the failure path of CreateBinderFile both rely on it.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Close");

                if (_binderFile != null)
                {
                    // The object is disposed before the field is cleared, so later calls see null
                    // and cannot reach a disposed binder file.
                    _binderFile.Dispose();
                    _binderFile = null;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Close");
            }
        }

        /// <summary>
        /// オープンに成功しているIWBファイルを指定したパスに書き込む
        /// </summary>
        /// <param name="i_saveFilePath">セーブするIWBファイルパス</param>
        /// <param name="i_saveSettings">ファイル保存時の自動パスワード設定</param>
        /// <param name="i_isExcuteSigning">署名を実行するかどうか</param>
        /// <param name="i_binderLibrarySettings">サムネイル部分の作成で使用するもの</param>
        internal void Save(string i_saveFilePath, CDtSaveSettings i_saveSettings, bool i_isExcuteSigning, CDtBinderLibrarySettings i_binderLibrarySettings)
        {
            // Requires a non-empty path and then a held binder file, checked in that order.
            // Thumbnails are set on the binder file first and the password settings built next, so
            // the file written by _binderFile.Save already carries the new thumbnails.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Save", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_saveFilePath, i_saveSettings, i_isExcuteSigning, i_binderLibrarySettings);

                if (string.IsNullOrEmpty(i_saveFilePath))
                {
                    throw new ArgumentException("nullまたは空文字が指定された.", "i_saveFilePath");
                }
                else if (_binderFile == null)
                {
                    throw new InvalidOperationException("BinderFileが未作成または未オープン.");
                }

                // Runs before the save on every call, so each save re-renders all three thumbnails
                // from the current first preview image.
                setThumbnailToBinderFile(i_binderLibrarySettings);

                // 保存パスワード情報を作成
                CDtBinderPasswordSettings passwordSettings = getBinderPasswordSettings(i_saveSettings);

                // セーブ
                _binderFile.Save(i_saveFilePath, passwordSettings, i_isExcuteSigning);
            }
            catch (CDtDiskNoSpaceException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                // The disk-space case becomes CDtLackDiskCapacityException with module "MBL" and
                // code 3. Because it is thrown from a catch clause, the catch (Exception) below
                // does not see it.
                throw new CDtLackDiskCapacityException("ディスク容量不足のためSaveに失敗.", e, "MBL", 3);
            }
            catch (Exception e)
            {
                // Every other failure, including the argument and state checks above, is logged
                // and rethrown unchanged.
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Save");
            }
        }

        /// <summary>
        /// 履歴管理情報にHistoryを追加する
        /// </summary>
        internal void IncrementHistory()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".IncrementHistory");

                // With no binder file held this does nothing, and no exception is raised.
                if (_binderFile != null)
                {
                    _binderFile.UpdateHistory.Increment();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".IncrementHistory");
            }
        }

        /// <summary>
        /// 新規ドキュメントかどうかを取得する
        /// </summary>
        /// <returns>新規ドキュメントならtrue、新規ドキュメントでなければfalseを返す。</returns>
        internal bool IsNewDocument()
        {
            // Defaults to true, so with no binder file held the handler reports a new document.
            bool retVal = true;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".IsNewDocument");

                if (_binderFile != null)
                {
                    retVal = _binderFile.IsNewDocument;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".IsNewDocument", "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// 名前付けして保存を行う時に使われる（対象のファイルパスを変更する）
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        public void ChangeOpenFilePath(string i_filePath)
        {
            // Same preconditions, order of checks and disk-space translation as Save, including
            // the message that mentions Save.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ChangeOpenFilePath", "Argument1 = {0}", i_filePath);

                if (string.IsNullOrEmpty(i_filePath))
                {
                    throw new ArgumentException("nullまたは空文字が指定された.", "i_filePath");
                }
                else if (_binderFile == null)
                {
                    throw new InvalidOperationException("BinderFileが未オープン.");
                }

                // Delegates to the binder file. A disk-space exception from this call is turned
                // into CDtLackDiskCapacityException just as in Save.
                _binderFile.ChangeOpenFilePath(i_filePath);
            }
            catch (CDtDiskNoSpaceException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw new CDtLackDiskCapacityException("ディスク容量不足のためSaveに失敗.", e, "MBL", 3);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ChangeOpenFilePath");
            }
        }

        /// <summary>
        /// 解析用オリジナルドキュメントのリストを取得する
        /// </summary>
        /// <returns>読み取り専用のオリジナルデータリスト</returns>
        internal ReadOnlyCollection<String> GetOriginalDocumentList()
        {
            ReadOnlyCollection<String> result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetOriginalDocumentList");

                // Requires a held binder file; with none, the call on the null field throws
                // NullReferenceException.
                result = _binderFile.GetOriginalFileList();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetOriginalDocumentList", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// オリジナルドキュメントをエクスポートする
        /// </summary>
        /// <param name="i_exportPath">エクスポートするファイルパス</param>
        /// <param name="i_originalDocument">オリジナルドキュメント</param>
        internal void ExportOriginalDocument(String i_exportPath, String i_originalDocument)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ExportOriginalDocument", "Argument1 = {0} : Argument2 = {1}", i_exportPath, i_originalDocument);

                if (string.IsNullOrEmpty(i_exportPath))
                {
                    throw new ArgumentException("i_exportPath is null or empty", i_exportPath);
                }
                if (string.IsNullOrEmpty(i_originalDocument))
                {
                    throw new ArgumentException("i_originalDocument is null or empty", i_originalDocument);
                }

                // Only the disk-space case is translated, to CDtLackDiskCapacityException code 3.
                // Other exceptions pass through without being logged here, unlike in Save.
                _binderFile.ExportOriginalFile(i_exportPath, i_originalDocument);
            }
            catch (CDtDiskNoSpaceException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw new CDtLackDiskCapacityException("ディスク容量不足のためエクスポートに失敗.", e, "MBL", 3);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ExportOriginalDocument");
            }
        }

        /// <summary>
        /// オリジナルドキュメントを削除する
        /// </summary>
        /// <param name="i_originalDocument">オリジナルドキュメント</param>
        internal void RemoveOriginalDocument(String i_originalDocument)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".RemoveOriginalDocument", "Argument1 = {0}", i_originalDocument);

                if (string.IsNullOrEmpty(i_originalDocument))
                {
                    throw new ArgumentException("i_originalDocument is null or empty", i_originalDocument);
                }

                // Requires a held binder file. Exceptions from the removal pass through
                // untranslated.
                _binderFile.RemoveOriginalFile(i_originalDocument);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".RemoveOriginalDocument");
            }
        }

        /// <summary>
        /// オリジナルドキュメントを設定する
        /// </summary>
        /// <param name="i_originalDocumentPath">インポートされたPDFデータのパス</param>
        internal void SetOriginalDocument(String i_originalDocumentPath)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".SetOriginalDocument", "Argument1 = {0}", i_originalDocumentPath);

                if (string.IsNullOrEmpty(i_originalDocumentPath))
                {
                    throw new ArgumentException("i_originalDocument is null or empty", i_originalDocumentPath);
                }

                // Hands the path to the binder file's ImportOriginalFile. A held binder file is
                // required.
                _binderFile.ImportOriginalFile(i_originalDocumentPath);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".SetOriginalDocument");
            }
        }

        internal string GetDriverName()
        {
            // No logging and no null check; with no binder file held this throws
            // NullReferenceException.
            return _binderFile.GetDriverName();
        }

        /// <summary>
        /// Static and independent of any handler instance or binder file. It clears paper size
        /// information held by CDtPaperUtility, so the effect is not limited to one document.
        /// </summary>
        internal static void ClearPaperSizeInformation()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ClearPaperSizeInformation");

                // 用紙情報を開放する
                CDtPaperUtility.ClearPaperSizeInformation();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ClearPaperSizeInformation");
            }
        }

        internal void ComplementPrinterRelatedInformation()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ComplementPrinterRelatedInformation");

                // Requires a held binder file. It delegates directly, with only start and end
                // logging added.
                _binderFile.ComplementPrinterRelatedInformation();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ComplementPrinterRelatedInformation");
            }
        }

        /// <summary>
        /// ドライバータイプを取得する
        /// </summary>
        /// <returns>ドライバータイプ</returns>
        public DtDeviceDriverType GetDriverType()
        {
            // Like GetDriverName, it has no logging and no null check, and needs a held binder
            // file.
            return _binderFile.GetDriverType();
        }

        #endregion

        #endregion

        //-----------------------------------------------------------------
        //  保護メソッド
        //-----------------------------------------------------------------
        #region "保護メソッド"

        /// <summary>
        /// IWBファイルを閉じる
        /// </summary>
        protected virtual void Dispose(bool i_disposing)
        {
            // m_disposed makes the release run at most once. The binder file is closed only when
            // i_disposing is true, while the flag is set either way.
            if (!m_disposed)
            {
                if (i_disposing)
                {
                    // Binderファイルを開放
                    if (_binderFile != null)
                    {
                        Close();
                    }
                }

                // Set after the release so a second Dispose call skips the whole block.
                m_disposed = true;
            }
        }

        #endregion

        //-----------------------------------------------------------------
        //  非公開メソッド
        //-----------------------------------------------------------------
        #region "非公開メソッド"

        /// <summary>
        /// Bitmapを保持するリソースディクショナリーを取得する
        /// </summary>
        /// <returns>リソースディクショナリー </returns>
        private static ResourceDictionary getResourceDictinary()
        {
            // The pack URI loads the XAML from the elroVo.DocumentModel.BinderLibraryHandler
            // assembly, so the IMG_STATUS_VARIABLE lookup depends on that assembly name and path.
            return new ResourceDictionary()
            {
                Source = new Uri("pack://application:,,,/elroVo.DocumentModel.BinderLibraryHandler;component/Resources/BitmapResources.xaml", UriKind.Absolute)
            };
        }

        /// <summary>
        /// 仕分情報を含むバージョンかを判断する
        /// </summary>
        /// <param name="i_majorVersion">メジャーバージョン</param>
        /// <param name="i_minorVersion">マイナーバージョン</param>
        /// <returns></returns>
        private static bool isIncludingPieceInfoVersion(uint i_majorVersion, uint i_minorVersion)
        {
            // Returns true only for versions below 5.3. For example, (4, 9) and (5, 2) give true,
            // while (5, 3) and (6, 0) give false.
            bool result = false;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".isIncludingPieceInfoVersion",
                                                   "Argument1 = {0} : Argument2 = {1}", i_majorVersion, i_minorVersion);

                if ((i_majorVersion < MAJOR_VERSION_TO_DISPLAY_WARNING_FAULT)
                    || (i_majorVersion == MAJOR_VERSION_TO_DISPLAY_WARNING_FAULT && i_minorVersion < MINOR_VERSION_TO_DISPLAY_WARNING_FAULT))
                {
                    result = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".isIncludingPieceInfoVersion",
                                                    "Result1 = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// サムネイルイメージ関連の設定
        /// </summary>
        /// <param name="i_binderLibrarySettings">バインダーライブラリの設定情報</param>
        private void setThumbnailToBinderFile(CDtBinderLibrarySettings i_binderLibrarySettings)
        {
            // Builds one bitmap per THUMBNAIL_SIZE entry (48, 96 and 256 square) from the single
            // image of createThumbnailImage. SetThumbnail is then called with a three-element
            // array whose entries stay null when no source image was produced.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".setThumbnailToBinderFile", "Argument1 = {0}", i_binderLibrarySettings);

                // Sized from THUMBNAIL_SIZE, so adding a size there adds a slot here without
                // further changes.
                RenderTargetBitmap[] thumbnailImages = new RenderTargetBitmap[THUMBNAIL_SIZE.Length];
                ImageSource thumbnailImageSource = createThumbnailImage(i_binderLibrarySettings);

                if (thumbnailImageSource != null)
                {
                    //  バリアブルDBフィールドの有無取得
                    bool isContainsVariablePrefix = _binderFile.HasVariableDBFeild();

                    // サイズごとに白背景の中央へ画像を配置して描画
                    for (int index = 0; index < THUMBNAIL_SIZE.Length; index = checked(index + 1))
                    {
                        // Rendered at 96 dpi, so the pixel size equals the size in
                        // device-independent units, for example 48 by 48 pixels for the small
                        // thumbnail.
                        thumbnailImages[index] = new RenderTargetBitmap((int)THUMBNAIL_SIZE[index].Width, (int)THUMBNAIL_SIZE[index].Height, 96, 96, PixelFormats.Pbgra32);

                        DrawingVisual drawingVisual = new DrawingVisual();
                        DrawingContext dc1 = drawingVisual.RenderOpen();
                        Rect thumbnailRect = new Rect(0, 0, THUMBNAIL_SIZE[index].Width, THUMBNAIL_SIZE[index].Height);
                        // Fills the whole square with white so that areas the scaled image does
                        // not cover stay white instead of transparent.
                        dc1.DrawRectangle(Brushes.White, null, thumbnailRect);
                        dc1.Close();

                        DrawingVisual drawingVisual1 = new DrawingVisual();
                        DrawingContext dc = drawingVisual1.RenderOpen();
                        double max = Math.Max(thumbnailImageSource.Width, thumbnailImageSource.Height);
                        // Centres the image in a square whose side is its longer edge. For
                        // example, a 200x100 source gives max 200 and a rect of (0, 50, 200, 100).
                        Rect rectAdj = new Rect(((max - thumbnailImageSource.Width) / 2),
                            ((max - thumbnailImageSource.Height) / 2),
                            thumbnailImageSource.Width, thumbnailImageSource.Height);
                        dc.DrawImage(thumbnailImageSource, rectAdj);
                        dc.Close();

                        // The scale maps that square onto the thumbnail: 48 / 200 = 0.24, so the
                        // example image becomes 48x24 drawn at y 12. Only Width is used, which
                        // holds because every size is square.
                        double resizeScaleAdj = THUMBNAIL_SIZE[index].Width / max;
                        drawingVisual1.Transform = new ScaleTransform(resizeScaleAdj, resizeScaleAdj);
                        // The image visual is added as a child after the white background was
                        // drawn, so it renders on top of the background.
                        drawingVisual.Children.Add(drawingVisual1);

                        if (isContainsVariablePrefix)
                        {
                            // Returns the same visual with the icon added as another child, so the
                            // icon is drawn above the image.
                            drawingVisual = appendVariableImage(drawingVisual, THUMBNAIL_SIZE[index]);
                        }

                        thumbnailImages[index].Render(drawingVisual);
                        // Freezing makes each bitmap read-only before it is handed to the binder
                        // file.
                        thumbnailImages[index].Freeze();
                    }
                    
                }
                // サムネイルはnullを渡すと消えるのでnull判定は行わない
                _binderFile.SetThumbnail(thumbnailImages);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".setThumbnailToBinderFile");
            }
        }

        /// <summary>
        /// サムネイル画像を作成(256*256で作成)
        /// </summary>
        /// <param name="i_binderLibrarySettings">バインダーライブラリの設定情報</param>
        /// <returns>作成されたサムネイルイメージ</returns>
        private ImageSource createThumbnailImage(CDtBinderLibrarySettings i_binderLibrarySettings)
        {
            // Returns null when the binder file has no document. Otherwise it asks the preview
            // creator for its first image at the large 256x256 size, drawn at resolution 144 with
            // high-quality bilinear smoothing.
            ImageSource result = null;
            CDtPrepressCreator prepressCreator = null;
            CDtPreviewCreator previewCreator = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".createThumbnailImage", "Argument1 = {0}", i_binderLibrarySettings);

                if (_binderFile == null)
                {
                    throw new InvalidOperationException("_binderFileがnull");
                }

                if (_binderFile.IsExistDocument)
                {
                    prepressCreator = new CDtPrepressCreator(_binderFile, i_binderLibrarySettings);
                    // The prepress creator is activated and linked to the preview creator before
                    // GetFirstImage, which renders through it.
                    prepressCreator.IsActive = true;
                    
                    previewCreator = new CDtPreviewCreator();
                    previewCreator.PrepressCreator = prepressCreator;
                    previewCreator.BinderFile = _binderFile;
                    previewCreator.PageDrawingResolution = THUMBNAIL_IMAGE_RESOLUTION;
                    previewCreator.Smooth = DtImageSmoothing.imagingSmoothingModeHighQualityBilinear;                 // サムネイル用のスムージングを設定
                    
                    result = previewCreator.GetFirstImage(LARGE_THUMBNAIL_SIZE);
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                // Both creators are disposed even when GetFirstImage throws, and the image they
                // produced is still returned afterwards.
                if (prepressCreator != null)
                {
                    prepressCreator.Dispose();
                    prepressCreator = null;
                }
                if (previewCreator != null)
                {
                    previewCreator.Dispose();
                    previewCreator = null;
                }
                // Logs the literal text "ImageSource" instead of the result object.
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".createThumbnailImage", "Return = {0}", "ImageSource");
            }

            return result;
        }

        /// <summary>
        /// 取得しているサムネイル画像の上にバリアブル画像を重ねた画像を返す
        /// </summary>
        /// <param name="i_thumbnailImage">既に出力しているサムネイル画像</param>
        /// <param name="i_thumbnailImageSize">サムネイル画像のサイズ</param>
        /// <returns>バリアブル画像を重ねたサムネイル画像</returns>
        private static DrawingVisual appendVariableImage(DrawingVisual i_thumbnailImage, Size i_thumbnailImageSize)
        {
            // Draws the IMG_STATUS_VARIABLE bitmap into a new child visual of the given thumbnail
            // and returns that same thumbnail visual, so the caller's reassignment keeps the
            // original object.
            if (i_thumbnailImage == null)
            {
                throw new ArgumentNullException("i_thumbnailImage");
            }

            DrawingVisual DrawingVisualResult = new DrawingVisual();

            using (DrawingContext dc = DrawingVisualResult.RenderOpen())
            {
                //  画像の取得
                BitmapImage variableImage = ResourceDictinary["IMG_STATUS_VARIABLE"] as BitmapImage;
                // If the resource is missing or not a BitmapImage, an empty child is added and the
                // thumbnail is unchanged.
                if (variableImage != null)
                {
                    if (!variableImage.IsFrozen)
                    {
                        // Frozen once. The dictionary is static, so the same BitmapImage serves
                        // all sizes and all handlers afterwards.
                        variableImage.Freeze();
                    }

                    // Placed in the top-right corner at its own size. For example, an icon 20
                    // units wide on the 48 thumbnail starts at x 28.
                    dc.DrawImage(variableImage, new Rect((i_thumbnailImageSize.Width - variableImage.Width), 0, variableImage.Width, variableImage.Height));
                }

                // The child is attached while the context is still open. Its drawing content is
                // committed when the using block closes the context.
                i_thumbnailImage.Children.Add(DrawingVisualResult);
            }

            DrawingVisualResult = i_thumbnailImage;

            return DrawingVisualResult;
            
        }

        /// <summary>
        /// セーブに必要なパスワード情報を生成する
        /// 自動パスワード設定対応対象外だが、現状はnullでもOK
        /// </summary>
        /// <param name="i_saveSettings">保存情報</param>
        /// <returns>パスワード設定情報</returns>
        private static CDtBinderPasswordSettings getBinderPasswordSettings( CDtSaveSettings i_saveSettings)
        {
            CDtBinderPasswordSettings result = null;

            if (i_saveSettings != null)
            {
                result = null;
            }

            return result;
        }
        #endregion
    }
}
