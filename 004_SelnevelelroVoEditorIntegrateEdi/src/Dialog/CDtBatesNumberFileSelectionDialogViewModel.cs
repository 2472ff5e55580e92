/*
 * Backs a WPF dialog where the user builds an ordered list of input files for Bates numbering.
 * Local files are added through OpenFileDialog; library files are first exported to local paths.
 * The user can then delete, reorder and confirm the entries. Every add path goes through
 * addInputFileData, which rejects paths already listed and files that CDtBatesNumberUtility
 * refuses, treats a file matching the open document as the current-document entry, and reports all
 * rejections in one warning. The IsIncludeCurrentDocument checkbox and the list are kept in step
 * by myPropertyChanged, attached in Initialize and detached in Terminate, while
 * m_isDuringCurrentItemEditing stops code-driven checkbox changes from editing the list a second
 * time.
 */
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.CommonProcessor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.iW.Common.Library.Log;
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Dialog
{
  /// <summary>
  /// ビューモデル簡易編集からのベイツ付与連結ダイアログ
  /// </summary>
  internal class CDtBatesNumberFileSelectionDialogViewModel : CDtViewModelBase
  {
    /// <summary>ログクラス名</summary>
    private const string LOG_CLASS_NAME = "CDtBatesNumberFileSelectionDialogViewModel.";

    /// <summary>ファイル選択ダイアログのタイトル用文言</summary>
    private readonly string OPEN_FILE_DIALOG_TITLE = string.Empty;

    /// <summary>ファイルサイズの単位</summary>
    private readonly string FILE_SIZE_UNIT = string.Empty;

    /// <summary>出力オプションダイアログ表示デリゲート</summary>
    private System.Action<CDtBatesNumberSubprocessingArgs> m_setOutputOption;

    /// <summary>ステータス表示ビューモデル</summary>
    private CDtCommonStatusViewModel m_commonStatusViewModel;

    /// <summary>現在編集中の項目があるか</summary>
    private bool m_isDuringCurrentItemEditing = false;

    /// <summary>簡易編集か</summary>
    private bool _isLiteEdition;

    /// <summary>表示中のドキュメントを含めるチェックボックスチェック</summary>
    private bool _isIncludeCurrentDocument;

    /// <summary>表示中のドキュメントファイルを含めるチェックの活性</summary>
    private bool _isIncludeCurrentDocumentEnabled = true;

    /// <summary>ファイルリスト</summary>
    private ObservableCollection<CDtInputFileData> _inputFileDataList;

    /// <summary>移動対象選択情報</summary>
    private object _moveTargetItem;

    /// <summary>スクロール位置を一番上に戻す要求イベント</summary>
    private int _scrollToTopIndex;

    /// <summary>ダイアログ結果</summary>
    private bool _dialogResult;

    /// <summary>Windowsファイルの追加コマンド</summary>
    public ICommand _addWindowsFileCommand;

    /// <summary>ライブラリファイルの追加コマンド</summary>
    public ICommand _addLibraryFileCommand;

    /// <summary>ファイルの削除コマンド</summary>
    public ICommand _deleteItemCommand;

    /// <summary>上へ移動コマンド</summary>
    public ICommand _upCommand;

    /// <summary>下へ移動コマンド</summary>
    public ICommand _downCommand;

    /// <summary>出力オプション設定コマンド</summary>
    public ICommand _setOutputOptionCommand;

    /// <summary>OKコマンド</summary>
    public ICommand _okCommand;

    /// <summary>キャンセルコマンド</summary>
    private ICommand _cancelCommand;

    /// <summary>
    /// 簡易編集かどうか
    /// </summary>
    public bool IsLiteEdition
    {
      get
      {
        return _isLiteEdition;
      }
      // Private, so the flag is fixed by the constructor; a notification is raised only when the
      // value actually changes.
      private set
      {
        if (_isLiteEdition != value)
        {
          _isLiteEdition = value;

          NotifyPropertyChanged("IsLiteEdition");
        }
      }
    }

    /// <summary>
    /// 表示中のドキュメントを含めるチェックボックスチェック
    /// </summary>
    public bool IsIncludeCurrentDocument
    {
      get
      {
        return _isIncludeCurrentDocument;
      }
      // Raises the notification only on a real change. Once Initialize has run, that notification
      // reaches myPropertyChanged, which adds or removes the current-document entry unless
      // m_isDuringCurrentItemEditing is set.
      set
      {
        if (_isIncludeCurrentDocument != value)
        {
          _isIncludeCurrentDocument = value;

          NotifyPropertyChanged("IsIncludeCurrentDocument");
        }
      }
    }

    /// <summary>
    /// 表示中のドキュメントファイルを含めるチェックの活性
    /// </summary>
    public bool IsIncludeCurrentDocumentEnabled
    {
      get
      {
        return _isIncludeCurrentDocumentEnabled;
      }
      // Set by the constructor from the state of the open document. addInputFileData reads it to
      // decide whether a file matching the open document may be added or must be rejected.
      set
      {
        if (_isIncludeCurrentDocumentEnabled != value)
        {
          _isIncludeCurrentDocumentEnabled = value;

          NotifyPropertyChanged("IsIncludeCurrentDocumentEnabled");
        }
      }
    }

    /// <summary>
    /// ファイルリスト
    /// </summary>
    public ObservableCollection<CDtInputFileData> InputFileDataList
    {
      // The collection is created once in the constructor and never replaced, so bindings to it
      // stay valid; only its contents change.
      get { return _inputFileDataList; }
    }

    /// <summary>
    /// 移動対象選択情報
    /// </summary>
    public object MoveTargetItem
    {
      get { return _moveTargetItem; }
      // Unlike most setters here, this one notifies even when the value is unchanged, so assigning
      // the same item again after a move still reaches listeners. upExecute and downExecute set it
      // to the first selected item after reordering.
      set 
      { 
        _moveTargetItem = value;

        NotifyPropertyChanged("MoveTargetItem");
      }
    }

    /// <summary>
    /// スクロール位置を一番上に戻す要求イベント
    /// </summary>
    public int ScrollToTopIndex
    {
      get { return _scrollToTopIndex; }
      // Notifies on every assignment, even with an equal value, so asking twice for the same index
      // still raises the event. addInputFileData sets it to the index of the first item it added,
      // for example 3 when three items existed before.
      set
      {
        _scrollToTopIndex = value;

        NotifyPropertyChanged("ScrollToTopIndex");
      }
    }

    /// <summary>
    /// ダイアログ結果
    /// </summary>
    public bool DialogResult
    {
      get { return _dialogResult; }
      // okExecute sets it to true and cancelExecute to false; because equal values are skipped, a
      // second OK while already true raises no notification.
      set
      {
        if (_dialogResult != value)
        {
          _dialogResult = value;

          NotifyPropertyChanged("DialogResult");
        }
      }
    }

    /// <summary>
    /// Windowsファイルの追加コマンド
    /// </summary>
    public ICommand AddWindowsFileCommand
    {
      // Commands are created on first access and then cached. AddWindowsFile, AddLibraryFile and
      // SetOutputOption get no can-execute predicate, while Delete, Up, Down, OK and Cancel also
      // receive one plus the status view model.
      get
      {
        if (_addWindowsFileCommand == null)
        {
          _addWindowsFileCommand = new CDtIntegrateRelayCommand(addWindowsFileExecute);
        }

        return _addWindowsFileCommand;
      }
    }

    /// <summary>
    /// ライブラリファイルの追加コマンド
    /// </summary>
    public ICommand AddLibraryFileCommand
    {
      get
      {
        if (_addLibraryFileCommand == null)
        {
          _addLibraryFileCommand = new CDtIntegrateRelayCommand(addLibraryFileExecute);
        }

        return _addLibraryFileCommand;
      }
    }

    /// <summary>
    /// ファイルの削除コマンド
    /// </summary>
    public ICommand DeleteItemCommand
    {
      get
      {
        if (_deleteItemCommand == null)
        {
          // canDeleteItemExecute enables this command only while at least one item is selected.
          _deleteItemCommand = new CDtIntegrateRelayCommand(deleteItemExecute, canDeleteItemExecute, m_commonStatusViewModel);
        }

        return _deleteItemCommand;
      }
    }

    /// <summary>
    /// 上へ移動コマンド
    /// </summary>
    public ICommand UpCommand
    {
      get
      {
        if (_upCommand == null)
        {
          // canUpExecute enables Up only for a contiguous selection that does not already start at
          // index 0.
          _upCommand = new CDtIntegrateRelayCommand(upExecute, canUpExecute, m_commonStatusViewModel);
        }

        return _upCommand;
      }
    }

    /// <summary>
    /// 下へ移動コマンド
    /// </summary>
    public ICommand DownCommand
    {
      get
      {
        if (_downCommand == null)
        {
          // canDownExecute enables Down only for a contiguous selection that does not already end
          // at the last index.
          _downCommand = new CDtIntegrateRelayCommand(downExecute, canDownExecute, m_commonStatusViewModel);
        }

        return _downCommand;
      }
    }

    /// <summary>
    /// 出力オプション設定コマンド
    /// </summary>
    public ICommand SetOutputOptionCommand
    {
      get
      {
        if (_setOutputOptionCommand == null)
        {
          _setOutputOptionCommand = new CDtIntegrateRelayCommand(setOutputOptionExecute);
        }

        return _setOutputOptionCommand;
      }
    }

    /// <summary>
    /// OKコマンド
    /// </summary>
    public ICommand OKCommand
    {
      get
      {
        if (_okCommand == null)
        {
          // canOkExecute enables OK only while the list holds at least one item.
          _okCommand = new CDtIntegrateRelayCommand(okExecute, canOkExecute, m_commonStatusViewModel);
        }

        return _okCommand;
      }
    }

    /// <summary>
    /// キャンセルコマンド
    /// </summary>
    public ICommand CancelCommand
    {
      get
      {
        if (_cancelCommand == null)
        {
          // Cancel's predicate always returns true, so Cancel is never disabled.
          _cancelCommand = new CDtIntegrateRelayCommand(cancelExecute, canCancelExecute, m_commonStatusViewModel);
        }

        return _cancelCommand;
      }
    }

    #region private constructor

    /// <summary>
    /// デフォルトコンストラクタ
    /// </summary>
    private CDtBatesNumberFileSelectionDialogViewModel()
    {
    }

    #endregion

    #region コンストラクタ

    /// <summary>
    /// 簡易編集のベイツ付与連結用フィル選択ダイアログビューモデルの初期化
    /// </summary>
    /// <param name="i_isLiteEditon">簡易編集モードか</param>
    /// <param name="i_setOutputOption">出力オプションダイアログ表示デリゲート</param>
    /// <param name="i_commonStatusViewModel">ステータスバー表示用ビューモデル</param>
    internal CDtBatesNumberFileSelectionDialogViewModel(bool i_isLiteEditon, 
                                                        System.Action<CDtBatesNumberSubprocessingArgs> i_setOutputOption,
                                                        CDtCommonStatusViewModel i_commonStatusViewModel) :this()
    {
      // 文言取得
      OPEN_FILE_DIALOG_TITLE = Application.Current.FindResource("GL_ITE_1015_0005") as string;
      // Both texts come from application resources; the as-cast leaves a field null if the
      // resource is not a string. The fields are readonly, so this constructor is the only place
      // they can be set.
      FILE_SIZE_UNIT = Application.Current.FindResource("GL_ITE_1035_0008") as string;

      IsLiteEdition = i_isLiteEditon;
      m_setOutputOption = i_setOutputOption;
      m_commonStatusViewModel = i_commonStatusViewModel;

      // リストの初期化
      _inputFileDataList = new ObservableCollection<CDtInputFileData>();

      // 現在編集中のPDFファイルが、以下の条件いずれかに該当する場合は、「表示中のドキュメントを含める」チェックボックスを
      // 無効にする。
      // ●保護モードのPDF（開く時にパスワードが必要なPDF）
      // ●保護モードのPDF（編集するときにパスワードが必要なPDF）
      // ●認証保護モードのPDF（電子署名付きPDF又は適合ファイルPDF）
      // ●閲覧中のPDF
      // ●iwbファイル
      // ●未保存のブランクドキュメント
      // ●読み取り専用ドキュメント
      var documentModel = m_commonStatusViewModel.DocumentViewModel;
      // The .iwb test is grouped with ViewMode: ViewMode alone is enough. Otherwise the test needs
      // both a non-null T4FileProcessor and a SaveFilePath with that extension. The
      // T4FileProcessor check is false when DMSAccessData is null, because ?. then yields null. A
      // PageCount of zero also disables the checkbox.
      if (  documentModel.PageCount == 0 || 
            documentModel.IsPdfCertifiedDocument || 
            documentModel.ProtectionMode || 
            (   documentModel.ViewMode || 
                (   documentModel.DMSAccessData?.T4FileProcessor!=null && 
                    CDtExtensions.IsMatchExtension( documentModel.SaveFilePath, ".iwb"))) ||
            m_commonStatusViewModel.ReadOnly == true
            )
      {
        // The backing field starts as true and the setter skips equal values, so only this branch
        // raises a notification.
        IsIncludeCurrentDocumentEnabled = false;
      }else{
        IsIncludeCurrentDocumentEnabled = true;
      }
      return;
    }

    #endregion

    #region public メソッド

    /// <summary>
    /// ToString
    /// </summary>
    /// <returns>文字列</returns>
    public override string ToString()
    {
      // Lists the view-model state as name and value pairs for logging.
      return CIwToStringFormatter.Format(
                 CultureInfo.CurrentCulture
         , "Base", base.ToString()
         , "IsLiteEdition", IsLiteEdition
         , "InputFileDataList", InputFileDataList
         , "IsIncludeCurrentDocument", IsIncludeCurrentDocument
         , "IsIncludeCurrentDocumentEnabled", IsIncludeCurrentDocumentEnabled
         , "MoveTargetItem", MoveTargetItem
         , "ScrollToTopIndex", ScrollToTopIndex
         , "DialogResult", DialogResult
         );
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    public void Initialize()
    {
      // Must run before the dialog is used. Until myPropertyChanged is attached, toggling
      // IsIncludeCurrentDocument only flips the flag, and the list neither gains nor loses the
      // current-document entry. Each call attaches the handler once more.
      string method_name = LOG_CLASS_NAME + CIwLogger.GetMethodName();

      try
      {
        CDtDefines.Logger.LogFunctionStart(method_name);

        // プロパティの変更を反映
        this.PropertyChanged += myPropertyChanged;
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(method_name);
      }
    }

    /// <summary>
    /// 終了処理
    /// </summary>
    public void Terminate()
    {
      // Detaches the handler added by Initialize; after this, checkbox changes no longer touch the
      // list.
      string method_name = LOG_CLASS_NAME + CIwLogger.GetMethodName();

      try
      {
        CDtDefines.Logger.LogFunctionStart(method_name);

        this.PropertyChanged -= myPropertyChanged;
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(method_name);
      }
    }

    #endregion

    #region public コマンド

    /// <summary>
    /// Windowsファイルの追加コマンド実行
    /// </summary>
    /// <param name="i_parameter">Argument1(CommandParameter)</param>
    private void addWindowsFileExecute(object i_parameter)
    {
      string method_name = LOG_CLASS_NAME + CIwLogger.GetMethodName();

      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(method_name, "Argument1 = {0}", i_parameter);

        // Windowsファイル選択ダイアログから追加
        OpenFileDialog dialog = new OpenFileDialog();
        dialog.Title = OPEN_FILE_DIALOG_TITLE;
        dialog.Multiselect = true;
        // The command parameter is used as the owner window; any other object gives null.
        Window window = i_parameter as Window;
        // ShowDialog returns a nullable bool, so comparing with true treats both false and null as
        // a cancel.
        if (true == dialog.ShowDialog(window))
        {
          // ファイルリストに追加
          List<string> filePathList = new List<string>(dialog.FileNames);
          // Local files carry no library data and are not marked as downloaded, so
          // addInputFileData never deletes them when it rejects them.
          addInputFileData(filePathList, null, false);
        }

      }
      catch (OutOfMemoryException out_e)
      {
        CDtDefines.Logger.LogErrorException(out_e);
        // OutOfMemoryException is logged and rethrown instead of being shown in a message box like
        // other failures.
        throw;
      }
      catch (Exception e)
      {
        // Any other failure ends here, including exceptions from reading file size or dates in
        // updateInputFileData, and is shown with common error code ITE 304.
        CDtDefines.Logger.LogErrorException(e);

        // メッセージボックス表示
        CDtMessageBox.ShowMessageBox("MG_ITE_0013", CDtErrorAnalysis.GetCommonErrorCode(e, "ITE", 304));
      }
      finally
      {
        // Asks WPF to re-query every CanExecute, so OK and the other commands match the list
        // whether the add succeeded or failed.
        CommandManager.InvalidateRequerySuggested();

        CDtDefines.Logger.LogLocalFunctionEnd(method_name);
      }
    }

    /// <summary>
    /// ライブラリファイルの追加コマンド実行
    /// </summary>
    /// <param name="i_parameter">Argument1(CommandParameter)</param>
    /// <remarks>
    /// 複数選択は不可のため、ファイルが存在する場合でも、ダウンロードは1回しか行いません。
    /// </remarks>
    private void addLibraryFileExecute(object i_parameter)
    {
      // Library files are exported to local paths first. The exported paths, not the library
      // locations, become the FilePath of the new entries.
      string method_name = LOG_CLASS_NAME + CIwLogger.GetMethodName();

      CDtCabinetDialogUtility cabinetDialogSyncUtility = null;
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(method_name, "Argument1 = {0}", i_parameter);

        // ライブラリファイル選択ダイアログから追加
        string editorName = Application.Current.FindResource(CDtCommonDefines.EditorNameGlossaryID) as string;
        using (CDtOpenFileDialog dialog = new CDtOpenFileDialog(editorName))
        {
          dialog.Title = OPEN_FILE_DIALOG_TITLE;
          dialog.Multiselect = true;
          Window window = i_parameter as Window;
          if (DtBrowserDialogResult.OK == dialog.ShowBrowserDialog(window))
          {
            // ライブラリを一時フォルダにダウンロード後ファイルリストに追加
            CDtLibraryFileData libraryFileData = dialog.GetFileData();
            cabinetDialogSyncUtility = new CDtCabinetDialogUtility();
            CDtResultData resultData = cabinetDialogSyncUtility.RunExportSyncForOriginalFileName(window, dialog);
            // An Error result only shows its message. Success and Failure both add whatever paths
            // DetailData holds, but only Success marks them as downloaded, which lets
            // addInputFileData delete a rejected copy. Any other result adds nothing.
            if (resultData.Result == DtResultType.Error)
            {
              // エラーメッセージを出す
              CDtMessageBox.ShowMessageBox(resultData);
            }
            else if (resultData.Result == DtResultType.Success || resultData.Result == DtResultType.Failure)
            {
              // 成功On
              var filePathList = resultData.DetailData as IList<string>;
              // DetailData that is not a list of strings is ignored without a message.
              if (filePathList != null)
              {
                bool isDownloaded = false;
                if (resultData.Result == DtResultType.Success)
                {
                  isDownloaded = true;
                }
                addInputFileData(filePathList, libraryFileData, isDownloaded);
              }
            }
          }
        }
      }
      catch (OutOfMemoryException out_e)
      {
        CDtDefines.Logger.LogErrorException(out_e);
        throw;
      }
      catch (Exception e)
      {
        CDtDefines.Logger.LogErrorException(e);

        // メッセージボックス表示
        CDtMessageBox.ShowMessageBox("MG_ITE_0013", CDtErrorAnalysis.GetCommonErrorCode(e, "ITE", 304));
      }
      finally
      {
        if (cabinetDialogSyncUtility != null)
        {
          // The export utility is disposed in finally, so it is released after success, error and
          // exception alike.
          cabinetDialogSyncUtility.Dispose();
          cabinetDialogSyncUtility = null;
        }
        
        CommandManager.InvalidateRequerySuggested();

        CDtDefines.Logger.LogLocalFunctionEnd(method_name);
      }
    }

    /// <summary>
    /// 削除コマンド実行
    /// </summary>
    /// <param name="i_parameter">Argument1(CommandParameter)</param>
    private void deleteItemExecute(object i_parameter)
    {
      string method_name = LOG_CLASS_NAME + CIwLogger.GetMethodName();

      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(method_name, "Argument1 = {0}", i_parameter);

        // getSelectionList is a deferred query over InputFileDataList, so it is copied with ToList
        // before removal. Removing items while enumerating the query itself would make the
        // enumeration throw.
        IEnumerable<CDtInputFileData> selectionItems = getSelectionList();

        if (selectionItems.Any())
        {
          IList itemList = selectionItems.ToList();
          try
          {
            // Raising the guard turns the IsIncludeCurrentDocument=false assignment below into a
            // pure flag change. changeIncludeCurrentDocument then skips its own removal, and this
            // loop removes the item itself.
            m_isDuringCurrentItemEditing = true;
            // The copy follows list order because the query walks InputFileDataList from the
            // start; items are removed from the last selected one backward.
            for (int i = itemList.Count - 1; 0 <= i; i--)
            {
              CDtInputFileData item = itemList[i] as CDtInputFileData;

              // 表示中のドキュメントファイルを削除した場合は、「表示中のドキュメントを含める」チェックを外す。
              if (item.IsCurrentDocument == true)
              {
                IsIncludeCurrentDocument = false;
              }

              // The item leaves the list before it is passed to DeleteTempFile.
              InputFileDataList.Remove(item);

              // 一時ファイルを削除する
              CDtBatesNumberUtility.DeleteTempFile(item);
            }
          }
          finally
          {
            // Reset in finally, so a failure during removal does not leave later checkbox changes
            // ignored.
            m_isDuringCurrentItemEditing = false;
          }
        }
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(method_name);
      }
    }

    /// <summary>
    /// 削除コマンドの活性チェック
    /// </summary>
    /// <param name="i_parameter">Argument1(CommandParameter)</param>
    /// <returns>Result1(bool)</returns>
    private bool canDeleteItemExecute(object i_parameter)
    {
      // The query runs again on every CanExecute check, so enabling follows the current IsSelected
      // flags.
      IEnumerable<CDtInputFileData> selectionItems = getSelectionList();
      bool canExec = selectionItems.Any();

      return canExec;
    }

    /// <summary>
    /// 上へ移動コマンド実行
    /// </summary>
    /// <param name="i_parameter">Argument1(CommandParameter)</param>
    private void upExecute(object i_parameter)
    {
      string method_name = LOG_CLASS_NAME + CIwLogger.GetMethodName();

      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(method_name, "Argument1 = {0}", i_parameter);

        IEnumerable<CDtInputFileData> selectionItems = getSelectionList();
        // The indices come back sorted ascending, whatever order the items were selected in.
        List<int> indexList = getIndexOfFileList(selectionItems.ToList());
        // Moving in ascending order shifts a contiguous block up by one. For selected 2 and 3,
        // item 2 goes to 1, then item 3 goes to 2, and the item that was at 1 ends at 3. This
        // relies on canUpExecute having ensured the first index is at least 1.
        for (int i = 0; i < indexList.Count; i++)
        {
          InputFileDataList.Move(indexList[i], indexList[i] - 1);
        }
        // The selection query runs again here, after the moves, so this is the first selected item
        // at its new position.
        MoveTargetItem = selectionItems.FirstOrDefault();
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(method_name);
      }
    }

    /// <summary>
    /// 上へ移動コマンドの活性チェック
    /// </summary>
    /// <param name="i_parameter">Argument1(CommandParameter)</param>
    /// <returns>Result1(bool)</returns>
    private bool canUpExecute(object i_parameter)
    {
      bool canExec = false;

      IEnumerable<CDtInputFileData> selectionItems = getSelectionList();
      if (selectionItems.Any())
      {
        IList itemList = selectionItems.ToList();
        List<int> indexList = getIndexOfFileList(itemList);

        // For example, indices 2,3 allow Up; 1,3 do not because they are not contiguous; 0,1 do
        // not because the block already starts at the top.
        canExec = isSerialIndex(indexList);

        // First is safe because the selection is known to be non-empty.
        if (indexList.First() < 1)
        {
          canExec = false;
        }
      }

      return canExec;
    }

    /// <summary>
    /// 下へ移動コマンド実行
    /// </summary>
    /// <param name="i_parameter">Argument1(CommandParameter)</param>
    private void downExecute(object i_parameter)
    {
      string method_name = LOG_CLASS_NAME + CIwLogger.GetMethodName();

      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(method_name, "Argument1 = {0}", i_parameter);

        IEnumerable<CDtInputFileData> selectionItems = getSelectionList();
        List<int> indexList = getIndexOfFileList(selectionItems.ToList());
        // Moves run from the highest index down, so the block shifts without items overtaking each
        // other. With five items and 2,3 selected, item 3 goes to 4, then item 2 goes to 3.
        for (int i = indexList.Count - 1; 0 <= i; i--)
        {
          InputFileDataList.Move(indexList[i], indexList[i] + 1);
        }
        MoveTargetItem = selectionItems.FirstOrDefault();
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(method_name);
      }
    }

    /// <summary>
    /// 下へ移動コマンドの活性チェック
    /// </summary>
    /// <param name="i_parameter">Argument1(CommandParameter)</param>
    /// <returns>Result1(bool)</returns>
    private bool canDownExecute(object i_parameter)
    {
      bool canExec = false;

      IEnumerable<CDtInputFileData> selectionItems = getSelectionList();
      if (selectionItems.Any())
      {
        IList itemList = selectionItems.ToList();
        List<int> indexList = getIndexOfFileList(itemList);

        canExec = isSerialIndex(indexList);

        // With five items the last index is 4, so a selection of 3,4 cannot move down while 2,3
        // can. The contiguity result is tested first, so Last is read only for a contiguous
        // selection.
        if (canExec && InputFileDataList.Count - 1 <= indexList.Last())
        {
          canExec = false;
        }
      }

      return canExec;
    }

    /// <summary>
    /// 出力オプション設定コマンド
    /// </summary>
    /// <param name="i_parameter">Argument1(CommandParameter)</param>
    private void setOutputOptionExecute(object i_parameter)
    {
      string method_name = LOG_CLASS_NAME + CIwLogger.GetMethodName();

      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(method_name, "Argument1 = {0}", i_parameter);

        // With no delegate supplied, the command does nothing.
        if (m_setOutputOption != null)
        {
          CDtBatesNumberSubprocessingArgs args = new CDtBatesNumberSubprocessingArgs();
          Window window = i_parameter as Window;
          // Owner is set only when the parameter is a Window; otherwise the args keep their
          // default owner.
          if (window != null)
          {
            args.Owner = window;
          }
          // 出力オプション設定ダイアログを表示
          m_setOutputOption(args);
        }
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(method_name);
      }
    }

    /// <summary>
    /// OK実行
    /// </summary>
    /// <param name="i_parameter">Argument1(CommandParameter)</param>
    private void okExecute(object i_parameter)
    {
      // Only sets the result. Unlike cancelExecute, it does not close the window, clear the list
      // or delete temporary files.
      DialogResult = true;
    }

    /// <summary>
    /// OKの活性チェック
    /// </summary>
    /// <param name="i_parameter">Argument1(CommandParameter)</param>
    /// <returns>Result1(bool)</returns>
    private bool canOkExecute(object i_parameter)
    {
      bool canExec = false;

      // The null test matters only for an instance built by the private constructor, which leaves
      // the list unset.
      if (InputFileDataList != null && 0 < InputFileDataList.Count)
      {
        canExec = true;
      }

      return canExec;
    }

    /// <summary>
    /// キャンセル実行
    /// </summary>
    /// <param name="i_paramater">Argument1(CommandParameter)</param>
    private void cancelExecute(object i_paramater)
    {
      // The result is set before the list is emptied and the window closed.
      DialogResult = false;

      // 一時ファイルを削除
      foreach (CDtInputFileData inputFileData in InputFileDataList)
      {
        // Every item is passed to DeleteTempFile, whatever its IsDownloadedFile value.
        CDtBatesNumberUtility.DeleteTempFile(inputFileData);
      }

      // リストのクリア
      InputFileDataList.Clear();

      // ダイアログを閉じる
      Window window = i_paramater as Window;
      // The window closes only if the command parameter is a Window.
      if (window != null)
      {
        window.Close();
      }
    }

    /// <summary>
    /// キャンセルの活性チェック
    /// </summary>
    /// <param name="i_paramater">Argument1(CommandParameter)</param>
    /// <returns>Result1(bool)</returns>
    private bool canCancelExecute(object i_paramater)
    {
      return true;
    }

    #endregion

    #region private メソッド

    /// <summary>
    /// ファイルリストへファイルを登録
    /// </summary>
    /// <param name="i_filePathList">ファイルパスのリスト</param>
    /// <param name="i_libraryFileData">ライブラリファイルの場合ライブラリ情報</param>
    /// <param name="i_isDownloaded">ダウンロードファイルか</param>
    private void addInputFileData(IList<string> i_filePathList, CDtLibraryFileData i_libraryFileData, bool i_isDownloaded)
    {
      // Clears the current selection first, so afterwards only the items added by this call are
      // selected. Each path is added, rejected as a duplicate, or rejected as not addable. One
      // warning after the loop summarizes every rejection.
      string method_name = LOG_CLASS_NAME + CIwLogger.GetMethodName();

      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(method_name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_filePathList, i_libraryFileData, i_isDownloaded);

        // リスト選択を解除
        clearSelection();

        // The flags collect rejection reasons across all paths. One marks a path already listed,
        // or the open document when it is already included. The other marks a file that is
        // refused, or the open document while including it is disabled.
        bool isExistSeriesFile = false;     // 同一ファイルが存在するか
        bool isExistProcessedFile = false;  // 加工済みファイルが存在するか
        // The count before adding is the index the first new item will take; it is used for
        // scrolling at the end.
        int writeFileCountBeforeAdd = InputFileDataList.Count;
        string openLibraryFilePath = string.Empty;  // ドキュメントを開いた時のライブラリファイルのパス
        // Advances once for each path that passes the duplicate check, pairing those paths in
        // order with i_libraryFileData.Locations. When Locations runs out, the library path stays
        // empty.
        int libraryLocationIndex = 0;

        // The open document's library path is known only when DMSAccessData exists; otherwise it
        // stays empty.
        if (m_commonStatusViewModel.DocumentViewModel.DMSAccessData != null)
        {
          // ドキュメントを開いた時のライブラリーファイルパスを取得
          openLibraryFilePath = CDtDMSFileData.GetLibraryFilePath( m_commonStatusViewModel.DocumentViewModel.DMSAccessData.DMSFileData );
        }
        CDtDefines.Logger.LogComment(16384u, "openLibraryFilePath={0}", openLibraryFilePath);

        foreach (string filePath in i_filePathList)
        {
          // INPUTリストの中に同一ファイルパスのものがあるかどうかの判定
          bool isExistsSameFile = checkSameFile(filePath);

          // checkSameFile compares paths with ==, which is ordinal and case-sensitive, while the
          // current-document test below ignores case.
          if (!isExistsSameFile)
          {
            string addLibraryFilePath = string.Empty;
            if (i_libraryFileData != null
            && libraryLocationIndex < i_libraryFileData.Locations.Count)
            {
              // //LIB// のあとに続くパス
              addLibraryFilePath = i_libraryFileData.Locations[libraryLocationIndex];
              libraryLocationIndex++;
            }
            CDtDefines.Logger.LogComment(16384u, "RootLocation={0}, addLibraryFilePath={1}", i_libraryFileData?.RootLocation, addLibraryFilePath);

            // 同一ファイルパスがない場合
            var addFileData = new CDtInputFileData();

            bool isAddfileData = true;
            addFileData.FilePath = filePath;
            addFileData.FileName = Path.GetFileName(filePath);
            addFileData.LibraryFileData = i_libraryFileData;
            addFileData.IsDownloadedFile = i_isDownloaded;
            addFileData.IsCurrentDocument = false;

            // 表示中のドキュメントの判定を行います。
            bool isSameFilePath = filePath.Equals(m_commonStatusViewModel.DocumentViewModel.DocumentFilePath, StringComparison.OrdinalIgnoreCase);
            // ライブラリ内の同一ファイルの判定
            if (!isSameFilePath && i_libraryFileData != null && CDtBrowserPathUtility.EqualsLocation(i_libraryFileData.RootLocation, addLibraryFilePath, openLibraryFilePath, StringComparison.OrdinalIgnoreCase))
            {
              // A library file exported to a different local path still counts as the open
              // document when its root and location equal the document's library path.
              isSameFilePath = true;
              CDtDefines.Logger.LogComment(16384u, "same library location addLibraryFilePath={0}, openLibraryFilePath={1}", addLibraryFilePath, openLibraryFilePath);
            }

            if (isSameFilePath)
            {
              addFileData.IsCurrentDocument = true;

              //表示中のドキュメントが含まれる場合は、「表示中のドキュメントを含める」チェックを付け、リストの選択状態にする。
              if (IsIncludeCurrentDocumentEnabled)
              {
                // The guard stops the IsIncludeCurrentDocument=true assignment from making
                // changeIncludeCurrentDocument append a second current-document entry; this item
                // becomes that entry instead.
                try
                {
                  m_isDuringCurrentItemEditing = true;
                  // A checkbox that is already on means the open document is already listed, so
                  // this file is treated as a duplicate.
                  if (!IsIncludeCurrentDocument)
                  {
                    IsIncludeCurrentDocument = true;

                    // 一時ファイルを削除
                    CDtBatesNumberUtility.DeleteTempFile(addFileData);

                    // ドキュメントファイルの情報を使うように設定する
                    addFileData.FileName = m_commonStatusViewModel.DocumentViewModel.DocumentName;
                    // The entry is rebuilt from the open document. FilePath becomes its
                    // SaveFilePath rather than the selected or exported path, whose copy was just
                    // passed to DeleteTempFile.
                    addFileData.FilePath = m_commonStatusViewModel.DocumentViewModel.SaveFilePath;
                    addFileData.LibraryFileData = m_commonStatusViewModel.DocumentViewModel.DMSAccessData?.DMSFileData?.LibraryFileData;
                    addFileData.IsDownloadedFile = false;
                  }
                  else
                  {
                    // 既にドキュメントがリストに追加されている場合エラーログの表示フラグをON
                    isExistSeriesFile = true;

                    // 追加しない
                    isAddfileData = false;
                  }
                }
                finally
                {
                  m_isDuringCurrentItemEditing = false;
                }
              }
              else
              {
                // 「表示中のドキュメント」を含む場合は、加工済みファイルが存在するため、
                // 警告メッセージを表示する
                isExistProcessedFile = true;

                // 追加しない
                isAddfileData = false;
              }
            }
            else
            {
              // 「表示中のドキュメントと同一ファイルパス」以外の時
              if (!CDtBatesNumberUtility.CheckAddBatesNumberFile(filePath))
              {
                // 加工済みデータなど警告メッセージを表示する
                isExistProcessedFile = true;

                // 追加しない
                isAddfileData = false;
              }
            }

            // Accepted items are selected, filled in, and appended. An exception from
            // updateInputFileData leaves the loop, so later paths are not processed and no summary
            // warning is shown.
            if (isAddfileData)
            {
              addFileData.IsSelected = true;

              updateInputFileData(addFileData);
              InputFileDataList.Add(addFileData);
            }
            else
            {
              // Rejected downloaded copies are passed to DeleteTempFile, except when the file
              // matched the open document; local files are never passed.
              if ((addFileData.IsCurrentDocument == false) && i_isDownloaded == true)
              {
                // ダウンロードしたファイルを削除
                CDtBatesNumberUtility.DeleteTempFile(addFileData);
              }
            }
          }
          else
          {
            // A path already listed is skipped without touching any file.
            isExistSeriesFile = true;
          }
        }

        // 追加失敗とした場合
        string MG_ITE_0303_MESSAGE = CDtMessageBox.FormatWarningCode("ITE", 303);
        // Both reasons give MG_ITE_0215, duplicates alone give MG_ITE_0210, and refused files
        // alone give MG_ITE_0214, all with warning code ITE 303. With no rejection, no message
        // appears.
        if (isExistSeriesFile && isExistProcessedFile)
        {
          // 追加に失敗したリストの警告メッセージを表示する
          CDtMessageBox.ShowMessageBox("MG_ITE_0215", MG_ITE_0303_MESSAGE);
        }
        else if (isExistSeriesFile)
        {
          // 追加に失敗したリストの警告メッセージを表示する
          CDtMessageBox.ShowMessageBox("MG_ITE_0210", MG_ITE_0303_MESSAGE);
        }
        else if (isExistProcessedFile)
        {
          // ベイツ付与済みデータを含むファイルが存在する場合の警告メッセージを表示する
          CDtMessageBox.ShowMessageBox("MG_ITE_0214", MG_ITE_0303_MESSAGE);
        }
        // Scrolls only if something was added, to the first new item: with three items before and
        // two added, the index is 3.
        if (writeFileCountBeforeAdd < InputFileDataList.Count)
        {
          ScrollToTopIndex = writeFileCountBeforeAdd;
        }
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(method_name);
      }
    }

    /// <summary>
    /// 表示中のドキュメントファイルの追加
    /// </summary>
    /// <returns>リストに追加できたか</returns>
    private bool addCurrentDocumentFileData()
    {
      // Appends an entry built from the open document without a duplicate check;
      // changeIncludeCurrentDocument calls it just after the checkbox turned on. It returns true
      // once the entry is added. An exception from updateInputFileData propagates instead of
      // yielding false.
      string method_name = LOG_CLASS_NAME + CIwLogger.GetMethodName();

      bool result = false;

      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(method_name);

        // リスト選択を解除
        clearSelection();

        string filePath = m_commonStatusViewModel.DocumentViewModel.SaveFilePath;

        CDtInputFileData newFileData = new CDtInputFileData();

        // ドキュメントファイルの情報を使うように設定する
        newFileData.FileName = m_commonStatusViewModel.DocumentViewModel.DocumentName;
        newFileData.FilePath = filePath;
        newFileData.LibraryFileData = m_commonStatusViewModel.DocumentViewModel.DMSAccessData?.DMSFileData?.LibraryFileData;
        newFileData.IsCurrentDocument = true;
        newFileData.IsDownloadedFile = false;

        newFileData.IsSelected = true;

        updateInputFileData(newFileData);
        InputFileDataList.Add(newFileData);

        // The new entry is last, so the scroll index is Count - 1.
        ScrollToTopIndex = InputFileDataList.Count - 1;
        result = true;
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(method_name, "Return = {0}", result);
      }

      return result;
    }

    /// <summary>
    /// ファイル情報の更新
    /// </summary>
    /// <param name="io_fileData">更新するファイルデータ</param>
    private void updateInputFileData(CDtInputFileData io_fileData)
    {
      // Fills icon, size and dates from the file on disk; a null or empty path leaves every field
      // as it was.
      string method_name = LOG_CLASS_NAME + CIwLogger.GetMethodName();

      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(method_name, "Argument1 = {0}", io_fileData);
        if (!string.IsNullOrEmpty(io_fileData.FilePath))
        {
          try
          {
            // アイコン
            io_fileData.FileIcon = CDtCommonUIControlsUtility.GetAssociatedIcon(io_fileData.FilePath);
          }
          catch (ArgumentException e)
          {
            // Only an ArgumentException from the icon lookup is logged and ignored, leaving the
            // entry without an icon.
            CDtDefines.Logger.LogErrorException(e);
          }

          // ファイルの時、サイズ
          var fi = new FileInfo(io_fileData.FilePath);
          // FileInfo.Length throws FileNotFoundException for a missing file; that is not caught
          // here and reaches the caller.
          io_fileData.FileSize = formatFileSize(fi.Length);

          // 作成日
          io_fileData.CreateDate = File.GetCreationTime(io_fileData.FilePath).ToString(CultureInfo.CurrentCulture);

          // 更新日
          io_fileData.UpdateDate = File.GetLastWriteTime(io_fileData.FilePath).ToString(CultureInfo.CurrentCulture);

        }
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(method_name, "Result1 = {0}", io_fileData);
      }
    }

    /// <summary>
    /// ファイルリスト内に同じファイルパスが存在するかチェックする
    /// </summary>
    /// <param name="i_checkPath">チェック対象のファイルパス</param>
    /// <retvalue>true：存在する/false：存在しない</retvalue>
    private bool checkSameFile(string i_checkPath)
    {
      string method_name = LOG_CLASS_NAME + CIwLogger.GetMethodName();

      bool isSameFile = false;
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(method_name, "Argument1 = {0}", i_checkPath);

        // The count test only short-circuits; Any on an empty list would also return false.
        if (0 < InputFileDataList.Count)
        {
          // Exact string equality: two spellings of one path that differ in letter case are
          // treated as different files.
          isSameFile = InputFileDataList.Any(e => e.FilePath == i_checkPath);
        }
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(method_name, "Return = {0}", isSameFile);
      }

      return isSameFile;
    }

    /// <summary>
    /// リスト選択状態のFileDataのリスト内のインデックスリストを取得
    /// </summary>
    /// <param name="i_itemList">FileDataのリスト</param>
    /// <returns>リスト内のインデックスリスト</returns>
    private List<int> getIndexOfFileList(IList i_itemList)
    {
      string method_name = LOG_CLASS_NAME + CIwLogger.GetMethodName();

      List<int> results = null;

      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(method_name, "Argument1 = {0}", i_itemList);

        results = new List<int>();
        // Each item costs one IndexOf scan of the list.
        for (int i = 0; i < i_itemList.Count; i++)
        {
          results.Add(InputFileDataList.IndexOf(i_itemList[i] as CDtInputFileData));
        }
        // Sorting lets callers use First and Last as the bounds of the block.
        results.Sort();
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(method_name, "Return = {0}", results);
      }

      return results;
    }

    /// <summary>
    /// 渡されたインデックスリストが連続しているかのチェック
    /// </summary>
    /// <param name="i_indexList">インデックスリスト</param>
    /// <returns>連続している/していない</returns>
    private static bool isSerialIndex(List<int> i_indexList)
    {
      string method_name = LOG_CLASS_NAME + CIwLogger.GetMethodName();

      bool ret = true;
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(method_name, "Argument1 = {0}", i_indexList);

        // An empty or single-element list counts as contiguous. The input must be sorted: for
        // 2,3,5 the check accepts 3 after 2 and fails at 5, and an unsorted 3,2 also fails.
        if (0 < i_indexList.Count)
        {
          int index = i_indexList[0];
          for (int i = 1; i < i_indexList.Count; i++)
          {
            if ((index + 1) == i_indexList[i])
            {
              index = i_indexList[i];
            }
            else
            {
              ret = false;
              break;
            }
          }
        }
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(method_name, "Return = {0}", ret);
      }

      return ret;
    }

    /// <summary>
    /// プロパティ変更後の処理(PropertyChanged)
    /// </summary>
    /// <param name="i_sender">送信元</param>
    /// <param name="i_args">引数</param>
    private void myPropertyChanged(object i_sender, System.ComponentModel.PropertyChangedEventArgs i_args)
    {
      string method_name = LOG_CLASS_NAME + CIwLogger.GetMethodName();

      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(method_name, "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

        string propName = i_args.PropertyName;

        // Only IsIncludeCurrentDocument is handled; every other property change is ignored here.
        switch (propName)
        {
          case "IsIncludeCurrentDocument":
            changeIncludeCurrentDocument(IsIncludeCurrentDocument);
            break;
        }
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(method_name);
      }
    }

    /// <summary>
    /// 「表示中のドキュメントを含める」チェック状態変更処理
    /// </summary>
    /// <param name="i_isInclude">表示中のドキュメントを含めるか</param>
    private void changeIncludeCurrentDocument(bool i_isInclude)
    {
      string method_name = LOG_CLASS_NAME + CIwLogger.GetMethodName();

      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(method_name, "Argument1 = {0}", i_isInclude);

        // 表示中のドキュメントを含める場合
        if (i_isInclude && !m_isDuringCurrentItemEditing)
        {
          try
          {
            m_isDuringCurrentItemEditing = true;
            // The property is already true here, so writing back true raises nothing. If
            // addCurrentDocumentFileData throws, the assignment is skipped and the checkbox stays
            // on.
            IsIncludeCurrentDocument = addCurrentDocumentFileData();
          }
          finally
          {
            m_isDuringCurrentItemEditing = false;
          }
        }
        else if (!m_isDuringCurrentItemEditing)
        {
          // 表示中のドキュメントを除外する場合
          var targetItem = (from item in InputFileDataList
                            where item.IsCurrentDocument == true
                            select item).FirstOrDefault();

          // Only the first current-document entry is removed, and it is not passed to
          // DeleteTempFile.
          if (targetItem != null)
          {
            InputFileDataList.Remove(targetItem);
          }
        }
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(method_name);
      }
    }

    /// <summary>
    /// ファイルサイズ文字列フォーマット
    /// </summary>
    /// <param name="i_fileSize">ファイルサイズ</param>
    /// <returns>フォーマットされたファイルサイズ</returns>
    private string formatFileSize(long i_fileSize)
    {
      string method_name = LOG_CLASS_NAME + CIwLogger.GetMethodName();

      string returnString = string.Empty;
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(method_name, "Argument1 = {0}", i_fileSize);

        // 近似値として1024バイトを1KBとして計算
        returnString = Math.Ceiling((double)(i_fileSize / 1024.0f)).ToString("#,0", CultureInfo.CurrentCulture) + FILE_SIZE_UNIT;
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(method_name, "Return = {0}", returnString);
      }

      return returnString;
    }

    /// <summary>
    /// リストの選択情報を返す
    /// </summary>
    /// <returns>リストの選択情報</returns>
    private IEnumerable<CDtInputFileData> getSelectionList()
    {
      // A deferred query: each enumeration reads the current order and IsSelected flags of
      // InputFileDataList, so results can differ between calls.
      IEnumerable<CDtInputFileData> selectionItems =
        from item in InputFileDataList
        where item.IsSelected
        select item;

      return selectionItems;
    }

    /// <summary>
    /// リストの選択状態のクリア
    /// </summary>
    private void clearSelection()
    {
      IEnumerable<CDtInputFileData> selectionItems = getSelectionList();

      // Only IsSelected changes during the loop, not the collection, so clearing while enumerating
      // the query does not invalidate it.
      foreach (var item in selectionItems)
      {
        item.IsSelected = false;
      }
    }

    #endregion
  }

}
