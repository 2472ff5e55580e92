/*
 * Connects printer output icons to the output bar. Initialize stores the logic view model, gets
 * the shared printer manager and returns the command IDs this plugin answers to, so it must run
 * before any other method. GetIcon and AddIcon turn XML icon data or printer-dialog results into
 * CDtOutputPrinterIconViewModel objects kept in m_iconList, and EditIcon and RemoveIcon update or
 * drop them through the manager and the icon helper. CanExecute and Execute branch on the command
 * ID: they find the view model for the given icon info, show confirmation prompts and start
 * printing. Shutdown releases the print-menu view model, deletes template images that no listed
 * icon refers to, and empties the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing.Printing;
using System.IO;
using System.Security;
using System.Windows;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Output.Printer
{
    /// <summary>
    /// 印刷アイコンのプラグイン実装クラス。
    /// </summary>
    public class CDtOutputPrinterPlugIn : IDtOutputBarPlugIn, IDisposable
    {
        #region 列挙
        #endregion

        #region 定数
        #endregion

        #region メンバ変数
        /// <summary>
        /// ロジック層のビューモデルです。
        /// </summary>
        private CDtLogicViewModel m_logicVM;

        /// <summary>
        /// マネージャーを保持
        /// </summary>
        private CDtOutputPrinterManager m_manager;

        /// <summary>
        /// アイコンコマンドリストを保持
        /// </summary>
        private IList<DtCommandId> m_commandList;

        /// <summary>
        /// アイコンビューモデルを保持
        /// </summary>
        private IList<CDtOutputPrinterIconViewModel> m_iconList;

        /// <summary>
        /// 印刷メニュー用の印刷アイコンビューモデルを保持
        /// </summary>
        private CDtOutputPrinterIconViewModel m_menuPrintIcon;
        #endregion

        #region プロパティ
        #endregion

        #region メソッド
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public CDtOutputPrinterPlugIn()
        {
            // The constructor only logs its entry and exit. All state is created in Initialize, so
            // every field stays null until that call.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        #region パブリック メソッド

        /// <summary>
        /// プラグインの初期化を行ないます。
        /// このプラグインがサポートする機能IDのリストを返します。
        /// </summary>
        /// <param name="i_logicVM">ロジック層のビューモデルです。</param>
        /// <returns>このプラグインがサポートする機能IDのリスト</returns>
        public IList<DtCommandId> Initialize(object i_logicVM)
        {
            // The as cast leaves m_logicVM null when the argument is of another type. It is then
            // handed to the manager, the dialogs and the view models unchanged.
            m_logicVM = i_logicVM as CDtLogicViewModel;
            // マネージャーを生成
            m_manager = CDtOutputPrinterManager.GetInstance(m_logicVM);
            // A new list is created on every Initialize call, so view models registered before a
            // repeated call are no longer found by Execute, CanExecute or RemoveIcon.
            m_iconList = new Collection<CDtOutputPrinterIconViewModel>();

            // These thirteen IDs are the commands the output bar routes to this plugin.
            m_commandList = new Collection<DtCommandId>()
            {
                DtCommandId.OutputIconExecute,
                DtCommandId.OutputIconDrop,
                DtCommandId.AddPrinterIcon,
                DtCommandId.OutputIconAdd,
                DtCommandId.OutputIconEdit,
                DtCommandId.OutputIconRemove,
                DtCommandId.Print,
                DtCommandId.ThreadCancelPrinter,
                DtCommandId.OutputIconShowRemoteUI,
                DtCommandId.OutputIconDropSortPrint,
                DtCommandId.OptionSettingWithCurrentIcon,
                DtCommandId.OutputIconDropCancel,
                DtCommandId.OutputIconColorEdit
            };

            // The field itself is returned, not a copy, so a caller that changes the list also
            // changes the plugin's list.
            return m_commandList;
        }

        /// <summary>
        /// 指定したフォルダ内のアイコン情報ファイルをもとに、アイコンオブジェクトを作成します。
        /// </summary>
        /// <param name="io_userXmlNode">ユーザ情報ファイルのXMLノードです。</param>
        /// <param name="i_basicXmlNode">基本情報ファイルのXMLノードです。</param>
        /// <returns>作成したアイコン情報クラス</returns>
        public object GetIcon(IXPathNavigable io_userXmlNode, IXPathNavigable i_basicXmlNode)
        {
            // IDの一致するアイコン情報を作成
            CDtOutputPrinterIconInfo iconInfo = m_manager.CreateIcon(io_userXmlNode, i_basicXmlNode) as CDtOutputPrinterIconInfo;
            // The manager's result is cast with as, so a null result or an icon info of another
            // kind produces no view model.
            if (iconInfo != null)
            {
                // アイコン情報からビューモデルを生成
                CDtOutputPrinterIconViewModel iconVM = this.getIconViewModel(iconInfo);
                // Registers the new view model in m_iconList. Execute, CanExecute, RemoveIcon and
                // the template cleanup in Shutdown find icons only through this list.
                CDtOutputIconHelper.SetIcon(m_iconList, iconVM);
                return iconVM;
            }

            // Returned when the XML nodes did not yield a printer icon.
            return null;
        }

        /// <summary>
        /// アイコンを追加するのに使用します。
        /// </summary>
        /// <param name="io_userXmlNode">ユーザ情報ファイルのXMLNodeです。</param>
        /// <param name="i_basicXmlNode">基本情報ファイルのXMLNodeです。</param>
        /// <param name="i_fileName">追加時に赤枠で囲まれているファイル名です。</param>
        /// <param name="i_commandId">コマンドIDです。</param>
        /// <returns>アイコンビューモデル</returns>
        [SecurityCritical]
        public object AddIcon(IXPathNavigable io_userXmlNode, IXPathNavigable i_basicXmlNode, string i_fileName, DtCommandId i_commandId)
        {
            // マルチ印刷アイコンの場合
            if (i_commandId == DtCommandId.OutputIconAdd)
            {
                // インストールされているプリンタの取得
                IList<string> printerNames = CDtOutputPrinterManager.GetPrinterNames();
                // A null printer list ends the add quietly: no dialog is shown and no error is
                // raised.
                if (printerNames == null)
                {
                    return null;
                }

                // プリンタが1つもインストールされていない場合にエラー
                if (printerNames.Count == 0)
                {
                    // This try only catches Win32Exception raised while reading the installed
                    // printers. The CDtOutputBarException thrown inside it is not caught here and
                    // goes to the caller.
                    try
                    {
                        // プリンター未導入
                        if (PrinterSettings.InstalledPrinters.Count == 0)
                        {
                            // Code 001 with MG_OTB_0006 means no printer is installed at all. Code
                            // 002 with MG_OTB_0007 means printers are installed but
                            // GetPrinterNames listed none of them.
                            var errorCode = CDtOutputBarException.GetErrorCode("001");
                            throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0006", errorCode), errorCode);
                        }
                        // プリンタ不可視
                        else
                        {
                            var errorCode = CDtOutputBarException.GetErrorCode("002");
                            throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0007", errorCode), errorCode);
                        }
                    }
                    catch (Win32Exception e)
                    {
                        // A Win32Exception from the spooler query is only logged. No icon is added
                        // and null is returned.
                        CDtDefines.Logger.LogError("Win32Exception:Message = {0}, ErrorCode = {1}", e.Message, e.ErrorCode);
                        return null;
                    }
                }

                // マルチ印刷アイコン設定ダイアログの生成
                object[] args = new object[3];
                // The three slots are the layout the setting dialog receives: a fresh icon info
                // built from the basic XML with no printer name, the printer names, and true for
                // add mode. EditIcon fills the same slots with the existing icon info and false.
                args[0] = m_manager.CreateIconInfo(null, i_basicXmlNode, false);
                args[1] = printerNames;
                args[2] = true;// IsAddMode
                // The dialog is owned by the current agent's window, so it stays modal over the
                // browser.
                CDtDialogData dialogData = new CDtDialogData(m_logicVM.Agent.OwnerWindow, null, null, args);
                CDtOutputPrinterSetDialog dialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtOutputPrinterSetDialog), dialogData) as CDtOutputPrinterSetDialog;
                // ShowDialog blocks until the user closes the dialog.
                dialog.ShowDialog();

                // ダイアログの結果に応じて設定内容を反映
                if (dialog.DialogResult.Value)
                {
                    // The icon info the dialog returns, with the user's settings applied, is what
                    // gets saved and wrapped.
                    CDtOutputIconInfo iconInfo = dialog.IconInfo;

                    // アイコン情報をファイル管理.notにバックアップ
                    m_manager.AddIcon(iconInfo, io_userXmlNode, i_basicXmlNode);

                    // ビューモデルの生成
                    CDtOutputPrinterIconViewModel iconVM = new CDtOutputPrinterIconViewModel(m_logicVM, dialog.IconInfo);
                    // The view model is added only after m_manager.AddIcon has returned. An
                    // exception from the save therefore leaves m_iconList unchanged. A cancelled
                    // dialog falls through to the final return null.
                    m_iconList.Add(iconVM);

                    return iconVM;
                }
            }
            // 印刷アイコンを追加するか、アプリケーションから開いた際の印刷アイコンを追加する場合
            else if ((i_commandId == DtCommandId.AddPrinterIcon) && (i_fileName != null))
            {
                // In this branch i_fileName holds a printer name, not a document path.
                CDtOutputPrinterIconInfo iconInfo = null;

                // プリンター名
                bool? res = CDtOutputPrinterManager.ExistPrinterName(i_fileName);
                // ExistPrinterName has three outcomes. Null means the check could not be made and
                // null is returned. True builds the icon info. False throws error 003.
                if (res == null)
                {
                    // 印刷アイコンが作成できなかった場合
                    return null;
                }
                else if ((bool)res)
                {
                    // The icon info is built from the given printer name and the basic XML, not in
                    // add mode, with no dialog.
                    iconInfo = m_manager.CreateIconInfo(i_fileName, i_basicXmlNode, false);
                }
                else
                {
                    // プリンタ未導入:プリンタドライバが正常にインストールされていない可能性があります。
                    // 詳細はインストーラーログを参照してください。
                    var errorCode = CDtOutputBarException.GetErrorCode("003");
                    // Thrown to the caller, which is expected to show the message. Nothing is
                    // saved.
                    throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0001", errorCode), errorCode);
                }

                // When CreateIconInfo returns null, nothing is saved and the method falls through
                // to return null.
                if (iconInfo != null)
                {
                    // アイコン情報をファイル管理.notにバックアップ
                    m_manager.AddIcon(iconInfo, io_userXmlNode, i_basicXmlNode);

                    // ビューモデルの生成
                    CDtOutputPrinterIconViewModel iconVM = new CDtOutputPrinterIconViewModel(m_logicVM, iconInfo);
                    m_iconList.Add(iconVM);
                    return iconVM;
                }
            }

            // Reached for any other command ID, for AddPrinterIcon with a null name, or when the
            // multi-print dialog was cancelled.
            return null;
        }

        /// <summary>
        /// アイコンを編集中の場合の変更を処理をおこないます。
        /// </summary>
        /// <param name="io_iconInfo">アイコン情報です。</param>
        /// <param name="i_userXmlNode">ユーザ情報ファイルのXMLNodeです。</param>
        /// <param name="i_commandId">コマンドIDです。</param>
        /// <returns>処理成功した場合は、TRUE。処理失敗した場合は、FALSE。</returns>
        [SecurityCritical]
        public bool EditIcon(object io_iconInfo, IXPathNavigable i_userXmlNode, DtCommandId i_commandId)
        {
            // The cast may give null. The OutputIconEdit branch checks its own cast, while
            // ApplyIcon, CreateNewNameIcon and OutputIconColorEdit pass this value on as it is.
            CDtOutputIconInfo iconInfo = io_iconInfo as CDtOutputIconInfo;
            // OutputIconEdit works only on printer icons and opens the setting dialog in edit
            // mode.
            if (i_commandId == DtCommandId.OutputIconEdit)
            {
                var printerIconInfo = iconInfo as CDtOutputPrinterIconInfo;
                if (printerIconInfo == null)
                {
                    // Any icon info that is not a printer icon cannot be edited here.
                    return false;
                }

                // インストールされているプリンタの取得
                IList<string> printerNames = CDtOutputPrinterManager.GetPrinterNames();
                if (printerNames == null)
                {
                    // A null printer list ends the edit without an error message.
                    return false;
                }

                // プリンタが1つもインストールされていない場合にエラー
                if (printerNames.Count == 0)
                {
                    // Workアイコンの場合は、印刷プリンタ未設定の場合以外変更不可なのでエラーとする
                    if (CDtOutputBarCheckCommon.IsWorkIcon(printerIconInfo.Id))
                    {
                        // The work-icon check runs before the installed-printer check. So a work
                        // icon with an empty printer list always gets error 006, whether or not
                        // printers are installed.
                        var errorCode = CDtOutputBarException.GetErrorCode("006");
                        throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0167", errorCode), errorCode);
                    }
                    
                    // Same split as in AddIcon, with codes 004 and 005 and messages MG_OTB_0011
                    // and MG_OTB_0012. The exception built in the try is not a Win32Exception, so
                    // it goes to the caller.
                    try
                    {
                        string errorCode = string.Empty;
                        CDtMessageData messageData;
                        // プリンター未導入
                        if (PrinterSettings.InstalledPrinters.Count == 0)
                        {
                            errorCode = CDtOutputBarException.GetErrorCode("004");
                            messageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0011", errorCode);
                        }
                        // プリンタ不可視
                        else
                        {
                            errorCode = CDtOutputBarException.GetErrorCode("005");
                            messageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0012", errorCode);
                        }
                        // プリンター名の設定がされていない場合はエラーダイアログを出し、編集に入らない
                        throw new CDtOutputBarException(messageData, errorCode);
                    }
                    catch (Win32Exception e)
                    {
                        // A Win32Exception from reading the installed printers is only logged, and
                        // the edit reports failure.
                        CDtDefines.Logger.LogError("Win32Exception:Message = {0}, ErrorCode = {1}", e.Message, e.ErrorCode);
                        return false;
                    }
                }

                // マルチ印刷アイコン設定ダイアログの生成
                object[] args = new object[3];
                // The existing icon info is passed with add mode false, so the dialog edits the
                // current settings instead of starting from defaults.
                args[0] = printerIconInfo;
                args[1] = printerNames;
                args[2] = false;// IsAddMode
                CDtDialogData dialogData = new CDtDialogData(m_logicVM.Agent.OwnerWindow, null, null, args);
                CDtOutputPrinterSetDialog dialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtOutputPrinterSetDialog), dialogData) as CDtOutputPrinterSetDialog;
                // Blocks until the user confirms or cancels the edit.
                dialog.ShowDialog();

                // ダイアログの結果に応じて設定内容を反映
                if (dialog.DialogResult.Value)
                {
                    // Only CDtOutputBarException is turned into false. Any other exception from
                    // the save goes to the caller.
                    try
                    {
                        // アイコン情報を管理.notに上書き保存する
                        m_manager.EditIcon(dialog.IconInfo, i_userXmlNode);
                        // True is returned only after the edited info has been written to the user
                        // XML.
                        return true;
                    }
                    catch (CDtOutputBarException)
                    {
                        // すでにエラーダイアログを表示しているため
                        return false;
                    }
                }
            }
            else if (i_commandId == DtCommandId.ApplyIcon || i_commandId == DtCommandId.CreateNewNameIcon)
            {
                // ApplyIcon and CreateNewNameIcon save the icon info as given, with no dialog and
                // no printer check.
                try
                {
                    // アイコン情報を管理.notに上書き保存する
                    m_manager.EditIcon(iconInfo, i_userXmlNode);
                    return true;
                }
                catch (CDtOutputBarException)
                {
                    return false;
                }
            }
            else if (i_commandId == DtCommandId.OutputIconColorEdit)
            {
                // Colour editing is handed over entirely to CDtOutputIconColorEditor, which
                // receives the manager and the owner window. Its result is returned unchanged.
                return CDtOutputIconColorEditor.Edit(iconInfo, i_userXmlNode, m_manager, m_logicVM.Agent.OwnerWindow);
            }
            // Unknown commands and a cancelled edit dialog both end here with false.
            return false;
        }

        /// <summary>
        /// 指定したアイコン情報のファイルを削除し、アイコンのマネージャーからもアイコンを削除します。
        /// </summary>
        /// <param name="io_iconInfo">アイコン情報です。</param>
        /// <param name="i_commandId">コマンドIDです。</param>
        /// <returns>処理成功：True。処理失敗：False。</returns>
        public bool RemoveIcon(object io_iconInfo, DtCommandId i_commandId)
        {
            // Only OutputIconRemove is handled. The helper works on m_iconList, so an icon that
            // was never registered there cannot be removed here.
            if (i_commandId == DtCommandId.OutputIconRemove)
            {
                return CDtOutputIconHelper.RemoveIcon(m_iconList, io_iconInfo as CDtOutputIconInfo);
            }

            return false;
        }

        /// <summary>
        /// アイコンのコマンドを実行するのに使用します。
        /// </summary>
        /// <param name="i_iconInfo">アイコン情報です。</param>
        /// <param name="i_targetItems">コマンドの対象となるアイテム情報です。</param>
        /// <param name="i_commandId">コマンドIDです。</param>
        /// <param name="io_userXmlNode">ユーザ情報ファイルのXMLNodeです。</param>
        /// <returns>コマンドの実行結果です。</returns>
        [SecurityCritical]
        public DtOutputExecuteCommandResult Execute(object i_iconInfo, IList<IDtViewItemInfo> i_targetItems, DtCommandId i_commandId, IXPathNavigable io_userXmlNode)
        {
            // nullだった場合は引数を検証
            if (i_targetItems == null)
            {
                // ValidateArgument runs only when the list is null, and its result replaces the
                // argument before any branch uses it.
                i_targetItems = CDtBrowserUtility.ValidateArgument<IList<IDtViewItemInfo>>(i_targetItems, "i_targetItems");
            }

            // NG is the default. Every path that does not reach an explicit Success assignment
            // returns NG, including a cancelled prompt.
            DtOutputExecuteCommandResult returnValue = DtOutputExecuteCommandResult.NG;
            CDtOutputIconInfo iconInfo = i_iconInfo as CDtOutputIconInfo;
            if (i_commandId == DtCommandId.OutputIconExecute||
                i_commandId == DtCommandId.OutputIconDrop ||
                i_commandId == DtCommandId.OutputIconDropSortPrint ||
                i_commandId == DtCommandId.OptionSettingWithCurrentIcon)
            {
                // The view model is found by matching the given icon info against m_iconList.
                CDtOutputPrinterIconViewModel printerIconVM = CDtOutputIconHelper.GetIcon(m_iconList, iconInfo);
                if (printerIconVM != null)
                {
                    // Commands whose icon view model is missing or cannot run fall through with
                    // NG, and no prompt is shown.
                    if (printerIconVM.CanExecute(i_targetItems, true))
                    {
                        // 印刷の場合はダイアログを表示する
                        var showDialog = i_commandId == DtCommandId.OutputIconDropSortPrint;

                        // 設定コマンドまたはプレビュー編集中の場合は設定画面を表示する
                        var showSettingDialog = i_commandId == DtCommandId.OptionSettingWithCurrentIcon || m_logicVM.Agent.Browser.Status.IsEditPreview;

                        // バインダー以外の場合は印刷確認ダイアログを表示する
                        if (!printerIconVM.IconInfo.IsBinder)
                        {
                            // 選択項目に個別pdfがある場合は表示形式によってメッセージを変えるために、どちらか判定する必要があります
                            CDtMessageBoxResultData result = new CDtMessageBoxResultData();
                            // Records whether the PDF-specific prompt was already shown, so the
                            // general prompt below is not shown as well.
                            bool isSelectedIndividualPdf = false;
                            // Annotation mode is the starting value, so PDF detection stays active
                            // unless the setting names another open type.
                            DtOpenPdfType openType = DtOpenPdfType.DtOpenPdfAnnotation;
                            try
                            {
                                // If the setting cannot be parsed, DtOpenPdfAnnotation is used, so PDFs
                                // are still detected.
                                openType = CDtUserSettings.SystemSettingXmlDocument.OpenPdfType;
                            }
                            catch (FormatException)// 取得できない場合
                            {
                                // A setting that cannot be parsed is treated as annotation mode.
                                openType = DtOpenPdfType.DtOpenPdfAnnotation;  // 旧バージョンと統一するためDtOpenPdfAnnotationで処理
                            }

                            // The first PDF found, while the open type is DtOpenPdfAnnotation, switches
                            // to the individual PDF message. The break makes sure only one prompt
                            // is shown.
                            foreach (var targetItem in i_targetItems)
                            {
                                // The list is already typed as IDtViewItemInfo. The cast with a
                                // null check only skips null entries.
                                var item = targetItem as IDtViewItemInfo;
                                // A PDF counts only in annotation open mode. For example, items
                                // [a.docx, b.pdf] in annotation mode show MG_OTB_0073, or
                                // MG_OTB_0172 when the setting screen will follow. In any other
                                // open mode the general prompt is used.
                                if (item != null && CDtBrowserCheckUtility.IsPdf(item.FileLeafName) && openType.Equals(DtOpenPdfType.DtOpenPdfAnnotation))
                                {
                                    // 個別pdfが選択されているので個別pdfのメッセージを表示
                                    result = CDtBrowserMessageBoxHelper.ShowMessageBox(
                                        m_logicVM.Agent.OwnerWindow,
                                        CDtBrowserMessageBoxHelper.GetMessageData(showSettingDialog ? "MG_OTB_0172" : "MG_OTB_0073"));
                                    isSelectedIndividualPdf = true;
                                    break;
                                }
                            }

                            // 個別pdfが選択されていないので個別pdf以外のメッセージを表示
                            if (!isSelectedIndividualPdf)
                            {
                                // The general prompt is MG_OTB_0173 when the setting screen will
                                // be shown and MG_OTB_0080 otherwise.
                                result = CDtBrowserMessageBoxHelper.ShowMessageBox(
                                    m_logicVM.Agent.OwnerWindow,
                                    CDtBrowserMessageBoxHelper.GetMessageData(showSettingDialog ? "MG_OTB_0173" : "MG_OTB_0080"));
                            }

                            // Here only Cancel stops printing, and any other answer continues. In
                            // the binder branch below, only OK lets printing continue.
                            if (result.MessageResult == DtMessageResult.Cancel)
                            {
                                // キャンセルが返ってきたら処理を中止
                                return returnValue;
                            }
                        }
                        // バインダーで、バインダー表示しない場合
                        else if (printerIconVM.IconInfo.IsBinder && !printerIconVM.IconInfo.IsBinderDisplay)
                        {
                            // A simple prompt is used for one plain file that is not a drop
                            // sort-print and has no annotation file. For example, dropping two
                            // files, or one folder, goes to the checkbox prompt in the else
                            // branch.
                            if (!showDialog && i_targetItems.Count == 1 && i_targetItems[0].ViewItemType == DtFileType.File && !CDtOutputBarCheckCommon.IsContainAnnotationFile(i_targetItems))
                            {
                                // 単一ファイルで注釈付きファイルを含まない場合は、通常の印刷確認メッセージを表示する
                                if (CDtBrowserMessageBoxHelper.ShowMessageBox(
                                        m_logicVM.Agent.OwnerWindow,
                                        CDtBrowserMessageBoxHelper.GetMessageData(showSettingDialog ? "MG_OTB_0173" : "MG_OTB_0080")).MessageResult == DtMessageResult.Cancel)
                                {
                                    // キャンセルが返ってきら処理を中止
                                    return returnValue;
                                }
                            }
                            else
                            {
                                // The AnnotationBinderPrint setting, with true when unset, sets
                                // the prompt's checkbox, and the user's choice is stored back if
                                // it changed.
                                var annotationBinderPrintSetting = CDtOutputSettings.GetInstance();
                                // MG_OTB_0174 is used when the setting screen follows, and
                                // MG_OTB_0121 otherwise.
                                var messageData = CDtBrowserMessageBoxHelper.GetMessageData(showSettingDialog ? "MG_OTB_0174" : "MG_OTB_0121");
                                messageData.CheckBoxDefault = annotationBinderPrintSetting.GetItem("AnnotationBinderPrint", true);

                                // The result carries both the button pressed and the final
                                // checkbox state.
                                var result = CDtBrowserMessageBoxHelper.ShowMessageBox(m_logicVM.Agent.OwnerWindow, messageData);
                                // Only DtMessageResult.OK lets printing continue. Every other
                                // result, including closing the box, stops here with NG.
                                if (!result.MessageResult.Equals(DtMessageResult.OK))
                                {
                                    // 「はい以外が返ってきた」場合は、処理を中止する
                                    return returnValue;
                                }
                                else if (result.CheckBoxResult != annotationBinderPrintSetting.GetItem("AnnotationBinderPrint", true))
                                {
                                    // 既存の設定値と同じなら書き込みしない
                                    annotationBinderPrintSetting.SetItem("AnnotationBinderPrint", result.CheckBoxResult.ToString());
                                    // The new checkbox value is written as the boolean's string
                                    // and saved at once, and only when it differs from the stored
                                    // value.
                                    annotationBinderPrintSetting.Save();
                                }
                            }
                        }
                        // Binder icons shown as binders skip all prompts and reach this point
                        // directly.
                        CDtDefines.Logger.LogPerformanceStart("#MeasuringPoint_ClickPrintConfirmationDlgOK");
                        // showDialog is true only for OutputIconDropSortPrint. showSettingDialog
                        // is true for OptionSettingWithCurrentIcon or while the preview is being
                        // edited.
                        printerIconVM.Execute(i_targetItems, showDialog, showSettingDialog);
                        // Success means printing was started, not that it finished.
                        returnValue = DtOutputExecuteCommandResult.Success;
                    }
                }
            }
            // 印刷メニュー押下
            else if (i_commandId == DtCommandId.Print)
            {
                // Success only when the user chose a printer and the print ran. A cancelled
                // printer dialog or a wrong item count leaves NG.
                if (executePrintMenu(i_targetItems))
                {
                    returnValue = DtOutputExecuteCommandResult.Success;
                }
            }
            else if (i_commandId == DtCommandId.ThreadCancelPrinter)
            {
                // m_menuPrintIcon is set only while executePrintMenu is running its print. At any
                // other time this command returns NG.
                if (m_menuPrintIcon != null)
                {
                    // Cancel goes to the print-menu view model only. Printing started from output
                    // bar icons is not affected.
                    m_menuPrintIcon.Cancel();
                    returnValue = DtOutputExecuteCommandResult.Success;
                }
            }
            // 出力エラー照会アイコンが押下された場合
            else if (i_commandId == DtCommandId.OutputIconShowRemoteUI)
            {
                // The view model is looked up the same way as for printing.
                CDtOutputPrinterIconViewModel printerIconVM = CDtOutputIconHelper.GetIcon(m_iconList, iconInfo);
                if (printerIconVM != null)
                {
                    // パソコン側出力機器の出力エラー照会のコマンドを実行します。
                    printerIconVM.ShowRemoteUI();
                }
                // Success is reported even when no view model matched and nothing was shown.
                returnValue = DtOutputExecuteCommandResult.Success;
            }

            return returnValue;
        }

        /// <summary>
        /// アイコンのコマンドが実行可能かどうかを判断します。
        /// </summary>
        /// <param name="i_iconInfo">アイコン情報です。</param>
        /// <param name="i_targetItems">コマンドの対象となるアイテム情報です。</param>
        /// <param name="i_commandId">コマンドIDです。</param>
        /// <returns>実行可能：True。実行不可：False。</returns>
        [SecurityCritical]
        public bool CanExecute(object i_iconInfo, IList<IDtViewItemInfo> i_targetItems, DtCommandId i_commandId)
        {
            // The result depends only on the command ID and, for some commands, on the matching
            // view model or the single target item.
            CDtOutputIconInfo iconInfo = i_iconInfo as CDtOutputIconInfo;
            // Only these two commands ask the icon view model. OutputIconDropSortPrint is always enabled here,
            // but Execute still checks the view model before printing.
            if (i_commandId == DtCommandId.OutputIconExecute || i_commandId == DtCommandId.OutputIconDrop)
            {
                // When no registered view model matches, the method falls through to false.
                CDtOutputPrinterIconViewModel printerIconVM = CDtOutputIconHelper.GetIcon(m_iconList, iconInfo);
                if (printerIconVM != null)
                {
                    return printerIconVM.CanExecute(i_targetItems);
                }
            }
            else if (i_commandId == DtCommandId.Print)
            {
                // The Print menu is enabled only for exactly one target item, the same count
                // executePrintMenu requires.
                if (i_targetItems != null &&
                    i_targetItems.Count == 1)
                {
                    var item = i_targetItems[0];
                    if (!string.IsNullOrEmpty(item.FileLeafName))
                    {
                        // IWL and IWLF files are rejected by name before the output check.
                        if (CDtBrowserCheckUtility.IsIwl(item.FileLeafName) ||
                            CDtBrowserCheckUtility.IsIwlf(item.FileLeafName))
                        {
                            return false;
                        }
                    }

                    if (item != null)
                    {
                        // The item must allow output and be a file. For example, a single selected
                        // folder gives false.
                        if (item.CanOutput && item.ViewItemType == DtFileType.File)
                        {
                            return true;
                        }
                    }
                }
            }
            // パソコン側出力機器の出力エラー照会コマンドは、リモートUIを表示できる場合に実行可能です。
            else if (i_commandId == DtCommandId.OutputIconShowRemoteUI)
            {
                CDtOutputPrinterIconViewModel printerIconVM = CDtOutputIconHelper.GetIcon(m_iconList, iconInfo);
                // Enabled only when a matching view model exists and says the remote UI can be
                // shown.
                return printerIconVM != null && printerIconVM.CanShowRemoteUI();
            }
            else if (i_commandId == DtCommandId.OutputIconAdd)
            {
                // 常に新規アイコン作成するコマンドは実行可能です。
                return true;
            }
            else if (i_commandId == DtCommandId.OutputIconDropSortPrint)
            {
                // 常に実行可能です。
                return true;
            }
            else if (i_commandId == DtCommandId.OutputIconDropCancel)
            {
                // 常に実行可能です。
                return true;
            }
            // Every other command ID, such as OutputIconEdit, OutputIconRemove or
            // ThreadCancelPrinter, reports not executable here.
            return false;
        }

        /// <summary>
        /// 中断処理。このメソッドでは、このプラグインの動作を一時停止とします。
        /// このプラグインでは処理はありません。
        /// </summary>
        public void PreSuspend()
        {

        }
        #endregion

        #region IDtOutputPlugIn メンバ

        /// <summary>
        /// シャットダウン処理。
        /// このプラグインがシャットダウンする際に処理を呼び出されます。
        /// 印刷メニュー用アイコンを破棄し、不要なテンプレート画像を削除します。
        /// </summary>
        public void Shutdown()
        {
            // Releases any print-menu view model that is still held, as Dispose does.
            if (m_menuPrintIcon != null)
            {
                m_menuPrintIcon.Dispose();
                m_menuPrintIcon = null;
            }

            // テンプレート画像フォルダから不要なフォルダと画像ファイルを削除する
            removeTemplateImageFiles();

            // The list is cleared only after the template cleanup, because
            // removeTemplateImageFiles reads m_iconList to decide which images are still in use.
            // Clearing it first would make every template image look unused.
            m_iconList.Clear();
        }

        /// <summary>
        /// 印刷メニュー用アイコンを破棄します。
        /// </summary>
        /// <param name="disposing">明示的に破棄する場合はTrue。</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the print-menu view model is released here. m_iconList and the template files
            // are handled only by Shutdown.
            if (disposing)
            {
                if (m_menuPrintIcon != null)
                {
                    m_menuPrintIcon.Dispose();
                    m_menuPrintIcon = null;
                }
            }
        }


        /// <summary>
        /// 中断からの再開処理。
        /// このプラグインでは処理はありません。
        /// </summary>
        public void PreResume()
        {
        }
        #endregion

        #region IDisposable メンバ

        // このコードは破棄可能なパターンを正しく実装できるように追加されました。
        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを上の Dispose(bool disposing) に記述します。
            Dispose(true);
            // 上で独自にクリーンアップを行っているので、ガベージ コレクションによる Finalize の呼び出しを抑止します。
            GC.SuppressFinalize(this);
        }
        #endregion

        #region プライベートメソッド

        /// <summary>
        /// 印刷メニューのうち、専用のプリンタを選択し、そのプリンタで印刷を実行するコーディネータ
        /// になります。
        /// 操作者の設定内容で印刷direct実行を行うため、印刷確認ダイアログは開きません。
        /// </summary>
        /// <param name="i_targetItems">印刷対象です。</param>
        /// <returns>処理が実行された場合はTrue、キャンセルされた場合はFalse。</returns>
        private bool executePrintMenu(IList<IDtViewItemInfo> i_targetItems)
        {
            // Exactly one item is required. Any other count, or null, returns false before a
            // dialog is shown.
            if (i_targetItems == null ||
                i_targetItems.Count != 1)
            {
                return false;
            }

            // プリンター選択
            object[] data = new object[]
            {
                CDtPrinterUtility.GetInstalledPrinters()
            };
            // The owner window depends on where the item was selected.
            Window owner;
            // Items from search results use the search browser's agent window as the dialog owner.
            // All other items use the main agent's window.
            if (i_targetItems[0].IsSearchResult)
            {
                owner = this.m_logicVM.GetTargetAgent(DtBrowserType.Search).OwnerWindow;
            }
            else
            {
                owner = this.m_logicVM.Agent.OwnerWindow;
            }
            var dialogData = new CDtDialogData(owner, null, null, data); ;
            var dialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtPrinterSelectDialog), dialogData) as CDtPrinterSelectDialog;
            // Blocks until the user picks a printer or cancels.
            dialog.ShowDialog();

            // On cancel nothing is printed and false is returned.
            if (dialog.DialogResult.Value)
            {
                CDtDefines.Logger.LogPerformanceStart("#MeasuringPoint_ClickPrintDlgOK");

                // プリンター選択ダイアログ操作を反映したアイコン情報を作成
                CDtOutputPrinterIconInfo iconInfo = new CDtOutputPrinterIconInfo();
                // The printer chosen in the dialog is the only setting copied from it. Direct
                // printing is not a binder unless the IWE check below applies.
                iconInfo.PrinterName = dialog.PrinterName;
                iconInfo.IsBinder = false;
                // For an IWE address, the object returned by SetDefaultTemplate replaces the icon
                // info, and IsBinder is then set on that returned object.
                if (CDtBrowserCheckUtility.IsIwe(i_targetItems[0].Address))
                {
                    var iconInfoTmp = CDtOutputPrinterManager.SetDefaultTemplate(iconInfo);
                    iconInfo = iconInfoTmp;
                    iconInfo.IsBinder = true;
                }
                // Set after the possible template swap, so the flag lands on the object that is
                // actually used.
                iconInfo.IsMenuPrint = true;    // 印刷メニュー機能で呼ばれていることを示すフラグをTrueにする

                // アイコンビューモデルを生成して実行
                try
                {
                    // The field is assigned before Execute runs, so a ThreadCancelPrinter command
                    // arriving during the print can call Cancel on it.
                    m_menuPrintIcon = new CDtOutputPrinterIconViewModel(m_logicVM, iconInfo);
                    // Both flags are false: no print dialog and no setting screen are shown for
                    // menu printing.
                    m_menuPrintIcon.Execute(i_targetItems, false, false);
                }
                finally
                {
                    // アイコン実行済のためnullクリア
                    if (m_menuPrintIcon != null)
                    {
                        // This finally block clears the field whether Execute returns or throws.
                        // ThreadCancelPrinter can therefore reach this view model only while the Execute
                        // call above is still running; once that call returns, Undo finds null and
                        // reports failure.
                        m_menuPrintIcon = null;
                    }
                }

                // True once Execute has returned. If Execute throws, the exception goes to the
                // caller after the finally block has run.
                return true;
            }
            else
            {
                // A cancelled printer dialog.
                return false;
            }
        }

        /// <summary>
        /// テンプレート画像フォルダから不要なフォルダと画像ファイルを削除する
        /// </summary>
        private void removeTemplateImageFiles()
        {
            // The outer try catches errors from finding or listing the template folder. The inner
            // try per subfolder lets a failure in one folder leave the other folders still
            // processed.
            try
            {
                // Holds the template image paths that listed icons still use. Every other file
                // under the template folder is deleted.
                IList<string> templateImageFilePathList = new Collection<string>();

                // マルチ印刷アイコンビューモデルからマルチ印刷アイコン情報を取得
                foreach (CDtOutputPrinterIconViewModel iconVM in m_iconList)
                {
                    CDtOutputPrinterIconInfo iconInfo = iconVM.IconInfo;
                    // Icons without a template image path add nothing to the list.
                    if (iconInfo != null && !string.IsNullOrEmpty(iconInfo.TemplateImageFilePath))
                    {
                        templateImageFilePathList.Add(iconInfo.TemplateImageFilePath);
                    }
                }

                // Only subfolders of this folder are checked. Files placed directly in it are
                // never deleted.
                DirectoryInfo folder = new DirectoryInfo(CDtOutputBarCommon.GetTemplateImageFolderPath());

                // 画像フォルダ内の各フォルダを調べる
                foreach (DirectoryInfo folderInfo in folder.GetDirectories())
                {
                    try
                    {
                        // フォルダ内の各ファイルを調べる
                        foreach (FileInfo fileInfo in folderInfo.GetFiles())
                        {
                            // テンプレート画像パスに指定したファイルが含まれていなければ削除する
                            if (!templateImageFilePathList.Contains(fileInfo.FullName))
                            {
                                try
                                {
                                    // A failed delete is ignored and the remaining files are still
                                    // checked.
                                    CDtOutputBarCommon.DeleteFile(fileInfo.FullName);
                                }
                                catch (CDtOutputBarException)
                                {
                                    // 削除に失敗した場合は、処理を継続する
                                }
                            }
                        }

                        // The files are listed again after the deletions. Only files are counted,
                        // so a folder with no files but with subfolders still reaches Delete,
                        // which throws IOException that is caught below.
                        if (folderInfo.GetFiles().Length == 0)
                        {
                            // The deletion is logged at level 15 before the folder is removed.
                            CDtDefines.Logger.LogComment(
                                15,
                                "DeleteDirectory:{0} at {1}",
                                folderInfo.FullName,
                                GetType().Name + "." + CIwLogger.GetMethodName("removeTemplateImageFiles"));

                            // フォルダ内にファイルがない場合はフォルダを削除する
                            folderInfo.Delete();
                        }
                    }
                    catch (IOException e)
                    {
                        // A failure in one subfolder is logged and the loop moves on to the next.
                        CDtDefines.Logger.LogErrorException(e);
                    }
                    catch (SecurityException e)
                    {
                        CDtDefines.Logger.LogErrorException(e);
                    }
                }
            }
            catch (IOException e)
            {
                // Errors at folder level end the cleanup and are only logged. Shutdown then goes
                // on to clear the list.
                CDtDefines.Logger.LogErrorException(e);
            }
            catch (ArgumentException e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
            catch (SecurityException e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
            catch (NotSupportedException e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
        }

        /// <summary>
        /// シリアライズされたアイコンのビューモデルを作成します。
        /// </summary>
        /// <param name="i_iconInfo">アイコン情報です。</param>
        /// <returns>作成したアイコンビューモデルの参照です。</returns>
        private CDtOutputPrinterIconViewModel getIconViewModel(CDtOutputPrinterIconInfo i_iconInfo)
        {
            // GetIcon uses this wrapper, while AddIcon and executePrintMenu call the same
            // constructor directly.
            return new CDtOutputPrinterIconViewModel(m_logicVM, i_iconInfo);
        }
        #endregion
        #endregion
    }
}
