/*
 * Runs the edit-property output icon on the items selected in the output or search-result tree.
 * CanExecute screens the selection. Execute confirms that the icon's library can be loaded and
 * then calls runEditPropertyWorker. That method gets one of two background workers through the
 * logic view model's icon helper: a library property-editing worker when the tree's logical root
 * is the icon's library, otherwise a send worker that copies or moves the items into that library
 * with the preset properties. Errors leaving Execute are CDtOutputBarException instances carrying
 * an error code.
 */
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.DMS;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Documents;

namespace Selnevel.elroVo.Browser.Output.EditProperty
{
    /// <summary>
    /// 属性編集アイコン固有ViewModel
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtEditPropertyIconViewModel : CDtOutputIconViewModel<CDtEditPropertyIconInfo>
    {
        /// <summary>ロジックViewModel</summary>
        private CDtLogicViewModel m_logicViewModel;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtEditPropertyIconViewModel(CDtLogicViewModel i_logicVM, CDtEditPropertyIconInfo i_iconInfo)
            : base(i_iconInfo)
        {
            // Every tree, owner window, worker and library name used below is reached through this
            // logic view model, including those read by the ToolTipContents and Description
            // getters.
            m_logicViewModel = i_logicVM;
        }

        /// <summary>
        /// アイコンが実行可能かをチェックする
        /// </summary>
        /// <param name="i_targetItems">実行対象</param>
        /// <returns></returns>
        internal new static bool CanExecute(System.Collections.Generic.IList<IDtViewItemInfo> i_targetItems)
        {
            // 選択アイテムなしの場合・・・アイコンは無効とする
            if (i_targetItems == null ||
                i_targetItems.Count == 0)
            {
                // The checks run in order and the first failure wins. A null or empty selection, a
                // selection that IsFaxItemList flags, or one outside the output and search-result
                // trees each disables the icon before executableLibrary is consulted.
                return false;
            }

            // 選択アイテムがFAXアイテム（受信Tree/送信Tree、とも）となっている場合・・・アイコンは無効とする
            if (CDtOutputBarCheckCommon.IsFaxItemList(i_targetItems))
            {
                return false;
            }

            // 選択アイテムが出力データTree or 検索結果Treeの配下でない場合・・・アイコンは無効とする
            if (!CDtOutputBarCheckCommon.IsOutputItemList(i_targetItems))
            {
                return false;
            }

            return executableLibrary(i_targetItems);
        }

        /// <summary>
        /// ボタン実行
        /// </summary>
        internal new void Execute(System.Collections.Generic.IList<IDtViewItemInfo> i_targetItems)
        {
            // Logs the item count as the single argument, or null when no list was passed.
            CDtDefines.Logger.LogLocalFunctionStart(
                this.GetType().Name + "." + CIwLogger.GetMethodName(),
                "Argument1 = {0}", i_targetItems == null ? (int?)null : i_targetItems.Count);
            try
            {
                //引数にItemsが設定されていない場合はここで処理を終了する
                if (i_targetItems == null || i_targetItems.Count == 0)
                {
                    // An empty selection ends silently, and the finally block still writes the
                    // end-of-function log entry.
                    return;
                }

                //属性編集を行うライブラリデータ取得
                CDtLibraryData libData = getLibraryData(this.IconInfo.LibraryPath);
                // getLibraryData returns null both when the library is missing and when the lookup
                // throws, so both cases raise the same "003" error here. libData is not used after
                // this check.
                if (libData == null)
                {
                    string errorCode = CDtOutputBarException.GetErrorCode("003");
                    throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_ADR_0005", errorCode), errorCode);
                }

                try
                {
                    //属性編集
                    runEditPropertyWorker(i_targetItems);
                }
                //エラーが発生した場合 
                catch (CDtOutputBarException ex)
                {
                    // Only exceptions that arrive without an error code get one derived from the
                    // exception, plus the MG_FLV_0019 message. Exceptions that already carry a
                    // code keep it, and exceptions of other types pass through untouched.
                    if (string.IsNullOrEmpty(ex.ErrorCode))
                    {
                        ex.ErrorCode = CDtOutputBarException.GetErrorCode(ex);
                        ex.ErrorMessageData = CDtOutputBarException.GetErrorMessage("MG_FLV_0019", ex.ErrorCode);
                    }

                    // A bare throw keeps the original stack trace while handing the now-coded
                    // exception to the caller.
                    throw;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 属性編集ワーカーの処理
        /// </summary>
        /// <param name="i_targetItems">処理対象</param>
        private void runEditPropertyWorker(System.Collections.Generic.IList<IDtViewItemInfo> i_targetItems)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                this.GetType().Name + "." + CIwLogger.GetMethodName(),
                "Argument1 = {0}", i_targetItems == null ? (int?)null : i_targetItems.Count);

                CDtEditPropertyIconInfo info = this.IconInfo;
                // The first selected item decides everything shared below. Its IsSearchResult flag
                // picks the tree view model and the owner window, and its PlugInName picks the
                // worker, so a mixed selection is handled as the first item's kind. Execute has
                // already returned on an empty list, so index 0 exists here.
                CDtTreeItemViewModel rootVM = m_logicViewModel.OutputBarManager.IconHelper.GetTreeItemVM(i_targetItems[0].IsSearchResult); //出力データTreeのViewModel取得
                // This root node's Address is compared, ignoring case, with the icon's LibraryPath
                // to choose between the two branches below.
                IDtViewItemInfo rootProperty = rootVM.LogicalRootNode.ViewItem; //出力データTreeのロジックルートノード（ライブラリ等）

                try
                {
                    string pluginName = i_targetItems[0].PlugInName;
                    // Search-result items use the search browser agent's window as owner, and all
                    // other items use the main agent's window.
                    Window targetOwner =   i_targetItems[0].IsSearchResult ?
                                    m_logicViewModel.GetTargetAgent(DtBrowserType.Search).OwnerWindow :
                                    m_logicViewModel.Agent.OwnerWindow;

                    //出力データTree配下のライブラリに対する処理
                    if (info.LibraryPath.Equals(rootProperty.Address, StringComparison.OrdinalIgnoreCase))
                    {
                        //ライブラリ情報の取得
                        IDtBrowserBackgroundWorker worker = m_logicViewModel.OutputBarManager.IconHelper.GetCommand(
                            pluginName,
                                Convert.ToInt32(DtBusinessWorkerType.LibraryPropertyEditing, System.Threading.Thread.CurrentThread.CurrentCulture)) as IDtBrowserBackgroundWorker;

                        // This branch runs when the root address matches LibraryPath. The worker
                        // receives an untyped array, so each value is identified by its position
                        // and these eight entries must stay in this order.
                        worker.RunWorkerArgument = new object[]{
                            targetOwner,                   //ユーザーインターフェイス処理中に表示するウィンドウ
                            m_logicViewModel,              //ロジックViewModelへの参照
                            rootVM,                        //作用する出力データのルートのVM
                            rootProperty,                  //作用する出力データのルートのプロパティー情報
                            i_targetItems,                 //編集したプロパティを設定するアイテムのコレクション
                            info.PresetProperties,         //登録済みのプロパティ
                            info.EditType,                 //編集種別
                            i_targetItems[0].IsSearchResult,  //検索結果フラグ
                        };

                        ((IDtActionCommandInvokable)worker).Execute();   //実行
                    }

                    //ライブラリ配下でないフォルダ配下に対する処理
                    if (!info.LibraryPath.Equals(rootProperty.Address, StringComparison.OrdinalIgnoreCase))
                    {
                        // This test is the exact negation of the one above, so exactly one branch
                        // runs. A preset Copy or Move action skips the prompt, and any other
                        // ActionType asks the user; a None answer is treated as cancel and nothing
                        // runs. For example, a LibraryPath left as string.Empty never matches a
                        // non-empty root address and always lands here.
                        DtActionType actionType = DtActionType.None;

                        if (base.IconInfo.ActionType.Equals(DtActionType.Copy))
                        {
                            actionType = DtActionType.Copy;
                        }
                        else if (base.IconInfo.ActionType.Equals(DtActionType.Move))
                        {
                            actionType = DtActionType.Move;
                        }
                        else 
                        {
                            //ライブラリ名の取得
                            string libraryName = m_logicViewModel.OutputBarManager.IconHelper.GetLibraryName(base.IconInfo.LibraryPath);

                            //メッセージボックスを表示してActionTypeを知る
                            actionType = CDtOutputBarCommon.ShowEditProperyActionTypeSelectMessageBox(targetOwner, libraryName);
                        }

                        //キャンセルの場合は何もしない
                        if (actionType != DtActionType.None)
                        {
                            //ファイルの場合のワーカ取得
                            IDtBrowserBackgroundWorker fileWorker = m_logicViewModel.OutputBarManager.IconHelper.GetCommand(
                                pluginName,
                                    Convert.ToInt32(DtBusinessWorkerType.Send, System.Threading.Thread.CurrentThread.CurrentCulture)) as IDtBrowserBackgroundWorker;

                            // Copy is the default effect and only Move switches it, so the
                            // clipboard data describes a move only when that action was chosen.
                            DragDropEffects effect = DragDropEffects.Copy;
                            if (actionType.Equals(DtActionType.Move))
                            {
                                effect = DragDropEffects.Move;
                            }

                            CDtClipboardData clipboardData = m_logicViewModel.OutputBarManager.IconHelper.CreateClipboardData(
                                i_targetItems, pluginName, effect);

                            // The destination tree is looked up through the main agent even when
                            // the items came from search results. isProperties is true only for
                            // InputDialogAndUpdate. The send worker's thirteen arguments below are
                            // also positional, including four unlabelled false values.
                            CDtTreeItemViewModel libraryVM = m_logicViewModel.Agent.AddressHelper.GetRootNodeFromAddress(base.IconInfo.LibraryPath);
                            //アドレス入力コントロールのフォーカス等の呼び出し元を制御するフラグ
                            bool isProperties = (base.IconInfo.EditType == DtPropertyEditType.InputDialogAndUpdate) ? true : false;

                            //ファイルの場合のワーカ引数設定
                            fileWorker.RunWorkerArgument = new object[]{
                                clipboardData,                      //ドラッグ＆ドロップもしくはファイル出力操作からコピーされたデータ
                                targetOwner,                        //ユーザーインターフェイス処理中に表示するウィンドウ
                                libraryVM,                          //出力先Library配下のTree
                                false,
                                false,
                                false,
                                false,
                                string.Empty,                       //キーワード
                                string.Empty,                       //Comment
                                string.Empty,                       //タイトル
                                false,                              //プロパティから呼ばれたFlag
                                base.IconInfo.PresetProperties,     //登録済みのプロパティ
                                isProperties                        //アドレス入力コントロールのフォーカス等の呼び出し元を制御するフラグ
                            };

                            ((IDtActionCommandInvokable)fileWorker).Execute();
                        }
                    }
                }
                catch (System.InvalidOperationException ex)
                {
                    // Only InvalidOperationException is wrapped here. It is logged and rethrown as
                    // a CDtOutputBarException holding the original as inner exception, a module ID
                    // derived from this class's namespace, and return code "101"; other exception
                    // types leave unchanged.
                    CDtDefines.Logger.LogErrorException(ex);
                    string errorModuleId = CDtOutputBarException.GetModuleId(MethodBase.GetCurrentMethod().DeclaringType.Namespace);
                    string returnCode = CDtOutputBarException.GetReturnCode("101");

                    throw new CDtOutputBarException(ex.Message, ex, errorModuleId, returnCode);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 実行対象が属性編集対象化のチェック。
        /// ライブラリ下、もしくは検索結果配下に属性編集可能なものがあるかもみる。
        /// </summary>
        /// <param name="i_targetItems">実行対象</param>
        private static bool executableLibrary(System.Collections.Generic.IList<IDtViewItemInfo> i_targetItems)
        {
            // Items accepted by IsThereforeItemList are enough. Otherwise only the first item is
            // examined, and it counts only if it is a CDtFileItemWrapper with a non-empty
            // LocalLocation. For example, a wrapper whose LocalLocation is "" yields false, and so
            // does a first item of any other type.
            bool exist = false;
            if (i_targetItems != null && i_targetItems.Count > 0)
            {
                exist = CDtOutputIconHelper.IsThereforeItemList(i_targetItems);
                if (!exist)
                {
                    //検索結果に、属性編集可能なものがあるかみる
                    CDtFileItemWrapper fileIt = i_targetItems[0] as CDtFileItemWrapper;
                    if (fileIt != null)
                    {
                        exist = !string.IsNullOrEmpty(fileIt.LocalLocation);
                    }
                }
            }

            return exist;
        }

        /// <summary>
        /// ライブラリを取得する
        /// </summary>
        /// <param name="i_folderPath">フォルダパス</param>
        private static CDtLibraryData getLibraryData(string i_folderPath)
        {
            CDtLibraryData libData = null;

            try
            {
                libData = CDtLibraryManager.GetInstance().GetLibrary(i_folderPath);
            }
            catch (Exception ex)
            {
                // Any failure from the library manager is logged and swallowed, leaving null as
                // the single signal that Execute checks.
                CDtDefines.Logger.LogErrorException(ex);
                libData = null;
            }

            return libData;
        }

        #region Business logic用のViewModel

        // プロパティー
        #region ToolTipContents
        /// <summary>
        /// ツールチップ表示するための情報取得
        /// </summary>
        public override object ToolTipContents
        {
            get
            {
                // Entries are added in display order: name, description, library, up to ten preset
                // properties, a blank line, and the complement text. Each of the first three
                // entries and each property is followed by a line break.
                var viewItem = new Collection<object>();
                // アイコン名
                viewItem.Add(this.IconInfo.DisplayName);
                viewItem.Add(new LineBreak());

                // 説明文
                viewItem.Add(CDtOutputBarCommon.CreateFuncDescriptionText());
                viewItem.Add(new LineBreak());

                // ライブラリ表示
                string libraryName = m_logicViewModel.OutputBarManager.IconHelper.GetLibraryName(this.IconInfo.LibraryPath);
                viewItem.Add(CDtOutputBarCommon.CreateLibraryText(libraryName));
                viewItem.Add(new LineBreak());

                // 事前設定プロパティー
                foreach (var item in this.IconInfo.PresetProperties.Take(10))
                {
                    // Take(10) caps the properties shown, so with twelve presets only the first
                    // ten are listed.
                    viewItem.Add(CDtOutputBarCommon.CreatePropertyText(item));
                    viewItem.Add(new LineBreak());
                }
                // 改行
                viewItem.Add(new LineBreak());

                // 補足事項
                viewItem.Add(CDtOutputBarCommon.CreatePropertyComplementText());

                object[] contents = new object[viewItem.Count];
                viewItem.CopyTo(contents, 0);

                return this.CreateToolTipContents(contents);
            }
        }
        #endregion

        #region Description
        /// <summary>
        /// 説明文
        /// </summary>
        public override string Description
        {
            get
            {
                // The library name is looked up again from LibraryPath on every read. The full
                // preset list is passed here, with no ten-item cap applied at this point.
                string libraryName = m_logicViewModel.OutputBarManager.IconHelper.GetLibraryName(this.IconInfo.LibraryPath);

                return CDtOutputBarCommon.CreatePropertySettingsText(libraryName, this.IconInfo.PresetProperties, true);
            }
        }
        #endregion
        #endregion
    }
}
