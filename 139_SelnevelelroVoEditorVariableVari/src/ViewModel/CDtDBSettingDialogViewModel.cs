/*
 * Backs a WPF dialog for picking a database file (Excel, CSV or any file), choosing one of its
 * tables, browsing its records and switching a filter on or off. Most reads and writes of the
 * shared VariableDataBase object go through an Action handed to CDtModelTaskFactory.RunNew on the
 * document model's TaskScheduler. The results are copied into fields and raised as property-change
 * notifications for the view. Loading flows from LoadData through DBOpen and ChangeTable to
 * SetDataTable and UpdateDataTableOfViewModel, which fill the field list, DataTable and GridView.
 * The flags m_isOKButtonClick, m_isNeedReOpen and m_isNeedDBClose carry state between the
 * commands, ReOpen, Refresh and Closing, which ends the database's setting when the dialog closes.
 */
#region Using Directives
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Variable.Common;
using Selnevel.elroVo.Editor.Variable.Common.Exception;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
using Selnevel.elroVo.Editor.Variable.VariableEditor.View;
using Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel.Data;
using Selnevel.elroVo.Editor.Variable.VariableLib.DataBase;
using Cursors = System.Windows.Input.Cursors;
using CDtDBField = Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel.Data.CDtDBField;
using CDtEAnalysis = Selnevel.elroVo.Editor.Variable.Common.CDtEAnalysis;
#endregion

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel
{
    /*****************************************************************<ja>********
     * 概要説明 : データベース設定ダイアログの VM
     *****************************************************************<ja>********/
    public class CDtDBSettingDialogViewModel : CDtViewModelBase
    {
        // 選択レコード番号の変更通知名
        internal const string NOTIFY_SELECTED_RECORD_NUMBER = "SelectedRecordNumber";


        #region Fields
        /// <summary>
        /// Source of the shared VariableLib.VariableDataBase, the setting data and the task
        /// scheduler used throughout; it is assigned only in the constructor, after its null check.
        /// </summary>
        private CDtVariableStatusViewModel m_VariableStatusViewModel;

        /// <summary>
        /// True only while oKExecute is inside window.Close(), so Closing(), when run during that
        /// close, can tell an OK close from a cancel or window-frame close and passes that on to
        /// EndSetting.
        /// </summary>
        private bool m_isOKButtonClick;

        private bool _IsOpened;
        private string _dataBaseFileName;
        /// <summary>
        /// Set by ReOpen once it has loaded the database for the dialog, so that a non-OK close
        /// makes Closing call DBClose again; cleared by an OK close, by Closing after that DBClose,
        /// and by Refresh.
        /// </summary>
        private bool m_isNeedDBClose;
        /// <summary>
        /// Marks that the database was closed or found without tables, so ReOpen must load it
        /// again; set by the constructor, DBClose and clearDisplayDataAtChangeTable, cleared by
        /// ReOpen on success and by Refresh. While it is set, ClearDisplayData resets the filter
        /// flag in the view without writing it to the database.
        /// </summary>
        private bool m_isNeedReOpen;
        private bool _canFilteringSetting;
        /// <summary>
        /// Backing field of IsFilteringSetting; several methods assign it directly to change the
        /// view's state without the property setter's write to the database.
        /// </summary>
        private bool _isFilteringSetting;
        private int _maxRecordNumber;
        /// <summary>
        /// Zero-based index of the current record, mirrored into the database's RecordIndex by the
        /// property setter.
        /// </summary>
        private int _selectedRecordNumber;
        private string _selectedTableName;
        private Collection<string> _dataBaseTableNameCollection;
        /// <summary>
        /// Field names, field types and current-record values are kept as parallel lists: entry i
        /// of each describes the same column, and UpdateDBFieldCollection and
        /// UpdateDataTableOfViewModel combine them by index into CDtDBField items.
        /// </summary>
        private Collection<string> m_selectedDBFieldNameCollection;
        private Collection<Type> m_selectedDBFieldDataTypeCollection;
        private Collection<string> m_selectedDBFieldValueCollection;
        /// <summary>
        /// Display rows for the current record's fields; null until a table has been shown, and set
        /// back to null by ClearDisplayData.
        /// </summary>
        private Collection<CDtDBField> _dbFieldCollection;
        /// <summary>
        /// DataTable owned by this view model: UpdateDataTableOfViewModel and ClearDisplayData
        /// dispose the previous instance before dropping it. Its presence gates OK,
        /// CanFilteringSetting and the filter toggle's reload.
        /// </summary>
        private DataTable _dataTable;
        
        /// <summary>
        /// Column layout built from the current DataTable by UIUtility.MakeGridView;
        /// ClearDisplayData empties its columns, or creates an empty one when none exists yet.
        /// </summary>
        private GridView _gridView;

        // コマンド
        private CDtIntegrateRelayCommand _dbSelectDialogCommand;
        /// <summary>
        /// Each command is created lazily on the first read of its property and then reused for
        /// later reads.
        /// </summary>
        private CDtIntegrateRelayCommand _tableChangedCommand;
        private CDtIntegrateRelayCommand _changeIsFilteringCommand;
        private CDtIntegrateRelayCommand _okCommand;
        private CDtIntegrateRelayCommand _cancelCommand;
        private CDtIntegrateRelayCommand _callFilterSettingCommand;

        /// <summary>
        /// UI dispatcher captured at construction; Refresh posts its work through it.
        /// </summary>
        private Dispatcher m_Dispatcher;
        #endregion // Fields

        #region Properties
        /// <summary>
        /// DBファイルを開いているか否か
        /// </summary>
        public bool IsOpened
        {
            get => _IsOpened;
            set
            {
                // Notifies only on a real change; the other setters in this class notify on every
                // assignment, even of the same value.
                if (_IsOpened != value)
                {// 値が変更されている場合のみ
                    _IsOpened = value;

                    NotifyPropertyChanged("IsOpened");
                }
            }
        }

        /// <summary>
        /// データベースファイルのファイル名
        /// </summary>
        public string DBFileName
        {
            get => _dataBaseFileName;
            set
            {
                _dataBaseFileName = (value);

                NotifyPropertyChanged("DBFileName");
            }
        }

        /// <summary>
        /// フィルタリング設定オブジェクトが存在するか否かを取得(表示するデータが網羅されているか否かの判定)
        /// </summary>
        public bool CanFilteringSetting
        {
            get => _canFilteringSetting;
            set
            {
                _canFilteringSetting = (value);
                NotifyPropertyChanged("CanFilteringSetting");
            }
        }

        /// <summary>
        /// 編集対象のテーブルに対してフィルタリング設定中であるか否かを取得又は設定
        /// </summary>
        public bool IsFilteringSetting
        {
            get => _isFilteringSetting;
            set
            {
                _isFilteringSetting = (value);
                // Writes straight to the database object rather than through the task scheduler,
                // so every assignment via this property changes the database's filter flag; code
                // that must change only the view assigns _isFilteringSetting instead.
                m_VariableStatusViewModel.VariableLib.VariableDataBase.IsFilteringSetting = _isFilteringSetting;
                NotifyPropertyChanged("IsFilteringSetting");
            }
        }

        /// <summary>
        /// 最大レコード番号(総レコード数)
        /// </summary>
        public int MaxRecordNumber
        {
            get => _maxRecordNumber;
            set
            {
                _maxRecordNumber = (value);
                NotifyPropertyChanged("MaxRecordNumber");
            }
        }

        /// <summary>
        /// 現在のレコード番号
        /// </summary>
        public int SelectedRecordNumber
        {
            get => _selectedRecordNumber;
            set
            {
                _selectedRecordNumber = (value);
                // Also moves the database's RecordIndex, so setting this property selects that
                // record in the model; UpdateDBFieldCollection relies on this before it reads the
                // current record's values.
                m_VariableStatusViewModel.VariableLib.VariableDataBase.RecordIndex = value;
                NotifyPropertyChanged(NOTIFY_SELECTED_RECORD_NUMBER);
            }
        }

        /// <summary>
        /// 選択テーブル名
        /// </summary>
        public string SelectedTableName
        {
            get => _selectedTableName;
            set
            {
                _selectedTableName = (value);

                NotifyPropertyChanged("SelectedTableName");
            }
        }

        /// <summary>
        /// 現在のDBファイル内にある全テーブル名
        /// </summary>
        public Collection<string> DataBaseTableNameCollection => _dataBaseTableNameCollection;

        /// <summary>
        /// 現在選択しているテーブル内の現在のレコードの全DBフィールド表示情報
        /// </summary>
        public Collection<CDtDBField> DBFieldCollection => _dbFieldCollection;

        /// <summary>
        /// 現在選択しているテーブルのDataTable
        /// </summary>
        public DataTable CurrentDataTable
        {
            get => _dataTable;
            // Only UpdateDataTableOfViewModel assigns through this setter; ClearDisplayData clears
            // the field directly and raises the notification itself.
            private set
            {
                _dataTable = value;
                NotifyPropertyChanged("CurrentDataTable");
            }
        }

        /// <summary>
        /// 現在抽出したレコードの全体を表示するためのViewの列の定義
        /// </summary>
        public GridView CurrentGridView
        {
            get => _gridView;
            private set
            {
                _gridView = value;
                NotifyPropertyChanged("CurrentGridView");
            }
        }

        /// <summary>
        /// DBファイル選択ダイアログ呼び出し用コマンドを取得する。
        /// </summary>
        public ICommand DBSelectDialogCommand
        {
            get
            {
                if (_dbSelectDialogCommand == null)
                {
                    _dbSelectDialogCommand = new CDtIntegrateRelayCommand(dBSelectDialogExecute);
                }
                return _dbSelectDialogCommand;
            }
        }

        /// <summary>
        /// DBファイル選択ダイアログ呼び出し時の処理
        /// </summary>
        /// <param name="parameter"></param>
        private void dBSelectDialogExecute(object parameter)
        {
            CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            // The command parameter is expected to be the owning Window; its resources supply the
            // dialog title and the filter texts.
            Window window = parameter as Window;
            try
            {
                using (System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog())
                {
                    // 事前に取得しフィールド変数に保存している物は利用しない様にする
                    // => 構成とタイミングから利用すべき変数の在処が不透明に感じる為。 
                    string dbFilePath = "";
                    // The database's current path is read on the model's scheduler; dbFilePath is
                    // used right after RunNew, so the code depends on the action having run by
                    // then.
                    Action   process = () =>
                        {
                            dbFilePath = m_VariableStatusViewModel.VariableLib.VariableDataBase.FilePath;
                        };
                        
                        CDtModelTaskFactory.RunNew(m_VariableStatusViewModel.CommonStatusViewModel.DocumentViewModel.DocumentModel.TaskScheduler, process);
                    // The initial folder is the first of these that exists: the folder of the
                    // currently loaded file, then the folder saved in InitialDBSettingFilePath,
                    // then the user's Documents folder (Personal). For example, with no file
                    // loaded and no saved folder, the dialog opens in Documents.
                    if (!string.IsNullOrEmpty(dbFilePath) && System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(dbFilePath)))
                    {
                        openFileDialog.InitialDirectory = System.IO.Path.GetDirectoryName(dbFilePath);
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(m_VariableStatusViewModel.SettingData.InitialDBSettingFilePath) && System.IO.Directory.Exists(m_VariableStatusViewModel.SettingData.InitialDBSettingFilePath))
                        {
                            openFileDialog.InitialDirectory = m_VariableStatusViewModel.SettingData.InitialDBSettingFilePath;
                        }
                        else
                        {
                            openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                        }
                    }
                    openFileDialog.Title = window.TryFindResource("GL_VRE_0200_0001") as string;	//	"データベースファイル"	"GL_VRE_0200_0001"

                    string excelText = window.TryFindResource("GL_VRE_0200_0002") as string;		//	"Excelファイル（*.xls;*.xlsx）"	"GL_VRE_0200_0002"
                    string csvText = window.TryFindResource("GL_VRE_0200_0003") as string;			//	"CSVファイル（*.csv）"	"GL_VRE_0200_0003"
                    string allText = window.TryFindResource("GL_VRE_0200_0004") as string;			//	"全てのファイル（*.*）"	"GL_VRE_0200_0004"
                    // The pattern strings come from separate resources and are paired with the
                    // texts above in the Filter string as description|pattern, giving three
                    // entries with all files listed first, which the dialog selects by default.
                    string excelFilter = window.TryFindResource("ExcelFilter") as string;
                    string csvFilter = window.TryFindResource("TextFilter") as string;
                    string allFilter = window.TryFindResource("AllFilter") as string;
                    // 検索パターン
                    openFileDialog.Filter = string.Format(CultureInfo.CurrentCulture, "{0}|{1}|{2}|{3}|{4}|{5}", allText, allFilter, excelText, excelFilter, csvText, csvFilter);

                    // Cancelling the file dialog leaves the loaded database untouched.
                    if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        try
                        {
                            // The chosen folder is saved before the same-file check, so picking
                            // the file that is already loaded still updates the remembered folder.
                            m_VariableStatusViewModel.SettingData.InitialDBSettingFilePath = System.IO.Path.GetDirectoryName(openFileDialog.FileName);

                            // 現在のDBファイルと、ダイアログで選択したファイルが異なる時だけ読み込む
                            if (dbFilePath == openFileDialog.FileName)
                            {
                                return;
                            }
                        }
                        catch (CDtArgumentException errEx)
                        {
                            //処理の継続性を考慮し、Disableにするような処理は入れていない。引数に空文字が入ったときのみ発生する可能性。
                            CDtVariableEditorDefines.Logger.LogErrorException(errEx);
                            CDtEAnalysis.dumpUnhandledException(errEx);
                            // The user sees MG_VRE_0004 and nothing is loaded.
                            CDtShowMessageBox.ShowMessageBox("MG_VRE_0004", new[] { CDtVariableEditorDefines.GetMessageID("MG_VRE_0004") });
                            return;
                        }

                        // LoadData reports its own errors with message boxes, except
                        // CDtModelRestoreFailedException, which it rethrows to this method's
                        // caller.
                        LoadData(openFileDialog.FileName);
                    }
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 選択テーブル名変更時のコマンドを取得する。
        /// </summary>
        public ICommand TableChangedCommand
        {
            get
            {
                if (_tableChangedCommand == null)
                {
                    _tableChangedCommand = new CDtIntegrateRelayCommand(param => tableChangedExecute(), param => canTableChangedExecute(), m_VariableStatusViewModel.CommonStatusViewModel);
                }
                return _tableChangedCommand;
            }
        }

        /// <summary>
        /// 選択テーブル名変更時の処理
        /// </summary>
        private void tableChangedExecute()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The flag is set inside the scheduled action and read afterwards on this thread,
                // so the view-side reset and the table reload run outside the model's scheduler.
                bool tableChanged = false;
                Action process = () =>
	                {
	                    string  currentTableName = "";
	                    bool  isSettingNow = m_VariableStatusViewModel.VariableLib.VariableDataBase.SettingNow;
	                    currentTableName = m_VariableStatusViewModel.VariableLib.VariableDataBase.CurrentTableName;
	                    isSettingNow = m_VariableStatusViewModel.VariableLib.VariableDataBase.SettingNow;

	                    // The change is applied only when the selected name differs from the
	                    // database's current table, that current name is not empty, and the
	                    // database reports SettingNow. For example, selecting B while A is current
	                    // during setting clears the database's filter and reloads. In any other
	                    // case the database keeps its table and only the bound name changes.
	                    if ((_selectedTableName != currentTableName & !string.IsNullOrEmpty(currentTableName))  & isSettingNow == true)
	                    {
	                        m_VariableStatusViewModel.VariableLib.VariableDataBase.ClearFilteringSetting();
	                        tableChanged = true;
	                    }
	                };
                    
                    CDtModelTaskFactory.RunNew(m_VariableStatusViewModel.CommonStatusViewModel.DocumentViewModel.DocumentModel.TaskScheduler, process);

                if (tableChanged == true)
                {
                    // The setter also writes false to the database, matching the
                    // ClearFilteringSetting just done; ChangeTable then loads the newly selected
                    // table.
                    IsFilteringSetting = false;
                    ChangeTable();
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 選択テーブル名が変更できる統態か否かを取得する。
        /// </summary>
        /// <returns></returns>
        private bool canTableChangedExecute()
        {
            // True whenever a table-name list exists, even an empty one.
            if (_dataBaseTableNameCollection != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 編集対象のテーブルに対してフィルタリング設定中であるか否かを変更時のコマンドを取得する。
        /// </summary>
        public ICommand ChangeIsFilteringCommand
        {
            get
            {
                if (_changeIsFilteringCommand == null)
                {
                    _changeIsFilteringCommand = new CDtIntegrateRelayCommand(param => changeIsFilteringExecute());
                }
                return _changeIsFilteringCommand;
            }
        }

        /// <summary>
        /// 編集対象のテーブルに対してフィルタリング設定中であるか否かの変更時の処理
        /// </summary>
        private void changeIsFilteringExecute()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The field is read here rather than passed in, so the command expects the bound
                // IsFilteringSetting to have been updated before it runs.
                if (_isFilteringSetting == true)
                {
                    bool changeFilter = false;

                    // Reloads the whole selected table first, so the filter is applied to freshly
                    // loaded data; the result of SetDataTable is not checked here.
                    SetDataTable();

                    Action process = () =>
                    {
                        //  フィルタリング設定をDataTableに反映
                        // フィルタリング設定
                        var filteringSetting = new Collection<CDtFilteringSetting>();

                        // The Clone results, not the database's own setting objects, are passed to
                        // SetFilteredDataTable.
                        foreach (CDtFilteringSetting setting in m_VariableStatusViewModel.VariableLib.VariableDataBase.FilteringSettings)
                            filteringSetting.Add(setting.Clone());

                        try
                        {
                            // With no stored settings nothing is filtered and changeFilter stays
                            // false.
                            if (filteringSetting.Count != 0)
                            {
                                m_VariableStatusViewModel.VariableLib.VariableDataBase.SetFilteredDataTable(filteringSetting);
                                changeFilter = true;
                            }
                        }
                        catch (CDtFilterFailedException expr)
                        {
                            // A filter failure is only logged; the view is still refreshed from
                            // whatever table the database holds.
                            CDtVariableEditorDefines.Logger.LogErrorException(expr);
                            CDtEAnalysis.dumpUnhandledException(expr);
                        }
                    };
                    CDtModelTaskFactory.RunNew(m_VariableStatusViewModel.CommonStatusViewModel.DocumentViewModel.DocumentModel.TaskScheduler, process);

                    // The field list, record count and grid are rebuilt whether or not the filter
                    // was applied.
                    UpdateDataTableOfViewModel();

                    // Only an applied filter can shrink the record count below the current index,
                    // so the index is clamped just in that case.
                    if (changeFilter == true)
                    {
                        UpdataRecordNumber();
                    }
                }
                else
                {
                    // Turning the filter off reloads the selected table unfiltered, but only once
                    // a table has been shown.
                    if (_dataTable != null)
                    {
                        ChangeTable();
                    }
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// OK実行時のコマンドを取得する。
        /// </summary>
        public ICommand OKCommand
        {
            get
            {
                if (_okCommand == null)
                {
                    _okCommand = new CDtIntegrateRelayCommand(oKExecute, param => canOKExecute(), m_VariableStatusViewModel.CommonStatusViewModel);
                }
                return _okCommand;
            }
        }

        /// <summary>
        /// OK実行時の処理 
        /// </summary>
        /// <param name="parameter">Ownerの DockedPanel</param>
        private void oKExecute(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);
                Window window = parameter as Window;
                // The flag must be true before Close() starts, because the closing handling reads
                // it during that call; resetting it afterwards makes later closes by the window
                // frame count as a cancel.
                m_isOKButtonClick = true;

                window.Close();
                m_isOKButtonClick = false;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// OK実行されるのができる統態か否かを取得する。
        /// </summary>
        /// <returns></returns>
        private bool canOKExecute()
        {
            // OK is available only once a DataTable is loaded.
            if (_dataTable == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Cancel時のコマンドを取得する。
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new CDtIntegrateRelayCommand(cancelExecute);
                }
                return _cancelCommand;
            }
        }

        /// <summary>
        /// Cancel時の処理 
        /// </summary>
        /// <param name="parameter">Ownerの DockedPanel</param>
        private void cancelExecute(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

                Window window = parameter as Window;
                // Cancel closes the window with m_isOKButtonClick false, so Closing passes false
                // to EndSetting and rebuilds the view from the database.
                window.Close();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// フィルタリング設定ダイアログ呼び出し時のコマンドを取得する。
        /// </summary>
        public ICommand CallFilterSettingCommand
        {
            get
            {
                if (_callFilterSettingCommand == null)
                {
                    _callFilterSettingCommand = new CDtIntegrateRelayCommand(callFilterSettingExecute, param => canCallFilterSettingExecute(), m_VariableStatusViewModel.CommonStatusViewModel);
                }
                return _callFilterSettingCommand;
            }
        }

        /// <summary>
        /// フィルタリング設定ダイアログ呼び出し時の処理
        /// </summary>
        /// <param name="parameter">Ownerの DockedPanel</param>
        private void callFilterSettingExecute(object parameter)
        {
            CDtFilterSettingDialog filterSettingDialog = null;
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

                // The filter dialog works on the shared database object and on the current
                // record's field list.
                filterSettingDialog = new CDtFilterSettingDialog(m_VariableStatusViewModel.VariableLib.VariableDataBase, _dbFieldCollection);

                Window mainWindow = parameter as Window;
                filterSettingDialog.Owner = mainWindow;
                filterSettingDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                // ShowDialog blocks until the filter dialog closes; the record count is then
                // re-read because the filter may have changed it, and UpdataRecordNumber clamps
                // the index.
                filterSettingDialog.ShowDialog();

                UpdataRecordNumber();
            }
            finally
            {
                filterSettingDialog.Dispose();
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// フィルタリング設定ダイアログ呼び出し時のコマンドが実行されるのができる統態か否かを取得する。
        /// </summary>
        /// <returns></returns>
        private bool canCallFilterSettingExecute()
        {
            // Filter settings can be edited only with a file name shown and filtering turned on.
            if (String.IsNullOrEmpty(DBFileName) || _isFilteringSetting == false)
            {
                return false;
            }
            return true;
        }
        #endregion // Properties

        #region Constructors
        //VMの更新 : VMのOpenChangeStatus()メソッド用
        internal void Refresh()
        {
            // BeginInvoke queues the work on the UI dispatcher and returns at once, so a caller on
            // another thread does not wait for the refresh.
            this.m_Dispatcher.BeginInvoke(new Action(() =>
            {
                bool isOpen = false;
                string fileName ="";
                string currentTableName = "";
                Collection<string> tableNameCollection = new Collection<string>();
                // Path, current table, table list and open flag are read together in one scheduled
                // action and applied to the view afterwards.
                Action process = () =>
                {
                    fileName = m_VariableStatusViewModel.VariableLib.VariableDataBase.FilePath;
                    currentTableName = m_VariableStatusViewModel.VariableLib.VariableDataBase.CurrentTableName;
                    tableNameCollection = m_VariableStatusViewModel.VariableLib.VariableDataBase.TableNameCollection;
                    isOpen = m_VariableStatusViewModel.VariableLib.VariableDataBase.IsOpened();
                };

                CDtModelTaskFactory.RunNew(m_VariableStatusViewModel.CommonStatusViewModel.DocumentViewModel.DocumentModel.TaskScheduler, process);
                // 現在のDBファイル名(DBファイルパス付き)を取得
                IsOpened = isOpen;
                DBFileName = fileName;
                // DB内のテーブル名一覧を取得
                _dataBaseTableNameCollection = tableNameCollection;

                // The list field is replaced directly, so the change is raised by name for the
                // view.
                NotifyPropertyChanged("DataBaseTableNameCollection");

                // With no current table the previous field list and grid remain as they were.
                if (!string.IsNullOrEmpty(currentTableName))
                {
                    // 現在のテーブル名を取得
                    SelectedTableName = currentTableName;

                    // 現在のDataTableの値を反映
                    UpdateDataTableOfViewModel();
                }

                // After a refresh the dialog mirrors the database as it is, so neither a reopen
                // nor a close on cancel stays pending.
                m_isNeedReOpen = false;
                m_isNeedDBClose = false;
            }));
        }

        /// <summary>
        /// Reads the database's path and filter flag, then loads that same path through LoadData,
        /// so the dialog opens on the table the database already has selected; because the path
        /// matches, LoadData keeps the current table and does not clear the filter.
        /// </summary>
        public CDtDBSettingDialogViewModel(CDtVariableStatusViewModel i_VariableStatusViewModel)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_VariableStatusViewModel);

                m_Dispatcher = CDtUIUtility.GetDispatcher();

                // With a null argument the constructor stops here, leaving the remaining fields at
                // their defaults.
                if (i_VariableStatusViewModel == null)
                {
                    return;
                }

                m_VariableStatusViewModel = i_VariableStatusViewModel;

                _IsOpened = false;
                _dataBaseFileName = String.Empty;
                _maxRecordNumber = 0;
                _selectedRecordNumber = 0;
                _selectedTableName = String.Empty;
                _dataBaseTableNameCollection = new Collection<string>();
                m_selectedDBFieldNameCollection = new Collection<string>();
                m_selectedDBFieldDataTypeCollection = new Collection<Type>();
                m_selectedDBFieldValueCollection = new Collection<string>();
                _dbFieldCollection = null;
                _dataTable = null;

                string dbFilePath = "";
                bool isFilteringSetting = false;
                Action process = () =>
                {
                    isFilteringSetting = m_VariableStatusViewModel.VariableLib.VariableDataBase.IsFilteringSetting;
                    dbFilePath = m_VariableStatusViewModel.VariableLib.VariableDataBase.FilePath;
                };
                
                CDtModelTaskFactory.RunNew(m_VariableStatusViewModel.CommonStatusViewModel.DocumentViewModel.DocumentModel.TaskScheduler, process);
                // Assigned to the field, not the property, so the database's own flag is not
                // written back.
                _isFilteringSetting = isFilteringSetting;
                // An empty path makes LoadData clear the display instead of opening anything.
                LoadData(dbFilePath);

                bool needReOpen = false;
                Action action = () =>
                {
                    // A stored path with an empty table list after loading marks the dialog for
                    // ReOpen.
                    if (!string.IsNullOrEmpty(m_VariableStatusViewModel.VariableLib.VariableDataBase.FilePath) && m_VariableStatusViewModel.VariableLib.VariableDataBase.TableNameCollection.Count == 0)
                    {
                        needReOpen = true;
                    }
                };
                    
                    CDtModelTaskFactory.RunNew(m_VariableStatusViewModel.CommonStatusViewModel.DocumentViewModel.DocumentModel.TaskScheduler, action);
                    m_isNeedReOpen = needReOpen;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion // Constructors

        #region Public Methods
        /// <summary>
        /// Loads the database again when m_isNeedReOpen is set, for example after the constructor
        /// found a path but no tables.
        /// </summary>
        internal void ReOpen()
        {
            CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            try
            {
                if (m_isNeedReOpen == true)
                {
                    string dbFilePath = "";
                    Action process = () =>
                    {
                        dbFilePath = m_VariableStatusViewModel.VariableLib.VariableDataBase.FilePath;
                    };
                        
                        CDtModelTaskFactory.RunNew(m_VariableStatusViewModel.CommonStatusViewModel.DocumentViewModel.DocumentModel.TaskScheduler, process);

                    if (!string.IsNullOrEmpty(dbFilePath))
                    {
                        LoadData(dbFilePath);
                        // Since the database was opened here, a later non-OK close makes Closing
                        // close it again.
                        m_isNeedDBClose = true;

                        bool noTable = false;
                        Action action = () =>
                        {
                            if (m_VariableStatusViewModel.VariableLib.VariableDataBase.TableNameCollection.Count == 0)
                            {
                                noTable = true;
                            }
                        };
                            
                            CDtModelTaskFactory.RunNew(m_VariableStatusViewModel.CommonStatusViewModel.DocumentViewModel.DocumentModel.TaskScheduler, action);

                        // If the reload still yields no tables, the list shows only the current
                        // table name and m_isNeedReOpen stays set for another attempt.
                        if (noTable == true)
                        {
                            DisplayTableName();
                        }
                        else
                        {
                            m_isNeedReOpen = false;
                        }
                    }
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ミルフォーム・デザイナウィンドウの[×][キャンセル]が押下時(Closingイベント)の処理
        /// </summary>
        internal void Closing()
        {
            CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            try
            {
                bool isOpened = false;
                Action action = () =>
                {
                    // EndSetting receives m_isOKButtonClick, which is true only when oKExecute
                    // started the close; the open state is read back after it.
                    m_VariableStatusViewModel.VariableLib.VariableDataBase.EndSetting(m_isOKButtonClick);
                    isOpened = m_VariableStatusViewModel.VariableLib.VariableDataBase.IsOpened();
                };
                    
                    CDtModelTaskFactory.RunNew(m_VariableStatusViewModel.CommonStatusViewModel.DocumentViewModel.DocumentModel.TaskScheduler, action);

                IsOpened = isOpened;
                
                
                // On OK the document is marked edited and any pending close is dropped, so the
                // database stays open with the new setting.
                if (m_isOKButtonClick == true)
                {
                    // ダイアログ型Visionに対応する為、共通処理Editedではなく、間引プロパティのないメソッドを呼び出す
                    m_VariableStatusViewModel.EditedExceptUndoRedo();
                    m_isNeedDBClose = false;
                }
                else
                {
                    // On cancel or window close the view is rebuilt from the database's state
                    // after EndSetting.
                    string dbFileName = "";
                    Collection<string> dbTableNameCollection = null;
                    bool isFilteringSetting = false;
                    string currentTableName = "";
                    Action process = () =>
                    {
                        dbFileName = m_VariableStatusViewModel.VariableLib.VariableDataBase.FilePath;
                        dbTableNameCollection = m_VariableStatusViewModel.VariableLib.VariableDataBase.TableNameCollection;
                        isFilteringSetting = m_VariableStatusViewModel.VariableLib.VariableDataBase.IsFilteringSetting;
                        currentTableName = m_VariableStatusViewModel.VariableLib.VariableDataBase.CurrentTableName;
                    };

                    CDtModelTaskFactory.RunNew(m_VariableStatusViewModel.CommonStatusViewModel.DocumentViewModel.DocumentModel.TaskScheduler, process);
                    DBFileName = dbFileName;
                    _dataBaseTableNameCollection = dbTableNameCollection;
                    // Assigned to the field so the database's flag is not written back.
                    _isFilteringSetting = isFilteringSetting;

                    if (!string.IsNullOrEmpty(currentTableName))
                    {
                        // Skipped when ReOpen opened the database, since it is closed just below
                        // in that case.
                        if (m_isNeedDBClose == false)
                        {
                            SelectedTableName = currentTableName;
                            UpdateDataTableOfViewModel();

                            // Filtering stays available only if the reload produced a table;
                            // otherwise the setter also turns the database's filter flag off.
                            if (_dataTable != null)
                            {
                                CanFilteringSetting = true;
                            }
                            else
                            {
                                CanFilteringSetting = false;
                                IsFilteringSetting = false;
                            }
                        }
                    }
                    else
                    {
                        // With no current table the display is emptied and the selection field is
                        // set without a change notification.
                        ClearDisplayData();
                        if (_dataBaseTableNameCollection.Count > 0)
                        {
                            _selectedTableName = _dataBaseTableNameCollection[0];
                        }
                        else
                        {
                            _selectedTableName = String.Empty;
                        }
                    }

                    // Closes the database that ReOpen opened; returning skips the record count and
                    // index refresh below.
                    if (m_isNeedDBClose == true)
                    {
                        DBClose();
                        m_isNeedDBClose = false;
                        return;
                    }

                    // Record count and index are re-read after EndSetting; assigning
                    // SelectedRecordNumber writes the same index back to the database.
                    int recordCount = 0;
                    int recordIndex = 0;
                    action = () =>
                    {
                        recordCount = m_VariableStatusViewModel.VariableLib.VariableDataBase.RecordCount;
                        recordIndex = m_VariableStatusViewModel.VariableLib.VariableDataBase.RecordIndex;
                    };
                    
                    CDtModelTaskFactory.RunNew(m_VariableStatusViewModel.CommonStatusViewModel.DocumentViewModel.DocumentModel.TaskScheduler, action);
                    MaxRecordNumber = recordCount;
                    SelectedRecordNumber = recordIndex;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion // Public Methods

        #region Internal Methods
        /// <summary>
        /// ユーザがレコードを切り替えた時のコレクションの更新
        /// </summary>
        /// <param name="i_recordNumber">切り替えたレコード番号</param>
        internal void UpdateDBFieldCollection(int i_recordNumber)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_recordNumber);

                // Setting the property moves the database's RecordIndex first, so the values read
                // next belong to record i_recordNumber.
                SelectedRecordNumber = i_recordNumber;

                Action action = () =>
                {
                    // The result replaces the value list, which UpdateDataTableOfViewModel also
                    // reads later when it rebuilds the fields.
                    m_selectedDBFieldValueCollection = m_VariableStatusViewModel.VariableLib.VariableDataBase.GetDBFieldValueCollectionAtCurrentRecord();
                };
                    
                    CDtModelTaskFactory.RunNew(m_VariableStatusViewModel.CommonStatusViewModel.DocumentViewModel.DocumentModel.TaskScheduler, action);

                _dbFieldCollection = new Collection<CDtDBField>();

                // Loops over the name list and indexes the type and value lists with the same i,
                // so both are expected to have at least as many entries as there are names.
                for (int i = 0; i < m_selectedDBFieldNameCollection.Count; i++)
                {
                    CDtDBField dBFiled = new CDtDBField(m_selectedDBFieldNameCollection[i], m_selectedDBFieldDataTypeCollection[i].ToString(), m_selectedDBFieldValueCollection[i]);
                    _dbFieldCollection.Add(dBFiled);
                }

                // A new collection was created rather than the old one edited, so the view learns
                // of it only through this notification.
                NotifyPropertyChanged("DBFieldCollection");
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion // Internal Methods

        #region Private Methods
        /// <summary>
        /// IsOpened becomes true only if Open returns without throwing; exceptions pass to the
        /// caller, LoadData, which maps them to messages.
        /// </summary>
        private void DBOpen(string i_dbFilePath)
        {
            Action action = () =>
            {
                m_VariableStatusViewModel.VariableLib.VariableDataBase.Open(i_dbFilePath);
            };
            CDtModelTaskFactory.RunNew(m_VariableStatusViewModel.CommonStatusViewModel.DocumentViewModel.DocumentModel.TaskScheduler, action);
            IsOpened = true;
        }

        /// <summary>
        /// DBファイルとの接続の切断
        /// </summary>
        internal void DBClose()
        {
            Action action = () =>
            {
                m_VariableStatusViewModel.VariableLib.VariableDataBase.Close();
            };
            CDtModelTaskFactory.RunNew(m_VariableStatusViewModel.CommonStatusViewModel.DocumentViewModel.DocumentModel.TaskScheduler, action);
            // Marks the dialog for ReOpen before clearing, so ClearDisplayData turns the filter
            // flag off only in the view and leaves the database's flag alone.
            m_isNeedReOpen = true;
            // This also clears or restores the shown file and table name, depending on whether the
            // database is in setting mode.
            clearDisplayDataAtChangeTable();
            IsOpened = false;
        }

        /// <summary>
        /// 指定したDBファイルの呼び出しと、現在テーブル変数に格納されている値の読み込み
        /// </summary>
        /// <param name="i_dbFilePath"></param>
        private void LoadData(string i_dbFilePath)
        {
            // Every exit, including the early return and each handled error, runs the finally
            // block, which sets CanFilteringSetting and the filter flag from whether a DataTable
            // ended up loaded.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // 引数が空文字だった際の処置
                if (String.IsNullOrEmpty(i_dbFilePath))
                {
                    // Clearing disposes any DataTable, so the finally block then reports filtering
                    // as unavailable.
                    ClearDisplayData();
                    return;
                }

                // 正常なファイルパスを検知した後に、以下を実行
                bool isDBPathChanged = false;
                string dbFilePath = "";
                Action process = () =>
                    {
                        dbFilePath = m_VariableStatusViewModel.VariableLib.VariableDataBase.FilePath;
                    };
                    
                    CDtModelTaskFactory.RunNew(m_VariableStatusViewModel.CommonStatusViewModel.DocumentViewModel.DocumentModel.TaskScheduler, process);
                
                // 現在のDBファイルパスと、引数 i_dbFilePath の値が異なるならば
                if (i_dbFilePath != dbFilePath)
                {
                    // 別DBファイルフラグを建てる
                    isDBPathChanged = true;
                }
                else
                {
                    // For the same path the name is shown before opening; it is set again after
                    // DBOpen either way.
                    DBFileName = i_dbFilePath;
                }

                // DBをOpenする
                DBOpen(i_dbFilePath);
                DBFileName = i_dbFilePath;

                // DB内のテーブル名一覧を取得
                Action action = () =>
                {
                    // The list field is assigned inside the scheduled action and raised by name
                    // afterwards.
                    _dataBaseTableNameCollection = m_VariableStatusViewModel.VariableLib.VariableDataBase.TableNameCollection;
                };
                    
                    CDtModelTaskFactory.RunNew(m_VariableStatusViewModel.CommonStatusViewModel.DocumentViewModel.DocumentModel.TaskScheduler, action);
                NotifyPropertyChanged("DataBaseTableNameCollection");

                // 現在のテーブル名を取得
                string currentTableName = "";
                Action readCurrentTableNameAction = () =>
                {
                    currentTableName = m_VariableStatusViewModel.VariableLib.VariableDataBase.CurrentTableName;
                };
                    
                    CDtModelTaskFactory.RunNew(m_VariableStatusViewModel.CommonStatusViewModel.DocumentViewModel.DocumentModel.TaskScheduler, readCurrentTableNameAction);
                
                // 現在のテーブル名が無い場合、または別DBファイルの場合は、
                // 先頭のテーブルを選択状態にしてフィルターを解除する
                if (string.IsNullOrEmpty(currentTableName) | isDBPathChanged == true)
                {
                    // A new file, or a database with no current table, starts on the first name in
                    // the list, e.g. names A and B select A; an empty list leaves nothing selected
                    // and no table loaded.
                    if (_dataBaseTableNameCollection.Count > 0)
                    {
                        SelectedTableName = _dataBaseTableNameCollection[0];

                        // フィルター解除して、Variableのビューモデルに反映
                        // 続きから設定中の時はダイアログの表示しないので、フィルタ解除の影響がビューモデル(画面)に現れない為
                        // 必ず明示的にフィルタ解除しておく
                        Action clearFilteringAction = () =>
                            {
                                m_VariableStatusViewModel.VariableLib.VariableDataBase.ClearFilteringSetting();
                            };
                        CDtModelTaskFactory.RunNew(m_VariableStatusViewModel.CommonStatusViewModel.DocumentViewModel.DocumentModel.TaskScheduler, clearFilteringAction);
                        // The property setter also writes false to the database, matching the
                        // cleared filter.
                        IsFilteringSetting = false;
                        ChangeTable();
                    }
                    else
                    {
                        SelectedTableName = String.Empty;
                    }
                }
                else
                {
                    // The same file with a known current table keeps that table, and its filter is
                    // not cleared.
                    SelectedTableName = currentTableName;
                    ChangeTable();
                }
                return;
            }
            catch (CDtExtensionException expr)
            {
                CDtVariableEditorDefines.Logger.LogErrorException(expr);
                CDtShowMessageBox.ShowMessageBox("MG_VRE_0004", new[] { CDtVariableEditorDefines.GetMessageID("MG_VRE_0004") });
                return;
            }
            catch (CDtDBFilePasswordLockOrBrokenException expr)
            {
                CDtVariableEditorDefines.Logger.LogErrorException(expr);
                CDtShowMessageBox.ShowMessageBox("MG_VRE_0004", new[] { CDtVariableEditorDefines.GetMessageID("MG_VRE_0004") });
                return;
            }
            catch (CDtAlreadyOpenAnotherProcessException expr3)
            {
                CDtVariableEditorDefines.Logger.LogErrorException(expr3);
                CDtShowMessageBox.ShowMessageBox("MG_VRE_0013", new[] { CDtVariableEditorDefines.GetMessageID("MG_VRE_0013") });
                return;
            }
            catch (CDtFileNotFoundException errEx)
            {
                CDtVariableEditorDefines.Logger.LogErrorException(errEx);
                CDtShowMessageBox.ShowMessageBox("MG_VRE_0006", new[] { CDtVariableEditorDefines.GetMessageID("MG_VRE_0006") });
                return;
            }
            catch (CDtTableNotFoundException expr2)
            {
                CDtVariableEditorDefines.Logger.LogErrorException(expr2);
                CDtShowMessageBox.ShowMessageBox("MG_VRE_0007", new[] { CDtVariableEditorDefines.GetMessageID("MG_VRE_0007") });
                return;
            }
            catch (CDtInvalidOperationException expr2)
            {
                CDtVariableEditorDefines.Logger.LogErrorException(expr2);
                CDtShowMessageBox.ShowMessageBox("MG_VRE_0005", new[] { CDtVariableEditorDefines.GetMessageID("MG_VRE_0005") });
                return;
            }
            catch (CDtOutOfMemoryException expr3)
            {
                CDtVariableEditorDefines.Logger.LogErrorException(expr3);
                CDtShowMessageBox.ShowMessageBox("MG_VRE_0012", new[] { CDtVariableEditorDefines.GetMessageID("MG_VRE_0012") });
                return;
            }
            catch (OutOfMemoryException expr3)
            {
                CDtVariableEditorDefines.Logger.LogErrorException(expr3);
                CDtShowMessageBox.ShowMessageBox("MG_VRE_0012", new[] { CDtVariableEditorDefines.GetMessageID("MG_VRE_0012") });
                return;
            }
            catch (CDtModelRestoreFailedException expr4)
            {
                CDtVariableEditorDefines.Logger.LogErrorException(expr4);
                // Restore failures are logged and passed on to the caller instead of being shown
                // as a message.
                throw;
            }
            catch (CDtAccessDBEngineNotFoundException errEx)
            {
                CDtVariableEditorDefines.Logger.LogErrorException(errEx);
                CDtEAnalysis.dumpUnhandledException(errEx);
                CDtShowMessageBox.ShowMessageBox("MG_VRE_0031", new[] { CDtVariableEditorDefines.GetMessageID("MG_VRE_0031") });
                return;
            }
            catch (Exception errEx)
            {
                // Any other error is logged, dumped through CDtEAnalysis and reported with the
                // general message MG_VRE_0005.
                CDtVariableEditorDefines.Logger.LogErrorException(errEx);
                CDtEAnalysis.dumpUnhandledException(errEx);
                CDtShowMessageBox.ShowMessageBox("MG_VRE_0005", new[] { CDtVariableEditorDefines.GetMessageID("MG_VRE_0005") });
                return;
            }
            finally
            {
                // A loaded DataTable means a table was shown, so filtering becomes available and
                // its flag is taken from the database; otherwise both are turned off in the view
                // only.
                if (_dataTable != null)
                {
                    CanFilteringSetting = true;
                    Action readFilteringSettingAction = () =>
                    {
                        // Assigned to the field inside the action; the notification is raised
                        // separately afterwards.
                        _isFilteringSetting = m_VariableStatusViewModel.VariableLib.VariableDataBase.IsFilteringSetting;
                    };
                    
                    CDtModelTaskFactory.RunNew(m_VariableStatusViewModel.CommonStatusViewModel.DocumentViewModel.DocumentModel.TaskScheduler, readFilteringSettingAction);
                    NotifyPropertyChanged("IsFilteringSetting");
                }
                else
                {
                    CanFilteringSetting = false;
                    _isFilteringSetting = false;
                }

                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 設定ダイアログで表示している文字列を全て消去する
        /// </summary>
        private void ClearDisplayData()
        {
            CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            try
            {
                // Names and counts are reset through their properties so the view is notified;
                // SelectedRecordNumber is left as it is.
                DBFileName = "";
                SelectedTableName = "";
                MaxRecordNumber = 0;

                // The three parallel field lists are emptied in place rather than replaced.
                if (m_selectedDBFieldNameCollection != null)
                {
                    m_selectedDBFieldNameCollection.Clear();
                }
                if (m_selectedDBFieldDataTypeCollection != null)
                {
                    m_selectedDBFieldDataTypeCollection.Clear();
                }
                if (m_selectedDBFieldValueCollection != null)
                {
                    m_selectedDBFieldValueCollection.Clear();
                }
                if (_dbFieldCollection != null)
                {
                    _dbFieldCollection.Clear();
                    // Set to null after clearing, so DBFieldCollection reads as null until a table
                    // is shown again.
                    _dbFieldCollection = null;
                    NotifyPropertyChanged("DBFieldCollection");
                }
                if (_dataBaseTableNameCollection != null)
                {
                    // A fresh empty list replaces the table names; the old list object itself is
                    // not modified.
                    _dataBaseTableNameCollection = new Collection<string>();
                    NotifyPropertyChanged("DataBaseTableNameCollection");
                }
                if (_dataTable != null)
                {
                    // The DataTable is disposed here because this view model owns it.
                    _dataTable.Dispose();
                    _dataTable = null;
                    CanFilteringSetting = false;
                    if (IsFilteringSetting == true)
                    {
                        // When a reopen is pending only the view's flag is reset, so the database
                        // keeps its filter setting for the reopen; otherwise the setter turns it
                        // off in the database too.
                        if (m_isNeedReOpen == true)
                        {
                            _isFilteringSetting = false;
                            NotifyPropertyChanged("IsFilteringSetting");
                        }
                        else
                        {
                            IsFilteringSetting = false;
                        }
                    }
                    NotifyPropertyChanged("CurrentDataTable");
                }

                if (_gridView != null)
                {
                    _gridView.Columns.Clear();
                    NotifyPropertyChanged("CurrentGridView");
                }
                else
                {
                    // With no grid yet an empty one is created, without a notification.
                    _gridView = new GridView();
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// テーブルを変更するときに、その中身のレコード情報を閲覧できるように、フィルタパラメータの設定等,その賜物を反映 <br />
        /// 現在、ビューと関連付けているテーブルを書き換えてバインド
        /// </summary>
        private void ChangeTable()
        {
            // With no selected table nothing happens.
            if (!string.IsNullOrEmpty(_selectedTableName))
            {
                if (SetDataTable() == true)
                {
                    UpdateDataTableOfViewModel();
                }
                else
                {
                    // On a failed table load the display is cleared and the table list is cut down
                    // to the database's current table name.
                    clearDisplayDataAtChangeTable();
                    DisplayTableName();
                }
            }
        }

        /// <summary>
        /// テーブル名一覧に現在のテーブル名のみを表示する
        /// </summary>
        private void DisplayTableName()
        {
            // The list is replaced, not edited, and ends with one entry, or none when the database
            // has no current table.
            _dataBaseTableNameCollection = new Collection<string>();

            string currentTableName = "";
            Action action = () =>
            {
                currentTableName = m_VariableStatusViewModel.VariableLib.VariableDataBase.CurrentTableName;
            };
            
            CDtModelTaskFactory.RunNew(m_VariableStatusViewModel.CommonStatusViewModel.DocumentViewModel.DocumentModel.TaskScheduler, action);
            if (!string.IsNullOrEmpty(currentTableName))
            {
                _dataBaseTableNameCollection.Add(currentTableName);
            }
            NotifyPropertyChanged("DataBaseTableNameCollection");

            SelectedTableName = currentTableName;
        }

        /// <summary>
        /// 選択しているテーブルのフィールドの全体を、パラメータに従いViewのレコードにSelect分を格納する
        /// </summary>
        /// <returns></returns>
        private bool SetDataTable()
        {
            CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            bool isTableSet = false;

            try
            {
                Action action = () =>
                {
                    m_VariableStatusViewModel.VariableLib.VariableDataBase.SetDataTable(_selectedTableName);
                };
                    
                CDtModelTaskFactory.RunNew(m_VariableStatusViewModel.CommonStatusViewModel.DocumentViewModel.DocumentModel.TaskScheduler, action);
                
                // Reached only if RunNew returns without an exception from the database's
                // SetDataTable, which is this method's success signal.
                isTableSet = true;
            }
            catch (CDtTableNotFoundException expr)
            {
                CDtVariableEditorDefines.Logger.LogErrorException(expr);
                CDtShowMessageBox.ShowMessageBox("MG_VRE_0007", new[] { CDtVariableEditorDefines.GetMessageID("MG_VRE_0007") });
            }
            catch (CDtTableErrorException expr)
            {
                CDtVariableEditorDefines.Logger.LogErrorException(expr);
                CDtShowMessageBox.ShowMessageBox("MG_VRE_0005", new[] { CDtVariableEditorDefines.GetMessageID("MG_VRE_0005") });
            }
            catch (CDtOutOfMemoryException expr4)
            {
                CDtVariableEditorDefines.Logger.LogErrorException(expr4);
                CDtShowMessageBox.ShowMessageBox("MG_VRE_0012", new[] { CDtVariableEditorDefines.GetMessageID("MG_VRE_0012") });
            }
            catch (CDtModelRestoreFailedException expr4)
            {
                CDtVariableEditorDefines.Logger.LogErrorException(expr4);
                // Restore failures are rethrown after logging; every other handled error shows a
                // message and yields false.
                throw;
            }
            catch (OutOfMemoryException expr3)
            {
                CDtVariableEditorDefines.Logger.LogErrorException(expr3);
                CDtShowMessageBox.ShowMessageBox("MG_VRE_0012", new[] { CDtVariableEditorDefines.GetMessageID("MG_VRE_0012") });
            }
            catch (Exception errEx)
            {
                CDtVariableEditorDefines.Logger.LogErrorException(errEx);
                CDtShowMessageBox.ShowMessageBox("MG_VRE_0005", new[] { CDtVariableEditorDefines.GetMessageID("MG_VRE_0005") });
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", isTableSet);
            }
            return isTableSet;
        }

        /// <summary>
        /// 選択しているテーブルのフィールドの全体を、パラメータに従いViewのレコードに格納後、VMのレコードに移動させておく
        /// </summary>
        private void UpdateDataTableOfViewModel()
        {
            // Set true only after a DataTable and grid are in place; any other exit, through an
            // error or a return, reaches DBClose in the finally block.
            bool isDataBaseOpen = false;

            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (String.IsNullOrEmpty(SelectedTableName))
                {
                    return;
                }
                int recordCount = 0;
                int recordIndex = 0;
                Collection<string> dbFieldNames = null;
                Collection<Type> dbFieldDataTypes = null;
                Action action = () =>
                {
                    // Count, index, field names and field types are read in one action; the values
                    // of the current record are not re-read here.
                    recordCount = m_VariableStatusViewModel.VariableLib.VariableDataBase.RecordCount;
                    recordIndex = m_VariableStatusViewModel.VariableLib.VariableDataBase.RecordIndex;
                    dbFieldNames = m_VariableStatusViewModel.VariableLib.VariableDataBase.GetDBFieldNameCollection();
                    dbFieldDataTypes = m_VariableStatusViewModel.VariableLib.VariableDataBase.GetDBFieldDataTypeCollection();

                };
                    
                CDtModelTaskFactory.RunNew(m_VariableStatusViewModel.CommonStatusViewModel.DocumentViewModel.DocumentModel.TaskScheduler, action);
                
                MaxRecordNumber = recordCount;
                SelectedRecordNumber = recordIndex;
                m_selectedDBFieldNameCollection = dbFieldNames;
                m_selectedDBFieldDataTypeCollection = dbFieldDataTypes;

                _dbFieldCollection = new Collection<CDtDBField>();
                for (int i = 0; i < m_selectedDBFieldNameCollection.Count; i++)
                {
                    string fieldValue = "";
                    // The value list may be shorter, for example left from an earlier record or
                    // just cleared; missing entries show as an empty string, so three names with
                    // no values give three fields with empty values.
                    if (m_selectedDBFieldValueCollection.Count > i)
                    {
                        fieldValue = m_selectedDBFieldValueCollection[i];
                    }
                    CDtDBField dBFiled = new CDtDBField(m_selectedDBFieldNameCollection[i], m_selectedDBFieldDataTypeCollection[i].ToString(),fieldValue);
                    _dbFieldCollection.Add(dBFiled);
                }

                NotifyPropertyChanged("DBFieldCollection");
                
                if (_dataTable != null)
                {
                    // The previous DataTable is disposed before the database's new one replaces
                    // it.
                    _dataTable.Dispose();
                }

                DataTable dataTable = null;
                    
                action = () =>
                {
                    dataTable = m_VariableStatusViewModel.VariableLib.VariableDataBase.GetDataTable();
                };
                CDtModelTaskFactory.RunNew(m_VariableStatusViewModel.CommonStatusViewModel.DocumentViewModel.DocumentModel.TaskScheduler, action);
                CurrentDataTable = dataTable;
                
                // A null table from the database leaves isDataBaseOpen false, so the finally block
                // closes the database.
                if (_dataTable == null)
                {
                    return;
                }
                // Grid columns are rebuilt from the new table's columns.
                CurrentGridView = UIUtility.MakeGridView(_dataTable);
                isDataBaseOpen = true;
            }
            catch (CDtFileNotFoundException errEx)
            {
                CDtVariableEditorDefines.Logger.LogErrorException(errEx);
                CDtShowMessageBox.ShowMessageBox("MG_VRE_0006", new[] { CDtVariableEditorDefines.GetMessageID("MG_VRE_0006") });
            }
            catch (CDtTableNotFoundException expr2)
            {
                CDtVariableEditorDefines.Logger.LogErrorException(expr2);
                CDtShowMessageBox.ShowMessageBox("MG_VRE_0007", new[] { CDtVariableEditorDefines.GetMessageID("MG_VRE_0007") });
            }
            catch (CDtInvalidOperationException expr3)
            {
                CDtVariableEditorDefines.Logger.LogErrorException(expr3);
                CDtShowMessageBox.ShowMessageBox("MG_VRE_0005", new[] { CDtVariableEditorDefines.GetMessageID("MG_VRE_0005") });
            }
            catch (CDtArgumentException expr4)
            {
                CDtVariableEditorDefines.Logger.LogErrorException(expr4);
                CDtShowMessageBox.ShowMessageBox("MG_VRE_0005", new[] { CDtVariableEditorDefines.GetMessageID("MG_VRE_0005") });
            }
            catch (CDtOutOfMemoryException expr5)
            {
                CDtVariableEditorDefines.Logger.LogErrorException(expr5);
                CDtShowMessageBox.ShowMessageBox("MG_VRE_0012", new[] { CDtVariableEditorDefines.GetMessageID("MG_VRE_0012") });
            }
            catch (CDtAlreadyOpenAnotherProcessException expr6)
            {
                CDtVariableEditorDefines.Logger.LogErrorException(expr6);
                CDtShowMessageBox.ShowMessageBox("MG_VRE_0013", new[] { CDtVariableEditorDefines.GetMessageID("MG_VRE_0013") });
            }
            catch (OutOfMemoryException expr7)
            {
                CDtVariableEditorDefines.Logger.LogErrorException(expr7);
                CDtShowMessageBox.ShowMessageBox("MG_VRE_0012", new[] { CDtVariableEditorDefines.GetMessageID("MG_VRE_0012") });
            }
            catch (Exception errEx)
            {
                CDtVariableEditorDefines.Logger.LogErrorException(errEx);
                CDtShowMessageBox.ShowMessageBox("MG_VRE_0003", new[] { "MG_VRE_0003" });
            }
            finally
            {
                // DBClose also marks the dialog for ReOpen and clears or restores the display.
                if (isDataBaseOpen == false)
                {
                    DBClose();
                }
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// レコード数を現在の数で更新
        /// 削除レコード等により、最大レコードを超えた時は選択レコード番号も変更する
        /// </summary>
        private void UpdataRecordNumber()
        {
            int recordCount = 0;
            int recordIndex = 0;
            Action action = () =>
            {
                recordCount = m_VariableStatusViewModel.VariableLib.VariableDataBase.RecordCount;
                recordIndex = m_VariableStatusViewModel.VariableLib.VariableDataBase.RecordIndex;
            };
            
            CDtModelTaskFactory.RunNew(m_VariableStatusViewModel.CommonStatusViewModel.DocumentViewModel.DocumentModel.TaskScheduler, action);
            MaxRecordNumber = recordCount;
            // Clamps the index into the new count: with 5 records and index 7 it becomes 4 and is
            // written back to the database; with 0 records it becomes 0; with 5 records and index
            // 2 nothing is written.
            if (MaxRecordNumber <= recordIndex)
            {
                if (MaxRecordNumber != 0)
                {
                    recordIndex = MaxRecordNumber - 1;
                }
                else
                {
                    recordIndex = 0;
                }
                action = () =>
                {
                    m_VariableStatusViewModel.VariableLib.VariableDataBase.RecordIndex = recordIndex;
                };
                
                CDtModelTaskFactory.RunNew(m_VariableStatusViewModel.CommonStatusViewModel.DocumentViewModel.DocumentModel.TaskScheduler, action);
            }
            // The setter writes the index to the database again, even when it is unchanged.
            SelectedRecordNumber = recordIndex;
        }

        /// <summary>
        /// テーブルを変更するときに呼び出すメソッドで、データベース設定中か否かを調べて、
        /// それに応じて表示するデータをクリアする。
        /// </summary>
        private void clearDisplayDataAtChangeTable()
        {
            bool isSettingNow = false;
            Action action = () =>
            {
                isSettingNow = m_VariableStatusViewModel.VariableLib.VariableDataBase.SettingNow;
            };
            
            
            CDtModelTaskFactory.RunNew(m_VariableStatusViewModel.CommonStatusViewModel.DocumentViewModel.DocumentModel.TaskScheduler, action);
            // During setting the display is cleared and the database's file path is dropped as
            // well.
            if (isSettingNow == true)
            {
                ClearDisplayData();
                action = () =>
                {
                    m_VariableStatusViewModel.VariableLib.VariableDataBase.ClearFilePath();
                };
                
                CDtModelTaskFactory.RunNew(m_VariableStatusViewModel.CommonStatusViewModel.DocumentViewModel.DocumentModel.TaskScheduler, action);
            }
            else
            {
                // Outside setting the dialog is marked for ReOpen, and after clearing, the file
                // and table names are read back from the database so they stay visible.
                m_isNeedReOpen = true;
                ClearDisplayData();
                string dbFilePath = "";
                string currentTableName = "";
                action = () =>
                {
                    dbFilePath = m_VariableStatusViewModel.VariableLib.VariableDataBase.FilePath;
                    currentTableName = m_VariableStatusViewModel.VariableLib.VariableDataBase.CurrentTableName;
                };
                
                CDtModelTaskFactory.RunNew(m_VariableStatusViewModel.CommonStatusViewModel.DocumentViewModel.DocumentModel.TaskScheduler, action);
                DBFileName = dbFilePath;
                SelectedTableName = currentTableName;
            }
        }
        #endregion // Private Methods
    }
}
