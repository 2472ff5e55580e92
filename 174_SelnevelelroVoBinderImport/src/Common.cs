/*
 * Sorts files for import by extension and, for unrecognised extensions, by the system's file
 * associations. It also creates temporary folders, converts image files to an importable size, and
 * reads PDF page sizes to separate pages that fit the import size limit from those that do not.
 * CDtDefines supplies the module constants, logger and extension lists that CDtFileUtility uses.
 * GetFileType and CheckFileType share one lock with the lazily built image extension list, so both
 * classifications see the same codec list. GetImportImageSize yields a size in 0.1 mm units, the
 * same unit GetSupportedImage takes as its maximum size.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;

using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Image;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.Managed;
using Selnevel.elroVo.Binder;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Common.ImageLib;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Binder.Import
{
    /// <summary>
    /// Module-wide constants shared by the import utilities: logging identifiers, temporary
    /// subfolder names, the extension lists used for classification, and error codes.
    /// </summary>
    internal static class CDtDefines
    {
        public const string COMPONENT_ID = "BinderLib";
        public const string MODULE_ID = "BIP";

        public const string DOCUMENT_TEMPFOLDER_NAME = "Document";
        public const string ORIGINAL_TEMPFOLDER_NAME = "Original";
        public const string BINDER_TEMPFOLDER_NAME = "Binder";
        public const string IMAGE_TEMPFOLDER_NAME = "Image";

        public const string DOCUMENT_FILENAME = "Document.pdf";

        /// <summary>
        /// Single logger instance for this module, created once from MODULE_ID when the class is
        /// first used.
        /// </summary>
        public static readonly CIwLogger LOGGER = CIwLogManager.GetLogger(MODULE_ID);
        /// <summary>
        /// Every extension list is upper-case because callers upper-case the path's extension with
        /// ToUpperInvariant before comparing with Array.IndexOf, which matches exactly.
        /// </summary>
        public static readonly string[] NOTSUPPORTED_EXTENSION = { ".EXE", ".COM", ".DLL", ".OCX", ".LNK", ".SYS", ".DRV", ".AVI", ".WAV", ".LZH", ".ZIP", ".CAB" };
        public static readonly string[] BINDER_EXTENSION = { ".IWB" };
        public static readonly string[] IWD_EXTENSION = { ".IWD" };
        public static readonly string[] PDF_EXTENSION = { ".PDF" };
        public static readonly string[] IWE_EXTENSION = { ".IWE" };

        public const uint WRITER_TIMEOUT_SEC = 60;

        public enum DtErrorCode
        {
            UnknownError = 0,
            DiskNoSpaceError = 1,
        }
    }
    public static class CDtFileUtility
    {
        /// <summary>
        /// Image extensions reported by the codec list, built on first access and then reused for
        /// the life of the process.
        /// </summary>
        private static ReadOnlyCollection<string> ImageExtensionList
        {
            get
            {
                // Takes the same lock as GetFileType and CheckFileType, so two threads cannot
                // build the list at once. Those callers already hold the lock when they reach
                // here, and re-entering a lock the thread already holds does not block.
                lock (s_importFileExtensionLockObject)
                {
                    if (s_imageExtensionList == null)
                    {
                        s_imageExtensionList = new ReadOnlyCollection<string>(CDtCodecInfo.GetExtentions());
                    }
                }
                // Read outside the lock, which is harmless because the field is only ever set
                // once, from null to a non-null list.
                return s_imageExtensionList;
            }
        }
        /// <summary>
        /// Logs entry and result around CDtFileUtilityBase.CanReadFile. An exception from that call
        /// still produces the end log entry, because the logging is in the finally block.
        /// </summary>
        public static bool CanReadFile(string i_filePath)
        {
            string methodName = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
            bool result = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(methodName, "Argument1 = {0}", i_filePath);
                result = CDtFileUtilityBase.CanReadFile(i_filePath);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName, "Return = {0}", result);
            }

            return result;
        }
        /// <summary>
        /// 指定したファイルへの書き込み可能か
        /// </summary>
        /// <param name="i_targetFilePath">ファイルパス</param>
        /// <returns>true: 書き込み可能, false: 書き込み不可</returns>
        internal static bool CanWriteFile(string i_targetFilePath)
        {
            bool canWriteFile = false;
            // The method name here is a fixed string rather than one obtained by reflection, so it
            // must be updated by hand if the method is renamed.
            string methodName = CLASS_NAME + ".CanWriteFile";

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(methodName, "Argument1 = {0}", i_targetFilePath);

                canWriteFile = CDtFileUtilityBase.CanWriteFile(i_targetFilePath);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName, "Return = {0}", canWriteFile);
            }

            return canWriteFile;
        }

        /// <summary>
        /// 指定したファイルが上書き取込み時に、非挿入モードであるかをキー判定する
        /// </summary>
        /// <param name="i_filePath">挿入取込み対象のファイルパス</param>
        /// <returns><paramref name="i_filePath"/>のファイルの上書き取込み時、挿入モードなら true, 非挿入モードなら false</returns>
        public static bool IsInsertInternalizeMode(string i_filePath)
        {
            string methodName = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
            bool isInsertMode = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0}", i_filePath);

                // 引数チェック
                if (i_filePath == null)
                {
                    var ex = new ArgumentNullException(nameof(i_filePath));
                    CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", ex.Message, ex.InnerException);
                    throw ex;
                }
                // 上書き取り込めない種類の原稿なら、常に非挿入モードを返す
                DtImportFileType fileType = GetFileType(i_filePath);
                // Only PDF files take the insert mode from the PDF model settings. Every other
                // type, including Unknown, reports non-insert mode.
                switch (fileType)
                {
                    case DtImportFileType.PDF:
                        isInsertMode = CDtPDFModelSettings.IsInsertInternalize;
                        break;
                    default:
                        isInsertMode = false;
                        break;
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", isInsertMode);
            }

            return isInsertMode;
        }
        /// <summary>
        /// Classifies a path by extension alone and never looks at the registry. Any extension that
        /// matches no list comes back as ApplicationFile, so this method does not screen out
        /// executables the way CheckFileType does.
        /// </summary>
        public static DtImportFileType GetFileType(string i_filePath)
        {
            string methodName = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
            DtImportFileType fileType = DtImportFileType.Unknown;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0}", i_filePath);

                // 引数チェック
                if (i_filePath == null)
                {
                    var ex = new ArgumentNullException(nameof(i_filePath));
                    CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", ex.Message, ex.InnerException);
                    throw ex;
                }

                // Shares the lock with CheckFileType and ImageExtensionList, so the comparisons
                // and any lazy build of the image list are serialised.
                lock (s_importFileExtensionLockObject)
                {
                    // A path with no extension gives an empty string here. It matches none of the
                    // fixed lists and falls through to ApplicationFile unless the codec list
                    // contains it.
                    string fileExtension = Path.GetExtension(i_filePath).ToUpperInvariant();
                    // The checks run in a fixed order: binder, IWD, PDF, image codecs, then IWE.
                    // If an extension appeared in more than one list, the first match in this
                    // order would decide the type.
                    if (Array.IndexOf(CDtDefines.BINDER_EXTENSION, fileExtension) > -1)
                    {
                        fileType = DtImportFileType.IWB;
                    }
                    else if (Array.IndexOf(CDtDefines.IWD_EXTENSION, fileExtension) > -1)
                    {
                        fileType = DtImportFileType.IWD;
                    }
                    else if (Array.IndexOf(CDtDefines.PDF_EXTENSION, fileExtension) > -1)
                    {
                        fileType = DtImportFileType.PDF;
                    }
                    else if (ImageExtensionList.Contains(fileExtension, StringComparer.OrdinalIgnoreCase))
                    {
                        fileType = DtImportFileType.ImageFile;
                    }
                    else if (Array.IndexOf(CDtDefines.IWE_EXTENSION, fileExtension) > -1)
                    {
                        fileType = DtImportFileType.IWE;
                    }
                    else
                    {
                        fileType = DtImportFileType.ApplicationFile;
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", fileType);
            }
            return fileType;
        }
        /// <summary>
        /// 取込可か判定する
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <returns>取込可否の区分</returns>
        public static DtImportFileType CheckFileType(string i_filePath)
        {
            // Like GetFileType, but it rejects the not-supported extensions first and checks file
            // associations for any other extension. The result is ApplicationFile only when a
            // registered print command or a Store app association exists for it.
            string methodName = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
            // Collects registry findings during the association check. They are written as
            // warnings only if the final result is NotSupportedFile.
            var debugInfo = new List<string>();

            DtImportFileType fileType = DtImportFileType.Unknown;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0}", i_filePath);

                // 引数チェック
                if (i_filePath == null)
                {
                    var ex = new ArgumentNullException(nameof(i_filePath));
                    CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", ex.Message, ex.InnerException);
                    throw ex;
                }

                lock (s_importFileExtensionLockObject)
                {
                    string fileExtension = Path.GetExtension(i_filePath).ToUpperInvariant();
                    // Checked before any other list, so an extension listed here is always
                    // reported as ExecutableFile.
                    if (Array.IndexOf(CDtDefines.NOTSUPPORTED_EXTENSION, fileExtension) > -1)
                    {
                        fileType = DtImportFileType.ExecutableFile;
                    }
                    else if (Array.IndexOf(CDtDefines.BINDER_EXTENSION, fileExtension) > -1)
                    {
                        fileType = DtImportFileType.IWB;
                    }
                    else if (Array.IndexOf(CDtDefines.IWD_EXTENSION, fileExtension) > -1)
                    {
                        fileType = DtImportFileType.IWD;
                    }
                    else if (Array.IndexOf(CDtDefines.PDF_EXTENSION, fileExtension) > -1)
                    {
                        fileType = DtImportFileType.PDF;
                    }
                    else if (ImageExtensionList.Contains(fileExtension, StringComparer.OrdinalIgnoreCase))
                    {
                        fileType = DtImportFileType.ImageFile;
                    }
                    else if (Array.IndexOf(CDtDefines.IWE_EXTENSION, fileExtension) > -1)
                    {
                        fileType = DtImportFileType.IWE;
                    }
                    else
                    {
                        // In this branch assocCheckIsOk means a current-user association was
                        // found, and warningLogString holds the class name to look up under
                        // HKEY_CLASSES_ROOT. assocCheckIsNG means the HKEY_CLASSES_ROOT check by
                        // extension in step ②-1 must still run.
                        string logString = string.Empty;
                        bool assocCheckIsOk = false;
                        bool assocCheckIsNG = false;
                        string warningLogString = string.Empty;
                        RegistryKey registryKey = null;

                        // Windows10 Anniversary の "setting.exe 生成zipファイル" による関連付けがHKEY_CLASSES_ROOTになく
                        // HKEY_CURRENT_USERにあるケースがあるので、HKEY_CURRENT_USERを優先してチェックする

                        // ①-1 HKEY_CURRENT_USER のUser Choice設定のチェック
                        logString = "[Check HKEY_CURRENT_USER]";
                        // Reads the Progid that the user chose for the extension. If that Progid
                        // has no key under HKEY_CLASSES_ROOT, assocCheckIsNG stays true so that
                        // step ②-1 runs later.
                        using (registryKey = Registry.CurrentUser.OpenSubKey($@"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\{fileExtension}\UserChoice"))
                        {
                            if (registryKey != null)
                            {
                                warningLogString = registryKey.GetValue("Progid") as string;
                                if (warningLogString != null)
                                {
                                    debugInfo.Add(string.Format(CultureInfo.CurrentCulture, logString + @"UserChoice\Progid = {0}", warningLogString));
                                    assocCheckIsOk = true;
                                    using (RegistryKey rootRegistryKey = Registry.ClassesRoot.OpenSubKey(warningLogString))
                                    {
                                        debugInfo.Add(string.Format(CultureInfo.CurrentCulture, logString + "rootRegistryKey = {0}", rootRegistryKey != null ? rootRegistryKey.Name : "null"));
                                        if (rootRegistryKey != null)
                                        {
                                            assocCheckIsNG = false;
                                        }
                                        else
                                        {
                                            assocCheckIsNG = true;
                                        }
                                    }
                                }
                            }
                        }

                        // ①-2 HKEY_CURRENT_USER のApplication設定のチェック
                        if (!assocCheckIsOk)
                        {
                            // Runs only when step ①-1 found no UserChoice Progid. It reads the
                            // per-extension Application value, which is looked up under the
                            // Applications key of HKEY_CLASSES_ROOT.
                            using (registryKey = Registry.CurrentUser.OpenSubKey($@"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\{fileExtension}"))
                            {
                                if (registryKey != null)
                                {
                                    warningLogString = registryKey.GetValue("Application") as string;
                                    if (warningLogString != null)
                                    {
                                        debugInfo.Add(string.Format(CultureInfo.CurrentCulture, logString + "Application = {0}", warningLogString));
                                        // Prefixing the value makes the print command lookup in
                                        // step ①-4 read
                                        // HKEY_CLASSES_ROOT\Applications\<value>\shell\print\command.
                                        warningLogString = @"Applications\" + warningLogString;
                                        assocCheckIsOk = true;
                                        // Setting both flags means a missing print command for
                                        // this application is not final: step ②-1 will still try
                                        // the HKEY_CLASSES_ROOT association for the extension.
                                        assocCheckIsNG = true;
                                    }
                                }
                            }
                        }

                        // ①-3 HKEY_CURRENT_USER のProgid設定のチェック
                        if (!assocCheckIsOk)
                        {
                            // Last current-user source, reached only when neither UserChoice nor
                            // Application gave a value. It is also marked as needing the step ②-1
                            // fallback if it has no print command.
                            using (registryKey = Registry.CurrentUser.OpenSubKey($@"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\{fileExtension}"))
                            {
                                if (registryKey != null)
                                {
                                    warningLogString = registryKey.GetValue("Progid") as string;
                                    if (warningLogString != null)
                                    {
                                        debugInfo.Add(string.Format(CultureInfo.CurrentCulture, logString + "Progid = {0}", warningLogString));
                                        assocCheckIsOk = true;
                                        assocCheckIsNG = true;
                                    }
                                }
                            }
                        }

                        // ①-4 HKEY_CURRENT_USERの取込可能チェック
                        if (assocCheckIsOk)
                        {
                            // A print command for the class found above makes the file importable
                            // as an application file. Clearing assocCheckIsNG then skips step ②-1.
                            using (RegistryKey printCommandRegistryKey = Registry.ClassesRoot.OpenSubKey($@"{warningLogString}\shell\print\command"))
                            {
                                debugInfo.Add(string.Format(CultureInfo.CurrentCulture, logString + "printCommand = {0}", printCommandRegistryKey != null ? printCommandRegistryKey.Name : "null"));
                                if (printCommandRegistryKey != null)
                                {
                                    fileType = DtImportFileType.ApplicationFile;
                                    assocCheckIsNG = false;
                                }
                                else
                                {
                                    // NotSupportedFile is set here only for a UserChoice Progid
                                    // that exists under HKEY_CLASSES_ROOT but has no print
                                    // command. In every other case fileType stays Unknown and step
                                    // ②-1 decides.
                                    if (!assocCheckIsNG)
                                    {
                                        fileType = DtImportFileType.NotSupportedFile;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // No current-user association at all, so the decision moves to the
                            // HKEY_CLASSES_ROOT entry for the extension.
                            assocCheckIsNG = true;
                        }

                        // ②-1 HKEY_CLASSES_ROOT のApplication設定またはUserChoice設定のチェック
                        logString = "[Check HKEY_CLASSES_ROOT]";
                        // Every path that reaches here with assocCheckIsNG set ends this block
                        // with ApplicationFile or NotSupportedFile. After the whole branch,
                        // fileType is therefore never left Unknown.
                        if (assocCheckIsNG)
                        {
                            using (RegistryKey rootRegistryKey = Registry.ClassesRoot.OpenSubKey(fileExtension))
                            {
                                debugInfo.Add(string.Format(CultureInfo.CurrentCulture, logString + "rootRegistryKey = {0}", rootRegistryKey != null ? rootRegistryKey.Name : "null"));
                                if (rootRegistryKey != null)
                                {
                                    // The extension key's default value names its class under
                                    // HKEY_CLASSES_ROOT, and that class's shell\print\command key
                                    // decides whether the file is importable.
                                    warningLogString = rootRegistryKey.GetValue(string.Empty) as string;
                                    using (RegistryKey printCommandRegistryKey = Registry.ClassesRoot.OpenSubKey($@"{warningLogString}\shell\print\command"))
                                    {
                                        debugInfo.Add(string.Format(CultureInfo.CurrentCulture, logString + "printCommand = {0}", printCommandRegistryKey != null ? printCommandRegistryKey.Name : "null"));
                                        if (printCommandRegistryKey != null)
                                        {
                                            fileType = DtImportFileType.ApplicationFile;
                                        }
                                        else
                                        {
                                            fileType = DtImportFileType.NotSupportedFile;
                                        }
                                    }
                                }
                                else
                                {
                                    fileType = DtImportFileType.NotSupportedFile;
                                }
                            }
                        }
                        // ② 追加チェック StoreアプリケーションのAppXファイルを関連付けられているか
                        if (DtImportFileType.NotSupportedFile == fileType)
                        {
                            // Any extension still rejected gets one more chance through a Store
                            // app association. If that check passes, the result becomes
                            // ApplicationFile.
                            if (Selnevel.elroVo.Common.Utility.CDtStoreAppFileAssociation.CheckImportableFile(fileExtension))
                            {
                                fileType = DtImportFileType.ApplicationFile;
                            }
                            else
                            {
                                fileType = DtImportFileType.NotSupportedFile;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                // Registry findings are logged only for rejected files, so accepted files do not
                // add warnings to the log.
                if (fileType == DtImportFileType.NotSupportedFile)
                {
                    var logString = methodName + " : ";
                    foreach (var item in debugInfo)
                    {
                        CDtDefines.LOGGER.LogWarning(logString + item);
                    }
                }

                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", fileType);
            }
            return fileType;
        }
        /// <summary>
        /// 取込用のファイルテンポラリフォルダを生成する
        /// </summary>
        /// <param name="i_fileTemporaryFolder">ファイルテンポラリフォルダ</param>
        /// <param name="i_subFolderName">新しく作成するサブフォルダ名</param>
        /// <returns>取込用のファイルテンポラリフォルダ</returns>
        public static string CreateFileTemporaryFolder(string i_fileTemporaryFolder, string i_subFolderName)
        {
            // Combines the parent folder and subfolder name and creates the folder.
            // Directory.CreateDirectory does not fail if the folder already exists, so repeated
            // calls return the same path. A failure is logged and rethrown, and no path is
            // returned.
            string methodName = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
            string folderPath = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(methodName);

                string path = Path.Combine(i_fileTemporaryFolder, i_subFolderName);
                Directory.CreateDirectory(path);
                folderPath = path;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName);
            }

            return folderPath;
        }
        /// <summary>
        /// ファイルを取込できる形式にあわせて変換して取込対象のリストを作りあげる
        /// </summary>
        /// <param name="i_imagePath">変換元のファイルパス</param>
        /// <param name="i_fileTemporaryFolder">変換先のテンポラリフォルダ</param>
        /// <param name="i_maxImageSize">画像ファイルの最大サイズ(0.1mm単位)</param>
        public static IList<string> GetSupportedImage(string i_imagePath, string i_fileTemporaryFolder, Size? i_maxImageSize)
        {
            // Places converted images under an Image subfolder of the given temporary folder and
            // returns the list of files that CDtPDFModelCommon.GetSupportedSizeImageFile produces.
            string methodName = string.Concat(CLASS_NAME, ".", MethodBase.GetCurrentMethod().Name);
            IList<string> outputFileList = new List<string>();
            CDtImageViewer imageViewer = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(methodName, "Argument1 = {0}", i_imagePath);

                // The Image subfolder is created before conversion so that the output folder
                // exists when the converter writes to it.
                string imageTemporaryFolder = CreateFileTemporaryFolder(i_fileTemporaryFolder, CDtDefines.IMAGE_TEMPFOLDER_NAME);

                // 取込み可能判定
                bool isSupported = false;
                using (CIwDALVINIADocument document = new CIwDALVINIADocument())
                {
                    // Only the support check is needed from this document object. The using block
                    // disposes it before conversion starts.
                    document.CheckSupportImage(i_imagePath, ref isSupported);
                }

                // Splitting is requested exactly when the document check reports the image as
                // unsupported.
                bool isSupportSplit = !isSupported;

                Nullable<System.Windows.Size> imageMaxSize = null;
                if (i_maxImageSize != null)
                {
                    // 単位を0.1mmからポイントに変換。
                    double mmToInch = 25.4;  // 1inch = 25.4mm
                    double tenthMmPerMm = 10.0;
                    double pointsPerInch = 72.0;
                    // Converts from 0.1 mm to points: value × 72 / 25.4 / 10. For example, a width
                    // of 2100 (210 mm) gives 2100 × 72 / 25.4 / 10 ≈ 595.3 points. A null maximum
                    // is passed on as null.
                    double tmp_width = i_maxImageSize.Value.Width * pointsPerInch / mmToInch / tenthMmPerMm;
                    double tmp_height = i_maxImageSize.Value.Height * pointsPerInch / mmToInch / tenthMmPerMm;
                    imageMaxSize = new System.Windows.Size(tmp_width, tmp_height);
                }

                // The fourth argument is always true here, and the size limit is passed in points
                // rather than in the caller's 0.1 mm units.
                outputFileList = CDtPDFModelCommon.GetSupportedSizeImageFile(i_imagePath, imageTemporaryFolder, isSupportSplit, true, imageMaxSize);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                if (imageViewer != null)
                {
                    imageViewer.FinalizeOperation();
                    imageViewer = null;
                }
                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName, "Return = {0}", outputFileList);
            }
            return outputFileList;
        }

        /// <summary>
        /// ユーザー設定などから、画像を変換するサイズを取得する。
        /// </summary>
        /// <param name="i_printSettings">印刷設定</param>
        /// <param name="i_systemSettingsImportImageSize">ユーザー設定の画像ファイル取込サイズ</param>
        public static Size GetImportImageSize(CDtPrintSettings i_printSettings,  Size i_systemSettingsImportImageSize)
        {
            // Starts from the user-setting size and replaces it with the print settings' paper
            // size only when a nonzero paper type and both matching dimensions exist and the page
            // is not over the import limit. The returned size is in 0.1 mm units.
            string methodName = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
            Size importSize = new Size();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1}", nameof(i_printSettings), i_systemSettingsImportImageSize);
                // 取込原稿の紙サイズ読み込み 
                CDtDefines.LOGGER.LogInformation(methodName + " : Argument1 = {0} : Argument2 = {1}", i_printSettings, i_systemSettingsImportImageSize);
                if (i_printSettings == null)
                {
                    var ex = new ArgumentNullException(nameof(i_printSettings));
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }
                // Fallback result, returned unchanged whenever any condition below fails.
                importSize = i_systemSettingsImportImageSize;
                bool isExistPaperType = i_printSettings.IsExistAttribute(DtAttribute.PaperSize);
                if (isExistPaperType)
                {
                    // A paper type value of 0 leaves the user-setting size in place.
                    int paperTypeValue = (int)i_printSettings.GetValue(DtAttribute.PaperSize);
                    if (paperTypeValue != 0)
                    {
                        DtAttribute paperWidthAttribute = DtAttribute.NULL;
                        DtAttribute paperHeightAttribute = DtAttribute.NULL;
                        // 混合サイズかを判定。
                        bool isMixed = CDtMixedPaperInformation.IsMixedPaper(paperTypeValue);
                        // For mixed paper types the large paper dimensions are used, so the import
                        // size covers the biggest page in the mix.
                        if (isMixed)
                        {
                            paperWidthAttribute = DtAttribute.LargePaperWidth;
                            paperHeightAttribute = DtAttribute.LargePaperHeight;
                        }
                        else
                        {
                            paperWidthAttribute = DtAttribute.PaperWidth;
                            paperHeightAttribute = DtAttribute.PaperHeight;
                        }
                        if (i_printSettings.IsExistAttribute(paperWidthAttribute) &&
                            i_printSettings.IsExistAttribute(paperHeightAttribute))
                        {
                            int paperWidthValue = (int)i_printSettings.GetValue(paperWidthAttribute);
                            int paperHeightValue = (int)i_printSettings.GetValue(paperHeightAttribute);
                            // 取込可能な最大ページサイズを超えているかのチェック
                            bool isOverMaxPageSize = CDtImportHelper.IsOverMaxPageSize(paperWidthValue, paperHeightValue);
                            // Oversized pages keep the user-setting size instead of the paper
                            // size.
                            if(!isOverMaxPageSize)
                            {
                                // The dimensions are converted to millimetres with PtToMm and then
                                // multiplied by 10 in a checked cast. A value too large for int
                                // throws OverflowException, which the catch block logs and
                                // rethrows.
                                double widthMm = CIwUnitConverter.PtToMm(paperWidthValue);
                                double heightMm = CIwUnitConverter.PtToMm(paperHeightValue);
                                // mmを0.1mmに変換する。
                                importSize = new Size(checked((int)(widthMm * 10)), checked((int)(heightMm * 10)));
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", importSize);
            }
            return importSize;
        }

        /// <summary>
        /// PDFの各ページサイズを取得し、取込可能なページサイズと取込不可のページ番号を返す
        /// </summary>
        /// <param name="i_importFile">取込対象のファイルパス</param>
        /// <param name="i_cancelToken">キャンセルトークン</param>
        /// <returns>取込可能なページサイズと取込不可のページ番号</returns>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        public static CDtImportablePageSizesResult GetImportablePageSizes(string i_importFile, System.Threading.CancellationToken i_cancelToken)
        {
            // Walks every page of the PDF and sorts it either into pageSizes, which holds the
            // sizes that pass IsOverMaxPageSize, or into unImportablePageNumbers. The result keeps
            // both lists in page order.
            List<Size> pageSizes = null;
            List<int> unImportablePageNumbers = null;

            pageSizes = new List<Size>();
            unImportablePageNumbers = new List<int>();
            using (CIwDALVINIADocument pdflDocument = new CIwDALVINIADocument())
            {
                // The library is set up in a fixed order: initialise, create the document object,
                // then open the file. The nested finally blocks undo these steps in reverse
                // (close, delete, terminate), even when an earlier step throws.
                pdflDocument.CNPLPDFLInit();

                try
                {
                    pdflDocument.CreateDALVINIADocument();
                    try
                    {
                        try
                        {
                            Size newPageSize = new Size();
                            IW_DALVINIA_FIXED maxWidth = default(IW_DALVINIA_FIXED);
                            IW_DALVINIA_FIXED maxHeight = default(IW_DALVINIA_FIXED);

                            // The file is opened page by page. Close in the inner finally runs
                            // only if Open succeeded.
                            pdflDocument.Open(i_importFile, IwPageAcquireMode.AcquireModePage);

                            try
                            {
                                int pageCount = pdflDocument.GetNumPages();
                                for (int pageNumber = 0; pageNumber < pageCount; pageNumber++)
                                {
                                    // Cancellation stops the loop without throwing. The result
                                    // then holds only the pages read so far, and the PDF is still
                                    // closed and released.
                                    if (i_cancelToken.IsCancellationRequested)
                                    {
                                        break;
                                    }

                                    // The page size is written into maxWidth and maxHeight, which
                                    // are cast to int for the size check and for the stored size.
                                    pdflDocument.GetPageSize(pageNumber, ref maxWidth, ref maxHeight);

                                    // 取込可能な最大ページサイズを超えているかのチェック
                                    bool isOverMaxPageSize = CDtImportHelper.IsOverMaxPageSize((int)maxWidth, (int)maxHeight);
                                    if (isOverMaxPageSize)
                                    {
                                        // Page numbers are zero-based, matching the loop index
                                        // passed to GetPageSize. For example, if the third page is
                                        // too large, 2 is recorded and its size is not added.
                                        unImportablePageNumbers.Add(pageNumber);

                                        continue;
                                    }

                                    // Size is a struct, so reusing newPageSize is harmless: each
                                    // Add stores a copy of the current width and height.
                                    newPageSize.Width = (int)maxWidth;
                                    newPageSize.Height = (int)maxHeight;
                                    pageSizes.Add(newPageSize);
                                }
                            }
                            finally
                            {
                                pdflDocument.Close();
                            }
                        }
                        catch (CIwAPIException e)
                        {
                            CDtDefines.LOGGER.LogErrorException(e);
                            // 取得されたエラーコードが不明な場合は、メモリ不足であるかを推定する。
                            if (CDtPdflUtility.IsOutOfMemoryException(e))
                            {
                                // A library error that IsOutOfMemoryException recognises is
                                // rethrown as OutOfMemoryException, with the original error kept
                                // as the inner exception. Any other library error is rethrown as
                                // it is.
                                throw new OutOfMemoryException("CPDFLラッパーでメモリ不足が発生しました", e);
                            }
                            throw;
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                    }
                    finally
                    {
                        if (pdflDocument != null)
                        {
                            // Runs after Close and before library termination, so the document
                            // object is released while the library is still initialised.
                            pdflDocument.DeleteDALVINIADocument();
                        }
                    }
                }
                finally
                {
                    // Outermost cleanup, so the library is terminated on every exit path once it
                    // has been initialised.
                    pdflDocument.CNPLPDFLTerm();
                }
            }
            // Built only when no exception escaped. After a cancel it may hold fewer entries than
            // the document has pages.
            return new CDtImportablePageSizesResult(pageSizes, unImportablePageNumbers);
        }


        /// <summary>
        /// Prefix for logged method names, taken from the type so that it follows a rename of the
        /// class.
        /// </summary>
        private static string CLASS_NAME = typeof(CDtFileUtility).Name;

        /// <summary>
        /// Null until ImageExtensionList first builds it, and only set under
        /// s_importFileExtensionLockObject.
        /// </summary>
        private static ReadOnlyCollection<string> s_imageExtensionList = null;
        /// <summary>
        /// The one lock that guards the lazy image list and the extension classification in
        /// GetFileType and CheckFileType.
        /// </summary>
        private static object s_importFileExtensionLockObject = new object();
    }
}
