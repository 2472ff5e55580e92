/*
 * Acts as the outer output-bar plug-in for property-edit icons. Initialize stores the logic view
 * model, creates the icon list and returns the supported commands, and it has to run before the
 * other members because they read those fields. GetIcon and AddIcon build icon info through the
 * manager and wrap it in a CDtEditPropertyIconViewModel. For icons that are not work icons, they
 * also attach outer-reference data, and they register the view model in m_iconList, which
 * EditIcon, RemoveIcon and Execute search by icon info. The outer-reference path runs
 * CheckCompeting, then PreExecute, then the Execute overload that runs a cabinet worker
 * synchronously; Shutdown empties the list.
 */
namespace Selnevel.elroVo.Browser.Output.EditProperty
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Security;
    using System.Threading;
    using System.Xml.XPath;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.Dialog;
    using Selnevel.elroVo.Browser.ViewModel.Common;
    using Selnevel.elroVo.Browser.ViewModel.Logic;
    using Selnevel.elroVo.Common.Data;
    using Selnevel.elroVo.DMS;

    /// <summary>
    /// CDtEditPropertyPlugInクラス
    /// </summary>
    [SuppressMessage(
        "Microsoft.Design", 
        "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", 
        Justification = "[Implments IDtOutputBarPlugIn Interface]")]
    public class CDtEditPropertyPlugIn : IDtOuterOutputBarPlugIn
    {
        /// <summary>データロジックビューモデル</summary>
        private CDtLogicViewModel m_logicVM;

        /// <summary>マネージャ</summary>
        private CDtEditPropertyManager m_manager;

        /// <summary>
        /// コマンドリスト
        /// </summary>
        private IList<DtCommandId> m_commandList;

        /// <summary>アイコンリスト</summary>
        private IList<CDtEditPropertyIconViewModel> m_iconList;

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtEditPropertyPlugIn"/> class.
        /// コンストラクタ
        /// </summary>
        public CDtEditPropertyPlugIn()
        {
            // The logger is read once so the start and end entries go to the same instance, and
            // the finally block writes the end entry even if GetInstance throws.
            Selnevel.iW.Common.Library.Log.CIwLogger logger = CDtDefines.Logger;

            try
            {
                logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
                // The manager is obtained once here and used by every XML create, add and edit
                // call below; it is also handed to the color editor.
                this.m_manager = CDtEditPropertyManager.GetInstance();
            }
            finally
            {
                logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        /// <summary>
        /// アイコンの情報を初期化する処理です。
        /// </summary>
        /// <param name="i_logicVM">データロジックビューモデル。</param>
        /// <returns>可能コマンドリスト</returns>
        public IList<DtCommandId> Initialize(object i_logicVM)
        {
            // The 'as' cast leaves m_logicVM null for any other argument type. Dialogs,
            // library-name lookups, view models and the cabinet worker all read this field later.
            this.m_logicVM = i_logicVM as CDtLogicViewModel;

            // ビューモデルのインスタンスを保持しておく
            this.m_iconList = new Collection<CDtEditPropertyIconViewModel>();

            // 可能コマンドを登録する
            this.m_commandList = new Collection<DtCommandId>()
                                     {
                                         DtCommandId.OutputIconExecute,
                                         DtCommandId.OutputIconDrop,
                                         DtCommandId.OutputIconAdd,
                                         DtCommandId.OutputIconEdit,
                                         DtCommandId.OutputIconRemove,
                                         DtCommandId.OutputIconColorEdit
                                     };
           
            // The caller receives the list instance the plug-in keeps, holding exactly these six
            // commands. RenameIcon and RemoveIconWithRecord, which EditIcon and RemoveIcon also
            // accept, are not in it.
            return this.m_commandList;
        }

        /// <summary>
        /// XMLからアイコンを作成します。
        /// </summary>
        /// <param name="io_userXmlNode">アイコン表示用(Output)／アイコン表示用(User)XMLノード</param>
        /// <param name="i_basicXmlNode">アイコン表示用(Basic)XMLノード</param>
        /// <returns>アイコンの情報</returns>
        public object GetIcon(IXPathNavigable io_userXmlNode, IXPathNavigable i_basicXmlNode)
        {
            // Passing false treats the icon as not outer-referenced, so the created view model is
            // also added to m_iconList.
            return this.GetIcon(io_userXmlNode, i_basicXmlNode, false);
        }

        /// <summary>
        /// アイコンを追加する処理です。
        /// </summary>
        /// <param name="io_userXmlNode">アイコン表示用(Output)／アイコン表示用(User)XMLノード</param>
        /// <param name="i_basicXmlNode">アイコン表示用(Basic)XMLノード</param>
        /// <param name="i_fileName">対象のファイル名</param>
        /// <param name="i_commandId">コマンドID</param>
        /// <returns>アイコンの表示用情報</returns>
        [System.Security.SecurityCritical]
        public object AddIcon(
            IXPathNavigable io_userXmlNode, IXPathNavigable i_basicXmlNode, string i_fileName, DtCommandId i_commandId)
        {
            // アイコンの名前を渡すためパラメータを作成
            if (DtCommandId.OutputIconAdd == i_commandId)
            {
                // The dialog receives three user objects in order: icon info built fresh from the
                // basic XML node, true, and the logic view model. EditIcon passes the existing
                // info and false in the same slots.
                object[] userObj = new object[] { this.m_manager.CreateIconInfo(i_basicXmlNode), true, this.m_logicVM };
                var dialogData = new CDtDialogData(this.m_logicVM.Agent.OwnerWindow, null, null, userObj);

                // ダイアログ表示
                var dialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtEditPropertySetDialog), dialogData) as
                             CDtEditPropertySetDialog;
                // ShowDialog blocks until the dialog closes, so DialogResult is read only after it
                // holds its final value.
                dialog.ShowDialog();

                // Only a confirmed dialog changes anything. The XML, the icon list and the message
                // box are all skipped when it is cancelled.
                if (dialog.DialogResult.Value)
                {
                    // 呼び出し元のXMLにアイコン情報を追加
                    this.m_manager.AddIcon(dialog.IconInfo, io_userXmlNode, i_basicXmlNode);

                    // ビューモデルを作成
                    CDtEditPropertyIconViewModel viewModel = this.getIconViewModel(dialog.IconInfo);

                    // The view model is built from the dialog's IconInfo, not from the info handed
                    // to the dialog, so the values entered in the dialog are what get stored. Work
                    // icons get no OuterIconData.
                    if (!CDtOutputBarCheckCommon.IsWorkIcon(viewModel.Id))
                    {
                        viewModel.OuterIconData = this.convertOuterIconData(viewModel.IconInfo);
                    }

                    // アイコンの一覧にビューモデルを持たせておく
                    CDtOutputIconHelper.SetIcon(this.m_iconList, viewModel);

                    // The confirmation message appears only after the XML and the icon list have
                    // been updated.
                    CDtBrowserMessageBoxHelper.ShowMessageBox(
                        this.m_logicVM.Agent.OwnerWindow,
                        CDtBrowserMessageBoxHelper.GetMessageData("MG_OTB_0155"));

                    return viewModel;
                }
            }

            // Reached for any command other than OutputIconAdd and when the dialog is cancelled.
            return null;
        }

        /// <summary>
        /// アイコンの編集処理です。
        /// </summary>
        /// <param name="io_iconInfo">IconInfoクラスをキャストして作成したデータ</param>
        /// <param name="i_userXmlNode">アイコン表示用(Output)／アイコン表示用(User)XMLノード</param>
        /// <param name="i_commandId">コマンドID</param>
        /// <returns>アイコンの表示用情報</returns>
        [System.Security.SecurityCritical]
        public bool EditIcon(object io_iconInfo, IXPathNavigable i_userXmlNode, DtCommandId i_commandId)
        {
            // All three branches work on this one cast result. For RenameIcon and color editing it
            // is both the data being changed and the key used to find the view model in
            // m_iconList.
            CDtEditPropertyIconInfo info = io_iconInfo as CDtEditPropertyIconInfo;

            switch (i_commandId)
            {
                // Editing reopens the same dialog as AddIcon with the existing info. The dialog's
                // IconInfo is written back to the XML only when the user confirms.
                case DtCommandId.OutputIconEdit:
                    {
                        object[] userObjEdit = new object[] { info, false, this.m_logicVM };
                        var dialogEditData = new CDtDialogData(
                            this.m_logicVM.Agent.OwnerWindow, null, null, userObjEdit);

                        // ダイアログ表示
                        var dialogEdit = CDtDialogHelper.CreateDialogBaseInstance(
                            typeof(CDtEditPropertySetDialog), dialogEditData) as CDtEditPropertySetDialog;
                        dialogEdit.ShowDialog();

                        if (dialogEdit.DialogResult.Value)
                        {
                            try
                            {
                                this.m_manager.EditIcon(dialogEdit.IconInfo, i_userXmlNode);

                                // The lookup key is the original info passed in, while the
                                // refreshed OuterIconData is built from the dialog's IconInfo. A
                                // null lookup skips the refresh, but the method still returns
                                // true.
                                CDtEditPropertyIconViewModel viewModel =
                                    CDtOutputIconHelper.GetIcon<CDtEditPropertyIconViewModel>(this.m_iconList, info);

                                if (viewModel != null && !CDtOutputBarCheckCommon.IsWorkIcon(viewModel.Id))
                                {
                                    viewModel.OuterIconData = this.convertOuterIconData(dialogEdit.IconInfo);
                                }
                            }
                            catch (CDtOutputBarException)
                            {
                                // A CDtOutputBarException from the manager or the refresh becomes
                                // false; any other exception propagates to the caller.
                                return false;
                            }

                            return true;
                        }

                        // Cancelling the dialog breaks out of the switch and ends at the final
                        // return false.
                        break;
                    }

                // Renaming shows no dialog. The info is written to the XML as it is and reused to
                // rebuild the outer data.
                case DtCommandId.RenameIcon:
                    {
                        try
                        {
                            this.m_manager.EditIcon(info, i_userXmlNode);
                            CDtEditPropertyIconViewModel viewModel =
                                CDtOutputIconHelper.GetIcon<CDtEditPropertyIconViewModel>(this.m_iconList, info);

                            if (viewModel != null && !CDtOutputBarCheckCommon.IsWorkIcon(viewModel.Id))
                            {
                                viewModel.OuterIconData = this.convertOuterIconData(info);
                            }
                        }
                        catch (CDtOutputBarException)
                        {
                            return false;
                        }

                        return true;
                    }
                
                case DtCommandId.OutputIconColorEdit:
                {
                    try
                    {
                        // The color editor gets the manager and owner window and reports whether
                        // anything changed. The view model is refreshed only on true, and that
                        // same value is returned.
                        bool result = CDtOutputIconColorEditor.Edit(
                            info,
                            i_userXmlNode,
                            this.m_manager,
                            this.m_logicVM.Agent.OwnerWindow);

                        if (result)
                        {
                            CDtEditPropertyIconViewModel viewModel =
                                CDtOutputIconHelper.GetIcon<CDtEditPropertyIconViewModel>(this.m_iconList, info);
                            if (viewModel != null && !CDtOutputBarCheckCommon.IsWorkIcon(viewModel.Id))
                            {
                                viewModel.OuterIconData = this.convertOuterIconData(info);
                            }
                        }

                        return result;
                    }
                    catch (CDtOutputBarException)
                    {
                        return false;
                    }
                }
            }

            // Reached for commands without a case here and for a cancelled edit dialog.
            return false;
        }

        /// <summary>
        /// アイコンを削除する処理です。
        /// </summary>
        /// <param name="io_iconInfo">IconInfoクラスをキャストして作成したデータ</param>
        /// <param name="i_commandId">コマンドID</param>
        /// <returns>アイコン削除したかどうか</returns>
        public bool RemoveIcon(object io_iconInfo, DtCommandId i_commandId)
        {
            // Because of the short-circuit, the helper runs only for OutputIconRemove or
            // RemoveIconWithRecord. Only the in-memory list is involved here; no XML node is
            // passed.
            return (DtCommandId.OutputIconRemove == i_commandId || DtCommandId.RemoveIconWithRecord == i_commandId) &&
                   CDtOutputIconHelper.RemoveIcon(this.m_iconList, io_iconInfo as CDtOutputIconInfo);
        }

        /// <summary>
        /// コマンドを実行する処理です。
        /// </summary>
        /// <param name="i_iconInfo">IconInfoクラスをキャストして作成したデータ</param>
        /// <param name="i_targetItems">対象アイテムのリスト</param>
        /// <param name="i_commandId">コマンドID</param>
        /// <param name="io_userXmlNode">アイコン表示用(Output)／アイコン表示用(User)XMLノード</param>
        /// <returns>コマンドを実行した結果</returns>
        [System.Security.SecurityCritical]
        public DtOutputExecuteCommandResult Execute(
            object i_iconInfo, IList<IDtViewItemInfo> i_targetItems, DtCommandId i_commandId, IXPathNavigable io_userXmlNode)
        {
            CDtOutputIconInfo iconInfo = i_iconInfo as CDtOutputIconInfo;
            // Execute and drop share one path. Any other command, an icon not found in m_iconList,
            // or items failing the static check yield NoChange.
            if (DtCommandId.OutputIconExecute == i_commandId || DtCommandId.OutputIconDrop == i_commandId)
            {
                var viewModel = CDtOutputIconHelper.GetIcon<CDtEditPropertyIconViewModel>(this.m_iconList, iconInfo);

                if (viewModel != null)
                {
                    // This is the same static check that CanExecute reports for these two
                    // commands, so both methods judge the target items by one rule.
                    if (CDtEditPropertyIconViewModel.CanExecute(i_targetItems))
                    {
                        viewModel.Execute(i_targetItems);
                        // SuccessSave is returned only after the view model has actually run.
                        return DtOutputExecuteCommandResult.SuccessSave;
                    }
                }
            }

            return DtOutputExecuteCommandResult.NoChange;
        }

        /// <summary>
        /// コマンドが実行可能かどうかを判定します。
        /// </summary>
        /// <param name="i_iconInfo">IconInfoクラスをキャストして作成したデータ</param>
        /// <param name="i_targetItems">対象アイテムのリスト</param>
        /// <param name="i_commandId">コマンドID</param>
        /// <returns>実行可能ならTrue</returns>
        [System.Security.SecurityCritical]
        public bool CanExecute(object i_iconInfo, IList<IDtViewItemInfo> i_targetItems, DtCommandId i_commandId)
        {
            // 実行の場合、アイテムが存在してレコードが同じ場合のみ実行可能とする
            if (DtCommandId.OutputIconExecute == i_commandId || DtCommandId.OutputIconDrop == i_commandId)
            {
                // The answer depends only on the target items, and the icon is not looked up.
                // Execute can therefore still return NoChange when this returned true, if the icon
                // is not in m_iconList.
                return CDtEditPropertyIconViewModel.CanExecute(i_targetItems);
            }
            else if (DtCommandId.OutputIconAdd == i_commandId)
            {
                // Adding needs no target items, so it is always allowed. Edit, remove, color edit
                // and every other command report false.
                return true;
            }

            return false;
        }

        /// <summary>
        /// 終了前の処理です。
        /// </summary>
        public void PreSuspend()
        {
            // 処理なし
        }

        /// <summary>
        /// 起動後の処理です。
        /// </summary>
        public void PreResume()
        {
            // 処理なし
        }

        /// <summary>
        /// 終了前の処理を行います。
        /// </summary>
        public void Shutdown()
        {
            // Clears only the view model list; the manager and logic view model stay assigned.
            this.m_iconList.Clear();
        }

        /// <summary>
        /// XMLからアイコンを作成します。
        /// </summary>
        /// <param name="io_userXmlNode">アイコン表示用(Output)／アイコン表示用(User)XMLノード</param>
        /// <param name="i_basicXmlNode">アイコン表示用(Basic)XMLノード</param>
        /// <param name="i_isOuter">外部参照のアイコンか</param>
        /// <returns>アイコンの情報</returns>
        public object GetIcon(IXPathNavigable io_userXmlNode, IXPathNavigable i_basicXmlNode, bool i_isOuter)
        {
            // XMLからデータ作成
            CDtEditPropertyIconInfo iconInfo = this.m_manager.CreateIcon(io_userXmlNode, i_basicXmlNode) as
                CDtEditPropertyIconInfo;

            // A null here covers both a manager returning nothing and an info of another type,
            // since the 'as' cast folds both into null.
            if (iconInfo != null)
            {
                // ビューモデルを作成
                CDtEditPropertyIconViewModel viewModel = this.getIconViewModel(iconInfo);

                // IsWorkIcon is checked on the view model's Id. Work icons keep OuterIconData
                // unset, and every other icon gets it from the view model's IconInfo.
                if (!CDtOutputBarCheckCommon.IsWorkIcon(viewModel.Id))
                {
                    viewModel.OuterIconData = this.convertOuterIconData(viewModel.IconInfo);
                }

                // 外部参照ではない場合追加
                if (!i_isOuter)
                {
                    // Outer-referenced icons are returned to the caller, but this call does not
                    // add them to m_iconList.
                    CDtOutputIconHelper.SetIcon(this.m_iconList, viewModel);
                }

                return viewModel;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// アイコン依存関係をチェックする
        /// </summary>
        /// <param name="i_iconInfo">アイコン情報</param>
        /// <param name="i_outerIconDataList">外部参照コレクション</param>
        /// <returns>データ</returns>
        [CLSCompliant(false)]
        public CDtResultData CheckCompeting(
            object i_iconInfo, IList<CDtOuterOutputIconData> i_outerIconDataList)
        {
            // The result starts as Error and becomes Success only when the list exists and the
            // info is property-edit info. A null list or another info type returns Error.
            CDtResultData result = new CDtResultData(DtResultType.Error);

            if (i_outerIconDataList == null)
            {
                return result;
            }

            // 外部参照設定画面を表示する前に。依存関係をチェックする
            CDtEditPropertyIconInfo info = i_iconInfo as CDtEditPropertyIconInfo;

            if (info != null)
            {
                // チェック処理
                CDtOutputIconHelper.CheckCompeting(this.convertOuterIconData(info), i_outerIconDataList);
                // The info is first converted into outer icon data, the same form the other
                // overload receives. Success is set once the helper call returns; if it throws, no
                // result is returned.
                result.Result = DtResultType.Success;
            }

            return result;
        }

        /// <summary>
        /// アイコン依存関係をチェックする
        /// </summary>
        /// <param name="i_outerIconData">外部参照アイコン表示用データ</param>
        /// <param name="i_outerIconDataList">外部参照コレクション</param>
        /// <returns>データ</returns>
        [CLSCompliant(false)]
        public CDtResultData CheckCompeting(
            CDtOuterOutputIconData i_outerIconData, IList<CDtOuterOutputIconData> i_outerIconDataList)
        {
            CDtResultData result = new CDtResultData(DtResultType.Error);

            // As in the other overload, a null list returns Error before any type test.
            if (i_outerIconDataList == null)
            {
                return result;
            }

            // Only CDtOuterEditPropertyIconData counts as this plug-in's icon here; any other
            // outer icon data keeps the Error result.
            if (i_outerIconData is CDtOuterEditPropertyIconData)
            {
                // チェック処理
                CDtOutputIconHelper.CheckCompeting(i_outerIconData, i_outerIconDataList);
                result.Result = DtResultType.Success;
            }

            return result;
        }

        /// <summary>
        /// コマンドを実行するための事前処理を行う処理です。
        /// </summary>
        /// <param name="i_outerIconData">外部参照アイコン表示用データ</param>
        /// <param name="i_outerIconDataList">外部参照コレクション</param>
        /// <param name="i_outerFileData">外部参照ファイルデータ</param>
        /// <returns>データ</returns>
        [CLSCompliant(false)]
        public CDtResultData PreExecute(
            CDtOuterOutputIconData i_outerIconData, IList<CDtOuterOutputIconData> i_outerIconDataList, CDtOuterFileData i_outerFileData)
        {
            // The competing check runs first and also acts as a type guard. Success is only
            // possible when the data is CDtOuterEditPropertyIconData, so the cast below yields a
            // non-null value on that path.
            CDtResultData result = this.CheckCompeting(i_outerIconData, i_outerIconDataList);
            if (result.Result == DtResultType.Success)
            {
                // 事前処理
                CDtOuterEditPropertyIconData outerEditPropIconData = i_outerIconData as CDtOuterEditPropertyIconData;

                // Without file data there is no root location to compare, so a Success from the
                // check is downgraded to Error.
                if (i_outerFileData != null)
                {
                    // 外部参照のファイルパス(フォルダ)と、外部参照でないファイルパス(フォルダ)が一致しない場合
                    // 外部参照のプロパティ編集(ファイル情報更新)を実行できないので
                    // それを促すメッセージを出し、ユーザに、選択させる
                    if (!outerEditPropIconData.LibraryPath.Equals(
                            i_outerFileData.LibraryFileData.RootLocation, StringComparison.OrdinalIgnoreCase))
                    {
                        // ライブラリに設定したルートパスを取得する
                        bool isFile = false;
                        // The library path and root location were compared ignoring case, so paths
                        // that differ only in letter case take the matching branch. On a real
                        // mismatch, the library registered for the file's root decides whether to
                        // continue.
                        CDtLibraryData libraryData = CDtCommonDataUtility.GetLibraryData(i_outerFileData.LibraryFileData.RootLocation);
                        if (libraryData != null)
                        {
                            // Only these four access info type names mark a file-based library. A
                            // missing library or any other type leaves isFile false and leads to
                            // the error branch.
                            if (libraryData.AccessInfoType == "Selnevel.elroVo.DMS.Local.CDtAccessInfo"
                                || libraryData.AccessInfoType == "Selnevel.elroVo.DMS.SampleLibrary.CDtAccessInfo"
                                || libraryData.AccessInfoType == "Selnevel.elroVo.DMS.SMB.CDtAccessInfo" 
                                || libraryData.AccessInfoType == "Selnevel.elroVo.DMS.Therefore.CDtAccessInfo")
                            {
                                isFile = true;
                            }
                        }

                        if (isFile)
                        {
                            // Only Designation prompts the user; the chosen action replaces the
                            // stored one in DetailData for the run that follows.
                            if (outerEditPropIconData.ActionType.Equals(DtActionType.Designation))
                            {
                                // The library name shown in the prompt comes from the icon's own
                                // library path, not from the file's root location.
                                string libraryName = this.m_logicVM.OutputBarManager.IconHelper.GetLibraryName(outerEditPropIconData.LibraryPath);

                                DtActionType actionType = CDtOutputBarCommon.ShowEditProperyActionTypeSelectMessageBox(
                                    this.m_logicVM.Agent.OwnerWindow,
                                    libraryName);

                                // None maps to Cancel, not Error, so the caller can tell a
                                // user refusal from a failure.
                                if (actionType.Equals(DtActionType.None))
                                {
                                    result.Result = DtResultType.Cancel;
                                }
                                else
                                {
                                    result.Result = DtResultType.Success;
                                    result.DetailData = actionType;
                                }
                            }
                            else
                            {
                                // Any stored action other than Designation is passed through
                                // unchanged without asking.
                                result.Result = DtResultType.Success;

                                result.DetailData = outerEditPropIconData.ActionType;
                            }
                        }
                        else
                        {
                            // A mismatched path on a library that is not file-based is not
                            // resolved by asking. The result is Error and carries message
                            // MG_OTB_0180 built with error code 161.
                            result.Result = DtResultType.Error;
                            string errorCode = CDtOutputBarException.GetErrorCode("161");
                            result.ErrorMessageData = CDtOutputBarException.GetErrorMessage(
                                    "MG_OTB_0180",
                                    errorCode);
                        }
                    }
                    else
                    {
                        // Matching paths need no prompt, so the stored action type goes through as
                        // DetailData.
                        result.Result = DtResultType.Success;

                        result.DetailData = outerEditPropIconData.ActionType;
                    }
                }
                else
                {
                    result.Result = DtResultType.Error;
                }
            }
            
            // The result here is one of these: an Error from CheckCompeting, an Error with or
            // without message data, Cancel, or Success with an action type in DetailData.
            return result;
        }

        /// <summary>
        /// 実行する処理です。
        /// </summary>
        /// <param name="i_outerIconData">外部参照アイコン表示用データ</param>
        /// <param name="i_runWorkerArgumentCollection">実行時引数値(RunCollectionType)コレクション</param>
        /// <returns>データ</returns>
        [CLSCompliant(false)]
        public CDtResultData Execute(CDtOuterOutputIconData i_outerIconData, IList<object> i_runWorkerArgumentCollection)
        {
            // Starts as Error, so a missing worker or a worker result of another type reports
            // failure. The finally block logs whichever result is returned.
            CDtResultData resultData = new CDtResultData(DtResultType.Error);

            try
            {
                // The log records the icon data and only the count of run arguments, with null
                // logged when the collection is null.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"), "Argument1 = {0} : Argument2 = {1}", new object[] { i_outerIconData, i_runWorkerArgumentCollection == null ? (int?)null : i_runWorkerArgumentCollection.Count });

                // The cabinet library-data member of the enum is passed to the worker lookup as
                // its integer value.
                int kind = Convert.ToInt32(DtBusinessWorkerType.Cabinet_LibraryData, Thread.CurrentThread.CurrentCulture);

                // The worker is looked up by the name CabinetPlugIn and this kind. The 'as' cast
                // yields null for a worker that is not an IDtSynchronizableBusinessWorker, which
                // takes the error branch.
                IDtSynchronizableBusinessWorker worker = this.m_logicVM.OutputBarManager.IconHelper.GetBusinessWorker("CabinetPlugIn", kind) as IDtSynchronizableBusinessWorker;
                if (worker != null)
                {
                    // The same argument collection is set as Parameter and also passed to
                    // RunWorkerSync.
                    worker.Parameter = i_runWorkerArgumentCollection;

                    // The call returns only when the worker has finished. Its result replaces the
                    // default only when it is a CDtResultData; otherwise Error is kept.
                    CDtResultData workerResult = worker.RunWorkerSync(i_runWorkerArgumentCollection) as CDtResultData;
                    if (workerResult != null)
                    {
                        resultData = workerResult;
                    }
                }
                else
                {
                    CDtDefines.Logger.LogError("worker is Null");
                    resultData.Result = DtResultType.Error;
                }

                return resultData;
            }
            finally
            {
                // resultData is assigned before the try and only ever replaced by non-null
                // results, so reading Result in the finally block cannot meet a null.
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"), "Return = {0}", new object[] { resultData.Result });
            }
        }

        /// <summary>
        /// 外部参照アイコン表示用データを作成します。
        /// </summary>
        /// <param name="i_iconInfo">IconInfoクラスをキャストして作成したデータ</param>
        /// <returns>外部参照アイコン表示用データ</returns>
        private CDtOuterEditPropertyIconData convertOuterIconData(CDtEditPropertyIconInfo i_iconInfo)
        {
            // Returns null for null input. Callers in this class assign that directly to
            // OuterIconData or pass it on to the competing check.
            CDtOuterEditPropertyIconData result = null;
            
            if (i_iconInfo != null)
            {
                // プロパティ編集のパラメータを作成する
                string libraryName = this.m_logicVM.OutputBarManager.IconHelper.GetLibraryName(i_iconInfo.LibraryPath);
                // The outer data carries the original info, the resolved library name, the raw
                // library path, edit type, action type and preset properties. PreExecute later
                // compares this LibraryPath with the file's root location and reads this
                // ActionType.
                result = new CDtOuterEditPropertyIconData(
                    i_iconInfo,
                    libraryName,
                    i_iconInfo.LibraryPath,
                    i_iconInfo.EditType,
                    i_iconInfo.ActionType,
                    i_iconInfo.PresetProperties);
            }

            return result;
        }

        /// <summary>
        /// アイコンのビューモデルを返します。
        /// </summary>
        /// <param name="i_iconInfo">IconInfoクラスをキャストして作成したデータ</param>
        /// <returns>アイコンのビューモデル</returns>
        private CDtEditPropertyIconViewModel getIconViewModel(CDtEditPropertyIconInfo i_iconInfo)
        {
            // A new view model is built on every call, each bound to the current logic view model.
            return new CDtEditPropertyIconViewModel(this.m_logicVM, i_iconInfo);
        }
    }
}
