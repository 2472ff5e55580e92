using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.DMS;

namespace Selnevel.elroVo.Browser.Output.ActionFolder
{
    /// <summary>
    /// OutputActionFolderアイコンのViewModelクラスです。
    /// </summary>
    [CLSCompliant(false)]
    public class CDtActionFolderIconViewModel : CDtOutputIconViewModel<CDtActionFolderIconInfo>
    {
        #region type
        #endregion

        #region Fields

        /// <summary>ロジックViewModelを表すオブジェクト</summary>
        private CDtLogicViewModel m_logicVM = null;

        /// <summary>Move、Copy機能の説明</summary>
        private String m_moveCopyFuncDescription = String.Empty;

        /// <summary>Rename機能の説明</summary>
        private String m_renameFuncDescription = String.Empty;

        /// <summary>ロジック用バックグラウンドワーカー</summary>
        private IDtBrowserBackgroundWorker m_worker = null;
#if (iWDE)
#else
        /// <summary>
        /// 接続先フォルダ名のリスト
        /// </summary>
        private List<String> m_connectItemList;
#endif
        #endregion

        #region Constructors
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtActionFolderIconViewModel(CDtLogicViewModel i_logicVM, CDtActionFolderIconInfo i_iconInfo)

            : base(i_iconInfo)
        {
            m_logicVM = i_logicVM;
            m_moveCopyFuncDescription = CDtOutputBarLocalizeData.GetInstance().GetProperty("GL_OTB_0039_0001");
            m_renameFuncDescription = CDtOutputBarLocalizeData.GetInstance().GetProperty("GL_OTB_0039_0003");
#if (iWDE)
#else
            m_connectItemList = new List<string>();
            m_connectItemList.Add(CDtBrowserLocalizeData.Instance.GetProperty("GL_OTB_0042_0011"));
            m_connectItemList.Add(CDtBrowserLocalizeData.Instance.GetProperty("GL_OTB_0042_0012"));
            m_connectItemList.Add(CDtBrowserLocalizeData.Instance.GetProperty("GL_OTB_0042_0013"));
#endif
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// ドロップ対象のアイテムが「Move/Copy」「Rename」を実行できるかどうかを判定する。
        /// </summary>
        internal bool CanExecute(IList<IDtViewItemInfo> i_targetItems)
        {
            return this.CanExecute(i_targetItems, false);
        }

        /// <summary>
        /// ドロップ対象のアイテムが「Move/Copy」「Rename」を実行できるかどうかを判定する。
        /// </summary>
        internal bool CanExecute(IList<IDtViewItemInfo> i_targetItems, Boolean i_isBeforeExecute)
        {
            // ドロップ対象がある場合
            if ((i_targetItems != null) && (i_targetItems.Count > 0))
            {
                // ドロップ対象がFaxの場合
                if (CDtOutputBarCheckCommon.IsFaxItemList(i_targetItems))
                {
                    // ドロップ直後
                    if (i_isBeforeExecute)
                    {
                        // ドロップ対象がFaxの場合はエラー
                        // ドラッグアンドドロップできない旨のメッセージを表示する
                        String returnCode = CDtOutputBarException.GetErrorCode("004");
                        throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0152", returnCode), returnCode);
                    }
                    else
                    {
                        // ドロップ不可
                        return false;
                    }
                }
                // ドロップ可能状態の'フォルダとフォルダ'でない場合
                else if (!CDtOutputBarCheckCommon.IsOutputItemList(i_targetItems))
                {
                    // ドロップ直後
                    if (i_isBeforeExecute)
                    {
                        // 有効個数でない場合はエラー
                        // ドラッグアンドドロップできない旨のメッセージを表示する
                        String returnCode = CDtOutputBarException.GetErrorCode("002");
                        throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0029", returnCode), returnCode);
                    }
                    else
                    {
                        // ドロップ不可
                        return false;
                    }
                }
                // ドロップ対象に登録リンフォルダが含まれている場合
                if (CDtOutputIconHelper.IsThereforeItemList(i_targetItems))
                {
                    //ドロップ直後
                    if (i_isBeforeExecute)
                    {
                        // 登録リンクフォルダが含まれている場合はエラー
                        // ドラッグアンドドロップできない旨のメッセージを表示する
                        String returnCode = CDtOutputBarException.GetErrorCode("005");
                        throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0184", returnCode), returnCode);
                    }
                    else
                    {
                        // ドロップ不可
                        return false;
                    }
                }
            }
            else
            {
                // RenameのクイックランチャーでのD&D
                // 追加D&D禁止
                // OutputBarがD&D可能でないときはCopy/MoveもRenameもD&D不可となる
                if (DtActionType.Rename.Equals(base.IconInfo.ActionType))
                {
                    return false;
                }
            }

            return true;

        }

        /// <summary>
        /// 非選択状態（モジュールからのRename実行）
        /// </summary>
        // Copy/Move/Renameに使い回している
        internal void Execute(IList<IDtViewItemInfo> i_targetItems)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // ドロップ対象が無い場合は処理しない
                if (i_targetItems == null)
                {
                    return;
                }

                // 作業中フォルダフラグ
                Boolean isWorkingFolderRename = false;

                // ドロップ先のダイレクトリのパス
                String folderPath = base.IconInfo.FolderPath;

                // 非選択状態の場合（モジュールからのRename実行または、Rename機能で名前の入力を確定したとき
                if (DtActionType.Rename.Equals(base.IconInfo.ActionType) && 0 < i_targetItems.Count)
                {
#if (iWDE)
#else
                    // 同名のアイテムが複数件ある場合
                    if(checkSameNames(i_targetItems))
                    {
                        // エラー
                        // ドラッグアンドドロップできない旨のメッセージを表示する
                        String returnCode = CDtOutputBarException.GetErrorCode("011");
                        throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0188", returnCode), returnCode);
                    }
#endif

                    // ターゲットが検索結果からの場合
                    if (i_targetItems[0].IsSearchResult)
                    {
                        // 検索条件項目の対象ライブラリカテゴリからドロップ先のディレクトリのパスを取得
                        String keepLastAddress = CDtBrowserPathUtility.RemoveLastSeparator(i_targetItems[0].Address);
                        folderPath = keepLastAddress.Remove(keepLastAddress.LastIndexOf("/", StringComparison.OrdinalIgnoreCase));
                    }
                    // ターゲットがブラウザツリーからのExpand時または、コントロールパネルからのツリー展開時
                    else
                    {
                        // ファイルリストのRoot直下の場合
                        if (m_logicVM.Agent.Browser.Status.FileListData.ParentNode.ViewItem is CDtWorkingFolder)
                        {
                            isWorkingFolderRename = true;
                        }
                        folderPath = m_logicVM.Agent.Browser.Status.FileListData.ParentNode.ViewItem.Address;
                    }
                }

                CDtLibraryData libraryData = null;

                if (!isWorkingFolderRename)
                {
                    //最上位フォルダからここまできて作業中フォルダのRenameでない場合
                    //ドロップの直前なのでOutputBarが作業中フォルダかどうかを判定する
                    //登録リンクフォルダ情報を取得
                    libraryData = getLibraryData(folderPath);

                    if (libraryData == null)
                    {
                        // 取得できない場合はエラー
                        // ドラッグアンドドロップできない旨のメッセージを表示する
                        String returnCode = CDtOutputBarException.GetErrorCode("003");
                        throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_ADR_0005", returnCode), returnCode);

                    }
                    else
                    {
                        // ドロップ対象が登録リンクフォルダだった場合はエラー
                        if (CDtCommonDataUtility.IsThererfore(libraryData))
                        {
                            // ドラッグアンドドロップできない旨のメッセージを表示する
                            String returnCode = CDtOutputBarException.GetErrorCode("006");
                            throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0184", returnCode), returnCode);
                        }
                    }
                }

                try
                {
                    runPasteWorker(i_targetItems, libraryData, folderPath, isWorkingFolderRename);
                }
                // ビジネス共通からOutputBarの例外が飛んできた場合
                catch (CDtOutputBarException cobe)
                {
                    // 返却値が登録されていない場合
                    if (String.IsNullOrEmpty(cobe.ErrorCode))
                    {
                        // エラーコードのをセットする
                        cobe.ErrorCode = CDtOutputBarException.GetErrorCode(cobe);
                        // メッセージをセットする
                        cobe.ErrorMessageData = CDtOutputBarException.GetErrorMessage("MG_FLV_0019", cobe.ErrorCode);
                    }

                    // 上位に投げる
                    throw;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ワーカーを作って処理を実行する
        /// </summary>
        private void runPasteWorker(IList<IDtViewItemInfo> i_targetItems,
                                    CDtLibraryData i_libraryData,
                                    String i_folderPath,
                                    Boolean i_isWorkingFolderRename)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                if ((i_targetItems != null) && (i_targetItems.Count > 0))
                {
                    String plugInName = i_targetItems[0].PlugInName;

                    IDtViewItemInfo localTargetDiretoryItem = null;
                    if (i_targetItems[0].IsSearchResult)
                    {
                        localTargetDiretoryItem = m_logicVM.Agent.Browser.GetRelatedViewModel(DtBrowserType.Search).Status.FileListData.ParentNode.LogicalRootNode.ViewItem;
                    }
                    else
                    {
                        localTargetDiretoryItem = m_logicVM.Agent.Browser.Status.FileListData.ParentNode.LogicalRootNode.ViewItem;
                    }

                    CDtTreeItemViewModel targetDirectoryItem = null;

                    if (i_isWorkingFolderRename)
                    {
                        targetDirectoryItem = m_logicVM.Agent.Browser.Status.FileListData.ParentNode;
                    }
                    else
                    {
                        // ドロップ先ディレクトリのパスに該当するTree情報を返却します。
                        targetDirectoryItem = getTargetDirectoryItemViewModel(i_libraryData.ConvertedPath, i_libraryData.LibraryRootPath);
                    }
                    // 実行する處理のタイプ
                    DtActionType actionType = DtActionType.None;
                    if (base.IconInfo.ActionType.Equals(DtActionType.Move))
                    {
                        actionType = DtActionType.Move;
                    }
                    else if (base.IconInfo.ActionType.Equals(DtActionType.Copy))
                    {
                        actionType = DtActionType.Copy;
                    }
                    else if (base.IconInfo.ActionType.Equals(DtActionType.Rename))
                    {
                        actionType = DtActionType.Rename;
                    }
                    else
                    {
                        // Move/Copy時、選択メッセージを表示させる
                        actionType = CDtOutputBarCommon.ShowActionTypeSelectMessageBox(m_logicVM.Agent.OwnerWindow, i_folderPath);
                        if (actionType.Equals(DtActionType.None))
                        {
                            return;
                        }
                    }

                    CDtClipboardData clipboardData = null;
                    if (actionType.Equals(DtActionType.Copy))
                    {
                        // ディレクトリのコピー
                        clipboardData = createClipboardData(i_targetItems, plugInName, DragDropEffects.Copy);

                    }
                    else
                    {
                        // ディレクトリの移動
                        clipboardData = createClipboardData(i_targetItems, plugInName, DragDropEffects.Move);
                    }


                    // ドロップ先ディレクトリとドラック中のデータから、実行するビジネスを取得
                    m_worker = getBrowserBackgroundWorker(localTargetDiretoryItem, plugInName, clipboardData, targetDirectoryItem, actionType);

                    IDtActionCommandInvokable actionCommand = m_worker as IDtActionCommandInvokable;
#if (iWDE)
                    Boolean isCurrentDirectory = false;
#else
                    Boolean isCurrentDirectory = false;
                    if(m_logicVM.Agent.Browser.Status.SelectedNavigationNode != null &&
                        targetDirectoryItem.ViewItem.EqualsLocation(m_logicVM.Agent.Browser.Status.SelectedNavigationNode.ViewItem.Address, StringComparison.OrdinalIgnoreCase))
                    {
                        isCurrentDirectory = true;
                    }
#endif

                    m_worker.RunWorkerArgument = new Object[] {
                        clipboardData, m_logicVM.Agent.OwnerWindow, targetDirectoryItem, isCurrentDirectory,
                        base.IconInfo.IsNameChange, base.IconInfo.IsUseBaseFileName, base.IconInfo.IsUseUserInput, base.IconInfo.GetFileNameFormat(), //Rename用
                        i_folderPath, base.IconInfo.Id, DtActionType.Rename.Equals(actionType)};

                    try
                    {
                        actionCommand.Execute();
       
                    }
                    //処理のタイプと、WorkerClassReturnValueが一致しない場合
                    catch (InvalidOperationException ioe)
                    {
                        CDtDefines.Logger.LogErrorException(ioe);
                        String moduleId = CDtOutputBarException.GetModuleId(GetType().Namespace);
                        String returnCode = CDtOutputBarException.GetReturnCode("101");
                        throw new CDtOutputBarException(ioe.Message, ioe, moduleId, returnCode);
                    }
                }
                else
                {
                    base.IsSelectedCancel = true;

                    // 履歴登録処理は、一番下でまとめて行わないと登録リンク情報が更新されてしまい、Ｄ＆Ｄできなくなります。
                    CDtCommandParameter<List<String>> historyParameter = new CDtCommandParameter<List<String>>(
                        DtCommandId.ActionFolder_HistoryRegister,
                        new List<String>() { i_libraryData.ConvertedPath, i_libraryData.LibraryRootPath });
                    m_logicVM.Execute(historyParameter);
                }
            }
            finally
            {
                m_worker = null;
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        private static CDtLibraryData getLibraryData(String i_folderPath)
        {
            CDtLibraryData libraryData = null;

            try
            {
                libraryData = CDtLibraryManager.GetInstance().GetLibrary(i_folderPath);
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                libraryData = null;
            }
            return libraryData;
        }

        /// <summary>
        /// クリップボードに格納するObejectを作成します。
        /// </summary>
        /// <param name="i_targetItems">クリップボードに格納するデータ</param>
        /// <param name="i_plugInName">プラグイン名称</param>
        /// <param name="i_effect">ドラック＆ドロップの実行メソッド</param>
        /// <returns>クリップボードに格納するObject（CDtClipboardDataインスタンス）</returns>
        private CDtClipboardData createClipboardData(IList<IDtViewItemInfo> i_targetItems, String i_plugInName, DragDropEffects i_effect)
        {
            return m_logicVM.OutputBarManager.IconHelper.CreateClipboardData(i_targetItems, i_plugInName, i_effect);
        }


        /// <summary>
        /// ドロップ先のディレクトリに該当するCDtTreeItemViewModel情報を返却します。
        /// </summary>
        /// <param name="i_folderPath">ドロップ先ディレクトリのパス</param>
        /// <param name="i_rootPath">ドロップ先ルートディレクトリのパス</param>
        /// <returns>ドロップ先のディレクトリに該当するCDtTreeItemViewModel情報</returns>
        private CDtTreeItemViewModel getTargetDirectoryItemViewModel(String i_folderPath, String i_rootPath)
        {
            if (i_folderPath == null)
            {
                return null;
            }

            // 自分自身に対してのD＆Dの場合、
            if ((m_logicVM.Agent.Browser.Status.SelectedNavigationNode != null) &&
                (i_folderPath.Equals(m_logicVM.Agent.Browser.Status.SelectedNavigationNode.ViewItem.Address, StringComparison.OrdinalIgnoreCase)))
            {
                return m_logicVM.Agent.Browser.Status.SelectedNavigationNode;
            }

            // 注意：NavigationNodeを変更するとイベントが発行される仕様のため、各クラスでイベントを補足して処理する。

            CDtViewItemInfoAdapter adapter = CDtViewItemInfoAdapter.CreateInstance(i_folderPath);
            CDtTreeItemViewModel targetDirectoryItem = new CDtTreeItemViewModel(null, adapter, false, 5000, DtBrowserType.MainBrowser);
            CDtNavigationObservableCollection Navicollection = m_logicVM.Agent.NavigationHelper.GetNavigationNodes(DtTabId.CabinetTab);

            if (Navicollection == null)
            {
                return null;
            }

            foreach (CDtTreeItemViewModel model in Navicollection)
            {
                if (model.RootNode != null)
                {
                    IDtViewItemInfo viewItem = model.RootNode.ViewItem;

                    if (viewItem != null && viewItem.EqualsLocation(i_rootPath, StringComparison.OrdinalIgnoreCase))
                    {
                        targetDirectoryItem.RootNode = model.RootNode;
                        targetDirectoryItem.LogicalRootNode = model.LogicalRootNode;
                        return targetDirectoryItem;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// ドロップ先のディレクトリとドラック中のデータから、実行する処理を判定し、ビジネス処理駆動クラスを返却します。
        /// </summary>
        /// <param name="i_viewItemInfo">ドロップ先のディレクトリ</param>
        /// <param name="i_plugInName">プラグイン名称</param>
        /// <param name="i_clipboardData">クリップボードに格納されているデータ</param>
        /// <param name="i_targetDirectoryItem">実際にドロップを行うディレクトリ</param>
        /// <param name="i_actionType">実行する処理のタイプ</param>
        /// <returns>ビジネス処理駆動クラス</returns>
        private IDtBrowserBackgroundWorker getBrowserBackgroundWorker(IDtViewItemInfo i_viewItemInfo, String i_plugInName, CDtClipboardData i_clipboardData, CDtTreeItemViewModel i_targetDirectoryItem, DtActionType i_actionType)
        {
            IDtBrowserBackgroundWorker returnValue = null;
            // OutputBar作業中フォルダへのD&Dの場合
            if (i_viewItemInfo is CDtWorkingFolder)
            {
                returnValue = m_logicVM.OutputBarManager.IconHelper.GetCommand(i_plugInName, Convert.ToInt32(DtBusinessWorkerType.ActionFolder_PasteWorkingFolder)) as IDtBrowserBackgroundWorker;
            }
            // D&D通常時の場合
            else
            {
                if (!DtActionType.Rename.Equals(i_actionType) &&
                    checkSubItem(i_targetDirectoryItem, i_clipboardData))
                {
                    String returnCode = CDtOutputBarException.GetErrorCode("005");
                    throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_FLV_0268", returnCode), returnCode);
                }

                // クリップボードに格納されたデータの取得元とドロップ先が同一ストレージかチェック
                if (CDtCopyMoveCheckCommon.EqualCabinetId(i_targetDirectoryItem, i_clipboardData))
                {

                    // 同一ストレージの場合

                    // 処理判定（Move）
                    if (i_actionType.Equals(DtActionType.Move))
                    {
                        returnValue = m_logicVM.OutputBarManager.IconHelper.GetCommand(i_plugInName, Convert.ToInt32(DtBusinessWorkerType.ActionFolder_PasteMove)) as IDtBrowserBackgroundWorker;
                    }
                    // 処理判定（Copy）
                    else if (i_actionType.Equals(DtActionType.Copy))
                    {
                        returnValue = m_logicVM.OutputBarManager.IconHelper.GetCommand(i_plugInName, Convert.ToInt32(DtBusinessWorkerType.ActionFolder_PasteCopy)) as IDtBrowserBackgroundWorker;
                    }
                    // 処理判定（Rename）
                    else if (i_actionType.Equals(DtActionType.Rename))
                    {
                        returnValue = m_logicVM.OutputBarManager.IconHelper.GetCommand(i_plugInName, Convert.ToInt32(DtBusinessWorkerType.ActionFolder_PasteRename)) as IDtBrowserBackgroundWorker;
                    }

                }
                // 異なるストレージの場合
                else
                {

                    // 処理判定(Rename/Move/Copy)
                    returnValue = m_logicVM.OutputBarManager.IconHelper.GetCommand(i_plugInName, Convert.ToInt32(DtBusinessWorkerType.ActionFolder_PasteRename)) as IDtBrowserBackgroundWorker;

                }
            }
            return returnValue;
        }

        /// <summary>
        /// 対象ディレクトリ判定
        /// </summary>
        /// <param name="i_dropTargetDirectoryItem">実行対象ディレクトリ</param>
        /// <param name="i_clipboardData">クリップボードに格納されているデータ</param>
        /// <returns>SubItem処理判定結果</returns>
        private static Boolean checkSubItem(CDtTreeItemViewModel i_dropTargetDirectoryItem, CDtClipboardData i_clipboardData)
        {
            if (i_dropTargetDirectoryItem == null)
            {
                i_dropTargetDirectoryItem = CDtBrowserUtility.ValidateArgument<CDtTreeItemViewModel>(i_dropTargetDirectoryItem, "i_dropTargetDirectoryItem");
            }
            if (i_clipboardData == null)
            {
                i_clipboardData = CDtBrowserUtility.ValidateArgument<CDtClipboardData>(i_clipboardData, "i_clipboardData");
            }

            Boolean retVal = false;

            // 対象ディレクトリを取得
            String targetPath = i_dropTargetDirectoryItem.ViewItem.Address;
            // 末尾に/を付加
            targetPath = CDtBrowserPathUtility.ConcatSeparator(targetPath);

            // 対象ディレクトリを配列に格納
            // Regex.Split()を取ると、第3引数に0を指定した場合["/dir1/"]という配列が格納され、1を指定した場合は["/dir1"]とだけ格納されたままの配列になる。どちらも欲しい結果ではないので、Split()を使用した。
            String[] targetPathArry = targetPath.Split(new String[] { "/" }, StringSplitOptions.RemoveEmptyEntries);

            // 各クリップボードのパスごとに判定する
            foreach (CDtCopyItemData data in i_clipboardData.CopyItemDataList)
            {

                //コピー元のフルパスを配列に格納
                String[] arry = data.FilePath.Split(new String[] { "/" }, StringSplitOptions.RemoveEmptyEntries);

                if (targetPathArry.Length + 1 == arry.Length)
                {

                    // 1件でも一致したらそのまま処理を終了する
                    Boolean isOK = true;

                    // コピー元のフルパスのファイル名以外が対象ディレクトリと一致するか
                    for (Int32 i = 0; i < targetPathArry.Length; i++)
                    {
                        if (!(targetPathArry[i].Equals(arry[i], StringComparison.OrdinalIgnoreCase)))
                        {
                            isOK = false;

                            break;
                        }
                    }

                    if (isOK == true)
                    {
                        retVal = true;

                        break;
                    }
                }
            }
            return retVal;

        }

        /// <summary>
        /// ドロップ対象に同名アイテムが含まれているか判定する。
        /// </summary>
        /// <param name="i_targetItems">ドロップ対象のアイテム</param>
        /// <returns>同名アイテムが含まれている場合true</returns>
        private Boolean checkSameNames(IList<IDtViewItemInfo> i_targetItems)
        {
            if (i_targetItems != null && i_targetItems.Count > 1)
            {
                // 同名対象のActionが「Rename」のみだった場合
                // 通常の「Rename」では、ドロップ対象が2件以上となることがない為。
                if (checkFixName())
                {
                    // ドロップ対象が検索結果からだった場合
                    if (i_targetItems[0].IsSearchResult)
                    {
                        // 各アイテムのParentフォルダのパスを格納する。
                        IList<String> folderPathList = new List<String>();

                        foreach (IDtViewItemInfo viewItem in i_targetItems)
                        {
                            // 親フォルダのパスを取得
                            String folderPath = Path.GetDirectoryName(viewItem.Address);

                            // 取得したパスが一度取得したパスと同一だった場合は、同名対象あり
                            if (folderPathList.Contains(folderPath))
                            {
                                return true;
                            }
                            folderPathList.Add(folderPath);
                        }
                        return false;
                    }
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// 固定名称の入力が行われているか否かを判定する。
        /// </summary>
        private Boolean checkFixName()
        {
            foreach (Int32 itemId in base.IconInfo.GetCurrentItemList())
            {
                // 「日付」「日付＋時間」が入力されていた場合は、固定名称が入っていないと判定する。
                if (itemId == 0 || itemId == 1)
                {
                    return false;
                }
            }

            return true;
        }


        #endregion

        #region Public Properties

        /// <summary>
        /// ツールチップ用
        /// </summary>
        public override Object ToolTipContents
        {
            get
            {
                // ツールチップに表示する内容
                Object[] contents = {
                    base.IconInfo.DisplayName,
                    new LineBreak(),
                    null,
                    new LineBreak(),
                    null
                };

                // ライブラリのみ登録の場合
                if (!String.IsNullOrEmpty(base.IconInfo.FolderPath))
                {
                    contents[2] = m_moveCopyFuncDescription;
                    contents[4] = CDtBrowserLocalizeData.Instance.GetProperty("GL_OTB_0039_0002", base.IconInfo.FolderPath);
                }
                // ファイル名称変更設定の場合
                else
                {
                    contents[2] = m_renameFuncDescription;
                    contents[4] = CDtBrowserLocalizeData.Instance.GetProperty("GL_OTB_0039_0004", base.IconInfo.GetCustomizeFileName());
                }

                return CreateToolTipContents(contents);
            }
        }

        /// <summary>
        /// 説明テキストを取得する。
        /// </summary>
        public override String Description
        {
            get
            {
                String detailMessage = null;
                String toolTipMessage = null;

                // ライブラリのみ登録の場合
                if (!String.IsNullOrEmpty(base.IconInfo.FolderPath))
                {
                    toolTipMessage = m_moveCopyFuncDescription;
                    detailMessage = CDtBrowserLocalizeData.Instance.GetProperty("GL_OTB_0039_0002", base.IconInfo.FolderPath);
                }
                // ファイル名称変更設定の場合
                else
                {
                    toolTipMessage = m_renameFuncDescription;
                    detailMessage = CDtBrowserLocalizeData.Instance.GetProperty("GL_OTB_0039_0004", base.IconInfo.GetCustomizeFileName());
                }

                return new StringBuilder()
                    .Append(toolTipMessage).Append(Environment.NewLine)
                    .Append(detailMessage).ToString();
            }
        }

        /// <summary>
        /// ドロップ可能がを取得する。
        /// </summary>
        public override DragDropEffects DropEffects
        {
            get
            {
                // Moveの場合は移動、それ以外はコピー実行のドロップ効果とする。
                CDtActionFolderIconInfo info = this.IconInfo;
                if ((info != null) && (info.ActionType == DtActionType.Move))
                {
                    return DragDropEffects.Move;
                }
                return DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// ツールバーまたはクイックアクセスツールバーで使用されるイメージを取得する。非アクティブ時
        /// </summary>
        protected override ImageSource GetImageSource()
        {
            CDtActionFolderIconInfo iconInfo = base.IconInfo;

            try
            {
                if (iconInfo.IsDefaultImage)
                {
                    // Renameのときは、別の標準画像を使用する
                    if (DtActionType.Rename.Equals(iconInfo.ActionType))
                    {
                        base.CachedImageSource = CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + iconInfo.DefaultAnotherImageFile);
                        ((CDtRibbonDynamicControlViewModelBase)this).ToolTipImageSource = CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + iconInfo.DefaultToolTipAnotherImageFile);
                    }
                    else
                    {
                        base.CachedImageSource = CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + iconInfo.DefaultImageFile);
                        ((CDtRibbonDynamicControlViewModelBase)this).ToolTipImageSource = CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + iconInfo.DefaultToolTipImageFile);
                    }
                    return base.CachedImageSource;
                }
                else
                {
                    //ファイルが存在するかどうか
                    if (File.Exists(iconInfo.UserImagePath))
                    {
                        try
                        {
                            base.CachedImageSource = CDtOutputBarCommon.CreateBitmapImage(iconInfo.UserImagePath, DtIconSize.Large);
                            ((CDtRibbonDynamicControlViewModelBase)this).ToolTipImageSource = CDtOutputBarCommon.CreateBitmapImage(iconInfo.UserImagePath, DtIconSize.Medium);
                            return base.CachedImageSource;
                        }
                        catch (CDtOutputBarException)
                        {
                            // ユーザー画像取得に失敗した場合、標準画像を表示する。
                        }
                    }

                    //設定するアイコンがなかった場合、デフォルトのアイコンを表示する。
                    iconInfo.IsDefaultImage = true;
                    if (DtActionType.Rename.Equals(iconInfo.ActionType))
                    {
                        base.CachedImageSource = CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + iconInfo.DefaultAnotherImageFile);
                        ((CDtRibbonDynamicControlViewModelBase)this).ToolTipImageSource = CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + iconInfo.DefaultToolTipAnotherImageFile);
                    }
                    else
                    {
                        base.CachedImageSource = CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + iconInfo.DefaultImageFile);
                        ((CDtRibbonDynamicControlViewModelBase)this).ToolTipImageSource = CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + iconInfo.DefaultToolTipImageFile);
                    }

                    return base.CachedImageSource;

                }
            }
            catch (CDtOutputBarException)
            {
                base.CachedImageSource = null;
                ((CDtRibbonDynamicControlViewModelBase)this).ToolTipImageSource = null;
                return base.CachedImageSource;
            }
        }
        /// <summary>
        /// ツールバーまたはクイックアクセスツールバーで使用されるイメージを取得する。
        /// </summary>
        protected override ImageSource GetSmallImageSource()
        {
            CDtActionFolderIconInfo iconInfo = base.IconInfo;

            try
            {
                if (iconInfo.IsDefaultImage)
                {
                    // Renameのときは、別の標準画像を使用する
                    if (DtActionType.Rename.Equals(iconInfo.ActionType))
                    {
                        base.CachedSmallImageSource = CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + iconInfo.DefaultSmallAnotherImageFile);
                    }
                    else
                    {
                        base.CachedSmallImageSource = CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + iconInfo.DefaultSmallImageFile);
                    }
                    return base.CachedSmallImageSource;
                }
                else
                {
                    //ファイルが存在するかどうか
                    if (File.Exists(iconInfo.UserImagePath))
                    {
                        try
                        {
                            base.CachedSmallImageSource = CDtOutputBarCommon.CreateBitmapImage(iconInfo.UserImagePath, DtIconSize.Small);
                            return base.CachedSmallImageSource;
                        }
                        catch (CDtOutputBarException)
                        {
                            // ユーザー画像取得に失敗した場合、標準画像を表示する。
                        }
                    }

                    //設定するアイコンがなかった場合、デフォルトのアイコンを表示する。
                    iconInfo.IsDefaultImage = true;
                    if (DtActionType.Rename.Equals(iconInfo.ActionType))
                    {
                        base.CachedSmallImageSource = CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + iconInfo.DefaultSmallAnotherImageFile);
                    }
                    else
                    {
                        base.CachedSmallImageSource = CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + iconInfo.DefaultSmallImageFile);
                    }

                    return base.CachedSmallImageSource;
                }
            }
            catch (CDtOutputBarException)
            {
                base.CachedSmallImageSource = null;
                return base.CachedSmallImageSource;
            }
        }
        #endregion

    }
}
