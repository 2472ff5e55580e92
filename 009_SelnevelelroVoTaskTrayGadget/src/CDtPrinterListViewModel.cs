/*
 * Backs a list window of gadgets. It wraps the caller's observable gadget collection and watches
 * each gadget's IsDisplay changes. When one changes, it re-raises command availability and
 * refreshes a filtered, sorted default collection view. Initialize must run after construction:
 * until it does, m_view is null, and RefreshView and sort do nothing. The commands act on Selected
 * and Owner. Display places the chosen gadget beside the owner window, within the working area of
 * the same monitor, and shifts the spot so it does not sit on top of another visible gadget.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// CDtPrinterListViewModel
    /// </summary>
    public class CDtPrinterListViewModel : INotifyPropertyChanged
    {
        private const string s_moduleId = "GDT";
        private static CIwLogger s_logger = CIwLogManager.GetLogger(s_moduleId);
        /// <summary>
        /// These keys are matched case-insensitively by DeviceComparer and can arrive as the
        /// SortCommand parameter; the IsDisplay key is also the property name watched in
        /// gadgetPropertyChangedEventHandler.
        /// </summary>
        public const string SORT_PARAMETER_DISPLAY = "IsDisplay";
        public const string SORT_PARAMETER_NAME = "GadgetName";
        public const string SORT_PARAMETER_PRINTERLIST = "PrinterList";

        private GadgetObject m_selectedData;
        private bool m_isDisplayAll;
        private bool m_isHelpOpen;
        /// <summary>
        /// Stays at default(SortDescription) until the first sort; sort reads it to decide whether
        /// a repeated column toggles to descending.
        /// </summary>
        private SortDescription m_currentSortDescription;

        /// <summary>
        /// Null until Initialize assigns the collection's default view, so every user of it checks
        /// for null first.
        /// </summary>
        private ICollectionView m_view;

        /// <summary>
        /// Holds the same collection instance passed to the constructor; this class attaches
        /// PropertyChanged handlers to its items.
        /// </summary>
        public ObservableCollection<GadgetObject> Data { get; }

        /// <summary>Viewを提供するWindow</summary>
        public Window Owner { get; set; }

        /// <summary>選択しているデータ</summary>
        public GadgetObject Selected
        {
            get { return m_selectedData; }
            set
            {
                m_selectedData = value;
                // The command objects have no canExecute predicate, so button enablement comes
                // only from the Can* properties; they must be re-raised whenever the selection
                // changes.
                onDisplayPropertyChanged();
            }
        }
        private void onDisplayPropertyChanged()
        {
            OnPropertyChanged("Selected");
            OnPropertyChanged("CanDisplayCommand");
            OnPropertyChanged("CanCloseCommand");
            OnPropertyChanged("CanSettingCommand");
        }
        /// <summary>全ガジェットの表示</summary>
        public bool IsDisplayAll
        {
            get { return m_isDisplayAll; }
            set
            {
                // The flag is stored before the refresh because filter reads IsDisplayAll during
                // Refresh.
                m_isDisplayAll = value;
                RefreshView();
                OnPropertyChanged("IsDisplayAll");
            }
        }

        public bool IsHelpOpen
        {
            get
            {
                return m_isHelpOpen;
            }
            set
            {
                m_isHelpOpen = value;
                OnPropertyChanged("IsHelpOpen");
            }
        }

        public SortDescription CurrentSortDescription
        {
            get
            {
                return m_currentSortDescription;
            }

            set
            {
                m_currentSortDescription = value;
                OnPropertyChanged("CurrentSortDescription");
            }
        }

        #region ビジネスロジック
        /// <summary>
        /// Subscribes to the collection and to every gadget already in it; gadgets added later are
        /// subscribed in gadgetListCollectionChangedEventHandler.
        /// </summary>
        public CDtPrinterListViewModel(ObservableCollection<GadgetObject> i_gadgetList)
        {
            s_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            Data = i_gadgetList;
            Data.CollectionChanged += gadgetListCollectionChangedEventHandler;
            foreach (GadgetObject o_gadget in Data)
            {
                o_gadget.PropertyChanged += gadgetPropertyChangedEventHandler;
            }
            s_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Default collection views are shared per source collection in WPF, so the sort and filter
        /// set here apply to every binding that uses Data's default view. The first sort call finds
        /// CurrentSortDescription at default and sorts by IsDisplay ascending, which puts visible
        /// gadgets first.
        /// </summary>
        public void Initialize()
        {
            s_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            m_view = CollectionViewSource.GetDefaultView(Data);
            sort(SORT_PARAMETER_DISPLAY);
            m_view.Filter = o => filter(o);
            s_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 画面リフレッシュ
        /// </summary>
        public void RefreshView()
        {
            s_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            // Guards calls that arrive before Initialize, such as setting IsDisplayAll or a
            // gadget's IsDisplay change.
            if (null != m_view)
            {
                m_view.Refresh();
            }

            s_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Decides visibility in this order: IsDisplayAll shows everything, a visible gadget is
        /// always shown, and a hidden gadget is shown only when IsCCD is set and at least one of
        /// its printers has a supported port. Otherwise it is hidden.
        /// </summary>
        private bool filter(object o)
        {
            GadgetObject o_gadget = o as GadgetObject;
            if (IsDisplayAll)
            {
                return true;
            }

            if (o_gadget.IsDisplay)
            {
                return true;
            }

            // CCD で サポートしていないプリンタのガジェットは表示しない
            if (o_gadget.IsCCD)
            {
                // Enumerable.All is true on an empty sequence, so a hidden CCD gadget with no
                // printers is filtered out. For example, two printers that are both unsupported
                // hide the gadget, while one supported printer keeps it.
                if (o_gadget.PrinterList.All(x => CDtPrinterUtility.IsNotSupportPortName(x.PortName)))
                {
                    s_logger.LogComment(2u, "filter on printer list. not support port. gadget=[{0}]", o_gadget);
                    return false;
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Only Add and Remove are handled; for other actions the subscriptions are left as they
        /// are.
        /// </summary>
        private void gadgetListCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e)
        {
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            if (e != null)
            {
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    // 追加
                    if (e.NewItems != null && e.NewItems.Count > 0)
                    {
                        foreach (GadgetObject o_gadget in e.NewItems.Cast<GadgetObject>())
                        {
                            if (o_gadget != null)
                            {
                                o_gadget.PropertyChanged += gadgetPropertyChangedEventHandler;
                            }
                        }
                    }
                }
                else if (e.Action == NotifyCollectionChangedAction.Remove)
                {
                    // 削除
                    if (e.OldItems != null && e.OldItems.Count > 0)
                    {
                        foreach (GadgetObject o_gadget in e.OldItems.Cast<GadgetObject>())
                        {
                            if (o_gadget != null)
                            {
                                o_gadget.PropertyChanged -= gadgetPropertyChangedEventHandler;
                            }
                        }
                    }
                }
            }
            s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        /// <summary>
        /// Only an IsDisplay change, compared case-insensitively, does anything here. It alters
        /// CanDisplay/CanClose, the filter result for hidden gadgets and the IsDisplay sort order,
        /// so the view is refreshed. Changes to other properties, such as the name, do not refresh
        /// the view.
        /// </summary>
        private void gadgetPropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
        {
            if (e != null)
            {
                if (!string.IsNullOrEmpty(e.PropertyName) && e.PropertyName.Equals(SORT_PARAMETER_DISPLAY, StringComparison.OrdinalIgnoreCase))
                {
                    s_logger.LogComment(2u, "{0} e.PropertyName=[{1}]", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, e.PropertyName);
                    OnPropertyChanged("CanDisplayCommand");
                    OnPropertyChanged("CanCloseCommand");
                    RefreshView();
                }
            }
        }
        #endregion

        #region ディスプレイ command
        /// <summary>
        /// Created lazily on first access and reused; it has no canExecute predicate, so the UI
        /// relies on CanDisplayCommand.
        /// </summary>
        private RelayCommand _dispalyCommand;
        public ICommand DisplayCommand
        {
            get
            {
                if (_dispalyCommand == null)
                {
                    _dispalyCommand = new RelayCommand((param) =>
                    {
                        display();
                    });
                }
                return _dispalyCommand;
            }
        }

        public bool CanDisplayCommand
        {
            get
            {
                // True only when a gadget is selected and it is currently hidden.
                return m_selectedData != null && !m_selectedData.IsDisplay;
            }
        }

        /// <summary>
        /// Picks a position and then shows the selected gadget. If the owner is maximized, the
        /// location is set to NaN, which its comment describes as centred. If the owner has a valid
        /// position and size, serGadgetLocation picks the spot. If Owner is null or its position is
        /// NaN or empty, no location is set, and the gadget is shown wherever it already was.
        /// </summary>
        private void display()
        {
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            if (Selected != null)
            {
                if (Owner != null)
                {
                    if (Owner.WindowState == WindowState.Maximized)
                    {
                        // Window が 最大化されていたら ガジェットも画面の真ん中に表示する
                        Selected.SetWindowLocation(double.NaN, double.NaN, false);
                    }
                    else if (!double.IsNaN(Owner.Top) && !double.IsNaN(Owner.Left) &&
                        Owner.Height > 0 && Owner.Width > 0)
                    {
                        // 表示しているWindowと同じ画面のワークエリアにガジェットを表示
                        CDtScreen screenLT = null;
                        CDtScreen screenLB = null;
                        CDtScreen screenRT = null;
                        CDtScreen screenRB = null;
                        // Edges of the owner window: for example, Left 100 and Width 800 give a
                        // right edge of 900.
                        double o_ownerLeft = Owner.Left;
                        double o_ownerRight = Owner.Left + Owner.Width;
                        double o_ownerTop = Owner.Top;
                        double o_ownerBottom = Owner.Top + Owner.Height;
                        try
                        {
                            // Each corner keeps the last screen whose working area contains it, so
                            // a later matching screen replaces an earlier one. A corner that no
                            // screen contains leaves its variable null.
                            foreach (CDtScreen screen in CDtScreen.AllScreens)
                            {
                                s_logger.LogComment(2u, "screen=[{0}]", screen);
                                // Window の 左上 がどのワークエリア内にあるか
                                bool isOwnerLeft = false;
                                // The comparisons are strict, so a corner lying exactly on a
                                // working-area edge counts as outside. For example, with a working
                                // area from 0 to 1920, an owner Left of 0 is not inside.
                                if ((screen.WorkingArea.Left < o_ownerLeft) && (o_ownerLeft < screen.WorkingArea.Right))
                                {
                                    isOwnerLeft = true;
                                }
                                bool isOwnerRight = (screen.WorkingArea.Left < o_ownerRight) && (o_ownerRight < screen.WorkingArea.Right);
                                bool isOwnerTop = (screen.WorkingArea.Top < o_ownerTop) && (o_ownerTop < screen.WorkingArea.Bottom);
                                bool isOwnerBottom = (screen.WorkingArea.Top < o_ownerBottom) && (o_ownerBottom < screen.WorkingArea.Bottom);
                                if (isOwnerLeft && isOwnerTop)
                                {
                                    screenLT = screen;
                                }
                                if (isOwnerRight && isOwnerTop)
                                {
                                    screenRT = screen;
                                }
                                if (isOwnerLeft && isOwnerBottom)
                                {
                                    screenLB = screen;
                                }
                                if (isOwnerRight && isOwnerBottom)
                                {
                                    screenRB = screen;
                                }
                            }
                            s_logger.LogComment(2u, "screenLT=[{0}]", screenLT);
                            s_logger.LogComment(2u, "screenLB=[{0}]", screenLB);
                            s_logger.LogComment(2u, "screenRT=[{0}]", screenRT);
                            s_logger.LogComment(2u, "screenRB=[{0}]", screenRB);
                            // Any null corner screen is handled by serGadgetLocation, which falls
                            // back to the centred NaN location when no side qualifies.
                            serGadgetLocation(screenLT, screenLB, screenRT, screenRB, o_ownerLeft, o_ownerRight, o_ownerTop, o_ownerBottom);
                        }
                        catch (CDtScreenException e)
                        {
                            s_logger.LogErrorException(e);
                            // Any CDtScreenException thrown while reading the screens falls back
                            // to the same NaN location used for a maximized owner; the gadget is
                            // still shown below.
                            Selected.SetWindowLocation(double.NaN, double.NaN, false);
                        }
                    }
                }
                s_logger.LogCommand("Gadget_PrinterList_Display_Gadget", "Name=[{0}]", Selected.GadgetName);
                // Runs whenever Selected is non-null, whichever placement branch was taken.
                Selected.ShowMainWindow();
            }
            s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// GadgetLocationをセットする
        /// </summary>
        /// <param name="i_screenLT">Windowがまたがっている（左上）の画面</param>
        /// <param name="i_screenLB">Windowがまたがっている（左下）の画面</param>
        /// <param name="i_screenRT">Windowがまたがっている（右上）の画面</param>
        /// <param name="i_screenRB">Windowがまたがっている（右下）の画面</param>
        /// <param name="i_ownerLeft">Windowの左端</param>
        /// <param name="i_ownerRight">Windowの右端</param>
        /// <param name="i_ownerTop">Windowの上端</param>
        /// <param name="i_ownerBottom">Windowの下端</param>
        private void serGadgetLocation(CDtScreen i_screenLT, CDtScreen i_screenLB, CDtScreen i_screenRT, CDtScreen i_screenRB, double i_ownerLeft, double i_ownerRight, double i_ownerTop, double i_ownerBottom)
        {
            // Tries the right side of the owner first, then the left side, and otherwise uses the
            // NaN location; o_result records that a side was used.
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "i_ownerLeft=[{0}], i_ownerRight=[{1}], i_ownerTop=[{2}], i_ownerBottom=[{3}]", i_ownerLeft, i_ownerRight, i_ownerTop, i_ownerBottom);

            bool o_result = false;

            // 画面右端とWindow右端の距離がGadget2.5個分以上離れていたら Gadget をWindow右端付近に表示
            if (null != i_screenRT || null != i_screenRB)
            {
                // Uses the top-right corner's screen if one was found, otherwise the bottom-right
                // one, and measures from its working-area right edge to the owner's right edge.
                double o_space = ((null != i_screenRT ? i_screenRT : i_screenRB).WorkingArea.Right) - i_ownerRight;
                if (o_space > (75.0))
                {
                    // Window右端から右0.5個分移動
                    double top = i_ownerTop;
                    // The size term is integer division: 180/2 = 90, 116/2 = 58. For example, with
                    // right edge 900, Width 300 and a large gadget, left = 900 - 150 + 90 + 10 =
                    // 850. A gadget with no Width uses 150 as its half width.
                    double left = i_ownerRight - (Selected.Width > 0 ? Selected.Width / 2 : 150) + (Selected.IsSizeLarge ? 180 : 116) / 2 + 10;
                    setNotOverLocation(top, left, true);
                    o_result = true;
                }
            }
            // 画面左端とWindow左端の距離がGadget2.5個分以上離れていたら Gadget をWindow左端付近に表示
            if (!o_result)
            {
                if (null != i_screenLT || null != i_screenLB)
                {
                    // WorkingArea.Left is read as an int here; the top-left screen is preferred
                    // over the bottom-left one.
                    int o_ScreenLeft = (null != i_screenLT) ? i_screenLT.WorkingArea.Left : i_screenLB.WorkingArea.Left;
                    double o_space = i_ownerLeft - o_ScreenLeft;
                    // For example, an owner Left of 50 on a screen starting at 0 gives a space of
                    // 50, which is not above 75, so the gadget is centred instead.
                    if (o_space > (75.0))
                    {
                        // Window左端から左0.5個分移動
                        double top = i_ownerTop;
                        // Mirror of the right-side formula: Left 400, Width 300 and a normal size
                        // give 400 - 150 - 58 - 10 = 182.
                        double left = i_ownerLeft - (Selected.Width > 0 ? Selected.Width / 2 : 150) - (Selected.IsSizeLarge ? 180 : 116) / 2 - 10;
                        setNotOverLocation(top, left, false);
                        o_result = true;
                    }
                }
            }
            // 上記以外はWindow真ん中に表示
            if (!o_result)
            {
                // Reached when neither side has more than 75 of free space, or when no screen
                // contained a right or left corner.
                Selected.SetWindowLocation(double.NaN, double.NaN, false);
            }

            s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 他のGadgetに被らないように
        /// Top Left位置を少し変更してセットする
        /// </summary>
        /// <param name="i_baseTop">元となるTop位置</param>
        /// <param name="i_baseLeft">元となるLeft位置</param>
        /// <param name="i_right">右下にずらしたい場合はtrue</param>
        private void setNotOverLocation(double i_baseTop, double i_baseLeft, bool i_right)
        {
            // The gadget list includes Selected itself, but only gadgets with IsDisplay set can
            // block a position.
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "i_baseTop=[{0}], i_baseLeft=[{1}], i_right=[{2}]", i_baseTop, i_baseLeft, i_right);

            var gadgetList = Data;

            if (gadgetList != null && gadgetList.Count > 0)
            {
                // 被らない位置になるまで 指定位置の右や下にずらしてセットする
                while (gadgetList.Any(x => x.IsDisplay && Math.Abs(x.Top - i_baseTop) < 5.0 && Math.Abs(x.Left - i_baseLeft) < 5.0))
                {
                    i_baseTop += 5.0;
                    i_baseLeft += i_right ? 5 : -5;
                }
            }

            Selected.SetWindowLocation(i_baseTop, i_baseLeft, false);

            s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region CloseCommand
        private RelayCommand _closeCommand;
        public ICommand CloseCommand
        {
            get
            {
                if (_closeCommand == null)
                {
                    _closeCommand = new RelayCommand((param) =>
                    {
                        close();
                    });
                }
                return _closeCommand;
            }
        }

        public bool CanCloseCommand
        {
            get
            {
                // True only when the selected gadget is currently shown, the opposite of
                // CanDisplayCommand.
                return m_selectedData != null && m_selectedData.IsDisplay;
            }
        }

        private void close()
        {
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            if (Selected != null)
            {
                s_logger.LogCommand("Gadget_PrinterList_Close_Gadget", "Name=[{0}]", Selected.GadgetName);
                // Closing only calls the gadget; if that changes IsDisplay, the view refresh comes
                // from gadgetPropertyChangedEventHandler.
                Selected.CloseMainWindow();
            }
            s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region Gadget設定コマンド
        private RelayCommand _settingCommand;
        public ICommand SettingCommand
        {
            get
            {
                if (_settingCommand == null)
                {
                    _settingCommand = new RelayCommand((param) =>
                    {
                        setting();
                    });
                }
                return _settingCommand;
            }
        }

        public bool CanSettingCommand
        {
            get
            {
                // Settings are available for any selected gadget, shown or hidden.
                return m_selectedData != null;
            }
        }

        private void setting()
        {
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            if (Selected != null)
            {
                s_logger.LogCommand("Gadget_PrinterList_Setting_Gadget", "Name=[{0}]", Selected.GadgetName);
                // Passes Owner so the settings window can be tied to this list window; Owner may
                // be null.
                Selected.ShowSettingWindow(Owner);
            }
            s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region Helpコマンド
        private RelayCommand _helpCommand;
        public ICommand HelpCommand
        {
            get
            {
                if (_helpCommand == null)
                {
                    _helpCommand = new RelayCommand((param) =>
                    {
                        help();
                    });
                }
                return _helpCommand;
            }
        }

        private void help()
        {
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            s_logger.LogCommand("Gadget_PrinterList_Help_Open");
            // This class only ever sets the flag to true; the change is raised so the bound help
            // view can open.
            IsHelpOpen = true;

            s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region CloseWindowCommand
        private RelayCommand _closeWindowCommand;
        public ICommand CloseWindowCommand
        {
            get
            {
                if (_closeWindowCommand == null)
                {
                    _closeWindowCommand = new RelayCommand((param) =>
                    {
                        closeWindowCommand();
                    });
                }
                return _closeWindowCommand;
            }
        }

        private void closeWindowCommand()
        {
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            if (Owner != null)
            {
                s_logger.LogCommand("Gadget_PrinterList_Close");
                // Does nothing when no Owner has been set.
                Owner.Close();
            }
            s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region SortCommand
        private RelayCommand _sortCommand;
        public ICommand SortCommand
        {
            get
            {
                if (_sortCommand == null)
                {
                    _sortCommand = new RelayCommand((param) =>
                    {
                        // A parameter that is not a string becomes null, and sort ignores it.
                        sort(param as string);
                    });
                }
                return _sortCommand;
            }
        }

        /// <summary>
        /// Requesting the same column while it is ascending switches to descending; any other
        /// request sorts ascending. For example, three requests for GadgetName give ascending,
        /// descending, then ascending again.
        /// </summary>
        private void sort(string i_column)
        {
            if (null != m_view)
            {
                if (!string.IsNullOrEmpty(i_column))
                {
                    ListSortDirection sortDirection = ListSortDirection.Ascending;
                    // The comparison with default comes first because a default SortDescription
                    // has a null PropertyName, and calling Equals on it would throw.
                    if (CurrentSortDescription != default(SortDescription) &&
                        CurrentSortDescription.PropertyName.Equals(i_column, StringComparison.OrdinalIgnoreCase) &&
                        CurrentSortDescription.Direction == ListSortDirection.Ascending)
                    {
                        sortDirection = ListSortDirection.Descending;
                    }

                    setSortDescription(i_column, sortDirection);
                    RefreshView();
                }
            }

        }
        /// <summary>
        /// SortDescriptionを設定する
        /// </summary>
        /// <param name="i_propertyName">ソート対象パラメータ</param>
        /// <param name="i_sortDirection">ソート順</param>
        private void setSortDescription(string i_propertyName, ListSortDirection i_sortDirection)
        {
            // Sorting is done only by the CustomSort comparer, so the plain SortDescriptions are
            // cleared and the previous comparer is detached before the new one is installed.
            m_view.SortDescriptions.Clear();
            (m_view as ListCollectionView).CustomSort = null;
            SortDescription newSortDescriotion = new SortDescription(i_propertyName, i_sortDirection);
            DeviceComparer comparer = new DeviceComparer(newSortDescriotion);
            (m_view as ListCollectionView).CustomSort = comparer;
            // Stored so the next sort call can decide whether to toggle the direction.
            CurrentSortDescription = newSortDescriotion;
        }

        /// <summary>
        /// ソート用比較クラス
        /// </summary>
        private class DeviceComparer : IComparer
        {
            /// <summary>
            /// Supplies both the sort key and the direction; the direction is applied only after
            /// the key comparison.
            /// </summary>
            private SortDescription m_sortDescription;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="i_sortDescription">ソートパラメータ</param>
            public DeviceComparer(SortDescription i_sortDescription)
            {
                m_sortDescription = i_sortDescription;
            }

            /// <summary>
            /// Returns 0 for nulls, for items that are not GadgetObject, and for unknown keys. For
            /// IsDisplay, visible gadgets sort first when ascending. For the name, a culture-aware
            /// string comparison is used. For PrinterList, the gadget with more printers sorts
            /// first when ascending. For example, counts 3 and 5 return 1 ascending, which puts the
            /// 5-printer gadget first, and -1 descending.
            /// </summary>
            public int Compare(object x, object y)
            {
                int o_result = 0;

                // 引数が null(何かの事情で要素が消されることはあるか? 通常の動作時はあるはずなので) の場合 順変更の必要なしとして 0 をリターンする。
                if (null != x && null != y)
                {
                    GadgetObject o_deviceData1 = x as GadgetObject;
                    GadgetObject o_deviceData2 = y as GadgetObject;

                    if (null != o_deviceData1 && null != o_deviceData2)
                    {
                        if (!string.IsNullOrEmpty(m_sortDescription.PropertyName))
                        {
                            // Gadget 表示
                            if (m_sortDescription.PropertyName.Equals(SORT_PARAMETER_DISPLAY, StringComparison.OrdinalIgnoreCase))
                            {
                                if (!o_deviceData1.IsDisplay && o_deviceData2.IsDisplay)
                                {
                                    o_result = 1;
                                }
                                else if (o_deviceData1.IsDisplay && !o_deviceData2.IsDisplay)
                                {
                                    o_result = -1;
                                }
                            }
                            // Gadget 名
                            else if (m_sortDescription.PropertyName.Equals(SORT_PARAMETER_NAME, StringComparison.OrdinalIgnoreCase))
                            {
                                o_result = string.Compare(o_deviceData1.GadgetName, o_deviceData2.GadgetName, StringComparison.CurrentCulture);
                            }
                            // プリンタリスト
                            else if (m_sortDescription.PropertyName.Equals(SORT_PARAMETER_PRINTERLIST, StringComparison.OrdinalIgnoreCase))
                            {
                                int o_printerCount1 = o_deviceData1.PrinterList.Count;
                                int o_printerCount2 = o_deviceData2.PrinterList.Count;

                                if (o_printerCount1 < o_printerCount2)
                                {
                                    o_result = 1;
                                }
                                else if (o_printerCount1 > o_printerCount2)
                                {
                                    o_result = -1;
                                }
                            }
                        }
                    }
                }

                // ソートが昇順だった場合でも降順だった場合でも使用する
                if (m_sortDescription.Direction == ListSortDirection.Descending)
                {
                    // Flipping the sign reverses every key, including the IsDisplay and
                    // printer-count orders; a 0 result stays 0.
                    o_result *= -1;
                }

                return o_result;
            }
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string i_propertyName)
        {
            // The delegate is copied to a local so that a handler removed between the null check
            // and the call cannot cause a null invocation.
            var SetPrinterList_EventListeners = PropertyChanged;
            if (null != SetPrinterList_EventListeners)
            {
                SetPrinterList_EventListeners(this, new PropertyChangedEventArgs(i_propertyName));
            }
        }
    }
}
