/*
 * Backs the object palette of the variable editor. It loads font-size and line-type lists for
 * binding, and it exposes lazily created commands. These commands switch the editor's operation
 * mode, set the image folder, stretch and alignment of the selected image fields, open the field
 * detail dialog, and commit line height and thickness input. Every change goes through the
 * CDtVariableStatusViewModel passed to the constructor, reached through its EditStatusViewModel
 * and FieldPropertyViewModel. Most property edits are wrapped in StartUndoRedoFieldProperty and
 * EndUndoRedoFieldProperty so that each one becomes a single undo step.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Controls;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
using Selnevel.elroVo.Editor.Variable.VariableEditor.View;
using Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel.Data;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Common.Utility;
using CDtMessageBox = Selnevel.elroVo.Editor.Integrate.Editor.Common.CDtMessageBox;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel
{
  //<summary>
  //オブジェクトパレットビューモデルクラス。
  //</summary>
  public class CDtObjectpalletViewModel : CDtViewModelBase
  {
    #region Fields(Private)

    //<summary>
    //変数エディタ全体のビューモデルを保持するフィールド
    //</summary>
    private CDtVariableStatusViewModel _variableStatusViewModel;

    //<summary>
    //フォントサイズ用のコレクションを保持するフィールド。
    //</summary>
    private ObservableCollection<string> _fontSizeCollection;

    //<summary>
    //線種用のコレクションを保持するフィールド。
    //</summary>
    private ObservableCollection<CDtLineTypeData> _lineTypeCollection;

    //<summary>
    //オブジェクトを選択ボタン押下時のコマンドを保持するフィールド。
    //</summary>
    private CDtIntegrateRelayCommand _objectSelectCommand;

    //<summary>
    //テキストフィールドボタン押下時のコマンドを保持するフィールド。
    //</summary>
    private CDtIntegrateRelayCommand _textFieldCommand;

    //<summary>
    //イメージフィールドボタン押下時のコマンドを保持するフィールド。
    //</summary>
    private CDtIntegrateRelayCommand _imageFieldCommand;

    //<summary>
    //画像フォルダ選択ボタン押下時のコマンドを保持するフィールド。
    //</summary>
    private CDtIntegrateRelayCommand _imageFolderSelectButtonClickCommand;

    //<summary>
    //画像フォルダ行り決定押下時のコマンドを保持するフィールド。
    //</summary>
    private CDtIntegrateRelayCommand _decideImageFolderPathCommand;

    //<summary>
    //画像引き伸ばし変更時のコマンドを保持するフィールド。
    //</summary>
    private CDtIntegrateRelayCommand _imageStretchChangedCommand;

    //<summary>
    //画像配置変更時のコマンドを保持するフィールド。
    //</summary>
    private CDtIntegrateRelayCommand _imageAlignmentChangedCommand;

    //<summary>
    //フィールド詳細設定ダイアログを表示するコマンドを保持するフィールド。
    //</summary>
    private CDtIntegrateRelayCommand _fieldSettingDialogCommand;

    //<summary>
    //高さ値確定押下時のコマンドを保持するフィールド。
    //</summary>
    private CDtIntegrateRelayCommand _lineHeightValueFixedCommand;

    //<summary>
    //太さ値確定押下時のコマンドを保持するフィールド。
    //</summary>
    private CDtIntegrateRelayCommand _lineThicknessValueFixedCommand;
    #endregion

    #region Property
    //<summary>
    //変数エディタ全体のビューモデルを取得・設定する。
    //</summary>
    public CDtVariableStatusViewModel VariableStatusViewModel
    {
      get
      {
        // Returns the shared editor state that every command handler below reads through; it is
        // set once by the constructor.
        return _variableStatusViewModel;
      }
      set
      {
        // Replacing the instance redirects all later command handlers and folder lookups to the
        // new editor state; the notification lets bound views follow.
        _variableStatusViewModel = value;
        NotifyPropertyChanged("VariableStatusViewModel");
      }
    }

    //<summary>
    //フォントサイズを表すコレクションを取得する。
    //</summary>
    public ObservableCollection<string> FontSizeCollection
    {
      get
      {
        // Filled by loadFontSizeCollectionData; the instance is kept across reloads and only its
        // contents change.
        return _fontSizeCollection;
      }
    }

    //<summary>
    //線種を示すコレクションを取得する。
    //</summary>
    public ObservableCollection<CDtLineTypeData> LineTypeCollection
    {
      get
      {
        // Replaced with a new instance on each load of line types, so bindings depend on the
        // change notification raised there.
        return _lineTypeCollection;
      }
    }

    //<summary>
    //画像配置の変更中かを取得・設定する。
    //</summary>
    public bool IsImageAlignmentChanging { get; set; }
    #endregion

    #region Constractor
    //<summary>
    //CDtObjectpalletViewModelクラスのインスタンスを初期化する。
    //</summary>
    // <param name="i_variableStatusViewModel">変数エディタ全体のViewModel</param>
    public CDtObjectpalletViewModel(CDtVariableStatusViewModel i_variableStatusViewModel)
    {
      try
      {
        // Throughout this class the start is logged inside try and the end inside finally, so the
        // end entry is written even when the body returns early or throws.
        CDtVariableEditorDefines.Logger.LogFunctionStart(String.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name), "Argument1 = {0}", i_variableStatusViewModel);

        //メンバ変数を初期化する。
        _variableStatusViewModel = i_variableStatusViewModel;
        // Starts cleared so the first alignment selection change is not mistaken for a nested call
        // made while an alignment is being applied.
        IsImageAlignmentChanging = false;

        //コレクション未済データを読み込む。
        this.loadCollectionData();
      }
      finally
      {
        CDtVariableEditorDefines.Logger.LogFunctionEnd(String.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));
      }
    }
    #endregion

    #region Method(Public)

    //<summary>
    //ディスポーザ。
    //</summary>
    public void Dispose()
    {
      // Empties the lists but keeps the instances, so any control still bound to them shows an
      // empty list instead of failing on a null source.
      if (_fontSizeCollection != null)
      {
        _fontSizeCollection.Clear();
      }
      if (_lineTypeCollection != null)
      {
        _lineTypeCollection.Clear();
      }
    }
    #endregion

    #region Method(Private)

    //<summary>
    //コレクションに格納されるデータを読み込む。
    //</summary>
    private void loadCollectionData()
    {
      try
      {
        // Font sizes are loaded first and line types second; each loader raises its own change
        // notification, so the order only affects the order of the notices.
        CDtVariableEditorDefines.Logger.LogFunctionStart(String.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));

        //フォントサイズ
        this.loadFontSizeCollectionData();

        //線種
        this.loadLineTypeCollectionData();
      }
      finally
      {
        CDtVariableEditorDefines.Logger.LogFunctionEnd(String.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));
      }
    }

    //<summary>
    //フォントサイズユーザコントロール、Main.xamlからresourcedictionaryの表示文字列のDicitionaryを取得
    //</summary>
    //<remarks>リソースDicitionaryの識別キーが変わった場合にココの修正が必要。</remarks>
    private void loadFontSizeCollectionData()
    {
      try
      {
        CDtVariableEditorDefines.Logger.LogFunctionStart(String.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));

        //フィールドサイズより再格納する
        if (_fontSizeCollection != null)
        {
          // Clearing and refilling the existing instance keeps the same object bound to the view;
          // only the first call, with no list yet, creates one.
          _fontSizeCollection.Clear();
        }
        else
        {
          _fontSizeCollection = new ObservableCollection<string>();
        }

        //コレクションデータ取得
        ComboBox fontSizeComboBox = CDtViewProperties.WindowResourceDictionary["PalletTextFontSize"] as ComboBox;
        // The ComboBox kept under "PalletTextFontSize" in the window resources is used only as a
        // source of keys. The as-cast gives null if that resource is missing or is not a ComboBox,
        // and the loop then cannot run.
        foreach (ComboBoxItem item in fontSizeComboBox.Items)
        {
          if (item.Content != null)
          {
            // Items with null content are skipped; any other content is turned into a string and
            // treated as a possible resource key.
            string fontSizeKey = item.Content.ToString();
            // Only contents that start with "GL_" under an ordinal comparison are looked up. For
            // example, content "GL_A" is resolved through the dictionary, while content "12" is
            // ignored and never reaches the list.
            if (fontSizeKey.StartsWith("GL_", StringComparison.Ordinal) == true)
            {
              // The key is resolved in the same window dictionary; a missing key or a non-string
              // value gives null.
              string fontSize = CDtViewProperties.WindowResourceDictionary[fontSizeKey] as string;
              //取得した文字列が有効な時
              if (string.IsNullOrEmpty(fontSize) == false)
              {
                // Entries keep the order of the ComboBox items, and null or empty strings are left
                // out, so the list can hold fewer entries than the ComboBox.
                _fontSizeCollection.Add(fontSize);
              }
            }
          }
        }

        //コレクションプロパティ更新通知
        this.NotifyPropertyChanged("FontSizeCollection");
      }
      finally
      {
        CDtVariableEditorDefines.Logger.LogFunctionEnd(String.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));
      }
    }

    //<summary>
    //線種コレクションデータを読み込み、格納する。
    //</summary>
    //<remarks>リソースに定義されたキー名を変更した場合、ここのキー名を変更する。</remarks>
    private void loadLineTypeCollectionData()
    {
      try
      {
        CDtVariableEditorDefines.Logger.LogFunctionStart(String.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));

        // A new collection is built on every call, unlike the font sizes, so the change
        // notification after it is what lets bindings pick up the new instance. A key that is not
        // found gives a null name from TryFindResource. The list order is the order written here.
        // The entries are the line types a field frame can be drawn with (CDtDrawPattern), the
        // last one being no frame line.
        _lineTypeCollection = new ObservableCollection<CDtLineTypeData>()
        {
            new CDtLineTypeData(LineTypes.Solid, (Application.Current.TryFindResource("GL_VRE_0008_0060") as string)),
            new CDtLineTypeData(LineTypes.Dash, (Application.Current.TryFindResource("GL_VRE_0008_0061") as string)),
            new CDtLineTypeData(LineTypes.Dot, (Application.Current.TryFindResource("GL_VRE_0008_0062") as string)),
            new CDtLineTypeData(LineTypes.DashDotDot, (Application.Current.TryFindResource("GL_VRE_0008_0063") as string)),
            new CDtLineTypeData(LineTypes.DotMiddle, (Application.Current.TryFindResource("GL_VRE_0008_0064") as string)),
            new CDtLineTypeData(LineTypes.DotLarge, (Application.Current.TryFindResource("GL_VRE_0008_0065") as string)),
            new CDtLineTypeData(LineTypes.DashDotMiddle, (Application.Current.TryFindResource("GL_VRE_0008_0066") as string)),
            new CDtLineTypeData(LineTypes.DashDotLarge, (Application.Current.TryFindResource("GL_VRE_0008_0067") as string)),
            new CDtLineTypeData(LineTypes.DotLongDash, (Application.Current.TryFindResource("GL_VRE_0008_0068") as string)),
            new CDtLineTypeData(LineTypes.DashDot, (Application.Current.TryFindResource("GL_VRE_0008_0069") as string)),
            new CDtLineTypeData(LineTypes.None, (Application.Current.TryFindResource("GL_VRE_0008_0070") as string))
        };
        //プロパティ更新を通知
        this.NotifyPropertyChanged("LineTypeCollection");
      }
      finally
      {
        // The line-type list is never cleared before it is rebuilt, because the old instance is
        // simply dropped in favour of the new one.
        CDtVariableEditorDefines.Logger.LogFunctionEnd(String.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));
      }
    }

    //<summary>
    //画像フォルダ行りを変更する
    //</summary>
    //<param name="i_parameter">モードの値(コントロールのTextBox)</param>
    private void decideImageFolderPath(object i_parameter)
    {
      try
      {
        // The parameter is expected to be the TextBox holding the folder path, passed through from
        // DecideImageFolderPathCommand.
        CDtVariableEditorDefines.Logger.LogFunctionStart(String.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name), "Argument1 = {0}", i_parameter);

        //未選択の際は変更しない
        if (this.VariableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel == null)
        {
          // With no field property view model (nothing selected), nothing is changed and no
          // refresh is sent.
          return;
        }
        //画像フォルダ設定
        TextBox textBox = i_parameter as TextBox;
        // Leading and trailing spaces are removed before the comparison. For example, " abc "
        // becomes "abc", which counts as unchanged if "abc" is already the folder path.
        string folderPath = textBox.Text.Trim();
        if (folderPath != this.VariableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyImageViewModel.ImageFolderPath)
        {
          //画像フィールドが複数選択された状態で（）文字列が空の場合は変更しない
          if (this.VariableStatusViewModel.EditStatusViewModel.SelectedImageFieldCount > 1)
          {
            // When more than one image field is selected and the shared folder path is null, an
            // empty entry is ignored, so clearing the box does not write an empty path to all
            // those fields. The refresh below is also skipped in this case.
            if (((string.IsNullOrEmpty(folderPath) == true) && (this.VariableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyImageViewModel.ImageFolderPath == null)))
            {
              return;
            }
          }
          // The start and end calls bracket SetImageFilePath so the path change is recorded as one
          // undo step.
          this.VariableStatusViewModel.EditStatusViewModel.StartUndoRedoFieldProperty();
          this.VariableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyImageViewModel.SetImageFilePath(null, folderPath);
          this.VariableStatusViewModel.EditStatusViewModel.EndUndoRedoFieldProperty();
        }
        // Raised when the typed text had surrounding spaces, even if the trimmed value matched the
        // stored one and no setter ran. The binding then re-reads ImageFolderPath and the box
        // shows the value without those spaces.
        if (textBox.Text != textBox.Text.Trim())
        {
          this.VariableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyImageViewModel.UpdatePropertyNotify("ImageFolderPath");
        }
      }
      finally
      {
        CDtVariableEditorDefines.Logger.LogFunctionEnd(String.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));
      }
    }
    #endregion

    #region Property
    //<summary>
    //編集モードをオブジェクト選択モードにする処理
    //</summary>
    //<remarks>パレットの編集モード選択ボタンに共通する処理は別メソッドに切りだtす。</remarks>
    public ICommand ObjectSelectCommand
    {
      get
      {
        // Each command property creates its command on first read and returns the same instance
        // afterwards. This command ignores its parameter and only changes the operation mode.
        if (_objectSelectCommand == null)
        {
          //オブジェクトを選択ボタン押下時にモードを変更するイベントを追加する。
          _objectSelectCommand = new CDtIntegrateRelayCommand(param => this.objectSelectExecute());
        }
        return _objectSelectCommand;
      }
    }
    #endregion

    #region Method
    //<summary>
    //オブジェクト選択ボタン押下時に処理を行う
    //</summary>
    private void objectSelectExecute()
    {
      try
      {
        CDtVariableEditorDefines.Logger.LogFunctionStart(String.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));
        //編集モードを「オブジェクト選択モード」にする
        this.VariableStatusViewModel.EditStatusViewModel.OperationMode = DtOperationModes.SelectObject;
      }
      finally
      {
        CDtVariableEditorDefines.Logger.LogFunctionEnd(String.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));
      }
    }
    #endregion

    #region Property
    //<summary>
    //編集モードをテキスト入力モードにする処理
    //</summary>
    //<remarks>パレットの編集モード選択ボタンに共通する処理は別メソッドに切りだtす。</remarks>
    public ICommand TextFieldCommand
    {
      get
      {
        // Created once like the other palette commands; it ignores its parameter and switches the
        // editor to the add-text-field mode.
        if (_textFieldCommand == null)
        {
          //テキストフィールドボタン押下時にモードを変更するイベントを追加する。
          _textFieldCommand = new CDtIntegrateRelayCommand(param => this.textFieldExecute());
        }
        return _textFieldCommand;
      }
    }
    #endregion

    #region Method
    //<summary>
    //テキストフィールドボタン押下時に処理を行う
    //</summary>
    private void textFieldExecute()
    {
      try
      {
        CDtVariableEditorDefines.Logger.LogFunctionStart(String.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));
        //編集モードを「テキスト入力モード」にする
        this.VariableStatusViewModel.EditStatusViewModel.OperationMode = DtOperationModes.AddTextField;
      }
      finally
      {
        CDtVariableEditorDefines.Logger.LogFunctionEnd(String.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));
      }
    }
    #endregion

    #region Property
    //<summary>
    //編集モードをイメージ入力モードにする処理
    //</summary>
    public ICommand ImageFieldCommand
    {
      get
      {
        // Created once; it ignores its parameter and switches the editor to the add-image-field
        // mode.
        if (_imageFieldCommand == null)
        {
          //イメージフィールド押下時にモードを変更するイベントを追加する。
          _imageFieldCommand = new CDtIntegrateRelayCommand(param => this.imageFieldExecute());
        }
        return _imageFieldCommand;
      }
    }
    #endregion

    #region Method
    //<summary>
    //画像フィールドボタンが押下された時の処理
    //</summary>
    private void imageFieldExecute()
    {
      try
      {
        CDtVariableEditorDefines.Logger.LogFunctionStart(String.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));
        //編集モードを「イメージ入力モード」にする
        this.VariableStatusViewModel.EditStatusViewModel.OperationMode = DtOperationModes.AddImageField;
      }
      finally
      {
        CDtVariableEditorDefines.Logger.LogFunctionEnd(String.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));
      }
    }
    #endregion

    #region Property
    //<summary>
    //画像フォルダ選択ボタンを押下した時の処理
    //</summary>
    public ICommand ImageFolderSelectButtonClickCommand
    {
      get
      {
        // Created once; it ignores its parameter because the current folder path is read from the
        // field property view model.
        if (_imageFolderSelectButtonClickCommand == null)
        {
          //画像フォルダ選択ボタン押下時の処理を追加する。
          _imageFolderSelectButtonClickCommand = new CDtIntegrateRelayCommand(param => this.imageFolderSelectButtonClickExecute());
        }
        return _imageFolderSelectButtonClickCommand;
      }
    }
    #endregion

    #region Method
    //<summary>
    //画像フォルダ選択ボタン押下時に処理を行う
    //</summary>
    private void imageFolderSelectButtonClickExecute()
    {
      try
      {
        // The dialog opens on the folder chosen by GetInitImageFolderPath, which falls back to the
        // last chosen folder or the definition file's folder when the field's own path does not
        // exist.
        CDtVariableEditorDefines.Logger.LogFunctionStart(String.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));
        //フォルダ選択ダイアログを表示する。
        string newFolderPath = ShowFolderBrowserDialog(this.GetInitImageFolderPath(this.VariableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyImageViewModel.ImageFolderPath));
        // A null or empty result means no folder was chosen, so neither the fields nor the saved
        // setting change.
        if (string.IsNullOrEmpty(newFolderPath) == false)
        {
          //フォルダのパスを更新
          VariableStatusViewModel.EditStatusViewModel.StartUndoRedoFieldProperty();
          // Bracketed by the start and end calls so the new path becomes one undo step; the saved
          // setting written next is not part of that step.
          VariableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyImageViewModel.SetImageFilePath(null, newFolderPath);
          VariableStatusViewModel.EditStatusViewModel.EndUndoRedoFieldProperty();
          //このユーザが選択したパスは、ユーザ設定としてリンク切れ補正でも利用するため記録する
          _variableStatusViewModel.SettingData.InitialImageSettingFolderPath = newFolderPath;
        }
      }
      finally
      {
        CDtVariableEditorDefines.Logger.LogFunctionEnd(String.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));
      }
    }

    //<summary>
    //画像フォルダの初期表示に利用する引数のフォルダ参照可能なパスを取得する
    //</summary>
    internal string GetInitImageFolderPath(string folderPath)
    {
      // Checks three candidates in order and takes the first that names an existing directory; if
      // none does, an empty string is returned. For example, if the field's path is gone but the
      // saved setting exists, the saved setting is used.
      string initFolderPath = string.Empty;
      //引数
      if ((string.IsNullOrEmpty(folderPath) == false) && (Directory.Exists(folderPath) == true))
      {
        // The field's own folder wins whenever it is non-empty and exists.
        initFolderPath = folderPath;
      }
      //以前のユーザ選択パス
      else if ((string.IsNullOrEmpty(_variableStatusViewModel.SettingData.InitialImageSettingFolderPath) == false) && (Directory.Exists(_variableStatusViewModel.SettingData.InitialImageSettingFolderPath) == true))
      {
        // Next comes the folder saved from an earlier pick in imageFolderSelectButtonClickExecute.
        initFolderPath = _variableStatusViewModel.SettingData.InitialImageSettingFolderPath;
      }
      //可変定義ファイルパス
      else if ((string.IsNullOrEmpty(_variableStatusViewModel.VariableLib.VariableDataBase.FilePath) == false) && (Directory.Exists(Path.GetDirectoryName(_variableStatusViewModel.VariableLib.VariableDataBase.FilePath)) == true))
      {
        // Last comes the directory of the variable definition file, used only when that file path
        // is set and its directory exists.
        initFolderPath = Path.GetDirectoryName(_variableStatusViewModel.VariableLib.VariableDataBase.FilePath);
      }
      return initFolderPath;
    }
    #endregion

    #region Property
    //<summary>
    //画像フォルダパス決定ボタンを押下した時の処理
    //</summary>
    public ICommand DecideImageFolderPathCommand
    {
      get
      {
        //決定ボタン押下時に画像フォルダの反映をするイベントを追加する。
        if (_decideImageFolderPathCommand == null)
        {
          // The handler receives the command parameter unchanged and hands it to
          // decideImageFolderPath, which reads it as a TextBox.
          _decideImageFolderPathCommand = new CDtIntegrateRelayCommand(new Action<object>(this.decideImageFolderPathCommandExecute));
        }
        return _decideImageFolderPathCommand;
      }
    }
    #endregion

    #region Method
    //<summary>
    //画像フォルダパス決定ボタン押下処理を行う。
    //</summary>
    //<param name="parameter">ボタンの引数</param>
    private void decideImageFolderPathCommandExecute(object parameter)
    {
      try
      {
        CDtVariableEditorDefines.Logger.LogFunctionStart(String.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name), "Argument1 = {0}", parameter);
        //確定ボタン処理
        this.decideImageFolderPath(parameter);
      }
      finally
      {
        CDtVariableEditorDefines.Logger.LogFunctionEnd(String.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));
      }
    }
    #endregion

    #region Property
    //<summary>
    //画像引き伸ばし変更時にobjectpalletに反映する処理を行う。
    //</summary>
    public ICommand ImageStretchSelectionChangedCommand
    {
      get
      {
        if (_imageStretchChangedCommand == null)
        {
          // Its handler reads the command parameter as the stretch ComboBox itself, not as the
          // selected value.
          _imageStretchChangedCommand = new CDtIntegrateRelayCommand(new Action<object>(this.imageStretchSelectionChangedExecute), false);
        }
        return _imageStretchChangedCommand;
      }
    }
    #endregion

    #region Method
    //<summary>
    //コントローラ画像伸ばしコンボボックス変更時処理を行う。
    //</summary>
    //<param name="parameter">コンボボックス</param>
    private void imageStretchSelectionChangedExecute(object parameter)
    {
      try
      {
        CDtVariableEditorDefines.Logger.LogFunctionStart(String.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name), "Argument1 = {0}", parameter);
        // nullだった場合は何もせずに終了
        CDtImageStretchComboBoxItemData selectedItem = (parameter as ComboBox).SelectedItem as CDtImageStretchComboBoxItemData;
        // A null selection, for example while the ComboBox is being cleared, returns before an
        // undo step is opened. The parameter must be a ComboBox, since the cast result is used
        // without a check.
        if (selectedItem == null)
        {
          return;
        }
        //アンドゥバッファを作成して開始。
        this.VariableStatusViewModel.EditStatusViewModel.StartUndoRedoFieldProperty();
        // Only the stretch value of the selected item is copied; the start and end calls around it
        // make it one undo step.
        this.VariableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyImageViewModel.ImageStretch = selectedItem.Stretch;
        //アンドゥバッファを登録して終了
        this.VariableStatusViewModel.EditStatusViewModel.EndUndoRedoFieldProperty();
      }
      finally
      {
        CDtVariableEditorDefines.Logger.LogFunctionEnd(String.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));
      }
    }
    #endregion

    #region Property
    //<summary>
    //画像配置変更時にobjectpalletに反映する処理を行う。
    //</summary>
    public ICommand ImageAlignmentSelectionChangedCommand
    {
      get
      {
        if (_imageAlignmentChangedCommand == null)
        {
          // Like the stretch command, this one passes the ComboBox as its parameter so the handler
          // can read the selected item.
          _imageAlignmentChangedCommand = new CDtIntegrateRelayCommand(new Action<object>(this.ImageAlignmentSelectionChangedExecute), false);
        }
        return _imageAlignmentChangedCommand;
      }
    }
    #endregion

    #region Method
    //<summary>
    //画像配置コンボボックス値変更時処理を行う。
    //</summary>
    //<param name="parameter">コンボボックス</param>
    private void ImageAlignmentSelectionChangedExecute(object parameter)
    {
      try
      {
        CDtVariableEditorDefines.Logger.LogFunctionStart(String.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name), "Argument1 = {0}", parameter);
        // Returns at once if an alignment is already being applied. Any selection change raised
        // while SetImageAlignment runs is therefore dropped instead of opening a second undo step.
        if (IsImageAlignmentChanging == true)
        {
          return;
        }
        // The parameter must be a ComboBox; a null selection ends the call before any undo bracket
        // is opened.
        CDtImageAlignmentComboBoxItemData selectedItem = (parameter as ComboBox).SelectedItem as CDtImageAlignmentComboBoxItemData;
        // nullだった場合は何もせずに終了
        if (selectedItem == null)
        {
          return;
        }
        //アンドゥバッファを作成して開始。
        this.VariableStatusViewModel.EditStatusViewModel.StartUndoRedoFieldProperty();
        // The flag is raised only around SetImageAlignment, so the check at the top of this method
        // catches nested calls made during it.
        IsImageAlignmentChanging = true;
        // Both the horizontal and vertical alignment come from the single selected item and are
        // applied together in one call.
        this.VariableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyImageViewModel.SetImageAlignment(selectedItem.HorizontalAlignment, selectedItem.VerticalAlignment);
        IsImageAlignmentChanging = false;
        //アンドゥバッファを登録して終了
        this.VariableStatusViewModel.EditStatusViewModel.EndUndoRedoFieldProperty();
      }
      finally
      {
        CDtVariableEditorDefines.Logger.LogFunctionEnd(String.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));
      }
    }
    #endregion

    #region Property
    //<summary>
    //フィールド詳細設定ボタンを押下した時の処理
    //</summary>
    public ICommand FieldSettingDialogCommand
    {
      get
      {
        //フィールド詳細設定が押下された時の処理を行う
        if (_fieldSettingDialogCommand == null)
        {
         // Unlike the other commands, this one has a can-execute check that enables it only for
         // exactly one selected field. It also receives the common status view model from the
         // shared editor state.
         _fieldSettingDialogCommand = new CDtEditPageRelayCommand(new Action<object>(this.fieldSettingDialogExecute)
                                                          , param => this.canFieldSettingDialogExecute()
                                                          , this.VariableStatusViewModel.CommonStatusViewModel
                                                          );
        }
        return _fieldSettingDialogCommand;
      }
    }
    #endregion

    #region Method
    //<summary>
    //フィールド詳細設定が押下された時の処理を行う
    //</summary>
    //<param name="i_element">用途不明</param>
    private void fieldSettingDialogExecute(object i_element)
    {
      CDtVariableEditorDefines.Logger.LogFunctionStart(String.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name), "Argument1 = {0}", i_element);

      // The dialog is created before the try block so that the finally block always disposes it,
      // whether it was shown or not.
      CDtFieldDetailSettingDialog dialog = new CDtFieldDetailSettingDialog(this);
      try
      {
        var owner = CDtUIUtility.GetCurrentThreadWindow();
        // The dialog is shown only when there is a current thread window and a CDtObjectpallet is
        // found from it.
        var p = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<CDtObjectpallet>(owner);
        if ((owner == null) || (p == null))
        {
          // Returning here still runs the finally block, so the unused dialog is disposed and the
          // end is logged.
          return;
        }
        dialog.Owner = owner;
        // Centred on the owner window found above.
        dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        // ShowDialog blocks until the dialog closes, so disposal below happens only after the user
        // is done with it.
        dialog.ShowDialog();
      }
      finally
      {
        dialog.Dispose();
        CDtVariableEditorDefines.Logger.LogFunctionEnd(String.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));
      }
    }
    #endregion

    #region Method
    //<summary>
    //命令を実行できるかを決定するメソッドの処理を行う
    //</summary>
    //<returns>判断結果</returns>
    private bool canFieldSettingDialogExecute()
    {
      // Starts as false so that zero or several selected fields keep the command disabled.
      bool result = false;
      try
      {
        CDtVariableEditorDefines.Logger.LogFunctionStart(String.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));
        //フィールドが単数選択の場合は実行。
        if (this.VariableStatusViewModel.EditStatusViewModel.SelectedFieldCount == 1)
        {
          // Only exactly one selected field enables the detail dialog. With a count of 0 or 2 the
          // command stays disabled.
          result = true;
        }
        return result;
      }
      finally
      {
        // The decision is written to the end-of-function log entry.
        CDtVariableEditorDefines.Logger.LogFunctionEnd(String.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name), "Return = {0}", result);
      }
    }
    #endregion

    #region Property
    //<summary>
    //オブジェクトパレットの高さ入力ボックスでEnterキーのを押下時に実行されるコマンドの取得
    //</summary>
    public ICommand LineHeightValueFixedCommand
    {
      get
      {
        // Created once; it ignores its parameter and runs when the height input is confirmed.
        if (_lineHeightValueFixedCommand == null)
        {
          //高さ値確定時の処理を追加する。
          _lineHeightValueFixedCommand = new CDtIntegrateRelayCommand(param => this.lineHeightValueFixedExecute());
        }
        return _lineHeightValueFixedCommand;
      }
    }
    #endregion

    #region Method
    //<summary>
    //高さ入力ボックスでEnterキーのを押下時にアンドゥバッファ登録を行う
    //</summary>
    private void lineHeightValueFixedExecute()
    {
      try
      {
        CDtVariableEditorDefines.Logger.LogFunctionStart(String.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));
        // With no field selected, nothing is done. Otherwise the name "AddUndoBuffer" is sent as a
        // property notification, and unlike the thickness command no start and end bracket is
        // opened here.
        if (this.VariableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel != null)
        {
          //現在のアンドゥバッファに変更を登録
          this.VariableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel.UpdatePropertyNotify("AddUndoBuffer");
        }
      }
      finally
      {
        CDtVariableEditorDefines.Logger.LogFunctionEnd(String.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));
      }
    }
    #endregion

    #region Property
    //<summary>
    //オブジェクトパレットの太さ入力ボックスでEnterキーのを押下時に実行されるコマンドの取得
    //</summary>
    public ICommand LineThicknessValueFixedCommand
    {
      get
      {
        //太さ値確定時の処理を追加する。
        if (_lineThicknessValueFixedCommand == null)
        {
          // Created once; it ignores its parameter and runs when the thickness input is confirmed.
          _lineThicknessValueFixedCommand = new CDtIntegrateRelayCommand(param => this.lineThicknessValueFixedExecute());
        }
        return _lineThicknessValueFixedCommand;
      }
    }
    #endregion

    #region Method
    //<summary>
    //太さ入力ボックスでEnterキーのを押下時にアンドゥバッファ登録を行う
    //</summary>
    private void lineThicknessValueFixedExecute()
    {
      try
      {
        CDtVariableEditorDefines.Logger.LogFunctionStart(String.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));
        // With no field selected, nothing is done, so no empty undo step is recorded.
        if (this.VariableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel != null)
        {
          // The "DecideLineThickness" notification to the decoration view model is wrapped in a
          // start and end pair, so whatever its handlers change is recorded as one undo step.
          this.VariableStatusViewModel.EditStatusViewModel.StartUndoRedoFieldProperty();
          //線の太さの確定を通知する
          this.VariableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyDecorationViewModel.UpdatePropertyNotify("DecideLineThickness");
          this.VariableStatusViewModel.EditStatusViewModel.EndUndoRedoFieldProperty();
        }
      }
      finally
      {
        CDtVariableEditorDefines.Logger.LogFunctionEnd(String.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));
      }
    }
    #endregion

    #region static Method

    //<summary>
    //フォルダ選択ダイアログを表示する。指定されたパスがあれば、初期選択を行う。
    //</summary>
    //<param name="i_currentPath">現在のフィールドおよびイメージに設定されてるパス</param>
    //<returns>選択されたフォルダのパス。null:未選択</returns>
    static internal string ShowFolderBrowserDialog(string i_currentPath)
    {
      // Stays null unless the user confirms the dialog with OK, and it is the value returned and
      // logged.
      string selectedFolderPath = null;
      System.Windows.Forms.FolderBrowserDialog dialog = null;
      try
      {
        CDtVariableEditorDefines.Logger.LogFunctionStart(String.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name), "Argument1 = {0}", i_currentPath);

        //ダイアログを開く前のフォーカスエレメントを取得
        var beforeFocusElement = System.Windows.Input.Keyboard.FocusedElement;

        //フォルダ参照ダイアログ
        CDtFormsFolderBrowserDialogHelper folderBrowserDialogHelper = CDtFormsFolderBrowserDialogHelper.GetInstance();
        // The current path is given to the dialog info as its starting folder. The description
        // text comes from the window resources, and the owner is the current thread window.
        CDtFormsFolderBrowserDialogInfo folderBrowserDialogInfo = new CDtFormsFolderBrowserDialogInfo(i_currentPath);
        folderBrowserDialogInfo.Description = CDtViewProperties.WindowResourceDictionary["GL_VRE_0201_0001"] as string;
        folderBrowserDialogInfo.WPFOwnerWindow = CDtUIUtility.GetCurrentThreadWindow();

        bool result;
        // Repeats until a dialog can be shown or the user gives up. When
        // CDtFormsFolderBrowserDialogHelper.IsShowDialog reports a dialog open in another domain,
        // a message is shown; Retry checks again, and any other answer ends the loop with no
        // folder chosen.
        do
        {
          //他のドメインで開いている項目が無い場合
          if (CDtFormsFolderBrowserDialogHelper.IsShowDialog == false)
          {
            // A folder is taken only when the result is OK; cancelling leaves the result null.
            if (folderBrowserDialogHelper.ShowDialogNoAnotherDomain(folderBrowserDialogInfo) == System.Windows.Forms.DialogResult.OK)
            {
              selectedFolderPath = folderBrowserDialogInfo.SelectedFolder;
            }
            // The loop ends after one attempt at showing the dialog, whatever its result.
            break;
          }
          //他のドメインで開いている場合、ダイアログを表示する。
          result = false;
          // This message box is modal; its answer decides whether the availability check is made
          // again.
          DtMessageResult dlgResult = CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_ITE_0158" );
          if (dlgResult != DtMessageResult.Retry)
          {
            // Any answer other than Retry ends the loop, so the method returns null.
            result = true;
          }
        } while (result == false);

        //ダイアログを開く前のフォーカスエレメントがnullでない場合
        if (beforeFocusElement != null)
        {
          //フォーカスエレメントにフォーカスを設定
          System.Windows.Input.Keyboard.Focus(beforeFocusElement);
        }
        // Before this return, keyboard focus is moved back to the element that held it when the
        // method started, if there was one. The result is null for cancel, for declining the
        // retry, or when no dialog was shown.
        return selectedFolderPath;
      }
      finally
      {
        //作成したダイアログのインスタンスを破棄
        if (dialog != null)
        {
          dialog.Dispose();
        }
        CDtVariableEditorDefines.Logger.LogFunctionEnd(String.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name), "Return = {0}", selectedFolderPath);
      }
    }
    #endregion

  }
}
