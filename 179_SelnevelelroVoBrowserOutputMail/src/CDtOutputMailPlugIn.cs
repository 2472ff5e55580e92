/*
 * Connects mail output to the output bar, handling mail icons placed on the bar and the mail menu
 * and shortcut commands. Initialize must run first: it stores the logic view model, creates the
 * icon list and returns the command IDs that this plug-in handles. GetIcon and AddIcon build icon
 * view models and hand them to the helper, and every load, add or dialog edit then copies the new
 * settings to the manager default and to the other mail icons. Execute and CanExecute dispatch on
 * the command ID. Mail execution settles the conversion type, asking the user when needed, then
 * mails the items or their shortcuts, or throws CDtOutputBarException when the item check fails.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows.Controls;
using System.Xml.XPath;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.Library.UI;


namespace Selnevel.elroVo.Browser.Output.Mail
{
    /// <summary>
    ///  出力バーに配置されたメールの管理クラスです。
    /// </summary>
    public class CDtOutputMailPlugIn : IDtOutputBarPlugIn, IDisposable
    {
        /// <summary>
        /// ロジックViewModel
        /// </summary>
        private CDtLogicViewModel m_logicVM;

        /// <summary>
        /// メール出力管理
        /// </summary>
        private CDtOutputMailManager m_manager;

        /// <summary>
        /// コマンドIDリスト
        /// </summary>
        private IList<DtCommandId> m_commandList;

        /// <summary>
        /// メールアイコンリスト
        /// </summary>
        private IList<CDtOutputMailIconViewModel> m_iconList;

        /// <summary>
        /// メニュー実行用アイコン
        /// </summary>
        private CDtOutputMailIconViewModel m_menuIcon;

        /// <summary>
        /// Used in this class only to trace the constructor's entry and exit.
        /// </summary>
        private CIwLogger m_logger = CIwLogManager.GetLogger("MOM");

        #region コンストラクタ

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public CDtOutputMailPlugIn()
        {
            // The finally block writes the end-of-function log even if getting the manager throws.
            try
            {
                this.m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // 出力管理の取得
                this.m_manager = CDtOutputMailManager.GetInstance();
            }
            finally
            {
                this.m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        #endregion コンストラクタ

        public IList<DtCommandId> Initialize(object i_logicVM)
        {
            // If the argument is not a CDtLogicViewModel, the as-cast leaves the field null, and
            // later calls that go through it (dialogs, Execute, syncing) then throw
            // NullReferenceException.
            this.m_logicVM = i_logicVM as CDtLogicViewModel;

            // A new list is made on each call, so calling Initialize again drops every icon
            // registered before it.
            this.m_iconList = new Collection<CDtOutputMailIconViewModel>();

            // The caller gets the same list instance that the field holds, not a copy.
            this.m_commandList = new Collection<DtCommandId>
               {
                    DtCommandId.OutputIconExecute,
                    DtCommandId.OutputIconDrop,
                    DtCommandId.OutputBarCommandExecuteMailWithIcon,
                    DtCommandId.DtFunc_ExecuteMail,
                    DtCommandId.DtFunc_ExecuteMailShortcut,
                    DtCommandId.OutputIconAdd,
                    DtCommandId.OutputIconEdit,
                    DtCommandId.OutputIconRemove,
               };
            return this.m_commandList;
        }

        /// <summary>
        /// 出力バー設定ファイルから読み込んだ情報を使って出力ボタン表示用情報を取得します。
        /// </summary>
        /// <param name="io_userXmlNode">ユーザー設定XMLの出力バーボタンノード</param>
        /// <param name="i_basicXmlNode">基本設定XMLの出力バーボタンノード</param>
        public object GetIcon(IXPathNavigable io_userXmlNode, IXPathNavigable i_basicXmlNode)
        {
            // The manager builds the icon settings from the user and basic XML nodes. The as-cast
            // turns any non-mail info into null.
            CDtOutputMailIconInfo iconInfo = this.m_manager.CreateIcon(io_userXmlNode, i_basicXmlNode) as CDtOutputMailIconInfo;
            CDtOutputMailIconViewModel iconVM = this.getIconViewModel(iconInfo);

            // Hands the list and the new view model to the helper. Execute and CanExecute later
            // look icons up in this same list through CDtOutputIconHelper.GetIcon.
            CDtOutputIconHelper.SetIcon(this.m_iconList, iconVM);
            // Besides the list, this also makes the loaded settings the manager's default.
            this.syncMailIconSetting(iconVM.IconInfo);
            return iconVM;
        }

        /// <summary>
        /// 出力バーにアイコンを追加します。
        /// </summary>
        /// <param name="io_userXmlNode">ユーザー設定XMLの出力バーボタンノード</param>
        /// <param name="i_basicXmlNode">基本設定XMLの出力バーボタンノード</param>
        /// <param name="i_fileName">参照ファイル</param>
        /// <param name="i_commandId">実行コマンドID</param>
        [System.Security.SecurityCritical]
        public object AddIcon(IXPathNavigable io_userXmlNode, IXPathNavigable i_basicXmlNode, string i_fileName, DtCommandId i_commandId)
        {
            // Only OutputIconAdd opens the dialog. Any other command, or a cancelled dialog,
            // returns null.
            if (DtCommandId.OutputIconAdd == i_commandId)
            {
                // The dialog reads index 0 as the icon info and index 1 as its add flag. Passing
                // false makes it run its edit-mode setup, so the radio buttons show the conversion
                // type of the info built from the basic XML.
                CDtDialogData dialogData = new CDtDialogData(this.m_logicVM.Agent.OwnerWindow, null, null, new object[] { this.m_manager.CreateIconInfo(i_basicXmlNode), false });
                CDtOutputMailSetDialog dialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtOutputMailSetDialog), dialogData) as CDtOutputMailSetDialog;
                dialog.ShowDialog();
                // True only after OK, which has already written the control values into
                // dialog.IconInfo.
                if (dialog.DialogResult.Value)
                {
                    // The new icon is persisted to the user XML before its view model is created
                    // and registered.
                    this.m_manager.AddIcon(dialog.IconInfo, io_userXmlNode, i_basicXmlNode);
                    CDtOutputMailIconViewModel iconVM = this.getIconViewModel(dialog.IconInfo);
                    CDtOutputIconHelper.SetIcon(this.m_iconList, iconVM);
                    this.syncMailIconSetting(iconVM.IconInfo);
                    return iconVM;
                }
            }
            return null;
        }

        /// <summary>
        /// 出力バーに配置されている候補一覧アイコンを編集します。
        /// </summary>
        /// <param name="io_iconInfo">アイコン情報</param>
        /// <param name="i_userXmlNode">ユーザー設定XMLの出力バーボタンノード</param>
        /// <param name="i_commandId">実行コマンドID</param>
        /// <returns>成否</returns>
        [System.Security.SecurityCritical]
        public bool EditIcon(object io_iconInfo, IXPathNavigable i_userXmlNode, DtCommandId i_commandId)
        {
            // The dialog reads index 0 with as CDtOutputMailIconInfo, so an info of another type
            // reaches it as null.
            var iconInfo = io_iconInfo as CDtOutputIconInfo;
            if (DtCommandId.OutputIconEdit == i_commandId)
            {
                // 編集ダイアログを表示する.
                CDtDialogData dialogData = new CDtDialogData(this.m_logicVM.Agent.OwnerWindow, null, null, new object[] { iconInfo, false });
                // The dialog edits the same object passed in. After OK, io_iconInfo holds the new
                // values even if the write below fails and false is returned.
                CDtOutputMailSetDialog dialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtOutputMailSetDialog), dialogData) as CDtOutputMailSetDialog;
                dialog.ShowDialog();
                if (dialog.DialogResult.Value)
                {
                    // A CDtOutputBarException from the write or the sync becomes false. Other
                    // exceptions propagate.
                    try
                    {
                        // 編集結果を出力バー設定ファイルに反映する
                        this.m_manager.EditIcon(dialog.IconInfo, i_userXmlNode);
                        this.syncMailIconSetting(dialog.IconInfo);
                    }
                    catch (CDtOutputBarException)
                    {
                        return false;
                    }

                    return true;
                }
            }
            else if (DtCommandId.ApplyIcon == i_commandId || DtCommandId.CreateNewNameIcon == i_commandId)
            {
                // 出力バー設定ファイルに反映する
                try
                {
                    // ApplyIcon and CreateNewNameIcon persist the given info directly, with no
                    // dialog and without syncing the other mail icons. Neither ID is in the list
                    // that Initialize returns.
                    this.m_manager.EditIcon(iconInfo, i_userXmlNode);
                }
                catch (CDtOutputBarException)
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 出力バーから候補一覧アイコンを削除します。
        /// </summary>
        /// <param name="io_iconInfo">アイコン情報</param>
        /// <param name="i_commandId">実行コマンドID</param>
        /// <returns>成否</returns>
        public bool RemoveIcon(object io_iconInfo, DtCommandId i_commandId)
        {
            // The && short-circuits, so removal is tried only for OutputIconRemove. It touches
            // only the in-memory list, not the XML.
            return i_commandId == DtCommandId.OutputIconRemove && CDtOutputIconHelper.RemoveIcon(this.m_iconList, io_iconInfo as CDtOutputIconInfo);
        }

        /// <summary>
        /// プラグインのコマンドIDに該当する処理を実行します。
        /// </summary>
        /// <param name="i_iconInfo">出力バーアイコン情報</param>
        /// <param name="i_targetItems">対象アイテムリスト</param>
        /// <param name="i_commandId">実行コマンドID</param>
        /// <param name="io_userXmlNode">User.xmlの出力バーボタンのXmlNodeの参照</param>
        /// <returns><c>Execute</c>の失敗可否</returns>
        [System.Security.SecurityCritical]
        public DtOutputExecuteCommandResult Execute(
                                                    object i_iconInfo,
                                                    IList<IDtViewItemInfo> i_targetItems,
                                                    DtCommandId i_commandId,
                                                    IXPathNavigable io_userXmlNode)
        {
            // These three commands act on a specific bar icon, found by matching its info in the
            // registered list.
            if (i_commandId == DtCommandId.OutputIconExecute
                || i_commandId == DtCommandId.OutputIconDrop
                || i_commandId == DtCommandId.OutputBarCommandExecuteMailWithIcon)
            {
                CDtOutputMailIconViewModel iconVM = CDtOutputIconHelper.GetIcon(this.m_iconList, i_iconInfo as CDtOutputIconInfo);
                // If no registered icon matches, or the icon cannot run for these items, control
                // falls through to NotExecuted.
                if (iconVM != null && iconVM.CanExecute(i_targetItems, true))
                {
                    // Page mode is forced by the icon-with-page command or by the browser's
                    // edit-preview state. It selects the page version of the conversion prompt,
                    // and shortcut mailing then fails with an exception.
                    bool isPage = i_commandId == DtCommandId.OutputBarCommandExecuteMailWithIcon || this.m_logicVM.Agent.Browser.Status.IsEditPreview;
                    return this.executeMailIcon(iconVM, i_targetItems, isPage);
                }
            }
            else if (i_commandId == DtCommandId.DtFunc_ExecuteMail)
            {
                // The menu command uses the plug-in's own menu icon rather than a bar icon.
                // setMenuIcon must run first to create it and copy the bar icon's file size limit.
                this.setMenuIcon();
                return this.executeMailIcon(this.m_menuIcon, i_targetItems, false);
            }
            else if (i_commandId == DtCommandId.DtFunc_ExecuteMailShortcut)
            {
                // Returns Success even when the shortcut check fails and nothing is mailed.
                this.setMenuIcon();
                if (CDtOutputMailIconViewModel.CanMailByShortcut(i_targetItems))
                {
                    this.m_menuIcon.MailByShortcut(i_targetItems);
                }

                return DtOutputExecuteCommandResult.Success;
            }

            return DtOutputExecuteCommandResult.NotExecuted;
        }

        /// <summary>
        /// プラグインのコマンドIDに該当する処理を実行できるか
        /// </summary>
        /// <param name="i_iconInfo">出力バーアイコン情報</param>
        /// <param name="i_targetItems">対象アイテムリスト</param>
        /// <param name="i_commandId">実行コマンドID</param>
        /// <returns><c>CanExecute</c>の戻り値</returns>
        [System.Security.SecurityCritical]
        public bool CanExecute(object i_iconInfo, IList<IDtViewItemInfo> i_targetItems, DtCommandId i_commandId)
        {
            // The menu commands are checked statically, without any icon.
            if (i_commandId == DtCommandId.DtFunc_ExecuteMail)
            {
                return CDtOutputMailIconViewModel.CanMail(i_targetItems);
            }
            else if (i_commandId == DtCommandId.DtFunc_ExecuteMailShortcut)
            {
                return CDtOutputMailIconViewModel.CanMailByShortcut(i_targetItems);
            }
            else if (i_commandId == DtCommandId.OutputIconExecute
                || i_commandId == DtCommandId.OutputIconDrop)
            {
                // Unlike Execute, this check calls CanExecute with one argument.
                CDtOutputMailIconViewModel iconVM = CDtOutputIconHelper.GetIcon(this.m_iconList, i_iconInfo as CDtOutputIconInfo);
                return iconVM != null && iconVM.CanExecute(i_targetItems);
            }
            else if (i_commandId == DtCommandId.OutputIconAdd)
            {
                // Adding is allowed only while the list holds no non-work mail icon. For example,
                // with one non-work icon registered, OutputIconAdd is disabled.
                return this.getOutputMailIcon() == null;
            }

            return false;
        }

        #region IDtOutputBarPlugIn メンバ

        /// <summary>
        /// 休止モードに化ける直前に呼び出します。
        /// </summary>
        public void PreSuspend()
        {
        }

        /// <summary>
        /// 休止モードから実行モードに戻った直後に呼び出します。
        /// </summary>
        public void PreResume()
        {
        }

        /// <summary>
        /// エンジンをシャットダウンする直前に呼び出します。
        /// </summary>
        public void Shutdown()
        {
            // Clears only the list. The menu icon is released in Dispose.
            this.m_iconList.Clear();
        }

        #endregion

        /// <summary>
        /// The menu icon is the only resource released here. The icon view models in the list are
        /// not disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && null != this.m_menuIcon)
            {
                this.m_menuIcon.Dispose();
                this.m_menuIcon = null;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #region 内部メソッド

        /// <summary>
        /// 出力バーのメールアイコン設定情報を同期
        /// </summary>
        /// <param name="i_editIconInfo">変更済みの出力バーのメールアイコン設定情報</param>
        private void syncMailIconSetting(CDtOutputMailIconInfo i_editIconInfo)
        {
            // The manager default is updated first, even when no list exists yet.
            this.m_manager.SetDefaultIconInfo(i_editIconInfo);

            // The list is null until Initialize has run.
            if (this.m_iconList == null)
            {
                return;
            }

            foreach (var iconVM in this.m_iconList)
            {
                // The edited icon itself and any icon that already has the same settings are left
                // alone.
                if (iconVM.IconInfo.EqualsItem(i_editIconInfo))
                {
                    continue;
                }

                if (iconVM.IconInfo.EqualsSetting(i_editIconInfo))
                {
                    continue;
                }

                // Each other icon gets a clone of the edited settings that keeps its own Id. For
                // example, editing icon A to limit 10 while icon B has 5 gives B a clone with B's
                // Id and limit 10, which the controller applies before the view model takes it.
                var editedOutputMailIconInfo = i_editIconInfo.Clone() as CDtOutputMailIconInfo;
                editedOutputMailIconInfo.Id = iconVM.IconInfo.Id;

                this.m_logicVM.OutputBarManager.Controller.ApplyEditedIcon(iconVM.IconInfo, editedOutputMailIconInfo);
                iconVM.BaseIconInfo = editedOutputMailIconInfo;
            }
        }

        /// <summary>
        /// 処理アイコン保持しているメールアイコン取得
        /// </summary>
        /// <returns>メールアイコン</returns>
        private CDtOutputMailIconViewModel getOutputMailIcon()
        {
            // Returns the first icon whose Id is not a work icon, or null when the list is empty
            // or holds only work icons.
            foreach (var iconViewModel in this.m_iconList)
            {
                if (!CDtOutputBarCheckCommon.IsWorkIcon(iconViewModel.Id))
                {
                    return iconViewModel;
                }
            }
            return null;
        }

        /// <summary>
        /// メニューアイコン情報生成
        /// </summary>
        private void setMenuIcon()
        {
            // Created once and reused by every menu command until Dispose releases it.
            if (this.m_menuIcon == null)
            {
                this.m_menuIcon = new CDtOutputMailIconViewModel(this.m_logicVM, new CDtOutputMailIconInfo());
            }

            CDtOutputMailIconViewModel iconVM = this.getOutputMailIcon();
            if (iconVM == null)
            {
                // With no bar mail icon, the menu icon's file size limit is reset to 0.
                this.m_menuIcon.IconInfo.FileSizeLimit = 0;
                return;
            }

            // The limit is copied again on each menu command, so later edits to the bar icon are
            // picked up.
            this.m_menuIcon.IconInfo.FileSizeLimit = iconVM.IconInfo.FileSizeLimit;
        }

        /// <summary>
        /// 変換種類選択ダイアログ表示
        /// </summary>
        /// <param name="i_isPage">印刷対象がページ(true)のダイアログ表示</param>
        /// <returns>変換種類</returns>
        private DtConvertType showConvertTypeSelectMessageBox(bool i_isPage)
        {
            DtConvertType convertType = DtConvertType.None;
            // The message ID depends only on page mode.
            var messageData = CDtBrowserMessageBoxHelper.GetMessageData(i_isPage ? "MG_OTB_0175" : "MG_OTB_0161");
            var result = CDtBrowserMessageBoxHelper.ShowMessageBox(this.m_logicVM.Agent.OwnerWindow, messageData);
            // Yes maps to Original and No to Convert. Cancel maps to Shortcut only outside page
            // mode. Any other result, or Cancel in page mode, leaves None, which the caller treats
            // as not executed.
            if (DtMessageResult.Yes.Equals(result.MessageResult))
            {
                convertType = DtConvertType.Original;
            }
            else if (DtMessageResult.No.Equals(result.MessageResult))
            {
                convertType = DtConvertType.Convert;
            }
            else if (DtMessageResult.Cancel.Equals(result.MessageResult) && !i_isPage)
            {
                convertType = DtConvertType.Shortcut;
            }

            return convertType;
        }

        /// <summary>
        /// メールアイコンを実行
        /// </summary>
        /// <param name="i_iconVM">出力アイコンViewModel</param>
        /// <param name="i_targetItems">印刷対象アイテム</param>
        /// <param name="i_isPage">ページ(true)</param>
        /// <returns>実行結果</returns>
        private DtOutputExecuteCommandResult executeMailIcon(CDtOutputMailIconViewModel i_iconVM, IList<IDtViewItemInfo> i_targetItems, bool i_isPage)
        {
            DtConvertType convertType = DtConvertType.None;
            // Designation means the type is chosen at run time through the prompt. Any other
            // stored type is used as is.
            if (DtConvertType.Designation.Equals(i_iconVM.IconInfo.ConvertType))
            {
                convertType = this.showConvertTypeSelectMessageBox(i_isPage);
                if (DtConvertType.None.Equals(convertType))
                {
                    return DtOutputExecuteCommandResult.NotExecuted;
                }
            }
            else
            {
                convertType = i_iconVM.IconInfo.ConvertType;
            }

            if (DtConvertType.Shortcut.Equals(convertType))
            {
                // In page mode this takes the error branch even when the items pass the shortcut
                // check.
                if (CDtOutputMailIconViewModel.CanMailByShortcut(i_targetItems) && !i_isPage)
                {
                    i_iconVM.MailByShortcut(i_targetItems);
                }
                else
                {
                    string code = CDtOutputBarException.GetErrorCode("011");                      // ショートカットメール出力中に制限数超えエラーのエラーコード
                    CDtMessageData message = CDtOutputBarException.GetErrorMessage("MG_OTB_0165", code);  // ショートカットメール出力中に制限数超えエラーのメッセージ
                    throw new CDtOutputBarException(message, code);
                }
            }
            else
            {
                // Original and Convert both reach this branch, and the chosen type and page flag
                // are passed on to Mail.
                if (CDtOutputMailIconViewModel.CanMail(i_targetItems))
                {
                    i_iconVM.Mail(i_targetItems, convertType, i_isPage);
                }
                else
                {
                    string code = CDtOutputBarException.GetErrorCode("021");                      // メール出力中に制限超えエラーのエラーコード
                    CDtMessageData message = CDtOutputBarException.GetErrorMessage("MG_OTB_0164", code);  // メール出力中に制限超えエラーのメッセージ
                    throw new CDtOutputBarException(message, code);
                }
            }

            // Reached only when nothing threw. The limit exceptions above propagate to Execute's
            // caller.
            return DtOutputExecuteCommandResult.Success;
        }

        /// <summary>
        /// A new view model is made on each call. Nothing is cached here.
        /// </summary>
        private CDtOutputMailIconViewModel getIconViewModel(CDtOutputMailIconInfo i_iconInfo)
        {
            return new CDtOutputMailIconViewModel(this.m_logicVM, i_iconInfo);
        }

        #endregion 内部メソッド
    }
}
