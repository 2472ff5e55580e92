/*
 * Connects action-folder icons to the output bar. Initialize stores the logic view model, gets the
 * action-folder manager for it and returns the command ids this plugin answers. Initialize must
 * run before any other member, because it is the only place the fields are set. Icon info comes
 * from the manager, is wrapped in a CDtActionFolderIconViewModel and is tracked in m_iconList,
 * which the later Execute, CanExecute, EditIcon and RemoveIcon calls search by icon info. Each
 * member branches on the DtCommandId it receives. For non-work icons an outer icon-data snapshot
 * is rebuilt after each change, and the outer-output members check competition, settle the action
 * type and run a synchronous business worker.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Security;
using System.Threading;
using System.Windows;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.Common.Data;

using Selnevel.elroVo.Browser.Resource;

namespace Selnevel.elroVo.Browser.Output.ActionFolder
{
    public class CDtActionFolderPlugIn : IDtOuterOutputBarPlugIn
    {
        /// <summary>
        /// ロジックビューモデル
        /// </summary>
        private CDtLogicViewModel m_logicVM;

        /// <summary>
        /// Manager obtained in Initialize for m_logicVM; every create, add and edit of icon info
        /// goes through it, so it is null until Initialize has run.
        /// </summary>
        private CDtActionFolderManager m_manager;

        /// <summary>
        /// Command ids returned from Initialize; the same collection instance is held here and
        /// handed to the caller.
        /// </summary>
        private IList<DtCommandId> m_commandList;

        /// <summary>
        /// View models of the icons this plugin tracks. GetIcon, AddIcon and RemoveIcon change it
        /// through CDtOutputIconHelper, and the Execute, CanExecute and EditIcon branches look
        /// icons up in it; an icon missing from it is treated as absent by those lookups.
        /// </summary>
        private IList<CDtActionFolderIconViewModel> m_iconList;

        /// <summary>
        /// Public name constant for this plugin; nothing in this class reads it.
        /// </summary>
        public const string PLUGIN_NAME = "ActionFolder";

        /// <summary>
        /// Does no setup apart from logging entry and exit; all state is created later in
        /// Initialize.
        /// </summary>
        public CDtActionFolderPlugIn()
        {
            try
            {
                // The try/finally pairs the start and end log entries, so the end entry is written
                // even if logging the start throws.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"), null, null);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"), null, null);
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="i_logicVM">ロジックビューモデル</param>
        /// <returns>コマンドIDリスト</returns>
        public IList<DtCommandId> Initialize(object i_logicVM)
        {
            // The 'as' cast leaves m_logicVM null when the argument is not a CDtLogicViewModel,
            // and that null is passed on to GetInstance below.
            m_logicVM = i_logicVM as CDtLogicViewModel;
            m_manager = CDtActionFolderManager.GetInstance(m_logicVM);
            // 管理アイテム
            m_iconList = new Collection<CDtActionFolderIconViewModel>();
            //-----------------------------------
            // 利用可能なコマンドIDリスト
            //-----------------------------------
            m_commandList = new Collection<DtCommandId>
            {
                DtCommandId.OutputIconExecute,
                DtCommandId.OutputIconDrop,
                DtCommandId.CmdOutputFeederExecuteOutput,
                DtCommandId.OutputIconAdd,
                DtCommandId.OutputIconEdit,
                DtCommandId.OutputIconRemove,
                DtCommandId.CmdOuterOptionOutput,
                DtCommandId.CmdRefrectFolderMaster,
                DtCommandId.OutputIconColorEdit,
                DtCommandId.CmdFolderRelocationUpdateIcon
            };
            // Returns the field itself rather than a copy, so changes the caller makes to this
            // list are seen by the plugin.
            return m_commandList;
        }

        /// <summary>
        /// アイコン情報取得
        /// </summary>
        /// <param name="io_userXmlNode">XMLノード情報</param>
        /// <param name="i_basicXmlNode">基本XMLノード情報</param>
        /// <returns>アイコン情報</returns>
        public object GetIcon(IXPathNavigable io_userXmlNode, IXPathNavigable i_basicXmlNode)
        {
            // Same as the three-argument overload with i_isOuter false, which means the icon is
            // also registered in m_iconList.
            return GetIcon(io_userXmlNode, i_basicXmlNode, false);
        }

        /// <summary>
        /// アイコン情報取得
        /// </summary>
        /// <param name="io_userXmlNode">XMLノード情報</param>
        /// <param name="i_basicXmlNode">基本XMLノード情報</param>
        /// <param name="i_isOuter">外部フラグ</param>
        /// <returns>アイコン情報</returns>
        public object GetIcon(IXPathNavigable io_userXmlNode, IXPathNavigable i_basicXmlNode, bool i_isOuter)
        {
            // A result that is not a CDtActionFolderIconInfo, including null from the manager,
            // makes this method return null.
            CDtActionFolderIconInfo iconInfo = m_manager.CreateIcon(io_userXmlNode, i_basicXmlNode) as CDtActionFolderIconInfo;

            if (iconInfo != null)
            {
                // A new view model is built on each call, even when a view model for the same icon
                // info is already tracked.
                CDtActionFolderIconViewModel iconVM = getIconViewModel(iconInfo);
                // Work icons keep whatever outer data the view model already holds; only other
                // icons get a fresh snapshot of their info.
                if (!CDtOutputBarCheckCommon.IsWorkIcon(iconVM.Id))
                {
                    iconVM.OuterIconData = convertOuterIconData(iconVM.IconInfo);
                }

                // 重たいのでホームリストから来る場合はチェックしない。
                if (!i_isOuter)
                {
                    // With i_isOuter true the returned view model is never added to m_iconList, so
                    // later lookups by this icon info find nothing unless another call registers
                    // it.
                    CDtOutputIconHelper.SetIcon<CDtActionFolderIconViewModel>(m_iconList, iconVM);
                }

                return iconVM;
            }

            return null;
        }

        /// <summary>
        /// アイコンの追加
        /// </summary>
        /// <param name="io_userXmlNode">XMLノード情報</param>
        /// <param name="i_basicXmlNode">基本XMLノード情報</param>
        /// <param name="i_fileName">ファイル名</param>
        /// <param name="i_commandId">追加時に発行されたコマンドID(※この値が0の場合があるので注意)</param>
        /// <returns>作成アイコン情報</returns>
        [SecurityCritical]
        public object AddIcon(IXPathNavigable io_userXmlNode, IXPathNavigable i_basicXmlNode, string i_fileName, DtCommandId i_commandId)
        {
            // Only OutputIconAdd opens the dialog. Any other id, including 0, returns null and
            // adds nothing.
            if (i_commandId == DtCommandId.OutputIconAdd)
            {
                // The dialog gets blank icon info built from the basic node, plus the flag true;
                // EditIcon opens the same dialog with false.
                CDtDialogData dialogData = new CDtDialogData(m_logicVM.Agent.OwnerWindow, null,
                    null, new object[] { m_manager.CreateIconInfo(i_basicXmlNode), true, null });

                CDtActionFolderSetDialog dialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtActionFolderSetDialog), dialogData) as CDtActionFolderSetDialog;
                dialog.ShowDialog();

                // DialogResult is read only after ShowDialog returns; a false result skips
                // registration and the method returns null.
                if (dialog.DialogResult.Value == true)
                {
                    // インスタンスをマネージャに登録する
                    m_manager.AddIcon(dialog.IconInfo, io_userXmlNode, i_basicXmlNode);

                    // インスタンスをビューモデルにして返却する
                    CDtActionFolderIconViewModel iconVM = getIconViewModel(dialog.IconInfo);
                    // 配備アイコン以外である場合は、外部アイコンデータを作成する。
                    if (!CDtOutputBarCheckCommon.IsWorkIcon(iconVM.Id))
                    {
                        iconVM.OuterIconData = convertOuterIconData(dialog.IconInfo);
                    }
                    // Registers the new view model so that Execute, CanExecute, EditIcon and
                    // RemoveIcon can find it later by its icon info.
                    CDtOutputIconHelper.SetIcon(m_iconList, iconVM);

                    // The confirmation message appears only after the icon has been stored by the
                    // manager and tracked here.
                    CDtBrowserMessageBoxHelper.ShowMessageBox(m_logicVM.Agent.OwnerWindow,
                        CDtBrowserMessageBoxHelper.GetMessageData("MG_OTB_0155"));

                    return iconVM;
                }
            }

            return null;
        }

        /// <summary>
        /// アイコンの編集
        /// </summary>
        /// <param name="io_iconInfo">アイコン情報</param>
        /// <param name="i_userXmlNode">XMLノード情報</param>
        /// <param name="i_commandId">追加時に発行されたコマンドID(※この値が0の場合があるので注意)</param>
        /// <returns>成功した場合はtrue</returns>
        [SecurityCritical]
        public bool EditIcon(object io_iconInfo, IXPathNavigable i_userXmlNode, DtCommandId i_commandId)
        {
            // An argument of the wrong type leaves iconInfo null. The dialog and color-edit
            // branches pass that null on, and the relocation branch reads iconInfo.Tag.
            CDtActionFolderIconInfo iconInfo = io_iconInfo as CDtActionFolderIconInfo;

            // Each branch handles one command id. An id that matches no branch, or a branch that
            // does no work, ends at return false.
            if (i_commandId == DtCommandId.OutputIconEdit)
            {
                CDtDialogData dialogData = new CDtDialogData(
                    m_logicVM.Agent.OwnerWindow, null, null, new object[] { iconInfo, false });

                CDtActionFolderSetDialog dialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtActionFolderSetDialog), dialogData) as CDtActionFolderSetDialog;
                dialog.ShowDialog();

                if (dialog.DialogResult.Value == true)
                {
                    try
                    {
                        // The manager saves the dialog's edited info, while the view model is
                        // still looked up by the original io_iconInfo passed in.
                        m_manager.EditIcon(dialog.IconInfo, i_userXmlNode);

                        CDtActionFolderIconViewModel iconVM = CDtOutputIconHelper.GetIcon<CDtActionFolderIconViewModel>(m_iconList, iconInfo);
                        if (iconVM != null && !CDtOutputBarCheckCommon.IsWorkIcon(iconVM.Id))
                        {
                            iconVM.OuterIconData = convertOuterIconData(dialog.IconInfo);
                        }
                    }
                    catch (CDtOutputBarException)
                    {
                        return false;
                    }

                    return true;
                }
            }
            else if (i_commandId == DtCommandId.CmdOutputTargetFileCheckIconEdit)
            {
                try
                {
                    // Saves the given info as it is, without a dialog, then refreshes the tracked
                    // view model's outer data the same way the dialog branch does.
                    m_manager.EditIcon(iconInfo, i_userXmlNode);

                    CDtActionFolderIconViewModel iconVM = CDtOutputIconHelper.GetIcon<CDtActionFolderIconViewModel>(m_iconList, iconInfo);
                    if (iconVM != null && !CDtOutputBarCheckCommon.IsWorkIcon(iconVM.Id))
                    {
                        iconVM.OuterIconData = convertOuterIconData(iconInfo);
                    }
                }
                catch (CDtOutputBarException)
                {
                    return false;
                }

                return true;
            }
            else if (i_commandId == DtCommandId.OutputIconColorEdit)
            {
                try
                {
                    // Color editing is handed to CDtOutputIconColorEditor along with the manager
                    // and owner window. Outer data is rebuilt only when it reports a change, and
                    // its result becomes the return value.
                    bool result = CDtOutputIconColorEditor.Edit(iconInfo, i_userXmlNode, m_manager, this.m_logicVM.Agent.OwnerWindow);

                    if (result)
                    {
                        CDtActionFolderIconViewModel iconVM = CDtOutputIconHelper.GetIcon<CDtActionFolderIconViewModel>(m_iconList, iconInfo);
                        if (iconVM != null && !CDtOutputBarCheckCommon.IsWorkIcon(iconVM.Id))
                        {
                            iconVM.OuterIconData = convertOuterIconData(iconInfo);
                        }
                    }
                    return result;
                }
                catch (CDtOutputBarException)
                {
                    return false;
                }
            }
            else if (i_commandId == DtCommandId.CmdFolderRelocationUpdateIcon)
            {
                // For this command Tag must be a two-element list of old path then new path;
                // anything else throws ArgumentException, and this branch does not catch it.
                IList<string> pathList = iconInfo.Tag as IList<string>;
                if (pathList == null || pathList.Count != 2)
                {
                    throw new ArgumentException("pathList is null or not count 2.");
                }
                string oldPath = pathList[0];
                string newPath = pathList[1];

                // Both paths must be non-empty. The message includes both values so the log shows
                // which of them was missing.
                if (string.IsNullOrEmpty(oldPath) || string.IsNullOrEmpty(newPath))
                {
                    throw new ArgumentException(string.Format(Thread.CurrentThread.CurrentCulture, "oldPath is {0}/newPath is {1}", oldPath, newPath));
                }

                // まず指定フォルダの確認。
                // 変更の場合
                string currentFolderPath = iconInfo.FolderPath;
                string replacedPath = null;
                // An exact, case-insensitive match replaces the whole folder path with newPath.
                if (currentFolderPath.Equals(oldPath, StringComparison.OrdinalIgnoreCase))
                {
                    replacedPath = newPath;
                }
                // フォルダの移動がかかったものであるかチェック
                else if (currentFolderPath.StartsWith(CDtBrowserPathUtility.ConcatSeparator(oldPath), StringComparison.OrdinalIgnoreCase))
                {
                    // Keeps the tail after oldPath. Example: current C:\A\sub, old C:\A (length
                    // 4), new D:\B gives Substring(4) = \sub, so D:\B\sub. The tail keeps its own
                    // casing even when the prefix matched with different case.
                    replacedPath = newPath + currentFolderPath.Substring(oldPath.Length);
                }

                // When neither case matched, the icon is left unchanged and the method returns
                // false.
                if (replacedPath != null)
                {
                    // The info is changed in place before it is saved, so the caller's object
                    // carries the new path even if EditIcon then throws. An exception from the
                    // manager here reaches the caller, since this branch has no catch.
                    iconInfo.FolderPath = replacedPath;
                    m_manager.EditIcon(iconInfo, i_userXmlNode);
                    CDtActionFolderIconViewModel iconVM = CDtOutputIconHelper.GetIcon<CDtActionFolderIconViewModel>(m_iconList, iconInfo);
                    if (iconVM != null && !CDtOutputBarCheckCommon.IsWorkIcon(iconVM.Id))
                    {
                        iconVM.OuterIconData = convertOuterIconData(iconVM.IconInfo);
                    }
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// アイコンの削除
        /// </summary>
        /// <param name="io_iconInfo">アイコン情報</param>
        /// <param name="i_commandId">発火されたイベントのコマンドID</param>
        /// <returns>成功した場合はtrue</returns>
        public bool RemoveIcon(object io_iconInfo, DtCommandId i_commandId)
        {
            // Short-circuit evaluation means the helper runs only for OutputIconRemove or
            // CmdOutputViewCancellable; any other id returns false and removes nothing.
            return (i_commandId == DtCommandId.OutputIconRemove || i_commandId == DtCommandId.CmdOutputViewCancellable) &&
                CDtOutputIconHelper.RemoveIcon<CDtActionFolderIconViewModel>(m_iconList, io_iconInfo as CDtOutputIconInfo);
        }

        /// <summary>
        /// アイコンの実行
        /// </summary>
        /// <param name="i_iconInfo">アイコン情報</param>
        /// <param name="i_targetItems">対象アイテムリスト</param>
        /// <param name="i_commandId">発火されたイベントのコマンドID</param>
        /// <param name="io_userXmlNode">XMLノード情報</param>
        /// <returns>成功した場合はSuccess</returns>
        [SecurityCritical]
        public DtOutputExecuteCommandResult Execute(object i_iconInfo, IList<IDtViewItemInfo> i_targetItems, DtCommandId i_commandId, IXPathNavigable io_userXmlNode)
        {
            // Only CDtOutputIconInfo is needed here; the action-folder type is reached through the
            // tracked view model or, for the folder-master command, through the loop over
            // m_iconList.
            CDtOutputIconInfo iconInfo = i_iconInfo as CDtOutputIconInfo;

            if (i_commandId == DtCommandId.OutputIconExecute ||
                i_commandId == DtCommandId.OutputIconDrop)
            {
                // Execute and drop share one path. An untracked icon or a failed two-argument
                // CanExecute check gives NotExecuted, not NG.
                CDtActionFolderIconViewModel iconVM = CDtOutputIconHelper.GetIcon<CDtActionFolderIconViewModel>(m_iconList, iconInfo);
                // Success only when the icon is tracked and accepts the items. Otherwise this
                // falls through to NotExecuted.
                if (iconVM != null && iconVM.CanExecute(i_targetItems, true))
                {
                    iconVM.Execute(i_targetItems);
                    return DtOutputExecuteCommandResult.Success;
                }
            }
            else if (i_commandId == DtCommandId.CmdOuterOptionOutput)
            {
                // Runs the tracked icon with an empty item list. The result is Success even when
                // no tracked view model matches and nothing runs.
                CDtActionFolderIconViewModel iconVM = CDtOutputIconHelper.GetIcon<CDtActionFolderIconViewModel>(m_iconList, iconInfo);
                if (iconVM != null)
                {
                    iconVM.Execute(new Collection<IDtViewItemInfo>());
                }
                return DtOutputExecuteCommandResult.Success;
            }
            // フォルダマスタ更新通知
            else if (i_commandId == DtCommandId.CmdRefrectFolderMaster)
            {
                // The result stays NG unless some tracked icon's folder matches the event path.
                DtOutputExecuteCommandResult result = DtOutputExecuteCommandResult.NG;
                // For this command, Tag holds the folder path that changed. Null or empty gives
                // NG.
                string eventFolderPath = iconInfo.Tag as string;
                if (!string.IsNullOrEmpty(eventFolderPath))
                {
                    // Scans every tracked icon and stops at the first match. Example: with event
                    // path C:\Data, an icon at C:\Data or at C:\Data\x gives Success, while an
                    // icon at C:\DataOld does not match either test.
                    foreach (CDtActionFolderIconViewModel iconVM in m_iconList)
                    {
                        CDtActionFolderIconInfo actionFolderIconInfo = iconVM.IconInfo;
                        // Icons with no folder path are skipped rather than compared.
                        if (!string.IsNullOrEmpty(actionFolderIconInfo.FolderPath))
                        {
                            // イベントのフォルダパスと対象アクションフォルダパスが一致するか。
                            if (actionFolderIconInfo.FolderPath.Equals(eventFolderPath, StringComparison.OrdinalIgnoreCase))
                            {
                                result = DtOutputExecuteCommandResult.Success;
                                break;
                            }
                            // イベントのフォルダパスの配下に対象アクションフォルダパスが一致するか。
                            else if (actionFolderIconInfo.FolderPath.StartsWith(CDtBrowserPathUtility.ConcatSeparator(eventFolderPath), StringComparison.OrdinalIgnoreCase))
                            {
                                result = DtOutputExecuteCommandResult.Success;
                                break;
                            }
                        }
                    }
                }
                return result;
            }

            // Reached by ids with no branch and by the execute/drop branch when nothing ran.
            return DtOutputExecuteCommandResult.NotExecuted;
        }

        /// <summary>
        /// アイコンの実行可否
        /// </summary>
        /// <param name="i_iconInfo">アイコン情報</param>
        /// <param name="i_targetItems">対象アイテムリスト</param>
        /// <param name="i_commandId">発火されたイベントのコマンドID</param>
        /// <returns>成功した場合はtrue</returns>
        [SecurityCritical]
        public bool CanExecute(object i_iconInfo, IList<IDtViewItemInfo> i_targetItems, DtCommandId i_commandId)
        {
            CDtOutputIconInfo iconInfo = i_iconInfo as CDtOutputIconInfo;

            if (i_commandId == DtCommandId.OutputIconExecute ||
                i_commandId == DtCommandId.OutputIconDrop)
            {
                // Calls the view model's one-argument CanExecute, whereas Execute checks the same
                // icon with the two-argument overload passing true.
                CDtActionFolderIconViewModel iconVM = CDtOutputIconHelper.GetIcon<CDtActionFolderIconViewModel>(m_iconList, iconInfo);
                if (iconVM != null)
                {
                    return iconVM.CanExecute(i_targetItems);
                }
            }
            else if (i_commandId == DtCommandId.OutputIconAdd)
            {
                // Adding is always allowed, because AddIcon does not look up any existing icon.
                return true;
            }
            else if (i_commandId == DtCommandId.CmdOuterOptionOutput)
            {
                // Output options are refused only for action-folder info whose ActionType is
                // Setting. Any other info, or info of another type, gives true.
                CDtActionFolderIconInfo actionFolderIconInfo = iconInfo as CDtActionFolderIconInfo;
                if (actionFolderIconInfo != null)
                {
                    if (DtActionType.Setting.Equals(actionFolderIconInfo.ActionType))
                    {
                        return false;
                    }
                }

                return true;
            }

            // Any other command id, or an execute/drop request for an untracked icon, is refused.
            return false;
        }

        /// <summary>
        /// 一時停止処理
        /// </summary>
        public void PreSuspend()
        {
        }

        /// <summary>
        /// 再開処理
        /// </summary>
        public void PreResume()
        {
        }

        /// <summary>
        /// アプリケーション終了処理
        /// </summary>
        public void Shutdown()
        {
            // Empties the tracked list but keeps the same instance, so later calls see no icons;
            // Initialize must have run first, or m_iconList is still null.
            m_iconList.Clear();
        }

        #region IDtOuterOutputIconPlugIn メンバ

        /// <summary>
        /// 外部アイコンデータの比較処理
        /// </summary>
        /// <param name="i_iconInfo">アイコン情報</param>
        /// <param name="i_outerIconDataList">外部アイコンデータリスト情報</param>
        /// <returns>結果データ</returns>
        [CLSCompliant(false)]
        public CDtResultData CheckCompeting(object i_iconInfo, IList<CDtOuterOutputIconData> i_outerIconDataList)
        {
            // Starts as Cancel and becomes Success only when the checks below pass; the helper's
            // own return value is not used.
            CDtResultData result = new CDtResultData(DtResultType.Cancel);

            if (i_outerIconDataList == null)
            {
                return result;
            }

            // Info that is not a CDtActionFolderIconInfo, including null, leaves the result at
            // Cancel with no check done.
            CDtActionFolderIconInfo iconInfo = i_iconInfo as CDtActionFolderIconInfo;
            if (iconInfo != null)
            {
                // Builds a fresh outer-data snapshot from the info and compares that against the
                // list, rather than using a tracked view model's data.
                CDtOutputIconHelper.CheckCompeting(convertOuterIconData(iconInfo), i_outerIconDataList);
                result.Result = DtResultType.Success;
            }

            return result;
        }

        /// <summary>
        /// 外部アイコンデータの比較処理
        /// </summary>
        /// <param name="i_outerIconData">外部アイコンデータ</param>
        /// <param name="i_outerIconDataList">外部アイコンデータリスト情報</param>
        /// <returns>結果データ</returns>
        [CLSCompliant(false)]
        public CDtResultData CheckCompeting(CDtOuterOutputIconData i_outerIconData, IList<CDtOuterOutputIconData> i_outerIconDataList)
        {
            CDtResultData result = new CDtResultData(DtResultType.Cancel);

            if (i_outerIconDataList == null)
            {
                return result;
            }

            // Only outer data of the action-folder type is checked; any other type, or null,
            // returns Cancel.
            if (i_outerIconData is CDtOuterActionFolderIconData)
            {
                CDtOutputIconHelper.CheckCompeting(i_outerIconData, i_outerIconDataList);
                result.Result = DtResultType.Success;
            }

            return result;
        }

        /// <summary>
        /// 実行前のデータ作成処理
        /// </summary>
        /// <param name="i_outerIconData">外部アイコンデータ</param>
        /// <param name="i_outerIconDataList">外部アイコンデータリスト情報</param>
        /// <param name="i_outerFileData">外部ファイルデータ</param>
        /// <returns>結果データ</returns>
        [CLSCompliant(false)]
        public CDtResultData PreExecute(CDtOuterOutputIconData i_outerIconData, IList<CDtOuterOutputIconData> i_outerIconDataList, CDtOuterFileData i_outerFileData)
        {
            CDtResultData result = new CDtResultData(DtResultType.Cancel);

            // Called for its check against the list. Every path below sets result.Result again, so
            // only DetailData and the object itself come from this call.
            result = CheckCompeting(i_outerIconData, i_outerIconDataList);

            // Outer data of another type is rejected before any prompt is shown.
            CDtOuterActionFolderIconData outerIconData = i_outerIconData as CDtOuterActionFolderIconData;
            if (outerIconData == null)
            {
                result.Result = DtResultType.Cancel;
                return result;
            }

            // アクションフォルダ？
            DtActionType selectedActionType = DtActionType.None;
            // ユーザ設定選択ラウンチャーならメッセージボックスを表示する
            if (outerIconData.ActionType.Equals(DtActionType.Designation))
            {
                // The Designation type makes the user choose the actual action type in a message
                // box scoped to the icon's folder; None means no choice was made.
                selectedActionType = CDtOutputBarCommon.ShowActionTypeSelectMessageBox(m_logicVM.Agent.OwnerWindow, outerIconData.FolderPath);

                // 配備フォルダを選ばなかったらキャンセル
                if (selectedActionType.Equals(DtActionType.None))
                {
                    result.Result = DtResultType.Failure;
                }
                else
                {
                    result.Result = DtResultType.Success;
                    result.DetailData = selectedActionType;
                }
            }
            else
            {
                result.Result = DtResultType.Success;
                // Every other type is passed on unchanged in DetailData, for the later run to use.
                result.DetailData = outerIconData.ActionType;
            }


            // Maps Failure to Cancel, so callers only ever see Success with an action type in
            // DetailData, or Cancel.
            if (result.Result.Equals(DtResultType.Failure))
            {
                result.Result = DtResultType.Cancel;
            }

            return result;
        }

        /// <summary>
        /// 実行メソッド
        /// </summary>
        /// <param name="i_outerIconData">外部アイコンデータ</param>
        /// <param name="i_runWorkerArgumentCollection">Workerへの送信データ</param>
        /// <returns>結果データ</returns>
        [CLSCompliant(false)]
        public CDtResultData Execute(CDtOuterOutputIconData i_outerIconData, IList<object> i_runWorkerArgumentCollection)
        {
            CDtResultData result = new CDtResultData(DtResultType.Cancel);

            try
            {
                // Logs the argument count rather than the arguments themselves, and null when no
                // collection was given.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"), "Argument1 = {0} : Argument2 = {1}", i_outerIconData, i_runWorkerArgumentCollection == null ? null : (int?)i_runWorkerArgumentCollection.Count);

                // The business-worker enum value is turned into the int key that GetBusinessWorker
                // expects.
                int businessWorkerType = Convert.ToInt32(DtBusinessWorkerType.RegisterActionFolder, Thread.CurrentThread.CurrentCulture);

                // The worker is looked up under the name CabinetPlugIn, not PLUGIN_NAME. It must
                // support synchronous runs; otherwise the cast gives null and the else branch
                // below runs.
                IDtSynchronizableBusinessWorker worker =
                        m_logicVM.OutputBarManager.IconHelper.GetBusinessWorker("CabinetPlugIn", businessWorkerType) as IDtSynchronizableBusinessWorker;
                if (worker != null)
                {
                    // The same collection is set as the worker's Parameter and also passed to
                    // RunWorkerSync.
                    worker.Parameter = i_runWorkerArgumentCollection;
                    CDtResultData workerResult = worker.RunWorkerSync(i_runWorkerArgumentCollection) as CDtResultData;

                    // A worker result that is not a CDtResultData, including null, leaves the
                    // initial Cancel result in place.
                    if (workerResult != null)
                    {
                        result = workerResult;
                    }
                }
                else
                {
                    CDtDefines.Logger.LogError("worker is Null");
                    result.Result = DtResultType.Cancel;
                }

                return result;
            }
            finally
            {
                // Logs the final Result from the finally block, so the value is written even when
                // the worker throws.
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"), "Return = {0}", result.Result);
            }
        }

        #endregion

        /// <summary>
        /// 外部出力のアイコンデータを作成
        /// </summary>
        /// <param name="i_iconInfo">アイコン情報</param>
        /// <returns>外部出力のアイコンデータ</returns>
        private static CDtOuterActionFolderIconData convertOuterIconData(CDtActionFolderIconInfo i_iconInfo)
        {
            // Null info gives a null result, which callers store as a view model's outer data or
            // pass to the competition check.
            CDtOuterActionFolderIconData result = null;

            if (i_iconInfo != null)
            {
                // Copies the current item ids into a new list, so the outer data holds a list
                // separate from the enumeration GetCurrentItemList returns.
                IList<int> currentItemList = new List<int>();
                foreach (int currentItem in i_iconInfo.GetCurrentItemList())
                {
                    currentItemList.Add(currentItem);
                }
                // Packs the folder, action type, naming, preset, item list, file-name format and
                // default image settings of the info into one outer-output object; the info itself
                // is passed as the first argument.
                result = new CDtOuterActionFolderIconData(
                    i_iconInfo, i_iconInfo.FolderPath, i_iconInfo.ActionType, i_iconInfo.IsNameChange,
                    i_iconInfo.ConnectValueIndex, i_iconInfo.PresetValue, currentItemList, i_iconInfo.GetFileNameFormat(),
                    i_iconInfo.DefaultSmallAnotherImageFile, i_iconInfo.DefaultAnotherImageFile, i_iconInfo.DefaultToolTipAnotherImageFile);
            }
            return result;
        }

        /// <summary>
        /// インスタンス化する型が違うのでビューモデルを作成するメソッド
        /// </summary>
        /// <param name="i_iconInfo">アイコン情報</param>
        /// <returns>作成したアイコンビューモデル</returns>
        private CDtActionFolderIconViewModel getIconViewModel(CDtActionFolderIconInfo i_iconInfo)
        {
            // Each call returns a new view model bound to m_logicVM; nothing is cached, so which
            // instance gets tracked depends on what the caller passes to SetIcon.
            return new CDtActionFolderIconViewModel(m_logicVM, i_iconInfo);
        }
    }
}
