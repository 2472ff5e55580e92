/// <summary>
/// ファイルの説明: 入力系コマンドマネージャクラス
/// </summary>
namespace Selnevel.elroVo.Browser.Command.Input
{
    using System.Reflection;
    using System.Xml.XPath;

    using Selnevel.iW.Common.Library.Log;

    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.ViewModel.Common;
    using Selnevel.elroVo.Browser.ViewModel.Logic;
    using Selnevel.elroVo.Library.UI;

    /// <summary>
    /// 入力系コマンドマネージャ
    /// </summary>
    public class CDtInputCommandManager : IDtCommandManager
    {
        /// <summary>
        /// ロジックビューモデルを取得、設定
        /// </summary>
        public CDtLogicViewModel LogicViewModel { get; set; }

        /// <summary>
        /// 入力系コマンドマネージャクラスのコンストラクタ
        /// </summary>
        public CDtInputCommandManager()
        {
            // Do Nothing.
        }

        /// <summary>
        /// 入力系コマンドマネージャクラスのメンバを初期化
        /// </summary>
        /// <param name="i_logicViewModel">
        /// ロジックビューモデルクラス
        /// </param>
        public void InitializeMember(
            CDtLogicViewModel i_logicViewModel)
        {
            // ロジックビューモデルを保存
            LogicViewModel = i_logicViewModel;
        }

        /// <summary>
        /// 指定したコマンドが実行可能かを判定
        /// </summary>
        /// <param name="i_commandParameter">
        /// コマンドパラメータ
        /// </param>
        /// <returns>
        /// 実行可能の場合は、true。
        /// 実行不能の場合は、false。
        /// 判定不明な場合は、null。
        /// </returns>
        public bool? CanExecute(CDtCommandParameter i_commandParameter)
        {
            // Starts as null, which means this manager has no answer. It stays null when the
            // parameter is missing or when its ID matches none of the eight command IDs checked
            // below.
            bool? canExecute = null;

            // コマンドパラメータが未設定
            if (null == i_commandParameter)
            {
                // A missing parameter yields null rather than false, so the result reads as
                // undecided instead of disabled.
                return canExecute;
            }

            // 送信ボタン追加コマンドの場合
            if (DtCommandId.SendIconAdd
                    .Equals(i_commandParameter.Id))
            {
                // 送信ボタン追加コマンドの実行可能判定
                canExecute = canExecuteSendButtonAddCommand();
            }
            else if (DtCommandId.SendIcon
                .Equals(i_commandParameter.Id))
            {
                // 送信ボタン変更コマンドの実行可能判定
                canExecute = canExecuteSendButtonEditCommand();
            }
            else if (DtCommandId.SendIconRemove
                .Equals(i_commandParameter.Id))
            {
                // 送信ボタン削除コマンドの実行可能判定
                canExecute = canExecuteSendButtonRemoveCommand();
            }
            // スキャン設定コマンドの場合
            else if (DtCommandId.ScannerSetting.Equals(i_commandParameter.Id))
            {
                // スキャン設定コマンドの実行可能判定
                canExecute = canExecuteScanSettingCommand();
            }
            // 取込フォルダ設定コマンドの場合
            else if (DtCommandId.HotFolderSetting.Equals(i_commandParameter.Id))
            {
                // 取込フォルダ設定コマンドの実行可能判定
                canExecute = canExecuteHotFolderSettingCommand();
            }
            // 受取フォルダ設定コマンドの場合
            else if (DtCommandId.WorkingFolderSetting.Equals(i_commandParameter.Id))
            {
                // 受取フォルダ設定コマンドの実行可能判定
                canExecute = canExecuteWorkingFolderSettingCommand();
            }
            // 受取フォルダ削除コマンドの場合
            else if (DtCommandId.WorkingFolderFileRemoval.Equals(i_commandParameter.Id))
            {
                // 受取フォルダ削除コマンドの実行可能判定
                canExecute = canExecuteWorkingFolderRemoveCommand();
            }
            // スキャン実行コマンドの場合
            else if (DtCommandId.ScanExec.Equals(i_commandParameter.Id))
            {
                // スキャン実行コマンドの実行可能判定
                canExecute = canExecuteScanCommand(i_commandParameter);
            }

            // Only the scan command's check uses the parameter. The add, edit, remove, hot-folder
            // and working-folder-setting checks always return true, while the scan-setting and
            // working-folder-removal checks read static state. For example, an ID of SendIcon
            // always yields true, and an ID outside the eight handled here yields null.
            return canExecute;
        }

