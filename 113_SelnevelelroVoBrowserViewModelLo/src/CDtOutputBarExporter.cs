/*
 * Lets the user pick output bar icons and export their settings into a single file.
 * ExportSettingAsync shows a selection dialog (selectExportItems) and then a save dialog.
 * runExportWorker saves the current cursor, sets the wait cursor and starts a BackgroundWorker
 * with the path and icons. On the worker thread, exportDoWorkHandler initializes a
 * CDtSettingExport and writes up to three XML documents into its work folder: the output bar list,
 * the MailPdf settings and the custom glossary. It then has the exporter build the final file.
 * exportRunWorkerCompletedHandler restores the cursor saved in m_defaultCursor and turns any
 * worker exception into an error message box.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.CommonUI.SettingImportExport;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.SettingImportExportLib;
using Selnevel.elroVo.Common.SettingImportExportLib.Common;
using Selnevel.elroVo.Library.UI;
using Cursor = System.Windows.Input.Cursor;
using Cursors = System.Windows.Input.Cursors;
using MessageBoxImage = System.Windows.MessageBoxImage;
using Window = System.Windows.Window;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// OutputBar Exporter
    /// </summary>
    public class CDtOutputBarExporter
    {
        #region variables

        /// <summary>
        /// OutputBarManager
        /// </summary>
        private CDtOutputBarManager m_manager;

        /// <summary>
        /// 標準のカーソル
        /// </summary>
        /// <remarks>
        /// オーナーViewModelがCursorプロパティを持っていないので、ローカル変数に保持しておく
        /// </remarks>
        private Cursor m_defaultCursor;

        #endregion

        #region constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_manager">OutputBarManager</param>
        internal CDtOutputBarExporter(CDtOutputBarManager i_manager)
        {
            // The manager supplies the controller (owner view model, owner window and Agent) and
            // the UserXmlTable that every later step reads; it is stored without a null check.
            this.m_manager = i_manager;
        }

        #endregion

        #region public method
        /// <summary>
        /// Export setting for OutputBar
        /// </summary>
        /// <returns>If export operation is called return true, else return false.</returns>
        public bool ExportSettingAsync()
        {
            // Only the fall-through and the catch return ret, so it is false on those paths; the
            // dialog-OK path returns runExportWorker's value directly, while finally still logs
            // ret.
            bool ret = false;
            try
            {
                // ローカルログ開始
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    null, new object[] { });

                // エクスポートするアイコンを選択してもらう
                IList<CDtOutputIconViewModel> selectedIcons = this.selectExportItems();
                // Null means the selection dialog was not confirmed, and an empty list means
                // nothing usable was chosen; in both cases the save dialog is never shown and
                // false is returned.
                if (selectedIcons != null && selectedIcons.Count > 0)
                {
                    using (var dialog = new SaveFileDialog())
                    {
                        dialog.Title = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0050_0001");
                        string baseFilter = System.Windows.Application.Current.TryFindResource("GL_SIE_0004_0004") as string;
                        // The filter combines a localized resource string with the *.iwdtsa
                        // pattern; TryFindResource gives null when the key is absent, and that
                        // null is passed on as is.
                        dialog.Filter = CDtBrowserUtility.GetFilterString(baseFilter, "*.iwdtsa");
                        // The proposed file name is a localized base name with the same .iwdtsa
                        // extension used in the filter.
                        dialog.FileName = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0050_0002") + ".iwdtsa";
                        // Personal is the user's documents folder, so the dialog opens there.
                        dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                        // Only OK starts the export, and the returned true means the worker was
                        // launched, not that the file was written.
                        if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            return this.runExportWorker(dialog.FileName, selectedIcons);
                        }
                    }
                }
                return ret;
            }
            catch (Exception exception)
            {
                // Any exception from the selection dialog, the save dialog or starting the worker
                // ends up here and is reported to the user with error code "006".
                CDtDefines.Logger.LogErrorException(exception);
                // エラーメッセージ表示
                this.m_manager.Controller.OwnerViewModel.Cursor = this.m_defaultCursor;

                //  マルチ言語リソースファイル「SettingImportExportLib.xml」を読込む。
                CDtSettingImportExportUtility.LoadSIELibXml();

                // The SettingImportExportLib resource is loaded just before this so the
                // MG_SIE_0016 text can be resolved; the "006" suffix identifies a failure in this
                // method.
                CDtMessageData errorMessage = CDtOutputBarException.GetErrorMessage(
                                                "MG_SIE_0016",
                                                CDtOutputBarException.GetErrorCode("006"));
                CDtBrowserMessageBoxHelper.ShowMessageBox(this.m_manager.Controller.OwnerWindow, errorMessage);

                return ret;
            }
            finally
            {
                // ローカルログ終了
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Return = {0}", new object[] { ret });
            }
        }

        #endregion // public method

        #region private method

        /// <summary>
        /// エクスポートするアイコンを選択してもらう
        /// </summary>
        /// <returns>選択されたアイコン一覧</returns>
        private IList<CDtOutputIconViewModel> selectExportItems()
        {
            // Folders are left out of the list built here, so they can never be selected for
            // export.
            Collection<CDtExportSelectItem> selectItems = new Collection<CDtExportSelectItem>();
            foreach (CDtOutputIconViewModel icon in this.m_manager.Controller.OwnerViewModel.Status.OutputIcons)
            {
                // Keyにnullが入ることを避けるためにフォルダを除外しておく
                if (icon.BaseIconInfo.FunctionName != "UniFlowFolder")
                {
                    // The icon Id is the key the dialog hands back, and it is used below to map
                    // each selected item to its icon again.
                    CDtExportSelectItem item = new CDtExportSelectItem();
                    item.ID = icon.Id;
                    item.Name = icon.DisplayName;
                    selectItems.Add(item);
                }
            }

            // The dialog is owned by the browser window and receives localized title and message
            // strings.
            CDtExportSelectDialog selectDialog = new CDtExportSelectDialog(this.m_manager.Controller.OwnerWindow
                                                                         , CDtBrowserLocalizeData.Instance.GetProperty("GL_OTB_0046_0001")
                                                                         , CDtBrowserLocalizeData.Instance.GetProperty("GL_OTB_0046_0002")
                                                                         , selectItems);
            // ShowDialog returns a nullable bool; only an explicit true counts as confirmation, so
            // false or null both return null.
            bool? result = selectDialog.ShowDialog();
            if (result.HasValue && result.Value)
            {
                Collection<CDtOutputIconViewModel> selectedIcons = new Collection<CDtOutputIconViewModel>();
                foreach (var selectedItem in selectDialog.SelectedItems)
                {
                    // SingleOrDefault throws InvalidOperationException if two icons share an Id,
                    // which ExportSettingAsync catches; an Id with no match is skipped, so the
                    // result can be shorter than the selection.
                    CDtOutputIconViewModel icon = this.m_manager.Controller.OwnerViewModel.Status.OutputIcons.SingleOrDefault(x => x.Id == selectedItem.ID);
                    if (icon != null)
                    {
                        selectedIcons.Add(icon);
                    }
                }

                // The list keeps the order of SelectedItems and may be empty, which the caller
                // treats the same as a cancel.
                return selectedIcons;
            }

            return null;
        }

        /// <summary>
        /// エクスポートを実行する
        /// </summary>
        /// <param name="i_fileName">書き込み先フルパス（出力ファイル名）</param>
        /// <param name="i_selectedIcons">選択されたアイコン一覧</param>
        /// <returns>重複実行が呼ばれていないか</returns>
        private bool runExportWorker(string i_fileName, IList<CDtOutputIconViewModel> i_selectedIcons)
        {
            bool ret = false;
            // The cursor is saved before it is changed, so both the catch below and the completion
            // handler can restore it.
            this.m_defaultCursor = this.m_manager.Controller.OwnerViewModel.Cursor;
            try
            {
                // 別スレッドで実行するので、先にカーソルを変えておく
                this.m_manager.Controller.OwnerViewModel.Cursor = Cursors.Wait;

                // 別スレッドでエクスポートを実行する
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    // DoWork runs on a thread-pool thread, while RunWorkerCompleted is raised
                    // through the synchronization context captured at RunWorkerAsync, which lets
                    // the completion handler touch the cursor and show dialogs.
                    worker.DoWork += this.exportDoWorkHandler;
                    worker.RunWorkerCompleted += this.exportRunWorkerCompletedHandler;
                    // The argument is an object array of exactly two entries, the path and then
                    // the icons; exportDoWorkHandler unpacks them in that order and rejects any
                    // other shape.
                    worker.RunWorkerAsync(new object[] { i_fileName, i_selectedIcons });
                    // True is set as soon as the work is queued; completion is reported only
                    // through exportRunWorkerCompletedHandler.
                    ret = true;
                }
            }
            catch (System.InvalidOperationException exception)
            {
                // Only InvalidOperationException is handled here; the cursor must be restored
                // because the completion handler will not run for work that never started.
                CDtDefines.Logger.LogErrorException(exception);
                this.m_manager.Controller.OwnerViewModel.Cursor = this.m_defaultCursor;
                return ret;
            }

            return ret;
        }

        /// <summary>
        /// 子スレッドでExport処理を実行します。
        /// </summary>
        /// <param name="sender">イベント送出源</param>
        /// <param name="e">イベント情報</param>
        private void exportDoWorkHandler(object sender, DoWorkEventArgs e)
        {
            // Every exception thrown in this method is captured by BackgroundWorker and delivered
            // as e.Error to the completion handler, which is how error codes 001 to 004 reach the
            // user.
            try
            {
                // ローカルログ開始
                object[] argument = e.Argument as object[];
                if (argument == null || argument.Length != 2)
                {
                    throw new System.ArgumentException("args is illegal.");
                }

                // The as casts yield null for wrong types, and the checks below turn that into an
                // ArgumentException.
                string destPath = argument[0] as string;
                IList<CDtOutputIconViewModel> icons = argument[1] as IList<CDtOutputIconViewModel>;

                // 入力値チェック
                if (string.IsNullOrEmpty(destPath))
                {
                    throw new System.ArgumentException("destPath is illegal.");
                }
                if (icons == null || icons.Count == 0)
                {
                    throw new System.ArgumentException("icons is illegal.");
                }

                // The start entry is logged only after validation, so rejected arguments produce
                // just the end entry from finally.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1}", new object[] { destPath, icons.Count });

                // The using disposes the exporter on every exit, including the silent cancel
                // returns and the exceptions below.
                using (CDtSettingExport exporter = new CDtSettingExport())
                {
                    // Export処理の初期化処理
                    CDtExportResult exportResult = null;
                    // Initialize is passed to Controller.Agent.Invoke as an Action; its result is
                    // captured through the exportResult closure variable and read once Invoke
                    // returns.
                    this.m_manager.Controller.Agent.Invoke(
                        new Action(() =>
                        {
                            // Export処理の初期化処理
                            exportResult = exporter.Initialize(destPath, "OutputBar", this.m_manager.Controller.OwnerWindow);
                        }));
                    // Any result other than OK is treated as a cancel: the method returns without
                    // an exception, so the completion handler shows no message.
                    if (exportResult.Result != DtExportResultKinds.OK)
                    {
                        // キャンセルされた場合は処理終了する
                        return;
                    }

                    // UserOutputBarList.xmlを作成する
                    XmlDocument doc = createUserOutpurBarListXml(icons);
                    // Null means an icon was missing from UserXmlTable; the whole export stops
                    // with code "001".
                    if (doc == null)
                    {
                        string suffix = CDtOutputBarException.GetErrorCode("001");
                        throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage(
                                            "MG_SIE_0016",
                                            suffix), suffix);
                    }
                    // UserOutputBarList.xmlファイルを保存する
                    string filePath = Path.Combine(exporter.WorkFolderPath, "UserOutputBarList.xml");
                    CDtXmlFileAccess fileAccess = new CDtXmlFileAccess();
                    // A true result from SaveXmlFile is handled as the failure case here and in
                    // the two later saves, which raise codes 002, 003 and 004 respectively.
                    if (fileAccess.SaveXmlFile(doc, filePath, false))
                    {
                        string suffix = CDtOutputBarException.GetErrorCode("002");
                        throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage(
                                                        "MG_SIE_0016",
                                                        suffix), suffix);
                    }

                    // UserSettings_MailPdf.xmlを作成する
                    doc = createMailPdfSettingXml(icons);

                    // Null means there is no Mail icon, no settings file or no loaded document;
                    // the MailPdf file is then left out and the export goes on.
                    if (doc != null)
                    {
                        // UserSettings_MailPdf.xmlファイルを保存する
                        filePath = Path.Combine(exporter.WorkFolderPath, CDtBrowserDataFileConstants.USER_SETTINGS_MAIL_PDF_XML_FILE_NAME);
                        if (fileAccess.SaveXmlFile(doc, filePath, false))
                        {
                            string suffix = CDtOutputBarException.GetErrorCode("003");
                            throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage(
                                                            "MG_SIE_0016",
                                                            suffix), suffix);
                        }
                    }

                    // UserSettings_CustomGlossary.xmlを作成する
                    doc = createCustomGlossaryXml(icons);

                    // As with MailPdf, a null document just leaves the glossary file out of the
                    // export.
                    if (doc != null)
                    {
                        // UserSettings_CustomGlossary.xmlファイルを保存する
                        filePath = Path.Combine(exporter.WorkFolderPath, CDtBrowserDataFileConstants.USER_SETTINGS_CUSTOM_GLOSSARY_XML_FILE_NAME);
                        if (fileAccess.SaveXmlFile(doc, filePath, false))
                        {
                            string suffix = CDtOutputBarException.GetErrorCode("004");
                            throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage(
                                                            "MG_SIE_0016",
                                                            suffix), suffix);
                        }
                    }

                    // Once the work folder holds all the XML files, CreateExportFile is run
                    // through the same Agent to build the destination file.
                    this.m_manager.Controller.Agent.Invoke(
                        new Action(() =>
                        {
                            // エクスポートファイルを作成する
                            exportResult = exporter.CreateExportFile();
                        }));
                    // A non-OK result here also ends silently; the method has no explicit success
                    // return after this point.
                    if (exportResult.Result != DtExportResultKinds.OK)
                    {
                        // キャンセルされた場合は処理終了する
                        return;
                    }
                }
            }
            finally
            {
                // ローカルログ終了
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// エクスポート処理が終了した際のイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント送出源</param>
        /// <param name="e">イベント情報</param>
        private void exportRunWorkerCompletedHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            // A non-OK exporter result inside DoWork leaves e.Error null, so a user cancel shows
            // nothing here.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Argument1 = {0}", new object[] { (e.Error != null) });

                // カーソルを標準に戻す(必ず動作させるために最初に実行する)
                this.m_manager.Controller.OwnerViewModel.Cursor = this.m_defaultCursor;

                if (e.Error != null)
                {
                    // A CDtOutputBarException already carries message data prepared in DoWork,
                    // with codes 001 to 004.
                    CDtOutputBarException exception = e.Error as CDtOutputBarException;

                    // メッセージ設定
                    CDtMessageData errorMsgData = null;
                    if (exception != null)
                    {
                        errorMsgData = exception.ErrorMessageData;
                    }
                    else
                    {
                        //  マルチ言語リソースファイル「SettingImportExportLib.xml」を読込む。
                        CDtSettingImportExportUtility.LoadSIELibXml();
                        // Any other error, such as the argument checks or a failure inside the
                        // exporter, gets the generic code "005" after the resource file is loaded
                        // so the text can be resolved.
                        string suffix = CDtOutputBarException.GetErrorCode("005");
                        errorMsgData = CDtOutputBarException.GetErrorMessage(
                                                        "MG_SIE_0016",
                                                        suffix);
                    }

                    // The message box is owned by the browser window, and the cursor has already
                    // been restored before it blocks.
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.m_manager.Controller.OwnerWindow, errorMsgData);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// エクスポート対象OutputBar情報XMLを作成します。
        /// </summary>
        /// <param name="i_icons">対象となるOutputIconの一覧</param>
        /// <returns>出力ボタンリスト</returns>
        private XmlDocument createUserOutpurBarListXml(IList<CDtOutputIconViewModel> i_icons)
        {
            // エクスポートするXMLファイルのクラスデータを作る
            XmlDocument doc = new XmlDocument();

            // XML宣言
            XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "utf-8", null);
            // The declaration is set to version 1.0 with utf-8 encoding and is added before any
            // version node.
            doc.AppendChild(xmldecl);

            // 世代ノード
            foreach (string version in CDtSettingImportExportConstants.UserOutputBarListXmlVersionList)
            {
                // Each entry in UserOutputBarListXmlVersionList gets its own compatibility node
                // with a separate OutputButtons element, so the same icon can be written once per
                // version, filtered differently.
                XmlNode versionNode = CDtCompatibleUtility.AppendCompatibleNode(doc, version) as XmlNode;

                // OutputBarノード
                XmlElement outputBar = doc.CreateElement("OutputButtons");
                versionNode.AppendChild(outputBar);

                // ボタンノード
                foreach (CDtOutputIconViewModel icon in i_icons)
                {
                    // The checks are chained, so an EditProperty icon that matches the "3.0" check
                    // is dropped before the "4.0" branch is ever tested.
                    if (CDtCompatibleUtility.IsOldVersion(CDtSettingImportExportConstants.UserOutputBarListXmlVersionList, "3.0", version) &&
                        icon.BaseIconInfo.FunctionName == "EditProperty")
                    {
                        // 3.0版はプロパティボタンをエクスポートしない
                        continue;
                    }
                    else if (CDtCompatibleUtility.IsOldVersion(CDtSettingImportExportConstants.UserOutputBarListXmlVersionList, "4.0", version))
                    {
                        // 4.0版は特定の設定のフォルダはエクスポートしない
                        if (icon.BaseIconInfo.FunctionName == "ActionFolder")
                        {
                            // An ActionFolder is skipped only when its data is
                            // CDtOuterActionFolderIconData with a Move action type; other action
                            // types and other data types are exported.
                            CDtOuterActionFolderIconData actionFolderIconData = icon.OuterIconData as CDtOuterActionFolderIconData;
                            if (actionFolderIconData != null && DtActionType.Move.Equals(actionFolderIconData.ActionType))
                            {
                                continue;
                            }
                        }
                        else if (icon.BaseIconInfo.FunctionName == "EditProperty")
                        {
                            // In this branch an EditProperty icon with a null or empty
                            // PresetProperties list is skipped; an icon with presets is kept.
                            CDtOuterEditPropertyIconData editPropertyIconData = icon.OuterIconData as CDtOuterEditPropertyIconData;
                            if (editPropertyIconData != null && (editPropertyIconData.PresetProperties == null || editPropertyIconData.PresetProperties.Count == 0))
                            {
                                continue;
                            }
                        }
                    }

                    // The stored XML for each icon is looked up by its BaseIconInfo and copied
                    // into this document so it can be appended.
                    if (this.m_manager.UserXmlTable.ContainsKey(icon.BaseIconInfo))
                    {
                        IXPathNavigable iNode = CDtOutputBarManager.CopyToXmlNode(this.m_manager.UserXmlTable[icon.BaseIconInfo], doc);
                        outputBar.AppendChild(iNode as XmlNode);
                    }
                    else
                    {
                        CDtDefines.Logger.LogError("OutputIcon not found. Name={0}", new object[] { icon.BaseIconInfo.DisplayName });
                        // A single missing icon discards the partly built document; the caller
                        // turns this null into error "001".
                        return null;
                    }
                }
            }

            // The document holds one node per version, each with the buttons that passed that
            // version's filters.
            return doc;
        }

        /// <summary>
        /// エクスポート対象MailPdf設定XMLを作成します。
        /// </summary>
        /// <param name="i_icons">対象となるOutputIconの一覧</param>
        /// <returns>XmlDocument 作成したXml</returns>
        private static XmlDocument createMailPdfSettingXml(IList<CDtOutputIconViewModel> i_icons)
        {
            // メールアイコンが含まれない場合、エクスポートは行わない
            if (!i_icons.Any(x => x.BaseIconInfo.FunctionName == "Mail"))
            {
                // If no Mail icon is in the selection, no MailPdf file is produced, whatever
                // settings exist.
                CDtDefines.Logger.LogComment(1, "MailPdfSettingXmlDocument don't export. No mail icon.", new object[] { });
                return null;
            }

            // ユーザー設定値_MailPdfファイルが存在しない場合、エクスポートは行わない
            if (File.Exists(CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath + CDtBrowserDataFileConstants.USER_SETTINGS_MAIL_PDF_XML_FILE_PATH) == false)
            {
                // The file check only decides whether to export; the content comes from the
                // in-memory CDtUserSettings document below.
                CDtDefines.Logger.LogComment(1, "MailPdfSettingXmlDocument not exists.", new object[] { });
                return null;
            }

            // The as cast gives null if the settings object is not an XmlDocument, which is logged
            // as an error and also skips the file.
            XmlDocument mailPdfSettingXmlDocument = CDtUserSettings.MailPdfSettingXmlDocument as XmlDocument;

            if (mailPdfSettingXmlDocument == null)
            {
                CDtDefines.Logger.LogError("MailPdfSettingXmlDocument is null.", new object[] { });
                return null;
            }
            else
            {
                // エクスポートするXMLファイルのクラスデータを作る
                XmlDocument doc = new XmlDocument();

                // XML宣言
                XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                doc.AppendChild(xmldecl);

                // 世代ノード
                foreach (string version in CDtSettingImportExportConstants.MailPdfSettingXmlVersionList)
                {
                    XmlNode versionNode = CDtCompatibleUtility.AppendCompatibleNode(doc, version) as XmlNode;
                    // Each version gets its own deep copy of the source root, so removing a node
                    // for one version leaves both the source and the other versions unchanged.
                    XmlNode importNode = doc.ImportNode(mailPdfSettingXmlDocument.DocumentElement, true);

                    // The removal runs only for versions that IsOldVersion matches against "3.0"
                    // within MailPdfSettingXmlVersionList.
                    if (CDtCompatibleUtility.IsOldVersion(CDtSettingImportExportConstants.MailPdfSettingXmlVersionList, "3.0", version))
                    {
                        // 3.0版なら「IsSkewCorrection」パラメータは出力しない。
                        XmlNode isSkewCorrectionNode = importNode.SelectSingleNode("Item[@property=\"IsSkewCorrection\"]");
                        if (isSkewCorrectionNode != null)
                        {
                            // Only the first Item whose property attribute is IsSkewCorrection is
                            // removed, because SelectSingleNode returns at most one node.
                            importNode.RemoveChild(isSkewCorrectionNode);
                        }
                    }

                    // MailPdfノードを追加する
                    versionNode.AppendChild(importNode);
                }
                // The document holds one copy of the MailPdf settings under each version node.
                return doc;
            }
        }

        /// <summary>
        /// エクスポート対象CustomGlossary XMLを作成します。
        /// </summary>
        /// <param name="i_icons">対象となるOutputIconの一覧</param>
        /// <returns>XmlDocument 作成したXml</returns>
        private static XmlDocument createCustomGlossaryXml(IList<CDtOutputIconViewModel> i_icons)
        {
            // 対象となるルーティングボタンを抽出
            IEnumerable<string> icons = i_icons.Where(x => x.BaseIconInfo.FunctionName == "ActionFolder").Select(x => x.Id);
            // Count runs the deferred query of ActionFolder icon Ids; the same query object is
            // passed to GetCustomGlossaryNode below.
            if (icons.Count() == 0)
            {
                // 対象となるボタンが存在しない場合は出力しない
                CDtDefines.Logger.LogComment(1, "CustomGlossaryXml don't export. No move.s icon.", new object[] { });
                return null;
            }

            // ユーザー設定値_CustomGlossaryファイルが存在しない場合、エクスポートは行わない
            if (File.Exists(CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath + CDtBrowserDataFileConstants.USER_SETTINGS_CUSTOM_GLOSSARY_XML_FILE_PATH) == false)
            {
                // As with MailPdf, the file's existence only gates the export, and the data itself
                // is read from CDtUserSettings.
                CDtDefines.Logger.LogComment(1, "CustomGlossaryXml not exists.", new object[] { });
                return null;
            }

            // The glossary node is requested for the selected ActionFolder Ids only; a null result
            // means none of them has glossary data.
            XmlNode customGlossary = CDtUserSettings.CustomGlossaryXmlDocument.GetCustomGlossaryNode(icons) as XmlNode;
            if (customGlossary == null)
            {
                // 対象データが存在しない場合は出力しない
                CDtDefines.Logger.LogComment(1, "CustomGlossaryXml target data is nothing.", new object[] { });
                return null;
            }
            else
            {
                // エクスポートするXMLファイルのクラスデータを作る
                XmlDocument doc = new XmlDocument();

                // XML宣言
                XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                doc.AppendChild(xmldecl);

                // 世代ノード
                XmlNode versionNode = CDtCompatibleUtility.AppendCompatibleNode(doc, "1.0") as XmlNode;

                // CustomGlossaryノードを追加する
                XmlNode importNode = doc.ImportNode(customGlossary, true);
                // Unlike the other two files, only one version node, "1.0", is written here.
                versionNode.AppendChild(importNode);
                // The imported node is a deep copy, so the returned document is independent of the
                // user settings document.
                return doc;
            }
        }
        #endregion //private method
    }
}
