/*
 * Routes the cabinet browser's commands. InitializeMember stores a logic view model and installs
 * three delegates from CDtCabinetCommandUtility on it. It then builds a table of twenty-one
 * sub-managers keyed by DtCommandManagerType and initializes each with that view model. CanExecute
 * and Execute pass a command parameter to the sub-managers in the dictionary's enumeration order
 * and return the first non-null answer, so null means no sub-manager took the command.
 * GetActionCommand matches an action type and the exact length of a positional object array, then
 * builds a concrete command through the static factory helpers. InitializeMember must run first:
 * CanExecute, Execute and GetSubCommandManager read the dictionary it creates, and
 * GetActionCommand passes on the LogicViewModel it stores.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    ///     Cabinetコマンド管理クラスです。
    /// </summary>
    public class CDtCabinetCommandManager : IDtCommandManager
    {
        /// <summary>論理ビューモデルにアクセスするプロパティです。</summary>
        public CDtLogicViewModel LogicViewModel { get; set; }

        /// <summary>サブコマンド管理クラスのディクショナリプロパティです。</summary>
        private Dictionary<DtCommandManagerType, IDtCommandManager> SubCommandManagerDictionary { get; set; }

        #region CDtCabinetCommandManager(コンストラクタ)

        /// <summary>
        ///     Cabinetコマンド管理クラスを生成します。
        /// </summary>
        public CDtCabinetCommandManager()
        {
        }

        #endregion

        /// <summary>
        ///     クラスを初期化します。
        /// </summary>
        /// <param name="i_logicViewModel">論理ビューモデルオブジェクト</param>
        public void InitializeMember(CDtLogicViewModel i_logicViewModel)
        {
            // The property is dereferenced on the next line, so a null argument throws
            // NullReferenceException here, before any sub-manager is created. GetActionCommand
            // later passes this same stored object into every command it builds. Because the
            // setter is public, a later reassignment changes only what GetActionCommand hands to
            // new commands.
            LogicViewModel = i_logicViewModel;

            // Method group conversion binds the static preview-download, check-in confirmation and
            // check-in dialog routines of CDtCabinetCommandUtility to the view model's delegate
            // properties. No instance state of this class is captured, so the delegates stay
            // callable even if this manager is discarded.
            LogicViewModel.PushPreviewDownloadCommandDelegate =
                CDtCabinetCommandUtility.PushPreviewDownloadCommand;
            LogicViewModel.CheckInConfirmDialogDelegate = CDtCabinetCommandUtility.CheckInConfirmDialog;
            LogicViewModel.CheckInDialogDelegate        = CDtCabinetCommandUtility.CheckInDialog;

            // A fresh dictionary is created on every call. Calling InitializeMember again replaces
            // the previous set of sub-managers instead of throwing on duplicate keys. Within one
            // call each key below is added once; Dictionary.Add throws ArgumentException if a key
            // is repeated. CanExecute and Execute consult entries in the dictionary's enumeration
            // order, which the Dictionary type does not document. If a result must be predictable,
            // only one sub-manager should answer non-null for a given command.
            SubCommandManagerDictionary = new Dictionary<DtCommandManagerType, IDtCommandManager>();

            // 初期設定コマンド管理装置生成
            SubCommandManagerDictionary.Add(
                DtCommandManagerType.SettingCommandManager,
                new CDtSettingCommandManager());

            // ヘルプコマンド管理装置生成
            SubCommandManagerDictionary.Add(
                DtCommandManagerType.HelpCommandManager,
                new CDtHelpCommandManager());

            // プレビューコマンド管理装置生成
            SubCommandManagerDictionary.Add(
                DtCommandManagerType.PreviewCommandManager,
                new CDtPreviewCommandManager());

            // キャビネット操作コマンド管理装置生成
            SubCommandManagerDictionary.Add(
                DtCommandManagerType.CabinetOperationCommandManager,
                new CDtCabinetOperationCommandManager());

            // ごみ箱コマンド管理装置生成
            SubCommandManagerDictionary.Add(
                DtCommandManagerType.RecycleBinCommandManager,
                new CDtRecycleBinCommandManager());

            // 作業フォルダーコマンド管理装置生成
            SubCommandManagerDictionary.Add(
                DtCommandManagerType.WorkingFolderCommandManager,
                new CDtWorkingFolderCommandManager());

            // FAXライブラリコマンド管理装置生成
            SubCommandManagerDictionary.Add(
                DtCommandManagerType.FaxLibraryCommandManager,
                new CDtFaxLibraryCommandManager());

            // プロパティコマンド管理装置生成
            SubCommandManagerDictionary.Add(
                DtCommandManagerType.PropertyCommandManager,
                new CDtPropertyCommandManager());

            // 検索コマンド管理装置生成
            SubCommandManagerDictionary.Add(
                DtCommandManagerType.SearchCommandManager,
                new CDtSearchCommandManager());

            // 検索条件コマンド管理装置生成
            SubCommandManagerDictionary.Add(
                DtCommandManagerType.SearchConditionCommandManager,
                new CDtSearchConditionCommandManager());

            // 名前変更装置生成
            SubCommandManagerDictionary.Add(
                DtCommandManagerType.RenameCommandManager,
                new CDtRenameCommandManager());

            // その他共通コマンド管理装置生成
            SubCommandManagerDictionary.Add(
                DtCommandManagerType.OtherCommandManager,
                new CDtOtherCommandManager());

            // 文書監視指示コマンド管理装置生成
            SubCommandManagerDictionary.Add(
                DtCommandManagerType.DocumentMonitorCommandManager,
                new CDtDocumentMonitorCommandManager());

            // FAX/SCANダイアログ表示装置生成
            SubCommandManagerDictionary.Add(
                DtCommandManagerType.CommonDialogCommandManager,
                new CDtCommonDialogCommandManager());

            // 表示フォルダ選択装置生成
            SubCommandManagerDictionary.Add(
                DtCommandManagerType.DisplayFolderSelectCommandManager,
                new CDtDisplayFolderSelectCommandManager());

            // ファイル・フォルダ表示方法コマンド管理クラス生成
            SubCommandManagerDictionary.Add(
                DtCommandManagerType.FileFolderDisplayMethodCommandManager,
                new CDtFileFolderDisplayMethodCommandManager());

            // 表示変更その他コマンド管理クラス生成
            SubCommandManagerDictionary.Add(
                DtCommandManagerType.DisplayChangeOtherCommandManager,
                new CDtDisplayChangeOtherCommandManager());

            // ファイル・フォルダ編集コマンド管理クラス生成
            SubCommandManagerDictionary.Add(
                DtCommandManagerType.FileFolderEditCommandManager,
                new CDtFileFolderEditCommandManager());

            // ファイル・フォルダ操作コマンド管理クラス生成
            SubCommandManagerDictionary.Add(
                DtCommandManagerType.FileFolderOperationCommandManager,
                new CDtFileFolderOperationCommandManager());

            // ファイル管理コマンド管理クラス生成
            SubCommandManagerDictionary.Add(
                DtCommandManagerType.FileManagementCommandManager,
                new CDtFileManagementCommandManager());

            // ドラッグ＆ドロップ装置生成
            SubCommandManagerDictionary.Add(
                DtCommandManagerType.DragAndDropCommandManager,
                new CDtDragAndDropCommandManager());

            // Sub-managers are initialized only after all twenty-one are registered, each with the
            // same view model this method received. If one InitializeMember throws, the loop
            // stops. Later entries then remain in the dictionary uninitialized, and CanExecute and
            // Execute would still consult them.
            foreach (var item in SubCommandManagerDictionary.Values)
            {
                item.InitializeMember(i_logicViewModel);
            }
        }

        /// <summary>コマンドが実行可能かを判定します。</summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>
        ///     <c>true</c> :このクラスを除くコマンド実行クラスが全て実行可能なクラスを返した場合<br />
        ///     <c>false</c> :いずれかのコマンド実行クラスが実行不可能なクラスを返した場合<br />
        ///     <c>null</c> :どのコマンド実行クラスもnullを返した場合
        /// </returns>
        public bool? CanExecute(CDtCommandParameter i_commandParameter)
        {
            // Starts as null so that two cases both report null, meaning that no sub-manager
            // recognized the command: a dictionary in which every sub-manager answers null, and a
            // dictionary whose entries are all null.
            bool? retrunValue = null;

            // A null parameter returns null at once, without consulting any sub-manager. It is
            // indistinguishable from a command that nobody handles.
            if (i_commandParameter == null)
            {
                return null;
            }

            // Reads SubCommandManagerDictionary, so InitializeMember must have run first, or this
            // throws NullReferenceException. The first non-null answer ends the search. If an
            // early sub-manager returns false, later ones are never asked, so false does not mean
            // every sub-manager was checked.
            foreach (IDtCommandManager commandManager in SubCommandManagerDictionary.Values)
            {
                // Every entry added in InitializeMember is a new object and so non-null; this
                // guard only lets the loop skip a null entry instead of throwing.
                if (commandManager != null)
                {
                    // Overwritten on each iteration, so after the loop it holds the first non-null
                    // answer, or null if every sub-manager returned null. Example: answers null,
                    // null, true stop at the third sub-manager with true, and the rest are not
                    // called.
                    retrunValue = commandManager.CanExecute(i_commandParameter);
                    if (retrunValue != null)
                    {
                        break;
                    }
                }
            }

            return retrunValue;
        }

        /// <summary>コマンドを実行します。</summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>
        ///     <c>true</c>:このクラスを除くコマンド実行クラスが全て成功を返した場合<br />
        ///     <c>false</c>:いずれかのコマンド実行クラスが失敗を返した場合<br />
        ///     <c>null</c>:どのコマンド実行クラスもnullを返した場合<br />
        /// </returns>
        public bool? Execute(CDtCommandParameter i_commandParameter)
        {
            // Follows the same first-non-null rule as CanExecute. Null means no sub-manager
            // executed the command; true or false is the result reported by the one that did.
            bool? retrunValue = null;

            try
            {
                // The start entry is paired with the end entry in the finally block, so every call
                // logs an end line. That includes the early return for a null parameter and any
                // exception thrown by a sub-manager. The id is formatted conditionally because the
                // parameter may still be null at this point.
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name, "CommandId[{0}]",
                    (i_commandParameter != null) ? i_commandParameter.Id.ToString() : "null");

                // パラメータがnullの場合はnullを返却です。
                if (i_commandParameter == null)
                {
                    // Returns the initial null. The finally block still runs first and logs the id
                    // and result both as null.
                    return retrunValue;
                }

                // There is no catch. An exception from a sub-manager's Execute propagates to the
                // caller, and the end log records whatever retrunValue held before the throw.
                foreach (var commandManager in SubCommandManagerDictionary.Values)
                {
                    if (commandManager != null)
                    {
                        // The loop stops at the first non-null result, so at most one sub-manager
                        // reports a result for a given parameter. Sub-managers earlier in the
                        // enumeration that returned null were still called with the same
                        // parameter.
                        retrunValue = commandManager.Execute(i_commandParameter);
                        if (retrunValue != null)
                        {
                            break;
                        }
                    }
                }
            }
            finally
            {
                // MethodBase.GetCurrentMethod is evaluated again inside finally and resolves to
                // Execute, so the end entry carries the same class and method name as the start
                // entry, plus the result.
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name, "CommandId[{0}] Result[{1}]",
                    (i_commandParameter != null) ? i_commandParameter.Id.ToString() : "null",
                    retrunValue);
            }

            return retrunValue;
        }

        /// <summary>
        ///     指定したアクションコマンド種別と引数に基づいてアクションコマンド実装オブジェクトを取得します。
        /// </summary>
        /// <param name="i_actionCommandType">アクションコマンド種別</param>
        /// <param name="i_args">アクションコマンドに渡す引数群</param>
        /// <returns>アクションコマンド実装オブジェクト。引数に対応するアクションコマンド実装オブジェクトが存在しない場合はnull。</returns>
        public IDtActionCommandInvokable GetActionCommand(DTActionCommandType i_actionCommandType, object[] i_args)
        {
            try
            {
                // The end entry written in finally logs only the action type, not whether a
                // command object was produced. Callers must check the returned value for null.
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name, "CommandType[{0}]", i_actionCommandType);

                // Stays null when the type is unsupported, when the array length does not match
                // the type, or when the preview-edit parameter is rejected. Null is the documented
                // answer for "no matching command".
                IDtActionCommandInvokable resultCommand = null;

                // A null array returns null before any type check. An empty array also ends with
                // null, because no branch below accepts zero elements.
                if (i_args == null)
                {
                    return resultCommand;
                }

                // Each branch requires both the action type and the exact array length. Example:
                // AddressExpandCommand with five elements matches no branch and returns null.
                // Elements are converted with 'as', so an element of the wrong type becomes null
                // and is passed on to the command rather than throwing. The
                // FileDeleteToRecycleCommand branch is the one exception: its fourth element is
                // unboxed with a cast. It must be a boxed bool; null throws NullReferenceException
                // and any other type throws InvalidCastException.
                if (DTActionCommandType.AddressExpandCommand.Equals(i_actionCommandType) &&
                    i_args.Length == 4)
                {
                    // Address入力欄展開コマンド生成
                    resultCommand = getAddressExpandCommand(
                        LogicViewModel,
                        i_args[0] as CDtCommandParameter,
                        i_args[1] as CDtTreeItemViewModel,
                        i_args[2] as CDtFolderItemWrapper,
                        i_args[3] as string);
                }
                else if (DTActionCommandType.WorkingFolderItemDeleteCommand.Equals(i_actionCommandType) &&
                         i_args.Length == 5)
                {
                    // 作業フォルダー要素削除コマンド生成
                    var itemDeleteCommand = getWorkingFolderItemDeleteCommand(
                        LogicViewModel,
                        i_args[0] as CDtCommandParameter,
                        i_args[1] as CDtTreeItemViewModel,
                        i_args[2] as IList<IDtViewItemInfo>);

                    // 'as bool?' accepts only a boxed bool. Null or any other type leaves IsUpdate
                    // at whatever value the command object already has. Example: a boxed true sets
                    // IsUpdate to true, while the string "true" is ignored.
                    var isUpdate = i_args[3] as bool?;
                    if (isUpdate != null)
                    {
                        itemDeleteCommand.IsUpdate = isUpdate.Value;
                    }

                    // The fifth element follows the same rule: only a boxed bool changes
                    // ExecutesNotification; anything else leaves it as it was.
                    var executesNotification = i_args[4] as bool?;
                    if (executesNotification != null)
                    {
                        itemDeleteCommand.ExecutesNotification = executesNotification.Value;
                    }

                    // Assigned only after both optional flags are applied. The caller therefore
                    // receives the command already configured, with IsUpdate and
                    // ExecutesNotification set from the array where they were given.
                    resultCommand = itemDeleteCommand;
                }
                else if (DTActionCommandType.FileRestoreVersionCommand.Equals(i_actionCommandType) &&
                         i_args.Length == 4)
                {
                    // ファイルバージョン復元コマンド生成
                    resultCommand = getFileRestoreVersionCommand(
                        LogicViewModel,
                        i_args[0] as CDtCommandParameter,
                        i_args[1] as CDtTreeItemViewModel,
                        i_args[2] as CDtFileItemWrapper,
                        i_args[3] as CDtCabinetFileVersionHistoryDialog);
                }
                else if (DTActionCommandType.FileCheckOutCommand.Equals(i_actionCommandType) && i_args.Length == 3)
                {
                    // ファイルチェックアウトコマンド生成
                    resultCommand = getFileCheckOutCommand(
                        LogicViewModel,
                        i_args[0] as CDtCommandParameter,
                        i_args[1] as CDtTreeItemViewModel,
                        i_args[2] as CDtFileItemWrapper);
                }
                else if (DTActionCommandType.FileCheckOutCancelCommand.Equals(i_actionCommandType) &&
                         i_args.Length == 3)
                {
                    // ファイルチェックアウトキャンセルコマンド生成
                    resultCommand = getFileCheckOutCancelCommand(
                        LogicViewModel,
                        i_args[0] as CDtCommandParameter,
                        i_args[1] as CDtTreeItemViewModel,
                        i_args[2] as CDtFileItemWrapper);
                }
                else if (DTActionCommandType.FileDeleteToRecycleCommand.Equals(i_actionCommandType) &&
                         i_args.Length == 4)
                {
                    // ファイル削除（ごみ箱へ移動）コマンド生成
                    resultCommand = getFileDeleteToRecycleCommand(
                        LogicViewModel,
                        i_args[0] as CDtCommandParameter,
                        i_args[1] as CDtTreeItemViewModel,
                        i_args[2] as CDtClipboardData,
                        (bool)i_args[3]);
                }
                else if (DTActionCommandType.PreviewDownloadFileCommand.Equals(i_actionCommandType) &&
                         i_args.Length == 6)
                {
                    // Built directly with its constructor rather than through a factory helper.
                    // Elements 3 to 5 fall back to defaults. Element 3 must be a boxed int,
                    // otherwise 1 is used. Element 4 must be a boxed DtPreviewWindow, otherwise
                    // None is used. Element 5 must be a boxed DtPreviewItemStatus, otherwise the
                    // enum's zero default is used. Example: { p, tree, item, null, null, null }
                    // gives 1, None and the default. A boxed long 2 in element 3 also gives 1,
                    // because 'as int?' does not convert between numeric types.
                    resultCommand = new CDtPreviewDownloadFileCommand(LogicViewModel,
                        i_args[0] as CDtCommandParameter,
                        i_args[1] as CDtTreeItemViewModel,
                        i_args[2] as IDtViewItemInfo,
                        (i_args[3] as int?).HasValue
                            ? (i_args[3] as int?).Value
                            : 1,
                        (i_args[4] as DtPreviewWindow?).HasValue
                            ? (i_args[4] as DtPreviewWindow?).Value
                            : DtPreviewWindow.None,
                        (i_args[5] as DtPreviewItemStatus?).HasValue
                            ? (i_args[5] as DtPreviewItemStatus?).Value
                            : default(DtPreviewItemStatus));
                }
                else if (DTActionCommandType.SearchConditionCheckLocationCommand.Equals(i_actionCommandType) &&
                         i_args.Length == 4)
                {
                    // Elements 2 and 3 are both read as strings, in the order cabinet address then
                    // location, which is the parameter order of getCheckLocationCommand. Swapping
                    // them in the array would still compile and run.
                    resultCommand = getCheckLocationCommand(
                        LogicViewModel,
                        i_args[0] as CDtCommandParameter,
                        i_args[1] as CDtTreeItemViewModel,
                        i_args[2] as string,
                        i_args[3] as string);
                }
                else if (DTActionCommandType.AutoCheckInCommand.Equals(i_actionCommandType) &&
                         i_args.Length == 1)
                {
                    // Needs exactly one element. The factory takes only the view model and the
                    // parameter, and a non-CDtCommandParameter element reaches the command as
                    // null.
                    resultCommand = getAutoCheckInCommand(
                        LogicViewModel,
                        i_args[0] as CDtCommandParameter);
                }
                else if (DTActionCommandType.PreviewEditCommand.Equals(i_actionCommandType) &&
                         i_args.Length == 3)
                {
                    // This branch needs the generic CDtCommandParameter<CDtPreviewEditArgs>. A
                    // plain CDtCommandParameter fails the 'as' conversion, and the method returns
                    // null even though the type and length matched.
                    var previewCommandParameter = i_args[0] as CDtCommandParameter<CDtPreviewEditArgs>;
                    // The edit type and the save-confirmation flag are read from Args, so a null
                    // Args also leaves resultCommand null instead of throwing. Elements 1 and 2
                    // are converted with 'as', as in the other branches.
                    if (previewCommandParameter != null && previewCommandParameter.Args != null)
                    {
                        resultCommand = getPreviewEditCommand(
                            LogicViewModel,
                            previewCommandParameter,
                            i_args[1] as CDtTreeItemViewModel,
                            i_args[2] as IDtViewItemInfo,
                            previewCommandParameter.Args.EditType,
                            previewCommandParameter.Args.IsConfirmSaveMessage
                        );
                    }
                }
                // Returned from inside try, so the finally block writes its end log before the
                // caller receives the command.
                return resultCommand;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name, "CommandType[{0}]",
                    i_actionCommandType);
            }
        }

        #region getAddressExpandCommand

        /// <summary>
        ///     指定したCDtLogicViewModel、CDtCommandParameter、CDtNavigationPaneItem、
        ///     CDtFolderItem、Addressから、Addressの展開コマンドを取得
        /// </summary>
        /// <param name="i_logicViewModel">論理ビューモデルです。</param>
        /// <param name="i_commandParameter">コマンドパラメータです。</param>
        /// <param name="i_navigationTreeItem">ナビゲーションツリー要素です。</param>
        /// <param name="i_folderItemWrapper">フォルダ情報です。</param>
        /// <param name="i_address">アドレスです。</param>
        /// <returns>CDtAddressExpandCommand</returns>
        internal static CDtAddressExpandCommand getAddressExpandCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_navigationTreeItem,
            CDtFolderItemWrapper i_folderItemWrapper,
            string i_address)
        {
            // Five-argument overload, the only one GetActionCommand reaches. All arguments,
            // including nulls produced by 'as' conversions, go unchanged to the five-parameter
            // CDtAddressExpandCommand constructor.
            return new CDtAddressExpandCommand(
                i_logicViewModel,
                i_commandParameter,
                i_navigationTreeItem,
                i_folderItemWrapper,
                i_address);
        }

        /// <summary>
        ///     指定したCDtLogicViewModel、CDtCommandParameter、CDtNavigationPaneItem、
        ///     CDtFolderItem、Addressから、Addressの展開コマンドを取得
        /// </summary>
        /// <param name="i_logicViewModel">論理ビューモデルです。</param>
        /// <param name="i_commandParameter">コマンドパラメータです。</param>
        /// <param name="i_navigationTreeItem">ナビゲーションツリー要素です。</param>
        /// <param name="i_folderItemWrapper">フォルダ情報です。</param>
        /// <param name="i_address">アドレスです。</param>
        /// <param name="i_isSearchResultOpen">検索結果を開く場合に<c>true</c>。</param>
        /// <returns>CDtAddressExpandCommand</returns>
        internal static CDtAddressExpandCommand getAddressExpandCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_navigationTreeItem,
            CDtFolderItemWrapper i_folderItemWrapper,
            string i_address,
            bool i_isSearchResultOpen)
        {
            // Adds i_isSearchResultOpen to the five arguments above and selects the six-parameter
            // constructor. No argument is checked or altered here.
            return new CDtAddressExpandCommand(
                i_logicViewModel,
                i_commandParameter,
                i_navigationTreeItem,
                i_folderItemWrapper,
                i_address,
                i_isSearchResultOpen);
        }

        /// <summary>
        ///     指定したCDtLogicViewModel、CDtCommandParameter でローカルにダウンロードしているファイルをチェックインするコマンドを取得
        /// </summary>
        /// <param name="i_logicViewModel">論理ビューモデルです。</param>
        /// <param name="i_commandParameter">コマンドパラメータです。</param>
        /// <returns>CDtAutoCheckInCommand</returns>
        internal static CDtAutoCheckInCommand getAutoCheckInCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter)
        {
            // Only the view model and the parameter are needed, which is why the
            // AutoCheckInCommand branch of GetActionCommand accepts a one-element array.
            return new CDtAutoCheckInCommand(i_logicViewModel, i_commandParameter);
        }
        #endregion

        #region getFileCheckInCommand

        /// <summary>
        ///     指定したCDtLogicViewModel、CDtCommandParameter、CDtNavigationPaneItem、CDtFileItemWrapperから、
        ///     ファイルのチェックインコマンドを取得
        /// </summary>
        /// <param name="i_logicViewModel">論理ビューモデルです。</param>
        /// <param name="i_commandParameter">コマンドパラメータです。</param>
        /// <param name="i_parentNavigationPaneDirectoryItem">親ナビゲーションペーンディレクトリ要素です。</param>
        /// <param name="i_fileItemWrapper">ファイル情報です。</param>
        /// <param name="i_isPreviewCancel">プレビューキャンセルから呼び出された場合に<c>true</c></param>
        /// <returns>CDtFileCheckInCommand</returns>
        internal static CDtFileCheckInCommand getFileCheckInCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem,
            CDtFileItemWrapper i_fileItemWrapper,
            bool i_isPreviewCancel)
        {
            // Forwards i_isPreviewCancel together with the file wrapper. No argument is validated
            // here, so any null the caller passes reaches the CDtFileCheckInCommand constructor as
            // is.
            return new CDtFileCheckInCommand(
                i_logicViewModel,
                i_commandParameter,
                i_parentNavigationPaneDirectoryItem,
                i_fileItemWrapper,
                i_isPreviewCancel);
        }

        /// <summary>
        ///     指定したCDtLogicViewModel、CDtCommandParameter、CDtNavigationPaneItem、CDtCheckoutFolderItemwrapperから、
        ///     チェックイン フォルダーのチェックインコマンドを取得
        /// </summary>
        /// <param name="i_logicViewModel">論理ビューモデルです。</param>
        /// <param name="i_commandParameter">コマンドパラメータです。</param>
        /// <param name="i_parentNavigationPaneDirectoryItem">親ナビゲーションペーンディレクトリ要素です。</param>
        /// <param name="i_checkoutFolderItem">チェックアウト情報です。</param>
        /// <returns>CDtCheckoutFolderItemCheckInCommand</returns>
        internal static CDtCheckoutFolderItemCheckInCommand getCheckoutFolderItemCheckInCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem,
            CDtCheckoutFolderItem i_checkoutFolderItem)
        {
            // Counterpart of the file check-in helper for a CDtCheckoutFolderItem instead of a
            // CDtFileItemWrapper. It returns a different command type, so a caller chooses between
            // the two by the kind of item it holds.
            return new CDtCheckoutFolderItemCheckInCommand(
                i_logicViewModel,
                i_commandParameter,
                i_parentNavigationPaneDirectoryItem,
                i_checkoutFolderItem);
        }
        #endregion

        #region getFileCheckOutCancelCommand

        /// <summary>
        ///     指定したCDtLogicViewModel、CDtCommandParameter、CDtNavigationPaneItem、CDtFileItemWrapperから、
        ///     ファイルのチェックアウトキャンセルコマンドを取得
        /// </summary>
        /// <param name="i_logicViewModel">論理ビューモデルです。</param>
        /// <param name="i_commandParameter">コマンドパラメータです。</param>
        /// <param name="i_parentNavigationPaneDirectoryItem">親ナビゲーションペーンディレクトリ要素です。</param>
        /// <param name="i_fileItemWrapper">ファイル情報です。</param>
        /// <returns>CDtFileCheckOutCancelCommand</returns>
        internal static CDtFileCheckOutCancelCommand getFileCheckOutCancelCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem,
            CDtFileItemWrapper i_fileItemWrapper)
        {
            // Four-argument overload, used by GetActionCommand's FileCheckOutCancelCommand branch.
            // It passes no update-file-info or preview-cancel flag and leaves them to the
            // constructor's shorter form.
            return new CDtFileCheckOutCancelCommand(
                i_logicViewModel,
                i_commandParameter,
                i_parentNavigationPaneDirectoryItem,
                i_fileItemWrapper);
        }

        /// <summary>
        ///     指定したCDtLogicViewModel、CDtCommandParameter、CDtNavigationPaneItem、CDtFileItemWrapperから、
        ///     ファイルのチェックアウトキャンセルコマンドを取得
        /// </summary>
        /// <param name="i_logicViewModel">論理ビューモデルです。</param>
        /// <param name="i_commandParameter">コマンドパラメータです。</param>
        /// <param name="i_parentNavigationPaneDirectoryItem">親ナビゲーションペーンディレクトリ要素です。</param>
        /// <param name="i_fileItemWrapper">ファイル情報です。</param>
        /// <param name="i_isUpdateFileInfo">ファイル情報を更新する場合は<c>true</c>、しない場合は<c>false</c>。</param>
        /// <param name="i_isPreviewCancel">プレビューキャンセルから呼び出された場合に<c>true</c></param>
        /// <returns>CDtFileCheckOutCancelCommand</returns>
        internal static CDtFileCheckOutCancelCommand getFileCheckOutCancelCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem,
            CDtFileItemWrapper i_fileItemWrapper,
            bool i_isUpdateFileInfo,
            bool i_isPreviewCancel)
        {
            // i_isUpdateFileInfo comes before i_isPreviewCancel. Both are bool, so a call that
            // passes them in swapped order compiles and runs without any error.
            return new CDtFileCheckOutCancelCommand(
                i_logicViewModel,
                i_commandParameter,
                i_parentNavigationPaneDirectoryItem,
                i_fileItemWrapper,
                i_isUpdateFileInfo,
                i_isPreviewCancel);
        }

        /// <summary>
        ///     指定したCDtLogicViewModel、CDtCommandParameter、CDtNavigationPaneItem、CDtCheckoutFolderItemから、
        ///     チェックアウトしたフォルダーのチェックアウトキャンセルコマンドを取得
        /// </summary>
        /// <param name="i_logicViewModel">論理ビューモデルです。</param>
        /// <param name="i_commandParameter">コマンドパラメータです。</param>
        /// <param name="i_parentNavigationPaneDirectoryItem">親ナビゲーションペーンディレクトリ要素です。</param>
        /// <param name="i_checkoutFolderItem">チェックアウト情報です。</param>
        /// <returns>CDtCheckoutFolderItemCheckOutCancelCommand</returns>
        internal static CDtCheckoutFolderItemCheckOutCancelCommand getCheckoutFolderItemCheckOutCancelCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem,
            CDtCheckoutFolderItem i_checkoutFolderItem)
        {
            // Checkout-folder variant of check-out cancel. It takes a CDtCheckoutFolderItem in
            // place of a file wrapper and returns CDtCheckoutFolderItemCheckOutCancelCommand.
            return new CDtCheckoutFolderItemCheckOutCancelCommand(
                i_logicViewModel,
                i_commandParameter,
                i_parentNavigationPaneDirectoryItem,
                i_checkoutFolderItem);
        }
        #endregion

        #region getFileCheckOutCommand

        /// <summary>
        ///     指定したCDtLogicViewModel、CDtCommandParameter、CDtNavigationPaneItem、CDtFileItemWrapperから、
        ///     ファイルのチェックアウトコマンドを取得
        /// </summary>
        /// <param name="i_logicViewModel">論理ビューモデルです。</param>
        /// <param name="i_commandParameter">コマンドパラメータです。</param>
        /// <param name="i_parentNavigationPaneDirectoryItem">親ナビゲーションペーンディレクトリ要素です。</param>
        /// <param name="i_fileItemWrapper">ファイル情報です。</param>
        /// <returns>CDtFileCheckOutCommand</returns>
        internal static CDtFileCheckOutCommand getFileCheckOutCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem,
            CDtFileItemWrapper i_fileItemWrapper)
        {
            // Reached from GetActionCommand with a three-element array: parameter, tree item and
            // file wrapper, in that order. A wrong type in any slot arrives here as null.
            return new CDtFileCheckOutCommand(
                i_logicViewModel,
                i_commandParameter,
                i_parentNavigationPaneDirectoryItem,
                i_fileItemWrapper);
        }
        #endregion

        #region getFileUploadCommand

        /// <summary>
        ///     指定したCDtLogicViewModel、CDtCommandParameter、CDtNavigationPaneItem、CDtFileItemWrapperから、
        ///     アップロードコマンドを取得
        /// </summary>
        /// <param name="i_logicViewModel">論理ビューモデルです。</param>
        /// <param name="i_commandParameter">コマンドパラメータです。</param>
        /// <param name="i_parentNavigationPaneDirectoryItem">親ナビゲーションペーンディレクトリ要素です。</param>
        /// <param name="i_fileItemWrapper">ファイル情報です。</param>
        /// <returns>CDtFileUploadCommand</returns>
        internal static CDtFileUploadCommand getFileUploadCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem,
            CDtFileItemWrapper i_fileItemWrapper)
        {
            // Plain pass-through to the CDtFileUploadCommand constructor, in the same argument
            // order as the file check-out helper.
            return new CDtFileUploadCommand(
                i_logicViewModel,
                i_commandParameter,
                i_parentNavigationPaneDirectoryItem,
                i_fileItemWrapper);
        }

        /// <summary>
        ///     指定したCDtLogicViewModel、CDtCommandParameter、CDtNavigationPaneItem、CDtCheckoutFolderItemwrapperから、
        ///     チェックアウト フォルダーのアップロードコマンドを取得
        /// </summary>
        /// <param name="i_logicViewModel">論理ビューモデルです。</param>
        /// <param name="i_commandParameter">コマンドパラメータです。</param>
        /// <param name="i_parentNavigationPaneDirectoryItem">親ナビゲーションペーンディレクトリ要素です。</param>
        /// <param name="i_checkoutFolderItem">チェックアウト情報です。</param>
        /// <returns>CDtCheckoutFolderItemUploadCommand</returns>
        internal static CDtCheckoutFolderItemUploadCommand getCheckoutFolderItemUploadCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem,
            CDtCheckoutFolderItem i_checkoutFolderItem)
        {
            // Checkout-folder variant of upload, keyed on a CDtCheckoutFolderItem. It returns
            // CDtCheckoutFolderItemUploadCommand rather than a file upload command.
            return new CDtCheckoutFolderItemUploadCommand(
                i_logicViewModel,
                i_commandParameter,
                i_parentNavigationPaneDirectoryItem,
                i_checkoutFolderItem);
        }
        #endregion

        #region getFileMemoUpdateCommand

        /// <summary>
        ///     指定したCDtLogicViewModel、CDtCommandParameter、CDtFileMemoUpdateInfoから、
        ///     ファイルのメモ更新コマンドを取得
        /// </summary>
        /// <param name="i_logicViewModel">論理ビューモデルです。</param>
        /// <param name="i_commandParameter">コマンドパラメータです。</param>
        /// <param name="i_parentNavigationTreeItem">親ナビゲーションツリー要素です。</param>
        /// <param name="i_viewItemInfo">VIEWアイテム情報です。</param>
        /// <param name="i_memoUpdateType">メモ欄更新種別です。</param>
        /// <param name="i_isNecessaryToBeClosed">
        ///     メモ更新時の編集中チェックイン指示を行う前に編集状態になっているファイルのクローズを事前に行う場合はtrue
        /// </param>
        /// <returns>CDtFileMemoUpdateCommand</returns>
        internal static CDtFileMemoUpdateCommand getMemoUpdateCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationTreeItem,
            IDtViewItemInfo i_viewItemInfo,
            DtMemoUpdateType i_memoUpdateType,
            bool i_isNecessaryToBeClosed)
        {
            // i_memoUpdateType and i_isNecessaryToBeClosed pass through unchanged. The view item
            // is an IDtViewItemInfo, not a file wrapper, so any item implementing that interface
            // is accepted.
            return new CDtFileMemoUpdateCommand(
                i_logicViewModel,
                i_commandParameter,
                i_parentNavigationTreeItem,
                i_viewItemInfo,
                i_memoUpdateType,
                i_isNecessaryToBeClosed);
        }

        /// <summary>
        ///     指定したCDtLogicViewModel、CDtCommandParameter、CDtNavigationPaneItem、IDtViewItemInfoから、
        ///     作業フォルダーのメモ更新コマンドを取得
        /// </summary>
        /// <param name="i_logicViewModel">論理ビューモデルです。</param>
        /// <param name="i_commandParameter">コマンドパラメータです。</param>
        /// <param name="i_selectedtreeItem">ナビゲーションペーンで選択している要素です。</param>
        /// <param name="i_viewItemInfo">VIEWアイテム情報です。</param>
        /// <param name="i_memoUpdateType">メモ欄更新種別です。</param>
        /// <param name="i_isNecessaryToBeClosed">
        /// メモ更新時の編集中チェックイン指示を行う前に編集状態になっているファイルのクローズを事前に行う場合はtrue
        /// </param>
        /// <returns>CDtWorkingFolderItemMemoUpdateCommand</returns>
        internal static CDtWorkingFolderItemMemoUpdateCommand getWorkingFolderItemMemoUpdateCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_selectedtreeItem,
            IDtViewItemInfo i_viewItemInfo,
            DtMemoUpdateType i_memoUpdateType,
            bool i_isNecessaryToBeClosed)
        {
            // Same parameters as the file memo helper, but it builds
            // CDtWorkingFolderItemMemoUpdateCommand for items shown under the working folder.
            return new CDtWorkingFolderItemMemoUpdateCommand(
                i_logicViewModel,
                i_commandParameter,
                i_selectedtreeItem,
                i_viewItemInfo,
                i_memoUpdateType,
                i_isNecessaryToBeClosed);
        }

        #endregion

        #region getFileRestoreVersionCommand

        /// <summary>
        ///     指定したCDtLogicViewModel、CDtCommandParameter、CDtNavigationPaneItem、CDtFileItemWrapperから、
        ///     ファイルのバージョン復元コマンドを取得
        /// </summary>
        /// <param name="i_logicViewModel">論理ビューモデルです。</param>
        /// <param name="i_commandParameter">コマンドパラメータです。</param>
        /// <param name="i_parentNavigationItem">親ナビゲーション要素です。</param>
        /// <param name="i_fileItemWrapper">ファイル情報です。</param>
        /// <param name="i_versionListDialog">バージョン履歴ダイアログです。</param>
        /// <returns>CDtFileRestoreVersionCommand</returns>
        internal static CDtFileRestoreVersionCommand getFileRestoreVersionCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationItem,
            CDtFileItemWrapper i_fileItemWrapper,
            CDtCabinetFileVersionHistoryDialog i_versionListDialog)
        {
            // The version history dialog comes last. In GetActionCommand it is the fourth array
            // element, converted with 'as', so any other object arrives here as null.
            return new CDtFileRestoreVersionCommand(
                i_logicViewModel,
                i_commandParameter,
                i_parentNavigationItem,
                i_fileItemWrapper,
                i_versionListDialog);
        }
        #endregion

        #region getCheckLocationCommand

        /// <summary>
        ///     CDtLogicViewModel、CDtCommandParameter、CDtNavigationTreeItem、Cabinetアドレス、文字列から、
        ///     場所確認コマンドを取得
        /// </summary>
        /// <param name="i_logicViewModel">論理ビューモデルです。</param>
        /// <param name="i_commandParameter">コマンドパラメータです。</param>
        /// <param name="i_parentNavigationTreeItem">親ナビゲーションツリー要素です。</param>
        /// <param name="i_cabinetAddress">Cabinetアドレスです。</param>
        /// <param name="i_location">アドレスです。</param>
        /// <returns>CDtSearchConditionCheckLocationCommand</returns>
        internal static CDtSearchConditionCheckLocationCommand getCheckLocationCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationTreeItem,
            string i_cabinetAddress,
            string i_location)
        {
            // Both strings are forwarded in the order they arrive, cabinet address first and then
            // location, with no checks for null or empty values.
            return new CDtSearchConditionCheckLocationCommand(
                i_logicViewModel,
                i_commandParameter,
                i_parentNavigationTreeItem,
                i_cabinetAddress,
                i_location);
        }
        #endregion

        #region getRenameFileCommand

        /// <summary>
        ///     指定したCDtLogicViewModel、CDtCommandParameter、CDtNavigationPaneItem、IDtViewItemInfoから、
        ///     ファイルの名前変更コマンドを取得
        /// </summary>
        /// <param name="i_logicViewModel">論理ビューモデルです。</param>
        /// <param name="i_commandParameter">コマンドパラメータです。</param>
        /// <param name="i_navigationTreeItem">ナビゲーションツリー要素です。</param>
        /// <param name="i_viewItemInfo">VIEWアイテム情報です。</param>
        /// <returns>CDtFileRenameCommand</returns>
        internal static CDtFileRenameCommand getFileRenameCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_navigationTreeItem,
            IDtViewItemInfo i_viewItemInfo)
        {
            // File rename needs the tree item and the view item but no pane type, unlike the
            // folder and category rename helpers below.
            return new CDtFileRenameCommand(
                i_logicViewModel,
                i_commandParameter,
                i_navigationTreeItem,
                i_viewItemInfo);
        }

        /// <summary>
        ///     指定したCDtLogicViewModel、CDtCommandParameter、CDtNavigationPaneItem、IDtViewItemInfoから、
        ///     作業フォルダーの名前変更コマンドを取得
        /// </summary>
        /// <param name="i_logicViewModel">論理ビューモデルです。</param>
        /// <param name="i_commandParameter">コマンドパラメータです。</param>
        /// <param name="i_navigationTreeItem">ナビゲーションツリー要素です。</param>
        /// <param name="i_viewItemInfo">VIEWアイテム情報です。</param>
        /// <returns>CDtWorkingFolderItemRenameCommand</returns>
        internal static CDtWorkingFolderItemRenameCommand getWorkingFolderItemRenameCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_navigationTreeItem,
            IDtViewItemInfo i_viewItemInfo)
        {
            // Working-folder counterpart of the file rename helper. It has the same four
            // parameters and returns CDtWorkingFolderItemRenameCommand.
            return new CDtWorkingFolderItemRenameCommand(
                i_logicViewModel,
                i_commandParameter,
                i_navigationTreeItem,
                i_viewItemInfo);
        }

        /// <summary>
        ///     指定したCDtLogicViewModel、CDtCommandParameter、CDtNavigationPaneItem、IDtViewItemInfoから、
        ///     フォルダー、バインダーの名前変更コマンドを取得
        /// </summary>
        /// <param name="i_logicViewModel">論理ビューモデルです。</param>
        /// <param name="i_commandParameter">コマンドパラメータです。</param>
        /// <param name="i_navigationTreeItem">ナビゲーションツリー要素です。</param>
        /// <param name="i_viewItemInfo">VIEWアイテム情報です。</param>
        /// <param name="i_executedPane">操作実行を行ったペイン</param>
        /// <returns>CDtFolderRenameCommand</returns>
        internal static CDtFolderRenameCommand getFolderRenameCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_navigationTreeItem,
            IDtViewItemInfo i_viewItemInfo,
            DtPaneType i_executedPane)
        {
            // i_executedPane records which pane started the rename. It is the only input this
            // helper has beyond those of the file rename helper.
            return new CDtFolderRenameCommand(
                i_logicViewModel,
                i_commandParameter,
                i_navigationTreeItem,
                i_viewItemInfo,
                i_executedPane);
        }

        /// <summary>
        ///     指定したCDtLogicViewModel、CDtCommandParameter、CDtNavigationPaneItemから、
        ///     Cabinetの名前変更コマンドを取得
        /// </summary>
        /// <param name="i_logicViewModel">論理ビューモデルです。</param>
        /// <param name="i_commandParameter">コマンドパラメータです。</param>
        /// <param name="i_navigationTreeItem">ナビゲーションツリー要素です。</param>
        /// <returns>CDtCabinetRenameCommand</returns>
        internal static CDtCabinetRenameCommand getCabinetRenameCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_navigationTreeItem)
        {
            // Cabinet rename takes no IDtViewItemInfo, only the tree item, so it has three
            // parameters where the other rename helpers have four or five.
            return new CDtCabinetRenameCommand(
                i_logicViewModel,
                i_commandParameter,
                i_navigationTreeItem);
        }

        /// <summary>
        ///     指定したCDtLogicViewModel、CDtCommandParameter、CDtNavigationPaneItem、IDtViewItemInfoから、
        ///     カテゴリ検索条件の名前変更コマンドを取得
        /// </summary>
        /// <param name="i_logicViewModel">論理ビューモデルです。</param>
        /// <param name="i_commandParameter">コマンドパラメータです。</param>
        /// <param name="i_navigationTreeItem">ナビゲーションツリー要素です。</param>
        /// <param name="i_viewItemInfo">VIEWアイテム情報です。</param>
        /// <param name="i_executedPane">操作実行を行ったペイン</param>
        /// <returns>CDtCategorySearchConditionRenameCommand</returns>
        internal static CDtCategorySearchConditionRenameCommand getCategorySearchConditionRenameCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_navigationTreeItem,
            IDtViewItemInfo i_viewItemInfo,
            DtPaneType i_executedPane)
        {
            // Uses the same parameters as the folder rename helper, including the executing pane,
            // but builds CDtCategorySearchConditionRenameCommand.
            return new CDtCategorySearchConditionRenameCommand(
                i_logicViewModel,
                i_commandParameter,
                i_navigationTreeItem,
                i_viewItemInfo,
                i_executedPane);
        }
        #endregion

        #region getItemsPropertyUpdateCommand

        /// <summary>
        ///     指定したCDtLogicViewModel、CDtCommandParameter、CDtNavigationPaneItem、アイテムプロパティ更新コマンドリスト、
        ///     IDtViewItemInfoリストから、アイテムのプロパティ更新コマンドを取得
        /// </summary>
        /// <param name="i_logicViewModel">論理ビューモデルです。</param>
        /// <param name="i_commandParameter">コマンドパラメータです。</param>
        /// <param name="i_parentNavigationPaneDirectoryItem">親ナビゲーションペーンディレクトリ要素です。</param>
        /// <param name="i_updatePropertiesList">更新対象のアイテムプロパティのリストです。</param>
        /// <param name="i_viewItemInfoList">VIEWアイテム情報リストです。</param>
        /// <param name="isAutoCheckIn">AutoCheckIn中なら<c>true</c>,それ以外なら<c>false</c></param>
        /// <returns>CDtFilesPropertyUpdateCommand</returns>
        internal static CDtFilesPropertyUpdateCommand getItemsPropertyUpdateCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem,
            IList<CDtItemProperty> i_updatePropertiesList,
            IList<IDtViewItemInfo> i_viewItemInfoList,
            bool isAutoCheckIn)
        {
            // The property list and the view item list are handed to the constructor as given.
            // isAutoCheckIn is forwarded as the last argument.
            return new CDtFilesPropertyUpdateCommand(
                i_logicViewModel,
                i_commandParameter,
                i_parentNavigationPaneDirectoryItem,
                i_updatePropertiesList,
                i_viewItemInfoList,
                isAutoCheckIn);
        }

        /// <summary>
        ///     指定したCDtLogicViewModel、CDtCommandParameter、CDtNavigationPaneItem、アイテムプロパティ更新コマンドリスト、
        ///     IDtViewItemInfoリストから、作業フォルダーのアイテムプロパティ更新コマンドを取得
        /// </summary>
        /// <param name="i_logicViewModel">論理ビューモデルです。</param>
        /// <param name="i_commandParameter">コマンドパラメータです。</param>
        /// <param name="i_parentNavigationPaneDirectoryItem">親ナビゲーションペーンディレクトリ要素です。</param>
        /// <param name="i_updatePropertiesList">更新対象のアイテムプロパティのリストです。</param>
        /// <param name="i_viewItemInfoList">VIEWアイテム情報リストです。</param>
        /// <returns>CDtWorkingFolderItemsPropertyUpdateCommand</returns>
        internal static CDtWorkingFolderItemsPropertyUpdateCommand getItemsPropertyUpdateCommandWF(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem,
            IList<CDtItemProperty> i_updatePropertiesList,
            IList<IDtViewItemInfo> i_viewItemInfoList)
        {
            // Working-folder variant of the property update helper. It has no auto check-in flag,
            // so its constructor receives five arguments.
            return new CDtWorkingFolderItemsPropertyUpdateCommand(
                i_logicViewModel,
                i_commandParameter,
                i_parentNavigationPaneDirectoryItem,
                i_updatePropertiesList,
                i_viewItemInfoList);
        }
        #endregion

        #region getPreviewEditCommand

        /// <summary>
        /// Builds the preview edit command. GetActionCommand calls it with the generic parameter
        /// both as the command parameter and as the source of the edit type and the
        /// save-confirmation flag, and only after confirming that Args is not null.
        /// </summary>
        internal static CDtPreviewEditCommand getPreviewEditCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationTreeItem,
            IDtViewItemInfo i_viewItemInfo,
            DtPreviewEditType i_editType,
            bool i_isConfirmSaveMessage)
        {
            // Forwards all six values in declaration order. The editType and the save-confirmation
            // flag are not validated here.
            return new CDtPreviewEditCommand(
                i_logicViewModel,
                i_commandParameter,
                i_parentNavigationTreeItem,
                i_viewItemInfo,
                i_editType,
                i_isConfirmSaveMessage);
        }
        #endregion

        #region getFileDeleteToRecycleCommand

        /// <summary>
        ///     指定したCDtLogicViewModel、CDtCommandParameter、アイテム削除コマンドリスト、
        ///     強制実行かどうかを示すフラグから、ファイルの削除（ごみ箱へ移動）コマンドを取得
        /// </summary>
        /// <param name="i_logicViewModel">論理ビューモデルです。</param>
        /// <param name="i_commandParameter">コマンドパラメータです。</param>
        /// <param name="i_treeItemViewModel">ナビゲーションツリー要素です。</param>
        /// <param name="i_clipboardData">クリップボードデータです。</param>
        /// <param name="i_force">元バインダーのクローズを強制実行する場合、<c>true</c></param>
        /// <returns>CDtFileDeleteToRecycleCommand</returns>
        private static CDtFileDeleteToRecycleCommand getFileDeleteToRecycleCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_treeItemViewModel,
            CDtClipboardData i_clipboardData,
            bool i_force)
        {
            // Private, so within this class only GetActionCommand's FileDeleteToRecycleCommand
            // branch uses it. There, i_force comes from the unboxed fourth array element.
            return new CDtFileDeleteToRecycleCommand(
                i_logicViewModel,
                i_commandParameter,
                i_treeItemViewModel,
                i_clipboardData,
                i_force);
        }

        /// <summary>
        ///     指定したCDtLogicViewModel、CDtCommandParameter、ナビゲーションツリー要素、
        ///     VIEWアイテム情報リストから、作業フォルダーの削除コマンドを取得
        /// </summary>
        /// <param name="i_logicViewModel">論理ビューモデルです。</param>
        /// <param name="i_commandParameter">コマンドパラメータです。</param>
        /// <param name="i_treeItemViewModel">ナビゲーションツリー要素です。</param>
        /// <param name="i_list">VIEWアイテム情報リストです。</param>
        /// <returns>CDtWorkingFolderItemDeleteCommand</returns>
        private static CDtWorkingFolderItemDeleteCommand getWorkingFolderItemDeleteCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_treeItemViewModel,
            IList<IDtViewItemInfo> i_list)
        {
            // Private helper for the WorkingFolderItemDeleteCommand branch. Its concrete return
            // type is what lets that branch set IsUpdate and ExecutesNotification on the result
            // afterwards.
            return new CDtWorkingFolderItemDeleteCommand(
                i_logicViewModel,
                i_commandParameter,
                i_treeItemViewModel,
                i_list);
        }

        #endregion

        /// <summary>
        ///     指定したサブコマンド管理種別に対応するサブコマンド管理クラスを返します。
        /// </summary>
        /// <param name="i_subCommandManagerType">返却するサブコマンド管理種別を示すDtCommandManagerType</param>
        /// <returns>指定したサブコマンド管理種別に対応したサブコマンド管理クラス</returns>
        public IDtCommandManager GetSubCommandManager(DtCommandManagerType i_subCommandManagerType)
        {
            // Declared outside try so the finally block can log the type of the sub-manager
            // actually returned, or null.
            IDtCommandManager subCommandManager = null;

            try
            {
                // Logs the requested type on entry. The end entry in finally pairs with it even if
                // the dictionary lookup throws.
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name, "SubCommandManagerType[{0}]",
                    i_subCommandManagerType);

                // 指定したサブコマンド管理種別に対応するサブコマンド管理クラスの取得
                if (SubCommandManagerDictionary.ContainsKey(i_subCommandManagerType))
                {
                    // ContainsKey followed by the indexer means a missing key leaves null, instead
                    // of the KeyNotFoundException the indexer alone would throw. After
                    // InitializeMember, all twenty-one registered types are present. If
                    // InitializeMember never ran, the ContainsKey call above throws
                    // NullReferenceException.
                    subCommandManager = SubCommandManagerDictionary[i_subCommandManagerType];
                }

                // Returned from inside try, so the end log runs before the caller receives the
                // manager.
                return subCommandManager;
            }
            finally
            {
                // Writes the runtime type's ToString of the returned sub-manager, which is the
                // type's full name, or the text "null" when the requested type has no entry.
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name, "SubCommandManagerType[{0}] Result[{1}]",
                    i_subCommandManagerType,
                    (subCommandManager == null) ? "null" : subCommandManager.GetType().ToString());
            }
        }
    }
}