        /// <summary>
        /// 指定したコマンドを実行
        /// </summary>
        /// <param name="i_commandParameter">
        /// コマンドパラメータ
        /// </param>
        /// <returns>
        /// アクションコマンドを積み込んだ場合は、true。
        /// アクションコマンドを積み込んでいない場合は、false。
        /// 判定不明な場合は、null。
        /// </returns>
        public bool? Execute(CDtCommandParameter i_commandParameter)
        {
            // Null means not handled. It survives to the return when no branch matches the ID, and
            // it is what the end log records in that case.
            bool? o_status = null;

            // The finally block pairs every start log with an end log, including the early return
            // on a null parameter and any exception thrown inside a handler method.
            try
            {
                // The class and method names are resolved through reflection at run time. The ID
                // is logged as its string, or as the shared NULL marker when the parameter is
                // absent, so building the log arguments never dereferences a null parameter.
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT
                    + MethodBase.GetCurrentMethod().Name,
                    "CommandId[{0}]",
                    new object[]
                    {
                        (null != i_commandParameter)
                            ? i_commandParameter.Id.ToString() : DtStringConstants.NULL
                    });

                // コマンドパラメータが未設定
                if (null == i_commandParameter)
                {
                    // Returning here still runs the finally block, which logs the NULL marker for
                    // the ID and a null result.
                    return null;
                }

                // コマンド引数を設定
                CDtCommandParameter<CDtInputIconViewModel> commandArgParameter
                    = i_commandParameter as CDtCommandParameter<CDtInputIconViewModel>;

                // 送信ボタン追加コマンドの場合
                if (DtCommandId.SendIconAdd.Equals(i_commandParameter.Id))
                {
                    // Adding a button needs no typed arguments, so the untyped parameter is
                    // forwarded exactly as received.
                    o_status = executeSendButtonAddCommand(i_commandParameter);
                }
                // 送信ボタン変更コマンドの場合
                else if (DtCommandId.SendIcon.Equals(i_commandParameter.Id))
                {
                    // Uses the typed view of the parameter produced by the as-cast above. If the
                    // caller passed a plain parameter rather than one carrying an input icon view
                    // model, that cast gave null, and the edit method returns false without
                    // queuing anything.
                    o_status = executeSendButtonEditCommand(commandArgParameter);
                }
                // 送信ボタン削除コマンドの場合
                else if (DtCommandId.SendIconRemove.Equals(i_commandParameter.Id))
                {
                    // Uses the same typed view as the edit branch, so a parameter of the wrong
                    // generic type again ends in false.
                    o_status = executeSendButtonRemoveCommand(commandArgParameter);
                }
                // スキャン設定コマンドの場合
                else if (DtCommandId.ScannerSetting.Equals(i_commandParameter.Id))
                {
                    // Queues the scan-setting action unless one is already waiting in the invoker.
                    o_status = executeScanSettingCommand(i_commandParameter);
                }
                // 取込フォルダ設定コマンドの場合
                else if (DtCommandId.HotFolderSetting.Equals(i_commandParameter.Id))
                {
                    // Queues the hot-folder list action, handing the parameter on to its
                    // constructor.
                    o_status = executeHotFolderSettingCommand(i_commandParameter);
                }
                // 受取フォルダ設定コマンドの場合
                else if (DtCommandId.WorkingFolderSetting.Equals(i_commandParameter.Id))
                {
                    // Queues the receiving-folder setting action, whose completion handler later
                    // refreshes the main window's working-folder display.
                    o_status = executeWorkingFolderSettingCommand(i_commandParameter);
                }
                // 受取フォルダ削除コマンドの場合
                else if (DtCommandId.WorkingFolderFileRemoval.Equals(i_commandParameter.Id))
                {
                    // Takes no parameter, because the removal works only from stored hot-folder
                    // and working-folder settings and from the user's answers in message boxes. It
                    // reports true whenever the user got past the confirmation.
                    o_status = executeWorkingFolderRemoveCommand();
                }
                // スキャン実行コマンドの場合
                else if (DtCommandId.ScanExec.Equals(i_commandParameter.Id))
                {
                    // Scan execution may still be refused here when the main browser has already
                    // started a scan, even if CanExecute allowed it.
                    o_status = executeScanCommand(i_commandParameter);
                }
            }
            finally
            {
                // Logs the ID again together with the final status, so a null result in the log
                // points to either a missing parameter or an unrecognized ID.
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT
                    + MethodBase.GetCurrentMethod().Name,
                    "CommandId[{0}] Result[{1}]",
                    new object[]
                    {
                        (null != i_commandParameter)
                            ? i_commandParameter.Id.ToString() : DtStringConstants.NULL,
                        o_status
                    });
            }

