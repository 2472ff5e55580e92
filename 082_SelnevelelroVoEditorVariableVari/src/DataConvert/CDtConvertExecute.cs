/*
 * Applies a saved variable-data definition (VFDF XML) to the editor. The constructor parses the
 * definition file, and ConvertData then may switch the variable database, rebuilds field state
 * page by page on an STA thread, and, for embedded data, rewrites the database paths, image files
 * and CSV. The public class keeps the parsed definition, database, field dictionary and
 * RichTextBox across calls, and puts the page list in a static field that the UI-thread step
 * reads. CDtEmbeddedConvertExecute handles the embedded case: it points the database at an output
 * VDF.csv, sets the image fields' folder, appends a format-based extension to referenced image
 * files, rewrites the CSV as quoted tab-separated UTF-16 text and updates Schema.ini. On failure
 * ConvertData logs, clears the database and field dictionary, and rethrows.
 */
#region using directives

using Selnevel.elroVo.Editor.Variable.Common;
using Selnevel.elroVo.Editor.Variable.VariableLib.Common;
using Selnevel.elroVo.Editor.Variable.VariableLib.DataBase;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Imaging = System.Drawing.Imaging;

#endregion
namespace Selnevel.elroVo.Editor.Variable.VariableLib.DataConvert
{
    /// <summary>
    /// 変数データの設定を実行するクラスです。
    /// </summary>
    /// <remarks>
    /// 変数データの設定をファイルからロードして処理を実行します。
    /// </remarks>
    public class CDtConvertExecute
    {
        #region Variable Definition
        /// <summary>
        /// Target control passed through to CDtUsuallyConvertExecute.ConvertFieldData. When it is
        /// null, PreConvertFieldData does no field conversion at all.
        /// </summary>
        private System.Windows.Controls.RichTextBox    m_RichTextBox;

        /// <summary>
        /// Database that ConvertData may switch to the definition's file or DSN and that Clear
        /// re-initialises. For embedded data it is later repointed to the output CSV.
        /// </summary>
        private CDtVariableDataBase                     m_VariableDataBase;
        private CDtFieldDictionary                      m_FieldDictionary;
        /// <summary>
        /// Static, so it is shared by every instance. ConvertData replaces it just before
        /// PreConvertFieldData reads it, so that order must be kept.
        /// </summary>
        private static Collection<CDtVariableBinderPage>s_Pages;

        /// <summary>
        /// Parsed definition set once by the constructor. Every later method reads it and assumes
        /// it is non-null.
        /// </summary>
        private CDtVFDFData                             m_VFDFData;

