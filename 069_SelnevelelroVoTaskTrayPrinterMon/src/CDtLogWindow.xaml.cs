/*
 * Runs a single log window, created once and then hidden or shown, that lists print, fax-send and
 * fax-receive history in three sortable, filterable lists. GetInstance creates the window on first
 * use. Show passes the message callbacks to the view model. On the first call it also sets up the
 * optional fax-address columns and restores the saved sizes, then sets the DataContext and may
 * raise a one-time trace-error notice. Clicking a column header sends the click to a sort method
 * for that list. Each list keeps its own last-sorted column and direction and moves the arrow
 * header template between columns. A filter callback keeps only the rows whose printer matches
 * that list's combo box selection. Closing the window hides it, so the same instance and all its
 * state are reused.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.TaskTray.Gadget;
using Selnevel.elroVo.TaskTray.Utility;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CDtTaskTrayUtility = Selnevel.elroVo.TaskTray.DocumentMonitor.CDtTaskTrayUtility;

namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// ログウィンドウクラス
    /// </summary>
    public partial class CDtLogWindow
    {
        /// <summary>
        /// モジュールID。
        /// </summary>
        private const String s_moduleId = "TPM";

        #region フィールド

        /// <summary>
        /// ロガー
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger(s_moduleId);

        /// <summary>
        /// ログウィンドウオブジェクト
        /// </summary>
        private static CDtLogWindow s_logWindow = null;

        /// <summary>
        /// インスタンス表示中フラグ
        /// </summary>
        private bool m_isShown = false;

        /// <summary>
        /// 直近でソートしたカラム
        /// </summary>
        private GridViewColumn m_lastSortedColumnPrint = null;

        /// <summary>
        /// 直近で設定したソート方向
        /// </summary>
        private ListSortDirection m_lastSortDirectionPrint = ListSortDirection.Descending;

        /// <summary>
        /// 直近でソートしたカラム
        /// </summary>
        private GridViewColumn m_lastSortedColumnFaxSend = null;

        /// <summary>
        /// 直近で設定したソート方向
        /// </summary>
        private ListSortDirection m_lastSortDirectionFaxSend = ListSortDirection.Descending;

        /// <summary>
        /// 直近でソートしたカラム
        /// </summary>
        private GridViewColumn m_lastSortedColumnFaxRecieve = null;

        /// <summary>
        /// 直近で設定したソート方向
        /// </summary>
        private ListSortDirection m_lastSortDirectionFaxRecieve = ListSortDirection.Descending;

        /// <summary>
        /// Index at which the destination-name column is put back into the fax-send grid when fax
        /// addresses are shown again. setFaxAddressColumn overwrites it with the column's current
        /// index each time the columns are hidden, and falls back to 5 when the column was not in
        /// the grid. For example, if the user dragged the column to index 2, hiding records 2 and
        /// showing inserts it at Math.Min(2, column count).
        /// </summary>
        private int m_indexFaxSendDestinationName = 5;
        /// <summary>
        /// Same role for the company-name column, with a fallback of 6 when the column is absent at
        /// hide time.
        /// </summary>
        private int m_indexFaxSendCompanyName = 6;
        /// <summary>
        /// Same role for the department-name column, with a fallback of 7 when the column is absent
        /// at hide time.
        /// </summary>
        private int m_indexFaxSendDepartmentName = 7;

        /// <summary>
        /// Set from outside through SetOnNotifyTraceError. While it is true, a call to Show
        /// displays the trace error message unless it has already been displayed.
        /// </summary>
        private bool m_onNotifyTraceError = false;
        /// <summary>
        /// Becomes true once the trace error message has been shown, so later Show calls on this
        /// instance skip it even though m_onNotifyTraceError stays true. Nothing in this class
        /// resets it.
        /// </summary>
        private bool m_isNotifiedTraceError = false;

        #endregion

        #region プロパティ

        /// <summary>
        /// インスタンス表示中フラグ公開プロパティ
        /// </summary>
        public bool IsShown
        {
            // Becomes true on the first Show and stays true after the close handler hides the
            // window, because nothing in this class sets it back to false. Show uses it to choose
            // between first-time setup and simply re-activating the window.
            get { return m_isShown; }
        }

        /// <summary>
        /// Only records the flag. The message box itself appears during the next Show, through
        /// showMessageIfNotifyTraceError.
        /// </summary>
        public void SetOnNotifyTraceError(bool i_value)
        {
            m_onNotifyTraceError = i_value;
        }

        public bool IsDisplayFaxDestination
        {
            // Relies on the check box holding true or false. A null IsChecked would make
            // Nullable.Value throw.
            get { return checkBoxDisplayFaxAddress.IsChecked.Value; }
            // There is no separate backing field: the check box state is the stored value, so
            // reading and writing always agree with what the user sees.
            set { checkBoxDisplayFaxAddress.IsChecked = value; }
        }
        #endregion

        #region コンストラクタ・デストラクタ

        /// <summary>
        /// ログウィンドウクラスのコンストラクタ
        /// </summary>
        private CDtLogWindow()
        {
            // The constructor is private, so the only way to get an instance is GetInstance, which
            // keeps one shared window.
            try
            {
                // The start and end log entries name the method through reflection as
                // "DeclaringType.Method".
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Builds the controls declared in XAML. Every named column, list view, combo box
                // and check box used by the other methods exists only after this call.
                InitializeComponent();
            }
            finally
            {
                // Sits in finally, so the end entry is written even when InitializeComponent
                // throws.
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// インスタンスの取得
        /// </summary>
        /// <returns>ログウィンドウクラスのインスタンス</returns>
        public static CDtLogWindow GetInstance()
        {
            // Creates the window only on the first call. Later calls return the same object, so
            // the sort state, saved column positions and notification flags carry over from one
            // hide/show cycle to the next.
            if (null == s_logWindow)
            {
                s_logWindow = new CDtLogWindow();
            }
            return s_logWindow;
        }
        #endregion

        #region イベント

        #region ウィンドウラインハンドラ

        /// <summary>
        /// 表示イベント
        /// </summary>
        /// <param name="dataContext">ウィンドウのContextオブジェクト</param>
        public void Show(CDtLogViewModel dataContext)
        {
            // A null view model makes the call return at once, without logging, showing or
            // re-activating anything.
            if (null == dataContext)
                return;

            s_logger.LogCommand("Log_Window_Open.", "isShown=[{0}]", m_isShown);
            // The first display runs the one-time setup. Later calls only restore and bring
            // forward a window that is minimized or hidden by windowClosingEventHandler.
            if (!m_isShown)
            {
                // Passes both showMessage overloads to the view model as callbacks: the
                // one-argument notice for a log that could not be read, and the three-argument
                // clear confirmation that returns the user's answer.
                dataContext.SetMessageDelegate(showMessage, showMessage);
                // Applies the fax-address check box to the fax-send columns before the sizes are
                // loaded. Any column it inserts gets width 100 if its width was NaN, and
                // loadUISettingInfo then overwrites that with the saved width.
                setFaxAddressColumn();
                // Restores the saved window and column sizes on the first display only. On later
                // Show calls the window keeps whatever sizes the user set while it was open.
                loadUISettingInfo();
                // s_logWindow is the same object as this whenever the caller got the window
                // through GetInstance.
                s_logWindow.Show();
                m_isShown = true;
            }
            else
            {
                // Un-minimizes the window before making it visible, so a minimized window does not
                // stay on the taskbar only.
                s_logWindow.WindowState = System.Windows.WindowState.Normal;
                // Undoes the Hide performed by windowClosingEventHandler.
                s_logWindow.Visibility = System.Windows.Visibility.Visible;
                s_logWindow.Activate();
            }
            //DataContext(BindingSourceの設定)は必ずウィンドウ表示後に行わなければならない。
            s_logWindow.DataContext = dataContext;

            // Runs after the window is visible and bound, so the message box passes an owner
            // window that is already on screen.
            showMessageIfNotifyTraceError();

            // Makes the first row of the list for the view model's selected log type the current
            // item. The order of the current view decides which row that is.
            moveCurrentItemToFirst(dataContext.SelectedLogType);
        }

        /// <summary>
        /// Handles a change of the fax-address check box. Before the first Show, it only adds or
        /// removes the columns: no message is shown and nothing is saved.
        /// </summary>
        private void displayFaxAddressCheckedEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (m_isShown)
                {
                    // The message box appears only when the columns are being turned on. Turning
                    // them off saves the setting silently.
                    if (IsDisplayFaxDestination)
                    {
                        // This overload passes no owner window, unlike the other message boxes in
                        // this class, which pass this.
                        CDtTaskTrayUtility.ShowMessageBox("MG_TPM_0013", "TPM600008");
                    }
                    // A failure to read or save the setting is logged and swallowed, so the
                    // columns below are still updated to match the check box.
                    try
                    {
                        // Reads the whole stored setting, changes only IsDisplayFaxAddress, and
                        // writes the object back, so the other values go back as they were read.
                        CDtSettingInfoHandler handler = new CDtSettingInfoHandler();
                        var taskTraySettingInfo = handler.ReadSettingInfo();
                        taskTraySettingInfo.IsDisplayFaxAddress = IsDisplayFaxDestination;
                        handler.SaveSettingInfo(taskTraySettingInfo);
                    }
                    catch (Exception ex)
                    {
                        s_logger.LogErrorException(ex);
                    }
                }
                // Runs whether or not the window has been shown, so the grid always follows the
                // check box.
                setFaxAddressColumn();
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Adds or removes the three optional fax-send columns according to the check box. Removed
        /// columns stay referenced by their fields, so their widths and header templates survive
        /// until they are inserted again.
        /// </summary>
        private void setFaxAddressColumn()
        {
            GridView gridViewFaxSend = FaxSendView;
            if (IsDisplayFaxDestination)
            {
                // A NaN width is WPF's auto-size value. It is replaced with a fixed 100 so a
                // column inserted again starts at a set width.
                if (columnFaxSendDestinationName.Width.Equals(Double.NaN)) columnFaxSendDestinationName.Width = 100;
                if (columnFaxSendCompanyName.Width.Equals(Double.NaN)) columnFaxSendCompanyName.Width = 100;
                if (columnFaxSendDepartmentName.Width.Equals(Double.NaN)) columnFaxSendDepartmentName.Width = 100;

                // IndexOf returns -1 when the column is not in the grid. Inserting only in that
                // case keeps each column from appearing twice.
                if (gridViewFaxSend.Columns.IndexOf(columnFaxSendDestinationName) == -1)
                {
                    // Math.Min keeps the saved index within range for Insert. Inserting in the
                    // order destination, company, department rebuilds the saved layout: with saved
                    // indices 5, 6 and 7 and five other columns, destination goes in at 5, then
                    // company at 6, then department at 7.
                    gridViewFaxSend.Columns.Insert(Math.Min(m_indexFaxSendDestinationName, gridViewFaxSend.Columns.Count), columnFaxSendDestinationName);
                }
                if (gridViewFaxSend.Columns.IndexOf(columnFaxSendCompanyName) == -1)
                {
                    gridViewFaxSend.Columns.Insert(Math.Min(m_indexFaxSendCompanyName, gridViewFaxSend.Columns.Count), columnFaxSendCompanyName);
                }
                if (gridViewFaxSend.Columns.IndexOf(columnFaxSendDepartmentName) == -1)
                {
                    gridViewFaxSend.Columns.Insert(Math.Min(m_indexFaxSendDepartmentName, gridViewFaxSend.Columns.Count), columnFaxSendDepartmentName);
                }
            }
            else
            {
                // All three positions are read before any column is removed, so each index refers
                // to the full layout that the show branch rebuilds.
                m_indexFaxSendDestinationName = gridViewFaxSend.Columns.IndexOf(columnFaxSendDestinationName);
                if (m_indexFaxSendDestinationName == -1)
                {
                    // The fallback applies when the column was already out of the grid, for
                    // example when hiding is requested twice in a row.
                    m_indexFaxSendDestinationName = 5;
                }
                m_indexFaxSendCompanyName = gridViewFaxSend.Columns.IndexOf(columnFaxSendCompanyName);
                if (m_indexFaxSendCompanyName == -1)
                {
                    m_indexFaxSendCompanyName = 6;
                }
                m_indexFaxSendDepartmentName = gridViewFaxSend.Columns.IndexOf(columnFaxSendDepartmentName);
                if (m_indexFaxSendDepartmentName == -1)
                {
                    m_indexFaxSendDepartmentName = 7;
                }

                // Remove leaves the collection unchanged when the column is already absent, so
                // hiding columns that are already hidden only resets the indices.
                gridViewFaxSend.Columns.Remove(columnFaxSendDestinationName);
                gridViewFaxSend.Columns.Remove(columnFaxSendCompanyName);
                gridViewFaxSend.Columns.Remove(columnFaxSendDepartmentName);
            }
        }

        /// <summary>
        /// Copies the current window size and every column width into a new settings object and
        /// hands it to CDtUISettingHandler. The three optional fax columns are included even while
        /// hidden, because their objects still hold widths. Callers decide when to save;
        /// loadUISettingInfo reads the same values back.
        /// </summary>
        public void SaveUISettingInfo()
        {
            //ウィンドウのサイズをレジストリに格納して保存
            CDtTaskTrayUISettingInfo uiSettingInfo = new CDtTaskTrayUISettingInfo();


            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // These are the window's Width and Height properties. If this method runs before
                // the window is sized, they can still be NaN.
                uiSettingInfo.HistoryWindowWidth = this.Width;
                uiSettingInfo.HistoryWindowHeight = this.Height;

                uiSettingInfo.HistoryPrintColumnIconWidth = columnPrintIcon.Width;
                uiSettingInfo.HistoryPrintColumnStatusWidth = columnPrintStatus.Width;
                uiSettingInfo.HistoryPrintColumnDocumentWidth = columnPrintDocument.Width;
                uiSettingInfo.HistoryPrintColumnPrinterWidth = columnPrintPrinter.Width;
                uiSettingInfo.HistoryPrintColumnTimeWidth = columnPrintTime.Width;

                uiSettingInfo.HistoryFaxSendColumnIconWidth = columnFaxSendIcon.Width;
                uiSettingInfo.HistoryFaxSendColumnStatusWidth = columnFaxSendStatus.Width;
                uiSettingInfo.HistoryFaxSendColumnDocumentWidth = columnFaxSendDocument.Width;
                uiSettingInfo.HiistoryFaxSendColumnPrinterWidth = columnFaxSendPrinter.Width;
                uiSettingInfo.HistoryFaxSendColumnDialWidth = columnFaxSendDial.Width;
                uiSettingInfo.HistoryFaxSendColumnTimeWidth = columnFaxSendTime.Width;
                // The hidden optional columns still report the widths they had when removed.
                uiSettingInfo.HistoryFaxSendColumnDestinationNameWidth = columnFaxSendDestinationName.Width;
                uiSettingInfo.HistoryFaxSendColumnCompanyNameWidth = columnFaxSendCompanyName.Width;
                uiSettingInfo.HistoryFaxSendColumnDepartmentNameWidth = columnFaxSendDepartmentName.Width;

                uiSettingInfo.HistoryFaxReceiveColumnIconWidth = columnFaxRecieveIcon.Width;
                uiSettingInfo.HistoryFaxReceiveColumnTimeWidth = columnFaxRecieveTime.Width;
                uiSettingInfo.HistoryFaxReceiveColumnPrinterWidth = columnFaxRecievePrinter.Width;

                // If an earlier assignment throws, nothing is saved, and the finally block logs
                // whatever values the new object holds.
                CDtUISettingHandler.SaveUISettingInfo(uiSettingInfo);
            }
            finally
            {
                // Formats the logged size with the invariant culture, so the decimal separator
                // does not depend on the user's locale.
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "WindowWidth=[{0}] WindowHeight=[{1}]",
                    uiSettingInfo.HistoryWindowWidth.ToString(CultureInfo.InvariantCulture),
                    uiSettingInfo.HistoryWindowHeight.ToString(CultureInfo.InvariantCulture));
            }
        }
        /// <summary>
        /// The reverse of SaveUISettingInfo, with the same property-to-column mapping, including
        /// the HiistoryFaxSendColumnPrinterWidth property as named. It has no catch, so an
        /// exception from ReadSetting or an assignment leaves Show before the window is displayed.
        /// </summary>
        private void loadUISettingInfo()
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The values are applied as read, with no range check, so a NaN width in the
                // stored setting makes that column auto-sized.
                CDtTaskTrayUISettingInfo uiSettingInfo = CDtUISettingHandler.ReadSetting();

                {
                    // Sets the window size before its first Show, since loadUISettingInfo runs
                    // only from the first-display branch.
                    this.Width = uiSettingInfo.HistoryWindowWidth;
                    this.Height = uiSettingInfo.HistoryWindowHeight;

                    columnPrintIcon.Width = uiSettingInfo.HistoryPrintColumnIconWidth;
                    columnPrintStatus.Width = uiSettingInfo.HistoryPrintColumnStatusWidth;
                    columnPrintDocument.Width = uiSettingInfo.HistoryPrintColumnDocumentWidth;
                    columnPrintPrinter.Width = uiSettingInfo.HistoryPrintColumnPrinterWidth;
                    columnPrintTime.Width = uiSettingInfo.HistoryPrintColumnTimeWidth;

                    columnFaxSendIcon.Width = uiSettingInfo.HistoryFaxSendColumnIconWidth;
                    columnFaxSendStatus.Width = uiSettingInfo.HistoryFaxSendColumnStatusWidth;
                    columnFaxSendDocument.Width = uiSettingInfo.HistoryFaxSendColumnDocumentWidth;
                    columnFaxSendPrinter.Width = uiSettingInfo.HiistoryFaxSendColumnPrinterWidth;
                    columnFaxSendDial.Width = uiSettingInfo.HistoryFaxSendColumnDialWidth;
                    columnFaxSendTime.Width = uiSettingInfo.HistoryFaxSendColumnTimeWidth;
                    // Widths are assigned to the optional columns even when they are not in the
                    // grid. They take effect once setFaxAddressColumn inserts them, which replaces
                    // only NaN widths with 100.
                    columnFaxSendDestinationName.Width = uiSettingInfo.HistoryFaxSendColumnDestinationNameWidth;
                    columnFaxSendCompanyName.Width = uiSettingInfo.HistoryFaxSendColumnCompanyNameWidth;
                    columnFaxSendDepartmentName.Width = uiSettingInfo.HistoryFaxSendColumnDepartmentNameWidth;

                    // The fax-receive list has only these three columns, matching the three
                    // receive widths that SaveUISettingInfo stores.
                    columnFaxRecieveIcon.Width = uiSettingInfo.HistoryFaxReceiveColumnIconWidth;
                    columnFaxRecieveTime.Width = uiSettingInfo.HistoryFaxReceiveColumnTimeWidth;
                    columnFaxRecievePrinter.Width = uiSettingInfo.HistoryFaxReceiveColumnPrinterWidth;
                }

            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Any log type other than these three leaves all three lists unchanged.
        /// </summary>
        private void moveCurrentItemToFirst(DtMonitorLogType i_logType)
        {
            if (i_logType == DtMonitorLogType.Print)
            {
                // Items is the list view's ItemCollection, so this moves the current position
                // within the filtered and sorted view.
                listViewPrint.Items.MoveCurrentToFirst();
            }
            else if (i_logType == DtMonitorLogType.FaxSend)
            {
                listViewFaxSend.Items.MoveCurrentToFirst();
            }
            else if (i_logType == DtMonitorLogType.FaxReceive)
            {
                listViewFaxRecieve.Items.MoveCurrentToFirst();
            }
        }
        #endregion

        #region リストソートカスタマイズハンドラ
        /// <summary>
        /// ソートイベント-印刷
        /// ・ヘッダの▲▼表示
        /// ・ストラテジに応じたソート
        /// </summary>
        /// <param name="clickedColumn">クリックされたカラム</param>
        private void setSortPrint(GridViewColumn clickedColumn)
        {
            // Every click rebuilds the print list's sort from scratch. It applies a primary key
            // for the clicked column, with DocumentName ascending as the tie-breaker, except on
            // the document column itself. clickedColumn must be non-null; the header click handler
            // checks this.
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "clickedColumn=[{0}]", clickedColumn.ToString());

            // Gets the collection view whose SortDescriptions set the row order shown in the print
            // list.
            ICollectionView view = CollectionViewSource.GetDefaultView(listViewPrint.ItemsSource);

            // Clearing first means the descriptions added below replace the previous sort instead
            // of adding to it.
            view.SortDescriptions.Clear();

            // Before the first click, the list counts as sorted by time descending. A first click
            // on the time column therefore switches to ascending, and a first click on any other
            // column starts at ascending through the else branch.
            if (null == m_lastSortedColumnPrint)
            {
                //初期値は印刷日時、降順とする
                m_lastSortedColumnPrint = columnPrintTime;
                m_lastSortDirectionPrint = ListSortDirection.Descending;
            }

            //表示中のカラムはいったん、▲も▼表示を消す
            m_lastSortedColumnPrint.HeaderTemplate = Resources["HeaderTemplateNromal"] as DataTemplate;

            // Clicking the same column again flips the one stored direction, which is shared by
            // all columns of this list.
            if (m_lastSortedColumnPrint == clickedColumn)
            {
                // Status and icon both sort by Status but count as different columns: clicking
                // icon after status takes the new-column branch and restarts at ascending.
                if ((clickedColumn == columnPrintStatus) || (clickedColumn == columnPrintIcon))
                {
                    if (m_lastSortDirectionPrint == ListSortDirection.Descending)
                    {
                        view.SortDescriptions.Add(new SortDescription("Status", ListSortDirection.Ascending));
                        // Rows with equal status are ordered by document name ascending, whichever
                        // way Status runs.
                        view.SortDescriptions.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                        m_lastSortDirectionPrint = ListSortDirection.Ascending;
                    }
                    else if (m_lastSortDirectionPrint == ListSortDirection.Ascending)
                    {
                        view.SortDescriptions.Add(new SortDescription("Status", ListSortDirection.Descending));
                        view.SortDescriptions.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                        m_lastSortDirectionPrint = ListSortDirection.Descending;
                    }
                }
                else if (clickedColumn == columnPrintDocument)
                {
                    // The document column uses DocumentName as its only key, so no tie-breaker is
                    // added.
                    if (m_lastSortDirectionPrint == ListSortDirection.Descending)
                    {
                        view.SortDescriptions.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                        m_lastSortDirectionPrint = ListSortDirection.Ascending;
                    }
                    else if (m_lastSortDirectionPrint == ListSortDirection.Ascending)
                    {
                        view.SortDescriptions.Add(new SortDescription("DocumentName", ListSortDirection.Descending));
                        m_lastSortDirectionPrint = ListSortDirection.Descending;
                    }
                }
                else if (clickedColumn == columnPrintPrinter)
                {
                    if (m_lastSortDirectionPrint == ListSortDirection.Descending)
                    {
                        view.SortDescriptions.Add(new SortDescription("Printer", ListSortDirection.Ascending));
                        view.SortDescriptions.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                        m_lastSortDirectionPrint = ListSortDirection.Ascending;
                    }
                    else if (m_lastSortDirectionPrint == ListSortDirection.Ascending)
                    {
                        view.SortDescriptions.Add(new SortDescription("Printer", ListSortDirection.Descending));
                        view.SortDescriptions.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                        m_lastSortDirectionPrint = ListSortDirection.Descending;
                    }
                }
                else if (clickedColumn == columnPrintTime)
                {
                    // Sorts on CompletionTime, with DocumentName ascending as the tie-breaker in
                    // both directions.
                    if (m_lastSortDirectionPrint == ListSortDirection.Descending)
                    {
                        view.SortDescriptions.Add(
                             new SortDescription("CompletionTime", ListSortDirection.Ascending));
                        view.SortDescriptions.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                        m_lastSortDirectionPrint = ListSortDirection.Ascending;
                    }
                    else if (m_lastSortDirectionPrint == ListSortDirection.Ascending)
                    {
                        view.SortDescriptions.Add(
                            new SortDescription("CompletionTime", ListSortDirection.Descending));
                        view.SortDescriptions.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                        m_lastSortDirectionPrint = ListSortDirection.Descending;
                    }
                }
            }
            else
            {
                // Switching to another column always starts at ascending, whatever the direction
                // of the previous column. A column matching none of the cases adds no key, so the
                // rows fall back to source order while an arrow is still drawn.
                if ((clickedColumn == columnPrintStatus) || (clickedColumn == columnPrintIcon))
                {
                    view.SortDescriptions.Add(new SortDescription("Status", ListSortDirection.Ascending));
                    view.SortDescriptions.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                    m_lastSortDirectionPrint = ListSortDirection.Ascending;
                }
                else if (clickedColumn == columnPrintDocument)
                {
                    view.SortDescriptions.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                    m_lastSortDirectionPrint = ListSortDirection.Ascending;
                }
                else if (clickedColumn == columnPrintPrinter)
                {
                    view.SortDescriptions.Add(new SortDescription("Printer", ListSortDirection.Ascending));
                    view.SortDescriptions.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                    m_lastSortDirectionPrint = ListSortDirection.Ascending;
                }
                else if (clickedColumn == columnPrintTime)
                {
                    view.SortDescriptions.Add(
                   new SortDescription("CompletionTime", ListSortDirection.Ascending));
                    view.SortDescriptions.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                    m_lastSortDirectionPrint = ListSortDirection.Ascending;
                }
            }

            //表示カラムにソート方向を表示
            if (m_lastSortDirectionPrint == ListSortDirection.Ascending)
            {
                clickedColumn.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;
            }
            else
            {
                clickedColumn.HeaderTemplate = Resources["HeaderTemplateArrowDown"] as DataTemplate;
            }
            // Remembers the column, so the next click can tell a repeat click from a new column.
            m_lastSortedColumnPrint = clickedColumn;

            s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Used only by setSortFaxSend on a repeat click. It flips m_lastSortDirectionFaxSend and
        /// adds the keys. For example, clicking Dial three times gives Dial ascending, then Dial
        /// descending, then Dial ascending, each with DocumentName ascending as the tie-breaker.
        /// </summary>
        private void setSortDirection(ICollectionView i_collectionView, GridViewColumn i_clickedColumn, String i_propertyName)
        {
            if (m_lastSortDirectionFaxSend == ListSortDirection.Descending)
            {
                // For the document column the primary key is skipped, so the DocumentName entry
                // below is its only key and no duplicate is added.
                if (i_clickedColumn != columnFaxSendDocument)
                {
                    i_collectionView.SortDescriptions.Add(new SortDescription(i_propertyName, ListSortDirection.Ascending));
                }
                // DocumentName ascending serves as the tie-breaker for other columns and as the
                // sole key for the document column.
                i_collectionView.SortDescriptions.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                m_lastSortDirectionFaxSend = ListSortDirection.Ascending;
            }
            else if (m_lastSortDirectionFaxSend == ListSortDirection.Ascending)
            {
                // When the direction flips to descending, the primary key turns descending but the
                // DocumentName tie-breaker stays ascending. Only the document column sorts
                // DocumentName descending.
                if (i_clickedColumn != columnFaxSendDocument)
                {
                    i_collectionView.SortDescriptions.Add(new SortDescription(i_propertyName, ListSortDirection.Descending));
                    i_collectionView.SortDescriptions.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                }
                else
                {
                    i_collectionView.SortDescriptions.Add(new SortDescription("DocumentName", ListSortDirection.Descending));
                }
                m_lastSortDirectionFaxSend = ListSortDirection.Descending;
            }
        }

        /// <summary>
        /// ソートイベント-FAX送信
        /// </summary>
        /// <param name="clickedColumn">クリックされたカラム</param>
        private void setSortFaxSend(GridViewColumn clickedColumn)
        {
            // Follows the same pattern as setSortPrint. Repeat clicks go to setSortDirection with
            // the property name of the clicked column, and new columns start ascending here with
            // DocumentName as the tie-breaker. The three optional address columns can be sorted
            // only while they are in the grid to be clicked.
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "clickedColumn=[{0}]", clickedColumn.ToString());

            // Gets the collection view that controls the order of the fax-send list.
            ICollectionView view = CollectionViewSource.GetDefaultView(listViewFaxSend.ItemsSource);

            // Clearing first makes the keys added below the whole sort.
            view.SortDescriptions.Clear();

            // Before the first click, the list counts as sorted by time descending, so a first
            // click on the time column goes to ascending.
            if (null == m_lastSortedColumnFaxSend)
            {
                //初期値は日時、降順とする
                m_lastSortedColumnFaxSend = columnFaxSendTime;
                m_lastSortDirectionFaxSend = ListSortDirection.Descending;
            }

            //表示中のカラムはいったん、▲も▼表示を消す
            m_lastSortedColumnFaxSend.HeaderTemplate = Resources["HeaderTemplateNromal"] as DataTemplate;

            // On a repeat click, each branch only chooses the property name. setSortDirection adds
            // the keys and flips the direction.
            if (m_lastSortedColumnFaxSend == clickedColumn)
            {
                // Status and icon share the Status key but are tracked as separate columns.
                if ((clickedColumn == columnFaxSendStatus) || (clickedColumn == columnFaxSendIcon))
                {
                    setSortDirection(view, clickedColumn, "Status");
                }
                else if (clickedColumn == columnFaxSendDocument)
                {
                    setSortDirection(view, clickedColumn, "DocumentName");
                }
                else if (clickedColumn == columnFaxSendPrinter)
                {
                    setSortDirection(view, clickedColumn, "Printer");
                }
                else if (clickedColumn == columnFaxSendTime)
                {
                    setSortDirection(view, clickedColumn, "CompletionTime");
                }
                else if (clickedColumn == columnFaxSendDial)
                {
                    setSortDirection(view, clickedColumn, "Dial");
                }
                else if (clickedColumn == columnFaxSendDestinationName)
                {
                    setSortDirection(view, clickedColumn, "DestinationName");
                }
                else if (clickedColumn == columnFaxSendCompanyName)
                {
                    setSortDirection(view, clickedColumn, "CompanyName");
                }
                else if (clickedColumn == columnFaxSendDepartmentName)
                {
                    setSortDirection(view, clickedColumn, "DepartmentName");
                }
            }
            else
            {
                // A newly clicked column always starts at ascending, with DocumentName ascending
                // as the tie-breaker, except on the document column.
                if ((clickedColumn == columnFaxSendStatus) || (clickedColumn == columnFaxSendIcon))
                {
                    view.SortDescriptions.Add(new SortDescription("Status", ListSortDirection.Ascending));
                    view.SortDescriptions.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                    m_lastSortDirectionFaxSend = ListSortDirection.Ascending;
                }
                else if (clickedColumn == columnFaxSendDocument)
                {
                    view.SortDescriptions.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                    m_lastSortDirectionFaxSend = ListSortDirection.Ascending;
                }
                else if (clickedColumn == columnFaxSendPrinter)
                {
                    view.SortDescriptions.Add(new SortDescription("Printer", ListSortDirection.Ascending));
                    view.SortDescriptions.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                    m_lastSortDirectionFaxSend = ListSortDirection.Ascending;
                }
                else if (clickedColumn == columnFaxSendTime)
                {
                    view.SortDescriptions.Add(new SortDescription("CompletionTime", ListSortDirection.Ascending));
                    view.SortDescriptions.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                    m_lastSortDirectionFaxSend = ListSortDirection.Ascending;
                }
                else if (clickedColumn == columnFaxSendDial)
                {
                    view.SortDescriptions.Add(new SortDescription("Dial", ListSortDirection.Ascending));
                    view.SortDescriptions.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                    m_lastSortDirectionFaxSend = ListSortDirection.Ascending;
                }
                else if (clickedColumn == columnFaxSendDestinationName)
                {
                    view.SortDescriptions.Add(new SortDescription("DestinationName", ListSortDirection.Ascending));
                    view.SortDescriptions.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                    m_lastSortDirectionFaxSend = ListSortDirection.Ascending;
                }
                else if (clickedColumn == columnFaxSendCompanyName)
                {
                    view.SortDescriptions.Add(new SortDescription("CompanyName", ListSortDirection.Ascending));
                    view.SortDescriptions.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                    m_lastSortDirectionFaxSend = ListSortDirection.Ascending;
                }
                else if (clickedColumn == columnFaxSendDepartmentName)
                {
                    view.SortDescriptions.Add(new SortDescription("DepartmentName", ListSortDirection.Ascending));
                    view.SortDescriptions.Add(new SortDescription("DocumentName", ListSortDirection.Ascending));
                    m_lastSortDirectionFaxSend = ListSortDirection.Ascending;
                }
            }

            //表示カラムにソート方向を表示
            if (m_lastSortDirectionFaxSend == ListSortDirection.Ascending)
            {
                clickedColumn.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;
            }
            else
            {
                clickedColumn.HeaderTemplate = Resources["HeaderTemplateArrowDown"] as DataTemplate;
            }
            // Remembers the column so the next click on it counts as a repeat click.
            m_lastSortedColumnFaxSend = clickedColumn;

            s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// ソートイベント-FAX受信
        /// </summary>
        /// <param name="clickedColumn">クリックされたカラム</param>
        private void setSortFaxRecieve(GridViewColumn clickedColumn)
        {
            // Sorts the fax-receive list. Printer takes the place of DocumentName as the
            // tie-breaker, and the icon column sorts by Printer alone.
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "clickedColumn=[{0}]", clickedColumn.ToString());

            // Gets the collection view that controls the order of the fax-receive list.
            ICollectionView view = CollectionViewSource.GetDefaultView(listViewFaxRecieve.ItemsSource);

            // Clearing first makes the keys added below replace the previous sort.
            view.SortDescriptions.Clear();

            // Before the first click, the list counts as sorted by time descending, so a first
            // click on the time column goes to ascending.
            if (null == m_lastSortedColumnFaxRecieve)
            {
                //初期値は日時、降順とする
                m_lastSortedColumnFaxRecieve = columnFaxRecieveTime;
                m_lastSortDirectionFaxRecieve = ListSortDirection.Descending;
            }

            //表示中のカラムはいったん、▲も▼表示を消す
            m_lastSortedColumnFaxRecieve.HeaderTemplate = Resources["HeaderTemplateNromal"] as DataTemplate;

            if (m_lastSortedColumnFaxRecieve == clickedColumn)
            {
                // The icon column and the printer column apply the same Printer key, but they are
                // tracked as separate columns.
                if (clickedColumn == columnFaxRecieveIcon)
                {
                    if (m_lastSortDirectionFaxRecieve == ListSortDirection.Descending)
                    {
                        view.SortDescriptions.Add(new SortDescription("Printer", ListSortDirection.Ascending));
                        m_lastSortDirectionFaxRecieve = ListSortDirection.Ascending;
                    }
                    else if (m_lastSortDirectionFaxRecieve == ListSortDirection.Ascending)
                    {
                        view.SortDescriptions.Add(new SortDescription("Printer", ListSortDirection.Descending));
                        m_lastSortDirectionFaxRecieve = ListSortDirection.Descending;
                    }
                }
                else if (clickedColumn == columnFaxRecieveTime)
                {
                    if (m_lastSortDirectionFaxRecieve == ListSortDirection.Descending)
                    {
                        view.SortDescriptions.Add(new SortDescription("CompletionTime", ListSortDirection.Ascending));
                        view.SortDescriptions.Add(new SortDescription("Printer", ListSortDirection.Ascending));
                        m_lastSortDirectionFaxRecieve = ListSortDirection.Ascending;
                    }
                    else if (m_lastSortDirectionFaxRecieve == ListSortDirection.Ascending)
                    {
                        // Unlike the other lists, turning the time sort descending makes the
                        // Printer tie-breaker descending too. Ascending time keeps Printer
                        // ascending.
                        view.SortDescriptions.Add(new SortDescription("CompletionTime", ListSortDirection.Descending));
                        view.SortDescriptions.Add(new SortDescription("Printer", ListSortDirection.Descending));
                        m_lastSortDirectionFaxRecieve = ListSortDirection.Descending;
                    }
                }
                else if (clickedColumn == columnFaxRecievePrinter)
                {
                    if (m_lastSortDirectionFaxRecieve == ListSortDirection.Descending)
                    {
                        view.SortDescriptions.Add(new SortDescription("Printer", ListSortDirection.Ascending));
                        m_lastSortDirectionFaxRecieve = ListSortDirection.Ascending;
                    }
                    else if (m_lastSortDirectionFaxRecieve == ListSortDirection.Ascending)
                    {
                        view.SortDescriptions.Add(new SortDescription("Printer", ListSortDirection.Descending));
                        m_lastSortDirectionFaxRecieve = ListSortDirection.Descending;
                    }
                }
            }
            else
            {
                // A newly clicked column always starts at ascending.
                if (clickedColumn == columnFaxRecieveIcon)
                {
                    view.SortDescriptions.Add(new SortDescription("Printer", ListSortDirection.Ascending));
                    m_lastSortDirectionFaxRecieve = ListSortDirection.Ascending;
                }
                else if (clickedColumn == columnFaxRecieveTime)
                {
                    view.SortDescriptions.Add(new SortDescription("CompletionTime", ListSortDirection.Ascending));
                    view.SortDescriptions.Add(new SortDescription("Printer", ListSortDirection.Ascending));
                    m_lastSortDirectionFaxRecieve = ListSortDirection.Ascending;
                }
                else if (clickedColumn == columnFaxRecievePrinter)
                {
                    view.SortDescriptions.Add(new SortDescription("Printer", ListSortDirection.Ascending));
                    m_lastSortDirectionFaxRecieve = ListSortDirection.Ascending;
                }
            }

            //表示カラムにソート方向を表示
            if (m_lastSortDirectionFaxRecieve == ListSortDirection.Ascending)
            {
                clickedColumn.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;
            }
            else
            {
                clickedColumn.HeaderTemplate = Resources["HeaderTemplateArrowDown"] as DataTemplate;
            }
            // Remembers the column so the next click on it counts as a repeat click.
            m_lastSortedColumnFaxRecieve = clickedColumn;

            s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region リスト内容設定ハンドラ
        /// <summary>
        /// ログリスト内容設定ハンドラ
        ///*コンボボックスで指定されたデバイスでのみログを出力するフィルタ
        /// </summary>
        /// <param name="sender">CollectionViewSource</param>
        /// <param name="e">FilterEventArgs</param>
        private void setLogDisplayFilter(object sender, FilterEventArgs e)
        {
            // A CollectionViewSource filter callback. It picks the combo box matching the item's
            // exact runtime type and sets e.Accepted through setDisplayFilter. An item of any
            // other type, including a subclass of these log classes, leaves e.Accepted as it was.
            if (null == e.Item)
                return;

            if (e.Item.GetType().Equals(typeof(CDtLogObjectPrint)))
            {
                CDtLogObjectPrint printLog = e.Item as CDtLogObjectPrint;
                // The as-cast gives null when nothing is selected or the selected item is not a
                // CDtDisplayTarget, and setDisplayFilter then shows the row.
                CDtDisplayTarget target = comboBoxPrinterLog.SelectedItem as CDtDisplayTarget;

                // The explicit type argument ties the log object to its CDtLogObject<T> base, so
                // the generic filter can read Printer.
                setDisplayFilter<CDtLogObjectPrint>(printLog, target, e);
            }
            else if (e.Item.GetType().Equals(typeof(CDtLogObjectFaxSend)))
            {
                CDtLogObjectFaxSend faxSendLog = e.Item as CDtLogObjectFaxSend;
                // The fax-send list is filtered by its own combo box, independent of the other two
                // lists.
                CDtDisplayTarget target = comboBoxFaxSendLog.SelectedItem as CDtDisplayTarget;

                setDisplayFilter<CDtLogObjectFaxSend>(faxSendLog, target, e);
            }
            else if (e.Item.GetType().Equals(typeof(CDtLogObjectFaxReceive)))
            {
                CDtLogObjectFaxReceive faxReceiveLog = e.Item as CDtLogObjectFaxReceive;
                // The fax-receive list is filtered by its own combo box.
                CDtDisplayTarget target = comboBoxFaxRecieveLog.SelectedItem as CDtDisplayTarget;

                setDisplayFilter<CDtLogObjectFaxReceive>(faxReceiveLog, target, e);
            }
        }

        /// <summary>
        /// Decides visibility in order. A null log leaves e.Accepted unchanged. A null Printer is
        /// accepted, as is a null target or a target of type All. Otherwise the row is accepted
        /// only when Printer equals TargetName by an ordinal, case-insensitive comparison: "PRN-A"
        /// matches "prn-a", and "PRN-B" is hidden. A null TargetName hides every row that has a
        /// printer.
        /// </summary>
        private static void setDisplayFilter<T>(CDtLogObject<T> i_log, CDtDisplayTarget i_target, FilterEventArgs e)
        {
            if (null != i_log)
            {
                //デバイス名が無い=ジョブマネージャ行 は常に表示する
                if (null == i_log.Printer)
                {
                    e.Accepted = true;
                }
                else
                {
                    //フィルタで指定したデバイスで、このログを表示する
                    if (null == i_target)
                        e.Accepted = true;
                    else
                    {
                        //全デバイス指定の場合
                        if (i_target.DisplayType == DisplayTargetType.All)
                            e.Accepted = true;
                        else
                        {
                            //フィルタデバイスと、ログ出力元デバイスが一致した場合
                            if (i_log.Printer.Equals(i_target.TargetName, StringComparison.OrdinalIgnoreCase))
                            {
                                e.Accepted = true;
                            }
                            //フィルタしたデバイスとログ出力元デバイスが一致しないため、非表示
                            else
                            {
                                e.Accepted = false;
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #region オブジェクトイベントのハンドラ

        /// <summary>
        /// タブ切り替えハンドラ
        /// </summary>
        /// <param name="sender">TabControl</param>
        /// <param name="e">SelectionChangedEventArgs</param>
        private void tabControlSelectionChangedEventHandler(object sender, SelectionChangedEventArgs e)
        {
            // sender is the TabControl the handler is attached to. e.OriginalSource is not
            // checked, so any SelectionChanged that bubbles up from inside a tab and is not marked
            // handled also runs this code.
            TabControl tab = sender as TabControl;
            if (null != tab)
            {
                // Moves keyboard focus to the tab header that is now selected.
                TabItem item = tab.SelectedItem as TabItem;
                if (null != item)
                    item.Focus();

                // Clears IsSelected on every other tab still marked selected, so at most the
                // SelectedItem tab remains selected.
                foreach (Object o in tab.Items)
                {
                    TabItem tabItem = o as TabItem;
                    if (null != tabItem)
                    {
                        if (tabItem.IsSelected)
                        {
                            if (!tabItem.Equals(item))
                                tabItem.IsSelected = false;
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Sorts the print list when a header is clicked. Only a click whose original source is
        /// exactly a GridViewColumnHeader with a column attached reaches setSortPrint. Other click
        /// sources, and headers without a column, are ignored apart from the log entries.
        /// </summary>
        private void columnPrintClickEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // After this exact type check, the as-cast below always succeeds. The null check
                // covers only the cast itself.
                if (e.OriginalSource.GetType() == typeof(GridViewColumnHeader))
                {
                    GridViewColumnHeader so = e.OriginalSource as GridViewColumnHeader;
                    if (so != null)
                    {
                        // A header can have a null Column, for example the filler header to the
                        // right of the last column. Such clicks sort nothing.
                        GridViewColumn column = so.Column;
                        if (column != null)
                        {
                            setSortPrint(column);
                        }
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Does the same header filtering as columnPrintClickEventHandler, for the fax-send list.
        /// </summary>
        private void columnFaxSendClickEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (e.OriginalSource.GetType() == typeof(GridViewColumnHeader))
                {
                    GridViewColumnHeader so = e.OriginalSource as GridViewColumnHeader;
                    if (so != null)
                    {
                        GridViewColumn column = so.Column;
                        if (column != null)
                        {
                            setSortFaxSend(column);
                        }
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Does the same header filtering as columnPrintClickEventHandler, for the fax-receive
        /// list.
        /// </summary>
        private void columnFaxRecieveClickEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (e.OriginalSource.GetType() == typeof(GridViewColumnHeader))
                {
                    GridViewColumnHeader so = e.OriginalSource as GridViewColumnHeader;
                    if (so != null)
                    {
                        GridViewColumn column = so.Column;
                        if (column != null)
                        {
                            setSortFaxRecieve(column);
                        }
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Refreshes the list whose combo box changed, matching the combo box by Name without
        /// regard to case. A combo box with any other name refreshes nothing but still marks the
        /// event handled.
        /// </summary>
        private void comboBoxSelectionChangedEventHandler(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if (null != comboBox)
            {
                ICollectionView iv = null;
                if (comboBox.Name.Equals(comboBoxPrinterLog.Name, StringComparison.OrdinalIgnoreCase))
                {
                    iv = CollectionViewSource.GetDefaultView(listViewPrint.ItemsSource);
                }
                else if (comboBox.Name.Equals(comboBoxFaxSendLog.Name, StringComparison.OrdinalIgnoreCase))
                {
                    iv = CollectionViewSource.GetDefaultView(listViewFaxSend.ItemsSource);
                }
                else if (comboBox.Name.Equals(comboBoxFaxRecieveLog.Name, StringComparison.OrdinalIgnoreCase))
                {
                    iv = CollectionViewSource.GetDefaultView(listViewFaxRecieve.ItemsSource);
                }
                // Refresh re-applies the filter and sort. setLogDisplayFilter reads the combo
                // box's SelectedItem each time it runs, so the new selection takes effect only
                // through this call.
                if (null != iv)
                    iv.Refresh();

                // Marks the routed SelectionChanged event handled. Handlers further up the route
                // that do not ask for handled events, such as the tab control's selection handler,
                // are then not invoked for a combo box change.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Turns every close request into a hide, so this handler never lets the window close.
        /// m_isShown stays true, so the next Show takes the re-activate branch and keeps the sort,
        /// filter and column state.
        /// </summary>
        private void windowClosingEventHandler(object sender, CancelEventArgs e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                //ログウィンドウを非表示にして、ログウィンドウの×ボタンでは終了出来ないようにする
                s_logger.LogCommand("Log_Window_Close.");
                // Cancelling keeps the window object alive for the singleton held in s_logWindow.
                e.Cancel = true;
                this.Hide();
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ログ情報を取得できなかった場合のメッセージを表示する。
        /// </summary>
        /// <param name="i_logType">該当するログの種類</param>
        private void showMessage(DtMonitorLogType i_logType)
        {
            // Called back by the view model when a log could not be read. It shows a message owned
            // by this window for the given list, and any other log type shows nothing.
            switch (i_logType)
            {
                case DtMonitorLogType.Print:
                    CDtTaskTrayUtility.ShowMessageBox(this, "MG_TPM_0009", "TPM600002");
                    return;
                case DtMonitorLogType.FaxSend:
                    CDtTaskTrayUtility.ShowMessageBox(this, "MG_TPM_0010", "TPM600003");
                    return;
                case DtMonitorLogType.FaxReceive:
                    CDtTaskTrayUtility.ShowMessageBox(this, "MG_TPM_0011", "TPM600004");
                    return;
            }
        }

        /// <summary>
        /// ユーザ操作によるログクリア時のメッセージを表示する
        /// </summary>
        /// <param name="i_logType">ログの種類</param>
        /// <param name="i_targetName">デバイス名</param>
        /// <param name="i_targetType">デバイス名の指定</param>
        private bool showMessage(DtMonitorLogType i_logType, String i_targetName, DisplayTargetType i_targetType)
        {
            // Called back by the view model before it clears a log. It returns the result of
            // ShowMessageBox, and returns false for any other log type without asking. A target of
            // type All gets the message without a device name; otherwise i_targetName is passed in
            // for the message.
            bool result = false;
            switch (i_logType)
            {
                case DtMonitorLogType.Print:
                    if(i_targetType == DisplayTargetType.All)
                        result = CDtTaskTrayUtility.ShowMessageBox(this, "MG_TPM_0024");
                    else
                        result = CDtTaskTrayUtility.ShowMessageBox(this, "MG_TPM_0027", i_targetName);
                    break;
                case DtMonitorLogType.FaxSend:
                    if (i_targetType == DisplayTargetType.All)
                        result = CDtTaskTrayUtility.ShowMessageBox(this, "MG_TPM_0025");
                    else
                        result = CDtTaskTrayUtility.ShowMessageBox(this, "MG_TPM_0028", i_targetName);
                    break;
                case DtMonitorLogType.FaxReceive:
                    if (i_targetType == DisplayTargetType.All)
                        result = CDtTaskTrayUtility.ShowMessageBox(this, "MG_TPM_0026");
                    else
                        result = CDtTaskTrayUtility.ShowMessageBox(this, "MG_TPM_0029", i_targetName);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Shows the trace error message at most once per instance, and only after
        /// SetOnNotifyTraceError(true). The event is logged at error level before the box is shown.
        /// </summary>
        private void showMessageIfNotifyTraceError()
        {
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            if (m_onNotifyTraceError)
            {
                if (!m_isNotifiedTraceError)
                {
                    s_logger.LogError("show trace error message.");
                    CDtTaskTrayUtility.ShowMessageBox(this, "MG_TPM_0035", "TPM700001");
                    // The latch is set after the message box call, so a failure inside
                    // ShowMessageBox leaves it false and the message is tried again on the next
                    // Show.
                    m_isNotifiedTraceError = true;
                }
            }
            s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }
        #endregion
    }
}