            // True means an action command was queued, or for folder removal that the flow was
            // carried through. False means nothing was queued, and null means no branch matched.
            return o_status;
        }

        /// <summary>
        /// アクションコマンドを取得する。
        /// </summary>
        /// <param name="i_actionCommandType">
        /// アクションコマンドタイプ
        /// </param>
        /// <param name="i_args">
        /// 引数
        /// </param>
        /// <returns>
        /// アクションコマンド
        /// </returns>
        public IDtActionCommandInvokable GetActionCommand(
            DTActionCommandType i_actionCommandType,
            object[] i_args)
        {
            // Nothing in the body assigns this variable, so the value returned and logged is null
            // for every command type.
            IDtActionCommandInvokable o_actionCommand = null;

            try
            {
                // Only the requested type is logged; the arguments array is neither logged nor
                // read.
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT
                    + MethodBase.GetCurrentMethod().Name,
                    "CommandType[{0}]",
                    new object[]
                    {
                        i_actionCommandType
                    });

                return o_actionCommand;
            }
            finally
            {
                // Logs the returned object's runtime type name, or the NULL marker when nothing is
                // returned.
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT
                    + MethodBase.GetCurrentMethod().Name,
                    "CommandType[{0}] Result[{1}]",
                    new object[]
                    {
                        i_actionCommandType,
                        (null == o_actionCommand)
                            ? DtStringConstants.NULL
                            : o_actionCommand.GetType().ToString()
                    });
            }
        }

        /// <summary>
        /// 指定した種類のコマンドマネージャを取得する。
        /// </summary>
        /// <param name="i_subCommandManagerType">
        /// 取得するサブコマンドマネージャの種類
        /// </param>
        /// <returns>
        /// サブコマンドマネージャインターフェース
        /// <para>
        /// 見つからない場合は、null。
        /// </para>
        /// </returns>
        public IDtCommandManager GetSubCommandManager(
            DtCommandManagerType i_subCommandManagerType)
        {
            // Nothing assigns this variable, so every requested type gets the documented not-found
            // result, null.
            IDtCommandManager o_subCommandManager = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT
                    + MethodBase.GetCurrentMethod().Name,
                    "SubCommandManagerType[{0}]",
                    new object[]
                    {
                        i_subCommandManagerType
                    });


                return o_subCommandManager;
            }
            finally
            {
                // The result is logged by runtime type name, so the log would show which concrete
                // manager was returned.
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT
                    + MethodBase.GetCurrentMethod().Name,
                    "SubCommandManagerType[{0}] Result[{1}]",
                    new object[]
                    {
                        i_subCommandManagerType,
                        (null == o_subCommandManager)
                            ? DtStringConstants.NULL
                            : o_subCommandManager.GetType().ToString()
                    });
            }
        }

        /// <summary>
        /// 送信ボタン追加コマンドの実行可能判定
        /// </summary>
        /// <returns>
        /// 設定機能が可能で、送信ボタン追加コマンドが実行可能な場合はtrue。
        /// 設定機能が不可能で、送信ボタン追加コマンドが実行出来ない場合はfalse。
        /// </returns>
        private static bool canExecuteSendButtonAddCommand()
        {
            // Unconditionally true, so this manager never disables the add command.
            return true;
        }

        /// <summary>
        /// 送信ボタン追加コマンドアクション
        /// </summary>
        /// <param name="i_commandParameter">
        /// コマンドパラメータ
        /// </param>
        /// <returns>
        /// アクションコマンドを積み込んだ場合は、true。
        /// アクションコマンドを積み込んでいない場合は、false。
        /// </returns>
        private bool executeSendButtonAddCommand(
            CDtCommandParameter i_commandParameter)
        {
            // 戻り値
            bool returnStatus = false;

            // The finally block logs the result however the try block is left.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT
                    + MethodBase.GetCurrentMethod().Name,
                    null);

                // Only a null parameter goes through the shared argument check. Its return value
                // replaces the parameter before the parameter is handed to the action command.
                if (null == i_commandParameter)
                {
                    i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(
                        i_commandParameter,
                        "i_commandParameter");
                }

                // 送信ボタン追加アクションコマンドが積まれていない場合
                if (!LogicViewModel.ActionCommandInvoker
                    .ContainsActionCommand(typeof(CDtCreateSendButtonActionCommand)))
                {
                    // 送信ボタン追加アクションコマンドオブジェクト生成
                    CDtCreateSendButtonActionCommand createActionCommand
                        = new CDtCreateSendButtonActionCommand(
                        LogicViewModel, i_commandParameter);

                    // アクションコマンドを積む
                    returnStatus = LogicViewModel.ActionCommandInvoker
                        .PushActionCommand(createActionCommand);
                }

                // Stays false when an add action command is already queued, so repeated requests
                // while one is pending add nothing new.
                return returnStatus;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT
                    + MethodBase.GetCurrentMethod().Name,
                    "result={0}",
                    new object[]
                    {
                        returnStatus,
                    });
            }
        }

        /// <summary>
        /// 送信ボタン更新コマンドの実行可能判定
        /// </summary>
        /// <returns>
        /// 送信ボタン更新コマンドが実行可能な場合はtrue
        /// 実行不能な場合はfalse
        /// </returns>
        private static bool canExecuteSendButtonEditCommand()
        {
            // Unconditionally true.
            return true;
        }

        /// <summary>
        /// 送信ボタン編集コマンドアクション
        /// </summary>
        /// <param name="i_commandParameter">
        /// コマンドパラメータ
        /// </param>
        /// <returns>
        /// アクションコマンドを積み込んだ場合は、true。
        /// アクションコマンドを積み込んでいない場合は、false。
        /// </returns>
        private bool executeSendButtonEditCommand(
            CDtCommandParameter<CDtInputIconViewModel> i_commandParameter)
        {
            // 戻り値
            bool returnStatus = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT
                    + MethodBase.GetCurrentMethod().Name,
                    null);

                // A null here also covers a parameter of the wrong generic type, because Execute
                // passes the result of an as-cast. In both cases nothing is queued and false is
                // returned.
                if (null == i_commandParameter)
                {
                    return returnStatus;
                }

                // 送信ボタン更新アクションコマンドが積まれていない場合
                if (!LogicViewModel.ActionCommandInvoker
                    .ContainsActionCommand(typeof(CDtUpdateSendButtonActionCommand)))
                {
                    // 送信ボタン更新アクションコマンドオブジェクト生成
                    CDtUpdateSendButtonActionCommand updateSendActionCommand
                        = new CDtUpdateSendButtonActionCommand(LogicViewModel,
                        i_commandParameter, i_commandParameter.Args);

                    // アクションコマンドを積む
                    returnStatus = LogicViewModel.ActionCommandInvoker
                        .PushActionCommand(updateSendActionCommand);
                }

                // The update command receives the parameter and its Args separately. Args is read
                // only after the null check above, so that access never happens on a null
                // parameter.
                return returnStatus;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT
                    + MethodBase.GetCurrentMethod().Name,
                    "result={0}",
                    new object[]
                    {
                        returnStatus,
                    });
            }
        }

        /// <summary>
        /// 送信ボタン削除コマンドの実行可能判定
        /// </summary>
        /// <returns>
        /// 送信ボタン削除コマンドが実行可能な場合はtrue
        /// 実行不能な場合はfalse
        /// </returns>
        private static bool canExecuteSendButtonRemoveCommand()
        {
            // Unconditionally true.
            return true;
        }

        /// <summary>
        /// 送信ボタン削除コマンドアクション
        /// </summary>
        /// <param name="i_commandParameter">
        /// コマンドパラメータ
        /// </param>
        /// <returns>
        /// アクションコマンドを積み込んだ場合は、true。
        /// アクションコマンドを積み込んでいない場合は、false。
        /// </returns>
        private bool executeSendButtonRemoveCommand(
            CDtCommandParameter<CDtInputIconViewModel> i_commandParameter)
        {
            // 戻り値
            bool returnStatus = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT
                    + MethodBase.GetCurrentMethod().Name,
                    null);

                // As with editing, null covers both a missing parameter and one of the wrong
                // generic type.
                if (null == i_commandParameter)
                {
                    return returnStatus;
                }

                // 送信ボタン削除アクションコマンドオブジェクト生成
                CDtDeleteSendButtonActionCommand createSendActionCommand
                    = new CDtDeleteSendButtonActionCommand(LogicViewModel,
                    i_commandParameter,
                    i_commandParameter.Args);

                // アクションコマンドを積む
                returnStatus = LogicViewModel.ActionCommandInvoker
                    .PushActionCommand(createSendActionCommand);

                // This path makes no pending-command check, so every request pushes a new delete
                // action. The result is whatever PushActionCommand reports.
                return returnStatus;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT
                    + MethodBase.GetCurrentMethod().Name,
                    "result={0}",
                    new object[]
                    {
                        returnStatus,
                    });
            }
        }

        /// <summary>
        /// スキャン設定コマンドの実行可能判定
        /// </summary>
        /// <returns>
        /// スキャン設定が可能で、スキャン設定コマンドが実行可能な場合はtrue。
        /// スキャン設定が不可能で、スキャン設定コマンドが実行出来ない場合はfalse。
        /// </returns>
        private static bool canExecuteScanSettingCommand()
        {
            // スキャン実行中の場合
            if (CDtScanExecuteCommand.ScanStartedBW)
            {
                // 実行不能
                return false;
            }

            // 実行可能
            return true;
        }

        /// <summary>
        /// スキャン設定コマンドアクション
        /// </summary>
        /// <param name="i_commandParameter">
        /// コマンドパラメータ
        /// </param>
        /// <returns>
        /// アクションコマンドを積み込んだ場合は、true。
        /// アクションコマンドを積み込んでいない場合は、false。
        /// </returns>
        private bool executeScanSettingCommand(
            CDtCommandParameter i_commandParameter)
        {
            // 戻り値
            bool returnStatus = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT
                    + MethodBase.GetCurrentMethod().Name,
                    null);

                // スキャン設定アクションコマンドが積まれていない場合
                if (!LogicViewModel.ActionCommandInvoker
                    .ContainsActionCommand(typeof(CDtScanSettingCommand)))
                {
                    // スキャン設定アクションコマンド生成
                    CDtScanSettingCommand scanSettingCommand
                        = new CDtScanSettingCommand(
                        LogicViewModel, i_commandParameter);

                    // アクションコマンドを積む
                    returnStatus = LogicViewModel.ActionCommandInvoker
                        .PushActionCommand(scanSettingCommand);
                }

                // Stays false if a scan-setting action is already queued. The matching CanExecute
                // check refuses while a scan is running, but this method does not read that flag
                // itself.
                return returnStatus;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT
                    + MethodBase.GetCurrentMethod().Name,
                    "result={0}",
                    new object[]
                    {
                        returnStatus,
                    });
            }
        }

        /// <summary>
        /// 取り込みフォルダ設定コマンドの実行可能判定
        /// </summary>
        /// <returns>
        /// 取り込みフォルダ設定が可能で、取り込みフォルダ設定コマンドが実行可能な場合はtrue。
        /// 取り込みフォルダ設定が不可能で、取り込みフォルダ設定コマンドが実行出来ない場合はfalse。
        /// </returns>
        private static bool canExecuteHotFolderSettingCommand()
        {
            // Unconditionally true.
            return true;
        }

        /// <summary>
        /// 取り込みフォルダ設定コマンドアクション
        /// </summary>
        /// <param name="i_commandParameter">
        /// コマンドパラメータ
        /// </param>
        /// <returns>
        /// アクションコマンドを積み込んだ場合は、true。
        /// アクションコマンドを積み込んでいない場合は、false。
        /// </returns>
        private bool executeHotFolderSettingCommand(
            CDtCommandParameter i_commandParameter)
        {
            // 戻り値
            bool returnStatus = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT
                    + MethodBase.GetCurrentMethod().Name,
                    null);

                // 取り込みフォルダ設定アクションコマンドが積まれていない場合
                if (!LogicViewModel.ActionCommandInvoker
                    .ContainsActionCommand(typeof(CDtHotFolderListActionCommand)))
                {
                    // 取り込みフォルダ設定アクションコマンド生成
                    CDtHotFolderListActionCommand hotFolderListActionCommand
                        = new CDtHotFolderListActionCommand(
                        LogicViewModel, i_commandParameter);

                    // アクションコマンドを積む
                    returnStatus = LogicViewModel.ActionCommandInvoker
                        .PushActionCommand(hotFolderListActionCommand);
                }

                // False when a hot-folder list action is already queued; otherwise it is the
                // result of the push.
                return returnStatus;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT
                    + MethodBase.GetCurrentMethod().Name,
                    "result={0}",
                    new object[]
                    {
                        returnStatus,
                    });
            }
        }

        /// <summary>
        /// 受取フォルダ設定コマンドの実行可能判定
        /// </summary>
        /// <returns>
        /// 受取フォルダ設定が可能で、受取フォルダ設定コマンドが実行可能な場合はtrue。
        /// 受取フォルダ設定が不可能で、受取フォルダ設定コマンドが実行出来ない場合はfalse。
        /// </returns>
        private static bool canExecuteWorkingFolderSettingCommand()
        {
            // Unconditionally true.
            return true;
        }

        /// <summary>
        /// 受取フォルダ設定コマンドアクション
        /// </summary>
        /// <param name="i_commandParameter">
        /// コマンドパラメータ
        /// </param>
        /// <returns>
        /// アクションコマンドを積み込んだ場合は、true。
        /// アクションコマンドを積み込んでいない場合は、false。
        /// </returns>
        private bool executeWorkingFolderSettingCommand(
            CDtCommandParameter i_commandParameter)
        {
            // 戻り値
            bool returnStatus = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT
                    + MethodBase.GetCurrentMethod().Name,
                    null);

                // 受取フォルダ設定アクションコマンドが積まれていない場合
                if (!LogicViewModel.ActionCommandInvoker
                    .ContainsActionCommand(typeof(CDtReceiveFolderSettingActionCommand)))
                {
                    // 受取フォルダ設定アクションコマンド生成
                    CDtReceiveFolderSettingActionCommand receiveFolderActionCommand
                        = new CDtReceiveFolderSettingActionCommand(
                        LogicViewModel, i_commandParameter);

                    // アクションコマンドを積む
                    returnStatus = LogicViewModel.ActionCommandInvoker
                        .PushActionCommand(receiveFolderActionCommand);
                }

                // False when a receiving-folder setting action is already queued; otherwise it is
                // the result of the push.
                return returnStatus;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT
                    + MethodBase.GetCurrentMethod().Name,
                    "result={0}",
                    new object[]
                    {
                        returnStatus,
                    });
            }
        }

        /// <summary>
        /// 受取フォルダ削除コマンドの実行可能判定
        /// </summary>
        /// <returns>
        /// 受取フォルダ削除コマンドが実行可能な場合はtrue。
        /// 受取対フォルダ削除コマンドが実行出来ない場合はfalse。
        /// </returns>
        private static bool canExecuteWorkingFolderRemoveCommand()
        {
            // Removal is offered only when a working folder is registered under the circular
            // hot-folder element. A null or empty path disables the command.
            if (string.IsNullOrEmpty(CDtHotFolderConstants.GetWorkingFolderHF(CDtHotFolderConstants.ELEMENT_CIRCULAR_HF)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 受取フォルダ削除コマンドを実行する
        /// </summary>
        /// <returns>アクションコマンドが実行したかどうか</returns>
        private bool executeWorkingFolderRemoveCommand()
        {
            // Unlike the other execute methods, this one queues no action command. It carries out
            // the whole removal synchronously, with message boxes, and returns false only when the
            // user declines the confirmation.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT
                    + MethodBase.GetCurrentMethod().Name,
                    null);

                // Asks for confirmation before anything is checked or changed, and the answer
                // decides whether any later step runs.
                CDtMessageBoxResultData messageData = CDtBrowserMessageBoxHelper.
                    ShowMessageBox(
                    LogicViewModel.Agent.OwnerWindow,
                    CDtBrowserMessageBoxHelper.
                    GetMessageData("MG_HFM_0020"));

                // 「はい」以外
                if (!DtMessageResult.Yes.Equals(messageData.MessageResult))
                {
                    // Any answer other than Yes ends the method with false, and the finally block
                    // still writes the end log.
                    return false;
                }

                // HFリストに登録されている受取フォルダ内のiWBファイル残存チェック
                string workFolderPath =
                    CDtHotFolderConstants.GetWorkingFolderHF(
                    CDtHotFolderConstants.ELEMENT_CIRCULAR_HF);

                // Argument, IO and access errors raised while reading the file-name restriction
                // XML or listing the folder are logged and swallowed here. The removal then
                // continues as if no files had been found.
                try
                {
                    // ファイル名制限情報XML取得
                    IXPathNavigable navigator =
                        CDtAccessRightsConstants.ReadFileNameRestrictXml();

                    // HFフォルダ内ファイルリストを取得
                    System.Collections.ArrayList fileList =
                        CDtAccessRightsConstants.GetFilesHotFolder(
                            workFolderPath,
                            navigator,
                            false);

                    // ファイルリストがある場合
                    if (null != fileList)
                    {
                        // Stops at the first file for which IsIwc returns true. A message built
                        // from error property "002" is shown, and the method returns true without
                        // unregistering the folder. A null list skips this loop entirely.
                        foreach (string fileName in fileList)
                        {
                            // iWB形式でない場合
                            if (CDtBrowserCheckUtility.IsIwc(fileName))
                            {
                                // メッセージボックス表示
                                CDtBrowserMessageBoxHelper.ShowMessageBox(
                                    LogicViewModel.Agent.OwnerWindow,
                                    CDtBrowserMessageBoxHelper.GetMessageData(
                                        "MG_HFM_0023",
                                        new object[] 
                                {
                                    CDtBrowserErrorCodeManager.Instance.
                                    GetProperty("002"),     // メッセージ情報を取得
                                }));

                                // 処理を完了した状態で返却する
                                return true;
                            }
                        }
                    }
                }
                catch (System.ArgumentException exception)
                {
                    // 例外ログ
                    CDtDefines.Logger.LogErrorException(exception);
                }
                catch (System.IO.IOException exception)
                {
                    // 例外ログ
                    CDtDefines.Logger.LogErrorException(exception);
                }
                catch(System.UnauthorizedAccessException exception)
                {
                    // 例外ログ
                    CDtDefines.Logger.LogErrorException(exception);
                }

                // 作業フォルダ情報取得
                string workingFolderPath =
                    CDtWorkingFolderConstants.GetWorkingFolderPath();

                // The working folder path is needed to build the path set for unregistering. When
                // it is missing, the user sees an error built from property "004" and nothing is
                // removed.
                if (string.IsNullOrEmpty(workingFolderPath))
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(
                        LogicViewModel.Agent.OwnerWindow,
                        CDtBrowserMessageBoxHelper.GetMessageData(
                            "MG_BRW_0001",
                            new object[] 
                                {
                                    CDtBrowserErrorCodeManager.Instance.
                                    GetProperty("004"),     // メッセージ情報を取得
                                }));

                    // 処理を完了した状態で返却する
                    return true;
                }

                // Pairs the registered hot-folder path with the working folder path; both come
                // from stored settings, not from the command parameter. RemoveHF then receives
                // this set with the owner window, the element name and the working-folder list
                // file.
                CDtHotFolderPathSet hotPathSet
                    = new CDtHotFolderPathSet(
                        workFolderPath,
                        workingFolderPath);

                // HF登録を解除し、結果処理を行う
                CDtHotFolderConstants.RemoveHF(
                    LogicViewModel.Agent.OwnerWindow,
                    CDtHotFolderConstants.ELEMENT_CIRCULAR_HF,
                    hotPathSet,
                    CDtHotFolderConstants.WORKINGFOLDER_HF_LIST_XML_FILE);
            }
            catch (System.FormatException exception)
            {
                // 例外ログ
                CDtDefines.Logger.LogErrorException(exception);

                // メッセージボックス表示
                CDtBrowserMessageBoxHelper.ShowMessageBox(
                    LogicViewModel.Agent.OwnerWindow,
                    CDtBrowserMessageBoxHelper.GetMessageData(
                            "MG_BRW_0001",
                            new object[] 
                                {
                                    CDtBrowserErrorCodeManager.Instance.
                                    GetProperty("001"),     // メッセージ情報を取得
                                }));
            }
            finally
            {
                // Written on every exit, including the early returns above and the FormatException
                // path.
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT
                    + MethodBase.GetCurrentMethod().Name,
                    null);
            }

            // Reached after an unregister attempt or after a FormatException was logged and
            // reported with property "001"; both count as handled.
            return true;
        }

        /// <summary>
        /// スキャンコマンドの実行可能判定
        /// </summary>
        /// <param name="i_commandParameter">
        /// コマンドパラメータ
        /// </param>
        /// <returns>
        /// スキャンが可能で、スキャンコマンドが実行可能な場合はtrue。
        /// スキャンが不可能で、スキャンコマンドが実行出来ない場合はfalse。
        /// </returns>
        private bool canExecuteScanCommand(
            CDtCommandParameter i_commandParameter)
        {
            // Asks the logic view model whether scanning is possible, using a derived parameter
            // built from the incoming one with the CanScanExec ID. A false answer disables the
            // command before the running-scan flag is even read.
            if (!LogicViewModel.CanExecute(
                CDtLogicViewModelUtility.CreateCommandParameter(
                    i_commandParameter,
                    DtCommandId.CanScanExec, false)))
            {
                return false;
            }
            // スキャン実行中の場合
            if (CDtScanExecuteCommand.ScanStartedBW)
            {
                // Also disabled while the static scan-started flag on the scan execute command is
                // set, the same flag the scan-setting check uses.
                return false;
            }

            return true;
        }

        /// <summary>
        /// スキャン実行コマンドアクション
        /// </summary>
        /// <param name="i_commandParameter">
        /// コマンドパラメータクラス
        /// </param>
        /// <returns>
        /// アクションコマンドを積み込んだ場合は、true。
        /// アクションコマンドを積み込んでいない場合は、false。
        /// </returns>
        private bool executeScanCommand(
            CDtCommandParameter i_commandParameter)
        {
            // 戻り値
            bool returnStatus = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT
                    + MethodBase.GetCurrentMethod().Name,
                    null);

                // メインブラウザで既に実行済みならば、2重起動はさせない。
                if (DtBrowserType.MainBrowser.Equals(LogicViewModel.Agent.Browser.Type) &&
                    LogicViewModel.ScanExecuteStarted)
                {
                    // ログ
                    CDtDefines.Logger.LogComment(1u, "Scan Already Started.");

                    // アクションコマンドを積まずに返す。
                    return returnStatus;
                }

                // スキャン実行アクションコマンドが積まれていない場合
                if (!LogicViewModel.ActionCommandInvoker
                    .ContainsActionCommand(typeof(CDtScanExecuteCommand)))
                {
                    // スキャン実行アクションコマンド生成
                    CDtScanExecuteCommand scanExecCommand = getScanExecuteCommand(LogicViewModel, i_commandParameter);

                    // アクションコマンドを積む
                    returnStatus = LogicViewModel.ActionCommandInvoker
                        .PushActionCommand(
                            scanExecCommand);
                }

                // False when the main browser has already started a scan or when a scan execute
                // action is already queued. Browsers of other types skip the first check and are
                // limited only by the queue check.
                return returnStatus;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT
                    + MethodBase.GetCurrentMethod().Name,
                    "result={0}",
                    new object[]
                    {
                        returnStatus,
                    });
            }
        }

        /// <summary>
        /// スキャン実行コマンドを取得します。
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>スキャン実行コマンド</returns>
        private static CDtScanExecuteCommand getScanExecuteCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter)
        {
            // Creates a new scan execute command bound to the given view model and parameter on
            // each call.
            return new CDtScanExecuteCommand(i_logicViewModel, i_commandParameter);
        }
    }
}