        /// <summary>
        /// Carries a failure out of PreConvertFieldData, which may run on the dispatcher thread,
        /// back to ConvertData, which rethrows it.
        /// </summary>
        private Exception m_Exception;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_VFDFXmlFilePath"></param>
        /// <param name="i_rtb"></param>
        /// <param name="i_variableDataBase"></param>
        /// <param name="i_fieldDictionary"></param>
        public CDtConvertExecute(
            string                  i_VFDFXmlFilePath,
            RichTextBox             i_rtb,
            CDtVariableDataBase     i_variableDataBase,
            CDtFieldDictionary      i_fieldDictionary )
        {
            // The try/finally only pairs the start and end log entries. An exception from opening
            // or parsing the file still reaches the caller, and no instance is created.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                                                    i_VFDFXmlFilePath, i_rtb, i_variableDataBase, i_fieldDictionary);
                m_RichTextBox           = i_rtb;
                m_VariableDataBase      = i_variableDataBase;
                m_FieldDictionary       = i_fieldDictionary;

                // The stream is closed as soon as parsing finishes, so the definition file is not
                // held open for the object's lifetime.
                using (FileStream fs = new FileStream(i_VFDFXmlFilePath, FileMode.Open, FileAccess.Read))
                {
                    m_VFDFData = CDtVFDFXmlManager.ReadVFDFXml(fs);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// 画像データを含んだVFDF(.vdf2)であるかを取得する。
        /// </summary>
        /// <returns></returns>
        public bool IsDataEmbeded()
        {
            // Any value of IsDataEmbeded other than 1, including 0, counts as not embedded.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                bool isDataEmbeded = false;
                if (m_VFDFData.IsDataEmbeded == 1)
                {
                    isDataEmbeded = true;
                }
                return isDataEmbeded;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// サポートしている拡張子のデータベースファイルであるかを取得する。
        /// </summary>
        /// <returns></returns>
        public bool IsSupportedDB()
        {
            // Lets ConvertData skip switching the database for file types the conversion does not
            // handle.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // No file name or DSN in the definition means there is nothing to reject, so it
                // counts as supported.
                if (string.IsNullOrEmpty(m_VFDFData.FileNameOrDSN))
                {
                    return true;
                }

                // The extension is lower-cased first, so "Data.XLSX" gives ".xlsx" and passes. A
                // name with no extension gives "" and fails, and ".mdb" also fails.
                string strExt = Path.GetExtension(m_VFDFData.FileNameOrDSN).ToLowerInvariant();
                if ( strExt == ".xls"
                  || strExt == ".xlsx"
                  || strExt == ".xlsb"
                  || strExt == ".xlsm"
                  || strExt == ".txt"
                  || strExt == ".csv"
                    )
                {
                    return true;
                }
                return false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 変数データ設定をロードします。
        /// </summary>
        /// 
        /// <param name="i_fieldIDsPageList">
        /// 第１引数には、ページ毎の文書フィールドIDのリストが渡されます。
        /// </param>
        public void ConvertData(Dictionary<int, Collection<String>> i_fieldIDsPageList)
        {
            // エンベッド(画像データを含んだVFDF(.vdf2))のデータ
            ConvertData(i_fieldIDsPageList, "", "", "", "");
        }

        /// <summary>
        /// 変数データ設定をロードします。
        /// </summary>
        /// 
        /// <param name="i_fieldIDsPageList">
        /// 第１引数には、ページ毎の文書フィールドIDのリストが渡されます。
        /// </param>
        /// <param name="i_tmpFolderPath">
        /// エンベッド(画像データを含んだVFDF(.vdf2))の場合で、一時領域のFolderPath。null以外が来たらエンベッド扱いなのでm_OutputFolderPathはnull以外が来る。
        /// </param>
        /// <param name="i_tmpImageFolderPath">
        /// エンベッド(画像データを含んだVFDF(.vdf2))の場合で、一時領域にコピーされている画像ファイルの格納先。
        /// </param>
        /// <param name="i_outputFolderPath">
        /// 変数データベースのFolderPath ※ i_tmpFolderPath以下に格納されている想定。これがnull以外が来てキャンセルフラグがTRUEならCSVデータの書き出しを行う。
        /// </param>
        /// <param name="i_outputImageFolderPath">
        /// 利用するイメージファイルの絶対パスが格納されているフォルダ。イメージフィールドの設定イメージフィールド設定のイメージフォルダに設定する。m_TmpImageFolderPath以下に格納されている想定。
        /// </param>
        public void ConvertData(Dictionary<int, Collection<String>> i_fieldIDsPageList,
                                string i_tmpFolderPath, string i_tmpImageFolderPath,
                                string i_outputFolderPath, string i_outputImageFolderPath)
        {
            // Runs three stages in a fixed order: database switch, field rebuild, then embedded
            // post-processing. The embedded stage depends on the fields and database the first two
            // left behind.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                                                    i_fieldIDsPageList, i_tmpFolderPath, i_outputFolderPath);

                // 変数DB用のデータベース情報が存在するかを判別
                if (m_VariableDataBase != null)
                {
                    // For embedded data without an output folder, the database is not switched to
                    // the definition's source. The embedded stage then resets it instead. The
                    // one-argument overload passes "" and so takes that path.
                    if (m_VFDFData.IsDataEmbeded == 0 || !string.IsNullOrEmpty(i_outputFolderPath))
                    {
                        // 対応しているデータベースか確認
                        if (IsSupportedDB())
                        {
                            // データベースの指定があれば変更する
                            CDtUsuallyConvertExecute.ConvertDBData(m_VariableDataBase, m_VFDFData.FileNameOrDSN, m_VFDFData.RecordPreview);
                        }
                    }
                }

                // 変数フィールドと定義情報から、フィールドの状態を生成(ファイルの内容から生成しているのでフィールドのIDは振りなおされる)
                if (m_FieldDictionary != null && i_fieldIDsPageList != null && m_VFDFData.FieldProperties != null)
                {
                    // Builds one page per dictionary entry in enumeration order. The int key is
                    // not used, only the field-ID list.
                    Collection<CDtVariableBinderPage> pages = new Collection<CDtVariableBinderPage>();
                    foreach (var fieldIDs in i_fieldIDsPageList)
                    {
                        CDtVariableBinderPage p = new CDtVariableBinderPage(fieldIDs.Value);
                        pages.Add(p);
                    }

                    // Must be set before PreConvertFieldData runs, because that method reads the
                    // static field rather than a parameter.
                    s_Pages = pages;

                    // CurrentDispatcher returns, or creates, the dispatcher of the calling thread.
                    // Its apartment state decides whether the UI-bound conversion can run in
                    // place.
                    Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
                    // On an STA thread the conversion runs directly. Otherwise it is marshalled to
                    // the application's dispatcher. Either way any exception it captured is
                    // rethrown here.
                    // This is reset so that a failure from an earlier call is not rethrown.
                    m_Exception = null;
                    // The RichTextBox work needs an STA thread. On any other thread the call is
                    // marshalled to the application's dispatcher.
                    if (dispatcher.Thread.GetApartmentState() == System.Threading.ApartmentState.STA)
                    {
                        PreConvertFieldData();
                    }
                    else
                    {
                        ConvertFieldDataHandler h = new ConvertFieldDataHandler(PreConvertFieldData);
                        // Invoke is synchronous, so m_Exception is already set, if it ever is,
                        // when the check below runs.
                        System.Windows.Application.Current.Dispatcher.Invoke(h);
                    }
                    if (m_Exception != null)
                    {
                        throw m_Exception;
                    }
                }

                // VFDFバージョンが2(エンベッド)の場合は、アップデートの後に、DBのパスを置き換え、CSVファイルの出力と、フィールドで格納された情報を削除し、一時領域に格納された画像ファイルを出力先にコピーする。
                if (m_VFDFData.IsDataEmbeded == 1)
                {
                    // Runs only for embedded data. It receives the same four folder arguments
                    // unchanged, and these are empty strings when the one-argument overload was
                    // used.
                    CDtEmbeddedConvertExecute.ConvertEmbeddedData(i_tmpFolderPath, i_tmpImageFolderPath, i_outputFolderPath, i_outputImageFolderPath, m_VariableDataBase, m_FieldDictionary);
                }
            }
            catch (Exception ex)
            {
                // Any failure from any stage rolls back by re-initialising the database and
                // emptying the field dictionary. The original exception is then rethrown with its
                // stack trace kept.
                CDtDefines.Logger.LogErrorException(ex);
                Clear();
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        public void Clear()
        {
            // Resets both shared objects that ConvertData modifies. Callers use it to undo a
            // partial conversion.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                m_VariableDataBase.Initialize();
                m_FieldDictionary.FieldDictionary.Clear();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Parameterless delegate type so that PreConvertFieldData can be passed to
        /// Dispatcher.Invoke.
        /// </summary>
        private delegate void ConvertFieldDataHandler();
        /// <summary>
        /// Exceptions are logged and stored in m_Exception rather than thrown. The caller checks
        /// that field. With no RichTextBox, this method does nothing.
        /// </summary>
        private void PreConvertFieldData()
        {
            // Exceptions are logged and stored here instead of being thrown, because a throw on
            // the dispatcher thread would not come back to ConvertData in the same way.
            try
            {
                if (m_RichTextBox != null)
                {
                    bool isTextFile = false;
                    // Only the current database file's extension is checked. A DSN or an empty
                    // path leaves isTextFile false.
                    string strDBFilePath = m_VariableDataBase.FilePath;
                    // A path that Path.GetExtension rejects is only logged, and conversion goes on
                    // treating the source as non-text.
                    try
                    {
                        if (!string.IsNullOrEmpty(strDBFilePath))
                        {
                            string strExt = Path.GetExtension(strDBFilePath).ToLowerInvariant();
                            // The comparison is case-sensitive, but the extension was already
                            // lower-cased, so "A.CSV" counts as text.
                            if (string.Equals(strExt, ".txt") || string.Equals(strExt, ".csv"))
                            {
                                // テキスト・カンマ区切りテキスト(CSV)
                                isTextFile = true;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                    }

                    // Uses the pages published in s_Pages by ConvertData plus the definition's
                    // field properties and default format. isTextFile tells the converter the
                    // source is .txt/.csv.
                    CDtUsuallyConvertExecute.ConvertFieldData(m_FieldDictionary, s_Pages, m_RichTextBox, m_VFDFData.FieldProperties, m_VFDFData.DefaultFormat, isTextFile);
                    return;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                m_Exception = ex;
            }
        }
    }

    /// <summary>
    /// Post-processing for embedded (.vdf2) data. It works on a temporary CSV and image folder and
    /// repoints the database and image fields to output locations.
    /// </summary>
    internal class CDtEmbeddedConvertExecute
    {
        /// <summary>
        /// Name of the CSV in both the temporary and output folders. It is also the Schema.ini
        /// section name and the database table name.
        /// </summary>
        private const string CSV_FILENAME = "VDF.csv";
        private const string INI_FILENAME = "Schema.ini";

        #region Embedded
        /// <summary>
        /// The database is repointed first. Image settings, image renaming and the CSV rewrite
        /// follow, and that stage does nothing unless the temporary image folder exists.
        /// </summary>
        internal static void ConvertEmbeddedData(string i_tmpFolderPath, string i_tmpImageFolderPath, string i_outputFolderPath, string i_outputImageFolderPath,
                                        CDtVariableDataBase i_variableDataBase, CDtFieldDictionary i_fieldDictionary)
        {
            ConvertEmbeddedDBData(i_variableDataBase, i_outputFolderPath);
            ConvertEmbeddedImageFieldAndFile(i_fieldDictionary, i_tmpFolderPath, i_tmpImageFolderPath, i_outputFolderPath, i_outputImageFolderPath);
        }

        private static void ConvertEmbeddedDBData(CDtVariableDataBase i_database, string i_outputFolderPath)
        {
            // With an output folder, the file path, actual path and table name all refer to
            // outputFolder\VDF.csv. With no output folder, the database is detached instead.
            if (!string.IsNullOrEmpty(i_outputFolderPath))
            {
                string csvFilePath = Path.Combine(i_outputFolderPath, CSV_FILENAME);
                i_database.FilePath = csvFilePath;
                i_database.ActualFilePath = csvFilePath;
                i_database.CurrentTableName = CSV_FILENAME;
            }
            else
            {
                // 元VDFファイルが格納されていたフォルダに含まれる格納ファイルだけ参照する
                ResetDBData(i_database);
            }
        }

        /// <summary>
        /// Clears the path and table and drops any filtering settings, since they would refer to
        /// the detached source.
        /// </summary>
        private static void ResetDBData(CDtVariableDataBase i_variableDataBase)
        {
            i_variableDataBase.FilePath = string.Empty;
            i_variableDataBase.CurrentTableName = string.Empty;
            i_variableDataBase.FilteringSettings.Clear();
        }

        /// <summary>
        /// Reads VDF.csv and writes Schema.ini in the temporary folder, not the output folder.
        /// Nothing at all is done when the temporary image folder is missing, as with an empty
        /// path.
        /// </summary>
        private static void ConvertEmbeddedImageFieldAndFile(CDtFieldDictionary i_FieldDictionary, string i_tmpFolderPath, string i_tmpImageFolderPath,
                                    string i_outputFolderPath, string i_outputImageFolderPath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                string csvPath = Path.Combine(i_tmpFolderPath, CSV_FILENAME);
                string iniPath = Path.Combine(i_tmpFolderPath, INI_FILENAME);

                if (System.IO.Directory.Exists(i_tmpImageFolderPath))
                {
                    CDtCsvTable csvTable;
                    Collection<string> dbFieldNameAtImageField;
                    try
                    {
                        // Undo/redo recording is suspended while image settings are changed, and
                        // the finally block always resumes it even when a setting throws.
                        CDtUndoRedoManager.GetInstance().StartNotUndoRedo();
                        dbFieldNameAtImageField = new Collection<string>();
                        // Each image field gets the output image folder, and its bound database
                        // column name is collected once. Two fields on the same column give one
                        // entry.
                        foreach (CDtField field in i_FieldDictionary.FieldDictionary.Values)
                        {
                            CDtImageField imageFiled = field as CDtImageField;
                            if (imageFiled != null)
                            {
                                CDtImageSetting setting = ((CDtImageFieldProperty)imageFiled.GetProperty()).ImageSetting;
                                setting.ImageFolderPath = i_outputImageFolderPath;

                                imageFiled.SetImageSetting(setting);

                                string dbFieldName = setting.ImageDBField.DBFieldName;
                                if (!dbFieldNameAtImageField.Contains(dbFieldName))
                                {
                                    dbFieldNameAtImageField.Add(dbFieldName);
                                }
                            }
                        }
                    }
                    finally
                    {
                        CDtUndoRedoManager.GetInstance().EndNotUndoRedo();
                    }

                    // The table is read before the rename step, because that step rewrites
                    // image-column cells in this in-memory copy. The copy is then written back
                    // over the CSV.
                    csvTable = GetCSVTable(csvPath);

                    ConvertEmbeddedImageFile(i_tmpImageFolderPath, dbFieldNameAtImageField, csvTable);
                    ConvertEmbeddedCSVFile(csvPath, csvTable);
                    // CharacterSet Unicode matches the UTF-16 encoding that ConvertEmbeddedCSVFile
                    // writes.
                    NativeMethods.WritePrivateProfileString(CSV_FILENAME, "CharacterSet", "Unicode", iniPath);
                    // The date format is meant to match the "yyyy-MM-dd HH:mm:ss" text GetCSVTable
                    // produces for date columns. Only this second write's result is checked.
                    int writePrivateProfileString = NativeMethods.WritePrivateProfileString(CSV_FILENAME, "DateTimeFormat", "yyyy-MM-dd HH:nn:ss", iniPath);
                    // A result other than 1 is logged and raised as CDtVariableCommonException,
                    // which ConvertData's catch then handles.
                    if (writePrivateProfileString != 1)
                    {
                        CDtDefines.Logger.LogError("Ini edit error");
                        throw new Selnevel.elroVo.Editor.Variable.Common.Exception.CDtVariableCommonException("VRL", MethodBase.GetCurrentMethod());
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// For each image column, renames every referenced file to carry an extension from its
        /// decoded image format and puts the new file name into the table cell.
        /// </summary>
        private static void ConvertEmbeddedImageFile(string imageFolderPath, Collection<string> dbFieldNameAtImageField, CDtCsvTable table)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Maps an original full path to its new file name. The mapping is
                // case-insensitive, so a repeated reference, which no longer exists at the old
                // path, still gets the new name.
                Dictionary<string, string> renamedFiles = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (var column in table.Columns)
                {
                    string correctData = column.Data;
                    // Column names were quote-doubled by GetCorrectData. Undoing that, a""b back
                    // to a"b, lets them match the database field names of the image fields.
                    correctData = correctData.Replace("\"\"", "\"");

                    if (dbFieldNameAtImageField.Contains(correctData))
                    {
                        foreach (var row in column.Rows)
                        {
                            // Path.Combine returns row.Data unchanged when it is rooted, so the
                            // folder check below is what skips absolute paths and "..\" references
                            // outside the folder.
                            string path = Path.Combine(imageFolderPath, row.Data);
                            string pathWithoutImageExt = path;
                            if (!IsPathInFolder(path, imageFolderPath))
                            {
                                continue;
                            }
                            if (renamedFiles.ContainsKey(path))
                            {
                                row.Data = renamedFiles[path];
                                continue;
                            }
                            // Missing files are left as they are, and their cell keeps its
                            // original text.
                            if (File.Exists(path))
                            {
                                // Example: "photo1" decoded as a format whose decoder describes it
                                // as "PNG" becomes "photo1.PNG", and the cell becomes
                                // "photo1.PNG". Disposing the bitmap releases the file before it
                                // is moved.
                                using (System.Drawing.Bitmap image = new System.Drawing.Bitmap(path))
                                {
                                    var codecs = Imaging.ImageCodecInfo.GetImageDecoders();
                                    foreach (var codec in codecs)
                                    {
                                        if (codec.FormatID == image.RawFormat.Guid)
                                        {
                                            string ext = codec.FormatDescription;
                                            path = path + "." + ext;

                                            row.Data = Path.GetFileName(path);
                                        }
                                    }
                                }

                                // Renames the file on disk to match the updated cell, then records
                                // the mapping for later duplicates.
                                File.Move(pathWithoutImageExt, path);
                                renamedFiles[pathWithoutImageExt] = row.Data;
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Appending the separator stops a prefix match across siblings. With folder C:\img, the
        /// file C:\img2\a.png fails and C:\img\a.png passes. An empty folder means the current
        /// directory.
        /// </summary>
        private static bool IsPathInFolder(string i_path, string i_folderPath)
        {
            string folder = Path.GetFullPath(string.IsNullOrEmpty(i_folderPath) ? "." : i_folderPath);
            if (!folder.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                folder += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(i_path);
            return fullPath.StartsWith(folder, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Writes to VDF.csvnew first. File.Replace then swaps it in, keeping the old file as
        /// VDF.csvtmp, which is deleted once the swap succeeds.
        /// </summary>
        private static void ConvertEmbeddedCSVFile(string csvFilePath, CDtCsvTable table)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                string newCsvFilePath = csvFilePath + "new";
                string tmpCsvFilePath = csvFilePath + "tmp";
                using (StreamWriter sw = new StreamWriter(newCsvFilePath, false, System.Text.Encoding.Unicode))
                {
                    string rowStr = "";
                    // The header line has every column name in double quotes, separated by tabs.
                    // For columns A and B it writes "A"<tab>"B".
                    for (int j = 0; j < table.Columns.Count; j++)
                    {
                        rowStr += "\"" + table.Columns[j].Data + "\"";

                        if (j != table.Columns.Count - 1)
                        {
                            rowStr += "\t";
                        }
                    }

                    sw.WriteLine(rowStr);

                    // The row count is taken from the first column. Every column was filled from
                    // the same DataTable rows, so all columns have that count.
                    for (int i = 0; i < table.Columns[0].Rows.Count; i++)
                    {
                        rowStr = "";
                        for (int j = 0; j < table.Columns.Count; j++)
                        {
                            rowStr += "\"" + table.Columns[j].Rows[i].Data + "\"";

                            if (j != table.Columns.Count - 1)
                            {
                                rowStr += "\t";
                            }
                        }

                        sw.WriteLine(rowStr);
                    }
                }

                File.Replace(newCsvFilePath, csvFilePath, tmpCsvFilePath);
                File.Delete(tmpCsvFilePath);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// In-memory copy of the CSV, stored column by column. The row lists of all columns are
        /// parallel, with index i being the same record.
        /// </summary>
        class CDtCsvTable
        {
            public Collection<CDtColumn> Columns { get; set; }

            public CDtCsvTable()
            {
                Columns = new Collection<CDtColumn>();
            }
        }

        /// <summary>
        /// Data holds the quote-escaped header name, and Rows holds that column's cells in record
        /// order.
        /// </summary>
        class CDtColumn
        {
            public Collection<CDtRow> Rows { get; set; }
            public string Data { get; set; }

            public CDtColumn()
            {
                Rows = new Collection<CDtRow>();
            }
        }

        class CDtRow
        {
            public string Data { get; set; }
        }

        /// <summary>
        /// Reads the whole file through CDtVariableDBConnector, using only the first table name it
        /// reports, and copies it into a CDtCsvTable with values escaped for quoted output.
        /// </summary>
        private static CDtCsvTable GetCSVTable(string i_FilePath)
        {
            CDtVariableDBConnector dbConnector = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                dbConnector = new CDtVariableDBConnector();
                dbConnector.Open(i_FilePath);

                // The CSV is expected to expose at least one table. The first name returned is the
                // one that is loaded.
                dbConnector.SetRawDataTable(dbConnector.GetTableNames()[0]);
                DataTable dt = dbConnector.DataTable;

                CDtCsvTable csvTable = new CDtCsvTable();
                foreach (DataColumn dtCol in dt.Columns)
                {
                    CDtColumn col = new CDtColumn();
                    bool isDateTime = false;
                    // Date columns are written in an invariant fixed format so the output does not
                    // depend on the machine's culture settings.
                    if (dtCol.DataType == typeof(DateTime))
                    {
                        // 書きだす際は、日時型の項目の場合はyyyy-MM-dd HH:mm:ssの形で出力する
                        isDateTime = true;
                    }
                    // 列のデータは、ヘッダーが無い場合はColumnN(N=0,1,2...)となる。
                    col.Data = GetCorrectData(dtCol.ColumnName);

                    foreach (DataRow dtRow in dt.Rows)
                    {
                        CDtRow row = new CDtRow();
                        if (isDateTime)
                        {
                            try
                            {
                                // A cell that is not a DateTime, for example DBNull, fails the
                                // cast and is written as blank.
                                DateTime tmp = (DateTime)dtRow[dtCol];
                                row.Data = tmp.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                            }
                            catch (InvalidCastException)
                            {
                                // 時刻以外の値が入っていた場合はブランク
                                row.Data = string.Empty;
                            }
                        }
                        else
                        {
                            // Every non-date cell is written through ToString and quote-doubling,
                            // so DBNull becomes an empty string.
                            row.Data = GetCorrectData(dtRow[dtCol].ToString());
                        }
                        col.Rows.Add(row);
                    }

                    csvTable.Columns.Add(col);
                }

                return csvTable;
            }
            finally
            {
                // The connector is always disposed, even when opening or reading fails.
                if (dbConnector != null)
                {
                    dbConnector.Dispose();
                    dbConnector = null;
                }

                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Doubles every double quote so the value can sit inside the quotes of the CSV written
        /// later. For example, He said "hi" becomes He said ""hi"".
        /// </summary>
        private static string GetCorrectData(string i_Str)
        {
            return i_Str.Replace("\"", "\"\"");
        }
        #endregion
    }
}
