/*
 * View model for the dialog that sets where Bates-numbered files are saved, how they are named,
 * whether existing files are replaced and where a log file goes. Each property setter raises a
 * change notification only when the value actually differs. Initialize subscribes the object to
 * its own PropertyChanged, so changing OutputDestination or FileNameWay triggers follow-up
 * updates; Terminate removes that subscription. Edits made before Initialize or after Terminate
 * get no such follow-up. The three commands are created on first read. Two of them open folder
 * pickers through CDtBatesNumberUtility.SelectFolderPath. The third validates the input, then
 * either reports the first problem in a message box and records it in InputError, or sets
 * EndSetting to true.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Dialog
{
    /// <summary>
    /// ファイル保存先設定画面の VIewModel．
    /// </summary>
    internal class CDtBatesNumberSaveDestinationViewModel : Selnevel.elroVo.CommonUI.MVVMToolKit.CDtViewModelBase
    {
        /// <summary>
        /// ログ用クラス名．
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtBatesNumberSaveDestinationViewModel.";

        /// <summary>
        /// キャビネット内フォルダの参照ダイアログで選択したフォルダの情報．
        /// </summary>
        private object m_selectedLibraryFileData;

        #region フィールド

        /// <summary>
        /// Lite版フラグ．
        /// </summary>
        private bool _isLiteEdition;

        /// <summary>
        /// 入力エラー．
        /// </summary>
        private DtBatesNumberSaveDestinationError _inputError;

        /// <summary>
        /// 設定終了．
        /// </summary>
        private bool _endSetting;

        /// <summary>
        /// 出力先．
        /// </summary>
        private DtBatesNumberOutputDestination _outputDestination;

        /// <summary>
        /// 現在選択している出力先のフォーマット(ライブラリ内/Windows参照).
        /// </summary>
        private DtBatesNumberOutputDestination _currentOutputFolderPathFormat;

        /// <summary>
        /// 出力フォルダパス．
        /// </summary>
        private string _outputFolderPath;

        /// <summary>
        /// ファイル名．
        /// </summary>
        private DtBatesNumberFileNameWay _fileNameWay;

        /// <summary>
        /// ファイル名接頭辞．
        /// </summary>
        private string _fileNamePrefix;

        /// <summary>
        /// ファイル名接尾辞．
        /// </summary>
        private string _fileNameSuffix;

        /// <summary>
        /// 既存ファイルの上書き．
        /// </summary>
        private bool _isReplaceExistingFile;

        /// <summary>
        /// ログファイルの作成．
        /// </summary>
        private bool _isCreateLogFile;

        /// <summary>
        /// ログファイルの出力先．
        /// </summary>
        private string _logFileFolderPath;

        /// <summary>
        /// 出力先フォルダ選択ボタン押下 時のコマンド．
        /// </summary>
        private ICommand _selectOutputDestinationCommand;

        /// <summary>
        /// ログファイル出力先選択ボタン押下 時のコマンド．
        /// </summary>
        private ICommand _selectLogFileDestinationCommand;

        /// <summary>
        /// 設定ボタン押下 時のコマンド．
        /// </summary>
        private ICommand _changeSettingCommand;

        #endregion

        #region プロパティ

        /// <summary>
        /// Lite版フラグ．
        /// </summary>
        public bool IsLiteEdition
        {
            get
            {
                return _isLiteEdition;
            }
            set
            {
                // Comparing first means that assigning the current value raises no notification;
                // every setter below follows this pattern.
                if (_isLiteEdition != value)
                {
                    _isLiteEdition = value;
                    // notifyPropertyChanged picks up the property name through CallerMemberName,
                    // here "IsLiteEdition".
                    notifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// 入力エラー．
        /// </summary>
        public DtBatesNumberSaveDestinationError InputError
        {
            get
            {
                return _inputError;
            }
            set
            {
                // Records which input failed in the last settings-button run; executeChangeSetting
                // resets it to None at the start of each run.
                if (_inputError != value)
                {
                    _inputError = value;
                    notifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// 設定終了．
        /// </summary>
        public bool EndSetting
        {
            get
            {
                return _endSetting;
            }
            set
            {
                if (_endSetting != value)
                {
                    // Nothing in this class sets EndSetting back to false. After the first
                    // successful run, a further success raises no new notification unless a caller
                    // resets the flag.
                    _endSetting = value;
                    notifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// 出力先．
        /// </summary>
        public DtBatesNumberOutputDestination OutputDestination
        {
            get
            {
                return _outputDestination;
            }
            set
            {
                // Assigning the destination it already holds raises nothing, so the path-clearing
                // logic in propertyChanged does not run for a repeated value.
                if (_outputDestination != value)
                {
                    _outputDestination = value;
                    // After Initialize, this notification reaches propertyChanged, which may clear
                    // OutputFolderPath and may set the overwrite flag.
                    notifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// 現在選択している出力先のフォーマット(ライブラリ内/Windows参照).
        /// </summary>
        public DtBatesNumberOutputDestination CurrentOutputFolderPathFormat
        {
            get
            {
                return _currentOutputFolderPathFormat;
            }
            set
            {
                // Records which kind of folder, Library or Windows, OutputFolderPath currently
                // refers to. propertyChanged updates it when the destination switches kind.
                if (_currentOutputFolderPathFormat != value)
                {
                    _currentOutputFolderPathFormat = value;
                    notifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// 出力フォルダパス．
        /// </summary>
        public string OutputFolderPath
        {
            get
            {
                return _outputFolderPath;
            }
            set
            {
                // For strings, != compares contents, so assigning an equal string, or null over
                // null, raises nothing.
                if (_outputFolderPath != value)
                {
                    _outputFolderPath = value;
                    notifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// ファイル名．
        /// </summary>
        public DtBatesNumberFileNameWay FileNameWay
        {
            get
            {
                return _fileNameWay;
            }
            set
            {
                // After Initialize, a change here reaches propertyChanged, which re-evaluates the
                // overwrite flag.
                if (_fileNameWay != value)
                {
                    _fileNameWay = value;
                    notifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// ファイル名接頭辞．
        /// </summary>
        public string FileNamePrefix
        {
            get
            {
                return _fileNamePrefix;
            }
            set
            {
                if (_fileNamePrefix != value)
                {
                    _fileNamePrefix = value;
                    notifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// ファイル名接尾辞．
        /// </summary>
        public string FileNameSuffix
        {
            get
            {
                return _fileNameSuffix;
            }
            set
            {
                if (_fileNameSuffix != value)
                {
                    _fileNameSuffix = value;
                    notifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// 既存ファイルの上書き．
        /// </summary>
        public bool IsReplaceExistingFile
        {
            get
            {
                return _isReplaceExistingFile;
            }
            set
            {
                // changeReplaceExistingFile can set this to true but nothing here clears it again,
                // so unchecking is left to the user.
                if (_isReplaceExistingFile != value)
                {
                    _isReplaceExistingFile = value;
                    notifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// ログファイルの作成．
        /// </summary>
        public bool IsCreateLogFile
        {
            get
            {
                return _isCreateLogFile;
            }
            set
            {
                if (_isCreateLogFile != value)
                {
                    _isCreateLogFile = value;
                    notifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// ログファイルの出力先．
        /// </summary>
        public string LogFileFolderPath
        {
            get
            {
                return _logFileFolderPath;
            }
            set
            {
                // executeChangeSetting never checks this path, so an empty log folder passes
                // validation even when IsCreateLogFile is true.
                if (_logFileFolderPath != value)
                {
                    _logFileFolderPath = value;
                    notifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// 出力先フォルダ選択ボタン押下 時のコマンド．
        /// </summary>
        public ICommand SelectOutputDestinationCommand
        {
            get
            {
                // The command is built on first read and the same instance is returned afterwards,
                // so bindings see one stable command wired to executeSelectOutputDestination.
                if (_selectOutputDestinationCommand == null)
                {
                    _selectOutputDestinationCommand = new Common.CDtIntegrateRelayCommand(executeSelectOutputDestination);
                }

                return _selectOutputDestinationCommand;
            }
        }

        /// <summary>
        /// ログファイル出力先選択ボタン押下 時のコマンド．
        /// </summary>
        public ICommand SelectLogFileDestinationCommand
        {
            get
            {
                if (_selectLogFileDestinationCommand == null)
                {
                    _selectLogFileDestinationCommand = new Common.CDtIntegrateRelayCommand(executeSelectLogFileDestination);
                }

                return _selectLogFileDestinationCommand;
            }
        }

        /// <summary>
        /// 設定ボタン押下 時のコマンド．
        /// </summary>
        public ICommand ChangeSettingCommand
        {
            get
            {
                if (_changeSettingCommand == null)
                {
                    // Built lazily like the folder commands. Executing it runs the validation in
                    // executeChangeSetting, with the command parameter used as the owner window.
                    _changeSettingCommand = new Common.CDtIntegrateRelayCommand(executeChangeSetting);
                }

                return _changeSettingCommand;
            }
        }

        #endregion

        /// <summary>
        /// コンストラクタ．
        /// </summary>
        #region コンストラクタ(CDtBatesNumberSaveDestinationViewModel())

        public CDtBatesNumberSaveDestinationViewModel()
        {
            // ログ用メソッド名
            string methodName = LOG_CLASS_NAME + CIwLogger.GetMethodName(".ctor");
            // The start and end log entries bracket the body through try/finally, so the end entry
            // is written even if the body throws.
            try
            {
                // 開始
                CDtDefines.Logger.LogFunctionStart(methodName);
                m_selectedLibraryFileData = null;
                // This assignment raises a notification, but propertyChanged is not subscribed
                // until Initialize, so no follow-up logic runs. The other backing fields keep
                // their defaults: null strings and false bools.
                InputError = DtBatesNumberSaveDestinationError.None;
            }
            finally
            {
                // 終了
                CDtDefines.Logger.LogFunctionEnd(methodName);
            }
        }
        #endregion

        /// <summary>
        /// 文字列に変換します。
        /// </summary>
        /// <returns>文字列</returns>
        #region ToString()

        public override string ToString()
        {
            // The cabinet folder data is not part of this dump; only the public properties are.
            return CIwToStringFormatter.Format(System.Globalization.CultureInfo.CurrentCulture, new object[]
                        {
                            "Base", base.ToString(),
                            "IsLiteEdition", this.IsLiteEdition,
                            "InputError", this.InputError,
                            "EndSetting", this.EndSetting,
                            "OutputDestination", this.OutputDestination,
                            "CurrentOutputFolderPathFormat", this.CurrentOutputFolderPathFormat,
                            "OutputFolderPath", this.OutputFolderPath,
                            "FileNameWay", this.FileNameWay,
                            "FileNamePrefix", this.FileNamePrefix,
                            "FileNameSuffix", this.FileNameSuffix,
                            "IsReplaceExistingFile", this.IsReplaceExistingFile,
                            "IsCreateLogFile", this.IsCreateLogFile,
                            "LogFileFolderPath", this.LogFileFolderPath
                        });
        }
        #endregion
        
        /// <summary>
        /// 初期化
        /// </summary>
        #region Initialize()

        public void Initialize()
        {
            // ログ用メソッド名
            string methodName = LOG_CLASS_NAME + CIwLogger.GetMethodName("Initialize");
            try
            {
                // 開始
                CDtDefines.Logger.LogFunctionStart(methodName);

                // Calling Initialize twice subscribes twice, and propertyChanged then runs twice
                // per change, so pair each call with one Terminate.
                this.PropertyChanged += new PropertyChangedEventHandler(this.propertyChanged);
            }
            finally
            {
                // 終了
                CDtDefines.Logger.LogFunctionEnd(methodName);
            }
        }
        #endregion

        /// <summary>
        /// 終了
        /// </summary>
        #region Terminate()

        public void Terminate()
        {
            // ログ用メソッド名
            string methodName = LOG_CLASS_NAME + CIwLogger.GetMethodName("Terminate");
            try
            {
                // 開始
                CDtDefines.Logger.LogFunctionStart(methodName);

                // A new delegate built from the same target and method compares equal to the
                // subscribed one, so this removes one earlier subscription.
                this.PropertyChanged -= new PropertyChangedEventHandler(this.propertyChanged);
            }
            finally
            {
                // 終了
                CDtDefines.Logger.LogFunctionEnd(methodName);
            }
        }
        #endregion

        /// <summary>
        /// キャビネットのフォルダ参照で選択したフォルダの情報を取得する.
        /// </summary>
        /// <returns>キャビネットのフォルダ参照で選択したフォルダの情報。</returns>
        public object GetSelectedLibraryFileData()
        {
            // Null until a cabinet folder is picked, and null again after the destination switches
            // between Library and Windows.
            return m_selectedLibraryFileData;
        }

        /// <summary>
        /// プロパティが変更された．
        /// </summary>
        /// <param name="i_propertyName">変更されたプロパティ名．</param>
        #region notifyPropertyChanged()

        private void notifyPropertyChanged([CallerMemberName] string i_propertyName = "")
        {

            // Hands the name supplied by CallerMemberName from the calling setter to the base
            // class's NotifyPropertyChanged.
            this.NotifyPropertyChanged(i_propertyName);
        }
        #endregion

        /// <summary>
        /// 初期化完了後のプロパティ変更通知．
        /// </summary>
        /// <param name="i_sender">イベント発生元．</param>
        /// <param name="i_e">イベントデータ．</param>
        #region propertyChanged()

        private void propertyChanged(object i_sender, PropertyChangedEventArgs i_e)
        {
            // The names are matched as strings, so they must stay equal to the names the setters
            // pass. Changes to any other property are ignored here.
            switch (i_e.PropertyName)
            {
                case "OutputDestination":
                    // The path is dropped only when the destination moves from one folder kind to
                    // the other. Example: a cabinet folder was picked (format Library) and the
                    // user then selects Windows, so the path is cleared and the format becomes
                    // Windows. Moving to any other destination, such as Same, keeps both path and
                    // format, so coming back to Library later still shows the old path.
                    if (((this.OutputDestination == DtBatesNumberOutputDestination.Library)
                         && (this.CurrentOutputFolderPathFormat == DtBatesNumberOutputDestination.Windows))
                        || ((this.OutputDestination == DtBatesNumberOutputDestination.Windows)
                             && (this.CurrentOutputFolderPathFormat == DtBatesNumberOutputDestination.Library)))
                    {
                        // These assignments raise notifications that re-enter this handler, but
                        // their names are not in the switch, so no recursion follows. The stored
                        // cabinet folder data is dropped together with the path it belongs to.
                        this.OutputFolderPath = string.Empty;
                        this.CurrentOutputFolderPathFormat = this.OutputDestination;
                        this.m_selectedLibraryFileData = null;
                    }

                    // Runs on every destination change, not just on a switch of folder kind.
                    this.changeReplaceExistingFile();
                    break;
                case "FileNameWay":
                    this.changeReplaceExistingFile();
                    break;
            }
        }
        #endregion

        /// <summary>
        /// 出力先を変更したとき、ファイル名が「元のファイル名を維持」、出力先が「元のファイルのフォルダを維持」の場合は 「既存ファイルの上書き」にチェックを付ける．
        /// </summary>
        private void changeReplaceExistingFile()
        {

            // Only the pair of Same destination and Keep naming sets the flag. Same with
            // Supplement, for example, leaves it as the user set it, and leaving the pair never
            // clears it.
            if ((this.OutputDestination == DtBatesNumberOutputDestination.Same)
                && (this.FileNameWay == DtBatesNumberFileNameWay.Keep))
            {
                this.IsReplaceExistingFile = true;
            }
        }

        /// <summary>
        /// 出力先フォルダ選択ボタン 押下時の処理．
        /// </summary>
        /// <param name="i_parameter">パラメータ．</param>
        #region executeSelectOutputDestination()

        private void executeSelectOutputDestination(object i_parameter)
        {
            // ログ用メソッド名
            string methodName = LOG_CLASS_NAME + CIwLogger.GetMethodName("executeSelectOutputDestination");
            try
            {
                // 引数:{0}
                CDtDefines.Logger.LogLocalFunctionStart(methodName, "Argument1 = {0}", i_parameter);

                // The picker browses the cabinet only for the Library destination; any other
                // destination uses the Windows folder dialog. It opens at the current path.
                CDtBatesNumberFolderSelectArgs args = new CDtBatesNumberFolderSelectArgs();
                args.Owner = i_parameter as System.Windows.Window;
                args.IsCabinet = (this.OutputDestination == DtBatesNumberOutputDestination.Library);
                args.DefaultPath = this.OutputFolderPath;
                // FindResource throws if the key is missing, and the as cast yields null if the
                // resource is not a string.
                args.Description = System.Windows.Application.Current.FindResource("GL_ITE_1025_0002") as String;

                // Fills SelectedPath, and for the cabinet also Result, or sets IsCancel.
                CDtBatesNumberUtility.SelectFolderPath(args);

                // On cancel, the current path and the stored folder data stay as they were. The
                // Windows picker does not assign Result, so after a Windows pick the stored folder
                // data becomes whatever the fresh args object holds there.
                if (args.IsCancel == false)
                {
                    this.OutputFolderPath = args.SelectedPath;
                    this.m_selectedLibraryFileData = args.Result;
                }
            }
            finally
            {
                // 戻り値：なし
                CDtDefines.Logger.LogLocalFunctionEnd(methodName);
            }
        }
        #endregion

        /// <summary>
        /// ログファイル出力先選択ボタン押下時の処理．
        /// </summary>
        /// <param name="i_parameter">パラメータ．</param>
        #region executeSelectLogFileDestination()

        private void executeSelectLogFileDestination(object i_parameter)
        {
            // ログ用メソッド名
            string methodName = LOG_CLASS_NAME + CIwLogger.GetMethodName("executeSelectLogFileDestination");
            try
            {
                // 引数:{0}
                CDtDefines.Logger.LogLocalFunctionStart(methodName, "Argument1 = {0}", i_parameter);

                CDtBatesNumberFolderSelectArgs args = new CDtBatesNumberFolderSelectArgs();
                args.Owner = i_parameter as System.Windows.Window;
                // The log folder is always a Windows folder, whatever the output destination, and
                // no cabinet data is kept for it.
                args.IsCabinet = false;
                args.DefaultPath = this.LogFileFolderPath;
                args.Description = System.Windows.Application.Current.FindResource("GL_ITE_1025_0003") as String;

                CDtBatesNumberUtility.SelectFolderPath(args);

                if (args.IsCancel == false)
                {
                    this.LogFileFolderPath = args.SelectedPath;
                }
            }
            finally
            {
                // 戻り値：なし
                CDtDefines.Logger.LogLocalFunctionEnd(methodName);
            }
        }
        #endregion

        /// <summary>
        /// 設定ボタン押下時の処理．
        /// </summary>
        /// <param name="i_parameter">パラメータ．</param>
        #region executeChangeSetting()

        private void executeChangeSetting(object i_parameter)
        {
            // ログ用メソッド名
            string methodName = LOG_CLASS_NAME + CIwLogger.GetMethodName("executeChangeSetting");
            try
            {
                // 引数:{0}
                CDtDefines.Logger.LogLocalFunctionStart(methodName, "Argument1 = {0}", i_parameter);

                // The command parameter becomes the owner of the message boxes; anything that is
                // not a Window gives null.
                System.Windows.Window owner = i_parameter as System.Windows.Window;

                // Reset first, so an error from an earlier click does not block this run.
                this.InputError = DtBatesNumberSaveDestinationError.None;

                // A folder path is required only when the output goes to the cabinet or to a
                // chosen Windows folder; other destinations, such as Same, skip this check.
                if ((this.OutputDestination == DtBatesNumberOutputDestination.Library) ||
                    (this.OutputDestination == DtBatesNumberOutputDestination.Windows))
                {
                    if (string.IsNullOrEmpty(this.OutputFolderPath))
                    {
                        executeShowMessage(owner, "MG_ITE_0207", DtErrorCode.BatesNumberOutputDestinationError);
                        this.InputError = DtBatesNumberSaveDestinationError.OutputDestination;
                    }
                }

                // Each stage runs only while no error is set, so one click shows at most one
                // message.
                if (this.InputError == DtBatesNumberSaveDestinationError.None)
                {
                    if (this.FileNameWay == DtBatesNumberFileNameWay.Supplement)
                    {
                        // At least one of prefix and suffix must be given. An empty prefix with
                        // the suffix "_B" passes this check.
                        if (string.IsNullOrEmpty(this.FileNamePrefix) && string.IsNullOrEmpty(this.FileNameSuffix))
                        {
                            executeShowMessage(owner, "MG_ITE_0208", DtErrorCode.BatesNumberFileNamePrefixSuffixError);
                            this.InputError = DtBatesNumberSaveDestinationError.FileName;
                        }
                        else
                        {
                            // Every destination except Windows, including Same, is checked against
                            // the longer list that adds the cabinet rule's strings.
                            bool isLibrary = !(this.OutputDestination == DtBatesNumberOutputDestination.Windows);
                            // CheckInvalidFileName accepts empty text, so an empty prefix beside a
                            // valid suffix passes. The prefix is checked first, so its error is
                            // the one reported if both are bad.
                            if (!CDtBatesNumberUtility.CheckInvalidFileName(this.FileNamePrefix, isLibrary))
                            {
                                executeShowInvalidCharMessage(owner, DtErrorCode.BatesNumberFileNamePrefixSuffixError, isLibrary);
                                this.InputError = DtBatesNumberSaveDestinationError.FileNamePrefix;
                            }
                            else if (!CDtBatesNumberUtility.CheckInvalidFileName(this.FileNameSuffix, isLibrary))
                            {
                                executeShowInvalidCharMessage(owner, DtErrorCode.BatesNumberFileNamePrefixSuffixError, isLibrary);
                                this.InputError = DtBatesNumberSaveDestinationError.FileNameSuffix;
                            }
                        }
                    }

                }

                if (this.InputError == DtBatesNumberSaveDestinationError.None)
                {
                    // This is the only place in the class that sets EndSetting, and it does so
                    // only when every check passed.
                    this.EndSetting = true;
                }
            }
            finally
            {
                // 戻り値：なし
                CDtDefines.Logger.LogLocalFunctionEnd(methodName);
            }
        }

        private static void executeShowMessage(System.Windows.Window i_owner, string i_messageId, DtErrorCode i_errorCode)
        {
            // The error code is formatted from the "ITE" prefix and the enum's numeric value, then
            // shown together with the message resource.
            string errorCode = Common.CDtMessageBox.FormatErrorCode("ITE", (int)i_errorCode);
            Editor.Common.CDtMessageBox.ShowMessageBox(i_owner, i_messageId, errorCode);
        }

        private static void executeShowInvalidCharMessage(System.Windows.Window i_owner, DtErrorCode i_errorCode, bool isLibrary)
        {
            string errorCode = Common.CDtMessageBox.FormatErrorCode("ITE", (int)i_errorCode);
            // The disallowed strings are joined with a space after each one; for the two entries
            // "/" and ":" the text becomes "/ : ".
            string invalidFileNameChars = string.Empty;
            var list = CDtBatesNumberUtility.GetInvalidFileNameStrings(isLibrary);
            foreach (var v in list)
            {
                invalidFileNameChars += v + " ";
            }
            Editor.Common.CDtMessageBox.ShowMessageBox(i_owner, "MG_ITE_0209", invalidFileNameChars, errorCode);
        }

        #endregion
    }
}
