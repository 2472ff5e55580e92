/*
 * Exports chosen favorite annotations into a work folder and imports them back from one. Export
 * writes FavoriteAnnotation.xml (a version header, the index and the content) through the nested
 * data-file class, copies each favorite's data folder to "Favorite\<ID>" in the work folder, and
 * then checks each favorite. Import checks that the data file exists and that its major version is
 * supported, then reads the favorites. It skips any favorite that is already registered or
 * unusable, copies each accepted folder into the data area, checks it, and registers all accepted
 * favorites in one call. The work folder and the favorite manager are set up once in the
 * constructor and shared by every method.
 */
#region Using

using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.Editor.Annotation.FileControl.Common;
using Selnevel.elroVo.Editor.Annotation.FileControl.Favorite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

#endregion

namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// IMPORT/EXPORT制御クラス
    /// </summary>
    public class CDtFavoriteImportExport
    {
        #region Member

        /// <summary>IMPORT実施フォルダー</summary>
        private string m_workFolder;

        /// <summary>Export設定データ格納クラス</summary>
        private CDtFavoriteExportDataFile m_exportData;

        /// <summary>お気に入りアノテーション管理クラス</summary>
        private CDtFavoriteAnnotationControl m_userDataControl;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        private CDtFavoriteImportExport()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_workFolder">IMPORT/EXPORT作業フォルダー</param>
        public CDtFavoriteImportExport(string i_workFolder)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtFavoriteImportExport." + CIwLogger.GetMethodName(".ctor"), "Argument1 = {0}", i_workFolder);

                // 引数チェック
                if (i_workFolder == null)
                {
                    throw new ArgumentNullException("i_workFolder");
                }
                // The work folder must already exist. It is never created here, so a missing
                // folder fails construction instead of failing later during export or import.
                if (!System.IO.Directory.Exists(i_workFolder))
                {
                    throw new ArgumentException(
                        "インポート/エクスポート作業フォルダーが存在しない。",
                        "i_workFolder");
                }

                // 作業フォルダー
                this.m_workFolder = i_workFolder;

                // 使用インスタンス
                this.m_exportData = new CDtFavoriteExportDataFile(this.m_workFolder);
                // One manager per instance is created and initialized before any method can run.
                // Export lookups, the duplicate-ID check and the button-image file name all come
                // from this same instance.
                this.m_userDataControl = new CDtFavoriteAnnotationControl();
                this.m_userDataControl.Initialize();
            }
            finally
            {
                // Exit is logged in finally, so it is also logged when an argument check throws.
                CDtDefines.LOGGER.LogFunctionEnd("CDtFavoriteImportExport." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// 文字列化(内容：空文字)
        /// </summary>
        /// <returns>文字列化結果</returns>
        public override string ToString()
        {
            // Returns an empty string on purpose, so the instance shows no content in logs.
            return string.Empty;
        }

        /// <summary>
        /// エクスポートファイル作成
        /// </summary>
        /// <param name="i_targetList">エクスポート対象お気に入りID一覧</param>
        public void OutputExportFile(IList<string> i_targetList)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtFavoriteImportExport." + CIwLogger.GetMethodName("OutputExportFile"), "Argument1 = {0}", i_targetList);

                // 引数チェック
                if (i_targetList == null)
                {
                    throw new ArgumentNullException("i_targetList");
                }
                // An empty list is rejected before anything is written, so no empty data file is
                // ever produced.
                if (i_targetList.Count == 0)
                {
                    throw new ArgumentException("エクスポート対象のデータがない。", "i_targetList");
                }

                // エクスポートヘッダー情報取得
                IList<CDtFavoriteAnnotationData> exportList = m_userDataControl.GetFavoriteAnnotationData(i_targetList);

                // データファイル作成
                this.m_exportData.CreateDataFile(exportList);

                // 管理データ情報 複製（エクスポートデータ）
                duplicateFavoriteAnnotationDataFolder(i_targetList, this.m_workFolder);

                // エクスポートデータに必要なデータフォルダが揃っているかチェック
                foreach (CDtFavoriteAnnotationData info in exportList)
                {
                    // The data file and the copied folders already exist by the time this check
                    // runs. A failed check therefore throws but leaves those partial export files
                    // in the work folder.
                    if (checkFavoriteAnnotationDataFolder(info) != true)
                    {
                        //エクスポートの対象になるデータが揃っていない場合
                        var errDef = new InvalidOperationException("エクスポート対象のデータがそろっていない");
                        CDtDefines.LOGGER.LogErrorException(errDef);
                        // The same exception is logged and then thrown to the caller. The checks
                        // stop at the first favorite that is incomplete.
                        throw errDef;
                    }
                }

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtFavoriteImportExport." + CIwLogger.GetMethodName("OutputExportFile"));
            }
        }

        /// <summary>
        /// IMPORT処理
        /// </summary>
        /// <returns>IMPORT処理結果</returns>
        public DtSettingImportResultType Import()
        {
            // The result starts as Success, and each later stage runs only while it still is. The
            // first failure decides the returned value.
            DtSettingImportResultType result = DtSettingImportResultType.Success;
            // すでに追加されているものを除く
            List<CDtFavoriteAnnotationData> registFavoriteAnnoList = new List<CDtFavoriteAnnotationData>();
            // Anything added to registFavoriteAnnoList and still in it when the finally runs has
            // its data folder deleted. Stage results and early failures are logged at exit.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtFavoriteImportExport." + CIwLogger.GetMethodName("Import"));

                // データファイルチェック
                if (this.m_exportData.ExistDataFile() != true)
                {
                    // With no data file, nothing else is read, and the result is InvalidDataError.
                    result = DtSettingImportResultType.InvalidDataError;
                }

                // データファイルバージョン確認
                if (result == DtSettingImportResultType.Success)
                {
                    // エクスポートファイルヘッダーを確認
                    try
                    {
                        // CanImportableFileVersion throws when the ExportVersion header is missing
                        // or malformed, and the catch turns that into InvalidDataError. A readable
                        // header with a higher major version gives VersionError instead.
                        if (this.m_exportData.CanImportableFileVersion() != true)
                        {
                            result = DtSettingImportResultType.VersionError;
                        }
                    }
                    catch (Exception)
                    {
                        result = DtSettingImportResultType.InvalidDataError;
                    }
                }

                if (result == DtSettingImportResultType.Success)
                {
                    // エクスポートデータファイルから直接取り出す
                    IList<CDtFavoriteAnnotationData> exportInfoList = this.m_exportData.ReadFavoriteData();

                    // 取り込み対象が見つからない場合
                    if (exportInfoList.Count == 0)
                    {
                        // An export with zero favorites counts as bad data, not as
                        // NoImportPossibleData.
                        result = DtSettingImportResultType.InvalidDataError;
                    }
                    else
                    {
                        // XMLファイル確認
                        foreach (CDtFavoriteAnnotationData exportInfo in exportInfoList)
                        {
                            // A favorite that fails canImport is skipped without changing the
                            // result. A registered duplicate, for example, is just left out.
                            if (this.canImport(exportInfo))
                            {
                                // The favorite is added before its folder is copied. If the copy
                                // or the check then fails, the finally removes that folder as
                                // well.
                                registFavoriteAnnoList.Add(exportInfo);

                                // お気に入りアノテーションIDのフォルダをデータフォルダへ複製する
                                string searchPath = exportInfo.FavoriteAnnotationID;
                                // The source is <work>\Favorite\<ID>, the layout that
                                // duplicateFavoriteAnnotationDataFolder writes during export.
                                string sourcePath = System.IO.Path.Combine(this.m_workFolder, "Favorite", searchPath);
                                string destRootPath = CDtFolderControl.GetFavoriteAnnotationDataPath(searchPath);
                                // copyFolder rethrows I/O errors, so a failed copy ends Import
                                // with an exception. The finally still deletes the folders already
                                // copied for accepted favorites.
                                copyFolder(sourcePath, destRootPath);

                                // データチェック
                                if (checkFavoriteAnnotationDataFolder(exportInfo) != true)
                                {
                                    result = DtSettingImportResultType.InvalidDataError;
                                    // Stops at the first favorite whose copied data is incomplete.
                                    // Every favorite accepted so far stays in the list and is
                                    // cleaned up in the finally, so no partial import is left
                                    // behind.
                                    break; //途中でやめる
                                }
                            }
                        }
                    }
                    // 取り込み結果の登録
                    if (result == DtSettingImportResultType.Success)
                    {
                        //追加分が無い場合
                        if (registFavoriteAnnoList.Count == 0)
                        {
                            // Reached when every favorite was skipped, for example because each ID
                            // is already registered.
                            result = DtSettingImportResultType.NoImportPossibleData;
                        }
                        else
                        {
                            //取り込む対象が見つかっていれば、登録実施
                            this.m_userDataControl.RegisterFavoriteAnnotation(registFavoriteAnnoList);
                            // Clearing the list after registration is what stops the finally from
                            // deleting the folders that were just registered. Without this line, a
                            // successful import would remove its own data.
                            registFavoriteAnnoList.Clear();
                        }
                    }
                }
            }
            finally
            {
                // The result is logged before cleanup runs, so the log shows the outcome even if
                // the deletion below fails.
                CDtDefines.LOGGER.LogFunctionEnd("CDtFavoriteImportExport." + CIwLogger.GetMethodName("Import"), "Return = {0}", result);

                // 途中で処理エラーで終了したときなどを見越して、データフォルダから一時途中保存を削除する
                try
                {
                    // The list still has entries only when registration was not reached: a failed
                    // check, an exception, or a result other than Success.
                    foreach (CDtFavoriteAnnotationData info in registFavoriteAnnoList)
                    {
                        deleteFavoriteAnnotationDataFolder(info.FavoriteAnnotationID);
                    }
                }
                catch (Exception ex)
                {
                    // Deletion errors are logged and swallowed so that they never replace the
                    // returned result or an exception that is already leaving the method.
                    CDtDefines.LOGGER.LogErrorException(ex);
                }
            }

            // Possible values: Success, InvalidDataError, VersionError or NoImportPossibleData.
            // Any other failure arrives as an exception.
            return result;
        }

        /// <summary>
        /// お気に入りアノテーション管理データをディレクトリ間で複製する
        /// （存在が確認できている物を対象とする）
        /// </summary>
        /// <param name="i_targetList">複製対象</param>
        /// <param name="i_destinationPath">複製先</param>
        private static void duplicateFavoriteAnnotationDataFolder(IList<string> i_targetList, string i_destinationPath)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtFavoriteImportExport." + CIwLogger.GetMethodName("duplicateFavoriteAnnotationDataFolder"), "Argument1 = {0} : Argument2 = {1}", i_targetList, i_destinationPath);

                // Each ID's folder is copied from the data area to <dest>\Favorite\<ID>. A missing
                // source folder makes GetFiles in copyFolder throw, which ends the export.
                foreach (string favoriteAnnotationID in i_targetList)
                {
                    string sourceFolder = CDtFolderControl.GetFavoriteAnnotationDataPath(favoriteAnnotationID);
                    string destFolder = System.IO.Path.Combine(i_destinationPath, "Favorite", favoriteAnnotationID);
                    copyFolder(sourceFolder, destFolder);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFavoriteImportExport." + CIwLogger.GetMethodName("duplicateFavoriteAnnotationDataFolder"));
            }
        }

        /// <summary>
        /// ディレクトリ間で複製する
        /// </summary>
        /// <param name="i_sourceFolder">コピー対象</param>
        /// <param name="i_destinationFolder">コピー後</param>
        private static void copyFolder(string i_sourceFolder, string i_destinationFolder)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtFavoriteImportExport." + CIwLogger.GetMethodName("copyFolder"), "Argument1 = {0} : Argument2 = {1}", i_sourceFolder, i_destinationFolder);

                //コピー先フォルダが存在するかどうか、無ければ作成する
                if (!System.IO.Directory.Exists(i_destinationFolder))
                {
                    // CreateDirectory also creates any missing parent folders, so the "Favorite"
                    // folder appears with the first copy.
                    System.IO.Directory.CreateDirectory(i_destinationFolder);
                }

                var fromFile = new System.IO.DirectoryInfo(i_sourceFolder);
                // Only files directly inside the source folder are copied. Subfolders and their
                // contents are not.
                foreach (System.IO.FileInfo fi in fromFile.GetFiles())
                {
                    string pathName = System.IO.Path.Combine(i_destinationFolder, fi.Name);
                    // Overwrite is enabled, so exporting again into the same work folder replaces
                    // files that have the same name.
                    fi.CopyTo(pathName, true);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // A bare throw keeps the original exception and stack trace for the caller after
                // logging it.
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFavoriteImportExport." + CIwLogger.GetMethodName("copyFolder"));
            }
        }

        /// <summary>
        /// お気に入りアノテーションIDに対するフォルダの削除
        /// </summary>
        /// <param name="i_favoriteId">お気に入りアノテーションID</param>
        private static void deleteFavoriteAnnotationDataFolder(string i_favoriteId)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtFavoriteImportExport." + CIwLogger.GetMethodName("deleteFavoriteAnnotationDataFolder"), "Argument1 = {0}", i_favoriteId);

                // The folder path is derived from the ID alone. The delete is recursive, and a
                // folder that does not exist is silently ignored.
                var fromFile = new System.IO.DirectoryInfo(CDtFolderControl.GetFavoriteAnnotationDataPath(i_favoriteId));
                if (fromFile.Exists)
                {
                    fromFile.Delete(true);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFavoriteImportExport." + CIwLogger.GetMethodName("deleteFavoriteAnnotationDataFolder"));
            }
        }

        /// <summary>
        /// お気に入りアノテーション管理データに漏れが無いかを確認する
        /// </summary>
        /// <param name="i_checkData">確認対象お気に入りデータID</param>
        /// <returns><c>true</c> : データが揃っている<br/>
        /// <c>false</c> : データが揃っていない</returns>
        private bool checkFavoriteAnnotationDataFolder(CDtFavoriteAnnotationData i_checkData)
        {
            // Starts as true, and each failed check sets it to false. Both checks always run, so
            // one call can log both problems.
            bool result = true;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtFavoriteImportExport." + CIwLogger.GetMethodName("checkFavoriteAnnotationDataFolder"), "Argument1 = {0}", i_checkData);

                // The data itself is validated by the manager, separately from the files on disk.
                if (CDtFavoriteAnnotationControl.ValidateFavoriteAnnotationData(i_checkData) == false)
                {
                    result = false; //データの不備
                }

                // ボタンイメージの存在確認
                string checkPath = CDtFolderControl.GetFavoriteAnnotationDataPath(i_checkData.FavoriteAnnotationID);
                // The folder counts as complete only if the button image, named by the manager,
                // exists in the favorite's data-area folder. During export this checks the source
                // folder, not the copy in the work folder.
                string checkFileName = m_userDataControl.GetFavoriteAnnotationButtonImageFileName();
                if (System.IO.File.Exists(System.IO.Path.Combine(checkPath, checkFileName)) == false)
                {
                    result = false; //ボタンイメージがない
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFavoriteImportExport." + CIwLogger.GetMethodName("checkFavoriteAnnotationDataFolder"), "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// データに問題がないかを確認する
        /// </summary>
        /// <param name="i_checkData">確認対象お気に入りデータ職種</param>
        /// <returns><c>true</c> : 読み込み可能<br/>
        /// <c>false</c> : 読み込み不可能</returns>
        private bool canImport(CDtFavoriteAnnotationData i_checkData)
        {
            bool importable = false;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtFavoriteImportExport." + CIwLogger.GetMethodName("canImport"), "Argument1 = {0}", i_checkData);

                //同じIDが存在しているかを確認する（IDはフォルダ名として使用するため、単一のフォルダ名であることも確認する）
                if (isFolderName(i_checkData.FavoriteAnnotationID) &&
                    this.m_userDataControl.HasFavoriteAnnotationIndex(i_checkData.FavoriteAnnotationID) == false)
                {
                    // The ID becomes a folder name, so it must be a single valid name and must not
                    // already be in the registered index. For example, "fav01" passes, but "a\b"
                    // fails because of the separator.
                    importable = true;
                }

                //UnknownAnnotationSettingsを含むか確認する(取り扱いが不正なデータ)
                if (importable == true)
                {
                    // GetType().Equals matches the exact type only, so a subclass of
                    // CDtUnknownAnnotationSettings would not trigger a rejection.
                    IEnumerable<CDtFavoriteAnnotationChildData> unknownArAnnotationSettingList = from child
                                                                                                 in i_checkData.FavoriteAnnotationChildList
                                                                                                 where child.AnnotationSettings.GetType().Equals(typeof(CDtUnknownAnnotationSettings))
                                                                                                 select child;
                    if (unknownArAnnotationSettingList != null && unknownArAnnotationSettingList.Any() == true)
                    {
                        // A single unknown-settings child makes the whole favorite unimportable.
                        importable = false;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFavoriteImportExport." + CIwLogger.GetMethodName("canImport"), "Return = {0}", importable);
            }

            return importable;
        }

        /// <summary>
        /// 単一のフォルダ名として使用できるかを確認する
        /// </summary>
        /// <param name="i_name">確認対象名</param>
        /// <returns><c>true</c> : 使用可能<br/>
        /// <c>false</c> : 使用不可能</returns>
        private static bool isFolderName(string i_name)
        {
            // Examples: "" fails; " .. " trims to nothing and fails; "a:b" fails on an invalid
            // character where ':' is one; "fav01" passes. Trim removes spaces and dots only at the
            // two ends.
            return !string.IsNullOrEmpty(i_name)
                && i_name.Trim(' ', '.').Length != 0
                && i_name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) < 0;
        }

        #endregion

        #region Nested Type

        /// <summary>
        /// お気に入りアノテーション エクスポート内容.
        /// </summary>
        private class CDtFavoriteExportDataFile
        {
            #region Member
            /// <summary>エクスポートファイルバージョン(大)</summary>
            private const int EXPORT_MAJOR_VERSION = 1;
            /// <summary>エクスポートファイルバージョン(小)</summary>
            private const int EXPORT_MINOR_VERSION = 0;
            /// <summary>データファイル名</summary>
            private const string DATAFILE_NAME = "FavoriteAnnotation.xml";

            /// <summary>データファイルフルパス</summary>
            private string m_dataFilePath;
            #endregion

            #region csttype

            /// <summary>
            /// お気に入りアノテーション Root要素.
            /// </summary>
            private enum DtFavoriteExportTag
            {
                /// <summary>エクスポートバージョン情報</summary>
                ExportVersion,
            }
            #endregion

            #region Constructor
            /// <summary>
            /// Constructor
            /// </summary>
            private CDtFavoriteExportDataFile()
            {
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="i_workFolder">作業フォルダー</param>
            public CDtFavoriteExportDataFile(string i_workFolder)
            {
                // The data file always sits directly in the work folder under this fixed name, for
                // both export and import.
                this.m_dataFilePath = System.IO.Path.Combine(i_workFolder, DATAFILE_NAME);
            }
            #endregion

            #region Methods
            /// <summary>
            /// データファイル作成
            /// </summary>
            public void CreateDataFile(IList<CDtFavoriteAnnotationData> i_exportList)
            {
                try
                {
                    // The manager creates the file first. It is then reloaded below so the version
                    // header can be added in front of the other content.
                    CDtFavoriteAnnotationControl.MakeFavoriteAnnotationDataFile(this.m_dataFilePath);

                    XmlDocument toDocument = this.getDocument();

                    // 初期情報の作成
                    XmlNode exportVersion = CDtFavoriteAnnotationControl.MakeFavoriteAnnotationDocumentNode(toDocument, XmlNodeType.Element, DtFavoriteExportTag.ExportVersion.ToString());
                    // With the constants 1 and 0 this writes "1.0", using the invariant culture so
                    // the '.' separator matches what the version parser expects.
                    exportVersion.InnerText = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.{1}", EXPORT_MAJOR_VERSION, EXPORT_MINOR_VERSION);
                    // Inserting the header as the root element's first child keeps it ahead of the
                    // index and data that are written afterward.
                    toDocument.DocumentElement.InsertBefore(exportVersion, toDocument.DocumentElement.FirstChild);

                    // 再度保存
                    CIwFile.Save(toDocument, this.m_dataFilePath);

                    // お気に入りアノテーション情報
                    CDtFavoriteAnnotationControl.WriteFavoriteAnnotationIndex(i_exportList, this.m_dataFilePath);

                    // お気に入りアノテーション内容作成
                    CDtFavoriteAnnotationControl.WriteFavoriteAnnotationData(i_exportList, this.m_dataFilePath);

                }
                catch (Exception ex)
                {
                    // Logs the failure and rethrows it unchanged. A partly written data file may
                    // remain.
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
            }

            /// <summary>
            /// データファイル読み込み
            /// </summary>
            /// <returns>External Header Information</returns>
            public IList<CDtFavoriteAnnotationData> ReadFavoriteData()
            {
                // The index is read first, and the same list is then passed on to read the
                // favorite contents from the same file.
                IList<CDtFavoriteAnnotationData> dataList = CDtFavoriteAnnotationControl.ReadFavoriteAnnotationIndex(new List<string>(), this.m_dataFilePath);
                CDtFavoriteAnnotationControl.ReadFavoriteAnnotationData(dataList, this.m_dataFilePath);
                return dataList;
            }

            /// <summary>
            /// データファイル存在チェック
            /// </summary>
            /// <returns>データファイル有無</returns>
            public bool ExistDataFile()
            {
                // Only existence is checked here. Content and version are checked separately.
                return System.IO.File.Exists(this.m_dataFilePath);
            }

            /// <summary>
            /// データファイル バージョンチェック
            /// </summary>
            /// <returns>True, if ImportしてOK</returns>
            public bool CanImportableFileVersion()
            {
                bool enable = false;

                // These start at MaxValue and are replaced only when parsing succeeds. If parsing
                // fails, the method throws before the values are used.
                int major = int.MaxValue;
                int minor = int.MaxValue;
                if (this.getExportFileVersion(ref major,ref minor) == true)
                {
                    // Only the major version is compared and the minor one is ignored. For
                    // example, "1.7" is importable, while "2.0" returns false.
                    if (major <= EXPORT_MAJOR_VERSION)
                    {
                        enable = true;
                    }
                }
                else
                {
                    // A missing or empty header, or one without a '.', is reported as an
                    // exception, which Import turns into InvalidDataError.
                    throw new System.IO.InvalidDataException("<ExportVersion>のデータが不正");
                }

                return enable;
            }

            /// <summary>
            /// Documentを取得する
            /// </summary>
            /// <returns>Document</returns>
            private XmlDocument getDocument()
            {
                XmlDocument xmldocument = new XmlDocument();
                // The file is reloaded from disk on every call, so the version read always
                // reflects what is currently on disk.
                CIwFile.Load(ref xmldocument, this.m_dataFilePath, false);
                return xmldocument;
            }

            /// <summary>
            /// データファイルバージョンを取得
            /// </summary>
            /// <param name="io_major">データファイルバージョン(大)</param>
            /// <param name="io_minor">データファイルバージョン(小)</param>
            /// <returns>True if取得成功</returns>
            public bool getExportFileVersion(ref int io_major,ref int io_minor)
            {
                bool enable = false;
                XmlNode exportVersion = CDtFavoriteAnnotationControl.GetFavoriteAnnotationNode(getDocument().DocumentElement, DtFavoriteExportTag.ExportVersion.ToString());
                if (null != exportVersion && false == string.IsNullOrEmpty(exportVersion.InnerText))
                {
                    // Splits on '.' and ignores any parts after the second, so "1.0.3" gives 1 and
                    // 0. A non-numeric part such as "a.0" makes int.Parse throw.
                    string[] versions = exportVersion.InnerText.Split(new char[] {'.'});
                    if (null != versions && 2 <= versions.Length)
                    {
                        io_major = int.Parse(versions[0], System.Globalization.CultureInfo.InvariantCulture);
                        io_minor = int.Parse(versions[1], System.Globalization.CultureInfo.InvariantCulture);
                        enable = true;
                    }
                }

                // False means the header is missing, empty or has only one part, such as "1". In
                // that case the ref values are left unchanged.
                return enable;    
            }
            #endregion
        }
        #endregion

    }
}
