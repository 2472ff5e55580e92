/*
 * Builds icon-bearing display entries for libraries and exports a user-chosen subset of them to a
 * settings file. CDtLibraryDisplay pairs a library with a 16×16 icon, and falls back to a shared
 * undefined-library image when the library's "off" icon cannot be found.
 * CDtLibraryExporter.ExportSettingAsync runs on the UI thread: it shows a selection dialog and a
 * save dialog, then hands the target path and the chosen libraries to a BackgroundWorker. The
 * worker writes Cabinets.xml, LibraryConfiguration.xml and per-plugin config files into the
 * exporter's work folder, then calls CreateExportFile. The completion handler restores the cursor
 * kept in a shared field and shows a message only on failure. Each XML file puts its content under
 * an Export root with Version elements carrying a format version.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Xml;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.SettingImportExportLib;
using Selnevel.elroVo.CommonUI.SettingImportExport;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// Support class for library display.
    /// </summary>
    public class CDtLibraryDisplay
    {
        #region Constructor
        /// <summary>
        /// Initialize the CDtLibraryDisplay.
        /// </summary>
        /// <param name="iconSourcePath">(In) Path of Icon Image source.</param>
        /// <param name="library">(In) Library data.</param>
        public CDtLibraryDisplay(string iconSourcePath, CDtLibraryData library)
        {
            // The library is stored as given, null included; ConvertToLibraryDisplay passes null
            // through when it is called with null.
            LibraryData = library;
            // The image is loaded at the 16×16 size set by RESOLUTION_X and RESOLUTION_Y.
            // ConvertToLibraryDisplay replaces a path whose file is missing with a fallback path
            // before calling this.
            IconImage = CDtIconManager.LoadIcon(iconSourcePath, RESOLUTION_X, RESOLUTION_Y);
        }
        #endregion Constructor

        #region Constant
        /// <summary>
        /// Resolution X
        /// </summary>
        public const int RESOLUTION_X = 16;
        /// <summary>
        /// Resolution Y
        /// </summary>
        public const int RESOLUTION_Y = 16;
        #endregion Constant

        #region Property
        /// <summary>
        /// Instace of library.
        /// </summary>
        public CDtLibraryData LibraryData { get; set; }

        /// <summary>
        /// Image source of icon.
        /// </summary>
        public BitmapImage IconImage { get; set; }

        #endregion Property

        #region Method
        #region Public
        /// <summary>
        /// Convert to display instance.
        /// </summary>
        /// <param name="lib">(In) Instance of library.</param>
        /// <returns></returns>
        public static CDtLibraryDisplay ConvertToLibraryDisplay(CDtLibraryData lib)
        {
            // An empty starting value makes File.Exists below return false, so a null library or
            // one without an "off" icon goes straight to the fallback image.
            string path = "";
            if ((lib != null) && lib.IconGroupEx.ContainsKey("off"))
            {
                // Only the "off" entry of IconGroupEx is used for the list icon.
                path = lib.IconGroupEx["off"].Path;
            }

            // This also covers an "off" entry whose file is no longer on disk: the stored path is
            // discarded and the fallback is used.
            if (!File.Exists(path))
            {
                // The fallback is Image/ico_library_undefined.png under the "Browser" common
                // application data folder for the current locale, joined with the platform
                // separator. Its existence is not checked here.
                path = CIwAppEnvironment.GetCommonAppDataPath(
                    "Browser", LocaleType.Current)
                    + Path.DirectorySeparatorChar
                    + "Image"
                    + Path.DirectorySeparatorChar
                    + "ico_library_undefined.png";
            }

            // lib may be null here, which gives a display entry with the fallback icon and null
            // LibraryData.
            return new CDtLibraryDisplay(path, lib);
        }

        #endregion Public
        #endregion Method
    }

    /// <summary>
    /// The processing class of Library export.
    /// </summary>
    public class CDtLibraryExporter
    {
        #region constValue
        /// <summary>Plugin config へ格納する identify を切り抜く文字列</summary>
        private const string TRIM_PLUGINCONFIG_SELNEVEL = "Selnevel.";
        /// <summary>
        /// Only the length of this text (14 characters) matters, just as only the 9-character
        /// length of TRIM_PLUGINCONFIG_SELNEVEL does.
        /// </summary>
        private const string TRIM_PLUGINCONFIG_ACCESSINFO = ".CDtAccessInfo";
        /// <summary>Cabinets.xml 判定用のタグ</summary>
        private const string XML_ROOTNODE_CABINETS = "Cabinets";
        /// <summary>LibraryConfiguration.xml 判定用のタグ</summary>
        private const string XML_ROOTNODE_LIBRARYCONFIGURATION = "Configuration";
        #endregion

        /// <summary>Owner Window</summary>
        private Window m_ownerWindow = null;
        /// <summary>default Cursor</summary>
        private Cursor m_defaultCursor = null;
        /// <summary>elrovo_browser UI glossary resource.</summary>
        private ResourceDictionary m_glossaryResource = null;
        /// <summary>Glossary resource Property</summary>
        private ResourceDictionary GlossaryResource
        {
            // Built on first access and then reused for the exporter's lifetime, so the glossary
            // file is merged only once per instance.
            get
            {
                if (m_glossaryResource == null)
                {
                    m_glossaryResource = new ResourceDictionary();
                    // Merging gl_elrovo_browser.xaml makes the GL_FLV_* keys used for dialog
                    // titles and the default file name resolvable through this dictionary.
                    CDtGlossaryHelper.AddGlossaryResource(m_glossaryResource.MergedDictionaries, "gl_elrovo_browser.xaml");
                }
                return m_glossaryResource;
            }
        }

        #region constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_ownerWindow">Owner window</param>
        public CDtLibraryExporter(Window i_ownerWindow)
        {
            // The owner window is the parent of both dialogs and the target of the wait cursor,
            // and it supplies the Dispatcher the worker uses. ExportSettingAsync returns false at
            // once when it is null.
            this.m_ownerWindow = i_ownerWindow;
        }
        #endregion

        #region pubilcメソッド
        /// <summary>
        /// Library export.
        /// </summary>
        /// <param name="i_bindLibraryList">Library list</param>
        /// <returns>Result</returns>
        public bool ExportSettingAsync(ObservableCollection<CDtLibraryDisplay> i_bindLibraryList)
        {
            // result turns true only once the worker has been started. The outcome of the export
            // itself arrives later in exportRunWorkerCompletedHandler, not in this return value.
            bool result = false;
            try
            {
                CDtLogging.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(ExportSettingAsync)),
                null, null);
                // With no window or nothing to export, false is returned without showing any
                // dialog.
                if (m_ownerWindow == null || i_bindLibraryList == null || i_bindLibraryList.Count < 1)
                {
                    return result;
                }

                // Null means the user dismissed the selection dialog; an empty list means nothing
                // was chosen. In either case the save dialog is skipped and false is returned.
                IList<CDtLibraryData> targetLibraryList = selectExportItems(i_bindLibraryList);

                if (targetLibraryList != null && targetLibraryList.Count > 0)
                {
                    
                    using (System.Windows.Forms.SaveFileDialog saveDialog = new System.Windows.Forms.SaveFileDialog())
                    {
                        saveDialog.Title = GlossaryResource["GL_FLV_0050_0001"] as string;
                        // The filter header comes from the application resources, not from the
                        // glossary. getFilterString turns it into "header|pattern" and uses
                        // *.iwdtsa when the header carries no pattern of its own.
                        string defaultFilter = Application.Current.TryFindResource("GL_SIE_0004_0004") as string;
                        saveDialog.Filter = getFilterString(defaultFilter, "*.iwdtsa");
                        // The default name is the glossary text GL_FLV_0050_0003 plus the .iwdtsa
                        // extension, offered in the user's Documents folder.
                        saveDialog.FileName = (GlossaryResource["GL_FLV_0050_0003"] as string) + ".iwdtsa";
                        saveDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

                        // A cancel in the save dialog ends here with false and leaves the cursor
                        // untouched.
                        if (saveDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            // 現在のカーソルを保持する。
                            m_defaultCursor = this.m_ownerWindow.Cursor;
                            try
                            {
                                // The wait cursor stays set after this method returns.
                                // exportRunWorkerCompletedHandler restores m_defaultCursor when
                                // the worker finishes.
                                this.m_ownerWindow.Cursor = Cursors.Wait;

                                using (BackgroundWorker worker = new BackgroundWorker())
                                {
                                    // Both handlers are attached before RunWorkerAsync so that the
                                    // completion handler cannot be missed.
                                    worker.DoWork += new DoWorkEventHandler(exportDoWorkHandler);
                                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(exportRunWorkerCompletedHandler);
                                    // The argument order matters: the file name comes first and
                                    // the library list second. exportDoWorkHandler checks for
                                    // exactly two entries, a non-empty string and a non-empty
                                    // IList<CDtLibraryData>.
                                    worker.RunWorkerAsync(new object[] { saveDialog.FileName, targetLibraryList });
                                }
                            }
                            catch (System.InvalidOperationException ex)
                            {
                                // If the worker cannot be started, the cursor is put back and
                                // false is returned without a message box.
                                CDtLogging.LogErrorException(ex);
                                // カーソルを元に戻す
                                this.m_ownerWindow.Cursor = m_defaultCursor;
                                return result;
                            }

                            // This is reached only after RunWorkerAsync has returned, so true
                            // means the export started, not that it succeeded.
                            result = true;
                        }
                    }
                }

                return result;
            }
            catch (System.Exception ex)
            {
                // 失敗時は、エラーメッセージを表示し終了
                CDtLogging.LogErrorException(ex);
                m_ownerWindow.Cursor = m_defaultCursor;
                // The message file is loaded before ShowMessageBox so that MG_SIE_0016 can be
                // resolved; ELMD000307 is passed as its argument.
                loadSIELibXml();
                CDtMessageBoxHelper.ShowMessageBox(m_ownerWindow, false, "MG_SIE_0016", new object[] { "ELMD000307" });
                return result;
            }
            finally
            {
                // Logs the returned flag on every exit path, including the early returns.
                CDtLogging.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(ExportSettingAsync)),
                "Return = {0}", result);
            }
        }
        #endregion
        #region privateメソッド
        /// <summary>
        /// Judgment of selection of export item.
        /// </summary>
        /// <param name="i_libraryList">Library list.</param>
        /// <returns>Selected library list.</returns>
        private IList<CDtLibraryData> selectExportItems(ObservableCollection<CDtLibraryDisplay> i_libraryList)
        {
            // 出力対象のKey\valueは固定なので、この中身を書き換えない
            Collection<CDtExportSelectItem> selectItemList = new Collection<CDtExportSelectItem>();
            // One select item is built per display entry. LibraryRootPath is the ID matched back
            // after the dialog, and DisplayName is the text shown.
            foreach (CDtLibraryDisplay item in i_libraryList)
            {
                CDtExportSelectItem selectItem = new CDtExportSelectItem();
                selectItem.ID = item.LibraryData.LibraryRootPath;
                selectItem.Name = item.LibraryData.DisplayName;
                selectItemList.Add(selectItem);
            }
            CDtExportSelectDialog selectDialog =
                new CDtExportSelectDialog(this.m_ownerWindow,
                GlossaryResource["GL_FLV_0047_0001"] as string,
                GlossaryResource["GL_FLV_0047_0002"] as string,
                selectItemList);
            // ShowDialog returns a nullable bool, and only an explicit true counts as
            // confirmation. Closing the window gives a result that is not true, and the method
            // returns null.
            bool? dialogResult = selectDialog.ShowDialog();
            if (dialogResult.HasValue && dialogResult.Value == true)
            {
                // 選択されたアイテムからライブラリを検索してリストを作成する。
                Collection<CDtLibraryData> targetLibraryList = new Collection<CDtLibraryData>();
                // Results follow the order of SelectedItems. Each selected ID is matched against
                // root paths ignoring case, and the inner break keeps only the first display entry
                // that matches.
                foreach (CDtExportSelectItem item in selectDialog.SelectedItems)
                {
                    foreach (CDtLibraryDisplay lib in i_libraryList)
                    {
                        if (item.ID.Equals(lib.LibraryData.LibraryRootPath, StringComparison.OrdinalIgnoreCase))
                        {
                            targetLibraryList.Add(lib.LibraryData);
                            break;
                        }
                    }
                }
                // This list may be empty if the user confirmed with nothing selected; the caller
                // then skips the save dialog.
                return targetLibraryList;
            }
            return null;
        }

        /// <summary>
        /// Do work event proc of backgroundworker.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void exportDoWorkHandler(object sender, DoWorkEventArgs e)
        {
            // 結果となるインスタンス
            CDtImportExportResult exportResult = new CDtImportExportResult();
            // Runs on the worker thread. Every outcome, including thrown exceptions, is recorded
            // in exportResult, which the finally block stores in e.Result, so the completion
            // handler receives a CDtImportExportResult.
            try
            {
                // 引数チェック
                object[] param = e.Argument as object[];

                // Validation failures throw ArgumentException, which the first catch below maps to
                // error code ELMD000304.
                if (param == null || param.Length != 2)
                {
                    throw new ArgumentException("args is illegal.");
                }

                string destPath = param[0] as string;
                IList<CDtLibraryData> exportLibraryList = param[1] as IList<CDtLibraryData>;

                if (string.IsNullOrEmpty(destPath))
                {
                    throw new ArgumentException("destPath is illegal.");
                }

                if (exportLibraryList == null || exportLibraryList.Count == 0)
                {
                    throw new ArgumentException("libraries is illegal.");
                }

                CDtLogging.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(exportDoWorkHandler)),
                    "Argument1 = {0} : Argument2 = {1}", destPath, exportLibraryList.Count);

                // エクスポート処理のインスタンス化
                using (CDtSettingExport exporter = new CDtSettingExport())
                {
                    // This is assigned inside the Dispatcher lambdas. Invoke blocks until the
                    // lambda has run on the UI thread, so the value is already set when it is read
                    // below.
                    CDtExportResult exportResult2 = null;
                    // 作業フォルダ生成
                    m_ownerWindow.Dispatcher.Invoke(new Action(() => { exportResult2 = exporter.Initialize(destPath, "Library", m_ownerWindow); }));

                    // Any result other than OK from Initialize is treated as a user cancel: no XML
                    // is written and no error code is set.
                    if (exportResult2.Result != DtExportResultKinds.OK)
                    {
                        // ユーザキャンセル時は、処理なしで終了
                        exportResult.Result = DtImportExportResultKinds.Cancel;
                        return;
                    }

                    // Cabinets.Xml 生成
                    if (!this.createExportCabinetsXml(exporter.WorkFolderPath, exportLibraryList))
                    {
                        // Each step writes into exporter.WorkFolderPath and stops the export if it
                        // fails. The failing step is identified only by its error code: 301 for
                        // Cabinets.xml, 302 for LibraryConfiguration.xml and 303 for the plugin
                        // config files. All three share the same message ID.
                        exportResult.ErrorMessageID = "MG_SIE_0016";
                        exportResult.ErrorCode = "ELMD000301";
                        return;
                    }

                    // LibraryConfiguration.Xml 生成
                    if (!this.createLibraryConfigurationXml(exporter.WorkFolderPath, exportLibraryList))
                    {
                        exportResult.ErrorMessageID = "MG_SIE_0016";
                        exportResult.ErrorCode = "ELMD000302";
                        return;
                    }

                    // その他Xml 生成
                    if (!createOtherXml(exporter.WorkFolderPath, exportLibraryList))
                    {
                        exportResult.ErrorMessageID = "MG_SIE_0016";
                        exportResult.ErrorCode = "ELMD000303";
                        return;
                    }

                    // Zip化
                    m_ownerWindow.Dispatcher.Invoke(new Action(() => { exportResult2 = exporter.CreateExportFile(); }));
                    // CreateExportFile also runs on the UI thread. A non-OK result is recorded as
                    // Cancel, not as a failure, so no message box appears for it.
                    if (exportResult2.Result == DtExportResultKinds.OK)
                    {
                        exportResult.Result = DtImportExportResultKinds.Success;
                    }
                    else
                    {
                        exportResult.Result = DtImportExportResultKinds.Cancel;
                    }
                }
            }
            catch (ArgumentException ex)
            {
                // Argument problems, whether from the checks above or raised inside a called step,
                // get ELMD000304; every other exception falls to the next catch and gets
                // ELMD000305.
                CDtLogging.LogErrorException(ex);
                exportResult.ErrorMessageID = "MG_SIE_0016";
                exportResult.ErrorCode = "ELMD000304";
            }
            catch (System.Exception ex)
            {
                CDtLogging.LogErrorException(ex);
                exportResult.ErrorMessageID = "MG_SIE_0016";
                exportResult.ErrorCode = "ELMD000305";
            }
            finally
            {
                // This is set in finally so that the early returns above also hand their result to
                // the completion handler.
                e.Result = exportResult;
                CDtLogging.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(exportDoWorkHandler)));
            }
        }

        /// <summary>
        /// RunWorkerCompleted event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void exportRunWorkerCompletedHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // The worker is started from the UI thread, so this handler runs there as well and
                // can touch the cursor and show the message box directly.
                CDtLogging.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(exportRunWorkerCompletedHandler)),
                    "Argument1 = {0}", e.Error != null);
                // カーソルを元に戻す
                m_ownerWindow.Cursor = m_defaultCursor;

                // エクスポート結果により、フィードバックメッセージの表示
                CDtImportExportResult exportResult = e.Result as CDtImportExportResult;
                // Only a CDtImportExportResult is acted on; any other Result value ends the
                // handler with nothing more than the cursor restored.
                if (exportResult != null)
                {
                    // 失敗のみメッセージを表示、成功時はメッセージなし
                    if (DtImportExportResultKinds.Failure.Equals(exportResult.Result))
                    {
                        // 失敗メッセージと、エラーコードを表示する。
                        loadSIELibXml();
                        string errorMessageID = null;
                        string errorCode = null;
                        // Uses the message ID and code the worker recorded when a message ID is
                        // present; otherwise it falls back to MG_SIE_0016 with ELMD000306.
                        if (exportResult != null && !string.IsNullOrEmpty(exportResult.ErrorMessageID))
                        {
                            errorMessageID = exportResult.ErrorMessageID;
                            errorCode = exportResult.ErrorCode;
                        }
                        else
                        {
                            errorMessageID = "MG_SIE_0016";
                            errorCode = "ELMD000306";
                        }
                        // The error code is passed as the single format argument of the message.
                        CDtMessageBoxHelper.ShowMessageBox(m_ownerWindow, false, errorMessageID, new object[] { errorCode });
                    }
                }
            }
            finally
            {
                CDtLogging.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(exportRunWorkerCompletedHandler)));
            }
        }

        /// <summary>
        /// Create filter string.
        /// </summary>
        /// <param name="i_filterHeader">Filter header.</param>
        /// <param name="i_defaultFilterFooter">Default filter footer.</param>
        /// <returns></returns>
        public static string getFilterString(string i_filterHeader, string i_defaultFilterFooter)
        {
            // A null or empty header is returned unchanged, with no pattern appended.
            if (string.IsNullOrEmpty(i_filterHeader))
            {
                return i_filterHeader;
            }

            // '|'が含まれているならそのまま。
            if (i_filterHeader.Contains("|"))
            {
                // A header that already holds a '|' is treated as a complete filter.
                return i_filterHeader;
            }

            // '|'がなく、'('を持っている場合は、()の中からフィルタを取り出してくる。
            if (i_filterHeader.Contains("("))
            {
                // The pattern is taken from between the last '(' and the last ')'. For example,
                // "Settings (*.a,*.b)" gives start 10 and end 17, so the footer is "*.a,*.b". That
                // becomes "*.a;*.b", and the result is "Settings (*.a,*.b)|*.a;*.b".
                int start = i_filterHeader.LastIndexOf('(') + 1;
                int end = i_filterHeader.LastIndexOf(')');
                try
                {
                    // With no ')' end is -1, and with a ')' before the last '(' end is below
                    // start. Either way the length is negative, Substring throws
                    // ArgumentOutOfRangeException, the error is logged, and the default footer is
                    // used.
                    string footer = i_filterHeader.Substring(start, end - start);
                    if (footer.Contains(","))
                    {
                        // コネクタを;に置換する。
                        footer = footer.Replace(',', ';');
                    }
                    return i_filterHeader + "|" + footer;
                }
                catch (ArgumentOutOfRangeException oore)
                {
                    CDtLogging.LogErrorException(oore);
                }
            }

            // This is reached when there is no '(' or the bracket could not be read. For example,
            // "Settings" with "*.iwdtsa" becomes "Settings|*.iwdtsa".
            return i_filterHeader + "|" + i_defaultFilterFooter;
        }
        #region Xml
        /// <summary>
        /// Create Cabinets.Xml.
        /// </summary>
        /// <param name="i_workingXmlPath">Path of Xml maker folder in work folder.</param>
        /// <param name="i_exportLibraryList">List of library.</param>
        private bool createExportCabinetsXml(string i_workingXmlPath, IList<CDtLibraryData> i_exportLibraryList)
        {
            // Returns true only when Cabinets.xml exists after saving. Any exception is logged and
            // leaves the result false.
            CDtLibraryData library = null;
            MemoryStream xmlStrem = null;
            XmlTextWriter writer = null;
            bool readonlyAttribute = false;
            try
            {
                xmlStrem = new MemoryStream();
                // The XML is built in memory as UTF-8 and then written to disk in one step by
                // SaveXmlFile.
                writer = new XmlTextWriter(xmlStrem, Encoding.UTF8);

                // 整形したXmlを出力する。
                writer.Formatting = Formatting.Indented;

                // Passing true adds standalone="yes" to the XML declaration.
                writer.WriteStartDocument(true);

                // isFirst makes appendCompatibleNode open the Export root only before the first
                // Version; later versions become sibling Version elements under it.
                bool isFirst = true;
                foreach (string version in CDtSettingImportExportUtility.CabinetsXmlVersionList)
                {
                    CDtLibraryExporter.appendCompatibleNode(writer, version, isFirst);
                    if (isFirst)
                    {
                        isFirst = false;
                    }
                    // The resulting shape is Export > Version value=v > Cabinets > one entry per
                    // library, repeated for each version in CabinetsXmlVersionList.
                    // WriteLibraryData chooses each library's form for that version.
                    writer.WriteStartElement(XML_ROOTNODE_CABINETS);

                    for (int i = 0; i < i_exportLibraryList.Count; i++)
                    {
                        library = i_exportLibraryList[i];
                        CDtLibraryManager.WriteLibraryData(writer, library, version);
                    }
                    // Closes Cabinets; the next line closes the Version opened by
                    // appendCompatibleNode.
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                // Closes the Export root opened on the first pass.
                writer.WriteEndElement();


                writer.WriteEndDocument();
                writer.Flush();

                // バイナリをセーブする。
                byte[] saveData = xmlStrem.ToArray();

                string path = Path.Combine(i_workingXmlPath, "Cabinets.xml");
                CDtCommonFunctions.SaveXmlFile(saveData, path);

                // Success is judged by the file being present after the save, not by any return
                // value from SaveXmlFile.
                readonlyAttribute = File.Exists(path);
                if (!readonlyAttribute)
                {
                    CDtLogging.LogError("Cabinets.Xml not create. Path={0}", path);
                }
            }
            catch (System.Exception exc)
            {
                CDtLogging.LogErrorException(exc);
            }
            finally
            {
                // ストリームライターをクローズする。
                if (writer != null)
                {
                    // Closing the writer also closes the MemoryStream beneath it, so the stream
                    // reference is cleared to skip the second dispose below. The stream is
                    // disposed directly only when the writer was never created.
                    writer.Close();
                    xmlStrem = null;
                }

                // ストリームライター用のストリームをクローズする。
                if (xmlStrem != null)
                {
                    xmlStrem.Dispose();
                }

                CDtLogging.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(createExportCabinetsXml)));
            }
            return readonlyAttribute;
        }

        /// <summary>
        /// Create LibraryConfiguration.Xml.
        /// </summary>
        /// <param name="i_workingXmlPath">作業フォルダ内のXML作成用Path.</param>
        /// <param name="i_exportLibraryList">エクスポート対象のライブラリリスト.</param>
        private bool createLibraryConfigurationXml(string i_workingXmlPath, IList<CDtLibraryData> i_exportLibraryList)
        {
            // 維持している情報
            CDtXmlSerializableDictionary currentConfig = CDtLibraryConfigurationManager.LoadFromXml();
            // 出力しようとしているライブラリー
            CDtXmlSerializableDictionary targetConfig = new CDtXmlSerializableDictionary();

            // Keeps only stored configuration entries whose key matches the root path of an
            // exported library, ignoring case. For example, stored keys for A, B and C, with A and
            // C exported, give a two-entry targetConfig.
            foreach (KeyValuePair<string, object> pair in currentConfig)
            {
                foreach (CDtLibraryData library in i_exportLibraryList)
                {
                    // Null or empty keys never match.
                    if (!string.IsNullOrEmpty(pair.Key) && pair.Key.Equals(library.LibraryRootPath, StringComparison.OrdinalIgnoreCase))
                    {
                        targetConfig.Add(pair.Key, pair.Value);
                        break;
                    }
                }
            }

            bool readonlyAttribute = false;
            // When no entries match, no file is written and the method returns true, so libraries
            // without stored configuration do not stop the export.
            if (targetConfig.Count >= 1)
            {
                MemoryStream xmlStrem = null;
                XmlTextWriter writer = null;

                try
                {
                    xmlStrem = new MemoryStream();
                    writer = new XmlTextWriter(xmlStrem, Encoding.UTF8);

                    // 整形したXmlを出力する。
                    writer.Formatting = Formatting.Indented;

                    writer.WriteStartDocument(true);

                    // Unlike Cabinets.xml, this file is written for the single version "1.0", with
                    // the shape Export > Version value="1.0" > Configuration.
                    appendCompatibleNode(writer, "1.0", true);
                    writer.WriteStartElement(XML_ROOTNODE_LIBRARYCONFIGURATION);

                    // バージョン以外は同じ。
                    foreach (string key in targetConfig.Keys)
                    {
                        // Each value is expected to be a nested CDtXmlSerializableDictionary; if
                        // it is not, the as cast passes null on to WriteLibraryConfiguration.
                        CDtXmlSerializableDictionary config = targetConfig[key] as CDtXmlSerializableDictionary;
                        CDtLibraryConfigurationManager.WriteLibraryConfiguration(writer, config, key);
                    }

                    // These three closes end Configuration, Version and Export, in that order.
                    writer.WriteEndElement();
                    writer.WriteEndElement();

                    writer.WriteEndElement();
                    writer.WriteEndDocument();

                    writer.Flush();

                    // バイナリをセーブする。
                    byte[] saveData = xmlStrem.ToArray();

                    string path = Path.Combine(i_workingXmlPath, "LibraryConfiguration.xml");
                    CDtCommonFunctions.SaveXmlFile(saveData, path);

                    // Returns true only if the file exists after saving; exceptions are logged and
                    // leave the result false.
                    readonlyAttribute = File.Exists(path);
                    if (!readonlyAttribute)
                    {
                        CDtLogging.LogError("LibraryConfiguration.Xml not create. Path={0}", path);
                    }
                }
                catch (System.Exception exc)
                {
                    CDtLogging.LogErrorException(exc);
                }
                finally
                {
                    // ストリームライターをクローズする。
                    if (writer != null)
                    {
                        // Stream handling follows createExportCabinetsXml: the writer's Close also
                        // closes the stream.
                        writer.Close();
                        xmlStrem = null;
                    }

                    // ストリームライター用のストリームをクローズする。
                    if (xmlStrem != null)
                    {
                        xmlStrem.Dispose();
                    }

                    CDtLogging.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(createLibraryConfigurationXml)));
                }
            }
            else
            {
                // でーたなしもOKとする。
                readonlyAttribute = true;
            }
            return readonlyAttribute;
        }

        /// <summary>
        /// Create other file.
        /// </summary>
        /// <param name="i_workingXmlPath">作業フォルダのパス</param>
        /// <param name="i_exportLibraryList">エクスポートライブラリ</param>
        private static bool createOtherXml(string i_workingXmlPath, IList<CDtLibraryData> i_exportLibraryList)
        {
            // readonlyAttribute carries this method's success flag through the loop below.
            bool readonlyAttribute = false;
            // エクスポートライブラリからプラグインコンフィグの場所を取得してくる
            IList<string> pluginList = new List<string>();
            // Each distinct AccessInfoType, compared exactly and case-sensitively, names one
            // plugin configuration to export. Libraries that share a plugin therefore produce a
            // single file.
            foreach (CDtLibraryData library in i_exportLibraryList)
            {
                if (!pluginList.Contains(library.AccessInfoType))
                {
                    pluginList.Add(library.AccessInfoType);
                }
            }

            // Only an empty library list can leave this empty. That case returns false, which
            // exportDoWorkHandler reports as ELMD000303.
            if (pluginList.Count < 1)
            {
                CDtLogging.LogError("Failed to get AccessInfoType.");
                return readonlyAttribute;
            }

            // Records whether any plugin config file was found; the result rule at the end depends
            // on it.
            bool isPluginConfigXmlExistence = false;

            foreach(string accessInfoACI in pluginList)
            {
                // AccessInfoType is cut by length, not by matching text: 9 characters are dropped
                // from the front and 14 from the end, then ".Config.xml" is added. For example,
                // "Selnevel.Foo.Bar.CDtAccessInfo" becomes "Foo.Bar.Config.xml". A value shorter
                // than 23 characters throws ArgumentOutOfRangeException here, outside the try
                // below. exportDoWorkHandler catches that as an ArgumentException and reports
                // ELMD000304.
                string accessInfo = accessInfoACI.Remove(0, TRIM_PLUGINCONFIG_SELNEVEL.Length);
                string pluginConfigFileName = accessInfo.Remove(accessInfo.Length - TRIM_PLUGINCONFIG_ACCESSINFO.Length) + ".Config.xml";

                // The folder constant and the file name are joined by plain concatenation, with no
                // separator added here.
                string pluginConfigPath = CDtSettingImportExportUtility.FOLDER_PATH_PLUGINCONFIG + pluginConfigFileName;

                // Plugins whose config file is absent are skipped without a log entry.
                if (File.Exists(pluginConfigPath))
                {
                    isPluginConfigXmlExistence = true;
                    XmlDocument pluginConfigDocument = new XmlDocument();
                    try
                    {
                        // The source document is loaded once and copied into every version section
                        // below.
                        CIwFile.Load(ref pluginConfigDocument, pluginConfigPath, false);

                        XmlDocument exportXml = new XmlDocument();

                        // The output keeps the source file name but is saved into the work folder.
                        XmlDeclaration dec = exportXml.CreateXmlDeclaration("1.0", "utf-8", null);
                        exportXml.AppendChild(dec);

                        foreach (string version in CDtSettingImportExportUtility.PluginConfigXmlVersionList)
                        {
                            // The first call creates the Export root, and each call adds a new
                            // Version element. The document becomes Export > Version(v1) > copy,
                            // Version(v2) > copy, and so on.
                            XmlNode exportCompatibleNode = CDtLibraryExporter.getCompatibleNode(exportXml, version);


                            // ImportNode with deep set to true copies the whole source root into
                            // this document. A node owned by pluginConfigDocument could not be
                            // appended here directly.
                            XmlNode newNode = exportXml.ImportNode(pluginConfigDocument.DocumentElement, true);
                            exportCompatibleNode.AppendChild(newNode);

                            // For versions that IsOldVersion judges old against "2.0", the copy is
                            // cut down to its Timeout elements.
                            if (CDtSettingImportExportUtility.IsOldVersion(CDtSettingImportExportUtility.PluginConfigXmlVersionList, "2.0", version))
                            {
                                // Removals are collected first and applied after the loops,
                                // because removing nodes while enumerating ChildNodes would
                                // disturb that enumeration.
                                List<XmlNode> removeNodeList1 = new List<XmlNode>();
                                foreach (XmlNode childNode in newNode.ChildNodes)
                                {
                                    // Children named Timeout are kept whole. For every other
                                    // child, each grandchild not named Timeout is marked for
                                    // removal.
                                    if (!"Timeout".Equals(childNode.Name))
                                    {
                                        List<XmlNode> removeNodeList2 = new List<XmlNode>();
                                        foreach (XmlNode childNode2 in childNode.ChildNodes)
                                        {
                                            if (!"Timeout".Equals(childNode2.Name))
                                            {
                                                removeNodeList2.Add(childNode2);
                                            }
                                        }
                                        // 子供要素を全部削除するなら子供を削減しない
                                        if (removeNodeList2.Count != 0 && (removeNodeList2.Count == childNode.ChildNodes.Count))
                                        {
                                            // If every grandchild is marked, the whole child is
                                            // removed. For example, a child holding Timeout and X
                                            // keeps only Timeout, while a child holding X and Y is
                                            // removed. A child with no grandchildren is left as it
                                            // is.
                                            removeNodeList1.Add(childNode);
                                        }
                                        else
                                        {
                                            foreach (XmlNode removeNode in removeNodeList2)
                                            {
                                                childNode.RemoveChild(removeNode);
                                            }
                                        }
                                    }
                                }

                                foreach (XmlNode removeNode in removeNodeList1)
                                {
                                    newNode.RemoveChild(removeNode);
                                }


                            }

                        }

                        string path = Path.Combine(i_workingXmlPath, pluginConfigFileName);
                        // Success is again judged by the file existing after the save.
                        CIwFile.Save(exportXml, path);
                        readonlyAttribute = File.Exists(path);
                        // A missing output file stops the loop at once with false, and the
                        // remaining plugins are not processed.
                        if (!readonlyAttribute)
                        {
                            CDtLogging.LogError("OtherXml not create. Path={0}", path);
                            return readonlyAttribute;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // A load or save error also ends the whole method with false.
                        CDtLogging.LogErrorException(ex);
                        readonlyAttribute = false;
                        return readonlyAttribute;
                    }
                }
            }

            // When no plugin config file existed at all, the export still counts as successful. If
            // any existed and the loop finished, every save passed its check, because a failed
            // check returns false earlier.
            if (!isPluginConfigXmlExistence && !readonlyAttribute)
            {
                readonlyAttribute = true;
            }

            return readonlyAttribute;
        }

        /// <summary>
        /// Append new XMLNode version number.
        /// </summary>
        /// <param name="i_writer">Inpu for writer.</param>
        /// <param name="i_version">Version.</param>
        /// <param name="i_isNeedRootNode">RootNode:"Export" is Need or Not.</param>
        private static void appendCompatibleNode(XmlTextWriter i_writer, string i_version, bool i_isNeedRootNode)
        {
            // Only the first call for a document opens the Export root. Every call opens a Version
            // element with the given value, and both elements are left open for the caller to
            // close.
            if (i_isNeedRootNode)
            {
                i_writer.WriteStartElement("Export");
            }
            i_writer.WriteStartElement("Version");
            i_writer.WriteAttributeString("value", i_version);
        }

        /// <summary>
        /// Output node if no node.
        /// </summary>
        /// <param name="io_exportXml">出力先XmlNode</param>
        /// <param name="i_version">バージョン</param>
        /// <returns>指定のバージョンの XmlNode</returns>
        private static XmlNode getCompatibleNode(XmlDocument io_exportXml, string i_version)
        {
            // The existing root is reused after the first call; the first call creates Export as
            // the document root.
            XmlElement root = io_exportXml.DocumentElement;
            if (root == null)
            {
                root = io_exportXml.CreateElement("Export");
                io_exportXml.AppendChild(root);
            }
            // A new Version element is appended on every call, even for a version that is already
            // present.
            XmlElement exportCompatibleNode = io_exportXml.CreateElement("Version");
            exportCompatibleNode.SetAttribute("value", i_version);
            root.AppendChild(exportCompatibleNode);
            return exportCompatibleNode;
        }
        #endregion Xml

        /// <summary>
        /// load XML file to get MessageBox content
        /// </summary>
        private static void loadSIELibXml()
        {
            // Load Message
            string appName = Application.Current.FindResource("GL_ELROVO_BROWSER_APPNAME") as string;
            // Loads the message definitions that ShowMessageBox reads, using the application name
            // from resource GL_ELROVO_BROWSER_APPNAME. It is called just before each error message
            // box in this class.
            CDtMessageBoxHelper.LoadXml("ms_elrovo_import_export_tool.xml", appName);
        }
        #endregion
    }
}
